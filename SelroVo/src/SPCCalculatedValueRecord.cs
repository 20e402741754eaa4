using System;
using System.Linq;

namespace SelroVo
{
    // Calculate SPC summary statistics
    // for each sample group
    public class SPCCalculatedValueRecord : ChartObj
    {
        // calculation types
        public const int SPC_CUSTOM_CALC = 0;

        // ***!! WARNING !!***
        // Do not re-order or shift these SPC calculation
        // identifier numbers. Just add new types to the end.
        // The numbers identify items in the SPC functions
        // dialog.

        // ***!! WARNING !!***
        // Any new calculation types also have to be
        //
        // 1) added to the Product maintenance database Chart_SPC_Calc
        //    table sentry CHECK condition limits in:
        //    
        //        CK_Chart_SPC_Calc_Calc_Type
        //
        // 2) updated in the chart designer SPC calculation
        //    dialog type selection combobox.

        // Calculate the sum of the values
        public const int SPC_SUM_CALC = 11;

        // calculate the mean of the values
        public const int SPC_MEAN_CALC = 12;

        // calculate the median of the values
        public const int SPC_MEDIAN_CALC = 13;

        // calculate the range of the values
        public const int SPC_RANGE_CALC = 14;

        // calculate the standard deviation of the values
        public const int SPC_STD_DEVIATION_CALC = 15;

        // calculate the variancee of the values
        public const int SPC_VARIANCE_CALC = 16;

        // calculate the minimum value
        public const int SPC_MIN_CALC = 17;

        // calculate the maximum value
        public const int SPC_MAX_CALC = 18;

        // record the mean of the values to be combined for
        // statistical analysis later on. This type of
        // calculated value is intended for Variable
        // sample sizes.
        public const int SPC_MEAN_VSS_CALC = 19;

        // record the standard deviation of the values to be combined for
        // statistical analysis later on. This type of
        // calculated value is intended for Variable
        // sample sizes.
        public const int SPC_STD_DEVIATION_VSS_CALC = 20;

        // calculate the EWMA (EXPONENTIALLY WEIGHTED MOVING AVERAGE) of the
        // input values
        public const int SPC_EWMA_CALC = 21;

        // calculate the MA (MOVING AVERAGE) of the
        // input values.  Used for X-MA - ZC chart to
        // predict diameter changes in extrusion
        public const int SPC_MA_CALC = 22;

        // Upper C-Sum accumulator value
        public const int SPC_CUSUM_CPLUS_CALC = 23;

        // Lower C-Sum accumulator value
        public const int SPC_CUSUM_CMINUS_CALC = 24;

        // operation types for calculations on individual values
        public const int SPC_INDIVIDUAL_COPY_VALUE = 30;
        public const int SPC_INDIVIDUAL_RANGE_CALC = 31;
        public const int SPC_INDIVIDUAL_ABS_RANGE_CALC = 32;

        // ***!! WARNING !!***
        // Add new calculation types to the end of the list.
        // 
        // Also, any new calculation types have to be
        //
        // 1) added to the Product maintenance database Chart_SPC_Calc
        //    table sentry CHECK condition limits in:
        //    
        //        CK_Chart_SPC_Calc_Calc_Type
        //
        // 2) updated in the chart designer SPC calculation
        //    dialog type selection combobox.

        // Defect calculations
        public const int SPC_PERCENT_DEFECTIVE_PARTS_CALC = 33;
        public const int SPC_FRACTION_DEFECTIVE_PARTS_CALC = 34;
        public const int SPC_TOTAL_DEFECTIVE_PARTS_CALC = 35;
        public const int SPC_PERCENT_DEFECTS_CALC = 36;
        public const int SPC_FRACTION_DEFECTS_CALC = 37;
        public const int SPC_TOTAL_DEFECTS_CALC = 38;
        public const int SPC_MEAN_N_MINUS_1_CALC = 39; // sum of the values divided by (count - 1)

        // fraction rejectable
        public const int SPC_FRACTION_DEFECTIVE_PARTS_VSS_CALC = 40;
        public const int SPC_PERCENT_DEFECTIVE_PARTS_VSS_CALC = 41;
        public const int SPC_FRACTION_DEFECTS_VSS_CALC = 42;

