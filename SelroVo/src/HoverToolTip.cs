using System;
using System.Drawing;

namespace SelroVo
{
	/// <summary>
	/// Write text on the chart in response to an action of a user pointing to an object and holding the mouse steady for a number of seconds.
	/// </summary>
	[Serializable()]
    public class HoverToolTip : MouseListener
	{
		/// <summary>
		/// Display time passed to PopItUp, used after the first timer tick.
		/// </summary>
		private int seconds = 0;
		private System.Timers.Timer t = null;

		internal NearestPointData nearestPoint = new NearestPointData();
		internal double hitTestThreshold = 10;
		internal System.Drawing.Graphics toolTipGraphics = null;
		internal ChartText textTemplate = new ChartText(null,null,"",0,0,TextPositionType.PSHOLDTEXT);
		internal Point2D actualCursorPosition = new Point2D();
		internal PhysicalCoordinates selectedCoordinateSystem = null;
		public GraphObj selectedPlotObj = null;
		internal int hoverToolTipFormat = 0;
		internal bool nearestPointFound = false;
		internal bool tooltipActive = false;
		internal string toolTipText = string.Empty;

		/// <summary>
		/// Creates all internal working objects needed by this object.
		/// </summary>
		private void InitDefaults()
		{
			// The template starts disabled so it is not drawn until a hit enables it.
			textTemplate.SetChartObjEnable(CLIP.DISABLE);
			textTemplate.SetTextBgColor(Color.FromArgb(0xFF,0xFF,0xCC));
			textTemplate.SetTextBgMode(true);
		}

		/// <summary>
		/// Checks the object for errors using the base class error check.
		/// </summary>
		/// <param name="nerror"> Specifies the general component severity level.</param>
		/// <returns> The action code returned by the base class error check.</returns>
		public override int ErrorCheck(int nerror)
		{
			int actioncode = 0;
			actioncode = base.ErrorCheck(nerror); 
			return actioncode;
		}
	
		/// <summary>
		/// Copies the settings of another HoverToolTip into this object.
		/// </summary>
		/// <param name="source"> The HoverToolTip to Copy.</param>
		public void Copy(HoverToolTip source)
		{
			// A null source leaves this object unchanged.
			if(source != null)
			{
				base.Copy(source);
				hitTestThreshold = source.hitTestThreshold;
				// Only the threshold, enabled state and button mask are copied. Text, template and
				// format keep the defaults set by the target's constructor.
				enabled = source.enabled;
				buttonMask = source.buttonMask;
			}
		}
		
		/// <summary>
		/// Gets a complete copy of this object.
		/// </summary>
		/// <returns> A copy of this object.</returns>
		public override object Clone()
		{
			HoverToolTip tempobj = new HoverToolTip();
			tempobj.Copy(this);
			
			return tempobj;
		}

		/// <summary>
		///  Creates default HoverToolTip object instance.
		/// </summary>
		public HoverToolTip()
		{
			InitDefaults();
		}
	
		/// <summary>
		///  Creates a HoverToolTip object for a ChartView component.
		/// </summary>
		/// <param name="component">A ChartView Control instance.</param>
		public HoverToolTip(ChartView component)
		{
			chartObjComponent = component;
			InitDefaults();
		}
	
		/// <summary>
		///  Creates a HoverToolTip object for a ChartView component instance and a mouse Button mask.
		/// </summary>
		/// <param name="component">A ChartView Control component instance.</param>
		/// <param name="buttonmask">A mouse buttons constant which define a buttom to listen to.From the Control.MouseButtons enumeration</param>
		public HoverToolTip(ChartView component, System.Windows.Forms.MouseButtons buttonmask)
		{
			// Unlike the other constructors, this one does not call InitDefaults, so the template
			// keeps plain ChartText settings.
			chartObjComponent = component;
			buttonMask = buttonmask;
		}

		/// <summary>
		///  Gets the text that is displayed inside of the HoverToolTip.
		/// </summary>
		/// <returns> The text of the HoverToolTip.</returns>
		public String MakeDefaultHoverToolTipString()
		{
			return toolTipText; 
		}

