/*
 * Builds and runs one row of a filter editor on a caller's panel: a left-parenthesis spinner, a
 * field combo, a test combo, an editable value combo, a right-parenthesis spinner, a hidden And/Or
 * combo and a delete button. Changes to most controls call FilterStatus.Validate at once, but
 * typed value text is only marked dirty and is validated when the value box loses focus. Value
 * lists come from FilterSets.ListValues, from database queries, or from picker dialogs that
 * replace the drop-down for some fields. Rows share state through FilterStatus: the FilterRows
 * collection, the DoNotValidateFilter flag and the shared checkbox and button states. FileText
 * turns a row into one line through OldFilter, and SetFromFileText reads such a line back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
	/// <summary>
	/// Owns the seven controls of one filter row. The controls are added to the panel passed in,
	/// but this object moves them (ShiftUp, ShiftDown), recolors them and disposes them.
	/// </summary>
	public class FilterRow
	{
		/// <summary>
		/// Raised when the multi-value dialog closes with OK, carrying the checked values, the
		/// upper-cased field name and the current test text.
		/// </summary>
		public event EventHandler CheckedListViewDlg_OKClick;
		/// <summary>
		/// For trace and DMS filters, fields holds label strings; for statistic filters it holds
		/// Field objects. tests holds ListItem pairs of display text and operator data, such as "="
		/// or "Like". oper holds "And" and "Or".
		/// </summary>
		public ComboBox fields, tests, values, oper;
		/// <summary>
		/// Counts of opening and closing parentheses for this row. FileText writes only the
		/// difference between the two counts.
		/// </summary>
		public NumericUpDown parenL, parenR;
		public Button delete;
		private FilterType fType;
		/// <summary>
		/// Position of the row in FilterStatus.FilterRows. button_Click decrements it for every row
		/// after a deleted one and uses it to choose which row gets focus next.
		/// </summary>
		private int rowIndex;
		public int RowIndex
		{
			get
			{
				return this.rowIndex;
			}
			set
			{
				this.rowIndex = value;
			}
		}
		/// <summary>
		/// Last value text that was typed or loaded. RefillList passes it back so a rebuilt value
		/// list can reselect it, and a cancelled multi-value dialog restores it.
		/// </summary>
		private string lastValue = string.Empty;
		/// <summary>
		/// Set on each value text change and cleared once lost_Focus has validated, so validation
		/// runs once per edit rather than on every keystroke.
		/// </summary>
		private bool needToValidateNewValue = false;
		/// <summary>
		/// Label added by SetFromFileText for a UDL field that is not in the field list;
		/// blankTraceNum keeps its number so FileText can write "UDL" plus that number back.
		/// </summary>
		private string blankTrace = string.Empty;
		private int blankTraceNum = 0;
		/// <summary>
		/// True for PSPCFilter and PDMSFilter. These rows list Field objects, skip value-list
		/// filling and never open the value drop-down.
		/// </summary>
		private bool statFilter = false;

		/// <summary>
		/// True only while SetFromFileText runs, so value text set during loading does not mark the
		/// row dirty.
		/// </summary>
		private bool initializingFilter;

		/// <summary>
		/// Each control is placed at xy plus the Right edge of the control before it, so the order
		/// of these blocks matters. With xy = (0, y): parenL covers 0–32, fields starts at 33,
		/// tests at 174, values at 277, parenR at 543, oper at 576 and delete at 622. Every offset
		/// also adds xy.X, which is already included in the previous control's Right.
		/// </summary>
		public FilterRow(Panel parentPanel, Point xy, FilterType filterType)
		{
			fType = filterType;
			this.statFilter = fType == FilterType.PSPCFilter || fType == FilterType.PDMSFilter;

			fields = new ComboBox();
			tests = new ComboBox();
			values = new ComboBox();
			oper = new ComboBox();
			parenL = new System.Windows.Forms.NumericUpDown();
			parenR = new System.Windows.Forms.NumericUpDown();
			this.delete = new System.Windows.Forms.Button();

			((System.ComponentModel.ISupportInitialize)(this.parenL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.parenR)).BeginInit();

			parentPanel.SuspendLayout();

			// 
			// parenL
			// 
			this.parenL.Location = xy;
			this.parenL.Name = "parenL";
			this.parenL.Size = new System.Drawing.Size(32, 20);
			this.parenL.TabIndex = 0;
			// Spinner value changes go to item_Changed, which validates immediately.
			this.parenL.ValueChanged += new System.EventHandler(this.item_Changed);
			this.parenL.LostFocus += new System.EventHandler(this.lost_Focus);
			this.parenL.GotFocus += new System.EventHandler(this.got_Focus);
			// 
			// fields
			// 
			this.fields.DropDownStyle = ComboBoxStyle.DropDownList;
			this.fields.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.fields.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.fields.FormattingEnabled = true;
			this.fields.Location = Point.Add(xy, new System.Drawing.Size(this.parenL.Right + 1, 0));
			this.fields.Name = "fields";
			this.fields.Size = new System.Drawing.Size(140, 21);
			this.fields.TabIndex = 1;
			this.fields.SelectedIndexChanged += new System.EventHandler(this.field_Changed);
			this.fields.LostFocus += new System.EventHandler(this.lost_Focus);
			this.fields.GotFocus += new System.EventHandler(this.got_Focus);
			// 
			// tests
			// 
			this.tests.DropDownStyle = ComboBoxStyle.DropDownList;
			this.tests.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.tests.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.tests.FormattingEnabled = true;
			this.tests.Location = Point.Add(xy, new System.Drawing.Size(this.fields.Right + 1, 0));
			this.tests.Name = "tests";
			this.tests.Size = new System.Drawing.Size(102, 21);
			this.tests.TabIndex = 2;
			this.tests.DropDownStyle = ComboBoxStyle.DropDownList;
			this.tests.SelectedIndexChanged += new System.EventHandler(this.test_Changed);
			this.tests.LostFocus += new System.EventHandler(this.lost_Focus);
			this.tests.GotFocus += new System.EventHandler(this.got_Focus);
			// 
			// values
			// 
			this.values.FormattingEnabled = false;
			this.values.Location = Point.Add(xy, new System.Drawing.Size(this.tests.Right + 1, 0));
			this.values.Name = "value";
			this.values.Size = new System.Drawing.Size(265, 21);
			this.values.TabIndex = 3;
			this.values.DropDownStyle = ComboBoxStyle.DropDown;
			// For the value box, a selection validates immediately (except in statistic rows),
			// typing only marks the row dirty, and opening the drop-down may show a picker dialog
			// instead.
			this.values.SelectedIndexChanged += new System.EventHandler(this.value_Clicked);
			this.values.TextChanged += new System.EventHandler(this.item_Changed);
			this.values.TextChanged += new System.EventHandler(this.values_TextChanged);
			this.values.DropDown += new System.EventHandler(this.value_Dropped);
			this.values.LostFocus += new System.EventHandler(this.lost_Focus);
			this.values.GotFocus += new System.EventHandler(this.got_Focus);
			// 
			// parenR
			// 
			this.parenR.Location = Point.Add(xy, new System.Drawing.Size(this.values.Right + 1, 0));
			this.parenR.Name = "parenR";
			this.parenR.Size = new System.Drawing.Size(32, 20);
			this.parenR.TabIndex = 4;
			this.parenR.ValueChanged += new System.EventHandler(this.item_Changed);
			this.parenR.LostFocus += new System.EventHandler(this.lost_Focus);
			this.parenR.GotFocus += new System.EventHandler(this.got_Focus);
			// 
			// oper
			// 
			this.oper.DropDownStyle = ComboBoxStyle.DropDownList;
			this.oper.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.oper.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.oper.AllowDrop = true;
			this.oper.FormattingEnabled = true;
			// Unlike the other controls, oper is offset down by half of its height at this point,
			// so it sits between this row and the next.
			this.oper.Location = Point.Add(xy, new System.Drawing.Size(this.parenR.Right + 1, this.oper.Height / 2));
			this.oper.Name = "glueBox";
			this.oper.Size = new System.Drawing.Size(45, 21);
			// Starts hidden. FileText writes an operator only while oper is Visible; nothing shown
			// here makes it visible.
			this.oper.Visible = false;
			this.oper.TabIndex = 5;
			this.oper.SelectedIndexChanged += new System.EventHandler(this.item_Changed);
			this.oper.LostFocus += new System.EventHandler(this.lost_Focus);
			this.oper.GotFocus += new System.EventHandler(this.got_Focus);
			// 
			// button
			// 
			this.delete.Location = Point.Add(xy, new System.Drawing.Size(this.oper.Right + 1, 0));
			this.delete.Name = "button";
			this.delete.Size = new System.Drawing.Size(20, 20);
			this.delete.TabIndex = 6;
			this.delete.UseVisualStyleBackColor = true;
			this.delete.Image = Properties.Resources.X.ToBitmap();
			this.delete.Click += new System.EventHandler(this.button_Click);
			this.delete.LostFocus += new System.EventHandler(this.lost_Focus);
			this.delete.GotFocus += new System.EventHandler(this.got_Focus);

			//
			// Add controls
			//
			parentPanel.Controls.Add(this.oper);
			parentPanel.Controls.Add(this.values);
			parentPanel.Controls.Add(this.tests);
			parentPanel.Controls.Add(this.fields);
			parentPanel.Controls.Add(this.parenL);
			parentPanel.Controls.Add(this.parenR);
			parentPanel.Controls.Add(this.delete);
            parentPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.parenL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.parenR)).EndInit();
			parentPanel.PerformLayout();
			// Fills the field, test and operator lists. It must run after all the controls exist.
			this.InitializeValues();
		}

		/// <summary>
		/// While a line is being loaded, text changes are ignored. Otherwise the new text becomes
		/// lastValue and is validated later on focus loss.
		/// </summary>
		private void values_TextChanged(object sender, EventArgs e)
		{
			if (this.initializingFilter)
			{
			}
			else
			{
				this.lastValue = ((Control)sender).Text;
				this.needToValidateNewValue = true;
			}
		}

		/// <summary>
		/// Value text changes are left to lost_Focus. Every other control validates the whole
		/// filter for this filter type right away.
		/// </summary>
		private void item_Changed(object sender, EventArgs e)
		{
			if (sender == this.values)
			{
			}
			else
				FilterStatus.Validate(fType);
		}

		/// <summary>
		/// Trace-type values are upper-cased before validating. Every control, dirty or not,
		/// records itself as the last focused filter control.
		/// </summary>
		private void lost_Focus(object sender, EventArgs e)
		{
			// only validate if we actually need to
			if (sender == this.values && this.needToValidateNewValue)
			{
				if (this.fieldIsTrace())
				{
					this.values.Text = this.values.Text.ToUpper();
				}
				FilterStatus.Validate(fType);
				this.needToValidateNewValue = false;
			}
			FilterStatus.SetLastFilterControl((Control)sender);
		}

		/// <summary>
		/// The checkbox and button are shared by all rows, so on focus they are set to this row's
		/// own flags.
		/// </summary>
		private void got_Focus(object sender, EventArgs e)
		{
			FilterStatus.SetShowExistingValuesCheckBox(this.ExistingDTValuesShown);
			FilterStatus.SetBuildMultiRowFilterBtnEnabled(EnableBuildMultiRowFilter);
			FilterStatus.SetShowExistingValuesEnabled(EnableExistingDTValuesCheckBox);
		}

		#region Used by FilterEditor to re-arrange rows
		/// <summary>
		/// Moves all seven controls by rowHeight pixels; ShiftUp below does the reverse.
		/// </summary>
		internal void ShiftDown(int rowHeight)
		{
			this.fields.Location = Point.Add(this.fields.Location, new System.Drawing.Size(0, rowHeight));
			this.tests.Location = Point.Add(this.tests.Location, new System.Drawing.Size(0, rowHeight));
			this.values.Location = Point.Add(this.values.Location, new System.Drawing.Size(0, rowHeight));
			this.oper.Location = Point.Add(this.oper.Location, new System.Drawing.Size(0, rowHeight));
			this.parenL.Location = Point.Add(this.parenL.Location, new System.Drawing.Size(0, rowHeight));
			this.parenR.Location = Point.Add(this.parenR.Location, new System.Drawing.Size(0, rowHeight));
			this.delete.Location = Point.Add(this.delete.Location, new System.Drawing.Size(0, rowHeight));
		}

		internal void ShiftUp(int rowHeight)
		{
			this.fields.Location = Point.Add(this.fields.Location, new System.Drawing.Size(0, -rowHeight));
			this.tests.Location = Point.Add(this.tests.Location, new System.Drawing.Size(0, -rowHeight));
			this.values.Location = Point.Add(this.values.Location, new System.Drawing.Size(0, -rowHeight));
			this.oper.Location = Point.Add(this.oper.Location, new System.Drawing.Size(0, -rowHeight));
			this.parenL.Location = Point.Add(this.parenL.Location, new System.Drawing.Size(0, -rowHeight));
			this.parenR.Location = Point.Add(this.parenR.Location, new System.Drawing.Size(0, -rowHeight));
			this.delete.Location = Point.Add(this.delete.Location, new System.Drawing.Size(0, -rowHeight));
		}

		/// <summary>
		/// Disposes each control. The row must not be used after this call.
		/// </summary>
		internal void DisposeControls()
		{
			this.tests.Dispose();
			this.fields.Dispose();
			this.oper.Dispose();
			this.values.Dispose();
			this.delete.Dispose();
			this.parenL.Dispose();
			this.parenR.Dispose();
		}
		#endregion

		#region Filter "Update" Button Handling
		/// <summary>
		/// Trace Filter events
		/// </summary>
		private void test_Changed(object sender, EventArgs e)
		{
			// The multi-row button needs a trace-or-ECAT field with a non-empty name and an
			// Equal/NotEqual/Contains/NotContain test. The existing-values checkbox needs a trace
			// field with a non-empty name.
			this.EnableBuildMultiRowFilter = this.fieldIsTraceOrECAT() && FilterStatus.FilterField(this.fields.Text, fType).FieldName != string.Empty && this.testIsEqualsOrContains();
			FilterStatus.SetBuildMultiRowFilterBtnEnabled(EnableBuildMultiRowFilter);
			this.EnableExistingDTValuesCheckBox = this.fieldIsTrace() && FilterStatus.FilterField(this.fields.Text, fType).FieldName != string.Empty;
			FilterStatus.SetShowExistingValuesEnabled(EnableExistingDTValuesCheckBox);
			//we need to refill the value list box in case the test has changed between
			//"Equal" to and "Contains"
			this.RefillList(this.fields.Text, this, null, string.Empty);
			FilterStatus.Validate(fType);
		}
		/// <summary>
		/// Trace filter event
		/// </summary>
		private void field_Changed(object sender, EventArgs e)
		{
			string fn = FilterStatus.FilterField(this.fields.Text, fType).FieldName;
			bool trace = fType == FilterType.TraceFilter;
			bool greater = trace ? this.fieldIsTrace() || fn == "SERIAL" : true;
			bool contains = trace ? this.fieldIsTrace() || fn == "SERIAL" : 
				this.fieldIsTrace() || fn == DDataColumn.SPCPARTID.ToString() || fn == DDataColumn.PROCEDURENAME.ToString();
			EnableBuildMultiRowFilter = this.fieldIsTraceOrECAT() && fn != string.Empty && this.testIsEqualsOrContains();
			FilterStatus.SetBuildMultiRowFilterBtnEnabled(EnableBuildMultiRowFilter);
			EnableExistingDTValuesCheckBox = this.fieldIsTrace() && fn != string.Empty;
			FilterStatus.SetShowExistingValuesEnabled(EnableExistingDTValuesCheckBox);
			// A new field starts without database values shown, both in this row and on the shared
			// checkbox.
			this.ExistingDTValuesShown = false;
			FilterStatus.SetShowExistingValuesCheckBox(false);
			this.refillTest(contains, greater);
			// Clearing lastValue keeps RefillList from reselecting a value that belonged to the
			// previous field.
			this.lastValue = string.Empty;
			this.RefillList(this.fields.Text, this, null, this.lastValue);
			FilterStatus.Validate(fType);
		}
		/// <summary>
		/// Trace filter method
		/// </summary>
		private bool testIsEqualsOrContains()
		{
			return this.tests.Text == JalleRio.Properties.Resources.SQLTestEqual ||
				this.tests.Text == JalleRio.Properties.Resources.SQLTestNotEqual ||
				this.tests.Text == JalleRio.Properties.Resources.SQLTestContains ||
				this.tests.Text == JalleRio.Properties.Resources.SQLTestNotContain;
		}
		/// <summary>
		/// Trace filter method
		/// </summary>
		private bool fieldIsTrace()
		{
			string name = FilterStatus.FilterField(this.fields.Text, fType).FieldName;
			if (this.fType == FilterType.TraceFilter)
			{
				return name != "RFIDTAG" &&
					name != "ECATCHARACTER" &&
					name != "UDL01" &&
					name != "MACHINE" &&
					name != "SERIAL" &&
					name != VDataColumn.DATETIME.ToString();
			}
			else
			{
				return name != DDataColumn.DMSAVAILABLE.ToString() &&
					name != "UDL01" &&
					name != "UDL02" &&
					name != "UDL03" &&
					name != DDataColumn.SPCPARTID.ToString() &&
					name != DDataColumn.PROCEDURENAME.ToString() &&
					name != DDataColumn.DATETIME.ToString();
			}
		}
		/// <summary>
		/// Same idea as fieldIsTrace but with a smaller exclusion set. For TraceFilter, RFIDTAG,
		/// ECATCHARACTER and UDL01 count here though not in fieldIsTrace.
		/// </summary>
		private bool fieldIsTraceOrECAT()
		{
			string name = FilterStatus.FilterField(this.fields.Text, fType).FieldName;
			if (fType == FilterType.TraceFilter)
			{
				return name != "MACHINE" &&
				name != "SERIAL" &&
				name != VDataColumn.DATETIME.ToString();
			}
			else
			{
				return name != "UDL01" &&
				name != "UDL02" &&
				name != "UDL03" &&
				name != DDataColumn.SPCPARTID.ToString() &&
				name != DDataColumn.PROCEDURENAME.ToString() &&
				name != DDataColumn.DATETIME.ToString();
			}
		}

		/// <summary>
		/// Validation is switched off while every row with the same field label gets the distinct
		/// database values. The four lookup fields get an empty list instead of a query.
		/// </summary>
		internal void ShowExistingDTValues()
		{
			FilterStatus.DoNotValidateFilter = true;
			List<object> traceExistingValues = new List<object>();
			string key = this.fields.Text;
			string fn = FilterStatus.FilterField(this.fields.Text, this.fType).FieldName;

			if (!(fn == "RFIDTAG" ||
				fn == "ECATCHARACTER" ||
				fn == "UDL01" ||
				fn == DDataColumn.DMSAVAILABLE.ToString()))
			{
				traceExistingValues = this.buildListOfExistingEntries(this.values, key);
			}

			foreach (FilterRow r in FilterStatus.FilterRows)
			{
				if (r.fields.Text == key)
				{
					this.RefillList(key, r, traceExistingValues, r.LastValue());
					r.ExistingDTValuesShown = true;
				}
			}
			// buildListOfExistingEntries leaves the wait cursor on, so it is reset here before
			// validating once at the end.
			Cursor.Current = Cursors.Default;
			FilterStatus.DoNotValidateFilter = false;
			FilterStatus.Validate(fType);
		}
		/// <summary>
		/// Passing null entries makes RefillList fall back to the configured list or the database
		/// lookups for each row with this field label.
		/// </summary>
		internal void ShowTraceList()
		{
			FilterStatus.DoNotValidateFilter = true;

			string key = this.fields.Text;
			string fn = FilterStatus.FilterField(this.fields.Text, this.fType).FieldName;

			foreach (FilterRow r in FilterStatus.FilterRows)
			{
				if (r.fields.Text == key)
				{
					this.RefillList(this.fields.Text, r, null, r.LastValue());
					r.ExistingDTValuesShown = false;
				}
			}
			Cursor.Current = Cursors.Default;
			FilterStatus.DoNotValidateFilter = false;
			FilterStatus.Validate(fType);
		}
		/// <summary>
		/// Builds two lists for the checked-list dialog. l holds the configured or current values,
		/// and items also holds distinct database values. Both start with a SelectAll entry, which
		/// is removed again after OK. For lookup fields only l is filled, so items may be empty,
		/// which is why its RemoveAt is guarded.
		/// </summary>
		internal void BuildMultRowFilter(bool showExistingDTValues)
		{
			List<object> traceEntities = new List<object>();
			string key = this.fields.Text;
			string fn = FilterStatus.FilterField(this.fields.Text, this.fType).FieldName;
			FilterStatus.DoNotValidateFilter = true;
			List<object> l = new List<object>();
			List<object> items = new List<object>();

			bool rfidECATUDL = fn == "RFIDTAG" ||
				fn == "ECATCHARACTER" ||
				fn == "UDL01" ||
				fn == DDataColumn.DMSAVAILABLE.ToString();

			if (rfidECATUDL)
			{
				bool bypass = false;
				object[] currItems = new object[this.values.Items.Count];
				this.values.Items.CopyTo(currItems, 0);

				// Empty strings are dropped and the bypass entry is held back, so after sorting it
				// can be appended and stay last.
				foreach (object o in currItems)
				{
					if (o is string && (string)o == string.Empty ||
						(string)o == "* " + Properties.Resources.Bypass)
					{
						if ((string)o == "* " + Properties.Resources.Bypass)
						{
							bypass = true;
						}
					}
					else
					{
						l.Add(o);
					}
				}
				l.Sort();
				l.Insert(0, Properties.Resources.SelectAll);
				if (bypass)
				{
					l.Add("* " + Properties.Resources.Bypass);
				}
			}
			else
			{
				traceEntities = this.buildListOfExistingEntries(this.values, key);
				// A field with no configured list values starts from an empty list.
				object[] baseList = FilterSets.ListValues.ContainsKey(key) ? FilterSets.ListValues[key] : new object[0];
				foreach (object o in baseList)
				{
					if (o is string)
					{
						if ((string)o == string.Empty)
						{
							continue;
						}
					}
					items.Add(o);
					l.Add(o);
				}
				// Database values are merged into items only when not already present. Contains
				// uses Equals, so equal strings count as duplicates.
				foreach (object o in traceEntities)
				{
					if (o is string && (string)o == string.Empty ||
						items.Contains(o))
					{ }
					else
					{
						items.Add(o);
					}
				}
				items.Sort();
				l.Sort();
				items.Insert(0, Properties.Resources.SelectAll);
				l.Insert(0, Properties.Resources.SelectAll);
			}

			CheckedListViewDlg cld = new CheckedListViewDlg(l, items, showExistingDTValues, rfidECATUDL);
			if (cld.ShowDialog() == DialogResult.OK)
			{
				// Subscribers get the checked values before any row's list is rebuilt.
				OnCheckedListViewDlg_OKClick(cld.ValuesChecked);
				if (items.Count > 0)
				{
					items.RemoveAt(0);
				}
				l.RemoveAt(0);
				foreach (FilterRow r in FilterStatus.FilterRows)
				{
					if (r.fields.Text == key)
					{
						r.ExistingDTValuesShown = cld.ExistingValuesShown;
						if (cld.ExistingValuesShown)
						{
							// Every row with this field label gets the list the dialog ended on:
							// with database values or without.
							this.RefillList(key, r, items, string.Empty);
						}
						else
						{
							this.RefillList(key, r, l, string.Empty);
						}
					}
				}
			}
			else
			{
				// On cancel the value box gets back the last value typed or loaded.
				this.values.Text = this.LastValue();
			}
			FilterStatus.DoNotValidateFilter = false;
			FilterStatus.Validate(fType);

		}

		/// <summary>
		/// Fills row's value box for field label key; row may be a row other than this one. A
		/// non-null currentEntries overrides configured lists and database lookups. lastEntry, when
		/// not empty, is reselected afterwards. Statistic rows skip the filling but still reselect.
		/// </summary>
		internal void RefillList(string key, FilterRow row, List<object> currentEntries, string lastEntry)
		{
			object[] items = null;
			if (currentEntries != null)
			{
				items = currentEntries.ToArray();
			}
			if (!statFilter)
			{
                if (items == null && FilterSets.ListValues.ContainsKey(key))
				{
					items = FilterSets.ListValues[key];
				}
				if (items != null)
				{
					// The typed text is saved around Items.Clear and restored, and selected if it
					// matches an item.
					string oldText = row.values.Text;
                    row.values.Items.Clear();
					row.values.Items.AddRange(items);
                    row.values.Text = oldText;
                    if (row.values.Items.Contains(oldText))
						row.values.SelectedIndex = row.values.Items.IndexOf(oldText);
                    else
                        row.values.Text = oldText;
				}
				else if (fType == FilterType.TraceFilter)
				{
					row.values.Items.Clear();

					// Event, Cause and ActionTaken labels each read LONGDESC from their table,
					// trimmed and sorted. Bypass gets the True and False strings.
					if (key == JalleRio.Properties.Resources.Event)
					{
						DataTable dt = Main.ADO().GetDataTable("Select LONGDESC from " +
							Main.Config().GetTable(TableName.Event));
						List<string> traces = new List<string>();
						foreach (DataRow dr in dt.Rows)
						{
							traces.Add(dr[0].ToString().Trim());
						}
						traces.Sort();
						row.values.Items.AddRange(traces.ToArray());
					}
					if (key == JalleRio.Properties.Resources.Cause)
					{
						DataTable dt = Main.ADO().GetDataTable("Select LONGDESC from " +
							Main.Config().GetTable(TableName.Cause));
						List<string> traces = new List<string>();
						foreach (DataRow dr in dt.Rows)
						{
							traces.Add(dr[0].ToString().Trim());
						}
						traces.Sort();
						row.values.Items.AddRange(traces.ToArray());
					}
					if (key == JalleRio.Properties.Resources.ActionTaken)
					{
						DataTable dt = Main.ADO().GetDataTable("Select LONGDESC from " +
							Main.Config().GetTable(TableName.Action));
						List<string> traces = new List<string>();
						foreach (DataRow dr in dt.Rows)
						{
							traces.Add(dr[0].ToString().Trim());
						}
						traces.Sort();
						row.values.Items.AddRange(traces.ToArray());
					}
					if (key == JalleRio.Properties.Resources.Bypass)
					{
						row.values.Items.Add(Properties.Resources.True);
						row.values.Items.Add(Properties.Resources.False);
					}
				}
				else if (fType == FilterType.DMSFilter)
				{
					row.values.Items.Clear();

					if (key == JalleRio.Properties.Resources.Event)
					{
						// DMS events are shown as EVENTCHAR, a space, then the trimmed
						// description, with the bypass entry added after the sorted list.
						DataTable dt = Main.ADO().GetDataTable("Select EVENTCHAR,EVENTDESCRIPTION from " +
							Main.Config().GetTable(TableName.DMSEvent));
						List<string> traces = new List<string>();
						foreach (DataRow dr in dt.Rows)
						{
							traces.Add(dr["EVENTCHAR"].ToString() + " " + dr["EVENTDESCRIPTION"].ToString().Trim());
						}
						traces.Sort();
						row.values.Items.AddRange(traces.ToArray());
						row.values.Items.Add("* " + Properties.Resources.Bypass);
					}
				}
			}
			// An exact match is tried first. If none is found and the entry is longer than the
			// column width, the entry is cut to that width and the first item that starts with it
			// is chosen. Example: width 10 and entry "ABCDEFGHIJKL" give "ABCDEFGHIJ", matching an
			// item "ABCDEFGHIJ".
			if (lastEntry.Length > 0)
			{
				int i = row.values.FindStringExact(lastEntry);
				if (i == -1)
				{
					int width = 0;
					Field field = FilterStatus.FilterField(this.fields.Text, this.fType);
					string fn = field.FieldName;
					string entry = lastEntry;
					string tablename = string.Empty;
					// Names of five or more characters, such as "UDL01", or a four-character name
					// whose fourth character is above '6', such as "UDL7", take their width from
					// the supplemental or aux table; "UDL3" uses the view.
					if (fn.Length > 3 && fn.StartsWith("UDL") &&
						(fn.Length > 4 || fn[3] > '6'))
					{
						string tn = string.Empty;
						if (fType == FilterType.TraceFilter)
						{
							tn = Main.Config().GetTable(TableName.Supplemental);
						}
						else if (fType == FilterType.DMSFilter)
						{
							tn = Main.Config().GetTable(TableName.DMSAuxData);
						}
						if (tn.Length > 0)
						{
							width = Main.ADO().FieldWidth(fn.ToUpper(), tn, Main.Config());
						}
					}
					else
					{
						if (fType == FilterType.TraceFilter)
						{
							tablename = Main.Config().GetTable(TableName.TraceView);
						}
						else if (fType == FilterType.DMSFilter)
						{
							tablename = Main.Config().GetTable(TableName.DMSView);
						}
						width = Main.ADO().FieldWidth(fn.ToUpper(), tablename, Main.Config());
					}
					if (width > 0 && entry.Length > width)
					{
						entry = entry.Substring(0, width);
						for (int index = 0; index < row.values.Items.Count; index++)
						{
							if (row.values.Items[index].ToString().StartsWith(entry))
							{
								i = index;
								break;
							}
						}
					}
				}
				if (i > -1)
				{
					row.values.SelectedIndex = i;
				}
				else
				{
					// An unmatched value is kept both as Tag and as free text.
					row.values.Text = (string)(row.values.Tag = lastEntry);
				}
			}
		}
		#endregion
		/// <summary>
		/// Statistic rows do nothing on selection; other rows validate.
		/// </summary>
		private void value_Clicked(object sender, EventArgs e)
		{
			if (statFilter)
			{
				;
			}
			else
				FilterStatus.Validate(fType);
		}
		/// <summary>
		/// Reads the distinct non-blank trimmed values of the column mapped from label key, sorted.
		/// The table follows the same UDL rule as RefillList. Sets the wait cursor and leaves it
		/// set for the caller to reset.
		/// </summary>
		private List<object> buildListOfExistingEntries(ComboBox cb, string key)
		{
			List<object> l = new List<object>();
			Cursor.Current = Cursors.WaitCursor;

			string field = FilterSets.TraceColumns[key].FieldName;
			string tablename = string.Empty;
			if (field.Length > 3 && field.StartsWith("UDL") &&
				(field.Length > 4 || field[3] > '6'))
			{
				switch (fType)
				{
					case FilterType.TraceFilter:
						tablename = Main.Config().GetTable(TableName.Supplemental);
						break;
					case FilterType.DMSFilter:
						tablename = Main.Config().GetTable(TableName.DMSAuxData);
						break;
				}
			}
			else
			{
				switch (fType)
				{
					case FilterType.TraceFilter:
						tablename = Main.Config().GetTable(TableName.TraceView);
						break;
					case FilterType.DMSFilter:
						tablename = Main.Config().GetTable(TableName.DMSView);
						break;
				}
			}

			DataTable dt = Main.ADO().GetDataTable("DISTINCT " + field, tablename, "", field);
			foreach (DataRow dr in dt.Rows)
			{
				if (dr[0].ToString().Trim() != string.Empty)
				{
					l.Add(dr[0].ToString().Trim());
				}
			}
			l.Sort();
			
			return l;
		}
		#region Interaction with Main
		/// <summary>
		/// Raises CheckedListViewDlg_OKClick only when it has subscribers.
		/// </summary>
		private void OnCheckedListViewDlg_OKClick(List<object> valuesSelected)
		{
			CheckedListViewDlg_OKClick?.Invoke(this, new CheckedListViewOKEventArgs(valuesSelected, FilterStatus.FilterField(this.fields.Text, this.fType).FieldName.ToUpper(), this.tests.Text));
		}
		#endregion
		internal string LastValue()
		{
			return this.lastValue;
		}
		#region Interaction with other popups
		/// <summary>
		/// Statistic rows never show the value drop-down. For the SPC part label, the assembly
		/// label (DMS only) and DateTime, the list is closed and a dialog is shown instead. A
		/// cancelled dialog returns null and leaves the text unchanged. Validation runs after any
		/// of these.
		/// </summary>
		private void value_Dropped(object sender, EventArgs e)
		{
			ComboBox cc = (ComboBox)sender;
			if (statFilter)
			{
				this.cancelDropDown(cc);
			}
			else
			{
				FilterRow k = FilterStatus.RowOfControl(cc, FilterStatus.FilterRows);
				if (k != null)
				{
					string fl = k.fields.Text;
					string fn = FilterStatus.FilterField(fl, this.fType).FieldName;
					if (fType == FilterType.TraceFilter)
					{

						if (fl == Main.Config().GetStr(CfgItem.SPCMetaLabel))
						{
							this.cancelDropDown(cc);
							string part = this.popSPCPart(cc.Text);
							if (part != null)
								cc.Text = part;
						}
						if (fl == JalleRio.Properties.Resources.DateTime)
						{
							this.cancelDropDown(cc);
							string dt = this.popDateTime(cc.Text);
							if (dt != null)
								cc.Text = dt;
						}
					}
					if (fType == FilterType.DMSFilter)
					{
						if (fl == Main.Config().GetStr(CfgItem.SPCMetaLabel))
						{
							this.cancelDropDown(cc);
							string part = this.popDMSPart(cc.Text);
							if (part != null)
								cc.Text = part;
						}
						if (fl == Main.Config().GetStr(CfgItem.AssemblyLabel))
						{
							this.cancelDropDown(cc);
							string proc = this.popProc(cc.Text);
							if (proc != null)
								cc.Text = proc;
						}
						if (fl == JalleRio.Properties.Resources.DateTime)
						{
							this.cancelDropDown(cc);
							string dt = this.popDateTime(cc.Text);
							if (dt != null)
								cc.Text = dt;
						}
					}
				}
				FilterStatus.Validate(fType);
			}
		}
		/// <summary>
		/// Flipping IntegralHeight twice leaves its value as it was; the switch is used here to
		/// close the list that just opened.
		/// </summary>
		private void cancelDropDown(ComboBox cb)
		{
			cb.IntegralHeight = !cb.IntegralHeight;
			cb.IntegralHeight = !cb.IntegralHeight;
		}
		/// <summary>
		/// Returns the trimmed part number on OK and null otherwise.
		/// </summary>
		private string popSPCPart(string part)
		{
			PickPartDlg ppd = new PickPartDlg(part);
			ppd.ShowDialog();
			if (ppd.DialogResult == DialogResult.OK)
			{
				return ppd.PartNumber().Trim();
			}
			return null;
		}
		/// <summary>
		/// The dialog starts at now, or at the current text parsed as a date when the text is not
		/// empty and the test is not Contains/NotContain. A purely numeric text above the threshold
		/// is read with StrToDate instead. The result is formatted by the configured date version.
		/// </summary>
		private string popDateTime(string date)
		{
			int dateVersion = Main.Config().GetInt(CfgItem.DateVersion);
			DateTime startTime = System.DateTime.Now;
			if (date.Length > 0 && this.tests.Text != JalleRio.Properties.Resources.SQLTestContains &&
				this.tests.Text != JalleRio.Properties.Resources.SQLTestNotContain)
			{
				if (!DateTime.TryParse(date, out startTime))
				{
					startTime = DateTime.Now;
					long l;
					if (Int64.TryParse(date, out l) && l > 20010100L)
						startTime = DRANERELStrings.StrToDate(date);
				}
			}

			DatesDlg dd = new DatesDlg(startTime, true, dateVersion,
				Properties.Resources.DateTime, string.Empty, false);
			dd.ShowDialog();
			if (dd.DialogResult == DialogResult.OK)
			{
				return DRANERELStrings.DateTimeToI(dd.StartDate(), dateVersion);
			}
			return null;
		}
		/// <summary>
		/// Offers the distinct SPC part ids from the DMS data table. OK with nothing selected
		/// returns an empty string, which differs from the null returned on cancel.
		/// </summary>
		private string popDMSPart(string part)
		{
			DataTable dt = Main.ADO().GetDataTable("Select Distinct " + DDataColumn.SPCPARTID.ToString() +
				" From " + Main.Config().GetTable(TableName.DMSData) +
				" Order By " + DDataColumn.SPCPARTID.ToString());
			List<string> spcParts = new List<string>();
			foreach (DataRow dr in dt.Rows)
			{
				spcParts.Add(dr[0].ToString());
			}
            ListDlg ld = new ListDlg(spcParts, null, null, part, false);
			ld.ShowDialog();
			if (ld.DialogResult == DialogResult.OK)
			{
				if (ld.Selected() == null)
				{
					return string.Empty;
				}
				else
				{
					return ld.Selected().ToString().Trim();
				}
			}
			return null;
		}



		/// <summary>
		/// Same contract as popDMSPart, with the list taken from the procedure table's
		/// PROCEDURENAME column.
		/// </summary>
		private string popProc(string proc)
		{
			ListDlg ld = new ListDlg(Main.ADO(), DDataColumn.PROCEDURENAME.ToString(),
				Main.Config().GetTable(TableName.Procedure), string.Empty,
				DDataColumn.PROCEDURENAME.ToString(), proc);
			ld.ShowDialog();
			if (ld.DialogResult == DialogResult.OK)
			{
				if (ld.Selected() == null)
				{
					return string.Empty;
				}
				else
				{
					return ld.Selected().ToString().Trim();
				}
			}
			return null;
		}
		#endregion
		/// <summary>
		/// A lone row is cleared rather than removed. Otherwise later rows move up and lose one
		/// from RowIndex, focus moves on, and the row is killed. Example with rows 0–2, deleting 1:
		/// row 2 moves up to index 1, and focus goes to FilterRows[2], the same row, since the list
		/// is unchanged until KillRow. Deleting row 2 focuses FilterRows[1].
		/// </summary>
		protected void button_Click(object sender, EventArgs e)
		{
			FilterRow k = FilterStatus.RowOfControl((Button)sender, FilterStatus.FilterRows);
			if (FilterStatus.FilterRows.Count == 1)
			{
				FilterStatus.ClearRow(k);
			}
			else
			{
				bool startMove = false;
				foreach (FilterRow r in FilterStatus.FilterRows)
				{
					if (r == k)
					{
						startMove = true;
					}
					else if (startMove)
					{
						FilterStatus.ShiftUp(r);
						r.RowIndex--;
					}
				}
				if (k.RowIndex == FilterStatus.FilterRows.Count - 1)
				{
					FilterStatus.GiveFocus(FilterStatus.FilterRows[FilterStatus.FilterRows.Count - 2]);
				}
				else
				{
					FilterStatus.GiveFocus(FilterStatus.FilterRows[k.RowIndex + 1]);
				}
                FilterStatus.KillRow(k);
            }
		}
		/// <summary>
		/// Statistic rows add Field objects with Sorted on, so they land in order; Sorted is then
		/// turned off so later additions append. PDMS also adds the options that StatListAddDashOpt
		/// puts in a temporary ListBox. Other rows list TraceColumns labels plus SPC or DMS column
		/// labels.
		/// </summary>
		private void InitializeValues()
		{
			if (this.statFilter)
			{
				this.fields.Sorted = true;
				if (this.fType == FilterType.PSPCFilter)
				{
					foreach (Field f in FilterSets.SPCStats.Values)
					{
						this.fields.Items.Add(f);
					}

				}
				else if (this.fType == FilterType.PDMSFilter)
				{
					foreach (Field f in FilterSets.DMSStats.Values)
					{
						this.fields.Items.Add(f);
					}
					ListBox lb = new ListBox();
					Main.StatListAddDashOpt(lb, false, false, false, true, false, false);
					foreach (ListItem li in lb.Items)
					{
						this.fields.Items.Add(new Field(li.Data().ToString(),
							li.ToString(), FieldType.Float));
					}
				}
				this.fields.Sorted = false;
			}
			else
			{
				foreach (Field f in FilterSets.TraceColumns.Values)
				{
					this.fields.Items.Add(f.Label);
				}
				if (fType == FilterType.TraceFilter)
				{
					foreach (Field f in FilterSets.SPCColumns.Values)
					{
						this.fields.Items.Add(f.Label);
					}
				}
				if (fType == FilterType.DMSFilter)
				{
					foreach (Field f in FilterSets.DMSColumns.Values)
					{
						this.fields.Items.Add(f.Label);
					}
				}
			}
			// Contains tests are offered only to non-statistic rows at first; field_Changed
			// narrows this later.
			refillTest(!this.statFilter, true);

			this.oper.Items.Add("And");
			this.oper.Items.Add("Or");
			this.oper.SelectedIndex = 0;
		}
		/// <summary>
		/// Rebuilds the test list: Equal and NotEqual always come first, then Contains and the
		/// comparisons when allowed. The previous choice is reselected by matching Data(), and
		/// stays unselected if it is no longer offered.
		/// </summary>
		private void refillTest(bool allowContains, bool allowGreaterAndLessThan)
		{
			//fill tests
			ListItem li = null;
			if (tests.SelectedItem != null)
			{
				li = (ListItem)this.tests.SelectedItem;
			}
			tests.Items.Clear();
			this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestEqual, "="));
			this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestNotEqual, "<>"));

			if (allowContains)
			{
				this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestContains, "Like"));
				this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestNotContain, "Not Like"));
			}
			if (allowGreaterAndLessThan)
			{
				this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestGreater, ">"));
				this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestLess, "<"));
				this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestGreaterEqual, ">="));
				this.tests.Items.Add(new ListItem(JalleRio.Properties.Resources.SQLTestLessEqual, "<="));
			}

			if (li != null)
			{
				foreach (ListItem i in this.tests.Items)
				{
					if (i.Data() == li.Data())
					{
						this.tests.SelectedItem = i;
						break;
					}
				}
			}
		}
		/// <summary>
		/// True only when field, test and value texts are all empty; parentheses and operator are
		/// ignored.
		/// </summary>
		internal bool IsEmpty()
		{
			return this.fields.Text == string.Empty &&
				this.tests.Text == string.Empty &&
					this.values.Text == string.Empty;
		}
		internal int LeftParenthesis()
		{
			return (int)this.parenL.Value;
		}
		internal int RightParenthesis()
		{
			return (int)this.parenR.Value;
		}
		/// <summary>
		/// Invalid rows get a fixed background color and valid rows the Window color. The delete
		/// button keeps its own color.
		/// </summary>
		internal void Recolor(bool valid)
		{
			Color color;
			if (valid)
			{
				color = SystemColors.Window;
			}
			else
			{
				color = Color.FromArgb(255, 240, 200, 200);
			}
			this.parenL.BackColor = color;
			this.fields.BackColor = color;
			this.tests.BackColor = color;
			this.values.BackColor = color;
			this.oper.BackColor = color;
			this.parenR.BackColor = color;
		}
		/// <summary>
		/// Builds five strings: field name, test operator data, value, upper-cased operator, and
		/// the parenthesis string. OldFilter formats them. A row with no resolvable field returns
		/// an empty string.
		/// </summary>
		internal string FileText()
		{
			HSIADO ado = Main.ADO();
			DRANERELCfg cfg = Main.Config();
			bool trace = this.fType == FilterType.TraceFilter;
			string tableName = string.Empty;
			string auxTableName = string.Empty;
			switch (fType)
			{
				case FilterType.TraceFilter:
					tableName = cfg.GetTable(TableName.TraceView);
					auxTableName = cfg.GetTable(TableName.Supplemental);
					break;
				case FilterType.DMSFilter:
					tableName = cfg.GetTable(TableName.DMSView);
					auxTableName = cfg.GetTable(TableName.DMSAuxData);
					break;
			}
			OldFilter f;
			if (this.statFilter)
			{
				f = new OldFilter(ado, cfg, new List<string>(), trace);
			}
			else
			{
				f = new OldFilter(ado, cfg, new List<string>(), tableName, auxTableName, trace);
			}
			List<string> values = new List<string>();

			string field = string.Empty;
			if (this.fields.SelectedItem != null)
			{
				if (this.statFilter)
				{
					field = ((Field)this.fields.SelectedItem).FieldName;
				}
				else
				{
					string fi = this.fields.SelectedItem.ToString();
					// A label added by SetFromFileText maps back to its UDL name; other labels are
					// looked up in the trace, SPC and DMS column sets, in that order.
					if (fi == this.blankTrace)
					{
						field = "UDL" + this.blankTraceNum.ToString();
					}
					else if (FilterSets.TraceColumns.ContainsKey(fi))
					{
						field = FilterSets.TraceColumns[fi].FieldName;
					}
					else if (FilterSets.SPCColumns.ContainsKey(fi))
					{
						field = FilterSets.SPCColumns[fi].FieldName;
					}
					else if (FilterSets.DMSColumns.ContainsKey(fi))
					{
						field = FilterSets.DMSColumns[fi].FieldName;
					}
				}
			}
			if (field.Length == 0)
			{
				return string.Empty;
			}
			values.Add(field);
			string test = string.Empty;
			if (this.tests.SelectedItem != null)
			{
				test = ((ListItem)this.tests.SelectedItem).Data().ToString();
			}
			values.Add(test);
			if (field == VDataColumn.DATETIME.ToString() ||
				field == DDataColumn.DATETIME.ToString())
			{
				// Dates are converted by FilterStatus.DateValue, with a flag set when the test
				// code is CO or DC.
				values.Add(FilterStatus.DateValue(this.values.Text, test == "CO" || test == "DC"));
			}
			else if (field == "MACHINE")
			{
				// MACHINE is stored as "1" for the True string and "0" for anything else.
				if (this.values.Text == JalleRio.Properties.Resources.True)
				{
					values.Add("1");
				}
				else
				{
					values.Add("0");
				}
			}
			else if (!trace && field == DDataColumn.DMSAVAILABLE.ToString())
			{
				// DMSAVAILABLE is stored as its first character only.
				if (this.values.Text.Length > 1)
				{
					values.Add(this.values.Text.Substring(0, 1));
				}
				else
				{
					values.Add(this.values.Text);
				}
			}
			else if (field == "RFIDTAG" || field == "ECATCHARACTER" ||
				field == "UDL01")
			{
				// Lookup fields store the code that matches the shown description.
				values.Add(FilterStatus.LookupValue(this.values.Text, field, fType));
			}
			else
			{
				values.Add(this.values.Text);
			}
			if (this.oper.Visible)
			{
				values.Add(this.oper.Text.ToUpper());
			}
			else
			{
				values.Add(string.Empty);
			}

			// Only the surplus is written. For example, 3 left and 1 right give "LL", and equal
			// counts give an empty string.
			string parenLR = string.Empty;
			int lCount = Convert.ToInt32(this.parenL.Value);
			int rCount = Convert.ToInt32(this.parenR.Value);
			if (lCount > rCount)
			{
				parenLR = parenLR.PadRight(parenLR.Length + lCount - rCount, (char)'L');
			}
			if (rCount > lCount)
			{
				parenLR = parenLR.PadRight(parenLR.Length + rCount - lCount, (char)'R');
			}
			values.Add(parenLR);
			return f.FileText(values);
		}
		/// <summary>
		/// Fills the row from already-resolved selections. Equal and Contains tests pick "Or"
		/// (index 1); other tests pick "And" unless this is the last row. The first row gets one
		/// extra opening parenthesis and the last row one extra closing one.
		/// </summary>
		internal void SetFromSelectedValues(object fieldSelectedObj, int testSelectedIdx,
			object valueSelected, bool first, bool last, bool setSelectedFieldAndTest = false)
		{
			this.fields.SelectedItem = fieldSelectedObj;
			this.tests.SelectedIndex = testSelectedIdx;
			int index = this.values.Items.IndexOf(valueSelected);
			if (index == -1)
			{
				// valueSelected is cast to string here and below, so it must be a string or null.
				values.Text = (string)valueSelected;
			}
			else
			{
				values.SelectedIndex = index;
			}
			this.values.Tag = valueSelected;
			this.lastValue = (string)valueSelected;
            if (tests.Text == JalleRio.Properties.Resources.SQLTestEqual ||
                tests.Text == JalleRio.Properties.Resources.SQLTestContains)
                oper.SelectedIndex = 1;
            else if (!last)
                oper.SelectedIndex = 0;
			if (first)
			{
				parenL.Value += Decimal.One;
			}
			if (last)
			{
				parenR.Value += Decimal.One;
			}
		}
		/// <summary>
		/// Finds the field item whose field name matches, ignoring case, and the test whose display
		/// text matches. Matching a test also selects it in tests; unmatched outputs stay null and
		/// 0.
		/// </summary>
		public void GetSelectedItems(string fieldSelectedStr, string testSelectedStr, out object fieldSelectedObj, out int testSelectedIdx)
		{
			fieldSelectedObj = null;
			testSelectedIdx = 0;

			foreach (object fo in fields.Items)
			{
				if (FilterStatus.FilterField(fo.ToString(), this.fType).FieldName.ToUpper() == fieldSelectedStr.ToUpper())
				{
					fieldSelectedObj = fo;
					break;
				}
			}
			foreach (object to in tests.Items)
			{
				if (to.GetType() == typeof(ListItem))
				{
					if (to.ToString().ToUpper() == testSelectedStr.ToUpper())
					{
						tests.SelectedItem = to;
						testSelectedIdx = tests.SelectedIndex;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Reverses FileText: the field is matched by name, the test by operator data, the value
		/// converted back to its display form, the operator by text, and the parentheses rebuilt.
		/// Since FileText kept only the difference, 2 left and 1 right come back as 1 left and 0
		/// right.
		/// </summary>
		internal void SetFromFileText(string line)
		{
			this.initializingFilter = true;
			bool trace = this.fType == FilterType.TraceFilter;
			OldFilter f;
			if (this.statFilter)
			{
				f = new OldFilter(null, null, new List<string>(), trace);
			}
			else
			{
				f = new OldFilter(null, null, new List<string>(), string.Empty, string.Empty, trace);
			}
			List<string> values = f.FilterValues(line);
			string field = string.Empty;
			if (values.Count > 0)
			{
				field = values[0].ToUpper();
				foreach (object o in fields.Items)
				{
					if (this.statFilter)
					{
						if ((o is Field) &&
							(((Field)o).FieldName == field))
						{
							fields.SelectedItem = o;
							break;
						}
					}
					else
					{
						if (FilterStatus.FilterField(o.ToString(), this.fType).FieldName.ToUpper() == field)
						{
							fields.SelectedItem = o;
							break;
						}
					}
				}
				// An unknown UDL field gets its configured label added and selected, so FileText
				// can map it back.
				if (fields.SelectedItem == null && field.StartsWith("UDL") && field.Length > 3)
				{
					int num = 0;
					if (Int32.TryParse(field.Substring(3), out num))
					{
						this.blankTrace = Main.Config().TraceLabel(num);
						fields.Items.Add(blankTrace);
						this.blankTraceNum = num;
					}
					fields.SelectedIndex = fields.Items.Count - 1;
				}
			}
			if (values.Count > 1)
			{
				foreach (object o in tests.Items)
				{
					if (o.GetType() == typeof(ListItem))
					{
						if (((ListItem)o).Data().ToString().ToUpper() == values[1].ToUpper())
						{
							tests.SelectedItem = o;
							break;
						}
					}
				}
			}
			if (values.Count > 2)
			{
				string valu = values[2];
				if (field == VDataColumn.DATETIME.ToString() ||
					field == DDataColumn.DATETIME.ToString())
				{
					// Only 16-character date strings are converted for display; others are shown
					// as stored.
					if (valu.Length == 16)
					{
						valu = DRANERELStrings.StrToDateI(valu, Main.Config().GetInt(CfgItem.DateVersion));
					}
				}
				else if (field == "MACHINE")
				{
					// "1" shows as True and anything else as False, mirroring FileText.
					if (valu == "1")
					{
						valu = JalleRio.Properties.Resources.True;
					}
					else
					{
						valu = JalleRio.Properties.Resources.False;
					}
				}
				else if (fType == FilterType.DMSFilter &&
					field == DDataColumn.DMSAVAILABLE.ToString())
				{
					valu = FilterStatus.LookupDesc(valu, field, fType);
				}
				else if (field == "RFIDTAG" || field == "ECATCHARACTER" ||
						field == "UDL01")
				{
					valu = FilterStatus.LookupDesc(valu, field, fType);
				}
				// Loaded values select a matching item or else become free text, and also set Tag
				// and lastValue for later refills.
				int i = this.values.Items.IndexOf(valu);
				if (i == -1)
				{
					this.values.Text = valu;
				}
				else
				{
					this.values.SelectedIndex = i;
				}
				this.values.Tag = valu;
				this.lastValue = valu;
			}
			if (values.Count > 3)
			{
				foreach (object o in oper.Items)
				{
					if (o.ToString().ToUpper() == values[3].ToUpper())
					{
						oper.SelectedItem = o;
						break;
					}
				}
			}
			if (values.Count > 4)
			{
				string s = values[4].ToUpper();
				// Each L adds an opening parenthesis and each R a closing one; other characters
				// are ignored. The spinner counts are added to, not reset.
				for (int i = 0; i < s.Length; i++)
				{
					char c = s[i];
					switch (c)
					{
						case 'L':
							parenL.Value += Decimal.One;
							break;
						case 'R':
							parenR.Value += Decimal.One;
							break;
					}
				}
			}
			this.initializingFilter = false;
		}
		/// <summary>
		/// Returns all seven controls of the row.
		/// </summary>
		internal List<Control> Controls()
		{
			List<Control> booyah = new List<Control>();
			booyah.Add(this.delete);
			booyah.Add(this.fields);
			booyah.Add(this.oper);
			booyah.Add(this.parenL);
			booyah.Add(this.parenR);
			booyah.Add(this.tests);
			booyah.Add(this.values);
			return booyah;
		}
		/// <summary>
		/// The left spinner's location is the row's origin.
		/// </summary>
		internal System.Drawing.Point Location()
		{
			return parenL.Location;
		}

		/// <summary>
		/// Set by field and dialog handlers, and copied onto the shared controls by got_Focus.
		/// </summary>
		public bool ExistingDTValuesShown { get; set; }
		public bool EnableBuildMultiRowFilter { get; set; }
		public bool EnableExistingDTValuesCheckBox { get; set; }
	}
}
