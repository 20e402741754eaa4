using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics.DMS;
using Tests.Support;
using Xunit;

namespace Tests.Stats
{
    /// <summary>
    /// Defect (DMS) statistics from tables through DStats: p/np/u/c limits, DPU, Pareto and OEE.
    /// </summary>
    public class DefectStatsTests
    {
        /// <summary>
        /// One database serves every test in the class and is made on first use.
        /// </summary>
        static readonly Lazy<DRANERELMain> main = new Lazy<DRANERELMain>(() =>
        {
            var db = new TestDb("sa_dstats");
            var cfg = CfgTables.Create(db);
            return new DRANERELMain(db.Ado, cfg, null, null, null, db.Settings, new StatLabels(db.Ado, cfg, new ConfigDBStorage(db.Ado, db.Settings)));
        });

        /// <summary>
        /// The costs of 2 and 5 give the defect cost asserted below.
        /// </summary>
        internal static readonly DefectCache Defects = new DefectCache(new DMDLEntry { ID = 1, Description = "Scratch", Cost = 2 }, new DMDLEntry { ID = 2, Description = "Dent", Cost = 5 });

        /// <summary>
        /// Five hourly samples of the given size: NCU 3, 5, 2, 4, 6 (20); scratches 3, 4, 1, 2, 5 (15) and
        /// dents 1, 2, 1, 3, 2 (9). The first two carry OEE traces 1-5 (available, scheduled, good, total, ideal).
        /// </summary>
        internal static List<DMSRecord> Samples(int size)
        {
            int[] ncu = { 3, 5, 2, 4, 6 }, scratch = { 3, 4, 1, 2, 5 }, dent = { 1, 2, 1, 3, 2 };
            var records = Enumerable.Range(0, 5).Select(i => new DMSRecord
            {
                PartNumber = "P1", Process = i < 3 ? "WELD" : "PAINT", DateTime = new DateTime(2024, 3, 4, 8, 0, 0).AddHours(i), EventShort = "",
                SampleSize = size, NCU = ncu[i], SumDefects = scratch[i] + dent[i],
                Defects = new List<DefectEntry> { new DefectEntry { Id = 1, Count = scratch[i] }, new DefectEntry { Id = 2, Count = dent[i] } }
            }).ToList();
            string[][] oee = { new[] { "450", "480", "190", "200", "2" }, new[] { "420", "480", "180", "200", "2" } };
            for (int r = 0; r < 2; r++)
                for (int t = 0; t < 5; t++)
                    records[r].Trace[t + 1] = oee[r][t];
            return records;
        }

        static DStats Stats(int size, object dataType = null)
        {
            var options = new DStatsOptions { Main = main.Value, DefectCache = Defects, EventDict = new Dictionary<string, string>(), FirstOEETrace = 1, QualityMethod = OEEQualityMethod.Value };
            options.StandardInfo = new Dictionary<string, object> { { "PARTNO", "P1" }, { "PROCESS", "WELD" } };
            options.RetrievalInfo = new Dictionary<string, object> { { "DPUGroup", "4" } };
            if (dataType != null) options.RetrievalInfo["DataType"] = dataType;
            return new DStats(options, Samples(size));
        }

        static double D(DStats d, DStatItem item) => Convert.ToDouble(d.StatValue(item));

        [Fact]
        public void TotalsParetoAndOeeOfASetOfSamples()
        {
            DStats d = Stats(100);

            // 5 × 100 units and 15 + 9 defects. 24 / 500 per million is 48,000. The yield (500 −
            // 20 NCU) / 500 is 96%.
            Assert.Equal(500, D(d, DStatItem.TotalUnits));
            Assert.Equal(24, D(d, DStatItem.TotalDefects));
            Assert.Equal(48000, D(d, DStatItem.TotalDPM));
            Assert.Equal(96, D(d, DStatItem.Yield));
            Assert.Equal(15 * 2 + 9 * 5, D(d, DStatItem.DefectCost));

            DataTable pareto = d.ParetoDetail();
            Assert.Equal(new[] { "Scratch", "Dent" }, pareto.Rows.Cast<DataRow>().Select(r => r["Category"].ToString()));
            // Scratch holds 15 of the 24 defects. 15 / 500 per million is 30,000.
            Assert.Equal(62.5, Convert.ToDouble(pareto.Rows[0]["PctOfAllDefects"]));
            Assert.Equal(30000, Convert.ToDouble(pareto.Rows[0]["Dpm"]));

            // Grouped by hour: one DPU row per sample.
            Assert.Equal(new[] { 4.0, 6, 2, 5, 7 }, d.DPUDetail(true).Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["SUMDEFECTS"])));

