/*
 * Computes summary statistics for a table of sample rows: totals, percentages, a mean, and control
 * limits for p, np, c and u charts, all kept in a dictionary keyed by DStatItem. Each constructor
 * gets or builds the table, normalizes the standard info and seeds the OEE values, then calls
 * Recalculate(true). In doBasics an empty table gets fixed zero and NA results, while a filled one
 * runs doCounts, calcControlLimits, evaluateOutliers and doSums in that order. evaluateOutliers
 * alternates between flagging rows outside the limits and recomputing the limits until the flags
 * stop changing. Stat indexes of 1000 and up are handed to StatsEngineRuntime instances, with one
 * instance kept for each nesting depth.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using NLog;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Scripting;
using JalleRio.Statistics;
using JalleRio.Scripting.Engines;
using System.Data.SqlClient;


namespace JalleRio
{
    public partial class DStats : IStats, IRecordConsumer<DMSRecord>
    {
        /// <summary>
        /// Shared settings object, mutated in place by this class: initStdInfo rewrites entries of
        /// StandardInfo and SetOtherInfo replaces OEEInfo. The cfg and statLabels properties read
        /// through options.Main, so options must be assigned before either is used.
        /// </summary>
        public readonly DStatsOptions options;

        /// <summary>
        /// Read by the (options, maxTrace) constructor to get the default trace width when the
        /// caller passes -1.
        /// </summary>
        private HSICfg cfg { 
            get { return options.Main.cfg; } 
        }
        
        private StatLabels statLabels { 
            get { return options.Main.statlabels; } 
        }

        // Results
        private Dictionary<DStatItem, object> statValues = new Dictionary<DStatItem, object>();
        /// <summary>
        /// Working table that every calculation reads. evaluateOutliers writes its Outlier column
        /// and foundOuts briefly adds a PreviousOutlier column. GetDataTable hands out this same
        /// instance, so callers see those writes.
        /// </summary>
        private DataTable data = null;

        /// <summary>
        /// Cached detail tables. ControlLimits builds dpuDetail on first use, when it is still
        /// null, and reuses it on later calls.
        /// </summary>
        private DataTable paretoDetail = null;
        private DataTable dpuDetail = null;
        private DataTable oeeDetail = null;
        private DataTable controlDetail = null;

        private object pnFromData = null;
        private object procFromData = null;

        private string lastMarkerPri;

        /// <summary>
        /// Chains to the (options, maxTrace) constructor, which already runs Recalculate(true) on
        /// the empty table. Each record is then added, and Recalculate runs a second time so the
        /// results cover the loaded rows.
        /// </summary>
        public DStats(DStatsOptions options, IEnumerable<DMSRecord> records, int maxTrace = -1) :
            this(options, maxTrace)
        {
            foreach (DMSRecord rec in records)
            {
                this.AddRecord(rec);
            }
            Recalculate(true);
        }

        /// <summary>
        /// Stack of engine runtimes indexed by nesting depth, used by StatValue(int). A new runtime
        /// is added only when the depth equals the list length, so a stat computed inside another
        /// stat's calculation gets its own runtime, and existing runtimes are reused on later
        /// calls.
        /// </summary>
        private List<StatsEngineRuntime> statsEngineList = new List<StatsEngineRuntime>();
        int statsdepth = 0;

        // Stat options:
        string drillExpr = Properties.Resources.None;
        /// <summary>
        /// When true, doCounts adds only the NCUCOST of rows with NCU above zero into TotalNCUCost.
        /// </summary>
        private bool useTraceCost = false;

        /// <summary>
        /// A maxTrace of -1 means use cfg.MaxTrace(true). That lookup needs options, which is why
        /// options is assigned first. initStdInfo runs before Recalculate so that standard values
        /// stored as text are already typed as int or double.
        /// </summary>
        public DStats(DStatsOptions options, int maxTrace = -1)
        {
            this.options = options;

            maxTrace = maxTrace != -1 ? maxTrace : cfg.MaxTrace(true);
            data = GenerateEmptyRecordTable(maxTrace);
            initStdInfo();
            initOEEInfo();
            Recalculate(true);
        }

        /// <summary>
        /// Takes the caller's table as the working table, so outlier flags and cost overwrites land
        /// in that table. Here the cost override runs before initStdInfo, so the NCUCOST standard
        /// value may still be text; it is read through ToString and TryParse.
        /// </summary>
        public DStats(DStatsOptions options, DataTable data)
        {
            this.options = options;

            this.data = data;

            // Only external data that has an NCUCOST column is touched. Every row gets the
            // standard NCUCOST, and UnitCost too when that column exists. If the key is missing or
            // the text fails to parse, val ends up 0.0 and every row gets 0.
            if (options.IsExternalData && data.Columns.Contains(DDataColumn.NCUCOST.ToString())) {
                double val = 0.0;
                if (options.StandardInfo.ContainsKey(DDataColumn.NCUCOST.ToString())) {
                    double.TryParse(options.StandardInfo[DDataColumn.NCUCOST.ToString()].ToString(), out val);
                }
                foreach (DataRow dr in data.Rows) {
                    dr[DDataColumn.NCUCOST.ToString()] = val;
                    if (data.Columns.Contains(DDataColumn.UnitCost.ToString())) {
                        dr[DDataColumn.UnitCost.ToString()] = val;
                    }
                }
            }

            initStdInfo();
            initOEEInfo();

            Recalculate(true);
        }

        private void initOEEInfo()
        {
            // Without an OEE dictionary all eight OEE accept and goal stats become NA, so later
            // lookups find a value rather than a missing key.
            if (options.OEEInfo == null) {
                setStat(DStatItem.OEEAccept, new NA());
                setStat(DStatItem.OEEAcceptA, new NA());
                setStat(DStatItem.OEEAcceptP, new NA());
                setStat(DStatItem.OEEAcceptQ, new NA());
                setStat(DStatItem.OEEGoal, new NA());
                setStat(DStatItem.OEEGoalA, new NA());
                setStat(DStatItem.OEEGoalP, new NA());
                setStat(DStatItem.OEEGoalQ, new NA());

                return;
            }

            // Each of the eight items follows the same rule: use the dictionary value only when
            // the key is present and HSIMath.IsSentinel rejects it, otherwise NA. For example, a
            // dictionary without an OEEGoalQ key leaves OEEGoalQ as NA while the other items keep
            // their values.
            if (options.OEEInfo.ContainsKey(DStatItem.OEEAccept.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEAccept.ToString()])) {
                setStat(DStatItem.OEEAccept, options.OEEInfo[DStatItem.OEEAccept.ToString()]);
            } else {
                setStat(DStatItem.OEEAccept, new NA());
            }
            if (options.OEEInfo.ContainsKey(DStatItem.OEEAcceptA.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEAcceptA.ToString()])) {
                setStat(DStatItem.OEEAcceptA, options.OEEInfo[DStatItem.OEEAcceptA.ToString()]);
            } else {
                setStat(DStatItem.OEEAcceptA, new NA());
            }
            if (options.OEEInfo.ContainsKey(DStatItem.OEEAcceptP.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEAcceptP.ToString()])) {
                setStat(DStatItem.OEEAcceptP, options.OEEInfo[DStatItem.OEEAcceptP.ToString()]);
            } else {
                setStat(DStatItem.OEEAcceptP, new NA());
            }
            if (options.OEEInfo.ContainsKey(DStatItem.OEEAcceptQ.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEAcceptQ.ToString()])) {
                setStat(DStatItem.OEEAcceptQ, options.OEEInfo[DStatItem.OEEAcceptQ.ToString()]);
            } else {
                setStat(DStatItem.OEEAcceptQ, new NA());
            }
            if (options.OEEInfo.ContainsKey(DStatItem.OEEGoal.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEGoal.ToString()])) {
                setStat(DStatItem.OEEGoal, options.OEEInfo[DStatItem.OEEGoal.ToString()]);
            } else {
                setStat(DStatItem.OEEGoal, new NA());
            }
            if (options.OEEInfo.ContainsKey(DStatItem.OEEGoalA.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEGoalA.ToString()])) {
                setStat(DStatItem.OEEGoalA, options.OEEInfo[DStatItem.OEEGoalA.ToString()]);
            } else {
                setStat(DStatItem.OEEGoalA, new NA());
            }
            if (options.OEEInfo.ContainsKey(DStatItem.OEEGoalP.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEGoalP.ToString()])) {
                setStat(DStatItem.OEEGoalP, options.OEEInfo[DStatItem.OEEGoalP.ToString()]);
            } else {
                setStat(DStatItem.OEEGoalP, new NA());
            }
            if (options.OEEInfo.ContainsKey(DStatItem.OEEGoalQ.ToString()) && !HSIMath.IsSentinel(options.OEEInfo[DStatItem.OEEGoalQ.ToString()])) {
                setStat(DStatItem.OEEGoalQ, options.OEEInfo[DStatItem.OEEGoalQ.ToString()]);
            } else {
                setStat(DStatItem.OEEGoalQ, new NA());
            }
        }

        /// <summary>
        /// Replaces OEEInfo on the shared options and reapplies only the OEE stats. Counts, limits
        /// and other results are not recomputed.
        /// </summary>
        public void SetOtherInfo(Dictionary<string, object> oInfo)
        {
            options.OEEInfo = oInfo;
            initOEEInfo();
        }

        // traced from QSTATS.bas/CalcStats
        private void doBasics()
        {
            // These identity stats are set before the row-count check, so they are present even
            // for an empty table.
            setStat(DStatItem.StatKey, options.StatKey);
            
            setStat(DStatItem.DrillDown, drillExpr);
            setStat(DStatItem.BrushedData, options.IsBrushedData);
            setStat(DStatItem.ExternalData, options.IsExternalData);

            // With no rows, the count and percentage stats become 0.0 and the limit, mean and
            // type-dependent stats become NA. None of the four calculation steps run.
            if (data.Rows.Count == 0) {
                setStat(DStatItem.AboveControlPct, 0.0);
                setStat(DStatItem.AboveGatePct, 0.0);
                setStat(DStatItem.BelowControlPct, 0.0);
                setStat(DStatItem.BelowGatePct, 0.0);
                setStat(DStatItem.DefectCost, 0.0);
                setStat(DStatItem.GoodUnitsPercent, 0.0);
                setStat(DStatItem.InsideControlPct, 0.0);
                setStat(DStatItem.InsideGatePct, 0.0);
                setStat(DStatItem.NCUPercent, 0.0);
                setStat(DStatItem.NumSamples, 0.0);
                setStat(DStatItem.OutsideControlPct, 0.0);
                setStat(DStatItem.OutsideGatePct, 0.0);
                setStat(DStatItem.TotalBadSamples, 0.0);
                setStat(DStatItem.TotalCost, 0.0);
                setStat(DStatItem.TotalDefects, 0.0);
                setStat(DStatItem.TotalDPB, 0.0);
                setStat(DStatItem.TotalDPK, 0.0);
                setStat(DStatItem.TotalDPM, 0.0);
                setStat(DStatItem.TotalExcluded, 0.0);
                setStat(DStatItem.TotalGoodSamples, 0.0);
                setStat(DStatItem.TotalGoodUnits, 0.0);
                setStat(DStatItem.TotalIncluded, 0.0);
                setStat(DStatItem.TotalNCU, 0.0);
                setStat(DStatItem.TotalNCUCost, 0.0);
                setStat(DStatItem.TotalPPB, 0.0);
                setStat(DStatItem.TotalPPK, 0.0);
                setStat(DStatItem.TotalPPM, 0.0);
                setStat(DStatItem.TotalUnits, 0.0);
                setStat(DStatItem.TotalSampleSize, 0.0);
                setStat(DStatItem.ZeroValues, 0.0);
                setStat(DStatItem.PercentBad, 0.0);
                setStat(DStatItem.PercentDefects, 0.0);

                setStat(DStatItem.ChartInControl, new NA());
                setStat(DStatItem.DataType, new NA());
                setStat(DStatItem.LCL, new NA());
                setStat(DStatItem.PercentGood, new NA());
                setStat(DStatItem.MaximumIncluded, new NA());
                setStat(DStatItem.MaximumValue, new NA());
                setStat(DStatItem.Mean, new NA());
                setStat(DStatItem.MinimumIncluded, new NA());
                setStat(DStatItem.MinimumValue, new NA());
                setStat(DStatItem.NCUSigma, new NA());
                setStat(DStatItem.Sigma, new NA());
                setStat(DStatItem.SSizeConstant, new NA());
                setStat(DStatItem.Standardized, new NA());
                setStat(DStatItem.UCL, new NA());
                setStat(DStatItem.Yield, new NA());
            } else {
                // The order matters. evaluateOutliers compares rows against the limits just set by
                // calcControlLimits and recomputes them. doSums runs last so its excluded and
                // bypassed counts read the Outlier values that evaluateOutliers left behind.
                doCounts();
                calcControlLimits();
                evaluateOutliers();
                doSums();
            }
        }

        public int MaxDefectColumn { get; private set; }
        /// <summary>
        /// Returns the live working table, not a copy.
        /// </summary>
        public DataTable GetDataTable()
        {
            return data;
        }

        private void evaluateOutliers()
        {
            string outlierColumn = DDataColumn.Outlier.ToString();
            // Clears positive outlier flags and nulls to 0 before re-evaluation. Negative values
            // are left as they are; doSums counts -1 and -2 as bypassed.
            foreach (DataRow dr in data.Rows) {
                if (dr[outlierColumn] == DBNull.Value || Convert.ToInt32(dr[outlierColumn]) > 0) {
                    dr[outlierColumn] = 0;
                }
            }

            // At most 11 rounds. Each round reflags the rows, and if any flag changed the limits
            // are recomputed before the next round. The loop stops at the first round that reports
            // no change. For example, if flags still differ after the 11th round, tries reaches 11
            // and the loop ends with the limits from that last recompute.
            int tries = 0;
            do {
                tries++;
                if (foundOuts()) {
                    calcControlLimits();
                } else break;
            } while (tries < 11);
        }

        /// <summary>
        /// Returns true only when the ExcludeOutliers retrieval option is on and at least one row's
        /// flag differs from its value before this pass.
        /// </summary>
        private bool foundOuts()
        {

            bool foundOuts = false;
            double? UniformUCL = null;
            double? UniformLCL = null;

            // With the option off, no flag is touched and false is returned, so evaluateOutliers
            // runs a single round.
            if (Convert.ToBoolean(StatValue(DStatItem.Retr_ExcludeOutliers).ToString())) {
                string outlierColumn = DDataColumn.Outlier.ToString();
                string prevOutlierColumn = DDataColumn.PreviousOutlier.ToString();
                string dataType = StatStr(DStatItem.DataType);

                // Standardized charts carry one limit per row, in lists that calcControlLimits
                // builds in row order and that are read here by row index. An NA upper limit is
                // treated as no limits, so no row can be flagged. Non-standardized charts use
                // single uniform limits, and only when they are doubles.
                bool hasCtrlLimits = Convert.ToBoolean(StatValue(DStatItem.Standardized));
                List<object> ucls = null;
                List<object> lcls = null;

                if (hasCtrlLimits) {
                    if (StatValue(DStatItem.UCL) is NA) {
                        hasCtrlLimits = false;
                    } else {
                        ucls = (List<object>)StatValue(DStatItem.UCL);
                        lcls = (List<object>)StatValue(DStatItem.LCL);
                    }
                } else {
                    if (isDbl(DStatItem.UCL)) { 
                        UniformUCL = Convert.ToDouble(StatValue(DStatItem.UCL));
                    }
                    if (isDbl(DStatItem.LCL)) {
                        
                        UniformLCL = Convert.ToDouble(StatValue(DStatItem.LCL));
                    }
                }

                // Holds each row's flag from before this pass so a change can be detected. It is
                // removed again at the end of the pass. Add throws if a column of that name
                // already exists.
                data.Columns.Add(prevOutlierColumn, typeof(int));

                int outlierValue;
                double? Ucl;
                double? Lcl;
                object maybeCtrlObj;

                // Scale code that decides how plotted values are multiplied before they are
                // compared with the limits.
                string scale = StatValue(DStatItem.Retr_ScaleDMSCtrlData).ToString();
                
                for (int rowIndex = 0; rowIndex < data.Rows.Count; rowIndex++) {
                    DataRow dr = this.data.Rows[rowIndex];
                    // The old value is saved first. A positive flag is then cleared so the row is
                    // judged again from scratch against the current limits.
                    outlierValue = Convert.ToInt32(dr[outlierColumn]);
                    dr[prevOutlierColumn] = outlierValue;

                    if (outlierValue > 0) {
                        outlierValue = 0;
                    }
                    if (hasCtrlLimits) {
                        maybeCtrlObj = ucls[rowIndex];
                        if (isDbl(maybeCtrlObj)) {
                            UniformUCL = Convert.ToDouble(maybeCtrlObj);
                        } else {
                            UniformUCL = null;
                        }
                        maybeCtrlObj = lcls[rowIndex];
                        if (isDbl(maybeCtrlObj)) {
                            UniformLCL = Convert.ToDouble(maybeCtrlObj);
                        } else {
                            UniformLCL = null;
                        }
                    }

                    // The plotted point for the chart type. p and u values are rates, so they are
                    // scaled for scale codes other than "1", while np and c counts are compared as
                    // they are. For example, a p value of 0.02 becomes 2.0 under "0" and 20000
                    // under "2".
                    Ucl = ctrlData(dr, dataType);
                    if (Ucl != null) {
                        if (isDbl(Ucl) && (scale != "1" && dataType != "np" && dataType != "c")) {
                            switch (scale) {
                                case "0": Ucl *= 100; break; // 100%
                                case "2": Ucl *= 1000000; break; // PPM
                            }
                        }

                        // Above the upper limit adds 1; only otherwise can falling below the lower
                        // limit add 2. For example, with limits 0.01 and 0.05, a value of 0.06
                        // gets 1 and a value of 0.005 gets 2.
                        if (UniformUCL != null && Ucl > UniformUCL) {
                            outlierValue += 1;
                        } else if (UniformLCL != null && Ucl < UniformLCL) {
                            outlierValue += 2;
                        }
                    }

                    dr[outlierColumn] = outlierValue;

                    if (outlierValue > 0) {
                        foundOuts = true;
                    }
                }

                // Having outliers is not enough. The pass reports true only if some row's flag
                // changed, so a round that reproduces the previous flags ends the loop in
                // evaluateOutliers.
                if (foundOuts) {
                    foundOuts = false;
                    foreach (DataRow dr in data.Rows) {
                        object oi = dr[outlierColumn];
                        object oip = dr[prevOutlierColumn];
                        if (Convert.ToInt32(dr[outlierColumn]) != Convert.ToInt32(dr[prevOutlierColumn])) {
                            foundOuts = true;
                            break;
                        }
                    }
                }

                data.Columns.Remove(prevOutlierColumn);
            }

            return foundOuts;
        }

        /// <summary>
        /// Gives the value each chart type plots: p is NCU over SSIZE, np is NCU, c is SUMDEFECTS,
        /// and u is SUMDEFECTS over NUMOPP. It returns null for DBNull fields, for a zero or
        /// negative divisor, and for any other type string. For example, NCU 3 and SSIZE 150 give p
        /// = 0.02.
        /// </summary>
        private double? ctrlData(DataRow dr, string dataType)
        {
            object val;
            object ss;

            switch (dataType) {
                case "p":
                    val = dr[DDataColumn.NCU.ToString()];
                    ss = dr[DDataColumn.SSIZE.ToString()];
                    if (notDBNull(val) && notDBNull(ss) && Convert.ToDouble(ss) > 0) {
                        return Convert.ToDouble(val) / Convert.ToDouble(ss);
                    }
                    break;
                
                case "np":
                    val = dr[DDataColumn.NCU.ToString()];
                    if (notDBNull(val)) {
                        return Convert.ToDouble(val);
                    }
                    break;
                
                case "c":
                    val = dr[DDataColumn.SUMDEFECTS.ToString()];
                    if (notDBNull(val)) {
                        return Convert.ToDouble(val);
                    }
                    break;
                
                case "u":
                    val = dr[DDataColumn.SUMDEFECTS.ToString()];
                    object opps = dr[DDataColumn.NUMOPP.ToString()];
                    if (notDBNull(val) && notDBNull(opps) && Convert.ToDouble(opps) > 0) {
                        return Convert.ToDouble(val) / Convert.ToDouble(opps);
                    }
                    break;
            }

            return null;
        }


        /// <summary>
        /// Returns one {LCL, UCL} pair for uniform limits, one pair per row for standardized
        /// limits, and an empty list when the limits are NA or the detail table has no rows. PChart
        /// reads this instance's own limits. Other types compute limits on the DPU detail table in
        /// a separate DStats instance.
        /// </summary>
        public List<double[]> ControlLimits(DMSControl limitType)
        {
            List<double[]> dl = new List<double[]>();

            object lcl = null;
            object ucl = null;
            if (limitType == DMSControl.PChart) {
                lcl = StatValue(DStatItem.LCL);
                ucl = StatValue(DStatItem.UCL);
            } else {
                // The DPU detail table is built once and then reused on later calls.
                if (dpuDetail == null) {
                    buildDPUDetail(true, out dpuDetail);
                }
                if (dpuDetail.Rows.Count > 0) {
                    // The renames are done on a copy so the cached dpuDetail keeps its own column
                    // names. Group and SUMDEFECTS are renamed to the defect columns the nested
                    // DStats reads.
                    DataTable dt = dpuDetail.Copy();
                    dt.Columns["Group"].ColumnName = DDataColumn.DEFECT1.ToString();
                    dt.Columns[DDataColumn.SUMDEFECTS.ToString()].ColumnName = DDataColumn.DEFECTCNT1.ToString();
                    Dictionary<string, object> stdInfo = new Dictionary<string, object>();
                    Dictionary<string, object> oInfo = new Dictionary<string, object>();

                    // DPUChart is computed as a u chart. Any other non-PChart type is computed as
                    // a p chart.
                    if (limitType == DMSControl.DPUChart) {
                        stdInfo.Add(DRetrItem.DataType.ToString(), "u");
                    } else {
                        stdInfo.Add(DRetrItem.DataType.ToString(), "p");
                    }

                    // The nested instance gets no process defects, an empty StatKey and the chosen
                    // data type, then computes its limits in its own constructor.
                    DStatsOptions pptions = options.Copy();
                    pptions.ProcDefectsDict.Clear();
                    pptions.StatKey = "";
                    pptions.RetrievalInfo[DRetrItem.DataType.ToString()] = stdInfo[DRetrItem.DataType.ToString()];

                    DStats controlDt = new DStats(pptions, dt);
                    lcl = controlDt.StatValue(DStatItem.LCL);
                    ucl = controlDt.StatValue(DStatItem.UCL);
                }
            }
            if (isDbl(lcl) && isDbl(ucl)) {
                dl.Add(new double[] { Convert.ToDouble(lcl), Convert.ToDouble(ucl) });
            } else if (lcl is List<object> && ucl is List<object>) {
                for (int i = 0; i < ((List<object>)lcl).Count; i++) {
                    dl.Add(new double[] { Convert.ToDouble(((List<object>)lcl)[i]),
                                          Convert.ToDouble(((List<object>)ucl)[i]) });
                }
            }

            return dl;
        }


        /// <summary>
        /// Sets Mean, LCL and UCL from the rows that pass goodDataFilter. Count(SSIZE) counts only
        /// non-null sample sizes, so if no filtered row has one, all three become NA.
        /// </summary>
        private void calcControlLimits()
        {
            string goodData = goodDataFilter();
            string sampleSize = DDataColumn.SSIZE.ToString();

            if (Convert.ToDouble(data.Compute("Count(" + sampleSize + ")", goodData)) == 0.0) {
                setStat(DStatItem.LCL, new NA());
                setStat(DStatItem.Mean, new NA());
                setStat(DStatItem.UCL, new NA());
                return;
            }

            string numOpp = DDataColumn.NUMOPP.ToString();

            double defectSum = 0.0;
            double ncuSum = 0.0;
            double countSSize = 0.0;
            double sumSSize = 0.0;
            double sumOpps = 0.0;

            // Only the sums the chart type needs are taken: defects for u and c, NCU for p and np,
            // and opportunities only for u.
            string dataType = StatStr(DStatItem.DataType);
            if (dataType == "u" || dataType == "c") {
                object oSum = data.Compute("Sum(" + DDataColumn.SUMDEFECTS.ToString() + ")", goodData);
                if (HSIADO.IsNumericType(oSum)) {
                    defectSum = Convert.ToDouble(oSum);
                }
            }

            if (dataType == "p" || dataType == "np") {
                object oSum = data.Compute("Sum(" + DDataColumn.NCU.ToString() + ")", goodData);
                if (HSIADO.IsNumericType(oSum)) {
                    ncuSum = Convert.ToDouble(oSum);
                }
            }


            countSSize = Convert.ToDouble(data.Compute("Count(" + sampleSize + ")", goodData));

            object sum = data.Compute("Sum(" + sampleSize + ")", goodData);
            if (HSIADO.IsNumericType(sum)) {
                sumSSize = Convert.ToDouble(sum);
            }

            if (dataType == "u") {
                object oSum = data.Compute("Sum(" + numOpp + ")", goodData);
                if (HSIADO.IsNumericType(oSum)) {
                    sumOpps = Convert.ToDouble(oSum);
                }
            }

            object vUL;
            object vUN;
            
            object mu = new NA();
            // The mean depends on the chart type. p is NCU over total sample size, u is defects
            // over opportunities, and np and c are per-sample averages. For example, for p with
            // NCU summing to 12 and SSIZE summing to 600, the mean is 0.02. An unknown type or a
            // zero divisor leaves the mean NA.
            switch (dataType) {
                case "p":
                    if (sumSSize > 0.0) {
                        mu = ncuSum / sumSSize;
                    }
                    break;
                case "u":
                    if (sumOpps > 0.0) {
                        mu = defectSum / sumOpps;
                    }
                    break;
                case "np":
                    if (countSSize > 0.0) {
                        mu = ncuSum / countSSize;
                    }
                    break;
                case "c":
                    if (countSSize > 0.0) {
                        mu = defectSum / countSSize;
                    }
                    break;
            }

            setStat(DStatItem.Mean, mu);
            if (isDbl(mu)) {
                // Standardized limits are computed for every row, not only the filtered ones, so
                // the list positions match the row indexes used by foundOuts. p uses the row's
                // SSIZE and u its NUMOPP with samples 1. np gets ss 0, so each of its entries is
                // NA.
                if (Convert.ToBoolean(StatValue(DStatItem.Standardized))) {
                    List<object> ucls = new List<object>();
                    List<object> lcls = new List<object>();
                    foreach (DataRow dr in data.Rows) {
                        double ss = 0.0;
                        if (dataType == "p" && HSIADO.IsNumericType(dr[sampleSize])) {
                            ss = Convert.ToDouble(dr[sampleSize]);
                        } else if (dataType == "u" && HSIADO.IsNumericType(dr[numOpp])) {
                            ss = Convert.ToDouble(dr[numOpp]);
                        }
                        calcControl(dataType, Convert.ToDouble(mu), ss, 1.0, out vUL, out vUN);

                        ucls.Add(vUL);
                        lcls.Add(vUN);
                    }
                    
                    setStat(DStatItem.LCL, lcls);
                    setStat(DStatItem.UCL, ucls);
                } else {
                    // Uniform limits use the average sample size: sumSSize over countSSize. For
                    // example, 600 over 4 samples gives n = 150.
                    calcControl(dataType, Convert.ToDouble(mu), sumSSize, countSSize, out vUL, out vUN);
                    setStat(DStatItem.LCL, vUN);
                    setStat(DStatItem.UCL, vUL);
                }
            } else {
                setStat(DStatItem.LCL, new NA());
                setStat(DStatItem.UCL, new NA());
            }
        }

        /// <summary>
        /// The out parameters come in upper, lower order. For c the limits are mean ± 3√mean and
        /// the sizes are ignored. For p, np and u, n = ss / samples and the half-width is
        /// 3√(p(1−p)/n), 3√(mean(1−mean/n)) or 3√(mean/n). Any other type, or a zero size, gives
        /// NA. A negative lower limit is raised to 0.
        /// </summary>
        private void calcControl(string dataType, double mean, double ss, double samples, out object ucl, out object lcl)
        {
            if (dataType == "c") {
                lcl = mean - 3.0 * Math.Sqrt(mean);
                ucl = mean + 3.0 * Math.Sqrt(mean);
            } else if (samples > 0 && ss > 0 && (dataType == "p" || dataType == "np" || dataType == "u")) {
                double n = ss / samples;
                double v;
                if (dataType == "p") {
                    v = 3.0 * Math.Sqrt(mean * (1.0 - mean)) / Math.Sqrt(n);
                } else if (dataType == "np") {
                    v = 3.0 * Math.Sqrt(mean * (1.0 - mean / n));
                } else { //u
                    v = 3.0 * Math.Sqrt(mean) / Math.Sqrt(n);
                }

                // p example: with mean 0.02 and n 150, √0.0196 = 0.14, and 0.14/12.25 × 3 ≈
                // 0.0343. That gives UCL ≈ 0.0543, and LCL ≈ -0.0143, which is clamped to 0. For c
                // with mean 4, the limits are -2, clamped to 0, and 10.
                lcl = mean - v;
                ucl = mean + v;
            } else {
                lcl = new NA();
                ucl = new NA();
            }

            if (isDbl(lcl) && Convert.ToDouble(lcl) < 0.0) {
                lcl = 0.0;
            }
        }

        #region Utility methods

        /// <summary>
        /// A null value removes the entry, so later lookups find no stat for that item rather than
        /// a stored null. Any other value overwrites the existing entry.
        /// </summary>
        private void setStat(DStatItem statItem, object val)
        {
            if (val == null) {
                if (statValues.ContainsKey(statItem)) {
                    statValues.Remove(statItem);
                }
            } else {
                statValues[statItem] = val;
            }
        }

        /// <summary>
        /// A non-null number is stored as a double; otherwise the caller's placeholder, such as NA,
        /// is stored.
        /// </summary>
        private void setStat(DStatItem statItem, double? val, object nullObj)
        {
            if (val != null) {
                setStat(statItem, Convert.ToDouble(val));
            } else {
                setStat(statItem, nullObj);
            }
        }

        private void doCounts()
        {
            // totalOpp
            string numOpp = DDataColumn.NUMOPP.ToString();
            // Opportunities count only when the NUMOPP column exists and the Opportunities
            // retrieval option is on. Otherwise the total sample size falls back to the unit
            // total.
            bool hasOpp = data.Columns.Contains(numOpp) && Convert.ToBoolean(StatValue(DStatItem.Retr_Opportunities));

            // Elim
            string outliers = DDataColumn.Outlier.ToString();

            string ss = DDataColumn.SSIZE.ToString();
            string defects = DDataColumn.SUMDEFECTS.ToString();
            string ncu = DDataColumn.NCU.ToString();
            string ncuCost = DDataColumn.NCUCOST.ToString();
            string cost = DDataColumn.SampleCost.ToString();

            string goodData = goodDataFilter();

            object tmpO;
            tmpO = data.Compute("Sum(" + ss + ")", goodData);
            double totalUnits = 0.0;
            if (HSIADO.IsNumericType(tmpO)) {
                totalUnits = Convert.ToDouble(tmpO);
            }
            setStat(DStatItem.TotalUnits, totalUnits);

            double totalSS = 0.0;
            if (hasOpp) {
                tmpO = data.Compute("Sum(" + numOpp + ")", goodData);
                if (HSIADO.IsNumericType(tmpO)) {
                    totalSS = Convert.ToDouble(tmpO);
                }
            } else {
                totalSS = totalUnits;
            }
            setStat(DStatItem.TotalSampleSize, totalSS);

            double totalDefects = 0.0;
            tmpO = data.Compute("Sum(" + defects + ")", goodData);
            if (HSIADO.IsNumericType(tmpO)) {
                totalDefects = Convert.ToDouble(tmpO);
            }
            setStat(DStatItem.TotalDefects, totalDefects);

            double totalNcu = 0.0;
            tmpO = data.Compute("Sum(" + ncu + ")", goodData);
            if (HSIADO.IsNumericType(tmpO)) {
                totalNcu = Convert.ToDouble(tmpO);
            }
            setStat(DStatItem.TotalNCU, totalNcu);
            // Good units are all units minus nonconforming units. For example, 600 units with 12
            // NCU give 588.
            setStat(DStatItem.TotalGoodUnits, totalUnits - totalNcu);

            // For example, a total sample size of 500 with 20 defects gives PercentDefects 4 and
            // PercentGood 96. PercentGood is NA when defects are not fewer than the sample size,
            // which includes an empty total.
            if (totalSS != 0.0) {
                setStat(DStatItem.PercentDefects, totalDefects / totalSS * 100.0);
            } else {
                setStat(DStatItem.PercentDefects, new NA());
            }
            if (totalSS > totalDefects) {
                setStat(DStatItem.PercentGood, (1.0 - totalDefects / totalSS) * 100.0);
            } else {
                setStat(DStatItem.PercentGood, new NA());
            }

            if (data.Columns.Contains(ncuCost)) {
                double totalNCUCost = 0;
                string filter = goodData;
                // Narrows the cost sum to rows with nonconforming units. A filter "X" becomes "(X)
                // AND NCU > 0", and an empty filter becomes just "NCU > 0".
                if (useTraceCost) {
                    if (goodData.Length > 0) {
                        filter = "(" + filter + ") AND ";
                    }
                    filter = filter + ncu + " > 0";
                }
                tmpO = data.Compute("Sum(" + ncuCost + ")", filter);
                if (HSIADO.IsNumericType(tmpO)) {
                    totalNCUCost = Convert.ToDouble(tmpO);
                }
                setStat(DStatItem.TotalNCUCost, totalNCUCost);
            } else {
                setStat(DStatItem.TotalNCUCost, new NA());
            }

            // The cost totals are NA when the table has no such column, and 0.0 when the column
            // exists but the sum is not numeric.
            if (data.Columns.Contains(cost)) {
                double totalCost = 0.0;
                tmpO = data.Compute("Sum(" + cost + ")", goodData);
                if (HSIADO.IsNumericType(tmpO)) {
                    totalCost = Convert.ToDouble(tmpO);
                }
                setStat(DStatItem.TotalCost, totalCost);
            } else {
                setStat(DStatItem.TotalCost, new NA());
            }
        }

        private void doSums()
        {
            string outliers = DDataColumn.Outlier.ToString();
            string defects = DDataColumn.SUMDEFECTS.ToString();
            string ncu = DDataColumn.NCU.ToString();

            // number of samples included
            double countIncludedSamples = Convert.ToDouble(data.Rows.Count);

            // number of samples excluded (outliers)
            double countExcludedSamples = Convert.ToDouble(data.Compute("Count(" + outliers + ")", outliers + " > 0"));

            // number of bypassed samples
            double countBypassedSamples = Convert.ToDouble(data.Compute("Count(" + outliers + ")", outliers + " = -1 Or " + outliers + " = -2"));

            // number of samples included in the calcs
            double countSamples = countIncludedSamples - countExcludedSamples - countBypassedSamples;

            // NumSamples counts every row. Excluded rows have Outlier above 0 and bypassed rows
            // have -1 or -2, and both are subtracted to give TotalIncluded. For example, 20 rows
            // with 2 excluded and 1 bypassed give 17.
            setStat(DStatItem.NumSamples, countIncludedSamples);
            setStat(DStatItem.TotalExcluded, countExcludedSamples);
            setStat(DStatItem.TotalIncluded, countSamples);
            setStat(DStatItem.Bypassed, countBypassedSamples);



            string goodData = goodDataFilter();
            // The " And " prefix lets the filter be appended to the zero-value conditions below.
            // An empty filter adds nothing.
            if (goodData.Length > 0) {
                goodData = " And " + goodData;
            }

            // the number of samples with no defects
            double zeroDefectCount = Convert.ToDouble(data.Compute("Count(" + outliers + ")", defects + " = 0" + goodData));

            // the number of samples with no nonconforming units
            double zeroNCUCount = Convert.ToDouble(data.Compute("Count(" + outliers + ")", ncu + " = 0" + goodData));

            // Good samples are rows in the filter with NCU equal to 0. Bad samples are the
            // included count minus those.
            setStat(DStatItem.TotalGoodSamples, zeroNCUCount);
            setStat(DStatItem.TotalBadSamples, countSamples - zeroNCUCount);

            // Guards against dividing by zero. For example, 17 included samples with 12 having
            // zero NCU give PercentBad 5/17 × 100 ≈ 29.4.
            if (countSamples > 0.0) {
                setStat(DStatItem.ZeroValues, zeroDefectCount / countSamples * 100.0);
                setStat(DStatItem.PercentBad, (countSamples - zeroNCUCount) / countSamples * 100.0);
            } else {
                setStat(DStatItem.ZeroValues, 0.0);
                setStat(DStatItem.PercentBad, 0.0);
            }
        }

        /// <summary>
        /// Converts NUMOPP to int and the cost, size, gate, yield and DPU entries to double when
        /// they are stored as other types, then replaces sentinel doubles with None. Each key must
        /// name a DStdItem, or Enum.Parse throws.
        /// </summary>
        private void initStdInfo()
        {
            List<KeyValuePair<string, object>> toInt = new List<KeyValuePair<string, object>>();
            List<KeyValuePair<string, object>> toDouble = new List<KeyValuePair<string, object>>();

            foreach (KeyValuePair<string, object> info in options.StandardInfo) {
                DStdItem item = (DStdItem)Enum.Parse(typeof(DStdItem), info.Key);
                switch (item) {
                    case DStdItem.NUMOPP:
                        if (!isInt(info.Value)) {
                            toInt.Add(info);
                        }
                        break;

                    case DStdItem.NCUCOST:
                    case DStdItem.SSIZE:
                    case DStdItem.LGATE:
                    case DStdItem.UGATE:
                    case DStdItem.GYIELD:
                    case DStdItem.AYIELD:
                    case DStdItem.DPUVAL:
                        if (!isDbl(info.Value)) {
                            toDouble.Add(info);
                        }
                        break;
                }
            }
            // Writes are made after the scan because changing a dictionary while enumerating it
            // throws. A value that fails to parse keeps its original form; for example, SSIZE
            // "150" becomes 150.0, while unparseable text stays text.
            foreach (KeyValuePair<string, object> item in toInt) {
                int newVal;
                if (int.TryParse(item.Value.ToString(), out newVal)) {
                    options.StandardInfo[item.Key] = newVal;
                }
            }
            foreach (KeyValuePair<string, object> item in toDouble) {
                double newVal;
                if (double.TryParse(item.Value.ToString(), out newVal)) {
                    options.StandardInfo[item.Key] = newVal;
                }
            }

            // supply None for sentinel numbers.
            List<string> invalid = new List<string>();
            // Only values that are already doubles are checked, so a sentinel still held as text
            // or int is not replaced.
            foreach (KeyValuePair<string, object> item in options.StandardInfo) {
                if (isDbl(item.Value)) {
                    if (HSIMath.IsSentinel(item.Value)) {
                        invalid.Add(item.Key);
                    }
                }
            }

            foreach (string key in invalid) {
                options.StandardInfo[key] = new None();
            }
        }

        /// <summary>
        /// True only for a boxed double; an int or decimal value gives false.
        /// </summary>
        private bool isDbl(object val)
        {
            return val != null && val is double;
        }

        private bool isDbl(DStatItem stat)
        {
            return isDbl(StatValue(stat));
        }

        private bool isInt(object val)
        {
            return val != null && val is int;
        }

        /// <summary>
        /// Accepts int, short or sbyte stat values, while the object overload accepts only int.
        /// </summary>
        private bool isInt(DStatItem stat)
        {
            object val = StatValue(stat);
            return val is int || val is Int16 || val is sbyte;
        }

        #endregion

        /// <summary>
        /// Indexes below 1000 are cast to DStatItem. Higher indexes are computed by the runtime at
        /// the current depth. For example, the first call at depth 0 with an empty list adds a
        /// runtime and uses index 0. A nested call made during that Calculate finds depth 1 and
        /// count 1, so it adds a second runtime. The depth is lowered again after each call
        /// returns.
        /// </summary>
        public object StatValue(int statIndex)
        {
            if (statIndex < 1000) {
                return StatValue((DStatItem)statIndex);
            } else {
                if (statsEngineList.Count == statsdepth) {
                    statsEngineList.Add(new StatsEngineRuntime(this.options.Main, this));
                }
                statsdepth++;
                object o = statsEngineList[statsdepth - 1].Calculate(statIndex);
                statsdepth--;
                return o;
            }
        }

    }



}
