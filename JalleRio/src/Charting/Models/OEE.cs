/*
 * OEE chart models. Each list field is readonly, so callers add to it rather than replace it.
 * OEECombined adds availability, performance and quality series.
 */
using System.Collections.Generic;

namespace JalleRio.Charting.Models {
  public class OEE : ChartBase {
    public double? AcceptLine;
    public double? GoalLine;
    public string ValueLabel;
    public readonly List<OEEValue> Values = new List<OEEValue>();
  }

  public class OEECombined : OEE {
    public readonly List<double> AvailValues = new List<double>();
    public readonly List<double> PerfValues = new List<double>();
    public readonly List<double> QualValues = new List<double>();
  }

  public class OEEValue {
    public string Label;
    public double Value;
  }
}
