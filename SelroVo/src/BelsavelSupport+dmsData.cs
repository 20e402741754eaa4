using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using JalleRio;
using JalleRio.Retrieval;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        /// <summary>
        /// Sets the primary chart's center line (index 0), LCL (index 1) and UCL (index 2) from
        /// chtFamily statistics, then hides whichever lines the limits option or the data leave
        /// without a value. All limit lines on the secondary and tertiary charts are always
        /// disabled.
        /// </summary>
        private void DoControlLimitsDMS(SPCChartBase spcCC, Limits xCht, int numSamples)
        {
            double? d = null;
            object o = null, o2 = null;

            // The mean is kept only when the statistic is a boxed double, so any other value
            // leaves d null and the center line is hidden further down.
            o = chtFamily.StatValue(0, DStatItem.Mean);
            if (o != null && o is double) d = (double)o;

            o = chtFamily.StatValue(0, DStatItem.LCL);
            o2 = chtFamily.StatValue(0, DStatItem.UCL);

            double? dplcl = null, dpucl = null;

            // A list-valued UCL means the limits vary per sample; only element 0 of each list
            // feeds the static lines set here, and SetDataDMS writes the per-sample values.
            if (o2 is List<object>)
            {
                List<object> xList = (List<object>)o, uList = (List<object>)o2;

                if (xList[0] != null && xList[0] is double)
                {
                    dplcl = (double)xList[0];
                }

                if (uList[0] != null && uList[0] is double)
                {
                    dpucl = (double)uList[0];
                }
            }
            else
            {
                if (o != null && o is double) dplcl = (double)o;
                if (o2 != null && o2 is double) dpucl = (double)o2;
            }

            // Equal limits are discarded together; for example LCL = UCL = 0 nulls both, and the
            // isDbl checks below then hide both lines.
            if ((dplcl != null && dplcl is double) &&
                (dpucl != null && dpucl is double))
            {
                if ((double)dplcl == (double)dpucl)
                {
                    dplcl = null;
                    dpucl = null;
                }
            }

            if (dplcl != null && dplcl is double)
            {
                // The index numbers passed here (1 for LCL, 2 for UCL, 0 for center) are the same
                // ones used by setLimitLineAttributes, disableLimit and GetControlLimitData in
                // SetDataDMS, so they must stay in step.
                setControlLimit(spcCC, spcCC.PrimaryChart, (double)dplcl,
                    Labels.LCLabel, 1, 1);
            }

            if (dpucl != null && dpucl is double)
            {
                setControlLimit(spcCC, spcCC.PrimaryChart, (double)dpucl,
                    Labels.UCLabel, 2, 2);
            }

            if (d != null && d is double)
            {
                setControlLimit(spcCC, spcCC.PrimaryChart, (double)d,
                    Labels.MCLabel, 0, 0);
            }

            // Label text, line style and font are applied to all three lines even when a value is
            // missing; visibility is decided afterwards.
            string s = chartOptions.GetLabel(Labels.LCLabel);
            setLimitLineAttributes(spcCC.PrimaryChart, 1, s, Lines.Control, ChartFonts.ControlLabels);

            s = chartOptions.GetLabel(Labels.UCLabel);
            setLimitLineAttributes(spcCC.PrimaryChart, 2, s, Lines.Control, ChartFonts.ControlLabels);

            s = chartOptions.GetLabel(Labels.MCLabel);
            setLimitLineAttributes(spcCC.PrimaryChart, 0, s, Lines.Control, ChartFonts.ControlLabels);

            // Bit 1 of the limits option governs the LCL/UCL pair and bit 2 governs the center
            // line.
            int li = (int)chartOptions.GetLimits(xCht);

            if (!HSIMath.BitIsSet(li, 1))
            {
                disableLimit(spcCC.PrimaryChart, 1);
                disableLimit(spcCC.PrimaryChart, 2);
            }
            else
            {
                // With the pair switched on, each line is still hidden on its own when isDbl
                // rejects its value, as happens after equal limits were nulled above.
                if (!isDbl(dplcl)) disableLimit(spcCC.PrimaryChart, 1);
                if (!isDbl(dpucl)) disableLimit(spcCC.PrimaryChart, 2);
            }

            if (!HSIMath.BitIsSet(li, 2))
            {
                disableLimit(spcCC.PrimaryChart, 0);
            }
            else
            {
                if (!isDbl(d)) disableLimit(spcCC.PrimaryChart, 0);
            }

            // Only the primary chart carries limits for DMS charts, so every limit on the other
            // two charts is turned off.
            disableLimit(spcCC.SecondaryChart, 1);
            disableLimit(spcCC.TertiaryChart, 1);

            disableLimit(spcCC.SecondaryChart, 2);
            disableLimit(spcCC.TertiaryChart, 2);

            disableLimit(spcCC.SecondaryChart, 0);
            disableLimit(spcCC.TertiaryChart, 0);

            return;
        }

        /// <summary>
        /// Adds one sample record per row of dt to spcCC, scaling each plotted value by the PLL
        /// code and setting the y-axis title. It builds the x-axis labels at the same time and,
        /// when the limits are lists, fills the per-sample limit lines. It finishes by enlarging
        /// the inter-graph margin to fit the labels.
        /// </summary>
        private void SetDataDMS(SPCChartBase spcCC, DataTable dt, int numSamples)
        {
            // Without a chart family there are no statistics to read, so nothing is plotted.
            if (chtFamily == null) return;

            ChartCalendar curDateTime = new ChartCalendar();

            string Doctype = DDataColumn.DATETIME.ToString();
            string calls = DDataColumn.RTF.ToString();

            // When the RTF column is present, each sample gets a colour from GetRTFColor and its
            // Note text; otherwise it is transparent with no note.
            bool bCalls = dt.Columns.Contains(calls);

            string labelFormat = String.Empty;
            string defectsColName = DDataColumn.Note.ToString();

            // PLL selects the scale for p and u charts: "0" plots percent, "1" proportion, "2"
            // parts per million. It is forced to "1" for c and np below, so those counts are never
            // scaled.
            string PLL = chtFamily.StatValue(0, DStatItem.Retr_ScaleDMSCtrlData).ToString();

            object olcl = null, oucl = null;
            SPCControlPlotObjectData udata = null, ldata = null, xdata = null;

            olcl = chtFamily.StatValue(0, DStatItem.LCL);
            oucl = chtFamily.StatValue(0, DStatItem.UCL);
            object oavg = chtFamily.StatValue(0, DStatItem.Mean);

            List<object> udataList = new List<object>();
            List<object> ldataList = new List<object>();

            // Whether the UCL statistic is a list decides between fixed limits and per-sample
            // limits.
            bool bLimitList = oucl is List<object>;

            if (bLimitList)
            {
                udata = spcCC.PrimaryChart.GetControlLimitData(1);
                ldata = spcCC.PrimaryChart.GetControlLimitData(2);
                xdata = spcCC.PrimaryChart.GetControlLimitData(0);

                // All three limit plot objects get step mode 4 so that limits changing from sample
                // to sample are drawn as steps.
                udata.SPCPlotObj.StepMode = 4;
                udata.PlotLineStepMode = 4;

                ldata.SPCPlotObj.StepMode = 4;
                ldata.PlotLineStepMode = 4;

                xdata.SPCPlotObj.StepMode = 4;
                xdata.PlotLineStepMode = 4;

                // The LCL list pairs with limit 1 and the UCL list with limit 2, matching the
                // indices used in DoControlLimitsDMS.
                udataList = (List<object>)olcl;
                ldataList = (List<object>)oucl;
            }

            string decPPMShift = String.Empty;

            // The data type picks the column that is plotted (decPPMShift) and the y-axis title;
            // any value other than c, np or p is handled as u.
            switch (chtFamily.StatStr(0, DStatItem.DataType))
            {
                case "c": { decPPMShift = DDataColumn.SUMDEFECTS.ToString();
                            spcCC.PrimaryChart.YAxisTitle.TextString = HSIStrings.GetResourceString(ChartStr.NumberOf, chartOptions.GetLabel(Labels.DefectsLabel));
                            PLL = "1"; }
                    break;

                case "np": { decPPMShift = DDataColumn.NCU.ToString();
                             spcCC.PrimaryChart.YAxisTitle.TextString = HSIStrings.GetResourceString(ChartStr.NumberOf, chartOptions.GetLabel(Labels.NCULabelAbv));
                             PLL = "1"; }
                    break;

                // For p charts the title follows the scale: proportion for "1", PPM for "2", and
                // percent for "0" or any other code.
                case "p":
                    decPPMShift = DDataColumn.p.ToString();

                    switch (PLL)
                    {
                        case "1":
                            spcCC.PrimaryChart.YAxisTitle.TextString = HSIStrings.GetResourceString(ChartStr.ProportionOf, chartOptions.GetLabel(Labels.NCULabelAbv));
                            break;
                        case "2":
                            spcCC.PrimaryChart.YAxisTitle.TextString = ChartStr.PPM;
                            break;
                        default:
                            spcCC.PrimaryChart.YAxisTitle.TextString = HSIStrings.GetResourceString(ChartStr.PercentOf, chartOptions.GetLabel(Labels.NCULabelAbv));
                            break;
                    }

                    break;

                // Same title choice as for p, but worded for defects and using DPM for code "2".
                default: //u
                    decPPMShift = DDataColumn.u.ToString();

                    switch (PLL)
                    {
                        case "1":
                            spcCC.PrimaryChart.YAxisTitle.TextString = HSIStrings.GetResourceString(ChartStr.ProportionOf, chartOptions.GetLabel(Labels.DefectsLabel));
                            break;
                        case "2":
                            spcCC.PrimaryChart.YAxisTitle.TextString = ChartStr.DPM;
                            break;
                        default:
                            spcCC.PrimaryChart.YAxisTitle.TextString = HSIStrings.GetResourceString(ChartStr.PercentOf, chartOptions.GetLabel(Labels.DefectsLabel));
                            break;
                    }

                    break;
            }

            // Without a time axis, an empty sample with a fixed early placeholder timestamp is
            // added first, and a matching late one after the loop, to pad both ends of the x-axis.
            if (!bTimeAxis)
            {
                curDateTime.SetDateTimeValue(HSIStrings.StrToDate("1980010101010000"));

                DoubleArray data = new DoubleArray();
                // Every value in the padding sample is double.MaxValue, the same no-value marker
                // used for missing points below.
                for (int i = 0; i < numSamples; i++) data.Add(double.MaxValue);

                spcCC.ChartData.AddNewSampleRecord(curDateTime, data, String.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
            }

            // One sample record is added per row; rows are read in their order in dt.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (bLimitList)
                {
                    // Per sample, equal lower and upper limits are dropped, just as the static
                    // limits are in DoControlLimitsDMS.
                    if (udataList[i] != null && udataList[i] is double &&
                        ldataList[i] != null && ldataList[i] is double)
                    {
                        if ((double)udataList[i] == (double)ldataList[i])
                        {
                            udataList[i] = null;
                            ldataList[i] = null;
                        }
                    }

                    // A missing limit is written as double.MaxValue so that this sample shows no
                    // limit point while the step line continues for the others.
                    if (udataList[i] != null && udataList[i] is double)
                        udata.ControlLimitRecord.SetControlLimitValue((double)udataList[i]);
                    else
                        udata.ControlLimitRecord.SetControlLimitValue(double.MaxValue);

                    if (ldataList[i] != null && ldataList[i] is double)
                    {
                        ldata.ControlLimitRecord.SetControlLimitValue((double)ldataList[i]);

                        // The center value is the single overall mean, written only for samples
                        // that have a value in ldataList; otherwise it gets the no-value marker
                        // too.
                        if (oavg is double)
                            xdata.ControlLimitRecord.SetControlLimitValue((double)oavg);
                    }
                    else
                    {
                        ldata.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                        xdata.ControlLimitRecord.SetControlLimitValue(double.MaxValue);
                    }
                }

                DoubleArray data = new DoubleArray();

                // If there is no DATETIME column, curDateTime keeps its previous value, so samples
                // share the padding timestamp or the default of new ChartCalendar.
                if (dt.Columns.Contains(Doctype))
                    curDateTime.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[i][Doctype].ToString()));

                double plotPoint = GetPlotPoint(dt.Rows[i][decPPMShift]);

                // Missing points stay at double.MaxValue unscaled. For example, p = 0.0125 becomes
                // 1.25 with PLL "0" and 12500 with PLL "2".
                if (plotPoint != double.MaxValue)
                {
                    if (PLL == "0")
                    {
                        plotPoint *= 100;
                    }
                    else if (PLL == "2")
                    {
                        plotPoint *= 1000000;
                    }
                }

                data.Add(plotPoint);

                // The RTF column is read as an integer code and passed to GetRTFColor to colour
                // the sample.
                if (bCalls)
                {
                    int c = Convert.ToInt32(dt.Rows[i][calls].ToString());

                    spcCC.ChartData.AddNewSampleRecord(curDateTime, data, dt.Rows[i][defectsColName].ToString().Trim(), plotPoint, double.MaxValue, double.MaxValue, chtFamily.GetRTFColor(c));
                }
                else
                {
                    spcCC.ChartData.AddNewSampleRecord(curDateTime, data, String.Empty, plotPoint, double.MaxValue, double.MaxValue, Color.Transparent);
                }

                // With no labels, a fixed frequency and no rotation, the axis modes are set once
                // on the first row and no user-defined strings are added.
                if (chartOptions.XLabel == 0 &&   //no labels
                    chartOptions.LabelFrequency != 3 &&  //not "auto"
                    chartOptions.LabelAngle == 0)  //not rotated
                {
                    // The axis modes are set only on the first row because they apply to the whole
                    // chart.
                    if (i == 0)
                    {
                        spcCC.XAxisOverlapLabelMode = 3;
                        spcCC.XAxisStringLabelMode = 0;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        // Label frequency option 1 maps to overlap mode 2, option 2 to mode 1,
                        // option 3 (auto) to mode 0, and anything else to mode 3.
                        switch (chartOptions.LabelFrequency)
                        {
                            case 1:
                                spcCC.XAxisOverlapLabelMode = 2;
                                break;
                            case 2:
                                spcCC.XAxisOverlapLabelMode = 1;
                                break;
                            case 3:
                                spcCC.XAxisOverlapLabelMode = 0;
                                break;
                            default:
                                spcCC.XAxisOverlapLabelMode = 3;
                                break;
                        }

                        spcCC.XAxisLabelRotation = chartOptions.LabelAngle;
                        spcCC.XAxisStringLabelMode = 2;

                        // Before the first row's label, one extra user-defined string is added:
                        // the date format string, the trace-label column header, or an empty
                        // string.
                        if (chartOptions.XLabel == 1)
                        {
                            labelFormat = buildDTFormatStr();
                            spcCC.XAxisCustomDateTimeFormatString = labelFormat;
                            spcCC.ChartData.AddAxisUserDefinedString(labelFormat);
                        }
                        else if (chartOptions.XLabel == 2)
                        {
                            spcCC.XAxisStringLabelMode = 2;
                            spcCC.ChartData.AddAxisUserDefinedString(HSIStrings.DataColumnHeader("UDL" + chartOptions.TraceLabel, DataColumnType.Detail, cfg));
                        }
                        else
                        {
                            spcCC.ChartData.AddAxisUserDefinedString(String.Empty);
                        }
                    }

                    // Each row then adds its own label: the date formatted with labelFormat, the
                    // trace label, or the 1-based row number. XLabel 0 lands here when the
                    // frequency is auto or the labels are rotated.
                    if (chartOptions.XLabel == 1)
                    {
                        spcCC.ChartData.AddAxisUserDefinedString(curDateTime.ToString(labelFormat));
                    }
                    else if (chartOptions.XLabel == 2)
                    {
                        spcCC.ChartData.AddAxisUserDefinedString(buildTraceLabel(dt, i));
                    }
                    else
                    {
                        spcCC.ChartData.AddAxisUserDefinedString((i + 1).ToString());
                    }
                }
            }

            // Trailing padding sample; it pairs with the leading one added before the loop.
            if (!bTimeAxis)
            {
                curDateTime.SetDateTimeValue(HSIStrings.StrToDate("2080010101010000"));

                DoubleArray data = new DoubleArray();
                for (int i = 0; i < numSamples; i++) data.Add(double.MaxValue);

                spcCC.ChartData.AddNewSampleRecord(curDateTime, data, String.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
            }

            // The margin between graphs is resized only when labels are shown, using either the
            // longest label (rotated) or the height of a single character (not rotated).
            if (chartOptions.XLabel != 0)
            {
                string testString = "1";

                // Any rotation from 1 through 359 degrees counts as rotated.
                if (spcCC.XAxisLabelRotation > 0 && spcCC.XAxisLabelRotation < 360)
                {
                    StringArray sa = spcCC.ChartData.axisUserDefinedStrings;

                    for (int i = 0; i < sa.Length; i++)
                    {
                        // The longest label is chosen by character count, not by rendered width.
                        if (testString.Length < sa[i].Length) testString = sa[i];
                    }

                    StringLabel testLabel = new StringLabel(spcCC.PrimaryChart.PPhysTransform1, spcCC.PrimaryChart.XAxisLab.GetTextFont(),
                                                            testString, 0, 0, 1);

                    testLabel.ChartObjScale.SetCurrentFont(spcCC.PrimaryChart.XAxisLab.GetTextFont());
                    testLabel.ResizeMultiplier = spcCC.resizeMultiplier;
                    testLabel.GetResizedTextFont();

                    // The width is measured with the chart's resized font, because steep angles
                    // turn label width into vertical space.
                    double longest = testLabel.GetTextSizeX(spcCC.CreateGraphics(), 0);

                    double option = 0.5d;

                    // Near-vertical angles (46–135 and 227–314 degrees) use the full label length;
                    // other angles use half of it.
                    if ((spcCC.XAxisLabelRotation > 45 && spcCC.XAxisLabelRotation < 136) ||
                        (spcCC.XAxisLabelRotation > 226 && spcCC.XAxisLabelRotation < 315))
                    {
                        option = 1d;
                    }

                    // For example, a 200-pixel label on an 800-pixel-high control at 90 degrees
                    // gives a margin of .03 + 0.25 = 0.28, or 0.155 at 30 degrees. The margin is
                    // left unchanged when the label plus 100 pixels does not fit in the height.
                    if (longest + 100 < spcCC.ClientSize.Height)
                    {
                        spcCC.InterGraphMargin = .03 + (longest / spcCC.ClientSize.Height) * option;
                    }
                }
                else
                {
                    // Unrotated labels only need the height of one line of text, measured on the
                    // string "1".
                    StringLabel testLabel = new StringLabel(spcCC.PrimaryChart.PPhysTransform1, spcCC.PrimaryChart.XAxisLab.GetTextFont(),
                                                            testString, 0, 0, 1);

                    testLabel.ChartObjScale.SetCurrentFont(spcCC.PrimaryChart.XAxisLab.GetTextFont());

                    double tall = testLabel.GetTextSizeY(spcCC.CreateGraphics(), 0);

                    if (tall + 100 < spcCC.ClientSize.Height)
                    {
                        spcCC.InterGraphMargin = .03 + (tall / spcCC.ClientSize.Height);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Fills the detail grid uc with the family's detail rows. Columns are ordered and trimmed
        /// by the saved report layout, the group-by text is passed to the grid, and the Group2
        /// column is renamed or removed. When there is nothing to show, a message is set instead.
        /// </summary>
        private void initDetail(object uc)
        {
            string groupBy = String.Empty;
            string groupName = String.Empty;

            ChartType t = ChartType.NoChart;
            ReportType r = ReportType.ControlDetail;

            HSIReportType hsiReport = HSIReportType.None;
            CfgItem c = CfgItem.Null;

            // The chart type decides which checkPSAC category is applied. Control and DMS chart
            // types also read the group-by setting, and any other type falls back to ControlDMS.
            if (chtEnum == ChartType.Pareto || chtEnum == ChartType.PChartDetail) checkPSAC(PSACType.Pareto);
            else if (chtEnum == ChartType.PChart || chtEnum == ChartType.UChart || chtEnum == ChartType.NPChart || chtEnum == ChartType.XBarRChartDetail ||
                    chtEnum == ChartType.XBarR || chtEnum == ChartType.XIndividuals || chtEnum == ChartType.XBarS || chtEnum == ChartType.XMovingRange)
            {
                checkPSAC(PSACType.ControlDMS);

                // The group setting holds up to two '|'-separated parts: the first is the
                // group-by, and the second, if present and not "-1", names the second group.
                string[] gbser = chtFamily.StatValue(DStatItem.Retr_DPUGroup).ToString().Split('|');

                groupBy = HSIStrings.GroupByText(gbser[0], cfg);

                if (gbser.Length > 1 && gbser[1] != "-1")
                {
                    groupName = HSIStrings.GroupByText(gbser[1], cfg);
                }
            }
            else if (chtEnum == ChartType.DMSNCDetail || chtEnum == ChartType.DMSDefectivesPareto || chtEnum == ChartType.DMSDefectiveUnitsPareto ||
                    chtEnum == ChartType.DMSDefectsPareto || chtEnum == ChartType.DMSNonconformitiesPareto || chtEnum == ChartType.DMS_CHART_DET ||
                    chtEnum == ChartType.DMSDetail || chtEnum == ChartType.DMS_CONTROL_C || chtEnum == ChartType.DMS_CONTROL_NP ||
                    chtEnum == ChartType.DMS_CONTROL_P || chtEnum == ChartType.DMS_CONTROL_U || chtEnum == ChartType.DMS_CONTROL_PR)
            {
                checkPSAC(PSACType.DPU);

                string[] gbdms = chtFamily.StatValue(DStatItem.Retr_DPUGroup).ToString().Split('|');

                groupBy = HSIStrings.GroupByText(gbdms[0], cfg);

                if (gbdms.Length > 1 && gbdms[1] != "-1")
                {
                    groupName = HSIStrings.GroupByText(gbdms[1], cfg);
                }
            }
            else checkPSAC(PSACType.ControlDMS);

            // Stats and fonts are set up before the no-data check, so the empty-data message is
            // drawn with the configured table style.
            initStatsList(statsList, false, false);

            dataTbl = (HSIDataTable)uc;

            TableFonts tf = TableFonts.StatTable;

            dataTbl.SetFont(chartOptions.GetTableBackColor(tf), chartOptions.GetTableForeColor(tf),
                            chartOptions.GetTableFont(tf), chartOptions.GetTableColorAlt(tf),
                            chartOptions.GetChartColor(ChartColors.Shade), chartOptions.GetChartColor(ChartColors.Highlight));

            dataTbl.PrintTitle = chartOptions.GetLabel(Labels.Title1);

            if (chtFamily.NoDataFound())
            {
                dataTbl.SetMessage(ChartStr.NoDataFound);
                return;
            }

            // The grid's data type picks the chart data set, report type, report kind and
            // column-config item. Any other type leaves NoChart and the defaults set above.
            switch (dataTbl.DataType())
            {
                case DataColumnType.NCDetail: //PChart
                    t = ChartType.PChartDetail;
                    r = ReportType.ParetoDetail;
                    hsiReport = HSIReportType.PChartDetail;
                    c = CfgItem.PChartDetailColumns;
                    break;

                case DataColumnType.RawData: //XbarR
                    t = ChartType.XBarRChartDetail;
                    r = ReportType.ControlDetail;
                    hsiReport = HSIReportType.XbarRDetail;
                    c = CfgItem.XbarRDetailColumns;
                    break;

                case DataColumnType.AggData:
                    t = ChartType.DMS_CHART_DET;
                    r = ReportType.DPUDetail;
                    hsiReport = HSIReportType.DMSDetail;
                    c = CfgItem.DMSDetailColumns;
                    break;

                default:
                    break;
            }

            // The table is copied so that reordering and removing columns leaves chtFamily's own
            // table untouched.
            DataTable dt = chtFamily.Data(0, t).Copy();

            // P-chart detail reports no defects when it has no rows; the other types use the
            // TotalDefects statistic, and only an exact 0 counts as empty.
            if (t == ChartType.PChartDetail)
            {
                if (dt.Rows.Count == 0)
                {
                    dataTbl.SetMessage(HSIStrings.GetResourceString(ChartStr.NoDefects, cfg.GetCfgStr(CfgItem.dfctlabel_p)));
                    return;
                }
            }
            else
            {
                object defects = chtFamily.StatValue(DStatItem.TotalDefects);
                if (defects is double && (double)defects == 0)
                {
                    dataTbl.SetMessage(HSIStrings.GetResourceString(ChartStr.NoDefects, cfg.GetCfgStr(CfgItem.dfctlabel_p)));
                    return;
                }
            }

            // Raw-data detail needs the DocType column in the DMS data and shows the no-date
            // message without it.
            if (dataTbl.DataType() == DataColumnType.RawData &&
                !chtFamily.Data(0, ChartType.DMS_DMSData).Columns.Contains(DDataColumn.DocType.ToString()))
            {
                dataTbl.SetMessage(ChartStr.NoDateTime);
                return;
            }

            string reportName = chartOptions.GetReportName(r);

            HSIReport rpt = new HSIReport(ado, cfg.GetTable(TableName.Reports), main.user.UserValue(UserItem.ReportChartFooter));

            string s = rpt.GetText(reportName, hsiReport, true);
            string[] cols;

            // An empty saved layout falls back to the default detail columns for the config item;
            // otherwise the layout is a pipe-separated list of column names.
            if (s.Length == 0)
            {
                cols = rpt.DefaultDetailColumns(c, cfg).ToArray();
            }
            else
            {
                cols = HSIStrings.SplitPipes(s);
            }

            int colCnt = 0;

            // Each listed column found in dt is moved to the next position and unknown names are
            // skipped. For example, list [B, X, A] over columns A, B, C gives B, A, C with colCnt
            // = 2.
            for (int i = 0; i < cols.Length; i++)
            {
                string n = cols[i];

                if (dt.Columns.Contains(n))
                {
                    dt.Columns[n].SetOrdinal(colCnt);
                    colCnt++;
                }
            }

            // Everything past the listed columns is removed, counting down so that indexes stay
            // valid while columns are deleted.
            for (int i = dt.Columns.Count - 1; i >= colCnt; i--)
            {
                dt.Columns.Remove(dt.Columns[i]);
            }

            string temp = String.Empty;

            // The grid's extra text is the time statistic for SPC data, the group-by text for raw
            // and aggregated data, and empty for anything else.
            switch (dataTbl.DataType())
            {
                case DataColumnType.SPCData:
                    temp = chtFamily.StatStr(0, DStatItem.TimeSeconds);
                    break;

                case DataColumnType.RawData:
                case DataColumnType.AggData:
                    temp = groupBy;
                    break;

                default: break;
            }

            dataTbl.FillGrid(dt, temp);

            int removeCol = -1;

            // After filling, the Group2 column is renamed to the second group's name, or removed
            // when no second group was given.
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].ColumnName == DDetailColumn.Group2.ToString())
                {
                    if (groupName.Length > 0)
                    {
                        dt.Columns[i].ColumnName = groupName;
                    }
                    else
                    {
                        removeCol = i;
                    }
                }
            }

            if (removeCol > -1) dt.Columns.Remove(dt.Columns[removeCol]);
        }

        /// <summary>
        /// Fills the raw-data grid uc from either the SPC or the DMS data set of the family. It
        /// applies the decimal settings, lays out columns through Charts.SetDataColumns, and
        /// selects the last row. With rtfOnly, SPC rows are limited to those with a nonzero
        /// call-defect value.
        /// </summary>
        private void initDataTable(object uc, bool rtfOnly)
        {
            bool bSPC = chtFamily.SPC;

            // The stats list is optional; the checkPSAC call and stats setup run only when one
            // exists.
            if (statsList != null)
            {
                checkPSAC(bSPC ? PSACType.DataSPC : PSACType.DataDMS);
                initStatsList(statsList, false, false);
            }

            dataTbl = (HSIDataTable)uc;

            dataTbl.SetFont(chartOptions.GetTableBackColor(TableFonts.Data), chartOptions.GetTableForeColor(TableFonts.Data),
                            chartOptions.GetTableFont(TableFonts.Data), chartOptions.GetTableColorAlt(TableFonts.Data),
                            chartOptions.GetChartColor(ChartColors.Shade), chartOptions.GetChartColor(ChartColors.Highlight));

            dataTbl.PrintTitle = chartOptions.GetLabel(Labels.Title1);

            // With no data, a message is shown; for SPC the decimal count is still set, since it
            // is read as an int from the Std_NUMDEC statistic.
            if (chtFamily.NoDataFound())
            {
                dataTbl.SetMessage(ChartStr.NoDataFound);

                if (bSPC)
                {
                    dataTbl.SetNumDecNoData((int)chtFamily.StatValue(VStatItem.Std_NUMDEC));
                }

                return;
            }

            DataTable dt;

            // SPC decimals are set only when the statistic is an int. The exponent stays 0 unless
            // the use-exponent statistic equals the Yes resource and the exponent statistic is an
            // int.
            if (bSPC)
            {
                int n = 0;

                if (chtFamily.IsStatInt(0, VStatItem.Std_NUMDEC, ref n))
                    dataTbl.SetNumDec(n);

                int x = 0;
                if (chtFamily.StatStr(VStatItem.Std_USEEXP) == global::JalleRio.Properties.Resources.Yes)
                    chtFamily.IsStatInt(0, VStatItem.Std_EXPO, ref x);

                dataTbl.SetNumExp(x);

                dt = chtFamily.Data(0, ChartType.RawData).Copy();
                
                // The row filter keeps rows whose call-defect field is not 0, and ToTable turns
                // the filtered view into a new table.
                if (rtfOnly) dt = new DataView(dt, String.Concat(SPCDataField.GD25CallDefect.ToString(), " <> 0"), "", DataViewRowState.CurrentRows).ToTable();
            }
            else
            {
                // DMS data has separate decimal counts for cost and for other values, and each is
                // applied only when its statistic is an int.
                int nc = 0;
                if (chtFamily.IsStatInt(0, DStatItem.Retr_CostNumDec, ref nc)) dataTbl.SetNumDecCost(nc);

                int n = 0;
                if (chtFamily.IsStatInt(0, DStatItem.Retr_NumDec, ref n)) dataTbl.SetNumDec(n);

                dt = chtFamily.Data(0, ChartType.DMS_DMSData).Copy();
            }

            // The report type, SPC or DMS, selects the saved column layout that SetDataColumns
            // applies to dt.
            ReportType rt = ReportType.DataTableSPC;
            if (!bSPC) rt = ReportType.DataTableDMS;

            string reportName = chartOptions.GetReportName(rt);
            dt = Charts.SetDataColumns(bSPC, dt, reportName, ado, cfg, main.user, chtFamily, chartOptions, false);

            dataTbl.FillGrid(dt, String.Empty);

            // The last row is selected only when there is one, since index Count - 1 would be -1
            // on an empty table.
            if (dt.Rows.Count > 0) dataTbl.SelectRow(dt.Rows.Count - 1);
        }
    }
}
