/*
 * Builds the detail table for a Pareto, control, DPU or OEE chart. The first requested chart type
 * picks the source table, the report number and type, and the column-rounding kind; for DPU and
 * OEE it also picks the group-by labels. Pareto is the default. Columns are then reordered and
 * trimmed to the saved report column list, or to the config defaults if none is saved. The Group2
 * column is renamed or dropped, and FillDataTable builds the model. A final pass sets decimals and
 * a "%" suffix by column name, matching model and data columns by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDDetail
    {
        public static DataTableModel Convert(DRANERELCfg cfg, HSIADO ado, DRANERELUser user, ChartFamily family, ChartRequest request)
        {
            var model = new DataTableModel();

            // These defaults describe the Pareto detail and stay in place for any chart type the
            // switch does not handle.
            var dataTableType = ChartType.DmsParetoDetail;

            var reportNumberForDetailDefaults = cfg.GetStr(CfgItem.reportparetodetail);

            var reportType = DRANERELReportType.ParetoDetailCol;
            var reportDetailCol = CfgItem.reportparetodetail;

            var columnRounding = DataColumnType.ParetoDetail;

            var group = family.StatStr(0, DStatItem.Retr_ParetoSort);
            string group2 = string.Empty;

            // Only the first requested chart type decides which detail is built.
            switch (request.chartinfo.type[0])
            {
                case ChartType.DmsControlDetail:
                    dataTableType = ChartType.DmsControlDetail;
                    reportNumberForDetailDefaults = cfg.GetStr(CfgItem.reportcontroldetail);
                    reportType = DRANERELReportType.ControlDetailCol;
                    reportDetailCol = CfgItem.reportcontroldetail;
                    columnRounding = DataColumnType.ControlDetail;
                    break;

                case ChartType.DmsDPUDetail:
                case ChartType.DmsMultDPUDetail:
                    dataTableType = ChartType.DmsDPUDetail;
                    reportNumberForDetailDefaults = cfg.GetStr(CfgItem.reportdpudetail);
                    reportType = DRANERELReportType.DPUDetailCol;
                    reportDetailCol = CfgItem.reportdpudetail;
                    columnRounding = DataColumnType.DPUDetail;

                    // The group stat is pipe-separated: the first entry names the main grouping
                    // and the second the secondary one, where "-1" means none. For example, "X|-1"
                    // sets group from "X" and leaves group2 empty.
                    var labelsForGroups = family.StatValue(DStatItem.Retr_DPUGroup).ToString().Split('|');
                    if(labelsForGroups.Length >= 1)
                    {
                        group = DRANERELStrings.GroupByText(labelsForGroups[0], cfg);
                    }
                    if(labelsForGroups.Length >= 2)
                    {
                        if(labelsForGroups[1] != "-1")
                        {
                            group2 = DRANERELStrings.GroupByText(labelsForGroups[1], cfg);
                        }
                    }
                    break;

                case ChartType.DmsOEEDetail:
                    dataTableType = ChartType.DmsOEEDetail;
                    reportNumberForDetailDefaults = cfg.GetStr(CfgItem.reportoeedetail);
                    reportType = DRANERELReportType.OEEDetailCol;
                    reportDetailCol = CfgItem.reportoeedetail;
                    columnRounding = DataColumnType.OEEDetail;

                    // This parses the OEE group stat the same way as the DPU one, with "-1" again
                    // leaving group2 empty.
                    var labelsForOeeGroups = family.StatValue(DStatItem.Retr_OEEGroup).ToString().Split('|');
                    if (labelsForOeeGroups.Length >= 1)
                    {
                        group = DRANERELStrings.GroupByText(labelsForOeeGroups[0], cfg);
                    }
                    if (labelsForOeeGroups.Length >= 2)
                    {
                        if (labelsForOeeGroups[1] != "-1")
                        {
                            group2 = DRANERELStrings.GroupByText(labelsForOeeGroups[1], cfg);
                        }
                    }

                    break;
            }

            // Working on a copy leaves the family's own table unchanged by the reorder, rename and
            // removals below.
            var data = family.Data(0, dataTableType).Copy();
            
            var rep = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));

            // Uses the saved column text for this report number and type, falling back to the
            // config's default detail columns when no text is saved.
            var text = rep.GetText(reportNumberForDetailDefaults, reportType, true);
            string[] custom;
            if (string.IsNullOrEmpty(text))
            {
                custom = rep.DefaultDetailColumns(reportDetailCol, cfg).ToArray();
            }
            else
            {
                custom = DRANERELStrings.SplitPipes(text);
            }

            // Each listed column that exists is moved to the next slot in list order, and listed
            // names not in the table are skipped. For example, list [B, X, A] on columns [A, B, C]
            // gives [B, A, C] with end 2, so C is removed below.
            int end = 0;
            for (int i = 0; i < custom.Length; i++)
            {
                if (data.Columns.Contains(custom[i]))
                {
                    data.Columns[custom[i]].SetOrdinal(end);
                    end += 1;
                }
            }
            // Removing from the last column back to end keeps the indexes of the columns still to
            // be removed valid.
            for (int i = data.Columns.Count - 1; i >= end; i--)
            {
                data.Columns.Remove(data.Columns[i]);
            }

            // The index is only recorded during the loop, so removing the column here cannot shift
            // the columns still being scanned. DataTable column names are unique, so at most one
            // column matches.
            var indexBeforeDeleting = -1;
            for (int i = 0; i < data.Columns.Count; i++)
            {
                if(data.Columns[i].ColumnName == DDetailColumn.Group2.ToString())
                {
                    if(group2.Length > 0)
                    {
                        data.Columns[i].ColumnName = group2;
                    }
                    else
                    {
                        //Save it for removal after all this.
                        indexBeforeDeleting = i;
                    }
                }
            }

            if (indexBeforeDeleting > -1)
            {
                data.Columns.Remove(data.Columns[indexBeforeDeleting]);
            }

            // FillDataTable runs after Group2 is renamed or removed, so the model's columns match
            // the data columns by position in the loop below.
            RTCDBase.FillDataTable(model, data, request.retrieval.spc, cfg, columnRounding, null, null,
                group);

            // These are the decimal settings for sigma and cost columns.
            var intDec = cfg.GetInt(CfgItem.dnumdec);
            var intDeccost = cfg.GetInt(CfgItem.dcostnumdec);

            for (int i = 0; i < data.Columns.Count; i++)
            {
                if (model.Columns.Count <= i)
                {
                    break;
                }

                var column = data.Columns[i];

                // A Group2 column renamed to its label, or any name outside DDetailColumn, gets no
                // override.
                if (!Enum.TryParse(column.ColumnName, out DDetailColumn ourColumn))
                {
                    //Renamed group column or some key that is not handled.
                    continue;
                }

                switch (ourColumn)
                {
                    // Counts, DPM and PPM are shown as whole numbers.
                    case DDetailColumn.SUMDEFECTS:
                    case DDetailColumn.NCU:
                    case DDetailColumn.NUMOPP:
                    case DDetailColumn.SSIZE:
                    case DDetailColumn.Dpm:
                    case DDetailColumn.Ppm:

                        model.Columns[i].NumDecimals = 0;

                        break;

                    case DDetailColumn.Sigma:

                        model.Columns[i].NumDecimals = intDec;

                        break;

                    // Cost columns use the cost-decimals setting.
                    case DDetailColumn.NCUCOST:
                    case DDetailColumn.DefectCost:

                        model.Columns[i].NumDecimals = intDeccost;

                        break;

                    // Percentage, yield and OEE columns get 2 decimals and a "%" suffix.
                    case DDetailColumn.PctOfAllDefects:
                    case DDetailColumn.PctOfAllUnits:
                    case DDetailColumn.PctOfTotalDefectCost:
                    case DDetailColumn.PctOfTotalCost:
                    case DDetailColumn.PctOfTotalNCU:

                    case DDetailColumn.Yield:

                    case DDetailColumn.PctOfTotalNCUCost:
                    case DDetailColumn.OeeAvail:
                    case DDetailColumn.OeePerf:
                    case DDetailColumn.OeeQual:
                    case DDetailColumn.Oee:

                        model.Columns[i].NumDecimals = 2;
                        model.Columns[i].Suffix = "%";

                        break;
                }
            }

            return model;
        }
    }
}
