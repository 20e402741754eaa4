using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class exists to store all of the RTChecks and their relevant commentary in one location.
/// </summary>
namespace JalleRio
{
    /// <summary>
    /// Contains methods to perform each individual real-time SPC (statistical process control) check. This
    /// implementation is used to perform these checks on CHART TYPES. See the corresponding 'RTCheckSPCIndividuals'
    /// for real-time check implementations on individuals.
    /// This class has been provided as a public interface such that functionality can be easily invoked via
    /// commands straight from the client directory.
    /// The main entrance for this class is the PerformRTChecks().
    /// </summary>
    public static class RTCheckSPC
    {
        #region RTFCheckInfo

        /// <summary>
        /// Contains all information required for any real time failure check.
        /// Attributes of this class will be set to null if insufficient information
        /// is present to calculate these values. For example, If you have chosen
        /// a sub grouping size of 1, you will not have any range data. Any exceptions
        /// that occur at the moment of creation are thrown as Exception().
        /// </summary>
        public class RTFCheckInfo
        {
            public VStats vStats { get; set; }
            public SPCStandard Std { get; set; }
            public double xBar { get; set; }
            public double? rBar { get; set; }
            public double? Range { get; set; }
            public List<double> Values { get; set; }
            public double Sum { get; set; }
            public double SumSqrs { get; set; }
            public double? ValuesStandardDeviation { get; set; }

            public static RTFCheckInfo Generate(SPCStandard std, List<double> values,
                VStats vstats, bool useFactorsMethod)
            {
                // An empty or null sample throws here, so the .Value reads below are never reached
                // with a null aggregate.
                if (values == null || values.Count < 1)
                    throw new Exception("Values must be provided to generate RTFCheckInfo");

                RTFCheckInfo returnValue = new RTFCheckInfo();
                returnValue.Std = std;
                returnValue.Values = values;
                // The three aggregates are all non-null at this point, because values was checked
                // above.
                returnValue.xBar = RTCheckSPC.GetXbar(values).Value;
                returnValue.Sum = RTCheckSPC.GetSum(values).Value;
                returnValue.SumSqrs = RTCheckSPC.GetSumSqrs(values).Value;

                // When retrieval is not required, vStats is not stored. Checks that read
                // info.vStats would then fail on null, so RetrievalRequired has to return true for
                // every check that reads it.
                if (RetrievalRequired(std, useFactorsMethod))
                {
                    returnValue.vStats = vstats;
                    // StatValue returns "NA" when no RBar exists. rBar then stays null, and with
                    // the factors method this leaves ValuesStandardDeviation null.
                    if (returnValue.vStats.StatValue(VStatItem.RBar).ToString() == "NA")
                    {
                        // The data values from VStats supply the previous subgroups used by the
                        // moving-range and sigma range modes.
                        returnValue.Range = RTCheckSPC.GetRange(values, std.Rangechart, useFactorsMethod, returnValue.vStats.GetDataValues());
                        returnValue.rBar = null;
                    }
                    else
                    {
                        returnValue.rBar = (double)returnValue.vStats.StatValue(VStatItem.RBar);
                        returnValue.Range = RTCheckSPC.GetRange(values, std.Rangechart, useFactorsMethod, returnValue.vStats.GetDataValues());
                    }
                    if (useFactorsMethod && returnValue.rBar != null)
                    {
                        // the belsavel method for calculating standard deviation
                        returnValue.ValuesStandardDeviation
                            = (double)DRANERELMath.StdDevFactors(returnValue.Values.Count, returnValue.rBar.Value, false);
                    }
                    // the SigmaChart method for calculating standard deviation
                    // the standard deviation used by excel
                    else if (!useFactorsMethod)
                    {
                        // Uses the sum and the sum of squares over the current sample only.
                        returnValue.ValuesStandardDeviation
                            = (double)DRANERELMath.StdDevSSD(returnValue.Sum, returnValue.SumSqrs, returnValue.Values.Count);
                    }
                    else // I can't think of any scenario where this would be called, but it's still here as a batch descguard if it comes to bite me in the ass
                    {
                        returnValue.ValuesStandardDeviation = null;
                    }
                }
                else
                {
                    // No previous data is passed here, so the MovingRange and SigmaChart modes
                    // return a null Range.
                    returnValue.Range = GetRange(values, std.Rangechart, useFactorsMethod);
                }

                return returnValue;
            }

            public static RTFCheckInfo Generate(SPCStandard std, List<double> values, VStats vstats, DRANERELCfg cfg)
            {
                // An sdmethod of 0 selects the factors method. Any other value selects the
                // sum-of-squares standard deviation.
                bool shouldUseFactorsMethodForRBar = (cfg.GetInt(CfgItem.sdmethod) == 0);
                return RTFCheckInfo.Generate(std, values, vstats, shouldUseFactorsMethodForRBar);
            }
        }

        #endregion

        public static List<RTCheckReport> PerformRTChecks(VStats vstats, DRANERELCfg cfg, SPCStandard std, List<double> values, bool individualChecksOnly)
        {
            /// The sigmachart method for calculating standard deviation is more expensive to collect, but is much more correct.
            /// Belsavel has traditionally provided the factors method for newbies as it was much cheaper to performe back in the
            /// day. 
            bool useFactorsMethod = (cfg.GetInt(CfgItem.sdmethod) == 0);
            RTFCheckInfo info = RTFCheckInfo.Generate(std, values, vstats, cfg);
            List<RTCheckReport> results = new List<RTCheckReport>();

            // doIt adds every non-null report to results, including those that passed. A null
            // report means the check could not be evaluated, and it is left out of results. The
            // failure message is filled in only for reports that failed.
            Func<RTFCheckEnum, RTCheckReport> doIt = (item) =>
            {
                var param = GetRTFCheck(item, info, cfg, useFactorsMethod);

                // Establish error message for UI and reporting here.
                if (param != null)
                {
                    if (!param.Passed)
                        param.FailureMessage = cfg.GetRTFStr(param.RTFCheckPerformed, std, param.XValue, param.CheckValue);

                    results.Add(param);
                }

                return param;
            };

            // masterList is a lazy query over std.RTChkList. The Where filters added below are
            // only applied when the foreach enumerates it, so RTChkList must not change before
            // then.
            var masterList = std.RTChkList.AsEnumerable(); // NOTE: this is the only (and the simplest) way to remain generic here

            // Evaluate cumulative sum checks first, and if low or high sums have failed, 
            // do not evaluate the opposite cumulative sum.
            // This is because we are resetting cumulative sum calculations upon violation.
            if (!individualChecksOnly && std.RTChkList.Contains(RTFCheckEnum.CuSumfailureBelow))
            {
                RTCheckReport cuSumResult = doIt.Invoke(RTFCheckEnum.CuSumfailureBelow);
                if (cuSumResult != null && !cuSumResult.Passed)
                    masterList = masterList.Where(x => x != RTFCheckEnum.CuSumfailureAbove);

                // this is performed either way.
                masterList = masterList.Where(x => x != RTFCheckEnum.CuSumfailureBelow);
            }

            foreach (var item in masterList)
            {
                // continue if individual check, as those are being performed by the other class
                if (individualChecksOnly && !RTCheckSPC.IsIndividualCheck(item))
                    continue;

                doIt(item);
            }

            return (results);
        }

        public static double? GetXbar(List<double> values)
        {
            if (values == null || values.Count == 0)
                return null;
            double mean = 0;
            foreach (double item in values)
                mean += item;
            return mean / values.Count;
        }

        /// <summary>
        /// Calculates the sum. Different from GetXbar() only in that there is no denominator.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double? GetSum(List<double> values)
        {
            if (values == null || values.Count == 0)
                return null;
            double sum = 0;
            foreach (double item in values)
                sum += item;
            return sum;
        }

        /// <summary>
        /// Sum of Squares
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double? GetSumSqrs(List<double> values)
        {
            if (values == null || values.Count == 0)
                return null;
            double sumSqrs = 0;
            foreach (double item in values)
                sumSqrs += Math.Pow(item, 2);
            return sumSqrs;
        }


