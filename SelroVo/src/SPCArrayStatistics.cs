/*
 * Computes statistics over DoubleArray or double[] data for the SPC charts: sums, means, ranges,
 * sums of squares, variance, standard deviation, medians, frequency-bin counts, normal quantiles,
 * and normal, Poisson and chi-square probabilities. Every double[] overload wraps its input in a
 * DoubleArray and delegates to the DoubleArray version. The sum and sum-of-squares routines skip
 * entries equal to rBadDataValue, and the mean and variance count only the remaining good values.
 * Variance is built from GetSSQ and GetMean, standard deviation from variance, the median and
 * binning from Sort, and the Poisson and chi-square routines from NormCDF. The only shared state
 * is the static VarUseN flag, which picks the divisor for every variance or standard deviation
 * call that does not pass one.
 */
namespace SelroVo
{
using System;

using System.Windows.Forms;


// =================================================
// SPCArrayStatistics Class
// ------------
public class SPCArrayStatistics : ChartObj
{  
    // Default Constructor
    // --------------------
    public SPCArrayStatistics()
    {
    }
    
    // ---------------
    // Clone
    // ------------
    public override object Clone()
    {
        // The class declares no instance fields, so nothing is copied into the new object.
        SPCArrayStatistics obj = new SPCArrayStatistics();
        return obj;
    }

  // -------------------------
  // GetSum
  // ---------------
  public static double GetSum(DoubleArray r)
  {
    // Starts at Double.MinValue as a not-yet-set marker, and the check below turns it into 0 when
    // an empty array never enters the loop. A leading bad value contributes 0 instead of itself
    // and later bad values are skipped, so {bad, 2, 3} sums to 5.
    double returnValue = Double.MinValue;
    int N = r.Length;
    if (N > 0)
    {
      if (r[0] == rBadDataValue)
        returnValue = 0.0;
      else
        returnValue = r[0];
      for (int i = 1; i < N; i++)
        if (r[i] != rBadDataValue)
          returnValue += r[i];
    }
    if (returnValue == Double.MinValue)
      returnValue = 0.0;
    return returnValue;
  }

  // -------------------
  // GetSum
  // -----------------
  public static double GetSum(double[] r)
  {
    // Wraps the plain array and reuses the DoubleArray overload; the other double[] overloads
    // below follow the same pattern.
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetSum(r2);
    return returnValue;
  }

  // ---------------------------
  // GetNumBad
  // --------------
  public static int GetNumBad(DoubleArray r)
  {
    // Counts entries exactly equal to rBadDataValue; GetMean and GetVariance subtract this count
    // to get the number of usable values.
    int numbad = 0;
    for (int i=0; i<r.Length; i++)
    {
      if (r[i]==rBadDataValue)
      {
              numbad ++;
      }
    }
    return numbad;
  }

  // ---------------------------
  // GetMean
  // --------------
  public static double GetMean(DoubleArray r)
  {
    double returnValue = 0.0;
    int N = r.Length;
    // Divides the sum of good values by the count of good values, so {2, bad, 4} gives 6 / 2 = 3.
    // An empty array, or one holding only bad values, returns 0 rather than dividing by zero.
    int numbad = GetNumBad(r);
    if ((N - numbad) > 0)
    {
      double Sum = GetSum(r);
      returnValue = Sum / (N-numbad);
    }
    return returnValue;
  }

  // ---------------------------
  // GetMean
  // --------------
  public static double GetMean(double[] r)
  {
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetMean(r2);
    return returnValue;
  }

  // ---------------------------
  // GetRange
  // --------------
  public static double GetRange(DoubleArray r)
  {
    // Maximum minus minimum as reported by ChartSupport; an empty array returns 0 without calling
    // either helper.
    double returnValue = 0.0;
    int N = r.Length;
    if (N > 0)
    {
      returnValue = ChartSupport.GetMaximum(r) - ChartSupport.GetMinimum(r);
    }
    return returnValue;
  }
  // ------------------
  // GetRange
  // ---------------
  public static double GetRange(double[] r)
  {
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetRange(r2);
    return returnValue;
  }

