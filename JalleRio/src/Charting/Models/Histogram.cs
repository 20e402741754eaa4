/*
 * Histogram chart models: HistData carries bar geometry and values plus a curve and limits, and
 * HistogramCurveContainer holds several named curves. NoData stands for a chart with nothing to
 * draw.
 */
using System.Collections.Generic;

namespace JalleRio.Charting.Models {
  public class Histogram : ChartBase {
    public HistData Data;
  }

  public class HistData {
    public double BarWidth;
    public double BarStart;
    public double?[] BarValues;
    public double ChartMax;
    public List<CurvePoint> CurveValues;
    public ChartLimits Limits;

    /// <summary>
    /// Limits and CurveValues start non-null; BarValues does not and must be assigned.
    /// </summary>
    public HistData() {
      this.Limits = new ChartLimits();
      CurveValues = new List<CurvePoint>();
    }
  }

  public class CurvePoint {
    public double X;
    public double Y;
  }

  public class HistogramCurveContainer : ChartBase {
    public List<HistogramCurve> Curves;
    public ChartLimit Limits;
    public bool DrawOutsideSpec;
  }

  public class HistogramCurve {
    public string Name;
    public List<CurvePoint> CurveValues;
    public List<CurvePoint> Mean;
    public string StatisticsValue;
  }

  public class NoData : ChartBase {
  }
}