        /// <summary>
        /// This returns null when the previous data needed for a moving or sigma range is missing.
        /// </summary>
        private static double? GetRange(List<double> values, SPCStandard.RngeChtType mode, bool useFactorsMethod, List<List<double>> prevValues = null)
        {
            if (values == null || values.Count == 0)
            {
                throw new Exception("No values provided to GetRange()");
            }

            // let's not allow half a trillion representation
            if (values.Count == 1 && mode == SPCStandard.RngeChtType.RangeChart)
                mode = SPCStandard.RngeChtType.MovingRange;

            switch (mode)
            {
                // Passing a single value here would give 0, but the remap above prevents that
                // case.
                case SPCStandard.RngeChtType.RangeChart:
                    return GetSimpleRange(values);
                case SPCStandard.RngeChtType.MovingRange:
                    if (prevValues != null && prevValues.Count > 0)
                    {
                        // Only the newest previous subgroup is used. If it is empty, the method
                        // falls through to return null rather than searching further back.
                        int prevValIndex = prevValues.Count - 1;
                        if (prevValues[prevValIndex] != null && prevValues[prevValIndex].Count > 0)
                            return GetMovingRange(GetXbar(values), GetXbar(prevValues[prevValIndex]));
                    }
                    break;
                case SPCStandard.RngeChtType.SigmaChart:
                    if (prevValues != null && prevValues.Count > 0)
                    {
                        if (values.Count == 1)
                        {
                            // Remove previous empty records from list, if any exist.
                            prevValues = prevValues.Where(x => x.Count > 0).ToList();
                            if (prevValues.Count == 0)
                                break;
                            // This condition should only ever have a single value assigned, here. 
                            // If it has multiple, this bit could use some refactoring.
                            return GetMovingSigma(values[0], prevValues[prevValues.Count - 1][0]);
                        }
                        else
                            return GetSigma(values, useFactorsMethod, prevValues);
                    }
                    break;
                default:
                    throw new Exception("Range calculation not implemented for this range mode.");
            }

            return null;
        }

        /// <summary>
        /// A simple range calculation. Largest value minus lowest value in set.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static double GetSimpleRange(List<double> values)
        {
            if (values == null || values.Count == 0)
            {
                throw new Exception("No values provided to GetRange()");
            }

            double max = double.MinValue;
            double min = double.MaxValue;
            foreach (double item in values)
            {
                if (DRANERELMath.DblGreater(item, max))
                    max = item;
                if (DRANERELMath.DblLess(item, min))
                    min = item;
            }

            // Max is always at least min, so Abs has no effect unless the values contain NaN.
            return Math.Abs(max - min);
        }

        /// <summary>
        /// Typically, the 'values' list will contain a list of values correlating to a single Xbar. I've forced the
        /// current xbar and the single previous xbar to be datatype double? to help with clarity a bit.
        /// </summary>
        /// <param name="curXbar"></param>
        /// <param name="prevXbar"></param>
        /// <returns></returns>
        public static double? GetMovingRange(double? curXbar, double? prevXbar)
        {
            if (curXbar == null || prevXbar == null)
                return null;

            return Math.Abs((double)curXbar - (double)prevXbar);
        }

        /// <summary>
        /// Calculates Standard Deviation between the dataset provided, and all inner-lists of the prevValuesList where set.Count > 0
        /// </summary>
        /// <param name="values"></param>
        /// <param name="useFactorMethod"></param>
        /// <param name="prevValuesList"></param>
        /// <returns></returns>
        public static double? GetSigma(List<double> values, bool useFactorMethod, List<List<double>> prevValuesList)
        {
            // The sum-of-squares path ignores prevValuesList, and DRANERELMath.RootMeanSquare is
            // applied to the current values alone.
            if (!useFactorMethod)
                return DRANERELMath.RootMeanSquare(values);
            else
            {
                var sBar = GetSBar(values, prevValuesList);
                if (sBar != null)
                    return (double)DRANERELMath.StdDevFactors(values.Count, (double)sBar, true);
            }

            return null;
        }

        /// <summary>
        /// Corrects for certain rounding errors. Because of this you must pass in 2 consecutive
        /// values before the method can be called.
        /// </summary>
        /// <param name="curValues"></param>
        /// <param name="prevValues"></param>
        /// <returns></returns>
        public static double? GetMovingSigma(double curValues, double prevValues)
        {
            // This is the sample variance of two points: a² + b² - (a+b)²/2. For example, 3 and 5
            // give 9 + 25 - 32 = 2, so the result is √2. Zero or negative rounding error returns
            // 0.
            double radicand = Math.Pow(curValues, 2) + Math.Pow(prevValues, 2) - Math.Pow(curValues + prevValues, 2) / 2;

            if (DRANERELMath.DblLessEqual(radicand, 0))
                return 0;
            else
                return Math.Sqrt(radicand);
        }

        /// <summary>
        /// Calculates S-Bar for the current batch, based upon the batch
        /// history, provided. The list of values should not be sequential. That
        /// is, the values do not have anything to do with each other. This method
        /// will throw an exception if your list of values are null/empty.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="prevValuesList"></param>
        /// <returns></returns>
        public static double? GetSBar(List<double> values, List<List<double>> prevValuesList)
        {
            if (values == null || values.Count == 0)
                throw new Exception("No values provided to GetSBar()");

            if (prevValuesList == null || prevValuesList.Count == 0)
                return null;

            // populate initial results
            double tmpRes = 0;
            // The cast is safe because values was checked above to be non-empty.
            double mean = (double)GetXbar(values); // xbar
            foreach (double item in values)
                tmpRes += Math.Pow(item - mean, 2);
            // This divides by n, not n-1, so it gives the population standard deviation of each
            // subgroup.
            tmpRes = tmpRes / values.Count;
            double totalRes = Math.Sqrt(tmpRes);
            int numPointers = 1;

            // populate prev results
            bool useTheResult = false;
            foreach (List<double> prevValues in prevValuesList)
            {
                // continue, as this record does not qualify
                if (prevValues.Count < 1)
                    continue;

                // at least one record was found, it's now okay to return a value
                useTheResult = true;
                tmpRes = 0;
                mean = (double)GetXbar(prevValues); // xbar
                foreach (double item in prevValues)
                    tmpRes += Math.Pow(item - mean, 2);
                tmpRes = tmpRes / prevValues.Count;
                // SBar is the mean of the per-subgroup standard deviations, counting the current
                // subgroup as well as the non-empty previous ones. For example, SDs of 1
                // (current), 2 and 3 give (1+2+3)/3 = 2.
                totalRes += Math.Sqrt(tmpRes);
                numPointers++;
            }

            // if we didn't get to even one of the previous records, we need to return an SBar of null even 
            // though it appears as though there might be a value above
            if (!useTheResult)
                return null;

            // we're only returning the SBar here, so this is not technically STDEV
            return (double)totalRes / numPointers;
        }

