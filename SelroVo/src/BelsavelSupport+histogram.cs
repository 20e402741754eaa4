/*
 * Sends printing and saving to whichever output object this instance holds, and sets up the
 * frequency histogram chart spcH for one statistic. PrintPage and the SaveAsFile overloads check
 * their targets in a fixed order and use the first one that is not null. initSPCHisto drives the
 * histogram: it clears the chart, applies chartOptions, adds titles and limit lines, loads data
 * through SetDataH, then colors the bars and adds a curve. SetDataH collects raw values with
 * getIndArray and picks the cell grid with maxCells, ScaleHisto and lfnInc. DoHLimits runs before
 * SetDataH, whose scaling reads spcH.limitLineValues, and drawNNCurve reads spcH.HistogramDataset
 * only after SetDataH has called InitFrequencyHistogram.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using JalleRio;

namespace SelroVo
{
	public partial class BelsavelSupport
	{
		/// <summary>
		/// Prints the first target found, in this order: chart view, data table, stats list,
		/// no-data list, note, dashboard. When printerSettings is given, it is copied to both the
		/// page settings and the document, and the dialog is skipped. Without it the dialog must be
		/// confirmed, and cancelling returns false. doStats only decides whether the data table
		/// gets the stats list; the chart view always receives it. Returns false when there is no
		/// target.
		/// </summary>
		public bool PrintPage(object sender, EventArgs e, bool doStats, PrinterSettings printerSettings = null)
		{
			var cnv = setChartView();
			if (cnv != null)
			{
				setPrintObj(cnv);
				if (printerSettings != null)
				{
					printobj.PrintPageSettings.PrinterSettings = printerSettings;
					printobj.PrintDoc.PrinterSettings = printerSettings;
				}

				if (printerSettings != null || printobj.DoPrintDialog())
				{
					// The form's background layout is None for the print call and is set to Tile
					// afterwards.
					parentForm.BackgroundImageLayout = ImageLayout.None;
					cnv.StatListPSAC = statsList;
					cnv.printIndex = 0;
					cnv.extraIndex = 0;
					printobj.DocPrintPage(sender, e);
					parentForm.BackgroundImageLayout = ImageLayout.Tile;
					return true;
				}
				return false;
			}

			else if (dataTbl != null)
			{
				if (doStats)
				{
					dataTbl.StatListPSAC = statsList;
				} else
				{
					dataTbl.StatListPSAC = null;
				}
				return dataTbl.PrintPage(printerSettings);
			}

			else if (statsList != null)
			{
				return statsList.PrintPage(printerSettings);
			}

			else if (noDataList != null)
			{
				return noDataList.PrintPage(printerSettings);
			}

			else if (dtNote != null)
			{
				return dtNote.PrintPage(printerSettings);
			}

			else if (dashboard != null)
			{
				return dashboard.PrintPage(printerSettings);
			}

			return false;
		}

		/// <summary>
		/// Renders the current chart view into an image of the given format and saves it; does
		/// nothing when setChartView returns null, so tables and lists are not saved by this
		/// overload.
		/// </summary>
		public void SaveAsFile(string fileName, ImageFormat imgFmt)
		{
			BufferedImage bufImg = null;
			var cnv = setChartView();
			if (cnv != null)
			{
				bufImg = new BufferedImage(cnv, imgFmt);
				if (bufImg != null)
				{
					bufImg.Render();
					bufImg.SaveImage(fileName);
				}
			}
		}

		/// <summary>
		/// Returns the bitmap of a JPEG-format BufferedImage rendered from the chart view, or null
		/// when there is no chart view.
		/// </summary>
		public Bitmap GetImage()
		{
			BufferedImage bufImg = null;
			var cnv = setChartView();
			if (cnv != null)
			{
				bufImg = new BufferedImage(cnv, ImageFormat.Jpeg);
				if (bufImg != null)
				{
					bufImg.Render();
					return bufImg.bufferedImage;
				}
			}
			return null;
		}

		/// <summary>
		/// Any fileType other than the exact string "RTF" produces HTML. The RTF path builds the
		/// text in a new RichTextBox, resizes its picture with FixPics, and saves it. The HTML path
		/// writes a page titled with chartCaption, with a body tag built from the HTML image
		/// directory setting and a body from HtmlBody.
		/// </summary>
		public void SaveAsFile(string fileName, string fileType, string chartCaption)
		{
			if (fileType == "RTF")
			{
				var rtb = new RichTextBox();
				AppendRichText(rtb);
				FixPics(rtb);
				rtb.SaveFile(fileName);
			}
			else
			{
				var sw = new StreamWriter(fileName, false);
				sw.WriteLine("<html>");
				sw.WriteLine("<head>");
				sw.WriteLine("<title>" + chartCaption + "</title>");
				sw.WriteLine("</head>");
				sw.WriteLine(
					HTML.BodyTag("<body BGCOLOR=\"#FFFFFF\">", 0, main.sys.GetStr(SysItem.Settings_HTMLImageDir.ToString())));
				sw.WriteLine(HtmlBody(fileName, true));
				sw.WriteLine("</body>");
				sw.WriteLine("</html>");
				sw.Close();
			}
		}

		private void FixPics(RichTextBox rtb)
		{
			FixPics(rtb, parentForm.Height, parentForm.Width);
		}

		/// <summary>
		/// Sets the picture to 6.5 inches wide (6.5 × 1440 = 9360 twips) and scales the height by
		/// height/width to keep the shape; a 600 × 800 form gives 9360 × 600 / 800 = 7020 twips.
		/// Only the first \picwgoal and the first \pichgoal after it are changed, and both numbers
		/// are truncated to int.
		/// </summary>
		public static void FixPics(RichTextBox rtb, int height, int width)
		{
			//rtf 6.5 inches in
			//picwgoal9360\pichgoal6433\
			double widthTwips = 6.5d * 1440d;
			//reduce hgoal by same factor as wgoal was reduced - need to preserve aspect ratio
			double heightTwips = widthTwips * height / width;
			var sb = new StringBuilder();
			int lastIndex = 0;
			int gIndex = rtb.Rtf.IndexOf(@"\picwgoal", lastIndex);
			int gEnd = rtb.Rtf.IndexOf(@"\", Math.Max(0, gIndex + 1));
			// The kept text runs through the nine characters of "\picwgoal", the new number is
			// appended, and copying resumes at gEnd, the next backslash, which drops the old
			// number. When the keyword is missing, gIndex is -1 and nothing changes; Math.Max
			// keeps the search start at zero.
			if (gIndex > -1 && gEnd > -1)
			{
				sb.Append(rtb.Rtf.Substring(lastIndex, gIndex - lastIndex + 9) + (int)widthTwips);
				lastIndex = gEnd;
			}

			gIndex = rtb.Rtf.IndexOf(@"\pichgoal", lastIndex);
			// The height number is taken to end at the next space, not at a backslash, and the
			// search starts after the width edit.
			gEnd = rtb.Rtf.IndexOf(" ", Math.Max(0, gIndex + 1));
			if (gIndex > -1 && gEnd > -1)
			{
				sb.Append(rtb.Rtf.Substring(lastIndex, gIndex - lastIndex + 9) + (int)heightTwips);
				lastIndex = gEnd;
			}

			sb.Append(rtb.Rtf.Substring(lastIndex));
			rtb.Rtf = sb.ToString();
		}

		/// <summary>
		/// Saves tables and lists, not the chart. The first non-null of the data table, stats list,
		/// no-data list and note handles the save, and the data table also gets the stats list.
		/// When all four are null, nothing is written.
		/// </summary>
		public void SaveAsFile(string fileName, string fileType, string chartCaption, bool addTitles)
		{
			if (dataTbl != null)
			{
				dataTbl.SaveAsFile(fileName, fileType, chartCaption, addTitles, statsList);
			}
			else if (statsList != null)
			{
				statsList.SaveAsFile(fileName, fileType, chartCaption, addTitles);
			}
			else if (noDataList != null)
			{
				noDataList.SaveAsFile(fileName, fileType, chartCaption, addTitles);
			}
			else if (dtNote != null)
			{
				dtNote.SaveAsFile(fileName, fileType, chartCaption, addTitles);
			}
		}

		/// <summary>
		/// uc is cast directly, so it must be a FrequencyHistogramChart. Post-chart objects and
		/// control limits are cleared first, so curves and limit lines from an earlier setup of the
		/// same chart are not kept.
		/// </summary>
		private void initSPCHisto(object uc, int statIndex, int chartCounter = 0)
		{
			checkPSAC(PSACType.ControlSPC);
			initStatsList(statsList, false, false);
			spcH = (FrequencyHistogramChart) uc;
			spcH.postChartObjectsArrayList.Clear();
			spcH.ClearControlLimits();

			spcH.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
			spcH.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
			spcH.YAxisTitle.ChartObjEnable = 0;
			spcH.XAxisTitle.ChartObjEnable = 0;

			spcH.FrequencyHistogramPlot.SetShowDatapointValue(false);

			spcH.ThreeD = chartOptions.Bar3D;

			if (chtEnum == ChartType.SpcMultCharts)
			{
				DoHTitlesMulti(statIndex, chartCounter);
			}
			else
			{
				DoHTitles(statIndex);
			}

			DoHLimits(statIndex);
			SetDataH(statIndex);

			spcH.ChartOrientation = 1;
			DoAxes(spcH.XAxisLab, spcH.YAxisLab, spcH.XAxis, spcH.YAxis);
			DoGridLines(spcH.XGrid, spcH.YGrid);
			DoHColors();

			DoHCurve(statIndex);
			if (chtEnum != ChartType.SpcMultCharts)
			{
				spcH.BuildChart();
			}
		}

		/// <summary>
		/// Only when chartCounter is 0 is the main title styled and given the combined caption.
		/// Every chart gets MultiHead1 set to its Std_PARTNO statistic, plus an empty but enabled
		/// MultiHead2 in the Title3 style.
		/// </summary>
		private void DoHTitlesMulti(int statIndex, int chartCounter)
		{
			if (chartCounter == 0)
			{
				spcH.MainTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title1));
				spcH.MainTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title1));
				spcH.MainTitle.ChartObjEnable = 1;

				spcH.MainTitle.TextString = ChartStr.MultipleCharts + "  /  " + ChartStr.MultiHistogramCharts;
			}

			spcH.MultiHead1.TextString = chtFamily.StatStr(statIndex, VStatItem.Std_PARTNO);
			spcH.MultiHead1.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title2));
			spcH.MultiHead1.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title2));
			spcH.MultiHead1.ChartObjEnable = 1;

			spcH.MultiHead2.TextString = string.Empty;
			spcH.MultiHead2.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title3));
			spcH.MultiHead2.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title3));
			spcH.MultiHead2.ChartObjEnable = 1;
		}

		/// <summary>
		/// When its chartOptions flag is on, each grid gets enable value 1 and the grid line color,
		/// type and width. Otherwise it gets enable value 2 and its style is left unchanged.
		/// </summary>
		private void DoGridLines(Grid xGrd, Grid yGrd)
		{
			if (chartOptions.XGrid)
			{
				xGrd.SetChartObjEnable(1);
				xGrd.LineColor = chartOptions.GetLineColor(JalleRio.Lines.Grid);
				xGrd.LineStyle = chartOptions.GetLineType(JalleRio.Lines.Grid);
				xGrd.LineWidth = chartOptions.GetLineWidth(JalleRio.Lines.Grid);
			}
			else
			{
				xGrd.SetChartObjEnable(2);
			}

			if (chartOptions.YGrid)
			{
				yGrd.SetChartObjEnable(1);
				yGrd.LineColor = chartOptions.GetLineColor(JalleRio.Lines.Grid);
				yGrd.LineStyle = chartOptions.GetLineType(JalleRio.Lines.Grid);
				yGrd.LineWidth = chartOptions.GetLineWidth(JalleRio.Lines.Grid);
			}
			else
			{
				yGrd.SetChartObjEnable(2);
			}
		}

		/// <summary>
		/// A SmartLimits value of 2 hides both sets of axis labels, and DoHTitles then gives the
		/// plot more room. Otherwise the labels get their fonts and colors. Axis lines and tick
		/// direction are styled in both cases.
		/// </summary>
		private void DoAxes(AxisLabels xAxLab, AxisLabels yAxLab, Axis xAx, Axis yAx)
		{
			if (chartOptions.SmartLimits == 2)
			{
				xAxLab.ChartObjEnable = 0;
				yAxLab.ChartObjEnable = 0;
			}
			else
			{
				xAxLab.ChartObjEnable = 1;
				yAxLab.ChartObjEnable = 1;
				xAxLab.SetTextFont(chartOptions.GetChartFont(ChartFonts.XAxisLabels));
				yAxLab.SetTextFont(chartOptions.GetChartFont(ChartFonts.YAxisLabels));
				xAxLab.SetColor(chartOptions.GetChartFontColor(ChartFonts.XAxisLabels));
				yAxLab.SetColor(chartOptions.GetChartFontColor(ChartFonts.YAxisLabels));
			}

			xAx.LineColor = chartOptions.GetLineColor(JalleRio.Lines.Axis);
			xAx.LineStyle = chartOptions.GetLineType(JalleRio.Lines.Axis);
			xAx.LineWidth = chartOptions.GetLineWidth(JalleRio.Lines.Axis);

			yAx.LineColor = chartOptions.GetLineColor(JalleRio.Lines.Axis);
			yAx.LineStyle = chartOptions.GetLineType(JalleRio.Lines.Axis);
			yAx.LineWidth = chartOptions.GetLineWidth(JalleRio.Lines.Axis);

			xAx.AxisTickDir = chartOptions.TickStyle;
			yAx.AxisTickDir = chartOptions.TickStyle;
		}

		/// <summary>
		/// Percent90 is treated as a solid fill in the data color; any other pattern becomes a
		/// HatchBrush with the data color over the background. The shared attributes are then
		/// copied to each of the numSegments segments as counted when this runs, which in
		/// initSPCHisto is after SetDataH.
		/// </summary>
		private void DoHColors()
		{
			spcH.BarFillColor = chartOptions.GetChartColor(ChartColors.Data);

			spcH.FrequencyHistogramPlot.ChartObjAttributes.FillFlag = true;
			if (chartOptions.DataPattern == HatchStyle.Percent90)
			{
				spcH.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush = new SolidBrush(chartOptions.GetChartColor(ChartColors.Data));
			}else
			{
				spcH.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush = new HatchBrush(chartOptions.DataPattern,
					chartOptions.GetChartColor(ChartColors.Data), chartOptions.GetChartColor(ChartColors.Background));
			}
			for (var i = 0; i < spcH.FrequencyHistogramPlot.numSegments; i++)
			{
				spcH.FrequencyHistogramPlot.SetSegmentAttributes(i, spcH.FrequencyHistogramPlot.ChartObjAttributes);
			}
		}

		/// <summary>
		/// totOffset adds up what setChartTitle returns for the three titles, and the border starts
		/// at 0.05 plus that. With totOffset 0.10 and labels shown, Y1 is 0.15 and the height is
		/// 0.93 − 0.15 = 0.78.
		/// </summary>
		private void DoHTitles(int statIndex)
		{
			//make smaller plot area for histo - too much clutter in default space
			var totOffset = setChartTitle(spcH.MainTitle, Labels.Title1, 0, statIndex, spcH);
			totOffset += setChartTitle(spcH.SubHead, Labels.Title2, 2, statIndex, spcH);
			//a little extra at top if no subtitle
			totOffset += setChartTitle(spcH.SubHead3, Labels.Title3, 8, statIndex, spcH);

			spcH.GraphBorder.SetY1(0.05 + totOffset);

			//there are no axis titles, so can be greater area
			if (chartOptions.SmartLimits == 2)
			{
				// Here the border reaches 0.98 and spans from 0.02 to 0.98 across.
				spcH.GraphBorder.Height = 0.98 - spcH.GraphBorder.GetY1();
				spcH.GraphBorder.SetX1(0.02);
				spcH.GraphBorder.Width = 0.96;
			}
			else
			{
				// Here it ends at 0.93 and spans from 0.07 to 0.97 across.
				spcH.GraphBorder.Height = 0.93 - spcH.GraphBorder.GetY1();
				spcH.GraphBorder.SetX1(0.07);
				spcH.GraphBorder.Width = 0.9;
			}
		}

		/// <summary>
		/// A Distribution value other than 1 turns off the automatic normal curve. Values 4, 7, 8
		/// and 9 get a custom curve from drawNNCurve, and any other value gets no curve. When the
		/// statistic is missing or equals 1, the automatic curve is used, and Mean and StdDev are
		/// set only when both statistics are present.
		/// </summary>
		private void DoHCurve(int statIndex)
		{
			int gp = 0;
			if (chtFamily.IsStatInt(statIndex, VStatItem.Distribution, ref gp) && gp != 1)
			{
				switch (gp)
				{
					case 4:
					case 7:
					case 8:
					case 9:
						drawNNCurve(statIndex);
						break;

					default:
						break;
				}
				spcH.AutoNormalCurve = false;
			}
			else
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.HistoCurve),
					chartOptions.GetLineWidth(JalleRio.Lines.HistoCurve), chartOptions.GetLineType(JalleRio.Lines.HistoCurve));
				spcH.NormalCurveAttribute = ca;

				double m = 0;
				bool dblResult = chtFamily.IsStatDbl(statIndex, VStatItem.Mean, ref m);

				//,sigma
				double s = 0;
				bool ss = false;
				ss = chtFamily.IsStatDbl(statIndex, VStatItem.StdDeviationSSD, ref s);

				if (dblResult & ss)
				{
					spcH.Mean = m;
					spcH.StdDev = s;
				}

				spcH.AutoNormalCurve = true;
			}
		}

		/// <summary>
		/// Scales the custom curve to the bar counts: konstant = GoodValues * hc / NonNormalArea.
		/// For example, 200 points with hc 0.5 and area 0.25 give 400.
		/// </summary>
		private void drawNNCurve(int statIndex)
		{
			double cm = 0;
			if (chtFamily.IsStatDbl(statIndex, VStatItem.NonNormalArea, ref cm))
			{
				// A zero area would divide by zero, so no curve is drawn.
				if (cm == 0) return;

				double cmg = 0;
				// Read after SetDataH has loaded the histogram; a zero is replaced by 1 so that
				// konstant does not become zero for that reason.
				double hc = spcH.HistogramDataset.YGroupData[1, 0];
				if (hc == 0) hc = 1;

				// When GoodValues is missing, cmg stays 0, konstant becomes 0, and the curve lies
				// flat on the axis.
				chtFamily.IsStatDbl(statIndex, VStatItem.GoodValues, ref cmg);
				var konstant = cmg * hc / cm;

				double meanOffset = 0;
				chtFamily.IsStatDbl(statIndex, VStatItem.Mean, ref meanOffset);
				lsubDraw_LG(konstant, meanOffset, statIndex);
			}
		}

		/// <summary>
		/// The curve is built between A1 and A2, shifted by the mean, and always
		/// starts and ends at height zero so it closes on the axis.
		/// </summary>
		private void lsubDraw_LG(double konstant, double meanOffset, int statIndex)
		{
			int gp = 0;
			int nup = 100;
			double nuh = 0;
			double nux = 0;
			double llim = 0;
			double ulim = 0;
			double nufy = 0;

			var newX = new DoubleArray();
			var newY = new DoubleArray();

			chtFamily.IsStatDbl(statIndex, VStatItem.A1, ref llim);
			chtFamily.IsStatDbl(statIndex, VStatItem.A2, ref ulim);
            newX.Add(llim + meanOffset);
            newY.Add( 0);
			chtFamily.IsStatInt(statIndex, VStatItem.Distribution, ref gp);
			// Conditions 4 and 9 draw a flat box whose height is konstant * NonNormalArea / width.
			// A zero-width range leaves only the two zero-height end points.
			if (gp == 4 || gp == 9)
			{
				if ((ulim - llim) != 0)
				{
					// With this same area, the box height works out to GoodValues × hc / width;
					// 200 values, hc 0.5 and width 2 give 50. When NonNormalArea is missing, nufy
					// stays 0 and the box is flat.
					chtFamily.IsStatDbl(statIndex, VStatItem.NonNormalArea, ref nufy);

					newX.Add(llim + meanOffset);
					newY.Add(konstant*nufy/(ulim - llim));

					newX.Add(ulim + meanOffset);
					newY.Add(konstant*nufy/(ulim - llim));
				}
			} else
			{
				// With nup 100 the step is width / 101, and 99 inner points run from llim + nuh to
				// llim + 99·nuh. With A1 −1 and A2 1.02, the step is 0.02 and x runs from −0.98 to
				// 0.98. Each y is konstant times chtFamily.tw at the unshifted x, and only x is
				// moved by meanOffset.
				nuh = (ulim - llim)/(nup + 1);

				for (var i = 0; i < nup - 1; i++)
				{
					nux = llim + (i + 1)*nuh;
					newX.Add(nux + meanOffset);
					newY.Add( konstant*chtFamily.tw(statIndex, nux));
				}
			}
			newX.Add(ulim + meanOffset);
			newY.Add( 0);

			var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.HistoCurve),
				chartOptions.GetLineWidth(JalleRio.Lines.HistoCurve), chartOptions.GetLineType(JalleRio.Lines.HistoCurve));

			// The curve is added as a post-chart object, which initSPCHisto clears at the start of
			// each setup.
			var dsLLT = new SimpleDataset("NonNormDataset", newX.GetElements(), newY.GetElements());
			var plotLLT = new SimpleLinePlot(spcH.CoordinateSystem, dsLLT, ca);

			spcH.AddPostChartObject(plotLLT);
		}

		/// <summary>
		/// Each bit builds its own line style, font and color. Bits 1 and 2 use the control style
		/// with spec-label fonts, 4 and 8 the gate style, 16 and 32 the spec style, and 64 and 128
		/// the control style, with control-label fonts for all bits except 1 and 2. Bits 2 and 128
		/// both draw at the Mean, with different labels.
		/// </summary>
		private void DoHLimits(int statIndex)
		{
			double lval = 0;

			// The histogram limit setting is a bit mask, as for the X chart: 1 is the control
			// limits, 2 the mean, 4 the subgroup gates, 8 their nominal, 16 the spec limits, 32
			// the nominal spec, 64 is three-sigma, and 128 is its centre. Each line is drawn only
			// if its statistic exists.
			int hlims = (int)chartOptions.GetLimits(Limits.HistoLim);

			if (HSIMath.BitIsSet(hlims, 1))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Control), chartOptions.GetLineWidth(JalleRio.Lines.Control), chartOptions.GetLineType(JalleRio.Lines.Control));
				Font fon = chartOptions.GetChartFont(ChartFonts.SpecLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.SpecLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.UCLx, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.UCLabel), fon, fc);
				}

				if (chtFamily.IsStatDbl(statIndex, VStatItem.LCLx, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.LCLabel), fon, fc);
				}
			}

			if (HSIMath.BitIsSet(hlims, 2))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Control), chartOptions.GetLineWidth(JalleRio.Lines.Control), chartOptions.GetLineType(JalleRio.Lines.Control));
				Font fon = chartOptions.GetChartFont(ChartFonts.SpecLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.SpecLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.Mean, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.MCLabel), fon, fc);
				}
			}

			if (HSIMath.BitIsSet(hlims, 4))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Gate), chartOptions.GetLineWidth(JalleRio.Lines.Gate), chartOptions.GetLineType(JalleRio.Lines.Gate));
				Font fon = chartOptions.GetChartFont(ChartFonts.ControlLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.Std_SUBUG, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.UGLabel), fon, fc);
				}

				if (chtFamily.IsStatDbl(statIndex, VStatItem.Std_SUBLG, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.LGLabel), fon, fc);
				}
			}

			if (HSIMath.BitIsSet(hlims, 8))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Gate), chartOptions.GetLineWidth(JalleRio.Lines.Gate), chartOptions.GetLineType(JalleRio.Lines.Gate));
				Font fon = chartOptions.GetChartFont(ChartFonts.ControlLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.NominalGate, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.MGLabel), fon, fc);
				}
			}

			if (HSIMath.BitIsSet(hlims, 16))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Spec), chartOptions.GetLineWidth(JalleRio.Lines.Spec), chartOptions.GetLineType(JalleRio.Lines.Spec));
				Font fon = chartOptions.GetChartFont(ChartFonts.ControlLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDLS, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.LSLabel), fon, fc);
				}

				if (chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDUS, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.USLabel), fon, fc);
				}
			}

			if (HSIMath.BitIsSet(hlims, 32))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Spec), chartOptions.GetLineWidth(JalleRio.Lines.Spec), chartOptions.GetLineType(JalleRio.Lines.Spec));
				Font fon = chartOptions.GetChartFont(ChartFonts.ControlLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.NominalSpec, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.MSLabel), fon, fc);
				}
			}

			if (HSIMath.BitIsSet(hlims, 64))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Control), chartOptions.GetLineWidth(JalleRio.Lines.Control), chartOptions.GetLineType(JalleRio.Lines.Control));
				Font fon = chartOptions.GetChartFont(ChartFonts.ControlLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.MeanMinus3SD, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.LILabel), fon, fc);
				}

				if (chtFamily.IsStatDbl(statIndex, VStatItem.MeanPlus3SD, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.UILabel), fon, fc);
				}
			}

			if (HSIMath.BitIsSet(hlims, 128))
			{
				var ca = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Control), chartOptions.GetLineWidth(JalleRio.Lines.Control), chartOptions.GetLineType(JalleRio.Lines.Control));
				Font fon = chartOptions.GetChartFont(ChartFonts.ControlLabels);
				Color fc = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
				if (chtFamily.IsStatDbl(statIndex, VStatItem.Mean, ref lval))
				{
					spcH.AddFrequencyHistogramControlLine(lval, ca,
						chartOptions.GetLabel(Labels.MILabel), fon, fc);
				}
			}

			// SmartLimits 2 also hides the limit value labels, just as DoAxes hides the axis
			// labels.
			if (chartOptions.SmartLimits == 2)
			{
				spcH.LimitValueLabelTemplate.ChartObjEnable = 0;
			}
			else
			{
				spcH.LimitValueLabelTemplate.ChartObjEnable = 1;
			}
		}

		private void SetDataH(int statIndex)
		{
			double[] cellBoundaries;

			double[] indArray = getIndArray(statIndex);

			// For 100 values, maxCells gives 40 (√100 + 0.5 = 10.5, rounded to even 10, times 4),
			// so 39 goes to ScaleHisto as the cell count to divide by; ScaleHisto returns the real
			// count.
			int numCells = maxCells(indArray.Length) - 1;

			double xOffset = 0;
			double xInc = 0;
			double maxData = 0;

			ScaleHisto(ref xOffset, ref maxData, ref xInc, ref numCells, statIndex);
			spcH.YAxis.AxisMin = xOffset;
			spcH.YAxis.AxisMax = maxData;
			spcH.YAxis.AxisTickSpace = xInc;
			// n cells need n + 1 boundaries.
			numCells++;
			cellBoundaries = new double[numCells];
			// Rounding to 12 decimals removes floating-point drift from repeated addition.
			for (var i = 0; i < numCells; i++) cellBoundaries[i] = Math.Round(xOffset +i*xInc,12);

			spcH.YAxis.AxisMax = cellBoundaries[cellBoundaries.Length - 1];
			spcH.YAxis.AxisTickSpace = xInc;
			spcH.YAxis.AxisMin = xOffset;
			spcH.XOffsetOrg = xOffset;
			spcH.CellWidthOrg = xInc;
			// For example, offset 0, maximum 10 and width 0.5 give 20 + 1 = 21 after truncation to
			// int.
			spcH.NumCellsOrg = (int)((maxData - xOffset) / xInc) + 1;
			var bin = chtFamily.StatValue(statIndex, VStatItem.Std_INDUS);
			double? binSamples = null;
			// The upper spec is passed as a sample bin only when it holds a double; otherwise null
			// is passed.
			if (bin is double) binSamples = (double)bin;
			spcH.InitFrequencyHistogram(cellBoundaries, indArray, binSamples);
		}

		/// <summary>
		/// perRow comes from the SubSize statistic. If that is missing, a SUBSIZE column sets it
		/// row by row; without that column the Std_SUBSIZE statistic is used, which stays 0 and
		/// yields no values if it is also missing. Every DATAk column up to perRow must exist,
		/// because the DataRow indexer throws for an unknown column name.
		/// </summary>
		private double[] getIndArray(int statIndex)
		{
			int numPoints = 0;
			chtFamily.IsStatInt(statIndex, VStatItem.TotalValues, ref numPoints);
			// Filled from columns DATA1 to DATAn of each row; empty cells are skipped, so only real
			// values are returned whatever the Points statistic reports.
			var results = new System.Collections.Generic.List<double>();
			DataTable dt = chtFamily.Data(statIndex, chtEnum);
			bool splitRow = false;
			int perRow = 0;
			string splitRowColumn = VDataColumn.SUBSIZE.ToString();
			if (!chtFamily.IsStatInt(statIndex, VStatItem.SubSize, ref perRow))
			{
				if (dt.Columns.Contains(splitRowColumn))
				{
					splitRow = true;
				}
				else
				{
					chtFamily.IsStatInt(statIndex, VStatItem.Std_SUBSIZE, ref perRow);
				}
			}
			int resultsIndex = 0;
			for (int row = 0; row < dt.Rows.Count; row++)
			{
				if (splitRow)
				{
					perRow = Convert.ToInt32(dt.Rows[row][splitRowColumn]);
				}
				for (int cell = 1; cell <= perRow; cell++)
				{
					if (!(dt.Rows[row]["DATA" + cell] is DBNull))
					{
						results.Add(Convert.ToDouble(dt.Rows[row]["DATA" + cell].ToString()));
						resultsIndex++;
					}
				}
			}

			return results.ToArray();
		}

		private DoubleArray getIndDoubleArray(int statIndex)
		{
			DoubleArray indDArray = new DoubleArray();
			double[] indArray = getIndArray(statIndex);
			foreach (double d in indArray)
			{
				indDArray.Add(d);
			}

			return indDArray;
		}

		/// <summary>
		/// Fixed settings come first: when NumCells, CellWidth and XOffset all hold values of the
		/// expected type, the range is offset + width × cells, e.g. 10 + 0.5 × 8 = 14, and no
		/// statistics are read. Otherwise the range starts empty and is widened by mean ± 4 SD for
		/// Distribution 1 or ± 3 SD for other values, then by the minimum, the maximum, every limit
		/// line value and, for 4, 7, 8 and 9, the stored ± 4 SD statistics.
		/// </summary>
		private void ScaleHisto(ref double minData, ref double maxData, ref double xInc, ref int numCells, int statIndex)
		{
			double t = 0;

			if (spcH.NumCells is int && spcH.CellWidth is double && spcH.XOffset is double)
			{
				minData = (double) spcH.XOffset;
				xInc = (double) spcH.CellWidth;
				numCells = (int) spcH.NumCells;
				maxData = Math.Round(minData + xInc*numCells, 12);
			}
			else
			{
				minData = double.MaxValue;
				maxData = double.MinValue;

				int hc = 0;
				chtFamily.IsStatInt(statIndex, VStatItem.Distribution, ref hc);

				//.Sigma
				double sig4 = 0;
				double meanX = 0;

				bool ss = double.TryParse(chtFamily.StatValue(statIndex, VStatItem.StdDeviationSSD).ToString(), out sig4);
				bool dblResult = double.TryParse(chtFamily.StatValue(statIndex, VStatItem.Mean).ToString(), out meanX);

				if (hc == 1)
				{
					if (ss && dblResult)
					{
						minData = Math.Min(minData, meanX - 4*sig4);
						maxData = Math.Max(maxData, meanX + 4*sig4);
					}
				}
				else
				{
					if (ss && dblResult)
					{
						minData = Math.Min(minData, meanX - 3*sig4);
						maxData = Math.Max(maxData, meanX + 3*sig4);
					}
				}

				if (chtFamily.IsStatDbl(statIndex, VStatItem.MinimumValue, ref t))
				{
					minData = Math.Min(minData, t);
				}

				if (chtFamily.IsStatDbl(statIndex, VStatItem.MaximumValue, ref t))
				{
					maxData = Math.Max(maxData, t);
				}

				for (var i = 0; i < spcH.limitLineValues.Length; i++)
				{
					minData = Math.Min(minData, spcH.limitLineValues[i]);
					maxData = Math.Max(maxData, spcH.limitLineValues[i]);
				}

				// Non-normal curves reach to mean +- 4 SD.
				if (hc == 4 || hc == 7 || hc == 8 || hc == 9)
				{
					if (chtFamily.IsStatDbl(statIndex, VStatItem.MeanMinus4SD, ref t))
					{
						minData = Math.Min(minData, t);
					}
					if (chtFamily.IsStatDbl(statIndex, VStatItem.MeanPlus4SD, ref t))
					{
						maxData = Math.Max(maxData, t);
					}
				}

				if (minData == double.MaxValue || maxData == double.MinValue)
				{
					minData = 0;
					maxData = 1;
				}
				// When both bounds are equal, the step comes from the value itself; a value of 0
				// gives lfnInc(0) = 1.
				if (Equals(minData, maxData))
				{
					xInc = lfnInc(maxData/Convert.ToDouble(numCells));
				}
				else
				{
					xInc = lfnInc((maxData - minData)/Convert.ToDouble(numCells));
				}
				// Example: min 3.25, max 7.9, 39 cells gives a step of lfnInc(4.65 / 39 ≈ 0.119) =
				// 0.2. The minimum floors to 16 × 0.2 = 3.2, and build steps from 3.4 to 8.0, the
				// first value not more than 0.0002 below 7.9. That gives 24 cells and a maximum of
				// 8.0.
				minData = minData/xInc;
				minData = Math.Floor(minData)*xInc;
				minData = Math.Round(minData, 12);
				numCells = 1;
				double build = minData + xInc;
				while (maxData - build > xInc/1000)
				{
					build += xInc;
					numCells++;
				}
				maxData = Math.Round(build, 12);
			}

			// A NaN mean or deviation passes through Math.Min and Math.Max; in that case the range
			// falls back to 0 to 1.
			if (double.IsNaN(minData) || double.IsNaN(maxData))
			{
				minData = 0;
				maxData = 1;
			}
		}

		/// <summary>
		/// Rounds a step up to 1, 2, 5 or 10 times its power of ten, using the mantissa from the
		/// "0.00000E+000" format. For example, 0.1192 → 1.19 → 2 → 0.2, 0.034 → 3.4 → 5 → 0.05, and
		/// 7.3 → 10 → 10. A mantissa of exactly 1, 2 or 5 is kept, NaN gives 1, and both formatting
		/// and parsing use the current culture.
		/// </summary>
		private double lfnInc(double rVal)
		{
			if (double.IsNaN(rVal))
			{
				return 1;
			}

			string exponental = rVal.ToString("0.00000E+000");
			int exponet = exponental.IndexOf("E");
			double tVal = Convert.ToDouble(exponental.Substring(0, exponet));

			if (tVal > 5)
			{
				tVal = 10;
			}
			else if (tVal > 2)
			{
				tVal = 5;
			}
			else if (tVal > 1)
			{
				tVal = 2;
			}
			else
			{
				tVal = 1;
			}

			// The new mantissa is joined to the E and exponent, which are the length − exponet
			// characters from the E onward.
			return Convert.ToDouble(tVal.ToString() + HSIStrings.Right(exponental, exponental.Length - exponet));
		}

		/// <summary>
		/// Suggested cell count, before SetDataH subtracts one. Under 3 points the result is 4;
		/// under 225 points it is round(√n + 0.5) × 4, e.g. 50 → 7.57 → 8 → 32; at 225 or more it
		/// is 60. Math.Round rounds halves to even, so 224 gives 15.47 → 15 → 60.
		/// </summary>
		private int maxCells(int numPoints)
		{
			int maxP = 0;
			if (numPoints < 3)
			{
				maxP = 4;
			}
			else if (numPoints < 15*15)
			{
				maxP = Convert.ToInt32(Math.Round(Math.Sqrt(numPoints) + 0.5)*4);
			}
			else
			{
				maxP = 60;
			}
			return maxP;
		}
	}
}
