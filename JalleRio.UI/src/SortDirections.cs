namespace JalleRio
{
    /// <summary>
    /// Sort state of an HSIColumn. None and Unsorted both mean the column has not been sorted
    /// yet, so the next header click sorts it ascending.
    /// </summary>
    public enum SortDirections
    {
        None,
        Unsorted,
        Ascending,
        Descending
    }
}
