/*
 * Computes the trend, moving-average, EWMA, median, min/max, date-range and nominal/tolerance
 * statistics for one set of subgroup rows, and stores each result with setStat under a VStatItem
 * key. Unavailable results are stored as new NA() rather than left unset. The methods share the
 * DataTable `data`, whose rows are read in table order, and they read each other's results back
 * through StatValue, StatStr, isDbl and cDbl. So order matters: calcTrend stores Slope and
 * YIntercept before trendLine formats them, and calcCross only produces a value once Slope holds a
 * double. Rows whose Outlier column is nonzero are left out of the "good" and trend figures.
 */
using System;
using System.Data;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio {

    public partial class VStats : Statistics.IStats, Statistics.IRecordConsumer<SPCRecord> {

        /// <summary>
        /// Fills six moving-average chart items: the UCL, mean and LCL for the averages chart, and
        /// the UCL, RBar and LCL for the ranges chart. Standardized data gets fixed limits of ±3
        /// around 0. No rows or a span that is not an int gives NA everywhere. Short-run data gets
        /// limits that come only from the span's factors. Otherwise the limits come from the moving
        /// averages and moving ranges of XBar over a window of Retr_MovingAverageSpan subgroups.
        /// </summary>
        private void calcMovingAverage() {
            string subSizeCtrl = StatStr(VStatItem.Std_CODEM);
            bool isSigma = StatStr(VStatItem.Std_RCHART) == StatsStr.Sigma;
            // Either the class-level standardizedSubgroup flag or a Std_CODEM setting of
            // Standardized selects fixed ±3 limits centred on 0 for both charts.
            if (standardizedSubgroup || subSizeCtrl == StatsStr.Standardized) {
                //Just return +-3
                setStat(VStatItem.MovingAverageUCLx, 3.0);
                setStat(VStatItem.MovingAverageMean, 0.0);
                setStat(VStatItem.MovingAverageLCLx, -3.0);
                setStat(VStatItem.MovingAverageUCLr, 3.0);
                setStat(VStatItem.MovingAverageRBar, 0.0);
                setStat(VStatItem.MovingAverageLCLr, -3.0);
            } else if (data.Rows.Count == 0 || !isInt(VStatItem.Retr_MovingAverageSpan)) {
                setStat(VStatItem.MovingAverageUCLx, new NA());
                setStat(VStatItem.MovingAverageMean, new NA());
                setStat(VStatItem.MovingAverageLCLx, new NA());
                setStat(VStatItem.MovingAverageUCLr, new NA());
                setStat(VStatItem.MovingAverageRBar, new NA());
                setStat(VStatItem.MovingAverageLCLr, new NA());
            } else if (subSizeCtrl == StatsStr.ShortRun) {
                //Special Case
                setStat(VStatItem.MovingAverageMean, 0.0);
                setStat(VStatItem.MovingAverageRBar, 0.0);
                // In the short-run branch, the centre lines are 0 and the limits are the span's X
                // and R factors themselves, with no average or RBar scaling them.
                int cSize = cInt(VStatItem.Retr_MovingAverageSpan);

                setStat(VStatItem.MovingAverageUCLx, HSIMath.FactorX(cSize, true, isSigma));
                setStat(VStatItem.MovingAverageLCLx, -HSIMath.FactorX(cSize, true, isSigma));
                setStat(VStatItem.MovingAverageUCLr, HSIMath.FactorR(cSize, true, isSigma));           
                // FactorR called with false gives the lower range factor, so the range chart's LCL
                // need not be the mirror of its UCL.
                setStat(VStatItem.MovingAverageLCLr, HSIMath.FactorR(cSize, false, isSigma));
            } else {
                int mAvgSpan = cInt(VStatItem.Retr_MovingAverageSpan);
                // Both arrays have one slot per row of `data`, and a slot is null where the window
                // has not yet filled or that row's XBar is not a double.
                double?[] DATA = movingAverageData(mAvgSpan);
                double?[] RANGE = movingAverageRange(mAvgSpan);

                double sumA = 0, sumAS = 0, sumR = 0, sumRS = 0;
                int nA = 0, nR = 0;
                // Starting at span - 1 skips slots that can never hold a value, because the window
                // needs at least span rows to fill. For example, with span 3 and XBar values
                // 1,2,3,4,5, DATA holds 2,3,4 at slots 2..4 and RANGE holds 2,2,2 there, which
                // gives aveA = 3 and aveR = 2.
                for (int i = mAvgSpan - 1; i < DATA.Length; i++) {
                    if (DATA[i].HasValue) {
                        nA++;
                        double dVal = Convert.ToDouble(DATA[i]);
                        sumA += dVal;
                        sumAS += Math.Pow(dVal, 2);
                    }
                    if (RANGE[i].HasValue) {
                        nR++;
                        double dVal = Convert.ToDouble(RANGE[i]);
                        sumR += dVal;
                        sumRS += Math.Pow(dVal, 2);
                    }
                }

                // When no slot held an average or a range, every item is NA.
                if (nA == 0 && nR == 0) {
                    setStat(VStatItem.MovingAverageUCLx, new NA());
                    setStat(VStatItem.MovingAverageMean, new NA());
                    setStat(VStatItem.MovingAverageLCLx, new NA());
                    setStat(VStatItem.MovingAverageUCLr, new NA());
                    setStat(VStatItem.MovingAverageRBar, new NA());
                    setStat(VStatItem.MovingAverageLCLr, new NA());
                } else {
                    double aveA = sumA / Convert.ToDouble(nA);
                    double aveR = sumR / Convert.ToDouble(nR);
                    double UCLx = 0, LCLx = 0, UCLR = 0, LCLR = 0;
                    bool naUCLz = false, naLCLz = false;

                    setStat(VStatItem.MovingAverageMean, aveA);
                    setStat(VStatItem.MovingAverageRBar, aveR);

                    // When Retr_ControlMethod reads "1", each chart's limits are its own mean ±3
                    // standard deviations, computed from the sum, the sum of squares and the count
                    // gathered above.
                    if (StatValue(VStatItem.Retr_ControlMethod).ToString() == "1") {
                        //use std dev rather than R-Chart Bar Factors

                        object sdev = HSIMath.StdDevSSD(sumA, sumAS, nA);
                        // A non-double from StdDevSSD flags the averages chart so that its limits
                        // are stored as NA instead of the zero defaults.
                        if (sdev is double) {
                            double limFactor = 3 * Convert.ToDouble(sdev);
                            UCLx = aveA + limFactor;
                            LCLx = aveA - limFactor;
                        } else {
                            naUCLz = true;
                        }

                        sdev = HSIMath.StdDevSSD(sumR, sumRS, nR);
                        if (sdev is double) {
                            double limFactor = 3 * Convert.ToDouble(sdev);
                            UCLR = aveR + limFactor;
                            LCLR = aveR - limFactor;
                            // The lower range limit is clamped at 0 because a range cannot be
                            // negative.
                            if (LCLR < 0) {
                                LCLR = 0;
                            }
                        } else {
                            naLCLz = true;
                        }
                    } else {
                        // In the factor path, the averages limits are the mean ± aveR × FactorX
                        // for the span, and the range limits scale aveR by the upper and lower R
                        // factors. For example, with aveA 3, aveR 2 and a FactorX of 0.5, the
                        // limits are 4 and 2.
                        double limit = aveR * HSIMath.FactorX(mAvgSpan, true, isSigma);
                        UCLx = aveA + limit;
                        LCLx = aveA - limit;
                        UCLR = aveR * HSIMath.FactorR(mAvgSpan, true, isSigma);
                        LCLR = aveR * HSIMath.FactorR(mAvgSpan, false, isSigma);
                    }
                    // When zeroMinLCL() is true, a negative LCL of the averages chart is raised to
                    // 0.
                    if (zeroMinLCL() && LCLx < 0) {
                        LCLx = 0;
                    }

                    // Each chart is checked separately, so the range chart can still get limits
                    // when the averages chart's standard deviation was unavailable.
                    if (naUCLz) {
                        setStat(VStatItem.MovingAverageUCLx, new NA());
                        setStat(VStatItem.MovingAverageLCLx, new NA());
                    } else {
                        setStat(VStatItem.MovingAverageUCLx, UCLx);
                        setStat(VStatItem.MovingAverageLCLx, LCLx);
                    }
                    setStat(VStatItem.MovingAverageMean, aveA);
                    if (naLCLz) {
                        setStat(VStatItem.MovingAverageUCLr, new NA());
                        setStat(VStatItem.MovingAverageLCLr, new NA());
                    } else {
                        setStat(VStatItem.MovingAverageUCLr, UCLR);
                        setStat(VStatItem.MovingAverageLCLr, LCLR);
                    }
                    setStat(VStatItem.MovingAverageRBar, aveR);
                }
            }
        }

        ///Calculates the moving average range for a "specific" subgroup..
        private double?[] movingAverageRange(int span) {
            // Returns, for each row, the spread of the last `span` double XBar values, which is
            // the largest minus the smallest. A row with a non-double XBar gets null and adds
            // nothing to the window, so the window can reach across such rows. No rows gives an
            // empty array.
            double?[] range = new double?[data.Rows.Count];
            if (data.Rows.Count > 0) {
                string info = VDataColumn.XBar.ToString();
                var xdata = new System.Collections.Generic.List<double>();
                bool useMR = false;
                int i = 0;
                foreach (DataRow row in data.Rows) {
            
                    if (row[info] is double) {
                        xdata.Add(Convert.ToDouble(row[info]));
                    }
                    // The slot stays null until `span` double values have been collected.
                    if (xdata.Count < span || !(row[info] is double)) {
                        range[i] = null;
                    } else {
                        // Each row adds at most one value, so removing one oldest value keeps the
                        // window at exactly `span` values.
                        if (xdata.Count > span) {
                            xdata.RemoveAt(0);
                        }
                        double maximum = 0, sumSq = 0;
                        // Seeding with the first window value makes `maximum` track the largest
                        // value and `sumSq` the smallest value in the loop below. For example, a
                        // window of 4,1,6 gives 6 - 1 = 5.
                        if (!useMR && xdata.Count > 0) {
                            maximum = xdata[0];
                            sumSq = xdata[0];
                        }
                        foreach (double val in xdata) {
                            if (useMR) {
                                sumSq += val;
                                maximum += Math.Pow(val, 2);
                            } else {
                                if (val > maximum) {
                                    maximum = val;
                                }
                                if (val < sumSq) {
                                    sumSq = val;
                                }
                            }
                        }
                        if (useMR) {
                            object sd = HSIMath.StdDevSSD(sumSq, maximum, span);
                            if (sd is double) {
                                range[i] = Convert.ToDouble(sd);
                            } else {
                                range[i] = null;
                            }
                        } else {
                            range[i] = maximum - sumSq;
                        }
                    }
                    i++;
                }
            }
            return range;
        }

        /// <summary>
        /// Calculate the moving average of the x-bar data
        /// </summary>
        private double?[] movingAverageData(int span) {

            // Returns, for each row, the mean of the last `span` double XBar values. The slot is
            // null until the window fills, and it is also null on rows whose XBar is not a double.
            // Such rows are skipped, not counted as zero.
            double?[] avg = new double?[data.Rows.Count];
            if (data.Rows.Count > 0) {
                string info = VDataColumn.XBar.ToString();
                var xdata = new System.Collections.Generic.List<double>();

                int i = 0;
                foreach (DataRow row in data.Rows) {
                    if (row[info] is double) {
                        xdata.Add(Convert.ToDouble(row[info]));
                    }
                    if (xdata.Count < span || !(row[info] is double)) {
                        avg[i] = null;
                    } else {
                        // Each row adds at most one value, so one removal keeps the window at
                        // exactly `span` values and makes the division by span below a true mean.
                        if (xdata.Count > span) {
                            xdata.RemoveAt(0);
                        }
                        double sum = 0;
                        foreach (double val in xdata) {
                            sum += val;
                        }
                        // For example, with span 3 and XBar values 1, 2, 3, the third row gets 6 /
                        // 3 = 2.
                        avg[i] = sum / Convert.ToDouble(span);
                    }
                    i++;
                }
            }
            return avg;
        }

        /// <summary>
        /// Sets the EWMA limits to Mean ± Z. This needs Mean, RBar and Retr_EWMAWeight to be
        /// doubles and SubSize to be a positive int; otherwise both limits are NA.
        /// </summary>
        private void calcEWMA() {
            if (isDbl(VStatItem.Mean) && isDbl(VStatItem.RBar) &&
                isDbl(VStatItem.Retr_EWMAWeight) && isInt(VStatItem.SubSize) &&
                cInt(VStatItem.SubSize) > 0) {

                int SS = cInt(VStatItem.SubSize);
                double MEAN = cDbl(VStatItem.Mean);
                double RBAR = cDbl(VStatItem.RBar);
                double EWMA_WEIGHT = cDbl(VStatItem.Retr_EWMAWeight);

                double fx = HSIMath.FactorX(SS, true, StatStr(VStatItem.Std_RCHART) == StatsStr.Sigma);
                // Z is the X factor for the subgroup size times RBar times the square root of
                // weight / (2 - weight). For example, a weight of 0.2 gives sqrt(0.2 / 1.8) = 1/3,
                // so fx × RBar = 3 makes Z = 1, and a mean of 10 gives limits of 11 and 9.
                double Z = fx * RBAR * Math.Sqrt(EWMA_WEIGHT / (2.0 - EWMA_WEIGHT));

                double UCL = MEAN + Z;
                double LCL = MEAN - Z;
                if (zeroMinLCL() && LCL < 0) {
                    LCL = 0;
                }
                setStat(VStatItem.EWMAUCLx, UCL);
                setStat(VStatItem.EWMALCLx, LCL);
            } else {
                setStat(VStatItem.EWMAUCLx, new NA());
                setStat(VStatItem.EWMALCLx, new NA());
            }
        }

        /// <summary>
        /// Sets CrossesAt, the subgroup position where the trend band reaches a limit, and
        /// CrossesIn, the number of subgroups remaining until then. The method picks one limit on
        /// the slope's side through checkTrendCross. It falls through to NA when the preconditions
        /// fail, when no limit is selected or available, or when the block below throws.
        /// </summary>
        private void calcCross() {
            if (isInt(VStatItem.Retr_TrendChartLimits) && isDbl(VStatItem.Slope) && data.Rows.Count > 0) {
                double SLOPE = cDbl(VStatItem.Slope);
                // With a zero slope the trend never reaches a limit, so both items get the
                // SlopeZero text and the method returns early.
                if (SLOPE == 0) {
                    setStat(VStatItem.CrossesAt, StatsStr.SlopeZero);
                    setStat(VStatItem.CrossesIn, StatsStr.SlopeZero);
                    return;
                }
                int digits = cInt(VStatItem.Retr_TrendChartLimits);
                // The test passes when any of the bits 4 (gates), 16 (specs) or 64 (individual
                // limits) is set in Retr_TrendChartLimits. For example, 20 passes through its 16
                // bit, while 3 passes through none and ends as NA.
                if (!((digits & 4) != 4 && (digits & 16) != 16) || ((digits & 64) == 64)) {
                    // checkTrendCross returns a single flag, so only one of the if-blocks below
                    // sets crossValue and LIMIT. A rising slope uses the upper limits (U) and a
                    // falling slope uses the lower ones (L).
                    int indLevel = checkTrendCross(digits, SLOPE);
                    if (indLevel > 0) {
                        // PROCESS NOT IN COMPLIANCE - Trend Chart Crosses One or More Spec/Gate Lines.
                        string high;
                        object crossValue = null;
                        string LIMIT = string.Empty;
                        if (SLOPE > 0) {
                            high = "U";
                            if ((indLevel & 16) == 16) {
                                crossValue = StatValue(VStatItem.Std_INDUS);
                                LIMIT = cfg.GetStr(CfgItem.speclabel);
                            }
                            if ((indLevel & 4) == 4) {
                                crossValue = StatValue(VStatItem.Std_SUBUG);
                                LIMIT = cfg.GetStr(CfgItem.gatelabel);
                            }
                            if ((indLevel & 64) == 64) {
                                crossValue = StatValue(VStatItem.Std_INDUG);
                                LIMIT = cfg.GetStr(CfgItem.indlimlabel);
                            }
                        } else {
                            high = "L";
                            if ((indLevel & 16) == 16) {
                                crossValue = StatValue(VStatItem.Std_INDLS);
                                LIMIT = cfg.GetStr(CfgItem.speclabel);
                            }
                            if ((indLevel & 4) == 4) {
                                crossValue = StatValue(VStatItem.Std_SUBLG);
                                LIMIT = cfg.GetStr(CfgItem.gatelabel);
                            }
                            if ((indLevel & 64) == 64) {
                                crossValue = StatValue(VStatItem.Std_INDLG);
                                LIMIT = cfg.GetStr(CfgItem.indlimlabel);
                            }
                        }
                        // Any exception in this block is swallowed, and control then reaches the
                        // NA assignments at the end of the method.
                        try {
                            
                            if (crossValue != null) {
                                double YINT = cDbl(VStatItem.YIntercept);
                                double TREND3SD = Convert.ToDouble(trendSD(SLOPE, YINT));
                                // A is the subgroup position where the 3-sigma trend band on the
                                // slope's side (upper when rising, lower when falling) reaches the
                                // limit. For example, limit 10, intercept 5, band 1
                                // and slope 0.5 give A = (10 - 6) / 0.5 = 8.
                                double A = (Convert.ToDouble(crossValue) - (cDbl(VStatItem.YIntercept) + (SLOPE > 0 ? TREND3SD : -TREND3SD))) / SLOPE;
                                if (A > 0) {
                                    setStat(VStatItem.CrossesAt, HSIStrings.GetResourceString(StatsStr.CrossesAt, high, LIMIT, Math.Floor(A).ToString("0")));

                                    // B is the number of subgroups between the last recorded
                                    // subgroup and the crossing. For example, A = 8.7 with 5 total
                                    // subgroups gives floor 8, so B = 3 and the message reads
                                    // "crosses in 3". With 10 subgroups, B = -2 and the message
                                    // says the limit is already crossed.
                                    double B = Math.Floor(A) - cDbl(VStatItem.TotalSubgroups);
                                    if (B > 0) {
                                        setStat(VStatItem.CrossesIn, HSIStrings.GetResourceString(StatsStr.CrossesIn, high, LIMIT, Math.Floor(B).ToString("0")));
                                    } else {
                                        setStat(VStatItem.CrossesIn, HSIStrings.GetResourceString(StatsStr.AlreadyCrossed, high, LIMIT));
                                    }
                                    return;
                                } else {
                                    // A position of zero or less means the band is already past
                                    // the limit at the start.
                                    setStat(VStatItem.CrossesAt, HSIStrings.GetResourceString(StatsStr.AlreadyCrossed, high, LIMIT));
                                    setStat(VStatItem.CrossesIn, HSIStrings.GetResourceString(StatsStr.AlreadyCrossed, high, LIMIT));
                                    return;
                                }
                            }
                        } catch (Exception) { }
                    }
                }
            }
            setStat(VStatItem.CrossesAt, new NA());
            setStat(VStatItem.CrossesIn, new NA());
        }

        /// <summary>
        /// Returns the half-width of the trend band. In the R-bar path it is RBar × FactorX for
        /// SubSize; otherwise it is three standard deviations of the residuals about the line slope
        /// × i + yInt. Whatever non-double StdDevSSD returns is passed back unchanged.
        /// </summary>
        private object trendSD(double slope, double yInt) {
            object trendSD;
            int n = 0;
            string xBar = VDataColumn.XBar.ToString();
            string outlier = VDataColumn.Outlier.ToString();

            // The R-bar path is used only when Retr_ControlMethod reads "0", SubSize is an int and
            // RBar is a double.
            if (StatValue(VStatItem.Retr_ControlMethod).ToString() == "0" && isInt(VStatItem.SubSize) && isDbl(VStatItem.RBar)) {
                trendSD = cDbl(VStatItem.RBar) * HSIMath.FactorX(cInt(VStatItem.SubSize), true, StatStr(VStatItem.Std_RCHART) == StatsStr.Sigma);
            } else {
                double sumD = 0.0, sumDS = 0.0;
                int i = 1;
                foreach (DataRow row in data.Rows) {
                    // i is the 1-based row position and counts every row, so skipped outliers
                    // leave gaps in x. This matches the x values that calcTrend fits.
                    if (Convert.ToInt32(row[outlier]) == 0 && row[xBar] is double) {
                        double D = (Convert.ToDouble(row[xBar]) - ((slope * Convert.ToDouble(i)) + yInt));
                        sumD += D;
                        sumDS += Math.Pow(D, 2);
                        n++;
                    }
                    i++;
                }
                trendSD = HSIMath.StdDevSSD(sumD, sumDS, n);
                if (trendSD is double) {
                    trendSD = Convert.ToDouble(trendSD) * 3;
                }
            }
            return trendSD;
        }

        /// <summary>
        /// Picks which limit the trend reaches first on its slope's side and returns its flag: 16
        /// for specs, 4 for gates, 64 for individual limits, or 0 when none is both requested in
        /// trendLim and held as a double. A falling slope uses the highest lower limit; a rising
        /// slope or a zero slope uses the lowest upper limit.
        /// </summary>
        private int checkTrendCross(int trendLim, double slope) {
            bool canCheckSG = false, canCheckIS = false, canCheckIG = false;
            bool needsCheckSG = false, needsCheckIS = false, needsCheckIG = false;
            //Determine if the limits exist
            if (slope < 0) {
                if ((trendLim & 4) == 4) {
                    canCheckSG = isDbl(VStatItem.Std_SUBLG);
                }
                if ((trendLim & 16) == 16) {
                    canCheckIS = isDbl(VStatItem.Std_INDLS);
                }
                if ((trendLim & 64) == 64) {
                    canCheckIG = isDbl(VStatItem.Std_INDLG);
                }
            } else {
                if ((trendLim & 4) == 4) {
                    canCheckSG = isDbl(VStatItem.Std_SUBUG);
                }
                if ((trendLim & 16) == 16) {
                    canCheckIS = isDbl(VStatItem.Std_INDUS);
                }
                if ((trendLim & 64) == 64) {
                    canCheckIG = isDbl(VStatItem.Std_INDUG);
                }
            }
            // With all three limits available, the pairwise comparisons keep the nearest one, and
            // a gate wins a tie. For example, with a rising slope and SUBUG 12, INDUS 15 and INDUG
            // 14, the gate is lowest, so the method returns 4.
            if (canCheckSG && canCheckIS && canCheckIG) {
                if (slope < 0) {
                    if (cDbl(VStatItem.Std_SUBLG) >= cDbl(VStatItem.Std_INDLS)) {
                        if (cDbl(VStatItem.Std_SUBLG) >= cDbl(VStatItem.Std_INDLG)) {
                            needsCheckSG = true;
                        } else {
                            needsCheckIG = true;
                        }
                    } else {
                        if (cDbl(VStatItem.Std_INDLS) >= cDbl(VStatItem.Std_INDLG)) {
                            needsCheckIS = true;
                        } else {
                            needsCheckIG = true;
                        }
                    }
                } else {
                    if (cDbl(VStatItem.Std_SUBUG) <= cDbl(VStatItem.Std_INDUS)) {
                        if (cDbl(VStatItem.Std_SUBUG) <= cDbl(VStatItem.Std_INDUG)) {
                            needsCheckSG = true;
                        } else {
                            needsCheckIG = true;
                        }
                    } else {
                        if (cDbl(VStatItem.Std_INDUS) <= cDbl(VStatItem.Std_INDUG)) {
                            needsCheckIS = true;
                        } else {
                            needsCheckIG = true;
                        }
                    }
                }
            } else if (canCheckSG && canCheckIS) {
                if (slope < 0) {
                    if (cDbl(VStatItem.Std_SUBLG) >= cDbl(VStatItem.Std_INDLS)) {
                        needsCheckSG = true;
                    } else {
                        needsCheckIS = true;
                    }
                } else {
                    if (cDbl(VStatItem.Std_SUBUG) <= cDbl(VStatItem.Std_INDUS)) {
                        needsCheckSG = true;
                    } else {
                        needsCheckIS = true;
                    }
                }
            } else if (canCheckSG && canCheckIG) {
                if (slope < 0) {
                    if (cDbl(VStatItem.Std_SUBLG) >= cDbl(VStatItem.Std_INDLG)) {
                        needsCheckSG = true;
                    } else {
                        needsCheckIG = true;
                    }
                } else {
                    if (cDbl(VStatItem.Std_SUBUG) <= cDbl(VStatItem.Std_INDUG)) {
                        needsCheckSG = true;
                    } else {
                        needsCheckIG = true;
                    }
                }
            } else if (canCheckIS && canCheckIG) {
                if (slope < 0) {
                    if (cDbl(VStatItem.Std_INDLS) >= cDbl(VStatItem.Std_INDLG)) {
                        needsCheckIS = true;
                    } else {
                        needsCheckIG = true;
                    }
                } else {
                    if (cDbl(VStatItem.Std_INDUS) <= cDbl(VStatItem.Std_INDUG)) {
                        needsCheckIS = true;
                    } else {
                        needsCheckIG = true;
                    }
                }
            } else {
                // This branch is reached when at most one limit is available, so at most one flag
                // is set here and the return order below does not decide between limits.
                if (canCheckSG) {
                    needsCheckSG = true;
                }
                if (canCheckIS) {
                    needsCheckIS = true;
                }
                if (canCheckIG) {
                    needsCheckIG = true;
                }
            }
            if (needsCheckIS) {
                return 16; //Specs
            } else if (needsCheckSG) {
                return 4; //Gates
            } else if (needsCheckIG) {
                return 64; //Inds
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Fits a least-squares line of XBar against the 1-based row position, using only
        /// non-outlier rows with a double XBar. It stores the correlation, slope, intercept and the
        /// trend line text, and then shifts the intercept by the trendSD band to get the upper and
        /// lower trend limits. With no usable rows, all eight items are NA.
        /// </summary>
        private void calcTrend() {
            double sumX = 0, sumXS = 0, sumBar = 0, sumBarS = 0, sumProd = 0;
            int n = 0;
            int i = 1;
            string xBar = VDataColumn.XBar.ToString();
            string outlier = VDataColumn.Outlier.ToString();
            foreach (DataRow row in data.Rows) {
                if (Convert.ToInt32(row[outlier]) == 0 && row[xBar] is double) {
                    n++;
                    double xBarVal = Convert.ToDouble(row[xBar]);
                    // Like trendSD, the position counter advances on skipped rows too, so x is the
                    // row's place in the table and not a count of good rows.
                    double subgroup = Convert.ToDouble(i);
                    sumX += subgroup;
                    sumBar += xBarVal;
                    sumXS += Math.Pow(subgroup, 2);
                    sumBarS += Math.Pow(xBarVal, 2);
                    sumProd += (xBarVal * subgroup);
                }
                i++;
            }
            if (n == 0) {
                setStat(VStatItem.CorrelationCoefficient, new NA());
                setStat(VStatItem.Slope, new NA());
                setStat(VStatItem.YIntercept, new NA());
                setStat(VStatItem.TrendLine, new NA());
                setStat(VStatItem.YInterceptLCLx, new NA());
                setStat(VStatItem.YInterceptUCLx, new NA());
                setStat(VStatItem.TrendLCLx, new NA());
                setStat(VStatItem.TrendUCLx, new NA());
            } else {
                double NN = Convert.ToDouble(n);
                double numerator = (NN * sumProd) - (sumX * sumBar);
                double sumXS_denom = (NN * sumXS) - Math.Pow(sumX, 2);
                double sumBarS_denom = (NN * sumBarS) - Math.Pow(sumBar, 2);
                double R = 0, SLOPE = 0, YINT = 0;
                // R is (nΣxy - ΣxΣy) / sqrt((nΣx² - (Σx)²)(nΣy² - (Σy)²)) and stays 0 when a
                // denominator term is not positive or the XBar sums are zero. For example, the
                // points (1,2), (2,4), (3,6) give 12 / sqrt(6 × 24) = 1.
                if (sumBar != 0 && sumBarS != 0 && sumXS_denom > 0 && sumBarS_denom > 0) {
                    R = numerator / Math.Sqrt((sumXS_denom * sumBarS_denom));
                }
                // The slope stays 0 when all x are equal, as with a single row. Using the same
                // three points, the slope is 12 / 6 = 2 and the intercept is (12 - 2 × 6) / 3 = 0.
                if (sumXS_denom > 0) {
                    SLOPE = numerator / sumXS_denom;
                }
                if (n > 0) {
                    YINT = ((sumBar - (SLOPE * sumX)) / (NN));
                }
                // The band is computed from the fitted line, so trendSD sees the final slope and
                // intercept.
                object BARSD = trendSD(SLOPE, YINT);

                setStat(VStatItem.CorrelationCoefficient, R);
                setStat(VStatItem.Slope, SLOPE);
                setStat(VStatItem.YIntercept, YINT);
                // Slope is stored above before this call because trendLine formats the stored
                // Slope statistic, not its slope argument.
                setStat(VStatItem.TrendLine, trendLine(SLOPE, YINT));
                if (BARSD is double) {
                    double D = Convert.ToDouble(BARSD);
                    setStat(VStatItem.YInterceptUCLx, YINT + D);
                    setStat(VStatItem.YInterceptLCLx, YINT - D);
                    setStat(VStatItem.TrendUCLx, trendLine(SLOPE, YINT + D));
                    setStat(VStatItem.TrendLCLx, trendLine(SLOPE, YINT - D));
                } else {
                    setStat(VStatItem.YInterceptUCLx, new NA());
                    setStat(VStatItem.YInterceptLCLx, new NA());
                    setStat(VStatItem.TrendUCLx, new NA());
                    setStat(VStatItem.TrendLCLx, new NA());
                }
            }
        }

        /// <summary>
        /// Builds text of the form "y = &lt;slope&gt;x ± &lt;|yInt|&gt;", with special texts when
        /// the slope, the intercept or both show as zero. A value that formats as 0 is treated as
        /// zero even if the double is not. The sign is written separately because the intercept is
        /// formatted as an absolute value.
        /// </summary>
        private string trendLine(double slope, double yInt) {

            // The slope text always comes from the stored Slope statistic, so the shifted band
            // lines from calcTrend share the trend's slope text and differ only in their
            // intercept.
            string sSlope = StatStr(VStatItem.Slope);
            if (Convert.ToDouble(sSlope) == 0 && slope != 0) {
                slope = 0;
            }
            string sYInt = FormatDbl(Math.Abs(yInt), "", false, true);
            if (Convert.ToDouble(sYInt) == 0 && yInt != 0) {
                yInt = 0;
            }
            // For example, a stored slope of 2 and yInt -1.5 give "y = 2x - 1.5", if FormatDbl
            // renders 1.5 that way.
            if (slope == 0 && yInt == 0) {
                return "y = 0  " + StatsStr.SlopeYIntZero;
            } else if (slope == 0) {
                string s = "y = ";
                if (yInt < 0)
                    s += "- ";
                s += sYInt + "  " + StatsStr.SlopeZero;
                return s;
            } else if (yInt == 0) {
                return "y = " + sSlope + "x  " + StatsStr.YIntZero;
            } else {
                string s = "y = " + sSlope + "x ";
                if (yInt < 0) {
                    s += "- ";
                } else {
                    s += "+ ";
                }
                s += sYInt;
                return s;
            }
        }

        /// <summary>
        /// Stores the median of non-outlier, non-null values: XBar for MedianGoodSubgroup, or
        /// otherwise the active range column from rangeColumn(). No matching rows gives NA.
        /// </summary>
        private void calcMedianGoodForColumn(VStatItem statItem) {
            string columnName;
            string outlier = VDataColumn.Outlier.ToString();
            if (statItem == VStatItem.MedianGoodSubgroup) {
                columnName = VDataColumn.XBar.ToString();
            } else {
                columnName = rangeColumn();
            }

            // DataTable.Select filters the rows and sorts them ascending by the column, so the
            // middle entries of the array are the median.
            DataRow[] rows = data.Select(outlier + " = 0 And not " + columnName + " is null", columnName);
            object val;
            if (rows.Length == 0) {
                val = new NA();
            } else {
                // An even count averages the two middle rows, so values 1, 3, 5, 9 give N = 2 and
                // (5 + 3) / 2 = 4. An odd count takes rows[N], so three rows give rows[1].
                int N = rows.Length / 2;
                if (rows.Length % 2 == 0) {
                    val = (Convert.ToDouble(rows[N][columnName]) + Convert.ToDouble(rows[N - 1][columnName])) / 2.0;
                } else {
                    val = Convert.ToDouble(rows[N][columnName]);
                }
            }
            setStat(statItem, val);
        }

        /// <summary>
        /// Derives the queried date range by taking the start and end dates out of the SQL text
        /// that HSIPeriod builds for Retr_Period. It stores each bound as a long, a short date
        /// string and a time value. A non-string period or an empty SQL string makes all six items
        /// NA.
        /// </summary>
        private void calcQueryDates() {
            object period = StatValue(VStatItem.Retr_Period);
            if (period is string) {

                var HSIPeriodQueried = new HSIPeriod(cfg, (string)period);
                string sql = HSIPeriodQueried.PeriodSQL("");
                if (sql.Length > 0) {
                    // The end date is everything from three characters past the first "<=". For
                    // SQL of the form X >= 'B' AND DATETIME <= 'E', this gives 'E'.
                    string dEnd = sql.Substring(sql.IndexOf("<=") + 3);
                    // The start date begins three characters past ">=". The extra 1 in the 4 drops
                    // the space before "AND DATETIME <=", so the same example gives 'B'.
                    string dBgn = sql.Substring(sql.IndexOf(">=") + 3, sql.IndexOf("AND DATETIME <=") - sql.IndexOf(">=") - 4);

                    // Enclosing single quotes are stripped from both bounds before they are
                    // parsed.
                    if (dEnd.StartsWith("'"))
                        dEnd = dEnd.Substring(1);
                    if (dEnd.EndsWith("'"))
                        dEnd = dEnd.Substring(0, dEnd.Length - 1);
                    if (dBgn.StartsWith("'"))
                        dBgn = dBgn.Substring(1);
                    if (dBgn.EndsWith("'"))
                        dBgn = dBgn.Substring(0, dBgn.Length - 1);

                    // For periods that start with this prefix and data that has a DATETIME column,
                    // the bounds parsed above are replaced by ones that HSIDate computes from the
                    // first row's DATETIME.
                    if (((string)period).StartsWith("4174|") &&
                       data.Rows.Count > 0 && data.Columns.Contains(VDataColumn.DATETIME.ToString())) {
                        string presentDate = Convert.ToString(data.Rows[0][VDataColumn.DATETIME.ToString()]);
                        HSIDate.CalcPreviousDayFromData(cfg, out dBgn, out dEnd, presentDate);
                    }

                    // Retr_ShowTime is passed to TimeToI for both the high and the low time.
                    DateTime cellDateTime = HSIStrings.StrToDate(dEnd);
                    setStat(VStatItem.HighDateTimeQueried, HSIStrings.DatabaseDateStrToLong(dEnd));
                    setStat(VStatItem.HighDateQueried, cellDateTime.ToString("d"));
                    setStat(VStatItem.HighTimeQueried, HSIStrings.TimeToI(cellDateTime, cInt(VStatItem.Retr_ShowTime)));
                    cellDateTime = HSIStrings.StrToDate(dBgn);
                    setStat(VStatItem.LowDateTimeQueried, HSIStrings.DatabaseDateStrToLong(dBgn));
                    setStat(VStatItem.LowDateQueried, cellDateTime.ToString("d"));
                    setStat(VStatItem.LowTimeQueried, HSIStrings.TimeToI(cellDateTime, cInt(VStatItem.Retr_ShowTime)));

                    return;
                }
            }
            setStat(VStatItem.HighDateTimeQueried, new NA());
            setStat(VStatItem.HighDateQueried, new NA());
            setStat(VStatItem.HighTimeQueried, new NA());
            setStat(VStatItem.LowDateTimeQueried, new NA());
            setStat(VStatItem.LowDateQueried, new NA());
            setStat(VStatItem.LowTimeQueried, new NA());
        }

        /// <summary>
        /// Computes the width (upper - lower) and the midpoint of the spec, gate, individual-limit
        /// and range-gate pairs, plus how far Mean sits from the nominal spec. A pair with a side
        /// that is not a double gets NA for both its items. For specs and range gates, a double
        /// target overrides the midpoint and is used even when the limits are missing.
        /// </summary>
        private void calcNominalTolerance() {
            object val1, val2;
            object val3 = StatValue(VStatItem.Std_TARGETX);
            val1 = StatValue(VStatItem.Std_INDUS);
            val2 = StatValue(VStatItem.Std_INDLS);
            // For example, INDUS 10 and INDLS 4 with no target give ToleranceSpec 6 and
            // NominalSpec 7.
            if (val1 is double && val2 is double) {
                setStat(VStatItem.ToleranceSpec, Convert.ToDouble(val1) - Convert.ToDouble(val2));
                if (val3 is double) {
                    setStat(VStatItem.NominalSpec, val3);
                } else {
                    setStat(VStatItem.NominalSpec, (Convert.ToDouble(val1) + Convert.ToDouble(val2)) / 2.0);
                }
            } else {
                setStat(VStatItem.ToleranceSpec, new NA());
                if (val3 is double) {
                    setStat(VStatItem.NominalSpec, val3);
                } else {
                    setStat(VStatItem.NominalSpec, new NA());
                }
            }
            // NominalSpec is read back from the stored stats, so it must be set above first. In
            // the example, a Mean of 8 gives MeanMinusNominal 1.
            if (isDbl(VStatItem.Mean) && isDbl(VStatItem.NominalSpec)) {
                setStat(VStatItem.MeanMinusNominal, cDbl(VStatItem.Mean) - cDbl(VStatItem.NominalSpec));
            } else {
                setStat(VStatItem.MeanMinusNominal, new NA());
            }
            val1 = StatValue(VStatItem.Std_SUBUG);
            val2 = StatValue(VStatItem.Std_SUBLG);
            if (val1 is double && val2 is double) {
                setStat(VStatItem.ToleranceGate, Convert.ToDouble(val1) - Convert.ToDouble(val2));
                setStat(VStatItem.NominalGate, (Convert.ToDouble(val1) + Convert.ToDouble(val2)) / 2.0);
            } else {
                setStat(VStatItem.ToleranceGate, new NA());
                setStat(VStatItem.NominalGate, new NA());
            }
            val1 = StatValue(VStatItem.Std_INDUG);
            val2 = StatValue(VStatItem.Std_INDLG);
            if (val1 is double && val2 is double) {
                setStat(VStatItem.ToleranceIndLim, Convert.ToDouble(val1) - Convert.ToDouble(val2));
                setStat(VStatItem.NominalIndLim, (Convert.ToDouble(val1) + Convert.ToDouble(val2)) / 2.0);
            } else {
                setStat(VStatItem.ToleranceIndLim, new NA());
                setStat(VStatItem.NominalIndLim, new NA());
            }
            val3 = StatValue(VStatItem.Std_TARGETR);
            val1 = StatValue(VStatItem.Std_RNGUG);
            val2 = StatValue(VStatItem.Std_RNGLG);
            if (val1 is double && val2 is double) {
                setStat(VStatItem.ToleranceRangeGate, Convert.ToDouble(val1) - Convert.ToDouble(val2));
                if (val3 is double) {
                    setStat(VStatItem.NominalRangeGate, val3);
                } else {
                    setStat(VStatItem.NominalRangeGate, (Convert.ToDouble(val1) + Convert.ToDouble(val2)) / 2.0);
                }
            } else {
                setStat(VStatItem.ToleranceRangeGate, new NA());
                if (val3 is double) {
                    setStat(VStatItem.NominalRangeGate, val3);
                } else {
                    setStat(VStatItem.NominalRangeGate, new NA());
                }
            }
            // The offset is the mean's distance from nominal as a percentage of the spec width,
            // and it is only computed for a positive width. In the example, 100 × (8 - 7) / 6 ≈
            // 16.7.
            if (isDbl(VStatItem.ToleranceSpec) && cDbl(VStatItem.ToleranceSpec) > 0 && isDbl(VStatItem.Mean)) {
                setStat(VStatItem.OffsetPercentage, 100 * (cDbl(VStatItem.Mean) - cDbl(VStatItem.NominalSpec)) / cDbl(VStatItem.ToleranceSpec));
            } else {
                setStat(VStatItem.OffsetPercentage, new NA());
            }
        }

        /// <summary>
        /// Finds the smallest and largest single readings across the DATA columns of every row, and
        /// again over non-outlier rows only. The sentinels MaxValue and MinValue mean that nothing
        /// was found, and such a result is stored as NA.
        /// </summary>
        private void calcMinMaxValues() {
            object val;
            double minVal = Double.MaxValue, maxVal = Double.MinValue, minGoodVal = Double.MaxValue, maxGoodVal = Double.MinValue;
            if (data.Rows.Count > 0) {
                int n = 0;
                // n is the largest ActualSubSize and sets how many DATA columns are scanned. A
                // result that is not an int leaves n at 0, so all four items end as NA.
                val = data.Compute("Max(" + VDataColumn.ActualSubSize.ToString() + ")", "");
                if (val is int) {
                    n = Convert.ToInt32(val);
                }
                // Dropping the last character of the DATA1 column name gives a prefix that the
                // loop extends with 1..n to name each reading column.
                string dataCol = VDataColumn.DATA1.ToString();
                dataCol = dataCol.Substring(0, dataCol.Length - 1);
                string outlierCol = VDataColumn.Outlier.ToString();
                for (int i = 1; i <= n; i++) {
                    val = data.Compute("Min(" + dataCol + i.ToString() + ")", "");
                    if (val is double) {
                        if (Convert.ToDouble(val) < minVal) {
                            minVal = Convert.ToDouble(val);
                        }
                    }
                    val = data.Compute("Max(" + dataCol + i.ToString() + ")", "");
                    if (val is double) {
                        if (Convert.ToDouble(val) > maxVal) {
                            maxVal = Convert.ToDouble(val);
                        }
                    }
                    // The filter restricts the aggregate to non-outlier rows. A column with no
                    // matching values returns a non-double, which is skipped.
                    val = data.Compute("Min(" + dataCol + i.ToString() + ")", outlierCol + " = 0");
                    if (val is double) {
                        if (Convert.ToDouble(val) < minGoodVal) {
                            minGoodVal = Convert.ToDouble(val);
                        }
                    }
                    val = data.Compute("Max(" + dataCol + i.ToString() + ")", outlierCol + " = 0");
                    if (val is double) {
                        if (Convert.ToDouble(val) > maxGoodVal) {
                            maxGoodVal = Convert.ToDouble(val);
                        }
                    }
                }
            }
            if (minVal == Double.MaxValue) {
                setStat(VStatItem.MinimumValue, new NA());
            } else {
                setStat(VStatItem.MinimumValue, minVal);
            }
            if (maxVal == Double.MinValue) {
                setStat(VStatItem.MaximumValue, new NA());
            } else {
                setStat(VStatItem.MaximumValue, maxVal);
            }
            if (minGoodVal == Double.MaxValue) {
                setStat(VStatItem.MinimumGoodValue, new NA());
            } else {
                setStat(VStatItem.MinimumGoodValue, minGoodVal);
            }
            if (maxGoodVal == Double.MinValue) {
                setStat(VStatItem.MaximumGoodValue, new NA());
            } else {
                setStat(VStatItem.MaximumGoodValue, maxGoodVal);
            }
        }

        private void calcMinMaxAllSubgroups() {
            string xBar = VDataColumn.XBar.ToString();
            setMinMax(xBar, "", VStatItem.MinimumSubgroup, VStatItem.MaximumSubgroup);
        }

        private void calcMinMaxGoodSubgroups() {
            string xBar = VDataColumn.XBar.ToString();
            string outlier = VDataColumn.Outlier.ToString() + " = 0";
            setMinMax(xBar, outlier, VStatItem.MinimumGoodSubgroup, VStatItem.MaximumGoodSubgroup);
        }

        private void calcMinMaxGoodRange() {
            string outlier = VDataColumn.Outlier.ToString() + " = 0";
            setMinMax(rangeColumn(), outlier, VStatItem.MinimumGoodRange, VStatItem.MaximumGoodRange);
        }

        private void calcMinMaxRange() {
            setMinMax(rangeColumn(), "", VStatItem.MinimumRange, VStatItem.MaximumRange);
        }

        /// <summary>
        /// Stores the Min and Max aggregates of `col` over the rows matching `filter`, where an
        /// empty filter means all rows. A result that is not a double, as when no row has a value,
        /// is stored as NA.
        /// </summary>
        private void setMinMax(string col, string filter, VStatItem min, VStatItem max) {
            object val = data.Compute("Min(" + col + ")", filter);
            if (!(val is double)) {
                val = new NA();
            }
            setStat(min, val);
            val = data.Compute("Max(" + col + ")", filter);
            if (!(val is double)) {
                val = new NA();
            }
            setStat(max, val);
        }

        /// <summary>
        /// Chooses the range column for the chart type: MRange for a moving-range chart or a
        /// subgroup size of "1", Sigma for a sigma chart, and Range otherwise.
        /// </summary>
        private string rangeColumn() {
            string type = StatStr(VStatItem.Std_RCHART);
            if (type == StatsStr.MovingRange || StatStr(VStatItem.SubSize) == "1") {
                return VDataColumn.MRange.ToString();
            } else if (type == StatsStr.Sigma) {
                return VDataColumn.Sigma.ToString();
            } else {
                return VDataColumn.Range.ToString();
            }
        }
    }
}
