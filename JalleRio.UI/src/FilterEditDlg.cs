using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalleRio.Retrieval;




namespace JalleRio
{
    public partial class FilterEditDlg : Form
    {
        private Point rootF = new Point(4, 2); // the location of the 1st row of selectors in the Filter panel
        private Point rootS = new Point(2, 2); // the location of the 1st row of selectors in the Sort panel
        private int rowHeight = 28; // although the font is 13 pixels the controls are larger for some reason

        private FilterType fType;
        private IFilterManager filterManager;
        private bool loadError = false;
        private bool newFilter = false; // are we creating a new filter or are we opening a file
        private bool statFilter = false;
        private string filterName = string.Empty; // name of the filter
        private string fileName = string.Empty;
        private Control lastFilterControl = null;  // the control the user right-clicked on (TRAC #4527)
        private Control lastSortControl = null;

        private bool doNotUpdateExistingValues = false; // If true, the show existing data table values checkbox will not be updated.  Used when the selected values are changed and we need to uncheck this checkbox.

        public FilterEditDlg(
            IFilterManager filterManager,
            FilterType filterType,
            string openName, string saveName)
        {
            InitializeComponent();
            FilterStatus.SetForm(this);
            this.filterManager = filterManager;
            fType = filterType;

            //  gs rev 4.5
            addFilterRow(false);

            // Stat and Moni filters have no sort rows and no SQL view, so those controls are
            // hidden and the dialog shrinks.
            statFilter = fType == FilterType.Stat || fType == FilterType.Moni;
            // if stat filter we need to hide sort panel
            if (statFilter)
            {
                lblSortDelete.Visible = false;
                lblSortField.Visible = false;
                lblDirection.Visible = false;
                pnlSort.Visible = false;
                btnAddSort.Visible = false;
                lblSQL.Visible = false;
                txtSQL.Visible = false;
                // move the picture boxes up and shrink the dialog
                imgX.Top = btnAddRow.Top;
                imgX.Left = (ClientRectangle.Width - imgX.Width) / 2; // center between ok and cancel buttons
                imgCheck.Location = imgX.Location;
                // yShift is how far the OK button moves up. With the designer layout, imgX moves
                // to 204, its bottom is 304, the new OK top is 276, and the shift is 461 - 276 =
                // 185.
                int yShift = btnOk.Top - (imgX.Bottom - btnOk.Height);
                Height -= yShift;
                btnOk.Top = imgX.Bottom - btnOk.Height;
                btnCancel.Top = btnOk.Top;
            }
            else
            {
                addSortRow();
            }
            // A non-empty saveName means a new name to save under; otherwise the opened name is
            // kept. Both names must be non-null.
            newFilter = saveName.Length > 0;
            if (newFilter) // user wants to save to a new name
            {
                filterName = saveName;
            }
            else
            {
                filterName = openName;
            }
            lblName.Text = filterName;
            if (openName.Length > 0) // read in an existing filter 
            {
                // Validation is held off while rows are loaded one by one, because a partly loaded
                // filter would report bogus states. It then runs once afterward.
                FilterStatus.DoNotValidateFilter = true;
                readFilter(openName);
                FilterStatus.DoNotValidateFilter = false;
            }
            FilterStatus.Validate(fType);
        }

        /// <summary>
        /// Read an existing filter and apply it to the screen
        /// </summary>
        /// <param name="openName">The name of the filter</param>
        private void readFilter(string openName)
        {
            List<string> rows = filterManager.GetLines(openName, fType).ToList();
            if (rows.Count == 0)
            {
                // "No data found for filter {0}"
                DRANERELMsg.Show(DRANERELStrings.GetResourceString(Properties.Resources.NoEntryFound, openName));
                // LoadError() reports this to the caller after construction.
                loadError = true;
            }
            else
            {
                int fc = 0; // filter row count
                int sc = 0; // sort row count
                foreach (string row in rows)
                {
                    // Lines containing "|SO|" are sort rows and all other lines are filter rows.
                    // Each kind fills its own list in file order.
                    bool sortRow = row.Contains("|SO|");
                    if (sortRow)
                    {
                        sc++;
                        // The constructor already made one row of each kind (no sort row for stat
                        // filters). A row is added only when the count runs past the existing
                        // rows, and the line is written to the last row.
                        if (FilterStatus.SortRows.Count < sc)
                            addSortRow();
                        FilterStatus.SortRows[FilterStatus.SortRows.Count - 1].SetFromFileText(row);
                    }
                    else
                    {
                        fc++;
                        if (FilterStatus.FilterRows.Count < fc)
                            addFilterRow(false);
                        FilterStatus.FilterRows[FilterStatus.FilterRows.Count - 1].SetFromFileText(row);
                    }

                }

            }
        }

