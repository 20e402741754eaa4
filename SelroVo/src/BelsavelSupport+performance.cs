/*
 * Builds the performance chart and its companion statistics table from the chart family's group
 * statistics and whole-population statistics. initSPCPerformance takes the chart control and
 * configures it from chartOptions. With no groups it draws a no-data chart; otherwise it passes
 * the chart one population item per group, plus whichever limit lines are enabled. It also fills a
 * DataTable whose columns come from the chosen statistics report, binds it to dgView when that
 * grid exists, and copies the same rows into the chart's tab-separated ExtraArray. When no report
 * is named, both this method and checkPSAC may ask the user for one through the srd dialog and
 * store the choice in chartOptions.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using JalleRio;

#endregion

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        #region initSPCPerformance

        /// <summary>
        /// Initializes the SPC performance chart.
        /// </summary>
        /// <param name="uc">User control</param>
        private void initSPCPerformance(object uc)
        {
            // The cast throws InvalidCastException if the control is another type; the chart is
            // kept in the spcPC field, which the rest of the method fills.
            spcPC = (SPCPerformanceChart)uc;

            Dictionary<string, string> translate = null;
            // GroupStatObj fills translate by reference. The loop below pairs grps[i] with
            // translate[i.ToString()], so group index 0 is looked up under the key "0" to get its
            // display name.
            List<VStats> grps = chtFamily.GroupStatObj(0, ref translate);
            VStats allPopStats = (VStats)chtFamily.StatsObj(0);  // report all data stats

            // numDecs is a field passed by reference, so the decimal count read here reaches
            // spcPC.Init below.
            chtFamily.IsStatInt(0, VStatItem.Std_NUMDEC, ref numDecs);

            // Set the performance item conversion variables
            spcPC.Init(chartOptions.PerfChtGraph, chartOptions.PerfChtValue, grps.Count, chartOptions.PerfChtShowData,
                chartOptions.SmartLimits, chartOptions.PerfChtShowAll, chartOptions.PerfChtBoxValues, numDecs, chartOptions.PerfChtDispSpecValues,
                allPopStats.StatValue(VStatItem.Std_SCALELO), allPopStats.StatValue(VStatItem.Std_SCALEHI));

            // Default to using the mean
            spcPC.UseMedian = false;

            // Pass total mean for calculating percent off mean
            if (allPopStats.StatValue(VStatItem.Mean) != null && allPopStats.StatValue(VStatItem.Mean) is double)
                spcPC.TotalMean = (double)allPopStats.StatValue(VStatItem.Mean);


            // Stats List - define headers

            DataTable dt = new DataTable();


            PSACType repType = PSACType.Performance;
            string repName = chartOptions.GetPSACName(repType);
            bool repShowAll = false;
            List<int> repStats = null;
            // repStats is the ordered list of statistic identifiers for the named report, and it
            // decides the table columns; it is fetched again if the user picks a report below.
            repStats = chartOptions.GetPSACStats(PSACType.Performance, ref repShowAll);


            // With no groups there is nothing to plot or tabulate, so the stats list is reset and
            // the grid unbound. Only the backgrounds, two titles and a message are set before
            // BuildChartNoData.
            if (grps.Count == 0)
            {
                initStatsList(statsList, false, false);

                if (dgView != null)
                    dgView.DataSource = null;

                spcPC.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
                spcPC.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);

                setChartTitle(spcPC.MainTitle, Labels.Title1, 0, 0, spcPC);
                setChartTitle(spcPC.SubHead, Labels.Title2, 2, 0, spcPC);

                spcPC.DisplayMessage = ChartStr.NoGroupsDefined;
                spcPC.BuildChartNoData();
            }
            else
            {
                // Perf Cht Stats List - define headers

                if (repName.Length == 0)
                {
                    string needRep = ChartStr.SelectStatList;
                    // Without a dialog, or in silent mode, the user is not asked. The table
                    // instead gets a single Message column and row, and repName stays empty, so no
                    // group rows are added later.
                    if ((srd == null) || ChartMsg.SilentMode)
                    {
                        dt.Columns.Add("Message", typeof(string));
                        DataRow dr2 = dt.NewRow();
                        dr2["Message"] = ChartStr.ReportNotSet;
                        dt.Rows.Add(dr2);
                    }
                    else
                    {
                        // A report chosen in the dialog is saved through SetPSACName, and the
                        // statistics list is read again so the columns built below match the new
                        // report.
                        if (srd.ShowDialogOK(parentForm.Text, false) && srd.Selected() != null)
                        {
                            repName = (srd.Selected()).ToString();
                            chartOptions.SetPSACName(repType, repName, true);
                            repStats = chartOptions.GetPSACStats(PSACType.Performance, ref repShowAll);
                        }
                        else
                        {
                            // On cancel or an empty selection the table holds only this message
                            // row, and repName stays empty.
                            dt.Columns.Add("Message", typeof(string));
                            DataRow dr2 = dt.NewRow();
                            dr2["Message"] = ChartStr.ReportCancelled;
                            dt.Rows.Add(dr2);
                        }
                    }
                }

                // This test runs after the dialog, so a report picked just now is used in this
                // same pass.
                if (repName.Length > 0)
                {
                    if (repStats.Count > 0)
                    {
                        dt.Columns.Add(ChartStr.Group, typeof(string));
                        foreach (int iStat in repStats)
                        {
                            // int.MaxValue entries in the report list get no column here, and the
                            // row loop below skips them too. So the row arrays line up with these
                            // columns.
                            if (iStat != int.MaxValue)
                            {
                                // DataTable column names must be unique, so a clashing label gets
                                // a numbered suffix: two statistics both labelled Mean become Mean
                                // and Mean (2), and a third becomes Mean (3).
                                string stTest = chtFamily.StatLabel(0, iStat).Trim();

                                int i = 1;
                                while (dt.Columns.Contains(stTest))
                                {
                                    i += 1;
                                    stTest = chtFamily.StatLabel(0, iStat).Trim() + " (" + i.ToString() + ")";
                                }

                                dt.Columns.Add(stTest, typeof(string));
                            }
                        }
                    }
                    else
                    {
                        // A report with no statistics yields a single message row instead of an
                        // empty grid.
                        dt.Columns.Add("Message", typeof(string));
                        DataRow dr2 = dt.NewRow();
                        dr2["Message"] = HSIStrings.GetResourceString(ChartStr.NoStatsForReport, repName);
                        dt.Rows.Add(dr2);
                    }
                }


                int cols = 0;
                // The footer naming the source report is shown only when the replicate column
                // count is read successfully and is above 1.
                if (chtFamily.IsStatInt(0, VStatItem.ReplicateColumn, ref cols) && cols > 1)
                {
                    spcPC.Footer.ChartObjEnable = 1;
                    spcPC.Footer.TextString = chtFamily.StatLabel(0, VStatItem.SourceReportName) + ": " + chtFamily.StatStr(0, VStatItem.SourceReportName);
                    spcPC.Footer.SetColor(chartOptions.GetChartFontColor(ChartFonts.AddText));
                    spcPC.Footer.SetTextFont(chartOptions.GetChartFont(ChartFonts.AddText));
                    spcPC.Footer.SetTitleOffset(2);
                }


                // Each flag value tested in limits (1, 2, 4 and so on up to 128) enables one
                // family of reference lines. A line is added only when its whole-population
                // statistic is a double, so a missing or non-numeric value leaves that key out of
                // the dictionary passed to SetLimits.
                Dictionary<string, double> dictLimits = new Dictionary<string, double>();
                int limits = (int)chartOptions.GetLimits(Limits.PerfLim);

                if (HSIMath.BitIsSet(limits, 1) && allPopStats.StatValue(VStatItem.LCLx) != null && allPopStats.StatValue(VStatItem.LCLx) is double)
                    dictLimits.Add("LCLx", (double)allPopStats.StatValue(VStatItem.LCLx));
                if (HSIMath.BitIsSet(limits, 1) && allPopStats.StatValue(VStatItem.UCLx) != null && allPopStats.StatValue(VStatItem.UCLx) is double)
                    dictLimits.Add("UCLx", (double)allPopStats.StatValue(VStatItem.UCLx));

                if (HSIMath.BitIsSet(limits, 2) && allPopStats.StatValue(VStatItem.Mean) != null && allPopStats.StatValue(VStatItem.Mean) is double)
                    dictLimits.Add("Mean", (double)allPopStats.StatValue(VStatItem.Mean));

                if (HSIMath.BitIsSet(limits, 4) && allPopStats.StatValue(VStatItem.Std_SUBLG) != null && allPopStats.StatValue(VStatItem.Std_SUBLG) is double)
                    dictLimits.Add("LG", (double)allPopStats.StatValue(VStatItem.Std_SUBLG));
                if (HSIMath.BitIsSet(limits, 4) && allPopStats.StatValue(VStatItem.Std_SUBUG) != null && allPopStats.StatValue(VStatItem.Std_SUBUG) is double)
                    dictLimits.Add("UG", (double)allPopStats.StatValue(VStatItem.Std_SUBUG));

                if (HSIMath.BitIsSet(limits, 8) && allPopStats.StatValue(VStatItem.NominalGate) != null && allPopStats.StatValue(VStatItem.NominalGate) is double)
                    dictLimits.Add("NG", (double)allPopStats.StatValue(VStatItem.NominalGate));

                if (HSIMath.BitIsSet(limits, 16) && allPopStats.StatValue(VStatItem.Std_INDLS) != null && allPopStats.StatValue(VStatItem.Std_INDLS) is double)
                    dictLimits.Add("LS", (double)allPopStats.StatValue(VStatItem.Std_INDLS));
                if (HSIMath.BitIsSet(limits, 16) && allPopStats.StatValue(VStatItem.Std_INDUS) != null && allPopStats.StatValue(VStatItem.Std_INDUS) is double)
                    dictLimits.Add("US", (double)allPopStats.StatValue(VStatItem.Std_INDUS));

                if (HSIMath.BitIsSet(limits, 32) && allPopStats.StatValue(VStatItem.NominalSpec) != null && allPopStats.StatValue(VStatItem.NominalSpec) is double)
                    dictLimits.Add("NS", (double)allPopStats.StatValue(VStatItem.NominalSpec));

                if (HSIMath.BitIsSet(limits, 64) && allPopStats.StatValue(VStatItem.Std_INDLG) != null && allPopStats.StatValue(VStatItem.Std_INDLG) is double)
                    dictLimits.Add("LI", (double)allPopStats.StatValue(VStatItem.Std_INDLG));
                if (HSIMath.BitIsSet(limits, 64) && allPopStats.StatValue(VStatItem.Std_INDUG) != null && allPopStats.StatValue(VStatItem.Std_INDUG) is double)
                    dictLimits.Add("UI", (double)allPopStats.StatValue(VStatItem.Std_INDUG));

                if (HSIMath.BitIsSet(limits, 128) && allPopStats.StatValue(VStatItem.NominalIndLim) != null && allPopStats.StatValue(VStatItem.NominalIndLim) is double)
                    dictLimits.Add("NI", (double)allPopStats.StatValue(VStatItem.NominalIndLim));

                spcPC.SetLimits(dictLimits);


                // Each pass builds one population item for the chart. When a report with
                // statistics is active, it also builds one table row for group i.
                for (int i = 0; i < grps.Count; i++)
                {
                    // Keys are integer statistic codes. Each value is parsed and written back with
                    // ToString, so the chart gets numbers formatted in the current culture, and a
                    // statistic that fails to parse is left out rather than passed as text.
                    Dictionary<int, string> dictItems = new Dictionary<int, string>();
                    double tmpVal = Double.MaxValue;

                    if (Double.TryParse(grps[i].StatStr(VStatItem.MinimumGoodValue), out tmpVal)) dictItems.Add(66, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.MaximumGoodValue), out tmpVal)) dictItems.Add(65, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.FirstQuartile), out tmpVal)) dictItems.Add(229, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.ThirdQuartile), out tmpVal)) dictItems.Add(230, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.Mean), out tmpVal)) dictItems.Add(23, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.Median), out tmpVal)) dictItems.Add(67, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.StdDeviationSSD), out tmpVal)) dictItems.Add(27, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.MeanPlus3SD), out tmpVal)) dictItems.Add(87, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.MeanMinus3SD), out tmpVal)) dictItems.Add(88, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.LCLx), out tmpVal)) dictItems.Add(100, tmpVal.ToString());
                    if (Double.TryParse(grps[i].StatStr(VStatItem.UCLx), out tmpVal)) dictItems.Add(101, tmpVal.ToString());

                    // If the distribution does not parse, TryParse leaves bDiscrete at 0, and the
                    // non-normal curve parameters below are then still added.
                    int bDiscrete;
                    if (Int32.TryParse(grps[i].StatValue(VStatItem.Distribution).ToString(), out bDiscrete))
                        dictItems.Add(117, bDiscrete.ToString());

                    // The non-normal curve parameters are passed only when the distribution is not
                    // normal, that is, anything but 1.
                    if (bDiscrete != 1)
                    {
                        if (Double.TryParse(grps[i].StatStr(VStatItem.A1), out tmpVal)) dictItems.Add(110, tmpVal.ToString());
                        if (Double.TryParse(grps[i].StatStr(VStatItem.A2), out tmpVal)) dictItems.Add(111, tmpVal.ToString());
                        if (Double.TryParse(grps[i].StatStr(VStatItem.M1), out tmpVal)) dictItems.Add(112, tmpVal.ToString());
                        if (Double.TryParse(grps[i].StatStr(VStatItem.M2), out tmpVal)) dictItems.Add(113, tmpVal.ToString());
                        if (Double.TryParse(grps[i].StatStr(VStatItem.NonNormalArea), out tmpVal)) dictItems.Add(114, tmpVal.ToString());
                    }

                    // The statistic chosen for plotting is added as its raw string when the group
                    // has it. The ContainsKey test stops Dictionary.Add from throwing when that
                    // code was already added above.
                    if (grps[i].StatExists(chartOptions.PerfChtValue) &&
                        dictItems.ContainsKey(chartOptions.PerfChtValue) == false)
                    {
                        dictItems.Add(chartOptions.PerfChtValue, grps[i].StatStr(chartOptions.PerfChtValue));
                    }

                    // arrPlot stays empty unless the show-data option is on and the group's data
                    // table has a DATA1 column.
                    DoubleArray arrPlot = new DoubleArray();

                    if (chartOptions.PerfChtShowData)
                    {
                        DataTable dataCheck = grps[i].GetDataTable();

                        if (dataCheck.Columns.Contains(VDataColumn.DATA1.ToString()))
                        {
                            foreach (DataRow dr in dataCheck.Rows)
                            {
                                string str = dr[VDataColumn.DATA1.ToString()].ToString();

                                double tmp;
                                if (Double.TryParse(str, out tmp))
                                {
                                    arrPlot.Add(tmp);
                                }
                                else
                                {
                                    // A cell that is not a number still takes a slot, as
                                    // Double.MaxValue, so the array holds exactly one entry per
                                    // data row.
                                    arrPlot.Add(Double.MaxValue);
                                }
                            }
                        }
                    }

                    // The group's display name from translate labels this population item.
                    spcPC.AddPopulationItem(dictItems, arrPlot, translate[i.ToString()]);


                    // Stats List

                    if (repName.Length > 0)
                    {
                        if (repStats.Count > 0)
                        {
                            List<string> dataRow = new List<string>();

                            // The first cell fills the Group column. The int.MaxValue skip below
                            // matches the header loop, so a report listing two real statistics and
                            // one int.MaxValue entry gives three columns and rows of three values.
                            dataRow.Add(translate[i.ToString()]);

                            foreach (int iStat in repStats)
                                if (iStat != int.MaxValue)
                                    dataRow.Add(grps[i].StatStr(iStat).Trim());

                            dt.Rows.Add(dataRow.ToArray());
                        }
                    }
                }

                spcPC.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
                spcPC.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);

                // Set up the chart title

                string[] displays = CfgStr.perfchtgraphitems.Split('|');

                // PerfChtGraph values 0, 1 and 2 pick the matching entry of the '|'-separated
                // display names, and any other value picks the fourth, so that string needs at
                // least four parts.
                switch (chartOptions.PerfChtGraph)
                {
                    case 0:
                        defChartTitle += " - " + displays[0];
                        break;
                    case 1:
                        defChartTitle += " - " + displays[1];
                        break;
                    case 2:
                        defChartTitle += " - " + displays[2];
                        break;
                    default:
                        defChartTitle += " - " + displays[3];
                        break;
                }

                // The plotted value's label closes the title. Both parts are appended to the
                // defChartTitle field rather than assigned, so whatever it already held stays in
                // front.
                defChartTitle += " (" + chtFamily.StatLabel(chartOptions.PerfChtValue) + ")";


                // The values returned by the three setChartTitle calls are summed into TopSpace:
                // returns of 10, 8 and 0 would give 18.
                double titleOffset = setChartTitle(spcPC.MainTitle, Labels.Title1, 0, 0, spcPC);
                titleOffset += setChartTitle(spcPC.SubHead, Labels.Title2, 2, 0, spcPC);
                titleOffset += setChartTitle(spcPC.SubHead3, Labels.Title3, 8, 0, spcPC);

                spcPC.TopSpace = titleOffset;

                // The following blocks copy fonts, colors, line styles and labels from
                // chartOptions. They cover axis labels; spec, gate, control and individual limit
                // lines; data markers; data labels; and the box plot outline.
                spcPC.XAxisLabBottom.SetColor(chartOptions.GetChartFontColor(ChartFonts.XAxisLabels));
                spcPC.XAxisLabBottom.SetTextFont(chartOptions.GetChartFont(ChartFonts.XAxisLabels));

                spcPC.XAxisLabTop.SetColor(chartOptions.GetChartFontColor(ChartFonts.XAxisLabels));
                spcPC.XAxisLabTop.SetTextFont(chartOptions.GetChartFont(ChartFonts.XAxisLabels));

                spcPC.SpecLabelColor = chartOptions.GetChartFontColor(ChartFonts.SpecLabels);
                spcPC.SpecLabelFont = chartOptions.GetChartFont(ChartFonts.SpecLabels);
                spcPC.SpecLineAttr.LineWidth = chartOptions.GetLineWidth(Lines.Spec);
                spcPC.SpecLineAttr.LineStyle = chartOptions.GetLineType(Lines.Spec);
                spcPC.SpecLineAttr.PrimaryColor = chartOptions.GetLineColor(Lines.Spec);
                spcPC.LowerSpecLabel = chartOptions.GetLabel(Labels.LSLabel);
                spcPC.UpperSpecLabel = chartOptions.GetLabel(Labels.USLabel);
                spcPC.NominalSpecLabel = chartOptions.GetLabel(Labels.MSLabel);

                spcPC.GateLabelColor = chartOptions.GetChartFontColor(ChartFonts.GateLabels);
                spcPC.GateLabelFont = chartOptions.GetChartFont(ChartFonts.GateLabels);
                spcPC.GateLineAttr.LineWidth = chartOptions.GetLineWidth(Lines.Gate);
                spcPC.GateLineAttr.LineStyle = chartOptions.GetLineType(Lines.Gate);
                spcPC.GateLineAttr.PrimaryColor = chartOptions.GetLineColor(Lines.Gate);

                spcPC.LowerGateLabel = chartOptions.GetLabel(Labels.LGLabel);
                spcPC.UpperGateLabel = chartOptions.GetLabel(Labels.UGLabel);
                spcPC.NominalGateLabel = chartOptions.GetLabel(Labels.MGLabel);

                spcPC.CtrlLabelColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
                spcPC.CtrlLabelFont = chartOptions.GetChartFont(ChartFonts.ControlLabels);
                spcPC.CtrlLineAttr.LineWidth = chartOptions.GetLineWidth(Lines.Control);
                spcPC.CtrlLineAttr.LineStyle = chartOptions.GetLineType(Lines.Control);
                spcPC.CtrlLineAttr.PrimaryColor = chartOptions.GetLineColor(Lines.Control);

                spcPC.LowerCtrlLabel = chartOptions.GetLabel(Labels.LCLabel);
                spcPC.UpperCtrlLabel = chartOptions.GetLabel(Labels.UCLabel);
                spcPC.NominalCtrlLabel = chartOptions.GetLabel(Labels.MCLabel);

                spcPC.IndLabelColor = chartOptions.GetChartFontColor(ChartFonts.IndLimLabels);
                spcPC.IndLabelFont = chartOptions.GetChartFont(ChartFonts.IndLimLabels);
                spcPC.IndLineAttr.LineWidth = chartOptions.GetLineWidth(Lines.IndLim);
                spcPC.IndLineAttr.LineStyle = chartOptions.GetLineType(Lines.IndLim);
                spcPC.IndLineAttr.PrimaryColor = chartOptions.GetLineColor(Lines.IndLim);

                spcPC.LowerIndLabel = chartOptions.GetLabel(Labels.LILabel);
                spcPC.UpperIndLabel = chartOptions.GetLabel(Labels.UILabel);
                spcPC.NominalIndLabel = chartOptions.GetLabel(Labels.MILabel);

                spcPC.ScatterPlotSymbol = chartOptions.GetMarkerType(Markers.Data);
                spcPC.SymbolAttributes.SymbolSize = chartOptions.GetMarkerWidth(Markers.Data);
                spcPC.SymbolAttributes.SetColor(chartOptions.GetMarkerColor(Markers.Data));

                spcPC.PlotLabelTemplate.TextFont = chartOptions.GetChartFont(ChartFonts.DataLabels);
                spcPC.PlotLabelTemplate.SetColor(chartOptions.GetChartFontColor(ChartFonts.DataLabels));

                spcPC.bwPlot.ChartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
                spcPC.bwPlot.ChartObjAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
                spcPC.bwPlot.ChartObjAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);

                if (dgView != null)
                {
                    // Layout stays suspended while the columns are cleared, rebound and one
                    // inserted, and ResumeLayout at the end applies the changes together.
                    dgView.SuspendLayout();

                    dgView.Columns.Clear();

                    // ExtraArray and its color list are replaced on each call and filled in step,
                    // one color per text line, starting with the header line in black.
                    spcPC.ExtraArray = new StringArray();
                    spcPC.ExtraArrayColor = new System.Collections.ArrayList();
                    spcPC.extraArrayFont = chartOptions.GetTableFont(TableFonts.StatTable);
                    string strHead = string.Empty;

                    // With automatic column generation, binding creates one grid column per table
                    // column in the same order. The loops below rely on this when they use one
                    // index for both dgView.Columns and dt.
                    dgView.DataSource = dt.DefaultView;

                    // Set up the header
                    for (int col = 0; col < dgView.Columns.Count; col++)
                    {
                        dgView.Columns[col].HeaderText = dt.Columns[col].ColumnName;

                        // The tab is added before the visibility test, so a hidden column in the
                        // middle leaves an empty field and keeps later fields in place. Visible
                        // columns Group, Mean and Range give Group\tMean\tRange.
                        if (strHead.Length > 0)
                            strHead += "\t";

                        if (dgView.Columns[col].Visible)
                            strHead += dgView.Columns[col].HeaderText;
                    }

                    spcPC.ExtraArray.Add(strHead);
                    spcPC.ExtraArrayColor.Add(System.Drawing.Color.Black);

                    // Add the data
                    foreach (DataRow dr in dt.Rows)
                    {
                        string data = string.Empty;

                        // The loop variable is a column index, and dr[row] reads the table cell at
                        // the same position as grid column row.
                        for (int row = 0; row < dgView.Columns.Count; row++)
                        {
                            if (data.Length > 0)
                                data += "\t";

                            if (dgView.Columns[row].Visible)
                                data += dr[row].ToString();
                        }

                        spcPC.ExtraArray.Add(data);
                        spcPC.ExtraArrayColor.Add(chartOptions.GetTableForeColor(TableFonts.StatTable));
                    }

                    // The hidden column is inserted at position 1 only after the text lines are
                    // built; inserting it earlier would move every grid column after the first
                    // away from its table column. The ColumnCount test keeps Insert off an empty
                    // grid.
                    DataGridViewTextBoxColumn hideCol = new DataGridViewTextBoxColumn();
                    hideCol.Name = "hidden";
                    hideCol.ValueType = typeof(string);
                    hideCol.Visible = false;
                    if (dgView.ColumnCount > 0) dgView.Columns.Insert(1, hideCol);

                    dgView.ResumeLayout();
                    dgView.Refresh();
                }

                // BuildChart runs last, after the population items, limits, styles and table text
                // have been set on spcPC.
                spcPC.BuildChart();
            }
        }

        #endregion


        #region checkPSAC

        /// <summary>
        /// Asks for a statistics report for repType only when none is named, statistics are shown,
        /// a dialog exists and messages are not silenced. A selection is saved with SetPSACName;
        /// cancelling or choosing nothing leaves the name empty and shows no message.
        /// </summary>
        private void checkPSAC(PSACType repType)
        {
            if (chartOptions.GetPSACName(repType).Length == 0 && chartOptions.ShowStats && srd != null && !ChartMsg.SilentMode)
            {
                string needRep = ChartStr.SelectStatList;
                if (srd.ShowDialogOK(parentForm.Text, false))
                {
                    if (srd.Selected() != null)
                        chartOptions.SetPSACName(repType, (srd.Selected()).ToString(), true);
                }
            }
        }

        #endregion
    }
}
