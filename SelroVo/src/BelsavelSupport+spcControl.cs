/*
 * Sets up an SPC control chart on a supplied chart control from the statistics held for one stat
 * index, then fills and draws it. initSPCControl drives the work: it casts the control into the
 * shared spcCC field, reads subgroup counts, dates and scale limits from chtFamily, and lets
 * chartOptions decide table, scrolling, bars and markers. It then configures the primary and
 * secondary panes, and the tertiary pane for combination charts, before it loads data and
 * overlays. Fields it fills early, such as spcCC, rangeChart, primaryChart and secondaryChart, are
 * read later by the helpers, so those helpers depend on initSPCControl having reached that point.
 * The helpers add titles for multi-chart layouts, set messages when range charts cannot be shown,
 * and build the reason and column labels handed to the data table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using JalleRio;

namespace SelroVo
{
	public partial class BelsavelSupport
	{

		#region chartfuncs
		/// <summary>
		/// Steps run in a fixed order: chart type and size, then titles, backgrounds, limits, line
		/// attributes and axes, then data, auto-scaling and overlays, and last the rebuild and
		/// redraw. chartCounter only matters for multi-chart layouts, where DoTitlesMulti adds the
		/// layout suffix to the title only when it is zero. For multi-chart layouts the final
		/// rebuild and redraw calls are skipped.
		/// </summary>
		private void initSPCControl(object uc, bool ta, int statIndex, int chartCounter  = 0 )
		{
			// initialize control
			if ( chtEnum != ChartType.SpcMultCharts)
			{
				// The PSAC check runs for every chart type except multi-chart layouts.
				checkPSAC(PSACType.ControlSPC);
			}
			
			// see what it holds and set parameters
			initStatsList(statsList, false, false);
			bTimeAxis = ta;

			// num is 1 for a batch axis and 0 for a time axis. Record totals add num * 2, and row
			// indexes are shifted by num when annotations and markers are placed.
			int num = 1;
			if (bTimeAxis)
			{
				num = 0;
			}


			int charttype = dranerelChartType(chtEnum);

			// uc must be an SPCChartBase or this cast throws. The later cast to the time or batch
			// subclass must also match bTimeAxis. Both object lists are emptied so that nothing
			// from a previous setup stays on the control.
			spcCC = (SPCChartBase)uc;
            spcCC.postChartObjectsArrayList.Clear();
            spcCC.preChartObjectsArrayList.Clear();
			spcCC.ChartType = chtEnum;
			// IsStatInt writes through ref into the numDecs and rangeChart fields. rangeChart is
			// read again by checkRangeCharts and getColumnLabelsSPC, where 1 selects moving range
			// and 2 selects sigma.
			chtFamily.IsStatInt(statIndex, VStatItem.Std_NUMDEC, ref numDecs);
			chtFamily.IsStatInt(statIndex, VStatItem.Std_RCHART, ref rangeChart);

			bool drawBarChart = chartOptions.ControlDrawBarChart;
			bool showTable = chartOptions.ControlShowDataTable;
			bool drawIndivData = chartOptions.ControlDrawIndData;

			
			// GetSubTitle sets the primaryChart and secondaryChart flags through ref as well as
			// returning the title. Every later step checks those flags to decide which panes to
			// configure.
			string chartTitle = GetSubTitle(ref secondaryChart, ref primaryChart);
			defChartTitle = chartTitle;

			if ( chtEnum == ChartType.SpcMultCharts )
			{
				spcCC.PrimaryChart.MainTitle.TextString = chartTitle;
				spcCC.SecondaryChart.MainTitle.TextString = chartTitle;
			}

			// Outside combination and multi-chart layouts, the range pane is kept only if the
			// range-chart option is on. A false value from GetSubTitle is never switched on here.
			if (secondaryChart && chtEnum != ChartType.SpcCombinationChart && chtEnum != ChartType.SpcMultCharts)
			{
				secondaryChart = chartOptions.ControlDrawRangeChart;
			}

			int dataCount = maxSubSize(statIndex);
			int pointCount = 0;
			chtFamily.IsStatInt(statIndex, VStatItem.TotalSubgroups, ref pointCount);

			// Example: a batch axis with 20 subgroups gives 20 + 1 * 2 = 22 records. With
			// scrolling on and a scroll quantity of 10, the count is capped to 10.
			int numrecords = pointCount + num * 2;

			if (chartOptions.ControlScrollData)
			{
				numrecords = Math.Min(numrecords, chartOptions.ScrollQuantity);
			}

			// There are two setup paths. With a data table and at least one sample, the capped
			// numrecords is the record count. Otherwise the uncapped count is used, and scrolling
			// is applied afterwards through NumRecordsPerChart.
			if (showTable && dataCount > 0)
			{

				if (bTimeAxis)
				{
					DateTime startDate = JalleRio.DRANERELStrings.StrToDate(chtFamily.StatValue(statIndex, VStatItem.LowDateTimeRetrieved).ToString());
					DateTime endDate = JalleRio.DRANERELStrings.StrToDate(chtFamily.StatValue(statIndex, VStatItem.HighDateTimeRetrieved).ToString());
					TimeSpan diff = endDate - startDate;

					// A zero span is replaced by one day so that the minutes per point are not
					// zero. Example: 600 minutes over 20 points gives 30 minutes per point, and
					// identical dates give 1440 / 20 = 72.
					if (diff.TotalMinutes == 0.0)
					{
						diff = new TimeSpan(1, 0, 0, 0);
					}

					double division = 1.0;

					if (pointCount > 0)
					{
						division = diff.TotalMinutes / pointCount;
					}

					((SPCTimeVariableControlChart)spcCC).InitSPCTimeVariableControlChart(charttype, dataCount, numrecords, division);
				}
				else
				{
					((SPCBatchVariableControlChart)spcCC).InitSPCBatchVariableControlChart(charttype, dataCount, numrecords);
				}
				spcCC.PrimaryChart.DisplayChart = primaryChart;
				spcCC.SecondaryChart.DisplayChart = secondaryChart;

				if ( chtEnum == ChartType.Histo)
				{
					spcCC.PrimaryChart.DoingCombo = true;
				}

				if (primaryChart)
				{
					spcCC.PrimaryChart.DisplayFrequencyHistogram = drawBarChart;
				}

				if (secondaryChart)
				{
					spcCC.SecondaryChart.DisplayFrequencyHistogram = drawBarChart;
				}

				// The table path reserves 0.2 of the width before the graph. The no-table path
				// uses 0.12, and only when X labels are shown.
				spcCC.GraphStartPosX = 0.2;

				setupDataGrid(true);

			}
			else
			{
				if (bTimeAxis)
				{
					DateTime startDate = JalleRio.DRANERELStrings.StrToDate(chtFamily.StatValue(statIndex, VStatItem.LowDateTimeRetrieved).ToString());
					DateTime endDate = JalleRio.DRANERELStrings.StrToDate(chtFamily.StatValue(statIndex, VStatItem.HighDateTimeRetrieved).ToString());

					TimeSpan diff = endDate - startDate;

					if (diff.TotalMinutes == 0.0)
					{
						diff = new TimeSpan(1, 0, 0, 0);
					}

					((SPCTimeVariableControlChart)spcCC).InitSPCTimeVariableControlChart(charttype, dataCount, pointCount + 1, diff.TotalMinutes / pointCount);
				}
				else
				{
					((SPCBatchVariableControlChart)spcCC).InitSPCBatchVariableControlChart(charttype, dataCount, pointCount + num * 2);
				}

				if (chtEnum == ChartType.Histo)
				{
					spcCC.PrimaryChart.DoingCombo = true;
				}

				// UseNoTable receives the secondary flag, the bar flag and the Title1 label, and
				// it runs before the primary display flag is set.
				spcCC.UseNoTable(true, secondaryChart, drawBarChart, chartOptions.GetLabel(Labels.Title1));
				spcCC.PrimaryChart.DisplayChart = primaryChart;

				if (chartOptions.ControlScrollData)
				{
					spcCC.ChartData.NumRecordsPerChart = numrecords;
					spcCC.EnableScrollBar = true;
				}

				if (chartOptions.XLabel !=  XLabelType.Off) spcCC.GraphStartPosX = 0.12;
			}

			if ( chtEnum == ChartType.SpcMultCharts)
			{
				DoTitlesMulti(spcCC, statIndex, chartCounter);
			}
			else
			{
				DoTitles(spcCC, showTable, statIndex, true);
			}
			// For histograms, spcH is assigned before the DoH helpers run. The histogram's control
			// limits are cleared before DoHLimits runs, and only the primary pane shows the
			// histogram.
			if (chtEnum == ChartType.Histo)
			{
				spcCC.ThreeD = chartOptions.Bar3D;
				spcCC.PrimaryChart.frequencyHistogramChart.ClearControlLimits();
				spcCC.PrimaryChart.DisplayFrequencyHistogram = true;
				spcCC.SecondaryChart.DisplayFrequencyHistogram = false;

				spcH = spcCC.PrimaryChart.FrequencyHistogramChart;

				DoHLimits(0);
				SetDataH(0);
				DoAxes(spcH.XAxisLab, spcH.YAxisLab, spcH.XAxis, spcH.YAxis);
				DoGridLines(spcH.XGrid, spcH.YGrid);
				DoHColors();
				DoHCurve(0);
			}

			// Example: 20 batch points with a scroll quantity of 10 give a Maximum of 22 and a
			// Value of 12. A scroll quantity of 25 leaves numrecords at 22, which exceeds 20, so
			// the value resets to 0.
			if (chartOptions.ControlScrollData && numrecords <= pointCount)
			{
				spcCC.HScrollBar1.Maximum = pointCount + num * 2;
				spcCC.HScrollBar1.Value = pointCount + num * 2 - (numrecords);
			}
			else
			{
				spcCC.HScrollBar1.Value = 0;
			}

			spcCC.PrimaryChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
			spcCC.PrimaryChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);

			if ( chtEnum == ChartType.Histo)
			{
				spcCC.PrimaryChart.FrequencyHistogramChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
			}

			// Scale limits are copied only for panes that are shown. A stat value that is not a
			// double clears the limit instead.
			if (primaryChart)
			{
				spcCC.PrimaryChart.YAxisTitle.ChartObjEnable = 0;
				spcCC.PrimaryChart.FrequencyHistogramChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);

				// The stat value may not be a double; in that case the scale limit is cleared
				// rather than cast.
				if (chtFamily.StatValue(statIndex, VStatItem.Std_SCALELO) is double)
				{
					spcCC.PrimaryChart.StdLow = (double)chtFamily.StatValue(statIndex, VStatItem.Std_SCALELO);
				}
				else
				{
					spcCC.PrimaryChart.StdLow = null;
				}
				if (chtFamily.StatValue(statIndex, VStatItem.Std_SCALEHI) is double)
				{
					spcCC.PrimaryChart.StdHigh = (double)chtFamily.StatValue(statIndex, VStatItem.Std_SCALEHI);
				}
				else
				{
					spcCC.PrimaryChart.StdHigh = null;
				}
			}

			if (secondaryChart)
			{
				spcCC.SecondaryChart.YAxisTitle.ChartObjEnable = 0;
				spcCC.SecondaryChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
				spcCC.SecondaryChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
				spcCC.SecondaryChart.FrequencyHistogramChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);

				if (chtFamily.StatValue(statIndex, VStatItem.Std_SCALER) is double)
				{
					spcCC.SecondaryChart.StdHigh = (double)chtFamily.StatValue(statIndex, VStatItem.Std_SCALER);
				}
				else
				{
					spcCC.SecondaryChart.StdHigh = null;
				}
			}

			// Combination charts add three control-limit entries and fully style the tertiary
			// pane. For every other type, the tertiary pane is hidden.
			if (chtEnum == ChartType.SpcCombinationChart)
			{
				SPCControlLimitRecord record = new SPCControlLimitRecord();

				spcCC.ChartData.controlLimitValues.Add(record);
				spcCC.ChartData.controlLimitValues.Add(record);
				spcCC.ChartData.controlLimitValues.Add(record);

				spcCC.TertiaryChart.DisplayFrequencyHistogram = drawBarChart;
				spcCC.TertiaryChart.YAxisTitle.ChartObjEnable = 0;
				spcCC.TertiaryChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
				spcCC.TertiaryChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
				spcCC.TertiaryChart.FrequencyHistogramChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
				spcCC.TertiaryChart.DisplayChart = true;
				if (chtFamily.StatValue(statIndex, VStatItem.Std_SCALER) is double)
				{
					spcCC.TertiaryChart.StdHigh = (double)chtFamily.StatValue(statIndex, VStatItem.Std_SCALER);
				}

			}
			else
			{
				spcCC.TertiaryChart.DisplayChart = false;
			}

			spcCC.PrimaryChart.PlotMeasurementValues = drawIndivData;

			// The individual-data marker attribute takes its colour, width and symbol from the
			// IndData marker settings and its line style from the Data line settings.
			if (drawIndivData)
			{
				ChartAttribute lineMarkers = new ChartAttribute(chartOptions.GetMarkerColor(Markers.IndData), chartOptions.GetLineWidth(Lines.Data), chartOptions.GetLineType(Lines.Data));
				lineMarkers.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.IndData));
				lineMarkers.FillColor = chartOptions.GetMarkerColor(Markers.IndData);
				lineMarkers.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.IndData);

				spcCC.IndDataMarkerAttr = lineMarkers;
			}

			spcCC.EnableScrollBar = true;

			if (primaryChart)
			{
				DoGridLines(spcCC.PrimaryChart.XGrid, spcCC.PrimaryChart.YGrid);
				DoGridLines(spcCC.PrimaryChart.FrequencyHistogramChart.XGrid, spcCC.PrimaryChart.FrequencyHistogramChart.YGrid);
			}

			if (secondaryChart)
			{
				DoGridLines(spcCC.SecondaryChart.XGrid, spcCC.SecondaryChart.YGrid);
				DoGridLines(spcCC.SecondaryChart.FrequencyHistogramChart.XGrid, spcCC.SecondaryChart.FrequencyHistogramChart.YGrid);
			}

			if (chtEnum == ChartType.SpcCombinationChart)
			{
				spcCC.SecondaryChart.ChartValueSource = 1;
				spcCC.SecondaryChart.ChartValueIndex = 2; // rrunchart range index

				spcCC.TertiaryChart.ChartValueSource = 1;
				spcCC.TertiaryChart.ChartValueIndex = 1; // runchart stat index
				
				DoGridLines(spcCC.TertiaryChart.XGrid, spcCC.TertiaryChart.YGrid);
				DoGridLines(spcCC.TertiaryChart.FrequencyHistogramChart.XGrid, spcCC.TertiaryChart.FrequencyHistogramChart.YGrid);
			}

			// DoLimits receives the full padded count, pointCount + num * 2, not the scroll-capped
			// numrecords.
			DoLimits(spcCC, pointCount + num * 2, statIndex);

			setDataLineAttributes(spcCC, drawBarChart);

			if (primaryChart)
			{
				DoAxes(spcCC.PrimaryChart.XAxisLab, spcCC.PrimaryChart.YAxisLab, spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis1);
				DoAxes(spcCC.PrimaryChart.XAxisLab, spcCC.PrimaryChart.YAxisLab, spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis2);
				DoAxes(spcCC.PrimaryChart.FrequencyHistogramChart.XAxisLab, spcCC.PrimaryChart.FrequencyHistogramChart.YAxisLab, spcCC.PrimaryChart.FrequencyHistogramChart.XAxis, spcCC.PrimaryChart.FrequencyHistogramChart.YAxis);


				if (spcCC.EnableScrollBar)
				{
					// The scroll bar height, as a percentage of the control height, is doubled and
					// added to the bottom margin. Because EnableScrollBar is set true just above,
					// this happens whenever the primary pane is shown.
					double height = getPercentHeight(spcCC.ScrollBarPixelHeight, spcCC.PreferredSize.Height) * 2;
					spcCC.BottomLabelMargin += height;// since the margin isnt calculated till later

				}
			}

			if (secondaryChart)
			{
				DoAxes(spcCC.SecondaryChart.XAxisLab, spcCC.SecondaryChart.YAxisLab, spcCC.SecondaryChart.XAxis, spcCC.SecondaryChart.YAxis1);
				DoAxes(spcCC.SecondaryChart.XAxisLab, spcCC.SecondaryChart.YAxisLab, spcCC.SecondaryChart.XAxis, spcCC.SecondaryChart.YAxis2);
				DoAxes(spcCC.SecondaryChart.FrequencyHistogramChart.XAxisLab, spcCC.SecondaryChart.FrequencyHistogramChart.YAxisLab, spcCC.SecondaryChart.FrequencyHistogramChart.XAxis, spcCC.SecondaryChart.FrequencyHistogramChart.YAxis);

                // X labels appear on the secondary pane only for multi layouts 1 and 5. These are
                // the layouts whose title DoTitlesMulti places on the secondary pane.
                if (chtEnum == ChartType.SpcMultCharts && (chartOptions.MultChart == 1 || chartOptions.MultChart == 5))
				{
					spcCC.SecondaryChart.XAxisLab.ChartObjEnable = 1;
				}
				else
				{
					spcCC.SecondaryChart.XAxisLab.ChartObjEnable = 0;
				}
			}

			if (chtEnum == ChartType.SpcCombinationChart)
			{
				DoAxes(spcCC.TertiaryChart.XAxisLab, spcCC.TertiaryChart.YAxisLab, spcCC.TertiaryChart.XAxis, spcCC.TertiaryChart.YAxis1);
				DoAxes(spcCC.TertiaryChart.XAxisLab, spcCC.TertiaryChart.YAxisLab, spcCC.TertiaryChart.XAxis, spcCC.TertiaryChart.YAxis2);
				DoAxes(spcCC.TertiaryChart.FrequencyHistogramChart.XAxisLab, spcCC.TertiaryChart.FrequencyHistogramChart.YAxisLab, spcCC.TertiaryChart.FrequencyHistogramChart.XAxis, spcCC.TertiaryChart.FrequencyHistogramChart.YAxis);

				// do not want an x axis on the tertiary range chart
				spcCC.TertiaryChart.XAxisLab.ChartObjEnable = 0;
			}

			// Multi layouts numbered above 3 fetch their table as SimpleOrMultiChart data.
			// ChartData.chartType still stores chtEnum.
			ChartType ct = chtEnum;
			if (chtEnum == ChartType.SpcMultCharts && chartOptions.MultChart > 3)// muliple tertiary or double
			{
				ct = ChartType.SimpleOrMultiChart;
			}
			DataTable dt = chtFamily.Data(statIndex, ct);
			SetData(spcCC, dt, dataCount, statIndex);

			spcCC.ChartData.chartType = chtEnum;
			spcCC.ChartData.addBlank = num;
			
			if (showTable)
			{
				spcCC.ChartData.dataTable = dt;
				// controlLabel must be set before getOutReasons runs, because that method reads it
				// from spcCC.ChartData to word the control-limit reasons.
				spcCC.ChartData.controlLabel = cfg.GetStr(CfgItem.ctrllabel);
				spcCC.ChartData.colimnLabels = getColumnLabelsSPC();
				spcCC.ChartData.outReasons = getOutReasons();
			}

			// Auto-scaling runs only after SetData has loaded the table, and only for panes that
			// are shown.
			if (primaryChart)
			{
				spcCC.AutoScalePrimaryChartYRange();
			}

			if (secondaryChart)
			{
				spcCC.AutoScaleSecondaryChartYRange();
			}

			if (chtEnum == ChartType.SpcCombinationChart)
			{
				spcCC.AutoScaleTertiaryChartYRange();
			}


			// Part-change and anchor lines are skipped for SimpleOrMultiChart. Part lines also
			// need the NumRepeats stat to be an int greater than zero; any other value leaves them
			// off.
			if (! (chtEnum == ChartType.SimpleOrMultiChart))
			{
				object obj = chtFamily.StatValue(statIndex, VStatItem.NumRepeats);
				if (chartOptions.PartLines && obj is int && (int)obj > 0)
				{
					drawPartChanged(spcCC, dt, num);
				}
				if (chartOptions.AnchorLines)
				{
					drawAnchorLines(spcCC, dt, num, statIndex);
				}
			}
			


			//need to do these every time in case the annotations get fixed or adjusted
			string lcl = new string('\u0004', 1);
			// Each limit code is a one-character string. These codes keep limit-marker rows out of
			// the annotation filter and are passed on to DoMarkers.
			string ucl = new string('\u0005', 1);
			string lsl = new string('\u001E', 1);
			string usl = new string('\u001F', 1);

			// All three panes lose their annotations before any are added, so repeated setups do
			// not stack duplicates.
			spcCC.PrimaryChart.AnnotationArray.Clear();
			spcCC.SecondaryChart.AnnotationArray.Clear();
			spcCC.TertiaryChart.AnnotationArray.Clear();

			// Text annotations need markers on or an XBarP chart, and smart limits not set to
			// LimitsOnly. The filter keeps rows whose DataMarker is neither '+' nor one of the
			// four limit codes. Each kept text goes to every shown pane (0 primary, 1 secondary, 2
			// tertiary) at RowIndex + num, raised by twice the event marker width. Example: row 5
			// on a batch axis lands at 6.
			if ((chartOptions.ShowMarkers || chtEnum == ChartType.XBarP) && chartOptions.SmartLimits != SmartLimitType.LimitsOnly)
			{
				SPCChartObjects.AnnotationFont = chartOptions.GetChartFont(ChartFonts.AddText);
				SPCChartObjects.AnnotationFontColor = chartOptions.GetChartFontColor(ChartFonts.AddText);
				string colname = VDataColumn.DataMarker.ToString();
				DataRow[] rows = dt.Select(colname + " <> '+' and " + colname + " <> '" + lcl + "' and " + colname + " <> '" + ucl + "' and " + colname + " <> '" + lsl + "' and " + colname + " <> '" + usl + "'");
				foreach (DataRow row in rows)
				{
					string desc = row[colname].ToString();
					Point2D nudge = new Point2D(0.0, -2 * chartOptions.GetMarkerWidth(Markers.Event));
					if (primaryChart)
					{
						spcCC.PrimaryChart.AnnotationNudge = nudge;
						spcCC.AddAnnotation(0, (int)row[VDataColumn.RowIndex.ToString()] + num, desc);
					}

					if (secondaryChart)
					{
						spcCC.SecondaryChart.AnnotationNudge = nudge;
						spcCC.AddAnnotation(1, (int)row[VDataColumn.RowIndex.ToString()] + num, desc);
					}

					if (chtEnum == ChartType.SpcCombinationChart)
					{
						spcCC.TertiaryChart.AnnotationNudge = nudge;
						spcCC.AddAnnotation(2, (int)row[VDataColumn.RowIndex.ToString()] + num, desc);
					}
				}
			}

			// Sigma stripes are never drawn for multi-chart layouts, even when the option is on.
			if (chartOptions.GetSigmaStripes(chtEnum) && chtEnum != ChartType.SpcMultCharts)
			{

				DoSigmaStripes(chartOptions.SigmaStripesBasedOn, pointCount, dt, num);
			}

			if (chtEnum == ChartType.SpcCusumChart)
			{
				DoCuSum(dt, pointCount, num);

			}

			// Only combination charts get the range-chart messages, which appear on the secondary
			// and tertiary panes.
			if (chtEnum == ChartType.SpcCombinationChart) checkRangeCharts(statIndex);

			//3/4/09 to get to rollover notes for points on a Y axis, there must be at least one object with an Notes string
			//turn on for all points
			spcCC.PrimaryChart.Datatooltip.EnableNotesString = true;

			if ( chtEnum != ChartType.SpcMultCharts)
			{
				spcCC.RebuildChartUsingCurrentData();
			}
			
			// The condition reduces to markers on, an XBarP chart, or a histogram. Markers are
			// drawn only in the first two cases, the divider only for histograms, and UpdateDraw
			// runs for all of them except multi layouts.
			if (!(!chartOptions.ShowMarkers && chtEnum != ChartType.XBarP) || chtEnum == ChartType.Histo)
			{
				if (chartOptions.ShowMarkers || chtEnum == ChartType.XBarP)
				{
					// A single row on a time axis follows the blank sample SetData puts before it.
					DoMarkers(dt, lcl, ucl, lsl, usl, bTimeAxis && dt.Rows.Count == 1 ? 1 : num);
				}
				
				if (chtEnum == ChartType.Histo)
				{
					DrawDivider();
				}

				if ( chtEnum != ChartType.SpcMultCharts)
				{
					spcCC.UpdateDraw();
				}
			}
		}

		/// <summary>
		/// The layout suffix is appended to the existing title text only on the first chart, when
		/// chartCounter is 0. Layouts 1 and 5 style and extend the secondary pane's title, and
		/// layouts 0, 2, 4 and 6 extend the primary pane's. Other values, such as 3, style the
		/// primary title but add no suffix. Every call sets MultiHead1 to the part-number stat and
		/// empties MultiHead2, both in the Title2 font and colour.
		/// </summary>
		private void DoTitlesMulti(SPCChartBase spcCC, int statIndex, int chartCounter )
		{
			if (chartCounter == 0)
			{
                if (chartOptions.MultChart == 1 || chartOptions.MultChart == 5)
				{
					spcCC.SecondaryChart.MainTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title1));
					spcCC.SecondaryChart.MainTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title1));

					spcCC.SecondaryChart.MainTitle.ChartObjEnable = 1;

                    if (chartOptions.MultChart == 1)
					{
						spcCC.SecondaryChart.MainTitle.TextString += "  /  " + ChartStr.MultiRangeCharts;
					}
					else
					{
						spcCC.SecondaryChart.MainTitle.TextString += "  /  " + ChartStr.MultiMARangeCharts;
					}
				}
				else
				{
					spcCC.PrimaryChart.MainTitle.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title1));
					spcCC.PrimaryChart.MainTitle.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title1));

					spcCC.PrimaryChart.MainTitle.ChartObjEnable = 1;
					


					switch (chartOptions.MultChart)
					{
						case 0:
							spcCC.PrimaryChart.MainTitle.TextString += "  /  " + ChartStr.MultiXBarCharts;
							break;
						case 2:
							spcCC.PrimaryChart.MainTitle.TextString += "  /  " + ChartStr.MultiXBarRangeCharts;
							break;
						case 4:
							spcCC.PrimaryChart.MainTitle.TextString += "  /  " + ChartStr.MultiMACharts;
							break;
						case 6:
							spcCC.PrimaryChart.MainTitle.TextString += "  /  " + ChartStr.MultiMAAndRangeCharts;
							break;

					}
				}
			}

			spcCC.MultiHead1.TextString = chtFamily.StatStr(statIndex, VStatItem.Std_PARTNO);
			spcCC.MultiHead1.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title2));
			spcCC.MultiHead1.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title2));
			spcCC.MultiHead1.ChartObjEnable = 1;

			spcCC.MultiHead2.TextString = string.Empty;
			spcCC.MultiHead2.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title2));
			spcCC.MultiHead2.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title2));
			spcCC.MultiHead2.ChartObjEnable = 1;
		}

		/// <summary>
		/// Each check either sets a message or clears it to empty, so a message from an earlier
		/// setup never lingers. The moving-range message on the secondary pane includes the
		/// NumRepeats label and value. The tertiary message names Sigma when rangeChart is 2 and
		/// Range otherwise.
		/// </summary>
		private void checkRangeCharts(int statIndex)
		{
			// need to see what kind of mr charts are ok
			if (!MRChart_OK(statIndex))
			{
				spcCC.SecondaryChart.Message = JalleRio.DRANERELStrings.GetResourceString(ChartStr.NoMRChart, chtFamily.StatLabel(statIndex, VStatItem.NumRepeats), chtFamily.StatStr(statIndex, VStatItem.NumRepeats));
			}
			else
			{
				spcCC.SecondaryChart.Message = string.Empty;
			}

			// need to see what kind of r charts are ok
			if (!RChart_OK(statIndex))
			{
				if (rangeChart == 2)  //sigma chart
				{
					spcCC.TertiaryChart.Message = JalleRio.DRANERELStrings.GetResourceString(ChartStr.NoRangeChart, StatsStr.Sigma);
				}
				else
				{
					spcCC.TertiaryChart.Message = JalleRio.DRANERELStrings.GetResourceString(ChartStr.NoRangeChart, StatsStr.Range);
				}
			}
			else
			{
				spcCC.TertiaryChart.Message = string.Empty;
			}
		}

		/// <summary>
		/// Returns a new map on each call. Keys -3 to -1 cover bypassed data. Every positive key is
		/// a distinct power of two: 1, 2, 4 and 8, then 4096 up to 8388608, so each maps one flag
		/// bit, and bits 16 to 2048 have no text. Only the four control-limit texts include the
		/// control label.
		/// </summary>
		private Dictionary<int, string> getOutReasons()
		{
			string name = spcCC.ChartData.controlLabel;

			Dictionary<int, string> list = new Dictionary<int, string>();

			list.Add(-3, ChartStr.BypassSubgroup);
			list.Add(-2, ChartStr.BypassRetr);
			list.Add(-1, ChartStr.BypassStats);
			list.Add(1, JalleRio.DRANERELStrings.GetResourceString(ChartStr.XAboveCtrl, name));
			list.Add(2, JalleRio.DRANERELStrings.GetResourceString(ChartStr.XBelowCtrl, name));
			list.Add(4, JalleRio.DRANERELStrings.GetResourceString(ChartStr.RAboveCtrl, name));
			list.Add(8, JalleRio.DRANERELStrings.GetResourceString(ChartStr.RBelowCtrl, name));
			list.Add(4096, ChartStr.XRunAbove);
			list.Add(8192, ChartStr.XRunBelow);
			list.Add(16384, ChartStr.RRunAbove);
			list.Add(32768, ChartStr.RRunBelow);
			list.Add(65536, ChartStr.XIncreasingRun);
			list.Add(131072, ChartStr.XDecreasingRun);
			list.Add(262144, ChartStr.RIncreasingRun);
			list.Add(524288, ChartStr.RDecreasingRun);
			list.Add(1048576, ChartStr.Zone2of3Above2SD);
			list.Add(2097152, ChartStr.Zone2of3Below2SD);
			list.Add(4194304, ChartStr.Zone4of5Above1SD);
			list.Add(8388608, ChartStr.Zone4of5Below1SD);

			return list;
		}

		/// <summary>
		/// Keys are the column names. The XBar and Range keys keep their own names but take header
		/// text from the column matching the chart type. Example: on an EWMA chart, XBar is
		/// labelled from EWMAData, and with rangeChart 1 the Range key is labelled from MRange. The
		/// XBar header uses the no-spaces form, while the others use the with-spaces form.
		/// </summary>
		private Dictionary<string, string> getColumnLabelsSPC()
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();

			dict.Add(VDataColumn.Note.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.Note.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.ShortEvent.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.ShortEvent.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.ShortCause.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.ShortCause.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.DATETIME.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.DATETIME.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.Outlier.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.Outlier.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.RowIndex.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.RowIndex.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.ShortAction.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.ShortAction.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.Sigma.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.Sigma.ToString(), DataColumnType.WithSpaces, cfg));
			dict.Add(VDataColumn.CL.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.CL.ToString(), DataColumnType.WithSpaces, cfg));

			string c1 = VDataColumn.XBar.ToString();
			if (chtEnum == ChartType.SpcEwmaChart)
			{
				c1 = VDataColumn.EWMAData.ToString();
			}
			else if (chtEnum == ChartType.SimpleOrMultiChart)
			{
				c1 = VDataColumn.CuSumValue.ToString();
			}
			dict.Add(VDataColumn.XBar.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(c1, DataColumnType.NoSpaces, cfg));

			string c2 = VDataColumn.Range.ToString();
			if (chtEnum == ChartType.SimpleOrMultiChart)
			{
				c2 = VDataColumn.CuSumVRef.ToString();
			}
			else
			{
				if (rangeChart == 1)
				{
					c2 = VDataColumn.MRange.ToString();
				}
				else if (rangeChart == 2)
				{
					c2 = VDataColumn.Sigma.ToString();
				}
			}
			dict.Add(VDataColumn.Range.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(c2, DataColumnType.WithSpaces, cfg));


			// Only combination charts get a separate MRange header, since their tertiary pane
			// plots that series as well.
			if (chtEnum == ChartType.SpcCombinationChart)
			{
				dict.Add(VDataColumn.MRange.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(VDataColumn.MRange.ToString(), DataColumnType.WithSpaces, cfg));
			}

			// The last character of the trace column name UDL1 is cut off, leaving a base that gets
			// numbered 1 to MaxTrace for each trace column.
			string meas = VDataColumn.UDL1.ToString().Substring(0, VDataColumn.UDL1.ToString().Length - 1); //base, need to add a number
			// The loop adds MaxTrace(false) numbered keys. Example: a MaxTrace of 3 adds the base
			// followed by 1, 2 and 3, and a MaxTrace of 0 adds none.
			for (int i = 1; i < cfg.MaxTrace(false) + 1; i++)
			{
				dict.Add(meas + i.ToString(), JalleRio.DRANERELStrings.DataColumnHeader(meas + i.ToString(), DataColumnType.WithSpaces, cfg));
			}

			return dict;
		} 
		#endregion chart funcs

	}
}
