/*
 * Builds the control-chart model for one family: an X-bar group per set of group limits, optional
 * primary and secondary range groups, and optional date/time data for a time-axis chart. The
 * constructor fixes three flags from the config and chart type. GetChart,
 * InitChartSpecificProperties and InitChartGroup all read these flags, so the model type, its
 * lists and the groups stay consistent. InitChartGroup adds to the range lists that
 * InitChartSpecificProperties creates under the same flags. It then returns a delegate that
 * captures the new groups and appends one point to each of them per data row. Convert only casts
 * what the base class's ConvertBase produces.
 */
using JalleRio.Charting.Models;
using System;
using System.Collections.Generic;
using JalleRio.Properties;

namespace JalleRio.Charting.RetrievalToModel
{
    /// <summary>
    /// Convert a retrieved family to a JSON ref for a control chart. (Includes XBar, Range and Time Axis charts.)
    /// </summary>
    public class RTCDControl : RTCDControlBase
    {
        /// <summary>
        /// Set when the config asks for a range chart, and always for SpcXBarMRRange, which needs
        /// both range charts.
        /// </summary>
        readonly bool doPrimaryRange;
        readonly bool doSecondaryRange;
        readonly bool doTimeAxis;

        public RTCDControl(DRANERELCfg cfg, ChartType chartType) : base(cfg, chartType)
        {
            doPrimaryRange = cfg.GetBool(CfgItem.controldrawrangechart) || chartType == ChartType.SpcXBarMRRange;

            // Only SpcXBarMRRange sets this, and that type also forces doPrimaryRange above.
            doSecondaryRange = chartType == ChartType.SpcXBarMRRange;

            // Only SpcTimeAxisChart sets this. It can never be set together with doSecondaryRange,
            // because each flag is an equality test against a different chart type.
            doTimeAxis = chartType == ChartType.SpcTimeAxisChart;
        }

        public ControlModel Convert(ChartFamily family, ChartRequest request)
        {
            return (ControlModel)base.ConvertBase(family, request);
        }

        protected override void InitChartSpecificProperties(ControlBase cb, ChartFamily family)
        {
            // cb is the object GetChart created, so this cast holds for both chart kinds.
            var model = (ControlModel)cb;
            //Just as you do with normal charts, set the Y-Axis range limits and labels.
            model.RangeLimits = RTCDBase.SetRangeLimitValuesAndLabels(family, cfg, chartType);

            // The range lists are created only under the same flags that InitChartGroup later
            // checks before adding groups to them.
            if (doPrimaryRange)
            {
                model.PrimaryRangeGroups = new List<ControlGroup>();
            }
            
            //For XBarMRRange: Add range chart with Moving Range.
            if (doSecondaryRange)
            {
                model.SecondaryRangeGroups = new List<ControlGroup>();
            }

            // The cast below holds because GetChart returns a TimeAxis for exactly the chart type
            // that sets doTimeAxis.
            if (doTimeAxis)
            {
                //Set the date/time format used for the x-axis labels.
                var timeAxis = (TimeAxis)model;
                timeAxis.DateTimeFormat = cfg.GetStr(CfgItem.dateformat);
            }
        }

