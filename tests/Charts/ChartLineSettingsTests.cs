using System;
using System.Linq;
using JalleRio;
using SelroVo;
using Xunit;

namespace Tests.Charts
{
    /// <summary>
    /// Charts filled from stored data draw their lines and points with the stored line and marker settings
    /// (CfgItem linewidth*/markertype*), which ChartOptions loads for the members it fills.
    /// </summary>
    public class ChartLineSettingsTests
    {
        /// <summary>
        /// Static, so it is built once and shared by every test here. Tests change only their own
        /// ChartOptions and never the stored settings.
        /// </summary>
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("cl_linesettings");
            h.StoreSubgroups("ROD", 0, new[] { 9.8, 10.0, 10.2 }, new[] { 10.1, 10.3, 9.9 }, new[] { 10.0, 10.0, 10.4 });
            // PERF-B adds a user scale to the same standard.
            foreach (string part in new[] { "PERF-A", "PERF-B" })
            {
                h.StoreSubgroups(part, 0, new[] { 4.98, 5.0, 5.02 }, new[] { 5.01, 5.03, 4.99 });
                var std = new SPCStandard(h.Db.Ado, h.Cfg, part) { LowerSpec = 4.9, UpperSpec = 5.1, LowerIndLim = 4.93, UpperIndLim = 5.09 };
                if (part == "PERF-B") { std.ScaleLow = 4.5; std.ScaleHigh = 5.5; }
                // The store is asserted because a failed standard would leave the performance
                // chart without these limits and without the user scale.
                Assert.True(std.StoreStandard());
            }
            // The two widths differ, so each assertion shows which setting a chart used: 3 (curve)
            // for box-whisker, 4 (data) for performance.
            h.Cfg.SetInt(CfgItem.linewidthhistocurve.ToString(), 3);
            h.Cfg.SetInt(CfgItem.linewidthdata.ToString(), 4);
            h.Cfg.SetInt(CfgItem.markertypedata.ToString(), ChartSymbol.SQUARE);
            return h;
        }

        [Theory]
        [InlineData(0)] // curves
        [InlineData(1)] // boxes
        public void BoxWhiskerDrawsWithTheStoredCurveLine(int view)
        {
            ChartOptions options = host.Options(true);
            options.MultCapGraph = view;
            // ROD is passed twice, so the multi-key chart gets two keys.
            var chart = host.Fill(new SPCBoxWhisker(), ChartType.SpcMultBoxWhisker, host.Family(true, ChartType.SpcMultBoxWhisker, "ROD", "ROD"), options);

            Assert.Equal(3, chart.chartObjectsArrayList.OfType<DRANERELBoxWhiskerPlot>().Single().ChartObjAttributes.LineWidth);
        }

        [Fact]
        public void PerformanceChartDrawsItsBoxWithTheStoredDataLine()
        {
            var chart = host.Fill(new SPCPerformanceChart(), ChartType.SpcPerformance, host.Family(true, ChartType.SpcPerformance, "ROD"), host.Options(true));

            Assert.Equal(4, chart.chartObjectsArrayList.OfType<HSIPerformancePlot>().Single().ChartObjAttributes.LineWidth);
        }

        [Theory]
        [InlineData("PERF-A", 4.85, 5.15)] // every limit line, the specs 4.9/5.1 outermost
        [InlineData("PERF-B", 4.4, 5.6)] // the stored user scale 4.5/5.5
        public void PerformanceChartScalesToItsLimitsOrTheStoredUserScale(string part, double low, double high)
        {
            ChartOptions options = host.Options(true);
            // 255 sets all eight low flag bits, so the PERF-A case draws every limit line.
            options.SetLimits(Limits.PerfLim, 255);
            var scale = host.Fill(new SPCPerformanceChart(), ChartType.SpcPerformance, host.Family(true, ChartType.SpcPerformance, part), options)
                .chartObjectsArrayList.OfType<HSIPerformancePlot>().Single().ChartObjScale;
            // Compared within 1e-9 because the scale ends come from floating-point arithmetic.
            Assert.Equal(new[] { low, high }, new[] { scale.ScaleStartY, scale.ScaleStopY }, new ControlChartHost.Tolerance(1e-9));
        }

        [Fact]
        public void ControlChartPointsCarryTheStoredDataMarker()
        {
            SPCChartBase c = host.Fill(new SPCTimeVariableControlChart(), ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, "ROD"), host.Options(true));

            // ROD has three subgroups, so the marker is checked on points 0 to 2.
            Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(ChartSymbol.SQUARE, c.PrimaryChart.ProcessVariableData.LineMarkerPlot.GetSegmentAttributes(i).LineMarkerSymbol));
        }
    }
}
