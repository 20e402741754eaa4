/*
 * A dialog that edits one colon-separated multi-period report setting: the period letter, the
 * report count, the duration, the direction, the start or end choice, and an optional fixed date.
 * initForm parses the incoming string into the controls, and Period() writes their state back in
 * the same field order. While the user edits, the event handlers keep the date picker and the
 * summary text in step, and the wait flag stops them from running while values are set in code.
 * The caller can tell the outcome apart by the dialog result: OK, Cancel, or Retry from the Single
 * button.
 */
using System;
using System.Windows.Forms;

using JalleRio.Properties;

namespace JalleRio
{
	public partial class MultPeriodDlg : Form
	{
		/// <summary>
		/// The last fixed date chosen for each direction; it is restored when the user returns to
		/// the fixed option for that direction.
		/// </summary>
		private DateTime saveStart = new DateTime();
		private DateTime saveEnd = new DateTime();
		private DRANERELCfg cfg;
		/// <summary>
		/// While true, the change handlers skip setDate and doMessage, so values set in code do not
		/// trigger the recalculation a user edit would.
		/// </summary>
		private bool wait = false;
		/// <summary>
		/// Remembered cboSel index for each direction, kept across radio switches; -1 means none
		/// has been remembered yet.
		/// </summary>
		private int lastForward = -1;
		private int lastBackward = -1;
		/// <summary>
		/// Shows the Single button.
		/// </summary>
		public MultPeriodDlg(DRANERELCfg config, string periodInfo, bool spc)
		{
			InitializeComponent();
			initForm(config, periodInfo, spc, true);
		}

		public MultPeriodDlg(DRANERELCfg config, string periodInfo, bool spc, bool showSingle)
		{
			InitializeComponent();
			initForm(config, periodInfo, spc, showSingle);
		}

		private void initForm(DRANERELCfg config, string periodInfo, bool spc, bool showSingle)
		{
			txtMsg.BackColor = this.BackColor;
			txtMsg.ForeColor = this.ForeColor;
			cfg = config;
			DRANERELPeriod per;
			if (spc)
			{
				per = new DRANERELPeriod(cfg, CfgItem.periodspc);
			}
			else
			{
				per = new DRANERELPeriod(cfg, CfgItem.perioddms);
			}
			saveStart = per.startdatetime;
			saveEnd = per.enddatetime;
			// Fields: [0] period letter, [1] count, [2] duration, [3] "t" for forward, [4]
			// selection value, [6] fixed date or "0". Missing trailing fields fall back to
			// defaults below.
			string[] ar = periodInfo.Split(':');
			// 
			// The period to apply these settings to
			// 
			string period = ar[0];
			// Anything other than one of the six period letters falls back to monthly.
			if ((period.Length != 1) || !("hdwmqy".Contains(period)))
			{
				period = "m";
			}
			// Setting udNum, udDur, the radios and the combos below fires their handlers; wait
			// keeps those handlers from computing dates against a half-filled form.
			wait = true;
			// 
			// The Number
			// 
			int num = 0;
			if (ar.Length > 1)
			{
				int.TryParse(ar[1], out num);
			}
			// Counts that are unparsable or outside 1..1000 become 1, which matches the range of
			// the up-down controls.
			if ((num < 1) || (num > 1000))
			{
				num = 1;
			}
			udNum.Value = num;
			// 
			// The Duration
			// 
			num = 0;
			if (ar.Length > 2)
			{
				int.TryParse(ar[2], out num);
			}
			if ((num < 1) || (num > 1000))
			{
				num = 1;
			}
			udDur.Value = num;
			// 
			// True=Go Forward, False=Go Backward
			// 
			if ((ar.Length > 3) && (ar[3] == "t"))
			{
				rbForward.Checked = true;
			}
			else
			{
				rbBackward.Checked = true;
			}
			// 
			// The Sel
			// 
			num = 0;
			if (ar.Length > 4)
			{
				int.TryParse(ar[4],  out num);
			}
			// Negative selections become 1. A value with no matching item leaves cboSel
			// unselected, and setDate then returns early.
			if (num < 0)
			{
				num = 1;
			}
			string selStr = num.ToString();
			// 
			// Fill in the cboPeriod (number and duration)
			// 
			cboPeriod.Items.Add(new ListItem(DateStr.Hourly, "h"));
			cboPeriod.Items.Add(new ListItem(DateStr.Daily, "d"));
			cboPeriod.Items.Add(new ListItem(DateStr.Weekly, "w"));
			cboPeriod.Items.Add(new ListItem(DateStr.Monthly, "m"));
			cboPeriod.Items.Add(new ListItem(DateStr.Quarterly, "q"));
			cboPeriod.Items.Add(new ListItem(DateStr.Yearly, "y"));
			for (int i = 0; i < cboPeriod.Items.Count; i++)
			{
				ListItem li = (ListItem)cboPeriod.Items[i];
				if (li.Data().ToString() == period)
				{
					cboPeriod.SelectedIndex = i;
					break;
				}
			}
			// 
			// Fill in the cboSel box
			// 
			refillLists();
			// 
			// set the selection cbo box
			// 
			for (int i = 0; i < cboSel.Items.Count; i++)
			{
				ListItem li = (ListItem)cboSel.Items[i];
				if (li.Data().ToString() == selStr)
				{
					cboSel.SelectedIndex = i;
					break;
				}
			}
			wait = false;
			// 
			// Display the current date or the one in the setup info
			// 
			if (ar.Length >= 7 && ar[6] != "0" && ar[6].Length > 0)
			{
				if (ar[0] == "h")
				{
					datePicker.Value = DRANERELStrings.StrToDate(ar[6]).AddMilliseconds(1);
				}
				else
				{
					datePicker.Value = DRANERELStrings.StrToDate(ar[6]);
				}
			}
			else
			{
				datePicker.Value = DateTime.Now;
			}
			// Runs after wait is cleared, so a non-fixed selection replaces the date just loaded
			// with the computed one.
			setDate();
			btnSingle.Visible = showSingle;
		}

