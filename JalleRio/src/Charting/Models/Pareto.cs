/*
 * Pareto chart model: labeled values with a sort key, a cumulative line and a drill-down count
 * starting at 0.
 */
namespace JalleRio.Charting.Models {
  public class Pareto : ChartBase {
    public bool Vertical;
    public ParetoValue[] Values;
    public double[] CumulativeLine;
    public int DrillDownCount = 0;

    public class ParetoValue {
      public string Label;
      public double Value;
      public string SortValue;
    }
  }
}
