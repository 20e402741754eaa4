/*
 * A WinForms chart control built on SPCChartBase that sets up a primary and a secondary chart for
 * time-based variable data, plus an internal holder for trend-limit values and styling.
 * Construction runs InitializeComponent, then InitDefaults, then SetChartTypeSpecificValues for
 * the chosen type, then InitChart. Because of that order, the type switch can override the default
 * layout. The public Init methods can be called later to reconfigure an existing control, and
 * chart type 12 is sent to the Cusum setup, which places control limits at plus and minus h and at
 * the mean. SPCTrendLimit carries low, high, slope and intercept values with line and label
 * styling, and supports Clone and Copy.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


using JalleRio;

namespace SelroVo
{
  public class SPCTimeVariableControlChart : SPCChartBase
  {
    #region Private Methods
    /// <summary>
    /// Shows both charts with the plot spanning 0.2 to 0.9 of the width, selects chart type 2, and
    /// gives the primary chart a Y range of 0 to 40 and the secondary chart a maximum of 30.
    /// </summary>
    private void InitDefaults()
    {
      PrimaryChart.DisplayChart = true;
      SecondaryChart.DisplayChart = true;
      GraphStartPosX = 0.2;
      GraphStopPosX = 0.9;
      SPCChartType = 2;
      XScaleMode = 2;

      if (this.PrimaryChart != null)
      {
        this.PrimaryChart.MaxY = 40;
        this.PrimaryChart.MinY = 0;
      }
      if (this.SecondaryChart != null)
      {
        this.SecondaryChart.MaxY = 30;
      }
    }

    /// <summary>
    /// Types 1, 2, 3, 5 and 6 get the same mapping: the primary chart reads index 0 and the
    /// secondary reads index 1, both from source 1. Types 10 and 11 hide the secondary chart and
    /// move the plot start to 0.12. Type 12 does the same but also enables the second process
    /// variable data set and points the secondary chart at index 2. Any other value, such as 4,
    /// changes nothing and keeps whatever was set before.
    /// </summary>
    private void SetChartTypeSpecificValues(int charttype)
    {
      switch (charttype)
      {
        case 1:
          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;

          this.SecondaryChart.ChartValueSource = 1;
          this.SecondaryChart.ChartValueIndex = 1;
          break;

        case 2:
          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;

          this.SecondaryChart.ChartValueSource = 1;
          this.SecondaryChart.ChartValueIndex = 1;
          break;

        case 5:
          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;

          this.SecondaryChart.ChartValueSource = 1;
          this.SecondaryChart.ChartValueIndex = 1;
          break;

        case 3:
          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;

          this.SecondaryChart.ChartValueSource = 1;
          this.SecondaryChart.ChartValueIndex = 1;
          break;

        case 6:
          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;

          this.SecondaryChart.ChartValueSource = 1;
          this.SecondaryChart.ChartValueIndex = 1;
          break;

        case 10:
          PrimaryChart.DisplayChart = true;
          SecondaryChart.DisplayChart = false;
          GraphStartPosX = 0.12;
          GraphStopPosX = 0.9;

          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;
          break;

        case 11:
          PrimaryChart.DisplayChart = true;
          SecondaryChart.DisplayChart = false;
          GraphStartPosX = 0.12;
          GraphStopPosX = 0.9;

          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;
          break;

        case 12:
          PrimaryChart.DisplayChart = true;
          PrimaryChart.enableProcessVariableData2 = true;
          SecondaryChart.DisplayChart = false;
          GraphStartPosX = 0.12;
          GraphStopPosX = 0.9;

          this.PrimaryChart.ChartValueSource = 1;
          this.PrimaryChart.ChartValueIndex = 0;

          this.SecondaryChart.ChartValueSource = 1;
          this.SecondaryChart.ChartValueIndex = 2;
          break;
      }
    }
    #endregion

    /// <summary>
    /// Disposed in Dispose when it is non-null; InitializeComponent never assigns it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Constructors
    /// <summary>
    /// Uses the SPCChartType that InitDefaults sets (2), so this overload always produces the type
    /// 2 layout and never calls InitSPCChartBase.
    /// </summary>
    public SPCTimeVariableControlChart()
    {
      // This call is required by the Windows.Forms Designer.
      this.InitializeComponent();
      this.InitDefaults();
      this.SetChartTypeSpecificValues(this.SPCChartType);
      this.InitChart();
    }

    public SPCTimeVariableControlChart(int charttype)
    {
      this.InitializeComponent();
      this.InitDefaults();
      // The type is assigned after InitDefaults, so InitDefaults' type 2 does not override the
      // caller's type.
      this.SPCChartType = charttype;
      this.SetChartTypeSpecificValues(this.SPCChartType);
      this.InitChart();
    }

    /// <summary>
    /// Does not rerun InitDefaults, so layout flags from an earlier type persist. For example,
    /// going from type 10 back to type 2 leaves the secondary chart hidden, because the type 2 case
    /// does not set DisplayChart.
    /// </summary>
    public void InitSPCTimeVariableControlChart(int charttype)
    {
      this.SPCChartType = charttype;
      this.SetChartTypeSpecificValues(this.SPCChartType);
      this.InitChart();
    }

    public void InitSPCTimeVariableControlChart(int charttype, int numsamplespersubgroup, int numdatapointsinview, 
                                                double timeincrementminutes)
    {
      this.HeaderStringsLevel = 1;
      this.SPCChartType = charttype;
      this.SetChartTypeSpecificValues(this.SPCChartType);
      // Type 5 forces one sample per subgroup, so a request for 5 samples becomes 1 before
      // reaching the base initialisation.
      if (charttype == 5) numsamplespersubgroup = 1;

      // For type 12, the Cusum defaults used are mean 0.0, k 0.5 and h 5.0, which give limits of
      // 5.0, -5.0 and 0.0.
      if(charttype == 12)
      {
        InitSPCTimeCusumControlChart(this.SPCChartType, numsamplespersubgroup, numdatapointsinview, timeincrementminutes,
                                       0.0, 0.5, 5.0);
      }
      else
      {
        // The subgroup size is passed twice, filling both subgroup parameters of InitSPCChartBase
        // with the same value.
        this.InitSPCChartBase(this.SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
        this.InitChart();
      }
    }

    public void InitSPCTimeCusumControlChart(int charttype, int numsamplespersubgroup, int numdatapointsinview,
                                                double timeincrementminutes, double mean, double kvalue, double hvalue)
    {
      this.SPCChartType = charttype;
      // The type mapping is applied before InitSPCChartBase. When reached from
      // InitSPCTimeVariableControlChart, this is the second time it runs for the same type.
      this.SetChartTypeSpecificValues(this.SPCChartType);
      
      this.InitSPCChartBase(this.SPCChartType, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
      chartData.UpdateCusumParams(mean,kvalue,hvalue);
      
      // Limit slot 2 takes +h, slot 1 takes -h and slot 3 takes the mean; with h = 5 and mean = 0
      // these are 5, -5 and 0.
      ChartData.SetControlLimitValue(2, hvalue);
      ChartData.SetControlLimitValue(1, -hvalue);
      ChartData.SetControlLimitValue(3, mean);
      this.PrimaryChart.processVariableData.SPCPlotObj.plotType = 3;
      // This dereferences the second process variable data set whatever the chart type, so it
      // relies on that object existing.
      this.PrimaryChart.processVariableData2.SPCPlotObj.plotType = 3;
      this.InitChart();
      // These toggles run after InitChart. The primary chart shows items 1 and 2 and hides item 0,
      // while the secondary chart shows only item 0.
      PrimaryChart.EnableControlLimitItem(0, false);
      PrimaryChart.EnableControlLimitItem(1, true);
      PrimaryChart.EnableControlLimitItem(2, true);
      SecondaryChart.EnableControlLimitItem(0, true);
      SecondaryChart.EnableControlLimitItem(1, false);
      SecondaryChart.EnableControlLimitItem(2, false);

      // Replaces the primary Y axis title with the fixed two-sided label.
      PrimaryChart.YAxisTitle.TextString = "C-   C+";
    }

    /// <summary>
    /// Skips InitDefaults, so display flags and plot positions stay as the base class set them
    /// unless the type switch changes them.
    /// </summary>
    public SPCTimeVariableControlChart(int charttype, int numsamplespersubgroup, int numdatapointsinview,
                                       double timeincrementminutes)
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Add any constructor code after InitializeComponent call
      this.InitSPCTimeVariableControlChart(charttype, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
    }

    /// <summary>
    /// The type is handed to the base constructor, and the value the base stored in SPCChartType is
    /// read back for the Init call.
    /// </summary>
    public SPCTimeVariableControlChart(Rectangle positionRect, Form parent, int charttype, int numsamplespersubgroup, int numdatapointsinview,
                                       double timeincrementminutes)
      : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Add any constructor code after InitializeComponent call
      this.InitSPCTimeVariableControlChart(this.SPCChartType, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
    }

    /// <summary>
    /// Same sequence as the Form overload, with any Control as the parent.
    /// </summary>
    public SPCTimeVariableControlChart(Rectangle positionRect, Control parent, int charttype, int numsamplespersubgroup, int numdatapointsinview,
                                       double timeincrementminutes)
      : base(positionRect, parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Add any constructor code after InitializeComponent call
      this.InitSPCTimeVariableControlChart(this.SPCChartType, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
    }

    /// <summary>
    /// The cast to Control selects the base constructor overload that takes a Control.
    /// </summary>
    public SPCTimeVariableControlChart(Rectangle positionRect, Panel parent, int charttype, int numsamplespersubgroup, int numdatapointsinview,
                                       double timeincrementminutes)
      : base(positionRect, (Control)parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Add any constructor code after InitializeComponent call
      this.InitSPCTimeVariableControlChart(this.SPCChartType, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
    }

    /// <summary>
    /// As with the Panel overload, the cast selects the Control overload of the base constructor.
    /// </summary>
    public SPCTimeVariableControlChart(Rectangle positionRect, TabPage parent, int charttype, int numsamplespersubgroup, int numdatapointsinview,
                                       double timeincrementminutes)
      : base(positionRect, (Control)parent, charttype, numsamplespersubgroup, numsamplespersubgroup, numdatapointsinview, timeincrementminutes)
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Add any constructor code after InitializeComponent call
      this.InitSPCTimeVariableControlChart(this.SPCChartType, numsamplespersubgroup, numdatapointsinview, timeincrementminutes);
    }
    #endregion

    /// <summary>
    /// Releases the components container only on an explicit dispose; the base dispose runs in both
    /// cases.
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
    /// Layout is suspended while the name and a preferred size of 1000 by 645 are set, then resumed
    /// without forcing a layout pass.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.Name = "SPCTimeVariableControlChart";
      PreferredSize = new Size(1000, 645);
      this.ResumeLayout(false);
    }
  }

  /// <summary>
  /// Keeps the bounds, slope, intercept, subgroup total and styling for one trend limit line and
  /// its label.
  /// </summary>
  internal class SPCTrendLimit : ChartObj
  {
    /// <summary>
    /// Copies the class
    /// </summary>
    /// <returns>Copy of the class</returns>
    public override object Clone()
    {
      // Builds an empty instance and fills it through Copy, so Clone copies exactly the fields
      // that Copy copies.
      SPCTrendLimit trendLimit = new SPCTrendLimit();

      trendLimit.Copy(this);
      return trendLimit;
    }
    #region Private Data Members

    /// <summary>
    /// Filled from the ex argument of the full constructor.
    /// </summary>
    internal int totalSG = 0;
    internal double trendLowValue = 0.0;
    internal double trendHiValue = 0.0;
    internal double trendSlopeValue = 0.0;
    internal double trendYIntValue = 0.0;

    internal ChartAttribute chartAttributes = new ChartAttribute();

    /// <summary>
    /// Default label font: generic sans serif at size 10.
    /// </summary>
    internal Font trendFont = new Font(FontFamily.GenericSansSerif, 10);
    internal Color trendColor = Color.Black;
    internal string limitLabel = string.Empty;
    #endregion

    #region Private Methods

    /// <summary>
    /// Empty; both constructors call it.
    /// </summary>
    private void InitDefaults()
    {
    }
    #endregion

    /// <summary>
    /// Copies the provided instance
    /// </summary>
    /// <param name="source">trend limits instance to copy</param>
    public void Copy(SPCTrendLimit source)
    {
      // A null source is ignored and leaves this instance unchanged.
      if (source != null)
      {
        // Copies the ChartObj state before the trend-specific fields.
        base.Copy(source);
        this.totalSG = source.totalSG;

        this.trendLowValue = source.trendLowValue;
        this.trendHiValue = source.trendHiValue;
        this.trendSlopeValue = source.trendSlopeValue;
        this.trendYIntValue = source.trendYIntValue;

        this.chartAttributes = source.chartAttributes;

        // Font is a reference type, so after Copy both instances hold the same Font object.
        this.trendFont = source.trendFont;
        this.trendColor = source.trendColor;
        this.limitLabel = source.limitLabel;
      }
    }

    #region Constructors
    public SPCTrendLimit()
    {
      this.InitDefaults();
    }

    /// <summary>
    /// lw, lc and lt set the line width, colour and dash style in chartAttributes, labelc sets the
    /// label colour, lf sets the label font, and ex sets totalSG.
    /// </summary>
    public SPCTrendLimit(double lv, double hv, double s, double y, double lw,                          
                                Color lc, DashStyle lt, Font lf, Color labelc, int ex, string label)
    {
      this.totalSG = ex;
      this.trendLowValue = lv;
      this.trendHiValue = hv;
      this.trendSlopeValue = s;
      this.trendYIntValue = y;
      this.chartAttributes.LineWidth = lw;
      this.chartAttributes.PrimaryColor = lc;
      this.chartAttributes.LineStyle = lt;
      this.trendFont = lf;
      this.trendColor = labelc;
      this.limitLabel = label;
      this.InitDefaults();
    }
    #endregion

    #region Public Properties

    public int TotalSG
    {
      get { return totalSG; }
      set { totalSG = value; }
    }
    public double TrendLowValue
    {
      get { return trendLowValue; }
      set { this.trendLowValue = value; }
    }
    public double TrendHiValue
    {
      get { return trendHiValue; }
      set { this.trendHiValue = value; }
    }

    public double TrendSlopeValue
    {
      get { return trendSlopeValue; }
      set { this.trendSlopeValue = value; }
    }
    public double TrendYIntValue
    {
      get { return trendYIntValue; }
      set { this.trendYIntValue = value; }
    }

    /// <summary>
    /// LineColor, LineWidth and LineStyle read and write chartAttributes directly rather than
    /// keeping separate fields.
    /// </summary>
    public Color LineColor
    {
      get { return chartAttributes.PrimaryColor; }
      set { this.chartAttributes.PrimaryColor = value; }
    }

    public double LineWidth
    {
      get { return chartAttributes.LineWidth; }
      set { this.chartAttributes.LineWidth = value; }
    }

    public DashStyle LineStyle
    {
      get { return chartAttributes.LineStyle; }
      set { this.chartAttributes.LineStyle = value; }
    }

    /// <summary>
    /// labelFont and labelColor expose trendFont and trendColor under different names.
    /// </summary>
    public Font labelFont
    {
      get { return this.trendFont; }
      set { this.trendFont = value; }
    }

    public Color labelColor
    {
      get { return this.trendColor; }
      set { this.trendColor = value; }
    }

    /// <summary>
    /// Starts as an empty string unless the full constructor or Copy sets it.
    /// </summary>
    public string LimitLabel
    {
      get { return this.limitLabel; }
      set { this.limitLabel = value; }
    }
    #endregion
  }
}
