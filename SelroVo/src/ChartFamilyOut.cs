using JalleRio;

namespace SelroVo
{
    /// <summary>
    /// The out-parameter forms of ChartFamily.IsStatDbl/IsStatInt that the chart builders call:
    /// the value is 0 unless the statistic is found and converts.
    /// </summary>
    internal static class ChartFamilyOut
    {
        internal static bool IsStatDbl(this ChartFamily family, int index, VStatItem stat, out double value)
        {
            value = 0.0;
            return family.IsStatDbl(index, stat, ref value);
        }

        internal static bool IsStatInt(this ChartFamily family, int index, VStatItem stat, out int value)
        {
            value = 0;
            return family.IsStatInt(index, stat, ref value);
        }
    }
}
