namespace SelroVo
{
    /// <summary>ChartOptions.SmartLimits value 2: only the lines are drawn, without markers or labels.</summary>
    public static class SmartLimitType
    {
        public const int LimitsOnly = 2;
    }
}
