/*
 * Builds a small SPC chart control on SPCChartBase whose layout depends on the chart type. Most
 * variable types feed two charts from value indices 0 and 1 of processVariableData1, and the
 * sparkline and short-run CUSUM types show only the primary chart. The batch CUSUM type adds a
 * second primary series and symmetric CUSUM limits. Construction runs InitializeComponent and
 * InitDefaults (primary chart only, plot area 0.12 to 0.9, S_chart type), then InitSparkLine or
 * the type mapping, and ends in InitChart. InitSPCBatchCusumControlChart writes the CUSUM mean and
 * k value into every calculated-value record and into the chart data before the chart is built.
 */
namespace SelroVo
{
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


// ================================================
// SparkLine Class
// =================
public class SparkLine : SelroVo.SPCChartBase
{
  // ---------------------------------------------------
  // Called by the constructor to set the default values
  // ----------------------
  private void InitDefaults()
  {
    // set defaults here

    // set the chart count before calling InitSPCChartBase
    PrimaryChart.DisplayChart = true;
    SecondaryChart.DisplayChart = false;

    this.GraphStartPosX = 0.12;
    this.GraphStopPosX = 0.9;
    SPCChartType = SPCCharts.S_chart;

    XScaleMode = XScaleType.ProcessVariableNum;
  }



  // -----------------------------------------
  // Set the type specific values here
  // --------------------
  private void SetChartTypeSpecificValues(int charttype)
	{
    // Xbar_R, S_chart, median_chart, individual and type 6 all read processVariableData1, at index
    // 0 on the primary chart and index 1 on the secondary.
    switch (charttype)
    {
      case SPCCharts.Xbar_R:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;

        this.SecondaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.SecondaryChart.ChartValueIndex = 1;
        break;
      case SPCCharts.S_chart:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;

        this.SecondaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.SecondaryChart.ChartValueIndex = 1;
        break;
      case SPCCharts.median_chart:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;

        this.SecondaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.SecondaryChart.ChartValueIndex = 1;
        break;
      case SPCCharts.individual:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;

        this.SecondaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.SecondaryChart.ChartValueIndex = 1;
        break;
      case 6:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;

        this.SecondaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.SecondaryChart.ChartValueIndex = 1;
        break;

      case SPCCharts.SPARKLINE:
        this.PrimaryChart.DisplayChart = true;
        this.SecondaryChart.DisplayChart = false;

        // charts start and stop positions on a 0 to 1 axis
        this.GraphStartPosX = 0.12;
        this.GraphStopPosX = 0.9;

        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case SPCCharts.START_UP_SHORT_RUN_CUSUM:
        this.PrimaryChart.DisplayChart = true;
        this.SecondaryChart.DisplayChart = false;

        // charts start and stop positions on a 0 to 1 axis
        this.GraphStartPosX = 0.12;
        this.GraphStopPosX = 0.9;

        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case SPCCharts.START_UP_SHORT_RUN_BATCH_CUSUM:
        this.PrimaryChart.DisplayChart = true;
        // The batch CUSUM type turns on the primary chart's second data series and points the
        // hidden secondary chart at index 2.
        this.PrimaryChart.enableProcessVariableData2 = true;
        this.SecondaryChart.DisplayChart = false;

        // charts start and stop positions on a 0 to 1 axis
        this.GraphStartPosX = 0.12;
        this.GraphStopPosX = 0.9;

        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        this.SecondaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.SecondaryChart.ChartValueIndex = 2;
        break;
    }
	}


  // =================================================
  // CONSTRUCTORS
  // =================
  public SparkLine()
  {
    // In the designer the constructor returns at once, leaving the control without its container,
    // defaults or a built chart.
    if (IsDesignMode)
      return;

    InitializeComponent();
    InitDefaults();
    SetChartTypeSpecificValues(SPCChartType);
    InitChart();
  }

  public SparkLine(int charttype)
  {
    InitializeComponent();

    // set the defaults
    InitDefaults();

    // The type is set after InitDefaults, so it replaces the S_chart default before the mapping
    // and the build.
    SPCChartType = charttype;
    SetChartTypeSpecificValues(SPCChartType);
    InitChart();
  }

  // Initializes the SparkLine control after the it has been created
  //-------------
  public void InitSparkLine(int charttype)
  {
    SPCChartType = charttype;
    SetChartTypeSpecificValues(SPCChartType);
    InitChart();
  }