        // Calculation types of the records SPCControlChartData creates for each chart type
        public const int MEAN_SPC_CALC_TYPE = SPC_MEAN_CALC;
        public const int RANGE_SPC_CALC_TYPE = SPC_RANGE_CALC;
        public const int TOTAL_SPC_CALC_TYPE = SPC_SUM_CALC;
        public const int MEDIAN_SPC_CALC_TYPE = SPC_MEDIAN_CALC;
        public const int SIGMA_SPC_CALC_TYPE = SPC_STD_DEVIATION_CALC;
        public const int VARIANCE_SPC_CALC_TYPE = SPC_VARIANCE_CALC;
        public const int XBAR_LO_SPC_CALC_TYPE = SPC_MEAN_VSS_CALC;
        public const int SIGMA_LO_SPC_CALC_TYPE = SPC_STD_DEVIATION_VSS_CALC;
        public const int SAMPLE_VALUE_SPC_CALC_TYPE = SPC_INDIVIDUAL_COPY_VALUE;
        public const int INDIV_RANGE_SPC_CALC_TYPE = SPC_INDIVIDUAL_ABS_RANGE_CALC;
        public const int EWMA_CALC_TYPE = SPC_EWMA_CALC;
        public const int MA_CALC_TYPE = SPC_MA_CALC;
        public const int CUMSUM_HI_CALC_TYPE = SPC_CUSUM_CPLUS_CALC;
        public const int CUMSUM_LO_CALC_TYPE = SPC_CUSUM_CMINUS_CALC;
        public const int PERCENT_DEFECTIVE_PARTS_CALC_TYPE = SPC_PERCENT_DEFECTIVE_PARTS_CALC;
        public const int FRACTION_DEFECTIVE_PARTS_CALC_TYPE = SPC_FRACTION_DEFECTIVE_PARTS_CALC;
        public const int NUMBER_DEFECTIVE_PARTS_CALC_TYPE = SPC_TOTAL_DEFECTIVE_PARTS_CALC;
        public const int NUMBER_DEFECTS_CALC_TYPE = SPC_TOTAL_DEFECTS_CALC;
        public const int NUMBER_DEFECTS_PERUNIT_CALC_TYPE = SPC_FRACTION_DEFECTS_CALC;
        // the variable sample size ones are also the group-size weighted history statistics
        public const int PERCENT_DEFECTIVE_PARTS_CALC_TYPE_VSS = SPC_PERCENT_DEFECTIVE_PARTS_VSS_CALC;
        public const int FRACTION_DEFECTIVE_PARTS_CALC_TYPE_VSS = SPC_FRACTION_DEFECTIVE_PARTS_VSS_CALC;
        public const int NUMBER_DEFECTS_PERUNIT_CALC_TYPE_VSS = SPC_FRACTION_DEFECTS_VSS_CALC;

        // Statistics of a record's history (GetCalculatedValueStatistic)
        public const int XBAR_CALC_TYPE = SPC_MEAN_CALC;       // grand mean of the values
        public const int MEAN_CALC_TYPE = SPC_MEAN_CALC;
        public const int SPC_MEAN_STAT = SPC_MEAN_CALC;
        public const int MEDIAN_CALC_TYPE = SPC_MEDIAN_CALC;
        public const int SIGMA_CALC_TYPE = SPC_STD_DEVIATION_CALC;
        public const int XBAR_LO_CALC_TYPE = SPC_MEAN_VSS_CALC;      // group-size weighted mean
        public const int SIGMA_LO_CALC_TYPE = SPC_STD_DEVIATION_VSS_CALC;    // pooled sigma
        // mean moving range: the first absolute range has no predecessor and is 0, so the sum is
        // divided by one less than the count
        public const int ABSRANGE_CALC_TYPE = SPC_MEAN_N_MINUS_1_CALC;

        /// <summary>
        /// Copy a definition of a calculation from another object
        /// </summary>
        /// <param name="source">SPCCalculatedValueRecord object to copy the data from</param>
        public void Copy(SPCCalculatedValueRecord source)
        {
            if (source != null)
            {
                // copy the properties
                valueDescription = source.valueDescription;
                calculationType = source.calculationType;
                // Arrays are cloned so the copy and the source do not share history.
                mostRecentSampledValues = (source.mostRecentSampledValues != null) ? (DoubleArray)source.mostRecentSampledValues.Clone() : null;
                calculatedValues = (DoubleArray)source.calculatedValues.Clone();
                samplesPerGroup = (IntArray)source.samplesPerGroup.Clone();
                validValueFlags = (BoolArray)source.validValueFlags.Clone();
                calculatedValue = source.calculatedValue;
                ewma_Lambda = source.ewma_Lambda;
                ewma_StartingValue=source.ewma_StartingValue;
                ma_w = source.ma_w;
                maBuffer = (DoubleArray)source.maBuffer.Clone();
                cusumKValue = source.cusumKValue;
                processMean = source.processMean;
                processSigma = source.processSigma;
            }
        }

