/*
 * A modal dialog that lets the user pick one or more saved filters of one filter type from a list,
 * or build a one-line quick filter from a traceability field, a test and a value. The constructors
 * fill the list and combo boxes through fillList, then preselect from the caller's string or
 * strings; a string wrapped in braces is parsed back into the quick-filter controls by
 * setQuickFilter. After OK, the caller reads Selected(), which returns a braced expression, the
 * selected list item or the selected-items collection, and reads MultipleFilterMode() for how
 * several filters combine. The New, Copy, Edit and Delete buttons open other dialogs and keep the
 * list sorted with the all-data entry first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using JalleRio.Retrieval;
using JalleRio;

namespace JalleRio
{
    /// <summary>
    /// Provides dialog box for selecting a filter by name.
    /// </summary>
    public class FilterDlg : System.Windows.Forms.Form
	{
        /// <summary>
        /// Test value that marks a sort quick filter; setQuickFilter matches "{" plus this text as
        /// a prefix and uses its length in substring arithmetic, so changing the text changes
        /// parsing.
        /// </summary>
        private const string orderBy = "Order By";
        private FilterType filterType;
        private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblList;
		private System.Windows.Forms.ListBox lstX;
		private System.Windows.Forms.CheckBox chkQuick;
		private System.Windows.Forms.Panel pnlList;
		private System.Windows.Forms.Panel pnlQuick;
		private System.Windows.Forms.ComboBox cboValue;
		private System.Windows.Forms.ComboBox cboTest;
		private System.Windows.Forms.ComboBox cboTrace;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Label lblQuickTrace;
		private System.Windows.Forms.Label lblQuickValue;
		private System.Windows.Forms.Label lblQuickTest;
		private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.CheckBox chkCombineFilters;
        private ToolTip toolTip1;
        /// <summary>
        /// Set from the editing argument; when true, OK refuses more than one selected filter
        /// unless Combine is checked.
        /// </summary>
        private bool checkCombined = false;
        /// <summary>
        /// Only when true does toggling Combine switch the list between single and multiple
        /// selection.
        /// </summary>
        private bool dashboardRetr = false;
        /// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;

        HSIADO ado;
        HSICfg cfg;
        HSIHIL hil;
        IFilterManager filterManager;

        /// <summary>
        /// InitializeComponent must run first to create the controls, and the services must be
        /// stored before fillList, which reads filterManager, cfg and hil.
        /// </summary>
        private FilterDlg(HSIADO ado, HSICfg cfg, HSIHIL hil, IFilterManager filterManager, FilterType filterType)
		{
            InitializeComponent();
            this.ado = ado;
            this.cfg = cfg;
            this.hil = hil;
            this.filterManager = filterManager;
            this.filterType = filterType;
            fillList();
        }

        /// <summary>
        /// Single-selection constructor; an empty prompt or title keeps the designer text.
        /// </summary>
        public FilterDlg(HSIADO ado, HSICfg cfg, HSIHIL hil, IFilterManager filterManager, FilterType filterType, string prompt, string title, string selected)
            : this (ado, cfg, hil, filterManager, filterType)
        {
            if (prompt.Length > 0) { lblList.Text = prompt; }
            if (title.Length > 0) { Text = title; }
            selectItem(selected);
            // This runs after selectItem, so for Events and Notes a braced selection that checked
            // the quick option is unchecked again and the list panel is shown.
            if (this.filterType == FilterType.Events || this.filterType == FilterType.Notes)
            {
                chkQuick.Checked = false;
                chkQuick.Visible = false;
            }
        }

        /// <summary>
        /// Multiple-selection constructor; empty prompt and title fall back to resource captions.
        /// </summary>
        public FilterDlg(HSIADO ado, HSICfg cfg, HSIHIL hil, IFilterManager filterManager, FilterType filterType, string prompt, string title, List<string> selected,
                                   MultFilterMode mode, bool editing, bool dashboardRetr = false)
            : this (ado, cfg, hil, filterManager, filterType)
        {
            // Assigned before the Combine checkbox is set below, because setting Checked can raise
            // chkCombineFilters_CheckedChanged, which reads this flag.
            this.dashboardRetr = dashboardRetr;
            if (prompt.Length > 0) { lblList.Text = prompt; } else { lblList.Text = Properties.Resources.MultFilterCaption; }
            if (title.Length > 0) { Text = title; } else { Text = Properties.Resources.MultFilterTitle; }
            
            // Dashboard union mode keeps single selection and preselects only the first name;
            // every other case allows several selections.
            if (dashboardRetr && mode == MultFilterMode.Union)
            {
                if (selected.Count > 0)
                    selectItem(selected[0]);
            }
            else
            {
                // Must be set before selectItems so that SetSelected adds to the selection instead
                // of replacing it.
                lstX.SelectionMode = SelectionMode.MultiExtended;
                selectItems(selected);
            }
            chkCombineFilters.Visible = true;
            chkCombineFilters.Checked = mode == MultFilterMode.Intersection;

            //checkbox changed to editing
            checkCombined = editing;
        }


        /// <summary>
        /// A braced string goes to the quick-filter controls; otherwise the exact case-sensitive
        /// name is selected, falling back to index 0 (the all-data entry) when nothing matched.
        /// </summary>
        private void selectItem(string selectedItem)
        {
            if (selectedItem.StartsWith("{") && selectedItem.EndsWith("}"))
            {
                setQuickFilter(selectedItem);
            }
            else
            {
                int loc = WinFunctions.FindStringExactCaseSensitive(lstX, selectedItem);
                if (loc > -1) { lstX.SelectedIndex = loc; }
                if (lstX.SelectedItem == null && lstX.Items.Count > 0) { lstX.SelectedItem = lstX.Items[0]; } 
            }
        }

        /// <summary>
        /// Only a single braced entry is treated as a quick filter; names that are not found are
        /// skipped silently.
        /// </summary>
        private void selectItems(List<string> selected)
        {
            if (selected.Count == 1 && selected[0].StartsWith("{") && selected[0].EndsWith("}"))
            {
                setQuickFilter(selected[0]);
                return;
            }
            int loc;
            foreach (string f in selected)
            {
                // The NotSet resource stands for no filter and selects the all-data entry.
                if (f == Properties.Resources.NotSet) { loc = WinFunctions.FindStringExactCaseSensitive(lstX, Properties.Resources.AllData); } 
                else { loc = WinFunctions.FindStringExactCaseSensitive(lstX, f); }
                if (loc > -1) { lstX.SetSelected(loc, true); }
            }
        }
        
        /// <summary>
        /// Fills the quick-filter controls from a braced expression of the form produced by
        /// Selected.
        /// </summary>
        private void setQuickFilter(string sql)
        {
            string trace = string.Empty;
            string test = string.Empty;
            string value = string.Empty;
            if (sql.StartsWith("{" + orderBy))
            {
                test = orderBy;
                if (sql.ToUpper().EndsWith("DESC}")) { value = Properties.Resources.Descending; }
                else { value = Properties.Resources.Ascending; }
                // Example "{Order By UDL3 Desc}" (length 20): Substring(10, 20 - 8 - 7 = 5) gives
                // "UDL3 ", trimmed to "UDL3"; the 7 covers "{", the space and " Asc}", and the
                // extra character of Desc is removed by Trim.
                trace = sql.Substring(orderBy.Length + 2, sql.Length - orderBy.Length - 7).Trim();
            }
            else
            {
                // Example "{UDL3 Like '%AB''C%'}": f = 5 gives trace "UDL3", fq = 10 and lq = 19
                // give value "%AB'C%" after undoubling quotes, and test is "Like", so the % signs
                // are stripped to "AB'C".
                int f = sql.IndexOf(' ');
                if (f > 1) { trace = sql.Substring(1, f - 1); }
                int fq = sql.IndexOf(" '");
                // Taking the last quote means a trailing " OR UDL7 Is NULL" suffix from Selected
                // falls outside the value and is ignored.
                int lq = sql.LastIndexOf("'");
                // Needs room for the brace, field, space and test before the opening quote;
                // shorter input leaves test and value empty.
                if (fq > 6)
                {
                    value = sql.Substring(fq + 2, lq - (fq + 2)).Replace("''", "'");
                    if (f > 1) { test = sql.Substring(f + 1, fq - f - 1); }
                    if (test.ToUpper().Contains("LIKE"))
                    {
                        if (value.StartsWith("%")) { value = value.Substring(1); }
                        if (value.EndsWith("%")) { value = value.Substring(0, value.Length - 1); }
                    }
                }
            }
            // Combos are matched on ListItem data, not display text; with no match the earlier
            // selection (index 0 from fillList) stays.
            foreach (object o in cboTrace.Items)
            {
                if (((ListItem)o).Data().ToString() == trace)
                {
                    cboTrace.SelectedItem = o;
                    break;
                }
            }
            foreach (object o in cboTest.Items)
            {
                if (((ListItem)o).Data().ToString() == test)
                {
                    cboTest.SelectedItem = o;
                    break;
                }
            }
            // Set after the combos because selecting a trace repopulates cboValue's list.
            cboValue.Text = value;
            // Raises chkQuick_CheckedChanged, which shows the quick panel and hides the list.
            chkQuick.Checked = true;
        }
        
        /// <summary>
        /// The all-data entry always sits at index 0, which appendFilterToList and the selection
        /// fallbacks rely on.
        /// </summary>
        private void fillList()
		{
            lstX.Items.Add(Properties.Resources.AllData);
            foreach (string s in filterManager.AllNames(filterType)) { lstX.Items.Add(s); }
            // Each test shows resource text while its data holds the operator written into the
            // expression.
            cboTest.Items.Add(new ListItem(Properties.Resources.SQLTestEqual, "="));
            cboTest.Items.Add(new ListItem(Properties.Resources.SQLTestNotEqual, "<>"));
            cboTest.Items.Add(new ListItem(Properties.Resources.SQLTestContains, "Like"));
            cboTest.Items.Add(new ListItem(Properties.Resources.SQLTestNotContain, "Not Like"));
            cboTest.Items.Add(new ListItem(Properties.Resources.SQLTestSort, orderBy));
            // cboTrace is still empty here, so the handler this raises does nothing; the value
            // list is filled when cboTrace's index is set below.
            cboTest.SelectedIndex = 0;
            List<int> tlist = cfg.DefinedTrace(false);
            foreach (int trace in tlist)
            {
                // Trace data is "UDL" plus the trace number, which cboTrace_SelectedIndexChanged
                // and Selected parse back out.
                cboTrace.Items.Add(new ListItem(cfg.TraceLabel(trace).Trim(), "UDL" + trace.ToString()));
            }
            if (cboTrace.Items.Count > 0) { cboTrace.SelectedIndex = 0; }
            // Button state follows hil.Visible; the click handlers also check HILWin.Passed before
            // acting.
            btnDelete.Enabled = hil.Visible(HILType.DeleteFilter);
            btnNew.Enabled = hil.Visible(HILType.CreateFilter);
            btnCopy.Enabled = btnNew.Enabled;
            btnEdit.Enabled = hil.Visible(HILType.EditFilter);
            chkQuick.Text = Properties.Resources.QuickFilter;
        }

        /// <summary>
        /// Returns a braced string in quick mode, the SelectedItems collection in
        /// multiple-selection mode, the single SelectedItem otherwise, or null when the required
        /// selection is missing.
        /// </summary>
        public object Selected()
        {
            if (chkQuick.Checked)
            {
                if (cboTrace.SelectedItem == null || cboTest.SelectedItem == null) { return null; }
                string trace = ((ListItem)cboTrace.SelectedItem).Data().ToString();
                string test = ((ListItem)cboTest.SelectedItem).Data().ToString();
                string value = cboValue.Text;
                if (test == orderBy)
                {
                    // Anything other than the Descending resource text, including free typing,
                    // becomes "Asc".
                    if (value == Properties.Resources.Descending) { value = "Desc"; }
                    else { value = "Asc"; }
                    return "{" + test + " " + trace + " " + value + "}";
                }
                else
                {
                    // Only DataCollection and Specs look up a field width; -1 from the first table
                    // means the field was not found there, so the second table is tried.
                    int len = 0;  // no data length checking
                    switch (filterType)
                    {
                        case FilterType.DataCollection:
                            len = ado.FieldWidth(trace, cfg.GetTable(TableName.DataMainRaw), cfg);
                            if (len == -1) { len = ado.FieldWidth(trace, cfg.GetTable(TableName.DataMainOne), cfg); }
                            break;
                        case FilterType.Specs:
                            len = ado.FieldWidth(trace, cfg.GetTable(TableName.SpecsRunDef), cfg);
                            if (len == -1) { len = ado.FieldWidth(trace, cfg.GetTable(TableName.SpecsRowDef), cfg); }
                            break;
                    }
                    // Truncation counts raw characters before quotes are doubled; with width 4,
                    // "ABCDEF" becomes "ABCD".
                    if (len > 0 && value.Length > len) { value = value.Substring(0, len); }
                    if (value.Length == 0) { value = " "; }  // must always have a value
                    value = value.Replace("'", "''");
                    if (test.Contains("Like")) { value = "%" + value + "%"; }
                    // For traces numbered above 6, "=" or "Like" with a blank value, or "<>" or
                    // "Not Like" with a non-blank value, adds an Is NULL clause so rows with a
                    // null field also match. The checks run after % wrapping, so Like values
                    // include the % signs. Example: UDL8, "=", empty value gives "{UDL8 = ' ' OR
                    // UDL8 Is NULL}".
                    bool blank = false;
                    if(trace.StartsWith("UDL") && trace.Length > 3)
                    {
                        int iudl = 0;
                        if (int.TryParse(trace.Substring(3), out iudl))
                        {
                            if(iudl > 6)
                            {
                                if(test == "=" || test == "Like") 
                                { blank = (value.Trim().Length == 0); }
                                else if (test == "<>" || test == "Not Like") 
                                { blank = (value.Trim().Length > 0); }
                            }
                        }
                    }
                    if (blank)
                    {
                        return "{" + trace + " " + test + " '" + value + "' OR " + trace + " Is NULL}";
                    }
                    else
                    {
                        return "{" + trace + " " + test + " '" + value + "'}";
                    }
                }
            }
            else
            {
                if (lstX.SelectedItem == null) { return null; }  // checked for before call
                if (lstX.SelectionMode == SelectionMode.MultiExtended) { return lstX.SelectedItems; }
                else { return lstX.SelectedItem; }
            }
        }

        /// <summary>
        /// Accepts the current selection without going through btnOK_Click's combine check.
        /// </summary>
        private void lstX_DoubleClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Both panels share the same location and size, so exactly one of them is visible.
        /// </summary>
        private void chkQuick_CheckedChanged(object sender, System.EventArgs e)
        {
            pnlQuick.Visible = chkQuick.Checked;
            pnlList.Visible = !chkQuick.Checked;

            // new filter needs an initially selected item so filter name can display properly
            if (pnlList.Visible && lstX.SelectedItem == null && lstX.Items.Count > 0) { lstX.SelectedItem = lstX.Items[0]; }
        }

        /// <summary>
        /// Checked allows several selections; unchecked returns to one selection.
        /// </summary>
        private void chkCombineFilters_CheckedChanged(object sender, EventArgs e)
        {
            if (!dashboardRetr)
                return;
            //Only for dashboard retrieval: filter menu
            if (chkCombineFilters.Checked)
                lstX.SelectionMode = SelectionMode.MultiExtended;
            else
            {
                if (lstX.SelectedItems.Count > 1)
                {
                    // Captured before the mode change and reassigned after, so the first of the
                    // selected items stays selected.
                    var firstSelected = lstX.SelectedItems[0];
                    lstX.SelectionMode = SelectionMode.One;
                    lstX.SelectedItem = firstSelected;
                }
                else
                {
                    lstX.SelectionMode = SelectionMode.One;
                }
            }
        }

        /// <summary>
        /// Refills value suggestions: a fixed Ascending/Descending list for sorting, otherwise a
        /// blank entry plus the traceability values for the number after "UDL" (for example "UDL3"
        /// gives GetTraceList(3)).
        /// </summary>
        private void cboTrace_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboTrace.SelectedItem != null && cboTest.SelectedItem != null)
            {
                cboValue.Items.Clear();
                ListItem li = (ListItem)cboTest.SelectedItem;
                if (li.Data().ToString() == orderBy)
                {
                    cboValue.Items.Add(Properties.Resources.Ascending);
                    cboValue.Items.Add(Properties.Resources.Descending);
                    cboValue.SelectedIndex = 0;
                    cboValue.DropDownStyle = ComboBoxStyle.DropDownList;
                }
                else
                {
                    string trace = ((ListItem)cboTrace.SelectedItem).Data().ToString();
                    int iudl = 0;
                    cboValue.Items.Add("");  // include blank in traceability list
                    if (trace.Length > 3 && int.TryParse(trace.Substring(3), out iudl))
                    {
                        IEnumerable<string> tlist = Main.Traceability.GetTraceList(iudl);
                        foreach (string s in tlist) { cboValue.Items.Add(s); }
                    }
                    cboValue.DropDownStyle = ComboBoxStyle.DropDown;
                }
            }
        }

        private void cboTest_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboTest.SelectedItem != null)
            {
                ListItem li = (ListItem)cboTest.SelectedItem;
                // Switching to sorting rebuilds the list; switching away from it is detected by
                // the value list holding only Ascending and Descending, which is then cleared and
                // rebuilt. Other changes keep the current values.
                if (li.Data().ToString() == orderBy) { cboTrace_SelectedIndexChanged(this, e); }
                else if (cboValue.Items.Count == 2 && cboValue.Items.Contains(Properties.Resources.Ascending) && cboValue.Items.Contains(Properties.Resources.Descending))
                {
                    cboValue.Text = "";
                    cboTrace_SelectedIndexChanged(this, e);
                }
            }
        }

		/// <summary>
		/// The list is updated only when the edit dialog ends with OK.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
            if (HILWin.Passed(HILType.CreateFilter))
            {
                string filterName = string.Empty;
                if (newFilterName(ref filterName, ""))
                {
                    FilterEditDlg dlg = new FilterEditDlg(filterManager, filterType, string.Empty, filterName);
                    if (!dlg.LoadError())
                    {
                        dlg.ShowDialog();
                        if (dlg.DialogResult == DialogResult.OK) { appendFilterToList(filterName); }
                    }
                }
            }
		}

        /// <summary>
        /// Rebuilds the list sorted, skipping index 0 so the all-data entry is re-added first
        /// rather than sorted in.
        /// </summary>
        private void appendFilterToList(string filterName)
        {
            List<string> names = new List<string>();
            for (int i = 1; i < lstX.Items.Count; i++) { names.Add(lstX.Items[i].ToString()); }
            names.Add(filterName);
            names.Sort();
            lstX.Items.Clear();
            lstX.Items.Add(Properties.Resources.AllData);
            foreach (string s in names) { lstX.Items.Add(s); }
            int itm = lstX.FindStringExact(filterName);
            if (itm != -1) { lstX.SelectedIndex = itm; }
        }

		/// <summary>
		/// Opens one edit dialog per selected filter in turn; the list itself is not changed.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
            List<string> filterNames = selectedList();
            if (filterNames.Count == 0) { noSelectionMsg(); }
            else if (HILWin.Passed(HILType.EditFilter))
            {
                foreach (string filterName in filterNames)
                {
                    FilterEditDlg dlg = new FilterEditDlg(filterManager, filterType, filterName, string.Empty);  // same filter edit is used for new filter and rename
                    if (!dlg.LoadError()) { dlg.ShowDialog(); }
                }
            }
		}

		/// <summary>
		/// Each selected filter prompts for a new name prefilled with its own name; cancelling that
		/// prompt skips only that filter.
		/// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e)
		{
            List<string> filterNames = selectedList();
            if (filterNames.Count == 0) { noSelectionMsg(); }
            else if (HILWin.Passed(HILType.CreateFilter))
            {
                foreach (string filterName in filterNames)
                {
                    string newName = string.Empty;
                    if (newFilterName(ref newName, filterName))
                    {
                        FilterEditDlg dlg = new FilterEditDlg(filterManager, filterType, filterName, newName);
                        if (!dlg.LoadError())
                        {
                            dlg.ShowDialog();
                            if (dlg.DialogResult == DialogResult.OK) { appendFilterToList(newName); }
                        }
                    }
                }
            }
		}

		/// <summary>
		/// One confirmation covers every selected filter; each one is deleted from the manager and
		/// then from the list.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
            List<string> filterNames = selectedList();
            if (filterNames.Count == 0) { noSelectionMsg(); }
            else if (HILWin.Passed(HILType.DeleteFilter) && HSIMsg.Show(Properties.Resources.DeleteFilters, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                foreach (string filterName in filterNames)
                {
                    filterManager.Delete(filterName, filterType);
                    lstX.Items.Remove(lstX.Items[lstX.FindStringExact(filterName)]);
                }
            }
        }

        /// <summary>
        /// Called when selectedList is empty, to tell apart "nothing selected" from "only the
        /// all-data entry selected".
        /// </summary>
        private void noSelectionMsg()
        {
            bool msg = false;
            if (lstX.SelectionMode == SelectionMode.MultiExtended) { msg = (lstX.SelectedItems.Count == 0); }
            else { msg = (lstX.SelectedItem == null); }
            if (msg) { HSIMsg.Show(Properties.Resources.PleaseSelectItem); }
            else { HSIMsg.Show(HSIStrings.GetResourceString(Filter.CantChangeAllData, Properties.Resources.AllData)); }
        }

        /// <summary>
        /// Excludes the all-data entry, which cannot be edited, copied or deleted.
        /// </summary>
        private List<string> selectedList()
        {
            List<string> sel = new List<string>();
            if (lstX.SelectionMode == SelectionMode.MultiExtended)
            {
                ListBox.SelectedObjectCollection c = lstX.SelectedItems;
                foreach (object o in c)
                {
                    if (o.ToString() != Properties.Resources.AllData) { sel.Add(o.ToString()); }
                }
            }
            else
            {
                if (lstX.SelectedItem != null)
                {
                    if (lstX.SelectedItem.ToString() != Properties.Resources.AllData) { sel.Add(lstX.SelectedItem.ToString()); }
                }
            }
            return sel;
        }

        /// <summary>
        /// Loops until a name is accepted or the prompt is cancelled (returns false). Reserved
        /// names and braced names are rejected, since braced names would be read as quick filters;
        /// an existing name needs confirmation. Both checks ignore case.
        /// </summary>
        private bool newFilterName(ref string filterName, string oldName)
        {
            bool good = false;
            while (!good)
            {
                InputBoxDlg dlg = new InputBoxDlg("", Properties.Resources.NewFilterName, oldName, true, 40);
                dlg.ShowDialog();
                if (dlg.DialogResult == DialogResult.OK)
                {
                    filterName = dlg.NewValue().Trim();
                    oldName = filterName;  // for next loop, restore previously chosen name
                    if (filterName.ToUpper() == Properties.Resources.AllData.ToUpper() || filterName.ToUpper() == Properties.Resources.QuickFilter.ToUpper())
                    {
                        HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.ReservedName, filterName));
                        good = false;
                    }
                    else if (filterName.StartsWith("{") && filterName.EndsWith("}"))
                    {
                        HSIMsg.Show(Properties.Resources.BadFilterName);
                        good = false;
                    }
                    else if (lstX.FindStringExact(filterName) == -1) { good = true; }
                    else { good = HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.ReplaceExisting, filterName), MessageBoxButtons.YesNo) == DialogResult.Yes; }
                }
                else { return false; }
            }
            return true;
        }

        public MultFilterMode MultipleFilterMode()
        {
            if (chkCombineFilters.Checked) return MultFilterMode.Intersection;
            else return MultFilterMode.Union;
        }


        /// <summary>
        /// Hide rather than Close keeps the form alive so the caller can still call Selected and
        /// MultipleFilterMode.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // With checkCombined set, two selected filters and Combine unchecked, the dialog stays
            // open and shows a message.
            if (checkCombined && !chkCombineFilters.Checked && lstX.SelectedItems.Count > 1)
            {
                HSIMsg.Show(ChartStr.MultFilterCombineRequired);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Hide();
            }
        }

        private void cboValue_TextChanged(object sender, EventArgs e)
        {
            // Values are held in upper case; the caret is moved to the end because reassigning
            // Text moves it.
            cboValue.Text = cboValue.Text.ToUpper();
            if (cboValue.Text.Length > 0)
            {
                cboValue.SelectionStart = cboValue.Text.Length;
                cboValue.SelectionLength = 0;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components such as the tooltip along with the form.
            if (disposing) { if (components != null) { components.Dispose(); } }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Designer layout: pnlList and pnlQuick overlap completely and are switched by chkQuick;
		/// OK is the accept button and Cancel closes with DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblList = new System.Windows.Forms.Label();
            this.lstX = new System.Windows.Forms.ListBox();
            this.chkQuick = new System.Windows.Forms.CheckBox();
            this.pnlList = new System.Windows.Forms.Panel();
            this.chkCombineFilters = new System.Windows.Forms.CheckBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.pnlQuick = new System.Windows.Forms.Panel();
            this.lblQuickValue = new System.Windows.Forms.Label();
            this.lblQuickTest = new System.Windows.Forms.Label();
            this.lblQuickTrace = new System.Windows.Forms.Label();
            this.cboValue = new System.Windows.Forms.ComboBox();
            this.cboTest = new System.Windows.Forms.ComboBox();
            this.cboTrace = new System.Windows.Forms.ComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlList.SuspendLayout();
            this.pnlQuick.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(15, 237);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(459, 237);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblList
            // 
            this.lblList.AutoSize = true;
            this.lblList.Location = new System.Drawing.Point(15, 9);
            this.lblList.Name = "lblList";
            this.lblList.Size = new System.Drawing.Size(153, 13);
            this.lblList.TabIndex = 0;
            this.lblList.Text = "Select a filter from the list";
            // 
            // lstX
            // 
            this.lstX.FormattingEnabled = true;
            this.lstX.Location = new System.Drawing.Point(15, 25);
            this.lstX.Name = "lstX";
            this.lstX.Size = new System.Drawing.Size(429, 199);
            this.lstX.TabIndex = 1;
            this.lstX.DoubleClick += new System.EventHandler(this.lstX_DoubleClick);
            // 
            // chkQuick
            // 
            this.chkQuick.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkQuick.AutoSize = true;
            this.chkQuick.Location = new System.Drawing.Point(237, 244);
            this.chkQuick.Name = "chkQuick";
            this.chkQuick.Size = new System.Drawing.Size(88, 17);
            this.chkQuick.TabIndex = 3;
            this.chkQuick.Text = "Quick filter";
            this.chkQuick.UseVisualStyleBackColor = true;
            this.chkQuick.CheckedChanged += new System.EventHandler(this.chkQuick_CheckedChanged);
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.chkCombineFilters);
            this.pnlList.Controls.Add(this.btnDelete);
            this.pnlList.Controls.Add(this.btnCopy);
            this.pnlList.Controls.Add(this.btnEdit);
            this.pnlList.Controls.Add(this.btnNew);
            this.pnlList.Controls.Add(this.lblList);
            this.pnlList.Controls.Add(this.lstX);
            this.pnlList.Location = new System.Drawing.Point(0, 0);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(562, 231);
            this.pnlList.TabIndex = 0;
            // 
            // chkCombineFilters
            // 
            this.chkCombineFilters.AutoSize = true;
            this.chkCombineFilters.Location = new System.Drawing.Point(459, 198);
            this.chkCombineFilters.Name = "chkCombineFilters";
            this.chkCombineFilters.Size = new System.Drawing.Size(74, 17);
            this.chkCombineFilters.TabIndex = 6;
            this.chkCombineFilters.Text = "Combine";
            this.toolTip1.SetToolTip(this.chkCombineFilters, "Only include data that passes all selected filters (combine filters with AND)");
            this.chkCombineFilters.UseVisualStyleBackColor = true;
            this.chkCombineFilters.Visible = false;
            this.chkCombineFilters.CheckedChanged += new System.EventHandler(this.chkCombineFilters_CheckedChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(459, 154);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(87, 28);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.Location = new System.Drawing.Point(459, 111);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(87, 28);
            this.btnCopy.TabIndex = 4;
            this.btnCopy.Text = "Copy...";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Location = new System.Drawing.Point(459, 69);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(87, 28);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "Edit...";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.Location = new System.Drawing.Point(459, 25);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(87, 28);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "New...";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // pnlQuick
            // 
            this.pnlQuick.Controls.Add(this.lblQuickValue);
            this.pnlQuick.Controls.Add(this.lblQuickTest);
            this.pnlQuick.Controls.Add(this.lblQuickTrace);
            this.pnlQuick.Controls.Add(this.cboValue);
            this.pnlQuick.Controls.Add(this.cboTest);
            this.pnlQuick.Controls.Add(this.cboTrace);
            this.pnlQuick.Location = new System.Drawing.Point(0, 0);
            this.pnlQuick.Name = "pnlQuick";
            this.pnlQuick.Size = new System.Drawing.Size(562, 231);
            this.pnlQuick.TabIndex = 1;
            this.pnlQuick.Visible = false;
            // 
            // lblQuickValue
            // 
            this.lblQuickValue.AutoSize = true;
            this.lblQuickValue.Location = new System.Drawing.Point(26, 154);
            this.lblQuickValue.Name = "lblQuickValue";
            this.lblQuickValue.Size = new System.Drawing.Size(39, 13);
            this.lblQuickValue.TabIndex = 5;
            this.lblQuickValue.Text = "Value";
            // 
            // lblQuickTest
            // 
            this.lblQuickTest.AutoSize = true;
            this.lblQuickTest.Location = new System.Drawing.Point(26, 95);
            this.lblQuickTest.Name = "lblQuickTest";
            this.lblQuickTest.Size = new System.Drawing.Size(32, 13);
            this.lblQuickTest.TabIndex = 4;
            this.lblQuickTest.Text = "Test";
            // 
            // lblQuickTrace
            // 
            this.lblQuickTrace.AutoSize = true;
            this.lblQuickTrace.Location = new System.Drawing.Point(26, 33);
            this.lblQuickTrace.Name = "lblQuickTrace";
            this.lblQuickTrace.Size = new System.Drawing.Size(73, 13);
            this.lblQuickTrace.TabIndex = 3;
            this.lblQuickTrace.Text = "Traceability";
            // 
            // cboValue
            // 
            this.cboValue.FormattingEnabled = true;
            this.cboValue.Location = new System.Drawing.Point(29, 173);
            this.cboValue.Name = "cboValue";
            this.cboValue.Size = new System.Drawing.Size(487, 21);
            this.cboValue.TabIndex = 2;
            this.cboValue.TextChanged += new System.EventHandler(this.cboValue_TextChanged);
            // 
            // cboTest
            // 
            this.cboTest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTest.FormattingEnabled = true;
            this.cboTest.Location = new System.Drawing.Point(29, 111);
            this.cboTest.Name = "cboTest";
            this.cboTest.Size = new System.Drawing.Size(305, 21);
            this.cboTest.TabIndex = 1;
            this.cboTest.SelectedIndexChanged += new System.EventHandler(this.cboTest_SelectedIndexChanged);
            // 
            // cboTrace
            // 
            this.cboTrace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTrace.FormattingEnabled = true;
            this.cboTrace.Location = new System.Drawing.Point(29, 52);
            this.cboTrace.Name = "cboTrace";
            this.cboTrace.Size = new System.Drawing.Size(305, 21);
            this.cboTrace.TabIndex = 0;
            this.cboTrace.SelectedIndexChanged += new System.EventHandler(this.cboTrace_SelectedIndexChanged);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // FilterDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(562, 277);
            this.Controls.Add(this.pnlQuick);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.chkQuick);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "7312");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Filter";
            this.pnlList.ResumeLayout(false);
            this.pnlList.PerformLayout();
            this.pnlQuick.ResumeLayout(false);
            this.pnlQuick.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
