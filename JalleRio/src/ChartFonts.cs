namespace JalleRio
{
    /// <summary>
    /// The order of members matches the chartfontname and chartfontcolor keys in CfgItem.
    /// </summary>
    public enum ChartFonts
    {
        Title1,
        Title2,
        Title3,
        GrpLabels,
        ControlLabels,
        GateLabels,
        SpecLabels,
        IndLimLabels,
        XAxisLabels,
        YAxisLabels,
        AxisTitle,
        AddText,
        DataLabels,
        DataGrid,
        /// <summary>
        /// Fonts ChartReport (JalleRio.UI) describes that have no chartfontname key; each has its own value.
        /// </summary>
        GoalLine,
        OEEGoal,
        OEEAccept,
        Tolerance,
        Serviceability
    }
}
