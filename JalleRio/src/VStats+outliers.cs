/*
 * Flags out-of-control rows in the data table by adding bit values to each row's Outlier cell, and
 * computes the control limits and standard deviation statistics that those checks read. Points are
 * flagged beyond the X limits (1, 2) and beyond the range limits (4, 8). Runs use bit values 4096
 * to 524288, and the zone rules use 1048576 to 8388608. A negative Outlier value marks a row that
 * every check skips. foundOuts drives the checks in order: X limits, then range limits, then
 * evalRuns and evalZones. With findAnyOutAndReturn set, it writes nothing and returns at the first
 * hit. When groupLimits holds more than one entry, each row whose NewGroup is true switches the
 * checks to the next group's limits, and the last entry is reused once the list runs out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using JalleRio.Statistics;
using HSI = JalleRio.Statistics;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio {
    public partial class VStats : IStats, IRecordConsumer<SPCRecord> {

        #region Outliers and Runs and Zones

        /// <summary>
        /// Returns whether any row is out. In marking mode this means the flags changed from what
        /// the rows held on entry. In find mode it means the first hit was found. An exclude
        /// setting of "0" skips all checks and returns false. Find mode forces "2", so runs and
        /// zones are always probed there.
        /// </summary>
        private bool foundOuts(bool findAnyOutAndReturn) {
            var anyOut = false;
            var g = 0;

            var exclude = findAnyOutAndReturn ? "2" : StatValue(VStatItem.Retr_ExcludeOutliers).ToString();
            if (exclude != "0") {
                var colOut = VDataColumn.Outlier.ToString();
                var colX = VDataColumn.XBar.ToString();
                var colR = rangeColumn();
                // The first group's limits apply until a NewGroup row is reached. g starts at 1 so
                // that the first switch loads groupLimits[1].
                var anyGroup = groupLimits.Count > 1;
                // A limit left null makes the comparisons below false, so no flag is set against a
                // missing limit.
                double? uX = null, lX = null;
                double? uR = null, lR = null;

                if (anyGroup) {
                    uX = groupLimits[0].UCLx;
                    lX = groupLimits[0].LCLx;
                    g = 1;
                } else {
                    if (isDbl(VStatItem.UCLx))
                        uX = cDbl(VStatItem.UCLx);
                    if (isDbl(VStatItem.LCLx))
                        lX = cDbl(VStatItem.LCLx);
                }

                int outVal;
                var prevCol = VDataColumn.PreviousOutlier.ToString();
                // PreviousOutlier keeps each row's entry value for the change test at the end. It
                // is removed again before returning so that the next call can add it afresh.
                if (!findAnyOutAndReturn) {
                    data.Columns.Add(prevCol, typeof(int));
                }

                foreach (DataRow row in data.Rows) {
                    outVal = Convert.ToInt32(row[colOut]);
                    if (!findAnyOutAndReturn) {
                        row[prevCol] = outVal;
                    }
                    // Positive flags are cleared so that every flag is recomputed from scratch.
                    // For example, a row that held 5 restarts at 0. Negative values stay, so
                    // excluded rows keep their marker.
                    if (outVal > 0) {
                        outVal = 0;
                    }

                    if (anyGroup && (bool)row[VDataColumn.NewGroup.ToString()]) {
                        uX = groupLimits[g].UCLx;
                        lX = groupLimits[g].LCLx;
                        // g stops at the last index, so NewGroup rows beyond the list keep the
                        // last group's limits.
                        if (g < groupLimits.Count - 1) {
                            g++;
                        }
                    }

                    // Example: with UCLx 10 and LCLx 2, an X of 11 gives 1 and an X of 1 gives 2.
                    // Excluded rows and null X cells add nothing.
                    if (notDBNull(row[colX]) && outVal > -1) {
                        var xVal = Convert.ToDouble(row[colX]);
                        if (xVal > uX) {
                            outVal += 1;
                        } else if (xVal < lX) {
                            outVal += 2;
                        }
                    }

                    if (!findAnyOutAndReturn) {
                        row[colOut] = outVal;
                    }

                    if (outVal > 0) {
                        if (findAnyOutAndReturn)
                            return true;

                        anyOut = true;
                    }
                }

                // When the range column is the moving range and an X flag was set, evalMovingRange
                // runs before the range limits are compared.
                bool moveRange = (colR == VDataColumn.MRange.ToString());
                if (anyOut && moveRange) {
                    evalMovingRange();
                }

                // The group index is reset because the range pass walks the rows from the start
                // again, switching groups at the same NewGroup rows.
                if (anyGroup) {
                    uR = groupLimits[0].UCLr;
                    lR = groupLimits[0].LCLr;
                    g = 1;
                } else {
                    if (isDbl(VStatItem.UCLr))
                        uR = cDbl(VStatItem.UCLr);
                    if (isDbl(VStatItem.LCLr))
                        lR = cDbl(VStatItem.LCLr);
                }

                foreach (DataRow row in data.Rows) {
                    if (anyGroup && (bool)row[VDataColumn.NewGroup.ToString()]) {
                        uR = groupLimits[g].UCLr;
                        lR = groupLimits[g].LCLr;
                        if (g < groupLimits.Count - 1)
                            g++;
                    }
                    // In marking mode, this reads the value the X pass just wrote, so the range
                    // bits add on top. For example, 1 plus a range above UCLr gives 5.
                    outVal = Convert.ToInt32(row[colOut]);
                    var realOutVal = outVal;
                    if (notDBNull(row[colR]) && outVal > -1) {
                        var rVal = Convert.ToDouble(row[colR]);
                        if (rVal > uR) {
                            outVal += 4;
                        } else if (rVal < lR) {
                            outVal += 8;
                        }
                    }

                    // The cell is written only when a range bit was added. In find mode, any added
                    // bit ends the search.
                    if (outVal != realOutVal) {
                        if (findAnyOutAndReturn)
                            return true;
                        row[colOut] = outVal;
                        anyOut = true;
                    }
                }
                if (exclude == "2") {
                    anyOut |= evalRuns(findAnyOutAndReturn);
                }
                if (exclude == "2") {
                    anyOut |= evalZones(findAnyOutAndReturn);
                }

                // anyOut is recomputed as "some row differs from its entry value". A row that ends
                // with the same flags it started with therefore does not count as a change.
                if (anyOut && !findAnyOutAndReturn) {
                    anyOut = false;
                    foreach (DataRow row in data.Rows) {
                        var temp1 = row[colOut];
                        var temp2 = row[prevCol];
                        if (Convert.ToInt32(row[colOut]) != Convert.ToInt32(row[prevCol])) {
                            anyOut = true;
                            break;
                        }
                    }

                    // The moving range is evaluated again after runs and zones may have added
                    // flags.
                    if (moveRange) {
                        evalMovingRange();
                    }
                }
                if (!findAnyOutAndReturn) {
                    data.Columns.Remove(prevCol);
                }
            }

            return anyOut;
        }

        /// <summary>
        /// Detects runs by walking the rows once. up and down count consecutive X points strictly
        /// above or below the mean. upX and downX count points in a non-decreasing or
        /// non-increasing sequence, starting at 1 for the first point. eq counts repeated equal
        /// values, so a flat stretch is not taken as a trend. The R-suffixed counters do the same
        /// for the range column against RBar. When a run breaks, excludeRun flags the rows of the
        /// run that just ended. Group switching here also needs Retr_RunValue to be 0.
        /// </summary>
        private bool evalRuns(bool findAnyOutAndReturn) {
            var anyGroup = groupLimits.Count > 1 && cInt(VStatItem.Retr_RunValue) == 0;
            var anyOut = false;
            var up = 0;
            var down = 0;
            var upX = 1;
            var downX = 1;
            var upR = 0;
            var downR = 0;
            var upXR = 1;
            var downXR = 1;

            int xLen, rLen;
            var runLen = cInt(VStatItem.Retr_RunSumLen);

            var eq = 1;
            var eqR = 1;
            double? xVar = null;
            double? rVar = null;
            double? prevX = null;
            double? prevR = null;
            double? mean = null;
            double? RBar = null;

            if (anyGroup) {
                mean = groupLimits[0].Mean;
                RBar = groupLimits[0].RBar;
            } else {
                if (isDbl(VStatItem.Mean))
                    mean = cDbl(VStatItem.Mean);
                if (isDbl(VStatItem.RBar))
                    RBar = cDbl(VStatItem.RBar);
            }

            // Example with runLen 7: a subgroup size of 1 or 2 gives xLen 6 and rLen 9, and other
            // sizes give 7 and 8. Below, xLen is the threshold for ranges above RBar and rLen for
            // ranges below it. The X runs use runLen.
            if (StatStr(VStatItem.SubSize) == "1" || StatStr(VStatItem.SubSize) == "2") {
                xLen = runLen - 1;
                rLen = runLen + 2;
            } else {
                xLen = runLen;
                rLen = runLen + 1;
            }
            bool first = true;
            var newGroup = VDataColumn.NewGroup.ToString();
            var colOut = VDataColumn.Outlier.ToString();
            var colX = VDataColumn.XBar.ToString();
            var colR = rangeColumn();
            var gMean = 1;
            foreach (DataRow row in data.Rows) {
                // At each group start after the first row, cleanupRun closes the open runs ending
                // just before this row. The counters then reset, and mean and RBar move to the
                // next group's values.
                if (anyGroup && !first && Convert.ToBoolean(row[newGroup])) {
                    anyOut |= cleanupRun(row, up, down, upX, downX, eq, upR, downR, upXR, downXR, eqR, xLen, rLen,
                                         runLen, findAnyOutAndReturn);
                    up = down = upR = downR = 0;
                    upX = downX = upXR = downXR = eq = eqR = 1;
                    mean = groupLimits[gMean].Mean;
                    RBar = groupLimits[gMean].RBar;
                    if (gMean < groupLimits.Count - 1) {
                        gMean++;
                    }
                }

                // Excluded rows and null X cells are skipped without touching any counter, so a
                // run continues across them.
                if (Convert.ToInt32(row[colOut]) > -1 && notDBNull(row[colX])) {
                    if (!first)
                        prevX = xVar;
                    xVar = (double?)Convert.ToDouble(row[colX]);

                    if (mean != null) {
                        // A point exactly at the mean ends both the above and the below run.
                        if (xVar > mean) {
                            up++;
                        } else {
                            anyOut |= excludeRun(row, 4096, up, 0, runLen, findAnyOutAndReturn);
                            up = 0;
                        }

                        if (xVar < mean) {
                            down++;
                        } else {
                            anyOut |= excludeRun(row, 8192, down, 0, runLen, findAnyOutAndReturn);
                            down = 0;
                        }
                    }
                    // Ties raise both upX and downX, and eq counts them. For example, 3,3,3 gives
                    // upX 3 with eq 3, and excludeRun rejects it because the count must exceed eq.
                    // The sequence 1,2,2,3 gives upX 4, with eq back at 1 after the 3.
                    if (prevX != null) {
                        if (xVar == prevX)
                            eq++;
                        if (xVar >= prevX) {
                            upX++;
                        } else {
                            anyOut |= excludeRun(row, 65536, upX, eq, runLen, findAnyOutAndReturn);
                            upX = 1;
                        }
                        if (xVar <= prevX) {
                            downX++;
                        } else {
                            anyOut |= excludeRun(row, 131072, downX, eq, runLen, findAnyOutAndReturn);
                            downX = 1;
                        }
                        if (xVar != prevX) {
                            eq = 1;
                        }
                    }
                    // A null range sets rVar to null, so the next row's prevR is null. That row
                    // then skips the range trend comparison without resetting the trend counters.
                    if (notDBNull(row[colR])) {
                        if (!first)
                            prevR = rVar;
                        rVar = (double?)Convert.ToDouble(row[colR]);
                    } else {
                        rVar = null;
                    }
                    if (rVar != null) {
                        if (RBar != null) {
                            if (rVar > RBar) {
                                upR++;
                            } else {
                                // A range above RBar is tested against xLen, and one below is
                                // tested against rLen.
                                anyOut |= excludeRun(row, 16384, upR, 0, xLen, findAnyOutAndReturn);
                                upR = 0;
                            }

                            if (rVar < RBar) {
                                downR++;
                            } else {
                                anyOut |= excludeRun(row, 32768, downR, 0, rLen, findAnyOutAndReturn);
                                downR = 0;
                            }
                        }
                        if (prevR != null) {
                            if (rVar == prevR)
                                eqR++;
                            if (rVar >= prevR) {
                                upXR++;
                            } else {
                                anyOut |= excludeRun(row, 262144, upXR, eqR, runLen, findAnyOutAndReturn);
                                upXR = 1;
                            }
                            if (rVar <= prevR) {
                                downXR++;
                            } else {
                                anyOut |= excludeRun(row, 524288, downXR, eqR, runLen, findAnyOutAndReturn);
                                downXR = 1;
                            }
                            if (rVar != prevR) {
                                eqR = 1;
                            }
                        }
                    }

                    first = false;
                }
            }
            // Runs still open after the last row are closed with a null row, so excludeRun counts
            // back from the final row itself.
            anyOut |= cleanupRun(null, up, down, upX, downX, eq, upR, downR, upXR, downXR, eqR, xLen, rLen,
                                  runLen, findAnyOutAndReturn);
            return anyOut;
        }

        /// <summary>
        /// Tests all eight run counters against the same thresholds evalRuns uses. RBarRunLen
        /// receives xLen and RunLen receives rLen from the caller. It returns true if any of them
        /// met its threshold.
        /// </summary>
        private bool cleanupRun(DataRow row, int up, int down, int upX, int downX, int eqX, int upR, int downR, int upXR, int downXR, int eqR, int RBarRunLen, int RunLen, int runLen, bool findAnyOutAndReturn) {
            var anyOut = false;
            anyOut = excludeRun(row, 65536, upX, eqX, runLen, findAnyOutAndReturn);
            anyOut |= excludeRun(row, 131072, downX, eqX, runLen, findAnyOutAndReturn);
            anyOut |= excludeRun(row, 16384, upR, 0, RBarRunLen, findAnyOutAndReturn);
            anyOut |= excludeRun(row, 32768, downR, 0, RunLen, findAnyOutAndReturn);
            anyOut |= excludeRun(row, 262144, upXR, eqR, runLen, findAnyOutAndReturn);
            anyOut |= excludeRun(row, 524288, downXR, eqR, runLen, findAnyOutAndReturn);
            anyOut |= excludeRun(row, 4096, up, 0, runLen, findAnyOutAndReturn);
            anyOut |= excludeRun(row, 8192, down, 0, runLen, findAnyOutAndReturn);
            return anyOut;
        }

        /// <summary>
        /// A run qualifies when count reaches runLen and exceeds the number of equal values. For
        /// example, count 7, runLen 7 and equal 1 flags 7 rows. Walking backward from RowIndex
        /// minus one (or from the last row when row is null), it adds rtVal to each non-excluded
        /// row that lacks that bit, until count rows have been seen. It returns true for a
        /// qualifying run even if every bit was already set.
        /// </summary>
        private bool excludeRun(DataRow row, int rtVal, int count, int equal, int runLen, bool findAnyOutAndReturn) {
            if (count >= runLen && count > equal) {
                if (findAnyOutAndReturn) {
                    return true;
                }

                var colOut = VDataColumn.Outlier.ToString();
                var colRow = VDataColumn.RowIndex.ToString();

                int start;
                if (row == null) {
                    start = data.Rows.Count - 1;
                } else {
                    start = Convert.ToInt32(row[colRow]) - 1;
                }

                int outVal;
                while (count > 0 && start >= 0) {
                    outVal = (int)data.Rows[start][colOut];
                    // Excluded rows are passed over without using up the count, matching evalRuns,
                    // which skipped them while counting.
                    if (outVal > -1) {
                        if ((outVal & rtVal) != rtVal) {
                            data.Rows[start][colOut] = outVal + rtVal;
                        }
                        count--;
                    }
                    start--;
                }

                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Applies the zone rules: two of three points beyond zone boundary p2/n2, and four of five
        /// beyond p1/n1, on the same side of the center. With control limits, the zones split each
        /// half-band into thirds. Example: mean 10, UCLx 16 and LCLx 4 give p1 12, p2 14, n1 8 and
        /// n2 6. When Retr_RunValue is not 0, the zones come from Std_SUBUG and Std_SUBLG instead.
        /// Example: 20 and 8 give a step of 2, so p2 18, p1 16, n2 10, n1 12 and center 14.
        /// </summary>
        private bool evalZones(bool findAnyOutAndReturn) {
            var evaluate = true;
            var anyGroup = groupLimits.Count > 1 && cInt(VStatItem.Retr_RunValue) == 0;
            var anyOutOfSpec = false;
            var g = 0;
            double? p1 = null;
            double? p2 = null;
            double? n1 = null;
            double? n2 = null;
            double? xmean = null;

            if (anyGroup) {
                evaluate = setZoneGroup(ref g, ref p1, ref p2, ref n1, ref n2, ref xmean);
            } else {
                #region get zone data
                double uX = 0, lX = 0;
                double? w;
                if (cInt(VStatItem.Retr_RunValue) == 0) {
                    evaluate = isDbl(VStatItem.Mean) && isDbl(VStatItem.UCLx) && isDbl(VStatItem.LCLx);
                    if (evaluate) {
                        xmean = cDbl(VStatItem.Mean);
                        uX = cDbl(VStatItem.UCLx);
                        lX = cDbl(VStatItem.LCLx);
                        evaluate = uX > lX;
                    }

                    if (evaluate) {
                        w = (uX - xmean) / 3d;
                        p1 = xmean + w;
                        p2 = p1 + w;
                        w = (xmean - lX) / 3d;
                        n1 = xmean - w;
                        n2 = n1 - w;
                    }

                } else {
                    double uS = 0, lS = 0;
                    evaluate = isDbl(VStatItem.Std_SUBUG) && isDbl(VStatItem.Std_SUBLG);
                    if (evaluate) {
                        uS = cDbl(VStatItem.Std_SUBUG);
                        lS = cDbl(VStatItem.Std_SUBLG);
                        evaluate = uS > lS;
                    }

                    if (evaluate) {
                        var zw = (uS - lS) / 6d;
                        p2 = uS - zw;
                        p1 = p2 - zw;
                        n2 = lS + zw;
                        n1 = n2 + zw;
                        xmean = (uS + lS) / 2d;
                    }
                }
                #endregion
            }
            // If no usable limits are found, nothing is marked and the result is false.
            if (!evaluate) {
                return anyOutOfSpec;
            } else {

                var newGrp = VDataColumn.NewGroup.ToString();

                // The loop starts at row 1. zoneCheckOk additionally requires enough earlier rows
                // for each window.
                for (int i = 1; i < data.Rows.Count; i++) {
                    if (anyGroup && Convert.ToBoolean(data.Rows[i][newGrp])) {
                        // A group whose limits fail the check stops the whole scan, and the flags
                        // found so far are returned.
                        if (!setZoneGroup(ref g, ref p1, ref p2, ref n1, ref n2, ref xmean)) {
                            return anyOutOfSpec;
                        }
                    }
                    // The three-row window i-2..i is vetted first. The five-row test only needs
                    // rows i-4..i-3 checked on top of that. For example, at i 4 the five-row check
                    // examines rows 0 and 1.
                    if (zoneCheckOk(anyGroup, i, 3)) {
                        anyOutOfSpec |= evalZone(i, 2, p2, n2, xmean);
                        if (zoneCheckOk(anyGroup, i, 5)) {
                            anyOutOfSpec |= evalZone(i, 4, p1, n1, xmean);
                        }
                    }
                }

                return anyOutOfSpec;
            }
        }

        /// <summary>
        /// Loads zones for group `group` and moves on to the next group, stopping at the last
        /// entry, even when the limits fail the check. Note that `mean` is already overwritten before the UCL &gt; LCL
        /// check is made.
        /// </summary>
        private bool setZoneGroup(ref int group, ref double? plus1, ref double? plus2, ref double? minus1, ref double? minus2, ref double? mean) {
            var okToContinue = false;

            double work = 0d;
            double work2 = 0d;
            okToContinue = groupLimits.Count > 0 && groupLimits[group].Mean != null && groupLimits[group].UCLx != null && groupLimits[group].LCLx != null;
            if (okToContinue) {
                mean = Convert.ToDouble(groupLimits[group].Mean);
                work = Convert.ToDouble(groupLimits[group].UCLx);
                work2 = Convert.ToDouble(groupLimits[group].LCLx);
                okToContinue = work > work2;
            }

            if (okToContinue) {
                var meanTemp = Convert.ToDouble(mean);
                // The step is computed separately above and below the mean, so uneven limits give
                // uneven zones. Example: mean 10, UCLx 19 and LCLx 4 give plus1 13, plus2 16,
                // minus1 8 and minus2 6.
                var step = (work - meanTemp) / 3d;
                plus1 = meanTemp + step;
                plus2 = plus1 + step;
                step = (meanTemp - work2) / 3d;
                minus1 = meanTemp - step;
                minus2 = minus1 - step;
            }
            if (group < groupLimits.Count - 1)
                group++;

            return okToContinue;
        }


        /// <summary>
        /// Chooses the side from the current row: above the mean tests against plus, and otherwise
        /// (the mean itself included) tests against minus. Over rows index-numBack..index, it
        /// counts points beyond the boundary. A point at or across the mean stops the count, while
        /// points between the mean and the boundary neither count nor stop it. A flag is set only
        /// when the count equals numBack exactly. For example, two of the three rows beyond p2
        /// flags the window, while three of three gives 3 and does not.
        /// </summary>
        private bool evalZone(int index, int numBack, double? plus, double? minus, double? mean) {
            bool rv = false;
            var evenahOut = false;
            var VOut = 0;

            var cname = VDataColumn.XBar.ToString();
            if (notDBNull(data.Rows[index][cname])) {
                var xval = Convert.ToDouble(data.Rows[index][cname]);
                if (xval > mean) {
                    evenahOut = true;
                    for (var i = index - numBack; i <= index; i++) {
                        if (notDBNull(data.Rows[i][cname])) {
                            xval = Convert.ToDouble(data.Rows[i][cname]);
                            if (xval > plus) {
                                VOut++;
                            } else {
                                if (xval <= mean)
                                    break;
                            }
                        }
                    }
                } else {
                    for (var i = index - numBack; i <= index; i++) {
                        if (notDBNull(data.Rows[i][cname])) {
                            xval = Convert.ToDouble(data.Rows[i][cname]);
                            if (xval < minus) {
                                VOut++;
                            } else {
                                if (xval >= mean)
                                    break;
                            }
                        }
                    }
                }
            }

            if (VOut == numBack) {
                rv = true;
                excludeZone(index, numBack == 2, evenahOut);
            }

            return rv;
        }

        /// <summary>
        /// Picks the bit from the rule and side, then adds it to every non-excluded row in the
        /// window that lacks it. This includes window rows that did not themselves fall beyond the
        /// boundary.
        /// </summary>
        private void excludeZone(int index, bool twoOf3, bool above) {
            int bit;

            if (twoOf3) {
                if (above) {
                    bit = 1048576;
                } else {
                    bit = 2097152;
                }
            } else {
                if (above) {
                    bit = 4194304;
                } else {
                    bit = 8388608;
                }
            }

            var colOut = VDataColumn.Outlier.ToString();
            int start;
            if (twoOf3) {
                start = index - 2;
            } else {
                start = index - 4;
            }

            int outVal;
            for (var i = start; i <= index; i++) {
                outVal = Convert.ToInt32(data.Rows[i][colOut]);
                if (outVal > -1 && (outVal & bit) != bit) {
                    data.Rows[i][colOut] = outVal + bit;
                }
            }
        }

        /// <summary>
        /// Returns false if the window is too short, if any checked row is excluded, or, in grouped
        /// mode, if a checked row starts a group or is row 0. As a result, a zone window never
        /// spans a group start.
        /// </summary>
        private bool zoneCheckOk(bool group, int i, int num) {
            var cgroup = VDataColumn.NewGroup.ToString();
            var cout = VDataColumn.Outlier.ToString();

            var okToContinue = i >= num - 1;
            int start;
            int last;
            if (okToContinue) {
                if (num == 3) {
                    start = i - 2;
                    last = i;
                } else {
                    start = i - 4;
                    last = i - 3;
                }

                for (var j = start; j <= last; j++) {
                    if (group) {
                        if (Convert.ToBoolean(data.Rows[j][cgroup]) || j == 0) {
                            okToContinue = false;
                            break;
                        }
                    }
                    if (Convert.ToInt32(data.Rows[j][cout]) < 0) {
                        okToContinue = false;
                        break;
                    }
                }
            }

            return okToContinue;
        }
        #endregion

        /// <summary>
        /// Stores UCLx, LCLx, UCLr, LCLr and LCLforZones, which foundOuts and evalZones read.
        /// Standardized data gets fixed limits of plus or minus 3. An empty table gets NA.
        /// Short-run mode takes factors from HSIMath by subgroup size. Otherwise, the limits come
        /// from the non-normal mean plus or minus 3SD for single values, or from the mean plus or
        /// minus 3 times SubgroupStdDev when Retr_ControlMethod is 1, or else from RBar times the X
        /// factor.
        /// </summary>
        private void calcControlLimits() {
            var announceLimitsMethod = StatStr(VStatItem.Std_CODEM);
            bool magicConstSigmaLimits = StatStr(VStatItem.Std_RCHART) == StatsStr.Sigma;
            if (standardizedSubgroup || announceLimitsMethod == StatsStr.Standardized) {
                setStat(VStatItem.UCLx, 3d);
                setStat(VStatItem.LCLx, -3d);
                setStat(VStatItem.UCLr, 3d);
                setStat(VStatItem.LCLr, -3d);
                setStat(VStatItem.LCLforZones, StatValue(VStatItem.LCLx));
            } else if (data.Rows.Count == 0) {
                setStat(VStatItem.UCLx, new NA());
                setStat(VStatItem.LCLx, new NA());
                setStat(VStatItem.UCLr, new NA());
                setStat(VStatItem.LCLr, new NA());
                setStat(VStatItem.LCLforZones, new NA());
            } else if (announceLimitsMethod == StatsStr.ShortRun) {
                if (isInt(VStatItem.SubSize)) {
                    var temp1 = (int)StatValue(VStatItem.SubSize);
                    // The sigma flag from Std_RCHART is passed to every HSIMath factor call here,
                    // so the short-run and RBar-based limits use the same factor choice.
                    var tempd1 = HSIMath.FactorX(temp1, true, magicConstSigmaLimits);
                    setStat(VStatItem.UCLx, tempd1);
                    setStat(VStatItem.LCLx, -tempd1);
                    setStat(VStatItem.UCLr, HSIMath.FactorR(temp1, true, magicConstSigmaLimits));
                    setStat(VStatItem.LCLr, HSIMath.FactorR(temp1, false, magicConstSigmaLimits));
                } else {
                    setStat(VStatItem.UCLx, new NA());
                    setStat(VStatItem.LCLx, new NA());
                    setStat(VStatItem.UCLr, new NA());
                    setStat(VStatItem.LCLr, new NA());
                }
                setStat(VStatItem.LCLforZones, StatValue(VStatItem.LCLx));
            } else {
                int n;
                var ok = isInt(VStatItem.SubSize);
                if (ok) {
                    n = (int)StatValue(VStatItem.SubSize);
                } else {
                    n = 0;
                }

                double tempd2 = 0;
                if (n == 1 && useNonNormalLimits()) {
                    setStat(VStatItem.UCLx, StatValue(VStatItem.MeanPlus3SD));
                    tempd2 = (double)StatValue(VStatItem.MeanMinus3SD);
                    setStat(VStatItem.LCLx, tempd2);
                    setStat(VStatItem.LCLforZones, StatValue(VStatItem.LCLx));
                    // LCLforZones keeps the unclamped lower limit, while LCLx may be raised to 0.
                    // Example: mean 2 with a half-width of 3 leaves LCLx 0 and LCLforZones -1.
                    if (zeroMinLCL() && tempd2 < 0d)
                        setStat(VStatItem.LCLx, 0d);
                } else {
                    ok = isDbl(VStatItem.Mean);
                    double mean = 0;
                    if (ok) {
                        mean = (double)StatValue(VStatItem.Mean);
                        if (cInt(VStatItem.Retr_ControlMethod) == 1) {
                            ok = isDbl(VStatItem.SubgroupStdDev);
                            if (ok)
                                tempd2 = 3d * (double)StatValue(VStatItem.SubgroupStdDev);
                        } else {
                            // The range-based X limit needs a positive integer subgroup size and a
                            // numeric RBar. Otherwise, the X limits become NA.
                            ok = n > 0 && isDbl(VStatItem.RBar);
                            if (ok)
                                tempd2 = (double)StatValue(VStatItem.RBar) * HSIMath.FactorX(n, true, magicConstSigmaLimits);
                        }
                    }
                    if (ok) {
                        setStat(VStatItem.UCLx, mean + tempd2);
                        setStat(VStatItem.LCLx, mean - tempd2);
                        setStat(VStatItem.LCLforZones, mean - tempd2);
                        if (zeroMinLCL() && (mean - tempd2) < 0d)
                            setStat(VStatItem.LCLx, 0d);
                    } else {
                        setStat(VStatItem.UCLx, new NA());
                        setStat(VStatItem.LCLx, new NA());
                        setStat(VStatItem.LCLforZones, new NA());
                    }
                }

                ok = isDbl(VStatItem.RBar);
                double tempd3 = 0;
                if (ok) {
                    tempd3 = (double)StatValue(VStatItem.RBar);
                    // With method 1, the range limits are RBar plus or minus 3 times RangeStdDev,
                    // and LCLr is floored at 0. Example: RBar 4 and RangeStdDev 2 give UCLr 10 and
                    // LCLr 0. If RangeStdDev is not numeric, both fall to NA below.
                    if (cInt(VStatItem.Retr_ControlMethod) == 1) {
                        ok = isDbl(VStatItem.RangeStdDev);
                        if (ok) {
                            tempd2 = 3d * (double)StatValue(VStatItem.RangeStdDev);
                            setStat(VStatItem.UCLr, tempd3 + tempd2);
                            if (tempd2 > tempd3) {
                                setStat(VStatItem.LCLr, 0d);
                            } else {
                                setStat(VStatItem.LCLr, tempd3 - tempd2);
                            }
                        }
                    } else {
                        if (n > 0) {
                            setStat(VStatItem.UCLr, tempd3 * HSIMath.FactorR(n, true, magicConstSigmaLimits));
                            setStat(VStatItem.LCLr, tempd3 * HSIMath.FactorR(n, false, magicConstSigmaLimits));
                        } else {
                            ok = false;
                        }
                    }
                }
                // A missing RBar, a failed std-dev check, or a subgroup size of 0 or less leaves
                // both range limits NA.
                if (!ok) {
                    setStat(VStatItem.UCLr, new NA());
                    setStat(VStatItem.LCLr, new NA());
                }
            }
        }

        /// <summary>
        /// True when bit 4 of Std_VFLAGS is set. The string is checked for length first, so an
        /// empty flag setting is read as false rather than passed to cInt.
        /// </summary>
        private bool zeroMinLCL() {
            return StatStr(VStatItem.Std_VFLAGS).Length > 0 && ((cInt(VStatItem.Std_VFLAGS) & 4) == 4);
        }

        /// <summary>
        /// Non-normal limits are used only when Retr_NonNormalLimits is true and the Distribution
        /// value is 7 or 8.
        /// </summary>
        private bool useNonNormalLimits() {
            if (isTrue(VStatItem.Retr_NonNormalLimits)) {
                var dist = StatValue(VStatItem.Distribution).ToString();
                return (dist == "7" || dist == "8");
            }
            return false;
        }

        /// <summary>
        /// The sample standard deviation needs more than one good value. Variance is its square
        /// only when HSIMath returns a double, and NA otherwise. StdDeviationFactors is estimated
        /// from RBar and a positive integer subgroup size, using the same Std_RCHART sigma flag as
        /// calcControlLimits.
        /// </summary>
        private void calcStdDeviation() {
            var ok = cInt(VStatItem.GoodValues);
            if (ok > 1) {
                var work = cDbl(VStatItem.SumValues);
                var work2 = cDbl(VStatItem.SumValuesSqr);
                var tempO = HSIMath.StdDevSSD(work, work2, ok);
                setStat(VStatItem.StdDeviationSSD, tempO);
                if (tempO is double) {
                    setStat(VStatItem.Variance, Math.Pow((double)Convert.ToDouble(tempO), 2d));
                } else {
                    setStat(VStatItem.Variance, new NA());
                }
            } else {
                setStat(VStatItem.StdDeviationSSD, new NA());
                setStat(VStatItem.Variance, new NA());
            }

            if (isDbl(VStatItem.RBar) && isInt(VStatItem.SubSize) && (int)StatValue(VStatItem.SubSize) > 0) {
                var subSize = (int)StatValue(VStatItem.SubSize);
                var tempd = (double)StatValue(VStatItem.RBar);
                var magicConstSigmaLimits = StatStr(VStatItem.Std_RCHART) == StatsStr.Sigma;
                setStat(VStatItem.StdDeviationFactors, HSIMath.StdDevFactors(subSize, tempd, magicConstSigmaLimits));
            } else {
                setStat(VStatItem.StdDeviationFactors, new NA());
            }
        }
    }
}
