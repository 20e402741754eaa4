/*
 * Draws a bar plot from a dataset through the plot's coordinate scale, with an optional 3D look
 * and hit testing. Draw checks that the plot is enabled and error-free, calls PrePlot, and then
 * DrawBarPlot. DrawBarPlot fetches a fast-clipped DisplayDataset, builds each bar's rectangle in
 * world coordinates with CalcBarRect and fills it. When threeD is set, it also adds a shaded top
 * face and side face. CheckIntersection reads the DisplayDataset left by the last DrawBarPlot, so
 * hit tests reflect the most recently drawn points.
 */
using System;

using SelroVo;
using System.Drawing.Drawing2D;

namespace SelroVo
{
	public class SimpleBarPlot3D : SimplePlot
	{
         /// <summary>
         /// When true, each bar gets shaded top and side faces, and DrawBarDatapointValue enlarges
         /// the label rectangle; Copy carries it over.
         /// </summary>
         internal bool threeD = false;

		/// <summary>
		/// Every constructor runs this first, before any scale or dataset is set.
		/// </summary>
		private void InitDefaults()
		{
			chartObjType = 3;
			chartObjClipping = ClippingType.xy;
			moveableType = 2;
		}


		/// <summary>
		/// Adds no checks of its own and returns the base result unchanged; any nonzero value makes
		/// Draw return without drawing.
		/// </summary>
		public override int ErrorCheck(int nerror)
		{
			int merror = 0;
			merror = base.ErrorCheck(nerror);

			if(merror != 0)
				return merror;

			return merror;
		}
		

		/// <summary>
		/// A null source leaves this plot unchanged; inherited state is copied first, then threeD.
		/// </summary>
		public void Copy(SimpleBarPlot3D source)
		{
			if(source == null)
				return;
			base.Copy(source);
			threeD = source.threeD;
		}

		/// <summary>
		/// Builds a default plot and fills it through Copy, so threeD is cloned along with the base
		/// state.
		/// </summary>
		public override object Clone()
		{
			SimpleBarPlot3D newplot = new SimpleBarPlot3D();
			newplot.Copy(this);
			return newplot;
		}

	

		public SimpleBarPlot3D()
		{
			InitDefaults();
		}

		public SimpleBarPlot3D(PhysicalCoordinates transform)
		{
			InitDefaults();
			SetChartObjScale(transform);
		}

		/// <summary>
		/// Applies defaults, then the scale, then the bar settings, the same order the other
		/// constructors follow.
		/// </summary>
		public SimpleBarPlot3D(PhysicalCoordinates transform, SimpleDataset dataset, double barwidth, double barbase, ChartAttribute attrib,int barjust)
		{
			InitDefaults();
			SetChartObjScale(transform);
			InitBarPlot(dataset, barwidth, barbase, attrib, barjust);
		}

        public bool ThreeD
        {
            get { return threeD; }
            set { threeD = value; }
        }

		/// <summary>
		/// The attributes are copied into the existing chartObjAttributes object, so later changes
		/// to attrib do not affect this plot.
		/// </summary>
		public void InitBarPlot(SimpleDataset dataset, double barwidth, double barbase, ChartAttribute attrib, int barjust)
		{
			SetDataset(dataset);
			barWidth = barwidth;
			fillBaseValue = barbase;
			barJust = barjust;
			chartObjAttributes.Copy(attrib);
		}

		/// <summary>
		/// Builds one bar in world units from fillBaseValue to the data value. width is the shift
		/// along the category axis: half of barWidth for Center, all of it for Maximize, otherwise
		/// 0. Example with barOrient 1, base 0, barWidth 2 and y 8: sy is 0, sh is 8 - 0 = 8 and sw
		/// is 2. A value below the base gives a negative height, such as -3 for y -3.
		/// </summary>
		private void CalcBarRect(double x, double y, Rectangle2D rect)
		{
			double sx, sy, sw, sh, width;

			if(barJust == ChartElementPosition.Center)
				width = barWidth / 2.0;
			else if(barJust == ChartElementPosition.Maximize)
				width = barWidth;
			else
				width = 0;

			if(barOrient == 0)
			{
				sx = fillBaseValue;
				sw = x;
				sy = chartObjScale.PhysAddY(y, -width);
				sh = barWidth;
                sw = sw - fillBaseValue;			
			}
			else
			{
				sy = fillBaseValue;
				sh = y;
				sx = chartObjScale.PhysAddX(x, -width);
				sh = sh - fillBaseValue;
				sw = barWidth;
			}
			rect.SetFrame(sx, sy, sw, sh);
		}

