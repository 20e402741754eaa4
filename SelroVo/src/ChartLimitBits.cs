namespace SelroVo
{
    /// <summary>Bits of a LimitsToDisplay setting: the control lines and the control centre line.</summary>
    public enum ChartLimitBits
    {
        BIT_LCL = 1,
        BIT_MEAN = 2
    }
}
