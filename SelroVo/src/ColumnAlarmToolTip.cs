using System;
using System.Collections;
using System.Windows.Forms;

namespace SelroVo
{ 
	/// <summary>
	/// This class handles potential datapoint alarm tooltips which are displayed when the user clicks
	/// on the current datapoint.
	/// </summary>
	public class ColumnAlarmToolTip : MouseListener
	{
		internal Point2D startMouseLocation = new Point2D();
		internal Point2D endMouseLocation = new Point2D();
		internal int toolTipMode = COLUMN_TOOLTIP;

		/// <summary>
		/// A list of Rectangle2D that bounds individual columns.
		/// </summary>
		internal ArrayList columnRectangleList = new ArrayList();

		/**
		 * tool tip "button" style: COLUMNALARM_TOOLTIP will only display when clicked on a point with an alarm set.
		 * COLUMN_TOOLTIP will display regardless whether there is an alarm on the point or not.
		 */
		public const int COLUMNALARM_TOOLTIP = 1;
		public const int COLUMN_TOOLTIP = 2;


		/// <summary>
		/// Checks for errors, deferring to the base class
		/// </summary>
		public override int ErrorCheck(int nerror)
		{
			int nerrorReturn = 0;

			nerrorReturn = base.ErrorCheck(nerror);

			return nerrorReturn;
		}


		/// <summary>
		/// Setup any instance variables to default values
		/// </summary>
		void InitDefaults()
		{
			TempGraphics = null;
			PositionType = SurfaceLocation.TOP_LEFT;
		}
/// <summary>
/// Method to 'copy' from source into this instance
/// </summary>
		public void Copy(ColumnAlarmToolTip source)
		{
			if (source != null)
			{
				base.Copy(source);
				this.ButtonMask =source.ButtonMask;
				this.ObjEnable = source.ObjEnable;
			}
		}
		#region ICloneable implementation
/// <summary>
/// Method to 'clone' that is the preferred vs. new.  This is "more typed" version of Clone() that can become explictly interface implementation,
///  which is built-in
/// </summary>
		public override object Clone()
		{
			ColumnAlarmToolTip newColumnAlarmToolTip = new ColumnAlarmToolTip();
			newColumnAlarmToolTip.Copy(this);
			return newColumnAlarmToolTip;
		}
		#endregion ICloneable implementation


		/// <summary>
		/// Wire in the component constructors
		/// </summary>
		public ColumnAlarmToolTip()
		{
			InitDefaults();
		}

		public ColumnAlarmToolTip(SPCChartBase component)
		{
			this.ChartObjComponent = component;
			InitDefaults();
		}

		public ColumnAlarmToolTip(SPCChartBase component,System.Windows.Forms.MouseButtons buttonmask)
		{
			this.ChartObjComponent = component;
			this.ButtonMask = buttonmask;
			InitDefaults();
		}
/// <summary>
/// Public method to handle the -MouseHandler protocol
/// </summary>
		public void ShowColumnAlarmToolTip(MouseEventArgs mouseevent)
		{
			Point2D		mouseLocation = new Point2D();
			SPCChartBase chartComponent = (SPCChartBase)ChartObjComponent;
			Rectangle2D		rectangle;
			double xSpacing = ((SPCChartBase)ChartObjComponent).ChartTable.NumericColumnSpacing / 2;

			mouseLocation.SetLocation(mouseevent.X,mouseevent.Y);

			// ButtonMask may hold several buttons, and any one of them is enough.
			if (this.ObjEnable)
				if ((mouseevent.Button & ButtonMask) != 0)
				{
					// There is no break, so every column whose rectangle holds the click is
					// checked.
					for (int i = 0; i < this.columnRectangleList.Count; i++)
					{
						rectangle = (Rectangle2D)this.columnRectangleList[i];

						// apply the numeric offset so that the rectangle bounds in 3D represent a single coordinate value clickable and not the space
						//  between primary control points.
						rectangle = (Rectangle2D)rectangle.Clone();
						// Shifting the clone instead of the stored rectangle keeps the list
						// unchanged, so repeated clicks never add up the offset. With a spacing of
						// 1.0, X = 5 becomes 4.5.
						rectangle.X -= chartComponent.ChartTable.NumericColumnSpacing / 2;
						
						Rectangle2D rect2d = ((SPCChartBase)ChartObjComponent).ChartTable.defaultCoordinates.ConvertRect(SurfaceLocation.DEFAULT,rectangle,SurfaceLocation.TOP_LEFT);

						// Contains needs this whole 3 x 3 box inside the column, so a click within
						// a pixel of a column edge matches no column.
						Rectangle2D mouseLocationRect = new Rectangle2D(mouseLocation.X-1,mouseLocation.Y-1,3,3);
						if (rect2d.Contains(mouseLocationRect))
						{

							// i counts visible columns, so adding datatableStartIndex gives the
							// data table row. A start of 20 with i = 3 gives row 23.
							int datatableIndex = chartComponent.chartData.datatableStartIndex + i;

                            // get primary control limit of this index.
                            int pclrIndex = chartComponent.chartData.primaryControlLimitAlarms[datatableIndex];
                            int sclrIndex = chartComponent.chartData.secondaryControlLimitAlarms[datatableIndex];
                            int clrIndex = 0;

                            // A primary alarm wins over a secondary one, and 0 means no alarm.
                            // With neither set, clrIndex stays 0 and record 0 is checked.
                            if (pclrIndex != 0)
                                clrIndex = pclrIndex;
                            else if (sclrIndex != 0)
                                clrIndex = sclrIndex;

                            SPCControlLimitRecord clr = (SPCControlLimitRecord)chartComponent.chartData.controlLimitValues[clrIndex];
                            // CheckAlarm runs on a clone, not on the record held in
                            // controlLimitValues.
                            clr = (SPCControlLimitRecord)clr.Clone();

                            // The calculated values can be shorter than the data table, so rows
                            // past their end are skipped.
                            if (datatableIndex < clr.calculatedValueSrc.CalculatedValues.Length)
                            {
                                //calc alarms 
                                clr.CheckAlarm(clr.calculatedValueSrc.CalculatedValues[datatableIndex], datatableIndex);
                            }
						}
					}
				}
		}


		#region Mouse Handler method overrides

		/// <summary>
		/// Checks the alarms of the clicked column.
		/// </summary>
		/// <param name="mouseevent"></param>
		public override void OnMouseDown(MouseEventArgs mouseevent)
		{
			ShowColumnAlarmToolTip(mouseevent);
		}


		public override void OnClick(EventArgs mouseevent)
		{
		}


		public override void OnDoubleClick(EventArgs mouseevent)
		{
		}


		public override void OnMouseMove(MouseEventArgs mouseevent)
		{
		}


		public override void OnMouseUp(MouseEventArgs mouseevent)
		{
		}
		#endregion MouseHandler override methods


		/// <summary>
		/// The returned position is the column index the click loop uses, so rectangles must be
		/// added in column order.
		/// </summary>
		public int AddColumnRectangleItem(Rectangle2D rect)
		{
			return columnRectangleList.Add(rect);
		}

		public ArrayList ColumnRectangleList
		{
			get
			{
				return this.columnRectangleList;
			}
			set
			{
				this.columnRectangleList = value;
			}
		}

	}
}
