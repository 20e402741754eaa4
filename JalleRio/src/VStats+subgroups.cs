using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace JalleRio
{
    public partial class VStats : Statistics.IStats, Statistics.IRecordConsumer<JalleRio.Retrieval.Data.Models.SPCRecord> 
    {
        //subgroup handling
        //
        private void handleSubgroups()
        {
            bool noData = false;
            string subSize = VDataColumn.ActualSubSize.ToString();
            string outlier = VDataColumn.Outlier.ToString();
            // A Count that returns 0 means every row is missing or bypassed, and that is treated
            // the same as an empty table.
            if (data.Rows.Count == 0 || Convert.ToInt64(data.Compute("Count(" + outlier + ")", subSize + " > 0 And " + outlier + " > -1")) == 0)
            {
                //  there are no data rows, set subSize to 0, unless the trend requests otherwise
                noData = true;
                if (isInt(VStatItem.Std_SUBSIZE))
                    setStat(VStatItem.SubSize, cInt(VStatItem.Std_SUBSIZE));
                else
                    setStat(VStatItem.SubSize, new NA());
                setStat(VStatItem.VaryingSubsize, false);
            }
            else
            {
                object oval;
                int lowSubsize = 0, highSubsize = 0;
                //  find the low and high subsizes
                oval = data.Compute("Max(" + subSize + ")", subSize + " > 0 And " + outlier + " > -1");
                // Compute returns DBNull when no row matches the filter, so the bound stays 0
                // unless an int comes back.
                if (oval is int) highSubsize = Convert.ToInt32(oval);
                oval = data.Compute("Min(" + subSize + ")", subSize + " > 0 And " + outlier + " > -1");
                if (oval is int) lowSubsize = Convert.ToInt32(oval);
                // If neither Max nor Min returns a value, both bounds are 0, and that case is
                // treated below as no data.
                if (lowSubsize == highSubsize)
                {
                    //  data set has the same number of items in each subgroup--easy
                    if (lowSubsize == 0)
                    {
                        noData = true;
                        setStat(VStatItem.SubSize, new NA());
                    }
                    else
                        setStat(VStatItem.SubSize, lowSubsize);
                    setStat(VStatItem.VaryingSubsize, false);
                    if (standardizedSubgroup)
                    {
                        //  maybe this shouldn't happen, but it will if the user loads a standardized
                        //  trend (which is impossible, but we don't check), or if we fail to 
                        //  undo the standardization if the high and low subsizes become the same
                        unstandardizeData();
                    }
                }
                else
                {
                    // we're going to have to jump through some hoops around variable subsize charting
                    if (isInt(VStatItem.Std_CODEM) && cInt(VStatItem.Std_CODEM) == 3)
                    {
                        //  no need to do any processing here, the chart won't display s values
                        setStat(VStatItem.VaryingSubsize, true);
                        setStat(VStatItem.SubSize, new NA());
                    }
                    else
                    {
                        //  mark the subgroup size as varying
                        setStat(VStatItem.VaryingSubsize, true);
                        // The nominal size is taken from the first row's stated SUBSIZE, so the
                        // first row decides which subgroups count as regular.
                        int nvSubsize = (int)data.Rows[0][VDataColumn.SUBSIZE.ToString()];
                        //  decide if we want to standardize the data
                        bool vstd = false;
                        if (Convert.ToBoolean(StatValue(VStatItem.Retr_VSS_Exc)))
                            vstd = true;
                        else
                        {
                            int numsg = (int)data.Compute("Count(" + subSize + ")", subSize + " > 0 And " + outlier + " > -1");
                            int nnvsg = (int)data.Compute("Count(" + subSize + ")", subSize + " = " + nvSubsize.ToString() + " And " + outlier + " > -1");
                            int maxpct = cInt(VStatItem.Retr_VSS_Pct);
                            if (maxpct > 0 && maxpct < 101)
                                vstd = (((numsg - nnvsg) * 100) / numsg < maxpct);
                            if (!vstd)
                            {
                                int dferr = cInt(VStatItem.Retr_VSS_DF);
                                if (dferr > 0)
                                {
                                    // For single-value subgroups the degrees of freedom come from
                                    // the count of nominal-size subgroups minus one, otherwise
                                    // from subgroups times (size - 1); for example, 20 subgroups
                                    // of 5 give 80.
                                    if (nvSubsize == 1)
                                        vstd = (nnvsg - 1) > dferr;
                                    else
                                        vstd = (nnvsg * (nvSubsize - 1)) > dferr;
                                }
                            }
                        }
                        if (vstd)
                        {
                            foreach (DataRow dr in data.Rows)
                            {
                                // Rows that are already bypassed (-1, -2) or already excluded are
                                // left alone; only rows still counted as good are re-marked.
                                if ((int)dr[VDataColumn.ActualSubSize.ToString()] != nvSubsize
                                    && (int)dr[VDataColumn.Outlier.ToString()] > -1)
                                {
                                    // Subgroups whose actual size differs from the nominal size
                                    // are marked -3 so that they are counted as excluded, because
                                    // the excluded filter is Outlier > 0 or Outlier < -2.
                                    dr[VDataColumn.Outlier.ToString()] = -3;
                                }
                            }
                            setStat(VStatItem.SubSize, nvSubsize);
                        }
                        else
                        {
                            // The data are standardized at most once, because standardizing
                            // already-standardized values would shift and scale them a second
                            // time.
                            if (Convert.ToBoolean(StatValue(VStatItem.Retr_VSS_Std)) && !standardizedSubgroup)
                                standardizeData();
                            // and mark it as not chart-able
                            setStat(VStatItem.SubSize, new NA());
                        }
                    }
                }
            }

            // A subgroup size of 1 forces the RCHART standard value to 1.
            if (StatValue(VStatItem.SubSize) is int && (int)StatValue(VStatItem.SubSize) == 1)
                standardValues[VStdItem.RCHART.ToString()] = 1;

            //  finish up here
            setStat(VStatItem.NoData, noData);
        }

        private void standardizeData()
        {
            //  standardize the data and all of the custom standard values
            //  we need to know the mean and Rbar to do this
            //
            string subSize = VDataColumn.ActualSubSize.ToString();
            string outlier = VDataColumn.Outlier.ToString();
            string range = VDataColumn.Range.ToString();
            string statedSS = VDataColumn.SUBSIZE.ToString();

            DataRow[] goodRows = data.Select(subSize + " > 0 And " + outlier + " > -1");
            DataTable goodData = data.Clone();
            foreach (DataRow dr in goodRows)
            {
                DataRow newRow = goodData.NewRow();
                newRow.ItemArray = dr.ItemArray;
                goodData.Rows.Add(newRow);
            }

            // cannot do anything with standard outliers yet, so count all values and  subgroups where subgroup size is > 1
            int numSG = (int)goodData.Compute("Count(" + subSize + ")", subSize + " > 1");
            object oval = goodData.Compute("Sum(" + range + ")", subSize + " > 1");
            double rbar = 0.0;
            // Compute returns DBNull when no subgroup has more than one value; rbar then stays 0
            // and no standardization is done.
            if (oval is double)
                rbar = Convert.ToDouble(oval);
            oval = goodData.Compute("Sum(" + subSize + ")", "");
            long numValTot = 0;
            if (HSIMath.isNumericType(oval, true))
                numValTot = Convert.ToInt64(oval);
            double valSum = 0.0;
            foreach (DataRow dr in goodData.Rows)
            {
                int subS = (int)dr[statedSS];
                for (int i = 1; i <= subS; i++)
                {
                    if (notDBNull(dr["DATA" + i.ToString()]))
                        valSum += (double)dr["DATA" + i.ToString()];
                }
            }
            // With no values or no multi-value subgroups there is nothing to scale by, so the data
            // are left as they are but still expanded.
            if (numValTot > 0 && numSG > 0)
            {
                double mean = valSum / numValTot;
                rbar /= numSG;
                int curr_subS = 0;
                double factor = 1.0;
                foreach (DataRow dr in data.Rows)
                {
                    int subS = (int)dr[statedSS];
                    if (curr_subS != subS)
                    {
                        // The factor depends only on the stated subgroup size and is recomputed
                        // only when that size changes from the previous row, so runs of equal
                        // sizes reuse the last value.
                        factor = HSIMath.FactorX(subS, false, false) * Math.Sqrt(subS);
                        curr_subS = subS;
                    }
                    for (int i = 1; i <= subS; i++)
                    {
                        if (notDBNull(dr["DATA" + i.ToString()]))
                        {
                            double val = (double)dr["DATA" + i.ToString()];
                            // Standardizing subtracts the grand mean, divides by the mean range
                            // and multiplies by the size factor; unstandardizeData must apply the
                            // same three steps in reverse order with the same mean, rbar and
                            // factor.
                            val -= mean;
                            // A zero mean range leaves the value centered but unscaled, which
                            // avoids a division by zero; the reverse step skips the multiplication
                            // under the same condition.
                            if (rbar != 0)
                                val /= rbar;
                            dr["DATA" + i.ToString()] = val * factor;
                        }
                    }
                }
                //  save the existing subgroup size
                if (isInt(VStatItem.Std_SUBSIZE))
                {
                    int stdSS = cInt(VStatItem.Std_SUBSIZE);
                    // When a standard subgroup size is stored, the limits are scaled with that
                    // size's factor rather than with the factor left over from the last data row.
                    if (curr_subS != stdSS)
                        factor = HSIMath.FactorX(stdSS, false, false) * Math.Sqrt(stdSS);
                }
                standardizeStandardValue(VStdItem.INDUS, mean, rbar, factor);
                standardizeStandardValue(VStdItem.INDLS, mean, rbar, factor);
                standardizeStandardValue(VStdItem.SUBUG, mean, rbar, factor);
                standardizeStandardValue(VStdItem.SUBLG, mean, rbar, factor);
                standardizeStandardValue(VStdItem.INDUG, mean, rbar, factor);
                standardizeStandardValue(VStdItem.INDLG, mean, rbar, factor);
                standardizeStandardValue(VStdItem.RNGUG, mean, rbar, factor);
                standardizeStandardValue(VStdItem.RNGLG, mean, rbar, factor);
                //  set the data to standardized, save mean and rbar, 
                //  we should need these if the user wants to look at unstandardized data, and
                //  we are prohibiting the saving of a standardized trend
                standardizedSubgroup = true;
                stdizedMean = mean;
                stdizedRBar = rbar;
                //  and save the codem rule if it's set, some operations depend on this
                if (isInt(VStatItem.Std_CODEM))
                    stdizedCodeM = cInt(VStatItem.Std_CODEM);
            }
            //  here may or may not be the right place to do this, we'll need the values expanded
            //  in the chart, anyway, may as well do the work in here.
            expandData();
        }

        private void standardizeStandardValue(VStdItem stdItm, double mean, double rBar, double mult)
        {
            string stdName = stdItm.ToString();
            if (standardValues.ContainsKey(stdName) 
                && standardValues[stdName] != null
                && standardValues[stdName].ToString() != StatsStr.NONE)
            {
                double val = (double)standardValues[stdName];
                val -= mean;
                if (rBar != 0)
                    val /= rBar;
                val *= mult;
                standardValues[stdName] = val;
            }
        }

        private void unstandardizeData()
        {
            //  revert a standardized data set back to it's original values, we are doing
            //  this in the event the user wants to see the original data, and we are
            //  denying the user the ability to save the standardized data set
            //
            //  rewrite the stored standardized mean and rbar to create this data point,
            //  we will have to do some calculations on all the standard values, though
            double mean = stdizedMean;
            double rbar = stdizedRBar;
            int curr_subS = 0;
            double factor = 1.0;
            string statedSS = VDataColumn.SUBSIZE.ToString();
            foreach (DataRow dr in data.Rows)
            {
                int subS = (int)dr[statedSS];
                if (curr_subS != subS)
                {
                    factor = HSIMath.FactorX(subS, false, false) * Math.Sqrt(subS);
                    curr_subS = subS;
                }
                for (int i = 1; i <= subS; i++)
                {
                    if (notDBNull(dr["DATA" + i.ToString()]))
                    {
                        double val = (double)dr["DATA" + i.ToString()];
                        // These are the reverse steps of standardizeData: divide by the size
                        // factor, multiply by rbar, then add the mean back.
                        val /= factor;
                        if (rbar != 0)
                            val *= rbar;
                        dr["DATA" + i.ToString()] = val + mean;
                    }
                }
            }
            //  and adjust the standard values - this uses the factor from the last data point, 
            //  it's the most likely, we'll have to improve this for smarter behavior
            if (standardValues.ContainsKey(statedSS))
            {
                int nSubS = (int)standardValues[statedSS];
                // The limits use the stored SUBSIZE factor when one exists; otherwise they keep
                // the factor from the last data row processed.
                if (curr_subS != nSubS)
                    factor = HSIMath.FactorX(nSubS, false, false) * Math.Sqrt(nSubS);
            }
            unstandardizeStandardValue(VStdItem.INDUS, mean, rbar, factor);
            unstandardizeStandardValue(VStdItem.INDLS, mean, rbar, factor);
            unstandardizeStandardValue(VStdItem.SUBUG, mean, rbar, factor);
            unstandardizeStandardValue(VStdItem.SUBLG, mean, rbar, factor);
            unstandardizeStandardValue(VStdItem.INDUG, mean, rbar, factor);
            unstandardizeStandardValue(VStdItem.INDLG, mean, rbar, factor);
            unstandardizeStandardValue(VStdItem.RNGUG, mean, rbar, factor);
            unstandardizeStandardValue(VStdItem.RNGLG, mean, rbar, factor);
            standardizedSubgroup = false;
            //  make sure the codem is standardized
            if (standardValues.ContainsKey(VStdItem.CODEM.ToString()))
                standardValues[VStdItem.CODEM.ToString()] = stdizedCodeM;
            //  call this again, recalculate everything, so we display the correct unstandardized data
            expandData();
        }

        private void unstandardizeStandardValue(VStdItem stdItm, double mean, double rBar, double div)
        {
            string stdName = stdItm.ToString();
            if (standardValues.ContainsKey(stdName) 
                && standardValues[stdName] != null 
                && standardValues[stdName].ToString() != new None().ToString() )
            {
                double val = (double)standardValues[stdName];
                val /= div;
                if (rBar != 0)
                {
                    val *= rBar;
                }

                val += mean;
                standardValues[stdName] = val;
            }
        }

        //  value handling, new style
        //
        private void setStat(VStatItem statItem, object val )
        {
            // Passing null removes the entry, so later lookups find no value instead of a null.
            if ( val == null )
            {
                if ( statValues.ContainsKey( statItem ) )
                    statValues.Remove( statItem );
            }
            else
                statValues[statItem] = val;
        }

        private void setStat( VStatItem statItem, double? val, object nullObj )
        {
            if ( val.HasValue ) 
                setStat( statItem, Convert.ToDouble( (object)val ) );
            else 
                setStat( statItem, nullObj);
        }

        private void doCounts()
        {
            //  count data points, this set of counts is the same regardless of whether
            //  we are able to evaluate the data
            string outlier = VDataColumn.Outlier.ToString();
            string subSize = VDataColumn.ActualSubSize.ToString();
            string statedSS = VDataColumn.SUBSIZE.ToString();

            int totSG = data.Rows.Count;
            // Outlier -1 means bypassed through the VFLAGS anchor bit and -2 means bypassed
            // through the BYPASS column, as set in expandData; both count as bypassed.
            int bypSG = (int)data.Compute("Count(" + outlier + ")", outlier + " = -1 Or " + outlier + " = -2");
            // Subgroups are counted as missing when none of their values are present after
            // expandData has run.
            int missSG = (int)data.Compute("Count(" + subSize + ")", subSize + " = 0");
            setStat(VStatItem.TotalSubgroups, totSG);
            setStat(VStatItem.BypassedSubgroups, bypSG);
            setStat(VStatItem.MissingSubgroups, missSG);

            int totVal = Convert.ToInt32(data.Compute("Sum(" + statedSS + ")", ""));
            int bypVal = 0;
            object cval = data.Compute("Sum(" + subSize + ")", outlier + " = -1 Or " + outlier + " = -2");
            if (notDBNull(cval))
                bypVal = Convert.ToInt32(cval);
            int nrTotVal = Convert.ToInt32(data.Compute("Sum(" + subSize + ")", ""));
            // The missing count is the stated size minus the actual values, summed over all rows;
            // for example, a stated size of 5 with 3 present values adds 2.
            int missVal = totVal - nrTotVal;
            setStat(VStatItem.TotalValues, nrTotVal);
            setStat(VStatItem.BypassedValues, bypVal);
            setStat(VStatItem.MissingValues, missVal);
        }

        private bool doSums()
        {
            string outlier = VDataColumn.Outlier.ToString();
            string subSize = VDataColumn.ActualSubSize.ToString();
            string statedSS = VDataColumn.SUBSIZE.ToString();

            int bypSG = (int)StatValue(VStatItem.BypassedSubgroups);
            // Positive outlier codes and codes below -2 (such as -3 for irregular sizes) count as
            // excluded; 0 is good, and -1 and -2 are bypassed.
            int exclSG = (int)data.Compute("Count(" + outlier + ")",  
                outlier + " > 0 Or " + outlier + " < -2");
            int missSG = (int)StatValue(VStatItem.MissingSubgroups);
            // The good-subgroup count is whatever remains after bypassed, excluded and missing
            // subgroups are removed, so all three counts must already be current.
            int goodSG = data.Rows.Count 
                - bypSG - exclSG - missSG;

            setStat(VStatItem.GoodSubgroups, goodSG);
            setStat(VStatItem.ExcludedSubgroups, exclSG);

            int totVal = (int)StatValue(VStatItem.TotalValues);
            int bypVal = (int)StatValue(VStatItem.BypassedValues);
            object cval = data.Compute("Sum(" + subSize + ")", outlier + " = -1 Or " + outlier + " = -2");
            if (notDBNull(cval))
                bypVal = Convert.ToInt32(cval);
            int exclVal = 0;
            cval = data.Compute("Sum(" + subSize + ")", outlier + " > 0 Or " + outlier + " < -2");
            if (notDBNull(cval))
                exclVal = Convert.ToInt32(cval);
            // The good-value count comes from the values actually present, minus bypassed and
            // excluded ones; the mean below divides by this count rather than by the number of
            // stated slots.
            int goodVal = totVal - bypVal - exclVal;

            setStat(VStatItem.GoodValues, goodVal);
            setStat(VStatItem.ExcludedValues, exclVal);

            if (goodVal == 0)
            {
                //  not much we can do if all the data is bypassed or otherwise excluded
                setStat(VStatItem.Mean, new NA());
                setStat(VStatItem.SumValues, new NA());
                setStat(VStatItem.SumValuesSqr, new NA());
            }
            else
            {
                //  Go through the data, summing values, summing values squared, and counting them.
                //  We may have to do this again after standardization
                double valSum = 0.0;
                double valSqSum = 0.0;
                foreach (DataRow dr in data.Rows)
                {
                    // Only rows with outlier 0 feed the sums, so these sums line up with the
                    // goodVal count used as the divisor.
                    if ((int)dr[outlier] == 0)
                    {
                        //  Only sum the datapoints where all the actual data is good
                        int subSS = (int)dr[statedSS];
                        for (int i = 1; i <= subSS; i++)
                        {
                            if (notDBNull(dr["DATA" + i.ToString()]))
                            {
                                double val = (double)dr["DATA" + i.ToString()];
                                valSum += val;
                                valSqSum += Math.Pow(val, 2.0);
                            }
                        }
                    }
                }
                setStat(VStatItem.Mean, valSum / goodVal);
                setStat(VStatItem.SumValues, valSum);
                setStat(VStatItem.SumValuesSqr, valSqSum);
            }

            if (goodSG > 0)    //  having no good subgroups doesn't necessarily mean we didn't do the sums, just that we can't evaluate the data
            {
                //  evaluate moving range column
                evalMovingRange();
                //  evaluate the normal moving range column
                if (statValues.ContainsKey(VStatItem.RangeStdDev))
                    statValues.Remove(VStatItem.RangeStdDev);
                //
                //  choose the right base range column
                string rgeName = rangeColumn();
                //  evaluate Rbar, count only where all data in each subgroup is useful
                int numRng = (int)data.Compute("Count(" + rgeName + ")",
                        outlier + " = 0");
                if (numRng == 0)
                {
                    //  not going to happen unless goodSG[count] == 0, which we should perform a test for above
                    setStat(VStatItem.RBar, new NA());
                }
                else
                {
                    double sumRng = 0.0;
                    object oval = data.Compute("Sum(" + rgeName + ")",
                        outlier + " = 0");
                    if (notDBNull(oval))
                        sumRng = Convert.ToDouble(oval);
                    setStat(VStatItem.RBar, sumRng / numRng);
                }
            }
            else
                setStat(VStatItem.RBar, new NA());
            // Returns true only when at least one good subgroup exists; the sums may still have
            // been set when this is false.
            return (goodSG > 0);
        }

        private void evalMovingRange()
        {
            //  calculate the moving range column into the datatable, using all values not 
            //  explicitly excluded
            //
            string movRg = VDataColumn.MRange.ToString();
            string xBar = VDataColumn.XBar.ToString();
            string outlier = VDataColumn.Outlier.ToString();
            DataRow mLow = null;
            DataRow mHigh = null;
            double? movingValue;
            double lStVal = 0.0;
            bool dataOk;
            foreach (DataRow dr in data.Rows)
            {
                movingValue = null;
                if (notDBNull(dr[xBar]))
                {
                    //  skip all the handling for when the current datapoint doesn't exist,
                    //  we don't want to disturb the current low point in case we find an 
                    //  outlier point in the data and need to toss it
                    dataOk = (int)dr[outlier] == 0;
                    if (mLow != null)
                    {
                        //  we have a previous value where the data was counted...
                        lStVal = (double)dr[xBar];         //  save the current value for the next round...
                        // The moving range is taken against the last good point when the current
                        // point is good; otherwise it is taken against the last point that had any
                        // data.
                        if (mHigh != null && dataOk)
                        {
                            //  ...we have a previous value that "passed" as good data, 
                            //  and the current data point is good...
                            movingValue = (double)mHigh[xBar];      //  do part of the moving range calc here
                        }
                        else
                        {
                            //  ...we don't have a good value, or the current value was an outlier
                            movingValue = (double)mLow[xBar];      //  do part of the moving range calc here
                        }
                        //  ...do the rest of it in the next little bit.
                    }
                    //  move the "low" point up, grab the high point value if the data is perfectly good
                    mLow = dr;
                    // mHigh moves forward only on good rows, so an outlier never becomes the
                    // reference point for the next good value.
                    if (dataOk)
                        mHigh = dr;
                }
                if (!movingValue.HasValue)
                    dr[movRg] = DBNull.Value;
                else
                    dr[movRg] = Math.Abs(Convert.ToDouble(movingValue) - lStVal);
            }
        }

        private void initStdInfo()
        {
            //  this drives low-level type conversions for standard values
            //  basically, the XML doesn't care about int vs. double, so we are stuck with the task
            //  of converting these to the proper types
            List<KeyValuePair<string, object>> intKvp = new List<KeyValuePair<string, object>>();
            List<KeyValuePair<string, object>> dblKvp = new List<KeyValuePair<string, object>>();
            
            foreach (KeyValuePair<string, object> kvp in standardValues)
            {
                // Enum.Parse throws on any key that is not a VStdItem name, so every key in
                // standardValues must match an enum member.
                switch ((VStdItem)Enum.Parse(typeof(VStdItem), kvp.Key))
                {
                    case VStdItem.NUMDEC:
                    case VStdItem.RCHART:
                    case VStdItem.SUBSIZE:
                    case VStdItem.RTCHK:
                    case VStdItem.VFLAGS:
                    case VStdItem.INDEXUDL:
                    case VStdItem.CODEM:
                    case VStdItem.METRIC:
                    case VStdItem.USEEXP:
                    case VStdItem.EXPO:
                        if (!(kvp.Value is int))
                            intKvp.Add(kvp);
                        break;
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
                        if (!(kvp.Value is double))
                            dblKvp.Add(kvp);
                        break;
                }
            }
            //  integer values that were not stored as int
            foreach (KeyValuePair<string, object> kvpInt in intKvp)
            {
                // Values that cannot be parsed as int are left as they were, so an int item may
                // still hold a non-int afterwards.
                if ( int.TryParse( kvpInt.Value.ToString(), out int intVal) )
                    standardValues[kvpInt.Key] = intVal;
            }
            //  these decimal values are stored as String, internally.
            foreach (KeyValuePair<string, object> kvpDbl in dblKvp)
            {
                // A null double value is written back as null, which standardizeStandardValue
                // later skips.
                if ( kvpDbl.Value == null )
                    standardValues[kvpDbl.Key] = null;
                else 
                {
                    if ( double.TryParse( kvpDbl.Value.ToString(), out double doubleVal) )
                        standardValues[kvpDbl.Key] = doubleVal;
                }
            }

            //  since standard values are out-of-band, we have to translate them into usable in-band values
            //  here
            //
            List<string> sentList = new List<string>();
            foreach (KeyValuePair<string, object> kvp in standardValues)
            {
                // Sentinel doubles are replaced with None, and the standardize and unstandardize
                // helpers skip None values, so sentinels are never rescaled.
                if (kvp.Value is double && HSIMath.IsSentinel(kvp.Value))
                    sentList.Add(kvp.Key);
            }
            foreach (string sent in sentList)
                standardValues[sent] = new None();
        }

        private void expandData()
        {
            //  this expands the data table data to include all the stat items we can use
            string rowIndex = VDataColumn.RowIndex.ToString();
            string outlier = VDataColumn.Outlier.ToString();
            string byPass = VDataColumn.BYPASS.ToString();
            string anchor = VDataColumn.Anchor.ToString();
            string vFlags = VDataColumn.VFLAGS.ToString();
            string sigma = VDataColumn.Sigma.ToString();
            string xBar = VDataColumn.XBar.ToString();
            string range = VDataColumn.Range.ToString();
            string actSubS = VDataColumn.ActualSubSize.ToString();
            string mRange = VDataColumn.MRange.ToString();

            // CheckDataColumns normalizes the DATA1..n columns and SUBSIZE before any per-row
            // work; a return of 0 means no data.
            int subS = CheckDataColumns(data, standardValues);
            if (!data.Columns.Contains(rowIndex))
                data.Columns.Add(rowIndex, typeof(int));
            if (!data.Columns.Contains(anchor))
                data.Columns.Add(anchor, typeof(bool));
            if (!data.Columns.Contains(outlier))
                data.Columns.Add(outlier, typeof(int));
            if (!data.Columns.Contains(xBar))
                data.Columns.Add(xBar, typeof(double));
            if (!data.Columns.Contains(range))
                data.Columns.Add(range, typeof(double));
            if (!data.Columns.Contains(sigma))
                data.Columns.Add(sigma, typeof(double));
            if (!data.Columns.Contains(mRange))
                data.Columns.Add(mRange, typeof(double));
            // NewGroup is added only together with ActualSubSize, so it is created only on the
            // first expansion of a table.
            if (!data.Columns.Contains(actSubS))
            {
                DataColumn dc = new DataColumn(VDataColumn.NewGroup.ToString(), typeof(bool));
                dc.DefaultValue = false;
                data.Columns.Add(dc);
                data.Columns.Add(actSubS, typeof(int));
            }
            if (subS == 0)
            {
                //  no data, everything is 0, we'll just leave off at this point
                return;
            }

            bool useByPass = data.Columns.Contains(byPass);
            bool useAnchor = data.Columns.Contains(vFlags);
            //  calculate means, sums of squares, actual counts, mean ranges, etc.
            //
            for (int i = 0; i < data.Rows.Count; i++)
            {
                //  make sure the new columns are initialized.  You can't disable the raw data columns,
                //  this only adds lines to the MWC.
                //
                double sum = 0.0; double sumsq = 0.0; double rng = 0.0, rngLo = 0.0;
                int actualCount = 0;
                #region subgroup loop
                for (int j = 1; j <= subS; j++)
                {
                    // Sentinel values are turned into DBNull so that they are left out of the
                    // counts, sums and min and max.
                    if (HSIMath.IsSentinel(data.Rows[i]["DATA" + j.ToString()]) 
                        || (data.Rows[i]["DATA" + j.ToString()] == System.DBNull.Value))
                        data.Rows[i]["DATA" + j.ToString()] = DBNull.Value;
                    else
                        {
                            double val = 0.0;
                            if (notDBNull(data.Rows[i]["DATA" + j.ToString()]))
                                val = Convert.ToDouble(data.Rows[i]["DATA" + j.ToString()]);
                            sum += val;
                            sumsq += Math.Pow(val, 2.0);
                            actualCount++;
                            // The first present value sets both min and max, so missing leading
                            // values cannot pull the minimum to 0.
                            if (actualCount == 1)
                            {
                                //  we cannot have a 0 for these min / max values, as the "actual" data
                                //  is all possibly missing
                                rng = val;
                                rngLo = val;
                            }
                            else
                            {
                                if (val > rng) rng = val;
                                if (val < rngLo) rngLo = val;
                            }
                        }
                }
                #endregion
                //  count the number of actual values
                data.Rows[i][actSubS] = actualCount;
                //  handle the averages
                if (actualCount > 0)
                    data.Rows[i][xBar] = sum / actualCount;
                // Range and sigma are set only when at least two values are present; with one
                // value they are left as they were.
                if (actualCount > 1)
                {
                    //  handle the range statistics
                    double rg = rng - rngLo;
                    double sg = HSIMath.StdDevSSD(sum, sumsq, actualCount);
                    if (standardizedSubgroup)
                    {
                        //  these two calculations take advantage of the fact that we know
                        //  how the standardizecd data were made
                        double fX = HSIMath.FactorX(actualCount, false, false);
                        double fXn = HSIMath.FactorX(actualCount, false, true);
                        double fR = HSIMath.FactorR(actualCount, true, false);
                        double grp = (double)HSIMath.StdDevSSD(sum, sumsq, actualCount);
                        // Each subgroup sigma is first scaled down by the square root of its own
                        // size, then shifted by the size-dependent factor and rescaled, so
                        // subgroups of different sizes land on one common scale.
                        sg = ((grp / Math.Sqrt(actualCount)) - fXn) / (Math.Sqrt(1 - (fXn * fXn)));
                        // The range is rescaled the same way using FactorR, so standardized ranges
                        // from subgroups of different sizes can be compared against a single set
                        // of limits.
                        rg = ((rg / (fX * Math.Sqrt(actualCount))) - 1) / ((fR - 1) / 3.0);
                    }
                    data.Rows[i][range] = rg;
                    // A NaN from StdDevSSD is stored as a sigma of 0.
                    if (double.IsNaN(sg))
                        data.Rows[i][sigma] = 0;
                    else
                        data.Rows[i][sigma] = sg;
                }
                //  set anchor from the vflags, outlier from BYPASS and vflags
                int vfl = 0;
                if (useAnchor)
                {
                    vfl = Convert.ToInt32(data.Rows[i][vFlags]);
                    // VFLAGS bit 0x08 marks an anchor, and bit 0x01 marks a bypass.
                    data.Rows[i][anchor] = ((vfl & 0x08) == 0x08);
                }
                int ioutl = 0;
                if (data.Rows[i][outlier] is int)
                    ioutl = (int)data.Rows[i][outlier];
                // BYPASS takes priority over the VFLAGS bypass bit, and either one overwrites any
                // existing outlier code, including an exclusion.
                if (useByPass && data.Rows[i][byPass].ToString() == "1") ioutl = -2;
                else if (useAnchor && (vfl & 0x01) == 0x01) ioutl = -1;
                data.Rows[i][outlier] = ioutl;

                //  set rowindex
                data.Rows[i][rowIndex] = i;
            }
            //  remove remaining columns, indicated by not finding the data columns
            //
            subS++;
            // DATA columns beyond the largest subgroup size are dropped, starting right after the
            // last used column and stopping at the first gap.
            while (data.Columns.Contains("DATA" + subS))
            {
                data.Columns.Remove("DATA" + subS);
                subS++;
            }
        }

        public static int CheckDataColumns(DataTable data, Dictionary<string, object> standardValues)
        {
            //  verify the data columns, return the number of subgroups

            //  ensure the data set has all data values, and they are numeric
            int numData = 0, subS = 0;
            string fName;
            if (data.Rows.Count == 0)
            {
                //  if there is no data in the data table, there are no columns, we cannot check the data columns and must
                //  get the subsize from the stored values.  There's an assumption that we got the stored values during the
                //  store-park process, and stored them in the standardValues.  If not, we'll return a sentinel.
                if (!data.Columns.Contains(VDataColumn.SUBSIZE.ToString()))
                    data.Columns.Add(VDataColumn.SUBSIZE.ToString(), typeof(int));
                if (standardValues != null && standardValues.ContainsKey(VStdItem.SUBSIZE.ToString()))
                {
                    if (int.TryParse(standardValues[VStdItem.SUBSIZE.ToString()].ToString(), out subS))
                        return Convert.ToInt32(standardValues[VStdItem.SUBSIZE.ToString()]);
                }
                return 0; //  special sentinel to say, "No Data"

            }
            List<string> col2Convert = new List<string>();
            // Only a continuous run of numeric columns from DATA1 to DATA72 is accepted; the scan
            // stops at the first column that is missing or not numeric.
            for (int i = 1; i < 73; i++)
            {
                fName = "DATA" + i.ToString();
                if (data.Columns.Contains(fName) && HSIADO.IsNumericType(data.Columns[fName].DataType))
                {
                    //  confirm numeric type columns
                    numData++;
                    if (data.Columns[fName].DataType != typeof(double))
                        col2Convert.Add(fName);
                }
                else
                    break;
            }
            if (numData == 0)
            {
                //  we don't have data as the first column(s), so let's look for some
                List<string> dataLabel = new List<string>();
                foreach (DataColumn dc in data.Columns)
                {
                    if (dc.ColumnName.ToUpper().StartsWith("DATA"))
                    {
                        // Every column whose name starts with DATA is renamed, even a non-numeric
                        // one, so it cannot collide with the new DATA1..n names given below.
                        string oldCol = "TEMPORARY_" + dc.ColumnName;
                        dc.ColumnName = oldCol;
                        if (HSIADO.IsNumericType(dc.DataType))
                        {
                            dataLabel.Add(oldCol);
                            if (dc.DataType != typeof(double))
                                col2Convert.Add(oldCol);
                        }
                    }
                }
                numData = dataLabel.Count;
                if (numData > 0)
                {
                    int j = 1;
                    // The numeric columns are renumbered in ordinal string order of their names,
                    // so for example TEMPORARY_DATA10 sorts before TEMPORARY_DATA2.
                    dataLabel.Sort();
                    foreach (string dl in dataLabel)
                    {
                        data.Columns[dl].ColumnName = "DATA" + j.ToString();
                        j++;
                    }
                }
            }
            if (numData == 0)
            {
                //  we don't have any usable data, we'll have to create a new column of sentinel data
                data.Columns.Add("DATA1", typeof(double));
                numData = 1;
            }
            //  convert data columns to doubles just in case
            if (col2Convert.Count > 0)
            {
                foreach (string colName in col2Convert)
                    HSIADO.ConvertColToDouble(data, colName);
            }

            //  decide where the number of items in the subgroup is located, try to find a number in this column
            fName = VDataColumn.SUBSIZE.ToString();

            if (data.Columns.Contains(fName) && data.Columns[fName].DataType != typeof(int) 
                && HSIADO.IsNumericType(data.Columns[fName].DataType))
                HSIADO.ConvertColToInt(data, fName);
            if (data.Columns.Contains(fName) && (data.Columns[fName].DataType == typeof(int)))
            {
                if (data.Rows.Count == 0)
                    subS = 0;
                else
                {
                    try
                    {
                        // Max skips DBNull values and fails to convert only when all sizes are
                        // empty, so any empty size is sent to the catch below, which fills each
                        // empty size from the last present value index and tries again.
                        if (data.Select(fName + " IS NULL").Length > 0)
                            throw new InvalidCastException();
                        subS = Convert.ToInt32(data.Compute("Max(" + fName + ")", ""));
                    }
                    catch (Exception)
                    {
                        //  we didn't have DBNull values for the subsize where we expcted them, let's go fill them in..
                        foreach (DataRow dr in data.Rows)
                        {
                            if (!(dr[fName] is DBNull)) continue;
                            int numData2 = 0;
                            for (int k = 1; k <= numData; k++)
                            {
                                if (!(dr["DATA" + k.ToString()] is DBNull)) numData2 = k;
                            }
                            // A row with no values still gets a size of 1, so no subgroup ends up
                            // with size 0.
                            if (numData2 == 0) numData2 = 1;
                            dr[fName] = numData2;
                        }
                        subS = Convert.ToInt32(data.Compute("Max(" + fName + ")", ""));
                    }
                }
                // Stated sizes larger than the number of DATA columns are capped, so later DATA
                // loops never read a column that does not exist.
                if (subS > numData)
                {
                    foreach (DataRow dr in data.Rows)
                    {
                        //  set all rows with more numData to equal numData
                        if (!(dr[fName] is DBNull) && Convert.ToInt32(dr[fName]) > numData)
                            dr[fName] = numData;
                    }
                    subS = numData;
                }
            }
            else
            {
                if (data.Columns.Contains(fName))
                    data.Columns[fName].ColumnName = "OLD_" + fName;
                data.Columns.Add(fName, typeof(int));
                foreach (DataRow dr in data.Rows)
                {
                    int numData2 = 0;
                    //  go through from valData to valData + numData, find out how many non-DBNull values there are, make it equal that.
                    //   I defer to this scheme because if we add too many subgroups (like, by accident), we can just 
                    //   filter them our by setting the outlier column.  The other case, is too few data, very bad because
                    //   we dumped all the extra data in there for a reason.
                    //
                    for (int j = 1; j <= numData; j++)
                    {
                        // The size is the index of the last present value, not the number of
                        // present values, so gaps inside a row still count toward the size.
                        if (!(dr["DATA" + j.ToString()] is DBNull)) numData2 = j;
                    }

                    // if we don't have data, cannot have an actual size, or a fixed size.
                    if (numData2 == 0 && numData > 0)
                        numData2 = 1;

                    dr[fName] = numData2;
                }
                subS = Convert.ToInt32(data.Compute("Max(" + fName + ")", ""));
            }
            return subS;
        }

    }
}
