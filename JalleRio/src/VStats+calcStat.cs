/*
 * Computes one requested statistic on demand by sending its VStatItem to a helper that derives it,
 * and usually its related items, and stores each result with setStat. The helpers read earlier
 * results through StatValue, isDbl, isInt, cDbl and cInt. They also read the shared DataTable
 * data, whose rows carry DATA1..DATAn values, Outlier flags, subgroup sizes and part numbers. Any
 * input that is missing or has the wrong type turns the affected results into NA objects instead
 * of numbers. The heavier paths are a Kruskal-Wallis rank test across part-number groups, a
 * chi-square goodness-of-fit test over binned values, and CuSum, degrees-of-freedom, grouping and
 * not-bypassed summaries.
 */
using System;
using System.Data;
using System.Linq;

using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;

namespace JalleRio {
    /// <summary>	Various statistics. </summary>
    public partial class VStats : IStats, IRecordConsumer<SPCRecord> {

        /// <summary>	Calculates the requested statistics. </summary>
        /// <param name="statItem">	The VStatItem. </param>
        private void calcStat(VStatItem statItem) {
            // Each case group goes to one helper. For the helpers whose code appears below, a
            // request for any item in a group sets every item of that group; for example,
            // calcCuSum fills all four CuSum stats. An item that no case lists falls through
            // without setting anything, because the switch has no default.
            switch (statItem) {
                case VStatItem.MeanPlus3SD:
                case VStatItem.MeanMinus3SD:
                case VStatItem.SixSD:
                case VStatItem.MeanPlus3SDWithinSpec:
                case VStatItem.MeanMinus3SDWithinSpec:
                case VStatItem.MeanPlus4SDWithinSpec:
                case VStatItem.MeanMinus4SDWithinSpec:
                case VStatItem.MeanPlus4SD:
                case VStatItem.MeanMinus4SD:
                    calcPlusMinus();
                    break;
                case VStatItem.RangeStdDev:
                case VStatItem.SubgroupStdDev:
                    calcSubStdDev();
                    break;
                case VStatItem.Cpk:
                case VStatItem.Ppk:
                case VStatItem.CR:
                case VStatItem.PR:
                case VStatItem.Cp:
                case VStatItem.Pp:
                case VStatItem.PC:
                case VStatItem.PbigP:
                case VStatItem.Cpm:
                case VStatItem.ZlF:
                case VStatItem.ZuF:
                case VStatItem.ZlR:
                case VStatItem.ZuR:
                case VStatItem.ZlNN:
                case VStatItem.ZuNN:
                case VStatItem.Zl:
                case VStatItem.Zu:
                case VStatItem.InsufficentNNResolution:
                case VStatItem.SigmaLevel:
                    calcCapability();
                    break;
                case VStatItem.MaximumSubgroup:
                case VStatItem.MinimumSubgroup:
                    calcMinMaxAllSubgroups();
                    break;
                case VStatItem.MaximumGoodSubgroup:
                case VStatItem.MinimumGoodSubgroup:
                    calcMinMaxGoodSubgroups();
                    break;
                case VStatItem.MaximumGoodRange:
                case VStatItem.MinimumGoodRange:
                    calcMinMaxGoodRange();
                    break;
                case VStatItem.MaximumRange:
                case VStatItem.MinimumRange:
                    calcMinMaxRange();
                    break;
                case VStatItem.MaximumValue:
                case VStatItem.MinimumValue:
                case VStatItem.MaximumGoodValue:
                case VStatItem.MinimumGoodValue:
                    calcMinMaxValues();
                    break;
                case VStatItem.Median:
                case VStatItem.AboveSpecPct:
                case VStatItem.BelowSpecPct:
                case VStatItem.InsideSpecPct:
                case VStatItem.OutsideSpecPct:
                case VStatItem.AboveSpecPPM:
                case VStatItem.BelowSpecPPM:
                case VStatItem.InsideSpecPPM:
                case VStatItem.OutsideSpecPPM:
                case VStatItem.Mode:
                case VStatItem.CountOutsideSpec:
                case VStatItem.CountInsideSpec:
                case VStatItem.CountAboveSpec:
                case VStatItem.CountBelowSpec:
                case VStatItem.FirstQuartile:
                case VStatItem.ThirdQuartile:
                case VStatItem.AboveIndLimPct:
                case VStatItem.BelowIndLimPct:
                case VStatItem.OutsideIndLimPct:
                case VStatItem.InsideIndLimPct:
                case VStatItem.AboveLowerIndLimPct:
                case VStatItem.BelowUpperIndLimPct:
                case VStatItem.AboveLowerSpecPct:
                case VStatItem.BelowUpperSpecPct:
                case VStatItem.CountAboveIndLim:
                case VStatItem.CountBelowIndLim:
                case VStatItem.CountInsideIndLim:
                case VStatItem.CountOutsideIndLim:
                    calcValueSort();
                    break;
                case VStatItem.BelowSpecPredPct:
                case VStatItem.AboveSpecPredPct:
                case VStatItem.OutsideSpecPredPct:
                case VStatItem.InsideSpecPredPct:
                case VStatItem.BelowSpecPredPPM:
                case VStatItem.AboveSpecPredPPM:
                case VStatItem.OutsideSpecPredPPM:
                case VStatItem.InsideSpecPredPPM:
                case VStatItem.CountAboveSpecPred:
                case VStatItem.CountBelowSpecPred:
                case VStatItem.CountInsideSpecPred:
                case VStatItem.CountOutsideSpecPred:
                    calcPredicted();
                    break;
                case VStatItem.HighDateTimeRetrieved:
                case VStatItem.LowDateTimeRetrieved:
                case VStatItem.HighDateRetrieved:
                case VStatItem.HighTimeRetrieved:
                case VStatItem.LowDateRetrieved:
                case VStatItem.LowTimeRetrieved:
                    calcRetrievalDates();
                    break;
                case VStatItem.A1:
                case VStatItem.A2:
                case VStatItem.M1:
                case VStatItem.M2:
                case VStatItem.NonNormalArea:
                case VStatItem.SkewOK:
                case VStatItem.KurtOK:
                case VStatItem.Distribution:
                case VStatItem.SpreadUsed:
                case VStatItem.Skewness:
                case VStatItem.Kurtosis:
                    calcNormality();
                    break;
                case VStatItem.NominalGate:
                case VStatItem.ToleranceGate:
                case VStatItem.NominalIndLim:
                case VStatItem.ToleranceIndLim:
                case VStatItem.OffsetPercentage:
                case VStatItem.NominalSpec:
                case VStatItem.ToleranceSpec:
                case VStatItem.NominalRangeGate:
                case VStatItem.ToleranceRangeGate:
                case VStatItem.MeanMinusNominal:
                    calcNominalTolerance();
                    break;
                case VStatItem.HighDateTimeQueried:
                case VStatItem.LowDateTimeQueried:
                case VStatItem.HighDateQueried:
                case VStatItem.HighTimeQueried:
                case VStatItem.LowDateQueried:
                case VStatItem.LowTimeQueried:
                    calcQueryDates();
                    break;
                case VStatItem.MedianGoodSubgroup:
                case VStatItem.MedianGoodRange:
                    calcMedianGoodForColumn(statItem);
                    break;
                case VStatItem.AboveControlPct:
                case VStatItem.BelowControlPct:
                case VStatItem.OutsideControlPct:
                case VStatItem.InsideControlPct:
                case VStatItem.AboveGatePct:
                case VStatItem.BelowGatePct:
                case VStatItem.OutsideGatePct:
                case VStatItem.InsideGatePct:
                case VStatItem.XBarAllInsideControl:
                case VStatItem.Inside1SDPct:
                case VStatItem.Inside2SDPct:
                case VStatItem.CountAboveTarget:
                case VStatItem.AboveTargetPct:
                case VStatItem.CountBelowTarget:
                case VStatItem.BelowTargetPct:
                case VStatItem.CountAboveControl:
                case VStatItem.CountBelowControl:
                case VStatItem.CountOutsideControl:
                case VStatItem.CountInsideControl:
                case VStatItem.AboveLowerGatePct:
                case VStatItem.BelowUpperGatePct:
                case VStatItem.CountAboveGate:
                case VStatItem.CountBelowGate:
                case VStatItem.CountInsideGate:
                case VStatItem.CountOutsideGate:
                case VStatItem.CountInside1SD:
                case VStatItem.CountInside2SD:
                    calcSubgroupSort();
                    break;
                case VStatItem.AboveRangeGatePct:
                case VStatItem.CountAboveRangeGate:
                    calcRangeSort();
                    break;
                case VStatItem.CorrelationCoefficient:
                case VStatItem.TrendLine:
                case VStatItem.Slope:
                case VStatItem.YIntercept:
                case VStatItem.TrendUCLx:
                case VStatItem.TrendLCLx:
                case VStatItem.YInterceptUCLx:
                case VStatItem.YInterceptLCLx:
                    calcTrend();
                    break;
                case VStatItem.CrossesAt:
                case VStatItem.CrossesIn:
                    calcCross();
                    break;
                case VStatItem.EWMAUCLx:
                case VStatItem.EWMALCLx:
                    calcEWMA();
                    break;
                case VStatItem.MovingAverageUCLx:
                case VStatItem.MovingAverageMean:
                case VStatItem.MovingAverageLCLx:
                case VStatItem.MovingAverageUCLr:
                case VStatItem.MovingAverageRBar:
                case VStatItem.MovingAverageLCLr:
                    calcMovingAverage();
                    break;
                case VStatItem.TotalSubgroupsNotByp:
                case VStatItem.MaximumSubgroupNotByp:
                case VStatItem.MinimumSubgroupNotByp:
                case VStatItem.MaximumRangeNotByp:
                case VStatItem.MinimumRangeNotByp:
                    calcSubgroupsNotBypassed();
                    break;
                case VStatItem.OverallRange:
                case VStatItem.TotalValuesNotByp:
                case VStatItem.MaximumValueNotByp:
                case VStatItem.MinimumValueNotByp:
                    calcValuesNotBypassed();
                    break;
                case VStatItem.ZeroMinimumLCL:
                    setStat(VStatItem.ZeroMinimumLCL, zeroMinLCL());
                    break;
                case VStatItem.A_SubGroupSize:
                {   // the largest actual size of the charted subgroups (0 with none): the samples per chart record
                    // Compute returns DBNull when no row passes the filter, and that fails the int
                    // test on the next line. Rows whose Outlier is -1 or lower are left out of the
                    // maximum.
                    object maxSize = data.Compute("Max(ActualSubSize)", "ActualSubSize > 0 And Outlier > -1");
                    setStat(statItem, maxSize is int ? (int)maxSize : 0);
                    break;
                }
                case VStatItem.stNPPCLLo:
                case VStatItem.stNPPCLUp:
                case VStatItem.stNPPDirLLo:
                case VStatItem.stNPPDirLUp:
                {   // the probability plot's 1- and 2-sigma lines: a third and two thirds of the way from the mean to mean -+ 3 SD
                    // k picks the fraction and end picks the side. With Mean 10 and MeanMinus3SD
                    // 4, stNPPCLLo = 10 + (1/3)(4 - 10) = 8 and stNPPDirLLo = 10 + (2/3)(-6) = 6.
                    double k = statItem == VStatItem.stNPPCLLo || statItem == VStatItem.stNPPCLUp ? 1 / 3.0 : 2 / 3.0;
                    VStatItem end = statItem == VStatItem.stNPPCLLo || statItem == VStatItem.stNPPDirLLo ? VStatItem.MeanMinus3SD : VStatItem.MeanPlus3SD;
                    // If either the mean or the chosen 3-SD end is not a double, the item becomes
                    // NA rather than a partial number.
                    setStat(statItem, isDbl(VStatItem.Mean) && isDbl(end) ? (object)(cDbl(VStatItem.Mean) + k * (cDbl(end) - cDbl(VStatItem.Mean))) : new NA());
                    break;
                }
                case VStatItem.UseMedian:
                    // the box-whisker's median-for-non-normal switch is the retrieval's NonNormalMedian setting
                    setStat(statItem, Convert.ToBoolean(StatValue(VStatItem.Retr_NonNormalMedian)));
                    break;
                case VStatItem.TotalAnchorPoints:
                case VStatItem.DataGroups:
                    calcGroupAnchor();
                    break;
                case VStatItem.DegreesOfFreedom:
                    calcDegreesOfFreedom();
                    break;
                case VStatItem.DataInControl:
                    calcDataInControl();
                    break;
                case VStatItem.CuSumAcceptanceLimit:
                case VStatItem.CuSumStartValue:
                case VStatItem.CuSumC1:
                case VStatItem.CuSumC2:
                    calcCuSum();
                    break;
                case VStatItem.ChiSqrHypothesis:
                case VStatItem.ChiSqrValue:
                    calcChiSqr();
                    break;
                case VStatItem.KruskalWallisTest:
                case VStatItem.KruskalWallisValue:
                case VStatItem.KruskalWallis010Limit:
                case VStatItem.KruskalWallis001Limit:
                    calcKruskalWallis();
                    break;
                case VStatItem.LastXBar:
                case VStatItem.LastEvent:
                case VStatItem.LastCause:
                case VStatItem.LastAction:
                case VStatItem.LastNote:
                case VStatItem.LastPartNo:
                    calcLastValue();
                    break;
                case VStatItem.WinLogin:
                    // Stores the user name of the account running the process, not any name taken
                    // from the retrieved data.
                    setStat(VStatItem.WinLogin, System.Environment.UserName);
                    break;
                case VStatItem.Retr_Name:
                    // retrValues is keyed by the VRetrItem name as a string. An absent key yields
                    // NA instead of throwing.
                    if (retrValues.ContainsKey(VRetrItem.Name.ToString()))
                        setStat(VStatItem.Retr_Name, retrValues[VRetrItem.Name.ToString()]);
                    else
                        setStat(VStatItem.Retr_Name, new NA());
                    break;
            }
        }

