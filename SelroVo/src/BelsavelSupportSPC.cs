/*
 * Sets up the OEE and DPU chart controls: footers, titles, colour bands, axes, limit lines and bar
 * colours. OEE charts use spcOEE, while DPU-type charts, including yield and cost charts, use
 * spcCC.PrimaryChart. The chart type in chtEnum decides which targets, labels, scaling and limit
 * attribute apply. Settings come from chartOptions and cfg, and averages, date ranges and limits
 * come from chtFamily. Values are rescaled before plotting: OEEScale turns percentages into
 * fractions, and DPUScale converts raw DPU numbers by the y-axis unit and a control scale mode.
 * setAcceptAndGoal and DoLimitsDPU also return the values they read through out parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalleRio;
using System.Data;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        //doOEEFooter - OEE averages footer
        private void DoOEEFooter(ChartFamily chtFamily)
        {
            // Items are built in a fixed order (OEE, Availability, Quality, Performance), and the
            // chart-type checks below pick from them by index, so that order must stay in step
            // with those indexes.
            List<string> items = new List<string>();
            string footerText = "Average ";

            items.Add(chtFamily.StatLabel(DStatItem.OEE) + " = " + chtFamily.StatStr(DStatItem.OEE));
            items.Add(chtFamily.StatLabel(DStatItem.Availability) + " = " + chtFamily.StatStr(DStatItem.Availability));
            items.Add(chtFamily.StatLabel(DStatItem.Quality) + " = " + chtFamily.StatStr(DStatItem.Quality));
            items.Add(chtFamily.StatLabel(DStatItem.Performance) + " = " + chtFamily.StatStr(DStatItem.Performance));

            // The chart type is matched by substring of its name, read from spcOEE, and tested in
            // the order Avail, Perf, Qual, Combined; anything else falls back to the overall OEE
            // average. For example, a name containing "Perf" gives "Average " followed by the
            // Performance label, " = " and its value, while Combined replaces the text with all
            // four averages joined by commas.
            if (spcOEE.ChtType.ToString().Contains("Avail"))
                footerText += items[1];
            else if (spcOEE.ChtType.ToString().Contains("Perf"))
                footerText += items[3];
            else if (spcOEE.ChtType.ToString().Contains("Qual"))
                footerText += items[2];
            else if (spcOEE.ChtType.ToString().Contains("Combined"))
                footerText = "Average " + items[0] + ", " + items[1] + ", " + items[2] + ", " + items[3];
            else
                footerText += items[0];

            string thruTot = String.Empty;
            string partCount = String.Empty;

            // Both extra parts are empty strings here, so the footer text equals footerText.
            string footerStr = footerText + thruTot + partCount;

            // Enables the footer and styles it with the data-label font and colour from
            // chartOptions.
            spcOEE.Footer.ChartObjEnable = 1;
            spcOEE.Footer.TextString = footerStr;
            spcOEE.Footer.SetColor(chartOptions.GetChartFontColor(ChartFonts.DataLabels));
            spcOEE.Footer.SetTextFont(chartOptions.GetChartFont(ChartFonts.DataLabels));

        }


        //doOEETitles - standard chart titles
        private double DoOEETitles()
        {
            // Each setChartTitle call returns a value that is summed into tMod; the third argument
            // differs per title (0, 2 and 8). The caller receives that sum plus a fixed 0.03.
            double tMod = setChartTitle( spcOEE.MainTitle, Labels.Title1, 
        0.0, 0, spcOEE);
            tMod += setChartTitle( spcOEE.SubHead1, Labels.Title2, 2.0, 0, spcOEE);
            tMod += setChartTitle( spcOEE.SubHead2, Labels.Title3, 8.0, 0, spcOEE);
            tMod += 0.03;

            return tMod;
        }

        //return true if OEE Combined chart type, which has to special handling
        bool oeeCombined()
        {
            // Covers the single and multi combined OEE types and no others; it reads the chtEnum
            // field rather than taking a parameter.
            if(chtEnum == ChartType.DmsOEECombined || chtEnum == ChartType.DmsMultOEECombined)
                return true;
            return false;
        }

        //doColorBandsOEE - standard coloring of bands
        private void DoColorBandsOEE()
        {
            double lowerLimit, upperLimit;
            double regZero = 0.0;
            double regMax = 1.0;
            double lowerReg = 0.0;
            double upperReg = 0.0;

            //get control limits, swap for 1,2 if needed
            switch (chtEnum)
            {
                // Each OEE variant reads its own goal and accept targets; plain OEE, combined and
                // any other type fall to the overall targets in the default branch.
                case ChartType.DmsOEEAvail:
                case ChartType.DmsMultOEEAvail:
                    lowerLimit = chartOptions.GetOEETarget(OEETarget.OEEGoalA);
                    upperLimit = chartOptions.GetOEETarget(OEETarget.OEEAcceptA);
                    break;
                case ChartType.DmsOEEQual:
                case ChartType.DmsMultOEEQual:
                    lowerLimit = chartOptions.GetOEETarget(OEETarget.OEEGoalQ);
                    upperLimit = chartOptions.GetOEETarget(OEETarget.OEEAcceptQ);
                    break;
                case ChartType.DmsOEEPerf:
                case ChartType.DmsMultOEEPerf:
                    lowerLimit = chartOptions.GetOEETarget(OEETarget.OEEGoalP);
                    upperLimit = chartOptions.GetOEETarget(OEETarget.OEEAcceptP);
                    break;
                default:
                    lowerLimit = chartOptions.GetOEETarget(OEETarget.OEEGoal);
                    upperLimit = chartOptions.GetOEETarget(OEETarget.OEEAccept);
                    break;
            }

            // Four cases. With no targets, both region edges are 0, so the below and between bands
            // have no height and the above band fills 0 to 1.0. With both targets set, they become
            // the two edges. With only one set, both edges sit at that value and the between band
            // collapses.
            if (DRANERELMath.IsSentinel(lowerLimit) && DRANERELMath.IsSentinel(upperLimit))
            {
                lowerReg = 0.0;
                upperReg = 0.0;
            }
            else if (!DRANERELMath.IsSentinel(lowerLimit) && !DRANERELMath.IsSentinel(upperLimit))
            {
                // Accept goes to the lower edge and goal to the upper one; the swap below reorders
                // them when accept is the larger, so the bands come out the same either way.
                lowerReg = upperLimit;
                upperReg = lowerLimit;
            }
            else if (DRANERELMath.IsSentinel(lowerLimit))
            {
                lowerReg = upperLimit; ;
                upperReg = upperLimit;
            }
            else
            {
                lowerReg = lowerLimit;
                upperReg = lowerLimit;
            }

            // Example: goal 85 and accept 60 give edges 60 and 85 after ordering. Targets are in
            // percent, and OEEScale turns them into 0.60 and 0.85 for drawing.
            if (lowerReg > upperReg)
            {
                double tmp = upperReg;
                upperReg = lowerReg;
                lowerReg = tmp;
            }

            // Three stacked bands span 0 to 1.0 across NumberofDataPoints + 1 positions: the below
            // colour up to the lower edge, the between colour up to the upper edge, and the above
            // colour up to 1.0. regZero and regMax are already fractions, so only the two edges go
            // through OEEScale.
            drawBand(regZero, OEEScale(lowerReg), spcOEE.NumberofDataPoints + 1, chartOptions.OEEColorBelow, spcOEE.CoordinateSystem);
            drawBand(OEEScale(lowerReg), OEEScale(upperReg), spcOEE.NumberofDataPoints + 1, chartOptions.OEEColorBetween, spcOEE.CoordinateSystem);
            drawBand(OEEScale(upperReg), regMax, spcOEE.NumberofDataPoints + 1, chartOptions.OEEColorAbove, spcOEE.CoordinateSystem);

        }

        //isOEE(ChartType)  inline function
        private bool isOEE(ChartType chtEnum)
        {
            // The parameter hides the chtEnum field, so this tests the value passed in; it is true
            // for the five single and the five multi OEE types.
            switch (chtEnum)
            {
                case ChartType.DmsOEE:
                case ChartType.DmsOEEAvail:
                case ChartType.DmsOEEQual:
                case ChartType.DmsOEEPerf:
                case ChartType.DmsOEECombined:
                case ChartType.DmsMultOEE:
                case ChartType.DmsMultOEEAvail:
                case ChartType.DmsMultOEEQual:
                case ChartType.DmsMultOEEPerf:
                case ChartType.DmsMultOEECombined:
                    return true;
                default:
                    break;
            }
            return false;
        }

        //doAxesDPU - standard setup of x,y axes
        private void DoAxesDPU()
        {

            // The same x axis and x label objects are set up twice, once with each of the two y
            // axes.
            DoAxes(spcCC.PrimaryChart.XAxisLab,
                spcCC.PrimaryChart.YAxisLab,
                spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis1);

            DoAxes(spcCC.PrimaryChart.XAxisLab,
                spcCC.PrimaryChart.YAxisLab,
                spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis2);

            spcCC.PrimaryChart.XAxisTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.AxisTitle));
            spcCC.PrimaryChart.YAxisTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.AxisTitle));

            spcCC.PrimaryChart.XAxisTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.AxisTitle));
            spcCC.PrimaryChart.YAxisTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.AxisTitle));


            // A SmartLimits value of 2 hides the y-axis title; the x-axis title follows the same
            // rule further down.
            if (chartOptions.SmartLimits == 2)
                spcCC.PrimaryChart.YAxisTitle.ChartObjEnable = 0;
            else
                spcCC.PrimaryChart.YAxisTitle.ChartObjEnable = 1;

            // Yield chart types always use entry 3 of the y-label list, whatever YAxisLabel is set
            // to.
            int titleInd = chartOptions.YAxisLabel;

            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
            {
                titleInd = 3;
            }
            
            
            // CfgStr.ylabitems is a '|'-separated list indexed by titleInd; an index past its end
            // gives an empty label instead of throwing.
            string label = CfgStr.ylabitems;

            string[] items = label.Split(new char[] { '|' });
            if (titleInd < items.Length)
                label = items[titleInd];
            else
                label = "";

            string YDataTitle = string.Empty; //scr24883, make ydata title
            // For cost charts, every y title built below is prefixed with the cost column header
            // and " - ".
            if(chtEnum == ChartType.DmsCostChart || chtEnum == ChartType.DmsMultCostChart)
                YDataTitle = DetColumnHeader.Cost + " - ";

            string YBasedOn = "";

            // Index 3 and above use the label plus the defect or NCU text chosen by DPUData. Yield
            // charts always take this branch, because titleInd was forced to 3 above.
            if (titleInd >= 3)
            {
                if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                {
                    // Yield charts keep the bare label as the y title; the defect or NCU wording
                    // goes into YBasedOn instead.
                    spcCC.PrimaryChart.YAxisTitle.TextString = label;
                    if (chartOptions.DPUData == 1)
                    {
                        // For yield charts, the "based on" text replaces the y title in the x-axis
                        // title below.
                        YBasedOn = ChartStr.BasedOn + cfg.GetStr(CfgItem.dfctlabel_p);
                    }
                    else
                    {
                        YBasedOn = ChartStr.BasedOn + cfg.GetStr(CfgItem.nculabel_abv);
                    }
                }
                else
                {
                    if (chartOptions.DPUData == 1)
                    {
                        spcCC.PrimaryChart.YAxisTitle.TextString = YDataTitle + label + " " + cfg.GetStr(CfgItem.dfctlabel_p);
                    }
                    else
                    {
                        spcCC.PrimaryChart.YAxisTitle.TextString = YDataTitle + label + " " + cfg.GetStr(CfgItem.nculabel_abv);
                    }
                }
                // Index 3 uses label format 5 and index 4 uses format 1; any higher index keeps
                // whatever format the axis already had.
                if (titleInd == 3)
                    spcCC.PrimaryChart.YAxisLab.SetAxisLabelsFormat(5);
                else if (titleInd == 4)
                    spcCC.PrimaryChart.YAxisLab.SetAxisLabelsFormat(1);
            }

            else
            {
                // Lower indexes split the chosen label on '/'. With two or more parts, DPUData 1
                // takes the first part and any other value takes the second.
                items = label.Split(new char[] { '/' });
                if (items.Length < 2)
                {
                    // Without a '/', the unit text comes from the dpudataitems resource filled
                    // with the NCU and defect labels. If that text splits on '|' into several
                    // parts, DPUData picks one of them; otherwise the whole resource string is
                    // appended in parentheses.
                    string[] dpuItemsArr = DRANERELStrings.GetResourceString(CfgStr.dpudataitems, cfg.GetStr(CfgItem.nculabel_abv), cfg.GetStr(CfgItem.dfctlabel_p)).Split(new char[] { '|' });//SCR 26565
                    if (dpuItemsArr.Length > 1)//SCR 26565
                    {   
                        spcCC.PrimaryChart.YAxisTitle.TextString = YDataTitle + label + " (" + dpuItemsArr[chartOptions.DPUData].Trim() + ")";
                    }
                    else
                    {
                        spcCC.PrimaryChart.YAxisTitle.TextString = YDataTitle + label + "(" + DRANERELStrings.GetResourceString(CfgStr.dpudataitems, cfg.GetStr(CfgItem.nculabel_abv), cfg.GetStr(CfgItem.dfctlabel_p)) + ")"; 
                    }
                }
                else
                {
                    if (chartOptions.DPUData == 1)
                    {
                        spcCC.PrimaryChart.YAxisTitle.TextString = YDataTitle + items[0].Trim();
                    }
                    else
                    {
                        spcCC.PrimaryChart.YAxisTitle.TextString = YDataTitle + items[1].Trim();
                    }
                }

                // Cost charts get label format 8 and every other type here gets format 1.
                if (chtEnum == ChartType.DmsCostChart || chtEnum == ChartType.DmsMultCostChart)
                {
                    spcCC.PrimaryChart.YAxisLab.SetAxisLabelsFormat(8);
                }// just in case show a currency symbol

                else
                {
                    spcCC.PrimaryChart.YAxisLab.SetAxisLabelsFormat(1);
                }
            }

            if (chartOptions.SmartLimits == 2)
                spcCC.PrimaryChart.XAxisTitle.ChartObjEnable = 0;
            else
                spcCC.PrimaryChart.XAxisTitle.ChartObjEnable = 1;

            // When no based-on text was set, which covers every non-yield chart, the x title
            // reuses the finished y title.
            if (YBasedOn == "")
                YBasedOn = spcCC.PrimaryChart.YAxisTitle.TextString;

            // The x title is the DPUXAxisTitle resource filled with the based-on text and the low
            // and high retrieved date-times from statistics set 0.
            spcCC.PrimaryChart.XAxisTitle.TextString = DRANERELStrings.GetResourceString(ChartStr.DPUXAxisTitle, YBasedOn, chtFamily.StatStr(0, DStatItem.LowDateTimeRetrieved),
                chtFamily.StatStr(0, DStatItem.HighDateTimeRetrieved));

            // Brushed data is marked by prefixing the brushed-data text and three spaces to the x
            // title.
            if (chtFamily.BrushedData)
            {
                spcCC.PrimaryChart.XAxisTitle.TextString = ChartStr.BrushedData + "   " + spcCC.PrimaryChart.XAxisTitle.TextString;
            }

        }

        //doAxesOEE - standard setup of OEE x,y axes
        private void DoAxesOEE(DataTable dt)
        {
            // The left and right y axes share the x-axis setup, but only the left title is styled
            // and filled in.
            DoAxes(spcOEE.XAxisLabels, spcOEE.YAxisLeftLabels, spcOEE.XAxis, spcOEE.YAxisLeft);
            DoAxes(spcOEE.XAxisLabels, spcOEE.YAxisRightLabels, spcOEE.XAxis, spcOEE.YAxisRight);

            spcOEE.XAxisTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.AxisTitle));
            spcOEE.YAxisLeftTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.AxisTitle));
            spcOEE.XAxisTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.AxisTitle));
            spcOEE.YAxisLeftTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.AxisTitle));

            // The OEE y title always uses entry 3 of the y-label list with label format 5,
            // whatever YAxisLabel is set to.
            int titleInd = 3;

            string label = CfgStr.ylabitems;

            string[] items = label.Split(new char[] { '|' });
            if (titleInd < items.Length)
                label = items[titleInd];
            else
                label = "";
            spcOEE.YAxisLeftTitle.TextString = label;
            spcOEE.YAxisLeftLabels.SetAxisLabelsFormat(5);

            //sets x axis label
            string oeeinterval = String.Empty;
            // These are independent checks. A type that matches none of them leaves the interval
            // text empty, and the combined types get "Combined " before the OEE label.
            if(chtEnum == ChartType.DmsMultOEE || chtEnum == ChartType.DmsOEE)
                oeeinterval = chtFamily.StatLabel(DStatItem.OEE); //Perf
            if(chtEnum == ChartType.DmsMultOEEAvail || chtEnum == ChartType.DmsOEEAvail)
                oeeinterval = chtFamily.StatLabel(DStatItem.Availability); //Avail
            if(chtEnum == ChartType.DmsMultOEEQual || chtEnum == ChartType.DmsOEEQual)
                oeeinterval = chtFamily.StatLabel(DStatItem.Quality); //Quality
            if(chtEnum == ChartType.DmsMultOEEPerf || chtEnum == ChartType.DmsOEEPerf)
                oeeinterval = chtFamily.StatLabel(DStatItem.Performance); //PerfAvail
            if(chtEnum == ChartType.DmsMultOEECombined || chtEnum == ChartType.DmsOEECombined)
                oeeinterval = "Combined " + chtFamily.StatLabel(DStatItem.OEE); //Combined native chart

            // Only the low retrieved date-time is passed into the OEE x-title resource.
            spcOEE.XAxisTitle.TextString = DRANERELStrings.GetResourceString(ChartStr.OEEXAxisTitle, oeeinterval, chtFamily.StatStr(0, DStatItem.LowDateTimeRetrieved));
        }

        //dpuScale - scale values for dpu charts
        private double DPUScale(double plotVal, bool isLimit, int ctlScale)
        {
            double scale = plotVal;

            // Yield chart types ignore YAxisLabel and only divide by 100. For example, a raw 25
            // becomes 0.25.
            if (chtEnum != ChartType.DmsMultYieldChart && chtEnum != ChartType.DmsYieldChart)
            {
                // YAxisLabel picks the unit: 1 multiplies by 1000, 2 divides by 1000, 3 and 4
                // divide by one million, and any other value leaves the number unchanged.
                switch (chartOptions.YAxisLabel)
                {
                    case 1:
                        scale *= 1000;
                        break;
                    case 2:
                        scale /= 1000;
                        break;
                    case 3:
                    case 4:
                        scale /= 1000000.0;
                        break;
                }

                // Limits get an extra factor of 10000. For example, with YAxisLabel 3 a limit of
                // 25 becomes 0.000025 and then 0.25, while a plotted value of 25 stays at
                // 0.000025.
                if (isLimit)
                    scale *= 10000;
            }
            else
            {
                scale /= 100;
            }

            // The ctlScale mode is applied after both paths: 1 divides by 100, 2 multiplies by
            // 10000, and other values leave the result as it is. For example, the limit 0.25 above
            // becomes 0.0025 with mode 1.
            if (ctlScale == 1)
                scale /= 100;
            else if (ctlScale == 2)
                scale *= 10000;

            return scale;
        }

        //oeeScale - scale for OEE %
        private double OEEScale(double plotVal)
        {
            double scale = plotVal;

            // Converts a percentage to a fraction on the 0 to 1 chart scale; for example, 85
            // becomes 0.85.
            scale /= 100;

            return scale;
        }

        /// <summary>
        /// Returns the DPU limit values through the out parameters, scaled for plotting, and turns
        /// the LL, UL and CL lines on spcCC.PrimaryChart on or off to match the DPULim bits. All
        /// three outs are null when limits are off or the chart is a cost chart.
        /// </summary>
        private void DoLimitsDPU(out object lcl, out object ucl, out object mean)
        {
 
            int lineAttrs = (int) chartOptions.GetLimits( Limits.DPULim);
        // The graph stop position is set to 0.95 on every call, before any decision about limits.
        spcCC.GraphStopPosX = 0.95;
            if (lineAttrs == 0 || chtEnum == ChartType.DmsCostChart || chtEnum == ChartType.DmsMultCostChart)
            {
                lcl = null;
                ucl = null;
                mean = null;
                disableLimit(spcCC.PrimaryChart, LimitLines.LL);
                disableLimit(spcCC.PrimaryChart, LimitLines.UL);
                disableLimit(spcCC.PrimaryChart, LimitLines.CL);
            }
            else
            {
                string attr = "u";                
                // Attribute "p" is used for yield chart types and whenever DPUData is 1; every other
                // case asks for "u" limits.
                if(chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart || chartOptions.DPUData == 1)
                    attr = "p";
                
                // DPULimits returns its values in the order ucl, mean, lcl, for statistics set 0,
                // using the attribute chosen above.
                chtFamily.DPULimits(0, out ucl, out mean, out lcl, attr);
                int llmType = LimitLines.LL;
                int ulLmType = LimitLines.UL;
                int cLmType = LimitLines.CL;

                // The UCL has no bit of its own here: it can only show when the LCL bit is set. If
                // neither the LCL nor the MEAN bit is set, all three lines are disabled.
                if (!DRANERELMath.BitIsSet(lineAttrs, (int)ChartLimitBits.BIT_LCL) && 
                    !DRANERELMath.BitIsSet(lineAttrs, (int)ChartLimitBits.BIT_MEAN))
                {
                    disableLimit(spcCC.PrimaryChart, llmType);
                    disableLimit(spcCC.PrimaryChart, ulLmType);
                    disableLimit(spcCC.PrimaryChart, cLmType);
                }
                else
                {
                    bool lclSet = false;
                    bool uclSet = false;
                    bool meanSet = false;
                    // The scale mode stored in the statistics is cast to int and passed to
                    // DPUScale as ctlScale for every limit and mean value below.
                    DPUCalc.ExtremeAvgItems avgItemsCalc = (DPUCalc.ExtremeAvgItems) chtFamily.StatValue(0, DStatItem.Retr_ScaleDMSCtrlData);

                    //LCL
                    if (lcl is List<object> || lcl is double )
                    {
                        lclSet = true;
                        // A single double is drawn through dataVal. For a list, dataVal stays
                        // double.MaxValue and each double element is rewritten in the list, so the
                        // caller sees scaled values; non-double elements are left as they are.
                        double dataVal = double.MaxValue;
                        if (lcl is double)
                        {
                            lcl = DPUScale((double)lcl, true, (int) avgItemsCalc);
                            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                            {
                                // Yield limits are plotted as one minus the scaled value. For
                                // example, a raw 25 becomes 0.25 and then 0.75.
                                lcl = 1.0 -(double)lcl;
                            }
                            dataVal = (double)lcl;
                        }
                        else
                        {
                            for (int k = 0; k < ((List<object>)lcl).Count; k++)
                            {
                                if (((List<object>)lcl)[k] is double)
                                {
                                    ((List<object>)lcl)[k] = DPUScale((double)((List<object>)lcl)[k], true, (int) avgItemsCalc);
                                    if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                    {
                                        ((List<object>)lcl)[k] = 1.0 - (double)((List<object>)lcl)[k];
                                    }
                                }
                            }
                        }
                        // The LCL, UCL and mean calls differ only in the label and the numeric
                        // pair passed (1,1; 2,2; 0,0), so these pairs must stay matched to their
                        // labels.
                        setControlLimit(spcCC, spcCC.PrimaryChart, dataVal, Labels.LCLabel,
                            1, 1);
                        setLimitLineAttributes(spcCC.PrimaryChart, LimitLines.LL, chartOptions.GetLabel( Labels.LCLabel), Lines.Control, ChartFonts.ControlLabels);
                    }
                    //UCL
                    if (ucl is List<object> || ucl is double )
                    {
                        // The UCL follows the same scaling, yield flip and list handling as the
                        // LCL.
                        uclSet = true;
                        double dataVal = double.MaxValue;
                        if (ucl is double)
                        {
                            ucl = DPUScale((double)ucl, true, (int) avgItemsCalc);
                            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                            {
                                ucl = 1.0 - (double)ucl;
                            }
                            dataVal = (double)ucl;
                        }
                        else
                        {
                            for (int k = 0; k < ((List<object>)ucl).Count; k++)
                            {
                                if (((List<object>)ucl)[k] is double)
                                {
                                    ((List<object>)ucl)[k] = DPUScale((double)((List<object>)ucl)[k], true, (int) avgItemsCalc);
                                    if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                    {
                                        ((List<object>)ucl)[k] = 1.0 - (double)((List<object>)ucl)[k];
                                    }
                                }
                            }
                        }
                        setControlLimit(spcCC, spcCC.PrimaryChart, dataVal, Labels.UCLabel,
                            2, 2);
                        setLimitLineAttributes(spcCC.PrimaryChart, LimitLines.UL, chartOptions.GetLabel( Labels.UCLabel), Lines.Control, ChartFonts.ControlLabels);
                    }
                    //Mean
                    if (mean is List<object> || mean is double )
                    {
                        // The mean is also scaled with isLimit true, so it gets the same 10000
                        // factor as the limits.
                        meanSet = true;
                        double dataVal = Double.MaxValue;
                        if (mean is double)
                        {
                            mean = DPUScale((double)mean, true, (int) avgItemsCalc);
                            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                            {
                                mean = 1.0 - (double)mean;
                            }
                            dataVal = (double)mean;
                        }
                        else
                        {
                            for (int k = 0; k < ((List<object>)mean).Count; k++)
                            {
                                if (((List<object>)mean)[k] is double)
                                {
                                    ((List<object>)mean)[k] = DPUScale((double)((List<object>)mean)[k], true, (int) avgItemsCalc);
                                    if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart)
                                    {
                                        ((List<object>)mean)[k] = 1.0 - (double)((List<object>)mean)[k];
                                    }
                                }
                            }
                        }
                        setControlLimit(spcCC, spcCC.PrimaryChart, dataVal, Labels.MCLabel,
                            0, 0);
                        setLimitLineAttributes(spcCC.PrimaryChart, LimitLines.CL, chartOptions.GetLabel( Labels.MCLabel), Lines.Control, ChartFonts.ControlLabels);
                    }
                    //Put in disables for LCL, UCL
                    if (!DRANERELMath.BitIsSet(lineAttrs, (int)ChartLimitBits.BIT_LCL))
                    {
                        // A cleared LCL bit hides both the LCL and the UCL even when values were
                        // found; with the bit set, each line is hidden only when its value was
                        // neither a double nor a list.
                        disableLimit(spcCC.PrimaryChart, llmType);
                        disableLimit(spcCC.PrimaryChart, ulLmType);
                    }
                    else
                    {
                        if (!lclSet)
                        {
                            disableLimit(spcCC.PrimaryChart, llmType);
                        }
                        if (!uclSet)
                        {
                            disableLimit(spcCC.PrimaryChart, ulLmType);
                        }
                    }
                    // The CL line follows the MEAN bit in the same way, hidden when the bit is
                    // clear or no mean value was found.
                    if (!DRANERELMath.BitIsSet(lineAttrs, (int)ChartLimitBits.BIT_MEAN))
                    {
                        disableLimit(spcCC.PrimaryChart, cLmType);
                    }
                    else
                    {
                        if (!meanSet)
                        {
                            disableLimit(spcCC.PrimaryChart, cLmType);
                        }
                    }
                }
            }
        }


        //go through setup for acceptance and goal values
        //for OEE charts - set up GoalValue and AccceptValue in spcOEE
        private void setAcceptAndGoal(out double accept, out double goal, ChartType ct)
        {
            //determine accept and goal lines
            accept = DRANERELMath.Sentinel();
            // Both values start as the sentinel, so a type outside the listed OEE cases leaves
            // both lines off.
            goal = DRANERELMath.Sentinel();
            switch (ct)
            {
                // Plain and combined OEE share the overall targets; each other variant has its own
                // goal and accept pair.
                case ChartType.DmsOEE:
                case ChartType.DmsOEECombined:
                case ChartType.DmsMultOEE:
                case ChartType.DmsMultOEECombined:
                    goal = chartOptions.GetOEETarget(OEETarget.OEEGoal);
                    accept = chartOptions.GetOEETarget(OEETarget.OEEAccept);
                    break;
                case ChartType.DmsOEEAvail:
                case ChartType.DmsMultOEEAvail:
                    goal = chartOptions.GetOEETarget(OEETarget.OEEGoalA);
                    accept = chartOptions.GetOEETarget(OEETarget.OEEAcceptA);
                    break;
                case ChartType.DmsOEEQual:
                case ChartType.DmsMultOEEQual:
                    goal = chartOptions.GetOEETarget(OEETarget.OEEGoalQ);
                    accept = chartOptions.GetOEETarget(OEETarget.OEEAcceptQ);
                    break;
                case ChartType.DmsOEEPerf:
                case ChartType.DmsMultOEEPerf:
                    goal = chartOptions.GetOEETarget(OEETarget.OEEGoalP);
                    accept = chartOptions.GetOEETarget(OEETarget.OEEAcceptP);
                    break;
            }

            // Bit 2 of OEEChcartLimits enables the accept line and bit 1 enables the goal line; a
            // cleared bit resets that value to the sentinel even when a target is configured.
            if (!DRANERELMath.BitIsSet(chartOptions.OEEChcartLimits , 2))
            {
                accept = DRANERELMath.Sentinel();
            }
            spcOEE.AcceptValue = accept;
            // Line attributes are set only for a real value. The sentinel is still stored in
            // spcOEE, so that line stays unset.
            if (!DRANERELMath.IsSentinel(accept))
            {
                setLimitLineAttributesOEE(true, 1, chartOptions.GetLabel( Labels.OEEAccept),
                        Lines.OEEAccept, ChartFonts.ControlLabels);

            }

            if (!DRANERELMath.BitIsSet(chartOptions.OEEChcartLimits , 1))
            {
                goal = DRANERELMath.Sentinel();
            }
            spcOEE.GoalValue = goal;
            if (!DRANERELMath.IsSentinel(goal))
            {
                setLimitLineAttributesOEE(false, 2, chartOptions.GetLabel( Labels.OEEGoal),
                    Lines.OEEGoal, ChartFonts.ControlLabels);
            }

           //put Goal and Accept in order, if accept > goal, they are probably reversed so swap them
            if (spcOEE.AcceptValue > spcOEE.GoalValue && !DRANERELMath.IsSentinel(spcOEE.GoalValue) && !DRANERELMath.IsSentinel(spcOEE.AcceptValue))
            {
                    // Swaps when both values are real and accept exceeds goal; for example, accept
                    // 85 and goal 60 become goal 85 and accept 60. Only the spcOEE properties
                    // change, and the out parameters keep the values as they were read.
                    double temp = spcOEE.GoalValue;
                    spcOEE.GoalValue = spcOEE.AcceptValue;
                    spcOEE.AcceptValue = temp;
            }
        }

        //set colors for bar or dot charts
        private void DoDPUColors(int numSamples)
        {
            // Bars use the data colour for both outline and fill, with filling on. A Percent90
            // pattern gets a solid brush, and any other pattern gets a hatch of the data colour
            // over the background colour.
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.PrimaryColor = chartOptions.GetChartColor(ChartColors.Data);
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.FillColor = chartOptions.GetChartColor(ChartColors.Data);
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.FillFlag = true;

            //set color for mean
            if (chartOptions.DataPattern == System.Drawing.Drawing2D.HatchStyle.Percent90) //not possible to make a hatched Mean nice..
                spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.CurrentBrush = new SolidBrush(chartOptions.GetChartColor(ChartColors.Data));
            else
                spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.CurrentBrush =
                    new System.Drawing.Drawing2D.HatchBrush(
                    chartOptions.DataPattern, chartOptions.GetChartColor(ChartColors.Data),
                    chartOptions.GetChartColor(ChartColors.Background));

            // Segments 0 through numSamples + 1 all receive the bar's shared attribute object, so
            // 10 samples set 12 segments.
            for (int ix = 0; ix < numSamples + 2; ix++)
            {
                spcCC.PrimaryChart.ProcessVariableData.BarPlot.SetSegmentAttributes(ix, spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes);
            }

            // Bar plot labels use the data-label font and colour, the same as the OEE footer.
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.PlotLabelTemplate.SetTextFont(chartOptions.GetChartFont(ChartFonts.DataLabels));
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.PlotLabelTemplate.SetColor(chartOptions.GetChartFontColor(ChartFonts.DataLabels));
        }
    }
}
