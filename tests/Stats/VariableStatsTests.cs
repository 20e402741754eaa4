using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;

namespace Tests.Stats
{
    /// <summary>
    /// Variable (SPC) statistics of subgroups through VStats, with options.Main built behind
    /// the licence check (configuration and statistic labels of a test database).
    /// </summary>
    public class VariableStatsTests
    {
        static readonly Lazy<DRANERELMain> main = new Lazy<DRANERELMain>(() =>
        {
            var db = new TestDb("sa_vstats");
            var cfg = CfgTables.Create(db);
            return new DRANERELMain(db.Ado, cfg, null, null, null, db.Settings, new StatLabels(db.Ado, cfg, new ConfigDBStorage(db.Ado, db.Settings)));
        });

        // 5 subgroups of 4: X-bars 11.5, 12.5, 11, 12.5, 11.5 and ranges 3, 3, 2, 3, 3.
        static readonly double[][] Five = { new[] { 10.0, 12, 11, 13 }, new[] { 12.0, 11, 14, 13 }, new[] { 11.0, 10, 12, 11 }, new[] { 13.0, 12, 11, 14 }, new[] { 10.0, 11, 12, 13 } };

        internal static VStats Stats(DRANERELMain m, Dictionary<string, object> std, Dictionary<string, object> retr, params double[][] subgroups)
        {
            var options = new VStatsOptions { Main = m, StandardInfo = std, RetrievalInfo = retr ?? new Dictionary<string, object>() };
            std["PARTNO"] = "P1";
            if (!std.ContainsKey("SUBSIZE")) std["SUBSIZE"] = subgroups.Length == 0 ? 4 : subgroups[0].Length;
            return new VStats(options, subgroups.Select((v, i) => new SPCRecord
            {
                PartNumber = "P1", SubgroupSize = v.Length, DateTime = new DateTime(2024, 3, 4, 8, 0, 0).AddMinutes(i),
                Data = v.Select(x => (double?)x).ToList()
            }).ToList());
        }

        static VStats Stats(Dictionary<string, object> std, Dictionary<string, object> retr, params double[][] subgroups)
        {
            return Stats(main.Value, std, retr, subgroups);
        }

        static double D(VStats v, VStatItem item) => (double)v.StatValue(item);

        [Fact]
        public void XBarAndRangeLimitsAndCapabilityMatchAHandComputation()
        {
            VStats v = Stats(new Dictionary<string, object> { { "INDUS", 16.0 }, { "INDLS", 8.0 } }, null, Five);

            // X-double-bar 59/5 = 11.8, R-bar 14/5 = 2.8; A2 = 0.729, D3 = 0, D4 = 2.282 for n = 4.
            Assert.Equal(11.8, D(v, VStatItem.Mean), 6);
            Assert.Equal(2.8, D(v, VStatItem.RBar), 6);
            Assert.Equal(13.8412, D(v, VStatItem.UCLx), 6);
            Assert.Equal(9.7588, D(v, VStatItem.LCLx), 6);
            Assert.Equal(6.3896, D(v, VStatItem.UCLr), 6);
            Assert.Equal(0.0, D(v, VStatItem.LCLr), 6);
            // sigma = R-bar / d2 = 2.8 / 2.059; Cp = 8 / 6 sigma, Cpk = (11.8 - 8) / 3 sigma.
            Assert.Equal(2.8 / 2.059, D(v, VStatItem.StdDeviationFactors), 6);
            Assert.Equal(8 / (6 * 2.8 / 2.059), D(v, VStatItem.Cp), 6);
            Assert.Equal(3.8 / (3 * 2.8 / 2.059), D(v, VStatItem.Cpk), 6);
            Assert.Equal("0.98", v.StatStr(VStatItem.Cp));
        }

