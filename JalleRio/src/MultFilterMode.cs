namespace JalleRio
{
    /// <summary>
    /// How several filters are combined. MultFilter.MultipleFilterMode gives And for a filter string with
    /// "||" and Split otherwise, and MultFilter.Separator turns the mode back into "||" or "|". The dialogs
    /// (JalleRio.UI) call the same two modes Intersection/Union (FilterDlg's "combine filters" box) and mark the
    /// combined mode with "[+]" (Any), so those names have the values of And and Split.
    /// </summary>
    public enum MultFilterMode
    {
        Intersection = And,
        Any = And,
        And = 0,
        Split = 1,
        Union = Split
    }
}
