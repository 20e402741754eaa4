/*
 * Builds a Windows Forms chart that draws groups of data through one plot object holding a
 * population per group. Each group gets a string label above and below it, and horizontal limit
 * lines run across the plot with text labels at its right edge. A caller sets it up with Init,
 * feeds groups through AddPopulationItem and limits through SetLimits, then calls BuildChart.
 * BuildChart lays out the plot area, scales the y axis from the limits, the user scale and
 * optionally each group's extremes, and adds the chart objects in draw order. BuildChartNoData is
 * the alternative that shows only backgrounds, two titles and DisplayMessage. Fonts, colours and
 * line attributes for the four kinds of limit are static and shared by all instances, while the
 * coordinate system, axes, titles and plot belong to each instance and are rebuilt by
 * InitDefaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections.Generic;

using System.ComponentModel.Design;

using JalleRio;

namespace SelroVo
{
    /// <summary>
    /// Description of SPCPerformanceChart.
    /// </summary>
    public class SPCPerformanceChart : ChartView
    {
        System.ComponentModel.IContainer components = null;
        /// <summary>
        /// This string and the label fonts, colours and line attributes below are static. Every
        /// instance shares them, so a change made through any instance's properties or through Copy
        /// shows in all charts.
        /// </summary>
        internal static String defaultChartFontString = "Verdana";

        internal static Font defaultSubHeadFont = new Font
                                ( defaultChartFontString, 10.0f, FontStyle.Bold );

        internal static Font defaultMainTitleFont = new Font
                                ( defaultChartFontString, 14.0f, FontStyle.Bold );

        private string displayMessage = string.Empty;

        // Default fonts and colors 
        internal static Font specLabelFont = new Font
                                   ( defaultChartFontString, 10.0f, FontStyle.Regular );

        internal static Color specLabelColor = Color.Black;

        internal static ChartAttribute specLineAttr = new ChartAttribute();

        internal static Font ctrlLabelFont = new Font
                                   ( defaultChartFontString, 10.0f, FontStyle.Regular );

        internal static Color ctrlLabelColor = Color.Black;

        internal static ChartAttribute ctrlLineAttr = new ChartAttribute();

        internal static Font gateLabelFont = new Font
                                   ( defaultChartFontString, 10.0f, FontStyle.Regular );

        internal static Color gateLabelColor = Color.Black;

        internal static ChartAttribute gateLineAttr = new ChartAttribute();

        internal static Font indLabelFont = new Font
                                   ( defaultChartFontString, 10.0f, FontStyle.Regular );

        internal static Color indLabelColor = Color.Black;

        internal static ChartAttribute indLineAttr = new ChartAttribute();
        internal double? mean = 0;
        /// <summary>
        /// Every drawing object is built against this coordinate system. BuildChart autoscales it,
        /// and drawLimitLine reads its final scale to place lines and labels.
        /// </summary>
        internal CartesianCoordinates   coordinateSystem  = new CartesianCoordinates();
        /// <summary>
        /// These initializers create placeholder objects, some with a null coordinate system. The
        /// constructor's InitDefaults call replaces the backgrounds, axes, label arrays, plot and
        /// titles with objects bound to coordinateSystem.
        /// </summary>
        internal Background     graphBackground   = new Background( null, 0, Color.White );
        internal Background     plotBackground    = new Background(null, 1, Color.White);
        internal LinearAxis     xAxisBottom       = new LinearAxis();
        internal LinearAxis     xAxisTop          = new LinearAxis();
        /// <summary>
        /// These are three parallel label arrays, each given a leading empty entry by
        /// AddPopulationItem, so entry i belongs to the i-th group added. xAxisLabBottomStrings
        /// keeps the labels as added, xAxisLabBottomStringsDisplay holds the text actually drawn on
        /// the bottom axis and can be swapped by SetDisplayLabels, and xAxisLabTopStrings holds the
        /// value each group's dictionary has under dispValue.
        /// </summary>
        internal StringArray    xAxisLabBottomStrings= new StringArray();
        internal StringArray    xAxisLabBottomStringsDisplay= new StringArray();
        internal StringArray    xAxisLabTopStrings = new StringArray();
        internal StringAxisLabels     xAxisLabBottom    = new StringAxisLabels();
        internal StringAxisLabels     xAxisLabTop       = new StringAxisLabels();
        /// <summary>
        /// This value reaches bwPlot only inside InitDefaults, so a new value takes effect when
        /// InitSPCPerformanceChart runs, not on the next BuildChart.
        /// </summary>
        internal double               barWidth          = 0.75;
        internal HSIPerformancePlot   bwPlot            = new HSIPerformancePlot();
        internal ChartTitle           mainTitle         = new ChartTitle();
        internal ChartTitle           subHead           = new ChartTitle();
        internal ChartTitle           subHead3          = new ChartTitle();
        internal ChartTitle           footer            = new ChartTitle();
        /// <summary>
        /// This is the default plot area in normalized image space. BuildChart overwrites it on
        /// every call from numGroups, topSpace and the measured label widths.
        /// </summary>
        internal Rectangle2D graphBorder = new Rectangle2D(0.1,0.2,0.8,0.7);

        /// <summary>
        /// These strings are the text of the limit-line labels. drawLimits pairs each one with a
        /// limitDict key, for example lowerSpecLabel with "LS" and upperCtrlLabel with "UCLx".
        /// </summary>
        internal string lowerSpecLabel;
        internal string upperSpecLabel;
        internal string nominalSpecLabel; 
        internal string lowerCtrlLabel;
        internal string upperCtrlLabel;
        internal string nominalCtrlLabel; 
        internal string lowerGateLabel;
        internal string upperGateLabel;
        internal string nominalGateLabel; 
        internal string lowerIndLabel;
        internal string upperIndLabel;
        internal string nominalIndLabel;

        /// <summary>
        /// drawLimits only recognises LCLx, UCLx, Mean, LG, UG, NG, LS, US, NS, LI, UI and NI.
        /// BuildChart, however, scales the y axis from every value in the dictionary, whatever its
        /// key.
        /// </summary>
        internal Dictionary<string, double> limitDict = new Dictionary<string, double>();

        /// <summary>
        /// Init stores these settings. graphType goes to AutoBWChart, dispValue picks each group's
        /// top label, and numGroups sets how many axis labels are drawn and whether they rotate. A
        /// smartLimits of 2 hides the axes and limit labels, and numDecs sets the decimals for the
        /// plot and for spec values.
        /// </summary>
        private int graphType;
        private int dispValue;
        private int numGroups;
        private int smartLimits;
        private bool showMCData;
        private bool showAll;
        private bool showBoxValues;
        private int numDecs;

        private bool dispSpecValues;

        /// <summary>
        /// These are the user's y-scale bounds from Init, or SENTINEL when none was given.
        /// BuildChart compares them against SENTINEL to decide whether they replace the range taken
        /// from the limits.
        /// </summary>
        private double scaleLo;
        private double scaleHi;
        private const double SENTINEL = -1.6E98;

        /// <summary>
        /// BuildChart hands this to bwPlot.TotalMean on each call. It stays at double.MaxValue
        /// until it is set through TotalMean or Copy.
        /// </summary>
        internal double totalMean = double.MaxValue;
        // 3/17/2014. Top margin where we don't plot at all. 
        internal double topSpace = 0;


        /// <summary>
        /// Stores the display settings and the user scale, then clears all groups. It must
        /// therefore run before AddPopulationItem, not between adding groups and BuildChart. scl
        /// and sch must be non-null, since ToString is called on them. A text that is neither
        /// StatsStr.NONE nor a parsable number leaves the bound at 0, because TryParse writes 0 on
        /// failure. For example, "abc" sets scaleLo to 0, and BuildChart then uses 0 as the lower y
        /// bound.
        /// </summary>
        public void Init(int gt, int dv, int ng, bool sd, int sl, bool sa, bool sv, int nd, bool dsv, object scl, object sch)
        {
            this.graphType = gt;
            this.dispValue = dv;
            this.numGroups = ng;
            this.showMCData = sd;
            this.smartLimits = sl;
            this.showAll = sa;
            this.showBoxValues = sv;
            this.numDecs = nd;

            this.dispSpecValues = dsv;

            if (scl.ToString() == StatsStr.NONE)
            {
                this.scaleLo = SENTINEL;
            }
            else
            {
                double.TryParse(scl.ToString(), out this.scaleLo);
            }

            if (sch.ToString() == StatsStr.NONE)
            {
                this.scaleHi = SENTINEL;
            }
            else
            {
                double.TryParse(sch.ToString(), out this.scaleHi);
            }

            this.ClearCategories();
        }

        /// <summary>
        /// Rebuilds every drawing object against coordinateSystem and discards the earlier ones.
        /// Any setting made on bwPlot, the axes, the label arrays or the titles before a call is
        /// lost, and every group with it. Both x axes get major ticks at 0.5, 1.5, 2.5 and so on
        /// and are placed at the ScaleMaxY current at this moment.
        /// </summary>
        void InitDefaults()
        {
            graphBackground = new Background( coordinateSystem, 0, Color.White );
            plotBackground = new Background( coordinateSystem, 1, Color.White );

            xAxisBottom = new LinearAxis( coordinateSystem, 0 );
            xAxisBottom.AxisTickOrigin = 0.5;
            xAxisBottom.AxisTickSpace = 1.0;
            xAxisBottom.AxisMinorTicksPerMajor = 1;
            xAxisBottom.SetAxisIntercept(coordinateSystem.ScaleMaxY);
            xAxisBottom.SetAxisTickDir(2);

            xAxisTop         = new LinearAxis( coordinateSystem, 0 );
            xAxisTop.AxisTickOrigin   = 0.5;
            xAxisTop.AxisTickSpace     = 1.0;
            xAxisTop.AxisMinorTicksPerMajor  = 1;
            xAxisTop.SetAxisIntercept( coordinateSystem.ScaleMaxY);
            xAxisTop.SetAxisTickDir( 2 );

            xAxisLabBottom    = new StringAxisLabels( xAxisBottom );
            xAxisLabBottom.SetColor( Color.Black );

            xAxisLabTop       = new StringAxisLabels( xAxisTop );  
            xAxisLabTop.SetColor( Color.Black );
            xAxisLabTop.SetOverlapLabelMode(0); // don't skip top for now. 

            xAxisLabBottomStrings = new StringArray();  
            xAxisLabBottomStringsDisplay = new StringArray();
            xAxisLabTopStrings = new StringArray();

            // Blank barchart
            bwPlot = new HSIPerformancePlot( coordinateSystem );

            bwPlot.BarWidth   = barWidth;

            // 3-17-2014: Must set this to Top to handle negative distributions. 
            bwPlot.SetBarDatapointLabelPosition(5);
            // BuildChart later overrides this with showMCData.
            bwPlot.SetShowDatapointValue(true);

            // All four titles start with empty text; callers fill them through MainTitle, SubHead,
            // SubHead3 and Footer.
            mainTitle = new ChartTitle( coordinateSystem, defaultMainTitleFont, "", 
                                         0, 0 );

            subHead   = new ChartTitle( coordinateSystem, defaultSubHeadFont, "", 
                                         1, 0 );

            subHead3   = new ChartTitle( coordinateSystem, defaultSubHeadFont, "", 
                                         3, 0 );

            footer   = new ChartTitle( coordinateSystem, defaultSubHeadFont, "", 
                                         2, 0 );
        }

        /// <summary>
        /// Leaves the plot's populations and all three label arrays empty. The next
        /// AddPopulationItem then seeds each array again with its leading empty entry.
        /// </summary>
        public void ClearCategories()
        {
            bwPlot.ResetPopulations();

            xAxisLabBottomStrings.Clear(); 
            xAxisLabBottomStringsDisplay.Clear(); 
            xAxisLabTopStrings.Clear(); 
        }   // ClearCategories()

        /// <summary>
        /// Copy values from another performance chart.
        /// </summary>
        public void Copy( SPCPerformanceChart source )
        {
            // A null source leaves this chart unchanged. Otherwise the base chart state is copied
            // first, then the settings and limits. limitDict becomes a new dictionary with the
            // same entries, so later additions to the source's dictionary don't reach this one.
            // The control, gate and indifference label strings, topSpace, barWidth and
            // displayMessage keep this instance's own values.
            if( source != null )
            {
                base.Copy( source );

                this.graphType  = source.graphType;
                this.dispValue = source.dispValue;
                this.numGroups = source.numGroups;
                this.smartLimits = source.smartLimits;
                this.showMCData = source.showMCData;
                this.showAll = source.showAll;
                this.totalMean = source.totalMean;
                this.mean = source.mean;
                this.numDecs = source.numDecs;
                this.showBoxValues = source.showBoxValues;
                this.dispSpecValues = source.dispSpecValues;
                this.scaleLo = source.scaleLo;
                this.scaleHi = source.scaleHi;
                this.limitDict = new Dictionary<string, double>(source.limitDict);

                this.lowerSpecLabel = source.lowerSpecLabel;
                this.upperSpecLabel = source.upperSpecLabel;
                this.nominalSpecLabel = source.nominalSpecLabel;

                // These fields are static, and the source's getters return those same static
                // objects. Each assignment therefore replaces the shared font, colour or attribute
                // for every instance with a clone of the current shared one.
                specLabelFont = (Font)(source.SpecLabelFont.Clone());
                specLabelColor = source.SpecLabelColor;
                specLineAttr = (ChartAttribute)(source.SpecLineAttr.Clone());

                ctrlLabelFont = (Font)(source.CtrlLabelFont.Clone());
                ctrlLabelColor = source.CtrlLabelColor;
                ctrlLineAttr = (ChartAttribute)(source.CtrlLineAttr.Clone());

                gateLabelFont = (Font)(source.GateLabelFont.Clone());
                gateLabelColor = source.GateLabelColor;
                gateLineAttr = (ChartAttribute)(source.GateLineAttr.Clone());

                indLabelFont = (Font)(source.IndLabelFont.Clone());
                indLabelColor = source.IndLabelColor;
                indLineAttr = (ChartAttribute)(source.IndLineAttr.Clone());

                // Every drawing object, bwPlot included, is replaced by a clone of the source's.
                // Settings earlier forwarded to this chart's own bwPlot, such as UseMedian, give
                // way to whatever the clone carries.
                this.coordinateSystem = (CartesianCoordinates)source.coordinateSystem.Clone();

                this.graphBackground  = (Background)source.graphBackground.Clone();
                this.plotBackground   = (Background)source.plotBackground.Clone();

                this.xAxisBottom      = (LinearAxis)source.xAxisBottom.Clone();
                this.xAxisTop         = (LinearAxis)source.xAxisTop.Clone();

                this.xAxisLabBottomStrings = (StringArray)source.xAxisLabBottomStrings.Clone();
                this.xAxisLabBottomStringsDisplay = (StringArray)source.xAxisLabBottomStringsDisplay.Clone();
                this.xAxisLabTopStrings    = (StringArray)source.xAxisLabTopStrings.Clone();
                this.xAxisLabBottom   = (StringAxisLabels)source.xAxisLabBottom.Clone();
                this.xAxisLabTop      = (StringAxisLabels)source.xAxisLabTop.Clone();
                this.mainTitle        = (ChartTitle)source.mainTitle.Clone();
                this.subHead          = (ChartTitle)source.subHead.Clone();
                this.subHead3          = (ChartTitle)source.subHead3.Clone();
                this.footer        = (ChartTitle)source.footer.Clone();

                this.bwPlot           = (HSIPerformancePlot)source.bwPlot.Clone();
                this.graphBorder = (Rectangle2D)(source.graphBorder.Clone());
            }
        }   // Copy()

        /// <summary>
        /// Init blank chart.
        /// </summary>
        public void InitSPCPerformanceChart()
        {
            // Resets populations on the current plot, then InitDefaults replaces the plot, axes,
            // titles and label arrays. This returns the chart to an empty state with barWidth
            // reapplied.
            bwPlot.ResetPopulations(); 

            InitDefaults();
        }   // InitSPCPerformanceChart()

        /// <summary>
        /// InitializeComponent sets the control's name and size first, then InitDefaults builds the
        /// drawing objects. A new chart holds no groups until AddPopulationItem is called.
        /// </summary>
        public SPCPerformanceChart()
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();

            InitDefaults();
        }  // SPCPerformanceChart()

        /// <summary>
        /// Appends one group: the population goes to bwPlot and a label goes into all three arrays,
        /// so their indexes stay aligned. Example: groups "A" and "B" added with dispValue 3 give
        /// bottom labels "", "A", "B". The top labels become "", A's bw[3], B's bw[3], with an
        /// empty string wherever a group's bw lacks key 3.
        /// </summary>
        public void AddPopulationItem( Dictionary<int, string> bw, DoubleArray pop, string botLabel)
        {
            if (this.xAxisLabBottomStrings.Length == 0)
            {
                this.xAxisLabBottomStrings.Add(String.Empty);
            }

            if (this.xAxisLabBottomStringsDisplay.Length == 0)
            {
                this.xAxisLabBottomStringsDisplay.Add(String.Empty);
            }

            if (this.xAxisLabTopStrings.Length == 0)
            {
                this.xAxisLabTopStrings.Add(String.Empty);
            }

            bwPlot.AddPopulation(bw, pop); 

            this.xAxisLabBottomStrings.Add(botLabel); 
            this.xAxisLabBottomStringsDisplay.Add(botLabel);

            if (bw.ContainsKey(this.dispValue))
            {
                this.xAxisLabTopStrings.Add(bw[this.dispValue]); 
            }
            else
            {
                this.xAxisLabTopStrings.Add(String.Empty); 
            }
        }

        /// <summary>
        /// Stores the caller's dictionary itself, not a copy, so changes the caller makes to it
        /// afterwards show in the next BuildChart. It must not be null, since BuildChart enumerates
        /// its values.
        /// </summary>
        public void SetLimits(Dictionary<string, double> lims)
        {
            this.limitDict = lims;
        }

        /// <summary>
        /// Builds into this chart itself.
        /// </summary>
        public void BuildChart()
        {
            this.BuildChart(this);
        }

        // Dataset auto created by bw plot. 
        public void InitSPCPerformanceChartsDatasets()
        {
        }   // InitSPCPerformanceChartsDatasets()

        /// <summary>
        /// Rebuilds the whole object list from the current settings, groups and limits, in a fixed
        /// order. The plot area comes first. AutoBWChart then prepares the group dataset whose x
        /// values the y-scale dataset borrows, and the coordinate system is autoscaled. Only then
        /// are the axes, plot and limit lines added, because they read the final scale. The group
        /// dataset needs at least one x value, and the label arrays need numGroups + 1 entries.
        /// Listener and list resets and the background image apply to chartVu; the other objects go
        /// to this chart.
        /// </summary>
        public void BuildChart( ChartView chartVu )
        {
            InitSPCPerformanceChartsDatasets();

            chartVu.ResetMouseListeners();
            chartVu.ResetChartObjectList();

            // This is the plot width as a fraction of the control. It narrows to 0.86 when spec
            // values are displayed and any spec limit exists, leaving more room right of the plot
            // for those labels and their numbers.
            double graphWidth = 0.9;

            if (this.dispSpecValues)
            {
                if (this.limitDict.ContainsKey("LS") || this.limitDict.ContainsKey("US") || this.limitDict.ContainsKey("NS"))
                {
                    graphWidth = 0.86;
                }
            }

            // Above 12 groups the labels turn vertical, so the top and bottom margins grow with
            // the widest label instead of staying fixed.
            if (this.numGroups > 12)
            {
                this.xAxisLabTop.SetOverlapLabelMode(0);
                this.xAxisLabTop.SetTextRotation(270.0);

                this.xAxisLabBottom.SetOverlapLabelMode(0);
                this.xAxisLabBottom.SetTextRotation(270.0);

                double maxWidthBot = 0.0;
                // Each label's width in pixels is measured in the bottom axis font. Divided by the
                // preferred height, it becomes the share of the control's height that the rotated
                // labels take up.
                for (int i = 0; i < this.xAxisLabBottomStringsDisplay.Length; i++)
                {
                    StringLabel stu = new StringLabel(this.coordinateSystem, this.xAxisLabBottom.GetTextFont(), this.xAxisLabBottomStringsDisplay[i], 0.0, 0.0, 1);
                    stu.ChartObjScale.SetCurrentFont(this.xAxisLabBottom.GetTextFont());
                    double valueSizeWork = stu.GetTextSizeX(this.CreateGraphics(), 0);
                    maxWidthBot = Math.Max(maxWidthBot, valueSizeWork);
                }

                // Example: a widest label of 120 pixels with a preferred height of 400 gives 0.3,
                // and the margin below makes it 0.33. Any fraction over 0.6 is cut to 0.6 with no
                // margin.
                maxWidthBot = maxWidthBot / this.preferredSize.Height;
                
                // Capping it. 
                if (maxWidthBot > 0.6)
                {
                    maxWidthBot = 0.6;
                }
                else
                {
                    maxWidthBot += 0.03; 
                }

                double maxWidthTop = 0.0;
                for (int i = 0; i < this.xAxisLabTopStrings.Length; i++)
                {
                    // renaming to Top so we don't conflict with default axis. 
                    StringLabel stuTop = new StringLabel(this.coordinateSystem, this.xAxisLabTop.GetTextFont(), this.xAxisLabTopStrings[i], 0.0, 0.0, 1);
                    stuTop.ChartObjScale.SetCurrentFont(this.xAxisLabTop.GetTextFont());
                    double valueSizeWork = stuTop.GetTextSizeX(this.CreateGraphics(), 0);
                    maxWidthTop = Math.Max(maxWidthTop, valueSizeWork);
                }

                maxWidthTop = maxWidthTop / this.preferredSize.Height;

                // Capping it. 
                if (maxWidthBot > 0.6) // yes, if Bot. 
                {
                    maxWidthBot = 0.6;
                }
                else
                {
                    maxWidthBot += 0.03; 
                }

                // The plot starts below topSpace, a fixed 0.05 and the top labels. Its height
                // makes its lower edge sit at 1 minus maxWidthBot. Example: topSpace 0,
                // maxWidthTop 0.1 and maxWidthBot 0.36 give y 0.15 and height 0.49, ending at
                // 0.64.
                this.graphBorder = new Rectangle2D(0.01, topSpace + 0.05 + maxWidthTop, graphWidth, 0.95 - topSpace - maxWidthTop - maxWidthBot);
            }
            else
            {
                this.xAxisLabTop.SetTextRotation(0.0);
                this.xAxisLabTop.SetOverlapLabelMode(0);

                this.xAxisLabBottom.SetTextRotation(0.0);
                this.xAxisLabBottom.SetOverlapLabelMode(2);

                // With 12 or fewer groups the labels stay horizontal and the margins are fixed.
                // For example, topSpace 0.1 gives a plot from y 0.15 to 0.93.
                this.graphBorder = new Rectangle2D(0.01, topSpace + 0.05, graphWidth, 0.88 - topSpace);
            } // else

            // AutoBWChart must run before the y-scale dataset is built, since that dataset takes
            // its length and x values from bwPlot.GroupDataset.
            bwPlot.TotalMean = this.totalMean;
            bwPlot.NumDec = this.numDecs;
            bwPlot.AutoBWChart(this.graphType);

            double[,] values = new double[1, this.bwPlot.GroupDataset.XData.Length]; 

            // Despite their names, limitHigh collects the smallest limit and limitLow the largest.
            // Example: limits LS 2, Mean 5 and US 8 leave limitHigh at 2 and limitLow at 8. An
            // empty dictionary leaves them at double.MaxValue and double.MinValue.
            double limitHigh = double.MaxValue;
            double limitLow  = double.MinValue;

            // First get the highest and lowest values.
            foreach (double lim in this.limitDict.Values)
            {
                if (lim < limitHigh)
                {
                    limitHigh = lim;
                }

                if (lim > limitLow)
                {
                    limitLow = lim;
                }
            } // foreach

            // Adjust for user-defined scales if any. 
            if (this.scaleLo != SENTINEL)
            {
                // A user scale replaces the bound taken from the limits. scaleLo sets the minimum,
                // held in limitHigh, and scaleHi the maximum, held in limitLow.
                limitHigh = this.scaleLo;
            }

            if (this.scaleHi != SENTINEL)
            {
                limitLow = this.scaleHi;
            }

            double temp; 

            // Adjust for showAll. 
            if (this.showAll)
            {
                // Each group's entries under keys 66 and 65 are parsed. A value below the current
                // minimum or above the current maximum widens the range, and missing or unparsable
                // entries are skipped. This runs after the user scale, so it can push past scaleLo
                // or scaleHi.
                foreach (Dictionary<int, string>  bwDict in this.bwPlot.BWDictArray)
                {
                    if (bwDict.ContainsKey(66) && double.TryParse(bwDict[66], out temp))
                    {
                        if (temp < limitHigh)
                        {
                            limitHigh = temp;
                        }
                    }

                    if (bwDict.ContainsKey(65) && double.TryParse(bwDict[65], out temp))
                    {
                        if (temp > limitLow)
                        {
                            limitLow = temp;
                        }
                    }
                }

                // Pads the range by one fortieth on each side; the second step uses the already
                // lowered minimum. Example: 2 and 8 become 2 - 6/40 = 1.85 and 8 + 6.15/40 =
                // 8.15375. No padding is applied when showAll is off.
                limitHigh -= (limitLow - limitHigh) / 40.0;
                limitLow += (limitLow - limitHigh) / 40.0;
            } // if

            // The y-scale dataset holds the minimum at the first x position and the maximum at
            // every other one, so autoscaling covers both. With a single x position only the
            // minimum is present.
            values[0,0] = limitHigh;  

            for( int i=1; i<this.bwPlot.GroupDataset.XData.Length; i++ )
            {
                values[0,i] = limitLow; 
            }

            GroupDataset limitSet = new GroupDataset( "as", bwPlot.GroupDataset.XData.DataBuffer, values );

            // AutoScale fits the y range to the values in limitSet. SetScaleStartX then pins the x
            // scale to start at 0, whatever the autoscale chose.
            this.coordinateSystem.AutoScale( limitSet, 1, 1 );
            this.coordinateSystem.SetScaleStartX( 0.0 );

            this.coordinateSystem.GraphBorderFrame = (Rectangle2D)(this.graphBorder.Clone()); 

            this.AddChartObject( this.graphBackground );
            this.AddChartObject( this.plotBackground );

            if( chartVu.ChartBackground != null )
            {
                Image image = ((Image)chartVu.ChartBackground);
                ChartImage chartImage = new ChartImage(this.coordinateSystem, image, 0, 0, 3, 0);
                chartImage.SetSizeMode(2);
                chartImage.SetImageSize(new Dimension(1.0, 1.0));

                // Send to back using z-order. 
                chartImage.ZOrder = 11;
                chartVu.AddChartObject(chartImage);
            }

            // A smartLimits of 2 leaves out both x axes and their labels, and drawLimitLine also
            // skips its text labels. Only the plot and the bare limit lines remain.
            if( this.smartLimits != 2 )
            {
                xAxisBottom.CalcAutoAxis();
                xAxisBottom.AxisTickSpace = 1.0;
                xAxisBottom.AxisMinorTicksPerMajor = 1;
                // The axis takes the graph background's colour, so its line matches the background
                // while the black string labels still show.
                xAxisBottom.SetColor( this.graphBackground.GetColor() );
                AddChartObject( this.xAxisBottom );

                // Copies numGroups + 1 display labels, the leading empty entry included. The
                // display array must hold at least that many entries, or an
                // IndexOutOfRangeException is thrown; the top array below has the same need.
                String[] g2Strings = new String[this.numGroups + 1];

                for( int i=0; i< numGroups + 1; i++ )
                    g2Strings[i] = this.xAxisLabBottomStringsDisplay[i];

                this.xAxisLabBottom.SetAxisLabelsStrings( g2Strings, numGroups + 1 );
                AddChartObject( this.xAxisLabBottom );

                xAxisTop.CalcAutoAxis();
                xAxisTop.AxisTickSpace = 1.0;
                xAxisTop.AxisMinorTicksPerMajor = 1;
                // This is set again after AutoScale, so the top axis sits at the new maximum y
                // rather than the one current when InitDefaults ran.
                xAxisTop.SetAxisIntercept( coordinateSystem.ScaleMaxY );
                xAxisTop.SetAxisTickDir( 2 );

                xAxisLabTop.AxisLabelsDir = 2;
                xAxisTop.SetColor( this.graphBackground.GetColor() );
                AddChartObject( this.xAxisTop );

                String[] g0Strings = new String[numGroups + 1];
                for( int i=0; i< numGroups + 1; i++ )
                    g0Strings[i] = this.xAxisLabTopStrings[i];
                xAxisLabTop.SetAxisLabelsStrings( g0Strings, numGroups + 1 );
                AddChartObject( this.xAxisLabTop );
            }

            // This overrides the true set in InitDefaults. Internal objects are added only when
            // showMCData is set.
            bwPlot.SetShowDatapointValue(this.showMCData);
            AddChartObject( bwPlot );

            if (this.showMCData)
            {
                bwPlot.AddInternalObjects();
            }

            bwPlot.DrawNumericValues = this.showBoxValues; 

            // Limit lines are added after the plot and before the titles. They rely on the scale
            // computed above.
            this.drawLimits();

            AddChartObject( mainTitle );
            AddChartObject( subHead );
            AddChartObject( this.subHead3 );
            AddChartObject( footer );
        } // BuildChart()

        /// <summary>
        /// Shows a frame without data: the backgrounds, the optional background image,
        /// DisplayMessage in 32-point bold text, and the main title and subhead. It works on this
        /// chart only and adds no axes, plot, limits, subHead3 or footer. The frame is fixed at
        /// 0.15, 0.15, 0.7, 0.7 regardless of topSpace or graphBorder.
        /// </summary>
        public void BuildChartNoData()
        {
            this.ResetMouseListeners();
            this.ResetChartObjectList();

            this.AddChartObject(graphBackground);
            this.AddChartObject(plotBackground);

            Rectangle2D bounds = new Rectangle2D(0.15, 0.15, 0.7, 0.7);
            this.coordinateSystem.GraphBorderFrame = (Rectangle2D)bounds.Clone();

            if (this.ChartBackground != null)
            {
                Image image = ((Image)ChartBackground);
                ChartImage chartImage = new ChartImage(this.coordinateSystem, image, 0, 0, 3, 0);
                chartImage.SetSizeMode(2);
                chartImage.SetImageSize(new Dimension(1.0, 1.0));

                // Send to back using z-order. 
                chartImage.ZOrder = 11;
                this.AddChartObject(chartImage);
            }

            ChartText chartTxt = new ChartText();
            Font fnt = new Font("Microsoft Sans Serif", 32f, FontStyle.Bold);
            chartTxt = new ChartText(this.coordinateSystem, fnt, this.displayMessage, 0.50, 0.35, 1);
            chartTxt.XJust = 1;
            this.AddChartObject(chartTxt);

            this.AddChartObject(mainTitle);
            this.AddChartObject(subHead);
        } // BuildChartNoData()

        /// <summary>
        /// Draws a line for each recognised key present in limitDict; absent keys are skipped and
        /// other keys draw nothing. The key picks a style group and a label offset: control keys
        /// LCLx, UCLx and Mean use stagger 0, gate keys 1, indifference keys 2 and spec keys 3.
        /// Only spec labels can carry the numeric value, and only when dispSpecValues is set.
        /// </summary>
        private void drawLimits()
        {
            if (limitDict.ContainsKey("LCLx"))
            {
                drawLimitLine(this.limitDict["LCLx"], ctrlLineAttr, ctrlLabelFont, ctrlLabelColor, this.lowerCtrlLabel, 0, false); 
            }

            if (limitDict.ContainsKey("UCLx"))
            {
                drawLimitLine(this.limitDict["UCLx"], ctrlLineAttr, ctrlLabelFont, ctrlLabelColor, this.upperCtrlLabel, 0, false);
            }

            if (limitDict.ContainsKey("Mean"))
            {
                drawLimitLine(this.limitDict["Mean"], ctrlLineAttr, ctrlLabelFont, ctrlLabelColor, this.nominalCtrlLabel, 0, false);
            }

            if (limitDict.ContainsKey("LG"))
            {
                drawLimitLine(this.limitDict["LG"], gateLineAttr, gateLabelFont, gateLabelColor, this.lowerGateLabel, 1, false);
            }

            if (limitDict.ContainsKey("UG"))
            {
                drawLimitLine(this.limitDict["UG"], gateLineAttr, gateLabelFont, gateLabelColor, this.upperGateLabel, 1, false);
            }

            if (limitDict.ContainsKey("NG"))
            {
                drawLimitLine(this.limitDict["NG"], gateLineAttr, gateLabelFont, gateLabelColor, this.nominalGateLabel, 1, false);
            }

            if (limitDict.ContainsKey("LS"))
            {
                drawLimitLine(this.limitDict["LS"], specLineAttr, specLabelFont, specLabelColor, this.lowerSpecLabel, 3, this.dispSpecValues);
            }

            if (limitDict.ContainsKey("US"))
            {
                drawLimitLine(this.limitDict["US"], specLineAttr, specLabelFont, specLabelColor, this.upperSpecLabel, 3, this.dispSpecValues);
            }

            if (limitDict.ContainsKey("NS"))
            {
                drawLimitLine(this.limitDict["NS"], specLineAttr, specLabelFont, specLabelColor, this.nominalSpecLabel, 3, this.dispSpecValues);
            }

            if (limitDict.ContainsKey("LI"))
            {
                drawLimitLine(this.limitDict["LI"], indLineAttr, indLabelFont, indLabelColor, this.lowerIndLabel, 2, false);
            }

            if (limitDict.ContainsKey("UI"))
            {
                drawLimitLine(this.limitDict["UI"], indLineAttr, indLabelFont, indLabelColor, this.upperIndLabel, 2, false);
            }

            if (limitDict.ContainsKey("NI"))
            {
                drawLimitLine(this.limitDict["NI"], indLineAttr, indLabelFont, indLabelColor, this.nominalIndLabel, 2, false);
            }
        } // drawLimits()

        /// <summary>
        /// Adds a horizontal line at limitValue across the whole current x scale, so it must run
        /// after the coordinate system is scaled. Unless smartLimits is 2, a label follows at the
        /// right edge, shifted right by stagger times 2% of the x range so labels of different
        /// kinds stay apart. Example: an x scale of 0 to 10 gives a step of 0.2, placing a spec
        /// label at x 10.6 and a gate label at 10.2.
        /// </summary>
        private void drawLimitLine(double limitValue, ChartAttribute lineAtr, Font labelFont, Color labelColor, string label, int stagger, bool showValue)
        {
            double[] values = new double[]{ limitValue, limitValue};
            double[] x = new double[]{ this.coordinateSystem.ScaleMinX, this.coordinateSystem.ScaleMaxX};

            SimpleDataset lineDataset = new SimpleDataset( "Primary FH High Limit",
                   x, 
                   values );

            SimpleLinePlot limitLine = new SimpleLinePlot(this.coordinateSystem, lineDataset, lineAtr);
            

            this.AddChartObject(limitLine);

            if (this.smartLimits != 2)
            {
                double scaleAdj = (this.coordinateSystem.ScaleMaxX - this.coordinateSystem.ScaleMinX) * 0.02;
                string outToDisplay = label;

                if (showValue)
                {
                    // Appends a space and the value with numDecs decimals. Example: label "USL",
                    // value 8.15375 and numDecs 2 give "USL 8.15".
                    outToDisplay += ' ' + limitValue.ToString("F" + this.numDecs.ToString());
                }

                StringLabel labelObj = new StringLabel(this.coordinateSystem, labelFont, outToDisplay, this.coordinateSystem.ScaleMaxX + stagger* scaleAdj , limitValue, 1);
                labelObj.XJust = 0;
                labelObj.YJust = 1;
                labelObj.SetColor(labelColor);
                AddChartObject(labelObj);
            }
        } // drawLimitLine()

        /// <summary>
        /// Adds nothing to the base drawing; the chart's content comes from the object list built
        /// by BuildChart or BuildChartNoData.
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);
        }

        // 3/17/2014
        public double TopSpace
        {
            // This is the share of the control's height left empty above the plot. BuildChart adds
            // it to the plot's top edge and subtracts it from the height, while BuildChartNoData
            // ignores it.
            get
            {
                return this.topSpace;
            }

            set
            {
                this.topSpace = value;
            }
        } // TopSpace

        /// <summary>
        /// BuildChartNoData reads this text only when it runs, so it must be set before that call.
        /// </summary>
        public string DisplayMessage
        {
            get
            {
                return this.displayMessage;
            }

            set
            {
                this.displayMessage = value;
            }
        }   // DisplayMessage
    
        /// <summary>
        /// Bar Width, in units of group width.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double BarWidth
        {
            get
            {
                return this.barWidth;
            }

            set
            {
                this.barWidth = value;
            }
        }   // BarWidth property

        /// <summary>
        /// Gets and sets the bounds of the graph in normalized image space.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle2D DefaultGraphBorder
        {
            // A value set here lasts only until the next BuildChart, which always recomputes
            // graphBorder.
            get
            {
                return this.graphBorder;
            }

            set
            {
                this.graphBorder = value;
            }
        }   // DefaultGraphBorder property

        /// <summary>
        /// Gets and sets the font used for spec labels.
        /// </summary>
        public Font SpecLabelFont
        {
            get
            {
                return specLabelFont;
            }

            // Null is ignored and the previous font is kept. The field is static, so the new font
            // applies to every chart; the other three font setters behave the same way.
            set
            {
                if (value != null)
                    specLabelFont = value;
            }
        }   // SpecLabelFont

        /// <summary>
        /// Gets and sets the font color used for spec labels.
        /// </summary>
        public Color SpecLabelColor
        {
            get
            {
                return specLabelColor;
            }

            set
            {
                specLabelColor = value;
            }
        }   // SpecLabelColor 

        /// <summary>
        /// Gets and sets the ChartAttribute of the spec line.
        /// </summary>
        public ChartAttribute SpecLineAttr
        {
            get
            {
                return specLineAttr;
            }

            // Unlike the font setters, this accepts null. The field is static, so the attribute is
            // shared by every chart.
            set
            {
                specLineAttr = value;
            }
        }   // SpecLineAttr
    
        /// <summary>
        /// InitDefaults, run by the constructor and InitSPCPerformanceChart, replaces whatever
        /// object is set here.
        /// </summary>
        public StringAxisLabels XAxisLabTop
        {
            get
            {
                return xAxisLabTop;
            }

            set
            {
                xAxisLabTop = value;
            }
        }   // XAxisLabTop

        public string LowerSpecLabel
        {
            get
            {
                return lowerSpecLabel;
            }

            set
            {
                lowerSpecLabel = value;
            }
        }

        public string UpperSpecLabel
        {
            get
            {
                return upperSpecLabel;
            }

            set
            {
                upperSpecLabel = value;
            }
        }

        public string NominalSpecLabel
        {
            get
            {
                return nominalSpecLabel;
            }

            set
            {
                nominalSpecLabel = value;
            }
        }
        /// <summary>
        /// Gets and sets the font used for control labels.
        /// </summary>
        public Font CtrlLabelFont
        {
            get
            {
                return ctrlLabelFont;
            }

            set
            {
                if (value != null)
                    ctrlLabelFont = value;
            }
        }   // CtrlLabelFont

        /// <summary>
        /// Gets and sets the font color used for control labels.
        /// </summary>
        public Color CtrlLabelColor
        {
            get
            {
                return ctrlLabelColor;
            }

            set
            {
                ctrlLabelColor = value;
            }
        }   // CtrlLabelColor 

        /// <summary>
        /// Gets and sets the ChartAttribute of the control line.
        /// </summary>
        public ChartAttribute CtrlLineAttr
        {
            get
            {
                return ctrlLineAttr;
            }

            set
            {
                ctrlLineAttr = value;
            }
        }   // CtrlLineAttr   
    
        public string LowerCtrlLabel
        {
            get
            {
                return lowerCtrlLabel;
            }

            set
            {
                lowerCtrlLabel = value;
            }
        }

        public string UpperCtrlLabel
        {
            get
            {
                return upperCtrlLabel;
            }

            set
            {
                upperCtrlLabel = value;
            }
        }

        public string NominalCtrlLabel
        {
            get
            {
                return nominalCtrlLabel;
            }

            set
            {
                nominalCtrlLabel = value;
            }
        }

        /// <summary>
        /// Gets and sets the font used for gate labels.
        /// </summary>
        public Font GateLabelFont
        {
            get
            {
                return gateLabelFont;
            }

            set
            {
                if (value != null)
                    gateLabelFont = value;
            }
        }   // GateLabelFont

        /// <summary>
        /// Gets and sets the font color used for gate labels.
        /// </summary>
        public Color GateLabelColor
        {
            get
            {
                return gateLabelColor;
            }

            set
            {
                gateLabelColor = value;
            }
        }   // GateLabelColor 

        /// <summary>
        /// Gets and sets the ChartAttribute of the gate line.
        /// </summary>
        public ChartAttribute GateLineAttr
        {
            get
            {
                return gateLineAttr;
            }

            set
            {
                gateLineAttr = value;
            }
        }   // GateLineAttr    

        public string LowerGateLabel
        {
            get
            {
                return lowerGateLabel;
            }

            set
            {
                lowerGateLabel = value;
            }
        }

        public string UpperGateLabel
        {
            get
            {
                return upperGateLabel;
            }

            set
            {
                upperGateLabel = value;
            }
        }

        public string NominalGateLabel
        {
            get
            {
                return nominalGateLabel;
            }

            set
            {
                nominalGateLabel = value;
            }
        }

        /// <summary>
        /// Gets and sets the font used for indifference labels.
        /// </summary>
        public Font IndLabelFont
        {
            get
            {
                return indLabelFont;
            }

            set
            {
                if (value != null)
                    indLabelFont = value;
            }
        }   // IndLabelFont

        /// <summary>
        /// Gets and sets the font color used for indifference labels.
        /// </summary>
        public Color IndLabelColor
        {
            get
            {
                return indLabelColor;
            }

            set
            {
                indLabelColor = value;
            }
        }   // IndLabelColor 

        /// <summary>
        /// Gets and sets the ChartAttribute of the indifference line.
        /// </summary>
        public ChartAttribute IndLineAttr
        {
            get
            {
                return indLineAttr;
            }

            set
            {
                indLineAttr = value;
            }
        }   // IndLineAttr  

        public string LowerIndLabel
        {
            get
            {
                return lowerIndLabel;
            }

            set
            {
                lowerIndLabel = value;
            }
        }

        public string UpperIndLabel
        {
            get
            {
                return upperIndLabel;
            }

            set
            {
                upperIndLabel = value;
            }
        }

        public string NominalIndLabel
        {
            get
            {
                return nominalIndLabel;
            }

            set
            {
                nominalIndLabel = value;
            }
        }

        public StringAxisLabels XAxisLabBottom
        {
            get
            {
                return xAxisLabBottom;
            }

            set
            {
                xAxisLabBottom = value;
            }
        }   // XAxisLabBottom

        /// <summary>
        /// Gets the Background object which paints the background of the entire graph.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Background GraphBackground 
        {
            get { return this.graphBackground; }
        }

        /// <summary>
        /// Gets the Background object which paints the background of the Data Set.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Background PlotBackground
        {
            get { return this.plotBackground; }
        }   // PlotBackground property

        /// <summary>
        /// Gets the chart object which holds the subtitle.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead
        {
            get { return this.subHead; }
        }

        /// <summary>
        /// Gets the chart object which holds the subhead3.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead3
        {
            get { return this.subHead3; }
        }


        /// <summary>
        /// Gets the chart object which holds the main title.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle MainTitle
        {
            get { return this.mainTitle; }
        }

        /// <summary>
        /// Gets the chart object which holds the footer.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartTitle Footer
        {
            get { return this.footer; }
        }

        /// <summary>
        /// set to draw box plots with the specified value.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseMedian
        {
            // This only forwards to the current bwPlot. InitSPCPerformanceChart and Copy replace
            // bwPlot, so it must be set again after either. The same holds for ScatterPlotSymbol,
            // SymbolAttributes and PlotLabelTemplate below.
            set
            {
                if (bwPlot != null)
                {
                    bwPlot.UseMedian = value;
                }
            }
        }   // UseMedian property

        public int ScatterPlotSymbol
        {
            get
            {
                return this.bwPlot.ScatterPlotSymbol;
            }

            set
            {
                this.bwPlot.ScatterPlotSymbol = value;
            }
        }   // ScatterPlotSymbol property

        public ChartAttribute SymbolAttributes
        {
            get
            {
                return this.bwPlot.SymbolAttributes;
            }

            set
            {
                this.bwPlot.SymbolAttributes = value;
            }
        }

        public NumericLabel PlotLabelTemplate
        {
            get
            {
                return this.bwPlot.PlotLabelTemplate;
            }

            set
            {
                this.bwPlot.PlotLabelTemplate = value;
            }
        }

        /// <summary>
        /// Returns a reference
        /// </summary>
        internal StringArray GetGroupLabels()
        {
            // Returns the live array, not a copy, with its leading empty entry. Changes the caller
            // makes alter this chart's labels.
            return xAxisLabBottomStrings;
        }

        internal StringArray GetGroupDisplayLabels()
        {
            // Returns the array drawn on the bottom axis. It may be a separate array from
            // GetGroupLabels' once SetDisplayLabels has been called.
            return xAxisLabBottomStringsDisplay;
        } // GetGroupDisplayLabels

        /// <summary>
        /// Sets a reference
        /// </summary>
        internal void SetDisplayLabels(StringArray grp)
        {
            // The new array needs at least numGroups + 1 entries with a leading placeholder,
            // matching what BuildChart reads. The chart is then invalidated and rebuilt at once
            // from the current data.
            this.xAxisLabBottomStringsDisplay = grp;
            this.Invalidate(); 
            this.BuildChart();
        }   // SetDisplayLabels

        public double TotalMean
        {
            get
            {
                // The value takes effect on the next BuildChart, which passes it to bwPlot, and
                // Copy carries it over.
                return this.totalMean;
            }

            set
            {
                this.totalMean = value;
            }
        }   // TotalMean

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases the designer container only on explicit disposal, then lets the base class
            // release its own resources.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            
            base.Dispose( disposing );
        }   // Dispose()


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // ParetoDiagram
            // 
            this.Name = "ParetoDiagram";
            this.Size = new System.Drawing.Size(408, 264);
        }
        #endregion
    } // class
} // namespace
