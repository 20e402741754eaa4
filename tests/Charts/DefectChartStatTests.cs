using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Charting.RetrievalToModel;
using SelroVo;
using Xunit;
using static Tests.Charts.ControlChartHost;

namespace Tests.Charts
{
    /// <summary>
    /// DMS charts that read retrieval settings, standard values and detail columns through DStats: the DPU chart
    /// (its grouping and the scale of its limits) and the cost Pareto (its cost columns and axis titles).
    /// </summary>
    public class DefectChartStatTests
    {
        // Two defects of cost 1 each over samples of 5 units: defect 1 counts 10, defect 2 counts 14.
        static readonly double[][] Counts = { new[] { 1.0, 3 }, new[] { 2.0, 4 }, new[] { 3.0, 2 }, new[] { 4.0, 5 } };
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("cs_dstat");
            h.StoreDefectSamples("BOX", "PAINT", 5, Counts);
            return h;
        }

        [Fact]
        public void DpuChartPlotsTheGroupsOfTheDpuDetail()
        {
            ChartFamily family = host.Family(false, ChartType.DmsDPUChart, "BOX\tPAINT");
            var c = host.Fill(new DMSDPUChart(), ChartType.DmsDPUChart, family, host.Options(false));

            // One group between the blank slots: 24 defects in 20 units, per million.
            Assert.Equal(new[] { double.MaxValue, 1200000, double.MaxValue }, Plotted(c.PrimaryChart));
            // The x title names the retrieved span: "<y title> <first date> to <last date>".
            Assert.EndsWith(family.StatStr(0, DStatItem.LowDateTimeRetrieved) + " to " + family.StatStr(0, DStatItem.HighDateTimeRetrieved),
                c.PrimaryChart.XAxisTitle.TextString);
        }

        [Fact]
        public void DpuModelTitlesPerMillionAndScalesItsPointsAsItsLimitsPerBillion()
        {
            // PANEL: one sample of 20 units, 4 of them nonconforming with one defect each.
            Assert.True(new DMSStandard(host.Db.Ado, host.Cfg, "PANEL", "PAINT") { SampleSize = 20 }.StoreStandard());
            var d = new DMSData(host.Db.Ado, host.Cfg) { PartNo = "PANEL", Process = "PAINT", Datetime = System.DateTime.Today.AddDays(-1).ToString("yyyyMMddHHmmss"), SampleSize = 20, NCU = 4 };
            d.SetDefectID(1, 1);
            d.SetDefectCount(1, 4);
            Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            var request = new ChartRequest(null, new ChartInfo { type = new List<ChartType> { ChartType.DmsDPUChart }, dpu = new DPUOptions { index = "1" } });
            DPU perMillion = RTCDDpu.Convert(host.Cfg, host.Family(false, ChartType.DmsDPUChart, "PANEL\tPAINT"), request);
            host.Cfg.SetInt(CfgItem.ylab.ToString(), 1);
            host.Cfg.SetInt(CfgItem.dpulimits.ToString(), 1);
            DPU perBillion = RTCDDpu.Convert(host.Cfg, host.Family(false, ChartType.DmsDPUChart, "PANEL\tPAINT"), request);
            host.Cfg.SetInt(CfgItem.ylab.ToString(), 0);
            host.Cfg.SetInt(CfgItem.dpulimits.ToString(), 0);

            Assert.Equal("Defects per Million", perMillion.YAxis);
            // 4 in 20 is 200,000,000 per billion, under the upper limit 0.2 + 3 * sqrt(0.2 * 0.8 / 20) on the same scale.
            Assert.Equal(new double?[] { 200000000, 468328157.3 }, new[] { perBillion.Values.Single().Y, perBillion.ControlLimits.Upper.Single() });
        }

        [Fact]
        public void DpuChartLabelsEachBarWithItsGroup()
        {
            ChartFamily family = host.Family(false, ChartType.DmsDPUChart, "BOX\tPAINT");
            var c = host.Fill(new DMSDPUChart(), ChartType.DmsDPUChart, family, host.Options(false));

            // The blank slot before the group, then the group's name as the DPU detail gives it.
            string group = family.Data(0, ChartType.DmsDPUDetail).Rows[0][DDetailColumn.Group.ToString()].ToString();
            Assert.Equal(new[] { "", group }, ((StringAxisLabels)c.PrimaryChart.XAxisLab).axisLabelsStrings);
        }

