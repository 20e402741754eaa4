using JalleRio.Charting.RetrievalToModel;
using System;

namespace JalleRio.Charting.Models
{
    /// <summary>
    /// This class contains data regarding the limits to be drawn on the graph.
    /// These can be: control, gate, spec, individual limits.  Starting point for 
    /// color will be handled on the client side.
    /// </summary>
    public class ChartLimits
    {
        /// <summary>
        /// All four limit sets are created in the constructor and are readonly, so they are never
        /// null.
        /// </summary>
        public readonly ChartLimit Control;
        public readonly ChartLimit Gate;
        public readonly ChartLimit Spec;
        public readonly ChartLimit IndLimit;

        public ChartLimits()
        {
            Control = new ChartLimit();
            Gate = new ChartLimit();
            Spec = new ChartLimit();
            IndLimit = new ChartLimit();
        }
    }

    public class ChartLimit
    {
        public bool DrawLowerLine;
        public double? Lower;
        public string LowerLabel;
        public bool DrawUpperLine;
        public double? Upper;
        public string UpperLabel;
        public bool DrawCenterLine;
        public double? Center;
        public string CenterLabel;

        /// <summary>
        /// A line is drawn only when it is both switched on and has a value.
        /// </summary>
        public bool CanDrawUpperLine { get { return DrawUpperLine && Upper.HasValue; } }
        public bool CanDrawLowerLine { get { return DrawLowerLine && Lower.HasValue; } }
        public bool CanDrawCenterLine { get { return DrawCenterLine && Center.HasValue; } }


        //SO ... Bare with me, Ok...
        //individuals charts do not have a "real" R chart, so "R" in this code means XBar-R or X-MR
        //the X-MR chart will have a "Range" chart, but it will always be off. So, we can "reuse" the X-Chart limits
        //we do not use CHartFamily.Std_... methods, as we need to know which XBar-R/X-MR we are dealing with - always being
        //in the current context.
        public static string GetXChartLimitLabelFromTypes(DRANERELCfg cfg, int limitType, int lowerCenterUpper)
        {
            // limitType 1 is control, 2 is spec, 3 is gate and 4 is individual. lowerCenterUpper 0
            // means lower and 1 means center; any other value means upper. An unknown limitType
            // gives an empty string.
            if (limitType == 1)
            {
                if (lowerCenterUpper == 0)
                    return cfg.GetStr(CfgItem.lclabel);
                else if (lowerCenterUpper == 1)
                    return cfg.GetStr(CfgItem.mclabel);

                return cfg.GetStr(CfgItem.uclabel);
            }
            else if (limitType == 3)
            {
                if (lowerCenterUpper == 0)
                    return cfg.GetStr(CfgItem.lglabel);
                else if (lowerCenterUpper == 1)
                    return cfg.GetStr(CfgItem.mglabel);

                return cfg.GetStr(CfgItem.uglabel);
            }
            else if (limitType == 2)
            {
                if (lowerCenterUpper == 0)
                    return cfg.GetStr(CfgItem.lslabel);
                else if (lowerCenterUpper == 1)
                    return cfg.GetStr(CfgItem.mslabel);

                return cfg.GetStr(CfgItem.uslabel);
            }
            else if (limitType == 4)
            {
                if (lowerCenterUpper == 0)
                    return cfg.GetStr(CfgItem.lilabel);
                else if (lowerCenterUpper == 1)
                    return cfg.GetStr(CfgItem.milabel);

                return cfg.GetStr(CfgItem.uilabel);
            }

            return string.Empty;
        }

        /// <summary>
        /// For the R chart, limitType 2 maps to the X-chart gate labels (3), not spec. Any type
        /// other than 1 or 2 gives an empty string.
        /// </summary>
        public static string GetRChartLimitLabelFromTypes(DRANERELCfg cfg, int limitType, int lowerCenterUpper)
        {
            if (limitType == 1)
            {
                return GetXChartLimitLabelFromTypes(cfg, 1, lowerCenterUpper);
            }

            if (limitType == 2)
            {
                return GetXChartLimitLabelFromTypes(cfg, 3, lowerCenterUpper);
            }

            return string.Empty;
        }
    }
}
