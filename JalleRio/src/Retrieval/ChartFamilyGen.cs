/*
 * Turns a user's retrieval choices, filter list and standard settings into SQL queries, and groups
 * those queries into chart families. All GenerateChartFamilies overloads end in the four-argument
 * version, and GenerateQueryList takes the same path. That path calls GenerateQuerySet, which
 * picks the key list by retrieval mode and builds a select with joins over either the SPC tables
 * or the DMS tables. It then settles the sort order and produces one query per key/date/filter
 * combination, plus one combined query for DMS. In the static modes, a DMS retrieval with all keys
 * selected empties the stored keys after the queries are built.
 */
using JalleRio.Charting.Models;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;

namespace JalleRio.Retrieval
{
    public class ChartFamilyGen
    {
        /// <summary>
        /// Shared context: ado, cfg, the filter builder and the current user are all read through
        /// it.
        /// </summary>
        private readonly DRANERELMain main;

        public ChartFamilyGen(DRANERELMain main)
        {
            this.main = main;
        }

        /// <summary>
        /// These re-read main on every access, so they see whatever ado and cfg main holds at the
        /// time of the call.
        /// </summary>
        private HSIADO ado => main.ado;
        private DRANERELCfg cfg => main.cfg;

        /// <summary>
        /// Removes double quotes from the filter string before the filter list is built, then runs
        /// with the choices' own StandardSettings.
        /// </summary>
        public List<ChartFamily> GenerateChartFamilies(RetrChoices retrChoices)
        {
            List<MultFilter> filters = new List<MultFilter>();
            string filterString = retrChoices.Filter.Replace("\"", "");
            filters = main.filter.FilterList(ado, cfg, filterString, retrChoices.SPC, retrChoices.SecondaryFilter);

            return GenerateChartFamilies(retrChoices, filters);
        }

        public List<ChartFamily> GenerateChartFamilies(RetrChoices retrChoices, List<MultFilter> filters)
        {
            return GenerateChartFamilies(retrChoices, retrChoices.StandardSettings, filters);
        }

        /// <summary>
        /// Builds the filter list from the raw Filter string, without the quote stripping done by
        /// the first overload, and uses the standard settings passed in.
        /// </summary>
        public List<ChartFamily> GenerateChartFamilies(RetrChoices retrChoices, StandardSettings standardSettings)
        {
            List<MultFilter> filters = main.filter.FilterList(ado, cfg, retrChoices.Filter, retrChoices.SPC, retrChoices.SecondaryFilter);

            return GenerateChartFamilies(retrChoices, standardSettings, filters);
        }

        /// <summary>
        /// A null query set yields an empty list. Families are added in a fixed order: one Single
        /// family per query when Charts is non-empty, then one SingleMult family over the combined
        /// query, then one Multiple family sharing all per-combination queries.
        /// </summary>
        public List<ChartFamily> GenerateChartFamilies(RetrChoices retrChoices, StandardSettings standardSettings, List<MultFilter> filters)
        {
            QuerySet qs = GenerateQuerySet(retrChoices, standardSettings, filters);
            if (qs == null)
            {
                return new List<ChartFamily>();
            }

            List<ChartFamily> chartFamilies = new List<ChartFamily>();

            if (retrChoices.Charts.Count > 0)
            {
                foreach (MultQueries q in qs.SingleQueries)
                {
                    chartFamilies.Add(new ChartFamily(main, retrChoices, new List<MultQueries>() { q }, ChartListType.Single));
                }
            }

            if (retrChoices.SingleMultCharts.Count > 0)
            {
                chartFamilies.Add(new ChartFamily(main, retrChoices, new List<MultQueries>() { qs.SingleMultQuery }, ChartListType.SingleMult));
            }

            if (retrChoices.MultCharts.Count > 0)
            {
                chartFamilies.Add(new ChartFamily(main, retrChoices, qs.SingleQueries, ChartListType.Multiple));
            }

            // clear keys if static
            if (standardSettings.Mode == RetrievalMode.Static || standardSettings.Mode == RetrievalMode.StaticMostRecent)
            {
                // Only DMS retrievals with all keys selected get their keys reset, which matches
                // the clearing of standardSettings.Keys at the end of GenerateQuerySet.
                if (retrChoices.AllKeysSelected && retrChoices.SPC == false)
                {
                    foreach (ChartFamily chartFamily in chartFamilies)
                    {
                        chartFamily.Resetkeys();
                    }
                }
            }

            return chartFamilies;
        }

