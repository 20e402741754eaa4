namespace SelroVo
{
    /// <summary>
    /// FrequencyHistogramChart.ChartOrientation: VertHistogram runs the value axis vertically with
    /// the bars growing sideways (the histogram beside a control chart), HorizHistogram runs the
    /// value axis horizontally with upright bars.
    /// </summary>
    public enum FreqHistTypeEnumerator
    {
        VertHistogram = 0,
        HorizHistogram = 1
    }
}