        /// <summary>
        /// implementation of the ICloneable.Clone()
        /// method
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SPCCalculatedValueRecord newObject;

            newObject = new SPCCalculatedValueRecord();
            // Clone builds a new record and copies every calculation field into it through Copy.
            newObject.Copy(this);
            return newObject;
        }

        /// <summary>
        /// if you need to clear out the calculated
        /// values, do it here
        /// </summary>
        public void Reset()
        {
            // Clears the history, flags, group sizes and last sample. calculatedValue, maBuffer
            // and the EWMA and CUSUM settings are kept, so running calculations continue from the
            // last value.
            if (mostRecentSampledValues != null)
                mostRecentSampledValues = null;
            if (calculatedValues != null)
                calculatedValues.Clear();
            if (samplesPerGroup != null)
                samplesPerGroup.Clear();
            if (validValueFlags != null)
                validValueFlags.Clear();
        }

        /// <summary>
        /// Removes the newest history entry and its flag, and returns the index it had. An empty
        /// history returns 0 unchanged. samplesPerGroup and maBuffer are left as they are.
        /// </summary>
        public int Delete()
        {
            int newindex;

            if (calculatedValues.Length <= 0)
                return (0);
            newindex = calculatedValues.Length - 1;
            calculatedValues.Delete(newindex);
	        validValueFlags.Delete(newindex);
            return (newindex);
        }

        // internal SPC calculated value object
        internal string valueDescription = "";
        /// <summary>
        /// A new record defaults to the mean calculation.
        /// </summary>
        internal int calculationType = SPC_MEAN_CALC;   // mean is default calc type
        internal DoubleArray mostRecentSampledValues = null ;
        internal DoubleArray calculatedValues = new DoubleArray();
        internal IntArray samplesPerGroup=new IntArray();
        internal BoolArray validValueFlags=new BoolArray();
        internal double calculatedValue = 0.0;  
        internal double ewma_Lambda = 0.2;
        internal double ewma_StartingValue = 1.0;
        internal int ma_w = 5;
        internal DoubleArray maBuffer = new DoubleArray();
        internal double cusumKValue = 0.5;
        internal double processMean = 10.0;
        internal double processSigma = 1.0;

        /// <summary>
        /// construct a calculated value using a value type and
        /// a description.
        /// </summary>
        /// <param name="calctype">the calculation type. Use a
        /// constant, such as SPC_MEAN_CALC</param>
        /// <param name="description">the name of the calculation</param>
        public SPCCalculatedValueRecord(int calctype, string description)
        {
            calculationType = calctype;
            valueDescription = description;
        }
        public SPCCalculatedValueRecord()
        {

        }

