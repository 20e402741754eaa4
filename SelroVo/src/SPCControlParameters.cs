using System;
using System.Collections.Generic;

namespace SelroVo
{
    /// <summary>
    /// Control limit formulas of the SPC charts, the control chart constants they rest on, and the
    /// limit kinds of the chart's plot objects.
    ///
    /// Every limit is centre +/- k standard errors, with k the sigma level the chart passes (3 for
    /// the usual limits, 2 and 1 for the zone lines). With k = 3 the factors are the tabulated
    /// constants: A2 = 3/(d2*sqrt(n)), D3 = max(0, 1 - 3*d3/d2), D4 = 1 + 3*d3/d2,
    /// A3 = 3/(c4*sqrt(n)), B3 = max(0, 1 - 3*sqrt(1 - c4^2)/c4), B4 = 1 + 3*sqrt(1 - c4^2)/c4,
    /// E2 = 3/d2(2). d2 and d3 (mean and standard deviation of the range of n standard normal
    /// values) are integrated numerically, c4 comes from the gamma function, so every subgroup
    /// size is covered; for n = 5, for example, d2 = 2.326, d3 = 0.864, A2 = 0.577, D4 = 2.114.
    /// Subgroup sizes below 2 use the constants of 2 (moving ranges of two values).
    /// </summary>
    public static class SPCControlParameters
    {
        /// <summary>The sigma level of the control limits when none is given.</summary>
        public const double defaultControlLimitSigmaLevel = 3.0;

        // Limit kinds of SPCControlPlotObjectData (the kind codes SPCChartObjects hands over)
        public const int TARGET = SPCChartObjects.SPC_CONTROL_TARGET;
        public const int LCL = SPCChartObjects.SPC_LOWER_CONTROL_LIMIT;
        public const int UCL = SPCChartObjects.SPC_UPPER_CONTROL_LIMIT;
        public const int MEASURED = SPCChartObjects.SPC_MEASURED_VARIABLE;
        public const int AVERAGE = SPCChartObjects.SPC_SAMPLED_DATA;

        // Further target/limit kinds that are styled like TARGET, LCL and UCL: limits taken from
        // the average only, from the specification limits, and their inverted forms.
        public const int TARGETWAVGFORLIMITS = 20;
        public const int LCLWAVGONLY = 21;
        public const int UCLWAVGONLY = 22;
        public const int TARGETWSPECTOLERANCE = 23;
        public const int LCLWSPECLIMITS = 24;
        public const int UCLWSPECLIMITS = 25;
        public const int TARGETWAVGFORLIMITS_INVERTED = 26;
        public const int LCLWAVGONLY_INVERTED = 27;
        public const int UCLWAVGONLY_INVERTED = 28;

        #region control chart constants

        /// <summary>
        /// A control chart constant for subgroup size n: 0 A2, 1 A3, 2 d2, 3 d3, 4 c4, 5 D3, 6 D4,
        /// 7 B3, 8 B4, 9 E2.
        /// </summary>
        public static double GetSPCControlParameter(int n, int parameter)
        {
            switch (parameter)
            {
                case 0: return 3.0 / (D2(n) * Math.Sqrt(Size(n)));
                case 1: return 3.0 / (C4(n) * Math.Sqrt(Size(n)));
                case 2: return D2(n);
                case 3: return D3(n);
                case 4: return C4(n);
                case 5: return Math.Max(0.0, 1.0 - 3.0 * D3(n) / D2(n));
                case 6: return 1.0 + 3.0 * D3(n) / D2(n);
                case 7: return Math.Max(0.0, 1.0 - 3.0 * SigmaOfS(n) / C4(n));
                case 8: return 1.0 + 3.0 * SigmaOfS(n) / C4(n);
                case 9: return 3.0 / D2(2);
                default: throw new ArgumentOutOfRangeException("parameter");
            }
        }

        #endregion

        #region X-bar / R

        public static double XBarRangeCalculateXBarLCL(int n, double xbarbar, double rbar, double sigmalevel)
        {
            return xbarbar - sigmalevel * rbar / (D2(n) * Math.Sqrt(Size(n)));
        }

