using System;
using System.Collections.Generic;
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
    /// <summary>Distribution charts: histogram, probability plot, box-whisker, paired sample and scatter plot.</summary>
    public class DistributionChartTests
    {
        // SHAFT-1 subgroups of three; SHAFT-2 holds the same values moved up by 0.5.
        static readonly double[][] Subgroups = { new[] { 9.8, 10.0, 10.2 }, new[] { 10.1, 10.3, 9.9 }, new[] { 10.0, 10.0, 10.4 }, new[] { 9.7, 10.1, 10.0 }, new[] { 10.2, 10.2, 9.9 } };
        /// <summary>
        /// All 15 values in subgroup order. The mean and standard deviation checks use these.
        /// </summary>
        static readonly double[] Values = Subgroups.SelectMany(x => x).ToArray();

        /// <summary>
        /// One database per test instance, because xUnit builds a new instance for each test.
        /// </summary>
        readonly TestDb db = new TestDb("cb_distribution");
        readonly HSICfg cfg;
        readonly DRANERELMain main;

        public DistributionChartTests()
        {
            cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst, TableName.Eventca,
                TableName.Cause, TableName.Action, TableName.Filter, TableName.Event);
            main = new DRANERELMain(db.Ado, cfg, new HSIUser(db.Ado, 1, db.Settings.ConfigTableName), new DRANERELSystem(db.Ado, db.Settings.ConfigTableName),
                null, db.Settings, new StatLabels(db.Ado, cfg, new ConfigDBStorage(db.Ado, db.Settings as IDBInformation)));
            // EMPTY gets a standard but no data. All three keys share spec limits 9..11 and
            // subgroup size 3.
            foreach (var part in new[] { "SHAFT-1", "SHAFT-2", "EMPTY" })
                Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = part, SubGroupSize = 3, NumDecimals = 2, LowerSpec = 9, UpperSpec = 11 }.StoreStandard());
            for (int i = 0; i < Subgroups.Length; i++)
                foreach (var part in new[] { "SHAFT-1", "SHAFT-2" })
                {
                    // One minute per subgroup keeps the five subgroups in order and gives both
                    // parts the same timestamps.
                    var d = new SPCData(db.Ado, cfg) { PartNo = part, Datetime = DateTime.Today.AddDays(-1).AddMinutes(i).ToString("yyyyMMddHHmmss") };
                    // Data slots are numbered from 1.
                    for (int j = 0; j < 3; j++) d.SetData(j + 1, Subgroups[i][j] + (part == "SHAFT-2" ? 0.5 : 0));
                    Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
                }
        }

        /// <summary>
        /// mult decides whether the type is added as a multi-key chart. The last generated family
        /// is used.
        /// </summary>
        ChartFamily Family(ChartType type, bool mult, params string[] keys)
        {
            var retr = new RetrChoices(true);
            (mult ? retr.MultCharts : retr.Charts).Add(type);
            retr.StandardSettings = new StandardSettings(keys.ToList());
            retr.Period = "0|0|0|0";
            return new ChartFamilyGen(main).GenerateChartFamilies(retr).Last();
        }

        T Show<T>(T chart, ChartType type, bool mult, params string[] keys) where T : ChartView
        {
            // InitializeChart needs a form and a grid even though the tests read only the chart.
            new BelsavelSupport(main, true, null).InitializeChart(new Form(), chart, type, Family(type, mult, keys), new ChartOptions(cfg, db.Ado, main.user, true),
                new StatisticsList(), new DataGridView(), false, new Size(800, 600), false);
            return chart;
        }

        /// <summary>
        /// Rounds to 9 decimals so values such as 9 + 0.2 * 3 compare equal despite floating-point
        /// error.
        /// </summary>
        static double[] R(IEnumerable<double> values) { return values.Select(x => Math.Round(x, 9)).ToArray(); }

        /// <summary>
        /// Row 0 of the histogram holds the cell counts and row 1 the cell widths.
        /// </summary>
        static double[] Row(GroupDataset data, int group)
        {
            return Enumerable.Range(0, data.GetNumberDatapoints()).Select(i => data.YGroupData[group, i]).ToArray();
        }

        [Fact]
        public void HistogramCountsTheValuesIntoCellsWithANormalCurve()
        {
            var chart = Show(new FrequencyHistogramChart(), ChartType.SpcHistogram, false, "SHAFT-1");

            // Mean 10.053 +- 4 s (s = 0.188) spans 9.31..10.80, and the spec limits the default
            // histogram setting draws (16) 9..11: 0.2 cells from 9.
            GroupDataset cells = chart.HistogramDataset;
            Assert.Equal(R(Enumerable.Range(0, 10).Select(i => 9 + 0.2 * i)), R(cells.XData.GetElements()));
            // The counts add up to all 15 values.
            Assert.Equal(new[] { 0.0, 0, 0, 1, 3, 6, 4, 1, 0, 0 }, Row(cells, 0));
            Assert.All(Row(cells, 1), w => Assert.Equal(0.2, w, 9));
            double mean = Values.Average();
            Assert.Equal(mean, chart.Mean, 9);
            // Sample standard deviation, dividing by n - 1 = 14.
            Assert.Equal(Math.Sqrt(Values.Sum(v => (v - mean) * (v - mean)) / (Values.Length - 1)), chart.StdDev, 9);
            Assert.True(chart.AutoNormalCurve);
        }

        [Fact]
        public void HistogramDrawsTheControlAndSpecLimitLinesItsOptionsAsk()
        {
            var chart = new FrequencyHistogramChart();
            var options = new ChartOptions(cfg, db.Ado, main.user, true);
            // Three flag bits, one for each kind of line in the expected list below.
            options.SetLimits(Limits.HistoLim, 1 | 16 | 32);
            new BelsavelSupport(main, true, null).InitializeChart(new Form(), chart, ChartType.SpcHistogram, Family(ChartType.SpcHistogram, false, "SHAFT-1"),
                options, new StatisticsList(), new DataGridView(), false, new Size(800, 600), false);

            // X-bar limits 10.053 +- A2 * R-bar (1.023 * 0.38), then the spec limits 9 and 11 and the nominal 10.
            double grand = Values.Average();
            // Only the limit lines have two points, which leaves out the bars and the curve.
            var lines = chart.chartObjectsArrayList.OfType<SimpleLinePlot>().Select(p => p.theDataset).Where(d => d.NumberDatapoints == 2).Select(d => d.XData[0]);
            // Roughly 10.442 and 9.665, since 1.023 * 0.38 = 0.389. The order in which the lines
            // are added is part of the check.
            Assert.Equal(R(new[] { grand + 1.023 * 0.38, grand - 1.023 * 0.38, 9, 11, 10 }), R(lines));
        }

        [Fact]
        public void HistogramOfAKeyWithoutDataSpansItsLimitLines()
        {
            var chart = Show(new FrequencyHistogramChart(), ChartType.SpcHistogram, false, "EMPTY");
            // Two cells over the range, here the spec limits 9..11 that the default setting draws.
            Assert.Equal(new[] { 9.0, 10 }, chart.HistogramDataset.XData.GetElements());
            Assert.Equal(new[] { 0.0, 0 }, Row(chart.HistogramDataset, 0));
        }

        [Fact]
        public void ProbabilityPlotPutsEachBinAtTheMiddleOfItsCumulativeStep()
        {
            var chart = Show(new ProbabilityChart(), ChartType.SpcProbabilityPlot, false, "SHAFT-1");

            // Ten bins of 0.07 from 9.7 to 10.4 hold 1,1,2,0,4,2,0,3,1,1 of the 15 values.
            int[] counts = { 1, 1, 2, 0, 4, 2, 0, 3, 1, 1 };
            // Count before the bin plus half its own, over 15. The first bin gives 0.5 / 15 and
            // the fifth gives (4 + 2) / 15 = 0.4.
            var expected = counts.Select((c, j) => (counts.Take(j).Sum() + c / 2.0) / 15);
            // Bin centres, half a width (0.035) above each bin start.
            Assert.Equal(R(Enumerable.Range(0, 10).Select(j => 9.735 + 0.07 * j)), R(chart.ProbabilityDataset.XData.GetElements()));
            Assert.Equal(R(expected), R(chart.ProbabilityDataset.YData.GetElements()));

            // The regression line runs from the first to the last bin and rises.
            SimpleLinePlot line = chart.chartObjectsArrayList.OfType<SimpleLinePlot>().Last();
            Assert.Equal(new[] { 9.735, 10.365 }, R(line.theDataset.XData.GetElements()));
            Assert.True(line.theDataset.YData[0] < 0.1 && line.theDataset.YData[1] > 0.9);
        }

        [Fact]
        public void PairedSamplePlotsSubgroupMeansAgainstEachOther()
        {
            // The stored paired-sample limit setting asks for the control lines and the centre line.
            cfg.SetInt("pairedsamplelim", 3);
            var chart = Show(new PairedSampleChart(), ChartType.SpcPairedSample, true, "SHAFT-1", "SHAFT-2");

            SimpleDataset points = chart.chartObjectsArrayList.OfType<SimpleScatterPlot>().Single().theDataset;
            double[] means = Subgroups.Select(x => x.Average()).ToArray();
            Assert.Equal(R(means), R(points.XData.GetElements()));
            // Each SHAFT-2 mean is the SHAFT-1 mean plus 0.5.
            Assert.Equal(R(means.Select(x => x + 0.5)), R(points.YData.GetElements()));

            var lines = chart.chartObjectsArrayList.OfType<SimpleLinePlot>().Select(x => x.theDataset).ToList();
            // Regression y = x + 0.5, then the X-bar limits of SHAFT-1: mean +- A2 * R-bar (A2 = 1.023, R-bar = 0.38).
            Assert.Equal(R(lines[0].XData.GetElements().Select(x => x + 0.5)), R(lines[0].YData.GetElements()));
            double grand = means.Average();
            // Upper limit and then lower limit, roughly 10.442 and 9.665.
            Assert.Equal(grand + 1.023 * 0.38, lines[1].XData[0], 6);
            Assert.Equal(grand - 1.023 * 0.38, lines[2].XData[0], 6);
            // The footer counts the paired points.
            Assert.EndsWith("n = 5", chart.chartObjectsArrayList.OfType<ChartTitle>().Single(t => t.TitleType == 2).TextString);
        }

        [Fact]
        public void ScatterPlotPairsTwoDataColumns()
        {
            var chart = new SPCScatterPlot();
            // The assertions show DATA2 plotted on x and DATA1 on y.
            new BelsavelSupport(main, true, null).InitializeModalChart(new Form(), chart, ChartType.SpcScatterChart, Family(ChartType.SpcScatterChart, false, "SHAFT-1"),
                new ChartOptions(cfg, db.Ado, main.user, true), new Size(800, 600), new List<string> { "DATA1", "DATA2" }, null, false);

            SimpleDataset points = chart.chartObjectsArrayList.OfType<SimpleScatterPlot>().Single().theDataset;
            Assert.Equal(Subgroups.Select(x => x[1]), points.XData.GetElements());
            Assert.Equal(Subgroups.Select(x => x[0]), points.YData.GetElements());
        }

        [Fact]
        public void BoxWhiskerChartFillsEachKeyFromItsStatistics()
        {
            var chart = new SPCBoxWhisker();
            var options = new ChartOptions(cfg, db.Ado, main.user, true) { MultCapGraph = 3 };
            new BelsavelSupport(main, true, null).InitializeChart(new Form(), chart, ChartType.SpcMultBoxWhisker, Family(ChartType.SpcMultBoxWhisker, true, "SHAFT-1", "SHAFT-2"),
                options, new StatisticsList(), new DataGridView(), false, new Size(800, 600), false);

            // Spec 9..11 maps to -1..1; quartiles 9.9 and 10.2 and median 10.0 of SHAFT-1, each 0.5 higher for SHAFT-2.
            GroupDataset boxes = chart.chartObjectsArrayList.OfType<DRANERELBoxWhiskerPlot>().Single().GroupDataset;
            // Spec half-range 1 around 10: 10.2 -> 0.2, 10.0 -> 0, 9.9 -> -0.1. Column 1 is
            // SHAFT-1 and column 2 is SHAFT-2.
            Assert.Equal(new[] { 0.2, 0, -0.1 }, R(Enumerable.Range(1, 3).Select(g => boxes.YGroupData[g, 1])));
            Assert.Equal(new[] { 0.7, 0.5, 0.4 }, R(Enumerable.Range(1, 3).Select(g => boxes.YGroupData[g, 2])));
            // Rows 0 and 4 are the whisker ends, outside the quartiles.
            Assert.True(boxes.YGroupData[0, 1] > 0.2 && boxes.YGroupData[4, 1] < -0.1);
        }

        [Fact]
        public void PerformanceChartFillsEachGroupFromItsStatistics()
        {
            var chart = Show(new SPCPerformanceChart(), ChartType.SpcPerformance, false, "SHAFT-1");

            HSIPerformancePlot boxes = chart.chartObjectsArrayList.OfType<HSIPerformancePlot>().Single();
            // Upward: mean - 3 SD, first quartile, mean, third quartile, mean + 3 SD.
            double[] box = Enumerable.Range(0, 5).Select(g => boxes.GroupDataset.YGroupData[g, 1]).ToArray();
            // The mean appears rounded to three decimals, 10.053.
            Assert.Equal(new[] { 9.9, Math.Round(Values.Average(), 3), 10.2 }, box.Skip(1).Take(3));
            Assert.True(box[0] < 9.9 && box[4] > 10.2);
        }

        [Fact]
        public void ChartsWithoutSpecLabelsCanBeCopied()
        {
            var perf = new SPCPerformanceChart();
            // Copying must work with null spec labels. The box-whisker part passes when Copy does
            // not throw.
            perf.Copy(new SPCPerformanceChart());
            Assert.Null(perf.LowerSpecLabel);

            var bw = new SPCBoxWhisker();
            bw.Copy(new SPCBoxWhisker());
        }

        [Fact]
        public void BoxWhiskerNormalizesEachPopulationToItsLimits()
        {
            var chart = new SPCBoxWhisker();
            chart.Init(3, (int)VStatItem.Median, 2, false, "LSL", "Nominal", "USL", 0, false, false);
            var stats = new Dictionary<int, string> { { (int)VStatItem.Std_INDLS, "9" }, { (int)VStatItem.Std_INDUS, "11" }, { (int)VStatItem.MeanPlus3SD, "10.8" },
                { (int)VStatItem.ThirdQuartile, "10.3" }, { (int)VStatItem.Median, "10.1" }, { (int)VStatItem.FirstQuartile, "9.9" }, { (int)VStatItem.MeanMinus3SD, "9.5" } };
            chart.AddPopulationItem(stats, new DoubleArray(new[] { 9.5, 10.5 }), "SHAFT-1");
            // Without its limits a population cannot be normalized and is left out.
            chart.AddPopulationItem(new Dictionary<int, string> { { (int)VStatItem.Median, "5" } }, new DoubleArray(), "SHAFT-2");
            chart.BuildChart();

            // Limits 9..11 map to -1..1 around the nominal 10; rows run from the top whisker down.
            GroupDataset boxes = chart.chartObjectsArrayList.OfType<DRANERELBoxWhiskerPlot>().Single().GroupDataset;
            // Half-range 1 around 10: 10.8 -> 0.8, 10.3 -> 0.3, 10.1 -> 0.1, 9.9 -> -0.1, 9.5 ->
            // -0.5.
            Assert.Equal(new[] { 0.8, 0.3, 0.1, -0.1, -0.5 }, R(Enumerable.Range(0, 5).Select(g => boxes.YGroupData[g, 1])));
            // Column 2 stays zero because SHAFT-2 was left out.
            Assert.All(Enumerable.Range(0, 5), g => Assert.Equal(0, boxes.YGroupData[g, 2]));
            // After an empty first entry, the label row still lists the SHAFT-2 median.
            Assert.Equal(new[] { "", "10.1", "5" }, chart.XAxisLabTop.axisLabelsStrings.Take(3));
        }
    }
}
