/*
 * Sets up the chart objects this class keeps and writes the current chart into a Word document.
 * InitializeChart, InitializeDashboard and InitializeSparkLine each reset a different set of
 * shared fields (parentForm, chartOptions, chtFamily, dgView, statsList), and later calls read
 * whatever those fields hold. The spark line path changes the chart options, configures the
 * control around a subgroup count padded by blank points, loads the data and rebuilds the chart.
 * SetDisplayLabels turns the grid's table into tab-separated text for the performance chart.
 * AppendWord inserts the chart image and its extra text, or falls back to whichever table or list
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JalleRio;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;
using System.Collections;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        /// <summary>
        /// Each value is a distinct power of two, so values can be combined with a bitwise OR and
        /// tested one by one.
        /// </summary>
        private enum XChartLimits
        {
            ControlLimits = 1,
            ControlCenterLine = 2,
            GateLimits = 4,
            GateCenterLine = 8,
            SpecLimits = 16,
            SpecCenterLine = 32,
            IndLimits = 64,
            IndCenterLine = 128
        }

        /// <summary>
        /// The values are distinct powers of two so they work as bit flags, like XChartLimits.
        /// </summary>
        private enum RChartLimits
        {
            UpperControlLimit = 1,
            ControlCenterLine = 2,
            LowerControlLimit = 4,
            GateLimits = 8,
            GateCenterLine = 16
        }

        /// <summary>
        /// The passed control must be a NoDataList or the cast throws; statsList is cleared so
        /// AppendWord finds noDataList instead of an older statistics list.
        /// </summary>
        private void initNoDataList(object uc)
        {
            noDataList = (NoDataList)uc;
            noDataList.SetFont(chartOptions.GetTableBackColor(TableFonts.StatList), chartOptions.GetTableForeColor(TableFonts.StatList), chartOptions.GetTableFont(TableFonts.StatList));
            noDataList.PrintTitle = chartOptions.GetLabel(Labels.Title1);
            statsList = null;
        }

        public void ClearStatsList()
        {
            statsList = null;
        }

        public void InitializeChart(Form pf, UserControl uc, ChartType ct, object statsObj, ChartOptions co, INNCalcListener nnl)
        {
            // Nulls every chart field so no chart object left from an earlier initialization stays
            // set alongside the one initSpecificChart builds.
            spcCC = null; spcH = null; spcNPP = null; spcP = null; spcOEE = null; spcMCC = null; spcMCCC = null; spcBW = null; spcPC = null; spcSP = null; noDataChart = null;
            parentForm = pf;
            chartOptions = co;
            chtEnum = ct;
            // The virtual, read-only grid is built only for a List<object> statistics source and
            // uses the StatTable font and colors.
            if (statsObj is List<object>)
            {
                dgView = new DataGridView();
                dgView.VirtualMode = true;
                dgView.ReadOnly = true;
                dgView.Font = chartOptions.GetTableFont(TableFonts.StatTable);
                dgView.DefaultCellStyle.BackColor = chartOptions.GetTableBackColor(TableFonts.StatTable);
                dgView.ForeColor = chartOptions.GetTableForeColor(TableFonts.StatTable);
                dgView.AllowUserToAddRows = false;
                dgView.AllowUserToDeleteRows = false;
                dgView.MultiSelect = false;
                dgView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                dgView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            }

            // A fresh statistics list is created on every initialization, tied to the system-wide
            // settings.
            statsList = new StatisticsList();
            statsList.SystemWide = main.sys;

            if (uc is ChartView) ((ChartView)uc).PreferredSize = new Size(1000, 645);   // This will set the height and width of the UserControl
            if (uc is ChartView)
                ((ChartView)uc).GiveOOMMsg = false;  // turn off since we don't draw a table on the graph screen

            // chtFamily must exist before initSpecificChart runs, because the chart setup reads
            // its statistics and data.
            chtFamily = new ChartFamily(main, statsObj, nnl); // Builds cf from nested obj
            defChartTitle = DRANERELStrings.DRANERELChartDesc(ct, cfg); // Chart type name is the default chart title

            initSpecificChart(uc, false);
        }

        public void InitializeDashboard(Form pf)
        {
            parentForm = pf;
            dashboard = new Dashboard(pf);
            // The dashboard path drops chart options, grid and statistics, so AppendWord and other
            // readers see these fields as null afterwards.
            chtEnum = ChartType.Dashboard;
            chtFamily = null;
            chartOptions = null;
            dgView = null;
            statsList = null;
        }

        public void InitializeSparkLine(Form pf, SparkLine uc, ChartFamily cf, ChartOptions co, bool hideLimits)
        {
            parentForm = pf;
            chtFamily = cf;
            chartOptions = co;
            dgView = null;
            statsList = null;

            // initSparky must run before the minimum size is set, because it casts and configures
            // the control.
            initSparky(uc, hideLimits);
            uc.SetMinimumSize(new Size(25, 25));
        }

        private void initSparky(object uc, bool hideLimits)
        {
            chartOptions.ControlDrawIndData = false;  // this is to suppress repeats in drawData() in Graph.cs
            chartOptions.ControlShowDataTable = false;
            chartOptions.ShowMarkers = false;
            // Forces sparse display settings (no markers, no grids, fixed smart limits) so the
            // small spark line shows only the data trace.
            chartOptions.SmartLimits = (int)SmartLimitEnum.XShowRM;
            chartOptions.XGrid = false;
            chartOptions.YGrid = false;
            chartOptions.SetLineColor(Lines.Data, chartOptions.GetChartColor(ChartColors.Data)); // change data line color from blue to chart color
            if (hideLimits)
            {
                // With hideLimits the X control limits are switched off entirely; otherwise the
                // limit setting in the options is left as it is.
                chartOptions.SetLimits(Limits.CtrlLimX, LimitsToDisplay.None);
            }
            int blank = 1;  // number of blank lines
            // The control must derive from SPCChartBase, and must be a SparkLine for the later
            // cast, or an InvalidCastException is thrown.
            spcCC = (SPCChartBase)uc;
            // Both object lists are emptied so drawings from a previous build are not redrawn on
            // this chart.
            spcCC.postChartObjectsArrayList.Clear();
            spcCC.preChartObjectsArrayList.Clear();
            spcCC.ChartType = ChartType.SparkIndLine;

            int chartType;
            // The value read into chartType is the TotalSubgroups statistic, not a chart type.
            chtFamily.IsStatInt(0, VStatItem.TotalSubgroups, out chartType); // the subgroup count: the points in view besides the blanks
            int subSize = maxSubSize();
            int dcs = chartType + blank * 2;
            ((SparkLine)spcCC).InitSparkLine(1, subSize, chartType + blank * 2);
            spcCC.UseNoTable(true);
            spcCC.PrimaryChart.DisplayChart = true;
            spcCC.HScrollBar1.Value = 0;

            spcCC.PrimaryChart.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);
            spcCC.PrimaryChart.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
            spcCC.PrimaryChart.YAxisTitle.ChartObjEnable = 0;

            // The standard limits are copied only when the statistic is a boxed double; any other
            // value leaves the chart's existing StdLow and StdHigh.
            if (chtFamily.StatValue(0, VStatItem.Std_SUBLG) is double) spcCC.PrimaryChart.StdLow = (double)chtFamily.StatValue(0, VStatItem.Std_SUBLG);
            if (chtFamily.StatValue(0, VStatItem.Std_SUBUG) is double) spcCC.PrimaryChart.StdHigh = (double)chtFamily.StatValue(0, VStatItem.Std_SUBUG);
            spcCC.TertiaryChart.DisplayChart = false;
            spcCC.PrimaryChart.PlotMeasurementValues = false;
            spcCC.EnableScrollBar = false;


            DoGridLines(spcCC.PrimaryChart.XGrid, spcCC.PrimaryChart.YGrid);
            DoGridLines(spcCC.PrimaryChart.FrequencyHistogramChart.XGrid, spcCC.PrimaryChart.FrequencyHistogramChart.YGrid);
            DoLimits(spcCC, chartType + blank * 2, 0);
            setDataLineAttributes(spcCC);
            DoAxes(spcCC.PrimaryChart.XAxisLab, spcCC.PrimaryChart.YAxisLab, spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis1);
            DoAxes(spcCC.PrimaryChart.XAxisLab, spcCC.PrimaryChart.YAxisLab, spcCC.PrimaryChart.XAxis, spcCC.PrimaryChart.YAxis2);
            DoAxes(spcCC.PrimaryChart.FrequencyHistogramChart.XAxisLab, spcCC.PrimaryChart.FrequencyHistogramChart.YAxisLab, spcCC.PrimaryChart.FrequencyHistogramChart.XAxis, spcCC.PrimaryChart.FrequencyHistogramChart.YAxis);
            DataTable dt = chtFamily.Data(0, chtEnum);

            // Data is loaded after limits, lines and axes are set, and the chart data then records
            // the chart type and blank padding it was built with.
            SetData(spcCC, dt, subSize);
            spcCC.ChartData.chartType = chtEnum;
            spcCC.ChartData.addBlank = blank;
            if (primaryChart) spcCC.AutoScalePrimaryChartYRange();

            // IR charts get no part-change or anchor lines; other types draw part lines only when
            // enabled and at least one part change is counted.
            if (chtEnum != ChartType.IR)
            {
                object o = chtFamily.StatValue(0, VStatItem.NumOfPartsChanged);
                if (chartOptions.PartLines && o is int && (int)o > 0) drawPartChanged(spcCC, dt, blank);
                if (chartOptions.AnchorLines) drawAnchorLines(spcCC, dt, blank); // for each data value for DotColors
            }
            string S1X = new String('\x04', 1);
            string S2X = new String('\x05', 1);
            string S3X = new String('\x1E', 1);
            string S4X = new String('\x1F', 1);

            spcCC.PrimaryChart.AnnotationArray.Clear();   // has to do with ArrayLists that hold certain colored dots on graph
            spcCC.SecondaryChart.AnnotationArray.Clear();
            spcCC.TertiaryChart.AnnotationArray.Clear();   // has to do with ArrayLists that hold certain colored dots on graph

            // The chart is rebuilt last so every option, limit and data change above takes effect
            // together.
            spcCC.RebuildChartUsingCurrentData();
        }

        public StringArray GetGroupLabels()
        {
            if (spcPC != null)
                if (spcPC != null)
                    return spcPC.GetGroupLabels();
            return null;
        }

        public StringArray GetGroupDisplayLabels()
        {
            if (spcPC != null)
                if (spcPC != null)
                    return spcPC.GetGroupDisplayLabels();
            return null;
        }

        public void SetDisplayLabels(StringArray grp)
        {
            // dgView.DataSource must be a DataView; the table behind it supplies both the text
            // lines and the rows whose first column is overwritten.
            DataView dv = ((DataView)dgView.DataSource);
            DataTable dt = dv.Table;        // From dgView - for Performance and Shewhart charts
            // ExtraArray is replaced, not appended to: one header line of column names, then one
            // line per row.
            spcPC.ExtraArray = new StringArray();
            string str = "";
            // Header row
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (str.Length > 0)
                    str += "\t";
                str += dt.Columns[j].ColumnName;
            }
            spcPC.ExtraArray.Add(str);

            // Data rows
            int r = 1;
            // r starts at 1, so the first row gets grp[1] and grp[0] is never written; with 3 rows
            // grp needs at least 4 entries or indexing fails.
            foreach (DataRow row in dt.Rows)
            {
                row[0] = grp[r];        // Adds R & Xbar data to the display grid
                str = "";
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    if (str.Length > 0)
                        str += "\t";
                    // Empty cells become a single space, so every line keeps one field per column
                    // between its tabs.
                    if (row[j].ToString() == string.Empty)
                        str += " ";
                    else
                        str += row[j].ToString();
                }
                spcPC.ExtraArray.Add(str);
                r++;
            }
            // The labels are passed on after the text lines are built from the updated rows.
            spcPC.SetDisplayLabels(grp);
        }

        public void AppendWord(OfficeWord ow)
        {
            string s1 = "\r\n";
            if (ow.HasContent)
                ow.AddTextToDocument(s1);
            // A chart view takes priority; the table, statistics list, no-data list and note are
            // only written when there is none, in that order.
            ChartView cv = setChartView();
            if (cv != null)
            {
                string fp = Export.TempFile(ExportType.HTML_Image, null);   // create a text file path
                // The chart is saved as a JPEG to a temporary path and that file is inserted as an
                // image.
                SaveAsFile(fp, ImageFormat.Jpeg);
                ow.AddImageToDocument(fp);

                StringArray ea = cv.ExtraArray;
                // Extra text lines are added only when the system setting for UseEmpStats is the
                // string "False".
                if (ea.Length > 0 && main.sys.GetStr(SysItem.UseEmpStats.ToString()) == "False")
                {
                    ArrayList eac = cv.ExtraArrayColor;
                    ow.AddTextToDocument(s1); //too many \r\n for OOC: "Out of Control" appear on same line
                    for (int i = 0; i < ea.Length; i++)
                    {
                        // The first line is always plain text; later lines take the color at the
                        // same index in ExtraArrayColor when that list exists.
                        if (eac != null && i > 0) ow.AddTextToDocument(ea[i], (Color)eac[i]);
                        else ow.AddTextToDocument(ea[i]);
                    }
                }
            }
            else if (dataTbl != null)
            {
                dataTbl.AppendWord(ow);
                if (statsList != null && chartOptions.ShowStats)
                {
                    statsList.AppendWord(ow);
                }
            }
            else if (statsList != null)
            {
                statsList.AppendWord(ow);
            }
            else if (noDataList != null)
            {
                noDataList.AppendWord(ow);
            }
            else if (dtNote != null)
                ow.AddTextToDocument(dtNote.HtmlBody());

            // For chart types other than dashboard and spark line, the statistics list is appended
            // after the content above whenever it exists and UseEmpStats is "False".
            if (chtEnum != ChartType.DashBoardChart && chtEnum != ChartType.SparkLine && statsList != null && main.sys.GetStr(SysItem.UseEmpStats.ToString()) == "False")
            {
                ow.AddTextToDocument(s1);  //too many \r\n leaves large gap between OOC: and the Statlist that follows
                statsList.AppendWord(ow);
            }
        }
    }
}
