/*
 * Three progress states of a sub-inspection; NotStarted is the default zero.
 */
namespace JalleRio.Retrieval
{
    public enum SubInspectStatus
    {
        NotStarted,
        Finished,
        FinishedwithDefects
    }
}