        [Fact]
        public void SigmaChartUsesSBarWithA3AndB4()
        {
            VStats v = Stats(new Dictionary<string, object> { { "RCHART", 2 } }, null, Five);

            // s = sqrt(5/3) for four subgroups and sqrt(2/3) for one: s-bar 1.196095; A3 = 1.628, B4 = 2.266, c4 = 0.9213.
            double sBar = (4 * Math.Sqrt(5.0 / 3) + Math.Sqrt(2.0 / 3)) / 5;
            Assert.Equal("Sigma", v.StatStr(VStatItem.Std_RCHART));
            Assert.Equal(sBar, D(v, VStatItem.RBar), 6);
            Assert.Equal(11.8 + 1.628 * sBar, D(v, VStatItem.UCLx), 6);
            Assert.Equal(2.266 * sBar, D(v, VStatItem.UCLr), 6);
            Assert.Equal(sBar / 0.9213, D(v, VStatItem.StdDeviationFactors), 6);
            // EWMA limits (weight 0.15) take A3 for s-bar as well.
            Assert.Equal(11.8 + 1.628 * sBar * Math.Sqrt(0.15 / 1.85), v.ChartLimits(ChartType.SpcEwmaChart).UCLx.Value, 6);
        }

        [Fact]
        public void SubgroupsOfOneUseTheMovingRange()
        {
            VStats v = Stats(new Dictionary<string, object>(), null, new[] { 10.0, 12, 11, 13, 12, 14, 11 }.Select(x => new[] { x }).ToArray());

            // Moving ranges 2, 1, 2, 1, 2, 3: MR-bar 11/6; E2 = 2.66, D4 = 3.267, d2 = 1.128.
            Assert.Equal("Moving Range", v.StatStr(VStatItem.Std_RCHART));
            Assert.Equal(83.0 / 7, D(v, VStatItem.Mean), 6);
            Assert.Equal(11.0 / 6, D(v, VStatItem.RBar), 6);
            Assert.Equal(83.0 / 7 + 2.66 * 11 / 6, D(v, VStatItem.UCLx), 6);
            Assert.Equal(3.267 * 11 / 6, D(v, VStatItem.UCLr), 6);
            Assert.Equal(11.0 / 6 / 1.128, D(v, VStatItem.StdDeviationFactors), 6);
        }

        [Theory]
        // Sorted 1, 2, 2, 5: the two 2s are the longest run; in 1, 2, 2 that run ends the list.
        [InlineData(new[] { 5.0, 2, 1, 2 })]
        [InlineData(new[] { 2.0, 1, 2 })]
        public void ModeIsTheValueOfTheLongestRun(double[] values)
        {
            VStats v = Stats(new Dictionary<string, object>(), null, values.Select(x => new[] { x }).ToArray());

            Assert.Equal((object)2.0, v.StatValue(VStatItem.Mode));
        }

        [Fact]
        public void StandardizedSubgroupsComeBackWhenTheSizesNoLongerVary()
        {
            var retr = new Dictionary<string, object> { { "VSS_Exc", false }, { "VSS_Pct", 0 }, { "VSS_DF", 0 }, { "VSS_Std", true }, { "VSS_AddGroup", false }, { "Group", 0 } };
            VStats v = Stats(new Dictionary<string, object> { { "INDUS", 16.0 } }, retr, Five.Concat(new[] { new[] { 20.0, 22, 27 } }).ToArray());
            Assert.NotEqual(10.0, (double)v.GetDataTable().Rows[0]["DATA1"], 6);
            Assert.NotEqual(16.0, D(v, VStatItem.Std_INDUS), 6);

            // Removing the subgroup of 3 leaves equal sizes, so the data are unstandardized.
            v.RemoveData(new List<int> { 5 });
            Assert.Equal(16.0, D(v, VStatItem.Std_INDUS), 6);
            Assert.Equal(Five.SelectMany(x => x), v.GetDataTable().Rows.Cast<DataRow>().SelectMany(r => Enumerable.Range(1, 4).Select(i => Math.Round((double)r["DATA" + i], 9))));
        }

