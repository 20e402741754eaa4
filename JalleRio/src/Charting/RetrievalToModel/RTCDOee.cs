/*
 * Builds an OEE chart model from the detail table of the chart family's first statistics object.
 * Each detail row supplies two group labels and four measures: overall OEE, availability,
 * performance and quality. The chart type picks which measure becomes the plotted value, the label
 * and which goal and acceptance settings apply. Combined types get an OEECombined, which also
 * keeps the three component measures for every row.
 */
using System;
using System.Data;
using System.Linq;
using JalleRio.Charting.Models;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDOee
    {
        public static OEE Convert(DRANERELCfg cfg, ChartFamily family, ChartType type)
        {
            // The statistics object at index 0 must be a DStats, or this cast throws
            // InvalidCastException.
            var stats = (DStats) family.StatsObj(0);
            var table = stats.DPUDetail(false);
            // The column order fixes the indexes used below: value[0] Group, [1] Group2, [2] Oee,
            // [3] OeeAvail, [4] OeePerf, [5] OeeQual.
            var values = table.GetColumnValues(new[] { DDetailColumn.Group, DDetailColumn.Group2,
                                               DDetailColumn.Oee, DDetailColumn.OeeAvail,
                                               DDetailColumn.OeePerf, DDetailColumn.OeeQual }.Select(x => x.ToString()));
            // This flag picks the concrete model type and also guards the OEECombined casts in the
            // loop, so both must stay in step.
            bool isCombined = type == ChartType.DmsOEECombined || type == ChartType.DmsMultOEECombined;
            OEE oeeData = isCombined ? new OEECombined() : new OEE();
            oeeData.Title1 = RTCDBase.GetDefaultChartTitle1(type, cfg, stats);
            oeeData.Title2 = RTCDBase.GetDefaultChartTitle2(type, cfg, stats);
            oeeData.Title3 = RTCDBase.GetDefaultChartTitle3(type, cfg, stats);
            // The oeechartlimits setting works as two flags: 1 sets only the goal line, 2 only the
            // acceptance line, 3 both, and any other value leaves both unset.
            var oeeChartLimits = cfg.GetInt(CfgItem.oeechartlimits);
            Action<CfgItem, CfgItem> setUpperAndLowerLimits = (goal, accept) =>
            {
                if (oeeChartLimits == 1 || oeeChartLimits == 3)
                    oeeData.GoalLine = cfg.GetDbl(goal);
                if (oeeChartLimits == 2 || oeeChartLimits == 3)
                    oeeData.AcceptLine = cfg.GetDbl(accept);
            };
            // Chart types not listed here get no ValueLabel and no limits; the value switch below
            // then throws for them, but only once there is at least one row.
            switch (type)
            {
                case ChartType.DmsOEE:
                case ChartType.DmsOEECombined:
                case ChartType.DmsMultOEE:
                case ChartType.DmsMultOEECombined:
                    oeeData.ValueLabel = "OEE";
                    setUpperAndLowerLimits(CfgItem.oeegoal, CfgItem.oeeaccept);
                    break;
                case ChartType.DmsOEEAvail:
                case ChartType.DmsMultOEEAvail:
                    oeeData.ValueLabel = "OEE Availability";
                    setUpperAndLowerLimits(CfgItem.oeegoala, CfgItem.oeeaccepta);
                    break;
                case ChartType.DmsOEEPerf:
                case ChartType.DmsMultOEEPerf:
                    oeeData.ValueLabel = "OEE Performance";
                    setUpperAndLowerLimits(CfgItem.oeegoalp, CfgItem.oeeacceptp);
                    break;
                case ChartType.DmsOEEQual:
                case ChartType.DmsMultOEEQual:
                    oeeData.ValueLabel = "OEE Quality";
                    setUpperAndLowerLimits(CfgItem.oeegoalq, CfgItem.oeeacceptq);
                    break;
            }
            foreach (var value in values)
            {
                // The second group value is appended only when non-empty, so a label built from
                // "A" and "B" reads "A B".
                var label = value[0] + " ";
                // When Group2 is empty the trailing space stays, so "A" alone gives the label "A
                // ".
                if (!String.IsNullOrEmpty(value[1].ToString())) 
                    label += value[1].ToString();

                double oeeValue;
                switch (type)
                {
                    case ChartType.DmsOEE:
                    case ChartType.DmsOEECombined:
                    case ChartType.DmsMultOEE:
                    case ChartType.DmsMultOEECombined:
                        // Unboxing with (double) needs the cell to hold a boxed double; a DBNull
                        // or other numeric type throws InvalidCastException.
                        oeeValue = (double)value[2];
                        break;
                    case ChartType.DmsOEEAvail:
                    case ChartType.DmsMultOEEAvail:
                        oeeValue = (double)value[3];
                        break;
                    case ChartType.DmsOEEPerf:
                    case ChartType.DmsMultOEEPerf:
                        oeeValue = (double)value[4];
                        break;
                    case ChartType.DmsOEEQual:
                    case ChartType.DmsMultOEEQual:
                        oeeValue = (double)value[5];
                        break;
                    default:
                        throw new InvalidOperationException("Invalid chart type for OEE");
                }
                oeeData.Values.Add(new OEEValue()
                {
                    Label = label,
                    Value = oeeValue
                });
                // Component values are added in the same pass as Values, so AvailValues[i],
                // PerfValues[i] and QualValues[i] line up with Values[i].
                if (isCombined)
                {
                    ((OEECombined) oeeData).AvailValues.Add((double) value[3]);
                    ((OEECombined) oeeData).PerfValues.Add((double) value[4]);
                    ((OEECombined) oeeData).QualValues.Add((double) value[5]);
                }
            }
            return oeeData;
        }
    }
}