        public static double XBarRangeCalculateXBarUCL(int n, double xbarbar, double rbar, double sigmalevel)
        {
            return xbarbar + sigmalevel * rbar / (D2(n) * Math.Sqrt(Size(n)));
        }

        public static double XBarRangeCalculateRangeLCL(int n, double rbar)
        {
            return XBarRangeCalculateRangeLCL(n, rbar, defaultControlLimitSigmaLevel);
        }

        public static double XBarRangeCalculateRangeUCL(int n, double rbar)
        {
            return XBarRangeCalculateRangeUCL(n, rbar, defaultControlLimitSigmaLevel);
        }

        /// <summary>Rbar * (1 - k*d3/d2), not below 0 (D3 * Rbar for k = 3).</summary>
        public static double XBarRangeCalculateRangeLCL(int n, double rbar, double sigmalevel)
        {
            return Math.Max(0.0, rbar * (1.0 - sigmalevel * D3(n) / D2(n)));
        }

        /// <summary>Rbar * (1 + k*d3/d2) (D4 * Rbar for k = 3).</summary>
        public static double XBarRangeCalculateRangeUCL(int n, double rbar, double sigmalevel)
        {
            return rbar * (1.0 + sigmalevel * D3(n) / D2(n));
        }

        #endregion

        #region X-bar / S

        public static double XBarSigmaCalculateXBarLCL(int n, double xbarbar, double sbar, double sigmalevel)
        {
            return xbarbar - sigmalevel * sbar / (C4(n) * Math.Sqrt(Size(n)));
        }

        public static double XBarSigmaCalculateXBarUCL(int n, double xbarbar, double sbar, double sigmalevel)
        {
            return xbarbar + sigmalevel * sbar / (C4(n) * Math.Sqrt(Size(n)));
        }

        public static double XBarSigmaCalculateSigmaLCL(int n, double sbar)
        {
            return XBarSigmaCalculateSigmaLCL(n, sbar, defaultControlLimitSigmaLevel);
        }

        public static double XBarSigmaCalculateSigmaUCL(int n, double sbar)
        {
            return XBarSigmaCalculateSigmaUCL(n, sbar, defaultControlLimitSigmaLevel);
        }

        /// <summary>Sbar * (1 - k*sqrt(1 - c4^2)/c4), not below 0 (B3 * Sbar for k = 3).</summary>
        public static double XBarSigmaCalculateSigmaLCL(int n, double sbar, double sigmalevel)
        {
            return Math.Max(0.0, sbar * (1.0 - sigmalevel * SigmaOfS(n) / C4(n)));
        }

        /// <summary>Sbar * (1 + k*sqrt(1 - c4^2)/c4) (B4 * Sbar for k = 3).</summary>
        public static double XBarSigmaCalculateSigmaUCL(int n, double sbar, double sigmalevel)
        {
            return sbar * (1.0 + sigmalevel * SigmaOfS(n) / C4(n));
        }

        #endregion

        #region median / R

        /// <summary>
        /// Median chart from the median of the subgroup medians and the median range: sigma is
        /// estimated as medianrange / (median of the range of n normal values), and the median of
        /// n values varies by sigma times the standard deviation of the median of n standard normal
        /// values.
        /// </summary>
        public static double MedianRangeCalculateMedianLCL(int n, double median, double medianrange, double sigmalevel)
        {
            return median - sigmalevel * medianrange / MedianOfRange(n) * SigmaOfMedian(n);
        }

        public static double MedianRangeCalculateMedianUCL(int n, double median, double medianrange, double sigmalevel)
        {
            return median + sigmalevel * medianrange / MedianOfRange(n) * SigmaOfMedian(n);
        }

        public static double MedianRangeCalculateRangeLCL(int n, double medianrange)
        {
            return MedianRangeCalculateRangeLCL(n, medianrange, defaultControlLimitSigmaLevel);
        }

        public static double MedianRangeCalculateRangeUCL(int n, double medianrange)
        {
            return MedianRangeCalculateRangeUCL(n, medianrange, defaultControlLimitSigmaLevel);
        }

