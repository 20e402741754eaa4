#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalleRio.Charting.Models;

#endregion

namespace JalleRio.Charting.RetrievalToModel
{
    public class RTCDDpu
    {
        public static DPU Convert(DRANERELCfg cfg, ChartFamily family, ChartRequest request)
        {
            var stats = (DStats) family.StatsObj(0);
            var chartType = request.chartinfo.type[0];

            var dpuData = new DPU
            {
                Title1 = RTCDBase.GetDefaultChartTitle1(chartType, cfg, stats),
                Title2 = RTCDBase.GetDefaultChartTitle2(chartType, cfg, stats),
                Title3 = RTCDBase.GetDefaultChartTitle3(chartType, cfg, stats),

                YAxisLogarithmic = cfg.GetBool(CfgItem.logdpuaxis)
            };

            var ylab = cfg.GetInt(CfgItem.ylab);
            var dpuDataType = cfg.GetInt(CfgItem.dpudata);

            // Only the text before the first '|' of the DPU index is parsed, and a value above
            // 1000 forces columns regardless of the bar settings. A non-numeric first part throws
            // here.
            if (int.Parse(request.chartinfo.dpu.index.Split('|')[0]) > 1000)
            {
                //I know that this is hard-coding and should not be done this way, but its a custom solution anyway, so eh
                dpuData.IsColumn = true;
            }
            else if (chartType == ChartType.DmsCostChart || chartType == ChartType.DmsMultCostChart)
            {
                dpuData.IsColumn = cfg.GetBool(CfgItem.dpucostbar);
            }
            else
            {
                dpuData.IsColumn = cfg.GetBool(CfgItem.dpubar);
            }

            // Axis labels are set before the switch below because they read the raw ylab and data
            // type, not the multipliers chosen there.
            setDPUAxisLabels(cfg, dpuData, family, chartType, ylab, dpuDataType);

            //All of the values retrieved from SPC are taken AS-IS. Apply multipliers based on DPU SETTINGS here to match
            var decimalPlaces = 2;
            // Null means plotted values pass through undivided. Only the default branch sets it,
            // so yield and cost points are never divided.
            double? defaultMultiplier = null;
            // Applied to control limits only, never to plotted points. Yield limits come back from
            // DoLimitsDPU as fractions, e.g. 0.05, and 100 turns that into 5 to match the percent
            // axis.
            double? yLabelMultiplier = null;

            string valueColumn;
            var groupColumn = DDetailColumn.Group.ToString();

            switch (chartType)
            {
                case ChartType.DmsYieldChart:
                case ChartType.DmsMultYieldChart:
                    valueColumn = DDetailColumn.Yield.ToString();
                    // IsStatInt leaves decimalPlaces at 2 when the family has no decimal-place
                    // statistic.
                    family.IsStatInt(0, DStatItem.Retr_NumDec, ref decimalPlaces);
                    yLabelMultiplier = 100; //decimal percentages are not indicative of P-chart data
                    dpuData.YAxisLabelSuffix = "%";
                    break;
                case ChartType.DmsCostChart:
                case ChartType.DmsMultCostChart:
                    // A cost value of zero switches the plotted column. Both columns share the
                    // same decimal-place setting.
                    if (family.GetCostValue() == 0) valueColumn = DDetailColumn.NCUCOST.ToString();
                    else valueColumn = DDetailColumn.DefectCost.ToString();
                    family.IsStatInt(0, DStatItem.Retr_CostNumDec, ref decimalPlaces);
                    dpuData.YAxisLabelPrefix = RegionInfo.CurrentRegion.CurrencySymbol;
                    break;
                default:
                    if (ylab == 1) //DPB
                        defaultMultiplier = 0.001;
                    else if (ylab == 2) //DPK
                        defaultMultiplier = 1000;
                    else if (ylab >= 3) //Percetage
                    {
                        family.IsStatInt(0, DStatItem.Retr_NumDec, ref decimalPlaces);
                        defaultMultiplier = 10000; //decimal percentages are not indicative of C-chart data
                        dpuData.YAxisLabelSuffix = "%";
                    }

                    // A dpudata of 0 plots the Ppm column and anything else plots Dpm. This is the
                    // same setting passed on as dpuDataType.
                    if (cfg.GetInt(CfgItem.dpudata) == 0) valueColumn = DDetailColumn.Ppm.ToString();
                    else valueColumn = DDetailColumn.Dpm.ToString();
                    break;
            }

            // Points are plotted in row order, and the row count later sizes every limit list and
            // the improvement curve, so they line up bar for bar.
            var dpuTable = stats.DPUDetail(true);

            foreach (var plotPoint in DTExtensions.GetColumnValues(dpuTable, new[] {groupColumn, valueColumn}))
            {
                dpuData.Values.Add(new DPUPoint
                {
                    X = plotPoint[0].ToString(),
                    Y = DivideNullableDoublesAndRound(RTCDSPC.GetPlotPointDouble(plotPoint[1],decimalPlaces),defaultMultiplier)
                });
            }

            var arrayLength = dpuTable.Rows.Count;
            if (arrayLength > 0)
            {
                // Index 0 is the mean, 1 the upper limit and 2 the lower limit. The out arguments
                // below are listed lower, upper, mean to match that layout.
                object[] defExcs = new object[3]; //mean, upper, lower
                /* Limits are calculated and DETERMINED HERE, but we CANNOT
                 * output the actual values here, as we need to ALSO apply
                 * some rather complicated scaling. This whole process is
                 * contained in this call, which handles all of that. */
                DoLimitsDPU(family, out defExcs[2], out defExcs[1], out defExcs[0], cfg.GetInt(CfgItem.dpulimits),
                            dpuDataType, chartType, ylab);

                dpuData.ControlLimits = new DPULimit();

                // A null slot means the limit is switched off or does not exist. That limit list
                // and its label are then left unset.
                if (defExcs[2] != null)
                {
                    dpuData.ControlLimits.Lower = ConvertControlObjectToList(defExcs[2], arrayLength, decimalPlaces, yLabelMultiplier);
                    dpuData.ControlLimits.LowerLabel = cfg.GetStr(CfgItem.lclabel);
                }
                if (defExcs[1] != null)
                {
                    dpuData.ControlLimits.Upper = ConvertControlObjectToList(defExcs[1], arrayLength, decimalPlaces, yLabelMultiplier);
                    dpuData.ControlLimits.UpperLabel = cfg.GetStr(CfgItem.uclabel);
                }
                if (defExcs[0] != null)
                {
                    dpuData.ControlLimits.Center = ConvertControlObjectToList(defExcs[0], arrayLength, decimalPlaces, yLabelMultiplier);
                    dpuData.ControlLimits.CenterLabel = cfg.GetStr(CfgItem.mclabel);
                }

                if (cfg.GetBool(CfgItem.tenx))
                {
                    var curveArray = new List<double?>();
                    // This always holds inside the enclosing check, but it keeps DoTenXCurve from
                    // ever being asked for zero samples.
                    if (arrayLength > 0)
                    {
                        if (DoTenXCurve(curveArray, arrayLength, family, cfg, chartType,
                                        decimalPlaces == 10 ? 4 : decimalPlaces + 1))
                        {
                            // The curve is attached only when DoTenXCurve reports success. A
                            // partly built list from a failed run is discarded.
                            dpuData.DrawImprovementLine = true;
                            dpuData.ImprovmentLine = curveArray;
                        }
                    }
                }
            }

            return dpuData;
        }