		private void DrawBarPlot(System.Drawing.Graphics g2, GraphicsPath path)
		{
			int npoints;
			BarDatapointValue bdval = new BarDatapointValue();
			Point2D datapoint = new Point2D();

			// fastClipOffset is returned by reference and added to the loop index wherever an
			// index must refer to the full dataset.
			DisplayDataset = theDataset.GetFastClipDataset("", chartObjScale, fastClipMode, coordinateSwap?1:0, ref fastClipOffset);
			DoubleArray xdata = null, ydata = null;

			// With coordinateSwap, the dataset's X and Y arrays trade places, so the rest of the
			// method uses them the same way.
			if(coordinateSwap)
			{
				ydata = DisplayDataset.XData;
				xdata = DisplayDataset.YData;
			}
			else
			{
                xdata = DisplayDataset.XData;
				ydata = DisplayDataset.YData;
			}
			Rectangle2D barrect = new Rectangle2D();
			npoints = DisplayDataset.GetNumberDatapoints();
            
			// Set once before the loop; SegmentAttributesSet may then change them for each point.
			chartObjScale.SetCurrentAttributes(chartObjAttributes);

			for(int i = 0; i < npoints; i++)
			{
                // Points that fail the validity check are skipped entirely: no bar, faces or
                // label.
                if (DisplayDataset.CheckValidData(chartObjScale, i))
                {
                    CalcBarRect(xdata[i], ydata[i], barrect);
                    SegmentAttributesSet(i + fastClipOffset);

                    chartObjScale.WRectangle(path, barrect.GetX(), barrect.GetY(), barrect.GetWidth(), barrect.GetHeight());
                    chartObjScale.DrawFillPath(g2, path);
                    // Resetting clears the rectangle so the next shape does not redraw it.
                    path.Reset();
                    if (threeD)
                    {
                        // Both faces use a shaded version of the bar's fill color. The original is
                        // kept in c and restored after the side face, so the next bar starts from
                        // it.
                        System.Drawing.Color c = chartObjScale.currentAttributes.FillColor;
                        chartObjScale.currentAttributes.CurrentBrush = null;
                        chartObjScale.currentAttributes.FillColor = ChartObj.shadeColor(c);

                        double shrink = 0;
                        double offset = 0;

                        DoubleArray xcoor = new DoubleArray();
                        DoubleArray ycoor = new DoubleArray();

                        if (barOrient == 1)
                        {
                            // The top face is slanted by 2% of the x scale range across and by 2%
                            // of the y scale range up. Example: x scale 0..10 and y scale 0..100
                            // give shrink 0.2 and offset 2. Each polygon repeats its first point to
                            // close it.
                            shrink = (chartObjScale.ScaleStopX - chartObjScale.ScaleStartX) * 0.02;
                            offset = (chartObjScale.ScaleStopY - chartObjScale.ScaleStartY) * 0.02;

                            xcoor.Add(barrect.X);  //bottom left
                            xcoor.Add(barrect.X + shrink);
                            xcoor.Add(barrect.Width + barrect.X+shrink);
                            xcoor.Add(barrect.X+barrect.Width);
                            xcoor.Add(barrect.X);

                            ycoor.Add(barrect.Y + barrect.Height);
                            ycoor.Add(barrect.Y + barrect.Height + offset);
                            ycoor.Add(barrect.Y + barrect.Height + offset);
                            ycoor.Add(barrect.Y + barrect.Height);
                            ycoor.Add(barrect.Y + barrect.Height);
                          
                        }else{
                            // In this orientation the slant is 2% of ScaleStopX alone, not of the
                            // x range; ScaleStopX 10 gives 0.2.
                            shrink = chartObjScale.ScaleStopX * 0.02;
                            offset = (chartObjScale.ScaleStopY - chartObjScale.ScaleStartY) * 0.02;
                            xcoor.Add(barrect.X);
                            xcoor.Add(barrect.X + shrink);
                            xcoor.Add(barrect.X + barrect.Width + shrink);
                            xcoor.Add(barrect.X + barrect.Width);
                            xcoor.Add(barrect.X);

                            ycoor.Add(barrect.Y + barrect.Height);
                            ycoor.Add(barrect.Y + barrect.Height + offset);
                            ycoor.Add(barrect.Y + barrect.Height + offset);
                            ycoor.Add(barrect.Y + barrect.Height);
                            ycoor.Add(barrect.Y + barrect.Height);
                        }

                     
                        // The five points form a closed parallelogram along the bar's far end,
                        // drawn in world coordinates.
                        chartObjScale.WPolyLineAbs(path, xcoor,ycoor, PlotWorldCoordType.WORLD);
                        chartObjScale.DrawFillPath(g2, path);
                        path.Reset();

                        // The arrays are emptied so they can be reused for the side face.
                        xcoor.Clear();
                        ycoor.Clear();
                        // The side face runs along the bar's right edge from Y to Y plus Height,
                        // pushed by shrink and offset like the top.
                        if (barOrient == 1)
                        {
                            xcoor.Add(barrect.X + barrect.Width);
                            xcoor.Add(barrect.X + barrect.Width);
                            xcoor.Add(barrect.Width + barrect.X + shrink);
                            xcoor.Add(barrect.Width + barrect.X + shrink);
                            xcoor.Add(barrect.X + barrect.Width);

                            ycoor.Add(barrect.Y);
                            ycoor.Add(barrect.Y + barrect.Height);
                            ycoor.Add(barrect.Y + barrect.Height + offset);
                            ycoor.Add(barrect.Y + offset);
                            ycoor.Add(barrect.Y);	
                        }
                        else
                        {
                            xcoor.Add(barrect.X + barrect.Width);
                            xcoor.Add(barrect.X + barrect.Width);
                            xcoor.Add(barrect.X + barrect.Width + shrink);
                            xcoor.Add(barrect.X + barrect.Width + shrink);
                            xcoor.Add(barrect.X + barrect.Width);

                            ycoor.Add(barrect.Y);
                            ycoor.Add(barrect.Y + barrect.Height);
                            ycoor.Add(barrect.Y + barrect.Height + offset);
                            ycoor.Add(barrect.Y + offset);
                            ycoor.Add(barrect.Y);
                        }


                        chartObjScale.WPolyLineAbs(path, xcoor, ycoor, PlotWorldCoordType.WORLD);
                        chartObjScale.DrawFillPath(g2, path);
                        path.Reset();

                      
                        chartObjScale.currentAttributes.FillColor = c;
                    
                    }

                    // Drawn after the bar and its faces, so the label sits on top.
                    if (showDatapointValue)
                    {
                        DrawBarDatapointValue(g2, xdata[i], ydata[i], barrect);
                    }
                }//CheckValidData
				
			}
		}