        /// <summary>
        /// Add another row of filter selectors when the user clicks the "Add Column Condition" button
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void addFilterRow_click(Object s, EventArgs e)
        {
            // gs rev 4.4
            addFilterRow();
        }

        // rev 1.3
        /// <summary>
        /// Handler for when the "Sort" button is clicked
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void addSortRow_click(Object s, EventArgs e)
        {
            // gs rev 4.4
            addSortRow();
        }

        /// <summary>
        /// When the "-" button is pressed, wipe its row from the list
        /// </summary>
        /// <param name="row"></param>
        internal void RemoveRow_Click(FilterRow row)
        {
            FilterStatus.KillRow(row);
        }

        internal void ShiftUp(FilterRow r)
        {
            r.ShiftUp(rowHeight);
        }

        internal void ShiftDown(FilterRow r)
        {
            r.ShiftDown(rowHeight);
        }

        internal void ShiftUp(SortRow r)
        {
            r.ShiftUp(rowHeight);
        }

        internal void ShiftDown(SortRow r)
        {
            r.ShiftDown(rowHeight);
        }

        /// <summary>
        /// A row has been deleted (by the delete row button) so the next row comes up
        /// </summary>
        internal void RemovedFilterRow()
        {
            // rootF always points at the next free slot, so each deletion pulls it up by one row.
            rootF.Y -= rowHeight;
            FilterStatus.Validate(fType);
        }

        /// <summary>
        /// A sort row has been removed (by the delete row button) so the next row comes up
        /// </summary>
        internal void RemovedSortRow()
        {
            // rootS is kept at the next free sort slot in the same way.
            rootS.Y -= rowHeight;
            FilterStatus.Validate(fType);
        }