        private static void setDPUAxisLabels(DRANERELCfg cfg, DPU dpuData, ChartFamily chtFamily, ChartType chartType, int yLab,
                                      int dpuType)
        {
            string xAxisSuffix = null;

            if (chartType == ChartType.DmsYieldChart || chartType == ChartType.DmsMultYieldChart)
            {
                // Yield charts always take the percentage label branch, whatever ylab is
                // configured. This change is local to the method.
                yLab = 3;
            }

            if (chartType == ChartType.DmsCostChart || chartType == ChartType.DmsMultCostChart)
            {
                dpuData.YAxis = DetColumnHeader.Cost;
            }
            else
            {
                var yLabels = CfgStr.ylabitems;
                var yLabArray = yLabels.Split('|');

                // An index past the end of the configured label list falls back to an empty label
                // instead of throwing.
                if (yLab < yLabArray.Length)
                {
                    yLabels = yLabArray[yLab];
                }
                else
                {
                    yLabels = "";
                }

                if (yLab >= 3)
                {
                    if (chartType == ChartType.DmsMultYieldChart || chartType == ChartType.DmsYieldChart)
                    {
                        dpuData.YAxis = yLabels;

                        if (dpuType == 1) // DEFECT-BASED
                        {
                            xAxisSuffix = ChartStr.BasedOn + " " + cfg.GetStr(CfgItem.dfctlabel_p);
                        }
                        else
                        {
                            // DEFECT/OPPORTUNITY-BASED
                            xAxisSuffix = ChartStr.BasedOn + " " + cfg.GetStr(CfgItem.nculabel_abv);
                        }
                    }
                    else
                    {
                        if (dpuType == 1)
                        {
                            // DEFECT-BASED
                            dpuData.YAxis = yLabels + " " + cfg.GetStr(CfgItem.dfctlabel_p);
                        }
                        else
                        {
                            // DEFECT/OPPORTUNITY-BASED
                            dpuData.YAxis = yLabels + " " + cfg.GetStr(CfgItem.nculabel_abv);
                        }
                    }
                }
                else
                {
                    yLabArray = yLabels.Split('/');

                    if (yLabArray.Length < 2)
                    {
                        // Used only when the chosen label has no '/' separating the defect and
                        // opportunity wordings.
                        var dpuDataItems = DRANERELStrings.GetResourceString(CfgStr.dpudataitems, cfg.GetStr(CfgItem.nculabel_abv),
                                                                        cfg.GetStr(CfgItem.dfctlabel_p)).Split('|');

                        if (dpuDataItems.Length > 1)
                        {
                            // dpuType indexes the resource list directly, so it must be 0 or 1
                            // when the list has two entries.
                            dpuData.YAxis = yLabels + " (" + dpuDataItems[dpuType].Trim() + ")";
                        }
                        else
                        {
                            dpuData.YAxis = yLabels + "(" + dpuType + ")";
                        }
                    }
                    else
                    {
                        if (dpuType == 1)
                        {
                            // DEFECT-BASED
                            dpuData.YAxis = yLabArray[0].Trim();
                        }
                        else
                        {
                            // DEFECT/OPPORTUNITY-BASED
                            dpuData.YAxis = yLabArray[1].Trim();
                        }
                    }
                }
            }

            // When no "based on" suffix was built, the X axis title repeats the Y axis label.
            if (xAxisSuffix == null) xAxisSuffix = dpuData.YAxis;

            dpuData.XAxis = DRANERELStrings.GetResourceString(ChartStr.DPUXAxisTitle, xAxisSuffix,
                                                         chtFamily.StatStr(0, DStatItem.Retr_DPUGroup),
                                                         chtFamily.StatStr(0, DStatItem.Retr_DPMAcrossProcess));

            if (chtFamily.BrushedData)
                dpuData.XAxis = ChartStr.BrushedData + "   " + dpuData.XAxis;
        }

