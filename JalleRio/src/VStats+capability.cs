/*
 * Computes capability statistics (Cp, Cpk, Pp, Ppk, Cpm, z values, sigma level and the ratios
 * built from them) for a VStats object, plus a few helpers and the extra columns some charts need.
 * Every statistic is read with StatValue, cDbl, cInt or StatStr and written with setStat, keyed by
 * VStatItem, and an NA object marks a value that could not be found. calcCapability chooses the
 * bilateral or unilateral path from which specification limits are doubles; both paths call
 * zValues, which fills the Zl and Zu families through either the normal or the non-normal routine.
 * The non-normal z-from-median path and the non-normal unilateral Cp read MeanPlus3SD and
 * MeanMinus3SD, so calcPlusMinus has to run before calcCapability for those cases.
 * UpdatedDataTable adds CUSUM, EWMA or moving-average columns to the shared data table and returns
 * that same table.
 */
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;
using System;
using System.Collections.Generic;
using System.Data;


namespace JalleRio
{
    public partial class VStats : IStats, IRecordConsumer<SPCRecord>
    {
        /// <summary>
        /// Returns the mode as a boxed double, or NA when the list is empty or the longest run is
        /// tied. Runs are counted only between neighbours, so equal values must already sit next to
        /// each other, as in a sorted list. Example [1,2,2,3]: the 2 breaks the run of 1 (result 1,
        /// best 1), the 3 breaks the run of two 2s (result 2, best 2), and the final run of length
        /// 1 loses, so 2 is returned.
        /// </summary>
        private Object calcMode(List<double> list)
        {
            int iterations = 0;
            int mostIterations = 0;
            // Seeded from the first element so that it counts as the start of the first run; the
            // guard keeps an empty list from being indexed before the NA return below.
            double lastD = list.Count > 0 ? list[0] : 0;
            double? result = null;

            if (list.Count == 0) return new NA();
            if (list.Count == 1) return list[0];

            for (int i = 0; i < list.Count; i++)
            {
                // The element that breaks a run is counted as the first of the next run.
                if (list[i] == lastD)
                    iterations++;
                else
                {
                    // A strictly longer run replaces the result; a run of equal length clears it
                    // but leaves mostIterations alone, so a later run wins only if it is strictly
                    // longer.
                    if (iterations > mostIterations)
                    {
                        result = lastD;
                        mostIterations = iterations;
                    }
                    else if (iterations == mostIterations)
                    {
                        // Example [1,1,2,2]: the run of 2s ties the run of 1s, the result becomes
                        // null and NA is returned.
                        result = null;
                    }
                    iterations = 1;

                    // The run value moves to the element that broke the run, which starts it.
                    lastD = list[i];
                }
            }
            // The run still open when the loop ends is compared too.
            if (iterations > mostIterations)
                result = lastD;
            else if (iterations == mostIterations)
                result = null;
            // Both single-element returns and this one box the double into an Object, so callers
            // test the result with "is Double" or "is NA".
            if (result.HasValue)
            {
                return result;
            }
            else
            {
                return new NA();
            }
        }

        /// <summary>
        /// Stores the standard deviation of the subgroup XBar values and of the range values, using
        /// only rows whose Outlier column is 0. With one good subgroup or fewer, or when
        /// GoodSubgroups is not an integer type, both statistics are set to NA.
        /// </summary>
        private void calcSubStdDev()
        {
            if (isInt(VStatItem.GoodSubgroups) && cInt(VStatItem.GoodSubgroups) > 1)
            {
                double sumX_BAR = 0;
                double sumSQ__X_BAR = 0;
                double sumRANGE = 0;
                double sumSQ__RANGE = 0;
                int rangeCount = 0;
                string xbarCol = VDataColumn.XBar.ToString();
                string outlierCol = VDataColumn.Outlier.ToString();
                string rangeCol = rangeColumn();
                // The Outlier cell is cast straight to int, so every row has to hold a boxed Int32
                // there; XBar and range cells that are not doubles are skipped.
                foreach (DataRow row in this.data.Rows)
                {
                    if ((int)row[outlierCol] == 0)
                    {
                        if (row[xbarCol] is Double)
                        {
                            double xbar = (Double)row[xbarCol];
                            sumX_BAR += xbar;
                            sumSQ__X_BAR += Math.Pow(xbar, 2);
                        }
                        if (row[rangeCol] is Double)
                        {
                            double range = (Double)row[rangeCol];
                            sumRANGE += range;
                            sumSQ__RANGE += Math.Pow(range, 2);
                            rangeCount++;
                        }
                    }
                }
                // The XBar deviation is given GoodSubgroups as its count, while the range
                // deviation uses the number of range cells actually summed, since a subgroup can
                // have an XBar without a range.
                int goodSubgroups = cInt(VStatItem.GoodSubgroups);
                setStat(VStatItem.SubgroupStdDev, DRANERELMath.StdDevSSD(sumX_BAR, sumSQ__X_BAR, goodSubgroups));
                // At least two ranges are needed before a deviation is passed on; otherwise
                // RangeStdDev is NA.
                if (rangeCount > 1)
                {
                    setStat(VStatItem.RangeStdDev, DRANERELMath.StdDevSSD(sumRANGE, sumSQ__RANGE, rangeCount));
                }
                else
                {
                    setStat(VStatItem.RangeStdDev, new NA());
                }
            }
            else
            {
                setStat(VStatItem.SubgroupStdDev, new NA());
                setStat(VStatItem.RangeStdDev, new NA());
            }
        }

