namespace JalleRio
{
    /// <summary>
    /// Time part of a date/time format (DRANERELStrings.DateTimeFormat). DatesDlg casts the showtime setting
    /// (1 minutes, 2 seconds, 3 hundredths, 4 milliseconds) to this type. SECONDS is another name for the
    /// seconds format; a switch over TimeFormat must not list both.
    /// </summary>
    public enum TimeFormat
    {
        Minute = 1,
        SECONDS = TIME_SHORT_SEC,
        TIME_SHORT_SEC = 2,
        TIME_LONG = 3,
        TIME_LONG_MS = 4
    }
}
