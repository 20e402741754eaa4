/*
 * Holds a ready-made ORDER BY body plus a flag saying whether it refers to the auxiliary table,
 * which DataSqlQueryGenerator.NeedAuxTable reads when deciding on the join. Static factories give
 * fixed orderings for the DMS and SPC data tables, and FromFilter derives one from legacy filters.
 * Emit returns only the column list, because the generators write the Order By keyword themselves.
 */
using JalleRio.Retrieval.Data.Models;
using System.Collections.Generic;

namespace JalleRio.Retrieval.Data
{
    public class DataOrderBy : IDataOrderByFragment
    {
        string sql;
        bool needAux;
        public bool NeedAux => needAux;
        
        public static DataOrderBy DefaultDMS(HSICfg cfg)
        {
            var dataTable = cfg.GetTable(TableName.Ddata);
            return new DataOrderBy()
            {
                needAux = false,
                sql = $"{dataTable}.PROCESS Asc, {dataTable}.PARTNO Asc, {dataTable}.DATETIME Asc"
            };
        }

        public static DataOrderBy DefaultSPC(HSICfg cfg)
        {
            var dataTable = cfg.GetTable(TableName.Vdata);
            return new DataOrderBy() { needAux = false, sql = $"{dataTable}.PARTNO Asc, {dataTable}.DATETIME Asc" };
        }

        public static DataOrderBy SPCDateDesc(HSICfg cfg)
        {
            var dataTable = cfg.GetTable(TableName.Vdata);
            return new DataOrderBy()
            {
                needAux = false,
                sql = $"{dataTable}.DATETIME Desc"
            };
        }

        public static DataOrderBy DMSDateDesc(HSICfg cfg)
        {
            var dataTable = cfg.GetTable(TableName.Ddata);
            return new DataOrderBy()
            {
                needAux = false,
                sql = $"{dataTable}.DATETIME Desc"
            };
        }

        /// <summary>
        /// A sort is kept only when every filter has the identical Sort string, and any difference
        /// clears it to empty. The aux flag comes from the first filter. An empty list gives an
        /// empty sort and no aux need.
        /// </summary>
        public static DataOrderBy FromFilter(List<MultFilter> filters)
        {
            string sql = "";
            var aux = false;
            for(int i = 0; i < filters.Count; i++)
            {
                if(i == 0)
                {
                    aux = filters[i].AuxFilter;
                    sql = filters[i].Sort;                    
                } else if (sql != filters[i].Sort)
                {
                    sql = "";
                    break;
                }
            }
            // A leading header is stripped because the generators add their own. For example, "
            // order by PARTNO" trims to "order by PARTNO", matches case-insensitively, and
            // Substring(9) leaves "PARTNO" in its original case.
            if(sql.TrimStart().ToUpper().StartsWith("ORDER BY "))
            {
                //some filters won't include the order by header...grr
                sql = sql.TrimStart().Substring(9);
            }
            return new DataOrderBy() { needAux = aux, sql = sql };
        }

        public string Emit() => sql;
    }
}
