namespace JalleRio
{
    /// <summary>
    /// Int values of the Group retrieval setting (VStatItem.Retr_Group) that VStats compares as int.
    /// The numbers are the ones GroupDlg stores: 0 none, 1 anchor, 11 year, 12 month, 13 day, 14 hour,
    /// 20 quarter, 21 week. An int[] or a trace column name are the other forms of the setting.
    /// </summary>
    public enum RetrForceGroup
    {
        Anchor = 1,
        Year_Period = 11,
        Month_Period = 12,
        /// <summary>
        /// New group when the day changes.
        /// </summary>
        Date = 13,
        /// <summary>
        /// New group when the hour (characters 8-9 of DATETIME) changes.
        /// </summary>
        Date_xb2 = 14,
        Quarter_Period = 20,
        Week_Period = 21
    }
}
