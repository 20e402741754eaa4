/*
 * Loads one data table into an SPC chart control, adds marker lines to it, and routes the print
 * commands. SetData picks the columns for the primary, secondary and tertiary plots from the chart
 * type and range setting. When the statistics report subgroups, it also builds a tab-separated
 * group statistics table and writes each group's control limits as the rows are added. It then
 * adds one sample record per row, pads a non-time axis with placeholder records, and sets the
 * x-axis labels and margin. drawPartChanged and drawAnchorLines find rows where the part changes,
 * anchor rows or group starts, and pass each one to drawVLine, which draws a vertical line on
 * every visible plot. The print handlers send each request to the first chart view that exists
 * through one shared ChartPrint object, or else to the first table or list view that exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections;
using SelroVo;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        #region Protected Methods

        /// <summary>
        /// Does nothing when chtFamily is null. subSize is the number of raw value columns read per
        /// row, DATA1 through DATAn, and statIndex selects which statistics set supplies the
        /// subgroup size and group limits. double.MaxValue stands for "no value" throughout: empty
        /// cells, missing limits and placeholder records all carry it.
        /// </summary>
        private void SetData(SPCChartBase spc1, DataTable dt, int subSize, int statIndex = 0)
        {
            if (chtFamily != null)
            {
                // Stays empty unless the subgroup branch below runs, and the per-row limit code
                // checks groups.Count > 0. So the limit handles below are dereferenced only when
                // this list was filled from GroupLimits.
                var groups = new List<JalleRio.Group>();
                // Index of the group whose limits apply to the current row. It only moves forward,
                // and only when the next row is flagged as a new group.
                int grpCount = 0;
                var dtformatStr = string.Empty;
                // One calendar object is reused for every record, so its value must be set right
                // before each AddNewSampleRecord call.
                var t = new ChartCalendar();
                var cxsColName = JalleRio.VDataColumn.Note.ToString();
                var dTimeColName = JalleRio.VDataColumn.DATETIME.ToString();
                var chgImgColName = JalleRio.VDataColumn.RTF.ToString();
                // When the Note column exists, each record gets the row's trimmed note text and a
                // color from the RTF column. Otherwise it gets empty text and a transparent color.
                var hasCxs = dt.Columns.Contains(cxsColName);

                // These nine handles are assigned only in the subgroup branch and stay null on
                // every other path.
                SPCControlPlotObjectData primaryUCLCtlChart = null;
                SPCControlPlotObjectData secondaryUCLCtlChart = null;
                SPCControlPlotObjectData tertiaryUCLCtlChart = null;

                SPCControlPlotObjectData primaryCSLCtlChart = null;
                SPCControlPlotObjectData secondaryCSLCtlChart = null;
                SPCControlPlotObjectData tertiaryCSLCtlChart = null;

                SPCControlPlotObjectData primaryLCLCtlChart = null;
                SPCControlPlotObjectData secondaryLCLCtlChart = null;
                SPCControlPlotObjectData tertiaryLCLCtlChart = null;

                string yCol = string.Empty;
                string yCol2 = string.Empty;
                string yCol3 = string.Empty;
                // yCol feeds the primary plot, yCol2 the secondary and yCol3 the tertiary. An
                // empty name means that plot gets double.MaxValue for every row.
                switch (chtEnum)
                {
                    // P charts plot only the P column, with no secondary or tertiary value.
                    case JalleRio.ChartType.XBarPChart: yCol = JalleRio.VDataColumn.P.ToString(); break;
                    case JalleRio.ChartType.IXRTimeChart: yCol = JalleRio.VDataColumn.XBarR.ToString(); yCol2 = JalleRio.VDataColumn.RR.ToString(); break;
                    // Only this path clears the extra text table and replaces its color list, and
                    // only this path can load group limits.
                    default:
                        int gs = 0;
                        spc1.ExtraArray.Clear();
                        spc1.ExtraArrayColor = new ArrayList();

                        // IsStatInt fills gs by reference. The statistics table and group limits
                        // are used only when the subgroup size is above 1.
                        if (chtFamily.IsStatInt(statIndex, JalleRio.VStatItem.GroupSS, ref gs)
                            && gs > 1)
                        {
                            spc1.extraArrayFont = chartOptions.GetTableFont(JalleRio.TableFonts.StatTable);
                            groups = (List<JalleRio.Group>)chtFamily.GroupLimits(statIndex);
                            var groupDT = JalleRio.Group.GroupDataTable(this.chtEnum, cfg, (JalleRio.VStats)chtFamily.StatsObj(statIndex), statLabels, false);

                            // The first entry is the header: the column captions joined by tabs.
                            // Each data row then adds one entry. For example, columns Group and
                            // Mean with a row ("A", 2.5) and two decimals give "Group\tMean" and
                            // then "A\t2.50".
                            string dataStr = string.Empty;
                            // Header row...
                            foreach (DataColumn c in groupDT.Columns)
                            {
                                if (dataStr.Length > 0) { dataStr += "\t"; }
                                dataStr += c.Caption.Trim();
                            }
                            spc1.ExtraArray.Add(dataStr);
                            spc1.ExtraArrayColor.Add(Color.Black);

                            // The number of decimals from the statistics is appended to "F". For
                            // example, 3 gives "F3", and 1.23456 formats as "1.235".
                            string strFormat = "F" + chtFamily.StatStr(statIndex, JalleRio.VStatItem.Std_NUMDEC);
                            foreach (DataRow r in groupDT.Rows)
                            {
                                dataStr = string.Empty;
                                for (int col = 0; col < groupDT.Columns.Count; col++)
                                {
                                    if (dataStr.Length > 0) { dataStr += "\t"; }
                                    // Ints and strings are copied as text, and doubles use the
                                    // fixed-decimal format. A cell of any other type adds no text.
                                    if (r[col] is int
                                        || r[col] is string)
                                    {
                                        dataStr += r[col].ToString().Trim();
                                    }
                                    else if (r[col] is double)
                                    {
                                        dataStr += ((double)r[col]).ToString(strFormat);
                                    }
                                }
                                spc1.ExtraArray.Add(dataStr);
                                // The header line is black, and each data line uses the statistics
                                // table's configured fore color, so both lists stay the same
                                // length.
                                spc1.ExtraArrayColor.Add(chartOptions.GetTableForeColor(JalleRio.TableFonts.StatTable));
                            }
                            // Index 2 goes to the handles named UCL, 1 to LCL and 0 to CSL. The
                            // per-row loop writes group values through exactly these names.
                            primaryUCLCtlChart = spc1.PrimaryChart.GetControlLimitData(2);
                            primaryLCLCtlChart = spc1.PrimaryChart.GetControlLimitData(1);
                            primaryCSLCtlChart = spc1.PrimaryChart.GetControlLimitData(0);

                            secondaryUCLCtlChart = spc1.SecondaryChart.GetControlLimitData(2);
                            secondaryLCLCtlChart = spc1.SecondaryChart.GetControlLimitData(1);
                            secondaryCSLCtlChart = spc1.SecondaryChart.GetControlLimitData(0);
                            tertiaryUCLCtlChart = spc1.TertiaryChart.GetControlLimitData(2);
                            tertiaryLCLCtlChart = spc1.TertiaryChart.GetControlLimitData(1);
                            tertiaryCSLCtlChart = spc1.TertiaryChart.GetControlLimitData(0);

                            // With no groups, every limit line of the primary plot is set to
                            // double.MaxValue. The secondary and tertiary sets are set only when
                            // all three of their handles exist.
                            if (groups.Count == 0)
                            {
                                primaryUCLCtlChart.LimitValue = primaryLCLCtlChart.LimitValue = primaryCSLCtlChart.LimitValue = double.MaxValue;
                                if (secondaryUCLCtlChart != null
                                    && secondaryLCLCtlChart != null
                                    && secondaryCSLCtlChart != null)
                                {
                                    secondaryUCLCtlChart.LimitValue = secondaryLCLCtlChart.LimitValue = secondaryCSLCtlChart.LimitValue = double.MaxValue;
                                }
                                if (tertiaryUCLCtlChart != null
                                    && tertiaryLCLCtlChart != null
                                    && tertiaryCSLCtlChart != null)
                                {
                                    tertiaryUCLCtlChart.LimitValue = tertiaryLCLCtlChart.LimitValue = tertiaryCSLCtlChart.LimitValue = double.MaxValue;
                                }
                            }

                            // A group whose lower and upper limits are equal has both cleared to
                            // null. The per-row code then writes double.MaxValue for them. For
                            // example, LCLx = UCLx = 5.0 leaves no x limits drawn for that group.
                            for (int j = 0; j < groups.Count; j++)
                            {
                                if (groups[j].LCLx.HasValue
                                    && groups[j].LCLx is double
                                    && groups[j].UCLx.HasValue
                                    && groups[j].UCLx is double)
                                {
                                    if (groups[j].LCLx.Value == groups[j].UCLx.Value)
                                    {
                                        groups[j].LCLx = null;
                                        groups[j].UCLx = null;
                                    }
                                }
                                if (groups[j].LCLr.HasValue
                                    && groups[j].LCLr is double
                                    && groups[j].UCLr.HasValue
                                    && groups[j].UCLr is double)
                                {
                                    if (groups[j].LCLr.Value == groups[j].UCLr.Value)
                                    {
                                        groups[j].LCLr = null;
                                        groups[j].UCLr = null;
                                    }
                                }
                                if (groups[j].LCLr2.HasValue
                                    && groups[j].LCLr2 is double
                                    && groups[j].UCLr2.HasValue
                                    && groups[j].UCLr2 is double)
                                {
                                    if (groups[j].LCLr2.Value == groups[j].UCLr2.Value)
                                    {
                                        groups[j].LCLr2 = null;
                                        groups[j].UCLr2 = null;
                                    }
                                }
                            }
                        }

                        // Most chart types plot XBar on the primary plot. The secondary column
                        // follows rangeChart: 1 gives MRange, 2 gives Sigma, and anything else
                        // gives Range. NP and NPP charts get no secondary column.
                        yCol = JalleRio.VDataColumn.XBar.ToString();
                        if (chtEnum != JalleRio.ChartType.NPChart
                            && chtEnum != JalleRio.ChartType.NPPChart)
                        {
                            if (this.rangeChart == 1) { yCol2 = JalleRio.VDataColumn.MRange.ToString(); }
                            else if (this.rangeChart == 2) { yCol2 = JalleRio.VDataColumn.Sigma.ToString(); }
                            else { yCol2 = JalleRio.VDataColumn.Range.ToString(); }
                        }
                        // This chart type always shows MRange on the tertiary plot. If rangeChart
                        // had already picked MRange for the secondary, the secondary falls back to
                        // Range so the two plots differ.
                        if (chtEnum == JalleRio.ChartType.SpcXBarMRRange)
                        {
                            yCol3 = JalleRio.VDataColumn.MRange.ToString();
                            if (yCol2 == JalleRio.VDataColumn.MRange.ToString()) { yCol2 = JalleRio.VDataColumn.Range.ToString(); }
                        }
                        break;
                }
                // A multi-chart type with MultChart above 3 replaces whatever the switch chose
                // with XBarR and RR.
                if (chtEnum == JalleRio.ChartType.SpcMultCharts && chartOptions.MultChart > 3)
                {
                    yCol = JalleRio.VDataColumn.XBarR.ToString();
                    yCol2 = JalleRio.VDataColumn.RR.ToString();
                }
                // On a time axis, only a one-row table gets an extra empty record, dated one day
                // before that row's DATETIME, or one day before now when the column is absent.
                if (bTimeAxis)
                {
                    if (dt.Rows.Count == 1)
                    {
                        if (dt.Columns.Contains(dTimeColName))
                        { t.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[0][dTimeColName].ToString()).AddDays(-1)); }
                        else { t.SetDateTimeValue(DateTime.Now.AddDays(-1)); }
                        DoubleArray dataArray = new DoubleArray();
                        for (int dataIndex = 1; dataIndex <= subSize; dataIndex++) { dataArray.Add(double.MaxValue); }
                        spc1.ChartData.AddNewSampleRecord(t, dataArray, string.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
                    }
                }
                else
                {
                    // On a non-time axis, the data is always preceded by an empty record with a
                    // fixed date string. The first real row is therefore the second record.
                    t.SetDateTimeValue(HSIStrings.StrToDate("1980010101010000"));
                    DoubleArray dataArray = new DoubleArray();
                    for (int dataIndex = 1; dataIndex <= subSize; dataIndex++) { dataArray.Add(double.MaxValue); }
                    spc1.ChartData.AddNewSampleRecord(t, dataArray, string.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var dataArray = new DoubleArray();
                    // Without a DATETIME column, every row is stamped with the current time.
                    if (dt.Columns.Contains(dTimeColName))
                    { t.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[i][dTimeColName].ToString())); }
                    else { t.SetDateTimeValue(DateTime.Now); }
                    // Only a boxed double cell plots. DBNull, ints and strings all become
                    // double.MaxValue through GetPlotPoint.
                    double y = GetPlotPoint(dt.Rows[i][yCol]);
                    double y2 = double.MaxValue;
                    double y3 = double.MaxValue;
                    if (yCol2.Length > 0) { y2 = GetPlotPoint(dt.Rows[i][yCol2]); }
                    if (yCol3.Length > 0) { y3 = GetPlotPoint(dt.Rows[i][yCol3]); }
                    // A missing DATAn column or a DBNull cell becomes double.MaxValue. Any other
                    // cell goes through its string form, so text that isn't a number throws
                    // FormatException.
                    for (int dataIndex = 1; dataIndex <= subSize; dataIndex++)
                    {
                        if (!dt.Columns.Contains("DATA" + dataIndex)
                            || dt.Rows[i]["DATA" + dataIndex] is DBNull)
                        {
                            dataArray.Add(double.MaxValue);
                        }
                        else { dataArray.Add(Convert.ToDouble(dt.Rows[i]["DATA" + dataIndex].ToString())); }
                    }
                    if (hasCxs)
                    {
                        // The change-point value comes from the RTF column parsed as an int. When
                        // that column is absent it is 0, and GetRTFColor still receives 0.
                        int rowChgPt = 0;
                        if (dt.Columns.Contains(chgImgColName))
                        { rowChgPt = Convert.ToInt32(dt.Rows[i][chgImgColName].ToString()); }

                        spc1.ChartData.AddNewSampleRecord(t, dataArray, dt.Rows[i][cxsColName].ToString().Trim(),
                        y, y2, y3, chtFamily.GetRTFColor(rowChgPt));
                    }
                    else
                    {
                        spc1.ChartData.AddNewSampleRecord(t, dataArray, string.Empty,
                        y, y2, y3, Color.Transparent);
                    }
                    // Writes the current group's limits for this row into the limit handles
                    // fetched in the subgroup branch.
                    if (groups != null
                        && groups.Count > 0)
                    {
                        // grpCount moves on when the following row has NewGroup equal to "True".
                        // That happens before this row's limits are written, so the row just
                        // before a group start already gets the next group's limits. For example,
                        // if row 3 starts group 1, row 2 uses groups[1]. More flagged rows than
                        // groups makes groups[grpCount] throw.
                        if (i < dt.Rows.Count - 1
                            && dt.Columns.Contains("NewGroup")
                            && dt.Rows[i + 1]["NewGroup"].ToString() == Boolean.TrueString)
                        { grpCount++; }
                        // Each limit that is null is written as double.MaxValue, so that group
                        // draws no line at that level.
                        if (groups[grpCount].LCLx.HasValue
                            && groups[grpCount].LCLx is double)
                        { primaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].LCLx.Value); }
                        else { primaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                        if (groups[grpCount].Mean.HasValue
                            && groups[grpCount].Mean is double)
                        { primaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].Mean.Value); }
                        else { primaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                        if (groups[grpCount].UCLx.HasValue
                            && groups[grpCount].UCLx is double)
                        { primaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].UCLx.Value); }
                        else { primaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                        // The two sets of range limits are split by plot. When rangeChart is 1 or
                        // the group's subgroup size is 1, the r2 limits go to the tertiary plot
                        // and the r limits to the secondary. Otherwise the two are swapped.
                        if (chtEnum == JalleRio.ChartType.SpcXBarMRRange)
                        {
                            if ((this.rangeChart == 1)
                                || (groups[grpCount].GroupSS == 1))
                            {
                                if (groups[grpCount].LCLr2.HasValue
                                    && groups[grpCount].LCLr2 is double)
                                { tertiaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].LCLr2.Value); }
                                else { tertiaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].RBar2.HasValue
                                    && groups[grpCount].RBar2 is double)
                                { tertiaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].RBar2.Value); }
                                else { tertiaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].UCLr2.HasValue
                                    && groups[grpCount].UCLr2 is double)
                                { tertiaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].UCLr2.Value); }
                                else { tertiaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].LCLr.HasValue
                                    && groups[grpCount].LCLr is double)
                                { secondaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].LCLr.Value); }
                                else { secondaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].RBar.HasValue
                                    && groups[grpCount].RBar is double)
                                { secondaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].RBar.Value); }
                                else { secondaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].UCLr.HasValue
                                    && groups[grpCount].UCLr is double)
                                { secondaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].UCLr.Value); }
                                else { secondaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }
                            }
                            else
                            {
                                if (groups[grpCount].LCLr2.HasValue
                                    && groups[grpCount].LCLr2 is double)
                                { secondaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].LCLr2.Value); }
                                else { secondaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].RBar2.HasValue
                                    && groups[grpCount].RBar2 is double)
                                { secondaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].RBar2.Value); }
                                else { secondaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].UCLr2.HasValue
                                    && groups[grpCount].UCLr2 is double)
                                { secondaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].UCLr2.Value); }
                                else { secondaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].LCLr.HasValue
                                    && groups[grpCount].LCLr is double)
                                { tertiaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].LCLr.Value); }
                                else { tertiaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].RBar.HasValue
                                    && groups[grpCount].RBar is double)
                                { tertiaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].RBar.Value); }
                                else { tertiaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                                if (groups[grpCount].UCLr.HasValue
                                    && groups[grpCount].UCLr is double)
                                { tertiaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].UCLr.Value); }
                                else { tertiaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }
                            }
                        }
                        else if (secondaryChart)
                        {
                            // For other chart types with a secondary plot, only the r limits are
                            // written, to the secondary plot. The tertiary plot gets no per-row
                            // limits.
                            if (groups[grpCount].LCLr.HasValue
                                && groups[grpCount].LCLr is double)
                            { secondaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].LCLr.Value); }
                            else { secondaryLCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                            if (groups[grpCount].RBar.HasValue
                                && groups[grpCount].RBar is double)
                            { secondaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].RBar.Value); }
                            else { secondaryCSLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }

                            if (groups[grpCount].UCLr.HasValue
                                && groups[grpCount].UCLr is double)
                            { secondaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(groups[grpCount].UCLr.Value); }
                            else { secondaryUCLCtlChart.ControlLimitRecord.SetControlLimitValue(double.MaxValue); }
                        }
                    }

                    // When labels are off, with a nonzero frequency and no rotation, only the
                    // label modes are set, on the first row. No axis strings are added at all.
                    if (chartOptions.XLabel == 0
                        && chartOptions.LabelFrequency != 0
                        && chartOptions.LabelAngle == 0)
                    {
                        if (i == 0)
                        {
                            spc1.XAxisOverlapLabelMode = 3;
                            spc1.XAxisStringLabelMode = 0;
                        }
                    }
                    else
                    {
                        // On this path the first row first adds one header string: a date format,
                        // a column header or an empty string. Every row then adds its own label.
                        // The axis string list therefore holds one header followed by one entry
                        // per data row.
                        if (i == 0)
                        {
                            // Label frequency 1 maps to overlap mode 2, 2 maps to 1, and 3 maps to
                            // 0. Zero and any other value give mode 3.
                            switch (chartOptions.LabelFrequency)
                            {
                                case 1: spc1.XAxisOverlapLabelMode = 2; break;
                                case 2: spc1.XAxisOverlapLabelMode = 1; break;
                                case 3: spc1.XAxisOverlapLabelMode = 0; break;
                                case 0:
                                default: spc1.XAxisOverlapLabelMode = 3; break;
                            }
                            spc1.XAxisLabelRotation = chartOptions.LabelAngle;
                            spc1.XAxisStringLabelMode = 2;
                            // A time axis forces the date-format header even when XLabel is 2. The
                            // per-row labels below still follow XLabel only.
                            if (chartOptions.XLabel == 1
                                || bTimeAxis == true)
                            {
                                dtformatStr = this.buildDTFormatStr();
                                spc1.XAxisCustomDateTimeFormatString = dtformatStr;
                                spc1.ChartData.AddAxisUserDefinedString(dtformatStr);
                            }
                            else
                            {
                                if (chartOptions.XLabel == 2)
                                {
                                    spc1.XAxisStringLabelMode = 2;
                                    // The header is the display name of the user-defined column
                                    // "UDL" plus TraceLabel, looked up in the chart configuration.
                                    spc1.ChartData.AddAxisUserDefinedString(
                                        HSIStrings.DataColumnHeader(("UDL" + chartOptions.TraceLabel).ToString(),
                                                       JalleRio.DataColumnType.chartCfg, this.cfg));
                                }
                                else
                                {
                                    spc1.ChartData.AddAxisUserDefinedString(string.Empty);
                                }
                            }
                        }
                        // Each row adds a label: with XLabel 1, its timestamp in the DispSegments
                        // format; with 2, its trace text; otherwise its 1-based position, so row i
                        // = 0 gets "1".
                        if (chartOptions.XLabel == 1)
                        { spc1.ChartData.AddAxisUserDefinedString(t.ToString(dtformatStr)); }
                        else if (chartOptions.XLabel == 2)
                        {
                            spc1.ChartData.AddAxisUserDefinedString(
                                        buildTraceLabel(dt, i));
                        }
                        else
                        { spc1.ChartData.AddAxisUserDefinedString((i + 1).ToString()); }
                    }
                }

                // A non-time axis also ends with an empty record with a fixed date string, so the
                // real rows sit between two placeholders.
                if (!bTimeAxis)
                {
                    DateTime addDate = HSIStrings.StrToDate("2080010101010000");
                    t.SetDateTimeValue(addDate);
                    DoubleArray dataArray2 = new DoubleArray();
                    for (int dataIndex = 1; dataIndex <= subSize; dataIndex++) { dataArray2.Add(double.MaxValue); }
                    spc1.ChartData.AddNewSampleRecord(t, dataArray2, string.Empty, double.MaxValue, double.MaxValue, double.MaxValue, Color.Transparent);
                }

                // Sizes InterGraphMargin from how much room the x-axis labels take, measured with
                // the primary plot's axis font.
                if (chartOptions.XLabel != 0)
                {
                    // This string is used for determing X Axis Margin around the chart
                    string labelSize = "1";
                    // For rotated labels, the longest axis string is measured. Otherwise the
                    // single character "1" is measured.
                    if (spc1.XAxisLabelRotation > 0 && spc1.XAxisLabelRotation < 360)
                    {
                        StringArray b = spc1.ChartData.axisUserDefinedStrings;

                        // Keeps the first string with the most characters. Starting from "1" means
                        // strings of one character or less never replace it.
                        for (int x = 0; x < b.Length; x++)
                        {
                            if (labelSize.Length < b[x].Length)
                            {
                                labelSize = b[x];
                            }
                        }

                        StringLabel labelSizeHelper = new StringLabel(spc1.PrimaryChart.PPhysTransform1, spc1.PrimaryChart.XAxisLab.GetTextFont(), labelSize, 0, 0, 1);
                        labelSizeHelper.ChartObjScale.SetCurrentFont(spc1.PrimaryChart.XAxisLab.GetTextFont());
                        labelSizeHelper.ResizeMultiplier = spc1.resizeMultiplier;
                        labelSizeHelper.GetResizedTextFont();

                        // if its angled enough that it's a wide number. Pure breadth is hard to test as a max box size of 100 
                        // doesn't seem to output the same ratio as a real X Axis value.
                        double labelWidth = labelSizeHelper.GetTextSizeX(spc1.CreateGraphics(), 0);

                        // Near-vertical angles, above 45 and below 136 or above 226 and below 315,
                        // count the full text width. Other angles count half of it. For example,
                        // width 60 and client height 400 give 0.03 + 0.15 = 0.18 at 90 degrees,
                        // and 0.105 at 30 degrees.
                        double factor = .5;
                        if ((spc1.XAxisLabelRotation > 45 && spc1.XAxisLabelRotation < 136) ||
                            (spc1.XAxisLabelRotation > 226 && spc1.XAxisLabelRotation < 315))
                        {
                            factor = 1;
                        }

                        // The margin changes only when the label plus 100 pixels fits within the
                        // control's height. Otherwise the previous margin stays.
                        if (labelWidth + 100 < spc1.ClientSize.Height)
                        {
                            spc1.InterGraphMargin = 0.03 + labelWidth / spc1.ClientSize.Height * factor;
                        }
                    }
                    else
                    {
                        StringLabel labelSizeHelper = new StringLabel(spc1.PrimaryChart.PPhysTransform1, spc1.PrimaryChart.XAxisLab.GetTextFont(), labelSize, 0, 0, 1);
                        labelSizeHelper.ChartObjScale.SetCurrentFont(spc1.PrimaryChart.XAxisLab.GetTextFont());

                        // Without rotation only the text height matters, so the margin becomes
                        // 0.03 plus that height as a fraction of the client height.
                        double labelWidth = labelSizeHelper.GetTextSizeY(spc1.CreateGraphics(), 0);

                        if (labelWidth + 100 < spc1.ClientSize.Height)
                        {
                            spc1.InterGraphMargin = (0.03 + labelWidth / spc1.ClientSize.Height);
                        }
                    }
                }

                // SmartLimits mode 2 overrides any margin computed above.
                if (chartOptions.SmartLimits == 2)
                {
                    spc1.InterGraphMargin = .02;
                }
            }
        }

        /// <summary>
        /// Returns the cell's value only when it holds a boxed double. Any other object, including
        /// DBNull and int, gives double.MaxValue.
        /// </summary>
        private static double GetPlotPoint(object col)
        {
            if (col is double)
            {
                return Convert.ToDouble(col.ToString());
            }

            return double.MaxValue;
        }
        /// <summary>
        /// The date format is the DispSegments option returned unchanged.
        /// </summary>
        private string buildDTFormatStr()
        {
            string t = chartOptions.DispSegments;
            return t;
        }

        /// <summary>
        /// Reads the row's user-defined column "UDL" plus TraceLabel, trimmed. When that column is
        /// absent the label is an empty string.
        /// </summary>
        private string buildTraceLabel(DataTable dt, int index)
        {
            string t = string.Empty;
            string trkey = string.Empty;

            trkey = "UDL" + chartOptions.TraceLabel.ToString();
            if (trkey.Length > 0 && dt.Columns.Contains(trkey))
            {
                t = dt.Rows[index][trkey].ToString().Trim();
                // Style 1 keeps the first TraceLen characters and style 2 the last. Style 0 and
                // any other value keep the whole trimmed text.
                switch (chartOptions.TraceStyle)
                {
                    case 1: t = HSIStrings.Left(t, chartOptions.TraceLen); break;
                    case 2: t = HSIStrings.Right(t, chartOptions.TraceLen); break;
                    case 0:
                    default:
                        break;
                }
            }
            return t;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Draws a part-change line before each row whose PARTNO text differs from the row above
        /// it. The x position is the row index plus addBlank. For example, part numbers A, A, B
        /// with addBlank 1 give one line at x = 3.
        /// </summary>
        private void drawPartChanged(SPCChartBase spc1, DataTable dt, int addBlank)
        {
            var lineIndex = new List<int>();
            if (chtFamily != null)
            {
                var partchangedcol = JalleRio.VDataColumn.PARTNO.ToString();
                if (dt.Columns.Contains(partchangedcol))
                {
                    var maxObj = dt.Compute("Max(" + partchangedcol + ")", "");
                    var minObj = dt.Compute("Min(" + partchangedcol + ")", "");
                    if ((maxObj == minObj) == false)
                    {
                        // Starts at row 1 because each row is compared with the one before it. The
                        // comparison uses the values' string forms.
                        for (int index = 1; index < dt.Rows.Count; index++)
                        {
                            if (dt.Rows[index][partchangedcol].ToString() !=
                                dt.Rows[index - 1][partchangedcol].ToString())
                            {
                                lineIndex.Add(index + addBlank);
                            }
                        }
                    }
                }
            }
            // Every line found is drawn as type "p", which uses the part line's color, width and
            // style.
            foreach (int vdx in lineIndex)
            {
                drawVLine(spc1, vdx, "p", dt);
            }
        }

        /// <summary>
        /// Clears the group tick labels on every call. A subgroup size of 1 or more draws group
        /// lines. Otherwise lines are drawn at rows whose Anchor column is true.
        /// </summary>
        private void drawAnchorLines(SPCChartBase spc1, DataTable dt, int addBlank, int statIndex = 0)
        {
            spc1.groupAxisLabels.userTickStrings.Clear();
            if (chtFamily != null)
            {
                int groupSS = 0;

                if (chtFamily.IsStatInt(statIndex, JalleRio.VStatItem.GroupSS, ref groupSS)
                    && groupSS >= 1)
                {
                    drawGroupLines(spc1, dt, addBlank, statIndex);
                }
                else
                {
                    var lineIndex = new List<int>();
                    var anchorcol = JalleRio.VDataColumn.Anchor.ToString();
                    if (dt.Columns.Contains(anchorcol))
                    {
                        // Each anchor row's RowIndex must hold a boxed int for the cast. The line
                        // sits at that index plus addBlank.
                        DataRow[] anchorRows = dt.Select(anchorcol + " = true");
                        foreach (DataRow r in anchorRows)
                        {
                            lineIndex.Add((int)r[JalleRio.VDataColumn.RowIndex.ToString()] + addBlank);
                        }
                    }
                    for (int vdx = 0; vdx < lineIndex.Count; vdx++)
                    {
                        drawVLine(spc1, lineIndex[vdx], "a", dt);
                    }
                }
            }
        }

        /// <summary>
        /// Each NewGroup row starts group k+1, so its label comes from groups[groupOffset], where
        /// offset 1 is the second group. The first group's label is placed at x = 0. Rows beyond
        /// the count of groups get a line but no label.
        /// </summary>
        private void drawGroupLines(SPCChartBase spc1, DataTable dt, int addBlank, int statIndex)
        {
            // Rows are selected in RowIndex order, so lineIndex and groupName line up with the
            // order of the groups.
            var lineIndex = new List<int>();
            var groupName = new List<string>();
            int groupOffset = 1;
            var groups = (List<JalleRio.Group>)this.chtFamily.GroupLimits(statIndex);

            var groupIDcol = JalleRio.VDataColumn.NewGroup.ToString();
            if (dt.Columns.Contains(groupIDcol))
            {
                DataRow[] anchorRows = dt.Select(groupIDcol + " = true",
                    JalleRio.VDataColumn.RowIndex.ToString());
                foreach (DataRow r in anchorRows)
                {
                    lineIndex.Add((int)r[JalleRio.VDataColumn.RowIndex.ToString()] + addBlank);
                    if (groups.Count > groupOffset)
                    {
                        groupName.Add(groups[groupOffset].GroupID);
                    }
                    groupOffset++;
                }
            }
            // The same group-label font is applied to the label text, its scale and, below, the
            // group tooltips.
            spc1.groupAxisLabels.SetTextFont(chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels));
            spc1.groupAxisLabels.SetColor(chartOptions.GetChartFontColor(JalleRio.ChartFonts.GrpLabels));
            spc1.groupAxisLabels.ChartObjScale.SetCurrentFont(chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels));
            Font GroupToolTipFont=null;
            if (chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Size == chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Size &&
                chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Size == chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Size)
            {
                GroupToolTipFont = chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels);
            }
            else
            {
                float tempsize=Math.Max(chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Size,chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Size);
                tempsize=Math.Max(tempsize,chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Size);
                GroupToolTipFont = new Font(chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Name,
                    tempsize,
                    chartOptions.GetChartFont(JalleRio.ChartFonts.GrpLabels).Style);
            }
            // The tooltip font is the group-label font whenever the condition above holds, and
            // otherwise a copy at the largest of the compared sizes.
            spc1.groupAxisLabels.GroupToolTipFont = GroupToolTipFont;
            // Sparklines get the group lines but no group labels. The first group's label sits at
            // x = 0 because no line precedes it.
            if (groups.Count > 0 && !(spc1 is SparkLine))
            { spc1.groupAxisLabels.userTickStrings.Add(0, groups[0].GroupID); }
            for (int vdx = 0; vdx < lineIndex.Count; vdx++)
            {
                drawVLine(spc1, lineIndex[vdx], "a", dt);
                if (groupName.Count > vdx && !(spc1 is SparkLine))
                { spc1.groupAxisLabels.userTickStrings.Add(lineIndex[vdx], groupName[vdx]); }
            }
        }

        /// <summary>
        /// Draws one vertical segment on each visible plot, spanning that plot's MinY to MaxY as
        /// they stand when called. lineType "p" uses the part line settings, and any other value
        /// uses the anchor line settings.
        /// </summary>
        private void drawVLine(SPCChartBase spc1, int xvalue, string lineType, DataTable dt)
        {
            // On a time axis the x position comes from the row's DATETIME. In that case xvalue
            // indexes dt directly, so it must already be a valid row index.
            double[] yvalue = new double[2] { spc1.PrimaryChart.MinY, spc1.PrimaryChart.MaxY };
            double[] xvalues = null;
            // On a time axis the x value is the row's DATETIME in calendar milliseconds. Otherwise
            // it is xvalue itself, so the caller's addBlank offset carries through.
            if (bTimeAxis)
            {
                var t = new ChartCalendar();
                t.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[xvalue][JalleRio.VDataColumn.DATETIME.ToString()].ToString()));
                xvalues = new double[2] { t.GetCalendarMsecs(), t.GetCalendarMsecs() };
            }
            else
            {
                xvalues = new double[2] { xvalue, xvalue };
            }
            ChartAttribute attribute = null;
            PhysicalTransform pTrans = null;
            SimpleDataset data = new SimpleDataset("Primary FH High Limit", xvalues, yvalue);
            if (lineType == "p")
            {
                attribute = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Part), chartOptions.GetLineWidth(JalleRio.Lines.Part), chartOptions.GetLineType(JalleRio.Lines.Part));
            }
            else
            {
                attribute = new ChartAttribute(chartOptions.GetLineColor(JalleRio.Lines.Anchor), chartOptions.GetLineWidth(JalleRio.Lines.Anchor), chartOptions.GetLineType(JalleRio.Lines.Anchor));
            }
            // The primary and secondary lines depend on their visibility flags. The tertiary line
            // is drawn for the XBar MR Range chart type whatever the flags.
            if (primaryChart)
            {
                SimpleLinePlot plot = new SimpleLinePlot(spc1.PrimaryChart.PPhysTransform1, data, attribute);
                spc1.AddPostChartObject(plot);
            }

            if (secondaryChart)
            {
                yvalue[0] = spc1.SecondaryChart.MinY;
                yvalue[1] = spc1.SecondaryChart.MaxY;
                SimpleDataset data2 = new SimpleDataset("Secondary FH High Limit", xvalues, yvalue);
                SimpleLinePlot plot2 = new SimpleLinePlot(spc1.SecondaryChart.PPhysTransform1, data2, attribute);
                spc1.AddPostChartObject(plot2);
            }

            if (chtEnum == JalleRio.ChartType.SpcXBarMRRange)
            {
                yvalue[0] = spc1.TertiaryChart.MinY;
                yvalue[1] = spc1.TertiaryChart.MaxY;
                SimpleDataset data2 = new SimpleDataset("Tertiary FH High Limit", xvalues, yvalue);
                SimpleLinePlot plot2 = new SimpleLinePlot(spc1.TertiaryChart.PPhysTransform1, data2, attribute);
                spc1.AddPostChartObject(plot2);
            }
        }

        /// <summary>
        /// The print object is created once, in silent mode, and later calls only point it at the
        /// current chart view.
        /// </summary>
        private void setPrintObj(ChartView cv)
        {
            if (printobj == null)
            {
                printobj = new ChartPrint(cv, ChartMsg.SilentMode);
            }
            else
            {
                printobj.PrintChartView = cv;
            }
        }

        /// <summary>
        /// Returns the first chart view that exists, checked in a fixed priority order, or null
        /// when none has been created.
        /// </summary>
        private ChartView setChartView()
        {
            if (spcCC != null) { return spcCC; }
            else if (spcH != null) { return spcH; }
            else if (spcNPP != null) { return spcNPP; }
            else if (spcP != null) { return spcP; }
            else if (spcOEE != null) { return spcOEE; }
            else if (spcMCC != null) { return spcMCC; }
            else if (spcMCCC != null) { return spcMCCC; }
            else if (spcPC != null) { return spcPC; }
            else if (spcBW != null) { return spcBW; }
            else if (noDataChart != null) { return noDataChart; }
            else if (spcSP != null) { return spcSP; }
            else if (pairedSample != null) { return pairedSample; }
            return null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// A chart view's print and extra indexes are reset to 0 before page setup. Without a chart
        /// view, the first table or list view that exists handles the request.
        /// </summary>
        public void PageSetup(object sender, EventArgs e)
        {
            ChartView cv = setChartView();
            if (cv != null)
            {
                setPrintObj(cv);
                cv.printIndex = 0;
                cv.extraIndex = 0;
                printobj.PageSetupItem(sender, e);
            }
            else if (dataTbl != null) { dataTbl.PageSetup(); }
            else if (statsList != null) { statsList.PageSetup(); }
            else if (noDataList != null) { noDataList.PageSetup(); }
            else if (dtNote != null) { dtNote.PageSetup(); }
            else if (dashboard != null) { dashboard.PageSetup(); }
        }

        /// <summary>
        /// Same routing as PageSetup, but a chart view opens the printer dialog.
        /// </summary>
        public void PrinterSetup(object sender, EventArgs e)
        {
            ChartView cv = setChartView();
            if (cv != null)
            {
                setPrintObj(cv);
                cv.printIndex = 0;
                cv.extraIndex = 0;
                printobj.DoPrintDialog();
            }
            else if (dataTbl != null) { dataTbl.PrinterSetup(); }
            else if (statsList != null) { statsList.PrinterSetup(); }
            else if (noDataList != null) { noDataList.PrinterSetup(); }
            else if (dtNote != null) { dtNote.PrinterSetup(); }
            else if (dashboard != null) { dashboard.PrinterSetup(); }
        }

        /// <summary>
        /// While a chart preview runs, the parent form's background layout is None, and it is set
        /// back to Tile afterwards. The statistics list always goes with a chart view. For the data
        /// table it goes only when doStats is true, and null otherwise.
        /// </summary>
        public void PrintPreview(object sender, EventArgs e, bool doStats)
        {
            ChartView cv = setChartView();
            if (cv != null)
            {
                setPrintObj(cv);
                parentForm.BackgroundImageLayout = ImageLayout.None;
                cv.StatListPSAC = statsList;
                cv.printIndex = 0;
                cv.extraIndex = 0;
                printobj.PrintPreviewItem(sender, e);
                parentForm.BackgroundImageLayout = ImageLayout.Tile;
            }
            else if (dataTbl != null)
            {
                if (doStats) { dataTbl.StatListPSAC = statsList; }
                else { dataTbl.StatListPSAC = null; }
                dataTbl.PrintPreview();
            }
            else if (statsList != null) { statsList.PrintPreview(); }
            else if (noDataList != null) { noDataList.PrintPreview(); }
            else if (dtNote != null) { dtNote.PrintPreview(); }
            else if (dashboard != null) { dashboard.PrintPreview(); }
        }
        #endregion
    }
}
