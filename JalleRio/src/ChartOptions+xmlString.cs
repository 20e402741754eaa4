/*
 * Turns the chart options held by this partial ChartOptions class into one string of XML fragments
 * for a given chart type. The method first writes the spc flag, then takes one of two branches:
 * SPC types add their limits, stripe counts, labels and table settings, and DMS types add control,
 * DPU, OEE, data table or Pareto settings. After the branch, settings shared by both families are
 * added by chart-type tests, and six loops walk the ChartColors, ChartFonts, Lines, Markers,
 * TableFonts and ReportType enums through their filter methods. The method assigns only its local
 * string, so the output reflects the fields and getters at the moment of the call.
 */
using System;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Data.OracleClient;

namespace JalleRio
{
	/// <summary>
	/// Summary description for ChartOptions.
	/// </summary>
	public partial class ChartOptions
	{
        #region HardcodedValuesAndDictionaries

        /// <summary>
        /// Builds chart options XML string
        /// </summary>
        private string xmlString(ChartType chtType)
        {
            // Groups the DMS charts that plot DPU, yield or cost, in single and mult form.
            // dpuChart decides the DPU-specific axis and bar elements below, and it also lets
            // these types into the grid, 3D bar and control-label blocks after the SPC/DMS branch.
            bool dpuChart = (chtType == ChartType.DmsDPUChart ||
                chtType == ChartType.DmsYieldChart ||
                chtType == ChartType.DmsCostChart ||
                chtType == ChartType.DmsMultDPUChart ||
                chtType == ChartType.DmsMultYieldChart ||
                chtType == ChartType.DmsMultCostChart);

            // The DPU detail types share the DPU PSAC name with dpuChart but get none of the axis,
            // bar or limit elements that dpuChart adds.
            bool dpuDetail = (chtType == ChartType.DmsDPUDetail ||
                chtType == ChartType.DmsMultDPUDetail);

            // All twelve DMS Pareto chart types, single and mult. dmsPareto adds the display and
            // cumulative-line elements in the DMS branch, and after the branch it adds maxcats,
            // grid, smart limits and 3D bar settings.
            bool dmsPareto = (chtType == ChartType.DmsParetoDfctPctTotalDfct ||
                chtType == ChartType.DmsParetoDfctPctTotalSS ||
                chtType == ChartType.DmsParetoCostPctDfctCost ||
                chtType == ChartType.DmsParetoCostPctTotalCost ||
                chtType == ChartType.DmsParetoDfctPerUnit ||
                chtType == ChartType.DmsParetoSigma ||
                chtType == ChartType.DmsMultParetoDfctPctTotalDfct ||
                chtType == ChartType.DmsMultParetoDfctPctTotalSS ||
                chtType == ChartType.DmsMultParetoCostPctDfctCost ||
                chtType == ChartType.DmsMultParetoCostPctTotalCost ||
                chtType == ChartType.DmsMultParetoDfctPerUnit ||
                chtType == ChartType.DmsMultParetoSigma);

            // Pareto detail types share only the Pareto PSAC name with dmsPareto, so they get none
            // of the Pareto plotting elements.
            bool paretoDetail = (chtType == ChartType.DmsParetoDetail ||
                chtType == ChartType.DmsMultParetoDetail);

            // SPC charts drawn along a time or sample axis. This flag is tested in both halves of
            // the method, so adding a type here also adds the anchor, part line, data table,
            // scroll, trace, marker and grid elements for it.
            bool spcTimePlot = (chtType == ChartType.SpcControlChart ||
                chtType == ChartType.SpcCusumChart ||
                chtType == ChartType.SpcEwmaChart ||
                chtType == ChartType.SpcMovingAverageChart ||
                chtType == ChartType.SpcScatterChart ||
                chtType == ChartType.SpcTrendChart ||
                chtType == ChartType.SpcXBarMRRange ||
                chtType == ChartType.SpcCombinationChart ||
                chtType == ChartType.SpcTimeAxisChart);

            // The output always begins with the spc flag, written before any branch, so it is
            // present for every chart type. The branch that follows tests the spc field and not
            // the chart type, so a DMS chart type with spc set true would take the SPC branch and
            // match few of its type tests.
            string f = XML.ElementStr("spc", spc.ToString());

            // SPC branch: every test inside compares chtType against SPC types, and each block
            // appends its elements in a fixed order.
            if (spc)
            {
                // Time-axis plots get anchor lines, part lines and the individual-data and bar
                // chart switches, with two exclusions below.
                if (spcTimePlot)
                {
                    f += XML.ElementStr(CfgItem.anchorline.ToString(), doAnchorLines.ToString());
                    f += XML.ElementStr(CfgItem.partline.ToString(), doPartLines.ToString());
                    f += XML.ElementStr(CfgItem.controldrawinddata.ToString(), controlDrawIndData.ToString());
                    f += XML.ElementStr(CfgItem.controldrawbarchart.ToString(), controlDrawBarChart.ToString());
                    // Trend, EWMA and scatter charts are the only time plots that leave out the
                    // range chart switch.
                    if (chtType != ChartType.SpcTrendChart && chtType != ChartType.SpcEwmaChart && chtType != ChartType.SpcScatterChart)
                        f += XML.ElementStr(CfgItem.controldrawrangechart.ToString(), controlDrawRangeChart.ToString());
                    // Only the trend chart leaves out the sigma stripe basis; every other time
                    // plot writes it.
                    if (chtType != ChartType.SpcTrendChart)
                        f += XML.ElementStr(CfgItem.sigmastripesbasedon.ToString(), sigmaStripesBasedOn.ToString());
                }
                // The combined control chart is the only type that writes the four combined
                // settings.
                if (chtType == ChartType.SpcMultCombinedControlChart)
                {
                    f += XML.ElementStr(CfgItem.combinedchart.ToString(), combinedChart.ToString());
                    f += XML.ElementStr(CfgItem.combinedx.ToString(), combinedX.ToString());
                    f += XML.ElementStr(CfgItem.combinedr.ToString(), combinedR.ToString());
                    f += XML.ElementStr(CfgItem.combinedmean.ToString(), combinedMean.ToString());
                }
                // The mult box-whisker chart writes its capability display settings and the
                // BoxWhisker PSAC name.
                if (chtType == ChartType.SpcMultBoxWhisker)
                {
                    f += XML.ElementStr(CfgItem.showmultcapdata.ToString(), showmultcapdata.ToString());
                    f += XML.ElementStr(CfgItem.multcapgraph.ToString(), multcapgraph.ToString());
                    f += XML.ElementStr(CfgItem.multcapvalue.ToString(), multcapvalue.ToString());
                    f += XML.ElementStr(CfgItem.multcapboxvalues.ToString(), multcapboxvalues.ToString());
                    f += XML.ElementStr(CfgItem.multcapshowall.ToString(), multcapshowall.ToString());
                    f += XML.ElementStr(CfgItem.psacboxwhisker.ToString(), psac.Name(PSACType.BoxWhisker));
                }
                // The mult-charts type writes its own single multchart setting.
                if (chtType == ChartType.SpcMultCharts)
                {
                    f += XML.ElementStr(CfgItem.multchart.ToString(), multchart.ToString());
                }
                // The cusumc1c2 setting is written only for the CUSUM chart.
                if (chtType == ChartType.SpcCusumChart)
                {
                    f += XML.ElementStr(CfgItem.cusumc1c2.ToString(), cusumC1C2.ToString());
                }
                // The performance chart writes its six display settings and the Performance PSAC
                // name.
                if (chtType == ChartType.SpcPerformance)
                {
                    f += XML.ElementStr(CfgItem.perfchtshowdata.ToString(), perfchtshowdata.ToString());
                    f += XML.ElementStr(CfgItem.perfchtgraph.ToString(), perfchtgraph.ToString());
                    f += XML.ElementStr(CfgItem.perfchtvalue.ToString(), perfchtvalue.ToString());
                    f += XML.ElementStr(CfgItem.perfchtboxvalues.ToString(), perfchtboxvalues.ToString());
                    f += XML.ElementStr(CfgItem.perfchtshowall.ToString(), perfchtshowall.ToString());
                    f += XML.ElementStr(CfgItem.perfchtdispspecvalues.ToString(), perfchtdisplayspecvalues.ToString());
                    f += XML.ElementStr(CfgItem.psacperformance.ToString(), psac.Name(PSACType.Performance));
                }
                // This if/else picks at most one PSAC name. The SPC data table takes DataSPC; the
                // six listed statistics, mult and combined types take none here; every other SPC
                // type takes ControlSPC. For example SpcHistogram falls to the second test and
                // writes the ControlSPC name.
                if (chtType == ChartType.SpcDataTable)
                {
                    f += XML.ElementStr(CfgItem.psacdataspc.ToString(), psac.Name(PSACType.DataSPC));
                    f += XML.ElementStr(CfgItem.colordatawithrtf.ToString(), colordatawithrtf.ToString());
                }
                else
                if (chtType != ChartType.SpcStatisticsList &&
                        chtType != ChartType.SpcMultCharts &&
                        chtType != ChartType.SpcMultBoxWhisker &&
                        chtType != ChartType.SpcMultStatisticsTable &&
                        chtType != ChartType.SpcMultDataTable &&
                        chtType != ChartType.SpcMultCombinedControlChart)
                {
                    f += XML.ElementStr(CfgItem.psaccontrolspc.ToString(), psac.Name(PSACType.ControlSPC));
                }
                // The mult data table and combined control chart share the mdt column, date span,
                // match and row settings and colordatawithrtf.
                if (chtType == ChartType.SpcMultDataTable || chtType == ChartType.SpcMultCombinedControlChart)
                {
                    f += XML.ElementStr(CfgItem.mdtcolumns.ToString(), mdtcolumns.ToString());
                    f += XML.ElementStr(CfgItem.mdtdatespan.ToString(), mdtdatespan.ToString());
                    f += XML.ElementStr(CfgItem.mdtmatch.ToString(), mdtmatch.ToString());
                    f += XML.ElementStr(CfgItem.mdtrow.ToString(), mdtrow.ToString());
                    f += XML.ElementStr(CfgItem.colordatawithrtf.ToString(), colordatawithrtf.ToString());
                }
                // Control limits are written for time plots and the mult-charts type, minus trend,
                // EWMA, moving average and CUSUM, which write their own limits further down. For
                // example SpcScatterChart writes ctrllimx but not ctrllimr, while SpcMultCharts
                // and SpcControlChart write both.
                if ((spcTimePlot ||
                    chtType == ChartType.SpcMultCharts) &&
                    !(chtType == ChartType.SpcTrendChart ||
                        chtType == ChartType.SpcEwmaChart ||
                        chtType == ChartType.SpcMovingAverageChart ||
                        chtType == ChartType.SpcCusumChart)
                    )
                {
                    f += XML.ElementStr(CfgItem.ctrllimx.ToString(), limits[Limits.CtrlLimX].ToString());
                    if (chtType != ChartType.SpcScatterChart)
                    {
                        f += XML.ElementStr(CfgItem.ctrllimr.ToString(), limits[Limits.CtrlLimR].ToString());
                    }
                }
                // Histogram limits go to the histogram, combination chart and mult-charts types;
                // the combination chart therefore gets both control and histogram limits.
                if (chtType == ChartType.SpcHistogram ||
                    chtType == ChartType.SpcCombinationChart ||
                    chtType == ChartType.SpcMultCharts)
                {
                    f += XML.ElementStr(CfgItem.histolim.ToString(), limits[Limits.HistoLim].ToString());
                }
                // Each of the next blocks pairs one chart type with its own entries in the limits
                // table, and for CUSUM, EWMA and moving average also its own entry in the
                // sigmaStripes table keyed by that chart type.
                if (chtType == ChartType.SpcTrendChart)
                {
                    f += XML.ElementStr(CfgItem.trendlim.ToString(), limits[Limits.TrendLim].ToString());
                }
                if (chtType == ChartType.SpcCusumChart)
                {
                    f += XML.ElementStr(CfgItem.cusumlimx.ToString(), limits[Limits.CUSUMLimX].ToString());
                    f += XML.ElementStr(CfgItem.cusumlimr.ToString(), limits[Limits.CUSUMLimR].ToString());
                    f += XML.ElementStr(CfgItem.cusumlimstripes.ToString(), sigmaStripes[ChartType.SpcCusumChart].ToString());
                }
                if (chtType == ChartType.SpcEwmaChart)
                {
                    f += XML.ElementStr(CfgItem.ewmalim.ToString(), limits[Limits.EWMALim].ToString());
                    f += XML.ElementStr(CfgItem.ewmastripes.ToString(), sigmaStripes[ChartType.SpcEwmaChart].ToString());
                }
                if (chtType == ChartType.SpcMovingAverageChart)
                {
                    f += XML.ElementStr(CfgItem.malimx.ToString(), limits[Limits.MALimX].ToString());
                    f += XML.ElementStr(CfgItem.malimr.ToString(), limits[Limits.MALimR].ToString());
                    f += XML.ElementStr(CfgItem.malimstripes.ToString(), sigmaStripes[ChartType.SpcMovingAverageChart].ToString());
                }
                if (chtType == ChartType.SpcPerformance)
                {
                    f += XML.ElementStr(CfgItem.perfchtlim.ToString(), limits[Limits.PerfLim].ToString());
                }
                if (chtType == ChartType.SpcPairedSample)
                {
                    f += XML.ElementStr(CfgItem.pairedsamplelim.ToString(), limits[Limits.PairedSample].ToString());
                }
                // The paired sample trace, RTF border settings and the second and third titles are
                // written for every SPC chart type, whatever the tests above chose.
                f += XML.ElementStr(CfgItem.pairedsampletrace.ToString(), PairedSampleTrace.ToString());
                // The border mode is written as its integer value through the cast, not as the
                // enum name used for most other settings.
                f += XML.ElementStr(CfgItem.rtfbordermode.ToString(), ((int)RTFBorderMode).ToString());
                f += XML.ElementStr(CfgItem.rtfborderrecordcount.ToString(), RTFBorderRecordsToInclude.ToString());
                f += XML.ElementStr(CfgItem.rtfborderwidth.ToString(), RTFBorderWidth.ToString());
                f += XML.ElementStr(CfgItem.title2spc.ToString(), labels[Labels.Title2]);
                f += XML.ElementStr(CfgItem.title3spc.ToString(), labels[Labels.Title3]);
                // Spec and limit labels are skipped for the four table and list types.
                if (!(chtType == ChartType.SpcDataTable ||
                    chtType == ChartType.SpcMultDataTable ||
                    chtType == ChartType.SpcMultStatisticsTable ||
                    chtType == ChartType.SpcStatisticsList))
                {
                    f += XML.ElementStr(CfgItem.lslabel.ToString(), labels[Labels.LSLabel]);
                    f += XML.ElementStr(CfgItem.uslabel.ToString(), labels[Labels.USLabel]);
                    f += XML.ElementStr(CfgItem.mslabel.ToString(), labels[Labels.MSLabel]);
                    // The mult box-whisker keeps the LS, US and MS labels but drops the LI, UI and
                    // MI labels.
                    if (chtType != ChartType.SpcMultBoxWhisker)
                    {
                        f += XML.ElementStr(CfgItem.lilabel.ToString(), labels[Labels.LILabel]);
                        f += XML.ElementStr(CfgItem.uilabel.ToString(), labels[Labels.UILabel]);
                        f += XML.ElementStr(CfgItem.milabel.ToString(), labels[Labels.MILabel]);
                    }
                    // The anchor label is written for every type that reaches this block except
                    // histogram, probability plot, mult box-whisker and combined control chart.
                    if (!(chtType == ChartType.SpcHistogram ||
                        chtType == ChartType.SpcProbabilityPlot ||
                        chtType == ChartType.SpcMultBoxWhisker ||
                        chtType == ChartType.SpcMultCombinedControlChart))
                    {
                        f += XML.ElementStr(CfgItem.anchorlabel.ToString(), labels[Labels.Anchor]);
                    }
                }
                // All five stripe counts are written for every SPC chart type, not only for the
                // type being saved. The last four element names are the ctrllimstripes name with a
                // literal suffix added, since they use no CfgItem member of their own.
                f += XML.ElementStr(CfgItem.ctrllimstripes.ToString(), sigmaStripes[ChartType.SpcControlChart].ToString());
                f += XML.ElementStr(CfgItem.ctrllimstripes.ToString() + "scatter", sigmaStripes[ChartType.SpcScatterChart].ToString());
                f += XML.ElementStr(CfgItem.ctrllimstripes.ToString() + "timeaxis", sigmaStripes[ChartType.SpcTimeAxisChart].ToString());
                f += XML.ElementStr(CfgItem.ctrllimstripes.ToString() + "combo", sigmaStripes[ChartType.SpcCombinationChart].ToString());
                f += XML.ElementStr(CfgItem.ctrllimstripes.ToString() + "xmrr", sigmaStripes[ChartType.SpcXBarMRRange].ToString());

                // The monitor table is the only type that writes the max count and table mode
                // settings.
                if (chtType == ChartType.SpcMonitorTable)
                {
                    f += XML.ElementStr(CfgItem.monitormaxcountstd.ToString(), monitormaxcountstd.ToString());
                    f += XML.ElementStr(CfgItem.monitortablemode.ToString(), monitortablemode.ToString());
                }
            }
            else
            {
                // DMS branch: the else-if chain picks exactly one family, or none, and the titles,
                // labels and cost after the chain apply to every DMS type.
                if (chtType == ChartType.DmsControlChart || chtType == ChartType.DmsControlDetail)
                {
                    f += XML.ElementStr(CfgItem.psaccontroldms.ToString(), psac.Name(PSACType.ControlDMS));
                    // Both the control chart and control detail get the ControlDMS PSAC name, but
                    // only the chart gets the attribute limits.
                    if (chtType == ChartType.DmsControlChart)
                    {
                        f += XML.ElementStr(CfgItem.atrlimits.ToString(), limits[Limits.AtrLim].ToString());
                    }
                }
                else if (dpuChart || dpuDetail)
                {
                    f += XML.ElementStr(CfgItem.psacdpu.ToString(), psac.Name(PSACType.DPU));
                    // Inside the DPU family, cost charts write dpucostbar, the other DPU and yield
                    // charts write dpubar, and only the two DPU charts add the tenX setting. For
                    // example DmsMultYieldChart writes dpubar without tenX.
                    if (dpuChart)
                    {
                        f += XML.ElementStr(CfgItem.logdpuaxis.ToString(), logDPUAxis.ToString());
                        f += XML.ElementStr(CfgItem.ylab.ToString(), yLab.ToString());
                        if (chtType == ChartType.DmsCostChart || chtType == ChartType.DmsMultCostChart)
                        {
                            f += XML.ElementStr(CfgItem.dpucostbar.ToString(), dpucostbar.ToString());
                        }
                        else
                        {
                            f += XML.ElementStr(CfgItem.dpubar.ToString(), dpubar.ToString());
                            if (chtType == ChartType.DmsDPUChart || chtType == ChartType.DmsMultDPUChart)
                            {
                                f += XML.ElementStr(CfgItem.tenx.ToString(), tenX.ToString());
                            }
                        }
                        f += XML.ElementStr(CfgItem.dpudispvals.ToString(), dpudispvals.ToString());
                        f += XML.ElementStr(CfgItem.dpudata.ToString(), dpudata.ToString());
                        f += XML.ElementStr(CfgItem.dpulimits.ToString(), limits[Limits.DPULim].ToString());
                        // DPU charts write the same accept and goal label elements as the OEE
                        // block below, so those names can come from either branch.
                        f += XML.ElementStr(CfgItem.oeelabelaccept.ToString(), GetLabel(Labels.OEEAccept));
                        f += XML.ElementStr(CfgItem.oeelabelgoal.ToString(), GetLabel(Labels.OEEGoal));
                    }
                }
                else if (chtType.ToString().Contains("OEE"))
                {
                    // Each OEE target is read through GetOEETarget with its own OEETarget key,
                    // giving the accept and goal values overall and for A, P and Q.
                    f += XML.ElementStr(CfgItem.oeeaccept.ToString(), GetOEETarget(OEETarget.OEEAccept).ToString());
                    f += XML.ElementStr(CfgItem.oeegoal.ToString(), GetOEETarget(OEETarget.OEEGoal).ToString());
                    f += XML.ElementStr(CfgItem.oeeaccepta.ToString(), GetOEETarget(OEETarget.OEEAcceptA).ToString());
                    f += XML.ElementStr(CfgItem.oeegoala.ToString(), GetOEETarget(OEETarget.OEEGoalA).ToString());
                    f += XML.ElementStr(CfgItem.oeeacceptp.ToString(), GetOEETarget(OEETarget.OEEAcceptP).ToString());
                    f += XML.ElementStr(CfgItem.oeegoalp.ToString(), GetOEETarget(OEETarget.OEEGoalP).ToString());
                    f += XML.ElementStr(CfgItem.oeeacceptq.ToString(), GetOEETarget(OEETarget.OEEAcceptQ).ToString());
                    f += XML.ElementStr(CfgItem.oeegoalq.ToString(), GetOEETarget(OEETarget.OEEGoalQ).ToString());
                    f += XML.ElementStr(CfgItem.oeechartlimits.ToString(), OEEChcartLimits.ToString());
                    f += XML.ElementStr(CfgItem.oeedispvals.ToString(), OEEDispVals.ToString());
                    f += XML.ElementStr(CfgItem.oeedispbars.ToString(), OEEDispBars.ToString());
                    f += XML.ElementStr(CfgItem.oeecoloroptions.ToString(), OEEColorOptions.ToString());
                    f += XML.ElementStr(CfgItem.oeescalelower.ToString(), OEEScaleLower.ToString());
                    f += XML.ElementStr(CfgItem.oeescaleupper.ToString(), OEEScaleUpper.ToString());
                    // Colors are written through DRANERELStrings.ColorAsString with true as the
                    // second argument, as in every color element in this method.
                    f += XML.ElementStr(CfgItem.oeecolorabove.ToString(), DRANERELStrings.ColorAsString(OEEColorAbove, true));
                    f += XML.ElementStr(CfgItem.oeecolorbetween.ToString(), DRANERELStrings.ColorAsString(OEEColorBetween, true));
                    f += XML.ElementStr(CfgItem.oeecolorbelow.ToString(), DRANERELStrings.ColorAsString(OEEColorBelow, true));
                    f += XML.ElementStr(CfgItem.oeelabelaccept.ToString(), GetLabel(Labels.OEEAccept));
                    f += XML.ElementStr(CfgItem.oeelabelgoal.ToString(), GetLabel(Labels.OEEGoal));
                    f += XML.ElementStr(CfgItem.oeetopn.ToString(), OEETopN.ToString());
                }
                else if (chtType == ChartType.DmsDataTable || chtType == ChartType.DmsMultDataTable)
                {
                    f += XML.ElementStr(CfgItem.psacdatadms.ToString(), psac.Name(PSACType.DataDMS));
                }
                else if (dmsPareto || paretoDetail)
                {
                    f += XML.ElementStr(CfgItem.psacpareto.ToString(), psac.Name(PSACType.Pareto));
                    if (dmsPareto)
                    {
                        f += XML.ElementStr(CfgItem.displayparetovalues.ToString(), displayParetoValues.ToString());
                        f += XML.ElementStr(CfgItem.paretocumulativelineon.ToString(), paretocumulativelineon.ToString());
                        f += XML.ElementStr(CfgItem.paretobarorientation.ToString(), paretobarorientation.ToString());
                        f += XML.ElementStr(CfgItem.paretohideother.ToString(), paretohideother.ToString());
                    }
                }

                f += XML.ElementStr(CfgItem.title2dms.ToString(), labels[Labels.Title2]);
                f += XML.ElementStr(CfgItem.title3dms.ToString(), labels[Labels.Title3]);
                // The defect and NCU labels are left out for the DMS table, detail and statistics
                // list types and are written for the rest.
                if (!(chtType == ChartType.DmsDataTable ||
                    chtType == ChartType.DmsMultDataTable ||
                    chtType == ChartType.DmsControlDetail ||
                    chtType == ChartType.DmsDPUDetail ||
                    chtType == ChartType.DmsMultDPUDetail ||
                    chtType == ChartType.DmsMultParetoDetail ||
                    chtType == ChartType.DmsMultStatisticsList ||
                    chtType == ChartType.DmsParetoDetail ||
                    chtType == ChartType.DmsStatisticsList))
                {
                    f += XML.ElementStr(CfgItem.dfctlabel_p.ToString(), labels[Labels.DefectsLabel]);
                    f += XML.ElementStr(CfgItem.nculabel_abv.ToString(), labels[Labels.NCULabelAbv]);
                }
                f += XML.ElementStr(CfgItem.dmscost.ToString(), dmsCost.ToString());
            }


            // From here on, tests mix SPC and DMS types, so these blocks run after either branch.
            // skipnodata depends on the scope that Charts.ChartScope reports for the type, not on
            // its family: only SingleOnly and SingleMult scopes write it.
            if (Charts.ChartScope(chtType) == ChartListType.SingleOnly || Charts.ChartScope(chtType) == ChartListType.SingleMult)
            {
                f += XML.ElementStr(CfgItem.skipnodata.ToString(), skipNoData.ToString());
            }
            // The separate skip flag for mult charts goes only to the two mult statistics tables
            // and the SPC mult data table.
            if (chtType == ChartType.SpcMultStatisticsTable ||
                chtType == ChartType.DmsMultStatisticsTable ||
                chtType == ChartType.SpcMultDataTable)
            {
                f += XML.ElementStr(CfgItem.skipnodatamultcharts.ToString(), skipNoDataMultCharts.ToString());
            }
            // Data table, scrolling, marker, trace and axis label settings are shared by SPC time
            // plots and the DMS control chart. The dateformat element takes its value from
            // dispSegments.
            if (spcTimePlot || chtType == ChartType.DmsControlChart)
            {
                f += XML.ElementStr(CfgItem.controlshowdatatable.ToString(), controlShowDataTable.ToString());
                f += XML.ElementStr(CfgItem.controlscrolldata.ToString(), controlScrollData.ToString());
                f += XML.ElementStr(CfgItem.showmarkers.ToString(), showMarkers.ToString());
                f += XML.ElementStr(CfgItem.dateformat.ToString(), dispSegments.ToString());
                f += XML.ElementStr(CfgItem.tracelabel.ToString(), traceLabel.ToString());
                f += XML.ElementStr(CfgItem.tracelen.ToString(), traceLen.ToString());
                f += XML.ElementStr(CfgItem.tracestyle.ToString(), traceStyle.ToString());
                f += XML.ElementStr(CfgItem.xlab.ToString(), xLab.ToString());
                f += XML.ElementStr(CfgItem.labelangle.ToString(), labelAngle.ToString());
                f += XML.ElementStr(CfgItem.labelfrequency.ToString(), labelFrequency.ToString());
                f += XML.ElementStr(CfgItem.scrollquantity.ToString(), scrollQuantity.ToString());
            }
            // maxcats is written only for the Pareto charts, not for Pareto detail.
            if (dmsPareto)
            {
                f += XML.ElementStr(CfgItem.maxcats.ToString(), maxCats.ToString());
            }
            // Grid and tick settings go to the plotted chart types, except that the mult
            // box-whisker writes smartlimits only. For example SpcProbabilityPlot writes xgrid,
            // ygrid, tickstyle and smartlimits.
            if (spcTimePlot || dmsPareto || dpuChart ||
                chtType == ChartType.DmsControlChart ||
                chtType == ChartType.SpcHistogram ||
                chtType == ChartType.SpcMultBoxWhisker ||
                chtType == ChartType.SpcMultCharts ||
                chtType == ChartType.SpcProbabilityPlot ||
                chtType == ChartType.SpcPairedSample)
            {
                if (chtType != ChartType.SpcMultBoxWhisker)
                {
                    f += XML.ElementStr(CfgItem.xgrid.ToString(), xGrid.ToString());
                    f += XML.ElementStr(CfgItem.ygrid.ToString(), yGrid.ToString());
                    f += XML.ElementStr(CfgItem.tickstyle.ToString(), tickStyle.ToString());
                }
                f += XML.ElementStr(CfgItem.smartlimits.ToString(), smartLimits.ToString());
            }
            // The bar3d element comes from the bar3D field, tested here for time plots, Pareto,
            // DPU charts and the histogram.
            if (spcTimePlot || dmsPareto || dpuChart ||
                chtType == ChartType.SpcHistogram)
            {
                f += XML.ElementStr(CfgItem.bar3d.ToString(), bar3D.ToString());
            }
            if (dmsPareto || dpuChart ||
                chtType == ChartType.SpcHistogram)
            {
                f += XML.ElementStr(CfgItem.bar3d.ToString(), bar3D.ToString());
            }
            // The primary marker setting is written for the same types as the data table block
            // above.
            if (spcTimePlot || chtType == ChartType.DmsControlChart)
            {
                f += XML.ElementStr(CfgItem.markerpri.ToString(), markerPri.ToString());
            }
            // showstats is written for every type except the statistics lists, mult charts, mult
            // statistics table and SPC mult data table.
            if (!(chtType == ChartType.DmsMultStatisticsList ||
                chtType == ChartType.DmsStatisticsList ||
                chtType == ChartType.SpcStatisticsList ||
                chtType == ChartType.SpcMultCharts ||
                chtType == ChartType.SpcMultStatisticsTable ||
                chtType == ChartType.SpcMultDataTable))
            {
                f += XML.ElementStr(CfgItem.showstats.ToString(), showStats.ToString());
            }
            // The print title, data pattern and background picture are written for every chart
            // type, SPC or DMS.
            f += XML.ElementStr(CfgItem.printtitle.ToString(), labels[Labels.Title1]);
            f += XML.ElementStr(CfgItem.datapattern.ToString(), dataPattern.ToString());
            f += XML.ElementStr(CfgItem.chtbackgroundpic.ToString(), ChartBackgroundPicture.ToString());
            // Control line labels go to the plotted types that draw control lines, including the
            // DPU charts.
            if (spcTimePlot || dpuChart ||
                chtType == ChartType.SpcHistogram ||
                chtType == ChartType.DmsControlChart ||
                chtType == ChartType.SpcMultCharts ||
                chtType == ChartType.SpcPairedSample)
            {
                f += XML.ElementStr(CfgItem.lclabel.ToString(), labels[Labels.LCLabel]);
                f += XML.ElementStr(CfgItem.uclabel.ToString(), labels[Labels.UCLabel]);
                f += XML.ElementStr(CfgItem.mclabel.ToString(), labels[Labels.MCLabel]);
            }
            // The third label set uses the same list minus the DPU charts.
            if (spcTimePlot ||
                chtType == ChartType.SpcHistogram ||
                chtType == ChartType.DmsControlChart ||
                chtType == ChartType.SpcMultCharts ||
                chtType == ChartType.SpcPairedSample)
            {
                f += XML.ElementStr(CfgItem.lglabel.ToString(), labels[Labels.LGLabel]);
                f += XML.ElementStr(CfgItem.uglabel.ToString(), labels[Labels.UGLabel]);
                f += XML.ElementStr(CfgItem.mglabel.ToString(), labels[Labels.MGLabel]);
            }

            // chart colors
            foreach (ChartColors cc in Enum.GetValues(typeof(ChartColors)))
            {
                if (chartColorOK(cc, spc, chtType))
                {
                    CfgItem ci = (CfgItem)Enum.Parse(typeof(CfgItem), "chartcolor" + cc.ToString(), true);
                    f += XML.ElementStr(ci.ToString(), DRANERELStrings.ColorAsString(GetChartColor(cc), true));
                }
            }
            // chart fonts
            foreach (ChartFonts cf in Enum.GetValues(typeof(ChartFonts)))
            {
                if (chartFontOK(cf, spc, chtType))
                {
                    // Each chart font writes two elements, its font through FontAsString and its
                    // font color, parsed from two prefixes.
                    CfgItem fc = (CfgItem)Enum.Parse(typeof(CfgItem), "chartfontname" + cf.ToString(), true);
                    f += XML.ElementStr(fc.ToString(), DRANERELStrings.FontAsString(GetChartFont(cf), true));
                    fc = (CfgItem)Enum.Parse(typeof(CfgItem), "chartfontcolor" + cf.ToString(), true);
                    f += XML.ElementStr(fc.ToString(), DRANERELStrings.ColorAsString(GetChartFontColor(cf), true));
                }
            }
            // line settings
            foreach (Lines l in Enum.GetValues(typeof(Lines)))
            {
                if (lineOK(l, spc, chtType))
                {
                    // Each line writes three elements in this order: type, color and width.
                    CfgItem li = (CfgItem)Enum.Parse(typeof(CfgItem), "linetype" + l.ToString(), true);
                    f += XML.ElementStr(li.ToString(), GetLineType(l).ToString());
                    li = (CfgItem)Enum.Parse(typeof(CfgItem), "linecolor" + l.ToString(), true);
                    f += XML.ElementStr(li.ToString(), DRANERELStrings.ColorAsString(GetLineColor(l), true));
                    li = (CfgItem)Enum.Parse(typeof(CfgItem), "linewidth" + l.ToString(), true);
                    f += XML.ElementStr(li.ToString(), GetLineWidth(l).ToString());
                }
            }
            // marker settings
            foreach (Markers m in Enum.GetValues(typeof(Markers)))
            {
                if (markerOK(m, spc, chtType))
                {
                    // Markers follow the same three-element pattern as lines: type, color and
                    // width.
                    CfgItem mi = (CfgItem)Enum.Parse(typeof(CfgItem), "markertype" + m.ToString(), true);
                    f += XML.ElementStr(mi.ToString(), GetMarkerType(m).ToString());
                    mi = (CfgItem)Enum.Parse(typeof(CfgItem), "markercolor" + m.ToString(), true);
                    f += XML.ElementStr(mi.ToString(), DRANERELStrings.ColorAsString(GetMarkerColor(m), true));
                    mi = (CfgItem)Enum.Parse(typeof(CfgItem), "markerwidth" + m.ToString(), true);
                    f += XML.ElementStr(mi.ToString(), GetMarkerWidth(m).ToString());
                }
            }
            // table fonts
            foreach (TableFonts tf in Enum.GetValues(typeof(TableFonts)))
            {
                // tableFontOK takes only the chart type and not the spc flag, unlike the other
                // filters, and each table font writes four elements: font, fore color, back color
                // and the alternate color setting.
                if (tableFontOK(tf, chtType))
                {
                    CfgItem ti = (CfgItem)Enum.Parse(typeof(CfgItem), "tablefont" + tf.ToString(), true);
                    f += XML.ElementStr(ti.ToString(), DRANERELStrings.FontAsString(GetTableFont(tf), true));
                    ti = (CfgItem)Enum.Parse(typeof(CfgItem), "tableforecolor" + tf.ToString(), true);
                    f += XML.ElementStr(ti.ToString(), DRANERELStrings.ColorAsString(GetTableForeColor(tf), true));
                    ti = (CfgItem)Enum.Parse(typeof(CfgItem), "tablebackcolor" + tf.ToString(), true);
                    f += XML.ElementStr(ti.ToString(), DRANERELStrings.ColorAsString(GetTableBackColor(tf), true));
                    ti = (CfgItem)Enum.Parse(typeof(CfgItem), "tablecoloralt" + tf.ToString(), true);
                    f += XML.ElementStr(ti.ToString(), GetTableColorAlt(tf).ToString());
                }
            }
            // reports
            foreach (ReportType r in Enum.GetValues(typeof(ReportType)))
            {
                if (reportOK(r, spc, chtType))
                {
                    CfgItem ri = (CfgItem)Enum.Parse(typeof(CfgItem), "report" + r.ToString(), true);
                    string sRpt = GetReportName(r);
                    // An empty report name is replaced by the NotSet resource text, so a report
                    // element always carries some text; for example a report with name "" is
                    // written with the NotSet value.
                    if (sRpt.Length == 0)
                        sRpt = JalleRio.Properties.Resources.NotSet;
                    f += XML.ElementStr(ri.ToString(), sRpt);
                }
            }

            // The fragments are returned in the order they were appended, so moving a block above
            // changes the order of elements in the string.
            return f;
        }
        #endregion
    }
}
