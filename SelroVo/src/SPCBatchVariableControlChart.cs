/*
 * Builds a two-panel batch variable control chart on SPCChartBase and picks what each panel plots
 * from an integer chart type. Each constructor path outside design mode runs InitializeComponent,
 * then InitDefaults, then a chart-type step, and reaches InitChart. InitDefaults resets
 * SPCChartType to 2, so any chart type assigned before it is lost. SetChartTypeSpecificValues maps
 * the type onto each panel's value source, value index, visibility and horizontal extent. Type 12
 * takes a separate path that first stores mean, k and h values in the chart data and its control
 * limits.
 */
#region Using directives

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


#endregion

namespace SelroVo
{
    /// <summary>
    /// Summary description for SPCBatchVariableControlChart.
    /// </summary>
    public class SPCBatchVariableControlChart : SPCChartBase
    {
        /// <summary>
        /// Holds designer components; it is created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //=====================================================
        #region Constructors
        //=====================================================
        public SPCBatchVariableControlChart()
        {
            // In the designer the constructor stops here, so no defaults are set and no chart is
            // built.
            if (IsDesignMode)
                return;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // InitDefaults leaves SPCChartType at 2, so this constructor always builds a type 2
            // layout.
            InitDefaults();

            // Sets the panels' value sources before InitChart, which builds the chart from them.
            SetChartTypeSpecificValues(SPCChartType);

            InitChart();
        }

        /// <summary>
        /// Applies the defaults first and only then the given chart type, because InitDefaults
        /// would overwrite the type.
        /// </summary>
        public SPCBatchVariableControlChart(int charttype)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitDefaults();
            // This must follow InitDefaults. For example, with charttype 10 set here, the
            // secondary panel is then hidden by SetChartTypeSpecificValues.
            SPCChartType = (charttype);

            SetChartTypeSpecificValues(SPCChartType);

            InitChart();
        }

        /// <summary>
        /// Re-applies a chart type to an existing instance without resetting the defaults or the
        /// subgroup sizes.
        /// </summary>
        public void InitSPCBatchVariableControlChart(int charttype)
        {
            SPCChartType = charttype;
            SetChartTypeSpecificValues(SPCChartType);

            InitChart();
        }

        /// <summary>
        /// Sets the header level, forces a subgroup size of 1 for type 5, sizes the base chart, and
        /// either hands type 12 to the cusum initializer or builds the chart directly.
        /// </summary>
        public void InitSPCBatchVariableControlChart(int charttype, int numsamplespersubgroup, int numdatapointsinview)
        {
            HeaderStringsLevel = 1;
            SPCChartType = charttype;
            SetChartTypeSpecificValues(SPCChartType);

            // For type 5, any requested subgroup size is replaced by 1 before the base chart is
            // sized. For example, 5 becomes 1.
            if (charttype == 5)
            {
                numsamplespersubgroup = 1;
            }

            // The subgroup size is passed for both size arguments of the base initializer.
            InitSPCChartBase(SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1.0);
            if (charttype == 12)
            {
                // Type 12 uses fixed starting values of mean 0, k 0.5 and h 5, so its limits come
                // out at -5, 5 and 0.
                InitSPCBatchCusumControlChart(SPCChartType, numsamplespersubgroup, numdatapointsinview, 0, 0.5, 5);
            }
            else
            {
                InitSPCChartBase(SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1.0);
                InitChart();
            }
        }

        /// <summary>
        /// Configures the chart for type 12-style values. It writes mean and k into every
        /// calculated record and the chart data, sets three control limits from h and the mean,
        /// sets the plot type on both process variable series, builds the chart, and then chooses
        /// which limit lines each panel shows.
        /// </summary>
        public void InitSPCBatchCusumControlChart(int charttype, int numsamplespersubgroup, int numdatapointsinview, double mean, double kvalue, double hvalue)
        {
            SPCChartType = (charttype);
            SetChartTypeSpecificValues(SPCChartType);
            InitSPCChartBase(SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1.0);
            // Updates records that already exist, so their stored mean and k match the chart-level
            // values set below.
            for (int i = 0; i < chartData.NumCalculatedValues; i++)
            {
                SPCCalculatedValueRecord rec = chartData.GetCalculatedValueRecord(i);
                rec.processMean = mean;
                rec.cusumKValue = kvalue;
            }
            chartData.processMean = mean;
            chartData.cusumKValue = kvalue;
            chartData.cusumHValue = hvalue;
            // Limit slot 2 gets +h and slot 1 gets -h. With h = 5 the two lines sit at 5 and -5,
            // and slot 3 holds the mean.
            this.ChartData.SetControlLimitValue(2, hvalue);
            this.ChartData.SetControlLimitValue(1, -hvalue);
            this.ChartData.SetControlLimitValue(3, mean);

            // Both process variable series of the primary panel use plot type 3. The second series
            // is present because SetChartTypeSpecificValues enables it for type 12.
            PrimaryChart.processVariableData.SPCPlotObj.plotType = 3;
            PrimaryChart.processVariableData2.SPCPlotObj.plotType = 3;
            InitChart();
            // These calls run after InitChart. The primary panel shows limit items 1 and 2 but not
            // 0, and the secondary panel shows only item 0.
            PrimaryChart.EnableControlLimitItem(0, false);
            PrimaryChart.EnableControlLimitItem(1, true);
            PrimaryChart.EnableControlLimitItem(2, true);

            SecondaryChart.EnableControlLimitItem(0, true);
            SecondaryChart.EnableControlLimitItem(1, false);
            SecondaryChart.EnableControlLimitItem(2, false);

            // The primary y-axis title names the lower and upper series together because both are
            // drawn on the same panel.
            PrimaryChart.YAxisTitle.TextString = "C-   C+";
        }

