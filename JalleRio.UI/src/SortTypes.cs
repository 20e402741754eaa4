namespace JalleRio
{
    /// <summary>
    /// Sort setting of an HSIListView. Every value gives the same behaviour: a click on a column
    /// header sorts by that column, and Sort() sorts by the last sorted column (the first column
    /// until a header is clicked). The sort is stable, so rows with equal keys keep their order.
    /// </summary>
    public enum SortTypes
    {
        Standard,
        Auto,
        AutoSort,
        InsertionSort,
        SortOnClick
    }
}
