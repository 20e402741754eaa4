/*
 * Draws a bar chart like ParetoBarPlot, with an optional threeD mode that adds a shaded top face
 * and side face to each bar to suggest depth. Draw checks the enable mode and ErrorCheck, runs
 * PrePlot, then hands off to DrawBarPlot. DrawBarPlot takes a fast-clipped dataset, swaps x and y
 * when coordinateSwap is set, and for each valid point builds the rectangle with CalcBarRect and
 * fills it. When threeD is on it then draws the two shaded faces, and it optionally adds a label.
 * The depth along the bar's length axis is 2% of that axis's scale stop value, and
 * DrawBarDatapointValue shifts labels by the same amount to clear the top face. CheckIntersection
 * hit-tests only the flat rectangles of the DisplayDataset assigned during drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace SelroVo
{
    public class ParetoBarPlot3D : SimplePlot
    {
        /// <summary>
        /// Sets the plot object type and plot-area clipping, and allows moving single segments and
        /// all points by adding the two flags.
        /// </summary>
        private void InitDefaults()
        {
            chartObjType = (int)ChartObjectTypeEnum.PLOT;
            chartObjClipping = (int)ClipTypeEnum.PLOT;
            moveableType = (int)(MoveableTypeEnum.SEGMENT + MoveableTypeEnum.ALLPOINTS);
        }
        /// <summary>
        /// Passes SimplePlot's result straight through; a nonzero value stops Draw.
        /// </summary>
        public override int ErrorCheck(int nerror)
        {
            int errorCode = 0;
            errorCode = base.ErrorCheck(nerror);
            return errorCode;
        }
        /// <summary>
        /// Copies only SimplePlot state; threeD, the display arrays, rotateIt and numFmt are not
        /// transferred. A null source does nothing.
        /// </summary>
        public void Copy(ParetoBarPlot3D source)
        {
            if (source != null)
            {
                base.Copy(source);
            }
        }
        /// <summary>
        /// The clone gets exactly what Copy transfers, so threeD starts as false on it.
        /// </summary>
        public override Object Clone()
        {
            ParetoBarPlot3D newObj = new ParetoBarPlot3D();
            newObj.Copy(this);
            return newObj;
        }
        /// <summary>
        /// Read at the clipped index, so it must cover every displayed point when
        /// showDatapointValue is set.
        /// </summary>
        internal DoubleArray displayValues = new DoubleArray();	// Dataset Y values of the points actually being displayed
        internal StringArray displayLabels = new StringArray();	// Dataset labels of the points actually being displayed
        internal bool rotateIt = false;				// Rotate the Datapoint Values
        /// <summary>
        /// When false, bars and labels are drawn just as in the flat plot.
        /// </summary>
        internal bool threeD = false;				// Enable 3D Pareto Plot 
        internal int numFmt = (int)NumericFormats.NUMBER;			// Numeric format
        public ParetoBarPlot3D()
        {
            this.InitDefaults();
        }
        public ParetoBarPlot3D(PhysicalCoordinates transform)
        {
            this.InitDefaults();
            this.SetChartObjScale(transform);
        }
        /// <summary>
        /// Same as setting the scale and then calling InitBarPlot.
        /// </summary>
        public ParetoBarPlot3D(PhysicalCoordinates transform,
            SimpleDataset dataset, double barwidth, double barbase,
            ChartAttribute attrib, int barjust)
        {
            this.InitDefaults();
            this.SetChartObjScale(transform);
            this.InitBarPlot(dataset, barwidth, barbase, attrib, barjust);
        }
        /// <summary>
        /// Sets the dataset, bar width, base value and justification used by CalcBarRect, and
        /// copies attrib into the plot's attributes.
        /// </summary>
        public void InitBarPlot(SimpleDataset dataset, double barwidth, double barbase,
            ChartAttribute attrib, int barjust)
        {
            this.SetDataset(dataset);
            this.barWidth = barwidth;
            this.fillBaseValue = barbase;
            this.barJust = barjust;
            this.chartObjAttributes.Copy(attrib);
        }
        /// <summary>
        /// Builds the flat bar for (x, y) between fillBaseValue and the point's value, with
        /// thickness barWidth shifted back by offset. The 3D faces are added around this rectangle.
        /// </summary>
        private void CalcBarRect(double x, double y, Rectangle2D rect)
        {
            double xLoc, yLoc;
            double barWidthX2;
            double width, height;
            double offset;
            // For barWidth 0.6: HALF_WIDTH gives an offset of 0.3, EXTEND_UP gives 0.6, and any
            // other value gives 0.
            if (this.barJust == (int)BarJustEnum.HALF_WIDTH)
                offset = this.barWidth / 2;
            else if (this.barJust == (int)BarJustEnum.EXTEND_UP)
                offset = this.barWidth;
            else
                offset = 0;
            // For horizontal bars the width is x minus the base, so x = 7 with base 1 gives width
            // 6.
            if (this.barOrient == (int)BarOrientEnum.HORIZONTAL)
            {
                xLoc = this.fillBaseValue;
                barWidthX2 = x;
                yLoc = this.chartObjScale.PhysAddY(y, -offset);	// I was using chartObjScale for this.
                height = this.barWidth;						//  theScale should always be the same but
                width = barWidthX2 - this.fillBaseValue;	//  shouldn't have to be.
            }
            else
            {
                yLoc = this.fillBaseValue;
                barWidthX2 = y;
                xLoc = this.chartObjScale.PhysAddX(x, -offset);
                height = barWidthX2 - this.fillBaseValue;
                width = this.barWidth;
            }
            rect.SetFrame(xLoc, yLoc, width, height);
        }
        /// <summary>
        /// Stores the clipped dataset and fastClipOffset in fields, then draws each bar, its
        /// optional 3D faces and its optional label with one reused path.
        /// </summary>
        private void DrawBarPlot(Graphics g2, GraphicsPath path)
        {
            int numPts;
            BarDatapointValue dataVal = new BarDatapointValue();
            Point2D labelVal = new Point2D();
            this.DisplayDataset = this.theDataset.GetFastClipDataset("", this.chartObjScale, this.fastClipMode,
              this.coordinateSwap ? 1 : 0, ref this.fastClipOffset);
            DoubleArray xData, yData;
            // The swap makes xData the horizontal and yData the vertical position passed to
            // CalcBarRect.
            if (this.coordinateSwap == true)
            {
                xData = this.DisplayDataset.YData;
                yData = this.DisplayDataset.XData;
            }
            else
            {
                xData = this.DisplayDataset.XData;
                yData = this.DisplayDataset.YData;
            }
            Rectangle2D barRect = new Rectangle2D();
            numPts = this.DisplayDataset.GetNumberDatapoints();
            this.chartObjScale.SetCurrentAttributes(this.chartObjAttributes);
            for (int i = 0; i < numPts; i++)
            {
                if (this.DisplayDataset.CheckValidData(chartObjScale, i))
                {
                    this.CalcBarRect(xData[i], yData[i], barRect);
                    // Per-bar attributes use the full-dataset index, so segment styling follows
                    // the original point even after clipping.
                    this.SegmentAttributesSet(i + this.fastClipOffset);
                    this.chartObjScale.WRectangle(path,
                        barRect.GetX(), barRect.GetY(), barRect.GetWidth(), barRect.GetHeight());
                    this.chartObjScale.DrawFillPath(g2, path);
                    // The path is cleared so the next shape starts empty.
                    path.Reset();
                    // Saves the bar's FillColor, clears CurrentBrush and switches to the colour
                    // from ChartObj.shadeColor for both faces. The saved colour is put back after
                    // the side face.
                    if (this.threeD)
                    {
                        Color currColor = this.chartObjScale.currentAttributes.FillColor;
                        this.chartObjScale.currentAttributes.CurrentBrush = null;
                        this.chartObjScale.currentAttributes.FillColor = ChartObj.shadeColor(currColor);

                        double shadeLength = 0;
                        double shadeOffset = 0;

                        DoubleArray xplot = new DoubleArray();
                        DoubleArray yplot = new DoubleArray();

                        //shade horizontal lines
                        if (barOrient == (int)BarOrientEnum.VERTICAL)
                        {
                            // Vertical example: barWidth 0.6 gives shadeLength 0.2 along x, and
                            // ScaleStopY 100 gives shadeOffset 2 along y. A bar at X 2.7, width
                            // 0.6, from 0 to 10 gets top-face corners (2.7,10), (2.9,12),
                            // (3.5,12), (3.3,10), closing back at (2.7,10).
                            shadeLength = (1 - barWidth) / 2.0;
                            shadeOffset = chartObjScale.ScaleStopY * 0.02;

                            xplot.Add(barRect.X);
                            xplot.Add(barRect.X + shadeLength);
                            xplot.Add(barRect.Width + barRect.X + shadeLength);
                            xplot.Add(barRect.X + barRect.Width);
                            xplot.Add(barRect.X);

                            yplot.Add(barRect.Y + barRect.Height);
                            yplot.Add(barRect.Y + barRect.Height + shadeOffset);
                            yplot.Add(barRect.Y + barRect.Height + shadeOffset);
                            yplot.Add(barRect.Y + barRect.Height);
                            yplot.Add(barRect.Y + barRect.Height);
                        }
 
                        else
                        {
                            // Horizontal bars take their depth along x as 2% of ScaleStopX, e.g. 1
                            // for ScaleStopX 50. shadeOffset holds the bar's Y + Height edge
                            // rather than a depth.
                            shadeLength = chartObjScale.ScaleStopX * 0.02;
                            shadeOffset = barRect.Y + barRect.Height;
                            xplot.Add(barRect.X);
                            xplot.Add(barRect.X + shadeLength);
                            xplot.Add(barRect.X + barRect.Width + shadeLength);
                            xplot.Add(barRect.X + barRect.Width);
                            xplot.Add(barRect.X);

                            yplot.Add(shadeOffset);
                            yplot.Add(Math.Round(shadeOffset));
                            yplot.Add(Math.Round(shadeOffset));
                            yplot.Add(shadeOffset);
                            yplot.Add(shadeOffset);

                        }


                        // Turns the five points into a closed outline in path, since the last
                        // point repeats the first, and DrawFillPath then fills it with the shaded
                        // colour.
                        this.chartObjScale.WPolyLineAbs(path,
                            xplot,
						    yplot,
						    0);

                        this.chartObjScale.DrawFillPath(g2, path);
                        path.Reset();

                        // Both arrays are emptied so the side face is built from fresh points.
                        xplot.Clear();
                        yplot.Clear();

                        //shade vertical lines
                        if (barOrient == (int)BarOrientEnum.VERTICAL)
                        {
                            xplot.Add(barRect.X + barRect.Width);
                            xplot.Add(barRect.X + barRect.Width);
                            xplot.Add(barRect.Width + barRect.X + shadeLength);
                            xplot.Add(barRect.Width + barRect.X + shadeLength);
                            xplot.Add(barRect.X + barRect.Width);

                            yplot.Add(barRect.Y);
                            yplot.Add(barRect.Y + barRect.Height);
                            yplot.Add(barRect.Y + barRect.Height + shadeOffset);
                            yplot.Add(barRect.Y + shadeOffset);
                            yplot.Add(barRect.Y);
                        }

                        else
                        {
                            // The horizontal side face starts at the bar's far x edge, X + Width,
                            // and reaches shadeLength beyond it.
                            xplot.Add(barRect.X + barRect.Width);
                            xplot.Add(barRect.X + barRect.Width);
                            xplot.Add(barRect.X + barRect.Width + shadeLength);
                            xplot.Add(barRect.X + barRect.Width + shadeLength);
                            xplot.Add(barRect.X + barRect.Width);

                            yplot.Add(barRect.Y);
                            yplot.Add(shadeOffset);
                            yplot.Add(Math.Round(shadeOffset));
                            yplot.Add(barRect.Y + (Math.Round(shadeOffset) - shadeOffset));
                            yplot.Add(barRect.Y);

                        }
                        this.chartObjScale.WPolyLineAbs(path,
                            xplot,
						    yplot,
						    0);


                        this.chartObjScale.DrawFillPath(g2, path);
                        path.Reset();

                        // Restoring the saved colour keeps the shaded colour from carrying over
                        // into later drawing through the shared attributes.
                        this.chartObjScale.currentAttributes.FillColor = currColor;
                    }


                    // Labels are read at the clipped index i and drawn after any 3D faces, so they
                    // appear on top.
                    if (this.showDatapointValue)
                    {
                        DrawBarDatapointValue(g2, xData[i], yData[i], barRect,
                           this.displayValues[i], this.displayLabels[i], this.numFmt);
                    }
                }
            }
        }
        /// <summary>
        /// Draws dispVal and dispLabel at the point using the bar rectangle. In threeD mode it
        /// first moves both past the top face, and it sets numFmt on the shared label template.
        /// </summary>
        public void DrawBarDatapointValue(Graphics g2, double x, double y, Rectangle2D barrect,
           double dispVal, string dispLabel, int numFmt)
        {
            ParetoBarDatapointValue pbdv = new ParetoBarDatapointValue();
            Point2D p = new Point2D();
            this.GetPlotLabelTemplate().SetNumericFormat(numFmt);

            // With ScaleStopY 100 and vertical bars, the label point moves from (x,10) to (x,12)
            // and barrect.Height grows by 2. This changes the rectangle passed in, which
            // DrawBarPlot's next CalcBarRect call overwrites.
            if (this.threeD)
            {
                if (barOrient == (int)BarOrientEnum.VERTICAL)
                {
                    p.SetLocation(x, y + chartObjScale.ScaleStopY * 0.02);
                    barrect.Height += chartObjScale.ScaleStopY * 0.02;
                }
                else
                {
                    p.SetLocation(x + chartObjScale.ScaleStopX * 0.02, y);
                    barrect.Width += chartObjScale.ScaleStopX * 0.02;
                }
            }
            else
            {
                p.SetLocation(x, y);
            }
            pbdv.InitParetoBarDatapointValue(this.GetPlotLabelTemplate(), this, p, barrect);
            pbdv.SetChartObjEnable(this.GetChartObjEnable());
            // Turns the text 270 degrees, justified left and vertically centred.
            if (this.rotateIt)
            {
                pbdv.SetTextRotation(270);
                pbdv.SetXJust((int)JustTextEnum.LEFT);
                pbdv.SetYJust((int)JustTextEnum.VCENTER);
            }
            pbdv.Draw(g2, dispVal, dispLabel);
            // Puts back the plot's attributes and clipping after the label, so the next bar is
            // drawn under the plot's own settings.
            this.chartObjScale.SetCurrentAttributes(this.chartObjAttributes);
            this.chartObjScale.SetClippingArea(this.chartObjClipping);
        }
        /// <summary>
        /// Returns early unless the enable mode is ON and ErrorCheck gives 0. PrePlot runs before
        /// DrawBarPlot.
        /// </summary>
        public override void Draw(Graphics g2)
        {
            if (this.GetChartObjEnable() != (int)DrawEnableModeEnum.ON) return;
            if (this.ErrorCheck(0) != 0) return;
            this.PrePlot(g2);
            this.DrawBarPlot(g2, thePath);
        }
        /// <summary>
        /// Nearest-point search goes to ChartSupport with the full dataset, not the clipped one.
        /// </summary>
        public override bool CalcNearestPoint(Point2D testpoint, int nmode, NearestPointData nearestpoint)
        {
            return ChartSupport.CalcNearestPoint(this.chartObjScale, this.theDataset, this.coordinateSwap, testpoint, nmode, nearestpoint);
        }
        /// <summary>
        /// Returns true on the first valid bar whose flat rectangle contains the test point, so
        /// clicks on the shaded faces alone are not counted. np gets the point, the
        /// world-coordinate test point, distance 0 and index i + fastClipOffset.
        /// </summary>
        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            bool ret = false;
            int numPts = 0;
            Rectangle2D barRect = new Rectangle2D();
            numPts = this.DisplayDataset.GetNumberDatapoints();
            DoubleArray xData = this.coordinateSwap ? this.DisplayDataset.YData : this.DisplayDataset.XData;
            DoubleArray yData = this.coordinateSwap ? this.DisplayDataset.XData : this.DisplayDataset.YData;
            Point2D actPoint = this.chartObjScale.ConvertCoord((int)CoordinateTypeEnum.PHYSICAL,
                testpoint, (int)CoordinateTypeEnum.WORLD);
            for (int i = 0; i < numPts; i++)
            {
                if (this.DisplayDataset.CheckValidData(chartObjScale, i))
                {
                    this.CalcBarRect(xData[i], yData[i], barRect);
                    // Convert from PHYSICAL to WORLD
                    this.chartObjScale.ConvertRect(barRect, (int)CoordinateTypeEnum.WORLD,
                        barRect, (int)CoordinateTypeEnum.PHYSICAL);
                    // The test point is truncated to int before Contains is called.
                    if (barRect.Contains((int)testpoint.GetX(), (int)testpoint.GetY()))
                    {
                        ret = true;
                        np.nearestPointValid = true;
                        np.nearestPoint.SetLocation(xData[i], yData[i]);
                        np.actualPoint.SetLocation(actPoint);
                        np.nearestPointMinDistance = 0;
                        np.nearestPointIndex = i + this.fastClipOffset;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Replacing this array changes what the next draw labels, since it is read directly in
        /// DrawBarPlot.
        /// </summary>
        public DoubleArray DisplayValues
        {
            get { return displayValues; }
            set { displayValues = value; }
        }
        public StringArray DisplayLabels
        {
            get { return displayLabels; }
            set { displayLabels = value; }
        }
        public int NumFmt
        {
            get { return numFmt; }
            set { numFmt = value; }
        }
        public bool RotateIt
        {
            get { return rotateIt; }
            set { rotateIt = value; }
        }
        /// <summary>
        /// Read by both DrawBarPlot and DrawBarDatapointValue at draw time, so a change shows on
        /// the next Draw.
        /// </summary>
        public bool ThreeD
        {
            get { return threeD; }
            set { threeD = value; }
        }
    }
}
