/*
 * Fills two kinds of chart from a DataTable whose rows carry a Group and a Group2 column, using
 * double.MaxValue throughout as the marker for a point with no value. SetDataDPU picks the value
 * column and the spec limits from the chart type and sets up the x-axis labels. It then either
 * builds a series-by-point matrix for SetMultDPU or adds one sample record per row with per-row
 * control limits, and places a blank sample record before and after the data. SetDataOEE picks one
 * or four value columns and can keep only the top or bottom N rows. It builds the same kind of
 * matrix, with an extra trailing column and labels offset by one, and sets the matrix and display
 * flags on the OEEChart. Both methods read the shared chtFamily, chtEnum and chartOptions state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using JalleRio;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        /// <summary>
        /// Loads DPU, yield or cost data into spcCC. lcl, ucl and mean may each be a
        /// List&lt;Object&gt; with one entry per row, a boxed double for one value across the whole
        /// chart, or anything else for no line. curveArray supplies one barred-spec value per
        /// point. grpCount above 1 switches to the grouped matrix path, where numSamples is the
        /// number of distinct groups.
        /// </summary>
        void SetDataDPU(SPCChartBase spcCC, DataTable dt, DoubleArray curveArray, Object lcl, Object ucl, Object mean, int numSamples, int grpCount)
        {
            // When chtFamily is null the chart receives no limits, labels or sample records at
            // all.
            if (chtFamily != null)
            {
                SPCControlPlotObjectData spcCLPODUpper = spcCC.PrimaryChart.GetControlLimitData((int)Limits.Upper_Control);
                SPCControlPlotObjectData spcCLPODMean = spcCC.PrimaryChart.GetControlLimitData((int)Limits.CenterLine);
                SPCControlPlotObjectData spcCLPODLower = spcCC.PrimaryChart.GetControlLimitData((int)Limits.Lower_Control);
                SPCControlPlotObjectData spcCLPODLSL = spcCC.PrimaryChart.GetControlLimitData((int)Limits.Lower_Spec);
                SPCControlPlotObjectData spcCLPODUSL = spcCC.PrimaryChart.GetControlLimitData((int)Limits.Upper_Spec);
                SPCControlPlotObjectData spcCLPODBarLSL = spcCC.PrimaryChart.GetControlLimitData((int)Limits.Lower_Barred_Spec);

                // The three control lines get step mode 4 and the two spec lines get step mode 0.
                // The barred lower spec line keeps whatever mode it already had.
                spcCLPODUpper.SPCPlotObj.StepMode = 4;
                spcCLPODUpper.PlotLineStepMode = 4;
                spcCLPODMean.SPCPlotObj.StepMode = 4;
                spcCLPODMean.PlotLineStepMode = 4;
                spcCLPODLower.SPCPlotObj.StepMode = 4;
                spcCLPODLower.PlotLineStepMode = 4;
                spcCLPODLSL.SPCPlotObj.StepMode = 0;
                spcCLPODLSL.PlotLineStepMode = 0;
                spcCLPODUSL.SPCPlotObj.StepMode = 0;
                spcCLPODUSL.PlotLineStepMode = 0;
                List<Object> tLCL = new List<Object>();
                List<Object> tUCL = new List<Object>();
                List<Object> tMean = new List<Object>();
                // A non-list argument leaves its list empty, so the per-row code below falls back
                // to the scalar form or to MaxValue.
                if (lcl != null && lcl is List<Object>)
                {
                    tLCL = (List<Object>)lcl;
                }
                if (ucl != null && ucl is List<Object>)
                {
                    tUCL = (List<Object>)ucl;
                }
                if (mean != null && mean is List<Object>)
                {
                    tMean = (List<Object>)mean;
                }

                string dpu = string.Empty;
                // Both spec limits stay at MaxValue, meaning no line, unless the matching yield
                // statistic exists as a double.
                double usl = double.MaxValue;
                double lsl = double.MaxValue;
                int dec = 0;

                switch (chtEnum)
                {
                    case ChartType.DmsYieldChart:
                    case ChartType.DmsMultYieldChart:
                        dpu = DDetailColumn.Yield.ToString();
                        chtFamily.IsStatInt(0, DStatItem.Retr_NumDec, ref dec);
                        spcCC.PrimaryChart.ProcessVariableData.BarPlot.LabelTemplateNumericFormat = (int)NumberFormat.FixedPoint_1E;
                        spcCC.PrimaryChart.ProcessVariableData.BarPlot.LabelTemplateDecimalPos = dec;
                        if (chtFamily.StatValue(DStatItem.Std_GYIELD) != null && chtFamily.StatValue(DStatItem.Std_GYIELD) is double)
                        {
                            // Yield charts plot a fraction, so the goal yield statistic is divided
                            // by 100; a statistic of 95 gives a USL of 0.95.
                            usl = (double)chtFamily.StatValue(DStatItem.Std_GYIELD) / 100.0;
                        }
                        if (chtFamily.StatValue(DStatItem.Std_AYIELD) != null && chtFamily.StatValue(DStatItem.Std_AYIELD) is double)
                        {
                            lsl = (double)chtFamily.StatValue(DStatItem.Std_AYIELD) / 100.0;
                        }
                        dec = 2;
                        break;
                    case ChartType.DmsCostChart:
                    case ChartType.DmsMultCostChart:
                        // A cost value of zero selects the NCUCOST column, and any other value
                        // selects DefectCost.
                        if (chtFamily.GetCostValue() == 0)
                        {
                            dpu = DDetailColumn.NCUCOST.ToString();
                        }
                        else
                        {
                            dpu = DDetailColumn.DefectCost.ToString();
                        }
                        chtFamily.IsStatInt(0, DStatItem.Retr_CostNumDec, ref dec);
                        spcCC.PrimaryChart.ProcessVariableData.BarPlot.LabelTemplateDecimalPos = dec;
                        break;
                    default:
                        // Decimal places are read only when YAxisLabel is 3 or more, and the
                        // fixed-point format is applied only when it is exactly 3. Otherwise the
                        // label template gets dec = 0.
                        if (chartOptions.YAxisLabel >= 3)
                        {
                            chtFamily.IsStatInt(0, DStatItem.Retr_NumDec, ref dec);
                        }
                        if (chartOptions.YAxisLabel == 3)
                        {
                            spcCC.PrimaryChart.ProcessVariableData.BarPlot.LabelTemplateNumericFormat = (int)NumberFormat.FixedPoint_1E;
                        }
                        if (chartOptions.DPUData == 0)
                        {
                            dpu = DDetailColumn.Ppm.ToString();
                            spcCC.PrimaryChart.ProcessVariableData.BarPlot.LabelTemplateDecimalPos = dec;
                        }
                        else
                        {
                            dpu = DDetailColumn.Dpm.ToString();
                            spcCC.PrimaryChart.ProcessVariableData.BarPlot.LabelTemplateDecimalPos = dec;
                        }
                        if (chtFamily.StatValue(DStatItem.Std_GYIELD) != null && chtFamily.StatValue(DStatItem.Std_GYIELD) is double)
                        {
                            // Yield statistics are turned into defects per million: a goal yield
                            // of 99.5 gives (1 - 0.995) * 1000000 = 5000. A higher yield therefore
                            // gives a lower limit value here.
                            usl = (1 - ((double)chtFamily.StatValue(DStatItem.Std_GYIELD) / 100.0)) * 1000000;
                        }
                        if (chtFamily.StatValue(DStatItem.Std_AYIELD) != null && chtFamily.StatValue(DStatItem.Std_AYIELD) is double)
                        {
                            lsl = (1 - ((double)chtFamily.StatValue(DStatItem.Std_AYIELD) / 100.0)) * 1000000;
                        }
                        // As in the yield case, this reset comes after the label template has
                        // already received dec.
                        dec = 0;
                        break;
                }

                string groupcol = DDetailColumn.Group.ToString();
                string part = DDetailColumn.Group2.ToString();
                // The spec values are written once here so that the label and line setup below can
                // use them before any sample record exists.
                spcCLPODUSL.ControlLimitRecord.SetControlLimitValue(usl);
                spcCLPODLSL.ControlLimitRecord.SetControlLimitValue(lsl);
                int disable = chartOptions.GetLimits(Limits.DPULim);

                // Bit 4 of the DPU limit setting enables the upper spec line and bit 8
                // enables the lower one. If a bit is clear, that limit is disabled on the primary
                // chart.
                if (HSIMath.BitIsSet(disable, 4)) // Upper Spec Dispaly
                {
                    setLimitLineAttributesYield(false, chartOptions.GetLabel(Labels.OEEGoal), Lines.OEEGoal, ChartFonts.SpecLabels, usl);
                }
                else
                {
                    disableLimit(spcCC.PrimaryChart, (int)Limits.Upper_Spec);
                }
                if (HSIMath.BitIsSet(disable, 8)) // Lower Spec dispaly
                {
                    setLimitLineAttributesYield(true, chartOptions.GetLabel(Labels.OEEAccept), Lines.OEEAccept, ChartFonts.SpecLabels, lsl);
                }
                else
                {
                    disableLimit(spcCC.PrimaryChart, (int)Limits.Lower_Spec);
                }
                positionLimitLabels(spcCC);

                // A blank leading sample with MaxValue data and a transparent color, plus an empty
                // axis string, pads the start of the x-axis. Label arrays in both paths therefore
                // keep slot 0 blank.
                spcCC.ChartData.AddNewSampleRecord(new ChartCalendar(1980, 1, 1, 0, 0, 0, 0), new DoubleArray(new double[] { double.MaxValue }), string.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
                spcCC.XAxisStringLabelMode = (int)XStringOverlapMode.SelectOverlap;
                spcCC.ChartData.AddAxisUserDefinedString(string.Empty);

                // Up to 12 samples keep horizontal labels and a fixed bottom margin. Beyond that,
                // labels are rotated and the margin is sized to the longest label.
                if (numSamples <= 12)
                {
                    spcCC.XAxisLabelRotation = 0;
                    spcCC.BottomLabelMargin = .09;
                    spcCC.PrimaryChart.XAxisTitle.TextNudge = new Point2D(0.0, 0.0);
                    spcCC.PrimaryChart.XAxisTitle.SetYJust((int)ChartObj.jJustTypes.jCenter);
                    spcCC.XAxisOverlapLabelMode = (int)XStringOverlapMode.SomeOverlap;
                }
                else
                {
                    spcCC.XAxisLabelRotation = 270;
                    // The longest Group2 text sets the margin, so this branch expects dt to have
                    // at least one row.
                    string maxLengthPart = dt.Rows[0][DDetailColumn.Group2.ToString()].ToString();

                    for (int r = 1; r < dt.Rows.Count; r++)
                    {
                        if (dt.Rows[r][DDetailColumn.Group2.ToString()].ToString().Length > maxLengthPart.Length)
                        {
                            maxLengthPart = dt.Rows[r][DDetailColumn.Group2.ToString()].ToString();
                        }
                    }

                    spcCC.PrimaryChart.XAxisLab.SetTextFont(chartOptions.GetChartFont(ChartFonts.XAxisLabels));
                    StringLabel sLab = new StringLabel(spcCC.PrimaryChart.pPhysTransform1, spcCC.PrimaryChart.XAxisLab.GetTextFont(), maxLengthPart, 0.0, 0.0, (int)ChartObj.jJustTypes.jLeft);
                    sLab.ChartObjScale.SetCurrentFont(spcCC.PrimaryChart.XAxisLab.GetTextFont());
                    // The text is measured at the vertical angle and 15 is added. The sum nudges
                    // the x-axis title down past the rotated labels.
                    double sizeY = sLab.GetTextSizeX(spcCC.CreateGraphics(), (int)AngleType.VMaxText) + 15.0;
                    spcCC.PrimaryChart.XAxisTitle.TextNudge = new Point2D(0.0, sizeY);
                    spcCC.PrimaryChart.XAxisTitle.SetYJust((int)ChartObj.jJustTypes.jRight);

                    // The measured size becomes a fraction of the chart height, as the margin
                    // needs. A size of 135 on a 600-high chart gives 0.225, so the margin is 0.04
                    // + 0.225 = 0.265.
                    sizeY /= spcCC.PreferredSize.Height;
                    spcCC.BottomLabelMargin = .04 + sizeY;
                    // From 13 to 55 samples every label is drawn; above 55, overlapping labels are
                    // dropped.
                    if (numSamples <= 55)
                    {
                        spcCC.XAxisOverlapLabelMode = (int)XStringOverlapMode.JustAll;
                    }
                    else
                    {
                        spcCC.XAxisOverlapLabelMode = (int)XStringOverlapMode.NoOverlap;
                    }
                }
                // Grouped path: each distinct Group value is one x position, and its rows, in
                // table order, fill series 0 to grpCount - 1.
                if (grpCount > 1)
                {

                    // uniqueGroups is indexed up to numSamples - 1 below, so the table must
                    // contain at least numSamples distinct groups.
                    List<string> uniqueGroups = (from x in dt.AsEnumerable() select x.Field<string>(groupcol)).Distinct().ToList();
                    spcCC.PrimaryChart.ProcessVariableData.SPCPlotObj.plotType =
                    (int)SPCControlPlot.PlotType.MultipleGroupingRunChart;
                    // The arrays have numSamples + 1 columns. Values fill columns 0 to numSamples
                    // - 1, group names fill strLab 1 to numSamples, and the last data column is
                    // set to MaxValue after the loop.
                    double[,] data = new double[grpCount, numSamples + 1];
                    string[,] dataLab = new string[grpCount, numSamples + 1];
                    string[] strLab = new string[numSamples + 1];

                    for (int curPt = 0; curPt < numSamples; curPt++)
                    {
                        ChartCalendar cCal = new ChartCalendar(DateTime.Now);
                        DoubleArray da = new DoubleArray();
                        da.Add(double.MaxValue);
                        // Each group still gets an empty sample record and axis string, so the
                        // x-axis position count matches the matrix. The values themselves go
                        // through SetMultDPU.
                        spcCC.ChartData.AddAxisUserDefinedString(string.Empty);
                        string unique = uniqueGroups[curPt];
                        List<DataRow> drw = (from row in dt.AsEnumerable()
                                             where row.Field<string>(groupcol) == unique
                                             select row).ToList();

                        strLab[curPt + 1] = drw.ToList<DataRow>()[0][groupcol].ToString();

                        for (int grpIndex = 0; grpIndex < grpCount; grpIndex++)
                        {
                            double dblVal;
                            string secondTitle = "";
                            // A group with fewer rows than grpCount leaves its remaining series at
                            // the sentinel, which becomes MaxValue with no label. For example,
                            // with grpCount 3 and two rows in group A, series 2 at A stays empty.
                            if (drw.Count > grpIndex)
                            {
                                DataRow row = drw[grpIndex];
                                dblVal = GetPlotPoint(row[dpu]);
                                secondTitle = row[part].ToString();
                            }
                            else
                            {
                                dblVal = HSIMath.Sentinel();
                            }

                            if (HSIMath.IsSentinel(dblVal))
                            {
                                dblVal = double.MaxValue;
                            }
                            if (dblVal != double.MaxValue)
                            {
                                if (chartOptions.DPUDisplayValues)
                                {
                                    // The label is the unscaled value rounded to a whole number,
                                    // taken before DPUScale changes dblVal. A value of 1234.6
                                    // shows as "1235".
                                    dataLab[grpIndex, curPt] = dblVal.ToString("0");
                                }
                                dblVal = DPUScale(dblVal, false, 0);
                            }
                            data[grpIndex, curPt] = dblVal;
                        }

                        // A curveArray shorter than the point count leaves the barred-spec value
                        // from the previous point in place.
                        if (curveArray.Length > curPt)
                        {
                            spcCLPODBarLSL.ControlLimitRecord.SetControlLimitValue(curveArray[curPt]);
                        }
                        spcCLPODUSL.ControlLimitRecord.SetControlLimitValue(usl);
                        spcCLPODLSL.ControlLimitRecord.SetControlLimitValue(lsl);

                        // In the grouped path only a scalar mean is used; per-row lists and the
                        // control limits are not applied here.
                        if (mean != null && mean is double)
                        {
                            spcCLPODMean.ControlLimitRecord.SetControlLimitValue((double)mean);
                        }
                        else
                        {
                            spcCLPODMean.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                        }

                        spcCC.ChartData.AddNewSampleRecord(cCal, da, string.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
                    }

                    // Every empty label slot becomes "", so SetMultDPU never receives a null
                    // string.
                    for (int row = 0; row <= dataLab.GetUpperBound(0); row++)
                    {
                        for (int col = 0; col <= dataLab.GetUpperBound(1); col++)
                        {
                            if (String.IsNullOrEmpty(dataLab[row, col]))
                            {
                                dataLab[row, col] = "";
                            }
                        }
                    }

                    strLab[0] = "";

                    for (int i = 0; i < grpCount; i++)
                    {
                        data[i, numSamples] = double.MaxValue;
                    }

                    spcCC.PrimaryChart.SetMultDPU(data, dataLab, strLab, chartOptions);
                }
                else
                {
                    // Single-series path: one sample record and one axis label per table row, with
                    // the row's value also passed as the record's fourth argument.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (curveArray.Length > i)
                        {
                            spcCLPODBarLSL.ControlLimitRecord.SetControlLimitValue(curveArray[i]);
                        }

                        DoubleArray da = new DoubleArray();

                        // A non-empty list is indexed by row, so it needs at least as many entries
                        // as dt has rows. A list entry that is not a double falls through to the
                        // scalar check, which fails for a list argument, so the line gets MaxValue
                        // for that row.
                        if (tLCL.Count > 0 && tLCL[i] is double)
                        {
                            spcCLPODLower.ControlLimitRecord.SetControlLimitValue((double)tLCL[i]);
                        }
                        else
                        {
                            if (lcl != null && lcl is double)
                            {
                                spcCLPODLower.ControlLimitRecord.SetControlLimitValue((double)lcl);
                            }
                            else
                            {
                                spcCLPODLower.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                            }
                        }

                        if (tUCL.Count > 0 && tUCL[i] is double)
                        {
                            spcCLPODUpper.ControlLimitRecord.SetControlLimitValue((double)tUCL[i]);
                        }
                        else
                        {
                            if (ucl != null && ucl is double)
                            {
                                spcCLPODUpper.ControlLimitRecord.SetControlLimitValue((double)ucl);
                            }
                            else
                            {
                                spcCLPODUpper.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                            }
                        }

                        if (tMean.Count > 0 && tMean[i] is double)
                        {
                            spcCLPODMean.ControlLimitRecord.SetControlLimitValue((double)tMean[i]);
                        }
                        else
                        {
                            if (mean != null && mean is double)
                            {
                                spcCLPODMean.ControlLimitRecord.SetControlLimitValue((double)mean);
                            }
                            else
                            {
                                spcCLPODMean.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                            }
                        }

                        spcCLPODUSL.ControlLimitRecord.SetControlLimitValue(usl);
                        spcCLPODLSL.ControlLimitRecord.SetControlLimitValue(lsl);
                        ChartCalendar cCal = new ChartCalendar(DateTime.Now);
                        // Values other than MaxValue are rescaled by DPUScale before they are
                        // stored.
                        double dblVal = GetPlotPoint(dt.Rows[i][dpu]);

                        if (dblVal != double.MaxValue)
                        {
                            dblVal = DPUScale(dblVal, false, 0);
                        }

                        da.Add(dblVal);
                        spcCC.ChartData.AddNewSampleRecord(cCal, da, string.Empty, dblVal, double.MaxValue, double.MaxValue, Color.Transparent);
                        spcCC.ChartData.AddAxisUserDefinedString(dt.Rows[i][groupcol].ToString());
                    }
                }

                // After the data, the barred-spec value is cleared and the scalar limits are
                // restored. The trailing blank record then carries no curve and only single-value
                // limits.
                if (spcCLPODBarLSL != null)
                {
                    spcCLPODBarLSL.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                }

                if (lcl != null && lcl is double)
                {
                    spcCLPODLower.ControlLimitRecord.SetControlLimitValue((double)lcl);
                }
                else
                {
                    spcCLPODLower.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                }

                if (ucl != null && ucl is double)
                {
                    spcCLPODUpper.ControlLimitRecord.SetControlLimitValue((double)ucl);
                }
                else
                {
                    spcCLPODUpper.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                }

                if (mean != null && mean is double)
                {
                    spcCLPODMean.ControlLimitRecord.SetControlLimitValue((double)mean);
                }
                else
                {
                    spcCLPODMean.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                }

                spcCLPODUSL.ControlLimitRecord.SetControlLimitValue(usl);
                spcCLPODLSL.ControlLimitRecord.SetControlLimitValue(lsl);
                // A blank trailing sample, dated after the leading one, closes the x-axis range to
                // match the padding added before the data.
                spcCC.ChartData.AddNewSampleRecord(new ChartCalendar(2080, 1, 1, 0, 0, 0, 0), new DoubleArray(new double[] { double.MaxValue }), string.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
            }
        }

        /// <summary>
        /// The OEE grouping is read as "group|group2". The first part must parse as an integer. A
        /// missing or unparsable second part leaves tempVal at -1, and that turns off multi-group
        /// mode.
        /// </summary>
        void SetDataOEE(OEEChart spcOEE, DataTable dt, double accept, double goal)
        {
            string[] valCols;
            // The grouping statistic must be non-null, since its text is split into the total
            // limit and the optional second part.
            string[] oeeRes = chtFamily.StatValue(DStatItem.Retr_OEEGroup).ToString().Split('|');
            int tempVal = -1;
            // Convert.ToInt32 throws on a first part that is not an integer, so a malformed
            // grouping stops the method here.
            int totLimit = Convert.ToInt32(oeeRes[0]);
            // OEETopN of 0 keeps all rows. A positive N keeps the N highest values of the first
            // value column, and a negative N keeps the |N| lowest; for example, -3 keeps the three
            // lowest.
            int topNs = chartOptions.OEETopN;
            if(oeeRes.Length > 1)
            {
                if (!Int32.TryParse(oeeRes[1], out tempVal))
                {
                    tempVal = -1;
                }
            }
            // multiGroup is true only when the second part of the OEE grouping parsed.
            bool multiGroup = tempVal == -1 ? false : true;

            int dec = 0;
            chtFamily.IsStatInt(0, DStatItem.OEE, ref dec);
            spcOEE.GroupVersaPlot.LabelTemplateNumericFormat = (int)NumberFormat.FixedPoint_1E;
            spcOEE.GroupVersaPlot.LabelTemplateDecimalPos = dec;
            bool multiBar = false;
            // Each single-measure chart plots one column. Any other chart type plots all four
            // columns side by side and sets multiBar.
            switch (chtEnum)
            {
                case ChartType.DmsOEEAvail:
                case ChartType.DmsMultOEEAvail:
                    valCols = new string[] { DDetailColumn.OeeAvail.ToString() };
                    break;
                case ChartType.DmsOEEQual:
                case ChartType.DmsMultOEEQual:
                    valCols = new string[] { DDetailColumn.OeeQual.ToString() };
                    break;
                case ChartType.DmsOEEPerf:
                case ChartType.DmsMultOEEPerf:
                    valCols = new string[] { DDetailColumn.OeePerf.ToString() };
                    break;
                case ChartType.DmsOEE:
                case ChartType.DmsMultOEE:
                    valCols = new string[] { DDetailColumn.Oee.ToString() };
                    break;
                default:
                    valCols = new string[] { DDetailColumn.OeeAvail.ToString(), DDetailColumn.OeeQual.ToString(), DDetailColumn.OeePerf.ToString(), DDetailColumn.Oee.ToString() };
                    multiBar = true;
                    break;
            }

            string groupcol = DDetailColumn.Group.ToString();
            string group2col = DDetailColumn.Group2.ToString();
            double[,] data;
            string[,] dataLab;
            string[] strLab;
            int seriesCount, pointCount;

            // The flat layout is used unless a second grouping parsed, no top-N filter is set and
            // only one column is plotted. Only that remaining case builds the nested
            // group-by-Group2 matrix.
            if ((!multiGroup || topNs != 0) || multiBar)
            {
                List<DataRow> sortedCollection;
                if (topNs == 0)
                {
                    sortedCollection = (from row in dt.AsEnumerable() select row).ToList<DataRow>();
                }
                else if (topNs > 0)
                {
                    // Rows with DBNull in the sort column are dropped before ordering, so fewer
                    // than N rows can remain.
                    sortedCollection = (from row in dt.AsEnumerable()
                                        where row[valCols[0]] != System.DBNull.Value
                                        orderby row.Field<double>(valCols[0]) descending
                                        select row).Take(topNs).ToList<DataRow>();
                }
                else
                {
                    sortedCollection = (from row in dt.AsEnumerable()
                                        where row[valCols[0]] != System.DBNull.Value
                                        orderby row.Field<double>(valCols[0]) ascending
                                        select row).Take(Math.Abs(topNs)).ToList<DataRow>();
                }


                // Series are the value columns and points are the kept rows, with one extra
                // trailing column as in the DPU path.
                int x = valCols.Length, y = sortedCollection.Count;
                seriesCount = x;
                pointCount = y;
                data = new double[x, y + 1];
                dataLab = new string[x, y + 1];
                strLab = new string[y + 1];

                for (int i = 0; i < y; i++)
                {
                    DataRow row = sortedCollection[i];

                    if (multiGroup)
                    {
                        // With a second grouping, labels read "group/group2", because the flat
                        // layout puts each Group2 row at its own x position.
                        strLab[i + 1] = row[groupcol].ToString() + "/" + row[group2col].ToString();
                    }
                    else
                    {
                        strLab[i + 1] = row[groupcol].ToString();
                    }

                    for (int j = 0; j < x; j++)
                    {
                        double dblVal = GetPlotPoint(row[valCols[j]]);
                        string secondTitle = row[group2col].ToString();

                        // Sentinel and MaxValue cells both end as MaxValue with no label.
                        if (HSIMath.IsSentinel(dblVal) || dblVal == double.MaxValue)
                        {
                            dblVal = double.MaxValue;
                        }
                        else
                        {
                            if (chartOptions.OEEDispVals)
                            {
                                // The label uses the unscaled value with default formatting, so
                                // 87.5 shows as "87.5%" while the stored value is the result of
                                // OEEScale.
                                dataLab[j, i] = dblVal + "%";
                            }
                            dblVal = OEEScale(dblVal);
                        }
                        data[j, i] = dblVal;
                    }
                }
            }
            else
            {
                // Need to pick out what the number of Secondary Groups should be.
                List<string> uniqueGroups = (from x in dt.AsEnumerable() select x.Field<string>(groupcol)).Distinct().ToList();
                // Points are the distinct groups, and the series count becomes the largest number
                // of rows any one group has.
                int secondCount = uniqueGroups.Count;
                int maxSeconds = 1;

                foreach (string unique in uniqueGroups)
                {
                    var rows = from row in dt.AsEnumerable() where row.Field<string>(groupcol) == unique select row;
                    // The >= comparison means a later group that ties the current maximum replaces
                    // Group2Labels. The chart's second-group labels therefore come from the last
                    // group that has the most rows.
                    if (rows.Count() >= maxSeconds)
                    {
                        maxSeconds = rows.Count();
                        spcOEE.Group2Labels = (from x in rows select x.Field<string>(group2col)).ToList();
                        // With either limit above 1000, the loop stops at the first group, since
                        // any group satisfies count >= 1. That group alone then sets the series
                        // count and labels, and later groups plot only that many of their rows.
                        if (totLimit > 1000 || tempVal > 1000)
                        {
                            break;
                        }
                    }
                }

                seriesCount = maxSeconds;
                pointCount = secondCount;
                data = new double[maxSeconds, secondCount + 1];
                dataLab = new string[maxSeconds, secondCount + 1];
                strLab = new string[secondCount + 1];

                for (int p = 0; p < secondCount; p++)
                {
                    string unique = uniqueGroups[p];
                    List<DataRow> drw = (from row in dt.AsEnumerable()
                                         where row.Field<string>(groupcol) == unique
                                         select row).ToList();
                    strLab[p + 1] = drw.ToList<DataRow>()[0][groupcol].ToString();

                    // For each group Find the proper number of Primary Groups (2nd Groupings)
                    for (int i = 0; i < maxSeconds; i++)
                    {
                        // Nested layout plots only the first value column; this branch is reached
                        // only when one column is selected.
                        string valueComp = valCols[0];
                        double dblVal;
                        string secondTitle = "";
                        // Groups with fewer rows than maxSeconds get MaxValue in their remaining
                        // series, which leaves those bars empty.
                        if (drw.Count > i)
                        {
                            DataRow row = drw[i];
                            dblVal = GetPlotPoint(row[valueComp]);
                            secondTitle = row[group2col].ToString();
                        }
                        else
                        {
                            dblVal = HSIMath.Sentinel();
                        }
                        if (HSIMath.IsSentinel(dblVal))
                        {
                            dblVal = double.MaxValue;
                        }
                        if (dblVal != double.MaxValue)
                        {
                            if (chartOptions.OEEDispVals)
                            {
                                dataLab[i, p] = dblVal + "%";
                            }
                            dblVal = OEEScale(dblVal);
                        }
                        data[i, p] = dblVal;
                    }
                }
            }

            // Empty labels become "" so the chart receives no null strings.
            for (int row = 0; row <= dataLab.GetUpperBound(0); row++)
            {
                for (int col = 0; col <= dataLab.GetUpperBound(1); col++)
                {
                    if (String.IsNullOrEmpty(dataLab[row, col]))
                    {
                        dataLab[row, col] = "";
                    }
                }
            }

            strLab[0] = "";

            // The extra trailing column of every series is set to MaxValue, so it plots nothing.
            for (int i = 0; i < seriesCount; i++)
            {
                data[i, pointCount] = double.MaxValue;
            }

            // Only use dual group sorting (and whatever goes with it) if Top Ns = *all*
            spcOEE.UseSecondGrouping = multiGroup && topNs == 0 && !multiBar;
            // UseSecondGrouping is set before the data arrays, and it repeats the condition under
            // which the nested layout was built.
            spcOEE.GroupData = data;
            spcOEE.DataPointLabels = strLab;
            spcOEE.BarLabelStrings = dataLab;
            // IsBarPlot ends false only when it was already false, multiBar is false, totLimit is
            // under 1000, no second grouping parsed and topNs is 0. For example, a single-column
            // chart with totLimit 50 stays as it was, but setting topNs to 5 forces bars.
            spcOEE.IsBarPlot = !(!(spcOEE.IsBarPlot || multiBar) && totLimit < 1000 && tempVal == -1) || topNs != 0;

            // Bar values are switched on only for single-column charts with both limits under
            // 1000; otherwise showBarValues keeps its earlier value.
            if (tempVal < 1000 && totLimit < 1000 && !multiBar)
            {
                spcOEE.showBarValues = true;
            }
        }
    }
}
