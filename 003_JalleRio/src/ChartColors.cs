namespace JalleRio
{
    /// <summary>
    /// The order of members matches the chartcolor keys in CfgItem.
    /// </summary>
    public enum ChartColors
    {
        Background,
        Plot,
        Data,
        CuSumBar,
        C1C2Zone,
        Zone1,
        Zone2,
        Zone3,
        DataGridEven,
        DataGridOdd,
        /// <summary>
        /// Names used by the chart library (002), the dialogs (004) and the programs; each has its own value.
        /// </summary>
        PreConnected,
        Boundary,
        _ProcessVariableData,
        FillColor,
        TextColor,
        Graph,
        FrameDef,
        GridBackground,
        GridLines,
        LineColor,
        PlotBackgroundColor,
        GraphBackgroundColor,
        PlotBackground,
        Shade,
        Highlight,
        TableTitleBackColor,
        TableTitleForeColor,
        GraphBackground,
        Border,
        HeaderBackground,
        HeaderBackground2,
        RedStripe,
        YellowStripe,
        GreenStripe,
        Sample,
        EvenCoef,
        OddCoef,
        B,
        A,
        SUBGROUP_COLOR_1,
        FIRST_TEXTBOX_FORE_COLOR
    }
}