        /// <summary>
        ///     Requires a limit value, as well as how many times to create it for the list (equal to number of bars).
        ///     This is because unlike the X-Axis, charts cannot accept a single limit value for all bars.
        ///     Thus, a list of the same limit for each bar is returned, so one can be used if needed.
        /// </summary>
        /// <param name="controlObj">The SPC control point</param>
        /// <param name="arrayLength">The requested return length</param>
        /// <returns>A List containing the control point repeated the requested number of times</returns>
        private static List<double?> ConvertControlObjectToList(object controlObj, int arrayLength, int numDec, double? limitMultiplier)
        {
            var retVal = new List<double?>();
            var tempValues = new List<double?>();

            // A single limit value is repeated arrayLength times. A list of per-bar limits keeps
            // its own length, and any entry that is not a double becomes a gap.
            if (!(controlObj is List<object>))
                tempValues = Enumerable.Repeat((double?) controlObj, arrayLength).ToList();
            else
            {
                foreach (var o in (List<object>) controlObj)
                {
                    if (o is double?)
                    {
                        tempValues.Add((double?) o);
                    }
                    else
                    {
                        tempValues.Add(null);
                    }
                }
            }

            foreach (var value in tempValues)
            {
                if (value.HasValue)
                {
                    // Rounding is applied after scaling so the stated decimal places hold on the
                    // displayed value. Example: 0.05123 × 100 at 2 places gives 5.12.
                    retVal.Add(System.Math.Round(value.Value*(limitMultiplier.HasValue ? limitMultiplier.Value : 1), numDec));
                }
                else
                {
                    retVal.Add(value);
                }

            }
            return retVal;
        }

