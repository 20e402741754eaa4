using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace SelroVo
{
	/// <summary>
	/// This class defines a Chart object that is used when you are using a control and not passing a
	/// chart in to it.  You can still have a moving average chart that displays no data in the plot
	/// area
	/// </summary>
	public class NoDataChart : ChartView
	{
		/// <summary>
		/// A placeholder chart with backgrounds, three titles and a centred message, used when a
		/// control is given no chart.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		internal CartesianCoordinates coordinateSystem = new CartesianCoordinates();
		internal Background graphBackground = new Background(null, 0, Color.White);
		internal Background plotBackground = new Background(null, 1, Color.White);
		internal ChartTitle mainTitle = new ChartTitle();
		internal ChartTitle subHead = new ChartTitle();
		internal ChartTitle chartTitle3 = new ChartTitle();
		internal ChartText message = new ChartText();
		/// <summary>
		/// Starts the plot area at 0.15 with a 0.7 extent, leaving 0.15 on each side in normalized
		/// units.
		/// </summary>
		internal Rectangle2D defaultGraphBorder = new Rectangle2D(.15,.15,.7,.7);
		internal String displayMessage = string.Empty;

        /// <summary>
        /// Rebuilds the backgrounds, titles and message on coordinateSystem, replacing the field
        /// initializers that have no coordinate system.
        /// </summary>
        private void InitDefaults()
        {
            // define initial background settings
            graphBackground = new Background(coordinateSystem,
                    0,
                    Color.White);
            plotBackground = new Background(coordinateSystem,
                1,
                    Color.White);
            // define initial titles and fonts
            Font fonty = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
            Font message_font = new Font("Microsoft Sans Serif", 32, FontStyle.Bold);
            mainTitle = new ChartTitle(coordinateSystem,
                                    fonty,"",
                                    0, 0);

            subHead = new ChartTitle (coordinateSystem,
                                    fonty,"",
                                    1, 0);

            chartTitle3 = new ChartTitle (coordinateSystem,
                                    fonty,"",
                                    3, 0);

           // The message text is read from displayMessage now. Changing displayMessage afterwards
           // does not change the text shown.
           message = new ChartText(coordinateSystem,
                    message_font, displayMessage, 0.5, 0.35, 1);
           message.XJust = 1;
            
           this.SetResizeMode(1);
        }
		public void Copy(NoDataChart source)
		{
			if (source != null)
			{
				//call base copy
				base.Copy(source);

				//do local copies

				graphBackground = (Background)source.graphBackground.Clone();
				plotBackground = (Background)source.plotBackground.Clone();
				coordinateSystem = (CartesianCoordinates)source.coordinateSystem.Clone(); // coordinate system
				mainTitle = (ChartTitle)source.mainTitle.Clone();  //main title
				subHead = (ChartTitle)source.subHead.Clone();
				chartTitle3 = (ChartTitle)source.chartTitle3.Clone();
				defaultGraphBorder = (Rectangle2D)source.defaultGraphBorder.Clone();
                message = (ChartText)source.message.Clone();
                // Clone on a string returns the same immutable instance.
                displayMessage = (string)source.displayMessage.Clone();
			}
        }
        public NoDataChart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // The parameterless constructor leaves the message empty.
            InitDefaults();
        }
        public NoDataChart(String messageStr)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitNoData(messageStr);
        }
        public void InitNoData(String messageStr)
        {
            // The message must be stored before InitDefaults, because that is where the message
            // text is read.
            displayMessage = messageStr;
            InitDefaults();
        }
        public void BuildChart()
		{
			this.BuildChart(this);
		}
		/// <summary>
		/// Clears the listeners and object list first so nothing from an earlier chart remains,
		/// then adds the backgrounds, the optional background image, the titles and the message in
		/// drawing order. The frame is set from a clone, so later edits to it leave
		/// defaultGraphBorder unchanged.
		/// </summary>
		public void BuildChart(ChartView chartVu)
		{
			// reset mouse listeners so that they do not continue from the last ChartNoDat
			chartVu.ResetMouseListeners();
			// resets all GrapObj instances 
			chartVu.ResetChartObjectList();
			// Add background stuff
			chartVu.AddChartObject(graphBackground);
			chartVu.AddChartObject(plotBackground);
			// check to see if preloaded background image
			if(chartVu.ChartBackground != null)
			{
				// need to include chartbackground in the array
				Image img = chartVu.ChartBackground;
				ChartImage image = new ChartImage(coordinateSystem,img,0.0,0.0,3, 0);
				image.SetSizeMode(2);
				image.SetImageSize(new Dimension(1,1));
				image.ZOrder = 11;
				chartVu.AddChartObject(image);
			}
			// always reset the frame from the "default"
			coordinateSystem.GraphBorderFrame = (Rectangle2D)defaultGraphBorder.Clone();
			chartVu.AddChartObject(mainTitle);	
			chartVu.AddChartObject(subHead);	
			chartVu.AddChartObject(chartTitle3);	
            chartVu.AddChartObject(message);	
        }
		public override void Draw(Graphics g)
		{
			base.Draw(g);
		}
		
		//Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Background GraphBackground
		{ 
			get{return graphBackground;} 
		} 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Background PlotBackground
		{ 
			get{return plotBackground;} 
		} 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle2D DefaultGraphBorder
		{ 
			get{return defaultGraphBorder;} 
			// A new border takes effect only on the next BuildChart, where it is cloned into the
			// frame.
			set{defaultGraphBorder = value;} 
		} 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CartesianCoordinates CoordinateSystem
		{ 
			get{return coordinateSystem;} 
		} 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartTitle MainTitle
		{ 
			get{return mainTitle;} 
		} 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartTitle SubHead
		{ 
			get{return subHead;} 
		} 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartTitle ChartTitle3
		{ 
			get{return chartTitle3;} 
		}
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartText Message
        {
            get { return message; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String DisplayMessage
        {
            get { return displayMessage; }
        }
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "NoDataChart";
			this.Size = new System.Drawing.Size(408, 264);
		}
		#endregion
	}
}
