namespace JalleRio
{
    /// <summary>
    /// Pen style of the grid lines of an HSIListView. Solid, gridSolid and Horizontal draw solid
    /// lines; Dot draws dotted lines.
    /// </summary>
    public enum HSIGridLineStyles
    {
        Solid,
        gridSolid,
        Horizontal,
        Dot
    }
}