        /// <summary>	Calculates the last value. </summary>
        private void calcLastValue() {
            // Whichever Last* item was requested, all six are set together from the final row of
            // data.
            setLastStat(VStatItem.LastXBar, VDataColumn.XBar);
            setLastStat(VStatItem.LastEvent, VDataColumn.EVENT);
            setLastStat(VStatItem.LastCause, VDataColumn.CAUSE);
            setLastStat(VStatItem.LastAction, VDataColumn.ACTIONTAKEN);
            setLastStat(VStatItem.LastNote, VDataColumn.Note);
            setLastStat(VStatItem.LastPartNo, VDataColumn.PARTNO);
        }

        /// <summary>	Sets a stat to the value of a column in the last row. </summary>
        /// <param name="stat">	The stat item. </param>
        /// <param name="col"> 	The col. </param>
        private void setLastStat(VStatItem stat, VDataColumn col) {
            // NA results when the table is empty or the column does not exist. The value is stored
            // as a string even for XBar, so a DBNull cell becomes an empty string rather than NA.
            if (data.Rows.Count > 0 && data.Columns.Contains(col.ToString()))
                setStat(stat, data.Rows[data.Rows.Count - 1][col.ToString()].ToString());
            else
                setStat(stat, new NA());
        }
        /// <summary>
        /// Ranks all good values, groups them by part number and computes the Kruskal-Wallis H
        /// statistic. H is then compared with two ChiVal limits to give Fail, Pass or Uncertain.
        /// Every early exit sets all four outputs, so callers always find each item filled.
        /// </summary>
        void calcKruskalWallis() {
            // The test needs a positive Std_INDEXUDL and a positive GoodValues count; otherwise
            // all four results are NA.
            bool indexUDL = isInt(VStatItem.Std_INDEXUDL) && cInt(VStatItem.Std_INDEXUDL) > 0;
            bool goodVals = isInt(VStatItem.GoodValues) && cInt(VStatItem.GoodValues) > 0;
            if (!indexUDL || !goodVals) {
                setStat(VStatItem.KruskalWallisTest, new NA());
                setStat(VStatItem.KruskalWallisValue, new NA());
                setStat(VStatItem.KruskalWallis010Limit, new NA());
                setStat(VStatItem.KruskalWallis001Limit, new NA());
                return;
            }
            string pnCol = VDataColumn.PARTNO.ToString();
            if (!data.Columns.Contains(pnCol)) {
                setStat(VStatItem.KruskalWallisTest, DRANERELStrings.GetResourceString(StatsStr.NoPNColumn, cfg.GetStr(CfgItem.partlabel)));
                setStat(VStatItem.KruskalWallisValue, new NA());
                setStat(VStatItem.KruskalWallis010Limit, new NA());
                setStat(VStatItem.KruskalWallis001Limit, new NA());
                return;
            }
            // Counts the rows whose part number equals the first row's. If that count matches the
            // full row count, only one part is present and groups cannot be compared. Single
            // quotes are doubled so the value survives the DataTable filter syntax.
            int pnCount = (int)data.Compute("Count(" + pnCol + ")", pnCol + " = '" + data.Rows[0][pnCol].ToString().Replace("'", "''") + "'");
            if (pnCount == data.Rows.Count) {
                setStat(VStatItem.KruskalWallisTest, DRANERELStrings.GetResourceString(StatsStr.OnlyOnePNUsed, cfg.GetStr(CfgItem.partlabel)));
                setStat(VStatItem.KruskalWallisValue, new NA());
                setStat(VStatItem.KruskalWallis010Limit, new NA());
                setStat(VStatItem.KruskalWallis001Limit, new NA());
                return;
            }
            // Row 0 of arrayOfData holds a group label, row 1 the value and row 2 the rank. Its
            // width is GoodValues, while the loop below writes one column for each non-null DATA
            // cell of every row whose Outlier is 0, so the number of those cells must not exceed
            // GoodValues.
            int goodWidth = cInt(VStatItem.GoodValues);
            double[,] arrayOfData = new double[3, goodWidth];
            int curWidth = 0;
            int pnGroupFound = 0;
            double curIndex = 0;
            string currentPartNo = string.Empty;

            string outlierCol = VDataColumn.Outlier.ToString();
            string rowIndex = VDataColumn.RowIndex.ToString();
            // Reads columns DATA1 up to the largest ActualSubSize across all rows; the int cast
            // needs that maximum to be a non-null int.
            int MaxCols = (int)data.Compute("Max(" + VDataColumn.ActualSubSize.ToString() + ")", "");
            foreach (DataRow row in data.Rows) {
                // Only rows whose Outlier text is exactly 0 feed the test.
                if (row[outlierCol].ToString() == "0") {
                    // When the part number changes, all non-outlier rows of that part are looked
                    // up, sorted by RowIndex, and the group label becomes the first RowIndex + 1.
                    // A part that reappears later therefore gets its old label back. For example,
                    // part A at RowIndex 0 and 3 with part B at 2 gives A = 1 and B = 3.
                    if (row[pnCol].ToString() != currentPartNo) {
                        DataRow[] foundRows = data.Select(pnCol + " = '" + row[pnCol].ToString().Replace("'", "''") + "' And " + outlierCol + " = 0", rowIndex);
                        if (foundRows.Length > 0) {
                            curIndex = Convert.ToDouble(foundRows[0][rowIndex]) + 1;
                            currentPartNo = foundRows[0][pnCol].ToString();
                            // The count of groups rises only when the current row is the first row
                            // of its part, so each distinct part is counted once even when its
                            // rows are not contiguous.
                            if (curIndex - 1 == Convert.ToDouble(row[rowIndex])) {
                                pnGroupFound++;
                            }
                        }
                    }
                    for (int ctCols = 1; ctCols <= MaxCols; ctCols++) {
                        if (notDBNull(row["DATA" + ctCols.ToString()])) {
                            arrayOfData[0, curWidth] = curIndex;
                            arrayOfData[1, curWidth] = Convert.ToDouble(row["DATA" + ctCols.ToString()]);
                            curWidth++;
                        }
                    }
                }
            }
            // bubble
            bool changed;
            // Bubble sort into descending order of value, carrying each label along; passes repeat
            // until one makes no swap. Descending order gives the largest value rank 1.
            do {
                changed = false;
                for (int ctLast = 0; ctLast < goodWidth - 1; ctLast++) {
                    if (arrayOfData[1, ctLast] < arrayOfData[1, ctLast + 1]) {
                        // swap
                        curIndex = arrayOfData[0, ctLast];
                        double curData = arrayOfData[1, ctLast];
                        arrayOfData[0, ctLast] = arrayOfData[0, ctLast + 1];
                        arrayOfData[1, ctLast] = arrayOfData[1, ctLast + 1];
                        arrayOfData[0, ctLast + 1] = curIndex;
                        arrayOfData[1, ctLast + 1] = curData;
                        changed = true;
                    }
                }
            } while (changed);
            // Assigns ranks. A value that is strictly larger than the next closes a run. A run of
            // one gets its position plus one. A tied run gets the mean of its positions plus one.
            // For example, ties at positions 2, 3 and 4 each get (3+4+5)/3 = 4.
            int last = 0;
            for (int ctLast = 0; ctLast < goodWidth - 1; ctLast++) {
                if (arrayOfData[1, ctLast + 1] < arrayOfData[1, ctLast]) {
                    if (last == ctLast)
                        arrayOfData[2, ctLast] = Convert.ToDouble(ctLast + 1);
                    else {
                        curIndex = 0;
                        for (int i = last; i <= ctLast; i++) {
                            curIndex += Convert.ToDouble(i + 1);
                        }
                        curIndex /= Convert.ToDouble(ctLast - last + 1);
                        for (int i = last; i <= ctLast; i++) {
                            arrayOfData[2, i] = curIndex;
                        }
                    }
                    last = ctLast + 1;
                }
            }
            // Closes the run still open after the loop. A lone final value gets rank goodWidth,
            // and a tied tail shares its mean position. For values 9, 7, 7: 9 gets rank 1 inside
            // the loop, last stays at 1, and both 7s get (2 + 3) / 2 = 2.5.
            if (last == goodWidth - 1) {
                arrayOfData[2, goodWidth - 1] = Convert.ToDouble(goodWidth);
            } else {
                curIndex = 0;
                for (int i = last; i < goodWidth; i++) {
                    curIndex += Convert.ToDouble(i + 1);
                }
                curIndex /= Convert.ToDouble(goodWidth - last);
                for (int i = last; i < goodWidth; i++) {
                    arrayOfData[2, i] = curIndex;
                }
            }
            // Column 0 collects the distinct labels in order of first appearance in the sorted
            // array. Column 1 will hold each group's squared rank sum divided by its size.
            double[,] merged = new double[pnGroupFound, 2];
            curWidth = 0;
            for (int ctLast = 0; ctLast < goodWidth; ctLast++) {
                bool found = false;
                for (int nextLast = 0; nextLast < pnGroupFound; nextLast++) {
                    if (merged[nextLast, 0] == arrayOfData[0, ctLast]) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
                    merged[curWidth, 0] = arrayOfData[0, ctLast];
                    curWidth++;
                }
            }
            // For each group, sums the ranks R and counts the members n, then stores R squared
            // over n.
            for (int nextLast = 0; nextLast < pnGroupFound; nextLast++) {
                curIndex = 0;
                curWidth = 0;
                for (int ctLast = 0; ctLast < goodWidth; ctLast++) {
                    if (merged[nextLast, 0] == arrayOfData[0, ctLast]) {
                        curIndex += arrayOfData[2, ctLast];
                        curWidth++;
                    }
                }
                merged[nextLast, 1] = Math.Pow(curIndex, 2) / curWidth;
            }
            curIndex = 0;
            for (int ctLast = 0; ctLast < pnGroupFound; ctLast++) {
                curIndex = curIndex + merged[ctLast, 1];
            }
            // H = 12 * sum(R^2 / n) / (N(N + 1)) - 3(N + 1), with N = goodWidth. For N = 4 with
            // groups ranked {1, 2} and {3, 4}, the sum is 4.5 + 24.5 = 29, so H = 348 / 20 - 15 =
            // 2.4.
            double kWallisVal = 12 * curIndex / Convert.ToDouble(goodWidth * (goodWidth + 1)) - 3 * Convert.ToDouble(goodWidth + 1);
            // Both limits come from DRANERELMath.ChiVal with pnGroupFound - 2 as the first
            // argument. An H above c001 gives Fail, an H below c010 gives Pass, and anything
            // between gives Uncertain.
            double c010 = DRANERELMath.ChiVal(pnGroupFound - 2, 10);
            double c001 = DRANERELMath.ChiVal(pnGroupFound - 2, 1);
            if (kWallisVal > c001)
                setStat(VStatItem.KruskalWallisTest, JalleRio.Properties.Resources.Fail);
            else if (kWallisVal < c010)
                setStat(VStatItem.KruskalWallisTest, JalleRio.Properties.Resources.Pass);
            else
                setStat(VStatItem.KruskalWallisTest, StatsStr.Uncertain);
            setStat(VStatItem.KruskalWallisValue, kWallisVal);
            setStat(VStatItem.KruskalWallis010Limit, c010);
            setStat(VStatItem.KruskalWallis001Limit, c001);
        }
        /// <summary>
        /// Runs the chi-square fit only when Distribution is 1, 4 or 9 and StdDeviationSSD is a
        /// nonzero double. The steps run in a fixed order: chiSqrScale sets the cell grid,
        /// chiSqrSort counts the observed values per cell, and chiSqrVals compares those counts
        /// with the expected areas.
        /// </summary>
        void calcChiSqr() {
            string dist = StatValue(VStatItem.Distribution).ToString();
            bool distOK = dist == "1" || dist == "4" || dist == "9";
            object objStdDev = StatValue(VStatItem.StdDeviationSSD);
            bool std0 = objStdDev is double && Convert.ToDouble(objStdDev) != 0;
            if (distOK && std0) {
                chiSqrScale(out double min, out double cellWidth, out int numCells);
                int[] chiArr = chiSqrSort(min, cellWidth, numCells);
                chiSqrVals(min, cellWidth, numCells, chiArr);
            } else {
                setStat(VStatItem.ChiSqrHypothesis, new NA());
                setStat(VStatItem.ChiSqrValue, new NA());
            }
        }
        /// <summary>
        /// Walks the cells while accumulating observed counts and expected areas. A combined cell
        /// closes once its expected total and everything expected beyond it both exceed 5, or at
        /// the last cell. Each closed cell adds (O - E)^2 / E. For expected areas 2, 4, 10, 3, 1
        /// the merged cells are 2 + 4 = 6 (14 remaining) and 10 + 3 + 1 = 14 at the end, giving
        /// numCombine = 2.
        /// </summary>
        void chiSqrVals(double min, double cellWidth, int numCells, int[] chiArr) {
            double[] area = chiSqrArray(min, cellWidth, numCells);
            int numObs = 0;
            int numCombine = 0;
            double tempExp = 0;
            double chi = 0;
            double statLimit = 5;
            for (int ctCells = 0; ctCells < numCells; ctCells++) {
                numObs += chiArr[ctCells];
                tempExp += area[ctCells];
                //find remaining to make sure it's not < 5
                double remain = 0;
                for (int ctNext = ctCells + 1; ctNext < numCells; ctNext++) {
                    remain += area[ctNext];
                }
                if (tempExp > statLimit && remain > statLimit || ctCells == numCells - 1) {
                    // A combined cell with zero expected area adds nothing to chi, which avoids
                    // dividing by zero, but it still counts toward numCombine.
                    if (tempExp != 0) {
                        double test = Math.Pow(Convert.ToDouble(numObs) - tempExp, 2) / tempExp;
                        chi += test;
                    }
                    numCombine++;
                    tempExp = 0;
                    numObs = 0;
                }
            }
            setStat(VStatItem.ChiSqrValue, chi);
            // Degrees of freedom are the combined cells minus 3, with a floor of 1. Seven cells
            // give 4; four or fewer give 1.
            if (numCombine - 3 > 1)
                numCombine -= 3;
            else
                numCombine = 1;
            // The hypothesis is Accepted when chi does not exceed ChiVal(degrees of freedom, 5),
            // and Rejected otherwise.
            if (chi <= DRANERELMath.ChiVal(numCombine, 5))
                setStat(VStatItem.ChiSqrHypothesis, StatsStr.Accepted);
            else
                setStat(VStatItem.ChiSqrHypothesis, StatsStr.Rejected);
        }
        /// <summary>
        /// Builds the expected count for each cell by integrating the eFrag density with Simpson's
        /// rule and scaling by GoodValues. Cells are contiguous from min because curVal carries on
        /// from one cell into the next.
        /// </summary>
        double[] chiSqrArray(double min, double cellWidth, int numCells) {
            double[] area = new double[numCells];
            //get slices for each cell
            int printSlices = 0;
            double std = 0;
            if (isDbl(VStatItem.StdDeviationSSD)) {
                std = cDbl(VStatItem.StdDeviationSSD);
                if (std != 0) {
                    // Slices per cell are 2 * round(cellWidth / std) + 2. Convert.ToInt32 rounds
                    // halves to even, so a width of 0.5 SD gives 2 slices and a width of 3 SD
                    // gives 8. A missing or zero std, or a ratio of 16383 or more, falls back to
                    // 32768 slices.
                    if (cellWidth / std < 16383)
                        printSlices = 2 * Convert.ToInt32(cellWidth / std) + 2;
                }
            }
            if (printSlices == 0)
                printSlices = 32768;

            double slice = cellWidth / Convert.ToDouble(printSlices);
            double curVal = min;
            double goodVals = cDbl(VStatItem.GoodValues);
            double mean = cDbl(VStatItem.Mean);
            int dist = cInt(VStatItem.Distribution);
            double a1 = 0;
            double a2 = 0;
            // The shape offsets A1 and A2 are read only for non-normal distributions; the normal
            // branch of eFrag ignores them.
            if (dist != 1) {
                a1 = cDbl(VStatItem.A1);
                a2 = cDbl(VStatItem.A2);
            }
            for (int ctCells = 0; ctCells < numCells; ctCells++) {
                double temp = 0;
                double cur = eFrag(curVal, std, mean, a1, a2, dist);
                for (int ctSlices = 0; ctSlices < printSlices; ctSlices++) {
                    double half = eFrag(curVal + slice / 2, std, mean, a1, a2, dist);
                    curVal += slice;
                    double next = eFrag(curVal, std, mean, a1, a2, dist);
                    // Simpson's rule over one slice: width * (f(left) + 4 f(midpoint) + f(right))
                    // / 6.
                    temp += slice * (cur + 4 * half + next) / 6.0;
                    cur = next;
                }
                area[ctCells] = goodVals * temp;
            }
            return area;
        }
        double cDbl(VStatItem statItem) {
            return Convert.ToDouble(StatValue(statItem));
        }
        int cInt(VStatItem statItem) {
            return Convert.ToInt32(StatValue(statItem));
        }
        /// <summary>
        /// For distribution 1 it returns the normal density at xVal. Any other distribution gets a
        /// uniform density of 1 / (a2 - a1) on [mean + a1, mean + a2) and 0 elsewhere.
        /// </summary>
        double eFrag(double xVal, double std, double mean, double a1, double a2, int dist) {
            if (dist == 1) {
                if (std != 0) {
                    double temp = -Math.Pow((xVal - mean) / std, 2) / 2;
                    // The exponent is clamped at -50, which is 10 standard deviations out, so
                    // points farther away keep the small density found at 10 SD.
                    if (temp < -50)
                        temp = -50;
                    return Math.Exp(temp) / std / 2.506628274631;
                    //sqrt(2 pi)
                } else
                    return 0;
            } else {
                if (xVal >= a1 + mean && xVal < a2 + mean) {
                    return 1 / (a2 - a1);
                } else
                    return 0;
            }
        }
        /// <summary>
        /// Counts each non-outlier DATA value into cell floor((x - min) / cellWidth), with the
        /// ratio capped at 32767. Values below min are dropped.
        /// </summary>
        int[] chiSqrSort(double min, double cellWidth, int numCells) {
            bool betweenLowHi;
            bool betweenLowHiCells;
            int[] chiArr = new int[numCells];
            bool equalsStd = false;
            int equalsIndex = 0;
            double dbl_INDUS = 0;
            if (isDbl(VStatItem.Std_INDUS)) {
                dbl_INDUS = cDbl(VStatItem.Std_INDUS);
                for (int ct = 0; ct < chiArr.Length; ct++) {
                    // Looks for a cell's upper boundary that equals Std_INDUS exactly, so that a
                    // value lying on that boundary can be kept in the lower cell.
                    if (dbl_INDUS == min + cellWidth * Convert.ToDouble(ct + 1)) {
                        equalsStd = true;
                        equalsIndex = ct + 1;
                    }
                }
            }

            string subSize = VDataColumn.SUBSIZE.ToString();
            string outlierCol = VDataColumn.Outlier.ToString();
            foreach (DataRow row in data.Rows) {
                // Reads DATA1 up to this row's SUBSIZE. The casts require SUBSIZE and Outlier to
                // be stored as ints and the DATA columns as doubles.
                int MaxCols = (int)row[subSize];
                for (int ctCols = 1; ctCols <= MaxCols; ctCols++) {
                    if (notDBNull(row["DATA" + ctCols.ToString()])) {
                        double curNum = (double)row["DATA" + ctCols.ToString()];
                        double curIndex = minimumDbl((curNum - min) / cellWidth, 32767);
                        int cell = Convert.ToInt32(Math.Floor(curIndex));
                        // A fractional part above .99 moves the value up one cell, so a value just
                        // short of a boundary counts with the boundary. With min 0 and width 2,
                        // the value 3.999 gives 1.9995 and lands in cell 2.
                        if (curIndex - Math.Floor(curIndex) > .99)
                            cell++;
                        // A value exactly equal to Std_INDUS that sits on the matching boundary is
                        // moved back down one cell.
                        if (equalsStd && cell == equalsIndex && curNum == dbl_INDUS)
                            cell--;
                        betweenLowHi = curNum >= min;
                        betweenLowHiCells = cell <= numCells;
                        if (betweenLowHi && betweenLowHiCells && (int)row[outlierCol] == 0) //and not an outlier
                            chiArr[cell]++;
                    }
                }
            }
            return chiArr;
        }
        /// <summary>
        /// Returns the smaller of two doubles; the overload taking a VStatItem below compares
        /// against a stored stat instead.
        /// </summary>
        double minimumDbl(double d1, double d2) {
            if (d1 > d2)
                return d2;
            else
                return d1;
        }
        /// <summary>	Calculates Chi-Square min, maximum and cells.  if these exist in
        ///             stats. </summary>
        /// <param name="min">     	[out] The minimum. </param>
        /// <param name="cellWidth">	Width of the cell. </param>
        /// <param name="numCells">	Number of cells. </param>
        void chiSqrScale(out double min, out double cellWidth, out int numCells) {
            //Get stdev
            double deviations = 3;
            // The span starts at mean +- 3 SD, or +- 4 SD for distribution 1. With mean 10 and SD
            // 1 under distribution 1 the span is 6..14. If SD or Mean is missing, the sentinels
            // leave the observed extremes to set the span.
            if (isInt(VStatItem.Distribution) && cInt(VStatItem.Distribution) == 1)
                deviations = 4;

            min = double.MaxValue;
            double max = double.MinValue;
            if (isDbl(VStatItem.StdDeviationSSD) && isDbl(VStatItem.Mean)) {
                double stdDev = cDbl(VStatItem.StdDeviationSSD);
                double xBar = cDbl(VStatItem.Mean);
                min = xBar - stdDev * deviations;
                max = xBar + stdDev * deviations;
            }
            // Widens the span to cover the observed minimum and maximum values. Distributions 4,
            // 7, 8 and 9 also widen it to the 4-SD limits.
            min = minimumDbl(min, VStatItem.MinimumValue);
            max = maximumDbl(max, VStatItem.MaximumValue);
            string dist = StatStr(VStatItem.Distribution);
            if (dist == "4" || dist == "7" || dist == "8" || dist == "9") {
                min = minimumDbl(min, VStatItem.MeanMinus4SD);
                max = maximumDbl(max, VStatItem.MeanPlus4SD);
            }
            int numVals = cInt(VStatItem.TotalValues);
            // MaxCells derives a cap on the cell count from TotalValues; Scale then adjusts min,
            // max and the cell width within that cap. One cell is added to the resulting count
            // afterwards.
            int maxPlusOne = DRANERELMath.MaxCells(numVals);
            DRANERELMath.Scale(ref min, ref max, out cellWidth, out numCells, maxPlusOne - 1);
            numCells = numCells + 1;
        }
        /// <summary>
        /// Returns the stat's value when it is a double larger than max; otherwise max is returned
        /// unchanged.
        /// </summary>
        double maximumDbl(double max, VStatItem statItem) {
            if (isDbl(statItem) && cDbl(statItem) > max)
                return cDbl(statItem);
            else
                return max;
        }
        /// <summary>
        /// Returns the stat's value when it is a double smaller than min; otherwise min is returned
        /// unchanged.
        /// </summary>
        double minimumDbl(double min, VStatItem statItem) {
            if (isDbl(statItem) && cDbl(statItem) < min)
                return cDbl(statItem);
            else
                return min;
        }