        [Fact]
        public void RunRulesFlagSevenAboveTheMeanOnlyWhenAsked()
        {
            double[][] x = new[] { 10, 11, 9, 10, 12, 8, 10, 11, 9, 10, 10.5, 11, 10.6, 10.8, 11.2, 10.7, 10.9, 9, 10, 16 }.Select(a => new[] { a }).ToArray();
            Func<int, int[]> flags = mode => Stats(new Dictionary<string, object>(), new Dictionary<string, object> { { "ExcludeOutliers", mode } }, x)
                .GetDataTable().Rows.Cast<DataRow>().Select(r => (int)r["Outlier"]).ToArray();

            // Limits only: the last point is above UCLx (1) with its moving range above UCLr (4); the run is left alone.
            int[] limits = flags(1);
            Assert.Equal(5, limits[19]);
            Assert.DoesNotContain(limits, f => (f & 4096) != 0);

            // With runs and zones: the run above the mean (4096) is excluded as well.
            int[] runs = flags(2);
            Assert.Equal(Enumerable.Range(9, 8), Enumerable.Range(0, 20).Where(i => (runs[i] & 4096) != 0));
            Assert.Equal(5, runs[19]);

            // Seven equal points after a drop are ties, not a rising run (65536).
            int[] ties = Stats(new Dictionary<string, object>(), new Dictionary<string, object> { { "ExcludeOutliers", 2 } }, new[] { 12.0, 10, 10, 10, 10, 10, 10, 10 }.Select(a => new[] { a }).ToArray())
                .GetDataTable().Rows.Cast<DataRow>().Select(r => (int)r["Outlier"]).ToArray();
            Assert.DoesNotContain(ties, f => (f & 65536) != 0);
        }

        [Fact]
        public void EwmaAndCusumFollowTheirSettings()
        {
            VStats v = Stats(new Dictionary<string, object> { { "INDUS", 16.0 }, { "INDLS", 8.0 }, { "TARGETX", 12.0 } }, new Dictionary<string, object> { { "CuSum_L", 2 } }, Five);

            // EWMA weight 0.15: limits 11.8 +- A2 R-bar sqrt(0.15 / 1.85); points carry the previous EWMA value.
            double z = 0.729 * 2.8 * Math.Sqrt(0.15 / 1.85);
            Group ewma = v.ChartLimits(ChartType.SpcEwmaChart);
            Assert.Equal(11.8 + z, ewma.UCLx.Value, 6);
            Assert.Equal(11.8 - z, ewma.LCLx.Value, 6);
            double[] points = v.UpdatedDataTable(ChartType.SpcEwmaChart, "").Rows.Cast<DataRow>().Select(r => (double)r["EWMAData"]).ToArray();
            double z1 = 0.15 * 11.5 + 0.85 * 11.8;
            Assert.Equal(z1, points[0], 6);
            Assert.Equal(0.15 * 12.5 + 0.85 * z1, points[1], 6);

            // CuSum from the upper spec (L = 2): acceptance 16 - 12 = 4, start 0.5 * 4, C1/C2 = 12 -+ 0.5 * 4 / 5.
            Assert.Equal(4.0, D(v, VStatItem.CuSumAcceptanceLimit), 6);
            Assert.Equal(2.0, D(v, VStatItem.CuSumStartValue), 6);
            Assert.Equal(11.6, D(v, VStatItem.CuSumC1), 6);
            Assert.Equal(12.4, D(v, VStatItem.CuSumC2), 6);
            DataRow first = v.UpdatedDataTable(ChartType.SpcCusumChart, "").Rows[0];
            Assert.Equal(12 + (2 + 11.5 - 12.4), (double)first["CusumHiGate"], 6);
            Assert.Equal(12 - (2 - 11.5 + 11.6), (double)first["CusumLoGate"], 6);
        }

