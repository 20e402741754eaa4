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
        DPUDATE = 11
    }
}
