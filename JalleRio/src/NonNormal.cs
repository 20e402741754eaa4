/*
 * Fits a bounded density of the form (x - a1)^m1·(a2 - x)^m2 to the integer goodVal and the sums
 * sx2, sx3 and sx4, classifies the result by a curve code, and for codes 4, 7, 8 and 9 integrates
 * it numerically to get the total area. The constructor does all fitting and integration: calcArea
 * repeats a three-point Gauss-Legendre pass in lengendreGauss, doubling the slice count until the
 * relative change is small, a slice or power limit is hit, the run is aborted or 20 seconds pass.
 * The fitted bounds, exponents, last slice count and area stay in fields that CalcSpread and
 * Predictions reuse to walk tail areas with the same rule, so those two give results only after a
 * completed integration. tw evaluates the density and raises the shared getOut flag on overflow,
 * which every integrating loop resets and then checks.
 */
using System;
using System.Threading;

namespace JalleRio
{
    public class NonNormal
    {
        /// <summary>
        /// Total area under the fitted curve. It is set only when calcArea meets a stop condition,
        /// so an abort or the 20-second limit leaves it null, and then CalcSpread returns false and
        /// Predictions returns NA.
        /// </summary>
        private double? nnArea;

        // Set in constructor; does not change during calculation.
        private int maxSlices;

        /// <summary>
        /// Lower and upper roots of the fitted quadratic, used as the support of the curve.
        /// calcArea may mirror them and pull them inward, and later callers see those adjusted
        /// values.
        /// </summary>
        double a1 = 0;
        double a2 = 0;
        /// <summary>
        /// Exponents of (x - a1) and (a2 - x) in tw; a negative one makes the density unbounded at
        /// that end.
        /// </summary>
        double m1 = 0;
        double m2 = 0;
        /// <summary>
        /// The constructor always replaces this 1: it either returns with 2 or reaches a branch
        /// that sets 3, 4, 6, 7, 8 or 9.
        /// </summary>
        int curve = 1;
        /// <summary>
        /// Slice count of the most recent lengendreGauss pass. CalcSpread rebuilds that pass's
        /// panel width from it, and l_G scales its own slice count by it.
        /// </summary>
        int slices = 0;
        /// <summary>
        /// Set by tw when a value exceeds its limits; each integrating loop clears it first and
        /// reacts to it after calling tw.
        /// </summary>
        private bool getOut = false;
        /// <summary>
        /// Set by AbortCalculation and checked by calcArea once per pass.
        /// </summary>
        bool abort = false;

