/*
 * Builds System.Data.DataTable summaries of control-chart limits, one row per group, with captions
 * taken from the statistics objects. The first overload reads variable-data statistics from a
 * VStats object: it writes one row for all subgroups when no grouping exists, or one row per Group
 * from GroupLimits. It then drops the moving-range and subgroup-size columns when they add
 * nothing. The second overload reads attribute statistics from a DStats object, rescales and
 * sometimes complements the limits for yield and DPU charts, and merges neighbouring control-chart
 * rows that share limits. Group is the per-group record of limits, sizes and dates that the first
 * overload reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio
{
    /// <summary>
    /// One group of subgroups with its own limits; GroupDataTable copies each field that holds a
    /// value into the matching table column, and a null field leaves that cell empty.
    /// </summary>
    public class Group
    {
        /// <summary>
        /// Subgroup size for the group, written to the SubSize column; differing sizes across
        /// groups are what keep that column in the table.
        /// </summary>
        public int? GroupSS;
        public int GroupNumber;
        public double? Mean;
        public double? LCLx;
        public double? UCLx;
        /// <summary>
        /// Label shown in the GroupLabel column, converted with ToString when the row is built.
        /// </summary>
        public string GroupID;
        public double? LCLr;
        public double? RBar;
        public double? UCLr;
        /// <summary>
        /// The fields ending in 2 feed the moving-range columns (UCLmr, MRBar, LCLmr), and only for
        /// the SpcXBarMRRange chart type; the plain UCLr/RBar/LCLr fields feed the range columns.
        /// </summary>
        public double? LCLr2;
        public double? RBar2;
        public double? UCLr2;
        public double? LCLz;
        /// <summary>
        /// Low and high dates are copied unchanged into the LoDate and HiDate string columns when
        /// dates are requested.
        /// </summary>
        public long? LowDate;
        public long? HighDate;
        public int? XTotal;

        /// <summary>
        /// Get a data table of all xbar-r statleft values for the current specification
        /// </summary>
        /// <param name="chtType">ChartType enumerator</param>
        /// <param name="cfg">Spec settings to use</param>
        /// <param name="vStat">VStat object of statleft.</param>
        /// <param name="statLbl">statLabels object</param>
        /// <param name="addDates">Include high and low dates. True = include dates, false = don't include.</param>
        /// <returns></returns>
        public static System.Data.DataTable GroupDataTable(ChartType chtType, HSICfg cfg, VStats vStat, StatLabels statLbl, bool addDates)
        {
            // Column order matters: captions and row slots below are set by index, so indexes 0 to
            // 11 (and 12 and 13 for dates) must match these Add calls.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("GroupNumber", typeof(int));  // int
            dt.Columns.Add("GroupLabel", typeof(string));
            dt.Columns.Add("SubSize", typeof(int));
            dt.Columns.Add("UCLx", typeof(double));
            dt.Columns.Add("Mean", typeof(double));
            dt.Columns.Add("LCLx", typeof(double));
            dt.Columns.Add("UCLmr", typeof(double));
            dt.Columns.Add("MRBar", typeof(double));
            dt.Columns.Add("LCLmr", typeof(double));
            dt.Columns.Add("UCLr", typeof(double));
            dt.Columns.Add("RBar", typeof(double));
            dt.Columns.Add("LCLr", typeof(double));
            if (addDates == true)
            {  // user opted to include the high and low dates
                // The date columns sit at indexes 12 and 13 only because they are added after the
                // twelve fixed columns.
                dt.Columns.Add("HiDate", typeof(string));  // not a date in case CDQ/TTP/TBP sends a null date
                dt.Columns.Add("LoDate", typeof(string));  // not a date in case CDQ/TTP/TBP sends a null date
            }
            // Set when the statistics report no grouping, which forces the single-row path further
            // down.
            bool oneGroup = false;

            // Add column headings from numerical statleft statistics in column 0 to the data table.
            dt.Columns[0].Caption = ChartStr.Group;

            // Group Label
            Object o = vStat.StatValue(VStatItem.Retr_Group);
            // An int array or the value 1 gives the label column a start/end caption; 0 or null
            // means no grouping; any other value is handed to GroupText to make the caption.
            if (o is int[] || (o is int && (int)o == 1))
            {
                dt.Columns[1].Caption = ChartStr.StartEnd;
            }
            else if (o == null || (o is int && (int)o == 0))
            {  // group by no grouping specified. Just assume all subgroups are 1 group
                oneGroup = true;
            }
            else
            {
                dt.Columns[1].Caption = HSIStrings.GroupText(o, cfg);
            }

            // Captions for the X-bar columns come from the VStats labels, while the range captions
            // come from StatLabels with a digit count.
            dt.Columns[2].Caption = vStat.StatLabel(VStatItem.SubSize);
            dt.Columns[3].Caption = vStat.StatLabel(VStatItem.UCLx);
            dt.Columns[4].Caption = vStat.StatLabel(VStatItem.Mean);
            dt.Columns[5].Caption = vStat.StatLabel(VStatItem.LCLx);
            // The moving-range captions always use 2 as the digit count.
            dt.Columns[6].Caption = statLbl.LabelSPC(VStatItem.UCLr, 2);  // mR charts always start with whole numbers
            dt.Columns[7].Caption = statLbl.LabelSPC(VStatItem.RBar, 2);
            dt.Columns[8].Caption = statLbl.LabelSPC(VStatItem.LCLr, 2);
            // The range captions use 0 as the digit count unless the Std_RCHART statistic's string
            // form is exactly "2", in which case they use 1.
            int rChartDigits = 0;  // converting range values, so labels need to be that way
            if (vStat.StatValue(VStatItem.Std_RCHART).ToString() == "2")
            {
                rChartDigits = 1;
            }
            dt.Columns[9].Caption = statLbl.LabelSPC(VStatItem.UCLr, rChartDigits);
            dt.Columns[10].Caption = statLbl.LabelSPC(VStatItem.RBar, rChartDigits);
            dt.Columns[11].Caption = statLbl.LabelSPC(VStatItem.LCLr, rChartDigits);
            if (addDates == true)
            {
                // The date captions reuse LabelSPC with the same digit count as the range
                // captions.
                dt.Columns[12].Caption = statLbl.LabelSPC(VStatItem.HighDateRetrieved, rChartDigits);  // Not really a SPC statistic, but the function delivers the right format
                dt.Columns[13].Caption = statLbl.LabelSPC(VStatItem.LowDateRetrieved, rChartDigits);
            }

            int groups = 0;  // group count
            // DataGroups is counted only when it comes back as an int; any other type leaves
            // groups at 0, which also sends control to the single-row path.
            o = vStat.StatValue(VStatItem.DataGroups);
            if (o is int)
            {
                groups = (int)o;
            }

            // Single-row path: one row summarises every subgroup, filled directly from overall
            // VStats values.
            if (oneGroup == true || groups == 0)
            {
                // The row array is sized to the table so unset slots stay null and the cells end
                // up empty.
                Object[] dataRow = new Object[dt.Columns.Count];

                // only one group
                dataRow[0] = 1;
                // Label runs from the first to the last subgroup, for example "1-25" when
                // TotalSubgroups reports 25.
                dataRow[1] = "1-" + vStat.StatStr(VStatItem.TotalSubgroups);
                // Defaults to 1 when the SubSize statistic is not an int.
                int subSize = 1;  // group subsize
                o = vStat.StatValue(VStatItem.SubSize);
                if (o is int)
                {
                    subSize = (int)o;
                }
                dataRow[2] = subSize;
                o = vStat.StatValue(VStatItem.UCLx);
                // Each statistic is copied only when it is a double, so a missing or non-numeric
                // value leaves the cell empty rather than failing the type check.
                if (o is double)
                {
                    dataRow[3] = o;
                }
                o = vStat.StatValue(VStatItem.Mean);
                if (o is double)
                {
                    dataRow[4] = o;
                }
                o = vStat.StatValue(VStatItem.LCLx);
                if (o is double)
                {
                    dataRow[5] = o;
                }
                // On this path the moving-range columns hold the same UCLr, RBar and LCLr values
                // as the range columns, and they are filled only for the SpcXBarMRRange chart.
                if (chtType == ChartType.SpcXBarMRRange)
                {
                    o = vStat.StatValue(VStatItem.UCLr);
                    if (o is double)
                    {
                        dataRow[6] = o;
                    }
                    o = vStat.StatValue(VStatItem.RBar);
                    if (o is double)
                    {
                        dataRow[7] = o;
                    }
                    o = vStat.StatValue(VStatItem.LCLr);
                    if (o is double)
                    {
                        dataRow[8] = o;
                    }
                }
                o = vStat.StatValue(VStatItem.UCLr);
                if (o is double)
                {
                    dataRow[9] = o;
                }
                o = vStat.StatValue(VStatItem.RBar);
                if (o is double)
                {
                    dataRow[10] = o;
                }
                o = vStat.StatValue(VStatItem.LCLr);
                if (o is double)
                {
                    dataRow[11] = o;
                }
                if (addDates == true)
                {
                    // Date values are stored as returned, without a type check, into the string
                    // columns.
                    dataRow[12] = vStat.StatValue(VStatItem.HighDateRetrieved);
                    dataRow[13] = vStat.StatValue(VStatItem.LowDateRetrieved);
                }

                System.Data.DataRow dr = dt.Rows.Add(dataRow);
            }
            else
            {  // working with groups
                // Per-group path: one row for each Group in the list returned by GroupLimits,
                // numbered from 1 in list order.
                List<Group> gps = (List<Group>)vStat.GroupLimits();
                for (int cntGroup = 0; cntGroup < gps.Count; cntGroup++)
                {
                    Object[] dataRow = new Object[dt.Columns.Count];
                    dataRow[0] = cntGroup + 1;
                    // GroupID is used as the label, not the running number in column 0.
                    dataRow[1] = gps[cntGroup].GroupID.ToString();
                    // Each nullable field is written only when it has a value, leaving empty cells
                    // for missing limits.
                    if (gps[cntGroup].GroupSS is int) dataRow[2] = gps[cntGroup].GroupSS;
                    if (gps[cntGroup].UCLx is double) dataRow[3] = gps[cntGroup].UCLx;
                    if (gps[cntGroup].Mean is double) dataRow[4] = gps[cntGroup].Mean;
                    if (gps[cntGroup].LCLx is double) dataRow[5] = gps[cntGroup].LCLx;
                    // For SpcXBarMRRange the moving-range columns take the group's second set of
                    // range limits, and the range columns take the first set.
                    if (chtType == ChartType.SpcXBarMRRange)
                    {
                        if (gps[cntGroup].UCLr2 is double) dataRow[6] = gps[cntGroup].UCLr2;
                        if (gps[cntGroup].RBar2 is double) dataRow[7] = gps[cntGroup].RBar2;
                        if (gps[cntGroup].LCLr2 is double) dataRow[8] = gps[cntGroup].LCLr2;
                    }
                    if (gps[cntGroup].UCLr is double) dataRow[9] = gps[cntGroup].UCLr;
                    if (gps[cntGroup].RBar is double) dataRow[10] = gps[cntGroup].RBar;
                    if (gps[cntGroup].LCLr is double) dataRow[11] = gps[cntGroup].LCLr;
                    if (addDates == true)
                    {
                        dataRow[12] = gps[cntGroup].HighDate;
                        dataRow[13] = gps[cntGroup].LowDate;
                    }

                    System.Data.DataRow dr = dt.Rows.Add(dataRow);
                }
            }

            // The moving-range columns are filled only for SpcXBarMRRange, so every other chart
            // type loses them here, after the rows are added.
            if (chtType != ChartType.SpcXBarMRRange)
            {  // assume this is r-chart.  Remove columns.
                dt.Columns.Remove("UCLmr");
                dt.Columns.Remove("MRBar");
                dt.Columns.Remove("LCLmr");
            }

            // Compute returns DBNull on an empty table, so the int checks below keep SubSize in
            // that case.
            object iMax = dt.Compute("Max(SubSize)", "");
            object iMin = dt.Compute("Min(SubSize)", "");
            // Equal minimum and maximum, such as every row having size 5, means one constant size,
            // so the column is dropped; any variation, such as sizes 4 and 5, keeps it.
            if (iMin is int && iMax is int && (int)iMin == (int)iMax)
            {  // no variable subgroup sizes
                dt.Columns.Remove("SubSize");
            }

            return dt;
        }


        /// <summary>
        /// Get a data table of specified DMS stats for the current specification
        /// </summary>
        /// <param name="chtType">ChartType enumerator</param>
        /// <param name="dStat">DStat object fo statistics needed</param>
        /// <param name="dpuData">Is data in DPU format? 0=y, 1=n</param>
        /// <param name="dpuScale">Return DPU chart scaling in this format.</param>
        /// <returns></returns>
        public static System.Data.DataTable GroupDataTable(ChartType chtType, DStats dStat, int dpuData, int dpuScale)
        {
            // Five fixed columns; row arrays below are built with exactly five slots in this
            // order.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("GroupNumber", typeof(int));  // int
            dt.Columns.Add("GroupLabel", typeof(string));
            dt.Columns.Add("UCL", typeof(double));
            dt.Columns.Add("Mean", typeof(double));
            dt.Columns.Add("LCL", typeof(double));

            // Add column headings from numerical statleft statistics in column 0 to the data table.
            dt.Columns[0].Caption = ChartStr.Group;

            // Group Label
            if (chtType == ChartType.DmsControlChart)
            {
                // The DMS control chart gets a start/end label caption; every other chart type
                // takes the caption from the Retr_DPUGroup statistic.
                dt.Columns[1].Caption = ChartStr.StartEnd;
            }
            else
            {
                dt.Columns[1].Caption = dStat.StatStr(DStatItem.Retr_DPUGroup);
            }
            
            dt.Columns[2].Caption = dStat.StatLabel(DStatItem.UCL);
            dt.Columns[3].Caption = dStat.StatLabel(DStatItem.Mean);
            dt.Columns[4].Caption = dStat.StatLabel(DStatItem.LCL);

            // The single-row shortcut is used only when the overall UCL is a double; a control
            // chart whose UCL comes back in another form, such as a list, falls through to the
            // per-group path.
            if (chtType == ChartType.DmsControlChart && dStat.StatValue(DStatItem.UCL) is double)
            {  // because this chart already accounts for individual subgroups and groups, we need only add this single row.
                Object chtData;
                Object[] dataRow = new Object[5];
                dataRow[0] = 1;
                // Label spans the samples, for example "1 - 40" when NumSamples reports 40.
                dataRow[1] = "1 - " + dStat.StatStr(DStatItem.NumSamples);
                chtData = dStat.StatValue(DStatItem.UCL);
                if (chtData is double)
                {
                    dataRow[2] = chtData;
                }
                chtData = dStat.StatValue(DStatItem.Mean);
                if (chtData is double)
                {
                    dataRow[3] = chtData;
                }
                chtData = dStat.StatValue(DStatItem.LCL);
                if (chtData is double)
                {
                    dataRow[4] = chtData;
                }

                System.Data.DataRow dr = dt.Rows.Add(dataRow);
            }
            else
            {  // other charts have the DStat object calculate the UCL, Mean, and LCL list objects.  Build a row for each set in the group limits.
                // Add the data to the table.                
                object oUCL, oMean, oLCL;
                // Column name and presence flag used to pull group labels from the DPU detail
                // table.
                string sGroup = string.Empty;
                bool hasGroup = false;
                // Every limit is multiplied by this factor; when no case below matches it stays at
                // 1.00 and values pass through unchanged.
                double scale = 1.00;
                // When set, each scaled limit is replaced by (1 - value) * 100, so the upper and
                // lower limits swap roles in the output.
                bool pValue = false;

                // Stays null for the control chart, which builds its labels from row numbers
                // instead of the detail table.
                System.Data.DataTable detail = null;
                if (chtType == ChartType.DmsControlChart)
                {
                    // The control chart reads its limits straight from the statistics, which may
                    // be lists or single values.
                    oUCL = dStat.StatValue(DStatItem.UCL);
                    oMean = dStat.StatValue(DStatItem.Mean);
                    oLCL = dStat.StatValue(DStatItem.LCL);
                }
                else
                {
                    // Chart letter passed to DPULimits: "u" by default, "p" for yield charts or
                    // when dpuData is 1.
                    string chartType = "u";

                    if (chtType == ChartType.DmsYieldChart || chtType == ChartType.DmsMultYieldChart || dpuData == 1)
                    {
                        chartType = "p";

                        if (chtType == ChartType.DmsYieldChart || chtType == ChartType.DmsMultYieldChart)
                        {
                            // Yield example: with the percent format the scale is 0.01, so a UCL
                            // of 5 becomes 0.05 and then (1 - 0.05) * 100 = 95.
                            pValue = true;
                            // A format value of 2 is matched by number rather than by name and
                            // sets the scale to 0.000001.
                            switch ((int)dStat.StatValue(DStatItem.Retr_ScaleDMSCtrlData))
                            {  // Convert to Decimal value...
                                case (int)DMSPercentFormat.Percent:  // percent
                                    scale = 0.01;
                                    break;
                                case 2:
                                    scale = 0.000001;
                                    break;
                            }
                        }
                        else if (chtType == ChartType.DmsDPUChart || chtType == ChartType.DmsMultDPUChart)
                        {
                            // DPU scale is a two-level lookup: the outer switch picks the stored
                            // data format and the inner switch picks the requested dpuScale; for
                            // example the Decimal format with PerHundred gives 0.001.
                            switch ((int)dStat.StatValue(DStatItem.Retr_ScaleDMSCtrlData))
                            {
                                case (int)DMSPercentFormat.Percent:
                                    // Was the user's DPU data formatted as a percent?
                                    switch (dpuScale)
                                    {
                                        case (int)DPUScale.PerTenThousand:  // 10,000
                                            scale = 10000.00;
                                            break;
                                        case (int)DPUScale.PerMillion:  // per million
                                            scale = 10000000.00;
                                            break;
                                        case (int)DPUScale.PerHundred:  // per 100
                                            scale = 10.00;
                                            break;
                                        case (int)DPUScale.None:  // Simple Percent
                                            scale = 1.00;
                                            break;
                                    }
                                    break;
                                case (int)DMSPercentFormat.PPM:
                                    switch (dpuScale)
                                    {
                                        case (int)DPUScale.PerTenThousand:  // 10,000
                                            scale = 1e+06;
                                            break;
                                        case (int)DPUScale.PerMillion:  // per million
                                            scale = 1e+09;
                                            break;
                                        case (int)DPUScale.PerHundred:  // per 100
                                            scale = 1000.00;
                                            break;
                                        case (int)DPUScale.None:  // Simple Percent
                                            scale = 100.00;
                                            break;
                                    }
                                    break;
                                case (int)DMSPercentFormat.Decimal:
                                    switch (dpuScale)
                                    {
                                        case (int)DPUScale.PerTenThousand:  // 10,000
                                            scale = 1.00;
                                            break;
                                        case (int)DPUScale.PerMillion:  // per million
                                            scale = 1000.00;
                                            break;
                                        case (int)DPUScale.PerHundred:  // per 100
                                            scale = 0.001;
                                            break;
                                        case (int)DPUScale.None:  // Simple Percent
                                            scale = 0.0001;
                                            break;
                                    }
                                    break;
                            }
                        }
                    }

                    // DPULimits fills the three outputs, each either a per-group list or a single
                    // value, which decides the branch taken below.
                    dStat.DPULimits(out oUCL, out oMean, out oLCL, chartType);
                    detail = dStat.DPUDetail(true);
                    sGroup = DDetailColumn.Group.ToString();
                    // Group labels are copied only when the detail table has a Group column;
                    // otherwise the label cells stay empty.
                    hasGroup = detail.Columns.Contains(sGroup);
                }

                // Per-group path: UCL and LCL are read as lists of the same length, indexed by
                // group position.
                if (oUCL is List<object>)
                {
                    for (int cntGroup = 0; cntGroup < ((List<object>)oUCL).Count; cntGroup++)
                    {
                        Object[] dataRow = new Object[5];
                        dataRow[0] = cntGroup + 1;
                        if (chtType == ChartType.DmsControlChart)
                        {
                            dataRow[1] = (cntGroup + 1).ToString();
                        }
                        else
                        {
                            // A label is used only when the detail table has a row at the same
                            // position.
                            if (detail.Rows.Count > cntGroup & hasGroup == true)
                            {
                                dataRow[1] = detail.Rows[cntGroup][sGroup];
                            }
                        }

                        double? chartData = null;
                        // Non-double entries, such as nulls for groups without a limit, leave
                        // chartData null so the cell stays empty.
                        if (((List<object>)oUCL)[cntGroup] is double)
                        {
                            chartData = (double)((List<object>)oUCL)[cntGroup] * scale;
                        }
                        if (pValue == true && chartData != null)
                        {
                            chartData = ((double)1 - chartData) * 100.00;
                        }
                        if (chartData != null)
                        {
                            dataRow[2] = chartData;
                        }

                        chartData = null;
                        // The mean may be one overall double shared by every row or a list with
                        // one value per group.
                        if (oMean is double)
                        {
                            chartData = (double)oMean * scale;
                        }
                        else
                        {
                            if (((List<object>)oMean)[cntGroup] is double)
                            {
                                chartData = (double)((List<object>)oMean)[cntGroup] * scale;
                            }
                        }
                        if (pValue == true && chartData != null)
                        {
                            chartData = ((double)1 - chartData) * 100.00;
                        }
                        if (chartData != null)
                        {
                            dataRow[3] = chartData;
                        }

                        chartData = null;
                        if (((List<object>)oLCL)[cntGroup] is double)
                        {
                            chartData = (double)((List<object>)oLCL)[cntGroup] * scale;
                        }
                        if (pValue == true && chartData != null)
                        {
                            chartData = ((double)1 - chartData) * 100.00;
                        }
                        if (chartData != null)
                        {  // we traded LCL for UCL.
                            dataRow[4] = chartData;
                        }

                        // if the dmp Count (in DPU charts) is null (missing) the chart type is SPC and we can't use this row for count-dpu. Skip it.
                        if (dataRow[2] != null || chtType == ChartType.DmsControlChart)
                        {
                            System.Data.DataRow dr = dt.Rows.Add(dataRow);
                        }
                    }

                    // Control chart rows with the same limits are merged so the table shows one
                    // row per run of equal limits.
                    if (chtType == ChartType.DmsControlChart)
                    {
                        // Look for any subgroups with identical UCL and LCL.  Combine those into one subgroup.
                        List<System.Data.DataRow> highGroup = new List<System.Data.DataRow>();
                        // Walks from the last row up, comparing each row with the one above, so a
                        // run can grow across several merges.
                        for (int cntDr = dt.Rows.Count - 1; cntDr > 0; cntDr--)
                        {
                            // Rows merge only when both UCL and LCL are doubles and match exactly;
                            // an empty limit in either row blocks the merge.
                            if (dt.Rows[cntDr]["UCL"] is double && dt.Rows[cntDr - 1]["UCL"] is double && (double)dt.Rows[cntDr]["UCL"] == (double)dt.Rows[cntDr - 1]["UCL"]
                                && dt.Rows[cntDr]["LCL"] is double && dt.Rows[cntDr - 1]["LCL"] is double && (double)dt.Rows[cntDr]["LCL"] == (double)dt.Rows[cntDr - 1]["LCL"])
                            {
                                string sGroup1 = dt.Rows[cntDr]["GroupLabel"].ToString();
                                string sGroup0 = dt.Rows[cntDr - 1]["GroupLabel"].ToString();
                                // Example: rows labelled "1", "2", "3" with equal limits; the
                                // first pass makes row two "2 - 3", then the next pass takes the
                                // "3" after " - " and makes row one "1 - 3".
                                if (sGroup1.Contains(" - "))
                                {
                                    sGroup1 = sGroup1.Substring(sGroup1.IndexOf(" - ") + 3);
                                }
                                if (sGroup0.Contains(" - "))
                                {
                                    sGroup0 = sGroup0.Substring(0, sGroup0.IndexOf(" - ") - 1);
                                }
                                dt.Rows[cntDr - 1]["GroupLabel"] = sGroup0 + " - " + sGroup1;
                                // Merged rows are only collected here because removing them during
                                // the backward walk would shift the indexes still being compared.
                                highGroup.Add(dt.Rows[cntDr]);
                            }
                        }

                        // delete all these high group rows.
                        if (highGroup.Count > 0)
                        {
                            foreach (System.Data.DataRow dr in highGroup)
                            {
                                dt.Rows.Remove(dr);
                            }

                            // update subgroup number
                            for (int cntDr = 0; cntDr < dt.Rows.Count; cntDr++)
                            {
                                // After removal the remaining rows are renumbered from 1 so
                                // GroupNumber stays consecutive.
                                dt.Rows[cntDr]["GroupNumber"] = cntDr + 1;
                            }
                        }
                    }
                }
                else if (oUCL is double || oLCL is double)
                {
                    // single well, single spot U chart
                    double? chartData;
                    Object[] dataRow = new Object[5];
                    dataRow[0] = 1;
                    // Single-value path for limits that come back as plain doubles; one row covers
                    // all data, labelled with SysAdmin.All.
                    dataRow[1] = SysAdmin.All;

                    chartData = null;
                    if (oUCL is double)
                    {
                        // The same scale and optional complement are applied to each limit as in
                        // the per-group path.
                        chartData = (double)oUCL * scale;
                    }
                    if (pValue == true && chartData != null)
                    {
                        chartData = ((double)1 - chartData) * 100.00;
                    }
                    if (chartData != null)
                    {
                        dataRow[2] = chartData;
                    }

                    chartData = null;
                    if (oMean is double)
                    {
                        chartData = (double)oMean * scale;
                    }
                    if (pValue == true && chartData != null)
                    {
                        chartData = ((double)1 - chartData) * 100.00;
                    }
                    if (chartData != null)
                    {
                        dataRow[3] = chartData;
                    }


                    chartData = null;
                    if (oLCL is double)
                    {
                        chartData = (double)oLCL * scale;
                    }
                    if (pValue == true && chartData != null)
                    {
                        chartData = ((double)1 - chartData) * 100.00;
                    }
                    if (chartData != null)
                    {
                        dataRow[4] = chartData;
                    }

                    // As in the per-group path, a row with no upper limit is left out unless the
                    // chart is the DMS control chart.
                    if (dataRow[2] != null || chtType == ChartType.DmsControlChart)
                    {
                        System.Data.DataRow dr = dt.Rows.Add(dataRow);
                    }
                }
            }

            // Returns an empty table, with captions set, when DPULimits gives neither lists nor
            // doubles.
            return dt;
        }
    }
}
