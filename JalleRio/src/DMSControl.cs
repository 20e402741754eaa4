/*
 * Names three chart kinds, numbered 0 to 2 by declaration order.
 */
namespace JalleRio
{
    public enum DMSControl
    {
        PChart,
        DPUChart,
        YieldChart,
     }
}
