namespace JalleRio.Retrieval
{
    /// <summary>
    /// Explicit values from 1 with no zero member, so default(HSIReportType) matches no named kind.
    /// Keep existing numbers, since they identify report kinds.
    /// </summary>
    public enum HSIReportType
    {
        SPCControlled = 1,
        DMSControlled = 2,
        FreeForm = 3,
        LaunchSettings = 4,
        MultipleQuery = 5,
        ChartDesktop = 6,
        SPCDataColumns = 7,
        DMSDataColumns = 8,
        SPCDataGridRows = 9,
        DMSDataGridRows = 10,
        ControlDetailCol = 11,
        DPUDetailCol = 12,
        ParetoDetailCol = 13,
        SPCDataGridTitles = 14,
        DMSDataGridTitles = 15,
        DashboardRetrSPC = 16,
        DashboardRetrDMS = 17,
        Dashboard = 18,
        MobilePublishedXML = 19,
        PCPublishedXML = 20,
        InspectionCombinedXML = 21,
        MobileSavedXML = 22,
        PCSavedXML = 23,
        InspectionPriorityList = 24,
        PriorityDesktop = 25,
        OEEDetailCol = 26,
        ChtSkinSPC = 27,
        ChtSkinDMS = 28,
        PlannedInspection = 29,
        PlannedInspUserList = 30,
        RS232DeviceProfile = 31,
        WebDesktop = 32,
        ImpExpSettingsSPC = 33,
        ImpExpSettingsDMS = 34,
        DynamicDesktop = 35,
        Dynamic = DynamicDesktop,
        DashboardRetrSPCMostRecent = 36,
        DashboardRetrDMSMostRecent = 37,
        /// <summary>
        /// Names used by the chart library (SelroVo), the dialogs (JalleRio.UI) and the programs; each has its own value.
        /// </summary>
        None = 38,
        PChartDetail = 39,
        XbarRDetail = 40,
        DMSDetail = 41,
        PkgChartSkin = ChtSkinSPC,
        ChartSkin = ChtSkinDMS,
        CntrlDataColumnList = 49,
        KDataColumnList = 50,
        VDataColumnList = 51,
        DDataColumnList = 52,
        Inspection = 54,
        dDashboard = 55,
        Launchpad = 56,
        Dotlaunch = 57,
        Connection = 58,
        CommDataTable = 59,
        DynGroup = 60,
        Dictionary = 61,
        DynVariable = 62,
        DynKeyValue = 63,
        Annotation = 64,
        CommMap = 65,
        Cookie = 66,
        Store = 67,
        DashRetrieval = 68,
        DashRetrievalGroup = 69,
        DesktopRP = 70,
        MWK = 71,
        MoneyBag = 72,
        /// <summary>
        /// Names used by the dialogs (JalleRio.UI) and DraneRel for kinds stored under an existing number:
        /// the chart skins that ChartOptions reads, the static desktops beside DynamicDesktop, the stored
        /// inspections, and a dashboard package's dashboard, retrievals and data columns.
        /// </summary>
        SPCChartSkin = ChtSkinSPC,
        DMSChartSkin = ChtSkinDMS,
        DynamicSkinSPC = ChtSkinSPC,
        DynamicSkinSPCTop5 = ChtSkinDMS,
        StaticDesktop = ChartDesktop,
        Desktop = ChartDesktop,
        Inspections = InspectionCombinedXML,
        DashBoard = Dashboard,
        SPCRetrieval = DashboardRetrSPC,
        DMSRetrieval = DashboardRetrDMS,
        SPCDataColumn = SPCDataColumns,
        DMSDataColumn = DMSDataColumns,
        /// <summary>
        /// Further kinds named by the dialogs (JalleRio.UI); each has its own value.
        /// </summary>
        RetrievablesReport = 73,
        DataCollectionReport = 74,
        DetailReports = 75,
        SPCRun1 = 80,
        OMRun1 = 81,
        ISOCDF = 82,
        ComponentHist = 83,
        HistProb = 84,
        Traceall = 85
    }
}
