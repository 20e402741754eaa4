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
        DashboardRetrSPCMostRecent = 36,
        DashboardRetrDMSMostRecent = 37
    }
}
