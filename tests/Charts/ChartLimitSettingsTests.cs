using System.Linq;
using JalleRio;
using SelroVo;
using Xunit;
using static Tests.Charts.ControlChartHost;

namespace Tests.Charts
{
    /// <summary>
    /// Charts filled by the chart window's path draw the limit and target lines that the stored settings ask for.
    /// </summary>
    public class ChartLimitSettingsTests
    {
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("cs_limset");
            // Means 2.5, 4, 4 (X-double-bar 3.5).
            h.StoreSubgroups("SHAFT", 0, new[] { 1.0, 2, 3, 4 }, new[] { 2.0, 4, 4, 6 }, new[] { 3.0, 3, 5, 5 });
            h.StoreDefectSamples("BOX", "PAINT", 5, new[] { 1.0 });
            return h;
        }

        [Fact]
        public void YieldChartDrawsTheGoalAndAcceptableLinesOfTheStoredDpuLimits()
        {
            // DPU limit bits 4 and 8: the goal and acceptable yield lines.
            host.Cfg.SetInt("dpulimits", 12);
            Assert.True(new DMSStandard(host.Db.Ado, host.Cfg, "BIN", "PAINT") { SampleSize = 5, YieldMode = true, GoalYield = 90, AcceptableYield = 75 }.StoreStandard());
            var d = new DMSData(host.Db.Ado, host.Cfg) { PartNo = "BIN", Process = "PAINT", Datetime = System.DateTime.Today.AddDays(-1).ToString("yyyyMMddHHmmss"), SampleSize = 5, NCU = 1 };
            d.SetDefectID(1, 1);
            d.SetDefectCount(1, 1);
            Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            var c = host.Fill(new DMSDPUChart(), ChartType.DmsYieldChart, host.Family(false, ChartType.DmsYieldChart, "BIN\tPAINT"), host.Options(false));

            var lines = new[] { Limits.Upper_Spec, Limits.Lower_Spec }.Select(l => c.PrimaryChart.GetControlLimitData((int)l));
            Assert.Equal(new[] { 0.9, 0.75 }, lines.Select(x => x.Enable ? x.PlotSimpleDataset.YData[0] : double.NaN));
        }

        [Fact]
        public void ControlChartDrawsOnlyTheLinesOfTheStoredXChartLimits()
        {
            // X chart limit bit 2 alone: the centre line without the control limits.
            host.Cfg.SetInt("ctrllimx", 2);
            var c = host.Fill(new SPCTimeVariableControlChart(), ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, "SHAFT"), host.Options(true));

            Assert.Equal(new[] { 3.5, double.NaN, double.NaN }, LimitValues(c.PrimaryChart), new Tolerance(2e-3));
        }

        [Fact]
        public void OeeChartTakesTheStoredGoalAndAcceptableTargets()
        {
            // OEE traces from UDL1: available and scheduled time, good and total count, ideal cycle time.
            host.Cfg.SetInt("firstoeetrace", 1);
            Assert.True(new DMSStandard(host.Db.Ado, host.Cfg, "CRATE", "PAINT") { SampleSize = 5 }.StoreStandard());
            var d = new DMSData(host.Db.Ado, host.Cfg) { PartNo = "CRATE", Process = "PAINT", Datetime = System.DateTime.Today.AddDays(-1).ToString("yyyyMMddHHmmss"), SampleSize = 5 };
            string[] oee = { "6", "8", "45", "50", "1" };
            for (int t = 0; t < 5; t++) d.SetUDL(t + 1, oee[t]);
            Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            var c = host.Fill(new OEEChart(), ChartType.DmsOEECombined, host.Family(false, ChartType.DmsOEECombined, "CRATE\tPAINT"), host.Options(false));

            // The acceptable and goal lines at the default targets, 70 % and 85 %.
            Assert.Equal(new[] { 0.7, 0.85 }, c.chartObjectsArrayList.OfType<SimpleLinePlot>().Select(l => l.theDataset.YData[0]));
        }
    }
}
