/*
 * Formats statistic values for display, stores the min/max range of the charted column, exports
 * statistic labels with their values, and builds the cached Pareto detail table. ParetoDetail
 * builds the table once and keeps it in the paretoDetail field. buildParetoDetail lays out the
 * columns through prepDetail, then groups the rows of the shared data table by defect name or by a
 * chosen column, summing counts and costs into per-category arrays. When DPM is summed across
 * processes, additiveSetVals and additiveSums keep a second per-process tally that is folded in
 * each time the process changes. finishDetail then fills the percentage, sigma and yield columns
 * from the overall totals, using formatDbl for the sigma text.
 */
using System;
using System.Collections;
using JalleRio;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;
using JalleRio.Properties;
using JalleRio.Retrieval;
using JalleRio.Scripting.Stats;
using JalleRio.Scripting;

namespace JalleRio
{
    public partial class DStats : IStats, IRecordConsumer<DMSRecord>
	{
        /// <summary>
        /// Turns a number into display text according to its kind. Counts, and PPM values of 100 or
        /// more, get no decimals. Cost uses the current culture's currency format with its own
        /// decimal count and no group separator. Percent is handed to the shared percent formatter.
        /// Every other kind, including PPM below 100, uses the general decimal count from the stats
        /// or the retrieval defaults.
        /// </summary>
        private string formatDbl(double dbl, FormatType fType)
        {
            if (fType == FormatType.Count || (fType == FormatType.PPM && dbl >= 100))
            {
                return dbl.ToString("0");
            }

            // The cost decimal count comes from Retr_CostNumDec when that stat holds an integer,
            // otherwise from the retrieval default for CostNumDec.
            if (fType == FormatType.Cost)
            {
                int numdecs;
                if (isInt(DStatItem.Retr_CostNumDec))
                {
                    numdecs = cInt(DStatItem.Retr_CostNumDec);
                }
                else
                {
                    numdecs = Convert.ToInt32(defaultRetr(DRetrItem.CostNumDec.ToString(), true));
                }

                // The current culture's format info is cloned so that changing its decimal digits
                // and group separator does not alter the shared current-culture instance.
                var cultinfo = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.CurrentInfo.Clone();
                cultinfo.CurrencyDecimalDigits = numdecs;
                cultinfo.CurrencyGroupSeparator = string.Empty;
                return string.Format(cultinfo, "{0:c}", dbl);
            }

            if (fType == FormatType.Percent)
            {
                return DRANERELStrings.FormatPercent(dbl);
            }

            // This general decimal count is used for sigma and for any kind not handled above.
            int numdec = 0;
            if (isInt(DStatItem.Retr_NumDec))
            {
                numdec = cInt(DStatItem.Retr_NumDec);
            }
            else
            {
                numdec = Convert.ToInt32(defaultRetr(DRetrItem.NumDec.ToString(), true));
            }

            string dblFormat;

            // Builds a fixed-decimal pattern, for example numdec 3 gives "0.000", while 0 gives
            // "0".
            if (numdec > 0)
            {
                dblFormat = "0." + new string('0', numdec);
            }
            else
            {
                dblFormat = "0";
            }

            // Sigma is clamped to the range 1.5 to 6 for display, so values outside it are shown
            // as bounds.
            if (fType == FormatType.Sigma)
            {
                if (dbl < 1.5)
                {
                    // With no decimals, the pattern "0" would round 1.5 to "2", so the bound is
                    // written out literally.
                    if (numdec == 0)
                    {
                        return "< 1.5";
                    }

                    // With decimals the bound keeps the usual precision, for example numdec 2
                    // gives "< 1.50".
                    return "< " + 1.5.ToString(dblFormat);
                }

                if (dbl > 6)
                {
                    // A sigma of 7.2 with two decimals is shown as "> 6.00".
                    return "> " + 6.ToString(dblFormat);
                }
            }

            return dbl.ToString(dblFormat);
        }

