namespace JalleRio.Charting.Models
{
    /// <summary>
    /// Values are positional from zero, so reordering changes any stored or compared number.
    /// </summary>
    public enum RetrievalMode
    {
        Static,
        Filtered,
        FilteredMostRecent,
        FilteredMostRecentTrace,
        Scripted,
        StaticMostRecent
    }
}