        /// <summary>
        /// Fills MeanPlus3SD, MeanMinus3SD, MeanPlus4SD, MeanMinus4SD and SixSD, and four flags
        /// that say whether each limit falls strictly inside the matching specification limit.
        /// Flags stay NA when their specification limit or limit value is missing.
        /// </summary>
        private void calcPlusMinus()
        {
            Object sd;
            Object us = StatValue(VStatItem.Std_INDUS);
            Object ls = StatValue(VStatItem.Std_INDLS);

            //3sigma results
            double? threeSigPlus = null;
            double? threeSigMinus = null;
            double? fourSigPlus = null;
            double? fourSigMinus = null;

            //flags for within spec
            Object plus3WithinSpec = new NA();
            Object plus4WithinSpec = new NA();
            Object minus3WithinSpec = new NA();
            Object minus4WithinSpec = new NA();

            // The non-normal spread comes from aNN.CalcSpread, which fills the four nullable
            // limits from the mean. If the distribution is normal, the mean is not a double or
            // CalcSpread returns false, the else branch computes symmetric mean ± k·sd limits
            // instead, even for a non-normal distribution.
            if (StatStr(VStatItem.Distribution) != StatsStr.Normal &&
                isDbl(VStatItem.Mean) &&
                aNN.CalcSpread(ref threeSigPlus, ref threeSigMinus, ref fourSigPlus, ref fourSigMinus, cDbl(VStatItem.Mean)))
            {

                setStat(VStatItem.MeanPlus3SD, threeSigPlus, new NA());
                setStat(VStatItem.MeanMinus3SD, threeSigMinus, new NA());
                setStat(VStatItem.MeanPlus4SD, fourSigPlus, new NA());
                setStat(VStatItem.MeanMinus4SD, fourSigMinus, new NA());
                // SixSD here is the width between the two three-sigma limits, which need not be
                // symmetric about the mean.
                if (threeSigPlus.HasValue && threeSigMinus.HasValue)
                    setStat(VStatItem.SixSD, Convert.ToDouble(threeSigPlus) - Convert.ToDouble(threeSigMinus));
                else
                    setStat(VStatItem.SixSD, new NA());

                if (us is Double)
                {
                    double UpperSpec = Convert.ToDouble(us);

                    if (threeSigPlus.HasValue)
                        plus3WithinSpec = threeSigPlus.Value < UpperSpec;
                    if (fourSigPlus.HasValue)
                        plus4WithinSpec = fourSigPlus.Value < UpperSpec;
                }

                if (ls is Double)
                {
                    double LowerSpec = Convert.ToDouble(ls);

                    if (threeSigMinus.HasValue)
                        minus3WithinSpec = threeSigMinus.Value > LowerSpec;
                    if (fourSigMinus.HasValue)
                        minus4WithinSpec = fourSigMinus.Value > LowerSpec;
                }
            }
            else
            {
                // Retr_StdDevMethod 1 selects the sample (SSD) deviation; any other value selects
                // the factors-based deviation.
                if (cInt(VStatItem.Retr_StdDevMethod) == 1)
                {
                    sd = StatValue(VStatItem.StdDeviationSSD);
                }
                else
                {
                    sd = StatValue(VStatItem.StdDeviationFactors);
                }

                if (sd is Double && isDbl(VStatItem.Mean))
                {
                    double stdDeviation = Convert.ToDouble(sd);
                    double mean = cDbl(VStatItem.Mean);

                    // Example: mean 10 and sd 0.5 give 11.5/8.5 for ±3, 12/8 for ±4 and SixSD 3;
                    // with an upper spec of 11.8, the +3 flag is true and the +4 flag is false.
                    double threeSigDelta = 3.0 * stdDeviation;
                    setStat(VStatItem.MeanPlus3SD, mean + threeSigDelta);
                    setStat(VStatItem.MeanMinus3SD, mean - threeSigDelta);
                    double fourSigDelta = 4 * stdDeviation;
                    setStat(VStatItem.MeanPlus4SD, mean + fourSigDelta);
                    setStat(VStatItem.MeanMinus4SD, mean - fourSigDelta);
                    setStat(VStatItem.SixSD, 6.0 * stdDeviation);
                    if (us is Double)
                    {
                        double UpperSpec = Convert.ToDouble(us);

                        plus3WithinSpec = mean + threeSigDelta < UpperSpec;
                        plus4WithinSpec = mean + fourSigDelta < UpperSpec;
                    }
                    if (ls is Double)
                    {
                        double LowerSpec = Convert.ToDouble(ls);

                        minus3WithinSpec = mean - threeSigDelta > LowerSpec;
                        minus4WithinSpec = mean - fourSigDelta > LowerSpec;
                    }
                }
                else
                {
                    setStat(VStatItem.MeanPlus3SD, new NA());
                    setStat(VStatItem.MeanMinus3SD, new NA());
                    setStat(VStatItem.MeanPlus4SD, new NA());
                    setStat(VStatItem.MeanMinus4SD, new NA());
                    setStat(VStatItem.SixSD, new NA());
                }
            }

            // Written after both branches so the flags are refreshed even when the limits are NA;
            // a flag that was never set stays NA.
            setStat(VStatItem.MeanPlus3SDWithinSpec, plus3WithinSpec);
            setStat(VStatItem.MeanPlus4SDWithinSpec, plus4WithinSpec);
            setStat(VStatItem.MeanMinus3SDWithinSpec, minus3WithinSpec);
            setStat(VStatItem.MeanMinus4SDWithinSpec, minus4WithinSpec);
        }


        /// <summary>
        /// Sets the two outputs to ChkZArea of the z distance from the mean to the lower and upper
        /// specification limits. Both limits, the mean and a non-zero deviation are required,
        /// otherwise both outputs are NA. Example: mean 10, lower 8, upper 13 and sd 1 pass z
        /// values of 2 for below and 3 for above.
        /// </summary>
        private void normalPredictions(out Object above, out Object below)
        {
            // standardDeviation chooses the SSD or factors deviation from Retr_StdDevMethod,
            // matching the deviation used for Cpm.
            Object sd = standardDeviation();
            Object ls = StatValue(VStatItem.Std_INDLS);
            Object us = StatValue(VStatItem.Std_INDUS);
            Object mean = StatValue(VStatItem.Mean);
            if (ls is Double && us is Double && sd is Double && mean is Double && us != ls &&
                Convert.ToDouble(sd) != 0)
            {
                if (ls is Double)
                {
                    below = DRANERELMath.ChkZArea((Convert.ToDouble(mean) - Convert.ToDouble(ls)) / Convert.ToDouble(sd));
                }
                else
                {
                    below = new NA();
                }
                if (us is Double)
                {
                    above = DRANERELMath.ChkZArea((Convert.ToDouble(us) - Convert.ToDouble(mean)) / Convert.ToDouble(sd));
                }
                else
                {
                    above = new NA();
                }
            }
            else
            {
                above = new NA();
                below = new NA();
            }
        }