        /// <summary>
        /// Calculate a new value in the set of calculated values
        /// </summary>
        /// <param name="v">array of values to calculate a summary
        /// value from</param>
        /// <returns></returns>
        public double SetCalculatedValue(DoubleArray v)
        {
            int n = v.Length;
            double newval = 0;

            switch (calculationType)
            {
                case SPC_CUSTOM_CALC:
                    break;
                case SPC_SUM_CALC:
                    newval = SPCArrayStatistics.GetSum(v);
                    break;
                case SPC_MEAN_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_MEAN_VSS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    // VSS types record the group size alongside each value so the history
                    // statistic can weight by it. Other types add nothing here, so samplesPerGroup
                    // only lines up with history for VSS types.
                    samplesPerGroup.Add(v.Length);
                    break;
                case SPC_MEAN_N_MINUS_1_CALC:
                    // Divides by one less than the count.
                    newval = SPCArrayStatistics.GetSum(v) / (v.Length-1);
                    break;
                case SPC_MEDIAN_CALC:
                    newval = SPCArrayStatistics.GetMedian(v);
                    break;
                case SPC_RANGE_CALC:
                    newval = SPCArrayStatistics.GetRange(v);
                    break;
                case SPC_STD_DEVIATION_CALC:
                    newval = SPCArrayStatistics.GetStandardDeviation(v);
                    break;
                case SPC_STD_DEVIATION_VSS_CALC:
                    newval = SPCArrayStatistics.GetStandardDeviation(v);
                    samplesPerGroup.Add(v.Length);
                    break;
                case SPC_VARIANCE_CALC:
                    newval = SPCArrayStatistics.GetVariance(v);
                    break;
                case SPC_MIN_CALC:
                    newval = ChartSupport.GetMinimum(v);
                    break;
                case SPC_MAX_CALC:
                    newval = ChartSupport.GetMaximum(v);
                    break;
                case SPC_EWMA_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    // The first EWMA point mixes with ewma_StartingValue, and later points mix
                    // with the previous result. Example: lambda 0.2, start 1.0, group mean 6 gives
                    // 0.2*6 + 0.8*1 = 2.0.
                    if (calculatedValues.Length == 0)
                        newval = newval * ewma_Lambda + (1.0 - ewma_Lambda) * ewma_StartingValue;
                    else
                        newval = newval * ewma_Lambda + (1.0 - ewma_Lambda) * calculatedValue;
                    break;
                case SPC_MA_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    maBuffer.Add(newval);
                    // size the moving average buffer up to the required
                    // buffer length
                    if (maBuffer.Length > ma_w)
                        maBuffer.Delete(0);
                    newval=SPCArrayStatistics.GetMean(maBuffer);
                    break;
                case SPC_CUSUM_CPLUS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    // Upper CUSUM: the previous calculatedValue is the running total, and Math.Max
                    // holds it at zero or above. Example: mean 10, k 0.5, previous 0.4, group mean
                    // 11.2 gives 11.2 - 10.5 + 0.4 = 1.1.
                    newval=Math.Max(0.0,newval-(processMean + cusumKValue) + calculatedValue);
                    break;
                case SPC_CUSUM_CMINUS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    // The lower accumulator is stored negated, so Math.Abs turns the previous
                    // stored value back into a positive running total before adding this group's
                    // shortfall. Example: mean 10, k 0.5, previous stored -1.2, group mean 8.8
                    // gives -(10 - 0.5 - 8.8 + 1.2) = -1.9.
                    newval = -Math.Max(0.0, processMean - cusumKValue - newval + Math.Abs(calculatedValue));
                    break;
                case SPC_INDIVIDUAL_COPY_VALUE:
                    // just copy the first value
                    newval = v[0];
                    break;
                case SPC_INDIVIDUAL_RANGE_CALC:
                    // calculate a range on individual values
                    // between samples
                    // just take the differences
                    if (mostRecentSampledValues != null)
                        newval = v[0] - mostRecentSampledValues[0];
                    break;
                case SPC_INDIVIDUAL_ABS_RANGE_CALC:
                    // calculate a range on individual values
                    // between samples
                    // just take the differences
                    if (mostRecentSampledValues != null)
                        newval = v[0] - mostRecentSampledValues[0];

                    // no minus numbers
                    newval = Math.Abs(newval);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_CALC:
                    // For defective-part types the last element of v holds the defective count,
                    // and the array length is the group size. Example: 5 values with a last value
                    // of 1 give 100 * 1 / 5 = 20.
                    newval = 100 * v[(n - 1)] / (double)n;
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_CALC:
                    newval = (v[(n - 1)]) / (double)n;
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_VSS_CALC:
                    newval = (v[(n - 1)]) / (double)n;
                    samplesPerGroup.Add(v.Length);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_VSS_CALC:
                    newval = 100 * v[(n - 1)] / (double)n;
                    samplesPerGroup.Add(v.Length);
                    break;
                case SPC_TOTAL_DEFECTIVE_PARTS_CALC:
                    newval = v[(n - 1)];
                    break;
                case SPC_PERCENT_DEFECTS_CALC:
                    // For defect types every element is a count, and the counts are summed over
                    // the group size. Example: counts 0, 2, 1, 1 give 100 * 4 / 4 = 100.
                    newval = 100 * SPCArrayStatistics.GetSum(v) / (double)n;
                    break;
                case SPC_FRACTION_DEFECTS_CALC:
                    newval = (SPCArrayStatistics.GetSum(v)) / (double)n;
                    break;
                case SPC_FRACTION_DEFECTS_VSS_CALC:
                    newval = (SPCArrayStatistics.GetSum(v)) / (double)n;
                    samplesPerGroup.Add(v.Length);
                    break;
                case SPC_TOTAL_DEFECTS_CALC:
                    newval = (SPCArrayStatistics.GetSum(v));
                    break;
            }
            // keep the most recent sampled values for future reference
            mostRecentSampledValues = (DoubleArray)v.Clone();
            // keep track of most recent calculated value
            calculatedValue = newval;
            // keep all calculations so they can be used to calculate even more
            // elaborate data transformed values.
            calculatedValues.Add(calculatedValue);
	        validValueFlags.Add(true);
            return (newval);
        }

