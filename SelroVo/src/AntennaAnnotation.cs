#region Using directives

using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using SpcGdiPlusCanvas = System.Drawing.Graphics;

#endregion

namespace SelroVo
{
    /// <summary>
    /// Draws either a circle at a radial value or a line across the radial range, on antenna
    /// coordinates.
    /// </summary>
    public class AntennaAnnotation : GraphObj
    {
        internal int annotationType = ANNOTATE_CIRCLE;

         public AntennaAnnotation()
        {
            InitDefaults();
        }


        public override int ErrorCheck(int nerror)
        {
            int retcode = 0;
            retcode = base.ErrorCheck(nerror);
            return retcode;
        }
        private void InitDefaults()
        {
            chartObjType = ChartConstants.ANTENNA_ANNOTATION;
            positionType = Position2D.POSITION_RELATIVE_Y;
        }

        public void Copy(AntennaAnnotation source)
        {
            if (source != null)
            {
                base.Copy(source);
                annotationType = source.annotationType;
            }
        }


        public override Object Clone()
        {
            AntennaAnnotation newnot = new AntennaAnnotation();
            newnot.Copy(this);
            return newnot;
        }
        
        public AntennaAnnotation (AntennaCoordinates transform, int annotationtype,  double value, ChartAttribute attrib)
        {
            InitDefaults();
            annotationType = annotationtype;
            chartObjAttributes.Copy(attrib);
            SetChartObjScale(transform);
            // The same value fills both X and Y. The circle reads X and the radius line reads Y.
            SetLocation(value, value, Position2D.POSITION_RELATIVE_Y);
        }

        private void DrawAntennaAnnotationCircle(GraphicsPath path)
        {
            Point2D worldpoint = new Point2D();
            Point2D physPtUR = new Point2D();
            Rectangle2D arectangle = new Rectangle2D();
            double height, width;
            
            double anntcircleradius = 1;

            // Only X carries the annotation value; Y is zeroed before the conversion.
            worldpoint.X = location.X;
            worldpoint.Y = 0;

            // go from antenna world to physical
            chartObjScale.ConvertCoord(worldpoint, 1, 
                worldpoint, Position2D.POSITION_RELATIVE_Y);


            // the Y is the radius here.
            // we are going to use the Y value as the radius
            anntcircleradius = worldpoint.GetY();

            // Corners of a square of side 2r centred on the physical origin. For example, r = 3
            // gives (-3,-3) and (3,3).
            worldpoint.SetLocation(-anntcircleradius, -anntcircleradius);
            physPtUR.SetLocation(anntcircleradius, anntcircleradius);

            // conver the center, and the upper right.
            chartObjScale.ConvertCoord(worldpoint, 0,
                worldpoint, 1);
            chartObjScale.ConvertCoord(physPtUR, 0,
                physPtUR, 1);

            // compute the radius and center in window coords.  just define the maxima and minima of 
            // the window area
            width = physPtUR.GetX() - worldpoint.GetX();
            // Window y grows downward, so height is the lower corner's y minus the upper corner's
            // y. Swapping them gives a negative height.
            height = worldpoint.GetY() - physPtUR.GetY();
            // set up the rectangle
            arectangle.SetFrame(worldpoint.GetX(), physPtUR.GetY(), width, height);

            // add to path
            path.AddEllipse(arectangle.GetRectangleF());
        }

        /// <summary>
        /// draw line from min of radial axis to location.
        /// </summary>
        /// <param name="path"></param>
        private void DrawAnnotationRadius(GraphicsPath path)
        {
            Point2D lineBegin = new Point2D();
            Point2D lineEnd = new Point2D();

            // set the start to be the radial minimum value at nLoc
            AntennaCoordinates antennascale = (AntennaCoordinates)ChartObjScale;
            // The line always runs from the radial minimum to the radial maximum at location.Y.
            // The cast above throws if the scale is not AntennaCoordinates.
            lineBegin.SetLocation(antennascale.radialMinimum, location.Y);
            lineEnd.SetLocation(antennascale.radialMaximum, location.Y);

            antennascale.AntennaLineAbs( path, lineBegin.X, lineBegin.Y, 
                                    lineEnd.X, lineEnd.Y, false);

        }


        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            return DefaultCheckIntersection(testpoint, np);
        }


        public override void Draw(Graphics g2)
        {
            // An annotation type other than circle or radius draws nothing. The path is rebuilt on
            // every draw and emptied afterwards, and the bounding box is reset without being
            // refilled.
            if (ErrorCheck(0) != 0) return;
            thePath = new GraphicsPath();
            chartObjScale.ChartTransform(g2);
            chartObjScale.SetCurrentAttributes(chartObjAttributes);

            if (annotationType == ANNOTATE_CIRCLE) DrawAntennaAnnotationCircle(thePath);
            else if (annotationType == ANNOTATE_RADIUS) DrawAnnotationRadius(thePath);
            else return;

            if (GetChartObjEnable() == ChartConstants.ENABLE)
                chartObjScale.DrawPath(g2, chartObjAttributes.GetCurrentPen(), thePath);
            thePath.Reset();
            boundingBox.Reset();
        }


        /// <summary>
        /// set annotation type; circle or radius.
        ///anntype,           annotation type
        ///
        /// </summary>
        public void SetAnnotationType(int anntype)
        {
            annotationType = anntype;
        }

        /// <summary>
        /// get annotation type
        /// </summary>
        public int GetAnnotationType()
        {
            return annotationType;
        }
        public int AnnotationType
        { get { return annotationType; } set { annotationType = value; } }
    }

}