  // ---------------------------
  // GetSSQ
  // --------------
  public static double GetSSQ(DoubleArray r)
  {
    // Adds the squares of the good values only, e.g. {1, 2, bad} gives 1 + 4 = 5; GetVariance
    // pairs this with GetMean.
    double returnValue = 0.0;
    int N = r.Length;
    if (N > 0)
    {
      for (int i = 0; i < N; i++)
        if (r[i] != rBadDataValue)
        {
          returnValue += r[i] * r[i];
        }
    }
    return returnValue;
  }
  // ---------------------------
  // GetSSQ
  // ---------------
  public static double GetSSQ(double[] r)
  {
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetSSQ(r2);
    return returnValue;
  }

  // ---------------------------
  // GetStandardDeviation
  // ---------------
  public static double GetStandardDeviation(DoubleArray r)
  {
    // Square root of GetVariance(r), so the divisor follows the static VarUseN setting.
    double returnValue = Math.Sqrt(GetVariance(r));
    return returnValue;
  }
  // ---------------------------
  // GetStandardDeviation
  // ---------------
  public static double GetStandardDeviation(double[] r)
  {
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetStandardDeviation(r2);
    return returnValue;
  }

  // ---------------------------
  // GetStandardDeviation
  // ---------------
  public static double GetStandardDeviation(DoubleArray r, bool useN)
  {
    // Same as above, except that the caller chooses the divisor through useN instead of VarUseN.
    double returnValue = Math.Sqrt(GetVariance(r, useN));
    return returnValue;
  }
  // ---------------------------
  // GetStandardDeviation
  // ---------------
  public static double GetStandardDeviation(double[] r, bool useN)
  {
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetStandardDeviation(r2, useN);
    return returnValue;
  }

  // ---------------------------
  // GetVariance
  // ---------------
  public static double GetVariance(DoubleArray r, bool useN)
  {
    double sum2 = 0.0;
    double mean;
    double returnValue = 0.0;
    // useN selects the population divisor (numGood) or the sample divisor (numGood - 1). For {1,
    // 2, 3}: SSQ is 14 and the mean is 2, so 14 - 3*2*2 = 2. That gives a sample variance of 2 / 2
    // = 1 and a population variance of 2 / 3. With a single good value in sample mode N is 0 and
    // the result stays 0.
    int numGood = r.Length - GetNumBad(r);
    int N = useN ? numGood : (numGood - 1);
    if (N > 0)
    {
      sum2 = GetSSQ(r);
      mean = GetMean(r);
      // Computes sum of squares minus n·mean². Here n counts only the good values.
      // Math.Abs hides tiny negative rounding results.
      returnValue = Math.Abs((sum2- numGood*mean*mean)/N);
    }
    return returnValue;
  }

  /// <summary>
  /// Uses the shared VarUseN flag, which starts as false, so callers get the n - 1 variance unless
  /// the flag has been changed.
  /// </summary>
  public static double GetVariance(DoubleArray r)
  {
    return GetVariance(r, varUseN);
  }

  // -------------------------
  // GetVariance
  // ---------------
  public static double GetVariance(double[] r, bool useN)
  {
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetVariance(r2, useN);
    return returnValue;
  }

  // -------------------------
  // GetVariance
  // ---------------
  public static double GetVariance(double[] r)
  {
    return GetVariance(r, varUseN);
  }