        /// <summary>
        /// Sets Cp, Cpk, Pp, Ppk, Cpm and the Z statistics through the bilateral path when both
        /// specification limits exist, through the unilateral path when only one exists, and to NA
        /// when neither exists or GoodValues is not positive. It then derives CR, PC, PR, PbigP and
        /// SigmaLevel from them.
        /// </summary>
        private void calcCapability()
        {
            // Cleared at the start of every pass because zValuesMedian can set it to true during
            // this run; without the reset a previous pass's flag would remain.
            setStat(VStatItem.InsufficentNNResolution, false);

            Object TolSpec = toleranceSpec();
            int numValues = cInt(VStatItem.GoodValues);
            
            // toleranceSpec is a double only when both upper and lower limits are doubles.
            if (numValues > 0 && TolSpec is Double)    //we have to have a specification to calc cp
            {
                double TolSp = Convert.ToDouble(TolSpec);
                calcBilateralCapability(TolSp);
            }
            else if (numValues > 0 &&
                     (isDbl(VStatItem.Std_INDUS) || isDbl(VStatItem.Std_INDLS)))
            {
                calcUnilateralCapability();
            }
            else
            {
                setStat(VStatItem.ZlF, new NA());
                setStat(VStatItem.ZuF, new NA());

                setStat(VStatItem.ZlR, new NA());
                setStat(VStatItem.ZuR, new NA());

                setStat(VStatItem.ZlNN, new NA());
                setStat(VStatItem.ZuNN, new NA());

                setStat(VStatItem.Zl, new NA());
                setStat(VStatItem.Zu, new NA());

                setStat(VStatItem.Cpk, new NA());
                setStat(VStatItem.Ppk, new NA());

                setStat(VStatItem.Cp, new NA());
                setStat(VStatItem.Pp, new NA());

                setStat(VStatItem.Cpm, new NA());
            }

            // Retr_NonNormalMedian is converted from its text form, so that text must parse as a
            // boolean ("True" or "False", any case) or Convert throws. For non-normal data without
            // the median option, Cpk is limited to Cp and Ppk to Pp.
            if (StatStr(VStatItem.Distribution) != StatsStr.Normal &&
                !Convert.ToBoolean(StatValue(VStatItem.Retr_NonNormalMedian).ToString()))
            {
                if (isDbl(VStatItem.Cpk) && isDbl(VStatItem.Cp) && cDbl(VStatItem.Cpk) > cDbl(VStatItem.Cp)) setStat(VStatItem.Cpk, StatValue(VStatItem.Cp));
                if (isDbl(VStatItem.Ppk) && isDbl(VStatItem.Pp) && cDbl(VStatItem.Ppk) > cDbl(VStatItem.Pp)) setStat(VStatItem.Ppk, StatValue(VStatItem.Pp));
            }

            // CR is the reciprocal of Cp, and PC is that times 100: Cp 1.25 gives CR 0.8 and PC
            // 80. A Cp of zero or NA leaves both NA.
            if (isDbl(VStatItem.Cp))
            {
                if (cDbl(VStatItem.Cp) != 0)
                    setStat(VStatItem.CR, 1 / cDbl(VStatItem.Cp));
                else
                    setStat(VStatItem.CR, new NA());
            }
            else
                setStat(VStatItem.CR, new NA());

            if (isDbl(VStatItem.CR))
            {
                setStat(VStatItem.PC, cDbl(VStatItem.CR) * 100);
            }
            else
                setStat(VStatItem.PC, new NA());

            if (isDbl(VStatItem.Pp))
            {
                if (cDbl(VStatItem.Pp) != 0)
                    setStat(VStatItem.PR, 1 / cDbl(VStatItem.Pp));
                else
                    setStat(VStatItem.PR, new NA());
            }
            else
                setStat(VStatItem.PR, new NA());

            if (isDbl(VStatItem.PR))
            {
                setStat(VStatItem.PbigP, cDbl(VStatItem.PR) * 100);
            }
            else
                setStat(VStatItem.PbigP, new NA());

            // SigmaLevel is the smaller of Zl and Zu, or the only one that is not NA. Once neither
            // is NA, Zu is unboxed directly as a double, so both must hold boxed doubles at that
            // point.
            if (StatValue(VStatItem.Zl) is NA && StatValue(VStatItem.Zu) is NA)
            {
                setStat(VStatItem.SigmaLevel, new NA());
            }
            else if (StatValue(VStatItem.Zl) is NA)
            {
                setStat(VStatItem.SigmaLevel, StatValue(VStatItem.Zu));
            }
            else if (StatValue(VStatItem.Zu) is NA)
            {
                setStat(VStatItem.SigmaLevel, StatValue(VStatItem.Zl));
            }
            else if (((double)StatValue(VStatItem.Zu)) < Convert.ToDouble(StatValue(VStatItem.Zl)))
            {
                // Example: Zl 4.2 and Zu 3.6 give a SigmaLevel of 3.6.
                setStat(VStatItem.SigmaLevel, StatValue(VStatItem.Zu));
            }
            else
            {
                setStat(VStatItem.SigmaLevel, StatValue(VStatItem.Zl));
            }
        }

        /// <summary>
        /// Capability for a single specification limit. Cpk and Ppk are the z values divided by 3,
        /// while Cp and Pp measure the distance from target to the limit against a three-sigma
        /// spread. Cpm is always NA on this path.
        /// </summary>
        private void calcUnilateralCapability()
        {
            // These initial zeros never reach the checks below: zValuesNormal and zValuesNonNormal
            // both overwrite the references with NA before computing.
            Object z0 = 0;
            Object z1 = 0;
            zValues(ref z0, ref z1);

            // Example: z0 4.5 gives Cpk 1.5; z0 comes from the factors deviation on the normal
            // path.
            if (z0 is Double)
            {
                setStat(VStatItem.Cpk, Convert.ToDouble(z0) / 3.0);
            }
            else
            {
                setStat(VStatItem.Cpk, new NA());
            }
            if (z1 is Double)
            {
                setStat(VStatItem.Ppk, Convert.ToDouble(z1) / 3.0);
            }
            else
            {
                setStat(VStatItem.Ppk, new NA());
            }

            // Needs a target value; without one, Cp and Pp are NA even though Cpk and Ppk may be
            // set.
            Object tolSpec = toleranceSpecUnilateral();

            if (tolSpec is Double)
            {
                // Normal case: Cp = tolerance / (3 × factors sd) and Pp = tolerance / (3 × SSD
                // sd). A tolerance of 3 with sd 0.5 gives 2.
                if (StatStr(VStatItem.Distribution) == StatsStr.Normal)
                {
                    Object val = StatValue(VStatItem.StdDeviationFactors);
                    if (val is Double && Convert.ToDouble(val) != 0)
                    {
                        setStat(VStatItem.Cp, Convert.ToDouble(tolSpec) / (3.0 * Convert.ToDouble(val)));
                    }
                    else
                    {
                        setStat(VStatItem.Cp, new NA());
                    }

                    val = StatValue(VStatItem.StdDeviationSSD);
                    if (val is Double && Convert.ToDouble(val) != 0)
                    {
                        setStat(VStatItem.Pp, Convert.ToDouble(tolSpec) / (3.0 * Convert.ToDouble(val)));
                    }
                    else
                    {
                        setStat(VStatItem.Pp, new NA());
                    }
                }
                else
                {
                    // Non-normal case: the one-sided spread is the distance from the mean to the
                    // three-sigma limit on the side of the specification. Both limit statistics
                    // are read with cDbl, which relies on calcPlusMinus having stored them.
                    double delta;
                    if (isDbl(VStatItem.Std_INDUS))
                    {
                        delta = cDbl(VStatItem.MeanPlus3SD) - cDbl(VStatItem.Mean);
                    }
                    else
                    {
                        delta = cDbl(VStatItem.Mean) - cDbl(VStatItem.MeanMinus3SD);
                    }

                    if (delta == 0)
                        setStat(VStatItem.Cp, new NA());
                    else
                        setStat(VStatItem.Cp, Convert.ToDouble(tolSpec) / delta);
                    // On this path Pp is the same value as Cp.
                    setStat(VStatItem.Pp, StatValue(VStatItem.Cp));
                }

                // Cp is raised to at least Cpk, and Pp to at least Ppk, so the two-sided index is
                // never below the one-sided one when both are doubles.
                if (isDbl(VStatItem.Cp) && isDbl(VStatItem.Cpk) && cDbl(VStatItem.Cp) < cDbl(VStatItem.Cpk)) setStat(VStatItem.Cp, StatValue(VStatItem.Cpk));
                if (isDbl(VStatItem.Pp) && isDbl(VStatItem.Ppk) && cDbl(VStatItem.Pp) < cDbl(VStatItem.Ppk)) setStat(VStatItem.Pp, StatValue(VStatItem.Ppk));
            }
            else
            {
                setStat(VStatItem.Cp, new NA());
                setStat(VStatItem.Pp, new NA());
            }
            setStat(VStatItem.Cpm, new NA());
        }

