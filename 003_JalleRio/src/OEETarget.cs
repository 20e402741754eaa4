namespace JalleRio
{
    /// <summary>
    /// OEE goal and acceptance targets held by ChartOptions. The settings keys are the member names
    /// (ChartOptions.4.cs parses the whole key, ignoring case).
    /// </summary>
    public enum OEETarget
    {
        OEEAccept,
        OEEGoal,
        OEEAcceptA,
        OEEGoalA,
        OEEAcceptP,
        OEEGoalP,
        OEEAcceptQ,
        OEEGoalQ,
        /// <summary>
        /// Names used by the chart library (002) and the dialogs (004); keys only.
        /// </summary>
        ChartSAvail1,
        ChartSAvail11,
        ChartSQual1,
        ChartSQual11,
        ChartSPerfAvail1,
        ChartSPerfAvail11,
        ChartS1,
        ChartS11,
        OEEGoalPass,
        OEEAcceptPass,
        OEEGoalPFY,
        OEEAcceptPFY,
        OEEGoalDPU,
        OEEAcceptDPU,
        OEEGoalPercent,
        OEEAcceptPercent
    }
}
