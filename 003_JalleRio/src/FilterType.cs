namespace JalleRio
{
    /// <summary>
    /// Implicit values: SPC 0, DMS 1, SPCStatistics 2, DMSStatistics 3.
    /// </summary>
    public enum FilterType
    {
        SPC,
        DMS,
        SPCStatistics,
        DMSStatistics
    }
}
