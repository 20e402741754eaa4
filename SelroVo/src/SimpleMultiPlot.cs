/*
 * Draws a dataset in one of several styles chosen by plotType: 1 line, 2 line and symbol, 3 bar, 5
 * scatter. Each data-taking constructor sets plotType. Draw checks the enable state and errors,
 * runs PrePlot and clears ThePath, then hands off to DrawMultiPlot. DrawMultiPlot either calls the
 * base line-marker drawing or builds a new helper plot of the matching kind, copies this plot into
 * it and draws that helper. For bar plots, CheckIntersection tests each bar's rectangle from
 * CalcBarRect instead of using the base hit test, and Copy and Clone carry plotType and threeD
 * along with the base state.
 */
using System;
using System.Drawing;

namespace SelroVo
{
    //    ************************************************************************
    //    *		common	SimpleMultiPlot			
    //    ************************************************************************/
    /// <summary>
    /// Plot that draws a dataset as a line, line and symbol, bar or scatter graph.
    /// </summary>
    public class SimpleMultiPlot : SimpleLineMarkerPlot
    {
        /// <summary>
        /// The default of 2 makes the parameterless and transform-only constructors draw through
        /// base.Draw; a value other than 1, 2, 3 or 5 makes DrawMultiPlot draw nothing.
        /// </summary>
        internal int plotType = 2;
        /// <summary>
        /// Read only in the bar case of DrawMultiPlot, where it is passed to the 3D bar helper.
        /// </summary>
        internal bool threeD = false;


        /// <summary>
        /// Every constructor calls this first, so these settings are in place before the scale,
        /// dataset or attributes are applied.
        /// </summary>
        private void InitDefaults()
        {
            ChartObjType = 2;
            ChartObjClipping = 2;
            MoveableType = 2;
        }


        public void Copy(SimpleMultiPlot source)
        {
            // A null source leaves this plot unchanged.
            if (source != null)
            {
                // Base state is copied first, then the two fields this class adds on top of it.
                base.Copy(source);
                plotType = source.plotType;
                threeD = source.threeD;
            }
        }


        /// <summary>
        /// Create a copy and return a reference to it.
        /// </summary>
        /// <returns>SimpleMultiPlot reference</returns>
        public override Object Clone()
        {
            // Clone relies on Copy, so any field added to this class must also be copied there or
            // clones will lose it.
            SimpleMultiPlot dest = new SimpleMultiPlot();
            dest.Copy(this);
            return dest;
        }


        /// <summary>
        /// Constructor for SimpleMultiplot.
        /// </summary>
        public SimpleMultiPlot()
        {
            InitDefaults();
        }
        
        /// <summary>
        /// Constructor for SimpleMultiplot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        public SimpleMultiPlot(PhysicalCoordinates transform)
        {
            InitDefaults();
            SetChartObjScale(transform);
        }
        
        /// <summary>
        /// Constructor for SimpleMultiplot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="symtype">see LinePlotSymbol</param>
        /// <param name="lineattrib">see ChartAttribute</param>
        /// <param name="symbolattrib">see ChartAttribute</param>
        /// <param name="barwidth">bar width in units of independent variable, 0 for none</param>
        public SimpleMultiPlot(PhysicalCoordinates transform, SimpleDataset dataset, int symtype, ChartAttribute lineattrib, ChartAttribute symbolattrib, double barwidth)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            LineMarkerSymbol = symtype;
            ChartObjAttributes.Copy(lineattrib);
            SymbolAttributes.Copy(symbolattrib);
            BarWidth = barwidth;
            // CalcBarRect treats justification 1 as a shift of half the bar width.
            BarJust = 1;
            plotType = 2;
            // Segment attributes are seeded from the symbol attributes here, from the line
            // attributes in the line constructor, and from the bar attributes in the bar
            // constructor.
            SetSegmentAttributesMode(true);
            InitSegmentAttributes(symbolattrib);
        }

        
        /// <summary>
        /// Constructor for SimpleMultiplot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="barwidth">bar width in units of independent variable</param>
        /// <param name="barbase">position of bar bottom or bar left, dependant vars</param>
        /// <param name="attrib">bar outline and fill colors</param>
        /// <param name="barjust">see SimpleBarPlot</param>
        public SimpleMultiPlot(PhysicalCoordinates transform, SimpleDataset dataset, double barwidth, double barbase, ChartAttribute attrib, int barjust)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            BarWidth = barwidth;
            FillBaseValue = barbase;
            BarJust = barjust;
            ChartObjAttributes.Copy(attrib);
            // Bars are always filled, and the fill color is forced to the primary color whatever
            // fill color attrib carried.
            ChartObjAttributes.FillFlag = true;
            ChartObjAttributes.FillColor = ChartObjAttributes.PrimaryColor;
            plotType = 3;