        /// <summary>(d2 - k*d3) * sigma with sigma = medianrange / median of the range, not below 0.</summary>
        public static double MedianRangeCalculateRangeLCL(int n, double medianrange, double sigmalevel)
        {
            return Math.Max(0.0, medianrange * (D2(n) - sigmalevel * D3(n)) / MedianOfRange(n));
        }

        public static double MedianRangeCalculateRangeUCL(int n, double medianrange, double sigmalevel)
        {
            return medianrange * (D2(n) + sigmalevel * D3(n)) / MedianOfRange(n);
        }

        #endregion

        #region individuals / moving range

        /// <summary>x +/- k * MRbar / d2(2) (E2 * MRbar for k = 3); the moving range spans two values.</summary>
        public static double IndividualRangeCalculateXBarLCL(int n, double xbar, double mrbar, double sigmalevel)
        {
            return xbar - sigmalevel * mrbar / D2(2);
        }

        public static double IndividualRangeCalculateXBarUCL(int n, double xbar, double mrbar, double sigmalevel)
        {
            return xbar + sigmalevel * mrbar / D2(2);
        }

        public static double IndividualRangeCalculateRangeLCL(int n, double mrbar)
        {
            return IndividualRangeCalculateRangeLCL(n, mrbar, defaultControlLimitSigmaLevel);
        }

        public static double IndividualRangeCalculateRangeUCL(int n, double mrbar)
        {
            return IndividualRangeCalculateRangeUCL(n, mrbar, defaultControlLimitSigmaLevel);
        }

        public static double IndividualRangeCalculateRangeLCL(int n, double mrbar, double sigmalevel)
        {
            return XBarRangeCalculateRangeLCL(2, mrbar, sigmalevel);
        }

        public static double IndividualRangeCalculateRangeUCL(int n, double mrbar, double sigmalevel)
        {
            return XBarRangeCalculateRangeUCL(2, mrbar, sigmalevel);
        }

        #endregion

        #region EWMA, moving average, CUSUM

        /// <summary>
        /// EWMA limits at point index (0 based): mean -/+ L * sigma/sqrt(n) *
        /// sqrt(lambda/(2-lambda) * (1 - (1-lambda)^(2*(index+1)))).
        /// </summary>
        public static double EWMACalculateLCL(int n, double mean, double sigma, double sigmalevel, double lambda, int index)
        {
            return mean - sigmalevel * EWMASigma(n, sigma, lambda, index);
        }

        public static double EWMACalculateUCL(int n, double mean, double sigma, double sigmalevel, double lambda, int index)
        {
            return mean + sigmalevel * EWMASigma(n, sigma, lambda, index);
        }

        /// <summary>Steady-state EWMA limits: mean -/+ L * sigma/sqrt(n) * sqrt(lambda/(2-lambda)).</summary>
        public static double EWMASSCalculateLCL(int n, double mean, double sigma, double sigmalevel, double lambda)
        {
            return mean - sigmalevel * sigma / Math.Sqrt(Math.Max(n, 1)) * Math.Sqrt(lambda / (2.0 - lambda));
        }

        public static double EWMASSCalculateUCL(int n, double mean, double sigma, double sigmalevel, double lambda)
        {
            return mean + sigmalevel * sigma / Math.Sqrt(Math.Max(n, 1)) * Math.Sqrt(lambda / (2.0 - lambda));
        }

        /// <summary>Moving average of w subgroup means: mean -/+ k * sigma / sqrt(n * w).</summary>
        public static double MASSCalculateLCL(int n, double mean, double sigma, double sigmalevel, int w)
        {
            return mean - sigmalevel * sigma / Math.Sqrt(Math.Max(n, 1) * (double)w);
        }

        public static double MASSCalculateUCL(int n, double mean, double sigma, double sigmalevel, int w)
        {
            return mean + sigmalevel * sigma / Math.Sqrt(Math.Max(n, 1) * (double)w);
        }

        /// <summary>Tabular CUSUM decision interval: mean -/+ h * sigma / sqrt(n), h being the level passed.</summary>
        public static double CuSumCalculateLCL(int n, double mean, double sigma, double h)
        {
            return mean - h * sigma / Math.Sqrt(Math.Max(n, 1));
        }

        public static double CuSumCalculateUCL(int n, double mean, double sigma, double h)
        {
            return mean + h * sigma / Math.Sqrt(Math.Max(n, 1));
        }

