using System.Collections;
using System.Linq;
using JalleRio;
using SelroVo;
using Xunit;
using static Tests.Charts.ControlChartHost;

namespace Tests.Charts
{
    /// <summary>
    /// Charts of several retrievals in one view, filled by the chart window's path: the multiple control chart (one X-bar
    /// cell per key) and the combined control chart (every key's means on one scale).
    /// </summary>
    public class MultiChartTests
    {
        // Means 2.5, 4, 4 for both keys; SHAFT has X-bar/R limits 3.5 +/- 2.187, SIG X-bar/S limits 3.5 +/- 2.213.
        static readonly double[][] Subgroups = { new[] { 1.0, 2, 3, 4 }, new[] { 2.0, 4, 4, 6 }, new[] { 3.0, 3, 5, 5 } };
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("ca_multi");
            h.StoreSubgroups("SHAFT", 0, Subgroups);
            h.StoreSubgroups("SIG", 2, Subgroups);
            // The same subgroups under spec limits 1.5..5.5 and 0.5..6.5.
            foreach (var k in new[] { "SPEC1", "SPEC2" })
            {
                h.StoreSubgroups(k, 0, Subgroups);
                Assert.True(new SPCStandard(h.Db.Ado, h.Cfg, false) { PartNo = k, SubGroupSize = 4, NumDecimals = 2, LowerSpec = k == "SPEC1" ? 1.5 : 0.5, UpperSpec = k == "SPEC1" ? 5.5 : 6.5 }.StoreStandard());
            }
            return h;
        }

        static double[][] Plots(ArrayList chartObjects)
        {
            return chartObjects.OfType<SimplePlot>().Select(p => p.theDataset.YData.GetElements()).ToArray();
        }

        [Fact]
        public void MultipleControlChartDrawsOneCellPerKey()
        {
            var c = host.Fill(new SPCMultiControlChart(), ChartType.SpcMultCharts,
                host.Family(true, ChartType.SpcMultCharts, "SHAFT", "SIG"), host.Options(true));

            // Per cell: the means (a blank slot at each end), then centre line, LCL and UCL.
            double[][] lines = Plots(c.chartObjectsArrayList);
            Assert.Equal(8, lines.Length);
            Assert.Equal(new[] { double.MaxValue, 2.5, 4, 4, double.MaxValue }, lines[0]);
            Assert.Equal(new[] { 3.5, 1.313, 5.687 }, new[] { lines[1][0], lines[2][0], lines[3][0] }, new Tolerance(1e-9));
            Assert.Equal(lines[0], lines[4]);
            Assert.Equal(new[] { 3.5, 3.5 - 1.628 * 1.3596, 3.5 + 1.628 * 1.3596 }, new[] { lines[5][0], lines[6][0], lines[7][0] }, new Tolerance(2e-3));
        }

        [Fact]
        public void CombinedChartScalesEachKeyToItsOwnLimits()
        {
            ChartOptions options = host.Options(true);
            options.CombinedX = (int)EnumSelroVo.ChartScale.SCALE_NORMALIZED;
            var c = host.Fill(new SPCMultCombinedCChart(), ChartType.SpcMultCombinedControlChart,
                host.Family(true, ChartType.SpcMultCombinedControlChart, "SHAFT", "SIG"), options);

            // A mean maps to (x - m) / (UCL - m) above and (x - m) / (m - LCL) below the limits' midpoint m.
            double[,] scaled = c.chartObjectsArrayList.OfType<MultiCCPlot>().Single().GroupDataset.GetYData();
            Assert.Equal(new[] { -1 / 2.187, 0.5 / 2.187, 0.5 / 2.187 }, Enumerable.Range(0, 3).Select(i => scaled[0, i]), new Tolerance(1e-9));
            Assert.Equal(new[] { -1 / 2.213, 0.5 / 2.213, 0.5 / 2.213 }, Enumerable.Range(0, 3).Select(i => scaled[1, i]), new Tolerance(1e-9));
            // The key table under the chart: key, mean, the X and R limits, subgroups.
            Assert.Equal("SHAFT\t3.500\t1.313\t5.687\t0.000\t6.846\t3", c.ExtraArray[1]);
        }

        [Fact]
        public void CombinedChartOnSpecLimitsScalesEachKeyToItsSpec()
        {
            ChartOptions options = host.Options(true);
            options.CombinedX = 2;
            var c = host.Fill(new SPCMultCombinedCChart(), ChartType.SpcMultCombinedControlChart,
                host.Family(true, ChartType.SpcMultCombinedControlChart, "SPEC1", "SPEC2"), options);

            // Means 2.5, 4, 4 about the spec midpoint 3.5, over half-widths 2 and 3; the key table gives the spec limits.
            double[,] scaled = c.chartObjectsArrayList.OfType<MultiCCPlot>().Single().GroupDataset.GetYData();
            Assert.Equal(new[] { -0.5, 0.25, 0.25, -1 / 3.0, 0.5 / 3, 0.5 / 3 }, Enumerable.Range(0, 6).Select(i => scaled[i / 3, i % 3]), new Tolerance(1e-9));
            Assert.Equal(new[] { "SPEC1\t3.500\t1.500\t5.500", "SPEC2\t3.500\t0.500\t6.500" }, new[] { c.ExtraArray[1], c.ExtraArray[2] }.Select(l => string.Join("\t", l.Split('\t').Take(4))));
        }
    }
}
