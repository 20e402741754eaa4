/*
 * Shows the items of one report type in a read-only, single-select grid and lets the user filter
 * it, select from it and open an item. LoadReport stores the type, lays out the columns and calls
 * Refresh. Refresh rebuilds fullList from Main.Report (or the priority list) and reapplies the
 * last search, which fills partialList and rebuilds the grid rows. The selection is kept by name
 * across each rebuild. Double-click or Enter raises OnItemClick with the selected name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public class DRANERELReportViewer : UserControl
    {
        /// <summary>
        /// These strings must equal the Name given to each column in InitializeComponent, because
        /// every column lookup goes through dgView.Columns[name].
        /// </summary>
        public const string NameCol = "nameCol";
        public const string LastEditedCol = "lastEditedCol";
        public const string LastEditedByCol = "lastEditedByCol";
        public const string LastUsedCol = "lastUsedCol";
        public const string DynamicOrStaticCol = "dynamicOrStatic";

        /// <summary>
        /// Text written into the Dynamic/Static column for each row.
        /// </summary>
        public const string Dynamic = "Dynamic";
        public const string Static = "Static";


        /// <summary>
        /// Chooses both the column layout in OnResize and the data source in loadFullList.
        /// </summary>
        private DRANERELReportType rptType;
        /// <summary>
        /// Every row candidate for the current report type, before filtering.
        /// </summary>
        private List<object> fullList;
        /// <summary>
        /// The subset of fullList that matches searchStr; this is what the grid shows.
        /// </summary>
        private List<object> partialList;
        /// <summary>
        /// Data collection items, used only to mark rows as Dynamic. loadFullList assigns it only
        /// for Retrievables and DataCollection reports, so for other types it keeps whatever an
        /// earlier load left, or null.
        /// </summary>
        private List<object> dynamicList;
        /// <summary>
        /// The last trimmed search text, or null when unfiltered; Refresh reapplies it so a reload
        /// keeps the filter.
        /// </summary>
        private string searchStr = null;

        //===================================================================================

        public DRANERELReportViewer()
        {
            InitializeComponent();

            // Read only in OnResize, so a later change takes effect on the next resize or
            // LoadReport.
            ShowLastEdited = true;
            ShowLastEditedBy = true;

            dgView.Columns[NameCol].ValueType = typeof(string);
            dgView.Columns[LastEditedCol].ValueType = typeof(DateTime?);
            dgView.Columns[LastEditedByCol].ValueType = typeof(string);
            dgView.Columns[LastUsedCol].ValueType = typeof(DateTime?);
            dgView.Columns[DynamicOrStaticCol].ValueType = typeof(string);
        }

        public DRANERELReportViewer(DRANERELReportType type)
            : this()
        {
            LoadReport(type);
        }

        public void LoadReport(DRANERELReportType type)
        {
            rptType = type;
            // Lays out the columns for the new type before the rows are loaded.
            OnResize(null);
            Refresh();
        }

        public void AutoSizeColumns()
        {
            dgView.Columns[0].MinimumWidth = dgView.Columns[0].Width;
            dgView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        }

        public void Refresh()
        {
            loadFullList();
            loadListView();
        }

        /// <summary>
        /// Used only in the default (non-Retrievables, non-DataCollection) layout.
        /// </summary>
        public bool ShowLastEdited { get; set; }
        public bool ShowLastEditedBy { get; set; }

        //===================================================================================

        protected override void OnResize(EventArgs e)
        {
            // The 25 pixels are held back from the grid width before it is shared out. Example: a
            // 475-pixel grid gives width 450, so each 2/9 share is 100.
            int width = dgView.Width - 25;
            // Every call first resets these four widths. That keeps the += adjustments below from
            // piling up over repeated resizes.
            dgView.Columns[LastEditedCol].Width = (int)(width * (2.0 / 9.0));
            dgView.Columns[LastEditedByCol].Width = (int)(width * (2.0 / 9.0));
            dgView.Columns[LastUsedCol].Width = (int)(width * (2.0 / 9.0));
            dgView.Columns[DynamicOrStaticCol].Width = (int)(width * (2.0 / 9.0));

            if (rptType == DRANERELReportType.RetrievablesReport)
            {
                // With width 450, the name column gets 337 and Dynamic/Static gets 112.
                dgView.Columns[NameCol].Width = (int)(width * 0.75);
                dgView.Columns[DynamicOrStaticCol].Width = (int)(width * 0.25);
                dgView.Columns[LastEditedCol].Visible = false;
                dgView.Columns[LastEditedByCol].Visible = false;
                dgView.Columns[LastUsedCol].Visible = false;
                dgView.Columns[DynamicOrStaticCol].Visible = true;
            }
            else if (rptType == DRANERELReportType.DataCollectionReport)
            {
                // With width 450 this gives 270 / 90 / 90.
                dgView.Columns[NameCol].Width = (int)(width * 0.6);
                dgView.Columns[LastUsedCol].Width = (int)(width * 0.2);
                dgView.Columns[DynamicOrStaticCol].Width = (int)(width * 0.2);
                dgView.Columns[LastEditedCol].Visible = false;
                dgView.Columns[LastEditedByCol].Visible = false;
                dgView.Columns[LastUsedCol].Visible = true;
                dgView.Columns[DynamicOrStaticCol].Visible = true;
            }
            else
            {
                // Name takes 3/9 and the other three columns take 2/9 each, so together they fill
                // the width. A hidden column's share moves to the name column and, for Last Edited
                // By, partly to Last Used. With width 450: name 150, plus 100 if Last Edited is
                // hidden, plus 75 if Last Edited By is hidden, while Last Used grows from 100 to
                // 125.
                dgView.Columns[NameCol].Width = width / 3;
                dgView.Columns[LastEditedCol].Visible = ShowLastEdited;
                if (!ShowLastEdited)
                {
                    dgView.Columns[NameCol].Width += (int)(width * (2.0 / 9.0));
                }
                dgView.Columns[LastEditedByCol].Visible = ShowLastEditedBy;
                if (!ShowLastEditedBy)
                {
                    dgView.Columns[NameCol].Width += (int)(width * (1.5 / 9.0));
                    dgView.Columns[LastUsedCol].Width += (int)(width * (0.5 / 9.0));
                }
                dgView.Columns[LastUsedCol].Visible = true;
                dgView.Columns[DynamicOrStaticCol].Visible = false;
            }
        }

        /// <summary>
        /// Matches on the item's Name. It returns false whenever dynamicList is null.
        /// </summary>
        public bool ItemIsDynamic(string selectedItem)
        {
            // Every entry in dynamicList must be a DRANERELReport.Item, or this cast throws.
            if (dynamicList != null && (from x in dynamicList.Select(x => (DRANERELReport.Item)x) select x.Name).Contains(selectedItem))
            {
                return true;
            }
            return false;
        }

        private void loadFullList()
        {
            fullList = new List<object>();
            DRANERELReport report = Main.Report;
            if (rptType == DRANERELReportType.RetrievablesReport || rptType == DRANERELReportType.DataCollectionReport)
            {
                // The data collection items are both the Dynamic reference list and part of the
                // DataCollection view.
                dynamicList = report.GetItems(DRANERELReportType.DataCollectionReport).Cast<object>().ToList();
                if (rptType == DRANERELReportType.DataCollectionReport)
                {
                    fullList = dynamicList.Concat(report.GetItems(DRANERELReportType.Inspections)).Cast<object>().ToList();
                }
                else
                {
                    // Here the entries need not be DRANERELReport.Item. loadListView casts any
                    // such entry to string, so this list must hold strings.
                    fullList = DRANERELPriority.GetDesktopPriList(Main.ADO(), Main.Config(), Main.User().UserValue(UserItem.PriBoard)).Cast<object>().ToList();
                }
            }
            else
            {
                fullList = report.GetItems(rptType).Cast<object>().ToList();
            }

            // Reapplies the stored filter. This fills partialList and rebuilds the grid.
            Search(searchStr);
        }

        private void loadListView()
        {
            dgView.Rows.Clear();
            // Rows are sorted by ToString, not by the Name column.
            foreach (var item in partialList.OrderBy(x => x.ToString()))
            {
                if (item is DRANERELReport.Item)
                {
                    DRANERELReport.Item reportItem = item as DRANERELReport.Item;
                    // Values are added in column order: name, last edit, editor, last used,
                    // Dynamic/Static.
                    List<object> values = new List<object>();
                    values.Add(reportItem.Name);
                    values.Add(reportItem.LastEdit);
                    values.Add(reportItem.LastEditBy);
                    values.Add(reportItem.LastUsed);
                    if (ItemIsDynamic(reportItem.Name))
                    {
                        values.Add(Dynamic);
                    }
                    else
                    {
                        values.Add(Static);
                    }

                    dgView.Rows.Add(values.ToArray());
                }
                else
                {
                    // A plain entry fills only the name (cell 0) and the Dynamic/Static cell (cell
                    // 4). The three middle cells stay null and show blank.
                    var values = new object[5];
                    values.SetValue(item, 0);
                    if (ItemIsDynamic((string)item))
                    {
                        values.SetValue(Dynamic, 4);
                    }
                    else
                    {
                        values.SetValue(Static, 4);
                    }
                    dgView.Rows.Add(values);
                }
            }

            // The first row is selected only if some row is already selected after the rebuild. An
            // empty selection stays empty.
            if (dgView.SelectedRows.Count > 0)
            {
                dgView.Rows[0].Selected = true;
            }
        }

        /// <summary>
        /// Needs dynamicList to exist, which takes a prior Retrievables or DataCollection load. The
        /// grid is not rebuilt here, so existing rows keep their Dynamic/Static text until the next
        /// Search or Refresh.
        /// </summary>
        public void AddToDynamicList(DRANERELReport.Item item)
        {
            dynamicList.Add(item);
        }

        /// <summary>
        /// Clears the selection first, so an index outside the row range leaves nothing selected. A
        /// match is also scrolled to the top of the view.
        /// </summary>
        public void SelectIndex(int index)
        {
            dgView.ClearSelection();
            int rowAt = 0;
            foreach (DataGridViewRow row in dgView.Rows)
            {
                if (rowAt == index)
                {
                    dgView.FirstDisplayedScrollingRowIndex = row.Index;
                    row.Selected = true;
                }
                rowAt++;
            }
        }

        /// <summary>
        /// A null or empty name returns early and keeps the current selection. A name not in
        /// partialList leaves the selection cleared.
        /// </summary>
        public void SelectItem(string inspectName)
        {
            if (string.IsNullOrEmpty(inspectName))
            {
                return;
            }

            dgView.ClearSelection();

            var findList = from item in partialList where item.ToString() == inspectName select item;
            var inspect = findList.FirstOrDefault();

            if (inspect != null)
            {
                foreach (DataGridViewRow row in dgView.Rows)
                {
                    if (row.Cells[0].Value.ToString() == inspect.ToString())
                    {
                        dgView.FirstDisplayedScrollingRowIndex = row.Index;
                        row.Selected = true;
                    }
                }
            }

        }

        /// <summary>
        /// Returns the grid position of the first selected row, or -1 when none is selected.
        /// </summary>
        public int GetSelectedIndex()
        {
            int rowAt = 0;
            foreach (DataGridViewRow row in dgView.Rows)
            {
                if (row.Selected)
                {
                    return rowAt;
                }
                rowAt++;
            }
            return -1;
        }

        /// <summary>
        /// Returns the trimmed text of the name cell, or null when nothing is selected.
        /// </summary>
        public string GetSelectedItem()
        {
            if (dgView.SelectedRows.Count > 0)
            {
                return dgView.SelectedRows[0].Cells[0].Value.ToString().Trim();
            }
            return null;
        }

        public void Search(string text)
        {
            // Needs fullList, so it can only run after LoadReport or Refresh has loaded the data.
            if (string.IsNullOrEmpty(text))
            {
                partialList = fullList.ToList();
                searchStr = null;
            }
            else
            {
                text = text.Trim();
                searchStr = text;
                // Matches a case-insensitive substring of ToString. For example, " ab " becomes
                // "AB" and matches "Tab Summary".
                partialList = (from item in fullList where item.ToString().ToUpper().Contains(text.ToUpper()) select item).ToList();
            }
            // The name is captured before the rows are cleared and reselected afterwards. If the
            // filter removed it, nothing is selected.
            string oldSelect = GetSelectedItem();
            loadListView();
            SelectItem(oldSelect);
        }


        public delegate void ReportItemClickHandler(string name);
        public event ReportItemClickHandler OnItemClick;

        //===================================================================================

        private void dgView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Row index -1 is the header row.
            if (e.RowIndex == -1)  //click on column name
            {
                return;
            }
            else if (OnItemClick != null)
            {
                OnItemClick(GetSelectedItem());
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter is always consumed, even with no subscriber, so it is not passed on for the
            // grid's own handling.
            if (keyData.Equals(Keys.Return))
            {
                if (OnItemClick != null)
                {
                    OnItemClick(GetSelectedItem());
                }

                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void dgView_Resize(object sender, EventArgs e)
        {
            OnResize(null);
        }

        private void dgView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Jump-to-letter search. It starts below the selected row and wraps to the top,
            // skipping the selected row itself. Example: with row 3 selected and "b" typed, rows 4
            // onward are checked, then rows 0 to 2. With no selection the scan starts at row 1.
            int index = 0;
            if (dgView.SelectedRows.Count > 0)
            {
                index = dgView.SelectedRows[0].Index;
            }

            for (int rowAt = index + 1; rowAt < dgView.Rows.Count; rowAt++)
            {
                if (dgView.Rows[rowAt].Cells[0].Value.ToString().Length > 0 && dgView.Rows[rowAt].Cells[0].Value.ToString().ToUpper().Substring(0, 1) == e.KeyChar.ToString().ToUpper())
                {
                    dgView.Rows[rowAt].Selected = true;
                    dgView.CurrentCell = dgView.Rows[rowAt].Cells[0];
                    return;
                }
            }
            for (int rowAt = 0; rowAt < index; rowAt++)
            {
                if (dgView.Rows[rowAt].Cells[0].Value.ToString().Length > 0 && dgView.Rows[rowAt].Cells[0].Value.ToString().ToUpper().Substring(0, 1) == e.KeyChar.ToString().ToUpper())
                {
                    dgView.Rows[rowAt].Selected = true;
                    dgView.CurrentCell = dgView.Rows[rowAt].Cells[0];
                    return;
                }
            }
        }

        private void dgView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // AutoSizeColumns switches column 0 to AllCells. The first width change it causes
            // freezes that width and turns autosizing off, so the user can resize the column
            // afterwards. Checking the mode first stops the reset width from re-entering this
            // branch.
            if (e.Column.Index == 0 && dgView.Columns[0].AutoSizeMode == DataGridViewAutoSizeColumnMode.AllCells)
            {
                int width = dgView.Columns[0].Width;
                dgView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgView.Columns[0].Width = width;
            }
        }

        //===================================================================================

        private DataGridView dgView;
        private DataGridViewTextBoxColumn nameCol;
        private DataGridViewTextBoxColumn lastEditedCol;
        private DataGridViewTextBoxColumn lastEditedByCol;
        private DataGridViewTextBoxColumn lastUsedCol;
        private DataGridViewTextBoxColumn dynamicOrStaticCol;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the AddRange columns fixes the cell indices used in loadListView and the
        /// Columns[0] references. The date columns use the "d" format and a null NullValue, so a
        /// null DateTime? shows as an empty cell.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle lastEditedStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle lastUsedStyle = new DataGridViewCellStyle();
            this.dgView = new DataGridView();
            this.nameCol = new DataGridViewTextBoxColumn();
            this.lastEditedCol = new DataGridViewTextBoxColumn();
            this.lastEditedByCol = new DataGridViewTextBoxColumn();
            this.lastUsedCol = new DataGridViewTextBoxColumn();
            this.dynamicOrStaticCol = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this.dgView).BeginInit();
            this.SuspendLayout();
            // 
            // dgView
            // 
            this.dgView.AllowUserToAddRows = false;
            this.dgView.AllowUserToDeleteRows = false;
            this.dgView.AllowUserToResizeRows = false;
            this.dgView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgView.Columns.AddRange(new DataGridViewColumn[] {
                this.nameCol,
                this.lastEditedCol,
                this.lastEditedByCol,
                this.lastUsedCol,
                this.dynamicOrStaticCol});
            this.dgView.Dock = DockStyle.Fill;
            this.dgView.Location = new Point(0, 0);
            this.dgView.MultiSelect = false;
            this.dgView.Name = "dgView";
            this.dgView.ReadOnly = true;
            this.dgView.RowHeadersVisible = false;
            this.dgView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgView.Size = new Size(500, 314);
            this.dgView.TabIndex = 0;
            this.dgView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgView_CellMouseDoubleClick);
            this.dgView.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.dgView_ColumnWidthChanged);
            this.dgView.KeyPress += new KeyPressEventHandler(this.dgView_KeyPress);
            this.dgView.Resize += new EventHandler(this.dgView_Resize);
            // 
            // nameCol
            // 
            this.nameCol.HeaderText = "Name";
            this.nameCol.Name = NameCol;
            this.nameCol.ReadOnly = true;
            this.nameCol.Width = 170;
            // 
            // lastEditedCol
            // 
            lastEditedStyle.Format = "d";
            lastEditedStyle.NullValue = null;
            this.lastEditedCol.DefaultCellStyle = lastEditedStyle;
            this.lastEditedCol.HeaderText = "Last Edited";
            this.lastEditedCol.Name = LastEditedCol;
            this.lastEditedCol.ReadOnly = true;
            // 
            // lastEditedByCol
            // 
            this.lastEditedByCol.HeaderText = "Last Edited By";
            this.lastEditedByCol.Name = LastEditedByCol;
            this.lastEditedByCol.ReadOnly = true;
            this.lastEditedByCol.Width = 125;
            // 
            // dynamicOrStaticCol
            // 
            this.dynamicOrStaticCol.HeaderText = "Dynamic/Static";
            this.dynamicOrStaticCol.Name = DynamicOrStaticCol;
            this.dynamicOrStaticCol.ReadOnly = true;
            this.dynamicOrStaticCol.Width = 125;
            // 
            // lastUsedCol
            // 
            lastUsedStyle.Format = "d";
            lastUsedStyle.NullValue = null;
            this.lastUsedCol.DefaultCellStyle = lastUsedStyle;
            this.lastUsedCol.HeaderText = "Last Used";
            this.lastUsedCol.Name = LastUsedCol;
            this.lastUsedCol.ReadOnly = true;
            // 
            // DRANERELReportViewer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgView);
            this.Name = "DRANERELReportViewer";
            this.Size = new Size(500, 314);
            ((ISupportInitialize)this.dgView).EndInit();
            this.ResumeLayout(false);
        }
    }
}