        /// <summary>
        ///     This will fetch and scale DPU limits based on the type of DPU and string requests
        /// </summary>
        /// <param name="chtFamily">The Family being controlled</param>
        /// <param name="lcl">The lower control value</param>
        /// <param name="ucl">The upper control value</param>
        /// <param name="mean">The mean control value</param>
        /// <param name="dpuLims">The requested limits type; used to determine whether to include limits</param>
        /// <param name="dpuData">The requested DPMK type; used to determine which limit to fetch from SPC</param>
        /// <param name="chtEnum">The chart type, DPU or DMS</param>
        /// <param name="yLab">The scale of the Y axis</param>
        private static void DoLimitsDPU(ChartFamily chtFamily, out object lcl, out object ucl, out object mean,
                                        int dpuLims, int dpuData, ChartType chtEnum, int yLab)
        {
            /* Never do limits on cost M-Charts*/
            if (dpuLims == 0 || chtEnum == ChartType.DmsCostChart || chtEnum == ChartType.DmsMultCostChart)
            {
                lcl = null;
                ucl = null;
                mean = null;
            }
            else
            {
                var type = "u";
                switch (chtEnum)
                {
                    case ChartType.DmsYieldChart:
                    case ChartType.DmsMultYieldChart:
                    // A pattern guard works with any chart type, so a dpuData of 1 selects "p"
                    // limits even on non-yield charts. Everything else keeps "u".
                    case var _ when dpuData == 1:
                        type = "p";
                        break;
                }
                chtFamily.DPULimits(0, out ucl, out mean, out lcl, type);

                // With no upper limit from SPC, all three are discarded together, even if a lower
                // limit or mean exists.
                if (ucl == null || dpuLims == 0)
                {
                    ucl = null;
                    lcl = null;
                    mean = null;
                }
                else
                {
                    var lowerExc = false;
                    var centerExc = false;
                    var upperExc = false;

                    // This scale is used only by DPUScale below. Values other than 1 and 2 leave
                    // the limits unscaled.
                    var ctlScale = (int)chtFamily.StatValue(0, DStatItem.Retr_ScaleDMSCtrlData);

                    /* Apply scaling to limits. */

                    if (lcl is List<object> || lcl is double?)
                    {
                        lowerExc = true;
                        if (lcl is double?)
                        {
                            lcl = DPUScale((double?)lcl, true, ctlScale, chtEnum, yLab);
                            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                lcl = 1 - (double?) lcl;
                        }
                        else
                        {
                            // List entries are replaced in place, so the list object returned by
                            // DPULimits is itself modified.
                            for (var i = 0; i < ((List<object>)lcl).Count; ++i)
                            {
                                if (((List<object>)lcl)[i] is double?)
                                {
                                    ((List<object>)lcl)[i] = DPUScale((double?)((List<object>)lcl)[i], true, ctlScale, chtEnum, yLab);
                                    if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                        ((List<object>)lcl)[i] = 1 - (double?)((List<object>)lcl)[i];
                                }
                            }
                        }
                    }

                    if (ucl is List<object> || ucl is double?)
                    {
                        upperExc = true;
                        if (ucl is double?)
                        {
                            ucl = DPUScale((double?)ucl, true, ctlScale, chtEnum, yLab);

                            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                ucl = 1 - (double?) ucl;
                        }
                        else
                        {
                            for (var i = 0; i < ((List<object>)ucl).Count; ++i)
                            {
                                if (((List<object>)ucl)[i] is double?)
                                {
                                    ((List<object>)ucl)[i] = DPUScale((double?)((List<object>)ucl)[i], true, ctlScale, chtEnum, yLab);
                                    if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                        ((List<object>)ucl)[i] = 1 - (double?)((List<object>)ucl)[i];
                                }
                            }
                        }
                    }

                    if (mean is List<object> || mean is double?)
                    {
                        centerExc = true;
                        if (mean is double?)
                        {
                            mean = DPUScale((double?)mean, true, ctlScale, chtEnum, yLab);
                            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                mean = 1 - (double?)mean;
                        }
                        else
                        {
                            for (var i = 0; i < ((List<object>)mean).Count; ++i)
                            {
                                if (((List<object>)mean)[i] is double?)
                                {
                                    ((List<object>)mean)[i] = DPUScale((double?)((List<object>)mean)[i], true, ctlScale, chtEnum, yLab);
                                    if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                        ((List<object>)mean)[i] = 1 - (double?)((List<object>)mean)[i];
                                }
                            }
                        }
                    }

                    // Bit 1 of dpulimits turns the upper and lower limits on together, and bit 2
                    // turns on the mean. Both rules apply only after scaling.
                    if (!DRANERELMath.BitIsSet(dpuLims, 1))
                    {
                        lcl = null;
                        ucl = null;
                    }
                    else
                    {
                        /* Null out any true limits that don't exist either, to prevent errors
                         * further down the line. */
                        if (!lowerExc)
                            lcl = null;
                        if (!upperExc)
                            ucl = null;
                    }

                    if (!DRANERELMath.BitIsSet(dpuLims, 2))
                    {
                        mean = null;
                    }
                    else
                    {
                        if (!centerExc)
                            mean = null;
                    }
                }
            }
        }

