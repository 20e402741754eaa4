/*
 * Three chart kinds: line, bar and Pareto, numbered 0 to 2.
 */
namespace JalleRio.Scripting.Display
{
    public enum ChartDescriptType
    {
        Line,
        Bar,
        Pareto
    }
}
