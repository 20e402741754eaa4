namespace SelroVo
{
    public class FrequencyHistogramChart : ChartView
    {
    }
}
