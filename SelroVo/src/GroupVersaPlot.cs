using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelroVo {
  ///**************************** Class GroupVersaPlot ***********************
  ///
  /// A GroupVersaPlot chart represents a chart of vertical bars with rectangular bases that 
  /// overlap each other. The plot is constructed from a GroupDataset. A GroupVersaPlot 
  /// has the same properties as a GroupBarPlot but can plot the following
  /// types of charts:
  /// 
  /// - BarPlots
  /// - Stacked Bar Plots
  /// - Line Plots
  /// - Stacked Line Plots
  /// - Floating bar charts
  /// - Floating Stacked Bar charts
  /// - Candlestick Charts
  /// - HLOC Charts
  /// 
  /// Version 5.5.6
  /// - Fixed bug in persitence
  /// 
  /// Version 5.2.6
  ///
  /// Version 4.5.2
  /// 
  ///****************************************************************************

  public class GroupVersaPlot : GroupBarPlot
  {
    // Plot type values
    private const int BarPlotType = 21;
    /// <summary>
    /// These are the only values DrawMultiPlot handles. Any other plotType, such as 25, draws
    /// nothing and raises no error.
    /// </summary>
    private const int StackedBarPlotType = 22;
    private const int StackedLinePlotType = 23;
    private const int MultiLinePlotType = 24;
    private const int FloatingBarPlotType = 26;
    private const int OHLCPlotType = 27;
    private const int CandlestickPlotType = 28;
    private const int FloatingStackedBarPlotType = 35;

    /// <summary>
    /// A plot with no type given draws as a plain group bar plot.
    /// </summary>
    internal int plotType = BarPlotType;   // Plot type, lineplot, stacked line, bar plot, stacked bar

    void InitDefaults()                        // Initialize default attributes
    {
      ChartObjType = GroupChartType.GroupVersaPlot;
      ChartObjClipping = Clip.CoordSystemClipping;
      MoveableType = GroupPosition.SetInGroup;
    }

    /// <summary>
    /// A null source leaves this plot unchanged. The base state is copied first and plotType after
    /// it.
    /// </summary>
    public void Copy(GroupVersaPlot source)
    {
      if (source != null)
      {
        base.Copy(source);
        plotType = source.plotType;
      }
    }

    public override Object Clone()
    {
      // The default constructor runs InitDefaults first, and Copy then overwrites the copied
      // state.
      GroupVersaPlot newplot = new GroupVersaPlot();

      newplot.Copy(this);

      return newplot;
    }

    /// <summary>
    /// Constructors
    /// </summary>
    public GroupVersaPlot()
    {
      InitDefaults();
    }

    public GroupVersaPlot(PhysicalCoordinates transform)
    {
      InitDefaults();
      SetChartObjScale(transform);
    }

    public GroupVersaPlot(PhysicalCoordinates transform, GroupDataset dataset,
                           double rbarwidth, double rbarbase, ChartAttribute[] attribs,
                           int nbarjust)
    {
      InitDefaults();
      SetChartObjScale(transform);
      InitGroupBarPlot(dataset, rbarwidth, rbarbase, attribs, nbarjust);
      plotType = BarPlotType;
    }

    public GroupVersaPlot(PhysicalCoordinates transform, GroupDataset dataset,
                           double rbarwidth, double rbarbase, ChartAttribute[] attribs,
                           int nbarjust, int plottype)
    {
      InitDefaults();
      SetChartObjScale(transform);
      InitGroupBarPlot(dataset, rbarwidth, rbarbase, attribs, nbarjust);
      // plottype is stored unchecked. An unsupported value makes Draw produce no output.
      plotType = plottype;
    }

    /// <summary>
    /// Shortcut for OHLC plots. The single attribute and the flag width replace the attribute
    /// array, bar base and justification that the other constructors pass.
    /// </summary>
    public GroupVersaPlot(PhysicalCoordinates transform, GroupDataset dataset,
                           double rflagwidth, ChartAttribute attrib)
    {
      InitDefaults();
      SetChartObjScale(transform);
      chartObjAttributes.Copy(attrib);                // Bar plot attributes

      SetDataset(dataset);
      barWidth = rflagwidth;

      plotType = OHLCPlotType;
    }

    // Does the actual drawing of VersaPlot of different types

    private void DrawMultiPlot(Graphics g2)
    {
      // Each type other than a plain bar plot builds a new helper plot on every call. It copies
      // this plot's state into the helper and draws the helper.
      switch (plotType)
      {
        case BarPlotType:
          // base.Draw goes to GroupBarPlot. Calling Draw here would re-enter this override and
          // recurse without end.
          base.Draw(g2);
          break;

        case StackedBarPlotType:
          StackedBarPlot groupstackedbarplot = new StackedBarPlot();
          groupstackedbarplot.Copy(this);                                     // Copy the group bar plot attributes
          groupstackedbarplot.Draw(g2);
          break;

        case CandlestickPlotType:
          CandlestickPlot candlestickplot = new CandlestickPlot();
          candlestickplot.Copy(this);                                     // Copy the group bar plot attributes
          candlestickplot.Draw(g2);
          break;

        case OHLCPlotType:
          OHLCPlot openhighlowclosechart = new OHLCPlot();
          openhighlowclosechart.Copy(this);                                     // Copy the group bar plot attributes
          openhighlowclosechart.Draw(g2);
          break;

        case MultiLinePlotType:
          MultiLinePlot linechart = new MultiLinePlot();
          linechart.Copy(this);                                     // Copy the group bar plot attributes
          linechart.Draw(g2);
          break;

        case StackedLinePlotType:
          StackedLinePlot stackedlinechart = new StackedLinePlot();
          stackedlinechart.Copy(this);                                     // Copy the group bar plot attributes
          stackedlinechart.Draw(g2);
          break;

        case FloatingBarPlotType:
          FloatingBarPlot floatingvbartchart = new FloatingBarPlot();
          floatingvbartchart.Copy(this);                                     // Copy the group bar plot attributes
          floatingvbartchart.Draw(g2);
          break;

        case FloatingStackedBarPlotType:
          FloatingStackedBarPlot floatingstackedobj = new FloatingStackedBarPlot();
          floatingstackedobj.Copy(this);                                     // Copy the group bar plot attributes
          floatingstackedobj.Draw(g2);
          break;
      }
    }

    public override void Draw(Graphics g2)
    {
      // Disabled plots and plots that fail ErrorCheck return before PrePlot and draw nothing.
      if (GetChartObjEnable() != ChartOn)
        return;

      if (ErrorCheck(0) != 0)
        return;

      PrePlot(g2);

      // Cleared after PrePlot, so no path from an earlier draw is still set when the chosen plot
      // type draws.
      ThePath = null;

      DrawMultiPlot(g2);
    }

    // *** Persistence Methods ****

    public int PlotType          
    {
      // The setter stores any int without checking. Values outside the plot type constants stop
      // the plot from drawing.
      get { return plotType; }
      set { plotType = value; }
    }
  } // End of Class GroupVersaPlot
} // End of namespace
