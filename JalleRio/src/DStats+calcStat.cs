/*
 * Answers requests for statistic items through one lookup, StatValue, which takes each value from
 * one of four sources. Clock items are read fresh from the system time on every call. Std_ and
 * Retr_ items come from the options dictionaries, with a default when the stored value is null.
 * Every other item is read from the statValues cache, and the first time one is missing StatValue
 * runs calcStat. calcStat sends the item to a group calculator, which works over the DataTable
 * data or the detail tables paretoDetail and dpuDetail and hands each related item of its group to
 * setStat, often as an NA object when it cannot be worked out. Calculators also call back into
 * StatValue for totals and settings, so one request can set off a chain of calculations before the
 * cache is read again.
 */
#region Using Directives

using JalleRio.Statistics.DMS;
using System.Collections.Generic;
using System.Data;

#endregion Using Directives

namespace JalleRio
{
    public partial class DStats
    {
        #region Update stats

        /// <summary>
        /// Returns the value for one statistic item, or a StatError naming the item when no value
        /// can be found (Resources.None for DrillDown); some gate and limit results come back
        /// rescaled to per hundred or per million.
        /// </summary>
        public object StatValue(DStatItem statItem)
        {
            //exceptions/special cases: values that should be calculated every time, not stored for later
            if (statItem == DStatItem.CurrentDateTime)
            {
                return DRANERELStrings.DateToLong(System.DateTime.Now);
            }
            else if (statItem == DStatItem.CurrentDate)
            {
                return System.DateTime.Now.ToString("d");
            }
            else if (statItem == DStatItem.CurrentTime)
            {
                // Calls back into StatValue for the retrieval setting Retr_ShowTime, and the cast
                // needs that value to be a boxed int.
                return DRANERELStrings.TimeToI(System.DateTime.Now, (int)StatValue(DStatItem.Retr_ShowTime));
            }



            object outval = null;
            if (isStdStat(statItem))
            {
                // Cuts the four-character enum prefix to get the dictionary key, so Std_LGATE is
                // looked up as "LGATE"; this relies on every standard item's enum name keeping
                // that prefix.
                string key = statItem.ToString().Substring(4);
                if (options.StandardInfo.ContainsKey(key))
                {
                    outval = options.StandardInfo[key];
                }
                //if value is null, need to find appropriate default setting
                if (outval == null)
                {
                    // A key that is absent and a key stored with a null value both reach this
                    // default lookup.
                    outval = defaultStd(key, true);
                }
                //if scale per k or per M given, apply
                if (statItem == DStatItem.Std_LGATE || statItem == DStatItem.Std_UGATE)
                {
                    string scaleDMSCtrlData = StatStr(DStatItem.Retr_DataType);
                    // Rescaling needs a double value, a scale setting other than "1", and a data
                    // type other than "np" or "c". For example, a gate of 0.002 becomes 0.2 with
                    // scale "0" and 2000 with scale "2".
                    if ((outval is double) && (StatValue(DStatItem.Retr_ScaleDMSCtrlData).ToString() != "1") && scaleDMSCtrlData != "np" && scaleDMSCtrlData != "c")
                    {
                        // A scale string other than "0" or "2" matches no case, so the unscaled
                        // gate drops through to the return at the end.
                        switch (StatValue(DStatItem.Retr_ScaleDMSCtrlData).ToString())
                        {
                            case "0":
                                return (double)outval * 100; //scale as 100/K
                            case "2":
                                return (double)outval * 1000000; //scale as PPM
                        }

                    }
                }
            }
            else if (isRetrStat(statItem))
            {
                // The retrieval prefix is five characters long, so Retr_Period is looked up as
                // "Period".
                string key = statItem.ToString().Substring(5);
                // The cost-calculation setting is kept under the config key name dmscost rather
                // than under its own enum name, so the key is swapped before the lookup.
                if (key == DRetrItem.CostCalculation.ToString())
                {
                    key = CfgItem.dmscost.ToString();
                }
                if (options.RetrievalInfo.ContainsKey(key))
                {
                    outval = options.RetrievalInfo[key];
                }
                //if value is null, need to find appropriate default setting
                if (outval == null)
                {
                    outval = defaultRetr(key, true);
                }
            }
            else
            {
                // Computed items are filled on first request. Any exception from a calculator is
                // swallowed, which leaves the item absent and turns it into a StatError below.
                if (!statValues.ContainsKey(statItem))
                {
                    try
                    {
                        calcStat(statItem);
                    }
                    catch (System.Exception)
                    {

                    }
                }
                // The cache is read again, because calcStat may not store this item, for example
                // when no case in its switch matches it.
                if (statValues.ContainsKey(statItem))
                {
                    outval = statValues[statItem];
                }
            }
            // This if/else has no braces, so the inner if/else on DrillDown is the whole body of
            // the null branch.
            if (outval == null)

