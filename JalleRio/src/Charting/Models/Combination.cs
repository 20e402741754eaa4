/*
 * Control-chart model that also carries a histogram data set.
 */
namespace JalleRio.Charting.Models
{
    public class Combination : ControlBase
    {
        public HistData Histogram;
    }
}
