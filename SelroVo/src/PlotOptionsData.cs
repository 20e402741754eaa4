namespace SelroVo
{
    /// <summary>Plot kinds of SimpleMultiPlot.plotType.</summary>
    public static class PlotOptionsData
    {
        /// <summary>The CUSUM sums: drawn as a line (plot type 1).</summary>
        public const int PLOT_STEP = 1;
    }
}
