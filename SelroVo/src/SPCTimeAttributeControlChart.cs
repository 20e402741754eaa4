/*
 * A time-based attribute control chart built on SPCChartBase that shows only the primary chart.
 * The parameterless and type-only constructors start from InitDefaults. The sized constructors run
 * SPCChartBase.InitSPCChartBase with the category, subgroup, view and time-increment settings.
 * Every constructor path then sets the primary chart's value source for the chart type and calls
 * InitChart. The InitSPCTimeAttributeControlChart overloads let an existing instance change chart
 * type and rebuild.
 */
using System.ComponentModel;

namespace SelroVo
{
	public class SPCTimeAttributeControlChart : SPCChartBase
	{
		/// <summary>
		/// Sets chart type 21 with the secondary chart hidden; constructors that take a chart type
		/// overwrite SPCChartType after this runs.
		/// </summary>
		private void InitDefaults()
		{
			this.PrimaryChart.DisplayChart = true;
			this.SecondaryChart.DisplayChart = false;
			GraphStartPosX = 0.12;
			GraphStopPosX = 0.90;
			SPCChartType = 21;
			XScaleMode = 2;
		}

		/// <summary>
		/// Types 21 to 28 all get value source 1 and index 0 on the primary chart; any other type
		/// leaves the primary chart's current settings unchanged.
		/// </summary>
		private void SetChartTypeSpecificValues(int charttype)
		{
			switch(charttype)
			{
				case 21:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
				case 22:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
				case 23:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
				case 25:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
				case 24:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
				case 26:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
				case 28:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
				case 27:
					this.PrimaryChart.ChartValueSource = 1;
					this.PrimaryChart.ChartValueIndex = 0;
					break;
			}
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region constructors
		public SPCTimeAttributeControlChart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitDefaults();
			SetChartTypeSpecificValues(this.SPCChartType);
			InitChart();
		}
		public SPCTimeAttributeControlChart(int charttype)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitDefaults();
			// The chart type is assigned after InitDefaults so it replaces the default 21 before
			// the type-specific values are applied.
			SPCChartType = charttype;
			SetChartTypeSpecificValues(this.SPCChartType);
			InitChart();
		}

		/// <summary>
		/// Changes the type without calling InitSPCChartBase, so the category, subgroup, view and
		/// time settings stay as they were.
		/// </summary>
		public void InitSPCTimeAttributeControlChart(int charttype)
		{
			SPCChartType = charttype;
			SetChartTypeSpecificValues(this.SPCChartType);
			InitChart();
		}

		public void InitSPCTimeAttributeControlChart(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes)
		{
			SPCChartType = charttype;
			base.InitSPCChartBase(this.SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
			// This runs after the base setup so its primary-chart settings are the last written
			// before InitChart.
			SetChartTypeSpecificValues(this.SPCChartType);
			InitChart();
		}

		public SPCTimeAttributeControlChart(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview,
			double timeincrementminutes)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitDefaults();
			this.InitSPCTimeAttributeControlChart(charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}


		/// <summary>
		/// These four constructors differ only in parent type. Each passes charttype to the base
		/// constructor, then reruns the full initialisation with SPCChartType as the base left it.
		/// InitDefaults and InitializeComponent of this class are not called on these paths.
		/// </summary>
		public SPCTimeAttributeControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.Form parent, int charttype,
			int numcategories, int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes) :
			base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
		{
			this.InitSPCTimeAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}

		public SPCTimeAttributeControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.Control parent, int charttype, int numcategories,
			int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes) :
			base (positionRect, parent, charttype, numcategories,numsamplespersubgroup,numdatapointsinview,timeincrementminutes)
		{
			this.InitSPCTimeAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}

		public SPCTimeAttributeControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.Panel parent, int charttype, int numcategories,
			int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes) :
			base (positionRect, parent, charttype, numcategories,numsamplespersubgroup,numdatapointsinview,timeincrementminutes)
		{
			this.InitSPCTimeAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}

		public SPCTimeAttributeControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.TabPage parent, int charttype, int numcategories,
			int numsamplespersubgroup, int numdatapointsinview, double timeincrementminutes) :
			base (positionRect, parent, charttype, numcategories,numsamplespersubgroup,numdatapointsinview,timeincrementminutes)
		{
			this.InitSPCTimeAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
		}
		#endregion //constructors

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent here never creates components, so it stays null and this
				// check skips it.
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
			this.SuspendLayout();
			// 
			// SPCTimeAttributeControlChart
			// 
			this.Name = "SPCTimeAttributeControlChart";
			this.PreferredSize = new System.Drawing.Size(1000, 645);  // created to default width/height
			this.ResumeLayout(false);
		}
		#endregion
	}
}