        /// <summary>
        /// Distance from the target to the single specification limit, preferring the upper limit
        /// when both exist. Target 10 with upper 13 gives 3; target 10 with lower 8 and no upper
        /// gives 2. NA when the target is missing or neither limit is a double.
        /// </summary>
        private Object toleranceSpecUnilateral()
        {
            if (isDbl(VStatItem.Std_TARGETX))
            {
                if (isDbl(VStatItem.Std_INDUS))
                {
                    return cDbl(VStatItem.Std_INDUS) - cDbl(VStatItem.Std_TARGETX);
                }
                else if (isDbl(VStatItem.Std_INDLS))
                {
                    return cDbl(VStatItem.Std_TARGETX) - cDbl(VStatItem.Std_INDLS);
                }
            }
            return new NA();
        }

        /// <summary>
        /// Capability for two specification limits, given tolerance = upper − lower. The local cpk
        /// is reused in turn for Cpk, Cp and Cpm, and is reset to NA before each of the last two so
        /// an earlier value cannot carry over.
        /// </summary>
        private void calcBilateralCapability(double tolSpec)
        {
            bool normalDistrib = StatStr(VStatItem.Distribution) == StatsStr.Normal;

            //Set Cpk, Ppk
            Object cpk = new NA();
            Object z0 = 0;
            Object z1 = 0;
            zValues(ref z0, ref z1);
            if (z0 is Double)
                cpk = Convert.ToDouble(z0) / 3.0;
            setStat(VStatItem.Cpk, cpk);

            // Normal Cp = tolerance / (6 × factors sd): tolerance 6 with sd 0.5 gives 2.
            // Non-normal distributions with codes 4, 7, 8 or 9 divide by SixSD; other codes divide
            // by the spread of the good values, max − min.
            cpk = new NA();
            if (normalDistrib)
            {
                Object val = StatValue(VStatItem.StdDeviationFactors);
                if (val is Double && Convert.ToDouble(val) != 0)
                {
                    cpk = tolSpec / (6.0 * Convert.ToDouble(val));
                }
            }
            else
            {
                // The Distribution statistic is read here as an integer code, while StatStr reads
                // the same statistic as text.
                int distType = cInt(VStatItem.Distribution);
                if ((distType == 4)
                    || (distType == 7)
                    || (distType == 8)
                    || (distType == 9))
                {
                    Object val = StatValue(VStatItem.SixSD);
                    if (val is Double && Convert.ToDouble(val) != 0)
                    {
                        cpk = tolSpec / Convert.ToDouble(val);
                    }
                }
                else
                {
                    // Equal max and min would give a zero divisor, so Cp stays NA in that case.
                    Object max = StatValue(VStatItem.MaximumGoodValue);
                    Object min = StatValue(VStatItem.MinimumGoodValue);
                    if (max is Double && min is Double && Convert.ToDouble(max) != Convert.ToDouble(min))
                    {
                        cpk = tolSpec / (Convert.ToDouble(max) - Convert.ToDouble(min));
                    }
                }
            }
            setStat(VStatItem.Cp, cpk);

            // Cpm = tolerance / (6 × sqrt(sd² + (mean − nominal)²)), which penalises distance from
            // the nominal. Example: tolerance 6, sd 0.5, mean 10.5 and nominal 10 give sqrt(0.5) ≈
            // 0.707 and Cpm ≈ 1.41.
            cpk = new NA();
            if (normalDistrib)
            {
                Object ppk = new NA();
                Object pp = new NA();
                if (z1 is Double)
                    ppk = Convert.ToDouble(z1) / 3.0;
                Object val = StatValue(VStatItem.StdDeviationSSD);
                if (val is Double && Convert.ToDouble(val) != 0)
                {
                    pp = tolSpec / (6.0 * Convert.ToDouble(val));
                }
                setStat(VStatItem.Ppk, ppk);
                setStat(VStatItem.Pp, pp);

                Object sdForCpm = standardDeviation();
                Object nominalSpecification = nominalSpec();
                double stdDevOfValuesFromTarget = 0;
                if (sdForCpm is Double && isDbl(VStatItem.Mean) && nominalSpecification is Double)
                {
                    double mean = cDbl(VStatItem.Mean);
                    double nomSpec = Convert.ToDouble(nominalSpecification);
                    // The variable holds a variance (squared deviation plus squared offset), not a
                    // standard deviation; the square root is taken below. If any input is missing
                    // it stays 0 and Cpm stays NA.
                    stdDevOfValuesFromTarget = Math.Pow(Convert.ToDouble(sdForCpm), 2) + Math.Pow(mean - nomSpec, 2);
                }
                if (stdDevOfValuesFromTarget > 0)
                {
                    cpk = tolSpec / (6.0 * Math.Sqrt(stdDevOfValuesFromTarget));
                }
            }
            else
            {
                // Non-normal data has no separate long-term figures, so Ppk and Pp copy Cpk and
                // Cp, and Cpm remains NA.
                setStat(VStatItem.Ppk, StatValue(VStatItem.Cpk));
                setStat(VStatItem.Pp, StatValue(VStatItem.Cp));
            }
            setStat(VStatItem.Cpm, cpk);
        }

