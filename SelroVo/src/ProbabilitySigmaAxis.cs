/*
 * Axis for probability coordinates whose ticks sit at sigma multiples. For each value -3 to 3, a
 * tick is placed at NormP of that value on the probability scale, while the tick records the sigma
 * value itself. Draw first sorts and clamps AxisMin and AxisMax into the ProbabilityScale allowed
 * range. It then checks for errors, runs PrePlot, rebuilds the ticks and strokes the path if the
 * axis is enabled. Label decimals are held at 0, so labels print whole sigmas.
 */
#region Using directives

using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

using SpcGdiPlusCanvas = System.Drawing.Graphics;

#endregion

namespace SelroVo
{
    public class ProbabilitySigmaAxis : LinearAxis
    {
        public ProbabilitySigmaAxis()
        {
            InitDefaults();
        }


        private void InitDefaults()
        {
            ChartObjType = ChartConstants.PROBABILITY_SIGMA_AXIS;
        }


        public override int ErrorCheck(int nerror)
        {
            int retcode = 0;
            retcode = base.ErrorCheck(nerror);
            return retcode;
        }

        public void Copy(ProbabilitySigmaAxis source)
        {
            if (source != null)
            {
                InitDefaults();
                base.Copy(source);
            }
        }


        public override Object Clone()
        {
            ProbabilitySigmaAxis newaxis = new ProbabilitySigmaAxis();
            newaxis.Copy(this);
            return newaxis;
        }


        /// <summary>
        /// Swaps reversed ends, then clamps them into the allowed range; equal ends reset to the
        /// full range. For example, min 0.9 and max 0.1 become 0.1 and 0.9. Because the ends
        /// changed, the tick origin also moves to 0.1.
        /// </summary>
        private void FixAxisValues()
        {
            double v1 = AxisMin;
            double v2 = AxisMax;
            AxisMin = Math.Min(v1, v2);
            AxisMax = Math.Max(v1, v2);

            if (AxisMin < ProbabilityScale.MinAllowableValue)
            {
                AxisMin = ProbabilityScale.MinAllowableValue;
            }

            if (AxisMax > ProbabilityScale.MaxAllowableValue)
            {
                AxisMax = ProbabilityScale.MaxAllowableValue;
            }
            if (AxisMin == AxisMax)
            {
                AxisMin = ProbabilityScale.MinAllowableValue;
                AxisMax = ProbabilityScale.MaxAllowableValue;
            }
            if (v1 != AxisMin || v2 != AxisMax) AxisTickOrigin = AxisMin;
        }

        /// <summary>
        /// Class constructor. Sets up an Axis record given a transform and 
        /// axis type. Used to set up the primary axes.
        ///           transform,         transform object
        ///           axtype,            axis type
        /// </summary>
        /// <param name="transform"> coordinate transformation containing scale</param>
        /// <param name="axtype">axis type</param>
        public ProbabilitySigmaAxis(ProbabilityCoordinates transform, int axtype)
        {
            InitDefaults();
            // With a null transform the axis keeps only its type defaults and is never
            // initialized.
            if (transform == null) return;
            InitAxis(transform, axtype, transform.GetStart(axtype), transform.GetStop(axtype));
            CalcAutoAxis();
        }

        public ProbabilitySigmaAxis(ProbabilityCoordinates transform, int axtype, double minval, double maxval)
        {
            InitDefaults();
            if (transform == null) return;
            InitAxis(transform, axtype, minval, maxval);
            CalcAutoAxis(minval, maxval);
        }
        /// <summary>
        /// Always 0, so labels show whole sigma numbers.
        /// </summary>
        public override int CalcAxisLabelsDecimalPos()
        {
            int retval = 0;
            return retval;
        }


        /// <summary>
        /// p1 is the sigma value, and NormP(p1) gives the tick position. The tick stores p1 as its
        /// location, so labels show -3, 3 and so on rather than probabilities.
        /// </summary>
        private void CreateTickAt(double p1, int ticktype)
        {
            double p2 = SPCArrayStatistics.NormP(p1);
            Point2D starttick = new Point2D();
            Point2D stoptick = new Point2D();
            CalcCartesianTickPoint(p2, ticktype, starttick, stoptick, 0);
            AddAxisTick(starttick, stoptick, p1, ticktype);
        }
        private void AddMinorTicks(double majortickstart, double increment, int count)
        {
            // Steps count times from majortickstart by increment, passes NormP of each step to
            // CreateTickAt as a minor tick.
            double p2 = majortickstart;
            double p1 = 0;
            for (int i = 0; i < count; i++)
            {
                p2 +=   increment;
                p1 = SPCArrayStatistics.NormP(p2);
                CreateTickAt(p1, ChartConstants.Y_MINOR_TICK);
            }
        }

        private void DefineProbabilitySigmaAxisTicks()
        {
            ResetAxisTicks();
            // Six major ticks, at ±1, ±2 and ±3 sigma; none is placed at 0.
            CreateTickAt(-3, ChartConstants.Y_MAJOR_TICK);
            CreateTickAt(-2, ChartConstants.Y_MAJOR_TICK);
            CreateTickAt(-1, ChartConstants.Y_MAJOR_TICK);
            CreateTickAt(1, ChartConstants.Y_MAJOR_TICK);
            CreateTickAt(2, ChartConstants.Y_MAJOR_TICK);
            CreateTickAt(3, ChartConstants.Y_MAJOR_TICK);
        }

        public override void CalcAutoAxis()
        {
            // Autoscales from the current coordinate system with ROUND_USE_VALUE, then
            // re-initializes the axis to the result. Attached labels are set to 0 decimals.
            ProbabilityAutoScale newaxis = new ProbabilityAutoScale(ChartObjScale, AxisType, ChartConstants.ROUND_USE_VALUE);
            newaxis.CalcChartAutoScaleTransform();
            InitAxis(ChartObjScale, AxisType, newaxis.GetFinalMin(), newaxis.GetFinalMax());
            if (AxisLabelsObj != null) AxisLabelsObj.SetAxisLabelsDecimalPos(0);
        }

        public void CalcAutoAxis(double rmin, double rmax)
        {
            // Same as above, but from an explicit range instead of the coordinate system's own
            // range.
            ProbabilityAutoScale newaxis = new ProbabilityAutoScale(rmin, rmax, AxisType, ChartConstants.ROUND_USE_VALUE);
            newaxis.CalcChartAutoScaleTransform();
            InitAxis(ChartObjScale, AxisType, newaxis.GetFinalMin(), newaxis.GetFinalMax());
            if (AxisLabelsObj != null) AxisLabelsObj.SetAxisLabelsDecimalPos(0);
        }



        private void DrawProbabilitySigmaAxis(GraphicsPath path)
        {
            ChartObjScale.SetCurrentAttributes(ChartObjAttributes);
            DefineProbabilitySigmaAxisTicks();
            DrawAxis(path);
        }

        public override void Draw(Graphics g2)
        {
            // Fixes the axis ends before ErrorCheck, so out-of-range ends are corrected rather
            // than rejected.
            FixAxisValues();
            if (ErrorCheck(0) != 0) return;
            PrePlot(g2);
            DrawProbabilitySigmaAxis(ThePath);
            if (GetChartObjEnable() == ChartConstants.ENABLE)
                ChartObjScale.DrawPath(g2, ChartObjAttributes.GetCurrentPen(), ThePath);
        }
        public override AxisLabels GetCompatibleAxisLabels()
        {
            return new NumericAxisLabels(this);
        }


        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            return DefaultCheckIntersection(testpoint, np);
        }
    }

}