        /// <summary>
        /// Performs the actual (raw) checks.
        /// </summary> 
        /// <param name="check"></param>
        /// <param name="info"></param>
        /// <param name="cfg"></param>
        /// <param name="useFactorsMethod"></param>
        /// <returns></returns>
        private static RTCheckReport GetRTFCheck(RTFCheckEnum check, RTFCheckInfo info, DRANERELCfg cfg, bool useFactorsMethod)
        {
            // A report starts out passed, and the check helpers only ever set Passed to false. So
            // a helper that returns early, for example on a missing limit or too little history,
            // leaves the report as passed rather than null.
            RTCheckReport retValue = new RTCheckReport(check);

            // All of the below conditions need to be converted into proper returns of null or not null, if necessary, 
            // in order to properly set a result of "N/A" for unevaluated checks in the UI.
            // Any code that tries to evaluate these, and then assumes proper messages in the UI,
            // needs to be refactored to allow for both pass/fail and N/A conditions for SPC rules.
            // This will likely require changes to VStats, SPCStandard, and JobPostResults.

            switch (check)
            {
                #region RTCheckSPC
                case RTFCheckEnum.XbaraboveUCL:
                    double? UCLx = getVStatsDouble(info, VStatItem.UCLx);
                    XBarAboveCtrl(UCLx, info.xBar, ref retValue);
                    break;
                case RTFCheckEnum.XbarbelowLCL:
                    double? LCLx = getVStatsDouble(info, VStatItem.LCLx);
                    XBarBelowCtrl(LCLx, info.xBar, ref retValue);
                    break;
                case RTFCheckEnum.RangeaboveUCL:
                    double? UCLr = getVStatsDouble(info, VStatItem.UCLr);
                    RangeAboveCtrl(UCLr, info.Range, ref retValue);
                    break;
                case RTFCheckEnum.RangebelowLCL:
                    double? LCLr = getVStatsDouble(info, VStatItem.LCLr);
                    RangeBelowCtrl(LCLr, info.Range, ref retValue);
                    break;
                case RTFCheckEnum.XbaraboveGate:
                    XBarAboveGate(info.Std.UpperGate, info.xBar, ref retValue);
                    break;
                case RTFCheckEnum.XbarbelowGate:
                    XBarBelowGate(info.Std.LowerGate, info.xBar, ref retValue);
                    break;
                case RTFCheckEnum.RangeaboveGate:
                    RangeAboveGate(info.Std.UpperRangeGate, info.Range, ref retValue);
                    break;
                case RTFCheckEnum.RangebelowGate:
                    RangeBelowGate(info.Std.LowerRangeGate, info.Range, ref retValue);
                    break;

                case RTFCheckEnum.XaboveIndLim:
                    XAboveIndLimit(info.Std.UpperIndLim, info.Values, ref retValue);
                    break;

                case RTFCheckEnum.XbelowIndLim:
                    XBelowIndLimit(info.Std.LowerIndLim, info.Values, ref retValue);
                    break;

                case RTFCheckEnum.XaboveSpec:
                    XAboveSpec(info.Std.UpperSpec, info.Values, ref retValue);
                    break;

                case RTFCheckEnum.XbelowSpec:
                    XBelowSpec(info.Std.LowerSpec, info.Values, ref retValue);
                    break;

                // A runvalue of 0 compares against the mean from VStats, and any other value
                // compares against the standard's TargetX. The same switch picks the reference
                // value for each run and zone rule below.
                case RTFCheckEnum.XbarrunaboveMean:
                    double? population1;
                    if (cfg.GetInt(CfgItem.runvalue) == 0)
                        population1 = getVStatsDouble(info, VStatItem.Mean);
                    else
                        population1 = info.Std.TargetX;
                    // GetDataValues() is reversed in place inside the check, so later checks in
                    // the same call receive whatever order that call leaves behind.
                    XBar7AboveMean(cfg.GetInt(CfgItem.runsumlen), info.vStats.GetDataValues(), info.xBar, population1, ref retValue);
                    break;

                case RTFCheckEnum.XbarrunbelowMean:
                    double? xbarrunbelowmean_upperReas;
                    if (cfg.GetInt(CfgItem.runvalue) == 0)
                        xbarrunbelowmean_upperReas = getVStatsDouble(info, VStatItem.Mean);
                    else
                        xbarrunbelowmean_upperReas = info.Std.TargetX;
                    XBar7BelowMean(
                        cfg.GetInt(CfgItem.runsumlen),
                        info.vStats.GetDataValues(),
                        info.xBar,
                        xbarrunbelowmean_upperReas,
                        ref retValue);
                    break;

                case RTFCheckEnum.RangerunaboveRbar:
                    double? population2;
                    if (cfg.GetInt(CfgItem.runvalue) == 0)
                        population2 = getVStatsDouble(info, VStatItem.RBar);
                    else
                        population2 = info.Std.TargetR;
                    int subRunLen = cfg.GetInt(CfgItem.runsumlen);
                    /* The next line of code is a sentinel for excluding sub-group sizes of 
                     * 1 from displaying Range related rules as performed.
                     * Unfortunately, we have chosen a sentinel to perform an action against
                     * rather than to determine whether or not to perform an action.
                     * This needs to be refactored to be much nicer. */
                    if (info.Std.SubGroupSize < 3)
                        subRunLen--;

                    Range7AboveRBar(subRunLen, info.vStats.GetAllPreviousRanges(), info.Range, population2, ref retValue);

                    break;
                case RTFCheckEnum.RangerunbelowRbar:
                    double? population3;
                    if (cfg.GetInt(CfgItem.runvalue) == 0)
                        population3 = getVStatsDouble(info, VStatItem.RBar);
                    else
                        population3 = info.Std.TargetR;
                    int subRunLen2 = cfg.GetInt(CfgItem.runsumlen);

                    // This changes it so Range7BelowRBar
                    // will always check the last three Ranges when determining
                    // a pass or fail for sub-group sizes of 1. 
                    // Command list files loaded prior to the change were
                    // executing checks against the last two Ranges when
                    // their sub-group sizes are 1.
                    if (info.Std.SubGroupSize < 3)
                        subRunLen2 += 2;
                    else
                        subRunLen2++;

                    Range7BelowRBar(subRunLen2, info.vStats.GetAllPreviousRanges(), info.Range, population3, ref retValue);

                    break;
                case RTFCheckEnum.Xbartrendincreasing:
                    XBar7Increasing(cfg.GetInt(CfgItem.runsumlen), info.vStats.GetDataValues(), info.xBar, ref retValue);
                    break;
                case RTFCheckEnum.Xbartrenddecreasing:
                    XBar7Decreasing(cfg.GetInt(CfgItem.runsumlen), info.vStats.GetDataValues(), info.xBar, ref retValue);
                    break;
                case RTFCheckEnum.Rangetrendincreasing:
                    int rir_runcnt = cfg.GetInt(CfgItem.runsumlen);
                    Range7Increasing(rir_runcnt, info.vStats.GetAllPreviousRanges(), info.Range, ref retValue);
                    break;
                case RTFCheckEnum.Rangetrenddecreasing:
                    int rdr_runcnt = cfg.GetInt(CfgItem.runsumlen);
                    Range7Decreasing(rdr_runcnt, info.vStats.GetAllPreviousRanges(), info.Range, ref retValue);
                    break;
                case RTFCheckEnum.TwoOf3aboveTwoSD:
                    {
                        double? populationMean, population2SD, gbar, gscd;
                        if (cfg.GetInt(CfgItem.runvalue) == 0)
                        {
                            populationMean = getVStatsDouble(info, VStatItem.Mean);
                            gbar = getVStatsDouble(info, VStatItem.UCLx);

                            if (populationMean == null || gbar == null)
                                return null;

                            // The sigma estimate is taken as one third of the gap from the mean to
                            // the UCL. For example, a Mean of 10 and a UCLx of 13 give 1, so the
                            // 2SD zone line passed on below is 13 - 1 = 12, which is the mean plus
                            // 2SD.
                            population2SD = (gbar - populationMean) / 3; // UCLx - Mean divided by 3
                        }
                        else
                        {
                            populationMean = info.Std.TargetX;
                            gbar = info.Std.UpperGate;
                            gscd = info.Std.LowerGate;

                            if (gbar == null || DRANERELMath.IsSentinel((double)gbar))
                                return null;

                            // With both gates set, they are treated as ±3SD, so the span divided
                            // by 6 is one SD. For example, gates of 16 and 4 give 2, and the zone
                            // line becomes 16 - 2 = 14. Without a lower gate, the gap from TargetX
                            // to the upper gate is divided by 3 instead.
                            if (gscd != null && !DRANERELMath.IsSentinel((double)gscd))
                                population2SD = ((double)gbar - (double)gscd) / 6;
                            else if (populationMean != null && !DRANERELMath.IsSentinel((double)populationMean))
                                population2SD = ((double)gbar - (double)populationMean) / 3;
                            else
                                return null;
                        }

                        // The argument is gbar minus one SD, which is the +2SD line, even though
                        // the parameter is named population2SD.
                        TwoOf3Above2SD(info.vStats.GetAllPreviousXBars(), info.xBar, gbar - population2SD, ref retValue);
                    }
                    break;
                case RTFCheckEnum.TwoOf3belowTwoSD:
                    {
                        double? populationMean, population2SD, gbar, gscd;
                        if (cfg.GetInt(CfgItem.runvalue) == 0)
                        {
                            populationMean = getVStatsDouble(info, VStatItem.Mean);
                            gscd = getVStatsDouble(info, VStatItem.LCLx);

                            if (populationMean == null || gscd == null)
                                return null;

                            population2SD = (populationMean - gscd) / 3; // Mean - LCLx divided by 3
                        }
                        else
                        {
                            populationMean = info.Std.TargetX;
                            gscd = info.Std.LowerGate;
                            gbar = info.Std.UpperGate;

                            if (gscd == null || DRANERELMath.IsSentinel((double)gscd))
                                return null;

                            if (gbar != null && !DRANERELMath.IsSentinel((double)gbar))
                                population2SD = ((double)gbar - (double)gscd) / 6; // 6 = 3SD - (-3SD)
                            else if (populationMean != null && !DRANERELMath.IsSentinel((double)populationMean))
                                population2SD = ((double)populationMean - (double)gscd) / 3;
                            else
                                return null;
                        }

                        // The argument is the LCL or lower gate plus one SD, which is the -2SD
                        // line.
                        TwoOf3Below2SD(info.vStats.GetAllPreviousXBars(), info.xBar, gscd + population2SD, ref retValue);
                    }

                    break;
                case RTFCheckEnum.FourOf5aboveOneSD:
                    {
                        double? populationMean, population1SD, gbar, gscd;
                        if (cfg.GetInt(CfgItem.runvalue) == 0)
                        {
                            populationMean = getVStatsDouble(info, VStatItem.Mean);
                            gbar = getVStatsDouble(info, VStatItem.UCLx); // UCLx

                            if (populationMean == null || gbar == null)
                                return null;

                            population1SD = (gbar - populationMean) / 3; // UCLx Value - Mean divided by 3
                        }
                        else
                        {
                            populationMean = info.Std.TargetX;
                            gbar = info.Std.UpperGate;
                            gscd = info.Std.LowerGate;

                            if (gbar == null || DRANERELMath.IsSentinel((double)gbar))
                                return null;

                            if (gscd != null && !DRANERELMath.IsSentinel((double)gscd))
                                population1SD = ((double)gbar - (double)gscd) / 6;
                            else if (populationMean != null && !DRANERELMath.IsSentinel((double)populationMean))
                                population1SD = ((double)gbar - (double)populationMean) / 3;
                            else
                                return null;
                        }

                        // UCL minus two SD is the +1SD line. For example, a UCLx of 13 with an SD
                        // of 1 gives 11.
                        FourOf5AboveSD(info.vStats.GetAllPreviousXBars(), info.xBar, gbar - 2 * population1SD, ref retValue); // gbar is UCLx here
                    }

                    break;
                case RTFCheckEnum.FourOf5belowOneSD:
                    {
                        double? populationMean, population1SD, gbar, gscd;
                        if (cfg.GetInt(CfgItem.runvalue) == 0)
                        {
                            populationMean = getVStatsDouble(info, VStatItem.Mean);
                            gscd = getVStatsDouble(info, VStatItem.LCLx); // LCLx

                            if (populationMean == null || gscd == null)
                                return null;

                            population1SD = (populationMean - gscd) / 3; // Mean - LCLx Value divided by 3
                        }
                        else
                        {
                            populationMean = info.Std.TargetX;
                            gscd = info.Std.LowerGate;
                            gbar = info.Std.UpperGate;

                            if (gscd == null || DRANERELMath.IsSentinel((double)gscd))
                                return null;

                            if (gbar != null && !DRANERELMath.IsSentinel((double)gbar))
                                population1SD = ((double)gbar - (double)gscd) / 6;
                            else if (populationMean != null && !DRANERELMath.IsSentinel((double)populationMean))
                                population1SD = ((double)populationMean - (double)gscd) / 3;
                            else
                                return null;
                        }

                        // LCL plus two SD is the -1SD line.
                        FourOf5BelowSD(info.vStats.GetAllPreviousXBars(), info.xBar, gscd + 2 * population1SD, ref retValue); // gscd == LCLx here
                    }
                    break;

                // cusum fail above
                case RTFCheckEnum.CuSumfailureAbove:

                    /// Note: CuSumC1 and CuSumC2 are used as "K" in final formula.
                    /// Note: CuSumStartValue is used as "H" in final formula.

                    //// CUSum What is it and how does is work?
                    //// A CUSum can be determined by a simple reliable calculation.
                    //// Start off with defining two variables.
                    //// - Acceptance Limit
                    //// - K, Usually K is equal to 1/2 data standard deviation
                    ////   However, mathematically it has to always be less than the Acceptance Limit and 
                    ////   really should be little lower so as to give a little buffer in consideration of h values.
                    //// We will label K, K1 and K2. K1 is for the high CUSum and K2 is for the low CUSum.
                    //// SHi = Max(0, SHi{n-1} + (X{n} - (Target X) - K1)
                    //// SLo = Max(0, SLo{n-1} + ((Target X) - X{n}) - K2)
                    //// Using these two formulas, you can two fun numbers of which you can trend plot
                    //// to review data.

                    System.Data.DataTable dt = info.vStats.GetDataTable();
                    // Any exception here, such as a null StatValue being cast to double or a
                    // missing column, makes the check count as not evaluated rather than failed.
                    try
                    {
                        double CuSumAcceptLimit = (double)info.vStats.StatValue(VStatItem.CuSumAcceptanceLimit);
                        double cuSumHigh = 0;
                        if (dt.Rows.Count == 0)
                            return null;

                        double lastCuSum;
                        // The last stored CusumHiGate value has TargetX subtracted from it to get
                        // the previous high sum. If that previous sum went past the acceptance
                        // limit, the sum restarts from CuSumStartValue. A negative sum is clamped
                        // to 0.
                        if (double.TryParse(dt.Rows[dt.Rows.Count - 1][VDataColumn.CusumHiGate.ToString()].ToString(), out lastCuSum))
                        {
                            lastCuSum -= info.Std.TargetX;

                            // if the last value surpassed the acceptance limit, we need to start the calculation over
                            // as of this value
                            if (lastCuSum > CuSumAcceptLimit)
                                lastCuSum = (double)info.vStats.StatValue(VStatItem.CuSumStartValue);

                            // you can't have a negative cumulative sum, it's supposed to start at 0; plus, if this
                            // number is negative the math will not work
                            if (DRANERELMath.DblLess(lastCuSum, 0))
                                lastCuSum = 0;

                            // For each Xbar, need to add: last CuSum+cur x bar - K1
                            cuSumHigh = lastCuSum + info.xBar - (double)info.vStats.StatValue(VStatItem.CuSumC2);
                            CuSumAbove(cuSumHigh, CuSumAcceptLimit, ref retValue);
                        }
                        else
                        {
                            // When the cell does not parse as a number, for example on the first
                            // row, the high sum is seeded from CuSumStartValue.
                            cuSumHigh = (double)info.vStats.StatValue(VStatItem.CuSumStartValue) + info.xBar - (double)info.vStats.StatValue(VStatItem.CuSumC2);
                            CuSumAbove(cuSumHigh, CuSumAcceptLimit, ref retValue);
                        }
                    }
                    catch
                    {
                        return null; // not exactly the same as if rowCount == 0, since their is no original row to compare against
                    }
                    break;

                // cusum fail below
                case RTFCheckEnum.CuSumfailureBelow:
                    /// Note: CuSumC1 and CuSumC2 are used as "K" in final formula.
                    /// Note: CuSumStartValue is used as "H" in final formula.

                    //// CUSum What is it and how does is work?
                    //// A CUSum can be determined by a simple reliable calculation.
                    //// Start off with defining two variables.
                    //// - Acceptance Limit
                    //// - K, Usually K is equal to 1/2 data standard deviation
                    ////   However, mathematically it has to always be less than the Acceptance Limit and 
                    ////   really should be little lower so as to give a little buffer in consideration of h values.
                    //// We will label K, K1 and K2. K1 is for the high CUSum and K2 is for the low CUSum.
                    //// SHi = Max(0, SHi{n-1} + (X{n} - (Target X) - K1)
                    //// SLo = Max(0, SLo{n-1} + ((Target X) - X{n}) - K2)
                    //// Using these two formulas, you can two fun numbers of which you can trend plot
                    //// to review data.
                    System.Data.DataTable dtLo = info.vStats.GetDataTable();
                    try
                    {
                        double CuSumAcceptLimitLo = (double)info.vStats.StatValue(VStatItem.CuSumAcceptanceLimit);
                        double cuSumLo = 0;
                        if (dtLo.Rows.Count == 0)
                            return null;

                        double lastCuSumLo;
                        if (double.TryParse(dtLo.Rows[dtLo.Rows.Count - 1][VDataColumn.CusumLoGate.ToString()].ToString(), out lastCuSumLo))
                        {
                            // The low sum is stored as an offset, so TargetX minus the stored gate
                            // value gives the previous low sum.
                            lastCuSumLo = info.Std.TargetX - lastCuSumLo;

                            // if the last value surpassed the acceptance limit, we need to start the calculation over
                            // as of this value
                            if (lastCuSumLo > CuSumAcceptLimitLo)
                                lastCuSumLo = (double)info.vStats.StatValue(VStatItem.CuSumStartValue);

                            // you can't have a negative cumulative sum, it's supposed to start at 0; plus, if this
                            // number is negative the math will not work
                            if (DRANERELMath.DblLess(lastCuSumLo, 0))
                                lastCuSumLo = 0;

                            // For each Xbar, need to add: last CuSum - cur x bar + K
                            cuSumLo = lastCuSumLo - info.xBar + (double)info.vStats.StatValue(VStatItem.CuSumC1);
                            CuSumBelow(cuSumLo, CuSumAcceptLimitLo, ref retValue);
                        }
                        else
                        {
                            cuSumLo = (double)info.vStats.StatValue(VStatItem.CuSumStartValue) - info.xBar + (double)info.vStats.StatValue(VStatItem.CuSumC1);
                            CuSumBelow(cuSumLo, CuSumAcceptLimitLo, ref retValue);
                        }
                    }
                    catch
                    {
                        return null; // not exactly the same as if rowCount == 0, since their is no original row to compare against
                    }
                    break;
                #endregion
                default:
                    // An enum value not listed here throws, so every entry in RTChkList must be
                    // handled by this switch.
                    throw new NotImplementedException("This real-time check is not implemented.");
            }

            return retValue; // default value
        }

