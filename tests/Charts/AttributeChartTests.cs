using System;
using JalleRio;
using SelroVo;
using Xunit;
using static Tests.Charts.ControlChartHost;

namespace Tests.Charts
{
    /// <summary>
    /// Attribute control charts: p, np, c and u through the control's own calls, the DMS control chart by batch through
    /// the chart window's path from stored defect samples, and the defects-per-unit chart.
    /// </summary>
    public class AttributeChartTests
    {
        // Defect counts of two defects per sample: totals 4, 6, 5, 9 (c-bar 6); over 5 units 0.8, 1.2, 1.0, 1.8 (u-bar 1.2).
        static readonly double[][] Counts = { new[] { 1.0, 3 }, new[] { 2.0, 4 }, new[] { 3.0, 2 }, new[] { 4.0, 5 } };
        // Defectives last: 2, 3, 5, 4 of 50 parts (p-bar 0.07, np-bar 3.5).
        static readonly double[][] Defectives = { new[] { 1.0, 1, 2 }, new[] { 2.0, 1, 3 }, new[] { 3.0, 2, 5 }, new[] { 2.0, 3, 4 } };
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("ca_attribute");
            h.StoreDefectSamples("BOX", "PAINT", 5, Counts);
            return h;
        }

        // p: 0.07 +/- 3 sqrt(0.07 * 0.93 / 50); np: 3.5 +/- 3 sqrt(3.5 * 0.93); c: 6 +/- 3 sqrt(6); u: 1.2 +/- 3 sqrt(1.2 / 5).
        [Theory]
        [InlineData(SPCControlChartData.FRACTION_DEFECTIVE_PARTS_CHART, 50, 0.10, 0.07, 0.178250)]
        [InlineData(SPCControlChartData.NUMBER_DEFECTIVE_PARTS_CHART, 50, 5, 3.5, 8.912486)]
        [InlineData(SPCControlChartData.NUMBER_DEFECTS_CHART, 5, 5, 6, 13.348469)]
        [InlineData(SPCControlChartData.NUMBER_DEFECTS_PERUNIT_CHART, 5, 1.0, 1.2, 2.669694)]
        public void AttributeChartLimitsFollowTheChartType(int type, int n, double third, double centre, double ucl)
        {
            var c = new SPCTimeAttributeControlChart();
            bool defectives = type == SPCControlChartData.FRACTION_DEFECTIVE_PARTS_CHART || type == SPCControlChartData.NUMBER_DEFECTIVE_PARTS_CHART;
            c.InitSPCTimeAttributeControlChart(type, defectives ? 3 : 2, n, 10, 60);
            Feed(c, defectives ? Defectives : Counts);

            Assert.Equal(third, Plotted(c.PrimaryChart)[2], 1e-9);
            // Every lower limit is below 0 here and is held at 0.
            Assert.Equal(new[] { centre, 0, ucl }, LimitValues(c.PrimaryChart), new Tolerance(1e-5));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)] // data without the calls (RTF) column
        public void DmsBatchChartPlotsPercentDefectsPerUnit(bool dropCalls)
        {
            ChartFamily family = host.Family(false, ChartType.DmsControlChart, "BOX\tPAINT");
            if (dropCalls) family.Data(0, ChartType.DmsControlChart).Columns.Remove(DDataColumn.RTF.ToString());
            SPCChartBase c = host.Fill(new SPCBatchAttributeControlChart(), ChartType.DmsControlChart, family, host.Options(false));

            // u in percent, a blank slot at each end; limits 100 * (1.2 +/- 3 sqrt(1.2 / 5)).
            Assert.Equal(new[] { double.MaxValue, 80, 120, 100, 180, double.MaxValue }, Plotted(c.PrimaryChart), new Tolerance(1e-9));
            Assert.Equal(new[] { 120, 0, 266.9694 }, LimitValues(c.PrimaryChart), new Tolerance(1e-3));
        }

        [Fact]
        public void DpuChartPlotsDefectsPerUnit()
        {
            var c = new DMSDPUChart();
            c.InitDMSDPUChart(SPCControlChartData.NUMBER_DEFECTS_PERUNIT_CHART, 2, 5, 10, 60);
            Feed(c, Counts);

            Assert.Equal(new[] { 0.8, 1.2, 1.0, 1.8 }, Plotted(c.PrimaryChart), new Tolerance(1e-9));
            Assert.Equal(new[] { 1.2, 0, 2.669694 }, LimitValues(c.PrimaryChart), new Tolerance(1e-5));
        }
    }
}