        /// <summary>	Calculates the cumulative sum stat. </summary>
        void calcCuSum() {
            object objSigma = new NA();
            // Retr_CuSum_L chooses sigma from Std_INDUG (0), Std_SUBUG (1) or Std_INDUS (2). Any
            // other value, or a non-int, leaves NA, and NA makes all four results NA.
            if (StatValue(VStatItem.Retr_CuSum_L) is int) {
                switch (cInt(VStatItem.Retr_CuSum_L)) {
                    case 0:
                        objSigma = StatValue(VStatItem.Std_INDUG);
                        break;
                    case 1:
                        objSigma = StatValue(VStatItem.Std_SUBUG);
                        break;
                    case 2:
                        objSigma = StatValue(VStatItem.Std_INDUS);
                        break;
                }
            }
            object objTarget = StatValue(VStatItem.Std_TARGETX);

            // The chosen value must be a double above the target. The acceptance limit is its
            // distance above the target.
            if (objSigma is double && objTarget is double && Convert.ToDouble(objSigma) > Convert.ToDouble(objTarget)) {
                //get info
                double target = Convert.ToDouble(objTarget);
                double sigma = Convert.ToDouble(objSigma) - target;
                setStat(VStatItem.CuSumAcceptanceLimit, sigma);
                if (isDbl(VStatItem.Retr_CuSum_k)) {
                    double sigk = cDbl(VStatItem.Retr_CuSum_k);
                    // The start value is limit * k, and C1 and C2 lie k * limit / h below and
                    // above the target. For target 10, INDUG 12, k 0.5 and h 4: limit 2, start 1,
                    // offset 0.25, C1 9.75 and C2 10.25.
                    setStat(VStatItem.CuSumStartValue, sigma * sigk);
                    // A missing or zero h leaves C1 and C2 as NA, which avoids dividing by zero.
                    if (isDbl(VStatItem.Retr_CuSum_h) && cDbl(VStatItem.Retr_CuSum_h) != 0) {
                        double sigh = cDbl(VStatItem.Retr_CuSum_h);
                        double tempAlter = sigk * sigma / sigh;
                        setStat(VStatItem.CuSumC1, target - tempAlter);
                        setStat(VStatItem.CuSumC2, target + tempAlter);
                    } else {
                        setStat(VStatItem.CuSumC1, new NA());
                        setStat(VStatItem.CuSumC2, new NA());
                    }
                } else {
                    setStat(VStatItem.CuSumStartValue, new NA());
                    setStat(VStatItem.CuSumC1, new NA());
                    setStat(VStatItem.CuSumC2, new NA());
                }
            } else {
                setStat(VStatItem.CuSumAcceptanceLimit, new NA());
                setStat(VStatItem.CuSumStartValue, new NA());
                setStat(VStatItem.CuSumC1, new NA());
                setStat(VStatItem.CuSumC2, new NA());
            }
        }