        [Fact]
        public void SkewedDataGetsTheFittedCurve()
        {
            double[] x = { 1, 1.2, 1.1, 1.5, 2, 1.3, 1.1, 3, 1.2, 1.4, 5, 1.1, 1.6, 2.2, 1.0, 8, 1.3, 1.2, 1.9, 12, 1.1, 1.4, 2.5, 1.2, 1.05, 4, 1.3, 1.7, 1.1, 1.15 };
            VStats v = Stats(new Dictionary<string, object> { { "INDUS", 30.0 }, { "INDLS", 0.0 } }, null, x.Select(a => new[] { a }).ToArray());

            Assert.Equal("Fail", v.StatStr(VStatItem.SkewOK));
            Assert.Equal("Nonnormal", v.StatStr(VStatItem.Distribution));
            Assert.Equal("Fitted Curve", v.StatStr(VStatItem.SpreadUsed));
            Assert.True(D(v, VStatItem.NonNormalArea) > 0);
        }

        [Fact]
        public void FactorsBeyondTheTableAndFTestsMatchTheirDistributions()
        {
            // d2 for 101 is integrated (the table ends at 100 with 5.015).
            Assert.Equal(5.022, DRANERELMath.FactorX(101, false, false), 6);
            // Upper tails of F(3, 4) and F(5, 3) at 2.
            Assert.Equal(0.256387, DRANERELMath.FTest(2.0, 3, 4), 6);
            Assert.Equal(0.301547, DRANERELMath.FTest(2.0, 5, 3), 6);
        }

        [Fact]
        public void KruskalWallisRanksEveryValueOfEachPart()
        {
            var options = new VStatsOptions { Main = main.Value, StandardInfo = new Dictionary<string, object> { { "PARTNO", "A" }, { "SUBSIZE", 1 }, { "INDEXUDL", 1 } }, RetrievalInfo = new Dictionary<string, object>() };
            double[] x = { 1, 2, 4, 4, 5, 6 };
            VStats v = new VStats(options, x.Select((a, i) => new SPCRecord
            {
                PartNumber = i < 3 ? "A" : "B", SubgroupSize = 1, DateTime = new DateTime(2024, 3, 4, 8, 0, 0).AddMinutes(i),
                Data = new List<double?> { a }
            }).ToList());

            // Ranks from the largest: 6, 5, the tied 4s 3.5 each, 2 gets 5 and 1 gets 6; B sums 6.5, A 14.5.
            // Two parts give 1 degree of freedom: limits 2.706 (10%) and 6.635 (1%).
            Assert.Equal(12.0 / (6 * 7) * (6.5 * 6.5 + 14.5 * 14.5) / 3 - 3 * 7, D(v, VStatItem.KruskalWallisValue), 6);
            Assert.Equal(2.706, D(v, VStatItem.KruskalWallis010Limit), 6);
            Assert.Equal(6.635, D(v, VStatItem.KruskalWallis001Limit), 6);
        }

        [Fact]
        public void EmptySubgroupSizesAreFilledWhenOthersAreStated()
        {
            var data = new DataTable();
            data.Columns.Add("DATA1", typeof(double));
            data.Columns.Add("DATA2", typeof(double));
            data.Columns.Add("SUBSIZE", typeof(int));
            data.Rows.Add(1.0, 2.0, 2);
            data.Rows.Add(3.0, DBNull.Value, DBNull.Value);

            Assert.Equal(2, VStats.CheckDataColumns(data, null));
            Assert.Equal(1, data.Rows[1]["SUBSIZE"]);
        }

        [Fact]
        public void AnEmptyDataSetGivesNotApplicable()
        {
            VStats v = Stats(new Dictionary<string, object> { { "INDUS", 16.0 } }, null);

            Assert.Equal(0, v.StatValue(VStatItem.TotalSubgroups));
            Assert.IsType<NA>(v.StatValue(VStatItem.Mean));
            Assert.IsType<NA>(v.StatValue(VStatItem.UCLx));
            Assert.IsType<NA>(v.StatValue(VStatItem.Cpk));
            Assert.IsType<NA>(v.StatValue(VStatItem.EWMAUCLx));
        }
    }
}
