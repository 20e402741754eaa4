/*
 * Value-type X/Y pair that is copied on assignment; ToString prints both coordinates.
 */
namespace JalleRio.Charting.Models {
  public struct Point {
    public double X;
    public double Y;

    public override string ToString() {
      return string.Format("Point: ({0}, {1})", X, Y);
    }
  }
}
