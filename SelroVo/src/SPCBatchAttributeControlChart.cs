/*
 * Sets up a single-panel SPC chart control for the batch attribute chart types 21 through 28 on
 * top of SPCChartBase. All constructors run InitializeComponent, and those without a position
 * rectangle also run InitDefaults: primary chart shown, secondary hidden, plot area from 0.12 to
 * 0.9, type 21 and a process-variable-number X scale. They then map the chart type to its data
 * source and, all but the parameterless one, build the chart with InitChart. The public Init
 * methods repeat the mapping and the build on an existing control, and the four-argument one also
 * sizes the base data through InitSPCChartBase.
 */
namespace SelroVo
{
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


// ================================================
// SPCBatchAttributeControlChart Class
// =================
public class SPCBatchAttributeControlChart : SelroVo.SPCChartBase
{
  // ---------------------------------------------------
  // Called by the constructor to set the default values
  // ----------------------
  private void InitDefaults()
  {
    // set defaults here
    PrimaryChart.DisplayChart = true;
    SecondaryChart.DisplayChart = false;

    this.GraphStartPosX = 0.12;
    this.GraphStopPosX = 0.9;
    SPCChartType = 21;

    if (PrimaryChart != null)
      xScaleMode = XScaleType.ProcessVariableNum;

  }

  // -----------------------------------------
  // Set the type specific values here
  // --------------------
  private void SetChartTypeSpecificValues(int charttype)
  {
    // Every listed type, 21 through 28, feeds the primary chart from processVariableData1 at value
    // index 0; any other type leaves the primary chart's source as it was.
    switch (charttype)
    {
      case 21:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case 22:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case 23:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case 25:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case 24:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case 26:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case 28:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;

      case 27:
        this.PrimaryChart.ChartValueSource = ChartValueSources.processVariableData1;
        this.PrimaryChart.ChartValueIndex = 0;
        break;
    }
  }


  // ===========================================
  // CONSTRUCTORS
  // =================
  public SPCBatchAttributeControlChart()
  {
    InitializeComponent();
    InitDefaults();
    // This constructor stops before InitChart and leaves the build to a later
    // InitSPCBatchAttributeControlChart call.
    SetChartTypeSpecificValues(SPCChartType);
  }

  public SPCBatchAttributeControlChart(int charttype)
  {
    InitializeComponent();

    // set the defaults
    InitDefaults();

    // The type is set after InitDefaults, so it overrides the default of 21 before the mapping is
    // chosen.
    SPCChartType = charttype;
    SetChartTypeSpecificValues(SPCChartType);
    InitChart();
  }

  // Initializes the SPC Batch Attribute Control Chart control after the it has been created
  public void InitSPCBatchAttributeControlChart(int charttype)
  {
    SPCChartType = charttype;
    SetChartTypeSpecificValues(SPCChartType);
    InitChart();
  }

  // Initializes the SPC Batch Attribute Control Chart control after the it has been created
  public void InitSPCBatchAttributeControlChart(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview)
  {
    // The source mapping is applied after InitSPCChartBase has sized the data, and InitChart runs
    // last, so the chart is built with the mapped source in place.
    this.HeaderStringsLevel = 1;
    this.SPCChartType = charttype;
    InitSPCChartBase(this.SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview, 1);
    SetChartTypeSpecificValues(SPCChartType);

    InitChart();
  }

  public SPCBatchAttributeControlChart(int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview)
  {
    InitializeComponent();
    InitDefaults();
    InitSPCBatchAttributeControlChart(charttype, numcategories, numsamplespersubgroup, numdatapointsinview);
  }

  public SPCBatchAttributeControlChart(Rectangle positionRect, Form parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();
    // The base constructor already receives charttype. This constructor skips InitDefaults and
    // passes the SPCChartType property, not the argument, to the init call; the three constructors
    // below follow the same pattern.
    InitSPCBatchAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview);
  }

  public SPCBatchAttributeControlChart(Rectangle positionRect, Control parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();
    InitSPCBatchAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview);
  }

  public SPCBatchAttributeControlChart(Rectangle positionRect, Panel parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();
    InitSPCBatchAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview);
  }

  public SPCBatchAttributeControlChart(Rectangle positionRect, TabPage parent, int charttype, int numcategories, int numsamplespersubgroup, int numdatapointsinview)
    : base(positionRect, parent, charttype, numcategories, numsamplespersubgroup, numdatapointsinview, 1)
  {
    InitializeComponent();
    InitSPCBatchAttributeControlChart(SPCChartType, numcategories, numsamplespersubgroup, numdatapointsinview);
  }

  // =====================================
  // Dispose 
  // =================
  protected override void Dispose(bool disposing)
  {
      // components stays null in this class because InitializeComponent never creates a container,
      // so only the base dispose does any work.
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
      this.SuspendLayout();
      // 
      // SPCBatchAttributeControlChart
      // 
      this.Name = "SPCBatchAttributeControlChart";
      this.ResumeLayout(false);

  }

  // ======================================
  // Private Member variables
  // ========================
  private System.ComponentModel.IContainer components = null;
}
}
