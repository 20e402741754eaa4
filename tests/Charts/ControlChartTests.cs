using System.Linq;
using JalleRio;
using SelroVo;
using Xunit;
using static Tests.Charts.ControlChartHost;

namespace Tests.Charts
{
    /// <summary>
    /// Variable control charts: X-bar/R, X-bar/S and individuals/moving range over time and by batch, filled by the chart
    /// window's path from stored subgroups; median and CUSUM through the control's own calls; the spark line; and the
    /// rules they rest on. Hand values use the tabulated constants (n = 4: A2 0.729, D4 2.282, A3 1.628, B4 2.266;
    /// n = 2: E2 2.660, D4 3.267).
    /// </summary>
    public class ControlChartTests
    {
        const double Max = double.MaxValue;
        // Means 2.5, 4, 4 (X-double-bar 3.5); ranges 3, 4, 2 (R-bar 3); s 1.291, 1.633, 1.155 (s-bar 1.3596).
        static readonly double[][] Subgroups = { new[] { 1.0, 2, 3, 4 }, new[] { 2.0, 4, 4, 6 }, new[] { 3.0, 3, 5, 5 } };
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("ca_control");
            h.StoreSubgroups("SHAFT", 0, Subgroups);
            h.StoreSubgroups("SIG", 2, Subgroups);
            // Moving ranges 2, 1, 4, 2 (MR-bar 2.25); mean 12.2.
            h.StoreSubgroups("IND", 1, new[] { 10.0 }, new[] { 12.0 }, new[] { 11.0 }, new[] { 15.0 }, new[] { 13.0 });
            h.StoreSubgroups("VARY", 0, new[] { 1.0, 2, 3 }, new[] { 2.0, 4, 4, 6 });
            h.StoreSubgroups("ONE", 0, new[] { 10.1, 10.3, 9.9, 10.0 });
            return h;
        }

