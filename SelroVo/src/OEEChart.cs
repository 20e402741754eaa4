/*
 * Draws a two-dimensional table of values as grouped bars or line-marker plots on a Cartesian
 * chart, with optional horizontal goal and acceptance lines. Rows of the table are series and
 * columns are data points; each value is a fraction, while goal and accept values are on a 0–100
 * scale and are divided by 100 before use. Data arrives through the constructor or InitOEEChart,
 * and settings arrive through the internal properties. BuildChart then clears the chart and adds
 * everything again: Y range, axes, grids, titles, reference lines, tooltip, legend and the plot
 * itself. IsBarPlot, ChtType and UseSecondGrouping pick the branches BuildChart takes, so set them
 * before building.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

using JalleRio;

namespace SelroVo
{
    public partial class OEEChart : ChartView
    {
        #region Fields

        // Fields
        private bool isCombinedChart = false;
        private bool isThreeD;
        /// <summary>
        /// Setting the ChtType property also updates isCombinedChart. Writing this field directly
        /// does not.
        /// </summary>
        private ChartType chtType = ChartType.threedvert_clustered_bar;

        private StringArray DataLabelStrings = new StringArray();
        /// <summary>
        /// Legend captions for the combined chart. BuildChart reads indexes 0 to 3, so a combined
        /// build needs at least four entries.
        /// </summary>
        List<string> oeeNames = new List<string>();

        /// <summary>
        /// Indexed [row, point]. BuildChart uses dimension 0 as series and dimension 1 as X
        /// positions, and colorBars looks only at row 0.
        /// </summary>
        private double[,] groupData;
        /// <summary>
        /// One label per data point. Its length sets how many X positions BuildChart creates and
        /// which groupData columns it reads, so it must not exceed groupData's second dimension.
        /// </summary>
        private string[] groupDataLabelStrings;

        private Color clickedBarColor = Color.Transparent;
        /// <summary>
        /// Bar width passed to GroupVersaPlotOEE when the bar plot is built.
        /// </summary>
        private double barWidth = 0.75;

        /// <summary>
        /// Every axis, grid, plot, label and title built in BuildChart is attached to this one
        /// coordinate system.
        /// </summary>
        private CartesianCoordinates coordinateSystem;
        private LinearAxis xAxis;
        private SPCStringAxisLabels xAxisLabels = new SPCStringAxisLabels();
        private AxisTitle xAxisTitle = new AxisTitle();

        private LinearAxis yAxisLeft;
        private NumericAxisLabels yAxisLeftLabels = new NumericAxisLabels();
        private AxisTitle yAxisLeftTitle = new AxisTitle();

        /// <summary>
        /// Second Y axis on the same scale. BuildChart moves it to the right edge by setting its
        /// intercept to the X stop value.
        /// </summary>
        private LinearAxis yAxisRight;
        private NumericAxisLabels yAxisRightLabels = new NumericAxisLabels();
        private AxisTitle yAxisRightTitle = new AxisTitle();

        /// <summary>
        /// Chooses bars or line markers in BuildChart and colorBars. It also decides which
        /// attribute the DataNPlotAttrib properties read.
        /// </summary>
        bool isBarPlot = false;
        bool showDataLabels = false;

        /// <summary>
        /// Fill attributes for series 1 to 4 in the combined chart. bar1Attrib also serves the
        /// single-series bar plot and is the template copied for each group in second-grouping
        /// mode.
        /// </summary>
        private ChartAttribute bar1Attrib = new ChartAttribute();
        private ChartAttribute bar2Attrib = new ChartAttribute();
        private ChartAttribute bar3Attrib = new ChartAttribute();
        private ChartAttribute bar4Attrib = new ChartAttribute();

        /// <summary>
        /// Line attributes for series 1 to 4 in line mode. line1Attrib also serves the
        /// single-series line plot.
        /// </summary>
        private ChartAttribute line1Attrib = new ChartAttribute();
        private ChartAttribute line2Attrib = new ChartAttribute();
        private ChartAttribute line3Attrib = new ChartAttribute();
        private ChartAttribute line4Attrib = new ChartAttribute();

        /// <summary>
        /// Their LineMarkerSymbol picks the marker for each line plot and its legend item. line1's
        /// symbol is reused for every second-grouping legend item.
        /// </summary>
        private ChartAttribute line1SymbolAttrib = new ChartAttribute();
        private ChartAttribute line2SymbolAttrib = new ChartAttribute();
        private ChartAttribute line3SymbolAttrib = new ChartAttribute();
        private ChartAttribute line4SymbolAttrib = new ChartAttribute();

        /// <summary>
        /// When value labels are shown, BuildChart replaces this with the plot's own label
        /// template, then formats it and hands it back to the plot.
        /// </summary>
        private NumericLabel Data1ValueLabel = new NumericLabel();
        private NumericLabel Data2ValueLabel = new NumericLabel();
        private NumericLabel Data3ValueLabel = new NumericLabel();
        private NumericLabel Data4ValueLabel = new NumericLabel();

        private ChartAttribute legendAttributes = new ChartAttribute();

        // Goals and Lines
        private double goalValue = HSIMath.Sentinel();
        /// <summary>
        /// Pen for the goal line, drawn only when goalValue is set and lies within 0–100.
        /// </summary>
        private ChartAttribute goalLineAttributes = new ChartAttribute();
        private ChartAttribute acceptLineAttributes = new ChartAttribute();
        
        /// <summary>
        /// Text and font come from the label's current state. BuildChart only repositions it at the
        /// right edge, level with its line.
        /// </summary>
        private StringLabel acceptLabel = new StringLabel();
        private StringLabel goalLabel = new StringLabel();

        /// <summary>
        /// Sentinel means no acceptance line. Otherwise this is a 0–100 value compared with data
        /// after dividing by 100.
        /// </summary>
        private double acceptValue = HSIMath.Sentinel();
        /// <summary>
        /// Fixed top of the Y range, on the same fractional scale as the data. When set, the
        /// automatic rounding of the top is skipped, though BuildChart still caps it at 1.05.
        /// </summary>
        private double scaleHigh = HSIMath.Sentinel();
        /// <summary>
        /// Fixed bottom of the Y range, on the data's fractional scale. When set, the automatic
        /// rounding of the bottom is skipped.
        /// </summary>
        private double scaleLow = HSIMath.Sentinel();

        // Chart Titles
        int showLabelOpt = 1;
        
        /// <summary>
        /// BuildChart gives the titles type codes 0 (main), 1 (subHead1), 3 (subHead2) and 2
        /// (footer).
        /// </summary>
        private ChartTitle mainTitle = new ChartTitle();
        private ChartTitle subHead1 = new ChartTitle();
        private ChartTitle subHead2 = new ChartTitle();
        private ChartTitle footer = new ChartTitle();

        /// <summary>
        /// colorBars uses threshold colors only when this is true. Otherwise every point keeps the
        /// plot's primary color.
        /// </summary>
        private bool doColorBars = false;

        /// <summary>
        /// The colorAbove, colorBetween and colorBelow fields are the threshold colors colorBars
        /// picks from by comparing each row-0 value with the goal and accept fractions.
        /// </summary>
        private Color colorAbove = new Color();
        private Color colorBetween = new Color();
        private Color colorBelow = new Color();

        private Grid xGrid = new Grid();
        private Grid yGrid = new Grid();

        
        /// <summary>
        /// Percent90 is treated as a solid fill with a thin black outline. Any other style builds a
        /// HatchBrush whose background is the graph background color.
        /// </summary>
        private HatchStyle barHatchStyle = HatchStyle.Horizontal;
        private bool enableDataToolTip = true;

        private Background graphBackground = new Background();
        private Background plotBackground = new Background();

        /// <summary>
        /// Created once in InitDefaults and reconfigured and re-added as a mouse listener on every
        /// BuildChart.
        /// </summary>
        private DataToolTip datatooltip;
        /// <summary>
        /// Stays null until BuildChart builds a combined or second-grouping chart. DesktopXml
        /// writes nothing while it is null.
        /// </summary>
        private StandardLegend legend = null;
        /// <summary>
        /// InitDefaults creates an empty instance so the line branch can set its plotType. The bar
        /// branch replaces it with a fully built plot.
        /// </summary>
        private GroupVersaPlotOEE groupVersaPlot;

        /// <summary>
        /// Plot frame handed to the coordinate system by calculateChartScaling on each build, so a
        /// changed GraphBorder takes effect at the next BuildChart.
        /// </summary>
        private Rectangle2D graphBorder = new Rectangle2D(0.1, .20, 0.8, .7);

        // COLOR SETTINGS
        private Color legendColor = Color.Black;

        /// <summary>
        /// Takes the static default font as it stands when the instance is created. A later
        /// DefaultFnt assignment does not change it.
        /// </summary>
        Font legendFont = defaultChartFont;

        private static string defaultChartFontString = "Microsoft Sans Serif";
        /// <summary>
        /// Static and shared. Axis titles made in InitDefaults and the line-mode value labels use
        /// it.
        /// </summary>
        internal static Font defaultChartFont = new System.Drawing.Font(defaultChartFontString, 10, FontStyle.Bold);

        /// <summary>
        /// Passed to the bar plot and its value labels. It is null unless a caller sets it.
        /// </summary>
        internal Font DataLabelFont { get; set; }

        internal Color DataLabelColor { get; set; }

        internal int xAxisLabelRotation = 0;
        /// <summary>
        /// Shows values on bars. In second-grouping mode it also keeps all groups the same color
        /// and keeps the legend off the chart.
        /// </summary>
        internal bool showBarValues = false;

        /// <summary>
        /// Handed to HSLColor.NextColor when group colors are stepped. Only the four-argument
        /// constructor sets it.
        /// </summary>
        private JalleRio.HSICfg cfg;
        #endregion

        #region ctor
        public OEEChart()
        {
            // Creates the axes, grids and tooltip that BuildChart later re-initialises.
            InitDefaults();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the default chart objects exist before the
        /// data is stored.
        /// </summary>
        public OEEChart(double[,] datavalues, string[] datapointlabels, HSICfg cfg, string[,] barLabelStrings)
            : this()
        {
            this.cfg = cfg;
            this.InitOEEChart(datavalues, datapointlabels, barLabelStrings);
        }


        /// <summary>
        /// Both Y axes use axis index 1 on the shared coordinate system. The grid settings chosen
        /// here are overwritten by InitGrid in BuildChart.
        /// </summary>
        private void InitDefaults()
        {
            groupVersaPlot = new GroupVersaPlotOEE();
            this.coordinateSystem = new CartesianCoordinates();
            this.xAxis = new LinearAxis(this.coordinateSystem, 0);
            this.yAxisLeft = new LinearAxis(this.coordinateSystem, 1);
            this.yAxisRight = new LinearAxis(this.coordinateSystem, 1);

            xAxisTitle = new AxisTitle(this.xAxis, defaultChartFont, ChartStr.Count);

            yAxisLeftTitle = new AxisTitle(this.yAxisLeft, defaultChartFont, ChartStr.Count);
            yAxisRightTitle = new AxisTitle(this.yAxisRight, defaultChartFont, ChartStr.Count);

            this.xGrid = new Grid(this.xAxis, this.YAxisLeft, 1, 0);
            this.yGrid = new Grid(this.xAxis, this.YAxisLeft, 0, 0);

            datatooltip = new DataToolTip(this);
        }
        #endregion

        /// <summary>
        /// Stores the array references as given, without copying. Changes the caller later makes to
        /// them show up at the next BuildChart.
        /// </summary>
        public void InitOEEChart(double[,] datavalues, string[] datapointlabels, string[,] bLabelStrings)
        {
            groupData = datavalues;

            groupDataLabelStrings = datapointlabels;

            this.barLabelStrings = bLabelStrings;
        }

        string[,] barLabelStrings;

        #region BuildChart

        /// <summary>
        /// Builds into this view itself.
        /// </summary>
        public void BuildChart()
        {
            BuildChart(this);
        }
        /// <summary>
        /// Lists are cleared and rebuilt on every call, so BuildChart can run again after settings
        /// change. Mouse listeners are reset on chartVu, and most objects are added to this view.
        /// Only the pre-chart objects and the background image go to chartVu.
        /// </summary>
        public void BuildChart(ChartView chartVu)
        {
            // Only values strictly between 0 and 100 count toward the extremes. If none qualify,
            // oeemin stays 100 and oeemax stays 0. Example: values 0.62, 0.85 and 0 give a min of
            // 0.62 and a max of 0.85.
            double oeemin = 100;
            double oeemax = 0;
            for(int i = groupData.GetLowerBound(0); i <= groupData.GetUpperBound(0); i++)
                for (int j = groupData.GetLowerBound(1); j <= groupData.GetUpperBound(1); j++)
                {
                    double x = groupData[i, j];

                    if (x < oeemin && x > 0 && x < 100)
                        oeemin = x;
                    if (x > oeemax && x > 0 && x < 100)
                        oeemax = x;
                }


            // Listeners and objects from an earlier build are dropped, because the rest of the
            // method adds fresh ones each time.
            chartVu.ResetMouseListeners();

            chartObjectsArrayList.Clear();

            // Added first, so these objects come before everything the build adds.
            PreAddCustomChartObjects(chartVu);

            int numpoints = groupDataLabelStrings.Length;


            // X positions run 1..n and leave 0 free as the left edge. For example, three labels
            // give 1, 2 and 3.
            double[] dpoint = new double[numpoints];
            for (int i = 0; i < numpoints; i++)
                dpoint[i] = i + 1;

            GroupDataset twoVarSet = new GroupDataset("OEEChart", dpoint, groupData);

            // A data point is valid when any group holds a good value for it
            for (int i = 0; i < dpoint.Length; i++)
            {
                bool val = false;
                for (int j = 0; j < groupData.GetLength(0); j++)
                    val = val || ChartSupport.BGoodValue(dpoint[i], groupData[j, i]);
                // ValidData holds one flag per column.
                twoVarSet.ValidData[i] = val;
            }

            // AutoScale gives initial bounds. Both Y ends are replaced below, and the X ends are
            // replaced after scaling.
            coordinateSystem.AutoScale(twoVarSet, 0, 2);

            // These flags record that the user fixed an end, so the rounding passes below leave
            // that end untouched.
            bool setHigh = false;
            bool setLow = false;

            // The start is scaleLow if given. Otherwise it is the accept line (tried first) or the
            // goal line, whichever lies below all data, and failing both, the data minimum.
            // Example: minimum 0.72 with accept 65 starts at 0.65, which keeps the accept line in
            // view.
            if (!HSIMath.IsSentinel(this.scaleLow))
            {
                coordinateSystem.ScaleStartY = this.scaleLow;
                setLow = true;

            }
            else if (oeemin > acceptValue/100 && !HSIMath.IsSentinel(acceptValue))
            {
                coordinateSystem.ScaleStartY = acceptValue/100;

            }
            else if (oeemin > goalValue/100 && !HSIMath.IsSentinel(goalValue))
            {
                coordinateSystem.ScaleStartY = goalValue/100;
            }
            else
            {
                coordinateSystem.ScaleStartY = oeemin;
            }

            // The stop is scaleHigh if given. Otherwise it is the goal line (tried first) or the
            // accept line when above all data, and failing both, the data maximum. Example:
            // maximum 0.88 with goal 90 stops at 0.90.
            if (!HSIMath.IsSentinel(this.scaleHigh))
            {
                coordinateSystem.ScaleStopY = this.scaleHigh;
                setHigh = true;
            }
            else if (oeemax < goalValue/100 && !HSIMath.IsSentinel(goalValue))
            {
                coordinateSystem.ScaleStopY = goalValue/100;
            }
            else if (oeemax < acceptValue/100 && !HSIMath.IsSentinel(acceptValue))
            {
                coordinateSystem.ScaleStopY = acceptValue/100;
            }
            else
            {
                coordinateSystem.ScaleStopY = oeemax;
            }

            // The span picks the rounding step for both ends: tenths above 0.2, twentieths above
            // 0.1, hundredths above 0.01, and ten-thousandths below that.
            double diff = coordinateSystem.ScaleStopY - coordinateSystem.ScaleStartY;

            if(!setHigh)
            {
                if(diff > .2)
                {
                    // The top rounds up to the next tenth and always gains headroom. Example: 0.88
                    // goes to 0.8 + 0.1 = 0.9, and an exact 0.9 goes to 1.0.
                    coordinateSystem.ScaleStopY = Math.Truncate(coordinateSystem.ScaleStopY * 10) / 10 + 0.1;
                }
                else if (diff > 0.1)
                {
                    // Example: a top of 0.87 is within 0.05 of 0.9 and becomes 0.9. A top of 0.83
                    // is 0.07 away and becomes 0.85.
                    if(Math.Truncate(coordinateSystem.ScaleStopY * 10) / 10 + 0.1 - coordinateSystem.ScaleStopY < 0.05)
                        coordinateSystem.ScaleStopY = Math.Truncate(coordinateSystem.ScaleStopY * 10) / 10 + 0.1;
                    else
                        coordinateSystem.ScaleStopY = Math.Truncate(coordinateSystem.ScaleStopY * 10) / 10 + 0.1 - 0.05;
                }
                else
                {
                    // Example: a top of 0.873 with a span of 0.05 becomes 0.87 + 0.01 = 0.88.
                    if(diff > 0.01)
                        coordinateSystem.ScaleStopY = Math.Truncate(coordinateSystem.ScaleStopY * 100) / 100 + 0.01;
                    else
                        coordinateSystem.ScaleStopY = Math.Truncate(coordinateSystem.ScaleStopY * 10000) / 10000 + 0.0001;
                }
                // Automatic tops never pass 1. For example, a top of 1.0 rounds to 1.1 and is
                // pulled back to 1.
                if (coordinateSystem.ScaleStopY > 1)
                    coordinateSystem.ScaleStopY = 1;
            }

            if(!setLow)
            {
                if(diff > .2)
                {
                    // A start already on a tenth drops a full tenth, so the lowest value is not on
                    // the frame edge. Examples: 0.6 goes to 0.5, and 0.65 goes to 0.6.
                    if(Math.Truncate(coordinateSystem.ScaleStartY * 10) / 10 == coordinateSystem.ScaleStartY)
                        coordinateSystem.ScaleStartY = coordinateSystem.ScaleStartY - .1;
                    else
                        coordinateSystem.ScaleStartY = Math.Truncate(coordinateSystem.ScaleStartY * 10) / 10;
                }
                else if (diff > 0.1)
                {
                    // Example: 0.73 goes to 0.7, 0.77 goes to 0.75, and an exact 0.7 goes to 0.65.
                    double val = Math.Truncate(coordinateSystem.ScaleStartY * 10) / 10;

                    if(val == coordinateSystem.ScaleStartY)
                        coordinateSystem.ScaleStartY = coordinateSystem.ScaleStartY - .05;
                    else if (coordinateSystem.ScaleStartY - val < 0.05)
                        coordinateSystem.ScaleStartY = val;
                    else
                        coordinateSystem.ScaleStartY = val + 0.05;
                }
                else
                {
                    // Truncation only lowers the start. For example, 0.734 with a span of 0.05
                    // becomes 0.73.
                    if (diff > 0.01)
                        coordinateSystem.ScaleStartY = Math.Truncate(coordinateSystem.ScaleStartY * 100) / 100;
                    else
                        coordinateSystem.ScaleStartY = Math.Truncate(coordinateSystem.ScaleStartY * 10000) / 10000;
                }
                // Stepping down a tenth or a twentieth can go below zero. Here it is clamped back
                // to 0.
                if (coordinateSystem.ScaleStartY < 0)
                    coordinateSystem.ScaleStartY = 0;
            }

            calculateChartScaling();

            // X runs from 0 to the last point, so the first bar at 1 has room on its left. This
            // requires at least one data point label, because the last element of dpoint is read.
            coordinateSystem.SetScaleStartX(0.0);
            coordinateSystem.SetScaleStopX((double)dpoint[dpoint.Length - 1]);

            // The automatic path already stopped at 1, so only a user-set ScaleHigh can reach this
            // cap.
            if (coordinateSystem.ScaleStopY > 1.05)
                coordinateSystem.ScaleStopY = 1.05;

            // Both backgrounds are re-initialised on the current coordinate system and keep their
            // existing fill colors.
            plotBackground.InitBackground(coordinateSystem, 1, plotBackground.FillColor);
            graphBackground.InitBackground(coordinateSystem, 0, graphBackground.FillColor);
            AddChartObject(plotBackground);
            AddChartObject(graphBackground);

            if (chartVu.ChartBackground != null)
            {
                Image bgImage = chartVu.ChartBackground;
                // The image is attached through the CoordinateSystem property, which is the same
                // field, and goes onto chartVu rather than this view.
                ChartImage chtImage = new ChartImage(CoordinateSystem, bgImage, 0.0, 0.0, 3, 0);
                chtImage.SetSizeMode(2);
                chtImage.SetImageSize(new Dimension(1.0, 1.0));
                chtImage.ZOrder = 11;
                chartVu.AddChartObject(chtImage);
            }


            // NEW X AXIS LOGIC AND CREATION
            this.xAxis.InitAxis(this.coordinateSystem, 0);
            // Minor tick length 0 leaves only major ticks on the X axis.
            this.xAxis.CalcAutoAxis();
            this.xAxis.AxisMinorTicksPerMajor = 1;
            this.xAxis.AxisMinorTickLength = 0;

            // An automatic spacing below 1 would put ticks between points. It is raised to 1 so
            // ticks land on the whole-number X positions, while larger spacings are kept.
            if (this.XAxis != null)
                if (this.XAxis.AxisTickSpace <= 1)
                {
                    this.xAxis.AxisTickSpace = 1;
                    this.xAxis.AxisMinorTicksPerMajor = 1;
                }

            AddChartObject(this.xAxis);

            // NEW Y AXIS LOGIC AND CREATION
            this.yAxisLeft.InitAxis(this.coordinateSystem, 1);
            this.yAxisLeft.CalcAutoAxis();
            AddChartObject(this.yAxisLeft);


            this.yAxisRight.InitAxis(this.coordinateSystem, 1);
            this.yAxisRight.CalcAutoAxis();
            // Placing the intercept at the X stop draws this axis along the right edge, with tick
            // direction 2.
            this.yAxisRight.AxisIntercept = this.coordinateSystem.GetScaleStopX();
            this.yAxisRight.axisTickDir = 2;
            AddChartObject(this.yAxisRight);

            // X and Y Grid Set up and Creation
            xGrid.InitGrid(this.xAxis, this.yAxisLeft, 0, 0);
            // The xGrid and yGrid are built on the X axis and the left Y axis with types 0 and 1.
            AddChartObject(xGrid);

            yGrid.InitGrid(this.xAxis, this.yAxisLeft, 1, 0);
            AddChartObject(yGrid);

            // LABELS AND TITLES
            if (showLabelOpt > 0)
            {
                // X AXIS LABELS AND TITLE LOGIC AND CREATION
                this.xAxisLabels.SetBaseAxis(this.xAxis);
                // Each data point label is shown at its X position. The tick origin below is set
                // to the X minimum, 0.
                this.xAxisLabels.SetAxisLabelsStrings(groupDataLabelStrings, groupDataLabelStrings.Length);
                this.xAxisLabels.SetTextRotation((double)this.xAxisLabelRotation);
                this.xAxis.SetAxisTickOrigin(this.coordinateSystem.ScaleMinX);
                xAxisLabels.CalcAutoAxisLabels();
                AddChartObject(this.xAxisLabels);

                this.xAxisTitle.SetTitleAxis(this.xAxis);
                AddChartObject(this.xAxisTitle);

                // Y AXIS LABELS AND TITLE LOGIC AND CREATION
                this.yAxisLeftLabels.SetBaseAxis(this.yAxisLeft);
                this.yAxisLeftLabels.CalcAutoAxisLabels();
                AddChartObject(this.yAxisLeftLabels);

                this.yAxisLeftTitle.SetTitleAxis(this.yAxisLeft);
                AddChartObject(this.yAxisLeftTitle);

                

                // The titles share the coordinate system and differ only by type code.
                mainTitle.ChartObjScale = this.coordinateSystem;
                mainTitle.TitleType = 0;				// main title
                AddChartObject(mainTitle);

                subHead1.ChartObjScale = this.coordinateSystem;
                subHead1.TitleType = 1;			 
                AddChartObject(subHead1);

                subHead2.ChartObjScale = this.coordinateSystem;
                subHead2.TitleType = 3;
                AddChartObject(subHead2);

                footer.ChartObjScale = this.coordinateSystem;
                footer.TitleType = 2;
                AddChartObject(footer);
            }

            // The reference lines run from X = 0 through every point. Three points give 0, 1, 2
            // and 3, so each line spans the whole plot.
            double [] lineX = new double[dpoint.Length + 1];
            lineX[0] = 0;
            for(int i = 0; i < dpoint.Length; i++)
                lineX[i + 1] = dpoint[i];


            // One percent of the X span puts reference labels just past the right edge. With a
            // stop of 3 the offset is 0.03.
            var offsetNumber = (coordinateSystem.ScaleStopX*0.01);


            // Drawn only when set and within 0–100. Each Y value is accept/100, so 65 draws a flat
            // line at 0.65.
            if (acceptValue != HSIMath.Sentinel() && acceptValue >= 0 && acceptValue <= 100)
            {
                double[] ylineAccept = new double[lineX.Length];

                for (int i = 0; i < lineX.Length; i++)
                    ylineAccept[i] =  acceptValue / 100;

                SimpleDataset acceptSimple = new SimpleDataset("accept", lineX, ylineAccept);
                SimpleLinePlot linePlotAccept = new SimpleLinePlot(coordinateSystem, acceptSimple, acceptLineAttributes);

                AddChartObject(linePlotAccept);

                // The label sits right of the plot end at the line's height.
                acceptLabel.InitChartText(coordinateSystem, acceptLabel.GetTextFont(), acceptLabel.TextString, coordinateSystem.ScaleStopX + offsetNumber, acceptValue/100, 1, 0, 1, 0);

                AddChartObject(acceptLabel);
            }

            // Drawn under the same rule as the accept line, at goal/100.
            if (goalValue != HSIMath.Sentinel() && goalValue >= 0 && goalValue <= 100)
            {
                double[] ylineAccept = new double[lineX.Length];

                for (int i = 0; i < lineX.Length; i++)
                    ylineAccept[i] = goalValue / 100;

                SimpleDataset goalSimple = new SimpleDataset("accept", lineX, ylineAccept);
                SimpleLinePlot linePlotGoal = new SimpleLinePlot(coordinateSystem, goalSimple, goalLineAttributes);

                AddChartObject(linePlotGoal);

                goalLabel.InitChartText(coordinateSystem, goalLabel.GetTextFont(), goalLabel.TextString, coordinateSystem.ScaleStopX + offsetNumber, goalValue/100, 1, 0, 1, 0);

                AddChartObject(goalLabel);
            }

            // Decimal places worked out by the left axis labels. When showLabelOpt is 0 they were
            // not recalculated in this build, so their earlier value is used.
            int axisDec = this.yAxisLeftLabels.AxisLabelsDecimalPos;

            // Data Point Tool Tip
            NumericLabel yTemplate = (NumericLabel)this.datatooltip.YValueTemplate;
            // The tooltip shows Y with the same decimal places as the axis.
            yTemplate.DecimalPos = axisDec;
            yTemplate.SetNumericFormat(5);
            
            datatooltip.SetChartObjComponent(this);
            datatooltip.SetEnable(enableDataToolTip);
            // A new tooltip symbol is attached on each build.
            datatooltip.ToolTipSymbol = new ChartSymbol(coordinateSystem, -1, new ChartAttribute());
            AddMouseListener(datatooltip);

            // Combined charts get a fixed four-item legend. Captions come from oeeNames[0..3], and
            // colors come from Data1..Data4PlotAttrib, which read bar or line attributes depending
            // on isBarPlot.
            if (isCombinedChart)
            {
                ChartAttribute attr1 = new ChartAttribute(legendColor, 1, DashStyle.Solid, Data1PlotAttrib.FillColor);
                ChartAttribute attr2 = new ChartAttribute(legendColor, 1, DashStyle.Solid, Data2PlotAttrib.FillColor);
                ChartAttribute attr3 = new ChartAttribute(legendColor, 1, DashStyle.Solid, Data3PlotAttrib.FillColor);
                ChartAttribute attr4 = new ChartAttribute(legendColor, 1, DashStyle.Solid, Data4PlotAttrib.FillColor);

                ChartAttribute legendAttrib = new ChartAttribute(legendColor, 1, DashStyle.Solid);

                legendAttrib.SetLineFlag(true);

                // The legend box is placed near the top right of the view.
                legend = new StandardLegend(0.84, 0.04, 0.9, 0.3, legendAttrib, 1);

                legend.AddLegendItem(oeeNames[0], this.line1SymbolAttrib.LineMarkerSymbol, attr1, legendFont);
                legend.AddLegendItem(oeeNames[1], this.line2SymbolAttrib.LineMarkerSymbol, attr2, legendFont);
                legend.AddLegendItem(oeeNames[2], this.line3SymbolAttrib.LineMarkerSymbol, attr3, legendFont);
                legend.AddLegendItem(oeeNames[3], this.line4SymbolAttrib.LineMarkerSymbol, attr4, legendFont);

                // Bar items use object type 3 with symbol 7, a filled box in each series color.
                // Line items use type 2 and keep the line's marker symbol.
                if (isBarPlot)
                {
                    legend.GetLegendItem(0).ChartObjType = 3;
                    legend.GetLegendItem(1).ChartObjType = 3;
                    legend.GetLegendItem(2).ChartObjType = 3;
                    legend.GetLegendItem(3).ChartObjType = 3;

                    legend.GetLegendItem(0).SetLegendItemSymbol(new ChartSymbol(CoordinateSystem, 7, attr1));
                    legend.GetLegendItem(1).SetLegendItemSymbol(new ChartSymbol(CoordinateSystem, 7, attr2));
                    legend.GetLegendItem(2).SetLegendItemSymbol(new ChartSymbol(CoordinateSystem, 7, attr3));
                    legend.GetLegendItem(3).SetLegendItemSymbol(new ChartSymbol(CoordinateSystem, 7, attr4));
                }
                else
                {
                    legend.GetLegendItem(0).ChartObjType = 2;
                    legend.GetLegendItem(1).ChartObjType = 2;
                    legend.GetLegendItem(2).ChartObjType = 2;
                    legend.GetLegendItem(3).ChartObjType = 2;
                }
                AddChartObject(legend);

                // The legend becomes draggable. The mover is filtered to StandardLegend objects
                // and made the current listener.
                MoveObj legendMove = new MoveObj(this);
                legendMove.SetEnable(true);
                legendMove.SetMoveObjectFilter("StandardLegend");

                SetCurrentMouseListener(legendMove);
            }

            ChartAttribute[] attributes;

            if (isCombinedChart)
            {
                // Brushes are set on the bar attributes even in line mode, but only the bar plot
                // uses them.
                if (barHatchStyle == HatchStyle.Percent90)
                {
                    bar1Attrib.CurrentBrush = new SolidBrush(bar1Attrib.FillColor);
                    bar1Attrib.SetLineColor(Color.Black);
                    bar1Attrib.SetLineWidth(0.5);

                    bar2Attrib.CurrentBrush = new SolidBrush(bar2Attrib.FillColor);
                    bar2Attrib.SetLineColor(Color.Black);
                    bar2Attrib.SetLineWidth(0.5);

                    bar3Attrib.CurrentBrush = new SolidBrush(bar3Attrib.FillColor);
                    bar3Attrib.SetLineColor(Color.Black);
                    bar3Attrib.SetLineWidth(0.5);

                    bar4Attrib.CurrentBrush = new SolidBrush(bar4Attrib.FillColor);
                    bar4Attrib.SetLineColor(Color.Black);
                    bar4Attrib.SetLineWidth(0.5);

                }
                else
                {
                    bar1Attrib.CurrentBrush = new HatchBrush(barHatchStyle, bar1Attrib.FillColor, GraphBackground.FillColor);
                    bar2Attrib.CurrentBrush = new HatchBrush(barHatchStyle, bar2Attrib.FillColor, GraphBackground.FillColor);
                    bar3Attrib.CurrentBrush = new HatchBrush(barHatchStyle, bar3Attrib.FillColor, GraphBackground.FillColor);
                    bar4Attrib.CurrentBrush = new HatchBrush(barHatchStyle, bar4Attrib.FillColor, GraphBackground.FillColor);
                }

                // One attribute per series. The combined legend and line branches assume four
                // rows.
                attributes = new ChartAttribute[4];

                if (isBarPlot)
                {
                    attributes[0] = bar1Attrib;
                    attributes[1] = bar2Attrib;
                    attributes[2] = bar3Attrib;
                    attributes[3] = bar4Attrib;
                }
                else
                {
                    attributes[0] = line1Attrib;
                    attributes[1] = line2Attrib;
                    attributes[2] = line3Attrib;
                    attributes[3] = line4Attrib;
                }
            }
            else if (UseSecondGrouping)
            {
                // Second grouping draws one color per row. It starts from bar1Attrib's fill and
                // steps to the next color for each group.
                ChartAttribute groupLegendAttrib = new ChartAttribute(legendColor, 1, DashStyle.Solid);
                groupLegendAttrib.SetLineFlag(true);

                legend = new StandardLegend(0.84, 0.04, 0.9, 0.3, groupLegendAttrib, 1);

                // This copy only supplies the starting color. Each group gets a fresh copy below,
                // so bar1Attrib itself is not changed.
                ChartAttribute groupAttrib = new ChartAttribute();
                groupAttrib.Copy(bar1Attrib);
                Color groupColor = groupAttrib.FillColor;

                // The group count equals the number of groupData rows. Group2Labels needs at least
                // that many entries.
                int numGroups = twoVarSet.GetNumberGroups();
                attributes = new ChartAttribute[numGroups];

                for (int i = 0; i < numGroups; i++)
                {
                    groupAttrib = new ChartAttribute();
                    groupAttrib.Copy(bar1Attrib);
                    groupAttrib.FillColor = groupColor;

                    if (barHatchStyle == HatchStyle.Percent90)
                    {
                        groupAttrib.CurrentBrush = new SolidBrush(groupColor);
                        groupAttrib.SetLineColor(Color.Black);
                        groupAttrib.SetLineWidth(0.5);
                    }
                    else
                    {
                        groupAttrib.CurrentBrush = new HatchBrush(barHatchStyle, groupColor, GraphBackground.FillColor);
                    }

                    attributes[i] = groupAttrib;

                    ChartAttribute itemAttrib = new ChartAttribute(legendColor, 1, DashStyle.Solid, groupColor);
                    // The legend item shares the group's color and uses line1's marker symbol.
                    legend.AddLegendItem(Group2Labels[i], this.line1SymbolAttrib.LineMarkerSymbol, itemAttrib, legendFont);

                    if (isBarPlot)
                    {
                        legend.GetLegendItem(i).ChartObjType = 3;
                        legend.GetLegendItem(i).SetLegendItemSymbol(new ChartSymbol(coordinateSystem, 7, itemAttrib));
                    }
                    else
                    {
                        legend.GetLegendItem(i).ChartObjType = 2;
                    }

                    // with bar values shown every group keeps the same color
                    if (!showBarValues)
                        groupColor = HSLColor.NextColor(groupColor, GraphBackground.FillColor, cfg);
                }

                // With bar values shown, the legend is built and stored in the legend field but
                // not added, so it is neither drawn nor draggable.
                if (!showBarValues)
                {
                    AddChartObject(legend);

                    MoveObj groupLegendMove = new MoveObj(this);
                    groupLegendMove.SetEnable(true);
                    groupLegendMove.SetMoveObjectFilter("StandardLegend");

                    SetCurrentMouseListener(groupLegendMove);
                }
            }
            else
            {
                // A single series uses only bar1Attrib or line1Attrib.
                attributes = new ChartAttribute[1];
               
                if (isBarPlot)
                    attributes[0] = bar1Attrib;
                else
                    attributes[0] = line1Attrib;
            }

            // Add GroupVersaPlot to the Chart
            if (isBarPlot)
            {
                // The bar plot receives the dataset, bar width, per-series attributes and the
                // per-bar label strings.
                groupVersaPlot = new GroupVersaPlotOEE(coordinateSystem, twoVarSet, barWidth, 0, attributes, 1, barLabelStrings);
                groupVersaPlot.plotType = 21;

                // DataLabelFont is passed as is, and can be null when never set.
                groupVersaPlot.showDatapointValue = showBarValues;
                groupVersaPlot.DataLabelFont = DataLabelFont;

                // handle group data label strings
                if (showLabelOpt > 0 && (showDataLabels || showBarValues))
                {
                    // Values print with 0 decimals in combined mode, and with the left axis's
                    // decimals otherwise.
                    Data1ValueLabel = groupVersaPlot.GetPlotLabelTemplate();
                    Data1ValueLabel.SetNumericFormat(5);
                    if (isCombinedChart)
                        Data1ValueLabel.DecimalPos = 0;
                    else
                        Data1ValueLabel.DecimalPos = this.yAxisLeftLabels.AxisLabelsDecimalPos;
                    Data1ValueLabel.SetTextFont(DataLabelFont);
                    Data1ValueLabel.SetColor(DataLabelColor);
                    // Value labels use bar label position 6.
                    groupVersaPlot.SetBarDatapointLabelPosition(6);
                    groupVersaPlot.SetPlotLabelTemplate(Data1ValueLabel);
                    groupVersaPlot.SetShowDatapointValue(true);
                }

                // Per-point threshold coloring is applied only to a single-series plot.
                if(!isCombinedChart && !UseSecondGrouping)
                    this.colorBars(null);
                int datachtIndex = AddChartObject(groupVersaPlot);
            }
            else
            {
                // plotType property is important to the mouse tracker
                groupVersaPlot.plotType = 24;

                // The line branch plots row 0 first. In combined mode, rows 1 to 3 follow as their
                // own plots.
                SimpleDataset sd = twoVarSet.GetSimpleDataset("line1dataset", 0); 
                SimpleLineMarkerPlot slmp = new SimpleLineMarkerPlot(coordinateSystem, sd,
                    line1SymbolAttrib.LineMarkerSymbol, line1Attrib, line1SymbolAttrib, 0, 0);


                // Since we are assigning each data segment to be the attributes
                // stored in styleAttributesArrayList based on the bat type
                // We do not want to use the segmentAttributesArrayList
                slmp.segmentAttributesArrayList = null;

                // Line value labels always use the shared default font in blue, not DataLabelFont
                // or DataLabelColor.
                if (showLabelOpt > 0 && (showDataLabels || showBarValues))
                {
                    Data1ValueLabel = slmp.GetPlotLabelTemplate();
                    Data1ValueLabel.SetTextFont(DefaultFnt);
                    Data1ValueLabel.SetNumericFormat(5);
                    Data1ValueLabel.SetColor(Color.Blue);
                    slmp.SetPlotLabelTemplate(Data1ValueLabel);
                    slmp.SetShowDatapointValue(true);
                }

                // colorBars needs this plot because in line mode it colors the segments of slmp.
                if (!isCombinedChart && !UseSecondGrouping)
                    this.colorBars(slmp);
                AddChartObject(slmp);


                // Each extra series is a separate line plot with its own line and symbol
                // attributes and segment attributes mode on.
                if (isCombinedChart)
                {
                    sd = twoVarSet.GetSimpleDataset("line2dataset", 1);
                    slmp = new SimpleLineMarkerPlot(coordinateSystem, sd, line2SymbolAttrib.LineMarkerSymbol, line2Attrib, line2SymbolAttrib, 0, 0);
                    slmp.SetSegmentAttributesMode(true);

                    AddChartObject(slmp);

                    sd = twoVarSet.GetSimpleDataset("line3dataset", 2);
                    slmp = new SimpleLineMarkerPlot(coordinateSystem, sd, line3SymbolAttrib.LineMarkerSymbol, line3Attrib, line3SymbolAttrib, 0, 0);
                    slmp.SetSegmentAttributesMode(true);

                    AddChartObject(slmp);

                    sd = twoVarSet.GetSimpleDataset("line4dataset", 3);
                    slmp = new SimpleLineMarkerPlot(coordinateSystem, sd, line4SymbolAttrib.LineMarkerSymbol, line4Attrib, line4SymbolAttrib, 0, 0);
                    slmp.SetSegmentAttributesMode(true);

                    AddChartObject(slmp);
                }
            }

            // The hover hint is attached to the legend only for combined charts with labels on.
            if(isCombinedChart && this.showLabelOpt > 0)
                if (legend != null)
                {
                    // Set a tooltip
                    HoverToolTip fulltext = new HoverToolTip(this);
                    fulltext.SetEnable(true);
                    fulltext.ToolTipText = "Drag to different location";

                    fulltext.selectedPlotObj = this.legend;

                    AddMouseListener(fulltext);
                }
        }

        // Adjusts the size of the plot box
        private void calculateChartScaling()
        {
            // Runs after the Y bounds are fixed and before the X bounds are set.
            coordinateSystem.GraphBorderFrame = this.graphBorder;
            return;
        }

        // handle any advanced adding of custom objects
        // to the chart that need to be added BEFORE the 
        // chart has been built.
        private void PreAddCustomChartObjects(ChartView cv)
        {
            // Objects are added in list order, so the earlier ones come first among the chart
            // objects.
            for (int i = 0; i < preChartObjectsArrayList.Count; i++)
            {
                GraphObj theChtObj = (GraphObj)preChartObjectsArrayList[i];
                cv.AddChartObject(theChtObj);
            }
        }
        #endregion

        #region ColoringBars
        /// <summary>
        /// Gives each point its own segment color from its row-0 value. With goal and accept both
        /// set, values at or above the goal get colorAbove, values below accept get colorBelow, and
        /// the rest get colorBetween. With only a goal, values at or above it get colorAbove and
        /// the rest get colorBelow. With only an accept, values at or below it get colorBelow and
        /// the rest get colorAbove. Example with goal 85 and accept 60: 0.9 is above, 0.7 is
        /// between, and 0.5 is below. In line mode slmp must not be null.
        /// </summary>
        private void colorBars(SimpleLineMarkerPlot slmp)
        {
            if (isBarPlot)
            {
                groupVersaPlot.SetSegmentAttributesMode(true);
            }
            else
            {
                slmp.SetSegmentAttributesMode(true);
            }

            // Set colors for individual bars
            Color pColor;
            // Loops over every column of groupData, using row 0 only.
            for (int i = 0; i < NumberofDataPoints; i++)
            {
                double val = groupData[0,i];

                if (isBarPlot)
                    pColor = bar1Attrib.PrimaryColor;
                else
                    pColor = line1Attrib.PrimaryColor;

                // Dont color bars in this fashion
                if (HSIMath.IsSentinel(goalValue) && HSIMath.IsSentinel(acceptValue) || !doColorBars)
                {
                    // keep the plot's own color
                }
                else if (!HSIMath.IsSentinel(goalValue) && !HSIMath.IsSentinel(acceptValue))
                {
                    if (val >= goalValue/100)
                        pColor = colorAbove;
                    else if (val < acceptValue/100)
                        pColor = colorBelow;
                    else
                        pColor = colorBetween;
                }
                else if (!HSIMath.IsSentinel(goalValue))
                {
                    if (val >= goalValue/100)
                        pColor = colorAbove;
                    else
                        pColor = colorBelow;
                }
                else if (val <= acceptValue/100)
                    pColor = colorBelow;
                else
                    pColor = colorAbove;

                // Bars get a fresh attribute with a black outline and a solid or hatched brush,
                // following the same Percent90 rule as BuildChart.
                if(isBarPlot)
                {
                    ChartAttribute attrib = new ChartAttribute(Color.Black, 1, DashStyle.Solid, pColor);
                    
                    if(barHatchStyle == HatchStyle.Percent90)
                    {
                        attrib.CurrentBrush = new SolidBrush(pColor);
                    }
                    else
                    {
                        attrib.CurrentBrush = new HatchBrush(barHatchStyle, pColor, GraphBackground.FillColor);
                    }

                    this.groupVersaPlot.SetSegmentAttributes(i, attrib);
                }
                else
                {
                    // Line points get a fill color and a black outline for their segment.
                    slmp.SetSegmentFillColor(i, pColor);
                    slmp.SetSegmentLineColor(i, Color.Black);
                }
            }
        }
        #endregion

        /// <summary>
        /// Only forwards to the base drawing. What appears comes from the objects BuildChart added.
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);
        }
        #region Properties

        #region Data Properties
        /// <summary>
        /// Setting this does not redraw anything. The new table is used at the next BuildChart.
        /// </summary>
        public double[,] GroupData
        {
            get { return groupData; }
            set { groupData = value; }
        }
        #endregion

        #region Chart Features
        /// <summary>
        /// The ChartType values 317 and 219 switch the four-series combined mode on, and any other
        /// value switches it off.
        /// </summary>
        internal ChartType ChtType
        {
            get { return chtType; }
            set
            {
                if ((int)value == 317 || (int)value == 219)
                    isCombinedChart = true;
                else
                    isCombinedChart = false;

                chtType = value;
            }
        }
        #endregion

        #region VersaPlot Specific Data
        internal GroupVersaPlotOEE GroupVersaPlot
        {
            get { return groupVersaPlot; }
            set { groupVersaPlot = value; }
        }
        #endregion

        #region Innerworkings
        internal DataToolTip Datatooltip
        {
            get { return datatooltip; }
            set { datatooltip = value; }
        }

        public StandardLegend Legend
        {
            get { return legend; }
            set { legend = value; }
        }
        #endregion

        #region Backgrounds
        internal Background PlotBackground
        {
            get { return plotBackground; }
            set { plotBackground = value; }
        }

        internal Background GraphBackground
        {
            get { return graphBackground; }
            set { graphBackground = value; }
        }
        #endregion

        #region Fonts
        /// <summary>
        /// The setter writes the static field, so it changes the default font for every instance.
        /// Only axis titles created afterwards pick it up, and existing legendFont values keep the
        /// old font.
        /// </summary>
        internal Font DefaultFnt
        {
            get { return defaultChartFont; }
            set { defaultChartFont = value; }
        }
        #endregion

        #region Graph Border
        internal Rectangle2D GraphBorder
        {
            get { return graphBorder; }
            set { graphBorder = value; }
        }
        #endregion

        #region Data Plot Names and Data
        internal NumericLabel MarkerPlotData1ValueLabel
        {
            get { return Data1ValueLabel; }
            set { Data1ValueLabel = value; }
        }

        internal NumericLabel MarkerPlotData2ValueLabel
        {
            get { return Data2ValueLabel; }
            set { Data2ValueLabel = value; }
        }

        internal NumericLabel MarkerPlotData3ValueLabel
        {
            get { return Data3ValueLabel; }
            set { Data3ValueLabel = value; }
        }

        internal NumericLabel MarkerPlotData4ValueLabel
        {
            get { return Data4ValueLabel; }
            set { Data4ValueLabel = value; }
        }

        /// <summary>
        /// The getter returns the bar or line attribute according to isBarPlot. The setter always
        /// writes the line attribute and also writes the bar one in bar mode, so set IsBarPlot
        /// first.
        /// </summary>
        internal ChartAttribute Data1PlotAttrib
        {
            get
            {
                if (isBarPlot)
                    return bar1Attrib;

                return line1Attrib;
            }
            set
            {
                if (isBarPlot)
                    bar1Attrib = value;

                line1Attrib = value;
            }
        }

        internal ChartAttribute Data2PlotAttrib
        {
            get
            {
                if (isBarPlot)
                    return bar2Attrib;

                return line2Attrib;
            }
            set
            {
                if (isBarPlot)
                    bar2Attrib = value;

                line2Attrib = value;
            }
        }

        internal ChartAttribute Data3PlotAttrib
        {
            get
            {
                if (isBarPlot)
                    return bar3Attrib;

                return line3Attrib;
            }
            set
            {
                if (isBarPlot)
                    bar3Attrib = value;

                line3Attrib = value;
            }
        }

        internal ChartAttribute Data4PlotAttrib
        {
            get
            {
                if (isBarPlot)
                    return bar4Attrib;

                return line4Attrib;
            }
            set
            {
                if (isBarPlot)
                    bar4Attrib = value;

                line4Attrib = value;
            }
        }

        /// <summary>
        /// Set this before the DataNPlotAttrib properties and before BuildChart, because both read
        /// it.
        /// </summary>
        internal bool IsBarPlot
        {
            get { return isBarPlot; }
            set { isBarPlot = value; }
        }

        internal ChartAttribute Line1SymbolAttrib
        {
            get { return line1SymbolAttrib; }
            set { line1SymbolAttrib = value; }
        }

        internal ChartAttribute Line2SymbolAttrib
        {
            get { return line2SymbolAttrib; }
            set { line2SymbolAttrib = value; }
        }

        internal ChartAttribute Line3SymbolAttrib
        {
            get { return line3SymbolAttrib; }
            set { line3SymbolAttrib = value; }
        }

        internal ChartAttribute Line4SymbolAttrib
        {
            get { return line4SymbolAttrib; }
            set { line4SymbolAttrib = value; }
        }

        #endregion

        #region Other Plot Component Attributes
        internal ChartAttribute LegendAttributes
        {
            get { return legendAttributes; }
            set { legendAttributes = value; }
        }
        #endregion

        #region Titles
        internal ChartTitle MainTitle
        {
            get { return mainTitle; }
            set { mainTitle = value; }
        }

        internal ChartTitle SubHead1
        {
            get { return subHead1; }
            set { subHead1 = value; }
        }

        internal ChartTitle SubHead2
        {
            get { return subHead2; }
            set { subHead2 = value; }
        }
        #endregion

        #region Axis

        internal Grid XGrid
        {
            get { return xGrid; }
            set { xGrid = value; }
        }

        internal Grid YGrid
        {
            get { return yGrid; }
            set { yGrid = value; }
        }

        internal LinearAxis XAxis
        {
            get { return xAxis; }
            set { xAxis = value; }
        }

        internal LinearAxis YAxisLeft
        {
            get { return yAxisLeft; }
            set { yAxisLeft = value; }
        }

        internal LinearAxis YAxisRight
        {
            get { return yAxisRight; }
            set { yAxisRight = value; }
        }

        #endregion

        #region Chart Coordinate System

        // Chart Coordinates
        internal CartesianCoordinates CoordinateSystem
        {
            get { return coordinateSystem; }
            set { coordinateSystem = value; }
        }

        #endregion

        #region Axis labels
        internal NumericAxisLabels YAxisLeftLabels
        {
            get { return yAxisLeftLabels; }
            set { yAxisLeftLabels = value; }
        }
        #endregion

        #region DataToolTip
        internal bool EnableDataToolTip
        {
            get { return enableDataToolTip; }
            set { enableDataToolTip = value; }
        }
        #endregion

        #region Goals and Lines
        internal ChartAttribute GoalLineAttributes
        {
            get { return goalLineAttributes; }
            set { goalLineAttributes = value; }
        }

        internal ChartAttribute AcceptLineAttributes
        {
            get { return acceptLineAttributes; }
            set { acceptLineAttributes = value; }
        }

        internal StringLabel AcceptLabel { get { return acceptLabel; } set { acceptLabel = value; } }

        internal StringLabel GoalLabel { get { return goalLabel; } set { goalLabel = value; } }

        /// <summary>
        /// Value is on a 0–100 scale, or Sentinel for none. BuildChart and colorBars divide it by
        /// 100.
        /// </summary>
        internal double GoalValue
        {
            get { return goalValue; }
            set { goalValue = value; }
        }

        internal double AcceptValue
        {
            get { return acceptValue; }
            set { acceptValue = value; }
        }
        #endregion

        /// <summary>
        /// Value is on the data's fractional scale and is not divided by 100. Sentinel means
        /// automatic.
        /// </summary>
        internal double ScaleHigh
        {
          get { return scaleHigh; }
          set { scaleHigh = value; }
        }

        internal double ScaleLow
        {
            get { return scaleLow; }
            set { scaleLow = value; }
        }
        #region Chart Features

        internal bool IsThreeD
        {
            get { return isThreeD; }
            set { isThreeD = value; }
        }

        internal string [] DataPointLabels
        {
            get { return groupDataLabelStrings; }
            set { groupDataLabelStrings = value; }
        }

        /// <summary>
        /// Counts groupData columns, and returns 0 while no data is set.
        /// </summary>
        internal int NumberofDataPoints
        {
            get
            {
                if (groupData != null)
                    return groupData.GetLength(1);

                return 0;
            }
        }
        #endregion

        #region XAxis

        internal SPCStringAxisLabels XAxisLabels
        {
            get { return xAxisLabels; }
            set { xAxisLabels = value; }
        }

        internal AxisTitle XAxisTitle
        {
            get { return xAxisTitle; }
            set { xAxisTitle = value; }
        }

        #endregion

        #region YAxisRight

        internal NumericAxisLabels YAxisRightLabels
        {
            get { return yAxisRightLabels; }
            set { yAxisRightLabels = value; }
        }

        #endregion

        #region YAxisLeft

        // y axis title
        internal AxisTitle YAxisLeftTitle
        {
            get { return yAxisLeftTitle; }
            set { yAxisLeftTitle = value; }
        }

        #endregion

        #region Chart Annotation

        internal ChartTitle Footer
        {
            get { return footer; }
            set { footer = value; }
        }

        /// <summary>
        /// Any value above 0 adds axis labels, titles and data value labels. A value of 0 or less
        /// skips them.
        /// </summary>
        internal int ShowLabelOpt
        {
            get { return showLabelOpt; }
            set { showLabelOpt = value; }
        }

        internal bool ShowDataLabels
        {
            get { return showDataLabels; }
            set { showDataLabels = value; }
        }
        #endregion

        #region Color Options
        internal bool DoColorBars
        {
            get { return doColorBars; }
            set { doColorBars = value; }
        }

        internal Color ColorBelow
        {
            get { return colorBelow; }
            set { colorBelow = value; }
        }

        internal Color ColorBetween
        {
            get { return colorBetween; }
            set { colorBetween = value;}
        }

        internal Color ColorAbove
        {
            get { return colorAbove; }
            set { colorAbove = value; }
        }
        #endregion

        #region Bars

        internal HatchStyle BarHatchStyle
        {
            get { return barHatchStyle; }
            set { barHatchStyle = value; }
        }

        internal Color LegendColor
        {
            get { return legendColor; }
            set { legendColor = value; }
        }
        
        internal Font LegendFont
        {
            get { return legendFont; }
            set { legendFont = value; }
        }
        /// <summary>
        /// A combined chart needs at least four names here.
        /// </summary>
        internal List<string> OeeNames
        {
            get { return oeeNames; }
            set { oeeNames = value; }
        }

        // added for OEE cahrt 
        internal string[,] BarLabelStrings
        {
            get { return barLabelStrings; }
            set { barLabelStrings = value; }
        }
        #endregion

        internal int XAxisLabelRotation
        {
            get { return xAxisLabelRotation; }
            set { xAxisLabelRotation = value; }
        }

        /// <summary>
        /// Needs one legend caption per groupData row when UseSecondGrouping is on.
        /// </summary>
        public List<string> Group2Labels { get; set; }
        /// <summary>
        /// Ignored when isCombinedChart is true, because BuildChart checks the combined case first.
        /// </summary>
        public bool UseSecondGrouping { get; set; }

        #endregion

        /// <summary>
        /// Appends a "legend" element holding the legend's X and Y location as text, so a moved
        /// legend's position can be written out. Does nothing when there is no legend.
        /// </summary>
        public void DesktopXml(XmlElement elem)
        {
            if(legend == null)
                return;
            XmlElement xLegend = elem.OwnerDocument.CreateElement("legend");
            elem.AppendChild(xLegend);
            JalleRio.XML.AppendChild(xLegend, "X", this.legend.location.X.ToString());
            JalleRio.XML.AppendChild(xLegend, "Y", this.legend.location.Y.ToString());
        }

    }
}