  // ---------------------------
  // Sort
  // --------------
  //  sorts doubles into ascending order, supports duplicates
  public static void Sort(DoubleArray r)
  {
    // In-place comb sort: compares elements span apart and swaps out-of-order pairs. span shrinks
    // by a factor of 1.3 each pass, and the sort stops only once span is 1 and a full pass made no
    // swap.
    int    span, half, lower, upper, swapped, i;
    double a;

    //  points to the range of the array
    int range = r.Length;

    // if there is more than one value in the array sort it
    if (range > 0)
    {
      //  sets the span
      span = range;
      do
      {
        //  gets the new span
        span = (int)((float)span / 1.3);
        if (span < 1)
        {
          span = 1;
        }
        else
        {
          if (span == 9 ||
            span == 10)
          {
            span = 11;
          }
        }
        //  set as unswapped
        swapped = 0;
        // Only positions whose partner half + span lies inside the array are compared; at span 1
        // this is a plain adjacent-pair pass. A one-element array gets no comparisons and exits
        // after the first pass.
        i = range - span;
        for (half = 0;half<i;half++)
        {
          lower = half;
          upper = half + span;
          a = r[upper];
          if (a < r[lower])
          {
            r[upper] = r[lower];
            r[lower] = a;
            swapped++;
          }
        }  // for half
      }
      while (swapped !=0 || span > 1);
    }  // if (range > 0)
  }

  // ---------------------------
  // Sort
  // --------------
  //  sorts doubles into ascending or descending order, supports duplicates
  public static void Sort(DoubleArray r, bool ascending)
  {
    // Sorts a clone ascending and copies it back, reading from the far end when descending, so r
    // itself ends up reordered.
    DoubleArray r2 = (DoubleArray)r.Clone();
    Sort(r2);
    for (int i=0; i<r.Length; i++)
      if (ascending)
        r[i] = r2[i];
      else
        r[i] = r2[r2.Length-i-1];
  }

  // ---------------------------
  // Sort
  // --------------
  public static void Sort(double[] r)
  {
    // Results are copied back element by element, so the caller's array ends up reordered whether
    // or not the DoubleArray keeps its own copy.
    DoubleArray r2 = new DoubleArray(r);
    Sort(r2);
    for (int i=0; i<r.Length; i++)
      r[i] = r2[i];
  }

  // ---------------------------
  // Sort
  // --------------
  public static void Sort(double[] r, bool ascending)
  {
    DoubleArray r2 = new DoubleArray(r);
    Sort(r2);
    for (int i=0; i<r.Length; i++)
      if (ascending)
        r[i] = r2[i];
      else
        r[i] = r2[r2.Length-i-1];
  }

  //  Returns the median of the given array
  // ---------------------------
  // GetMedian
  // --------------
  public static double GetMedian(DoubleArray r)
  {
    double returnValue = 0.0;
    int tempdodd;
    int tempCount = 0;
    int N = r.Length;
    if (N > 0)
    {
      if (N%2 != 0)
        tempdodd = 0;
      else
        tempdodd = 1;
      // Sorting a clone keeps the caller's order intact. tempCount is the lower middle index: N =
      // 5 gives 2, the middle value, and N = 4 gives 1, so indices 1 and 2 are averaged. An empty
      // array returns 0.
      DoubleArray tempx = (DoubleArray)r.Clone();
      Sort(tempx);
      tempCount = ((N + 1) / 2) - 1;
      if (tempdodd==1)  // FFIEven
        returnValue = (tempx[tempCount] + tempx[tempCount+1]) / 2.0;
      else
        returnValue = tempx[tempCount];
    }
    return returnValue;
  }

  // ---------------------------
  // GetMedian
  // --------------
  public static double GetMedian(double[] r)
  {
    DoubleArray r2 = new DoubleArray(r);
    double returnValue = GetMedian(r2);
    return returnValue;
  }

  // -----------------------------------
  // CalcFrequencyBins
  // --------------------
  public static void CalcFrequencyBins(DoubleArray datavalues, DoubleArray freqlimits,
                                       DoubleArray bins)
  {
    // n limits define n - 1 half-open bins [limit j, limit j+1), and each good value is matched by
    // a linear scan. A value that fits no bin, such as one equal to the top limit or below the
    // first, leaves the scan with j = bins.Length and is added to the last bin. Counts are added
    // onto whatever bins holds after Resize.
    DoubleArray freqvalues = (DoubleArray)datavalues.Clone();
    //  count the data into the frequency bins
    int j = 0;
    Sort(freqvalues);
    bins.Resize(freqlimits.Length - 1);
    for (int i = 0; i < freqvalues.Length; i++)
    {
      if (freqvalues[i] != rBadDataValue)
      {
        j = 0;
        do
        {
          if (freqvalues[i] >= freqlimits[j] && freqvalues[i] < freqlimits[j + 1])
          {
            break;
          }
          j++;
        }
        while (j < bins.Length);
        if (j < bins.Length)
          bins[j]++;
        else
          bins[bins.Length - 1]++;
      }
    }
  }

