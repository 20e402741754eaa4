/*
 * Coordinate system with a linear X scale and a normal-probability Y scale by default; either axis
 * can be switched to log, probability or linear. Every dataset AutoScale overload passes to one of
 * two private CalcAutoScale methods. These ask the current X and Y scale objects for matching
 * autoscale objects, so a probability axis is autoscaled by ProbabilityAutoScale. The resulting
 * minima and maxima are written back with SetPhysScale. Scale types therefore have to be chosen
 * before autoscaling, because changing a transform replaces the scale object and its range.
 */
using System;

namespace SelroVo
{
    public class ProbabilityCoordinates : PhysicalCoordinates
    {
        private void InitDefaults()
        {
            // X gets a linear scale and Y a probability scale, each created with its default
            // range.
            SetProbabilityScaleTransforms(ChartConstants.SCALE_LINEAR, ChartConstants.SCALE_PROBABILITY);
            ChartObjType = ChartConstants.PROBABILITY_COORDINATES;
        }


        public override int ErrorCheck(int nerror)
        {
            int retcode = 0;
            retcode = base.ErrorCheck(nerror);
          
            return retcode;
        }

        public void Copy(ProbabilityCoordinates source)
        {
            if (source != null)
            {
                base.Copy(source);
            }
        }


        /// <summary>
        /// The source is cast to ProbabilityCoordinates, so any other non-null type throws
        /// InvalidCastException.
        /// </summary>
        public override void Copy(Object source)
        {
            if (source != null)
            {
                Copy((ProbabilityCoordinates)source);
            }
        }


        public override Object Clone()
        {
            ProbabilityCoordinates newtransform = new ProbabilityCoordinates();
            newtransform.Copy(this);
            return newtransform;
        }

        public ProbabilityCoordinates()
        {
            InitDefaults();
        }

        public override void AutoScale(ChartDataset dataset, int nroundmodex,  int nroundmodey)
        {
            CalcAutoScale(dataset, nroundmodex, nroundmodey);
        }

        public override void AutoScale(ChartDataset dataset)
        {
            // Overloads without rounding modes use ROUND_TO_USE_VALUE on both axes. The
            // GroupDataset overload with one mode uses that mode for both.
            CalcAutoScale(dataset, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);
        }


        public override void AutoScale(ChartDataset[] datasets)
        {
            CalcAutoScale(datasets, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);

        }

        public override void AutoScale(ChartDataset[] datasets, int nroundmodex, int nroundmodey)
        {
            CalcAutoScale(datasets, nroundmodex, nroundmodey);
        }

        public void AutoScale(SimpleDataset dataset, int nroundmodex, int nroundmodey)
        {
            CalcAutoScale(dataset, nroundmodex, nroundmodey);
        }

        public void AutoScale(SimpleDataset dataset)
        {
            CalcAutoScale(dataset, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);
        }

        public void AutoScale(SimpleDataset[] datasets, int nroundmodex, int nroundmodey)
        {
            CalcAutoScale(datasets, nroundmodex, nroundmodey);
        }


        public void AutoScale(SimpleDataset[] datasets)
        {
            CalcAutoScale(datasets, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);

        }

        public void AutoScale(GroupDataset dataset, int nroundmodex, int nroundmodey)
        {
            CalcAutoScale(dataset, nroundmodex, nroundmodey);
        }

        public void AutoScale(GroupDataset dataset, int nroundmode)
        {
            CalcAutoScale(dataset, nroundmode, nroundmode);
        }


        public void AutoScale(GroupDataset dataset)
        {
            CalcAutoScale(dataset, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);
        }


        public void AutoScale(GroupDataset[] datasets, int nroundmodex, int nroundmodey)
        {
            CalcAutoScale(datasets, nroundmodex, nroundmodey);

        }


        public void AutoScale(GroupDataset[] datasets)
        {
            CalcAutoScale(datasets, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);

        }

        /// <summary>
        /// X and Y are autoscaled independently from the same dataset. SetPhysScale takes its
        /// arguments in the order xmin, ymin, xmax, ymax.
        /// </summary>
        private void CalcAutoScale(ChartDataset dataset, int nroundmodeX,  int nroundmodeY)
        {
            AutoScale xscale;
            AutoScale yscale;
            xscale = XScale.GetCompatibleAutoScale();
            yscale = YScale.GetCompatibleAutoScale();
            xscale.SetChartAutoScale(dataset, ChartConstants.X, nroundmodeX);
            xscale.CalcChartAutoScaleDataset();
            yscale.SetChartAutoScale(dataset, ChartConstants.Y, nroundmodeY);
            yscale.CalcChartAutoScaleDataset();
            SetPhysScale(xscale.GetFinalMin(), yscale.GetFinalMin(), xscale.GetFinalMax(), yscale.GetFinalMax());
            xscale = null;
            yscale = null;
        }