  // Initializes the SparkLine control after the it has been created
  //-------------
  public void InitSparkLine(int charttype, int numsamplespersubgroup, int numdatapointsinview)
  {
    this.HeaderStringsLevel = 1;
    this.SPCChartType = charttype;
    SetChartTypeSpecificValues(SPCChartType);

    // for the I charts, make the number of sample per subgroup=1
    if (charttype == SPCCharts.individual)
      numsamplespersubgroup = 1;

    // The individual type forces one sample per subgroup before the base is sized. The subgroup
    // size is passed as both the second and the third base argument.
    InitSPCChartBase(this.SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1);

    // The batch CUSUM type goes through InitSPCBatchCusumControlChart with mean 0, k 0.5 and h 5,
    // which builds the chart itself; every other type sizes the base again and then calls
    // InitChart.
    if (charttype == SPCCharts.START_UP_SHORT_RUN_BATCH_CUSUM)
      InitSPCBatchCusumControlChart(this.SPCChartType, numsamplespersubgroup, numdatapointsinview, 0, 0.5, 5);
    else
    {
      InitSPCChartBase(this.SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1);
      InitChart();
    }
  }

  public void InitSPCBatchCusumControlChart(int charttype, int numsamplespersubgroup, int numdatapointsinview, double mean, double kvalue, double hvalue)
  {
    this.SPCChartType = charttype;
    SetChartTypeSpecificValues(SPCChartType);
    InitSPCChartBase(this.SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1);

    // Copies the mean and k value into each existing calculated-value record as well as into
    // chartData, so the records and the chart data agree; h is stored only on chartData.
    for (int i=0; i<chartData.NumCalculatedValues; i++)
    {
      SPCCalculatedValueRecord recobj2 = chartData.GetCalculatedValueRecord(i);
      recobj2.processMean = mean;

      // use this value as the k-bar in the control limits
      recobj2.cusumKValue = kvalue;
    }
    chartData.processMean = mean;
    // use this value as the k-bar in the control limits
    chartData.cusumKValue = kvalue;
    chartData.cusumHValue = hvalue;

    // Limits are symmetric around zero and come from h, so h = 5 gives UCL 5 and LCL -5, with the
    // center line at mean.
    ChartData.SetControlLimitValue(SPCLimits.UCL_INDEX, hvalue);
    ChartData.SetControlLimitValue(SPCLimits.LCL_INDEX, -hvalue);
    ChartData.SetControlLimitValue(SPCLimits.MEAN_INDEX, mean);

    // Plot types are set before InitChart, and the control-limit item flags only after it.
    this.PrimaryChart.processVariableData.SPCPlotObj.plotType = PlotOptionsData.PLOT_STEP;
    this.PrimaryChart.processVariableData2.SPCPlotObj.plotType = PlotOptionsData.PLOT_STEP;
    InitChart();
    this.PrimaryChart.EnableControlLimitItem(0, false);
    this.PrimaryChart.EnableControlLimitItem(1, true);
    this.PrimaryChart.EnableControlLimitItem(2, true);

    this.SecondaryChart.EnableControlLimitItem(0, true);
    this.SecondaryChart.EnableControlLimitItem(1, false);
    this.SecondaryChart.EnableControlLimitItem(2, false);

    this.PrimaryChart.YAxisTitle.TextString = "C-   C+";
  }

  public SparkLine(int charttype, int numsamplespersubgroup, int numdatapointsinview)
  {
    InitializeComponent();

    // set the defaults
    InitDefaults();
    InitSparkLine(charttype, numsamplespersubgroup, numdatapointsinview);
  }

  /// <summary>
  /// The base constructor sizes the chart with numsamplespersubgroup as both per-subgroup
  /// arguments. InitDefaults and InitSparkLine then run the full setup again with the same values;
  /// the Control, Panel and TabPage constructors below do the same.
  /// </summary>
  public SparkLine(Rectangle positionRect, Form parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();

    // set the defaults
    InitDefaults();
    InitSparkLine(charttype, numsamplespersubgroup, numdatapointsinview);
  }

  public SparkLine(Rectangle positionRect, Control parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();

    // set the defaults
    InitDefaults();
    InitSparkLine(charttype, numsamplespersubgroup, numdatapointsinview);
  }

  public SparkLine(Rectangle positionRect, Panel parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();

    // set the defaults
    InitDefaults();
    InitSparkLine(charttype, numsamplespersubgroup, numdatapointsinview);
  }

  public SparkLine(Rectangle positionRect, TabPage parent, int charttype, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();

    // set the defaults
    InitDefaults();
    InitSparkLine(charttype, numsamplespersubgroup, numdatapointsinview);
  }

  // =====================================
  // Dispose 
  // =================
  protected override void Dispose(bool disposing)
  {
      // components is the container created in InitializeComponent, so disposing releases it
      // before the base cleanup.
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
  /// Creates the container that Dispose releases and sets a preferred size of 100 by 50.
  /// </summary>
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    this.Name = "SparkLine";
    this.PreferredSize = new System.Drawing.Size(100, 50);
  }

  // ======================================
  // Private Member variables
  // ========================
  private System.ComponentModel.IContainer components = null;

}
}
