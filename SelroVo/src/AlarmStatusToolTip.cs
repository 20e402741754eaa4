/*
 * Shows a pale yellow WinForms Label over a ChartView with the long text of the alarm label under
 * the mouse. ToolTipMode decides the timing: mode 1 shows on mouse down and closes on mouse up,
 * and mode 2 toggles between show and close on each mouse down. Showing walks alarmList in order,
 * hit-tests each NotesLabel and adds the Label to the chart's controls for the first hit. Closing
 * removes the Label, may invalidate the chart and disposes the Graphics created when it was shown.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;



namespace SelroVo
{
	public class AlarmStatusToolTip : MouseListener
	{
		/// <summary>
		/// Static, so a change only affects instances whose InitDefaults runs afterwards.
		/// </summary>
		internal static System.Drawing.Size defaultTextBoxSize = new System.Drawing.Size(150, 50);
		internal static String defaultShortStringNo = "N";
		internal static String defaultShortStringYes = "Y";
		internal Point2D startMouseLocation = new Point2D();
		internal Point2D endMouseLocation = new Point2D();
		internal NotesLabel selectedObj = new NotesLabel();

		internal ArrayList alarmList = new ArrayList();
		public ArrayList AlarmList
		{
			get { return this.alarmList; }
			set { this.alarmList = value; }
		}

		internal System.Windows.Forms.Label alarmStringTextBox = new System.Windows.Forms.Label();
		public System.Windows.Forms.Label AlarmStringTextBox
		{
			get { return this.alarmStringTextBox; }
		}

		public static System.Drawing.Size DefaultTextBoxSize
		{
			get { return defaultTextBoxSize; }
			set { defaultTextBoxSize = value; }
		}

		/// <summary>
		/// Added to the computed tooltip position, so the default Y of -4 lifts the Label 4 pixels
		/// higher.
		/// </summary>
		internal Point2D tooTipNudge = new Point2D(0.0, -4.0);

		public Point2D TooTipNudge
		{
			get { return this.tooTipNudge; }
			set { this.tooTipNudge = value; }
		}

		/// <summary>
		/// Defaults to toggle mode; any value other than the two constants makes OnMouseDown and
		/// OnMouseUp do nothing.
		/// </summary>
		internal int toolTipMode = 2;
		public const int MOUSEDOWN_TOOLTIP = 1;
		public const int MOUSETOGGLE_TOOLTIP = 2;

		public int ToolTipMode
		{
			get { return this.toolTipMode; }
			set { this.toolTipMode = value; }
		}

		internal StringArray alarmString = null;
		public StringArray AlarmString
		{
			get { return this.alarmString; }
			set { this.alarmString = value; }
		}

		public static string DefaultShortStringNo
		{
			get { return defaultShortStringNo; }
			set { defaultShortStringNo = value; }
		}

		public static string DefaultShortStringYes
		{
			get { return defaultShortStringYes; }
			set { defaultShortStringYes = value; }
		}


		public override int ErrorCheck(int nerror)
		{
			int returnerror = 0;
			returnerror = base.ErrorCheck(nerror);

			return returnerror;
		}

		private void InitDefaults()
		{
			this.TempGraphics = null;
			this.alarmStringTextBox.Visible = false;
			this.alarmStringTextBox.Enabled = false;

			this.alarmStringTextBox.Text = "";

			this.alarmStringTextBox.Size = AlarmStatusToolTip.defaultTextBoxSize;
			this.alarmStringTextBox.BackColor = Color.FromArgb(255, 255, 204);
			this.PositionType = 3;
		}

		/// <summary>
		/// Copies base state, then the button mask and enable flag; this method itself does not
		/// copy the alarm list, mode, nudge or alarm strings.
		/// </summary>
		public void Copy(AlarmStatusToolTip source)
		{
			if (source != null)
			{
				base.Copy(source);
				this.ButtonMask = source.ButtonMask;
				this.ObjEnable = source.ObjEnable;
			}
		}

		public override Object Clone()
		{
			AlarmStatusToolTip tempobj = new AlarmStatusToolTip();
			tempobj.Copy(this);
			return tempobj;
		}

		public AlarmStatusToolTip()
			: base()
		{
			InitDefaults();
		}

		public AlarmStatusToolTip(ChartView component)
			: base()
		{
			this.ChartObjComponent = component;
			InitDefaults();
		}

		public AlarmStatusToolTip(ChartView component, MouseButtons buttonmask)
			: base()
		{
			this.ChartObjComponent = component;
			this.ButtonMask = buttonmask;
			InitDefaults();
		}

		public void ShowAlarmStatusToolTip(MouseEventArgs mouseevent)
		{
			Point2D mouseloc = new Point2D();
			mouseloc.SetLocation((double)mouseevent.X, (double)mouseevent.Y);
			// Acts only when enabled and the pressed button is in ButtonMask.
			if (this.ObjEnable == true)
				if ((mouseevent.Button & this.ButtonMask) != 0)
				{
					NearestPointData objinfo = new NearestPointData();
					int numalarms = alarmList.Count;
					// The first intersecting label wins. If none is hit, nothing is shown and the
					// Label stays disabled.
					for (int i = 0; i < numalarms; i++)
					{
						// Entries in the alarm list that are not a NotesLabel are skipped.
						NotesLabel tempalarmlabel = this.alarmList[i] as NotesLabel;
						if (tempalarmlabel != null && tempalarmlabel.CheckIntersection(mouseloc, objinfo))
						{
							this.TempGraphics = this.ChartObjComponent.CreateGraphics();
							this.selectedObj = tempalarmlabel;

							this.alarmStringTextBox.Visible = true;
							this.alarmStringTextBox.Enabled = true;
							this.alarmStringTextBox.BackColor = Color.FromArgb(255, 255, 204);
							this.alarmStringTextBox.Text = tempalarmlabel.LongString;
							// Places the Label's bottom edge above the cursor; for example, mouse
							// (100, 80), height 50 and nudge (0, -4) give location (100, 26).
							this.alarmStringTextBox.Location = new System.Drawing.Point(mouseevent.X + (int)this.tooTipNudge.X, mouseevent.Y - this.alarmStringTextBox.Size.Height + (int)this.tooTipNudge.Y);
							this.ChartObjComponent.Controls.Add(this.alarmStringTextBox);
							break;
						}
					}
				}
		}

		public override void OnMouseDown(MouseEventArgs mouseevent)
		{
			if (this.toolTipMode == MOUSEDOWN_TOOLTIP)
				ShowAlarmStatusToolTip(mouseevent);
			else if (this.toolTipMode == MOUSETOGGLE_TOOLTIP)
			{
				// Enabled serves as the open flag, and only a successful show sets it, so a press
				// that misses leaves the next press trying to show again.
				if (this.alarmStringTextBox.Enabled == false)
					ShowAlarmStatusToolTip(mouseevent);
				else
					CloseAlarmStatusToolTip(mouseevent);
			}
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

		public void CloseAlarmStatusToolTip(MouseEventArgs mouseevent)
		{
			Point2D mouseloc = new Point2D();
			mouseloc.SetLocation((double)mouseevent.X, (double)mouseevent.Y);
			if (this.alarmStringTextBox != null)
			{
				this.ChartObjComponent.Controls.Remove(this.alarmStringTextBox);
				this.alarmStringTextBox.Visible = false;
				this.alarmStringTextBox.Enabled = false;
			}
			// The chart is redrawn only if the listener is enabled, an object is selected and the
			// button matches; selectedObj starts as a new NotesLabel, so it is non-null before the
			// first close.
			if (this.ObjEnable == true)
				if (this.selectedObj != null)
					if ((mouseevent.Button & this.ButtonMask) != 0)
					{
						this.endMouseLocation.SetLocation(mouseloc.GetX(), mouseloc.GetY());

						this.ChartObjComponent.Invalidate();
					}
			// Clearing selectedObj means a second close without a new show does not invalidate the
			// chart.
			if (TempGraphics != null)
				TempGraphics.Dispose();
			TempGraphics = null;
			this.selectedObj = null;
		}
		
		public override void OnMouseUp(MouseEventArgs mouseevent)
		{
			// In toggle mode, mouse up does nothing because OnMouseDown handles both show and
			// close.
			if (this.toolTipMode == MOUSEDOWN_TOOLTIP)
				CloseAlarmStatusToolTip(mouseevent);
		}

		public int AddAlarmStatusObject(ChartLabel notes)
		{
			// Returns the ArrayList index. Any ChartLabel is accepted, but only NotesLabel entries
			// are hit-tested.
			return this.alarmList.Add(notes);
		}
	}
}
