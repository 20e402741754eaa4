using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using JalleRio;
using SelroVo;
using Xunit;

namespace Tests.Charts
{
    /// <summary>OEE and performance charts: OEE bars against their targets, performance boxes per group, the ring chart, the versatile plot.</summary>
    public class OEEChartTests
    {
        // The host (BelsavelSupport.initOEE) sets the targets and colours through internal properties.
        static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void OeeBarsAreColouredAgainstTheGoalAndAcceptLevels()
        {
            var chart = new OEEChart();
            // As SetDataOEE passes them: fractions, a closing "no value" column and an empty first label.
            chart.InitOEEChart(new double[,] { { 0.92, 0.64, 0.80, double.MaxValue } }, new[] { "", "Line 1", "Line 2", "Line 3" }, new string[1, 4]);
            Set(chart, "GoalValue", 85.0);
            Set(chart, "AcceptValue", 75.0);
            Set(chart, "IsBarPlot", true);
            Set(chart, "DoColorBars", true);
            Set(chart, "ColorAbove", Color.Green);
            Set(chart, "ColorBetween", Color.Yellow);
            Set(chart, "ColorBelow", Color.Red);
            chart.BuildChart();

            GroupVersaPlotOEE bars = chart.chartObjectsArrayList.OfType<GroupVersaPlotOEE>().Single();
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, bars.GroupDataset.XData.GetElements());
            Assert.Equal(new[] { Color.Green, Color.Red, Color.Yellow }, Enumerable.Range(0, 3).Select(i => bars.GetSegmentAttributes(i).FillColor));
            // The levels are lines across the plot at 75% and 85%.
            var levels = chart.chartObjectsArrayList.OfType<SimpleLinePlot>().Select(x => x.theDataset.YData[0]);
            Assert.Equal(new[] { 0.75, 0.85 }, levels);
            // Values 0.64..0.92 span more than 0.2: the scale snaps down and up to tenths.
            Assert.Equal(0.6, bars.ChartObjScale.ScaleStartY, 9);
            Assert.Equal(1.0, bars.ChartObjScale.ScaleStopY, 9);
        }

        static Dictionary<int, string> Stats(params (VStatItem item, string value)[] items)
        {
            return items.ToDictionary(x => (int)x.item, x => x.value);
        }

        [Fact]
        public void PerformanceBoxesSpanTheWhiskersAndScaleToTheSpecs()
        {
            var chart = new SPCPerformanceChart();
            chart.Init(3, 0, 2, false, 0, false, false, 2, false, StatsStr.NONE, StatsStr.NONE);
            chart.AddPopulationItem(Stats((VStatItem.MeanMinus3SD, "9.4"), (VStatItem.FirstQuartile, "9.8"), (VStatItem.Mean, "10"),
                (VStatItem.ThirdQuartile, "10.2"), (VStatItem.MeanPlus3SD, "10.6")), new DoubleArray(new[] { 9.9, 10.1 }), "Day");
            // Without its own whisker ends a group falls back to the median.
            chart.AddPopulationItem(Stats((VStatItem.Median, "10.9"), (VStatItem.Mean, "10.5")), new DoubleArray(), "Night");
            chart.SetLimits(new Dictionary<string, double> { { "LS", 9 }, { "US", 11 } });
            chart.BuildChart();

            HSIPerformancePlot boxes = chart.chartObjectsArrayList.OfType<HSIPerformancePlot>().Single();
            Assert.Equal(new[] { 9.4, 9.8, 10, 10.2, 10.6 }, Enumerable.Range(0, 5).Select(g => boxes.GroupDataset.YGroupData[g, 1]));
            Assert.Equal(new[] { 10.9, 0, 10.5, 0, 10.9 }, Enumerable.Range(0, 5).Select(g => boxes.GroupDataset.YGroupData[g, 2]));
            Assert.Equal(9.0, boxes.ChartObjScale.ScaleStartY, 9);
            Assert.Equal(11.0, boxes.ChartObjScale.ScaleStopY, 9);
        }

        [Fact]
        public void CenteredBoxesMoveOntoTheTotalMean()
        {
            var chart = new SPCPerformanceChart();
            chart.Init(2, 0, 1, false, 0, false, false, 1, false, StatsStr.NONE, StatsStr.NONE);
            chart.TotalMean = 10;
            chart.AddPopulationItem(Stats((VStatItem.MinimumGoodValue, "7.5"), (VStatItem.Mean, "8"), (VStatItem.MaximumGoodValue, "8.756")), new DoubleArray(), "Day");
            chart.BuildChart();

            // Shifted by +2 and cut to numDecs + 1 = 2 decimals.
            GroupDataset boxes = chart.chartObjectsArrayList.OfType<HSIPerformancePlot>().Single().GroupDataset;
            Assert.Equal(new[] { 9.5, 9.5, 10, 10.75, 10.75 }, Enumerable.Range(0, 5).Select(g => boxes.YGroupData[g, 1]));
        }

        [Fact]
        public void RingChartSplitsTheCircleByShare()
        {
            var view = new ChartView { Size = new Size(400, 400) };
            var ring = new RingChart(new CartesianCoordinates(0, 0, 1, 1), new SimpleDataset("shares", new double[] { 1, 2, 3 }, new double[] { 1, 1, 2 }),
                new[] { "A", "B", "C" }, new[] { new ChartAttribute(Color.Red, 1, DashStyle.Solid, Color.Red) }, 0, 2);
            view.AddChartObject(ring);
            using (var bmp = new Bitmap(400, 400))
            using (var g = Graphics.FromImage(bmp))
                view.Draw(g);

            Assert.True(ring.ringFlag);
            Assert.Equal(new[] { 90.0, 90, 180 }, ring.pieSlices.Select(x => x.Extent));
            Assert.Equal(new[] { "A 25.0%", "B 25.0%", "C 50.0%" }, ring.pieTextObj.Select(x => x.GetTextString()));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        [InlineData(5)]
        public void VersaPlotDrawsTheDatasetSetAfterItsFirstDraw(int plotType)
        {
            var view = new ChartView { Size = new Size(200, 200) };
            var plot = new SimpleVersaPlot(new CartesianCoordinates(0, 0, 10, 10), new SimpleDataset("low", new double[] { 2, 5, 8 }, new double[] { 2, 2, 2 }),
                new ChartAttribute(Color.Red, 3, DashStyle.Solid, Color.Red)) { PlotType = plotType, BarWidth = 1 };
            view.AddChartObject(plot);
            view.RenderToBitmap().Dispose();
            plot.SetDataset(new SimpleDataset("high", new double[] { 2, 5, 8 }, new double[] { 8, 8, 8 }));

            // The redrawn points sit at y = 8, in the top half of the view.
            using (Bitmap bmp = view.RenderToBitmap())
                Assert.Contains(Enumerable.Range(0, 100), y => Enumerable.Range(0, 200).Any(x => bmp.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()));
        }
    }
}
