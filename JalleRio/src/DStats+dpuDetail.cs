/*
 * Sums the rows of the shared data table by group into a detail table of SUMDEFECTS, NCU, NUMOPP,
 * SSIZE and cost totals, plus per-million rates, for either a DPU or an OEE view. buildDPUDetail
 * reads one or two grouping codes from a stat value and turns each into bucket settings through
 * calcGroupBy. It then stamps every data row with a combined group key from calcKey and sums the
 * row values per key in a dictionary. The sums are copied into a cloned table, missing time
 * buckets or trace combinations are added, the rows are sorted through a DataView, and
 * dpuDetailFormatGroup1 and dpuDetailFormatGroup2 rewrite the raw "year/bucket" keys into display
 * labels. The fields data, cfg, options and useTraceCost are read throughout, and data gains a
 * PeriodKey column as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NLog;
using JalleRio.Statistics;

namespace JalleRio
{
    public partial class DStats : IStats, IRecordConsumer<JalleRio.Retrieval.Data.Models.DMSRecord>
    {
        #region group by
        /// <summary>
        /// Maps a numeric grouping code to the settings that calcKey and the gap-filling code use.
        /// Codes 0 to 10 are fixed time or shift groupings. Any code above 1000 selects trace mode
        /// on column "UDL" + (code - 1000), so 1003 gives "UDL3". It returns false for negative
        /// codes, for 11 through 1000, and for shift when UDL2 is absent, and the caller then stops
        /// building.
        /// </summary>
        private bool calcGroupBy(int groupBy, out GroupByMode grpMode, out string fmt, out int groupMax, out int numSeconds, out string traceCol,
                out PeriodSpecific grpPeriod)
        {
            // Every out value is defaulted first so each switch path compiles and returns a full
            // set. Week, month and quarter (codes 1 to 3) keep grpMode None and are told apart
            // only by grpPeriod.
            grpMode = GroupByMode.None;
            grpPeriod = PeriodSpecific.Month;
            numSeconds = 0;
            traceCol = "";
            fmt = "00";
            groupMax = 0;

            switch (groupBy)
            {
                case 0:
                    grpMode = GroupByMode.Day;
                    fmt = "000";
                    groupMax = 365;
                    break;
                case 1:
                    grpPeriod = PeriodSpecific.Week;
                    groupMax = 52;
                    break;
                case 2:
                    grpPeriod = PeriodSpecific.Month;
                    groupMax = 12;
                    break;
                case 3:
                    grpPeriod = PeriodSpecific.Quarter;
                    fmt = "0";
                    groupMax = 4;
                    break;
                case 4:
                    grpMode = GroupByMode.Hour;
                    fmt = "00";
                    groupMax = 23;
                    break;
                case 5:  //shift
                    // Shift grouping reads the UDL2 column. Without it the code is refused, and
                    // buildDPUDetail returns before finishDetail runs, so the table it returns has
                    // columns but no rows.
                    if (!data.Columns.Contains("UDL2"))
                        return false;
                    grpMode = GroupByMode.Shift;
                    // One group per character of the configured shift sequence string, so a
                    // three-character sequence gives groupMax 3.
                    groupMax = cfg.GetStr(CfgItem.oeeshiftseq).Length;
                    break;
                case 6:  //5 min
                    grpMode = GroupByMode.Minute;
                    fmt = "000";
                    // Minute groupMax values are the highest zero-based bucket of a day: 1440
                    // minutes / 5 = 288 buckets, numbered 0 to 287. The same arithmetic gives 143,
                    // 95, 71 and 47 for 10, 15, 20 and 30 minutes.
                    groupMax = 287;
                    numSeconds = 5 * 60;
                    break;
                case 7:  //10 min
                    grpMode = GroupByMode.Minute;
                    fmt = "000";
                    numSeconds = 10 * 60;
                    groupMax = 143;
                    break;
                case 8:  //15 min
                    grpMode = GroupByMode.Minute;
                    fmt = "000";
                    groupMax = 95;
                    numSeconds = 15 * 60;
                    break;
                case 9:  //20 min
                    grpMode = GroupByMode.Minute;
                    fmt = "000";
                    groupMax = 71;
                    numSeconds = 20 * 60;
                    break;
                case 10:  //30 min
                    grpMode = GroupByMode.Minute;
                    fmt = "000";
                    groupMax = 47;
                    numSeconds = 30 * 60;
                    break;
                default:
                    // Only codes strictly above 1000 mean trace, so 1000 itself falls to the false
                    // branch.
                    if (groupBy > 1000)
                    {
                        grpMode = GroupByMode.Trace;
                        traceCol = "UDL" + (groupBy - 1000);
                        // If the named UDL column is missing, trace mode is kept but traceCol is
                        // blanked, and the method still returns true.
                        if (!data.Columns.Contains(traceCol))
                            traceCol = "";
                    }
                    else
                        return false;
                    break;
            }
            
            return true;
        }
        #endregion //group by

        #region detail build
        /// <summary>
        /// doingDPU chooses which stored grouping setting is read and whether per-process additive
        /// values are computed. When it is false, OEE columns are appended at the end. detailTbl is
        /// an out parameter because the final sorted table replaces the one built first.
        /// </summary>
        private void buildDPUDetail(bool doingDPU, out DataTable detailTbl)
        {
            // Column names come from enum names, so the same strings address both the detail table
            // and the source data table.
            String grpCol = DDetailColumn.Group.ToString();
            String grp2Col = DDetailColumn.Group2.ToString();
            String defectCol = DDetailColumn.SUMDEFECTS.ToString();
            string ncuCol = DDetailColumn.NCU.ToString();
            String oppCol = DDetailColumn.NUMOPP.ToString();
            String ssizeCol = DDetailColumn.SSIZE.ToString();
            string ncuCostCol = DDetailColumn.NCUCOST.ToString();
            string pctCol = DDetailColumn.PctOfTotalNCUCost.ToString();
            String dpmCol = DDetailColumn.Dpm.ToString();
            String ppmCol = DDetailColumn.Ppm.ToString();
            String defCostCol = DDetailColumn.DefectCost.ToString();
            String procCol = DDataColumn.PROCESS.ToString();
            String costCol = DDataColumn.UnitCost.ToString();
            String dtCol = DDataColumn.DATETIME.ToString();
            String periodKey = DDataColumn.PeriodKey.ToString();
            // The two group columns hold string keys or labels. Every measure column is double so
            // that nullable sums can be assigned directly.
            detailTbl = new System.Data.DataTable();
            detailTbl.Columns.Add(grpCol, typeof(string));
            detailTbl.Columns.Add(grp2Col, typeof(string));
            detailTbl.Columns.Add(defectCol, typeof(double));
            detailTbl.Columns.Add(ncuCol, typeof(double));
            detailTbl.Columns.Add(oppCol, typeof(double));
            detailTbl.Columns.Add(ssizeCol, typeof(double));
            detailTbl.Columns.Add(ncuCostCol, typeof(double));
            detailTbl.Columns.Add(dpmCol, typeof(double));
            detailTbl.Columns.Add(ppmCol, typeof(double));
            detailTbl.Columns.Add(defCostCol, typeof(double));

            // prepDetail works on the table between the base columns and PeriodKey, so PeriodKey
            // is added after whatever prepDetail sets up.
            prepDetail(ref detailTbl);
            detailTbl.Columns.Add(periodKey, typeof(string));
            // data needs this column so each source row can be stamped with the group key it was
            // summed under.
            if (!data.Columns.Contains(periodKey))
                data.Columns.Add(periodKey, typeof(string));

            // Without a DATETIME column no grouping or summing happens, and only finishDetail (and
            // the OEE columns) are applied to the empty table.
            if (data.Columns.Contains(dtCol))
            {
                PeriodSpecific grpPeriod = PeriodSpecific.Month;
                PeriodSpecific grp2Period = PeriodSpecific.Month;
                int numSecs = 0;
                int numSecs2 = 0;
                string traceCol = "";
                string traceCol2 = "";
                string fmt = "00";
                string fmt2 = "00";
                int groupMax = 0;
                int groupMax2 = 0;
                // The setting holds one code or two codes separated by '|', for example "2|4" for
                // month then hour. Split always yields at least one element, and Convert.ToInt32
                // throws if a part is not numeric.
                string[] strs = StatValue(DStatItem.Retr_OEEGroup).ToString().Split('|');
                
                if (doingDPU)
                    strs = StatValue(DStatItem.Retr_DPUGroup).ToString().Split('|');
                int groupBy = Convert.ToInt32(strs[0]);
                // A value of -1 marks "no second grouping" for every later check.
                int groupBy2 = -1;
                if (strs.Length > 1)
                    groupBy2 = Convert.ToInt32(strs[1]);

                GroupByMode grpMode = GroupByMode.None;
                GroupByMode grp2Mode = GroupByMode.None;

                // An unusable first or second code ends the whole build early.
                if (!calcGroupBy(groupBy, out grpMode, out fmt, out groupMax, out numSecs, out traceCol, out grpPeriod))
                    return;

                if (groupBy2 != -1)
                {
                    if (!calcGroupBy(groupBy2, out grp2Mode, out fmt2, out groupMax2, out numSecs2, out traceCol2, out grp2Period))
                        return;
                }
                
                int offset = 0;
                String shiftStr = cfg.GetStr(CfgItem.oeeshiftseq);
                offset = cfg.GetInt(CfgItem.periodoffset);

                // Worked values: a configured 1380 becomes 1440 - 1380 = 60, while 120 becomes
                // -120. Exactly 720 takes the negating branch and becomes -720.
                if (offset > 720)  //if offset is > 12 hrs, subtract from the minutes of a day to get the positive offset
                    offset = 1440 - offset;
                else
                    offset *= -1;  //if offset is < 12 hrs, make it negative

                #region count defects
                // Counts consecutive DEFECTn/DEFECTCNTn column pairs starting at 1 and stops at
                // the first missing pair. With pairs 1, 2 and 4 present the count is 2, and pair 4
                // is never read.
                int defectsPresent = 0;
                while (data.Columns.Contains("DEFECT" + (defectsPresent + 1)) && data.Columns.Contains("DEFECTCNT" + (defectsPresent + 1)))
                    defectsPresent++;
                #endregion //count defects

                #region find out if our DPU is calc at each process step
                List<DataRow> rows;
                // Per-process DPU needs both the stat flag set to 1 and a PROCESS column in data.
                bool calcAtProcess = cInt(DStatItem.Retr_DPMAcrossProcess) == 1 && data.Columns.Contains(procCol);
                // Sorting by process keeps rows of the same process next to each other, which lets
                // additiveSetVals compare each row's process with lastProc. OrderBy is stable, so
                // the original order is kept within a process.
                if (calcAtProcess && doingDPU)
                    rows = data.AsEnumerable().OrderBy(x => x[procCol]).ToList();
                else
                    rows = data.AsEnumerable().ToList();

                string lastProc = "";
                // lastProc is seeded with the first row's process before the loop, so the first
                // row compares equal to it.
                if (calcAtProcess && doingDPU && rows.Count > 0)
                    lastProc = rows[0][procCol].ToString();
                // additiveVals is keyed by the group key. It is filled row by row through
                // additiveSetVals and combined once by additiveSums after the loop.
                Dictionary<string, double?[]> additiveVals = new Dictionary<string, double?[]>();
                HSIPeriod hp = new HSIPeriod(cfg);
                int cols = detailTbl.Columns.Count;
                double? currUnitPrice = null;
                #endregion //find out if our DPU is calc at each process step

                // Maps group key to (column name to running sum). These column names later become
                // the detail table's cell names.
                Dictionary<string, Dictionary<string, double?>> detailVals = new Dictionary<string, Dictionary<string, double?>>();
                #region set values
                foreach (DataRow row in rows)
                {
                    String dateTime = row[dtCol].ToString();
                    // With two groupings the key is "part1~part2", and it is split on '~' again
                    // when rows are built. That split relies on neither calcKey result containing
                    // '~'.
                    String key1 = calcKey(grpPeriod, numSecs, traceCol, fmt, grpMode, offset, shiftStr, hp, row, dateTime);
                    if (groupBy2 != -1)
                        key1 += "~" + calcKey(grp2Period, numSecs2, traceCol2, fmt2, grp2Mode, offset, shiftStr, hp, row, dateTime);

                    row[periodKey] = key1;
                    Dictionary<string, double?> dict;
                    // The first row of a key creates its sum dictionary. Later rows add to the
                    // same instance.
                    if (!detailVals.ContainsKey(key1))
                    {
                        dict = new Dictionary<string, double?>();
                        detailVals.Add(key1, dict);
                    }
                    else
                        dict = detailVals[key1];

                    #region general value calcs
                    double dblCol;
                    // A missing or non-numeric value (DBNull gives "") counts as 0. The same rule
                    // applies to NCU, NUMOPP and SSIZE, and these four columns must exist in data
                    // or the row indexer throws.
                    if (!double.TryParse(row[defectCol].ToString(), out dblCol))
                        dblCol = 0;

                    // safeSum merges the nullable running total with the row value. The first row
                    // just stores its value.
                    if (dict.ContainsKey(defectCol))
                        dict[defectCol] = safeSum(dict[defectCol], dblCol);
                    else
                        dict.Add(defectCol, dblCol);

                    double ncuColVal;
                    if (!double.TryParse(row[ncuCol].ToString(), out ncuColVal))
                        ncuColVal = 0;

                    if (dict.ContainsKey(ncuCol))
                        dict[ncuCol] = safeSum(dict[ncuCol], ncuColVal);
                    else
                        dict.Add(ncuCol, ncuColVal);

                    double oppColVal;
                    if (!double.TryParse(row[oppCol].ToString(), out oppColVal))
                        oppColVal = 0;

                    if (dict.ContainsKey(oppCol))
                        dict[oppCol] = safeSum(dict[oppCol], oppColVal);
                    else
                        dict.Add(oppCol, oppColVal);

                    double ssizeColVal;
                    if (!double.TryParse(row[ssizeCol].ToString(), out ssizeColVal))
                        ssizeColVal = 0;

                    if (dict.ContainsKey(ssizeCol))
                        dict[ssizeCol] = safeSum(dict[ssizeCol], ssizeColVal);
                    else
                        dict.Add(ssizeCol, ssizeColVal);

                    // cost stays 0 when data has no NCUCOST column. The same cost value also feeds
                    // the trace-cost branch below.
                    double cost = 0;
                    if (data.Columns.Contains(ncuCostCol))
                    {
                        if (!double.TryParse(row[ncuCostCol].ToString(), out cost))
                            cost = 0;

                        // With trace costing on, rows whose NCU is 0 add nothing to NCUCOST. With
                        // it off, every row adds its cost.
                        if (!((useTraceCost && ncuColVal == 0)))
                        {
                            if (dict.ContainsKey(ncuCostCol))
                                dict[ncuCostCol] = safeSum(dict[ncuCostCol], cost);
                            else
                                dict.Add(ncuCostCol, cost);
                        }
                    }
                    #endregion //general value calcs

                    #region dpu calculation
                    // additiveSetVals receives this row's four measures and may update lastProc
                    // and currUnitPrice through ref.
                    if (calcAtProcess && doingDPU)
                    {
                        string procVal = row[procCol].ToString();
                        additiveSetVals(ref lastProc, procVal, key1, ref additiveVals, dblCol, oppColVal, ncuColVal,
                                ssizeColVal, ref currUnitPrice);
                    }
                    #endregion //dpu calculation

                    #region release cost calculation
                    // With trace costing, DefectCost and PctOfTotalNCUCost both add the row's
                    // NCUCOST, but only when NCU > 0. Otherwise they add the defect-count times
                    // cached-cost total computed below.
                    if (useTraceCost)
                    {
                        if (ncuColVal > 0)
                        {
                            if (dict.ContainsKey(defCostCol))
                                dict[defCostCol] = safeSum(dict[defCostCol], cost);
                            else
                                dict.Add(defCostCol, cost);

                            if (dict.ContainsKey(pctCol))
                                dict[pctCol] = safeSum(dict[pctCol], cost);
                            else
                                dict.Add(pctCol, cost);
                        }
                    }
                    else
                    {
                        double def = 0;
                        // dblCol is reused here for each DEFECTCNTn. SUMDEFECTS was already added
                        // to the dictionary, so overwriting it does not change that sum.
                        for (int i = 1; i <= defectsPresent; i++)
                        {
                            if (!double.TryParse(row["DEFECTCNT" + i].ToString(), out dblCol))
                                dblCol = 0;
                            string udl = row["DEFECT" + i].ToString().Trim();
                            // When the cache entry is null, the ?. yields null, and a null cost
                            // fails the > 0 test. Example: DEFECTCNT1 = 3 with cost 2.5 adds 7.5,
                            // and DEFECTCNT2 = 0 adds nothing, so def is 7.5.
                            double? defCost = options.DefectCache[udl]?.Cost;
                            if (dblCol > 0 && defCost > 0)
                                def += dblCol * defCost.Value;
                        }

                        if (dict.ContainsKey(defCostCol))
                            dict[defCostCol] = safeSum(dict[defCostCol], def);
                        else
                            dict.Add(defCostCol, def);

                        // PctOfTotalNCUCost receives the same raw sum as DefectCost here. It is
                        // not turned into a percentage in this method.
                        if (dict.ContainsKey(pctCol))
                            dict[pctCol] = safeSum(dict[pctCol], def);
                        else
                            dict.Add(pctCol, def);
                    }
                    #endregion //release cost calculation
                    detailVals[key1] = dict;
                }

                #region combine dpu vals
                // Runs once after every row has been seen, combining the per-process values
                // gathered in additiveVals.
                if (calcAtProcess && doingDPU)
                    additiveSums(ref additiveVals, ref currUnitPrice);
                #endregion //combine dpu vals
                #endregion //set values

                #region final detail calc
                // Collects each distinct trimmed second-group trace value, so every first-group
                // value can later be given a row for each of them.
                Dictionary<string, string> unique2Grp = new Dictionary<string, string>();
                if (detailVals.Count > 0)
                {
                    // Clone copies only the schema, so tmpGrouping starts empty with the same
                    // columns.
                    DataTable tmpGrouping = detailTbl.Clone();

                    #region add vals to detail
                    foreach (KeyValuePair<String, Dictionary<string, double?>> de in detailVals)
                    {
                        Dictionary<string, double?> dict = de.Value;
                        DataRow dr = tmpGrouping.Rows.Add();
                        // The key is split back into its two parts. A single-grouping key yields
                        // one part, and Group2 is then left null.
                        string[] keys = de.Key.Split('~');
                        dr[grpCol] = keys[0];
                        if (keys.Length > 1)
                        {
                            dr[grp2Col] = keys[1];
                            if (grp2Mode == GroupByMode.Trace)
                            {
                                if (!unique2Grp.ContainsKey(keys[1].Trim()))
                                    unique2Grp.Add(keys[1].Trim(), keys[1].Trim());
                            }
                        }

                        // Each dictionary key is written as a column name. Assignment therefore
                        // requires every key, including PctOfTotalNCUCost and NCUCOST, to be a
                        // column of the cloned schema.
                        foreach (KeyValuePair<string, double?> kvp in dict)
                            dr[kvp.Key] = kvp.Value;

                        // The unsplit key is kept so the output row can be matched to the source
                        // rows stamped with the same PeriodKey.
                        dr[periodKey] = de.Key;

                        // In per-process DPU mode, Dpm and Ppm take the summed SUMDEFECTS and
                        // SSIZE values as they are, with no per-million scaling.
                        if (calcAtProcess && doingDPU)
                        {   // set when doing DPU
                            if (isDbl(dict[defectCol]))
                                dr[dpmCol] = dict[defectCol];

                            if (isDbl(dict[ssizeCol]))
                                dr[ppmCol] = dict[ssizeCol];
                        }
                        else
                        {  // set when doing OPP DPU
                            // Rates per million: Dpm = SUMDEFECTS / NUMOPP * 1e6, so 5 defects
                            // over 2000 opportunities gives 2500. Ppm = NCU / SSIZE * 1e6, so 3 of
                            // 600 gives 5000. A zero denominator leaves the cell DBNull.
                            double constDpm = 1000000d;
                            if (isDbl(dr[defectCol]) && isDbl(dr[oppCol]) && Convert.ToDouble(dr[oppCol]) > 0)
                                dr[dpmCol] = (Convert.ToDouble(dr[defectCol]) / Convert.ToDouble(dr[oppCol])) * constDpm;

                            if (isDbl(dr[ncuCol]) && isDbl(dr[ssizeCol]) && Convert.ToDouble(dr[ssizeCol]) > 0)
                                dr[ppmCol] = (Convert.ToDouble(dr[ncuCol]) / Convert.ToDouble(dr[ssizeCol])) * constDpm;
                        }
                    }
                    // The view stays live over tmpGrouping, so rows added or removed by the fill
                    // and clean-up steps below still appear in its sorted output. The sort is by
                    // string on both group columns.
                    DataView dv2 = new DataView(tmpGrouping);
                    dv2.Sort = grpCol + ", " + grp2Col + " asc";
                    #endregion //add vals to detail

                    // These defaults are replaced by the fill methods. They apply only when no
                    // date fill runs.
                    int startYear = 0, endYear = 1;
                    if (grpMode != GroupByMode.Trace)
                    {
                        // addMissingDateEntries adds rows for buckets with no data, using the
                        // format and upper bound from calcGroupBy. It also reports the year range
                        // that the label formatters use for hour mode.
                        addMissingDateEntries(grpCol, fmt, groupMax, grpMode, shiftStr, detailVals,
                                tmpGrouping, dv2, out startYear, out endYear);

                        if (grp2Mode != GroupByMode.None)
                        {
                            // Rows created without a Group2 value get "", so the empty check below
                            // treats them the same as other blanks.
                            var unique = tmpGrouping.AsEnumerable().Where(row => row.Field<string>(grp2Col) == null);
                            unique.ToList().ForEach(x => x[grp2Col] = "");
                        }

                        #region clean up other group 2 vals if groupby only 1

                        // For any first-group value that has more than one row, rows with a blank
                        // Group2 are dropped. A value with rows "" and "X" loses the "" row, while
                        // a value whose only row is "" keeps it.
                        if (groupBy2 != -1)
                        {
                            List<string> allGrp1 = tmpGrouping.AsEnumerable().Select(x => x.Field<string>(grpCol)).Distinct().ToList();

                            foreach (string unique in allGrp1)
                            {
                                // The query is lazy, and the rows to remove are copied to a list
                                // first, so the table is not changed while it is being enumerated.
                                var other = tmpGrouping.AsEnumerable().Where(row => row.Field<string>(grpCol) == unique);
                                if (other.Count() > 1)
                                {
                                    var toRemove = other.ToList().Where(x => string.IsNullOrEmpty(x.Field<string>(grp2Col))).ToList();
                                    toRemove.ForEach(x => tmpGrouping.Rows.Remove(x));
                                }
                            }
                        }
                        #endregion //clean up other group 2 vals if groupby only 1
                    }

                    // Second-group filling depends on the mix: a trace second group gets trace
                    // combinations, and a trace first group with a time second group gets the
                    // missing time buckets. Two time groupings get no fill here beyond the date
                    // fill above.
                    if (groupBy2 != -1)
                    {
                        if (grp2Mode == GroupByMode.Trace)
                        {
                            #region fill in trace entries
                            addMissingTraceEntries(grpCol, grp2Col, detailVals, tmpGrouping, unique2Grp);
                            #endregion //fill in trace entries
                        }
                        else if (grpMode == GroupByMode.Trace && grp2Mode != GroupByMode.Trace)
                        {
                            #region fill in missing time entries for group 2
                            addMissingGrp2DateEntries(grpCol, grp2Col, fmt2, groupMax2, grp2Mode, shiftStr, detailVals,
                            tmpGrouping, dv2, out startYear, out endYear);
                            // Reapplies the same sort after rows have been added to tmpGrouping.
                            dv2.Sort = grpCol + ", " + grp2Col + " asc";
                            #endregion //fill in missing time entries for group 2
                        }
                    }

                    #region sort and format output details
                    // ToTable copies the rows in view order into a new table, which replaces the
                    // caller's detailTbl.
                    detailTbl = dv2.ToTable();

                    #region format group 1 date detail output
                    // Group 1 labels keep their year or date part. Trace values contain no handled
                    // form and pass through unchanged.
                    dpuDetailFormatGroup1(detailTbl, grpCol, grpPeriod, numSecs, grpMode, hp, startYear, endYear);
                    #endregion //format group 1 date detail output

                    #region format group 2 date detail output if used
                    // When group 1 is a trace, a time-based group 2 is labelled with the full,
                    // dated format.
                    if (grpMode == GroupByMode.Trace && grp2Mode != GroupByMode.Trace)
                        dpuDetailFormatGroup1(detailTbl, grp2Col, grp2Period, numSecs2, grp2Mode, hp, startYear, endYear);

                    // With two time groupings, group 2 gets the short, undated labels. Without a
                    // second grouping its cells are null, contain no '/', and so are not changed.
                    if (!((grpMode == GroupByMode.Trace || grp2Mode == GroupByMode.Trace)))
                        dpuDetailFormatGroup2(detailTbl, grp2Col, grpPeriod, grp2Period, grp2Mode, startYear, endYear, numSecs);
                    #endregion //format group 2 date detail output if used
                    #endregion //sort and format output details
                }
                #endregion //final detail calc
            }

            // Reached on every path that does not return early, including when data has no
            // DATETIME column.
            finishDetail(ref detailTbl);
            if (!doingDPU)
                addOEEColumns(ref detailTbl);
        }

        /// <summary>
        /// Rewrites each "year/bucket" value in one group column into a display label for its mode.
        /// Values with no '/' are left as they are. So are values ending in '/' outside shift mode,
        /// and every value in trace mode. Example with 5-minute buckets: "…/12" becomes the date
        /// plus 12 * 300 seconds, shown as "01:00".
        /// </summary>
        private void dpuDetailFormatGroup1(DataTable detailTbl, String grpCol, PeriodSpecific grpPeriod, int numSeconds, GroupByMode grpMode,
                HSIPeriod hp, int startYear, int endYear)
        {
            int timeDivisor = 0;
            string timeSplitter = "";
            // Only hour labels that span different years get a date part. SetHourFormat sets
            // timeDivisor: 1 formats the date with timeSplitter, 2 uses the short date, and 0 adds
            // none.
            if (grpMode == GroupByMode.Hour && startYear != endYear)
            {
                DateTime start = HSIStrings.StrToDate(startYear.ToString());
                DateTime end = HSIStrings.StrToDate(endYear.ToString());
                HSIStrings.SetHourFormat(ref timeDivisor, ref timeSplitter, start, end);
            }

            // Calendar modes 1 and 2 leave day values raw and label months by number instead of
            // abbreviated name.
            bool calMode = cfg.GetInt(CfgItem.calendarmode) == 1 ||
                    cfg.GetInt(CfgItem.calendarmode) == 2;

            foreach (DataRow dr in detailTbl.Rows)
            {
                string currGrp = dr[grpCol].ToString().Trim();
                int slash = currGrp.IndexOf('/');
                // A trailing slash passes only in shift mode, where an empty shift part becomes
                // the None label.
                if (slash > -1 && (slash < currGrp.Length - 1 || grpMode == GroupByMode.Shift))
                {
                    if (grpMode != GroupByMode.Trace)
                    {
                        string timeGrp = currGrp.Substring(slash + 1);
                        string yearGrp = currGrp.Substring(0, slash);

                        if (grpMode == GroupByMode.Hour)
                        {
                            int tmpHour;
                            if (int.TryParse(timeGrp, out tmpHour))
                            {
                                string timeSplit = "";
                                // This DateTime.Now value is only a placeholder. It is replaced
                                // whenever timeDivisor > 0 and is otherwise not used.
                                DateTime startDt = DateTime.Now;
                                if (timeDivisor > 0)
                                    startDt = HSIStrings.StrToDate(yearGrp);
                                if (timeDivisor == 1)
                                    timeSplit = startDt.ToString(timeSplitter);
                                else if (timeDivisor == 2)
                                    timeSplit = startDt.ToShortDateString();

                                dr[grpCol] = HSIStrings.GetResourceString(DateStr.HourOfDay, tmpHour.ToString(), timeSplit).Trim();
                            }
                        }
                        else if (grpMode == GroupByMode.Day)
                        {
                            if (!calMode)
                            {
                                int year, day;
                                if (int.TryParse(yearGrp, out year) && int.TryParse(timeGrp, out day))
                                    dr[grpCol] = hp.ReverseDayOfYearNotFiscal(year, day).ToShortDateString();
                            }
                        }
                        else if (grpMode == GroupByMode.Shift)
                        {
                            DateTime dateGrp = DateTime.Now;
                            dateGrp = HSIStrings.StrToDate(yearGrp);
                            string dateGrpStr = dateGrp.ToString("d");
                            // A shift label is the date plus the trace label for index 2 and the
                            // shift text. An empty shift part gets the None resource instead.
                            if (timeGrp.Trim().Length == 0)
                                dr[grpCol] = dateGrpStr + " " + Properties.Resources.None;
                            else
                                dr[grpCol] = dateGrpStr + " " + cfg.TraceLabel(2) + " " + timeGrp;
                        }
                        else if (grpMode == GroupByMode.Minute)
                        {
                            DateTime dateGrp = DateTime.Now;
                            dateGrp = HSIStrings.StrToDate(yearGrp);
                            string dateGrpStr = dateGrp.ToString("d");
                            int secCount = 0;
                            if (int.TryParse(timeGrp, out secCount))
                            {
                                // The bucket index times the bucket length gives seconds since the
                                // start of the day. With 10-minute buckets, index 15 gives 9000 s,
                                // shown as " 02:30". The date text was taken before adding, so it
                                // stays the bucket's day.
                                dateGrp = dateGrp.AddSeconds(numSeconds * secCount);
                                dr[grpCol] = dateGrpStr + dateGrp.ToString(" HH:mm");
                            }
                        }
                        else
                        {  //rest are periods
                            if (grpPeriod == PeriodSpecific.Month)
                            {
                                int monthName;
                                if (int.TryParse(timeGrp, out monthName))
                                {
                                    if (calMode)
                                        dr[grpCol] = HSIStrings.GetResourceString(DateStr.MonthOfYear, timeGrp, yearGrp);
                                    else
                                    {
                                        // A fixed year is used only to get the abbreviated month
                                        // name. monthName must be 1 to 12, or the DateTime
                                        // constructor throws.
                                        string monthStr = new DateTime(2000, monthName, 1).ToString("MMM");
                                        dr[grpCol] = HSIStrings.GetResourceString(DateStr.MonthShortOfYear, monthStr, yearGrp);
                                    }
                                }
                            }
                            else if (grpPeriod == PeriodSpecific.Week)
                            {
                                int weekNum;
                                if (int.TryParse(timeGrp, out weekNum))
                                {
                                    dr[grpCol] = HSIStrings.GetResourceString(DateStr.WeekOfYear, weekNum.ToString(), yearGrp);
                                }
                            }
                            else  //grpPeriod == PeriodSpecific.Quarter:
                            {
                                // Every period other than Month and Week reaches this branch, not
                                // only Quarter.
                                dr[grpCol] = HSIStrings.GetResourceString(DateStr.QuarterOfYear, timeGrp, yearGrp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like dpuDetailFormatGroup1 but produces undated labels for a second grouping.
        /// Years are passed as "", days become weekday names, shifts become weekday plus shift
        /// number, and Quarter values are left unchanged.
        /// </summary>
        private void dpuDetailFormatGroup2(DataTable detailTbl, String grp2Col, PeriodSpecific grpPeriod, PeriodSpecific grp2Period, GroupByMode grp2Mode,
                int startYear, int endYear, int numSec)
        {
            int timeDivisor = 0;
            string timeSplitter = "";
            if (grp2Mode == GroupByMode.Hour && startYear != endYear)
            {
                DateTime start = HSIStrings.StrToDate(startYear.ToString());
                DateTime end = HSIStrings.StrToDate(endYear.ToString());
                HSIStrings.SetHourFormat(ref timeDivisor, ref timeSplitter, start, end);
            }

            bool calMode = cfg.GetInt(CfgItem.calendarmode) == 1 ||
                    cfg.GetInt(CfgItem.calendarmode) == 2;

            foreach (DataRow dr in detailTbl.Rows)
            {
                string currGrp = dr[grp2Col].ToString().Trim();
                int slash = currGrp.IndexOf('/');
                if (slash > -1 && (slash < currGrp.Length - 1 || grp2Mode == GroupByMode.Shift))
                {
                    string timeGrp = currGrp.Substring(slash + 1);
                    string yearGrp = currGrp.Substring(0, slash);
                    if (grp2Mode == GroupByMode.Hour)
                    {
                        int tmpHour;
                        if (int.TryParse(timeGrp, out tmpHour))
                        {
                            string timeSplit = "";
                            DateTime startDt = DateTime.Now;
                            if (timeDivisor > 0)
                                startDt = HSIStrings.StrToDate(yearGrp);
                            if (timeDivisor == 1)
                                timeSplit = startDt.ToString(timeSplitter);
                            else if (timeDivisor == 2)
                                timeSplit = startDt.ToShortDateString();

                            // The hour label always gets "" for its date part, so the computed
                            // timeSplit is not shown.
                            dr[grp2Col] = HSIStrings.GetResourceString(DateStr.HourOfDay, tmpHour.ToString(), "").Trim();
                        }
                    }
                    else if (grp2Mode == GroupByMode.Day)
                    {
                        if (!calMode)
                        {
                            int year, day;
                            if (int.TryParse(yearGrp, out year) && int.TryParse(timeGrp, out day))
                            {
                                HSIPeriod hp = new HSIPeriod(cfg); 
                                // "ddd" gives the abbreviated weekday name in the current culture.
                                dr[grp2Col] = hp.ReverseDayOfYearNotFiscal(year, day).ToString("ddd");
                            }
                        }
                    }
                    else if (grp2Mode == GroupByMode.Shift)
                    {
                        DateTime dateGrp = DateTime.Now;
                        dateGrp = HSIStrings.StrToDate(yearGrp);
                        if (timeGrp.Trim().Length == 0)
                            dr[grp2Col] = Properties.Resources.None;
                        else
                        {
                            int yVal, mVal, dVal, uden;
                            // yearGrp is read as eight digits: four for the year, two for the
                            // month and two for the day. A shorter string makes Substring throw,
                            // and any non-numeric part leaves the cell unchanged.
                            if (int.TryParse(yearGrp.Substring(0, 4), out yVal) && int.TryParse(yearGrp.Substring(4, 2), out mVal)
                                    && int.TryParse(yearGrp.Substring(6, 2), out dVal) && int.TryParse(timeGrp, out uden))
                            {
                                HSIPeriod hp = new HSIPeriod(cfg); 
                                dr[grp2Col] = new DateTime(yVal, mVal, dVal).ToString("ddd") + " " + cfg.TraceLabel(2) + " " + uden;
                            }
                        }
                    }
                    else
                    {  //rest are periods
                        if (grp2Period == PeriodSpecific.Month)
                        {
                            int monthName;
                            if (int.TryParse(timeGrp, out monthName))
                            {
                                if (calMode)
                                    dr[grp2Col] = HSIStrings.GetResourceString(DateStr.MonthOfYear, timeGrp, "");
                                else
                                {
                                    string monthStr = new DateTime(2000, monthName, 1).ToString("MMM");
                                    dr[grp2Col] = HSIStrings.GetResourceString(DateStr.MonthShortOfYear, monthStr, "");
                                }
                            }
                        }
                        else if (grp2Period == PeriodSpecific.Week)
                        {
                            int weekNum;
                            if (int.TryParse(timeGrp, out weekNum))
                            {
                                dr[grp2Col] = HSIStrings.GetResourceString(DateStr.WeekOfYear, weekNum.ToString(), "");
                            }
                        }
                    }
                }
            }
        }
        #endregion  //detail build

        #region gb add/remove

        /// <summary>
        /// Makes each first-group value have a row for every collected second-group trace value.
        /// Example: with first groups A and B and trace values X and Y, where only A/X exists, it
        /// adds A/Y, B/X and B/Y. Added rows set only the two group columns, so their measures stay
        /// DBNull.
        /// </summary>
        private void addMissingTraceEntries(string grpCol, string grp2Col, Dictionary<string, Dictionary<string, double?>> detail, DataTable tmpGrouping,
                Dictionary<string, string> unique2Grp)
        {
            List<string> allGrp1 = tmpGrouping.AsEnumerable().Select(x => x.Field<string>(grpCol)).Distinct().ToList();

            foreach (string unique in allGrp1)
            {
                var uniqueGrp = tmpGrouping.AsEnumerable().Where(row => row.Field<string>(grpCol).Trim() == unique)
                        .Select(row => row.Field<string>(grp2Col));

                // Except yields the distinct trace values not yet paired with this first-group
                // value.
                var toAdd = unique2Grp.Select(x => x.Key).Except(uniqueGrp);

                foreach (string add in toAdd)
                {
                    DataRow dr = tmpGrouping.NewRow();
                    dr[grpCol] = unique;
                    dr[grp2Col] = add;
                    tmpGrouping.Rows.Add(dr);
                }
            }

            // Rows with a blank second group are removed unless a blank was itself one of the
            // collected trace values.
            if (!unique2Grp.ContainsKey(""))
            {
                var unique = tmpGrouping.AsEnumerable().Where(row => string.IsNullOrEmpty(row.Field<string>(grp2Col)));
                unique.ToList().ForEach(x => tmpGrouping.Rows.Remove(x));
            }
        }
        #endregion //gb add/remove
    }
}
