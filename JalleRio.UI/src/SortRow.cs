/*
 * Builds one sort row of a filter panel (a label, a field box, a direction box and a delete
 * button) on a parent panel, and fills the field list from FilterSets according to the filter
 * type. Selection and focus changes are reported to FilterStatus, which owns the list of rows and
 * does the clearing, shifting and removing that the delete button asks for. ShiftUp and ShiftDown
 * move a row vertically and relabel it "Sort by" or "Then by" from its new height. FileText and
 * SetFromFileText convert the row to and from filter-file text through OldFilter, writing a
 * user-defined trace field as "UDL" plus its number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Diagnostics;

namespace JalleRio
{
	/// <summary>
	/// One sort row of a filter: a field, a sort direction and a delete button.
	/// </summary>
	public class SortRow
	{
		public Label label;
		public ComboBox fields;
		public ComboBox values;
		public Button delete;
        /// <summary>
        /// The filter type decides which extra columns the field box offers and which OldFilter
        /// constructor builds the file text.
        /// </summary>
        FilterType fType;

		public SortRow(Panel parentPanel, Point xy, FilterType filterType)
		{
            fType = filterType;
			label  = new Label();
			fields = new ComboBox();
			values = new ComboBox();
			delete = new Button();

			// Layout is suspended while the four controls are added, so the panel lays itself out
			// once at PerformLayout.
			parentPanel.SuspendLayout();
//
// label
//
			label.Location = Point.Add(xy, new Size(0, 3));
			label.Name = "sortLabel";
			label.Size = new System.Drawing.Size(50, 21);
            // Only a row placed near the top of the panel, with Y below 20, reads "Sort by"; every
            // row below it reads "Then by".
            if (xy.Y < 20)
            {
                label.Text = "Sort by";
            }
            else
            {
                label.Text = "Then by";
            }
			label.TabIndex = 1;
//
// fieldBox
//
			fields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			fields.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			fields.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			fields.FormattingEnabled = true;
			// Each control is offset from xy by the previous control's Right plus one pixel, so
			// the row runs label, fields, values, delete from left to right.
			fields.Location = Point.Add(xy, new Size(label.Right + 1, 0));
			fields.Name = "fieldBox";
			fields.Size = new System.Drawing.Size(140, 21);
			fields.TabIndex = 2;
			fields.SelectedIndexChanged += new EventHandler(item_Changed);
			fields.LostFocus += new EventHandler(lost_Focus);
// 
// valueBox
// 
			values.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			values.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			values.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			values.FormattingEnabled = true;
			values.Location = Point.Add(xy, new Size(fields.Right + 1, 0));
			values.Name = "valueBox";
			values.Size = new System.Drawing.Size(100, 21);
			values.TabIndex = 3;
            values.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			values.SelectedIndexChanged += new EventHandler(item_Changed);
			values.LostFocus += new EventHandler(lost_Focus);
// 
// deleteButton
// 
			delete.Location = Point.Add(xy, new Size(values.Right + 1, 0));
			delete.Name = "button";
			delete.Size = new System.Drawing.Size(20, 20);
			delete.TabIndex = 4;
			delete.UseVisualStyleBackColor = true;
			delete.Image = Properties.Resources.X.ToBitmap();
            delete.Click += new EventHandler(button_Click);
			delete.LostFocus += new EventHandler(lost_Focus);
//
// FilterControls
//
			parentPanel.Controls.Add(label);
			parentPanel.Controls.Add(values);
			parentPanel.Controls.Add(fields);
			parentPanel.Controls.Add(delete);
			parentPanel.ResumeLayout(false);
			parentPanel.PerformLayout();

			// The lists are filled only after all controls exist and sit on the panel.
			InitializeValues();
		}

		/// <summary>
		/// Moves the row down by one row height.
		/// </summary>
		internal void ShiftDown(int rowHeight)
		{
			label.Location =
				Point.Add(label.Location, new Size(0, rowHeight));
            // The label is renamed from its new Y after the move. For example, with a row height
            // of 25, a label at Y 28 shifted up lands at 3, which is below 25, so that row becomes
            // "Sort by".
            if (label.Location.Y < rowHeight)
            {
                label.Text = "Sort by";
            }
            else
            {
                label.Text = "Then by";
            }
			fields.Location =
				Point.Add(fields.Location, new Size(0, rowHeight));
			values.Location =
				Point.Add(values.Location, new Size(0, rowHeight));
			delete.Location = Point.Add(delete.Location, new Size(0, rowHeight));
		}

		/// <summary>
		/// Moves the row up by one row height.
		/// </summary>
		internal void ShiftUp(int rowHeight)
		{
			label.Location =
				Point.Add(label.Location, new Size(0, - rowHeight));
            if (label.Location.Y < rowHeight)
            {
                label.Text = "Sort by";
            }
            else
            {
                label.Text = "Then by";
            }
			fields.Location =
				Point.Add(fields.Location, new Size(0, -rowHeight));
			values.Location =
				Point.Add(values.Location, new Size(0, -rowHeight));
			delete.Location = Point.Add(delete.Location, new Size(0, -rowHeight));
        }

		/// <summary>
		/// Use this before killing the window.
		/// </summary>
		internal void DisposeControls()
		{
			label.Dispose();
			fields.Dispose();
			values.Dispose();
			delete.Dispose();
		}

        void item_Changed(object sender, EventArgs e)
        {
            // Any selection change in either box asks FilterStatus to validate the filter of this
            // row's type.
            FilterStatus.Validate(fType);
        }

		/// <summary>
		/// Remembers the last sort control that lost focus.
		/// </summary>
		void lost_Focus(object sender, EventArgs e)
		{
            // The cast holds because this handler is attached only to this row's own controls.
            FilterStatus.SetLastSortControl((Control)sender);
		}

		/// <summary>
		/// Clears the row if it is the only one, otherwise removes it and moves the rows after it up.
		/// </summary>
		protected void button_Click(object sender, EventArgs e)
		{
			// Finds the row that owns the clicked button among the rows FilterStatus holds.
			SortRow match = FilterStatus.RowOfControl((Button)sender, FilterStatus.SortRows);

			// A lone row is cleared instead of removed, so deleting never leaves the panel without
			// a sort row.
			if (FilterStatus.SortRows.Count == 1)
			{
				FilterStatus.ClearRow(match); // clear the only row
			}
			else // delete it and shift all of the rows after it up
			{
				bool targetFound = false;
				// The rows are walked in list order. Every row after the match is shifted up
				// before the match itself is killed, so the list still holds the match while the
				// shifting runs.
				foreach (SortRow r in FilterStatus.SortRows)
				{
					if (r == match)
					{
						targetFound = true;
					}
					else if (targetFound)
					{
						FilterStatus.ShiftUp(r);
					}
				}
				FilterStatus.KillRow(match);
			}
		}

        void InitializeValues()
		{
			// Trace columns are always offered. SPC and DMS types append their own columns after
			// them.
			foreach (Field f in FilterSets.TraceColumns.Values)
			{
				fields.Items.Add(f.Label);
			}
			if (fType == FilterType.SPC)
			{
				foreach (Field f in FilterSets.SPCColumns.Values)
				{
					fields.Items.Add(f.Label);
				}
			}
			if (fType == FilterType.DMS)
			{
				foreach (Field f in FilterSets.DMSColumns.Values)
				{
					fields.Items.Add(f.Label);
				}
			}
			// The direction box holds just the two resource strings, and FileText maps them back
			// to ASC or DESC.
			values.Items.Add(Properties.Resources.Ascending);
			values.Items.Add(Properties.Resources.Descending);
        }
		
		internal bool IsEmpty()
		{
			// A row counts as empty only when both boxes show no text; a row with just one of them
			// chosen is not empty.
			return fields.Text == string.Empty && values.Text == string.Empty;
		}

        internal void Recolor(bool valid)
        {
            Color c;
            if (valid)
			{
				c = SystemColors.Window;
			}
			else
			{
				// An invalid row gets a light red background in both boxes.
				c = Color.FromArgb(255, 240, 200, 200);
			}
            fields.BackColor = c;
            values.BackColor = c;
        }
        /// <summary>
        /// Return the equivalent string representation of this row for filter files.
        /// </summary>
        internal string FileText()
        {
            OldFilter filter;
            // QCS and Trace filters use the four-argument OldFilter; other types use the
            // six-argument form with two empty strings.
            if (fType == FilterType.QCS || fType == FilterType.Trace)
            {
                filter = new OldFilter(null, null, new List<string>(), false);
            }
            else
            {
                filter = new OldFilter(null, null, new List<string>(), string.Empty, string.Empty, false);
            }
            // The list is laid out as field name, "SORT", direction, then two empty entries. For
            // example, an ascending sort on a field named X gives X, SORT, ASC, "", "".
            List<string> l = new List<string>();
            if (fields.SelectedItem == null)
            {
                l.Add(string.Empty);
            }
            else
            {
				string s = fields.SelectedItem.ToString();
				// The extra trace label added by SetFromFileText is not a FilterSets column, so it
				// is written back as "UDL" plus its stored number.
				if (s == blankTrace)
				{
					l.Add("UDL" + blankTraceNum);
				}
				else
				{
					l.Add(FilterStatus.FilterField(fields.SelectedItem.ToString(), fType).FieldName);
				}
                
            }

			l.Add("SORT");
			if (values.Text == Properties.Resources.Ascending)
			{
				l.Add("ASC");
			}
			else if (values.Text == Properties.Resources.Descending)
			{
				l.Add("DESC");
			}
			else
			{
				l.Add(string.Empty);
			}
			l.Add(string.Empty); l.Add(string.Empty);
            return filter.FileText(l);
        }

		/// <summary>
		/// These remember the label and number of the UDL field added when the row was loaded from
		/// file text.
		/// </summary>
		private string blankTrace = string.Empty;
		private int blankTraceNum = 0;

        internal void SetFromFileText(string fileText)
        {
            OldFilter filter;
            if (fType == FilterType.QCS || fType == FilterType.Trace)
            {
                filter = new OldFilter(null, null, new List<string>(), false);
            }
            else
            {
                filter = new OldFilter(null, null, new List<string>(), string.Empty, string.Empty, false);
            }
            // The parsed list matches the FileText layout: index 0 is the field name and index 2
            // is the direction.
            List<string> l = filter.FilterValues(fileText);

            if (l.Count > 0)
            {
                // Field names are matched case-insensitively by upper-casing both sides.
                string match = l[0].ToUpper();

                foreach (object o in fields.Items)
                {
                    if (FilterStatus.FilterField(o.ToString(), fType).FieldName.ToUpper() == match)
                    {
                        fields.SelectedItem = o;
                        break;
                    }
                }

                // When no known field matches and the name is "UDL" followed by more text, such as
                // "UDL3", the number 3 is parsed, and its configured trace label is added as a new
                // item and remembered. The last item in the list is then selected.
                if (fields.SelectedItem == null && match.StartsWith("UDL") && match.Length > 3)
                {
                    int a = 0;
                    if (int.TryParse(match.Substring(3), out a))
                    {
                        blankTrace = JalleRio.Main.Config().TraceLabel(a);
                        fields.Items.Add(blankTrace);
						blankTraceNum = a;
                    }

                    fields.SelectedIndex = fields.Items.Count - 1;
                }
            }

            if (l.Count > 2)
            {
                string match = l[2].ToUpper();

				// The full words ASCENDING and DESCENDING are mapped to the resource strings
				// before being compared with the items.
				if (match == "ASCENDING")
				{
					match = Properties.Resources.Ascending;
				}

				if (match == "DESCENDING")
				{
					match = Properties.Resources.Descending;
				}

                foreach (object o in values.Items)
                {
                    if (o.ToString() == match)
                    {
                        values.SelectedItem = o;
                        break;
                    }
                }
            }
        }

		/// <summary>
		/// A list of all the controls of this row.
		/// </summary>
		internal List<Control> Controls()
		{
			// The controls are returned in the order delete, label, fields, values.
			List<Control> list = new List<Control>();
			list.Add(delete);
			list.Add(label);
			list.Add(fields);
			list.Add(values);
			return list;
		}

		internal Point Location()
		{
			// The row's position is the label's location, which lies three pixels below the row
			// origin given to the constructor.
			return label.Location;
		}
	}   
}
