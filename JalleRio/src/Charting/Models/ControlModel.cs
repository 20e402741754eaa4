using System.Collections.Generic;

namespace JalleRio.Charting.Models
{
    /// <summary>
    /// Control chart with the XBar groups and primary and secondary range groups.
    /// </summary>
    public class ControlModel : ControlBase
    {
        /// <summary>
        /// XBarGroups is a read-only list populated by the
        /// GetControlModel class (constructor). This is to enforce
        /// that at least one "XBarGroup" be associated with a chart.
        /// This is useful especially for the XBar-X combination chart
        /// which uses two groups of xbar data, (and two groups of X data)
        /// and expects to have been grouped in such a way to have an 
        /// associated R element and data point set (even if the data point
        /// set is empty for that grouping
        /// </summary>
        public readonly List<ControlGroup> XBarGroups = new List<ControlGroup>();

        
        public List<ControlGroup> PrimaryRangeGroups;
        public List<ControlGroup> SecondaryRangeGroups;
        public ChartLimits RangeLimits;
    }

    /// <summary>
    /// A control group with its own upper, center and lower limits. Null means no line is drawn for
    /// that limit.
    /// </summary>
    public class ControlGroup : GroupBaseExtended
    {
        public double? UpperControlLimit;
        public double? CenterControlLimit;
        public double? LowerControlLimit;
    }
}
