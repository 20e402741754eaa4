namespace SelroVo
{
    /// <summary>
    /// Chart families as SPCChartBase.SPCChartType codes (the SPCControlChartData chart types).
    /// The X-bar/R, X-bar/S, p and u families listed as variable-subgroup charts map to the
    /// variable-subgroup chart types, whose limits are calculated per record.
    /// </summary>
    public enum SPCChartTypeEnumerator
    {
        XBarChart = SPCControlChartData.MEAN_RANGE_CHART,
        IndividualChart = SPCControlChartData.INDIVIDUAL_RANGE_CHART,
        XIndividual_Rm = SPCControlChartData.INDIVIDUAL_RANGE_CHART,
        XBarRChart = SPCControlChartData.MEAN_SIGMA_CHART_VSS,
        XBarRBarChart = SPCControlChartData.MEAN_SIGMA_CHART_VSS,
        XBarSChart = SPCControlChartData.MEAN_SIGMA_CHART_VSS,
        XBarSBarChart = SPCControlChartData.MEAN_SIGMA_CHART_VSS,
        PChart = SPCControlChartData.FRACTION_DEFECTIVE_PARTS_CHART_VSS,
        UChart = SPCControlChartData.NUMBER_DEFECTS_PERUNIT_CHART_VSS
    }
}
