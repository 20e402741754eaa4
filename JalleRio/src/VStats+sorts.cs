/*
 * Derives the distribution, order, count and date statistics of a VStats object from its data
 * table and writes each one through setStat, with NA objects standing for values that cannot be
 * computed. calcNormality sums central moments of the non-outlier readings, sets skewness and
 * kurtosis, and either treats the data as normal or builds a NonNormal fit kept in aNN.
 * calcPredicted then reads Distribution and aNN, so it must run after calcNormality.
 * calcValueSort, calcSubgroupSort and calcRangeSort gather individual readings, subgroup X-bar
 * values or range-type values into a list and share calcInOut to count them against pairs of
 * limits. calcRetrievalDates finds a date column and records the earliest and latest retrieval
 * times.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;

namespace JalleRio
{
  public partial class VStats : Statistics.IStats
  {
    /// <summary>
    /// Computes moment-based skewness and excess kurtosis from the readings of rows whose Outlier
    /// is 0. It grades each with skewOK and kurtOK, then picks a normal or a fitted non-normal
    /// distribution unless the retrieval setting forces one.
    /// </summary>
    private void calcNormality()
    {
      if (isDbl(VStatItem.Mean))
      {
        string asSubSize = VDataColumn.ActualSubSize.ToString();
        string dataStr = VDataColumn.DATA1.ToString();
        // Removing the last character of the first data column's name leaves the shared prefix, so
        // reading ic of a row lives in the column named prefix plus ic.
        dataStr = dataStr.Substring(0, dataStr.Length - 1);

        // sum squared, sum cubed, sum quarted
        double Mean = cDbl(VStatItem.Mean);
        double vx;
        double sumsq = 0.0;
        double sumcub = 0.0;
        double sumquar = 0.0;

        // Stays true unless a curve fit succeeds; only then are the fitted-parameter statistics
        // kept instead of being reset to NA at the end.
        bool calcNonNormal = true;
        // Cleared before any path is chosen, so calcPredicted, which tests aNN for null, only sees
        // a fit made by this run.
        aNN = null;

        DataRow[] rows = data.Select(VDataColumn.Outlier.ToString() + " = 0");
        foreach (DataRow row in rows)
        {
          // Each row is read up to its own actual subgroup size, and cells holding anything other
          // than a double, such as DBNull, are skipped.
          int subsize = (int)row[asSubSize];
          for (int ic = 1; ic <= subsize; ic++)
          {
            if (row[dataStr + ic.ToString()] is double)
            {
              // Deviations are taken from the already computed Mean statistic. For readings 1, 2,
              // 3 with mean 2, the deviations -1, 0, 1 give sums of 2, 0 and 2 for the squared,
              // cubed and fourth powers.
              vx = Convert.ToDouble(row[dataStr + ic.ToString()]) - Mean;
              sumsq += Math.Pow(vx, 2.0);
              sumcub += Math.Pow(vx, 3.0);
              sumquar += Math.Pow(vx, 4.0);
            }
          }
        }

        // A zero sum of squares means there are no readings or all of them equal the mean, which
        // would divide by zero below. That case is reported as Distribution 1 with NA moments.
        if (sumsq > 0.0)
        {
          // The count used in the moment formulas is the GoodValues statistic, not a count made in
          // the loop above.
          int inc = (int)StatValue(VStatItem.GoodValues);

          // calculate skewness and kurtois
          double skew = Math.Sqrt(inc) * sumcub / Math.Sqrt(Math.Pow(sumsq, 3.0));
          double kurt = (inc * sumquar / Math.Pow(sumsq, 2.0)) - 3.0;

          setStat(VStatItem.Skewness, skew);
          setStat(VStatItem.Kurtosis, kurt);

          if (skewOK(skew))
            setStat(VStatItem.SkewOK, Properties.Resources.Pass);
          else
            setStat(VStatItem.SkewOK, Properties.Resources.Fail);

          if (kurtOK(kurt))
            setStat(VStatItem.KurtOK, Properties.Resources.Pass);
          else
            setStat(VStatItem.KurtOK, Properties.Resources.Fail);

          bool normalDist;

          // A forced setting overrides the tests. Any other value uses the Pass/Fail results just
          // stored, so both SkewOK and KurtOK must pass for the data to be treated as normal.
          switch (StatStr(VStatItem.Retr_ForceDistribution))
          {
            case var s when s == StatsStr.ForceNormal: normalDist = true; break;
            case var s when s == StatsStr.ForceNonNormal: normalDist = false; break;
            default:
              normalDist = StatStr(VStatItem.KurtOK) == Properties.Resources.Pass && StatStr(VStatItem.SkewOK) == Properties.Resources.Pass;
              break;
          }

          if (normalDist)
          {
            // data appears to be from normal distribution
            setStat(VStatItem.Distribution, 1);
            setStat(VStatItem.SpreadUsed, StatsStr.Calculated);
          }
          else
          {
            // calculate nonormal distribution from first four moments
            // limit number of slices based on retrieval setting
            int slcLimit = 0;
            // When the retrieval flag is set the fit is limited to 4096 slices; zero is passed
            // otherwise.
            if (Convert.ToBoolean(StatValue(VStatItem.Retr_NonNormalLimitSlices)))
              slcLimit = 4096;

            // The count, the three moment sums and the options' progress handler go into
            // NonNormal.
            aNN = new NonNormal(inc, sumsq, sumcub, sumquar, slcLimit, options.NNCalcEventHandler);

            int curveType = aNN.CurveType();
            setStat(VStatItem.Distribution, curveType);
            // Only curve types 4, 7, 8 and 9 store the fitted A1, A2, M1, M2 and area and mark the
            // spread as FittedCurve. Every other type falls back to the observed spread and leaves
            // those parameters to be set to NA below, though aNN is still kept for calcPredicted.
            switch (curveType)
            {
              case 4: 
              case 7:
              case 8: 
              case 9:
                setStat(VStatItem.A1, aNN.A1());
                setStat(VStatItem.A2, aNN.A2());
                setStat(VStatItem.M1, aNN.M1());
                setStat(VStatItem.M2, aNN.M2());
                setStat(VStatItem.NonNormalArea, aNN.Area(), new NA());
                setStat(VStatItem.SpreadUsed, StatsStr.FittedCurve);
                calcNonNormal = false;
                break;
              default: setStat(VStatItem.SpreadUsed, StatsStr.Observed); break;            
            }

            // When a progress handler was supplied, the object it is bound to is cast to
            // INNCalcListener and told the fit is finished. A handler whose target does not
            // implement that interface makes the cast throw InvalidCastException.
            if (options.NNCalcEventHandler != null)
            {
              INNCalcListener frmPSW = (INNCalcListener)options.NNCalcEventHandler.Target;
              frmPSW.Finish();
            }                  
          }
        }
        else
        {
          setStat(VStatItem.Distribution, 1);
          setStat(VStatItem.Skewness, new NA());
          setStat(VStatItem.Kurtosis, new NA());
          setStat(VStatItem.SpreadUsed, new NA());
        }
        
        // Reached by the normal path, the zero-spread path and unfitted curve types.
        if (calcNonNormal)
        {
          setStat(VStatItem.A1, new NA());
          setStat(VStatItem.A2, new NA());
          setStat(VStatItem.M1, new NA());
          setStat(VStatItem.M2, new NA());
          setStat(VStatItem.NonNormalArea, new NA());
        }
      }
      else
      {
        // Without a numeric Mean none of the derived statistics can be computed. All of them,
        // including the Z values this method does not compute itself, are cleared to NA here.
        setStat(VStatItem.Distribution, new NA());
        setStat(VStatItem.A1, new NA());
        setStat(VStatItem.A2, new NA());
        setStat(VStatItem.KurtOK, new NA());
        setStat(VStatItem.Kurtosis, new NA());
        setStat(VStatItem.M1, new NA());
        setStat(VStatItem.M2, new NA());
        setStat(VStatItem.NonNormalArea, new NA());
        setStat(VStatItem.Skewness, new NA());
        setStat(VStatItem.SkewOK, new NA());
        setStat(VStatItem.SpreadUsed, new NA());
        setStat(VStatItem.Zl, new NA());
        setStat(VStatItem.ZlF, new NA());
        setStat(VStatItem.ZlNN, new NA());
        setStat(VStatItem.ZlR, new NA());
        setStat(VStatItem.Zu, new NA());
        setStat(VStatItem.ZuF, new NA());
        setStat(VStatItem.ZuNN, new NA());
        setStat(VStatItem.ZuR, new NA());
      }
    }

    /// <summary>
    /// Finds a date column in the data and stores its latest and earliest values as longs, plus the
    /// date and time parts of each. Every value stays NA when the table is empty or no column is
    /// found.
    /// </summary>
    private void calcRetrievalDates()
    {
      bool b = false;
      bool isNumeric = false;
      object maxDate = new NA(), minDate = new NA();
      string dtCol = VDataColumn.DATETIME.ToString();

      // *************************************************************
      //
      // column may come with database name, and the exact case may
      // or may not exist. First look for it exactly, and if we don't
      // find it, then perform a more extensive search.

      if (data.Rows.Count > 0)
      {
        // Only the first row is sampled to decide the column's kind: an integer above 999 marks a
        // numeric date column, otherwise the text must parse as a DateTime.
        if (data.Columns.Contains(dtCol))
        {
          string str = data.Rows[0][dtCol].ToString();
          long val = 0;
          if (long.TryParse(str, out val) && val > 999)
          {
            // unsigned long number - assume date
            isNumeric = true;
            b = true;
          }
          else
          {
            DateTime dtVal;
            if (DateTime.TryParse(str, out dtVal))
              b = true; // date column
          }
        }

        // The second pass compares names ignoring case. Once a column's first value passes the
        // same test, the column's own spelling of the name is adopted.
        if (!b)
        {
          // first loop though and look for a column that's an "exact" match
          foreach (DataColumn column in data.Columns)
          {
            if (column.ColumnName.ToUpper() == dtCol.ToUpper())
            {
              string str = data.Rows[0][dtCol].ToString();
              long val = 0;
              if (long.TryParse(str, out val) && val > 999)
              {
                // unsigned long number - assume date
                isNumeric = true;
                b = true;
              }
              else
              {
                DateTime dtVal;
                if (DateTime.TryParse(str, out dtVal))
                  b = true; // date column
              }

              if (b)
              {
                dtCol = column.ColumnName;
                break;
              }
            }
          }
        }

        // no suitable column found yet
        if (!b)
        {
          // As a last resort, a column is taken only when exactly one column's first-row value
          // parses as a DateTime. None or several such columns leave the dates as NA.
          int ctCheck = 0;
          DateTime d;
          string col = string.Empty;

          foreach (DataColumn column in data.Columns)
          {
            if (DateTime.TryParse(data.Rows[0][column.ColumnName].ToString(), out d))
            {
              ctCheck += 1;
              col = column.ColumnName;
            }
          }
          if (ctCheck == 1)
          {
            b = true;
            dtCol = col;
          }
        }
      }

      if (b)
      {
        // For numeric columns DataTable.Compute finds the extremes, and DatabaseDateStrToLong
        // turns each result's text into the long date form.
        if (isNumeric)
        {
          object objMax = data.Compute("Max(" + dtCol + ")", "");
          maxDate = DRANERELStrings.DatabaseDateStrToLong(objMax.ToString());
   
          objMax = data.Compute("Min(" + dtCol + ")", "");
          minDate = DRANERELStrings.DatabaseDateStrToLong(objMax.ToString());
        }
        else
        {
          // Starting the high mark at MinValue and the low mark at MaxValue lets the first parsed
          // row set both; rows whose text does not parse are skipped.
          DateTime dtHigh = DateTime.MinValue;
          DateTime dtLow = DateTime.MaxValue;

          DateTime dt;
          foreach (DataRow row in data.Rows)
          {
            if (DateTime.TryParse(row[dtCol].ToString(), out dt))
            {
              if (dt > dtHigh)
                dtHigh = dt;
              if (dt < dtLow)
                dtLow = dt;
            }
            // The stored results are refreshed on each row, so they hold the extremes found so
            // far, and they stay NA if no row ever parses.
            if (dtHigh > DateTime.MinValue)
              maxDate = DRANERELStrings.DateToLong(dtHigh); 
            if (dtLow < DateTime.MaxValue)
              minDate = DRANERELStrings.DateToLong(dtLow); 
          }
        }
      }
      setStat(VStatItem.HighDateTimeRetrieved, maxDate);
      setStat(VStatItem.LowDateTimeRetrieved, minDate);

      // A long is turned back into a DateTime. The date is written in the current culture's short
      // date pattern, and the time is written by TimeToI using the Retr_ShowTime setting.
      if (maxDate is long)
      {
        DateTime dtVal = DRANERELStrings.LongToDate(Convert.ToInt64(maxDate));
        setStat(VStatItem.HighDateRetrieved, dtVal.ToString("d"));
        setStat(VStatItem.HighTimeRetrieved, DRANERELStrings.TimeToI(dtVal, cInt(VStatItem.Retr_ShowTime)));
      }
      else
      {
        setStat(VStatItem.HighDateRetrieved, new NA());
        setStat(VStatItem.HighTimeRetrieved, new NA());
      }

      if (minDate is long)
      {
        DateTime dtVal = DRANERELStrings.LongToDate(Convert.ToInt64(minDate));
        setStat(VStatItem.LowDateRetrieved, dtVal.ToString("d"));
        setStat(VStatItem.LowTimeRetrieved, DRANERELStrings.TimeToI(dtVal, cInt(VStatItem.Retr_ShowTime)));
      }
      else
      {
        setStat(VStatItem.LowDateRetrieved, new NA());
        setStat(VStatItem.LowTimeRetrieved, new NA());
      }
    }

    // predictions should be calculated after calcNormality routine
    private void calcPredicted()
    {
      // Both percentages come back as double or NA. The normal path delegates to normalPredictions
      // and the non-normal path to the fit left in aNN, with NA when calcNormality made no fit.
      object AboveLimPredPct, BelowLimPredPct;

      if (StatStr(VStatItem.Distribution) == StatsStr.Normal)
        normalPredictions(out AboveLimPredPct, out BelowLimPredPct);
      else
      {
        // non-normal
        object objINDUS = StatValue(VStatItem.Std_INDUS);
        // The upper and lower specification limits and the mean are passed as raw stat objects,
        // which may be NA.
        object objINDLS = StatValue(VStatItem.Std_INDLS);
        object objMean = StatValue(VStatItem.Mean);

        if (aNN == null)
        {
          AboveLimPredPct = new NA();
          BelowLimPredPct = new NA();
        }
        else
          aNN.Predictions(out AboveLimPredPct, out BelowLimPredPct, objINDUS, objINDLS, objMean);
      }

      setStat(VStatItem.AboveSpecPredPct, AboveLimPredPct);
      setStat(VStatItem.BelowSpecPredPct, BelowLimPredPct);

      // The derived totals need at least one side. A missing side is counted as 0%, so the outside
      // total is just the other side.
      if (AboveLimPredPct is double || BelowLimPredPct is double)
      {
        // Converting a percent to parts per million multiplies by 10000, since 1% is 10000 ppm;
        // 0.25% becomes 2500.
        if (AboveLimPredPct is double)
          setStat(VStatItem.AboveSpecPredPPM, Convert.ToInt32(Convert.ToDouble(AboveLimPredPct) * 10000));
        else
        {
          AboveLimPredPct = 0.0;
          setStat(VStatItem.AboveSpecPredPPM, new NA());
        }

        if (BelowLimPredPct is double)
          setStat(VStatItem.BelowSpecPredPPM, Convert.ToInt32(Convert.ToDouble(BelowLimPredPct) * 10000));
        else
        {
          BelowLimPredPct = 0.0;
          setStat(VStatItem.BelowSpecPredPPM, new NA());
        }

        // Outside is above plus below, and inside is its complement to 100%. For example, 0.3%
        // above and 0.2% below give 0.5% outside (5000 ppm) and 99.5% inside (995000 ppm).
        double outsidePct = Convert.ToDouble(AboveLimPredPct) + Convert.ToDouble(BelowLimPredPct);
        setStat(VStatItem.OutsideSpecPredPct, outsidePct);
        setStat(VStatItem.OutsideSpecPredPPM, Convert.ToInt32(outsidePct * 10000));

        setStat(VStatItem.InsideSpecPredPct, 100 - outsidePct);
        setStat(VStatItem.InsideSpecPredPPM, Convert.ToInt32((100 - outsidePct) * 10000));

        // Expected counts scale the percentages by GoodValues/100, so with 200 good values, 0.5%
        // outside predicts 1.0 value outside. These counts are doubles and are not rounded.
        if (isInt(VStatItem.GoodValues))
        {
          double calc = cDbl(VStatItem.GoodValues) / 100;
          setStat(VStatItem.CountAboveSpecPred, Convert.ToDouble(AboveLimPredPct) * calc);
          setStat(VStatItem.CountBelowSpecPred, Convert.ToDouble(BelowLimPredPct) * calc);
          setStat(VStatItem.CountInsideSpecPred, (100 - outsidePct) * calc);
          setStat(VStatItem.CountOutsideSpecPred, outsidePct * calc);
        }
        else
        {
          setStat(VStatItem.CountAboveSpecPred, new NA());
          setStat(VStatItem.CountBelowSpecPred, new NA());
          setStat(VStatItem.CountInsideSpecPred, new NA());
          setStat(VStatItem.CountOutsideSpecPred, new NA());
        }
      }
      else
      {
        setStat(VStatItem.InsideSpecPredPct, new NA());
        setStat(VStatItem.OutsideSpecPredPct, new NA());
        setStat(VStatItem.AboveSpecPredPPM, new NA());
        setStat(VStatItem.BelowSpecPredPPM, new NA());
        setStat(VStatItem.InsideSpecPredPPM, new NA());
        setStat(VStatItem.OutsideSpecPredPPM, new NA());
        setStat(VStatItem.CountAboveSpecPred, new NA());
        setStat(VStatItem.CountBelowSpecPred, new NA());
        setStat(VStatItem.CountInsideSpecPred, new NA());
        setStat(VStatItem.CountOutsideSpecPred, new NA());
      }
    }

    /// <summary>
    /// Gathers every numeric reading of rows whose Outlier is 0 into one list. From it the method
    /// sets median, mode and quartiles, plus counts and shares against the specification limits and
    /// the individual gate limits.
    /// </summary>
    private void calcValueSort()
    {
      List<double> list = new List<double>();

      if (data.Rows.Count > 0)
      {
        // The widest subgroup over all rows bounds the column scan, and cells past a row's own
        // size are added only if they hold a double. The (int) cast unboxes the Compute result, so
        // the ActualSubSize column must hold Int32 values.
        object objSubSize = data.Compute("Max(" + VDataColumn.ActualSubSize.ToString() + ")", "");
        int subsize = (int)objSubSize;

        string dataStr = VDataColumn.DATA1.ToString();
        dataStr = dataStr.Substring(0, dataStr.Length - 1);

        string outlier = VDataColumn.Outlier.ToString();
        DataRow[] rows = data.Select(outlier + " = 0");
        foreach (DataRow row in rows)
        {
          for (int ic = 1; ic <= subsize; ic++)
          {
            if (row[dataStr + ic.ToString()] is double)
              list.Add(Convert.ToDouble(row[dataStr + ic.ToString()]));
          }
        }
      }

      int goodValues = list.Count;
      // With no readings, every order and spec statistic is NA.
      if (goodValues == 0)
      {
        setStat(VStatItem.Median, new NA());
        setStat(VStatItem.Mode, new NA());
        setStat(VStatItem.FirstQuartile, new NA());
        setStat(VStatItem.ThirdQuartile, new NA());
        setStat(VStatItem.CountAboveSpec, new NA());
        setStat(VStatItem.CountBelowSpec, new NA());
        setStat(VStatItem.CountInsideSpec, new NA());
        setStat(VStatItem.CountOutsideSpec, new NA());
        setStat(VStatItem.AboveSpecPct, new NA());
        setStat(VStatItem.BelowSpecPct, new NA());
        setStat(VStatItem.InsideSpecPct, new NA());
        setStat(VStatItem.OutsideSpecPct, new NA());
        setStat(VStatItem.AboveSpecPPM, new NA());
        setStat(VStatItem.BelowSpecPPM, new NA());
        setStat(VStatItem.InsideSpecPPM, new NA());
        setStat(VStatItem.OutsideSpecPPM, new NA());
        setStat(VStatItem.AboveLowerSpecPct, new NA());
        setStat(VStatItem.BelowUpperSpecPct, new NA());
        setStat(VStatItem.AboveIndLimPct, new NA());
        setStat(VStatItem.BelowIndLimPct, new NA());
        setStat(VStatItem.InsideIndLimPct, new NA());
        setStat(VStatItem.OutsideIndLimPct, new NA());
        setStat(VStatItem.AboveLowerIndLimPct, new NA());
        setStat(VStatItem.BelowUpperIndLimPct, new NA());
        setStat(VStatItem.CountAboveIndLim, new NA());
        setStat(VStatItem.CountBelowIndLim, new NA());
        setStat(VStatItem.CountInsideIndLim, new NA());
        setStat(VStatItem.CountOutsideIndLim, new NA());
      }
      else
      {
        object objHigh, objLow, objIn, objOut;

        // A single reading is its own median and mode; quartiles need more than three readings.
        if (list.Count == 1)
        {
          setStat(VStatItem.Median, list[0]);
          setStat(VStatItem.Mode, list[0]);
          setStat(VStatItem.FirstQuartile, new NA());
          setStat(VStatItem.ThirdQuartile, new NA());
        }
        else
        {
          list.Sort();
          // W is the upper middle index. Four sorted values give W = 2, and the median is the mean
          // of list[1] and list[2]; five values give W = 2, and the median is list[2].
          int W = list.Count / 2;
          if (list.Count % 2 == 0)
            setStat(VStatItem.Median, (list[W] + list[W - 1]) / 2);
          else
            setStat(VStatItem.Median, list[W]);

          setStat(VStatItem.Mode, calcMode(list));
          if (list.Count > 3)
          {
            // Quartile positions are (n+1)/4 and 3(n+1)/4, rounded by Convert.ToInt32 to the
            // nearest integer with ties to even, then made zero-based. For n = 4, 1.25→1 and
            // 3.75→4 give indexes 0 and 3; for n = 5, 1.5→2 and 4.5→4 give indexes 1 and 3.
            int fqdex = Convert.ToInt32((double)(list.Count + 1) / 4.0) - 1;
            int tqdex = Convert.ToInt32((double)(3 * (list.Count + 1)) / 4.0) - 1;
            setStat(VStatItem.FirstQuartile, list[fqdex]);
            setStat(VStatItem.ThirdQuartile, list[tqdex]);
          }
          else
          {
            setStat(VStatItem.FirstQuartile, new NA());
            setStat(VStatItem.ThirdQuartile, new NA());
          }
        }

        // Counts readings against the upper and lower specification limits. Any side whose limit
        // is not a double comes back NA, and its shares follow as NA.
        calcInOut(list, StatValue(VStatItem.Std_INDUS), StatValue(VStatItem.Std_INDLS), out objHigh, out objLow, out objIn, out objOut);
        setStat(VStatItem.CountAboveSpec, objHigh);
        setStat(VStatItem.CountBelowSpec, objLow);
        setStat(VStatItem.CountInsideSpec, objIn);
        setStat(VStatItem.CountOutsideSpec, objOut);

        if (objHigh is int)
        {
          // Shares divide by the number of readings. For example, 3 of 400 above gives 0.0075,
          // stored as 0.75%, 7500 ppm, and 99.25% below the upper limit.
          double val = Convert.ToDouble(objHigh) / list.Count;
          setStat(VStatItem.AboveSpecPct, val * 100);
          setStat(VStatItem.AboveSpecPPM, Convert.ToInt32(val * 1000000.0));
          setStat(VStatItem.BelowUpperSpecPct, (1 - val) * 100);
        }
        else
        {
          setStat(VStatItem.AboveSpecPct, new NA());
          setStat(VStatItem.AboveSpecPPM, new NA());
          setStat(VStatItem.BelowUpperSpecPct, new NA());
        }

        if (objLow is int)
        {
          double val = Convert.ToDouble(objLow) / list.Count;
          setStat(VStatItem.BelowSpecPct, val * 100);
          setStat(VStatItem.BelowSpecPPM, Convert.ToInt32(val * 1000000.0));
          setStat(VStatItem.AboveLowerSpecPct, (1 - val) * 100);
        }
        else
        {
          setStat(VStatItem.BelowSpecPct, new NA());
          setStat(VStatItem.BelowSpecPPM, new NA());
          setStat(VStatItem.AboveLowerSpecPct, new NA());
        }

        if (objIn is int)
        {
          double val = Convert.ToDouble(objIn) / list.Count;
          setStat(VStatItem.InsideSpecPct, val * 100);
          setStat(VStatItem.InsideSpecPPM, Convert.ToInt32(val * 1000000.0));
        }
        else
        {
          setStat(VStatItem.InsideSpecPct, new NA());
          setStat(VStatItem.InsideSpecPPM, new NA());
        }

        if (objOut is int)
        {
          double val = Convert.ToDouble(objOut) / list.Count;
          setStat(VStatItem.OutsideSpecPct, val * 100);
          setStat(VStatItem.OutsideSpecPPM, Convert.ToInt32(val * 1000000.0));
        }
        else
        {
          setStat(VStatItem.OutsideSpecPct, new NA());
          setStat(VStatItem.OutsideSpecPPM, new NA());
        }

        // Individual X Gates
        calcInOut(list, StatValue(VStatItem.Std_INDUG), StatValue(VStatItem.Std_INDLG), out objHigh, out objLow, out objIn, out objOut);
        setStat(VStatItem.CountAboveIndLim, objHigh);
        setStat(VStatItem.CountBelowIndLim, objLow);
        setStat(VStatItem.CountInsideIndLim, objIn);
        setStat(VStatItem.CountOutsideIndLim, objOut);

        // The gate shares mirror the spec shares but have no ppm values.
        if (objHigh is int)
        {
          double val = Convert.ToDouble(objHigh) / list.Count;
          setStat(VStatItem.AboveIndLimPct, val * 100);
          setStat(VStatItem.BelowUpperIndLimPct, (1 - val) * 100);
        }
        else
        {
          setStat(VStatItem.AboveIndLimPct, new NA());
          setStat(VStatItem.BelowUpperIndLimPct, new NA());
        }

        if (objLow is int)
        {
          double val = Convert.ToDouble(objLow) / list.Count;
          setStat(VStatItem.BelowIndLimPct, val * 100);
          setStat(VStatItem.AboveLowerIndLimPct, (1 - val) * 100);
        }
        else
        {
          setStat(VStatItem.BelowIndLimPct, new NA());
          setStat(VStatItem.AboveLowerIndLimPct, new NA());
        }

        if (objIn is int)
        {
          double val = Convert.ToDouble(objIn) / list.Count;
          setStat(VStatItem.InsideIndLimPct, val * 100);
        }
        else
        {
          setStat(VStatItem.InsideIndLimPct, new NA());
        }

        if (objOut is int)
        {
          double val = Convert.ToDouble(objOut) / list.Count;
          setStat(VStatItem.OutsideIndLimPct, val * 100);
        }
        else
        {
          setStat(VStatItem.OutsideIndLimPct, new NA());
        }
      }
    }

    /// <summary>
    /// Collects the numeric X-bar of each selected row and counts those values against the control
    /// limits, the subgroup gates, the target and bands at two and one standard deviations.
    /// </summary>
    private void calcSubgroupSort()
    {
      List<double> list = new List<double>();

      if (data.Rows.Count > 0)
      {
        string xbart = VDataColumn.XBar.ToString();
        string outlier = VDataColumn.Outlier.ToString();
        // Keeps rows whose Outlier is above -1, a wider set than the Outlier = 0 filter used for
        // individual readings.
        DataRow[] rows = data.Select(outlier + " > -1");

        foreach (DataRow row in rows)
        {
          if (row[xbart] is double)
            list.Add(Convert.ToDouble(row[xbart]));
        }
      }

      int goodValues = list.Count;
      if (goodValues == 0)
      {
        setStat(VStatItem.CountAboveControl, new NA());
        setStat(VStatItem.CountBelowControl, new NA());
        setStat(VStatItem.CountInsideControl, new NA());
        setStat(VStatItem.CountOutsideControl, new NA());
        setStat(VStatItem.AboveControlPct, new NA());
        setStat(VStatItem.BelowControlPct, new NA());
        setStat(VStatItem.InsideControlPct, new NA());
        setStat(VStatItem.OutsideControlPct, new NA());
        setStat(VStatItem.AboveGatePct, new NA());
        setStat(VStatItem.BelowGatePct, new NA());
        setStat(VStatItem.InsideGatePct, new NA());
        setStat(VStatItem.OutsideGatePct, new NA());
        setStat(VStatItem.CountAboveTarget, new NA());
        setStat(VStatItem.CountBelowTarget, new NA());
        setStat(VStatItem.AboveTargetPct, new NA());
        setStat(VStatItem.BelowTargetPct, new NA());
        setStat(VStatItem.Inside1SDPct, new NA());
        setStat(VStatItem.Inside2SDPct, new NA());
        setStat(VStatItem.AboveLowerGatePct, new NA());
        setStat(VStatItem.BelowUpperGatePct, new NA());
        setStat(VStatItem.XBarAllInsideControl, new NA());
        setStat(VStatItem.CountAboveGate, new NA());
        setStat(VStatItem.CountBelowGate, new NA());
        setStat(VStatItem.CountInsideGate, new NA());
        setStat(VStatItem.CountOutsideGate, new NA());
        setStat(VStatItem.CountInside1SD, new NA());
        setStat(VStatItem.CountInside2SD, new NA());
      }
      else
      {
        if (list.Count > 1)
          list.Sort();

        // Control Limits
        object objHigh, objLow, objIn, objOut;
        calcInOut(list, StatValue(VStatItem.UCLx), StatValue(VStatItem.LCLx), out objHigh, out objLow, out objIn, out objOut);
        setStat(VStatItem.CountAboveControl, objHigh);
        setStat(VStatItem.CountBelowControl, objLow);
        setStat(VStatItem.CountInsideControl, objIn);
        setStat(VStatItem.CountOutsideControl, objOut);

        if (objHigh is int)
        {
          double val = Convert.ToDouble(objHigh) / list.Count;
          setStat(VStatItem.AboveControlPct, val * 100);
        }
        else
        {
          setStat(VStatItem.AboveControlPct, new NA());
        }

        if (objLow is int)
        {
          double val = Convert.ToDouble(objLow) / list.Count;
          setStat(VStatItem.BelowControlPct, val * 100);
        }
        else
        {
          setStat(VStatItem.BelowControlPct, new NA());
        }

        if (objIn is int)
        {
          double val = Convert.ToDouble(objIn) / list.Count;
          setStat(VStatItem.InsideControlPct, val * 100);
        }
        else
        {
          setStat(VStatItem.InsideControlPct, new NA());
        }

        if (objOut is int)
        {
          double val = Convert.ToDouble(objOut) / list.Count;
          setStat(VStatItem.OutsideControlPct, val * 100);
          // True only when no X-bar lies beyond either control limit; NA unless at least one limit
          // was numeric.
          setStat(VStatItem.XBarAllInsideControl, ((int)objOut == 0));
        }
        else
        {
          setStat(VStatItem.OutsideControlPct, new NA());
          setStat(VStatItem.XBarAllInsideControl, new NA());
        }

        // Subgroup Gate limits
        calcInOut(list, StatValue(VStatItem.Std_SUBUG), StatValue(VStatItem.Std_SUBLG), out objHigh, out objLow, out objIn, out objOut);
        setStat(VStatItem.CountAboveGate, objHigh);
        setStat(VStatItem.CountBelowGate, objLow);
        setStat(VStatItem.CountInsideGate, objIn);
        setStat(VStatItem.CountOutsideGate, objOut);

        if (objHigh is int)
        {
          double val = Convert.ToDouble(objHigh) / list.Count;
          setStat(VStatItem.AboveGatePct, val * 100);
          setStat(VStatItem.BelowUpperGatePct, (1 - val) * 100);
        }
        else
        {
          setStat(VStatItem.AboveGatePct, new NA());
          setStat(VStatItem.BelowUpperGatePct, new NA());
        }

        if (objLow is int)
        {
          double val = Convert.ToDouble(objLow) / list.Count;
          setStat(VStatItem.BelowGatePct, val * 100);
          setStat(VStatItem.AboveLowerGatePct, (1 - val) * 100);
        }
        else
        {
          setStat(VStatItem.BelowGatePct, new NA());
          setStat(VStatItem.AboveLowerGatePct, new NA());
        }

        if (objIn is int)
        {
          double val = Convert.ToDouble(objIn) / list.Count;
          setStat(VStatItem.InsideGatePct, val * 100);
        }
        else
        {
          setStat(VStatItem.InsideGatePct, new NA());
        }

        if (objOut is int)
        {
          double val = Convert.ToDouble(objOut) / list.Count;
          setStat(VStatItem.OutsideGatePct, val * 100);
        }
        else
        {
          setStat(VStatItem.OutsideGatePct, new NA());
        }

        // Target
        calcInOut(list, StatValue(VStatItem.Std_TARGETX), StatValue(VStatItem.Std_TARGETX), out objHigh, out objLow, out objIn, out objOut);
        // Passing the target as both limits counts points strictly above and strictly below it;
        // points equal to the target count in neither.
        setStat(VStatItem.CountAboveTarget, objHigh);
        setStat(VStatItem.CountBelowTarget, objLow);

        if (objHigh is int)
        {
          double val = Convert.ToDouble(objHigh) / list.Count;
          setStat(VStatItem.AboveTargetPct, val * 100);
        }
        else
        {
          setStat(VStatItem.AboveTargetPct, new NA());
        }

        if (objLow is int)
        {
          double val = Convert.ToDouble(objLow) / list.Count;
          setStat(VStatItem.BelowTargetPct, val * 100);
        }
        else
        {
          setStat(VStatItem.BelowTargetPct, new NA());
        }

        // Limits (2 SD and 1 SD)
        object twoSDup, twoSDlow;

        // If UCLx is the mean plus three standard deviations, removing a third of the gap leaves
        // the mean plus two, so mean 10 and UCLx 13 give 12. The lower side mirrors this.
        if (isDbl(VStatItem.UCLx) && isDbl(VStatItem.Mean))
          twoSDup = cDbl(VStatItem.UCLx) - ((cDbl(VStatItem.UCLx) - cDbl(VStatItem.Mean)) / 3);
        else
          twoSDup = new NA();

        if (isDbl(VStatItem.LCLx) && isDbl(VStatItem.Mean))
          twoSDlow = cDbl(VStatItem.LCLx) + ((cDbl(VStatItem.Mean) - cDbl(VStatItem.LCLx)) / 3);
        else
          twoSDlow = new NA();

        // Only the inside count is used. If just one band limit is numeric, inside means not
        // beyond that one limit.
        calcInOut(list, twoSDup, twoSDlow, out objHigh, out objLow, out objIn, out objOut);
        setStat(VStatItem.CountInside2SD, objIn);
        if (objIn is int)
        {
          double val = Convert.ToDouble(objIn) / list.Count;
          setStat(VStatItem.Inside2SDPct, val * 100);
        }
        else
        {
          setStat(VStatItem.Inside2SDPct, new NA());
        }

        // Dividing the gap by 1.5 removes two thirds and gives the one-deviation band, so mean 10
        // and UCLx 13 give 11. A side left NA stays NA.
        if (twoSDup is double)
          twoSDup = cDbl(VStatItem.UCLx) - ((cDbl(VStatItem.UCLx) - cDbl(VStatItem.Mean)) / 1.5);
        if (twoSDlow is double)
          twoSDlow = cDbl(VStatItem.LCLx) + ((cDbl(VStatItem.Mean) - cDbl(VStatItem.LCLx)) / 1.5);

        calcInOut(list, twoSDup, twoSDlow, out objHigh, out objLow, out objIn, out objOut);
        setStat(VStatItem.CountInside1SD, objIn);
        if (objIn is int)
        {
          double val = Convert.ToDouble(objIn) / list.Count;
          setStat(VStatItem.Inside1SDPct, val * 100);
        }
        else
        {
          setStat(VStatItem.Inside1SDPct, new NA());
        }
      }
    }

    /// <summary>
    /// Collects the numeric values of the range-type column that matches the chart setting. Only
    /// the number and share of values above the range upper gate are reported.
    /// </summary>
    private void calcRangeSort()
    {
      List<double> list = new List<double>();

      if (data.Rows.Count > 0)
      {
        string colName;
        // Sigma and MovingRange charts read their own columns; any other setting reads Range.
        string chart = StatStr(VStatItem.Std_RCHART);
        if (chart == StatsStr.Sigma)
          colName = VDataColumn.Sigma.ToString();
        else if (chart == StatsStr.MovingRange)
          colName = VDataColumn.MRange.ToString();
        else
          colName = VDataColumn.Range.ToString();

        string outlier = VDataColumn.Outlier.ToString();
        DataRow[] rows = data.Select(outlier + " > -1");

        foreach (DataRow row in rows)
        {
          if (row[colName] is double)
            list.Add(Convert.ToDouble(row[colName]));
        }
      }

      int goodValues = list.Count;
      if (goodValues == 0)
      {
        setStat(VStatItem.AboveRangeGatePct, new NA());
        setStat(VStatItem.CountAboveRangeGate, new NA());
      }
      else
      {
        if (list.Count > 1)
          list.Sort();

        // Gate limits
        object objHigh, objLow, objIn, objOut;
        // The lower gate is passed so calcInOut gets both limits, but only the above count is
        // stored.
        calcInOut(list, StatValue(VStatItem.Std_RNGUG), StatValue(VStatItem.Std_RNGLG), out objHigh, out objLow, out objIn, out objOut);
        setStat(VStatItem.CountAboveRangeGate, objHigh);

        if (objHigh is int)
        {
          double val = Convert.ToDouble(objHigh) / list.Count;
          setStat(VStatItem.AboveRangeGatePct, val * 100);
        }
        else
        {
          setStat(VStatItem.AboveRangeGatePct, new NA());
        }
      }
    }

    /// <summary>
    /// Counts the list entries strictly above upper and strictly below lower; a limit that is not a
    /// double leaves its count NA. The whole list is scanned, so its order does not affect the
    /// counts.
    /// </summary>
    private void calcInOut(List<double> list, object upper, object lower, 
                           out object above, out object below, 
                           out object inside, out object outside)
    {
      // Every result starts as NA, which is what an empty list or two non-double limits return.
      above = new NA();
      below = new NA();
      inside = new NA();
      outside = new NA();

      if (list.Count > 0)
      {
        double dblVal;
        int numVal = 0;

        if (upper is double)
        {
          dblVal = Convert.ToDouble(upper);
          for (int ix = list.Count - 1; ix >= 0; ix--)
          {
            if (list[ix] > dblVal)
              numVal++;
          }
          above = numVal;
        }

        numVal = 0;
        if (lower is double)
        {
          dblVal = Convert.ToDouble(lower);
          for (int ix = 0; ix < list.Count; ix++)
          {
            if (list[ix] < dblVal)
              numVal++;
          }
          below = numVal;
        }

        // Outside adds whichever side counts exist, and inside is the rest. For 1 to 5 with upper
        // 4 and no lower limit, above is 1, below is NA, outside is 1 and inside is 4. A value
        // equal to a limit counts as inside.
        if (below is int || above is int)
        {
          int iAbove = 0, iBelow = 0;
          if (below is int)
            iBelow = (int)below;
          if (above is int)
            iAbove = (int)above;

          outside = iAbove + iBelow;
          inside = list.Count - (int)outside;
        }
      } 
    }
  }
}
