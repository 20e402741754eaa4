/*
 * Gauge drawing model with an optional value, a target and colored bands. A new gauge has no bands
 * and a range of 0 to 3 until Min and Max are set.
 */
using System.Collections.Generic;

namespace JalleRio.Charting.Models {
  public class Gauge {
    public List<GaugeBand> Bands;
    public string InnerTitle;
    public double? Min;
    public double? Max;
    public double? TargetValue;
    public string Title;
    public double? Value;

    public Gauge() {
      Bands = new List<GaugeBand>();
      Min = 0d;
      Max = 3d;
    }

    public class GaugeBand {
      public double? Start;
      public double? End;
      public System.Drawing.Color Color;
    }
  }
}
