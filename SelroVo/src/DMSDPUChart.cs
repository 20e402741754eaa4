/*
 * A chart control built on SPCChartBase that shows only its primary chart, with fixed plot margins
 * and a default chart type that callers may replace. Every constructor and InitDMSDPUChart
 * overload ends with the same steps in the same order: set the chart type, point the primary chart
 * at its value source, then call InitChart. This way InitChart always runs with the final type.
 * The legend can be read or replaced through a property, and its position can be written into an
 * XML element.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using JalleRio;

namespace SelroVo
{
    #region DMS/DPU  Chart
    public class DMSDPUChart : SPCChartBase
    {
        /// <summary>
        /// Sets the display flags, plot margins, chart type and X scale mode. The parameterless,
        /// type-only and count-taking constructors call it; the positioned constructors never do,
        /// so there these fields keep whatever values the base constructor leaves.
        /// </summary>
        void InitDefaults()
        {
            PrimaryChart.DisplayChart = true;
            SecondaryChart.DisplayChart = false;
            GraphStartPosX = 0.18;
            GraphStopPosX = 0.85;
            BottomLabelMargin = 0.05;
            // This is only a default. The constructors that take a chart type overwrite it before
            // InitChart runs; only the parameterless constructor keeps it.
            SPCChartType = 21;
            XScaleMode = 0;
        }

        /// <summary>
        /// Must run after SPCChartType has its final value and before InitChart, which is the order
        /// every constructor and InitDMSDPUChart overload uses.
        /// </summary>
        void SetChartTypeSpecificValues()
        {
            PrimaryChart.ChartValueSource = 1;
            PrimaryChart.ChartValueIndex = 0;
        }

        #region DMSDPUChart Componenet Designer generated code
        private IContainer components = null;
        
        public DMSDPUChart()
        {
            InitializeComponent();
            InitDefaults();

            SetChartTypeSpecificValues();
            InitChart();
        }

        public DMSDPUChart(int charttype)
        {
            InitializeComponent();
            InitDefaults();

            SPCChartType = charttype;
            SetChartTypeSpecificValues();
            InitChart();
        }

        /// <summary>
        /// Changes the type of an existing chart without calling InitSPCChartBase, so the category,
        /// sample and view counts stay as they were.
        /// </summary>
        public void InitDMSDPUChart(int charttype)
        {
            SPCChartType = charttype;
            SetChartTypeSpecificValues();
            InitChart();
        }

        /// <summary>
        /// Sets up the base chart with the given counts and time increment before applying the
        /// type-specific values and calling InitChart, so both of those run on the newly sized
        /// base.
        /// </summary>
        public void InitDMSDPUChart(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes) 
        {
            SPCChartType = charttype;
            InitSPCChartBase(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
            SetChartTypeSpecificValues();
            InitChart();
        }

        public DMSDPUChart(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
        {
            InitializeComponent();
            // Defaults are applied first; the chart type argument then replaces the default type.
            InitDefaults();
            InitDMSDPUChart(charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
        }

        public DMSDPUChart(Rectangle positionRect, Form parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
            : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
        {
            // Passes the SPCChartType property as it stands after the base constructor has run,
            // not the charttype argument directly.
            InitDMSDPUChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
        }

        public DMSDPUChart(Rectangle positionRect, Control parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
            : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
        {
            InitDMSDPUChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
        }

        public DMSDPUChart(Rectangle positionRect, Panel parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
            : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
        {
            InitDMSDPUChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
        }

        public DMSDPUChart(Rectangle positionRect, TabPage parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
            : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
        {
            InitDMSDPUChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
        }


        #endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose; the base class is
			// disposed in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Legend
        /// <summary>
        /// Writes nothing when no legend is set. Otherwise it creates a legend element through
        /// elem's owner document, appends it to elem, and adds X and Y children that hold the
        /// legend location as text.
        /// </summary>
        public void DesktopXml(System.Xml.XmlElement elem)
        {
            if (legend == null)
                return;

            System.Xml.XmlElement xmlLegend = elem.OwnerDocument.CreateElement("legend");
            elem.AppendChild(xmlLegend);

            XML.AppendChild(xmlLegend, "X", legend.location.X.ToString());
            XML.AppendChild(xmlLegend, "Y", legend.location.Y.ToString());
        }

        public StandardLegend Legend
        {
            get { return legend; }
            set { legend = value; }
        }
        #endregion

		#region Code for Visual Component Design
		/// <summary>
		/// Suspending layout keeps the Name and PreferredSize changes from each triggering a layout
		/// pass; ResumeLayout(false) ends the suspension without forcing an immediate layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DMSDPUChart
			// 
			this.Name = "DMSDPUChart";
			this.PreferredSize = new System.Drawing.Size(1000, 645);
			this.ResumeLayout(false);

		}
		#endregion
    }

}
#endregion
