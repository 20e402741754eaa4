namespace JalleRio
{
    /// <summary>
    /// Report kinds that ChartOptions names per chart (Get/SetReportName). The settings keys are
    /// "report" plus the member name (parsed back ignoring case). Distinct from HSIReportType.
    /// </summary>
    public enum ReportType
    {
        Report1,
        Report2,
        Report3,
        Report4,
        StatisticsListSPC,
        StatisticsTableSPC,
        DataTableSPC,
        CtlDataGridStaticSPC,
        CtlDataGridDynamicSPC,
        MonitorTable,
        StatisticsListDMS,
        StatisticsTableDMS,
        DataTableDMS,
        ParetoDetail,
        DPUDetail,
        ControlDetail,
        OEEDetail,
        CtlDataGridStaticDMS,
        CtlDataGridDynamicDMS,
        /// <summary>
        /// Names used by the chart library (SelroVo) and the dialogs (JalleRio.UI); keys only.
        /// </summary>
        PerformanceList,
        ISOCDF,
        ComponentHist,
        HistProb
    }
}
