namespace JalleRio
{
    /// <summary>
    /// Calendar unit for DRANERELPeriod.PeriodNumber. Compared by name only; the order follows the
    /// period numbers of PeriodNumber(startDate, checkDate, period): week, month (2), quarter (3), year (4).
    /// </summary>
    public enum PeriodSpecific
    {
        Week,
        Month,
        Quarter,
        Year
    }
}
