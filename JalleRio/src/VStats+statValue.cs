/*
 * Builds a per-row marker column in the data table from outlier signs and an ordered priority
 * string of event, cause, action and note sources. It also reads per-row ranges, sigmas and
 * X-bars, and answers statistic requests as raw values or display text. StatValue routes each
 * VStatItem to one of three stores. Standard and retrieval items are keyed by the enum name
 * without its prefix, and defaultStd or defaultRetr supply and cache a default when no value is
 * held. Other items are filled once by calcStat. Indexes of 1000 and up go to a stack of
 * StatsEngineRuntime instances, one per nesting depth, tracked by statsdepth. StatStr calls
 * StatValue and turns doubles, booleans, codes, bitmasks and indexes into formatted numbers or
 * configured labels.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using JalleRio.Properties;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Scripting;
using JalleRio.Scripting.Engines;
using JalleRio.Statistics;
using MathNet.Numerics.Statistics;

#endregion

namespace JalleRio
{
    public partial class VStats : IStats, IRecordConsumer<SPCRecord>
    {
        #region Control Marker

        /// <summary>
        /// Rebuilds the marker column on every call in a fixed order: reset all rows to a
        /// placeholder, mark outliers, run each priority source, then turn leftover placeholders
        /// into '+'. Each step after the reset only touches rows still holding the placeholder, so
        /// an earlier step always wins over a later one.
        /// </summary>
        private void setDataMarkerCol(string markerPri)
        {
            string dataMarkerColName = VDataColumn.DataMarker.ToString();

            // The column is added only the first time. Its empty default covers rows added after
            // this call, until the next rebuild overwrites them.
            if (!data.Columns.Contains(dataMarkerColName))
            {
                DataColumn dc = new DataColumn(dataMarkerColName);
                dc.DefaultValue = string.Empty;
                data.Columns.Add(dc);
            }

            // This character means "not yet marked". Every later Select filters on equality with
            // it.
            char EMPTY = '\u0003';

            // Resetting every row keeps markers from a previous priority string from surviving
            // into this one.
            foreach (DataRow dr in data.Rows)
                dr[dataMarkerColName] = EMPTY;

            // Outlier rows are marked before any priority source runs, so they are never replaced
            // by an event, cause, action or note marker. The sign of Outlier picks which of the
            // two characters is written, and zero leaves the placeholder.
            if (data.Columns.Contains(VDataColumn.Outlier.ToString()))
            {
                foreach (DataRow dr in data.Select(VDataColumn.Outlier + " < 0", string.Empty))
                    dr[dataMarkerColName] = '\u0005';

                foreach (DataRow dr in data.Select(VDataColumn.Outlier + " > 0", string.Empty))
                    dr[dataMarkerColName] = '\u0004';
            }

            // Characters are processed left to right, and anything other than '1' to '5' is
            // ignored. For example, with "21", rows with cause text get the cause marker first,
            // and only rows without cause text can then get an event marker. A repeated character
            // changes nothing, because its rows already lost the placeholder the first time.
            foreach (char pri in markerPri)
            switch (pri)
            {
                case '1':
                    setECATMarker(dataMarkerColName, VDataColumn.EVENT.ToString()
                        , VDataColumn.ShortEvent.ToString(), EMPTY);
                    break;
                case '2':
                    setECATMarker(dataMarkerColName, VDataColumn.CAUSE.ToString()
                        , VDataColumn.ShortCause.ToString(), EMPTY);
                    break;
                case '3':
                    setECATMarker(dataMarkerColName, VDataColumn.ACTIONTAKEN.ToString()
                        , VDataColumn.ShortAction.ToString(), EMPTY);
                    break;
                case '4':
                    // The RTF-restricted note source runs only when the RTF column exists.
                    // Otherwise '4' marks nothing and those rows stay available to later
                    // characters.
                    string noteRTFcol = VDataColumn.RTF.ToString();

                    if (data.Columns.Contains(noteRTFcol))
                    {
                        // The leading " And " is needed because setNoteMarkers splices this text
                        // straight after its first condition.
                        string rtfExpr = " And " + noteRTFcol + " > 0";
                        setNoteMarkers(dataMarkerColName, EMPTY, '\u001F', rtfExpr);
                    }
                    break;
                case '5':
                    // No RTF restriction is applied here. If '4' came earlier, rows with both a
                    // note and RTF > 0 already carry its marker and are skipped.
                    setNoteMarkers(dataMarkerColName, EMPTY, '\u001E', string.Empty);
                    break;
            }

            // After this loop no row holds the placeholder. Rows where setECATMarker wrote an
            // empty string are not matched and stay empty, not '+'.
            foreach (DataRow dr in
                data.Select(dataMarkerColName + " = '" + EMPTY + "'", string.Empty))
                dr[dataMarkerColName] = '+';

            // Stores the priority string that produced the current markers.
            lastMarkerPri = markerPri;
        }

        /// <summary>
        /// Writes markerChar into rows that have a note and are still unmarked. rtfExpr is either
        /// empty or a clause starting with " And ". The Note column is used when present. Without
        /// it, the code falls back to VFLAGS, and when neither column exists nothing is marked.
        /// </summary>
        private void setNoteMarkers(string dataMarkerCol, char emptyMarker, char markerChar, string rtfExpr)
        {
            string noteColName = VDataColumn.Note.ToString();

            if (data.Columns.Contains(noteColName))
            {
                // With priority '4' this gives a filter such as LEN(TRIM(Note)) > 0 And RTF > 0
                // And DataMarker = '<placeholder>'. Blank or whitespace-only notes do not qualify.
                foreach (DataRow dr
                    in data.Select("LEN(TRIM(" + noteColName + ")) > 0" + rtfExpr + " And " +
                                   dataMarkerCol + " = '" + emptyMarker.ToString() + "'", string.Empty))
                    dr[dataMarkerCol] = markerChar;
            }
            else if (data.Columns.Contains(VDataColumn.VFLAGS.ToString()))
            {
                // The expression narrows rows to VFLAGS > 0 that are still unmarked. The bit test
                // itself is done per row through HSIMath.BitIsSet on bit 2, so rows with other
                // flag bits keep the placeholder.
                foreach (DataRow dr
                    in data.Select(VDataColumn.VFLAGS + " > 0" + rtfExpr + " And " +
                                   dataMarkerCol + " = '" + emptyMarker.ToString() + "'", string.Empty))
                    if (HSIMath.BitIsSet(Convert.ToInt32(dr[VDataColumn.VFLAGS.ToString()].ToString()), 2))
                        dr[dataMarkerCol] = markerChar;
            }
        }

        /// <summary>
        /// Marks rows whose caCol text is non-blank and that are still unmarked. The marker is the
        /// trimmed text of shortCaCol, or an empty string when that column is missing. Either way
        /// the row no longer equals the placeholder, so later sources and the final '+' pass skip
        /// it, even when the short text is blank. A missing caCol marks nothing.
        /// </summary>
        private void setECATMarker(string dataMarkerCol, string caCol, string shortCaCol, char emptyMarker)
        {
            if (data.Columns.Contains(caCol))
            {
                foreach (DataRow dr in
                    data.Select("LEN(TRIM(" + caCol + ")) > 0 And " + dataMarkerCol + " = '" + emptyMarker.ToString() + "'",
                        string.Empty))
                    if (data.Columns.Contains(shortCaCol))
                        dr[dataMarkerCol] = dr[shortCaCol].ToString().Trim();
                    else
                        dr[dataMarkerCol] = string.Empty;
            }
        }

        #endregion

        #region Previous Statistic Values

        /// <summary>
        /// Returns one value per row, preferring Range and falling back to MRange. The first row
        /// where neither parses is skipped, so the list can be one shorter than the row count. A
        /// second such row makes the whole result null. For example, rows with Range 2.1, blank
        /// with blank MRange, and 1.4 give [2.1, 1.4]. An empty table gives an empty list.
        /// </summary>
        public List<double> GetAllPreviousRanges()
        {
            List<double> val = new List<double>();

            double dbl = 0;
            // Allows exactly one unparsable row. It is cleared by the first failure, and the next
            // failure returns null.
            bool colMissingOk = true;

            foreach (DataRow dr in data.Rows)
            {
                if (double.TryParse(dr[VDataColumn.Range.ToString()].ToString(), out dbl))
                {
                    val.Add(dbl);
                }
                else if (double.TryParse(dr[VDataColumn.MRange.ToString()].ToString(), out dbl))
                {
                    val.Add(dbl);
                }
                else
                {
                    if (colMissingOk)
                        colMissingOk = false;
                    else
                        return null;
                }
            }

            return val;
        }

        /// <summary>
        /// Unlike GetAllPreviousRanges, no row may fail. An empty table still returns an empty list
        /// rather than null, and parsing follows double.TryParse with the current culture.
        /// </summary>
        public List<double> GetAllPreviousSigmas()
        {
            List<double> val = new List<double>();

            double dbl = 0;

            foreach (DataRow dr in data.Rows)
            {
                if (double.TryParse(dr[VDataColumn.Sigma.ToString()].ToString(), out dbl))
                {
                    val.Add(dbl);
                }
                else
                {
                    return null; // if a value is missing, all values are invalid
                }
            }

            return val;
        }

        /// <summary>
        /// Same all-or-nothing rule as the sigma list. Callers tell incomplete data apart from an
        /// empty table by null versus an empty list.
        /// </summary>
        public List<double> GetAllPreviousXBars()
        {
            List<double> val = new List<double>();
            double dbl = 0;

            foreach (DataRow dr in data.Rows)
            {
                if (double.TryParse(dr[VDataColumn.XBar.ToString()].ToString(), out dbl))
                {
                    val.Add(dbl);
                }
                else
                {
                    return null; // if a value is missing, all values are invalid
                }
            }

            return val;
        }

        #endregion


        /// <summary>
        /// Indexes below 1000 are cast straight to VStatItem with no Enum.IsDefined check, unlike
        /// StatStr(int). Larger indexes are calculated by a StatsEngineRuntime.
        /// </summary>
        public object StatValue(int statindex)
        {
            if (statindex < 1000)
                return StatValue((VStatItem) statindex);

            // Engines are created lazily, only when the depth reaches the list length. After that
            // they are kept and reused at the same depth.
            if (statsEngineList.Count == statsdepth)
                statsEngineList.Add(new StatsEngineRuntime(options.Main, this));

            // Depth is raised before Calculate because the engine is built with this and can call
            // back in. A nested request then lands on the next slot: an outer call uses slot 0 and
            // a nested one uses slot 1, rather than re-entering the engine already working at this
            // level.
            statsdepth++;
            object val = statsEngineList[statsdepth - 1].Calculate(statindex);
            statsdepth--;

            return val;
        }

        /// <summary>
        /// Resolves a value in this order: live clock items, standard items, retrieval items, then
        /// computed items. A missing result becomes a StatError object rather than null, except for
        /// Retr_Group, which may come back as null.
        /// </summary>
        public object StatValue(VStatItem statItem)
        {
            // these need to have a new value every time the stat string is requested, so they are special cases
            if (statItem == VStatItem.CurrentDateTime)
                return HSIStrings.DateToLong(DateTime.Now);
            // Like CurrentDateTime, these are rebuilt from the clock on every call and never
            // cached.
            if (statItem == VStatItem.CurrentDate)
                return DateTime.Now.ToString("d");
            // The nested StatValue call supplies the time display setting. The cast expects
            // Retr_ShowTime to resolve to an int, which defaultRetr produces from cfg.GetInt when
            // nothing is stored.
            if (statItem == VStatItem.CurrentTime)
                return HSIStrings.TimeToI(DateTime.Now, (int) StatValue(VStatItem.Retr_ShowTime));

            object objValue = null;

            if (isStdStat(statItem))
            {
                // Drops the four-character prefix, so Std_NUMDEC becomes "NUMDEC". defaultStd
                // parses this same text as a VStdItem name.
                string standardKey = statItem.ToString().Substring(4);
                if (standardValues.ContainsKey(standardKey))
                    objValue = standardValues[standardKey];

                // A key stored with a null value is treated like a missing key and falls through
                // to the default.
                if (objValue == null)
                    objValue = defaultStd(standardKey, true);
            }
            else if (isRetrStat(statItem))
            {
                // Drops the five-character prefix, so Retr_CuSum_k becomes "CuSum_k", which must
                // match a VRetrItem name for defaultRetr.
                string retrKey = statItem.ToString().Substring(5);
                if (retrValues.ContainsKey(retrKey))
                    objValue = retrValues[retrKey];

                if (objValue == null)
                    objValue = defaultRetr(retrKey, true);
            }
            else
            {
                // calcStat runs only when no value is held for the item, and any exception it
                // throws is swallowed. If it stored nothing before failing, the next request calls
                // it again, and this request ends in StatError.
                if (!statValues.ContainsKey(statItem))
                {
                    try
                    {
                        calcStat(statItem);
                    }
                    catch (Exception)
                    {
                    }
                }

                if (statValues.ContainsKey(statItem))
                    objValue = statValues[statItem];
            }


            // Retr_Group is allowed to stay null; StatStr shows a null group as Resources.None.
            if (objValue == null && statItem != VStatItem.Retr_Group)
                return new StatError(statItem.ToString());

            return objValue;
        }

        /// <summary>
        /// Membership here decides whether an item is read from retrValues. A Retr_ item missing
        /// from this list is treated as a computed statistic and sent to calcStat instead.
        /// </summary>
        private static bool isRetrStat(VStatItem stat)
        {
            switch (stat)
            {
                case VStatItem.Retr_Count:
                case VStatItem.Retr_RunSumLen:
                case VStatItem.Retr_FilterName:
                case VStatItem.Retr_FilterContent:
                case VStatItem.Retr_StdDevMethod:
                case VStatItem.Retr_ControlMethod:
                case VStatItem.Retr_ExcludeOutliers:
                case VStatItem.Retr_Column:
                case VStatItem.Retr_NonNormalMedian:
                case VStatItem.Retr_MovingAverageSpan:
                case VStatItem.Retr_NonNormalLimitSlices:
                case VStatItem.Retr_CuSum_k:
                case VStatItem.Retr_CuSum_h:
                case VStatItem.Retr_Period:
                case VStatItem.Retr_Query:
                case VStatItem.Retr_Group:
                case VStatItem.Retr_NonNormalLimits:
                case VStatItem.Retr_VSS_AddGroup:
                case VStatItem.Retr_RunValue:
                case VStatItem.Retr_VSS_Pct:
                case VStatItem.Retr_VSS_DF:
                case VStatItem.Retr_VSS_Std:
                case VStatItem.Retr_ShowTime:
                case VStatItem.Retr_ForceDistribution:
                case VStatItem.Retr_NonNormal95Pct:
                case VStatItem.Retr_TrendChartLimits:
                case VStatItem.Retr_EWMAWeight:
                case VStatItem.Retr_CuSum_L:
                case VStatItem.Retr_VSS_Exc:
                case VStatItem.Retr_ConversionMultiplier:
                case VStatItem.Retr_pairedsampletrace:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Membership here decides whether an item is read from standardValues with a defaultStd
        /// fallback. Unlisted Std_ items go to calcStat.
        /// </summary>
        private static bool isStdStat(VStatItem stat)
        {
            switch (stat)
            {
                case VStatItem.Std_NUMDEC:
                case VStatItem.Std_PARTNO:
                case VStatItem.Std_CODEM:
                case VStatItem.Std_DESCRIPT:
                case VStatItem.Std_METRIC:
                case VStatItem.Std_MEASUNIT:
                case VStatItem.Std_RCHART:
                case VStatItem.Std_SUBLG:
                case VStatItem.Std_SUBUG:
                case VStatItem.Std_INDLG:
                case VStatItem.Std_INDUG:
                case VStatItem.Std_REASLO:
                case VStatItem.Std_REASHI:
                case VStatItem.Std_INDLS:
                case VStatItem.Std_INDUS:
                case VStatItem.Std_RNGLG:
                case VStatItem.Std_RNGUG:
                case VStatItem.Std_STDVAR1:
                case VStatItem.Std_STDVAR2:
                case VStatItem.Std_STDVAR3:
                case VStatItem.Std_STDVAR4:
                case VStatItem.Std_DECONST:
                case VStatItem.Std_SCALER:
                case VStatItem.Std_SCALEHI:
                case VStatItem.Std_SCALELO:
                case VStatItem.Std_EXPO:
                case VStatItem.Std_SUBSIZE:
                case VStatItem.Std_TARGETX:
                case VStatItem.Std_TARGETR:
                case VStatItem.Std_DMSPN:
                case VStatItem.Std_DMSPROC:
                case VStatItem.Std_RTCHK:
                case VStatItem.Std_VFLAGS:
                case VStatItem.Std_INDEXUDL:
                case VStatItem.Std_USEEXP:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        ///     Gets the Retr Stat when value not yet set. If setValue is true, set value in retrValues so that future
        ///     calls will not recalculate.
        /// </summary>
        /// <param name="retrKey"></param>
        /// <param name="setValue"></param>
        /// <returns></returns>
        private object defaultRetr(string retrKey, bool setValue)
        {
            // Any failure, including an unknown key in Enum.Parse, ends in null, which is not
            // cached.
            object objValue;
            try
            {
                // Enum.Parse is case-sensitive here, so the key must match the VRetrItem name
                // exactly.
                switch ((VRetrItem) Enum.Parse(typeof(VRetrItem), retrKey))
                {
                    case VRetrItem.FilterContent:
                        objValue = string.Empty;
                        break;
                    // Placeholder objects are used instead of null so the default gets cached and
                    // StatValue does not report a StatError for these items.
                    case VRetrItem.FilterName:
                    case VRetrItem.Period:
                    case VRetrItem.Count:
                    case VRetrItem.Query:
                        objValue = new NotSet();
                        break;
                    case VRetrItem.Column:
                        objValue = new NA();
                        break;
                    case VRetrItem.ForceDistribution:
                        objValue = cfg.GetInt(CfgItem.nnmethod);
                        break;
                    case VRetrItem.NonNormalLimits:
                        objValue = cfg.GetBool(CfgItem.nnctrl);
                        break;
                    case VRetrItem.ExcludeOutliers:
                        objValue = cfg.GetInt(CfgItem.defaultouts);
                        break;
                    case VRetrItem.NonNormalMedian:
                        objValue = cfg.GetBool(CfgItem.nnmedian);
                        break;
                    case VRetrItem.NonNormalLimitSlices:
                        objValue = cfg.GetBool(CfgItem.nnlimitslices);
                        break;
                    // The vss setting is a pipe-separated list read by position: 0 exclude, 1
                    // percent, 2 DF, 3 std, 4 add-group. For example, "true|5|2|1|false" gives
                    // VSS_Exc true, VSS_Pct 5, VSS_DF 2, VSS_Std false and VSS_AddGroup false. A
                    // missing or unparsable field leaves false or 0.
                    case VRetrItem.VSS_AddGroup:
                        string[] vssSettings = HSIStrings.SplitPipes(cfg.GetStr(CfgItem.vss));

                        bool val = false;
                        if (vssSettings.Length > 4)
                            bool.TryParse(vssSettings[4], out val);

                        objValue = val;
                        break;
                    case VRetrItem.ControlMethod:
                        objValue = cfg.GetInt(CfgItem.ctrlmethod);
                        break;
                    case VRetrItem.StdDevMethod:
                        objValue = cfg.GetInt(CfgItem.sdmethod);
                        break;
                    case VRetrItem.RunValue:
                        objValue = cfg.GetInt(CfgItem.runvalue);
                        break;
                    case VRetrItem.RunSumLen:
                        objValue = cfg.GetInt(CfgItem.runsumlen);
                        break;
                    case VRetrItem.VSS_Exc:
                        string[] vssSettings2 = HSIStrings.SplitPipes(cfg.GetStr(CfgItem.vss));

                        bool val2 = false;
                        if (vssSettings2.Length > 0)
                            bool.TryParse(vssSettings2[0], out val2);

                        objValue = val2;
                        break;
                    case VRetrItem.VSS_Pct:
                        string[] vssSettings3 = HSIStrings.SplitPipes(cfg.GetStr(CfgItem.vss));

                        int val3 = 0;
                        if (vssSettings3.Length > 1)
                            int.TryParse(vssSettings3[1], out val3);

                        objValue = val3;
                        break;
                    case VRetrItem.VSS_DF:
                        string[] vssSettings4 = HSIStrings.SplitPipes(cfg.GetStr(CfgItem.vss));

                        int val4 = 0;
                        if (vssSettings4.Length > 2)
                            int.TryParse(vssSettings4[2], out val4);

                        objValue = val4;
                        break;
                    case VRetrItem.VSS_Std:
                        string[] vssSettings5 = HSIStrings.SplitPipes(cfg.GetStr(CfgItem.vss));

                        // VSS_Std is true when field 3 is 0, unparsable or absent. It is false
                        // only when field 3 parses to a non-zero integer.
                        int val5 = 0;
                        if (vssSettings5.Length > 3)
                        {
                            int.TryParse(vssSettings5[3], out val5);
                            objValue = val5 == 0;
                        }
                        else
                        {
                            objValue = true;
                        }
                        break;
                    case VRetrItem.ShowTime:
                        objValue = cfg.GetInt(CfgItem.showtime);
                        break;
                    case VRetrItem.NonNormal95Pct:
                        objValue = cfg.GetBool(CfgItem.nn95);
                        break;
                    case VRetrItem.TrendChartLimits:
                        objValue = cfg.GetInt(CfgItem.trendlim);
                        break;
                    case VRetrItem.MovingAverageSpan:
                        objValue = cfg.GetInt(CfgItem.maspan);
                        break;
                    case VRetrItem.EWMAWeight:
                        objValue = cfg.GetDbl(CfgItem.ewmaweight);
                        break;
                    case VRetrItem.CuSum_L:
                        objValue = cfg.GetInt(CfgItem.cusum_l);
                        break;
                    case VRetrItem.CuSum_k:
                        objValue = cfg.GetDbl(CfgItem.cusum_k);
                        break;
                    case VRetrItem.CuSum_h:
                        objValue = cfg.GetDbl(CfgItem.cusum_h);
                        break;
                    case VRetrItem.ConversionMultiplier:
                        objValue = 1.0;
                        break;
                    case VRetrItem.pairedsampletrace:
                        objValue = cfg.GetLong(CfgItem.pairedsampletrace);
                        break;
                    // A group setting that parses as an integer is stored as an int, so "3"
                    // becomes 3. Anything else, including an empty string, is kept as the raw
                    // string.
                    case VRetrItem.Group:
                        int groupInt;
                        string groupStr = cfg.GetStr(CfgItem.groupspc);
                        if (int.TryParse(groupStr, out groupInt))
                            objValue = groupInt;
                        else
                            objValue = groupStr;
                        break;

                    default:
                        objValue = null;
                        break;
                }
            }
            catch (Exception)
            {
                objValue = null;
            }

            // The non-short-circuit & evaluates both operands. A value is cached only when it is
            // non-null and setValue is true.
            if (objValue != null & setValue)
                retrValues[retrKey] = objValue;
            return objValue;
        }

        /// <summary>
        ///     Gets the Std Stat (if it exists) when value not yet set. If setValue is true, set value in StandardValues so that
        ///     future getStd calls will not recalculate.
        /// </summary>
        /// <param name="stdKey"></param>
        /// <param name="setValue"></param>
        /// <returns></returns>
        private object defaultStd(string stdKey, bool setValue)
        {
            // Any failure, including a key that is not a VStdItem name, gives null, which is not
            // cached.
            object objValue;
            try
            {
                VStdItem stdItem = (VStdItem) Enum.Parse(typeof(VStdItem), stdKey);

                if (stdItem == VStdItem.PARTNO)
                {
                    // pnFromData caches the part number derived from the data. NA records that the
                    // check ran and found no single value, so Compute is not repeated on later
                    // calls; nothing here resets it.
                    if (pnFromData == null)
                    {
                        string pnCol = VDataColumn.PARTNO.ToString();

                        if (data.Rows.Count > 0 && data.Columns.Contains(pnCol))
                        {
                            // Max and Min are compared as strings, so equality means every row
                            // shares one part number. For example, "A1","A1" gives "A1", while
                            // "A1","B2" gives NA.
                            object max = data.Compute("Max(" + pnCol + ")", "");
                            object min = data.Compute("Min(" + pnCol + ")", "");

                            if (notDBNull(max) && notDBNull(min) && max.ToString() == min.ToString())
                                pnFromData = max.ToString();
                        }

                        if (pnFromData == null)
                            pnFromData = new NA();
                    }

                    // only use this part number if all the part number col values are the same
                    if (!(pnFromData is NA))
                        return pnFromData.ToString();
                }

                // Defaults are chosen by category: NotSet for unset text, None for missing limits
                // and sizes, an empty string for free text, 0 for integer settings, and the
                // configured default for NUMDEC.
                switch (stdItem)
                {
                    case VStdItem.PARTNO:
                    case VStdItem.MEASUNIT:
                    case VStdItem.DECONST:
                        objValue = new NotSet();
                        break;
                    case VStdItem.SUBSIZE:
                    case VStdItem.INDLS:
                    case VStdItem.INDUS:
                    case VStdItem.SUBLG:
                    case VStdItem.SUBUG:
                    case VStdItem.RNGLG:
                    case VStdItem.RNGUG:
                    case VStdItem.INDLG:
                    case VStdItem.INDUG:
                    case VStdItem.REASLO:
                    case VStdItem.REASHI:
                    case VStdItem.SCALELO:
                    case VStdItem.SCALEHI:
                    case VStdItem.SCALER:
                    case VStdItem.TARGETX:
                    case VStdItem.TARGETR:
                        objValue = new None();
                        break;
                        // alphanumeric
                    case VStdItem.DESCRIPT:
                    case VStdItem.DMSPN:
                    case VStdItem.DMSPROC:
                    case VStdItem.STDVAR1:
                    case VStdItem.STDVAR2:
                    case VStdItem.STDVAR3:
                    case VStdItem.STDVAR4:
                        objValue = string.Empty;
                        break;
                        // integer
                    case VStdItem.RCHART:
                    case VStdItem.RTCHK:
                    case VStdItem.VFLAGS:
                    case VStdItem.INDEXUDL:
                    case VStdItem.CODEM:
                    case VStdItem.METRIC:
                    case VStdItem.USEEXP:
                    case VStdItem.EXPO:
                        objValue = 0;
                        break;
                    case VStdItem.NUMDEC:
                        objValue = cfg.GetInt(CfgItem.stddefndec);
                        break;
                    // Unlisted items return null, which is not cached, so StatValue reports a
                    // StatError for them.
                    default:
                        objValue = null;
                        break;
                }
            }
            catch (Exception)
            {
                objValue = null;
            }

            if (objValue != null & setValue)
                standardValues[stdKey] = objValue;

            return objValue;
        }

        /// <summary>
        ///     Resources.None if VStatItem not found
        /// </summary>
        /// <param name="statindex"></param>
        /// <returns></returns>
        public string StatStr(int statindex)
        {
            // An index below 1000 that is not a defined VStatItem gives Resources.None rather than
            // reaching StatValue.
            if (statindex < 1000)
            {
                if (Enum.IsDefined(typeof(VStatItem), statindex))
                    return StatStr((VStatItem) statindex);
                return Resources.None;
            }

            // This uses the same engine list and depth counter as StatValue(int), so numeric and
            // string requests can nest inside each other and still get separate engines.
            if (statsEngineList.Count == statsdepth)
                statsEngineList.Add(new StatsEngineRuntime(options.Main, this));

            statsdepth++;
            string val = statsEngineList[statsdepth - 1].CalculateStr(statindex);
            statsdepth--;

            return val;
        }

        /// <summary>
        /// Turns a statistic into display text. Doubles and booleans are handled by type first,
        /// then selected items get item-specific wording, and everything else falls back to
        /// ToString.
        /// </summary>
        public string StatStr(VStatItem statItem)
        {
            // After StatValue, null is only expected for Retr_Group; other missing values arrive
            // as a StatError.
            object objValue = StatValue(statItem);
            if (objValue == null)
            {
                if (statItem == VStatItem.Retr_Group)
                    return Resources.None;
                return string.Empty;
            }

            // Every double is formatted here, before the item switch, using the item's percent and
            // decimal rules. Switch cases below only see values of other types.
            if (objValue is double)
            {
                bool isPct = percentValue(statItem);
                string numFormat = SpecialFormat(statItem, isPct);
                return FormatDbl(Convert.ToDouble(objValue), numFormat, isPct, addOneToNumDec(statItem));
            }

            // Two items get their own boolean wording; every other boolean becomes Yes or No.
            if (objValue is bool)
            {
                if (statItem == VStatItem.Retr_NonNormalMedian)
                {
                    if (Convert.ToBoolean(objValue))
                        return StatsStr.Median;
                    return StatsStr.Mean;
                }
                if (statItem == VStatItem.Retr_NonNormalLimitSlices)
                {
                    if (Convert.ToBoolean(objValue))
                        return StatsStr.LimitedSlices;
                    return StatsStr.UnlimitedSlices;
                }

                if (Convert.ToBoolean(objValue))
                    return StatsStr.Yes;
                return StatsStr.No;
            }

            // Reached only for values that are neither double nor bool.
            switch (statItem)
            {
                case VStatItem.Retr_FilterName:
                case VStatItem.Retr_FilterContent:
                case VStatItem.Std_DESCRIPT:
                    // An empty filter name, filter content or description is shown as the "not
                    // set" text.
                    if (objValue.ToString().Length == 0)
                        return CfgStr.notset;
                    if (statItem == VStatItem.Retr_FilterContent)
                        return HSIStrings.DisplaySPCFilter(objValue.ToString(), cfg);
                    return objValue.ToString();

                case VStatItem.Std_RCHART:
                    int rchart = 0;
                    int.TryParse(objValue.ToString(), out rchart);

                    // The comparison is on the formatted SubSize text. When it reads "1", the
                    // display is moving range whatever RCHART stores.
                    if (StatStr(VStatItem.SubSize) == "1")
                        rchart = (int) HSIStdCalc.VEnumRChart.MovingRange;

                    switch (rchart)
                    {
                        case (int) HSIStdCalc.VEnumRChart.MovingRange:
                            return StatsStr.MovingRange;
                        case (int) HSIStdCalc.VEnumRChart.Sigma:
                            return StatsStr.Sigma;
                        default:
                            return StatsStr.Range;
                    }

                case VStatItem.Std_CODEM:
                    int codem = 0;
                    int.TryParse(objValue.ToString(), out codem);
                    switch (codem)
                    {
                        case (int) HSIStdCalc.VEnumCodeM.TargetNominalX:
                            return StatsStr.TargetNominal;
                        case (int) HSIStdCalc.VEnumCodeM.ShortRun:
                            return StatsStr.ShortRun;
                        case (int) HSIStdCalc.VEnumCodeM.Standardized:
                            return StatsStr.Standardized;
                        case (int) HSIStdCalc.VEnumCodeM.Uncoded:
                            return StatsStr.Uncoded;
                        default:
                            return Resources.NA;
                    }

                // The stored METRIC value is ignored; the system is inferred from the upper-cased
                // display text of Std_MEASUNIT. Both short codes and longer names are listed
                // because that text may be a mapped resource string or the raw stored unit.
                // Unlisted units give Resources.NA.
                case VStatItem.Std_METRIC:
                    switch (StatStr(VStatItem.Std_MEASUNIT).ToUpper())
                    {
                        case "IN":
                        case "INCH":
                        case "PS":
                        case "PSI":
                        case "OZ":
                        case "OUNCE":
                        case "LB":
                        case "POUND":
                        case "F":
                        case "FAHRENHEIT":
                        case "IP":
                        case "INCH-POUND":
                        case "FLUIDOUNCE":
                            return StatsStr.English;
                        case "MM":
                        case "MILLIMETER":
                        case "KP":
                        case "KILOPASCAL":
                        case "ML":
                        case "MILLILITER":
                        case "KG":
                        case "KILOGRAM":
                        case "C":
                        case "CELSIUS":
                        case "DN":
                        case "DECINMETER":
                        case "GRAM":
                            return StatsStr.Metric;
                        default:
                            return Resources.NA;
                    }

                case VStatItem.Std_MEASUNIT:
                    // Known two-letter codes are matched case-insensitively to resource names, and
                    // any other unit is shown as stored.
                    switch (objValue.ToString().ToUpper())
                    {
                        case "IN":
                            return StdStr.Inch;
                        case "PS":
                            return StdStr.PSI;
                        case "OZ":
                            return StdStr.Ounce;
                        case "LB":
                            return StdStr.Pound;
                        case "F":
                            return StdStr.Fahrenheit;
                        case "IP":
                            return StdStr.InchPound;
                        case "MM":
                            return StdStr.Millimeter;
                        case "KP":
                            return StdStr.Kilopascal;
                        case "ML":
                            return StdStr.Milliliter;
                        case "KG":
                            return StdStr.Kilogram;
                        case "C":
                            return StdStr.Celsius;
                        case "DN":
                            return StdStr.DeciNMeter;
                        default:
                            return objValue.ToString();
                    }

                case VStatItem.Std_USEEXP:
                    if (objValue.ToString() == "1")
                        return StatsStr.Yes;
                    return StatsStr.No;

                case VStatItem.Distribution:
                    int dist = 0;
                    int.TryParse(objValue.ToString(), out dist);
                    switch (dist)
                    {
                        case (int) AnalysisMethod.Normal:
                            return StatsStr.Normal;
                        case (int) AnalysisMethod.NotModeled:
                        case (int) AnalysisMethod.NotModeled2:
                            return StatsStr.NonNormalNotModeled;
                        case (int) AnalysisMethod.HuberUniform:
                        case (int) AnalysisMethod.HuberUniform4:
                        case (int) AnalysisMethod.UniformTest:
                            return StatsStr.Uniform;
                        case (int) AnalysisMethod.Multivariate:
                            return StatsStr.MultiVariate;
                        case (int) AnalysisMethod.Extended:
                        case (int) AnalysisMethod.Combination:
                            return StatsStr.NonNormal;
                        default:
                            return StatsStr.NoDistribution;
                    }

                // 1 gives the control-based exclusion text and 2 the runs-based text, both filled
                // with the configured control label. Any other value, or text that is not an
                // integer, gives ExcludeNone.
                case VStatItem.Retr_ExcludeOutliers:
                    string[] controlLabels = HSIStrings.SplitPipes(CfgStr.defaultoutitemsP1, cfg.GetCfgStr(CfgItem.ctrllabel));

                    int outs;
                    if (int.TryParse(objValue.ToString(), out outs) && outs > 0 && outs < 3)
                    {
                        if (outs == 1)
                            return HSIStrings.GetResourceString(StatsStr.ExcludeControl, cfg.GetStr(CfgItem.ctrllabel));

                        return HSIStrings.GetResourceString(StatsStr.ExcludeRuns, cfg.GetStr(CfgItem.ctrllabel));
                    }
                    return StatsStr.ExcludeNone;

                // Both methods share one rule: "1" shows the SSD label, and any other value shows
                // the factors label.
                case VStatItem.Retr_StdDevMethod:
                case VStatItem.Retr_ControlMethod:
                    if (objValue.ToString() == "1")
                        return StatsStr.SSD;
                    return StatsStr.Factors;

                // Only "1" selects the second label; every other value shows the first.
                case VStatItem.Retr_RunValue:
                    string[] runvalues = HSIStrings.SplitPipes(CfgStr.runvalueitemsP2,
                        cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel));
                    if (objValue.ToString() == "1")
                        return runvalues[1];
                    return runvalues[0];

                case VStatItem.Retr_ShowTime:
                    // The stored integer is used as an index into the pipe-separated show-time
                    // labels, and unparsable text becomes index 0.
                    string[] showTimeItems = CfgStr.showtimeitems.Split('|');
                    int showTime = 0;
                    int.TryParse(objValue.ToString(), out showTime);
                    return showTimeItems[showTime];

                case VStatItem.Retr_ForceDistribution:
                    int forceDist = 0;
                    int.TryParse(objValue.ToString(), out forceDist);
                    switch (forceDist)
                    {
                        case 1:
                            return StatsStr.ForceNormal;
                        case 2:
                            return StatsStr.ForceNonNormal;
                        default:
                            return StatsStr.AutoSelectDistribution;
                    }

                case VStatItem.HighDateTimeQueried:
                case VStatItem.LowDateTimeQueried:
                case VStatItem.HighDateTimeRetrieved:
                case VStatItem.LowDateTimeRetrieved:
                case VStatItem.CurrentDateTime:
                    // NA and StatError values are shown as their own text. Anything else is read
                    // as a long-encoded date and formatted with the current show-time setting.
                    if (objValue is NA || objValue is StatError)
                        return objValue.ToString();

                    int showTime2 = cInt(VStatItem.Retr_ShowTime);
                    DateTime dt = HSIStrings.LongToDate(Convert.ToInt64(objValue));
                    return HSIStrings.DateTimeToI(dt, showTime2);

                case VStatItem.Retr_Period:
                    if (objValue is NA || objValue is StatError)
                        return objValue.ToString();

                    HSIPeriod p = new HSIPeriod(cfg, objValue.ToString());
                    return p.PeriodLabel();

                // The value is a bitmask where bit i selects label i. For example, 5 sets bits 0
                // and 2, giving "label0,label2". A non-int value, or a mask that selects no label,
                // gives Resources.NA.
                case VStatItem.Retr_TrendChartLimits:
                    if (objValue is int)
                    {
                        int selectedLimits = Convert.ToInt32(objValue);
                        string[] limitLabels = HSIStrings.SplitPipes(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel),
                            cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel));

                        string val = string.Empty;

                        for (int i = 0; i < limitLabels.Length; i++)
                        {
                            int limitVal = Convert.ToInt32(Math.Pow(2, i)); // always 2^i

                            if ((selectedLimits & limitVal) == limitVal)
                            {
                                if (val.Length > 0)
                                    val += ",";
                                val += limitLabels[i];
                            }
                        }

                        if (val.Length > 0)
                            return val;
                    }
                    return Resources.NA;

                case VStatItem.Retr_Group:
                    string groupText = HSIStrings.GroupText(objValue, cfg);

                    // When add-group is on and the subgroup size varies, a change-in-subgroup-size
                    // note is used alone or appended to the existing group text.
                    if (Convert.ToBoolean(StatValue(VStatItem.Retr_VSS_AddGroup)) && isTrue(VStatItem.VaryingSubsize))
                        if (groupText.Length == 0)
                            groupText = StatsStr.ChangeInSS;
                        else
                            groupText = HSIStrings.GetResourceString(StatsStr.ChangeInSSToo, groupText);

                    // An empty group description is shown as Resources.None rather than a blank.
                    if (groupText.Length == 0)
                        groupText = Resources.None;

                    return groupText;

                case VStatItem.Retr_NonNormalLimits:
                    // A value is shown only when SubSize is an integer equal to 1. The text comes
                    // from useNonNormalLimits, not from the stored setting.
                    if (isInt(VStatItem.SubSize) && cInt(VStatItem.SubSize) == 1)
                        return useNonNormalLimits().ToString();
                    return Resources.NA;

                // The value is a direct index into the CuSum limit labels. A non-int value or an
                // index outside the list gives Resources.Unknown.
                case VStatItem.Retr_CuSum_L:
                    if (objValue is int)
                    {
                        int cusLimits = Convert.ToInt32(objValue);
                        string[] limitLabels = HSIStrings.SplitPipes(CfgStr.cusumlitemsP3, cfg.GetStr(CfgItem.indlimlabel),
                            cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel));

                        if (cusLimits >= 0 && cusLimits < limitLabels.Length)
                            return limitLabels[cusLimits];
                    }

                    return Resources.Unknown;

                // The exponent is shown only when Std_USEEXP is true; otherwise Resources.NA.
                case VStatItem.Std_EXPO:
                    if (isTrue(VStatItem.Std_USEEXP))
                        return objValue.ToString();

                    return Resources.NA;

                case VStatItem.Std_DECONST:
                    if (objValue.ToString().Length == 0)
                        return StatsStr.NONE;

                    return objValue.ToString();

                // 0 means no exclusion and shows No; any other integer is inserted into the
                // ExcludeDF message. A value that is not an integer shows Uncertain.
                case VStatItem.Retr_VSS_DF:
                    if (isInt(VStatItem.Retr_VSS_DF))
                    {
                        int df = cInt(VStatItem.Retr_VSS_DF);
                        if (df == 0)
                            return StatsStr.No;

                        return HSIStrings.GetResourceString(StatsStr.ExcludeDF, df.ToString());
                    }
                    return StatsStr.Uncertain;

                // Same pattern as VSS_DF: 0 shows No, any other integer fills the ExcludePct
                // message, and non-integers show Uncertain.
                case VStatItem.Retr_VSS_Pct:
                    if (isInt(VStatItem.Retr_VSS_Pct))
                    {
                        int pct = cInt(VStatItem.Retr_VSS_Pct);
                        if (pct == 0)
                            return StatsStr.No;

                        return HSIStrings.GetResourceString(StatsStr.ExcludePct, pct.ToString());
                    }
                    return StatsStr.Uncertain;

                case VStatItem.Std_RTCHK:
                    return rtChkStr();

                // A LastXBar value that is not a double but parses as one gets the same formatting
                // as doubles. Text that cannot be parsed is shown unchanged.
                case VStatItem.LastXBar:
                    double dbl = 0;
                    if (double.TryParse(objValue.ToString(), out dbl))
                    {
                        bool isPct = percentValue(statItem);
                        string numFormat = SpecialFormat(statItem, isPct);
                        return FormatDbl(dbl, numFormat, isPct, addOneToNumDec(statItem));
                    }
                    return objValue.ToString();

                // 0 shows the count label, a positive index shows the configured trace label, and
                // a negative index shows the number itself.
                case VStatItem.Retr_pairedsampletrace:
                    int traceIndex = Convert.ToInt32(objValue);
                    if (traceIndex == 0)
                        return Resources.Count;

                    if (traceIndex > 0)
                        return cfg.TraceLabel(traceIndex);

                    return objValue.ToString();
            }

            return objValue.ToString(); // all else
        }

        /// <summary>
        /// Builds the text for the Std_RTCHK bitmask. 0 gives Resources.None, a non-integer value
        /// gives Uncertain, and otherwise the result is built from the bit labels and group labels
        /// through checkRT.
        /// </summary>
        private string rtChkStr()
        {
            if (isInt(VStatItem.Std_RTCHK))
            {
                int rchk = cInt(VStatItem.Std_RTCHK);
                if (rchk == 0)
                    return Resources.None;

                string val = string.Empty;

                Dictionary<int, string> dictLabels = new Dictionary<int, string>();
                string[] labels = HSIStrings.SplitPipes(CfgStr.rtchkitemsP4, cfg.GetStr(CfgItem.ctrllabel),
                    cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel));

                // Bit i is keyed by its value 2^i, so bit 0 maps to key 1 and bit 3 to key 8,
                // matching the masks used below.
                for (int i = 0; i < labels.Length; i++)
                    dictLabels.Add(Convert.ToInt32(Math.Pow(2, i)), labels[i]);

                labels = HSIStrings.SplitPipes(CfgStr.rtchkgroupsP4, cfg.GetStr(CfgItem.ctrllabel),
                    cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel));

                // Each call passes one mask covering a contiguous range of bits, and val is passed
                // by reference. The ranges are 15 = bits 0–3, 240 = 4–7, 3072 = 10–11, 768 = 8–9,
                // 12288 = 12–13, 49152 = 14–15, 196608 = 16–17, 786432 = 18–19, 3145728 = 20–21,
                // 12582912 = 22–23 and 50331648 = 24–25. Bits 10–11 are handled before bits 8–9,
                // and eleven group labels are indexed.
                checkRT(ref val, dictLabels, rchk, 15, labels[0]);
                checkRT(ref val, dictLabels, rchk, 240, labels[1]);
                checkRT(ref val, dictLabels, rchk, 3072, labels[2]);
                checkRT(ref val, dictLabels, rchk, 768, labels[3]);
                checkRT(ref val, dictLabels, rchk, 12288, labels[4]);
                checkRT(ref val, dictLabels, rchk, 49152, labels[5]);
                checkRT(ref val, dictLabels, rchk, 196608, labels[6]);
                checkRT(ref val, dictLabels, rchk, 786432, labels[7]);
                checkRT(ref val, dictLabels, rchk, 3145728, labels[8]);
                checkRT(ref val, dictLabels, rchk, 12582912, labels[9]);
                checkRT(ref val, dictLabels, rchk, 50331648, labels[10]);

                // An empty result after all groups shows Resources.None instead of a blank.
                if (val.Length == 0)
                    return Resources.None;
                return val;
            }

            // A Std_RTCHK value that is not an integer shows Uncertain.
            return StatsStr.Uncertain;
        }
    }
}