        /// <summary>
        /// The method setting is compared as text, so a boxed integer 1 and the string "1" both
        /// select the SSD deviation.
        /// </summary>
        private Object standardDeviation()
        {
            if (StatValue(VStatItem.Retr_StdDevMethod).ToString() == "1")  //standardDeviation Basis: sqrt(Sum(x-x_bar)^2/(n-1))
            {
                return StatValue(VStatItem.StdDeviationSSD);
            }
            else
            {
                return StatValue(VStatItem.StdDeviationFactors);
            }
        }

        /// <summary>
        /// The nominal is the target when present, otherwise the midpoint of both limits: upper 13
        /// and lower 7 give 10. NA when neither is available.
        /// </summary>
        private Object nominalSpec()
        {
            if (isDbl(VStatItem.Std_TARGETX))
            {
                return StatValue(VStatItem.Std_TARGETX);
            }
            else if (isDbl(VStatItem.Std_INDUS) && isDbl(VStatItem.Std_INDLS))
            {
                return (cDbl(VStatItem.Std_INDUS) + cDbl(VStatItem.Std_INDLS)) / 2.0;
            }
            else
            {
                return new NA();
            }
        }

        /// <summary>
        /// True only for a boxed double; boxed floats, decimals or integers count as not a double.
        /// </summary>
        private bool isDbl(VStatItem stat)
        {
            return StatValue(stat) is double;
        }

        /// <summary>
        /// Accepts Int32, Int16 and SByte only; other integer types such as Int64 or Byte return
        /// false.
        /// </summary>
        private bool isInt(VStatItem stat)
        {
            Object val = StatValue(stat);
            return val is Int32 || val is Int16 || val is SByte; 
        }


        /// <summary>
        /// Computes the lower-side z (z0) and the upper- or second z (z1) used for Cpk and Ppk, and
        /// stores the Z statistics. On the normal path z0 is the smaller factors-based z and z1 the
        /// smaller SSD-based z. On the non-normal path both end up equal.
        /// </summary>
        private void zValues(ref Object z0, ref Object z1)
        {
            if (StatStr(VStatItem.Distribution) == StatsStr.Normal)
            {
                zValuesNormal(ref z0, ref z1);
                setStat(VStatItem.ZlNN, new NA());
                setStat(VStatItem.ZuNN, new NA());

                // Zl and Zu follow the deviation method: the SSD-based ZlR and ZuR for method 1,
                // otherwise the factors-based ZlF and ZuF.
                if (isInt(VStatItem.Retr_StdDevMethod) && cInt(VStatItem.Retr_StdDevMethod) == 1)  //sample esimate is number based
                {
                    setStat(VStatItem.Zl, StatValue(VStatItem.ZlR));
                    setStat(VStatItem.Zu, StatValue(VStatItem.ZuR));
                }
                else
                {
                    setStat(VStatItem.Zl, StatValue(VStatItem.ZlF));
                    setStat(VStatItem.Zu, StatValue(VStatItem.ZuF));
                }
            }
            else
            {
                // The raw one-sided values are stored in ZlNN, ZuNN, Zl and Zu before being
                // equalised, so those statistics keep the separate lower and upper z.
                zValuesNonNormal(ref z0, ref z1);
                setStat(VStatItem.ZlNN, z0);
                setStat(VStatItem.ZuNN, z1);
                setStat(VStatItem.Zl, z0);
                setStat(VStatItem.Zu, z1);

                //z0 and z1 should be equal in non normal distributions
                if (z0 is Double && z1 is Double)
                {
                    // Both are replaced by the smaller so Cpk and Ppk use the same worst side: z0
                    // 2.4 and z1 3.0 both become 2.4. If only one is NA, the other value is copied
                    // across; if both are NA, both stay NA.
                    if (Convert.ToDouble(z0) > Convert.ToDouble(z1))
                        z0 = z1;
                    else
                        z1 = z0;
                }
                else if (z0 is NA || z1 is NA)
                {
                    if (z0 is NA)
                        z0 = z1;
                    if (z1 is NA)
                        z1 = z0;
                }
                
                // The normal-only statistics are cleared so stale values from an earlier normal
                // pass do not remain.
                setStat(VStatItem.ZlR, new NA());
                setStat(VStatItem.ZuR, new NA());
                setStat(VStatItem.ZlF, new NA());
                setStat(VStatItem.ZuF, new NA());
            }
        }

