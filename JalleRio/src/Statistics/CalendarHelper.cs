/*
 * Maps day offsets and timestamps onto calendar periods for statistics: Gregorian quarters and
 * months, fiscal 4-4-5 or 5-4-4 days, weeks, months and quarters, plus time slices and shift
 * names. Every answer comes from the one CalendarConfig kept at construction, which supplies the
 * mode, fiscal start date, first-week length, period offset and shift table. GetQuarter, GetMonth,
 * GetWeek and GetTimeSlice first pass the time through StartOfDayOffset, and GetShift does so only
 * on request. WeekInFiscalYear and MonthInFiscalYear build on DayInFiscalYear, which folds any
 * offset from the fiscal start into a day of a 364-day year.
 */
using System;
using System.Linq;

namespace JalleRio.Statistics
{
    public class CalendarHelper
    {

        /// <summary>
        /// Source of the mode, FiscalStartDate, DaysInFirstWeek, PeriodOffset, Shifts,
        /// ShiftDuration and DefaultLowSubtract read below; assigned only in the constructor.
        /// </summary>
        private readonly CalendarConfig calendar;

        /// <summary>
        /// Fixed fiscal layout for both fiscal modes: a quarter is two 28-day months and one 35-day
        /// month (28 + 28 + 35 = 91), and a year is four quarters (364 days); only the month order
        /// differs.
        /// </summary>
        private const int DaysInFourWeekMonth = 28;
        private const int DaysInFiveWeekMonth = 35;
        private const int DaysInFiscalQuarter = 91;
        private const int DaysInFiscalYear = 364;

        /// <summary>
        /// Result pairs for GetQuarter, GetMonth and GetWeek; in fiscal modes Year counts from
        /// FirstFiscalYear, while GetWeek and Gregorian mode use the calendar year.
        /// </summary>
        public struct YearQuarter
        {
            public int Year;
            public int Quarter;
        }

        public struct YearMonth
        {
            public int Year;
            public int Month;
        }

        public struct YearWeek
        {
            public int Year;
            public int Week;
        }

        /// <summary>
        /// First year of the fiscal calendar
        /// </summary>
        public int FirstFiscalYear { get { return calendar.FiscalStartDate.Year + 1; } }

        /// <summary>
        /// Construct a calendar helper by loading defaults from the in-memory colon file cache
        /// </summary>
        /// <param name="cfg"></param>
        public CalendarHelper(DRANERELCfg cfg) : this(CalendarConfig.LoadDefaults(cfg)) { }

        /// <summary>
        /// Construct a calendar helper from an existing configuration
        /// </summary>
        /// <param name="calendar"></param>
        public CalendarHelper(CalendarConfig calendar)
        {
            this.calendar = calendar;
        }

        /// <summary>
        /// Week number in the fiscal year (1-52)
        /// </summary>
        /// <param name="daysSinceStart"></param>
        /// <returns></returns>
        public int WeekInFiscalYear(int daysSinceStart)
        {
            // The test below holds only for a non-negative offset that DayInFiscalYear did not
            // wrap, i.e. a day in the first fiscal year, whose opening week has DaysInFirstWeek
            // days instead of 7.
            int day = DayInFiscalYear(daysSinceStart);
            int result = 0;

            // for the first day of the fiscal year
            if (day == daysSinceStart + 1)
            {
                // and week one is not a full week long, adjust counters
                if (day >= calendar.DaysInFirstWeek)
                {
                    // Week 1 takes the first DaysInFirstWeek days and the rest count in 7-day
                    // weeks from week 2. With DaysInFirstWeek 4: offset 3 gives day 4, leaves 0
                    // and stays week 1; offset 4 gives day 5, leaves 1, so 1 + 1 = week 2.
                    day = day - calendar.DaysInFirstWeek;
                    result = 1;
                }

                // if not the last day of a week, increment week counters
                if (day > 0)
                    result = result + ((day - 1) / 7 + 1);
            }
            else
            {
                // Later years start on a full week: days 1 to 7 are week 1, day 8 week 2, day 364
                // week 52.
                result = ((day - 1) / 7 + 1);
            }
            return result;
        }