        private static double EWMASigma(int n, double sigma, double lambda, int index)
        {
            double f = lambda / (2.0 - lambda) * (1.0 - Math.Pow(1.0 - lambda, 2.0 * (index + 1)));
            return sigma / Math.Sqrt(Math.Max(n, 1)) * Math.Sqrt(f);
        }

        #endregion

        #region attribute charts

        /// <summary>p chart in percent: pbar -/+ k * sqrt(pbar * (100 - pbar) / n), not below 0.</summary>
        public static double PercentDefectivePartsCalculateLCL(int n, double pbar, double sigmalevel)
        {
            return Math.Max(0.0, pbar - sigmalevel * Math.Sqrt(pbar * (100.0 - pbar) / n));
        }

        public static double PercentDefectivePartsCalculateUCL(int n, double pbar, double sigmalevel)
        {
            return pbar + sigmalevel * Math.Sqrt(pbar * (100.0 - pbar) / n);
        }

        /// <summary>p chart: pbar -/+ k * sqrt(pbar * (1 - pbar) / n), not below 0.</summary>
        public static double FractionDefectivePartsCalculateLCL(int n, double pbar, double sigmalevel)
        {
            return Math.Max(0.0, pbar - sigmalevel * Math.Sqrt(pbar * (1.0 - pbar) / n));
        }

        public static double FractionDefectivePartsCalculateUCL(int n, double pbar, double sigmalevel)
        {
            return pbar + sigmalevel * Math.Sqrt(pbar * (1.0 - pbar) / n);
        }

        /// <summary>np chart: npbar -/+ k * sqrt(npbar * (1 - npbar/n)), not below 0.</summary>
        public static double NumberDefectivePartsCalculateLCL(int n, double npbar, double sigmalevel)
        {
            return Math.Max(0.0, npbar - sigmalevel * Math.Sqrt(npbar * (1.0 - npbar / n)));
        }

        public static double NumberDefectivePartsCalculateUCL(int n, double npbar, double sigmalevel)
        {
            return npbar + sigmalevel * Math.Sqrt(npbar * (1.0 - npbar / n));
        }

        /// <summary>c chart: cbar -/+ k * sqrt(cbar), not below 0.</summary>
        public static double NumberDefectsCalculateLCL(double cbar, double sigmalevel)
        {
            return Math.Max(0.0, cbar - sigmalevel * Math.Sqrt(cbar));
        }

        public static double NumberDefectsCalculateUCL(double cbar, double sigmalevel)
        {
            return cbar + sigmalevel * Math.Sqrt(cbar);
        }

        /// <summary>u chart: ubar -/+ k * sqrt(ubar / n), not below 0.</summary>
        public static double NumberDefectsPerUnitCalculateLCL(int n, double ubar, double sigmalevel)
        {
            return Math.Max(0.0, ubar - sigmalevel * Math.Sqrt(ubar / n));
        }

        public static double NumberDefectsPerUnitCalculateUCL(int n, double ubar, double sigmalevel)
        {
            return ubar + sigmalevel * Math.Sqrt(ubar / n);
        }

        #endregion

        #region distribution of the range, the median and s of n standard normal values

        private static readonly object cacheLock = new object();
        private static readonly Dictionary<int, double> d2Cache = new Dictionary<int, double>();
        private static readonly Dictionary<int, double> d3Cache = new Dictionary<int, double>();
        private static readonly Dictionary<int, double> medianRangeCache = new Dictionary<int, double>();
        private static readonly Dictionary<int, double> sigmaMedianCache = new Dictionary<int, double>();

        private static int Size(int n)
        {
            return n < 2 ? 2 : n;
        }

        /// <summary>c4 = sqrt(2/(n-1)) * Gamma(n/2) / Gamma((n-1)/2), the mean of s / sigma.</summary>
        private static double C4(int n)
        {
            double m = Size(n);
            return Math.Sqrt(2.0 / (m - 1.0)) * Math.Exp(LogGamma(m / 2.0) - LogGamma((m - 1.0) / 2.0));
        }

