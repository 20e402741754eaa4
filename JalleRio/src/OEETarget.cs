namespace JalleRio
{
    /// <summary>
    /// OEE goal and acceptance targets held by ChartOptions. The settings keys are the member names
    /// (ChartOptions+setValue.cs parses the whole key, ignoring case).
    /// </summary>
    public enum OEETarget
    {
        OEEAccept,
        OEEGoal,
        OEEAcceptA,
        OEEGoalA,
        OEEAcceptP,
        OEEGoalP,
        OEEAcceptQ,
        OEEGoalQ
    }
}