        /// <summary>	Calculates the data in control stat. </summary>
        void calcDataInControl() {
            // The checks run in order: no rows gives NA, any excluded subgroup gives false, and
            // otherwise the outlier search decides unless Retr_ExcludeOutliers is "2", which gives
            // true.
            if (data.Rows.Count == 0)
                setStat(VStatItem.DataInControl, new NA());
            else if (isInt(VStatItem.ExcludedSubgroups) && cInt(VStatItem.ExcludedSubgroups) > 0)
                setStat(VStatItem.DataInControl, false);
            else if (StatValue(VStatItem.Retr_ExcludeOutliers).ToString() != "2")
                setStat(VStatItem.DataInControl, !foundOuts(true));
            else
                setStat(VStatItem.DataInControl, true);
        }

        /// <summary>	Calculates the degrees of freedom stat. </summary>
        void calcDegreesOfFreedom() {
            object dof = new NA();
            // With a fixed subgroup size of 1, the result is GoodValues - 1. With a fixed size n
            // other than 1, it is GoodSubgroups * (n - 1).
            if (isInt(VStatItem.SubSize)) {
                int num = cInt(VStatItem.SubSize);
                if (num == 1) {
                    if (isInt(VStatItem.GoodValues)) {
                        int goodVals = cInt(VStatItem.GoodValues);
                        dof = goodVals - 1;
                    }
                } else {
                    if (isInt(VStatItem.GoodSubgroups)) {
                        int goodSubs = cInt(VStatItem.GoodSubgroups);
                        dof = goodSubs * (num - 1);
                    }
                }
            } else {
                // When SubSize is not an int, each row whose ActualSubSize is above 1 adds its
                // size minus 1, and rows of size 1 are pooled as one group worth their count minus
                // 1. Sizes 5, 5, 1, 1, 1 give 4 + 4 + 2 = 10. This path looks at every row,
                // outliers included.
                int numIndiv = 0;
                int dofSubgroups = 0;
                string actSubSize = VDataColumn.ActualSubSize.ToString();
                foreach (DataRow row in data.Rows) {
                    if (row[actSubSize] is int) {
                        int sub = Convert.ToInt32(row[actSubSize]);
                        if (sub == 1)
                            numIndiv++;
                        else if (sub > 1)
                            dofSubgroups += sub - 1;
                    }
                }
                if (numIndiv > 0)
                    dofSubgroups += numIndiv - 1;
                dof = dofSubgroups;
            }
            setStat(VStatItem.DegreesOfFreedom, dof);
        }

