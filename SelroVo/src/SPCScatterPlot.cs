/*
 * A Windows Forms chart view that draws one dataset as a scatter plot, with linear axes, numeric
 * labels, axis titles, grids, three titles and two white backgrounds. The constructor binds the
 * axes, labels, titles, backgrounds and grids to one Cartesian coordinate system. BuildChart then
 * rescales that system to DataSet and registers every object with the view, ending with a newly
 * created scatter plot. DataSet must be assigned before BuildChart. Changes to ScatterSymbol,
 * ScatterSymbolColor or ScatterSymbolSize take effect only at the next BuildChart.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelroVo
{
	public class SPCScatterPlot : ChartView
	{
		private System.ComponentModel.Container components = null;
		private SimpleDataset dataSet = null;

		// Data Series	
		internal LinearAxis xAxis = new LinearAxis((PhysicalCoordinates)null, 0);
		internal LinearAxis yAxis = new LinearAxis((PhysicalCoordinates)null, 1);

		// Axis Labels
		internal NumericAxisLabels xAxisLab = new NumericAxisLabels();
		internal NumericAxisLabels yAxisLab = new NumericAxisLabels();

		// Axis Titles
		internal AxisTitle xAxisTitle = new AxisTitle();
		internal AxisTitle yAxisTitle = new AxisTitle();

		// Extra Headings
		internal ChartTitle mainTitle = new ChartTitle();
		internal ChartTitle subHead = new ChartTitle();
		internal ChartTitle subHead3 = new ChartTitle();

		internal CartesianCoordinates coordinateSystem = new CartesianCoordinates(0, 0);

		internal Background graphBackground = new Background((PhysicalCoordinates)null, 0, Color.White);
		internal Background plotBackground = new Background((PhysicalCoordinates)null, 1, Color.White);

		internal int scatterSymbol = 6;
		internal Color scatterSymbolColor = Color.Black;
		internal int scatterSymbolSize = 4;

		internal Grid xGrid = new Grid();
		internal Grid yGrid = new Grid();

		// Constructors
		public SPCScatterPlot()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeChart();
		}

		/// <summary>
		/// The scale and frame are set before the titles and backgrounds are built on
		/// coordinateSystem, and each axis is scaled before its labels and the grids attach to it.
		/// The labels and grids keep the axis objects present now, so replacing XAxis or YAxis
		/// later through the properties does not rebind them.
		/// </summary>
		private void InitializeChart()
		{
			coordinateSystem.SetPhysScale(0.0, 0.0, 1.0, 1.0);
			coordinateSystem.GraphBorderFrame = new Rectangle2D(0.12, 0.22, 0.86, 0.63);
			coordinateSystem.AutoScale(2, 2);

			mainTitle = new ChartTitle(coordinateSystem,new Font("Verdana",12,FontStyle.Bold),"",0,0);
			subHead = new ChartTitle(coordinateSystem,new Font("Verdana",10,FontStyle.Bold),"",1,0);
			subHead3 = new ChartTitle(coordinateSystem,new Font("Verdana",10,FontStyle.Bold),"",3,0);
			graphBackground = new Background(coordinateSystem,0,Color.White);
			plotBackground = new Background(coordinateSystem,1,Color.White);

			xAxis.SetChartObjScale(coordinateSystem);
			xAxisLab.SetBaseAxis(xAxis);
			yAxis.axisType = 1;
			yAxis.SetChartObjScale(coordinateSystem);
			yAxisLab.SetBaseAxis(yAxis);
			xGrid = new Grid(xAxis,yAxis,0,0);
			yGrid = new Grid(yAxis,xAxis,1,0);
		}

		/// <summary>
		/// The object list is cleared first, so repeated calls rebuild the chart rather than
		/// stacking duplicate objects. AutoScale reads dataSet, which must already be set.
		/// </summary>
		public void BuildChart()
		{
			ResetChartObjectList();
			ResetMouseListeners(); // re-sorts mouse event handlers
			ChartView chartVar = this;
			coordinateSystem.AutoScale(dataSet, 1, 0);
			// A ChartBackground image, when present, is added as a chart image with ZOrder 11,
			// before the other objects.
			if (chartVar.ChartBackground != null)
			{
				System.Drawing.Image drawImage = chartVar.ChartBackground;
				ChartImage imgtest = new ChartImage(coordinateSystem,drawImage,0.0,0.0,3,0);
				imgtest.SetSizeMode(2);
				imgtest.SetImageSize(new Dimension(1.0, 1.0));
				imgtest.ZOrder = 11;
				chartVar.AddChartObject(imgtest);
			}

			chartVar.AddChartObject(graphBackground);
			chartVar.AddChartObject(plotBackground);
			chartVar.AddChartObject(mainTitle);
			chartVar.AddChartObject(subHead);
			chartVar.AddChartObject(subHead3);

			// Each axis computes its ticks from the newly autoscaled coordinates before it and its
			// labels are added.
			xAxis.CalcAutoAxis();
			chartVar.AddChartObject(xAxis);
			chartVar.AddChartObject(xAxisLab);

			yAxis.CalcAutoAxis();
			chartVar.AddChartObject(yAxis);
			chartVar.AddChartObject(yAxisLab);

			// The axis titles are attached to the current axes on every build, unlike the labels
			// and grids.
			xAxisTitle.SetTitleAxis(xAxis);
			chartVar.AddChartObject(xAxisTitle);

			yAxisTitle.SetTitleAxis(yAxis);
			chartVar.AddChartObject(yAxisTitle);

			chartVar.AddChartObject(xGrid);
			chartVar.AddChartObject(yGrid);

			// The symbol colour and size are read at this point, so later property changes need
			// another BuildChart.
			ChartAttribute scattersymbol = new ChartAttribute(scatterSymbolColor, 1.0, System.Drawing.Drawing2D.DashStyle.Solid);
			scattersymbol.SetFillColor(scatterSymbolColor);
			scattersymbol.SetSymbolSize(scatterSymbolSize);
			SimpleScatterPlot scattertest = new SimpleScatterPlot(coordinateSystem, dataSet, scatterSymbol, scattersymbol );
			scattertest.segmentAttributesArrayList = null; // single segment line can use Graph Attributes
			chartVar.AddChartObject(scattertest);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			// 
			// SPCScatterPlot
			// 
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		//************************ Accessor Functions ************************
		public NumericAxisLabels XAxisLab {
			get { return xAxisLab; }
			set { xAxisLab = value; }
		}
		public NumericAxisLabels YAxisLab {
			get { return yAxisLab; }
			set { yAxisLab = value; }
		}
		public AxisTitle XAxisTitle {
			get { return xAxisTitle; }
			set { xAxisTitle = value; }
		}
		public AxisTitle YAxisTitle {
			get { return yAxisTitle; }
			set { yAxisTitle = value; }
		}
		public LinearAxis XAxis {
			get { return xAxis; }
			set { xAxis = value; }
		}
		public LinearAxis YAxis {
			get { return yAxis; }
			set { yAxis = value; }
		}
		public Grid XGrid {
			get { return xGrid; }
			set { xGrid = value; }
		}
		public Grid YGrid {
			get { return yGrid; }
			set { yGrid = value; }
		}
		public ChartTitle MainTitle {
			get { return mainTitle; }
			set { mainTitle = value; }
		}
		public ChartTitle SubHead {
			get { return subHead; }
			set { subHead = value; }
		}
		public ChartTitle SubHead3 {
			get { return subHead3; }
			set { subHead3 = value; }
		}
		public Background GraphBackground {
			get {return this.graphBackground;}
			set {this.graphBackground = value;}
		}
		public Background PlotBackground {
			get {return this.plotBackground;}
			set {this.plotBackground = value;}
		}
		public int ScatterSymbol {
			get{ return this.scatterSymbol; }
			set{ this.scatterSymbol = value; }
		}
		public Color ScatterSymbolColor {
			get{ return this.scatterSymbolColor; }
			set{ this.scatterSymbolColor = value; }
		}
		public int ScatterSymbolSize {
			get{ return this.scatterSymbolSize; }
			set{ this.scatterSymbolSize = value; }
		}
		public SimpleDataset DataSet {
			get{ return this.dataSet; }
			set{ this.dataSet = value; }
		}
		//************************ End Accessor Functions ************************
	}
}
