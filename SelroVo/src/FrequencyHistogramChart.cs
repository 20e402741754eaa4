using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using JalleRio;

namespace SelroVo
{
    /// <summary>
    /// Frequency histogram control: InitFrequencyHistogram counts the data values into the cells
    /// between the given cell boundaries, and BuildChart draws the counts as bars together with the
    /// limit lines added through AddFrequencyHistogramControlLine and, with AutoNormalCurve, the
    /// normal curve of Mean and StdDev scaled to the bar area.
    /// ChartOrientation (FreqHistTypeEnumerator) picks the layout: HorizHistogram puts the values on
    /// the x axis with upright bars, VertHistogram puts them on the y axis with the bars growing
    /// sideways, as in the histogram drawn beside a control chart. BuildChart() builds into this
    /// control; BuildChart(ChartView) builds into a host view, keeping the host's other objects
    /// when ResetOnDraw is false.
    /// </summary>
    public class FrequencyHistogramChart : ChartView
    {
        #region Chart Component Defaults

        internal static string defaultChartFontString = "Microsoft Sans Serif";

        internal static Font defaultAxisLabelsFont = new Font(defaultChartFontString, 10, FontStyle.Regular);
        internal static Font defaultAxisTitleFont = new Font(defaultChartFontString, 10, FontStyle.Bold);
        internal static Font defaultMainTitleFont = new Font(defaultChartFontString, 14, FontStyle.Bold);
        internal static Font defaultSubHeadFont = new Font(defaultChartFontString, 10, FontStyle.Bold);
        internal static Font defaultToolTipFont = new Font(defaultChartFontString, 10, FontStyle.Regular);
        internal static Font defaultLimitFont = new Font(defaultChartFontString, 8, FontStyle.Regular);

        private System.ComponentModel.IContainer components = null;

        #endregion Chart Component Defaults

        #region Data Members

        /// <summary>Cell boundaries and the values counted into the cells.</summary>
        internal DoubleArray cellBoundaries = new DoubleArray();
        internal DoubleArray histogramValues = new DoubleArray();

        /// <summary>x: start of each cell; group 0: count of the cell; group 1: width of the cell.</summary>
        internal GroupDataset histogramDataset = new GroupDataset();

        /// <summary>The bars: cell centres against counts (swapped for VertHistogram).</summary>
        internal SimpleDataset barDataset = new SimpleDataset();

        internal CartesianCoordinates coordinateSystem = new CartesianCoordinates();
        internal Background graphBackground;
        internal Background plotBackground;
        internal LinearAxis xAxis;
        internal LinearAxis yAxis;
        internal NumericAxisLabels xAxisLab;
        internal NumericAxisLabels yAxisLab;
        internal AxisTitle xAxisTitle;
        internal AxisTitle yAxisTitle;
        internal Grid xGrid;
        internal Grid yGrid;
        internal ChartAttribute barAttrib = new ChartAttribute(Color.Black, 1, DashStyle.Solid, Color.LightBlue);
        internal SimpleBarPlot3D frequencyHistogramPlot;
        internal ChartTitle mainTitle;
        internal ChartTitle subHead;
        internal ChartTitle subHead3;
        internal ChartText multiHead1;
        internal ChartText multiHead2;
        internal DataToolTip datatooltip;

        internal int chartOrientation = (int)FreqHistTypeEnumerator.HorizHistogram;
        internal bool resetOnDraw = true;
        internal bool threeD = false;
        internal ArrayList brushedPoints = null;

        /// <summary>A fixed cell layout set by the host (null: the cells follow the data).</summary>
        internal object numCells = null;
        internal object cellWidth = null;
        internal object xOffset = null;

        /// <summary>The cell layout that was calculated for the data.</summary>
        internal int numCellsOrg = 0;
        internal double cellWidthOrg = 0.0;
        internal double xOffsetOrg = 0.0;