        /// <summary>sqrt(1 - c4^2), the standard deviation of s / sigma.</summary>
        private static double SigmaOfS(int n)
        {
            double c4 = C4(n);
            return Math.Sqrt(1.0 - c4 * c4);
        }

        /// <summary>d2: mean range, the integral of 1 - Phi(x)^n - (1 - Phi(x))^n over all x.</summary>
        private static double D2(int n)
        {
            int m = Size(n);
            lock (cacheLock)
            {
                double v;
                if (!d2Cache.TryGetValue(m, out v))
                {
                    v = Simpson(-12.0, 12.0, 4800, x =>
                    {
                        double p = Phi(x);
                        return 1.0 - Math.Pow(p, m) - Math.Pow(1.0 - p, m);
                    });
                    d2Cache[m] = v;
                }
                return v;
            }
        }

        /// <summary>
        /// d3: standard deviation of the range, from E[W^2] = 2 * the integral over x &lt; y of
        /// 1 - Phi(y)^n - (1 - Phi(x))^n + (Phi(y) - Phi(x))^n; the double integral is taken with
        /// the trapezoid rule at two step sizes and extrapolated.
        /// </summary>
        private static double D3(int n)
        {
            int m = Size(n);
            lock (cacheLock)
            {
                double v;
                if (!d3Cache.TryGetValue(m, out v))
                {
                    double coarse = RangeSecondMoment(m, 400);
                    double fine = RangeSecondMoment(m, 800);
                    double ew2 = (4.0 * fine - coarse) / 3.0;
                    double d2 = D2(m);
                    v = Math.Sqrt(ew2 - d2 * d2);
                    d3Cache[m] = v;
                }
                return v;
            }
        }

        private static double RangeSecondMoment(int n, int steps)
        {
            const double lo = -8.0, hi = 8.0;
            double h = (hi - lo) / steps;
            double[] p = new double[steps + 1];
            for (int i = 0; i <= steps; i++)
                p[i] = Phi(lo + i * h);

            double outer = 0.0;
            for (int j = 0; j <= steps; j++)
            {
                // inner integral over x from lo up to y = grid point j
                double inner = 0.0;
                double py = Math.Pow(p[j], n);
                for (int i = 0; i <= j; i++)
                {
                    double g = 1.0 - py - Math.Pow(1.0 - p[i], n) + Math.Pow(p[j] - p[i], n);
                    inner += (i == 0 || i == j) ? 0.5 * g : g;
                }
                inner = j == 0 ? 0.0 : inner * h;
                outer += (j == 0 || j == steps) ? 0.5 * inner : inner;
            }
            return 2.0 * outer * h;
        }

        /// <summary>Median of the range of n standard normal values (solves P(W &lt;= w) = 1/2).</summary>
        private static double MedianOfRange(int n)
        {
            int m = Size(n);
            lock (cacheLock)
            {
                double v;
                if (!medianRangeCache.TryGetValue(m, out v))
                {
                    double a = 0.0, b = 20.0;
                    for (int k = 0; k < 60; k++)
                    {
                        double w = 0.5 * (a + b);
                        if (RangeCdf(m, w) < 0.5) a = w;
                        else b = w;
                    }
                    v = 0.5 * (a + b);
                    medianRangeCache[m] = v;
                }
                return v;
            }
        }

        /// <summary>P(W &lt;= w) = n * integral of phi(x) * (Phi(x + w) - Phi(x))^(n-1).</summary>
        private static double RangeCdf(int n, double w)
        {
            return n * Simpson(-12.0, 12.0, 2400, x => Pdf(x) * Math.Pow(Phi(x + w) - Phi(x), n - 1));
        }

        /// <summary>
        /// Standard deviation of the median of n standard normal values: the middle order
        /// statistic for odd n, the mean of the two middle ones for even n.
        /// </summary>
        private static double SigmaOfMedian(int n)
        {
            int m = n < 1 ? 1 : n;
            lock (cacheLock)
            {
                double v;
                if (!sigmaMedianCache.TryGetValue(m, out v))
                {
                    if (m % 2 == 1)
                    {
                        v = Math.Sqrt(OrderStatisticSecondMoment(m, (m + 1) / 2));
                    }
                    else
                    {
                        int r = m / 2;
                        double ex2 = OrderStatisticSecondMoment(m, r);
                        double exy = AdjacentOrderStatisticProduct(m, r);
                        v = Math.Sqrt((2.0 * ex2 + 2.0 * exy) / 4.0);
                    }
                    sigmaMedianCache[m] = v;
                }
                return v;
            }
        }