        [Fact]
        public void YieldChartPlotsTheYieldColumnBetweenTheYieldLimits()
        {
            // Goal yield 90 %, acceptable 70 %; one sample of 5 units, 1 of them nonconforming.
            Assert.True(new DMSStandard(host.Db.Ado, host.Cfg, "BIN", "PAINT") { SampleSize = 5, YieldMode = true, GoalYield = 90, AcceptableYield = 70 }.StoreStandard());
            var d = new DMSData(host.Db.Ado, host.Cfg) { PartNo = "BIN", Process = "PAINT", Datetime = System.DateTime.Today.AddDays(-1).ToString("yyyyMMddHHmmss"), SampleSize = 5, NCU = 1 };
            d.SetDefectID(1, 1);
            d.SetDefectCount(1, 1);
            Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            var c = host.Fill(new DMSDPUChart(), ChartType.DmsYieldChart, host.Family(false, ChartType.DmsYieldChart, "BIN\tPAINT"), host.Options(false));

            // Yield 80 % as a fraction, with the goal and acceptable yields as the spec lines.
            Assert.Equal(new[] { double.MaxValue, 0.8, double.MaxValue }, Plotted(c.PrimaryChart));
            Assert.Equal(new[] { 0.9, 0.7 }, new[] { Limits.Upper_Spec, Limits.Lower_Spec }.Select(l => c.PrimaryChart.GetControlLimitData((int)l).PlotSimpleDataset.YData[0]));
        }

        [Fact]
        public void CostParetoPlotsDefectCostsUnderTheParetoSortTitle()
        {
            ChartFamily family = host.Family(false, ChartType.DmsParetoCostPctDfctCost, "BOX\tPAINT");
            var options = host.Options(false);
            options.ParetoBarOrientation = 1;
            options.DMSCost = (int)DMSCost.SQCost;
            var c = host.Fill(new ParetoChart(), ChartType.DmsParetoCostPctDfctCost, family, options);

            Assert.Equal(new[] { 14.0, 10 }, c.FrequencyDataset.YData.GetElements());
            Assert.Equal(host.Cfg.GetStr(CfgItem.dfctlabel) + " " + DetColumnHeader.Cost, c.AxisTitleCounts.TextString);
            Assert.Equal(ChartStr.CumulativePercent, c.AxisTitleCumulative.TextString);
        }
    
        [Fact]
        public void ParetoDetailTableFormatsCostsAndPercents()
        {
            ChartFamily family = host.Family(false, ChartType.DmsParetoDetail, "BOX\tPAINT");
            var table = new HSIDataTable(DataColumnType.ParetoDetail, host.Cfg, 1, 2, 5, 0, host.Main.sys);
            table.FillGrid(family.Data(0, ChartType.DmsParetoDetail), "");

            var grid = (DataGridView)typeof(HSIDataTable).GetField("dataGrid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(table);
            Assert.Equal("0", grid.Columns[DDetailColumn.SUMDEFECTS.ToString()].DefaultCellStyle.Format);
            Assert.Equal("c2", grid.Columns[DDetailColumn.DefectCost.ToString()].DefaultCellStyle.Format);
            Assert.Equal("0.00'%", grid.Columns[DDetailColumn.PctOfAllDefects.ToString()].DefaultCellStyle.Format);
        }

        [Fact]
        public void OeeChartFillsThroughTheChartWindow()
        {
            // OEE traces from UDL1: available and scheduled time, good and total count, ideal cycle time.
            host.Cfg.SetInt("firstoeetrace", 1);
            Assert.True(new DMSStandard(host.Db.Ado, host.Cfg, "CRATE", "PAINT") { SampleSize = 5 }.StoreStandard());
            for (int i = 0; i < 2; i++)
            {
                var d = new DMSData(host.Db.Ado, host.Cfg) { PartNo = "CRATE", Process = "PAINT", Datetime = System.DateTime.Today.AddDays(-1).AddMinutes(i).ToString("yyyyMMddHHmmss"), SampleSize = 5 };
                string[] oee = { "6", "8", "45", "50", "1" };
                for (int t = 0; t < 5; t++) d.SetUDL(t + 1, oee[t]);
                d.SetDefectID(1, 1);
                d.SetDefectCount(1, 1);
                Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
            }
            ChartFamily family = host.Family(false, ChartType.DmsOEECombined, "CRATE\tPAINT");
            var c = host.Fill(new OEEChart(), ChartType.DmsOEECombined, family, host.Options(false));

            // One group: availability 6/8, quality 45/50, performance 1, OEE their product.
            GroupDataset lines = c.chartObjectsArrayList.OfType<GroupVersaPlotOEE>().Single().GroupDataset;
            Assert.Equal(new[] { 0.75, 0.9, 1, 0.675 }, Enumerable.Range(0, 4).Select(i => lines.YGroupData[i, 0]), new Tolerance(1e-9));
            // The legend names the measures in that order.
            var legend = c.chartObjectsArrayList.OfType<StandardLegend>().Single().legendItems.Cast<LegendItem>().Select(x => x.LegendItemText.TextString);
            Assert.Equal(new[] { DStatItem.Availability, DStatItem.Quality, DStatItem.Performance, DStatItem.OEE }.Select(x => family.StatLabel(x)), legend);
            Assert.DoesNotContain(c.chartObjectsArrayList.OfType<ChartText>(), t => t.TextString.Contains("Calculation error"));
        }
    }
}
