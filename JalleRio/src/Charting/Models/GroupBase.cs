using System.Collections.Generic;

namespace JalleRio.Charting.Models
{
    /// <summary>
    /// PointValues is readonly, so the list cannot be replaced, but its contents can still change.
    /// </summary>
    public class GroupBase
    {
        public string Label;

        /// <summary>
        /// points are a list so to allow overlaying of plottypes. So, some charts will only have 
        /// one physical point on the chart, but could have multiple plots of data (such as xbar-r trend,
        /// or xbar-xbar combination) The order will dictate the plot order in the HighChart output
        /// and the data table values
        /// </summary>
        public readonly List<double?> PointValues = new List<double?>();
    }

    public class GroupBaseExtended : GroupBase
    {
        /// <summary>
        /// Filled in step with PointValues, so index n describes point n. A null entry means a
        /// plain point.
        /// </summary>
        public List<PointInformation> PointInformation = new List<PointInformation>();
    }
}