        /// <summary>
        /// Record an already calculated value in the set of calculated values
        /// </summary>
        /// <param name="v">array of values the result was calculated from</param>
        /// <param name="res">the calculated value</param>
        /// <returns></returns>
        public double SetCalculatedValue(DoubleArray v, double res)
        {
            // keep the most recent sampled values for future reference
            mostRecentSampledValues = (DoubleArray)v.Clone();
            // keep track of most recent calculated value
            calculatedValue = res;
            // keep all calculations so they can be used to calculate even more
            // elaborate data transformed values.
            calculatedValues.Add(calculatedValue);
	        validValueFlags.Add(true);
            return (res);
        }

        /// <summary>
        /// Combines the stored per-group results into one overall value. Defect types use the mean
        /// of the per-group values, and VSS types weight by samplesPerGroup.
        /// </summary>
        public double CalculateHistoryStatistic(DoubleArray v, int calctype)
        {
            double newval = 0.0;

            switch (calctype)
            {
                case SPC_CUSTOM_CALC:
                    break;
                case SPC_SUM_CALC:
                    newval = SPCArrayStatistics.GetSum(v);
                    break;
                case SPC_MEAN_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_MEAN_VSS_CALC:
                    double wSum = 0;
                    double sumTotal = 0;

                    // Indexes samplesPerGroup in step with v, so v must line up one-to-one with
                    // the groups recorded through the VSS cases.
                    for (int i = 0; i < v.Length; i++)
                    {
                        // Weights each group mean by its sample count. Example: means 10 and 13
                        // with 2 and 4 samples give (20 + 52) / 6 = 12.
                        wSum = wSum + (v[i] * samplesPerGroup[i]);
                        sumTotal = sumTotal + samplesPerGroup[i];
                    }
                    newval = wSum / sumTotal;
                    break;
                case SPC_MEAN_N_MINUS_1_CALC:
                    newval = SPCArrayStatistics.GetSum(v) / (v.Length - 1);
                    break;
                case SPC_MEDIAN_CALC:
                    newval = SPCArrayStatistics.GetMedian(v);
                    break;
                case SPC_RANGE_CALC:
                    newval = SPCArrayStatistics.GetRange(v);
                    break;
                case SPC_STD_DEVIATION_CALC:
                    newval = SPCArrayStatistics.GetStandardDeviation(v);
                    break;
                case SPC_STD_DEVIATION_VSS_CALC:
                    double acc = 0.0, df = 0.0, totalOn = 0.0;

                    for (int i = 0; i < v.Length; i++)
                    {
                        // Pools group deviations: each squared group deviation is weighted by its
                        // degrees of freedom, (group size - 1). Example: s 2 with 5 samples and s
                        // 1 with 3 samples give acc 4*4 + 1*2 = 18, df 8 - 2 = 6, result sqrt(3).
                        acc = acc + ((v[i] * v[i]) * (samplesPerGroup[i] - 1));
                        totalOn += samplesPerGroup[i];
                    }
                    // Degrees of freedom are the total samples minus one per group. When every
                    // group has one sample, df is zero and the result stays 0.0.
                    df = totalOn - v.Length;
                    if (df != 0)
                        newval = Math.Sqrt(acc / df);
                    break;
                case SPC_VARIANCE_CALC:
                    newval = SPCArrayStatistics.GetVariance(v);
                    break;
                case SPC_MIN_CALC:
                    newval = ChartSupport.GetMinimum(v);
                    break;
                case SPC_MAX_CALC:
                    newval = ChartSupport.GetMaximum(v);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_CALC:
                    // Stored per-group values are already percentages, so their mean is used as
                    // is.
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_VSS_CALC:
                    double sumf = 0.0, dff = 0.0, totalf = 0.0;

                    for (int i = 0; i < v.Length; i++)
                    {
                        // Weighted by group size so the result is total defectives over total
                        // parts, not a mean of the fractions. Example: 0.1 of 10 and 0.2 of 40
                        // give (1 + 8) / 50 = 0.18.
                        sumf = sumf + (v[i] * samplesPerGroup[i]);
                        totalf += samplesPerGroup[i];
                    }
                    dff = totalf;
                    if (dff != 0)
                        newval = (sumf / dff);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_VSS_CALC:
                    // Reuses the fraction calculation, so the value returned here is a fraction,
                    // not a percentage.
                    newval = CalculateHistoryStatistic(v, SPC_FRACTION_DEFECTIVE_PARTS_VSS_CALC);
                    break;
                case SPC_TOTAL_DEFECTIVE_PARTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_PERCENT_DEFECTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_FRACTION_DEFECTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;

                case SPC_FRACTION_DEFECTS_VSS_CALC:
                    double sumdv = 0.0, dfdv = 0.0, totaldv = 0.0;

                    for (int i = 0; i < v.Length; i++)
                    {
                        // Weighted by group size, so the result is total defects over total units.
                        // Example: 0.5 of 4 and 1.0 of 6 give (2 + 6) / 10 = 0.8.
                        sumdv = sumdv + (v[i] * samplesPerGroup[i]);
                        totaldv += samplesPerGroup[i];
                    }
                    dfdv = totaldv;
                    if (dfdv != 0)
                        newval = (sumdv / dfdv);
                    break;
                case SPC_TOTAL_DEFECTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
            }
            return (newval);
        }

