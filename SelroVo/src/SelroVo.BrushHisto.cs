/*
 * Lets the user drag a dashed rectangle over a frequency histogram and selects the bins whose
 * start edge and count fall inside it. Press, move and release drive the same reversible
 * rubber-band drawing through shared device-corner fields, and the release calls ProcessBrush.
 * ProcessBrush maps the corners through the single transform, then steps a bin start edge from the
 * scale's X start by the bin interval. The indices of matching bins go to the chart when it is a
 * FrequencyHistogramChart.
 */
#region

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace SelroVo
{
    /// <summary>
    /// Summary description for BrushHisto.
    /// </summary>
    public class BrushHisto : MouseListener
    {
        #region field variables

        #region current locations in logical and device

        /// <summary>
        /// Brush corners in the transform's coordinates, set by SetPhysBrushLocations. ProcessBrush
        /// uses their X values as the bin-edge range and their Y values as the count range.
        /// </summary>
        internal Point2D brushMinLocation = new Point2D();
        internal Point2D brushMaxLocation = new Point2D();
        /// <summary>
        /// Moving corner in device pixels, despite the region name; Draw spans the frame from
        /// brushDevStartLoc to it.
        /// </summary>
        internal Point2D brushCurrentLocation = new Point2D();

        #endregion

        #region device coordinates for previous, current and move

        internal Point2D brushDevLocation = new Point2D();
        /// <summary>
        /// The corner drawn last, which the next move redraws to erase.
        /// </summary>
        internal Point2D PrevDevLocation = new Point2D();
        /// <summary>
        /// Press and release corners in device pixels; SetPhysBrushLocations and the zoom getters
        /// read them.
        /// </summary>
        internal Point2D brushDevStartLoc = new Point2D();

        internal Point2D brushDevEndLoc = new Point2D();

        #endregion

        /// <summary>
        /// Basis for CalcBrushRangeLimits until InitBrush replaces it with the chart's transform.
        /// </summary>
        private PhysicalCoordinates initialBrushCoordinates = new CartesianCoordinates();
        internal bool brushXEnable = true;
        internal bool brushYEnable = true;
        internal int brushXRoundMode = 2;
        internal int brushYRoundMode = 2;
        /// <summary>
        /// Minimum physical width and height the brush must span before ProcessBrush selects bins;
        /// derived from brushRangeLimitsRatio and the scale extent.
        /// </summary>
        internal Dimension brushRangeLimits = new Dimension(0.01, 0.01);
        internal Dimension brushRangeLimitsRatio = new Dimension(0.0000001, 0.0000001);
        private bool brushObjActive = false;
        /// <summary>
        /// Mode 1 derives the frame height from its width, and mode 2 derives the width from the
        /// height, via the graph aspect ratio.
        /// </summary>
        internal int arCorrectionMode = 0;

        #endregion

        #region construction / destruction

        /// <summary>
        /// ProcessBrush reads bin counts from row 0 of GetYData, the bin width from element [1, 0]
        /// and the bin count from GetXData's length. localTransforms is the one scale used for
        /// drawing and for conversion.
        /// </summary>
        internal GroupDataset localDataSet = null;
        internal PhysicalCoordinates localTransforms = null;

        /// <summary>
        /// Leaves the component, scale and data unset; Clone relies on Copy to fill them in.
        /// </summary>
        public BrushHisto()
        {
            InitBrushDefaults();
            tempGraphics = null;
        }

        #endregion

        /// <summary>
        /// Missing component sets code 50, then a missing scale sets 20, which wins when both are
        /// absent; the base method decides the result.
        /// </summary>
        public override int ErrorCheck(int nerror)
        {
            int ret = 0;

            if (chartObjComponent == null)
                nerror = 50;
            if (GetChartObjScale() == null)
                nerror = 20;

            ret = base.ErrorCheck(nerror);

            return (ret);
        }

        /// <summary>
        /// Range Dimensions are cloned; the component, dataset and transform are shared references.
        /// arCorrectionMode and initialBrushCoordinates keep the target's own values. A null source
        /// changes nothing.
        /// </summary>
        public void Copy(BrushHisto source)
        {
            if (source != null)
            {
                base.Copy(source);
                chartObjComponent = source.chartObjComponent;
                brushObjActive = source.brushObjActive;
                brushXEnable = source.brushXEnable;
                brushYEnable = source.brushYEnable;
                brushXRoundMode = source.brushXRoundMode;
                brushYRoundMode = source.brushYRoundMode;
                if (source.brushRangeLimits != null)
                    brushRangeLimits = (Dimension)source.brushRangeLimits.Clone();
                if (source.brushRangeLimitsRatio != null)
                    brushRangeLimitsRatio = (Dimension)source.brushRangeLimitsRatio.Clone();
                localDataSet = source.localDataSet;
                localTransforms = source.localTransforms;
            }
        }

        /// <summary>
        /// The clone gets only what Copy transfers.
        /// </summary>
        public override Object Clone()
        {
            BrushHisto atemp = new BrushHisto();
            atemp.Copy(this);
            return (atemp);
        }

        private void InitBrushDefaults()
        {
            chartObjType = 900;
            brushObjActive = false;
            SetLineStyle(DashStyle.Dash);
            LineColor = Color.White;
        }

        /// <summary>
        /// Example: an X scale from 10 to 60 and ratio 0.0000001 give a minimum width of 0.000005.
        /// </summary>
        private void CalcBrushRangeLimits(PhysicalCoordinates chartscale)
        {
            double width = Math.Abs(chartscale.GetScaleStopX() - chartscale.GetScaleStartX());
            double height = Math.Abs(chartscale.GetScaleStopY() - chartscale.GetScaleStartY());
            width *= brushRangeLimitsRatio.GetWidth();
            height *= brushRangeLimitsRatio.GetHeight();
            brushRangeLimits.SetSize(width, height);
        }

        /// <summary>
        /// The single transform serves as drawing scale, range-limit basis and the conversion used
        /// by ProcessBrush.
        /// </summary>
        private void InitBrush(ChartView component, PhysicalCoordinates transform, GroupDataset sds)
        {
            InitBrushDefaults();
            chartObjComponent = component;
            initialBrushCoordinates = transform;
            SetChartObjScale(transform);
            CalcBrushRangeLimits(initialBrushCoordinates);
            localDataSet = sds;
            localTransforms = transform;
            enabled = true;
        }

        public BrushHisto(ChartView component, PhysicalCoordinates transform, GroupDataset sds)
        {
            InitBrush(component, transform, sds);

        }

        /// <summary>
        /// Only an active brush with exactly buttonMask pressed redraws.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs mouseevent)
        {
            MouseButtons button = mouseevent.Button;

            if (brushObjActive && button == buttonMask)
            {
                brushDevLocation.SetLocation(mouseevent.X, mouseevent.Y);

                /* this is to erase previous */
                brushCurrentLocation.SetLocation(PrevDevLocation.GetX(), PrevDevLocation.GetY());
                // Redrawing the old frame before the new one keeps only one frame on screen;
                // changing the order leaves stale frames.
                Draw(tempGraphics);

                /* this is to draw new */
                brushCurrentLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
                Draw(tempGraphics);

                PrevDevLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
            }
        }

        /// <summary>
        /// Starts only after ErrorCheck returns 0 and the listener is enabled; any pressed button
        /// overlapping buttonMask is enough here.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs mouseevent)
        {
            if (ErrorCheck(0) != 0)
                return;

            if (!enabled) return;

            if ((mouseevent.Button & buttonMask) != 0)
            {
                chartObjScale.ChartTransform(tempGraphics);
                brushObjActive = true;
                brushDevLocation.SetLocation(mouseevent.X, mouseevent.Y);
                brushDevStartLoc.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
                brushCurrentLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
                // XOR mode starts before the first Draw, so the initial zero-size frame can be
                // reversed by the first move.
                chartObjScale.StartXORMode(chartObjComponent, chartObjAttributes.PrimaryColor, 0);
                Draw(tempGraphics);
                PrevDevLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
            }
        }
        /// <summary>
        /// Returns without changing the chart when there is no transform or dataset, when the drag
        /// is too small in pixels, or when the converted range is below brushRangeLimits.
        /// </summary>
        private void ProcessBrush()
        {
            /* set up device coordinate list for selecting objects*/
            if (localTransforms == null)
                return;
            if (localDataSet == null)
            {
                return;
            }

            if (SetPhysBrushLocations(this.localTransforms))
            {
                double dx = Math.Abs(brushMaxLocation.GetX() - brushMinLocation.GetX());
                double dy = Math.Abs(brushMaxLocation.GetY() - brushMinLocation.GetY());

                /* make sure radii are not too small */
                if ((dx < brushRangeLimits.GetWidth() || dy < brushRangeLimits.GetHeight()))
                    return;

                ArrayList selPoints = new ArrayList();

                double xStart = brushMinLocation.GetX();
                double xEnd = brushMaxLocation.GetX();
                // Example: ScaleStartX 10, interval 5 and a brush from X 12 to 27 test edges 10,
                // 15, 20, 25 and 30. Bins 1, 2 and 3 pass, since an edge must satisfy xStart <=
                // edge < xEnd.
                double frqStart = localTransforms.ScaleStartX;
                double[,] yDat = this.localDataSet.GetYData();
                double interval = yDat[1, 0];
                for (int i = 0; i < this.localDataSet.GetXData().Length; i++)
                {
                    if (xStart <= frqStart && xEnd > frqStart)
                    {
                        double ycount = yDat[0, i];
                        // Bins with a count of 0 or less are never selected; the count must lie
                        // strictly between the brush's Y bounds.
                        if (ycount > 0)
                        {
                            if ((ycount > this.brushMinLocation.GetY()) &&
                                 (ycount < this.brushMaxLocation.GetY()))
                            {
                                selPoints.Add(i);
                            }
                        }
                    }
                    // Advances for every bin, selected or not, so bin i starts at ScaleStartX + i
                    // * interval.
                    frqStart += interval;
                }
                // Only a FrequencyHistogramChart receives the selection, and it receives it even
                // when empty; indices are plain bin positions with no offset.
                if (this.chartObjComponent is FrequencyHistogramChart)
                {
                    ((FrequencyHistogramChart)chartObjComponent).BrushedPoints = selPoints;

                    // Switching the parent form's layout to Zoom and back raises
                    // BackgroundImageLayoutChanged on each actual change and leaves Stretch in
                    // place.
                    if (selPoints.Count > 0)
                    {
                        ((FrequencyHistogramChart)chartObjComponent).ParentForm.BackgroundImageLayout = ImageLayout.Zoom;
                        ((FrequencyHistogramChart)chartObjComponent).ParentForm.BackgroundImageLayout = ImageLayout.Stretch;
                    }
                }

            }
        }

        /// <summary>
        /// Clicks do nothing here.
        /// </summary>
        public override void OnClick(EventArgs mouseevent)
        {

        }

        public override void OnDoubleClick(EventArgs mouseevent)
        {

        }

        /// <summary>
        /// Requires exactly buttonMask and an active brush; &amp; on bools evaluates both operands.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs mouseevent)
        {
            MouseButtons button = mouseevent.Button;

            if (button == buttonMask & brushObjActive)
            {
                brushDevLocation.SetLocation(mouseevent.X, mouseevent.Y);

                /* this is to draw new */
                brushCurrentLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
                Draw(tempGraphics);
                chartObjScale.EndXORMode(chartObjComponent);
                // Must be set before ProcessBrush, which reads brushDevEndLoc through
                // SetPhysBrushLocations.
                brushDevEndLoc.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
                chartObjComponent.ResetPreviousChartObjectList();
                this.ProcessBrush();

                // Cleared after processing, so later moves draw nothing until a new press.
                brushObjActive = false;
                tempGraphics = null;
            }
        }
        /// <summary>
        /// Returns false when the drag spans under 4 device pixels on either axis; a press at (0,
        /// 0) is accepted here.
        /// </summary>
        private bool SetPhysBrushLocations(PhysicalCoordinates atransform)
        {
            double x0 = brushDevStartLoc.GetX();
            double y0 = brushDevStartLoc.GetY();
            double x1 = brushDevEndLoc.GetX();
            double y1 = brushDevEndLoc.GetY();

            /* do not set locations if zoom area is too small */
            double length = Math.Abs(x1 - x0);
            double height = Math.Abs(y1 - y0);
            /*  i want to calculate the min/max points,
                they correspond to x0, y0 and x1, y1. but the
                ordering of x0, x1 a and y0, y1 is ambiguous.
                we choose x0, x1 such that x0<x1, and y1,y0 such
                that y1<y0. if x is a function of t and y a function
                of t, graphs increase together.
            */
            if (length < 4.0 || height < 4.0)
                return false;

            // Example: press (120, 80) and release (60, 200) give the device corners (60, 200) for
            // brushMinLocation and (120, 80) for brushMaxLocation.
            if (x0 > x1)
            {
                double tmp = x0;
                x0 = x1;
                x1 = tmp;
            }
            if (y0 < y1)
            {
                double tmp = y0;
                y0 = y1;
                y1 = tmp;
            }
            Point2D loc = new Point2D(x0, y0);
            Point2D loc2 = new Point2D(x1, y1);
            atransform.ConvertCoord(brushMinLocation, 1, loc, 0);
            atransform.ConvertCoord(brushMaxLocation, 1, loc2, 0);
            return true;
        }


        /// <summary>
        /// Converts the press corner in the caller's mode; GetZoomMax converts the release corner,
        /// so they are not sorted.
        /// </summary>
        public Point2D GetZoomMin(int nmode)
        {
            Point2D temppt = new Point2D();
            chartObjScale.ConvertCoord(temppt, nmode, brushDevStartLoc, 0);
            return (temppt);
        }

        public Point2D GetZoomMax(int nmode)
        {
            Point2D temppt = new Point2D();
            chartObjScale.ConvertCoord(temppt, nmode, brushDevEndLoc, 0);
            return (temppt);
        }

        public override void Draw(Graphics g2)
        {
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
            double xStart = brushDevStartLoc.GetX();
            double xStop = brushCurrentLocation.GetX();

            double yStart = brushDevStartLoc.GetY();
            double yStop = brushCurrentLocation.GetY();

            double swap;

            double width, height;

            // Example: press (100, 50) and current (60, 90) give a 40 by 40 frame at (60, 50).
            if (xStart > xStop)
            {
                swap = xStart;
                xStart = xStop;
                xStop = swap;
            }

            if (yStart > yStop)
            {
                swap = yStart;
                yStart = yStop;
                yStop = swap;
            }

            width = (xStop - xStart);
            height = (yStop - yStart);

            // With aspect ratio 0.75, width 40 gives height 30 in mode 1, and height 40 gives
            // width 53 in mode 2.
            if (arCorrectionMode == 1)
                height = (int)(width * chartObjScale.GetGraphAspectRatio());
            else if (arCorrectionMode == 2)
                width = (int)(height / chartObjScale.GetGraphAspectRatio());

            Rectangle tmprect = new Rectangle((int)xStart,
                                               (int)yStart, (int)width,
                                               (int)height);

            // Converts the client-pixel rectangle to screen coordinates before the reversible
            // frame call.
            tmprect = chartObjComponent.RectangleToScreen(tmprect);
            chartObjScale.DrawReversibleFrame(tmprect, Color.White, System.Windows.Forms.FrameStyle.Dashed);
        }


        #region accessors/ mutators

        public void SetZoomXEnable(Boolean bzoomx)
        {
            brushXEnable = bzoomx;
        }

        public void SetZoomYEnable(Boolean bzoomy)
        {
            brushYEnable = bzoomy;
        }

        public Boolean GetZoomXEnable()
        {
            return (brushXEnable);
        }

        public Boolean GetZoomYEnable()
        {
            return (brushYEnable);
        }

        public void SetZoomXRoundMode(int nzoomx)
        {
            brushXRoundMode = nzoomx;
        }

        public void SetZoomYRoundMode(int nzoomy)
        {
            brushYRoundMode = nzoomy;
        }

        public int GetZoomXRoundMode()
        {
            return (brushXRoundMode);
        }

        public int GetZoomYRoundMode()
        {
            return (brushYRoundMode);
        }

        /// <summary>
        /// Clones on the way out and in, so callers never share the brush's Dimension.
        /// </summary>
        public Dimension GetBrushRangeLimits()
        {
            return ((Dimension)brushRangeLimits.Clone());
        }

        /// <summary>
        /// Overwritten whenever SetBrushRangeLimitsRatio recomputes the limits.
        /// </summary>
        public void SetBrushRangeLimits(Dimension limits)
        {
            brushRangeLimits = (Dimension)limits.Clone();
        }

        public Dimension GetBrushRangeLimitsRatio()
        {
            return ((Dimension)brushRangeLimitsRatio.Clone());
        }

        /// <summary>
        /// Recomputes against initialBrushCoordinates, which is a default CartesianCoordinates on a
        /// brush built without arguments.
        /// </summary>
        public void SetBrushRangeLimitsRatio(Dimension ratio)
        {
            brushRangeLimitsRatio = (Dimension)ratio.Clone();
            CalcBrushRangeLimits(initialBrushCoordinates);
        }

        public bool BrushXEnable
        {
            get
            {
                return brushXEnable;
            }
            set
            {
                brushXEnable = value;
            }
        }

        public bool BrushYEnable
        {
            get
            {
                return brushYEnable;
            }
            set
            {
                brushYEnable = value;
            }
        }

        public int BrushXRoundMode
        {
            get
            {
                return brushXRoundMode;
            }
            set
            {
                brushXRoundMode = value;
            }
        }

        public int BrushYRoundMode
        {
            get
            {
                return brushYRoundMode;
            }
            set
            {
                brushYRoundMode = value;
            }
        }

        /// <summary>
        /// True from an accepted press until the matching release.
        /// </summary>
        public bool BrushObjActive
        {
            get
            {
                return brushObjActive;
            }
        }

        public int ArCorrectionMode
        {
            get
            {
                return arCorrectionMode;
            }
            set
            {
                arCorrectionMode = value;
            }
        }

        #endregion
    }
}
