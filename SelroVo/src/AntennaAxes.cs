/*
 * Draws an antenna (polar) axis: a circle at the outer radius with angle ticks around it, plus a
 * linear radial axis held in antennaYAxis. The radial axis is rebuilt from a copy of the antenna
 * coordinate system whose border height is halved and whose Y range is the radial minimum to
 * maximum. Every call to SetChartObjScale rebuilds it, and so does every Draw. Draw works in
 * order: PrePlot, rescale, draw the radial axis, PrePlot again, compute the outer ticks, then add
 * the ticks and the circle to thePath and stroke it. A linked AntennaAxesLabels object, reachable
 * from here, labels the outer ticks.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelroVo
{
    public class AntennaAxes : LinearAxis
    {
        /// <summary>
        /// Radial axis drawn with this axis. Update replaces it with a fresh LinearAxis, so
        /// settings made on the old one through GetAntennaYAxis are lost.
        /// </summary>
        internal LinearAxis antennaYAxis = new LinearAxis();
        /// <summary>
        /// Labels attached to this axis. An AntennaAxesLabels constructor sets this back-reference
        /// to itself, so the newest labels object wins.
        /// </summary>
        internal AntennaAxesLabels AntennaAxesLabels = null;
        public AntennaAxes()
        {
            InitAntennaAxesDefaults();
        }

        /// <summary>
        /// Code 100 is set only when no earlier error is pending and the radial axis is null.
        /// Otherwise the radial axis's own check result is passed on to the base check.
        /// </summary>
        public override int ErrorCheck(int nerror)
        {
            int retcode = 0;
            if (nerror == 0)
            {
                if (antennaYAxis == null) nerror = 100;
                if (nerror == 0) nerror = antennaYAxis.ErrorCheck(nerror);
            }
            retcode = base.ErrorCheck(nerror);
            return retcode;
        }

        public void Copy(AntennaAxes source)
        {
            if (source != null)
            {
                base.Copy(source);
                // The radial axis is copied through Clone, while the labels reference below is
                // shared between source and copy.
                antennaYAxis = (LinearAxis)source.antennaYAxis.Clone();
                this.AntennaAxesLabels = source.AntennaAxesLabels;
            }
        }


        public override Object Clone()
        {
            AntennaAxes newaxis = new AntennaAxes();
            newaxis.Copy(this);
            return newaxis;
        }

        /// <summary>
        /// Autoscaling here re-runs Update instead of base axis autoscaling, so the angle axis and
        /// a new radial axis are rebuilt from the current scale's Y start and stop.
        /// </summary>
        public override void CalcAutoAxis()
        {
            Update();
        }



        private void UpdateAxis(LinearAxis yaxis)
        {
            // update the antenna Y axis defaults
            if (yaxis != null)
            {
                // The coordinate system and its border are copied first, so the halved height and
                // radial range below are not assigned into chartObjScale itself.
                AntennaCoordinates sc = (AntennaCoordinates) chartObjScale.Clone();
                Rectangle2D r = (Rectangle2D) chartObjScale.graphBorder.Clone();
                // The radial axis spans half the plot border height; for example, a border 400
                // high gives an axis 200 high.
                r.Height /= 2;
                sc.graphBorder = r;
                sc.ScaleStartY = (double)sc.radialMinimum;
                sc.ScaleStopY = (double)sc.radialMaximum;
                yaxis.SetChartObjScale((PhysicalCoordinates)sc);
                yaxis.CalcAutoAxis();
                yaxis.SetAxisIntercept(0);
                // Ticks are counted from the radial axis minimum, and the axis is drawn with line
                // width 0.
                yaxis.SetAxisTickOrigin(antennaYAxis.AxisMin);
                yaxis.SetAxisTickDir(ChartConstants.AXIS_TICK_UP);
                yaxis.LineWidth = 0;
            }
        }

        
        /// <summary>
        /// Rebuilds the radial axis settings from the new transform on each call. Draw calls this
        /// every time it runs.
        /// </summary>
        public void SetChartObjScale(AntennaCoordinates transform)
        {
            base.SetChartObjScale(transform);
            if (antennaYAxis != null)
            {
                UpdateAxis(antennaYAxis);
            }
        }


        public  void InitAntennaAxesDefaults()
        {
            
            chartObjType = ChartConstants.ANTENNA_AXES;
            axisTickSpace = AXIS_TICK_MAJ;
            axisMinorTicksPerMajor = ANGLE_MINMAJ;
            axisMajorTickLength = TICK_LENGTH_LONG;
            axisMinorTickLength = TICK_LENGTH_SHORT;
        }


        private void Update()
        {
            InitAxis(chartObjScale, ChartConstants.Y, 
                chartObjScale.GetStart(ChartConstants.Y), chartObjScale.GetStop(ChartConstants.Y));
            antennaYAxis = new LinearAxis(chartObjScale, ChartConstants.Y);
            if (antennaYAxis != null)
            {
                UpdateAxis(antennaYAxis);
            }
        }

        /// <summary>
        /// The radial axis is set up twice here: once inside SetChartObjScale, then again by
        /// Update, which also replaces it.
        /// </summary>
        public AntennaAxes(AntennaCoordinates transform)
        {
            InitAntennaAxesDefaults();
            SetChartObjScale(transform);
            Update();
        }

        public override void SetChartObjAttributes(ChartAttribute attr)
        {
            base.SetChartObjAttributes(attr);
            // The same attribute object is handed to the radial axis, so both axes draw with one
            // set of attributes.
            antennaYAxis.SetChartObjAttributes(attr);
        }


        /// <summary>
        /// Angle ticks go on this axis and radial ticks on antennaYAxis, both with tick origin 0.
        /// </summary>
        public void SetAntennaAxesTicks(double axestickspace, int axesntickspermajor,
              double angletickspace, int anglentickspermajor)
        {
            // angle ticks
            SetAxisTicks(0, angletickspace, anglentickspermajor);
            // axes ticks
            antennaYAxis.SetAxisTicks(0, axestickspace, axesntickspermajor);
        }

        public void SetAntennaAxesTicks(double axestickspace, int axesntickspermajor,
            double angletickspace, int anglentickspermajor,
            double minorticklength, double majorticklength, int tickdir)
        {
            // angle ticks
            SetAntennaAxesTicks(axestickspace, axesntickspermajor, angletickspace, anglentickspermajor);
            // The short overload has already set spacing; these calls set spacing again and add
            // tick lengths and direction to both axes.
            SetAxisTicks(0, angletickspace, anglentickspermajor, minorticklength, majorticklength, tickdir);
            antennaYAxis.SetAxisTicks(0, axestickspace, axesntickspermajor, minorticklength, 
                majorticklength, tickdir);
        }

        /// <summary>
        /// This deviates from the norm with axis drawing.  This particular axis class draws axis differently than
        /// the base axis class, since it's not dependent on start/stop values.
        /// </summary>
        /// <param name="path"></param>
        private void DrawOuterCircle(GraphicsPath path)
        {
            Point2D t1 = new Point2D();
            Point2D t2 = new Point2D();
            Arc2D theArc = new Arc2D();

            // Scale start and stop corners are converted from physical (0) to window (1)
            // coordinates. Window Y grows downward, so height is t1.Y minus t2.Y. For example, t1
            // at (50,450) and t2 at (450,50) give the frame (50,50,400,400).
            t1.SetLocation(chartObjScale.ScaleStartX, chartObjScale.ScaleStartY);
            t2.SetLocation(chartObjScale.ScaleStopX, chartObjScale.ScaleStopY);
            
            // to window
            chartObjScale.ConvertCoord(t1, 0, t1, 1);
            chartObjScale.ConvertCoord(t2, 0, t2, 1);

            double width = t2.GetX() - t1.GetX();
            double height = t1.GetY() - t2.GetY();


            // set up the box to draw the arc in
            theArc.SetFrame(t1.GetX(), t2.GetY(), width, height);
            path.AddEllipse(theArc.GetRectangle());
        }


        /// <summary>
        /// This function computes the apex coordinates locations for the tick marks based on 
        /// current scale params.
        /// </summary>
        private void CalcOuterTicks()
        {
            Point2D t1 = new Point2D();
            Point2D t2 = new Point2D();
            // temp for calc
            double x1, y1, x2, y2, radius;
            double graph_aspect_ratio = (double)chartObjScale.GetGraphAspectRatio();
            int ndirection = 0;
            int ntickcount = 0;
            //clear ticks arraylist
            double majorticksize, minorticksize;
            double xcenter, ycenter, rangle;
            Dimension physicalDimension, windowDimensions;
            ResetAxisTicks();

            Point2D centerpoint = new Point2D();

            majorticksize = GetAxisMajorTickLength() * resizeMultiplier;
            minorticksize = GetAxisMinorTickLength() * resizeMultiplier;

            // The physical outer radius is ScaleStopY. It is converted as a dimension, and its
            // window width becomes the circle radius used for tick starts.
            radius = chartObjScale.ScaleStopY;
            physicalDimension = new Dimension();


            physicalDimension.SetSize(radius, radius);

            windowDimensions = chartObjScale.ConvertDimension(0,
                physicalDimension, 1);

            centerpoint = chartObjScale.ConvertCoord(0, centerpoint, 1);

            xcenter = centerpoint.GetX();
            ycenter = centerpoint.GetY();


            radius = windowDimensions.GetWidth();
            // Tick lengths were first scaled by resizeMultiplier. Each tick then runs from the
            // circle outward to radius plus its length.
            minorticksize = radius + minorticksize;
            majorticksize = radius + majorticksize;
             
            // With axisTickSpace 10 there are 36 ticks, at antenna angles 0, 10, … 350.
            ntickcount = (int)(360 / axisTickSpace);

            double angle = 0.0;
            double tpoint = 0;
            for (int i = 0; i < ntickcount; i++)
            {
                // The antenna angle is converted with AntennaToPolar before taking radians. The
                // tick still records the unconverted antenna angle, which the labels later read
                // back.
                tpoint = ChartSupport.AntennaToPolar(angle);
                rangle = (Math.PI / 180.0) * tpoint;

                x1 = radius * Math.Cos(rangle);
                y1 = radius * Math.Sin(rangle) * graph_aspect_ratio;

                // Every axisMinorTicksPerMajor-th tick, starting with the first, is major. With 3
                // per major and spacing 10, majors fall at 0, 30, 60 and so on.
                if (i % axisMinorTicksPerMajor == 0)
                {
                    x2 = majorticksize * Math.Cos(rangle);
                    y2 = majorticksize * Math.Sin(rangle) * graph_aspect_ratio;
                    ndirection = ChartConstants.Y_MAJOR_TICK;
                }
                else
                {
                    x2 = minorticksize * Math.Cos(rangle);
                    y2 = minorticksize * Math.Sin(rangle)* graph_aspect_ratio;
                    ndirection = ChartConstants.Y_MINOR_TICK;
                }
 
                // Y offsets are scaled by the graph aspect ratio and subtracted from the center,
                // because window Y increases downward.
                t1.SetLocation(xcenter + x1, ycenter - y1);
                t2.SetLocation(xcenter + x2, ycenter - y2);

                AddAxisTick(t1, t2, angle, ndirection);
                angle += axisTickSpace;
            }
        }


      
        public AntennaAxesLabels GetAntennaAxesLabels()
        {
            return this.AntennaAxesLabels;
        }

        public void SetAntennaAxesLabels(AntennaAxesLabels axeslabels)
        {
            this.AntennaAxesLabels = axeslabels;
        }


        public LinearAxis GetAntennaYAxis()
        {
            return antennaYAxis;
        }

        public void SetAntennaYAxis(LinearAxis axis)
        {
            antennaYAxis = axis;
        }

        public override void Draw(Graphics g2)
        {
            if (ErrorCheck(0) != 0) return;

            // The radial axis is drawn between the two PrePlot calls. The outer ticks and circle
            // are then built into thePath and stroked with the same current pen.
            PrePlot(g2);
            // take care of drawing the right axis as well
            SetChartObjScale((AntennaCoordinates)GetChartObjScale());

            chartObjScale.SetCurrentAttributes(chartObjAttributes);
            antennaYAxis.ChartObjAttributes = chartObjAttributes;
            antennaYAxis.SetChartObjEnable(GetChartObjEnable());
            antennaYAxis.Draw(g2);
            PrePlot(g2);
            CalcOuterTicks();
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
            DrawAxisTicks(thePath);
            DrawOuterCircle(thePath);
            boundingBox.Reset();
            // boundingBox is rebuilt from the finished path before thePath is released.
            boundingBox.AddPath(thePath, false);
            if (GetChartObjEnable() == ChartConstants.ENABLE)
                chartObjScale.DrawPath(g2, chartObjAttributes.GetCurrentPen(), thePath);
            thePath = null;	
        }


        /// <summary>
        /// The new labels object registers itself on this axis through its constructor, replacing
        /// any earlier AntennaAxesLabels link.
        /// </summary>
        public AxisLabels GetCompatibleAxesLabels()
        {
            return new AntennaAxesLabels(this);
        }



    }
}
