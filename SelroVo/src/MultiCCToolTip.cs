using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
namespace SelroVo
{
	/// <summary>
	/// Summary description for MultiCCToolTip.
	/// </summary>
	public class MultiCCToolTip:DataToolTip
	{
		/// <summary>
		/// axisList holds one NormalizedAxisLabels per group, indexed by group number in the order
		/// they were added with AddAxis.
		/// </summary>
		internal GroupDataset chartData = null;
		internal ArrayList axisList = new ArrayList();
		
		public MultiCCToolTip()
		{
		}
		public MultiCCToolTip(GroupDataset spcdata)
        {
            chartData = spcdata;
        }
        public void Copy(MultiCCToolTip source)
        {
            if (source != null)
            {
                //call base copy
                base.Copy(source);
                // These are reference assignments, so a copy shares the dataset and the axis list
                // with its source. Adding an axis to one adds it to both.
                chartData = source.chartData;
                axisList = source.axisList;
            }
        }
		private void DrawMultiCCToolTip(Graphics g2)
		{
			// check to see we have a dataset to draw
			if(GetSelectedDataset() == null) return;
			// check to see if there is a device
			if( GetToolTipGraphics() == null) return;
			// get the nearest point and check to see if it a legit point
            int index = GetNearestPoint().GetNearestGroupIndex();
            // A group index with no matching axis draws nothing.
            if (index < axisList.Count)
            {
                ((NormalizedAxisLabels)axisList[index]).Draw(g2);
            }
		}
		// this function uses the above funtions to draw the actual data tool tip
		public override void Draw(Graphics g2)
		{
			DrawMultiCCToolTip(g2);
		}
		// generic copy
		public override object Clone()
		{
			MultiCCToolTip newObject = new MultiCCToolTip();
			newObject.Copy(this);
			return newObject;
		} 
		// properties
		public GroupDataset ChartData
		{ 
			get{return chartData;} 
			set{chartData = value;} 
		} 
		/// <summary>
		/// Overiding default OnMouseDown this handles selecting and displaying tool tips
		/// </summary>
		/// <param name="mouseevent"></param>
		public override void OnMouseDown(MouseEventArgs mouseevent)
		{
			Point2D testpoint = new Point2D();
			testpoint.SetLocation(mouseevent.X, mouseevent.Y);
			// Both click values are reset to -1 on every press, so a press that hits nothing
			// leaves them at -1 for the track listener.
			if (chartObjComponent != null)
			{
				((SPCMultCombinedCChart)(object)ChartObjComponent).ClickIndex = -1;
				((SPCMultCombinedCChart)(object)ChartObjComponent).ClickGroup= -1;
			}
			if (enabled)
				//make sure datatool tip is on and a mouse button underneath the cursor was pressed
				if ((mouseevent.Button & buttonMask) != 0 && chartObjComponent != null)
				{
					// this process finds the first plot with atleast the data that will allow esablishment of a tool tip
					selectedPlotObj = this.FindObj(testpoint);
					// FindObj copies the hit into nearestPoint as a side effect, which is why the
					// group index check below needs no further search.
					if(selectedPlotObj != null)
					{
						// use some of the ChartPlot's class datamemembers to set up the Nearest point fields
						selectedDataset = selectedPlotObj.GetDataset();
						selectedCoordinateSystem = selectedPlotObj.GetChartObjScale();
						actualCursorPosition = selectedCoordinateSystem.ConvertCoord(selectedPlotObj.GetPositionType(), testpoint, 0);
						// get the graphic object from the component.
						toolTipGraphics = chartObjComponent.CreateGraphics();
						// now that we have identified a plot we can find the nearest point and draw the tooltip.
						if (nearestPoint.GetNearestGroupIndex() >= 0)
						{
							// if we tracking we ned to set the point in the chart for the Track Event listener
                            if (ChartObjComponent != null)
                            {
                                ((SPCMultCombinedCChart)(object)ChartObjComponent).ClickIndex = nearestPoint.GetNearestPointIndex();
                                ((SPCMultCombinedCChart)(object)ChartObjComponent).ClickGroup = nearestPoint.GetNearestGroupIndex();
                            }
							Draw(toolTipGraphics);
						}
					}
				}
		}
        /// <summary>
        /// Returns the first GroupPlot, in object-list order, whose intersection test hits. Null
        /// entries and objects failing ErrorCheck are skipped, and null means no hit.
        /// </summary>
        public ChartPlot FindObj(Point2D testpoint)
        {
            ArrayList objs = chartObjComponent.GetChartObjectsArrayList();
            int i;
            int nObjects = objs.Count;
            ChartPlot plotObj;
            PhysicalCoordinates cs;
            bool first_plot_ptr_set = true;
            NearestPointData npData = new NearestPointData();

            GraphObj ct_i = null;
            ChartPlot retVal = null;

            // find the first plot to contain the point of interest. The plots need to be in drawing order for this to work
            for (i = 0; i < nObjects; i++)
            {
                // get next Plot
                ct_i = (GraphObj)objs[i];
                if (ct_i == null) continue;
                // make sure initialized
                if (ct_i.ErrorCheck(0) != 0) continue;

                if (ChartSupport.IsKindOf(ct_i, "GroupPlot"))
                {
                    plotObj = (ChartPlot)ct_i;
                    cs = plotObj.GetChartObjScale();
                    if (cs == null) continue;
                    // convert testpoint to world
                    Point2D p = cs.ConvertCoord(plotObj.GetPositionType(),
                                                testpoint,
                                                0);
                    // Gives each plot this tooltip's threshold before testing, so every plot is
                    // judged by the same distance.
                    plotObj.SetIntersectionTestDistance(hitTestThreshold);
                    // The screen point is passed on as given; the plot converts it to its own
                    // coordinates.
                    bool found = plotObj.CheckIntersection(testpoint, npData);
                    if (found)
                    {
                        nearestPoint.Copy(npData);
                        retVal = plotObj;
                        break;
                    }
                    if (first_plot_ptr_set)
                        first_plot_ptr_set = false;
                }
            }
            // return selected plot object
            return retVal;
        }
		/// <summary>
		/// Adds the axis labels shown for the next group of this combined chart
		/// </summary>
		/// <param name="nAxis"></param>
		public void AddAxis(NormalizedAxisLabels nAxis) 
		{
            // Axes must be added in group order, because drawing looks them up by group index.
            axisList.Add(nAxis);
		}
		public override void OnMouseUp(MouseEventArgs mouseevent)
		{
			// update the tracking
			if(dataToolTipFormat != 0)
			{
				// Repaints the component on release only when a tooltip format is set.
				chartObjComponent.Invalidate();
			}
		}
    }
}
