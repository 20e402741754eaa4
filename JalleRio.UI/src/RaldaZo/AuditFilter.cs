/*
 * Edits nine filter conditions in a modal dialog titled "Define Audit Filter". The constructor
 * turns each pipe-delimited input string into a ListView row holding a column label, a test and a
 * value, plus a match-case flag on the seventh and ninth rows. After the dialog closes, Filter1 to
 * Filter9 read the rows back in the same format. Selecting a row loads that row into the test and
 * value editors, and each later edit is written straight back into the selected row's subitems by
 * the change handlers, so the ListView holds all of the filter state.
 */
using JalleRio;
using JalleRio.Retrieval;
using Properties = JalleRio.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaldaZo
{
	public class AuditFilter : Form
	{
		private Label lblTestChange;
		private Label lblValueChange;
		private Button btnOK;
		private Button btnClear;
		private Button btnClearAll;
		private Button btnCancel;
		private Button btnView;
		private ComboBox cboTest;
		private ComboBox cboValue;
		/// <summary>
		/// Rows are in fixed order, one per constructor string, with subitems [0] label, [1] test,
		/// [2] value and, where present, [3] match-case flag "0" or "1". The Filter methods and the
		/// row switches depend on this order.
		/// </summary>
		private ListView lvFilters;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		/// <summary>
		/// Shares its position with cboValue; rowclicked shows one of the two depending on the row.
		/// </summary>
		private TextBox txtValue;
		private Button btnDate;
		private CheckBox chkMC;
		private HelpProvider helpProvider;
		/// <summary>
		/// Stays null unless the designer adds components, which is why Dispose checks it before
		/// use.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// f1 to f9 fill rows 0 to 8 in order, and btnswitch alone decides whether the View button
		/// is shown.
		/// </summary>
		public AuditFilter(string f1, string f2, string f3, string f4, string f5, string f6, string f7, string f8, string f9, bool btnswitch)
		{
			string[] filterarr;

			InitializeComponent();

			btnView.Visible = btnswitch;

			// Need to be in Detail mode so subitem text display
			lvFilters.View = View.Details;

			// Each input is split on '|': "Equal|5" gives test "Equal" and value "5". A string
			// with no '|', including an empty one, splits into a single part, so both subitems are
			// set empty.
			ListViewItem lviFilter = new ListViewItem(Properties.Resources.AUDIT_IDX);
			filterarr = f1.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
			}
			lvFilters.Items.Add(lviFilter);

			lviFilter = new ListViewItem(Properties.Resources.AUDIT_USER_NAME);
			filterarr = f2.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
			}
			lvFilters.Items.Add(lviFilter);

			lviFilter = new ListViewItem(Properties.Resources.AUDIT_DATE_TIME);
			filterarr = f3.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
			}
			lvFilters.Items.Add(lviFilter);

			lviFilter = new ListViewItem(Properties.Resources.AUDIT_AUDIT_TYPE);
			filterarr = f4.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
			}
			lvFilters.Items.Add(lviFilter);

			lviFilter = new ListViewItem(Properties.Resources.AUDIT_CONFIG_NO);
			filterarr = f5.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
			}
			lvFilters.Items.Add(lviFilter);

			lviFilter = new ListViewItem(Properties.Resources.AUDIT_TABLE_NAME);
			filterarr = f6.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
			}
			lvFilters.Items.Add(lviFilter);

			// This row and the ninth also carry a third part, the match-case flag. "Equal|abc" has
			// no third part and defaults to "0", while "Equal|abc|1" stores "1".
			lviFilter = new ListViewItem(Properties.Resources.AUDIT_AUDIT_KEY);
			filterarr = f7.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
				if (filterarr.Length > 2)
				{
					lviFilter.SubItems.Add(filterarr[2]);
				}
				else
				{
					lviFilter.SubItems.Add("0");
				}
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add("0");
			}
			lvFilters.Items.Add(lviFilter);

			lviFilter = new ListViewItem(Properties.Resources.AUDIT_EVENT);
			filterarr = f8.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
			}
			lvFilters.Items.Add(lviFilter);

			lviFilter = new ListViewItem(Properties.Resources.AUDIT_CHANGES);
			filterarr = f9.Split('|');
			if (filterarr.Length > 1)
			{
				lviFilter.SubItems.Add(filterarr[0]);
				lviFilter.SubItems.Add(filterarr[1]);
				if (filterarr.Length > 2)
				{
					lviFilter.SubItems.Add(filterarr[2]);
				}
				else
				{
					lviFilter.SubItems.Add("0");
				}
			}
			else
			{
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add(string.Empty);
				lviFilter.SubItems.Add("0");
			}
			lvFilters.Items.Add(lviFilter);
		}

		/// <summary>
		/// Returns "test|value" only when both are non-empty. A row with test "Equal" but an empty
		/// value returns an empty string, as if no filter were set.
		/// </summary>
		public string Filter1()
		{
			string f1r2 = lvFilters.Items[0].SubItems[1].Text;
			string f1r3 = lvFilters.Items[0].SubItems[2].Text;

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3;
			}
			else
			{
				return string.Empty;
			}
		}

		public string Filter2()
		{
			string f1r2 = lvFilters.Items[1].SubItems[1].Text;
			string f1r3 = lvFilters.Items[1].SubItems[2].Text;

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3;
			}
			else
			{
				return string.Empty;
			}
		}

		public string Filter3()
		{
			string f1r2 = lvFilters.Items[2].SubItems[1].Text;
			string f1r3 = lvFilters.Items[2].SubItems[2].Text;

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3;
			}
			else
			{
				return string.Empty;
			}
		}

		public string Filter4()
		{
			string f1r2 = lvFilters.Items[3].SubItems[1].Text;
			string f1r3 = lvFilters.Items[3].SubItems[2].Text;

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3;
			}
			else
			{
				return string.Empty;
			}
		}

		public string Filter5()
		{
			string f1r2 = lvFilters.Items[4].SubItems[1].Text;
			string f1r3 = lvFilters.Items[4].SubItems[2].Text;

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3;
			}
			else
			{
				return string.Empty;
			}
		}

		public string Filter6()
		{
			string f1r2 = lvFilters.Items[5].SubItems[1].Text;
			string f1r3 = lvFilters.Items[5].SubItems[2].Text;

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// The constructor always gives this row four subitems, so index 3 is present here. The
		/// result keeps the flag, for example "Contains|abc|1".
		/// </summary>
		public string Filter7()
		{
			string f1r2 = lvFilters.Items[6].SubItems[1].Text;
			string f1r3 = lvFilters.Items[6].SubItems[2].Text;
			string f1r4 = "0";
			if (lvFilters.Items[6].SubItems.Count > 2)
			{
				f1r4 = lvFilters.Items[6].SubItems[3].Text;
			}

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3 + "|" + f1r4;
			}
			else
			{
				return string.Empty;
			}
		}

		public string Filter8()
		{
			string f1r2 = lvFilters.Items[7].SubItems[1].Text;
			string f1r3 = lvFilters.Items[7].SubItems[2].Text;

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3;
			}
			else
			{
				return string.Empty;
			}
		}

		public string Filter9()
		{
			string f1r2 = lvFilters.Items[8].SubItems[1].Text;
			string f1r3 = lvFilters.Items[8].SubItems[2].Text;
			string f1r4 = "0";
			if (lvFilters.Items[8].SubItems.Count > 2)
			{
				f1r4 = lvFilters.Items[8].SubItems[3].Text;
			}

			if (f1r2.Length > 0 && f1r3.Length > 0)
			{
				return f1r2 + "|" + f1r3 + "|" + f1r4;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// rownum is one-based (ListView index + 1). It first reloads the test and value lists,
		/// then shows the editor the row needs.
		/// </summary>
		private void rowclicked(int rownum)
		{
			combotest(rownum);
			combovalue(rownum);
			// Ok let's visualize the proper picture item
			// 1 is available for a textbox
			// 2 is available for user combo
			// 3 is available for textbox with date picker
			// 4 is available for log combo
			// 5 is available for config combo
			// 6 is available for textbox
			// 7 is available for keytextbox / keynumber
			// 8 is available for log event
			// 9 is available for change textbox

			switch (rownum)
			{
				case 1:
					txtValue.Visible = true;
					cboValue.Visible = false;
					btnDate.Visible = false;
					chkMC.Visible = false;
					txtValue.Width = 279;
					break;
				case 2:
					txtValue.Visible = false;
					cboValue.Visible = true;
					btnDate.Visible = false;
					chkMC.Visible = false;
					txtValue.Width = 279;
					break;
				case 3:
					txtValue.Visible = true;
					cboValue.Visible = false;
					btnDate.Visible = true;
					chkMC.Visible = false;
					// Narrowed so the text box ends at x 261 and leaves room for btnDate at x 267.
					// At 279 it would reach x 293 and sit under the 28-pixel date button.
					txtValue.Width = 247;
					break;
				case 4:
					txtValue.Visible = false;
					cboValue.Visible = true;
					btnDate.Visible = false;
					chkMC.Visible = false;
					txtValue.Width = 279;
					break;
				case 5:
					txtValue.Visible = false;
					cboValue.Visible = true;
					btnDate.Visible = false;
					chkMC.Visible = false;
					txtValue.Width = 279;
					break;
				case 6:
					txtValue.Visible = true;
					cboValue.Visible = false;
					btnDate.Visible = false;
					chkMC.Visible = false;
					txtValue.Width = 279;
					break;
				case 7:
					txtValue.Visible = true;
					cboValue.Visible = false;
					btnDate.Visible = false;
					chkMC.Visible = true;
					txtValue.Width = 279;
					break;
				case 8:
					txtValue.Visible = false;
					cboValue.Visible = true;
					btnDate.Visible = false;
					chkMC.Visible = false;
					txtValue.Width = 279;
					break;
				case 9:
					txtValue.Visible = true;
					cboValue.Visible = false;
					btnDate.Visible = false;
					chkMC.Visible = true;
					txtValue.Width = 279;
					break;
			}
		}

		/// <summary>
		/// Only rows 2, 4, 5 and 8 refill cboValue. Other rows leave the old items in place, but
		/// they hide cboValue, so the stale list is never shown.
		/// </summary>
		private void combovalue(int rownum)
		{
			switch (rownum)
			{
				case 2:
					cboValue.Items.Clear();
					// The leading empty item lets the user pick "no value" from the list.
					cboValue.Items.Add("");
					string[] users = Main.User().UserList();
					foreach (string str in users)
					{
						cboValue.Items.Add(str);
					}
					break;
				case 4:
					cboValue.Items.Clear();
					cboValue.Items.Add("");
					cboValue.Items.Add("Cms.ini");
					cboValue.Items.Add("Configuration");
					cboValue.Items.Add("DMS Data");
					cboValue.Items.Add("DMS Note");
					cboValue.Items.Add("DMS Standard");
					cboValue.Items.Add("SPC Data");
					cboValue.Items.Add("SPC Note");
					cboValue.Items.Add("SPC Standard");
					cboValue.Items.Add("Template");
					cboValue.Items.Add("SQL Utility");
					cboValue.Items.Add("License");
					break;
				case 5:
					cboValue.Items.Clear();
					cboValue.Items.Add("");
					// cboValue is Sorted, so the IDs appear in text order of HSIID whatever order
					// this query yields.
					IOrderedEnumerable<ConfigEntry> test = Main.ConfigStorage.EveryConfig(CfgItem.name).OrderBy(x => x.HSIValue);
					foreach (ConfigEntry ce in test)
					{
						cboValue.Items.Add(ce.HSIID);
					}
					break;
				case 8:
					cboValue.Items.Clear();
					cboValue.Items.Add("");
					cboValue.Items.Add("Change");
					cboValue.Items.Add("Delete");
					cboValue.Items.Add("Login");
					cboValue.Items.Add("Replace");
					break;
			}
		}

		/// <summary>
		/// Rows 1, 3 and 5 get ordering tests (greater/less than), and the rest get contains tests.
		/// cboTest is Sorted, so the shown order is alphabetical, not the order added.
		/// </summary>
		private void combotest(int RowNumb)
		{
			cboTest.Items.Clear();
			if (RowNumb == 1 || RowNumb == 3 || RowNumb == 5)
			{
				// Index, Time and Config #
				cboTest.Items.Add(Properties.Resources.Equal);
				cboTest.Items.Add(Properties.Resources.DoesntEqual);
				cboTest.Items.Add(Properties.Resources.GreaterThan);
				cboTest.Items.Add(Properties.Resources.LessThan);
			}
			else
			{
				cboTest.Items.Add(Properties.Resources.Equal);
				cboTest.Items.Add(Properties.Resources.DoesntEqual);
				cboTest.Items.Add(Properties.Resources.Contains);
				cboTest.Items.Add(Properties.Resources.DoesntContain);
			}
		}

		/// <summary>
		/// MultiSelect is off, so at most one index is selected. The Count guard skips the moment
		/// during a selection change when nothing is selected.
		/// </summary>
		private void lvFilters_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListView.SelectedIndexCollection sic = ((ListView)sender).SelectedIndices;
			if (sic.Count > 0)
			{
				int cur_row = sic[0];
				// Must run before prepvalues, which matches against the lists this call loads and
				// checks which editor it made visible.
				rowclicked(cur_row + 1);
				// Read into locals before prepvalues clears the editors, because that clearing
				// fires the change handlers and blanks these same subitems on the newly selected
				// row.
				string test = lvFilters.Items[cur_row].SubItems[1].Text;
				string value = lvFilters.Items[cur_row].SubItems[2].Text;
				string MC = "0";
				if (lvFilters.Items[cur_row].SubItems.Count > 3)
				{
					MC = lvFilters.Items[cur_row].SubItems[3].Text;
				}
				prepvalues(test, value, MC == "1");
			}
		}

		/// <summary>
		/// Blanking the controls first wipes the selected row through the TextChanged handlers. The
		/// matching steps below then write the saved test and value back, so the row ends up as it
		/// started.
		/// </summary>
		private void prepvalues(string test, string value, bool mc)
		{
			cboValue.Text = string.Empty;
			cboTest.Text = string.Empty;
			cboTest.SelectedIndex = -1;
			txtValue.Text = string.Empty;

			bool flag = false;
			// An exact match selects the list entry, and SelectedValueChanged stores it back into
			// the row. Otherwise the raw text is assigned.
			for (int i = 0; i < cboTest.Items.Count; i++)
			{
				if (cboTest.Items[i].ToString() == test)
				{
					cboTest.SelectedIndex = i;
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				cboTest.Text = test;
			}
			if (cboValue.Visible)
			{
				flag = false;
				for (int j = 0; j < cboValue.Items.Count; j++)
				{
					if (cboValue.Items[j].ToString() == value)
					{
						cboValue.SelectedIndex = j;
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					cboValue.Text = value;
				}
			}
			else
			{
				txtValue.Text = value;
				// The flag is honoured only where the box is shown (rows 7 and 9). If Checked
				// actually changes, chkMC_CheckStateChanged records "0" or "1" on the selected
				// row.
				if (mc == true && chkMC.Visible)
				{
					chkMC.Checked = true;
				}
				else
				{
					chkMC.Checked = false;
				}
			}
			checkClearBtn();
		}

		private void btnDate_Click(object sender, EventArgs e)
		{
			// The time-format setting is passed to both the dialog and the formatter so the text
			// matches it.
			int HSITmeFormat = Convert.ToInt32(Main.Config().GetInt(CfgItem.COMMON_MILITARY_TIME));
			DatesDlg dlg = new DatesDlg(DateTime.Now, true, HSITmeFormat, Properties.Resources.SelectDate, Properties.Resources.AUDIT_DATE_TIME, false);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Setting the text fires txtValue_TextChanged, which stores the formatted date in
				// the selected row.
				txtValue.Text = HSIStrings.DateTimeToI(dlg.StartDate(), HSITmeFormat);
			}
		}

		private void cboTest_SelectedValueChanged(object sender, EventArgs e)
		{
			changetest();
		}

		/// <summary>
		/// Copies the shown test text into subitem 1 of the selected row. With nothing selected,
		/// edits are not stored anywhere.
		/// </summary>
		private void changetest()
		{
			ListView.SelectedIndexCollection sic = this.lvFilters.SelectedIndices;
			if (sic.Count > 0)
			{
				int cur_row = sic[0];
				lvFilters.Items[cur_row].SubItems[1].Text = cboTest.Text;
			}
		}

		private void cboTest_TextChanged(object sender, EventArgs e)
		{
			changetest();
			checkClearBtn();
		}

		/// <summary>
		/// Rows without a fourth subitem get one appended here, so any row can gain a flag once the
		/// box changes state.
		/// </summary>
		private void chkMC_CheckStateChanged(object sender, EventArgs e)
		{
			ListView.SelectedIndexCollection sic = this.lvFilters.SelectedIndices;
			if (sic.Count > 0)
			{
				string mc = "0";
				if (chkMC.Checked)
				{
					mc = "1";
				}
				int cur_row = sic[0];
				if (lvFilters.Items[cur_row].SubItems.Count > 3)
				{
					lvFilters.Items[cur_row].SubItems[3].Text = mc;
				}
				else
				{
					// not there to change just add
					lvFilters.Items[cur_row].SubItems.Add(mc);
				}
			}
		}

		private void cboValue_SelectedValueChanged(object sender, EventArgs e)
		{
			changevalue(cboValue.Text);
		}

		private void cboValue_TextChanged(object sender, EventArgs e)
		{
			changevalue(cboValue.Text);
			checkClearBtn();
		}

		/// <summary>
		/// Shared by the text box, the combo and the date picker. Whichever editor changed last
		/// sets subitem 2 of the selected row.
		/// </summary>
		private void changevalue(string value)
		{
			ListView.SelectedIndexCollection sic = this.lvFilters.SelectedIndices;
			if (sic.Count > 0)
			{
				int cur_row = sic[0];
				lvFilters.Items[cur_row].SubItems[2].Text = value;
			}
		}

		private void txtValue_TextChanged(object sender, EventArgs e)
		{
			changevalue(txtValue.Text);
			checkClearBtn();
		}

		/// <summary>
		/// Clearing the controls already blanks the selected row through the change handlers. The
		/// explicit writes below also cover the flag, which is reset to "0" only where a fourth
		/// subitem exists.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			cboValue.Text = string.Empty;
			cboTest.Text = string.Empty;
			cboTest.SelectedIndex = -1;
			txtValue.Text = string.Empty;
			chkMC.Checked = false;

			ListView.SelectedIndexCollection sic = this.lvFilters.SelectedIndices;
			if (sic.Count > 0)
			{
				int cur_row = sic[0];
				lvFilters.Items[cur_row].SubItems[1].Text = string.Empty;
				lvFilters.Items[cur_row].SubItems[2].Text = string.Empty;
				if (lvFilters.Items[cur_row].SubItems.Count > 3)
				{
					lvFilters.Items[cur_row].SubItems[3].Text = "0";
				}
			}
		}

		/// <summary>
		/// Only the selected row is affected by the control resets. The loop blanks test and value
		/// on every row and resets any existing flags to "0", so all Filter methods then return
		/// empty strings.
		/// </summary>
		private void btnClearAll_Click(object sender, EventArgs e)
		{
			cboValue.Text = string.Empty;
			cboTest.Text = string.Empty;
			cboTest.SelectedIndex = -1;
			txtValue.Text = string.Empty;
			chkMC.Checked = false;
			for (int i = 0; i < lvFilters.Items.Count; i++)
			{
				lvFilters.Items[i].SubItems[1].Text = string.Empty;
				lvFilters.Items[i].SubItems[2].Text = string.Empty;
				if (lvFilters.Items[i].SubItems.Count > 3)
				{
					lvFilters.Items[i].SubItems[3].Text = "0";
				}
			}
		}

		/// <summary>
		/// Enables Clear when the visible value editor or the test has text. If neither editor is
		/// visible, the button keeps its current state.
		/// </summary>
		private void checkClearBtn()
		{
			if (txtValue.Visible)
			{
				if (txtValue.Text.Length > 0 || cboTest.Text.Length > 0)
				{
					btnClear.Enabled = true;
				}
				else
				{
					btnClear.Enabled = false;
				}
			}
			else if (cboValue.Visible)
			{
				if (cboValue.Text.Length > 0 || cboTest.Text.Length > 0)
				{
					btnClear.Enabled = true;
				}
				else
				{
					btnClear.Enabled = false;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OK and Cancel close the dialog with DialogResult OK and Cancel, and View closes it with
		/// DialogResult Yes. Enter acts as OK and Escape as Cancel. txtValue, btnDate and chkMC
		/// start hidden until a row is selected.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AuditFilter));
			this.lblTestChange = new Label();
			this.lblValueChange = new Label();
			this.btnOK = new Button();
			this.btnClear = new Button();
			this.btnClearAll = new Button();
			this.btnCancel = new Button();
			this.btnView = new Button();
			this.cboTest = new ComboBox();
			this.cboValue = new ComboBox();
			this.lvFilters = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.columnHeader3 = new ColumnHeader();
			this.txtValue = new TextBox();
			this.btnDate = new Button();
			this.chkMC = new CheckBox();
			this.helpProvider = new HelpProvider();
			this.SuspendLayout();
			// 
			// lblTestChange
			// 
			this.lblTestChange.AutoSize = true;
			this.lblTestChange.Location = new Point(11, 315);
			this.lblTestChange.Name = "lblTestChange";
			this.lblTestChange.Size = new Size(32, 13);
			this.lblTestChange.TabIndex = 4;
			this.lblTestChange.Text = "Test";
			// 
			// lblValueChange
			// 
			this.lblValueChange.AutoSize = true;
			this.lblValueChange.Location = new Point(11, 368);
			this.lblValueChange.Name = "lblValueChange";
			this.lblValueChange.Size = new Size(39, 13);
			this.lblValueChange.TabIndex = 5;
			this.lblValueChange.Text = "Value";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(14, 453);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(82, 32);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnClear
			// 
			this.btnClear.Location = new Point(131, 453);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new Size(82, 32);
			this.btnClear.TabIndex = 8;
			this.btnClear.Text = "Clear";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new EventHandler(this.btnClear_Click);
			// 
			// btnClearAll
			// 
			this.btnClearAll.Location = new Point(248, 453);
			this.btnClearAll.Name = "btnClearAll";
			this.btnClearAll.Size = new Size(82, 32);
			this.btnClearAll.TabIndex = 9;
			this.btnClearAll.Text = "Clear All";
			this.btnClearAll.UseVisualStyleBackColor = true;
			this.btnClearAll.Click += new EventHandler(this.btnClearAll_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(365, 453);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(82, 32);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnView
			// 
			this.btnView.DialogResult = DialogResult.Yes;
			this.btnView.Image = ((Image)(resources.GetObject("btnView.Image")));
			this.btnView.ImageAlign = ContentAlignment.TopCenter;
			this.btnView.Location = new Point(330, 327);
			this.btnView.Name = "btnView";
			this.btnView.Size = new Size(117, 106);
			this.btnView.TabIndex = 6;
			this.btnView.Text = "&View...";
			this.btnView.TextAlign = ContentAlignment.BottomCenter;
			this.btnView.UseVisualStyleBackColor = true;
			// 
			// cboTest
			// 
			this.cboTest.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboTest.FormattingEnabled = true;
			this.cboTest.Location = new Point(14, 331);
			this.cboTest.Name = "cboTest";
			this.cboTest.Size = new Size(281, 21);
			this.cboTest.Sorted = true;
			this.cboTest.TabIndex = 1;
			this.cboTest.SelectedValueChanged += new EventHandler(this.cboTest_SelectedValueChanged);
			this.cboTest.TextChanged += new EventHandler(this.cboTest_TextChanged);
			// 
			// cboValue
			// 
			this.cboValue.FormattingEnabled = true;
			this.cboValue.Location = new Point(14, 384);
			this.cboValue.Name = "cboValue";
			this.cboValue.Size = new Size(281, 21);
			this.cboValue.Sorted = true;
			this.cboValue.TabIndex = 2;
			this.cboValue.SelectedValueChanged += new EventHandler(this.cboValue_SelectedValueChanged);
			this.cboValue.TextChanged += new EventHandler(this.cboValue_TextChanged);
			// 
			// lvFilters
			// 
			this.lvFilters.Columns.AddRange(new ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3});
			this.lvFilters.FullRowSelect = true;
			this.lvFilters.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.lvFilters.Location = new Point(12, 12);
			this.lvFilters.MultiSelect = false;
			this.lvFilters.Name = "lvFilters";
			this.lvFilters.Size = new Size(435, 294);
			this.lvFilters.TabIndex = 0;
			this.lvFilters.UseCompatibleStateImageBehavior = false;
			this.lvFilters.SelectedIndexChanged += new EventHandler(this.lvFilters_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Column";
			this.columnHeader1.Width = 95;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Test";
			this.columnHeader2.Width = 95;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Value";
			this.columnHeader3.Width = 230;
			// 
			// txtValue
			// 
			this.txtValue.Location = new Point(14, 385);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new Size(247, 20);
			this.txtValue.TabIndex = 3;
			this.txtValue.Visible = false;
			this.txtValue.TextChanged += new EventHandler(this.txtValue_TextChanged);
			// 
			// btnDate
			// 
			this.btnDate.BackgroundImageLayout = ImageLayout.None;
			this.btnDate.ImageAlign = ContentAlignment.BottomRight;
			this.btnDate.Location = new Point(267, 385);
			this.btnDate.Name = "btnDate";
			this.btnDate.Size = new Size(28, 20);
			this.btnDate.TabIndex = 4;
			this.btnDate.Text = "...";
			this.btnDate.UseVisualStyleBackColor = true;
			this.btnDate.Visible = false;
			this.btnDate.Click += new EventHandler(this.btnDate_Click);
			// 
			// chkMC
			// 
			this.chkMC.AutoSize = true;
			this.chkMC.Location = new Point(14, 416);
			this.chkMC.Name = "chkMC";
			this.chkMC.Size = new Size(93, 17);
			this.chkMC.TabIndex = 5;
			this.chkMC.Text = "Match Case";
			this.chkMC.UseVisualStyleBackColor = true;
			this.chkMC.Visible = false;
			this.chkMC.CheckStateChanged += new EventHandler(this.chkMC_CheckStateChanged);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "GainSeek.CHM";
			// 
			// AuditFilter
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(7F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(459, 498);
			this.ControlBox = false;
			this.Controls.Add(this.chkMC);
			this.Controls.Add(this.btnDate);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lvFilters);
			this.Controls.Add(this.cboValue);
			this.Controls.Add(this.cboTest);
			this.Controls.Add(this.btnView);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnClearAll);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblValueChange);
			this.Controls.Add(this.lblTestChange);
			this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, "7714");
			this.helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AuditFilter";
			this.helpProvider.SetShowHelp(this, true);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Define Audit Filter";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
