using System;
using System.IO;
using System.Collections.Generic;
using JalleRio;
using JalleRio.Statistics;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Xunit;

namespace Tests.Core
{
    public class ScratchLb
    {
        static void W(string s) { File.AppendAllText("/tmp/lb_out.txt", s + "\n"); }
        static void T(Action a) { try { a(); } catch (Exception e) { W("EXC " + e); } }

        [Fact]
        public void Period()
        {
            var now = new DateTime(2024, 5, 15, 10, 30, 0);
            var cal = new CalendarConfig();
            foreach (var p in new[] { "4096|0|0|0", "4097|0|0|0", "4098|0|0|0", "4099|0|0|0", "4100|0|0|0", "4160|0|0|0","4161|0|0|0","4162|0|0|0", "4163|0|0|0", "4166|0|0|0", "4224|0|0|0","4225|0|0|0","4226|0|0|0","4288|0|0|0","4289|0|0|0", "4353|0|0|0", "4353|8388608|0|0", "4354|25165824|2023|0", "4354|0|0|0","4355|0|2023|0", "8192|0|0|0", "12288|0|20240101000000000|20240131235959999", "0|0|0|0", "abc", "4100|x" })
                T(() => { var d = new DRANERELPeriod(cal, p, now); W(p + " => " + d.startdatetime.ToString("o") + " .. " + d.enddatetime.ToString("o") + " | " + d.PeriodLabel() + " | " + d.PeriodSQL("VDATA") + " | " + d.DisplayString()); });
            var off = new CalendarConfig { PeriodOffset = TimeSpan.FromHours(6) };
            foreach (var p in new[] { "4096|0|0|0", "4160|0|0|0", "4098|0|0|0" })
                T(() => { var d = new DRANERELPeriod(off, p, now); W("off6 " + p + " => " + d.startdatetime.ToString("o") + " .. " + d.enddatetime.ToString("o")); });
            var fis = new CalendarConfig { Mode = CalendarMode.Fiscal445, FiscalStartDate = new DateTime(2023, 12, 31) };
            foreach (var p in new[] { "4097|0|0|0", "4098|0|0|0", "4099|0|0|0", "4162|0|0|0", "4353|8388608|0|0", "4354|0|0|0" })
                T(() => { var d = new DRANERELPeriod(fis, p, now); W("fis " + p + " => " + d.startdatetime.ToString("o") + " .. " + d.enddatetime.ToString("o") + " | " + d.PeriodLabel()); });
            var h = new CalendarHelper(fis);
            T(() => W("fis week " + h.GetWeek(now).Week + " month " + h.GetMonth(now).Year + "/" + h.GetMonth(now).Month + " q " + h.GetQuarter(now).Year + "/" + h.GetQuarter(now).Quarter + " shift " + h.GetShift(now) + " slice " + h.GetTimeSlice(now, 15)));
            var g = new CalendarHelper(cal);
            T(() => W("greg week " + g.GetWeek(now).Week + " month " + g.GetMonth(now).Month + " q " + g.GetQuarter(now).Quarter + " shift " + g.GetShift(now)));
            var d2 = new DRANERELPeriod(fis, "4096|0|0|0", now);
            T(() => W("pn y " + d2.PeriodNumber("20240515103000000", PeriodSpecific.Year) + " m " + d2.PeriodNumber("20240515103000000", PeriodSpecific.Month)+ " q " + d2.PeriodNumber("20240515103000000", PeriodSpecific.Quarter)+ " w " + d2.PeriodNumber("20240515103000000", PeriodSpecific.Week)));
            T(() => W("mult " + d2.MultiplePeriodExpression("d:3:1:f:0:0:20240510")));
            T(() => W("mult bad " + d2.MultiplePeriodExpression("x:3:1")));
            T(() => { foreach (var m in new DRANERELPeriod(cal, "4096|0|0|0", now).MultiplePeriodSQL("d:3:1:t:0:0:20240510", "VDATA")) W("msql " + m.Sql + " | " + m.Period); });
            T(() => W("gap " + DRANERELDate.MinimumRecordGap(new HSICfg())));
            T(() => W("php " + DRANERELDate.ConvertDateFormatStringToPHPStrftimeFormat("yyyy-MM-dd HH:mm 'at' %d")));
        }

        [Fact]
        public void Sql()
        {
            var ado = new HSIADO("MySql.Data.MySqlClient", TestSupportServer(), 30);
            var cfg = new HSICfg();
            var g = new SPCSqlGenerator(ado, cfg) { ForcedMaxDataColumn = 5, ForcedMaxTrace = 3, MaxCount = 10, IncludeNote = true };
            g.AddWhereFragment(new PeriodFragment(cfg, true, "4096|0|0|0", new DateTime(2024,5,15)));
            g.AddWhereFragment(new SPCStdFragment(ado, cfg, new SPCStandardKey { partnumber = "A'B" }));
            g.AddWhereFragment(new BypassFragment(BypassFragment.BypassMode.NotBypassed, true));
            g.SetOrderBy(DataOrderBy.DefaultSPC(cfg));
            T(() => W(g.Emit()));
            T(() => W(g.Emit(EmitType.Count)));
            var d = new DMSSqlGenerator(ado, cfg) { ForcedMaxTrace = 8, IncludeNote = true };
            d.AddWhereFragment(new DMSPartProcStdFragment(ado, cfg, new DMSPartProcKey { partnumber = "P", process = "Q" }));
            d.AddWhereFragment(new DMSPartProcFilterFragment(ado, cfg, "P*", null));
            d.SetOrderBy(DataOrderBy.DefaultDMS(cfg));
            T(() => W(d.Emit()));
            T(() => W(d.Emit(EmitType.DistinctStd)));
        }
        static string TestSupportServer() => Tests.Support.TestDb.Server + "Database=mysql;";
    }
}