        public static bool IsIndividualCheck(RTFCheckEnum check)
        {
            // I've nested the switch statements on purpose. The outer statement allows for quick decisions on RTFCheckEnum that might be outside of 'Individual'
            // range, while switches inside the default case allow for shorter chart type checks with less typing and fewer 'case' statements.
            switch (check)
            {
                default:
                    switch (check)
                    {
                        case RTFCheckEnum.XaboveIndLim:
                        case RTFCheckEnum.XbelowIndLim:
                        case RTFCheckEnum.XaboveSpec:
                        case RTFCheckEnum.XbelowSpec:
                            return (true);
                        default:
                            break;
                    }
                    break;
                case RTFCheckEnum.__Range_Indicator_Low:
                case RTFCheckEnum.__Range_Indicator_High:
                    return (true);
            }

            return (false);
        }


        public static bool RetrievalRequired(SPCStandard std, DRANERELCfg cfg)
        {
            bool shouldUseFactorsMethodForRBar = (cfg.GetInt(CfgItem.sdmethod) == 0);
            return RetrievalRequired(std.RTChkList, std.Rangechart, std.SubGroupSize, shouldUseFactorsMethodForRBar);
        }

        public static bool RetrievalRequired(SPCStandard std, bool useFactorsMethod)
        {
            return RetrievalRequired(std.RTChkList, std.Rangechart, std.SubGroupSize, useFactorsMethod);
        }

