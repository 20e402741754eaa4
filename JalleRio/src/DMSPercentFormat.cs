namespace JalleRio
{
    /// <summary>
    /// Format of stored DMS values (DStatItem.Retr_ScaleDMSCtrlData), compared as int in Group.cs.
    /// 1 = percent (divide by 100, as RTCDDpu does for 1) and 2 = parts per million (Group.cs scales 2
    /// by 0.000001); 0 = plain decimal.
    /// </summary>
    public enum DMSPercentFormat
    {
        Decimal = 0,
        Percent = 1,
        PPM = 2
    }
}
