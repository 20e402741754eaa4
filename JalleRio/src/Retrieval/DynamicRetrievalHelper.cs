/*
 * Builds SPC or DMS queries to find which part numbers, processes or part/process pairs match the
 * current filters and period, and can narrow the filters to the value in the newest matching
 * record. Both key builders pick a generator from retrChoices.SPC, add the part and process
 * fragments from the standard settings, then the user filters and the period, and emit the SQL.
 * BuildDynamicKeysMostRecent may first call UpdateFiltersWithMostRecentValue. That method reads
 * the newest matching row, turns chosen column values into an SQL condition and appends it to
 * every filter through AddMostRecentSQLToFilters. The filter list is changed in place, so the key
 * query built afterwards already carries that condition.
 */
using JalleRio.Charting.Models;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Provides helper methods for dashboard Retrieval that are likely to share code with other applications that
    /// need to build dynamic keys on the fly.
    /// </summary>
    public class DynamicRetrievalHelper
    {

        #region Build Dynamic Keys

        /// <summary>
        /// Will build a string of dynamic keys for SPC/DMS.
        /// 
        /// Needs Standard tab settings.
        /// </summary>
        public static List<string> BuildDynamicKeys(HSIADO ado, DRANERELCfg cfg, RetrChoices retrChoices,
            StandardSettings standardSettings, List<MultFilter> filters)
        {
            
            // SPC data is filtered by part number only; DMS data by both part number and process.
            DataSqlQueryGenerator sql;
            if (retrChoices.SPC)
            {
                sql = new SPCSqlGenerator(ado, cfg);
                sql.AddWhereFragment(new SPCPartnoFilterFragment(ado, cfg, standardSettings.PartnoFilter));
            }
            else
            {
                sql = new DMSSqlGenerator(ado, cfg);
                sql.AddWhereFragment(new DMSPartProcFilterFragment(ado, cfg, standardSettings.PartnoFilter, standardSettings.ProcessFilter));
            }

            sql.AddWhereFragment(new FilterFragment(filters, retrChoices.SPC));
            sql.AddWhereFragment(new PeriodFragment(cfg, retrChoices.SPC, retrChoices.Period));

            // The DistinctStd emit is used here; the most-recent variant emits with a date order
            // instead.
            string sqlStr = sql.Emit(EmitType.DistinctStd);

            var rows      = ado.GetDataTable(sqlStr).AsEnumerable();

            // Three result shapes. SPC gives one PARTNO per row. Process gives distinct PROCESS
            // values, with Distinct applied here because several rows can share a process.
            // Otherwise each key is part and process joined by a tab, for example "A100\tWELD".
            if (retrChoices.SPC) return rows.Select(row => row["PARTNO"].ToString().Trim()).ToList();
            else if (retrChoices.Process) return rows.Select(row => row["PROCESS"].ToString().Trim())
                                                        .Distinct().ToList();
            else return rows.Select(row => row["PARTNO"].ToString().Trim() + "\t" + row["PROCESS"].ToString().Trim()).ToList();
        }

        /// <summary>
        /// Builds a string of dynamic keys for SPC/DMS.
        /// </summary>
        public static List<string> BuildDynamicKeysMostRecent(HSIADO ado, DRANERELCfg cfg, RetrChoices retrChoices,
            StandardSettings standardSettings, List<MultFilter> filters)
        {
            DataSqlQueryGenerator sql;

            // Only in this mode are the filters narrowed first; the same part and process filters,
            // user filters and period are passed on so the most-recent lookup searches the same
            // data.
            if (standardSettings.Mode == RetrievalMode.FilteredMostRecentTrace)
            {
                var mrInfo = new MostRecentInfo()
                {
                    RetrOwner      = MostRecentInfo.RetrievalOwner.DashRetrieval,
                    RetrievalType  = MostRecentInfo.MostRecentType.Trace,
                    PartnoFilter   = standardSettings.PartnoFilter,
                    ProcFilter     = standardSettings.ProcessFilter,
                    TraceIdx       = standardSettings.MostRecentTraceIdx,
                };

                // The returned results are not needed here, because the method has already
                // appended the condition to each filter in the list.
                UpdateFiltersWithMostRecentValue(ado, cfg, mrInfo, filters, retrChoices.Period, retrChoices.SPC);
            }

            if (retrChoices.SPC)
            {
                sql = new SPCSqlGenerator(ado, cfg);
                sql.AddWhereFragment(new SPCPartnoFilterFragment(ado, cfg, standardSettings.PartnoFilter));
            }
            else
            {
                sql = new DMSSqlGenerator(ado, cfg);
                sql.AddWhereFragment(new DMSPartProcFilterFragment(ado, cfg, standardSettings.PartnoFilter, standardSettings.ProcessFilter));
            }

            // Newest first, so the first row read is the most recent record.
            sql.SetOrderBy(retrChoices.SPC ? DataOrderBy.SPCDateDesc(cfg) : DataOrderBy.DMSDateDesc(cfg)); // date
            sql.AddWhereFragment(new FilterFragment(filters, retrChoices.SPC));
            sql.AddWhereFragment(new PeriodFragment(cfg, retrChoices.SPC, retrChoices.Period));

            string sqlStr = sql.Emit();


            if (retrChoices.SPC)
            {
                var names  = new List<string>();
                // Only row 0 is used, so the result holds zero or one part number.
                DataTable dt = ado.GetDataTable(sqlStr, 1, false);
                if(dt.Rows.Count > 0) names.Add(dt.Rows[0]["PARTNO"].ToString().Trim());
                return names;
            }
            else
            {
                // DMS keys are part and process joined by a tab, with duplicates removed.
                var result = new DMSRecordDBReader(ado).Read(sqlStr, false);
                return result.Select(x => x.PartNumber + "\t" + x.Process).Distinct().ToList();
            }
        }

        #endregion

        #region Most Recent Retrieval

        #region Result Class

        /// <summary>
        /// Carries the built condition, the columns it names and whether it needs the aux table to
        /// AddMostRecentSQLToFilters.
        /// </summary>
        public class MostRecentResults
        {
            public string       FilterSQL      { get; set; }
            public List<string> ColumnNames    { get; set; }
            public bool         Aux            { get; set; }
        }

        #endregion

        #region Info Class

        /// <summary>
        /// Describes what to look up: who asks, which columns to read and which part and process
        /// filters apply.
        /// </summary>
        public class MostRecentInfo
        {
            /// <summary>
            /// DashGrid requests skip the part and process filter fragments; only DashRetrieval
            /// adds them.
            /// </summary>
            public enum RetrievalOwner
            {
                DashGrid,
                DashRetrieval
            }
            /// <summary>
            /// Trace reads one UDL column, Partno and Proc read one field each, and PartnoProc
            /// reads both fields and joins them with AND.
            /// </summary>
            public enum MostRecentType
            {
                Trace,
                Partno,
                Proc,
                PartnoProc
            }


            /// <summary>
            /// The owner of a retrieval that affects the most recent retrieval.
            /// </summary>
            public RetrievalOwner RetrOwner { get; set; }

            /// <summary>
            /// The type of retrieval to use.
            /// </summary>
            public MostRecentType RetrievalType { get; set; }

            /// <summary>
            /// The partno filter applied to the retrieval.  Commonly it's whatever the partno filter currently is applied in the Standard tab.
            /// </summary>
            /// <remarks>This can be set to null or Empty.</remarks>
            public string PartnoFilter { get; set; }

            /// <summary>
            /// The process filter applied to the retrieval.  Commonly it's whatever the process filter currently is applied to the Standard tab.
            /// </summary>
            /// <remarks>This can be set to null or Empty.</remarks>
            public string ProcFilter { get; set; }

            /// <summary>
            /// Applies when <see cref="RetrievalType"/> is set to <see cref="MostRecentType.Trace"/>.  0-based. UDL0 = 0, UDL15 = 15, etc.
            /// Generally, this would be copied from the dashboard retrieval.
            /// </summary>
            public int TraceIdx { get; set; }
        }

        #endregion

        #region Update Most Recent Filters

        /// <summary>
        /// Builds the query for the most recent value and adds the resulting condition to the filters.
        /// </summary>
        public static MostRecentResults UpdateFiltersWithMostRecentValue(HSIADO ado, DRANERELCfg cfg, MostRecentInfo info,
          List<MultFilter> filters, string periodStr, bool spc)
        {
            DataSqlQueryGenerator sql;
            if (spc)
            {
                sql = new SPCSqlGenerator(ado, cfg);
                // The part filter is added only for dashboard retrieval; grid requests rely on the
                // user filters and period alone.
                if (info.RetrOwner == MostRecentInfo.RetrievalOwner.DashRetrieval)
                {
                    sql.AddWhereFragment(new SPCPartnoFilterFragment(ado, cfg, info.PartnoFilter));
                }
            }
            else
            {
                sql = new DMSSqlGenerator(ado, cfg);
                if (info.RetrOwner == MostRecentInfo.RetrievalOwner.DashRetrieval)
                {
                    sql.AddWhereFragment(new DMSPartProcFilterFragment(ado, cfg, info.PartnoFilter, info.ProcFilter));
                }
            }

            // The date-descending order makes row 0 the newest match, which is the value the
            // filters are pinned to.
            sql.SetOrderBy(spc ? DataOrderBy.SPCDateDesc(cfg) : DataOrderBy.DMSDateDesc(cfg)); // date
            sql.AddWhereFragment(new FilterFragment(filters, spc));
            sql.AddWhereFragment(new PeriodFragment(cfg, spc, periodStr));


            string sqlStr = sql.Emit();
            DataTable dt  = ado.GetDataTable(sqlStr, 1, false); 
            {
                List<string> columnNames = new List<string>();

                switch (info.RetrievalType)
                {
                    case MostRecentInfo.MostRecentType.Trace:
                        // The index is appended directly to the column name, so TraceIdx 15 gives
                        // "UDL15".
                        columnNames.Add("UDL" + info.TraceIdx);
                        break;
                    case MostRecentInfo.MostRecentType.Partno:
                        columnNames.Add(DMSDataField.PARTNO.ToString());
                        break;
                    case MostRecentInfo.MostRecentType.Proc:
                        columnNames.Add(DMSDataField.PROCESS.ToString());
                        break;
                    case MostRecentInfo.MostRecentType.PartnoProc:
                        columnNames.Add(DMSDataField.PARTNO.ToString());
                        columnNames.Add(DMSDataField.PROCESS.ToString());
                        break;
                }

                List<string> columnValues = new List<string>();
                foreach(string column in columnNames)
                {
                    // A missing row or an empty value becomes a single space, so the condition
                    // compares against ' ' and not ''.
                    string val    = dt.Rows.Count > 0 ? dt.Rows[0][column].ToString().Trim() : " ";
                    if(string.IsNullOrEmpty(val))
                        val = " ";
                    columnValues.Add(val);
                }

                // Only trace columns above index 6 count as aux: UDL7 and higher use the aux
                // table, while UDL6 uses the main data table.
                bool aux          = info.RetrievalType == MostRecentInfo.MostRecentType.Trace && info.TraceIdx > 6;
                string table      = string.Empty;
                if(spc)
                    table = (aux) ? cfg.GetTable(TableName.Vdat_aux) : cfg.GetTable(TableName.Vdata);
                else
                    table = (aux) ? cfg.GetTable(TableName.Ddat_aux) : cfg.GetTable(TableName.Ddata);


                string filterSql;
                // An aux column with a blank value also matches NULL, for example "(t.UDL9 = ' '
                // Or t.UDL9 Is NULL)", so rows with no value in that column are kept.
                if (aux && columnValues[0] == " ")
                {
                    filterSql     = string.Format("({0}.{1} = '{2}' Or {3}.{4} Is NULL)",
                                                   table, columnNames[0], ado.FixQuotes(columnValues[0]),
                                                   table, columnNames[0]);
                }
                else
                {
                    // Builds one equality per column inside a single pair of parentheses, for
                    // example "(t.PARTNO = 'A1' AND t.PROCESS = 'P2')".
                    filterSql = string.Format("({0}.{1} = '{2}'", table, columnNames[0], ado.FixQuotes(columnValues[0]));
                
                    for(int i = 1; i < columnNames.Count; i++)
                    {
                        filterSql += string.Format(" AND {0}.{1} = '{2}'",
                                                   table, columnNames[i], ado.FixQuotes(columnValues[i]));
                    }
                
                    filterSql += ")";
                }
                var results = new MostRecentResults()
                {
                    Aux        = aux,
                    ColumnNames = columnNames,
                    FilterSQL  = filterSql
                };
                // The filters are changed before the results are returned, so callers that ignore
                // the return value still get the narrowing.
                AddMostRecentSQLToFilters(filters, results);
                return results;
            }
        }

        /// <summary>
        /// Adds the MostRecentSQL to the list of filters.
        /// </summary>
        /// <param name="filters"></param>
        /// <param name="mrResults"></param>
        public static void AddMostRecentSQLToFilters(List<MultFilter> filters, MostRecentResults mrResults)
        {
            // A non-empty filter becomes "(old) And cond"; an empty one becomes just cond, so it
            // applies to all data with the condition added.
            foreach (MultFilter filter in filters)
            {
                if (filter.Sql.Length > 0) // if blank filter, we'll just say it applies to the "whole"
                    filter.Sql = string.Format("({0}) And ", filter.Sql);
                filter.Sql     += mrResults.FilterSQL;
                // AuxFilter is only ever set to true here, never cleared, so a filter that already
                // needed the aux table keeps that flag.
                if (mrResults.Aux) // don't accidentally set it to false
                    filter.AuxFilter = true;

                // Each referenced column is added to Fields once, with no duplicates.
                foreach (string field in mrResults.ColumnNames)
                {
                    if (!filter.Fields.Contains(field))
                    {
                        filter.Fields.Add(field);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