        /// <summary>
        /// Builds the same query set as GenerateChartFamilies but returns the queries themselves.
        /// SingleMult gives a one-element list holding the combined query, and any other type gives
        /// the per-combination list.
        /// </summary>
        public List<MultQueries> GenerateQueryList(RetrChoices retrChoices, StandardSettings standardSettings, ChartListType chtLstType)
        {
            List<MultFilter> filters = main.filter.FilterList(ado, cfg, retrChoices.Filter, retrChoices.SPC, retrChoices.SecondaryFilter);
            QuerySet qs = GenerateQuerySet(retrChoices, standardSettings, filters);
            if (qs == null)
            {
                return new List<MultQueries>();
            }

            if (chtLstType == ChartListType.SingleMult)
            {
                return new List<MultQueries>() { qs.SingleMultQuery };
            }
            else
            {
                return qs.SingleQueries;
            }
        }

        /// <summary>
        /// Works in a fixed order: keys come first, then the select list and joins, then the ORDER
        /// BY, and last the split into per-combination queries and one combined query. The where
        /// list collects one condition per key, and both query kinds are built from it.
        /// </summary>
        private QuerySet GenerateQuerySet(RetrChoices retrChoices, StandardSettings standardSettings, List<MultFilter> filters)
        {
            bool spc = retrChoices.SPC;

            // Number of UDL trace columns to select; it also decides whether the aux table is
            // joined.
            int maxChart = cfg.MaxTrace(true);

            bool hasAuxFilter = false;

            // If any filter uses the aux table, the aux join is forced both when keys are read and
            // when the data-column count is computed.
            foreach (MultFilter filter in filters)
            {
                if (filter.AuxFilter)
                {
                    hasAuxFilter = true;
                    break;
                }
            }

            // Date list for the chosen period, adjusted against the configuration before use.
            List<MultDate> dates = Charts.DateList(retrChoices.Period, spc, cfg);

            DRANERELDate.UpdateDates(dates, cfg);

            List<String> keys;
            // The static modes take the keys stored in the settings. The filtered modes compute
            // keys from the filters and stop with a blank query set when none come back. Any other
            // mode throws NotSupportedException.
            switch (standardSettings.Mode)
            {
                case RetrievalMode.Static:
                    // this mode simply uses keys that are generated in DRANERELKeys
                    keys = standardSettings.Keys;
                    break;
                case RetrievalMode.StaticMostRecent:
                    // this mode simply uses keys that are generated in DRANERELKeys
                    keys = standardSettings.Keys;
                    // Changes the filter objects in place, so every where clause built later
                    // carries the most-recent condition.
                    DynamicRetrievalHelper.AddMostRecentSQLToFilters(filters, standardSettings.MostRecentInfoStore);
                    break;
                case RetrievalMode.Filtered:
                    // this mode generates keys dynamically from the filters that are present
                    keys = DynamicRetrievalHelper.BuildDynamicKeys(ado, cfg, retrChoices, standardSettings, filters);
                    // An empty list or a null first key counts as no match, so no key-less query
                    // over all data is built.
                    if (keys.Count == 0 || keys[0] == null)
                    {
                        return BuildBlankQuerySet(filters, dates);
                    }
                    break;
                case RetrievalMode.FilteredMostRecent:
                case RetrievalMode.FilteredMostRecentTrace:
                    // this mode generates keys dynamically from the filters that are present
                    // also it will add extra sql to the query to get the most recent 1,2,or 3 traces, whatever is configured
                    // this can yield more keys than what is originally available
                    keys = DynamicRetrievalHelper.BuildDynamicKeysMostRecent(ado, cfg, retrChoices, standardSettings, filters);
                    if (keys.Count == 0 || keys[0] == null)
                    {
                        return BuildBlankQuerySet(filters, dates);
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }

            string udlFieldList = string.Empty;
            for (int i = 1; i <= maxChart; i++)
                udlFieldList = udlFieldList + "UDL" + i + ", ";

            List<string> where = new List<string>();
            int col = 0;

            // Generate SQL

            string sqlOrderBy;
            string tbl;
            string sql;
            string datatable;
            string auxTable;
            string notetable;
            string eventtable;
            string dateField;
            string partField;
            string processField;

            // The SPC branch reads the variable data, aux, note, event/cause/action and standards
            // tables.
            if (spc) //************************* Get SPC Data *****************************
            {
                datatable = cfg.GetTable(TableName.Vdata);
                auxTable = cfg.GetTable(TableName.Vdat_aux);
                notetable = cfg.GetTable(TableName.Vnote);
                eventtable = cfg.GetTable(TableName.Eventca);
                string causetable = cfg.GetTable(TableName.Cause);
                string actiontable = cfg.GetTable(TableName.Action);
                string standardtable = cfg.GetTable(TableName.Vstds);

                dateField = VDataColumn.DATETIME.ToString();
                partField = VDataColumn.PARTNO.ToString();
                processField = null;

                string keyColm;

                // Keys are either values of a UDL column chosen by ProcID or part numbers; for
                // example ProcID 8 gives "UDL8".
                if (retrChoices.Process)
                    keyColm = "UDL" + retrChoices.ProcID.ToString();
                else
                    keyColm = partField;

                // With no keys given, the priority list is used when Priority is set; otherwise
                // the distinct key values matching the dates and filters are read from the data.
                if (keys.Count == 0)
                {
                    if (retrChoices.Priority)
                    {
                        keys = priListKeys(spc);
                    }
                    else
                    {
                        string whereClause = MultRetrieval.BuildWhereClause(spc, null, dates, filters, datatable);
                        string joinClause = datatable;
                        // UDL columns numbered above 6 are read from the aux table, so the aux
                        // table is joined on part number and date/time.
                        if (hasAuxFilter || (keyColm.StartsWith("UDL") && retrChoices.ProcID > 6))
                            joinClause = joinClause + " LEFT OUTER JOIN " + auxTable + " ON " + datatable + ".PARTNO = " + auxTable + ".PARTNOAUX AND " + datatable + ".DATETIME = " + auxTable + ".DATETIMEAUX";

                        // A ProcID above zero means a standardized process, so each key found is
                        // kept only if standardizedDataOk finds usable rows for it.
                        bool hasNonStandardProc = retrChoices.ProcID > 0;

                        DataTable keyTbl = ado.GetDataTable("Select Distinct " + keyColm + " From " + joinClause + " " + whereClause + " Order by " + keyColm);
                        foreach (DataRow row in keyTbl.Rows)
                        {
                            if (hasNonStandardProc == false || standardizedDataOk(row[0].ToString(), retrChoices.ProcID, whereClause, datatable))
                            {
                                keys.Add(row[0].ToString().Trim());
                            }
                        }
                    }
                }
                tbl = datatable;
                // Key conditions name the aux table when the key column is an aux UDL column.
                if (keyColm.StartsWith("UDL") && retrChoices.ProcID > 6)
                    tbl = auxTable;
                for (int i = 0; i < keys.Count; i++)
                {
                    // A key that is already a full "<datatable>.<keyColm> = '" condition is used
                    // as it stands. Any other key is wrapped with its quotes escaped; for example
                    // part "AB1" becomes "<tbl>.PARTNO = 'AB1'".
                    if (keys[i].StartsWith(datatable + "." + keyColm + " = '"))
                        where.Add(keys[i]);
                    else
                        where.Add(tbl + "." + keyColm + " = '" + ado.FixQuotes(keys[i]) + "'");

                }

                // A Column override narrows the data to one DATA column; col stays 0 without one.
                if (retrChoices.RetrievalOverrides.ContainsKey(VRetrItem.Column.ToString()))
                    col = (int)retrChoices.RetrievalOverrides[VRetrItem.Column.ToString()];
                // Counts the DATA columns needed for these keys, dates and filters, with a floor
                // of one.
                int vdatacolCount = ado.MaxDataColumn(datatable, auxTable, hasAuxFilter || tbl == auxTable, MultRetrieval.BuildWhereClause(spc, where, dates, filters, datatable), col);
                if (vdatacolCount < 1)
                    vdatacolCount = 1;

                string selectData = string.Empty;
                string subSize = datatable + "." + VDataColumn.SUBSIZE.ToString();

                // For col above 1 that single column is aliased as DATA1. Otherwise DATA1 up to
                // the count are listed; for example a count of 3 gives "DATA1, DATA2, DATA3, ".
                if (col > 1)
                {
                    selectData = selectData + "DATA" + col.ToString() + " As DATA1, ";
                }
                else
                {
                    for (int i = 1; i <= vdatacolCount; i++)
                        selectData = selectData + "DATA" + i.ToString() + ", ";
                }

                // With any single column chosen, each row holds one value, so the subgroup size is
                // fixed at 1.
                if (col > 0) //for single trace
                {
                    subSize = "1 As " + VDataColumn.SUBSIZE.ToString();
                }

                // The eight note fragments are joined with "+", and the replacements below swap in
                // Concat for MySQL and || for Oracle.
                sql = selectData + datatable + "." + partField + ", " + datatable + "." + dateField + ", " + udlFieldList + eventtable + ".LONGDESC As EVENT, " +
                eventtable + ".SHORTDESC As " + VDataColumn.ShortEvent.ToString() + ", " + causetable + ".LONGDESC As CAUSE, " + causetable + ".SHORTDESC As " + VDataColumn.ShortCause.ToString() + ", " +
                actiontable + ".LONGDESC As ACTIONTAKEN, " + actiontable + ".SHORTDESC As " + VDataColumn.ShortAction.ToString() + ", " + subSize + ", " + datatable + ".RTF, " + datatable + ".VFLAGS, BYPASS, (S1 + S2 + S3 + S4 + S5 + S6 + S7 + S8) as Note";

                if (ado.DBType() == DatabaseProviders.MySQL)
                {
                    sql = sql.Replace("(S1 + S2 + S3 + S4 + S5 + S6 + S7 + S8)", "Concat(S1,S2,S3,S4,S5,S6,S7,S8)");
                }
                else if (ado.DBType() == DatabaseProviders.Oracle)
                {
                    sql = sql.Replace("(S1 + S2 + S3 + S4 + S5 + S6 + S7 + S8)", "(S1 || S2 || S3 || S4 || S5 || S6 || S7 || S8)");
                }

                // Standardized processes also read target values from the standards table, which
                // is joined below.
                if (retrChoices.ProcID > 0)
                    sql = sql + ", TARGETX, TARGETR, RCHART";
                // The aux table is joined when more than six traces or more than eight DATA
                // columns are needed.
                if (maxChart > 6 || vdatacolCount > 8)
                {
                    tbl = "(" + datatable + " LEFT OUTER JOIN " + auxTable + " ON " + datatable + "." + partField + " = " + auxTable + ".PARTNOAUX AND " + datatable + "." + dateField + " = " + auxTable + ".DATETIMEAUX)";
                }
                else
                {
                    tbl = datatable;
                }

                // Notes match on part and date/time, while event, cause and action descriptions
                // match on code number. All are left outer joins, so rows lacking them are still
                // returned.
                string noteaux = " LEFT OUTER JOIN " + notetable + " on " + datatable + "." + partField + " = " + notetable + "." + partField + " AND " + datatable + "." + dateField + " = " + notetable + "." + dateField;
                string evt = " LEFT OUTER JOIN " + eventtable + " on " + datatable + ".EVENT = " + eventtable + ".CODENUM";
                string caus = " LEFT OUTER JOIN " + causetable + " on " + datatable + ".CAUSE = " + causetable + ".CODENUM";
                string act = " LEFT OUTER JOIN " + actiontable + " on " + datatable + ".ACTIONTAKEN = " + actiontable + ".CODENUM";

                string woStndTbl = string.Empty;
                if (retrChoices.ProcID > 0)
                    woStndTbl = " LEFT OUTER JOIN " + standardtable + " on " + datatable + "." + partField + " = " + standardtable + "." + partField + " AND " + standardtable + ".INDEXUDL = '0'";

                tbl = tbl + noteaux + evt + caus + act + woStndTbl;
            }
            else //*************************** Get DMS Data ***************************************  
            {

                // The DMS branch reads defect data, where keys are part-and-process pairs or
                // process values.
                datatable = cfg.GetTable(TableName.Ddata);
                auxTable = cfg.GetTable(TableName.Ddat_aux);
                notetable = cfg.GetTable(TableName.Dnote);
                eventtable = cfg.GetTable(TableName.Event);
                dateField = DDataColumn.DATETIME.ToString();
                partField = DDataColumn.PARTNO.ToString();
                processField = DDataColumn.PROCESS.ToString();

                // Marking all keys as selected here is what later clears the stored keys in the
                // static modes.
                if (keys.Count == 0)
                {
                    retrChoices.AllKeysSelected = true;
                    string whereClause = MultRetrieval.BuildWhereClause(spc, null, dates, filters, string.Empty); // date/where
                    if (retrChoices.Priority)
                    {
                        keys = priListKeys(spc);
                    }
                }

                // Process keys match the PROCESS column when ProcID is 0 or below, a data-table
                // UDL column for ProcID 1 to 6, and an aux-table UDL column from 7 up.
                if (retrChoices.Process)
                {
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (keys[i].StartsWith(datatable + "." + processField + " = '"))
                            where.Add(keys[i]);
                        else
                        {
                            if (retrChoices.ProcID <= 0)
                                where.Add(datatable + "." + processField + " = '" + ado.FixQuotes(keys[i]) + "'");
                            else if (retrChoices.ProcID < 7)
                                where.Add(datatable + ".UDL" + retrChoices.ProcID.ToString() + " = '" + ado.FixQuotes(keys[i]) + "'");
                            else
                                where.Add(auxTable + ".UDL" + retrChoices.ProcID.ToString() + " = '" + ado.FixQuotes(keys[i]) + "'");
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (keys[i].StartsWith(datatable + "." + partField + " = '"))
                            where.Add(keys[i]);
                        else
                        {
                            string key = string.Empty;
                            // Part keys hold a tab separator. "P1\t^$#" becomes
                            // "<datatable>.PARTNO = 'P1'", and "P1\tOP2" becomes
                            // "<datatable>.PARTNO = 'P1' And <datatable>.PROCESS = 'OP2'".
                            // FixQuotes runs before the replace, so the quotes added here are not
                            // doubled.
                            if (keys[i].EndsWith("\t^$#"))
                            {// no process was in the key
                                key = ado.FixQuotes(keys[i]).Replace("\t^$#", "'");
                            }
                            else
                            { // partno + process
                                key = ado.FixQuotes(keys[i]).Replace("\t", "' And " + datatable + "." + processField + " = '");
                                key += "'";
                            }
                            where.Add(datatable + "." + partField + " = '" + key);
                        }
                    }
                }

                // Counts the defect columns needed for these keys, dates and filters.
                int DefectCount = ado.MaxDefectColumn(datatable, auxTable, hasAuxFilter, MultRetrieval.BuildWhereClause(spc, where, dates, filters, string.Empty));

                string selectClause = string.Empty;
                for (int i = 1; i <= DefectCount; i++)
                {
                    // Defect i takes its description from its own alias DLi of the defect list
                    // table, joined below; for example a count of 2 yields DEFECT1/DEFECTCNT1 and
                    // DEFECT2/DEFECTCNT2.
                    selectClause = selectClause + "DL" + i.ToString() + ".DESCRIPT As DEFECT" + i.ToString() + ", DEFECTCNT" + i.ToString() + ", ";
                }

                sql = selectClause + datatable + "." + partField + ", " + datatable + "." + processField + ", " +
                        datatable + "." + dateField + ", " + datatable + ".SSIZE, SUMDEFECTS, NCU, " + udlFieldList +
                        "EVENT As " + DDataColumn.ShortEvent.ToString() + ", NCUCOST, NUMOPP, " + datatable + ".NOTE as RTF, (S1 + S2) as Note";

                // As in the SPC branch, the two note fragments are concatenated in the form each
                // provider needs.
                if (ado.DBType() == DatabaseProviders.MySQL)
                {
                    sql = sql.Replace("(S1 + S2)", "Concat(S1,S2)");
                }
                else if (ado.DBType() == DatabaseProviders.Oracle)
                {
                    sql = sql.Replace("(S1 + S2)", "(S1 || S2)");
                }

                string dml = cfg.GetTable(TableName.Dmdl);
                string dmdl = string.Empty;
                for (int i = 1; i <= DefectCount; i++)
                {
                    dmdl = dmdl + " LEFT OUTER JOIN " + dml + " DL" + i.ToString() + " on DEFECTID" + i.ToString() + " = DL" + i.ToString()
                        + ".DEFECTID ";
                }
                string noteaux = " LEFT OUTER JOIN " + notetable + " on " + datatable + "." + partField + " = " + notetable + "." + partField + " AND "
                             + datatable + "." + processField + " = " + notetable + "." + processField + " AND " + datatable + "." + dateField
                             + " = " + notetable + "." + dateField;

                string standardtable = cfg.GetTable(TableName.Dstds);
                // Standards for DMS match on both part and process.
                string std = " LEFT OUTER JOIN " + standardtable + " on " + datatable + "." + partField + " = " + standardtable + "." + partField + " AND "
                            + datatable + "." + processField + " = " + standardtable + "." + processField;

                // With more than six traces, the aux table is joined on part, process and
                // date/time before the other joins.
                if (maxChart > 6)
                {
                    tbl = "(" + datatable + " LEFT OUTER JOIN " + auxTable + " ON " + datatable + "." + partField + " = " + auxTable + ".PARTNOAUX AND " +
                        datatable + "." + processField + " = " + auxTable + ".PROCESSAUX AND " + datatable + "." + dateField + " = " + auxTable + ".DATETIMEAUX" +
                        ") ";
                    tbl = tbl + dmdl + std + noteaux;
                }
                else
                {
                    tbl = datatable + dmdl + std + noteaux;
                }
            }

            // /////End Table Join And Column Select


            int score = 0;
            // Only SPC uses a record count. A count above zero orders rows newest first and marks
            // the result as descending.
            if (spc)
            {
                score = retrChoices.Count;
            }

            bool sortDescending = false;
            // must check for existing sorts because the user can set these up via the filter manager
            string sort = string.Empty;
            // A sort from the filters is used only when every filter has the same Sort text; any
            // difference, or no filters at all, falls back to the default ordering.
            for (int i = 0; i < filters.Count; i++)
            {
                if (i == 0)
                {
                    sort = filters[i].Sort;
                }
                else if (sort != filters[i].Sort)
                {
                    sort = string.Empty;
                    break;
                }
            }

            // Drops a leading "ORDER BY " (nine characters) because " Order By " is added when the
            // statement is put together.
            if (sort.TrimStart().ToUpper().StartsWith("ORDER BY "))
            {
                sort = sort.TrimStart().Substring(9);
            }

            if (sort.Length > 0)
            {
                sqlOrderBy = sort;
                string dt;
                if (spc)
                {
                    dt = cfg.GetTable(TableName.Vdata);
                    dateField = VDataColumn.DATETIME.ToString();
                }
                else
                {
                    dt = cfg.GetTable(TableName.Ddata);
                    dateField = DDataColumn.DATETIME.ToString();
                }
                // With a count, a filter sort is reversed unless it already starts newest first on
                // the date column. A secondary sort is then added.
                if (score > 0 && !sqlOrderBy.StartsWith(dt + "." + dateField + " DESC"))
                {
                    sqlOrderBy = HSIADO.ReverseSort(sqlOrderBy);
                    sortDescending = true;
                }
                sqlOrderBy = HSIADO.AddSecondarySort(spc, datatable, sqlOrderBy, sortDescending, retrChoices.ProcID > 0);
            }
            else
            {
                // The default ordering is by date/time for SPC (plus part for standardized
                // processes) and by process, part and date/time for DMS. It is descending when a
                // count is set.
                if (score > 0)
                {
                    if (spc)
                    {
                        sqlOrderBy = datatable + "." + dateField + " Desc";
                        if (retrChoices.ProcID > 0)
                            sqlOrderBy = sqlOrderBy + ", " + datatable + "." + partField + " Desc";
                    }
                    else
                        sqlOrderBy = datatable + "." + processField + " Desc, " + datatable + "." + partField + " Desc, " + datatable + "." + dateField + " Desc";

                    sortDescending = true;
                }
                else
                {
                    if (spc)
                    {
                        sqlOrderBy = datatable + "." + dateField + " Asc";
                        if (retrChoices.ProcID > 0)
                            sqlOrderBy = sqlOrderBy + ", " + datatable + "." + partField + " Asc";
                    }
                    else
                        sqlOrderBy = datatable + "." + processField + " Asc, " + datatable + "." + partField + " Asc, " + datatable + "." + dateField + " Asc";
                }
            }

            // The event table is passed on only for DMS queries.
            string EventTbl = string.Empty;
            if (spc == false)
                EventTbl = eventtable;
            sql = "Select " + sql + " From " + tbl;

            List<MultQueries> queries = new List<MultQueries>();

            // With several keys, dates or filters, each list is registered with the query builder,
            // which then produces one query per combination.
            if (where.Count > 1 || dates.Count > 1 || filters.Count > 1)
            { // queries are combined using multple dates * multiple keys query building class!
                List<MultRetrieval> mr = new List<MultRetrieval>();
                if (where.Count > 0)
                {
                    HSIADO.AddSQL(sql, where, ref mr);
                }

                if (dates.Count > 0)
                {
                    HSIADO.AddSQL(sql, dates, ref mr);
                }

                if (filters.Count > 0)
                {
                    HSIADO.AddSQL(sql, filters, ref mr);
                }

                MultRetrieval.SetRetrievals(ado, datatable, sqlOrderBy, sortDescending, ref queries, mr, score, col == -1, EventTbl, spc, retrChoices.ProcID > 0);
            }
            else
            {
                // The single-query path reads dates[0] and filters[0], so both lists must hold at
                // least one entry here.
                string crit = MultRetrieval.BuildWhereClause(spc, where, dates, filters, datatable); // date/where
                string sql2 = sql + crit + " Order By " + sqlOrderBy;
                string key = string.Empty;
                if (where.Count == 1)
                {
                    key = where[0];
                }

                MultRetrieval mr = new MultRetrieval(sql2, key, dates[0], filters[0]);
                queries.Add(new MultQueries(ado, sql2, score, col == -1, mr, EventTbl, sortDescending));
            }

            // The combined query covers every key, date and filter in one statement. A date or
            // filter is attached to it only when exactly one exists. SPC leaves it null.
            MultQueries singleMult = null;
            if (spc == false)
            {
                string crit = MultRetrieval.BuildWhereClause(spc, where, dates, filters, datatable); // date/where
                string sql2 = sql + crit + " Order By " + sqlOrderBy;
                string key = string.Empty;
                if (where.Count == 1)
                {
                    key = where[0];
                }

                MultDate date = null;
                if (dates.Count == 1)
                {
                    date = dates[0];
                }

                MultFilter filter = null;
                if (filters.Count == 1)
                {
                    filter = filters[0];
                }

                MultRetrieval mr = new MultRetrieval(sql2, key, date, filter);
                singleMult = new MultQueries(ado, sql2, score, col == -1, mr, EventTbl, sortDescending);
            }

            // In the static modes keys is the same list as the stored keys. Clearing it and
            // storing it back means a later run takes the no-keys path and reads all keys again.
            if (standardSettings.Mode == RetrievalMode.Static || standardSettings.Mode == RetrievalMode.StaticMostRecent)
            {
                if (retrChoices.AllKeysSelected && retrChoices.SPC == false)
                {
                    keys.Clear();
                    standardSettings.Keys = keys;
                }
            }

            return new QuerySet()
            {
                SingleMultQuery = singleMult,
                SingleQueries = queries
            };
        }

        /// <summary>
        /// A single query with empty SQL serves as both the combined query and the only
        /// per-combination query. It reads dates[0] and filters[0].
        /// </summary>
        private QuerySet BuildBlankQuerySet(List<MultFilter> filters, List<MultDate> dates)
        {
            List<MultQueries> queries = new List<MultQueries>();
            MultRetrieval blankMr = new MultRetrieval("", "", dates[0], filters[0]);
            MultQueries blank = new MultQueries(ado, "", 0, false, blankMr, "", false);
            queries.Add(blank);
            return new QuerySet()
            {
                SingleMultQuery = blank,
                SingleQueries = queries
            };
        }

        /// <summary>
        /// Counts rows for the key that join a standards row indexed by procId and have either a
        /// subgroup above 1 or a CODEM that is not 3 or is null. The caller's where clause is ANDed
        /// in after a leading "where " is removed. For example procId 8 checks "&lt;aux&gt;.UDL8",
        /// with the data table joined to the aux table.
        /// </summary>
        private bool standardizedDataOk(string key, int procId, string orgWhere, string dataTbl)
        {
            string rcnt = dataTbl + "." + VDataColumn.SUBSIZE.ToString();
            string auxTbl = cfg.GetTable(TableName.Vdat_aux);
            string rclm = (procId > 6 ? auxTbl : dataTbl) + ".UDL" + procId.ToString();
            string stdTbl = cfg.GetTable(TableName.Vstds);
            string srcTbl = dataTbl;
            if (procId > 6)
                srcTbl = "(" + dataTbl + " LEFT OUTER JOIN " + auxTbl + " ON " + dataTbl + ".PARTNO = " + auxTbl + ".PARTNOAUX AND " + dataTbl + ".DATETIME = " + auxTbl + ".DATETIMEAUX)";
            string fml = srcTbl + " Join " + stdTbl + " On " + rclm + " = " + stdTbl + ".PARTNO And " + stdTbl + ".INDEXUDL = '" + procId.ToString() + "'";
            string where = rclm + " = '" + ado.FixQuotes(key) + "' And ("
                + dataTbl + "." + VDataColumn.SUBSIZE.ToString() + " > 1 Or "
                + stdTbl + ".CODEM <> 3 Or "
                + stdTbl + ".CODEM is null)";
            orgWhere = orgWhere.Trim();

            if (orgWhere.ToLower().StartsWith("where "))
                orgWhere = orgWhere.Substring(6);
            if (orgWhere.Length > 0)
                where = where + " And (" + orgWhere + ")";

            return ado.ExecuteCount(rcnt, fml, where) > 0;
        }

        /// <summary>
        /// The priority list belongs to the current user's name and the chosen data type.
        /// </summary>
        private List<string> priListKeys(bool spc)
        {
            List<string> keys = new List<string>(
                DRANERELPriority.GetList(ado, cfg, main.user.UserValue(UserItem.name), spc, false));
            return keys;
        }

        /// <summary>
        /// Holds the per-combination queries and the combined query together so that both callers
        /// can choose from them.
        /// </summary>
        private class QuerySet
        {
            public MultQueries SingleMultQuery;
            public List<MultQueries> SingleQueries;
        }
    }
}