        /// <summary>
        /// Runs the whole fit synchronously, and the handler is attached before calcArea so it
        /// receives progress raised during construction. maxSlice stops integration when a pass
        /// uses exactly that many slices, so only values of 2^k·16 with k from 6 to 19 can end it
        /// early.
        /// </summary>
        public NonNormal(int goodVal,double sx2,double sx3,double sx4,int maxSlice,NNCalcEventHandler eventHandler)
        {
            double dGood = Convert.ToDouble(goodVal);
            double beta;
            double omega;
            double delta;
            double h = 0;
            double epsilon = 0;
            // Initialize
            if (eventHandler != null)
            {
                NNCalc += eventHandler;
            }
            this.maxSlices = maxSlice;
            // START
            // Transform
            if (sx2 <= 0)
            {
                // With no spread both ratios are zero. Then delta is -18, h and epsilon stay 0,
                // both roots come out 0, and the curve is classified 3.
                beta = 0;
                omega = 0;
            }
            else
            {
                // Scale-free ratios: beta = n·sx3²/sx2³ and omega = n·sx4/sx2², with n = goodVal.
                beta = dGood * Math.Pow(sx3,2) / Math.Pow(sx2,3);
                omega = dGood * sx4 / Math.Pow(sx2,2);
            }
            // When delta is 0 or goodVal is not positive, the block below is skipped, a1 and a2
            // stay 0, and the curve is classified 3.
            delta = 10 * omega - 12 * beta - 18;
            if (delta != 0 && goodVal > 0)
            {
                epsilon = ((4 * omega - 3 * beta) * (sx2 / dGood)) / delta;
                // Math.Sqrt(beta) discards the sign of sx3, so the sign is recovered later by
                // testing sx3 < 0 when choosing codes 8 and 9.
                h = (Math.Sqrt(beta) * (omega + 3) * Math.Sqrt(sx2 / dGood)) / delta;
                // omega is reused as the leading coefficient of the quadratic omega·x² + h·x +
                // epsilon, whose roots become a1 and a2.
                omega = (2 * omega - 3 * beta - 6) / delta;
                if (omega != 0)
                {
                    double alpha = (-h) / 2 / omega;
                    // beta is reused as the discriminant. A negative one means no real roots, so
                    // the curve becomes code 2 and no area is computed.
                    beta = Math.Pow(h,2) - 4 * omega * epsilon;
                    if (beta < 0)
                    {
                        curve = 2;
                        return;
                    }
                    double deviation = Math.Sqrt(beta) / 2 / omega;
                    a1 = alpha - deviation;
                    a2 = alpha + deviation;
                    // With a negative omega the roots come out reversed; the swap keeps a1 below
                    // a2, again borrowing beta as a temporary.
                    if (a1 > a2)
                    {
                        beta = a1;
                        a1 = a2;
                        a2 = beta;
                    }
                }
            }
            // Is the distribution normal?
            if (a1 >= 0 || 0 >= a2)
            {
                curve = 3;
            }
            else
            {
                delta = omega * (a2 - a1);
                if (delta != 0)
                {
                    // If delta is 0, both exponents stay 0, which falls into the small-exponent
                    // branch below.
                    m1 = (h + a1) / delta;
                    m2 = (-h - a2) / delta;
                }
                // Both exponents within ±0.3 give code 4, or 9 when sx3 is negative; both below
                // -0.3 give 6, which is never integrated; anything else gives 7, or 8 when sx3 is
                // negative. Example: m1 = 0.1, m2 = 0.2, sx3 = 1 gives 4, while m1 = 1.2, m2 =
                // 0.1, sx3 = -1 gives 8.
                if (Math.Abs(m1) <= 0.3 & Math.Abs(m2) <= 0.3)
                {
                    if (sx3 < 0)
                    {
                        curve = 9;
                    }
                    else
                    {
                        curve = 4;
                    }
                }
                else if (m1 < -0.3 & m2 < -0.3)
                {
                    curve = 6;
                }
                else if (sx3 < 0)
                {
                    curve = 8;
                }
                else
                {
                    curve = 7;
                }
            }
            if (curve == 4 || curve == 7 || curve == 8 || curve == 9)
            {
                calcArea();
            }
        }

