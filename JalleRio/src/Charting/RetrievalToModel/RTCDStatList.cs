/*
 * Builds a StatList for a ChartFamily in one of two forms. The table form has one column per
 * statistic and one row per retrieval; the list form is a two-column Statistic/Value list for the
 * first retrieval. Convert picks the list name from config and the request, loads the statistic
 * numbers through StatsList, builds the column headers, then passes the numbers to FillStatsTable
 * or FillStatsList to fill Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Charting.Models;
using DataTableColumn = JalleRio.Charting.Models.DataTableModel.DataTableColumn;
using JalleRio.Properties;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDStatList
    {
        public static StatList Convert(DRANERELCfg cfg, HSIADO ado, StatLabels statLabels, ChartFamily family,
                                                            ChartRequest request,
                                                            bool isTable)
        {
            var ret = new StatList();

            var isSPC = request.retrieval.spc;
            ret.Title = RTCDBase.GetChartTitleForDataTable(family, isSPC);
            // A table always gets this fixed title, replacing the family title set just above.
            if (isTable) ret.Title = "Statistics Table";
            
            var listName = string.Empty;
            // The config default for the SPC or DMS table or list is used unless the request names
            // a non-blank list of the matching kind.
            if (isSPC)
            {
                listName = isTable ? cfg.GetStr(CfgItem.reportstatisticstablespc) : cfg.GetStr(CfgItem.reportstatisticslistspc);
                if (isTable)
                {
                    if ((request.chartinfo.stattableSPC != null) &&
                        (!string.IsNullOrWhiteSpace(request.chartinfo.stattableSPC.name)))
                    {
                        listName = request.chartinfo.stattableSPC.name;
                    }

                }
                else
                {
                    if ((request.chartinfo.statlistSPC != null) &&
                        (!string.IsNullOrWhiteSpace(request.chartinfo.statlistSPC.name)))
                    {
                        listName = request.chartinfo.statlistSPC.name;
                    }

                }
            }
            else
            {
                listName = isTable ? cfg.GetStr(CfgItem.reportstatisticstabledms) : cfg.GetStr(CfgItem.reportstatisticslistdms);
                if (isTable)
                {
                    if ((request.chartinfo.stattableDMS != null) &&
                        (!string.IsNullOrWhiteSpace(request.chartinfo.stattableDMS.name)))
                    {
                        listName = request.chartinfo.stattableDMS.name;
                    }

                }
                else
                {
                    if ((request.chartinfo.statlistDMS != null) &&
                        (!string.IsNullOrWhiteSpace(request.chartinfo.statlistDMS.name)))
                    {
                        listName = request.chartinfo.statlistDMS.name;
                    }

                }
            }//end if spc/dms

            var statsOptions = new List<int>();
            // StatsList.Statistics reports through ref listExists whether the named list was
            // found.
            var sList = new StatsList(cfg, ado, isSPC);
            var listExists = false;
            statsOptions = sList.Statistics(listName, ref listExists);
            // Because && binds tighter than ||, the PSAC default list is used when the named list
            // is missing and is the default name, or whenever the loaded list is empty.
            if ((listExists == false) && (listName == Resources.Default) || (statsOptions.Count == 0))
            {
                listExists = true;
                statsOptions = PSAC.DefaultList(isSPC);
            }

            var i = 0;

            if (isTable) //just needs labels
            {
                // For example, if two statistics are both labeled Mean, the second header becomes
                // Mean (2) and a third Mean (3). The counter i restarts at 1 for each statistic.
                foreach (var thisItem in statsOptions)
                {
                    var colHeader = string.Empty;

                    //Labels here are the column headers, so repeated labels get a numbered suffix
                    i = 1;
                    if (isSPC)
                    {
                        if (thisItem == System.Int32.MaxValue) continue; //do not do anything for Extended Catagory or Push on Fail

                        // Labels come from retrieval 0 and are trimmed before the duplicate check.
                        colHeader = family.StatLabel(0, thisItem).Trim();
                        while (ret.Columns.Count(x => x.ColumnHeader == colHeader) > 0)
                        {
                            ++i;
                            colHeader = family.StatLabel(0, thisItem).Trim() + " (" + i.ToString() + ")";
                        }
                        ret.Columns.Add(new DataTableColumn { ColumnHeader = colHeader });
                        continue;
                    }

                    //dms ... no special processing
                    colHeader = family.StatLabel(0, thisItem).Trim();
                    while (ret.Columns.Count(x => x.ColumnHeader == colHeader) > 0)
                    {
                        ++i;
                        colHeader = family.StatLabel(0, thisItem).Trim() + " (" + i.ToString() + ")";
                    }
                    ret.Columns.Add(new DataTableColumn { ColumnHeader = colHeader });
                }//end foreach
            }//end if table
            else //just createds statistic name and other header
            {
                // The list form has fixed headers, and each data row then holds a label and a
                // value.
                ret.Columns.Add(new DataTableColumn { ColumnHeader = "Statistic" });
                ret.Columns.Add(new DataTableColumn { ColumnHeader = "Value" });
            }

            //fill the data ...
            if (isTable)
            {
                // FillStatsTable writes every statistic it is given, so in SPC mode the
                // Int32.MaxValue entries are left out to match the columns.
                FillStatsTable(family, ret, isSPC ? statsOptions.Where(x => x != System.Int32.MaxValue).ToList() : statsOptions);
            }
            else
            {
                FillStatsList(family, ret, statsOptions, isSPC);
            }


            return ret;
        }

        public static void FillStatsTable(ChartFamily family, StatList statsList, List<int> statItems)
        {
            // Adds one row per retrieval, holding the trimmed text of every statistic in statItems
            // in the same order. statItems must therefore line up with the columns already built.
            for (int i = 0; i < family.RetrievalCount(); i++)
            {
                List<string> row = new List<string>();

                foreach (var thisItem in statItems)
                {
                    row.Add(family.StatStr(i, thisItem).Trim());
                }

                statsList.Data.Add(row);
            }
        }

        public static void FillStatsList(ChartFamily family, StatList statsList, List<int> statItems, bool spc)
        {
            //handle spc differently ... there is no EXTENDEDCATEGORY statistics for SPC charts, and when this
            //was in the list, it would crash the app.
            //Also grab the "first" chart data ONLY for the SPC charts
            foreach (int item in statItems)
            {
                // The SPC path looks each item up through VStats.StatIDNumber, skips it when that
                // gives Int32.MaxValue, and uses the mapped number. The DMS path uses the item as
                // given, and both paths read only retrieval 0.
                if (spc)
                {
                    if (VStats.StatIDNumber(item) != Int32.MaxValue)
                    {
                        int idx = VStats.StatIDNumber(item); //bypass extended category and push on fail
                        statsList.Data.Add(new List<string>(new string[] { family.StatLabel(0, idx).Trim(), family.StatStr(0, idx).Trim() }));
                    }
                }
                else
                {
                    statsList.Data.Add(new List<string>(new string[] { family.StatLabel(0, item).Trim(), family.StatStr(0,item).Trim() }));
                }//end if spc
            }//end foreach
        }//end fill list
    }//end class
}//end namespace
