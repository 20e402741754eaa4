using System.Drawing.Drawing2D;
using System.Drawing;

namespace SelroVo
{
	/// <summary>
	/// Summary description for MultiCCPlot.
	/// </summary>
	public class MultiCCPlot: GroupPlot
	{
		/// <summary>
		/// Plots each group of a GroupDataset as its own line, with the pen taken from that group's
		/// segment attributes and optional symbol markers at the data points.
		/// </summary>
		internal int lineMarkerSymbol = 6;
		internal ChartAttribute symbolAttributes = new ChartAttribute();
		internal bool doMarkers = false;
		
		public MultiCCPlot() 
		{
			InitDefaults();
		}
		public override int ErrorCheck(int nerror)
		{
			int retval=0;
            retval = base.ErrorCheck(nerror);
			return retval;
		}
		private void InitDefaults()
		{
			moveableType  = 2;
			chartObjType   =  24;
			chartObjClipping	 = 2;
		}
		public void Copy(MultiCCPlot source)
		{
			if (source != null)
			{
				//call base copy
				base.Copy(source);
                lineMarkerSymbol = source.lineMarkerSymbol;
                doMarkers = source.doMarkers;
                if (source.symbolAttributes != null) symbolAttributes = (ChartAttribute)source.symbolAttributes.Clone();
			}
		}  
		public override object Clone()
		{
			MultiCCPlot newObject = new MultiCCPlot();
			newObject.Copy(this);
			return newObject;
		} 
		public MultiCCPlot(PhysicalCoordinates transform)
		{
			InitDefaults();
			SetChartObjScale(transform);
		}
		public MultiCCPlot(PhysicalCoordinates transform, GroupDataset dataset, ChartAttribute[] attribs)
		{
			InitDefaults();
			SetChartObjScale(transform);
			//init points and attributes
			InitMultiCCPlot(dataset, attribs);
		}
		/// <summary>
		/// The attributes array is matched to the dataset's groups, so each group is drawn with its
		/// own attribute.
		/// </summary>
		public void InitMultiCCPlot(GroupDataset dataset, ChartAttribute[] attribs)
		{
			SetDataset(dataset);
			InitSegmentAttributes(attribs, dataset);
		}
		/// <summary>
		/// Draws one path per group. Groups with gaps are drawn segment by segment; groups without
		/// gaps are drawn as a single polyline.
		/// </summary>
		private void DrawMultiCCPlot(Graphics g2, GraphicsPath path )
		{
			// set dataset for drawing

			int  i;
			int k0;
			double xp=0, yp=0;
			double xs=0, ys=0;
			// Get the fast clip dataset. This will Clip out far away bad data values from the animation artifacts
			DisplayDataset = groupDataset.GetFastClipDataset("", chartObjScale, fastClipMode, coordinateSwap?1:0, ref fastClipOffset);
			ChartAttribute current_attribs;
			DoubleArray xdata = DisplayDataset.XData;
			DoubleArray legxdata = DisplayDataset.XData;
			DoubleArray2D ydata = DisplayDataset.YGroupData;
			DoubleArray negdata = ydata.GetRowObject(0);
			int npts = DisplayDataset.GetNumberDatapoints();
			int gsize  = DisplayDataset.GetNumberGroups();
			// With orientation 0, the x data is plotted on the vertical axis and the group values
			// on the horizontal axis.
			if(barOrient == 0)
				coordinateSwap = true;
			bool startoff = false;
			//do each group, each group gets an attribute
			for (int k=0; k<gsize;k++)
			{
				//get atributes and set graph scale
				current_attribs = GetSegmentAttributes(k);
				chartObjScale.SetCurrentAttributes(current_attribs);
				// Only draw from the first valid value
				k0 = DisplayDataset.GetFirstValidIndex(k);
				//coordinates to WC
				if(barOrient == 0)
				{
					ys = xdata[k0];
					xs = ydata[k][k0];
				}
				else
				{
					xs = xdata[k0];
					ys = ydata[k][k0];
				}
				// Let's see if there are this group has anything befor the first valid value
 				startoff = (k0 != 0);
				// A group that starts at index 0 is still scanned: a single invalid point sends it
				// to the segment-by-segment branch.
				if(!startoff)
				{
					for (i = k0; i < npts; i++)
					{
						if(!DisplayDataset.CheckValidGroupData (chartObjScale, k, i))
						{
							startoff = true;
							break;
						}
					}
				}
				// Step mode 3, a gap, or orientation 0 needs per-point handling; anything else can
				// go straight into one polyline.
				if(stepMode == 3 || startoff || (barOrient == 0))
				{
					for (i = k0; i < npts; i++)
					{
						//coordinates to WC
						if(barOrient == 0)
						{
							ys = xdata[i];
							xs = ydata[k][i];
						}
						else
						{
							xs = xdata[i];
							ys = ydata[k][i];
						}
						if( i > k0 )
						{
							// A segment is added only when both of its ends are valid. If either
							// end is invalid, the path built so far is drawn and then reset, so no
							// line crosses the gap.
							if (DisplayDataset.CheckValidGroupData (chartObjScale, k, i) && DisplayDataset.CheckValidGroupData (chartObjScale, k, i-1))
							{
								//add step line segment
								chartObjScale.WMoveToAbs(path,xp,yp);
								chartObjScale.WStepLineToAbs(path,xs,ys, stepMode);
								//label data if desired
								if (showDatapointValue)DrawSimpleDatapointValue(g2, xdata[i], ydata[k][i], ydata[k][i]);
							}
							// if we have a gap we want to draw the gap
							else
							{
								// A path with fewer than two points cannot form a line, so it is
								// skipped.
								if(path.PointCount > 1)
									chartObjScale.DrawPath(g2,current_attribs.GetCurrentPen(),path);
								path.Reset();
							}

						}
						//reset prev point var
						xp = xs;
						// The previous point is updated even when the point is invalid; the
						// validity check above keeps it from starting a segment.
						yp = ys;
					}
					// we have all line segments so make one path and draw it
				
					if(path.PointCount > 1)
						chartObjScale.DrawPath(g2,current_attribs.GetCurrentPen(),path);
					path.Reset();
				}
				//else the data does not have voids and we can just draw it
				else
				{
					// This branch runs only when k0 is 0 and every point is valid. With k0 at 0,
					// the shift is zero and the length stays npts.
					negdata = ydata.GetRowObject(k);
					negdata.ShiftLeft(k0, true);
					negdata.SetLength(npts-k0);
					legxdata = DisplayDataset.XData;
					legxdata.ShiftLeft(k0, true);
					xdata.SetLength(npts-k0);
					// make path
					chartObjScale.WPolyLineAbs(path, legxdata, negdata, stepMode);
					// draw path
					if(path.PointCount > 1)
						chartObjScale.DrawPath(g2,current_attribs.GetCurrentPen(),path);
					path.Reset();
				}
				// Markers skip only values equal to rBadDataValue. They start from index 0, not
				// from k0.
				if (doMarkers)
				{
					ChartSymbol charSym = new ChartSymbol(chartObjScale, lineMarkerSymbol, symbolAttributes);
					charSym.SetResizeMultiplier(GetResizeMultiplier());
					// Each marker takes the group's colour so it matches that group's line.
					charSym.SetColor(current_attribs.GetColor());
					for(i = 0; i < npts; i++)
					{
						if(ydata[k,i] == rBadDataValue) continue;
						// draw symbol
						if(barOrient == 0)
							charSym.SetLocation(ydata[k,i], xdata[i], 1);
						else
							charSym.SetLocation(xdata[i], ydata[k,i], 1);
						charSym.Draw(g2);
					}

				}
			}
		}
		public override void Draw(Graphics g2)
		{
			if(GetChartObjEnable()!= 1)return;
			// A disabled plot, or one that fails its error check, draws nothing.
			if(ErrorCheck(0) != 0)return;
			// call pre - draw
			PrePlot(g2);
			// draw plot
			DrawMultiCCPlot(g2,thePath );
		}

		public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
		{
			bool ret_val = false;
			// set up WC point
			Point2D tp = chartObjScale.ConvertCoord(1, testpoint, 0);
			// The 5 passed here is used as is. A hit counts only when the nearest distance is
			// under intersectionTestDistance.
			bool found = this.CalcNearestPoint(tp, 5, np);
			if(found)
			{
				if(np.nearestPointMinDistance < intersectionTestDistance)
				{
					ret_val = true;
					// The index is shifted by fastClipOffset so it points into the full dataset
					// rather than the clipped display copy.
					np.nearestPointIndex += fastClipOffset;
				}
			}
			return ret_val;
		}
		// properties
		public int LineMarkerSymbol
		{ 
			get{return lineMarkerSymbol;} 
			set{lineMarkerSymbol = value;} 
		} 
		public bool DoingMarkers
		{ 
			get{return doMarkers;} 
			set{doMarkers = value;} 
		} 
        public ChartAttribute SymbolAttributes
        {
            get { return symbolAttributes; }
            // The setter keeps the existing instance and calls Copy on it instead of storing the
            // caller's reference.
            set { symbolAttributes.Copy(value); }
        }
    }
}