        /// <summary>E[X(r)^2] for the r-th smallest of n standard normal values.</summary>
        private static double OrderStatisticSecondMoment(int n, int r)
        {
            double logc = LogGamma(n + 1.0) - LogGamma(r) - LogGamma(n - r + 1.0);
            return Simpson(-12.0, 12.0, 4800, x =>
            {
                double p = Phi(x);
                return x * x * Math.Exp(logc + (r - 1) * SafeLog(p) + (n - r) * SafeLog(1.0 - p)) * Pdf(x);
            });
        }

        /// <summary>E[X(r) * X(r+1)] for two neighbouring order statistics of n standard normal values.</summary>
        private static double AdjacentOrderStatisticProduct(int n, int r)
        {
            const double lo = -10.0, hi = 10.0;
            const int steps = 8000;
            double h = (hi - lo) / steps;
            double logc = LogGamma(n + 1.0) - LogGamma(r) - LogGamma(n - r);
            double cumulative = 0.0;   // integral from lo to y of x * Phi(x)^(r-1) * phi(x)
            double prevInner = 0.0;
            double total = 0.0;
            double prevOuter = 0.0;
            for (int i = 0; i <= steps; i++)
            {
                double y = lo + i * h;
                double py = Phi(y);
                double inner = y * Math.Exp((r - 1) * SafeLog(py)) * Pdf(y);
                if (i > 0)
                    cumulative += 0.5 * (inner + prevInner) * h;
                prevInner = inner;
                double outer = y * Pdf(y) * Math.Exp(logc + (n - r - 1) * SafeLog(1.0 - py)) * cumulative;
                if (i > 0)
                    total += 0.5 * (outer + prevOuter) * h;
                prevOuter = outer;
            }
            return total;
        }

        private static double SafeLog(double v)
        {
            return v > 0.0 ? Math.Log(v) : -1.0e300;
        }

        private static double Simpson(double a, double b, int steps, Func<double, double> f)
        {
            double h = (b - a) / steps;
            double sum = f(a) + f(b);
            for (int i = 1; i < steps; i++)
                sum += f(a + i * h) * ((i % 2 == 1) ? 4.0 : 2.0);
            return sum * h / 3.0;
        }

        private static double Pdf(double x)
        {
            return Math.Exp(-0.5 * x * x) / Math.Sqrt(2.0 * Math.PI);
        }

        /// <summary>Standard normal distribution function.</summary>
        private static double Phi(double x)
        {
            return 0.5 * Erfc(-x / Math.Sqrt(2.0));
        }

        /// <summary>Complementary error function (Chebyshev fit, relative error below 1.2e-7).</summary>
        private static double Erfc(double x)
        {
            double z = Math.Abs(x);
            double t = 1.0 / (1.0 + 0.5 * z);
            double r = t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 + t * (0.37409196 + t * (0.09678418 +
                t * (-0.18628806 + t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 +
                t * (-0.82215223 + t * 0.17087277)))))))));
            return x >= 0.0 ? r : 2.0 - r;
        }

        /// <summary>log Gamma(x) for x &gt; 0 (Lanczos, g = 7).</summary>
        private static double LogGamma(double x)
        {
            double[] c =
            {
                0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313,
                -176.61502916214059, 12.507343278686905, -0.13857109526572012,
                9.9843695780195716e-6, 1.5056327351493116e-7
            };
            if (x < 0.5)
                return Math.Log(Math.PI / Math.Sin(Math.PI * x)) - LogGamma(1.0 - x);
            x -= 1.0;
            double a = c[0];
            double t = x + 7.5;
            for (int i = 1; i < 9; i++)
                a += c[i] / (x + i);
            return 0.5 * Math.Log(2.0 * Math.PI) + (x + 0.5) * Math.Log(t) - t + Math.Log(a);
        }

        #endregion
    }
}
