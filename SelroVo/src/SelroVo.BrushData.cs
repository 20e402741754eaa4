/*
 * Lets the user drag a dashed rubber-band rectangle over a chart and turns the enclosed region
 * into a list of selected data point indices. OnMouseDown records the press corner and starts XOR
 * drawing. OnMouseMove erases and redraws the frame as the mouse moves. OnMouseUp records the
 * release corner and calls ProcessBrush. ProcessBrush converts both corners into each transform's
 * coordinates through SetPhysBrushLocations, tests the matching dataset's points against that
 * range, and hands the indices to the chart's BrushedPoints. The device-location fields carry
 * state between these handlers, so they rely on press, moves and release arriving in that order.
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
    /// Summary description for BrushData.
    /// </summary>
    public class BrushData : MouseListener
    {
        #region field variables

        #region current location in logical and device

        /// <summary>
        /// SetPhysBrushLocations writes these two corners in the transform's coordinates.
        /// ProcessBrush treats min as the lower-left corner and max as the upper-right corner,
        /// testing min &lt; value &lt; max on both axes.
        /// </summary>
        internal Point2D brushMinLocation = new Point2D();
        internal Point2D brushMaxLocation = new Point2D();
        /// <summary>
        /// Despite the region name, this is the moving corner in device pixels; Draw spans the
        /// frame from brushDevStartLoc to it.
        /// </summary>
        internal Point2D brushCurrentLocation = new Point2D();

        #endregion

        #region device coordinates for previous, current and move

        /// <summary>
        /// brushDevLocation holds the latest mouse position, and PrevDevLocation holds the corner
        /// drawn last, which the next move redraws to erase.
        /// </summary>
        internal Point2D brushDevLocation = new Point2D();
        internal Point2D PrevDevLocation = new Point2D();
        /// <summary>
        /// Set on press and on release respectively; SetPhysBrushLocations, GetZoomMin and
        /// GetZoomMax read them.
        /// </summary>
        internal Point2D brushDevStartLoc = new Point2D();

        internal Point2D brushDevEndLoc = new Point2D();

        #endregion

        /// <summary>
        /// Scale used by CalcBrushRangeLimits; a default CartesianCoordinates until InitBrush
        /// replaces it with the first transform.
        /// </summary>
        private PhysicalCoordinates initialBrushCoordinates = new CartesianCoordinates();
        internal bool brushXEnable = true;
        internal bool brushYEnable = true;
        internal int brushXRoundMode = 2;
        internal int brushYRoundMode = 2;
        /// <summary>
        /// Minimum physical width and height a brush must span before ProcessBrush selects
        /// anything. InitBrush and SetBrushRangeLimitsRatio recompute it as brushRangeLimitsRatio
        /// times the scale extent.
        /// </summary>
        internal Dimension brushRangeLimits = new Dimension(0.01, 0.01);
        internal Dimension brushRangeLimitsRatio = new Dimension(0.0000001, 0.0000001);
        private bool brushObjActive = false;
        /// <summary>
        /// Mode 1 makes Draw derive the frame height from its width, and mode 2 derives the width
        /// from the height, using the graph aspect ratio; any other value keeps the dragged shape.
        /// </summary>
        internal int arCorrectionMode = 0;

        #endregion

        #region construction / destruction

        /// <summary>
        /// Parallel lists: the dataset at index i is brushed with the transform at the same index.
        /// doingTimeAxis selects which X test ProcessBrush applies.
        /// </summary>
        internal ArrayList localDataSet = null;
        internal ArrayList localTransforms = null;
        internal bool doingTimeAxis = false;
        /// <summary>
        /// Supplies addBlank, which is subtracted from each selected index, and has ClickIndex set
        /// to -1 when a selection is made.
        /// </summary>
        private SPCControlChartData chartData = null;

        /// <summary>
        /// Leaves the component, scale and data lists unset and does not set enabled; Clone uses it
        /// before Copy fills in the state.
        /// </summary>
        public BrushData()
        {
            InitBrushDefaults();
            tempGraphics = null;
        }

        #endregion

        /// <summary>
        /// Overrides the incoming code when a prerequisite is missing: 50 for no component, then 20
        /// for no scale, so a missing scale wins when both are absent. The base method produces the
        /// result, and OnMouseDown refuses to start on any nonzero value.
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
        /// Range Dimensions are cloned, but the component, data lists and chart data are shared
        /// references, so both brushes select from the same data. arCorrectionMode, doingTimeAxis
        /// and initialBrushCoordinates are not assigned here, so the target keeps its own values. A
        /// null source leaves the target unchanged.
        /// </summary>
        public void Copy(BrushData source)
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
                chartData = source.chartData;
            }
        }

        /// <summary>
        /// Built through the parameterless constructor plus Copy, so the clone has exactly the
        /// state Copy transfers.
        /// </summary>
        public override Object Clone()
        {
            BrushData atemp = new BrushData();
            atemp.Copy(this);
            return (atemp);
        }

        /// <summary>
        /// Shared by both constructors through InitBrush: sets the object type code, clears the
        /// active flag and sets a dashed white line.
        /// </summary>
        private void InitBrushDefaults()
        {
            chartObjType = 900;
            brushObjActive = false;
            SetLineStyle(DashStyle.Dash);
            LineColor = Color.White;
        }

        /// <summary>
        /// Scales the ratio by the absolute scale spans. For an X scale from 0 to 100 and the
        /// default ratio 0.0000001, the minimum width is 0.00001. Math.Abs keeps the limit positive
        /// for reversed scales.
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
        /// transform[0] becomes both the drawing scale and the basis for the range limits, so the
        /// list needs at least one entry or the ArrayList indexer throws. ProcessBrush applies
        /// these same limits to every transform.
        /// </summary>
        private void InitBrush(ChartView component, ArrayList transform, ArrayList sds, SPCControlChartData cd, bool ta)
        {
            InitBrushDefaults();
            chartObjComponent = component;
            initialBrushCoordinates = (PhysicalCoordinates)transform[0];
            SetChartObjScale((PhysicalCoordinates)transform[0]);
            CalcBrushRangeLimits(initialBrushCoordinates);
            localDataSet = sds;
            localTransforms = transform;
            chartData = cd;
            doingTimeAxis = ta;
            // Only this path turns the brush on.
            enabled = true;
        }

        public BrushData(ChartView component, ArrayList transform, ArrayList sds, SPCControlChartData cd, bool ta)
        {
            InitBrush(component, transform, sds, cd, ta);

        }

        /// <summary>
        /// Moves count only while a brush is active and the pressed buttons equal buttonMask
        /// exactly; otherwise the last frame stays as drawn.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs mouseevent)
        {
            MouseButtons button = mouseevent.Button;

            if (brushObjActive && button == buttonMask)
            {
                brushDevLocation.SetLocation(mouseevent.X, mouseevent.Y);

                /* this is to erase previous */
                brushCurrentLocation.SetLocation(PrevDevLocation.GetX(), PrevDevLocation.GetY());
                // The erase, draw, record order must hold; otherwise the frame drawn last is not
                // the one redrawn on the next move, and stale frames stay on screen.
                Draw(tempGraphics);

                /* this is to draw new */
                brushCurrentLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
                Draw(tempGraphics);

                // Remembers what is now on screen so the next move can redraw it to erase it.
                PrevDevLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
            }
        }

        /// <summary>
        /// Starts only when ErrorCheck returns 0, the listener is enabled and any pressed button
        /// overlaps buttonMask. Unlike move and release, an extra button held here does not block
        /// the start.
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
                // XOR mode begins before the first Draw so the zero-size frame at the press point
                // can later be reversed; OnMouseUp ends it.
                chartObjScale.StartXORMode(chartObjComponent, chartObjAttributes.PrimaryColor, 0);
                Draw(tempGraphics);
                // Seeding PrevDevLocation with the press point makes the first move erase the
                // initial frame.
                PrevDevLocation.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
            }
        }
        /// <summary>
        /// Converts the brush into each transform in turn and selects points from the dataset at
        /// the same index. A range below brushRangeLimits ends the whole search. Every transform
        /// that yields a range replaces BrushedPoints, and the first non-empty selection stops the
        /// loop.
        /// </summary>
        private void ProcessBrush()
        {
            /* set up device coordinate list for selecting objects*/
            if (localTransforms == null)
                return;
            PhysicalCoordinates atrans;
            SimpleDataset sds;
            for (int i = 0; i < localTransforms.Count; i++)
            {
                atrans = (PhysicalCoordinates) localTransforms[i];
                sds = (SimpleDataset) localDataSet[i];
                if (SetPhysBrushLocations(atrans))
                {
                    double dx = Math.Abs(brushMaxLocation.GetX() - brushMinLocation.GetX());
                    double dy = Math.Abs(brushMaxLocation.GetY() - brushMinLocation.GetY());

                    /* make sure radii are not too small */
                    if ((dx < brushRangeLimits.GetWidth() || dy < brushRangeLimits.GetHeight()))
                        return;

                    ArrayList selPoints = new ArrayList();

                    // On a time axis, each point's own X value is tested. Reported indices are
                    // dataset positions minus chartData.addBlank, so with addBlank 2, point 5 is
                    // reported as 3.
                    if (doingTimeAxis)
                    {
                        for (int ii = 0; ii < sds.NumberDatapoints; ii++)
                        {
                            if ((sds[ii].GetX() > brushMinLocation.GetX()) &&
                                 (sds[ii].GetX() < brushMaxLocation.GetX()))
                            {
                                if ((sds[ii].GetY() > brushMinLocation.GetY()) &&
                                     (sds[ii].GetY() < brushMaxLocation.GetY()))
                                {
                                    selPoints.Add(ii - chartData.addBlank);
                                }
                            }
                            else if (selPoints.Count > 0)
                            {
                                // Breaks at the first point outside the X range after a selection
                                // has begun, which finds every enclosed point only when the
                                // dataset is ordered by X.
                                break;
                            }
                        }

                    }
                    else
                    {
                        // Here X is read as a point index. A brush from X 2.3 to 5.2 gives i1 3
                        // and i2 6, so points 3, 4 and 5 are tested on Y. A negative minimum
                        // starts at 0.
                        int i1 = Math.Max(0, Convert.ToInt32(Math.Ceiling(brushMinLocation.GetX())));
                        int i2 = Convert.ToInt32(Math.Ceiling(brushMaxLocation.GetX()));
                        for (int ii = i1; ii < i2; ii++)
                        {
                            // Stops past the dataset's end, so a brush reaching right of the data
                            // selects only existing points.
                            if (ii >= sds.NumberDatapoints)
                            {
                                break;
                            }
                            // Both Y bounds are exclusive, so a point exactly on the frame edge is
                            // not selected.
                            if ((sds[ii].GetY() > brushMinLocation.GetY()) &&
                                (sds[ii].GetY() < brushMaxLocation.GetY()))
                            {
                                selPoints.Add(ii - chartData.addBlank);
                            }
                        }

                    }



                    ((SPCChartBase)chartObjComponent).BrushedPoints = selPoints;

                    // The selection, empty or not, has already replaced the chart's BrushedPoints.
                    // A non-empty one clears ClickIndex and sets the parent form's layout to Zoom
                    // and then Stretch. Each actual change of value raises the form's
                    // BackgroundImageLayoutChanged, and the layout ends at Stretch.
                    if (selPoints.Count > 0)
                    {
                        this.chartData.ClickIndex = -1;
                        ((SPCChartBase)chartObjComponent).ParentForm.BackgroundImageLayout = ImageLayout.Zoom;
                        ((SPCChartBase)chartObjComponent).ParentForm.BackgroundImageLayout = ImageLayout.Stretch;
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Clicks and double-clicks do nothing; brushing works through press, move and release
        /// only.
        /// </summary>
        public override void OnClick(EventArgs mouseevent)
        {

        }

        public override void OnDoubleClick(EventArgs mouseevent)
        {

        }

        /// <summary>
        /// Needs the exact buttonMask and an active brush. With bool operands, &amp; evaluates both
        /// sides and yields their logical AND.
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
                // The release corner must be stored before ProcessBrush, because
                // SetPhysBrushLocations reads brushDevEndLoc.
                brushDevEndLoc.SetLocation(brushDevLocation.GetX(), brushDevLocation.GetY());
                chartObjComponent.ResetPreviousChartObjectList();
                this.ProcessBrush();

                // Cleared only after processing, so moves without a new press draw nothing.
                brushObjActive = false;
                tempGraphics = null;
            }
        }
        /// <summary>
        /// Returns false without touching brushMin/MaxLocation when the drag spans under 4 device
        /// pixels in X or Y, or when the press was exactly at (0, 0).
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
            if (x0 == 0.0 && y0 == 0.0)
                return false;
            // Example: press (120, 80) and release (60, 200) give X 60..120 and Y 200..80. Device
            // Y grows downward, so the lower-left device corner (60, 200) becomes brushMinLocation
            // and the upper-right corner (120, 80) becomes brushMaxLocation.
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
        /// Converts the press corner, not the smaller corner, in the caller's mode; GetZoomMax
        /// converts the release corner, so the two may come back in either order.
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

            // Example: press (100, 50) and current (60, 90) become X 60..100 and Y 50..90, a 40 by
            // 40 frame at (60, 50).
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

            // With aspect ratio 0.75 and width 40, mode 1 gives height 30. With height 40, mode 2
            // gives width 53 after int truncation.
            if (arCorrectionMode == 1)
                height = (int)(width * chartObjScale.GetGraphAspectRatio());
            else if (arCorrectionMode == 2)
                width = (int)(height / chartObjScale.GetGraphAspectRatio());

            Rectangle tmprect = new Rectangle((int)xStart,
                                               (int)yStart, (int)width,
                                               (int)height);

            // The rectangle is in the chart control's client pixels; RectangleToScreen shifts it
            // to screen coordinates for the reversible frame call.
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
        /// Getters and setters clone, so a caller's Dimension never aliases the brush's own limits.
        /// </summary>
        public Dimension GetBrushRangeLimits()
        {
            return ((Dimension)brushRangeLimits.Clone());
        }

        /// <summary>
        /// A value set here is replaced the next time SetBrushRangeLimitsRatio runs, since that
        /// method recomputes the limits from the ratio.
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
        /// Recomputes the limits from initialBrushCoordinates at once; on a brush built without
        /// arguments, that is the default CartesianCoordinates.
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
        /// True only between an accepted press and its matching release.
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