        /// <summary>
        /// Due to this code using the factors-method for R-Bar, in mode 0 only, on
        /// sigma-charts that actually have sub-group sizes, this list cannot be
        /// trusted as accurate. This will allow for performance improvements if actual
        /// breakdown cells are every written. SHOULD NEVER BE RELIED UPON TO BE ACCURATE!
        /// </summary>
        /// <param name="checks"></param>
        /// <param name="mode"></param>
        /// <param name="subgroupsize"></param>
        /// <returns></returns>
        public static bool RetrievalRequired(List<RTFCheckEnum> checks, SPCStandard.RngeChtType mode, int subgroupsize, bool useFactorsMethod)
        {
            bool onlyIndividuals = true;
            foreach (RTFCheckEnum rtf in checks)
            {
                if (!IsIndividualCheck(rtf))
                {
                    onlyIndividuals = false;
                    break;
                }
            }

            // A list made up only of individual checks needs no VStats, so Generate skips storing
            // it.
            if (onlyIndividuals)
                return false;

            /* NOTE: Unfortunately, the statement below is no longer an accurate description
             * of the current functionality. Later code determines whether or not to use
             * the sigmachart-method (more correct) for determining the "Sigma" while 
             * this bit here chooses to use a less correct variation. This is ok as
             * there are other bits of code relying on the R-Control-Bar while this bit
             * is attempting a cheaper method for determining real-time checks. */
            /* In SigmaChart 8x (and earlier), when there is an R-Control-Bar and your subgroups (Sigma-Range)
             * is equal to 1, the R-Control-Bar is calculated as though your Sigma-Range is 5.
             * This proceedure may now need modification in the context of using the factors method
             * over the sigmachart method for calculating Sigma. The sigmachart method is more proper in the case
             * of Range-Chart and Sigma-Chart-1 below. The factors method is recommended to be used
             * anytime the Sigma-Chart has any method other than the default, in which case it gets confusing. */
            // Because the below if() is using the factors-method in it's RTCheckInfo() calculations, this 
            // clause must mirror that. Currently this may only happen when mode==0 and subgroupsize > 1
            // RE: (mode == SigmaCharts-1 BELOW && shouldUseFactorsMethod)
            if ((mode == SPCStandard.RngeChtType.RangeChart && subgroupsize != 1) ||
                mode == SPCStandard.RngeChtType.SigmaChart & useFactorsMethod)
            {
                foreach (RTFCheckEnum item in checks)
                {
                    switch (item)
                    {
                        // The result is decided by the first check in the list whose case returns.
                        // Gate and limit checks fall through to the next item. An unknown enum
                        // throws, even if a later item would have returned true.
                        case RTFCheckEnum.XbaraboveUCL:
                        case RTFCheckEnum.XbarbelowLCL:

                        case RTFCheckEnum.RangeaboveUCL:
                        case RTFCheckEnum.RangebelowLCL:
                            return true;
                        case RTFCheckEnum.XbaraboveGate:
                        case RTFCheckEnum.XbarbelowGate:
                        case RTFCheckEnum.RangeaboveGate:
                        case RTFCheckEnum.RangebelowGate:
                        case RTFCheckEnum.XaboveIndLim:
                        case RTFCheckEnum.XbelowIndLim:
                        case RTFCheckEnum.XaboveSpec:
                        case RTFCheckEnum.XbelowSpec:
                            break;
                        /// BEGIN GRAPH CONTROL CHARTS ONLY
                        case RTFCheckEnum.XbarrunaboveMean:
                        case RTFCheckEnum.XbarrunbelowMean:
                        case RTFCheckEnum.RangerunaboveRbar:
                        case RTFCheckEnum.RangerunbelowRbar:
                        case RTFCheckEnum.Xbartrendincreasing:
                        case RTFCheckEnum.Xbartrenddecreasing:
                        case RTFCheckEnum.Rangetrendincreasing:
                        case RTFCheckEnum.Rangetrenddecreasing:
                        case RTFCheckEnum.TwoOf3aboveTwoSD:
                        case RTFCheckEnum.TwoOf3belowTwoSD:
                        case RTFCheckEnum.FourOf5aboveOneSD:
                        case RTFCheckEnum.FourOf5belowOneSD:
                        /// END GRAPH CONTROL CHARTS ONLY
                        case RTFCheckEnum.CuSumfailureAbove:
                        case RTFCheckEnum.CuSumfailureBelow:
                            return true;
                        default:
                            throw new NotImplementedException("This real-time check has not been implemented.");
                    }
                }
                // This is reached only when every check is a gate, limit or spec check, none of
                // which read VStats.
                return false;
            }
            else
            {
                // Any other mode and subgroup-size combination always fetches VStats.
                return true;
            }
        }

