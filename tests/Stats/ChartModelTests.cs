using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Charting.RetrievalToModel;
using JalleRio.Retrieval;
using Newtonsoft.Json;
using Tests.Support;
using Xunit;

namespace Tests.Stats
{
    /// <summary>Chart families and chart models from data stored in the database.</summary>
    public class ChartModelTests
    {
        readonly TestDb db = new TestDb("sb_charts");
        readonly HSICfg cfg;
        readonly DRANERELMain main;

        public ChartModelTests()
        {
            cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst, TableName.Eventca,
                TableName.Cause, TableName.Action, TableName.Filter, TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl,
                TableName.Event, TableName.Dstds, TableName.Dproc, TableName.Dprocdl, TableName.Dfilter);
            main = new DRANERELMain(db.Ado, cfg, new HSIUser(db.Ado, 1, db.Settings.ConfigTableName), new DRANERELSystem(db.Ado, db.Settings.ConfigTableName),
                null, db.Settings, new StatLabels(db.Ado, cfg, new ConfigDBStorage(db.Ado, db.Settings as IDBInformation)));
        }

        // Yesterday, so the default period (configured low date to the end of today) holds it.
        static string When(int minute) { return DateTime.Today.AddDays(-1).AddMinutes(minute).ToString("yyyyMMddHHmmss"); }

        List<ChartFamily> Families(RetrChoices retr, params string[] keys)
        {
            retr.StandardSettings = new StandardSettings(keys.ToList());
            retr.Period = "0|0|0|0";
            return new ChartFamilyGen(main).GenerateChartFamilies(retr);
        }

        static ChartRequest Request(string json) { return JsonConvert.DeserializeObject<ChartRequest>(json); }

