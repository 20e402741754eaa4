namespace JalleRio
{
    /// <summary>
    /// Kind of concurrent-user seat a program asks for at start-up (Main.StartUpErr). None takes no seat.
    /// </summary>
    public enum UCType
    {
        None,
        Console
    }
}
