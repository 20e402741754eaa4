/*
 * Turns a ChartFamily into a Trend chart model by overriding the RTCDControlBase hooks: the chart
 * instance, a footer with the regression line and correlation, an empty X axis label, the
 * control-limit decimals, and the limits and regression lines of each group. Convert calls
 * ConvertBase and casts the result to Trend, which succeeds only if the chart it returns is a
 * Trend such as GetChart creates.
 */
using System;
using JalleRio.Charting.Models;

namespace JalleRio.Charting.RetrievalToModel
{
    public class RTCDTrend : RTCDControlBase
    {

        public RTCDTrend(DRANERELCfg cfg, ChartType chartType)
            : base(cfg, chartType)
        {
        }

        public Trend Convert(ChartFamily family, ChartRequest request)
        {
            return (Trend)ConvertBase(family, request);
        }

        protected override ControlBase GetChart()
        {
            return new Trend();
        }

        protected override string GetFooter(VStats vstats)
        {
            // Decimals are NUMDEC plus one, so NUMDEC 2 shows the coefficient with 3 decimals. A
            // correlation that is not a double is shown as 0.
            int numDec = (int)vstats.StatValue(VStatItem.Std_NUMDEC) + 1;
            var correlation = vstats.StatValue(VStatItem.CorrelationCoefficient);
            double corr = 0;
            if (correlation is double)
            {
                corr = (double) correlation;
            }

            return "Regression Line " + vstats.StatValue(VStatItem.TrendLine).ToString() + " | Correlation Coefficient = " + DRANERELMath.FormatDbl(corr, numDec, false, 0);
        }

        protected override string GetXAxis()
        {
            return "";
        }

        protected override void InitChartSpecificProperties(ControlBase cb, ChartFamily family) 
        {

            Trend chart = (Trend) cb;
            VStats vstats = (VStats)family.StatsObj(0);
            chart.ControlLimitNumDecimals = (int) vstats.StatValue(VStatItem.Std_NUMDEC) + 1;
        }

        protected override Action<PointInformation, object[]> InitChartGroup(ControlBase cb, VStats vstats, Group dataGroup)
        {
            Trend chart = (Trend) cb;
            var group = new TrendGroup();

            // Limits use NUMDEC+1 decimals and plotted points NUMDEC+3, so NUMDEC 2 gives 3 and 5.
            // The (double) casts below throw InvalidCastException unless each statistic is a boxed
            // double.
            var numDecimalsPlus1 = (int)vstats.StatValue(VStatItem.Std_NUMDEC) + 1;
            group.UpperControlLimit = DRANERELMath.FormatDblAsDbl(dataGroup.UCLx, numDecimalsPlus1);
            group.LowerControlLimit = DRANERELMath.FormatDblAsDbl(dataGroup.LCLx, numDecimalsPlus1);
            group.CenterControlLimit = DRANERELMath.FormatDblAsDbl(dataGroup.Mean, numDecimalsPlus1);
            if (string.IsNullOrWhiteSpace(dataGroup.GroupID)) group.Label = "";
            else  group.Label = dataGroup.GroupID.Trim();


            var slope = (double) vstats.StatValue(VStatItem.Slope);

            // All three lines share one slope and differ only in intercept, so the control-limit
            // lines run parallel to the fitted line.
            group.XBarRegression = new RegressionLine
            {
                YIntercept = (double)vstats.StatValue(VStatItem.YIntercept),
                Slope = slope
            };

            group.UCLRegression = new RegressionLine
            {
                YIntercept = (double)vstats.StatValue(VStatItem.YInterceptUCLx),
                Slope = slope
            };

            group.LCLRegression = new RegressionLine
            {
                YIntercept = (double)vstats.StatValue(VStatItem.YInterceptLCLx),
                Slope = slope
            };

            chart.Groups.Add(group);

            // The returned action closes over this group, which is already in chart.Groups. Each
            // call appends a value from row[0] and its point information together, so PointValues
            // and PointInformation stay index-aligned.
            return (pointInfo, row) =>
            {
                group.PointValues.Add(RTCDSPC.GetPlotPointDouble(row[0], numDecimalsPlus1 + 2));
                group.PointInformation.Add(pointInfo);
            };
        }
    }
}