        /// <summary>Mean and standard deviation of the normal curve; InitFrequencyHistogram sets them from the data.</summary>
        internal double mean = 0.0;
        internal double stdDev = 0.0;
        internal bool autoNormalCurve = true;
        internal ChartAttribute normalCurveAttribute = new ChartAttribute(Color.Red, 2, DashStyle.Solid);

        /// <summary>The limit lines: value, line attributes, label text, label font and label colour.</summary>
        internal DoubleArray limitLineValues = new DoubleArray();
        internal ArrayList limitAttributes = new ArrayList();
        internal ArrayList limitStrings = new ArrayList();
        internal ArrayList limitFonts = new ArrayList();
        internal ArrayList limitFontColors = new ArrayList();

        /// <summary>Number format of the limit labels; disabling it leaves the limit lines unlabelled.</summary>
        internal NumericLabel limitValueLabelTemplate = new NumericLabel(defaultLimitFont, ChartSupport.DECIMALFORMAT, 2);

        #endregion Data Members

        #region Constructors

        public FrequencyHistogramChart()
        {
            InitializeComponent();
            InitDefaults();
        }

        public FrequencyHistogramChart(double[] cellboundaries, double[] values)
        {
            InitializeComponent();
            InitDefaults();
            InitFrequencyHistogram(cellboundaries, values, null);
        }

        private void InitDefaults()
        {
            coordinateSystem.GraphBorderFrame = new Rectangle2D(.1, .1, .8, .8);
            graphBackground = new Background(coordinateSystem, 0, Color.White);
            plotBackground = new Background(coordinateSystem, 1, Color.White);

            xAxis = new LinearAxis(coordinateSystem, ChartConstants.X);
            yAxis = new LinearAxis(coordinateSystem, ChartConstants.Y);
            xAxisLab = new NumericAxisLabels(xAxis);
            xAxisLab.SetTextFont(defaultAxisLabelsFont);
            yAxisLab = new NumericAxisLabels(yAxis);
            yAxisLab.SetTextFont(defaultAxisLabelsFont);
            xAxisTitle = new AxisTitle(xAxis, defaultAxisTitleFont, "");
            yAxisTitle = new AxisTitle(yAxis, defaultAxisTitleFont, "");

            xGrid = new Grid(xAxis, yAxis, Grid.X_SIDE, (int)Grid.GridOrient.GRID_MAJOR);
            yGrid = new Grid(xAxis, yAxis, Grid.Y_SIDE, (int)Grid.GridOrient.GRID_MAJOR);

            frequencyHistogramPlot = new SimpleBarPlot3D(coordinateSystem, barDataset, 1.0, 0.0, barAttrib, ChartElementPosition.Center);

            mainTitle = new ChartTitle(coordinateSystem, defaultMainTitleFont, "", 0, 0);
            subHead = new ChartTitle(coordinateSystem, defaultSubHeadFont, "", 1, 0);
            subHead3 = new ChartTitle(coordinateSystem, defaultSubHeadFont, "", 3, 0);

            // The headings of one histogram among several: centred on their location, the first
            // hanging from it and the second standing on it.
            multiHead1 = new ChartText(coordinateSystem, defaultSubHeadFont, "", 0.0, 0.0, PhysicalTransform.NORM_GRAPH_POS);
            multiHead2 = new ChartText(coordinateSystem, defaultSubHeadFont, "", 0.0, 0.0, PhysicalTransform.NORM_GRAPH_POS);
            multiHead1.xJust = (int)HorizontalAlignEnum.CenterJust;
            multiHead2.xJust = (int)HorizontalAlignEnum.CenterJust;
            multiHead1.yJust = (int)VerticalAlignEnum.TopJust;
            multiHead2.yJust = (int)VerticalAlignEnum.BottomJust;

            datatooltip = new DataToolTip(this);
            ChartText textTemplate = new ChartText(defaultToolTipFont, "");
            textTemplate.SetTextBgColor(Color.FromArgb(255, 255, 204));
            textTemplate.SetTextBgMode(true);
            datatooltip.SetTextTemplate(textTemplate);
            datatooltip.SetXValueTemplate(new NumericLabel(defaultToolTipFont, ChartSupport.DECIMALFORMAT, 2));
            datatooltip.SetYValueTemplate(new NumericLabel(defaultToolTipFont, ChartSupport.DECIMALFORMAT, 0));
            datatooltip.SetEnable(true);

            SetResizeMode(1);
        }

