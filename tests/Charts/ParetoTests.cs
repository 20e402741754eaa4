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
    /// <summary>Pareto charts: DMS defect counts sorted into bars with the cumulative percent line.</summary>
    public class ParetoTests
    {
        /// <summary>
        /// One database per test instance, so each Build stores into a fresh database.
        /// </summary>
        readonly TestDb db = new TestDb("cb_pareto");
        readonly HSICfg cfg;
        readonly DRANERELMain main;

        public ParetoTests()
        {
            cfg = CfgTables.Create(db, TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl, TableName.Event, TableName.Eventca,
                TableName.Cause, TableName.Action, TableName.Tracemst, TableName.Dstds, TableName.Dproc, TableName.Dprocdl, TableName.Dfilter);
            main = new DRANERELMain(db.Ado, cfg, new HSIUser(db.Ado, 1, db.Settings.ConfigTableName), new DRANERELSystem(db.Ado, db.Settings.ConfigTableName),
                null, db.Settings, new StatLabels(db.Ado, cfg, new ConfigDBStorage(db.Ado, db.Settings as IDBInformation)));
            var defects = new DMDLManager(db.Ado, cfg);
            defects.AddDefect(1, "Scratch", 2.5);
            defects.AddDefect(2, "Dent", 1);
            defects.AddDefect(3, "Chip", 1);
            // The PAINT process standard is stored once. Build then stores one standard per part
            // for PAINT.
            Assert.True(new DMSStandard(db.Ado, cfg, "PAINT").StoreStandard());
        }

        ParetoChart Build(string part, params int[][] counts)
        {
            Assert.True(new DMSStandard(db.Ado, cfg, part, "PAINT") { SampleSize = 50 }.StoreStandard());
            for (int i = 0; i < counts.Length; i++)
            {
                var d = new DMSData(db.Ado, cfg) { PartNo = part, Process = "PAINT", Datetime = DateTime.Today.AddDays(-1).AddMinutes(i).ToString("yyyyMMddHHmmss"), SampleSize = 50 };
                for (int k = 0; k < 3; k++)
                {
                    // Slot k + 1 holds defect ID k + 1, so each count row runs Scratch, Dent,
                    // Chip.
                    d.SetDefectID(k + 1, k + 1);
                    // Each row needs three counts. With no rows, as for EMPTY, only the standard
                    // is stored.
                    d.SetDefectCount(k + 1, counts[i][k]);
                }
                Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            }
            var retr = new RetrChoices(false);
            retr.Charts.Add(ChartType.DmsParetoDfctPctTotalDfct);
            // The key joins part and process with a tab.
            retr.StandardSettings = new StandardSettings(new[] { part + "\tPAINT" }.ToList());
            retr.Period = "0|0|0|0";
            // Single: the one key and chart type must give exactly one family.
            ChartFamily family = new ChartFamilyGen(main).GenerateChartFamilies(retr).Single();

            // These options must yield the 3-D bar plot the first test expects.
            var options = new ChartOptions(cfg, db.Ado, main.user, false) { ParetoBarOrientation = 1, Bar3D = true };
            var chart = new ParetoChart();
            new BelsavelSupport(main, true, null).InitializeChart(new Form(), chart, ChartType.DmsParetoDfctPctTotalDfct, family, options,
                new StatisticsList(), new DataGridView(), false, new Size(800, 600), false);
            return chart;
        }

        static double[] R(DoubleArray values) { return R(values.GetElements()); }

        static double[] R(double[] values) { return values.Select(x => Math.Round(x, 9)).ToArray(); }

        static string[] Labels(ChartView chart)
        {
            // Exactly one label axis is expected per chart.
            return chart.chartObjectsArrayList.OfType<StringAxisLabels>().Single().axisLabelsStrings;
        }

        [Fact]
        public void DefectCountsBecomeDescendingBarsWithCumulativePercent()
        {
            // Scratch 1+1, Dent 3+1, Chip 1+2.
            ParetoChart chart = Build("BOX", new[] { 1, 3, 1 }, new[] { 1, 1, 2 });

            Assert.IsType<ParetoBarPlot3D>(chart.BarPlot);
            // Bars are centred at 0.5, 1.5 and 2.5 in descending count.
            Assert.Equal(new[] { 0.5, 1.5, 2.5 }, chart.FrequencyDataset.XData.GetElements());
            Assert.Equal(new[] { 4.0, 3.0, 2.0 }, chart.FrequencyDataset.YData.GetElements());
            // Equal to the running share of all 9 defects; the 3-D bars are 0.65 wide, so each
            // point sits on its bar's right edge.
            Assert.Equal(R(new[] { 4 / 9.0, 7 / 9.0, 1.0 }), R(chart.CumulativeFreqDataset.YData));
            // 0.5 + 0.65 / 2 = 0.825.
            Assert.Equal(new[] { 0.825, 1.825, 2.825 }, R(chart.CumulativeFreqDataset.XData));
            // Labels hold the name and count with padding, so they are trimmed before comparing.
            Assert.Equal(new[] { "Dent  4", "Chip  3", "Scratch  2" }, Labels(chart).Select(x => x.Trim()));
        }

        [Fact]
        public void KeyWithoutDefectsGivesNoBars()
        {
            ParetoChart chart = Build("EMPTY");
            Assert.Equal(0, chart.FrequencyDataset.NumberDatapoints);
            Assert.Equal(0, chart.CumulativeFreqDataset.NumberDatapoints);
            Assert.Empty(Labels(chart));
        }

        [Fact]
        public void TiesSortByNameAndTheOtherBarStaysLast()
        {
            var chart = new ParetoChart();
            // A and B tie at 5 and sort by name even though B was added first. Other stays last
            // although its 9 is the largest count.
            chart.AddCategoryItem(5, "B", 0.25, "25%");
            chart.AddCategoryItem(5, "A", 0.25, "25%");
            chart.AddCategoryItem(8, "C", 0.4, "40%");
            chart.AddCategoryItem(9, ChartStr.OtherBar, 0.1, "10%");
            chart.BuildChart();

            Assert.Equal(new[] { 8.0, 5, 5, 9 }, chart.FrequencyDataset.YData.GetElements());
            Assert.Equal(new[] { "C", "A", "B", ChartStr.OtherBar }, Labels(chart).Take(4));
            // The line adds the given fractions, not the counts: 0.4, + 0.25, + 0.25, + 0.1.
            Assert.Equal(new[] { 0.4, 0.65, 0.9, 1.0 }, R(chart.CumulativeFreqDataset.YData));
        }

        [Fact]
        public void HorizontalBarsPutTheLargestOnTopAndOtherAtTheBottom()
        {
            var chart = new ParetoChart { BarOrient = (int)BarOrientEnum.HORIZONTAL };
            chart.AddCategoryItem(2, "A", 0.2, "20%");
            chart.AddCategoryItem(5, "C", 0.5, "50%");
            chart.AddCategoryItem(3, ChartStr.OtherBar, 0.3, "30%");
            chart.BuildChart();

            // Bars run up the y axis: Other, A, then C at the top.
            Assert.Equal(new[] { 3.0, 2, 5 }, chart.FrequencyDataset.XData.GetElements());
            Assert.Equal(new[] { 0.5, 1.5, 2.5 }, chart.FrequencyDataset.YData.GetElements());
            // The cumulative line starts at the top bar and runs down.
            Assert.Equal(new[] { 0.5, 0.7, 1.0 }, R(chart.CumulativeFreqDataset.XData));
            // Each point sits 0.425 below its bar centre: 2.5 - 0.425 = 2.075.
            Assert.Equal(new[] { 2.075, 1.075, 0.075 }, R(chart.CumulativeFreqDataset.YData));
        }

        [Fact]
        public void CategoriesLoadedAgainShowOnTheNextBuild()
        {
            var chart = new ParetoChart();
            chart.AddCategoryItem(2, "A", 0.2, "20%");
            chart.AddCategoryItem(8, "B", 0.8, "80%");
            chart.BuildChart();
            // The second build must show only C, D and E, sorted, and not the earlier A and B.
            chart.ClearCategories();
            chart.AddCategoryItem(3, "C", 0.3, "30%");
            chart.AddCategoryItem(1, "D", 0.1, "10%");
            chart.AddCategoryItem(6, "E", 0.6, "60%");
            chart.BuildChart();

            Assert.Equal(new[] { 6.0, 3, 1 }, chart.FrequencyDataset.YData.GetElements());
            Assert.Equal(new[] { "E", "C", "D" }, Labels(chart).Take(3));
        }

        [Theory]
        [InlineData((int)BarOrientEnum.VERTICAL, 1)]
        [InlineData((int)BarOrientEnum.HORIZONTAL, 0)]
        public void ColouringABarByItsLabelColoursThatBar(int orient, int bar)
        {
            // Added smallest first: vertical bars run A, B; horizontal bars run up from B to A.
            var chart = new ParetoChart { BarOrient = orient };
            chart.AddCategoryItem(2, "B", 0.2, "20%");
            chart.AddCategoryItem(5, "A", 0.5, "50%");
            chart.BuildChart();
            // Set by label after BuildChart. The bar index that gets coloured depends on the
            // orientation.
            chart.SetItemBarColor("B", Color.Red, System.Drawing.Drawing2D.HatchStyle.Percent90, Color.White, false);

            // Compared as ARGB because Color equality also compares the known-colour name.
            Assert.Equal(Color.Red.ToArgb(), chart.BarPlot.GetSegmentAttributes(bar).FillColor.ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), chart.BarPlot.GetSegmentAttributes(1 - bar).FillColor.ToArgb());
        }
    }
}
