namespace JalleRio
{
    /// <summary>
    /// Numbered 0 to 11 in sequence. The DStatItem Std_ values for the same names differ.
    /// </summary>
    public enum DStdItem
    {
        PARTNO = 0,
        PROCESS = 1,
        NCUCOST = 2,
        NUMOPP = 3,
        SSIZE = 4,
        LGATE = 5,
        UGATE = 6,
        GYIELD = 7,
        AYIELD = 8,
        PROCMEMO = 9,
        DPUVAL = 10,
        DPUDATE = 11,
        /// <summary>
        /// Names the retrieval dialog's standard overrides (JalleRio.UI) use with no field of the standard behind them;
        /// each has its own value.
        /// </summary>
        TargetCost = 14,
        ParetoCounts = 15,
        TargetThroughput = 17,
        AvgYield = 18,
        TMS1 = 19,
        TMS2 = 20,
        PassOrFail = 21,
        Store = 24,
        SampleCost = 25
    }
}
