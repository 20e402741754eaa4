/*
 * Subclasses return a z value for any given (x, y) pair.
 */
namespace SelroVo
{
	public abstract class SurfaceFunction
	{
		public abstract double CalcZValue(double x, double y);
	}
}
