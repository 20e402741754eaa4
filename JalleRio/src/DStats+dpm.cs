/*
 * Derives summary statistics from the shared data table and from values already stored with
 * setStat, then writes each result back with setStat. When a result cannot be computed, it stores
 * NA instead. Defect rates feed the sigma lookup. Rows of the table are turned into per-point
 * values and compared with control and gate limits. Date ranges are taken either from the period's
 * SQL text or from the retrieved rows. The inputs read through StatValue must be set before these
 * methods run: sample size, defects, the UCL/LCL limits, the gates and the retrieval options.
 * Default retrieval and standard settings are filled in from cfg, and are written into options
 * only when asked.
 */
using System;
using System.Collections.Generic;
using System.Data;

using NLog;

using JalleRio.Retrieval.Data.Models;

namespace JalleRio
{
    public partial class DStats
    {
        /// <summary>
        /// Turns a count of nonconforming units into parts per million of units, capped at 1000000.
        /// Zero ncu gives 0. For example, ncu 5 and units 1000 give 5 / 1000 * 1000000 = 5000. Any
        /// ncu above units gives the cap.
        /// </summary>
        private double calculatePPM(double ncu, double units)
        {
            if (ncu == 0)
            {
                return 0;
            }
            if (ncu <= units)
            {
                return ncu / units * 1000000;
            }
            return 1000000;
        }

        /// <summary>
        /// Sets the defect-rate stats and Sigma together. They are all NA when there is no positive
        /// sample size, or when the across-process calculation returns double.MinValue.
        /// </summary>
        private void calcDPM()
        {
            double dpm = 0;
            object ss = StatValue(DStatItem.TotalSampleSize);
            double dSS = 0;
            // A non-numeric or missing sample size leaves dSS at 0, which leads to the NA branch
            // below.
            if (isDbl(ss))
            {
                dSS = System.Convert.ToDouble(ss);
            }
            if (dSS > 0)
            {
                // need to calculate across process or data
                if (cInt(DStatItem.Retr_DPMAcrossProcess) == 1 &&
                    data.Columns.Contains(DDataColumn.PROCESS.ToString()))
                {
                    // This path is taken only when the option is 1 and a PROCESS column exists.
                    // Otherwise the plain totals are used.
                    dpm = calcAdditive(DDataColumn.SUMDEFECTS.ToString(), DDataColumn.NUMOPP.ToString(), true);
                }
                else
                {
                    ss = StatValue(DStatItem.TotalDefects);
                    double dDF = 0;
                    if (isDbl(ss))
                    {
                        dDF = System.Convert.ToDouble(ss);
                    }
                    dpm = calculateDPM(dDF, dSS);
                }
            }
            // double.MinValue is treated as the failure result of calcAdditive, so every derived
            // stat is set to NA rather than a huge negative rate.
            if ((dSS == 0) || dpm == double.MinValue)
            {
                setStat(DStatItem.TotalDPB, new NA());
                setStat(DStatItem.TotalDPK, new NA());
                setStat(DStatItem.TotalDPM, new NA());
                setStat(DStatItem.Sigma, new NA());
            }
            else
            {
                // Each scale is derived from the same per-million figure. For example, dpm 250
                // gives DPB 250000, DPK 0.25 and DPM 250.
                setStat(DStatItem.TotalDPB, dpm * 1000);
                setStat(DStatItem.TotalDPK, dpm / 1000);
                setStat(DStatItem.TotalDPM, dpm);
                setStat(DStatItem.Sigma, sigma(dpm));
            }
        }