		/// <summary>
		///  Draws the HoverToolTip object's text.
		/// </summary>
		private void DrawDefaultHoverToolTip()
		{
			String string0 = MakeDefaultHoverToolTipString();
			textTemplate.SetTextString(string0);

			// Empty text draws nothing and leaves tooltipActive false, so a later release skips
			// the repaint.
			if(string0.Length > 0)
			{
				textTemplate.SetChartObjScale(selectedCoordinateSystem);
				textTemplate.SetLocation(actualCursorPosition.GetX(),actualCursorPosition.GetY(),selectedPlotObj.GetPositionType());
				// The template stays disabled except while it is shown; release disables it again.
				textTemplate.SetChartObjEnable(CLIP.ENABLE);
				textTemplate.Draw(toolTipGraphics);
				tooltipActive = true;
			}
		}
		
	
		/// <summary>
		/// Draws the HoverToolTip object on the Control using a graphics object.
		/// </summary>
		/// <param name="g2">A Graphics object</param>
		public override void Draw(System.Drawing.Graphics g2)
		{
			DrawDefaultHoverToolTip();
		}


		// implement MouseListener Methods.

		/// <summary>
		///  Called when the Mouse Button is Pressed.
		/// </summary>
		/// <param name="mouseevent">Provides Information about the Mouse currently.</param>
		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs mouseevent )
		{ 
		}
 
		/// <summary>
		///  Called when then Mouse is Moved.
		/// </summary>
		/// <param name="mouseevent">Provides Information about the Mouse currently.</param>
		public override void OnMouseMove(System.Windows.Forms.MouseEventArgs mouseevent )
		{
			// Nothing happens until a plot object has been selected and the listener is enabled.
			if(enabled && selectedPlotObj != null)
			{
				Point2D mouseLocPoint = new Point2D();
				mouseLocPoint.SetLocation(mouseevent.X,mouseevent.Y);

				Point2D graphPoint = new Point2D();
				graphPoint.SetLocation(selectedPlotObj.BoundingBoxRect.X,selectedPlotObj.BoundingBoxRect.Y);

				selectedCoordinateSystem = selectedPlotObj.GetChartObjScale();
				// The tooltip is anchored at the top-left corner of the selected object's bounding
				// box, not at the mouse. That corner is converted from the object's own position
				// type into data coordinates.
				actualCursorPosition = selectedCoordinateSystem.ConvertCoord(selectedPlotObj.GetPositionType(),graphPoint,PhysicalTransform.DEV_POS);

				// A square of side 2 * hitTestThreshold centred on the mouse. For example, a
				// threshold of 10 with the mouse at (100,50) gives the rectangle (90,40,20,20).
				Rectangle2D hitTestRect = new Rectangle2D(mouseLocPoint.X-hitTestThreshold,mouseLocPoint.Y-hitTestThreshold,hitTestThreshold*2,hitTestThreshold*2);

				if(selectedPlotObj.BoundingBoxRect.IntersectsWith(hitTestRect))
				{
					if(toolTipGraphics == null) toolTipGraphics = chartObjComponent.CreateGraphics();
					// Drawing happens only on the first hit, so moving inside the object does not
					// redraw the tooltip on every mouse move. ReleaseDefaultHoverToolTip resets
					// the flag once the mouse leaves.
					if(!tooltipActive){
						Draw(toolTipGraphics);
					}
				}
				else
				{
					// Does nothing unless a tooltip is currently shown.
					ReleaseDefaultHoverToolTip();
				}
			}
		}

		/// <summary>
		///  Erases the HoverToolTip object from the Control. Resets all tooltip status variables.
		/// </summary>
		private void ReleaseDefaultHoverToolTip()
		{
			// Release runs only when a tooltip is shown, so calling it repeatedly is harmless.
			if(tooltipActive)
			{
				if(textTemplate != null)
				{
					textTemplate.SetTextString("");
					textTemplate.SetChartObjEnable(CLIP.DISABLE);
				}
				// The chart is repainted to erase the tooltip before its Graphics is disposed and
				// the flag is cleared.
				chartObjComponent.UpdateDraw();
				if(toolTipGraphics != null) toolTipGraphics.Dispose();
				toolTipGraphics = null;
				tooltipActive = false;
			}
		}

		

