/*
 * Draws a Pareto chart: bars for per-category counts plus a cumulative line on its own axis, laid
 * out either vertically or horizontally. Callers load four parallel lists (bar values, bar labels,
 * display values, display labels) through InitParetoChart or AddCategoryItem, then call
 * BuildChart. BuildChart has InitParetoChartsDatasets copy and sort those lists into the shared
 * frequency and cumulative datasets, sizes the plot frame from the label widths, scales both
 * coordinate systems and adds the current orientation's objects to the view. Every axis, label,
 * grid and plot exists as a V and an H copy; InitDefaults binds each to its coordinate system, and
 * the orientation-dependent properties return whichever copy barOrient selects. Colouring a bar
 * writes per-segment attributes onto the active bar plot, and GetDrillDownBarColors reads them
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JalleRio;

namespace SelroVo
{
    /// <summary>
    /// Within one BuildChart call only the V-prefixed or only the H-prefixed objects are added to
    /// the view, chosen by barOrient; titles and the tooltip are shared by both layouts.
    /// </summary>
    public class ParetoChart : ChartView
    {

        /// <summary>
        /// Sort key for SortCategoryItems: it carries a category value and label together with the
        /// category's original position, so after Array.Sort the other parallel arrays can be
        /// reordered by that index.
        /// </summary>
        protected class CategoryItemSortClass : IComparable
        {
            public double xValue;
            public string sValue;
            public int index;
            public CategoryItemSortClass()
            {
            }

            public CategoryItemSortClass(int i, double x, string s)
            {
                xValue = x;
                index = i;
                sValue = s;
            }

            /// <summary>
            /// Orders by xValue ascending. On equal values it compares the other item's label
            /// against this one's, so ties end up in descending label order:
            /// (5,"A").CompareTo((5,"B")) is string.Compare("B","A"), which is positive, so (5,"B")
            /// sorts first. Passing any other type makes the cast throw InvalidCastException.
            /// </summary>
            public int CompareTo(Object o)
            {
                CategoryItemSortClass objcs;
                objcs = (CategoryItemSortClass)o;
                if (objcs.xValue < xValue)
                    return 1;
                else if (objcs.xValue > xValue)
                    return -1;
                else
                    return string.Compare(objcs.sValue, sValue);
            }
        }

        /// <summary>
        /// The static font fields below read this string once, when the type is initialised,
        /// because their initialisers come after it; assigning DefaultChartFontString later
        /// rebuilds none of them.
        /// </summary>
        internal static string
            defaultChartFontString = "Microsoft Sans Serif";



        /// <summary>
        /// These static defaults are shared by every ParetoChart. InitDefaults hands the Font
        /// objects to titles, axis titles and value labels as it creates them, so replacing a
        /// default only reaches objects that InitDefaults builds afterwards.
        /// </summary>
        internal static Font
        defaultAxisLabelsFont = new Font(defaultChartFontString
            , 10, FontStyle.Bold);

        internal static Font
            defaultFooterFont = new Font(defaultChartFontString
            , 10, FontStyle.Bold);

        internal static Font
            defaultSubHeadFont = new Font(defaultChartFontString
            , 10, FontStyle.Bold);

        internal static Font
            defaultMainTitleFont = new Font(defaultChartFontString
            , 14, FontStyle.Bold);

        internal static Font
            defaultToolTipFont = new Font(defaultChartFontString
            , 10, FontStyle.Regular);


        /// <summary>
        /// The four lists below are parallel: entry i of each belongs to the i-th category added.
        /// BarCountValues gives bar heights; CumulativeLineValues holds per-category amounts, not
        /// running totals, and InitParetoChartsDatasets sums them into the cumulative line.
        /// </summary>
        internal StringArray
            BarLabelStrings = new StringArray();

        internal DoubleArray
            BarCountValues = new DoubleArray();

        internal DoubleArray
            CumulativeLineValues = new DoubleArray();

        /// <summary>
        /// Labels paired with those amounts; once sorted they are handed to the bar plot as
        /// DisplayLabels.
        /// </summary>
        internal StringArray
            CumulativeLabelStrings = new StringArray();


        /// <summary>
        /// Default attribute shared by VbarPlot and HbarPlot, with a black outline of width 1 and a
        /// light blue fill; setBarColor gives single segments their own attribute objects and
        /// leaves this one untouched.
        /// </summary>
        internal ChartAttribute
            barAttrib = new ChartAttribute(Color.Black
            , 1, DashStyle.Solid
            , Color.LightBlue);

        /// <summary>
        /// The line and symbol attributes are passed to both line marker plots, so an edit made
        /// through LineAttrib or SymbolAttrib shows in either orientation.
        /// </summary>
        internal ChartAttribute
            lineAttrib = new ChartAttribute(Color.LightGreen
            , 3, DashStyle.Solid);


        internal ChartAttribute
            symbolAttrib = new ChartAttribute(Color.Red
            , 3, DashStyle.Solid, Color.Red);

        /// <summary>
        /// Filled by InitParetoChartsDatasets and drawn by both bar plots. In vertical mode X holds
        /// bar centres and Y the counts; in horizontal mode the two are swapped.
        /// </summary>
        internal SimpleDataset
            frequencyDataset = new SimpleDataset();

        /// <summary>
        /// Counts scale for each layout. The cumulative line uses a second coordinate system with
        /// the same frame, so it overlays the bars with its own value range.
        /// </summary>
        internal CartesianCoordinates
            VcoordinateSystemCounts = new CartesianCoordinates();

        internal CartesianCoordinates
            HcoordinateSystemCounts = new CartesianCoordinates();

        /// <summary>
        /// The field initialisers create placeholders with no coordinate system. InitDefaults
        /// replaces them with objects bound to the V or H coordinate systems, so they are usable
        /// only after InitDefaults has run.
        /// </summary>
        internal Background
            VgraphBackground = new Background(null, 0, Color.White);

        internal Background
            HgraphBackground = new Background(null, 0, Color.White);

        internal Background
            VplotBackground = new Background(null, 1, Color.White);

        internal Background
            HplotBackground = new Background(null, 1, Color.White);

        /// <summary>
        /// The category axes get one tick per bar, set in InitDefaults and applied again after
        /// CalcAutoAxis in BuildChart; the count axes keep their autoscaled ticks.
        /// </summary>
        internal LinearAxis
            VxAxis = new LinearAxis(null, 0);

        internal LinearAxis
            HyAxis = new LinearAxis(null, 1);

        internal LinearAxis
            VyAxisCount = new LinearAxis(null, 1);

        internal LinearAxis
            HxAxisCounts = new LinearAxis(null, 0);

        /// <summary>
        /// The category axis labels get their text from sortedCategoryStrings at build time, not
        /// from the unsorted lists.
        /// </summary>
        internal StringAxisLabels
            VxAxisLab = new StringAxisLabels();
        internal StringAxisLabels
            HyAxisLab = new StringAxisLabels();

        internal NumericAxisLabels
            VyAxisLabCounts = new NumericAxisLabels();

        internal NumericAxisLabels
            HxAxisLabCounts = new NumericAxisLabels();

        /// <summary>
        /// Axis titles are created in InitDefaults with the Count and cumulative-percent strings
        /// from ChartStr and the axis-label font.
        /// </summary>
        internal AxisTitle
            VyAxisTitleCounts = new AxisTitle();

        internal AxisTitle
            HxAxisTitleCounts = new AxisTitle();

        /// <summary>
        /// Each orientation has two grids, and both are built on the category and count axes, so
        /// the grid lines follow the count scale and not the cumulative one.
        /// </summary>
        internal Grid
            VyGrid = new Grid();

        internal Grid
            HyGrid = new Grid();

        internal Grid
            VxGrid = new Grid(); 
        internal Grid
            HxGrid = new Grid(); 

        /// <summary>
        /// Both bar plots draw frequencyDataset; BuildChart overwrites their bar width, 3D flag,
        /// orientation, display values and number format before each build.
        /// </summary>
        internal ParetoBarPlot3D
            VbarPlot = new ParetoBarPlot3D();

        internal ParetoBarPlot3D
            HbarPlot = new ParetoBarPlot3D();

        /// <summary>
        /// Value-label templates for the bars, fetched from the plots in InitDefaults, restyled and
        /// set back; BarDataValue returns the one for the current orientation.
        /// </summary>
        internal NumericLabel
            VbarDataValue = new NumericLabel();
        internal NumericLabel
            HbarDataValue = new NumericLabel();

        /// <summary>
        /// The main title starts as "Pareto Diagram" and the other three start empty. All four are
        /// bound to the vertical counts coordinate system, but BuildChart adds them in both
        /// layouts.
        /// </summary>
        internal ChartTitle
            mainTitle = new ChartTitle();

        internal ChartTitle
            subHead = new ChartTitle();

        internal ChartTitle
            subHead3 = new ChartTitle();

        internal ChartTitle
            footer = new ChartTitle();

        /// <summary>
        /// InitDefaults sets its fonts, decimals and chart link. BuildChart makes it the view's
        /// current mouse listener and sets its X/Y order to match the orientation.
        /// </summary>
        internal ParetoToolTip
            datatooltip = new ParetoToolTip(null);

        /// <summary>
        /// Running totals plotted by both line marker plots; it is rebuilt together with
        /// frequencyDataset.
        /// </summary>
        internal SimpleDataset
            cumulativeFreqDataset = new SimpleDataset();


        /// <summary>
        /// Second scale for the running totals. BuildChart gives it the same frame and category
        /// range as the counts system but its own value range.
        /// </summary>
        internal CartesianCoordinates
            VcoordinateSystemCumulative = new CartesianCoordinates();
        internal CartesianCoordinates
            HcoordinateSystemCumulative = new CartesianCoordinates();

        /// <summary>
        /// The cumulative value axes; BuildChart places the vertical one at the right end of the
        /// category axis.
        /// </summary>
        internal LinearAxis
            VyAxisCumulative = new LinearAxis(null, 1);

        internal LinearAxis
            HxAxisCumulative = new LinearAxis(null, 0);

        internal AxisTitle
            VyAxisTitleCumulative = new AxisTitle();

        internal AxisTitle
            HxAxisTitleCumulative = new AxisTitle();

        internal NumericAxisLabels
            VyAxisLabCumulative = new NumericAxisLabels();

        internal NumericAxisLabels
            HxAxisLabCumulative = new NumericAxisLabels();

        /// <summary>
        /// Left null until InitDefaults creates it, so any code that touches the line plots,
        /// including Copy reading them from its source, needs InitDefaults to have run first.
        /// </summary>
        internal SimpleLineMarkerPlot
            VlineMarkerPlot;
        internal SimpleLineMarkerPlot
            HlineMarkerPlot;

        /// <summary>
        /// Point labels for the cumulative line, set in InitDefaults to percent format, black text
        /// and a position above each point.
        /// </summary>
        internal NumericLabel
            VlineMarkerPlotDataValue = new NumericLabel();
        internal NumericLabel
            HlineMarkerPlotDataValue = new NumericLabel();

        /// <summary>
        /// Width of each category slot in data units. InitParetoChartsDatasets resets it to 1, so
        /// bar centres fall at 0.5, 1.5, 2.5 and onward.
        /// </summary>
        internal double
            barWidth = 1;

        /// <summary>
        /// Plot frame as fractions of the control (x, y, width, height). BuildChart rebuilds it on
        /// every call and keeps only its Y, so a custom top offset set through DefaultGraphBorder
        /// survives while the other three values are recomputed.
        /// </summary>
        internal Rectangle2D
            graphBorder = new Rectangle2D(0.1, 0.2, 0.8, 0.7);

        /// <summary>
        /// Sorted copies of the four category lists, written by InitParetoChartsDatasets. Position
        /// i here is point i of both datasets, which is why colouring and drill-down look labels up
        /// in these arrays.
        /// </summary>
        internal DoubleArray
            sortedCategoryValues = new DoubleArray();

        internal StringArray
            sortedCategoryStrings = new StringArray();

        internal DoubleArray
            sortedDisplayValues = new DoubleArray();

        internal StringArray
            sortedDispCategoryStrings = new StringArray();


        /// <summary>
        /// While true, BuildChart reuses the existing datasets instead of re-sorting; setting
        /// BarOrient or changing the categories clears it.
        /// </summary>
        internal bool
            datasetInitFlag = false;

        /// <summary>
        /// Range exposed through Scale2StartY and Scale2StopY; every dataset rebuild overwrites the
        /// stop value with 1.1 times the final running total.
        /// </summary>
        internal double
            scale2StartY = 0;
        
        internal double
            scale2StopY = 1.1;
        /// <summary>
        /// When true, BuildChart clears the view's chart objects and mouse listeners before adding
        /// its own.
        /// </summary>
        internal bool
            resetOnDraw = true;

        /// <summary>
        /// Selects which V or H object set the properties return and BuildChart draws; it also
        /// decides the sort direction in InitParetoChartsDatasets.
        /// </summary>
        internal int
            barOrient = NBarPlot.ORIENTATION_VERTICAL;

        /// <summary>
        /// Read only when InitDefaults constructs the two line marker plots, so changing
        /// LineMarkerType affects nothing until InitDefaults runs again.
        /// </summary>
        internal int lineMarkerType = SpecialSymbols.SolidDiamond;
        /// <summary>
        /// Passed to the bar plots as NumFmt. Any value other than PERCENT_FORMAT also switches the
        /// cumulative axis labels to plain numbers during BuildChart.
        /// </summary>
        internal int numFmt = NumericFormat.NUMBER_FORMAT;

        /// <summary>
        /// ParetoBarStep and ParetoLineY reverse the sort direction. ParetoBar, ParetoLine and
        /// their Coordinate forms pin the cumulative axis to 0..1, and every other type autoscales
        /// it.
        /// </summary>
        internal JalleRio.ChartType chtType = ChartType.ParetoBar;

        /// <summary>
        /// Index of the last clicked bar; -1 means none, and SetClickedBarColor does nothing while
        /// the value is negative.
        /// </summary>
        internal int barClick = -1;

        internal Color barColor = Color.Transparent;


        /// <summary>
        /// Fraction of each unit slot that a bar fills: 0.85 for flat bars and 0.65 for 3D.
        /// InitDefaults and BuildChart both derive it from threeD, and the cumulative points are
        /// offset from the bar centres by half this width.
        /// </summary>
        internal double interBarWidth = 0.85;
        internal bool threeD = false;
        internal string countCol = string.Empty;

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Applies the designer settings, then builds the default chart objects with no categories;
        /// add data and call BuildChart afterwards.
        /// </summary>
        public ParetoChart()
        {
            InitializeComponent();

            InitDefaults();
        }

        /// <summary>
        /// Loads the arrays as categories. InitParetoChart also runs InitDefaults, so the chart is
        /// ready for BuildChart.
        /// </summary>
        public ParetoChart(double[] categoryitems
            , string[] stringitems
            , double[] dispitems
            , string[] labelitems
            )
        {
            InitializeComponent();

            InitParetoChart(categoryitems
            , stringitems
            , dispitems
            , labelitems);
        }


        /// <summary>
        /// Recreates every orientation-specific chart object and binds it to its coordinate system,
        /// dropping objects built earlier along with any styling applied to them through the
        /// properties. The datasets and coordinate systems themselves are kept. It runs from both
        /// constructors and from InitParetoChart, so reloading data that way also resets titles,
        /// fonts and label templates to these defaults.
        /// </summary>
        private void InitDefaults()
        {
            VgraphBackground = new Background(
                VcoordinateSystemCounts,
                0, Color.White);

            VplotBackground = new Background(
                VcoordinateSystemCounts,
                1, Color.White);

            HgraphBackground = new Background(
                HcoordinateSystemCounts,
                0, Color.White);

            HplotBackground = new Background(
                HcoordinateSystemCounts,
                1, Color.White);

            VxAxis = new LinearAxis(VcoordinateSystemCounts, 0);
            VyAxisCount = new LinearAxis(VcoordinateSystemCounts, 1);
            VyAxisCumulative = new LinearAxis(
                VcoordinateSystemCumulative, 1);
            HyAxis = new LinearAxis(HcoordinateSystemCounts, 1);
            HxAxisCounts = new LinearAxis(HcoordinateSystemCounts, 0);
            HxAxisCumulative = new LinearAxis(
                HcoordinateSystemCumulative, 0);

            // Ticks sit at 0.5, 1.5 and onward, one per unit. These are the bar centres
            // InitParetoChartsDatasets produces, so each category label lands under its bar.
            VxAxis.AxisTickOrigin = 0.5;
            VxAxis.AxisTickSpace = 1.0;
            VxAxis.AxisMinorTicksPerMajor = 1;

            HyAxis.AxisTickOrigin = 0.5;
            HyAxis.AxisTickSpace = 1.0;
            HyAxis.AxisMinorTicksPerMajor = 1;

            // These intercepts use the scales as they stand at construction. After autoscaling,
            // BuildChart moves the vertical cumulative axis to the category axis maximum and the
            // horizontal count axis to its category axis maximum.
            VyAxisCumulative.SetAxisIntercept(
                VcoordinateSystemCounts.ScaleMaxX);
            VyAxisCumulative.SetAxisTickDir(
                NLinearAxis.POSITION_RIGHT_OR_ABOVE);

            HxAxisCounts.SetAxisIntercept(
                VcoordinateSystemCumulative.ScaleMaxX);
            HxAxisCounts.SetAxisTickDir(
                NLinearAxis.POSITION_RIGHT_OR_ABOVE);

            VxAxisLab = new StringAxisLabels(VxAxis);
            VxAxisLab.SetColor(Color.Black);

            HyAxisLab = new StringAxisLabels(HyAxis);
            HyAxisLab.SetColor(Color.Black);

            VyAxisLabCounts = new NumericAxisLabels(VyAxisCount);
            VyAxisLabCounts.SetAxisLabelsDecimalPos(0);

            HxAxisLabCounts = new NumericAxisLabels(HxAxisCounts);
            HxAxisLabCounts.SetAxisLabelsDecimalPos(0);
            HxAxisLabCounts.AxisLabelsDir = NAxisLabels.COMPASS_EAST;
            HxAxisLabCounts.AxisLabelsTickOffsetY = 15;

            // The cumulative labels start as a percent axis with no decimals; BuildChart switches
            // them to plain numbers whenever numFmt is not PERCENT_FORMAT.
            VyAxisLabCumulative = new NumericAxisLabels(VyAxisCumulative);
            VyAxisLabCumulative.SetColor(Color.Black);
            VyAxisLabCumulative.SetAxisLabelsDecimalPos(0);
            VyAxisLabCumulative
                .SetAxisLabelsFormat(NAxisLabels.PERCENT_AXIS);
            VyAxisLabCumulative.AxisLabelsDir
                = NAxisLabels.COMPASS_EAST;
            VyAxisLabCumulative.AxisLabelsTickOffsetX = 15;

            HxAxisLabCumulative = new NumericAxisLabels(HxAxisCumulative);
            HxAxisLabCumulative.SetColor(Color.Black);
            HxAxisLabCumulative.SetAxisLabelsDecimalPos(0);
            HxAxisLabCumulative.SetAxisLabelsFormat(
                NAxisLabels.PERCENT_AXIS);

            VyAxisTitleCounts = new AxisTitle(VyAxisCount,
                defaultAxisLabelsFont, JalleRio.ChartStr.Count);

            HxAxisTitleCounts = new AxisTitle(HxAxisCounts,
                defaultAxisLabelsFont, JalleRio.ChartStr.Count);

            VyAxisTitleCumulative = new AxisTitle(
                VyAxisCumulative,
                defaultAxisLabelsFont, 
                JalleRio.ChartStr.CumulativePercent);

            VyAxisTitleCumulative.YJust
                = NumericLabel.JUSTIFY_TOP;

            HxAxisTitleCumulative = new AxisTitle(HxAxisCumulative,
                defaultAxisLabelsFont, 
                JalleRio.ChartStr.CumulativePercent);

            HxAxisTitleCounts.YJust
                = NumericLabel.JUSTIFY_TOP;

            VyGrid = new Grid(VxAxis, VyAxisCount,
                Grid.X_SIDE, 0);

            VxGrid = new Grid(VxAxis, VyAxisCount,
                Grid.Y_SIDE, 0);

            HyGrid = new Grid(HxAxisCounts, HyAxis,
                Grid.X_SIDE, 0);

            HxGrid = new Grid(HxAxisCounts, HyAxis,
                Grid.Y_SIDE, 0);

            // Initialize cumulative line plots

            VlineMarkerPlot = new SimpleLineMarkerPlot(
                VcoordinateSystemCumulative,
                cumulativeFreqDataset,
                lineMarkerType,
                lineAttrib,
                symbolAttrib, 0, 0);

            // Both line plots share cumulativeFreqDataset and the same line and symbol attributes;
            // only the coordinate system differs.
            HlineMarkerPlot = new SimpleLineMarkerPlot(
                HcoordinateSystemCumulative,
                cumulativeFreqDataset,
                lineMarkerType,
                lineAttrib,
                symbolAttrib, 0, 0);

            // The label template is fetched, restyled and set back, so the line's point labels
            // show each running total in percent format above its point.
            VlineMarkerPlotDataValue
                = VlineMarkerPlot.GetPlotLabelTemplate();

            VlineMarkerPlotDataValue
                .SetTextFont(defaultAxisLabelsFont);

            VlineMarkerPlotDataValue.SetNumericFormat(
                NumericFormat.PERCENT_FORMAT);

            VlineMarkerPlotDataValue.SetColor(Color.Black);

            VlineMarkerPlot.SetBarDatapointLabelPosition(
                DataValueLabel.POSITION_ABOVE);

            VlineMarkerPlot.SetPlotLabelTemplate(
                VlineMarkerPlotDataValue);

            HlineMarkerPlotDataValue
                = HlineMarkerPlot.GetPlotLabelTemplate();

            HlineMarkerPlotDataValue
                .SetTextFont(defaultAxisLabelsFont);

            HlineMarkerPlotDataValue.SetNumericFormat(
                NumericFormat.PERCENT_FORMAT);

            HlineMarkerPlotDataValue.SetColor(Color.Black);

            HlineMarkerPlot.SetBarDatapointLabelPosition(
                DataValueLabel.POSITION_ABOVE);

            HlineMarkerPlot.SetPlotLabelTemplate(
                HlineMarkerPlotDataValue);


            // Initialize bar plot with single dataset
            if (threeD)
            {
                interBarWidth = 0.65;
            }
            else
            {
                interBarWidth = 0.85;
            }
            // Both bar plots are given frequencyDataset and barAttrib; which one appears depends
            // on barOrient at build time.
            VbarPlot = new ParetoBarPlot3D(VcoordinateSystemCounts,
                frequencyDataset, interBarWidth,
                0.0, barAttrib, 1);

            VbarPlot.BarJust = DataValueLabel.JUSTIFY_CENTERED;

            HbarPlot = new ParetoBarPlot3D(HcoordinateSystemCounts,
                frequencyDataset, interBarWidth,
                0.0, barAttrib, 1);

            HbarPlot.BarJust = DataValueLabel.JUSTIFY_CENTERED;

            VbarPlot.ThreeD = threeD;
            HbarPlot.ThreeD = threeD;

            // BuildChart later sets the vertical template's xJust to 0 in 3D mode and to 1
            // otherwise; the horizontal template stays at 1.
            VbarPlot.PlotLabelTemplate.xJust = 1;
            HbarPlot.PlotLabelTemplate.xJust = 1;

            VbarDataValue = VbarPlot.GetPlotLabelTemplate();
            VbarDataValue.SetTextFont(defaultAxisLabelsFont);
            VbarDataValue.SetNumericFormat(NumericFormat.NUMBER_FORMAT);
            VbarDataValue.SetColor(Color.Black);
            VbarPlot.SetBarDatapointLabelPosition(
                DataValueLabel.POSITION_ABOVE);

            VbarPlot.SetPlotLabelTemplate(VbarDataValue);
            VbarPlot.SetShowDatapointValue(true);

            HbarDataValue = HbarPlot.GetPlotLabelTemplate();
            HbarDataValue.SetTextFont(defaultAxisLabelsFont);
            HbarDataValue.SetNumericFormat(NumericFormat.NUMBER_FORMAT);
            HbarDataValue.SetColor(Color.Black);
            HbarPlot.SetBarDatapointLabelPosition(
                DataValueLabel.POSITION_ABOVE);

            HbarPlot.SetPlotLabelTemplate(HbarDataValue);
            HbarPlot.SetShowDatapointValue(true);

            // Titles are bound to the vertical counts coordinate system but are added in both
            // layouts.
            mainTitle = new ChartTitle(
                VcoordinateSystemCounts,
                defaultMainTitleFont, "Pareto Diagram", 0, 0);

            subHead = new ChartTitle(
                VcoordinateSystemCounts,
                defaultSubHeadFont, "", 1, 0);

            subHead3 = new ChartTitle(
                VcoordinateSystemCounts,
                defaultSubHeadFont, "", 3, 0);

            footer = new ChartTitle(
                VcoordinateSystemCounts,
                defaultFooterFont, "", 2, 0);

            datatooltip.XValueTemplate.TextFont
                = defaultToolTipFont;
            datatooltip.YValueTemplate.TextFont
                = defaultToolTipFont;
            datatooltip.TextTemplate.TextFont
                = defaultToolTipFont;
            datatooltip.SetChartObjComponent(this);
            // Tooltip Y values get two more decimals than the count axis labels have at this
            // point, which is 2 once those labels are set to 0 decimals.
            int decpos = VyAxisLabCounts.AxisLabelsDecimalPos + 2;
            NumericLabel label = (NumericLabel)datatooltip.YValueTemplate;
            label.DecimalPos = decpos;
            datatooltip.GetToolTipSymbol().SetSymbolNumber(-1);
            datatooltip.SetEnable(true);
        }


        /// <summary>
        /// Use this function to remove category itmes from the
        /// dataset.  This function does not actually init the
        /// graph array. 
        /// </summary>
        public void ClearCategories()
        {
            // Clearing the flag makes the next BuildChart rebuild the sorted copies and datasets
            // from the now empty lists; until then the sorted arrays and datasets keep their old
            // contents.
            BarCountValues.Clear();
            BarLabelStrings.Clear();
            CumulativeLineValues.Clear();
            CumulativeLabelStrings.Clear();
            datasetInitFlag = false;
        }


        /// <summary>
        /// Replaces this chart's category lists, datasets, coordinate systems and chart objects
        /// with clones taken from source, and copies bar width, orientation, clicked bar, bar
        /// colour and frame. A null source leaves the chart unchanged. Fields not assigned here,
        /// such as threeD, chtType, numFmt, interBarWidth, datasetInitFlag and the sorted arrays,
        /// keep this chart's values.
        /// </summary>
        public void Copy(ParetoChart source)
        {
            if (source != null)
            {
                base.Copy(source);

                BarLabelStrings
                    = (StringArray)source.BarLabelStrings.Clone();

                BarCountValues
                    = (DoubleArray)source.BarCountValues.Clone();

                CumulativeLineValues
                    = (DoubleArray)source
                    .CumulativeLineValues.Clone();

                CumulativeLabelStrings = (StringArray)source
                    .CumulativeLabelStrings.Clone();

                frequencyDataset
                    = (SimpleDataset)source.frequencyDataset.Clone();

                VcoordinateSystemCounts
                    = (CartesianCoordinates)source
                    .VcoordinateSystemCounts.Clone();

                HcoordinateSystemCounts
                    = (CartesianCoordinates)source
                    .HcoordinateSystemCounts.Clone();

                VgraphBackground
                    = (Background)source.VgraphBackground.Clone();

                VplotBackground
                    = (Background)source.VplotBackground.Clone();

                HgraphBackground
                    = (Background)source.HgraphBackground.Clone();

                HplotBackground
                    = (Background)source.HplotBackground.Clone();

                VxAxis
                    = (LinearAxis)source.VxAxis.Clone();

                VyAxisCount
                    = (LinearAxis)source.VyAxisCount.Clone();

                VxAxisLab
                    = (StringAxisLabels)source.VxAxisLab.Clone();

                VyAxisLabCounts
                    = (NumericAxisLabels)source
                    .VyAxisLabCounts.Clone();

                VyAxisTitleCounts
                    = (AxisTitle)source.VyAxisTitleCounts.Clone();

                VyGrid
                    = (Grid)source.VyGrid.Clone();

                VbarPlot
                    = (ParetoBarPlot3D)source.VbarPlot.Clone();

                VbarDataValue
                    = (NumericLabel)source.VbarDataValue.Clone();

                HyAxis
                    = (LinearAxis)source.HyAxis.Clone();

                HxAxisCounts
                    = (LinearAxis)source.HxAxisCounts.Clone();

                HyAxisLab
                    = (StringAxisLabels)source.HyAxisLab.Clone();

                HxAxisLabCounts
                    = (NumericAxisLabels)source
                    .HxAxisLabCounts.Clone();

                HxAxisTitleCounts
                    = (AxisTitle)source.HxAxisTitleCounts.Clone();

                VyGrid
                    = (Grid)source.VyGrid.Clone();

                VbarPlot
                    = (ParetoBarPlot3D)source.VbarPlot.Clone();

                VbarDataValue
                    = (NumericLabel)source.VbarDataValue.Clone();

                HyGrid
                    = (Grid)source.HyGrid.Clone();

                HbarPlot
                    = (ParetoBarPlot3D)source.HbarPlot.Clone();

                HbarDataValue
                    = (NumericLabel)source.HbarDataValue.Clone();

                mainTitle
                    = (ChartTitle)source.mainTitle.Clone();

                subHead
                    = (ChartTitle)source.subHead.Clone();

                subHead3
                    = (ChartTitle)source.subHead3.Clone();

                footer
                    = (ChartTitle)source.footer.Clone();

                datatooltip
                    = (ParetoToolTip)source.datatooltip.Clone();

                cumulativeFreqDataset
                    = (SimpleDataset)source
                    .cumulativeFreqDataset.Clone();

                VcoordinateSystemCumulative
                    = (CartesianCoordinates)source
                    .VcoordinateSystemCumulative.Clone();

                HcoordinateSystemCumulative
                    = (CartesianCoordinates)source
                    .HcoordinateSystemCumulative.Clone();

                VyAxisCumulative
                    = (LinearAxis)source.VyAxisCumulative.Clone();

                VyAxisTitleCumulative
                    = (AxisTitle)source.VyAxisTitleCumulative.Clone();

                VyAxisLabCumulative
                    = (NumericAxisLabels)source
                    .VyAxisLabCumulative.Clone();

                VlineMarkerPlot
                    = (SimpleLineMarkerPlot)source
                    .VlineMarkerPlot.Clone();

                VlineMarkerPlotDataValue
                    = (NumericLabel)source
                    .VlineMarkerPlotDataValue.Clone();

                HxAxisCumulative
                    = (LinearAxis)source.HxAxisCumulative.Clone();

                HxAxisTitleCumulative = (AxisTitle)source
                    .HxAxisTitleCumulative.Clone();

                HxAxisLabCumulative = (NumericAxisLabels)source
                    .HxAxisLabCumulative.Clone();

                HlineMarkerPlot = (SimpleLineMarkerPlot)source
                    .HlineMarkerPlot.Clone();

                HlineMarkerPlotDataValue
                    = (NumericLabel)source
                    .HlineMarkerPlotDataValue.Clone();

                barWidth = source.barWidth;

                barOrient = source.barOrient;

                barClick = source.barClick;

                barColor = source.barColor;


                graphBorder
                    = (Rectangle2D)source.graphBorder.Clone();
            }
        }


        /// <summary>
        /// Replaces all categories with the given arrays, one entry at a time. A label missing
        /// because stringitems is shorter becomes an empty string, but dispitems and
        /// cumulativeitems are indexed unchecked, so they must be at least as long as
        /// categoryitems. With an empty categoryitems the lists end up empty and datasetInitFlag is
        /// not cleared.
        /// </summary>
        public void InitParetoChart(
            double[] categoryitems,
            string[] stringitems,
            double[] dispitems,
            string[] cumulativeitems)
        {
            string label = "";

            // Remove old category items
            BarCountValues.Clear();
            BarLabelStrings.Clear();
            CumulativeLineValues.Clear();
            CumulativeLabelStrings.Clear();

            for (int i = 0; i < categoryitems.Length; i++)
            {
                label = "";

                if (i < stringitems.Length)
                    label = stringitems[i];
                
                AddCategoryItem(categoryitems[i],
                    label,
                    dispitems[i],
                    cumulativeitems[i]);
            }

            // must set X Axis Labels before calculating
            // plot area
            InitDefaults();
        }


        /// <summary>
        /// Sorts both category type items by category type item, will sort
        /// first by xvalue then by string value.
        /// </summary>
        public void SortCategoryItems(DoubleArray categoryitems
            , StringArray stringitems
            , DoubleArray displayitems
            , StringArray stringdisp
            , bool ascending)
        {
            // Reorders all four arrays in place by the values of the first, keeping them parallel;
            // each must be at least as long as categoryitems. A last entry whose label starts with
            // ChartStr.OtherBar is kept out of the sort. Example: values [3, 7, 5, Other 2] give
            // [7, 5, 3, 2] descending and [2, 3, 5, 7] ascending.
            int i, j;
            int ct = categoryitems.Length;
            bool leaveFirst = false;

            // don't sort other
            if (ct > 0 && stringitems[ct - 1].StartsWith(JalleRio.ChartStr.OtherBar))
            {
                ct -= 1;
                leaveFirst = true;
            }


            CategoryItemSortClass[]
                sortItems = new CategoryItemSortClass[ct];

            // Snapshots are needed because the write-back loop overwrites the very arrays it reads
            // from; j always indexes the original order.
            DoubleArray oldcategoryitems
                = (DoubleArray)categoryitems.Clone();

            StringArray oldstringitems
                = (StringArray)stringitems.Clone();

            DoubleArray oldisplayitems
                = (DoubleArray)displayitems.Clone();

            StringArray oldstringdisp
                = (StringArray)stringdisp.Clone();

            // Init a temp array with old value and index
            for (i = 0; i < ct; i++)
            {
                sortItems[i] = new CategoryItemSortClass(
                    i,
                    oldcategoryitems[i],
                    oldstringitems[i]);
            }
            // do a sort

            Array.Sort(sortItems);

            // write back new value
            for (i = 0; i < ct; i++)
            {

                // Array.Sort leaves sortItems in ascending value order, so the descending case
                // reads it from the end.
                if (ascending)
                {
                    j = sortItems[i].index;
                }
                else
                {
                    j = sortItems[ct - i - 1].index;
                }

                // In ascending order with an Other entry, the sorted items shift one slot right to
                // leave index 0 for it. In descending order the last slot is never written, so it
                // keeps the Other entry.
                if (ascending & leaveFirst)
                {
                    categoryitems[i + 1] = oldcategoryitems[j];
                    stringitems[i + 1] = oldstringitems[j];
                    displayitems[i + 1] = oldisplayitems[j];
                    stringdisp[i + 1] = oldstringdisp[j];
                }
                else
                {
                    categoryitems[i] = oldcategoryitems[j];
                    stringitems[i] = oldstringitems[j];
                    displayitems[i] = oldisplayitems[j];
                    stringdisp[i] = oldstringdisp[j];
                }
            }

            // The Other entry is the old last element and is moved to the front.
            if (ascending & leaveFirst)
            {
                j = oldcategoryitems.Length - 1;
                categoryitems[0] = oldcategoryitems[j];
                stringitems[0] = oldstringitems[j];
                displayitems[0] = oldisplayitems[j];
                stringdisp[0] = oldstringdisp[j];
            }
        }



        /// <summary>
        /// Appends one category to all four lists and returns its index, for example 2 for the
        /// third item. The flag is cleared so the next BuildChart re-sorts and rebuilds the
        /// datasets with the new item included.
        /// </summary>
        public int AddCategoryItem(double barValue, string barLabel, 
            double cumulativeValue, string cumulativeLabel)
        {
            int catNumber;

            BarCountValues.Add(barValue);
            BarLabelStrings.Add(barLabel);
            CumulativeLineValues.Add(cumulativeValue);
            CumulativeLabelStrings.Add(cumulativeLabel);
            datasetInitFlag = false;

            catNumber = BarCountValues.Length - 1;

            return catNumber;
        }


        /// <summary>
        /// Builds into this control itself.
        /// </summary>
        public void BuildChart()
        {
            BuildChart(this);
        }


        /// <summary>
        /// Derives the plotted data: sorted copies of the four lists, the frequency dataset for the
        /// bars and the cumulative dataset of running totals. It then sets datasetInitFlag so
        /// BuildChart reuses the result. Except for ParetoBarStep and ParetoLineY, vertical charts
        /// sort descending (largest bar at the left) and horizontal charts ascending (largest at
        /// the top of a 0..N axis), with any Other entry at the far end.
        /// </summary>
        public void InitParetoChartsDatasets()
        {
            double totalItems;

            // Set up sorted datasets, sorted in descending order, 
            // with Other Last

            sortedCategoryValues
                = (DoubleArray)BarCountValues.Clone();

            sortedCategoryStrings
                = (StringArray)BarLabelStrings.Clone();

            sortedDisplayValues
                = (DoubleArray)CumulativeLineValues.Clone();

            sortedDispCategoryStrings
                = (StringArray)CumulativeLabelStrings.Clone();

            totalItems = SPCArrayStatistics
                .GetSum(sortedCategoryValues);

            bool ascending = (barOrient == (int)ChartOrientation.Horizontal);

            // These two types invert the direction chosen from the orientation.
            if (chtType == ChartType.ParetoBarStep
                || chtType == ChartType.ParetoLineY)
            {
                ascending = !ascending;
            }

            SortCategoryItems(sortedCategoryValues,
                sortedCategoryStrings,
                sortedDisplayValues,
                sortedDispCategoryStrings,
                ascending);

            int numitems = sortedCategoryValues.Length;
            double[] xValue = new double[numitems];
            double[] xMultByWidth = new double[numitems];
            double[] yValue = new double[numitems];
            double[] runningTotal = new double[numitems];

            // Now set up Counts dataset
            // make bar width = 1 by default


            barWidth = 1;
            double totalCount = 0;
            int i;

            // init the non-varying part of the x axis dataset
            for (i = 0; i < numitems; i++)
            {
                // Bar i is centred at 0.5 + i, and xMultByWidth[i] = i is the start of its slot.
                // The running total adds the display values, not the bar counts, so the line can
                // follow a different measure than the bars.
                xValue[i] = 0.5 + i * barWidth;
                xMultByWidth[i] = i * barWidth;
                yValue[i] = sortedCategoryValues[i];
                totalCount += sortedDisplayValues[i];
                runningTotal[i] = totalCount;
            }

            if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
            {
                frequencyDataset.InitDataset("Frequency",
                    xValue, yValue);

                // calc dataset for line, x data are shifted versions
                // of the bar chart
                double[] cumxData = new double[numitems];
                // Each cumulative point sits on the right edge of its bar: slot start plus 1,
                // minus the half gap (1 - w) / 2. With w = 0.85, bar 0 spans 0.075 to 0.925 and
                // its point lies at x = 0.925.
                for (i = 0; i < numitems; i++)
                {
                    cumxData[i] = xMultByWidth[i] + 1.0;
                }

                // this needs to be adjusted for nondefault interbarwidth
                for (i = 0; i < numitems; i++)
                {
                    cumxData[i] -= (1.0 - interBarWidth) / 2.0;
                }

                cumulativeFreqDataset.InitDataset(
                    "Cumulative Frequency", 
                    cumxData, runningTotal);
            }
            else
            {
                // Horizontal bars swap the axes, so counts become X and bar centres become Y.
                frequencyDataset.InitDataset("Frequency",
                    yValue, xValue);

                double[] cumyData = new double[numitems];
                totalCount = 0.0;
                // calc dataset for line, x data are shifted versions
                // of the bar chart
                for (int n = 0; n < numitems; n++)
                {
                    cumyData[(numitems - n - 1)]
                        = (xMultByWidth[n]);

                    totalCount += sortedDisplayValues[(numitems - n - 1)];
                    runningTotal[n] = totalCount;
                }

                // this needs to be adjusted for nondefault interbarwidth
                for (i = 0; i < numitems; i++)
                {
                    cumyData[i] += (1.0 - interBarWidth) / 2.0;
                }

                cumulativeFreqDataset.InitDataset(
                    "Cumulative Frequency", 
                    runningTotal, cumyData);
            }

            // Example: display values summing to 40 give Scale2StopY = 44.
            Scale2StopY = 1.1 * totalCount;
            datasetInitFlag = true;
        }


        /// <summary>
        /// Lays out the chart for the current orientation and registers it in chartVu. It refreshes
        /// bar width and 3D settings, rebuilds the datasets if they are stale, resizes graphBorder
        /// from the label widths and scales both coordinate systems. It then adds backgrounds,
        /// axes, labels, grids, bars, titles, the cumulative axis and the line, in that order.
        /// </summary>
        public void BuildChart(ChartView chartVu)
        {
            // kluge - to set width when switching types
            if (threeD)
            {
                // Width and label justification follow threeD here too, so toggling ThreeD between
                // builds takes effect. They are set before the dataset step because the cumulative
                // offsets computed there read interBarWidth.
                interBarWidth = 0.65;
                VbarPlot.PlotLabelTemplate.xJust = 0;
            }
            else
            {
                interBarWidth = 0.85;
                VbarPlot.PlotLabelTemplate.xJust = 1;
            }

            Datatooltip.ChartType = ChartType;

            VbarPlot.barWidth = interBarWidth;
            HbarPlot.barWidth = interBarWidth;

            VbarPlot.ThreeD = threeD;
            HbarPlot.ThreeD = threeD;

            if (!datasetInitFlag)
                InitParetoChartsDatasets();

            // With resetOnDraw off, the AddChartObject calls below add to whatever the view
            // already holds.
            if (resetOnDraw)
            {
                chartVu.ResetChartObjectList();
                chartVu.ResetMouseListeners();
            }

            // Only the cumulative axis labels switch format; the line's point labels keep the
            // percent format set in InitDefaults.
            if (numFmt != NumericFormat.PERCENT_FORMAT)
            {
                HxAxisLabCumulative.SetAxisLabelsFormat(
                    NumericFormat.NUMBER_FORMAT);

                VyAxisLabCumulative.SetAxisLabelsFormat(
                    NumericFormat.NUMBER_FORMAT);
            }

            // Width of the widest category label, measured in the current bar-axis font through a
            // temporary StringLabel and a new Graphics for each label. It is later divided by the
            // control size to reserve space for the labels.
            double maxstrlen = 0;

            for (int i = 0; i < BarLabelStrings.Length; i++)
            {
                StringLabel textstr 
                    = new StringLabel(
                    HcoordinateSystemCounts,
                    AxisLabBar.GetTextFont(),
                    BarLabelStrings[i], 0, 0, 1);

                textstr.ChartObjScale.SetCurrentFont(AxisLabBar.GetTextFont());
                double textWidth = textstr.GetTextSizeX(
                    CreateGraphics(),
                    StringAlignment.Near);

                maxstrlen = Math.Max(maxstrlen, textWidth);
            }

            if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
            {
                // With more than 12 labels they are rotated 270 degrees and all shown, so the
                // bottom margin must fit the widest label on end. The fraction is capped at 0.6,
                // otherwise padded by 0.03. Example: Y = 0.2 and labels at 25% of the height give
                // 0.28, so the frame height is 0.95 - 0.28 - 0.2 = 0.47.
                if (BarLabelStrings.Length > 12)
                {
                    maxstrlen /= preferredSize.Height;
                    if (maxstrlen > 0.6)
                    {
                        maxstrlen = 0.6;
                    }
                    else
                    {
                        maxstrlen += 0.03;
                    }

                    AxisLabBar.SetOverlapLabelMode(
                        StringAxisLabels.SHOW_ALL);

                    AxisLabBar.SetTextRotation(270);
                    VbarPlot.RotateIt = true;

                    graphBorder = new Rectangle2D(
                        0.1,
                        graphBorder.Y,
                        0.8,
                        0.95 - maxstrlen - graphBorder.Y);
                }
                else
                {
                    // With 12 or fewer labels they may rotate on overlap, and the frame height is
                    // 0.9 - Y, which is 0.7 for the default Y of 0.2.
                    AxisLabBar.SetOverlapLabelMode(
                        StringAxisLabels.ROTATIONS_ALLOWED);

                    graphBorder = new Rectangle2D(
                        0.1,
                        graphBorder.Y,
                        0.8,
                        0.9 - graphBorder.Y);
                }

                // Both coordinate systems get identical frames so the line overlays the bars. Each
                // gets its own clone so neither shares the graphBorder instance that the next
                // build replaces.
                VcoordinateSystemCounts.GraphBorderFrame
                    = (Rectangle2D)graphBorder.Clone();

                VcoordinateSystemCumulative.GraphBorderFrame
                    = (Rectangle2D)graphBorder.Clone();

                VbarPlot.barOrient = barOrient;

                // init datasets for autoscale here
                double XmaxCounts
                    = frequencyDataset
                    .GetDatasetMax(NBarPlot.Y_IND);

                double XmaxCumulative = cumulativeFreqDataset
                    .GetDatasetMax(NBarPlot.Y_IND);

                // These four types pin the cumulative range to 0..1, to match the percent labels,
                // so a running total of 1 reaches the top of the plot. Other types autoscale to
                // the largest running total plus 10 percent.
                if (chtType == ChartType.ParetoBar ||
                    chtType == ChartType.ParetoLine ||
                    chtType == ChartType.ParetoBarCoordinate ||
                    chtType == ChartType.ParetoLineCoordinate)
                {
                    XmaxCumulative = 1.0;
                }
                else
                {
                    LinearAutoScale AutoScaleCumulative
                        = new LinearAutoScale(cumulativeFreqDataset,
                        NBarPlot.Y_IND,
                        LinearAutoScale.Y_IND_PLUS_10_PERCENT);

                    XmaxCumulative = AutoScaleCumulative.FinalMax;
                }

                LinearAutoScale AutoScaleCounts
                    = new LinearAutoScale(frequencyDataset,
                    NBarPlot.Y_IND,
                    LinearAutoScale.Y_IND_PLUS_10_PERCENT);

                XmaxCounts = AutoScaleCounts.FinalMax;

                // X runs from 0 to N so the N unit slots fill the width exactly. The cumulative
                // system uses the same X range, so its bar-edge points line up.
                VcoordinateSystemCounts.ManualScale(0.0,
                    frequencyDataset.XData.Length,
                    0.0,
                    XmaxCounts);

                VcoordinateSystemCumulative.ManualScale(0.0,
                    cumulativeFreqDataset.XData.Length,
                    0.0,
                    XmaxCumulative);

                // The tooltip shows X before Y here; the horizontal branch uses Y_X because the
                // values are on X there.
                Datatooltip.dataToolTipFormat = ToolTip.X_Y;

                chartVu.AddChartObject(VgraphBackground);
                chartVu.AddChartObject(VplotBackground);

                // CalcAutoAxis picks its own ticks, so the one-tick-per-bar layout is applied
                // again afterwards.
                VxAxis.CalcAutoAxis();

                VxAxis.AxisTickOrigin = 0.5;
                VxAxis.AxisTickSpace = 1.0;
                VxAxis.AxisMinorTicksPerMajor = 1;

                chartVu.AddChartObject(VxAxis);

                VyAxisCount.CalcAutoAxis();
                chartVu.AddChartObject(VyAxisCount);

                // Labels come from the sorted strings so each one sits under its bar.
                VxAxisLab.SetAxisLabelsStrings
                    (sortedCategoryStrings.GetElements(),
                        sortedCategoryStrings.Length);

                chartVu.AddChartObject(VxAxisLab);

                VyAxisLabCounts.AxisLabelsDecimalPos = 0;
                chartVu.AddChartObject(VyAxisLabCounts);

                chartVu.AddChartObject(VyAxisTitleCounts);

                chartVu.AddChartObject(VyGrid);
                chartVu.AddChartObject(VxGrid);

                // The bar plot receives the sorted display values and labels to print alongside
                // the counts.
                VbarPlot.DisplayValues = sortedDisplayValues;

                VbarPlot.DisplayLabels
                    = sortedDispCategoryStrings;

                VbarPlot.NumFmt = numFmt;

                chartVu.AddChartObject(VbarPlot);

                chartVu.AddChartObject(mainTitle);

                chartVu.AddChartObject(subHead);

                chartVu.AddChartObject(subHead3);

                chartVu.AddChartObject(footer);

                // The tooltip becomes the view's current mouse listener, after the optional reset
                // above.
                chartVu.SetCurrentMouseListener(datatooltip);

                // The cumulative axis is moved to the right end of the category axis only after
                // that axis's range is known.
                VyAxisCumulative.CalcAutoAxis();

                VyAxisCumulative.SetAxisIntercept
                    (VxAxis.AxisMax);

                VyAxisCumulative.SetAxisTickDir
                    (NLinearAxis.POSITION_RIGHT_OR_ABOVE);

                chartVu.AddChartObject(VyAxisCumulative);

                // When the cumulative axis spans exactly 0 to 1 with percent labels, its labels
                // are set to zero decimals, giving whole percents.
                if (VyAxisCumulative.AxisMin == 0
                    && VyAxisCumulative.AxisMax == 1
                    && VyAxisCumulative.axisLabels.AxisLabelsFormat ==
                    NAxisLabels.PERCENT_AXIS)
                {
                    VyAxisCumulative.axisLabels
                        .SetAxisLabelsDecimalPos(0);
                }

                chartVu.AddChartObject(VyAxisLabCumulative);
                chartVu.AddChartObject(VyAxisTitleCumulative);
                chartVu.AddChartObject(VlineMarkerPlot);
            }
            else // orientation is horizontal
            {
                // Here the labels sit to the left of the bars, so the widest label is taken as a
                // fraction of the control width, capped at 0.75 or padded by 0.03, and becomes the
                // frame's left edge. Example: labels at 20% of the width give x = 0.23 and width
                // 0.72; the height is 0.92 - Y.
                maxstrlen /= preferredSize.Width;

                if (maxstrlen > 0.75)
                {
                    maxstrlen = 0.75;
                }
                else
                {
                    maxstrlen += 0.03;
                }

                graphBorder = new Rectangle2D(
                    maxstrlen,
                    graphBorder.Y,
                    0.95 - maxstrlen,
                    0.92 - graphBorder.Y);

                HcoordinateSystemCounts.GraphBorderFrame
                    = (Rectangle2D)graphBorder.Clone();

                HcoordinateSystemCumulative.GraphBorderFrame
                    = (Rectangle2D)graphBorder.Clone();

                HbarPlot.barOrient = barOrient;

                double XmaxCounts
                    = frequencyDataset
                    .GetDatasetMax(NBarPlot.X_IND);

                double XmaxCumulative
                    = cumulativeFreqDataset
                    .GetDatasetMax(NBarPlot.X_IND);

                if (chtType == ChartType.ParetoBar ||
                    chtType == ChartType.ParetoLine ||
                    chtType == ChartType.ParetoBarCoordinate ||
                    chtType == ChartType.ParetoLineCoordinate)
                {
                    XmaxCumulative = 1.0;
                }
                else
                {
                    // LinearAutoScale is asked for Y_IND, but in horizontal mode the values to
                    // scale lie on X. A copy with X and Y swapped is therefore autoscaled instead,
                    // with its lengths trimmed to the source's point count.
                    SimpleDataset temp = new SimpleDataset(
                        "tw",
                        cumulativeFreqDataset.GetYData(),
                        cumulativeFreqDataset.GetXData());
                    temp.XData.SetLength(
                        cumulativeFreqDataset.XData.Length);
                    temp.YData.SetLength(
                        cumulativeFreqDataset.YData.Length);

                    LinearAutoScale AutoScaleCumulative
                        = new LinearAutoScale(temp,
                        NBarPlot.Y_IND,
                        LinearAutoScale.Y_IND_PLUS_10_PERCENT);

                    XmaxCumulative = AutoScaleCumulative.FinalMax;
                }

                SimpleDataset temp2 = new SimpleDataset(
                    "tw",
                    frequencyDataset.GetYData(),
                    frequencyDataset.GetXData());

                temp2.XData.SetLength(
                    frequencyDataset.XData.Length);

                temp2.YData.SetLength(
                    frequencyDataset.YData.Length);

                LinearAutoScale AutoScaleCounts
                    = new LinearAutoScale(temp2,
                    NBarPlot.Y_IND,
                    LinearAutoScale.Y_IND_PLUS_10_PERCENT);

                XmaxCounts = AutoScaleCounts.FinalMax;

                // The horizontal scales mirror the vertical ones: X is the value range and Y runs
                // from 0 to N over the bar slots.
                HcoordinateSystemCounts.ManualScale(
                    0.0,
                    XmaxCounts,
                    0.0,
                    frequencyDataset.XData.Length);

                HcoordinateSystemCumulative.ManualScale(
                    0.0,
                    XmaxCumulative,
                    0.0,
                    cumulativeFreqDataset.XData.Length);

                Datatooltip.dataToolTipFormat = ToolTip.Y_X;

                chartVu.AddChartObject(HgraphBackground);
                chartVu.AddChartObject(HplotBackground);


                // Only the horizontal layout adds the view's background image, as a best-fit
                // picture anchored bottom-left in the counts coordinate system.
                if (chartVu.ChartBackground != null)
                {
                    Image temp3 = chartVu.ChartBackground;
                    ChartImage bottomLogo = new ChartImage(this.CoordinateSystemCounts,
                       temp3, 0, 0, ChartImage.REC_JUSTIFY_BOTTOM_LEFT,
                       ChartImage.BACKGROUND_STYLE);

                    bottomLogo.SetSizeMode(
                        ChartImage.REC_BEST_FIT);

                    bottomLogo.SetImageSize(new Dimension(1.0, 1.0));
                    bottomLogo.ZOrder = 11;
                    chartVu.AddChartObject(bottomLogo);
                }


                // The ticks are applied again after CalcAutoAxis, as in the vertical branch.
                HyAxis.CalcAutoAxis();

                HyAxis.AxisTickOrigin = 0.5;
                HyAxis.AxisTickSpace = 1.0;
                HyAxis.AxisMinorTicksPerMajor = 1;

                chartVu.AddChartObject(HyAxis);
                HxAxisCounts.CalcAutoAxis();
                // The count axis is moved to the top of the category axis with ticks on the upper
                // side; the cumulative axis gets no intercept here.
                HxAxisCounts.SetAxisIntercept(HyAxis.AxisMax);
                HxAxisCounts.SetAxisTickDir(
                    NLinearAxis.POSITION_RIGHT_OR_ABOVE);

                chartVu.AddChartObject(HxAxisCounts);

                HyAxisLab.SetAxisLabelsStrings
                    (sortedCategoryStrings.GetElements(),
                        sortedCategoryStrings.Length);

                HyAxisLab.SetOverlapLabelMode(
                    StringAxisLabels.SHOW_ALL);

                chartVu.AddChartObject(HyAxisLab);

                HxAxisLabCounts.AxisLabelsDecimalPos = 0;

                chartVu.AddChartObject(HxAxisLabCounts);

                chartVu.AddChartObject(HxAxisTitleCounts);

                chartVu.AddChartObject(HyGrid);
                chartVu.AddChartObject(HxGrid);

                HbarPlot.DisplayValues
                    = sortedDisplayValues;

                HbarPlot.DisplayLabels
                    = sortedDispCategoryStrings;

                HbarPlot.NumFmt = numFmt;

                chartVu.AddChartObject(HbarPlot);

                chartVu.AddChartObject(mainTitle);

                chartVu.AddChartObject(subHead);

                chartVu.AddChartObject(subHead3);

                chartVu.AddChartObject(footer);

                chartVu.SetCurrentMouseListener(datatooltip);

                HxAxisCumulative.CalcAutoAxis();

                chartVu.AddChartObject(HxAxisCumulative);

                // Same whole-percent rule as in the vertical branch.
                if (HxAxisCumulative.AxisMin == 0
                    && HxAxisCumulative.AxisMax == 1
                    && HxAxisCumulative.axisLabels.AxisLabelsFormat ==
                    NAxisLabels.PERCENT_AXIS)
                {
                    HxAxisCumulative.axisLabels
                        .SetAxisLabelsDecimalPos(0);
                }

                chartVu.AddChartObject(HxAxisLabCumulative);

                chartVu.AddChartObject(HxAxisTitleCumulative);

                chartVu.AddChartObject(HlineMarkerPlot);
            }
        }


        /// <summary>
        /// Adds nothing to ChartView.Draw.
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);
        }


        /// <summary>
        /// Returns the live list, not a copy. Changing it directly bypasses AddCategoryItem and
        /// leaves datasetInitFlag as it is, so BuildChart may keep drawing the old datasets.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StringArray CategoryStrings
        {
            get
            {
                return BarLabelStrings;
            }
        }


        /// <summary>
        /// Live list of bar values, subject to the same rule as CategoryStrings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DoubleArray CategoryValues
        {
            get
            {
                return BarCountValues;
            }
        }


        /// <summary>
        /// Live list of the amounts summed into the cumulative line.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DoubleArray DisplayValues
        {
            get
            {
                return CumulativeLineValues;
            }
        }


        /// <summary>
        /// Null is ignored. The font only reaches axis titles and value labels when InitDefaults
        /// next runs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        static public Font DefaultAxisLabelsFont
        {
            get
            {
                return defaultAxisLabelsFont;
            }
            set
            {
                if (value != null)
                    defaultAxisLabelsFont = value;
            }
        }


        /// <summary>
        /// Shared by both bar plots; segments coloured through setBarColor carry their own
        /// attribute objects.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartAttribute BarAttrib
        {
            get
            {
                return barAttrib;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartAttribute LineAttrib
        {
            get
            {
                return lineAttrib;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartAttribute SymbolAttrib
        {
            get
            {
                return symbolAttrib;
            }
        }


        /// <summary>
        /// Returns the copy for the current orientation, so set BarOrient before styling through
        /// it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NumericLabel LineMarkerPlotDataValue
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VlineMarkerPlotDataValue;
                }
                return HlineMarkerPlotDataValue;
            }
        }


        /// <summary>
        /// InitParetoChartsDatasets resets barWidth to 1, so a value set here lasts only until the
        /// datasets are rebuilt.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double BarWidth
        {
            get
            {
                return barWidth;
            }
            set
            {
                barWidth = value;
            }
        }


        /// <summary>
        /// Stored and returned by reference; BuildChart replaces it with a new rectangle that keeps
        /// only its Y.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle2D DefaultGraphBorder
        {
            get
            {
                return graphBorder;
            }
            set
            {
                graphBorder = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NumericLabel BarDataValue
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VbarDataValue;
                }
                return HbarDataValue;
            }
        }



        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        static public Font DefaultMainTitleFont
        {
            get
            {
                return defaultMainTitleFont;
            }
            set
            {
                if (value != null)
                    defaultMainTitleFont = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        static public Font DefaultSubHeadFont
        {
            get
            {
                return defaultSubHeadFont;
            }
            set
            {
                if (value != null)
                    defaultSubHeadFont = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        static public Font DefaultFooterFont
        {
            get
            {
                return defaultFooterFont;
            }
            set
            {
                if (value != null)
                    defaultFooterFont = value;
            }
        }


        /// <summary>
        /// Unlike the other font setters, this one stores null as given.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        static public Font DefaultToolTipFont
        {
            get
            {
                return defaultToolTipFont;
            }
            set
            {
                defaultToolTipFont = value;
            }
        }


        /// <summary>
        /// Holds sorted data only after InitParetoChartsDatasets has run.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SimpleDataset FrequencyDataset
        {
            get
            {
                return frequencyDataset;
            }
        }


        /// <summary>
        /// Like the other orientation-dependent getters below, returns the V object while barOrient
        /// is vertical and the H object otherwise.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CartesianCoordinates
            CoordinateSystemCounts
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VcoordinateSystemCounts;
                }
                return HcoordinateSystemCounts;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Background GraphBackground
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VgraphBackground;
                }
                return HgraphBackground;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Background PlotBackground
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VplotBackground;
                }
                return HplotBackground;
            }
        }


        /// <summary>
        /// The category axis: the X axis in vertical mode and the Y axis in horizontal mode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LinearAxis AxisBar
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VxAxis;
                }
                return HyAxis;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LinearAxis
            AxisCount
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VyAxisCount;
                }
                return HxAxisCounts;
            }
        }


        /// <summary>
        /// BuildChart reads this property's font to measure label widths, so changing the font
        /// alters the reserved label space.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StringAxisLabels
            AxisLabBar
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VxAxisLab;
                }
                return HyAxisLab;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NumericAxisLabels
            AxisLabCounts
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VyAxisLabCounts;
                }
                return HxAxisLabCounts;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxisTitle AxisTitleCounts
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VyAxisTitleCounts;
                }
                return HxAxisTitleCounts;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Grid YGrid
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VyGrid;
                }
                return HyGrid;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Grid XGrid
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VxGrid;
                }
                return HxGrid;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ParetoBarPlot3D BarPlot
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VbarPlot;
                }
                return HbarPlot;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead
        {
            get
            {
                return subHead;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead3
        {
            get
            {
                return subHead3;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle MainTitle
        {
            get
            {
                return mainTitle;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle Footer
        {
            get
            {
                return footer;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ParetoToolTip Datatooltip
        {
            get
            {
                return datatooltip;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SimpleDataset CumulativeFreqDataset
        {
            get
            {
                return cumulativeFreqDataset;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CartesianCoordinates
            CoordinateSystemCumulative
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VcoordinateSystemCumulative;
                }
                return HcoordinateSystemCumulative;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LinearAxis AxisCumulative
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VyAxisCumulative;
                }
                return HxAxisCumulative;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxisTitle AxisTitleCumulative
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VyAxisTitleCumulative;
                }
                return HxAxisTitleCumulative;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NumericAxisLabels
            AxisLabCumulative
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VyAxisLabCumulative;
                }
                return HxAxisLabCumulative;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SimpleLineMarkerPlot LineMarkerPlot
        {
            get
            {
                if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                {
                    return VlineMarkerPlot;
                }
                return HlineMarkerPlot;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Scale2StartY
        {
            get
            {
                return scale2StartY;
            }
            set
            {
                scale2StartY = value;
            }
        }


        /// <summary>
        /// Overwritten on every dataset rebuild.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Scale2StopY
        {
            get
            {
                return scale2StopY;
            }
            set
            {
                scale2StopY = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ResetOnDraw
        {
            get
            {
                return resetOnDraw;
            }
            set
            {
                resetOnDraw = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        static public string DefaultChartFontString
        {
            get
            {
                return defaultChartFontString;
            }
            set
            {
                if (value != null)
                    defaultChartFontString = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LineMarkerType
        {
            get
            {
                return lineMarkerType;
            }
            set
            {
                lineMarkerType = value;
            }
        }


        /// <summary>
        /// Clearing the flag makes the next BuildChart re-sort, since sort direction and dataset
        /// layout both depend on orientation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BarOrient
        {
            get
            {
                return barOrient;
            }
            set
            {
                barOrient = value;
                datasetInitFlag = false;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int NumFmt
        {
            get
            {
                return numFmt;
            }
            set
            {
                numFmt = value;
            }
        }


        /// <summary>
        /// Does not clear datasetInitFlag; the sort direction it affects is applied at the next
        /// dataset rebuild, which data or orientation changes trigger.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public JalleRio.ChartType ChartType
        {
            get
            {
                return chtType;
            }
            set
            {
                chtType = value;
            }
        }


        public int BarClick
        {
            get
            {
                return barClick;
            }
            set
            {
                barClick = value;
            }
        }


        public Color BarColor
        {
            get
            {
                return barColor;
            }
            set
            {
                barColor = value;
            }
        }


        /// <summary>
        /// Takes effect at the next BuildChart, which sets bar width 0.65 or 0.85 and the 3D flag
        /// on both bar plots.
        /// </summary>
        public bool ThreeD
        {
            get { return threeD; }
            set { threeD = value; }
        }

        public string CountCol
        {
            get { return countCol; }
            set { countCol = value; }
        }


        /// <summary>
        /// Disposes the designer components container when disposing, then hands over to the base
        /// control.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "ParetoDiagram";
            this.Size = new System.Drawing.Size(408, 264);

        }
        #endregion


        /// <summary>
        /// Sets color to bar you last clicked on.
        /// </summary>
        /// <param name="newBarColor">The bar color.</param>
        public void SetClickedBarColor(Color newBarColor
            , HatchStyle hatchStyle, Color backColor)
        {
            // Nothing changes until a bar has been clicked.
            if (barClick > -1)
            {
                setBarColor(barClick, newBarColor, hatchStyle, backColor);
            }
        }



        /// <summary>
        /// Set color to item that was selected in a legend.
        /// </summary>
        /// <param name="item">Item that represents index.</param>
        /// <param name="newBarColor">The new bar color.</param>
        public void SetItemBarColor(string item, Color newBarColor
            , HatchStyle hatchStyle, Color backColor, bool paretoVal)
        {
            // Compares the trimmed item with each trimmed sorted label and colours only the first
            // match; if nothing matches, colours stay as they are. With paretoVal, a label is cut
            // at its last double space before comparing, so "Scratch  42%" compares as "Scratch".
            string key = item.Trim();

            for (int i = 0; i < sortedCategoryStrings.Length; i++)
            {
                string val = sortedCategoryStrings[i].Trim();
                if (paretoVal && val.Contains("  "))
                {
                    val = val.Substring(0, val.LastIndexOf("  "));
                }

                if (val == key)
                {
                    // setBarColor counts horizontal bars from the end of the sorted order.
                    if (barOrient != NBarPlot.ORIENTATION_VERTICAL)
                        i = sortedCategoryStrings.Length - i - 1;
                    // Example with 4 horizontal bars: a match at 0 is passed on as 3, and
                    // setBarColor maps it back to segment 4 - 3 - 1 = 0.
                    setBarColor(i, newBarColor, hatchStyle, backColor);
                    return;
                }
            }
        }


        /// <summary>
        /// Colours one bar by its position in sortedCategoryStrings, counted from the end for
        /// horizontal bars (as BarClick is). HatchStyle.Percent90 is treated as a
        /// request for a solid fill; any other style is drawn as a hatch over backColor.
        /// </summary>
        private void setBarColor(int index, Color newBarColor
            , HatchStyle hatchStyle, Color backColor)
        {
            // Each call makes a fresh attribute with a black outline of width 1, so the shared
            // barAttrib is left alone. Segment mode is switched on at the first call and stays on.
            ChartAttribute newBarAttrib = new ChartAttribute(Color.Black,
                1, DashStyle.Solid, newBarColor);

            if (hatchStyle == HatchStyle.Percent90)
            {
                newBarAttrib.CurrentBrush = new SolidBrush(newBarColor);
            }
            else
            {
                newBarAttrib.CurrentBrush = new HatchBrush(hatchStyle
                    , newBarColor, backColor);
            }

            if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
            {
                if (!this.VbarPlot.segmentColorMode)
                {
                    this.VbarPlot.SetSegmentAttributesMode(true);
                }
                this.VbarPlot.SetSegmentAttributes(index, newBarAttrib);
            }
            else
            {
                if (!this.HbarPlot.segmentColorMode)
                {
                    this.HbarPlot.SetSegmentAttributesMode(true);
                }
                this.HbarPlot.SetSegmentAttributes(
                this.frequencyDataset.XData.Length - index - 1, newBarAttrib);
            }
        }



        /// <summary>
        /// Gets the colored bar items for use in a drilldown, as a dictionary
        /// of labelstring, dataColor
        /// </summary>
        public Dictionary<string, Color> GetDrillDownBarColors(
            Color dataColor, bool paretoVal)
        {
            // Returns an empty dictionary until a segment colour has been set on the active bar
            // plot. Otherwise it lists each sorted label whose segment fill differs from dataColor
            // in red, green or blue, ignoring alpha, keyed as in SetItemBarColor. Dictionary.Add
            // throws if two labels reduce to the same key.
            Dictionary<string, Color> dict = new Dictionary<string, Color>();

            // BarPlot picks the plot for the current orientation, so colours set under the other
            // orientation are not reported.
            if (this.BarPlot.segmentColorMode)
            {
                for (int i = 0; i < sortedCategoryStrings.Length; i++)
                {

                    ChartAttribute attrib;
                    if (barOrient == NBarPlot.ORIENTATION_VERTICAL)
                    {
                        attrib = this.VbarPlot.GetSegmentAttributes(i);
                    }
                    else
                    {
                        // Segments follow the dataset, which is in sortedCategoryStrings order.
                        attrib = this.HbarPlot.GetSegmentAttributes(i);
                    }

                    if (attrib != null
                        && (attrib.FillColor.R != dataColor.R 
                        || attrib.FillColor.G != dataColor.G
                        || attrib.FillColor.B != dataColor.B))
                    {

                        string key = sortedCategoryStrings[i];

                        if (paretoVal && key.Contains("  "))
                        {
                            key = key.Substring(0, key.LastIndexOf("  "));
                        }

                        dict.Add(key, attrib.FillColor);
                    }
                }
            }

            return dict;
        }


    }

}
