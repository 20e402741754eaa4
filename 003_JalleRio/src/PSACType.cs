namespace JalleRio
{
    /// <summary>
    /// Kinds of PSAC (statistics shown with a chart) lists. ChartOptions keeps a name and a statistics
    /// list per member; the settings keys are "psac" plus the member name (parsed back ignoring case).
    /// </summary>
    public enum PSACType
    {
        ControlSPC,
        BoxWhisker,
        ControlDMS,
        DPU,
        Pareto,
        OEE,
        DataSPC,
        DataDMS,
        Performance,
        /// <summary>
        /// Names used by the chart library (002) and the dialogs (004); keys only.
        /// </summary>
        Table,
        PSACStats,
        PerfChtStatsItem,
        Collect,
        Control,
        NCDetail,
        Detail,
        DMSDetail,
        Default,
        Data,
        Data2,
        First,
        CapabilitySPC,
        Histogram,
        Summary,
        Capability,
        NA,
        StatSetup1,
        CAP,
        Standard,
        Text,
        Weibull,
        DPUCost,
        ParetoWithValues
    }
}
