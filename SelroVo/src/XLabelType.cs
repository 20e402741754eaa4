namespace SelroVo
{
    /// <summary>X axis label choice (ChartOptions.XLabel) as int constants; 0 draws no x axis labels.</summary>
    public static class XLabelType
    {
        public const int Off = 0;
    }
}
