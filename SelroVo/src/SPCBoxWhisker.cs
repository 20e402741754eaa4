/*
 * Draws a box-and-whisker chart of populations against fixed horizontal reference lines at -1, 0
 * and 1. All axes, titles, backgrounds and plots share one coordinate system. Callers run Init to
 * set display options and clear the categories, add populations one at a time with
 * AddPopulationItem, and then call BuildChart. BuildChart resets the view's object list, sizes the
 * plot area from label widths, autoscales, and adds the axes, labels, plot, reference lines and
 * titles in drawing order. Copy replaces each component with a clone from another instance.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;


#endregion

namespace SelroVo
{
    /// <summary>
    /// Summary description for SPCBoxWhisker.
    /// </summary>
    public class SPCBoxWhisker : ChartView
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// These fonts are static, so every instance shares them.
        /// </summary>
        internal static string defaultChartFontString = "Verdana";
        internal static System.Drawing.Font defaultSubHeadFont = new System.Drawing.Font(defaultChartFontString, 10, FontStyle.Bold);
        internal static System.Drawing.Font defaultMainTitleFont = new System.Drawing.Font(defaultChartFontString, 14, FontStyle.Bold);

        /// <summary>
        /// The shared coordinate system that every background, axis, label and plot in this chart
        /// is bound to; BuildChart autoscales it.
        /// </summary>
        internal CartesianCoordinates coordinateSystem = new CartesianCoordinates();
        internal Background graphBackground = new Background(null, 0, System.Drawing.Color.White);
        internal Background plotBackground = new Background(null, 1, System.Drawing.Color.White);

        internal LinearAxis xAxisBottom = new LinearAxis();
        internal LinearAxis xAxisTop = new LinearAxis();

        /// <summary>
        /// Label text lists for the bottom and top axes. After the first AddPopulationItem, index 0
        /// holds a blank entry and index n holds the labels of population n.
        /// </summary>
        internal StringArray xAxisLabBottomStrings = new StringArray();
        internal StringArray xAxisLabTopStrings = new StringArray();

        internal StringAxisLabels xAxisLabBottom = new StringAxisLabels();
        internal StringAxisLabels xAxisLabTop = new StringAxisLabels();

        internal DRANERELBoxWhiskerPlot bwPlot = new DRANERELBoxWhiskerPlot();

        internal ChartTitle mainTitle = new ChartTitle();
        internal ChartTitle subHead = new ChartTitle();
        internal ChartTitle subHead3 = new ChartTitle();

        /// <summary>
        /// The spec label font, colour and line attribute are static. A value assigned through the
        /// properties or by Copy therefore applies to every SPCBoxWhisker.
        /// </summary>
        internal static System.Drawing.Font specLabelFont = new System.Drawing.Font(defaultChartFontString, 10, FontStyle.Regular);
        internal static System.Drawing.Color specLabelColor = System.Drawing.Color.Black;
        internal static ChartAttribute specLineAttr = new ChartAttribute();

        /// <summary>
        /// Box width handed to the plot in InitDefaults. A later change takes effect only after
        /// InitDefaults runs again, for example through InitSPCBoxWhisker.
        /// </summary>
        internal double barWidth = 0.75;
        /// <summary>
        /// Default plot area given as (x, y, width, height) fractions of the view. BuildChart
        /// replaces it on every call.
        /// </summary>
        internal Rectangle2D graphBorder = new Rectangle2D(0.1, 0.2, 0.8, 0.7);

        #region Attribute properties

        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double BarWidth
        {
            set { barWidth = value; }
            get { return barWidth; }
        }
        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle2D DefaultGraphBorder
        {
            set { graphBorder = value; }
            get { return graphBorder; }
        }
        //----------------------------------
        public System.Drawing.Font SpecLabelFont
        {
            // A null font is ignored, so the previous font stays in use.
            set { if (value != null) specLabelFont = value; }
            get { return specLabelFont; }
        }
        //----------------------------------
        public Color SpecLabelColor
        {
            set { specLabelColor = value; }
            get { return specLabelColor; }
        }
        //----------------------------------
        public ChartAttribute SpecLineAttr
        {
            set { specLineAttr = value; }
            get { return specLineAttr; }
        }
        //----------------------------------
        public StringAxisLabels XAxisLabTop
        {
            set { xAxisLabTop = value; }
            get { return xAxisLabTop; }
        }

        //----------------------------------
        public StringAxisLabels XAxisLabBottom
        {
            set { xAxisLabBottom = value; }
            get { return xAxisLabBottom; }
        }

        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Background GraphBackground
        {
            get { return graphBackground; }
        }

        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Background PlotBackground
        {
            get { return plotBackground; }
        }

        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead
        {
            get { return subHead; }
        }

        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead3
        {
            get { return subHead3; }
        }

        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle MainTitle
        {
            get { return mainTitle; }
        }

        //----------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseMedian
        {
            // The setter has no getter and does nothing if the plot has not been created.
            set
            {
                if (bwPlot != null)
                {
                    bwPlot.UseMedian = value;
                }
            }
        }

        //----------------------------------
        public int ScatterPlotSymbol
        {
            set { bwPlot.ScatterPlotSymbol = value; }
            get { return bwPlot.ScatterPlotSymbol; }
        }
        //----------------------------------
        public ChartAttribute SymbolAttributes
        {
            set { bwPlot.SymbolAttributes = value; }
            get { return bwPlot.SymbolAttributes; }
        }
        //----------------------------------
        public NumericLabel PlotLabelTemplate
        {
            set { bwPlot.PlotLabelTemplate = value; }
            get { return bwPlot.PlotLabelTemplate; }
        }

        #endregion

        #region Methods
        //----------------------------------
        public SPCBoxWhisker()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            InitDefaults();
        }

        //----------------------------------
        public void Init(int gt, int dv,
                            int ng, bool sd,
                            string ls, string ns, string us,
                            int sl, bool sa, bool sv)
                {
                    // Stores the options BuildChart reads: the plot mode, which key of each
                    // population's dictionary is shown on the top axis, the group count, whether
                    // values are shown, the three spec line captions, the limit mode, full-range
                    // scaling and box value display. It also clears any populations added earlier.
                    graphType = gt;
                    dispValue = dv;
                    numGroups = ng;
                    showMCData = sd;

                    lowerSpecLabel = ls;
                    nominalSpecLabel = ns;
                    upperSpecLabel = us;

                    smartLimits = sl;
                    showAll = sa;
                    showBoxValues = sv;

                    ClearCategories();
                }

                bool showMCData;
                bool showAll;
                bool showBoxValues;
                int graphType;
        int dispValue;
        int numGroups;
        int smartLimits;

        string lowerSpecLabel;
        string upperSpecLabel;
        string nominalSpecLabel;
        //----------------------------------
        private void InitDefaults()
        {
            // Rebuilds every chart component against coordinateSystem, replacing those created by
            // the field initializers.
            this.graphBackground = new Background(coordinateSystem, 0, System.Drawing.Color.White);
            this.plotBackground = new Background(coordinateSystem, 1, System.Drawing.Color.White);

            xAxisBottom = new LinearAxis(coordinateSystem, 0);
            // Ticks start at 0.5 with spacing 1 and one minor tick per major, so each population
            // gets one tick slot.
            xAxisBottom.AxisTickOrigin = 0.5;
            xAxisBottom.AxisTickSpace = 1.0;
            xAxisBottom.AxisMinorTicksPerMajor = 1;
            xAxisBottom.SetAxisIntercept(coordinateSystem.ScaleMaxY);
            xAxisBottom.SetAxisTickDir(2);

            xAxisTop = new LinearAxis(coordinateSystem, 0);
            xAxisTop.AxisTickOrigin = 0.5;
            xAxisTop.AxisTickSpace = 1.0;
            xAxisTop.AxisMinorTicksPerMajor = 1;
            xAxisTop.SetAxisIntercept(coordinateSystem.ScaleMaxY);
            xAxisTop.SetAxisTickDir(2);

            xAxisLabBottom = new StringAxisLabels(xAxisBottom);
            xAxisLabBottom.SetColor(System.Drawing.Color.Black);

            xAxisLabTop = new StringAxisLabels(xAxisTop);
            xAxisLabTop.SetColor(System.Drawing.Color.Black);
            // Top labels use overlap mode 0. The bottom labels get their mode in BuildChart
            // according to the group count.
            xAxisLabTop.SetOverlapLabelMode(0);

            xAxisLabBottomStrings = new StringArray();
            xAxisLabTopStrings = new StringArray();

            bwPlot = new DRANERELBoxWhiskerPlot(coordinateSystem);
            bwPlot.BarWidth = barWidth;
            bwPlot.SetBarDatapointLabelPosition(5);
            bwPlot.SetShowDatapointValue(true);

            mainTitle = new ChartTitle(coordinateSystem, defaultMainTitleFont, "", 0, 0);
            subHead = new ChartTitle(coordinateSystem, defaultSubHeadFont, "", 1, 0);
            subHead3 = new ChartTitle(coordinateSystem, defaultSubHeadFont, "", 3, 0);

        }

        //----------------------------------
        public void ClearCategories()
        {
            // Clears the populations and both label lists. The next AddPopulationItem adds the
            // blank leading label again.
            bwPlot.ResetPopulations();
            this.xAxisLabBottomStrings.Clear();
            this.xAxisLabTopStrings.Clear();
        }

        //----------------------------------
        public void Copy(SPCBoxWhisker source)
        {
            // A null source is ignored. Spec labels never set by Init stay null in the copy.
            if (source != null)
            {
                base.Copy(source);
                graphType = source.graphType;
                dispValue = source.dispValue;
                numGroups = source.numGroups;
                smartLimits = source.smartLimits;

                showMCData = source.showMCData;
                showAll = source.showAll;
                showBoxValues = source.showBoxValues;

                lowerSpecLabel = source.lowerSpecLabel;
                upperSpecLabel = source.upperSpecLabel;
                nominalSpecLabel = source.nominalSpecLabel;

                // The font, attribute and component objects are cloned rather than shared, so
                // later changes to the source do not affect this chart.
                specLabelFont = (Font)source.SpecLabelFont.Clone();
                specLabelColor = source.SpecLabelColor;
                specLineAttr = (ChartAttribute)source.SpecLineAttr.Clone();

                coordinateSystem = (CartesianCoordinates)source.coordinateSystem.Clone();
                graphBackground = (Background)source.graphBackground.Clone();
                plotBackground = (Background)source.plotBackground.Clone();

                xAxisBottom = (LinearAxis)source.xAxisBottom.Clone();
                xAxisTop = (LinearAxis)source.xAxisTop.Clone();

                xAxisLabBottomStrings = (StringArray)source.xAxisLabBottomStrings.Clone();
                xAxisLabTopStrings = (StringArray)source.xAxisLabTopStrings.Clone();

                xAxisLabBottom = (StringAxisLabels)source.xAxisLabBottom.Clone();
                xAxisLabTop = (StringAxisLabels)source.xAxisLabTop.Clone();

                mainTitle = (ChartTitle)source.mainTitle.Clone();
                subHead = (ChartTitle)source.subHead.Clone();
                subHead3 = (ChartTitle)source.subHead3.Clone();

                bwPlot = (DRANERELBoxWhiskerPlot)source.bwPlot.Clone();
                graphBorder = (Rectangle2D)source.graphBorder.Clone();
            }
        }

        //----------------------------------
        public void InitSPCBoxWhisker()
        {
            // Clears the populations and recreates every component with default settings. Labels
            // added earlier stay in the string lists.
            bwPlot.ResetPopulations();
            InitDefaults();
        }

        //----------------------------------
        public void AddPopulationItem(Dictionary<int, string> bw, DoubleArray pop, string botLabel)
        {
            // A blank label is placed first in each list, so the label for the nth population
            // lands at index n.
            if (xAxisLabBottomStrings.Length == 0)
            {
                xAxisLabBottomStrings.Add("");
            }
            if (xAxisLabTopStrings.Length == 0)
            {
                xAxisLabTopStrings.Add("");
            }
            bwPlot.AddPopulation(bw, pop);
            xAxisLabBottomStrings.Add(botLabel);
            // The top label is the population's entry for the key dispValue. A population without
            // that key gets an empty label, so both lists stay the same length.
            if (bw.ContainsKey(dispValue))
            {
                xAxisLabTopStrings.Add(bw[dispValue]);
            }
            else
            {
                xAxisLabTopStrings.Add("");
            }
        }

        //----------------------------------
        public void BuildChart()
        {
            // Builds the chart into this view.
            BuildChart(this);
        }

        //----------------------------------
        public void InitSPCBoxWhiskersDatasets()
        {
        }

        //----------------------------------
        public void BuildChart(ChartView chartVu)
        {
            // The object list and mouse listeners are reset first, so repeated calls rebuild the
            // chart rather than stacking duplicate objects.
            InitSPCBoxWhiskersDatasets();
            chartVu.ResetChartObjectList();
            chartVu.ResetMouseListeners();

            // With more than 12 groups, bottom labels are rotated 270 degrees and the plot is
            // shortened by the widest label. For example, a widest label of 129 pixels with a
            // preferred height of 645 gives 0.2, plus 0.03 gives 0.23, so the border height
            // becomes 0.84 - 0.23 = 0.61.
            if (numGroups > 12)
            {
                xAxisLabBottom.SetOverlapLabelMode(0);
                xAxisLabBottom.SetTextRotation(270);
                double yAdjust = 0;
                for (int ix = 0; ix < xAxisLabBottomStrings.Length; ix++)
                {
                    StringLabel strLabel = new StringLabel(coordinateSystem, xAxisLabBottom.GetTextFont(), xAxisLabBottomStrings[ix], 0, 0, 1);
                    strLabel.ChartObjScale.SetCurrentFont(xAxisLabBottom.GetTextFont());
                    // Each label is measured with its current font so the rotated text's extent
                    // can be compared across labels.
                    double d = strLabel.GetTextSizeX(this.CreateGraphics(), 0);
                    yAdjust = Math.Max(yAdjust, d);
                }
                yAdjust /= (this.preferredSize.Height);
                // The adjustment is capped at 0.6 of the height, which leaves a border height of
                // at least 0.24.
                if (yAdjust > 0.6)
                {
                    yAdjust = 0.60;
                }
                else
                {
                    yAdjust += 0.03;
                }
                graphBorder = new Rectangle2D(0.01, 0.18, 0.92, 0.84 - yAdjust);
            }
            else
            {
                xAxisLabBottom.SetOverlapLabelMode(2);
                graphBorder = new Rectangle2D(0.01, 0.18, 0.92, 0.72);
            }
            // The plot computes its group dataset for the stored graph type before the y range is
            // taken from it.
            bwPlot.AutoBWChart(this.graphType);

            // A one-row dataset is built only to drive autoscaling. Its first point holds yMin and
            // all others hold yMax, so the scale covers the full range. It needs at least one x
            // value.
            double[,] d1 = new double[1, bwPlot.GroupDataset.XData.Length];

            double yMin, yMax;
            if (this.showAll)
            {
                yMin = bwPlot.GroupDataset.GetDatasetMin(1);
                yMax = bwPlot.GroupDataset.GetDatasetMax(1);
                // Pads the range by 1/40 on each side. yMax uses the already lowered yMin. For
                // example, 0..40 becomes -1 and 40 + 41/40 = 41.025.
                yMin -= (yMax - yMin) / 40;
                yMax += (yMax - yMin) / 40;
            }
            else
            {
                // Without showAll the y scale is fixed at ±1.05, just beyond the reference lines
                // at -1 and 1.
                yMin = -1.05;
                yMax = 1.05;
            }
            d1[0, 0] = yMin;
            for (int i = 1; i < bwPlot.GroupDataset.XData.Length; i++)
            {
                d1[0, i] = yMax;
            }
            GroupDataset g1 = new GroupDataset("as", bwPlot.GroupDataset.XData.DataBuffer, d1);
            // Initialize coordinate system
            coordinateSystem.AutoScale(g1, 1, 1);
            // The x scale always starts at 0, so the first tick slot lines up with the blank
            // leading label.
            coordinateSystem.SetScaleStartX(0.0);

            // A clone is used so the coordinate system's frame does not change with later edits to
            // graphBorder.
            coordinateSystem.GraphBorderFrame = (Rectangle2D)this.graphBorder.Clone();

            // Add Chart objects
            AddChartObject(graphBackground);
            AddChartObject(plotBackground);

            // A background image, if the view has one, is stretched over the whole view with
            // z-order 11.
            if (chartVu.ChartBackground != null)
            {
                Image img = chartVu.ChartBackground;
                ChartImage cimg = new ChartImage(coordinateSystem, img, 0.0, 0.0, 3, 0);
                cimg.SetSizeMode(2);
                cimg.SetImageSize(new Dimension(1.0, 1.0));
                cimg.ZOrder = 11;
                chartVu.AddChartObject(cimg);
            }
            // Limit mode 2 leaves out both axes, their labels and the spec captions.
            if (this.smartLimits != 2)
            {
                xAxisBottom.CalcAutoAxis();
                xAxisBottom.AxisTickSpace = 1.0;
                xAxisBottom.AxisMinorTicksPerMajor = 1;
                xAxisBottom.SetColor(graphBackground.GetColor());
                AddChartObject(xAxisBottom);
                // Copies numGroups + 1 labels, the blank plus one per group. The list must hold at
                // least that many entries, so fewer added populations than numGroups makes this
                // loop fail.
                string[] s2 = new string[numGroups + 1];
                for (int ix = 0; ix < numGroups + 1; ix++)
                    s2[ix] = xAxisLabBottomStrings[ix];
                xAxisLabBottom.SetAxisLabelsStrings(s2, numGroups + 1);
                AddChartObject(xAxisLabBottom);
            }
            if (this.smartLimits != 2)
            {
                xAxisTop.CalcAutoAxis();
                xAxisTop.AxisTickSpace = 1.0;
                xAxisTop.AxisMinorTicksPerMajor = 1;
                // The top axis is placed again at the current y maximum, because autoscaling has
                // just changed it.
                xAxisTop.SetAxisIntercept(coordinateSystem.ScaleMaxY);
                xAxisTop.SetAxisTickDir(2);
                xAxisLabTop.AxisLabelsDir = 2;
                xAxisTop.SetColor(graphBackground.GetColor());
                AddChartObject(xAxisTop);

                string[] s3 = new string[this.numGroups + 1];
                for (int ix = 0; ix < numGroups + 1; ix++)
                    s3[ix] = xAxisLabTopStrings[ix];
                xAxisLabTop.SetAxisLabelsStrings(s3, numGroups + 1);
                AddChartObject(xAxisLabTop);
            }
            // Datapoint value display follows showMCData. The plot's internal objects are added
            // only after the plot itself when it is on.
            bwPlot.SetShowDatapointValue(showMCData);
            AddChartObject(bwPlot);
            if (showMCData)
            {
                bwPlot.AddInternalObjects();
            }
            bwPlot.DrawNumericValues = showBoxValues;

            // Reference lines are added after the plot and before the titles, in the order objects
            // are listed.
            drawSpecs();


            AddChartObject(mainTitle);
            AddChartObject(subHead);
            AddChartObject(subHead3);
        }
        //----------------------------------
        private void drawSpecs()
        {
            // Horizontal lines at y = -1, 1 and 0 span the full x scale and use the shared line
            // attribute.
            double[] yvals = { -1, -1 };
            double[] xvals = { coordinateSystem.ScaleMinX, coordinateSystem.ScaleMaxX };
            SimpleDataset lsl = new SimpleDataset("Primary FH High Limit", xvals, yvals);
            SimpleLinePlot itsSimpleLinePlot = new SimpleLinePlot(coordinateSystem, lsl, specLineAttr);
            AddChartObject(itsSimpleLinePlot);
            double[] yvals2 = { 1, 1 };
            double[] xvals2 = { coordinateSystem.ScaleMinX, coordinateSystem.ScaleMaxX };
            SimpleDataset usl = new SimpleDataset("Primary FH High Limit", xvals2, yvals2);
            SimpleLinePlot itsSimpleLinePlot2 = new SimpleLinePlot(coordinateSystem, usl, specLineAttr);
            AddChartObject(itsSimpleLinePlot2);

            double[] yvals3 = { 0, 0 };
            double[] xvals3 = { coordinateSystem.ScaleMinX, coordinateSystem.ScaleMaxX };
            SimpleDataset csl = new SimpleDataset("Primary FH High Limit", xvals3, yvals3);
            SimpleLinePlot itsSimpleLinePlot3 = new SimpleLinePlot(coordinateSystem, csl, specLineAttr);
            AddChartObject(itsSimpleLinePlot3);


            // Captions are placed at the right end of the x scale, at the height of their lines. A
            // caption stays null if Init never set it.
            if (this.smartLimits != 2)
            {
                StringLabel lslLabel = new StringLabel(coordinateSystem, specLabelFont, lowerSpecLabel, coordinateSystem.ScaleMaxX, -1, 1);
                lslLabel.XJust = 0;
                lslLabel.YJust = 1;
                lslLabel.SetColor(specLabelColor);
                AddChartObject(lslLabel);
                StringLabel uslLabel = new StringLabel(coordinateSystem, specLabelFont, upperSpecLabel, coordinateSystem.ScaleMaxX, 1, 1);
                uslLabel.XJust = 0;
                uslLabel.YJust = 1;
                uslLabel.SetColor(specLabelColor);
                AddChartObject(uslLabel);
                StringLabel cslLabel = new StringLabel(coordinateSystem, specLabelFont, nominalSpecLabel, coordinateSystem.ScaleMaxX, 0, 1);
                cslLabel.XJust = 0;
                cslLabel.YJust = 1;
                cslLabel.SetColor(specLabelColor);
                AddChartObject(cslLabel);
            }


        }
        //-------------------------------------------------
        public override void Draw(System.Drawing.Graphics g)
        {
            // Drawing is left entirely to ChartView; the objects added by BuildChart are what
            // appear.
            base.Draw(g);
        }
        #endregion 

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "ParetoDiagram";
            this.Size = new System.Drawing.Size(408, 264);
        }
        #endregion
    }
}
