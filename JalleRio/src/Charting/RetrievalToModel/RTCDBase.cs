/*
 * Turns retrieved statistics and configuration into chart-model pieces that the chart converters
 * share: title strings, a display-ready data table, and limit lines with labels. Titles pick a
 * configured format text and pass it, with the chart description, to ChartTitles.Display. The
 * limit builders first map the chart type to a configured integer whose bits decide which lines
 * are drawn. They then read limit values from the family's statistics at index 0 and attach
 * configured labels. FillDataTable fixes column name spelling, builds one header model per visible
 * column, drops hidden columns from the source table and then copies rows as trimmed strings.
 */
using JalleRio.Charting.Models;
using JalleRio.Statistics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using HtmlAgilityPack;
using JalleRio.Properties;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDBase
    {
        /// <summary>
        /// Each member is a separate power of two so one configured integer can combine them;
        /// unlike XChartLimits, the upper and lower control lines have their own bits, while both
        /// gate lines share one bit.
        /// </summary>
        public enum RChartLimits { ControlUpperLimit = 1, ControlCenterLine = 2, ControlLowerLimit = 4, Gate = 8, GateCenterLine = 16 }

        /// <summary>
        /// Powers of two tested one at a time against the configured integer; each upper and lower
        /// pair shares a single bit, so the two lines are shown or hidden together.
        /// </summary>
        public enum XChartLimits { ControlLimits = 1, ControlCenterLine = 2, GateLimits = 4, GateCenterLine = 8, SpecLimits = 16, SpecCenterLine = 32, IndLimits = 64, IndCenterLine = 128 }

        public static string GetDefaultChartTitle1(ChartType type, DRANERELCfg cfg, IStats statsObj)
        {
            // The first title always uses the print title format, whether the statistics are SPC
            // or not.
            string formatText = cfg.GetStr(CfgItem.printtitle);
            return GetChartTitle(type, cfg, statsObj, formatText);
        }

        public static string GetDefaultChartTitle2(ChartType type, DRANERELCfg cfg, IStats statsObj)
        {
            string formatText = string.Empty;
            // The second and third titles choose between an SPC and a non-SPC format item, so one
            // chart type can show different titles for the two kinds of statistics.
            if (statsObj.SPC == true)
            {
                formatText = cfg.GetStr(CfgItem.title2spc);
            }
            else
            {
                formatText = cfg.GetStr(CfgItem.title2dms);
            }

            return GetChartTitle(type, cfg, statsObj, formatText);
        }

        public static string GetDefaultChartTitle3(ChartType type, DRANERELCfg cfg, IStats statsObj)
        {
            string formatText = string.Empty;
            if (statsObj.SPC == true)
            {
                formatText = cfg.GetStr(CfgItem.title3spc);
            }
            else
            {
                formatText = cfg.GetStr(CfgItem.title3dms);
            }

            return GetChartTitle(type, cfg, statsObj, formatText);
        }

        /// <summary>
        /// Every title method ends here, and the chart description for the type is passed along so
        /// the format text can refer to it.
        /// </summary>
        public static string GetChartTitle(ChartType type, DRANERELCfg cfg, IStats statsObj, string formatText)
        {
            return ChartTitles.Display(formatText, statsObj, DRANERELStrings.DRANERELChartDesc(type, cfg), cfg);
        }
        /// <summary>
        /// Builds a data table title from the identifiers at index 0 and treats the literal "NA" as
        /// missing. For SPC only the part number counts. Otherwise part and process are joined with
        /// a space when both exist: part "A1" with process "P2" gives "A1 P2", part "A1" with
        /// process "NA" gives "A1", and both missing gives an empty string.
        /// </summary>
        public static string GetChartTitleForDataTable(ChartFamily family, bool spc)
        {
            string NAstring = "NA";
            if (spc)
            {
                string partNo = family.StatStr(0, VStatItem.Std_PARTNO);
                if (partNo == NAstring)
                    return string.Empty;
                return partNo;
            }

            string part = family.StatStr(0, DStatItem.Std_PARTNO);
            string proc = family.StatStr(0, DStatItem.Std_PROCESS);
            if (part != NAstring && proc != NAstring)
                return part + " " + proc;

            if (part != NAstring)
                return part;
            if (proc != NAstring)
                return proc;

            return string.Empty;
        }

        /// <summary>
        /// Fills dataTable with one column model per kept column of dataTableToCopy and one string
        /// list per row. It also removes hidden columns from dataTableToCopy itself, so the
        /// caller's table is changed. numDec and numExp apply only to data, range, sigma and XBar
        /// columns. A non-blank detailHeaderText replaces the headers of the Category and Group
        /// detail columns.
        /// </summary>
        public static void FillDataTable(DataTableModel dataTable, DataTable dataTableToCopy, bool spc, DRANERELCfg cfg, DataColumnType dcType, int? numDec, int? numExp, string detailHeaderText = null)
        {
            // Make sure things are capitalized
            if (spc)
            {
                // Renaming runs before the header lookup because both the header lookup and the
                // hidden-column list work on ColumnName.
                CheckUCColumn(dataTableToCopy, VDataColumn.Note.ToString());
                CheckUCColumn(dataTableToCopy, VDataColumn.ShortAction.ToString());
                CheckUCColumn(dataTableToCopy, VDataColumn.ShortCause.ToString());
                CheckUCColumn(dataTableToCopy, VDataColumn.ShortEvent.ToString());
            }
            else
            {
                // Non-SPC tables get only their Note and ShortEvent columns renamed.
                CheckUCColumn(dataTableToCopy, DDataColumn.Note.ToString());
                CheckUCColumn(dataTableToCopy, DDataColumn.ShortEvent.ToString());
            }

            // Columns whose caption equals the hidden marker are collected first; they get no
            // header model below.
            List<string> hiddenCoumns = new List<string>();
            foreach (DataColumn dc in dataTableToCopy.Columns)
            {
                if (dc.Caption == Resources.HiddenCaption)
                {
                    hiddenCoumns.Add(dc.ColumnName);
                }
            }

            // Column models are added in the same order as the columns that survive, so model
            // column k matches item k of each copied row below.
            foreach (DataColumn dc in dataTableToCopy.Columns)
            {
                string header = string.Empty;
                if (!string.IsNullOrWhiteSpace(detailHeaderText) && (dc.ColumnName == DDetailColumn.Category.ToString() || dc.ColumnName == DDetailColumn.Group.ToString()))
                {
                    header = detailHeaderText;
                }
                else
                {
                    header = DRANERELStrings.DataColumnHeader(dc.ColumnName, dcType, cfg);
                }

                // A blank header hides a column the same way the hidden caption does: the name is
                // listed once and the column gets no model.
                if (string.IsNullOrWhiteSpace(header) || hiddenCoumns.Contains(dc.ColumnName))
                {
                    if (!hiddenCoumns.Contains(dc.ColumnName))
                    {
                        hiddenCoumns.Add(dc.ColumnName);
                    }
                    continue;
                }

                // The order of tests matters: a name containing Range, such as an MRange column,
                // takes numDec here before the XBar test is reached.
                if (dc.ColumnName.Contains("DATA") || dc.ColumnName.Contains(VDataColumn.Range.ToString()) || dc.ColumnName.Contains(VDataColumn.Sigma.ToString()))
                {
                    dataTable.Columns.Add(new DataTableModel.DataTableColumn()
                    {
                        ColumnHeader = header,
                        NumDecimals = numDec,
                        NumExponent = numExp,
                    });
                }
                else if (dc.ColumnName.Contains(VDataColumn.XBar.ToString()))
                {
                    // XBar values get one more decimal than the raw data, so numDec 2 gives 3; a
                    // null numDec stays null.
                    dataTable.Columns.Add(new DataTableModel.DataTableColumn()
                    {
                        ColumnHeader = header,
                        NumDecimals = numDec + 1,
                        NumExponent = numExp,
                    });
                }
                else
                {
                    dataTable.Columns.Add(new DataTableModel.DataTableColumn()
                    {
                        ColumnHeader = header,
                    });
                }
            }

            // Columns are removed only after the enumeration over Columns has ended, because
            // changing a DataColumnCollection while enumerating it throws.
            foreach (string dcName in hiddenCoumns)
            {
                dataTableToCopy.Columns.Remove(dcName);
            }

            // After removal each ItemArray holds only the kept columns, so each row lines up with
            // the column models; DBNull values become empty strings and all text is trimmed.
            foreach (DataRow dr in dataTableToCopy.Rows)
            {
                List<string> row = new List<string>();
                for (int i = 0; i < dr.ItemArray.Length; i++)
                {
                    row.Add(dr[i].ToString().Trim());
                }
                dataTable.Data.Add(row);
            }
        }

        /// <summary>
        /// Finds a column under the upper-cased name and, if one exists, sets its caption and name
        /// to the given spelling; when there is no such column nothing happens.
        /// </summary>
        private static void CheckUCColumn(DataTable dt, string colName)
        {
            if (dt.Columns.Contains(colName.ToUpper()))
            {
                dt.Columns[colName.ToUpper()].Caption = colName;
                dt.Columns[colName.ToUpper()].ColumnName = colName;
            }
        }

        /// <summary>
        /// Maps a chart type to the configured bit mask for its X-chart lines, with the six
        /// control-chart variants sharing one setting. Any type not listed throws
        /// NotImplementedException, so a new chart type must be added here before
        /// SetXLimitValuesAndLabels can handle it.
        /// </summary>
        public static int XControlLimitsFromConfig(ChartType type, DRANERELCfg cfg)
        {
            switch (type)
            {
                case ChartType.SpcControlChart:
                case ChartType.SpcCombinationChart:
                case ChartType.SpcXBarMRRange:
                case ChartType.SpcScatterChart:
                case ChartType.SpcTimeAxisChart:
                case ChartType.SpcMultCombinedControlChart:
                    return cfg.GetInt(CfgItem.ctrllimx);
                case ChartType.SpcMovingAverageChart:
                    return cfg.GetInt(CfgItem.malimx);
                case ChartType.SpcCusumChart:
                    return cfg.GetInt(CfgItem.cusumlimx);
                case ChartType.SpcEwmaChart:
                    return cfg.GetInt(CfgItem.ewmalim);
                case ChartType.SpcTrendChart:
                    return cfg.GetInt(CfgItem.trendlim);
                case ChartType.SpcHistogram:
                    return cfg.GetInt(CfgItem.histolim);
                default:
                    throw new NotImplementedException("Need to add a case for this chart type - " + type.ToString());
            }
        }

        /// <summary>
        /// Range-chart counterpart covering fewer types: EWMA, trend and histogram charts have no
        /// range setting here and throw, as do all other unlisted types.
        /// </summary>
        public static int RangeControlLimitsFromConfig(ChartType type, DRANERELCfg cfg)
        {
            switch (type)
            {
                case ChartType.SpcControlChart:
                case ChartType.SpcCombinationChart:
                case ChartType.SpcXBarMRRange:
                case ChartType.SpcScatterChart:
                case ChartType.SpcTimeAxisChart:
                case ChartType.SpcMultCombinedControlChart:
                    return cfg.GetInt(CfgItem.ctrllimr);
                case ChartType.SpcMovingAverageChart:
                    return cfg.GetInt(CfgItem.malimr);
                case ChartType.SpcCusumChart:
                    return cfg.GetInt(CfgItem.cusumlimr);
                default:
                    throw new NotImplementedException("Need to add a case for this chart type - " + type.ToString());
            }
        }

        /// <summary>
        /// Bits of the configured value - 
        /// 1 : Control limits (upper and lower lines)
        /// 2 : Control center line
        /// 4 : Gate limits (upper and lower lines)
        /// 8 : Gate center line
        /// 16 : Spec limits (upper and lower lines)
        /// 32 : Spec center line
        /// 64 : Ind limits (upper and lower lines)
        /// 128 : Ind center line
        /// </summary>
        public static ChartLimits SetXLimitValuesAndLabels(ChartFamily family, DRANERELCfg cfg, ChartType type)
        {
            ChartLimits cl = new ChartLimits();
            // value is reused for every lookup; each field is copied from it only inside the
            // branch where IsStatDbl succeeded.
            double value = 0;

            // Draw flags come from the mask alone, while a value and its label are set only when
            // IsStatDbl finds that statistic at index 0, so a line can be flagged for drawing with
            // no value set. By the bit table, a setting of 5 (1 + 4) draws the control and gate
            // upper and lower lines but no center lines.
            int j = XControlLimitsFromConfig(type, cfg);
            cl.Control.DrawLowerLine = cl.Control.DrawUpperLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.ControlLimits);
            if (family.IsStatDbl(0, VStatItem.LCLx, ref value))
            {
                cl.Control.Lower = value;
                cl.Control.LowerLabel = cfg.GetStr(CfgItem.lclabel);
            }
            if (family.IsStatDbl(0, VStatItem.UCLx, ref value))
            {
                cl.Control.Upper = value;
                cl.Control.UpperLabel = cfg.GetStr(CfgItem.uclabel);
            }
            cl.Control.DrawCenterLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.ControlCenterLine);
            // On the X chart the control center line is the mean.
            if (family.IsStatDbl(0, VStatItem.Mean, ref value))
            {
                cl.Control.Center = value;
                cl.Control.CenterLabel = cfg.GetStr(CfgItem.mclabel);
            }

            // The gate, spec and individual-limit groups repeat the same pattern, each with its
            // own statistics, bits and labels.
            cl.Gate.DrawLowerLine = cl.Gate.DrawUpperLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.GateLimits);
            if (family.IsStatDbl(0, VStatItem.Std_SUBLG, ref value))
            {
                cl.Gate.Lower = value;
                cl.Gate.LowerLabel = cfg.GetStr(CfgItem.lglabel);
            }
            if (family.IsStatDbl(0, VStatItem.Std_SUBUG, ref value))
            {
                cl.Gate.Upper = value;
                cl.Gate.UpperLabel = cfg.GetStr(CfgItem.uglabel);
            }
            cl.Gate.DrawCenterLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.GateCenterLine);
            if (family.IsStatDbl(0, VStatItem.NominalGate, ref value))
            {
                cl.Gate.Center = value;
                cl.Gate.CenterLabel = cfg.GetStr(CfgItem.mglabel);
            }

            cl.Spec.DrawLowerLine = cl.Spec.DrawUpperLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.SpecLimits);
            if (family.IsStatDbl(0, VStatItem.Std_INDLS, ref value))
            {
                cl.Spec.Lower = value;
                cl.Spec.LowerLabel = cfg.GetStr(CfgItem.lslabel);
            }
            if (family.IsStatDbl(0, VStatItem.Std_INDUS, ref value))
            {
                cl.Spec.Upper = value;
                cl.Spec.UpperLabel = cfg.GetStr(CfgItem.uslabel);
            }
            cl.Spec.DrawCenterLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.SpecCenterLine);
            if (family.IsStatDbl(0, VStatItem.NominalSpec, ref value))
            {
                cl.Spec.Center = value;
                cl.Spec.CenterLabel = cfg.GetStr(CfgItem.mslabel);
            }

            cl.IndLimit.DrawLowerLine = cl.IndLimit.DrawUpperLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.IndLimits);
            if (family.IsStatDbl(0, VStatItem.Std_INDLG, ref value))
            {
                cl.IndLimit.Lower = value;
                cl.IndLimit.LowerLabel = cfg.GetStr(CfgItem.lilabel);
            }
            if (family.IsStatDbl(0, VStatItem.Std_INDUG, ref value))
            {
                cl.IndLimit.Upper = value;
                cl.IndLimit.UpperLabel = cfg.GetStr(CfgItem.uilabel);
            }
            cl.IndLimit.DrawCenterLine = DRANERELMath.BitIsSet(j, (int)XChartLimits.IndCenterLine);
            if (family.IsStatDbl(0, VStatItem.NominalIndLim, ref value))
            {
                cl.IndLimit.Center = value;
                cl.IndLimit.CenterLabel = cfg.GetStr(CfgItem.milabel);
            }
            return cl;
        }

        /// <summary>
        /// Bits of the configured value - 
        /// 1 : control upper limit
        /// 2 : control center
        /// 4 : control lower limit
        /// 8 : gate limits
        /// 16 : gate center line
        /// </summary>
        public static ChartLimits SetRangeLimitValuesAndLabels(ChartFamily family, DRANERELCfg cfg, ChartType type)
        {
            ChartLimits cl = new ChartLimits();
            double value = 0;

            // Here the upper, center and lower control lines each have their own bit, so a setting
            // of 5 (1 + 4) draws the upper and lower control lines without the center line, while
            // bit 8 turns on both gate lines together.
            int j = RangeControlLimitsFromConfig(type, cfg);

            cl.Control.DrawUpperLine = DRANERELMath.BitIsSet(j, (int)RChartLimits.ControlUpperLimit);
            if (family.IsStatDbl(0, VStatItem.UCLr, ref value))
            {
                cl.Control.Upper = value;
                cl.Control.UpperLabel = cfg.GetStr(CfgItem.uclabel);
            }

            cl.Control.DrawCenterLine = DRANERELMath.BitIsSet(j, (int)RChartLimits.ControlCenterLine);
            // The range center line is RBar rather than the mean used on the X chart.
            if (family.IsStatDbl(0, VStatItem.RBar, ref value))
            {
                cl.Control.Center = value;
                cl.Control.CenterLabel = cfg.GetStr(CfgItem.mclabel);
            }

            cl.Control.DrawLowerLine = DRANERELMath.BitIsSet(j, (int)RChartLimits.ControlLowerLimit);
            if (family.IsStatDbl(0, VStatItem.LCLr, ref value))
            {
                cl.Control.Lower = value;
                cl.Control.LowerLabel = cfg.GetStr(CfgItem.lclabel);
            }
            
            cl.Gate.DrawUpperLine = cl.Gate.DrawLowerLine = DRANERELMath.BitIsSet(j, (int)RChartLimits.Gate);
            if (family.IsStatDbl(0, VStatItem.Std_RNGLG, ref value))
            {
                cl.Gate.Lower = value;
                cl.Gate.LowerLabel = cfg.GetStr(CfgItem.lglabel);
            }
            if (family.IsStatDbl(0, VStatItem.Std_RNGUG, ref value))
            {
                cl.Gate.Upper = value;
                cl.Gate.UpperLabel = cfg.GetStr(CfgItem.uglabel);
            }

            cl.Gate.DrawCenterLine = DRANERELMath.BitIsSet(j, (int)RChartLimits.GateCenterLine);
            if (family.IsStatDbl(0, VStatItem.NominalRangeGate, ref value))
            {
                cl.Gate.Center = value;
                cl.Gate.CenterLabel = cfg.GetStr(CfgItem.mglabel);
            }
            return cl;
        }

    }
}