  // -----------------------------------
  // CalcFrequencyBins
  // --------------------
  public static void CalcFrequencyBins(DoubleArray datavalues, DoubleArray freqlimits,
                                       DoubleArray bins, double? uSpec)
  {
    DoubleArray freqvalues = (DoubleArray)datavalues.Clone();
    //  count the data into the frequency bins
    int j = 0;
    // A null uSpec turns off the boundary shift applied below, making this identical to the
    // overload above.
    bool enableLSLMatch = (uSpec == null) ? false : true;
    Sort(freqvalues);
    bins.Resize(freqlimits.Length - 1);
    for (int i = 0; i < freqvalues.Length; i++)
    {
      if (freqvalues[i] != rBadDataValue)
      {
        j = 0;
        do
        {
          if (freqvalues[i] >= freqlimits[j] && freqvalues[i] < freqlimits[j + 1])
          {
            break;
          }
          j++;
        }
        while (j < bins.Length);
        // When no bin matched, j equals bins.Length and still indexes the top limit, since
        // freqlimits has one more entry than bins. With limits {0, 5, 10} and uSpec 5, the value 5
        // matches bin 1 and moves to bin 0. With uSpec 10, the value 10 falls through to j = 2 and
        // is counted in bin 1. j > 0 keeps a match on the first limit in bin 0.
        if (enableLSLMatch && (freqvalues[i] == (double)uSpec) && ((double)uSpec == freqlimits[j]) && (j > 0))
        {
            j--;
        }
        if (j < bins.Length)
          bins[j]++;
        else
          bins[bins.Length - 1]++;
      }
    }
  }

  // -------------------------------
  // InverseNormP
  // ------------------
  public static double InverseNormP(double p)
  {
    double res;
    double t;
    double t2;
    double t3;
    double numer;
    double denom;
    double z;

    double[] ndb = { 2.515517, 0.802853, 0.010328 };
    double[] db  = { 1.432788, 0.189269, 0.001308 };

    double returnValue = 0.0;
    // Returns the standard normal quantile for probability p using a rational approximation in t =
    // sqrt(-2 ln p) with the ndb and db coefficients. p below 0.001 or above 0.999 is clamped to
    // fixed values, which also keeps Log away from zero and negative arguments.
    if (p < 0.001)
      returnValue = -3.09052;
    else if (p <= 0.5)
    {
      // Lower half: the formula yields a positive z for the tail area p, which is negated because
      // the quantile lies below 0.
      res = -2.0 * Math.Log(p);
      t   = Math.Sqrt(res);
      t2  = t * t;
      t3  = t2 * t;
      numer = ndb[0] + ndb[1] * t + ndb[2] * t2;
      denom = 1.0 + db[0] * t + db[1] * t2 + db[2] * t3;
      z   = t - numer / denom;
      returnValue = -z;
    }
    else if (p <= 0.999)
    {
      // Upper half uses symmetry, applying the same formula to the tail area 1 - p and keeping the
      // sign positive.
      res = 1.0 - p;
      res = -2.0 * Math.Log(res);
      t   = Math.Sqrt(res);
      t2  = t * t;
      t3  = t2 * t;
      numer = ndb[0] + ndb[1] * t + ndb[2] * t2;
      denom = 1.0 + db[0] * t + db[1] * t2 + db[2] * t3;
      returnValue = t - numer / denom;
    }
    else
      returnValue = 3.09052;
    return returnValue;
  }

