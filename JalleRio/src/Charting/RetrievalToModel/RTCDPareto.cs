/*
 * Builds a Pareto bar chart model from the defect detail table of the chart family's first
 * statistics object. The request's first chart type selects the column for bar values
 * (CountColumn), the column for the percentage or sigma figure (DisplayColumn), and the bar-label
 * number format. Sigma charts plot the sigma figure as the bar and have no cumulative line. Other
 * types plot counts or costs and fill CumulativeLine from the display column. Titles, axis
 * captions, drill-down count and bar orientation come from configuration and the request.
 */
using System;
using JalleRio.Charting.Models;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDPareto
    {
        public static Pareto Convert(DRANERELCfg cfg, ChartFamily family, ChartRequest request)
        {
            var pareto = new Pareto();
            var stats = (DStats)family.StatsObj(0);
            // Only the first chart type in the request is used.
            var chartType = request.chartinfo.type[0];
            var isSigma = chartType == ChartType.DmsParetoSigma || chartType == ChartType.DmsMultParetoSigma;
            var isDC = chartType == ChartType.DmsParetoDfctPerUnit || chartType == ChartType.DmsMultParetoDfctPerUnit;

            pareto.Title1 = RTCDBase.GetDefaultChartTitle1(chartType, cfg, stats);
            pareto.Title2 = RTCDBase.GetDefaultChartTitle2(chartType, cfg, stats);
            pareto.Title3 = RTCDBase.GetDefaultChartTitle3(chartType, cfg, stats);
            pareto.Footer = "";

            pareto.XAxis = string.Empty;
            pareto.YAxis = family.StatStr(0, DStatItem.Retr_ParetoSort) + " " + ChartStr.Count;
            // Sigma charts replace the count caption and leave YAxis2 unset. Per-unit charts get a
            // secondary caption built from the configured defect and unit labels, and all others
            // get the cumulative-percent caption.
            if (isSigma)
                pareto.YAxis = family.StatStr(0, DStatItem.Retr_ParetoSort) + " " + ChartStr.SigmaLevel;
            else if (isDC)
                pareto.YAxis2 = DRANERELStrings.GetResourceString(ChartStr.DefectsperUnit, cfg.GetStr(CfgItem.dfctlabel_p), cfg.GetStr(CfgItem.unitlabel));
            else
                pareto.YAxis2 = ChartStr.CumulativePercent;
            if (request.chartinfo.drilldown != null)
                pareto.DrillDownCount = request.chartinfo.drilldown.list.Count;
            // Bars are vertical only when the setting is exactly 1.
            pareto.Vertical = cfg.GetInt(CfgItem.paretobarorientation) == 1;

            var DMSCost = cfg.GetInt(CfgItem.dmscost);
            var countColumn = CountColumn(chartType, DMSCost);
            var displayColumn = DisplayColumn(chartType, DMSCost);
            var barFormatString = BarFormatString(chartType, cfg.GetInt(CfgItem.dcostnumdec));

            var table = family.Data(0, ChartType.DmsParetoDetail, countColumn);

            var numRows = table.Rows.Count;
            pareto.Values = new Pareto.ParetoValue[numRows];
            // CumulativeLine is only allocated for non-sigma charts, and every later write to it
            // is guarded by the same test.
            if (!isSigma)
                pareto.CumulativeLine = new double[numRows];

            for (var i = 0; i < numRows; i++)
            {
                var dfctStr = table.Rows[i][countColumn].ToString();
                // An empty count cell counts as 0; any other text must parse as a double.
                var countValue = string.IsNullOrEmpty(dfctStr) ? 0 : System.Convert.ToDouble(dfctStr);

                var pctStr = table.Rows[i][displayColumn].ToString();
                // An empty display cell is treated as "0" so the parse below does not fail.
                if (pctStr.Length == 0)
                    pctStr = "0";
                var displayPct = 0.0;
                var displayLabel = String.Empty;

                // Text containing "<" maps to 1.5 and text containing ">" maps to 6.0, checked
                // before parsing. Any other text must parse as a double or Convert throws
                // FormatException.
                if (pctStr.Contains("<"))
                    displayPct = 1.5;
                else if (pctStr.Contains(">"))
                    displayPct = 6.0;
                else
                    displayPct = System.Convert.ToDouble(pctStr);

                displayLabel = table.Rows[i][DDetailColumn.Category.ToString()].ToString().Trim();
                // The label's count is formatted before the sigma swap below, so a sigma bar's
                // label still shows the Dpm value, as in "Scratch  12" with F0.
                if (cfg.GetBool(CfgItem.displayparetovalues))
                    displayLabel += "  " + countValue.ToString(barFormatString);

                // Non-sigma percentages are scaled down here and scaled back up for the cumulative
                // line unless the chart is per-unit: 37.5 becomes 0.375, stored as 37.5, while a
                // per-unit chart stores 0.375.
                if (isSigma)
                    countValue = displayPct;
                else
                    displayPct /= 100.0;

                // SortValue is the trimmed category text without the count that may be added to
                // Label.
                var sortValue = table.Rows[i][DDetailColumn.Category.ToString()].ToString().Trim();

                pareto.Values[i] = new Pareto.ParetoValue()
                {
                    Label = displayLabel,
                    Value = countValue,
                    SortValue = sortValue
                };
                if (!isSigma)
                    pareto.CumulativeLine[i] = isDC ? displayPct : displayPct*100.0;
            }
            return pareto;
        }

        /// <summary>
        /// Cost types read DefectCost when dmscost is 1 and NCUCOST otherwise, sigma types read
        /// Dpm, and every other type reads SUMDEFECTS.
        /// </summary>
        private static string CountColumn(ChartType chartType, int DMSCost)
        {
            switch (chartType)
            {
                case ChartType.DmsParetoDfctPctTotalSS:
                case ChartType.DmsMultParetoDfctPctTotalSS:
                    return DDetailColumn.SUMDEFECTS.ToString();
                case ChartType.DmsParetoCostPctDfctCost:
                case ChartType.DmsParetoCostPctTotalCost:
                case ChartType.DmsMultParetoCostPctDfctCost:
                case ChartType.DmsMultParetoCostPctTotalCost:
                    if (DMSCost == 1)
                        return DDetailColumn.DefectCost.ToString();
                    return DDetailColumn.NCUCOST.ToString();
                case ChartType.DmsParetoDfctPerUnit:
                case ChartType.DmsMultParetoDfctPerUnit:
                    return DDetailColumn.SUMDEFECTS.ToString();
                case ChartType.DmsParetoSigma:
                case ChartType.DmsMultParetoSigma:
                    return DDetailColumn.Dpm.ToString();
            }
            return DDetailColumn.SUMDEFECTS.ToString();
        }

        /// <summary>
        /// Total-cost types read PctOfTotalCost whatever dmscost is, sigma types read Sigma, and
        /// unlisted types fall back to PctOfAllDefects.
        /// </summary>
        private static string DisplayColumn(ChartType chartType, int DMSCost)
        {
            switch (chartType)
            {
                case ChartType.DmsParetoDfctPctTotalSS:
                case ChartType.DmsMultParetoDfctPctTotalSS:
                    return DDetailColumn.PctOfAllUnits.ToString();
                case ChartType.DmsParetoCostPctDfctCost:
                case ChartType.DmsMultParetoCostPctDfctCost:
                    if (DMSCost == 1)
                        return DDetailColumn.PctOfTotalDefectCost.ToString();
                    return DDetailColumn.PctOfTotalNCUCost.ToString();
                case ChartType.DmsParetoCostPctTotalCost:
                case ChartType.DmsMultParetoCostPctTotalCost:
                    if (DMSCost == 1)
                        return DDetailColumn.PctOfTotalCost.ToString();
                    return DDetailColumn.PctOfTotalCost.ToString();
                case ChartType.DmsParetoDfctPerUnit:
                case ChartType.DmsMultParetoDfctPerUnit:
                    return DDetailColumn.PctOfAllUnits.ToString();
                case ChartType.DmsParetoSigma:
                case ChartType.DmsMultParetoSigma:
                    return DDetailColumn.Sigma.ToString();
            }
            return DDetailColumn.PctOfAllDefects.ToString();
        }

        private static string BarFormatString(ChartType chartType, int numDecForCost)
        {
            // Cost types use the currency format with the configured decimals, so 2 gives "C2";
            // all other types show whole numbers with "F0".
            return chartType == ChartType.DmsParetoCostPctDfctCost || chartType == ChartType.DmsParetoCostPctTotalCost ||
                   chartType == ChartType.DmsMultParetoCostPctDfctCost || chartType == ChartType.DmsMultParetoCostPctTotalCost
                       ? "C" + numDecForCost : "F0";
        }
    }
}