        /// <summary>
        /// Defects per million opportunities, given a total defect count and a sample size. The
        /// caller guarantees ss &gt; 0.
        /// </summary>
        private double calculateDPM(double defects, double ss)
        {
            // The conservative option always adds one defect. Because of the else, the no-zero
            // option applies only when conservative is off, and only lifts 0 to 1.
            if (System.Convert.ToBoolean(StatValue(DStatItem.Retr_DPMConservative)))
            {
                defects++;
            }
            else if ((defects == 0) && System.Convert.ToBoolean(StatValue(DStatItem.Retr_DPMNoZero)))
            {
                defects = 1;
            }
            if (defects == 0)
            {
                return 0;
            }
            if (cInt(DStatItem.Retr_DPMMethod) == 1)
            {
                // Method 1 adjusts the defect count before scaling. For defects 3 and ss 1000: (1
                // - 2/54)^3 ≈ 0.893, times 2*3 ≈ 5.358. Then 5.358 * 1000000 / 2000 ≈ 2679, where
                // the plain formula below gives 3000.
                double partialCalc = 2 * defects * Math.Pow(1 - (2 / (18 * defects)), 3);
                return partialCalc * 1000000 / (2 * ss);
            }
            return defects / ss * 1000000;
        }

        /// <summary>
        /// Fills the queried date range from the period setting. It stores NA for all six stats
        /// when the period is not a string or yields empty SQL.
        /// </summary>
        private void calcQueryDates()
        {
            object period = StatValue(DStatItem.Retr_Period);
            if (period is string)
            {
                DRANERELPeriod dranerelPeriod = new DRANERELPeriod(cfg, period.ToString());
                string periodSQL = dranerelPeriod.PeriodSQL("");
                if (periodSQL.Length > 0)
                {
                    // The offsets depend on the fixed SQL shape ">= low AND DATETIME <= high". The
                    // low date starts three characters after ">=" and stops one character before
                    // "AND DATETIME <=". The high date starts four characters after "<=".
                    int lowStart = periodSQL.IndexOf(">=");
                    string highDate = periodSQL.Substring(periodSQL.IndexOf("<=") + 4);
                    string lowDate = periodSQL.Substring(lowStart + 3, periodSQL.IndexOf("AND DATETIME <=") - lowStart - 4);

                    // Strips one leading and one trailing single quote, if present, so the date
                    // parsers get bare values.
                    Func<string, string> unquote = value =>
                    {
                        if (value.StartsWith("'"))
                        {
                            value = value.Substring(1);
                        }
                        if (value.EndsWith("'"))
                        {
                            value = value.Substring(0, value.Length - 1);
                        }
                        return value;
                    };
                    highDate = unquote(highDate);
                    lowDate = unquote(lowDate);

                    string dateColumn = VDataColumn.DATETIME.ToString();
                    // For periods whose string starts with this prefix, both bounds are recomputed
                    // from the first data row's DATETIME value. This replaces the values parsed
                    // from the SQL.
                    if (period.ToString().StartsWith("4174|") && data.Rows.Count > 0 && data.Columns.Contains(dateColumn))
                    {
                        DRANERELDate.CalcPreviousDayFromData(cfg, out lowDate, out highDate, data.Rows[0][dateColumn].ToString());
                    }

                    // The same show-time setting drives the time text for both the high and low
                    // bounds.
                    int showTime = cInt(DStatItem.Retr_ShowTime);
                    DateTime date = DRANERELStrings.StrToDate(highDate);
                    setStat(DStatItem.HighDateTimeQueried, DRANERELStrings.DatabaseDateStrToLong(highDate));
                    setStat(DStatItem.HighDateQueried, date.ToString("d"));
                    setStat(DStatItem.HighTimeQueried, DRANERELStrings.TimeToI(date, showTime));

                    date = DRANERELStrings.StrToDate(lowDate);
                    setStat(DStatItem.LowDateTimeQueried, DRANERELStrings.DatabaseDateStrToLong(lowDate));
                    setStat(DStatItem.LowDateQueried, date.ToString("d"));
                    setStat(DStatItem.LowTimeQueried, DRANERELStrings.TimeToI(date, showTime));
                    return;
                }
            }
            setStat(DStatItem.HighDateTimeQueried, new NA());
            setStat(DStatItem.HighDateQueried, new NA());
            setStat(DStatItem.HighTimeQueried, new NA());
            setStat(DStatItem.LowDateTimeQueried, new NA());
            setStat(DStatItem.LowDateQueried, new NA());
            setStat(DStatItem.LowTimeQueried, new NA());
        }