  // -------------------------------
  // NormP
  // ------------------
  public static double NormP(double z)
  {
    double zabs;
    double returnValue = 0.0;
    double y,xnum;
    double A1 = 220.2068679123761,
           A2 = 221.2135961699311,
           A3 = 112.0792914978709,
           A4 = 33.912866078383  ,
           A5 = 6.37396220353165 ,
           A6 = 0.7003830644436881 ,
           A7 = 0.03526249659989109;

    double B1 = 440.4137358247522,
           B2 = 793.8265125199484,
           B3 = 637.3336333788311,
           B4 = 296.5642487796737,
           B5 = 86.78073220294608,
           B6 = 16.06417757920695,
           B7 = 1.755667163182642,
           B8 = 0.08838834764831845;

    double SPCARRAYSTATISTICS_CHISQ_CUTOFF = 7.071;
    double SPCARRAYSTATISTICS_SQRT_2PI = 2.506628274631001;

    // Returns the standard normal cumulative probability at z. The tail area for |z| comes from a
    // ratio of polynomials in the A and B coefficients below the 7.071 cutoff, and from a
    // continued fraction at or above it. A non-negative z then takes 1 minus that tail, and beyond
    // ±37 the result is fixed at 1 or 0.
    zabs = Math.Abs(z);
    if (z > 37.0)
    {
      returnValue = 1.0;
    }
    else
    if (z < -37.0)
    {
      returnValue = 0.0;
    }
    else
    {
      y = Math.Exp(-0.5 * zabs * zabs);
      xnum = y / SPCARRAYSTATISTICS_SQRT_2PI;
      if (zabs < SPCARRAYSTATISTICS_CHISQ_CUTOFF)
      {
        returnValue = y * ((((((A7 * zabs + A6) * zabs + A5) * zabs + A4) * zabs + A3) * zabs + A2) * zabs + A1) /
             ((((((((B8 * zabs + B7) * zabs + B6) * zabs + B5) * zabs + B4) * zabs + B3) * zabs + B2) * zabs + B1));
      }
      else
      {
        returnValue = xnum / (zabs + 1.0 / (zabs + 2.0 / (zabs + 3.0 / (zabs + 4.0 / (zabs + 0.65)))));
      }
      if (z >= 0.0)
        returnValue = 1.0 - returnValue;
    }
    return returnValue;
  }

  // -------------------------------
  // NormCDF
  // ------------------
  public static double NormCDF(double X)
  {
    double p = 0.319381530;
    double q = -0.356563782;
    double r = 1.781477937;
    double s = -1.8212515978;
    double t = 1.330274429;
    double y = 0.2316419;

    // Polynomial approximation in t1 = 1 / (1 + 0.2316419 |X|). 0.39894228 is 1/sqrt(2π), so the
    // product is the normal density times the polynomial, and zx is the lower-tail probability at
    // |X|. Negative X is mirrored as 1 - zx.
    double Z = X;
    if(X < 0)
      Z = - Z;
    double t1 = 1 /(1 + y * Z);
    double zx = 1 - 0.39894228040143 * Math.Exp(-0.5 * Z * Z) * (p * t1 + q * Math.Pow(t1, 2) + r * Math.Pow(t1, 3) + s * Math.Pow(t1, 4) + t * Math.Pow(t1, 5));
    if(X < 0)
      zx = 1 - zx;
    return zx;
  }

