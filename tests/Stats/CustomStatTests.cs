using System;
using System.Linq;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using JalleRio.Scripting.Engines;
using JalleRio.Scripting.Stats;
using Tests.Support;
using Xunit;

namespace Tests.Stats
{
    /// <summary>Custom statistics written in Python, stored in the script table and calculated by the stats engine.</summary>
    public class CustomStatTests
    {
        readonly TestDb db = new TestDb("sb_customstats");
        readonly DRANERELMain main;
        readonly VStats stats;

        public CustomStatTests()
        {
            HSICfg cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst,
                TableName.Eventca, TableName.Cause, TableName.Action, TableName.Filter, TableName.Hsiscripts);
            main = new DRANERELMain(db.Ado, cfg, new HSIUser(db.Ado, 1, db.Settings.ConfigTableName), new DRANERELSystem(db.Ado, db.Settings.ConfigTableName),
                null, db.Settings, new StatLabels(db.Ado, cfg, new ConfigDBStorage(db.Ado, db.Settings as IDBInformation)));
            for (int i = 0; i < 5; i++)
            {
                var d = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = DateTime.Today.AddDays(-1).AddMinutes(i).ToString("yyyyMMddHHmmss") };
                // Subgroup means run from 10.5 to 14.5, so the mean is 12.5 and the custom
                // statistic (mean × 2) is 25.
                d.SetData(1, 10 + i);
                d.SetData(2, 11 + i);
                Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            }
            var retr = new RetrChoices(true) { Period = "0|0|0|0", StandardSettings = new StandardSettings("SHAFT-1") };
            retr.Charts.Add(ChartType.SpcControlChart);
            // The statistics are built once here. Stats written by a test afterwards are still
            // found, so custom values are worked out when they are asked for.
            stats = new ChartFamilyGen(main).GenerateChartFamilies(retr)[0].VStats;
        }

        CustomStat Write(int index, string code, params int[] versions)
        {
            CustomStat stat = CustomStat.NewCustomStat(true, index);
            stat.Label = "Stat " + index;
            stat.ReturnType = CustomStat.ValueType.Number;
            // The scripts the new stat starts with are dropped, so only the listed versions are
            // stored.
            stat.Scripts.Clear();
            foreach (int v in versions)
                stat.Scripts.Add(new CustomStat.ScriptInfo { Version = v, Code = code });
            CustomStat.Writer.Write(db.Ado, main.sys, "SPC MANAGER", stat);
            return stat;
        }

        [Fact]
        public void StoredStatIsCalculatedThroughTheStatistics()
        {
            CustomStat stat = Write(1000, "newstat = statspc.getstat(23) * 2", 1);
            Assert.Equal("newstat = statspc.getstat(23) * 2", CustomStat.Reader.ReadStat(db.Ado, true, 1000).CurrentScript.Code);

            // Indexes from 1000 up are custom: VStats hands them to the Python stats engine.
            Assert.Equal(12.5, (double)stats.StatValue(VStatItem.Mean));
            Assert.Equal(25.0, (double)stats.StatValue(1000));
            Assert.Equal("Stat 1000", main.statlabels.LabelOrDefaultSPC(1000));
            // The string form has four decimals.
            Assert.Equal("25.0000", new StatsEngineRuntime(main, stats).CalculateStr(1000));

            // Export then import under a taken index stores it under the new one.
            string text = CustomStat.Writer.Export(stat);
            // The returned text names the index the stat was stored under.
            Assert.Contains("1010", CustomStat.Reader.Import(db.Ado, main.sys, true, "SPC MANAGER", text, 1010));
            Assert.Equal(new[] { 1000, 1010 }, CustomStat.Reader.AllStats(db.Ado, true).Select(x => x.Index));
        }

        [Fact]
        public void ScriptErrorsMissingStatsAndOldVersions()
        {
            Write(1001, "x = 1\nnewstat = (2 +\n", 1);
            Write(1002, "x = 1\nnewstat = undefined + 1\n", 1);
            var engine = new StatsEngineRuntime(main, stats);
            Assert.Equal("Error at line 3 with message: unexpected EOF while parsing", engine.CalculateStr(1001));
            Assert.Equal("Error at line 2 with message: name 'undefined' is not defined", engine.CalculateStr(1002));
            // An index with no stored stat gives null, not an error string.
            Assert.Null(engine.Calculate(1999));

            // Versions further below the highest than the system keeps (none by default) are deleted.
            Write(1003, "newstat = 1", 1, 2, 3);
            Assert.Equal(new[] { 3 }, CustomStat.Reader.ReadStat(db.Ado, true, 1003).Scripts.Select(x => x.Version));
        }
    }
}
