using System;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using SelroVo;
using Xunit;

namespace Tests.Charts
{
    /// <summary>
    /// Charts filled from stored data read the SPC columns the data table carries: the rows picked for a control
    /// chart's data grid (stored as the column picker names them), and the data points of the box-and-whisker and
    /// performance charts (DATA1, the first value of each subgroup). Subgroups (9.8, 10.0, 10.2), (10.1, 10.3, 9.9),
    /// (10.0, 10.0, 10.4): X-bar 10.0, 10.1, 10.133, range 0.4 each.
    /// </summary>
    public class DataGridRowTests
    {
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("cc_datagridrows");
            h.StoreSubgroups("ROD", 0, new[] { 9.8, 10.0, 10.2 }, new[] { 10.1, 10.3, 9.9 }, new[] { 10.0, 10.0, 10.4 });
            Tests.Support.CfgTables.Create(h.Db, TableName.Hsirpt);
            return h;
        }

        [Fact]
        public void ControlChartGridShowsThePickedRows()
        {
            new HSIReport(host.Db.Ado, host.Cfg, "SPC MANAGER").Upsert("Rows", HSIReportType.SPCDataGridRows, "DATETIME|XBar|Range|EVENT");
            ChartOptions options = host.Options(true);
            options.ControlShowDataTable = true;
            options.SetReportName(ReportType.CtlDataGridDynamicSPC, "Rows");
            var chart = host.Fill(new SPCTimeVariableControlChart(), ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, "ROD"), options);

            string[] texts = chart.chartObjectsArrayList.OfType<ChartLabel>().Select(l => l.GetTextString()).ToArray();
            Assert.Equal(3, chart.chartObjectsArrayList.OfType<TimeLabel>().Count(l => l.TimeValue.GetDateTimeValue().Date == DateTime.Today.AddDays(-1)));
            Assert.Equal(new[] { "X-Bar", "10.00", "10.10", "10.13", "Range", "0.40", "0.40", "0.40" }, texts.SkipWhile(t => t != "X-Bar").Take(8));
        }

        [Fact]
        public void BoxWhiskerAndPerformanceChartsShowTheDataPoints()
        {
            ChartOptions options = host.Options(true);
            options.ShowMultCapData = true;
            options.MultCapGraph = 1;
            var bw = host.Fill(new SPCBoxWhisker(), ChartType.SpcMultBoxWhisker, host.Family(true, ChartType.SpcMultBoxWhisker, "ROD", "ROD"), options);
            Assert.Equal(6, bw.chartObjectsArrayList.OfType<DRANERELBoxWhiskerPlot>().Single().ScatterPlotDataset.NumberDatapoints);

            options = host.Options(true);
            options.PerfChtShowData = true;
            var perf = host.Fill(new SPCPerformanceChart(), ChartType.SpcPerformance, host.Family(true, ChartType.SpcPerformance, "ROD"), options);
            Assert.Equal(new[] { 9.8, 10.1, 10.0 }, perf.chartObjectsArrayList.OfType<HSIPerformancePlot>().Single().ScatterPlotDataset.YData.GetElements());
        }
    }
}