        protected override Action<PointInformation, object[]> InitChartGroup(ControlBase cb, VStats vstats, Group groupLimits)
        {
            // The precision passed is NUMDEC+1 for the limits and NUMDEC+3 for the plotted points.
            // For example, a NUMDEC stat of 2 gives 3 for the limits and 5 for the points.
            var numDecPlus1 = (int)vstats.StatValue(VStatItem.Std_NUMDEC) + 1;

            ControlGroup xBarGroup = null;
            // Time-axis groups must be TimeAxisGroup, because the row delegate casts them to
            // append DateTimes.
            if(doTimeAxis)
            {
                xBarGroup = new TimeAxisGroup();
            }
            else
            {
                xBarGroup = new ControlGroup();
            }

            string label;
            // A null or blank GroupID gives an empty label; otherwise the trimmed ID is used. The
            // same label goes on every group made in this call.
            if (string.IsNullOrWhiteSpace(groupLimits.GroupID))
            {
                label = string.Empty;
            }
            else
            {
                label = groupLimits.GroupID.Trim();
            }

            // The X-bar limits come from UCLx and LCLx, with the Mean as the center line.
            xBarGroup.UpperControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.UCLx, numDecPlus1);
            xBarGroup.LowerControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.LCLx, numDecPlus1);
            xBarGroup.CenterControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.Mean, numDecPlus1);
            xBarGroup.Label = label;

            ((ControlModel)cb).XBarGroups.Add(xBarGroup);

            ControlGroup primaryRGroup = null;
            if (doPrimaryRange)
            {
                if (doTimeAxis)
                {
                    primaryRGroup = new TimeAxisGroup();
                }
                else
                {
                    primaryRGroup = new ControlGroup();
                }

                // The primary range limits come from UCLr and LCLr, with RBar as the center line.
                primaryRGroup.UpperControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.UCLr, numDecPlus1);
                primaryRGroup.LowerControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.LCLr, numDecPlus1);
                primaryRGroup.CenterControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.RBar, numDecPlus1);
                primaryRGroup.Label = label;
                ((ControlModel)cb).PrimaryRangeGroups.Add(primaryRGroup);
            }

            ControlGroup secondaryRGroup = null;
            if (doSecondaryRange)
            {
                // A plain ControlGroup is enough here, because the secondary range is never
                // combined with a time axis.
                secondaryRGroup = new ControlGroup();
                secondaryRGroup.UpperControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.UCLr2, numDecPlus1);
                secondaryRGroup.LowerControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.LCLr2, numDecPlus1);
                secondaryRGroup.CenterControlLimit = RTCDSPC.GetPlotPointDouble(groupLimits.RBar2, numDecPlus1);
                secondaryRGroup.Label = label;
                ((ControlModel)cb).SecondaryRangeGroups.Add(secondaryRGroup);
            }

            // Each call appends one point to every active group, so their PointInformation and
            // PointValues lists grow in step. The row layout read here is: index 0 for X-bar,
            // index 3 for the primary range, index 4 for the moving range, and the last column for
            // the date/time.
            Action < PointInformation, object[] > perRow = delegate (PointInformation pointInfo, object[] row)
            {
                //First, create a no-pointvalue row for display in the details dialog box.
                xBarGroup.PointInformation.Add(pointInfo);

                //Second, create a row for the chart.
                xBarGroup.PointValues.Add(RTCDSPC.GetPlotPointDouble(row[0], numDecPlus1+2));

                if (doPrimaryRange)
                {
                    primaryRGroup.PointInformation.Add(pointInfo);
                    primaryRGroup.PointValues.Add(RTCDSPC.GetPlotPointDouble(row[3], numDecPlus1 + 2));
                }
                
                if (doSecondaryRange)
                {
                    secondaryRGroup.PointInformation.Add(pointInfo);
                    secondaryRGroup.PointValues.Add(RTCDSPC.GetPlotPointDouble(row[4], numDecPlus1 + 2));
                }

                // Only the X-bar and primary range groups get dates; no secondary range group
                // exists on a time-axis chart.
                if(doTimeAxis)
                {
                    ((TimeAxisGroup)xBarGroup).DateTimes.Add(RTCDSPC.GetPlotPointDateTime(row[row.Length - 1]));

                    if (doPrimaryRange)
                    {
                        ((TimeAxisGroup)primaryRGroup).DateTimes.Add(RTCDSPC.GetPlotPointDateTime(row[row.Length - 1]));
                    }
                }
            };

            return perRow;
        }

        protected override ControlBase GetChart()
        {
            // The model type must agree with doTimeAxis, since InitChartSpecificProperties and the
            // row delegate cast to TimeAxis types on that flag.
            if(chartType == ChartType.SpcTimeAxisChart)
            {
                return new TimeAxis();
            }
            else
            {
                return new ControlModel();
            }
        }
    }
}
