namespace SelroVo
{
    /// <summary>Position of a chart in an SPC control (SPCChartObjects.PRIMARY_CHART ... TERTIARY_CHART).</summary>
    public enum SPCChartPositionsCodes
    {
        PrimaryChartPosition = SPCChartObjects.PRIMARY_CHART,
        SecondaryChartPosition = SPCChartObjects.SECONDARY_CHART,
        TertiaryChartPosition = SPCChartObjects.TERTIARY_CHART
    }
}
