namespace JalleRio
{
    /// <summary>
    /// Numbered 0 to 12 in sequence. New types go at 13.
    /// </summary>
    public enum DataColumnType
    {
        SPCData = 0,
        DMSData = 1,
        SPCGrid = 2,
        DMSGrid = 3,
        ControlDetail = 4,
        DPUDetail = 5,
        ParetoDetail = 6,
        OEEDetail = 7,
        SPCStatTable = 8,
        DMSStatTable = 9,
        SPCMultData = 10,
        SPCPairedSample = 11,
        SPCMonitorTable = 12,
    }
}
