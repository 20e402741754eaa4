namespace SelroVo
{
    /// <summary>How much of the header table SPCChartBase draws (HeaderStringsLevel).</summary>
    public enum SPCHeaderStringsLevels
    {
        NoHeaderLevel = 0,
        NormalHeaderLevel = 1
    }
}