		/// <summary>
		/// Sets the picker to the date implied by the current period, direction and selection, and
		/// updates saveStart or saveEnd as it goes. Selection 0 (fixed) leaves the date alone and
		/// only refreshes through the value-changed handler.
		/// </summary>
		private void setDate()
		{
			if ((cboSel.SelectedItem == null) || (cboPeriod.SelectedItem == null))
			{
				return;
			}
			string selected = ((ListItem)cboPeriod.SelectedItem).Data().ToString();
			int sel = Convert.ToInt32(((ListItem)cboSel.SelectedItem).Data());
			//
			// find the date they want to set it too...get
			// 
			string per = string.Empty;
			// Going forward, the selection alone picks the period code. Going backward, selections
			// 2 and 3 also depend on the period letter.
			if (rbForward.Checked)
			{
				switch (sel)
				{
					case 0:
						datePicker_ValueChanged(this, new EventArgs());
						return;
					case 1:
						per = "4100";
						break;
					case 2:
						per = "4099";
						break;
					case 3:
						per = "4098";
						break;
					case 4:
						per = "4097";
						break;
					case 5:
						per = "4166";
						break;
					case 6:
						per = "4163";
						break;
					case 7:
						per = "4162";
						break;
					case 8:
						per = "4161";
						break;
				}
			}
			else
			{
				switch (sel)
				{
					case 0:
						datePicker_ValueChanged(this, new EventArgs());
						return;
					// Backward selection 1 leaves per empty for non-hourly periods, so the date
					// becomes now and neither saved date changes.
					case 1:
						if (selected == "h")
						{
							per = "h";
						}
						else
						{
							per = string.Empty;
						}
						break;
					case 2:
						switch (selected)
						{
							case "h":
								per = "h";
								break;
							case "d":
								per = "4096";
								break;
							case "w":
								per = "4097";
								break;
							case "m":
								per = "4098";
								break;
							case "q":
								per = "4099";
								break;
							case "y":
								per = "4100";
								break;
						}
						break;
					case 3:
						switch (selected)
						{
							case "h":
								per = "h";
								break;
							case "d":
								per = "4160";
								break;
							case "w":
								per = "4161";
								break;
							case "m":
								per = "4162";
								break;
							case "q":
								per = "4163";
								break;
							case "y":
								per = "4166";
								break;
						}
						break;
				}
			}
			DateTime dt = DateTime.Now;
			if (per.Length == 0)
			{
				dt = DateTime.Now;
			}
			else if (per == "h")
			{
				DateTime s = DateTime.Now;
				switch (sel)
				{
					case 1:
						dt = new DateTime(s.Ticks);
						break;
					case 2:
						dt = new DateTime(s.Year, s.Month, s.Day, s.Hour, 59, 59, 999);
						break;
					case 3:
						dt = new DateTime(s.Year, s.Month, s.Day, s.Hour, 59, 59, 999).AddHours(-1);
						break;
				}
				saveEnd = dt;
			}
			else
			{
				DRANERELPeriod hsp = new DRANERELPeriod(cfg, per + "|0|0|0");
				if (rbForward.Checked)
				{
					dt = hsp.startdatetime.Date;
					saveStart = hsp.startdatetime;
				}
				else
				{
					dt = hsp.enddatetime.Date;
					saveEnd = hsp.enddatetime;
					// A non-zero offset, in minutes, moves the end date earlier. An offset of 60
					// turns midnight into 23:00 of the day before.
					int h = cfg.GetInt(CfgItem.periodoffset);
					if (h != 0)
					{
						dt = dt.AddMinutes(-h);
					}
				}
			}
			// Assigning an equal value raises no ValueChanged, so the handler is called directly
			// to refresh the message.
			if (dt == datePicker.Value)
			{
				datePicker_ValueChanged(this, new EventArgs());
			}
			else
			{
				// Dates outside the picker's range are dropped, leaving the current value
				// unchanged.
				if ((dt < datePicker.MaxDate) && (dt > datePicker.MinDate))
				{
					datePicker.Value = dt;
				}
			}
		}

