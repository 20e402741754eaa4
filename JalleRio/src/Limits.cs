namespace JalleRio
{
    /// <summary>
    /// Which limit lines a chart shows: ChartOptions keeps a LimitsToDisplay per member (Get/SetLimits).
    /// The keys start at 100 so that they stay apart from the chart-library positions at the end.
    /// </summary>
    public enum Limits
    {
        CtrlLimX = 100,
        CtrlLimR,
        AtrLim,
        CUSUMLimX,
        CUSUMLimR,
        DPULim,
        EWMALim,
        HistoLim,
        MALimX,
        MALimR,
        PerfLim,
        TrendLim,
        PairedSample,
        /// <summary>
        /// Further keys used by the chart library (SelroVo) and the dialogs (JalleRio.UI).
        /// </summary>
        NPPDef,
        XBarAndRBar,
        IMRChart,
        RegEoXChart,
        Weibull,
        /// <summary>
        /// Positions in the chart control-limit list, used by the chart library (SelroVo) as (int) casts:
        /// 0 centre, 1 lower, 2 upper control line (GetControlLimitData), the limit kind of createLimit
        /// (0 centre, 1 upper, 2 lower) and the three lines DMS charts add after them (3, 4, 5).
        /// </summary>
        CenterLine = 0,
        BarControlMiddle = 0,
        Lower_Control = 1,
        BarControlUpper = 1,
        Upper_Control = 2,
        BarControlLower = 2,
        BarGateLower = 3,
        Lower_Spec = 3,
        BarGateUpper = 4,
        Upper_Spec = 4,
        BarGoal = 5,
        Lower_Barred_Spec = 5
    }
}
