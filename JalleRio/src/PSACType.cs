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
        Performance
    }
}
