namespace JalleRio
{
    /// <summary>
    /// Outcome of storing one data record (SPCData, DMSData, the data import managers).
    /// </summary>
    public enum StoreResult
    {
        Success,
        Duplicate,
        Error
    }
}
