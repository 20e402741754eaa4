using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

using JalleRio.Properties;
using JalleRio;

#if true
namespace SelroVo
{
    public partial class BelsavelSupport 
    {
        private void initMonitorTable(object uc)
        {
            // Grab the options.
            int monMax = chartOptions.MonitorMaxCountStd;
            int monMode = chartOptions.MonitorTableMode;
            int chtCount = chtFamily.Count;
            bool spc = chtFamily.SPC;

            // Setup the display table.
            dataTbl = (HSIDataTable)uc;
            dataTbl.SetFont(
                                chartOptions.GetTableBackColor(TableFonts.Data), 
                                chartOptions.GetTableForeColor(TableFonts.Data), 
                                chartOptions.GetTableFont(TableFonts.Data),
                                chartOptions.GetTableColorAlt(TableFonts.Data), 
                                chartOptions.GetChartColor(ChartColors.TableTitleBackColor), 
                                chartOptions.GetChartColor(ChartColors.TableTitleForeColor));
            dataTbl.PrintTitle = chartOptions.GetLabel(Labels.Title1);
            dataTbl.MonitorData = true;
             
            if (chtFamily.NoDataFoundAll())
            {
                dataTbl.SetMessage(ChartStr.NoDataFound);
                if (spc)
                {
                    int numdec = Convert.ToInt32(chtFamily.StatValue(VStatItem.Std_NUMDEC));
                    dataTbl.SetNumDecNoData(numdec);
                }
            }
            else
            {
                List<int> numDecs = new List<int>();
                List<int> numExps = new List<int>();
                List<int> subSizes = new List<int>();

                DataTable showData = new DataTable();

                // Only display what data there is up to MaxCount.
                for (int i = 0; i < chtFamily.RetrievalCount(); i++)
                {
                    // Get the item statistics first.
                    int numDec = Convert.ToInt32(chtFamily.StatValue(i, VStatItem.Std_NUMDEC));
                    int maxLT = 0;
                    int.TryParse(chtFamily.StatValue(i, VStatItem.A_SubGroupSize).ToString(), out maxLT);
                        
                    numDecs.Add(numDec);
                    subSizes.Add(maxLT);

                    // Now the exponents.
                    if (chtFamily.StatStr(i, VStatItem.Std_USEEXP) == Resources.Yes)
                    {
                        int numExp = Convert.ToInt32(chtFamily.StatValue(i, VStatItem.Std_EXPO));
                        numExps.Add(numExp);
                    }
                    else
                    {
                        numExps.Add(0);
                    }

                    // Grab the data, and add the index to the table.
                    DataTable data = chtFamily.Data(i, ChartType.SpcMonitorTable).Copy();
                    if (data.Rows.Count == 0)
                        continue;

                    DataColumn idxCol = new DataColumn("StatsIdx", typeof(int));
                    idxCol.Caption = Resources.HiddenCaption;
                    data.Columns.Add(idxCol);

                    DataColumn idxMonCol = new DataColumn("MonitorRow", typeof(int));
                    idxMonCol.Caption = Resources.HiddenCaption;
                    data.Columns.Add(idxMonCol);
                    int count = 0;
                    foreach (DataRow dr in data.Rows)
                    {
                        dr["StatsIdx"] = i;
                        dr["MonitorRow"] = count;
                        count++;
                    }
                    DataRow[] sorted = data.Select(null, "DATETIME ASC");
                    data = sorted.CopyToDataTable();

                    // Now for several different sorting/monitoring options, 
                    // we need to build up the monitor table data.
                    if (showData.Columns.Count == 0)
                    {
                        showData = data.Clone();
                    }
                    if (monMode == 0)
                    {
                        // Monitor Mode = 0 selects out out of control data first, then uses "Monitor Data Display."
                        DataRow[] drs = data.Select("RTF > 0", "DATETIME ASC");
                        if (drs.Length > 0)
                        {
                            data = drs.CopyToDataTable();
                        }
                        else
                            continue;

                        int numData = data.Rows.Count;
                        data.AcceptChanges();
                        if (monMax > 0 && (monMax < numData))
                        {
                            for (int j = 0; j < numData - monMax; j++)
                            {
                                DataRow dr = data.Rows[0];
                                data.Rows.Remove(dr);
                                data.AcceptChanges();
                            }
                        }

                        // Limit the OOC data to MaxCount.
                        numData = data.Rows.Count;
                        if (chtCount > 0 && ((showData.Rows.Count + numData) > chtCount))
                        {
                            int numRes = chtCount - showData.Rows.Count;
                            for (int j = 0; j < numData - numRes; j++)
                            {
                                DataRow dr = data.Rows[0];
                                data.Rows.Remove(dr);
                                data.AcceptChanges();
                            }
                        }

                        showData.Merge(data);
                    }
                    else if (monMode == 1)
                    {
                        // Monitor Mode = 1 selects most recent charts that are in control.
                        DataRow dr = data.Rows[data.Rows.Count - 1];
                        if (Convert.ToInt32(dr["RTF"].ToString()) == 0)
                            showData.ImportRow(dr);
                    }
                    else
                    {
                        // Monitor Mode = 2 selects most recent data point.
                        DataRow dr = data.Rows[data.Rows.Count - 1];
                        showData.ImportRow(dr);
                    }

                    // Check to see if we have enough data...
                    if (chtCount > 0 && (showData.Rows.Count >= chtCount))
                        break;
                }
                dataTbl.NumDecs = numDecs;
                dataTbl.NumExps = numExps;
                dataTbl.SubSizes = subSizes;

                // Setup the data columns.
                ReportType rptType = ReportType.MonitorTable;
                string rptName = chartOptions.GetReportName(rptType);
                chartOptions.ColorDataWithRTF = true;
                showData = Charts.SetDataColumns(spc, showData, rptName, ado, cfg, main.user, chtFamily, chartOptions, true);
                chartOptions.ColorDataWithRTF = false;
                bool rowIndexAvailable = false;
                int rowIdx = 0;
                if (showData.Columns.Contains("RowIndex"))
                {
                    rowIndexAvailable = true;
                    if (showData.Columns[0].ColumnName == "RowIndex")
                    {
                        rowIdx = 1;
                    }
                }
                DataColumn colFlr = new DataColumn(ChartStr.Failure, typeof(string));
                showData.Columns.Add(colFlr);
                showData.Columns[ChartStr.Failure].SetOrdinal(rowIdx);

                // Also, set the correct row index (for earlier sorting changes), and convert RTF to a string value.
                for (int i = 0; i < showData.Rows.Count; i++)
                {
                    if (rowIndexAvailable)
                    {
                        showData.Rows[i]["RowIndex"] = i + 1;
                    }
                    int rtf = Convert.ToInt32(showData.Rows[i]["RTF"].ToString());
                    string failure = string.Empty;
                    if (((rtf & 0x1) == 0x1) || ((rtf & 0x2) == 0x2) || ((rtf & 0x4) == 0x4) || ((rtf & 0x8) == 0x8))
                        failure += "C"; // Control
                    if (((rtf & 0x400) == 0x400) || ((rtf & 0x800) == 0x800))
                        failure += "S"; // Shift

                    if (((rtf & 0x10) == 0x10) || ((rtf & 0x20) == 0x20) || ((rtf & 0x40) == 0x40) || ((rtf & 0x80) == 0x80))
                        failure += "G"; // Slope
                    if (((rtf & 0x100) == 0x100) || ((rtf & 0x200) == 0x200))
                        failure += "I"; // Instability

                    if (((rtf & 0x1000) == 0x1000) || ((rtf & 0x2000) == 0x2000) || ((rtf & 0x4000) == 0x4000) || ((rtf & 0x8000) == 0x8000))
                        failure += "R"; //  WECO data

                    if (((rtf & 0x10000) == 0x10000) || ((rtf & 0x20000) == 0x20000) || ((rtf & 0x40000) == 0x40000) || ((rtf & 0x80000) == 0x80000))
                        failure += "T"; // Trend

                    if (((rtf & 0x100000) == 0x100000) || ((rtf & 0x200000) == 0x200000) || ((rtf & 0x400000) == 0x400000) || ((rtf & 0x800000) == 0x800000))
                        failure += "Z"; // Zones

                    if (((rtf & 0x1000000) == 0x1000000) || ((rtf & 0x2000000) == 0x2000000))
                        failure += "Q"; // Engineering Knowledge
                    
                    showData.Rows[i][ChartStr.Failure] = failure;
                }
                dataTbl.FillGrid(showData, string.Empty);
                if (showData.Rows.Count > 0)
                {
                    dataTbl.SelectRow(showData.Rows.Count - 1);
                }
            }
        }

