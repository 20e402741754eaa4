/*
 * Plots x values against percentages on a probability y scale, with a linear x axis, two
 * probability y axes, a sigma axis at the right edge of the x range, grids, titles and a data
 * tooltip. The constructors call InitDefaults, which recreates every component bound to
 * coordinateSystem. BuildChart loads the dataset once through InitProbabilityDatasets, dividing y
 * by 100 by default and padding the x range. It then registers the components with the chart view
 * in a fixed order, ending with the post chart objects. AddLimit puts a line and a label into that
 * post list, and their x positions widen the range at the next dataset load. The static default
 * fonts are shared by every instance.
 */
using System;
using System.Drawing;

namespace SelroVo
{
	/// <summary>
    /// ProbabilityChart is a subclass of ChartView.
	/// Use this class to plot percentage values against x values on a probability scale.
	/// </summary>
	public class ProbabilityChart : ChartView
	{
		#region Chart Component Defaults

		///*************************************************************************
		/// The following component objects have a corresponding default value
		/// that can be used instead of the default font for the component. 
		/// NOTE: that the default font is not saved by the control.
		/// <summary>  Default font for parent class Axis "AxisLabels" </summary>
		internal static string defaultChartFontString = "Microsoft Sans Serif";
		/// <summary>
		/// Static fields are initialized in textual order, so defaultChartFontString is already set
		/// when these fonts are built. Setting DefaultChartFontString later does not rebuild any of
		/// them.
		/// </summary>
		internal static Font defaultAxisLabelsFont =
			new Font(defaultChartFontString, 10, FontStyle.Regular);

		/// <summary>  Default font for parent class Axis "AxisTitle" </summary>
		internal static Font defaultAxisTitleFont =
            new Font(defaultChartFontString, 10, FontStyle.Bold);

		/// <summary>  Default font for parent class ChartTitle "MainTitle" </summary>
		internal static Font defaultMainTitleFont =
            new Font(defaultChartFontString, 14, FontStyle.Bold);

        /// <summary>
        /// Font for the subHead3 title, which InitDefaults places at title position 3.
        /// </summary>
        internal static Font defaultSubHead3Font =
            new Font(defaultChartFontString, 10, FontStyle.Bold);
		
        /// <summary>  Default font for parent class ChartTitle "subHead" </summary>
		internal static Font defaultSubHeadFont =
            new Font(defaultChartFontString, 10, FontStyle.Bold);

		/// <summary>  Default font for parent class ChartTitle "footer" </summary>
		internal static Font defaultFooterFont =
            new Font(defaultChartFontString, 10, FontStyle.Bold);

		/// <summary>  Default font for parent class DataToolTip "toolTipText" </summary>
		internal static Font defaultToolTipFont =
            new Font(defaultChartFontString, 10, FontStyle.Regular);
		