        /// <summary>
        /// Static form: it has no samplesPerGroup, so VSS types fall back to plain unweighted
        /// statistics.
        /// </summary>
        public static double CalculateHistoryStatisticStatic(DoubleArray v, int calctype)
        {
            double newval = 0.0;

            switch (calctype)
            {
                case SPC_CUSTOM_CALC:
                    break;
                case SPC_SUM_CALC:
                    newval = SPCArrayStatistics.GetSum(v);
                    break;
                case SPC_MEAN_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_MEAN_VSS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_MEAN_N_MINUS_1_CALC:
                    newval = SPCArrayStatistics.GetSum(v) / (v.Length - 1);
                    break;
                case SPC_MEDIAN_CALC:
                    newval = SPCArrayStatistics.GetMedian(v);
                    break;
                case SPC_RANGE_CALC:
                    newval = SPCArrayStatistics.GetRange(v);
                    break;
                case SPC_STD_DEVIATION_CALC:
                    newval = SPCArrayStatistics.GetStandardDeviation(v);
                    break;
                case SPC_STD_DEVIATION_VSS_CALC:
                    newval = SPCArrayStatistics.GetStandardDeviation(v);
                    break;
                case SPC_VARIANCE_CALC:
                    newval = SPCArrayStatistics.GetVariance(v);
                    break;
                case SPC_MIN_CALC:
                    newval = ChartSupport.GetMinimum(v);
                    break;
                case SPC_MAX_CALC:
                    newval = ChartSupport.GetMaximum(v);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_CALC:
                    newval = 100 * SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_VSS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_VSS_CALC:
                    newval = 100 * SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_TOTAL_DEFECTIVE_PARTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_PERCENT_DEFECTS_CALC:
                    newval = 100 * SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_FRACTION_DEFECTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_FRACTION_DEFECTS_VSS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_TOTAL_DEFECTS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
            }
            return (newval);
        }


