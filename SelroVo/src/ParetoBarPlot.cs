/*
 * Draws a bar chart in which each valid data point becomes a filled rectangle running from a base
 * value to the point, with an optional value and label drawn beside the bar. Draw checks the
 * enable mode and ErrorCheck, runs PrePlot, then hands off to DrawBarPlot. DrawBarPlot takes a
 * fast-clipped copy of the dataset and swaps the x and y arrays when coordinateSwap is set. For
 * each point it builds the rectangle with CalcBarRect, fills it and optionally labels it.
 * CheckIntersection reuses CalcBarRect on the DisplayDataset assigned during drawing, and adds
 * fastClipOffset so reported indices point into the full dataset.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace SelroVo
{
    public class ParetoBarPlot : SimplePlot
    {
        /// <summary>
        /// Marks the object as a plot clipped to the plot area, and makes single segments and whole
        /// point sets moveable by adding the two MoveableTypeEnum flags together.
        /// </summary>
        private void InitDefaults()
        {
            chartObjType = (int)ChartObjectTypeEnum.PLOT;
            chartObjClipping = (int)ClipTypeEnum.PLOT;
            moveableType = MoveableTypeEnum.SEGMENT + MoveableTypeEnum.ALLPOINTS;
        }
        /// <summary>
        /// Adds no checks of its own, so the result is whatever SimplePlot reports; any nonzero
        /// code makes Draw return without drawing.
        /// </summary>
        public override int ErrorCheck(int nerror)
        {
            int errorCode = 0;
            errorCode = base.ErrorCheck(nerror);
            return errorCode;
        }
        /// <summary>
        /// Only SimplePlot state is copied: displayValues, displayLabels, rotateIt and numFmt keep
        /// the target's own values. A null source leaves the target unchanged.
        /// </summary>
        public void Copy(ParetoBarPlot source)
        {
            if (source != null)
            {
                base.Copy(source);
            }
        }
        /// <summary>
        /// Builds a default instance and fills it through Copy, so the clone carries only what Copy
        /// transfers.
        /// </summary>
        public override Object Clone()
        {
            ParetoBarPlot newObj = new ParetoBarPlot();
            newObj.Copy(this);
            return newObj;
        }
        /// <summary>
        /// Indexed by position in the clipped display dataset, not the full dataset, so it needs an
        /// entry for every displayed point whenever showDatapointValue is set.
        /// </summary>
        internal DoubleArray displayValues = new DoubleArray();	// Dataset Y values of the points actually being displayed
        internal StringArray displayLabels = new StringArray();	// Dataset labels of the points actually being displayed
        internal bool rotateIt = false;				// Rotate the Datapoint Values
        /// <summary>
        /// Passed to the label template's SetNumericFormat before each value is drawn.
        /// </summary>
        internal int numFmt = (int)NumericFormats.NUMBER;			// Numeric format
        public ParetoBarPlot()
        {
            this.InitDefaults();
        }
        public ParetoBarPlot(PhysicalCoordinates transform)
        {
            this.InitDefaults();
            this.SetChartObjScale(transform);
        }
        /// <summary>
        /// Same as the transform constructor followed by InitBarPlot.
        /// </summary>
        public ParetoBarPlot(PhysicalCoordinates transform,
            SimpleDataset dataset, double barwidth, double barbase,
            ChartAttribute attrib, int barjust)
        {
            this.InitDefaults();
            this.SetChartObjScale(transform);
            this.InitBarPlot(dataset, barwidth, barbase, attrib, barjust);
        }
        /// <summary>
        /// barwidth and barbase are in the scale's physical units, and barjust picks how
        /// CalcBarRect offsets the bar from its point.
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
        /// Fills rect with the bar for point (x, y). One side sits at fillBaseValue and the
        /// opposite side at the point's value, while the bar's thickness barWidth is shifted back
        /// by offset along the other axis.
        /// </summary>
        private void CalcBarRect(double x, double y, Rectangle2D rect)
        {
            double xLoc, yLoc;
            double barWidthX2;
            double width, height;
            double offset;
            // With barWidth 0.8, HALF_WIDTH gives an offset of 0.4, which centres the bar on the
            // point. EXTEND_UP gives 0.8, shifting the start back by a full width. Any other
            // barJust gives 0, so the bar starts at the point.
            if (this.barJust == (int)BarJustEnum.HALF_WIDTH)
                offset = this.barWidth / 2;
            else if (this.barJust == (int)BarJustEnum.EXTEND_UP)
                offset = this.barWidth;
            else
                offset = 0;
            // Horizontal bars run along x: with base 0 and x = 5 the width is 5. A point below the
            // base gives a negative width, which is passed on as is.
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
                // Vertical bars run along y: with base 2 and y = 10 the rectangle starts at y = 2
                // with height 8.
                yLoc = this.fillBaseValue;
                barWidthX2 = y;
                xLoc = this.chartObjScale.PhysAddX(x, -offset);
                height = barWidthX2 - this.fillBaseValue;
                width = this.barWidth;
            }
            rect.SetFrame(xLoc, yLoc, width, height);
        }
        private void DrawBarPlot(Graphics g2, GraphicsPath path)
        {
            int numPts;
            BarDatapointValue dataVal = new BarDatapointValue();
            Point2D labelVal = new Point2D();
            // The clipped dataset and fastClipOffset stored here stay in fields, so
            // CheckIntersection later sees the same points and offset.
            this.DisplayDataset = this.theDataset.GetFastClipDataset("", this.chartObjScale, this.fastClipMode,
              this.coordinateSwap ? 1 : 0, ref this.fastClipOffset);
            DoubleArray xData, yData;
            // With coordinateSwap the dataset's Y values give the horizontal position and its X
            // values the vertical one, so CalcBarRect receives (horizontal, vertical).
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
            // Plot attributes are applied once before the loop. SegmentAttributesSet then adjusts
            // them per bar, using the full-dataset index i + fastClipOffset.
            this.chartObjScale.SetCurrentAttributes(this.chartObjAttributes);
            for (int i = 0; i < numPts; i++)
            {
                // Points rejected by CheckValidData get neither a bar nor a label.
                if (this.DisplayDataset.CheckValidData(chartObjScale, i))
                {
                    this.CalcBarRect(xData[i], yData[i], barRect);
                    this.SegmentAttributesSet(i + this.fastClipOffset);
                    this.chartObjScale.WRectangle(path,
                        barRect.GetX(), barRect.GetY(), barRect.GetWidth(), barRect.GetHeight());
                    this.chartObjScale.DrawFillPath(g2, path);
                    // One GraphicsPath is reused for every bar, so it is cleared after each fill;
                    // otherwise earlier rectangles would be filled again.
                    path.Reset();
                    // The label is drawn after the fill so it sits on top. displayValues and
                    // displayLabels are read at the clipped index i.
                    if (this.showDatapointValue)
                    {
                        DrawBarDatapointValue(g2, xData[i], yData[i], barRect,
                           this.displayValues[i], this.displayLabels[i], this.numFmt);
                    }
                }
            }
        } 
        /// <summary>
        /// Places a ParetoBarDatapointValue at (x, y) with the bar rectangle and draws dispVal and
        /// dispLabel. As a side effect it sets numFmt on the shared label template.
        /// </summary>
        public void DrawBarDatapointValue(Graphics g2, double x, double y, Rectangle2D barrect,
           double dispVal, string dispLabel, int numFmt)
        {
            ParetoBarDatapointValue pbdv = new ParetoBarDatapointValue();
            Point2D p = new Point2D();
            this.GetPlotLabelTemplate().SetNumericFormat(numFmt);
            p.SetLocation(x,y);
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
            // Restores the scale's current attributes and clipping area to the plot's own, so the
            // next bar is filled with the plot settings rather than those left by the label.
            this.chartObjScale.SetCurrentAttributes(this.chartObjAttributes);
            this.chartObjScale.SetClippingArea(this.chartObjClipping);
        }
        /// <summary>
        /// Nothing is drawn unless the enable mode is ON and ErrorCheck returns 0. PrePlot must run
        /// before DrawBarPlot.
        /// </summary>
        public override void Draw(Graphics g2)
        {
            if (this.GetChartObjEnable() != (int)DrawEnableModeEnum.ON) return;
            if (this.ErrorCheck(0) != 0) return;
            this.PrePlot(g2);
            this.DrawBarPlot(g2, thePath);
        }
        /// <summary>
        /// Delegates to ChartSupport using the full dataset rather than the clipped display
        /// dataset.
        /// </summary>
        public override bool CalcNearestPoint(Point2D testpoint, int nmode, NearestPointData nearestpoint)
        {
            return ChartSupport.CalcNearestPoint(this.chartObjScale, this.theDataset, this.coordinateSwap, testpoint, nmode, nearestpoint);
        }
        /// <summary>
        /// Returns true for the first valid bar whose rectangle contains the test point. It fills
        /// np with that bar's data point, the test point in world coordinates, a distance of 0 and
        /// the full-dataset index i + fastClipOffset. When no bar is hit, np is left untouched.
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
                    // Test point coordinates are truncated to int before the containment test.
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
        /// The setter replaces the array reference, and drawing reads whatever array is currently
        /// assigned.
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
    }
}