        /// <summary>	Calculates the group or anchor stat. </summary>
        void calcGroupAnchor() {
            string anchor = VDataColumn.Anchor.ToString();
            // Counts the rows flagged as anchors; this count does not depend on whether grouping
            // is active.
            int anchorCt = (int)data.Compute("Count(" + anchor + ")", anchor + " = True");
            setStat(VStatItem.TotalAnchorPoints, anchorCt);

            // && binds tighter than ||, so groups are counted when grouping is on, or when the VSS
            // add-group setting is true and the subgroup size varies. Groups are the NewGroup
            // flags plus one, because the first group has no flag.
            if (data.Rows.Count > 0 && (grpOK() || Convert.ToBoolean(StatValue(VStatItem.Retr_VSS_AddGroup)) && isTrue(VStatItem.VaryingSubsize))) {
                string newGrp = VDataColumn.NewGroup.ToString();
                int newGrpCt = (int)data.Compute("Count(" + newGrp + ")", newGrp + " = True");
                setStat(VStatItem.DataGroups, newGrpCt + 1);
            } else
                setStat(VStatItem.DataGroups, new NA());
        }

        /// <summary>	Grp ok. </summary>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        bool grpOK() {
            // Grouping counts as on whenever Retr_Group is non-null and not the int 0, so a
            // non-int setting also turns it on.
            return StatValue(VStatItem.Retr_Group) != null && !(isInt(VStatItem.Retr_Group) && cInt(VStatItem.Retr_Group) == 0);
        }