        /// <summary>
        /// Stores the min and max over every data row of the column that matches the chart data
        /// type: p, u, NCU for np, and SUMDEFECTS for c. Any other type leaves the column empty,
        /// and both values are then stored as NA.
        /// </summary>
        private void calcMinMax()
        {
            string dType = StatStr(DStatItem.DataType);
            string col = string.Empty;
            if (dType == "p")
            {
                col = DDataColumn.p.ToString();
            }
            if (dType == "u")
            {
                col = DDataColumn.u.ToString();
            }
            if (dType == "np")
            {
                col = DDataColumn.NCU.ToString();
            }
            if (dType == "c")
            {
                col = DDataColumn.SUMDEFECTS.ToString();
            }
            setMinMax(col, string.Empty, DStatItem.MinimumValue, DStatItem.MaximumValue);
        }
        /// <summary>
        /// Does the same as calcMinMax, but only over rows whose Outlier column is 0, and stores
        /// the results in the included-range stats.
        /// </summary>
        private void calcMinMaxGood()
        {
            string dType = StatStr(DStatItem.DataType);
            string where = DDataColumn.Outlier.ToString() + " = 0";
            string col = string.Empty;
            if (dType == "p")
            {
                col = DDataColumn.p.ToString();
            }
            if (dType == "u")
            {
                col = DDataColumn.u.ToString();
            }
            if (dType == "np")
            {
                col = DDataColumn.NCU.ToString();
            }
            if (dType == "c")
            {
                col = DDataColumn.SUMDEFECTS.ToString();
            }
            setMinMax(col, where, DStatItem.MinimumIncluded, DStatItem.MaximumIncluded);
        }
        /// <summary>
        /// Runs DataTable.Compute aggregates for the column and filter, and stores each result into
        /// the given stat items. A result that isDbl rejects, including the null kept when no
        /// column is given, is stored as NA instead.
        /// </summary>
        private void setMinMax(string col, string filter, DStatItem min, DStatItem max)
        {
            object obj = null;
            if (col.Length > 0)
            {
                obj = data.Compute("Min(" + col + ")", filter);
            }
            if (!isDbl(obj))
            {
                obj = new NA();
            }
            setStat(min, obj);
            // When no column is given, obj is still the NA from the first step, so max also
            // becomes NA.
            if (col.Length > 0)
            {
                obj = data.Compute("Max(" + col + ")", filter);
            }
            if (!isDbl(obj))
            {
                obj = new NA();
            }
            setStat(max, obj);
        }

        /// <summary>
        /// Writes the sorted label and value lines to the named file, one per line. An empty file
        /// name writes nothing.
        /// </summary>
        public void CompleteResults(string fileName)
        {
            if (fileName.Length > 0)
            {
                List<string> lines = CompleteResults();
                StreamWriter sw = new StreamWriter(fileName);
                foreach (string line in lines)
                {
                    sw.WriteLine(line);
                }
                sw.Close();
            }
        }
        /// <summary>
        /// Makes one "label&lt;tab&gt;value" line for each built-in statistic in DStatItem and
        /// sorts the lines by text, which in effect orders them by label.
        /// </summary>
        public List<string> CompleteResults()
        {
            List<string> returnVal = new List<string>();
            foreach (DStatItem stat in Enum.GetValues(typeof(DStatItem)))
            {
                returnVal.Add(StatLabel(stat) + DRANERELStrings.Tab() + StatStr(stat));
            }
            returnVal.Sort();
            return returnVal;
        }

