namespace SelroVo
{
    /// <summary>Constants of the DPU control charts.</summary>
    public static class SPCConstants
    {
        /// <summary>
        /// Positions in the DPU chart's control limit list: centre line, lower and upper control
        /// limits, then the lower and upper warning (spec) lines added after them.
        /// </summary>
        public enum tLimits
        {
            plCenterLine = 0,
            plLowerControl = 1,
            plUpperControl = 2,
            plLowerWarning = 3,
            plUpperWarning = 4
        }
    }
}
