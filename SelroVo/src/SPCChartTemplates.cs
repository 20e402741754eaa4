namespace SelroVo
{
    /// <summary>Text template kinds passed as the mode of text measurements.</summary>
    public enum SPCChartTemplates
    {
        templateNumericTick = 0
    }
}
