namespace JalleRio
{
    /// <summary>
    /// None is last, so its value is 3 rather than 0. default(ChartListType) is therefore Single.
    /// </summary>
    public enum ChartListType
    {
        Single,
        SingleMult,
        Multiple,
        None
    }
}
