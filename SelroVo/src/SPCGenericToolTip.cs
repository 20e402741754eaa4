/*
 * Shows a read-only RichTextBox with a NotesLabel's long text when a registered label is clicked,
 * and hides it again. ShowCAToolTip hit-tests the mouse point against each label in ttList in
 * order and opens the box for the first hit, placing it beside the cursor in the view's controls.
 * selectedObj and TempGraphics hold that open state until CloseCAToolTip clears them. In
 * MOUSEDOWN_TOOLTIP mode the box closes on mouse up. In MOUSETOGGLE_TOOLTIP mode it stays open
 * until the next mouse down, which closes it before testing again.
 */
namespace SelroVo {
	using System;
	using System.Drawing;
	using System.Collections;
	using JalleRio;
	using System.Windows.Forms;
	
	public class SPCGenericToolTip:MouseListener
	{
		internal Point2D startMouseLocation = new Point2D();
		internal Point2D endMouseLocation = new Point2D();
		internal NotesLabel selectedObj = new NotesLabel();
		internal static System.Drawing.Size defaultTextBoxSize = new System.Drawing.Size(250,110);
		internal ArrayList ttList = new ArrayList();
		internal RichTextBox caRichTextBox = new RichTextBox();
		/// <summary>
		/// Defaults to toggle mode, where the box stays open after the button is released.
		/// </summary>
		internal int toolTipMode = MOUSETOGGLE_TOOLTIP;
		internal StringArray caString = null;
		internal Boolean doingData = false;
		/// <summary>
		/// Pixel offset added to the box position; the default -4 lifts it four pixels further
		/// above the cursor.
		/// </summary>
		internal Point2D tooTipNudge = new Point2D(0,-4);
		
		public const int MOUSEDOWN_TOOLTIP = 1; 
		public const int MOUSETOGGLE_TOOLTIP = 2;
		
		public override int ErrorCheck(int nerror)
		{
			int error_level = ERROR_FREE;
			error_level = base.ErrorCheck(nerror);
			return error_level;
		} 
		
		/// <summary>
		/// The box starts hidden and disabled; its Enabled flag is what toggle mode checks to tell
		/// whether a box is open. Setting MaximumSize to the default size caps the box when it is
		/// later sized to its preferred size.
		/// </summary>
		private void  InitDefaults()
		{
			TempGraphics = null;
			caRichTextBox.Visible = false;
			caRichTextBox.Enabled = false;
			caRichTextBox.Text = "";
			caRichTextBox.Size = defaultTextBoxSize;
			caRichTextBox.WordWrap = true;
			caRichTextBox.ReadOnly = true;
			caRichTextBox.MaximumSize = caRichTextBox.Size;
			PositionType = SelroVo.CartesianCoordinates.DEVICE;
		}

		public  void  Copy(SPCGenericToolTip source)
		{
			if (source != null)
			{ 
				base.Copy(source);
				ButtonMask = source.ButtonMask;
				ObjEnable = source.ObjEnable;
				this.doingData = source.doingData;
				// Assigns the same ArrayList, so the clone and the source share one tooltip list.
				this.ttList = source.ttList;
			}
		}
		
		public override Object Clone()
		{  
			SPCGenericToolTip clone = new SPCGenericToolTip();
			clone.Copy(this);
			return clone;
		}

		public SPCGenericToolTip()
		{
			InitDefaults();
		}
		
		public SPCGenericToolTip(ChartView component)
		{
			ChartObjComponent = component;
			InitDefaults();
		}
		
		public SPCGenericToolTip(ChartView component, MouseButtons buttonmask)
		{
			ChartObjComponent = component;
			ButtonMask = buttonmask;
			InitDefaults();
		}
		
