/*
 * Styles the DRANEREL chart panes held in spcCC and in the spc1 objects, and sets their titles,
 * footer and limit lines. Colors, fonts, line styles and labels come from chartOptions, and
 * statistics come from chtFamily. DoLimits is the entry point for limits: it either moves every
 * limit to double.MaxValue when the statistics disable limits, or picks the Limits option sets for
 * the chart type. In that second case it runs control, gate, specification and individual limit
 * steps in turn, then positions the labels. DoControlLimits reads a Group of limit values, writes
 * each one into a ChartData slot from 0 to 8, and then disables lines that the option flags or
 * missing values rule out. chtEnum, rangeChart, primaryChart, secondaryChart and numDecs are read
 * from class fields, so they must hold the current chart's values before these methods run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;

namespace SelroVo
{
	using JalleRio;
	using CS = JalleRio.ChartStr;
	using G = JalleRio.ChartGraphics;

	/// <summary>
	/// BelsavelSupport provides the DRANEREL Chart functions for drawing that is not included in the standard GraphPak library.
	/// </summary>
	public partial class BelsavelSupport
	{
		/// <summary>
		/// Sets DPU lines (Traditional Chart).
		/// </summary>
		/// <param name="doBars">if set to <c>true</c> [do bars].</param>
		/// <param name="doDataValues">if set to <c>true</c> [do data values].</param>
		/// <param name="doMarkers">if set to <c>true</c> [do markers].</param>
		/// <param name="doBorder">if set to <c>true</c> [do border].</param>
		private void DoDPULines(bool doBars, bool doDataValues, bool doMarkers, bool doBorder)
		{
			// Bars and lines are exclusive. With doBars only BarPlot is styled; otherwise
			// doMarkers chooses between LineMarkerPlot and the plain LinePlot.
			if (doBars)
			{
				// With a border the bar outline is black; without one the outline takes the data
				// color, the same color as the fill.
				if (doBorder)
				{
					spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.PrimaryColor = Color.Black;
				}
				else
				{
					spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.PrimaryColor = chartOptions.GetChartColor(ChartColors.Data);
				}
				spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.FillColor = chartOptions.GetChartColor(ChartColors.Data);
				spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.FillFlag = true;

				// Percent90 is treated as the solid pattern and gets a plain SolidBrush; any other
				// HatchStyle draws the data color over the background color.
				if (chartOptions.DataPattern == HatchStyle.Percent90)
				{
					spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.CurrentBrush = new SolidBrush(chartOptions.GetChartColor(ChartColors.Data));
				}
				else
				{
					spcCC.PrimaryChart.ProcessVariableData.BarPlot.ChartObjAttributes.CurrentBrush = new System.Drawing.Drawing2D.HatchBrush(chartOptions.DataPattern, chartOptions.GetChartColor(ChartColors.Data), chartOptions.GetChartColor(ChartColors.Background));
				}

				// Data value labels are styled only in the bar branch, and only when doDataValues
				// is set; the line branches never touch PlotLabelTemplate.
				if (doDataValues)
				{
					spcCC.PrimaryChart.ProcessVariableData.BarPlot.PlotLabelTemplate.SetTextFont(chartOptions.GetChartFont(ChartFonts.DataLabels));
					spcCC.PrimaryChart.ProcessVariableData.BarPlot.PlotLabelTemplate.SetColor(chartOptions.GetChartFontColor(ChartFonts.DataLabels));
				}
			}
			else
			{
				if (doMarkers)
				{
					spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineColor = chartOptions.GetLineColor(Lines.Data);
					spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineWidth = chartOptions.GetLineWidth(Lines.Data);
					spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.LineStyle = chartOptions.GetLineType(Lines.Data);

					// The marker attribute reuses the data line width and type, with the marker
					// color for both outline and fill. It replaces the plot's ChartObjAttributes
					// wholesale at the end of this block.
					ChartAttribute attr = new ChartAttribute(chartOptions.GetMarkerColor(Markers.Data), chartOptions.GetLineWidth(Lines.Data), chartOptions.GetLineType(Lines.Data));
					attr.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Data));
					attr.FillColor = chartOptions.GetMarkerColor(Markers.Data);
					attr.FillFlag = true;

					// When ShowMarkers is off, only the symbol changes, to -1; the color, width
					// and fill built above stay in the attribute.
					if (chartOptions.ShowMarkers)
					{
						attr.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
					}
					else
					{
						attr.LineMarkerSymbol = -1;
					}
					spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.ChartObjAttributes = attr;
				}
				else
				{
					spcCC.PrimaryChart.ProcessVariableData.LinePlot.LineColor = chartOptions.GetLineColor(Lines.Data);
					spcCC.PrimaryChart.ProcessVariableData.LinePlot.LineWidth = chartOptions.GetLineWidth(Lines.Data);
					spcCC.PrimaryChart.ProcessVariableData.LinePlot.LineStyle = chartOptions.GetLineType(Lines.Data);
				}
			}

		}


		/// <summary>
		/// Sets OEE lines  (Traditional Chart).
		/// </summary>
		/// <param name="doBars">if set to <c>true</c> [do bars].</param>
		/// <param name="doDataValues">if set to <c>true</c> [do data values].</param>
		/// <param name="doMarkers">if set to <c>true</c> [do markers].</param>
		/// <param name="doBorder">if set to <c>true</c> [do border].</param>
		/// <param name="chtEnum">The Chart Type of the Chart.</param>
		private void DoOEELines(bool doBars, bool doDataValues, bool doMarkers, bool doBorder, ChartType chtEnum)
		{
		}

		/// <summary>
		/// Sets Pareto Appearance Lines/Markers/Bars/Colors etc.
		/// </summary>
		/// <param name="spcP">The Pareto instance.</param>
		private void DoParetoLines(ParetoChart spcP)
		{
			#region Bars

			// Pareto bars always get a black outline and always get the data-label font and color,
			// unlike DoDPULines, where both depend on flags.
			spcP.BarPlot.ChartObjAttributes.PrimaryColor = Color.Black;
			spcP.BarPlot.ChartObjAttributes.FillColor = chartOptions.GetChartColor(ChartColors.Data);
			spcP.BarPlot.ChartObjAttributes.FillFlag = true;

			// Same rule as DoDPULines: Percent90 means solid fill, and any other pattern hatches
			// the data color over the background.
			if (chartOptions.DataPattern == HatchStyle.Percent90)
			{
				spcP.BarPlot.ChartObjAttributes.CurrentBrush = new SolidBrush(chartOptions.GetChartColor(ChartColors.Data));
			}
			else
			{
				spcP.BarPlot.ChartObjAttributes.CurrentBrush = new System.Drawing.Drawing2D.HatchBrush(chartOptions.DataPattern, chartOptions.GetChartColor(ChartColors.Data), chartOptions.GetChartColor(ChartColors.Background));
			}

			spcP.BarPlot.PlotLabelTemplate.SetTextFont(chartOptions.GetChartFont(ChartFonts.DataLabels));
			spcP.BarPlot.PlotLabelTemplate.SetColor(chartOptions.GetChartFontColor(ChartFonts.DataLabels));

			#endregion

			#region Line

			// The cumulative line takes its style, color and width from the data line options.
			spcP.LineMarkerPlot.LineAttributes.LineStyle = chartOptions.GetLineType(Lines.Data);
			// Marker symbol and size are fixed values here rather than read from chartOptions;
			// only the symbol color follows the data line color.
			spcP.LineMarkerPlot.ChartObjAttributes.LineMarkerSymbol = 13;
			spcP.LineMarkerPlot.SymbolAttributes.SymbolSize = 5;

			spcP.LineMarkerPlot.SymbolAttributes.SetColor(chartOptions.GetLineColor(Lines.Data));

			spcP.LineMarkerPlot.LineAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.Data);
			spcP.LineMarkerPlot.LineAttributes.LineWidth = chartOptions.GetLineWidth(Lines.Data);

			spcP.LineMarkerPlot.ResizeSegmentAttributes(0);

			#endregion
		}


		/// <summary>
		/// Convert MaxSub and MinSub to integers.
		/// </summary>
		/// <returns></returns>
		private int maxSubSize(int statIndex = 0)
		{
			// An integer A_SubGroupSize statistic is returned outright. Otherwise a size is
			// derived only when _RecalculateMinMax converts to true; in every other case the
			// method returns 0.
			int i = 0;
			if (chtFamily.IsStatInt(statIndex, VStatItem.A_SubGroupSize, ref i)) return i;

			if (Convert.ToBoolean(chtFamily.StatValue(statIndex, VStatItem._RecalculateMinMax)))
			{
				string maxSubsizeColumnName = VDataColumn.SUBSIZE.ToString();
				// The table is fetched for the chtEnum field's chart type, not for a parameter.
				DataTable dt = chtFamily.Data(statIndex, chtEnum);
				if (dt.Rows.Count > 0)
				{
					if (dt.Columns.Contains(maxSubsizeColumnName))
					{
						// DataTable.Compute takes the maximum over every row; for example, SUBSIZE
						// values 3, 5 and 4 give 5. The result is returned only when it comes back
						// boxed as an int, so any other result type falls through to 0.
						var retVal = dt.Compute("Max(" + maxSubsizeColumnName + ")", string.Empty);
						if (retVal is int)
						{
							return Convert.ToInt32(retVal);
						}
					}
				}
			}

			// 0 covers an empty table, a missing SUBSIZE column, a non-int maximum and a false
			// recalculation flag alike.
			return 0;
		}


		/// <summary>
		/// Gets the DRANEREL chart chart enum based on ChartType.
		/// </summary>
		/// <param name="ct">The Chart Type.</param>
		/// <returns></returns>
		private int dranerelChartType(ChartType ct)
		{
			// Groups several ChartTypes onto one number each: the Xmr, sigma and double-MR types
			// share one value, the two Pxbarr-style types share another, and scatter, trend and
			// EWMA share a third. Every other type falls to 1.
			switch (ct)
			{
				case ChartType.Xmr:
				case ChartType.Pxmr:
				case ChartType.Pxbarsigma:
				case ChartType.XDoubleMR:
				case ChartType.PXDoubleMR:
					return 21;
				case ChartType.Pxbarr:
				case ChartType.PXdbR:
					return 25;
				case ChartType.SpcScatterChart:
				case ChartType.SpcTrendChart:
				case ChartType.SpcEwmaChart:
					return 10;
				default: return 1;
			}
		}


		/// <summary>
		/// Gets the sub title.
		/// </summary>
		/// <param name="secondaryChart">if set to <c>true</c> [secondary chart].</param>
		/// <param name="primaryChart">if set to <c>true</c> [primary chart].</param>
		/// <returns></returns>
		private string GetSubTitle(ref bool secondaryChart, ref bool primaryChart)
		{
			// Both flags start true, and each case clears only the panes it hides, so callers get
			// both panes unless a case says otherwise.
			secondaryChart = true;
			primaryChart = true;
			switch (chtEnum)
			{
				// rangeChart selects the control chart subtitle: 1 gives XMR, 2 gives XBarSigma,
				// and any other value gives XBarR.
				case ChartType.SpcControlChart: if (rangeChart == 1) return CS.XMRSubTitle; if (rangeChart == 2) return CS.XBarSigmaSubTitle; return CS.XBarRSubTitle;
				case ChartType.SpcCombinationChart: return CS.CombinationChart;
				case ChartType.SpcCusumChart: return CS.CusumXBarRSubTitle;
				// EWMA, scatter and trend charts clear secondaryChart; the other single-chart
				// types keep both panes.
				case ChartType.SpcEwmaChart: secondaryChart = false; return CS.EWMAChart;
				case ChartType.SpcMovingAverageChart: return CS.MovingAverageChart;
				case ChartType.SpcScatterChart: secondaryChart = false; return CS.ScatterChart;
				case ChartType.SpcTimeAxisChart: return CS.TimeAxisChart;
				case ChartType.SpcTrendChart: secondaryChart = false; return CS.TrendChart;
				case ChartType.SpcXBarMRRange: if (rangeChart == 2) return CS.XBarMRSigma; return CS.XBarMRRange;
				// MultChart picks which panes survive: 0 or 4 hide the secondary, 1 or 5 hide the
				// primary, 3 hides both, and 2 or any other value keeps both. For example,
				// MultChart 5 returns MultipleCharts with primaryChart false and secondaryChart
				// true.
				case ChartType.SpcMultCharts:
					{
						if (chartOptions.MultChart == 0 || chartOptions.MultChart == 4)
						{
							secondaryChart = false;
						}
						else if (chartOptions.MultChart == 1 || chartOptions.MultChart == 5)
						{
							primaryChart = false;
						}
						else if (chartOptions.MultChart == 3)
						{
							primaryChart = false;
							secondaryChart = false;
						}
						return CS.MultipleCharts;
					}
				default: return CS.XBarRSubTitle;
			}
		}


		/// <summary>
		/// Draws the titles in the ChartObjects.
		/// </summary>
		/// <param name="spc1">The Primary spc1 instance.</param>
		/// <param name="showTable">if set to <c>true</c> DRANEREL Data Table /Data is being drawn in chart area.</param>
		/// <param name="statIndex">The statistic index.</param>
		/// <param name="doBrushedData">if set to <c>true</c> [do brushed data].</param>
		private void DoTitles(SPCChartBase spc1, bool showTable, int statIndex, bool doBrushedData)
		{
			// Without a table, the three title heights are summed to push the graph down; for
			// example, heights .05, .03 and 0 give an offset of .08 + .03 = .11. With a table the
			// titles are not set here, and a fixed .02 is used instead.
			if (!showTable) // no table
			{
				double headHeight = setChartTitle(spcCC.PrimaryChart.MainTitle, Labels.Title1, 0, statIndex, spc1);
				headHeight += setChartTitle(spcCC.PrimaryChart.SubHead, Labels.Title2, 2, statIndex, spc1);
				headHeight += setChartTitle(spcCC.PrimaryChart.SubHead3, Labels.Title3, 8, statIndex, spc1);
				spcCC.GraphTopTableOffset = headHeight + .03;
			}
			else // Show Table - drawn outside of chart area
			{
				spcCC.GraphTopTableOffset = .02;
			}

			// The footer starts disabled. It is given text only when SmartLimits is not Removed;
			// in the Removed case BottomLabelMargin is left as it was.
			spcCC.PrimaryChart.Footer.ChartObjEnable = 0;
			if (chartOptions.SmartLimits != SmartChartStyle.Removed)
			{
				if (chtEnum == ChartType.SpcTrendChart)
				{
					// Trend charts replace the whole footer with the regression line text built
					// from the YIntercept and Slope statistics. That text is prefixed by the
					// brushed-data label when brushing is on.
					string trendLineString = DRANERELStrings.GetResourceString(CS.RegressionLine, chtFamily.StatStr(statIndex, VStatItem.YIntercept), chtFamily.StatStr(statIndex, VStatItem.Slope));
					if (chtFamily.BrushedData) trendLineString = ChartStr.BrushedData + "   " + trendLineString;
					spcCC.BottomLabelMargin = setChartFooter(spcCC.PrimaryChart.Footer, trendLineString);
				}
				else
				{
					string footTitleNumDec = string.Empty;
					int num = 0;
					// The data-groups note is added only when DataGroups is an integer greater
					// than 1.
					if (chtFamily.IsStatInt(statIndex, VStatItem.DataGroups, ref num))
					{
						if (num > 1)
						{
							footTitleNumDec = chtFamily.StatLabel(statIndex, VStatItem.DataGroups) + ": " + chtFamily.StatStr(statIndex, VStatItem.DataGroups);
						}
					}

					// User Selectable Footer statIndex, Value A
					string footTitleA = string.Empty;
					if (chtFamily.SPC)
					{
						// This reads statistic index 0, not statIndex, so the user-selected footer
						// value always comes from the first statistics set.
						footTitleA = chtFamily.StatStr(0, VStatItem.UserSelectableFooterStatIndex_ValueA);

						// Set the foot title name to empty if None (or a stat the statistics do not keep), use resources strings not cfg
						if (footTitleA == JalleRio.Properties.Resources.None || chtFamily.StatValue(0, VStatItem.UserSelectableFooterStatIndex_ValueA) is StatError)
						{
							footTitleA = string.Empty;
						}
					}

					string footTitleC = string.Empty;
					// Brushed-data text needs both the doBrushedData argument and
					// chtFamily.BrushedData; the trend branch above checks only the latter.
					if (doBrushedData)
					{
						if (chtFamily.BrushedData) footTitleC = CS.BrushedData;
					}

					string footTitleD = string.Empty;
					// The filter group name is added only when PlotFilter equals the GroupFilter
					// string.
					if (chtFamily.StatStr(statIndex, VStatItem.PlotFilter) == CS.GroupFilter)
					{
						footTitleD = chtFamily.StatStr(statIndex, VStatItem.PlotFilterGroup);
					}

					// Parts are joined in the order C, A, data groups, D, with three spaces
					// between non-empty ones. For example, with only A and D set the result is A +
					// "   " + D, with no leading gap.
					if (footTitleA.Length > 0 || footTitleNumDec.Length > 0 || footTitleC.Length > 0 || footTitleD.Length > 0) // must have something to draw
					{
						string footTitle = footTitleC;
						if (footTitleA.Length > 0)
						{
							if (footTitle.Length > 0) footTitle += "   ";
							footTitle += footTitleA;
						}

						if (footTitleNumDec.Length > 0)
						{
							if (footTitle.Length > 0) footTitle += "   ";
							footTitle += footTitleNumDec;
						}

						if (footTitleD.Length > 0)
						{
							if (footTitle.Length > 0) footTitle += "   ";
							footTitle += footTitleD;
						}

						spcCC.BottomLabelMargin = setChartFooter(spcCC.PrimaryChart.Footer, footTitle);
					}
					else // empty footer add padding
					{
						// With nothing to show, a fixed .04 margin replaces the footer's measured
						// height.
						spcCC.BottomLabelMargin = .04;
					}
				}
			}
		}


		/// <summary>
		/// Gets the title with Symbols Replaced.
		/// </summary>
		/// <param name="titleType">Type of the title.</param>
		/// <param name="statIndex">The statistic index.</param>
		private string getTitle(Labels titleType, int statIndex)
		{
			return ChartTitles.Display(chartOptions.GetLabel(titleType), chtFamily.StatsObj(statIndex), defChartTitle, cfg);
		}


		/// <summary>
		/// Sets the limits.
		/// </summary>
		/// <param name="spc1">The Primary spc1 instance.</param>
		/// <param name="totalSG">if set to <c>true</c> [Group Limits].</param>
		/// <param name="statIndex">The statIndex</param>
		private void DoLimits(SPCChartBase spc1, int totalSG, int statIndex)
		{
			// The pattern match fires only when the statistic is a boxed bool equal to true; a
			// missing or non-bool value falls through to normal limit drawing.
			if (chtFamily.StatValue(statIndex, VStatItem.S_DisableLimits) is bool disableLimits && disableLimits)
			{
				// No areas
				SPCControlPlotObjectData xS = spc1.PrimaryChart.GetControlLimitData(1);
				// On every pane, index 0 is the center line, 1 the lower and 2 the upper. All nine
				// limits are moved to double.MaxValue below instead of being switched off.
				SPCControlPlotObjectData xL = spc1.PrimaryChart.GetControlLimitData(2);
				SPCControlPlotObjectData xZ = spc1.PrimaryChart.GetControlLimitData(0);

				SPCControlPlotObjectData rS = spc1.SecondaryChart.GetControlLimitData(1);
				SPCControlPlotObjectData rL = spc1.SecondaryChart.GetControlLimitData(2);
				SPCControlPlotObjectData rZ = spc1.SecondaryChart.GetControlLimitData(0);

				SPCControlPlotObjectData r2S = spc1.TertiaryChart.GetControlLimitData(1);
				SPCControlPlotObjectData r2L = spc1.TertiaryChart.GetControlLimitData(2);
				SPCControlPlotObjectData r2Z = spc1.TertiaryChart.GetControlLimitData(0);

				//Disable Limits
				xS.LimitValue = xL.LimitValue = xZ.LimitValue = double.MaxValue;

				// Secondary and tertiary limit data are assigned only when GetControlLimitData
				// returned an object.
				if (rS != null) rS.LimitValue = double.MaxValue;
				if (rL != null) rL.LimitValue = double.MaxValue;
				if (rZ != null) rZ.LimitValue = double.MaxValue;

				if (r2S != null) r2S.LimitValue = double.MaxValue;
				if (r2L != null) r2L.LimitValue = double.MaxValue;
				if (r2Z != null) r2Z.LimitValue = double.MaxValue;
			}
			else
			{
				// Control Limits
				Limits xCht = Limits.CtrlLimX;
				// The option sets default to the control-limit pair and are swapped per chart
				// type. EWMA and Trend change only the X set, so their R set stays CtrlLimR.
				Limits rCht = Limits.CtrlLimR;
				if (chtEnum == ChartType.SpcCusumChart)
				{
					xCht = Limits.CUSUMLimX;
					rCht = Limits.CUSUMLimR;
				}
				else if (chtEnum == ChartType.SpcEwmaChart)
				{
					xCht = Limits.EWMALim;
				}
				else if (chtEnum == ChartType.SpcMovingAverageChart || (chtEnum == ChartType.SpcMultCharts && chartOptions.MultChart > 3))
				{
					// MultChart values above 3 are handled as moving-average charts, matching the
					// same substitution in DoControlLimits.
					xCht = Limits.MALimX;
					rCht = Limits.MALimR;
				}
				else if (chtEnum == ChartType.SpcTrendChart)
				{
					xCht = Limits.TrendLim;
				}
				// Control limits are set first, then gate, specification and individual limits,
				// and label positioning runs last, after every limit has been set.
				DoControlLimits(spc1, xCht, rCht, totalSG, statIndex);

				// Gate Limits (Stabilize)
				DoGateLimits(spc1, xCht, rCht, statIndex);

				// Specifications
				DoSpecLimits(spc1, xCht, statIndex);

				// Individual (Moving Range)
				DoIndLimits(spc1, xCht, statIndex);

				// Label positioning is skipped for multiple-chart layouts.
				if (chtEnum != ChartType.SpcMultCharts)    // IR23339
				{
					positionLimitLabels(spc1);
				}
			}
		}


		/// <summary>
		/// Sets the control limits.
		/// </summary>
		/// <param name="spc1">The Primary spc1 instance.</param>
		/// <param name="chart">The Chart Objects.</param>
		/// <param name="vStatItem">The statistic item to display.</param>
		/// <param name="label">The label.</param>
		/// <param name="limitIndex">Index in the ProcessControl Chart (Center=0,LCL=1,UCL=2).</param>
		/// <param name="limitIndexP">The limit index chart.</param>
		/// <param name="statIndex">The statIndex</param>
		private void setControlLimit(SPCChartBase spc1, SPCChartObjects chart, VStatItem vStatItem, Labels label, int limitIndex, int limitIndexP, int statIndex)
		{
			double limit = 0;
			// IsStatDbl fills limit only on success. A non-double statistic leaves ChartData
			// untouched, and the line is disabled below while its label text is still set.
			bool doLimit = chtFamily.IsStatDbl(statIndex, vStatItem, ref limit);
			if (doLimit)
			{
				// limitIndexP is the ChartData slot, 0 to 8 across the three panes, while
				// limitIndex is the line on the given chart: 0 center, 1 lower, 2 upper.
				spc1.ChartData.SetControlLimitValue(limitIndexP, limit);
			}

			SPCControlPlotObjectData cl = getControlLimitData(chart, limitIndex);
			if (cl != null)
			{
				cl.ControlLimitRecord.ControlLimitText = chartOptions.GetLabel(label);
				if (doLimit)
				{
					// numDecs fixes the number of decimals in the label before the label is
					// refreshed.
					cl.ControlLimitRecord.SPCPlotObjectData.LabelDecs = numDecs;
					spc1.UpdateControlLimitLabel(chart.PPhysTransform1, cl.ControlLimitRecord.SPCPlotObjectData, 2, 0);
				}
				else
				{
					disableLimit(chart, limitIndex);
				}
			}
		}


		/// <summary>
		/// Sets the control limits.
		/// </summary>
		/// <param name="spc1">The Primary spc1 instance.</param>
		/// <param name="chart">The Chart Objects.</param>
		/// <param name="limit">The limit.</param>
		/// <param name="label">The label.</param>
		/// <param name="limitIndex">The limit index.</param>
		/// <param name="limitIndexP">The LimitIndexP.</param>
		private void setControlLimit(SPCChartBase spc1, SPCChartObjects chart, double limit, Labels label, int limitIndex, int limitIndexP)
		{
			// This overload always has a value, so it never disables the line; it only controls
			// whether the line's label is shown.
			spc1.ChartData.SetControlLimitValue(limitIndexP, limit);

			SPCControlPlotObjectData cl = getControlLimitData(chart, limitIndex);
			if (cl != null)
			{
				cl.ControlLimitRecord.ControlLimitText = chartOptions.GetLabel(label);
				cl.ControlLimitRecord.SPCPlotObjectData.LabelDecs = numDecs;
				spc1.UpdateControlLimitLabel(chart.PPhysTransform1, cl.ControlLimitRecord.SPCPlotObjectData, 2, 0);
				// SmartLimits Removed hides both the limit label and the label object; any other
				// style turns both back on, so each call reflects the current option.
				if (chartOptions.SmartLimits == SmartChartStyle.Removed)
				{
					// If smard limit (DRANEREL) changing the labels to remove , the line label should be removed
					cl.LabelLimit = false;
					cl.LineLabelObj.ChartObjEnable = 0;
				}
				else
				{
					cl.LabelLimit = true;
					cl.LineLabelObj.ChartObjEnable = 1;
				}
			}
		}


		/// <summary>
		/// Sets the control limits.
		/// </summary>
		/// <param name="spc1">The Primary spc1 instance.</param>
		/// <param name="xCht">The X chart.</param>
		/// <param name="rCht">The R chart.</param>
		/// <param name="totalSG">if set to <c>true</c> [Total Sub Group].</param>
		/// <param name="statIndex">The statIndex</param>
		private void DoControlLimits(SPCChartBase spc1, Limits xCht, Limits rCht, int totalSG, int statIndex)
		{
			// Trend Chart
			if (chtEnum == ChartType.SpcTrendChart)
			{
				// Trend charts take their limits entirely from DoTrendLimits and skip the group
				// logic and the flag checks below.
				DoTrendLimits(spc1, xCht, totalSG, statIndex);
			}
			else
			{
				ChartType ct = chtEnum;
				// A MultCharts layout with MultChart above 3 fetches moving-average limits
				// instead.
				if (chtEnum == ChartType.SpcMultCharts && chartOptions.MultChart > 3) ct = ChartType.SpcMovingAverageChart;

				// Grouping
				Group groupLimits = chtFamily.ChartLimits(statIndex, ct);

				// Refresh Groups (updated since stats obj created for Groups)
				int num = 0;
				// With more than one data group, the first entry of GroupLimits replaces the chart
				// limits, except for EWMA and moving-average charts. An empty list keeps the
				// original limits.
				if (chtFamily.IsStatInt(statIndex, VStatItem.DataGroups, ref num))
				{
					if (num > 1 && chtEnum != ChartType.SpcEwmaChart && chtEnum != ChartType.SpcMovingAverageChart && ct != ChartType.SpcMovingAverageChart)
					{
						List<Group> groups = (List<Group>)chtFamily.GroupLimits(statIndex);
						if (groups.Count > 0) groupLimits = groups[0];
					}
				}
				// When a lower and upper limit are equal, for example both 5.0, both are nulled,
				// so the isDbl checks further down disable both lines. The same rule applies to
				// the r and r2 pairs.
				if (groupLimits.LCLx.HasValue && groupLimits.LCLx is double && groupLimits.UCLx.HasValue && groupLimits.UCLx is double)
				{
					if (groupLimits.LCLx.Value == groupLimits.UCLx.Value)
					{
						// Same Limits as the Target or Equal values
						groupLimits.LCLx = null;
						groupLimits.UCLx = null;
					}
				}

				if (groupLimits.LCLr.HasValue && groupLimits.LCLr is double && groupLimits.UCLr.HasValue && groupLimits.UCLr is double)
				{
					if (groupLimits.LCLr.Value == groupLimits.UCLr.Value)
					{
						// Same Limits as the Target or Equal values
						groupLimits.LCLr = null;
						groupLimits.UCLr = null;
					}
				}

				if (groupLimits.LCLr2.HasValue && groupLimits.LCLr2 is double && groupLimits.UCLr2.HasValue && groupLimits.UCLr2 is double)
				{
					if (groupLimits.LCLr2.Value == groupLimits.UCLr2.Value)
					{
						// Same Limits as the Target or Equal values
						groupLimits.LCLr2 = null;
						groupLimits.UCLr2 = null;
					}
				}

				// X Bar
				if (groupLimits.LCLx.HasValue && groupLimits.LCLx is double)
				{
					// The primary pane uses ChartData slots 1 lower, 2 upper and 0 center; the
					// secondary uses 4, 5, 3 and the tertiary 7, 8, 6. In general, slot = pane × 3
					// + line.
					setControlLimit(spc1, spc1.PrimaryChart, (double)groupLimits.LCLx.Value, Labels.LCLabel, 1, 1);
				}
				if (groupLimits.UCLx.HasValue && groupLimits.UCLx is double)
				{
					setControlLimit(spc1, spc1.PrimaryChart, (double)groupLimits.UCLx.Value, Labels.UCLabel, 2, 2);
				}
				if (groupLimits.Mean.HasValue && groupLimits.Mean is double)
				{
					setControlLimit(spc1, spc1.PrimaryChart, (double)groupLimits.Mean.Value, Labels.MCLabel, 0, 0);
				}

				// Range
				if (chtEnum == ChartType.SpcXBarMRRange)
				{
					// For SpcXBarMRRange, when rangeChart is 1 or GroupSS is 1, the r limits go to
					// the secondary pane and r2 to the tertiary. Otherwise the two sets swap
					// panes, while the ChartData slots stay tied to the pane.
					if (rangeChart == 1 || groupLimits.GroupSS == 1)
					{
						if (groupLimits.LCLr.HasValue && groupLimits.LCLr is double)
						{
							setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.LCLr.Value, Labels.LCLabel, 1, 4);
						}
						if (groupLimits.UCLr.HasValue && groupLimits.UCLr is double)
						{
							setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.UCLr.Value, Labels.UCLabel, 2, 5);
						}
						if (groupLimits.RBar.HasValue && groupLimits.RBar is double)
						{
							setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.RBar.Value, Labels.MCLabel, 0, 3);
						}

						if (groupLimits.LCLr2.HasValue && groupLimits.LCLr2 is double)
						{
							setControlLimit(spc1, spc1.TertiaryChart, (double)groupLimits.LCLr2.Value, Labels.LCLabel, 1, 7);
						}
						if (groupLimits.UCLr2.HasValue && groupLimits.UCLr2 is double)
						{
							setControlLimit(spc1, spc1.TertiaryChart, (double)groupLimits.UCLr2.Value, Labels.UCLabel, 2, 8);
						}
						if (groupLimits.RBar2.HasValue && groupLimits.RBar2 is double)
						{
							setControlLimit(spc1, spc1.TertiaryChart, (double)groupLimits.RBar2.Value, Labels.MCLabel, 0, 6);
						}

					}
					else
					{
						if (groupLimits.LCLr2.HasValue && groupLimits.LCLr2 is double)
						{
							setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.LCLr2.Value, Labels.LCLabel, 1, 4);
						}
						if (groupLimits.UCLr2.HasValue && groupLimits.UCLr2 is double)
						{
							setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.UCLr2.Value, Labels.UCLabel, 2, 5);
						}
						if (groupLimits.RBar2.HasValue && groupLimits.RBar2 is double)
						{
							setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.RBar2.Value, Labels.MCLabel, 0, 3);
						}

						if (groupLimits.LCLr.HasValue && groupLimits.LCLr is double)
						{
							setControlLimit(spc1, spc1.TertiaryChart, (double)groupLimits.LCLr.Value, Labels.LCLabel, 1, 7);
						}
						if (groupLimits.UCLr.HasValue && groupLimits.UCLr is double)
						{
							setControlLimit(spc1, spc1.TertiaryChart, (double)groupLimits.UCLr.Value, Labels.UCLabel, 2, 8);
						}
						if (groupLimits.RBar.HasValue && groupLimits.RBar is double)
						{
							setControlLimit(spc1, spc1.TertiaryChart, (double)groupLimits.RBar.Value, Labels.MCLabel, 0, 6);
						}
					}
				}
				else if (secondaryChart)
				{
					// Other chart types fill only the secondary pane, and only when secondaryChart
					// is set; the r2 values are not used.
					if (groupLimits.LCLr.HasValue && groupLimits.LCLr is double)
					{
						setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.LCLr.Value, Labels.LCLabel, 1, 4);
					}
					if (groupLimits.UCLr.HasValue && groupLimits.UCLr is double)
					{
						setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.UCLr.Value, Labels.UCLabel, 2, 5);
					}
					if (groupLimits.RBar.HasValue && groupLimits.RBar is double)
					{
						setControlLimit(spc1, spc1.SecondaryChart, (double)groupLimits.RBar.Value, Labels.MCLabel, 0, 3);
					}
				}

				// Get the Line Attributes (All Charts)
				string lineLabel = chartOptions.GetLabel(Labels.LCLabel);
				// Lower, upper and center line attributes always go to the primary pane, to the
				// secondary when secondaryChart is set, and to the tertiary only for
				// SpcXBarMRRange.
				setLimitLineAttributes(spc1.PrimaryChart, 1, lineLabel, Lines.Control, ChartFonts.ControlLabels);
				if (secondaryChart) setLimitLineAttributes(spc1.SecondaryChart, 1, lineLabel, Lines.Control, ChartFonts.ControlLabels);
				if (chtEnum == ChartType.SpcXBarMRRange) setLimitLineAttributes(spc1.TertiaryChart, 1, lineLabel, Lines.Control, ChartFonts.ControlLabels);

				lineLabel = chartOptions.GetLabel(Labels.UCLabel);
				setLimitLineAttributes(spc1.PrimaryChart, 2, lineLabel, Lines.Control, ChartFonts.ControlLabels);
				if (secondaryChart) setLimitLineAttributes(spc1.SecondaryChart, 2, lineLabel, Lines.Control, ChartFonts.ControlLabels);
				if (chtEnum == ChartType.SpcXBarMRRange) setLimitLineAttributes(spc1.TertiaryChart, 2, lineLabel, Lines.Control, ChartFonts.ControlLabels);

				lineLabel = chartOptions.GetLabel(Labels.MCLabel);
				setLimitLineAttributes(spc1.PrimaryChart, 0, lineLabel, Lines.Control, ChartFonts.ControlLabels);
				if (secondaryChart) setLimitLineAttributes(spc1.SecondaryChart, 0, lineLabel, Lines.Control, ChartFonts.ControlLabels);
				if (chtEnum == ChartType.SpcXBarMRRange) setLimitLineAttributes(spc1.TertiaryChart, 0, lineLabel, Lines.Control, ChartFonts.ControlLabels);

				#region Primary Chart
				// The X option value is read as flags: flag 1 governs both primary lower and upper
				// lines, and flag 2 the center. A cleared flag or a hidden primary pane disables
				// the lines; otherwise each line is disabled only if its value is missing.
				int limitValue = (int)chartOptions.GetLimits(xCht);

				if (!DRANERELMath.BitIsSet(limitValue, 1) || !primaryChart)
				{
					disableLimit(spc1.PrimaryChart, 1);
					disableLimit(spc1.PrimaryChart, 2);
				}
				else
				{
					if (!isDbl(groupLimits.LCLx)) disableLimit(spc1.PrimaryChart, 1);
					if (!isDbl(groupLimits.UCLx)) disableLimit(spc1.PrimaryChart, 2);
				}

				if (!DRANERELMath.BitIsSet(limitValue, 2) || !primaryChart)
				{
					disableLimit(spc1.PrimaryChart, 0);
				}
				else
				{
					if (!isDbl(groupLimits.Mean)) disableLimit(spc1.PrimaryChart, 0);
				}
				#endregion

				#region Secondary
				// The R option set drives the secondary and tertiary panes: flag 4 the lower
				// lines, flag 1 the upper and flag 2 the center. primaryChart and secondaryChart
				// are not consulted in this region.
				limitValue = (int)chartOptions.GetLimits(rCht);

				if (!DRANERELMath.BitIsSet(limitValue, 4))
				{
					disableLimit(spc1.SecondaryChart, 1);
					disableLimit(spc1.TertiaryChart, 1);
				}
				else
				{
					// The same rangeChart/GroupSS swap used when setting values decides which
					// value each pane checks.
					if (chtEnum == ChartType.SpcXBarMRRange)
					{
						if (rangeChart == 1 || groupLimits.GroupSS == 1)
						{
							if (!isDbl(groupLimits.LCLr)) disableLimit(spc1.SecondaryChart, 1);
							if (!isDbl(groupLimits.LCLr2)) disableLimit(spc1.TertiaryChart, 1);
						}
						else
						{
							if (!isDbl(groupLimits.LCLr2)) disableLimit(spc1.SecondaryChart, 1);
							if (!isDbl(groupLimits.LCLr)) disableLimit(spc1.TertiaryChart, 1);
						}

					}
					else
					{
						// Outside SpcXBarMRRange the tertiary line is always disabled, since this
						// method sets no values for it.
						if (!isDbl(groupLimits.LCLr)) disableLimit(spc1.SecondaryChart, 1);
						disableLimit(spc1.TertiaryChart, 1);
					}
				}

				if (!DRANERELMath.BitIsSet(limitValue, 1))
				{
					disableLimit(spc1.SecondaryChart, 2);
					disableLimit(spc1.TertiaryChart, 2);
				}
				else
				{
					if (chtEnum == ChartType.SpcXBarMRRange)
					{
						if (rangeChart == 1 || groupLimits.GroupSS == 1)
						{
							if (!isDbl(groupLimits.UCLr)) disableLimit(spc1.SecondaryChart, 2);
							if (!isDbl(groupLimits.UCLr2)) disableLimit(spc1.TertiaryChart, 2);
						}
						else
						{
							if (!isDbl(groupLimits.UCLr2)) disableLimit(spc1.SecondaryChart, 2);
							if (!isDbl(groupLimits.UCLr)) disableLimit(spc1.TertiaryChart, 2);
						}
					}
					else
					{
						if (!isDbl(groupLimits.UCLr)) disableLimit(spc1.SecondaryChart, 2);
						disableLimit(spc1.TertiaryChart, 2);
					}
				}

				if (!DRANERELMath.BitIsSet(limitValue, 2))
				{
					disableLimit(spc1.SecondaryChart, 0);
					disableLimit(spc1.TertiaryChart, 0);
				}
				else
				{
					if (chtEnum == ChartType.SpcXBarMRRange)
					{
						if (rangeChart == 1 || groupLimits.GroupSS == 1)
						{
							if (!isDbl(groupLimits.RBar)) disableLimit(spc1.SecondaryChart, 0);
							if (!isDbl(groupLimits.RBar2)) disableLimit(spc1.TertiaryChart, 0);
						}
						else
						{
							if (!isDbl(groupLimits.RBar2)) disableLimit(spc1.SecondaryChart, 0);
							if (!isDbl(groupLimits.RBar)) disableLimit(spc1.TertiaryChart, 0);
						}
					}
					else
					{
						if (!isDbl(groupLimits.RBar)) disableLimit(spc1.SecondaryChart, 0);
						disableLimit(spc1.TertiaryChart, 0);
					}
				}
				#endregion
			}
		}


		/// <summary>
		/// Is double?
		/// </summary>
		/// <param name="val">The value.</param>
		/// <returns></returns>
		private bool isDbl(object val)
		{
			// A double? passed as object boxes either to a double or to null, so this returns true
			// exactly when the nullable has a value.
			if (val == null) return false;
			return val is double;
		}
	}
}
