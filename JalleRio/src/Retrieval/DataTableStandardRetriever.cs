/*
 * Reads key values (part numbers, process values or "part\tprocess" pairs) from the SPC or DMS
 * data, either all distinct keys or only the newest. Callers set the filters, period, return type
 * and standard settings through properties, then call GetKeys or GetCount. Both build SQL through
 * the generator chosen in the constructor by adding where fragments for the part/process filter,
 * the filters and the period. In FilteredMostRecentTrace mode, a separate query first finds the
 * newest trace value, and every filter is narrowed to it; the filter objects are changed in place.
 */
using JalleRio.Charting.Models;
using JalleRio.Retrieval.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Retrieval
{
    public class DataTableStandardRetriever
    {

        private HSIADO ado;
        private DRANERELCfg cfg;
        /// <summary>
        /// Chosen once by data type, and it collects a new set of fragments on every GenerateSQL
        /// call.
        /// </summary>
        private DataSqlQueryGenerator sqlGenerator;
        private bool spc;
        private string period;
        private List<MultFilter> filters = new List<MultFilter>();
        private ReturnType returnType;
        /// <summary>
        /// When null, no part/process fragment is added and the most-recent-trace step is skipped.
        /// </summary>
        private StandardSettings standardSettings = null;
        /// <summary>
        /// For DMS distinct keys, true returns process values only.
        /// </summary>
        private bool process;



        public DataTableStandardRetriever(HSIADO ado, DRANERELCfg cfg, bool spc, bool process)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.spc = spc;

            if (this.spc)
            {
                sqlGenerator = new SPCSqlGenerator(ado, cfg);
            }
            else
            {
                sqlGenerator = new DMSSqlGenerator(ado, cfg);
            }

            returnType = ReturnType.Distinct;
            this.process = process;
        }

        public List<MultFilter> Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        public string Period
        {
            get { return period; }
            set { period = value; }
        }

        public ReturnType RtrnType
        {
            get { return returnType; }
            set { returnType = value; }
        }

        public StandardSettings StdSettings
        {
            get { return standardSettings; }
            set { standardSettings = value; }
        }

        /// <summary>
        /// Strips double quotes, then builds the filter list for this data type with no secondary
        /// filter.
        /// </summary>
        public void SetFiltersFromFilterName(IFilterManager filterManager, HSIADO ado, DRANERELCfg cfg, string filterName)
        {
            string cleanFilterString = filterName.Replace("\"", "");
            filters = filterManager.FilterList(ado, cfg, cleanFilterString, spc, null);
        }

        /// <summary>
        /// For MostRecent the SQL is emitted without distinct or count and ordered newest first.
        /// SPC then keeps the first row's part number, and DMS returns the distinct "part\tprocess"
        /// pairs from the records. For Distinct, SPC returns part numbers, process mode returns
        /// distinct processes, and DMS otherwise returns "PARTNO\tPROCESS" pairs in the tab format
        /// that ChartFamilyGen splits.
        /// </summary>
        public List<string> GetKeys()
        {
            EmitType emitType = EmitType.DistinctStd;

            if (returnType == ReturnType.MostRecent)
            {
                emitType = EmitType.Default; // using default because we want like no distinct and no count(*) -- return type emit type is used internally for distinct and most recent
            }

            string sql = GenerateSQL(emitType);

            if (returnType == ReturnType.MostRecent)
            {
                if (spc == true)
                {
                    List<string> keys = new List<string>();
                    DataTable data = ado.GetDataTable(sql, 1, false);

                    if (data.Rows.Count > 0)
                    {
                        keys.Add(data.Rows[0]["PARTNO"].ToString().Trim());
                    }

                    return keys;
                }
                else //DMS
                {
                    DMSRecordDBReader reader = new DMSRecordDBReader(ado);
                    IEnumerable<Retrieval.Data.Models.DMSRecord> records = reader.Read(sql, false);
                    List<string> keys = new List<string>();
                    keys = records.Select(x => x.PartNumber + "\t" + x.Process).Distinct().ToList();

                    return keys;
                }
            }
            else
            {
                IEnumerable<DataRow> data = ado.GetDataTable(sql).AsEnumerable();

                if (spc == true)
                {
                    return data.Select(row => row["PARTNO"].ToString().Trim()).ToList();
                }
                else if (process == true)
                {
                    return data.Select(row => row["PROCESS"].ToString().Trim()).Distinct().ToList();
                }
                else
                {
                    return data.Select(row => row["PARTNO"].ToString().Trim() + "\t" + row["PROCESS"].ToString().Trim()).ToList();
                }
            }


        }

        /// <summary>
        /// The most-recent-trace step must run before the filter fragment is created, because it
        /// rewrites the filters' SQL.
        /// </summary>
        private string GenerateSQL(EmitType emitType)
        {
            // most recent trace injects dynamic sql onto the filters that must be generated before fragment can be added
            if (standardSettings != null && standardSettings.Mode == RetrievalMode.FilteredMostRecentTrace)
            {
                updateFiltersWithMostRecentTrace();
            }

            // add where fragments
            if (spc && standardSettings != null)
            {
                sqlGenerator.AddWhereFragment(new SPCPartnoFilterFragment(ado, cfg, standardSettings.PartnoFilter));
            }
            else if (standardSettings != null)
            {
                sqlGenerator.AddWhereFragment(new DMSPartProcFilterFragment(ado, cfg, standardSettings.PartnoFilter, standardSettings.ProcessFilter));
            }

            // add mostRecent Order BY if needed
            if (returnType == ReturnType.MostRecent)
            {
                sqlGenerator.SetOrderBy(spc ? DataOrderBy.SPCDateDesc(cfg) : DataOrderBy.DMSDateDesc(cfg));
            }

            // add filter fragment
            if (filters.Count > 0)
            {
                sqlGenerator.AddWhereFragment(new Data.Models.FilterFragment(filters, spc, null));
            }

            // add period fragment
            if (period != string.Empty)
            {
                sqlGenerator.AddWhereFragment(new PeriodFragment(cfg, spc, period, null));
            }

            return sqlGenerator.Emit(emitType);
        }

        /// <summary>
        /// Counts the rows of the DistinctStd query, which gives the number of distinct keys.
        /// </summary>
        public int GetCount()
        {
            string sql = GenerateSQL(EmitType.DistinctStd);
            return ado.GetDataTable(sql).AsEnumerable().Count();
        }



        /// <summary>
        /// Runs a separate query ordered newest first over the part filter, filters and period, and
        /// reads the UDLn value of the first row. That value is then ANDed onto every filter; for
        /// example index 8 with value "L42" adds "(&lt;aux&gt;.UDL8 = 'L42')".
        /// </summary>
        private void updateFiltersWithMostRecentTrace()
        {
            // generate a sql string that will bring back the max trace
            DataSqlQueryGenerator generator;
            // add where fragment

            if (spc)
            {
                generator = new SPCSqlGenerator(ado, cfg);
                generator.AddWhereFragment(new SPCPartnoFilterFragment(ado, cfg, standardSettings.PartnoFilter));
            }
            else
            {
                generator = new DMSSqlGenerator(ado, cfg);
                generator.AddWhereFragment(new DMSPartProcFilterFragment(ado, cfg, standardSettings.PartnoFilter, standardSettings.ProcessFilter));
            }
            generator.SetOrderBy(spc ? DataOrderBy.SPCDateDesc(cfg) : DataOrderBy.DMSDateDesc(cfg));
            generator.AddWhereFragment(new Data.Models.FilterFragment(filters, spc, null));
            generator.AddWhereFragment(new PeriodFragment(cfg, spc, period, null));

            int mostRecentUDL = standardSettings.MostRecentTraceIdx;
            string udlNum = string.Format("UDL{0}", mostRecentUDL);
            string maxSql = generator.Emit(EmitType.Default);
            string maxUdl = string.Empty;
            DataTable data = ado.GetDataTable(maxSql, 1, false);

            if (data.Rows.Count > 0)
            {
                maxUdl = data.Rows[0][udlNum].ToString().Trim();
            }

            // if we get a string back, add a where fragment to each filter
            if (maxUdl != null)
            {
                // Trace columns numbered above 6 are read from the aux table, so those filters are
                // flagged as aux filters.
                string tableName = mostRecentUDL > 6 ? cfg.GetTable(spc ? TableName.Vdat_aux : TableName.Ddat_aux) : cfg.GetTable(spc ? TableName.Vdata : TableName.Ddata);
                bool auxFilter = mostRecentUDL > 6 ? true : false;
                string filterStr = string.Format("({0}.{1} = '{2}')", tableName, udlNum, ado.FixQuotes(maxUdl));

                foreach (MultFilter filter in filters)
                {
                    if (filter.Sql.Length > 0)
                    {
                        // Existing filter SQL is wrapped in parentheses so that its OR terms stay
                        // grouped ahead of the added condition.
                        filter.Sql = "(" + filter.Sql + ") And ";
                    }

                    filter.Sql += filterStr;

                    if (auxFilter)
                    {
                        filter.AuxFilter = true;
                    }

                    // The UDL field is added at most once per filter.
                    if (!filter.Fields.Contains(udlNum))
                    {
                        filter.Fields.Add(udlNum);
                    }
                }
            }
        }

        public enum ReturnType
        {
            Distinct, MostRecent
        };

    }
}