		public void ShowCAToolTip(MouseEventArgs mouseevent)
		{
			Point2D mouselocal = new Point2D();
			mouselocal.SetLocation(mouseevent.X, mouseevent.Y);
			if (ObjEnable == true)
				if ((mouseevent.Button & ButtonMask) != 0)
				{
					NearestPointData data = new NearestPointData();
					for (int z=0; z<ttList.Count; z++ )
					{
						NotesLabel notes = (NotesLabel)ttList[z];
						if (true == notes.CheckIntersection(mouselocal, data))
						{
							TempGraphics = ChartObjComponent.CreateGraphics();
							selectedObj = notes;
							String[] cr = {HSIStrings.CrLf()};
							string[] sSplit = selectedObj.longString.Split(cr, StringSplitOptions.None);
							caRichTextBox.Visible = true;
							caRichTextBox.Enabled = true;
							caRichTextBox.Text = notes.LongString;
							caRichTextBox.Size = caRichTextBox.PreferredSize;
							caRichTextBox.ScrollToCaret();
							// Example: a click at (300,50) with a 250×110 box and client width
							// 400. Then 300 + 250 = 550 exceeds 400, so x becomes 50. y is 50 −
							// 110 − 4 = −64, below 0, so it becomes 46, just under the cursor.
							int xpos = mouseevent.X + (int) tooTipNudge.X;
							int ypos = mouseevent.Y - caRichTextBox.Size.Height + (int)tooTipNudge.Y;
							if (chartObjComponent.ClientSize.Width < (xpos+caRichTextBox.Width)) 
							{
								xpos -= caRichTextBox.Width;
							} 
							if (ypos < 0) 
							{
								ypos = mouseevent.Y + (int)tooTipNudge.Y;
							}
							caRichTextBox.Location = new System.Drawing.Point(xpos, ypos);
							ChartObjComponent.Controls.Add(caRichTextBox);
							break;
						}
					}
				}
		}
		
		public override void  OnMouseDown(MouseEventArgs mouseevent)
		{
			if (toolTipMode == MOUSEDOWN_TOOLTIP) 
			{
			  ShowCAToolTip(mouseevent);
			}
			else if (toolTipMode == MOUSETOGGLE_TOOLTIP)
			{
				// Closing first means a click on empty space just closes the box, and a click on
				// another label moves the box there.
				if (caRichTextBox.Enabled)
				{
			  	CloseCAToolTip(mouseevent);
				}
			  ShowCAToolTip(mouseevent);
			}
		}
		
		public override void  OnClick(EventArgs mouseevent)
		{
		}
		
		public override void  OnDoubleClick(EventArgs mouseevent)
		{
			
		}
		
		public override void  OnMouseMove(MouseEventArgs mouseevent)
		{
		}
		
		/// <summary>
		/// Removes and disables the box and repaints the view only when a label was selected and
		/// the button matches the mask. It then releases the graphics and clears the selection.
		/// </summary>
		public void  CloseCAToolTip(MouseEventArgs mouseevent)
		{
			Point2D mouselocal = new Point2D();
			mouselocal.SetLocation(mouseevent.X, mouseevent.Y);
			NotesLabel savenotes = selectedObj;
			if (caRichTextBox != null)
			{
				ChartObjComponent.Controls.Remove(caRichTextBox);
				caRichTextBox.Visible = false;
				caRichTextBox.Enabled = false;
			}
			if (ObjEnable == true) 
				if (null != selectedObj)
					if ((mouseevent.Button & ButtonMask) != 0)
					{
						endMouseLocation.SetLocation(mouselocal.GetX(), mouselocal.GetY());
						ChartObjComponent.Invalidate();
					}
			if (TempGraphics != null)
				TempGraphics.Dispose();
			TempGraphics = null;
			selectedObj =  null;			
		}
		
		public override void  OnMouseUp(MouseEventArgs mouseevent)
		{
			if (toolTipMode == MOUSEDOWN_TOOLTIP) 
				CloseCAToolTip(mouseevent);
		}
			
		public int AddTTObject(NotesLabel note)
		{
			return ttList.Add(note);
		}
		
		public System.Collections.ArrayList TTList
		{
			get
			{
				return ttList;
			}

			set
			{
				ttList = value;
			}
		}

		public RichTextBox CARichTextBox
		{
			get
			{
				return caRichTextBox;
			}
		}

		public static System.Drawing.Size DefaultTextBoxSize
		{
			get
			{
				return defaultTextBoxSize;
			}

			set
			{
				defaultTextBoxSize = value;
			}
		}

		public Point2D TooTipNudge
		{
			get
			{
				return tooTipNudge;
			}

			set
			{
				tooTipNudge = value;
			}
		}

		public int ToolTipMode
		{
			get
			{
				return toolTipMode;
			}

			set
			{
				toolTipMode = value;
			}
		}

		public bool DoingData
		{
			get
			{
				return doingData;
			}

			set
			{
				doingData = value;
			}
		}

		public SelroVo.StringArray CAString
		{
			get
			{
				return caString;
			}

			set
			{
				caString = value;
			}
		}
	}
}