            SetSegmentAttributesMode(true);
            InitSegmentAttributes(attrib);
        }


        /// <summary>
        /// Constructor for SimpleMultiplot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="symtype">see LinePlotSymbol</param>
        /// <param name="symbolattrib">see ChartAttribute</param>
        public SimpleMultiPlot(PhysicalCoordinates transform, SimpleDataset dataset, int symtype, ChartAttribute symbolattrib)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            LineMarkerSymbol = symtype;
            ChartObjAttributes.Copy(symbolattrib);
            plotType = 5;
            SetSegmentAttributesMode(true);
            InitSegmentAttributes(symbolattrib);
        }
        
        /// <summary>
        /// Constructor for SimpleMultiplot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="lineattrib">see ChartAttribute</param>
        public SimpleMultiPlot(PhysicalCoordinates transform, SimpleDataset dataset, ChartAttribute lineattrib)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            ChartObjAttributes.Copy(lineattrib);
            plotType = 1;
            SetSegmentAttributesMode(true);
            InitSegmentAttributes(lineattrib);
        }


        /// <summary>
        /// The line, bar and scatter cases build a new helper on each draw, so the helper always
        /// picks up this plot's current dataset, scale and settings through Copy.
        /// </summary>
        private void DrawMultiPlot(Graphics g2)
        {
            switch (plotType)
            {
                case 2: // line and symbol
                    base.Draw(g2);
                    break;
                case 1: // line
                {
                    SimpleLinePlot it = new SimpleLinePlot();
                    it.Copy(this);
                    it.Draw(g2);
                    break;
                }
                case 3: // bar
                    {
                        SimpleBarPlot3D it = new SimpleBarPlot3D();
                        it.Copy(this);
                        // This assigns the same attribute object instead of copying it, so the
                        // helper draws with this plot's own attributes instance.
                        it.chartObjAttributes = chartObjAttributes;
                        it.ThreeD = threeD;
                        it.Draw(g2);
                    }
                    break;
                case 5: // scatter
                {
                    SimpleScatterPlot it = new SimpleScatterPlot();
                    it.Copy(this);
                    // The scatter helper uses this plot's line-marker symbol as its scatter
                    // symbol.
                    it.ScatterPlotSymbol = LineMarkerSymbol;
                    it.Draw(g2);
                    break;
                }
            }
        }


        /// <summary>
        /// For bars, valid points are scanned in order and the first bar whose rectangle contains
        /// the point wins; np is changed only on a hit, and the method returns false when no bar
        /// contains the point.
        /// </summary>
        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            if (plotType != 3)
                return base.CheckIntersection(testpoint, np);
            else
            {
                bool chckinter = false;
                int len = 0;
                Rectangle2D rect = new Rectangle2D();

                len = DisplayDataset.GetNumberDatapoints();
                // When coordinateSwap is set the X and Y data trade places, so each bar is built
                // from the swapped pair.
                DoubleArray theX = coordinateSwap ? DisplayDataset.YData : DisplayDataset.XData; //demand load the data
                DoubleArray theY = coordinateSwap ? DisplayDataset.XData : DisplayDataset.YData;

                // The converted point is only stored in np as the actual point on a hit; the
                // containment check below uses the unconverted testpoint.
                Point2D test = chartObjScale.ConvertCoord(1, testpoint, 0);
                
                for (int i = 0; i < len; i++)
                {
                    if (DisplayDataset.CheckValidData(chartObjScale, i))
                    {
                        //check boundary of bar
                        CalcBarRect(theX[i], theY[i], rect);
                        // The rectangle is converted in place from system 0 to system 1 so it can
                        // be compared with testpoint.
                        chartObjScale.ConvertRect(rect, 0, rect, 1);


                        // The test point's coordinates are truncated to integers before the
                        // containment check.
                        if (rect.Contains((int)testpoint.GetX(), (int)testpoint.GetY()))
                        {
                            chckinter = true;
                            np.nearestPointValid = true;
                            np.nearestPoint.SetLocation(theX[i], theY[i]);
                            np.actualPoint.SetLocation(test);
                            np.nearestPointMinDistance = 0d;
                            // fastClipOffset is added so the stored index is shifted by that
                            // offset from the loop position.
                            np.nearestPointIndex = i + fastClipOffset;
                            break;
                        }
                    }
                }
                return chckinter;
            }
        }


        /// <summary>
        /// Justification 1 shifts the bar back by half its width, 2 by the full width, and any
        /// other value by nothing. For example, with barJust 1, barWidth 2, fillBaseValue 0 and
        /// barOrient not 0, the point (5, 8) gives hbw 1, xbase PhysAddX(5, -1), ybase 0, w 2 and h
        /// 8. With barOrient 0 the roles of the axes swap: the bar runs from fillBaseValue to x,
        /// and its thickness barWidth lies along y.
        /// </summary>
        private void CalcBarRect(double x, double y, Rectangle2D rect)
        {
            double xbase, ybase, xt, yt, w, h, hbw;

            if (barJust == 1)
                hbw = barWidth / 2d;
            else if (barJust == 2)
                hbw = barWidth;
            else
                hbw = 0d;

            if (barOrient == 0)
            {
                xbase = fillBaseValue;
                xt = x;

                ybase = chartObjScale.PhysAddY(y, -hbw);
                h = barWidth;
                w = xt - fillBaseValue;
            }
            else
            {
                ybase = fillBaseValue;
                yt = y;

                xbase = chartObjScale.PhysAddX(x, -hbw);
                h = yt - fillBaseValue;
                w = barWidth;
            }

            rect.SetFrame(xbase, ybase, w, h);
        }


        /*!
        * Draw the graphic.
        * @param g2 Graphics
        */
        public override void Draw(Graphics g2)
        {
            // Drawing happens only when the enable value is exactly 1 and ErrorCheck returns 0.
            if (GetChartObjEnable() != 1)
                return;

            if (ErrorCheck(0) != 0)
                return;

            PrePlot(g2);

            // ThePath is cleared before the chosen style is drawn.
            ThePath = null;

            DrawMultiPlot(g2);
        }

        /**
        * Gets or sets whether bars are drawn in 3D.
        */
        public bool ThreeD
        {
            get
            {
                return threeD;
            }

            set
            {
                threeD = value;
            }

        }
    }
}
