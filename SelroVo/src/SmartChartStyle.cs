namespace SelroVo
{
    /// <summary>ChartOptions.SmartLimits value 2: lines stay, their labels, titles and footers are removed.</summary>
    public static class SmartChartStyle
    {
        public const int Removed = 2;
    }
}