        private void initNoData(object uc)
        {
            // Fill the "no data" stats list if requested.
            initStatsList(statsList,false,false);
            dgView.DataSource = null;

            // Setup the "chart".
            noDataChart = (NoDataChart)uc;

            // Grab the "no data" message.
            
            if (  chtFamily.NoDataFound() ||  (chtEnum == ChartType.ChartCapability && chtFamily.NoDataFoundAny()))
            {
                noDataChart.InitNoData(ChartStr.NoChartAvailable);
            }
            else
            {
                if (chtFamily.SPC)
                {
                    noDataChart.InitNoData(ChartStr.NoDateTime);
                }
                else
                {
                    object numDefCount = chtFamily.StatValue(DStatItem.TotalDefects);
                    if (numDefCount is double && (double)numDefCount == 0)
                    {
                        noDataChart.InitNoData(HSIStrings.GetResourceString(ChartStr.NoDefects, cfg.GetCfgStr(CfgItem.dfctlabel_p)));
                    }
                    else
                    {
                        noDataChart.InitNoData(ChartStr.NoDateTime);
                    }
                }
            }
            noDataChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
            noDataChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            setChartTitle(noDataChart.MainTitle, Labels.Title1, 0.0, 0, noDataChart);
            setChartTitle(noDataChart.SubHead, Labels.Title2, 2.0, 0, noDataChart);
            setChartTitle(noDataChart.ChartTitle3, Labels.Title3, 8.0, 0, noDataChart);
            noDataChart.BuildChart();
        }

