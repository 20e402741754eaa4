/*
 * Names five marker shapes; lowercase members give lowercase text from ToString.
 */
namespace JalleRio.Charting.Models
{
    public enum MarkerSymbol
    {
        circle, square, diamond, triangle, triangledown
    }
}
