using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using SelroVo;
using Tests.Support;
using Xunit;

namespace Tests.Charts
{
    /// <summary>
    /// A test database with the SPC and DMS tables (made as TCUtil makes them), the DRANERELMain the program builds
    /// behind the licence check, and the chart window's calls: a chart family retrieved for some keys, and
    /// BelsavelSupport filling a chart control from it.
    /// </summary>
    public sealed class ControlChartHost
    {
        public readonly TestDb Db;
        public readonly HSICfg Cfg;
        public readonly DRANERELMain Main;

        public ControlChartHost(string name)
        {
            Db = new TestDb(name);
            Cfg = CfgTables.Create(Db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst, TableName.Eventca,
                TableName.Cause, TableName.Action, TableName.Filter, TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl,
                TableName.Event, TableName.Dstds, TableName.Dproc, TableName.Dprocdl, TableName.Dfilter);
            Main = new DRANERELMain(Db.Ado, Cfg, new HSIUser(Db.Ado, 1, Db.Settings.ConfigTableName), new DRANERELSystem(Db.Ado, Db.Settings.ConfigTableName),
                null, Db.Settings, new StatLabels(Db.Ado, Cfg, new ConfigDBStorage(Db.Ado, Db.Settings as IDBInformation)));
        }

        // Yesterday, so the default period holds it; one subgroup a minute.
        static string When(int minute) { return DateTime.Today.AddDays(-1).AddMinutes(minute).ToString("yyyyMMddHHmmss"); }

        /// <summary>A standard (range chart 0 range, 1 moving range, 2 sigma) and one stored subgroup per array.</summary>
        public void StoreSubgroups(string part, int rangeChart, params double[][] subgroups)
        {
            Assert.True(new SPCStandard(Db.Ado, Cfg, false) { PartNo = part, SubGroupSize = subgroups[0].Length, NumDecimals = 2, RangeChart = rangeChart }.StoreStandard());
            for (int i = 0; i < subgroups.Length; i++)
            {
                var d = new SPCData(Db.Ado, Cfg) { PartNo = part, Datetime = When(i) };
                for (int j = 0; j < subgroups[i].Length; j++) d.SetData(j + 1, subgroups[i][j]);
                Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            }
        }

        /// <summary>A defect list, the process and part standards, and one sample per array of defect counts (one count per defect).</summary>
        public void StoreDefectSamples(string part, string process, int sampleSize, params double[][] counts)
        {
            var defects = new DMDLManager(Db.Ado, Cfg);
            for (int k = 0; k < counts[0].Length; k++) defects.AddDefect(k + 1, "Defect" + (k + 1), 1);
            Assert.True(new DMSStandard(Db.Ado, Cfg, process).StoreStandard());
            Assert.True(new DMSStandard(Db.Ado, Cfg, part, process) { SampleSize = sampleSize }.StoreStandard());
            for (int i = 0; i < counts.Length; i++)
            {
                var d = new DMSData(Db.Ado, Cfg) { PartNo = part, Process = process, Datetime = When(i), SampleSize = sampleSize };
                for (int k = 0; k < counts[i].Length; k++)
                {
                    d.SetDefectID(k + 1, k + 1);
                    d.SetDefectCount(k + 1, (int)counts[i][k]);
                }
                Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            }
        }

        /// <summary>The chart family of one chart (or, with several keys, of one multiple chart) over the default period.</summary>
        public ChartFamily Family(bool spc, ChartType chart, params string[] keys)
        {
            var retr = new RetrChoices(spc);
            if (keys.Length > 1) retr.MultCharts.Add(chart);
            else retr.Charts.Add(chart);
            retr.StandardSettings = new StandardSettings(keys.ToList());
            retr.Period = "0|0|0|0";
            return new ChartFamilyGen(Main).GenerateChartFamilies(retr).Last();
        }

        public ChartOptions Options(bool spc) { return new ChartOptions(Cfg, Db.Ado, Main.user, spc); }

        /// <summary>BelsavelSupport fills the control as the chart window asks it to (silent, no statistics-list dialog).</summary>
        public T Fill<T>(T control, ChartType chart, ChartFamily family, ChartOptions options)
        {
            new BelsavelSupport(Main, true, null).InitializeChart(new Form(), control, chart, family, options, new StatisticsList(), new DataGridView(),
                false, new Size(800, 600), false);
            return control;
        }

        /// <summary>The control's own path: one record an hour, limits from the records, chart objects rebuilt.</summary>
        public static void Feed(SPCChartBase chart, params double[][] records)
        {
            var t = new DateTime(2024, 1, 1, 8, 0, 0);
            foreach (double[] r in records)
            {
                chart.ChartData.AddNewSampleRecord(new ChartCalendar(t), new DoubleArray(r));
                t = t.AddHours(1);
            }
            chart.AutoCalculateControlLimits();
            chart.RebuildChartUsingCurrentData();
        }

        /// <summary>The plotted values of one chart of a control (double.MaxValue marks an empty slot).</summary>
        public static double[] Plotted(SPCChartObjects chart) { return chart.ProcessVariableData.PlotSimpleDataset.YData.GetElements(); }

        /// <summary>Centre line, lower and upper control limit of one chart as drawn (NaN for a line that is not drawn).</summary>
        public static double[] LimitValues(SPCChartObjects chart)
        {
            return Enumerable.Range(0, 3).Select(i => chart.GetControlLimitData(i))
                .Select(d => d.Enable && d.PlotSimpleDataset.NumberDatapoints > 0 ? d.PlotSimpleDataset.YData[0] : double.NaN).ToArray();
        }

        /// <summary>Equal within a tolerance; NaN (a line not drawn) equals NaN.</summary>
        public sealed class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            readonly double tolerance;
            public Tolerance(double tolerance) { this.tolerance = tolerance; }
            public bool Equals(double x, double y) { return double.IsNaN(x) ? double.IsNaN(y) : Math.Abs(x - y) <= tolerance; }
            public int GetHashCode(double x) { return 0; }
        }
    }
}