        /// <summary>
        ///     This does the scaling of limits outside the perspective of SPC.
        /// </summary>
        /// <param name="plotVal">The requested control value</param>
        /// <param name="isLimit">Whether the control value is a limit or not</param>
        /// <param name="ctlScale">Control value SCALE, literally what number the control values are being displayed in</param>
        /// <param name="chtEnum">Chart type, DPU or DMS</param>
        /// <param name="yLab">Y-Axis scale</param>
        /// <returns>Either the result of the scaling, or a null if the field was null</returns>
        private static double? DPUScale(double? plotVal, bool isLimit, int ctlScale, ChartType chtEnum, int yLab)
        {
            double? t = plotVal;

            switch (chtEnum)
            {
                case ChartType.DmsYieldChart:
                case ChartType.DmsMultYieldChart:
                    // Yield values are percentages and become fractions here. Example: 95 becomes
                    // 0.95, and isLimit is not applied on this path.
                    t = t/100; //decimal percentages are not indicative of P-chart data
                    break;
                default:
                    // ylab 0 and values above 4 leave the value at its raw scale before the limit
                    // factor.
                    switch (yLab)
                    {
                        case 1: //DPM
                            t = t*1000;
                            break;
                        case 2: //DPK
                            t = t/1000;
                            break;
                        case 3:
                        case 4: //Percentage
                            t = t/10000; //decimal percentages are not indicative of C-chart data
                            break;
                    }

                    if (isLimit)
                    {
                        // Example for ylab 2 as a limit: 3 / 1000 × 10000 = 30. For ylab 3 or 4
                        // the two steps cancel out.
                        t = t*10000;
                    }
                    break;
            }

            // This runs after the chart-type scaling. Example: a yield 0.95 with ctlScale 1
            // becomes 0.0095.
            if (ctlScale == 1)
            {
                t = t/100;
            }
            else if (ctlScale == 2)
            {
                t = t*10000;
            }

            return t;
        }

