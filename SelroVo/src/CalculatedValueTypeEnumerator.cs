namespace SelroVo
{
    /// <summary>
    /// Indexes of the calculated value records of a variable control chart: the primary value
    /// (mean) first, then the dispersion value of the secondary chart (range, or sigma on sigma charts).
    /// </summary>
    public enum CalculatedValueTypeEnumerator
    {
        XbarCalculatedValue = 0,
        RangeCalculatedValue = 1,
        StdevCalculatedValue = 1
    }
}