  // -------------------------------
  // PoissonCumDistribution
  // ------------------
  public static double PoissonCumDistribution(int X, double ALAMBA)
  {
    double SUMJ = 0.0;
    double ALAM2 = 0.0;
    double SQRTT = 0.0;
    double P2 = 0.0;
    double TERM = 0.0;
    double P = 0.0;
    double ZP = 0.0;
    double ZO = 0.0;
    int IFIRST = 0;
    int ILAST = 0;
    int I = 0;
    int M = 0;
    int N = 0;

    if (X >= 0 && ALAMBA > 1E-6)
    {
      //	    {CALCULATION }
      ALAM2 = ALAMBA;
      ALAM2 = 2.0 * ALAM2;
      N     = X;
      N     = 2*(1 + N);
      // {KEEP DDSQRT BUILT-IN}
      SQRTT = Math.Sqrt(ALAM2);
      M     = N - 2*(N / 2);
      if (M != 0)
      {
        SUMJ   = 0.0;
        TERM   = 1.0 / SQRTT;
        IFIRST = 1;
        ILAST  = N - 1;
      }
      else
      {
        SUMJ   = 1.0;
        TERM   = 1.0;
        IFIRST = 2;
        ILAST  = N - 2;
      }

      // {COMPUTE THE SUM FOR EACH STEP}
      if (IFIRST > ILAST)
        {}
      else
      {
        I = IFIRST;
        while (I <= ILAST)
        {
          //{INCREMENT BY TWO}
          P2 = I;
          TERM = TERM * (ALAM2 / P2);
          SUMJ = SUMJ + TERM;
          I = I + 2;
        }
      }

      SUMJ = SUMJ * Math.Exp(- ALAM2 / 2.0);
      if (M!=0)
      {
        SUMJ = Math.Sqrt(2.0/3.141592653589793) * SUMJ;
        ZP = SQRTT;
        ZO = NormCDF(ZP);

        P = ZO;
        SUMJ = SUMJ + 2.0 * (1.0 - P);
      }
    }
    return SUMJ;
  }

