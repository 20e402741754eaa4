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
        /// Names used by the chart library (002), the dialogs (004) and the programs; each has its own value.
        /// </summary>
        Events,
        Notes,
        DataCollection,
        Specs,
        Stat,
        Moni,
        PSPCFilter,
        PDMSFilter,
        TraceFilter,
        DMSFilter,
        FileStat,
        ChartStat,
        FromChart,
        ViewOnly,
        Program,
        Printer,
        SPCPart,
        Header,
        QCS,
        Trace
    }
}
