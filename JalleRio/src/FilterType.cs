namespace JalleRio
{
    /// <summary>
    /// Implicit values: SPC 0, DMS 1, SPCStatistics 2, DMSStatistics 3.
    /// </summary>
    public enum FilterType
    {
        SPC,
        DMS,
        SPCStatistics,
        DMSStatistics,
        /// <summary>
        /// The names the dialogs (JalleRio.UI) use for the same four kinds, each file its own spelling.
        /// </summary>
        Events = SPCStatistics,
        Notes = DMSStatistics,
        DataCollection = SPC,
        Specs = DMS,
        Stat = SPCStatistics,
        Moni = DMSStatistics,
        PSPCFilter = SPCStatistics,
        PDMSFilter = DMSStatistics,
        TraceFilter = SPC,
        DMSFilter = DMS,
        FileStat = DMSStatistics,
        ChartStat = SPCStatistics,
        FromChart = SPC,
        ViewOnly = DMS,
        Program = SPC,
        Printer = DMS,
        SPCPart = SPC,
        Header = DMS,
        QCS = SPCStatistics,
        Trace = DMSStatistics
    }
}