        /// <summary>
        /// Turns each non-outlier row into one value, chosen by data type. p is ncu/size, np is
        /// ncu, u is defects/opportunities and c is defects. It then stores the percentage of
        /// points above, below, inside and outside the control limits and the gates.
        /// </summary>
        private void calcSort()
        {
            List<double> values = new List<double>();
            bool standardized = System.Convert.ToBoolean(StatValue(DStatItem.Standardized));
            List<object> upperLimits = new List<object>();
            List<object> lowerLimits = new List<object>();
            string dataType = StatStr(DStatItem.DataType);

            if (data.Rows.Count > 0)
            {
                string defectsCol = DDataColumn.SUMDEFECTS.ToString();
                string ncuCol = DDataColumn.NCU.ToString();
                string sizeCol = DDataColumn.SSIZE.ToString();
                string oppCol = DDataColumn.NUMOPP.ToString();
                string outlierCol = DDataColumn.Outlier.ToString();
                string indexCol = DDataColumn.RowIndex.ToString();

                // Only rows whose Outlier value is greater than -1 take part.
                DataRow[] rows = data.Select(outlierCol + " > -1");
                List<object> uclList = null;
                List<object> lclList = null;
                if (standardized)
                {
                    // In standardized mode UCL and LCL are lists indexed by RowIndex, one limit
                    // per row, rather than single numbers.
                    uclList = StatValue(DStatItem.UCL) as List<object>;
                    lclList = StatValue(DStatItem.LCL) as List<object>;
                }

                foreach (DataRow row in rows)
                {
                    bool added = false;
                    if (dataType == "p" || dataType == "np")
                    {
                        if (isDbl(row[ncuCol]))
                        {
                            if (dataType == "p")
                            {
                                if (isDbl(row[sizeCol]))
                                {
                                    double size = System.Convert.ToDouble(row[sizeCol]);
                                    // Rows with a zero or negative size are skipped, so they
                                    // neither add a value nor pick up limits.
                                    if (size > 0)
                                    {
                                        values.Add(System.Convert.ToDouble(row[ncuCol]) / size);
                                        added = true;
                                    }
                                }
                            }
                            else
                            {
                                values.Add(System.Convert.ToDouble(row[ncuCol]));
                                added = true;
                            }
                        }
                    }
                    else if (dataType == "u" || dataType == "c")
                    {
                        if (isDbl(row[defectsCol]))
                        {
                            if (dataType == "u")
                            {
                                if (HSIADO.IsNumericType(row[oppCol]))
                                {
                                    double opportunities = System.Convert.ToDouble(row[oppCol]);
                                    if (opportunities > 0)
                                    {
                                        values.Add(System.Convert.ToDouble(row[defectsCol]) / opportunities);
                                        added = true;
                                    }
                                }
                            }
                            else
                            {
                                values.Add(System.Convert.ToDouble(row[defectsCol]));
                                added = true;
                            }
                        }
                    }
                    // Limits are added only for rows that produced a value, so upperLimits and
                    // lowerLimits stay aligned index by index with values.
                    if (standardized && added)
                    {
                        int rowIndex = System.Convert.ToInt32(row[indexCol]);
                        if (uclList != null)
                        {
                            upperLimits.Add(uclList[rowIndex]);
                        }
                        if (lclList != null)
                        {
                            lowerLimits.Add(lclList[rowIndex]);
                        }
                    }
                }
            }

            // count is the number of values and is the denominator for every percentage below.
            int count = values.Count;
            if (count == 0)
            {
                setStat(DStatItem.AboveControlPct, new NA());
                setStat(DStatItem.BelowControlPct, new NA());
                setStat(DStatItem.InsideControlPct, new NA());
                setStat(DStatItem.OutsideControlPct, new NA());
                setStat(DStatItem.AboveGatePct, new NA());
                setStat(DStatItem.BelowGatePct, new NA());
                setStat(DStatItem.InsideGatePct, new NA());
                setStat(DStatItem.OutsideGatePct, new NA());
                setStat(DStatItem.ChartInControl, new NA());
                return;
            }

            // Sorting happens only when limits are single numbers. In standardized mode, sorting
            // would break the pairing between each value and its own limits.
            if (count > 1 && !standardized)
            {
                values.Sort();
            }

            List<double> scaled = new List<double>();
            // Control data are scaled before comparison with UCL/LCL. "0" multiplies by 100 and
            // "2" by 1000000. The c and np types, and "1", are left unchanged.
            string scale = StatValue(DStatItem.Retr_ScaleDMSCtrlData).ToString();
            foreach (double value in values)
            {
                if (scale == "1" || dataType == "c" || dataType == "np")
                {
                    scaled.Add(value);
                }
                else if (scale == "0")
                {
                    scaled.Add(value * 100);
                }
                else if (scale == "2")
                {
                    scaled.Add(value * 1000000);
                }
            }

            object above, below, inside, outside;
            if (standardized)
            {
                calcInOutMult(scaled, upperLimits, lowerLimits, out above, out below, out inside, out outside);
            }
            else
            {
                calcInOut(scaled, StatValue(DStatItem.UCL), StatValue(DStatItem.LCL), out above, out below, out inside, out outside);
            }

            // For example, 20 values with 1 above and 1 below give above 5%, below 5%, outside 10%
            // and inside 90%.
            setStat(DStatItem.AboveControlPct, isInt(above) ? (object)(System.Convert.ToDouble(above) / count * 100) : new NA());
            setStat(DStatItem.BelowControlPct, isInt(below) ? (object)(System.Convert.ToDouble(below) / count * 100) : new NA());
            setStat(DStatItem.InsideControlPct, isInt(inside) ? (object)(System.Convert.ToDouble(inside) / count * 100) : new NA());
            if (isInt(outside))
            {
                double outsideFraction = System.Convert.ToDouble(outside) / count;
                setStat(DStatItem.OutsideControlPct, outsideFraction * 100);
                // The chart counts as in control only when no point falls outside the control
                // limits.
                setStat(DStatItem.ChartInControl, outsideFraction == 0);
            }
            else
            {
                setStat(DStatItem.OutsideControlPct, new NA());
                setStat(DStatItem.ChartInControl, new NA());
            }

            // Gates are compared with the unscaled values, unlike the control limits above.
            calcInOut(values, StatValue(DStatItem.Std_UGATE), StatValue(DStatItem.Std_LGATE), out above, out below, out inside, out outside);
            setStat(DStatItem.AboveGatePct, isInt(above) ? (object)(System.Convert.ToDouble(above) / count * 100) : new NA());
            setStat(DStatItem.BelowGatePct, isInt(below) ? (object)(System.Convert.ToDouble(below) / count * 100) : new NA());
            setStat(DStatItem.InsideGatePct, isInt(inside) ? (object)(System.Convert.ToDouble(inside) / count * 100) : new NA());
            setStat(DStatItem.OutsideGatePct, isInt(outside) ? (object)(System.Convert.ToDouble(outside) / count * 100) : new NA());
        }