        #region RTFCheckHelperFunctions

        /// <summary>
        /// Returns null instead of throwing when a stat is missing, is not numeric, or its lookup
        /// fails. A null here leaves the dependent check as passed, or makes the zone rules return
        /// null.
        /// </summary>
        private static double? getVStatsDouble(RTFCheckInfo info, VStatItem item)
        {
            object ucl;
            try
            {
                ucl = info.vStats.StatValue(item);
                if (DRANERELMath.isNumericType(ucl, false))
                    return (double)ucl;
                else
                    return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// This method assumes you have at least two entries in your list.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static bool allAreEqual(List<double> list)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (!DRANERELMath.DblEqual(list[i], list[i + 1]))
                    return false;
            }
            return true;
        }

        #endregion

        #region RealTimeCheckMethods

        #region Above/Below-Current Checks

        public static void XBarAboveCtrl(double? ctrlValue, double? xBar, ref RTCheckReport checkReport)
        {
            // Null and sentinel limits leave the report as passed, so a limit that has not been
            // configured never causes a failure.
            if (ctrlValue == null || xBar == null) // security blanket here, ctrlValue could be sentinel, but xBar should never be
                return;
            if (DRANERELMath.IsSentinel(ctrlValue))
                return;

            if (DRANERELMath.DblGreater((double)xBar, (double)ctrlValue))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = ctrlValue;
                checkReport.XValue = xBar;
            }
        }