		/// <summary>
		/// In 3D, the caller's rectangle is enlarged before the label is placed. It grows by 2% of
		/// ScaleStopY in height for vertical bars or 2% of ScaleStopX in width otherwise, so the
		/// label is placed against the enlarged bar. DrawBarPlot rebuilds the rectangle for every
		/// point, so the change does not carry to the next bar.
		/// </summary>
		public override void DrawBarDatapointValue(System.Drawing.Graphics g2, double x, double y, Rectangle2D barrect)
		{
			BarDatapointValue bdval = new BarDatapointValue();
			Point2D datapoint = new Point2D();

            if (threeD)
            {
                if (barOrient == 1)
                {
                    barrect.Height +=(chartObjScale.ScaleStopY * 0.02);
                }
                else
                {
                    barrect.Width += (chartObjScale.ScaleStopX * 0.02);
                }
            }

			datapoint.SetLocation(x, y);
			bdval.InitBarDatapointValue(GetPlotLabelTemplate(),this, datapoint, barrect);
			bdval.SetChartObjEnable(GetChartObjEnable());
			bdval.Draw(g2);
			// Reapplies the plot's own attributes and clipping on the shared scale after the label
			// draws, so the next bar is drawn with them.
			chartObjScale.SetCurrentAttributes(chartObjAttributes);
			chartObjScale.SetClippingArea(chartObjClipping);
		}

		/// <summary>
		/// PrePlot runs before DrawBarPlot and its shared thePath.
		/// </summary>
		public override void Draw(System.Drawing.Graphics g2)
		{
			if(GetChartObjEnable() != chartEnableType.ENABLED)
				return;

			if(ErrorCheck(0) != 0)
				return;

			PrePlot(g2);

			DrawBarPlot(g2, thePath);
		}

		/// <summary>
		/// Works on the full theDataset, not the clipped DisplayDataset.
		/// </summary>
		public override bool CalcNearestPoint(Point2D testpoint, int nmode, NearestPointData nearestpoint)
		{
			return ChartSupport.CalcNearestPoint(chartObjScale, theDataset, coordinateSwap, testpoint, nmode, nearestpoint);
		}
		
		/// <summary>
		/// Tests bars in axes coordinates. Each rectangle is converted from world to AXES, and the
		/// test point, truncated to int, is checked against it. The first bar containing the point
		/// wins. The data point, the test point in world units and the full-dataset index are
		/// reported, with distance 0.
		/// </summary>
		public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
		{
			bool stat = false;
			int i, npoints;
			Rectangle2D rect = new Rectangle2D();
			npoints = DisplayDataset.GetNumberDatapoints();
			DoubleArray xdata = coordinateSwap ? DisplayDataset.YData : DisplayDataset.XData;
			DoubleArray ydata = coordinateSwap ? DisplayDataset.XData : DisplayDataset.YData;
			Point2D tstpoint =  chartObjScale.ConvertCoord(PlotWorldCoordType.AXES, testpoint, PlotWorldCoordType.WORLD);
			for(i = 0; i < npoints; i++)
			{
                if (DisplayDataset.CheckValidData(chartObjScale, i))
                {
                    CalcBarRect(xdata[i], ydata[i], rect);
                    chartObjScale.ConvertRect(rect, PlotWorldCoordType.WORLD, rect, PlotWorldCoordType.AXES);

                    if (rect.Contains((int)testpoint.GetX(), (int)testpoint.GetY()))
                    {
                        stat = true;
                        np.nearestPointValid = true;
                        np.nearestPoint.SetLocation(xdata[i], ydata[i]);
                        np.actualPoint.SetLocation(tstpoint);
                        np.nearestPointMinDistance = 0;
                        np.nearestPointIndex = i + fastClipOffset;
                        break;
                    }
                }
			}
			return stat;
		}

	}

}
