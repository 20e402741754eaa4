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
        /// Colours the chart library (SelroVo) reads that have no chartcolor key; each has its own value.
        /// </summary>
        PreConnected,
        Boundary,
        TextColor,
        GridLines,
        Shade,
        Highlight,
        TableTitleBackColor,
        TableTitleForeColor,
        HeaderBackground,
        HeaderBackground2,
        RedStripe,
        YellowStripe,
        GreenStripe,
        B,
        A,
        SUBGROUP_COLOR_1,
        FIRST_TEXTBOX_FORE_COLOR
    }
}