		/// <summary>
		///  Called when the Mouse Button is Released.
		/// </summary>
		/// <param name="mouseevent">Provides Information about the Mouse currently.</param>
		public override void OnMouseUp(System.Windows.Forms.MouseEventArgs mouseevent )
		{
		}

		// implement more mouselistener methods.

		/// <summary>
		///  Called when the Mouse Button is Released and the mouse hasn't moved or doubleclicked.
		/// </summary>
		/// <param name="mouseevent">Provides Information about the Mouse currently.</param>
		public override void OnClick(System.EventArgs mouseevent)
		{ 
		}

		/// <summary>
		///  Called when the Mouse Button is Doubleclicked and the mouse hasn't moved.
		/// </summary>
		/// <param name="mouseevent">Provides Information about the Mouse currently.</param>
		public override void OnDoubleClick(System.EventArgs mouseevent)
		{ 
		}


		// HoverToolTip member functions


		/// <summary>
		///  Specifies an actiona areato set as an even-driven point.
		/// </summary>
		/// <param name="nearvalue">The value of a square  in physical pixel coordinates centered at the event driven position.</param>
		public void SetHitTestThreshold (double nearvalue)
		{
			hitTestThreshold = nearvalue;
		}


		/// <summary>
		///  Gets the width of the action area of a HoverToolTip Object.
		/// </summary>
		/// <returns> The value of a square  in physical pixel coordinates centered at the event driven position.</returns>
		public double GetHitTestThreshold (  )
		{
		   return hitTestThreshold;
		}


		/// <summary>
		///  Specifies the text attributes of the text displayed in a HoverToolTip Object.It's default appearance is defined by the ChartText.SetDefaultAppearance method.The default text template is a changed version of the Default ChartText Object attributes.The default is 8.25 point Verdana text in a yellow text box.
		/// </summary>
		/// <param name="texttemplate">A ChartTexts object.</param>
		public void SetTextTemplate (ChartText texttemplate)
		{
		   // The template is cloned, so later changes to the caller's object do not alter this
		   // tooltip.
		   if(texttemplate != null) textTemplate    = (ChartText)texttemplate.Clone();
		}


		/// <summary>
		///  Gets a pointer to a copy of a  ChartText object used to define the attributes of text drawn inside the HoverToolTip Object.
		/// </summary>
		/// <returns> A pointer to a copy of a  ChartText object.</returns>
		public ChartText GetTextTemplate (  )
		{
		   return textTemplate;
		}


		/// <summary>
		///  Gets a handle of the Graphics Object drawn  for the toolTip.
		/// </summary>
		/// <returns> A handle of the Graphics Object drawn for the toolTip.</returns>
		public System.Drawing.Graphics GetToolTipGraphics (  )
		{
		   return toolTipGraphics;
		}


		/// <summary>
		/// Gets a pointer to a copy of the coordinates of the current mousePosition in physical coordinates.
		/// </summary>
		/// <returns> A pointer to a copy of the coordinates of the current mousePosition in physical coordinates.</returns>
		public Point2D GetActualCursorPosition (  )
		{
		   return actualCursorPosition;
		}

		/// <summary>
		/// Gets a pointer to the currently selected coordinate system associated with the selected plotting object.
		/// </summary>
		/// <returns> A pointer to the currently selected coordinate system associated with the selected plotting object.</returns>
		public PhysicalCoordinates GetSelectedCoordinateSystem (  )
		{
		   return selectedCoordinateSystem;
		}