        /// <summary>
        /// Counts points strictly above a single upper limit and strictly below a single lower
        /// limit. A limit that is not numeric leaves its count as NA.
        /// </summary>
        private void calcInOut(List<double> list, object upper, object lower, out object above, out object below, out object inside, out object outside)
        {
            above = new NA();
            below = new NA();
            inside = new NA();
            outside = new NA();
            if (list.Count == 0)
            {
                return;
            }

            int count = 0;
            if (isDbl(upper))
            {
                double limit = System.Convert.ToDouble(upper);
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i] > limit)
                    {
                        count++;
                    }
                }
                above = count;
            }

            count = 0;
            if (isDbl(lower))
            {
                double limit = System.Convert.ToDouble(lower);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] < limit)
                    {
                        count++;
                    }
                }
                below = count;
            }

            // Outside and inside are filled when at least one limit exists, and a missing side
            // counts as 0. With only an upper limit and 3 of 10 points above it, outside is 3,
            // inside is 7 and below stays NA.
            if (isInt(below) || isInt(above))
            {
                int numAbove = isInt(above) ? (int)above : 0;
                int numBelow = isInt(below) ? (int)below : 0;
                int numOutside = numAbove + numBelow;
                outside = numOutside;
                inside = list.Count - numOutside;
            }
        }

        /// <summary>
        /// Does the same as calcInOut, but with one limit per point taken from parallel lists. The
        /// limit lists must be at least as long as list.
        /// </summary>
        private void calcInOutMult(List<double> list, object upper, object lower, out object above, out object below, out object inside, out object outside)
        {
            above = new NA();
            below = new NA();
            inside = new NA();
            outside = new NA();
            if (list.Count == 0)
            {
                return;
            }

            int count = 0;
            List<object> upperList = upper as List<object>;
            if (upperList != null)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    // A point whose own limit is not numeric is counted neither above nor below,
                    // so it ends up inside.
                    if (isDbl(upperList[i]) && list[i] > System.Convert.ToDouble(upperList[i]))
                    {
                        count++;
                    }
                }
                above = count;
            }

            count = 0;
            List<object> lowerList = lower as List<object>;
            if (lowerList != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (isDbl(lowerList[i]) && list[i] < System.Convert.ToDouble(lowerList[i]))
                    {
                        count++;
                    }
                }
                below = count;
            }

            if (isInt(below) || isInt(above))
            {
                int numAbove = isInt(above) ? (int)above : 0;
                int numBelow = isInt(below) ? (int)below : 0;
                int numOutside = numAbove + numBelow;
                outside = numOutside;
                inside = list.Count - numOutside;
            }
        }

        /// <summary>
        /// Finds the column holding row dates and stores the latest and earliest values as the
        /// retrieved range, with date and time text for each. Any part that cannot be found is
        /// stored as NA.
        /// </summary>
        private void calcRetrievalDates()
        {
            bool found = false;
            bool isLong = false;
            object high = new NA();
            object low = new NA();
            string dateColumn = DDataColumn.DATETIME.ToString();

            if (data.Rows.Count > 0)
            {
                if (data.Columns.Contains(dateColumn))
                {
                    string firstValue = data.Rows[0][dateColumn].ToString();
                    long longValue;
                    DateTime dateValue;
                    // A first value that parses as an integer above 999 marks the column as
                    // holding numeric date values. Max and Min can then be computed directly.
                    if (long.TryParse(firstValue, out longValue) && longValue > 999)
                    {
                        isLong = true;
                        found = true;
                    }
                    else if (DateTime.TryParse(firstValue, out dateValue))
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    // The second pass repeats the same checks on a column whose name differs from
                    // DATETIME only in case.
                    foreach (DataColumn column in data.Columns)
                    {
                        if (column.ColumnName.ToUpper() == dateColumn.ToUpper())
                        {
                            string firstValue = data.Rows[0][dateColumn].ToString();
                            long longValue;
                            DateTime dateValue;
                            if (long.TryParse(firstValue, out longValue) && longValue > 999)
                            {
                                isLong = true;
                                found = true;
                            }
                            else if (DateTime.TryParse(firstValue, out dateValue))
                            {
                                found = true;
                            }
                            if (found)
                            {
                                dateColumn = column.ColumnName;
                                break;
                            }
                        }
                    }
                }

                if (!found)
                {
                    // fall back to the only column holding a date
                    int dateColumns = 0;
                    string lastDateColumn = string.Empty;
                    DateTime dateValue;
                    // Only the first row is tested here. The fallback is taken only when exactly
                    // one column parses as a date; with two or more it gives up.
                    foreach (DataColumn column in data.Columns)
                    {
                        if (DateTime.TryParse(data.Rows[0][column.ColumnName].ToString(), out dateValue))
                        {
                            dateColumns++;
                            lastDateColumn = column.ColumnName;
                        }
                    }
                    if (dateColumns == 1)
                    {
                        found = true;
                        dateColumn = lastDateColumn;
                    }
                }
            }

            if (found)
            {
                if (isLong)
                {
                    // For numeric date columns, DataTable.Compute finds the extremes. The results
                    // are then converted from their text form.
                    object computed = data.Compute("Max(" + dateColumn + ")", "");
                    high = DRANERELStrings.DatabaseDateStrToLong(computed.ToString());
                    computed = data.Compute("Min(" + dateColumn + ")", "");
                    low = DRANERELStrings.DatabaseDateStrToLong(computed.ToString());
                }
                else
                {
                    DateTime maxDate = DateTime.MinValue;
                    DateTime minDate = DateTime.MaxValue;
                    DateTime rowDate;
                    foreach (DataRow row in data.Rows)
                    {
                        // Rows whose value does not parse are skipped. If no row parses, high and
                        // low stay NA.
                        if (DateTime.TryParse(row[dateColumn].ToString(), out rowDate))
                        {
                            if (rowDate > maxDate)
                            {
                                maxDate = rowDate;
                            }
                            if (rowDate < minDate)
                            {
                                minDate = rowDate;
                            }
                        }
                        if (maxDate > DateTime.MinValue)
                        {
                            high = DRANERELStrings.DateToLong(maxDate);
                        }
                        if (minDate < DateTime.MaxValue)
                        {
                            low = DRANERELStrings.DateToLong(minDate);
                        }
                    }
                }
            }

            setStat(DStatItem.HighDateTimeRetrieved, high);
            setStat(DStatItem.LowDateTimeRetrieved, low);
            // The date and time text are derived only when the stored value is a long. Otherwise
            // they are set to NA.
            if (high is long)
            {
                DateTime highDate = DRANERELStrings.LongToDate(System.Convert.ToInt64(high));
                setStat(DStatItem.HighDateRetrieved, highDate.ToString("d"));
                setStat(DStatItem.HighTimeRetrieved, DRANERELStrings.TimeToI(highDate, cInt(DStatItem.Retr_ShowTime)));
            }
            else
            {
                setStat(DStatItem.HighDateRetrieved, new NA());
                setStat(DStatItem.HighTimeRetrieved, new NA());
            }
            if (low is long)
            {
                DateTime lowDate = DRANERELStrings.LongToDate(System.Convert.ToInt64(low));
                setStat(DStatItem.LowDateRetrieved, lowDate.ToString("d"));
                setStat(DStatItem.LowTimeRetrieved, DRANERELStrings.TimeToI(lowDate, cInt(DStatItem.Retr_ShowTime)));
            }
            else
            {
                setStat(DStatItem.LowDateRetrieved, new NA());
                setStat(DStatItem.LowTimeRetrieved, new NA());
            }
        }

        /// <summary>
        /// Derives the gate tolerance and midpoint. For example, UGATE 10.5 and LGATE 9.5 give
        /// tolerance 1 and nominal 10. If either gate is not numeric, both are NA.
        /// </summary>
        private void calcNominalTolerance()
        {
            object upperGate = StatValue(DStatItem.Std_UGATE);
            object lowerGate = StatValue(DStatItem.Std_LGATE);
            if (isDbl(upperGate) && isDbl(lowerGate))
            {
                double upper = System.Convert.ToDouble(upperGate);
                double lower = System.Convert.ToDouble(lowerGate);
                setStat(DStatItem.ToleranceGate, upper - lower);
                setStat(DStatItem.NominalGate, (upper + lower) / 2);
            }
            else
            {
                setStat(DStatItem.ToleranceGate, new NA());
                setStat(DStatItem.NominalGate, new NA());
            }
        }

        /// <summary>
        /// Non-numeric input, such as NA, is returned as NA instead of being looked up.
        /// </summary>
        private object sigma(object dpm)
        {
            if (!isDbl(dpm))
            {
                return new NA();
            }
            return GetSigma(System.Convert.ToDouble(dpm));
        }

        /// <summary>
        /// Maps a per-million rate to a sigma level through ten bands, each interpolated on the log
        /// of the value. Rates above 501350 give 1.499 and rates below 3.4 give 6.001. Neighbouring
        /// bands meet at their edges: at 1350, 4 + 0.5 * (8.7339 - 7.2079) / 1.5261 ≈ 4.5, which is
        /// what the next band gives there.
        /// </summary>
        public static double GetSigma(double val)
        {
            if (val > 501350)
            {
                return 1.499;
            }
            if (val >= 308770)
            {
                return 1.5 + 0.5 * (13.12505974 - Math.Log(val)) / 0.4847078;
            }
            if (val >= 158687)
            {
                return 2 + 0.5 * (12.64035194 - Math.Log(val)) / 0.66566295;
            }
            if (val >= 66810)
            {
                return 2.5 + 0.5 * (11.97468899 - Math.Log(val)) / 0.86508094;
            }
            if (val >= 22750)
            {
                return 3 + 0.5 * (11.10960805 - Math.Log(val)) / 1.07728763;
            }
            if (val >= 6210)
            {
                return 3.5 + 0.5 * (10.03232042 - Math.Log(val)) / 1.298404245;
            }
            if (val >= 1350)
            {
                return 4 + 0.5 * (8.733916175 - Math.Log(val)) / 1.526056304;
            }
            if (val >= 232.9)
            {
                return 4.5 + 0.5 * (7.207859871 - Math.Log(val)) / 1.757250694;
            }
            if (val >= 31.8)
            {
                return 5 + 0.5 * (5.450609177 - Math.Log(val)) / 1.991142887;
            }
            if (val >= 3.4)
            {
                return 5.5 + 0.5 * (3.45946629 - Math.Log(val)) / 2.235690858;
            }
            return 6.001;
        }

        /// <summary>
        /// Returns the default for one retrieval setting. When setValue is true and the default is
        /// not null, it also stores the default in options.RetrievalInfo under the same key.
        /// </summary>
        private object defaultRetr(string retrKey, bool setValue)
        {
            object value;
            try
            {
                DRetrItem item;
                // The dmscost key is mapped to CostCalculation by hand. Any other key must match a
                // DRetrItem name exactly, including case.
                if (retrKey == CfgItem.dmscost.ToString())
                {
                    item = DRetrItem.CostCalculation;
                }
                else
                {
                    // An unknown key makes Enum.Parse throw. The catch below turns that into a
                    // null result, and nothing is stored.
                    item = (DRetrItem)Enum.Parse(typeof(DRetrItem), retrKey, false);
                }

                switch (item)
                {
                    case DRetrItem.FilterContent:
                    case DRetrItem.SelectedDefects:
                        value = string.Empty;
                        break;
                    case DRetrItem.FilterName:
                    case DRetrItem.Period:
                    case DRetrItem.Query:
                        value = new NotSet();
                        break;
                    case DRetrItem.CostNumDec:
                        value = cfg.GetInt(CfgItem.dcostnumdec);
                        break;
                    case DRetrItem.DPMAcrossProcess:
                        value = cfg.GetInt(CfgItem.dpmacrossprocess);
                        break;
                    case DRetrItem.DPMMethod:
                        value = cfg.GetInt(CfgItem.dpmmethod);
                        break;
                    case DRetrItem.DPMConservative:
                        value = cfg.GetBool(CfgItem.dpmconservative);
                        break;
                    case DRetrItem.DPMNoZero:
                        value = cfg.GetBool(CfgItem.dpmnozero);
                        break;
                    case DRetrItem.DPUGroup:
                        value = cfg.GetStr(CfgItem.defaultgroupby);
                        break;
                    case DRetrItem.OEEGroup:
                        value = cfg.GetStr(CfgItem.oeedefaultgroupby);
                        break;
                    case DRetrItem.ExcludeOutliers:
                        value = cfg.GetBool(CfgItem.dmsouts);
                        break;
                    case DRetrItem.NumDec:
                        value = cfg.GetInt(CfgItem.dnumdec);
                        break;
                    case DRetrItem.Opportunities:
                        value = cfg.GetBool(CfgItem.opportunities);
                        break;
                    case DRetrItem.ParetoSort:
                        value = cfg.GetLong(CfgItem.defaultsortby);
                        break;
                    case DRetrItem.ShowEmptyBars:
                        value = cfg.GetBool(CfgItem.showemptybars);
                        break;
                    case DRetrItem.ShowTime:
                        value = cfg.GetInt(CfgItem.showtime);
                        break;
                    case DRetrItem.TenXGoal:
                        value = cfg.GetDbl(CfgItem.tenxgoal);
                        break;
                    case DRetrItem.SumNCU:
                        value = cfg.GetBool(CfgItem.sumncu);
                        break;
                    case DRetrItem.DataType:
                        value = cfg.GetInt(CfgItem.ctrldatatype);
                        break;
                    case DRetrItem.ScaleDMSCtrlData:
                        value = cfg.GetInt(CfgItem.scaledmsctrldata);
                        break;
                    case DRetrItem.CostCalculation:
                        value = cfg.GetInt(CfgItem.dmscost);
                        // The cost trace value is stored under its own key as a side effect, but
                        // only when setValue is true. It is never returned.
                        int costTrace = cfg.GetInt(CfgItem.costtrace);
                        if (setValue)
                        {
                            options.RetrievalInfo[CfgItem.costtrace.ToString()] = costTrace;
                        }
                        break;
                    default:
                        value = null;
                        break;
                }
            }
            catch (Exception)
            {
                value = null;
            }

            if (value != null && setValue)
            {
                options.RetrievalInfo[retrKey] = value;
            }
            return value;
        }

        /// <summary>
        /// Returns the default for one standard setting. When setValue is true and the default is
        /// not null, it also stores the default in options.StandardInfo.
        /// </summary>
        private object defaultStd(string stdKey, bool setValue)
        {
            object value;
            try
            {
                DStdItem item = (DStdItem)Enum.Parse(typeof(DStdItem), stdKey, false);
                if (item == DStdItem.PARTNO)
                {
                    // null here means not yet looked up. Once an NA is cached, the data are not
                    // searched again.
                    if (pnFromData == null)
                    {
                        pnFromData = singleValueFromData(DDataColumn.PARTNO.ToString());
                    }
                    if (!(pnFromData is NA))
                    {
                        // The early return gives back the part number found in the data. It skips
                        // the store into StandardInfo even when setValue is true.
                        return pnFromData.ToString();
                    }
                }
                else if (item == DStdItem.PROCESS)
                {
                    if (procFromData == null)
                    {
                        procFromData = singleValueFromData(DDataColumn.PROCESS.ToString());
                    }
                    if (!(procFromData is NA))
                    {
                        return procFromData.ToString();
                    }
                }

                switch (item)
                {
                    case DStdItem.PARTNO:
                    case DStdItem.PROCESS:
                    case DStdItem.NCUCOST:
                    case DStdItem.NUMOPP:
                        value = new NA();
                        break;
                    case DStdItem.SSIZE:
                    case DStdItem.DPUDATE:
                        value = new NotSet();
                        break;
                    case DStdItem.PROCMEMO:
                        value = string.Empty;
                        break;
                    case DStdItem.LGATE:
                    case DStdItem.UGATE:
                    case DStdItem.GYIELD:
                    case DStdItem.AYIELD:
                    case DStdItem.DPUVAL:
                        value = new None();
                        break;
                    default:
                        value = null;
                        break;
                }
            }
            catch (Exception)
            {
                value = null;
            }

            if (value != null && setValue)
            {
                options.StandardInfo[stdKey] = value;
            }
            return value;
        }

        /// <summary>
        /// Returns the column's value as text when Max and Min agree as strings, meaning every
        /// non-null value is the same. It returns NA for an empty table, a missing column, an
        /// all-null column or mixed values.
        /// </summary>
        private object singleValueFromData(string column)
        {
            if (data.Rows.Count > 0 && data.Columns.Contains(column))
            {
                object max = data.Compute("Max(" + column + ")", "");
                object min = data.Compute("Min(" + column + ")", "");
                if (notDBNull(max) && notDBNull(min) && max.ToString() == min.ToString())
                {
                    return max.ToString();
                }
            }
            return new NA();
        }
    }
}