        /// <summary>	Calculates the values not bypassed stat. </summary>
        void calcValuesNotBypassed() {
            // The not-bypassed total is TotalValues minus BypassedValues, and NA unless both are
            // ints.
            if (isInt(VStatItem.TotalValues) && isInt(VStatItem.BypassedValues))
                setStat(VStatItem.TotalValuesNotByp, cInt(VStatItem.TotalValues) - cInt(VStatItem.BypassedValues));
            else
                setStat(VStatItem.TotalValuesNotByp, new NA());

            double minVal = double.MaxValue;
            double maxVal = double.MinValue;
            if (data.Rows.Count > 0) {
                // Rows whose Outlier is 0 or more are included; the same filter limits both the
                // column count and the min and max below.
                string filterString = VDataColumn.Outlier.ToString() + " >= 0";
                int MaxCols = 0;
                object maxObj = data.Compute("Max(" + VDataColumn.ActualSubSize.ToString() + ")", filterString);
                if (maxObj is int) MaxCols = Convert.ToInt32(maxObj);
                string DataX = VDataColumn.DATA1.ToString();
                // Trims the final digit from DATA1 to get the column prefix that the loop numbers
                // 1..MaxCols.
                DataX = DataX.Substring(0, DataX.Length - 1); //should then = DATA
                for (int i = 1; i <= MaxCols; i++) {
                    object objMinVal = data.Compute("Min(" + DataX + i.ToString() + ")", filterString);
                    if (objMinVal is double)
                        if (Convert.ToDouble(objMinVal) < minVal)
                            minVal = Convert.ToDouble(objMinVal);
                    object objMaxVal = data.Compute("Max(" + DataX + i.ToString() + ")", filterString);
                    if (objMaxVal is double)
                        if (Convert.ToDouble(objMaxVal) > maxVal)
                            maxVal = Convert.ToDouble(objMaxVal);
                }
            }
            // The starting values act as "nothing found" markers, so a range with no doubles
            // reports NA. OverallRange needs both a minimum and a maximum.
            if (minVal == double.MaxValue)
                setStat(VStatItem.MinimumValueNotByp, new NA());
            else
                setStat(VStatItem.MinimumValueNotByp, minVal);
            if (maxVal == double.MinValue)
                setStat(VStatItem.MaximumValueNotByp, new NA());
            else
                setStat(VStatItem.MaximumValueNotByp, maxVal);
            if (maxVal != double.MinValue && minVal != double.MaxValue)
                setStat(VStatItem.OverallRange, maxVal - minVal);
            else
                setStat(VStatItem.OverallRange, new NA());
        }

        /// <summary>	Calculates the subgroups not bypassed stat. </summary>
        void calcSubgroupsNotBypassed() {
            // The not-bypassed subgroup total is TotalSubgroups minus BypassedSubgroups, and NA
            // unless both are ints.
            if (isInt(VStatItem.TotalSubgroups) && isInt(VStatItem.BypassedSubgroups))
                setStat(VStatItem.TotalSubgroupsNotByp, cInt(VStatItem.TotalSubgroups) - cInt(VStatItem.BypassedSubgroups));
            else
                setStat(VStatItem.TotalSubgroupsNotByp, new NA());
            string xBar = VDataColumn.XBar.ToString();
            string filterString = VDataColumn.Outlier.ToString() + " >= 0";
            // The XBar and range extremes both use the Outlier >= 0 filter, so they cover the same
            // rows as the value extremes above.
            setMinMax(xBar, filterString, VStatItem.MinimumSubgroupNotByp, VStatItem.MaximumSubgroupNotByp);
            setMinMax(rangeColumn(), filterString, VStatItem.MinimumRangeNotByp, VStatItem.MaximumRangeNotByp);
        }
    }

}