        private void initStatsList(object uc, bool askReport, bool allowSetAll)
        {
            statsList = (StatisticsList)uc;
            statsList.SystemWide = main.sys;
            bool spc = chtFamily.SPC;
            statsList.SetFont(
                                chartOptions.GetTableBackColor(TableFonts.StatList), 
                                chartOptions.GetTableForeColor(TableFonts.StatList), 
                                chartOptions.GetTableFont(TableFonts.StatList),
                                chartOptions.GetTableColorAlt(TableFonts.StatList), 
                                chartOptions.GetChartColor(ChartColors.TableTitleBackColor), 
                                chartOptions.GetChartColor(ChartColors.TableTitleForeColor));

            // No data: list the basic statistics that are available.
            if (chtFamily.NoDataFound())
            {
                List<string[]> sl = new List<string[]>();
                sl.Add(new String[] { ChartStr.NoDataFound, string.Empty, string.Empty, string.Empty});
                sl.Add(new String[] { string.Empty, string.Empty, string.Empty, string.Empty});
                if (spc)
                {
                    VStatItem statItem;

                    statItem = VStatItem.TotalValues;
                    if (chtFamily.StatStr(0, statItem) != Resources.NA)
                    {
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultSPC(statItem), ((int)statItem).ToString() });
                        statItem = VStatItem.StdDeviationSSD;
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultSPC(statItem), ((int)statItem).ToString() });
                    }

