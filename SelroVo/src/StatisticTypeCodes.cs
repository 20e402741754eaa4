namespace SelroVo
{
    /// <summary>Statistics of a calculated value history (SPCCalculatedValueRecord.GetCalculatedValueStatistic).</summary>
    public enum StatisticTypeCodes
    {
        Range = SPCCalculatedValueRecord.SPC_RANGE_CALC
    }
}
