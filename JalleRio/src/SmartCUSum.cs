namespace JalleRio
{
    /// <summary>
    /// Value of the smartlimits chart option that the CUSUM chart compares as int: 2 turns the limit line
    /// labels off (the chart library treats SmartLimits == 2 the same way).
    /// </summary>
    public enum SmartCUSum
    {
        Turnoff = 2
    }
}
