using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio;
namespace SelroVo
{
	/// <summary>
	/// Derives from ChartView, so the control is itself the view that receives every chart object;
	/// the parameterless RebuildChartUsingCurrentData passes this instance as the target view.
	/// </summary>
	public class SPCChartBase:ChartView
	{
		#region data members

		/// <summary>
		/// Child control whose Value becomes chartData.datatableStartIndex, the first record shown;
		/// Copy replaces it with a new instance and re-attaches the same ValueChanged handler.
		/// </summary>
		private System.Windows.Forms.HScrollBar hScrollBar1;
		/// <summary>
		/// Delays the rebuild after scrolling: each ValueChanged restarts it, and only a Tick
		/// rebuilds the chart. InitializeComponent sets its interval to 100 ms, and HScrollBarDelay
		/// can change it.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Static, so the value is shared by every instance; the DefaultChartFontString setter
        /// ignores null.
        /// </summary>
        internal static String defaultChartFontString = "Microsoft Sans Serif";
		private IContainer components = null;
		/// <summary>
		/// When true, a rebuild clears the view's object list, the graph bands are recomputed from
		/// the table height, and control-limit labels read name=value. When false, only the limit
		/// name is shown and the two multiHead texts are added.
		/// </summary>
		internal bool resetOnDraw = true;

		//data elements
		internal SPCControlChartData chartData = null;

		//tables
		internal SPCGeneralizedTableDisplay chartTable = new SPCGeneralizedTableDisplay();

		//generalized charts
		internal SPCChartObjects primaryChart = null; //makes this the x bar chart
		/// <summary>
		/// Drawn in the second vertical band (graphStartPosY2 to graphStopPosY2);
		/// AutoCalculateSecondaryControlLimits evaluates its ControlLimitData against
		/// secondaryControlLimitAlarms.
		/// </summary>
		internal SPCChartObjects secondaryChart = null; //makes this the r or s chart
		/// <summary>
		/// Drawn in the third band; the third band is laid out only when its displayChart flag is
		/// set, otherwise the Y3 defaults remain.
		/// </summary>
		internal SPCChartObjects tertiaryChart = null; // used for autolog chart, cpk chart

		//define size and location of charts
		internal double graphStartPosX = 0.12;
		/// <summary>
		/// The X positions are fractions of the view width shared by all graphs; the table also
		/// uses the span between them for column spacing, so widening it widens the table columns.
		/// </summary>
		internal double graphStopPosX = 0.9;
		/// <summary>
		/// Vertical fraction where the first table row starts; InitializeChartTable resets both the
		/// table's start and current row to it on every rebuild.
		/// </summary>
		internal double tableStartPosY = 0.0;
		/// <summary>
		/// Initial value only; while ResetOnDraw is true, InitChartObjects overwrites it with the
		/// table's last row position plus graphTopTableOffset.
		/// </summary>
		internal double graphStartPosY1 = 0.465;
		internal double graphStopPosY1 = 0.70;
		/// <summary>
		/// The second band's defaults; they are recomputed alongside the first band whenever
		/// ResetOnDraw is true.
		/// </summary>
		internal double graphStartPosY2 = 0.75;
		internal double graphStopPosY2 = 0.95;
		/// <summary>
		/// The third band defaults to the second band's area and is moved only when
		/// tertiaryChart.displayChart is true during layout.
		/// </summary>
		internal double graphStartPosY3 = 0.75;
		internal double graphStopPosY3 = 0.95;
		/// <summary>
		/// Gap between the last table row and the top of the first graph; the height of group axis
		/// labels is added to it when any are defined.
		/// </summary>
		internal double graphTopTableOffset = 0.02;
		/// <summary>
		/// Bottom fraction of the lowest graph before bottomLabelMargin is subtracted.
		/// </summary>
		internal double graphBottomPos = 0.995;
		/// <summary>
		/// Vertical gap between stacked graphs; the three-graph layout uses fractions of it so the
		/// total still fits between the table and graphBottomPos.
		/// </summary>
		internal double interGraphMargin = 0.075;

        /// <summary>
        /// Subtracted from graphBottomPos for the lowest graph's stop position, leaving room for
        /// labels below it.
        /// </summary>
        internal double bottomLabelMargin = 0;

		//scrollbar
		internal double scrollBarBottomPosition = 0.995;
		/// <summary>
		/// Pixel height PositionScrollBar gives the scroll bar; it is also used as the fallback
		/// offset when the primary transform is missing.
		/// </summary>
		internal int scrollBarPixelHeight = 15;

		//tooltips
		internal bool enableDataToolTip = true;
		/// <summary>
		/// The enable flags are read each time table rows are built; turning one off still calls
		/// SetEnable(false) on a tool tip that already exists, so old tips stop responding.
		/// </summary>
		internal bool enableNotesToolTip = true;
		internal bool enableCAToolTip = true;
		internal bool enableOutlierToolTip = true;
		internal bool enableXBarToolTip = true;

		/// <summary>
		/// Fixed and flexible table rows are drawn only at NormalHeaderLevel; UseNoTable switches
		/// to NoHeaderLevel so the table stays empty.
		/// </summary>
		internal int headerStringsLevel = 1;
		/// <summary>
		/// Holds an SPCChartTypeEnumerator value as an int. It chooses the variable-sample-size
		/// limit path and the Individual chart rule that skips alarm checks on record 0.
		/// </summary>
		internal int spcChartType = (int)SPCChartTypeEnumerator.XBarChart;
		/// <summary>
		/// Set by InitChart and cleared by Copy; while false, the next rebuild calls InitChart,
		/// which replaces chartTable.
		/// </summary>
		internal bool chartInitialized = false;
		/// <summary>
		/// Chooses how the visible window is set: from the scroll bar position when true, or as the
		/// newest NumRecordsPerChart records when false.
		/// </summary>
		internal bool enableScrollBar = false;
		/// <summary>
		/// Last scroll position taken by the timer tick; Copy carries it over but does not move the
		/// new scroll bar to it.
		/// </summary>
		internal int scrollbarPos = 0;
		/// <summary>
		/// Sigma multiplier passed to every primary and secondary control limit calculation.
		/// </summary>
		internal double defaultControlLimitSigma = 3.0;

		/// <summary>
		/// Chooses between batch-number (LinearMode) and calendar (TimeMode) X coordinates for
		/// datasets, transforms, axes, tool tips and annotation positions.
		/// </summary>
		internal int xScaleMode = (int)ChartModeSelect.TimeMode;
		/// <summary>
		/// Picks a linear or log Y transform and axis in InitGraphDefaults.
		/// </summary>
		internal int yScaleMode = (int)YModeSelect.LinearMode;

        /// <summary>
        /// When set, each measurement plot gets these attributes per data point through
        /// InitSegmentAttributes; when null, the plot keeps its own symbol attributes.
        /// </summary>
        internal ChartAttribute indDataMarkerAttr = null;

        /// <summary>
        /// String X labels apply only in LinearMode, as IsXAxisStringMode checks; in time mode this
        /// setting has no effect.
        /// </summary>
        internal int xAxisStringLabelMode = (int)XAxisStringLabelsEnum.NoStringLabels;
		/// <summary>
		/// Applied to the X axis labels only when string labels are in use.
		/// </summary>
		internal int xAxisLabelRotation = (int)TextRotationEnum.Horizontal;
        /// <summary>
        /// Empty means the default format. A non-empty value is used both on time axis labels and
        /// on the time-value string labels built from timeStampValues.
        /// </summary>
        internal String xAxisCustomDateTimeFormatString = "";
		/// <summary>
		/// Drives the X tick spacing rules in InitChartObjects and is passed to the string axis
		/// labels as their overlap mode.
		/// </summary>
		internal int xAxisOverlapLabelMode = (int)OverlapLabelMode.HPAndVPTicksAdjusted;

		/// <summary>
		/// Used only while the scroll bar is enabled; a negative value shortens the reachable
		/// scroll range, a positive one lengthens it.
		/// </summary>
		internal int hScrollBarMaxValueAdjust = 0;//useful when using general table methods to fill in the table it can change the max scroll value

		//store the name of the columns to show in the data grid while doing SPC
		internal List<String> flexRows = new List<String>();

        /// <summary>
        /// Both heads are created empty in InitDefaults at the primary chart's transform. The first
        /// is top-justified and the second bottom-justified, and they are added to the view only
        /// when ResetOnDraw is false.
        /// </summary>
        internal ChartText multiHead1 = new ChartText();
        internal ChartText multiHead2 = new ChartText();

		/// <summary>
		/// When it holds strings, its text height pushes the primary graph down and it is drawn
		/// along the top of the primary Y axis; otherwise it is added but disabled.
		/// </summary>
		internal GroupAxisLabels groupAxisLabels = new GroupAxisLabels();
		#endregion

        #region new data

		/// <summary>
		/// Held for callers through the BrushedPoints property.
		/// </summary>
		internal ArrayList brushedPoints = null;

		/// <summary>
		/// BtST and btst chart types skip the brush zoom listener; TYPE_3S and KURVE_3S force the
		/// Cartesian Y range to end at 1.0.
		/// </summary>
		internal ChartType chartType = ChartType.LINE;

		/// <summary>
		/// Applied to bar plots on a non-log Y axis and to the horizontal histogram in combo mode;
		/// vertical histograms are always flat.
		/// </summary>
		internal bool threeD = false;

		/// <summary>
		/// When set, every rebuild adds it to the view and installs a MoveObj listener filtered to
		/// StandardLegend objects, so the legend can be dragged.
		/// </summary>
		internal StandardLegend legend = null;
		#endregion

		#region constructors
		/// <summary>
		/// Leaves chartData null, so most methods do nothing until InitSPCChartBase supplies the
		/// data object.
		/// </summary>
		public SPCChartBase()
		{
			// Must run first, because InitDefaults reads hScrollBar1, which is only created here.
			InitializeComponent();
			InitDefaults();
		}

