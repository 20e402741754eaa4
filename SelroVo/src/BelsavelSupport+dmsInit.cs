/*
 * Configures the chart controls for one chart family: a Pareto bar chart built from defect detail
 * rows, an X/Y scatter plot, and an attribute control chart with gate limits, annotations and an
 * optional improvement-goal curve. Each init method casts the supplied control to its chart type
 * and stores it in a shared field (spcP, spcSP or spcCC). It then applies titles, colours, grid
 * lines, axes and axis titles from chartOptions, reads statistics and a DataTable from chtFamily,
 * and calls BuildChart or RebuildChartUsingCurrentData last, once every property is set. The
 * numDecs field, set during control chart setup, feeds the decimal places of every limit created
 * afterwards.
 */
using JalleRio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        /// <summary>
        /// Fills a ParetoChart from the detail table: picks a bar column and a value column by
        /// chart type, adds one category per row up to MaxCats, and can merge the remaining rows
        /// into a final bar.
        /// </summary>
        private void initDMSPareto(object uc)
        {
            checkPSAC(PSACType.Pareto);
            initStatsList(statsList, false, false);

            int chart_type = dranerelChartType(chtEnum);
            spcP = (ParetoChart)uc;
            spcP.ChartType = chtEnum;

            //  Titles stuff
            string subhead = GetSubTitle(ref secondaryChart, ref primaryChart);
            // setChartTitle returns the vertical space each title takes, and the three title
            // offsets are 0, 2 and 8; the summed margin pushes the graph's top border down below
            // all three titles.
            double titleMargin = setChartTitle(spcP.MainTitle, Labels.Title1, 0, 0, spcP);
            titleMargin += setChartTitle(spcP.SubHead, Labels.Title2, 2, 0, spcP);
            titleMargin += setChartTitle(spcP.SubHead3, Labels.Title3, 8, 0, spcP);

            spcP.Footer.ChartObjEnable = 0;

            // reset graph border accordingly
            spcP.DefaultGraphBorder.SetY1(.1 + titleMargin);

            //  Bar orientation
            if (chartOptions.ParetoBarOrientation == 1)
                spcP.BarOrient = 1;
            else
                spcP.BarOrient = 0;

            //  Color stuff
            spcP.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcP.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);

            //  set grid line appearance
            DoGridLines(spcP.XGrid, spcP.YGrid);

            // set pareto line dashing
            DoParetoLines(spcP);

            //  Set axes 
            DoAxes(spcP.HxAxisLabCounts, spcP.HyAxisLab, spcP.HxAxisCounts, spcP.HyAxis);
            // Both the horizontal and vertical axis sets get the same treatment whatever BarOrient
            // is set to, so switching orientation later finds styled axes either way.
            DoAxes(spcP.HxAxisLabCumulative, spcP.HyAxisLab, spcP.HxAxisCumulative, spcP.HyAxis);
            DoAxes(spcP.VxAxisLab, spcP.VyAxisLabCounts, spcP.VxAxis, spcP.VyAxisCount);
            DoAxes(spcP.VxAxisLab, spcP.VyAxisLabCumulative, spcP.VxAxis, spcP.VyAxisCumulative);

            //  Deal with axis titles
            setAxisTitleAttributes(spcP.HxAxisTitleCounts);
            setAxisTitleAttributes(spcP.HxAxisTitleCumulative);
            setAxisTitleAttributes(spcP.VyAxisTitleCounts);
            setAxisTitleAttributes(spcP.VyAxisTitleCumulative);
            // The counts title is the Pareto sort statistic followed by the count label; the cost
            // and sigma cases below set AxisTitleCounts to a different suffix.
            spcP.VyAxisTitleCounts.TextString = chtFamily.StatStr(0, DStatItem.Retr_ParetoSort) + " " + ChartStr.Count;
            spcP.HxAxisTitleCounts.TextString = spcP.VyAxisTitleCounts.TextString;

            string statStr = chtFamily.StatStr(0, DStatItem.DrillDown);
            // When a drill-down statistic exists, its "|" separated parts become the cumulative
            // axis title joined by "; "; otherwise the title is the cumulative-percent label.
            bool yellow = statStr != JalleRio.Properties.Resources.None;
            if (!yellow)
                spcP.VyAxisTitleCumulative.TextString = ChartStr.CumulativePercent;
            else
            {
                statStr = statStr.Replace("|", "; ");
                spcP.VyAxisTitleCumulative.TextString = statStr;
            }

            spcP.HxAxisTitleCumulative.TextString = spcP.VyAxisTitleCumulative.TextString;

            ////  Deal with bar labels
            spcP.BarPlot.BarDatapointLabelPosition = 6;

            ////  Do labels; handle number of decimal places
            spcP.BarPlot.LabelTemplateDecimalPos = 2;
            int num_decs = 0;
            // IsStatInt leaves the ref value at 0 when the statistic is missing, so both decimal
            // counts default to whole numbers.
            chtFamily.IsStatInt(0, DStatItem.Retr_NumDec, ref num_decs);
            int cost_num_decs = 0;
            chtFamily.IsStatInt(0, DStatItem.Retr_CostNumDec, ref cost_num_decs);
            string col = DDetailColumn.SUMDEFECTS.ToString();
            string col_val = DDetailColumn.PctOfAllDefects.ToString();
            string col_label = DDetailColumn.Category.ToString();

            // value_decs formats the bar total shown in labels, and number_decs formats the
            // per-bar value; with num_decs 2, number_decs becomes "0.00" and most cases below
            // append "%".
            string value_decs = "F0"; // Value
            string number_decs = "0";
            if (num_decs > 0)
                number_decs += "." + new string('0', num_decs);

            // Each case picks col, the bar quantity, and col_val, the per-bar number; the cost
            // cases switch value_decs to a currency format such as "C2", and the chosen col is
            // passed to both the chart and the data query below.
            switch (chtEnum)
            {
                case ChartType.Pareto:
                case ChartType.IndivPareto:
                    col_val = DDetailColumn.PctOfAllDefects.ToString();
                    spcP.NumFmt = 5;
                    number_decs += "%";
                    break;

                case ChartType.DmsParetoCostPctDfctCost:
                case ChartType.DmsMultParetoCostPctDfctCost:
                    value_decs = "C" + cost_num_decs;
                    if (chartOptions.DMSCost == (int)DMSCost.SQCost)
                    {
                        col = DDetailColumn.DefectCost.ToString();
                        col_val = DDetailColumn.PctOfTotalDefectCost.ToString();
                    }
                    else
                    {
                        col = DDetailColumn.NCUCOST.ToString();
                        col_val = DDetailColumn.PctOfTotalNCUCost.ToString();
                    }
                    spcP.NumFmt = 5;
                    spcP.AxisTitleCounts.TextString = chtFamily.StatStr(0, DStatItem.Retr_ParetoSort) + " " + DetColumnHeader.Cost;
                    number_decs += "%";
                    break;

                case ChartType.DmsParetoCostPctTotalCost:
                case ChartType.DmsMultParetoCostPctTotalCost:
                    value_decs = "C" + cost_num_decs;
                    // The cost option decides whether the cost columns come from DefectCost or
                    // NCUCOST.
                    if (chartOptions.DMSCost == (int)DMSCost.SQCost)
                    {
                        col = DDetailColumn.DefectCost.ToString();
                        col_val = DDetailColumn.PctOfTotalCost.ToString();
                    }
                    else
                        col = DDetailColumn.NCUCOST.ToString();
                    // This runs after the if/else, so WtCostPareto always takes PctOfTotalCost as
                    // its value column, whichever cost option is set.
                    col_val = DDetailColumn.PctOfTotalCost.ToString();
                    spcP.NumFmt = 5;
                    spcP.AxisTitleCounts.TextString = chtFamily.StatStr(0, DStatItem.Retr_ParetoSort) + " " + DetColumnHeader.Cost;
                    number_decs += "%";
                    break;

                case ChartType.DmsParetoDfctPerUnit:
                case ChartType.DmsMultParetoDfctPerUnit:
                    // No "%" is appended here, so per-unit values are printed with plain
                    // number_decs.
                    col_val = DDetailColumn.PctOfAllUnits.ToString();
                    spcP.AxisTitleCumulative.TextString = HSIStrings.GetResourceString(ChartStr.DefectsperUnit, cfg.GetStr(CfgItem.dfctlabel_p), cfg.GetStr(CfgItem.unitlabel));
                    break;

                case ChartType.DmsParetoSigma:
                case ChartType.DmsMultParetoSigma:
                    // For sigma charts the bar quantity is Dpm and the per-bar number is the sigma
                    // level; the row loop later swaps these so the bar height is the sigma value.
                    col = DDetailColumn.Dpm.ToString();
                    col_val = DDetailColumn.Sigma.ToString();
                    spcP.AxisTitleCounts.TextString = chtFamily.StatStr(0, DStatItem.Retr_ParetoSort) + " " + ChartStr.SigmaLevel;
                    break;

                default:
                    spcP.NumFmt = 5;
                    number_decs += "%";
                    break;
            }
            spcP.CountCol = col;

            // The detail query is given the bar column, and rows are used in table order, so the
            // first rows become the first bars.
            DataTable data = chtFamily.Data(0, ChartType.DmsParetoDetail, col);
            int num_rows = data.Rows.Count;
            bool needothers = false;
            // MaxCats 0 means no limit; otherwise one slot is kept for the "other" bar. With
            // MaxCats 5 and 8 rows, rows 0 to 3 become bars and rows 4 to 7 are merged.
            if (chartOptions.MaxCats > 0 && chartOptions.MaxCats < num_rows)
            {
                num_rows = chartOptions.MaxCats - 1;
                needothers = true;
            }

            // The cumulative line and its axis are hidden for sigma charts and whenever only one
            // bar can appear, from a single data row or MaxCats of 1.
            if (chartOptions.ParetoCumulativeLineOn && chtEnum != ChartType.DmsParetoSigma && chtEnum != ChartType.DmsMultParetoSigma && data.Rows.Count != 1 && chartOptions.MaxCats != 1)
            {
                spcP.AxisCumulative.ChartObjEnable = 1;
                spcP.AxisLabCumulative.ChartObjEnable = 1;
                spcP.AxisTitleCumulative.ChartObjEnable = 1;
                spcP.LineMarkerPlot.ChartObjEnable = 1;
            }
            else
            {
                spcP.AxisCumulative.ChartObjEnable = 0;
                spcP.AxisLabCumulative.ChartObjEnable = 0;
                spcP.AxisTitleCumulative.ChartObjEnable = 0;
                spcP.LineMarkerPlot.ChartObjEnable = 0;
            }

            spcP.ClearCategories();
            for (int ii = 0; ii < num_rows; ii++)
            {
                string str_count = data.Rows[ii][col].ToString();
                // Empty bar cells count as 0, while empty value cells become "0" on the next lines
                // before parsing.
                double count = string.IsNullOrEmpty(str_count) ? 0 : Convert.ToDouble(str_count);
                string str_value = data.Rows[ii][col_val].ToString();
                if (str_value.Length == 0)
                    str_value = "0";
                double value = 0;
                string valuestr = string.Empty;
                // Values holding "<" or ">" are not parsed; they take the fixed numbers 1.5 and 6,
                // and their raw text is kept as the printed label below.
                if (str_value.Contains("<"))
                    value = 1.5;
                else if (str_value.Contains(">"))
                    value = 6;
                else
                    value = Convert.ToDouble(str_value);

                valuestr = data.Rows[ii][col_label].ToString().Trim();
                if (chartOptions.DisplayParetoValues)
                    valuestr += "  " + count.ToString(value_decs);
                // Sigma charts plot the sigma value as the bar height; other charts divide the
                // percentage by 100 because the "%" format specifier multiplies by 100, so 37.5
                // becomes 0.375 and prints as "37.50%" with two decimals.
                if (chtEnum == ChartType.DmsParetoSigma || chtEnum == ChartType.DmsMultParetoSigma)
                    count = value;
                else
                    value /= 100.0;
                string numberstr = value.ToString(number_decs);
                if (str_value.Contains("<") || str_value.Contains(">"))
                    numberstr = str_value;
                spcP.AddCategoryItem(count, valuestr, value, numberstr);
            }
            if (needothers)
            {
                // By default every remaining row is merged; for sigma charts or when hiding
                // "other", only the single next row is taken, so with MaxCats 5 just row 4 is
                // added.
                int others_rows = data.Rows.Count;
                bool hideothers = chartOptions.ParetoHideOther;
                if ((chtEnum == ChartType.DmsParetoSigma || chtEnum == ChartType.DmsMultParetoSigma) || hideothers)
                    others_rows = num_rows + 1;
                string othersStr = ChartStr.OtherBar;
                double others_val = 0;
                double others_count = 0;
                string others_valuestr = string.Empty;
                for (int ii = num_rows; ii < others_rows; ii++)
                {
                    string val = data.Rows[ii][col].ToString();
                    others_val += string.IsNullOrEmpty(val) ? 0 : Convert.ToDouble(val);
                    others_valuestr = data.Rows[ii][col_val].ToString();
                    // "<" and empty values each add 1.5 to the merged value; other values are
                    // parsed and summed.
                    if (others_valuestr.Contains("<") || others_valuestr.Length == 0)
                        others_count += 1.5;
                    else
                        others_count += Convert.ToDouble(others_valuestr);
                }
                string value_str = string.Empty;
                // In the single-row case the extra bar keeps that row's own category label instead
                // of the generic "other" text, and sigma charts again swap value into the bar
                // height.
                if ((chtEnum == ChartType.DmsParetoSigma || chtEnum == ChartType.DmsMultParetoSigma) || hideothers)
                {
                    othersStr = data.Rows[num_rows][col_label].ToString().Trim();
                    value_str = othersStr;
                    if (chartOptions.DisplayParetoValues)
                        value_str += "  " + others_val.ToString(value_decs);
                    if (chtEnum == ChartType.DmsParetoSigma || chtEnum == ChartType.DmsMultParetoSigma)
                        others_val = others_count;
                    else
                        others_count /= 100.0;
                }
                else
                {
                    // The merged percentage is scaled by 1/100 to match the "%" format, as for
                    // ordinary rows.
                    others_count /= 100.0;
                    value_str = othersStr;
                    if (chartOptions.DisplayParetoValues)
                        value_str += "  " + others_val.ToString(value_decs);
                }
                string numberstr = others_count.ToString(number_decs);
                // Only the last merged row's raw text is checked, so a "<" there replaces the
                // formatted number with that text.
                if (others_valuestr.Contains("<"))
                    numberstr = others_valuestr;

                spcP.AddCategoryItem(others_val, value_str, others_count, numberstr);
            }

            // Count axes are shown when bar totals are displayed or for sigma charts, whose bars
            // carry the sigma values.
            if (chartOptions.DisplayParetoValues || chtEnum == ChartType.DmsParetoSigma || chtEnum == ChartType.DmsMultParetoSigma)
            {
                spcP.AxisCount.ChartObjEnable = 1;
                spcP.AxisLabCounts.ChartObjEnable = 1;
                spcP.AxisTitleCounts.ChartObjEnable = 1;
            }
            else
            {
                spcP.AxisCount.ChartObjEnable = 0;
                spcP.AxisLabCounts.ChartObjEnable = 0;
                spcP.AxisTitleCounts.ChartObjEnable = 0;
            }

            spcP.BarPlot.SetShowDatapointValue(true);

            // This runs after the visibility settings above, so disabling smart limits hides the
            // axis labels, titles and datapoint values even if they were just turned on.
            if (chartOptions.SmartLimits == (int)SmartLimitStatus.Disable)
            {
                spcP.AxisLabBar.ChartObjEnable = 0;
                spcP.AxisLabCounts.ChartObjEnable = 0;
                spcP.AxisLabCumulative.ChartObjEnable = 0;
                spcP.AxisTitleCounts.ChartObjEnable = 0;
                spcP.AxisTitleCumulative.ChartObjEnable = 0;
                spcP.BarPlot.SetShowDatapointValue(false);
            }

            spcP.ThreeD = chartOptions.Bar3D;

            // BuildChart comes last so it sees every property set above.
            spcP.BuildChart();
        }

        /// <summary>
        /// Plots columns[1] on X against columns[0] on Y from the scatter data; columns must hold
        /// at least two names that exist in that table.
        /// </summary>
        private void initScatterPlot(object uc, List<string> columns, string scatterFilter)
        {
            spcSP = (SPCScatterPlot)uc;

            //  Titles stuff
            spcSP.MainTitle.TextString = getTitle(Labels.Title1, 0);
            spcSP.MainTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title1));
            // Each title font is rebuilt at half the configured point size, keeping family and
            // style.
            Font fnt = chartOptions.GetChartFont(ChartFonts.Title1); ;
            Font gft = new Font(fnt.FontFamily, fnt.Size / 2f, fnt.Style);
            spcSP.MainTitle.SetTextFont(gft);
            spcSP.MainTitle.ChartObjEnable = 1;

            string stat_name;
            string param_name;
            // SPC families label the axes from key column headers, others from value column
            // headers.
            if (chtFamily.SPC)
            {
                stat_name = HSIStrings.DataColumnHeader(columns[0], DataColumnType.Key, cfg);
                param_name = HSIStrings.DataColumnHeader(columns[1], DataColumnType.Key, cfg);
            }
            else
            {
                stat_name = HSIStrings.DataColumnHeader(columns[0], DataColumnType.Value, cfg);
                param_name = HSIStrings.DataColumnHeader(columns[1], DataColumnType.Value, cfg);
            }

            spcSP.SubHead.TextString = getTitle(Labels.Title2, 0);
            spcSP.SubHead.SetTitleOffset(2);
            spcSP.SubHead.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title2));
            fnt = chartOptions.GetChartFont(ChartFonts.Title2);
            gft = new Font(fnt.FontFamily, fnt.Size / 2f, fnt.Style);
            spcSP.SubHead.SetTextFont(gft);
            spcSP.SubHead.ChartObjEnable = 1;

            // The stat and parameter names are appended to the shared defChartTitle field rather
            // than replacing it.
            defChartTitle += ": " + HSIStrings.GetResourceString(ChartStr.ScatterTitle2, stat_name, param_name);

            spcSP.SubHead3.TextString = getTitle(Labels.Title3, 0);
            spcSP.SubHead3.SetTitleOffset(8);
            spcSP.SubHead3.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title3));
            fnt = chartOptions.GetChartFont(ChartFonts.Title3);
            gft = new Font(fnt.FontFamily, fnt.Size / 2f, fnt.Style);
            spcSP.SubHead3.SetTextFont(gft);
            spcSP.SubHead3.ChartObjEnable = 1;

            //  Color stuff
            spcSP.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcSP.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);

            //  set grid line appearance
            DoGridLines(spcSP.XGrid, spcSP.YGrid);

            //  Set axes 
            DoAxes(spcSP.XAxisLab, spcSP.YAxisLab, spcSP.xAxis, spcSP.yAxis);

            //  Deal with axis titles
            setAxisTitleAttributes(spcSP.XAxisTitle);
            setAxisTitleAttributes(spcSP.YAxisTitle);
            spcSP.YAxisTitle.TextString = stat_name;
            // A non-null filter is shown in parentheses after the X axis title.
            if (scatterFilter == null)
                spcSP.XAxisTitle.TextString = param_name;
            else
                spcSP.XAxisTitle.TextString = param_name + " (" + scatterFilter + ")";

            //  Get the chart data
            spcSP.ScatterSymbol = chartOptions.GetMarkerType(Markers.Data);
            spcSP.ScatterSymbolColor = chartOptions.GetMarkerColor(Markers.Data);
            spcSP.ScatterSymbolSize = chartOptions.GetMarkerWidth(Markers.Data);
            DataTable data = chtFamily.Data(0, ChartType.SpcScatterChart);

            //  Set the chart values
            int count = data.Rows.Count;
            double[] yval = new double[count];
            double[] xval = new double[count];

            for (int ii = 0; ii < count; ii++)
            {
                object val = data.Rows[ii][columns[0]];
                double outp;

                // Doubles are used as stored, other non-null values are parsed as text, and DBNull
                // or unparsable cells are set to double.MaxValue.
                if (val is double)
                    yval[ii] = (double)val;
                else if (!(val is DBNull) && double.TryParse(val.ToString(), out outp))
                    yval[ii] = outp;
                else
                    yval[ii] = double.MaxValue;

                val = data.Rows[ii][columns[1]];

                if (val is double)
                    xval[ii] = (double)val;
                else if (!(val is DBNull) && double.TryParse(val.ToString(), out outp))
                    xval[ii] = outp;
                else
                    xval[ii] = double.MaxValue;
            }

            // Both arrays have one entry per data row, so X and Y stay paired by row index.
            spcSP.DataSet = new SimpleDataset("ScatterData", xval , yval);
            spcSP.BuildChart();

        }

        /// <summary>
        /// Builds the attribute control chart: sizes it from the sample count plus one blank point
        /// on each side, sets up the data table or scroll bar, adds gate limits, loads data, then
        /// adds annotations and custom markers after the rebuild.
        /// </summary>
        private void initDMSControl(object uc)
        {
            checkPSAC(PSACType.ControlDMS);

            // The data-type statistic is prefixed to defChartTitle before the titles are drawn.
            defChartTitle = chtFamily.StatStr(0, DStatItem.DataType) + " " + defChartTitle;

            initStatsList(statsList, false, false);

            int BPL = 1; // baseline points

            int chart_type = dranerelChartType(chtEnum);
            spcCC = (SPCChartBase)uc;
            // Objects left from a previous build are cleared before the chart is reinitialised.
            spcCC.postChartObjectsArrayList.Clear();
            spcCC.ChartType = chtEnum;

            //  A few Convenience and formatting variables
            bool showdata = chartOptions.ControlShowDataTable;
            // secondaryChart is reset because GetSubTitle reads and updates it by reference.
            secondaryChart = false;
            string subhead = GetSubTitle(ref secondaryChart, ref primaryChart);

            double num_records = 0;
            int numRecords = 0;

            // A missing NumSamples statistic leaves numRecords at 0, which skips the data table
            // and limits below.
            if (chtFamily.IsStatDbl(0, DStatItem.NumSamples, ref num_records))
                numRecords = Convert.ToInt32(num_records);

            // numRecords2 is the number of points visible at once: with 50 samples it is 52, or 20
            // when scrolling with ScrollQuantity 20.
            int numRecords2 = numRecords + (BPL * 2);

            if (chartOptions.ControlScrollData)
                numRecords2 = Math.Min(numRecords2, chartOptions.ScrollQuantity);

            //  Set up spcCC.  Always build this chart for all data, since PSAC has to have it
            //  before it will work properly.
            if (showdata && numRecords > 0)
            {
                ((SPCBatchAttributeControlChart)spcCC).InitSPCBatchAttributeControlChart(chart_type, numRecords + (BPL * 2), 1, numRecords2);

                if (chartOptions.ControlScrollData)
                    spcCC.bottomLabelMargin = .04;

                spcCC.GraphStartPosX = .2;

                // numDecs is only refreshed here; in the no-table branch it keeps whatever value
                // it already had when the limits are created.
                object val = ((DStats)chtFamily.StatsObj(0)).StatValue(DStatItem.Retr_NumDec);
                int.TryParse(val.ToString(), out numDecs);
                setupDataGrid(false);
            }
            else
            {
                ((SPCBatchAttributeControlChart)spcCC).InitSPCBatchAttributeControlChart(chart_type, numRecords + (BPL * 2), 1, numRecords + (BPL * 2) );

                //  We don't show a table, but we turn this on to get the title positioning correct
                spcCC.UseNoTable(true, false, false, chartOptions.GetLabel(Labels.Title1));

                //  If numRecords2 isn't at least equal to the overlap, the chart won't position the table title
                //  properly.
                spcCC.ChartData.NumRecordsPerChart = numRecords2;

                if (chartOptions.ControlScrollData)
                {
                    spcCC.EnableScrollBar = true;
                    spcCC.bottomLabelMargin = .04;
                }
            }

            DoTitles(spcCC, showdata, 0, true);

            // Any X label option other than None adds 0.08 to the bottom label margin.
            if (chartOptions.XLabel != (int)XLabelValue.None)
                spcCC.bottomLabelMargin += .08;

            //  Positions the scroll bar at the end of the spcData by setting the .Value after 
            //  the scroll bar has been constructed
            if (chartOptions.ControlScrollData && !(numRecords2 > numRecords))
            {
                // With 50 samples and 20 visible, Maximum is 52 and Value 32, so the view opens on
                // the most recent points; if every point fits, the view starts at 0.
                spcCC.HScrollBar1.Maximum = numRecords + (BPL * 2);
                spcCC.HScrollBar1.Value = numRecords + (BPL * 2) - numRecords2;
            }
            else
                spcCC.HScrollBar1.Value = 0;

            //  Color stuff
            spcCC.PrimaryChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcCC.PrimaryChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
            spcCC.EnableScrollBar = true;

            //  set grid line appearance.  Unlike variables and some attributes, we only need to  
            //  handle this once, and then change anything that's different in the update code.
            DoGridLines(spcCC.PrimaryChart.XGrid, spcCC.PrimaryChart.YGrid);

            //  Handle the limits, if there are any
            if (numRecords > 0)
                DoLimitsDMS(spcCC, numRecords + (BPL * 2));

            //  Set the data line attributes
            setDataLineAttributes(spcCC, false);

            //  Deal with axis titles
            setAxisTitleAttributes(spcCC.PrimaryChart.XAxisTitle);
            setAxisTitleAttributes(spcCC.PrimaryChart.YAxisTitle);

            //  Get the chart data
            System.Data.DataTable dt = chtFamily.Data(0, chtEnum);

            // Data is loaded before the table settings, the blank padding and the Y range
            // autoscale that depend on it.
            SetDataDMS(spcCC, dt, numRecords);

            // addBlank matches the one blank point per side used in every size calculation above.
            spcCC.ChartData.addBlank = BPL;

            if (showdata)
            {
                spcCC.ChartData.dataTable = dt;
                spcCC.ChartData.controlLabel = cfg.GetStr(CfgItem.ctrllabel);
                // The data table is only attached when the table is shown, and its tooltip on the
                // X bar is turned off.
                spcCC.ChartData.colimnLabels = getColumnLabelsDMS();
                spcCC.ChartData.outReasons = getOutReasons();
                spcCC.ChartData.DoingSPC = false;
                spcCC.EnableXBarToolTip = false;
            }

            spcCC.AutoScalePrimaryChartYRange();

            //  X axis
            DoAxes(spcCC.PrimaryChart.XAxisLab, spcCC.PrimaryChart.YAxisLab, spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis1);
            DoAxes(spcCC.PrimaryChart.XAxisLab, spcCC.PrimaryChart.YAxisLab, spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis2);

            //  Need more space for RunTest data table
            if (spcCC.EnableScrollBar)
            {
                // Twice the scroll bar height, taken as a fraction of the control height, is added
                // to the bottom margin.
                double percent = getPercentHeight(spcCC.ScrollBarPixelHeight, spcCC.PreferredSize.Height) * 2;

                spcCC.BottomLabelMargin += percent;
            }

            // These four single-character strings, along with "+", are the DataMarker values
            // excluded from text annotations and later passed to DoMarkers.
            string joyStr = new string('\u0004', 1);
            string zazStr = new string('\u0005', 1);
            string dockStr = new string('\u001E', 1);
            string tauxStr = new string('\u001F', 1);

            // reset annotations
            spcCC.PrimaryChart.AnnotationArray.Clear();

            // add annotation?
            if (chartOptions.ShowMarkers)
            {
                SPCChartObjects.AnnotationFont = chartOptions.GetChartFont(ChartFonts.AddText);
                SPCChartObjects.AnnotationFontColor =chartOptions.GetChartFontColor(ChartFonts.AddText);

                var col = ""+DDataColumn.DataMarker;

                // Each other DataMarker value becomes annotation text at its RowIndex shifted by
                // BPL past the leading blank, nudged upward by 1.15 times the event marker width.
                DataRow[] shape_rows = dt.Select(col + " <> '+' and " +
                    col + " <> '" + joyStr +
                    "' and " + col + " <> '" + zazStr +
                    "' and " + col + " <> '" + dockStr +
                    "' and " + col + " <> '" + tauxStr + "'");

                foreach (DataRow shape_row in shape_rows)
                {
                    string anno_str = shape_row[col].ToString();
                    spcCC.PrimaryChart.AnnotationNudge =  new Point2D(0, -1.15 * chartOptions.GetMarkerWidth(Markers.Event));
                    spcCC.AddAnnotation(0, (int)shape_row[VDataColumn.RowIndex.ToString()] + BPL, anno_str);
                }
            }

            spcCC.PrimaryChart.Datatooltip.EnableNotesString = true;

            spcCC.RebuildChartUsingCurrentData();

            //  After the new chart is built, do custom shapes
            if (chartOptions.ShowMarkers)
            {
                DoMarkers(dt, joyStr, zazStr, dockStr, tauxStr, BPL);
                // UpdateDraw redraws so the markers added after the rebuild become visible.
                spcCC.UpdateDraw();
            }

        }

        /// <summary>
        /// Returns the printer settings of the first view object that exists, in the order print
        /// object, data table, stats list, no-data list, note, dashboard; null when none exist.
        /// </summary>
        public System.Drawing.Printing.PrinterSettings GetPrinterSettings()
        {
            if (printobj != null)
                return printobj.PrintPageSettings.PrinterSettings;
            if (dataTbl != null)
                return dataTbl.PrinterSettings;
            if (statsList != null)
                return statsList.PrinterSettings;
            if (noDataList != null)
                return noDataList.PrinterSettings;
            if (dtNote != null)
                return dtNote.PrinterSettings;
            if (dashboard != null)
                return dashboard.PrinterSettings;

            return null;
        }

        private void setAxisTitleAttributes(AxisTitle at)
        {
            // A SmartLimits value of 2 hides the title; any other value shows it with the Title1
            // font and colour.
            if (chartOptions.SmartLimits == 2)
                at.ChartObjEnable = 0;
            else
            {
                at.ChartObjEnable = 1;
                at.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title1));
                at.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title1));
            }
        }

        /// <summary>
        /// Control limits and gate limits are created first; label positions are set last, once all
        /// limits exist.
        /// </summary>
        private void DoLimitsDMS(SPCChartBase spcCC, int numSamples)
        {
            Limits x_chart = Limits.AtrLim;

            DoControlLimitsDMS(spcCC, x_chart, numSamples);

            DoGateLimitsDMS(spcCC, x_chart);

            positionLimitLabels(spcCC);
        }

        //  TenX is only relevant in a barchart, but it will make the code cleaner if we
        //  just have it in the base
        private void DoTenXCurve(SPCChartBase spcCC, DoubleArray curveArray, int numSamples, int groupBy)
        {
            //  We create these once, so we need to dimension the arrays big enough for
            //  the longest we're going to have.
            createLimit(spcCC.PrimaryChart, (int)Limits.BarControlMiddle, (int)Limits.BarGateLower, double.MaxValue, String.Empty, numDecs);
            // The lower gate, upper gate and goal slots are created with a double.MaxValue
            // placeholder and no label, all attached to the BarControlMiddle line.
            createLimit(spcCC.PrimaryChart, (int)Limits.BarControlMiddle, (int)Limits.BarGateUpper, double.MaxValue, String.Empty, numDecs);
            createLimit(spcCC.PrimaryChart, (int)Limits.BarControlMiddle, (int)Limits.BarGoal, double.MaxValue, String.Empty, numDecs);

            //  This is not to be confused with the TenX that affects the limits
            if (!chartOptions.TenX)
                disableLimit(spcCC.PrimaryChart, (int)Limits.BarGoal);
            else
            {
                //  We use the stats value here since it's calculated in the stat engine, which has the
                //  current value of goingByLabel.
                object startdate_obj = chtFamily.StatValue(0, DStatItem.Std_DPUDATE);
                // The two date statistics give the start period of the goal curve relative to the
                // retrieved data.
                object enddate_obj = chtFamily.StatValue(0, DStatItem.LowDateTimeRetrieved);

                HSIPeriod hsiP = new HSIPeriod(cfg);

                int startPeriod;

                // A groupBy of 4 is passed to PeriodNumber as -1; every other grouping is passed
                // through.
                if (groupBy == 4)
                    startPeriod = hsiP.PeriodNumber(startdate_obj, enddate_obj, -1);
                else
                    startPeriod = hsiP.PeriodNumber(startdate_obj, enddate_obj, groupBy);
                double startGoal = 0;
                double improvementGoal = Convert.ToDouble(chtFamily.StatValue(DStatItem.Retr_TenXGoal));

                // The curve is drawn only with a non-zero start period, a DPUVAL statistic, and a
                // groupBy of at most 1000 other than 5; otherwise the goal slot is disabled.
                if (startPeriod != 0 && chtFamily.IsStatDbl(0, DStatItem.Std_DPUVAL, ref startGoal) && groupBy <= 1000 && groupBy != 5)
                {
                    // handle specials (Yield, Scrap Rate = Okay)
                    bool doingYield = chtEnum == ChartType.DmsYieldChart || chtEnum == ChartType.DmsMultYieldChart;

                    // if there's no sampling at all
                    if (startPeriod < 0)
                    {
                        // A negative start period pads the first |startPeriod| points with
                        // double.MaxValue; from there the goal starts at DPUVAL and takes one
                        // TenXDec step per point.
                        for (int ii = 0; ii < numSamples; ii++)
                        {
                            // filler
                            if (ii < Math.Abs(startPeriod))
                            {
                                curveArray.Add(double.MaxValue);
                                continue;
                            }

                            curveArray.Add(startGoal);
                            startGoal = TenXDec(startGoal, groupBy, improvementGoal, doingYield);
                        }

                    }
                    else
                    {
                        // move startGoal to first data
                        for (int ii = 1; ii < startPeriod; ii++)
                            startGoal = TenXDec(startGoal, groupBy, improvementGoal, doingYield);

                        for (int ii = 0; ii < numSamples; ii++)
                        {
                            curveArray.Add(startGoal);
                            startGoal = TenXDec(startGoal, groupBy, improvementGoal, doingYield);
                        }
                    }

                    //  For some yields (the ones that have a max of 1), we don't want to show 10x if we're already at
                    //  the control gate.
                    if (doingYield && startGoal > 1.0)
                        disableLimit(spcCC.PrimaryChart, (int)Limits.BarGoal);
                    else
                    {
                        curveArray.Add(double.MaxValue);
                        setLimitLineAttributes(spcCC.PrimaryChart, (int)Limits.BarGoal, string.Empty, Lines.TenX, ChartFonts.ControlLabels);
                        ((SPCControlPlotObjectData)spcCC.PrimaryChart.ControlLimitData[(int)Limits.BarGoal]).PlotLineStepMode = 0;
                    }
                }
                else
                    disableLimit(spcCC.PrimaryChart, (int)Limits.BarGoal);
            }
        }

        //  Calculate 10X targets for all bars
        private double TenXDec(double startVal, int group, double impGoal, bool doingYield)
        {
            // group selects the number of periods over which the value shrinks by the improvement
            // goal; unlisted groups use 8.
            int num_periods;
            switch (group)
            {
                case 0: num_periods = 728; break;  // 24*(365/30)/7
                case 1: num_periods = 104; break; // 7*(365/30)/7
                case 2: num_periods = 24; break; // 24
                case 4: num_periods = 17520; break;  // 2*(7*(365/30)/7)*24
                case 5: num_periods = 2190; break;  // 3*(7*(365/30)/7)*24
                case 6: num_periods = 210240; break;  // 4*(7*(365/30)/7)*24*24
                case 7: num_periods = 105120; break;  // (7*(365/30)/7)*24*24
                case 8: num_periods = 70080; break;  // (7*(365/30)/7)*24*24/(4/6)
                case 9: num_periods = 52560; break;  // (7*(365/30)/7)*24*24/(6/6)
                case 10: num_periods = 35040; break;  // (7*(365/30)/7)*24*24/(6/4)
                default: num_periods = 8; break;
            }

            // decrease the percentage A
            // http://www.qualitydigest.com/inside/quality-insider-article/long-live-inquisitive-programmer.html#comments
            // A = 100 (1 - e (ln(1/B)/N)) ; B is the Improvement Goal, N is number of samples, A is the percent that 
            //      is not passing each month

            double deltaVal = startVal * (1 - (Math.Exp(Math.Log(1 / impGoal) / (double)num_periods)));

            // With startVal 100, impGoal 10 and 8 periods, exp(ln(0.1)/8) is about 0.7499, so
            // deltaVal is about 25.01 and the result is about 74.99; after eight steps the value
            // reaches 10. Yield charts add the same delta and rise instead.
            if (doingYield)
                return startVal + deltaVal;

            return startVal - deltaVal;
        }

        /// <summary>
        /// Creates the lower gate, upper gate and their midpoint goal, then hides any of them that
        /// the limit flags or missing statistics rule out.
        /// </summary>
        private void DoGateLimitsDMS(SPCChartBase spcCC, Limits xCht)
        {
            double shape = 0;
            double avg = 0;
            chtFamily.IsStatDbl(0, DStatItem.Mean, ref avg);

            // A missing gate statistic falls back to the mean, so the midpoint is still defined;
            // gates at 2 and 6 give a midpoint of 4.
            double yGateLo = avg;
            chtFamily.IsStatDbl(0, DStatItem.Std_LGATE, ref yGateLo);

            double yGateHi = avg;
            chtFamily.IsStatDbl(0, DStatItem.Std_UGATE, ref yGateHi);

            double yGate = yGateLo + ((yGateHi - yGateLo) / 2.0);

            string limit_str = chartOptions.GetLabel(Labels.LGLabel);
            createLimit(spcCC.PrimaryChart, (int)Limits.BarControlLower, (int)Limits.BarGateLower, yGateLo, limit_str, numDecs);
            setLimitLineAttributes(spcCC.PrimaryChart, (int)Limits.BarGateLower, null, Lines.Gate, ChartFonts.ControlLabels);

            limit_str = chartOptions.GetLabel(Labels.UGLabel);
            createLimit(spcCC.PrimaryChart, (int)Limits.BarControlUpper, (int)Limits.BarGateUpper, yGateHi, limit_str, numDecs);
            setLimitLineAttributes(spcCC.PrimaryChart, (int)Limits.BarGateUpper, null, Lines.Gate, ChartFonts.ControlLabels);

            limit_str = chartOptions.GetLabel(Labels.MGLabel);
            createLimit(spcCC.PrimaryChart, (int)Limits.BarControlMiddle, (int)Limits.BarGoal, yGate, limit_str, numDecs);
            setLimitLineAttributes(spcCC.PrimaryChart, (int)Limits.BarGoal, null, Lines.Gate, ChartFonts.ControlLabels);

            // get our limits, and remove the ones we shouldn't show
            int iLimits = (int)chartOptions.GetLimits(xCht);

            // When HSIMath.BitIsSet reports 4 unset in the limit flags, both gates are hidden;
            // otherwise each gate is hidden only if its statistic is missing, even though the mean
            // default was plotted for it.
            if (!HSIMath.BitIsSet(iLimits, 4))
            {
                disableLimit(spcCC.PrimaryChart, (int)Limits.BarGateLower);
                disableLimit(spcCC.PrimaryChart, (int)Limits.BarGateUpper);
            }
            else
            {
                if (!chtFamily.IsStatDbl(0, DStatItem.Std_LGATE, ref shape))
                    disableLimit(spcCC.PrimaryChart, (int)Limits.BarGateLower);
                if (!chtFamily.IsStatDbl(0, DStatItem.Std_UGATE, ref shape))
                    disableLimit(spcCC.PrimaryChart, (int)Limits.BarGateUpper);
            }

            //  This has no meaning if either of the Spec Limits are undefined
            if (!HSIMath.BitIsSet(iLimits, 8))
                disableLimit(spcCC.PrimaryChart, (int)Limits.BarGoal);
            else
            {
                // The midpoint line needs both gate statistics; if either is missing it is hidden.
                if (!chtFamily.IsStatDbl(0, DStatItem.Std_LGATE, ref shape) || !chtFamily.IsStatDbl(0, DStatItem.Std_UGATE, ref shape))
                    disableLimit(spcCC.PrimaryChart, (int)Limits.BarGoal);
            }
        }
    }
}
