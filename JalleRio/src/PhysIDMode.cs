namespace JalleRio
{
    /// <summary>
    /// Workstation identification mode, read as an int from [System] ComputerName= (0 to 3).
    /// MACAddress (0) is also the fallback when the setting cannot be read.
    /// </summary>
    public enum PhysIDMode
    {
        MACAddress = 0,
        PhysID = 1,
        WorkStationID = 2,
        PhysIDAndSessionID = 3
    }
}