		/// <summary>
		/// Can also be called again on a live control: it replaces chartData, reinitializes the
		/// existing chart objects in place and then adds the per-category plots and the
		/// control-limit plots.
		/// </summary>
		public void InitSPCChartBase(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
		{
			spcChartType = charttype;
			// The data object takes the points-in-view count before the samples-per-subgroup
			// count, the reverse of this method's parameter order.
			chartData = new SPCControlChartData(spcChartType, numcategories, numdatapointsinview, numsamplespersubgroup, timeincrementminutes);

			// Runs after chartData is assigned so InitGraphDefaults can size time-mode bars from
			// chartData.timeIncrementMinutes.
			InitDefaults();

			// These calls need chartData.NumSampleCategories and the transforms chosen in
			// InitDefaults, so they come last.
			InitOptionalChartObjects(primaryChart);
			InitOptionalChartObjects(secondaryChart);
			InitOptionalChartObjects(tertiaryChart);
		}

		/// <summary>
		/// Combines designer setup with full SPC initialization; chartData is ready once the
		/// constructor returns.
		/// </summary>
		public SPCChartBase(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
		{
			InitializeComponent();
			InitSPCChartBase(charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}

		/// <summary>
		/// Same as the data constructor, but the base view is placed at positionRect inside the
		/// given form.
		/// </summary>
		public SPCChartBase(Rectangle positionRect, Form parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
			: base(positionRect, parent)
		{
			InitializeComponent();
			InitSPCChartBase(charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}

		/// <summary>
		/// Variant that places the base view inside any parent control instead of a form.
		/// </summary>
		public SPCChartBase(Rectangle positionRect, Control parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
			: base(positionRect, parent)
		{
			InitializeComponent();
			InitSPCChartBase(charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}
		#endregion

		#region public methods

		#region copy
		/// <summary>
		/// Copies layout fractions, tool tip flags, header level, chart type and scroll and
		/// axis-label settings from source; a null source does nothing. The third-band positions,
		/// tableStartPosY, scale modes, chart data and chart objects are not copied.
		/// </summary>
		public void Copy(SPCChartBase source)
		{
			if (source != null)
			{
				// The base view state is copied first; the fields below then overwrite this
				// class's own settings.
				base.Copy(source);

				//physical coordinates

				this.graphStartPosX = source.graphStartPosX;
				this.graphStopPosX = source.graphStopPosX;
				this.graphStartPosY1 = source.graphStartPosY1;
				this.graphStopPosY1 = source.graphStopPosY1;
				this.graphStartPosY2 = source.graphStartPosY2;
				this.graphStopPosY2 = source.graphStopPosY2;
				this.graphTopTableOffset = source.graphTopTableOffset;
				this.graphBottomPos = source.graphBottomPos;
				this.interGraphMargin = source.interGraphMargin;
				bottomLabelMargin = source.bottomLabelMargin;
				this.scrollBarBottomPosition = source.scrollBarBottomPosition;
				this.scrollBarPixelHeight = source.scrollBarPixelHeight;
				this.enableDataToolTip = source.enableDataToolTip;
				this.enableNotesToolTip = source.enableNotesToolTip;
				this.enableCAToolTip = source.enableCAToolTip;
				this.enableOutlierToolTip = source.enableOutlierToolTip;
				this.enableXBarToolTip = source.enableXBarToolTip;
				this.headerStringsLevel = source.headerStringsLevel;
				this.spcChartType = source.spcChartType;
				// Cleared rather than copied, so the next rebuild runs InitChart and builds a
				// fresh table for this control.
				chartInitialized = false;
				this.enableScrollBar = source.enableScrollBar;

				// The scroll bar is replaced, not shared: the old one leaves Controls, and the new
				// one is wired to this control's handler and added back.
				this.Controls.Remove(this.hScrollBar1);
				this.hScrollBar1 = new HScrollBar();
				this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar1_ValueChanged);
				this.Controls.Add(this.hScrollBar1);
				// The timer is replaced as well and keeps the source's interval, so both controls
				// wait the same time after scrolling.
				this.timer1 = new System.Windows.Forms.Timer();
				this.timer1.Interval = source.timer1.Interval;
				this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

				scrollbarPos = source.scrollbarPos;

				defaultControlLimitSigma = source.defaultControlLimitSigma;
				xAxisStringLabelMode = source.xAxisStringLabelMode;
				xAxisLabelRotation = source.xAxisLabelRotation;
				xAxisOverlapLabelMode = source.xAxisOverlapLabelMode;
			
				hScrollBarMaxValueAdjust = source.hScrollBarMaxValueAdjust;

				xAxisCustomDateTimeFormatString = source.xAxisCustomDateTimeFormatString;
			}
		}
		#endregion

		#region reset data
		/// <summary>
		/// Delegates to the data object; chartData starts null, so InitSPCChartBase or a data
		/// constructor must have run first.
		/// </summary>
		public void ResetSPCChartData()
		{
			chartData.ResetSPCChartData();
		}
		#endregion

		#region init
		/// <summary>
		/// Chooses the transform, axes and label objects for one chart from xScaleMode and
		/// yScaleMode, then binds the backgrounds and creates the process-variable plot objects on
		/// that transform.
		/// </summary>
		private void InitGraphDefaults(SPCChartObjects chartobjects)
		{
			// Normalizes chartPosition: primary and secondary codes are kept, and any other value
			// becomes the tertiary position.
			switch (chartobjects.ChartPosition)
			{
				case (int)SPCChartPositionsCodes.PrimaryChartPosition:
					chartobjects.chartPosition = (int)SPCChartPositionsCodes.PrimaryChartPosition;
					break;
				case (int)SPCChartPositionsCodes.SecondaryChartPosition:
					chartobjects.chartPosition = (int)SPCChartPositionsCodes.SecondaryChartPosition;
					break;
				default:
					chartobjects.chartPosition = (int)SPCChartPositionsCodes.TertiaryChartPosition;
					break;
			}

			//set y mode
			if (this.yScaleMode == (int)YModeSelect.LinearMode)
			{
				// A fresh Cartesian transform is created on every call, linear in X and linear or
				// log in Y, and the matching Y axis object is selected.
				chartobjects.pCartesianTransform1 = new CartesianCoordinates((int)ChartModeSelect.LinearMode, (int)YModeSelect.LinearMode);
				chartobjects.pPhysTransform1 = chartobjects.pCartesianTransform1;

				chartobjects.yAxis1 = chartobjects.yAxisLinear1;
			}
			else
			{
				chartobjects.pCartesianTransform1 = new CartesianCoordinates((int)ChartModeSelect.LinearMode, (int)YModeSelect.LogMode);
				chartobjects.pPhysTransform1 = chartobjects.pCartesianTransform1;

				chartobjects.yAxis1 = chartobjects.yAxisLog1;
			}

			//set x mode
			if (this.xScaleMode == (int)ChartModeSelect.TimeMode)
			{
				// In time mode the physical transform becomes the time transform, so the Cartesian
				// transform built above only serves the linear X case, while the Y axis choice
				// above still applies.
				chartobjects.pPhysTransform1 = chartobjects.pTimeTransform1;
				chartobjects.xAxis = chartobjects.xTimeAxis;
				chartobjects.xAxisLab = chartobjects.xTimeAxisLab;
			}
			else
			{
				// Linear X uses the Cartesian transform; string labels replace numeric labels when
				// IsXAxisStringMode holds.
				chartobjects.pPhysTransform1 = chartobjects.pCartesianTransform1;
				chartobjects.xAxis = chartobjects.xLinearAxis;
				if (IsXAxisStringMode())
					chartobjects.xAxisLab = chartobjects.xStringAxisLab;
				else
					chartobjects.xAxisLab = chartobjects.xLinearAxisLab;
			}

            // The backgrounds are bound after the transform is chosen, so they follow the same
            // coordinate system as the plots.
            chartobjects.graphBackground.InitBackground(chartobjects.pPhysTransform1, (int)PhysicalCoordinateSelect.GraphBorderTransform, chartobjects.DefaultGraphBackgroundColor);
			chartobjects.plotBackground.InitBackground(chartobjects.pPhysTransform1, (int)PhysicalCoordinateSelect.PlotFrameTransform, chartobjects.DefaultPlotBackgroundColor);

			// Bar width is 0.7 X units. In linear mode one batch is one unit, so bars fill 70
			// percent of the gap; in time mode it is 0.7 of the calendar width of one time
			// increment.
			double barPlotWidth = 0.7;
			if (this.xScaleMode != (int)ChartModeSelect.LinearMode)
			{
				if (chartData != null)
					barPlotWidth = 0.7 * ChartCalendar.GetCalendarWidthValue(ChartCalendar.BC_MINUTE, chartData.timeIncrementMinutes);
			}
			// Aliases the simple dataset to the time dataset so the plot object reads time data in
			// any non-linear mode.
			if (this.xScaleMode != (int)ChartModeSelect.LinearMode)
				chartobjects.processVariableData.plotSimpleDataset = chartobjects.processVariableData.plotTimeSimpleDataset;

			// A new plot object is built on every call, replacing the previous one along with its
			// dataset binding.
			chartobjects.processVariableData.spcPlotObj = new SimpleMultiPlot(chartobjects.pPhysTransform1, chartobjects.processVariableData.plotSimpleDataset,
																			  chartobjects.processVariableData.plotSymbol, chartobjects.processVariableData.plotLineAttrib,
																			  chartobjects.processVariableData.plotSymbolAttrib, barPlotWidth);
			// Sets FastClipMode to NO_SINGLE_POINT_CLIP; the same setting is used on every plot
			// built in this class.
			chartobjects.processVariableData.spcPlotObj.FastClipMode = (int)ChartObject.NO_SINGLE_POINT_CLIP;

			// The second process variable shares the transform and bar width; its symbols are
			// drawn unfilled, which sets it apart from the first series.
			if (chartobjects.enableProcessVariableData2)
			{
				if (this.xScaleMode != (int)ChartModeSelect.LinearMode)
					chartobjects.processVariableData2.plotSimpleDataset = chartobjects.processVariableData2.plotTimeSimpleDataset;

				chartobjects.processVariableData2.spcPlotObj = new SimpleMultiPlot(chartobjects.pPhysTransform1, chartobjects.processVariableData2.plotSimpleDataset,
																				  chartobjects.processVariableData2.plotSymbol, chartobjects.processVariableData2.plotLineAttrib,
																				  chartobjects.processVariableData2.plotSymbolAttrib, barPlotWidth);
				chartobjects.processVariableData2.spcPlotObj.SymbolAttributes.FillFlag = false;
				chartobjects.processVariableData2.spcPlotObj.FastClipMode = (int)ChartObject.NO_SINGLE_POINT_CLIP;

			}
                       
		}

		/// <summary>
		/// Syncs the scroll bar with enableScrollBar, creates or reinitializes the three chart
		/// objects, applies graph defaults to each and recreates the two multi-line head texts.
		/// </summary>
		private void InitDefaults()
		{
			hScrollBar1.Enabled = enableScrollBar;
			hScrollBar1.Visible = enableScrollBar;

			// Creates each chart object on first use; later calls reinitialize the same instance,
			// so references held by callers stay valid.
			if (primaryChart == null)
				primaryChart = new SPCChartObjects(this, (int)SPCChartPositionsCodes.PrimaryChartPosition);
			else
				primaryChart.InitSPCChartObjects();

			// Each frequency histogram takes this control's Parent as it is when InitDefaults
			// runs.
			primaryChart.FrequencyHistogramChart.Parent = this.Parent;

			if (secondaryChart == null)
				secondaryChart = new SPCChartObjects(this, (int)SPCChartPositionsCodes.SecondaryChartPosition);
			else
				secondaryChart.InitSPCChartObjects();

			secondaryChart.FrequencyHistogramChart.Parent = this.Parent;

			if (tertiaryChart == null)
				tertiaryChart = new SPCChartObjects(this, (int)SPCChartPositionsCodes.TertiaryChartPosition);
			else
				tertiaryChart.InitSPCChartObjects();

			tertiaryChart.FrequencyHistogramChart.Parent = this.Parent;

			//graph defaults
			InitGraphDefaults(primaryChart);
			InitGraphDefaults(secondaryChart);
			InitGraphDefaults(tertiaryChart);

            // Created after InitGraphDefaults because they need the primary transform and the
            // primary X axis label font.
            multiHead1 = new ChartText(primaryChart.PPhysTransform1, primaryChart.XAxisLab.TextFont,
                                             "", 0.0, 0.0, 3);
            multiHead2 = new ChartText(primaryChart.PPhysTransform1, primaryChart.XAxisLab.TextFont,
                                             "", 0.0, 0.0, 3);

			// Both heads are centered horizontally; the vertical justification below makes them
			// stack on either side of a shared anchor.
			multiHead1.xJust = (int)HorizontalAlignEnum.CenterJust;
			multiHead2.xJust = (int)HorizontalAlignEnum.CenterJust;

			multiHead1.yJust = (int)VerticalAlignEnum.TopJust;
			multiHead2.yJust = (int)VerticalAlignEnum.BottomJust;
		}

		/// <summary>
		/// For each sample category it appends a symbol-only plot. It also creates a line plot and
		/// a right-edge label for each control limit on this chart.
		/// </summary>
		private void InitOptionalChartObjects(SPCChartObjects chartobjects)
		{
			for (int i = 0; i < chartData.NumSampleCategories; i++)
			{
				// Appends a record and then reads position i back, so index i matches category i
				// only when the list starts empty.
				chartobjects.sampledDataData.Add(new SPCControlPlotObjectData(13));
				SPCControlPlotObjectData mobj = chartobjects.GetSampledDataData(i);
				SimpleDataset mdata = mobj.plotSimpleDataset;
				SimpleMultiPlot mplot = new SimpleMultiPlot(chartobjects.pPhysTransform1, mdata, mobj.plotSymbol, mobj.plotSymbolAttrib);
				chartobjects.GetSampledDataData(i).spcPlotObj = mplot;
				mplot.FastClipMode = (int)ChartObject.NO_SINGLE_POINT_CLIP;
			}

			// Each limit gets its line plot before its label is positioned, both on the chart's
			// current physical transform.
			for (int i = 0; i < chartobjects.ControlLimitData.Count; i++)
			{
				SPCControlPlotObjectData pobjdata = chartobjects.GetControlLimitData(i);
				MakeControlLinePlot(chartobjects.pPhysTransform1, pobjdata);
				UpdateControlLimitLabel(chartobjects.pPhysTransform1, pobjdata, (int)HorizontalAlignEnum.RightJust, (int)VerticalAlignEnum.BottomJust);
			}
		}
		#endregion

		#region data display
		/// <summary>
		/// Sets the exclusive stop of the visible window, then emits the fixed header rows followed
		/// by the flexible rows for SPC or non-SPC data.
		/// </summary>
		private void DisplayTableData()
		{
			if (chartData != null)
			{
				// Stop is capped by the record count; for example start 30, 20 per chart and 45
				// records give stop min(45, 50) = 45.
				chartData.datatableStopIndex = Math.Min(chartData.CurrentNumberRecords, chartData.datatableStartIndex + chartData.NumRecordsPerChart);

				DisplayFixedDataGridRows();

				// DoingSPC chooses the row names: VDataColumn names for SPC data, DDataColumn
				// names otherwise.
				if (chartData.DoingSPC)
				{
					DisplayFlexDataGridRowsSPC();
				}
				else
				{
					DisplayFlexDataGridRowsDMS();
				}
			}
		}
		#endregion

		#region chart plot objects

		/// <summary>
		/// One-time setup before the first rebuild: styles the text template, creates a new table
		/// bound to this view, lays it out, marks the chart as initialized and fills table data at
		/// run time.
		/// </summary>
		protected void InitChart()
		{
			primaryChart.textTemplate.SetTextBgColor(Color.FromArgb(255, 255, 204));
			primaryChart.textTemplate.SetTextBgMode(true);

			Rectangle2D pframeDims = new Rectangle2D(graphStartPosX, graphStartPosY1, graphStopPosX - graphStartPosX, graphStopPosY1 - graphStartPosY1);

			// Replaces the table built by the field initializer, so the table is bound to this
			// view.
			chartTable = new SPCGeneralizedTableDisplay(this);

			InitializeChartTable();

			chartInitialized = true;

			// In design mode the chart is marked as initialized but no data is read; at run time
			// the table is filled once here.
			if (base.IsDesignMode)
				return;

			//must call datatablemethod at least once before attempting to set up the chart
			DisplayTableData();
			
		}


		#region chart plot data

		/// <summary>
		/// Spaces numeric columns so that one column falls under each visible record. For example a
		/// span of 0.78 with 20 records per chart gives 0.78 / 19, about 0.041 of the width.
		/// </summary>
		private void InitializeChartTable()
		{
			if (chartData != null)
			{
				chartTable.NumericColumnSpacing = (graphStopPosX - graphStartPosX) / (chartData.numRecordsPerChart - 1);
				// Increments under one minute switch time cells to a format with seconds.
				if (chartData.timeIncrementMinutes < 1)
					chartTable.TimeItemTemplate.TimeFormat = (int)TimeFormatCodes.SSsstt;
			}

			// Time columns use the same spacing as numeric columns; without chartData the spacing
			// left from before is kept.
			chartTable.TimeColumnSpacing = chartTable.NumericColumnSpacing;
			// Resetting both positions makes rows stack again from the top on every rebuild.
			chartTable.StartRowPosition = tableStartPosY;
			chartTable.CurrentRowPosition = tableStartPosY;
		}


		/// <summary>
		/// if the physical coordinates are time coordinates
		/// </summary>
		public bool IsTimeScale(PhysicalCoordinates ptransform)
		{
			// True only for transforms whose object type code is the time coordinate type.
			bool issc = false;

			if (ptransform.GetChartObjType() == (int)GraphObjconstants.TIME_COORD_TYPE)
				issc = true;

			return issc;
		}

		/// <summary>
		/// Points the existing limit plot at the time or simple dataset built by
		/// InitializeChartTimeDataset or InitializeChartSimpleDataset, then reapplies the step
		/// mode.
		/// </summary>
		protected void UpdateControlLine(PhysicalCoordinates ptransform, SPCControlPlotObjectData plotobjdata)
		{
			double[] vals = { plotobjdata.LimitValue, plotobjdata.LimitValue };

			if (IsTimeScale(ptransform))
			{
				// Time transforms use the time dataset; any other transform uses the plain
				// dataset.
				plotobjdata.spcPlotObj.SetDataset(plotobjdata.plotTimeSimpleDataset);
			}
			else
			{
				plotobjdata.spcPlotObj.SetDataset(plotobjdata.plotSimpleDataset);
			}
			plotobjdata.spcPlotObj.StepMode = plotobjdata.plotLineStepMode;
		}

		/// <summary>
		/// Creates the limit plot on the time dataset whatever the scale mode; UpdateControlLine
		/// later switches the dataset to match the transform.
		/// </summary>
		public void MakeControlLinePlot(PhysicalCoordinates ptransform, SPCControlPlotObjectData plotobjdata)
		{
			if (chartData != null)
			{
				plotobjdata.spcPlotObj = new SimpleMultiPlot(ptransform, plotobjdata.plotTimeSimpleDataset, plotobjdata.plotLineAttrib);
				plotobjdata.spcPlotObj.StepMode = plotobjdata.plotLineStepMode;
				plotobjdata.spcPlotObj.FastClipMode = (int)ChartObject.NO_SINGLE_POINT_CLIP;
			}
		}

		/// <summary>
		/// Builds a two-point horizontal line across the current X scale at the limit value. For
		/// example a limit of 12.5 on a 0 to 19 linear scale gives the points (0, 12.5) and (19,
		/// 12.5).
		/// </summary>
		protected void AddControlLine(PhysicalCoordinates ptransform, SPCControlPlotObjectData plotobjdata)
		{
			double[] vals = { plotobjdata.LimitValue, plotobjdata.LimitValue };

			if (IsTimeScale(ptransform))
			{
				// The cast depends on the time coordinate type code tested just above.
				TimeCoordinates ts = (TimeCoordinates)ptransform;
				ChartCalendar[] tarray = new ChartCalendar[2] { ts.TimeScaleStart, ts.TimeScaleStop};
				plotobjdata.plotTimeSimpleDataset = new TimeSimpleDataset(plotobjdata.LimitString, tarray, vals);

                plotobjdata.spcPlotObj = new SimpleMultiPlot(ts, plotobjdata.plotTimeSimpleDataset, plotobjdata.plotLineAttrib);
			}
			else
			{
				// In non-time scales the endpoints are the current scale start and stop, so the
				// line must be rebuilt after the scale changes.
				double[] xvals = { ptransform.ScaleStartX, ptransform.ScaleStopX };

				plotobjdata.plotSimpleDataset = new SimpleDataset(plotobjdata.LimitString, xvals, vals);
				plotobjdata.spcPlotObj = new SimpleMultiPlot(ptransform, plotobjdata.plotSimpleDataset, plotobjdata.plotLineAttrib);
			}
		}

		/// <summary>
		/// Positions and formats the text of one control-limit label at the right edge of the
		/// graph, at the limit's Y value; limits with labelLimit off are skipped.
		/// </summary>
		public void UpdateControlLimitLabel(PhysicalCoordinates ptransform, SPCControlPlotObjectData controllimitdata, int xjust, int yjust)
		{
			if (controllimitdata.labelLimit)
			{
				StringLabel tl = controllimitdata.LineLabelObj;

				double x = ptransform.ScaleStopX;

				// The nudge comes from the primary chart's right Y axis even when the label
				// belongs to another chart.
				double nudgeval = primaryChart.yAxis2.AxisMajorTickLength;
				int decpos = controllimitdata.labelDecs;
				// A value of -1 means automatic: two more decimals than the primary Y axis labels,
				// for example 1 label decimal gives 3.
				if (decpos == -1)
					decpos = primaryChart.yAxisLab.AxisLabelsDecimalPos + 2;
				String limitstring = String.Empty;
                // Percent limits use NO_FORMATTING; other limits use UNADVANCED_FORMATTING, both
                // with the same decimal count.
                if (controllimitdata.doPercent)
                {
                    limitstring = ChartSupport.NumToString(controllimitdata.LimitValue, (int)TickMarkFormatCode.NO_FORMATTING, decpos, "");
                }
                else
                {
                    limitstring = ChartSupport.NumToString(controllimitdata.LimitValue, (int)TickMarkFormatCode.UNADVANCED_FORMATTING, decpos, "");
                }

				// With ResetOnDraw the label reads name=value, for example UCL=12.345; otherwise
				// it shows the name alone.
				if (ResetOnDraw)
				{
					limitstring = controllimitdata.LimitString + "=" + limitstring;
				}
				else
				{
					limitstring = controllimitdata.LimitString;
				}

				// Position 0 keeps the caller's justification, and the Y nudge is applied only
				// when the vertical justification code equals 2.
				if (controllimitdata.labelPosition == 0)
				{
					tl.InitChartText(ptransform, controllimitdata.labelFont, limitstring, x, controllimitdata.LimitValue, 1, xjust, yjust, 0);
					tl.ChartObjAttributes = controllimitdata.LabelAttrib;

					if (yjust == 2)
						tl.TextNudge.Y = controllimitdata.ControlLimitLabelNudge.Y;
				}
				else
				{
					// Other positions override the caller's justification codes with 0 and 1 and
					// push the label right past the axis ticks by the tick length plus the
					// configured X nudge.
					xjust = 0;
					yjust = 1;
					tl.InitChartText(ptransform, controllimitdata.labelFont, limitstring, x, controllimitdata.LimitValue,
						1, xjust, yjust, 0);
					tl.ChartObjAttributes = controllimitdata.LabelAttrib;
					tl.TextNudge.X = nudgeval + controllimitdata.ControlLimitLabelNudge.X;
				}
			}
		}

		/// <summary>
		/// Adds one table row: the column's display label, then one centered time cell for each
		/// record in the visible window.
		/// </summary>
		protected void DisplayTimeValues(String vCol)
		{
			if (chartData != null)
			{
				chartTable.IncrementRow((int)ChartStringOptions.NormalChartString);
				chartTable.AddStringItem(ChartData.colimnLabels[vCol]);
				// Resetting to the graph's X start lines the first cell up with the first plotted
				// point.
				chartTable.CurrentColumnPosition = graphStartPosX;

				for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
				{
					TimeLabel cl = chartTable.AddTimeItem(chartData.GetTimeValue(i));
					cl.xJust = (int)HorizontalAlignEnum.CenterJust;
				}
			}
		}

		/// <summary>
		/// Adds a notes row with a short yes or no marker per record and registers a click tool tip
		/// with the full note for each record that has one.
		/// </summary>
		private void DisplayNotesValues(String vCol)
		{
			if (chartData != null)
			{
				String hdrstr = "";
				String cstring = "";

				chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
				chartTable.AddStringItem(ChartData.colimnLabels[vCol]);
				chartTable.CurrentColumnPosition = graphStartPosX;

				if (enableNotesToolTip)
				{
					// The tool tip is created once and kept on chartData. On each rebuild it is
					// attached to this view, registered again and cleared, so it lists only the
					// notes in the current window.
					if (chartData.NotesToolTips == null)
					{
						chartData.NotesToolTips = new NotesToolTip(this, MouseButtons.Left);
					}

					chartData.NotesToolTips.SetChartObjComponent(this);
					MouseListeners.AddMouseListener(chartData.NotesToolTips);
					chartData.NotesToolTips.NotesList.Clear();
                    chartData.NotesToolTips.NotesString = chartData.notesString;
				}

				// The enable state is pushed even when the tool tip is off, so a tip that already
				// exists stops responding.
				if (chartData.NotesToolTips != null)
					chartData.NotesToolTips.SetEnable(enableNotesToolTip);

				for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
				{
					// A blank cell is used for record 0 on charts other than
					// SPCTimeVariableControlChart and for indexes past the table's row count.
					if (((i == 0) && !(this is SPCTimeVariableControlChart)) || (i > ChartData.dataTable.Rows.Count))
					{
						NotesLabel notLabel = chartTable.AddNotesItem(String.Empty, String.Empty, chartTable.NumericColumnSpacing,
							(int)HorizontalAlignEnum.CenterJust);
					}
					else
					{
						// A non-empty note yields the Yes short string, an empty one the No short
						// string.
						cstring = chartData.GetNotesString(i); 

						if (cstring.Length > 0)
							hdrstr = NotesToolTip.DefaultShortStringYes;
						else
							hdrstr = NotesToolTip.DefaultShortStringNo;

						NotesLabel notLabel = chartTable.AddNotesItem(hdrstr, cstring,
							chartTable.NumericColumnSpacing, (int)HorizontalAlignEnum.CenterJust);

						// Only cells with a note get a fill, in that record's note color.
						if (cstring.Length > 0)
						{
							notLabel.ChartObjAttributes.FillFlag = true;
							notLabel.ChartObjAttributes.FillColor = chartData.GetNotesColor(i);
						}

						// StringIndex links the label back to record i for the tool tip.
						notLabel.StringIndex = i;

						if (enableNotesToolTip && cstring.Length > 0)
							chartData.NotesToolTips.AddNotesObject(notLabel);
					}
				}
			}
		}

		/// <summary>
		/// Adds a row of one calculated statistic per visible record; for the XBar statistic on SPC
		/// data, each cell's tool tip lists the individual samples of that subgroup.
		/// </summary>
		private void DisplayCalculatedValues(int val, String vCol)
		{
			if (chartData != null)
			{
				int declevel = chartData.CalculatedValueDecimalPrecision;
				SPCCalculatedValueRecord calcVals = chartData.GetCalculatedValueRecord(val);
				// A precision of -1 derives the decimals from the range statistic of this value's
				// history.
				if (declevel == -1)
				{
					double ddd = calcVals.GetCalculatedValueStatistic((int)StatisticTypeCodes.Range);
					declevel = SPCControlChartData.CalcRangeBasedDecimalPos(ddd);
				}
                chartTable.IncrementRow((int)ChartStringOptions.NormalChartString);
                chartTable.AddStringItem(ChartData.colimnLabels[vCol]);
				chartTable.CurrentColumnPosition = graphStartPosX;

				// Only the XBar row registers the XBar tool tip; other calculated rows leave it
				// alone.
				if (enableXBarToolTip && val == (int)CalculatedValueTypeEnumerator.XbarCalculatedValue)
				{
					if (chartData.XBarToolTips == null)
					{
						chartData.XBarToolTips = new SPCGenericToolTip(this, MouseButtons.Left);
					}

					chartData.XBarToolTips.SetChartObjComponent(this);
					MouseListeners.AddMouseListener(chartData.XBarToolTips);
					chartData.XBarToolTips.DoingData = true;
					chartData.XBarToolTips.TTList.Clear();
				}

				if (val == (int)CalculatedValueTypeEnumerator.XbarCalculatedValue && chartData.XBarToolTips != null)
				{
					chartData.XBarToolTips.SetEnable(enableXBarToolTip);
				}

				for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
				{
					String cstring = ChartSupport.NumToString(ChartData.GetCalculatedValue(val, i), 
															(int)StringLabel.UNADVANCED_FORMATTING, declevel, "KMBT");
					String htipstr = String.Empty;

                    if ((val == (int)CalculatedValueTypeEnumerator.XbarCalculatedValue) && chartData.doingSPC)
					{
						for (int s = 0; s < chartData.sampledValues.Count; s++)
						{
                            if(htipstr.Length > 0)
                            {
                                htipstr += HSIStrings.CrLf();
                            }
							if (chartData.GetSampledValue(s, i) == Double.MaxValue)
							{
								htipstr += "*";
							}
							else
							{
								htipstr += ChartSupport.NumToString(chartData.GetSampledValue(s, i), (int)StringLabel.UNADVANCED_FORMATTING,
															declevel, "KMBT");
							}
						}
					}

					NotesLabel notLabel = chartTable.AddTTStringItem(cstring,htipstr);


					//make sure the headers are blank if using a linear pseudotime
					if (((i == 0) && !(this is SPCTimeVariableControlChart)))
					{
						// Both the displayed and the short text are blanked, while the tool tip
						// text built above is kept.
						notLabel.TextString = notLabel.ShortString = String.Empty;
					}

					// The label is registered only when it has tool tip text, so empty cells do
					// not open a tip.
					if (enableXBarToolTip && htipstr.Length > 0)
						chartData.XBarToolTips.AddTTObject(notLabel);
				}
			}
		}

		/// <summary>
		/// Like DisplayValues, but numeric cells are formatted with the decimals of the XBar
		/// statistic and non-numeric cells are left blank.
		/// </summary>
		private void DisplayValuesDec(String vCol)
		{
			if (chartData != null)
			{
				// A column that is absent from the data table produces no row at all.
				if (!ChartData.dataTable.Columns.Contains(vCol))
				{
					return;
				}

				int declevel = chartData.CalculatedValueDecimalPrecision;
				SPCCalculatedValueRecord calcVals = chartData.GetCalculatedValueRecord((int)CalculatedValueTypeEnumerator.XbarCalculatedValue);
				// A precision of -1 takes the decimals from the range statistic of the XBar
				// history.
				if (declevel == -1)
				{
					double ddd = calcVals.GetCalculatedValueStatistic((int)StatisticTypeCodes.Range);
					declevel = SPCControlChartData.CalcRangeBasedDecimalPos(ddd);
				}

				chartTable.IncrementRow((int)ChartStringOptions.NormalChartString);
				chartTable.AddStringItem(ChartData.colimnLabels[vCol]);
				chartTable.CurrentColumnPosition = graphStartPosX;

				if (chartData.XBarToolTips != null)
					chartData.XBarToolTips.SetEnable(enableXBarToolTip);

				for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
				{
					if (((i == 0) && !(this is SPCTimeVariableControlChart)) || (i > ChartData.dataTable.Rows.Count))
					{
						StringLabel strval = chartTable.AddColumnStringItem(String.Empty);
					}
					else
					{
						// Record index i maps to data table row i minus addBlank.
						object oV = ChartData.dataTable.Rows[i - ChartData.addBlank][vCol];
						if (HSIADO.IsNumericType(oV))
						{
							double val = Convert.ToDouble(oV);
							String valstr = ChartSupport.NumToString(val, (int)StringLabel.UNADVANCED_FORMATTING, declevel, "KMBT");

							StringLabel cLabel = chartTable.AddColumnStringItem(ChartSupport.NumToString(val,
								(int)StringLabel.UNADVANCED_FORMATTING, declevel, "KMBT"));
							cLabel.xJust = (int)HorizontalAlignEnum.CenterJust;
						}
						else
						{
							StringLabel strval = chartTable.AddColumnStringItem(String.Empty);
						}
					}
				}
			}
		}

		/// <summary>
		/// Emits up to four fixed header rows of three strings each; a row is emitted only when at
		/// least one of its cells is non-empty, so unused rows take no height.
		/// </summary>
		private void DisplayFixedDataGridRows()
		{
			if (chartData != null)
			{
				if (HeaderStringsLevel == (int)SPCHeaderStringsLevels.NormalHeaderLevel)
				{
					//first row
					if ((chartData.DataGridR1C1.Length > 0) || (chartData.DataGridR1C2.Length > 0) || (chartData.DataGridR1C3.Length > 0))
					{
						chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
						chartTable.AddStringItem(chartData.dataGridR1C1);
						chartTable.AddStringItem(chartData.dataGridR1C2);
						chartTable.AddStringItem(chartData.dataGridR1C3);

					}
					if ((chartData.DataGridR2C1.Length > 0) || (chartData.DataGridR2C2.Length > 0) || (chartData.DataGridR2C3.Length > 0))
					{
						chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
						chartTable.AddStringItem(chartData.dataGridR2C1);
						chartTable.AddStringItem(chartData.dataGridR2C2);
						chartTable.AddStringItem(chartData.dataGridR2C3);
					}
					if ((chartData.DataGridR3C1.Length > 0) || (chartData.DataGridR3C2.Length > 0) || (chartData.DataGridR3C3.Length > 0))
					{
						chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
						chartTable.AddStringItem(chartData.dataGridR3C1);
						chartTable.AddStringItem(chartData.dataGridR3C2);
						chartTable.AddStringItem(chartData.dataGridR3C3);
					}
					if ((chartData.DataGridR4C1.Length > 0) || (chartData.DataGridR4C2.Length > 0) || (chartData.DataGridR4C3.Length > 0))
					{
						chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
						chartTable.AddStringItem(chartData.dataGridR4C1);
						chartTable.AddStringItem(chartData.dataGridR4C2);
						chartTable.AddStringItem(chartData.dataGridR4C3);

					}

				}
			}
		}




        /// <summary>
        /// Walks flexRows in order and sends each column name to the renderer for that row type, so
        /// the list order is the order of the rows on screen.
        /// </summary>
        private void DisplayFlexDataGridRowsSPC()
		{
			// Rows are produced only at the normal header level, with a non-empty column list and
			// at least one data row.
			if (HeaderStringsLevel == (int)SPCHeaderStringsLevels.NormalHeaderLevel && flexRows != null && flexRows.Count > 0 && ChartData.dataTable.Rows.Count > 0)
			{
				foreach (string col in flexRows)
				{
					// Names that start with the trace column's base name, minus its last
					// character, are treated as numbered value columns.
					if (col.StartsWith(VDataColumn.UDL1.ToString().Substring(0, VDataColumn.UDL1.ToString().Length - 1)))
						DisplayValues(col);
					else
					{
						// Enum.Parse throws ArgumentException for a name that is neither a
						// VDataColumn member nor a match for the prefix rule above.
						VDataColumn vd = (VDataColumn)Enum.Parse(typeof(VDataColumn), col);
						switch (vd)
						{
							case VDataColumn.ATIME:
								DisplayValues(vd.ToString());
								break;
							case VDataColumn.DATETIME:
								DisplayTimeValues(vd.ToString());
								break;
							// GRP, PROMPT, ARSN, CPL, REC, OWR and INUSE produce no table row.
							case VDataColumn.GRP:
								break;
							case VDataColumn.PROMPT:
								break;
							case VDataColumn.Note:
								DisplayNotesValues(vd.ToString());
								break;
							case VDataColumn.RowIndex:
								DisplayRowIndexValues(vd.ToString());
								break;
							case VDataColumn.ARSN:
								break;
							case VDataColumn.CPL:
								break;
							case VDataColumn.REC:
								break;
							case VDataColumn.Outlier:
								DisplayOutlierValues(vd.ToString());
								break;
							case VDataColumn.XBar:
								DisplayCalculatedValues((int)CalculatedValueTypeEnumerator.XbarCalculatedValue, vd.ToString());
								break;
							// For XBAR_S data a Sigma row with the standard deviation is placed
							// before the Range row, so both appear.
							case VDataColumn.Range:
								if (ChartData.chartType == ChartType.XBAR_S)
								{
									DisplayCalculatedValues((int)CalculatedValueTypeEnumerator.StdevCalculatedValue, VDataColumn.Sigma.ToString());
								}
								DisplayCalculatedValues((int)CalculatedValueTypeEnumerator.RangeCalculatedValue, vd.ToString());
								break;
							case VDataColumn.OWR:
								break;
							case VDataColumn.INUSE:
								break;
							case VDataColumn.FILTER1:
								DisplayValues(vd.ToString());
								break;
							// The short column is shown in the cell, and the named long column
							// supplies the tool tip text.
							case VDataColumn.EVENT:
								DisplayCAValues(VDataColumn.ShortEvent, vd, chartData.EventToolTips);
								break;
							case VDataColumn.CAUSE:
							DisplayCAValues(VDataColumn.ShortCause, vd, chartData.CauseToolTips);
								break;
							case VDataColumn.ACTIONTAKEN:
							DisplayCAValues(VDataColumn.ShortAction, vd, chartData.ActionToolTips);
								break;
							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same dispatch as the SPC version, using DDataColumn names and a MEAS prefix for the
		/// numbered measurement columns.
		/// </summary>
		private void DisplayFlexDataGridRowsDMS()
		{
			if (HeaderStringsLevel == (int)SPCHeaderStringsLevels.NormalHeaderLevel && flexRows != null && flexRows.Count > 0 && ChartData.dataTable.Rows.Count > 0)
			{
				foreach (string col in flexRows)
				{
					//handle the variable width column here...there is nothing in the miscglobals that reflects this variable width
					//not all columns in the DV table aretranslated in this method as there are dependancies on other columns that are not displayed in
					//the miscdata throughout the SPC paradigm...ie. Meas1 - Meas25..this string is define in the enum, but the actual
					//translation of those columns must exist on the server relative to the VDataTable
					if (col.StartsWith(DDataColumn.MEAS.ToString().Substring(0, DDataColumn.MEAS.ToString().Length - 1)))
						DisplayValues(col);
					else
					{
						// Enum.Parse throws ArgumentException for a name outside DDataColumn that
						// does not match the prefix.
						DDataColumn vd = (DDataColumn)Enum.Parse(typeof(DDataColumn), col);
						switch (vd)
						{
							case DDataColumn.ACSQ:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.PART:
								DisplayValues(vd.ToString());//PART uses the two space guaranteed in lower right corner of a data grid without prompt
								break;
							case DDataColumn.AGGREGATE:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.USL:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.USLC:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.USLC2:
								DisplayValues(vd.ToString());
								break;
							// LSL, LSLC and PARAM3 go through DisplayValuesDec for numeric
							// formatting; the other value columns show the raw text.
							case DDataColumn.LSL:
								DisplayValuesDec(vd.ToString());
								break;
							case DDataColumn.LSLC:
								DisplayValuesDec(vd.ToString());
								break;
							case DDataColumn.BATCH:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.PARAM1:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.PARAM2:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.PARAM3:
								DisplayValuesDec(vd.ToString());
								break;
							case DDataColumn.STDDEV:
								DisplayValues(vd.ToString());
								break;
							case DDataColumn.TIME:
								DisplayTimeValues(vd.ToString());
								break;
							case DDataColumn.NOTES:
								DisplayNotesValues(vd.ToString());
								break;
							case DDataColumn.RESND:
								DisplayRowIndexValues(vd.ToString());
								break;
							case DDataColumn.OUT:
								DisplayOutlierValues(vd.ToString());
								break;
							// CA is shown in the cell with CA_LONG as its tool tip and shares the
							// Event tool tip object.
							case DDataColumn.CA:
								DisplayCAValues(vd, DDataColumn.CA_LONG, chartData.EventToolTips);
								break;
							default:
								break;
						}
					}
				}
			}

		}

        /// <summary>
        /// Adds a row that turns each record's integer outlier code into a short label, with the
        /// matching reasons in a click tool tip.
        /// </summary>
        private void DisplayOutlierValues(String vCol)
		{
			if (!ChartData.dataTable.Columns.Contains(vCol.ToString()) || chartData == null)
			{
				//do not want to display the gutter or a message column on the general columns
				return;
			}

			// NotesChartString is used as the row style for outlier rows.
			chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
			chartTable.AddStringItem(ChartData.colimnLabels[vCol]);
			chartTable.CurrentColumnPosition = graphStartPosX;

			if (enableOutlierToolTip)
			{
				if (chartData.OutToolTips == null)
				{
					chartData.OutToolTips = new SPCGenericToolTip(this, MouseButtons.Left);
				}

				chartData.OutToolTips.SetChartObjComponent(this);
				MouseListeners.AddMouseListener(chartData.OutToolTips);
				chartData.OutToolTips.TTList.Clear();
			}

			if (chartData.OutToolTips != null)
				chartData.OutToolTips.SetEnable(enableOutlierToolTip);

			for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
			{
				if (((i == 0) && !(this is SPCTimeVariableControlChart)) || (i > ChartData.dataTable.Rows.Count))
				{
					NotesLabel notLabel = chartTable.AddTTStringItem(String.Empty, String.Empty);
				}
				else
				{
					// The hyphen is shown whenever the code is not an int or is 0, since
					// GetOutlierStrings then leaves both strings as they are.
					String val = "-";
					String ttipstr = String.Empty;

					GetOutlierStrings(ChartData.dataTable.Rows[i - ChartData.addBlank][vCol], ref val, ref ttipstr);
					NotesLabel notLabel = chartTable.AddTTStringItem(val, ttipstr);

					if (enableOutlierToolTip && ttipstr.Length > 0)
						chartData.OutToolTips.AddTTObject(notLabel);
				}
			}
		}

        /// <summary>
        /// Turns a data cell's outlier code into a display label and tool tip text: 0 changes
        /// nothing, a negative code means bypass, and a positive code is read as bit flags.
        /// </summary>
        private void GetOutlierStrings(object oV, ref String dispStr, ref String ttipStr)
		{
			// Only a boxed int is decoded; DBNull or any other type leaves both output strings
			// unchanged.
			if (!(oV is int))
			{
				return;
			}

			int val = (int)oV;

			if (val == 0)
			{
				//nothing changes
				return;
			}

			if (val < 0)
			{
				// Negative codes show the Bypass resource text, with the reason only when
				// outReasons has that exact code.
				dispStr = JalleRio.Properties.Resources.Bypass;

				if (ChartData.outReasons.ContainsKey(val))
				{
					ttipStr = ChartData.outReasons[val];
				}
			}
			else
			{
				//multiple needs to be evaluated based on having ordinary control limit plus any of the three combos
				bool control = HSIMath.AnyBitIsSet(val, (int)ChartConstants.OOCControlMask);
				// Each mask marks one category of out-of-control bits, and any set bit in the mask
				// marks the whole category.
				bool runrule = HSIMath.AnyBitIsSet(val, (int)ChartConstants.OOCRunRuleMask);
				bool trend = HSIMath.AnyBitIsSet(val, (int)ChartConstants.OOCTrendMask);
				bool zone = HSIMath.AnyBitIsSet(val, (int)ChartConstants.OOCZone1Mask);

				// Exactly one category selects its own label; no category at all, or more than
				// one, selects Multiple.
				if (control && !runrule && !trend && !zone)
				{
					dispStr = ChartData.controlLabel;
				}
				else if (!control && runrule && !trend && !zone)
				{
					dispStr = ChartStr.Run;
				}
				else if (!control && !runrule && trend && !zone)
				{
					dispStr = ChartStr.Trend;
				}
				else if (!control && !runrule && !trend && zone)
				{
					dispStr = ChartStr.Zone;
				}
				else
				{
					dispStr = ChartStr.Multiple;
				}

				// Checks the 24 lowest bits, 1 through 8388608. For each set bit with an entry in
				// outReasons, that reason is added on its own line, so a code of 5 gathers the
				// reasons for 1 and 4.
				for (int b = 0; b < 24; b++)
				{
					int val2 = (int)Math.Pow(2, b);
					if (HSIMath.BitIsSet(val, val2) && ChartData.outReasons.ContainsKey(val2))
					{
						if (ttipStr.Length > 0)
						{
							ttipStr += HSIStrings.CrLf();
						}
						ttipStr += ChartData.outReasons[val2];
					}
				}
			}
		}

		/// <summary>
		/// Shows the short text column in the cells and the trimmed long text column as each cell's
		/// click tool tip; records outside the data get blank cells.
		/// </summary>
		private void DisplayCAValues(VDataColumn vCol, VDataColumn vColLong,
									 SPCGenericToolTip caToolTip)
		{
			if (!ChartData.dataTable.Columns.Contains(vCol.ToString()) || chartData == null)
			{
				//do not want to display the gutter or a message column on the general columns
				return;
			}

			chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
			chartTable.AddStringItem(ChartData.colimnLabels[vCol.ToString()]);
			chartTable.CurrentColumnPosition = graphStartPosX;

			// When enabled, the tool tip is attached to this view, registered with the mouse
			// listeners and cleared before the cells are added.
			if (enableCAToolTip)
			{
				if (caToolTip == null)
				{
					caToolTip = new SPCGenericToolTip(this, MouseButtons.Left);
				}

				caToolTip.SetChartObjComponent(this);
				MouseListeners.AddMouseListener(caToolTip);
				caToolTip.TTList.Clear();
			}

			if (caToolTip != null)
				caToolTip.SetEnable(enableCAToolTip);

			for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
			{
				if (((i == 0) && !(this is SPCTimeVariableControlChart)) || (i > ChartData.dataTable.Rows.Count))
				{
					StringLabel strval = chartTable.AddColumnStringItem(String.Empty);
				}
				else
				{
					// Tool tips are registered only for non-empty long text and only when the tool
					// tip object exists.
					String ttipstr = ChartData.dataTable.Rows[i - ChartData.addBlank][vColLong.ToString()].ToString().Trim();

					NotesLabel notLabel = chartTable.AddTTStringItem(ChartData.dataTable.Rows[i - ChartData.addBlank][vCol.ToString()].ToString().Trim(), ttipstr);
					notLabel.xJust = (int)HorizontalAlignEnum.CenterJust;

					if (enableCAToolTip && ttipstr.Length > 0 && caToolTip != null)
						caToolTip.AddTTObject(notLabel);
				}
			}
		}

		/// <summary>
		/// Same logic as the VDataColumn overload, keyed by DDataColumn names.
		/// </summary>
		private void DisplayCAValues(DDataColumn vCol, DDataColumn vColLong, SPCGenericToolTip caToolTip)
		{
			if (!ChartData.dataTable.Columns.Contains(vCol.ToString()) || chartData == null)
			{
				//do not want to display the gutter or a message column on the general columns
				return;
			}

			chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
			chartTable.AddStringItem(ChartData.colimnLabels[vCol.ToString()]);
			chartTable.CurrentColumnPosition = graphStartPosX;

			if (enableCAToolTip)
			{
				if (caToolTip == null)
				{
					caToolTip = new SPCGenericToolTip(this, MouseButtons.Left);
				}

				caToolTip.SetChartObjComponent(this);
				MouseListeners.AddMouseListener(caToolTip);
				caToolTip.TTList.Clear();
			}

			if (caToolTip != null)
				caToolTip.SetEnable(enableCAToolTip);

			for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
			{
				if (((i == 0) && !(this is SPCTimeVariableControlChart)) || (i > ChartData.dataTable.Rows.Count))
				{
					StringLabel strval = chartTable.AddColumnStringItem(String.Empty);
				}
				else
				{
					String ttipstr = ChartData.dataTable.Rows[i - ChartData.addBlank][vColLong.ToString()].ToString().Trim();

					NotesLabel notLabel = chartTable.AddTTStringItem(ChartData.dataTable.Rows[i - ChartData.addBlank][vCol.ToString()].ToString().Trim(), ttipstr);
					notLabel.xJust = (int)HorizontalAlignEnum.CenterJust;

					if (enableCAToolTip && ttipstr.Length > 0 && caToolTip != null)
						caToolTip.AddTTObject(notLabel);
				}
			}
		}

		/* Most DM methods  can use this, but some cannot */
		private void DisplayValues(string vCol)
		{
			//only add the row if there is actually data
			if (!ChartData.dataTable.Columns.Contains(vCol))
			{
				return;
			}

			// The header cell uses the column's display label, and cells start at the graph's left
			// edge.
			chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
			chartTable.AddStringItem(ChartData.colimnLabels[vCol]);
			chartTable.CurrentColumnPosition = graphStartPosX;

			for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
			{
				if (((i == 0) && !(this is SPCTimeVariableControlChart)) || (i > ChartData.dataTable.Rows.Count))
				{
					StringLabel strval = chartTable.AddColumnStringItem(String.Empty);
				}
				else
				{
					// Cell text is the trimmed string form of the value; a DBNull value shows as
					// an empty cell.
					StringLabel strval = chartTable.AddColumnStringItem(ChartData.dataTable.Rows[i - ChartData.addBlank][vCol].ToString().Trim());
					strval.xJust = (int)HorizontalAlignEnum.CenterJust;
				}
			}
		}

		/// <summary>
		/// Shows each record's stored zero-based index plus one, so a stored 0 reads as 1.
		/// </summary>
		private void DisplayRowIndexValues(String vCol)
		{
			if (!ChartData.dataTable.Columns.Contains(vCol))
			{
				return;
			}

			chartTable.IncrementRow((int)ChartStringOptions.NotesChartString);
			chartTable.AddStringItem(ChartData.colimnLabels[vCol]);
			chartTable.CurrentColumnPosition = graphStartPosX;

			for (int i = chartData.datatableStartIndex; i < chartData.datatableStopIndex; i++)
			{
				if (((i == 0) && !(this is SPCTimeVariableControlChart)) || (i > ChartData.dataTable.Rows.Count))
				{
					StringLabel strval = chartTable.AddColumnStringItem(String.Empty);
				}
				else
				{
					// The unboxing cast needs the column to hold int values; any other type throws
					// InvalidCastException.
					int intval = (int)ChartData.dataTable.Rows[i - ChartData.addBlank][vCol];

                    StringLabel strval = chartTable.AddColumnStringItem((intval + 1).ToString().Trim());
					strval.xJust = (int)HorizontalAlignEnum.CenterJust;
				}
			}
		}
		#endregion
		#endregion

		#region input
		/// <summary>
		/// Stores the caller's list itself, so later changes to that list show up on the next
		/// rebuild.
		/// </summary>
		internal void SetFlexRows(List<string> list)
		{
			flexRows = list;
		}
		#endregion

		#region frequency histogram display
		/// <summary>
		/// Builds a chart's frequency histogram: a horizontal one beside the graphs in combo mode,
		/// otherwise a vertical one at the left of the graph with bins at the Y axis ticks and the
		/// same Y scale.
		/// </summary>
		private void InitializeFrequencyHistogram(SPCChartObjects chartobjects)
		{
			if (chartData != null)
			{
				if (chartobjects == null)
					return;

				PhysicalCoordinates chartTransform = chartobjects.pPhysTransform1;

				if (chartobjects.DoingCombo)
				{
					// Combo mode places the histogram at X 0.7 with width 0.27, reaching from just
					// below the first graph's top to the bottom of the second band.
					chartobjects.frequencyHistogramChart.ChartOrientation = (int)FreqHistTypeEnumerator.HorizHistogram;
					chartobjects.frequencyHistogramChart.GraphBorder = new Rectangle2D(.7,
								GraphStartPosY1 + .03, .27, GraphStopPosY2 - GraphStartPosY1 - 0.03);

					chartobjects.frequencyHistogramChart.ThreeD = threeD;
				}
				else
				{
					double[] scaleTicks;

					int numberoftimepoints = chartData.CurrentNumberRecords;
					int numberTickMarks = 1;
					double[] frequencyPoints = new double[numberoftimepoints];

					double scalePlotRange = 1.0;
					scalePlotRange = chartobjects.yAxis1.AxisMax - chartobjects.yAxis1.AxisMin;

					// The tick spacing requires yAxis1 to be a LinearAxis; with a log axis the
					// cast throws InvalidCastException.
					double tickval = ((LinearAxis)chartobjects.yAxis1).AxisTickSpace;
					// Bins fall on every Y tick; for example an axis from 0 to 10 with tick 2
					// gives 10 / 2 + 1 = 6 ticks at 0, 2, 4, 6, 8 and 10.
					numberTickMarks = (int)(scalePlotRange / tickval) + 1;

					scaleTicks = new double[numberTickMarks];

					for (int i = 0; i < numberTickMarks; i++)
						scaleTicks[i] = chartobjects.yAxis1.AxisMin + i * ((LinearAxis)chartobjects.yAxis1).AxisTickSpace;

					// Values are read from the dataset that matches the X mode, indexed over all
					// records rather than the visible window.
					if (xScaleMode == (int)ChartModeSelect.TimeMode)
					{
						for (int i = 0; i < numberoftimepoints; i++)
							frequencyPoints[i] = chartobjects.processVariableData.plotTimeSimpleDataset[i].Y;
					}
					else
					{
						for (int i = 0; i < numberoftimepoints; i++)
							frequencyPoints[i] = chartobjects.processVariableData.plotSimpleDataset[i].Y;
					}

					// The histogram spans from histogramStartPos to the graph start minus
					// histogramOffset, at least 0.02 wide; for example 0.01, 0.12 and 0.02 give
					// 0.01 to 0.10, at the graph border's vertical extent.
					double hz = chartobjects.histogramStartPos;
					double hw = Math.Max(hz + .02, graphStartPosX - chartobjects.histogramOffset);

					Rectangle2D f = chartobjects.pPhysTransform1.GraphBorderFrame;

					chartobjects.frequencyHistogramChart.ChartOrientation = (int)FreqHistTypeEnumerator.VertHistogram;
					chartobjects.frequencyHistogramChart.InitFrequencyHistogram(scaleTicks, frequencyPoints, null);
					chartobjects.frequencyHistogramChart.GraphBorder = new Rectangle2D(hz, f.Y, hw - hz, f.Height);
					chartobjects.frequencyHistogramChart.ThreeD = false;
				}

				// The histogram is built into this view without clearing it; its titles, value
				// labels and tool tip are then turned off.
				chartobjects.frequencyHistogramChart.ResetOnDraw = false;
				chartobjects.frequencyHistogramChart.BuildChart(this);
				chartobjects.frequencyHistogramChart.XAxisTitle.ChartObjEnable = (int)ChartObject.OBJ_DISABLED;
				chartobjects.frequencyHistogramChart.YAxisTitle.ChartObjEnable = (int)ChartObject.OBJ_DISABLED;
				chartobjects.frequencyHistogramChart.FrequencyHistogramPlot.ShowDatapointValue = false;
				chartobjects.frequencyHistogramChart.MainTitle.ChartObjEnable = (int)ChartObject.OBJ_DISABLED;
				chartobjects.frequencyHistogramChart.Datatooltip.SetEnable(false);

				if (!chartobjects.DoingCombo)
				{
					chartobjects.frequencyHistogramChart.YAxis.ChartObjEnable = (int)ChartObject.OBJ_DISABLED;
					chartobjects.frequencyHistogramChart.YAxisLab.ChartObjEnable = (int)ChartObject.OBJ_DISABLED;

					// The vertical histogram's Y scale is copied from the main graph so that its
					// bins line up with the plotted values.
					chartobjects.frequencyHistogramChart.CoordinateSystem.ScaleStartY = chartTransform.ScaleStartY;
					chartobjects.frequencyHistogramChart.CoordinateSystem.ScaleStopY = chartTransform.ScaleStopY;

					// The X start is clamped at 0 before the X scale is inverted and its axes are
					// recomputed, with the X axis crossing at the graph's Y start.
					chartobjects.frequencyHistogramChart.CoordinateSystem.ScaleStartX = Math.Max(0.0, chartobjects.frequencyHistogramChart.CoordinateSystem.ScaleStartX);

					chartobjects.frequencyHistogramChart.CoordinateSystem.InvertScaleX();
					chartobjects.frequencyHistogramChart.XAxis.CalcAutoAxis();
					chartobjects.frequencyHistogramChart.XAxis.AxisIntercept = chartTransform.ScaleStartY;

					chartobjects.frequencyHistogramChart.YAxis.CalcAutoAxis();

					chartobjects.frequencyHistogramChart.GraphBackground.ChartObjEnable = (int)ChartObject.OBJ_DISABLED;

				}
			}
		}
		#endregion

		#region calculate control limits

		/// <summary>
		/// Computes the primary limits before the secondary limits, and only when chartData exists.
		/// </summary>
		public void AutoCalculateControlLimits()
		{
			if (chartData != null)
			{
				AutoCalculatePrimaryControlLimits();
				AutoCalculateSecondaryControlLimits();
			}
		}

		/// <summary>
		/// Copies the target, LCL or UCL into the limit according to its type; the LCL and UCL come
		/// from the no-specs column of the arrays, and any other type keeps its value.
		/// </summary>
		private void AssignLimitValue(SPCControlPlotObjectData pobjdata, double target, double[] lcl, double[] ucl)
		{
			switch (pobjdata.SPCControlLimitType)
			{
				case (int)ControlLimitTypeEnumerator.SPCTargetCenterLine:
					pobjdata.LimitValue = target;
					break;
				case (int)ControlLimitTypeEnumerator.SPCLowerControlLimit:
					pobjdata.LimitValue = lcl[(int)spcControlLimitTypeConstants.spcNoSpecsIndex];
					break;
				case (int)ControlLimitTypeEnumerator.SPCUpperControlLimit:
					pobjdata.LimitValue = ucl[(int)spcControlLimitTypeConstants.spcNoSpecsIndex];
					break;
			}

		}

		/// <summary>
		/// The XBar R and S families and the P and U charts take the per-record,
		/// variable-sample-size limit path.
		/// </summary>
		public bool IsVariableSampleSizeControlChart()
		{
			bool issc = false;

			if (spcChartType == (int)SPCChartTypeEnumerator.XBarRBarChart || spcChartType == (int)SPCChartTypeEnumerator.XBarRChart ||
				spcChartType == (int)SPCChartTypeEnumerator.XBarSChart || spcChartType == (int)SPCChartTypeEnumerator.XBarSBarChart ||
				spcChartType == (int)SPCChartTypeEnumerator.PChart || spcChartType == (int)SPCChartTypeEnumerator.UChart)
			{
				issc = true;
			}

			return issc;
		}

		/// <summary>
		/// Computes overall limits, then for each limit either rebuilds a per-record limit history
		/// from each subgroup's size or, in fixed mode, fills the history with the constant value;
		/// records outside a limit are flagged in primaryControlLimitAlarms.
		/// </summary>
		public void AutoCalculatePrimaryControlLimits()
		{
			if (chartData != null)
			{
				double target = 0;
				// Both arrays are sized by the specs-limit index constant, so the no-specs index
				// read by AssignLimitValue must lie below it.
				double[] lcl = new double[(int)spcControlLimitTypeConstants.spcSpecsLimitIndex];
				double[] ucl = new double[(int)spcControlLimitTypeConstants.spcSpecsLimitIndex];

				double gridMean = 1.0;
				double gridStdDev = 1.0;

				// The first call sizes the limits by the first subgroup's sample count, with the
				// final flag set to true; the per-record pass passes false.
				if (IsVariableSampleSizeControlChart())
					chartData.GetPrimaryControlLimits_VSS(primaryChart.chartValueIndex, secondaryChart.chartValueIndex, defaultControlLimitSigma, ref target, ref gridMean, ref gridStdDev, lcl, ucl,
					 chartData.numberSamplesPerSubgroup[0], true);
				else
					chartData.GetPrimaryControlLimits(primaryChart.chartValueIndex, secondaryChart.chartValueIndex,  defaultControlLimitSigma, ref target, lcl, ucl);

				SPCControlPlotObjectData pPlotObjData;

				for (int i = 0; i < primaryChart.ControlLimitData.Count; i++)
				{
					pPlotObjData = primaryChart.GetControlLimitData(i);

					// Each limit first gets the overall value, which later per-record passes
					// overwrite.
					AssignLimitValue(pPlotObjData, target, lcl, ucl);

					if (IsVariableSampleSizeControlChart())
					{
						// The history is cleared and then grows by one entry per record, so entry
						// r matches record r.
						pPlotObjData.Reset();

						// The alarm array is reset to Inactive once per pass, on the first limit,
						// so later limits add to the same array.
						if (i == 0)
							chartData.primaryControlLimitAlarms.InitializeArray((int)ControlLimitTypeEnumerator.Inactive);

						for (int r = 0; r < chartData.CurrentNumberRecords; r++)
						{
							// UpdateIndex and the subgroup size tell the calculation which record,
							// and which sample count, to use.
							chartData.UpdateIndex = r;
							chartData.sampleSubgroupSize_VSS = chartData.numberSamplesPerSubgroup[r];

							chartData.GetPrimaryControlLimits_VSS(primaryChart.chartValueIndex, secondaryChart.chartValueIndex, defaultControlLimitSigma, ref target, ref gridMean, ref gridStdDev, lcl, ucl,
							 chartData.sampleSubgroupSize_VSS, false);

							AssignLimitValue(pPlotObjData, target, lcl, ucl);

							SPCControlLimitRecord cRecord = pPlotObjData.ControlLimitRecord;

							cRecord.AddControlLimitHistoryValue(cRecord.ControlLimitValue);

							if (cRecord.controlLimitType > (int)ControlLimitTypeEnumerator.Inactive)
							{
								if (r < chartData.CurrentNumberRecords)
								{
									double mVal = chartData.GetCalculatedValue(primaryChart.chartValueIndex, r);
									bool isAlarm = cRecord.CheckAlarm(mVal);


									if (isAlarm)
									{
										// For LCL alarms the lowest violated limit wins, in any
										// order: if limits at 5 and 3 both trip, the one at 3 is
										// stored for that record.
										if (cRecord.ControlLimitType == (int)SPCControlLimitPositions.LCLPosition)
										{
											if ((chartData.GetControlLimitValue(cRecord.spcControlLimitIndex) <
											   chartData.GetControlLimitValue(chartData.primaryControlLimitAlarms[r])) ||
											   chartData.primaryControlLimitAlarms[r] == (int)ControlLimitTypeEnumerator.Inactive)
												chartData.primaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;
										}
										else if (cRecord.ControlLimitType == (int)SPCControlLimitPositions.UCLPosition)
										{
											// For UCL alarms the highest violated limit is kept in
											// the same way.
											if ((chartData.GetControlLimitValue(cRecord.spcControlLimitIndex) >
											   chartData.GetControlLimitValue(chartData.primaryControlLimitAlarms[r])) ||
											   chartData.primaryControlLimitAlarms[r] == (int)ControlLimitTypeEnumerator.Inactive)
												chartData.primaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;
										}

										// When enabled, every alarm is also written into the
										// record's notes with its time stamp.
										if (chartData.autoLogAlarmsAsNotes)
										{
											chartData.AddAlarmToNotes(r, chartData.GetTimeValue(r), cRecord);
										}
									}
								}
							}
						}
					}
					else if (pPlotObjData.limitMode == (int)SPCControlLimitMode.FixedMode)
					{
						// Fixed mode fills every history slot with the current limit value and
						// then checks each record against it.
						SPCControlLimitRecord cRecord = pPlotObjData.ControlLimitRecord;

						if (i == 0)
							chartData.primaryControlLimitAlarms.InitializeArray((int)ControlLimitTypeEnumerator.Inactive);


						// Limits owned by the secondary chart are skipped here, after the alarm
						// array has been reset.
						if (cRecord.spcChartObject.chartPosition == (int)SPCChartPositionsCodes.SecondaryChartPosition)
							continue;

						// The loop runs over the whole history length, which may exceed the record
						// count; alarm checks happen only for records that exist.
						for (int r = 0; r < cRecord.ControlLimitValues.Length; r++)
						{
							cRecord.SetControlLimitHistoryValue(r, cRecord.ControlLimitValue);

							if (cRecord.controlLimitType > (int)ControlLimitTypeEnumerator.Inactive)
							{
								//if XIND, only evaluate alarms on index 1 and greater
								//XBar chart will re-evaluate index 0
								if ((spcChartType != (int)SPCChartTypeEnumerator.IndividualChart) ||
									((spcChartType == (int)SPCChartTypeEnumerator.IndividualChart) && r > 0))
									if (r < chartData.CurrentNumberRecords)
									{
										double mVal = chartData.GetCalculatedValue(primaryChart.chartValueIndex, r);
										// The index overload of CheckAlarm is used for fixed
										// limits, while the variable-size path uses the overload
										// without an index.
										bool isAlarm = cRecord.CheckAlarm(mVal, r);

										if (isAlarm)
										{
											if (cRecord.ControlLimitType == (int)SPCControlLimitPositions.LCLPosition)
											{
												if ((chartData.GetControlLimitValue(cRecord.spcControlLimitIndex) <
												   chartData.GetControlLimitValue(chartData.primaryControlLimitAlarms[r])) ||
												   chartData.primaryControlLimitAlarms[r] == (int)ControlLimitTypeEnumerator.Inactive)
													chartData.primaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;
											}
											else if (cRecord.ControlLimitType == (int)SPCControlLimitPositions.UCLPosition)
											{
												if ((chartData.GetControlLimitValue(cRecord.spcControlLimitIndex) >
												   chartData.GetControlLimitValue(chartData.primaryControlLimitAlarms[r])) ||
												   chartData.primaryControlLimitAlarms[r] == (int)ControlLimitTypeEnumerator.Inactive)
													chartData.primaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;
											}

											if (chartData.autoLogAlarmsAsNotes)
											{
												chartData.AddAlarmToNotes(r, chartData.GetTimeValue(r), cRecord);
											}
										}
									}
							}
						}
					}
				}
			}
		}

		#region chart y range calculation
		/// <summary>
		/// Rebuilds the chart's datasets, adds synthetic ranges for the LCL, UCL and trend limits,
		/// and autoscales Y over all of them. Custom std bounds and then explicit Y bounds override
		/// the result.
		/// </summary>
		public void AutoScaleChartYRange(SPCChartObjects chartobjects)
		{
			if (chartData != null)
			{
				double grMin = 0;
				double grMax = 0;

				//array autoscalevalues will be used to calculate all dataset objects for y rangecalcs
				InitializeChartDataset(chartobjects);

				PhysicalCoordinates p;
				// A temporary transform is scaled only to find the X range of the process data;
				// that range gives the X endpoints of the synthetic datasets.
				if (xScaleMode == (int)ChartModeSelect.LinearMode)
				{
					p = new CartesianCoordinates();
					p.AutoScale(chartobjects.processVariableData.plotSimpleDataset, (int)AutoScaleRangeMode.X2SCALERANGE, (int)RoundModeEnum.POINTSMODE);
				}
				else
				{
					p = new TimeCoordinates();
					p.AutoScale(chartobjects.processVariableData.plotTimeSimpleDataset, (int)AutoScaleRangeMode.X2SCALERANGE, (int)RoundModeEnum.POINTSMODE);
				}
				double[] scales = { p.ScaleStartX, p.ScaleStopX };

				// An enabled limit whose value is not Double.MaxValue adds its history's minimum
				// and maximum, so a varying limit stays inside the Y range.
				SPCControlPlotObjectData pobjdata = chartobjects.GetControlLimitData((int)chartsideconstants.LCLINDEX);

				if (pobjdata != null)
				{
					if (pobjdata.Enable && (pobjdata.LimitValue != Double.MaxValue))
					{
						double[] yvals = pobjdata.ControlLimitRecord.ControlLimitValues;
						double minc = ChartSupport.GetMinimum(yvals);
						double maxc = ChartSupport.GetMaximum(yvals);

						// For example a history of 4.8, 5.1 and 5.0 adds the points (xstart, 4.8)
						// and (xstop, 5.1).
						double[] newy = { minc, maxc };
						SimpleDataset newsd = new SimpleDataset("lcl", scales, newy);
						chartobjects.autoScaleArrayList.Add(newsd);
					}
				}

				pobjdata = chartobjects.GetControlLimitData((int)chartsideconstants.UCLINDEX);

				if (pobjdata != null)
				{
					if (pobjdata.Enable && (pobjdata.LimitValue != Double.MaxValue))
					{
						double[] yvals = pobjdata.ControlLimitRecord.ControlLimitValues;
						double minc = ChartSupport.GetMinimum(yvals);
						double maxc = ChartSupport.GetMaximum(yvals);

						double[] newy = { minc, maxc };
						SimpleDataset newsd = new SimpleDataset("ucl", scales, newy);
						chartobjects.autoScaleArrayList.Add(newsd);
					}
				}

				//this should be after the rest..to let the user overwrite the statistical value
				foreach (SPCTrendLimit plo in chartobjects.TrendLimitData)
				{
					// Each trend limit adds its low and high values, and these are added after the
					// statistical limits.
					double[] newy = { plo.TrendLowValue, plo.TrendHiValue };
					SimpleDataset newsd = new SimpleDataset("cl", scales, newy);
					chartobjects.autoScaleArrayList.Add(newsd);
				}

				SimpleDataset[] sd = new SimpleDataset[chartobjects.autoScaleArrayList.Count];

				for (int i = 0; i < chartobjects.autoScaleArrayList.Count; i++)
					sd[i] = (SimpleDataset)chartobjects.autoScaleArrayList[i];

				p = new CartesianCoordinates();
				// The combined datasets are autoscaled with NEARMODE rounding on a fresh Cartesian
				// transform.
				p.AutoScale(sd, (int)AutoScaleRangeMode.X2SCALERANGE, (int)RoundModeEnum.NEARMODE);

				chartobjects.minY = p.ScaleMinY;
				chartobjects.maxY = p.ScaleMaxY;

				#region custom std
				// Overrides apply only when the object is a boxed double, and YHigh and YLow are
				// applied after StdHigh and StdLow, so for example StdHigh 10 with YHigh 12 gives
				// a maximum of 12.
				if (chartobjects.StdHigh is double)
				{
					chartobjects.maxY = (double)chartobjects.StdHigh;
				}
				if (chartobjects.StdLow is double)
				{
					chartobjects.minY = (double)chartobjects.StdLow;
				}
				#endregion

				#region y high/low
				if (chartobjects.YHigh is double)
				{
					chartobjects.maxY = (double)chartobjects.YHigh;
				}
				if (chartobjects.YLow is double)
				{
					chartobjects.minY = (double)chartobjects.YLow;
				}
				#endregion

			}
		}

		/// <summary>
		/// Wrapper that autoscales the primary chart when chartData exists.
		/// </summary>
		public void AutoScalePrimaryChartYRange()
		{
			if (chartData != null)
				AutoScaleChartYRange(primaryChart);

		}

		/// <summary>
		/// Fills the chart's time datasets for the process variables, the measurements and each
		/// control limit history, and collects the datasets used for Y scaling in
		/// autoScaleArrayList.
		/// </summary>
		private void InitializeChartTimeDataset(SPCChartObjects chartobjects)
		{
			if (chartData != null)
			{
				int n = chartData.CurrentNumberRecords;
				double[] yarray = new double[n];
				ChartCalendar[] tarray = new ChartCalendar[n];
				chartobjects.autoScaleArrayList.Clear();

				#region primary chart
				for (int i = 0; i < n; i++)
				{
					// An OutOfMemoryException sets the flag, forces a collection and stores
					// Double.MaxValue for that point; any other exception leaves y at 0 and the
					// time unset.
					try
					{
						tarray[i] = chartData.GetTimeValue(i);

						if (chartobjects.chartValueSource == (int)CalValTypeSelect.CALCULATEDVALUE)
							yarray[i] = chartData.GetCalculatedValue(chartobjects.chartValueIndex, i);
						else
							yarray[i] = chartData.GetSampledValue(chartobjects.chartValueIndex, i);

					}
					catch(Exception mex)
					{
						if (mex is OutOfMemoryException)
						{
							giveOOMMsg = true;												
							GC.Collect();
							yarray[i] = Double.MaxValue;
						}
					}
				}

				// InitDataset is called on the existing dataset object, so plot objects already
				// bound to it pick up the new values.
				chartobjects.processVariableData.plotTimeSimpleDataset.InitDataset("Averages", tarray, yarray);
				chartobjects.processVariableData.plotSimpleDataset = chartobjects.processVariableData.plotTimeSimpleDataset;

				chartobjects.autoScaleArrayList.Add(chartobjects.processVariableData.plotTimeSimpleDataset);

				// The second series reads value index plus one from the same source type.
				if (chartobjects.enableProcessVariableData2)
				{

					for (int i = 0; i < n; i++)
					{
						try
						{
							tarray[i] = chartData.GetTimeValue(i);

							if (chartobjects.chartValueSource == (int)CalValTypeSelect.CALCULATEDVALUE)
								yarray[i] = chartData.GetCalculatedValue(chartobjects.chartValueIndex + 1, i);
							else
								yarray[i] = chartData.GetSampledValue(chartobjects.chartValueIndex + 1, i);
						}
                        catch (Exception mex)
                        {
                            if (mex is OutOfMemoryException)
                            {
                                giveOOMMsg = true; 
                                GC.Collect();
                                yarray[i] = Double.MaxValue;
                            }
                        }
					}

					chartobjects.processVariableData2.plotTimeSimpleDataset.InitDataset("Averages", tarray, yarray);
					chartobjects.processVariableData2.plotSimpleDataset = chartobjects.processVariableData2.plotTimeSimpleDataset;

					chartobjects.autoScaleArrayList.Add(chartobjects.processVariableData2.plotTimeSimpleDataset);
				}


				#endregion

				// Measurement mode clears the list so the process-variable datasets no longer
				// affect the scale; samples equal to Double.MaxValue or not valid are left out, so
				// each measurement dataset can be shorter than the record count.
				if (chartobjects.plotMeasurementValues)
				{
					chartobjects.autoScaleArrayList.Clear();
					for (int mi = 0; mi < chartobjects.SampledDataData.Count; mi++)
					{
						SPCSampledValueRecord sValue = (SPCSampledValueRecord)chartData.sampledValues[mi];
						int maxn = Math.Min(n, sValue.SampledValues.Length);
						DoubleArray tempY = new DoubleArray();
						TimeArray tempT = new TimeArray();

						for (int i = 0; i < n; i++)
						{
							try
							{
								if (chartData.GetSampledValue(mi, i) != Double.MaxValue)
								{
									if (chartData.IsSampledValueValid(mi, i))
									{
										tempT.Add(chartData.GetTimeValue(i));
										tempY.Add(chartData.GetSampledValue(mi, i));
									}
								}
							}
							catch(Exception mex)
							{
								if (mex is OutOfMemoryException)
								{
									giveOOMMsg = true; 									
									GC.Collect();

									// If memory runs out after a time was added but before its
									// value, a Double.MaxValue pad keeps both arrays the same
									// length.
									if (tempY.Length != tempT.Length)
									{
										tempY.Add(Double.MaxValue);
									}								
								}
							}
						}

						tarray = tempT.GetElements();
						yarray = tempY.GetElements();

						SPCControlPlotObjectData measObj = chartobjects.GetSampledDataData(mi);
						TimeSimpleDataset mTDataset = new TimeSimpleDataset("Measurements", tarray, yarray);
						measObj.plotTimeSimpleDataset = mTDataset;
						measObj.plotSimpleDataset = measObj.plotTimeSimpleDataset;
						chartobjects.autoScaleArrayList.Add(mTDataset);
					}
				}

				// Fresh arrays keep the limit datasets from sharing storage with the measurement
				// data.
				yarray = new double[n];
				tarray = new ChartCalendar[n];

				#region control limits
				for (int i = 0; i < chartobjects.ControlLimitData.Count; i++)
				{
					SPCControlPlotObjectData pobjdata = chartobjects.GetControlLimitData(i);

					// In time mode, limits in None mode get no dataset; only enabled ones have a say in the scale.
					if (pobjdata.limitMode != (int)SPCControlLimitMode.NoneMode)
					{
						// One limit point per record; for example three records with history 5, 5
						// and 6 give a stepped limit at those record times.
						double[] yvals = new double[n];

						for (int ii = 0; ii < n; ii++)
						{
							try
							{
								tarray[ii] = chartData.GetTimeValue(ii);
								yvals[ii] = pobjdata.ControlLimitRecord.GetControlLimitHistoryValue(ii);
							}
							catch
							{
								giveOOMMsg = true;								
								GC.Collect();
								yvals[ii] = Double.MaxValue;
							}
						}
						pobjdata.plotTimeSimpleDataset = new TimeSimpleDataset("Limit", tarray, yvals);
						pobjdata.plotSimpleDataset = pobjdata.plotTimeSimpleDataset;
						if (pobjdata.Enable)
							chartobjects.autoScaleArrayList.Add(pobjdata.plotTimeSimpleDataset);
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Same as the time version, but X is each record's batch number; DPU group datasets are
		/// added first, and every limit gets a dataset whatever its mode.
		/// </summary>
		private void InitializeChartSimpleDataset(SPCChartObjects chartobjects)
		{
			if (chartData != null)
			{
				int n = chartData.CurrentNumberRecords;
				double[] yarray = new double[n];
				double[] xarray = new double[n];
				chartobjects.autoScaleArrayList.Clear();

				// Group datasets join the scale list, but measurement mode clears the list again
				// below.
				if (chartobjects.DoingMultiLineDPU)
				{
					for (int i = 0; i < chartobjects.GroupData.GetNumberGroups(); i++)
					{
						chartobjects.autoScaleArrayList.Add(chartobjects.GroupData.GetSimpleDataset(i.ToString(), i));
					}
				}

				#region primary chart
				for (int i = 0; i < n; i++)
				{
					try
					{
						xarray[i] = chartData.GetBatchNumberValue(i);

						if (chartobjects.chartValueSource == (int)CalValTypeSelect.CALCULATEDVALUE)
							yarray[i] = chartData.GetCalculatedValue(chartobjects.chartValueIndex, i);
						else
							yarray[i] = chartData.GetSampledValue(chartobjects.chartValueIndex, i);
					}
					catch( Exception mex)
					{
						if (mex is OutOfMemoryException)
						{
							giveOOMMsg = true; 							
							GC.Collect();
							yarray[i] = Double.MaxValue;
						}
					}
				}
				chartobjects.processVariableData.plotSimpleDataset.InitDataset("Averages", xarray, yarray);
				chartobjects.autoScaleArrayList.Add(chartobjects.processVariableData.plotSimpleDataset);

				if (chartobjects.enableProcessVariableData2)
				{
					for (int i = 0; i < n; i++)
					{
						try
						{
							xarray[i] = chartData.GetBatchNumberValue(i);

							if (chartobjects.chartValueSource == (int)CalValTypeSelect.CALCULATEDVALUE)
								yarray[i] = chartData.GetCalculatedValue(chartobjects.chartValueIndex + 1, i);
							else
								yarray[i] = chartData.GetSampledValue(chartobjects.chartValueIndex + 1, i);
						}
						catch (Exception mex)
						{
							if (mex is OutOfMemoryException)
							{
								giveOOMMsg = true; 								
								GC.Collect();
								yarray[i] = Double.MaxValue;
							}
						}
					}
					chartobjects.processVariableData2.plotSimpleDataset.InitDataset("Averages", xarray, yarray);
					chartobjects.autoScaleArrayList.Add(chartobjects.processVariableData2.plotSimpleDataset);

				}
				#endregion

				// As in time mode, measurement datasets replace the earlier entries in the scale
				// list.
				if (chartobjects.plotMeasurementValues)
				{
					chartobjects.autoScaleArrayList.Clear();
					for (int i = 0; i < chartobjects.SampledDataData.Count; i++)
					{
						SPCSampledValueRecord sValue = (SPCSampledValueRecord)chartData.sampledValues[i];
						int maxn = Math.Min(n, sValue.SampledValues.Length);
						DoubleArray tempY = new DoubleArray();
						DoubleArray tempX = new DoubleArray();

						for (int ii = 0; ii < n; ii++)
						{
							try
							{
								if (chartData.GetSampledValue(i, ii) != Double.MaxValue)
								{
									if (chartData.IsSampledValueValid(i, ii))
									{
										tempX.Add(chartData.GetBatchNumberValue(ii));
										tempY.Add(chartData.GetSampledValue(i, ii));
									}
								}
							}
							catch ( Exception mex)
							{
								if (mex is OutOfMemoryException)
								{
									giveOOMMsg = true; 									
									GC.Collect();

									if (tempY.Length != tempX.Length)
									{
										tempY.Add(Double.MaxValue);
									}
								}
							}
						}

						xarray = tempX.GetElements();
						yarray = tempY.GetElements();
						SPCControlPlotObjectData measObj = chartobjects.GetSampledDataData(i);
						SimpleDataset mTDataset = new SimpleDataset("Measurements", xarray, yarray);
						measObj.plotSimpleDataset = mTDataset;

						chartobjects.autoScaleArrayList.Add(mTDataset);
					}
				}

				yarray = new double[n];
				xarray = new double[n];

				#region control limits
				// Here limits in None mode also get a dataset; only enabled limits join the scale.
				for (int i = 0; i < chartobjects.ControlLimitData.Count; i++)
				{
					SPCControlPlotObjectData pobjdata = chartobjects.GetControlLimitData(i);
					double[] yvals = new double[n];

					for (int ii = 0; ii < n; ii++)
					{
						try
						{
							xarray[ii] = chartData.GetBatchNumberValue(ii);
							yvals[ii] = pobjdata.ControlLimitRecord.GetControlLimitHistoryValue(ii);
						}
						catch
						{
							giveOOMMsg = true;							
							GC.Collect();
							yvals[ii] = Double.MaxValue;
						}
					}

					pobjdata.plotSimpleDataset = new SimpleDataset("UCL Data", xarray, yvals);

					if (pobjdata.Enable)
						chartobjects.autoScaleArrayList.Add(pobjdata.plotSimpleDataset);
				}
				#endregion
			}
		}

		/// <summary>
		/// LinearMode uses batch-number datasets, and any other mode uses time datasets.
		/// </summary>
		private void InitializeChartDataset(SPCChartObjects chartobjects)
		{
			if (chartData != null)
			{
				if (xScaleMode == (int)ChartModeSelect.LinearMode)
					InitializeChartSimpleDataset(chartobjects);
				else
					InitializeChartTimeDataset(chartobjects);
			}
		}

		#endregion

		#endregion

		#region chart script
		/// <summary>
		/// True only in LinearMode with category or time-value string labels.
		/// </summary>
		private bool IsXAxisStringMode()
		{
			bool isstr = false;
			if ((xScaleMode == (int)ChartModeSelect.LinearMode) && ((xAxisStringLabelMode == (int)XAxisStringLabelsEnum.CategoryStringLabels) ||
				(xAxisStringLabelMode == (int)XAxisStringLabelsEnum.TimeValueStringLabels)))
				isstr = true;

			return isstr;
		}


		/// <summary>
		/// Without a scroll bar the window covers the newest records; with one, the window set by
		/// RescaleGraphsToScrollbar is left alone.
		/// </summary>
		private void InitializeStartTimeIndexes(SPCChartObjects chartobjects)
		{
			if (!enableScrollBar)	//GenericMode
			{
				// Time mode without a scroll bar shows the newest records, with an exclusive stop.
				// For example, 50 records at 20 per chart give start 30 and stop min(50, 50) = 50.
				chartData.datatableStartIndex = Math.Max(0, chartData.CurrentNumberRecords - chartData.numRecordsPerChart);
				chartData.datatableStopIndex = Math.Min(chartData.CurrentNumberRecords, chartData.datatableStartIndex + chartData.numRecordsPerChart);
				// The start time is the first record's time; InitializeTimeChart moves it forward
				// by the number of records that are not shown.
				chartData.chartStartTime = chartData.GetTimeValue(0);
			}
		}

		/// <summary>
		/// Sets the time transform's X range to exactly NumRecordsPerChart increments that end at
		/// the newest point when there is no scroll bar, then applies the autoscaled Y range.
		/// </summary>
		private void InitializeTimeChart(SPCChartObjects chartobjects)
		{
			if (chartData != null)
			{
				int n = chartData.CurrentNumberRecords;

				TimeCoordinates p = chartobjects.pTimeTransform1;
				chartobjects.pPhysTransform1 = p;

				//define physical range of the data and data points to be displayed by physical coordinates
				InitializeStartTimeIndexes(chartobjects);

				// The autoscaled X range is replaced below by explicit start and stop times.
				p.AutoScale(chartobjects.processVariableData.plotTimeSimpleDataset, (int)AutoScaleRangeMode.X2SCALERANGE, (int)RoundModeEnum.POINTSMODE);

				// A clone is used so the stored chartStartTime is not moved.
				ChartCalendar xst = (ChartCalendar)chartData.chartStartTime.Clone();
				if (!enableScrollBar)	//GenericMode
				{
					if (chartobjects.processVariableData.plotTimeSimpleDataset.NumberDatapoints > chartData.NumRecordsPerChart)
					{
						if (chartData.timeIncrementMinutes >= 1)
						{
							int mins = (int)chartData.timeIncrementMinutes;
							// The start moves by one increment per surplus point. For example, a
							// 5 minute increment with 50 points and 20 per chart moves the start
							// by 5 * 30 = 150 minutes.
							xst.Add(ChartCalendar.BC_MINUTE, mins * (chartobjects.processVariableData.plotTimeSimpleDataset.NumberDatapoints - chartData.NumRecordsPerChart));
						}
						else
						{
							// Sub-minute increments are converted to whole seconds with a minimum
							// of 1; for example 0.25 minutes gives 15 seconds.
							int secs = (int)(SECONDS_PER_MINUTE * chartData.timeIncrementMinutes);
							if (secs < 1)
							{
								secs = 1;
							}
							xst.Add(ChartCalendar.BC_SECOND, secs * (chartobjects.processVariableData.plotTimeSimpleDataset.NumberDatapoints - chartData.NumRecordsPerChart));
						}
					}
				}

				// The stop is the start plus NumRecordsPerChart - 1 increments; for example 5
				// minutes and 20 per chart end 95 minutes after the start.
				ChartCalendar xsp = (ChartCalendar)xst.Clone();

				if (chartData.timeIncrementMinutes >= 1)
				{
					int mins = (int)chartData.timeIncrementMinutes;
					xsp.Add(ChartCalendar.BC_MINUTE, mins * (chartData.numRecordsPerChart - 1));
				}
				else
				{
					int secs = (int)(SECONDS_PER_MINUTE * chartData.timeIncrementMinutes);
					if (secs < 1)
					{
						secs = 1;
					}
					xsp.Add(ChartCalendar.BC_SECOND, secs * (chartData.numRecordsPerChart - 1));
				}

				p.SetTimeScaleStart(xst);
				p.SetTimeScaleStop(xsp);

				AutoScaleChartYRange(chartobjects);
				p.SetScaleStartY(chartobjects.minY);
				p.SetScaleStopY(chartobjects.maxY);

				p.SetScaleStartY(chartobjects.pTimeTransform1.ScaleMinY);
				p.SetScaleStopY(chartobjects.pTimeTransform1.ScaleMaxY);
			}
		}

		/// <summary>
		/// Sets the value formats for the data tool tip, registers it on the target view when
		/// enabled, and always pushes the enable state.
		/// </summary>
		private void InitializeDataToolTips(SPCChartObjects chartobjects, ChartView chartvu)
		{
			if (chartData != null)
			{
				if (enableDataToolTip)
				{
					if (primaryChart.yAxisLab != null)
					{
						// Y values get two more decimals than the primary Y axis labels.
						int yDec = primaryChart.yAxisLab.AxisLabelsDecimalPos + 2;
						NumericLabel yVTemp = (NumericLabel)chartobjects.datatooltip.YValueTemplate;
						yVTemp.DecimalPos = yDec;
					}

					if (xScaleMode == (int)ChartModeSelect.LinearMode)
					{
						chartobjects.XValueTemplate.DecimalPos = 0;
						chartobjects.datatooltip.SetXValueTemplate(chartobjects.XValueTemplate);
					}
					else
					{
						chartobjects.datatooltip.SetXValueTemplate(chartobjects.xTimeValueTemplate);
					}

					chartobjects.datatooltip.SetChartObjComponent(this);
					chartvu.AddMouseListener(chartobjects.datatooltip);
				}

				chartobjects.datatooltip.SetEnable(enableDataToolTip);
			}
		}

		/// <summary>
		/// Same window rule as the time version; the batch start becomes the start index, for
		/// example 50 records at 20 per chart start at 30.
		/// </summary>
		private void InitializeStartBatchIndexes(SPCChartObjects chartobjects)
		{
			if (!enableScrollBar)	//GenericMode
			{
				chartData.datatableStartIndex = Math.Max(0, chartData.CurrentNumberRecords - chartData.numRecordsPerChart);
				chartData.datatableStopIndex = Math.Min(chartData.CurrentNumberRecords, chartData.datatableStartIndex + chartData.NumRecordsPerChart);
				chartobjects.batchStartValue = chartData.datatableStartIndex;
			}
		}

		/// <summary>
		/// Sets the Cartesian X range to the visible batch window and the Y range to the autoscaled
		/// limits.
		/// </summary>
		private void InitializeBatchChart(SPCChartObjects chartobjects)
		{
			if (chartData != null)
			{
				int n = chartData.CurrentNumberRecords;


				CartesianCoordinates p = chartobjects.pCartesianTransform1;
				chartobjects.pPhysTransform1 = p;

				//define physical range of the data and data points to be displayed by physical coordinates
				p.AutoScale(chartobjects.processVariableData.plotSimpleDataset, (int)AutoScaleRangeMode.X2SCALERANGE, (int)RoundModeEnum.POINTSMODE);

				// The batch start is first taken from the scroll-driven window; without a scroll
				// bar the next call replaces it.
				chartobjects.batchStartValue = chartData.datatableStartIndex;
				InitializeStartBatchIndexes(chartobjects);
				// Stop is start + increment x (per chart - 1); for example start 30, increment 1
				// and 20 per chart give 49.
				chartobjects.batchStopValue = chartobjects.batchStartValue + (chartobjects.batchIncrement * (chartData.numRecordsPerChart - 1));

				p.SetScaleStartX(chartobjects.batchStartValue);
				p.SetScaleStopX(chartobjects.batchStopValue);

				p.SetScaleStartY(chartobjects.minY);
				p.SetScaleStopY(chartobjects.maxY);
			}
		}

		/// <summary>
		/// Builds one chart into the view: scale the transform, lay out the bands, then add the
		/// background, axes, labels, titles, plots, limits, annotations and, for the primary chart,
		/// tool tips. Each step depends on the scale set before it.
		/// </summary>
		private void InitChartObjects(SPCChartObjects chartobjects, ChartView cv)
		{
            double bottomLabelAdjustment = bottomLabelMargin; 

			if (chartData != null)
            {
                ChartView chartVu = cv;
                int n = chartData.CurrentNumberRecords;
                if( xScaleMode == (int)ChartModeSelect.LinearMode )
                {
					InitializeBatchChart(chartobjects);
                }
                else
                {
					InitializeTimeChart(chartobjects);
                }

				// P charts, and bar plots on Individual/moving range charts, start the Y scale at
				// 0.
				if (SPCChartType == (int)SPCChartTypeEnumerator.PChart ||
					(SPCChartType == (int)SPCChartTypeEnumerator.XIndividual_Rm &&
					primaryChart.ProcessVariableData.SPCPlotObj.plotType == (int)GraphObjconstants.BARPLOT))
				{
					chartobjects.pPhysTransform1.ScaleStartY = 0;
				}

				//setup chart graphborder for either shrunk width or scrollbar active

				double topadj = graphTopTableOffset;

				if (groupAxisLabels.GetNumAxisLabelsStrings() > 0)
				{
					// The label height in pixels is divided by the preferred height to give a
					// fraction; for example 20 of 600 pixels adds about 0.033.
					double height = (double)groupAxisLabels.GetTextMaxSizeY(CreateGraphics(), (int)SPCChartTemplates.templateNumericTick);
					topadj += height / PreferredSize.Height;
				}

				if (ResetOnDraw)
				{
					// With the table ending at 0.3, a 0.02 offset and the defaults, the first band
					// starts at 0.32 with 0.675 left below it; two charts put the first stop at
					// 0.62 and the second band at 0.695 to 0.995.
					graphStartPosY1 = chartTable.CurrentRowPosition + topadj;
					double aa = graphBottomPos - graphStartPosY1;
					if (!secondaryChart.displayChart)
						graphStopPosY1 = graphStartPosY1 + aa - bottomLabelAdjustment;
					else
						graphStopPosY1 = graphStartPosY1 + aa / 2 - interGraphMargin / 2;

					graphStartPosY2 = graphStopPosY1 + interGraphMargin;
					graphStopPosY2 = graphBottomPos - bottomLabelAdjustment;

					// With three charts and the same numbers, the bands become 0.32 to 0.565, 0.64
					// to about 0.799, and about 0.836 to 0.995.
					if (tertiaryChart.displayChart)
					{
						graphStopPosY1 = graphStartPosY1 + aa / 2.5 - interGraphMargin / 3;
						graphStartPosY2 = graphStopPosY1 + interGraphMargin;
						graphStopPosY3 = graphBottomPos - bottomLabelAdjustment;

						graphStopPosY2 = graphStartPosY2 + (graphStopPosY3 - graphStartPosY2) / 2 - interGraphMargin / 4;
						graphStartPosY3 = graphStopPosY2 + interGraphMargin / 2;
					}
				}

				// Each chart takes the band that matches its position, and any other position code
				// takes the third band.
				if (chartobjects.chartPosition == (int)SPCChartPositionsCodes.SecondaryChartPosition)
					chartobjects.pPhysTransform1.SetGraphBorderDiagonal(graphStartPosX, graphStartPosY2, graphStopPosX, graphStopPosY2);
				else if (chartobjects.chartPosition == (int)SPCChartPositionsCodes.PrimaryChartPosition)
					chartobjects.pPhysTransform1.SetGraphBorderDiagonal(graphStartPosX, graphStartPosY1, graphStopPosX, graphStopPosY1);
				else
					chartobjects.pPhysTransform1.SetGraphBorderDiagonal(graphStartPosX, graphStartPosY3, graphStopPosX, graphStopPosY3);
				//add plot background
				chartVu.AddChartObject(chartobjects.plotBackground);

				//if 3d chart is parabola can be a strange colored line
				if (chartobjects.pPhysTransform1 is CartesianCoordinates && ((int)chartType == (int)ChartType.TYPE_3S ||
																			  (int)chartType == (int)ChartType.KURVE_3S))
				{
					((CartesianCoordinates)chartobjects.pPhysTransform1).ManualScale(chartobjects.pPhysTransform1.ScaleMinX, chartobjects.pPhysTransform1.ScaleMaxX,
																					 chartobjects.pPhysTransform1.ScaleMinY,
																					 1.0);
				}

				//*************************************************************************
				//  Add chart background image to chart 
				//*************************************************************************
				if (chartVu.ChartBackground != null)
				{
					// A view background image is drawn at Z order 11, sized from the graph border
					// height.
					Image bitmap = chartVu.ChartBackground;
					ChartImage chtBackground = new ChartImage(chartobjects.pPhysTransform1,
						bitmap, (double)0, (double)0, (int)PhysicalCoordinateSelect.DeviceTransform, (int)HorizontalAlignEnum.LeftJust);
					chtBackground.SetSizeMode((int)ImageObjectSizeEnumerator.ImageWidthBasedOnGraphBorderHeight);
					chtBackground.SetImageSize(new Dimension(1.0, 1.0));
					chtBackground.ZOrder = 11;
					chartVu.AddChartObject(chtBackground);
				}

				chartobjects.xAxis.InitAxis(chartobjects.pPhysTransform1, (int)ChartAxisCode.X_AXISCODE);
				chartobjects.xAxis.CalcAutoAxis();

				// The rules below run unless the mode removes vertical ticks and the tick space
				// exceeds 1; SPCTimeVariableControlChart keeps its automatic ticks.
				if (XAxisOverlapLabelMode != (int)OverlapLabelMode.HPTicksAdjustedVPTicksRemoved ||
					(chartobjects.XAxis is LinearAxis && ((LinearAxis)chartobjects.XAxis).AxisTickSpace <= 1.0))
				{
					if (XAxisOverlapLabelMode == (int)OverlapLabelMode.NoTicksRemoved && !(this is SPCTimeVariableControlChart))
					{
						 chartobjects.xLinearAxis.AxisTickSpace = 1.0;
						 chartobjects.xAxis.AxisMinorTicksPerMajor = 1;
					}
					if ((XAxisOverlapLabelMode == (int)OverlapLabelMode.HPTicksAdjustedVPNotAdjusted ||
						 XAxisOverlapLabelMode == (int)OverlapLabelMode.HPAndVPTicksAdjusted) && !(this is SPCTimeVariableControlChart))
					{
						// For example an axis maximum of 300 gives major ticks every 1 with 5
						// minor per major, and 1500 gives every 5.
						if (chartobjects.xAxis.AxisMax <= 202)
						{
							chartobjects.xLinearAxis.AxisTickSpace = 1.0;
							chartobjects.xAxis.AxisMinorTicksPerMajor = 1;
						}
						else if (chartobjects.xAxis.AxisMax <= 502)
						{
							chartobjects.xLinearAxis.AxisTickSpace = 1.0;
							chartobjects.xAxis.AxisMinorTicksPerMajor = 5;
						}
						else if (chartobjects.xAxis.AxisMax <= 1002)
						{
							chartobjects.xLinearAxis.AxisTickSpace = 2.0;
							chartobjects.xAxis.AxisMinorTicksPerMajor = 5;
						}
						else if (chartobjects.xAxis.AxisMax <= 2002)
						{
							chartobjects.xLinearAxis.AxisTickSpace = 5.0;
							chartobjects.xAxis.AxisMinorTicksPerMajor = 5;
						}
						else if (chartobjects.xAxis.AxisMax <= 5002)
						{
							chartobjects.xLinearAxis.AxisTickSpace = 10.0;
							chartobjects.xAxis.AxisMinorTicksPerMajor = 5;
						}
						else
						{
							chartobjects.xLinearAxis.AxisTickSpace = 20.0;
							chartobjects.xAxis.AxisMinorTicksPerMajor = 5;
						}
					}
				}

				chartVu.AddChartObject(chartobjects.xAxis);

				chartobjects.yAxis1.InitAxis(chartobjects.pPhysTransform1, (int)ChartAxisCode.Y_AXISCODE);
				chartobjects.yAxis1.CalcAutoAxis();

				//negative yvals + log scale crashes....not too common use case, but this is better than what we had
				if (chartobjects.yAxis1 is LogAxis && chartobjects.yAxis1.axisMin == chartobjects.yAxis1.axisMax)
				{
					// Max is lowered below min so the log axis does not have zero span; for
					// example 10 and 10 become 10 and 9.
					chartobjects.yAxis1.axisMax -= 1;
				}

				chartVu.AddChartObject(chartobjects.yAxis1);

				// The right-hand Y axis sits at the scale's X stop with outward ticks; its major
				// tick length also nudges the limit labels.
				chartobjects.yAxis2.InitAxis(chartobjects.pPhysTransform1, (int)ChartAxisCode.Y_AXISCODE);
				chartobjects.yAxis2.CalcAutoAxis();
				chartobjects.yAxis2.AxisIntercept = chartobjects.pPhysTransform1.GetScaleStopX();
				chartobjects.yAxis2.AxisTickDir = (int)TickMarkDirections.OutDir;
				chartVu.AddChartObject(chartobjects.yAxis2);

				if (IsXAxisStringMode())
				{
					// Font, color, direction and enable state are copied from the current X label
					// object before the string label object replaces it.
					chartobjects.xStringAxisLab.SetTextFont(chartobjects.XAxisLab.TextFont);

					chartobjects.xStringAxisLab.ChartObjAttributes.PrimaryColor = chartobjects.XAxisLab.ChartObjAttributes.PrimaryColor;
					chartobjects.xStringAxisLab.AxisLabelsDir = chartobjects.XAxisLab.AxisLabelsDir;
					chartobjects.xStringAxisLab.ChartObjEnable = chartobjects.XAxisLab.ChartObjEnable;
					chartobjects.xAxisLab = chartobjects.xStringAxisLab;
				}

				chartobjects.xAxisLab.SetBaseAxis(chartobjects.xAxis);
				chartobjects.xAxisLab.CalcAutoAxisLabels();

				// The custom format applies only in time mode and only when it is not empty.
				if (xScaleMode == (int)ChartModeSelect.TimeMode)
				{
					if (xAxisCustomDateTimeFormatString.Length > 0)
						((TimeAxisLabels)chartobjects.xTimeAxisLab).CustomTimeFormatString = xAxisCustomDateTimeFormatString;
				}

				if (IsXAxisStringMode())
				{
					// The label count comes from axisUserDefinedStrings in all modes; the fallback
					// labels are indices, so a count of 3 gives 0, 1 and 2.
					int tot = chartData.axisUserDefinedStrings.Length;
					String[] strLabels = new String[tot];

					if (xAxisStringLabelMode == (int)XAxisStringLabelsEnum.CategoryStringLabels)
					{
						for (int i = 0; i < tot; i++)
							strLabels[i] = chartData.axisUserDefinedStrings[i];
					}
					else if (xAxisStringLabelMode == (int)XAxisStringLabelsEnum.TimeValueStringLabels)
					{
						// Each timestamp is formatted through a clone of the table's time
						// template, so the table's own template is not changed.
						TimeLabel template = (TimeLabel)chartTable.timeItemTemplate.Clone();

						for (int i = 0; i < tot; i++)
						{
							ChartCalendar cal = chartData.timeStampValues[i];
                            template.TimeValue = cal;
							if (xAxisCustomDateTimeFormatString.Length > 0)
								template.SetCustomTimeFormatString(xAxisCustomDateTimeFormatString);
							strLabels[i] = template.GetTextString();
                        }
					}
					else
					{
						for (int i = 0; i < tot; i++)
							strLabels[i] = i.ToString();
					}

					((SPCStringAxisLabels)chartobjects.xStringAxisLab).SetAxisLabelsStrings(strLabels, strLabels.Length);

					chartobjects.xAxisLab.SetTextRotation(xAxisLabelRotation);
					chartobjects.xAxisLab.SetOverlapLabelMode(xAxisOverlapLabelMode);
					// Ticks start at the scale minimum so each string lines up with its point.
					chartobjects.xAxis.SetAxisTickOrigin(chartobjects.pPhysTransform1.ScaleMinX);
				}

				chartVu.AddChartObject(chartobjects.xAxisLab);

				chartobjects.yAxisLab.SetBaseAxis(chartobjects.yAxis1);
				chartobjects.yAxisLab.CalcAutoAxisLabels();
				chartVu.AddChartObject(chartobjects.yAxisLab);

				String ystr = chartData.GetYAxisTitle(chartobjects.chartValueSource, chartobjects.chartValueIndex);

				if (chartobjects.enableProcessVariableData2)
					ystr = chartData.GetYAxisTitle(chartobjects.chartValueSource, chartobjects.chartValueIndex + 1) + "  |  " + ystr;
				
				chartobjects.yAxisTitle.SetTitleAxis(chartobjects.yAxis1);
				chartVu.AddChartObject(chartobjects.yAxisTitle);

				chartobjects.xAxisTitle.SetTitleAxis(chartobjects.xAxis);
				chartVu.AddChartObject(chartobjects.xAxisTitle);

				chartobjects.xGrid.InitGrid(chartobjects.xAxis, chartobjects.yAxis1, (int)ChartAxisCode.X_AXISCODE, (int)0);
				chartVu.AddChartObject(chartobjects.xGrid);

				chartobjects.yGrid.InitGrid(chartobjects.xAxis, chartobjects.yAxis1, (int)ChartAxisCode.Y_AXISCODE, (int)0);
				chartVu.AddChartObject(chartobjects.yGrid);

				#region titles
				// Titles go on the primary chart, or on the secondary chart when the primary chart
				// is hidden.
				if ((chartobjects.ChartPosition == (int)SPCChartPositionsCodes.PrimaryChartPosition) ||
					(chartobjects.ChartPosition == (int)SPCChartPositionsCodes.SecondaryChartPosition && !primaryChart.DisplayChart))
				{
					#region SPC chart titles
					chartobjects.mainTitle.ChartObjScale = chartobjects.pPhysTransform1;
					chartobjects.mainTitle.TitleType = (int)TextTypeEnumerator.MainTitleStringType;
					chartVu.AddChartObject(chartobjects.mainTitle);

					chartobjects.footer.ChartObjScale = chartobjects.pPhysTransform1;
					chartobjects.footer.TitleType = (int)TextTypeEnumerator.FooterTitleStringType;
					chartVu.AddChartObject(chartobjects.footer);

					chartobjects.subHead.ChartObjScale = chartobjects.pPhysTransform1;
					chartobjects.subHead.TitleType = (int)TextTypeEnumerator.SubTitleStringType;
					chartVu.AddChartObject(chartobjects.subHead);

					chartobjects.subHead3.ChartObjScale = chartobjects.pPhysTransform1;
					chartobjects.subHead3.TitleType = (int)TextTypeEnumerator.Sub3TitleStringType;
					chartVu.AddChartObject(chartobjects.subHead3);

					// Group labels sit at the top of the Y axis; without strings they are still
					// added but disabled.
					if (groupAxisLabels.GetNumAxisLabelsStrings() > 0)
					{
						groupAxisLabels.SetBaseAxis(chartobjects.xAxis);
						groupAxisLabels.Intercept = (chartobjects.yAxis1).AxisMax;
						groupAxisLabels.SetChartObjEnable((int)ChartObject.OBJ_ENABLED);
					}
					else
					{
						groupAxisLabels.SetChartObjEnable((int)ChartObject.OBJ_DISABLED);
					}
					chartVu.AddChartObject(groupAxisLabels);
					#endregion SPC chart titles
				}
				#endregion titles

				// The 3D setting applies only to bar plots on a non-log Y axis, and all other
				// plots are set to flat.
				if (chartobjects.ProcessVariableData.SPCPlotObj.plotType == (int)GraphObjconstants.BARPLOT 
					&& !(chartobjects.yAxis1 is LogAxis))
				{
					chartobjects.ProcessVariableData.SPCPlotObj.ThreeD = threeD;
				}
				else
				{
					//line chart and log y still need this method to be called due to the way the 3d effect are being done
					chartobjects.ProcessVariableData.SPCPlotObj.ThreeD = false;
				}

                chartVu.AddChartObject(chartobjects.processVariableData.spcPlotObj);

				if (chartobjects.enableProcessVariableData2)
				{
					chartVu.AddChartObject(chartobjects.processVariableData2.spcPlotObj);
				}

				#region DPU multiline
				// A grouped plot is built from GroupData; it draws bars or lines to match the main
				// plot type, and the chart's own AxisLabels replace the X string labels.
				if (chartobjects.DoingMultiLineDPU)
				{

					chartobjects.MultiLinePlot = new GroupVersaPlotOEE(chartobjects.PPhysTransform1,
						chartobjects.GroupData, .75, 0, chartobjects.ChtAttribsMultDPU,
						(int)BarPlotEnum.BarHorzGroupPlot, chartobjects.FormattedDataValues);

					chartobjects.MultiLinePlot.PlotLabelTemplate.SetTextFont(chartobjects.ProcessVariableData.BarPlot.PlotLabelTemplate.GetTextFont());
					chartobjects.MultiLinePlot.PlotLabelTemplate.SetColor(chartobjects.ProcessVariableData.BarPlot.PlotLabelTemplate.GetColor());

					//based on the case statement for the regular main sc chart
					if (chartobjects.ProcessVariableData.SPCPlotObj.plotType == (int)GraphObjconstants.BARPLOT)
					{
						chartobjects.MultiLinePlot.PlotType = (int)GraphObjconstants.SIMPLE_MULTIBARPLOT;
					}
					else
					{
						//line or alarm plot
						chartobjects.MultiLinePlot.PlotType = (int)GraphObjconstants.SIMPLE_MULTILINEPLOT;
					}
					((SPCStringAxisLabels)chartobjects.xStringAxisLab).SetAxisLabelsStrings(chartobjects.AxisLabels, chartobjects.AxisLabels.Length);
					chartobjects.MultiLinePlot.ShowDatapointValue = chartobjects.ProcessVariableData.BarPlot.ShowDatapointValue;
					chartVu.AddChartObject(chartobjects.MultiLinePlot);					
				}
				#endregion
				#region measurement
				// Each measurement plot is pointed at the dataset rebuilt by
				// InitializeChartTimeDataset or InitializeChartSimpleDataset before it is added.
				if (chartobjects.plotMeasurementValues)
				{
					for (int i = 0; i < chartobjects.SampledDataData.Count; i++)
					{
						SPCControlPlotObjectData mobj = chartobjects.GetSampledDataData(i);
						SimpleDataset mdata = mobj.plotSimpleDataset;
						SimpleMultiPlot mplot = chartobjects.GetSampledDataData(i).spcPlotObj;
						mplot.SetDataset(mdata);

                        if (indDataMarkerAttr != null)
                        {
                            mplot.InitSegmentAttributes(indDataMarkerAttr, mdata.NumberDatapoints);
                        }
                        chartVu.AddChartObject(mplot);
					}
				}
				#endregion

				#region control limits
				for (int i = 0; i < chartobjects.ControlLimitData.Count; i++)
				{
					SPCControlPlotObjectData pobjdata = chartobjects.GetControlLimitData(i);

					// Only enabled limits get a refreshed label and dataset and are added to the
					// view.
					if (pobjdata.Enable)
					{
						UpdateControlLimitLabel(chartobjects.pPhysTransform1, pobjdata, (int)HorizontalAlignEnum.RightJust, (int)VerticalAlignEnum.BottomJust);
						UpdateControlLine(chartobjects.pPhysTransform1, pobjdata);
						chartVu.AddChartObject(pobjdata.spcPlotObj);
						chartVu.AddChartObject(pobjdata.LineLabelObj);
					}
				}
				#endregion

				#region annotations
				for (int i = 0; i < chartobjects.annotationArray.Count; i++)
				{
					// A clone is added on each rebuild with the current transform, so stored
					// annotations are not changed.
					ChartText ct = (ChartText)chartobjects.annotationArray[i];
					ChartText ctnew = (ChartText)ct.Clone();
					ctnew.ChartObjScale = chartobjects.pPhysTransform1;
					chartVu.AddChartObject(ctnew);
				}
				#endregion

				// The data tool tip is set up only for the primary chart.
				if ((chartobjects.chartPosition == (int)SPCChartPositionsCodes.PrimaryChartPosition))
					InitializeDataToolTips(chartobjects, chartVu);
            }
        }

		/// <summary>
		/// Draws each trend limit as a line y = intercept + slope x from x = 0 to TotalSG; for
		/// example intercept 10, slope 0.5 and TotalSG 20 give (0, 10) to (20, 20). A label is
		/// placed at the line's right end.
		/// </summary>
		private void InitTrendLimits(SPCChartObjects chartObject, ChartView cv)
		{
			foreach (SPCTrendLimit trend in chartObject.TrendLimitData )
			{
				double[] xsc = new double[2];
				double[] ysc = new double[2];

				xsc[0] = 0;
				xsc[1] = trend.TotalSG;
				ysc[0] = trend.TrendYIntValue;
				ysc[1] = trend.TrendSlopeValue * trend.TotalSG + trend.TrendYIntValue;

				SimpleDataset sd = new SimpleDataset("cl", xsc, ysc);
				SimpleLinePlot md = new SimpleLinePlot(chartObject.PPhysTransform1, sd, trend.chartAttributes);
				cv.AddChartObject(md);

				ChartLabel cabel = new StringLabel(chartObject.PPhysTransform1, trend.trendFont, trend.LimitLabel, 0.0, trend.TrendHiValue,
				                                       (int)PhysicalCoordinateSelect.PlotFrameTransform);

				// InitChartText replaces the position given to the constructor with the right edge
				// and the line's end value.
				cabel.InitChartText(chartObject.PPhysTransform1, trend.trendFont, trend.LimitLabel, chartObject.PPhysTransform1.ScaleStopX,
					ysc[1], (int)PhysicalCoordinateSelect.PlotFrameTransform, (int)HorizontalAlignEnum.LeftJust, (int)VerticalAlignEnum.MidJust, 0.0);
				cabel.LineColor = trend.trendColor;
				cabel.TextNudge = new Point2D(chartObject.XAxis.AxisMajorTickLength, 0.0);
				cv.AddChartObject(cabel);
			}
		}
		#region secondary calc limits
		/// <summary>
		/// Mirrors the primary pass using the secondary value index and
		/// secondaryControlLimitAlarms.
		/// </summary>
		public void AutoCalculateSecondaryControlLimits()
		{

			if (chartData != null)
			{
				double target = 0;
				double[] lcl = new double[(int)spcControlLimitTypeConstants.spcSpecsLimitIndex];
				double[] ucl = new double[(int)spcControlLimitTypeConstants.spcSpecsLimitIndex];

				double gridMean = 1.0;
				double gridStdDev = 1.0;

				if (IsVariableSampleSizeControlChart())
					chartData.GetSecondaryControlLimits_VSS(primaryChart.chartValueIndex , secondaryChart.chartValueIndex, defaultControlLimitSigma, ref target, ref gridMean, ref gridStdDev, lcl, ucl,
						chartData.numberSamplesPerSubgroup[0], true);
				else
					chartData.GetSecondaryControlLimits(primaryChart.chartValueIndex, secondaryChart.chartValueIndex, defaultControlLimitSigma, ref target, lcl, ucl);

				SPCControlPlotObjectData pPlotObjData;

				for (int i = 0; i < secondaryChart.ControlLimitData.Count; i++)
				{
					pPlotObjData = secondaryChart.GetControlLimitData(i);

					AssignLimitValue(pPlotObjData, target, lcl, ucl);

					if (IsVariableSampleSizeControlChart())
					{
						pPlotObjData.Reset();

						// Each record's subgroup size drives its own limit, and the history grows
						// by one entry per record.
						for (int r = 0; r < chartData.CurrentNumberRecords; r++)
						{
							chartData.sampleSubgroupSize_VSS = chartData.numberSamplesPerSubgroup[r];

							chartData.GetSecondaryControlLimits_VSS(primaryChart.chartValueIndex, secondaryChart.chartValueIndex, defaultControlLimitSigma, ref target, ref gridMean, ref gridStdDev, lcl, ucl,
							   chartData.sampleSubgroupSize_VSS, false);

							AssignLimitValue(pPlotObjData, target, lcl, ucl);

							SPCControlLimitRecord cRecord = pPlotObjData.ControlLimitRecord;

							cRecord.AddControlLimitHistoryValue(cRecord.ControlLimitValue);

							if (cRecord.controlLimitType > (int)ControlLimitTypeEnumerator.Inactive)
							{
								if (r < chartData.CurrentNumberRecords)
								{
									double mVal = chartData.GetCalculatedValue(secondaryChart.chartValueIndex, r);
									bool isAlarm = cRecord.CheckAlarm(mVal);

									if (isAlarm)
									{
										if (cRecord.ControlLimitType == (int)SPCControlLimitPositions.LCLPosition)
										{
											// Among LCL alarms the lowest violated limit is kept
											// for the record.
											if ((chartData.GetControlLimitValue(cRecord.spcControlLimitIndex) <
												chartData.GetControlLimitValue(chartData.secondaryControlLimitAlarms[r])) ||
												chartData.secondaryControlLimitAlarms[r] == (int)ControlLimitTypeEnumerator.Inactive)
												chartData.secondaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;
										}
										else if (cRecord.ControlLimitType == (int)SPCControlLimitPositions.UCLPosition)
										{
											if ((chartData.GetControlLimitValue(cRecord.spcControlLimitIndex) >
												chartData.GetControlLimitValue(chartData.secondaryControlLimitAlarms[r])) ||
												chartData.secondaryControlLimitAlarms[r] == (int)ControlLimitTypeEnumerator.Inactive)
												chartData.secondaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;
										}

										if (chartData.autoLogAlarmsAsNotes)
										{
											chartData.AddAlarmToNotes(r, chartData.GetTimeValue(r), cRecord);
										}
									}
								}
							}
						}
					}
					else if (pPlotObjData.limitMode == (int)SPCControlLimitMode.FixedMode)
					{
						SPCControlLimitRecord cRecord = pPlotObjData.ControlLimitRecord;

						if (i == 0)
							chartData.secondaryControlLimitAlarms.InitializeArray((int)ControlLimitTypeEnumerator.Inactive);

						for (int r = 0; r < cRecord.ControlLimitValues.Length; r++)
						{
							cRecord.SetControlLimitHistoryValue(r, cRecord.ControlLimitValue);

							if (cRecord.controlLimitType > (int)ControlLimitTypeEnumerator.Inactive)
							{
								//if XIND, only evaluate alarms on index 1 and greater
								//XBar chart will re-evaluate index 0
								if ((spcChartType != (int)SPCChartTypeEnumerator.IndividualChart) ||
									((spcChartType == (int)SPCChartTypeEnumerator.IndividualChart) && r > 0))
									if (r < chartData.CurrentNumberRecords)
									{
										double mVal = chartData.GetCalculatedValue(secondaryChart.chartValueIndex, r);
										bool isAlarm = cRecord.CheckAlarm(mVal, r);

										if (isAlarm)
										{
											chartData.secondaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;

											if (cRecord.ControlLimitType == (int)SPCControlLimitPositions.UCLPosition)
											{
												if ((chartData.GetControlLimitValue(cRecord.spcControlLimitIndex) >
												   chartData.GetControlLimitValue(chartData.secondaryControlLimitAlarms[r])) ||
												   chartData.secondaryControlLimitAlarms[r] == (int)ControlLimitTypeEnumerator.Inactive)
													chartData.secondaryControlLimitAlarms[r] = cRecord.spcControlLimitIndex;
											}

											if (chartData.autoLogAlarmsAsNotes)
											{
												chartData.AddAlarmToNotes(r, chartData.GetTimeValue(r), cRecord);
											}
										}
									}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Wrappers that autoscale the secondary chart, and below the tertiary chart, when
		/// chartData exists.
		/// </summary>
		public void AutoScaleSecondaryChartYRange()
		{
			if (chartData != null)
				AutoScaleChartYRange(secondaryChart);

		}

		public void AutoScaleTertiaryChartYRange()
		{
			if (chartData != null)
				AutoScaleChartYRange(tertiaryChart);
		}
		#endregion

		#region annotation ploting functions
		/// <summary>
		/// Places text at a record's point: X is the batch number or calendar milliseconds, Y is
		/// the chart's plotted value there. Returns the new index, or Count - 1 without chartData,
		/// which is -1 for an empty list.
		/// </summary>
		public int AddAnnotation(SPCChartObjects chartobjects, int datapointindex, String text)
		{
			if (chartData != null)
			{
				double x;
				if (xScaleMode == (int)ChartModeSelect.LinearMode)
					x = chartData.GetBatchNumberValue(datapointindex);
				else
					x = chartData.GetTimeValue(datapointindex).GetCalendarMsecs();

				double y = 0;
				if (chartobjects.chartValueSource == (int)CalValTypeSelect.CALCULATEDVALUE)
					y = chartData.GetCalculatedValue(chartobjects.chartValueIndex, datapointindex);
				else
					y = chartData.GetSampledValue(chartobjects.chartValueIndex, datapointindex);

				ChartText ctnew = new ChartText(SPCChartObjects.AnnotationFont, text);
				ctnew.SetColor(SPCChartObjects.AnnotationFontColor);
				ctnew.SetLocation(x, y,(int)PhysicalCoordinateSelect.PlotFrameTransform);
				ctnew.XJust = (int)HorizontalAlignEnum.CenterJust;
				ctnew.YJust = (int)VerticalAlignEnum.MidJust;
				// Each chart's own annotation nudge offsets the text vertically from the point.
				ctnew.TextNudge.Y = chartobjects.annotationNudge.Y;
				ctnew.ChartObjClipping = (int)GraphObjconstants.PARTIAL_ENABLED_AS_NEEDED;

				chartobjects.annotationArray.Add(ctnew);
            }
			return chartobjects.annotationArray.Count - 1;
		}

		/// <summary>
		/// Position codes other than primary and secondary go to the tertiary chart; without
		/// chartData, 0 is returned.
		/// </summary>
		public int AddAnnotation(int chart, int datapointindex, String text)
		{
			int findex = 0;

			if (chartData != null)
			{
				if (chart == (int)SPCChartPositionsCodes.PrimaryChartPosition)
					findex = AddAnnotation(primaryChart, datapointindex, text);
				else if (chart == (int)SPCChartPositionsCodes.SecondaryChartPosition)
					findex = AddAnnotation(secondaryChart, datapointindex, text);
				else
					findex = AddAnnotation(tertiaryChart, datapointindex, text);
			}

			return findex;
		}

		/// <summary>
		/// Same placement for a caller-built text object, top-justified instead of centered
		/// vertically.
		/// </summary>
		public int AddAnnotation(SPCChartObjects chartobjects, int datapointindex, ChartText textobj)
		{
			if (chartData != null)
			{
				double x;
				if (xScaleMode == (int)ChartModeSelect.LinearMode)
					x = chartData.GetBatchNumberValue(datapointindex);
				else
					x = chartData.GetTimeValue(datapointindex).GetCalendarMsecs();

				double y = 0;
				if (chartobjects.chartValueSource == (int)CalValTypeSelect.CALCULATEDVALUE)
					y = chartData.GetCalculatedValue(chartobjects.chartValueIndex, datapointindex);
				else
					y = chartData.GetSampledValue(chartobjects.chartValueIndex, datapointindex);

				textobj.SetLocation(x, y, (int)PhysicalCoordinateSelect.PlotFrameTransform);
				textobj.XJust = (int)HorizontalAlignEnum.CenterJust;
				textobj.YJust = (int)VerticalAlignEnum.TopJust;
				textobj.TextNudge.Y = chartobjects.annotationNudge.Y;
				textobj.ChartObjClipping = (int)GraphObjconstants.PARTIAL_ENABLED_AS_NEEDED;

				chartobjects.annotationArray.Add(textobj);
            }
			return chartobjects.annotationArray.Count - 1;
		}

		/// <summary>
		/// Dispatches by position like the string overload, without a chartData check.
		/// </summary>
		public int AddAnnotation(int chart, int datapointindex, ChartText textobj)
		{
			int findex = 0;

			if (chart == (int)SPCChartPositionsCodes.PrimaryChartPosition)
				findex = AddAnnotation(primaryChart, datapointindex, textobj);
			else if (chart == (int)SPCChartPositionsCodes.SecondaryChartPosition)
				findex = AddAnnotation(secondaryChart, datapointindex, textobj);
			else
				findex = AddAnnotation(tertiaryChart, datapointindex, textobj);

			return findex;
		}

		/// <summary>
		/// Places the object at a calendar time and Y value without changing its justification and
		/// returns the list's Add index.
		/// </summary>
		public int AddAnnotation(SPCChartObjects chartobjects, ChartCalendar x, double y, ChartText textobj)
		{
			textobj.SetLocation(x.GetCalendarMsecs(), y, (int)PhysicalCoordinateSelect.PlotFrameTransform);
			return chartobjects.annotationArray.Add(textobj);
		}

		public int AddAnnotation(int chart, ChartCalendar x, double y, ChartText textobj)
		{
			int findex = 0;

			if (chart == (int)SPCChartPositionsCodes.PrimaryChartPosition)
			{
				findex = AddAnnotation(primaryChart, x, y, textobj);
			}
			else if (chart == (int)SPCChartPositionsCodes.SecondaryChartPosition)
			{
				findex = AddAnnotation(secondaryChart, x, y, textobj);
			}
			else
			{
				findex = AddAnnotation(tertiaryChart, x, y, textobj);
			}

			return findex;
		}
		#endregion

		#region Scrollbar
		/// <summary>
		/// Maps the graph's X span and the scroll-bar bottom fraction to pixels through the primary
		/// transform; without a transform it falls back to the control's own bounds.
		/// </summary>
		private void PositionScrollBar()
		{
			if (primaryChart == null)
				return;

			int wndht = this.Bottom;
			Point2D minloc = new Point2D(this.Left, this.Bottom);
			Point2D maxloc = new Point2D(this.Right, this.Bottom - scrollBarPixelHeight);

			if (primaryChart.pPhysTransform1 != null)
			{
				minloc.SetLocation(graphStartPosX, scrollBarBottomPosition);
				// Only maxloc's X is used below, to give the width.
				maxloc.SetLocation(graphStopPosX, graphStopPosY2 + 0.05);

				minloc = primaryChart.pPhysTransform1.ConvertCoord((int)PhysicalCoordinateSelect.GraphBorderTransform, minloc, (int)PhysicalCoordinateSelect.DeviceTransform);
				maxloc = primaryChart.pPhysTransform1.ConvertCoord((int)PhysicalCoordinateSelect.GraphBorderTransform, maxloc, (int)PhysicalCoordinateSelect.DeviceTransform);
			}

			Size sb_size = new Size((int)(maxloc.X - minloc.X), scrollBarPixelHeight);
			// The bar's top is its bottom point minus its height, so the bar sits just above
			// scrollBarBottomPosition.
			hScrollBar1.Location = new Point((int)minloc.X, (int)minloc.Y - sb_size.Height);
			hScrollBar1.Size = sb_size;
        }
		#endregion
		#endregion

		/// <summary>
		/// Disposes the designer container when called from Dispose, then the base view.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Location = new System.Drawing.Point(136, 552);
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Size = new System.Drawing.Size(568, 24);
			this.hScrollBar1.TabIndex = 0;
			this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar1_ValueChanged);
			
			// 
			// timer1
			// 
			this.timer1.Interval = 100;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// SPCChartBase
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.hScrollBar1});
			this.Name = "SPCChartBase";
			this.ResumeLayout(false);
		}
		#endregion

        #region chart update methods
        /// <summary>
        /// Rebuilds into this control's own view.
        /// </summary>
        public void RebuildChartUsingCurrentData()
        {
            RebuildChartUsingCurrentData(this);
        }
		/// <summary>
		/// Redraws everything from chartData: resets the mouse listeners and the table, sets the
		/// window, adds the table and the charts in order, sizes the scroll bar and installs the
		/// zoom and legend listeners; it always invalidates at the end.
		/// </summary>
		public void RebuildChartUsingCurrentData(ChartView chartVu)
		{
			if (chartData != null)
			{
			
                // Listeners are reset first because the table and tool tip setup below registers
                // them again.
                chartVu.ResetMouseListeners();
				if (!chartInitialized)
					InitChart();

				// The table is reset and laid out again on every rebuild before rows are added.
				chartTable.InitDefaults();
				InitializeChartTable();

				if (resetOnDraw)//not resetonbuild, but resetondraw
					chartVu.ResetChartObjectList();


				//some input or command/option may have changed, reaccomplish the physical coordinate scaling
				if (enableScrollBar)
					RescaleGraphsToScrollbar(hScrollBar1.Value);
				else
					InitializeStartBatchIndexes(primaryChart);

				//add table first and chart below it
				DisplayTableData();
				// Custom objects added here are drawn before the charts and after the table.
				PreAddCustomChartObjects(chartVu);

				chartVu.AddChartObject(primaryChart.graphBackground);

				// Datasets come before InitChartObjects because scaling reads them; trend limits
				// go on top of the chart.
				if (primaryChart.displayChart)
				{
					InitializeChartDataset(primaryChart);
					InitChartObjects(primaryChart, chartVu);
					InitTrendLimits(primaryChart, chartVu);
				}

				if (primaryChart.displayFrequencyHistogram && primaryChart.displayChart)
					InitializeFrequencyHistogram(primaryChart);

				if (secondaryChart.displayChart)
				{
					// A non-empty message replaces the chart with bold text in its band, and that
					// chart's histogram is skipped.
					if (secondaryChart.message.Length > 0)
					{
						secondaryChart.pPhysTransform1.SetGraphBorderDiagonal(graphStartPosX, graphStartPosY2, graphStopPosX,
							graphStopPosY2);
						System.Drawing.Font textFont = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);
						StringLabel stringLabel = new StringLabel(secondaryChart.pPhysTransform1, textFont,
							secondaryChart.message, 0.0, 0.0, (int)PhysicalCoordinateSelect.PlotFrameTransform);

						chartVu.AddChartObject(stringLabel);
					}
					else
					{
						InitializeChartDataset(secondaryChart);
						InitChartObjects(secondaryChart, chartVu);
					}
				}

				if (secondaryChart.displayFrequencyHistogram && secondaryChart.displayChart
					&& secondaryChart.message.Length == 0)
					InitializeFrequencyHistogram(secondaryChart);

				if (tertiaryChart.displayChart)
				{
					if (tertiaryChart.message.Length > 0)
					{
						tertiaryChart.pPhysTransform1.SetGraphBorderDiagonal(graphStartPosX, graphStartPosY3, graphStopPosX,
							graphStopPosY3);
						System.Drawing.Font textFont = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);
						StringLabel stringLabel = new StringLabel(tertiaryChart.pPhysTransform1, textFont,
							tertiaryChart.message, 0.0, 0.0, (int)PhysicalCoordinateSelect.PlotFrameTransform);

						chartVu.AddChartObject(stringLabel);
					}
					else
					{
						InitializeChartDataset(tertiaryChart);
						InitChartObjects(tertiaryChart, chartVu);
					}
				}

				if (tertiaryChart.displayFrequencyHistogram && tertiaryChart.displayChart
					&& tertiaryChart.message.Length == 0)
					InitializeFrequencyHistogram(tertiaryChart);

                // The multi-line heads appear only when the view is not cleared on redraw.
                if (!resetOnDraw)
                {
                    chartVu.AddChartObject(multiHead1);
                    chartVu.AddChartObject(multiHead2);
                }

				//batchincrement is always 1 unless a speed mode or batch skip mode
				// SC Charts require a hScrollbar Max Value Adjust that adds to or subtracts from the scollbar max value.
				// ...this is due to the fact that the scrollbar value has to match the datatable index (max was num datapoints+1)
				// ...and it is unknown if the Chart skips Data due to X-Bar Subgroup size

                hScrollBar1.Enabled = enableScrollBar && chartData.CurrentNumberRecords > chartData.NumRecordsPerChart;
				hScrollBar1.Visible = hScrollBar1.Enabled;

                // The highest value a scroll bar reaches is Maximum - LargeChange + 1, so the top
                // value is records - per chart + adjust; for example 50 records, 20 per chart and
                // LargeChange 10 give Maximum 39 and a top value of 30.
                if (hScrollBar1.Enabled)
                    hScrollBar1.Maximum = chartData.CurrentNumberRecords - chartData.numRecordsPerChart +
                        hScrollBar1.LargeChange + hScrollBarMaxValueAdjust - 1;
                else
                {
                    //fix for report paradigm where we do not need to see the graph
                    hScrollBar1.Maximum = Math.Max(1, chartData.CurrentNumberRecords);
                }

                // Except for BtST and btst, the left button zooms both axes without rounding
                // across the displayed charts' transforms and process datasets, replacing the
                // current listener.
                if (chartType != ChartType.BtST && chartType != ChartType.btst)
                {
                    ArrayList transform = new ArrayList();
                    ArrayList plots = new ArrayList();
                    if (PrimaryChart.DisplayChart)
                    {
                        transform.Add(PrimaryChart.PPhysTransform1);
                        plots.Add(PrimaryChart.ProcessVariableData.PlotSimpleDataset);
                    }
                    if (SecondaryChart.DisplayChart)
                    {
                        transform.Add(SecondaryChart.PPhysTransform1);
                        plots.Add(SecondaryChart.ProcessVariableData.PlotSimpleDataset);
                    }
                    if (TertiaryChart.DisplayChart)
                    {
                        transform.Add(TertiaryChart.PPhysTransform1);
                        plots.Add(TertiaryChart.ProcessVariableData.PlotSimpleDataset);
                    }
                    BrushData brush = new BrushData(this, transform, plots, ChartData, IsTimeScale(PrimaryChart.PPhysTransform1));
                    brush.SetButtonMask(MouseButtons.Left);
                    brush.SetZoomYEnable(true);
                    brush.SetZoomXEnable(true);
                    brush.SetZoomXRoundMode((int)RoundModeEnum.RoundNoRound);
                    brush.SetZoomYRoundMode((int)RoundModeEnum.RoundNoRound);
                    brush.SetEnable(true);
                    chartVu.SetCurrentMouseListener(brush);
                }

                // Adds the legend and makes it the current listener target for moving.
                if (legend != null)
                {
                    this.AddChartObject(legend);
                    MoveObj move = new MoveObj(this);
                    move.SetEnable(true);
                    move.SetMoveObjectFilter("StandardLegend");
                    this.SetCurrentMouseListener(move);
                }

				//custom 
				PostAddCustomChartObjects(chartVu);

			}

			// Runs even without chartData, so the control still repaints.
			Invalidate();
		}

        //custom chart objects for rebuilchrusingcurrent data
        public virtual void PreAddCustomChartObjects(ChartView cv)
        {
            // Objects added by callers to preChartObjectsArrayList are added in list order, before
            // the charts; overrides can change this.
            for (int i = 0; i < preChartObjectsArrayList.Count; i++)
            {
                GraphObj go = (GraphObj)preChartObjectsArrayList[i];
                cv.AddChartObject(go);
            }
        }

        public virtual void PostAddCustomChartObjects(ChartView cv)
        {
            // Objects added by callers to postChartObjectsArrayList are added last, so they draw
            // above the charts.
            for (int i = 0; i < postChartObjectsArrayList.Count; i++)
            {
                GraphObj go = (GraphObj)postChartObjectsArrayList[i];
                cv.AddChartObject(go);
            }
        }

		/// <summary>
		/// Makes the scroll position the first visible record and its time the chart start; the
		/// stop is exclusive and capped, for example position 30 with 45 records and 20 per chart
		/// gives stop 45.
		/// </summary>
		public void RescaleGraphsToScrollbar(int scrollpos)
		{
			if (chartData != null)
			{
				chartData.datatableStartIndex = scrollpos;
				chartData.chartStartTime = chartData.GetTimeValue(scrollpos);
				chartData.datatableStopIndex = Math.Min(chartData.CurrentNumberRecords, chartData.datatableStartIndex + chartData.NumRecordsPerChart);
			}
		}
		#endregion chart update methods


		#region chart event methods
		private void hScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
			// Turning the timer off and on again restarts its interval, so a drag triggers one
			// rebuild after movement stops.
			timer1.Enabled = false;
			timer1.Enabled = true;

			ResetAddTextObjectList();
			addTextList.Clear();

            // Passes a synthetic left-button press at (0, 0) to the base handler.
            base.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		}

		/// <summary>
		/// Stops the timer first so each scroll settles into a single rebuild at the new window.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (chartData != null)
			{
				int scrollpos = hScrollBar1.Value;
				scrollbarPos = scrollpos;
				timer1.Enabled = false;

				RescaleGraphsToScrollbar(scrollpos);
				chartData.datatableStartIndex = scrollpos;

				RebuildChartUsingCurrentData();
			}
		}

		/// <summary>
		/// The scroll bar is positioned after the base draw, using the graph's current device
		/// mapping.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			PositionScrollBar();
		}
		#endregion

		#region specs tables
		/// <summary>
		/// Hides the table and shows the chosen charts and histograms. With histograms outside
		/// combo mode the graphs span 0.2 to 0.85; otherwise 0.075 to 0.85, with a top offset of
		/// 0.1.
		/// </summary>
		public void UseNoTable(bool primary, bool secondary = false, bool histograms = false, String title = "")
		{
			HeaderStringsLevel = (int)SPCHeaderStringsLevels.NoHeaderLevel;

			PrimaryChart.DisplayChart = primary;
			SecondaryChart.DisplayChart = secondary;
			PrimaryChart.DisplayFrequencyHistogram = histograms;
			SecondaryChart.DisplayFrequencyHistogram = histograms;

			if (histograms && !PrimaryChart.DoingCombo)
			{
				GraphStartPosX = .2;
				GraphStopPosX = .85;
			}

            else
                GraphStartPosX = .075;

            GraphStopPosX = .85;
            GraphTopTableOffset = 0.1;
        }
		#endregion
		#endregion

		#region properties

		/// <summary>
		/// Read-only; the data object is created only by InitSPCChartBase.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SPCControlChartData ChartData
		{
			get { return chartData; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SPCGeneralizedTableDisplay ChartTable
		{
			get { return chartTable; }
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SPCChartObjects PrimaryChart
		{
			get { return primaryChart; }
			set { primaryChart = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SPCChartObjects SecondaryChart
		{
			get { return secondaryChart; }
			set { secondaryChart = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SPCChartObjects TertiaryChart
		{
			get { return tertiaryChart; }
			set { tertiaryChart = value; }

		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphStartPosX
		{
			get { return graphStartPosX; }
			set { graphStartPosX = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphStopPosX
		{
			get { return graphStopPosX; }
			set { graphStopPosX = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double TableStartPosY
		{
			get { return tableStartPosY; }
			set { tableStartPosY = value; }
		}



		/// <summary>
		/// While ResetOnDraw is true, each rebuild recomputes the Y band positions, so values set
		/// here hold only when it is false.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphStartPosY1
		{
			get { return graphStartPosY1; }
			set { graphStartPosY1 = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphStopPosY1
		{
			get { return graphStopPosY1; }
			set { graphStopPosY1 = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphStartPosY2
		{
			get { return graphStartPosY2; }
			set { graphStartPosY2 = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphStopPosY2
		{
			get { return graphStopPosY2; }
			set { graphStopPosY2 = value; }
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphTopTableOffset
		{
			get { return graphTopTableOffset; }
			set { graphTopTableOffset = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double GraphBottomPos
		{
			get { return graphBottomPos; }
			set { graphBottomPos = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double InterGraphMargin
		{
			get { return interGraphMargin; }
			set { interGraphMargin = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double BottomLabelMargin
		{
			get { return bottomLabelMargin; }
			set { bottomLabelMargin = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double ScrollBarBottomPosition
		{
			get { return scrollBarBottomPosition; }
			set { scrollBarBottomPosition = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollBarPixelHeight
		{
			get { return scrollBarPixelHeight; }
			set { scrollBarPixelHeight = value; }
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableDataToolTip
		{
			get { return enableDataToolTip; }
			set { enableDataToolTip = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ChartBackgroundImage { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableNotesToolTip
		{
			get { return enableNotesToolTip; }
			set { enableNotesToolTip = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableOutlierToolTip
		{
			get { return enableOutlierToolTip; }
			set { enableOutlierToolTip = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableCAToolTip
		{
			get { return enableCAToolTip; }
			set { enableCAToolTip = value; }
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableXBarToolTip
		{
			get { return enableXBarToolTip; }
			set { enableXBarToolTip = value; }
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderStringsLevel
		{
			get { return headerStringsLevel; }
			set { headerStringsLevel = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SPCChartType
		{
			get { return spcChartType; }
			set { spcChartType = value; }
		}

		/// <summary>
		/// True after InitChart has run, until Copy clears it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ChartInitialized
		{
			get { return chartInitialized; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableScrollBar
		{
			get { return enableScrollBar; }
			set { enableScrollBar = value; }
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double DefaultControlLimitSigma
		{
			get { return defaultControlLimitSigma; }
			set { defaultControlLimitSigma = value; }
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int XScaleMode
		{
			get { return xScaleMode; }
			set { xScaleMode = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int YScaleMode
		{
			get { return yScaleMode; }
			set { yScaleMode = value; }
		}

		/// <summary>
		/// Exposes the view's mouse listener collection that the tool tips register into.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MultiMouseListener MultipleMouseListener
		{
			get { return MouseListeners; }
		}

		/// <summary>
		/// A null value is ignored, so the static default never becomes null.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public static String DefaultChartFontString { get { return defaultChartFontString; } set { if (value != null) defaultChartFontString = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HScrollBar HScrollBar1
		{
			get { return hScrollBar1; }
		}


		#region accessible calculated values for user
		/// <summary>
		/// Returns 0.0 when the index is past the calculated values or the record is null.
		/// </summary>
		public double GetCalculatedValueHistoryStatistic(int index, int stattype)
		{
			double val = 0.0;
			if (index < chartData.calculatedValues.Count)
			{
				SPCCalculatedValueRecord r = chartData.GetCalculatedValueRecord(index);
				if (r != null)
					val = r.GetCalculatedValueStatistic(stattype);
			}
			return val;
		}
		#endregion

		#region alarm methods
		/// <summary>
		/// Reads false and ignores writes until chartData exists.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoLogAlarmsAsNotes
		{
			get { if (chartData != null) return chartData.autoLogAlarmsAsNotes; else return false; }
			set { if (chartData != null) chartData.autoLogAlarmsAsNotes = value; }
		}
		#endregion

		#region string labels
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int XAxisStringLabelMode
		{
			get { return xAxisStringLabelMode; }
			set { xAxisStringLabelMode = value; }
		}
		#endregion

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ResetOnDraw
		{
			get { return resetOnDraw; }
			set { resetOnDraw = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int XAxisLabelRotation
		{
			get { return xAxisLabelRotation; }
			set { xAxisLabelRotation = value; }
		}

		/// <summary>
		/// Milliseconds between the last scroll change and the rebuild; values below 1 become 1.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HScrollBarDelay
		{
			get { return timer1.Interval; }
            set { timer1.Interval = Math.Max(1, value); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartText MultiHead1
        {
            get { return multiHead1; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartText MultiHead2
        {
            get { return multiHead2; }
        }

		/// <summary>
		/// Added to the scroll bar maximum while the bar is enabled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HScrollBarMaxValueAdjust
		{
			get { return hScrollBarMaxValueAdjust; }
			set { hScrollBarMaxValueAdjust = value; }
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int XAxisOverlapLabelMode
		{
			get { return xAxisOverlapLabelMode; }
			set { xAxisOverlapLabelMode = value; }
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String XAxisCustomDateTimeFormatString
		{
			get { return xAxisCustomDateTimeFormatString; }
			set { xAxisCustomDateTimeFormatString = value; }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartAttribute IndDataMarkerAttr
        {
            get { return indDataMarkerAttr; }
            set { indDataMarkerAttr = value;  }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList BrushedPoints
		{
			get { return brushedPoints; }
			set { brushedPoints = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartType ChartType
		{
			get { return chartType; }
			set { chartType = value; }
		}

		/// <summary>
		/// Applied to bar plots and combo histograms on the next rebuild.
		/// </summary>
		public bool ThreeD 
        { 
            get {return threeD;} 
            set {threeD = value;} 
        }
        
        #endregion
    }
}