        public static void XBarBelowCtrl(double? ctrlValue, double? xBar, ref RTCheckReport checkReport)
        {
            if (ctrlValue == null || xBar == null)
                return;
            if (DRANERELMath.IsSentinel(ctrlValue))
                return;

            if (DRANERELMath.DblLess((double)xBar, (double)ctrlValue))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = ctrlValue;
                checkReport.XValue = xBar;
            }
        }

        public static void RangeAboveCtrl(double? ctrlValueR, double? range, ref RTCheckReport checkReport)
        {
            if (ctrlValueR == null || range == null) // security blanket here, ctrlValue could be sentinel, but xBar should never be
                return;
            if (DRANERELMath.IsSentinel(ctrlValueR))
                return;

            if (DRANERELMath.DblGreater((double)range, (double)ctrlValueR))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = ctrlValueR;
                checkReport.XValue = range;
            }
        }

        public static void RangeBelowCtrl(double? ctrlValueR, double? range, ref RTCheckReport checkReport)
        {
            if (ctrlValueR == null || range == null)
                return;
            if (DRANERELMath.IsSentinel(ctrlValueR))
                return;

            if (DRANERELMath.DblLess((double)range, (double)ctrlValueR))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = ctrlValueR;
                checkReport.XValue = range;
            }
        }

        public static void XBarAboveGate(double? gate, double? xBar, ref RTCheckReport checkReport)
        {
            if (gate == null || xBar == null) // security blanket here, ctrlValue could be sentinel, but xBar should never be
                return;
            if (DRANERELMath.IsSentinel(gate))
                return;

            if (DRANERELMath.DblGreater((double)xBar, (double)gate))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = gate;
                checkReport.XValue = xBar;
            }
        }

        public static void XBarBelowGate(double? gate, double? xBar, ref RTCheckReport checkReport)
        {
            if (gate == null || xBar == null)
                return;
            if (DRANERELMath.IsSentinel(gate))
                return;

            if (DRANERELMath.DblLess((double)xBar, (double)gate))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = gate;
                checkReport.XValue = xBar;
            }
        }

        public static void RangeAboveGate(double? gate, double? range, ref RTCheckReport checkReport)
        {
            if (range == null || gate == null) // security blanket here, ctrlValue could be sentinel, but xBar should never be
                return;
            if (DRANERELMath.IsSentinel(gate))
                return;

            if (DRANERELMath.DblGreater((double)range, (double)gate))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = gate;
                checkReport.XValue = range;
            }
        }

        public static void RangeBelowGate(double? gate, double? range, ref RTCheckReport checkReport)
        {
            if (range == null || gate == null)
                return;
            if (DRANERELMath.IsSentinel(gate))
                return;

            if (DRANERELMath.DblLess((double)range, (double)gate))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = gate;
                checkReport.XValue = range;
            }
        }

        #endregion

        #region These rules check against each individual value within a batch, not just the average

        public static void XAboveIndLimit(double? indLimit, List<double> values, ref RTCheckReport checkReport)
        {
            if (indLimit == null || values == null || values.Count < 1)
                return;
            if (DRANERELMath.IsSentinel(indLimit))
                return;

            // Every value beyond the limit is recorded by its index. CheckValue and XValue end up
            // holding the last offending value.
            for (int i = 0; i < values.Count; i++)
            {
                double val = values[i];
                if (DRANERELMath.DblGreater(val, (double)indLimit))
                {
                    checkReport.Passed = false;
                    checkReport.IndividualFailureList.Add(i);
                    checkReport.CheckValue = indLimit;
                    checkReport.XValue = val;
                }
            }
        }

        public static void XBelowIndLimit(double? indLimit, List<double> values, ref RTCheckReport checkReport)
        {
            if (indLimit == null || values == null || values.Count < 1)
                return;
            if (DRANERELMath.IsSentinel(indLimit))
                return;

            for (int i = 0; i < values.Count; i++)
            {
                double val = values[i];
                if (DRANERELMath.DblLess(val, (double)indLimit))
                {
                    checkReport.Passed = false;
                    checkReport.IndividualFailureList.Add(i);
                    checkReport.CheckValue = indLimit;
                    checkReport.XValue = val;
                }
            }
        }

        public static void XAboveSpec(double? spec, List<double> values, ref RTCheckReport checkReport)
        {
            if (spec == null || values == null || values.Count < 1)
                return;
            if (DRANERELMath.IsSentinel(spec))
                return;

            for (int i = 0; i < values.Count; i++)
            {
                double val = values[i];
                if (DRANERELMath.DblGreater(val, (double)spec))
                {
                    checkReport.Passed = false;
                    checkReport.IndividualFailureList.Add(i);
                    checkReport.CheckValue = spec;
                    checkReport.XValue = val;
                }
            }
        }

        public static void XBelowSpec(double? spec, List<double> values, ref RTCheckReport checkReport)
        {
            if (spec == null || values == null || values.Count < 1)
                return;
            if (DRANERELMath.IsSentinel(spec))
                return;

            for (int i = 0; i < values.Count; i++)
            {
                double val = values[i];
                if (DRANERELMath.DblLess(val, (double)spec))
                {
                    checkReport.Passed = false;
                    checkReport.IndividualFailureList.Add(i);
                    checkReport.CheckValue = spec;
                    checkReport.XValue = val;
                }
            }
        }

        #endregion

        #region XBarRun Checks

        public static void XBar7AboveMean(int runCount, List<List<double>> prevValues, double? xBar, double? populationMean, ref RTCheckReport checkReport)
        {
            if (xBar == null || populationMean == null || DRANERELMath.IsSentinel(populationMean))
                return;

            // At least runCount-1 previous subgroups are required, plus the current xBar, which
            // makes a run of runCount. A runCount of 7 needs 7 or more previous entries, because
            // the test is <=.
            if (prevValues == null || prevValues.Count <= (runCount - 1))
                return;

            // Reverse() reorders the caller's list in place, so after this call the list that
            // GetDataValues() returned is newest-first. Any later reader of the same list sees the
            // reversed order, and a second reversal of a shared list would flip it back.
            prevValues.Reverse();
            // Subgroups whose mean is null, which are the empty ones, are skipped. Because of this
            // the run can span gaps, and the count is checked again after filtering.
            List<double?> prevXBars = prevValues.Select(x => GetXbar(x)).Where(x => x != null).ToList();

            if (prevXBars.Count() < (runCount - 1))
                return;

            for (int i = 0; i < runCount - 1; i++)
            {
                // A value equal to the mean does not break the run, since only strictly lower
                // values return early. For example, with runCount 7, six previous means of 10 or
                // more plus a current mean of 10 or more against a mean of 10 all count as the
                // run.
                if (DRANERELMath.DblLess((double)prevXBars[i], (double)populationMean))
                    return;
            }

            if (DRANERELMath.DblLess((double)xBar, (double)populationMean))
                return;

            checkReport.Passed = false;
            checkReport.CheckValue = populationMean;
            checkReport.XValue = xBar;
        }

        public static void XBar7BelowMean(int runCount, List<List<double>> prevValues, double? xBar, double? populationMean, ref RTCheckReport checkReport)
        {
            if (xBar == null || populationMean == null || DRANERELMath.IsSentinel(populationMean))
                return;

            if (prevValues == null || prevValues.Count <= (runCount - 1))
                return;

            // Reverse() reorders the caller's list in place, so prevXBars[0] is the newest
            // previous subgroup mean.
            prevValues.Reverse();
            List<double?> prevXBars = prevValues.Select(x => GetXbar(x)).Where(x => x != null).ToList(); 

            if (prevXBars.Count() < (runCount - 1))
                return;

            for (int i = 0; i < runCount - 1; i++)
            {
                if (DRANERELMath.DblGreater((double)prevXBars[i], (double)populationMean))
                    return;
            }

            if (DRANERELMath.DblGreater((double)xBar, (double)populationMean))
                return;

            checkReport.Passed = false;
            checkReport.CheckValue = populationMean;
            checkReport.XValue = xBar;
        }

        #endregion

        #region RangeRun Checks

        public static void Range7AboveRBar(int runCount, List<double> prevRanges, double? range, double? populationRBar, ref RTCheckReport checkReport)
        {
            if (range == null || populationRBar == null || DRANERELMath.IsSentinel(populationRBar))
                return;

            if (prevRanges == null || prevRanges.Count <= (runCount - 1))
                return;

            // Reverse() acts in place on the list from GetAllPreviousRanges(), so index 0 is the
            // newest previous range from here on, and the caller's list stays reversed after this
            // returns.
            prevRanges.Reverse();
            for (int i = 0; i < runCount - 1; i++)
            {
                // Here the run needs values strictly above RBar, so a range equal to RBar ends the
                // run. This differs from the xBar run, where ties are allowed.
                if (DRANERELMath.DblLessEqual(prevRanges[i], (double)populationRBar))
                    return;
            }

            if (DRANERELMath.DblLessEqual((double)range, (double)populationRBar))
                return;

            checkReport.Passed = false;
            checkReport.CheckValue = populationRBar;
            checkReport.XValue = range;
        }

        public static void Range7BelowRBar(int runCount, List<double> prevRanges, double? range, double? populationRBar, ref RTCheckReport checkReport)
        {
            if (range == null || populationRBar == null || DRANERELMath.IsSentinel(populationRBar))
                return;

            if (prevRanges == null || prevRanges.Count <= (runCount - 1))
                return;

            prevRanges.Reverse();
            for (int i = 0; i < runCount - 1; i++)
            {
                // Here the run needs values strictly below RBar, and equality ends the run.
                if (DRANERELMath.DblGreaterEqual(prevRanges[i], (double)populationRBar))
                    return;
            }
            if (DRANERELMath.DblGreaterEqual((double)range, (double)populationRBar))
                return;

            checkReport.Passed = false;
            checkReport.CheckValue = populationRBar;
            checkReport.XValue = range;

        }
        #endregion

        #region Trend Increase/Decrease Checks

        public static void XBar7Increasing(int runCount, List<List<double>> prevValues, double? xBar, ref RTCheckReport checkReport)
        {
            if (xBar == null)
                return;

            if (prevValues == null || prevValues.Count <= (runCount - 1))
                return;

            // The reversal is in place, so prevXBars[0] is the newest previous subgroup. The loop
            // below walks from index runCount-2 down to 0, which visits the previous means oldest
            // to newest, and the current xBar comes last.
            prevValues.Reverse();
            List<double?> prevXBars = prevValues.Select(x => GetXbar(x)).Where(x => x != null).ToList(); 

            if (prevXBars.Count() < (runCount - 1))
                return;

            double lastXBar = double.MinValue;

            // I need to know if all values were equal; this is used later to negate an early fail.
            List<double> tmpList = new List<double>();

            for (int i = runCount - 2; i >= 0; i--)
            {
                double prevX = (double)prevXBars[i];
                tmpList.Add(prevX);

                // Equal neighbours are allowed, so this is a non-decreasing run. For example, 1,
                // 2, 2, 3 with a current value of 3 fails the check, while all-equal values are
                // let through by allAreEqual.
                if (DRANERELMath.DblLess(prevX, lastXBar))
                    return;
                else
                    lastXBar = prevX;
            }

            if (DRANERELMath.DblLess((double)xBar, lastXBar))
                return;

            // Lastly, we need to see if all the averages are the same. 
            // This would normally have been a pass, but since it's an absolute,
            // this is considered a defacto fail of the category.
            tmpList.Add((double)xBar);
            if (allAreEqual(tmpList))
                return; 

            checkReport.Passed = false;
        }

        public static void XBar7Decreasing(int runCount, List<List<double>> prevValues, double? xBar, ref RTCheckReport checkReport)
        {
            if (xBar == null)
                return;

            if (prevValues == null || prevValues.Count <= (runCount - 1))
                return;

            // The reversal is in place, so prevXBars[0] is the newest previous subgroup. The loop
            // below walks oldest to newest before the current xBar is compared.
            prevValues.Reverse();
            List<double?> prevXBars = prevValues.Select(x => GetXbar(x)).Where(x => x != null).ToList(); 

            if (prevXBars.Count() < (runCount - 1))
                return;

            double lastXBar = double.MaxValue;

            // I need to know if all values were equal; this is used later to negate an early fail.
            List<double> tmpList = new List<double>();
            for (int i = runCount - 2; i >= 0; i--)
            {
                double prevX = (double)prevXBars[i];
                tmpList.Add(prevX);

                // Equal neighbours are allowed, so this is a non-increasing run. The case where
                // everything is equal is excused below.
                if (DRANERELMath.DblGreater(prevX, lastXBar))
                    return;
                else
                    lastXBar = prevX;
            }

            if (DRANERELMath.DblGreater((double)xBar, lastXBar))
                return;

            // Lastly, we need to see if all the averages are the same. 
            // This would normally have been a pass, but since it's an absolute,
            // this is considered a defacto fail of the category.
            tmpList.Add((double)xBar);
            if (allAreEqual(tmpList))
                return; 

            checkReport.Passed = false;
        }

        public static void Range7Increasing(int runCount, List<double> prevRanges, double? range, ref RTCheckReport checkReport)
        {
            if (range == null)
                return;

            if (prevRanges == null || prevRanges.Count <= (runCount - 1))
                return;

            // The reversal is in place, so prevRanges[0] is the newest. The loop starts at
            // runCount-2 and goes down to 0, which checks the previous ranges oldest to newest.
            prevRanges.Reverse();
            double thisRange = 0;
            double lastRange = double.MinValue;

            // I need to know if all values were equal; this is used later to negate an early fail.
            List<double> tmpList = new List<double>();
            for (int i = runCount - 2; i >= 0; i--)
            {
                thisRange = prevRanges[i];
                tmpList.Add(thisRange);

                // Equal neighbours are allowed, so any non-decreasing sequence of ranges that is
                // not completely flat fails the check.
                if (DRANERELMath.DblLess(thisRange, lastRange))
                    return;
                else
                    lastRange = thisRange;
            }

            if (DRANERELMath.DblLess((double)range, lastRange))
                return;

            // Lastly, we need to see if all the values are the same. 
            // This would normally have been a pass, but since it's an absolute,
            // this is considered a defacto fail of the category.
            tmpList.Add((double)range);
            if (allAreEqual(tmpList))
                return; 

            checkReport.Passed = false;
        }

        public static void Range7Decreasing(int runCount, List<double> prevRanges, double? range, ref RTCheckReport checkReport)
        {
            if (range == null)
                return;

            if (prevRanges == null || prevRanges.Count <= (runCount - 1))
                return;

            // The reversal is in place, so prevRanges[0] is the newest. The loop checks the
            // previous ranges oldest to newest, and the current range is checked after it.
            prevRanges.Reverse();
            double thisRange = 0;
            double lastRange = double.MaxValue;

            // I need to know if all values were equal; this is used later to negate an early fail.
            List<double> tmpList = new List<double>();
            for (int i = runCount - 2; i >= 0; i--)
            {
                thisRange = prevRanges[i];
                tmpList.Add(thisRange);

                // Equal neighbours are allowed. A sequence that is completely flat is excused by
                // allAreEqual below.
                if (DRANERELMath.DblGreater(thisRange, lastRange))
                    return;
                else
                    lastRange = thisRange;
            }
            if (DRANERELMath.DblGreater((double)range, lastRange))
                return;

            tmpList.Add((double)range);
            if (allAreEqual(tmpList))
                return; // This would normally have been a pass, but since it's an absolute,
            // this is considered a defacto fail of the category.

            checkReport.Passed = false;

        }

        #endregion

        #region Two of three/Four of five above/below SD

        public static void TwoOf3Above2SD(List<double> prevMeans, double? curMean, double? population2SD, ref RTCheckReport checkReport)
        {
            if (curMean == null || population2SD == null)
                return;
            if (prevMeans == null)
                return;
            // The two newest previous means and the current mean form the window. For example,
            // previous means of 12.5 and 11 with a current mean of 12.2 against a line of 12 give
            // 2 values above, so the check fails.
            if (prevMeans.Count < 2)
                return;

            List<double> values = new List<double>();
            values.Add(prevMeans[prevMeans.Count - 1]);
            values.Add(prevMeans[prevMeans.Count - 2]);
            values.Add((double)curMean);

            int numAboveStep = 0;
            foreach (double val in values)
                numAboveStep += (DRANERELMath.DblGreater(val, (double)population2SD)) ? 1 : 0;

            if (numAboveStep >= 2)
            {
                checkReport.Passed = false;
                checkReport.CheckValue = population2SD;
                checkReport.XValue = curMean;
            }
        }

        public static void TwoOf3Below2SD(List<double> prevMeans, double? curMean, double? population2SD, ref RTCheckReport checkReport)
        {
            if (curMean == null || population2SD == null)
                return;
            if (prevMeans == null)
                return;
            if (prevMeans.Count < 2)
                return;

            List<double> values = new List<double>();
            values.Add(prevMeans[prevMeans.Count - 1]);
            values.Add(prevMeans[prevMeans.Count - 2]);
            values.Add((double)curMean);

            int numAboveStep = 0;
            foreach (double val in values)
                numAboveStep += (DRANERELMath.DblLess(val, (double)population2SD)) ? 1 : 0;

            if (numAboveStep >= 2)
            {
                checkReport.Passed = false;
                checkReport.CheckValue = population2SD;
                checkReport.XValue = curMean;
            }
        }

        public static void FourOf5AboveSD(List<double> prevMeans, double? curMean, double? populationSD, ref RTCheckReport checkReport)
        {
            if (curMean == null || populationSD == null)
                return;
            if (prevMeans == null)
                return;
            // The four newest previous means and the current mean form the window, and 4 or more
            // past the line fail the check. The current mean does not have to be one of them.
            if (prevMeans.Count < 4)
                return;

            List<double> values = new List<double>();
            values.Add(prevMeans[prevMeans.Count - 1]);
            values.Add(prevMeans[prevMeans.Count - 2]);
            values.Add(prevMeans[prevMeans.Count - 3]);
            values.Add(prevMeans[prevMeans.Count - 4]);
            values.Add((double)curMean);

            int numAboveStep = 0;
            foreach (double val in values)
                numAboveStep += (DRANERELMath.DblGreater(val, (double)populationSD)) ? 1 : 0;

            if (numAboveStep >= 4)
            {
                checkReport.Passed = false;
                checkReport.CheckValue = populationSD;
                checkReport.XValue = curMean;
            }
        }

        public static void FourOf5BelowSD(List<double> prevMeans, double? curMean, double? populationSD, ref RTCheckReport checkReport)
        {
            if (curMean == null || populationSD == null)
                return;
            if (prevMeans == null)
                return;
            if (prevMeans.Count < 4)
                return;

            List<double> values = new List<double>();
            values.Add(prevMeans[prevMeans.Count - 1]);
            values.Add(prevMeans[prevMeans.Count - 2]);
            values.Add(prevMeans[prevMeans.Count - 3]);
            values.Add(prevMeans[prevMeans.Count - 4]);
            values.Add((double)curMean);

            int numAboveStep = 0;
            foreach (double val in values)
                numAboveStep += (DRANERELMath.DblLess(val, (double)populationSD)) ? 1 : 0;

            if (numAboveStep >= 4)
            {
                checkReport.Passed = false;
                checkReport.CheckValue = populationSD;
                checkReport.XValue = curMean;
            }
        }

        #endregion

        #region CUSUMS

        public static void CuSumAbove(double? xBar, double? cuSumMax, ref RTCheckReport checkReport)
        {
            if (xBar == null || cuSumMax == null)
                return;
            if (DRANERELMath.IsSentinel(cuSumMax))
                return;

            if (DRANERELMath.DblGreater((double)xBar, (double)cuSumMax))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = cuSumMax;
                checkReport.XValue = xBar;
            }
        }

        public static void CuSumBelow(double? xBar, double? cuSumMin, ref RTCheckReport checkReport)
        {
            if (xBar == null || cuSumMin == null)
                return;
            if (DRANERELMath.IsSentinel(cuSumMin))
                return;

            // The low sum fails when it is greater than the limit, not less, because it is stored
            // as a positive magnitude.
            if (DRANERELMath.DblGreater((double)xBar, (double)cuSumMin))
            {
                checkReport.Passed = false;
                checkReport.CheckValue = cuSumMin;
                checkReport.XValue = xBar;
            }
        }

        #endregion

        public static bool XAboveReasLimit(double curX, double upperReas)
        {
            // A sentinel curX counts as within the limit, and the comparison includes equality.
            if (DRANERELMath.IsSentinel(curX))
                return true;

            return (DRANERELMath.DblLessEqual(curX, upperReas));
        }

        public static bool XBelowReasLimit(double curX, double lowerReas)
        {
            // A sentinel curX counts as within the limit, and equality passes.
            if (DRANERELMath.IsSentinel(curX))
                return true;

            return (DRANERELMath.DblGreaterEqual(curX, lowerReas));
        }
        #endregion
    }
}