        /// <summary>
        /// Integrates tw over [a1, a2] by repeated passes and stores the result in nnArea when a
        /// stop condition is met. Progress is reported through NNCalc once the run has lasted over
        /// 2 seconds.
        /// </summary>
        private void calcArea()
        {
            // Relationship is exponential for precision. Don't make linear.
            double temp;
            // Codes 8 and 9 are reflected about zero, so the exponents swap and the bounds become
            // (-a2, -a1); for example, a1 = -2, a2 = 5 becomes a1 = -5, a2 = 2. The fields keep
            // the mirrored values.
            if (curve == 8 || curve == 9)
            {   // Mirror the curve
                temp = m1;
                m1 = m2;
                m2 = temp;
                temp = a1;
                a1 = -a2;
                a2 = -temp;
            }
            // A negative exponent makes tw unbounded at an end, so both bounds move inward by
            // 1/10000 of the width; for example, [-5, 5] becomes [-4.999, 4.999].
            if (m1 < 0 || m2 < 0)
            {
                temp = (a2 - a1) / 10000;
                a1 += temp;
                a2 -= temp;
            }
            double range;
            double calcArea = 0;
            double oldArea = calcArea;
            double power = 6;
            double diff = 0;
            bool stopIt = false;
            DateTime startTime = DateTime.Now;
            TimeSpan duration;
            // The loop also ends on abort or after 20 seconds, and nnArea then stays null unless
            // that same pass met a stop condition.
            do
            {
                // diff carries 2^power into lengendreGauss, which uses it as the slice base and
                // overwrites it with the relative change. The first pass therefore uses 2^6·16 =
                // 1024 slices, and each later pass doubles that.
                diff = Math.Pow(2, power);
                power++;
                lengendreGauss(ref calcArea,ref oldArea,ref power, ref diff);
                // Stops when the pass just done used maxSlices slices, when the relative change
                // drops below 0.000065, or after the pass with power 20 (2^19·16 slices).
                if (Convert.ToInt32(Math.Pow(2, power - 1)) * 16 == maxSlices || diff < 0.000065 || Convert.ToInt32(power) == 20)
                {
                    stopIt = true;
                    this.nnArea = calcArea;
                }
                duration = DateTime.Now - startTime;
                if (!stopIt && duration.TotalSeconds > 2)
                {
                    range = Math.Pow(2,power) * 16;
                    string diffStr;
                    if ((Convert.ToInt32(power) == 0) || (Convert.ToInt32(diff) == 1))
                        diffStr = Properties.Resources.NA;
                    else
                        diffStr = (diff*100).ToString("0.0000000", Thread.CurrentThread.CurrentCulture);
                    OnNNCalc(new NNCalcEventArgs(range, calcArea, diffStr));
                }
            }
            while (!stopIt && !abort && !(duration.TotalSeconds > 20));
        }

        /// <summary>
        /// Progress event raised from calcArea, possibly while the constructor is still running.
        /// </summary>
        public event NNCalcEventHandler NNCalc;
        protected virtual void OnNNCalc(NNCalcEventArgs e)
        {
            if (NNCalc != null)
                NNCalc(this, e);
        }

        /// <summary>
        /// Performs one composite three-point Gauss-Legendre pass over slices+1 equal panels
        /// spanning [a1, a2], with nodes at each panel midpoint and at ±sqrt(0.15)·width from it,
        /// weighted 5, 8, 5 over 18. The parameter named power carries 2^k in and the relative
        /// change |1 - oldArea/calcArea| out; oldPower is only compared with 1.
        /// </summary>
        private void lengendreGauss(ref double calcArea, ref double oldArea, ref double oldPower, ref double power)
        {
            double sum = 0;
            // Example: power = 64 gives 1024 slices and a width of (a2 - a1)/1025, so count 0 to
            // 1024 covers the whole interval.
            slices = Convert.ToInt32(power * 16);
            double width = (a2 - a1) / (slices+1);
            int count = -1;
            double xMin;
            double xMax;
            double mid;
            double z = Math.Sqrt(0.15) * width;
            getOut = false;
            do
            {
                count++;
                xMin = a1 + Convert.ToDouble(count) * width;
                xMax = xMin + width;
                mid = (xMin + xMax) / 2;
                sum += 5 * (tw(mid - z) + tw(mid + z)) + 8 * tw(mid);
            }
            while (count < slices && !getOut);
            oldArea = calcArea;
            // An overflow in tw ends the pass early; the area becomes double.MaxValue and the
            // curve code is switched to 2.
            if (getOut)
            {
                calcArea = double.MaxValue;
                curve = 2;
            }
            else
                calcArea = width * (sum / 18);
            // A zero area yields a change of 1, so it never meets the convergence test.
            if (oldPower == 1 || calcArea == 0)
                power = 1.0;
            else
                power = Math.Abs(1 - (oldArea / calcArea));
        }

        /// <summary>
        /// Returns the unnormalised density, which is zero on and outside the bounds. A product
        /// above 1e299, or a factor above 1e150, is clamped to 1e300 and sets getOut, which stays
        /// set until a caller clears it.
        /// </summary>
        public double tw(double num)
        {
            if (num <= a1  ||  num >= a2)
                return 0;
            double a = num - a1;
            double b = a2 - num;
            double xx = Math.Pow(a,m1) * Math.Pow(b,m2);
            if (xx > 1e299 || Math.Pow(a,m1) > 1e150 || Math.Pow(b,m2) > 1e150)
            {
                xx = 1e300;
                getOut = true;
            }
            return xx;
        }

