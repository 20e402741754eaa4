namespace JalleRio
{
    /// <summary>
    /// Login state of an HSIUser. NotLoggedIn is 0, so an unset state never reads as OK.
    /// </summary>
    public enum LoginStatus
    {
        NotLoggedIn,
        OK,
        NeedsUI,
        Error
    }
}
