namespace SelroVo
{
    /// <summary>
    /// Row kinds of the table above the charts, as SPCGeneralizedTableDisplay.IncrementRow spacing
    /// ids: value rows (times, calculated values) use the numeric spacing, note rows the text spacing.
    /// </summary>
    public enum ChartStringOptions
    {
        NotesChartString = SPCGeneralizedTableDisplay.TEXT_ROW_SPACING,
        NormalChartString = SPCGeneralizedTableDisplay.NUMERIC_ROW_SPACING
    }
}
