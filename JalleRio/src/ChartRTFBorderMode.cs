/*
 * Lists three border modes; Off is 0, so an unset value reads as Off.
 */
namespace JalleRio
{
    public enum ChartRTFBorderMode
    {
        Off,
        MostRecent,
        HighestPriority
    }
}
