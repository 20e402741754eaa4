namespace JalleRio
{
    /// <summary>
    /// Editor embedded in the cells of an HSIColumn. The lists only use columns without one, so
    /// None and NotSet are the values there are: both leave the cells read-only.
    /// </summary>
    public enum HSIActivatedEmbeddedTypes
    {
        None,
        NotSet
    }
}
