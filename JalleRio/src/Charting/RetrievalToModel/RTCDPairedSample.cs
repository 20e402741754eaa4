/*
 * Builds a paired-sample scatter model that plots the XBar of one data series (family index 0)
 * against another (index 1). GetPoints drops bypassed or missing rows from both tables, then pairs
 * the rest by the trace index. -1 matches rows by DATETIME, 0 pairs them by position, and a
 * positive index pairs them by position within matching UDL trace values. Convert fits a
 * least-squares line and a correlation with MathNet.Numerics, loads a standard for each series and
 * reads each series' control limits. NoData and Correlation call the same GetPoints.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using JalleRio.Charting.Models;
using MathNet.Numerics;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDPairedSample
    {
        /// <summary>
        /// Column names are turned into strings once and reused for every row lookup.
        /// </summary>
        private static readonly string xBarColumn = VDataColumn.XBar.ToString();
        private static readonly string vflagColumn = VDataColumn.VFLAGS.ToString();

        public static bool NoData(ChartFamily family, ChartOptions options)
        {
            var points = GetPoints(family, options.PairedSampleTrace);
            return points.TotalPoints == 0;
        }

        public static double Correlation(ChartFamily family, long pairedSampleTrace, int minCount)
        {
            var points = GetPoints(family, pairedSampleTrace);
            // -999.0 marks "no correlation". It is returned when minCount is positive and either
            // axis has fewer values than minCount, or when there are not at least two points. A
            // minCount of zero or less skips the count check.
            if (minCount > 0 && (points.XAxisValues.Count() < minCount || points.YAxisValues.Count() < minCount))
                return -999.0;
            return (points.TotalPoints > 1)
                       ? GoodnessOfFit.R(points.XAxisValues.ToArray(), points.YAxisValues.ToArray())
                       : -999.0;
        }

        public static PairedSample Convert(HSIADO ado, DRANERELCfg cfg, ChartFamily family,
                                           ChartOptions options)
        {
            var points = GetPoints(family, options.PairedSampleTrace);

            // The "as" casts give null when an object is not a VStats, so both statistics objects
            // must be VStats before StatValue is called on them.
            var xStats = family.StatsObj(0) as VStats;
            var yStats = family.StatsObj(1) as VStats;

            // Each standard is loaded from its own series' Std_PARTNO with "0" as the second
            // argument, then the family's overrides are applied to both.
            var xStd = new SPCStandard(ado, cfg, false);
            xStd.Load((string)xStats.StatValue(VStatItem.Std_PARTNO), "0");
            xStd.LoadOverrides(family.StandardOverrides);

            var yStd = new SPCStandard(ado, cfg, false);
            yStd.Load((string)yStats.StatValue(VStatItem.Std_PARTNO), "0");
            yStd.LoadOverrides(family.StandardOverrides);

            // MathNet's Fit.Line returns (intercept, slope) as Item1 and Item2. With fewer than
            // two points the model falls back to a zero line and r of 0, unlike Correlation's
            // -999.0.
            var regression = (points.TotalPoints > 1)
                                 ? Fit.Line(points.XAxisValues.ToArray(), points.YAxisValues.ToArray())
                                 : Tuple.Create(0.0, 0.0);
            var r = (points.TotalPoints > 1)
                        ? GoodnessOfFit.R(points.XAxisValues.ToArray(), points.YAxisValues.ToArray())
                        : 0;

            // The footer's regression text is "y = slope x + intercept" with up to five decimals;
            // slope 2.5 and intercept 0.125 give "y = 2.5x + 0.125". The third argument is the
            // point count when PairedSampleTrace is 0, otherwise cfg.TraceLabel for that trace.
            var model = new PairedSample
            {
                Title1 = RTCDBase.GetChartTitle(ChartType.SpcPairedSample, cfg, family.StatsObj(0), options.GetLabel(Labels.Title1)),
                Title2 = DRANERELStrings.GetResourceString(ChartStr.PairedSampleXAxisTitle, RTCDBase.GetChartTitle(ChartType.SpcPairedSample, cfg, family.StatsObj(0), options.GetLabel(Labels.Title2))),
                Title3 = DRANERELStrings.GetResourceString(ChartStr.PairedSampleYAxisTitle, RTCDBase.GetChartTitle(ChartType.SpcPairedSample, cfg, family.StatsObj(1), options.GetLabel(Labels.Title2))),
                Footer = DRANERELStrings.GetResourceString(ChartStr.PairedSampleFooter, string.Format("y = {0}x + {1}", regression.Item2.ToString("0.#####"), regression.Item1.ToString("0.#####")), 
                    r.ToString("0.#####"),
                    options.PairedSampleTrace == 0 ? points.TotalPoints.ToString() : cfg.TraceLabel((int)options.PairedSampleTrace)),
                Data = points,
                RegressionYIntercept = regression.Item1,
                RegressionSlope = regression.Item2,
                R = r,
                XAxisControlLimits = GetLimits(xStats),
                YAxisControlLimits = GetLimits(yStats),
                XAxisStd = xStd,
                YAxisStd = yStd
            };
            return model;
        }

        /// <summary>
        /// NA statistic values become null so the model can tell absent limits apart; any other
        /// value is unboxed as a double.
        /// </summary>
        private static PairedSample.ControlLimits GetLimits(VStats stats)
        {
            var target = stats.StatValue(VStatItem.Mean);
            var upper = stats.StatValue(VStatItem.UCLx);
            var lower = stats.StatValue(VStatItem.LCLx);
            var limits = new PairedSample.ControlLimits
            {
                Mean = target is NA ? (double?)null : (double)target,
                Upper = upper is NA ? (double?)null : (double)upper,
                Lower = lower is NA ? (double?)null : (double)lower,
            };
            return limits;
        }

        private static PairedSample.DataSet GetPoints(ChartFamily family, long traceGroupIndex)
        {
            // The filtered row sequences are lazy, so each later enumeration runs the filter again
            // over the table.
            var xAxisAvaRows = family.Data(0, ChartType.SpcDataTable).Rows.Cast<DataRow>().Where(row => !RowIsBypassedOrMissingValue(row));
            var yAxisAvgRows = family.Data(1, ChartType.SpcDataTable).Rows.Cast<DataRow>().Where(row => !RowIsBypassedOrMissingValue(row));

            var data = new PairedSample.DataSet();

            // Only the first row for each timestamp is kept per series, and only timestamps
            // present in both series yield a point.
            if (traceGroupIndex == -1)  //no trace, join on DATETIME
            {
                var xDateDictionary = xAxisAvaRows.GroupBy(row => GetDate(row)).ToDictionary(x => x.Key, y => y.First());
                var yDateDictionary = yAxisAvgRows.GroupBy(row => GetDate(row)).ToDictionary(x => x.Key, y => y.First());
                var commonKeys = xDateDictionary.Keys.Intersect(yDateDictionary.Keys);
                foreach (var commonKey in commonKeys)
                {
                    var xRow = xDateDictionary[commonKey];
                    var yRow = yDateDictionary[commonKey];
                    data.Groups.Add("[NOTRACE]", new[]
                        {
                            new Models.Point
                            {
                                X = RowToValue(xRow),
                                Y = RowToValue(yRow)
                            }
                        });
                }
            }
            else if (traceGroupIndex == 0) //no trace, no joining!
            {
                // Zip stops at the shorter sequence, so rows past its end in the longer series are
                // dropped: 5 x rows and 3 y rows give 3 points.
                data.Groups.Add("[NOTRACE]", ZipPoints(xAxisAvaRows, yAxisAvgRows));
            }
            else  //group and match on trace
            {
                // The trace column name comes from the index, so 2 reads "UDL2". Rows are grouped
                // by that column's text, only values found in both series produce a group, and the
                // rows within a group are paired by position.
                var traceCol = string.Format("UDL{0}", traceGroupIndex);
                var xTraceDictionary = xAxisAvaRows.GroupBy(row => row[traceCol].ToString())
                                                    .ToDictionary(x => x.Key,
                                                                    y => y.ToArray());
                var yTraceDictionary = yAxisAvgRows.GroupBy(row => row[traceCol].ToString())
                                                    .ToDictionary(x => x.Key,
                                                                    y => y.ToArray());
                var commonKeys = xTraceDictionary.Keys.Intersect(yTraceDictionary.Keys);
                foreach (var commonKey in commonKeys)
                {
                    var xRows = xTraceDictionary[commonKey];
                    var yRows = yTraceDictionary[commonKey];
                    data.Groups.Add(commonKey, ZipPoints(xRows, yRows));
                }
            }
            return data;
        }

        private static DateTime GetDate(DataRow row)
        {
            // The timestamp join matches on the DateTime parsed here, so two strings that parse to
            // the same value join together.
            return DRANERELStrings.StrToDate(row["DATETIME"].ToString());
        }

        private static bool RowIsBypassedOrMissingValue(DataRow row)
        {
            return (int.Parse(row[vflagColumn].ToString()) & 1) != 0 ||
                   row[xBarColumn] is System.DBNull || DRANERELMath.IsSentinel(System.Convert.ToDouble(row[xBarColumn]));
        }

        private static double RowToValue(DataRow row)
        {
            return System.Convert.ToDouble(row[xBarColumn]);
        }

        private static Models.Point[] ZipPoints(IEnumerable<DataRow> xRows, IEnumerable<DataRow> yRows)
        {
            // ToArray makes the pairing run immediately, so the returned points do not depend on
            // later enumeration.
            return xRows.Zip(yRows, (xRow, yRow) =>
                new Models.Point { 
                    X = RowToValue(xRow),
                    Y = RowToValue(yRow)
            }).ToArray();
        }
    }
}
