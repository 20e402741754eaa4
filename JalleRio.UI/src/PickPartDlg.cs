/*
 * Lets the user pick one or more part numbers, or part/process pairs, from either a full list read
 * from a standards table or a per-user priority list, shown one at a time in two list views that
 * occupy the same place. Every constructor chains to the private constructor to set the spc mode,
 * then calls initForm, which labels the columns from configuration and either fills the lists at
 * once or shows a Fill button that builds a query filter; it then marks the caller's current
 * values with SelectCurrent. allPN and allPri hold snapshots of each list taken after every fill,
 * and the search box filters the visible list from its snapshot while keeping selected rows.
 * Callers read the outcome through PartNumber, Process and the other getters, which read whichever
 * list the radio buttons point to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

namespace JalleRio
{
    /// <summary>
    /// Pick part/process dialog.
    /// </summary>
	public class PickPartDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set by initForm and used by fillStd and fillPri, so it is null until initForm has run.
        /// </summary>
        private HSIADO ado;
        /// <summary>
        /// Starts as the global configuration; the four-argument constructor replaces it before
        /// initForm reads it.
        /// </summary>
        private HSICfg cfg = Main.Config();
        /// <summary>
        /// Snapshot of lvPN's items taken at the end of each fillStd, after restored selections are
        /// added. It stays null until the first fill, and while null the search box does nothing
        /// for lvPN.
        /// </summary>
        private HSIItem[] allPN;
        /// <summary>
        /// Same snapshot for lvPri, taken at the end of each fillPri.
        /// </summary>
        private HSIItem[] allPri;
        /// <summary>
        /// True lists single values with a description column and matches rows on the first column
        /// only; false lists part/process pairs and matches on both columns.
        /// </summary>
        private bool spc = true;
        /// <summary>
        /// True after a fillStd with an empty condition, meaning the whole table was loaded.
        /// </summary>
        private bool stdFull = false;
        /// <summary>
        /// Last text and match-case choice from the Fill search dialog, offered again as defaults
        /// the next time it opens.
        /// </summary>
        private string fillText = string.Empty;
        private bool fillMatch = false;
        private bool fillVisible = false;
        /// <summary>
        /// One-shot flag so the columns are sized only on the first Shown event.
        /// </summary>
        private bool sizeColumns = true;
        /// <summary>
        /// Zero unless a trace-key constructor sets it. In SPC mode it is the INDEXUDL value every
        /// full-list query filters on, and a non-zero value replaces the first column header.
        /// </summary>
        private int traceKey = 0;
        /// <summary>
        /// Set only by the search constructor that takes a part number, so Shown can scroll that
        /// row into view once the form is displayed.
        /// </summary>
        private bool selectCurrent = false;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btnShowSelPN;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Button btnFill;
        private HSIListView lvPN;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnSelAll;
        private System.Windows.Forms.GroupBox grpList;
        private System.Windows.Forms.RadioButton rdPrior;
        private System.Windows.Forms.RadioButton rdFull;
        private HSIListView lvPri;
        private HSIColumn colHdrPN;
        private HSIColumn colHdrPN2;
        private HSIColumn columnHeader1;
        private HSIColumn columnHeader2;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent creates the controls, and spc is stored before any public
        /// constructor calls initForm, because initForm, fillStd, fillPri and SelectCurrent all
        /// branch on it.
        /// </summary>
        private PickPartDlg(bool spc)
		{
            InitializeComponent();

			this.spc = spc;
        }

        #region Constructors...

        /// <summary>
        /// SPC mode with single selection; the part is selected in both lists, and is added to them
        /// if it is not already there.
        /// </summary>
        public PickPartDlg(string part) : this(true)
        {
            initForm(false);

            SelectCurrent(part, null, true);
        }

        public PickPartDlg(string process, int indexUdl)
            : this(true)
        {
            // Must come before initForm, which reads traceKey for the column header and the
            // full-list query.
            traceKey = indexUdl;
            initForm(false);

            SelectCurrent(process, null, true);
        }

        /// <summary>
        /// Part/process mode; the pair is matched on both columns and added to both lists when
        /// missing.
        /// </summary>
        public PickPartDlg(string part, string proc)
            : this(false)
        {
            initForm(false);

            SelectCurrent(part, proc, true);
        }

        /// <summary>
        /// includeBlank puts an empty row at the top of the full list, but only when configuration
        /// fills the lists at once, since that is the only path on which initForm passes it to
        /// fillStd.
        /// </summary>
        public PickPartDlg(string part, string proc, bool includeBlank, HSICfg c)
            : this(false)
        {
            cfg = c;
            initForm(includeBlank);

            SelectCurrent(part, proc, true);
        }

        public PickPartDlg(List<string> part) : this(true)
        {
            initForm(false);

            // allow multiple selection...
            lvPN.AllowMultiselect = true;
            // Multiselect is switched on after initForm, so the initial fill runs in
            // single-selection mode.
            lvPri.AllowMultiselect = true;

            // Only the first value is scrolled into view; the rest are only selected.
            bool setTop = true;
            foreach (string p in part)
            {
                SelectCurrent(p, null, setTop);
                setTop = false;
            }
        }

        // Searilog search dialog
        public PickPartDlg(bool updateSearch, string searchTerm)
            : this(true)
        {
            initForm(false);

            // Turns the dialog into a search box: the title and label show the search caption, the
            // full list is disabled, and double-clicking it no longer closes the dialog.
            this.Text = ChartStr.SearchString;
            lvPN.Enabled = false;
            btnShowSelPN.Visible = false;
            btnSelAll.Visible = false;
            lblSearch.Text = ChartStr.SearchString;
            txtSearch.Text = searchTerm;
            lvPN.DoubleClick -= new EventHandler(lvPN_DoubleClick);

            // Applies the term at once; this has no effect if the visible list's snapshot is still
            // null.
            txtSearch_TextChanged(null, null);
        }

        // Searilog search dialog
        public PickPartDlg(bool updateSearch, string searchTerm, string partno)
            : this(true)
        {
            initForm(false);

            this.Text = ChartStr.SearchString;
            btnShowSelPN.Visible = false;
            btnSelAll.Visible = false;
            lblSearch.Text = ChartStr.SearchString;
            txtSearch.Text = searchTerm;

            txtSearch_TextChanged(null, null);

            // Looks for partno in the filtered rows first. If the filter hid it, the row is taken
            // from the full snapshot and added back so it can still be selected.
            int foundit = -1;
            for (int i = 0; i < lvPN.Items.Count; i++)
            {
                if (lvPN.Items[i].SubItems[0].Text == partno)
                {
                    foundit = i;
                    lvPN.Items[i].Selected = true;
                    break;
                }
            }

            if (foundit == -1 && allPN != null)
            {
                foreach (HSIItem checkItem in allPN)
                {
                    if (checkItem.Text == partno)
                    {
                        lvPN.Items.Add(checkItem);
                        checkItem.Selected = true;
                        foundit = checkItem.Index;
                        break;
                    }
                }
            }

            // The selection is made now, but scrolling to it waits for the Shown event.
            selectCurrent = true;
        }

        public PickPartDlg(List<string> process, int indexUdl)
            : this(true)
        {
            traceKey = indexUdl;
            initForm(false);

            // allow multiple selection...
            lvPN.AllowMultiselect = true;
            // Both lists become multiselect, and each process is selected in turn, with only the
            // first scrolled into view.
            lvPri.AllowMultiselect = true;

            bool setTop = true;
            foreach (string p in process)
            {
                SelectCurrent(p, null, setTop);
                setTop = false;
            }
        }

        public PickPartDlg(List<string[]> partproc) : this(false)
        {
            initForm(false);
            
            // allow multiple selection...
            lvPN.AllowMultiselect = true;
            lvPri.AllowMultiselect = true;

            bool setTop = true;
            foreach (string[] pp in partproc)
            {
                string part = string.Empty;
                string proc = string.Empty;
                // Missing array entries default to empty strings. An empty part makes
                // SelectCurrent do nothing, so an empty array selects no row.
                if (pp.Length > 0)
                {
                    part = pp[0];
                    if (pp.Length > 1)
                    {
                        proc = pp[1];
                    }
                }
                SelectCurrent(part, proc, setTop);
                setTop = false;
            }
        }
        #endregion Constructors

        /// <summary>
        /// Rebuilds lvPN from the database. A non-empty sql is a condition fragment: in SPC mode it
        /// is placed before the INDEXUDL test, so it must end in "And "; in the other mode "WHERE "
        /// is put in front of it. With saveSelected, the previously selected rows stay selected,
        /// and rows the query no longer returns are appended.
        /// </summary>
        private void fillStd(string sql, bool saveSelected, bool includeBlank)
        {
            lvPN.BeginUpdate();
            this.Cursor = Cursors.WaitCursor;

            // collect the selected items...
            List<HSIItem> sel = new List<HSIItem>();
            if (saveSelected)
            {
                foreach (HSIItem lvi in lvPN.SelectedItems)
                {
                    // Clones are kept because Items.Clear removes the originals from the list.
                    HSIItem clone = lvi.Clone();
                    sel.Add(clone);
                }
            }

            // empty the list...
            lvPN.Items.Clear();

            // add a blank item
            if (includeBlank)
            {
                HSIItem hi = new HSIItem();
                hi.Text = string.Empty;
                hi.SubItems[1].Text = string.Empty;
                lvPN.Items.Add(hi, false);
            }

            // In SPC mode the query always filters on traceKey, so with the default of 0 only rows
            // whose INDEXUDL is '0' are loaded.
            if (spc)
            {
                // get SPC parts...
                DataTable dt = ado.GetDataTable("SELECT PARTNO, DESCRIPT FROM " + cfg.GetTable(TableName.Vstds) + " WHERE " + sql + " INDEXUDL = '" + traceKey.ToString() + "' Order by PARTNO");
                foreach (DataRow dr in dt.Rows)
                {
                    HSIItem hi = new HSIItem();
                    hi.Text = dr["PARTNO"].ToString().Trim();
                    hi.SubItems[1].Text = dr["DESCRIPT"].ToString().Trim();
                    lvPN.Items.Add(hi, false);
                }
            }
            else
            {
                if (sql.Length > 0)
                {
                    sql = "WHERE " + sql;
                }

                // get limits definitions...
                DataTable dt = ado.GetDataTable("SELECT PARTNO, PROCESS FROM " + cfg.GetTable(TableName.Dstds) + " " + sql + " Order by PARTNO, PROCESS");
                foreach (DataRow dr in dt.Rows)
                {
                    HSIItem hi = new HSIItem();
                    hi.Text = dr["PARTNO"].ToString().Trim();
                    hi.SubItems[1].Text = dr["PROCESS"].ToString().Trim();
                    lvPN.Items.Add(hi, false);
                }
            }

            // restore selected items, adding as necessary...
            if (sel.Count > 0)
            {
                foreach (HSIItem lvi in sel)
                {
                    int found = -1;
                    if (spc)
                    {
                        found = Main.FindStringExactCaseSensitive(lvPN, 0, lvi.Text);
                    }
                    else
                    {
                        found = Main.FindStringExactCaseSensitive(lvPN, 0, lvi.Text, 1, lvi.SubItems[1].Text);
                    }
                    if (found == -1)
                    {
                        lvPN.Items.Add(lvi, false);
                        if (spc)
                        {
                            found = Main.FindStringExactCaseSensitive(lvPN, 0, lvi.Text);
                        }
                        else
                        {
                            found = Main.FindStringExactCaseSensitive(lvPN, 0, lvi.Text, 1, lvi.SubItems[1].Text);
                        }
                    }
                    if (found > -1)
                    {
                        lvPN.Items[found].Selected = true;
                    }
                }
            }

            // An empty condition means the whole table was loaded, so the Fill button is hidden; a
            // filtered fill leaves it as it was.
            stdFull = sql.Length == 0;
            // The snapshot is taken after the restore, so appended selected rows also survive
            // later search resets.
            allPN = new HSIItem[lvPN.Items.Count];
            lvPN.Items.CopyTo(ref allPN, 0);

            if (stdFull)
            {
                fillVisible = false;
                btnFill.Visible = fillVisible;
            }

            // The list now shows every item, so the show-selected button is enabled and its
            // caption is reset to offer Show selected again.
            if (!btnShowSelPN.Enabled)
            {
                btnShowSelPN.Enabled = true;
            }
            if (btnShowSelPN.Text == Properties.Resources.ShowAll)
            {
                btnShowSelPN.Text = Properties.Resources.ShowSelected;
            }

            sizeLastColumn(lvPN);
            lvPN.Sort();
            lvPN.EndUpdate();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Order matters here: headers first, then the lock on the list choice, then the starting
        /// list, then the fill.
        /// </summary>
        private void initForm(bool includeBlank)
        {
            ado = Main.ADO();
            btnShowSelPN.Text = Properties.Resources.ShowSelected;

            // set Title and Part Number / Process header text based on options...
            string partlabel = cfg.GetCfgStr(CfgItem.partlabel);
            
            // Swaps the "[Part Number]" placeholder in the title set by InitializeComponent for
            // the configured label.
            this.Text = this.Text.Replace("[Part Number]", partlabel);
            lvPN.Columns[0].Text = partlabel;

            if (spc)
            {
                if (traceKey != 0)
                {
                    // A non-zero trace key puts the trace label over the first column instead of
                    // the part label.
                    lvPN.Columns[0].Text = cfg.TraceLabel(traceKey);
                }
                lvPN.Columns[1].Text = Main.StatsLabels().LabelSPC(VStatItem.Std_DESCRIPT);
            }
            else
            {
                lvPN.Columns[1].Text = cfg.GetCfgStr(CfgItem.proclabel);
            }

            // set lvPri headers...
            lvPri.Columns[0].Text = lvPN.Columns[0].Text;
            lvPri.Columns[1].Text = lvPN.Columns[1].Text;

            // if configured to prepopulate with prioritized list, don't allow rdFull check.
            bool fillFull = spc ? cfg.GetBool(CfgItem.hideotherlistspc) : cfg.GetBool(CfgItem.hideotherlistdms);
            // Disables the radio group, so the user cannot switch away from the starting list.
            if (fillFull)
            {
                grpList.Enabled = false;
            }

            // make lvPri visible if configured...
            bool showFull = spc ? cfg.GetBool(CfgItem.showstdspc) : cfg.GetBool(CfgItem.showstddms);
            // Setting Checked can raise the radio buttons' CheckedChanged events, which call
            // updateLists; visibility is then set explicitly from showFull as well.
            rdFull.Checked = showFull;
            rdPrior.Checked = !showFull;

            lvPN.Visible = showFull;
            lvPri.Visible = !showFull;

            // decide when to populate pick list...
            bool fillAll = spc ? cfg.GetBool(CfgItem.fillstdspc) : cfg.GetBool(CfgItem.fillstddms);
            // When configured, both lists are filled now. Otherwise only the priority list is
            // filled, and only when it is the one shown; the full list waits for the Fill button.
            if (fillAll)
            {
                fillPri(false);
                fillStd(string.Empty, false, includeBlank);
            }
            else
            {
                fillVisible = true;
                btnFill.Visible = fillVisible;
                if (rdPrior.Checked)
                {
                    fillPri(false);
                }
            }
        }

        /// <summary>
        /// Does nothing until the list being searched has been filled once, since its snapshot is
        /// null before then.
        /// </summary>
        private void txtSearch_TextChanged(object sender, System.EventArgs e)
        {
            if (lvPri.Visible ? allPri != null : allPN != null)
            {
                if (lvPri.Visible)
                {
                    searchPN(lvPri, allPri, txtSearch.Text);
                }
                else
                {
                    searchPN(lvPN, allPN, txtSearch.Text);
                }
            }
        }

        /// <summary>
        /// Rebuilds lvPri from the user's priority list, keeping the selected rows when
        /// saveSelected is true. Each entry is split at its first tab, so "P100\tOP20" becomes P100
        /// and OP20, and an entry without a tab gets an empty second column.
        /// </summary>
        private void fillPri(bool saveSelected)
        {
            lvPri.BeginUpdate();
            this.Cursor = Cursors.WaitCursor;

            // collect the selected items...
            List<HSIItem> sel = selectedItems(lvPri, saveSelected);

            // empty the list...
            lvPri.Items.Clear();

            // get the priority list...
            string[] plist = HSIPriority.GetList(ado, cfg, Main.User().UserValue(UserItem.UserID), spc, true);
            foreach (string p in plist)
            {
                int tab = p.IndexOf("\t");
                if (tab > -1)
                {
                    HSIItem hi = new HSIItem();
                    hi.Text = p.Substring(0, tab);
                    hi.SubItems[1].Text = p.Substring(tab + 1);
                    lvPri.Items.Add(hi, false);
                }
                else
                {
                    HSIItem hi = new HSIItem();
                    hi.Text = p;
                    hi.SubItems[1].Text = string.Empty;
                    lvPri.Items.Add(hi, false);
                }
            }

            // restore selected items, adding as necessary...
            restoreSelected(lvPri, sel);

            // Snapshot used by the search box when lvPri is visible.
            allPri = new HSIItem[lvPri.Items.Count];
            lvPri.Items.CopyTo(ref allPri, 0);

            if (!btnShowSelPN.Enabled)
            {
                btnShowSelPN.Enabled = true;
            }
            if (btnShowSelPN.Text == Properties.Resources.ShowAll)
            {
                btnShowSelPN.Text = Properties.Resources.ShowSelected;
            }

            sizeLastColumn(lvPri);
            lvPri.Sort();
            lvPri.EndUpdate();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reselects saved rows in lv and appends any that are missing. caseSensitive is true for
        /// lvPN or in SPC mode, and then only the first column is compared; for lvPri in
        /// part/process mode both columns are compared.
        /// </summary>
        private void restoreSelected(HSIListView lv, List<HSIItem> sel)
        {
            if (sel.Count > 0)
            {
                bool caseSensitive = (lv == lvPN || spc);
                foreach (HSIItem lvi in sel)
                {
                    int found = -1;
                    if (caseSensitive)
                    {
                        found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text);
                    }
                    else
                    {
                        found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text, 1, lvi.SubItems[1].Text);
                    }
                    if (found == -1)
                    {
                        lv.Items.Add(lvi, false);
                        if (caseSensitive)
                        {
                            found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text);
                        }
                        else
                        {
                            found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text, 1, lvi.SubItems[1].Text);
                        }
                    }
                    if (found > -1)
                    {
                        lv.Items[found].Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns clones of lv's selected rows, or an empty list when saveSelected is false, so
        /// restoreSelected then does nothing.
        /// </summary>
        private List<HSIItem> selectedItems(HSIListView lv, bool saveSelected)
        {
            List<HSIItem> sel = new List<HSIItem>();
            if (saveSelected)
            {
                foreach (HSIItem lvi in lv.SelectedItems) 
                {
                    HSIItem clone = lvi.Clone();
                    sel.Add(clone);
                }
            }
            return sel;
        }

        /// <summary>
        /// Builds a condition from the Fill dialog's text. For example, "ab" without match case
        /// becomes "UPPER(PARTNO) Like 'AB%'", and in SPC mode " And " is appended so fillStd can
        /// put the INDEXUDL test after it. Empty text gives an empty condition, which loads
        /// everything.
        /// </summary>
        private void btnFill_Click(object sender, System.EventArgs e)
        {
            string lbl = cfg.GetStr(CfgItem.partlabel);
            string promptFull = HSIStrings.GetResourceString(Properties.Resources.FillPartProcList, lbl);
            string promptBeginsWith = HSIStrings.GetResourceString(Properties.Resources.FillPartProcBeginsWith, lbl);
            SearchDlg searchDlg = new SearchDlg(promptFull, promptBeginsWith, fillText, fillMatch);

            if (searchDlg.ShowDialog() == DialogResult.OK)
            {
                string sql = string.Empty;
                fillText = searchDlg.NewValue();
                fillMatch = searchDlg.MatchCase();
                string lookfor = fillText; // temp variable
                if (lookfor.Length > 0)
                {
                    if (fillMatch)
                    {
                        sql = "PARTNO Like '";
                    }
                    else
                    {
                        lookfor = lookfor.ToUpper();
                        sql = "UPPER(PARTNO) Like '";
                    }
                    sql += Main.ADO().FixQuotes(lookfor) + "%'";

                    if (spc)
                    {
                        sql += " And ";
                    }
                    else
                    {
                        // add the process column to the query if field is prepended with '%'
                        if (lookfor.StartsWith("%"))
                        {
                            if (fillMatch)
                            {
                                sql += " Or PROCESS Like '";
                            }
                            else
                            {
                                sql += " Or UPPER(PROCESS) Like '";
                            }
                            sql += Main.ADO().FixQuotes(lookfor) + "%'";
                        }
                    }
                }
                // The search box is cleared before both lists are refilled with their selections
                // kept.
                txtSearch.Text = string.Empty;
                fillStd(sql, true, false);
                fillPri(true);
            }
        }

        /// <summary>
        /// Toggles lvPN between only its selected rows and its full snapshot. Passing a null
        /// snapshot clears the list and leaves only the kept selections.
        /// </summary>
        private void btnShowSelPN_Click(object sender, System.EventArgs e)
        {
            if (btnShowSelPN.Text == Properties.Resources.ShowSelected)
            {
                searchPN(lvPN, null, string.Empty); // clear...
                btnShowSelPN.Text = Properties.Resources.ShowAll;
                if (allPN == null)
                {
                    // With no snapshot there is nothing to go back to, so the button is disabled
                    // until a fill enables it again.
                    btnShowSelPN.Enabled = false;
                }
            }
            else
            {
                searchPN(lvPN, allPN, string.Empty); // re-add all...
                btnShowSelPN.Text = Properties.Resources.ShowSelected;
            }
            // After going back to all rows, any search text is applied again.
            if (btnShowSelPN.Text == Properties.Resources.ShowSelected && txtSearch.Text.Length > 0)
            {
                txtSearch_TextChanged(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds lv from allItems filtered by srchText, always keeping the selected rows even
        /// when they do not match. Rows are compared on the first column only in SPC mode or when
        /// lv has fewer than two columns, and on both columns otherwise.
        /// </summary>
        private void searchPN(HSIListView lv, HSIItem[] allItems, string srchText)
        {
            // first collect all the selected items...
            List<HSIItem> sel = new List<HSIItem>();
            foreach (HSIItem lvi in lv.SelectedItems) 
            {
                HSIItem clone = lvi.Clone();
                sel.Add(clone);
            }

            // clear current items...
            lv.Items.Clear();
            // Selection indices are cleared together with the items, so stale indices cannot point
            // into the new contents.
            lv.SelectedIndices.Clear();

            if (allItems != null)
            {
                // now filter using the search text...
                var items = Main.SearchFilter(allItems, srchText.Trim());

                // add all the matching items back...
                lv.Items.AddRange(items);
            }

            // now restore the selected items...
            foreach (HSIItem lvi in sel)
            {
                int found = -1;
                if (spc || lv.Columns.Count < 2)
                {
                    found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text);
                }
                else 
                {
                    found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text, 1, lvi.SubItems[1].Text);
                }

                if (found == -1)
                {
                    lv.Items.Add(lvi, false);
                    if (spc || lv.Columns.Count < 2)
                    {
                        found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text);
                    }
                    else
                    {
                        found = Main.FindStringExactCaseSensitive(lv, 0, lvi.Text, 1, lvi.SubItems[1].Text);
                    }
                }
                if (found > -1)
                {
                    lv.Items[found].Selected = true;
                }
            }
        }

        /// <summary>
        /// Assigns -2 to the last column's width, reads back the width the control resolved, and
        /// takes 3 pixels off it.
        /// </summary>
        private void sizeLastColumn(HSIListView lv)
        {
            int lastCol = lv.Columns.Count - 1;
            lv.Columns[lastCol].Width = -2;
            lv.Columns[lastCol].Width = lv.Columns[lastCol].Width - 3;
        }

        /// <summary>
        /// Only lvPN is resized here; lvPri is sized when fillPri runs.
        /// </summary>
        private void PickPartDlg_SizeChanged(object sender, System.EventArgs e)
        {
            sizeLastColumn(lvPN);
        }

        void PickPartDlg_Shown(object sender, EventArgs e)
        {
            if (sizeColumns)
            {
                PickPartDlg_SizeChanged(this, new EventArgs());
                sizeColumns = false;
            }

            // Runs SelectCurrent again with setTop on the first selected row, so it is scrolled
            // into view now that the form is displayed.
            if (selectCurrent)
            {
                ArrayList selItems = lvPN.SelectedItems;

                if (selItems.Count > 0)
                {
                    if (selItems[0] is HSIItem)
                    {
                        SelectCurrent(((HSIItem)selItems[0]).Text, null, true);
                    }
                }
                selectCurrent = false;
            }
        }

        #region External: Current, PartNumber, PartNumbers, process, processes, part/process...
        /// <summary>
        /// Selects part, or the part/process pair, in both lists and adds a row wherever it is
        /// missing, even in a list that has not been filled yet. An empty part does nothing, and a
        /// null part throws NullReferenceException when its Length is read. setTop scrolls each
        /// list to the row.
        /// </summary>
        public void SelectCurrent(string part, string proc, bool setTop)
        {
            // If the current part is not in the selected lists, add it...
            if (part.Length > 0)
            {
                if (spc)
                {
                    int found = Main.FindStringExactCaseSensitive(lvPN, 0, part);
                    if (found == -1)
                    {
                        lvPN.Items.Add(part, true);
                        found = Main.FindStringExactCaseSensitive(lvPN, 0, part);
                    }
                    if (found > -1)
                    {
                        lvPN.Items[found].Selected = true;
                    }
                    if (setTop && found > -1)
                    {
                        lvPN.MakeVisible(found);
                    }

                    found = Main.FindStringExactCaseSensitive(lvPri, 0, part);
                    if (found == -1)
                    {
                        lvPri.Items.Add(part, true);
                        found = Main.FindStringExactCaseSensitive(lvPri, 0, part);
                    }
                    if (found > -1)
                    {
                        lvPri.Items[found].Selected = true;
                    }
                    if (setTop && found > -1)
                    {
                        lvPri.MakeVisible(found);
                    }
                }
                else
                {
                    // In part/process mode a row counts as found only when both columns match.
                    int foundAt = Main.FindStringExactCaseSensitive(lvPN, 0, part, 1, proc);
                    if (foundAt == -1)
                    {
                        HSIItem newItem = new HSIItem();
                        newItem.Text = part;
                        newItem.SubItems[1].Text = proc;
                        lvPN.Items.Add(newItem, true);
                        foundAt = Main.FindStringExactCaseSensitive(lvPN, 0, part, 1, proc);
                    }
                    if (foundAt > -1)
                    {
                        lvPN.Items[foundAt].Selected = true;
                    }
                    if (setTop && foundAt > -1)
                    {
                        lvPN.MakeVisible(foundAt);
                    }

                    foundAt = Main.FindStringExactCaseSensitive(lvPri, 0, part, 1, proc);
                    if (foundAt == -1)
                    {
                        HSIItem newItem = new HSIItem();
                        newItem.Text = part;
                        newItem.SubItems[1].Text = proc;
                        lvPri.Items.Add(newItem, true);
                        foundAt = Main.FindStringExactCaseSensitive(lvPri, 0, part, 1, proc);
                    }
                    if (foundAt > -1)
                    {
                        lvPri.Items[foundAt].Selected = true;
                    }
                    if (setTop && foundAt > -1)
                    {
                        lvPri.MakeVisible(foundAt);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the list chosen by the radio buttons, not the one that is visible. It returns the
        /// trimmed first column of the first selected row, or an empty string when nothing is
        /// selected.
        /// </summary>
        public string PartNumber()
        {
            if (rdPrior.Checked)
            {
                if (lvPri.SelectedItems.Count > 0)
                {
                    return ((HSIItem)lvPri.SelectedItems[0]).Text.Trim();
                }
            }
            else
            {
                if (lvPN.SelectedItems.Count > 0)
                {
                    return ((HSIItem)lvPN.SelectedItems[0]).Text.Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Trimmed first column of every selected row in the list chosen by the radio buttons; the
        /// result is empty when nothing is selected.
        /// </summary>
        public List<string> PartNumbers()
        {
            List<string> parts = new List<string>();

            if (rdPrior.Checked)
            {
                foreach (HSIItem hi in lvPri.SelectedItems)
                {
                    parts.Add(hi.Text.Trim());
                }
            }
            else
            {
                foreach (HSIItem hi in lvPN.SelectedItems)
                {
                    parts.Add(hi.Text.Trim());
                }
            }

            return parts;
        }

        /// <summary>
        /// With a trace key in SPC mode the first column holds the process itself, so the selected
        /// first column value is returned. Otherwise the value is read from the list chosen by the
        /// list option.
        /// </summary>
        public string Process()
        {
            if (spc && traceKey > 0)
            {
                return PartNumber();
            }
            else if ((rdPrior.Checked ? lvPri : lvPN).SelectedItems.Count > 0)
            {
                return ((HSIItem)(rdPrior.Checked ? lvPri : lvPN).SelectedItems[0]).SubItems[1].Text.Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the list chosen by the list option.
        /// </summary>
        public List<string[]> PartProcesses()
        {
            List<string[]> pp = new List<string[]>();
            foreach (HSIItem hi in (rdPrior.Checked ? lvPri : lvPN).SelectedItems)
            {
                pp.Add(new string[]{ hi.Text.Trim(), hi.SubItems[1].Text.Trim() });
            }
            return pp;
        }

        /// <summary>
        /// First pair from PartProcesses, or null when nothing is selected.
        /// </summary>
        public string[] PartProcess()
        {
            List<string[]> pp = PartProcesses();
            if (pp.Count > 0)
            {
                return pp[0];
            }
            return null;
        }
        #endregion External

        #region Events...
        public string SearchString()
        {
            return txtSearch.Text;
        }

        /// <summary>
        /// Null or empty input leaves the box unchanged. Other text raises TextChanged, which
        /// filters the visible list.
        /// </summary>
        public void SetSearchString(string search)
        {
            if (!string.IsNullOrEmpty(search))
            {
                txtSearch.Text = search;
            }
        }

        /// <summary>
        /// Only in single-selection mode does a double-click accept the dialog. It sets an OK
        /// result and hides the form.
        /// </summary>
        private void lvPN_DoubleClick(object sender, System.EventArgs e)
        {
            if (!lvPN.AllowMultiselect && lvPN.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
                Hide();
            }
        }

        /// <summary>
        /// OK ends the dialog through the button's DialogResult, which InitializeComponent sets.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {

        }

        // Show or hide the select all button.
        public void ShowSelectAllButton(bool showit)
        {
            // The button is shown only when lvPN allows multiple selection. The multiselect
            // constructors enable it on both lists together.
            if (showit)
            {
                if (lvPN.AllowMultiselect)
                {
                    btnSelAll.Visible = true;
                }
            }
            else
            {
                btnSelAll.Visible = false;
            }
        }

        /// <summary>
        /// Selects every row of the visible list, but only when multiselect is on.
        /// </summary>
        private void btnSelAll_Click(object sender, System.EventArgs e)
        {
            if (lvPN.AllowMultiselect)
            {
                if (lvPri.Visible)
                {
                    foreach (HSIItem lvi in lvPri.Items)
                    {
                        lvi.Selected = true;
                    }
                }
                else
                {
                    foreach (HSIItem lvi in lvPN.Items)
                    {
                        lvi.Selected = true;
                    }
                }
            }
        }

        private void lvPN_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A runs Select All. Only lvPN has this key handler.
            if (e.KeyCode == Keys.A && e.Control)
            {
                btnSelAll_Click(sender, e);
            }
        }

        private void rdFull_CheckedChanged(object sender, EventArgs e)
        {
            updateLists(false);
        }

        private void rdPrior_CheckedChanged(object sender, EventArgs e)
        {
            updateLists(true);
        }

        /// <summary>
        /// Shows one list and hides the other, then reapplies the search text to the list that is
        /// now visible.
        /// </summary>
        private void updateLists(bool showPri)
        {
            lvPri.Visible = showPri;
            lvPN.Visible = !showPri;
            txtSearch_TextChanged(null, null);
        }

        /// <summary>
        /// Same rule as for lvPN: a double-click accepts the dialog only in single-selection mode.
        /// </summary>
        private void lvPri_DoubleClick(object sender, EventArgs e)
        {
            if (!lvPri.AllowMultiselect && lvPri.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
                Hide();
            }
        }
        #endregion Events

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Both list views get the same location and size, so visibility alone decides which one is
        /// seen. Fill and Select All start hidden, OK and Cancel carry the accept and cancel
        /// results, and the bracketed header and title texts are placeholders that initForm
        /// replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btnShowSelPN = new System.Windows.Forms.Button();
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.btnFill = new System.Windows.Forms.Button();
            this.lvPN = new HSIListView();
            this.colHdrPN = new HSIColumn();
            this.colHdrPN2 = new HSIColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.grpList = new System.Windows.Forms.GroupBox();
            this.rdPrior = new System.Windows.Forms.RadioButton();
            this.rdFull = new System.Windows.Forms.RadioButton();
            this.lvPri = new HSIListView();
            this.columnHeader1 = new HSIColumn();
            this.columnHeader2 = new HSIColumn();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpList.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // btnShowSelPN
            // 
            this.btnShowSelPN.Location = new System.Drawing.Point(395, 299);
            this.btnShowSelPN.Name = "btnShowSelPN";
            this.btnShowSelPN.Size = new System.Drawing.Size(120, 28);
            this.btnShowSelPN.TabIndex = 7;
            this.btnShowSelPN.Text = "Show selected";
            this.btnShowSelPN.UseVisualStyleBackColor = true;
            this.btnShowSelPN.Click += new System.EventHandler(this.btnShowSelPN_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSearch.Location = new System.Drawing.Point(12, 291);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(47, 13);
            this.lblSearch.TabIndex = 5;
            this.lblSearch.Text = "Search";
            this.toolTip.SetToolTip(this.lblSearch, "Prepend \'R:\' to use a regular expression.");
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(12, 307);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(142, 20);
            this.txtSearch.TabIndex = 6;
            this.toolTip.SetToolTip(this.txtSearch, "Prepend \'R:\' to use a regular expression.");
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // btnFill
            // 
            this.btnFill.Location = new System.Drawing.Point(286, 348);
            this.btnFill.Name = "btnFill";
            this.btnFill.Size = new System.Drawing.Size(103, 28);
            this.btnFill.TabIndex = 8;
            this.btnFill.Text = "Fill list...";
            this.btnFill.UseVisualStyleBackColor = true;
            this.btnFill.Visible = false;
            this.btnFill.Click += new System.EventHandler(this.btnFill_Click);
            // 
            // lvPN
            //
            this.lvPN.AllowColumnResize = true;
            this.lvPN.AllowMultiselect = false;
            this.lvPN.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvPN.AlternatingColors = false;
            this.lvPN.AutoHeight = true;
            this.lvPN.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvPN.BackgroundStretchToFit = true;
            this.lvPN.Columns.AddRange(new HSIColumn[] {
            this.colHdrPN,
            this.colHdrPN2});
            this.lvPN.ControlStyle = HSIControlStyles.Flat;
            this.lvPN.CausesValidation = false;
            this.lvPN.FullRowSelect = true;
            this.lvPN.GridColor = System.Drawing.Color.Transparent;
            this.lvPN.GridLines = HSIGridLines.None;
            this.lvPN.GridLineStyle = HSIGridLineStyles.Horizontal;
            this.lvPN.GridTypes = HSIGridTypes.Both;
            this.lvPN.HeaderHeight = 22;
            this.lvPN.HeaderVisible = true;
            this.lvPN.HeaderWordWrap = false;
            this.lvPN.HotColumnTracking = false;
            this.lvPN.HotItemTracking = false;
            this.lvPN.HotTrackingColor = System.Drawing.Color.LightGray;
            this.lvPN.HoverEvents = false;
            this.lvPN.HoverTime = 1;
            this.lvPN.ImageList = null;
            this.lvPN.ItemHeight = 18;
            this.lvPN.ItemWordWrap = false;
            this.lvPN.Location = new System.Drawing.Point(12, 12);
            this.lvPN.Name = "lvPN";
            this.lvPN.Selectable = true;
            this.lvPN.SelectedTextColor = System.Drawing.Color.White;
            this.lvPN.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvPN.ShowBorder = true;
            this.lvPN.ShowFocusRect = false;
            this.lvPN.Size = new System.Drawing.Size(643, 270);
            this.lvPN.SortType = SortTypes.AutoSort;
            this.lvPN.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvPN.TabIndex = 9;
            this.lvPN.DoubleClick += new System.EventHandler(this.lvPN_DoubleClick);
            this.lvPN.KeyDown += new KeyEventHandler(this.lvPN_KeyDown);
            // 
            // colHdrPN
            // 
            this.colHdrPN.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.None;
            this.colHdrPN.CheckBoxes = false;
            this.colHdrPN.ImageIndex = -1;
            this.colHdrPN.Name = "Name";
            this.colHdrPN.NumericSort = false;
            this.colHdrPN.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.colHdrPN.Text = "[Part]";
            this.colHdrPN.Width = 404;
            // 
            // colHdrPN2
            // 
            this.colHdrPN2.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.None;
            this.colHdrPN2.CheckBoxes = false;
            this.colHdrPN2.ImageIndex = -1;
            this.colHdrPN2.Name = "Name";
            this.colHdrPN2.NumericSort = false;
            this.colHdrPN2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.colHdrPN2.Text = "[Desc]";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(535, 348);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 28);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(12, 348);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(120, 28);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new System.Drawing.Point(286, 299);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(103, 28);
            this.btnSelAll.TabIndex = 12;
            this.btnSelAll.Text = "Select All";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Visible = false;
            this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
            // 
            // grpList
            // 
            this.grpList.Controls.Add(this.rdPrior);
            this.grpList.Controls.Add(this.rdFull);
            this.grpList.Location = new System.Drawing.Point(161, 291);
            this.grpList.Name = "grpList";
            this.grpList.Size = new System.Drawing.Size(119, 68);
            this.grpList.TabIndex = 13;
            this.grpList.TabStop = false;
            this.grpList.Text = "List Contents";
            // 
            // rdPrior
            // 
            this.rdPrior.AutoSize = true;
            this.rdPrior.Location = new System.Drawing.Point(7, 43);
            this.rdPrior.Name = "rdPrior";
            this.rdPrior.Size = new System.Drawing.Size(88, 17);
            this.rdPrior.TabIndex = 1;
            this.rdPrior.TabStop = true;
            this.rdPrior.Text = "Priority List";
            this.rdPrior.UseVisualStyleBackColor = true;
            this.rdPrior.CheckedChanged += new System.EventHandler(this.rdPrior_CheckedChanged);
            // 
            // rdFull
            // 
            this.rdFull.AutoSize = true;
            this.rdFull.Location = new System.Drawing.Point(7, 20);
            this.rdFull.Name = "rdFull";
            this.rdFull.Size = new System.Drawing.Size(69, 17);
            this.rdFull.TabIndex = 0;
            this.rdFull.TabStop = true;
            this.rdFull.Text = "Full List";
            this.rdFull.UseVisualStyleBackColor = true;
            this.rdFull.CheckedChanged += new System.EventHandler(this.rdFull_CheckedChanged);
            // 
            // lvPri
            //
            this.lvPri.AllowColumnResize = true;
            this.lvPri.AllowMultiselect = false;
            this.lvPri.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvPri.AlternatingColors = false;
            this.lvPri.AutoHeight = true;
            this.lvPri.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvPri.BackgroundStretchToFit = true;
            this.lvPri.Columns.AddRange(new HSIColumn[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvPri.ControlStyle = HSIControlStyles.Flat;
            this.lvPri.CausesValidation = false;
            this.lvPri.FullRowSelect = true;
            this.lvPri.GridColor = System.Drawing.Color.Transparent;
            this.lvPri.GridLines = HSIGridLines.None;
            this.lvPri.GridLineStyle = HSIGridLineStyles.Horizontal;
            this.lvPri.GridTypes = HSIGridTypes.Both;
            this.lvPri.HeaderHeight = 22;
            this.lvPri.HeaderVisible = true;
            this.lvPri.HeaderWordWrap = false;
            this.lvPri.HotColumnTracking = false;
            this.lvPri.HotItemTracking = false;
            this.lvPri.HotTrackingColor = System.Drawing.Color.LightGray;
            this.lvPri.HoverEvents = false;
            this.lvPri.HoverTime = 1;
            this.lvPri.ImageList = null;
            this.lvPri.ItemHeight = 18;
            this.lvPri.ItemWordWrap = false;
            this.lvPri.Location = new System.Drawing.Point(12, 12);
            this.lvPri.Name = "lvPri";
            this.lvPri.Selectable = true;
            this.lvPri.SelectedTextColor = System.Drawing.Color.White;
            this.lvPri.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvPri.ShowBorder = true;
            this.lvPri.ShowFocusRect = false;
            this.lvPri.Size = new System.Drawing.Size(643, 270);
            this.lvPri.SortType = SortTypes.AutoSort;
            this.lvPri.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvPri.TabIndex = 14;
            this.lvPri.DoubleClick += new System.EventHandler(this.lvPri_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.None;
            this.columnHeader1.CheckBoxes = false;
            this.columnHeader1.ImageIndex = -1;
            this.columnHeader1.Name = "Name";
            this.columnHeader1.NumericSort = false;
            this.columnHeader1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.columnHeader1.Text = "[Part]";
            this.columnHeader1.Width = 404;
            // 
            // columnHeader2
            // 
            this.columnHeader2.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.None;
            this.columnHeader2.CheckBoxes = false;
            this.columnHeader2.ImageIndex = -1;
            this.columnHeader2.Name = "Namex";
            this.columnHeader2.NumericSort = false;
            this.columnHeader2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.columnHeader2.Text = "[Desc]";
            // 
            // PickPartDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(670, 388);
            this.Controls.Add(this.lvPri);
            this.Controls.Add(this.grpList);
            this.Controls.Add(this.btnSelAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lvPN);
            this.Controls.Add(this.btnFill);
            this.Controls.Add(this.btnShowSelPN);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.txtSearch);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "7315");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PickPartDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pick [Part Number]";
            this.Shown += new System.EventHandler(this.PickPartDlg_Shown);
            this.SizeChanged += new System.EventHandler(this.PickPartDlg_SizeChanged);
            this.grpList.ResumeLayout(false);
            this.grpList.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code
    }
}