  // ------------------------------
  // ChiSqrCumDistribution
  // ---------------
  //  Returns the probability of being less than X.
  public static double ChiSqrCumDistribution(double X, int NU)
  {
    double A;
    double W;
    double Z;
    double ZZ;
    double U = 0.33333333333333;
    double C;
    double T;
    double T2;
    double T3;
    double T4;
    double T5;
    double T6;
    double T7;
    double S;
    double S1 = 0.33333333333333;
    double S2 = -0.02777777777778;
    double S7 = -0.00061728395061;
    double S3 = -13.0;
    double S4 = 0.00018004115226;
    double S5 = 6.0;
    double S6 = 17.0;

    int I;
    int IFIRST;
    int ILAST;
    int ICSKSTART;
    bool IODD;

    double A1;

    double SPCSTATISTICS_NU;
    double SPCSTATISTICS_NU1 = 1.0;
    double SPCSTATISTICS_NU2 = 0.0;
    double SPCSTATISTICS_NU3;
    double SPCSTATISTICS_NU4;
    double SPCSTATISTICS_NUF = 0.0;

    double returnValue = 0.0;

//	    {COMPUTE THE CDF FOR GIVEN X AND NU}
    ICSKSTART = MARKER;
    // X ≤ 0 returns 0. Otherwise X is standardized as (X - NU) / sqrt(2 NU). Results more than 200
    // standard deviations out when NU is below 10, or 100 when NU is 10 or more, return 0 or 1
    // directly.
    IODD = true;
    A = X;
    A1 = NU;
    SPCSTATISTICS_NU = NU;
    if (X <= 0)
    {
      returnValue = 0.0;
    }
    else
    {
      SPCSTATISTICS_NU2 = A1;
      SPCSTATISTICS_NU1 = Math.Sqrt(2.0 * A1);
      SPCSTATISTICS_NUF = (A - SPCSTATISTICS_NU2) / SPCSTATISTICS_NU1;
      if ((NU < 10) && (SPCSTATISTICS_NUF < -200))
        returnValue = 0.0;
      else
      if ((NU > 9) && (SPCSTATISTICS_NUF < -100))
        returnValue = 0.0;
      else
      if ((NU < 10) && (SPCSTATISTICS_NUF > 200))
        returnValue = 1.0;
      else
      if ((NU > 9) && (SPCSTATISTICS_NUF > 100))
        returnValue = 1.0;
      else
      {

//	      {IF NU<10 THEN COMPUTE DIRECTLY}
        if (NU < ICSKSTART)
        {
          // Direct series for NU below ICSKSTART, which is set from MARKER. The recurrence from
          // PoissonCumDistribution builds the upper-tail sum C; odd NU starts from 1/sqrt(X) and
          // adds a normal tail term. If NU = 2 falls below the cutoff, X = 2 skips the loop,
          // giving C = e^-1 ≈ 0.368 and a result of 1 - C ≈ 0.632.
          Z = Math.Sqrt(A);
          IODD = (NU % 2 == 1);
          if (IODD)
          {
            C = 0.0;
            T = 1.0 / Z;
            IFIRST = 1;
            ILAST = NU - 1;
          }
          else
          {
            C = 1.0;
            T = 1.0;
            IFIRST = 2;
            ILAST = NU - 2;
          }

          if (IFIRST > ILAST) {}
          else
          {
            I = IFIRST;
            while (I <= ILAST)
            {
              T2 = I;
              T = T * (A / T2);
              C = C + T;
              I = I + 2;
            }
          }

          C = C * Math.Exp(-A / 2.0);

          if (IODD)
          {
            C = Math.Sqrt(2.0 / 3.141592653589793) * C;
            SPCSTATISTICS_NU1 = Z;
            A1 = NormCDF(SPCSTATISTICS_NU1);
            ZZ = A1;
            C = C + 2 * (1 - ZZ);
          }
          returnValue = 1 - C;
        }
        else
        {
//	        {FOR NU>9 USE NORMAL APPROX. WITH WILSON AND HILFERTY'S TRANS.}
          if (NU >= ICSKSTART && X <= SPCSTATISTICS_NU2)
          {
            // For X at or below NU, W = 4.5 NU, and ((X/NU)^(1/3) - 1 + 1/W)·sqrt(W) is treated as
            // a standard normal value.
            W = 4.5 * SPCSTATISTICS_NU;
            SPCSTATISTICS_NUF = (Math.Pow((A / SPCSTATISTICS_NU),U) - 1.0 + 1.0 / W) * Math.Sqrt(W);
            A1 = NormCDF(SPCSTATISTICS_NUF);
            returnValue = A1;
          }
          else
          if ((NU >= ICSKSTART) && (X > SPCSTATISTICS_NU2))
          {
//	          {MAKE NORMAL APPROX. FROM STEVENS,JRSS,1950}
            SPCSTATISTICS_NU4 = Math.Sqrt(A - SPCSTATISTICS_NU - SPCSTATISTICS_NU * Math.Log(A / SPCSTATISTICS_NU));
            // For X above NU, the root argument X - NU - NU ln(X/NU) is positive, since t - 1 - ln
            // t > 0 for t > 1. Correction terms in powers of sqrt(2/NU) then adjust that root
            // before NormCDF.
            SPCSTATISTICS_NU3 = Math.Sqrt(2.0 / SPCSTATISTICS_NU);
            T = SPCSTATISTICS_NU4;
            T2 = Math.Pow(SPCSTATISTICS_NU4,2);
            T3 = Math.Pow(SPCSTATISTICS_NU4,3);
            S = SPCSTATISTICS_NU4;
            T4 = S1 * SPCSTATISTICS_NU3;
            T5 = S2 * T *  Math.Pow(SPCSTATISTICS_NU3,2);
            T6 = S7 * (T2 + S3) *  Math.Pow(SPCSTATISTICS_NU3,3);
            T7 = S4 * (S5 * T3 + S6 * T) * Math.Pow(SPCSTATISTICS_NU3, 4);

            SPCSTATISTICS_NUF = S + T4 + T5 + T6 + T7;
            A1 = NormCDF(SPCSTATISTICS_NUF);
            returnValue = A1;
          }
        }
      }
    }
    return returnValue;
  }

  # region Public Property Accessors
  // ---------------------------
  // PROPERTY: VarUseN 
  // --------------
  public static bool VarUseN
  {
    // Static, so one setting applies to every caller in the process. true divides the variance by
    // the good-value count, and false, the initial value, divides by one less.
    get
    {
      return varUseN;
    }
    set
    {
      varUseN = value;
    }
  }
  # endregion

  # region Private Member variables
  // ------------------------
  //   Member variables
  // --------------------
  private static bool varUseN = false;
  #endregion

}
}