        private void CalcAutoScale(ChartDataset[] datasets, int nroundmodeX,  int nroundmodeY)
        {
            // ndatasets is never read; the array goes straight to the autoscale objects, which
            // combine all datasets per axis.
            int ndatasets = datasets.Length;
            AutoScale xscale;
            AutoScale yscale;
            xscale = XScale.GetCompatibleAutoScale();
            yscale = YScale.GetCompatibleAutoScale();
            xscale.SetChartAutoScale(datasets, ChartConstants.X, nroundmodeX);
            xscale.CalcChartAutoScaleDatasets();
            yscale.SetChartAutoScale(datasets, ChartConstants.Y, nroundmodeY);
            yscale.CalcChartAutoScaleDatasets();
            SetPhysScale(xscale.GetFinalMin(), yscale.GetFinalMin(), xscale.GetFinalMax(), yscale.GetFinalMax());
            xscale = null;
            yscale = null;
        }

        /// <summary>
        /// The axis type comes from the scale on that axis, so Y with a ProbabilityScale yields a
        /// ProbabilityAxis. The requested axis id is then stamped onto it; any value other than X
        /// is treated as Y.
        /// </summary>
        public override Axis GetCompatibleAxis(int axis)
        {
            Axis newaxis;
            if (axis == ChartConstants.X) newaxis = XScale.GetCompatibleAxis();
            else newaxis = YScale.GetCompatibleAxis();
            newaxis.SetAxisType(axis);
            return newaxis;
        }

        public ProbabilityCoordinates(int xscale, int yscale)
        {
            // This constructor sets only the two scale transforms from its arguments and does not
            // run InitDefaults.
            SetProbabilityScaleTransforms(xscale, yscale);
        }

        public ProbabilityCoordinates(double rX1, double rY1, double rX2, double rY2)
        {
            InitDefaults();
            // InitDefaults runs first, so the bounds apply to a linear X and probability Y pair.
            SetCoordinateBounds(rX1, rY1, rX2, rY2);
        }


        public void SetProbabilityScaleTransforms(int xscale, int yscale)
        {
            SetProbabilityXScaleTransform(xscale);
            SetProbabilityYScaleTransform(yscale);
        }

        public void SetProbabilityXScaleTransform(int xscale)
        {
            // Any code other than SCALE_LOG or SCALE_PROBABILITY gives a linear scale. The new
            // scale replaces the old one, so a range set earlier on X is lost.
            if (xscale == ChartConstants.SCALE_LOG) XScale = new LogScale(DEF_LOG_MIN, DEF_LOG_MAX);
            else if (xscale == ChartConstants.SCALE_PROBABILITY) XScale = new ProbabilityScale(ProbabilityScale.MinAllowableValue, ProbabilityScale.MaxAllowableValue);
            else XScale = new LinearScale(DEF_LINEAR_MIN, DEF_LINEAR_MAX);
            SetXScale(XScale);
        }


        /// <summary>
        /// set y scale transformation for this Coordinate Transform 
        ///</summary>
        ///<param name="yscale">
        /// specifies which ChartTransform Class to use for y scale
        ///         1. SCALE_LOG
        ///         2. SCALE_PROBABILITY
        ///         3. SCALE_LINEAR
        ///    default is linear
        ///</param>
        public void SetProbabilityYScaleTransform(int yscale)
        {
            if (yscale == ChartConstants.SCALE_LOG) YScale = new LogScale(DEF_LOG_MIN, DEF_LOG_MAX);
            else if (yscale == ChartConstants.SCALE_PROBABILITY) YScale = new ProbabilityScale(ProbabilityScale.MinAllowableValue, ProbabilityScale.MaxAllowableValue);
            else YScale = new LinearScale(DEF_LINEAR_MIN, DEF_LINEAR_MAX);
            SetYScale(YScale);
        }

        /// <summary>
        /// Autoscales from this coordinate system's current ranges instead of from data, using the
        /// same scale-matched autoscale objects.
        /// </summary>
        public override void AutoScale(int nroundmodeX, int nroundmodeY)
        {
            AutoScale xscale;
            AutoScale yscale;
            xscale = XScale.GetCompatibleAutoScale();
            yscale = YScale.GetCompatibleAutoScale();
            xscale.SetChartAutoScale((PhysicalCoordinates)this, ChartConstants.X, nroundmodeX);
            xscale.CalcChartAutoScaleTransform();
            yscale.SetChartAutoScale((PhysicalCoordinates)this, ChartConstants.Y, nroundmodeY);
            yscale.CalcChartAutoScaleTransform();
            SetPhysScale(xscale.GetFinalMin(), yscale.GetFinalMin(), xscale.GetFinalMax(), yscale.GetFinalMax());
            xscale = null;
            yscale = null;
        }

        public override bool CheckValidPoint(double x, double y)
        {
            bool bretval;
            // Validity depends only on ChartSupport.BGoodValue for the pair; no probability-range
            // test is made here.
            bretval = ChartSupport.BGoodValue(x, y);
            return bretval;
        }
    }
}
