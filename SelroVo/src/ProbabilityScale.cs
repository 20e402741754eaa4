/*
 * Scale that maps probabilities to a working coordinate with InverseNormP and back with NormP. Its
 * start and stop are bounded by two static limits shared by every instance. The limits can only be
 * set within .0001 to .9999. ErrorCheck first forces the range inside the limits before the base
 * check runs.
 */
using System;
using System.Linq;

namespace SelroVo
{
    public class ProbabilityScale : Scale
    {
        /// <summary>
        /// Static, so changing a limit affects every ProbabilityScale created or checked after the
        /// change.
        /// </summary>
        internal static double minAllowableValue = DEF_PROB_MIN;
        internal static double maxAllowableValue = DEF_PROB_MAX;

        private void InitDefaults()
        {
            // probability scale by default
            SetScale(minAllowableValue, maxAllowableValue);
            ChartObjType = ChartConstants.NORM_PROBABILITY_SCALE_OBJ;
        }

 
        /// <summary>
        /// Clamps the range into the limits, for example start 0 to the minimum limit. Equal start
        /// and stop reset to the full allowed range.
        /// </summary>
        private void AdjustProbabilityScaleForCommonErrors()
        {
            if (ScaleStart < minAllowableValue) ScaleStart = minAllowableValue;
            if (ScaleStop > maxAllowableValue) ScaleStop = maxAllowableValue;
            if (ScaleStart == ScaleStop)
            {
                ScaleStop = maxAllowableValue;
                ScaleStart = minAllowableValue;
            }
        }
        public override int ErrorCheck(int nerror)
        {
            int retcode = 0;
            // ErrorCheck changes ScaleStart and ScaleStop before checking, so an out-of-range
            // scale is corrected rather than reported.
            AdjustProbabilityScaleForCommonErrors();
            retcode = base.ErrorCheck(nerror);
            return retcode;
        }

        public void Copy(ProbabilityScale source)
        {
            if (source != null)
            {
                base.Copy(source);
            }
        }


        public override Object Clone()
        {
            ProbabilityScale newscale = new ProbabilityScale();
            newscale.Copy(this);
            return newscale;
        }

        public ProbabilityScale()
        {
            InitDefaults();
        }

        public ProbabilityScale(double rstart, double rstop)
        {
            InitDefaults();
            SetScale(rstart, rstop);
        }

        public override AutoScale GetCompatibleAutoScale()
        {
            return new ProbabilityAutoScale();
        }


        public override Axis GetCompatibleAxis()
        {
            return new ProbabilityAxis();
        }

        public override double PhysToWorkingScale(double v)
        {
            v = SPCArrayStatistics.InverseNormP(v);
            return v;
        }


        public override double WorkingToPhysScale(double v)
        {
            v = SPCArrayStatistics.NormP(v);
            return v;
        }

        /// <summary>
        /// Increments are added in whatever coordinate the caller passes, with no probability
        /// conversion.
        /// </summary>
        public override double CoordinateAdd(double v, double rincrement)
        {
            return v + rincrement;
        }

        public static void SetMinAllowableValue(double v)
        {
            // The lower limit never drops below .0001; passing 0 stores .0001.
            minAllowableValue = Math.Max(.0001, v);
        }

        public static void SetMaxAllowableValue(double v)
        {
            // The upper limit never rises above .9999; passing 1 stores .9999.
            maxAllowableValue = Math.Min (.9999, v);
        }

        public static double MinAllowableValue 
        { 
            set
            {
                SetMinAllowableValue(value);
            }
            get { return minAllowableValue; } 
        }

        public static double MaxAllowableValue
        { 
            set
            {
                SetMaxAllowableValue(value);
            }
            get { return maxAllowableValue; } 
        }

    }
}
