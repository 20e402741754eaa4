namespace JalleRio.Charting.Models
{
    /// <summary>
    /// Values are positional from zero, so reordering changes any stored or compared number.
    /// </summary>
    public enum RetrievalMode
    {
        // Same number as Static; listed first so that ToString() gives "Static".
        RecentStandards,
        Static = RecentStandards,
        Filtered,
        FilteredMostRecent,
        FilteredMostRecentTrace,
        Scripted,
        // Same number as StaticMostRecent; listed first so that ToString() gives "StaticMostRecent".
        MostRecent,
        StaticMostRecent = MostRecent,
        /// <summary>
        /// Used by the other parts (SelroVo charts, JalleRio.UI dialogs, programs); own values.
        /// </summary>
        manual,
        datePlusPriority
    }
}