        [Fact]
        public void SpcRetrievalGivesControlHistogramCombinedAndPairedModels()
        {
            foreach (var part in new[] { "SHAFT-1", "SHAFT-2" })
            {
                Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = part, SubGroupSize = 3, NumDecimals = 2, LowerSpec = 9.5, UpperSpec = 10.5 }.StoreStandard());
                for (int i = 0; i < 10; i++)
                {
                    var d = new SPCData(db.Ado, cfg) { PartNo = part, Datetime = When(i) };
                    double shift = part == "SHAFT-2" ? 0.5 : 0;
                    d.SetData(1, 10 + 0.01 * i + shift);
                    d.SetData(2, 10.1 + shift);
                    d.SetData(3, 9.9 + shift);
                    Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
                }
            }
            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            retr.MultCharts.Add(ChartType.SpcMultCombinedControlChart);
            retr.MultCharts.Add(ChartType.SpcPairedSample);
            List<ChartFamily> families = Families(retr, "SHAFT-1", "SHAFT-2");

            // One single-chart family per key, then one family holding both keys.
            Assert.Equal(new[] { 1, 1, 2 }, families.Select(x => x.RetrievalCount()));
            ChartFamily single = families[0];
            Assert.Equal(10.015, (double)single.StatValue(VStatItem.Mean), 6);

            Histogram histogram = RTCDHistogram.Convert(cfg, single, Request("{'retrieval':{'spc':true},'chartinfo':{'type':[2],'sigma':{}}}"));
            Assert.Equal<double?>(30, histogram.Data.BarValues.Sum());

            ChartFamily both = families[2];
            CombinedControl combined = RTCDMultDataTableAndCombinedControl.ConvertCombinedControlChart(cfg, both, Request("{'chartinfo':{'type':[104]}}"));
            Assert.Equal(new[] { "SHAFT-1", "SHAFT-2" }, combined.Standards);
            Assert.Equal(10, combined.XData[1].Count);
            // Each title comes from its own format (the date range is title 2).
            Assert.Contains(" - ", combined.Title2);
            Assert.NotNull(combined.Title3);

            // Paired by position: SHAFT-2 is SHAFT-1 moved up by 0.5.
            PairedSample paired = RTCDPairedSample.Convert(db.Ado, cfg, both, new ChartOptions(cfg, db.Ado, main.user, true));
            Assert.Equal(1.0, paired.RegressionSlope, 6);
            Assert.Equal(0.5, paired.RegressionYIntercept, 6);
            Assert.Contains("\"R\":1.0", JsonConvert.SerializeObject(paired));
        }

        [Fact]
        public void XBarMRRangeModelPlotsEachRangeAgainstItsOwnLimits()
        {
            Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = "PIN", SubGroupSize = 3, NumDecimals = 2 }.StoreStandard());
            // Ranges 0.4, 0.2, 0.2; means 10.2, 10.6, 10.1, so moving ranges 0.4 and 0.5.
            double[][] samples = { new[] { 10, 10.2, 10.4 }, new[] { 10.5, 10.6, 10.7 }, new[] { 10, 10.1, 10.2 } };
            for (int i = 0; i < samples.Length; i++)
            {
                var d = new SPCData(db.Ado, cfg) { PartNo = "PIN", Datetime = When(i) };
                for (int j = 0; j < 3; j++) d.SetData(j + 1, samples[i][j]);
                Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            }
            cfg.SetBool(CfgItem.controldrawrangechart.ToString(), false);
            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcXBarMRRange);
            ControlModel model = new RTCDControl(cfg, ChartType.SpcXBarMRRange).Convert(Families(retr, "PIN").Single(), Request("{'chartinfo':{'type':[7]}}"));

            // The primary range chart has the range limits (R-bar 0.267), so it plots the ranges.
            ControlGroup primary = model.PrimaryRangeGroups.Single();
            Assert.Equal(0.267, primary.CenterControlLimit.Value, 3);
            Assert.Equal(new double?[] { 0.4, 0.2, 0.2 }, primary.PointValues);
            Assert.Equal(new double?[] { 0.4, 0.5 }, model.SecondaryRangeGroups.Single().PointValues.Skip(1));
        }

        [Fact]
        public void MultDataTableMatchesOnEachRetrievalsOwnRangeColumn()
        {
            // SIG charts sigma, RNG the range; Range is the only data column.
            foreach (var part in new[] { "SIG", "RNG" })
            {
                var rchart = part == "SIG" ? SPCStandard.RngeChtType.Sigma : SPCStandard.RngeChtType.Range;
                Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = part, SubGroupSize = 3, NumDecimals = 2, Rangechart = rchart }.StoreStandard());
                for (int i = 0; i < 3; i++)
                {
                    var d = new SPCData(db.Ado, cfg) { PartNo = part, Datetime = When(i) };
                    for (int j = 1; j <= 3; j++) d.SetData(j, 10 + i * j);
                    Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
                }
            }
            cfg.SetInt("mdtcolumns", 4);
            var retr = new RetrChoices(true);
            retr.MultCharts.Add(ChartType.SpcMultDataTable);
            ChartFamily both = Families(retr, "SIG", "RNG").Single(x => x.RetrievalCount() == 2);

            // RNG's rows join SIG's rows of the same time.
            DataTableModel model = RTCDMultDataTableAndCombinedControl.ConvertMultDataTable(cfg, both, Request("{'chartinfo':{'type':[103]}}"));
            Assert.Equal(3, model.Data.Count);

            // With neither raw data, XBar nor range chosen, the same rows are listed by their match columns.
            cfg.SetInt("mdtcolumns", 0);
            model = RTCDMultDataTableAndCombinedControl.ConvertMultDataTable(cfg, both, Request("{'chartinfo':{'type':[103]}}"));
            Assert.Equal(new[] { "1:2", "2:2", "3:2" }, model.Data.Select(x => x[0] + ":" + x.Count));
        }

        [Fact]
        public void ShortRunCodeThreeCodesEachRowWithItsOwnSubgroupSize()
        {
            // Parts BIG (target 10, range target 2) and SMALL (5, 1) run on line L, coded by method 3.
            Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = "BIG", SubGroupSize = 3, TargetX = 10, TargetR = 2 }.StoreStandard());
            Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = "SMALL", SubGroupSize = 2, TargetX = 5, TargetR = 1 }.StoreStandard());
            Assert.True(new SPCStandard(db.Ado, cfg, true) { PartNo = "L", IndexUDL = "1", SRMethod = 3 }.StoreStandard());
            double[][] samples = { new[] { 12.0, 10, 8 }, new[] { 6.0, 4 } };
            for (int i = 0; i < samples.Length; i++)
            {
                var d = new SPCData(db.Ado, cfg) { PartNo = i == 0 ? "BIG" : "SMALL", Datetime = When(i) };
                d.SetUDL(1, "L");
                for (int j = 0; j < samples[i].Length; j++) d.SetData(j + 1, samples[i][j]);
                Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            }
            var retr = new RetrChoices(true) { Process = true, ProcID = 1 };
            retr.Charts.Add(ChartType.SpcControlChart);
            System.Data.DataTable data = Families(retr, "L").Single().Data(0, ChartType.SpcControlChart);

            // Each reading becomes (x - target) / range target * d2(n) * sqrt(n), n its own subgroup size (d2 to 3 places).
            double big = 1.693 * Math.Sqrt(3), small = 1.128 * Math.Sqrt(2);
            Assert.Equal(new[] { big, 0, -big, small, -small }.Select(x => Math.Round(x, 4)),
                new[] { data.Rows[0]["DATA1"], data.Rows[0]["DATA2"], data.Rows[0]["DATA3"], data.Rows[1]["DATA1"], data.Rows[1]["DATA2"] }.Select(x => Math.Round((double)x, 4)));
        }

        [Fact]
        public void MultDataTableJoinsTheRowClosestInTime()
        {
            // EARLY has readings 30 s apart; LATE's one reading is at EARLY's second time.
            var readings = new[] { Tuple.Create("EARLY", 30, 1.0), Tuple.Create("EARLY", 60, 2.0), Tuple.Create("LATE", 60, 5.0) };
            foreach (var part in new[] { "EARLY", "LATE" })
                Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = part, SubGroupSize = 1, Rangechart = SPCStandard.RngeChtType.MovingRange }.StoreStandard());
            foreach (var r in readings)
            {
                var d = new SPCData(db.Ado, cfg) { PartNo = r.Item1, Datetime = DateTime.Today.AddDays(-1).AddSeconds(r.Item2).ToString("yyyyMMddHHmmss") };
                d.SetData(1, r.Item3);
                Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            }
            var retr = new RetrChoices(true);
            retr.MultCharts.Add(ChartType.SpcMultDataTable);
            ChartFamily both = Families(retr, "EARLY", "LATE").Single(x => x.RetrievalCount() == 2);

            DataTableModel model = RTCDMultDataTableAndCombinedControl.ConvertMultDataTable(cfg, both, Request("{'chartinfo':{'type':[103]}}"));
            Assert.Equal(new[] { "1;", "2;5" }, model.Data.Select(x => x[2] + ";" + x[3]));
        }

        [Fact]
        public void DmsRetrievalGivesParetoDpuAndOeeModels()
        {
            var defects = new DMDLManager(db.Ado, cfg);
            defects.AddDefect(1, "Scratch", 2.5);
            defects.AddDefect(2, "Dent", 1);
            Assert.True(new DMSStandard(db.Ado, cfg, "PAINT").StoreStandard());
            Assert.True(new DMSStandard(db.Ado, cfg, "BOX", "PAINT") { SampleSize = 50 }.StoreStandard());
            cfg.SetInt("firstoeetrace", 1);
            for (int i = 0; i < 6; i++)
            {
                var d = new DMSData(db.Ado, cfg) { PartNo = "BOX", Process = "PAINT", Datetime = When(i), SampleSize = 50 };
                // OEE traces: available and scheduled time, good and total count, ideal cycle time.
                string[] oee = { "6", "8", "45", "50", "1" };
                for (int t = 0; t < 5; t++) d.SetUDL(t + 1, oee[t]);
                d.SetDefectID(1, 1);
                d.SetDefectCount(1, i % 3);
                d.SetDefectID(2, 2);
                d.SetDefectCount(2, 1 + i % 2);
                Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            }
            var retr = new RetrChoices(false);
            retr.Charts.Add(ChartType.DmsParetoDfctPctTotalDfct);
            ChartFamily family = Families(retr, "BOX\tPAINT").Single();

            Pareto pareto = RTCDPareto.Convert(cfg, family, Request("{'chartinfo':{'type':[204]}}"));
            Assert.Equal(new[] { "Dent", "Scratch" }, pareto.Values.Select(x => x.SortValue));
            Assert.Equal(new[] { 9.0, 6.0 }, pareto.Values.Select(x => x.Value));

            DPU dpu = RTCDDpu.Convert(cfg, family, Request("{'chartinfo':{'type':[210],'dpu':{'index':'1'}}}"));
            Assert.Equal(15.0 / 300 * 1e6, dpu.Values.Single().Y.Value, 6);

            // With no second group the DPU detail model drops Group2, so its headers, formats and
            // row values line up column for column.
            DataTableModel detail = RTCDDetail.Convert(cfg, db.Ado, main.user, family, Request("{'retrieval':{'spc':false},'chartinfo':{'type':[214]}}"));
            Assert.Equal(new[] { "Total Defects:0", "% of All Defects:2%" }, detail.Columns.Skip(1).Take(2).Select(x => x.ColumnHeader + ":" + x.NumDecimals + x.Suffix));
            Assert.Equal(new[] { "15", "100" }, detail.Data[0].Skip(1).Take(2));

            Assert.Equal(75, RTCDOee.Convert(cfg, family, ChartType.DmsOEEAvail).Values.Single().Value);
            Assert.Equal(90, RTCDOee.Convert(cfg, family, ChartType.DmsOEEQual).Values.Single().Value);
        }

        [Fact]
        public void KeyWithoutDataGivesAnEmptyFamilyAndNoGauge()
        {
            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            ChartFamily family = Families(retr, "NOTHING").Single();
            Assert.True(family.NoDataFound());
            Assert.IsType<NA>(family.StatValue(VStatItem.UCLx));

            // A gauge needs its value, minimum and maximum; the mean of no data has none.
            var gauge = Request("{'retrieval':{'spc':true},'chartinfo':{'type':[500],'gauge':{'value':{'statindex':23},"
                + "'min':{'statindex':-1,'uservalue':9},'max':{'statindex':-1,'uservalue':11}}}}");
            Assert.Null(RTCDDialGauge.Convert(family, gauge));
        }

        [Fact]
        public void GaugeWithoutTargetShowsANegativeMean()
        {
            Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = "NEG", SubGroupSize = 3, NumDecimals = 2 }.StoreStandard());
            var d = new SPCData(db.Ado, cfg) { PartNo = "NEG", Datetime = When(0) };
            d.SetData(1, -1.9);
            d.SetData(2, -2.0);
            d.SetData(3, -2.1);
            Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            var gauge = Request("{'retrieval':{'spc':true},'chartinfo':{'type':[500],'gauge':{'value':{'statindex':23},"
                + "'min':{'statindex':-1,'uservalue':-5},'max':{'statindex':-1,'uservalue':5}}}}");

            ChartFamily family = Families(retr, "NEG").Single();
            Gauge model = RTCDDialGauge.Convert(family, gauge);
            Assert.Equal(-2.0, model.Value.Value, 6);
            Assert.Null(model.TargetValue);

            // Under a culture with a decimal comma the mean reads "-2,00".
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { Assert.Equal(-2.0, RTCDDialGauge.Convert(family, gauge).Value.Value, 6); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