        /// <summary>
        /// The sigma axis labels use the fixed "Symbol" family rather than defaultChartFontString;
        /// InitDefaults applies this font to sigmaAxisLab.
        /// </summary>
        internal static Font defaultSigmaFont = new Font("Symbol", 10, FontStyle.Bold);
		// The following are accessors for each default component font member
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		/// <summary>  Default font for parent class Axis  "AxisLabels" </summary>
		public static Font DefaultAxisLabelsFont
		{
			get { return defaultAxisLabelsFont; }
			// Replaces only the shared static value. Instances read these defaults in
			// InitDefaults, so charts initialized earlier are not updated by this setter.
			set { defaultAxisLabelsFont = value; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		/// <summary>  Default font for parent class Axis "AxisTitle" </summary>
		public static Font DefaultAxisTitleFont
		{
			get { return defaultAxisTitleFont; }
			set { defaultAxisTitleFont = value; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		/// <summary>  Default font for parent class ChartTitle "MainTitle" </summary>
		public static Font DefaultMainTitleFont
		{
			get { return defaultMainTitleFont; }
			set { defaultMainTitleFont = value; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		/// <summary>  Default font for parent class ChartTitle "subHead" </summary>
		public static Font DefaultSubHeadFont
		{
			get { return defaultSubHeadFont; }
			set { defaultSubHeadFont = value; }
		}

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        /// <summary>  Default font for parent class ChartTitle "subHead3" </summary>
        public static Font DefaultSubHead3Font
        {
            get { return defaultSubHead3Font; }
            set { defaultSubHead3Font = value; }
        }
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		/// <summary>  Default font for parent class ChartTitle "footer" </summary>
		public static Font DefaultFooterFont
		{
			get { return defaultFooterFont; }
			set { defaultFooterFont = value; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		/// <summary>  Default font for parent class DataToolTip "toolTipText" </summary>
		public static Font DefaultToolTipFont
		{
			get { return defaultToolTipFont; }
			set { defaultToolTipFont = value; }
		}

        [System.ComponentModel.DesignerSerializationVisibility(
	         System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        /// <summary>  Default font for the sigma axis labels </summary>
        public static Font DefaultSigmaFont
        {
            get { return defaultSigmaFont; }
            set { defaultSigmaFont = value; }
        }

		/// <summary>
		/// Component container, disposed in Dispose when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/*************************************************************************/
		#endregion Chart Component Defaults
		#region Data Members for ProbabilityChart

		internal	  SimpleDataset probabilityDataset = new SimpleDataset();	// Default Dataset extension
		/// <summary>
		/// Raw x input set by InitProbabilityChart; it is copied into probabilityDataset only when
		/// InitProbabilityDatasets runs.
		/// </summary>
		internal        DoubleArray xValues = new DoubleArray();
        /// <summary>
        /// Raw y input, taken as percentages when divideYBy100 is true.
        /// </summary>
        internal        DoubleArray yValues = new DoubleArray();
        /// <summary>
        /// Single coordinate system that InitDefaults binds every axis, background, plot and title
        /// to, either directly or through the CoordinateSystem property.
        /// </summary>
        internal ProbabilityCoordinates coordinateSystem = new ProbabilityCoordinates();
		/// <summary>
		/// These initializers have no coordinate system. InitDefaults replaces each of them with an
		/// instance bound to coordinateSystem, and Copy replaces them with clones.
		/// </summary>
		internal		Background graphBackground =
			new Background(null, 0, Color.White);
		internal		Background plotBackground =
			new Background(null, 1, Color.White);
		internal		LinearAxis xAxis =
			new LinearAxis(null, 0);
		internal		NumericAxisLabels xAxisLab = new NumericAxisLabels();
		internal		ProbabilityAxis yAxis1 =
			new ProbabilityAxis(null, 1);
		/// <summary>
		/// Same axis type as yAxis1; InitDefaults and BuildChart tell the two apart by the
		/// true/false flag passed to ProbabilityAxis.
		/// </summary>
		internal		ProbabilityAxis yAxis2 =
			new ProbabilityAxis(null, 1);
		internal		NumericAxisLabels yAxisLab1 = new NumericAxisLabels();
		internal		NumericAxisLabels yAxisLab2 = new NumericAxisLabels();
        /// <summary>
        /// Placed by InitDefaults and BuildChart at the stop x of the coordinate system, with tick
        /// direction 2.
        /// </summary>
        internal        ProbabilitySigmaAxis sigmaAxis =
            new ProbabilitySigmaAxis(null, 1);
        internal        NumericAxisLabels sigmaAxisLab = new NumericAxisLabels();
		internal		AxisTitle yAxisTitle = new AxisTitle();
		internal		AxisTitle xAxisTitle = new AxisTitle();
		internal		Grid yGrid = new Grid();
		internal		Grid xGrid = new Grid();
		internal		ChartAttribute plotAttrib =
			new ChartAttribute(Color.Blue, 1, System.Drawing.Drawing2D.DashStyle.Solid, Color.Blue);
		/// <summary>
		/// Copied into plotAttrib only in InitDefaults, so a later change through SymbolSize needs
		/// InitDefaults to run again before it reaches plotAttrib.
		/// </summary>
		internal int symbolSize = 8;
        internal		SimpleScatterPlot probabilityPlot = new SimpleScatterPlot();
		internal		ChartTitle mainTitle = new ChartTitle();
		internal		ChartTitle subHead = new ChartTitle();
        internal        ChartTitle subHead3 = new ChartTitle();
        internal        ChartTitle footer = new ChartTitle();
		internal		DataToolTip datatooltip = new DataToolTip(null);
		internal		NumericLabel xValueTemplate = new NumericLabel();
		internal		NumericLabel yValueTemplate = new NumericLabel();
		internal		ChartText textTemplate = new ChartText();
		internal		ChartSymbol toolTipSymbol = new ChartSymbol();
		/// <summary>
		/// Normalized border (.1, .1, .8, .8). BuildChart clones it into GraphBorderFrame on every
		/// build, so edits made through DefaultGraphBorder take effect on the next build.
		/// </summary>
		internal		Rectangle2D defaultGraphBorder =
			new Rectangle2D(.1, .1, .8, .8);
		/// <summary>
		/// When true, each y value is divided by 100 before loading, so an input of 50 becomes 0.5.
		/// </summary>
		internal		bool divideYBy100 = true;
		#endregion Data Members for ProbabilityChart
		#region Public Constructors

        /// <summary>
        /// Fraction of the x range added to each side. With x data from 10 to 30 the range is 20
        /// and the pad is 1, so the scale runs from 9 to 31.
        /// </summary>
        internal double autoScaleAdjustPercent = .05; // Adjust the x axis +- 5% to keep data from hugging the sides
		/// <summary>
		/// With no data the arrays stay empty. InitProbabilityDatasets then returns early and
		/// leaves datasetInitFlag false, so each BuildChart tries the load again.
		/// </summary>
		public ProbabilityChart()
		{
			InitializeComponent();
			InitDefaults();
		}
		public ProbabilityChart(double[] xvalues, double[] yvalues)
		{
			InitializeComponent();
			InitProbabilityChart(xvalues, yvalues);
		}
		/// <summary>
		/// Stores the arrays through SetElements, then recreates every component in InitDefaults,
		/// which discards any customization made to the earlier component objects.
		/// </summary>
		public void InitProbabilityChart(double[] xvalues, double[] yvalues)
		{
			xValues.SetElements(xvalues);
			yValues.SetElements(yvalues);
			InitDefaults();
		}
		#endregion Public Constructors
		#region Init, Copy, and Build Methods
		/// <summary>
		/// Each component is rebuilt with new, so objects previously returned by the accessors are
		/// no longer the ones this chart uses. The fonts come from the static defaults as they are
		/// at this moment.
		/// </summary>
		void InitDefaults()
		{
			// Create background frames for plot and graphCoordinates
			// The Backgrounds are used to change colors of their particular areas
			graphBackground = new Background(CoordinateSystem, 0, Color.White);
			plotBackground = new Background(CoordinateSystem, 1, Color.White);


			// Create and initiate axes 
			// Set up X Axis
			xAxis = new LinearAxis(CoordinateSystem, 0);
			// Set up Y Axis1
			yAxis1 = new ProbabilityAxis(coordinateSystem, 1, false);
			// Set up Y Axis2 
			yAxis2 = new ProbabilityAxis(coordinateSystem, 1, true);
            //sigmaAxis
            sigmaAxis = new ProbabilitySigmaAxis(coordinateSystem, 1);
            // GetStopX is read before any autoscale here, so BuildChart sets the intercept again
            // once the x range is known.
            sigmaAxis.AxisIntercept = coordinateSystem.GetStopX();
            sigmaAxis.AxisTickDir = 2;
            sigmaAxis.AxisMajorTickLength = 40;

			// Create Labels for Axes 
            sigmaAxisLab = new NumericAxisLabels((Axis)sigmaAxis);
            sigmaAxisLab.SetTextFont(ProbabilityChart.defaultSigmaFont);
            sigmaAxisLab.SetAxisLabelsFormat(12);

			xAxisLab = new NumericAxisLabels(xAxis);
			xAxisLab.SetTextFont(ProbabilityChart.defaultAxisLabelsFont);
			yAxisLab1 = new NumericAxisLabels(yAxis1);
			// Both probability axes get label format 10 with one decimal place; BuildChart sets
			// the decimal place again on every build.
			yAxisLab1.AxisLabelsFormat = 10;
			yAxisLab1.AxisLabelsDecimalPos = 1;
			yAxisLab1.SetTextFont(defaultAxisLabelsFont);
			yAxisLab2 = new NumericAxisLabels(yAxis2);
			yAxisLab2.AxisLabelsFormat = 10;
			yAxisLab2.AxisLabelsDecimalPos = 1;
			yAxisLab2.SetTextFont(defaultAxisLabelsFont);

			// Create Axis Titles
			yAxisTitle = new AxisTitle(yAxis1, defaultAxisTitleFont, "% Population Under");
			// Titles are attached to yAxis1 and xAxis only.
			xAxisTitle = new AxisTitle(xAxis, defaultAxisTitleFont, "Frequency Bin");

			// Create x and y grids 
			xGrid = new Grid(xAxis, yAxis1, 0, 0);
			// Both grids are built against xAxis and yAxis1 and differ only in the two integer
			// arguments.
			yGrid = new Grid(xAxis, yAxis1, 1, 2);

            // The size must be set on plotAttrib before the scatter plot is constructed with it.
            plotAttrib.SetSymbolSize(symbolSize);
			// The plot is created over the probabilityDataset field, the same object that
			// InitProbabilityDatasets later fills in place with InitDataset.
			probabilityPlot = new SimpleScatterPlot(CoordinateSystem, probabilityDataset,
				1, plotAttrib);
			// Create and place chart titles 
			mainTitle = new ChartTitle(CoordinateSystem, defaultMainTitleFont, "",
				0, 0);
			// The titles start with empty text at positions 0, 1, 3 and 2, so callers set their
			// text through MainTitle, SubHead, SubHead3 and Footer.
			subHead =
				new ChartTitle(CoordinateSystem, defaultSubHeadFont, "",
				1, 0);

            subHead3 = new ChartTitle(CoordinateSystem, defaultSubHead3Font, "", 3, 0);

            footer =
				new ChartTitle(CoordinateSystem, defaultFooterFont, "",
				2, 0);

			// Attach the Tool Tip and its templates to the chart
			SetResizeMode(1);
			// The tooltip is tied to this control; BuildChart makes it the current mouse listener.
			datatooltip.SetChartObjComponent(this);
			// The x and y value templates use different integer arguments, and the y template also
			// gets label format 5.
			xValueTemplate = new NumericLabel(defaultToolTipFont, 1, 3);
			yValueTemplate = new NumericLabel(defaultToolTipFont, 1, 2);
			yValueTemplate.SetLabelFormat(5);
			textTemplate = new ChartText(defaultToolTipFont, "");
			// Light yellow background, shown because SetTextBgMode(true) follows.
			textTemplate.SetTextBgColor(Color.FromArgb(255, 255, 204));
			textTemplate.SetTextBgMode(true);
			toolTipSymbol = new ChartSymbol(null, 6,
				new ChartAttribute(Color.Green));
			toolTipSymbol.SetSymbolSize(10);
			datatooltip.SetTextTemplate(textTemplate);
			datatooltip.SetXValueTemplate(xValueTemplate);
			datatooltip.SetYValueTemplate(yValueTemplate);
			// Format 3 is applied together with the text, value templates and symbol set just
			// before and after it.
			datatooltip.SetDataToolTipFormat(3);
			datatooltip.SetToolTipSymbol(toolTipSymbol);
			// Ensure enabled mode
			datatooltip.SetEnable(true);
		}

		/// <summary>
		/// A null source is ignored. Otherwise base members are copied first, then each derived
		/// component is replaced by a clone, so the two charts do not share these component
		/// objects.
		/// </summary>
		public void Copy(ProbabilityChart source)
		{
			if (source != null)
			{
				// Copy base class members
				base.Copy(source);
				// and copy derived class members
				probabilityDataset = (SimpleDataset)source.probabilityDataset.Clone();
                xValues = (DoubleArray)source.xValues.Clone();
                yValues = (DoubleArray)source.yValues.Clone();
                coordinateSystem = (ProbabilityCoordinates)
					source.coordinateSystem.Clone();
				graphBackground = (Background)
					source.graphBackground.Clone();
				plotBackground = (Background)
					source.plotBackground.Clone();
				xAxis = (LinearAxis)source.xAxis.Clone();
				xAxisLab = (NumericAxisLabels)
					source.xAxisLab.Clone();
				yAxis1 = (ProbabilityAxis)source.yAxis1.Clone();
				yAxis2 = (ProbabilityAxis)source.yAxis2.Clone();
				yAxisLab1 = (NumericAxisLabels)
					source.yAxisLab1.Clone();
				yAxisLab2 = (NumericAxisLabels)
					source.yAxisLab2.Clone();

                sigmaAxis = (ProbabilitySigmaAxis)source.sigmaAxis.Clone();
                sigmaAxisLab = (NumericAxisLabels)source.sigmaAxisLab.Clone();
				yAxisTitle = (AxisTitle)source.yAxisTitle.Clone();
				xAxisTitle = (AxisTitle)source.xAxisTitle.Clone();
				yGrid = (Grid)source.yGrid.Clone();
				xGrid = (Grid)source.xGrid.Clone();
                // Value fields are assigned directly; reference fields above are cloned.
                symbolSize = source.symbolSize;
                probabilityPlot = (SimpleScatterPlot)
					source.probabilityPlot.Clone();
				mainTitle = (ChartTitle)source.mainTitle.Clone();
				subHead = (ChartTitle)source.subHead.Clone();
                subHead3 = (ChartTitle)source.subHead3.Clone();
                footer = (ChartTitle)source.footer.Clone();
				datatooltip = (DataToolTip)source.datatooltip.Clone();
				xValueTemplate = (NumericLabel)
					source.xValueTemplate.Clone();
				yValueTemplate = (NumericLabel)
					source.yValueTemplate.Clone();
				textTemplate = (ChartText)source.textTemplate.Clone();
				toolTipSymbol = (ChartSymbol)
					source.toolTipSymbol.Clone();
				defaultGraphBorder = (Rectangle2D)
					source.defaultGraphBorder.Clone();
				divideYBy100 = source.divideYBy100;
			}
		}
		/// <summary>
		/// Builds into this chart itself.
		/// </summary>
		public void BuildChart()
		{
			BuildChart(this);
		}

        /// <summary>
        /// Returns without setting datasetInitFlag when either array is empty. Otherwise it loads
        /// the dataset and sets the scale.
        /// </summary>
        public void InitProbabilityDatasets()
        {
            if (xValues.Length == 0 || yValues.Length == 0)
                return;
            // The division works on the array returned by GetElements, before it is handed to
            // InitDataset.
            double[] y = yValues.GetElements();
            if (divideYBy100)
            {
                // Example: inputs 2, 50 and 98 become 0.02, 0.5 and 0.98.
                for (int i = 0; i < y.Length; i++)
                    y[i] /= 100.0;
            }
            // Load the dataset from the axis data
            probabilityDataset.InitDataset("Probability Data",
                xValues.GetElements(), y);

            // Autoscale and set default scale members
            double datasetMinX = probabilityDataset.GetDatasetMin(0);
            double datasetMaxX = probabilityDataset.GetDatasetMax(0);
            double datasetMinY = probabilityDataset.GetDatasetMin(1);
            double datasetMaxY = probabilityDataset.GetDatasetMax(1);
            // StringLabels in the post list, such as those added by AddLimit, widen the x range so
            // a limit outside the data still falls on the plot.
            for (int i = 0; i < postChartObjectsArrayList.Count; i++)
            {
                if (postChartObjectsArrayList[i] is StringLabel)
                {
                    StringLabel s = (StringLabel)postChartObjectsArrayList[i];
                    datasetMinX = Math.Min(datasetMinX, s.location.X);
                    datasetMaxX = Math.Max(datasetMaxX, s.location.X);
                }
            }

            // The pad is taken after the label widening. Example: data from 0 to 100 with a limit
            // label at 120 gives a range of 120 and a pad of 6, so the scale runs from -6 to 126.
            double adjustX = (datasetMaxX - datasetMinX) * autoScaleAdjustPercent;
            datasetMinX -= adjustX;
            datasetMaxX += adjustX;

            // Order matters here. This autoscale from the dataset runs first, then the padded x
            // limits overwrite its x range, and the second AutoScale call runs only after those
            // limits are in place.
            CoordinateSystem.AutoScale(probabilityDataset, 2, 2); 

            // Set the x scale to the padded data range
            CoordinateSystem.ScaleStartX = datasetMinX;
            CoordinateSystem.ScaleStopX = datasetMaxX;
            CoordinateSystem.AutoScale(2, 0); 
            
            // After this, BuildChart skips the load, so later changes to XValues or YValues are
            // not reloaded.
            datasetInitFlag = true;
        }

        /// <summary>
        /// True once InitProbabilityDatasets has loaded data.
        /// </summary>
        internal bool datasetInitFlag = false;

        /// <summary>
        /// When true, BuildChart clears the chart object list and mouse listeners before adding its
        /// objects. When false, it adds them on top of whatever list is already there.
        /// </summary>
        internal bool resetOnDraw = true;


		/// <summary>
		/// Components and scaling come from this chart, but they are added to chartVu;
		/// PostAddCustomChartObjects at the end adds to this chart regardless of chartVu.
		/// </summary>
		public void BuildChart( ChartView chartVu )
		{
            if (!datasetInitFlag)
                InitProbabilityDatasets(); 

            // resetChartObejectList
            if( resetOnDraw )
            {
                chartVu.ResetChartObjectList();
                chartVu.ResetMouseListeners();
            }

			// Adjust the graph border to relative size h, w of a standard graph
            CoordinateSystem.GraphBorderFrame = (Rectangle2D)defaultGraphBorder.Clone();

			// Add container Background object
			chartVu.AddChartObject( graphBackground);
			chartVu.AddChartObject( plotBackground);

            // When a background image is set, it is added after the two backgrounds at ZOrder 11,
            // with size mode 2 and size 1 by 1.
            if (chartVu.ChartBackground != null)
            {
                Image img = chartVu.ChartBackground;
                ChartImage backImg = new ChartImage(CoordinateSystem, img, 0, 0, 3, 0);
                backImg.SetSizeMode(2);
                backImg.SetImageSize(new Dimension(1, 1));
                backImg.ZOrder = 11;
                chartVu.AddChartObject(backImg);
            }
			// Add the actual (visibile) axes   
			xAxis.CalcAutoAxis();
			chartVu.AddChartObject( xAxis);
            // Both probability axes are reinitialized on every build against the current
            // coordinate system, keeping their true/false distinction.
            yAxis1.InitProbabilityAxis(CoordinateSystem, 1, false);
            yAxis2.InitProbabilityAxis(CoordinateSystem, 1, true);
			chartVu.AddChartObject( yAxis1);
			chartVu.AddChartObject( yAxis2);

            // The intercept is recomputed here because autoscaling has moved the stop x since
            // InitDefaults.
            sigmaAxis.CalcAutoAxis();
            sigmaAxis.AxisIntercept = coordinateSystem.GetStopX();
            sigmaAxis.AxisTickDir = 2;
            chartVu.AddChartObject(sigmaAxis);
            chartVu.AddChartObject(sigmaAxisLab);
			// Add the axis labels
			chartVu.AddChartObject( xAxisLab );
            // Decimal places are forced back to 1 on every build, overriding any value set through
            // YAxisLab1 or YAxisLab2.
            yAxisLab1.AxisLabelsDecimalPos = 1;
			chartVu.AddChartObject( yAxisLab1 );
            yAxisLab2.AxisLabelsDecimalPos = 1;
			chartVu.AddChartObject( yAxisLab2 );


			// Add the axis titles
			chartVu.AddChartObject( yAxisTitle );
			chartVu.AddChartObject( xAxisTitle );

			// Add the grids 
			chartVu.AddChartObject(xGrid);
			chartVu.AddChartObject(yGrid);

			// The scatter plot is added after the backgrounds, axes, labels and grids.
			chartVu.AddChartObject(probabilityPlot);

			// Add the titles
			chartVu.AddChartObject (mainTitle);
			chartVu.AddChartObject (subHead);
            chartVu.AddChartObject (subHead3);
            chartVu.AddChartObject (footer);

			// Add the Tool Tip
			chartVu.SetCurrentMouseListener(datatooltip);


            // Custom objects are added last, after every built-in component.
            PostAddCustomChartObjects();
        }

		/// <summary>
		/// Drawing is left to ChartView; the chart is assembled by BuildChart, not here.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
		}
        #endregion Init, Copy, and Build Methods

        #region Accessor Methods 
        // Accessor methods for data members

		// NOTE: that the default font is not saved by the control!
		#region DataMember Accessor Methods
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public NumericLabel XValueTemplate
		{
			get { return xValueTemplate; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public NumericLabel YValueTemplate
		{
			get { return yValueTemplate; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public ChartText TextTemplate
		{
			get { return textTemplate; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public Rectangle2D DefaultGraphBorder
		{
			get { return defaultGraphBorder; }
			set { defaultGraphBorder = value; }
		}
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public ChartAttribute PlotAttrib
		{
			get { return plotAttrib; }
		}

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int SymbolSize
        {
            get { return symbolSize; }
            // Only stores the value; it reaches plotAttrib in InitDefaults.
            set { symbolSize = value;   }
        }

		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public SimpleDataset ProbabilityDataset
		{
			get { return probabilityDataset; }
		}

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DoubleArray XValues
        {
            // Returns the live array. Changing it after the dataset has loaded has no effect on
            // the plot, because datasetInitFlag blocks a reload.
            get { return xValues; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DoubleArray YValues
        {
            get { return yValues; }
        }


        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ProbabilityCoordinates CoordinateSystem
        {
            // The same object that InitDefaults binds every component to.
            get { return coordinateSystem; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Background GraphBackground
        {
            get { return graphBackground; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Background PlotBackground
        {
            get { return plotBackground; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public LinearAxis XAxis
        {
            get { return xAxis; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ProbabilityAxis YAxis1
        {
            get { return yAxis1; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ProbabilityAxis YAxis2
        {
            get { return yAxis2; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ProbabilitySigmaAxis SigmaAxis
        {
            get { return sigmaAxis; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public NumericAxisLabels SigmaAxisLab
        {
            get { return sigmaAxisLab; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public NumericAxisLabels XAxisLab
        {
            get { return xAxisLab; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public NumericAxisLabels YAxisLab1
        {
            get { return yAxisLab1; }
        }

		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public NumericAxisLabels YAxisLab2
		{
			get { return yAxisLab2; }
		}
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public AxisTitle YAxisTitle
        {
            get { return yAxisTitle; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public AxisTitle XAxisTitle
        {
            get { return xAxisTitle; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Grid XGrid
        {
            get { return xGrid; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Grid YGrid
        {
            get { return yGrid; }
        }
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public SimpleScatterPlot ProbabilityPlot
		{
			get { return probabilityPlot; }
		}
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ChartTitle MainTitle
        {
            get { return mainTitle; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead
        {
            get { return subHead; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ChartTitle SubHead3
        {
            get { return subHead3; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ChartTitle Footer
        {
            get { return footer; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DataToolTip Datatooltip
        {
            get { return datatooltip; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ChartSymbol ToolTipSymbol
        {
            get { return toolTipSymbol; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool ResetOnDraw
        {
            get { return resetOnDraw; }
            // Read by BuildChart to decide whether to clear the chart object list before adding
            // objects.
            set { resetOnDraw = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public static string DefaultChartFontString
        {
            get { return defaultChartFontString; }
            // A null value is ignored. The static fonts were already built from the earlier name
            // and are not rebuilt.
            set {   if (value != null)  defaultChartFontString = value;  }
        }
        #endregion DataMember Accessor Methods

        /// <summary>
        /// When false, AddLimit still adds a label object, only with empty text, so its x position
        /// still widens the autoscaled range.
        /// </summary>
        internal bool drawLimitLabels = true;

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool DrawLimitLabels
        {
            get { return drawLimitLabels; }
            set { drawLimitLabels = value; }
        }
		#endregion Accessor Methods 

		#region Protected Instance Methods

		/// <summary>
		/// Disposes components only on an explicit dispose, then always passes the call to the base
		/// class.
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

        /// <summary>
        /// Each entry is cast to GraphObj, so any other type in the list throws
        /// InvalidCastException. Objects are added to this chart in list order.
        /// </summary>
        public virtual void PostAddCustomChartObjects()
        {
            for (int i = 0; i < postChartObjectsArrayList.Count; i++)
            {
                GraphObj o = (GraphObj)postChartObjectsArrayList[i];
                this.AddChartObject(o);
            }
        }

		internal void AddLimit(double xvalue, ChartAttribute attrib, string label, Font labelFont, 
			Color labelFontColor)
		{
            // yVals holds xvalue twice and xVals holds the current y scale limits. They are passed
            // in the same order as InitDataset's x and y arrays above, so the line runs vertically
            // at xvalue from ScaleMinY to ScaleMaxY. The limits are read at call time.
            double[] yVals = new double[] { xvalue, xvalue };
            double[] xVals = new double[] { CoordinateSystem.ScaleMinY, CoordinateSystem.ScaleMaxY };
			SimpleDataset ds = new SimpleDataset("NPPLimit",yVals , xVals );
			ChartAttribute cha = attrib;
			SimpleLinePlot limPlot = new SimpleLinePlot(CoordinateSystem, ds, cha);
			// Both the line and the label go into the post list and are drawn only when
			// PostAddCustomChartObjects runs at the end of BuildChart.
			AddPostChartObject(limPlot);
            // The label object is still created with empty text, so its x location still counts
            // when the x range is autoscaled.
            if (!drawLimitLabels)
                label = string.Empty;

			StringLabel limLabel = null;

			// Anchored at (xvalue, ScaleMaxY) with XJust set to 1. Its location.X is what
			// InitProbabilityDatasets reads to widen the x scale.
			limLabel = new StringLabel(CoordinateSystem, labelFont,
				label, xvalue, CoordinateSystem.ScaleMaxY, 1
				);
			limLabel.XJust = 1;
			limLabel.SetColor(labelFontColor);
			AddPostChartObject(limLabel);
		}
		///*******************  End Protected Instance Methods ****************************
		#endregion

        private void InitializeComponent()
        {
            this.Name = "ParetoDiagram";
            this.Size = new System.Drawing.Size(408, 264);
        }
	}
}
