/*
 * Builds a data-table model from the family's first data set. The request's spc flag picks the SPC
 * or DMS table, which is copied, so column changes never touch the table that family.Data
 * returned. A named column set comes from the request if it is given, or else from config, and is
 * applied by Charts.SetDataColumns. RTCDBase.FillDataTable then builds the model columns, using
 * the exponent and decimal count from the family's stats. For DMS only, a last pass overrides
 * decimals and suffixes per column by name. It matches model.Columns to data.Columns by position.
 */
using JalleRio.Charting.Models;
using JalleRio.Properties;
using JalleRio.Retrieval;
using System;
using System.Data;
using System.Linq;

namespace JalleRio.Charting.RetrievalToModel
{
    /// <summary>
    /// Convert a retrieved family to a JSON ref for a data table - either for the dranerelView report control or dranerelWpfChart DataGrid.
    /// </summary>
    public class RTCDDataTable
    {
        public static DataTableModel Convert(DRANERELCfg cfg, HSIADO ado, DRANERELUser user, ChartFamily family, ChartRequest request)
        {
            DataTableModel model = new DataTableModel();

            model.Title = RTCDBase.GetChartTitleForDataTable(family, request.retrieval.spc);

            DataTable data;

            var isSPC = request.retrieval.spc;

            if (isSPC)
            {
                data = family.Data(0, ChartType.SpcDataTable).Copy();

                // Index is copied only when the request carries one; otherwise the model keeps its
                // default.
                if (request.chartinfo.tableSPC != null && request.chartinfo.tableSPC.index != null)
                {
                    model.Index = request.chartinfo.tableSPC.index.Value;
                }
            }
            else
            {
                data = family.Data(0, ChartType.DmsDataTable).Copy();

                if (request.chartinfo.tableDMS != null && request.chartinfo.tableDMS.index != null)
                {
                    model.Index = request.chartinfo.tableDMS.index.Value;
                }
            }

            //Steps:
            //Apply the column name rules
            string dataTableSetName = request.retrieval.spc ? cfg.GetStr(CfgItem.reportdatatablespc) : cfg.GetStr(CfgItem.reportdatatabledms);
            // A non-blank table name in the request overrides the config default for the same
            // SPC/DMS kind.
            if(isSPC)
            {
                if (request.chartinfo.tableSPC != null && !string.IsNullOrWhiteSpace(request.chartinfo.tableSPC.name))
                {
                    dataTableSetName = request.chartinfo.tableSPC.name;
                }
            }
            else
            {
                if (request.chartinfo.tableDMS != null && !string.IsNullOrWhiteSpace(request.chartinfo.tableDMS.name))
                {
                    dataTableSetName = request.chartinfo.tableDMS.name;
                }
            }
            // The table returned here replaces the copy and is the one used from this point on.
            data = Charts.SetDataColumns(request.retrieval.spc, data, dataTableSetName, ado, cfg, user, family, new ChartOptions(cfg, ado, user, request.retrieval.spc), false);
            //Reordering columns and hiding unwanted columns.(Kind of like the old detail control sorting.)

            //Loop through columns to:
            //1. Set column number rounding for controlled numbers.(c, u, and costs)
            //2. Add on % if needed.
            //3. Set column for value is a percentage.

            int? expo = null;
            // An exponent is passed only when the USEEXP stat equals the Yes resource string;
            // otherwise it stays null.
            if (family.StatStr(0, VStatItem.Std_USEEXP) == Resources.Yes)
            {
                expo = (int)family.StatValue(0, VStatItem.Std_EXPO);
            }
            int? numDec = null;
            var rawNumDec = family.StatStr(0, VStatItem.Std_NUMDEC);
            // numDec stays null when the NUMDEC stat is not an integer string. For example, "2"
            // gives 2, while "" gives null.
            if (int.TryParse(rawNumDec, out int tempNumDec))
            {
                numDec = tempNumDec;
            }

            RTCDBase.FillDataTable(model, data, request.retrieval.spc, cfg, isSPC ? DataColumnType.SPCData : DataColumnType.DMSData, numDec, expo, null);

            // These decimal and suffix overrides run after FillDataTable, so they replace whatever
            // it set for the matching columns.
            if(!request.retrieval.spc)
            {
                //Apply column rules that only apply to DMS.
                var columnCDecimals = cfg.GetInt(CfgItem.dnumdec);
                var costNumDecimals = cfg.GetInt(CfgItem.dcostnumdec);

                for (int i = 0; i < data.Columns.Count; i++)
                {
                    // Index i addresses both column collections, so the loop stops once the model
                    // has no column at that position.
                    if (model.Columns.Count <= i)
                    {
                        break;
                    }

                    var column = data.Columns[i];

                    DDataColumn ourColumn;
                    try
                    {
                        // Enum.Parse throws for names that are not DDataColumn members, and the
                        // catch skips those columns.
                        ourColumn = (DDataColumn)Enum.Parse(typeof(DDataColumn), column.ColumnName);
                    }
                    catch
                    {
                        //Some key that is not handled.
                        continue;
                    }

                    switch (ourColumn)
                    {
                        // Cost columns use the cost-decimals setting.
                        case DDataColumn.NCUCOST:
                        case DDataColumn.SampleCost:
                        case DDataColumn.UnitCost:

                            model.Columns[i].NumDecimals = costNumDecimals;

                            break;

                        // The p and u columns use the general dnumdec setting.
                        case DDataColumn.p:
                        case DDataColumn.u:

                            model.Columns[i].NumDecimals = columnCDecimals;

                            break;

                        // Percent of defects is shown with 2 decimals and a "%" suffix.
                        case DDataColumn.PercentDefects:

                            model.Columns[i].NumDecimals = 2;
                            model.Columns[i].Suffix = "%";

                            break;

                        // Count columns are shown as whole numbers.
                        case DDataColumn.SSIZE:
                        case DDataColumn.NCU:
                        case DDataColumn.SUMDEFECTS:
                        case DDataColumn.NUMOPP:
                        case DDataColumn.NumberGood:

                            model.Columns[i].NumDecimals = 0;

                            break;

                    }
                }
            }

            return model;
        }
    }
}
