namespace SelroVo
{
    /// <summary>Plot kinds of the process variable plot (SimpleMultiPlot.plotType).</summary>
    public static class SPCControlPlot
    {
        public enum PlotType
        {
            /// <summary>A run chart of several groups: drawn as a line (plot type 1) under the group lines.</summary>
            MultipleGroupingRunChart = 1
        }
    }
}
