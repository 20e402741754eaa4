/*
 * Converts a packed period string into an inclusive start and end DateTime, and builds labels,
 * display text, SQL where-clauses, period numbers and multi-period schedules from those two dates.
 * The most specific constructor fixes "now" and derives today's bounds and a fiscal year start
 * within 364 days of now. It then parses the string, splits the period number into type, sub type
 * and selector, and fills the two dates directly or through setDatesNormal or
 * setDatesFiscalCalendar. A nonzero period offset then shifts both ends, and movePeriod decides
 * whether addPeriod must move the range one whole unit. Every other member reads state fixed at
 * construction; the multiple-period methods parse a colon-separated expression with initMultDates
 * and size it with calculateDates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JalleRio.Statistics;


namespace JalleRio {
#pragma warning disable 1591

  /// <summary>
  /// Calculates the start and end dates of a report period from an encoded period string.
  /// 
  /// The period number is split into a type (bits 12 and up), a sub type (bits 6 to 11) and a selector (bits 0 to 5):
  /// {
  ///   0 = default low date to today
  ///   1 = current, previous, ending today, ending now and specific periods
  ///   2 = all dates
  ///   3 = user selected dates
  /// }
  /// 
  /// Specific periods keep the period number in the bits of spec above bit 23 and the year in the remaining bits.
  /// </summary>
  /// 
  public class DRANERELPeriod {

    private const int FirstDayofWeek = 1; // 0=Sunday, 1=Monday

    // quarter transition months
    private const int startofQ1 = 1;
    /// <summary>
    /// The end months also serve as bare month numbers elsewhere: endofQ4 stands for December or
    /// month 12 and startofQ4 for month 10, both in calendar and fiscal month checks.
    /// </summary>
    private const int endofQ1 = 3;
    private const int startofQ2 = 4;
    private const int endofQ2 = 6;
    private const int startofQ3 = 7;
    private const int endofQ3 = 9;
    private const int startofQ4 = 10;
    private const int endofQ4 = 12;

    /// <summary>
    /// Supplies every setting read after construction: mode, fiscal start, days in the first week,
    /// period offset, first day of the week, default low date, time resolution and the last-N-hours
    /// count.
    /// </summary>
    private readonly CalendarConfig calendar;
    /// <summary>
    /// Built from the same calendar configuration, and used for fiscal month, week and day
    /// numbering and for the subtracted low date of the default period.
    /// </summary>
    private readonly CalendarHelper helper;

    /// <summary>
    /// The single instant every computation uses instead of the clock, so all results of one
    /// instance agree; a new instance is needed to describe a later moment.
    /// </summary>
    private readonly DateTime dtNow;
    /// <summary>
    /// Whole-day bounds of dtNow's date: midnight and 23:59:59.999. Both ends of a range are
    /// inclusive, so day ranges end at the last millisecond rather than the next midnight.
    /// </summary>
    private readonly DateTime todayStart;
    private readonly DateTime todayEnd;

    /// <summary>
    /// The configured fiscal start as given, used by numbering, includesFirstWeek and fiscal month
    /// stepping, which count days from it and not from the adjusted start.
    /// </summary>
    private readonly DateTime cfgFiscalStart;
    /// <summary>
    /// Start of the fiscal year that contains dtNow, computed once in the constructor and used as
    /// the anchor for all current, previous and specific fiscal ranges.
    /// </summary>
    private readonly DateTime adjustedFiscalStart;
    /// <summary>
    /// Month of the configured fiscal start, 1 to 12; a value of 1 makes the fiscal month mode
    /// match the calendar year.
    /// </summary>
    private readonly int firstMonthInYear;

    /// <summary>
    /// Packed period number: bits 12 and up give the type, bits 6 to 11 the sub type, bits 0 to 5
    /// the selector. For example 4174 splits into type 1, sub type 1, selector 14.
    /// </summary>
    private readonly int period; // the period prefix, indicating current, prev, all, etc.
    /// <summary>
    /// Only read for specific periods: the value shifted right by 23 is a zero-based week, month or
    /// quarter index, and the bits below it are the year, where 0 means the current year.
    /// </summary>
    private readonly int spec; // the interval types for the following items
    /// <summary>
    /// The computed range, both ends inclusive. When no period string is given neither is assigned,
    /// so both stay at DateTime.MinValue, the default for an unset DateTime field.
    /// </summary>
    private DateTime startDateTime;
    private DateTime endDateTime;

    /// <summary>
    /// Selector values for sub type 0 (current periods), cast to int in the switch cases; day is 0,
    /// week 1, month 2, quarter 3, year 4.
    /// </summary>
    private enum current
    {
      day,
      week,
      month,
      quarter,
      year
    }

    /// <summary>
    /// Selector values for sub type 2 (ranges ending today); only periodLabel uses them, while the
    /// date code matches the same numbers as literals.
    /// </summary>
    private enum endingtoday
    {
      week,
      month,
      quarter,
      year,
      months6
    }

    /// <summary>
    /// Selector values for sub type 3 (ranges ending now): 0 goes back LastNHours hours and 1 goes
    /// back 24 hours.
    /// </summary>
    private enum endingnow
    {
      customtime,
      day
    }

    /// <summary>
    ///   Calculate Start/End date range for IS object
    /// </summary>
    /// <param name="cfg">CfgFile object of HS Configuration</param>
    /// <param name="item">Configuration setting with periods</param>
    /// <remarks></remarks>
    public DRANERELPeriod(DRANERELCfg cfg, CfgItem item): this(cfg, GetDefaultPeriod(cfg, item), DateTime.Now) {
      
    }

    /// <summary>
    ///   Creates a period object without a period string
    /// </summary>
    /// <param name="cfg">CfgFile object of HS Configuration</param>
    public DRANERELPeriod(DRANERELCfg cfg) : this(cfg, null, DateTime.Now)
    {
      
    }


    /// <summary>
    /// Calculates the period from the given period string
    /// </summary>  
    public DRANERELPeriod(DRANERELCfg cfg, string periodStr) : this(cfg, periodStr, DateTime.Now)
    {
      
    }

    /// <summary>
    /// For testing; guarantees that "now" doesn't change during a class's operation in DRANERELCfg context
    /// </summary>  
    public DRANERELPeriod(DRANERELCfg cfg, string periodStr, DateTime dtNow) : this(CalendarConfig.LoadDefaults(cfg), periodStr, dtNow)
    {
      
    }


    /// <summary>
    /// For testing; guarantees that "now" doesn't change during a class's operation
    /// </summary>
    /// <param name="cfg">Calendar configuration</param>
    /// <param name="periodStr">The period to use</param>
    /// <param name="dtNow">The time used as now</param>
    public DRANERELPeriod(CalendarConfig cfg, string periodStr, DateTime dtNow) {
      
      // Saved first, because the today bounds, the fiscal start adjustment and every branch below
      // read this value.
      this.dtNow = dtNow;
      calendar = cfg;
      // The helper takes the same configuration object, so its fiscal numbering matches the mode
      // and start date used here.
      helper = new CalendarHelper(cfg);

      // Both bounds are built from date parts, so any time zone kind on dtNow is dropped; todayEnd
      // uses the constructor without a kind argument and is Unspecified as well.
      todayStart = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0, 0, DateTimeKind.Unspecified);
      todayEnd = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 23, 59, 59, 999);


      // In fiscal month mode only the month of this date matters; the 4-4-5 and 5-4-4 modes use
      // the full date.
      cfgFiscalStart = cfg.FiscalStartDate;
      firstMonthInYear = cfgFiscalStart.Month;

      // Fiscal month mode starts the year on the 1st of the configured month, this calendar year
      // or the last one. With month 7, a dtNow in March 2024 gives July 1 2023 and one in August
      // 2024 gives July 1 2024.
      if (cfg.Mode == CalendarMode.FiscalMonth)
      {
        if (firstMonthInYear > dtNow.Month) adjustedFiscalStart = new DateTime(dtNow.Year - 1, firstMonthInYear, 1, 0, 0, 0, 0);
        else adjustedFiscalStart = new DateTime(dtNow.Year, firstMonthInYear, 1, 0, 0, 0, 0);
      }
      else
      {
        // The other modes step the configured start in 364-day years. A start in the future is
        // pulled back until it is not after dtNow; one more than 364 days back is pushed forward.
        // Afterwards dtNow lies 0 to 364 days after it.
        adjustedFiscalStart = cfgFiscalStart;
        // force the fiscal start's year to only report within a 364 day perspective
        // need to catch up to current time
        while ((dtNow - adjustedFiscalStart).TotalDays < 0) adjustedFiscalStart = adjustedFiscalStart.AddDays(-364);
        while ((dtNow - adjustedFiscalStart).TotalDays > 364) adjustedFiscalStart = adjustedFiscalStart.AddDays(364);
      }

      // Without a period string the period and spec fields keep 0 and the dates keep
      // DateTime.MinValue; only the calendar-derived fields are set.
      if (periodStr != null) {
        // break down the string into the base elements

        DateTime dtLo, dtHi;
        // Fills period and spec and the two explicit dates, which only type 3 uses; the configured
        // default low date is handed to the parser as well.
        DRANERELStrings.ParsePeriodStr(periodStr, out this.period, out this.spec, out dtLo, out dtHi, cfg.DefaultLow);

        // Worked split of 4174: 4174 >> 12 = 1; 4174 >> 6 = 65, and 65 - (1 << 6) = 1; 4174 - 4096
        // - 64 = 14. For a non-negative number these subtractions equal masking out the higher
        // fields.
        int pd = period >> 12;
        int sp = (period >> 6) - (pd << 6);
        int pt = period - (pd << 12) - (sp << 6);

        // Types 0, 2 and 3 are resolved right here; any other type goes to the default case, where
        // the day and now cases are checked before the calendar-specific methods.
        switch (pd) {

          // Default period. Subtract mode starts at the date helper.SubtractedDate derives from
          // now and ends at now, kept to the millisecond. Otherwise it runs from DefaultLow to the
          // end of today.
          case 0:
            DateTime nowDt = dtNow;
            if (cfg.LowDateMode == LowDateMode.Subtract) {
              this.startDateTime = helper.SubtractedDate(nowDt);
              this.endDateTime = new DateTime(nowDt.Year, nowDt.Month, nowDt.Day, nowDt.Hour, nowDt.Minute, nowDt.Second, nowDt.Millisecond);
            }
            else {
              this.startDateTime = cfg.DefaultLow;
              this.endDateTime = new DateTime(nowDt.Year, nowDt.Month, nowDt.Day, 23, 59, 59, 999);
            }
            break;
          // The widest possible range; PeriodSQL and DisplayString return empty strings for type 2
          // instead of using these values.
          case 2:
            // all dates
            startDateTime = DateTime.MinValue;
            endDateTime = DateTime.MaxValue;
            break;
          // The user's dates from the parsed string are taken as given, and the offset block below
          // skips type 3, so they are never shifted.
          case 3:
            // specified dates directly
            startDateTime = dtLo;
            endDateTime = dtHi;
            break;
          // Besides type 1, any type above 3 lands here; the three branches below test only the
          // sub type and selector, so they apply whatever that type is.
          default:

            // Today and the previous day are resolved here for every calendar mode, so
            // setDatesNormal and setDatesFiscalCalendar never receive sub type 0 or 1 with
            // selector 0; all other combinations go to the fiscal method in 4-4-5/5-4-4 mode and
            // to setDatesNormal otherwise.
            if (sp == 0 && pt == 0) {
              //today
              startDateTime = todayStart;
              endDateTime = todayEnd;
            }
            else if (sp == 1 && pt == 0) {
              //previous day
              startDateTime = todayStart.AddDays(-1);
              endDateTime = todayEnd.AddDays(-1);
            }
            else if (sp == 3) {
              // right now
              endDateTime = dtNow;
              // The end is dtNow itself, not a day boundary. A selector other than 0 or 1 leaves
              // the start unassigned at DateTime.MinValue.
              if (pt == 0) {
                //right now-nhours
                startDateTime = endDateTime.AddHours(-cfg.LastNHours);
              }
              else if (pt == 1) {
                //right now-day
                startDateTime = endDateTime.AddHours(-24);
              }


              // The end moves past dtNow by 5 minutes at minute resolution and by 30 seconds
              // otherwise. Sub type 3 is excluded from the offset block below, so these ranges are
              // not shifted again.
              if (cfg.TimeResolution == TimeResolution.Minute) {
                // move out range by 5 minutes
                endDateTime = endDateTime.AddMinutes(5);
              }
              else {
                // move out range by 30 seconds
                endDateTime = endDateTime.AddSeconds(30);
              }
            }
            else {
              // all other time setups
              if (this.useFiscalCalendar) setDatesFiscalCalendar(pd, sp, pt);
              else setDatesNormal(pd, sp, pt);
            }

            break;
        }

        // adjust for the period offset
        if (cfg.PeriodOffset.TotalMinutes != 0 && pd != 2 && pd != 3 && sp != 3) {
          // Type 0 keeps its start (the default low or subtracted date) and moves only its end;
          // all other types move both ends by the offset.
          bool isCurrent = pd == 0;

          // Example with a 6-hour offset: the previous day, 00:00 to 23:59:59.999, becomes 06:00
          // that day to 05:59:59.999 the next day.
          if (isCurrent == false) this.startDateTime = this.startDateTime + calendar.PeriodOffset;

          this.endDateTime = this.endDateTime + calendar.PeriodOffset;

          // From 12 hours on, the shifted range is pulled back a day, so the offset day starts the
          // evening before. With 18 hours, day D runs from 18:00 on D-1 to 17:59:59.999 on D.
          if (calendar.PeriodOffset.TotalHours >= 12) {
            endDateTime = endDateTime.AddDays(-1);
            if (isCurrent == false) startDateTime = startDateTime.AddDays(-1);
          }

          // Outputs of movePeriod: a signed count of whole units to move (0, 1 or -1) and the unit
          // letter ("d", "w", "m", "q" or "y"). It returns true only when the count is nonzero.
          int perNum = 0; string perStr = string.Empty;

          // make sure we can shift before we shift
          if (this.movePeriod(pd, sp, pt, ref perNum, ref perStr, startDateTime, endDateTime)) {
            // move the to date out first
            bool startOnWeekEnd = false;
            // First-week handling applies only to the 4-4-5 and 5-4-4 calendars and to units
            // longer than a day.
            bool handleWeek = this.useFiscalCalendar && perStr != "d";

            // Checked on the offset range before any move, since the moves below would change
            // which dates touch the first week.
            if (handleWeek) startOnWeekEnd = this.includesFirstWeek(startDateTime, endDateTime);

            // A positive count (offset of 12 hours or more) moves forward, a negative one (smaller
            // offset) moves back; this direction decides which end is snapped to the first week
            // below.
            bool wholePeriod = perNum > 0;
            bool dayNeeded = false;
            // Month-end handling: if the end's month number is lower than the next day's, the end
            // is the last day of a month. Stepping from the next day and back one day keeps it at
            // a month end, so Feb 28 23:59 plus one month ends on Mar 31, not Mar 28.
            if (perStr == "m" || perStr == "q") {
              dayNeeded = this.periodNumber(endDateTime, PeriodSpecific.Month, false) < this.periodNumber(endDateTime.AddDays(1), PeriodSpecific.Month, false);
              if (dayNeeded) endDateTime = endDateTime.AddDays(1);
            }

            // The end moves first; addMillisecond is false because the end is already shifted by
            // the offset and must not be nudged to the next day.
            endDateTime = this.addPeriod(endDateTime, perStr, perNum, false);

            if (dayNeeded) {
              endDateTime = endDateTime.AddDays(-1);
            }


            // move the from date out
            if (isCurrent) {
              // For type 0 the start is never moved. The count is cleared when the year from the
              // start touches the fiscal first week, which keeps handleFirstWeek below from
              // running for this range.
              if (handleWeek) {
                if (includesFirstWeek(this.startDateTime, startDateTime.AddYears(1))) {
                  perNum = 0;
                }
              }
            }
            else {
              // Same month-end step as for the end, applied to the start when it is not type 0.
              dayNeeded = false;
              if (perStr == "m" || perStr == "q") {
                dayNeeded = this.periodNumber(startDateTime, PeriodSpecific.Month, false) < this.periodNumber(startDateTime.AddDays(1), PeriodSpecific.Month, false);
                if (dayNeeded) {
                  startDateTime = startDateTime.AddDays(1);
                }
              }
              // The start moves by the same count and unit as the end, so the span keeps its
              // length in units.
              startDateTime = addPeriod(startDateTime, perStr, perNum, false);

              if (dayNeeded) {
                startDateTime = startDateTime.AddDays(-1);
              }
            }


            // Fiscal ranges that touch the short first week get one end snapped so they align with
            // the adjusted fiscal start date. Only the date parts are compared, so time of day and
            // the offset do not block a match.
            if (handleWeek) {
              // snap the from and to dates to the first week if applicable
              if (startOnWeekEnd) {
                // When moving forward, the start is pulled back by 7 - DaysInFirstWeek days if,
                // after removing the offset, that lands on the fiscal start date.
                if (wholePeriod) {
                  // With DaysInFirstWeek of 3 this steps back 4 days; the PeriodOffset is
                  // subtracted only for the comparison, not from the stored start.
                  DateTime startAdjust = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day).AddDays(calendar.DaysInFirstWeek - 7) - calendar.PeriodOffset;
                  if (startAdjust.Year == adjustedFiscalStart.Year && startAdjust.Month == adjustedFiscalStart.Month && startAdjust.Day == adjustedFiscalStart.Day) {
                    startDateTime = startDateTime.AddDays(calendar.DaysInFirstWeek - 7);
                  }
                }
                else {
                  // When moving back, the end is pushed out by 7 - DaysInFirstWeek days if the
                  // millisecond after it, stepped by that many days and without the offset, is the
                  // fiscal start date.
                  DateTime startAdjust = endDateTime.AddMilliseconds(1).AddDays(7 - calendar.DaysInFirstWeek) - calendar.PeriodOffset;
                  if (startAdjust.Year == adjustedFiscalStart.Year && startAdjust.Month == adjustedFiscalStart.Month && startAdjust.Day == adjustedFiscalStart.Day) {
                    endDateTime = endDateTime.AddDays(7 - calendar.DaysInFirstWeek);
                  }
                }
              }
              else if (perNum != 0) {
                // may still need to add a week back in if including within the first week
                handleFirstWeek(perStr, wholePeriod, ref startDateTime, ref endDateTime);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Fills the dates for the calendar and fiscal month modes. type, type2 and type3 are the
    /// decoded type, sub type and selector; only type 1 is handled and any other type gets
    /// setDefault.
    /// </summary>
    private void setDatesNormal(int type, int type2, int type3) {

      // Sub types inside type 1: 0 current, 1 previous, 2 ending today, 4 specific; sub type 3
      // never arrives because the constructor handles it.
      switch (type) {

        case 1:
          

          switch (type2) {

            // current - type 2 == 0
            case 0:
              switch (type3)
              {
                // Current week. day becomes the count of days since the week's first day:
                // DayOfWeek numbering for a Sunday start, shifted so Monday is 0 and Sunday 6 for
                // a Monday start. A Wednesday with a Monday start gives 2: Monday through the
                // following Sunday.
                case (int)current.week:
                  // days of the week
                  startDateTime = todayStart;
                  int day = (int)dtNow.DayOfWeek;
                  if (calendar.FirstDayOfWeek == 1)
                  {
                    if (day == 0)
                    {
                      day = 6;
                    }
                    else
                    {
                      day = day - 1;
                    }
                  }
                  startDateTime = startDateTime.AddDays(-day);
                  endDateTime = todayEnd;
                  endDateTime = endDateTime.AddDays(6 - day);
                  break;
                // Calendar month in every mode, from the 1st to the day daysThisMonth gives, even
                // when the fiscal month mode shifts quarters and years.
                case (int)current.month:
                  // this month / this is a calendar month only
                  startDateTime = new DateTime(todayStart.Year, todayStart.Month, 1, 0, 0, 0, 0);
                  endDateTime = new DateTime(todayEnd.Year, todayEnd.Month, daysThisMonth(todayEnd), 23, 59, 59, 999);
                  break;
                case (int)current.quarter:
                  // Four 3-month blocks from adjustedFiscalStart; the latest block starting at or
                  // before now wins. With a July 1 2023 start and now Feb 10 2024, the fourth
                  // block starts Apr 1 2024 so the third is chosen: Jan 1 to Mar 31 2024
                  // 23:59:59.999.
                  if (calendar.Mode == CalendarMode.FiscalMonth)
                  {
                    DateTime firstDtInFirstQ = adjustedFiscalStart;
                    DateTime firstDtInSecondQ = firstDtInFirstQ.AddMonths(3);
                    DateTime firstDtInThirdQ = firstDtInSecondQ.AddMonths(3);
                    DateTime firstDtInFourthQ = firstDtInThirdQ.AddMonths(3);

                    if ((dtNow - firstDtInFourthQ).TotalMilliseconds >= 0) startDateTime = firstDtInFourthQ;
                    else if ((dtNow - firstDtInThirdQ).TotalMilliseconds >= 0) startDateTime = firstDtInThirdQ;
                    else if ((dtNow - firstDtInSecondQ).TotalMilliseconds >= 0) startDateTime = firstDtInSecondQ;
                    else startDateTime = firstDtInFirstQ;

                    // The end is one millisecond before the next block starts, so the two ranges
                    // touch without overlapping.
                    endDateTime = startDateTime.AddMonths(3).AddMilliseconds(-1);
                  }
                  else
                  {
                    // this quarter
                    if (dtNow.Month > endofQ3)
                    {
                      // Calendar quarters are chosen from now's month; each quarter's last day is
                      // written out (31, 30, 30, 31) to match March, June, September and December.
                      startDateTime = new DateTime(todayStart.Year, startofQ4, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year, endofQ4, 31, 23, 59, 59, 999);
                    }
                    else if (dtNow.Month > endofQ2)
                    {
                      // third quarter
                      startDateTime = new DateTime(todayStart.Year, startofQ3, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year, endofQ3, 30, 23, 59, 59, 999);
                    }
                    else if (dtNow.Month > endofQ1)
                    {
                      // second quarter
                      startDateTime = new DateTime(todayStart.Year, startofQ2, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year, endofQ2, 30, 23, 59, 59, 999);
                    }
                    else
                    {
                      // first quarter
                      startDateTime = new DateTime(todayStart.Year, startofQ1, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year, endofQ1, 31, 23, 59, 59, 999);
                    }
                  }

                  break;
                // Fiscal month mode runs from adjustedFiscalStart to one millisecond before its
                // anniversary; calendar mode runs from Jan 1 to Dec 31 23:59:59.999.
                case (int)current.year:
                  // this year; all dates from start (calendar or fiscal) to end of year
                  if (calendar.Mode == CalendarMode.FiscalMonth)
                  {
                    startDateTime = adjustedFiscalStart;
                    endDateTime = adjustedFiscalStart.AddYears(1).AddMilliseconds(-1);
                  }
                  else
                  {
                    startDateTime = new DateTime(dtNow.Year, 1, 1, 0, 0, 0, 0);
                    endDateTime = new DateTime(dtNow.Year, endofQ4, 31, 23, 59, 59, 999);
                  }
                  break;
                // Reached for selectors above 4; selector 0 with sub type 0 is taken by the
                // constructor's today branch before this method runs.
                default:
                  // shouldn't reach here unless new periods changed and code neglected to be updated
                  setDefault();
                  break;
              }
              break;

            // previous - type 2 == 1
            case 1:

              switch (type3)
              {
                // Previous week: the current week, worked out the same way from FirstDayOfWeek,
                // then moved back 7 days at both ends.
                case 1:
                  // previous week
                  startDateTime = todayStart;
                  int day = (int)dtNow.DayOfWeek;
                  if (calendar.FirstDayOfWeek == 1)
                  {
                    if (day == 0)
                    {
                      day = 6;
                    }
                    else
                    {
                      day = day - 1;
                    }
                  }
                  startDateTime = startDateTime.AddDays(-day);
                  endDateTime = todayEnd;
                  endDateTime = endDateTime.AddDays(6 - day);
                  startDateTime = startDateTime.AddDays(-7);
                  endDateTime = endDateTime.AddDays(-7);
                  break;
                // The start is the 1st of the month before; the end's month and year come from
                // that start, so in January this yields December of the previous year.
                case 2:
                  // previous calendar month
                  startDateTime = new DateTime(todayStart.Year, todayStart.Month, 1, 0, 0, 0, 0);
                  startDateTime = startDateTime.AddMonths(-1);
                  endDateTime = new DateTime(startDateTime.Year, startDateTime.Month, daysThisMonth(startDateTime), 23, 59, 59, 999);
                  break;
                case 3:
                  // Same four fiscal blocks, but the start is three months before the block that
                  // contains now. In the first block this reaches into the previous fiscal year;
                  // with the example above the result is Oct 1 to Dec 31 2023.
                  if (calendar.Mode == CalendarMode.FiscalMonth)
                  {
                    DateTime firstDtInFirstQ = adjustedFiscalStart;
                    DateTime firstDtInSecondQ = firstDtInFirstQ.AddMonths(3);
                    DateTime firstDtInThirdQ = firstDtInSecondQ.AddMonths(3);
                    DateTime firstDtInFourthQ = firstDtInThirdQ.AddMonths(3);

                    if ((dtNow - firstDtInFourthQ).TotalMilliseconds >= 0) startDateTime = firstDtInFourthQ.AddMonths(-3);
                    else if ((dtNow - firstDtInThirdQ).TotalMilliseconds >= 0) startDateTime = firstDtInThirdQ.AddMonths(-3);
                    else if ((dtNow - firstDtInSecondQ).TotalMilliseconds >= 0) startDateTime = firstDtInSecondQ.AddMonths(-3);
                    else startDateTime = firstDtInFirstQ.AddMonths(-3);

                    endDateTime = startDateTime.AddMonths(3).AddMilliseconds(-1);
                  }
                  else
                  {
                    // previous quarter
                    if (dtNow.Month > endofQ3)
                    {
                      // Calendar previous quarter; January to March wraps to October through
                      // December of the previous year.
                      startDateTime = new DateTime(todayStart.Year, startofQ3, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year, endofQ3, 30, 23, 59, 59, 999);
                    }
                    else if (dtNow.Month > endofQ2)
                    {
                      // second quarter
                      startDateTime = new DateTime(todayStart.Year, startofQ2, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year, endofQ2, 30, 23, 59, 59, 999);
                    }
                    else if (dtNow.Month > endofQ1)
                    {
                      // first quarter
                      startDateTime = new DateTime(todayStart.Year, startofQ1, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year, endofQ1, 31, 23, 59, 59, 999);
                    }
                    else
                    {
                      // wrap to previous calendar year's last quarter
                      startDateTime = new DateTime(todayStart.Year - 1, startofQ4, 1, 0, 0, 0, 0);
                      endDateTime = new DateTime(todayStart.Year - 1, endofQ4, 31, 23, 59, 59, 999);
                    }
                  }
                  break;
                // Previous three whole calendar months, ending before the current month: on May 15
                // this gives Feb 1 to Apr 30 23:59:59.999.
                case 4:
                  // previous three months
                  startDateTime = new DateTime(todayStart.Year, todayStart.Month, 1, 0, 0, 0, 0);
                  startDateTime = startDateTime.AddMonths(-3);
                  endDateTime = startDateTime.AddMonths(3).AddMilliseconds(-1);
                  break;
                // Same scheme with six whole months: on May 15, Nov 1 of the previous year to Apr
                // 30.
                case 5:
                  // previous 6 months
                  startDateTime = new DateTime(todayStart.Year, todayStart.Month, 1, 0, 0, 0, 0);
                  startDateTime = startDateTime.AddMonths(-6);
                  endDateTime = startDateTime.AddMonths(6).AddMilliseconds(-1);
                  break;
                // Fiscal month mode uses the year before adjustedFiscalStart, ending one
                // millisecond before it; calendar mode uses Jan 1 to Dec 31 of the previous year.
                case 6:
                  // previous year
                  if (calendar.Mode == CalendarMode.FiscalMonth)
                  {
                    // year previous to the one the current time falls within
                    startDateTime = adjustedFiscalStart.AddYears(-1);
                    endDateTime = adjustedFiscalStart.AddMilliseconds(-1);
                  }
                  else
                  {
                    // calendar year
                    startDateTime = new DateTime(todayStart.Year, 1, 1).AddYears(-1);
                    endDateTime = new DateTime(todayStart.Year, endofQ4, 31, 23, 59, 59, 999).AddYears(-1);
                  }
                  break;
                // Produces the same range as the previous day; only PeriodSQLPreviousDayWithData
                // and the labels treat selector 14 differently.
                case 14:
                  // previous day with data
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);
                  break;
                // Selectors 15 and 16 both end at the end of yesterday and start 2 or 7 days
                // before today, so today is never included.
                case 15:
                  // previous 2 days
                  startDateTime = todayStart.AddDays(-2);
                  endDateTime = todayEnd.AddDays(-1);
                  break;
                case 16:
                  // previous 7 days
                  startDateTime = todayStart.AddDays(-7);
                  endDateTime = todayEnd.AddDays(-1);
                  break;

                // Selectors 7 to 13 are DayOfWeek + 7, Sunday through Saturday, matching the
                // day-name indexes used by periodLabel.
                case (int)DayOfWeek.Sunday + 7: // previous sunday
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);

                  // The search starts at yesterday, so today never matches; if today is Sunday,
                  // the previous Sunday is 7 days back. The result is always 1 to 7 days ago.
                  while (startDateTime.DayOfWeek != DayOfWeek.Sunday)
                  {
                    startDateTime = startDateTime.AddDays(-1);
                    endDateTime = endDateTime.AddDays(-1);
                  }
                  break;

                case (int)DayOfWeek.Monday + 7: // previous monday
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);

                  while (!startDateTime.DayOfWeek.Equals(DayOfWeek.Monday))
                  {
                    startDateTime = startDateTime.AddDays(-1);
                    endDateTime = endDateTime.AddDays(-1);
                  }
                  break;

                case (int)DayOfWeek.Tuesday + 7: // previous tuesday
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);

                  while (!startDateTime.DayOfWeek.Equals(DayOfWeek.Tuesday))
                  {
                    startDateTime = startDateTime.AddDays(-1);
                    endDateTime = endDateTime.AddDays(-1);
                  }
                  break;

                case (int)DayOfWeek.Wednesday + 7: // previous wednesday
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);

                  while (!startDateTime.DayOfWeek.Equals(DayOfWeek.Wednesday))
                  {
                    startDateTime = startDateTime.AddDays(-1);
                    endDateTime = endDateTime.AddDays(-1);
                  }
                  break;

                case (int)DayOfWeek.Thursday + 7: // previous thursday
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);

                  while (!startDateTime.DayOfWeek.Equals(DayOfWeek.Thursday))
                  {
                    startDateTime = startDateTime.AddDays(-1);
                    endDateTime = endDateTime.AddDays(-1);
                  }
                  break;

                case (int)DayOfWeek.Friday + 7: // previous friday
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);

                  while (!startDateTime.DayOfWeek.Equals(DayOfWeek.Friday))
                  {
                    startDateTime = startDateTime.AddDays(-1);
                    endDateTime = endDateTime.AddDays(-1);
                  }
                  break;

                case (int)DayOfWeek.Saturday + 7: // previous saturday
                  startDateTime = todayStart.AddDays(-1);
                  endDateTime = todayEnd.AddDays(-1);

                  while (!startDateTime.DayOfWeek.Equals(DayOfWeek.Saturday))
                  {
                    startDateTime = startDateTime.AddDays(-1);
                    endDateTime = endDateTime.AddDays(-1);
                  }
                  break;

                default:
                  // shouldn't reach here unless new periods changed and code neglected to be updated
                  setDefault();
                  break;
              }
              break;

            // ending today = week, month, quarter, year, 6 months
            case 2:
              switch (type3)
              {
                case 0:
                  startDateTime = todayStart.AddDays(-6);
                  endDateTime = todayEnd;
                  break;
                case 1:
                  startDateTime = todayStart;
                  startDateTime = startDateTime.AddMonths(-1).AddDays(1);
                  endDateTime = todayEnd;
                  break;
                case 2:
                  startDateTime = todayStart;
                  startDateTime = startDateTime.AddMonths(-3).AddDays(1);
                  endDateTime = todayEnd;
                  break;
                case 3:
                  startDateTime = todayStart;
                  startDateTime = startDateTime.AddYears(-1).AddDays(1);
                  endDateTime = todayEnd;
                  break;
                case 4:
                  startDateTime = todayStart;
                  startDateTime = startDateTime.AddMonths(-6).AddDays(1);
                  endDateTime = todayEnd;
                  break;
                default:
                  // shouldn't reach here unless new periods changed and code neglected to be updated
                  setDefault();
                  break;
              }
              break;

            // Specific periods. spec carries an index in its high bits and a year below them; for
            // example spec 16777216 (2 << 23) gives index 2 in the current year.
            case 4:
              // Specific number IS: week, month, quarter or year of a given year

              int shift = 0;
              int spcnum;

              // spcnum is what remains after removing the index bits, which is the year.
              if (spec >> 23 > 0)
              {
                shift = spec >> 23;
                spcnum = spec - (shift << 23);
              }
              else spcnum = spec;

              // spec contains the designated year; 0 means the current year
              if (spcnum == 0) {
                // A year of 0 means dtNow's calendar year, even in fiscal month mode.
                spcnum = dtNow.Year;
              }

              switch (type3) {
                // Week index n starts on Jan 1 plus 7n days and spans 7 days. Both ends are pulled
                // back to the week's first day, except that week 0 keeps Jan 1 as its start.
                case 0:
                  // as a week in any year
                  startDateTime = new DateTime(spcnum, 1, 1, 0, 0, 0, 0);
                  startDateTime = startDateTime.AddDays(7 * shift);
                  endDateTime = new DateTime(spcnum, 1, 1, 23, 59, 59, 999);
                  endDateTime = endDateTime.AddDays((7 * (shift + 1)) - 1);

                  // ensure dates fall on the first day of the week
                  var cal = System.Globalization.CultureInfo.CurrentCulture;
                  // The adjustment comes from the day of the week of the shifted start in the
                  // current culture's calendar, recast for a Monday start when configured.
                  var firstDayOfWeek = cal.Calendar.GetDayOfWeek(startDateTime);
                  int adjust = (int)firstDayOfWeek;
                  if (calendar.FirstDayOfWeek == 1) {
                    if (firstDayOfWeek == DayOfWeek.Sunday) {
                      adjust = 6;
                    }
                    else {
                      adjust = adjust - 1;
                    }
                  }
                  // Example with Jan 1 on a Wednesday and a Monday start: adjust is 2, so week 0
                  // runs Jan 1 to Jan 5 and week 1 runs Monday Jan 6 to Sunday Jan 12.
                  if (shift > 0) {
                    // allow the first week to start with the 1st of the year
                    startDateTime = startDateTime.AddDays(-adjust);
                  }
                  endDateTime = endDateTime.AddDays(-adjust);
                  break;
                // Month index n counts from January; the end is moved to that month's last day.
                // For 2024 and index 1 this gives Feb 1 to Feb 29.
                case 1:
                  // as a month in any year
                  startDateTime = new DateTime(spcnum, 1, 1, 0, 0, 0, 0);
                  startDateTime = startDateTime.AddMonths(shift);
                  endDateTime = new DateTime(spcnum, 1, 1, 23, 59, 59, 999);
                  endDateTime = endDateTime.AddMonths(shift);
                  endDateTime = endDateTime.AddDays(daysThisMonth(endDateTime) - endDateTime.Day);
                  break;
                // The index is made 1-based here, so 0 is the first quarter and 3 or more the
                // fourth.
                case 2:
                  // as a quarter in any year
                  shift++;
                  if (shift > 3)
                  {
                    // fourth quarter
                    startDateTime = new DateTime(spcnum, startofQ4, 1, 0, 0, 0, 0);
                    endDateTime = new DateTime(spcnum, endofQ4, daysThisMonth(new DateTime(spcnum, endofQ4, 1)), 23, 59, 59, 999);
                  }
                  else if (shift > 2)
                  {
                    // third quarter
                    startDateTime = new DateTime(spcnum, 7, 1, 0, 0, 0, 0);
                    endDateTime = new DateTime(spcnum, 9, daysThisMonth(new DateTime(spcnum, 9, 1)), 23, 59, 59, 999);
                  }
                  else if (shift > 1)
                  {
                    //second quarter
                    startDateTime = new DateTime(spcnum, 4, 1, 0, 0, 0, 0);
                    endDateTime = new DateTime(spcnum, 6, daysThisMonth(new DateTime(spcnum, 6, 1)), 23, 59, 59, 999);
                  }
                  else
                  {
                    // first quarter
                    startDateTime = new DateTime(spcnum, 1, 1, 0, 0, 0, 0);
                    endDateTime = new DateTime(spcnum, 3, daysThisMonth(new DateTime(spcnum, 3, 1)), 23, 59, 59, 999);
                  }
                  break;
                // The whole calendar year spcnum, from Jan 1 to Dec 31 23:59:59.999.
                case 3:
                  // the whole year passed in spec
                  startDateTime = new DateTime(spcnum, 1, 1, 0, 0, 0, 0);
                  endDateTime = new DateTime(spcnum, endofQ4, daysThisMonth(new DateTime(spcnum, endofQ4, 1)), 23, 59, 59, 999);
                  break;
                default:
                  // shouldn't reach here
                  setDefault();
                  break;
              }

              // adjust for any fiscal month start
              if (calendar.Mode == CalendarMode.FiscalMonth) {

                // Fiscal month mode moves the result forward firstMonthInYear - 1 months, and back
                // a year when now is before the fiscal start month. With month 7 and index 0 of
                // 2024 the January range becomes July 2024, or July 2023 if now is in March.
                startDateTime = startDateTime.AddMonths(firstMonthInYear - 1);
                endDateTime = endDateTime.AddMonths(firstMonthInYear - 1);

                if (dtNow.Month < firstMonthInYear) {
                  startDateTime = startDateTime.AddYears(-1);
                  endDateTime = endDateTime.AddYears(-1);
                }
              }
              break;
            default:
              // shouldn't reach here unless new periods added to code
              setDefault();
              break;
          }
          break;
        default:
          setDefault();
          break;
      }
    }

    /// <summary>
    /// Sets the dates for the 4-4-5 and 5-4-4 fiscal calendars
    /// </summary>
    /// <param name="type"></param>
    /// <param name="type2"></param>
    /// <param name="type3"></param>
    private void setDatesFiscalCalendar(int type, int type2, int type3)
    {
      // adjustedFiscalStart is the year start date adjusted so only a 364 day period is used

      int countedDaysInFirstWeek = calendar.DaysInFirstWeek - 7;
      // The 91-day (13-week) quarter boundaries, as 1-based day numbers, are moved by
      // DaysInFirstWeek - 7 so a short first week shortens the first quarter. With DaysInFirstWeek
      // 3 the first quarter ends on day 87 and the second starts on day 88.
      int adjustedMonth3 = 91 + countedDaysInFirstWeek;
      int adjustedMonth4 = 92 + countedDaysInFirstWeek;
      int adjustedMonth6 = 182 + countedDaysInFirstWeek;
      int adjustedMonth7 = 183 + countedDaysInFirstWeek;
      int adjustedMonth9 = 273 + countedDaysInFirstWeek;
      int adjustedMonth10 = 274 + countedDaysInFirstWeek;

      // Same type, sub type and selector numbers as setDatesNormal; the day and now cases are
      // never passed here.
      switch (type)
      {
        case 1:
          switch (type2)
          {
            case 0:
              switch (type3)
              {
                // Current fiscal week: the short first week when now is inside it, otherwise the
                // seven days from the week start weekDayToday gives. That function counts from
                // Sunday, so FirstDayOfWeek is not applied here.
                case 1:
                  // the start and end adjust to the current fiscal week
                  if (daysSinceStart() < calendar.DaysInFirstWeek)
                  {
                    startDateTime = adjustedFiscalStart;
                    endDateTime = endOfDay(startDateTime).AddDays(calendar.DaysInFirstWeek - 1);
                  }
                  else
                  {
                    startDateTime = todayStart.AddDays(-weekDayToday());
                    endDateTime = todayEnd.AddDays(6 - weekDayToday());
                  }

                  break;
                case 2:
                  // Length in days of the first fiscal month: three full weeks plus the short
                  // first week, and one more week in 5-4-4 mode where the first month has five
                  // weeks.
                  int addMonthDays = 21 + calendar.DaysInFirstWeek;
                  if (calendar.Mode == CalendarMode.Fiscal544) addMonthDays = addMonthDays + 7;

                  if (daysSinceStart() < addMonthDays)
                  {
                    // in the first month
                    startDateTime = adjustedFiscalStart;
                    // The first month ends after the first week's days plus the remaining weeks
                    // given by monthOneWeeks, less one day because the end is inclusive.
                    endDateTime = endOfDay(startDateTime).AddDays(calendar.DaysInFirstWeek + ((monthOneWeeks - 1) * 7) - 1);
                  }
                  else
                  {
                    // Later months start at the offset firstDayOfMonth gives for today's 1-based
                    // day number and last 35 days when isLongMonth says so, otherwise 28.
                    startDateTime = adjustedFiscalStart.AddDays(firstDayOfMonth(daysSinceStart() + 1));
                    endDateTime = endOfDay(startDateTime);

                    if (isLongMonth(daysSinceStart() + 1, 0, countedDaysInFirstWeek))
                      endDateTime = endDateTime.AddDays(34);
                    else
                      endDateTime = endDateTime.AddDays(27);
                  }
                  break;
                // The current fiscal quarter is picked by comparing today's 1-based day number
                // with the adjusted boundaries. The first quarter is lengthened and the last
                // shortened by DaysInFirstWeek - 7 days, so the year totals 364 plus that value.
                case 3:
                  // current fiscal quarter
                  if (daysSinceStart() + 1 > adjustedMonth9)
                  {
                    startDateTime = adjustedFiscalStart.AddDays(adjustedMonth10 - 1);
                    endDateTime = endOfDay(startDateTime).AddDays(90 - countedDaysInFirstWeek);
                  }
                  else if (daysSinceStart() + 1 > adjustedMonth6)
                  {
                    startDateTime = adjustedFiscalStart.AddDays(adjustedMonth7 - 1);
                    endDateTime = endOfDay(startDateTime).AddDays(90);
                  }
                  else if (daysSinceStart() + 1 > adjustedMonth3)
                  {
                    startDateTime = adjustedFiscalStart.AddDays(adjustedMonth4 - 1);
                    endDateTime = endOfDay(startDateTime).AddDays(90);
                  }
                  else
                  {
                    startDateTime = adjustedFiscalStart;
                    endDateTime = endOfDay(startDateTime).AddDays(90 + countedDaysInFirstWeek);
                  }
                  break;
                // Runs from adjustedFiscalStart for 364 + (DaysInFirstWeek - 7) days, ending one
                // millisecond before the next year's start.
                case 4:
                  // current fiscal year
                  startDateTime = adjustedFiscalStart;
                  endDateTime = adjustedFiscalStart.AddDays(364 + countedDaysInFirstWeek).AddMilliseconds(-1);
                  break;
                default:
                  // shouldn't reach here unless new periods changed and code neglected to be updated
                  setDefault();
                  break;

              }
              break;
            case 1:
              switch (type3)
              {
                // Previous fiscal week in three cases. Inside the first week it is the seven days
                // before the fiscal start. In the week after it, it is the short first week.
                // Otherwise it is the Sunday-based week before the current one.
                case 1:
                  // previous fiscal week
                  if (daysSinceStart() < calendar.DaysInFirstWeek)
                  {
                    startDateTime = adjustedFiscalStart.AddDays(-7);
                    endDateTime = endOfDay(adjustedFiscalStart).AddDays(-1);
                  }
                  else if ((daysSinceStart() + 1 <= calendar.DaysInFirstWeek + 7) && (daysSinceStart() + 1 > calendar.DaysInFirstWeek))
                  {
                    startDateTime = adjustedFiscalStart;
                    endDateTime = endOfDay(startDateTime).AddDays(calendar.DaysInFirstWeek - 1);
                  }
                  else
                  {
                    startDateTime = todayStart.AddDays(-weekDayToday() - 7);
                    endDateTime = todayEnd.AddDays(6 - weekDayToday() - 7);
                  }
                  break;
                // Previous fiscal month. When today falls in the second month, the previous one is
                // the first month, whose length addMonthDays gives.
                case 2:
                  int addMonthDays = 21 + calendar.DaysInFirstWeek;
                  if (calendar.Mode == CalendarMode.Fiscal544) addMonthDays = addMonthDays + 7;

                  if (daysSinceStart() + 1 > addMonthDays && daysSinceStart() < addMonthDays + 28)
                  {
                    startDateTime = adjustedFiscalStart;
                    endDateTime = endOfDay(startDateTime).AddDays(addMonthDays - 1);
                  }
                  else
                  {
                    // Applying firstDayOfMonth twice gives the previous month's start: the current
                    // month's offset, used as a day number, lies in the month before. In 4-4-5
                    // mode with no first-week difference, day 70 maps to 56 and then 28; in the
                    // first month, 0 maps to -35, the last month of the prior year.
                    startDateTime = adjustedFiscalStart.AddDays(firstDayOfMonth(firstDayOfMonth(daysSinceStart() + 1)));
                    endDateTime = endOfDay(startDateTime);

                    // isLongMonth is called with an offset of -1, so the length test applies to
                    // the fiscal month before today's.
                    if (isLongMonth(daysSinceStart() + 1, -1, countedDaysInFirstWeek))
                      endDateTime = endDateTime.AddDays(34);
                    else
                      endDateTime = endDateTime.AddDays(27);
                  }

                  break;
                // Previous fiscal quarter, using the same boundaries as the current quarter.
                // Before the first boundary it is the 91 days before adjustedFiscalStart.
                case 3:
                  // previous fiscal quarter
                  if (daysSinceStart() + 1 > adjustedMonth9)
                  {
                    startDateTime = adjustedFiscalStart.AddDays(adjustedMonth7 - 1);
                    endDateTime = endOfDay(startDateTime).AddDays(90 + countedDaysInFirstWeek);
                  }
                  else if (daysSinceStart() + 1 > adjustedMonth6)
                  {
                    startDateTime = adjustedFiscalStart.AddDays(adjustedMonth4 - 1);
                    endDateTime = endOfDay(startDateTime).AddDays(90 + countedDaysInFirstWeek);
                  }
                  else if (daysSinceStart() + 1 > adjustedMonth3)
                  {
                    startDateTime = adjustedFiscalStart;
                    endDateTime = endOfDay(startDateTime).AddDays(90 + countedDaysInFirstWeek);
                  }
                  else
                  {
                    // last quarter of the previous year
                    startDateTime = adjustedFiscalStart.AddDays(-91);
                    endDateTime = endOfDay(startDateTime).AddDays(90);
                  }

                  break;
                // Three fiscal months ending the day before the current month starts: 91 days back
                // from that month's first day. Before the fourth month's start, the start moves by
                // -(DaysInFirstWeek - 7) days to cover the difference in the first month's length.
                case 4:
                  startDateTime = adjustedFiscalStart.AddDays(firstDayOfMonth(daysSinceStart() + 1) - 91);
                  endDateTime = endOfDay(startDateTime).AddDays(90);

                  if (daysSinceStart() + 1 < adjustedMonth4) startDateTime = startDateTime.AddDays(-countedDaysInFirstWeek);
                  break;
                // Six fiscal months ending the day before the current month starts, with the same
                // correction for dates before the seventh month.
                case 5:
                  startDateTime = adjustedFiscalStart.AddDays(firstDayOfMonth(daysSinceStart() + 1) - 182);
                  endDateTime = endOfDay(startDateTime).AddDays(181);

                  if (daysSinceStart() + 1 < adjustedMonth7) startDateTime = startDateTime.AddDays(-countedDaysInFirstWeek);
                  break;
                // The fiscal year before adjustedFiscalStart, ending one millisecond before it.
                case 6:
                  // previous year to current fiscal year start
                  startDateTime = adjustedFiscalStart.AddDays(-364 + countedDaysInFirstWeek);
                  endDateTime = adjustedFiscalStart.AddMilliseconds(-1);
                  break;
                default:
                  // shouldn't reach here unless new periods changed and code neglected to be updated
                  setDefault();
                  break;
              }
              break;
            case 2:
              // Ranges ending today cover 7, 28, 91 or 364 + (DaysInFirstWeek - 7) days including
              // today. Selector 4 has no case here and falls to setDefault.
              switch (type3)
              {
                case 0:
                  startDateTime = todayStart.AddDays(-6);
                  endDateTime = todayEnd;
                  break;
                case 1:
                  startDateTime = todayStart.AddDays(-27);
                  endDateTime = todayEnd;
                  break;
                case 2:
                  startDateTime = todayStart.AddDays(-90);
                  endDateTime = todayEnd;
                  break;
                case 3:
                  startDateTime = todayStart.AddDays(-364 - (calendar.DaysInFirstWeek - 7) + 1);
                  endDateTime = todayEnd;
                  break;
                default:
                  // shouldn't reach here unless new periods changed and code neglected to be updated
                  setDefault();
                  break;
              }
              break;
            // Specific fiscal periods. The fiscal year is named by the calendar year in which it
            // starts, so the starting year is dtNow's year, or the one before when now is before
            // adjustedFiscalStart.
            case 4:
              // Specific number IS: week, month, quarter or year of a fiscal year
              DateTime adjustedFirstFiscalStart = adjustedFiscalStart;


              DateTime calDt = dtNow;
              int year = calDt.Year;
              if (calDt < adjustedFirstFiscalStart)
              {
                year--;
              }
              int weekShift = 0;
              int spcnum;
              // Splits spec into an index (weekShift, also used for months and quarters) and a
              // year, the same way as setDatesNormal.
              if (spec >> 23 > 0)
              {
                weekShift = spec >> 23;
                spcnum = spec - (weekShift << 23);
              }
              else spcnum = spec;

              // spec contains the designated year; 0 means the current year
              if (spcnum == 0)
              {
                spcnum = year;
              }
              // step the fiscal start to the requested year
              while (spcnum != year)
              {
                // Steps the fiscal start one year at a time toward the requested year: forward by
                // the current year's 364 + difference days, back by 364. The difference is zeroed
                // after the first step, so only the year containing now is treated as having the
                // short first week.
                if (spcnum > year)
                {
                  adjustedFirstFiscalStart = adjustedFirstFiscalStart.AddDays(364 + countedDaysInFirstWeek);
                  countedDaysInFirstWeek = 0;
                  year++;
                }
                else
                {
                  adjustedFirstFiscalStart = adjustedFirstFiscalStart.AddDays(-364);
                  countedDaysInFirstWeek = 0;
                  year--;
                }
              }
              switch (type3)
              {
                // Week n starts 7n days plus the first-week difference after the fiscal start.
                // Week 0 moves back to the start itself, and week 51 loses the difference at its
                // end.
                case 0:
                  // as a week in any year
                  startDateTime = adjustedFirstFiscalStart.AddDays((7 * weekShift) + countedDaysInFirstWeek);
                  endDateTime = endOfDay(startDateTime).AddDays(6);

                  if (weekShift == 0)
                  {
                    // the first week starts with the fiscal year
                    startDateTime = startDateTime.AddDays(-countedDaysInFirstWeek);
                  }

                  if (weekShift == 51)
                  {
                    // the last fiscal week
                    endDateTime = endDateTime.AddDays(-countedDaysInFirstWeek);
                  }
                  break;
                // The start moves forward one day at a time until helper.GetFiscalMonth, given the
                // day number and difference, reports month n + 1.
                case 1:
                  // as a month in any year
                  startDateTime = adjustedFirstFiscalStart;
                  while (helper.GetFiscalMonth((startDateTime - adjustedFirstFiscalStart).Days + 1, countedDaysInFirstWeek) != weekShift + 1) startDateTime = startDateTime.AddDays(1);

                  // A long month spans 35 days and a short one 28, both plus the first-week
                  // difference. Months other than the first remove the difference again, so only
                  // the first month is shortened.
                  endDateTime = endOfDay(startDateTime);
                  if (isLongMonth((startDateTime - adjustedFirstFiscalStart).Days + 1, 0, countedDaysInFirstWeek))
                    endDateTime = endDateTime.AddDays(35 + countedDaysInFirstWeek - 1);
                  else
                    endDateTime = endDateTime.AddDays(28 + countedDaysInFirstWeek - 1);

                  if (weekShift != 0)
                  {
                    endDateTime = endDateTime.AddDays(-countedDaysInFirstWeek);
                  }
                  break;
                // Quarter n starts 91n days in; later quarters also move by the difference. The
                // first quarter is lengthened by it at the end, and the fourth shortened.
                case 2:
                  // as a quarter in any year
                  startDateTime = adjustedFirstFiscalStart.AddDays(91 * weekShift);
                  if (weekShift > 0)
                  {
                    startDateTime = startDateTime.AddDays(countedDaysInFirstWeek);
                  }
                  endDateTime = endOfDay(startDateTime).AddDays(90);
                  if (weekShift == 0)
                  {
                    endDateTime = endDateTime.AddDays(countedDaysInFirstWeek);
                  }
                  else if (weekShift == 3)
                  {
                    endDateTime = endDateTime.AddDays(-countedDaysInFirstWeek);
                  }

                  break;
                // The whole fiscal year: 364 days plus the difference, which is only nonzero for
                // the year containing now.
                case 3:
                  // the whole fiscal year
                  startDateTime = adjustedFirstFiscalStart;
                  endDateTime = startDateTime.AddDays(364 + countedDaysInFirstWeek).AddMilliseconds(-1);
                  break;
                default:
                  // shouldn't reach here
                  setDefault();
                  break;
              }
              break;
            default:
              setDefault();
              break;
          }
          break;
        default:
          setDefault();
          break;
      }
    }

    /// <summary>
    /// Decides whether the offset range from the constructor must move one whole unit so that it
    /// covers the right time. hourBased (offset under 12 hours) compares a reference point with the
    /// start; otherwise it compares with the end. The returned num is -1 when hourBased and 1
    /// otherwise.
    /// </summary>
    private bool movePeriod(int type, int type2, int type3, ref int num, ref string per,
                            DateTime startDateTime, DateTime endDateTime)
    {

      // num and per are always reassigned before returning, so the values passed in never matter.
      num = 0;
      bool validationMode = true;

      bool doMove = false;
      // Offsets of 12 hours or more count as a day shift rather than an hour shift; the
      // constructor uses the same 12-hour limit.
      bool hourBased = calendar.PeriodOffset.TotalHours < 12;

      DateTime now = dtNow;
      DateTime datePlusOffset = now;

      // Current periods use now as the reference. With a 6-hour offset, at 03:00 today's range
      // starts at 06:00, so now is before the start and the day moves back: yesterday 06:00 to
      // today 05:59:59.999.
      if (type == 1 && type2 == 0)
      {
        // current period; nothing to check
      }
      else if (type == 0 || (type == 1 && type2 == 2))
      {

        // all date, ending today
        if (hourBased)
        {
          // Default and ending-today periods with hour offsets skip the comparison: they move back
          // only while now is before today's midnight plus the offset. Larger offsets use the
          // comparison with the end instead.
          validationMode = false;
          doMove = now < new DateTime(now.Year, now.Month, now.Day) + calendar.PeriodOffset;
        }
      }
      else if (type == 1 && type2 == 1)
      {

        // Previous periods use now minus one unit as the reference, so the comparison asks whether
        // the last whole unit has passed.
        switch (type3)
        {
          case 0:
            // last day
            datePlusOffset = now.AddDays(-1);
            break;
          case 1:
            // last week
            datePlusOffset = now.AddDays(-7);
            break;
          case 2:
            // last month

            if (useFiscalCalendar == true)
            {
              // Fiscal month length comes from the month's position, counted by the helper from
              // the configured fiscal start. A 4-4-5 year steps back 35 days in months 1, 4, 7 and
              // 10 and a 5-4-4 year in months 2, 5, 8 and 11; other months step back 28 days.
              TimeSpan diff = now - cfgFiscalStart;
              int month = helper.MonthInFiscalYear(diff.Days);

              if (calendar.Mode == CalendarMode.Fiscal445)
              {
                if (month == 1 || month == 4 || month == 7 || month == startofQ4)
                {
                  // large month
                  datePlusOffset = now.AddDays(-35);
                }
                else
                {
                  datePlusOffset = now.AddDays(-28);
                }
              }
              else if (calendar.Mode == CalendarMode.Fiscal544)
              {
                if (month == 5 || month == 8 || month == 11 || month == 2)
                {
                  // large month
                  datePlusOffset = now.AddDays(-35);
                }
                else
                {
                  datePlusOffset = now.AddDays(-28);
                }
              }
            }
            else
            {
              datePlusOffset = now.AddMonths(-1);
            }
            break;
          case 3:
          case 4:
            // last quarter / last 3 months
            if (useFiscalCalendar == true)
            {
              // Fiscal quarters, six-month spans and years use fixed 91, 182 and 364-day steps;
              // calendar mode uses AddMonths and AddYears.
              datePlusOffset = now.AddDays(-91);
            }
            else
            {
              datePlusOffset = now.AddMonths(-3);
            }
            break;
          case 5:
            // last 6 months
            if (useFiscalCalendar == true)
            {
              datePlusOffset = now.AddDays(-182);
            }
            else
            {
              datePlusOffset = now.AddMonths(-6);
            }
            break;
          case 6:
            // last year
            if (useFiscalCalendar == true)
            {
              datePlusOffset = now.AddDays(-364);
            }
            else
            {
              datePlusOffset = now.AddYears(-1);
            }
            break;
          default:
            break;
        }
        // in case we're in a new week at the end of a fiscal year
        if (useFiscalCalendar && type3 != 0 && includesFirstWeek(datePlusOffset, now))
        {
          // When the span from the reference point to now touches the fiscal first week, the
          // reference moves forward by 7 - DaysInFirstWeek days to allow for that week's shorter
          // length.
          datePlusOffset = datePlusOffset.AddDays(7 - calendar.DaysInFirstWeek);
        }
      }
      else if (type == 1 && type2 == 4)
      {

        // Specific periods skip the comparison. doMove is decided from where now falls relative to
        // the year boundary less the offset.
        validationMode = false;

        if (useFiscalCalendar == true)
        {

          // Fiscal 4-4-5/5-4-4 mode uses the day number the helper gives for now. Hour offsets
          // compare with that day count added to today, less the offset.
          TimeSpan diff = now - cfgFiscalStart;
          int days = helper.DayInFiscalYear(diff.Days);
          if (hourBased)
          {
            doMove = now < new DateTime(now.Year, now.Month, now.Day).AddDays(days - 1) - calendar.PeriodOffset;
          }
          else
          {
            // For larger offsets the distance is 365 minus the day number, lengthened by
            // DaysInFirstWeek - 7 while now is inside the first adjusted year after the configured
            // start.
            int backmagic = (365 - days);
            if (diff.Days > 0 && diff.Days < (364 + (calendar.DaysInFirstWeek - 7)))
              backmagic = backmagic + (calendar.DaysInFirstWeek - 7);

            doMove = now < new DateTime(now.Year, now.Month, now.Day).AddDays(backmagic) - calendar.PeriodOffset;
          }
        }
        else
        {
          if (calendar.Mode == CalendarMode.FiscalMonth)
          {
            if (hourBased)
            {
              // Fiscal month mode with an hour offset moves while now is before the 1st of the
              // fiscal start month, less the offset.
              doMove = now < new DateTime(now.Year, firstMonthInYear, 1) - calendar.PeriodOffset;
            }
            else
            {
              // The month before the fiscal start, with 0 wrapping to 12. Its last day is found by
              // adding a month to the 1st and stepping back a day, so the comparison point is the
              // day after that last day, less the offset.
              int month = firstMonthInYear - 1;
              if (month == 0) month = endofQ4;

              DateTime ds = new DateTime(now.Year, month, 1);
              ds = ds.AddMonths(1);
              ds = ds.AddDays(-1);
              int days = ds.Day;
              doMove = now >= (new DateTime(now.Year, month, days)).AddDays(1) - calendar.PeriodOffset;
            }
          }
          else
          {
            if (hourBased)
            {
              // Calendar years compare with Jan 1 (hour offsets) or with the day after Dec 31
              // (larger offsets), in both cases less the offset.
              doMove = now < new DateTime(now.Year, 1, 1) - calendar.PeriodOffset;
            }
            else
            {
              doMove = now >= new DateTime(now.Year, endofQ4, 31).AddDays(1) - calendar.PeriodOffset;
            }
          }
        }
      }
      else
      {
        // user defined date range; can't/won't change
        validationMode = false;
      }

      // do validation tests if supported type
      if (validationMode == true)
      {
        // Hour offsets shift the range later, so a reference before the start means it must move
        // back. Larger offsets move when the reference is past the end.
        if (hourBased)
        {
          doMove = datePlusOffset < startDateTime;
        }
        else
        {
          doMove = datePlusOffset > endDateTime;
        }
      }
      if (doMove == true)
      {
        num = 1;
        // Maps the case to a unit: day periods and ending-today give "d", weeks "w", months and
        // the 3 and 6-month spans "m", quarters "q", years "y". Specific months and quarters also
        // move by a year. Any other case, such as selectors 14 to 16, gives a count of 0 and no
        // move.
        if (type == 0 || (type == 1 && (type2 == 2 || (type2 == 0 && type3 == (int)current.day) || (type2 == 1 && type3 == 0))))
        {
          per = "d";
        }
        else if (type == 1 && ((type2 == 0 && type3 == (int)current.week) || (type2 == 1 && type3 == 1)))
        {
          per = "w";
        }
        else if (type == 1 && ((type2 == 0 && type3 == (int)current.month) || (type2 == 1 && type3 == 2) || (type2 == 1 && type3 == 4) || (type2 == 1 && type3 == 5)))
        {
          per = "m"; // month
        }
        else if (type == 1 && ((type2 == 0 && type3 == (int)current.quarter) || (type2 == 1 && type3 == 3)))
        {
          per = "q"; // quarter
        }
        else if (type == 1 && type2 == 4 && (type3 == 1 || type3 == 2))
        {
          per = "y";
        }
        else if (type == 1 && ((type2 == 0 && type3 == (int)current.year) || (type2 == 1 && type3 == 6)))
        {
          per = "y"; // year
        }
        else
        {
          num = 0;
          per = "d"; // day
        }
        // negate the addition if hour based
        if (hourBased)
        {
          // Hour offsets move back, so the unit count turns negative; addPeriod then steps
          // backwards.
          num = num * -1;
        }

      }
      else
      {
        num = 0;
        per = "d";
      }
      return (num != 0);
    }


    /// <summary>
    /// Days in the month of date by the Gregorian leap rule, so February 2000 has 29 days and
    /// February 1900 has 28. The 0 default is never reached, because DateTime months are always 1
    /// to 12.
    /// </summary>
    private int daysThisMonth(DateTime date)
    {
      int numberOfValidDays;
      switch (date.Month)
      {
        case 1:
          numberOfValidDays = 31;
          break;
        case 2:
          if (((date.Year % 4 == 0) && !(date.Year % 100 == 0)) || (date.Year % 400 == 0))
          {
            numberOfValidDays = 29;
          }
          else
          {
            numberOfValidDays = 28;
          }
          break;
        case 3:
          numberOfValidDays = 31;
          break;
        case 4:
          numberOfValidDays = 30;
          break;
        case 5:
          numberOfValidDays = 31;
          break;
        case 6:
          numberOfValidDays = 30;
          break;
        case 7:
          numberOfValidDays = 31;
          break;
        case 8:
          numberOfValidDays = 31;
          break;
        case 9:
          numberOfValidDays = 30;
          break;
        case 10:
          numberOfValidDays = 31;
          break;
        case 11:
          numberOfValidDays = 30;
          break;
        case 12:
          numberOfValidDays = 31;
          break;
        default:
          numberOfValidDays = 0;
          break;
      }
      return numberOfValidDays;
    }

    // modeled after helper class
    private int firstDayOfMonth(int days)
    {
      // Maps a 1-based day number in the fiscal year to the 0-based day offset of its month's
      // first day, with month lengths in weeks of 5-4-4 or 4-4-5 and the first month moved by
      // DaysInFirstWeek - 7. In 4-4-5 mode with no difference, day 60 returns 56.
      int adjustedOffset = calendar.DaysInFirstWeek - 7;

      if (calendar.Mode == CalendarMode.Fiscal544)
      {
        // Day 0 returns minus the length of the year's last month (28 days for 5-4-4, 35 for
        // 4-4-5), which is how setDatesFiscalCalendar reaches into the prior year. Days past the
        // year, and modes other than these two, return 0.
        if (days == 0) return -28;
        else if (days <= 35 + adjustedOffset) return 0;
        else if (days <= 63 + adjustedOffset) return 35 + adjustedOffset;
        else if (days <= 91 + adjustedOffset) return 63 + adjustedOffset;
        else if (days <= 126 + adjustedOffset) return 91 + adjustedOffset;
        else if (days <= 154 + adjustedOffset) return 126 + adjustedOffset;
        else if (days <= 182 + adjustedOffset) return 154 + adjustedOffset;
        else if (days <= 217 + adjustedOffset) return 182 + adjustedOffset;
        else if (days <= 245 + adjustedOffset) return 217 + adjustedOffset;
        else if (days <= 273 + adjustedOffset) return 245 + adjustedOffset;
        else if (days <= 308 + adjustedOffset) return 273 + adjustedOffset;
        else if (days <= 336 + adjustedOffset) return 308 + adjustedOffset;
        else if (days <= 364 + adjustedOffset) return 336 + adjustedOffset;
        else return 0;
      }
      else if (this.calendar.Mode == CalendarMode.Fiscal445)
      {
        if (days == 0) return -35;
        else if (days <= 28 + adjustedOffset) return 0;
        else if (days <= 56 + adjustedOffset) return 28 + adjustedOffset;
        else if (days <= 91 + adjustedOffset) return 56 + adjustedOffset;
        else if (days <= 119 + adjustedOffset) return 91 + adjustedOffset;
        else if (days <= 147 + adjustedOffset) return 119 + adjustedOffset;
        else if (days <= 182 + adjustedOffset) return 147 + adjustedOffset;
        else if (days <= 210 + adjustedOffset) return 182 + adjustedOffset;
        else if (days <= 238 + adjustedOffset) return 210 + adjustedOffset;
        else if (days <= 273 + adjustedOffset) return 238 + adjustedOffset;
        else if (days <= 301 + adjustedOffset) return 273 + adjustedOffset;
        else if (days <= 329 + adjustedOffset) return 301 + adjustedOffset;
        else if (days <= 364 + adjustedOffset) return 329 + adjustedOffset;
        else return 0;
      }
      else return 0;
    }

    // modeled after helper class, but adding param for specific year results
    private bool isLongMonth(int days, int offset, int delta)
    {
      // offset moves the month number before the test (for example -1 to test the month before),
      // and delta is handed to the helper as the first-week difference. 5-4-4 long months are 1,
      // 4, 7 and 10; 4-4-5 long months are 3, 6, 9 and 12.
      int fiscalMonth = helper.GetFiscalMonth(days, delta) + offset;
      if (calendar.Mode == CalendarMode.Fiscal544)
      {
        switch (fiscalMonth)
        {
          case 1:
          case 4:
          case 7:
          case 10:
            return true;
          default:
            return false;
        }
      }
      else if (calendar.Mode == CalendarMode.Fiscal445)
      {
        switch (fiscalMonth)
        {
          case 3:
          case 6:
          case 9:
          case 12:
            return true;
          default:
            return false;
        }
      }
      else return false;
    }
#pragma warning restore 1591

    /// <summary>
    /// Weeks in the first fiscal month: 4 in 4-4-5 mode and 5 otherwise; only the fiscal code reads
    /// it.
    /// </summary>
    private int monthOneWeeks
    {
      get
      {
        if (this.calendar.Mode == CalendarMode.Fiscal445)
        {
          return 4;
        }
        else
        {
          return 5;
        }
      }
    }

    /// <summary>
    /// True only for the 4-4-5 and 5-4-4 modes; fiscal month mode and calendar mode give false.
    /// </summary>
    private bool useFiscalCalendar
    {
      get
      {
        if (this.calendar.Mode == CalendarMode.Fiscal445)
        {
          return true;
        }
        else if (this.calendar.Mode == CalendarMode.Fiscal544)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Low Date value property
    /// </summary>
    public DateTime startdatetime
    {
      // Returns the stored start; DateTime.MinValue when the object was built without a period
      // string.
      get
      {
        return this.startDateTime;
      }
    }

    /// <summary>
    /// High Date value property
    /// </summary>
    public DateTime enddatetime
    {
      get
      {
        return this.endDateTime;
      }
    }


    /// <summary>
    /// Adds the specified unit of measure to a datetime
    /// </summary>
    /// <param name="dt">DateTime to modify</param>
    /// <param name="per">per = unit of measure</param>
    /// <param name="num">num = # of units</param>
    /// <param name="addMillisecond">add a millisecond before subtracting</param>
    /// <returns>The new DateTime</returns>
    private DateTime addPeriod(DateTime dt, string per, int num, bool addMillisecond)
    {

      // With addMillisecond, a backward step first moves dt one millisecond, so an end of
      // 23:59:59.999 becomes the next midnight before going back. Both operands of & are
      // evaluated, which is harmless here.
      if (num < 0 & addMillisecond == true)
      {
        dt = dt.AddMilliseconds(1);
      }

      // Units are "h", "d", "w", "m", "q" and "y"; any other string returns dt unchanged apart
      // from that nudge.
      if (per == "h")
      {
        //Hour
        dt = dt.AddHours(num);
      }
      else if (per == "d")
      {
        // days
        dt = dt.AddDays(num);
      }
      else if (per == "w")
      {
        // weeks
        if (useFiscalCalendar == true)
        {
          dt = dt.AddDays(num * 7);
        }
        else
        {
          dt = dt.AddDays(num * 7);
        }
      }
      else if (per == "m")
      {
        // month
        int month = 0;
        // Fiscal months step 28 or 35 days each, with the running month number counted from the
        // configured fiscal start and wrapped between 12 and 1.
        if (useFiscalCalendar == true)
        {
          TimeSpan diff = dt - cfgFiscalStart;
          month = helper.MonthInFiscalYear(diff.Days);
          int days;
          // Forward steps use bigMonth for the month being left; backward steps use bigPriorMonth,
          // which asks whether the month before is long, so one month back from a 4-4-5 month 4
          // steps 35 days.
          if (num > 0)
          {
            for (int count = 1; count <= num; count++)
            {
              days = 28;
              if (bigMonth(month)) days = 35;
              dt = dt.AddDays(days);
              month++;
              if (month == 13) month = 1;
            }
          }
          else if (num < 0)
          {
            for (int count = 1; count <= -num; count++)
            {
              days = -28;
              if (bigPriorMonth(month)) days = -35;
              dt = dt.AddDays(days);
              month--;
              if (month == 0) month = endofQ4;
            }
          }
        }
        else
        {
          dt = dt.AddMonths(num);
        }
      }
      else if (per == "q")
      {
        //  quarter
        if (useFiscalCalendar == true)
        {
          // Fiscal quarters and years use fixed 91 and 364-day steps and ignore the first-week
          // difference; calendar mode uses AddMonths(3n) and AddYears.
          dt = dt.AddDays(num * 91);
        }
        else
        {
          dt = dt.AddMonths(num * 3);
        }
      }
      else if (per == "y")
      {
        // year
        if (useFiscalCalendar == true)
        {
          dt = dt.AddDays(num * 364);
        }
        else
        {
          return dt.AddYears(num);
        }
      }

      return dt;
    }

    private bool bigPriorMonth(int month)
    {
      if (this.calendar.Mode == CalendarMode.Fiscal445)
      {
        return month == 1 || month == 4 || month == 7 || month == startofQ4;
      }
      else
      {
        return month == 2 || month == 5 || month == 8 || month == 11;
      }
    }

    private bool bigMonth(int month)
    {
      if (this.calendar.Mode == CalendarMode.Fiscal445)
      {
        return month == 3 || month == 6 || month == 9 || month == endofQ4;
      }
      else
      {
        return month == 1 || month == 4 || month == 7 || month == startofQ4;
      }
    }

    /// <summary>
    /// True when either date lies in the fiscal first week, from cfgFiscalStart until one
    /// millisecond before DaysInFirstWeek days later, or when the two dates lie on opposite sides
    /// of it in either order.
    /// </summary>
    private bool includesFirstWeek(DateTime orgDate, DateTime dt)
    {
      DateTime fday;
      DateTime fdayAfterWeeks;
      fday = cfgFiscalStart;
      fdayAfterWeeks = fday.AddDays(calendar.DaysInFirstWeek);
      fdayAfterWeeks = fdayAfterWeeks.AddMilliseconds(-1);

      // The window uses the configured start, not the adjusted one, so it only matches around that
      // configured date.
      if (dt >= cfgFiscalStart && dt <= fdayAfterWeeks || orgDate >= cfgFiscalStart && orgDate <= fdayAfterWeeks)
      {
        return true;
      }
      else
      {
        if (dt > orgDate)
        {
          return orgDate < cfgFiscalStart && dt > fdayAfterWeeks;
        }
        else
        {
          return dt < cfgFiscalStart && orgDate > fdayAfterWeeks;
        }
      }
    }

    /// <summary>
    /// Last millisecond of dt's day; the result has no time zone kind.
    /// </summary>
    private DateTime endOfDay(DateTime dt)
    {
      return new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);
    }

    private int weekDayToday()
    {
      int n;
      // (8 + d - 1) % 7 equals d for every d from 0 to 6, so the result is the plain DayOfWeek
      // number with Sunday as 0.
      n = (8 + (int)dtNow.DayOfWeek - 1) % 7;
      return n;
    }

    private int daysSinceStart()
    {
      int adjustedOffset = calendar.DaysInFirstWeek - 7;

      // Days since adjustedFiscalStart, wrapped by the adjusted year length. With DaysInFirstWeek
      // 3 the length is 360, so 362 days in counts as 2.
      int daysSince = (dtNow - adjustedFiscalStart).Days % (364 + adjustedOffset);

      return daysSince;
    }



    /// <summary>
    /// Sets the range of the period to the default low date through the end of today
    /// </summary>
    private void setDefault()
    {
      // The fallback range for unhandled codes: from the configured default low date to the end of
      // today.
      startDateTime = calendar.DefaultLow;
      endDateTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 23, 59, 59, 999);
    }

    /// <summary>
    /// Period label value
    /// </summary>
    public string PeriodLabel()
    {
      return periodLabel(false);
    }

    /// <summary>
    /// Period label value with a short option
    /// </summary>
    public string PeriodLabel(bool shortLabel)
    {
      return periodLabel(shortLabel);
    }

    /// <summary>
    /// Decodes the stored period the same way as the constructor and returns the matching resource
    /// string.
    /// </summary>
    private string periodLabel(bool shortLabel)
    {
      int pd = period >> 12;

      switch (pd)
      {
        case 0:
          return DateStr.DefLowToToday;
        case 1:
          // Only type 1 is split further; types 0, 2 and 3 return their labels directly.
          int sp = (period >> 6) - (pd << 6);
          int pt = period - (pd << 12) - (sp << 6);

          switch (sp)
          {
            case 0:
              switch (pt)
              {
                case 0:
                  return DateStr.CurrDay;
                case 1:
                  return DateStr.CurrWeek;
                case 2:
                  return DateStr.CurrMonth;
                case 3:
                  return DateStr.CurrQuarter;
                case 4:
                  return DateStr.CurrYear;
              }
              break;
            case 1:
              switch (pt)
              {
                case 0:
                  return DateStr.PrevDay;
                case 1:
                  return DateStr.PrevWeek;
                case 2:
                  if (useFiscalCalendar)
                  {
                    return DateStr.PrevMonthFiscal;
                  }
                  else
                  {
                    return DateStr.PrevMonth;
                  }
                case 3:
                  return DateStr.PrevQuarter;
                case 4:
                  return DateStr.Prev3Months;
                case 5:
                  return DateStr.Prev6Months;
                case 6:
                  return DateStr.PrevYear;
                case 14:
                  return DateStr.PreviousDayWithData;
                case 15:
                  return DateStr.PreviousTwoDays;
                case 16:
                  return DateStr.PreviousSevenDays;
                // Selectors 7 to 13 use the current culture's day names indexed 0 to 6, Sunday
                // first, the same order as the DayOfWeek + 7 cases in setDatesNormal.
                case 7:
                  return DRANERELStrings.GetResourceString(DateStr.PreviousAndDay, CultureInfo.CurrentCulture.DateTimeFormat.DayNames[0]);
                case 8:
                  return DRANERELStrings.GetResourceString(DateStr.PreviousAndDay, CultureInfo.CurrentCulture.DateTimeFormat.DayNames[1]);
                case 9:
                  return DRANERELStrings.GetResourceString(DateStr.PreviousAndDay, CultureInfo.CurrentCulture.DateTimeFormat.DayNames[2]);
                case 10:
                  return DRANERELStrings.GetResourceString(DateStr.PreviousAndDay, CultureInfo.CurrentCulture.DateTimeFormat.DayNames[3]);
                case 11:
                  return DRANERELStrings.GetResourceString(DateStr.PreviousAndDay, CultureInfo.CurrentCulture.DateTimeFormat.DayNames[4]);
                case 12:
                  return DRANERELStrings.GetResourceString(DateStr.PreviousAndDay, CultureInfo.CurrentCulture.DateTimeFormat.DayNames[5]);
                case 13:
                  return DRANERELStrings.GetResourceString(DateStr.PreviousAndDay, CultureInfo.CurrentCulture.DateTimeFormat.DayNames[6]);
              }
              break;
            case 2:
              switch (pt)
              {
                case (int)endingtoday.week:
                  return DateStr.EndTodayWeek;

                case (int)endingtoday.month:
                  return DateStr.EndTodayMonth;
                case (int)endingtoday.quarter:
                  return DateStr.EndTodayQuarter;
                case (int)endingtoday.year:
                  return DateStr.EndTodayYear;
                case (int)endingtoday.months6:
                  return DateStr.EndTodaySixMonths;
              }
              break;
            case 3:
              switch (pt)
              {
                case (int)endingnow.customtime:
                  return DRANERELStrings.GetResourceString(DateStr.EndNowNHours, calendar.LastNHours.ToString());
                case (int)endingnow.day:
                  return DateStr.EndNowDay;
              }
              break;
            case 4:
              // labels for specific periods

              int month = 0;
              // Specific period labels split spec the same way as the date code; month holds the
              // index and is made 1-based before use.
              int num;
              if (spec >> 23 > 0)
              {
                month = spec >> 23;
                num = spec - (month << 23);
              }
              else num = spec;
              bool now = false;
              if (num == 0)
              {
                num = dtNow.Year;
                now = true;
              }
              // Index 0 becomes 1, so labels show week 1, month 1 or quarter 1 for the first
              // period.
              month++;

              switch (pt)
              {
                case 0:
                  if (now)
                  {
                    return DRANERELStrings.GetResourceString(DateStr.SpecificWeek, month.ToString());
                  }
                  else
                  {
                    return DRANERELStrings.GetResourceString(DateStr.SpecificWeekYear, month.ToString(), num.ToString());
                  }
                case 1:
                  string monthName;
                  if (this.useFiscalCalendar)
                  {
                    monthName = DRANERELStrings.GetResourceString(DateStr.SpecificMonthDisplay, month.ToString());
                  }
                  else
                  {
                    // Calendar month names come from year 1 with the "MMMM" format in the current
                    // culture; fiscal months get a numbered label instead.
                    monthName = new DateTime(1, month, 1).ToString("MMMM");
                  }
                  if (now)
                  {
                    return DRANERELStrings.GetResourceString(DateStr.SpecificMonth, monthName);
                  }
                  else
                  {
                    return DRANERELStrings.GetResourceString(DateStr.SpecificMonthYear, monthName, num.ToString());
                  }
                case 2:
                  if (now)
                  {
                    return DRANERELStrings.GetResourceString(DateStr.SpecificQuarter, month.ToString());
                  }
                  else
                  {
                    return DRANERELStrings.GetResourceString(DateStr.SpecificQuarterYear, month.ToString(), num.ToString());
                  }
                case 3:
                  if (now)
                  {
                    return DateStr.CurrYear;
                  }
                  else
                  {
                    return num.ToString();
                  }
              }
              break;
            default:
              // not supported resolution in label
              setDefault();
              // An unknown sub type resets the stored dates to the default range before the label
              // falls through to the error text.
              break;
          }
          break;
        case 2:
          // all data
          return DateStr.AllDates;
        case 3:
          // user defined date range

          if (shortLabel)
          {
            string min, max;
            // A start at exactly midnight prints as a date only; the components are never
            // negative, so their sum is zero only at midnight.
            if (startDateTime.Hour + startDateTime.Minute + startDateTime.Second + startDateTime.Millisecond == 0)
            {
              min = startDateTime.ToShortDateString();
            }
            else
            {
              min = DRANERELStrings.DateTimeToI(startDateTime, this.calendar.TimeResolution);
            }
            // An end at exactly 23:59:59.999 prints as a date only; any other end includes the
            // time at the configured resolution.
            if (endDateTime.Hour == 23 && endDateTime.Minute == 59 && endDateTime.Second == 59 && endDateTime.Millisecond == 999)
            {
              max = endDateTime.ToShortDateString();
            }
            else
            {
              max = DRANERELStrings.DateTimeToI(endDateTime, this.calendar.TimeResolution);
            }

            return DRANERELStrings.GetResourceString(DateStr.UserDefinedShort, min, max);
          }
          else
          {
            return DRANERELStrings.GetResourceString(DateStr.UserDefined, DRANERELStrings.DateTimeToI(startDateTime, calendar.TimeResolution), DRANERELStrings.DateTimeToI(endDateTime, calendar.TimeResolution));
          }
      }

      // Reached for types above 3 and for type 1 codes with no label case.
      return "Error - missed all defined date periods";
    }

    /// <summary>
    /// Returns the date range DisplayString for the run option
    /// </summary>
    /// <returns>Full date range</returns>
    /// <remarks>Formatted per system date format</remarks>
    public string DisplayString()
    {
      int pd = this.period >> 12;
      if (pd == 2)
      {
        return string.Empty;
      }

      // 4174 decodes to type 1, sub type 1, selector 14, the selector setDatesNormal treats as the
      // previous day; it is shown by name instead of as dates.
      if (this.period == 4174)
      {
        return DateStr.PreviousDayWithData;
      }

      // Both ends are formatted at the configured time resolution and placed in the range resource
      // text.
      string min = DRANERELStrings.DateTimeToI(this.startDateTime, this.calendar.TimeResolution);
      string max = DRANERELStrings.DateTimeToI(this.endDateTime, this.calendar.TimeResolution);
      return DRANERELStrings.GetResourceString(Properties.Resources.To, min, max);
    }

    /// <summary>
    /// Where clause query string to bind to a SQL query
    /// </summary>
    /// <param name="table">Name of the data table to use in the query</param>
    public string PeriodSQL(string table = "")
    {
      // Type 2 (all dates) gets no where clause, so callers receive an empty string rather than a
      // range over the extreme dates.
      int pd = this.period >> 12;
      if (pd == 2)
      {
        return string.Empty;
      }

      // With a table name the column becomes "name.DATETIME", otherwise just "DATETIME"; both
      // bounds are inclusive and quoted.
      string tblArgtoSQL = "DATETIME";
      if (table.Length > 0)
      {
        tblArgtoSQL = table + "." + tblArgtoSQL;
      }


      // Only the first 16 digits of the packed date text are used.
      return tblArgtoSQL + " >= '" + DRANERELStrings.DateToStr(this.startDateTime).Substring(0, 16) + "' AND " + tblArgtoSQL + " <= '" + DRANERELStrings.DateToStr(endDateTime).Substring(0, 16) + "'";
    } // PeriodSQL


    public string UpdateSQL(string sql, string table = "")
    {
      // Replaces the bounds in a clause built by PeriodSQL with this object's dates. The last
      // match of each column prefix is used, and only when a quote follows the 16 characters after
      // it; otherwise that part is left unchanged.
      string ret = sql;

      // replaces the low/high date values in a where clause made by PeriodSQL
      string tblArg = "DATETIME";
      if (table.Length > 0)
      {
        tblArg = table + "." + tblArg;
      }
      // The table argument must match the one given to PeriodSQL, or the prefixes will not be
      // found.
      string look = tblArg + " >= '";
      int loc = ret.LastIndexOf(look);
      if (loc >= 0 && ret.Substring(loc + look.Length + 16, 1) == "'")
      {
        ret = ret.Substring(0, loc + look.Length) + DRANERELStrings.DateToStr(this.startDateTime).Substring(0, 16) + ret.Substring(loc + look.Length + 16);
      }

      look = tblArg + " <= '";
      loc = ret.LastIndexOf(look);
      if (loc >= 0 && ret.Substring(loc + look.Length + 16, 1) == "'")
      {
        ret = ret.Substring(0, loc + look.Length) + DRANERELStrings.DateToStr(this.endDateTime).Substring(0, 16) + ret.Substring(loc + look.Length + 16);
      }

      return ret;

    } // UpdateSQL


    /// <summary>
    /// The string overloads parse the date with StrToDate, then go through the private
    /// periodNumber.
    /// </summary>
    public int PeriodNumber(string dateTimeAsIntString, PeriodSpecific periodType)
    {
      return this.periodNumber(dateTimeAsIntString, periodType, false);
    }

    public int PeriodNumber(string dateTimeAsIntString, PeriodSpecific periodType, bool adjustForWeek, int shiftoffsetminutes)
    {
      return this.periodNumber(dateTimeAsIntString, periodType, adjustForWeek, shiftoffsetminutes);
    }

    public int PeriodNumber(string dateTimeAsIntString, PeriodSpecific periodType, bool adjustForWeek)
    {
      return this.periodNumber(dateTimeAsIntString, periodType, adjustForWeek);
    }

    /// <summary>
    /// Gets the number of periods between two dates based on calendar config
    /// </summary>
    /// <param name="startDate">startDate of intial data sample</param>
    ///  <param name="checkDate">endDate of period measure</param>
    /// <param name="period">Calendar numeric setting (Year, Month, Quarter, Week, etc.)</param>
    /// <returns>Number of periods</returns>
    public int PeriodNumber(object startDate, object checkDate, int period)
    {
      // Counts the periods from startDate to checkDate, inclusive. Period codes: -1 hours, 0 days,
      // 1 weeks, 2 months, 3 quarters, 4 years, 6 to 9 buckets of 5, 10, 15 or 20 minutes, other
      // values above 9 buckets of 30 minutes. 5 and values above 1000 return 0, and values below
      // -1 count weeks.
      int val = 0;
      if (period == 5 || period > 1000)
      {
        return val;
      }

      DateTime lo = DateTime.MaxValue;
      DateTime hi = DateTime.MaxValue;

      // Null or NA values, or text neither parser accepts, return 0.
      if (startDate != null && !(startDate.GetType() == typeof(NA)) && checkDate != null && !(checkDate.GetType() == typeof(NA)))
      {
        bool attempt = false;

        // check for the long date format
        long lo15, hi15;
        // Positive long values are read as packed date strings first; only if that fails is
        // general date text tried.
        if (long.TryParse(startDate.ToString(), out lo15) && long.TryParse(checkDate.ToString(), out hi15))
        {
          if (lo15 > 0 && hi15 > 0)
          {
            lo = DRANERELStrings.StrToDate(lo15.ToString());
            hi = DRANERELStrings.StrToDate(hi15.ToString());
            attempt = true;
          }
        }

        if (attempt == false)
        {
          attempt = DateTime.TryParse(startDate.ToString(), out lo) && DateTime.TryParse(checkDate.ToString(), out hi);
        }

        if (attempt)
        {
          // Hours and days count whole units between the dates, plus one when hi is not before lo.
          // Jan 1 00:00 to Jan 3 12:00 gives 2 + 1 = 3 days.
          if (period == -1)
          {
            // hours
            val = (int)hi.Subtract(lo).TotalHours;
            if (hi >= lo)
            {
              val++;
            }
          }
          else if (period == 0)
          {
            // days
            val = hi.Subtract(lo).Days;
            if (hi >= lo) val++;
          }
          else if (period > 5)
          {
            // minute intervals
            val = (int)hi.Subtract(lo).TotalMinutes;

            if (hi >= lo)
            {
              val++;
            }


            // Minute counts are divided into buckets. 10:00 to 10:29 with code 6 gives (29 + 1) /
            // 5 = 6.
            switch (period)
            {
              case 6:
                val = val / 5;
                break;

              case 7:
                val = val / 10;
                break;

              case 8:
                val = val / 15;
                break;

              case 9:
                val = val / 20;
                break;

              default:
                val = val / 30;
                break;
            }
          }
          else
          {
            // Weeks, months and quarters subtract in-year numbers, add one, then add 52, 12 or 4
            // per year between. Nov 2023 to Feb 2024 gives 2 - 11 + 1 + 12 = 4 months.
            PeriodSpecific periodSel = PeriodSpecific.Week;

            if (period == 2)
            {
              periodSel = PeriodSpecific.Month;
            }

            if (period == 3)
            {
              periodSel = PeriodSpecific.Quarter;
            }

            if (period == 4)
            {
              periodSel = PeriodSpecific.Year;
            }

            // Only week counting uses the full-week rule, both for the in-year numbers and for the
            // year numbers below.
            bool adjustForWeek = periodSel == PeriodSpecific.Week ? true : false;
            int loSeg = this.periodNumber(DRANERELStrings.DateToStr(lo), periodSel, adjustForWeek);
            int hiSeg = this.periodNumber(DRANERELStrings.DateToStr(hi), periodSel, adjustForWeek);
            val = hiSeg - loSeg;

            if (hi >= lo)
            {
              val++;
            }

            // add the periods of the years in between
            if (periodSel != PeriodSpecific.Year)
            {
              int loPG = this.periodNumber(DRANERELStrings.DateToStr(lo), PeriodSpecific.Year, adjustForWeek);
              int hiPG = this.periodNumber(DRANERELStrings.DateToStr(hi), PeriodSpecific.Year, adjustForWeek);
              if (loPG != hiPG)
              {
                switch (periodSel)
                {
                  case PeriodSpecific.Week:
                    val = val + ((hiPG - loPG) * 52);
                    break;
                  case PeriodSpecific.Month:
                    val = val + ((hiPG - loPG) * 12);
                    break;
                  case PeriodSpecific.Quarter:
                    val = val + ((hiPG - loPG) * 4);
                    break;
                }
              }
            }
          }
        }
      }
      return val;
    } // ends PeriodNumber


    /// <summary>
    /// Gets the period number of a date based on calendar config
    /// </summary>
    /// <param name="dateTime">date as long date string or DateTime; otherwise now is used</param>
    /// <param name="periodType">Year, Month, Quarter or Week</param>
    /// <param name="adjustForWeek">use full weeks at the start of the year</param>
    /// <returns>Period number</returns>
    private int periodNumber(object dateTime, PeriodSpecific periodType, bool adjustForWeek)
    {
      return periodNumber(dateTime, periodType, adjustForWeek, 0);
    }

    private int periodNumber(object dateTime, PeriodSpecific periodType, bool adjustForWeek, int shiftminuteoffset)
    {
      // Strings are parsed as packed dates and DateTime values are used directly; any other object
      // falls back to dtNow.
      DateTime dt = dtNow;

      if ((dateTime is string))
      {
        dt = DRANERELStrings.StrToDate(dateTime.ToString());
      }
      else if (dateTime is DateTime)
      {
        dt = (DateTime)dateTime;
      }

      // The minute shift is applied before any numbering, so a shifted time near midnight can
      // count in the next or previous period.
      dt = dt.AddMinutes(shiftminuteoffset);

      int pd;
      switch (periodType)
      {
        case PeriodSpecific.Year:
          if (useFiscalCalendar)
          {
            // Fiscal year numbers start from the configured start's year, plus one when it does
            // not start in January. Day offsets before the start count back in 364-day years; from
            // 358 + DaysInFirstWeek on they count forward. With DaysInFirstWeek 7, offsets 0 to
            // 364 give the base year and 365 the next.
            TimeSpan fiscalAdjust = dt - this.cfgFiscalStart;
            int spyear = fiscalAdjust.Days;
            int adjustedyear = cfgFiscalStart.Year;

            if (this.cfgFiscalStart.Month > 1)
            {
              adjustedyear++;
            }

            if (spyear < 0)
              return adjustedyear - ((-spyear - 1) / 364) - 1;
            else if (spyear >= 358 + calendar.DaysInFirstWeek)
              return adjustedyear + (((spyear - (357 + calendar.DaysInFirstWeek)) - 1) / 364) + 1;
            return adjustedyear;
          }
          else
          {
            // Fiscal month years are named by the calendar year they end in. With start month 7,
            // August 2024 is 2025 and March 2024 is 2024.
            if (calendar.Mode == CalendarMode.FiscalMonth)
            {
              pd = dt.Year;
              if (dt.Month >= firstMonthInYear && firstMonthInYear > 1)
              {
                pd = pd + 1;
              }
              return pd;
            }
            else
            {
              // With full-week numbering, a January date whose week number is above 50 belongs to
              // the previous year's last week.
              if (adjustForWeek)
              {
                // shifted for the first or last day of the year
                int week;
                if (calendar.FirstDayOfWeek == 0)
                  week = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFullWeek, DayOfWeek.Sunday);
                else
                  week = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday);
                if (week > 50 && dt.Month == 1)
                {
                  return dt.Year - 1;
                }
              }
              // non-adjusted
              return dt.Year;
            }
          }
        case PeriodSpecific.Month:
          if (useFiscalCalendar)
          {
            TimeSpan fiscalAdjust = dt - this.cfgFiscalStart;
            return this.helper.MonthInFiscalYear(fiscalAdjust.Days);
          }
          else
          {
            if (calendar.Mode == CalendarMode.FiscalMonth)
            {
              // Fiscal month mode counts months from the start month. With start month 7, August
              // is 2 and March is 12 - 7 + 1 + 3 = 9.
              if (dt.Month >= firstMonthInYear)
                return (dt.Month) - firstMonthInYear + 1;
              else
                return ((12 - firstMonthInYear + 1) + dt.Month);
            }
            else return dt.Month;
          }
        case PeriodSpecific.Quarter:
          // Quarters group the month number from this method in threes, so in fiscal month mode
          // they follow the fiscal year too.
          pd = this.periodNumber(dt, PeriodSpecific.Month, false);
          if (pd >= 1 && pd <= endofQ1)
          {
            return 1;
          }
          else if (pd >= 4 && pd <= endofQ2)
          {
            return 2;
          }
          else if (pd >= 7 && pd <= endofQ3)
          {
            return 3;
          }
          else
          {
            return 4;
          }
        case PeriodSpecific.Week:
          if (useFiscalCalendar == true)
          {
            // 4-4-5/5-4-4 weeks come from the helper. Other modes use the current UI culture's
            // week of year: full-week numbering with the configured first day, or first-day
            // numbering with a Sunday start.
            TimeSpan fiscalAdjust = dt - this.cfgFiscalStart;
            return this.helper.WeekInFiscalYear(fiscalAdjust.Days);
          }
          else
          {
            int week;
            if (adjustForWeek)
            {
              // shifted for the first or last day of the year
              if (calendar.FirstDayOfWeek == 0)
                week = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFullWeek, DayOfWeek.Sunday);
              else
                week = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday);
            }
            else
            {
              // non-adjusted
              week = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
            }

            // count weeks from the fiscal start month
            if (calendar.Mode == CalendarMode.FiscalMonth)
            {
              // Fiscal month mode renumbers weeks so the fiscal start month's week is 1; earlier
              // weeks in the calendar year wrap to 53 - delta + week.
              int delta = CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(new DateTime(dt.Year, firstMonthInYear, 1), CalendarWeekRule.FirstFullWeek, DayOfWeek.Sunday);
              if (week >= delta)
              {
                week -= (delta - 1);
              }
              else
              {
                week = 53 - delta + week;
              }
            }
            return week;
          }
        default:
          return 0;
      }
    } // end PeriodNumber

    /// <summary>
    /// Day number within the year for a packed date after a minute shift, counted the same way as
    /// periodNumber for each mode.
    /// </summary>
    public int DayOfYear(string dateTimeAsLongStr, int shiftminuteoffset)
    {
      DateTime dt = DRANERELStrings.StrToDate(dateTimeAsLongStr);

      dt = dt.AddMinutes(shiftminuteoffset);

      if (useFiscalCalendar == true)
      {
        TimeSpan fiscalAdjust = dt - this.cfgFiscalStart;
        int day = fiscalAdjust.Days + 1;
        // Negative offsets wrap into the previous fiscal year: day 0 gives 364 and day -1 gives
        // 363, since C# % keeps the sign of the left operand.
        if (day <= 0)
          return 364 + (day % 364);
        else if (day >= 358 + calendar.DaysInFirstWeek)
        {
          day -= (357 + calendar.DaysInFirstWeek);
          return day % 364;
        }
        return day;
      }
      else
      {
        // Fiscal month mode counts days from the 1st of the fiscal start month in the date's
        // calendar year, 1-based. Earlier dates count from the previous year's start, using 366 or
        // 367 depending on whether the date's year is a leap year.
        if (calendar.Mode == CalendarMode.FiscalMonth && firstMonthInYear > 1)
        {
          int year = dt.Year;
          DateTime firstOfYear = new DateTime(year, adjustedFiscalStart.Month, 1);
          TimeSpan diff = dt - firstOfYear;
          if (diff.Days >= 0)
          {
            return diff.Days + 1;
          }
          else
          {
            if (CultureInfo.CurrentUICulture.Calendar.IsLeapYear(year))
            {
              return 367 + diff.Days;
            }
            else
            {
              return 366 + diff.Days;
            }
          }
        }
        else return dt.DayOfYear;
      }
    }

    /// <summary>
    /// Date of a day of a calendar year
    /// </summary>
    /// <param name="year"></param>
    /// <param name="day"></param>
    /// <returns></returns>
    public DateTime ReverseDayOfYearNotFiscal(int year, int day)
    {
      // Day 1 gives Jan 1 of the year, and larger days count forward; values past the year's
      // length spill into the next year.
      return new DateTime(year, 1, 1).AddDays(day - 1);
    }

    /// <summary>
    /// Low date value as long date string
    /// </summary>
    public string LowAsLongStr()
    {
      // Both string forms come from DateToStr, the same packed format PeriodSQL and the
      // multi-period keys use.
      return DRANERELStrings.DateToStr(this.startDateTime);
    }

    /// <summary>
    /// High date value as long date string
    /// </summary>
    public string HighAsLongStr()
    {
      return DRANERELStrings.DateToStr(this.endDateTime);
    }

    /// <summary>
    /// Describes a multiple-period expression in words: the number of reports, their length and the
    /// overall first and last dates. Parse errors and oversize ranges return their message text
    /// instead.
    /// </summary>
    public string MultiplePeriodExpression(string periodInfo)
    {
      string interval = string.Empty;
      int num = 0, dur = 0, sel = 0;
      bool forward = false;
      DateTime date = dtNow;

      // initMultDates returns an empty string on success, so any text is an error message to show
      // as is.
      string ret = this.initMultDates(periodInfo, ref interval, ref num, ref dur, ref sel, ref forward, ref date);
      if (ret.Length > 0)
      {
        return ret;
      }

      DateTime startDate, endDate;
      bool tooBig;
      this.calculateDates(interval, num, dur, forward, sel, date, out startDate, out endDate, out tooBig);
      if (tooBig)
      {
        return DateStr.DateRangeTooLarge;
      }

      // calculateDates works in offset time for day-based units; the offset is removed here so the
      // text shows plain dates.
      if (interval != "h")
      {
        endDate = endDate - this.calendar.PeriodOffset;
        startDate = startDate - this.calendar.PeriodOffset;
      }

      string prefix = "";
      // A duration of 1 takes the singular unit name, any other the plural; names are lowercased.
      if (dur == 1)
      {
        switch (interval)
        {
          case "h":
            prefix = DateStr.Hour.ToLower();
            break;
          case "d":
            prefix = DateStr.Day.ToLower();
            break;
          case "w":
            prefix = DateStr.Week.ToLower();
            break;
          case "m":
            prefix = DateStr.Month.ToLower();
            break;
          case "q":
            prefix = DateStr.Quarter.ToLower();
            break;
          case "y":
            prefix = DateStr.Year.ToLower();
            break;
        }
      }
      else
      {
        switch (interval)
        {
          case "h":
            prefix = DateStr.Hours.ToLower();
            break;
          case "d":
            prefix = DateStr.Days.ToLower();
            break;
          case "w":
            prefix = DateStr.Weeks.ToLower();
            break;
          case "m":
            prefix = DateStr.Months.ToLower();
            break;
          case "q":
            prefix = DateStr.Quarters.ToLower();
            break;
          case "y":
            prefix = DateStr.Years.ToLower();
            break;
        }
      }

      // Hourly expressions show the time beside each date; all others show dates only.
      if (interval == "h")
      {
        // hours show the time as well
        string format = DRANERELStrings.DateTimeFormat(false, TimeFormat.Minute);
        if (num == 1)
        {
          return DRANERELStrings.GetResourceString(DateStr.GenerateOneReport, dur.ToString(), prefix, startDate.ToString("d") + " " + startDate.ToString(format), endDate.ToString("d") + " " + endDate.ToString(format));
        }
        else
        {
          return DRANERELStrings.GetResourceString(DateStr.GenerateMultipleReports, num.ToString(), dur.ToString(), prefix, startDate.ToString("d") + " " + startDate.ToString(format), endDate.ToString("d") + " " + endDate.ToString(format));
        }
      }
      else
      {
        if (num == 1)
        {
          return DRANERELStrings.GetResourceString(DateStr.GenerateOneReport, dur.ToString(), prefix, startDate.ToString("d"), endDate.ToString("d"));
        }
        else
        {
          return DRANERELStrings.GetResourceString(DateStr.GenerateMultipleReports, num.ToString(), dur.ToString(), prefix, startDate.ToString("d"), endDate.ToString("d"));
        }
      }
    }

    /// <summary>
    /// Finds the overall span of a multiple-period expression. Forward expressions fix the start
    /// and count forward; backward ones fix the end and count back. The anchor comes from a
    /// specific date, a packed period code or now.
    /// </summary>
    private void calculateDates(string interval, int num, int dur, bool forward, int sel, DateTime date, out DateTime loDT, out DateTime hiDT, out bool tooBig)
    {
      loDT = dtNow;
      hiDT = dtNow;
      string periodType = string.Empty;
      // Forward selectors name periods whose start is the anchor; any selector without a case
      // leaves the code empty, so the start stays at dtNow.
      if (forward)
      {
        switch (sel)
        {
          case 0:
            // specific date, long format
            periodType = DRANERELStrings.DateToStr(date);

            break;
          case 1:
            periodType = "4100";
            break;
          case 2:
            periodType = "4099";
            break;
          case 3:
            periodType = "4098";
            break;
          case 4:
            periodType = "4097";
            break;
          case 5:
            periodType = "4166";
            break;
          case 6:
            periodType = "4163";
            break;
          case 7:
            periodType = "4162";
            break;
          case 8:
            periodType = "4161";
            break;
        }
      }
      else
      {
        // Backward selector 2 anchors at the end of the current unit and 3 at the end of the
        // previous one, chosen by interval. 4096, for example, decodes as type 1, sub type 0,
        // selector 0: today.
        switch (sel)
        {
          case 0:
            // specific date, long format
            periodType = DRANERELStrings.DateToStr(date);

            break;
          case 1:
            // from now
            if (interval == "h")
            {
              periodType = "h";
            }
            else
            {
              // "From now" with a day-based unit leaves the code empty, so the end stays at dtNow
              // and the start moves a day later below.
              periodType = string.Empty;
            }
            break;
          case 2:
            // end of the previous period
            switch (interval)
            {
              case "h":
                periodType = "h";
                break;
              case "d":
                periodType = "4096";
                break;
              case "w":
                periodType = "4097";
                break;
              case "m":
                periodType = "4098";
                break;
              case "q":
                periodType = "4099";
                break;
              case "y":
                periodType = "4100";
                break;
            }
            break;
          case 3:
            switch (interval)
            {
              case "h":
                periodType = "h";
                break;
              case "d":
                periodType = "4160";
                break;
              case "w":
                periodType = "4161";
                break;
              case "m":
                periodType = "4162";
                break;
              case "q":
                periodType = "4163";
                break;
              case "y":
                periodType = "4166";
                break;
            }
            break;
        }
      }

      // Anchors for day-based units are moved by the period offset; hourly anchors are not.
      TimeSpan timeOfDay = interval == "h" ? TimeSpan.FromMinutes(0) : calendar.PeriodOffset;
      if (periodType.Length > 4)
      {
        // long date string

        if (forward)
        {
          // A specific date longer than four characters is a packed date. Forward uses it as the
          // start; backward keeps its date or hour digits and appends fixed digits to reach the
          // end of that day or hour.
          loDT = DRANERELStrings.StrToDate(periodType) + timeOfDay;
        }
        else
        {
          if (interval == "h")
          {
            periodType = periodType.Substring(0, 10) + "5959999";
          }
          else
          {
            periodType = periodType.Substring(0, 8) + "235959999";
          }
          hiDT = DRANERELStrings.StrToDate(periodType) + timeOfDay;
        }
      }
      else if (periodType.Length == 4)
      {
        // use the dates of the period
        DRANERELPeriod period = new DRANERELPeriod(calendar, periodType + "|0|0|0", dtNow);

        // Four-character codes are resolved by a new instance with the same calendar and instant,
        // taking its start when forward and its end when backward.
        if (forward)
        {
          loDT = DRANERELStrings.StrToDate(period.LowAsLongStr());
        }
        else
        {
          hiDT = DRANERELStrings.StrToDate(period.HighAsLongStr());
        }
      }
      else if (periodType == "h")
      {
        // Hourly backward anchors: selector 1 is now, 2 the end of the current hour, 3 the end of
        // the previous hour.
        switch (sel)
        {
          case 1:
            // now
            hiDT = new DateTime(dtNow.Ticks);
            break;
          case 2:

            // current hour
            hiDT = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, 59, 59, 999);
            break;
          case 3:

            // last hour
            hiDT = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, 59, 59, 999).AddHours(-1);
            break;
        }
      }

      tooBig = false;
      // Any exception while stepping, such as passing the DateTime range with 1000 periods of 1000
      // years, sets tooBig; the dates then hold whatever was reached.
      try
      {
        if (forward)
        {
          // The span covers num times dur units; the end is one millisecond before the next hour,
          // or one day before the next day-based start.
          if (interval == "h")
          {
            hiDT = this.addPeriod(loDT, interval, num * dur, true).AddMilliseconds(-1);
          }
          else
          {
            hiDT = this.addPeriod(loDT, interval, num * dur, true).AddDays(-1);
          }
        }
        else
        {
          // Month-end handling as in the constructor: if hi is the last day of a month, the step
          // is taken from the next day, so month stepping stays on month ends.
          if (this.periodNumber(hiDT, PeriodSpecific.Month, true) < this.periodNumber(hiDT.AddDays(1), PeriodSpecific.Month, true))
          {
            // last day of a month
            loDT = this.addPeriod(hiDT.AddDays(1), interval, -1 * num * dur, true);
          }
          else
          {
            loDT = this.addPeriod(hiDT, interval, -1 * num * dur, true);

          }
          // "From now" with day units starts the day after the computed start, so the span does
          // not include an extra partial day.
          if (sel == 1 && interval != "h")
          {
            loDT = loDT.AddDays(1);
          }
        }

        // move back the ending date if it happens to start on a weekend but should start in the previous week and vice versa
        handleFirstWeek(interval, forward, ref loDT, ref hiDT);
      }
      catch (Exception)
      {
        tooBig = true;
      }
    }

    /// <summary>
    /// Corrects for the short fiscal first week in 4-4-5/5-4-4 mode for units longer than a day. A
    /// forward span touching that week moves its end back by 7 - DaysInFirstWeek days; a backward
    /// span moves its start forward by as much.
    /// </summary>
    private void handleFirstWeek(string interval, bool forward, ref DateTime loDT, ref DateTime hiDT)
    {
      if (useFiscalCalendar == true && interval != "d" && interval != "h")
      {
        if (includesFirstWeek(loDT, hiDT) == true)
        {
          if (forward)
          {
            hiDT = hiDT.AddDays(calendar.DaysInFirstWeek - 7);
          }
          else
          {
            loDT = loDT.AddDays(7 - calendar.DaysInFirstWeek);
          }
        }
      }
    }

    /// <summary>
    /// Returns one SQL clause and key per sub-period, in stepping order. Parse errors and oversize
    /// spans give an empty list.
    /// </summary>
    public List<MultDate> MultiplePeriodSQL(string periodInfo, string dataTbl)
    {
      List<MultDate> sels = new List<MultDate>();
      string interval = string.Empty;
      int num = 0, dur = 0, sel = 0;
      bool forward = false;
      DateTime date = dtNow;

      string ret = this.initMultDates(periodInfo, ref interval, ref num, ref dur, ref sel, ref forward, ref date);
      if (ret.Length > 0)
      {
        return sels;
      }

      DateTime startDate, endDate;
      bool tooBig = false;
      this.calculateDates(interval, num, dur, forward, sel, date, out startDate, out endDate, out tooBig);

      // Offsets are removed for the stepping and added back for each sub-period by multPeriodSQL,
      // so the period boundaries fall on plain dates.
      if (tooBig == false)
      {
        // ends are adjusted by the time offset
        if (interval != "h")
        {
          startDate = startDate - this.calendar.PeriodOffset;
          endDate = endDate - this.calendar.PeriodOffset;
        }

        // With more than one period, the first sub-period is cut from the anchored end of the
        // overall span; with one period, the whole span is used.
        if (num > 1)
        {
          this.setFirstPeriod(interval, num, dur, forward, ref startDate, ref endDate);
        }

        // Forward expressions list periods from the earliest on; backward ones list from the
        // latest back.
        for (int count = 0; count < num; count++)
        {
          sels.Add(this.multPeriodSQL(startDate, endDate, dataTbl, interval));
          if (count < num - 1)
          {
            this.setNextPeriod(interval, dur, forward, ref startDate, ref endDate);
          }
        }
      }

      return sels;
    }

    /// <summary>
    /// Reapplies the period offset, less a day when it is 12 hours or more as in the constructor.
    /// The key uses type 3 (12288 is 3 &lt;&lt; 12), so passing it to the constructor gives this
    /// exact fixed range.
    /// </summary>
    private MultDate multPeriodSQL(DateTime loDT, DateTime hiDT, string dataTbl, string interval)
    {
      if (interval != "h")
      {
        loDT = loDT + calendar.PeriodOffset;
        hiDT = hiDT + calendar.PeriodOffset;
        if (calendar.PeriodOffset.TotalHours >= 12)
        {
          loDT = loDT.AddDays(-1);
          hiDT = hiDT.AddDays(-1);
        }
      }

      string sql = dataTbl + ".DATETIME >= '" + DRANERELStrings.DateToStr(loDT) + "' And " + dataTbl + ".DATETIME <= '" + DRANERELStrings.DateToStr(hiDT) + "'";
      string key = "12288|0|" + DRANERELStrings.DateToStr(loDT) + "|" + DRANERELStrings.DateToStr(hiDT);
      MultDate sel = new MultDate(sql, key);
      return sel;
    }

    /// <summary>
    /// Moves to the adjacent sub-period of dur units. Hourly periods join at the millisecond;
    /// day-based ones run from midnight to 23:59:59.999, and the next one starts the day after the
    /// previous end.
    /// </summary>
    private void setNextPeriod(string interval, int dur, bool forward, ref DateTime loDT, ref DateTime hiDT)
    {
      if (interval == "h")
      {
        if (forward)
        {
          // Forward hourly: the next period starts one millisecond after the previous end and ends
          // one millisecond before dur hours later.
          loDT = hiDT.AddMilliseconds(1);
          hiDT = this.addPeriod(loDT, interval, dur, false).AddMilliseconds(-1);
        }
        else
        {
          hiDT = loDT.AddMilliseconds(-1);
          loDT = this.addPeriod(hiDT, interval, -dur, false).AddMilliseconds(1);
        }
      }
      else
      {
        if (forward)
        {
          // Forward day-based: the next start is midnight after the previous end, and the new end
          // is the last millisecond of the day before the next boundary.
          loDT = new DateTime(hiDT.Year, hiDT.Month, hiDT.Day);
          loDT = loDT.AddDays(1);
          hiDT = this.addPeriod(loDT, interval, dur, true);
          hiDT = new DateTime(hiDT.Year, hiDT.Month, hiDT.Day, 23, 59, 59, 999);
          hiDT = hiDT.AddDays(-1);
        }
        else
        {
          // Backward day-based: the next end is the last millisecond of the day before the
          // previous start, and the start is the midnight dur units before it.
          hiDT = new DateTime(loDT.Year, loDT.Month, loDT.Day, 23, 59, 59, 999);
          hiDT = hiDT.AddDays(-1);

          loDT = this.addPeriod(hiDT, interval, -dur, true);
          loDT = new DateTime(loDT.Year, loDT.Month, loDT.Day);
        }

        // move back the ending date if it happens to start on a weekend but should start in the previous week and vice versa
        handleFirstWeek(interval, forward, ref loDT, ref hiDT);
      }
    }

    /// <summary>
    /// Cuts the first sub-period of dur units from the anchored end. Forward sets a new end,
    /// backward a new start.
    /// </summary>
    private void setFirstPeriod(string interval, int num, int dur, bool forward, ref DateTime loDT, ref DateTime hiDT)
    {
      if (forward)
      {
        hiDT = this.addPeriod(loDT, interval, dur, true);
        if (interval == "h")
        {
          hiDT = hiDT.AddMilliseconds(-1);
        }
        else
        {
          hiDT = new DateTime(hiDT.Year, hiDT.Month, hiDT.Day, 23, 59, 59, 999);
          hiDT = hiDT.AddDays(-1);
        }
      }
      else
      {
        loDT = this.addPeriod(hiDT, interval, -dur, true);
        // A backward start that is not at midnight moves up to the next midnight, so the first
        // period begins on a whole day.
        if (interval != "h" && (!(loDT.Hour <= 0 && loDT.Minute <= 0 && loDT.Second <= 0) || loDT.Millisecond > 0))
        {
          loDT = new DateTime(loDT.Year, loDT.Month, loDT.Day, 0, 0, 0, 0);
          loDT = loDT.AddDays(1);
        }
      }

      // move back the ending date if it happens to start on a weekend but should start in the previous week and vice versa
      handleFirstWeek(interval, forward, ref loDT, ref hiDT);
    }

    /// <summary>
    /// Parses "interval:count:duration:direction:selector:x:date". At least seven fields are
    /// required. Interval is one of h, d, w, m, q, y; count and duration run 1 to 1000. Direction
    /// "t" means forward and the selector must not be negative. The sixth field is not read.
    /// </summary>
    private string initMultDates(string periodInfo, ref string interval, ref int num, ref int dur, ref int sel, ref bool forward, ref DateTime date)
    {
      // Every failure returns a resource message; success returns an empty string, which callers
      // check by length.
      string[] segs = periodInfo.Split(':');
      if (segs.Length < 7)
      {
        return DRANERELStrings.GetResourceString(DateStr.InvalidMultExpr, periodInfo);
      }

      interval = segs[0];
      if (interval.Length != 1 || !"hdwmqy".Contains(interval))
      {
        return DateStr.InvalidMultPeriods;
      }

      // number of periods
      if (!int.TryParse(segs[1], out num) || num < 1 || num > 1000)
      {
        return DateStr.InvalidMultNumber;
      }

      // duration
      if (!int.TryParse(segs[2], out dur) || dur < 1 || dur > 1000)
      {
        return DateStr.InvalidMultDuration;
      }

      forward = false;
      if (segs.Length > 3)
      {
        forward = segs[3] == "t";
      }

      if (!int.TryParse(segs[4], out sel) || sel < 0)
      {
        return DateStr.InvalidMultDirection;
      }

      // Only selector 0 needs the date field: "0" or empty is rejected, and a parse result of
      // DateTime.MaxValue is treated as invalid.
      if (sel == 0)
      {
        if (segs[6] == "0" || segs[6].Length == 0)
        {
          return DateStr.NoDate;
        }

        date = DRANERELStrings.StrToDate(segs[6]);
        if (date == DateTime.MaxValue)
        {
          return DateStr.InvalidDate;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// True when the period is a user defined date range
    /// </summary>
    public bool FixedRange()
    {
      // Type 3 is the only type whose dates come straight from the period string.
      int pd = this.period >> 12;

      if (pd == 3)
      {
        // user defined date range
        return true;
      }
      return false;
    }

    /// <summary>
    /// The start or end of the first or last scheduled IS whether it's forward or not
    /// </summary>
    public DateTime MultiplePeriodStartOrEndDate(string periodInfo)
    {
      // Returns the anchored end of a multiple-period expression: the start when forward, the end
      // when backward, without the offset. A parse error gives DateTime.MinValue, and the oversize
      // flag is not checked.
      string interval = string.Empty;
      int num = 0, dur = 0, sel = 0;
      bool forward = false;
      DateTime date = dtNow;

      string ret = this.initMultDates(periodInfo, ref interval, ref num, ref dur, ref sel, ref forward, ref date);
      if (ret.Length > 0)
      {
        return DateTime.MinValue;
      }

      bool tooBig;
      DateTime startDate, endDate;
      this.calculateDates(interval, num, dur, forward, sel, date, out startDate, out endDate, out tooBig);

      if (interval != "h")
      {
        endDate = endDate - this.calendar.PeriodOffset;
        startDate = startDate - this.calendar.PeriodOffset;
      }

      if (forward)
      {
        return startDate;
      }
      else
      {
        return endDate;
      }
    }
    /// <summary>
    /// Replaces a period type when factors such as local results, saved result, or prior instance result might alter time period
    /// request.
    /// </summary>
    public static string DesktopPeriod(string period, bool fixedDates, bool externalData, DRANERELCfg cfg, object statObj)
    {
      // fixed dates use the dates of the saved results
      if (fixedDates == true && externalData == false)
      {
        // Fixed dates with local data turn a packed period into a type 3 range. Strings already of
        // type 3 (12288) or type 2 (8192 is 2 << 12) are left alone.
        if (period.Contains("|") && !period.StartsWith("12288|0|") && !period.StartsWith("8192|0|"))
        {
          // Saved statistics supply the dates queried earlier; without them, the range is computed
          // afresh for now.
          if (statObj is VStats)
          {
            VStats mqVStats = (VStats)statObj;
            return "12288|0|" + mqVStats.StatValue(VStatItem.LowDateTimeQueried) + "|" + mqVStats.StatValue(VStatItem.HighDateTimeQueried);
          }
          else if (statObj is DStats)
          {
            DStats mqDStats = (DStats)statObj;
            return "12288|0|" + mqDStats.StatValue(DStatItem.LowDateTimeQueried) + "|" + mqDStats.StatValue(DStatItem.HighDateTimeQueried);
          }
          else
          {
            DRANERELPeriod url = new DRANERELPeriod(cfg, period);
            return "12288|0|" + url.LowAsLongStr() + "|" + url.HighAsLongStr();
          }
        }
        else if (period.Contains(":"))
        {
          // Colon expressions with a nonzero selector are rewritten to selector 0 with the first 8
          // characters of their computed anchor, so later runs repeat the same dates.
          string[] stuff = period.Split(':');
          if (stuff.Length == 7)
          {
            if (stuff[4] != "0")
            {
              // replace the start selector with a fixed date
              DRANERELPeriod pd = new DRANERELPeriod(cfg);
              string D_Date_Check3 = DRANERELStrings.DateToStr(pd.MultiplePeriodStartOrEndDate(period)).Substring(0, 8);
              return stuff[0] + ":" + stuff[1] + ":" + stuff[2] + ":" + stuff[3] + ":0:" + stuff[5] + ":" + D_Date_Check3;
            }
          }
        }
      }
      return period;
    }

    public static string ConvertFromVBPeriod(int vbPeriod)
    {
      // Maps legacy numbers 1 to 36 to packed strings; any other value returns null. Specific
      // periods put the index in spec as multiples of 8388608 (1 << 23). For 21, "4353|8388608"
      // decodes to type 1, sub type 4, selector 1 and index 1: the second month of the current
      // year.
      switch (vbPeriod)
      {
        case 1:
          return "4096|0|0|0";
        case 2:
          return "4160|0|0|0";
        case 3:
          return "8192|0|0|0";
        case 4:
          return "4097|0|0|0";
        case 5:
          return "4098|0|0|0";
        case 6:
          return "4099|0|0|0";
        case 7:
          return "4100|0|0|0";
        case 8:
          return "4161|0|0|0";
        case 9:
          return "4162|0|0|0";
        case 10:
          return "4163|0|0|0";
        case 11:
          return "4166|0|0|0";
        case 12:
          return "4354|0|0|0";
        case 13:
          return "4354|8388608|0|0";
        case 14:
          return "4354|16777216|0|0";
        case 15:
          return "4354|25165824|0|0";
        case 16:
          return "4224|0|0|0";
        case 17:
          return "4225|0|0|0";
        case 18:
          return "4226|0|0|0";
        case 19:
          return "4227|0|0|0";
        case 20:
          return "4353|0|0|0";
        case 21:
          return "4353|8388608|0|0";
        case 22:
          return "4353|16777216|0|0";
        case 23:
          return "4353|25165824|0|0";
        case 24:
          return "4353|33554432|0|0";
        case 25:
          return "4353|41943040|0|0";
        case 26:
          return "4353|50331648|0|0";
        case 27:
          return "4353|58720256|0|0";
        case 28:
          return "4353|67108864|0|0";
        case 29:
          return "4353|75497472|0|0";
        case 30:
          return "4353|83886080|0|0";
        case 31:
          return "4353|92274688|0|0";
        case 32:
          return "0|0|0|0";
        case 33:
          return "4165|0|0|0";
        case 34:
          return "4164|0|0|0";
        case 35:
          return "4288|0|0|0";
        case 36:
          return "4289|0|0|0";
        default:
          return null;
      }
    }

    /// <summary>
    /// Builds a table of period labels and display strings for a range of test times
    /// </summary>
    public static void TestPeriods()
    {
      // Builds a configuration in memory with a period offset, no time display and calendar mode
      // 0, to exercise the conversion of each legacy period at several times of day.
      DRANERELCfg cfg = new DRANERELCfg();
      cfg.SetInt(CfgItem.periodoffset.ToString(), 360);
      cfg.SetInt(CfgItem.showtime.ToString(), 0);
      cfg.SetInt(CfgItem.calendarmode.ToString(), 0);
      string str = string.Empty;
      DateTime dt = DateTime.Today;
      List<int> pday = new List<int>() { 0 };
      List<int> phr = new List<int>() { 0, 6, 12, 18, 23 };
      List<int> pmin = new List<int>() { -1, 0, 1 };
      List<int> periods = new List<int>() { 1, 2, 4, 5, 6, 7, 8, 9, 10, 11, 16, 17, 18, 19, 32, 33, 34, 35, 36 };

      int prevDayOfday = 0, prevHrOfday = 0, prevMinOfday = 0;

      foreach (int daysBack in pday)
      {
        // Each loop subtracts the previous step before adding the new one, so dt is always today
        // plus the current hours and minutes. The -1 minute case at hour 0 falls on the previous
        // day.
        dt = dt.AddDays(-prevDayOfday).AddDays(daysBack);
        prevDayOfday = daysBack;

        foreach (int hoursBack in phr)
        {
          dt = dt.AddHours(-prevHrOfday).AddHours(hoursBack);
          prevHrOfday = hoursBack;

          foreach (int minBack in pmin)
          {
            dt = dt.AddMinutes(-prevMinOfday).AddMinutes(minBack);
            prevMinOfday = minBack;

            // Only the first row for each time carries the timestamp; later rows start with a tab.
            bool include = true;
            foreach (int num in periods)
            {
              string converted = ConvertFromVBPeriod(num);
              // Every number in the test list maps to a string, so the null from unknown numbers
              // never reaches this length check.
              if (converted.Length > 0)
              {
                DRANERELPeriod p = new DRANERELPeriod(cfg, converted, dt);

                if (str.Length > 0)
                {
                  str += "\r\n";
                }
                string leading = string.Empty;
                if (include == true)
                {
                  leading = DRANERELStrings.DateTimeToI(dt, cfg.GetInt(CfgItem.showtime));
                }
                str += leading + "\t" + p.PeriodLabel() + "\t" + p.DisplayString();
                include = false;
              }
            }
          }
        }
      }
    }
    // TestPeriods

    private static string GetDefaultPeriod(DRANERELCfg cfg, CfgItem key)
    {
      // Keys other than the three period settings fall back to periodspc, so the constructor
      // always reads one of these three.
      if (key != CfgItem.periodspc && key != CfgItem.perioddespc && key != CfgItem.perioddms)
      {
        key = CfgItem.periodspc;
      }
      return cfg.GetStr(key);
    }

    /// <summary>
    /// Where clause query string to bind to a SQL query
    /// </summary>
    /// <param name="table">Name of the data table to use in the query</param>
    public string PeriodSQLPreviousDayWithData(string table)
    {
      // The table name is always used as a prefix here, with no bare-column case as in PeriodSQL.
      string tblArgtoSQL = "DATETIME";
      tblArgtoSQL = table + "." + tblArgtoSQL;

      // The lower bound starts nine days before the stored start, while the upper bound stays the
      // stored end; both use the first 16 characters of DateToLong's output.
      return tblArgtoSQL + " >= '" + DRANERELStrings.DateToLong(this.startDateTime.AddDays(-9)).ToString().Substring(0, 16) + "' AND " + tblArgtoSQL + " <= '" + DRANERELStrings.DateToLong(endDateTime).ToString().Substring(0, 16) + "'";
    } // PeriodSQL

  }

#pragma warning restore 1591
} // Namespace
