namespace SelroVo
{
    /// <summary>ChartOptions.SmartLimits value 2: axis labels, titles and value labels are switched off.</summary>
    public enum SmartLimitStatus
    {
        Disable = 2
    }
}
