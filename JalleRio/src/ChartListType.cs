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
        /// Used by the other parts (SelroVo charts, JalleRio.UI dialogs, programs); own values.
        /// </summary>
        length
    }
}
