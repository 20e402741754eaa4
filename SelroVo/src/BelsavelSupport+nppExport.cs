/*
 * Builds a normal probability plot of the first retrieval's data, prepares a statistics table, and
 * exports whatever the report currently shows (a chart view, data table, statistics list, no-data
 * list or note) to the clipboard, HTML, rich text or plain text. The plot path runs through one
 * shared field, spcNPP, so initSPCProbabilityPlot must assign it before the limit, data, title and
 * colour helpers run, and BuildChart comes last. The export methods first ask setChartView for a
 * chart and otherwise fall back to the first non-null source in a fixed order: dataTbl, statsList,
 * noDataList, then dtNote. Settings come from chartOptions and statistic values from chtFamily,
 * index 0 for the plot.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.IO;
using JalleRio;

namespace SelroVo
{
    /// <summary>
    /// This class handles all the chart and table information that is used in reports.
    /// </summary>
    public partial class BelsavelSupport
    {
        #region Initialize

        /// <summary>
        /// Sets up the probability chart control passed in as uc. Clearing
        /// postChartObjectsArrayList before SetDataNPP matters because SetDataNPP adds a fresh
        /// regression line as a post-chart object, so an earlier line would otherwise stay on the
        /// chart. Limits are added before the data and styling, and BuildChart is called only once
        /// every setting is in place.
        /// </summary>
        private void initSPCProbabilityPlot(Object uc)
        {
            checkPSAC(PSACType.ControlSPC);
            initStatsList(statsList, false, false);

            spcNPP = (ProbabilityChart)uc;
            spcNPP.postChartObjectsArrayList.Clear();

            this.DoNPPLimits();
            this.SetDataNPP(0);

            spcNPP.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcNPP.YAxisTitle.ChartObjEnable = 0;
            spcNPP.XAxisTitle.ChartObjEnable = 0;

            DoNPPTitles();
            // The three DoAxes calls share the same X axis and X labels, so only the Y axis being
            // styled changes between them: the two value axes and the sigma axis.
            DoAxes(spcNPP.XAxisLab, spcNPP.YAxisLab1, spcNPP.XAxis, spcNPP.YAxis1);
            DoAxes(spcNPP.XAxisLab, spcNPP.YAxisLab2, spcNPP.XAxis, spcNPP.YAxis2);
            DoAxes(spcNPP.XAxisLab, spcNPP.SigmaAxisLab, spcNPP.XAxis, spcNPP.SigmaAxis);

            // These settings come after DoAxes for the sigma axis, so they override whatever tick
            // and label direction DoAxes set there.
            spcNPP.SigmaAxis.AxisTickDir = 0;
            spcNPP.SigmaAxisLab.AxisLabelsDir = 2;

            DoGridLines(spcNPP.XGrid, spcNPP.YGrid);

            DoNPPColors();

            int decPos = 0;
            // The tooltip's X decimal places change only when the decimals statistic can be read
            // as an integer; otherwise the template keeps its default format.
            bool isInt = chtFamily.IsStatInt(0, VStatItem.Std_NUMDEC, out decPos);
            if (isInt) {
                spcNPP.xValueTemplate.DecimalPos = decPos;
                spcNPP.Datatooltip.SetXValueTemplate(spcNPP.xValueTemplate);
            }
            spcNPP.BuildChart();
        }

        /// <summary>
        /// Adds horizontal limit lines according to the NPP limits bitmask from chartOptions. Each
        /// bit is tested on its own, so several bits can be set together. Bits 1 and 2 draw in the
        /// Spec line style and bits 4 through 128 in the Control style. A line is added only when
        /// chtFamily can supply its statistic as a double for retrieval 0. For example, showLimits
        /// = 5 sets bits 1 and 4, which gives the upper and lower spec lines plus the two stNPPCL
        /// lines.
        /// </summary>
        private void DoNPPLimits()
        {
            double statValue = 0.0;
            int showLimits = chartOptions.GetLimits(Limits.NPPDef);

            // Limit labels are turned off under SmartLimits mode 2, which matches the wider plot
            // border DoNPPTitles uses in that mode.
            spcNPP.DrawLimitLabels = (chartOptions.SmartLimits != 2);

            if (DRANERELMath.BitIsSet(showLimits, 1)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Spec), chartOptions.GetLineWidth(Lines.Spec),
                    chartOptions.GetLineType(Lines.Spec));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.Std_INDUS, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.USLabel),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
                if (chtFamily.IsStatDbl(0, VStatItem.Std_INDLS, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.LSLabel),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
            if (DRANERELMath.BitIsSet(showLimits, 2)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Spec), chartOptions.GetLineWidth(Lines.Spec),
                    chartOptions.GetLineType(Lines.Spec));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.Std_INDUS, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.USLabel),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
            if (DRANERELMath.BitIsSet(showLimits, 4)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Control), chartOptions.GetLineWidth(Lines.Control),
                    chartOptions.GetLineType(Lines.Control));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.stNPPCLUp, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.Limit1SigUp),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
                if (chtFamily.IsStatDbl(0, VStatItem.stNPPCLLo, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.Limit1SigLow),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
            if (DRANERELMath.BitIsSet(showLimits, 8)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Control), chartOptions.GetLineWidth(Lines.Control),
                    chartOptions.GetLineType(Lines.Control));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.stNPPCLUp, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.HighCtrl1Sig),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
            if (DRANERELMath.BitIsSet(showLimits, 16)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Control), chartOptions.GetLineWidth(Lines.Control),
                    chartOptions.GetLineType(Lines.Control));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.stNPPDirLLo, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.Limit2SigLow),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
                if (chtFamily.IsStatDbl(0, VStatItem.stNPPDirLUp, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.Limit2SigUp),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
            if (DRANERELMath.BitIsSet(showLimits, 32)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Control), chartOptions.GetLineWidth(Lines.Control),
                    chartOptions.GetLineType(Lines.Control));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.stNPPDirLUp, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.HighCtrl2SigDef),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
            if (DRANERELMath.BitIsSet(showLimits, 64)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Control), chartOptions.GetLineWidth(Lines.Control),
                    chartOptions.GetLineType(Lines.Control));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.MeanMinus3SD, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.Limit3SigLow),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
                if (chtFamily.IsStatDbl(0, VStatItem.MeanPlus3SD, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.Limit3SigUp),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
            if (DRANERELMath.BitIsSet(showLimits, 128)) {
                ChartAttribute cAtt = new ChartAttribute(
                    chartOptions.GetLineColor(Lines.Control), chartOptions.GetLineWidth(Lines.Control),
                    chartOptions.GetLineType(Lines.Control));
                Color limFontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

                if (chtFamily.IsStatDbl(0, VStatItem.MeanPlus3SD, out statValue)) {
                    spcNPP.AddLimit(statValue, cAtt, chartOptions.GetLabel(Labels.HighCtrl3SigDef),
                        chartOptions.GetChartFont(ChartFonts.ControlLabels), limFontColor);
                }
            }
        }

        private void DoNPPColors()
        {
            // Data point symbol, colour and size all come from the Data marker settings.
            spcNPP.ProbabilityPlot.SetScatterPlotSymbol(chartOptions.GetMarkerType(Markers.Data));
            spcNPP.ProbabilityPlot.SetColor(chartOptions.GetMarkerColor(Markers.Data));

            spcNPP.ProbabilityPlot.ChartObjAttributes.SymbolSize = chartOptions.GetMarkerWidth(Markers.Data);
            // Setting segmentAttributesArrayList to null leaves the per-segment styling empty, so
            // every point uses the single colour set above.
            spcNPP.ProbabilityPlot.segmentAttributesArrayList = null;
        }

        /// <summary>
        /// Lays out the titles and derives the plot border from them. Each setChartTitle call
        /// returns its title's height as a fraction of the view height, and these are summed into
        /// curY. The border's top edge is then 0.05 below that total. For example, if the titles
        /// take 0.10 in all, Y1 is 0.15, and the height is 0.82 under SmartLimits 2 or 0.78
        /// otherwise.
        /// </summary>
        private void DoNPPTitles()
        {
            double curY = setChartTitle(spcNPP.MainTitle, Labels.Title1, 0.0, 0, spcNPP);
            curY += setChartTitle(spcNPP.SubHead, Labels.Title2, 2.0, 0, spcNPP);
            curY += setChartTitle(spcNPP.SubHead3, Labels.Title3, 8.0, 0, spcNPP);
            spcNPP.DefaultGraphBorder.SetY1(0.05 + curY);

            // Mode 2 starts the plot further left (0.02 rather than 0.07), makes it wider (0.88
            // rather than 0.83) and extends it lower (0.97 rather than 0.93).
            if (chartOptions.SmartLimits == 2) {
                // Using the SmartLimit spec, so amend the default graph border.
                spcNPP.DefaultGraphBorder.Height = 0.97 - spcNPP.DefaultGraphBorder.GetY1();
                spcNPP.DefaultGraphBorder.SetX1(0.02);
                spcNPP.DefaultGraphBorder.Width = 0.88;
            } else {
                spcNPP.DefaultGraphBorder.Height = (0.93 - spcNPP.DefaultGraphBorder.GetY1());
                spcNPP.DefaultGraphBorder.SetX1(0.07);
                spcNPP.DefaultGraphBorder.Width = 0.83;
            }
        }

        /// <summary>
        /// Turns the raw values into ten equal-width bins. Each bin is plotted at its midpoint
        /// against the cumulative percentage up to the middle of that bin. For example, with min 0
        /// and max 20 the increment is 2, binStart holds 0, 2, …, 20 (11 edges), and the midpoints
        /// are 1, 3, …, 19. With n = 50, a first bin of 5 gives 5/50/2*100 = 5 percent, and
        /// cumPercent becomes 10. A second bin of 10 then gives 10 + 10 = 20 percent.
        /// </summary>
        private void SetDataNPP(int statIndex)
        {
            int bins = 10;
            // A bin array holds bins + 1 edges, so the last bin has both a start and an end edge.
            DoubleArray binStart = new DoubleArray(bins + 1);
            DoubleArray data = getIndDoubleArray(statIndex);
            int n = data.Length;
            double minVal = ChartSupport.GetMinimum(data);
            double maxVal = ChartSupport.GetMaximum(data);
            double range = maxVal - minVal;
            double binIncrement = range / bins;

            for (int j = 0; j < (int)binStart.Length; j++) {
                binStart[j] = minVal + (j * binIncrement);
            }

            DoubleArray freqByBin = new DoubleArray(bins);

            SPCArrayStatistics.CalcFrequencyBins(data, binStart, freqByBin);

            DoubleArray percentBins = new DoubleArray(bins);

            // The first bin has no earlier bins, so its plotted value is just half its own share.
            percentBins[0] = freqByBin[0] / n / 2 * 100;

            // cumPercent always holds the full percentage of all bins so far. Each later bin's
            // plotted value adds only half its own share to that total.
            double cumPercent = freqByBin[0] / n * 100;  // track cumulative percentage

            for (int j = 1; j < (int)freqByBin.Length; j++) {
                percentBins[j] = cumPercent + freqByBin[j] / n / 2 * 100;
                cumPercent = cumPercent + freqByBin[j] / n * 100;
            }

            // Cloning keeps binStart intact while the midpoints are written over the copy.
            DoubleArray newFreq = (DoubleArray)binStart.Clone();

            for (int j = 0; j < (int)newFreq.Length - 1; j++) {
                newFreq[j] = (binStart[j] + binStart[j + 1]) / 2;
            }

            // Dropping the final slot leaves exactly as many midpoints as bins, so the X and Y
            // arrays passed to InitProbabilityChart have the same length.
            newFreq.RemoveAt(newFreq.Length - 1);

            spcNPP.InitProbabilityChart(newFreq.GetElements(), percentBins.GetElements());
            spcNPP.InitProbabilityDatasets();

            calcRegrLine(newFreq, percentBins);
        }

        /// <summary>
        /// Fits a least-squares line through the plotted points and adds it as a two-point line
        /// plot. The percentages are first scaled to fractions and mapped through the YAxis2 scale
        /// with ConvertCoord(0, pt, 1), and the fit is done in those converted values. The two end
        /// Y values are then mapped back with the arguments reversed, ConvertCoord(1, pt, 0). The
        /// line runs from the first midpoint to the last.
        /// </summary>
        private void calcRegrLine(DoubleArray newFreq, DoubleArray plot)
        {
            DoubleArray vplot = (DoubleArray)plot.Clone();

            for (int j = 0; j < (int)vplot.Length; j++) {
                Point2D pt = new Point2D(newFreq[j], plot[j] / 100);
                Point2D newpt = spcNPP.YAxis2.ChartObjScale.ConvertCoord(0, pt, 1);
                vplot[j] = newpt.GetY();
            }

            //
            // Start the regression line calculations.
            //
            double SX = SPCArrayStatistics.GetSum(newFreq);
            double SY = SPCArrayStatistics.GetSum(vplot);
            // GetSSQ is used here as the sum of squares of X in the usual slope formula.
            double X2 = SPCArrayStatistics.GetSSQ(newFreq);
            double Y2 = SPCArrayStatistics.GetSSQ(vplot);

            double XY = 0.0;

            for (int j = 0; j < (int)newFreq.Length; j++) {
                XY += newFreq[j] * vplot[j];
            }

            // When the X values give no spread (n·ΣX² not greater than (ΣX)²), the slope stays 0
            // and the line is flat at the mean of the converted Y values. Worked example: x = 1,
            // 3, 5 and y = 2, 4, 6 give SX = 9, SY = 12, X2 = 35 and XY = 44, so slope = (132 −
            // 108)/(105 − 81) = 1 and yint = (12 − 9)/3 = 1.
            double slope = 0.0;

            if (newFreq.Length * X2 > SX * SX) {
                slope = (newFreq.Length * XY - SX * SY) / (newFreq.Length * X2 - SX * SX);
            }

            // Calculate the Y-intercept.
            double yint = (SY - slope * SX) / newFreq.Length;
            double x1 = newFreq[0];
            double y1 = (slope * x1) + yint;
            double x2 = newFreq[newFreq.Length - 1];
            double y2 = (slope * x2) + yint;

            Point2D ndc1 = new Point2D(x1, y1);
            Point2D pt1 = spcNPP.YAxis2.ChartObjScale.ConvertCoord(1, ndc1, 0);
            y1 = pt1.GetY();
            Point2D ndc2 = new Point2D(x2, y2);
            Point2D pt2 = spcNPP.YAxis2.ChartObjScale.ConvertCoord(1, ndc2, 0);
            y2 = pt2.GetY();

            double[] xData = new[] { x1, x2 };
            double[] yData = new[] { y1, y2 };
            SimpleDataset regLine = new SimpleDataset("Primary FH High Limit", xData, yData);
            ChartAttribute SDAtt = new ChartAttribute(chartOptions.GetLineColor(Lines.Data),
                chartOptions.GetLineWidth(Lines.Data), chartOptions.GetLineType(Lines.Data));
            // The line is drawn in the Data line style on the chart's coordinate system.
            SimpleLinePlot postObj = new SimpleLinePlot(spcNPP.CoordinateSystem, regLine, SDAtt);
            // Add Calculated line to the collection of lines.  Done to allow the lines to be stacked
            // in a specific order with data on top of them.
            this.spcNPP.AddPostChartObject(postObj);
        }

        #endregion Initialize

        #region SPC Helper Methods

        /// <summary>
        /// Returns the control-limit data at index, or null when the chart holds no more than index
        /// entries, so callers must check for null.
        /// </summary>
        private SPCControlPlotObjectData getControlLimitData(SPCChartObjects chart, int index)
        {
            if (chart.ControlLimitData.Count > index) {
                return (SPCControlPlotObjectData)(chart.GetControlLimitData(index));
            }
            return null;
        }

        #endregion SPC Helper Methods

        #region Protected Methods

        /// <summary>
        /// Sets a title's text, colour and font by its type, enables it, and returns its height as
        /// a fraction of the view's preferred height. For example, a 24-pixel title on a 600-pixel
        /// view returns 0.04. An empty Title2 or Title3 returns 0 and so takes no space, while
        /// Title1 is always measured even when its text is empty. The offset is applied only when
        /// positive, and Title1 ignores it.
        /// </summary>
        private double setChartTitle(ChartTitle chtTitle, Labels titleType, double offset, int statIndex, ChartView cv)
        {
            switch (titleType) {
                case Labels.Title1:
                    chtTitle.TextString = chartOptions.GetLabel(Labels.Title1);
                    chtTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title1));
                    chtTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title1));
                    break;

                case Labels.Title2:
                    chtTitle.TextString = getTitle(Labels.Title2, statIndex);
                    if (offset > 0) {
                        chtTitle.SetTitleOffset(offset);
                    }
                    chtTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title2));
                    chtTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title2));
                    break;

                case Labels.Title3:
                    chtTitle.TextString = getTitle(Labels.Title3, statIndex);
                    // With reduced variable data, the Title3 text gets the
                    // ChartStr.OverpackChtTitle note appended to it.
                    if (this.chtFamily.ReducedVarData) {
                        chtTitle.TextString = chtTitle.TextString + " " + ChartStr.OverpackChtTitle;
                    }
                    if (offset > 0) {
                        chtTitle.SetTitleOffset(offset);
                    }
                    chtTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title3));
                    chtTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title3));
                    break;
            }

            double percentHeight = 0.0;
            chtTitle.ChartObjEnable = 1;

            if (chtTitle.TextString.Length > 0 || titleType == Labels.Title1) {
                chtTitle.ChartObjScale.SetCurrentFont(chtTitle.TextFont);
                percentHeight = chtTitle.GetTextMaxSizeY(cv.CreateGraphics(), 0);
                percentHeight = this.getPercentHeight(percentHeight, cv.PreferredSize.Height);
            }

            return percentHeight;
        }

        /// <summary>
        /// Converts a pixel count to a fraction of the preferred size by plain division, for
        /// example 30 pixels of 600 is 0.05.
        /// </summary>
        private double getPercentWidth(double numPixels, double preferredWidth)
        {
            double retVal;

            retVal = numPixels / preferredWidth;

            return retVal;
        }

        private double getPercentHeight(double numPixels, double preferredHeight)
        {
            double retVal;
            retVal = numPixels / preferredHeight;
            return retVal;
        }

        /// <summary>
        /// Sets up the footer of the control chart spcCC and returns the fraction of the view
        /// height it needs. An empty title disables the footer and returns 0. Otherwise the result
        /// is the text height fraction plus the space below the scroll bar (1 −
        /// ScrollBarBottomPosition) plus 1.5 scroll-bar heights. For example, bottom 0.95 with a
        /// 20-pixel bar on a 500-pixel view gives 0.05 + 0.06 = 0.11 before the text height is
        /// added.
        /// </summary>
        private double setChartFooter(ChartTitle footer, string title)
        {
            if (title.Length == 0) {
                footer.ChartObjEnable = 0;
                return 0;
            }

            footer.ChartObjEnable = 1;
            footer.TextString = title;
            footer.SetColor(chartOptions.GetChartFontColor(ChartFonts.AddText));

            // When control data scrolls, the footer offset follows the scroll-bar height (1.2 bar
            // heights); otherwise it is a fixed 2.0.
            if (chartOptions.ControlScrollData) {
                footer.SetTitleOffset(1.2 * spcCC.ScrollBarPixelHeight);
            } else {
                footer.SetTitleOffset(2.0);
            }
            footer.SetTextFont(chartOptions.GetChartFont(ChartFonts.AddText));

            double footerOffset = (1 - spcCC.ScrollBarBottomPosition
                                   + this.getPercentHeight(1.5 * spcCC.ScrollBarPixelHeight, spcCC.PreferredSize.Height));

            // Only the ImrX chart type changes the footer's TitlePosition.
            if (chtEnum == ChartType.ImrX) {
                footer.TitlePosition = 1;
            }

            double footerPercentWidth = getPercentHeight(footer.GetTextMaxSizeY(spcCC.CreateGraphics(), 0), spcCC.PreferredSize.Height);
            footerPercentWidth = footerPercentWidth + footerOffset;
            return footerPercentWidth;
        }

        #endregion Protected Methods

        #region RTF
        /// <summary>
        /// Renders the current chart view as a JPEG and places it on the clipboard. Nothing happens
        /// when setChartView returns null. Any exception from rendering or the clipboard is shown
        /// to the user through ChartMsg instead of being passed to the caller. AppendRichText
        /// relies on this to paste the chart.
        /// </summary>
        public void ClipboardPic()
        {
            BufferedImage bpic = null;
            ChartView cv = setChartView();
            if (cv != null) {
                bpic = new BufferedImage(cv, System.Drawing.Imaging.ImageFormat.Jpeg);
                if (bpic != null) {
                    try {
                        bpic.Render();
                        bpic.PutImageOnClipboard();
                    } catch (System.Exception) {
                        ChartMsg.Show(ChartStr.ClipboardFail);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the current content as plain text, using the first available source in this
        /// order: data table, statistics list, no-data list, note. With a data table, the
        /// statistics list is added after a blank line only when ShowStats is on.
        /// </summary>
        public void ClipboardText()
        {
            string s = string.Empty;
            if (dataTbl != null) {
                s = dataTbl.GetText();
                if (this.statsList != null && this.chartOptions.ShowStats) {
                    s = s + "\r\n\r\n" + this.statsList.GetText();
                }
            } else if (this.statsList != null) {
                s = statsList.GetText();
            } else if (this.noDataList != null) {
                s = noDataList.GetText();
            } else if (this.dtNote != null) {
                s = dtNote.GetText();
            }
            // With no source set, or empty text, the clipboard is cleared.
            if (s.Length > 0) {
                Clipboard.SetText(s);
            } else {
                Clipboard.Clear();
            }
        }

        /// <summary>
        /// Puts the note's RTF on the clipboard, or an empty string when there is no note, so that
        /// AppendRichText can paste formatted note text.
        /// </summary>
        public void ClipboardRtf()
        {
            string s = string.Empty;
            if (this.dtNote != null) {
                s = dtNote.Rtf;
            }
            Clipboard.SetText(s, TextDataFormat.Rtf);
        }

        /// <summary>
        /// Returns false when the stSPCIdGrp statistic of the given retrieval is 2 or 3, and true
        /// for any other value.
        /// </summary>
        private bool MRChart_OK(int statIndex)
        {
            int idGrp = 0;
            chtFamily.IsStatInt(statIndex, VStatItem.stSPCIdGrp, out idGrp);
            return (idGrp != 2 && !(idGrp == 3));
        }

        /// <summary>
        /// Returns false when the largest subgroup size is 1, and true otherwise.
        /// </summary>
        private bool RChart_OK(int statIndex)
        {
            int subGroupSize = this.maxSubSize(statIndex);
            return !(subGroupSize == 1) ;
        }
		
		
		#endregion RTF
		
		#region Html
		
        /// <summary>
        /// Returns nameForAll unchanged.
        /// </summary>
        public string StatListForAll()
        {
            return this.nameForAll;
        }

        /// <summary>
        /// Returns an HTML fragment for the current content. A chart view takes priority: it is
        /// saved as a JPEG in the same folder as fileName under a new name from
        /// DRANERELStrings.GetNewFileName. The result is an IMG tag with a relative SRC, so the
        /// HTML page and the image must stay together. If fileName is null, the chart case yields
        /// an empty body. Otherwise the first non-null source among dataTbl, statsList, noDataList
        /// and dtNote supplies the body.
        /// </summary>
        public string HtmlBody(string fileName, bool addExtra)
        {
            string ret = string.Empty;
            ChartView cv = null;
            cv = setChartView();
            if (cv != null) {
                if (fileName != null) {
                    // The folder path gets a backslash added so GetNewFileName can join it
                    // straight to the file root.
                    string folder = Path.GetDirectoryName(fileName) + "\\";
                    string jpgRoot = DRANERELStrings.FileNameRoot(Path.GetFileNameWithoutExtension(fileName), 8);
                    string jpgFile = DRANERELStrings.GetNewFileName(folder, jpgRoot, "jpg");
                    SaveAsFile(jpgFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                    string picProps = main.sys.GetStr(SysItem.HtmlImgHdr.ToString());
                    ret = "<IMG SRC=\"" + Path.GetFileName(jpgFile) + "\" " + picProps + ">";
                }
            } else if (dataTbl != null) {
                ret = dataTbl.HtmlBody(false);
            } else if (statsList != null) {
                ret = statsList.HtmlBody();
            } else if (noDataList != null) {
                ret = noDataList.HtmlBody();
            } else if (dtNote != null) {
                ret = dtNote.HtmlBody();

            } else if (this.dashboard != null) {
            }

            // Extras are added only when the caller asks for them and the NoHtmlExtra system
            // setting equals the exact string "False".
            if (addExtra && main.sys.GetStr(SysItem.NoHtmlExtra.ToString()) == "False") {
              string LineEnd = "\r\n";
              if (cv != null) {
                StringArray extra = cv.ExtraArray;
                System.Collections.ArrayList extraColor = cv.ExtraArrayColor;

                // The chart's extra lines become a table. The first line is the header row, later
                // lines are right-aligned data rows, and tabs inside a line split it into cells.
                // Each row's font colour comes from ExtraArrayColor at the same index, or black
                // when there is no colour list.
                if (extra.Length > 0) {
                  ret = ret + LineEnd + "<p>" + LineEnd;

                  string olClrs = main.sys.GetStr(SysItem.HtmlDataHdr.ToString());

                  string sExtra = HTML.TableTag("<table" + HTML.DefaultTableAttr() + ">", olClrs) + LineEnd;

                  // A background colour attribute is added only when the statistics table colour
                  // is not white, so white tables keep the default look.
                  if (chartOptions.GetTableBackColor(TableFonts.StatTable) != Color.White) {
                    sExtra = HTML.TableTag(sExtra, " bgcolor=" + DRANERELStrings.ColorAsString(chartOptions.GetTableBackColor(TableFonts.StatTable), true));
                  }

                  for (int j = 0; j < extra.Length; j++) {
                    string fntClr = string.Empty;
                    string fntEnd = string.Empty;
                    if (j == 0) {
                      if (extraColor != null) {
                        HTML.BuildFontString(ref fntClr, ref fntEnd, chartOptions.GetTableFont(TableFonts.StatTable), (Color)extraColor[j]);
                        sExtra = sExtra + "<tr><th>" + fntClr + HTML.CheckBlankTabs(extra[j]).Replace("\t", fntEnd + "</th><th>" + fntClr) + fntEnd + "</th></tr>" + LineEnd;
                      } else {
                        HTML.BuildFontString(ref fntClr, ref fntEnd, chartOptions.GetTableFont(TableFonts.StatTable), Color.Black);
                        sExtra = sExtra + "<tr><th>" + fntClr + HTML.CheckBlankTabs(extra[j]).Replace("\t", fntEnd + "</th><th>" + fntClr) + fntEnd + "</th></tr>" + LineEnd;
                      }
                    } else {
                      if (extraColor != null) {
                          HTML.BuildFontString(ref fntClr, ref fntEnd, chartOptions.GetTableFont(TableFonts.StatTable), (Color)extraColor[j]);
                          sExtra = sExtra + "<tr><td align=right>" + fntClr + HTML.CheckBlankTabs(extra[j]).Replace("\t", fntEnd + "</td><td align=right>" + fntClr) + fntEnd + "</td></tr>" + LineEnd;
                      } else {
                        HTML.BuildFontString(ref fntClr, ref fntEnd, chartOptions.GetTableFont(TableFonts.StatTable), Color.Black);
                        sExtra = sExtra + "<tr><td align=right>" + fntClr + HTML.CheckBlankTabs(extra[j]).Replace("\t", fntEnd + "</td><td align=right>" + fntClr) + fntEnd + " </td></tr>" + LineEnd;
                      }
                    }
                  }
                  sExtra = sExtra + "</table>";

                  ret = ret + sExtra ;
                }
              }
              // Mgram and Histogram charts never get the statistics list appended, while all other
              // chart types get it after a paragraph break.
              if (this.chtEnum != ChartType.Mgram
                && this.chtEnum != ChartType.Histogram && this.statsList != null) {
                ret = ret + LineEnd + "<p>" + LineEnd;
                ret = ret + this.statsList.HtmlBody();
              }
            }
            return ret;
        }

        /// <summary>
        /// Works like HtmlBody but for a slideshow page. The image name comes from fileName with
        /// ".htm" replaced by ".jpg". The IMG tag carries the fixed id HSIimg and a style that
        /// scales the picture to fit its container. No extras or statistics are appended, and the
        /// data table is rendered with true instead of false.
        /// </summary>
        public string HtmlBodyForSlideshow(string fileName)
        {
            string ret = string.Empty;
            ChartView cv = null;
            cv = setChartView();
            if (cv != null) {
                string jpgFile = fileName.Replace(".htm", ".jpg");
                SaveAsFile(jpgFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                ret = "<IMG id=\"HSIimg\" SRC=\"" + Path.GetFileName(jpgFile) + "\" style=\"max-width: 100%; max-height: 100%;\" >";
            } else if (dataTbl != null) {
                ret = dataTbl.HtmlBody(true);
            } else if (statsList != null) {
                ret = statsList.HtmlBody();
            } else if (noDataList != null) {
                ret = noDataList.HtmlBody();
            } else if (dtNote != null) {
                ret = dtNote.HtmlBody();
            } else if (this.dashboard != null) {
            }
            return ret;
        }

        #endregion Html

        #region Report Worksheet methods

        /// <summary>
        /// Reports whether setChartView returns a chart, calling it each time.
        /// </summary>
        public bool hasChartView()
        {
            return (this.setChartView() != null);
        }

        /// <summary>
        /// Appends the current content to a RichTextBox, first adding a blank line when the box
        /// already has text. Charts and notes travel through the clipboard (ClipboardPic or
        /// ClipboardRtf, then Paste), so whatever the clipboard held before is replaced. Other
        /// sources write their RTF straight into the box.
        /// </summary>
        public void AppendRichText(RichTextBox rtb)
        {
            string LineEnd = "\r\n";
            if (rtb.TextLength > 0) {
                rtb.AppendText(LineEnd + LineEnd);
            }
            ChartView cv = null;
            cv = setChartView();
            if (cv != null) {
                ClipboardPic();
                rtb.Paste();

                StringArray extra = cv.ExtraArray;

                // Extra lines are written only under the same "False" NoHtmlExtra setting that
                // HtmlBody uses. The first line keeps the current colour, later lines take their
                // colour from ExtraArrayColor, and the colour is reset to black at the end so
                // later text is not tinted.
                if (extra.Length > 0 && main.sys.GetStr(SysItem.NoHtmlExtra.ToString()) == "False") {
                    System.Collections.ArrayList extraColor = cv.ExtraArrayColor;
                    rtb.AppendText(LineEnd + LineEnd);
                    for (int j = 0; j < extra.Length; j++) {
                        if (extraColor != null && j > 0) {
                            rtb.SelectionColor = (Color)extraColor[j];
                        }
                        rtb.AppendText(extra[j] + LineEnd);
                    }
                    rtb.SelectionColor = Color.Black;
                }
            } else if (dataTbl != null) {
                dataTbl.GetTextRTF(rtb);
                if (this.statsList != null && chartOptions.ShowStats) {
                    statsList.GetTextRTF(rtb);
                }
            } else if (this.statsList != null) {
                statsList.GetTextRTF(rtb);
            } else if (noDataList != null) {
                noDataList.GetTextRTF(rtb);
            } else if (dtNote != null) {
                ClipboardRtf();
                rtb.Paste();
            }
            // As in HtmlBody, every type except Mgram and Histogram gets the statistics list at
            // the end, under the same NoHtmlExtra check.
            if (this.chtEnum != ChartType.Mgram
                && this.chtEnum != ChartType.Histogram) {
                if (this.statsList != null && main.sys.GetStr(SysItem.NoHtmlExtra.ToString()) == "False") {
                    rtb.AppendText(LineEnd + LineEnd);
                    this.statsList.GetTextRTF(rtb);
                }
            }
        }

        /// <summary>
        /// Returns plain text for the current content. For a chart, the text is the given caption
        /// followed by the extra lines, one per line. Otherwise it is the text of the first
        /// available source. The statistics list is added last for any type except Mgram, Histogram
        /// and Xtra, with no NoHtmlExtra check here.
        /// </summary>
        public string GetText(string caption)
        {
            string LineEnd = "\r\n";
            string retStr = string.Empty;
            ChartView cv = null;
            cv = setChartView();
            if (cv != null) {
                retStr = caption;
                StringArray extra = cv.ExtraArray;
                if (extra.Length > 0) {
                    retStr = retStr + LineEnd + LineEnd;
                    for (int j = 0; j < extra.Length; j++) {
                        retStr = retStr + extra[j] + LineEnd;
                    }
                }
            } else if (dataTbl != null) {
                retStr = dataTbl.GetText();
            } else if (statsList != null) {
                retStr = statsList.GetText();
            } else if (noDataList != null) {
                retStr = noDataList.GetText();
            } else if (dtNote != null) {
                retStr = dtNote.GetText();
            }
            if (this.chtEnum != ChartType.Mgram
                && this.chtEnum != ChartType.Histogram
                && this.chtEnum != ChartType.Xtra
                && this.statsList != null) {
                retStr = retStr + LineEnd + LineEnd;
                retStr = retStr + statsList.GetText();
            }
            return retStr;
        }

        #endregion Report Worksheet methods

        #region Initialize

        /// <summary>
        /// Fills the statistics table control with one column per statistic in the chosen report
        /// and one row per retrieval. If no report name is saved, the user picks one in a dialog
        /// and the choice is saved back to chartOptions. With no dialog, in silent mode or when the
        /// user cancels, a message is shown in the table instead. The SPC and DMS report types are
        /// stored separately.
        /// </summary>
        private void initStatTable(object uc)
        {
            dataTbl = (DRANERELDataTable)uc;
            dataTbl.SetFont(chartOptions.GetTableBackColor(TableFonts.StatTable),
                            chartOptions.GetTableForeColor(TableFonts.StatTable),
                            chartOptions.GetTableFont(TableFonts.StatTable),
                            chartOptions.GetTableColorAlt(TableFonts.StatTable),
                            chartOptions.GetChartColor(ChartColors.Plot),
                            chartOptions.GetChartColor(ChartColors.GridLines));
            dataTbl.PrintTitle = chartOptions.GetLabel(Labels.Title1);

            bool isSPC = chtFamily.SPC;
            DataTable dt = new DataTable();
            ReportType rType = isSPC ? ReportType.StatisticsTableSPC : ReportType.StatisticsTableDMS;
            string reportName = chartOptions.GetReportName(rType);
            if (reportName.Length == 0) {
                if (srd == null || ChartMsg.SilentMode) {
                    dataTbl.SetMessage(ChartStr.ReportNotSet);
                    return;
                }
                if (srd.ShowDialogOK(parentForm.Text, false) && srd.Selected() != null) {
                    reportName = srd.Selected().ToString();
                    chartOptions.SetReportName(rType, reportName, true);
                } else {
                    dataTbl.SetMessage(ChartStr.ReportCancelled);
                    return;
                }
            }

            if (reportName.Length > 0) {
                bool todo = false;
                // This local statsList hides the class field of the same name, and holds statistic
                // ids rather than a list control.
                List<int> statsList = null;
                StatsList slist = new StatsList(cfg, ado, isSPC);
                statsList = slist.Statistics(reportName, ref todo);
                // When StatsList has nothing to do for the built-in default report name, PSAC's
                // default list is used instead.
                if (todo == false && reportName == JalleRio.Properties.Resources.Default) {
                    statsList = PSAC.DefaultList(isSPC);
                    todo = true;
                }
                if (todo && statsList.Count > 0) {
                    foreach (int statistic in statsList) {
                        if (isSPC) {
                            // In SPC reports, int.MaxValue entries get no column, and the row loop
                            // skips them too.
                            if (statistic != int.MaxValue) {
                                string statLabel = chtFamily.StatLabel(0, statistic).Trim();
                                int ix = 1;
                                // Repeated labels get a numeric suffix so that DataTable column
                                // names stay unique. For example, two statistics labelled "Mean"
                                // become "Mean" and "Mean (2)".
                                while (dt.Columns.Contains(statLabel)) {
                                    ix++;
                                    statLabel = chtFamily.StatLabel(0, statistic).Trim() + " (" + ix.ToString() + ")";
                                }
                                dt.Columns.Add(statLabel, typeof(System.String));
                            }
                        } else {
                            string statLabel = chtFamily.StatLabel(0, statistic).Trim();
                            int ix = 1;
                            while (dt.Columns.Contains(statLabel)) {
                                ix++;
                                statLabel = chtFamily.StatLabel(0, statistic).Trim() + " (" + ix.ToString() + ")";
                            }
                            dt.Columns.Add(statLabel, typeof(System.String));
                        }
                    }
                    // A retrieval with no data rows is skipped only when SkipNoDataMultCharts or
                    // DynamicDesktop is set. Otherwise every retrieval gets a row, even an empty
                    // one.
                    for (int retrInd = 0; retrInd < chtFamily.RetrievalCount(); ++retrInd) {
                        if (!(chartOptions.SkipNoDataMultCharts || chtFamily.DynamicDesktop) || chtFamily.Data(retrInd, ChartType.Default).Rows.Count > 0) {
                            List<string> row = new List<string>();
                            foreach (int statistic in statsList) {
                                // This uses the same int.MaxValue skip as the column loop, so each
                                // row has exactly as many values as there are columns.
                                if (isSPC && statistic == int.MaxValue) {
                                    continue;
                                }
                                row.Add(chtFamily.StatStr(retrInd, statistic).Trim());
                            }
                            dt.Rows.Add(row.ToArray());
                        }
                    }
                    dataTbl.FillGrid(dt, string.Empty);
                    // With no rows, the message names what had no data: the SPC trace label when a
                    // process id is set, the process label for DMS process retrievals, or else the
                    // part label.
                    if (dt.Rows.Count == 0) {
                        string procTrace;
                        RetrChoices rc = chtFamily.GetRetrChoices(chartOptions, ChartType.Standard);
                        if (chtFamily.SPC && rc.ProcID > 0) {
                            procTrace = cfg.TraceLabel(rc.ProcID);
                        } else if (!chtFamily.SPC && rc.Process) {
                            procTrace = cfg.GetCfgStr(CfgItem.proclabel);
                        } else {
                            procTrace = cfg.GetCfgStr(CfgItem.partlabel);
                        }
                        dataTbl.SetMessage(DRANERELStrings.GetResourceString(ChartStr.NoDataRowsForReport, procTrace));
                    }
                } else {
                    // This message is shown when the report gives no statistics to do, or an empty
                    // list.
                    dataTbl.SetMessage(DRANERELStrings.GetResourceString(ChartStr.NoStatsForReport, reportName));
                }
            }
        }
		#endregion Initialize
    }
}
