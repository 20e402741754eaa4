namespace SelroVo
{
    /// <summary>Option values of the combined multi-characteristic chart.</summary>
    public static class EnumSelroVo
    {
        /// <summary>The smart-limits switch (Off|On).</summary>
        public enum SmartLimits
        {
            SMARTLIMITS_NO = 0,
            SMARTLIMITS_YES = 1
        }

        /// <summary>Y scale of a combined chart part: raw values, or normalized so the limits sit at -1 and +1.</summary>
        public enum ChartScale
        {
            SCALE_LINEAR = 0,
            SCALE_NORMALIZED = 1
        }
    }
}
