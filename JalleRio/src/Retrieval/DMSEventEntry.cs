namespace JalleRio.Retrieval
{
    /// <summary>
    /// One DMS event (columns EVENTCHAR, SORTFIELD, EVENTDESCRIPTION).
    /// </summary>
    public class DMSEventEntry
    {
        public string EventChar;
        public string SortField;
        public string Description;
    }
}
