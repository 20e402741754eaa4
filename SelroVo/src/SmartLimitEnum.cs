namespace SelroVo
{
    /// <summary>ChartOptions.SmartLimits value 2, the bare line a spark line shows.</summary>
    public enum SmartLimitEnum
    {
        XShowRM = 2
    }
}
