namespace JalleRio
{
    /// <summary>
    /// Look of an HSIListView. Flat keeps the standard header, SuperFlat paints the header flat in
    /// SuperFlatHeaderColor, and DoubleBuffer keeps the standard header and paints the list
    /// through a back buffer.
    /// </summary>
    public enum HSIControlStyles
    {
        Flat,
        SuperFlat,
        DoubleBuffer
    }
}
