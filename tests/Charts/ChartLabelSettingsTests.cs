using System.Linq;
using JalleRio;
using SelroVo;
using Xunit;

namespace Tests.Charts
{
    /// <summary>Charts filled on stored data carry the label texts of the stored chart settings.</summary>
    public class ChartLabelSettingsTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test stores its own data and
        /// settings under "ca_labels".
        /// </summary>
        readonly ControlChartHost host = new ControlChartHost("ca_labels");

        public ChartLabelSettingsTests()
        {
            host.StoreSubgroups("SHAFT", 0, new[] { 1.0, 2, 3, 4 }, new[] { 2.0, 4, 4, 6 }, new[] { 3.0, 3, 5, 5 });
            host.Cfg.SetStr(CfgItem.printtitle.ToString(), "Shaft run");
            host.Cfg.SetStr(CfgItem.lclabel.ToString(), "Low X");
            host.Cfg.SetStr(CfgItem.uclabel.ToString(), "High X");
            host.Cfg.SetStr(CfgItem.mclabel.ToString(), "Mid X");
            host.Cfg.SetStr(CfgItem.lslabel.ToString(), "Low spec");
            host.Cfg.SetStr(CfgItem.uslabel.ToString(), "High spec");
        }

        /// <summary>
        /// Every test fills a single-key SHAFT family with fresh options, which load the label
        /// settings stored in the constructor.
        /// </summary>
        T Fill<T>(T control, ChartType chart) { return host.Fill(control, chart, host.Family(true, chart, "SHAFT"), host.Options(true)); }

        [Fact]
        public void ControlChartTakesItsTitleAndLimitLabelsFromTheSettings()
        {
            SPCChartBase c = Fill(new SPCTimeVariableControlChart(), ChartType.SpcControlChart);

            Assert.Equal("Shaft run", c.PrimaryChart.MainTitle.TextString);
            // Limit record 0 is the centre line, 1 the lower limit and 2 the upper limit.
            Assert.Equal(new[] { "Mid X", "Low X", "High X" },
                new[] { 0, 1, 2 }.Select(i => c.PrimaryChart.GetControlLimitData(i).ControlLimitRecord.ControlLimitText));
        }

        [Fact]
        public void PerformanceChartTakesItsSpecLabelsFromTheSettings()
        {
            SPCPerformanceChart c = Fill(new SPCPerformanceChart(), ChartType.SpcPerformance);

            Assert.Equal(new[] { "Low spec", "High spec" }, new[] { c.LowerSpecLabel, c.UpperSpecLabel });
        }
    }
}
