/*
 * Scatter model for paired X/Y values with a regression line and per-axis control limits; points
 * are grouped by name in DataSet.Groups.
 */
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Charting.Models {
  public class PairedSample : ChartBase {
    public DataSet Data;
    public double RegressionYIntercept;
    public double RegressionSlope;
    public double R;
    public ControlLimits YAxisControlLimits;
    public ControlLimits XAxisControlLimits;
    public SPCStandard YAxisStd;
    public SPCStandard XAxisStd;

    public class ControlLimits {
      public double? Upper;
      public double? Mean;
      public double? Lower;
    }

    public class DataSet {
      public const string NoTrace = "[NOTRACE]";

      /// <summary>
      /// Each read flattens every group in dictionary order, so the X and Y sequences line up only
      /// while Groups is unchanged. For example, groups of 3 and 2 points give TotalPoints 5.
      /// </summary>
      public int TotalPoints {
        get { return Groups.SelectMany(x => x.Value).Count(); }
      }

      public IEnumerable<double> XAxisValues {
        get { return Groups.SelectMany(x => x.Value).Select(x => x.X); }
      }

      public IEnumerable<double> YAxisValues {
        get { return Groups.SelectMany(x => x.Value).Select(x => x.Y); }
      }

      public readonly Dictionary<string, Point[]> Groups = new Dictionary<string, Point[]>();
    }
  }
}
