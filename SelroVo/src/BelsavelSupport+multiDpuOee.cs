/*
 * Sets up four kinds of composite chart: a combined control chart across retrievals with a bound
 * data grid, a grid of small per-retrieval control or histogram charts, a DPU, yield or cost chart
 * built from a detail table, and an OEE chart whose plot margins are measured from rendered text.
 * Each init method receives the chart control as an untyped object and casts it to a concrete
 * chart type. It stores the cast control in a field of the class, copies colours, fonts, line
 * styles and labels from chartOptions, reads data from chtFamily, and draws or builds the chart as
 * its final step. initMultiCharts writes several display switches and a limit-flag set back into
 * chartOptions, so those settings remain changed after it returns. calculateMargins is called by
 * initOEE once titles, axes and footer exist, because it measures their text.
 */
namespace SelroVo
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;

    using JalleRio;

    public partial class BelsavelSupport
    {
        /// <summary>
        /// Builds the combined control chart over all retrievals. When empty retrievals are skipped
        /// (by option or on a dynamic desktop), userdts holds only the non-empty tables and rowMap
        /// holds each kept table's original retrieval index. For example, four retrievals where
        /// retrieval 1 is empty give three tables and rowMap [0, 2, 3].
        /// </summary>
        private void initMultCombined(object uc)
        {
            List<DataTable> userdts = new List<DataTable>();
            List<int> rowMap = new List<int>();
            if (chartOptions.SkipNoDataMultCharts || this.chtFamily.DynamicDesktop)
            {
                for (int rnd = 0; rnd < this.chtFamily.RetrievalCount(); rnd++)
                {
                    // Each retrieval is fetched as a combined control chart table, and only tables
                    // with at least one row are kept together with their index.
                    DataTable pTable = this.chtFamily.Data(rnd, ChartType.SpcMultCombinedControlChart);
                    if (pTable.Rows.Count > 0)
                    {
                        userdts.Add(pTable);
                        rowMap.Add(rnd);
                    }
                }
            }
            else
            {
                // Without skipping, every retrieval table is taken, including empty ones, and
                // rowMap stays empty, so list position equals retrieval index.
                userdts = Enumerable.Range(0, this.chtFamily.RetrievalCount()).Select(x => this.chtFamily.Data(x, ChartType.SpcMultCombinedControlChart)).ToList();

            }

            // The cast throws if uc is not an SPCMultCombinedCChart. Init receives the count of
            // kept tables, so it must follow the filtering above.
            spcMCCC = (SPCMultCombinedCChart)uc;
            spcMCCC.Init(userdts.Count, chartOptions.CombinedChart, chartOptions.CombinedMean, chartOptions.CombinedX, chartOptions.CombinedR, chartOptions.SmartLimits);

            spcMCCC.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcMCCC.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);

            setChartTitle(spcMCCC.MainTitle, JalleRio.Labels.Title1, 0.0d, 0, spcMCCC);
            spcMCCC.SubHead.TextString = ChartStr.CombinedControlTitle2;
            spcMCCC.SubHead.SetColor(chartOptions.GetChartFontColor((JalleRio.ChartFonts.Title2)));
            spcMCCC.SubHead.SetTextFont(chartOptions.GetChartFont((JalleRio.ChartFonts.Title2)));
            spcMCCC.OriginalColor = chartOptions.GetLineColor(JalleRio.Lines.Data);
            spcMCCC.ChartColor = chartOptions.GetLineColor(JalleRio.Lines.Data);
            spcMCCC.LineAttribute = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Data), (double)((int)chartOptions.GetLineWidth(JalleRio.Lines.Data)), chartOptions.GetLineType(JalleRio.Lines.Data));
            spcMCCC.LineAttribute.SymbolSize = (int)chartOptions.GetMarkerWidth(JalleRio.Markers.Data);
            spcMCCC.LineMarkerSymbol = chartOptions.GetMarkerType(JalleRio.Markers.Data);
            spcMCCC.AxisAttribute = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Axis), (double)((int)chartOptions.GetLineWidth(JalleRio.Lines.Axis)), chartOptions.GetLineType(JalleRio.Lines.Axis));
            spcMCCC.ChartLineType = chartOptions.GetLineType(JalleRio.Lines.Data);
            spcMCCC.XAxisLabTemplate.SetTextFont(chartOptions.GetChartFont(JalleRio.ChartFonts.XAxisLabels));
            spcMCCC.XAxisLabTemplate.SetColor(chartOptions.GetChartFontColor(JalleRio.ChartFonts.XAxisLabels));
            spcMCCC.YAxisLabTemplate.SetTextFont(chartOptions.GetChartFont(JalleRio.ChartFonts.YAxisLabels));
            spcMCCC.YAxisLabTemplate.SetColor(chartOptions.GetChartFontColor(JalleRio.ChartFonts.YAxisLabels));
            // Grid lines are applied to the X sub-chart and then to the range sub-chart, each with
            // its own X and Y grids.
            DoGridLines(spcMCCC.XGridX, spcMCCC.YGridX);
            DoGridLines(spcMCCC.XGridR, spcMCCC.YGridR);
            // The mean line takes the control-line colour, width, type and control-label font,
            // with the MC label text.
            spcMCCC.MeanLineColor = chartOptions.GetLineColor(JalleRio.Lines.Control);
            spcMCCC.MeanLineWidth = (PlotLineWidth)chartOptions.GetLineWidth(JalleRio.Lines.Control);
            spcMCCC.MeanLineType = chartOptions.GetLineType(JalleRio.Lines.Control);
            spcMCCC.MeanLineFont = chartOptions.GetChartFont(JalleRio.ChartFonts.ControlLabels);
            spcMCCC.MeanLineFontColor = chartOptions.GetChartFontColor(JalleRio.ChartFonts.ControlLabels);
            spcMCCC.MeanLineLabel = chartOptions.GetLabel(JalleRio.Labels.MCLabel);
            // The X-chart limit lines take their style from the line kind that matches the chosen
            // limit type. Any unrecognised type falls back to the mean-line style with the individual
            // limit labels.
            if (chartOptions.CombinedX == (int)utility.Limits.Nominal)
            {
                spcMCCC.LimitLineColorX = chartOptions.GetLineColor(JalleRio.Lines.Control);
                spcMCCC.LimitLineWidthX = (PlotLineWidth)chartOptions.GetLineWidth(JalleRio.Lines.Control);
                spcMCCC.LimitLineTypeX = chartOptions.GetLineType(JalleRio.Lines.Control);
                spcMCCC.LimitLineFontX = chartOptions.GetChartFont(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineFontColorX = chartOptions.GetChartFontColor(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineLabelLX = chartOptions.GetLabel(JalleRio.Labels.LCLabel);
                spcMCCC.LimitLineLabelUX = chartOptions.GetLabel(JalleRio.Labels.UCLabel);
            }
            else if (chartOptions.CombinedX == (int)utility.Limits.SpecLine)
            {
                spcMCCC.LimitLineColorX = chartOptions.GetLineColor(JalleRio.Lines.Spec);
                spcMCCC.LimitLineWidthX = (PlotLineWidth)chartOptions.GetLineWidth(JalleRio.Lines.Spec);
                spcMCCC.LimitLineTypeX = chartOptions.GetLineType(JalleRio.Lines.Spec);
                spcMCCC.LimitLineFontX = chartOptions.GetChartFont(JalleRio.ChartFonts.SpecLabels);
                spcMCCC.LimitLineFontColorX = chartOptions.GetChartFontColor(JalleRio.ChartFonts.SpecLabels);
                spcMCCC.LimitLineLabelLX = chartOptions.GetLabel(JalleRio.Labels.LSLabel);
                spcMCCC.LimitLineLabelUX = chartOptions.GetLabel(JalleRio.Labels.USLabel);
            }
            else if (chartOptions.CombinedX == (int)utility.Limits.CapabilityIndices)
            {
                spcMCCC.LimitLineColorX = chartOptions.GetLineColor(JalleRio.Lines.Control);
                spcMCCC.LimitLineWidthX = (PlotLineWidth)chartOptions.GetLineWidth(JalleRio.Lines.Control);
                spcMCCC.LimitLineTypeX = chartOptions.GetLineType(JalleRio.Lines.Control);
                spcMCCC.LimitLineFontX = chartOptions.GetChartFont(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineFontColorX = chartOptions.GetChartFontColor(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineLabelLX = chartOptions.GetLabel(JalleRio.Labels.LGLabel);
                spcMCCC.LimitLineLabelUX = chartOptions.GetLabel(JalleRio.Labels.UGLabel);
            }
            else
            {
                spcMCCC.LimitLineColorX = chartOptions.GetLineColor(JalleRio.Lines.Control);
                spcMCCC.LimitLineWidthX = (PlotLineWidth)chartOptions.GetLineWidth(JalleRio.Lines.Control);
                spcMCCC.LimitLineTypeX = chartOptions.GetLineType(JalleRio.Lines.Control);
                spcMCCC.LimitLineFontX = chartOptions.GetChartFont(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineFontColorX = chartOptions.GetChartFontColor(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineLabelLX = chartOptions.GetLabel(JalleRio.Labels.LILabel);
                spcMCCC.LimitLineLabelUX = chartOptions.GetLabel(JalleRio.Labels.UILabel);
            }
            // The range chart distinguishes only Nominal, which uses the spec-line style and
            // control-limit labels, from everything else.
            if (chartOptions.CombinedR == (int)utility.Limits.Nominal)
            {
                spcMCCC.LimitLineColorR = chartOptions.GetLineColor(JalleRio.Lines.Spec);
                spcMCCC.LimitLineWidthR = (PlotLineWidth)chartOptions.GetLineWidth(JalleRio.Lines.Spec);
                spcMCCC.LimitLineTypeR = chartOptions.GetLineType(JalleRio.Lines.Spec);
                spcMCCC.LimitLineFontR = chartOptions.GetChartFont(JalleRio.ChartFonts.SpecLabels);
                spcMCCC.LimitLineFontColorR = chartOptions.GetChartFontColor(JalleRio.ChartFonts.SpecLabels);
                spcMCCC.LimitLineLabelLR = chartOptions.GetLabel(JalleRio.Labels.LCLabel);
                spcMCCC.LimitLineLabelUR = chartOptions.GetLabel(JalleRio.Labels.UCLabel);
            }
            else
            {
                spcMCCC.LimitLineColorR = chartOptions.GetLineColor(JalleRio.Lines.Control);
                spcMCCC.LimitLineWidthR = (PlotLineWidth)chartOptions.GetLineWidth(JalleRio.Lines.Control);
                spcMCCC.LimitLineTypeR = chartOptions.GetLineType(JalleRio.Lines.Control);
                spcMCCC.LimitLineFontR = chartOptions.GetChartFont(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineFontColorR = chartOptions.GetChartFontColor(JalleRio.ChartFonts.ControlLabels);
                spcMCCC.LimitLineLabelLR = chartOptions.GetLabel(JalleRio.Labels.LGLabel);
                spcMCCC.LimitLineLabelUR = chartOptions.GetLabel(JalleRio.Labels.UGLabel);
            }

            // set up populate the table
            HSLColor.CurrentList(cfg);
            DataTable table = new DataTable();

            // InitCombinedControlTable fills table through the ref parameter and returns a
            // separate columns table. Both are handed to Draw at the end, so the grid and the
            // chart show the same rows.
            MultDataTable multTable = new MultDataTable(ado, cfg, chartOptions, chtFamily);
            DataTable columns = multTable.InitCombinedControlTable(spcMCCC, ref table, userdts, rowMap);
            // Layout is suspended while the old columns are cleared and the new table is bound,
            // then resumed once, so the grid is laid out a single time after rebinding.
            dgView.SuspendLayout();
            dgView.Columns.Clear();
            dgView.DataSource = table;
            // Captions are read by table column index and applied to grid columns by the same
            // index, which relies on the grid having generated its columns in table order. A
            // column with an empty caption is hidden. Any other caption becomes the header text.
            if (dgView.ColumnCount > 0)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    if (table.Columns[i].Caption.Length == 0)
                    {
                        dgView.Columns[i].Visible = false;
                    }
                    else
                    {
                        dgView.Columns[i].HeaderText = table.Columns[i].Caption;
                    }
                }
            }
            dgView.ResumeLayout();
            dgView.Refresh();
            // Drawing happens after the grid is bound and refreshed.
            spcMCCC.Draw(columns, table);
        }

        /// <summary>
        /// Fills a grid of small charts, one per qualifying retrieval. The first loop counts charts
        /// with the same skip rule used by the drawing loop, so the count passed to Init matches
        /// the number of charts drawn.
        /// </summary>
        private void initMultiCharts(object uc)
        {
            int numCharts = 0;
            for (int rnd = 0; rnd < this.chtFamily.RetrievalCount(); rnd++)
            {
                if ((chartOptions.SkipNoDataMultCharts || this.chtFamily.DynamicDesktop) && this.chtFamily.Data(rnd, chtEnum).Rows.Count == 0)
                {
                    continue;
                }
                numCharts++;
            }

            // The count is capped at 70. For example, 85 qualifying retrievals show a message
            // containing 85 and 70, and only the first 70 qualifying retrievals are drawn because
            // the later loop stops when count reaches numCharts.
            int maxCharts = 70;
            if (numCharts > maxCharts)
            {
                ChartMsg.Show(HSIStrings.GetResourceString(ChartStr.MaxMultCharts, numCharts.ToString(), maxCharts.ToString()));
                numCharts = maxCharts;
            }
            // These options are written into the shared chartOptions for the small charts: no
            // individual data, scrolling, data table or bar chart, and labels on every point with
            // no angle. They are not restored afterwards.
            chartOptions.ControlDrawIndData = false;
            chartOptions.ControlScrollData = false;
            chartOptions.ControlShowDataTable = false;
            chartOptions.ControlDrawBarChart = false;
            chartOptions.XLabel = 0;
            chartOptions.LabelFrequency = 1;
            chartOptions.LabelAngle = 0;
            // The limit flags are read from the slot matching the chart kind and written back to
            // that same slot after trimming.
            int tChart = 0;
            // MultChart 3 draws histograms and reads the histogram limits. Values above 3
            // read the moving average limits, and anything lower reads the X limits.
            if (chartOptions.MultChart == 3)
            {
                tChart = (int)chartOptions.GetLimits(JalleRio.Limits.HistoLim);
            }
            else if (chartOptions.MultChart > 3)
            {
                tChart = (int)chartOptions.GetLimits(JalleRio.Limits.MALimX);
            }
            else
            {
                tChart = (int)chartOptions.GetLimits(JalleRio.Limits.CtrlLimX);
            }
            // The flags form four pairs of bits: (1,2), (4,8), (16,32) and (64,128). sum counts
            // the pairs that have any bit set. The third and fourth pairs are cleared whenever sum
            // passes 2, so at most two pairs stay displayed.
            int sum = 0;
            if (HSIMath.BitIsSet(tChart, 1) || HSIMath.BitIsSet(tChart, 2))
            {
                sum++;
            }
            if (HSIMath.BitIsSet(tChart, 4) || HSIMath.BitIsSet(tChart, 8))
            {
                sum++;
            }
            // Example: tChart = 1|4|16|64 = 85. The first two pairs give sum 2. The third pair
            // makes sum 3 and 16 is removed, giving 69. The fourth pair makes sum 4 and 64 is
            // removed, giving 5. sum is never lowered after a pair is cleared, so once the third
            // pair has been dropped, a set fourth pair is dropped too.
            if (HSIMath.BitIsSet(tChart, 16) || HSIMath.BitIsSet(tChart, 32))
            {
                sum++;
                if (sum > 2)
                {
                    if (HSIMath.BitIsSet(tChart, 16))
                    {
                        // Each bit is subtracted only after BitIsSet has confirmed it, so the
                        // subtraction removes just that bit.
                        tChart -= 0x10;
                    }
                    if (HSIMath.BitIsSet(tChart, 32))
                    {
                        tChart -= 0x20;
                    }
                }
            }
            if (HSIMath.BitIsSet(tChart, 64) || HSIMath.BitIsSet(tChart, 128))
            {
                sum++;
                if (sum > 2)
                {
                    if (HSIMath.BitIsSet(tChart, 64))
                    {
                        tChart -= 0x40;
                    }
                    if (HSIMath.BitIsSet(tChart, 128))
                    {
                        tChart -= 0x80;
                    }
                }
            }
            if (chartOptions.MultChart == 3)
            {
                chartOptions.SetLimits(JalleRio.Limits.HistoLim, (JalleRio.LimitsToDisplay)tChart);
            }
            else if (chartOptions.MultChart > 3)
            {
                chartOptions.SetLimits(JalleRio.Limits.MALimX, (JalleRio.LimitsToDisplay)tChart);
            }
            else
            {
                chartOptions.SetLimits(JalleRio.Limits.CtrlLimX, (JalleRio.LimitsToDisplay)tChart);
            }
            // The cast throws if uc is not an SPCMultiControlChart. Init takes the capped chart
            // count and the chart kind.
            spcMCC = (SPCMultiControlChart)uc;
            spcMCC.Init(numCharts, chartOptions.MultChart, chartOptions.SmartLimits);

            // SmartLabels is indexed by retrieval index rnd, while count is the slot in the chart
            // grid. The two differ whenever retrievals are skipped.
            string[] strings = this.chtFamily.SmartLabels();
            int count = 0;
            for (int rnd = 0; rnd < this.chtFamily.RetrievalCount() && count < numCharts; rnd++)
            {
                if ((chartOptions.SkipNoDataMultCharts || this.chtFamily.DynamicDesktop) &&
                    this.chtFamily.Data(rnd, chtEnum).Rows.Count == 0)
                {
                    continue;
                }
                // Chart kind 3 draws a frequency histogram and all other kinds draw a batch
                // variable control chart. Each chart takes spcMCC's parent, is initialised with
                // rnd for its data and count for its slot, and is then drawn into slot count.
                if (chartOptions.MultChart == 3)
                {
                    FrequencyHistogramChart chart = new FrequencyHistogramChart();
                    chart.Parent = spcMCC.Parent;
                    initSPCHisto(chart, rnd, count);
                    chart.ResetOnDraw = false;
                    // The smart label becomes the second heading unless it is empty or equal to
                    // the first heading. In that case the standard description is used, and it may
                    // itself be empty.
                    if (strings[rnd] == chart.MultiHead1.TextString || strings[rnd] == string.Empty)
                    {
                        chart.MultiHead2.TextString = this.getStdDesc(rnd);
                    }
                    else
                    {
                        chart.MultiHead2.TextString = strings[rnd];
                    }
                    spcMCC.DrawChart(count, chart);
                }
                else
                {
                    SPCBatchVariableControlChart chart = new SPCBatchVariableControlChart();
                    chart.Parent = spcMCC.Parent;
                    initSPCControl(chart, false, rnd, count);
                    chart.ResetOnDraw = false;
                    if (strings[rnd] == chart.MultiHead1.TextString || strings[rnd] == string.Empty)
                    {
                        chart.MultiHead2.TextString = this.getStdDesc(rnd);
                    }
                    else
                    {
                        chart.MultiHead2.TextString = strings[rnd];
                    }
                    spcMCC.DrawChart(count, chart);
                }
                // Whatever spcH or spcCC refers to after a chart is drawn is hidden and released,
                // so the next iteration starts with both fields null.
                if (this.spcH != null)
                {
                    this.spcH.Visible = false;
                    this.spcH = null;
                }
                if (this.spcCC != null)
                {
                    this.spcCC.Visible = false;
                    this.spcCC = null;
                }
                count++;
            }
            // After all charts are drawn, the child controls are removed, slPSAC and statsList are
            // set to null, and the control is invalidated so it repaints.
            spcMCC.Controls.Clear();
            spcMCC.slPSAC = null;
            this.statsList = null;
            spcMCC.Invalidate();
        }

        /// <summary>
        /// Returns the standard description statistic for a retrieval, turning the CfgStr.notset
        /// marker into an empty string so callers can test for emptiness.
        /// </summary>
        private string getStdDesc(int index)
        {
            string str = this.chtFamily.StatStr(index, VStatItem.Std_DESCRIPT);
            if (str == CfgStr.notset)
            {
                str = "";
            }
            return str;
        }

        /// <summary>
        /// Builds a DPU, yield or cost chart from the DPU detail table of retrieval 0. The number
        /// of distinct groups sets the point count (count + 2 passed to InitDMSDPUChart). Curve and
        /// limits are computed only when groups exist, then the data is set, the Y range is
        /// autoscaled, axes and limit labels are configured, and the chart is rebuilt.
        /// </summary>
        private void initDPU(object uc)
        {
            checkPSAC(PSACType.DPU);
            initStatsList(statsList, false, false);
            int primeChartTypeId = dranerelChartType(chtEnum);
            spcCC = (SPCChartBase)uc;
            bool faded = false;
            this.secondaryChart = false;
            spcCC.ChartType = chtEnum;

            string grpCol = DDetailColumn.Group.ToString();
            string grp2Col = DDetailColumn.Group2.ToString();

            // GetSubTitle updates secondaryChart and primaryChart through their ref parameters.
            // secondaryChart has just been reset to false.
            string subTitleString = this.GetSubTitle(ref this.secondaryChart, ref this.primaryChart);

            DataTable dt = this.chtFamily.Data(0, ChartType.DmsDPUDetail);

            // The DPU grouping is read as "group|group2". The first part must convert to an integer or
            // Convert.ToInt32 throws. The second part is optional, and tenX stays -1 when it is
            // absent or does not parse.
            string[] opLimitType_tenX = this.chtFamily.StatValue(DStatItem.Retr_DPUGroup).ToString().Split('|');
            int tenX = -1;
            int wbo = Convert.ToInt32(opLimitType_tenX[0]);
            if (opLimitType_tenX.Length > 1)
            {
                if (!int.TryParse(opLimitType_tenX[1], out tenX))
                {
                    tenX = -1;
                }
            }
            // uniqueops holds the distinct Group values in first-seen order, and count is how many
            // there are. Rows whose Group is null together count as one distinct value.
            List<string> uniqueops = dt.AsEnumerable().Select(x => x.Field<string>(grpCol)).Distinct().ToList<string>();
            int count = uniqueops.Count;
            // The loop finds the group with the most rows. minInspsPerOp ends as that row count,
            // and the Group2 values of that group become DPULineNames. Because the test is >=, a
            // later group with an equal count replaces the names. Example: A with 3 rows, B with 5
            // and C with 5 gives minInspsPerOp 5 and names from C. With an empty table, count is
            // 0, minInspsPerOp stays 1 and DPULineNames is not set.
            int minInspsPerOp = 1;
            foreach (string unique in uniqueops)
            {
                // Each group re-scans the whole table and Count() enumerates the matches, so the
                // work grows with groups times rows.
                var row = dt.AsEnumerable().Where(x => x.Field<string>(grpCol) == unique);
                if (row.Count() >= minInspsPerOp)
                {
                    minInspsPerOp = row.Count();
                    spcCC.primaryChart.DPULineNames = row.Select(y => y.Field<string>(grp2Col)).ToList();
                    // When either grouping exceeds 1000, the first group that reaches the
                    // current maximum is taken and the scan stops. In that case minInspsPerOp may
                    // be smaller than the true maximum.
                    if (wbo > 1000 || tenX > 1000)
                    {
                        break;
                    }
                }
            }

            // A base-10 log scale disables the secondary Y axis, and a linear scale enables it.
            if (chartOptions.LogDPUAxis)
            {
                spcCC.YScaleMode = (int)YScaleType.ScaleLogBase10;
                spcCC.PrimaryChart.YAxis2.SetChartObjEnable((int)ObjEnable.eFalse);
            }
            else
            {
                spcCC.YScaleMode = (int)YScaleType.ScaleLinear;
                spcCC.PrimaryChart.YAxis2.SetChartObjEnable((int)ObjEnable.eTrue);
            }
            ((DMSDPUChart)spcCC).InitDMSDPUChart(primeChartTypeId, (count + 2), 1, (count + 2), 1.0d);
            spcCC.UseNoTable(true, false, false, chartOptions.GetLabel(JalleRio.Labels.Title1));
            DoTitles(spcCC, faded, 0, false);
            // The plot starts 12% in from the left. A later step can move the start for Nominal
            // smart limits.
            spcCC.graphStartPosX = .12;
            spcCC.PrimaryChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcCC.PrimaryChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
            spcCC.EnableScrollBar = true;

            DoubleArray workArray = new DoubleArray();
            object XAxis = null;
            object YLowerDPU = null;
            object YUpperDPU = null;
            // The ten-X curve and DPU limits are computed only when there is at least one group.
            // Otherwise XAxis and both limit objects stay null and are passed to SetDataDPU as
            // null.
            if (count > 0)
            {
                DoTenXCurve(spcCC, workArray, count, wbo);
                DoLimitsDPU(out XAxis, out YLowerDPU, out YUpperDPU);
            }
            setDataLineAttributes(spcCC, false);
            DoGridLines(spcCC.PrimaryChart.XGrid, spcCC.PrimaryChart.YGrid);
            spcCC.ThreeD = chartOptions.Bar3D;
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.ShowDatapointValue = false;
            // DPU and yield charts use the DPUBar option for bar mode, and cost charts use
            // DPUCostBar. Both use DPUDisplayValues for point values. Other chart types keep line
            // plots with point values off, as set just above.
            if (chtEnum == ChartType.DmsDPUChart ||
                chtEnum == ChartType.DmsMultDPUChart ||
                chtEnum == ChartType.DmsYieldChart ||
                chtEnum == ChartType.DmsMultYieldChart)
            {
                if (chartOptions.DPUBar)
                {
                    spcCC.PrimaryChart.ProcessVariableData.SPCPlotObj.plotType = (int)plotType.BarPlot;
                }
                spcCC.PrimaryChart.ProcessVariableData.BarPlot.ShowDatapointValue = chartOptions.DPUDisplayValues;
            }
            if (chtEnum == ChartType.DmsCostChart || chtEnum == ChartType.DmsMultCostChart)// DPU COST FORMAT
            {
                if (chartOptions.DPUCostBar)
                {
                    spcCC.PrimaryChart.ProcessVariableData.SPCPlotObj.plotType = (int)plotType.BarPlot;
                }
                spcCC.PrimaryChart.ProcessVariableData.BarPlot.ShowDatapointValue = chartOptions.DPUDisplayValues;
            }
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.LabelTemplateNumericFormat = (int)ChartObj.NumberFormats.StandardNotation;
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.PlotLabelTemplate.SetTextFont(chartOptions.GetChartFont(JalleRio.ChartFonts.DataLabels));
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.PlotLabelTemplate.SetColor(chartOptions.GetChartFontColor(JalleRio.ChartFonts.DataLabels));
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.LineWidth = 1.0f;
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.LineStyle = DashStyle.Solid;
            spcCC.PrimaryChart.ProcessVariableData.BarPlot.PlotLabelTemplate.XJust = (int)TextObj.eXJustType.XJUST_LEFT;
            // The plot type and value display are read after they have been chosen above. The last
            // argument is true only when there are fewer than 35 groups.
            DoDPULines(spcCC.PrimaryChart.ProcessVariableData.SPCPlotObj.plotType == (int)plotType.BarPlot, spcCC.PrimaryChart.ProcessVariableData.BarPlot.ShowDatapointValue, chartOptions.ShowMarkers, (count < 35));
            // SetDataDPU receives the group count and the largest per-group row count found
            // earlier, plus the limit objects, which are null when there are no groups.
            SetDataDPU(spcCC, dt, workArray, XAxis, YLowerDPU, YUpperDPU, count, minInspsPerOp);

            // Autoscaling runs after the data is set so the Y range covers the loaded values.
            spcCC.AutoScalePrimaryChartYRange();
            DoAxesDPU();
            // Nominal smart limits set the plot to span 2% to 98% of the width.
            if (chartOptions.SmartLimits == (int)utility.Limits.Nominal)
            {
                spcCC.GraphStartPosX = 0.02;
                spcCC.GraphStopPosX = 0.98;
            }
            // Yield charts and percent Y labels show the warning limits and lower
            // control limit as percentages with 2 decimals. Otherwise the warning limits are
            // labelled with 0 decimals.
            if (chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart || chartOptions.YAxisLabel == (int)utility.Labels.Percent)
            {
                // The lower control limit gets percent formatting only in this branch. The else
                // branch changes decimals only for the warning limits and leaves the lower control
                // limit as it is.
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plLowerWarning).doPercent = true;
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plUpperWarning).doPercent = true;
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plLowerControl).doPercent = true;
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plLowerWarning).LabelDecs = 2;
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plUpperWarning).LabelDecs = 2;
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plLowerControl).LabelDecs = 2;
            }
            else
            {
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plLowerWarning).LabelDecs = 0;
                spcCC.PrimaryChart.GetControlLimitData((int)SPCConstants.tLimits.plUpperWarning).LabelDecs = 0;
            }
            // The chart type is assigned again just before RebuildChartUsingCurrentData, which
            // rebuilds from the data already loaded.
            spcCC.ChartData.addBlank = 1;
            spcCC.ChartType = chtEnum;
            spcCC.RebuildChartUsingCurrentData();
        }

        /// <summary>
        /// Builds the OEE chart from the OEE detail table of retrieval 0. It sets data and levels,
        /// scale, titles, axes, line styles, grid, footer and margins in that order, then colours,
        /// and calls BuildChart last.
        /// </summary>
        private void initOEE(object uc)
        {
            checkPSAC(PSACType.OEE);
            initStatsList(statsList, false, false);
            spcOEE = (OEEChart)uc;
            spcOEE.ChtType = chtEnum;
            spcOEE.IsThreeD = chartOptions.Bar3D;
            spcOEE.IsBarPlot = chartOptions.OEEDispBars;
            spcOEE.ShowDataLabels = chartOptions.OEEDispVals;
            // numDecs is filled through its ref parameter from the retrieval's decimal count and
            // later sets the tooltip decimal places.
            chtFamily.IsStatInt(0, DStatItem.Retr_NumDec, ref numDecs);
            DataTable dt = chtFamily.Data(0, ChartType.DmsOEEDetail);

            // In the order SetDataOEE puts the measures: availability, quality, performance, OEE.
            List<String> lnNames = new List<string>() {
                                    chtFamily.StatLabel(DStatItem.Availability),
                                    chtFamily.StatLabel(DStatItem.Quality),
                                    chtFamily.StatLabel(DStatItem.Performance),
                                    chtFamily.StatLabel(DStatItem.OEE)
            };
            spcOEE.OeeNames = lnNames;
            double limitAccptLevel = 0.0d;
            double limitGoalLevel = 0.0d;
            // The accept and goal levels for this chart type are computed first and then passed to
            // SetDataOEE with the detail table.
            setAcceptAndGoal(out limitAccptLevel, out limitGoalLevel, chtEnum);
            SetDataOEE(spcOEE, dt, limitAccptLevel, limitGoalLevel);
            spcOEE.GraphBackground.EnableBorder = true;
            spcOEE.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcOEE.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
            // When the lower or upper scale value passes IsSentinel, it is used as a plain number.
            // Any other value goes through OEEScale.
            if (HSIMath.IsSentinel(chartOptions.OEEScaleLower))
            {
                spcOEE.ScaleLow = (double) chartOptions.OEEScaleLower;
            }
            else
            {
                spcOEE.ScaleLow = OEEScale(chartOptions.OEEScaleLower);
            }
            if (HSIMath.IsSentinel(chartOptions.OEEScaleUpper))
            {
                spcOEE.ScaleHigh = (double) chartOptions.OEEScaleUpper;
            }
            else
            {
                spcOEE.ScaleHigh = OEEScale(chartOptions.OEEScaleUpper);
            }
            // DoOEETitles returns the top margin that calculateMargins uses as the graph's Y
            // position. calculateMargins runs after axes, line attributes and footer are set
            // because it measures their text.
            double titlemargins = DoOEETitles();
            DoAxesOEE(dt);
            setDataLineAttributesOEE(chtEnum);
            DoGridLines(spcOEE.XGrid, spcOEE.YGrid);
            DoOEEFooter(chtFamily);
            calculateMargins(titlemargins, dt);

            spcOEE.Datatooltip.XValueTemplate.SetDecimalPos(numDecs);
            spcOEE.Datatooltip.YValueTemplate.SetDecimalPos(numDecs);
            spcOEE.LegendFont = chartOptions.GetChartFont(JalleRio.ChartFonts.AddText);
            spcOEE.LegendColor = chartOptions.GetChartFontColor(JalleRio.ChartFonts.AddText);
            spcOEE.DataLabelColor = chartOptions.GetChartFontColor(JalleRio.ChartFonts.DataLabels);
            spcOEE.DataLabelFont = chartOptions.GetChartFont(JalleRio.ChartFonts.DataLabels);
            // The pre-chart object list is cleared on every call. Colour option 1 then adds colour
            // bands through DoColorBandsOEE.
            spcOEE.preChartObjectsArrayList.Clear();
            if (chartOptions.OEEColorOptions == 1)
            {
                DoColorBandsOEE();
            }
            spcOEE.BarHatchStyle = chartOptions.DataPattern;
            // Colour option 2 colours bars with the above, below and between colours. Every other
            // option turns bar colouring off, so option 1 gives bands only.
            if (chartOptions.OEEColorOptions == 2)
            {
                spcOEE.DoColorBars = true;
                spcOEE.ColorAbove = chartOptions.OEEColorAbove;
                spcOEE.ColorBelow = chartOptions.OEEColorBelow;
                spcOEE.ColorBetween = chartOptions.OEEColorBetween;
            }
            else
            {
                spcOEE.DoColorBars = false;
            }
            spcOEE.BuildChart();
        }

        /// <summary>
        /// Places the plot inside the OEE control as fractions of its preferred size. Top = title
        /// margin. Height = 1 − top − X label band − X title − footer − 0.01. Left = Y title width
        /// + 1.5 × sample label width. Width = 1 − left − 0.8 × (1.5 × the wider of the goal and
        /// accept labels) − 0.01.
        /// </summary>
        private void calculateMargins(double titlemargins, DataTable dt)
        {
            spcOEE.GraphBorder.Y = titlemargins;

            //calc bottom margin
            double bheight = 0.0;
            // With up to 12 rows, labels stay horizontal and the label band is twice the tallest
            // label height, turned into a fraction by getPercentHeight with the preferred height.
            if (dt.Rows.Count <= 12)
            {
                spcOEE.XAxisLabelRotation = 0;
                spcOEE.XAxisLabels.SetOverlapLabelMode(2);
                //what is the height of the xaxislabel
                spcOEE.XAxisLabels.ChartObjScale.SetCurrentFont(spcOEE.XAxisLabels.TextFont);
                bheight = spcOEE.XAxisLabels.GetTextMaxSizeY(spcOEE.CreateGraphics(),0);
                bheight *= 2;
                bheight = getPercentHeight(bheight, spcOEE.PreferredSize.Height);
            }
            else
            {
                // With more than 12 rows, labels are turned to 270 degrees and the longest Group
                // string is found. Row 0 exists here because there are more than 12 rows.
                spcOEE.XAxisLabelRotation = 270;
                string label = dt.Rows[0][(DDetailColumn.Group).ToString()].ToString();
                for (int i = 1; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i][(DDetailColumn.Group).ToString()].ToString().Length > label.Length)
                    {
                        label = dt.Rows[i][(DDetailColumn.Group).ToString()].ToString();
                    }
                }
                // The longest label is measured as a 90-degree StringLabel. Its width plus 15
                // pushes the X axis title below the rotated labels.
                StringLabel lable = new StringLabel(spcOEE.CoordinateSystem, spcOEE.XAxisLabels.TextFont, label, 0.0, 0.0, (int)ChartObj.Rotation90);

                lable.ChartObjScale.SetCurrentFont(spcOEE.XAxisLabels.TextFont);

                double xWidth = lable.GetTextSizeX(spcOEE.CreateGraphics(), 0);
                xWidth += 15;
                spcOEE.XAxisTitle.TextNudge = new Point2D(0.0, xWidth);
                spcOEE.XAxisTitle.SetYJust((int)TextObj.YJUST_BOTTOM);
                // The nudge is turned into a fraction of the height and 0.04 is added. Example:
                // 200 + 15 = 215 on a 600-high control gives 0.358, so bheight is 0.398.
                xWidth /= spcOEE.PreferredSize.Height;
                bheight = .04 + xWidth;
                // Up to 55 rows allow every label to be drawn. More rows allow only some labels.
                if (dt.Rows.Count <= 55)
                {
                    spcOEE.XAxisLabels.SetOverlapLabelMode(((int)StringLabel.eOverlapModeType.ALLOW_ALL_STRINGS));
                }
                else
                {
                    spcOEE.XAxisLabels.SetOverlapLabelMode(((int)StringLabel.eOverlapModeType.ALLOW_SOME_STRINGS));
                }
            }
            double ytitleHeight = 0;
            spcOEE.XAxisTitle.ChartObjScale.SetCurrentFont(spcOEE.XAxisTitle.TextFont);
            ytitleHeight = spcOEE.XAxisTitle.GetTextMaxSizeY(spcOEE.CreateGraphics(),0);
            ytitleHeight = getPercentHeight(ytitleHeight, spcOEE.PreferredSize.Height);

            double footerWidth = 0.0;
            spcOEE.Footer.ChartObjScale.SetCurrentFont(spcOEE.Footer.TextFont);
            footerWidth = spcOEE.Footer.GetTextMaxSizeY(spcOEE.CreateGraphics(),0);
            footerWidth = getPercentHeight(footerWidth, spcOEE.PreferredSize.Height);
            // Example: top 0.10, labels 0.05, title 0.03, footer 0.03 gives a height of 1 − 0.10 −
            // 0.05 − 0.03 − 0.03 − 0.01 = 0.78.
            spcOEE.GraphBorder.Height = 1 - spcOEE.GraphBorder.Y - bheight - ytitleHeight - footerWidth - .01;
            //write for y Axis labels and title
            double yAxisWidth = 0.0;
            spcOEE.YAxisLeftTitle.ChartObjScale.SetCurrentFont(spcOEE.YAxisLeftTitle.TextFont);
            yAxisWidth = spcOEE.YAxisLeftTitle.GetTextSizeY(spcOEE.CreateGraphics(), 0);
            yAxisWidth = getPercentWidth(yAxisWidth, spcOEE.PreferredSize.Width);
            double leftAxisWidth = 0.0;
            spcOEE.YAxisLeftLabels.ChartObjScale.SetCurrentFont(spcOEE.YAxisLeftLabels.TextFont);
            // The fixed sample "00.00%" is written into the label template and measured, so the
            // left margin does not depend on the actual axis values.
            spcOEE.YAxisLeftLabels.TextString = "00.00%";
            leftAxisWidth = spcOEE.YAxisLeftLabels.GetTextSizeX(spcOEE.CreateGraphics(),0);

            leftAxisWidth = getPercentWidth(leftAxisWidth, spcOEE.PreferredSize.Width);
            // The measured label fraction is enlarged by half to leave room beside the axis
            // labels.
            leftAxisWidth *= 1.5;

            spcOEE.GraphBorder.X = yAxisWidth + leftAxisWidth;

            //right one now
            double tempWidth = 0.0;
            spcOEE.GoalLabel.ChartObjScale.SetCurrentFont(spcOEE.GoalLabel.TextFont);
            spcOEE.AcceptLabel.ChartObjScale.SetCurrentFont(spcOEE.AcceptLabel.TextFont);
            // The right margin is sized from whichever of the goal and accept labels is wider,
            // then enlarged by half.
            tempWidth = Math.Max(spcOEE.GoalLabel.GetTextSizeX(spcOEE.CreateGraphics(),0), spcOEE.AcceptLabel.GetTextSizeX(spcOEE.CreateGraphics(),0));
            tempWidth = getPercentWidth(tempWidth, spcOEE.PreferredSize.Width);
            tempWidth *= 1.5;

            // Four fifths of the enlarged width is taken, which equals 1.2 × the label width.
            // Example: a 0.05 label gives 0.075 and then 0.06, and with left 0.10 the width is 1 −
            // 0.10 − 0.06 − 0.01 = 0.83.
            spcOEE.GraphBorder.Width = 1 - spcOEE.GraphBorder.X - ((tempWidth*4)/5) - .01;

        }
    }
}