        /// <summary>
        /// Any index that is defined in DStatItem counts as existing. Otherwise the custom
        /// statistics read through ado are searched for a matching Index.
        /// </summary>
        public static bool StatExists(int index, HSIADO ado, DRANERELSystem sys)
        {
            if (Enum.IsDefined(typeof(DStatItem), index))
            {
                return true;
            }

            // This reads every custom statistic each time it is called, and only when the index is
            // not a built-in one.
            var stats = CustomStat.Reader.AllStats(ado, false, false);

            foreach (var stat in stats)
            {
                if (stat.Index == index)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the index against the main connection held in the options.
        /// </summary>
        public bool StatExists(int index)
        {
            return StatExists(index, options.Main.ado, options.Main.sys);
        }

        /// <summary>
        /// Asks for a label that depends on the opportunities flag and the data type. If reading or
        /// converting those values throws, the plain label for the item is used instead.
        /// </summary>
        public string StatLabel(DStatItem stat)
        {
            try
            {
                return statLabels.LabelDMS(stat, Convert.ToBoolean(StatValue(DStatItem.Retr_Opportunities)), StatStr(DStatItem.DataType));
            }
            catch (Exception) { }

            return statLabels.LabelDMS(stat);
        }
        /// <summary>
        /// Indexes below 1000 are cast to built-in DStatItem values. Higher indexes are looked up
        /// by number in the label source.
        /// </summary>
        public string StatLabel(int index)
        {
            if (index < 1000)
            {
                return StatLabel((DStatItem)index);
            }
            return statLabels.LabelDMS(index);
        }

        /// <summary>
        /// Builds the Pareto detail table on first request and returns the same cached table
        /// afterwards, until the paretoDetail field is cleared.
        /// </summary>
        public DataTable ParetoDetail()
        {
            if (paretoDetail == null)
            {
                buildParetoDetail();
            }

            return paretoDetail;
        }
        /// <summary>
        /// Aggregates the data rows into one Pareto row per category and then sorts the rows by
        /// defect count. With no usable grouping column, each category is a defect name taken from
        /// the DEFECTn/DEFECTCNTn slot pairs. Otherwise each category is a distinct value of the
        /// chosen column.
        /// </summary>
        private void buildParetoDetail()
        {
            string cat = DDetailColumn.Category.ToString();
            string dfcts = DDetailColumn.SUMDEFECTS.ToString();
            string ncu = DDetailColumn.NCU.ToString();
            string opp = DDetailColumn.NUMOPP.ToString();
            string ss = DDetailColumn.SSIZE.ToString();
            string ncuCost = DDetailColumn.NCUCOST.ToString();
            string defPpm = DDetailColumn.DefectCost.ToString();
            string dpm = DDetailColumn.Dpm.ToString();
            string ppm = DDetailColumn.Ppm.ToString();
            string ncuPctCost = DDetailColumn.PctOfTotalNCUCost.ToString();
            string procCol = DDataColumn.PROCESS.ToString();
            string unitCostCol = DDataColumn.UnitCost.ToString();

            string occ = DDetailColumn.Occurrences.ToString();
            // partPareto sums DPM and PPM process by process, so it needs the
            // Retr_DPMAcrossProcess setting and a PROCESS column in the data.
            bool partPareto = cInt(DStatItem.Retr_DPMAcrossProcess) == 1 && data.Columns.Contains(procCol);
            string groupCol = string.Empty;
            // long.TryParse sets sort to 0 when parsing fails, so the starting value of 2 holds
            // only until that call.
            long sort = 2;
            // Maps the Pareto sort code to a grouping column: 0 is PROCESS, 1 is PARTNO, 3 is
            // EVENT, -4 is CAUSE, -5 is ACTIONTAKEN. A code above 3 is a numbered UDL column, for
            // example 4 gives UDL1 and 6 gives UDL3. Code 2, any other code, or a column missing
            // from the data leaves groupCol empty, and that selects the defect-name Pareto.
            if (long.TryParse(StatValue(DStatItem.Retr_ParetoSort).ToString(), out sort))
            {
                if (sort == 0)
                {
                    if (data.Columns.Contains(procCol))
                    {
                        groupCol = procCol;
                    }
                }
                else if (sort == 1)
                {
                    if (data.Columns.Contains(DDataColumn.PARTNO.ToString()))
                    {
                        groupCol = DDataColumn.PARTNO.ToString();
                    }
                }
                else if (sort == 3)
                {
                    if (data.Columns.Contains(DDataColumn.EVENT.ToString()))
                    {
                        groupCol = DDataColumn.EVENT.ToString();
                    }
                }
                else if (sort == -4)
                {
                    if (data.Columns.Contains(VDataColumn.CAUSE.ToString()))
                    {
                        groupCol = VDataColumn.CAUSE.ToString();
                    }
                }
                else if (sort == -5)
                {
                    if (data.Columns.Contains(VDataColumn.ACTIONTAKEN.ToString()))
                    {
                        groupCol = VDataColumn.ACTIONTAKEN.ToString();
                    }
                }
                else if (sort > 3)
                {
                    if (data.Columns.Contains("UDL" + (sort - 3)))
                    {
                        groupCol = "UDL" + (sort - 3);
                    }
                }
            }
            // The table's column positions are fixed. 0 is the category, 1 to 8 hold the raw sums
            // (defects, NCU, opportunities, sample size, NCU cost, DPM, PPM, defect cost), and
            // prepDetail appends positions 9 to 17. The position-based indexing below relies on
            // this order.
            paretoDetail = new DataTable();
            paretoDetail.Columns.Add(cat, typeof(string));
            paretoDetail.Columns.Add(dfcts, typeof(double));
            paretoDetail.Columns.Add(ncu, typeof(double));
            paretoDetail.Columns.Add(opp, typeof(double));
            paretoDetail.Columns.Add(ss, typeof(double));
            paretoDetail.Columns.Add(ncuCost, typeof(double));
            paretoDetail.Columns.Add(dpm, typeof(double));
            paretoDetail.Columns.Add(ppm, typeof(double));
            paretoDetail.Columns.Add(defPpm, typeof(double));
            // prepDetail must run before cols is read, so that the count includes the nine derived
            // columns, giving 18 in total.
            prepDetail(ref paretoDetail);
            int cols = paretoDetail.Columns.Count;

            // Each category holds cols-1 values. Array index i fills table column i+1, so [0] is
            // defects, [1] NCU, [2] opportunities, [3] sample size, [4] NCU cost, [7] defect cost
            // and [16] occurrences.
            Dictionary<string, double?[]> returnVal = new Dictionary<string, double?[]>();

            // Counts the consecutive DEFECTn/DEFECTCNTn pairs that start at 1. A gap in the
            // numbering ends the count.
            int numDefectCols = 0;
            while (data.Columns.Contains("DEFECT" + (numDefectCols + 1)) && data.Columns.Contains("DEFECTCNT" + (numDefectCols + 1)))
            {
                numDefectCols++;
            }

            // In process mode the rows are sorted by process, so each process's rows are
            // contiguous. additiveSetVals depends on this to see each process change only once.
            DataRow[] drs;
            if (partPareto)
            {
                drs = data.Select(string.Empty, procCol);
            }
            else
            {
                drs = data.Select(string.Empty, string.Empty);
            }

            string catItem = string.Empty;
            string lastProc = string.Empty;
            // Seeding lastProc with the first row's process stops the first row from being treated
            // as a process change.
            if (partPareto && drs.Length > 0)
            {
                lastProc = drs[0][procCol].ToString();
            }
            Dictionary<string, double?[]> partRet = new Dictionary<string, double?[]>();
            double tmp, ncuVal, partOpp, ssVal, unCost;
            // totOpp holds the opportunities of the current process while rows are scanned. It is
            // cleared at every process flush, and after the loop it is reused for the totals.
            double? totOpp = null;
            bool noGroup = groupCol.Length == 0;

            // When the defect-name Pareto is built although another sort was requested, the stored
            // ParetoSort setting is changed to 2 so that it matches the table actually produced.
            if (noGroup)
            {
                if (sort != 2)
                {
                    if (options.RetrievalInfo.ContainsKey(DRetrItem.ParetoSort.ToString()))
                    {
                        options.RetrievalInfo[DRetrItem.ParetoSort.ToString()] = 2;
                    }
                    else
                    {
                        options.RetrievalInfo.Add(DRetrItem.ParetoSort.ToString(), 2);
                    }
                }
            }

            foreach (DataRow dr in drs)
            {
                if (noGroup)
                {
                    // Reads the row's defect slots in order and stops at the first slot whose
                    // count is not positive, so any later slots in that row are ignored.
                    for (int x = 1; x <= numDefectCols; x++)
                    {
                        tmp = 0;
                        double.TryParse(dr["DEFECTCNT" + x].ToString(), out tmp);
                        if (tmp > 0)
                        {
                            // A blank defect name is grouped under the localized Unknown text.
                            catItem = dr["DEFECT" + x].ToString().Trim();
                            if (catItem.Length == 0)
                            {
                                catItem = Resources.Unknown;
                            }
                            if (!returnVal.ContainsKey(catItem))
                            {
                                returnVal.Add(catItem, new double?[cols - 1]);
                            }
                            // Defect counts are added up, and each slot with a positive count adds
                            // one occurrence.
                            returnVal[catItem][0] = safeSum(returnVal[catItem][0], tmp);
                            returnVal[catItem][16] = safeSum(returnVal[catItem][16], 1);

                            if (partPareto)
                            {
                                // In the defect-name Pareto only the defect count goes into the
                                // per-process tally. The missing opportunities are later replaced
                                // by the process total in totOpp.
                                additiveSetVals(ref lastProc, dr[procCol].ToString(), catItem, ref partRet, tmp, null, null, null, ref totOpp);
                            }

                            // The row's NCU cost is shared among its defects in proportion to
                            // their counts. For example, a row costing 30 with 6 total defects
                            // gives a defect with count 2 a share of 10.
                            unCost = 0;
                            if (data.Columns.Contains(ncuCost))
                            {
                                if (double.TryParse(dr[ncuCost].ToString(), out unCost))
                                {
                                    double rowDefects = 0;
                                    double.TryParse(dr[dfcts].ToString(), out rowDefects);
                                    if (rowDefects > 0)
                                    {
                                        returnVal[catItem][4] = safeSum(returnVal[catItem][4], unCost * (tmp / rowDefects));
                                    }
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Opportunities are added once per row, not once per defect slot, to form the
                    // current process's denominator.
                    if (partPareto && double.TryParse(dr[opp].ToString(), out partOpp))
                    {
                        totOpp = (totOpp ?? 0) + partOpp;
                    }
                }
                else
                {
                    tmp = 0;
                    double.TryParse(dr[dfcts].ToString(), out tmp);
                    // Event and UDL values are upper-cased so that values differing only in case
                    // merge. Process, part number, cause and action-taken values keep their case,
                    // because their codes are below 2.
                    if (sort < 2)
                    {
                        catItem = dr[groupCol].ToString().Trim();
                    }
                    else
                    {
                        catItem = dr[groupCol].ToString().ToUpper().Trim();
                    }
                    if (!returnVal.ContainsKey(catItem))
                    {
                        returnVal.Add(catItem, new double?[cols - 1]);
                    }
                    returnVal[catItem][0] = safeSum(returnVal[catItem][0], tmp);
                    // In grouped mode a row adds an occurrence only when it has defects, although
                    // its zero count is still summed.
                    if (tmp > 0)
                    {
                        returnVal[catItem][16] = safeSum(returnVal[catItem][16], 1);
                    }

                    ncuVal = 0;
                    if (data.Columns.Contains(ncu))
                    {
                        double.TryParse(dr[ncu].ToString(), out ncuVal);
                        returnVal[catItem][1] = safeSum(returnVal[catItem][1], ncuVal);
                    }

                    partOpp = 0;
                    if (data.Columns.Contains(opp))
                    {
                        double.TryParse(dr[opp].ToString(), out partOpp);
                        returnVal[catItem][2] = safeSum(returnVal[catItem][2], partOpp);
                    }

                    ssVal = 0;
                    double.TryParse(dr[ss].ToString(), out ssVal);
                    returnVal[catItem][3] = safeSum(returnVal[catItem][3], ssVal);

                    unCost = 0;
                    if (data.Columns.Contains(ncuCost))
                    {
                        if (double.TryParse(dr[ncuCost].ToString(), out unCost))
                        {
                            // With trace cost, cost from a row without NCU is left out of the
                            // NCU-cost sum. Cost from a row with defects is counted as defect
                            // cost.
                            if (!(useTraceCost && ncuVal == 0))
                            {
                                returnVal[catItem][4] = safeSum(returnVal[catItem][4], unCost);
                            }
                            if (useTraceCost && tmp > 0)
                            {
                                returnVal[catItem][7] = safeSum(returnVal[catItem][7], unCost);
                            }
                        }
                    }

                    // In grouped mode the per-process tally gets this row's own opportunities, NCU
                    // and sample size. Opportunities are also added to totOpp, as in the
                    // defect-name branch.
                    if (partPareto)
                    {
                        additiveSetVals(ref lastProc, dr[procCol].ToString(), catItem, ref partRet, tmp, partOpp, ncuVal, ssVal, ref totOpp);
                        if (double.TryParse(dr[opp].ToString(), out partOpp))
                        {
                            totOpp = (totOpp ?? 0) + partOpp;
                        }
                    }

                    // Without trace cost, the defect cost is found from the cached unit cost of
                    // each defect name. For example, 3 defects at 2.5 plus 2 defects at 4 add
                    // 15.5. Names with no cache entry or no positive cost add nothing.
                    if (!useTraceCost)
                    {
                        double defCostSum = 0;
                        for (int x = 1; x <= numDefectCols; x++)
                        {
                            tmp = 0;
                            double.TryParse(dr["DEFECTCNT" + x].ToString(), out tmp);
                            string defName = dr["DEFECT" + x].ToString().Trim();
                            double? defCost = options.DefectCache[defName]?.Cost;
                            if (tmp > 0 && defCost > 0)
                            {
                                defCostSum += tmp * defCost.Value;
                            }
                        }
                        returnVal[catItem][7] = safeSum(returnVal[catItem][7], defCostSum);
                    }
                }
            }
            // The last process is never followed by a change, so its tally is flushed here.
            if (partPareto)
            {
                additiveSums(ref partRet, ref totOpp);
            }

            // In the defect-name Pareto every category uses the total sample size as its
            // opportunities.
            if (noGroup)
            {
                totOpp = Convert.ToDouble(StatValue(DStatItem.TotalSampleSize));
            }

            // When no rows produced a category, paretoDetail stays the empty table from above and
            // finishDetail leaves it unchanged.
            if (returnVal.Count > 0)
            {
                // Clone copies only the columns, so rows can be added with the same layout.
                DataTable retTbl = paretoDetail.Clone();
                foreach (string key in returnVal.Keys)
                {
                    object[] vals = new object[cols];
                    vals[0] = key;
                    for (int x = 1; x < cols; x++)
                    {
                        vals[x] = returnVal[key][x - 1];
                    }

                    if (noGroup)
                    {
                        // Indexes here are table positions: 3 is opportunities, 5 NCU cost, 8
                        // defect cost, 16 the NCU-cost percentage.
                        vals[3] = totOpp;
                        if (useTraceCost)
                        {
                            // With trace cost the category's allotted NCU cost becomes its defect
                            // cost and is also placed in the NCU-cost percentage column.
                            // finishDetail replaces that value with a percentage when the NCU-cost
                            // total is positive.
                            vals[8] = vals[5];
                            vals[16] = vals[8];
                        }
                        else
                        {
                            // Defect cost is the rounded-up-to-now defect sum times the cached
                            // unit cost, for example 12 defects at 2.5 give 30.
                            double? defCost = options.DefectCache[key]?.Cost;
                            if (defCost != null && isDbl(vals[1]))
                            {
                                vals[8] = Convert.ToDouble(vals[1]) * defCost.Value;
                                vals[16] = vals[8];
                            }
                        }
                    }

                    DataRow dr = retTbl.Rows.Add(vals);

                    // Counts are rounded to whole numbers because proportional sums and parsed
                    // values are kept as doubles.
                    if (isDbl(dr[dfcts]))
                    {
                        dr[dfcts] = Math.Round(Convert.ToDouble(dr[dfcts]));
                    }
                    if (isDbl(dr[ss]))
                    {
                        dr[ss] = Math.Round(Convert.ToDouble(dr[ss]));
                    }
                    if (isDbl(dr[ncu]))
                    {
                        dr[ncu] = Math.Round(Convert.ToDouble(dr[ncu]));
                    }

                    // In process mode DPM and PPM are the per-process values summed by
                    // additiveSums, not one overall ratio.
                    if (partPareto)
                    {
                        if (partRet[key][0] != null && isDbl(partRet[key][0]))
                        {
                            dr[dpm] = partRet[key][0];
                        }
                        if (partRet[key][3] != null && isDbl(partRet[key][3]))
                        {
                            dr[ppm] = partRet[key][3];
                        }
                    }
                    else
                    {
                        // Plain DPM is defects per million opportunities, for example 5 defects
                        // over 2,500 opportunities give 2,000. Zero or missing opportunities leave
                        // DPM empty.
                        if (isDbl(dr[dfcts]) && isDbl(dr[opp]) && Convert.ToDouble(dr[opp]) > 0)
                        {
                            dr[dpm] = Convert.ToDouble(dr[dfcts]) / Convert.ToDouble(dr[opp]) * 1000000;
                        }
                        // PPM is nonconforming units per million sampled, for example 3 NCU over
                        // 1,500 units give 2,000.
                        if (isDbl(dr[ncu]) && isDbl(dr[ss]) && Convert.ToDouble(dr[ss]) > 0)
                        {
                            dr[ppm] = Convert.ToDouble(dr[ncu]) / Convert.ToDouble(dr[ss]) * 1000000;
                        }
                    }
                }

                // Sorts by defect count, highest first, with ties broken by category name.
                DataView dv = new DataView(retTbl)
                {
                    Sort = dfcts + " DESC, " + cat + " ASC"
                };
                // ToTable makes a new table whose rows are in the view's sort order, and it
                // replaces the working table.
                paretoDetail = dv.ToTable();

                // Empty bars are added only for the defect-name Pareto, and they go after the
                // sorted rows, so zero-count categories come last.
                if (Convert.ToBoolean(StatValue(DStatItem.Retr_ShowEmptyBars)))
                {
                    if (noGroup)
                    {
                        bool appendOK = true;
                        // Collects the distinct non-null process names in the data, which are used
                        // to look up each process's own defect list.
                        Hashtable procs = new Hashtable();
                        foreach (DataRow dr in data.Rows)
                        {
                            if (data.Columns.Contains(procCol) && notDBNull(dr[procCol]))
                            {
                                lastProc = dr[procCol].ToString();
                                if (!procs.ContainsKey(lastProc))
                                {
                                    procs.Add(lastProc, null);
                                }
                            }
                        }

                        if (procs.Count > 0)
                        {
                            foreach (string key in procs.Keys)
                            {
                                // Every non-empty name in a process's defect list that is not yet
                                // a category gets an all-zero row that keeps the shared
                                // opportunities total.
                                if (options.ProcDefectsDict.TryGetValue(key, out List<string> procDefList))
                                {
                                    foreach (string s in procDefList)
                                    {
                                        if (s.Length > 0)
                                        {
                                            // A process defect list with any non-empty name stops
                                            // the fallback to the full defect cache below.
                                            appendOK = false;
                                            if (!returnVal.ContainsKey(s))
                                            {
                                                DataRow dr = paretoDetail.NewRow();
                                                dr[cat] = s;
                                                for (int i = 1; i < paretoDetail.Columns.Count; i++)
                                                {
                                                    dr[i] = 0;
                                                }
                                                dr[3] = totOpp;
                                                paretoDetail.Rows.Add(dr);
                                                // Adding the name to returnVal stops the same defect
                                                // from being added twice when several processes list
                                                // it.
                                                returnVal.Add(s, null);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // With no process-specific lists, every described defect in the cache that
                        // is not yet a category gets an all-zero row.
                        if (appendOK)
                        {
                            foreach (string s in options.DefectCache.Descriptions)
                            {
                                if (returnVal.ContainsKey(s))
                                {
                                    continue;
                                }
                                DataRow dr = paretoDetail.NewRow();
                                dr[cat] = s;
                                for (int i = 1; i < paretoDetail.Columns.Count; i++)
                                {
                                    dr[i] = 0;
                                }
                                paretoDetail.Rows.Add(dr);
                            }
                        }
                    }
                }
                else
                {
                    // Without empty bars, grouped categories whose defect count is zero after
                    // rounding are removed. Defect-name categories are created only from positive
                    // counts.
                    if (!noGroup)
                    {
                        DataRow[] drs2 = paretoDetail.Select(dfcts + " = 0");
                        foreach (DataRow dr in drs2)
                        {
                            paretoDetail.Rows.Remove(dr);
                        }
                    }
                }
            }

            // finishDetail runs even when no rows were built, and it returns early for an empty
            // table.
            finishDetail(ref paretoDetail);
        }
        /// <summary>
        /// Treats a null running total as the start, so the first addition sets the value instead
        /// of leaving it null.
        /// </summary>
        private static double safeSum(double? dblNull, double val)
        {
            if (dblNull == null)
            {
                return val;
            }
            return (double)dblNull + val;
        }
        /// <summary>
        /// Appends the nine derived columns at positions 9 to 17, in the order buildParetoDetail
        /// indexes them. Occurrences must stay last, at position 17, which is array index 16.
        /// </summary>
        private void prepDetail(ref DataTable detail)
        {
            string pctOfAllDfcts = DDetailColumn.PctOfAllDefects.ToString();
            string pctofAllUnits = DDetailColumn.PctOfAllUnits.ToString();
            string pctOfTotalDefCost = DDetailColumn.PctOfTotalDefectCost.ToString();
            string pctOfTotalCost = DDetailColumn.PctOfTotalCost.ToString();
            string sigma = DDetailColumn.Sigma.ToString();
            string pctOfTotalNCU = DDetailColumn.PctOfTotalNCU.ToString();
            string yield = DDetailColumn.Yield.ToString();
            string pctOfTotalNCUCost = DDetailColumn.PctOfTotalNCUCost.ToString();
            string occ = DDetailColumn.Occurrences.ToString();

            detail.Columns.Add(pctOfAllDfcts, typeof(double));
            detail.Columns.Add(pctofAllUnits, typeof(double));
            detail.Columns.Add(pctOfTotalDefCost, typeof(double));
            detail.Columns.Add(pctOfTotalCost, typeof(double));
            // Sigma is a string column because it holds formatted text such as "< 1.5" rather than
            // a number.
            detail.Columns.Add(sigma, typeof(string));
            detail.Columns.Add(pctOfTotalNCU, typeof(double));
            detail.Columns.Add(yield, typeof(double));
            detail.Columns.Add(pctOfTotalNCUCost, typeof(double));
            detail.Columns.Add(occ, typeof(double));
        }
        /// <summary>
        /// Fills the derived columns of each detail row from the overall statistic totals. A total
        /// that is not a number counts as 0, and any share whose total is 0 is left empty.
        /// </summary>
        private void finishDetail(ref DataTable detail)
        {
            // These data-column names are used to index the detail table, so its column names must
            // match them.
            string dfcts = DDataColumn.SUMDEFECTS.ToString();
            string ncu = DDataColumn.NCU.ToString();
            string ss = DDataColumn.SSIZE.ToString();
            string ncuCost = DDataColumn.NCUCOST.ToString();

            string dpm = DDetailColumn.Dpm.ToString();
            string defPpm = DDetailColumn.DefectCost.ToString();
            string pctOfAllDfcts = DDetailColumn.PctOfAllDefects.ToString();
            string pctOfAllUnits = DDetailColumn.PctOfAllUnits.ToString();
            string pctOfTotalDefCost = DDetailColumn.PctOfTotalDefectCost.ToString();
            string pctOfTotalCost = DDetailColumn.PctOfTotalCost.ToString();
            string sigmaCol = DDetailColumn.Sigma.ToString();
            string pctOfTotalNCU = DDetailColumn.PctOfTotalNCU.ToString();
            string yield = DDetailColumn.Yield.ToString();
            string pctOfTotalNCUCost = DDetailColumn.PctOfTotalNCUCost.ToString();

            if (detail != null && detail.Rows.Count > 0)
            {
                double tmpd = 0;
                object obj;
                obj = StatValue(DStatItem.TotalNCU);
                if (isDbl(obj))
                {
                    tmpd = (double)obj;
                }
                double totNCU = tmpd;

                tmpd = 0;
                obj = StatValue(DStatItem.TotalSampleSize);
                if (isDbl(obj))
                {
                    tmpd = (double)obj;
                }
                double totOpp = tmpd;

                tmpd = 0;
                obj = StatValue(DStatItem.TotalDefects);
                if (isDbl(obj))
                {
                    tmpd = (double)obj;
                }
                double totDefects = tmpd;

                tmpd = 0;
                obj = StatValue(DStatItem.TotalCost);
                if (isDbl(obj))
                {
                    tmpd = (double)obj;
                }
                double totCost = tmpd;

                // With trace cost, the total defect cost is the total NCU cost. Without it, the
                // total is summed from the table's own defect-cost column below.
                double totNCUCost = 0;
                double totdefCost = 0;
                obj = StatValue(DStatItem.TotalNCUCost);
                if (isDbl(obj))
                {
                    totNCUCost = (double)obj;
                    if (useTraceCost)
                    {
                        totdefCost = totNCUCost;
                    }
                }

                if (!useTraceCost)
                {
                    // Sum over a column whose rows are all null returns DBNull, and that leaves
                    // the total at 0.
                    obj = detail.Compute("Sum(" + defPpm + ")", string.Empty);
                    if (obj != DBNull.Value)
                    {
                        totdefCost = Convert.ToDouble(obj);
                    }
                }

                foreach (DataRow dr in detail.Rows)
                {
                    // The share of defects is measured against total defects, for example 30 of
                    // 120 gives 25.
                    if (notDBNull(dr[dfcts]) && totDefects > 0)
                    {
                        dr[pctOfAllDfcts] = ((double)dr[dfcts] / totDefects) * 100;
                    }

                    // The units share divides the category's defects by the total sample size, not
                    // by its NCU.
                    if (notDBNull(dr[dfcts]) && totOpp > 0)
                    {
                        dr[pctOfAllUnits] = ((double)dr[dfcts] / totOpp) * 100;
                    }

                    if (notDBNull(dr[defPpm]) && totdefCost > 0)
                    {
                        dr[pctOfTotalDefCost] = (double)dr[defPpm] / totdefCost * 100;
                    }
                    if (notDBNull(dr[ncuCost]) && totNCUCost > 0)
                    {
                        dr[pctOfTotalNCUCost] = (double)dr[ncuCost] / totNCUCost * 100;
                    }

                    // The share of total cost starts from the category's defect cost.
                    if (notDBNull(dr[defPpm]) && totCost > 0)
                    {
                        dr[pctOfTotalCost] = (double)dr[defPpm] / totCost * 100;
                    }
                    // The dmscost retrieval setting is read for every row. A value of "1" keeps
                    // the share of total cost based on defect cost alone.
                    bool dmsCost = false;
                    if (options.RetrievalInfo.ContainsKey(CfgItem.dmscost.ToString()))
                    {
                        dmsCost = options.RetrievalInfo[CfgItem.dmscost.ToString()].ToString() == "1";
                    }
                    // Otherwise the NCU-cost share replaces the defect-cost share when it is
                    // larger. For example, defect cost 20 and NCU cost 50 with a total of 200 give
                    // 25 rather than 10.
                    if (!useTraceCost && !dmsCost)
                    {
                        if (notDBNull(dr[ncuCost]) && totCost > 0)
                        {
                            double newVal = (double)dr[ncuCost] / totCost * 100;
                            if (!(dr[pctOfTotalCost] is double) || newVal > (double)dr[pctOfTotalCost])
                            {
                                dr[pctOfTotalCost] = newVal;
                            }
                        }
                    }

                    if (notDBNull(dr[ncu]) && totNCU > 0)
                    {
                        dr[pctOfTotalNCU] = (double)dr[ncu] / totNCU * 100;
                    }

                    // Sigma is derived from the row's DPM and is shown with the clamped text of
                    // formatDbl.
                    if (notDBNull(dr[dpm]))
                    {
                        double n = (double)dr[dpm];
                        dr[sigmaCol] = formatDbl((double)sigma(n), FormatType.Sigma);
                    }

                    // Yield is the percentage of sampled units that conform, for example 3 NCU in
                    // 200 sampled gives 98.5. A sample size of zero or less is skipped to avoid
                    // dividing by zero.
                    if (notDBNull(dr[ss]) && (double)dr[ss] > 0 && notDBNull(dr[ncu]))
                    {
                        dr[yield] = (1 - ((double)dr[ncu] / (double)dr[ss])) * 100;
                    }
                }
            }
        }
        /// <summary>
        /// Adds one row's values to the per-process tally of a category. The six slots are: [0]
        /// summed DPM, [1] defects, [2] opportunities, [3] summed PPM, [4] NCU, [5] sample size.
        /// Slots 1, 2, 4 and 5 hold only the current process. A null input leaves its slot
        /// unchanged, so a slot that stays null tells additiveSums to fall back to totalOpp.
        /// </summary>
        private void additiveSetVals(ref string lastProc, string thisProc, string key, ref Dictionary<string, double?[]> dict, double dfcts, double? opp, double? ncu, double? ss, ref double? totalOpp)
        {
            // The new key is added before the flush, and an all-null array passes through
            // additiveSums without change.
            if (!dict.ContainsKey(key))
            {
                dict.Add(key, new double?[6]);
            }

            // A change of process flushes the tallies of every category, not only this key, before
            // this row's values start the new process.
            if (lastProc != thisProc)
            {
                additiveSums(ref dict, ref totalOpp);
                lastProc = thisProc;
            }

            if (dict[key][1] == null)
            {
                dict[key][1] = 0;
            }
            dict[key][1] += dfcts;

            if (opp != null)
            {
                if (dict[key][2] == null)
                {
                    dict[key][2] = 0;
                }
                dict[key][2] += opp;
            }

            if (ncu != null)
            {
                if (dict[key][4] == null)
                {
                    dict[key][4] = 0;
                }
                dict[key][4] += ncu;
            }

            if (ss != null)
            {
                if (dict[key][5] == null)
                {
                    dict[key][5] = 0;
                }
                dict[key][5] += ss;
            }
        }
        /// <summary>
        /// Folds the current process's tallies into the running DPM and PPM of every category, then
        /// clears them. For example, 4 defects over 1,000 opportunities in one process and 1 over
        /// 500 in the next add up to a DPM of 6,000.
        /// </summary>
        private void additiveSums(ref Dictionary<string, double?[]> dict, ref double? totalOpp)
        {
            double? tmp;
            foreach (double?[] args in dict.Values)
            {
                tmp = args[2];
                // Without the category's own opportunities, as in the defect-name Pareto, the
                // process total from totalOpp is used as the denominator.
                if (tmp == null && totalOpp != null)
                {
                    tmp = totalOpp.Value;
                }

                // Categories with no defects, or no positive denominator, add nothing for this
                // process.
                if (args[1] != null && args[1] > 0 && tmp != null && tmp > 0)
                {
                    if (args[0] == null)
                    {
                        args[0] = 0;
                    }
                    args[0] += args[1] / tmp * 1000000;
                }

                // PPM is added only when both NCU and sample size are positive.
                if (args[4] != null && args[4] > 0 && args[5] != null && args[5] > 0)
                {
                    if (args[3] == null)
                    {
                        args[3] = 0;
                    }
                    args[3] += args[4] / args[5] * 1000000;
                }

                // The per-process slots are cleared so that the next process starts from zero,
                // while the summed DPM and PPM slots are kept.
                args[1] = null;
                args[2] = null;
                args[4] = null;
                args[5] = null;
            }
            // Clearing totalOpp lets the caller start summing the next process's opportunities
            // from zero.
            totalOpp = null;
        }

        /// <summary>
        /// Returns the DPU detail table when doingDPU is true and the OEE detail table otherwise,
        /// each built on first request and cached in its own field.
        /// </summary>
        public DataTable DPUDetail(bool doingDPU)
        {
            if (doingDPU)
            {
                if (dpuDetail == null)
                {
                    buildDPUDetail(true, out dpuDetail);
                }
                return dpuDetail;
            }
            else
            {
                if (oeeDetail == null)
                {
                    buildDPUDetail(false, out oeeDetail);
                }
                return oeeDetail;
            }
        }
    }
}