        SPCChartBase Fill(SPCChartBase control, string key)
        {
            return host.Fill(control, ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, key), host.Options(true));
        }

        [Fact]
        public void XBarRTimeChartPlotsMeansAndRangesAgainstTheirLimits()
        {
            SPCChartBase c = Fill(new SPCTimeVariableControlChart(), "SHAFT");

            Assert.Equal(new[] { 2.5, 4, 4 }, Plotted(c.PrimaryChart));
            Assert.Equal(new[] { 3.5, 3.5 - 0.729 * 3, 3.5 + 0.729 * 3 }, LimitValues(c.PrimaryChart), new Tolerance(2e-3));
            Assert.Equal(new double[] { 3, 4, 2 }, Plotted(c.SecondaryChart));
            // The stored range limit setting (7) draws all three lines; below n = 7 the lower limit is D3 = 0.
            Assert.Equal(new[] { 3, 0, 2.282 * 3 }, LimitValues(c.SecondaryChart), new Tolerance(2e-3));
            // A time axis holds every subgroup in view, one slot past the last.
            Assert.Equal(4, c.ChartData.NumRecordsPerChart);
        }

        [Fact]
        public void LimitLinesNotDrawnLeaveTheScaleToTheData()
        {
            SPCChartBase c = Fill(new SPCTimeVariableControlChart(), "SHAFT");

            // Means 2.5 to 4, limits 1.31 to 5.69: the lines not drawn (value 0) do not pull the axis down to 0.
            Assert.InRange(c.PrimaryChart.MinY, 0.5, 1.31);
            Assert.InRange(c.PrimaryChart.MaxY, 5.69, 7);
        }

        [Fact]
        public void SingleSubgroupOnATimeAxisGetsItsMarker()
        {
            ChartOptions options = host.Options(true);
            options.ShowMarkers = true;
            options.SetMarkerType(Markers.Data, ChartSymbol.SQUARE);
            SPCChartBase c = host.Fill(new SPCTimeVariableControlChart(), ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, "ONE"), options);

            // A blank sample a day earlier comes first; the subgroup's own point carries the marker of a plain point.
            Assert.Equal(new[] { Max, 10.075 }, Plotted(c.PrimaryChart), new Tolerance(1e-9));
            Assert.Equal(ChartSymbol.SQUARE, c.PrimaryChart.ProcessVariableData.LineMarkerPlot.GetSegmentAttributes(1).LineMarkerSymbol);
        }

        [Fact]
        public void XBarRBatchChartKeepsABlankSlotAtEachEnd()
        {
            SPCChartBase c = Fill(new SPCBatchVariableControlChart(), "SHAFT");

            Assert.Equal(new[] { Max, 2.5, 4, 4, Max }, Plotted(c.PrimaryChart));
            Assert.Equal(new double[] { 0, 1, 2, 3, 4 }, c.PrimaryChart.ProcessVariableData.PlotSimpleDataset.XData.GetElements());
            Assert.Equal(3.5 + 0.729 * 3, LimitValues(c.PrimaryChart)[2], 2e-3);
        }

        [Fact]
        public void XBarSChartTakesTheSigmaChartOfTheStandard()
        {
            SPCChartBase c = Fill(new SPCTimeVariableControlChart(), "SIG");

            Assert.Equal(new[] { 1.291, 1.633, 1.155 }, Plotted(c.SecondaryChart), new Tolerance(1e-3));
            Assert.Equal(new[] { 3.5, 3.5 - 1.628 * 1.3596, 3.5 + 1.628 * 1.3596 }, LimitValues(c.PrimaryChart), new Tolerance(2e-3));
            Assert.Equal(2.266 * 1.3596, LimitValues(c.SecondaryChart)[2], 2e-3);
        }

        [Fact]
        public void IndividualsChartPlotsMovingRanges()
        {
            SPCChartBase c = Fill(new SPCTimeVariableControlChart(), "IND");

            Assert.Equal(new double[] { 10, 12, 11, 15, 13 }, Plotted(c.PrimaryChart));
            Assert.Equal(new[] { 12.2, 12.2 - 2.66 * 2.25, 12.2 + 2.66 * 2.25 }, LimitValues(c.PrimaryChart), new Tolerance(2e-3));
            // The first value has no moving range.
            Assert.Equal(new[] { Max, 2, 1, 4, 2 }, Plotted(c.SecondaryChart));
            Assert.Equal(3.267 * 2.25, LimitValues(c.SecondaryChart)[2], 2e-3);
        }

        [Fact]
        public void MedianChartCentresOnTheMedianOfMedians()
        {
            var c = new SPCTimeVariableControlChart();
            c.InitSPCTimeVariableControlChart(SPCControlChartData.MEDIAN_RANGE_CHART, 4, 10, 60);
            Feed(c, Subgroups);

            Assert.Equal(new[] { 2.5, 4, 4 }, Plotted(c.PrimaryChart));
            // Median range 3; for n = 4 the median of the range is 1.978 sigma and the median of 4 values
            // varies by 0.546 sigma: 4 +/- 3 * 3 / 1.978 * 0.546.
            Assert.Equal(new[] { 4, 4 - 2.484, 4 + 2.484 }, LimitValues(c.PrimaryChart), new Tolerance(5e-3));
        }

        [Fact]
        public void TimeChartWithoutScrollBarEndsAtTheNewestSubgroup()
        {
            var c = new SPCTimeVariableControlChart();
            c.InitSPCTimeVariableControlChart(SPCControlChartData.MEAN_RANGE_CHART, 4, 2, 60);
            Feed(c, Subgroups);

            // Subgroups at 8, 9 and 10 o'clock, two to a chart: the window shows 9 to 10.
            var scale = (TimeCoordinates)c.PrimaryChart.PPhysTransform1;
            Assert.Equal(new[] { 9, 10 }, new[] { scale.TimeScaleStart.GetDateTimeValue().Hour, scale.TimeScaleStop.GetDateTimeValue().Hour });
        }

        [Fact]
        public void CusumChartSumsDeviationsAgainstTheDecisionInterval()
        {
            var c = new SPCTimeVariableControlChart();
            c.InitSPCTimeCusumControlChart(SPCControlChartData.TABCUSUM_CHART, 1, 10, 60, 10, 0.5, 5);
            c.ChartData.AddNewSampleRecord(new ChartCalendar(System.DateTime.Today), new DoubleArray(new[] { 11.0 }));
            c.ChartData.AddNewSampleRecord(new ChartCalendar(System.DateTime.Today.AddHours(1)), new DoubleArray(new[] { 12.0 }));
            c.ChartData.AddNewSampleRecord(new ChartCalendar(System.DateTime.Today.AddHours(2)), new DoubleArray(new[] { 9.0 }));
            c.RebuildChartUsingCurrentData();

            // C+ = max(0, x - (10 + 0.5) + previous C+): 0.5, 2, 0.5.
            Assert.Equal(new[] { 0.5, 2, 0.5 }, Plotted(c.PrimaryChart), new Tolerance(1e-9));
            // The target line is off; the decision interval sits at -h and +h.
            Assert.Equal(new[] { double.NaN, -5, 5 }, LimitValues(c.PrimaryChart), new Tolerance(0));
        }

        [Fact]
        public void SparkLineShowsEverySubgroup()
        {
            var c = new SparkLine();
            new BelsavelSupport(host.Main, true, null).InitializeSparkLine(new System.Windows.Forms.Form(), c,
                host.Family(true, ChartType.SpcControlChart, "SHAFT"), host.Options(true), false);

            Assert.Equal(new[] { Max, 2.5, 4, 4, Max }, Plotted(c.PrimaryChart));
            Assert.Equal(5, c.ChartData.NumRecordsPerChart);
            Assert.Equal(new[] { 3.5, 3.5 - 0.729 * 3, 3.5 + 0.729 * 3 }, LimitValues(c.PrimaryChart), new Tolerance(2e-3));
        }

        [Fact]
        public void ControlChartConstantsForSubgroupsOfFour()
        {
            // A2, A3, d2, D3, D4, B3, B4, E2 as tabulated (to 3 decimals)
            int[] parameter = { 0, 1, 2, 5, 6, 7, 8, 9 };
            Assert.Equal(new[] { 0.729, 1.628, 2.059, 0, 2.282, 0, 2.266, 2.660 },
                parameter.Select(k => SPCControlParameters.GetSPCControlParameter(4, k)), new Tolerance(2e-3));
        }

        [Fact]
        public void EmptyDataSetPlotsNothingAndDrawsNoLimit()
        {
            SPCChartBase c = Fill(new SPCTimeVariableControlChart(), "NOTHING");

            Assert.Equal(0, c.ChartData.CurrentNumberRecords);
            Assert.Empty(Plotted(c.PrimaryChart));
            Assert.Equal(new[] { double.NaN, double.NaN, double.NaN }, LimitValues(c.PrimaryChart), new Tolerance(0));
        }

        [Fact]
        public void ControlChartPlotAreaTakesTheChartsPlotColour()
        {
            ChartOptions options = host.Options(true);
            options.SetChartColor(ChartColors.Plot, System.Drawing.Color.Khaki);
            SPCChartBase c = host.Fill(new SPCTimeVariableControlChart(), ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, "SHAFT"), options);

            Assert.Equal(System.Drawing.Color.Khaki.ToArgb(), c.PrimaryChart.PlotBackground.FillColor.ToArgb());
        }

        [Fact]
        public void VaryingSubgroupSizesSizeTheRecordsToTheLargest()
        {
            SPCChartBase c = Fill(new SPCTimeVariableControlChart(), "VARY");

            Assert.Equal(4, c.ChartData.SampleSubgroupSize);
            Assert.Equal(new[] { 2, 4.0 }, Plotted(c.PrimaryChart));
        }

        [Fact]
        public void SettingTheProcessMeanOfAnEwmaChartKeepsItsLimits()
        {
            var c = new SPCTimeVariableControlChart();
            c.InitSPCTimeVariableControlChart(SPCControlChartData.EWMA_CHART, 4, 10, 60);
            Feed(c, Subgroups);
            double lcl = c.ChartData.GetControlLimitValue(1), ucl = c.ChartData.GetControlLimitValue(2);

            c.ChartData.ProcessMean = 3.5;

            Assert.Equal(new[] { lcl, ucl }, new[] { c.ChartData.GetControlLimitValue(1), c.ChartData.GetControlLimitValue(2) });
        }

        [Fact]
        public void ClonedChartDataTakesSamplesWithoutChangingTheSource()
        {
            var data = new SPCControlChartData(SPCControlChartData.MEAN_RANGE_CHART, 4, 10, 60);
            data.AddNewSampleRecord(new DoubleArray(Subgroups[0]));
            var copy = (SPCControlChartData)data.Clone();
            copy.AddNewSampleRecord(new DoubleArray(Subgroups[1]));

            // The source keeps its one subgroup (mean 2.5); the copy's limits test the copy's means 2.5 and 4.
            Assert.Single(data.GetSampledValueRecord(0).SampledValues);
            Assert.Single(data.GetControlLimitRecord(0).ControlLimitValues);
            Assert.Equal(2.5, data.GetCalculatedValueRecord(0).GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT), 9);
            Assert.Equal(3.25, copy.GetControlLimitRecord(0).CalculatedValueSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT), 9);
        }

        [Fact]
        public void CustomChartsTakeTheValuesTheCallerSets()
        {
            var variable = new SPCControlChartData(SPCControlChartData.CUSTOM_VARIABLE_CONTROL_CHART, 4, 10, 60);
            var attribute = new SPCControlChartData(SPCControlChartData.CUSTOM_ATTRIBUTE_CONTROL_CHART, 4, 10, 60);
            foreach (SPCControlChartData data in new[] { variable, attribute })
                data.AddNewSampleRecord(new ChartCalendar(System.DateTime.Today), new DoubleArray(Subgroups[0]), "", 7, 2, 0, System.Drawing.Color.Transparent);

            // A variable chart has a primary and a secondary value, an attribute chart one.
            Assert.Equal(new[] { 7.0, 2 }, new[] { variable.GetCalculatedValueRecord(0).CalculatedValue, variable.GetCalculatedValueRecord(1).CalculatedValue });
            Assert.Equal(7, attribute.GetCalculatedValueRecord(0).CalculatedValue);
        }

        [Fact]
        public void VarianceLeavesOutBadValues()
        {
            // {2, 4}: mean 3, sample variance 2, population variance 1.
            var values = new DoubleArray(new[] { 2.0, ChartObj.rBadDataValue, 4 });
            Assert.Equal(2, SPCArrayStatistics.GetVariance(values, false), 9);
            Assert.Equal(1, SPCArrayStatistics.GetStandardDeviation(values, true), 9);
        }

        [Fact]
        public void HistoryStatisticsOfCalculatedValues()
        {
            // A value recorded through the property counts like a calculated one.
            var mean = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SPC_MEAN_CALC, "X");
            mean.SetCalculatedValue(new DoubleArray(new[] { 1.0, 3 }));
            mean.CalculatedValue = 4;
            Assert.Equal(3, mean.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE), 9);

            // 1 of 5 and 2 of 5 defective: 20 % and 40 %, 30 % on average.
            var pct = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SPC_PERCENT_DEFECTIVE_PARTS_CALC, "%");
            pct.SetCalculatedValue(new DoubleArray(new[] { 0.0, 0, 0, 0, 1 }));
            pct.SetCalculatedValue(new DoubleArray(new[] { 0.0, 0, 0, 0, 2 }));
            Assert.Equal(30, pct.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_PERCENT_DEFECTIVE_PARTS_CALC), 9);

            // The excluded first group leaves means 10 of 1 sample and 13 of 3 samples: (10 + 39) / 4.
            var vss = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SPC_MEAN_VSS_CALC, "X");
            vss.SetCalculatedValue(new DoubleArray(new[] { 100.0, 100, 100 }));
            vss.SetCalculatedValue(new DoubleArray(new[] { 10.0 }));
            vss.SetCalculatedValue(new DoubleArray(new[] { 13.0, 13, 13 }));
            vss.ValidValueFlags[0] = false;
            Assert.Equal(12.25, vss.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_LO_CALC_TYPE), 9);
        }

        [Fact]
        public void AlarmByIndexKeepsThePreviousState()
        {
            var limit = new SPCControlLimitRecord(SPCControlLimitRecord.SPC_GREATERTHAN_LIMIT, 10);
            Assert.True(limit.CheckAlarm(12, 0));
            Assert.True(limit.AlarmState);
            Assert.False(limit.PrevAlarmState);
        }

        [Fact]
        public void EwmaChartShowsNoRangeChart()
        {
            // The chart window passes the chart family's type; the EWMA case turns the range chart off.
            SPCChartBase c = host.Fill(new SPCBatchVariableControlChart(), ChartType.SpcEwmaChart,
                host.Family(true, ChartType.SpcEwmaChart, "SHAFT"), host.Options(true));

            Assert.False(c.SecondaryChart.DisplayChart);
        }
    }
}