            // Availability 870/960, performance 2 * 400 / 870, quality by count 370/400.
            Assert.Equal(870.0 / 960 * 100, D(d, DStatItem.Availability), 6);
            // Only the first two samples carry traces, so each figure adds two: 450 + 420, 480 +
            // 480, 190 + 180, 200 + 200.
            Assert.Equal(800.0 / 870 * 100, D(d, DStatItem.Performance), 6);
            Assert.Equal(92.5, D(d, DStatItem.Quality), 6);
            // OEE is the product of the three percentages, brought back to a single percentage.
            Assert.Equal(870.0 / 960 * 800 / 870 * 92.5, D(d, DStatItem.OEE), 6);
        }

        [Fact]
        public void EmptyBarsAddEachMissingDefectOnce()
        {
            var cache = new DefectCache(new DMDLEntry { ID = 1, Description = "Scratch", Cost = 2 }, new DMDLEntry { ID = 2, Description = "Dent", Cost = 5 }, new DMDLEntry { ID = 3, Description = "Crack" });
            Func<Dictionary<string, List<string>>, IEnumerable<string>> pareto = procDefects =>
            {
                var options = new DStatsOptions { Main = main.Value, DefectCache = cache, EventDict = new Dictionary<string, string>(), FirstOEETrace = 1, ProcDefectsDict = procDefects };
                options.RetrievalInfo = new Dictionary<string, object> { { "ShowEmptyBars", true } };
                return new DStats(options, Samples(100)).ParetoDetail().Rows.Cast<DataRow>().Select(r => r["Category"].ToString());
            };

            // Without defects set per process every defect is offered; with them, those of the processes in the data.
            Assert.Equal(new[] { "Scratch", "Dent", "Crack" }, pareto(new Dictionary<string, List<string>>()));
            // Crack is listed under both processes in the data yet is added once. Scratch and Dent
            // are present in the data already.
            Assert.Equal(new[] { "Scratch", "Dent", "Crack" }, pareto(new Dictionary<string, List<string>> { { "WELD", new List<string> { "Dent", "Crack" } }, { "PAINT", new List<string> { "Crack" } } }));
        }

        [Fact]
        public void TheChosenDataTypeSetsTheControlLimits()
        {
            // 250 units in 5 samples of 50: p-bar 0.08, np-bar 4, u-bar 0.096, c-bar 4.8; p and u are shown per 100.
            var expected = new Dictionary<int, Tuple<string, double, double>>
            {
                { 1, Tuple.Create("p", 8.0, 100 * (0.08 + 3 * Math.Sqrt(0.08 * 0.92 / 50))) },
                { 2, Tuple.Create("np", 4.0, 4 + 3 * Math.Sqrt(4 * 0.92)) },
                { 3, Tuple.Create("u", 9.6, 100 * (0.096 + 3 * Math.Sqrt(0.096 / 50))) },
                { 4, Tuple.Create("c", 4.8, 4.8 + 3 * Math.Sqrt(4.8)) },
            };
            // The counts are NCU 20 and 24 defects over 5 × 50 units. Every lower limit works out
            // below zero and is shown as 0.
            foreach (var e in expected)
            {
                // Keys 1 to 4 choose p, np, u and c.
                DStats d = Stats(50, e.Key);
                Assert.Equal(e.Value.Item1, d.StatStr(DStatItem.DataType));
                Assert.Equal(e.Value.Item2, D(d, DStatItem.Mean), 6);
                Assert.Equal(e.Value.Item3, D(d, DStatItem.UCL), 6);
                Assert.Equal(0.0, D(d, DStatItem.LCL));
            }

            // Without a choice, defects present mean u. The DPU chart takes u limits and the yield chart p limits
            // of the hourly groups, whatever the main chart is.
            DStats auto = Stats(50);
            Assert.Equal("u", auto.StatStr(DStatItem.DataType));
            // Entry 1 of a limit row is the one compared with the expected UCL.
            Assert.Equal(expected[3].Item3, auto.ControlLimits(DMSControl.DPUChart).Single()[1], 6);
            Assert.Equal(expected[1].Item3, auto.ControlLimits(DMSControl.YieldChart).Single()[1], 6);
            object ucl, mean, lcl;
            // Asking for p limits gives the p UCL even though the main data type is u.
            auto.DPULimits(out ucl, out mean, out lcl, "p");
            Assert.Equal(expected[1].Item3, (double)ucl, 6);
        }

        [Fact]
        public void AnEmptyTableGivesNotApplicable()
        {
            // No records at all: counts are 0, anything that needs data is NA, and no limit rows
            // exist.
            var d = new DStats(new DStatsOptions { Main = main.Value, EventDict = new Dictionary<string, string>() }, new DMSRecord[0]);

            Assert.Equal(0, D(d, DStatItem.NumSamples));
            Assert.Equal(0, D(d, DStatItem.TotalDefects));
            Assert.IsType<NA>(d.StatValue(DStatItem.Mean));
            Assert.IsType<NA>(d.StatValue(DStatItem.UCL));
            Assert.IsType<NA>(d.StatValue(DStatItem.OEE));
            Assert.Empty(d.ControlLimits(DMSControl.DPUChart));
        }

        [Fact]
        public void DefectNamesWithoutUsableCountsGetABlankCountColumn()
        {
            var data = new DataTable();
            data.Columns.Add("DEFECT1", typeof(string));
            data.Columns.Add("DEFECTCNT1", typeof(string));
            data.Rows.Add("Scratch", "n/a");

            // "n/a" is not a number, yet the count column becomes double while the name column
            // stays a string.
            Assert.Equal(1, DStats.CheckDataColumns(data));
            Assert.Equal(typeof(string), data.Columns["DEFECT1"].DataType);
            Assert.Equal(typeof(double), data.Columns["DEFECTCNT1"].DataType);
        }
    }
}
