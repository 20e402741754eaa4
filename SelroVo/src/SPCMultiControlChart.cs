/*
 * Lays out a batch of control charts or frequency histograms in one view as a grid of slots, one
 * slot per chart, with each chart's drawing area given as fractions of the view. Init stores the
 * chart count, chart type and smart-limit mode and clears earlier chart objects; each DrawChart
 * call then places one chart in slot loopCnt. SetPosition picks the grid and a font divisor from
 * the count and works out the slot's bounds and heading heights. DrawChart shrinks that chart's
 * fonts and markers by the divisor before rebuilding it. For control charts, positionLimitLabels
 * spreads the limit labels sideways by the widths of earlier labels, measured with the current
 * control chart's graphics.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelroVo
{
	/// <summary>
	/// Displays several control charts or frequency histograms arranged in a grid.
	/// </summary>
	public class SPCMultiControlChart : ChartView
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Name = "SPCMultiControlChart";
			this.PreferredSize = new System.Drawing.Size(1000, 645);
		}
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Chart count from Init; SetPosition uses it to pick the grid, and when it is 0 or 1 every
		/// chart gets the single full-view slot.
		/// </summary>
		int numLoops = 0;
		/// <summary>
		/// Chart type from Init; the values 2 and 6 make DrawChart stack the primary and secondary
		/// charts inside one slot.
		/// </summary>
		int chtType = 0;
		/// <summary>
		/// Smart-limit mode from Init; the value 2 makes SetPosition cut the label and title
		/// margins to .06.
		/// </summary>
		int smartLimits = 0;
		/// <summary>
		/// Control chart most recently passed to DrawChart; getLabelSize measures text with its
		/// graphics, so it must be assigned before positionLimitLabels runs.
		/// </summary>
		internal SPCBatchVariableControlChart spcCC = null;
		/// <summary>
		/// Histogram held only while its DrawChart runs; it is set back to null at the end of that
		/// call.
		/// </summary>
		internal FrequencyHistogramChart spcH = null;
		/// <summary>
		/// Both stay -1 until set through ClickIndex and ClickGroup; nothing else in this class
		/// writes them.
		/// </summary>
		internal int clickIndex = -1;
		internal int clickGroup = -1;

		/// <summary>
		/// Allocates space for the SPCMultiControlChart.
		/// </summary>
		public SPCMultiControlChart()
		{
			// In design mode InitializeComponent is skipped, so components stays null, which
			// Dispose allows for.
			if (base.IsDesignMode) return;
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Group definition for the charts and the grouping style
		/// </summary>
		/// <param name="nLoops">number in the group</param>
		/// <param name="ct">chart type</param>
		/// <param name="sl">Smart Limit</param>
		public void Init(int nLoops, int ct, int sl)
		{
			this.numLoops = nLoops;
			this.chtType = ct;
			this.smartLimits = sl;
			// Clears the inherited chart object list, removing objects added for an earlier set,
			// such as the background images added by the histogram DrawChart; call Init before
			// drawing a new set.
			this.chartObjectsArrayList.Clear();
		}

		/// <summary>
		/// Draws a variable control chart
		/// </summary>
		/// <param name="loopCnt">loop counter</param>
		/// <param name="spc">control chart reference</param>
		public void DrawChart(int loopCnt, SPCBatchVariableControlChart spc)
		{
			double startX = 0;
			double startY = 0;
			double orgStartY = 0;
			double stopX = 0;
			double stopY = 0;
			double startY2 = 0;
			float fontMult = 1;
			// ha is the slot's horizontal center, hm2b and hm2 the heights of the two headings;
			// they stay null until the first displayed chart fills them.
			double? ha = null;
			double? hm1 = null;
			double? hm2= null;
			double? hm2b = null;

			spcCC = spc; 
			spcCC.Parent = this;
			
			if(spcCC.PrimaryChart.DisplayChart)
			{
				bool doingBoth = (this.chtType == 2 || this.chtType == 6);
				// chartPos 0 places the primary chart; when doingBoth is true it gets the upper
				// half of the slot.
				SetPosition(this.numLoops, loopCnt, doingBoth, 0, out startX, out startY, out stopX, out stopY, out fontMult, out orgStartY, out startY2, false);
				spcCC.GraphStartPosX = startX;
				spcCC.GraphStartPosY1 = startY;

				spcCC.GraphStopPosX = stopX;
				spcCC.GraphStopPosY1 = stopY;
				// Example: startX .08 and stopX .92 give ha = .5, the middle of the plot area.
				ha = startX + (stopX - startX) / 2.0;
				hm1 = startY;
				hm2 = startY2;
				hm2b = orgStartY;
				positionLimitLabels(spcCC.PrimaryChart, fontMult);

				Font tf;
				// Each new font divides the current size by fontMult, so calling DrawChart again
				// with the same chart object shrinks its fonts and markers again.
				tf = new Font(spcCC.PrimaryChart.XAxisLab.TextFont.Name, spcCC.PrimaryChart.XAxisLab.TextFont.Size / fontMult, spcCC.PrimaryChart.XAxisLab.TextFont.Style);
				spcCC.PrimaryChart.XAxisLab.TextFont = tf;
				tf = new Font(spcCC.PrimaryChart.YAxisLab.TextFont.Name, spcCC.PrimaryChart.YAxisLab.TextFont.Size / fontMult, spcCC.PrimaryChart.YAxisLab.TextFont.Style);
				spcCC.PrimaryChart.YAxisLab.TextFont = tf;
				for(int i = 0; i < spcCC.PrimaryChart.ControlLimitData.Count; i++)
				{
					Font tff = ((SPCControlPlotObjectData)spcCC.PrimaryChart.ControlLimitData[i]).LabelFont;
					tf = new Font(tff.Name, tff.Size / fontMult, tff.Style);
					((SPCControlPlotObjectData)spcCC.PrimaryChart.ControlLimitData[i]).LabelFont = tf;
				}
				for(int i = 0; i < spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.segmentAttributesArrayList.Count; i++)
				{
					ChartAttribute ca = (ChartAttribute)spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.segmentAttributesArrayList[i];
					ca.SetSymbolSize(ca.SymbolSize / fontMult);
				}
				for(int i = 0; i < spcCC.PrimaryChart.AnnotationArray.Count; i++)
				{
					ChartText ct = (ChartText)spcCC.PrimaryChart.AnnotationArray[i];
					tf = new Font(ct.TextFont.Name, ct.TextFont.Size / fontMult, ct.TextFont.Style);
					ct.TextFont = tf;
				}
			}
			if(spcCC.SecondaryChart.DisplayChart)
			{
				bool doingBoth = (this.chtType == 2 || this.chtType == 6);
				// chartPos 1 places the secondary chart, in the lower half of the slot when
				// doingBoth is true.
				SetPosition(this.numLoops, loopCnt, doingBoth, 1, out startX, out startY, out stopX, out stopY, out fontMult, out orgStartY, out startY2, false);
				spcCC.GraphStartPosX = startX;
				spcCC.GraphStartPosY2 = startY;
				spcCC.GraphStopPosX = stopX;
				spcCC.GraphStopPosY2 = stopY;
				// The headings follow the secondary chart only when the primary chart is not
				// displayed.
				if(ha == null)
				{
					ha = startX + (stopX - startX) / 2.0;
					hm1 = startY;
					hm2 = startY2;
					hm2b = orgStartY;
				}
				positionLimitLabels(spcCC.SecondaryChart, fontMult);

				Font tf;
				tf = new Font(spcCC.SecondaryChart.XAxisLab.TextFont.Name, spcCC.SecondaryChart.XAxisLab.TextFont.Size / fontMult, spcCC.SecondaryChart.XAxisLab.TextFont.Style);
				spcCC.SecondaryChart.XAxisLab.TextFont = tf;
				tf = new Font(spcCC.SecondaryChart.YAxisLab.TextFont.Name, spcCC.SecondaryChart.YAxisLab.TextFont.Size / fontMult, spcCC.SecondaryChart.YAxisLab.TextFont.Style);
				spcCC.SecondaryChart.YAxisLab.TextFont = tf;
				for(int i = 0; i < spcCC.SecondaryChart.ControlLimitData.Count; i++)
				{
					Font tff = ((SPCControlPlotObjectData)spcCC.SecondaryChart.ControlLimitData[i]).LabelFont;
					tf = new Font(tff.Name, tff.Size / fontMult, tff.Style);
					((SPCControlPlotObjectData)spcCC.SecondaryChart.ControlLimitData[i]).LabelFont = tf;
				}
				for(int i = 0; i < spcCC.SecondaryChart.ProcessVariableData.LineMarkerPlot.segmentAttributesArrayList.Count; i++)
				{
					ChartAttribute ca = (ChartAttribute)spcCC.SecondaryChart.ProcessVariableData.LineMarkerPlot.segmentAttributesArrayList[i];
					ca.SetSymbolSize(ca.SymbolSize / fontMult);
				}
				for(int i = 0; i < spcCC.SecondaryChart.AnnotationArray.Count; i++)
				{
					ChartText ct = (ChartText)spcCC.SecondaryChart.AnnotationArray[i];
					tf = new Font(ct.TextFont.Name, ct.TextFont.Size / fontMult, ct.TextFont.Style);
					ct.TextFont = tf;
				}
			}
			Font f;
			// fontMult is whatever the last SetPosition call returned; if neither chart is
			// displayed it stays 1 and heading sizes are unchanged.
			f = new Font(spcCC.MultiHead1.TextFont.Name, spcCC.MultiHead1.TextFont.Size / fontMult, spcCC.MultiHead1.TextFont.Style);
			spcCC.MultiHead1.TextFont = f;
			f = new Font(spcCC.MultiHead2.TextFont.Name, spcCC.MultiHead2.TextFont.Size / fontMult, spcCC.MultiHead2.TextFont.Style);
			spcCC.MultiHead2.TextFont = f;
			// The cast needs ha to have been set above, so at least one of the two charts must be
			// displayed.
			Point2D csPosition = new Point2D((double)ha, (double)hm2b);
			spcCC.MultiHead1.location = csPosition;
			csPosition = new Point2D((double)ha, (double)hm2);
			spcCC.MultiHead2.location = csPosition;

			// Rebuilt only after all positions, nudges and fonts are in place, so the rebuild uses
			// them.
			spcCC.RebuildChartUsingCurrentData(this);
			// The tooltip is wired to whichever chart is shown, and its dataset's GroupNumber is
			// set to the slot index loopCnt.
			if(spcCC.PrimaryChart.DisplayChart)
			{
				spcCC.PrimaryChart.Datatooltip.ChartObjComponent = this;
				spcCC.PrimaryChart.ProcessVariableData.PlotSimpleDataset.GroupNumber = loopCnt;
			}
			else
			{
				spcCC.SecondaryChart.Datatooltip.ChartObjComponent = this;
				spcCC.SecondaryChart.ProcessVariableData.PlotSimpleDataset.GroupNumber = loopCnt;
			}
		}

		/// <summary>
		/// Draws a frequency histogram chart.
		/// </summary>
		/// <param name="loopCnt">loop counter</param>
		/// <param name="spc">reference to the given histogram chart</param>
		internal void DrawChart(int loopCnt, FrequencyHistogramChart spc)
		{
			double startX = 0;
			double startY = 0;
			double orgStartY = 0;
			double stopX = 0;
			double stopY = 0;
			double startY2 = 0;
			float fontMult = 1;

			spcH = spc;

			// Histograms are never stacked; doingHisto widens the heading gap and halves the right
			// margin.
			SetPosition(this.numLoops, loopCnt, false, 0, out startX, out startY, out stopX, out stopY, out fontMult, out orgStartY, out startY2, true);
			spcH.GraphBorder.X = startX;
			spcH.GraphBorder.Y = startY;
			// The border rectangle's size is the slot's stop point minus its start point.
			spcH.GraphBorder.Width = stopX - startX;
			spcH.GraphBorder.Height = stopY - startY;
			spcH.Parent = this;

			Point2D csPosition = new Point2D(spcH.GraphBorder.GetCenterX(), orgStartY);
			spcH.MultiHead1.location = csPosition;
			// MultiHead2 sits two thirds of the way from the slot top (orgStartY) down to startY2.
			csPosition = new Point2D(spcH.GraphBorder.GetCenterX(), orgStartY + 2 * (startY2 - orgStartY) / 3.0);
			spcH.MultiHead2.location = csPosition;

			Font tf;
			tf = new Font(spcH.XAxisLab.TextFont.Name, spcH.XAxisLab.TextFont.Size / fontMult, spcH.XAxisLab.TextFont.Style);
			spcH.XAxisLab.TextFont = tf;
			tf = new Font(spcH.YAxisLab.TextFont.Name, spcH.YAxisLab.TextFont.Size / fontMult, spcH.YAxisLab.TextFont.Style);
			spcH.YAxisLab.TextFont = tf;
			tf = new Font(spcH.MultiHead1.TextFont.Name, spcH.MultiHead1.TextFont.Size / fontMult, spcH.MultiHead1.TextFont.Style);
			spcH.MultiHead1.TextFont = tf;
			tf = new Font(spcH.MultiHead2.TextFont.Name, spcH.MultiHead2.TextFont.Size / fontMult, spcH.MultiHead2.TextFont.Style);
			spcH.MultiHead2.TextFont = tf;
			for(int i = 0; i < spcH.limitFonts.Count; i++)
			{
				tf = new Font(((Font)spcH.limitFonts[i]).Name, ((Font)spcH.limitFonts[i]).Size / fontMult, ((Font)spcH.limitFonts[i]).Style);
				spcH.limitFonts[i] = tf;
			}

			// The histogram is built into this view and then hidden.
			spcH.BuildChart(this);
			spcH.Visible = false;
			// One background ChartImage is added per histogram call, placed in the histogram's
			// coordinate system with ZOrder 11.
			if(ChartBackground != null)
			{
				Image im = ChartBackground;
				ChartImage ci = new ChartImage(spcH.CoordinateSystem, im, 0, 0, 3, 0);
				ci.SetSizeMode(2);
				ci.SetImageSize(new Dimension(1, 1));
				ci.ZOrder = 11;
				this.AddChartObject(ci);
			}
			spcH = null;
		}

		private void SetPosition(int numLoops, int loopCnt, bool doingBoth, int chartPos, 
			out double startX, out double startY, out double stopX, out double stopY, 
			out float fontMult, out double orgStartY, out double startY2, bool doingHisto)
		{
			double xWidth = 1;
			double yHeight = 1;
			int rows = 0;
			int cols = 0;
			fontMult = 1;
			// Fixed top blank shared out among slots; yHeight is computed from what remains (1 -
			// blankX).
			double blankX = .04;
			double ySpace = .1;
			double titleSpace = .08;
			double labelSpace = .1;

			//need to figure out rows and columns
			if(numLoops > 63)
			{
				rows = 10;
				cols = 7;
				fontMult = 2.1f;
				ySpace = .23;
				titleSpace = .16;
				labelSpace = .25;
			}
			else if(numLoops > 56)
			{
				rows = 9;
				cols = 7;
				fontMult = 2;
				ySpace = .23;
				titleSpace = .16;
				labelSpace = .3;
			}
			else if(numLoops > 49)
			{
				rows = 8;
				cols = 7;
				fontMult = 2;
				ySpace = .23;
				titleSpace = .16;
				labelSpace = .3;
			}
			else if(numLoops > 42)
			{
				rows = 7;
				cols = 7;
				fontMult = 2;
				ySpace = .23;
				titleSpace = .16;
				labelSpace = .3;
			}
			else if(numLoops > 36)
			{
				rows = 6;
				cols = 7;
				fontMult = 1.85f;
				ySpace = .24;
				titleSpace = .16;
				labelSpace = .28;
			}
			else if(numLoops > 30)
			{
				rows = 6;
				cols = 6;
				fontMult = 1.75f;
				ySpace = .23;
				titleSpace = .16;
				labelSpace = .3;
			}
			else if(numLoops > 25)
			{
				rows = 5;
				cols = 6;
				fontMult = 1.6f;
				ySpace = .24;
				titleSpace = .15;
				labelSpace = .25;
			}
			else if(numLoops > 20)
			{
				rows = 5;
				cols = 5;
				fontMult = 1.5f;
				ySpace = .21;
				titleSpace = .14;
				labelSpace = .28;
			}
			else if(numLoops > 16)
			{
				rows = 4;
				cols = 5;
				fontMult = 1.35f;
				ySpace = .24;
				titleSpace = .15;
				labelSpace = .25;
			}
			else if(numLoops > 12)
			{
				rows = 4;
				cols = 4;
				fontMult = 1.3f;
				ySpace = .19;
				titleSpace = .12;
				labelSpace = .24;
			}
			else if(numLoops > 9)
			{
				rows = 3;
				cols = 4;
				fontMult = 1.25f;
				ySpace = .21;
				titleSpace = .12;
				labelSpace = .2;
			}
			else if(numLoops > 6)
			{
				rows = 3;
				cols = 3;
				fontMult = 1.2f;
				ySpace = .16;
				titleSpace = .1;
				labelSpace = .2;
			}
			else if(numLoops > 4)
			{
				rows = 2;
				cols = 3;
				fontMult = 1.2f;
				ySpace = .16;
				titleSpace = .1;
				labelSpace = .13;
			}
			else if(numLoops > 2)
			{
				rows = 2;
				cols = 2;
				ySpace = .13;
				labelSpace = .16;
			}
			else if(numLoops > 1)
			{
				rows = 1;
				cols = 2;
				ySpace = .13;
				titleSpace = .1;
				labelSpace = .08;
			}
			else
			{
				rows = 1;
				cols = 1;
				ySpace = .07;
				titleSpace = .06;
				labelSpace = .08;
			}

			// Slots fill top to bottom, then move right. Example: numLoops 5 gives rows 2, cols 3;
			// loopCnt 4 gives startX = (4 / 3) / 2 = .5 with integer division, and startY = (4 %
			// 3) / 3 ≈ .333.
			startX = loopCnt / cols;
			startX = (float)startX / rows;
			startY = loopCnt % cols;
			startY = (float)(startY) / cols;
			// The blank shrinks for lower slots: in that example height is 2, frac .667, so startY
			// gains .04 × .667 ≈ .027 to about .36; slot 0 gains the full .04.
			float height = (float)cols - (float)(loopCnt % cols);
			double frac = height / cols;
			startY += blankX * frac;

			orgStartY = startY;
			// Each slot is 1/rows wide and (1 - blankX)/cols high, e.g. .5 by .32 for five charts.
			xWidth = (float)1 / rows;
			yHeight = (1 - blankX) / (float)cols;

			if(doingHisto) ySpace *= 1.5;
			// The smart-limit narrowing comes after the histogram ySpace scaling, so it does not
			// change ySpace.
			if(smartLimits == 2)
			{
				labelSpace = .06;
				titleSpace = .06;
			}
			if(doingHisto)
				stopX = startX + xWidth - (labelSpace / 2.0) * xWidth;
			else
				stopX = startX + xWidth - labelSpace * xWidth;
			startX = startX + labelSpace * xWidth;
			if(doingBoth)
			{
				// Example with one chart: startY .04, yHeight .96, ySpace .07, titleSpace .06.
				// Position 0 gives stopY .52, startY2 .1072, startY .1408; position 1 gives startY
				// .5776 and stopY .9712.
				if(chartPos == 0)
				{
					stopY = startY + (yHeight / 2.0);
					startY2 = startY + ySpace * yHeight;
					startY = startY2 + .5 * ySpace * yHeight;
				}
				else
				{
					stopY = startY + yHeight - titleSpace * yHeight/2.0;
					startY = startY + yHeight/2.0 + titleSpace * yHeight;
					startY2 = startY;
				}
			}
			else
			{
				// Example with one chart: stopY = .04 + .96 − .0576 = .9424, startY2 = .1072,
				// startY = .1408; with labelSpace .08, startX and stopX are .08 and .92.
				stopY = startY + yHeight - titleSpace * yHeight;
				startY2 = startY + ySpace * yHeight;
				startY = startY2 + .5 * ySpace * yHeight;
			}
		}

		/// <summary>
		/// Computes horizontal nudges so limit labels are laid out side by side instead of on top
		/// of each other; limits 0–2 start at zero and each later group of three is shifted by the
		/// widest label of each earlier group.
		/// </summary>
		private void positionLimitLabels(SPCChartObjects chartObjects, float fontMult)
		{
			double col1Max = 0, col2Max = 0;
			double row1Max = 0, row2Max = 0;

			// Chart position 0 measures up to twelve limits (0–11); position 1 measures only
			// limits 0–5.
			if(chartObjects.ChartPosition == 0)
			{
				col1Max = Math.Max(col1Max, this.getLabelSize(chartObjects, 1, fontMult));
				col1Max = Math.Max(col1Max, this.getLabelSize(chartObjects, 2, fontMult));
				col1Max = Math.Max(col1Max, this.getLabelSize(chartObjects, 0, fontMult));
				row1Max = Math.Max(row1Max, this.getLabelSize(chartObjects, 3, fontMult));
				row1Max = Math.Max(row1Max, this.getLabelSize(chartObjects, 4, fontMult));
				row1Max = Math.Max(row1Max, this.getLabelSize(chartObjects, 5, fontMult));

				col2Max = Math.Max(col2Max, this.getLabelSize(chartObjects, 6, fontMult));
				col2Max = Math.Max(col2Max, this.getLabelSize(chartObjects, 7, fontMult));
				col2Max = Math.Max(col2Max, this.getLabelSize(chartObjects, 8, fontMult));
				row2Max = Math.Max(row2Max, this.getLabelSize(chartObjects, 9, fontMult));
				row2Max = Math.Max(row2Max, this.getLabelSize(chartObjects, 10, fontMult));
				row2Max = Math.Max(row2Max, this.getLabelSize(chartObjects, 11, fontMult));
			}
			if(chartObjects.ChartPosition == 1)
			{
				col1Max = Math.Max(col1Max, this.getLabelSize(chartObjects, 1, fontMult));
				col1Max = Math.Max(col1Max, this.getLabelSize(chartObjects, 2, fontMult));
				col1Max = Math.Max(col1Max, this.getLabelSize(chartObjects, 0, fontMult));
				row1Max = Math.Max(row1Max, this.getLabelSize(chartObjects, 3, fontMult));
				row1Max = Math.Max(row1Max, this.getLabelSize(chartObjects, 4, fontMult));
				row1Max = Math.Max(row1Max, this.getLabelSize(chartObjects, 5, fontMult));
			}
			SPCControlPlotObjectData cl;
			// Example: if the widest labels of groups 0–2, 3–5 and 6–8 measure .05, .04 and .03,
			// the four groups get nudges 0, .05, .09 and .12.
			if(chartObjects.ChartPosition == 0)
			{
				cl = this.getControlLimitData(chartObjects, 1);
				if(cl != null) cl.ControlLimitLabelNudge.X = 0;
				cl = this.getControlLimitData(chartObjects, 2);
				if(cl != null) cl.ControlLimitLabelNudge.X = 0;
				cl = this.getControlLimitData(chartObjects, 0);
				if(cl != null) cl.ControlLimitLabelNudge.X = 0;
				cl = this.getControlLimitData(chartObjects, 3);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max;
				cl = this.getControlLimitData(chartObjects, 4);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max;
				cl = this.getControlLimitData(chartObjects, 5);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max;
				cl = this.getControlLimitData(chartObjects, 6);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max + row1Max;
				cl = this.getControlLimitData(chartObjects, 7);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max + row1Max;
				cl = this.getControlLimitData(chartObjects, 8);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max + row1Max;
				cl = this.getControlLimitData(chartObjects, 9);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max + row1Max + col2Max;
				cl = this.getControlLimitData(chartObjects, 10);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max + row1Max + col2Max;
				cl = this.getControlLimitData(chartObjects, 11);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max + row1Max + col2Max;
			}
			if(chartObjects.ChartPosition == 1)
			{
				cl = this.getControlLimitData(chartObjects, 1);
				if(cl != null) cl.ControlLimitLabelNudge.X = 0;
				cl = this.getControlLimitData(chartObjects, 2);
				if(cl != null) cl.ControlLimitLabelNudge.X = 0;
				cl = this.getControlLimitData(chartObjects, 0);
				if(cl != null) cl.ControlLimitLabelNudge.X = 0;
				cl = this.getControlLimitData(chartObjects, 3);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max;
				cl = this.getControlLimitData(chartObjects, 4);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max;
				cl = this.getControlLimitData(chartObjects, 5);
				if(cl != null) cl.ControlLimitLabelNudge.X = col1Max;
			}
		}

		/// <summary>
		/// Returns the width of one limit label after applying its record font, the chart's resize
		/// multiplier and the fontMult divisor; missing or disabled limits count as 0.
		/// </summary>
		private double getLabelSize(SPCChartObjects chart, int limitType, float fontMult)
		{
			SPCControlPlotObjectData cl = this.getControlLimitData(chart, limitType);
			if(cl != null && cl.Enable)
			{
				cl.LineLabelObj.ChartObjScale.CurrentFont = cl.ControlLimitRecord.SPCPlotObjectData.LabelFont;
				cl.LineLabelObj.ResizeMultiplier = chart.ParentSPCChartBase.resizeMultiplier;
				cl.LineLabelObj.GetResizedTextFont();
				Font ntf = new Font(cl.LineLabelObj.ChartObjScale.CurrentFont.Name, cl.LineLabelObj.ChartObjScale.CurrentFont.Size / fontMult, cl.LineLabelObj.ChartObjScale.CurrentFont.Style);
				cl.LineLabelObj.ChartObjScale.CurrentFont = ntf;
				// Cuts the label text at its first "=", keeping only the part before it (a text
				// like "UCL=12" becomes "UCL"); the change stays on the label object.
				if(cl.LineLabelObj.TextString.IndexOf("=") >= 0)
				{
					cl.LineLabelObj.TextString = cl.LineLabelObj.TextString.Substring(0, cl.LineLabelObj.TextString.IndexOf("="));
				}
				// Measures with spcCC's graphics, so this relies on the control chart set by
				// DrawChart.
				return cl.LineLabelObj.GetTextSizeX(spcCC.CreateGraphics(), 0);
			}
			else
			{
				return 0;
			}
		}

		private SPCControlPlotObjectData getControlLimitData(SPCChartObjects chart, int index)
		{
			// Indexes past the end of the list give null, which callers skip and getLabelSize
			// counts as width 0.
			if(chart.ControlLimitData.Count > index)
			{
				return chart.GetControlLimitData(index);
			}
			return null;
		}

		/// <summary>
		/// Gets and sets the ClickIndex
		/// </summary>
		public int ClickIndex 
		{ get { return clickIndex; } set{ clickIndex = value;} }

		/// <summary>
		/// Gets and sets ClickGroup
		/// </summary>
		public int ClickGroup
		{ get { return clickGroup; } set{ clickGroup = value;} }

		/// <summary>
		/// Releases the components used by the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is null in design mode, hence the check before disposing it.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