		/// <summary>
		///  Gets a pointer to the object currently selected.
		/// </summary>
		/// <returns> A pointer to a plotting object or NULL.</returns>
		public GraphObj GetSelectedPlotObj (  )
		{
		   return selectedPlotObj;
		}

		
		/// <summary>
		///  Gets a reference to an object which contain the slopes and its geometry closes the mouse cursor.
		/// </summary>
		/// <returns> A reference to a NearestPointData Object.</returns>
		public NearestPointData GetNearestPoint (  )
		{
		   return nearestPoint;
		}

		
		
		/// <summary>
		///  Places the HoverToolTip object on the Control for a number of seconds after steady cursor is over an object.
		/// </summary>
		/// <param name="sec">Number of seconds to display the HoverToolTip object</param>
		public void PopItUp(int sec)
		{
			// PopItUp creates a new timer on every call and keeps only the latest in t. The sec
			// value is read later, when the first tick fires.
			seconds = sec;
			if(t != null) t.Dispose();
			
			// Create a timer with a 500 msecond interval.
			t = new System.Timers.Timer(500); 
			t.SynchronizingObject = chartObjComponent;
			t.Elapsed += new System.Timers.ElapsedEventHandler(OnTimerEvent);
			t.Enabled = true;
		}


		private void DrawTimerToolTip()
		{
			// Same precondition as mouse hover: the tooltip needs an enabled listener and a
			// selected plot object.
			if(enabled && selectedPlotObj != null)
			{
				Point2D graphPoint = new Point2D();
				graphPoint.SetLocation(selectedPlotObj.BoundingBoxRect.X,selectedPlotObj.BoundingBoxRect.Y);

				selectedCoordinateSystem = selectedPlotObj.GetChartObjScale();
				actualCursorPosition = selectedCoordinateSystem.ConvertCoord(selectedPlotObj.GetPositionType(),graphPoint,PhysicalTransform.DEV_POS);

				if(toolTipGraphics == null) toolTipGraphics = chartObjComponent.CreateGraphics();
				if(!tooltipActive){
					Draw(toolTipGraphics);
				}
			}
		}


		/// <summary>
		/// The timer's SynchronizingObject is the ChartView, so Elapsed is raised on its UI thread.
		/// </summary>
		private void OnTimerEvent(Object source, System.Timers.ElapsedEventArgs e)
		{
			if(source != t) return;
			// The 500 ms interval marks the first tick: that tick draws the tooltip and then swaps
			// the interval for the display time, so any later tick takes the else branch, stops
			// the timer and erases the tooltip.
			if (t.Interval == 500 ) {						
			DrawTimerToolTip();
			// The display time is seconds scaled by MARKER. System.Timers.Timer rejects an
			// interval of zero or less, so a sec value of zero or below throws here.
			t.Interval = seconds * MARKER;	
			}
			else   
			{
				t.Enabled = false; 
				t.Dispose();
				ReleaseDefaultHoverToolTip();			
			}
			
		}
		
		

		/// <value>Gets a value indicating a value of a square  in physical pixel coordinates centered at the event driven position.</value>
		public double HitTestThreshold
		{
			get
			{
				return hitTestThreshold;
			}
			set
			{
				hitTestThreshold       = value;
			}
		}
	
	
		/// <value>Gets a copy of a  ChartText object used to define the attributes of text drawn inside the HoverToolTip Object.</value>
		public ChartText TextTemplate
		{
			get
			{
				return textTemplate;
			}
			set
			{
				// The template is cloned here too; a null value is ignored.
				if(value != null) textTemplate    = (ChartText)value.Clone();
			}
		}
	
		
		/// <value>Gets or sets the text of the HoverToolTip.</value>
		public string ToolTipText
		{
			get
			{
				return toolTipText;
			}
			set
			{
				toolTipText = value;
			}
		}

		/// <value>Gets or sets the toolTip numeric display formating.</value>
		public int HoverToolTipFormat
		{
			get
			{
				return hoverToolTipFormat;
			}
			set
			{
				hoverToolTipFormat = value;
			}
		}
	
		/// <value>Gets a value indicating the current visiblity of a HoverToolTip.</value>
		public bool TooltipActive
		{
			get
			{
				return tooltipActive;
			}
			set
			{
				tooltipActive = value;
			}
		}

		

	}
}
