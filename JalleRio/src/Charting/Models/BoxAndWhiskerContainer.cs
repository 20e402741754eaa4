/*
 * Data model for a box-and-whisker chart: the container holds the plots, one limit set and a flag
 * for drawing outside the spec. Each plot has a name, a statistics string, and two sets of
 * nullable five-number values, plain and NN-prefixed.
 */
using System.Collections.Generic;

namespace JalleRio.Charting.Models
{
    public class BoxAndWhiskerContainer : ChartBase
    {
        public List<BoxAndWhisker> Plots;
        public ChartLimit Limits;
        public bool DrawOutsideSpec;
    }

    public class BoxAndWhisker
    {
        public string Name;
        public string StatisticsValue;
        public double? Minimum;
        public double? FirstQuartile;
        public double? Median;
        public double? ThirdQuartile;
        public double? Maximum;
        public double? NNMinimum;
        public double? NNFirstQuartile;
        public double? NNMedian;
        public double? NNThirdQuartile;
        public double? NNMaximum;
    }
}
