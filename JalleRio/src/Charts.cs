/*
 * Holds the chart catalogue and the data-shaping helpers used for both SPC and DMS charting. The
 * list builders return the chart types offered for a given product and scope. ChartScope,
 * GraphicChart and SpcChartType classify one type by switch lookup, so a type added to a list gets
 * their default answers (None, true, false) until it is also added to their switches. DrillDmsData
 * and SetDataColumns take a retrieved DataTable: the first narrows it to the rows of one drill
 * value, and the second orders, hides, removes and reformats its columns from a saved or default
 * layout. SetRetrOverride and SetStdOverride parse key/value strings into typed entries in
 * caller-owned dictionaries, and ConvertChartIntToList unpacks a bit mask into chart types.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace JalleRio
{
    public partial class Charts
    {
        /// <summary>
        /// Name of the int column that SetDataColumns appends and fills with each row's index in
        /// the table, counting from 0; it is public so other code can find that column by the same
        /// string.
        /// </summary>
        public const string OriginalRowIndexColumn = "OrgRowIndex";

        /// <summary>
        /// Builds the single-item DMS chart list. The six optional Pareto views are added only when
        /// BitIsSet accepts their flag value in paretoViews, tested in the order 1, 2, 4, 8, 16,
        /// 32. For example, paretoViews 5 (1 + 4) adds the percent-of-total-defect and defect-cost
        /// Paretos. All other DMS charts are always added after them, and the dial gauge is added
        /// only when showWebCharts is true. A new list is built on every call.
        /// </summary>
        public static List<ChartType> DMSSingleCharts(int paretoViews, bool showWebCharts = false)
        {
            List<ChartType> charts = new List<ChartType>();

            if (DRANERELMath.BitIsSet(paretoViews, 1))
                charts.Add(ChartType.DmsParetoDfctPctTotalDfct);

            if (DRANERELMath.BitIsSet(paretoViews, 2))
                charts.Add(ChartType.DmsParetoDfctPctTotalSS);

            if (DRANERELMath.BitIsSet(paretoViews, 4))
                charts.Add(ChartType.DmsParetoCostPctDfctCost);

            if (DRANERELMath.BitIsSet(paretoViews, 8))
                charts.Add(ChartType.DmsParetoCostPctTotalCost);

            if (DRANERELMath.BitIsSet(paretoViews, 16))
                charts.Add(ChartType.DmsParetoDfctPerUnit);

            if (DRANERELMath.BitIsSet(paretoViews, 32))
                charts.Add(ChartType.DmsParetoSigma);

            // The fixed charts follow the optional Paretos, so their index in the list shifts with
            // the number of flags set.
            charts.Add(ChartType.DmsParetoDetail);
            charts.Add(ChartType.DmsDPUChart);
            charts.Add(ChartType.DmsYieldChart);
            charts.Add(ChartType.DmsCostChart);
            charts.Add(ChartType.DmsDPUDetail);

            charts.Add(ChartType.DmsOEE);
            charts.Add(ChartType.DmsOEEAvail);
            charts.Add(ChartType.DmsOEEPerf);
            charts.Add(ChartType.DmsOEEQual);
            charts.Add(ChartType.DmsOEECombined);
            charts.Add(ChartType.DmsOEEDetail);

            charts.Add(ChartType.DmsStatisticsList);
            charts.Add(ChartType.DmsDataTable);

            // The control chart and its detail appear only in this single list;
            // DMSSingleMultCharts has no Mult counterpart for them.
            charts.Add(ChartType.DmsControlChart);
            charts.Add(ChartType.DmsControlDetail);

            // ChartScope classifies DialGauge as Single, which matches this list.
            if (showWebCharts)
                charts.Add(ChartType.DialGauge);

            return charts;
        }

        /// <summary>
        /// Same flag values and order as DMSSingleCharts, but with the Mult variants, which
        /// ChartScope classifies as SingleMult. One paretoViews setting therefore selects matching
        /// Paretos in both lists. With showWebCharts set, this list adds DialGaugeMult instead of
        /// DialGauge.
        /// </summary>
        public static List<ChartType> DMSSingleMultCharts(int paretoViews, bool showWebCharts = false)
        {
            List<ChartType> charts = new List<ChartType>();

            if (DRANERELMath.BitIsSet(paretoViews, 1))
                charts.Add(ChartType.DmsMultParetoDfctPctTotalDfct);

            if (DRANERELMath.BitIsSet(paretoViews, 2))
                charts.Add(ChartType.DmsMultParetoDfctPctTotalSS);

            if (DRANERELMath.BitIsSet(paretoViews, 4))
                charts.Add(ChartType.DmsMultParetoCostPctDfctCost);

            if (DRANERELMath.BitIsSet(paretoViews, 8))
                charts.Add(ChartType.DmsMultParetoCostPctTotalCost);

            if (DRANERELMath.BitIsSet(paretoViews, 16))
                charts.Add(ChartType.DmsMultParetoDfctPerUnit);

            if (DRANERELMath.BitIsSet(paretoViews, 32))
                charts.Add(ChartType.DmsMultParetoSigma);

            charts.Add(ChartType.DmsMultParetoDetail);
            charts.Add(ChartType.DmsMultDPUChart);
            charts.Add(ChartType.DmsMultYieldChart);
            charts.Add(ChartType.DmsMultCostChart);
            charts.Add(ChartType.DmsMultDPUDetail);

            charts.Add(ChartType.DmsMultOEE);
            charts.Add(ChartType.DmsMultOEEAvail);
            charts.Add(ChartType.DmsMultOEEPerf);
            charts.Add(ChartType.DmsMultOEEQual);
            charts.Add(ChartType.DmsMultOEECombined);
            charts.Add(ChartType.DmsMultOEEDetail);

            charts.Add(ChartType.DmsMultStatisticsList);
            charts.Add(ChartType.DmsMultDataTable);

            if (showWebCharts)
                charts.Add(ChartType.DialGaugeMult);

            return charts;
        }

        /// <summary>
        /// The only DMS type that ChartScope maps to Multiple is the statistics table, so this list
        /// always holds exactly that one entry.
        /// </summary>
        public static List<ChartType> DMSMultCharts()
        {
            List<ChartType> charts = new List<ChartType>();
            charts.Add(ChartType.DmsMultStatisticsTable);

            return charts;
        }

        /// <summary>
        /// SPC single-item list: the same fourteen types in a fixed order on every call, plus
        /// DialGauge when showWebCharts is true; no flags filter it.
        /// </summary>
        public static List<ChartType> SPCSingleCharts(bool showWebCharts = false)
        {
            List<ChartType> charts = new List<ChartType>();

            charts.Add(ChartType.SpcControlChart);
            charts.Add(ChartType.SpcHistogram);
            charts.Add(ChartType.SpcStatisticsList);
            charts.Add(ChartType.SpcDataTable);
            charts.Add(ChartType.SpcCombinationChart);
            charts.Add(ChartType.SpcXBarMRRange);
            charts.Add(ChartType.SpcScatterChart);
            charts.Add(ChartType.SpcTrendChart);
            charts.Add(ChartType.SpcEwmaChart);
            charts.Add(ChartType.SpcMovingAverageChart);
            charts.Add(ChartType.SpcTimeAxisChart);
            charts.Add(ChartType.SpcCusumChart);
            charts.Add(ChartType.SpcProbabilityPlot);
            charts.Add(ChartType.SpcPerformance);

            if (showWebCharts)
                charts.Add(ChartType.DialGauge);

            return charts;
        }

        /// <summary>
        /// SPC multiple-item list: six fixed types, plus the web process capability chart only when
        /// showWebCharts is true. The paired-sample types, which ChartScope also treats as
        /// Multiple, are never added here.
        /// </summary>
        public static List<ChartType> SPCMultCharts(bool showWebCharts = false)
        {
            List<ChartType> charts = new List<ChartType>();

            charts.Add(ChartType.SpcMultCharts);
            charts.Add(ChartType.SpcMultBoxWhisker);
            charts.Add(ChartType.SpcMultStatisticsTable);
            charts.Add(ChartType.SpcMultDataTable);
            charts.Add(ChartType.SpcMultCombinedControlChart);
            charts.Add(ChartType.SpcMonitorTable);

            if (showWebCharts)
                charts.Add(ChartType.SpcMultWebProcessCapability);

            return charts;
        }

        /// <summary>
        /// Classifies a chart type as Single, SingleMult or Multiple by switch lookup. Any value
        /// not named here returns None, including a new ChartType member or an integer cast to
        /// ChartType. The switch keys only on the type, so DialGauge is Single whether a caller
        /// took it from the SPC list or the DMS list.
        /// </summary>
        public static ChartListType ChartScope(ChartType chtType)
        {
            switch (chtType)
            {
                case ChartType.SpcControlChart:
                case ChartType.SpcHistogram:
                case ChartType.SpcStatisticsList:
                case ChartType.SpcDataTable:
                case ChartType.SpcCombinationChart:
                case ChartType.SpcCusumChart:
                case ChartType.SpcXBarMRRange:
                case ChartType.SpcScatterChart:
                case ChartType.SpcTrendChart:
                case ChartType.SpcEwmaChart:
                case ChartType.SpcMovingAverageChart:
                case ChartType.SpcTimeAxisChart:
                case ChartType.SpcProbabilityPlot:
                case ChartType.SpcPerformance:
                    return ChartListType.Single;

                // The paired-sample types return Multiple here, although neither SPC list builder
                // adds them.
                case ChartType.SpcMultCharts:
                case ChartType.SpcMultBoxWhisker:
                case ChartType.SpcMultStatisticsTable:
                case ChartType.SpcMultDataTable:
                case ChartType.SpcMultCombinedControlChart:
                case ChartType.SpcPairedSample:
                case ChartType.SpcPairedSampleTable:
                case ChartType.SpcMonitorTable:
                case ChartType.SpcMultWebProcessCapability:
                    return ChartListType.Multiple;

                case ChartType.DmsControlChart:
                case ChartType.DmsControlDetail:
                case ChartType.DmsStatisticsList:
                case ChartType.DmsDataTable:
                case ChartType.DmsParetoDfctPctTotalDfct:
                case ChartType.DmsParetoDfctPctTotalSS:
                case ChartType.DmsParetoCostPctDfctCost:
                case ChartType.DmsParetoCostPctTotalCost:
                case ChartType.DmsParetoDfctPerUnit:
                case ChartType.DmsParetoSigma:
                case ChartType.DmsDPUChart:
                case ChartType.DmsYieldChart:
                case ChartType.DmsCostChart:
                case ChartType.DmsParetoDetail:
                case ChartType.DmsDPUDetail:
                case ChartType.DmsOEE:
                case ChartType.DmsOEEAvail:
                case ChartType.DmsOEEPerf:
                case ChartType.DmsOEEQual:
                case ChartType.DmsOEECombined:
                case ChartType.DmsOEEDetail:
                case ChartType.DialGauge:
                    return ChartListType.Single;

                // The DMS Mult types return SingleMult, not Multiple; only DmsMultStatisticsTable
                // below maps to Multiple.
                case ChartType.DmsMultParetoDfctPctTotalDfct:
                case ChartType.DmsMultParetoDfctPctTotalSS:
                case ChartType.DmsMultParetoCostPctDfctCost:
                case ChartType.DmsMultParetoCostPctTotalCost:
                case ChartType.DmsMultParetoDfctPerUnit:
                case ChartType.DmsMultParetoSigma:
                case ChartType.DmsMultDPUChart:
                case ChartType.DmsMultYieldChart:
                case ChartType.DmsMultCostChart:
                case ChartType.DmsMultParetoDetail:
                case ChartType.DmsMultDPUDetail:
                case ChartType.DmsMultDataTable:
                case ChartType.DmsMultStatisticsList:
                case ChartType.DmsMultOEE:
                case ChartType.DmsMultOEEAvail:
                case ChartType.DmsMultOEEPerf:
                case ChartType.DmsMultOEEQual:
                case ChartType.DmsMultOEECombined:
                case ChartType.DmsMultOEEDetail:
                case ChartType.DialGaugeMult:
                    return ChartListType.SingleMult;

                case ChartType.DmsMultStatisticsTable:
                    return ChartListType.Multiple;

                default:
                    return ChartListType.None;
            }
        }

        /// <summary>
        /// Returns false for the listed statistics lists, data tables, detail grids and statistics
        /// tables, and true for every other value, including values not named anywhere. A new
        /// tabular type therefore reports true until it is added to the false group.
        /// </summary>
        public static bool GraphicChart(ChartType chtType)
        {
            switch (chtType)
            {
                case ChartType.SpcStatisticsList:
                case ChartType.SpcDataTable:
                case ChartType.SpcMultStatisticsTable:
                case ChartType.SpcMultDataTable:

                case ChartType.DmsControlDetail:
                case ChartType.DmsStatisticsList:
                case ChartType.DmsDataTable:
                case ChartType.DmsParetoDetail:
                case ChartType.DmsDPUDetail:
                case ChartType.DmsOEEDetail:

                case ChartType.DmsMultParetoDetail:
                case ChartType.DmsMultDPUDetail:
                case ChartType.DmsMultDataTable:
                case ChartType.DmsMultStatisticsList:
                case ChartType.DmsMultOEEDetail:
                case ChartType.DmsMultStatisticsTable:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns true only for the listed SPC single and multiple types. SpcPairedSample,
        /// SpcPairedSampleTable, SpcMonitorTable and SpcMultWebProcessCapability are not listed, so
        /// they fall to the default and return false, even though ChartScope gives them the
        /// Multiple scope.
        /// </summary>
        public static bool SpcChartType(ChartType chtType)
        {
            switch (chtType)
            {
                case ChartType.SpcControlChart:
                case ChartType.SpcHistogram:
                case ChartType.SpcStatisticsList:
                case ChartType.SpcDataTable:
                case ChartType.SpcCombinationChart:
                case ChartType.SpcCusumChart:
                case ChartType.SpcXBarMRRange:
                case ChartType.SpcScatterChart:
                case ChartType.SpcTrendChart:
                case ChartType.SpcEwmaChart:
                case ChartType.SpcMovingAverageChart:
                case ChartType.SpcTimeAxisChart:
                case ChartType.SpcProbabilityPlot:
                case ChartType.SpcPerformance:
                case ChartType.SpcMultCharts:
                case ChartType.SpcMultBoxWhisker:
                case ChartType.SpcMultStatisticsTable:
                case ChartType.SpcMultDataTable:
                case ChartType.SpcMultCombinedControlChart:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns a new table holding only the rows of oldDT that match val in the drill column
        /// chosen by sort. oldDT itself is not changed: the defect path works on a Copy, and the
        /// other path fills a Clone with row values. On the defect path each kept row is also
        /// rewritten to show only the selected defect and its count, with its totals scaled to that
        /// defect.
        /// </summary>
        public static DataTable DrillDmsData(DataTable oldDT, int sort, string val, HSIADO ado)
        {
            DataTable dt;
            // Default drill column. On the non-defect path it stays DEFECT1 when sort matches none
            // of the Process, Part, Event or user-defined cases.
            string defCol = DDataColumn.DEFECT1.ToString();

            if (sort == (int)JalleRio.Charts.ChartSortType.Defect)
            {
                // If copying throws, the exception is swallowed and an empty table with no columns
                // is used; its zero rows skip the block below, so an empty table is returned.
                try { dt = oldDT.Copy(); }
                catch (Exception e)
                {
                    dt = new DataTable();
                    string message = e.Message;
                }

                // The merge needs at least one row and a DEFECT1 column; without either, the copy
                // is returned unchanged.
                if (dt.Rows.Count > 0 && dt.Columns.Contains(defCol))
                {
                    // Finds one past the highest consecutive DEFECTn column. With DEFECT1, DEFECT2
                    // and DEFECT3 present the loop stops at 4, so the later loops run for i = 2
                    // and 3. If DEFECT2 is missing while DEFECT3 exists, maxNum stays 2 and the
                    // higher columns are ignored.
                    int maxNum = 2;

                    while (dt.Columns.Contains("DEFECT" + maxNum.ToString()))
                        maxNum++;

                    //combine defect counts when defect found in other columns
                    foreach (DataRow row in dt.Rows)
                    {
                        // DEFECT1 is stored trimmed, so the DEFECT1 <> val filter below also
                        // matches values that were saved with surrounding spaces.
                        row["DEFECT1"] = row["DEFECT1"].ToString().Trim();

                        // When the selected defect sits in a secondary slot, it is copied into
                        // slot 1 with its count, so the filter keeps the row. If several slots
                        // match, the highest-numbered one supplies the count. Every DEFECTi column
                        // needs a DEFECTCNTi partner, or the indexer here and Columns.Remove below
                        // throw.
                        for (int i = 2; i < maxNum; i++)
                        {
                            if (row["DEFECT" + i.ToString()].ToString().Trim() == val)
                            {
                                row["DEFECT1"] = val;
                                row["DEFECTCNT1"] = row["DEFECTCNT" + i.ToString()];
                            }
                        }
                    }

                    //remove extra defect columns
                    for (int i = 2; i < maxNum; i++)
                    {
                        // After the merge only slot 1 matters, so the secondary defect and count
                        // columns are dropped from the copy.
                        dt.Columns.Remove("DEFECT" + i.ToString());
                        dt.Columns.Remove("DEFECTCNT" + i.ToString());
                    }

                    // Drops every row whose slot-1 defect is not val; val goes through
                    // ado.FixQuotes before it is placed inside the quoted filter expression. Rows
                    // are first collected with Select and removed afterwards, because removing
                    // from Rows while enumerating it would throw.
                    DataRow[] dRows = dt.Select("DEFECT1 <> '" + ado.FixQuotes(val) + "'");

                    foreach (DataRow row in dRows)
                        dt.Rows.Remove(row);

                    // Scales row totals down to the selected defect. A row is touched only when
                    // SUMDEFECTS and DEFECTCNT1 both hold doubles and differ; any other type, such
                    // as DBNull, leaves the row as it is.
                    if (dt.Columns.Contains("SUMDEFECTS") && dt.Columns.Contains("DEFECTCNT1") && dt.Columns.Contains("NCU") && dt.Columns.Contains("NCUCOST"))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            if (row["SUMDEFECTS"] is double && row["DEFECTCNT1"] is double && (double)row["SUMDEFECTS"] != (double)row["DEFECTCNT1"])
                            {
                                // NCU and its cost are scaled only when NCU equals SUMDEFECTS.
                                // Example: SUMDEFECTS 10, DEFECTCNT1 4, NCU 10, NCUCOST 50 gives
                                // NCUCOST 50 * 4 / 10 = 20, then NCU 4 and SUMDEFECTS 4. The cost
                                // is computed before NCU is overwritten because the ratio divides
                                // by the old NCU. If NCU were 6 instead, only SUMDEFECTS would
                                // become 4.
                                if (row["NCU"] is double && (double)row["SUMDEFECTS"] == (double)row["NCU"])
                                {
                                    if (dt.Columns.Contains("NCUCOST") && row["NCUCOST"] is double)
                                        row["NCUCOST"] = (double)row["NCUCOST"] * ((double)row["DEFECTCNT1"] / (double)row["NCU"]);

                                    row["NCU"] = row["DEFECTCNT1"];
                                }

                                row["SUMDEFECTS"] = row["DEFECTCNT1"];
                            }
                        }
                    }
                }
            }
            else //selects references for specific columns
            {
                // Sort values above Event map to user-defined columns by their distance from
                // Event: Event + 1 selects UDL1, and Event + 3 selects UDL3.
                if (sort == (int)JalleRio.Charts.ChartSortType.Process)
                    defCol = DDataColumn.PROCESS.ToString();
                else if (sort == (int)JalleRio.Charts.ChartSortType.Part)
                    defCol = DDataColumn.PARTNO.ToString();
                else if (sort == (int)JalleRio.Charts.ChartSortType.Event)
                    defCol = DDataColumn.EVENT.ToString();
                else if (sort > (int)JalleRio.Charts.ChartSortType.Event)
                    defCol = "UDL" + (sort - (int)JalleRio.Charts.ChartSortType.Event).ToString();

                DataRow[] rows;

                // An empty val on the EVENT column selects rows whose event is null, not rows
                // equal to the empty string. If the drill column is absent, every row is kept.
                if (defCol == DDataColumn.EVENT.ToString() && val == "" && oldDT.Columns.Contains(defCol))
                    rows = oldDT.Select(defCol + " is null");
                else if (oldDT.Columns.Contains(defCol))
                    rows = oldDT.Select(defCol + " = '" + ado.FixQuotes(val) + "'");
                else
                    rows = oldDT.Select();

                // Clone copies the schema only. Adding each ItemArray creates new rows, so the
                // result shares no DataRow objects with oldDT.
                dt = oldDT.Clone();

                //add row to data table
                foreach (DataRow row in rows)
                    dt.Rows.Add(row.ItemArray);
            }

            return dt;
        }

        /// <summary>
        /// Builds the date ranges for a retrieval against the Vdata table when spc is true, and the
        /// Ddata table otherwise. A period string containing a colon goes whole to
        /// MultiplePeriodSQL, whose list replaces the empty one. Any other period, an empty string
        /// included, yields a single MultDate pairing PeriodSQL's result with the period string.
        /// </summary>
        public static List<MultDate> DateList(string period, bool spc, DRANERELCfg cfg)
        {
            List<MultDate> dateList = new List<MultDate>();
            string tableName;

            if (spc)
                tableName = cfg.GetTable(TableName.Vdata);
            else
                tableName = cfg.GetTable(TableName.Ddata);

            if (period.Contains(":"))
            {
                DRANERELPeriod DRANERELPer = new DRANERELPeriod(cfg);
                dateList = DRANERELPer.MultiplePeriodSQL(period, tableName);
            }
            else
            {
                DRANERELPeriod DRANERELPer = new DRANERELPeriod(cfg, period);
                dateList.Add(new MultDate(DRANERELPer.PeriodSQL(tableName), period));
            }

            return dateList;
        }

        /// <summary>
        /// Parses one retrieval setting from a key/value pair and adds it to retrOverrides only
        /// when it parses and differs from its configured default, so the dictionary holds just the
        /// settings that change something. Keys must match an enum member name exactly, including
        /// case; unknown keys are ignored. Because Dictionary.Add is used, a second call with the
        /// same key that also produces an entry throws ArgumentException. The string cases read
        /// val.Length, so val must not be null.
        /// </summary>
        public static void SetRetrOverride(string key, string val, bool spc, DRANERELCfg cfg, ref Dictionary<string, object> retrOverrides)
        {
            bool boolValue;
            int intValue;
            double dblValue;

            if (spc)
            {
                // In SPC mode the vss key is checked before the enum and is stored as a string
                // when it is non-empty and differs from the configured value.
                if (key == CfgItem.vss.ToString())
                {
                    if (val.Length > 0 && val != cfg.GetStr(CfgItem.vss))
                        retrOverrides.Add(key, val);
                }
                else if (Enum.IsDefined(typeof(VRetrItem), key))
                {
                    // Parse cannot fail here, because IsDefined has already matched the name
                    // exactly.
                    switch ((VRetrItem)Enum.Parse(typeof(VRetrItem), key))
                    {
                        case VRetrItem.Period:
                            // Period is compared with the SPC period setting; an empty value adds
                            // nothing.
                            if (val.Length > 0 && val != cfg.GetStr(CfgItem.periodspc))
                                retrOverrides.Add(key, val);
                            break;
                        // Filter names are added whenever they are non-empty, with no comparison
                        // to a default.
                        case VRetrItem.FilterName:
                            if (val.Length > 0)
                                retrOverrides.Add(key, val);
                            break;
                        case VRetrItem.Count:
                            // Count has no configured default to compare with, so any integer is
                            // stored, zero included.
                            if (int.TryParse(val, out intValue))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.ForceDistribution:
                            // The integer cases use int.TryParse, so text such as "2.5" or an
                            // empty string adds nothing. A parsed value is stored only when it
                            // differs from its configuration entry.
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.nnmethod))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.ControlMethod:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.ctrlmethod))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.ExcludeOutliers:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.defaultouts))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.MovingAverageSpan:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.maspan))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.RunSumLen:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.runsumlen))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.RunValue:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.runvalue))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.StdDevMethod:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.sdmethod))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.TrendChartLimits:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.trendlim))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.ShowTime:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.showtime))
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.Column:
                            // Column is compared with 0 rather than with a config value, so 0 adds
                            // nothing.
                            if (int.TryParse(val, out intValue) && intValue != 0)
                                retrOverrides.Add(key, intValue);
                            break;
                        case VRetrItem.Group:
                            // Group is first compared with the configured group as a raw string;
                            // an equal string adds nothing, whatever its form.
                            if (val != cfg.GetStr(CfgItem.groupspc))
                            {
                                // A plain integer is stored as an int. A string with the int[]:
                                // prefix becomes an int[] of the items that parse, so int[]:2,x,5
                                // gives {2, 5}, and if no item parses nothing is added. Any other
                                // text, including int[]: with nothing after it, is stored as the
                                // string itself.
                                if (int.TryParse(val, out intValue))
                                    retrOverrides.Add(key, intValue);
                                else if (val.StartsWith("int[]:") && val.Length > 6)
                                {
                                    List<int> colList = new List<int>();
                                    val = val.Substring(6);

                                    string[] cols = val.Split(',');

                                    foreach (string col in cols)
                                    {
                                        if (int.TryParse(col, out intValue))
                                            colList.Add(intValue);
                                    }

                                    if (colList.Count > 0)
                                        retrOverrides.Add(key, colList.ToArray());
                                }
                                else
                                    retrOverrides.Add(key, val);
                            }
                            break;
                        case VRetrItem.CuSum_h:
                            // The double cases parse with the current culture's number format and
                            // compare with the configured value using exact inequality.
                            if (double.TryParse(val, out dblValue) && dblValue != cfg.GetDbl(CfgItem.cusum_h))
                                retrOverrides.Add(key, dblValue);
                            break;
                        case VRetrItem.CuSum_k:
                            if (double.TryParse(val, out dblValue) && dblValue != cfg.GetDbl(CfgItem.cusum_k))
                                retrOverrides.Add(key, dblValue);
                            break;
                        case VRetrItem.CuSum_L:
                            if (double.TryParse(val, out dblValue) && dblValue != cfg.GetDbl(CfgItem.cusum_l))
                                retrOverrides.Add(key, dblValue);
                            break;
                        case VRetrItem.EWMAWeight:
                            if (double.TryParse(val, out dblValue) && dblValue != cfg.GetDbl(CfgItem.ewmaweight))
                                retrOverrides.Add(key, dblValue);
                            break;
                        case VRetrItem.ConversionMultiplier:
                            // The conversion multiplier is compared with 1.0 instead of a config
                            // entry, so only a value other than 1 is stored.
                            if (double.TryParse(val, out dblValue) && dblValue != 1.0)
                                retrOverrides.Add(key, dblValue);
                            break;
                        case VRetrItem.NonNormal95Pct:
                            // bool.TryParse accepts only True or False in any letter case, so 1 or
                            // 0 adds nothing.
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.nn95))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case VRetrItem.NonNormalLimits:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.nnctrl))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case VRetrItem.NonNormalLimitSlices:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.nnlimitslices))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case VRetrItem.NonNormalMedian:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.nnmedian))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case VRetrItem.pairedsampletrace:
                            // This case stores a boxed long, so reading it back as int would throw
                            // on unboxing.
                            long longValue;
                            if (long.TryParse(val, out longValue) && longValue != cfg.GetLong(CfgItem.pairedsampletrace))
                                retrOverrides.Add(key, longValue);
                            break;
                    }
                    //add overrides as needed
                }
            }
            else
            {
                // DMS keys are checked against the enum first; dmscost and costtrace are reached
                // only when the key is not a DRetrItem name.
                if (Enum.IsDefined(typeof(DRetrItem), key))
                {
                    switch ((DRetrItem)Enum.Parse(typeof(DRetrItem), key))
                    {
                        case DRetrItem.Period:
                            if (val.Length > 0 && val != cfg.GetStr(CfgItem.perioddms))
                                retrOverrides.Add(key, val);
                            break;
                        case DRetrItem.FilterName:
                            if (val.Length > 0)
                                retrOverrides.Add(key, val);
                            break;
                        case DRetrItem.ExcludeOutliers:
                            // For DMS, ExcludeOutliers is a bool compared with dmsouts, whereas
                            // the SPC case stores an int compared with defaultouts.
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.dmsouts))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case DRetrItem.Opportunities:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.opportunities))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case DRetrItem.DPMMethod:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.dpmmethod))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case DRetrItem.DPMNoZero:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.dpmnozero))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case DRetrItem.ShowEmptyBars:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.showemptybars))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case DRetrItem.SumNCU:
                            if (bool.TryParse(val, out boolValue) && boolValue != cfg.GetBool(CfgItem.sumncu))
                                retrOverrides.Add(key, boolValue);
                            break;
                        case DRetrItem.NumDec:
                            // The DMS integer cases follow the same pattern: the value is stored
                            // only when it parses and differs from its configuration entry.
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.dnumdec))
                                retrOverrides.Add(key, intValue);
                            break;
                        case DRetrItem.CostNumDec:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.dcostnumdec))
                                retrOverrides.Add(key, intValue);
                            break;
                        case DRetrItem.DPMAcrossProcess:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.dpmacrossprocess))
                                retrOverrides.Add(key, intValue);
                            break;
                        case DRetrItem.DPMConservative:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.dpmconservative))
                                retrOverrides.Add(key, intValue);
                            break;
                        // The group-by names are strings compared with their configured defaults;
                        // empty values add nothing.
                        case DRetrItem.DPUGroup:
                            if (val.Length > 0 && val != cfg.GetStr(CfgItem.defaultgroupby))
                                retrOverrides.Add(key, val);
                            break;
                        case DRetrItem.OEEGroup:
                            if (val.Length > 0 && val != cfg.GetStr(CfgItem.oeedefaultgroupby))
                                retrOverrides.Add(key, val);
                            break;
                        case DRetrItem.ShowTime:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.showtime))
                                retrOverrides.Add(key, intValue);
                            break;
                        case DRetrItem.DataType:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.ctrldatatype))
                                retrOverrides.Add(key, intValue);
                            break;
                        case DRetrItem.ScaleDMSCtrlData:
                            if (int.TryParse(val, out intValue) && intValue != cfg.GetInt(CfgItem.scaledmsctrldata))
                                retrOverrides.Add(key, intValue);
                            break;
                        case DRetrItem.TenXGoal:
                            if (double.TryParse(val, out dblValue) && dblValue != cfg.GetDbl(CfgItem.tenxgoal))
                                retrOverrides.Add(key, dblValue);
                            break;
                        // Selected defects are stored whenever non-empty, like filter names, with
                        // no default to compare against.
                        case DRetrItem.SelectedDefects:
                            if (val.Length > 0)
                                retrOverrides.Add(key, val);
                            break;
                        case DRetrItem.ParetoSort:
                            long lngValue;
                            // ParetoSort is stored as a long, as is the SPC pairedsampletrace.
                            if (long.TryParse(val, out lngValue) && lngValue != cfg.GetLong(CfgItem.defaultsortby))
                                retrOverrides.Add(key, lngValue);
                            break;
                    }
                    //add overrides as needed
                }
                else if (key == CfgItem.dmscost.ToString())
                {
                    // The cost keys are stored as strings when non-empty and different from their
                    // configured values.
                    if (val.Length > 0 && val != cfg.GetStr(CfgItem.dmscost))
                        retrOverrides.Add(key, val);
                }
                else if (key == CfgItem.costtrace.ToString())
                {
                    if (val.Length > 0 && val != cfg.GetStr(CfgItem.costtrace))
                        retrOverrides.Add(key, val);
                }
            }
        }

        /// <summary>
        /// Adds a standard-item override typed by key: the listed measurement items as double, the
        /// listed text items as string, and the remaining listed items as int. Unlike
        /// SetRetrOverride, nothing is compared with configuration, so any value that parses is
        /// stored. Unknown keys and unparsable values are ignored, and Dictionary.Add throws on a
        /// repeated key.
        /// </summary>
        public static void SetStdOverride(string key, string val, bool spc, ref Dictionary<string, object> stdOverrides)
        {
            double dblValue;
            int intValue;

            if (spc)
            {
                if (Enum.IsDefined(typeof(VStdItem), key))
                {
                    switch ((VStdItem)Enum.Parse(typeof(VStdItem), key))
                    {
                        case VStdItem.INDLS:
                        case VStdItem.INDUS:
                        case VStdItem.SUBLG:
                        case VStdItem.SUBUG:
                        case VStdItem.RNGLG:
                        case VStdItem.RNGUG:
                        case VStdItem.INDLG:
                        case VStdItem.INDUG:
                        case VStdItem.REASLO:
                        case VStdItem.REASHI:
                        case VStdItem.SCALELO:
                        case VStdItem.SCALEHI:
                        case VStdItem.SCALER:
                        case VStdItem.TARGETX:
                        case VStdItem.TARGETR:
                            if (double.TryParse(val, out dblValue))
                                stdOverrides.Add(key, dblValue);
                            break;
                        case VStdItem.PARTNO:
                        case VStdItem.DESCRIPT:
                        case VStdItem.MEASUNIT:
                        case VStdItem.DECONST:
                        case VStdItem.DMSPN:
                        case VStdItem.DMSPROC:
                        case VStdItem.STDVAR1:
                        case VStdItem.STDVAR2:
                        case VStdItem.STDVAR3:
                        case VStdItem.STDVAR4:
                            // SPC text items skip empty strings.
                            if (val.Length > 0)
                                stdOverrides.Add(key, val);
                            break;
                        case VStdItem.NUMDEC:
                        case VStdItem.RCHART:
                        case VStdItem.SUBSIZE:
                        case VStdItem.RTCHK:
                        case VStdItem.VFLAGS:
                        case VStdItem.METRIC:
                        case VStdItem.USEEXP:
                        case VStdItem.EXPO:
                            if (int.TryParse(val, out intValue))
                                stdOverrides.Add(key, intValue);
                            break;
                    }
                    //add overrides as needed
                }
            }
            else
            {
                if (Enum.IsDefined(typeof(DStdItem), key))
                {
                    switch ((DStdItem)Enum.Parse(typeof(DStdItem), key))
                    {
                        case DStdItem.PARTNO:
                        case DStdItem.PROCESS:
                        case DStdItem.DPUDATE:
                            // These DMS items are stored as given, even when empty.
                            stdOverrides.Add(key, val);
                            break;
                        case DStdItem.NUMOPP:
                            // NUMOPP is parsed as an int; the DMS items below are parsed as
                            // doubles.
                            if (int.TryParse(val, out intValue))
                                stdOverrides.Add(key, intValue);
                            break;
                        case DStdItem.NCUCOST:
                        case DStdItem.SSIZE:
                        case DStdItem.LGATE:
                        case DStdItem.UGATE:
                        case DStdItem.GYIELD:
                        case DStdItem.AYIELD:
                        case DStdItem.PROCMEMO:
                        case DStdItem.DPUVAL:
                            if (double.TryParse(val, out dblValue))
                                stdOverrides.Add(key, dblValue);
                            break;
                    }
                    //add overrides as needed
                }
            }
        }

        /// <summary>
        /// Rearranges a retrieved SPC or DMS table in place for grid display and returns the same
        /// instance. The column order comes from the report layout saved under name, or from the
        /// default columns when none is saved. Listed columns that dt contains move to the front in
        /// that order, hidden helper columns follow, and every later column is removed except RTF
        /// (when ColorDataWithRTF is set), StatsIdx and MonitorRow. It then formats dates, shifts
        /// row indexes by one, turns outlier codes into text and flattens line breaks in notes.
        /// </summary>
        public static DataTable SetDataColumns(bool spc, DataTable dt, string name, HSIADO ado, DRANERELCfg cfg, DRANERELUser user, ChartFamily chtFam, ChartOptions chtOpts, bool monitorData = false)
        {
            Retrieval.HSIReportType rptType = Retrieval.HSIReportType.SPCDataColumns;
            DataColumnType colType = DataColumnType.SPCData;

            // These are the SPC defaults; the DMS branch below swaps in the defect names and a
            // count column. The value and count names must end in the digit 1, because later code
            // strips the last character to build DATA2, DEFECTCNT2 and so on.
            string valueColName = VDataColumn.DATA1.ToString();
            string countColName = string.Empty;
            string dateColName = VDataColumn.DATETIME.ToString();
            string outlierColName = VDataColumn.Outlier.ToString();
            string noteColName = VDataColumn.Note.ToString();

            if (!spc)
            {
                rptType = Retrieval.HSIReportType.DMSDataColumns;
                colType = DataColumnType.DMSData;

                valueColName = DDataColumn.DEFECT1.ToString();
                countColName = DDataColumn.DEFECTCNT1.ToString();
                dateColName = DDataColumn.DATETIME.ToString();
                outlierColName = DDataColumn.Outlier.ToString();
                noteColName = DDataColumn.Note.ToString();
            }

            // The report store is opened on the configured Hsirpt table with the user's name
            // value, and GetText looks up the layout saved under name for the chosen report type.
            Retrieval.HSIReport rpt = new Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));

            // An empty saved text means there is no layout, so the default columns are used;
            // otherwise SplitPipes splits the text into column names.
            string cols = rpt.GetText(name, rptType, true);

            string[] colNames;

            if (cols.Length == 0)
                colNames = rpt.DefaultColumns(colType, cfg).ToArray();
            else
                colNames = DRANERELStrings.SplitPipes(cols);

            //check for sigma column for chart type 1 and sub size of 1
            if (spc && chtFam.StatStr(0, VStatItem.SubSize) == 1.ToString())
            {
                // With a subgroup size of 1 (read from the first statistics entry and compared as
                // the string "1"), the layout is made to show a moving range. If MRange is not
                // already listed, the Range entry is renamed to MRange, or failing that the Sigma
                // entry; if neither is listed, the layout is left alone.
                int rCol = -1;
                int mRCol = -1;
                int sigCol = -1;
                string rCheck = VDataColumn.Range.ToString();
                string mRCheck = VDataColumn.MRange.ToString();
                string sigCheck = VDataColumn.Sigma.ToString();

                for (int i = 0; i < colNames.Length - 1; i++)
                {
                    if (colNames[i] == rCheck)
                        rCol = i;

                    if (colNames[i] == mRCheck)
                        mRCol = i;

                    if (colNames[i] == sigCheck)
                        sigCol = i;
                }

                // Only an existing entry is renamed, so the length and order of colNames stay the
                // same.
                if (mRCol == -1)
                {
                    if (rCol > -1)
                        colNames[rCol] = mRCheck;
                    else if (sigCol > -1)
                        colNames[sigCol] = mRCheck;
                }

            }

            // pos is the next ordinal to fill. Each column moved to pos pushes the others right,
            // so the placed columns end up in layout order starting at 0.
            int pos = 0;

            //set column positions according to settings
            for (int i = 0; i < colNames.Length; i++)
            {
                string colName = colNames[i];

                // Layout names that dt does not contain are skipped and take no position.
                if (dt.Columns.Contains(colName))
                {
                    dt.Columns[colName].SetOrdinal(pos);
                    pos++;

                    //add enabled count columns so the value ordinals match the column names
                    if (colName == valueColName)
                    {
                        // For DMS each defect column is followed by its count, giving DEFECT1,
                        // DEFECTCNT1, DEFECT2, DEFECTCNT2 and so on. Extra value columns run from
                        // 2 up to cfg.MaxData() and stop at the first missing one, so with DATA2
                        // absent, DATA3 is placed only if the layout names it.
                        if (!spc)
                            addCountColumn(ref dt, countColName, 1, ref pos);

                        //other value fields
                        for (int ctr = 2; ctr <= cfg.MaxData(); ctr++)
                        {
                            // The value name without its last character, plus ctr, gives DEFECT2,
                            // DEFECT3 for DMS and DATA2, DATA3 for SPC.
                            colName = valueColName.Substring(0, valueColName.Length - 1) + ctr.ToString();

                            if (dt.Columns.Contains(colName))
                            {
                                dt.Columns[colName].SetOrdinal(pos);
                                pos++;

                                if (!spc)
                                    addCountColumn(ref dt, countColName, ctr, ref pos);
                            }
                            else
                                break;
                        }
                    }
                }
            }

            //add original row index for grid highlighting
            DataColumn colOrgRowIndex = new DataColumn(OriginalRowIndexColumn, typeof(int));
            // The hidden caption marks this as a helper column. Its values are 0 to Count - 1 in
            // the current row order.
            colOrgRowIndex.Caption = Properties.Resources.HiddenCaption;
            dt.Columns.Add(colOrgRowIndex);
            colOrgRowIndex.SetOrdinal(pos);
            pos++;

            for (int rowCtr = 0; rowCtr < dt.Rows.Count; rowCtr++)
                dt.Rows[rowCtr][OriginalRowIndexColumn] = rowCtr;

            //add datetime key
            if (dt.Columns.Contains(dateColName))
            {
                // The key copies the date as stored, before the date column is reformatted for
                // display further down, so it keeps the original value.
                DataColumn colDTKey = new DataColumn(Properties.Resources.DTKeyColumn, typeof(string));
                colDTKey.Caption = Properties.Resources.HiddenCaption;
                dt.Columns.Add(colDTKey);
                colDTKey.SetOrdinal(pos);
                pos++;

                foreach (DataRow row in dt.Rows)
                    row[Properties.Resources.DTKeyColumn] = row[dateColName];
            }

            //hide other columns with existing positions
            string colDef = string.Empty;

            if (spc)
            {
                // Part number, and for DMS also process, are kept as hidden columns after the
                // helper columns, so they survive the removal pass.
                colDef = VDataColumn.PARTNO.ToString();

                // The Ordinal >= pos test skips a column that the layout already placed among the
                // visible ones, leaving it visible and in its place.
                if (dt.Columns.Contains(colDef) && dt.Columns[colDef].Ordinal >= pos)
                {
                    dt.Columns[colDef].SetOrdinal(pos);
                    dt.Columns[colDef].Caption = Properties.Resources.HiddenCaption;
                    pos++;
                }
            }
            else
            {
                colDef = DDataColumn.PARTNO.ToString();

                if (dt.Columns.Contains(colDef) && dt.Columns[colDef].Ordinal >= pos)
                {
                    dt.Columns[colDef].SetOrdinal(pos);
                    dt.Columns[colDef].Caption = Properties.Resources.HiddenCaption;
                    pos++;
                }

                colDef = DDataColumn.PROCESS.ToString();

                if (dt.Columns.Contains(colDef) && dt.Columns[colDef].Ordinal >= pos)
                {
                    dt.Columns[colDef].SetOrdinal(pos);
                    dt.Columns[colDef].Caption = Properties.Resources.HiddenCaption;
                    pos++;
                }
            }

            // RTF survives the removal pass only when ColorDataWithRTF is set.
            bool removeRTF = !chtOpts.ColorDataWithRTF;

            //remove remaining columns from end
            for (int i = dt.Columns.Count - 1; i >= pos; i--)
            {
                // Columns are removed from the end backwards, so a removal never shifts an index
                // still to be visited. StatsIdx and MonitorRow are always kept, so they may remain
                // after pos.
                if (dt.Columns[i].ColumnName != "RTF" || removeRTF)
                {
                    if (dt.Columns[i].ColumnName != "StatsIdx" && dt.Columns[i].ColumnName != "MonitorRow")//keep these two columns
                        dt.Columns.Remove(dt.Columns[i]);
                }
            }

            //convert datetime to display format
            if (dt.Columns.Contains(dateColName))
            {
                // Dates are rewritten as display strings by StrToDateI, using the configured
                // showtime setting.
                int showTime = cfg.GetInt(CfgItem.showtime);

                foreach (DataRow row in dt.Rows)
                    row[dateColName] = DRANERELStrings.StrToDateI(row[dateColName].ToString(), showTime);
            }

            string rowIndexCol = string.Empty;

            if (spc)
                rowIndexCol = VDataColumn.RowIndex.ToString();
            else
                rowIndexCol = DDataColumn.RowIndex.ToString();

            // Stored row indexes are shifted up by one for display, so 0 shows as 1 and a missing
            // value also shows as 1. The cast requires the column to hold int values.
            if (dt.Columns.Contains(rowIndexCol))
            {
                foreach (DataRow row in dt.Rows)
                {
                    if (row[rowIndexCol] is System.DBNull)
                        row[rowIndexCol] = 1;
                    else
                        row[rowIndexCol] = (int)row[rowIndexCol] + 1;
                }
            }

            if (dt.Columns.Contains(outlierColName))
            {
                //move outlier column number column to normal position
                DataColumn colOrig = dt.Columns[outlierColName];
                // The code column is renamed first so that the new string column can take its
                // name, since column names in a DataTable must be unique.
                colOrig.ColumnName = "outnumber";

                //keep ordinal position
                DataColumn colNew = new DataColumn(outlierColName, Type.GetType("System.String"));
                colNew.DefaultValue = string.Empty;
                dt.Columns.Add(colNew);
                // Setting the new column to the old column's ordinal puts it in that slot and
                // pushes the code column one place to the right.
                colNew.SetOrdinal(colOrig.Ordinal);

                // Each row's code is turned into text with the SPC or DMS reason lookup, passing
                // the configured control label.
                string ctrlLbl = cfg.GetStr(CfgItem.ctrllabel);
                //set values in new column, convert number into outlier text description
                foreach (DataRow row in dt.Rows)
                {
                    if (spc)
                        row[outlierColName] = DRANERELStrings.SPCOutlierReason(row["outnumber"], ctrlLbl);
                    else
                        row[outlierColName] = DRANERELStrings.DMSOutlierReason(row["outnumber"], ctrlLbl);
                }

                // Once the code column is removed, the text column sits where the code was.
                dt.Columns.Remove("outnumber");
            }

            if (dt.Columns.Contains(noteColName))
            {
                // Carriage returns and line feeds become spaces so that a note shows on one line;
                // a CR LF pair becomes two spaces.
                foreach (DataRow row in dt.Rows)
                    row[noteColName] = row[noteColName].ToString().Replace('\r', ' ').Replace('\n', ' ');
            }

            return dt;
        }

        /// <summary>
        /// Moves the count column for value slot num to pos, building its name by replacing the
        /// last character of countCol: DEFECTCNT1 with num 3 gives DEFECTCNT3. If the table lacks
        /// that column, pos stays the same; pos is passed by ref, so the caller's position
        /// advances.
        /// </summary>
        private static void addCountColumn(ref DataTable dt, string countCol, int num, ref int pos)
        {
            string colName = countCol.Substring(0, countCol.Length - 1) + num.ToString();

            if (dt.Columns.Contains(colName))
            {
                dt.Columns[colName].SetOrdinal(pos);
                pos++;
            }
        }

        /// <summary>
        /// Unpacks a bit mask into chart types: bit k of chartInt, tested with the mask 2^k,
        /// selects the ChartType value offset + k, in increasing bit order. For example, offset 100
        /// and chartInt 5 (bits 0 and 2) give ChartType values 100 and 102. The cast to ChartType
        /// does not check that the value names a member.
        /// </summary>
        public static List<ChartType> ConvertChartIntToList(int chartInt, int offset)
        {
            List<ChartType> charts = new List<ChartType>();

            // Ninety-nine bit positions are tested, from offset up to offset + 98.
            for (int chart = offset; chart < offset + 99; chart++)
            {
                int chartValue = (int)Math.Pow(2, chart - offset);

                if (DRANERELMath.BitIsSet(chartInt, chartValue))
                    charts.Add((ChartType)chart);
            }

            return charts;
        }
    }
}
