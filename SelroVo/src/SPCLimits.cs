namespace SelroVo
{
    /// <summary>Indexes of the target, lower and upper limit in SPCControlChartData.SetControlLimitValue.</summary>
    public static class SPCLimits
    {
        public const int MEAN_INDEX = 0;
        public const int LCL_INDEX = 1;
        public const int UCL_INDEX = 2;
    }
}
