namespace JalleRio
{
    /// <summary>
    /// None is last, so its value is 3 rather than 0. default(ChartListType) is therefore Single.
    /// </summary>
    public enum ChartListType
    {
        Single,
        SingleOnly = Single,
        SingleMult,
        Multiple,
        None,
        /// <summary>
        /// Used by the other parts (002 charts, 004 dialogs, programs); own values.
        /// </summary>
        length
    }
}
