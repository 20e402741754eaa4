/*
 * Trend chart models: each TrendGroup carries regression lines for the X-bar and both control
 * limits. TimeAxisGroup keeps nullable timestamps.
 */
using System;
using System.Collections.Generic;

namespace JalleRio.Charting.Models {
  public class TimeAxis : ControlModel {
    public string DateTimeFormat;
  }

  public class TimeAxisGroup : ControlGroup {
    public readonly List<DateTime?> DateTimes = new List<DateTime?>();
  }

  public class Trend : ControlBase {
    public int ControlLimitNumDecimals;
    public readonly List<TrendGroup> Groups = new List<TrendGroup>();
  }

  public class TrendGroup : ControlGroup {
    public RegressionLine XBarRegression;
    public RegressionLine UCLRegression;
    public RegressionLine LCLRegression;
  }

  /// <summary>
  /// A line given by its intercept and slope; for example, intercept 2 and slope 0.5 give 4 at x =
  /// 4.
  /// </summary>
  public class RegressionLine {
    public double YIntercept;
    public double Slope;
  }
}