        /// <summary>
        /// Calculate a new value in the set of calculated values
        /// </summary>
        /// <param name="v">array of values to calculate a summary
        /// value from</param>
        /// <param name="totalsamples">total number of samples in the group</param>
        /// <returns></returns>
        public double SetCalculatedValue(DoubleArray v,int totalsamples)
        {
            int n = v.Length;
            double newval = 0;

            switch (calculationType)
            {
                case SPC_CUSTOM_CALC:
                    break;
                case SPC_SUM_CALC:
                    newval = SPCArrayStatistics.GetSum(v);
                    break;
                case SPC_MEAN_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    break;
                case SPC_MEAN_VSS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    // Mean and deviation VSS cases still weight by v.Length even in this overload.
                    samplesPerGroup.Add(v.Length);
                    break;
                case SPC_MEAN_N_MINUS_1_CALC:
                    newval = SPCArrayStatistics.GetSum(v) / (v.Length - 1);
                    break;
                case SPC_MEDIAN_CALC:
                    newval = SPCArrayStatistics.GetMedian(v);
                    break;
                case SPC_RANGE_CALC:
                    newval = SPCArrayStatistics.GetRange(v);
                    break;
                case SPC_STD_DEVIATION_CALC:
                    newval = SPCArrayStatistics.GetStandardDeviation(v);
                    break;
                case SPC_STD_DEVIATION_VSS_CALC:
                    newval = SPCArrayStatistics.GetStandardDeviation(v);
                    samplesPerGroup.Add(v.Length);
                    break;
                case SPC_VARIANCE_CALC:
                    newval = SPCArrayStatistics.GetVariance(v);
                    break;
                case SPC_MIN_CALC:
                    newval = ChartSupport.GetMinimum(v);
                    break;
                case SPC_MAX_CALC:
                    newval = ChartSupport.GetMaximum(v);
                    break;
                case SPC_EWMA_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    if (calculatedValues.Length == 0)
                        newval = newval * ewma_Lambda + (1.0 - ewma_Lambda) * ewma_StartingValue;
                    else
                        newval = newval * ewma_Lambda + (1.0 - ewma_Lambda) * calculatedValue;
                    break;
                case SPC_MA_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    maBuffer.Add(newval);
                    // size the moving average buffer up to the required
                    // buffer length
                    if (maBuffer.Length > ma_w)
                        maBuffer.Delete(0);
                    newval = SPCArrayStatistics.GetMean(maBuffer);
                    break;
                case SPC_CUSUM_CPLUS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    newval = Math.Max(0.0, newval - (processMean + cusumKValue) + calculatedValue);
                    break;
                case SPC_CUSUM_CMINUS_CALC:
                    newval = SPCArrayStatistics.GetMean(v);
                    newval = -Math.Max(0.0, processMean - cusumKValue - newval + Math.Abs(calculatedValue));
                    break;
                case SPC_INDIVIDUAL_COPY_VALUE:
                    // just copy the first value
                    newval = v[0];
                    break;
                case SPC_INDIVIDUAL_RANGE_CALC:
                    // calculate a range on individual values
                    // between samples
                    // just take the differences
                    if (mostRecentSampledValues != null)
                        newval = v[0] - mostRecentSampledValues[0];
                    break;
                case SPC_INDIVIDUAL_ABS_RANGE_CALC:
                    // calculate a range on individual values
                    // between samples
                    // just take the differences
                    if (mostRecentSampledValues != null)
                        newval = v[0] - mostRecentSampledValues[0];

                    // no minus numbers
                    newval = Math.Abs(newval);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_CALC:
                    // Here the denominator is the caller's totalsamples rather than the array
                    // length, so v may hold only the counts.
                    newval = 100 * v[(n - 1)] / (double)totalsamples;
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_CALC:
                    newval=(v[(n - 1)])/(double)totalsamples;
                    break;
                case SPC_FRACTION_DEFECTIVE_PARTS_VSS_CALC:
                    newval = (v[(n - 1)]) / (double)totalsamples;
                    // Records totalsamples rather than v.Length as the weight for the history
                    // statistic.
                    samplesPerGroup.Add(totalsamples);
                    break;
                case SPC_PERCENT_DEFECTIVE_PARTS_VSS_CALC:
                    newval = 100 * v[(n - 1)] / (double)totalsamples;
                    samplesPerGroup.Add(totalsamples);
                    break;
                case SPC_TOTAL_DEFECTIVE_PARTS_CALC:
                    newval = v[(n-1)];
                    break;
                case SPC_PERCENT_DEFECTS_CALC:
                    newval = 100 * SPCArrayStatistics.GetSum(v) / (double)totalsamples;
                    break;
                case SPC_FRACTION_DEFECTS_CALC:
                    newval = (SPCArrayStatistics.GetSum(v)) / (double)totalsamples;
                    break;
                case SPC_FRACTION_DEFECTS_VSS_CALC:
                    newval = (SPCArrayStatistics.GetSum(v)) / (double)totalsamples;
                    samplesPerGroup.Add(totalsamples);
                    break;
                case SPC_TOTAL_DEFECTS_CALC:
                    newval = (SPCArrayStatistics.GetSum(v));
                    break;
            }
            // keep the most recent sampled values for future reference
            mostRecentSampledValues = (DoubleArray)v.Clone();
            // keep track of most recent calculated value
            calculatedValue = newval;
            // keep all calculations so they can be used to calculate even more
            // elaborate data transformed values.
            calculatedValues.Add(calculatedValue);
	        validValueFlags.Add(true);
            return (newval);
        }