		/// <summary>
		/// Builds the setting string in the layout initForm reads. Field 5 is always "0". Field 6
		/// holds a date only for the fixed selection. Example: daily, count 5, duration 2,
		/// backward, selection 2 gives "d:5:2:f:2:0:0".
		/// </summary>
		public string Period()
		{
			string per = ((ListItem)cboPeriod.SelectedItem).Data().ToString() + ":";
			per = per + udNum.Value.ToString() + ":";
			per = per + udDur.Value.ToString() + ":";
			if (rbForward.Checked)
			{
				per += "t:";
			}
			else
			{
				per += "f:";
			}
			string s = ((ListItem)cboSel.SelectedItem).Data().ToString();
			per = per + s + ":";
			per += "0:";
			if (s == "0")
			{
				if (per[0] == 'h')
				{
					per += DRANERELStrings.DateToStr(datePicker.Value.AddMilliseconds(-1));
				}
				else
				{
					// Keeps only the first 8 characters of the formatted date, so the time of day
					// is not stored for periods other than hourly.
					per += DRANERELStrings.DateToStr(datePicker.Value).Substring(0, 8);
				}
			}
			else
			{
				per += "0";
			}
			return per;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Only rbForward is wired, but its CheckedChanged fires both when it is checked and when
		/// it is unchecked, so this handles switches in both directions.
		/// </summary>
		private void rbForward_CheckedChanged(object sender, EventArgs e)
		{
			if (!wait)
			{
				wait = true;
				// The list still on screen belongs to the direction being left, so its index is
				// saved under that direction.
				if (rbBackward.Checked)
				{
					lastForward = cboSel.SelectedIndex;
				}
				else
				{
					lastBackward = cboSel.SelectedIndex;
				}
				refillLists();
				wait = false;
				int i = 0;
				if (rbForward.Checked)
				{
					if (lastForward > -1)
					{
						i = lastForward;
					}
				}
				else
				{
					if (lastBackward > -1)
					{
						i = lastBackward;
					}
				}
				// Restores the remembered index for the new direction, or 0 (fixed). wait is
				// already cleared, so cboSel's handler runs setDate or checkFixed.
				cboSel.SelectedIndex = i;
				checkFixed();
				doMessage();
			}
		}

		private void checkFixed()
		{
			if (((ListItem)cboSel.SelectedItem).Data().ToString() == "0")
			{
				if (rbBackward.Checked)
				{
					datePicker.Value = saveEnd;
				}
				else
				{
					datePicker.Value = saveStart;
				}
			}
		}

		/// <summary>
		/// Shows the part label and the expression DRANERELPeriod derives from Period(). It uses
		/// Main.Config() rather than cfg.
		/// </summary>
		private void doMessage()
		{
			DRANERELPeriod hsp = new DRANERELPeriod(Main.Config());
			txtMsg.Text = DRANERELStrings.CrLf()
				+ DRANERELStrings.GetResourceString(Resources.ForEachPartFilter, Main.Config().GetCfgStr(CfgItem.partlabel))
				+ DRANERELStrings.CrLfx2() + hsp.MultiplePeriodExpression(Period());
		}

		/// <summary>
		/// The values are the selection numbers that setDate switches on: 0 to 8 going forward, 0
		/// to 3 going backward.
		/// </summary>
		private void refillLists()
		{
			cboSel.Items.Clear();
			if (rbForward.Checked)
			{
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartFixed, 0));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartCurrentYear, 1));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartCurrentQuarter, 2));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartCurrentMonth, 3));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartCurrentWeek, 4));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartPreviousYear, 5));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartPreviousQuarter, 6));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartPreviousMonth, 7));
				cboSel.Items.Add(new ListItem(DateStr.MultDateStartPreviousWeek, 8));
			}
			else
			{
				cboSel.Items.Add(new ListItem(DateStr.MultDateEndFixed, 0));
				cboSel.Items.Add(new ListItem(DateStr.MultDateEndCurrentDate, 1));
				cboSel.Items.Add(new ListItem(DateStr.MultDateEndCurrentPeriod, 2));
				cboSel.Items.Add(new ListItem(DateStr.MultDateEndPreviousPeriod, 3));
			}
		}

		private void datePicker_ValueChanged(object sender, EventArgs e)
		{
			if (!wait && (cboSel.SelectedItem != null))
			{
				// Only a fixed selection records the picked date. Computed dates are not stored as
				// the user's fixed choice.
				if (((ListItem)cboSel.SelectedItem).Data().ToString() == "0")
				{
					if (rbForward.Checked)
					{
						saveStart = datePicker.Value;
					}
					else
					{
						saveEnd = datePicker.Value;
					}
				}
				doMessage();
			}
		}

		private void cboSel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A fixed selection enables the picker and restores the saved date. Any other
			// selection computes the date and locks the picker.
			if (((ListItem)cboSel.SelectedItem).Data().ToString() == "0")
			{
				checkFixed();
				datePicker.Enabled = true;
			}
			else
			{
				if (!wait)
				{
					setDate();
				}
				datePicker.Enabled = false;
			}
		}

		private void cboPeriod_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListItem li = (ListItem)cboPeriod.SelectedItem;
			string selected = li.Data().ToString();
			switch (selected)
			{
				case "h":
					lblDur.Text = "&" + DRANERELStrings.GetResourceString(DateStr.PeriodPerReport, DateStr.Hours);
					break;
				case "d":
					lblDur.Text = "&" + DRANERELStrings.GetResourceString(DateStr.PeriodPerReport, DateStr.Days);
					break;
				case "w":
					lblDur.Text = "&" + DRANERELStrings.GetResourceString(DateStr.PeriodPerReport, DateStr.Weeks);
					break;
				case "m":
					lblDur.Text = "&" + DRANERELStrings.GetResourceString(DateStr.PeriodPerReport, DateStr.Months);
					break;
				case "q":
					lblDur.Text = "&" + DRANERELStrings.GetResourceString(DateStr.PeriodPerReport, DateStr.Quarters);
					break;
				case "y":
					lblDur.Text = "&" + DRANERELStrings.GetResourceString(DateStr.PeriodPerReport, DateStr.Years);
					break;
			}
			// wait stays set during setDate so the value-changed handler neither stores the
			// computed date nor builds the message twice; the message is built once afterwards.
			if (!wait)
			{
				wait = true;
				setDate();
				wait = false;
				doMessage();
			}
			// Hourly periods show the time to seconds. All other periods show the short date.
			if (selected == "h")
			{
				if (datePicker.Format != DateTimePickerFormat.Custom)
				{
					datePicker.Format = DateTimePickerFormat.Custom;
					datePicker.CustomFormat = DRANERELStrings.DateTimeFormat(true, TimeFormat.SECONDS);
				}
			}
			else
			{
				if (datePicker.Format != DateTimePickerFormat.Short)
				{
					datePicker.Format = DateTimePickerFormat.Short;
				}
			}
		}

		private void udDur_ValueChanged(object sender, EventArgs e)
		{
			if (!wait)
			{
				doMessage();
			}
		}

		private void udNum_ValueChanged(object sender, EventArgs e)
		{
			if (!wait)
			{
				doMessage();
			}
		}
	}
}