        /// <summary>
        /// Builds a chart with subgroup and view sizes. InitDefaults runs first, so the chart type
        /// passed to the initializer is the one that takes effect.
        /// </summary>
        public SPCBatchVariableControlChart(int charttype, int numsamplespersubgroup, int numdatapointsinview)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitDefaults();
            InitSPCBatchVariableControlChart(charttype, numsamplespersubgroup, numdatapointsinview);
        }

        /// <summary>
        /// The base constructor receives the subgroup size for both size arguments and a trailing
        /// 1.0. The body then applies defaults and re-runs the three-argument initializer with the
        /// current SPCChartType.
        /// </summary>
        public SPCBatchVariableControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.Form parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
            : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1.0)
        {
            InitializeComponent();
            InitDefaults();
            InitSPCBatchVariableControlChart(SPCChartType, numsamplespersubgroup, numdatapointsinview);
        }

        public SPCBatchVariableControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.Control parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
            : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1.0)
        {
            InitializeComponent();
            InitDefaults();
            InitSPCBatchVariableControlChart(SPCChartType, numsamplespersubgroup, numdatapointsinview);
        }

        /// <summary>
        /// Casts the Panel to Control so the Control overload of the base constructor is used.
        /// </summary>
        public SPCBatchVariableControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.Panel parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
            : base(positionRect, (System.Windows.Forms.Control)parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1.0)
        {
            InitializeComponent();
            InitDefaults();
            InitSPCBatchVariableControlChart(SPCChartType, numsamplespersubgroup, numdatapointsinview);
        }

        /// <summary>
        /// Casts the TabPage to Control so the Control overload of the base constructor is used.
        /// </summary>
        public SPCBatchVariableControlChart(System.Drawing.Rectangle positionRect, System.Windows.Forms.TabPage parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
            : base(positionRect, (System.Windows.Forms.Control)parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1.0)
        {
            InitializeComponent();
            InitDefaults();
            InitSPCBatchVariableControlChart(SPCChartType, numsamplespersubgroup, numdatapointsinview);
        }

        #endregion
        //=====================================================
        #region InitDefaults
        //=====================================================
        private void InitDefaults()
        {
            // Both panels are shown by default, and the plot spans 0.2 to 0.9 of the width until a
            // chart type changes it.
            PrimaryChart.DisplayChart = true;
            SecondaryChart.DisplayChart = true;
            GraphStartPosX = 0.2;
            GraphStopPosX = 0.9;
            SPCChartType = 2;
            XScaleMode = 0;
            if (PrimaryChart != null)
            {
            }
            if (SecondaryChart != null)
            {
            }
        }

        #endregion

        //=====================================================
        #region SetChartTypeSpecificValues 
        //=====================================================
        private void SetChartTypeSpecificValues(int charttype)
        {
            // Types 1, 2, 3, 5 and 6 all plot calculated value 0 on the primary panel and value 1
            // on the secondary panel. Any type not listed leaves every setting unchanged.
            switch (charttype)
            {
                case 1:
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    SecondaryChart.ChartValueSource = 1;
                    SecondaryChart.ChartValueIndex = 1;
                    break;
                case 2:
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    SecondaryChart.ChartValueSource = 1;
                    SecondaryChart.ChartValueIndex = 1;
                    break;
                case 3:
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    SecondaryChart.ChartValueSource = 1;
                    SecondaryChart.ChartValueIndex = 1;
                    break;
                case 5:
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    SecondaryChart.ChartValueSource = 1;
                    SecondaryChart.ChartValueIndex = 1;
                    break;
                case 6:
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    SecondaryChart.ChartValueSource = 1;
                    SecondaryChart.ChartValueIndex = 1;
                    break;
                case 10:
                    // Types 10 and 11 hide the secondary panel and move the plot's left edge from
                    // 0.2 to 0.12.
                    PrimaryChart.DisplayChart = true;
                    SecondaryChart.DisplayChart = false;
                    GraphStartPosX = 0.12;
                    GraphStopPosX = 0.9;
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    break;
                case 11:
                    PrimaryChart.DisplayChart = true;
                    SecondaryChart.DisplayChart = false;
                    GraphStartPosX = 0.12;
                    GraphStopPosX = 0.9;
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    break;
                case 12:
                    PrimaryChart.DisplayChart = true;
                    // Type 12 also draws a second series on the primary panel and points the
                    // secondary panel at calculated value 2.
                    PrimaryChart.enableProcessVariableData2 = true;
                    SecondaryChart.DisplayChart = false;
                    GraphStartPosX = 0.12;
                    GraphStopPosX = 0.9;
                    PrimaryChart.ChartValueSource = 1;
                    PrimaryChart.ChartValueIndex = 0;
                    SecondaryChart.ChartValueSource = 1;
                    SecondaryChart.ChartValueIndex = 2;
                    break;
            }
        }

        #endregion

        //=====================================================
        #region Component Designer generated code
        //=====================================================
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not during
            // finalization.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Name = "SPCBatchVariableControlChart";
            this.PreferredSize = new System.Drawing.Size(1000, 645);

        }
        #endregion
    }
}
