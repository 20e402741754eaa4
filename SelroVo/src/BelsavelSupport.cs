/*
 * Binds a chart or table control to a chart family's retrieved data and to the chart options,
 * titling the parent form and setting up the shared statistics grid. InitializeChart and
 * InitializeModalChart store the form, family, options and chart type in fields, configure the
 * control, and then hand off to an initializer chosen by the control's runtime type.
 * InitializeDesktopNote instead keeps only an RTF control and clears that state. Every initializer
 * reads the stored fields, so one of the Initialize methods must run first. The box-and-whisker
 * path also builds a statistics table, binds it to the grid and copies it into tab-separated text
 * lines drawn on the chart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Printing;
using JalleRio.Properties;
using System.Drawing;
using JalleRio;
using JalleRio.Charting;
using JalleRio.Charting.Models;
using JalleRio.Charting.RetrievalToModel;

#pragma warning disable 162 // unreachable code detected

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        /// <summary>
        /// Each field holds the control of its type once the matching initializer has run; for
        /// example, initPairedSample stores pairedSample, and both initPairedSampleData and the
        /// MultSPC table branch store dataTbl.
        /// </summary>
        SPCChartBase spcCC;
        FrequencyHistogramChart spcH;
        ProbabilityChart spcNPP;
        ParetoChart spcP;
        OEEChart spcOEE;
        SPCMultiControlChart spcMCC;
        SPCMultCombinedCChart spcMCCC;
        SPCPerformanceChart spcPC;
        SPCBoxWhisker spcBW;
        SPCScatterPlot spcSP;
        StatisticsList statsList;
        HSIDataTable dataTbl;
        PairedSampleChart pairedSample;
        NoDataChart noDataChart;
        NoDataList noDataList;
        RtfDisplay dtNote;
        Dashboard dashboard;
        /// <summary>
        /// These properties read through main on every access, so they always reflect whatever the
        /// HSIMain passed to the constructor currently holds.
        /// </summary>
        private HSIADO ado { get { return main.ado; } }
        private HSICfg cfg { get { return main.cfg; } }
        private StatLabels statLabels { get { return main.statlabels; } }

        /// <summary>
        /// InitializeChart and InitializeModalChart set the chart type, family and options, and the
        /// initializers read them; InitializeDesktopNote sets the type to Undefined and the family
        /// and options to null.
        /// </summary>
        ChartType chtEnum;
        readonly HSIMain main;
        ChartFamily chtFamily = null;
        ChartOptions chartOptions = null;
        
        Form parentForm = null;
        ChartPrint printobj = null;

        DataGridView dgView = null;

        int numDecs = -1;
        bool primaryChart = true;
        bool secondaryChart = true;
        bool bTimeAxis = false;
        /// <summary>
        /// The chart description written to the parent form's title; with a single retrieval,
        /// InitializeChart prefixes it with that retrieval's key.
        /// </summary>
        string defChartTitle = string.Empty;

        string nameForAll = null;
        int rangeChart = 0;

        /// <summary>
        /// The report picker that initMultBoxWhisker opens when no box-whisker report is
        /// configured; when it is null, or in silent mode, a message column is used instead of
        /// asking.
        /// </summary>
        IStatReportDlg srd = null;

        /// <summary>
        /// Silent mode set here also makes initMultBoxWhisker skip the report dialog.
        /// </summary>
        public BelsavelSupport(HSIMain main, bool silentMode, IStatReportDlg statRD)
        {
            ChartMsg.SilentMode = silentMode;
            this.main = main;
            this.srd = statRD;
        }

        /// <summary>
        /// Must run before the chart is used: it stores the family, options and type that the
        /// initializers read, and makes dgv a read-only, virtual-mode grid that uses the
        /// statistics-table font and colors and sizes rows and columns to all cells. slP is cast to
        /// StatisticsList for every type except Detail, so any other type must be given a
        /// StatisticsList or null, or the cast throws.
        /// </summary>
        public void InitializeChart(Form pf, object uc, ChartType ct, ChartFamily cf, ChartOptions co, 
            UserControl slP, DataGridView dgv, bool allowSetAll, Size preferredSize, bool paretoSPC)
        {
            parentForm = pf;
            chtFamily = cf;
			chartOptions = co;
			chtEnum = ct;

            dgView = dgv;
            dgView.VirtualMode = true;
            dgView.ReadOnly = true;

            dgView.Font = chartOptions.GetTableFont(TableFonts.StatTable);
            dgView.DefaultCellStyle.BackColor = chartOptions.GetTableBackColor(TableFonts.StatTable);
            dgView.ForeColor = chartOptions.GetTableForeColor(TableFonts.StatTable);
            dgView.AllowUserToAddRows = false;
            dgView.AllowUserToDeleteRows = false;
            dgView.MultiSelect = false;
            dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            if (chtEnum != ChartType.Detail)
            {
                statsList = (StatisticsList)slP;
            }

            string part = string.Empty;

            // The retrieval key becomes a title prefix only when the family has exactly one
            // retrieval and the type is not None; with two retrievals, part stays empty and the
            // title is the description alone.
            if (chtFamily.RetrievalCount() == 1 && chtEnum != ChartType.None)
            {
                part = chtFamily.Key().Trim();
            }

            if (paretoSPC)
            {
                defChartTitle = ChartStr.ParetoSPCData;
            }
            else
            {
                defChartTitle = HSIStrings.HSIChartDesc(ct, cfg);
            }

            // On a ChartView, out-of-memory messages are turned off and the text objects added
            // earlier are cleared, so initializing the same view again does not stack old text.
            if (uc is ChartView)
            {
                ((ChartView)uc).GiveOOMMsg = false;
                ((ChartView)uc).ResetAddTextObjectList();
                ((ChartView)uc).AddTextList.Clear();
                
                // The picture is used only when the option is not the "none" skin value and the
                // file exists. Its bytes are read fully into memory so that the file itself is not
                // kept open. ms is left undisposed because Image.FromStream needs its stream to
                // stay open for the Image's lifetime.
                if (chartOptions.ChartBackgroundPicture != CfgStr.chtskinnone && File.Exists(chartOptions.ChartBackgroundPicture))
                {
                    MemoryStream ms = new MemoryStream(File.ReadAllBytes(chartOptions.ChartBackgroundPicture));
                    ((ChartView)uc).ChartBackground = System.Drawing.Image.FromStream(ms);
                }
                else
                {
                    ((ChartView)uc).ChartBackground = null;
                }

                // A width of zero or less means no preferred size was given, so the view keeps the
                // size it has.
                if (preferredSize.Width > 0)
                {
                    ((ChartView)uc).PreferredSize = preferredSize;
                }
            }

            if (parentForm != null)
            {
                // Example: the key A12 gives "A12 - " followed by the description; an empty key or
                // the NA resource gives the description alone.
                if (part.Length == 0 || part == Resources.NA)
                {
                    parentForm.Text = defChartTitle;
                }
                else
                {
                    parentForm.Text = part + " - " + defChartTitle;
                }
            }

			// Dispatch comes last because the initializers read chtFamily, chartOptions, chtEnum
			// and parentForm.Text, all of which are set above.
			initSpecificChart(uc, allowSetAll);
		}

        /// <summary>
        /// When the family's border for this chart type is visible, the view is undocked and inset
        /// by border.Width on every side of owner's client area. It is anchored on all four sides
        /// so the inset holds while resizing, and owner's back color shows around it as the border.
        /// Example: a 400x300 client area with width 5 gives a 390x290 view at (5,5). Otherwise the
        /// view just fills owner. chtFamily must have been set by an Initialize call.
        /// </summary>
        public void SetupChartRTFBorder(ChartView chartView, Control owner)
        {
            if (chartView == null)
            {
                return;
            }

            var border = chtFamily.GetChartRTFBorder(chtEnum, chartOptions);
            if (border.Visible)
            {
                chartView.Dock = DockStyle.None;
                chartView.Top = border.Width;
                chartView.Left = border.Width;
                chartView.Width = owner.ClientSize.Width - (border.Width*2);
                chartView.Height = owner.ClientSize.Height - (border.Width*2);
                chartView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                owner.BackColor = border.Color;
            }
            else
            {
                chartView.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Picks an initializer by the runtime type of uc; an is-test also matches subclasses, so
        /// the first matching branch in each chain wins. The chain starting with
        /// SPCPerformanceChart is a separate if statement, so a control that matched a type in both
        /// chains would run both initializers.
        /// </summary>
        private void initSpecificChart(object uc, bool allowSetAll)
        {
            if (uc is SPCBatchVariableControlChart)
            {
                initSPCControl(uc, false, 0, 0);
            }
            else if (uc is SPCBatchAttributeControlChart)
            {
                initDMSControl(uc);
            }
            else if (uc is DMSDPUChart)
            {
                initDPU(uc);
            }
            else if (uc is OEEChart)
            {
                initOEE(uc);
            }
            else if (uc is FrequencyHistogramChart)
            {
                initSPCHisto(uc, 0, 0);
            }
            else if (uc is ProbabilityChart)
            {
                initSPCProbabilityPlot(uc);
            }
            else if (uc is SPCTimeVariableControlChart)
            {
                initSPCControl(uc, true, 0, 0);
            }
            if (uc is SPCPerformanceChart)
            {
                initSPCPerformance(uc);
            }
            else if (uc is ParetoChart)
            {
                initDMSPareto(uc);
            }
            else if (uc is NoDataChart)
            {
                initNoData(uc);
            }
            else if (uc is StatisticsList)
            {
                initStatsList(uc, true, allowSetAll);
            }
            else if (uc is SPCMultiControlChart)
            {
                initMultiCharts(uc);
            }
            else if (uc is SPCMultCombinedCChart)
            {
                initMultCombined(uc);
            }
            else if (uc is SPCBoxWhisker)
            {
                initMultBoxWhisker((SPCBoxWhisker) uc);
            }
            else if (uc is PairedSampleChart)
            {
                initPairedSample((PairedSampleChart) uc);
            }
            else if (uc is HSIDataTable)
            {
                // Data tables are routed by the column type they report rather than by their
                // class; a type that is not listed here leaves the table untouched.
                DataColumnType dataType = ((HSIDataTable)uc).DataType();
                if (dataType == DataColumnType.Data || dataType == DataColumnType.SPCSPC)
                {
                    initDataTable(uc, false);
                }
                else if (dataType == DataColumnType.DMSEvents || dataType == DataColumnType.SPCDetail || dataType == DataColumnType.DMSDetail || dataType == DataColumnType.OEEDetail)
                {
                    initDetail(uc);
                }
                else if (dataType == DataColumnType.SPCStat || dataType == DataColumnType.DMSStat)
                {
                    initStatTable(uc);
                }
                else if (dataType == DataColumnType.PairedSampleData)
                {
                    initPairedSampleData((HSIDataTable)uc);
                }
                else if (dataType == DataColumnType.MultSPC)
                {
                    // MultSPC tables are filled by a MultDataTable helper that is built on the
                    // spot from the same ado, cfg, options and family.
                    MultDataTable mdt = new MultDataTable(ado, cfg, chartOptions, chtFamily);
                    mdt.InitMultDataTable((HSIDataTable)uc, chtEnum);
                    dataTbl = (HSIDataTable)uc;
                }
                else if (dataType == DataColumnType.Monitor)
                {
                    initMonitorTable(uc);
                }
            }
            else if (uc is NoDataList)
            {
                initNoDataList(uc);
            }
        }

        /// <summary>
        /// Converts the family's retrievals into the paired-sample model and builds psc from it in
        /// one step.
        /// </summary>
        private void initPairedSample(PairedSampleChart psc)
        {
            psc.BuildChart(RTCDPairedSample.Convert(ado, cfg, chtFamily, chartOptions), chartOptions);
            pairedSample = psc;
        }

        /// <summary>
        /// Lists the same paired-sample model as rows of text. The columns are a 1-based running
        /// Index, a trace column only when PairedSampleTrace is above zero, and then one column per
        /// axis, titled with that axis standard's part number. Groups are written in ascending key
        /// order, and points within a group in model order.
        /// </summary>
        private void initPairedSampleData(HSIDataTable table)
        {
            var data = RTCDPairedSample.Convert(ado, cfg, chtFamily, chartOptions);

            DataTable dt = new DataTable();
            dt.Columns.Add("Index", typeof(int));
            if (chtFamily.PairedSampleTrace > 0)
            {
                dt.Columns.Add(cfg.TraceLabel(Convert.ToInt32(chtFamily.PairedSampleTrace)), typeof(string));
            }
            
            SPCStandard xAxisSpc = data.XAxisStd;
            SPCStandard yAxisSpc = data.YAxisStd;
            
            // Both axis columns are named by part number, so DataTable.Columns.Add throws if the
            // two standards share a part number or one equals an earlier column name.
            dt.Columns.Add(xAxisSpc.PartNo, typeof(string));
            dt.Columns.Add(yAxisSpc.PartNo, typeof(string));

            int index = 1;
            foreach (var item in data.Data.Groups.OrderBy(x=>x.Key))
            {
                foreach (var point in item.Value)
                {
                    var row = dt.NewRow();
                    row[0] = index;
                    // offset shifts the value cells right by one when the trace column exists.
                    // Example: with a trace, a row is [index, key, x, y]; without one, it is
                    // [index, x, y].
                    int offset = 0;
                    if (chtFamily.PairedSampleTrace > 0)
                    {
                        row[1] = item.Key;
                        offset = 1;
                    }
                    // Each axis uses its own decimal count and additional-decimal flag, so the X
                    // and Y columns can show different precision.
                    row[1+offset] = HSIStrings.FormatDouble(point.X, xAxisSpc.NumDecimals, showAdditionalDecimal:xAxisSpc.XBarShowAdditionalDecimal);
                    row[2+offset] = HSIStrings.FormatDouble(point.Y, yAxisSpc.NumDecimals, showAdditionalDecimal:yAxisSpc.XBarShowAdditionalDecimal);

                    dt.Rows.Add(row);
                    index++;
                }
            }

            table.FillGrid(dt, "");
            
            dataTbl = table;
        }

        /// <summary>
        /// Puts the instance into note mode: it keeps the RTF control and the form, and nulls the
        /// family, options, grid and statistics list. A later SetupChartRTFBorder call with a view
        /// would therefore dereference a null family unless an Initialize call comes first.
        /// </summary>
        public void InitializeDesktopNote(Form pf, Control uc)
        {
            dtNote = (RtfDisplay)uc;

            parentForm = pf;

            chtEnum = ChartType.Undefined;
            chtFamily = null;
			chartOptions = null;
			dgView = null;
			statsList = null;
        }

        /// <summary>
        /// Builds one comparison chart across the family's retrievals. It first counts the
        /// retrievals to plot and initializes the chart, then builds a statistics table whose
        /// columns come from the box-whisker report. For each retrieval it adds a population of
        /// limits, quartiles and curve data, plus a matching table row. Last, it styles the chart,
        /// binds the table to the grid and copies the table into text lines shown on the chart.
        /// </summary>
        private void initMultBoxWhisker(SPCBoxWhisker spcBW)
        {
            int numberOfRetrievals = 0;
            // A retrieval is skipped when it has no rows and either SkipNoDataMultCharts or
            // DynamicDesktop is set; the second loop repeats this test, so the count passed to
            // Init equals the number of populations added.
            for (int i = 0; i < chtFamily.RetrievalCount(); i++)
            {
                if (((chartOptions.SkipNoDataMultCharts) || (chtFamily.DynamicDesktop)) && chtFamily.Data(i, chtEnum).Rows.Count == 0)
                {
                    continue;
                }
                numberOfRetrievals++;
            }

            // The labels are indexed by retrieval index i, not by plotted position, so a skipped
            // retrieval just leaves its label unused.
            string[] labs = chtFamily.SmartLabels();
            spcBW.Init(chartOptions.MultCapGraph, chartOptions.MultCapValue, numberOfRetrievals, chartOptions.ShowMultCapData,
                       chartOptions.GetLabel(Labels.LSLabel), chartOptions.GetLabel(Labels.MSLabel), chartOptions.GetLabel(Labels.USLabel),
                       chartOptions.SmartLimits, chartOptions.MultCapShowAll, chartOptions.MultCapBoxValues);

            // The family-wide UseMedian stat is unboxed straight to bool, so it must hold a bool
            // or the cast throws.
            spcBW.UseMedian = (bool)(chtFamily.StatValue(VStatItem.UseMedian));

            DataTable dt = new DataTable();

            var statType = PSACType.BoxWhisker;
            var statName = chartOptions.GetPSACName(statType);
            bool bUserSelected = false;
            var psacStats = chartOptions.GetPSACStats(PSACType.BoxWhisker, ref bUserSelected);

            // With no report set, silent mode or a missing dialog leads to a Message column.
            // Otherwise the user is asked, and a choice is saved to the options and its stats are
            // reloaded.
            if (statName.Length == 0)
            {
                if (srd == null || ChartMsg.SilentMode)
                {
                    dt.Columns.Add("Message", typeof(string));
                    var row = dt.NewRow();
                    row["Message"] = ChartStr.ReportNotSet;
                }
                else
                {
                    if (srd.ShowDialogOK(parentForm.Text, false) && srd.Selected() != null)
                    {
                        statName = srd.Selected().ToString();
                        chartOptions.SetPSACName(statType, statName, true);
                        psacStats = chartOptions.GetPSACStats(PSACType.BoxWhisker, ref bUserSelected);
                    }
                    else
                    {
                        dt.Columns.Add("Message", typeof(string));
                        var row = dt.NewRow();
                        row["Message"] = ChartStr.ReportCancelled;
                    }
                }
            }

            // Column headers come from retrieval 0's stat labels, and a repeated label gets a
            // count suffix: a second Mean becomes "Mean (2)" and a third "Mean (3)".
            // Int32.MaxValue entries are skipped here and in the row loop, so headers and row
            // cells stay aligned. An empty stats list produces a Message column naming the report
            // instead.
            if (statName.Length > 0)
            {
                if (psacStats.Count > 0)
                {
                    foreach (int statItem in psacStats)
                    {
                        int instCount = 1;
                        if (statItem != Int32.MaxValue)
                        {
                            string label = chtFamily.StatLabel(0, statItem).Trim();
                            while (dt.Columns.Contains(label))
                            {
                                instCount++;
                                label = chtFamily.StatLabel(0, statItem).Trim() + " (" + instCount + ")";
                            }
                            dt.Columns.Add(label, typeof(string));
                        }
                    }
                }
                else
                {
                    dt.Columns.Add("Message", typeof(string));
                    var row = dt.NewRow();
                    row["Message"] = HSIStrings.GetResourceString(ChartStr.NoStatsForReport, statName);
                }
            }

            for (int i = 0; i < chtFamily.RetrievalCount(); i++)
            {
                if (((chartOptions.SkipNoDataMultCharts) || (chtFamily.DynamicDesktop)) && chtFamily.Data(i, chtEnum).Rows.Count == 0)
                {
                    continue;
                }
                // dict maps VStatItem codes, as ints, to the stat's display string; a stat is
                // added only when its text parses as a double, so missing or non-numeric stats are
                // simply absent.
                Dictionary<int, string> dict = new Dictionary<int, string>();
                double test = Double.MaxValue;
                double test2 = test;
                // Spec limits are chosen in this order: both specs; the upper spec with mean - 4
                // SD as the lower; the lower spec with mean + 4 SD as the upper; otherwise mean ±
                // 4 SD. The pair is added only when the two values differ. Example: USL 10, no LSL
                // and mean - 4 SD of 2 give upper 10 and lower 2.
                bool success1 = Double.TryParse(chtFamily.StatStr(i, VStatItem.Std_INDUS), out test);
                bool success2 = Double.TryParse(chtFamily.StatStr(i, VStatItem.Std_INDLS), out test2);
                if (success1 && success2)
                {
                    if (test != test2)
                    {
                        dict.Add((int)VStatItem.Std_INDUS, chtFamily.StatStr(i, VStatItem.Std_INDUS));   // Upper Specification Limits
                        dict.Add((int)VStatItem.Std_INDLS, chtFamily.StatStr(i, VStatItem.Std_INDLS));   // Lower Specification Limits
                    }
                }
                else if (success1 && 
                        Double.TryParse(chtFamily.StatStr(i, VStatItem.MeanMinus4SD), out test2))
                {
                    // upper spec is good so see if mean - 4 SD is good as well
                    if (test != test2)
                    {
                        dict.Add((int)VStatItem.Std_INDUS, chtFamily.StatStr(i, VStatItem.Std_INDUS));   // Upper Specification Limits
                        dict.Add((int)VStatItem.Std_INDLS, chtFamily.StatStr(i, VStatItem.MeanMinus4SD));   // Lower Specification Limits
                    }
                }
                else if (success2 &&
                        Double.TryParse(chtFamily.StatStr(i, VStatItem.MeanPlus4SD), out test))
                {
                    // lower spec is good so see if mean + 4 SD is good as well
                    if (test != test2)
                    {
                        dict.Add((int)VStatItem.Std_INDUS, chtFamily.StatStr(i, VStatItem.MeanPlus4SD));   // Upper Specification Limits
                        dict.Add((int)VStatItem.Std_INDLS, chtFamily.StatStr(i, VStatItem.Std_INDLS));   // Lower Specification Limits
                    }
                }
                else if (Double.TryParse(chtFamily.StatStr(i, VStatItem.MeanMinus4SD), out test2) &&
                         Double.TryParse(chtFamily.StatStr(i, VStatItem.MeanPlus4SD), out test))
                {
                    // See if mean - 4 SD and mean + 4 SD are both good
                    if (test != test2)
                    {
                        dict.Add((int)VStatItem.Std_INDUS, chtFamily.StatStr(i, VStatItem.MeanPlus4SD));   // Upper Specification Limits
                        dict.Add((int)VStatItem.Std_INDLS, chtFamily.StatStr(i, VStatItem.MeanMinus4SD));   // Lower Specification Limits
                    }
                }

                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.MinimumGoodValue),out test))
                {
                    dict.Add((int)VStatItem.MinimumGoodValue, chtFamily.StatStr(i, VStatItem.MinimumGoodValue));   // Minimum good value
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.MaximumGoodValue), out test))
                {
                    dict.Add((int)VStatItem.MaximumGoodValue, chtFamily.StatStr(i, VStatItem.MaximumGoodValue));   // Maximum good value
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.FirstQuartile), out test))
                {
                    dict.Add((int)VStatItem.FirstQuartile, chtFamily.StatStr(i, VStatItem.FirstQuartile));   // First quartile
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.ThirdQuartile), out test))
                {
                    dict.Add((int)VStatItem.ThirdQuartile, chtFamily.StatStr(i, VStatItem.ThirdQuartile));   // Third quartile
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.Mean), out test))
                {
                    dict.Add((int)VStatItem.Mean, chtFamily.StatStr(i, VStatItem.Mean));   // Mean  
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.Median), out test))
                {
                    dict.Add((int)VStatItem.Median, chtFamily.StatStr(i, VStatItem.Median));   // Median
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.StdDeviationSSD), out test))
                {
                    dict.Add((int)VStatItem.StdDeviationSSD, chtFamily.StatStr(i, VStatItem.StdDeviationSSD));   // Standard deviation
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.MeanPlus3SD), out test))
                {
                    dict.Add((int)VStatItem.MeanPlus3SD, chtFamily.StatStr(i, VStatItem.MeanPlus3SD));   // Mean + 3 SD
                }
                if (Double.TryParse(chtFamily.StatStr(i, VStatItem.MeanMinus3SD), out test))
                {
                    dict.Add((int)VStatItem.MeanMinus3SD, chtFamily.StatStr(i, VStatItem.MeanMinus3SD));   // Mean - 3 SD
                }

                int distribution;
                // Distribution is read through StatValue, and its string form must parse as an int
                // for it to be included.
                if (Int32.TryParse(chtFamily.StatValue(i, VStatItem.Distribution).ToString(), out distribution))
                {
                    dict.Add((int)VStatItem.Distribution, chtFamily.StatValue(i, VStatItem.Distribution).ToString());   // Distribution
                }

                // The non-normal curve parameters are added unless the distribution is normal (1);
                // if it did not parse, TryParse left distribution at 0 and they are still added.
                if (distribution != 1)
                {
                    if (Double.TryParse(chtFamily.StatStr(i, VStatItem.A1), out test))
                    {
                        dict.Add((int)VStatItem.A1, chtFamily.StatStr(i, VStatItem.A1));   // A1
                    }
                    if (Double.TryParse(chtFamily.StatStr(i, VStatItem.A2), out test))
                    {
                        dict.Add((int)VStatItem.A2, chtFamily.StatStr(i, VStatItem.A2));   // A2
                    }
                    if (Double.TryParse(chtFamily.StatStr(i, VStatItem.M1), out test))
                    {
                        dict.Add((int)VStatItem.M1, chtFamily.StatStr(i, VStatItem.M1));   // M1
                    }
                    if (Double.TryParse(chtFamily.StatStr(i, VStatItem.M2), out test))
                    {
                        dict.Add((int)VStatItem.M2, chtFamily.StatStr(i, VStatItem.M2));   // M2
                    }
                    if (Double.TryParse(chtFamily.StatStr(i, VStatItem.NonNormalArea), out test))
                    {
                        dict.Add((int)VStatItem.NonNormalArea, chtFamily.StatStr(i, VStatItem.NonNormalArea));   // Non-normal area
                    }
                }

                // StatsObj(i) must be a VStats or the cast throws. The capability stat is added
                // only if it exists and is not already a key, since Dictionary.Add throws on a
                // duplicate key; if MultCapValue is Mean, for example, the Mean entry added above
                // is kept.
                if (((VStats)chtFamily.StatsObj(i)).StatExists(chartOptions.MultCapValue) && !dict.ContainsKey(chartOptions.MultCapValue))
                {
                    dict.Add(chartOptions.MultCapValue, chtFamily.StatStr(i, chartOptions.MultCapValue));
                }

                var box = new DoubleArray();

                // Raw DATA1 values are collected only when ShowMultCapData is on; a non-numeric
                // cell is stored as Double.MaxValue, so the array keeps exactly one entry per row.
                if (chartOptions.ShowMultCapData)
                {
                    DataTable dtm = chtFamily.Data(i, ChartType.SpcMonitorTable);
                    if (dtm.Columns.Contains(VDataColumn.DATA1.ToString()))
                    {
                        foreach (DataRow dr in dtm.Rows)
                        {
                            string strval = dr[VDataColumn.DATA1.ToString()].ToString();
                            Double alum2;
                            if (Double.TryParse(strval, out alum2))
                            {
                                box.Add(alum2);
                            }
                            else
                            {
                                box.Add(Double.MaxValue);
                            }
                        }
                    }
                }

                spcBW.AddPopulationItem(dict, box, labs[i]);

                // Each row takes retrieval i's values for the same non-MaxValue stat codes that
                // produced the headers, so every row matches the header width.
                if (statName.Length > 0)
                {
                    if (psacStats.Count > 0)
                    {
                        List<string> newList = new List<string>();
                        foreach (int statItem in psacStats)
                        {
                            if (statItem != Int32.MaxValue)
                            {
                                string value = chtFamily.StatStr(i, statItem).Trim();
                                newList.Add(value);
                            }
                        }
                        dt.Rows.Add(newList.ToArray());
                    }
                }
            }

            spcBW.GraphBackground.FillColor = chartOptions.GetChartColor(ChartColors.Background);
            spcBW.PlotBackground.FillColor = chartOptions.GetChartColor(ChartColors.Plot);

            setChartTitle(spcBW.MainTitle, Labels.Title1, 0.0, 0, spcBW);

            // The subheading follows the same MultCapGraph value given to Init: 0 is a histogram
            // with curve, 1 a box, 2 a centered box, and any other value box-and-whisker.
            switch (chartOptions.MultCapGraph)
            {
                case 0:
					spcBW.SubHead.TextString = ChartStr.HistogramCurveChart;
                    break;
                case 1:
					spcBW.SubHead.TextString = ChartStr.BoxChart;
                    break;
                case 2:
					spcBW.SubHead.TextString = ChartStr.CenteredBoxChart;
                    break;
                default:
					spcBW.SubHead.TextString = ChartStr.BoxandWhiskerChart;
                    break;
            }
            spcBW.SubHead.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title2));
            spcBW.SubHead.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title2));

            // The third heading names the stat chosen as MultCapValue, which is the same one added
            // to every population above.
            spcBW.SubHead3.TextString = chtFamily.StatLabel(chartOptions.MultCapValue);
            spcBW.SubHead3.SetColor(chartOptions.GetChartFontColor(ChartFonts.Title3));
            spcBW.SubHead3.SetTextFont(chartOptions.GetChartFont(ChartFonts.Title3));

            spcBW.XAxisLabBottom.SetColor(chartOptions.GetChartFontColor(ChartFonts.AxisTitle));
            spcBW.XAxisLabBottom.SetTextFont(chartOptions.GetChartFont(ChartFonts.AxisTitle));
            spcBW.XAxisLabTop.SetColor(chartOptions.GetChartFontColor(ChartFonts.AxisTitle));
            spcBW.XAxisLabTop.SetTextFont(chartOptions.GetChartFont(ChartFonts.AxisTitle));

            spcBW.SpecLabelColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);
            spcBW.SpecLabelFont = chartOptions.GetChartFont(ChartFonts.ControlLabels);
            spcBW.SpecLineAttr.LineWidth = chartOptions.GetLineWidth(Lines.Spec);
            spcBW.SpecLineAttr.LineStyle = chartOptions.GetLineType(Lines.Spec);
            spcBW.SpecLineAttr.PrimaryColor = chartOptions.GetLineColor(Lines.Spec);

            spcBW.ScatterPlotSymbol = chartOptions.GetMarkerType(Markers.IndData);
            spcBW.SymbolAttributes.SymbolSize = chartOptions.GetMarkerWidth(Markers.IndData);
            spcBW.SymbolAttributes.SetColor(chartOptions.GetMarkerColor(Markers.IndData));

            spcBW.PlotLabelTemplate.TextFont = chartOptions.GetChartFont(ChartFonts.DataLabels);
            spcBW.PlotLabelTemplate.SetColor(chartOptions.GetChartFontColor(ChartFonts.DataLabels));

            spcBW.bwPlot.ChartObjAttributes.LineStyle = chartOptions.GetLineType(Lines.HistoCurve);
            spcBW.bwPlot.ChartObjAttributes.LineWidth = chartOptions.GetLineWidth(Lines.HistoCurve);
            spcBW.bwPlot.ChartObjAttributes.PrimaryColor = chartOptions.GetLineColor(Lines.HistoCurve);

            // Layout is suspended while the old columns are removed and the table is bound, so the
            // grid lays itself out once at ResumeLayout.
            dgView.SuspendLayout();
            dgView.Columns.Clear();

            // ExtraArray and ExtraArrayColor are parallel lists: a header line in black first,
            // then one line per table row in the stat-table fore color.
            spcBW.ExtraArray = new StringArray();
            spcBW.ExtraArrayColor = new System.Collections.ArrayList();

            spcBW.extraArrayFont = chartOptions.GetTableFont(TableFonts.StatTable);
            
            string text = string.Empty;
            dgView.DataSource = dt.DefaultView;
            // Cells are joined with tabs, and a tab is added before a column only once the line
            // already has text. Example: columns Mean and SD with a row of 5.1 and 0.3 give
            // "Mean\tSD" and "5.1\t0.3".
            for (int x = 0; x < dgView.Columns.Count; x++)
            {
                dgView.Columns[x].HeaderText = dt.Columns[x].ColumnName;
                if (text.Length > 0)
                {
                    text += "\t";
                }
                if (dgView.Columns[x].Visible)
                {
                    text += dgView.Columns[x].HeaderText;
                }
            }
            spcBW.ExtraArray.Add(text);
            spcBW.ExtraArrayColor.Add(Color.Black);

            // row[x] assumes that grid column x is still table column x; this holds because the
            // hidden column is inserted only after these loops.
            foreach (DataRow row in dt.Rows)
            {
                string value = string.Empty;
                for (int x = 0; x < dgView.Columns.Count; x++)
                {
                    if (value.Length > 0)
                    {
                        value += "\t";
                    }
                    if (dgView.Columns[x].Visible)
                    {
                        value += row[x].ToString();
                    }
                }
                spcBW.ExtraArray.Add(value);
                spcBW.ExtraArrayColor.Add(chartOptions.GetTableForeColor(TableFonts.StatTable));
            }

            // A hidden text column goes in at position 1 after the text lines are built, so it is
            // in the grid but never in the chart text. Insert(1) needs at least one existing
            // column, hence the count check.
            var newCol = new DataGridViewTextBoxColumn();

            newCol.Name = "hidden";
            newCol.ValueType = typeof(String);
            newCol.Visible = false;

            if (dgView.ColumnCount > 0)
                dgView.Columns.Insert(1, newCol);

            dgView.ResumeLayout();
            dgView.Refresh();

            // BuildChart runs last, so it sees the populations, styles and text lines set above.
            spcBW.BuildChart();
        }

        /// <summary>
        /// Works like InitializeChart but for modal scatter plots and data tables. It stores the
        /// same four fields, titles the form with the plain chart description, clears text objects
        /// on a ChartView and applies a positive preferred size. It then passes columns and
        /// scatFilter to the scatter plot, or rtfOnly to the data table. dgView, statsList and the
        /// background picture are left unchanged.
        /// </summary>
        public void InitializeModalChart(Form pf, object uc, ChartType ct, ChartFamily cf, ChartOptions co, Size preferredSize, 
                                         List<string> columns, string scatFilter, bool rtfOnly)
        {
            parentForm = pf;
            chtFamily = cf;
            chartOptions = co;
            chtEnum = ct;
            
            defChartTitle = HSIStrings.HSIChartDesc(ct, cfg);

            if (parentForm != null)
            {
                parentForm.Text = defChartTitle;
            }

            if (uc is ChartView)
            {
                ((ChartView)uc).ResetAddTextObjectList();
                ((ChartView)uc).AddTextList.Clear();

                if (preferredSize.Width > 0)
                {
                    ((ChartView)uc).PreferredSize = preferredSize;
                }
            }
            if (uc is SPCScatterPlot)
            {
                initScatterPlot(uc, columns, scatFilter);
            }
            else if (uc is HSIDataTable)
            {
                initDataTable(uc, rtfOnly);
            }
        }
    }
}