        /// <summary>
        /// Fills z0 from the lower limit and z1 from the upper limit for a non-normal distribution,
        /// leaving NA wherever a value cannot be computed. At least one specification limit is
        /// needed.
        /// </summary>
        private void zValuesNonNormal(ref Object z0, ref Object z1)
        {
            z0 = new NA();
            z1 = new NA();
            Object us = StatValue(VStatItem.Std_INDUS);
            Object ls = StatValue(VStatItem.Std_INDLS);
            if ((us is Double) || (ls is Double))
            {
                Object m = StatValue(VStatItem.Median);
                // A missing median or limit defaults to 0, but the branches below use a limit only
                // when it was a double and use the median only when m was a double.
                double median = 0;

                if (m is Double) 
                    median = Convert.ToDouble(m);

                double upperSpec = 0;
                if (us is Double)
                {
                    upperSpec = Convert.ToDouble(us);
                }

                double lowerSpec = 0;
                if (ls is Double)
                {
                    lowerSpec = Convert.ToDouble(ls);
                }

                // Codes 4, 7, 8 and 9 use either the median-based spread (when
                // Retr_NonNormalMedian is true and a median exists) or the predicted-percentage
                // method; other codes scale by the spread of the good values.
                string distType = StatValue(VStatItem.Distribution).ToString();
                if ((distType == "4")
                    || (distType == "7")
                    || (distType == "8")
                    || (distType == "9"))
                {
                    if (Convert.ToBoolean(StatValue(VStatItem.Retr_NonNormalMedian)))
                    {
                        if (m is Double)
                        {
                            zValuesMedian(ref z0, ref z1, us, ls, median);
                        }
                    }
                    else
                    {
                        zValuesTable(ref z0, ref z1);
                    }
                }
                else if (m is Double)
                {
                    // z1 = 3 × (upper − median) / (max − median): upper 13, median 10 and max 12
                    // give 4.5. The non-short-circuit & evaluates both type tests, which have no
                    // side effects.
                    Object maxGoodValue = StatValue(VStatItem.MaximumGoodValue);
                    if (us is Double & maxGoodValue is Double)
                    {
                        double den = Convert.ToDouble(maxGoodValue) - median;
                        if (den != 0)
                        {
                            z1 = 3 * (upperSpec - median) / den;
                        }
                        else
                        {
                            // With max equal to the median there is no spread; z1 becomes 0 only
                            // when the median is already at or past the upper limit, otherwise it
                            // stays NA.
                            if (median >= upperSpec)
                                z1 = 0;
                        }
                    }

                    Object minGoodValue = StatValue(VStatItem.MinimumGoodValue);
                    if (ls is Double & minGoodValue is Double)
                    {
                        double den = median - Convert.ToDouble(minGoodValue);
                        if (den != 0)
                        {
                            z0 = 3 * (median - lowerSpec) / den;
                        }
                        else
                        {
                            // Mirror of the upper side: z0 is 0 when the median is at or below the
                            // lower limit and min equals the median.
                            if (median <= lowerSpec)
                                z0 = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scales the distance from the median to each specification limit by the distance from the
        /// median to the matching three-sigma limit. Example: median 10, MeanPlus3SD 12 and upper
        /// 13 give z1 = 3 × 3 / 2 = 4.5. A spread that is not positive leaves that z as NA.
        /// </summary>
        private void zValuesMedian(ref Object z0, ref Object z1, Object us, Object ls, double median)
        {
            //calculate from non normal graph

            Object m3pos = StatValue(VStatItem.MeanPlus3SD);
            Object m3neg = StatValue(VStatItem.MeanMinus3SD);
            double plus = 0;
            double minus = 0;
            if (m3pos is Double && us is Double)
            {
                plus = Convert.ToDouble(m3pos);
                if (plus - median > 0)
                {
                    double upperSpec = (double)us;
                    z1 = 3 * (upperSpec - median) / (plus - median);
                }
            }
            if (m3neg is Double && ls is Double)
            {
                minus = Convert.ToDouble(m3neg);
                if (median - minus > 0)
                {
                    double lowerSpec = (double)ls;
                    z0 = 3 * (median - lowerSpec) / (median - minus);
                }
            }
            // Raises InsufficentNNResolution when a limit exists but its z could not be computed;
            // calcCapability resets this flag at the start of each pass.
            if ((z0 is NA && ls is Double) || (z1 is NA && us is Double))
            {
                setStat(VStatItem.InsufficentNNResolution, true);
            }
        }

        /// <summary>
        /// Converts the predicted percentages beyond each limit into z values: the percentage above
        /// the spec gives z1 and the percentage below gives z0. Either stays NA when its percentage
        /// is not a double.
        /// </summary>
        private void zValuesTable(ref Object z0, ref Object z1)  //non-ormal with skew/kurt
        {
            //calculate(* Tables V - 1 and V-2 did not pass validation with 6 significant digits so a calculation is used instead*)

            Object pctAboveSpec = StatValue(VStatItem.AboveSpecPredPct);
            if (pctAboveSpec is Double)
            {
                z1 = invNFunc(Convert.ToDouble(pctAboveSpec));
            }
            Object pctBelowSpec = StatValue(VStatItem.BelowSpecPredPct);
            if (pctBelowSpec is Double)
            {
                z0 = invNFunc(Convert.ToDouble(pctBelowSpec));
            }
        }

        /// <summary>
        /// Turns a percentage in the tail into a z value with a rational approximation in t =
        /// sqrt(−2 ln(p)), where p = num / 100. Example: num 50 gives t ≈ 1.1774, numerator ≈
        /// 2.6262 and denominator ≈ 2.2305, so the result is about 0.
        /// </summary>
        private double invNFunc(double num)
        {
            // Values above 100 return 0, and values below 1.2E-17 return 9, which also keeps zero
            // and negative inputs away from Math.Log.
            if (num > 100)
            {
                return 0;
            }
            else if (num < 1.2E-17)
            {
                return 9;
            }
            else
            {
                double rtn = -2 * Math.Log(num / 100);
                rtn = Math.Sqrt(rtn);
                double numerator = (2.30753 + 0.27061 * rtn);
                double denominator = (1 + rtn * (0.99229 + 0.04481 * rtn));

                return (rtn - (numerator / denominator));
            }
        }

        /// <summary>
        /// Computes the factors-based (fz) and SSD-based (cz) z for each available limit and stores
        /// them as ZlF, ZuF, ZlR and ZuR. It then returns the worst factors-based z in z0 and the
        /// worst SSD-based z in z1.
        /// </summary>
        private void zValuesNormal(ref Object z0, ref Object z1)
        {
            z0 = new NA();
            z1 = new NA();
            Object mean = StatValue(VStatItem.Mean);

            Object us = StatValue(VStatItem.Std_INDUS);
            Object ls = StatValue(VStatItem.Std_INDLS);
            Object sdf = StatValue(VStatItem.StdDeviationFactors); //Factors
            Object sdc = StatValue(VStatItem.StdDeviationSSD); //SSD
            // A deviation of zero counts as invalid, so no division by zero occurs; the mean must
            // be a double for either side to be valid.
            bool validLs = ls is Double && mean is Double;
            bool validUs = us is Double && mean is Double;
            bool validSDF = sdf is Double && Convert.ToDouble(sdf) != 0;
            bool validSDC = sdc is Double && Convert.ToDouble(sdc) != 0;
            Object fz1 = new NA();
            Object fz0 = new NA();
            Object cz1 = new NA();
            Object cz0 = new NA();

            // Upper z = (upper − mean) / sd and lower z = (mean − lower) / sd: mean 10, upper 13,
            // lower 8 and sd 1 give 3 and 2.
            if (validUs && validSDF)
            {
                fz1 = (Convert.ToDouble(us) - Convert.ToDouble(mean)) / Convert.ToDouble(sdf);
            }
            if (validUs && validSDC)
            {
                cz1 = (Convert.ToDouble(us) - Convert.ToDouble(mean)) / Convert.ToDouble(sdc);
            }

            if (validLs && validSDF)
            {
                fz0 = (Convert.ToDouble(mean) - Convert.ToDouble(ls)) / Convert.ToDouble(sdf);
            }
            if (validLs && validSDC)
            {
                cz0 = (Convert.ToDouble(mean) - Convert.ToDouble(ls)) / Convert.ToDouble(sdc);
            }
            setStat(VStatItem.ZlF, fz0);
            setStat(VStatItem.ZuF, fz1);
            setStat(VStatItem.ZlR, cz0);
            setStat(VStatItem.ZuR, cz1);

            // With both limits, each deviation type takes the smaller of its two z values. In the
            // example above, z0 and z1 would both be 2.
            if (validUs && validLs)
            {
                if (validSDF && validSDC)
                {
                    if (Convert.ToDouble(fz0) > Convert.ToDouble(fz1))
                        z0 = fz1;
                    else
                        z0 = fz0;
                    if (Convert.ToDouble(cz0) > Convert.ToDouble(cz1))
                        z1 = cz1;
                    else
                        z1 = cz0;
                }
                else
                {
                    if (validSDF)
                    {
                        if (Convert.ToDouble(fz0) > Convert.ToDouble(fz1))
                            z0 = fz1;
                        else
                            z0 = fz0;
                    }

                    if (validSDC)
                    {
                        if (Convert.ToDouble(cz0) > Convert.ToDouble(cz1))
                            z1 = cz1;
                        else
                            z1 = cz0;
                    }
                }
            }
            else
            {
                // With a single limit, that limit's z passes straight through; the later
                // assignments overwrite earlier ones, but only one side can be valid here.
                if (validUs && validSDF)
                    z0 = fz1;
                if (validUs && validSDC)
                    z1 = cz1;
                if (validLs && validSDF)
                    z0 = fz0;
                if (validLs && validSDC)
                    z1 = cz0;
            }
        }

        /// <summary>
        /// Tolerance width upper − lower when both limits are doubles, otherwise NA. Upper 13 and
        /// lower 7 give 6; a negative result is possible if the limits are reversed.
        /// </summary>
        private Object toleranceSpec()
        {
            if ((isDbl(VStatItem.Std_INDUS) && isDbl(VStatItem.Std_INDLS)))
            {
                return cDbl(VStatItem.Std_INDUS) - cDbl(VStatItem.Std_INDLS);
            }
            else
                return new NA();
        }

        /// <summary>
        /// Tests whether kurtosis lies strictly inside the acceptance band for the sample size, at
        /// 95% or 99% confidence depending on Retr_NonNormal95Pct. Fixed bands cover fewer than 25
        /// or more than 5000 values; sizes in between use the two-element band from Kurt95 or
        /// Kurt99. Returns false when GoodValues is not an integer type.
        /// </summary>
        private bool kurtOK(double kurtosis)
        {
            if (isInt(VStatItem.GoodValues)) 
            {
                int goodValues = cInt(VStatItem.GoodValues);
                double[] kurtVals;
                if (Convert.ToBoolean(StatValue(VStatItem.Retr_NonNormal95Pct)))
                {	//// 95% confidence
                    if (goodValues < 25)
                        return (kurtosis > -1.09 && kurtosis < 1.16);
                    else if (goodValues > 5000)
                        return (kurtosis > -0.11 && kurtosis < 0.12);
                    else
                        kurtVals = DRANERELMath.Kurt95(goodValues);
                }
                else
                {
                    // 99% confidence
                    if (goodValues < 25)
                        return (kurtosis > -1.28 && kurtosis < 2.3);
                    else if (goodValues > 5000)
                        return (kurtosis > -0.15 && kurtosis < 0.17);
                    else
                    kurtVals = DRANERELMath.Kurt99(goodValues);
                }

                // Element 0 is used as the lower bound and element 1 as the upper bound.
                return (kurtosis > kurtVals[0] && kurtosis < kurtVals[1]);
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Tests whether |skewness| is below the limit for the sample size and confidence level.
        /// Fixed limits cover fewer than 25 or more than 1000 values; other sizes use the
        /// four-element table from Skew95 or Skew99. Returns false when GoodValues is not an
        /// integer type.
        /// </summary>
        private bool skewOK(double skewness)
        {
            if (isInt(VStatItem.GoodValues))
            {
                int goodValues = cInt(VStatItem.GoodValues);
                double[] skewVals;
                if (Convert.ToBoolean(StatValue(VStatItem.Retr_NonNormal95Pct)))
                {
                    // 95% confidence
                    if (goodValues < 25)
                        return (Math.Abs(skewness) < 0.714);
                    else if (goodValues > 1000)
                        return (Math.Abs(skewness) < 0.127);
                    else
                        skewVals = DRANERELMath.Skew95(goodValues);
                }
                else
                {
                    // 99% confidence
                    if (goodValues < 25)
                        return (Math.Abs(skewness) < 1.073);
                    else if (goodValues > 1000)
                        return (Math.Abs(skewness) < 0.18);
                    else
                        skewVals = DRANERELMath.Skew99(goodValues);
                }
                // Interpolates linearly between limit [0] at size [2] and limit [1] at size [3].
                // Example: limits 0.40 and 0.35 at sizes 50 and 60 with n = 55 give 0.35 + 0.05 ×
                // 5 / 10 = 0.375.
                return (Math.Abs(skewness) < skewVals[1] - (skewVals[1] - skewVals[0]) * (skewVals[3] - goodValues) / (skewVals[3] - skewVals[2]));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Used to skip database nulls before converting a cell, since Convert.ToBoolean cannot
        /// convert DBNull.
        /// </summary>
        private bool notDBNull(Object obj)
        {
            return !(obj is DBNull);
        }

        /// <summary>
        /// True only for a boxed bool holding true; any other type, including the string "True",
        /// gives false.
        /// </summary>
        private bool isTrue(VStatItem stat)
        {
            Object val = StatValue(stat);
            return (val is bool && Convert.ToBoolean(val));
        }

        /// <summary>
        /// Applies a new marker setting only when it is non-empty and differs from lastMarkerPri,
        /// then adds the derived columns for moving-average, EWMA or CUSUM charts. Other chart
        /// types get the table unchanged. The returned table is the instance's own data table, not
        /// a copy.
        /// </summary>
        public DataTable UpdatedDataTable(ChartType chtType, string markerPri)
        {
            if (markerPri.Length > 0 && markerPri != this.lastMarkerPri)
            {
                setDataMarkerCol(markerPri);
            }

            //create columns for non-standard charts
            switch (chtType)
            {
                case ChartType.SpcMovingAverageChart:
                    setMovingAverageCols();
                    break;
                case ChartType.SpcEwmaChart:
                    setEWMACol();
                    break;
                case ChartType.SpcCusumChart:
                    setCusumCol();
                    break;
            }

            return this.data;
        }

        /// <summary>
        /// Adds the CUSUM high and low gate columns if they are missing, then fills them row by
        /// row. The high sum adds XBar minus CuSumC2, the low sum adds CuSumC1 minus XBar, and each
        /// is clamped at 0. Nothing is written unless there are rows and the limit, both constants
        /// and the target are doubles; CuSumStartValue is read with cDbl without a type check.
        /// </summary>
        private void setCusumCol()
        {
            string hiGateCol = VDataColumn.CusumHiGate.ToString();
            if (!this.data.Columns.Contains(hiGateCol))
            {
                this.data.Columns.Add(new DataColumn(hiGateCol, typeof(double)));
            }
            string loGateCol = VDataColumn.CusumLoGate.ToString();
            if (!this.data.Columns.Contains(loGateCol))
            {
                this.data.Columns.Add(new DataColumn(loGateCol, typeof(double)));
            }

            if (data.Rows.Count > 0 &&
                isDbl(VStatItem.CuSumAcceptanceLimit) &&
                isDbl(VStatItem.CuSumC1) &&
                isDbl(VStatItem.CuSumC2) &&
                isDbl(VStatItem.Std_TARGETX))
            {
                double c2 = cDbl(VStatItem.CuSumC1);
                double c1 = cDbl(VStatItem.CuSumC2);
                double C_Gate_Limit = cDbl(VStatItem.CuSumAcceptanceLimit);
                double C_Start_Value = cDbl(VStatItem.CuSumStartValue);
                double C_Hi = C_Start_Value;
                double C_Lo = C_Start_Value;
                bool firstRow = true;
                string anchorCol = VDataColumn.Anchor.ToString();
                if (!this.data.Columns.Contains(anchorCol))
                {
                    anchorCol = string.Empty;
                }

                double targetVal = cDbl(VStatItem.Std_TARGETX);

                string xBarCol = VDataColumn.XBar.ToString();
                foreach (DataRow r in this.data.Rows)
                {
                    // The first row always starts from the start value. A later row whose Anchor
                    // cell is true resets both sums; rows with a DBNull anchor, or a table without
                    // an Anchor column, never reset.
                    if (firstRow)
                    {
                        firstRow = false;
                    }
                    else
                    {
                        if (anchorCol.Length > 0 && notDBNull(r[anchorCol]) && Convert.ToBoolean(r[anchorCol]))
                        {
                            C_Hi = C_Start_Value;
                            C_Lo = C_Start_Value;
                        }
                    }

                    double xbar = Convert.ToDouble(r[xBarCol]);
                    // Example: start 0, target 10, CuSumC2 10.5 and XBar 11.2 give C_Hi 0.7 and a
                    // high gate of 10.7. Every row's XBar must convert to a double.
                    C_Hi = C_Hi + xbar - c1;
                    if (C_Hi < 0)
                    {
                        C_Hi = 0;
                    }
                    C_Lo = C_Lo - xbar + c2;
                    if (C_Lo < 0)
                    {
                        C_Lo = 0;
                    }

                    // Each gate is written before the limit check, so the row that crosses the
                    // limit shows the crossing value, and only the next row starts again from the
                    // start value.
                    r[loGateCol] = targetVal - C_Lo;
                    if (C_Lo > C_Gate_Limit)
                    {
                        C_Lo = C_Start_Value;
                    }
                    r[hiGateCol] = C_Hi + targetVal;
                    if (C_Hi > C_Gate_Limit)
                    {
                        C_Hi = C_Start_Value;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the EWMA column if it is missing and fills it by exponential smoothing of XBar,
        /// seeded with the mean. When Mean is not a double nothing is written. Retr_EWMAWeight is
        /// read without a type check.
        /// </summary>
        private void setEWMACol()
        {
            string columnName = VDataColumn.EWMAData.ToString();
            if (!this.data.Columns.Contains(columnName))
            {
                this.data.Columns.Add(new DataColumn(columnName, typeof(double)));
            }

            double w = cDbl(VStatItem.Retr_EWMAWeight);
            double w2 = 1 - w;

            if (isDbl(VStatItem.Mean))
            {
                double ewmaValue = cDbl(VStatItem.Mean);
                string xBarCol = VDataColumn.XBar.ToString();
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    // Rows whose XBar is not a double are skipped without advancing the smoothing,
                    // and they keep whatever the column held before.
                    if (data.Rows[i][xBarCol] is double)
                    {
                        double xbar = Convert.ToDouble(data.Rows[i][xBarCol]);
                        // Each output weights the current XBar by w and the previous EWMA value by
                        // 1 - w, seeded with the mean for the first row. Example: w 0.2, mean 10,
                        // xbar 12 gives 0.2*12 + 0.8*10 = 10.4.
                        data.Rows[i][columnName] = w * xbar + w2 * ewmaValue;
                        ewmaValue = (double)data.Rows[i][columnName];
                    }
                }
            }
        }

        /// <summary>
        /// Adds the moving-average and moving-average-range columns if they are missing and copies
        /// in the arrays from movingAverageData and movingAverageRange for the configured span.
        /// Array index i is written to row i, so neither array may be longer than the table; empty
        /// entries become DBNull.
        /// </summary>
        private void setMovingAverageCols()
        {
            string columnName = VDataColumn.MovingAverageData.ToString();
            if (!this.data.Columns.Contains(columnName))
            {
                this.data.Columns.Add(new DataColumn(columnName, typeof(double)));
            }

            int span = cInt(VStatItem.Retr_MovingAverageSpan);
            Double?[] ma = movingAverageData(span);
            for (int i = 0; i < ma.Length; i++)
            {
                if (ma[i] is null)
                {
                    this.data.Rows[i][columnName] = DBNull.Value;
                }
                else
                {
                    this.data.Rows[i][columnName] = ma[i];
                }
            }
            
            columnName = VDataColumn.MovingAverageRange.ToString();
            if (!this.data.Columns.Contains(columnName))
            {
                this.data.Columns.Add(new DataColumn(columnName, typeof(double)));
            }
            // Uses the same span as the averages so the two columns line up row for row.
            Double?[] mr = movingAverageRange(span);
            for (int i = 0; i < mr.Length; i++)
            {
                if (mr[i] is null)
                {
                    this.data.Rows[i][columnName] = DBNull.Value;
                }
                else
                {
                    this.data.Rows[i][columnName] = mr[i];
                }
            }
        }
    }
}
