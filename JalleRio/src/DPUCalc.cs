namespace JalleRio
{
    /// <summary>
    /// DPU calculation settings.
    /// </summary>
    public class DPUCalc
    {
        /// <summary>
        /// Scale of the extreme-average DPU limits (DStatItem.SPC_EXTREME_AVG_ITEMS): as stored, divided
        /// by a further 100 (fraction), or multiplied by 10000 (per million).
        /// </summary>
        public enum ExtremeAvgItems
        {
            AsStored = 0,
            Fraction = 1,
            PerMillion = 2
        }
    }
}