        /// <summary>
        /// 0=invalid, 1=normal 2=error, 3=normal, 4=normal, 6=infinite at bottom 7=infinite at top
        /// 8=below bound bottom <= upper bound 9=below bound bottom > upper bound
        /// </summary>
        /// <returns>See summary</returns>
        internal int CurveType()
        {
            return curve;
        }

        /// <summary>
        /// These accessors report the stored values, which for codes 8 and 9 are the mirrored ones
        /// and may have been pulled inward by calcArea.
        /// </summary>
        internal double A1()
        {
            return a1;
        }
        internal double A2()
        {
            return a2;
        }
        internal double M1()
        {
            return m1;
        }
        internal double M2()
        {
            return m2;
        }
        internal double? Area()
        {
            return this.nnArea;
        }

        /// <summary>
        /// Place the 3 and 4 sds from mean in the referenced parameters.  Lower first, upper second.
        /// </summary>
        /// <param name="minus3">Minus three sds from the mean.</param>
        /// <param name="plus3"></param>
        /// <param name="minus4">Minus four sds from the mean.</param>
        /// <param name="plus4"></param>
        /// <param name="mean">The mean value in minitab units.</param>
        /// <returns>False if error.</returns>
        internal bool CalcSpread(ref double? plus3, ref double? minus3, ref double? plus4, ref double? minus4, double mean)
        {
            // Needs a stored, non-negligible area and an integrated curve code; otherwise the ref
            // values are left unchanged and false is returned.
            if (nnArea == null || nnArea < 1e-150
                || (curve != 4 && curve != 7 && curve != 8 && curve != 9))
                return false;
            // Rebuilds the panel width of the last integration pass. z equals the sqrt(0.15)·width
            // node offset used there, and width2 turns a 5-8-5 sum into a fraction of the total
            // area.
            double width = (a2 - a1) / Convert.ToDouble(slices+1);
            double z = Math.Sqrt(0.6) * width / 2;
            double width2 = width / 18 / Convert.ToDouble(nnArea);
            double threesd = 0;
            double foursd = 0;
            // The upper tail is walked first, from a2 downward, then the lower tail from a1
            // upward, reusing the same locals.
            calc99P9(ref threesd, ref foursd, width, z, width2, true, mean);
            plus3 = threesd;
            plus4 = foursd;
            calc99P9(ref threesd, ref foursd, width, z, width2, false, mean);
            minus3 = threesd;
            minus4 = foursd;
            return true;
        }

        // Relies on tw
        private void calc99P9(ref double threesd, ref double foursd, double width, double z, double widthFact, bool upper, double mean)
        {
            // Walks panels inward from one bound, accumulating the tail fraction widthFact·all.
            // The first panel where it exceeds 0.00003 sets foursd, and a later panel where it
            // exceeds 0.00135 sets threesd and ends the walk; these match the one-sided normal
            // tail probabilities near 4 and 3 standard deviations. Each result is the midpoint of
            // the panel before the crossing, or of the crossing panel if it is the first, plus
            // mean.
            double xMin;
            double xMax;
            double mid;
            double all = 0;
            double j = 0;
            double? minus3 = null;
            bool first = true;
            do
            {
                if (upper)
                {
                    xMax = a2 - j * width;
                    xMin = xMax - width;
                }
                else
                {
                    xMin = a1 + j * width;
                    xMax = xMin + width;
                }
                mid = (xMin + xMax) / 2;
                getOut = false;
                all += 5 * (tw(mid - z) + tw(mid + z)) + 8 * tw(mid);
                // An overflow counts as crossing the current threshold and also sets nnArea to
                // double.MaxValue, which later calls then see.
                if (getOut)
                    this.nnArea = double.MaxValue;
                j++;
                if (first)
                {
                    if (widthFact * all > 0.000030 || getOut)
                    {
                        first = false;
                        if (minus3 == null)
                            foursd = mid + mean;
                        else
                            foursd = Convert.ToDouble(minus3) + mean;
                    }
                }
                else
                {
                    if (widthFact * all > 0.00135 || getOut)
                    {
                        if (minus3 != null)
                            threesd = Convert.ToDouble(minus3) + mean;
                        else
                            threesd = mid + mean;
                        break;
                    }
                }
                // Keeps this panel's midpoint so the next crossing can report it.
                minus3 = mid;
            }
            while (true);
        }

