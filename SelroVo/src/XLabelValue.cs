namespace SelroVo
{
    /// <summary>X axis label choice (ChartOptions.XLabel); 0 draws no x axis labels.</summary>
    public enum XLabelValue
    {
        None = 0
    }
}
