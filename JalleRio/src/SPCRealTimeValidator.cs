/*
 * Runs real-time failure checks on one subgroup of values against an SPC standard. CheckRTFs first
 * applies the standard's reasonable limits and stops there if any value fails. Otherwise it
 * retrieves historical statistics when the checks need them, strips null and sentinel values,
 * passes the compacted data to RTCheckSPC and maps failure indexes back to the caller's positions.
 * Retrieved statistics are cached per part number, built from the instance's Filter and PeriodStr,
 * until ClearRetrievals or ClearRetrieval drops them. The remaining methods turn the reports into
 * a summed total and a text note.
 */
using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio
{
    public class SPCRealTimeValidator
    {
        /// <summary>
        /// Cache of retrieved statistics, keyed by part number only. Filter and PeriodStr are not
        /// part of the key, so changing them has no effect on a cached part until it is cleared.
        /// </summary>
        private Dictionary<string, VStats> vstatsDict = new Dictionary<string, VStats>();
        private readonly HSIMain main;

        public SPCRealTimeValidator(HSIMain main)
        {
            this.main = main;
        }

        /// <summary>
        /// Either the name of an SPC filter or filter text, which createVStats wraps before use.
        /// </summary>
        public string Filter { get; set; }
        /// <summary>
        /// When empty, this is filled from configuration on the first retrieval and then stays set.
        /// </summary>
        public string PeriodStr { get; set; }


        public List<RTCheckReport> CheckRTFs(SPCStandard std, List<double?> subgroup)
        {

            // No reports are returned when there is no standard, no list, or no value that is both
            // present and not a sentinel.
            if (std == null || subgroup == null || subgroup.Where(x => x.HasValue && !HSIMath.IsSentinel(x)).Count() == 0)
            {
                return new List<RTCheckReport>();
            }

            // Reasonable-limit reports come first. If any of them failed, only they are returned,
            // and retrieval and the SPC checks are skipped.
            List<RTCheckReport> retList = CheckReasonableLimits(std, subgroup);
            foreach (RTCheckReport rep in retList)
            {
                if (!rep.Passed)
                {
                    return retList;
                }
            }
            VStats statsObj;
            // statsObj stays null when the configured checks need no history.
            if (RTCheckSPC.RetrievalRequired(std, main.cfg))
            {
                statsObj = GetVStats(std);
                //Handle cumulative checks and re-retrieval with finalized cumsum alias
                if (std.RTChkList.Contains(RTFCheckEnum.CuSumfailureAbove)
                 || std.RTChkList.Contains(RTFCheckEnum.CuSumfailureBelow))
                {
                    statsObj.UpdatedDataTable(ChartType.SpcCusumChart, "");
                }
            }
            else
            {
                statsObj = null;
            }
            bool needsSubgroupChecks;
            Dictionary<int, int> outputInputMap;
            // Example: values 5, null, 7 give data 5, 7, a map of 0 to 0 and 1 to 2, and
            // needsSubgroupChecks false, so PerformRTChecks receives true as its last argument.
            var data = RemoveNulls(subgroup, out needsSubgroupChecks, out outputInputMap);
            var finalRetList = RTCheckSPC.PerformRTChecks(statsObj, main.cfg, std, data, !needsSubgroupChecks);
            // Individual failure indexes refer to the compacted data, so they are rewritten to the
            // caller's positions; with the map above, a failure at 1 is reported at 2.
            foreach (var report in finalRetList)
            {
                if (report.IndividualFailureList.Count > 0)
                {
                    List<int> lst = new List<int>();
                    foreach (var i in report.IndividualFailureList)
                    {
                        lst.Add(outputInputMap[i]);
                    }
                    report.IndividualFailureList = lst;
                }
            }
            return finalRetList;
        }

        public void ClearRetrievals()
        {
            this.vstatsDict.Clear();
        }

        public void ClearRetrieval(SPCStandard std)
        {
            // Removing a part that is not cached does nothing.
            if (this.vstatsDict.ContainsKey(std.PartNo))
            {
                this.vstatsDict.Remove(std.PartNo);
            }
        }

        public static string GenerateRTFNote(List<RTCheckReport> checks)
        {
            // Joins each failed check's message with " | ", adding " (xN)" when an individual
            // check failed on more than one value, then drops the trailing separator. A result
            // might be "X Above Reasonable Limit 10 (x2) | X Below Reasonable Limit 1". No
            // failures give an empty string.
            string failNote = "";
            foreach (var check in checks)
            {
                if (!check.Passed)
                {
                    failNote += check.FailureMessage;
                    if (check.IsIndividualCheck && check.IndividualFailureList.Count > 1)
                    {
                        failNote += " (x" + check.IndividualFailureList.Count + ")";
                    }
                    failNote += " | ";
                }
            }
            if (failNote.EndsWith(" | "))
            {
                failNote = failNote.Remove(failNote.Length - 3);
            }
            return failNote;
        }

        public Tuple<int, string> GetRTFTotalandNote(SPCStandard std, List<double?> values)
        {
            // The total adds the integer value of RTFCheckPerformed for every failed check.
            int total = 0;
            var checks = CheckRTFs(std, values);
            foreach (var check in checks)
            {
                if (!check.Passed)
                {
                    total += (int)check.RTFCheckPerformed;
                }
            }
            return Tuple.Create(total, GenerateRTFNote(checks));
        }

        public int GetRTFTotal(SPCStandard std, List<double?> values)
        {
            // GetRTFTotal and GetRTFNote each run the full checks, so call GetRTFTotalandNote once
            // when both are needed.
            return GetRTFTotalandNote(std, values).Item1;
        }

        public string GetRTFNote(SPCStandard std, List<double?> values)
        {
            return GetRTFTotalandNote(std, values).Item2;
        }

        public VStats GetVStats(SPCStandard std)
        {
            VStats statsObj;
            if (!vstatsDict.ContainsKey(std.PartNo))
            {
                // On first use for a part, the configured retrieval count becomes the retrieval
                // Count, outliers are included, and the period falls back to the configured
                // default.
                var skipSize = main.cfg.GetInt(CfgItem.deretrievalcount);
                if (String.IsNullOrEmpty(PeriodStr))
                {
                    PeriodStr = (main.cfg.GetStr(CfgItem.perioddespc));
                }
                bool includeOutliers = true;
                var retrOverrides = createRetrOverridesDict(PeriodStr, skipSize, includeOutliers);
                statsObj = createVStats(std, retrOverrides, Filter);
                vstatsDict.Add(std.PartNo, statsObj);
            }
            else
            {
                statsObj = vstatsDict[std.PartNo];
            }
            return statsObj;
        }

        private List<double> RemoveNulls(List<double?> values, out bool needSubgroupChecks, out Dictionary<int,int> outputInputMap)
        {
            needSubgroupChecks = true;
            List<double> data = new List<double>();
            outputInputMap = new Dictionary<int, int>();
            int count = 0;
            for (int i = 0; i < values.Count; i++)
            {
                var value = values[i];
                // Any null or sentinel value marks the subgroup as incomplete and is skipped
                // without taking an output index.
                if (!value.HasValue || HSIMath.IsSentinel(value))
                {
                    needSubgroupChecks = false;
                    continue;
                }
                else
                {
                    data.Add(value.Value);
                    // Maps each index in data back to its index in values.
                    outputInputMap[count] = i;
                    count++;
                }
            }
            return data;
        }

        private List<RTCheckReport> CheckReasonableLimits(SPCStandard std, List<double?> dataValues)
        {
            List<RTCheckReport> ret = new List<RTCheckReport>();

            // Each limit is checked only when it is not a sentinel, and its report is added
            // whether it passed or not.
            if (!HSIMath.IsSentinel(std.UpperReasLim))
            {
                var report = new RTCheckReport(RTFCheckEnum.XAboveReasonableLimit);
                // Indexes recorded here are positions in the original list, with nulls skipped, so
                // no remapping is needed. A value fails when RTCheckSPC.XAboveReasLimit returns
                // false for it.
                for (int i = 0; i < dataValues.Count; i++)
                {
                    var subgroupVal = dataValues[i];
                    if (subgroupVal == null)
                    {
                        continue;
                    }
                    if (!RTCheckSPC.XAboveReasLimit(subgroupVal.Value, std.UpperReasLim))
                    {
                        report.IndividualFailureList.Add(i);
                    }
                }
                if (report.IndividualFailureList.Count > 0)
                {
                    report.FailureMessage = "X Above Reasonable Limit " + std.UpperReasLim;
                    report.Passed = false;
                }
                ret.Add(report);
            }

            if (!HSIMath.IsSentinel(std.LowerReasLim))
            {
                var report = new RTCheckReport(RTFCheckEnum.XBelowReasonableLimit);
                for (int i = 0; i < dataValues.Count; i++)
                {
                    var subgroupVal = dataValues[i];
                    if (subgroupVal == null)
                    {
                        continue;
                    }
                    if (!RTCheckSPC.XBelowReasLimit(subgroupVal.Value, std.LowerReasLim))
                    {
                        report.IndividualFailureList.Add(i);
                    }
                }
                if (report.IndividualFailureList.Count > 0)
                {
                    report.FailureMessage = "X Below Reasonable Limit " + std.LowerReasLim;
                    report.Passed = false;
                }
                ret.Add(report);
            }

            return ret;
        }

        //Hardcoded SPC retrieval type
        private VStats createVStats(SPCStandard std, Dictionary<string, object> retrOverrides, string filter)
        {
            RetrChoices retrChoiceObj = new RetrChoices(true);
            retrChoiceObj.RetrievalOverrides = retrOverrides;

            //Force CuSum chart to be created, if other charts is ever created this means it will still be first in the chart family list
            retrChoiceObj.Charts.Add(ChartType.SpcControlChart);
            retrChoiceObj.Charts.Add(ChartType.SpcCusumChart);

            // Count and Period come from the overrides dictionary, which createRetrOverridesDict
            // fills with an int and a string under these keys.
            retrChoiceObj.Count = (int)retrOverrides[VRetrItem.Count.ToString()];

            if (!String.IsNullOrEmpty(filter))
            {
                // A name known as an SPC filter is used as it is; any other text is wrapped in
                // braces and double quotes.
                if (main.filter.AllNames(FilterType.SPC).Contains(filter))
                {
                    retrChoiceObj.Filter = filter;
                }
                else
                {
                    retrChoiceObj.Filter = "\"{" + filter + "}\"";
                }
            }
            
            retrChoiceObj.StandardSettings = new StandardSettings(std.PartNo);
            retrChoiceObj.Period = (string)retrOverrides[VRetrItem.Period.ToString()];
            var chartFamList = new ChartFamilyGen(main).GenerateChartFamilies(retrChoiceObj);
            return (VStats)chartFamList[0].StatsObj(0);   
        }

        private static Dictionary<string, object> createRetrOverridesDict(string period, int maxCount, bool includeOutliers)
        {
            Dictionary<string, object> retrOverrides = new Dictionary<string, object>();
            retrOverrides.Add(VRetrItem.Period.ToString(), period);
            // An includeOutliers value of true is stored as ExcludeOutliers 0, and false as 1.
            retrOverrides.Add(VRetrItem.ExcludeOutliers.ToString(), includeOutliers ? 0 : 1);
            retrOverrides.Add(VRetrItem.Count.ToString(), maxCount);
            return retrOverrides;
        }
    }
}