        /// <summary>
        /// Calculate the predicted value above and below USL and the defined spec limit
        /// </summary>
        /// <param name="above">Default = NA.</param>
        /// <param name="below">Default = NA.</param>
        /// <param name="hi">Box-Cox transformation of USL.</param>
        /// <param name="lo">Box-Cox transformation of LSL.</param>
        /// <param name="mean">Mean.</param>
        internal void Predictions(out object above, out object below, object hi,object lo,object mean)
        {
            // Both outputs stay NA unless the inputs are boxed doubles, the curve code is an
            // integrated one and an area is stored.
            above = new NA();
            below = new NA();
            if (hi.GetType() == typeof(double) && lo.GetType() == typeof(double) && mean.GetType() == typeof(double) && hi !=lo
                && (curve == 4 || curve == 7 || curve == 8 || curve == 9) && nnArea != null)
            {
                double val;
                double m = Convert.ToDouble(mean);
                if (lo.GetType() == typeof(double))
                {
                    double dblVal = Convert.ToDouble(lo);
                    // Limits are shifted by mean into the curve's coordinates. The tail below lo
                    // is integrated from a1 and clamped to [0, 1] before scaling to percent; for
                    // example, an l_G result of 0.0025 gives 0.25.
                    if (a1 < dblVal - m)
                        val = l_G(a1, dblVal - m); //interval low to SL
                    else
                        val = 0;
                    if (val < 0)
                        val = 0;
                    if (val > 1)
                        val = 1;
                    below = val * 100;
                }
                if (hi.GetType() == typeof(double))
                {
                    double dblVal = Convert.ToDouble(hi);
                    // The tail above hi runs from hi - m to a2; a limit at or beyond a2 gives 0.
                    if (dblVal - m < a2)
                        val = l_G(dblVal - m, a2);
                    else
                        val = 0;
                    if (val < 0)
                        val = 0;
                    if (val > 1)
                        val = 1;
                    above = val * 100;
                }
            }
        }

        /// <summary>
        /// Integrates tw from lo to hi with the same rule as lengendreGauss and divides by nnArea.
        /// The slice count is the last pass's count scaled by the interval's share of [a1, a2]; for
        /// example, 1024 slices and a quarter of the width gives 256. A count that rounds to 0
        /// returns 0, and an overflow returns double.MaxValue, which Predictions clamps to 1.
        /// </summary>
        private double l_G(double lo, double hi)
        {
            if (nnArea == null || nnArea == 0)
                return 0;
            int slice = Convert.ToInt32((hi - lo) / (a2 - a1) * slices);
            if (slice == 0)
                return 0;
            double sum = 0;
            double width = (hi - lo) / Convert.ToDouble(slice+1);
            double z = Math.Sqrt(0.6) * width / 2;
            int count = -1;
            getOut = false;
            do
            {
                count++;
                double xMin = lo + Convert.ToDouble(count) * width;
                double xMax = xMin + width;
                double mid = (xMin + xMax) / 2;
                sum += 5 * (tw(mid - z) + tw(mid + z)) + 8 * tw(mid);
                if (getOut)
                    return double.MaxValue;
            }
            while (count < slice);
            return (width * (sum / 18)) / Convert.ToDouble(this.nnArea);
        }

        /// <summary>
        /// Takes effect only when the current pass in calcArea finishes.
        /// </summary>
        public void AbortCalculation()
        {
            this.abort = true;
        }

    }
}
