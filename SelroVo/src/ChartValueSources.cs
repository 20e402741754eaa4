namespace SelroVo
{
    /// <summary>Where a chart takes the value it plots (SPCChartObjects.ChartValueSource).</summary>
    public static class ChartValueSources
    {
        /// <summary>The calculated values of the process variable (SPCChartObjects.CALCULATED_VALUE_SOURCE).</summary>
        public const int processVariableData1 = SPCChartObjects.CALCULATED_VALUE_SOURCE;
    }
}
