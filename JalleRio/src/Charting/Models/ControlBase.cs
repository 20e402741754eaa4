using System.Drawing;
using System.Linq;

namespace JalleRio.Charting.Models
{
    /// <summary>
    /// Base for control charts: limit lines and optional sigma-stripe shading.
    /// </summary>
    public class ControlBase : ChartBase
    {
        public ChartLimits Limits;
        public SigmaStripes Sigma;

        /// <summary>
        /// A sigma stripe is a background color that shows "distance" from the center line.
        /// This occurs on all control charts, but currently, no XBar-R or XBar-SD charts,
        /// </summary>
        public class SigmaStripes
        {
            /// <summary>
            /// Mode picks which limit set the stripe bands are measured from.
            /// </summary>
            public SigmaMode? Mode;
            public bool Visible;
            public Color? InnerBandColor;
            public Color? MiddleBandColor;
            public Color? OuterBandColor;

            public enum SigmaMode
            {
                ControlLimits,
                GateLimits,
                SpecLimits
            }
        }
    }
}
