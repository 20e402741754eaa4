using System.Collections.Generic;

namespace JalleRio.Charting.Models
{
    /// <summary>
    /// DPU chart: string-keyed points with per-point control limits and an optional improvement
    /// line.
    /// </summary>
    public class DPU : ChartBase
    {
        /// <summary>
        /// Values consist of X and Y.
        /// X must be a string to cover for non-samples
        /// such as Defect else-where
        /// </summary>
        public List<DPUPoint> Values = new List<DPUPoint>(); //it is {x, y}

        public bool IsColumn;

        public DPULimit ControlLimits;

        public bool YAxisLogarithmic;

        /// <summary>
        /// There is a setting in customer.settings for an IMPROVEMENT LINE. This does not need a config setting in
        /// highcharts or elsewhere on the server side - as the user can supply the settings through the 
        /// graph interface
        /// </summary>
        public bool DrawImprovementLine;

        /// <summary>
        /// Used when DrawImprovementLine is set.
        /// </summary>
        public List<double?> ImprovmentLine;
        public string YAxisLabelPrefix;
        public string YAxisLabelSuffix;

        //has inherited XAxis
        //has inherited YAxis
    }

    /// <summary>
    /// X is text so that points which are not samples can sit on the axis too.
    /// </summary>
    public class DPUPoint
    {
        public string X;
        public double? Y;
    }

    public class DPULimit
    {
        /// <summary>
        /// For XBar-R and X-MR charts, the limits and mean can
        /// can change based on the point. Thus, the list, and
        /// separate labels are maintainted. There is no provision
        /// on DPU charts to support Gate and Spec limits, only Control,
        /// however, DPU-Defect charts have limits on their "outer plot"
        /// point set, as it is "converted defect", hence, need the List and the labels.
        /// </summary>
        public List<double?> Upper;
        /// <summary>
        /// Center and Lower follow Upper, with one value per point. Null leaves a gap at that
        /// point.
        /// </summary>
        public List<double?> Center;
        public List<double?> Lower;

        public string UpperLabel;
        public string CenterLabel;
        public string LowerLabel;
    }
}