        /// <summary>
        ///     This creates and populates the ten-x curve list.
        /// </summary>
        /// <param name="curveArray">The list to input the curve into</param>
        /// <param name="numSamples">The number of samples to input into the list</param>
        /// <param name="chtFamily">The Family being evaluated</param>
        /// <param name="cfg">The settings file</param>
        /// <param name="chtEnum">DPU or DMS</param>
        /// <param name="numDec">The number of decimal places to round values to</param>
        /// <returns>T or F; did the TenX draw properly / should it?</returns>
        private static bool DoTenXCurve(List<double?> curveArray, int numSamples, ChartFamily chtFamily, DRANERELCfg cfg, ChartType chtEnum,
                                int numDec)
        {
            // Only the part before the first '|' counts as the group. The group decides the period
            // numbering, the -1 passed for group 4, and the step interval in TenXDec.
            var strsGroup = chtFamily.StatValue(0, DStatItem.Retr_DPUGroup).ToString().Split('|');
            var group = System.Convert.ToInt32(strsGroup[0]);
            var latestDate = chtFamily.StatValue(0, DStatItem.Std_DPUDATE);
            var firstRetrievedDate = chtFamily.StatValue(0, DStatItem.LowDateTimeRetrieved);
            var period = new DRANERELPeriod(cfg);
            var current = period.PeriodNumber(latestDate, firstRetrievedDate, group == 4 ? -1 : group);
            var ut = 0.0;
            var imp = System.Convert.ToDouble(chtFamily.StatValue(DStatItem.Retr_TenXGoal));

            // No curve is drawn at period zero, when there is no DPU value, when the group is
            // above 1000, or when the group is 5.
            if (current == 0 || !(chtFamily.IsStatDbl(0, DStatItem.Std_DPUVAL, ref ut) && group <= 1000) || group == 5)
                return false;

            var doingYield = chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart;

            if (current < 0)
            {
                // A negative period means the curve starts later. Example: current -2 leaves the
                // first two bars empty, and the curve starts at ut on the third bar.
                var startDisplayingAt = System.Math.Abs(current);

                for (var i = 0; i < numSamples; ++i, ++current)
                {
                    if (i < startDisplayingAt)
                        curveArray.Add(null);

                    else
                    {
                        curveArray.Add(ut);
                        ut = TenXDec(ut, group, imp, doingYield, numDec);
                    }
                }
            }
            else
            {
                // A positive period advances the curve current − 1 steps before the first bar, so
                // bar 1 shows the value for that period.
                for (var i = 1; i < current; ++i)
                {
                    ut = TenXDec(ut, group, imp, doingYield, numDec);
                }

                for (var i = 0; i < numSamples; ++i, ++current)
                {
                    curveArray.Add(ut);
                    ut = TenXDec(ut, group, imp, doingYield, numDec);
                }
            }

            // If a yield curve passes 100% after its last step, the whole curve is dropped.
            if (doingYield && ut > 1.0)
                return false;

            // The trailing null makes the list one longer than the number of bars.
            curveArray.Add(null);
            return true;
        }

        /// <summary>
        ///     Decreases by a percent
        ///     Keeps the value +/- numDec
        ///     Figures out what to take the percent of based on the value of 'group'
        /// </summary>
        /// <param name="startVal"></param>
        /// <param name="group"></param>
        /// <param name="impGoal"></param>
        /// <param name="doingYield"></param>
        /// <param name="numDec"></param>
        /// <returns></returns>
        private static double TenXDec(double startVal, int group, double impGoal, bool doingYield, int numDec)
        {
            var interval = 0;

            switch (group)
            {
                case 0:
                    interval = 728;
                    break;
                case 1:
                    interval = 104;
                    break;
                case 2:
                    interval = 24;
                    break;
                case 4:
                    interval = 17520;
                    break;
                case 5:
                    interval = 2190;
                    break;
                case 6:
                    interval = 210240;
                    break;
                case 7:
                    interval = 105120;
                    break;
                case 8:
                    interval = 70080;
                    break;
                case 9:
                    interval = 52560;
                    break;
                case 10:
                    interval = 35040;
                    break;
                default:
                    interval = 8;
                    break;
            }

            // Each step multiplies by impGoal^(-1/interval), so after interval steps the value has
            // changed by a factor of impGoal. Example: impGoal 10, interval 8, start 100 gives a
            // step of about 25.01.
            var newVal = startVal*(1 - System.Math.Exp(System.Math.Log(1/impGoal)/interval));

            if (doingYield)
            {
                // Yield adds the same amount that other charts subtract, so it rises toward 1 and
                // DoTenXCurve checks for that.
                return System.Math.Round(startVal + newVal, numDec);
            }
            else
            {
                return System.Math.Round(startVal - newVal, numDec);
            }
        }

        /// <summary>
        /// Divides source by divisor if both are not null, and returns the result, rounded to 4 decimal places.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="divisor"></param>
        /// <returns>the result of the division, or null if the source is</returns>
        private static double? DivideNullableDoublesAndRound(double? source, double? divisor)
        {
            if(source.HasValue)
            {
                if (divisor.HasValue)
                {
                    // The second argument works as a divisor here. Example: 1234 with a divisor of
                    // 1000 gives 1.234. A null divisor returns the source unchanged and unrounded.
                    return System.Math.Round(source.Value / divisor.Value, 4);
                }
                else return source;
            }
            return null;
        }
    }
}