                if (statItem == DStatItem.DrillDown)
                {
                    return Properties.Resources.None;
                }
                else
                {
                    return new StatError(statItem.ToString());
                }
            else
            {
                // Min, max, mean and control-limit results go through the same scaling rules as
                // the gates before they are returned.
                switch (statItem)
                {
                    case DStatItem.MaximumIncluded:
                    case DStatItem.MaximumValue:
                    case DStatItem.Mean:
                    case DStatItem.MinimumIncluded:
                    case DStatItem.MinimumValue:
                    case DStatItem.LCL:
                    case DStatItem.UCL:
                        {
                            string scaleDMSCtrlData = StatStr(DStatItem.Retr_DataType);
                            string scaleDMSRetrData = StatValue(DStatItem.Retr_ScaleDMSCtrlData).ToString();
                            // With scale "1", or with "np" or "c" data, the value is returned
                            // unchanged.
                            if (scaleDMSRetrData != "1" && scaleDMSCtrlData != "np" && scaleDMSCtrlData != "c")
                            {
                                if (isDbl(outval))
                                {
                                    switch (scaleDMSRetrData)
                                    {
                                        case "0":
                                            return (double)outval * 100; //scale as 100/K
                                        case "2":
                                            return (double)outval * 1000000; //scale as PPM
                                    }
                                }
                                else if (outval is List<object>)
                                {
                                    List<object> newList = new List<object>();
                                    List<object> oldList = (List<object>)outval;
                                    for (int i = 0; i < oldList.Count; i++)
                                    {
                                        if (isDbl(oldList[i]) && scaleDMSCtrlData != "np" && scaleDMSCtrlData != "c")
                                        {
                                            switch (scaleDMSRetrData)
                                            {
                                                case "0":
                                                    newList.Add((double)oldList[i] * 100); //scale as 100/K
                                                    break;
                                                case "2":
                                                    newList.Add((double)oldList[i] * 1000000); //scale as PPM
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Elements that are not doubles are copied across as
                                            // they are, which keeps the new list's positions lined
                                            // up with the old one.
                                            newList.Add(oldList[i]);
                                        }
                                    }
                                    return newList;
                                }
                            }
                        }
                        // Items outside the listed cases, and scaled items whose scale string
                        // matched no case, leave the switch here and return the stored value.
                        break;
                }
                return outval;
            }
        }