        /// <summary>
        /// Cancel out of the dialog without saving
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void btnCancel_click(Object s, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Save the filter if possible
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void buttonOk_Click(Object s, EventArgs e)
        {
            if (FilterStatus.FilterRows.Count > 1)
            {
                FilterRow tmpRow, prevRow;
                for (int i = 1; i < FilterStatus.FilterRows.Count; i++)
                {
                    prevRow = FilterStatus.FilterRows[i - 1];
                    tmpRow = FilterStatus.FilterRows[i];

                    // This looks for adjacent rows ANDed together that test the same column for
                    // equality with different values, since such a pair can never both match.
                    bool conditionIsAnd = prevRow.oper.Text.ToUpper() == "AND";
                    bool testIsEquals = tmpRow.tests.Text.ToUpper() == "EQUALS" && prevRow.tests.Text.ToUpper() == "EQUALS";
                    bool sameColumnName = tmpRow.fields.Text == prevRow.fields.Text;
                    bool differentValue = tmpRow.values.Text != prevRow.values.Text;
                    if (conditionIsAnd && testIsEquals && sameColumnName && differentValue)
                    {
                        int answer = DRANERELMsg.ShowTwoButton(DRANERELStrings.GetResourceString(Filter.ColumnConflict, tmpRow.fields.Text), PropertyStr.Yes, PropertyStr.No, MessageBoxIcon.Exclamation);
                        // Answer 1 keeps the dialog open for editing. Any other answer goes on to
                        // save, and only the first conflict is reported.
                        if (answer == 1)
                            return;
                        break;
                    }
                }
            }
            bool noSave = true;
            try
            {
                // list of the filter rows followed by the sort rows
                List<string> rows = new List<string>();
                foreach (FilterRow f in FilterStatus.FilterRows)
                {
                    // Empty rows are not saved. Filter rows are written before sort rows, and
                    // readFilter relies on the "|SO|" marker rather than on this order.
                    if (!f.IsEmpty())
                        rows.Add(f.FileText());
                }
                foreach (SortRow f in FilterStatus.SortRows)
                {
                    if (!f.IsEmpty())
                        rows.Add(f.FileText());
                }                    
                filterManager.Upsert(filterName, fType, rows);
                // This is reached only if Upsert returned. Any exception leaves noSave true, so
                // the dialog closes with Abort after the message.
                noSave = false;
            }
            catch (Exception)
            {
            }
            if (noSave)
            {
                //  gs rev 4.5
                // "Unable to save filter {0}"
                DRANERELMsg.Show(DRANERELStrings.GetResourceString(Properties.Resources.UnableToSave, filterName));
                DialogResult = DialogResult.Abort;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
            Close();
        }

        /// <summary>
        /// The right pic shows if the Save will succeed
        /// </summary>
        /// <param name="ok">set picture to correct mark</param>
        public void UpdatePic(bool ok)
        {
            // OK is enabled only while the filter validates, so an invalid filter cannot be saved.
            imgCheck.Visible = ok;
            imgX.Visible = !ok;
            btnOk.Enabled = ok;
        }

        /// <summary>
        /// text box shows the mysql equivalent when possible
        /// </summary>
        /// <param name="s">the SQL string</param>
        public void UpdateSQL(string s)
        {
            txtSQL.Text = s;
        }

        /// <summary>
        /// Add a row of selection controls for filter rows
        /// </summary>
        private void addFilterRow(bool scrollControlIntoView = true)
        {
            // gs rev 4.4

            pnlMain.VerticalScroll.Value = 0; // prevent build up of bad locations
            int position = -1;
            Point newLoc = rootF;

            // if the ctrl key is down try to insert above the current row
            if (Control.ModifierKeys == Keys.Control && lastFilterControl != null)
            {
                // With Ctrl held, the new row is inserted above the row owning the last
                // right-clicked control. If that control belongs to no row, the new row is
                // appended instead.
                FilterRow sR = FilterStatus.RowOfControl(lastFilterControl, FilterStatus.FilterRows);
                if (sR != null)
                {
                    newLoc = sR.Location();
                    int k = -1;
                    foreach (FilterRow r in FilterStatus.FilterRows)
                    {
                        k++;
                        if (r == sR)
                            position = k;
                        // From the target row onward, every row moves down one slot and its index
                        // grows by one. The new row then takes the target's old location and
                        // index.
                        if (position > -1)
                        {
                            FilterStatus.ShiftDown(r);
                            r.RowIndex += 1;
                        }
                    }
                }
            }
            else
            {
                if (FilterStatus.FilterRows.Count > 0)
                {
                    // When appending, the new row is placed one rowHeight below the current last
                    // row rather than at rootF.
                    newLoc.Y = FilterStatus.FilterRows[FilterStatus.FilterRows.Count - 1].fields.Location.Y + rowHeight;
                }
            }

            FilterRow r1 = new FilterRow(pnlMain, newLoc, fType);
            r1.CheckedListViewDlg_OKClick += filterRow_CheckedListViewDlgOK;

            if (position > -1)
            {
                r1.oper.Visible = true;
                FilterStatus.FilterRows.Insert(position, r1);
                r1.RowIndex = position;
            }
            else
            {
                if (FilterStatus.FilterRows.Count > 0)
                {
                    // The previous last row now joins to the new row. Its operator is therefore
                    // shown, enabled, placed beside it, and defaulted to the first entry if
                    // nothing is chosen.
                    int ctr = FilterStatus.FilterRows.Count - 1;
                    FilterStatus.FilterRows[ctr].oper.Visible = true;
                    FilterStatus.FilterRows[ctr].oper.Enabled = true;
                    FilterStatus.FilterRows[ctr].oper.Location = new Point(FilterStatus.FilterRows[ctr].oper.Location.X, FilterStatus.FilterRows[ctr].fields.Location.Y + FilterStatus.FilterRows[ctr].oper.Height / 2);
                    if (FilterStatus.FilterRows[ctr].oper.SelectedIndex == -1)
                        FilterStatus.FilterRows[ctr].oper.SelectedIndex = 0;
                }
                FilterStatus.FilterRows.Add(r1);
                r1.RowIndex = FilterStatus.FilterRows.Count - 1;
            }
            FilterStatus.SetFilterRowsTabOrder();
            if (scrollControlIntoView)
            {
                pnlMain.ScrollControlIntoView(r1.fields);
            }
            // rootF moves on after every add, including Ctrl-inserts, and moves back in
            // RemovedFilterRow.
            rootF.Y += rowHeight;
        }

        private void insertFilterRow(int rowIndex)
        {
            pnlMain.VerticalScroll.Value = 0; // prevent build up of bad locations

            Point newLoc = rootF;

            if (FilterStatus.FilterRows.Count > 0)
            {
                // The new row goes one rowHeight below the row before it. rowIndex is always above
                // the start index here, so rowIndex - 1 is at least 0.
                newLoc.Y = FilterStatus.FilterRows[rowIndex - 1].fields.Location.Y + rowHeight;
            }

            FilterRow r1 = new FilterRow(pnlMain, newLoc, fType);
            r1.CheckedListViewDlg_OKClick += filterRow_CheckedListViewDlgOK;

            r1.oper.Visible = true;
            FilterStatus.FilterRows.Insert(rowIndex, r1);

            r1.RowIndex = rowIndex;

            // rootF advances for each inserted row so that later appends stay below it.
            rootF.Y += rowHeight;
        }

        private void filterRow_CheckedListViewDlgOK(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            int rowIndex = ((FilterRow)sender).RowIndex;
            object fieldIndex = 0;
            int testIndex = 0;
            // Layout is suspended while many rows are moved and inserted, and resumed before
            // scrolling to the last one.
            pnlMain.SuspendLayout();
            if (rowIndex == -1)
                rowIndex = 0;  // -1 means no rows exist.
            int startIndex = rowIndex;
            CheckedListViewOKEventArgs checkedListBoxOKEventArgs = (CheckedListViewOKEventArgs)e;
            // Make room first. Rows below the start row move down by one slot for each selected
            // value after the first, so the inserted rows land in the gap.
            shiftRowsDown(startIndex, checkedListBoxOKEventArgs.TraceValuesSelected.Count);
            foreach (object value in checkedListBoxOKEventArgs.TraceValuesSelected)
            {
                FilterRow row;

                // The first value reuses the row that opened the list dialog. Every later value
                // gets a new row inserted at its index.
                if (rowIndex != startIndex)
                {
                    insertFilterRow(rowIndex);
                    row = FilterStatus.FilterRows[rowIndex];
                }
                else
                {
                    // existing new row
                    row = FilterStatus.FilterRows[rowIndex];

                    row.oper.Visible = true;
                    row.oper.Enabled = true;
                    row.oper.Location = new Point(row.oper.Location.X, row.fields.Location.Y + 10);
                    // fieldIndex and testIndex are read only here, on the first pass, and are then
                    // reused for every inserted row. The loop therefore depends on the start row
                    // being visited first.
                    row.GetSelectedItems(checkedListBoxOKEventArgs.FieldSelected, checkedListBoxOKEventArgs.TestSelected, out fieldIndex, out testIndex);
                }

                // The two flags mark the first and the last value of the selection. With a single
                // value both are true.
                row.SetFromSelectedValues(fieldIndex,testIndex, value, rowIndex == startIndex, rowIndex - startIndex == checkedListBoxOKEventArgs.TraceValuesSelected.Count - 1);
                rowIndex++;
            }

            // If the last filled row is also the final row of the filter, its operator is hidden
            // because nothing follows it.
            if (rowIndex == FilterStatus.FilterRows.Count)
                FilterStatus.FilterRows[rowIndex - 1].oper.Visible = false;
            FilterStatus.SetFilterRowsTabOrder();
            pnlMain.ResumeLayout();
            pnlMain.ScrollControlIntoView(FilterStatus.FilterRows[rowIndex - 1].fields);
            Cursor = Cursors.Default;
        }

        private void shiftRowsDown(int startIndex, int traceCount)
        {
            int lastIndex = FilterStatus.FilterRows.Count - 1;
            for (int i = lastIndex; i > startIndex; i--)
            {
                // Each row is moved traceCount - 1 times, because the start row itself takes the
                // first value. With one value selected, nothing moves.
                for(int j=0; j<traceCount-1; j++)
                    FilterStatus.FilterRows[i].ShiftDown(rowHeight);
                // This works out to i + traceCount - 1. For example, with 5 rows (lastIndex 4),
                // start 1 and 3 values, row 4 becomes 6 and row 2 becomes 4.
                FilterStatus.FilterRows[i].RowIndex = lastIndex + traceCount - (lastIndex + 1 - i);
            }
        }



        // rev 1.3
        /// <summary>
        /// Add a sort row of selection controls and set the root pt
        /// </summary>
        private void addSortRow()
        {
            pnlSort.VerticalScroll.Value = 0; // prevent build up of bad locations
            int position = -1;
            Point newLoc = rootS;
            // As with filter rows, Ctrl inserts above the row holding the last chosen sort
            // control. Rows from that one onward are moved down a slot.
            if (Control.ModifierKeys == Keys.Control && lastFilterControl != null)
            {
                SortRow sR = FilterStatus.RowOfControl(lastSortControl, FilterStatus.SortRows);
                if (sR != null)
                {
                    newLoc = sR.Location();
                    int k = -1;
                    foreach (SortRow r in FilterStatus.SortRows)
                    {
                        k++;
                        if (r == sR)
                            position = k;
                        if (position > -1)
                        {
                            FilterStatus.ShiftDown(r);
                        }
                    }
                }
            }
            SortRow r1 = new SortRow(pnlSort, newLoc, fType);
            if (position > -1)
                FilterStatus.SortRows.Insert(position, r1);
            else
                FilterStatus.SortRows.Add(r1);
            FilterStatus.SetSortRowsTabOrder();
            pnlSort.ScrollControlIntoView(r1.fields);
            rootS.Y += rowHeight;
        }

        /// <summary>
        /// Add the text to the statusstrip
        /// </summary>
        /// <param name="str"></param>
        public void SetStatusText(string str)
        {
            statusStrip.Items[0].Text = str;
        }

        private void FilterEditDlg_Shown(object sender, EventArgs e)
        {
            // After showing the dialog we need to update field values that got a -- for this value by the FilterStatus constructor.
            foreach (FilterRow fr in FilterStatus.FilterRows)
            {
                // Tag holds a value that was deferred until the form is shown. It is applied only
                // when the box is still blank.
                if (fr.values.Tag != null)  // Not all of these are always updated.
                {
                    if (fr.values.Text.Length == 0)
                    {
                        fr.values.Text = fr.values.Tag.ToString();
                    }
                    // Clearing Tag makes this one-shot, even for rows whose text was already set.
                    fr.values.Tag = null;  // So we won't do this again.
                }
            }
        }



        public void SetLastFilterControl(Control control)
        {
            lastFilterControl = control;
        }

        public void SetLastSortControl(Control control)
        {
            lastSortControl = control;
        }

        public bool LoadError()
        {
            return loadError;
        }

        private void btn_BuildMultiRowFilter_Click(object sender, EventArgs e)
        {
            FilterRow test_Row = FilterStatus.RowOfControl(lastFilterControl, FilterStatus.FilterRows);
            test_Row.BuildMultRowFilter(checkbox_ShowExistingDTValues.Checked);
        }

        /// <summary>
        /// If the user checks the "Show Existing Data Table Values" checkbox, this checkbox is aligned with the combobox view and
        /// then the existing data table values are shown/selected.
        /// If the user unchecks the "Show Existing Data Table Values" checkbox, this checkbox is aligned with the listbox view and
        /// then the trace file selection are shown.  (Only the files that contain the selected parameters.)
        /// If doNotUpdate is true, then the show existing data table values checkbox is not updated.
        /// If no row is selected (lastFilterControl is null, this routine immediately returns.
        /// </summary>
        private void checkbox_ShowExistingDTValues_CheckedChanged(object sender, EventArgs e)
        {
            // This is set by SetShowExistingValuesCheckBox, so that syncing the checkbox from a
            // row does not fire this handler back into that row.
            if (doNotUpdateExistingValues)
                return;

            FilterRow test_Row = FilterStatus.RowOfControl(lastFilterControl, FilterStatus.FilterRows);
            // With no right-clicked row there is nothing to switch, so the change is ignored.
            if (test_Row == null)
                return;
            if (checkbox_ShowExistingDTValues.Checked)
            {
                test_Row.ShowExistingDTValues();
                test_Row.ExistingDTValuesShown = true;
            }
            else
            {
                test_Row.ShowTraceList();
                test_Row.ExistingDTValuesShown = false;
            }
        }

        internal void SetBuildMultiRowFilterBtnEnabled(bool enableBuildMultiRowFilter)
        {
            btn_BuildMultiRowFilter.Enabled = enableBuildMultiRowFilter;
        }

        internal void SetShowExistingValuesCheckBox(bool existingDTValuesShown)
        {
            // Setting Checked raises CheckedChanged. The flag makes the handler skip the row
            // update during this programmatic change.
            doNotUpdateExistingValues = true;
            checkbox_ShowExistingDTValues.Checked = existingDTValuesShown;
            doNotUpdateExistingValues = false;
        }

        internal void SetShowExistingValuesEnabled(bool enableExistingDTValuesCheckBox)
        {
            checkbox_ShowExistingDTValues.Enabled = enableExistingDTValuesCheckBox;
        }
    }
}