        public double GetCalculatedValueStatistic(int stattype)
        {
            double newval = 0;
            DoubleArray validcalculatedvalues = new DoubleArray();
            IntArray allgroups = samplesPerGroup;
            IntArray validgroups = new IntArray();

	        // only use valid values for statistics
	        for(int i=0;i<calculatedValues.Length;i++)
		        if(validValueFlags[i])
                {
			        validcalculatedvalues.Add(calculatedValues[i]);
                    if (i < allgroups.Length)
                        validgroups.Add(allgroups[i]);
                }

            // The group sizes are filtered together with the values, so the VSS cases weight
            // each valid value by its own group size.
            samplesPerGroup = validgroups;
            try
            {
                newval = CalculateHistoryStatistic(validcalculatedvalues, stattype);
            }
            finally
            {
                samplesPerGroup = allgroups;
            }
            return (newval);
        }

        // is this history item a valid one
        // to inlude in statistical calculations?
        public bool IsValueValid(int index)
        {
            bool isvalid = true;

            // An index outside the flags counts as valid.
            if((index >= 0) && (index <	validValueFlags.Length))
		        isvalid = validValueFlags[index];
	        return(isvalid);
        }

        public string ValueDescription
        {
            get
            {
                return (valueDescription);
            }
            set
            {
                valueDescription = value;
            }
        }

        public int CalculationType
        {
            get
            {
                return (calculationType);
            }
            set
            {
                calculationType = value;
            }
        }

        public double CalculatedValue
        {
            get
            {
                return (calculatedValue);
            }
            set
            {
                // Appends to history together with a validity flag, so history and flags keep
                // the same length.
                calculatedValue = value;
                // keep all calculations so they can be used to calculate even more
                // elaborate data transformed values.
                calculatedValues.Add(calculatedValue);
                validValueFlags.Add(true);
            }
        }

        public double[] CalculatedValues
        {
            get
            {
                return (calculatedValues.GetDataBuffer());
            }
            set
            {
                // Only overwrites existing entries. Extra input values are ignored, and the
                // history never grows here.
                for (int i = 0; i < value.Length; i++)
                {
                    if (i < calculatedValues.Length)
                        calculatedValues[i] = value[i];
                }
            }
        }

        public int[] SamplesPerGroup
        {
            get
            {
                return (samplesPerGroup.GetElements());
            }
            set
            {
                // Only overwrites existing entries. The array keeps its length.
                for (int i = 0; i < value.Length; i++)
                {
                    if (i < samplesPerGroup.Length)
                        samplesPerGroup[i] = value[i];
                }
            }
        }

        public BoolArray ValidValueFlags
        {
            get
            {
                return (validValueFlags);
            }
        }

        // the input value of the calculation
        public double[] MostRecentSampledValues
        {
            get
            {
                return (mostRecentSampledValues.GetElements());
            }
            set
            {
                // Only overwrites values already held. The getter needs a sample to have been
                // recorded first, since the field starts null.
                for (int i = 0; i < value.Length; i++)
                {
                    if (i < mostRecentSampledValues.Length)
                        mostRecentSampledValues[i] = value[i];
                }
            }
        }

        // the exponential weighting constant
        public double EWMA_Lambda
        {
            get
            {
                return (ewma_Lambda);
            }
            set
            {
                ewma_Lambda = value;
            }
        }

        // the starting value of the exponentially weighted average
        public double EWMA_StartingValue
        {
            get
            {
                return (ewma_StartingValue);
            }
            set
            {
                ewma_StartingValue = value;
            }
        }

        public int MA_w
        {
            get
            {
                return (ma_w);
            }
            set
            {
                ma_w = value;
                // A new window size discards the buffered means, so the moving average restarts.
                maBuffer = new DoubleArray();
            }
        }
    }
}
