using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Stats
{
    /// <summary>
    /// Real-time alarm rules on a new subgroup, against the history stored for its part.
    /// </summary>
    public class RealTimeCheckTests
    {
        /// <summary>
        /// Lists each failed rule with the indexes it failed on; an empty string means every rule
        /// passed.
        /// </summary>
        static string Failed(IEnumerable<RTCheckReport> reports) =>
            string.Join("; ", reports.Where(r => !r.Passed).Select(r => r.RTFCheckPerformed + " [" + string.Join(",", r.IndividualFailureList) + "]"));

        [Fact]
        public void ValidatorChecksANewSubgroupAgainstTheStoredHistory()
        {
            var db = new TestDb("sa_realtime");
            var cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst,
                TableName.Eventca, TableName.Cause, TableName.Action, TableName.Filter);
            var main = new DRANERELMain(db.Ado, cfg, new HSIUser(db.Ado, 1, db.Settings.ConfigTableName), new DRANERELSystem(db.Ado, db.Settings.ConfigTableName), null,
                db.Settings, new StatLabels(db.Ado, cfg, new ConfigDBStorage(db.Ado, db.Settings)));
            var std = new SPCStandard(db.Ado, cfg, false) { PartNo = "P1", Description = "shaft", SubGroupSize = 4, RangeChart = 0, LowerSpec = 8, UpperSpec = 16, UpperReasLim = 100 };
            // Four rules are on, so a full check gives four reports.
            std.RTChk = (int)(RTFCheckEnum.XbaraboveUCL | RTFCheckEnum.XbarbelowLCL | RTFCheckEnum.RangeaboveUCL | RTFCheckEnum.XaboveSpec);
            Assert.True(std.StoreStandard());
            // Subgroup means are 11.5, 12.5, 11, 12.5, 11.5 (grand mean 11.8) and ranges 3, 3, 2,
            // 3, 3 (R-bar 2.8). With A2 = 0.729 for n = 4, UCLx = 11.8 + 0.729 × 2.8 = 13.8412.
            double[][] history = { new[] { 10.0, 12, 11, 13 }, new[] { 12.0, 11, 14, 13 }, new[] { 11.0, 10, 12, 11 }, new[] { 13.0, 12, 11, 14 }, new[] { 10.0, 11, 12, 13 } };
            for (int i = 0; i < history.Length; i++)
            {
                var data = new SPCData(db.Ado, cfg) { PartNo = "P1", Datetime = DateTime.Today.AddDays(-1).AddMinutes(i).ToString("yyyyMMddHHmmss") };
                for (int j = 0; j < 4; j++) data.SetData(j + 1, history[i][j]);
                Assert.Equal(StoreResult.Success, data.StoreData(0, DuplicateAction.Return));
            }

            var validator = new SPCRealTimeValidator(main) { PeriodStr = "0|0|0|0" };
            var stored = new SPCStandard(db.Ado, cfg, "P1");
            // A mean of 12 and a range of 2 stay inside the limits, and every value stays inside
            // the 8 to 16 spec.
            List<RTCheckReport> ok = validator.CheckRTFs(stored, new List<double?> { 11, 12, 12, 13 });
            Assert.Equal(4, ok.Count);
            Assert.Equal("", Failed(ok));

            // X-bar 14.875 is above UCLx 13.8412 (history as in VariableStatsTests) and the fourth value above the spec.
            Tuple<int, string> alarm = validator.GetRTFTotalandNote(stored, new List<double?> { 14, 15, 14, 16.5 });
            // A range of 2.5 raises no range alarm. The total is the two failed rules combined.
            Assert.Equal((int)(RTFCheckEnum.XbaraboveUCL | RTFCheckEnum.XaboveSpec), alarm.Item1);
            Assert.StartsWith("X-bar above UCLx 13.84", alarm.Item2);

            // A value past the reasonable limit stops the rules; its index counts the missing value.
            List<RTCheckReport> unreasonable = validator.CheckRTFs(stored, new List<double?> { 11, null, 150, 13 });
            // Counting from zero, the null sits at 1 and 150 at 2, past the reasonable limit of
            // 100.
            Assert.Equal("XAboveReasonableLimit [2]", Failed(unreasonable));
            Assert.Single(unreasonable);
        }

        [Fact]
        public void RunAndLimitRulesFireOnlyWhenBroken()
        {
            var report = new RTCheckReport(RTFCheckEnum.XbarrunaboveMean);
            // All seven subgroup means at 12.5 form one unbroken run, so the rule fails.
            RTCheckSPC.XBar7AboveMean(7, Enumerable.Repeat(new List<double> { 12.5 }, 7).ToList(), 12.2, 12.0, ref report);
            Assert.False(report.Passed);

            report = new RTCheckReport(RTFCheckEnum.XbarrunaboveMean);
            List<List<double>> broken = Enumerable.Repeat(new List<double> { 12.5 }, 7).ToList();
            broken[4] = new List<double> { 11.0 };
            RTCheckSPC.XBar7AboveMean(7, broken, 12.2, 12.0, ref report);
            Assert.True(report.Passed);

            report = new RTCheckReport(RTFCheckEnum.XbaraboveUCL);
            RTCheckSPC.XBarAboveCtrl(13.8412, 13.8, ref report);
            Assert.True(report.Passed);
            // The same report is reused, and the failing call turns Passed to false.
            RTCheckSPC.XBarAboveCtrl(13.8412, 14.0, ref report);
            Assert.False(report.Passed);

            // 2 of 3 beyond the +2 sigma line: the current mean and one of the last two.
            report = new RTCheckReport(RTFCheckEnum.TwoOf3aboveTwoSD);
            RTCheckSPC.TwoOf3Above2SD(new List<double> { 11, 13.5, 12 }, 13.2, 13.16, ref report);
            Assert.False(report.Passed);
        }

        [Fact]
        public void DefectGateCheckReportsLowAndHigh()
        {
            var cfg = new HSICfg();
            var gates = new DMSStandard { LowGate = 0.01, HighGate = 0.05 };
            // With dgatert off no gate check runs and the result is null.
            Assert.Null(RTCheckDMS.PerformRTChecks(cfg, gates, 100, 0, 8));

            cfg.SetBool("dgatert", true);
            // Auto-detect: no defects but NCU means p, tested as NCU / sample size.
            Assert.Equal(0, RTCheckDMS.PerformRTChecks(cfg, gates, 100, 0, 3).Item1);
            Assert.Equal(Tuple.Create(2, "Mean (0.080) above Gate (0.050)"), RTCheckDMS.PerformRTChecks(cfg, gates, 100, 0, 8));
            Assert.Equal(1, RTCheckDMS.PerformRTChecks(cfg, gates, 100, 0, 0).Item1);
        }

        [Fact]
        public void SBarAveragesTheCurrentAndThePreviousSubgroups()
        {
            // Standard deviations 1 (current), 2 and 3, the empty subgroup left out: (1 + 2 + 3) / 3.
            var previous = new List<List<double>> { new List<double> { 0, 4 }, new List<double>(), new List<double> { 1, 7 } };
            // Deviations divide by n, not n − 1: {1, 3} gives 1, {0, 4} gives 2 and {1, 7} gives
            // 3.
            Assert.Equal(2.0, RTCheckSPC.GetSBar(new List<double> { 1, 3 }, previous).Value, 9);
        }
    }
}