        /// <summary>
        /// Marks the 23 items that are read straight from options.RetrievalInfo. Retr_Name is not
        /// among them, so it is resolved through calcStat instead.
        /// </summary>
        private static bool isRetrStat(DStatItem stat)
        {
            switch (stat)
            {
                case DStatItem.Retr_FilterContent:
                case DStatItem.Retr_FilterName:
                case DStatItem.Retr_Opportunities:
                case DStatItem.Retr_CostCalculation:
                case DStatItem.Retr_SelectedDefects:
                case DStatItem.Retr_DPMAcrossProcess:
                case DStatItem.Retr_Period:
                case DStatItem.Retr_Query:
                case DStatItem.Retr_NumDec:
                case DStatItem.Retr_CostNumDec:
                case DStatItem.Retr_DPMMethod:
                case DStatItem.Retr_DPMConservative:
                case DStatItem.Retr_DPMNoZero:
                case DStatItem.Retr_ShowEmptyBars:
                case DStatItem.Retr_ShowTime:
                case DStatItem.Retr_SumNCU:
                case DStatItem.Retr_OEEGroup:
                case DStatItem.Retr_ParetoSort:
                case DStatItem.Retr_DPUGroup:
                case DStatItem.Retr_TenXGoal:
                case DStatItem.Retr_ExcludeOutliers:
                case DStatItem.Retr_DataType:
                case DStatItem.Retr_ScaleDMSCtrlData:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Marks the 12 items that are read from options.StandardInfo. Any other item falls to the
        /// retrieval check or to the calculated cache.
        /// </summary>
        private static bool isStdStat(DStatItem stat)
        {
            switch (stat)
            {
                case DStatItem.Std_PROCESS:
                case DStatItem.Std_PARTNO:
                case DStatItem.Std_NCUCOST:
                case DStatItem.Std_NUMOPP:
                case DStatItem.Std_SSIZE:
                case DStatItem.Std_PROCMEMO:
                case DStatItem.Std_DPUDATE:
                case DStatItem.Std_DPUVAL:
                case DStatItem.Std_GYIELD:
                case DStatItem.Std_AYIELD:
                case DStatItem.Std_LGATE:
                case DStatItem.Std_UGATE:
                    return true;
            }
            return false;
        }

        #endregion Update stats

        #region Calculate Statistic Items

        /// <summary>
        /// Calculate a statistic value, so that it is stored along with other statistic items.
        /// </summary>
        /// <param name="dStatItem">The item to calculate.</param>
        private void calcStat(DStatItem dStatItem)
        {
            // Each calculator fills a whole group of related items, so asking for one item also
            // caches its siblings. Asking for MinimumValue, for example, stores MaximumValue too.
            // Items with no case here are never stored, and StatValue reports them as StatError.
            switch (dStatItem)
            {
                case DStatItem.NominalGate:
                case DStatItem.ToleranceGate:
                    calcNominalTolerance();
                    break;
                case DStatItem.MaximumValue:
                case DStatItem.MinimumValue:
                    calcMinMax();
                    break;
                case DStatItem.MaximumIncluded:
                case DStatItem.MinimumIncluded:
                    calcMinMaxGood();
                    break;
                case DStatItem.HighDateTimeRetrieved:
                case DStatItem.LowDateTimeRetrieved:
                case DStatItem.HighDateRetrieved:
                case DStatItem.HighTimeRetrieved:
                case DStatItem.LowDateRetrieved:
                case DStatItem.LowTimeRetrieved:
                    calcRetrievalDates();
                    break;
                case DStatItem.HighDateTimeQueried:
                case DStatItem.LowDateTimeQueried:
                case DStatItem.HighDateQueried:
                case DStatItem.HighTimeQueried:
                case DStatItem.LowDateQueried:
                case DStatItem.LowTimeQueried:
                    calcQueryDates();
                    break;
                case DStatItem.AboveGatePct:
                case DStatItem.BelowGatePct:
                case DStatItem.InsideGatePct:
                case DStatItem.OutsideGatePct:
                case DStatItem.AboveControlPct:
                case DStatItem.BelowControlPct:
                case DStatItem.InsideControlPct:
                case DStatItem.OutsideControlPct:
                case DStatItem.ChartInControl:
                    calcSort();
                    break;
                case DStatItem.Sigma:
                case DStatItem.TotalDPB:
                case DStatItem.TotalDPM:
                case DStatItem.TotalDPK:
                    calcDPM();
                    break;
                case DStatItem.TotalPPK:
                case DStatItem.TotalPPM:
                case DStatItem.TotalPPB:
                case DStatItem.NCUSigma:
                    calcPPM();
                    break;
                case DStatItem.NCUPercent:
                case DStatItem.GoodUnitsPercent:
                case DStatItem.Yield:
                    calcNCUPct();
                    break;
                case DStatItem.SSizeConstant:
                case DStatItem.DataType:
                case DStatItem.Standardized:
                    calcDataType();
                    break;
                case DStatItem.MaximumParetoCategory:
                case DStatItem.MinimumParetoCategory:
                    calcMaxMinPareto();
                    break;
                case DStatItem.MaximumDPUGroup:
                case DStatItem.MinimumDPUGroup:
                    calcMaxMinDPU();
                    break;
                case DStatItem.DefectCost:
                    calcDefectCost();
                    break;
                case DStatItem.CumulativeYield:
                    calcCumulativeYield();
                    break;
                case DStatItem.LastProcess:
                case DStatItem.LastEvent:
                case DStatItem.LastSampleSize:
                case DStatItem.LastSumDefects:
                case DStatItem.LastNote:
                    case DStatItem.LastPartNo:
                    calcLastValue();
                    break;
                case DStatItem.Availability:
                case DStatItem.Quality:
                case DStatItem.Performance:
                case DStatItem.OEE:
                case DStatItem.OEESumAT:
                case DStatItem.OEESumST:
                case DStatItem.OEESumGoodCT:
                case DStatItem.OEESumTotalCT:
                case DStatItem.OEESumDT:
                    calcOEE();
                    break;
                case DStatItem.WinLogin:
                    // Stores the login name of the Windows account that runs the process.
                    setStat(DStatItem.WinLogin, System.Environment.UserName);
                    break;
                case DStatItem.Retr_Name:
                    // Stores NA when the retrieval has no Name entry, so a missing name is cached
                    // as NA rather than reported as a StatError.
                    if(options.RetrievalInfo.ContainsKey(DRetrItem.Name.ToString())) {
                        setStat(DStatItem.Retr_Name, options.RetrievalInfo[DRetrItem.Name.ToString()]);
                    }
                    else
                    {
                        setStat(DStatItem.Retr_Name, new NA());
                    }
                    break;
            }
        }

        /// <summary>
        /// Works out OEE and its parts from the OEE columns: Availability is available time over
        /// scheduled time, Quality is good over total (by time or by volume), and Performance is
        /// ideal-time output over available time, each as a percent.
        /// </summary>
        private void calcOEE()
        {
            // Without the OEE columns, every OEE item is set to NA in the else branch at the end.
            if (oeeColumnsAvailable())
            {
                //first calculate availability
                double? Asum, Ssum, Gsum = null;

                string colA = DDataColumn.OeeAvailable.ToString();
                string colS = DDataColumn.OeeScheduled.ToString();
                string colG = DDataColumn.OeeGood.ToString();
                string colT = DDataColumn.OeeTotal.ToString();
                string colI = DDataColumn.OeeIdeal.ToString();
                string colO = DDataColumn.Outlier.ToString();

                // The filter is applied to the Compute sums. The row loops below cannot use it, so
                // they check the Outlier column themselves instead.
                string filter = goodDataFilter();

                object obj = data.Compute("SUM(" + colA + ")", filter);
                if (isDbl(obj))
                {
                    Asum = System.Convert.ToDouble(obj);
                }
                else
                {
                    Asum = null;
                }

                obj = data.Compute("SUM(" + colS + ")", filter);
                if (isDbl(obj))
                {
                    Ssum = System.Convert.ToDouble(obj);
                }
                else
                {
                    Ssum = null;
                }

                // Builds ideal time for good output as the sum of Good times Ideal over rows where
                // both are doubles. A non-empty filter also limits the loop to rows whose Outlier
                // column holds int 0.
                foreach (DataRow row in data.Rows)
                {
                    if (row[colG] is double && row[colI] is double && (string.IsNullOrEmpty(filter) || ((row[colO] is int) && (int)row[colO] == 0)))
                    {
                        // Gsum stays null when no row qualifies, which later turns into NA rather
                        // than a sum of zero.
                        if (Gsum == null)
                        {
                            Gsum = (double)row[colG] * (double)row[colI];
                        }
                        else
                        {
                            Gsum += (double)row[colG] * (double)row[colI];
                        }
                    }
                }

                obj = data.Compute("SUM(" + colT + ")", filter);
                double? Tsum;
                if (isDbl(obj))
                {
                    Tsum = System.Convert.ToDouble(obj);
                }
                else
                {
                    Tsum = null;
                }

                obj = data.Compute("SUM(" + colG + ")", filter);
                double? Gvalsum;
                if (isDbl(obj))
                {
                    Gvalsum = System.Convert.ToDouble(obj);
                }
                else
                {
                    Gvalsum = null;
                }

                double? TIsum = null;
                // Builds ideal time for all output the same way, as the sum of Total times Ideal,
                // with the same row test as the loop above.
                foreach (DataRow row in data.Rows)
                {
                    if (row[colT] is double && row[colI] is double && (string.IsNullOrEmpty(filter) || ((row[colO] is int) && (int)row[colO] == 0)))
                    {
                        if (TIsum == null)
                        {
                            TIsum = (double)row[colT] * (double)row[colI];
                        }
                        else
                        {
                            TIsum += (double)row[colT] * (double)row[colI];
                        }
                    }
                }

                double? A = null;
                double? Q = null;
                double? P = null;

                if (Asum != null)
                {
                    setStat(DStatItem.OEESumAT, Asum);
                }
                else
                {
                    setStat(DStatItem.OEESumAT, new NA());
                }

                // A scheduled total of zero or less is reported as NA, since it is used as a
                // divisor below.
                if (Ssum != null && Ssum > 0)
                {
                    setStat(DStatItem.OEESumST, Ssum);
                }
                else
                {
                    setStat(DStatItem.OEESumST, new NA());
                }

                if (Asum != null && Ssum != null && Ssum > 0)
                {
                    // For example, 450 available against 500 scheduled gives 90, and the downtime
                    // stored next is 500 - 450 = 50.
                    A = Asum / Ssum * 100;
                    setStat(DStatItem.Availability, A);

                    setStat(DStatItem.OEESumDT, Ssum - Asum);
                }
                else
                {
                    setStat(DStatItem.Availability, new NA());
                    setStat(DStatItem.OEESumDT, new NA());
                }

                if (Gsum != null)
                {
                    setStat(DStatItem.OEESumGoodCT, Gsum);
                }
                else
                {
                    setStat(DStatItem.OEESumGoodCT, new NA());
                }

                if (TIsum != null && TIsum > 0)
                {
                    setStat(DStatItem.OEESumTotalCT, TIsum);
                }
                else
                {
                    setStat(DStatItem.OEESumTotalCT, new NA());
                }

                // The time method divides ideal time for good output by ideal time for all output.
                // The volume method divides the plain Good sum by the Total sum; for example, 95
                // good out of 100 gives 95.
                if (options.QualityMethod == OEEQualityMethod.Time) //time
                {
                    if (Gsum != null && TIsum != null && TIsum > 0)
                    {
                        Q = Gsum / TIsum * 100;
                        setStat(DStatItem.Quality, Q);
                    }
                    else
                    {
                        setStat(DStatItem.Quality, new NA());
                    }
                }
                else //volume
                {
                    if (Gvalsum != null && Tsum != null && Tsum > 0)
                    {
                        Q = Gvalsum / Tsum * 100;
                        setStat(DStatItem.Quality, Q);
                    }
                    else
                    {
                        setStat(DStatItem.Quality, new NA());
                    }
                }

                if(TIsum != null && Asum != null && Asum > 0)
                {
                    // For example, TIsum 405 against Asum 450 gives 90. Any result above 100 is
                    // capped at 100.
                    P = ((double)TIsum / (double)Asum) * 100.0;
                    if(P > 100.0)
                    {
                        P = 100.0;
                    }
                    setStat(DStatItem.Performance, P);
                }
                else
                {
                    setStat(DStatItem.Performance, new NA());
                }

                if (A != null && P != null && Q != null)
                {
                    // Each factor is a percent, so dividing by 10000 keeps OEE a percent. For
                    // example, 90 * 90 * 95 / 10000 = 76.95.
                    setStat(DStatItem.OEE, A * P * Q / 10000);
                }
                else if(cfg.GetBool(CfgItem.calcoeeifcan) && !(A == null && P == null && Q == null))
                {
                    // Multiplies only the known factors. With two of them, dividing by 100 brings
                    // the product back to a percent (90 * 95 / 100 = 85.5); with one, the factor
                    // stays 1 and that single percent is stored as it is.
                    double? numTerms = 0;
                    double? sumTerms = 1;
                    double? factor = 1;

                    if (A != null) {
                        sumTerms = sumTerms * A;
                        numTerms += 1;
                    }
                    if (P != null) { 
                        sumTerms = sumTerms * P;
                        numTerms += 1;
                    }
                    if (Q != null) { 
                        sumTerms = sumTerms * Q;
                        numTerms += 1;
                    }
                    if (numTerms == 2)
                    {
                        factor = 100;
                    }

                    setStat(DStatItem.OEE, sumTerms / factor);
                }
                else
                {
                    setStat(DStatItem.OEE, new NA());
                }
            }
            else
            {
                // These nine assignments match the items calcStat sends here, so each of them is
                // cached as NA.
                setStat(DStatItem.Availability, new NA());
                setStat(DStatItem.OEE, new NA());
                setStat(DStatItem.Performance, new NA());
                setStat(DStatItem.Quality, new NA());
                setStat(DStatItem.OEESumAT, new NA());
                setStat(DStatItem.OEESumST, new NA());
                setStat(DStatItem.OEESumGoodCT, new NA());
                setStat(DStatItem.OEESumTotalCT, new NA());
                setStat(DStatItem.OEESumDT, new NA());
            }
        }

        /// <summary>
        /// Stores the values from the last row of data for the six "Last" items in one pass.
        /// </summary>
        private void calcLastValue()
        {
            setLastStat(DStatItem.LastProcess, DDataColumn.PROCESS);
            setLastStat(DStatItem.LastEvent, DDataColumn.EVENT);
            setLastStat(DStatItem.LastSampleSize, DDataColumn.SSIZE);
            setLastStat(DStatItem.LastSumDefects, DDataColumn.SUMDEFECTS);
            setLastStat(DStatItem.LastNote, DDataColumn.Note);
            setLastStat(DStatItem.LastPartNo, DDataColumn.PARTNO);
        }

        private void setLastStat(DStatItem stat, DDataColumn col) 
        {
            // Stores NA when the table is empty or the column is missing. A DBNull cell becomes an
            // empty string through ToString.
            if(data.Rows.Count > 0 && data.Columns.Contains(col.ToString()))
            {
                setStat(stat, data.Rows[data.Rows.Count-1][col.ToString()].ToString());
            }
            else
            {
                setStat(stat, new NA());
            }
        }

        /// <summary>
        /// Works out rolled yield across processes as the product of (1 - NCU / sample size) for
        /// each distinct process, as a percent. For example, 5 of 100 and 10 of 200 give 0.95 *
        /// 0.95 = 90.25.
        /// </summary>
        private void calcCumulativeYield()
        {
            string colPROCESS = DDataColumn.PROCESS.ToString();
            string colNCU = DDataColumn.NCU.ToString();
            string colSSIZE = DDataColumn.SSIZE.ToString();
            if (data.Columns.Contains(colNCU) && data.Columns.Contains(colSSIZE) && data.Columns.Contains(colPROCESS))
            {
                System.Collections.Hashtable htProcess = new System.Collections.Hashtable();
                string process = null;
                // Gathers each distinct non-null process once; the table's values are unused,
                // since only its keys are read.
                foreach (DataRow row in data.Rows)
                {
                    if (notDBNull(row[colPROCESS]))
                    {
                        process = row[colPROCESS].ToString();
                        if (!htProcess.ContainsKey(process))
                        {
                            htProcess.Add(process, null);
                        }
                    }
                }
                if (htProcess.Count > 0)
                {
                    double? ncu, sampleSize;
                    double result = 1.0;
                    foreach (string proc in htProcess.Keys)
                    {
                        ncu = null;
                        sampleSize = null;
                        // Single quotes in a process name are doubled so that the name can sit
                        // inside the quoted filter expression.
                        string filter = colPROCESS + " = '" + proc.Replace("'", "''") + "'";
                        object obj = data.Compute("SUM(" + colNCU + ")", filter);
                        if (isDbl(obj))
                        {
                            ncu = System.Convert.ToDouble(obj);
                        }
                        obj = data.Compute("SUM(" + colSSIZE + ")", filter);
                        if (isDbl(obj))
                        {
                            sampleSize = System.Convert.ToDouble(obj);
                        }

                        // A process with a missing sum or a zero sample size is skipped, which
                        // leaves the product unchanged for it.
                        if (ncu != null && sampleSize != null && System.Convert.ToDouble(sampleSize) != 0)
                        {
                            // A process whose NCU reaches or passes its sample size drives the
                            // yield to 0 and stops the loop. Because of this, the Hashtable's
                            // order of keys does not change the result.
                            if (System.Convert.ToDouble(ncu) / System.Convert.ToDouble(sampleSize) >= 1)
                            {
                                result = 0;
                                break;
                            }
                            else
                            {
                                result *= (1 - System.Convert.ToDouble(ncu) / System.Convert.ToDouble(sampleSize));
                            }
                        }
                    }
                    setStat(DStatItem.CumulativeYield, result * 100);
                    return;
                }
            }
            // Reached when a needed column is missing or no row has a process, and it stores NA.
            setStat(DStatItem.CumulativeYield, new NA());
        }

        /// <summary>
        /// Totals the DefectCost column of the Pareto detail table and builds that table first if
        /// needed.
        /// </summary>
        private void calcDefectCost()
        {
            if (paretoDetail == null)
            {
                buildParetoDetail();
            }

            // Stores NA when the detail table is still missing or empty, or when
            // options.DefectCache has no entries.
            if (paretoDetail == null || paretoDetail.Rows.Count == 0 || options.DefectCache.Count == 0)
            {
                setStat(DStatItem.DefectCost, new NA());
                return;
            }
            // Starts at 0, so a Sum that is not a double, such as one over all-null cells, is
            // stored as zero cost.
            double? cost = 0;
            object obj = paretoDetail.Compute("Sum(" + DDetailColumn.DefectCost.ToString() + ")", "");
            if (isDbl(obj))
            {
                cost = System.Convert.ToDouble(obj);
            }

            setStat(DStatItem.DefectCost, cost);
        }

        /// <summary>
        /// Finds the lowest and highest Dpm value among the DPU groups and builds dpuDetail first
        /// if needed.
        /// </summary>
        private void calcMaxMinDPU()
        {
            if (dpuDetail == null)
            {
                buildDPUDetail(true, out dpuDetail);
            }
            string col_col = DDetailColumn.Dpm.ToString();

            if (dpuDetail == null || dpuDetail.Rows.Count == 0)
            {
                setStat(DStatItem.MinimumDPUGroup, new NA());
                setStat(DStatItem.MaximumDPUGroup, new NA());
            }
            else if (dpuDetail.Rows.Count == 1)
            {
                // A single group is stored as its raw cell value, without the double conversion
                // used for several groups.
                setStat(DStatItem.MinimumDPUGroup, dpuDetail.Rows[0][col_col]);
                setStat(DStatItem.MaximumDPUGroup, dpuDetail.Rows[0][col_col]);
            }
            else
            {
                setStat(DStatItem.MaximumDPUGroup, System.Convert.ToDouble(dpuDetail.Compute("MAX(" + col_col + ")", "")));
                setStat(DStatItem.MinimumDPUGroup, System.Convert.ToDouble(dpuDetail.Compute("MIN(" + col_col + ")", "")));
            }
        }

        /// <summary>
        /// Takes the last row as the minimum and the first row as the maximum of SUMDEFECTS. This
        /// depends on the row order buildParetoDetail leaves in the table.
        /// </summary>
        private void calcMaxMinPareto()
        {
            if (paretoDetail == null)
            {
                buildParetoDetail();
            }
            if (paretoDetail == null || paretoDetail.Rows.Count == 0)
            {
                setStat(DStatItem.MinimumParetoCategory, new NA());
                setStat(DStatItem.MaximumParetoCategory, new NA());
                return;
            }
            setStat(DStatItem.MinimumParetoCategory, paretoDetail.Rows[paretoDetail.Rows.Count - 1][DDataColumn.SUMDEFECTS.ToString()]);
            setStat(DStatItem.MaximumParetoCategory, paretoDetail.Rows[0][DDataColumn.SUMDEFECTS.ToString()]);
        }

        /// <summary>
        /// Decides whether the sample size is constant, whether the data counts as standardized,
        /// and the final data type.
        /// </summary>
        private void calcDataType()
        {
            double max = 0;
            double min = 0;
            string filter = goodDataFilter();
            string colSSIZE = DDataColumn.SSIZE.ToString();

            // The min and max stay 0 when Compute returns no double. An empty selection therefore
            // counts as constant, since 0 equals 0.
            object obj = data.Compute("Min(" + colSSIZE + ")", filter);
            if (isDbl(obj))
            {
                min = System.Convert.ToDouble(obj);
            }

            obj = data.Compute("Max(" + colSSIZE + ")", filter);
            if (isDbl(obj))
            {
                max = System.Convert.ToDouble(obj);
            }

            bool ssizeConstant = (max == min);
            setStat(DStatItem.SSizeConstant, ssizeConstant);

            bool standardized = false;

            double count = System.Convert.ToDouble(data.Compute("Count(" + colSSIZE + ")", filter));
            // Data counts as standardized when any sample size is more than 25% away from the
            // average. For example, with TotalSampleSize 1000 over 10 rows the average is 100, so
            // a minimum of 70 (below 75) makes it true.
            if (count > 0 && isDbl(StatValue(DStatItem.TotalSampleSize)))
            {
                double avg = System.Convert.ToDouble(StatValue(DStatItem.TotalSampleSize)) / count;
                standardized = ((min < (avg * .75)) || (max > (avg * 1.25)));
            }
            setStat(DStatItem.Standardized, standardized);

            string dataType = StatStr(DStatItem.Retr_DataType);
            // A configured "np" or "c" falls back to "p" or "u" when the sample size changes
            // between rows, and "p" and "u" are kept as they are.
            switch (dataType)
            {
                case "p":
                case "u":
                    break;
                case "np":
                    {
                        if (!ssizeConstant)
                        {
                            dataType = "p";
                        }
                    }
                    break;
                case "c":
                    {
                        if (!ssizeConstant)
                        {
                            dataType = "u";
                        }
                    }
                    break;
                default:
                    {
                        // With no configured type, the type is "p" when there are NCUs but zero
                        // defects, and "u" otherwise, including when both totals are zero.
                        object stNCU = StatValue(DStatItem.TotalNCU);
                        double NCU = 0;
                        if (isDbl(stNCU))
                        {
                            NCU = System.Convert.ToDouble(stNCU);
                        }
                        stNCU = StatValue(DStatItem.TotalDefects);
                        double defects = 0;

                        if (isDbl(stNCU))
                        {
                            defects = System.Convert.ToDouble(stNCU);
                        }

                        if (defects == 0 && NCU > 0)
                        {
                            dataType = "p";
                        }
                        else
                        {
                            dataType = "u";
                        }
                    }
                    break;
            }
            setStat(DStatItem.DataType, dataType);
        }

        /// <summary>
        /// Works out the NCU percent, the good-units percent and the yield from TotalUnits and
        /// TotalNCU.
        /// </summary>
        private void calcNCUPct()
        {
            object st = StatValue(DStatItem.TotalUnits);
            double tUnits = 0;
            if (isDbl(st))
            {
                tUnits = System.Convert.ToDouble(st);
            }
            st = StatValue(DStatItem.TotalNCU);

            // Zero or non-numeric units, or a non-numeric NCU, set all three items to NA, which
            // also avoids division by zero.
            if (tUnits == 0 || !isDbl(st))
            {
                setStat(DStatItem.GoodUnitsPercent, new NA());
                setStat(DStatItem.NCUPercent, new NA());
                setStat(DStatItem.Yield, new NA());
            }
            else
            {
                double NCU = System.Convert.ToDouble(st);

                // The NCU percent is stored even when NCU exceeds the units, so it can be above
                // 100.
                setStat(DStatItem.NCUPercent, NCU / tUnits * 100);

                if (NCU > tUnits)
                {
                    setStat(DStatItem.GoodUnitsPercent, new NA());
                    setStat(DStatItem.Yield, new NA());
                }
                else
                {
                    // For example, 3 NCU in 60 units gives an NCU percent of 5, and a good-units
                    // percent and yield of 95.
                    double val = (1 - NCU / tUnits) * 100;

                    setStat(DStatItem.GoodUnitsPercent, val);
                    setStat(DStatItem.Yield, val);
                }
            }
        }

        /// <summary>
        /// Works out parts per million for nonconforming units, its per-billion and per-thousand
        /// forms, and the matching sigma.
        /// </summary>
        private void calcPPM()
        {
            double PPM = 0;
            object st = StatValue(DStatItem.TotalUnits);
            double tUnits = 0;
            if (isDbl(st))
            {
                tUnits = System.Convert.ToDouble(st);
            }
            if (tUnits > 0)
            {
                // When across-process mode is set to 1 and a PROCESS column exists, per-process
                // PPM values are added together instead of being computed from the overall totals.
                if (cInt(DStatItem.Retr_DPMAcrossProcess) == 1 && data.Columns.Contains(DDataColumn.PROCESS.ToString()))
                {
                    //multiple process, flagged as special DPM method (crazy additive approach) across process
                    PPM = calcAdditive(DDataColumn.NCU.ToString(), DDataColumn.SSIZE.ToString(), false);
                }
                else
                {
                    st = StatValue(DStatItem.TotalNCU);
                    double NCU = 0;
                    if (isDbl(st))
                    {
                        NCU = System.Convert.ToDouble(st);
                    }
                    PPM = calculatePPM(NCU, tUnits);
                }
            }
            // double.MinValue is the value calcAdditive returns when it cannot calculate, so that
            // case is reported as NA, like zero units.
            if (tUnits == 0 || PPM == double.MinValue)
            {
                setStat(DStatItem.TotalPPB, new NA());
                setStat(DStatItem.TotalPPK, new NA());
                setStat(DStatItem.TotalPPM, new NA());
                setStat(DStatItem.NCUSigma, new NA());
            }
            else
            {
                // Derives the other units from PPM; for example, a PPM of 2500 gives a PPB of
                // 2,500,000 and a PPK of 2.5.
                setStat(DStatItem.TotalPPB, PPM * 1000);
                setStat(DStatItem.TotalPPK, PPM / 1000);
                setStat(DStatItem.TotalPPM, PPM);
                setStat(DStatItem.NCUSigma, sigma(PPM));
            }
        }

        /// <summary>
        /// Given a numerator and denominator column, calculate an additive result using the processes. Not valid for OEE, ONLY for PPM/DPM.
        /// </summary>
        /// <param name="numCol">The numerator column.</param>
        /// <param name="denomCol">The denominator column.</param>
        /// <param name="dpmCalculation">True to add DPM values, false to add PPM values.</param>
        /// <returns>The summed result, or double.MinValue if it could not be calculated.</returns>
        private double calcAdditive(string numCol, string denomCol, bool dpmCalculation)
        {
            // Reads the PROCESS column without checking that it exists, so the caller has to make
            // sure it is present.
            if (data.Columns.Contains(numCol) && data.Columns.Contains(denomCol))
            {
                System.Collections.Hashtable htProcess = new System.Collections.Hashtable();
                string process = null;
                string colPROCESS = DDataColumn.PROCESS.ToString();
                foreach (DataRow row in data.Rows)
                {
                    if (notDBNull(row[colPROCESS]))
                    {
                        process = row[colPROCESS].ToString();
                        if (!htProcess.ContainsKey(process))
                        {
                            htProcess.Add(process, null);
                        }
                    }
                }
                if (htProcess.Count > 0)
                {
                    double? numSum, denomSum;
                    double result = 0;
                    // Adds one calculateDPM or calculatePPM result for each distinct process.
                    // Processes whose numerator or denominator sum is not a double add nothing.
                    foreach (string proc in htProcess.Keys)
                    {
                        numSum = null;
                        denomSum = null;
                        // Quotes in the process name are doubled to keep the filter expression
                        // valid, as in calcCumulativeYield.
                        string filter = colPROCESS + " = '" + proc.Replace("'", "''") + "'";
                        object obj = data.Compute("SUM(" + numCol + ")", filter);
                        if (isDbl(obj))
                        {
                            numSum = System.Convert.ToDouble(obj);
                        }
                        obj = data.Compute("SUM(" + denomCol + ")", filter);
                        if (isDbl(obj))
                        {
                            denomSum = System.Convert.ToDouble(obj);
                        }
                        if (numSum != null && denomSum != null)
                        {
                            if (dpmCalculation)
                            {
                                result += calculateDPM(System.Convert.ToDouble(numSum), System.Convert.ToDouble(denomSum));
                            }
                            else
                            {
                                result += calculatePPM(System.Convert.ToDouble(numSum), System.Convert.ToDouble(denomSum));
                            }
                        }
                    }

                    return result;
                }
            }
            // The same sentinel is returned when a column is missing or no row has a process.
            return double.MinValue;
        }

        #endregion Calculate statistic items
    }
}
