using System;
using JalleRio;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Core
{
    /// <summary>Periods and the fiscal calendar.</summary>
    public class PeriodTests
    {
        /// <summary>
        /// A fixed clock, Wednesday 15 May 2024 10:30, so every expected date and SQL string below
        /// is worked out from it and not from the machine time.
        /// </summary>
        static readonly DateTime Now = new DateTime(2024, 5, 15, 10, 30, 0);

        [Fact]
        public void PeriodStringsGiveTheirRangeLabelAndSql()
        {
            var previousDay = new DRANERELPeriod(new CalendarConfig(), "4160|0|0|0", Now);
            Assert.Equal("Previous Day", previousDay.PeriodLabel());
            // The end bound is the last instant of the day in the 16-digit form, so a <=
            // comparison takes in every record stored during that day.
            Assert.Equal("VDATA.DATETIME >= '2024051400000000' AND VDATA.DATETIME <= '2024051423595999'", previousDay.PeriodSQL("VDATA"));

            var previousMonth = new DRANERELPeriod(new CalendarConfig(), "4162|0|0|0", Now);
            Assert.Equal(new DateTime(2024, 4, 1), previousMonth.startdatetime);
            // A period ends at 23:59:59.999 of its last day, not at midnight of the next, so two
            // adjacent periods never share an instant.
            Assert.Equal(new DateTime(2024, 4, 30, 23, 59, 59, 999), previousMonth.enddatetime);

            // 4-4-5 fiscal year from Sunday 31 Dec 2023: month 5 is 28 Apr to 25 May, quarter 2
            // is 31 Mar to 29 Jun, and 15 May is in fiscal week 20.
            var fiscal = new CalendarConfig { Mode = CalendarMode.Fiscal445, FiscalStartDate = new DateTime(2023, 12, 31) };
            var month = new DRANERELPeriod(fiscal, "4098|0|0|0", Now);
            Assert.Equal(new DateTime(2024, 4, 28), month.startdatetime);
            Assert.Equal(new DateTime(2024, 5, 25, 23, 59, 59, 999), month.enddatetime);
            Assert.Equal(new DateTime(2024, 3, 31), new DRANERELPeriod(fiscal, "4099|0|0|0", Now).startdatetime);
            // PeriodNumber takes the 17-digit record time. 15 May is 136 days after 31 Dec 2023;
            // 136 / 7 is 19 weeks and 3 days, so this is week 20.
            Assert.Equal(20, month.PeriodNumber("20240515103000000", PeriodSpecific.Week));

            var helper = new CalendarHelper(fiscal);
            Assert.Equal(5, helper.GetMonth(Now).Month);
            Assert.Equal(2024, helper.GetQuarter(Now).Year);
            Assert.Equal(2, helper.GetQuarter(Now).Quarter);
            Assert.Equal("1", helper.GetShift(Now));
            // Slices are cut down, not rounded: 10:37 lies in the 15-minute slice from 10:30 to
            // 10:45, so the slice start 10:30 comes back.
            Assert.Equal(new DateTime(2024, 5, 15, 10, 30, 0), helper.GetTimeSlice(Now.AddMinutes(7), 15));

            var cfg = new HSICfg();
            cfg.SetInt(CfgItem.showtime.ToString(), 0);
            // With showtime set to 0, records closer together than one minute count as the same
            // time.
            Assert.Equal(TimeSpan.FromMinutes(1), DRANERELDate.MinimumRecordGap(cfg));
        }

        [Fact]
        public void FiscalMonthQuartersAndPreviousYearFollowTheFiscalStart()
        {
            // Fiscal year from 1 Oct 2023: 15 May 2024 is in quarter 3 (April to June).
            var fiscal = new CalendarConfig { Mode = CalendarMode.FiscalMonth, FiscalStartDate = new DateTime(2023, 10, 1) };
            Assert.Equal(new DateTime(2024, 4, 1), new DRANERELPeriod(fiscal, "4099|0|0|0", Now).startdatetime);
            Assert.Equal(new DateTime(2024, 1, 1), new DRANERELPeriod(fiscal, "4163|0|0|0", Now).startdatetime);

            var previousYear = new DRANERELPeriod(fiscal, "4166|0|0|0", Now);
            // The previous year is the whole fiscal year before the one holding 15 May 2024, which
            // began 1 Oct 2023.
            Assert.Equal(new DateTime(2022, 10, 1), previousYear.startdatetime);
            Assert.Equal(new DateTime(2023, 9, 30, 23, 59, 59, 999), previousYear.enddatetime);
        }

        [Fact]
        public void PeriodOffsetShiftsTheDay()
        {
            var shifted = new DRANERELPeriod(new CalendarConfig { PeriodOffset = TimeSpan.FromHours(6) }, "4096|0|0|0", Now);
            // A 6-hour offset moves the day boundary to 06:00. 10:30 is past it, so the current
            // day is 15 May 06:00 to 16 May 05:59:59.999.
            Assert.Equal(new DateTime(2024, 5, 15, 6, 0, 0), shifted.startdatetime);
            Assert.Equal(new DateTime(2024, 5, 16, 5, 59, 59, 999), shifted.enddatetime);

            // From 12 hours on, the day starts the evening before.
            var evening = new DRANERELPeriod(new CalendarConfig { PeriodOffset = TimeSpan.FromHours(18) }, "4096|0|0|0", Now);
            Assert.Equal(new DateTime(2024, 5, 14, 18, 0, 0), evening.startdatetime);
        }

        [Fact]
        public void BadPeriodStringsFallBackOrAreRefused()
        {
            var cfg = new HSICfg();
            // Unreadable text is period 0: the default low date to the end of today.
            var bad = new DRANERELPeriod(cfg, "abc", Now);
            var dflt = new DRANERELPeriod(cfg, "0|0|0|0", Now);
            Assert.Equal(dflt.startdatetime, bad.startdatetime);
            Assert.Equal(new DateTime(2024, 5, 15, 23, 59, 59, 999), bad.enddatetime);
            // The default low date and an unreadable fixed low date both give the earliest date.
            Assert.Equal("DATETIME >= '0001010100000000' AND DATETIME <= '2024051523595999'", new DRANERELPeriod(new CalendarConfig(), "0|0|0|0", Now).PeriodSQL());
            Assert.StartsWith("DATETIME >= '0001010100000000'", new DRANERELPeriod(new CalendarConfig(), "12288|0|bad|20240515235959", Now).PeriodSQL());

            // An expression the period cannot read comes back inside the result and is not
            // dropped.
            Assert.Contains("x:3:1", new DRANERELPeriod(cfg, "4096|0|0|0", Now).MultiplePeriodExpression("x:3:1"));
            // Malformed multiple-period text and empty text fail with different exception types,
            // so callers can tell the two apart.
            Assert.Throws<ArgumentException>(() => new PeriodFragment(cfg, true, "d:3:1:t:0:0:20240510"));
            Assert.Throws<ArgumentNullException>(() => new PeriodFragment(cfg, true, ""));
        }

        [Fact]
        public void FixedRangeTakesTheClientDates()
        {
            // Newtonsoft accepts single-quoted JSON here. clientstart and clientend are objects of
            // date parts that become start and end.
            var range = JsonConvert.DeserializeObject<FixedRangePeriod>("{'clientstart':{'Year':2024,'Month':5,'Day':1,'Hour':6,'Minute':0,'Second':0},"
                + "'clientend':{'Year':2024,'Month':5,'Day':15,'Hour':18,'Minute':30,'Second':0}}");
            Assert.Equal(new DateTime(2024, 5, 1, 6, 0, 0), range.start);
            Assert.Equal(new DateTime(2024, 5, 15, 18, 30, 0), range.end);
        }
    }
}