        /// <summary>
        /// Month number of the fiscal year (1-12)
        /// </summary>
        /// <param name="daysSinceStart"></param>
        /// <returns></returns>
        public int MonthInFiscalYear(int daysSinceStart)
        {
            // As in WeekInFiscalYear, day equal to offset + 1 marks the first fiscal year; there
            // the first month absorbs the opening week and later days are rebased to count from
            // month 2, flagged by condensed.
            int day = DayInFiscalYear(daysSinceStart);
            int result = 0;
            bool condensed = false;

            // for the first day of the fiscal year
            if (day == daysSinceStart + 1)
            {
                // and a condensed fiscal year, increment counters
                if (calendar.Mode == CalendarMode.Fiscal544)
                {
                    // In 5-4-4 mode the first month is 28 + DaysInFirstWeek days. With
                    // DaysInFirstWeek 4, day 32 becomes 0 and stays month 1; day 33 becomes 1 and
                    // lands in month 2.
                    if (day > 27 + calendar.DaysInFirstWeek)
                    {
                        day = day - (DaysInFourWeekMonth + calendar.DaysInFirstWeek);
                        result = 1;
                        condensed = true;
                    }
                }
                else
                {
                    // Other modes give the first month 21 + DaysInFirstWeek days; with 7 that is
                    // 28, so day 29 becomes 1, month 2.
                    if (day > 20 + calendar.DaysInFirstWeek)
                    {
                        day = day - (21 + calendar.DaysInFirstWeek);
                        result = 1;
                        condensed = true;
                    }
                }
            }

            // if not the last day of a month, adjust counters
            if (day > 0)
            {
                // Each whole 91-day quarter adds three months and the remainder picks the month; a
                // quarter step reaching 12, as day 364 does, is final. Example in 4-4-5 mode after
                // the first year: day 100 adds 3 and leaves 9, within 28, so month 4.
                result = result + ((day / DaysInFiscalQuarter) * 3);
                if (result < 12)
                {
                    day = day % DaysInFiscalQuarter;
                    // if day is the last day, adjust so it is not zero
                    if (day == 0)
                        day = DaysInFiscalQuarter;

                    // After a rebased first month the rest of the quarter runs 28, 35 and 28 days
                    // (bounds 28, 63, 91).
                    if ((condensed) && (calendar.Mode != CalendarMode.Fiscal544))
                    {
                        if (day >= 1 && day <= DaysInFourWeekMonth)
                            result++;
                        if (day >= DaysInFourWeekMonth + 1 && day <= DaysInFiscalQuarter - DaysInFourWeekMonth)
                            result = result + 2;
                        if (day >= DaysInFiscalQuarter - DaysInFourWeekMonth + 1 && day <= DaysInFiscalQuarter)
                            result = result + 3;
                    }

                    else if ((condensed == false) && (calendar.Mode == CalendarMode.Fiscal544))
                    {
                        // Unrebased 5-4-4 days use bounds 35, 63 and 91.
                        if (day >= 1 && day <= DaysInFiveWeekMonth)
                            result++;
                        if (day >= DaysInFiveWeekMonth + 1 && day <= DaysInFiveWeekMonth + DaysInFourWeekMonth)
                            result = result + 2;
                        if (day >= DaysInFiveWeekMonth + DaysInFourWeekMonth + 1 && day <= DaysInFiscalQuarter)
                            result = result + 3;
                    }

                    else
                    {
                        // All remaining cases, including rebased 5-4-4 days, use bounds 28, 56 and
                        // 91.
                        if (day >= 1 && day <= DaysInFourWeekMonth)
                            result++;
                        if (day >= DaysInFourWeekMonth + 1 && day <= (DaysInFourWeekMonth * 2))
                            result = result + 2;
                        if (day >= (DaysInFourWeekMonth * 2) + 1 && day <= DaysInFiscalQuarter)
                            result = result + 3;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Day number in the fiscal year (1-364)
        /// </summary>
        /// <param name="daysSinceStart"></param>
        /// <returns></returns>
        public int DayInFiscalYear(int daysSinceStart)
        {
            // The first fiscal year holds 357 + DaysInFirstWeek days, after which counting
            // restarts at day 1 and further overflow folds modulo 364; negative offsets count back
            // from day 364.
            int day = daysSinceStart;

            if (day >= 0)
            {
                // With DaysInFirstWeek 4: offset 360 is day 361, offset 361 becomes 362 - 361 =
                // day 1, and offset 725 becomes 365, folded to day 1.
                day = day + 1;

                // if date marks the end of the fiscal year, adjust calculator
                if (day > 357 + calendar.DaysInFirstWeek)
                    day = day - (357 + calendar.DaysInFirstWeek);
            }

            else
            {
                // Offset -1 gives 1, reflected below to day 364; offset -364 reflects to day 1.
                day = -day;
            }

            // if date is outside valid range, adjust
            if (day > DaysInFiscalYear)
                day = day % DaysInFiscalYear;

            // if date is the last day index, assign
            if (day == 0)
                day = DaysInFiscalYear;

            // if date is before start (using negative value), adjust
            if (daysSinceStart < 0)
                day = DaysInFiscalYear + 1 - day;

            return day;
        }

        /// <summary>
        /// Month number of the fiscal calendar
        /// </summary>
        /// <param name="days"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public int GetFiscalMonth(int days, int delta)
        {
            // Returns the first month whose cumulative end, moved by delta, is not before days;
            // 5-4-4 ends are 35, 63, 91, 126, 154, 182, 217, 245, 273, 308, 336 and 364. Past 364
            // + delta, or in any mode but the two fiscal ones, the result is 0.
            if (calendar.Mode == CalendarMode.Fiscal544)
            {
                if (days <= DaysInFiveWeekMonth + delta)
                    return 1;
                else if (days <= DaysInFiveWeekMonth + DaysInFourWeekMonth + delta)
                    return 2;
                else if (days <= DaysInFiscalQuarter + delta)
                    return 3;
                else if (days <= DaysInFiveWeekMonth + DaysInFiscalQuarter + delta)
                    return 4;
                else if (days <= DaysInFiveWeekMonth + DaysInFourWeekMonth + DaysInFiscalQuarter + delta)
                    return 5;
                else if (days <= (2 * DaysInFiscalQuarter) + delta)
                    return 6;
                else if (days <= DaysInFiveWeekMonth + (2 * DaysInFiscalQuarter) + delta)
                    return 7;
                else if (days <= DaysInFiveWeekMonth + DaysInFourWeekMonth + (2 * DaysInFiscalQuarter) + delta)
                    return 8;
                else if (days <= (3 * DaysInFiscalQuarter) + delta)
                    return 9;
                else if (days <= DaysInFiveWeekMonth + (3 * DaysInFiscalQuarter) + delta)
                    return 10;
                else if (days <= DaysInFiveWeekMonth + DaysInFourWeekMonth + (3 * DaysInFiscalQuarter) + delta)
                    return 11;
                else if (days <= DaysInFiscalYear + delta)
                    return 12;
                else
                    return 0;
            }
            else if (calendar.Mode == CalendarMode.Fiscal445)
            {
                // 4-4-5 ends are 28, 56, 91, 119, 147, 182, 210, 238, 273, 301, 329 and 364. With
                // delta -3, days 53 is past 25 but within 53, so month 2.
                if (days <= DaysInFourWeekMonth + delta)
                    return 1;
                else if (days <= 2 * DaysInFourWeekMonth + delta)
                    return 2;
                else if (days <= DaysInFiscalQuarter + delta)
                    return 3;
                else if (days <= DaysInFourWeekMonth + DaysInFiscalQuarter + delta)
                    return 4;
                else if (days <= 2 * DaysInFourWeekMonth + DaysInFiscalQuarter + delta)
                    return 5;
                else if (days <= DaysInFiveWeekMonth + 2 * DaysInFourWeekMonth + DaysInFiscalQuarter + delta)
                    return 6;
                else if (days <= DaysInFourWeekMonth + 2 * DaysInFiscalQuarter + delta)
                    return 7;
                else if (days <= 2 * DaysInFourWeekMonth + 2 * DaysInFiscalQuarter + delta)
                    return 8;
                else if (days <= 3 * DaysInFiscalQuarter + delta)
                    return 9;
                else if (days <= DaysInFourWeekMonth + 3 * DaysInFiscalQuarter + delta)
                    return 10;
                else if (days <= 2 * DaysInFourWeekMonth + 3 * DaysInFiscalQuarter + delta)
                    return 11;
                else if (days <= DaysInFiscalYear + delta)
                    return 12;
                else
                    return 0;
            }
            else
                return 0;
        }

        /// <summary>
        /// Quarter number of the fiscal year (1-4)
        /// </summary>
        /// <param name="days"></param>
        /// <returns></returns>
        public int GetFiscalQuarter(int days)
        {
            // delta is how far the first week falls short of 7 days and moves every boundary; with
            // DaysInFirstWeek 4 it is -3, so days up to 88 are quarter 1, up to 179 quarter 2, up
            // to 270 quarter 3, and anything larger quarter 4 with no upper bound.
            int delta = calendar.DaysInFirstWeek - 7;

            if (days <= DaysInFiscalQuarter + delta)
                return 1;
            else if (days <= 2 * DaysInFiscalQuarter + delta)
                return 2;
            else if (days <= 3 * DaysInFiscalQuarter + delta)
                return 3;
            else
                return 4;
        }

        public DateTime SubtractedDate(DateTime start)
        {
            // DefaultLowSubtract is read as ten zero-padded digits in pairs of years, months,
            // days, hours and minutes, and each non-zero pair is subtracted, smallest unit first.
            // Example: 0001020300 subtracts 3 hours, 2 days and 1 month.
            string low = calendar.DefaultLowSubtract.ToString("0000000000");

            if (low.Substring(8, 2) != "00")
                start = start.AddMinutes(-Convert.ToDouble(low.Substring(8, 2)));

            if (low.Substring(6, 2) != "00")
                start = start.AddHours(-Convert.ToDouble(low.Substring(6, 2)));

            if (low.Substring(4, 2) != "00")
                start = start.AddDays(-Convert.ToDouble(low.Substring(4, 2)));

            // AddMonths and AddYears clamp to the target month's length, so 31 March minus one
            // month gives the last day of February.
            if (low.Substring(2, 2) != "00")
                start = start.AddMonths(-Convert.ToInt32(low.Substring(2, 2)));

            if (low.Substring(0, 2) != "00")
                start = start.AddYears(-Convert.ToInt32(low.Substring(0, 2)));

            return start;
        }

        public YearQuarter GetQuarter(DateTime dt)
        {
            // Both fiscal modes share one rule because every fiscal quarter is 91 days; other
            // modes throw.
            switch (calendar.Mode)
            {
                case CalendarMode.Gregorian:
                    return GetQuarterGregorian(dt);

                case CalendarMode.Fiscal445:
                case CalendarMode.Fiscal544:
                    return GetQuarterFiscal(dt);

                default:
                    throw new NotImplementedException();
            }
        }

        private YearQuarter GetQuarterGregorian(DateTime dt)
        {
            // adjust for offset
            dt = StartOfDayOffset(dt);

            int quarter;

            switch (dt.Month)
            {
                case 1:
                case 2:
                case 3:
                    quarter = 1;
                    break;

                case 4:
                case 5:
                case 6:
                    quarter = 2;
                    break;

                case 7:
                case 8:
                case 9:
                    quarter = 3;
                    break;

                case 10:
                case 11:
                case 12:
                    quarter = 4;
                    break;

                default:
                    throw new NotImplementedException();
            }

            return new YearQuarter { Year = dt.Year, Quarter = quarter };
        }

        private YearQuarter GetQuarterFiscal(DateTime dt)
        {
            // adjust for offset
            dt = StartOfDayOffset(dt);

            // Splits whole days since FiscalStartDate into fixed 364-day years and 91-day
            // quarters, without the DaysInFirstWeek adjustment. Example: 400 days gives year index
            // 1 and 400 % 364 = 36, so quarter 1 of FirstFiscalYear + 1.
            TimeSpan longago = dt - calendar.FiscalStartDate;

            int fiscalyr = longago.Days / DaysInFiscalYear;
            int fiscalqtr = longago.Days % DaysInFiscalYear / DaysInFiscalQuarter;

            return new YearQuarter { Year = FirstFiscalYear + fiscalyr, Quarter = fiscalqtr + 1 };
        }

        public YearMonth GetMonth(DateTime dt)
        {
            // adjust for offset
            dt = StartOfDayOffset(dt);

            int[] fiscalMonthLen; // how many days in each pattern

            // Month lengths repeat every three months: 28, 28, 35 for 4-4-5 and 35, 28, 28 for
            // 5-4-4; Gregorian mode returns the calendar month directly.
            switch (calendar.Mode)
            {
                case CalendarMode.Fiscal445:
                    fiscalMonthLen = new int[] { DaysInFourWeekMonth, DaysInFourWeekMonth, DaysInFiveWeekMonth };
                    break;

                case CalendarMode.Fiscal544:
                    fiscalMonthLen = new int[] { DaysInFiveWeekMonth, DaysInFourWeekMonth, DaysInFourWeekMonth };
                    break;

                case CalendarMode.Gregorian:
                    return new YearMonth { Year = dt.Year, Month = dt.Month };

                default:
                    throw new NotImplementedException();
            }


            // add fiscal month lengths until we pass the date
            int idx = 0;
            // Steps month ends forward from FiscalStartDate until one lies after dt, so idx counts
            // completed fiscal months and the loop runs once per month; times before the start
            // report month 1. Example in 4-4-5 mode, 60 days in: ends 28 and 56 pass, 91 does not,
            // so month 3.
            DateTime monthEnd = calendar.FiscalStartDate + TimeSpan.FromDays(fiscalMonthLen[0]);
            while (dt >= monthEnd)
            {
                idx++;
                monthEnd = monthEnd + TimeSpan.FromDays(fiscalMonthLen[idx % 3]);
            }

            return new YearMonth { Year = FirstFiscalYear + idx / 12, Month = (idx % 12) + 1 };
        }

        public YearWeek GetWeek(DateTime dt)
        {
            // adjust for offset
            dt = StartOfDayOffset(dt);

            System.Globalization.CalendarWeekRule wkrule;
            // Only 1 and 4 get their own rules; any other value, 7 included, means week 1 is the
            // first full week.
            switch(calendar.DaysInFirstWeek)
            {
                case 1:
                    wkrule = System.Globalization.CalendarWeekRule.FirstDay;
                    break;
                case 4:
                    wkrule = System.Globalization.CalendarWeekRule.FirstFourDayWeek;
                    break;
                default:
                    wkrule = System.Globalization.CalendarWeekRule.FirstFullWeek;
                    break;
            }
            // Uses the invariant Gregorian calendar with Sunday-started weeks even in fiscal
            // modes; under FirstFourDayWeek or FirstFullWeek, early January days before week 1 get
            // the previous year's last week number while Year stays dt.Year.
            int week = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(dt, wkrule, DayOfWeek.Sunday);

            return new YearWeek { Year = dt.Year, Week = week };
        }

        /// <summary>
        /// Returns the starting time of the current time slice
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="slicesizeminutes"></param>
        /// <returns></returns>
        public DateTime GetTimeSlice(DateTime dt, int slicesizeminutes)
        {
            // adjust for start of day offset
            dt = StartOfDayOffset(dt);

            // Truncates to the hour, then rounds minutes down to a multiple of slicesizeminutes,
            // dropping seconds. With 15, 10:47:30 gives 47 / 15 = 3, so 10:45. Slices restart each
            // hour, so 25-minute slices begin at :00, :25 and :50; a size of 0 throws
            // DivideByZeroException.
            DateTime start = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
            TimeSpan minsago = dt - start;
            int half = minsago.Minutes / slicesizeminutes;
            return start.AddMinutes(slicesizeminutes * half);
        }

        /// <summary>
        /// Gets the shift
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="adjustforoffset"></param>
        /// <returns></returns>
        public string GetShift(DateTime dt, bool adjustforoffset = false)
        {
            if (adjustforoffset)
                dt = StartOfDayOffset(dt);

            if (calendar.Shifts.Length != 0)
            {
                // Index is whole hours since midnight divided by ShiftDuration; with 8, 14:30
                // gives 14 / 8 = 1, so Shifts[1]. With no shifts the name is "0".
                TimeSpan elapsed = dt - dt.Date;

                return calendar.Shifts[elapsed.Hours / calendar.ShiftDuration];
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Adjusts a timestamp by the offset so it falls into the correct period
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DateTime StartOfDayOffset(DateTime dt)
        {
            // The offset is added, so with +2 hours a record at 23:00 counts as 01:00 the next
            // day.
            return dt + calendar.PeriodOffset;
        }
    }
}
