/*
 * Builds chart display pieces for a charting control: display labels for data columns, a divider
 * line, the data grid's fonts, colours and cells, and coloured zone stripes behind each chart. The
 * methods share the partial class's fields, mainly the control spcCC, the options chartOptions,
 * the configuration cfg, the statistics family chtFamily and the chart type chtEnum.
 * DoSigmaStripes reads control limits, splits the distance from the centre line to each limit into
 * thirds, and calls drawStripe once per red, yellow or green zone. drawStripe and drawBand both
 * add a filled cell plot as a pre-chart object, so the zones are painted under the plotted data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data.OleDb;
using System.Data;
using JalleRio;
using JalleRio.Statistics;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        /// <summary>
        /// Maps each column's enum name to its display header, resolved through HSIStrings for the
        /// current cfg. The keys are the fixed list below plus one numbered trace column per trace.
        /// Dictionary.Add throws ArgumentException on a duplicate key, so a generated trace key
        /// that matches one of the fixed names stops the method.
        /// </summary>
        private Dictionary<string, string> getColumnLabelsDMS()
        {
            Dictionary<string, string> colHdrs = new Dictionary<string, string>();
            colHdrs.Add(DDataColumn.SampleLabel.ToString(), HSIStrings.DataColumnHeader(DDataColumn.SampleLabel.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.U1.ToString(), HSIStrings.DataColumnHeader(DDataColumn.U1.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.U2.ToString(), HSIStrings.DataColumnHeader(DDataColumn.U2.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Length.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Length.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Val.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Val.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Unit.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Unit.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Sample.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Sample.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Time.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Time.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Notes.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Notes.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.FH.ToString(), HSIStrings.DataColumnHeader(DDataColumn.FH.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.FM.ToString(), HSIStrings.DataColumnHeader(DDataColumn.FM.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.FT.ToString(), HSIStrings.DataColumnHeader(DDataColumn.FT.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.FZ.ToString(), HSIStrings.DataColumnHeader(DDataColumn.FZ.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.FC.ToString(), HSIStrings.DataColumnHeader(DDataColumn.FC.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Likely.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Likely.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Source.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Source.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Operator.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Operator.ToString(), DataColumnType.Display, cfg));
            colHdrs.Add(DDataColumn.Batch.ToString(), HSIStrings.DataColumnHeader(DDataColumn.Batch.ToString(), DataColumnType.Display, cfg));
            // hack, I hate enums
            string starter = DDataColumn.WtPerYard.ToString().Substring(0, DDataColumn.WtPerYard.ToString().Length - 1);
            // starter is the WtPerYard name with its last character removed, and the loop appends
            // the numbers 1 up to MaxTrace(false). For example, if MaxTrace returns 3, the keys
            // starter+"1", starter+"2" and starter+"3" are added. If it returns 0 or less, no
            // trace columns are added. MaxTrace is called again on every loop test.
            for (int i = 1; i < cfg.MaxTrace(false) + 1; i++)
            {
                colHdrs.Add(starter + i.ToString(), HSIStrings.DataColumnHeader(starter + i.ToString(), DataColumnType.Display, cfg));
            }
            return colHdrs;
        }

        /// <summary>
        /// Draws one thick black line as a normal chart object, so it sits above the stripes and
        /// not under them. The two arrays give its two points. One array is constant at 0.66 and
        /// the other runs from 0 to 1 - GraphStartPosY1. The coordinate system's border is the unit
        /// square, so these positions are fractions of the chart area, not data values.
        /// </summary>
        private void DrawDivider()
        {
            double[] x1 = { 0, 1 - spcCC.GraphStartPosY1 };
            double[] Y1 = { 0.66, 0.66 };
            SimpleDataset dataBlank = new SimpleDataset("Primary FH High Limit", Y1, x1);
            ChartAttribute chartAttriThick = null;
            chartAttriThick = new ChartAttribute(Color.Black, 3, System.Drawing.Drawing2D.DashStyle.Solid);
            CartesianCoordinates cartTran = new CartesianCoordinates();
            cartTran.graphBorder = new Rectangle2D(0, 0, 1, 1);

            SimpleLinePlot plotTrend1BLANK = new SimpleLinePlot(cartTran, dataBlank, chartAttriThick);
            this.spcCC.AddChartObject(plotTrend1BLANK);
        }

        /// <summary>
        /// Styles the data grid from chartOptions, then fills its twelve fixed cells and its
        /// flexible rows from the stored report items. The SPC or DMS variant of each report item
        /// is chosen by doingSPC.
        /// </summary>
        private void setupDataGrid(bool doingSPC)
        {
            this.spcCC.ChartTable.CalculatedItemTemplate.SetTextFont(this.chartOptions.GetChartFont(ChartFonts.DataGrid));
            // The notes, sample, string and time templates copy their font from the calculated
            // template. That template's font must therefore be set on the line above first, or
            // they would copy whatever font it held before.
            this.spcCC.ChartTable.NotesItemTemplate.SetTextFont(this.spcCC.ChartTable.CalculatedItemTemplate.GetTextFont());
            this.spcCC.ChartTable.SampleItemTemplate.SetTextFont(this.spcCC.ChartTable.CalculatedItemTemplate.GetTextFont());
            this.spcCC.ChartTable.StringItemTemplate.SetTextFont(this.spcCC.ChartTable.CalculatedItemTemplate.GetTextFont());
            this.spcCC.ChartTable.TimeItemTemplate.SetTextFont(this.spcCC.ChartTable.CalculatedItemTemplate.GetTextFont());
            this.spcCC.ChartTable.CalculatedItemTemplate.SetColor(this.chartOptions.GetChartFontColor(ChartFonts.DataGrid));
            this.spcCC.ChartTable.NotesItemTemplate.SetColor(this.chartOptions.GetChartFontColor(ChartFonts.DataGrid));
            this.spcCC.ChartTable.SampleItemTemplate.SetColor(this.chartOptions.GetChartFontColor(ChartFonts.DataGrid));
            this.spcCC.ChartTable.StringItemTemplate.SetColor(this.chartOptions.GetChartFontColor(ChartFonts.DataGrid));
            this.spcCC.ChartTable.TimeItemTemplate.SetColor(this.chartOptions.GetChartFontColor(ChartFonts.DataGrid));
            this.spcCC.ChartTable.BackgroundColor1 = this.chartOptions.GetChartColor(ChartColors.HeaderBackground);
            this.spcCC.ChartTable.BackgroundColor2 = this.chartOptions.GetChartColor(ChartColors.HeaderBackground2);
            this.spcCC.ChartTable.TimeItemTemplate.TimeFormat = 31;
            this.spcCC.chartTable.timeItemTemplate.SetCustomTimeFormatString(buildDTFormatStr());
            this.spcCC.ChartTable.SetRowSpacing();
            // The same isstored flag is passed by ref to both report-item lookups. The
            // flexible-row check further down therefore relies on what the second lookup writes
            // into it.
            bool isstored = false;
            object dGotten = null;
            // The decimal precision of calculated values comes from numDecs before any grid text
            // is built.
            this.spcCC.ChartData.CalculatedValueDecimalPrecision = this.numDecs;
            if (doingSPC)
            {
                dGotten = this.chartOptions.GetReportItems(ReportType.CtlDataGridStaticSPC, ref isstored);
            }
            else
            {
                dGotten = this.chartOptions.GetReportItems(ReportType.CtlDataGridStaticDMS, ref isstored);
            }
            // The static cells are filled only when the stored item is a string array. Entries 0
            // to 11 go row by row into R1C1 through R4C3, so the array needs at least twelve
            // entries or indexing throws. Each entry is resolved by ChartTitles.Display against
            // the first statistics object and the default chart title.
            if (isstored && dGotten is string[])
            {
                string[] dgrids = (string[])dGotten;
                IStats stat0 = chtFamily.StatsObj(0);
                this.spcCC.ChartData.DataGridR1C1 = ChartTitles.Display(dgrids[0], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR1C2 = ChartTitles.Display(dgrids[1], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR1C3 = ChartTitles.Display(dgrids[2], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR2C1 = ChartTitles.Display(dgrids[3], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR2C2 = ChartTitles.Display(dgrids[4], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR2C3 = ChartTitles.Display(dgrids[5], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR3C1 = ChartTitles.Display(dgrids[6], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR3C2 = ChartTitles.Display(dgrids[7], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR3C3 = ChartTitles.Display(dgrids[8], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR4C1 = ChartTitles.Display(dgrids[9], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR4C2 = ChartTitles.Display(dgrids[10], stat0, this.defChartTitle, cfg);
                this.spcCC.ChartData.DataGridR4C3 = ChartTitles.Display(dgrids[11], stat0, this.defChartTitle, cfg);
            }

            // Set Flex Rows
            object dGottenRows = null;
            if (doingSPC)
            {
                dGottenRows = this.chartOptions.GetReportItems(ReportType.CtlDataGridDynamicSPC, ref isstored);
            }
            else
            {
                dGottenRows = this.chartOptions.GetReportItems(ReportType.CtlDataGridDynamicDMS, ref isstored);
            }
            // When nothing is stored, or the item is not a List<string>, an empty list is passed,
            // so SetFlexRows is always called once.
            if (isstored && dGottenRows is List<string>)
            {
                this.spcCC.SetFlexRows(dGottenRows as List<string>);
            }
            else
            {
                this.spcCC.SetFlexRows(new List<string>());
            }
        }

        /// <summary>
        /// Paints red, yellow and green zone stripes behind the primary chart, and behind the
        /// secondary and tertiary charts when present. sigmaStripesBasedOn picks the limit source:
        /// 1 uses the gate limits, 2 the spec limits with the nominal spec as centre, anything else
        /// uses the chart limits group. EWMA charts get no stripes.
        /// </summary>
        private void DoSigmaStripes(int sigmaStripesBasedOn, int totalSG, System.Data.DataTable dt, int addBlank)
        {
            if (chtEnum == ChartType.CAStypeEWMA) { return; }
            int grpSS = 0;
            // Reads the subgroup size of the first statistics set. It is used only in the test
            // below, which also requires a whole-number value.
            bool isInt = chtFamily.IsStatInt(0, VStatItem.ChartGroupSS, ref grpSS);

            // Mode 0 with subgroups larger than one is passed to DoSigmaStripesGroups, except for
            // the two individuals chart types. Those two, and any other mode, continue with the
            // single-set calculation below.
            if (sigmaStripesBasedOn == 0 && isInt && grpSS > 1 && chtEnum != ChartType.XBARtypeI && chtEnum != ChartType.XBARtypeIMR)
            {
                DoSigmaStripesGroups(dt, addBlank, totalSG);
                return;
            }
            // Each limit has a had flag, so only limits that were actually found produce zones.
            // The x values feed the primary chart, r the secondary chart, and r2 the tertiary
            // chart.
            double LCLx = 0.0D;
            double center = 0.0D;
            double UCLx = 0.0D;
            bool hadLCLx = false;
            bool hadCenter = false;
            bool hadUCLx = false;
            double LCLr = 0.0D;
            double Rbar = 0.0D;
            double UCLr = 0.0D;
            bool hadLCLr = false;
            bool hadRbar = false;
            bool hadUCLr = false;
            double LCLr2 = 0.0D;
            double Rbar2 = 0.0D;
            double UCLr2 = 0.0D;
            bool hadLCLr2 = false;
            bool hadRbar2 = false;
            bool hadUCLr2 = false;
            switch (sigmaStripesBasedOn)
            {
                case 1:
                    // With gate limits the centre is their midpoint. For example, LCLx 10 and UCLx
                    // 16 give a centre of 13. Range gates and RBar are read only when a secondary
                    // chart is shown.
                    hadLCLx = chtFamily.IsStatDbl(0, VStatItem.Std_SUBLG, ref LCLx);
                    hadUCLx = chtFamily.IsStatDbl(0, VStatItem.Std_SUBUG, ref UCLx);
                    if (hadLCLx && hadUCLx)
                    {
                        hadCenter = true;
                        center = (UCLx + LCLx) / 2;
                    }
                    if (secondaryChart)
                    {
                        hadLCLr = chtFamily.IsStatDbl(0, VStatItem.Std_RNGLG, ref LCLr);
                        hadUCLr = chtFamily.IsStatDbl(0, VStatItem.Std_RNGUG, ref UCLr);
                        hadRbar = chtFamily.IsStatDbl(0, VStatItem.RBar, ref Rbar);
                    }
                    break;
                case 2:
                    // With spec limits the nominal spec is the centre when present, and the
                    // midpoint of the limits is the fallback. No range values are read in this
                    // mode, so only the primary chart gets stripes.
                    hadLCLx = chtFamily.IsStatDbl(0, VStatItem.Std_INDLS, ref LCLx);
                    hadUCLx = chtFamily.IsStatDbl(0, VStatItem.Std_INDUS, ref UCLx);
                    hadCenter = chtFamily.IsStatDbl(0, VStatItem.NominalSpec, ref center);
                    if (!hadCenter && hadLCLx && hadUCLx)
                    {
                        hadCenter = true;
                        center = (UCLx + LCLx) / 2;
                    }
                    break;
                default:
                    // The group's limits are objects, and each is taken only when it holds a boxed
                    // double. A null or non-double limit leaves its flag false.
                    Group grp = chtFamily.ChartLimits(0, chtEnum);
                    if (grp.LCLx != null && grp.LCLx is double) { hadLCLx = true; LCLx = (double)grp.LCLx; }
                    if (grp.UCLx != null && grp.UCLx is double) { hadUCLx = true; UCLx = (double)grp.UCLx; }
                    if (grp.Mean != null && grp.Mean is double) { hadCenter = true; center = (double)grp.Mean; }
                    if (chtEnum == ChartType.XBARtypeMR)
                    {
                        // On MR charts the two range sets are assigned by rangeChart and the group
                        // size. When rangeChart is 1 or GroupSS is 1, the r values feed the
                        // secondary chart and the r2 values feed the tertiary chart. Otherwise the
                        // two sets are swapped.
                        if (rangeChart == 1 || (grp.GroupSS != null && grp.GroupSS == 1))
                        {
                            if (grp.LCLr != null && grp.LCLr is double) { hadLCLr = true; LCLr = (double)grp.LCLr; }
                            if (grp.UCLr != null && grp.UCLr is double) { hadUCLr = true; UCLr = (double)grp.UCLr; }
                            if (grp.RBar != null && grp.RBar is double) { hadRbar = true; Rbar = (double)grp.RBar; }
                            if (grp.LCLr2 != null && grp.LCLr2 is double) { hadLCLr2 = true; LCLr2 = (double)grp.LCLr2; }
                            if (grp.UCLr2 != null && grp.UCLr2 is double) { hadUCLr2 = true; UCLr2 = (double)grp.UCLr2; }
                            if (grp.RBar2 != null && grp.RBar2 is double) { hadRbar2 = true; Rbar2 = (double)grp.RBar2; }
                        }
                        else
                        {
                            if (grp.LCLr2 != null && grp.LCLr2 is double) { hadLCLr = true; LCLr = (double)grp.LCLr2; }
                            if (grp.UCLr2 != null && grp.UCLr2 is double) { hadUCLr = true; UCLr = (double)grp.UCLr2; }
                            if (grp.RBar2 != null && grp.RBar2 is double) { hadRbar = true; Rbar = (double)grp.RBar2; }
                            if (grp.LCLr != null && grp.LCLr is double) { hadLCLr2 = true; LCLr2 = (double)grp.LCLr; }
                            if (grp.UCLr != null && grp.UCLr is double) { hadUCLr2 = true; UCLr2 = (double)grp.UCLr; }
                            if (grp.RBar != null && grp.RBar is double) { hadRbar2 = true; Rbar2 = (double)grp.RBar; }
                        }
                    }
                    else if (secondaryChart)
                    {
                        if (grp.LCLr != null && grp.LCLr is double) { hadLCLr = true; LCLr = (double)grp.LCLr; }
                        if (grp.UCLr != null && grp.UCLr is double) { hadUCLr = true; UCLr = (double)grp.UCLr; }
                        if (grp.RBar != null && grp.RBar is double) { hadRbar = true; Rbar = (double)grp.RBar; }
                    }
                    break;
            }

            double? yellowBand = null;
            double? greenBand = null;
            double? yellowBandUR = null;
            double? greenBandUR = null;
            double? yellowBandR2 = null;
            double? greenBandR2 = null;
            // Each zone width is one third of the distance between the centre line and one limit.
            // The lower and upper widths are computed separately, so limits that are not symmetric
            // give different widths. Example: centre 13, LCLx 10 and UCLx 16 give a lower width of
            // 1 and an upper width of 1.
            if (hadLCLx && hadCenter) { yellowBand = (center - LCLx) / 3; }
            if (hadUCLx && hadCenter) { greenBand = (UCLx - center) / 3; }
            if (hadLCLr && hadRbar) { yellowBandUR = (Rbar - LCLr) / 3; }
            if (hadUCLr && hadRbar) { greenBandUR = (UCLr - Rbar) / 3; }
            if (hadLCLr2 && hadRbar2) { yellowBandR2 = (Rbar2 - LCLr2) / 3; }
            if (hadUCLr2 && hadRbar2) { greenBandR2 = (UCLr2 - Rbar2) / 3; }

            // Calculate X for beginning and width
            long xStart = 0L;
            // On most charts the stripe spans totalSG + 1 x units starting at 0. U charts have a
            // time axis instead, so the branch below replaces both values with calendar
            // milliseconds.
            long xwidth = totalSG; // not using dt.Rows.Count, since what if not all included in needed calcs?  And need to add 1?
            // For U charts xStart becomes the time of the first row, and xwidth becomes the time
            // of row totalSG - 1. That row index means dt needs at least totalSG rows.
            if (chtEnum == ChartType.CAStypeU && dt.Rows.Count > 0)
            {
                ChartCalendar dt1 = new ChartCalendar();
                dt1.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[(int)xStart][VDataColumn.DATETIME.ToString()].ToString()));
                xStart = dt1.GetCalendarMsecs();
                dt1.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[(int)xwidth - 1][VDataColumn.DATETIME.ToString()].ToString()));
                xwidth = dt1.GetCalendarMsecs();
            }
            else
                ++xwidth;

            // add stripes
            if (yellowBand != null)
            {
                // The lower half, from the bottom up: red from the axis minimum to LCLx, yellow
                // for one width, then green for two widths up to the centre. Example with MinY 8,
                // LCLx 10 and width 1: red covers 8 to 10, yellow 10 to 11, and green 11 to 13.
                drawStripe(spcCC.PrimaryChart.MinY, xStart, xwidth, (LCLx - spcCC.PrimaryChart.MinY), "R", spcCC.PrimaryChart.PPhysTransform1);
                drawStripe(LCLx, xStart, xwidth, (double)yellowBand, "Y", spcCC.PrimaryChart.PPhysTransform1);
                drawStripe(LCLx + (double)yellowBand, xStart, xwidth, (double)yellowBand * 2, "G", spcCC.PrimaryChart.PPhysTransform1);
            }
            if (greenBand != null)
            {
                // The upper half mirrors it: green for two widths above the centre, yellow for one
                // width up to UCLx, then red up to the axis maximum. Example with centre 13, width
                // 1, UCLx 16 and MaxY 18: green covers 13 to 15, yellow 15 to 16, and red 16 to
                // 18.
                drawStripe(center, xStart, xwidth, (double)greenBand * 2, "G", spcCC.PrimaryChart.PPhysTransform1);
                drawStripe(center + 2 * (double)greenBand, xStart, xwidth, (double)greenBand, "Y", spcCC.PrimaryChart.PPhysTransform1);
                drawStripe(UCLx, xStart, xwidth, spcCC.PrimaryChart.MaxY - UCLx, "R", spcCC.PrimaryChart.PPhysTransform1);
            }
            if (chtEnum == ChartType.XBARtypeMR)
            {
                // The secondary range chart is striped only when MRChart_OK(0) allows it. The
                // whole area from its axis minimum up to Rbar is one green stripe, so a range
                // chart has no red or yellow zone below its centre.
                if (MRChart_OK(0))
                {
                    if (yellowBandUR != null)
                    {
                        drawStripe(spcCC.SecondaryChart.MinY, xStart, xwidth, (Rbar - spcCC.SecondaryChart.MinY), "G", spcCC.SecondaryChart.PPhysTransform1);
                    }
                    if (greenBandUR != null)
                    {
                        drawStripe(Rbar, xStart, xwidth, (double)greenBandUR * 2, "G", spcCC.SecondaryChart.PPhysTransform1);
                        drawStripe(Rbar + 2 * (double)greenBandUR, xStart, xwidth, (double)greenBandUR, "Y", spcCC.SecondaryChart.PPhysTransform1);
                        drawStripe(UCLr, xStart, xwidth, spcCC.SecondaryChart.MaxY - UCLr, "R", spcCC.SecondaryChart.PPhysTransform1);
                    }
                }
                // The tertiary chart uses the r2 values and is checked separately through
                // RChart_OK(0). Its zones follow the same pattern as the secondary chart.
                if (RChart_OK(0))
                {
                    if (yellowBandR2 != null)
                    {
                        drawStripe(spcCC.TertiaryChart.MinY, xStart, xwidth, (Rbar2 - spcCC.TertiaryChart.MinY), "G", spcCC.TertiaryChart.PPhysTransform1);
                    }
                    if (greenBandR2 != null)
                    {
                        drawStripe(Rbar2, xStart, xwidth, (double)greenBandR2 * 2, "G", spcCC.TertiaryChart.PPhysTransform1);
                        drawStripe(Rbar2 + 2 * (double)greenBandR2, xStart, xwidth, (double)greenBandR2, "Y", spcCC.TertiaryChart.PPhysTransform1);
                        drawStripe(UCLr2, xStart, xwidth, spcCC.TertiaryChart.MaxY - UCLr2, "R", spcCC.TertiaryChart.PPhysTransform1);
                    }
                }
            }
            else if (secondaryChart)
            {
                if (yellowBandUR != null)
                {
                    drawStripe(spcCC.SecondaryChart.MinY, xStart, xwidth, (Rbar - spcCC.SecondaryChart.MinY), "G", spcCC.SecondaryChart.PPhysTransform1);
                }
                if (greenBandUR != null)
                {
                    drawStripe(Rbar, xStart, xwidth, (double)greenBandUR * 2, "G", spcCC.SecondaryChart.PPhysTransform1);
                    drawStripe(Rbar + 2 * (double)greenBandUR, xStart, xwidth, (double)greenBandUR, "Y", spcCC.SecondaryChart.PPhysTransform1);
                    drawStripe(UCLr, xStart, xwidth, spcCC.SecondaryChart.MaxY - UCLr, "R", spcCC.SecondaryChart.PPhysTransform1);
                }
            }
            return;
        }

        /// <summary>
        /// Adds one filled rectangle as a single-cell plot placed at xStart. The three dataset rows
        /// hold the y start, the width and the height in that order. The format letter picks the
        /// colour: "R" red, "Y" yellow, and anything else green. pPhys sets which chart's
        /// coordinate system the cell uses.
        /// </summary>
        private void drawStripe(double YStart, long xStart, long width, double height, string format, PhysicalCoordinates pPhys)
        {
            double[] x = new double[1] { xStart };
            double[,] yvalue = new double[3, 1] { { YStart }, { width }, { height } };
            GroupDataset dataStripe = new GroupDataset("SigmaStripe", x, yvalue);
            Color clr = Color.White;
            switch (format)
            {
                case "R":
                    clr = chartOptions.GetChartColor(ChartColors.RedStripe);
                    break;

                case "Y":
                    clr = chartOptions.GetChartColor(ChartColors.YellowStripe);
                    break;

                default:
                    clr = chartOptions.GetChartColor(ChartColors.GreenStripe);
                    break;
            }
            ChartAttribute stripeAttri = new ChartAttribute(clr, 1, System.Drawing.Drawing2D.DashStyle.Solid);
            stripeAttri.SetFillColor(clr);
            stripeAttri.SetFillFlag(true);
            CellPlot plotStripe = new CellPlot(pPhys, dataStripe, stripeAttri);
            // Adding it as a pre-chart object paints the stripe before the chart's own plots,
            // keeping the data visible on top.
            this.spcCC.AddPreChartObject(plotStripe);
        }

        /// <summary>
        /// Builds the same kind of filled single-cell plot as drawStripe, with three differences.
        /// The colour is passed in directly, the cell starts at the scale's start x rather than a
        /// given position, and it is added to spcOEE instead of spcCC. xMax fills the width slot
        /// and top fills the slot that drawStripe uses for height.
        /// </summary>
        private void drawBand(double YStart, double top, long xMax, Color clr, PhysicalCoordinates pPhys)
        {
            double[] x = new double[1] { pPhys.ScaleStartX };
            double[,] yvalue = new double[3, 1] { { YStart }, { xMax }, { top } };
            GroupDataset dataStripe = new GroupDataset("bandStripe", x, yvalue);
            ChartAttribute stripeAttri = new ChartAttribute(clr, 1, System.Drawing.Drawing2D.DashStyle.Solid);
            stripeAttri.SetFillColor(clr);
            stripeAttri.SetFillFlag(true);
            CellPlot plotStripe = new CellPlot(pPhys, dataStripe, stripeAttri);
            this.spcOEE.AddPreChartObject(plotStripe);
        }
    }
}
