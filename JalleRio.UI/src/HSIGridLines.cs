namespace JalleRio
{
    /// <summary>
    /// Switches the grid lines of an HSIListView on or off; which lines are drawn comes from
    /// HSIGridTypes, their look from HSIGridLineStyles and GridColor.
    /// </summary>
    public enum HSIGridLines
    {
        None,
        gridBoth
    }
}
