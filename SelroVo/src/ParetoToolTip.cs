/*
 * Shows a tooltip for the data point nearest the mouse on a chart view, and records which Pareto
 * bar was clicked. On each mouse down it clears the bar selection on the owning ParetoChart. For
 * an enabled button press it finds the plot object under the cursor and converts the cursor into
 * that object's coordinates. When a nearest point exists, it stores the clicked bar index and
 * picks numeric label formats from the dataset name and the chart type set through ChartType. It
 * then draws the tooltip.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using JalleRio;

namespace SelroVo
{
	/// <summary>
	/// Summary description for ParetoToolTip:  reports the data point coordinates pointed by the mouse
	/// </summary>
	public class ParetoToolTip : DataToolTip
	{
		/// <summary>
		/// Defaults to ParetoBarPlot3D, which is not one of the Bode or radar types tested below,
		/// so the default formatting branches apply.
		/// </summary>
		internal ChartType chtType = ChartType.ParetoBarPlot3D;

		/// <summary>
		/// Chart type of the chart that is being displayed...
		/// </summary>
		public ChartType ChartType
		{
			get { return chtType; }
			set { chtType = value; }
		}

		/// <summary>
		/// Initializes the Pareto tooltip with default values.
		/// </summary>
		private void InitDefaults()
		{
			textTemplate.SetChartObjEnable(0);
			textTemplate.SetTextBgColor(Color.FromArgb(255,255,204));
			textTemplate.SetTextBgMode(true);
			// Both left and right presses trigger the tooltip, because OnMouseDown tests the
			// button against this mask with a bitwise AND.
			buttonMask = MouseButtons.Left | MouseButtons.Right;
		}

		public override object Clone()
		{
			// The new instance runs InitDefaults first, then Copy is called with this instance.
			ParetoToolTip copiedObj = new ParetoToolTip();
			copiedObj.Copy(this);
			return copiedObj;
		}

		/// <summary>
		/// Creates an instance of the tooltip with default settings...
		/// </summary>
		public ParetoToolTip()
		{
			InitDefaults();
		}
		/// <summary>
		/// Creates an instance of the tooltip attached to a chart view.
		/// </summary>
		/// <param name="component">The chart view the tooltip belongs to.</param>
		public ParetoToolTip(ChartView component)
		{
			chartObjComponent = component;
			InitDefaults();
		}

		public ParetoToolTip(ChartView component, MouseButtons buttonmask)
		{
			chartObjComponent = component;
			// This constructor does not call InitDefaults, so the tooltip background settings
			// there are not applied; only the given button mask is set.
			buttonMask = buttonmask;
		}

		public override void  OnMouseDown(System.Windows.Forms.MouseEventArgs mouseevent)
		{			
			var parChart = chartObjComponent as ParetoChart;
			if (parChart != null)
			{
				// -1 means no bar is selected. Resetting before the hit test means a click that
				// misses every bar clears the previous selection, and BarColor returns to the
				// plot's fill color.
				parChart.BarClick = -1;
				parChart.BarColor = parChart.BarPlot.ChartObjAttributes.FillColor;
			}

			Point2D cursorpos = new Point2D();
			cursorpos.SetLocation(mouseevent.X, mouseevent.Y);
			if (enabled)
			{ 
				if ((mouseevent.Button & buttonMask) != 0)
				{
					selectedPlotObj = FindObj(cursorpos);
					if (selectedPlotObj != null)
					{
						selectedDataset = selectedPlotObj.GetDataset();
						selectedCoordinateSystem = selectedPlotObj.GetChartObjScale();
						actualCursorPosition = selectedCoordinateSystem.ConvertCoord(selectedPlotObj.GetPositionType(), cursorpos, 0);
						toolTipGraphics = chartObjComponent.CreateGraphics();
						// A negative index means no nearest data point was found, so nothing is
						// recorded or drawn.
						if (nearestPoint.nearestPointIndex >= 0)
						{
							if ((parChart != null) && (selectedPlotObj is ParetoBarPlot3D))
							{
								if (parChart.BarOrient == 1)
								{
									parChart.BarClick = nearestPoint.nearestPointIndex;
								}
								else
								{
									// For other orientations the index is reversed; with five
									// points and nearest index 1, BarClick is 5 - 1 - 1 = 3.
									parChart.BarClick = selectedDataset.XData.Length - nearestPoint.nearestPointIndex -1;
								}
                                // If the last bar's label starts with ChartStr.OtherBar, BarClick
                                // becomes -2, which sets it apart from real bars and from the
                                // no-selection value -1.
                                if (parChart.BarClick == selectedDataset.XData.Length - 1 && parChart.BarLabelStrings[parChart.BarClick].StartsWith(ChartStr.OtherBar))
                                {
                                    parChart.BarClick = -2;
                                }
							}
							nearestDataValue = (Point2D) nearestPoint.nearestPoint.Clone();
							// Format 0 skips drawing entirely; 1 formats the X value, 2 the Y
							// value, and any other value draws without changing the templates.
							if (dataToolTipFormat != 0)
							{
								if (dataToolTipFormat == 1)
								{
									// For a Frequency dataset, Bode chart types get 2 decimals and
									// all other types get 0, all with NumericFormat 1.
									if (selectedDataset.DataName == "Frequency")
									{
										((NumericLabel)XValueTemplate).NumericFormat = 1;
										if (chtType == ChartType.BodeDiagMagnitude || chtType == ChartType.SuscBodeMagnitude)
										{
											((NumericLabel)XValueTemplate).DecimalPos = 2;
										}
										else if (chtType == ChartType.BodeDiagPhase || chtType == ChartType.BodeDiagReal || chtType == ChartType.BodeDiagImag || chtType == ChartType.SuscBodePhase)
										{
											((NumericLabel)XValueTemplate).DecimalPos = 2;
										}
										else
										{
											((NumericLabel)XValueTemplate).DecimalPos = 0;
										}
									}
									else
									{
										// Radar velocity charts use format 1 with 3 decimals;
										// every other type, including the default Pareto type,
										// uses format 5 with 2 decimals.
										if (chtType == ChartType.RadarVelocity || chtType == ChartType.RadarVelocityScope)
										{
											((NumericLabel)XValueTemplate).NumericFormat = 1;
											((NumericLabel)XValueTemplate).DecimalPos = 3;
										}
										else
										{
											((NumericLabel)XValueTemplate).NumericFormat = 5;
											((NumericLabel)XValueTemplate).DecimalPos = 2;
										}
									}
								}
								else if (dataToolTipFormat == 2)
								{
									// This mirrors the X-value choices above, applied to the
									// Y-value template.
									if (selectedDataset.DataName == "Frequency")
									{
										((NumericLabel)YValueTemplate).NumericFormat = 1;
										if (chtType == ChartType.BodeDiagMagnitude || chtType == ChartType.SuscBodeMagnitude)
										{
											((NumericLabel)YValueTemplate).DecimalPos = 2;
										}
										else if (chtType == ChartType.BodeDiagPhase || chtType == ChartType.BodeDiagReal || chtType == ChartType.BodeDiagImag || chtType == ChartType.SuscBodePhase)
										{
											((NumericLabel)YValueTemplate).DecimalPos = 2;
										}
										else
										{
											((NumericLabel)YValueTemplate).DecimalPos = 0;
										}
									}
									else
									{
										if (chtType == ChartType.RadarVelocity || chtType == ChartType.RadarVelocityScope)
										{
											((NumericLabel)YValueTemplate).NumericFormat = 1;
											((NumericLabel)YValueTemplate).DecimalPos = 3;
										}
										else
										{
											((NumericLabel)YValueTemplate).NumericFormat = 5;
											((NumericLabel)YValueTemplate).DecimalPos = 2;
										}
									}
								}
								// Draws on the graphics object created above from the chart view.
								Draw(toolTipGraphics);
							}
						}
					}
				}
			}
		}
	}
}
