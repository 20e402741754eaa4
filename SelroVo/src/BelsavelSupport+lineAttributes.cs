/*
 * Styles the data series of the charts from the settings in chartOptions. For OEE charts,
 * setDataLineAttributesOEE maps the chart type to one marker kind, or to four for the combined
 * types. It then writes color, line width, line style and marker symbol into spcOEE's numbered
 * data and symbol attributes, calling doColorRotation first so the four combined series get
 * distinct colors. setDataLineAttributes does the same job for an SPC chart's primary, secondary
 * and tertiary sub-charts, gated by the primaryChart and secondaryChart flags and by chtEnum, and
 * also sets the side histogram brush. Both methods read shared class state (chartOptions, spcOEE,
 * chtEnum, cfg) and return nothing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using JalleRio;

namespace SelroVo {
	/// <summary>
	/// Summary description for BelsavelSupport.
	/// </summary>
	public partial class BelsavelSupport {
		#region Data & Line attributes
		/// <summary>
		/// Set the data line attributes for the OEE charts
		/// </summary>
		/// <param name="ct"></param>
		void setDataLineAttributesOEE(ChartType ct) {
			// Set only by the combined types; when it stays false the method stops after styling
			// series one.
			bool multiOps = false;
			// Four slots, one per plotted series; slots 1 to 3 are filled only in the combined
			// case and are read only after the multiOps check.
			Markers[] markers = new Markers[4];
			// The list is pre-filled with four empty colors because the later indexed writes to
			// colors[1..3] would throw ArgumentOutOfRangeException on a list whose Count is still
			// zero.
			List<Color> colors = new List<Color>(4);
			colors.Add(new Color());
			colors.Add(new Color());
			colors.Add(new Color());
			colors.Add(new Color());
			// Each single OEE chart type and its Mult counterpart map to the same marker, so both
			// get identical styling.
			switch (ct) {
				case ChartType.DmsOEE:
				case ChartType.DmsMultOEE:
					markers[0] = Markers.OEE;
					break;
				case ChartType.DmsOEEAvail:
				case ChartType.DmsMultOEEAvail:
					markers[0] = Markers.OEEA;
					break;
				case ChartType.DmsOEEPerf:
				case ChartType.DmsMultOEEPerf:
					markers[0] = Markers.OEEP;
					break;
				case ChartType.DmsOEEQual:
				case ChartType.DmsMultOEEQual:
					markers[0] = Markers.OEEQ;
					break;
				case ChartType.DmsOEECombined:
				// Combined order fixes which measure each numbered series shows: series 1 gets
				// OEEQ, 2 gets OEE, 3 gets OEEA and 4 gets OEEP.
				case ChartType.DmsMultOEECombined: {
					markers[0] = Markers.OEEQ;
					markers[1] = Markers.OEE;
					markers[2] = Markers.OEEA;
					markers[3] = Markers.OEEP;
					multiOps = true;
				}	break;
				// Any other chart type leaves spcOEE untouched, so attributes from an earlier call
				// remain in place.
				default:
					return;
			}
			// Series one takes its option color as is; doColorRotation never changes colors[0], so
			// the other three move around it.
			colors[0] = chartOptions.GetMarkerColor(markers[0]);
			spcOEE.Data1PlotAttrib.PrimaryColor = colors[0];
			spcOEE.Data1PlotAttrib.FillColor = colors[0];
			// FillFlag is only ever switched on here, never back off, so a plot that stops being a
			// bar plot keeps its earlier value.
			if (spcOEE.IsBarPlot)
				spcOEE.Data1PlotAttrib.FillFlag = true;
			spcOEE.Data1PlotAttrib.LineWidth = chartOptions.GetLineWidth(Lines.Data);
			spcOEE.Data1PlotAttrib.LineStyle = chartOptions.GetLineType(Lines.Data);

			spcOEE.Line1SymbolAttrib.PrimaryColor = colors[0];
			spcOEE.Line1SymbolAttrib.FillColor = colors[0];
			spcOEE.Line1SymbolAttrib.SymbolSize = chartOptions.GetMarkerWidth(markers[0]);
			// When markers are hidden, -1 is written in place of a marker type.
			if (chartOptions.ShowMarkers)
				spcOEE.Line1SymbolAttrib.LineMarkerSymbol = chartOptions.GetMarkerType(markers[0]);
			else
				spcOEE.Line1SymbolAttrib.LineMarkerSymbol = -1;

			// Single-measure charts end here, and series 2 to 4 keep whatever attributes they
			// already had.
			if (multiOps == false) return;
			
			colors[1] = chartOptions.GetMarkerColor(markers[1]);
			colors[2] = chartOptions.GetMarkerColor(markers[2]);
			colors[3] = chartOptions.GetMarkerColor(markers[3]);

			// Must run before series 2 to 4 are styled, since they read the adjusted colors; the
			// list is changed in place.
			doColorRotation(ref colors);	// Ensure that the colors aren't to close together.

			// Series 2, 3 and 4 repeat the series one steps, each using its own color and marker
			// slot.
			spcOEE.Data2PlotAttrib.PrimaryColor = colors[1];
			spcOEE.Data2PlotAttrib.FillColor = colors[1];
			if (spcOEE.IsBarPlot)
				spcOEE.Data2PlotAttrib.FillFlag = true;
			spcOEE.Data2PlotAttrib.LineWidth = chartOptions.GetLineWidth(Lines.Data);
			spcOEE.Data2PlotAttrib.LineStyle = chartOptions.GetLineType(Lines.Data);
			spcOEE.Line2SymbolAttrib.PrimaryColor = colors[1];
			spcOEE.Line2SymbolAttrib.FillColor = colors[1];
			spcOEE.Line2SymbolAttrib.SymbolSize = chartOptions.GetMarkerWidth(markers[1]);
			if (chartOptions.ShowMarkers)
				spcOEE.Line2SymbolAttrib.LineMarkerSymbol = chartOptions.GetMarkerType(markers[1]);
			else
				spcOEE.Line2SymbolAttrib.LineMarkerSymbol = -1;

			spcOEE.Data3PlotAttrib.PrimaryColor = colors[2];
			spcOEE.Data3PlotAttrib.FillColor = colors[2];
			if (spcOEE.IsBarPlot)
				spcOEE.Data3PlotAttrib.FillFlag = true;
			spcOEE.Data3PlotAttrib.LineWidth = chartOptions.GetLineWidth(Lines.Data);
			spcOEE.Data3PlotAttrib.LineStyle = chartOptions.GetLineType(Lines.Data);
			spcOEE.Line3SymbolAttrib.PrimaryColor = colors[2];
			spcOEE.Line3SymbolAttrib.FillColor = colors[2];
			spcOEE.Line3SymbolAttrib.SymbolSize = chartOptions.GetMarkerWidth(markers[2]);
			if (chartOptions.ShowMarkers)
				spcOEE.Line3SymbolAttrib.LineMarkerSymbol = chartOptions.GetMarkerType(markers[2]);
			else
				spcOEE.Line3SymbolAttrib.LineMarkerSymbol = -1;

			spcOEE.Data4PlotAttrib.PrimaryColor = colors[3];
			spcOEE.Data4PlotAttrib.FillColor = colors[3];
			if (spcOEE.IsBarPlot)
				spcOEE.Data4PlotAttrib.FillFlag = true;
			spcOEE.Data4PlotAttrib.LineWidth = chartOptions.GetLineWidth(Lines.Data);
			spcOEE.Data4PlotAttrib.LineStyle = chartOptions.GetLineType(Lines.Data);
			spcOEE.Line4SymbolAttrib.PrimaryColor = colors[3];
			spcOEE.Line4SymbolAttrib.FillColor = colors[3];
			spcOEE.Line4SymbolAttrib.SymbolSize = chartOptions.GetMarkerWidth(markers[3]);
			if (chartOptions.ShowMarkers)
				spcOEE.Line4SymbolAttrib.LineMarkerSymbol = chartOptions.GetMarkerType(markers[3]);
			else
				spcOEE.Line4SymbolAttrib.LineMarkerSymbol = -1;
		}

		/// <summary>
		/// Ensure that adjacent colors aren't the same
		/// </summary>
		/// <param name="colors"></param>
		void doColorRotation(ref List<Color> colors) {
			// Each loop steps one color with HSLColor.NextColor, against the graph background and
			// cfg, until it equals none of the other three. The loops run in order 1, 2, 3, and
			// each later loop also checks the colors already settled, so afterwards all four are
			// pairwise unequal. For example, if all four option colors are the same, colors[1]
			// moves off it first. Then colors[2] moves until it differs from both, and colors[3]
			// until it differs from all three. Equality is the System.Drawing Color operator,
			// which also compares name and known-color state, not just ARGB.
			while (colors[1] == colors[0] || colors[1] == colors[2] || colors[1] == colors[3])
				colors[1] = JalleRio.HSLColor.NextColor(colors[1], spcOEE.GraphBackground.FillColor, cfg);
			while (colors[2] == colors[1] || colors[0] == colors[2] || colors[2] == colors[3])
				colors[2] = JalleRio.HSLColor.NextColor(colors[2], spcOEE.GraphBackground.FillColor, cfg);
			while (colors[3] == colors[1] || colors[3] == colors[2] || colors[0] == colors[3])
				colors[3] = JalleRio.HSLColor.NextColor(colors[3], spcOEE.GraphBackground.FillColor, cfg);
		}

		/// <summary>
		/// Set the Line attributes for the data
		/// </summary>
		/// <param name="spc1"></param>
		/// <param name="showHistoOnSide"></param>
		void setDataLineAttributes(SPCChartBase spc1, bool showHistoOnSide = false) {
			// Marker color and size come from the Data marker for every enabled sub-chart; the
			// tertiary chart is touched only for SpcCombinationChart.
			if (primaryChart) {
				spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.PrimaryColor = chartOptions.GetMarkerColor(Markers.Data);
				spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.FillColor = chartOptions.GetMarkerColor(Markers.Data);
				spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.SymbolSize = chartOptions.GetMarkerWidth(Markers.Data);
			}
			if (secondaryChart) {
				spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.PrimaryColor = chartOptions.GetMarkerColor(Markers.Data);
				spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.FillColor = chartOptions.GetMarkerColor(Markers.Data);
				spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.SymbolSize = chartOptions.GetMarkerWidth(Markers.Data);
			}
			if (chtEnum == ChartType.SpcCombinationChart) {
				spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.PrimaryColor = chartOptions.GetMarkerColor(Markers.Data);
				spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.FillColor = chartOptions.GetMarkerColor(Markers.Data);
				spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.SymbolSize = chartOptions.GetMarkerWidth(Markers.Data);
			}
				
			// A bell curve always gets markers, whatever ShowMarkers says. The symbol is written
			// both to SymbolAttributes and to LineMarkerPlot itself, and both must agree.
			if (chartOptions.ShowMarkers || chtEnum == ChartType.BellCurve) {
				if (primaryChart) {
					spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
					spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
				}
				if (secondaryChart) {
					spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
					spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
				}
				if (chtEnum == ChartType.SpcCombinationChart) {
					spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
					spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
				}
			} else {
				// Markers off: -1 goes into both symbol fields of each enabled sub-chart.
				if (primaryChart) {
					spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.LineMarkerSymbol = -1;
					spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineMarkerSymbol = -1;
				}
				if (secondaryChart) {
					spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.LineMarkerSymbol = -1;
					spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.LineMarkerSymbol = -1;
				}
				if (chtEnum == ChartType.SpcCombinationChart) {
					spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.SymbolAttributes.LineMarkerSymbol = -1;
					spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.LineMarkerSymbol = -1;
				}
			}

			// The same color, width and style go to the line-marker, line and scatter plot
			// objects, so the series looks the same whichever of them draws it.
			if (primaryChart) {
				spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.LinePlot.chartObjAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				spc1.PrimaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
			}

			// This choice runs whether or not primaryChart is set, and the bell-curve branch wins
			// over the ShowMarkers check.
			if (chtEnum == ChartType.BellCurve) {	// A bell curve chart: just the histogram AND Frequency distribution curve.
				spc1.PrimaryChart.ProcessVariableData.ScatterPlot.plotType = 5;	// Ensure that it's a line plot w/o the marker
				spc1.PrimaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);	// It goes against where the normal curve would go, so make sure its visible on the page:
			} else if (!chartOptions.ShowMarkers) {	// No markers?   Just show a line plot
				spc1.PrimaryChart.ProcessVariableData.LinePlot.plotType = 1;
				spc1.PrimaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);	// It goes against where the normal curve would go, so make sure its visible on the page:
			}

			// The secondary chart mirrors the primary, but here the bell-curve and no-marker
			// choice is nested inside the secondaryChart gate.
			if (secondaryChart) {
				spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.LinePlot.chartObjAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				spc1.SecondaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
				if (chtEnum == ChartType.BellCurve) {	// A bell curve chart: just the histogram AND Frequency distribution curve.
					spc1.SecondaryChart.ProcessVariableData.ScatterPlot.plotType = 5;	// Ensure that it's a line plot w/o the marker
					spc1.SecondaryChart.ProcessVariableData.ScatterPlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);	// It goes against where the normal curve would go, so make sure its visible on the page:
				} else if (!chartOptions.ShowMarkers) {	// No markers?   Just show a line plot
					spc1.SecondaryChart.ProcessVariableData.LinePlot.plotType = 1;
					spc1.SecondaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);	// It goes against where the normal curve would go, so make sure its visible on the page:
				}
			}

			// The tertiary chart gets line color and width, plus a line style only when markers
			// are off; it has no bell-curve branch.
			if (chtEnum == ChartType.SpcCombinationChart) {
				spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.TertiaryChart.ProcessVariableData.LineMarkerPlot.LineAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				spc1.TertiaryChart.ProcessVariableData.LinePlot.chartObjAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
				spc1.TertiaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);
				if (!chartOptions.ShowMarkers) {	// No markers?   Just show a line plot
					spc1.TertiaryChart.ProcessVariableData.LinePlot.plotType = 1;
					spc1.TertiaryChart.ProcessVariableData.LinePlot.chartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);	// It goes against where the normal curve would go, so make sure its visible on the page:
				}
			}
			
			// Histogram styling applies when a side histogram is requested or when the primary
			// chart reports DoingCombo; that flag is read from PrimaryChart even when primaryChart
			// is false.
			if (showHistoOnSide || spc1.PrimaryChart.DoingCombo) {
				if (primaryChart) {
					// Otherwise a HatchBrush is built with chartOptions.DataPattern, the data
					// color as foreground and the text color as background.
					if (chartOptions.DataPattern == HatchStyle.Percent90)
						spc1.PrimaryChart.FrequencyHistogramChart.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush = new SolidBrush(chartOptions.GetChartColor(ChartColors.Data));	// That is, if the data bars are solid filled
					else	// HatchBrush is when Hatched or cross-hatched is selected
						spc1.PrimaryChart.FrequencyHistogramChart.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush =
							new HatchBrush(chartOptions.DataPattern, chartOptions.GetChartColor(ChartColors.Data), chartOptions.GetChartColor(ChartColors.TextColor));
					// BarFillColor is set in both brush cases.
					spc1.PrimaryChart.FrequencyHistogramChart.BarFillColor = chartOptions.GetChartColor(ChartColors.Data);
					// The automatic normal curve is turned off only for a plain side histogram; in
					// combo mode it is left as it was.
					if (spc1.PrimaryChart.DoingCombo == false)
						spc1.PrimaryChart.FrequencyHistogramChart.AutoNormalCurve = false;
				}
				if (secondaryChart) {
					// The secondary chart is given the same brush instance as the primary, not a
					// copy, so it depends on the primary branch above having run earlier in this
					// call.
					spc1.SecondaryChart.FrequencyHistogramChart.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush = spc1.PrimaryChart.FrequencyHistogramChart.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush;
					// BarFillColor is still set directly from the data color.
					spc1.SecondaryChart.FrequencyHistogramChart.BarFillColor = chartOptions.GetChartColor(ChartColors.Data);
					// As for the primary, the normal curve is turned off only when not in combo
					// mode.
					if (spc1.PrimaryChart.DoingCombo == false)
						spc1.SecondaryChart.FrequencyHistogramChart.AutoNormalCurve = false;
				}
				if (chtEnum == ChartType.SpcCombinationChart) {
					// The tertiary chart shares the primary's brush instance too, and its normal
					// curve is turned off even in combo mode.
					spc1.TertiaryChart.FrequencyHistogramChart.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush = spc1.PrimaryChart.FrequencyHistogramChart.FrequencyHistogramPlot.ChartObjAttributes.CurrentBrush;
					spc1.TertiaryChart.FrequencyHistogramChart.BarFillColor = chartOptions.GetChartColor(ChartColors.Data);
					spc1.TertiaryChart.FrequencyHistogramChart.AutoNormalCurve = false;
				}
			}
		}
		#endregion
	}
}