                    statItem = VStatItem.Std_INDUS;
                    if (chtFamily.StatStr(0, statItem) != CfgStr.notset)
                    {
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultSPC(statItem), ((int)statItem).ToString() });
                        statItem = VStatItem.Std_INDLS;
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultSPC(statItem), ((int)statItem).ToString() });
                    }

                    statItem = VStatItem.Cpk;
                    sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultSPC(statItem), ((int)statItem).ToString() });
                    statItem = VStatItem.Std_TARGETX;
                    if (chtFamily.StatStr(0, statItem) != "0")
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultSPC(statItem), ((int)statItem).ToString() });
                }
                else
                {
                    DStatItem statItem;
                    statItem = DStatItem.TotalDefects;
                    if (chtFamily.StatStr(0, statItem) != Resources.NA)
                    {
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultDMS(statItem), ((int)statItem).ToString() });
                        statItem = DStatItem.Std_SSIZE;
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultDMS(statItem), ((int)statItem).ToString() });
                    }
                    statItem = DStatItem.Std_UGATE;
                    if (chtFamily.StatStr(0, statItem) != CfgStr.notset)
                    {
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultDMS(statItem), ((int)statItem).ToString() });
                        statItem = DStatItem.Std_LGATE;
                        sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultDMS(statItem), ((int)statItem).ToString() });
                    }
                    statItem = DStatItem.MaximumValue;
                    if (chtFamily.StatStr(0, statItem) != Resources.NA) sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultDMS(statItem), ((int)statItem).ToString() });
                    statItem = DStatItem.MinimumValue;
                    if (chtFamily.StatStr(0, statItem) != Resources.NA) sl.Add(new String[] { chtFamily.StatLabel(0, statItem).Trim(), chtFamily.StatStr(0, statItem).Trim(), statLabels.DefaultDMS(statItem), ((int)statItem).ToString() });
                }

                statsList.FillStatisticsList(sl);
            }
            else
            {
                // Build up the list of statistics, ask the user for the report name, if requested.
                PSACType psac = PSACType.ControlSPC; 
                ReportType rpt = ReportType.StatisticsListSPC;

                // Custom handling for capability list ChartCapabilitySpec charts...
                if (spc)
                {
                    if (chtEnum == ChartType.ChartCapabilitySpec)
                    {
                        psac = PSACType.ControlSPC;
                    }
                }
                else
                {
                    switch (chtEnum)
                    {
                    case ChartType.HSHistogram:
                    case ChartType.HSCapPareto:
                        psac = PSACType.ControlDMS;
                        break;
                    case ChartType.HSCurve:
                    case ChartType.HSMulti:
                        psac = PSACType.ControlDMS;
                        break;
                    case ChartType.HSScatter:
                    case ChartType.HSCapScatter:
                    case ChartType.HSMultiScatter:
                    case ChartType.HSIsoCost:
                    case ChartType.HSCapability:
                    case ChartType.HSCapabilitySec:
                    case ChartType.HSScatterSpecNorm:
                    case ChartType.HSCapMultiScatter:
                        psac = PSACType.ControlDMS;
                        break;
                    case ChartType.HSTable:
                    case ChartType.HSOriginal:
                    case ChartType.HSCostTable:
                    case ChartType.HSNonNormal:
                    case ChartType.HSTally:
                    case ChartType.HSSubGroupTable:
                    case ChartType.HSCapTable:
                    case ChartType.HSCapOriginal:
                    case ChartType.HSCapCostTable:
                    case ChartType.HSCapNonNormal:
                    case ChartType.HSCapTally:
                    case ChartType.HSCapSubGroupTable:
                        psac = PSACType.ControlDMS;
                        break;
                    default:
                        psac = PSACType.ControlDMS;
                        break;
                    }

                    rpt = ReportType.StatisticsListDMS;
                }

                string rptName = string.Empty;
                if (askReport)
                {
                    rptName = chartOptions.GetReportName(rpt);
                }
                else
                {
                    rptName = chartOptions.GetPSACName(psac);
                }

                // If there is no report name, ask the question.
                if (rptName.Length == 0 && askReport)
                {
                    string title = parentForm.Text;
                    string message = ChartStr.SelectStatList;
                    // Without a dialog, or in silent mode, just report that no list is set.
                    if (srd == null || ChartMsg.SilentMode)
                    {
                        statsList.SetMessage(ChartStr.ReportNotSet);
                        return;
                    }

                    if (srd.ShowDialogOK(parentForm.Text, allowSetAll) && srd.Selected() != null)
                    {
                        rptName = srd.Selected().ToString();
                        chartOptions.SetReportName(rpt, rptName, true);
                        if (srd.OkForAll())
                        {
                            nameForAll = rptName;
                            // Set All Tabs To This Chart's Stat List...
                        }
                    }
                    else
                    {
                        statsList.SetMessage(ChartStr.ReportCancelled);
                        return;
                    }
                }

                if (rptName.Length > 0 || !askReport)
                {
                    bool found = false;
                    List<int> statLst = null;
                    if (askReport && !ChartMsg.SilentMode)
                    {
                        StatsList dstats = new StatsList(cfg, ado, spc);
                        statLst = dstats.Statistics(rptName, ref found);
                        if (!found && rptName == Resources.Default)
                        {
                            found = true;
                            statLst = PSAC.DefaultList(spc);
                        }
                    }
                    else
                    {
                        PSAC pstats = new PSAC(cfg, ado);
                        pstats.SetName(psac, rptName);
                        statLst = pstats.Statistics(psac, ref found);
                        if (!found)
                        {
                            rptName = pstats.Name(psac);
                            found = (statLst.Count > 0);
                        }
                    }

                    if (found && statLst.Count > 0)
                    {
                        List<string[]> sl = new List<string[]>();
                        foreach (int stat in statLst)
                        {
                            if (spc)
                            {
                                if (VStats.StatIDNumber(stat) == Int32.MaxValue)
                                    continue;
                                int idx = VStats.StatIDNumber(stat);
                                sl.Add(new String[] { chtFamily.StatLabel(0, idx).Trim(), chtFamily.StatStr(0, idx).Trim(), statLabels.DefaultSPC(idx), idx.ToString() }); // doubles as the index for displaying the dialog
                            }
                            else
                            {
                                sl.Add(new String[] { chtFamily.StatLabel(0, stat).Trim(), chtFamily.StatStr(0, stat).Trim(), statLabels.DefaultDMS(stat), stat.ToString() }); // doubles as the index for displaying the dialog
                            }
                        }
                        statsList.FillStatisticsList(sl);
                        statsList.PrintTitle = chartOptions.GetLabel(Labels.Title1);
                    }
                    else
                    {
                        statsList.FillStatisticsList(new List<string[]>());
                        statsList.PrintTitle = chartOptions.GetLabel(Labels.Title1);
                        if (rptName.Length > 0)
                        {
                            statsList.SetMessage(HSIStrings.GetResourceString(ChartStr.NoStatsForReport, rptName));
                        }
                    }
                }
                else
                {
                    statsList.SetMessage(HSIStrings.GetResourceString(ChartStr.SelectStatList, rptName));
                }
                
            }
        }
    }
}
#endif
