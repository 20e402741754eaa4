/*
 * Turns cached statistic values into display text, keeps the record DataTable, and reacts to
 * changes in retrieval settings. Records enter through AddRecord, which widens the DATA columns
 * before it fills and appends each row. Changing a setting either drops the statValues entries
 * tied to it or calls Recalculate. Recalculate clears the statValues cache, groupLimits and
 * pnFromData, and rebuilds columns and grouping when the data changed, before doBasics runs.
 * Labels, full result lists, outlier files, chart limits, per-group VStats objects and row edits
 * such as bypass or removal all work on the shared data table and statValues cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;

namespace JalleRio
{
    public partial class VStats : IStats, IRecordConsumer<SPCRecord>
    {
        /// <summary>
        /// Appends text to the comma-separated list in str. If every bit of num is set in rtChk, it
        /// appends the single summary text all; otherwise it appends each dict entry whose key
        /// shares a bit with rtChk &amp; num, in dictionary order. Example: num=7 and rtChk=5 give
        /// flags=5, so the entries keyed 1 and 4 are added, giving "a, c" on an empty str.
        /// </summary>
        private void checkRT(ref string str, Dictionary<int, string> dict, int rtChk, int num, string all)
        {
            // When num is 0 this test is always true, so all is appended regardless of rtChk.
            if ((rtChk & num) == num)
            {
                if (str.Length > 0)
                {
                    str = str + ", ";
                }
                str = str + all;
            }
            else if ((rtChk & num) > 0)
            {
                int flags = rtChk & num;
                foreach (int flag in dict.Keys)
                {
                    // A key with several bits matches when any one of them overlaps, not only when
                    // all of them do.
                    if ((flag & flags) > 0)
                    {
                        if (str.Length > 0)
                        {
                            str = str + ", ";
                        }
                        str = str + dict[flag];
                    }
                }
            }
        }

        /// <summary>
        /// Only Mode is excluded from the extra decimal place; every other item returns true.
        /// </summary>
        private bool addOneToNumDec(VStatItem statItem)
        {
            return statItem != VStatItem.Mode;
        }

        /// <summary>
        /// An empty format plus an int Std_NUMDEC builds a pattern from the decimal count. For
        /// example numDec=2 with addOne gives 3 and "0.000", and numDec=0 gives "0". A non-empty
        /// format skips that block. A percent value always goes through FormatPercent, even when a
        /// format was given.
        /// </summary>
        public string FormatDbl(double dbl, string format, bool percent, bool addOne)
        {
            if (format.Length == 0 && this.isInt(VStatItem.Std_NUMDEC))
            {
                int numDec = this.cInt(VStatItem.Std_NUMDEC);
                if (addOne) numDec++;
                if (numDec == 0)
                {
                    format = "0";
                }
                else
                {
                    // The string holds numDec zeros after the point, so 1.5 with numDec=3 prints
                    // as "1.500".
                    format = "0." + new string('0', numDec);
                }
                // Exponent display applies only to non-percent values, when Std_USEEXP converts to
                // true and the exponent text is not "0".
                if (!percent && Convert.ToBoolean(StatValue(VStatItem.Std_USEEXP)) && StatStr(VStatItem.Std_EXPO) != "0")
                {
                    object expo = StatValue(VStatItem.Std_EXPO);
                    if (expo is int)
                    {
                        // Scales the value by 10^-expo and appends the exponent, so 12340 with
                        // expo=3 and format "0.00" gives "12.34E3". If expo is not boxed as an
                        // int, the code falls through to plain formatting.
                        return (dbl * Math.Pow(10d, -Convert.ToDouble(expo))).ToString(format) + "E" + expo.ToString();
                    }
                }
            }
            if (percent)
            {
                return DRANERELStrings.FormatPercent(dbl);
            }
            // If format is still empty here because Std_NUMDEC was not an int, double.ToString("")
            // gives the general format.
            return dbl.ToString(format);
        }

        /// <summary>
        /// Gives fixed formats for capability indices, Z values, CuSum settings and test
        /// statistics. The listed items keep their format even when percent is true. An empty
        /// return, when passed as the format to FormatDbl, makes it derive decimals from
        /// Std_NUMDEC.
        /// </summary>
        public static string SpecialFormat(VStatItem statItem, bool percent)
        {
            switch (statItem)
            {
                case VStatItem.Skewness:
                case VStatItem.Kurtosis:
                case VStatItem.Cpk:
                case VStatItem.Ppk:
                case VStatItem.CR:
                case VStatItem.PR:
                case VStatItem.Cp:
                case VStatItem.Pp:
                case VStatItem.Cpm:
                case VStatItem.ZlF:
                case VStatItem.ZuF:
                case VStatItem.ZlR:
                case VStatItem.ZuR:
                case VStatItem.ZlNN:
                case VStatItem.ZuNN:
                case VStatItem.Zl:
                case VStatItem.Zu:
                case VStatItem.Retr_CuSum_k:
                case VStatItem.Retr_CuSum_h:
                case VStatItem.SigmaLevel:
                    return "0.00";
                case VStatItem.ChiSqrValue:
                case VStatItem.KruskalWallisValue:
                case VStatItem.KruskalWallis010Limit:
                case VStatItem.KruskalWallis001Limit:
                    return "0.000";
                case VStatItem.NonNormalArea:
                    // Scientific notation with three decimals and at least two exponent digits, so
                    // 0.000123 prints as "1.230E-04".
                    return "0.000E+00";
            }
            // Reached only for items not listed above; percent items then default to two decimals.
            if (percent)
            {
                return "0.00";
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true for exactly the listed percentage items and false for everything else.
        /// </summary>
        private bool percentValue(VStatItem statItem)
        {
            switch (statItem)
            {
                case VStatItem.OffsetPercentage:
                case VStatItem.AboveSpecPct:
                case VStatItem.BelowSpecPct:
                case VStatItem.InsideSpecPct:
                case VStatItem.OutsideSpecPct:
                case VStatItem.BelowSpecPredPct:
                case VStatItem.AboveSpecPredPct:
                case VStatItem.OutsideSpecPredPct:
                case VStatItem.InsideSpecPredPct:
                case VStatItem.PC:
                case VStatItem.PbigP:
                case VStatItem.AboveControlPct:
                case VStatItem.BelowControlPct:
                case VStatItem.OutsideControlPct:
                case VStatItem.InsideControlPct:
                case VStatItem.AboveGatePct:
                case VStatItem.BelowGatePct:
                case VStatItem.OutsideGatePct:
                case VStatItem.InsideGatePct:
                case VStatItem.Inside1SDPct:
                case VStatItem.Inside2SDPct:
                case VStatItem.AboveTargetPct:
                case VStatItem.BelowTargetPct:
                case VStatItem.AboveIndLimPct:
                case VStatItem.BelowIndLimPct:
                case VStatItem.OutsideIndLimPct:
                case VStatItem.InsideIndLimPct:
                case VStatItem.AboveLowerIndLimPct:
                case VStatItem.BelowUpperIndLimPct:
                case VStatItem.AboveLowerSpecPct:
                case VStatItem.BelowUpperSpecPct:
                case VStatItem.AboveLowerGatePct:
                case VStatItem.BelowUpperGatePct:
                case VStatItem.AboveRangeGatePct:
                    return true;
            }
            return false;
        }

        #region Data Table
        //
        //  Static method to build an empty data table with the basic columns
        //  and the trace columns UDL1..maxTrace.
        //
        private static DataTable GenerateEmptyDataTable(int maxTrace)
        {
            DataTable data = new DataTable();
            // These base columns come before any UDL columns. DATA columns are added later by
            // ExpandDataColumn, as records arrive.
            data.Columns.Add(new DataColumn("PARTNO", typeof(string)));
            data.Columns.Add(new DataColumn("DATETIME", typeof(string)));
            data.Columns.Add(new DataColumn("SUBSIZE", typeof(int)));
            data.Columns.Add(new DataColumn("BYPASS", typeof(int)));
            data.Columns.Add(new DataColumn("EVENT", typeof(string)));
            data.Columns.Add(new DataColumn("ShortEvent", typeof(string)));
            data.Columns.Add(new DataColumn("CAUSE", typeof(string)));
            data.Columns.Add(new DataColumn("ShortCause", typeof(string)));
            data.Columns.Add(new DataColumn("ACTIONTAKEN", typeof(string)));
            data.Columns.Add(new DataColumn("ShortAction", typeof(string)));
            data.Columns.Add(new DataColumn("RTF", typeof(int)));
            data.Columns.Add(new DataColumn("VFLAGS", typeof(int)));
            data.Columns.Add(new DataColumn("Note", typeof(string)));
            ExpandUDLColumn(data, maxTrace);
            return data;
        }
        /// <summary>
        /// MaxDataColumn holds the highest DATA index already added, so a record no wider than that
        /// returns at once. Example: with MaxDataColumn=3 and a 5-value record, DATA4 and DATA5 are
        /// added and MaxDataColumn becomes 5.
        /// </summary>
        private void ExpandDataColumn(int maxDataIndex)
        {
            if (maxDataIndex <= MaxDataColumn)
            {
                return;
            }
            // The scan starts at 1 and skips names that already exist, so any gap below
            // maxDataIndex is filled as well.
            for (int i = 1; i <= maxDataIndex; i++)
            {
                string colName = $"DATA{i}";
                if (!data.Columns.Contains(colName))
                {
                    DataColumn newCol = data.Columns.Add(colName, typeof(double));
                    // Nullable double columns let a missing measurement stay DBNull instead of
                    // becoming 0.
                    newCol.AllowDBNull = true;
                }
            }
            MaxDataColumn = maxDataIndex;
        }
        /// <summary>
        /// Can be called repeatedly, because existing UDL columns are skipped; a maxUDLIndex of 0
        /// or less adds nothing.
        /// </summary>
        private static void ExpandUDLColumn(DataTable data, int maxUDLIndex)
        {
            for (int i = 1; i <= maxUDLIndex; i++)
            {
                string colName = $"UDL{i}";
                if (!data.Columns.Contains(colName))
                {
                    data.Columns.Add(colName, typeof(string));
                }
            }
        }
        /// <summary>
        /// The row must come from data.NewRow(), and every column named here must already exist.
        /// DataRow's string indexer throws ArgumentException for an unknown column.
        /// </summary>
        private void FillDataRowFromRecord(ref DataRow row, SPCRecord record)
        {
            row["PARTNO"] = record.PartNumber;
            row["DATETIME"] = record.DateTimeDBStr;
            row["SUBSIZE"] = record.SubgroupSize;
            // The record's subgroup size is written to both SUBSIZE and ActualSubSize.
            row["ActualSubSize"] = record.SubgroupSize;
            row["ANCHOR"] = record.AnchorPoint;
            row["RTF"] = record.RTF;
            row["OUTLIER"] = record.Outlier;
            row["VFLAGS"] = record.VFlags;
            row["BYPASS"] = record.Bypass;
            row["Note"] = record.NoteContents;

            //
            //  Fill in the ECAT strings.
            //
            ECATEntry ecatEntry = options.Event[record.Event];
            // When a lookup yields null, the long and short columns for that code keep their unset
            // value.
            if (ecatEntry != null)
            {
                row["ShortEvent"] = ecatEntry.ShortDesc;
                row["EVENT"] = ecatEntry.LongDesc;
            }
            ecatEntry = options.Cause[record.Cause];
            if (ecatEntry != null)
            {
                row["ShortCause"] = ecatEntry.ShortDesc;
                row["CAUSE"] = ecatEntry.LongDesc;
            }
            ecatEntry = options.Action[record.ActionTaken];
            if (ecatEntry != null)
            {
                row["ShortAction"] = ecatEntry.ShortDesc;
                row["ACTIONTAKEN"] = ecatEntry.LongDesc;
            }

            //
            //  Fill in the traces
            //
            foreach (KeyValuePair<int, string> trace in record.Trace)
            {
                // Each trace key k goes into column UDLk, so keys must stay within the UDL columns
                // created for the table.
                row[$"UDL{trace.Key}"] = trace.Value;
            }

            //
            //  Now the data
            //
            for (int i = 0; i < (record.Data.Count); i++)
            {
                double? dbl = record.Data[i];
                if (dbl != null)
                {
                    string colName = $"DATA{i + 1}";
                    row[colName] = dbl.Value;
                }
            }
        }
        #endregion


        /// <summary>
        /// Only enum values numbered 5 to 21 and 23 to 28 are reset, and any other item is ignored.
        /// The reset goes through RetrItemChanged, so it has effect only when the stored value
        /// differs from the default.
        /// </summary>
        public void ResetRetrItem(VRetrItem retrItem)
        {
            int itemNum = (int)retrItem;
            if ((itemNum >= 5 && itemNum <= 21) || (itemNum >= 23 && itemNum <= 28))
            {
                this.RetrItemChanged(retrItem, this.defaultRetr(retrItem.ToString(), false));
            }
        }
        /// <summary>
        /// Values are compared as strings, so 1 and "1" count as equal. Unchanged values are not
        /// stored and trigger no work. A changed value is stored in retrValues, and then either the
        /// dependent cached statistics are removed or a full Recalculate runs, depending on the
        /// item.
        /// </summary>
        public void RetrItemChanged(VRetrItem retrItem, object newVal)
        {
            bool changed = true;
            string name = retrItem.ToString();
            if (retrValues.ContainsKey(name))
            {
                changed = retrValues[name].ToString() != newVal.ToString();
            }
            else
            {
                // A setting that was never stored is compared with its default, so setting it to
                // the default stores nothing.
                changed = (this.defaultRetr(name, false).ToString() != newVal.ToString());
            }
            if (changed)
            {
                if (retrValues.ContainsKey(name))
                {
                    retrValues[name] = newVal;
                }
                else
                {
                    retrValues.Add(name, newVal);
                }
                // Items with cheap dependents remove only those statValues entries. Items that
                // change the sample or the method call Recalculate, which clears the whole
                // statValues cache.
                switch (retrItem)
                {
                    case VRetrItem.TrendChartLimits:
                        #region Adjust Trend Chart limits
                        if (statValues.ContainsKey(VStatItem.CrossesAt))
                        {
                            statValues.Remove(VStatItem.CrossesAt);
                        }
                        if (statValues.ContainsKey(VStatItem.CrossesIn))
                        {
                            statValues.Remove(VStatItem.CrossesIn);
                        }
                        break;
                    #endregion
                    case VRetrItem.EWMAWeight:
                        #region Adjust EWMA Chart Limits
                        if (statValues.ContainsKey(VStatItem.EWMAUCLx))
                        {
                            statValues.Remove(VStatItem.EWMAUCLx);
                        }
                        if (statValues.ContainsKey(VStatItem.EWMALCLx))
                        {
                            statValues.Remove(VStatItem.EWMALCLx);
                        }
                        break;
                    #endregion
                    case VRetrItem.MovingAverageSpan:
                        #region Adjust Moving Average Chart Limits
                        if (statValues.ContainsKey(VStatItem.MovingAverageLCLr))
                        {
                            statValues.Remove(VStatItem.MovingAverageLCLr);
                        }
                        if (statValues.ContainsKey(VStatItem.MovingAverageLCLx))
                        {
                            statValues.Remove(VStatItem.MovingAverageLCLx);
                        }
                        if (statValues.ContainsKey(VStatItem.MovingAverageMean))
                        {
                            statValues.Remove(VStatItem.MovingAverageMean);
                        }
                        if (statValues.ContainsKey(VStatItem.MovingAverageRBar))
                        {
                            statValues.Remove(VStatItem.MovingAverageRBar);
                        }
                        if (statValues.ContainsKey(VStatItem.MovingAverageUCLr))
                        {
                            statValues.Remove(VStatItem.MovingAverageUCLr);
                        }
                        if (statValues.ContainsKey(VStatItem.MovingAverageUCLx))
                        {
                            statValues.Remove(VStatItem.MovingAverageUCLx);
                        }
                        break;
                    #endregion
                    case VRetrItem.CuSum_L:
                    case VRetrItem.CuSum_k:
                    case VRetrItem.CuSum_h:
                        #region Adjust CuSum Chart Limits
                        if (statValues.ContainsKey(VStatItem.CuSumAcceptanceLimit))
                        {
                            statValues.Remove(VStatItem.CuSumAcceptanceLimit);
                        }
                        if (statValues.ContainsKey(VStatItem.CuSumStartValue))
                        {
                            statValues.Remove(VStatItem.CuSumStartValue);
                        }
                        if (statValues.ContainsKey(VStatItem.CuSumC1))
                        {
                            statValues.Remove(VStatItem.CuSumC1);
                        }
                        if (statValues.ContainsKey(VStatItem.CuSumC2))
                        {
                            statValues.Remove(VStatItem.CuSumC2);
                        }
                        break;
                    #endregion
                    case VRetrItem.ShowTime:
                        #region Adjust Start/end times displayed
                        if (statValues.ContainsKey(VStatItem.LowDateTimeQueried))
                        {
                            statValues.Remove(VStatItem.LowDateTimeQueried);
                        }
                        if (statValues.ContainsKey(VStatItem.LowDateTimeRetrieved))
                        {
                            statValues.Remove(VStatItem.LowDateTimeRetrieved);
                        }
                        if (statValues.ContainsKey(VStatItem.LowTimeQueried))
                        {
                            statValues.Remove(VStatItem.LowTimeQueried);
                        }
                        if (statValues.ContainsKey(VStatItem.LowTimeRetrieved))
                        {
                            statValues.Remove(VStatItem.LowTimeRetrieved);
                        }

                        if (statValues.ContainsKey(VStatItem.HighDateTimeQueried))
                        {
                            statValues.Remove(VStatItem.HighDateTimeQueried);
                        }
                        if (statValues.ContainsKey(VStatItem.HighDateTimeRetrieved))
                        {
                            statValues.Remove(VStatItem.HighDateTimeRetrieved);
                        }
                        if (statValues.ContainsKey(VStatItem.HighTimeQueried))
                        {
                            statValues.Remove(VStatItem.HighTimeQueried);
                        }
                        if (statValues.ContainsKey(VStatItem.HighTimeRetrieved))
                        {
                            statValues.Remove(VStatItem.HighTimeRetrieved);
                        }
                        break;
                    #endregion
                    case VRetrItem.NonNormalLimits:
                    case VRetrItem.ExcludeOutliers:
                    case VRetrItem.Group:
                    case VRetrItem.NonNormalLimitSlices:
                    case VRetrItem.ControlMethod:
                    case VRetrItem.ForceDistribution:
                    case VRetrItem.NonNormal95Pct:
                    case VRetrItem.StdDevMethod:
                    case VRetrItem.NonNormalMedian:
                        #region Adjust the result..
                        // Grouping is rebuilt before Recalculate, so that doBasics works on the
                        // new groups.
                        if (retrItem == VRetrItem.Group)
                        {
                            groupData();
                        }
                        Recalculate();
                        break;
                    #endregion
                    case VRetrItem.RunValue:
                    case VRetrItem.RunSumLen:
                        #region Re-calculate if required
                        // These run settings force a recalculation only when Retr_ExcludeOutliers
                        // reads as "2"; with other values the new setting is just stored.
                        if (StatValue(VStatItem.Retr_ExcludeOutliers).ToString() == "2")
                        {
                            Recalculate();
                        }
                        break;
                    #endregion
                    case VRetrItem.VSS_AddGroup:
                    case VRetrItem.VSS_Exc:
                    case VRetrItem.VSS_Pct:
                    case VRetrItem.VSS_DF:
                    case VRetrItem.VSS_Std:
                        #region Varying subgroup size
                        // The cast requires VaryingSubsize to be stored as a bool; these settings
                        // cause a recalculation only while it is true.
                        if ((bool)StatValue(VStatItem.VaryingSubsize))
                        {
                            Recalculate();
                        }
                        break;
                        #endregion
                }
            }
        }
        public void Recalculate()
        {
            Recalculate(false, -1);
        }
        /// <summary>
        /// Without dataChanged, only the caches are cleared and doBasics runs on the current table.
        /// With it, MaxDataColumn is first set to the highest existing DATA index up to maxData,
        /// where -1 means cfg.MaxData(). Then expandData, initGroupInfo and groupData run in that
        /// order.
        /// </summary>
        public void Recalculate(bool dataChanged, int maxData = -1)
        {
            statValues.Clear();
            groupLimits.Clear();
            pnFromData = null;
            if (dataChanged)
            {
                this.lastMarkerPri = string.Empty;
                maxData = maxData != -1 ? maxData : this.cfg.MaxData();
                // Example: DATA1 to DATA4 exist and maxData is 10, so MaxDataColumn ends at 4. If
                // no DATA column exists, it keeps its old value.
                for (int i = 1; i <= maxData; i++)
                {
                    if (data.Columns.Contains(string.Format("DATA{0}", i)))
                    {
                        this.MaxDataColumn = i;
                    }
                }
                expandData();
                initGroupInfo();
                groupData();
            }
            doBasics();
        }
        /// <summary>
        /// Writes the override values into the options dictionaries and then recalculates without a
        /// data change. Null arguments leave the matching dictionary as it is.
        /// </summary>
        public void Recalculate(Dictionary<string, object> retrOvr, Dictionary<string, object> stdOvr)
        {
            if (retrOvr != null)
            {
                // Pass every value of retrOvr into the options.RetrievalInfo dictionary.
                foreach (KeyValuePair<string, object> kvp in retrOvr)
                {
                    this.options.RetrievalInfo[kvp.Key] = kvp.Value;
                }
                // For external data, any retrieval key missing from retrOvr goes back to its
                // default, so earlier overrides do not carry over.
                if (this.options.IsExternalData)
                {

                    // Reset values of options.RetrievalInfo NOT included in retrOvr to their defaults, iterating over a copy.

                    // Initialize
                    var options_RetrievalInfo_New = this.options.RetrievalInfo.ToDictionary(x => x.Key, y => y.Value);
                    //  Compare
                    foreach (string x in options_RetrievalInfo_New.Keys)
                    {
                        if (!retrOvr.ContainsKey(x))
                        {
                            this.options.RetrievalInfo[x] = defaultRetr(x, false);
                        }
                    }
                }
            }
            if (stdOvr != null)
            {
                // Likewise with standard.
                foreach (KeyValuePair<string, object> kvp in stdOvr)
                {
                    // Sentinel values are stored as None.Value instead of the raw sentinel.
                    if (DRANERELMath.IsSentinel(kvp.Value))
                    {
                        // If a requested override is a sentinel, we must store None.
                        this.options.StandardInfo[kvp.Key] = None.Value;
                    }
                    else
                    {
                        this.options.StandardInfo[kvp.Key] = kvp.Value;
                    }
                }

                // Same reset rule as for retrieval: standard keys not named in stdOvr return to
                // their defaults from defaultStd.
                if (this.options.IsExternalData)
                {
                    // Reset values of options.StandardInfo NOT included in stdOvr to their defaults, iterating over a copy.

                    // Initialize
                    var options_StandardInfo_New = this.options.StandardInfo.ToDictionary(x => x.Key, y => y.Value);
                    //  Compare
                    foreach (string x in options_StandardInfo_New.Keys)
                    {
                        if (!stdOvr.ContainsKey(x))
                        {
                            this.options.StandardInfo[x] = defaultStd(x, false);
                        }
                    }
                }
            }
            // Clearing lastMarkerPri here matches BypassData and RemoveData, which also clear it
            // before they recalculate.
            this.lastMarkerPri = string.Empty;
            Recalculate(false, -1);
        }



        /// <summary>
        /// An empty fileName writes nothing. Any exception while opening or writing the file is
        /// caught, and the method returns normally.
        /// </summary>
        public void CompleteResults(string fileName, bool addDroppedStats)
        {
            if (fileName.Length > 0)
            {
                List<string> lines = CompleteResults(addDroppedStats);
                try
                {
                    using (StreamWriter sw = new StreamWriter(fileName))
                    {
                        foreach (string line in lines)
                        {
                            sw.WriteLine(line);
                        }
                    }
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }
        }



        /// <summary>
        /// Builds one "label&lt;tab&gt;value" line for each VStatItem value, adds the dropped CuSum
        /// line if asked, and sorts everything. The added line therefore ends up in sorted position
        /// rather than at the end.
        /// </summary>
        public List<string> CompleteResults(bool addDroppedStats)
        {
            List<string> lines = new List<string>();
            foreach (VStatItem i in Enum.GetValues(typeof(VStatItem)))
            {
                lines.Add(this.StatLabel(i) + DRANERELStrings.Tab() + this.StatStr(i));
            }
            if (addDroppedStats)
            {
                lines.Add("CuSum acceptance constant" + DRANERELStrings.Tab() + "[Dropped]");
            }
            lines.Sort();
            return lines;
        }

        /// <summary>
        /// Numbers below 1000 are treated as VStatItem values; higher numbers go to the int
        /// overload of LabelSPC.
        /// </summary>
        public string StatLabel(int statIndex)
        {
            if (statIndex < 1000)
            {
                return StatLabel((VStatItem)statIndex);
            }
            else return this.statLabels.LabelSPC(statIndex);
        }

        /// <summary>
        /// For Std_PARTNO, Std_INDEXUDL chooses the label: 0 uses partlabel, and 1 to 6 picks that
        /// entry from the pipe-separated tracelabels. Example: index "2" with "A|B|C" gives "B".
        /// Any other case falls back to the generic label.
        /// </summary>
        public string StatLabel(VStatItem stat)
        {
            if (stat == VStatItem.Std_PARTNO)
            {
                #region Determine right part label
                string indexStr = this.StatStr(VStatItem.Std_INDEXUDL);
                int index = 0;
                if (int.TryParse(indexStr, out index))
                {
                    if (index == 0)
                    {
                        return this.cfg.GetStr(CfgItem.partlabel);
                    }
                    if ((index > 0) && (index < 7))
                    {
                        string traceLabels = this.cfg.GetStr(CfgItem.tracelabels);
                        string[] labels = DRANERELStrings.SplitPipes(traceLabels);
                        if (labels.Length >= index)
                        {
                            return labels[index - 1];
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region Determine right label for X, Sigma, or Moving Range
                // 99 marks "no chart variant"; Range maps to 0, Sigma to 1 and MovingRange to 2.
                int ix = 99;
                string str = this.StatStr(VStatItem.Std_RCHART);
                if (str == StatsStr.Range)
                {
                    ix = 0;
                }
                else if (str == StatsStr.MovingRange)
                {
                    ix = 2;
                }
                else if (str == StatsStr.Sigma)
                {
                    ix = 1;
                }
                if (ix == 0 || ix == 1 || ix == 2)
                {
                    return this.statLabels.LabelSPC(stat, ix);
                }
                #endregion
            }
            return this.statLabels.LabelSPC(stat);
        }



        /// <summary>
        /// In foreach statements, get all the non-null values of the columns mentioned.
        /// </summary>
        /// <param name="columns"></param>
        public IEnumerable<object[]> GetColumnValues(List<VDataColumn> columns)
        {
            // Column names are the enum member names, so each VDataColumn must match a column in
            // data.
            List<string> columnNames = columns.Select(x => x.ToString()).ToList();
            return this.data.GetColumnValues(columnNames);
        }

        /// <summary>
        /// The limits come back typed as object, so callers must cast them to use them.
        /// </summary>
        public object GroupLimits()
        {
            return this.groupLimits;
        }




        public void WriteOutliers(string fileName)
        {
            string str = string.Empty;
            string colName = VDataColumn.Outlier.ToString();
            string colIndex = VDataColumn.RowIndex.ToString();
            // Each row whose Outlier count is above zero becomes a "RowIndex<tab>count" line, and
            // lines are joined with CrLf. Rows marked -1 or -2 by BypassData or RemoveData are
            // left out.
            foreach (DataRow row in this.data.Rows)
            {
                int numOut = Convert.ToInt32(row[colName]);
                if (numOut > 0)
                {
                    if (str.Length > 0) str = str + DRANERELStrings.CrLf();
                    str = str + row[colIndex] + DRANERELStrings.Tab() + numOut;
                }
            }
            // The file is overwritten. With no outliers, it contains just an empty line.
            StreamWriter sw = new StreamWriter(fileName);
            sw.WriteLine(str);
            sw.Close();
        }


        /* StatIDNumber renames several statNum numbers to their corresponding 
        ID number, for labeling in the StatsDlg display */

        public static int StatIDNumber(int statNum)
        {
            int returnV = statNum;

            // Numbers without a case come back unchanged; 204 maps to int.MaxValue.
            switch (statNum)
            {
                case 25:
                    returnV = 24;
                    break;
                case 28:
                    returnV = 29;
                    break;
                case 57:
                    returnV = 53;
                    break;
                case 58:
                    returnV = 54;
                    break;
                case 76:
                    returnV = 62;
                    break;
                case 77:
                    returnV = 63;
                    break;
                case 78:
                    returnV = 64;
                    break;
                case 104:
                    returnV = 100;
                    break;
                case 105:
                    returnV = 101;
                    break;
                case 106:
                    returnV = 102;
                    break;
                case 107:
                    returnV = 103;
                    break;
                case 109:
                    returnV = 108;
                    break;
                case 145:
                    returnV = 144;
                    break;
                case 146:
                    returnV = 140;
                    break;
                case 147:
                    returnV = 141;
                    break;
                case 148:
                    returnV = 142;
                    break;
                case 149:
                    returnV = 143;
                    break;
                case 154:
                    returnV = 150;
                    break;
                case 155:
                    returnV = 151;
                    break;
                case 156:
                    returnV = 152;
                    break;
                case 157:
                    returnV = 153;
                    break;
                case 178:
                    returnV = 176;
                    break;
                case 179:
                    returnV = 177;
                    break;
                case 204:
                    returnV = int.MaxValue;
                    break;
                case 243:
                    returnV = 239;
                    break;
                case 244:
                    returnV = 240;
                    break;
            }
            return returnV;
        }

        /// <summary>
        /// Passes the value through aNN when that field is set, and otherwise returns it unchanged.
        /// </summary>
        public double tw(double num)
        {
            if (this.aNN != null)
            {
                return this.aNN.tw(num);
            }
            return num;
        }


        #region Chart limits for EWMA and Moving Average
        /// <summary>
        /// setGroupInfo fills the base limits, with the flag set only for SpcXBarMRRange. For EWMA
        /// and moving-average charts, the cached statistics then replace those limits. A missing or
        /// non-double statistic becomes null, so no base value is left in its place. Other chart
        /// types return the base group as it is.
        /// </summary>
        public Group ChartLimits(ChartType chtType)
        {
            Group g = new Group();
            setGroupInfo(this, ref g, chtType == ChartType.SpcXBarMRRange);

            switch (chtType)
            {
                case ChartType.SpcEwmaChart:
                    #region EWMA
                    if (this.isDbl(VStatItem.EWMALCLx))
                    {
                        g.LCLx = this.cDbl(VStatItem.EWMALCLx);
                    }
                    else
                    {
                        g.LCLx = null;
                    }
                    if (this.isDbl(VStatItem.EWMAUCLx))
                    {
                        g.UCLx = this.cDbl(VStatItem.EWMAUCLx);
                    }
                    else
                    {
                        g.UCLx = null;
                    }
                    break;
                #endregion
                case ChartType.SpcMovingAverageChart:
                    #region Moving Average
                    if (this.isDbl(VStatItem.MovingAverageLCLx))
                    {
                        g.LCLx = this.cDbl(VStatItem.MovingAverageLCLx);
                    }
                    else
                    {
                        g.LCLx = null;
                    }
                    if (this.isDbl(VStatItem.MovingAverageUCLx))
                    {
                        g.UCLx = this.cDbl(VStatItem.MovingAverageUCLx);
                    }
                    else
                    {
                        g.UCLx = null;
                    }
                    if (this.isDbl(VStatItem.MovingAverageMean))
                    {
                        g.Mean = this.cDbl(VStatItem.MovingAverageMean);
                    }
                    else
                    {
                        g.Mean = null;
                    }
                    if (this.isDbl(VStatItem.MovingAverageLCLr))
                    {
                        g.LCLr = this.cDbl(VStatItem.MovingAverageLCLr);
                    }
                    else
                    {
                        g.LCLr = null;
                    }
                    if (this.isDbl(VStatItem.MovingAverageUCLr))
                    {
                        g.UCLr = this.cDbl(VStatItem.MovingAverageUCLr);
                    }
                    else
                    {
                        g.UCLr = null;
                    }
                    if (this.isDbl(VStatItem.MovingAverageRBar))
                    {
                        g.RBar = this.cDbl(VStatItem.MovingAverageRBar);
                    }
                    else
                    {
                        g.RBar = null;
                    }
                    break;
                #endregion
            }
            return g;
        }

        #endregion

        public void SetDrillDown(string ddText)
        {
            // The trimmed expression is kept in a field and in statValues. Recalculate clears
            // statValues, so only the field survives a recalculation.
            this.drillExpr = ddText.Trim();
            this.statValues[VStatItem.DrillDown] = this.drillExpr;
        }




        //
        //  Set row columns OUTLIER to be -1.
        //  Do NOT move or re-order the DataRows in data.  
        //
        public void BypassData(List<int> brushed)
        {
            // Brushed values are zero-based row positions, and positions at or beyond Rows.Count
            // are skipped. Marked rows keep their place and get Outlier -1. If there is no Outlier
            // column, the method changes nothing and does not recalculate.
            string colName = VDataColumn.Outlier.ToString();
            if (data.Columns.Contains(colName))
            {
                foreach (int bRow in brushed)
                {
                    if (bRow < data.Rows.Count)   // Indexes brushed are zero-based
                    {
                        data.Rows[bRow][colName] = -1;
                    }
                }
                this.lastMarkerPri = string.Empty;
                // Recalculates without dataChanged, so the existing columns and grouping are
                // reused.
                Recalculate();
            }
        }

        /// <summary>
        /// Sorts the caller's brushed list in place. If the query filters on "BYPASS = 1", the
        /// brushed rows are only marked with Outlier -2. Otherwise the rows are deleted. Either
        /// path then recalculates with dataChanged, which rebuilds columns and groups.
        /// </summary>
        public void RemoveData(List<int> brushed)
        {
            string colName = VDataColumn.Outlier.ToString();
            string colQuery = this.StatStr(VStatItem.Retr_Query);
            if (colQuery.Contains(VDataColumn.BYPASS.ToString() + " = 1"))
            {
                // SIMULATE bypass -- DO NOT actually delete the data.
                if (data.Columns.Contains(colName))
                {
                    foreach (int bRow in brushed)
                    {
                        if (bRow < data.Rows.Count)   // Indexes brushed are zero-based
                        {
                            data.Rows[bRow][colName] = -2;
                        }
                    }
                    this.lastMarkerPri = string.Empty;
                    Recalculate(true, -1);
                }
            }
            else
            {
                // Actual removal (not just a simulated bypass.
                // Sort the contents of brushed
                brushed.Sort();
                // Removing from the highest index down keeps the lower indexes valid. Example:
                // brushed 4,1,7 sorts to 1,4,7, and rows 7, 4 and 1 are removed in that order.
                for (int bRow = brushed.Count - 1; bRow >= 0; bRow--)
                {
                    data.Rows.RemoveAt(brushed[bRow]);
                }
                this.lastMarkerPri = string.Empty;
                Recalculate(true, -1);
            }
        }

        /// <summary>
        /// groupLabels is always replaced with a new dictionary. The list stays empty unless
        /// grouping is active or VSS_AddGroup is set while VaryingSubsize is true.
        /// </summary>
        public List<VStats> GroupStatObj(ref Dictionary<string,string> groupLabels)
        {
            List<VStats> gs = new List<VStats>();
            groupLabels = new Dictionary<string, string>();
            if (this.grpOK() || (Convert.ToBoolean(this.StatValue(VStatItem.Retr_VSS_AddGroup)) && this.isTrue(VStatItem.VaryingSubsize)))
            {
                int lastStart = 0;
                string cExp = VDataColumn.NewGroup.ToString();
                string cRow = VDataColumn.RowIndex.ToString();
                foreach (DataRow row in this.data.Rows)
                {
                    // A true NewGroup value marks the first row of a new group. The rows since
                    // lastStart up to this row's RowIndex are handed to addGroup, which gets
                    // lastStart by reference.
                    if ((bool)row[cExp])
                    {
                        // First row of a chart boundary.
                        this.addGroup(ref lastStart, (int)row[cRow], ref gs, ref groupLabels);
                    }
                }
                // Rows after the last boundary form a final group that ends at Rows.Count.
                if (lastStart < this.data.Rows.Count)
                {
                    this.addGroup(ref lastStart, this.data.Rows.Count, ref gs, ref groupLabels);
                }
            }
            return gs;
        }



        /// <summary>
        /// Calls the main overload and discards the group labels.
        /// </summary>
        public List<VStats> GroupStatObj()
        {
            Dictionary<string, string> tmp = new Dictionary<string, string>();
            return GroupStatObj(ref tmp);
        }

        public StatLabels StatLabels
        {
            get { return this.statLabels; }
        }

        public string GetLastTrace(int traceindex)
        {
            string traceName = string.Format("UDL{0}", traceindex);
            // Returns null when there are no rows or the UDL column does not exist. An unset trace
            // is DBNull, which prints as an empty string.
            if (this.RowCount > 0 && data.Columns.Contains(traceName))
            {
                return this.data.Rows[data.Rows.Count-1][traceName].ToString().Trim();
            }
            return null;
        }

        public void RemoveFirstRow()
        {
            // Removes the row without recalculating, and the table must not be empty.
            this.data.Rows.RemoveAt(0);
        }

        public int RowCount
        {
            get
            {
                return this.data.Rows.Count;
            }
        }

        /// <summary>
        /// Yields at most one value: the MostRecentRTF entry, and only if it holds an int.
        /// Otherwise the sequence is empty.
        /// </summary>
        public IEnumerable<int> MostRecentRTFs
        {
            get
            {
                if (this.statValues.ContainsKey(VStatItem.MostRecentRTF))
                {
                    foreach (var item in this.statValues)
                    {
                        if (item.Key == VStatItem.MostRecentRTF)
                        {
                            if (item.Value != null && item.Value is int)
                            {
                                yield return (int)item.Value;
                            }
                            // Not an int?  Stop iterating.
                            yield break;
                        }
                    }
                }
                // Stop iterating.
                yield break;
            }
        }

        public void AddRecord(IEnumerable<SPCRecord> records)
        {
            foreach (SPCRecord record in records)
            {
                // Rows are appended one by one; nothing is recalculated here.
                AddRecord(record);
            }
        }

        public void AddRecord(SPCRecord record)
        {
            // The DATA columns must exist before the row is filled, because FillDataRowFromRecord
            // writes DATA1 up to DATA{Data.Count}.
            ExpandDataColumn(record.Data.Count);
            DataRow row = data.NewRow();
            FillDataRowFromRecord(ref row, record);
            data.Rows.Add(row);
        }
    }
}
