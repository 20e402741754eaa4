using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval
{
    public static class FilterManagerExtensions
    {
        public static void Upsert(this IFilterManager filterManager, string filterName, FilterType filterType, IEnumerable<String> filterLines)
        {
            var content = filterLines.Aggregate("", (x,y) => x=="" ? y : x + Environment.NewLine + y);

            filterManager.Upsert(filterName, filterType, content);
        }

        public static IEnumerable<string> GetLines(this IFilterManager filterManager, string filterName, FilterType filterType)
        {
            var filterContent = filterManager.GetText(filterName, filterType);
            if(String.IsNullOrEmpty(filterContent)) return new string[0];

            return filterContent.Split(new [] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).Select(line => 
            {
                if(line.StartsWith("\"")) line = line.Substring(1);
                if(line.EndsWith("\"")) line = line.Substring(0, line.Length-1);
                line = line.Replace('ú', '"');

                return line;
            });
        }

        /// <summary>
        /// Gets the contents of the filter <paramref name="filterName"/>.
        /// </summary>
        /// <param name="filterManager"></param>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="filterName"></param>
        /// <param name="spc"></param>
        public static MultFilter GetContent(this IFilterManager filterManager, HSIADO ado, DRANERELCfg cfg, string filterName, bool spc)
        {
            var filterLines = filterManager.GetLines(filterName, spc ? FilterType.SPC : FilterType.DMS).ToList();
            if(filterLines == null || filterLines.Count == 0) return EmptyFilter;

            string vdata;
            string vdat_aux;
            if(spc)
            {
                vdata    = cfg.GetTable(TableName.Vdata);
                vdat_aux = cfg.GetTable(TableName.Vdat_aux);
            }
            else
            {
                vdata    = cfg.GetTable(TableName.Ddata);
                vdat_aux = cfg.GetTable(TableName.Ddat_aux);
            }
            OldFilter oldFilter = new OldFilter(ado, cfg, filterLines, vdata, vdat_aux, spc);

            string filterContents = oldFilter.FilterContents().Trim();
            if(filterContents.Length > 0) filterContents = @"(" + filterContents + @")";
            return new MultFilter(filterContents, filterName, oldFilter.Sort(), oldFilter.AuxFilter(), oldFilter.Fields());
        }

        /// <summary>
        /// Converts a string into a list of <see cref="MultFilter"/>.
        /// </summary>
        /// <param name="filterManager"></param>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="filterstr"></param>
        /// <param name="spc"></param>
        public static List<MultFilter> FilterList(this IFilterManager filterManager, HSIADO ado, DRANERELCfg cfg, string filterstr, bool spc, string secondaryFilter = null)
        {
            var filterList = new List<MultFilter>();

            if(filterstr.StartsWith(@"{") && filterstr.EndsWith(@"}"))
            {
                var fields = new List<String>();
                string filterContents = string.Empty;
                string sql            = string.Empty;

                string comment = JalleRio.Properties.Resources.QuickFilter;
              
                bool highUdlSort = filterstr.ToUpper().StartsWith("{ORDER BY");
                string sortField   = string.Empty;
              
                if(highUdlSort)
                {
                    sortField = filterstr.Substring(10, filterstr.Length - 15).Trim();
                    sql       = filterstr.Substring(1, filterstr.Length - 2);
                }
                else
                {
                    int spcIdx = filterstr.IndexOf(' ');
                    if(spcIdx > 1) sortField = filterstr.Substring(1, spcIdx - 1);
                    filterContents = filterstr.Substring(1, filterstr.Length - 2);
                }
              
                if(sortField.Length > 0) fields.Add(sortField);
                int udlNum;
                bool aux = sortField.StartsWith("UDL") && Int32.TryParse(new string(sortField.Substring(3).TakeWhile(char.IsDigit).ToArray()), out udlNum) && udlNum > 6;
              
                filterList.Add(new MultFilter(filterContents, comment, sql, aux, fields));
            }
            //Is a multiple filter
            else if(filterstr.Contains(@"|"))
            {
                //Set the mode with the first char
                MultFilterMode multFilterMode       = MultFilter.MultipleFilterMode(filterstr);

                const StringSplitOptions splitOpt   = StringSplitOptions.RemoveEmptyEntries;
                string[] filterParts                = filterstr.Split(new [] { '|' }, splitOpt);

                foreach (string part in filterParts)
                {
                    filterList.Add(filterManager.GetContent(ado, cfg, part.Replace("&bar;", "|"), spc));
                }

                //Common filter - append all into one filter, with ands between...
                if(multFilterMode == MultFilterMode.And)
                {
                    string commonSql   = @"";
                    string commonCom   = DRANERELStrings.MultipleFilterString(filterstr);
                    string commonSort  = @"";
                    bool commonAux     = false;
                    var commonFields   = new List<string>();

                    foreach (MultFilter mf in filterList)
                    {
                        //Handle SQL
                        if(commonSql.Length > 0 && !String.IsNullOrEmpty(mf.Sql)) commonSql += @" And ";
                        if(!String.IsNullOrEmpty(mf.Sql))  commonSql += @"(" + mf.Sql + @")";

                        //Handle Sort
                        if(mf.Sort.Length > 0)
                        {
                            if(commonSort.Length == 0) commonSort  = mf.Sort;
                            else                       commonSort += @", " + mf.Sort.Substring(8).Trim();
                        }

                        //Handle Aux
                        commonAux = commonAux || mf.AuxFilter;

                        //Handle Fields
                        foreach (var field in mf.Fields) if(!commonFields.Contains(field)) commonFields.Add(field);
                    }

                    filterList.Clear();
                    filterList.Add(new MultFilter(commonSql, commonCom, commonSort, commonAux, commonFields));
                }
            }
            else filterList.Add(filterManager.GetContent(ado, cfg, filterstr.Replace("&bar;", "|"), spc));

#region Handle secondary filter

            //If we have a second filter to add...
            if(!string.IsNullOrEmpty(secondaryFilter))
            {
                //Foreach filter in filter list...
                foreach(MultFilter mf in filterList)
                {
                    //Filter is empty...
                    if(String.IsNullOrEmpty(mf.Sql))
                    {
                        //Set mf.Sql to the SecondaryFilter
                        mf.Sql = secondaryFilter;
                    }
                    else //filter is not empty
                    {
                        //Set filter to ( oldfilter ) And secondaryFilter
                        mf.Sql = @"("+mf.Sql+@") And "+secondaryFilter;
                    }

                    //if secondary filter looks like it uses UDL7 or higher...
                    if(secondaryFilter.Contains(@".UDL"))
                    {
                        int udlIdx = 0;
                        //get the index of UDL...
                        string udlstr = secondaryFilter.Substring(secondaryFilter.IndexOf(@".UDL")+4, 2);
                        Int32.TryParse(udlstr, out udlIdx);
                        //mark the filter as aux or not, the secondary filter tells it whether it's aux or not.
                        mf.AuxFilter = udlIdx > 6;
                    }
                }
            }

#endregion
            return filterList;
        }
 
        /// <summary>
        /// Lists the names of the filters in <paramref name="filterstr"/>, e.g. for multiple filters.
        /// </summary>
        /// <param name="filterstr"></param>
        /// <returns></returns>
        public static List<FilterExport> ListFilterNames(this IFilterManager filterManager, HSIADO ado, DRANERELCfg cfg, string filterstr, bool spc)
        {
            List<FilterExport> filterList = new List<FilterExport>();

            if (filterstr.StartsWith(@"{") && filterstr.EndsWith(@"}"))
            {
                filterList.Add(new FilterExport { Name = filterstr, QuickFilter = true });
            }
            //Is a multiple filter
            else if (filterstr.Contains(@"|"))
            {
                const StringSplitOptions splitOpt = StringSplitOptions.RemoveEmptyEntries;
                string[] filterParts = filterstr.Split(new[] { '|' }, splitOpt);

                foreach (string part in filterParts)
                {
                    filterList.Add(new FilterExport { Name = part.Replace("&bar;", "|"), QuickFilter = false });
                }
            }
            else
                filterList.Add(new FilterExport { Name = filterstr.Replace("&bar;", "|"), QuickFilter = false });

            return filterList;
        }


        /// <summary>
        /// Checks if a filter has changed.  Checks for valid contents of filter, as well.
        /// </summary>
        /// <param name="filterManager"></param>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="oldFilter"></param>
        /// <param name="newFilter"></param>
        /// <param name="mfOld"></param>
        /// <param name="spc"></param>
        /// <returns></returns>
        public static bool FilterChanged(this IFilterManager filterManager, HSIADO ado, DRANERELCfg cfg, string oldFilter, string newFilter, MultFilter mfOld, bool spc)
        {
            //quick exclusion for true string comparisons (when quickfilters are involved) 
            //(then we don't need to hit SQL! and scan all the savefilter contents)
            if(oldFilter != newFilter) return true;


            //if we are not using a quickfilter...
            //if we ARE using a quickfilter, then we rely on the string comparison above...
            if (!(oldFilter.StartsWith("{") && oldFilter.EndsWith("}")))
            {
                //get the new filter gotten from the dashboard text box...
                MultFilter mfNew = filterManager.GetContent(ado, cfg, newFilter, spc);
                
                //if the filters are not the same...
                //  since the filters and the SQL are not 1:1, we need to compare the filterSQL
                //  semantics
                if (mfOld != null && (mfOld.Sql != mfNew.Sql || mfOld.Sort != mfNew.Sort)) return true;
            }

            return false;
        }

        private static MultFilter EmptyFilter { get { return new MultFilter(string.Empty, string.Empty, string.Empty, false, null); } }

    }


    /// <summary>
    /// Name of a filter and whether it is a quick filter.
    /// </summary>
    public class FilterExport
    {
        public string Name;
        public bool QuickFilter;
    }
}
