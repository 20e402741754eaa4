namespace SelroVo
{
    /// <summary>Chart types of the spark line control (SPCControlChartData chart type codes).</summary>
    public static class SPCCharts
    {
        public const int Xbar_R = SPCControlChartData.MEAN_RANGE_CHART;
        public const int median_chart = SPCControlChartData.MEDIAN_RANGE_CHART;
        public const int S_chart = SPCControlChartData.MEAN_SIGMA_CHART;
        public const int individual = SPCControlChartData.INDIVIDUAL_RANGE_CHART;
        /// <summary>The batch CUSUM: the tabular CUSUM chart (C+, C- and the mean).</summary>
        public const int START_UP_SHORT_RUN_BATCH_CUSUM = SPCControlChartData.TABCUSUM_CHART;
        /// <summary>Codes no SPCControlChartData chart type uses; the chart data falls back to X-bar/R.</summary>
        public const int START_UP_SHORT_RUN_CUSUM = 13;
        public const int SPARKLINE = 14;
    }
}
