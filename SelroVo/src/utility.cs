namespace SelroVo
{
    /// <summary>
    /// Option values of ChartOptions settings that are kept as plain ints, in the order of their
    /// option lists.
    /// </summary>
    internal static class utility
    {
        /// <summary>
        /// Limit style of the combined chart parts (CombinedX, CombinedR) and the smart-limit switch
        /// (SmartLimits: 0 off, 1 on). Mean (0) is the default style.
        /// </summary>
        internal enum Limits
        {
            Mean = 0,
            Nominal = 1,
            SpecLine = 2,
            CapabilityIndices = 3
        }

        /// <summary>
        /// Y axis label choice (YAxisLabel), in the order of CfgStr.ylabitems: entry 3 plots the
        /// DPU values in percent.
        /// </summary>
        internal enum Labels
        {
            Percent = 3
        }
    }
}
