namespace JalleRio
{
    /// <summary>
    /// Value of the dmscost chart option, compared as int. 1 uses the defect (quality) cost columns; other
    /// values use the NCU (scrap) cost columns, as RTCDPareto.CountColumn does.
    /// </summary>
    public enum DMSCost
    {
        SQCost = 1
    }
}