        private void InitializeComponent()
        {
            this.Name = "FrequencyHistogramChart";
            this.Size = new System.Drawing.Size(408, 264);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Constructors

        #region Data

        /// <summary>
        /// Counts values into the cells [boundary i, boundary i+1). A value outside every cell is
        /// counted in the last cell, and a value equal to barvalue that falls on the lower edge of
        /// a cell is counted in the cell below it (so a bar value at a boundary stays with the
        /// cell it closes). Also sets Mean and StdDev (n-1) from the values and gives every cell
        /// its own copy of the bar attributes.
        /// </summary>
        public void InitFrequencyHistogram(double[] cellboundaries, double[] values, double? barvalue)
        {
            cellBoundaries = new DoubleArray(cellboundaries);
            histogramValues = new DoubleArray(values);

            int ncells = Math.Max(0, cellboundaries.Length - 1);
            double[] counts = new double[ncells];
            double[] starts = new double[ncells];
            double[] widths = new double[ncells];
            for (int c = 0; c < ncells; c++)
            {
                starts[c] = cellboundaries[c];
                widths[c] = Math.Round(cellboundaries[c + 1] - cellboundaries[c], 12);
            }

            if (ncells > 0)
            {
                foreach (double v in values)
                {
                    int j = 0;
                    while (j < ncells && !(v >= cellboundaries[j] && v < cellboundaries[j + 1]))
                        j++;
                    if (barvalue.HasValue && v == barvalue.Value && barvalue.Value == cellboundaries[j] && j > 0)
                        j--;
                    if (j < ncells)
                        counts[j]++;
                    else
                        counts[ncells - 1]++;
                }
            }

            double[,] groups = new double[2, ncells];
            for (int c = 0; c < ncells; c++)
            {
                groups[0, c] = counts[c];
                groups[1, c] = widths[c];
            }
            histogramDataset = new GroupDataset("Frequency Histogram", starts, groups);

            // mean and sample standard deviation of the data
            double sum = 0.0;
            foreach (double v in values)
                sum += v;
            mean = values.Length > 0 ? sum / values.Length : 0.0;
            double ss = 0.0;
            foreach (double v in values)
                ss += (v - mean) * (v - mean);
            stdDev = values.Length > 1 ? Math.Sqrt(ss / (values.Length - 1)) : 0.0;

            frequencyHistogramPlot.InitSegmentAttributes(frequencyHistogramPlot.ChartObjAttributes, ncells);
            frequencyHistogramPlot.SetSegmentAttributesMode(true);
        }

        /// <summary>Adds a line across the counts at value, labelled with label (and the value) in the given font and colour.</summary>
        public void AddFrequencyHistogramControlLine(double value, ChartAttribute attrib, string label, Font labelfont, Color labelcolor)
        {
            limitLineValues.Add(value);
            limitAttributes.Add(attrib);
            limitStrings.Add(label ?? "");
            limitFonts.Add(labelfont ?? defaultLimitFont);
            limitFontColors.Add(labelcolor);
        }

        /// <summary>Removes every limit line.</summary>
        public void ClearControlLimits()
        {
            limitLineValues.Clear();
            limitAttributes.Clear();
            limitStrings.Clear();
            limitFonts.Clear();
            limitFontColors.Clear();
        }

        #endregion Data

        #region Build

        public void BuildChart()
        {
            BuildChart(this);
        }

        /// <summary>Scales the chart to the cells and counts and adds every chart object to chartVu.</summary>
        public void BuildChart(ChartView chartVu)
        {
            if (resetOnDraw)
            {
                chartVu.ResetChartObjectList();
                chartVu.ResetMouseListeners();
            }

            bool valuesOnY = chartOrientation == (int)FreqHistTypeEnumerator.VertHistogram;
            int ncells = histogramDataset.GetNumberDatapoints();

            // bars at the cell centres, one cell wide
            double[] centres = new double[ncells];
            double[] counts = new double[ncells];
            double maxCount = 0.0, totalCount = 0.0;
            for (int c = 0; c < ncells; c++)
            {
                double w = histogramDataset.YGroupData[1, c];
                centres[c] = histogramDataset.XData[c] + w / 2.0;
                counts[c] = histogramDataset.YGroupData[0, c];
                maxCount = Math.Max(maxCount, counts[c]);
                totalCount += counts[c];
            }
            double width = ncells > 0 ? histogramDataset.YGroupData[1, 0] : 1.0;
            if (valuesOnY)
                barDataset.InitDataset("Frequency Histogram", counts, centres);
            else
                barDataset.InitDataset("Frequency Histogram", centres, counts);
            frequencyHistogramPlot.SetChartObjScale(coordinateSystem);
            frequencyHistogramPlot.SetDataset(barDataset);
            frequencyHistogramPlot.BarWidth = width;
            frequencyHistogramPlot.BarJust = ChartElementPosition.Center;
            frequencyHistogramPlot.FillBaseValue = 0.0;
            frequencyHistogramPlot.BarOrient = valuesOnY ? (int)BarOrientEnum.HORIZONTAL : (int)BarOrientEnum.VERTICAL;
            frequencyHistogramPlot.ThreeD = threeD;

            // the normal curve with the same area as the bars: count * cell width * density
            SimpleDataset curveDataset = null;
            if (autoNormalCurve && stdDev > 0.0 && ncells > 0)
            {
                double area = totalCount * width;
                double[] cx = new double[100];
                double[] cy = new double[100];
                double norm = 1.0 / (stdDev * Math.Sqrt(2.0 * Math.PI));
                for (int i = 0; i < 100; i++)
                {
                    cx[i] = mean - 5.0 * stdDev + i * stdDev / 10.0;
                    double z = (cx[i] - mean) / stdDev;
                    cy[i] = area * norm * Math.Exp(-0.5 * z * z);
                }
                maxCount = Math.Max(maxCount, area * norm);
                curveDataset = valuesOnY ? new SimpleDataset("Normal Curve", cy, cx) : new SimpleDataset("Normal Curve", cx, cy);
            }

            // value scale: the cells, widened to the limit lines; count scale: 0 to a round
            // value above the highest bar or curve
            double vmin = ncells > 0 ? cellBoundaries[0] : 0.0;
            double vmax = ncells > 0 ? cellBoundaries[cellBoundaries.Length - 1] : 1.0;
            for (int i = 0; i < limitLineValues.Length; i++)
            {
                vmin = Math.Min(vmin, limitLineValues[i]);
                vmax = Math.Max(vmax, limitLineValues[i]);
            }
            if (vmax <= vmin)
                vmax = vmin + 1.0;
            double countStep = AutoScale.NiceStep(maxCount, 5);
            double countMax = maxCount > 0.0 ? Math.Ceiling(maxCount / countStep) * countStep : 1.0;
            if (valuesOnY)
            {
                coordinateSystem.SetScaleX(0.0, countMax);
                coordinateSystem.SetScaleY(vmin, vmax);
            }
            else
            {
                coordinateSystem.SetScaleX(vmin, vmax);
                coordinateSystem.SetScaleY(0.0, countMax);
            }

            // axes: the count axis auto-scaled, the value axis ticked at the cell boundaries
            // (every few cells when there are many)
            LinearAxis valueAxis = valuesOnY ? yAxis : xAxis;
            LinearAxis countAxis = valuesOnY ? xAxis : yAxis;
            xAxis.InitAxis(coordinateSystem, ChartConstants.X);
            yAxis.InitAxis(coordinateSystem, ChartConstants.Y);
            countAxis.CalcAutoAxis();
            valueAxis.CalcAutoAxis();
            if (ncells > 0 && width > 0.0)
            {
                int every = (int)Math.Ceiling(ncells / 20.0);
                valueAxis.AxisTickOrigin = cellBoundaries[0];
                valueAxis.AxisTickSpace = width * every;
                valueAxis.AxisMinorTicksPerMajor = every;
            }
            xAxisLab.SetAxisLabelsDecimalPos(xAxis.CalcAxisLabelsDecimalPos());
            yAxisLab.SetAxisLabelsDecimalPos(yAxis.CalcAxisLabelsDecimalPos());
            (valuesOnY ? xAxisTitle : yAxisTitle).TextString = ChartStr.Count;

            chartVu.AddChartObject(graphBackground);
            chartVu.AddChartObject(plotBackground);
            if (chartVu.ChartBackground != null)
            {
                ChartImage backImg = new ChartImage(coordinateSystem, chartVu.ChartBackground, 0, 0, 3, 0);
                backImg.SetSizeMode(2);
                backImg.SetImageSize(new Dimension(1, 1));
                backImg.ZOrder = 11;
                chartVu.AddChartObject(backImg);
            }
            chartVu.AddChartObject(xGrid);
            chartVu.AddChartObject(yGrid);
            chartVu.AddChartObject(frequencyHistogramPlot);
            if (curveDataset != null)
                chartVu.AddChartObject(new SimpleLinePlot(coordinateSystem, curveDataset, normalCurveAttribute));
            AddLimitLines(chartVu, valuesOnY, countMax);
            chartVu.AddChartObject(xAxis);
            chartVu.AddChartObject(yAxis);
            chartVu.AddChartObject(xAxisLab);
            chartVu.AddChartObject(yAxisLab);
            chartVu.AddChartObject(xAxisTitle);
            chartVu.AddChartObject(yAxisTitle);
            chartVu.AddChartObject(mainTitle);
            chartVu.AddChartObject(subHead);
            chartVu.AddChartObject(subHead3);
            chartVu.AddChartObject(multiHead1);
            chartVu.AddChartObject(multiHead2);

            // objects the host added for this histogram (such as a fitted curve) go on top
            for (int i = 0; i < postChartObjectsArrayList.Count; i++)
                chartVu.AddChartObject((GraphObj)postChartObjectsArrayList[i]);

            datatooltip.SetChartObjComponent(chartVu);
            if (resetOnDraw)
                chartVu.SetCurrentMouseListener(datatooltip);
            else
                chartVu.AddMouseListener(datatooltip);
        }

        /// <summary>Each limit line spans the count scale at its value, labelled at the far end.</summary>
        private void AddLimitLines(ChartView chartVu, bool valuesOnY, double countMax)
        {
            for (int i = 0; i < limitLineValues.Length; i++)
            {
                double v = limitLineValues[i];
                double[] counts = new double[] { 0.0, countMax };
                double[] values = new double[] { v, v };
                SimpleDataset ds = valuesOnY ? new SimpleDataset("Limit", counts, values) : new SimpleDataset("Limit", values, counts);
                chartVu.AddChartObject(new SimpleLinePlot(coordinateSystem, ds, (ChartAttribute)limitAttributes[i]));

                if (limitValueLabelTemplate.ChartObjEnable == 0)
                    continue;
                NumericLabel valueText = (NumericLabel)limitValueLabelTemplate.Clone();
                valueText.SetNumericValue(v);
                string name = (string)limitStrings[i];
                string text = name.Length > 0 ? name + " " + valueText.GetTextString() : valueText.GetTextString();
                StringLabel label;
                if (valuesOnY)
                    label = new StringLabel(coordinateSystem, (Font)limitFonts[i], text, countMax, v, PhysicalTransform.PHYS_POS,
                        (int)HorizontalAlignEnum.RightJust, (int)VerticalAlignEnum.BottomJust, 0);
                else
                    label = new StringLabel(coordinateSystem, (Font)limitFonts[i], text, v, countMax, PhysicalTransform.PHYS_POS,
                        (int)HorizontalAlignEnum.CenterJust, (int)VerticalAlignEnum.BottomJust, 0);
                label.SetColor((Color)limitFontColors[i]);
                chartVu.AddChartObject(label);
            }
        }

        #endregion Build

        #region Accessors

        public GroupDataset HistogramDataset { get { return histogramDataset; } }
        public SimpleBarPlot3D FrequencyHistogramPlot { get { return frequencyHistogramPlot; } }
        public CartesianCoordinates CoordinateSystem { get { return coordinateSystem; } }

        /// <summary>The plot area within the view, in 0..1 units of the view (the coordinate system's graph border).</summary>
        public Rectangle2D GraphBorder
        {
            get { return coordinateSystem.GraphBorderFrame; }
            set { coordinateSystem.GraphBorderFrame = value; }
        }

        public Background GraphBackground { get { return graphBackground; } }
        public Background PlotBackground { get { return plotBackground; } }
        public LinearAxis XAxis { get { return xAxis; } }
        public LinearAxis YAxis { get { return yAxis; } }
        public NumericAxisLabels XAxisLab { get { return xAxisLab; } }
        public NumericAxisLabels YAxisLab { get { return yAxisLab; } }
        public AxisTitle XAxisTitle { get { return xAxisTitle; } }
        public AxisTitle YAxisTitle { get { return yAxisTitle; } }
        public Grid XGrid { get { return xGrid; } }
        public Grid YGrid { get { return yGrid; } }
        public ChartTitle MainTitle { get { return mainTitle; } }
        public ChartTitle SubHead { get { return subHead; } }
        public ChartTitle SubHead3 { get { return subHead3; } }
        public ChartText MultiHead1 { get { return multiHead1; } }
        public ChartText MultiHead2 { get { return multiHead2; } }
        public DataToolTip Datatooltip { get { return datatooltip; } }
        public NumericLabel LimitValueLabelTemplate { get { return limitValueLabelTemplate; } }

        /// <summary>FreqHistTypeEnumerator value.</summary>
        public int ChartOrientation
        {
            get { return chartOrientation; }
            set { chartOrientation = value; }
        }

        public bool ResetOnDraw
        {
            get { return resetOnDraw; }
            set { resetOnDraw = value; }
        }

        public bool ThreeD
        {
            get { return threeD; }
            set { threeD = value; }
        }

        /// <summary>Fill colour of the bars (a brush set on the bar attributes stays in use).</summary>
        public Color BarFillColor
        {
            get { return frequencyHistogramPlot.ChartObjAttributes.FillColor; }
            set { frequencyHistogramPlot.ChartObjAttributes.FillColor = value; }
        }

        /// <summary>The cells picked with the histogram brush.</summary>
        public ArrayList BrushedPoints
        {
            get { return brushedPoints; }
            set { brushedPoints = value; }
        }

        /// <summary>Fixed number of cells (an int), or null.</summary>
        public object NumCells
        {
            get { return numCells; }
            set { numCells = value; }
        }

        /// <summary>Fixed cell width (a double), or null.</summary>
        public object CellWidth
        {
            get { return cellWidth; }
            set { cellWidth = value; }
        }

        /// <summary>Fixed start of the first cell (a double), or null.</summary>
        public object XOffset
        {
            get { return xOffset; }
            set { xOffset = value; }
        }

        public int NumCellsOrg
        {
            get { return numCellsOrg; }
            set { numCellsOrg = value; }
        }

        public double CellWidthOrg
        {
            get { return cellWidthOrg; }
            set { cellWidthOrg = value; }
        }

        public double XOffsetOrg
        {
            get { return xOffsetOrg; }
            set { xOffsetOrg = value; }
        }

        public double Mean
        {
            get { return mean; }
            set { mean = value; }
        }

        public double StdDev
        {
            get { return stdDev; }
            set { stdDev = value; }
        }

        public bool AutoNormalCurve
        {
            get { return autoNormalCurve; }
            set { autoNormalCurve = value; }
        }

        public ChartAttribute NormalCurveAttribute
        {
            get { return normalCurveAttribute; }
            set { normalCurveAttribute = value; }
        }

        #endregion Accessors
    }
}
