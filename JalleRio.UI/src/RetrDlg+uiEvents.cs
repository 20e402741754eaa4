/*
 * Event handlers for the retrieval dialog. They fill and filter the part, process and priority
 * list views, and they keep the user's selection across each refill or search. They also lay out
 * the chart-choice lists, build tooltips and lookups over the settings tree, fill the summary
 * grid, and save list settings on close. The handlers share several fields: fillText and fillMatch
 * hold the last fill entry, stdSql holds the fill filter, allPN, allProc and allPri hold the full
 * item arrays, and ttipSearch caches tooltip labels. Layout waits for retrChoices to be set, and
 * the first Shown event runs it once through the sizeColumns flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalleRio.Retrieval;

namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        #region Methods

        /// <summary>
        /// Asks for a prefix through SearchDlg, turns it into a LIKE clause stored in stdSql, and
        /// reloads the standard list with fillStd(true). The dialog label uses the process label
        /// only outside SPC mode with the process option checked; every other case uses the part
        /// label.
        /// </summary>
        private void btnFill_Click(object sender, EventArgs e)
        {
            string nm;
            if (!this.spc && this.optProc.Checked)
                nm = cfg.GetStr(CfgItem.proclabel);
            else
                nm = cfg.GetStr(CfgItem.partlabel);
            string tt = HSIStrings.GetResourceString(Properties.Resources.FillPartProcList, nm);
            string lb =  HSIStrings.GetResourceString(Properties.Resources.FillPartProcBeginsWith, nm);
            // The dialog is seeded with the previous fillText and fillMatch, so it reopens showing
            // the user's last entry and case choice.
            SearchDlg dlg = new SearchDlg(tt, lb, fillText, fillMatch);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                String sql = string.Empty;
                fillText = dlg.NewValue();
                fillMatch = dlg.MatchCase();
                string fillStr = fillText;
                // Empty input skips the clause building, so stdSql is set to an empty string
                // before the refill.
                if (fillStr.Length > 0)
                {
                    String col = "_DATA";
                    // With match case on, the column is compared as stored; otherwise both the
                    // column and the text are upper-cased. For example, "ab" without match case
                    // gives UPPER(_DATA.PARTNO) Like 'AB%'.
                    if (fillMatch)
                    {
                        sql = col + ".PARTNO Like '";
                    }
                    else
                    {
                        fillStr = fillStr.ToUpper();
                        sql = "UPPER(" + col + ".PARTNO) Like '";
                    }
                    // The user text passes through FixQuotes before it is placed inside the
                    // quotes, and the trailing % makes this a prefix match.
                    sql = sql + Main.ADO().FixQuotes(fillStr) + "%'";

                    // SPC mode only searches PARTNO. Otherwise, text that begins with % also
                    // searches PROCESS: "%12" without match case becomes UPPER(_DATA.PARTNO) Like
                    // '%12%' Or UPPER(_DATA.PROCESS) Like '%12%'.
                    if (this.spc)
                        sql += " ";
                    else
                        if (fillStr.StartsWith("%"))
                        {
                            if (fillMatch)
                            {
                                sql = sql + " Or " + col + ".PROCESS Like '";
                            }
                            else
                            {
                                sql = sql + " Or " + "UPPER(" + col + ".PROCESS) Like '";
                            }
                            sql = sql + Main.ADO().FixQuotes(fillStr) + "%'";
                        }
                }
                this.stdSql = sql;

                // The search-by choice is reset and the search box emptied before fillStd runs, so
                // the new list is not narrowed by an older search string.
                setSelectedIndexToDefault();
                txtSearch.Text = string.Empty;
                fillStd(true);
            }
        }

        /// <summary>
        /// The button caption doubles as the toggle state. Each branch sets the caption to the
        /// opposite resource string, so the next click does the other action.
        /// </summary>
        private void btnShowSelPN_Click(object sender, EventArgs e)
        {
            if (btnShowSelPN.Text == Properties.Resources.ShowSelected)
                showSelectedPNs();
            else
                showAllPNs();
        }

        /// <summary>
        /// Passing null as the item array makes searchPN clear the list and put back only the items
        /// that were selected.
        /// </summary>
        private void showSelectedPNs()
        {
            HSIListView lv = currentListView();
            searchPN(lv, null, string.Empty);
            btnShowSelPN.Text = Properties.Resources.ShowAll;
            lv.Focus();
        }

        /// <summary>
        /// Picks the master array that matches the checked option button and reloads it with no
        /// search text. If the search box holds text, the search is then applied again through its
        /// TextChanged handler.
        /// </summary>
        private void showAllPNs()
        {
            HSIListView lv = currentListView();
            HSIItem[] all;
            if (this.optPri.Checked)
                all = this.allPri;
            else if (this.optProc.Checked)
                all = this.allProc;
            else
                all = this.allPN;
            searchPN(lv, all, string.Empty);
            btnShowSelPN.Text = Properties.Resources.ShowSelected;
            lv.Focus();
            if (txtSearch.Text.Length > 0)
                txtSearch_TextChanged(null, new EventArgs());
        }

        /// <summary>
        /// Snapshots the selected rows as clones, clears the list, loads the filtered rows from
        /// allItems when it is not null, and then selects each snapshot again. A selected row that
        /// the filter excludes is appended, so a search never drops the user's selection. Clones
        /// are kept because Clear discards the original rows, and the copies are what get added
        /// back.
        /// </summary>
        private void searchPN(HSIListView lv, HSIItem[] allItems, string srchText)
        {
            List<HSIItem> selItems = new List<HSIItem>();
            foreach (HSIItem item in lv.Items)
            {
                if (item.Selected)
                {
                    HSIItem newItem = item.Clone();
                    selItems.Add(newItem);
                }
            }
            lv.Items.Clear();
            lv.SelectedIndices.Clear();
            if (allItems != null)
            {
                HSIItem[] items;
                // Index 0 of the search-by combo filters through Main.SearchFilter; any other
                // index uses Main.SearchFilterBySubItem. The text is trimmed either way.
                if (this.searchByComboBox.SelectedIndex == 0)
                    items = Main.SearchFilter(allItems, srchText.Trim());
                else
                    items = Main.SearchFilterBySubItem(allItems, srchText.Trim());
                lv.Items.AddRange(items);
            }
            foreach (HSIItem item in selItems)
            {
                int ind = -1;
                // In SPC mode, or when the list has fewer than two columns, a row matches on its
                // first column alone. Otherwise both the first and second columns must match
                // case-sensitively, so the same part listed under two processes stays two distinct
                // rows.
                if (this.spc || lv.Columns.Count < 2)
                    ind = Main.FindStringExactCaseSensitive(lv, 0, item.Text);
                else
                    ind = Main.FindStringExactCaseSensitive(lv, 0, item.Text, 1, item.SubItems[1].Text);
                if (ind == -1)
                {
                    // A missing row is appended and marked selected, then looked up again so ind
                    // points at the new row.
                    lv.Items.Add(item, false);
                    item.Selected = true;
                    if (this.spc || lv.Columns.Count < 2)
                        ind = Main.FindStringExactCaseSensitive(lv, 0, item.Text);
                    else
                        ind = Main.FindStringExactCaseSensitive(lv, 0, item.Text, 1, item.SubItems[1].Text);
                }
                if (ind > -1)
                    lv.Items[ind].Selected = true;
            }
        }

        /// <summary>
        /// Writes key=value under the "Report" section of the attribute text through
        /// HSIStrings.SetAttr, naming the key by the enum's ToString.
        /// </summary>
        private string addAttr(string text, ReportAttribute key, string value)
        {
            string rtn = HSIStrings.SetAttr(text, "Report", key.ToString(), value, false);
            return rtn;
        }

        private void sizeLastColumn(HSIListView lv)
        {
        }

        /// <summary>
        /// Lays out the chart tab. btnClear is centred, lstSingle fills the left side up to the
        /// button, and lstMult mirrors it on the right. For example, with a tab width of 600, a
        /// button width of 80 and lstSingle.Left of 10, the button sits at 260, lstSingle is 240
        /// wide, and lstMult starts at 350.
        /// </summary>
        private void RetrDlg_SizeChanged(object sender, System.EventArgs e)
        {
            // Mono scales the form inside InitializeComponent, before the choices are set; Shown lays it out.
            if (this.retrChoices == null) return;
            sizeLastColumn(this.lvProc);
            sizeLastColumn(this.lvPN);
            sizeLastColumn(this.lvPri);

            this.btnClear.Location =
                new Point((this.tabChart.Width - this.btnClear.Width) / 2, (this.tabChart.Height - this.btnClear.Height) / 2);
            // The left margin of lstSingle is reused as the gap on each side of the button, so
            // both lists keep the same spacing.
            int w = this.lstSingle.Left;
            this.lstSingle.Width = this.btnClear.Left - (w * 2);
            // The height leaves a bottom margin equal to the label's top offset.
            this.lstSingle.Height = this.tabChart.Height - this.lstSingle.Top - this.lblSingle.Top;

            this.lstMult.Left = this.btnClear.Right + w;
            this.lstMult.Width = this.lstSingle.Width;
            this.lstMult.Height = this.lstSingle.Height;

            this.lblMult.Left = this.lstMult.Left;

            // In SPC mode lstMult runs the full height beside lstSingle. Otherwise lstMult shrinks
            // to 30 pixels at the bottom, and lstSingleMult takes the space above it.
            if (this.spc)
            {
                this.lstMult.Height = this.lstSingle.Height;
            }
            else
            {
                this.lstMult.Height = 30;

                this.lstSingleMult.Left = this.lstMult.Left;
                this.lstSingleMult.Width = this.lstMult.Width;
                // lstSingleMult leaves room for two label heights plus lstMult. With lstSingle 300
                // high and a label 15 high, it gets 300 - 30 - 30 = 240.
                this.lstSingleMult.Height = this.lstSingle.Height - this.lstMult.Height - (this.lblMult.Height * 2);
                this.lstSingleMult.Left = this.lstMult.Left;

                this.lblSingleMult.Left = this.lstMult.Left;

                // lstMult goes below lstSingleMult after a two-label gap, its label sits directly
                // above it, and the list then moves 4 pixels further down so the label does not
                // touch it.
                this.lstMult.Top = this.lstSingle.Top + this.lstSingleMult.Height + (this.lblMult.Height * 2);
                this.lblMult.Top = this.lstMult.Top - this.lblMult.Height;
                this.lstMult.Top += 4;
            }
        }

        /// <summary>
        /// Runs the layout once when the form first appears, because SizeChanged returns early
        /// while retrChoices is still null. Clearing sizeColumns keeps later Shown events from
        /// laying the form out again.
        /// </summary>
        private void RetrDlg_Shown(object sender, System.EventArgs e)
        {
            if (sizeColumns)
            {
                this.RetrDlg_SizeChanged(this, new EventArgs());
                sizeColumns = false;
            }
        }

        #region ToolTip Attributes

        /// <summary>
        /// Sets the tree's tooltip to a description of the node under the mouse. Only nodes tagged
        /// with NodeData get text; everything else leaves text empty, which clears the tooltip.
        /// </summary>
        private void tvSettings_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode node = tvSettings.GetNodeAt(e.X, e.Y);
            string text = string.Empty;
            if (node != null)
            {
                if (node != null && node.Tag != null && node.Tag is NodeData)
                {
                    // Builds the label cache once, from four pipe-separated config strings: 3
                    // calendar-mode labels, 2 DPM across-process labels, 2 DPM method labels and 5
                    // control-data-type labels, giving indexes 0 to 11. Each string must split
                    // into at least that many parts, or the indexing throws.
                    if (this.ttipSearch.Count == 0)
                    {
                        string[] items = HSIStrings.SplitPipes(CfgStr.calendarmodeitems);
                        this.ttipSearch.Add(items[0]);
                        this.ttipSearch.Add(items[1]);
                        this.ttipSearch.Add(items[2]);
                        string[] items2 = HSIStrings.SplitPipes(CfgStr.dpmacrossprocessitems);
                        this.ttipSearch.Add(items2[0]);
                        this.ttipSearch.Add(items2[1]);
                        string[] items3 = HSIStrings.SplitPipes(CfgStr.dpmmethoditems);
                        this.ttipSearch.Add(items3[0]);
                        this.ttipSearch.Add(items3[1]);
                        string[] items4 = HSIStrings.SplitPipes(CfgStr.ctrldatatypeitems);
                        this.ttipSearch.Add(items4[0]);
                        this.ttipSearch.Add(items4[1]);
                        this.ttipSearch.Add(items4[2]);
                        this.ttipSearch.Add(items4[3]);
                        this.ttipSearch.Add(items4[4]);
                    }
                    NodeData data = (NodeData)node.Tag;
                    // Filter nodes only get a tooltip when their text carries the multiple-filters
                    // marker; the tooltip then lists the filters that make up the value.
                    if (data.Key == VStatItem.Filter.ToString() || data.Key == DStatItem.Filter.ToString())
                    {
                        if (node.Text.Contains(JalleRio.Properties.Resources.MultipleFilters))
                        {
                            String filterValue = data.Value.ToString();
                            MultFilterMode md = MultFilter.MultipleFilterMode(filterValue);
                            while (filterValue.Contains("||")) filterValue = filterValue.Replace("||", "|");
                            if (md == MultFilterMode.Any)
                                filterValue = "[+] " + filterValue;
                            text = filterValue.Replace("|", ", ").Replace("&bar;", "|").Replace(Properties.Resources.NotSet, Properties.Resources.AllData);
                        }
                    }
                    else
                        if (node.Text == this.ttipSearch[0])
                        {
                            text = CfgStr.calendarmodeitemtooltip0;
                        }
                        else
                            if (node.Text == this.ttipSearch[1])
                            {
                                text = CfgStr.calendarmodeitemtooltip1;
                            }
                            else
                                if (node.Text == this.ttipSearch[2])
                                {
                                    text = CfgStr.calendarmodeitemtooltip2;
                                }
                                else
                                    if (node.Text == CfgStr.nnmedian)
                                    {
                                        text = CfgStr.nnmediantooltip;
                                    }
                                    else
                                        if (node.Text == CfgStr.nn95)
                                        {
                                            text = CfgStr.nn95tooltip;
                                        }
                                        else
                                            if (node.Text == this.ttipSearch[3])
                                            {
                                                // Current values of related settings are looked up
                                                // in the node's top-level group and put into the
                                                // tooltip. The fixed strings are used when a setting
                                                // node is absent.
                                                string process = findNodeValue(node, CfgItem.DMSProcess.ToString(), true, "Process").ToString();
                                                string cols = findNodeValue(node, CfgItem.DMSDefects.ToString(), true, "Defects").ToString();
                                                string units = findNodeValue(node, CfgItem.DMSUnits.ToString(), true, "Units").ToString();
                                                text = HSIStrings.GetResourceString(CfgStr.dpmacrossprocessitemtooltip0, process, cols, units);
                                            }
                                            else
                                                if (node.Text == this.ttipSearch[4])
                                                {
                                                    string process = findNodeValue(node, CfgItem.DMSProcess.ToString(), true, "Process").ToString();
                                                    text = HSIStrings.GetResourceString(CfgStr.dpmacrossprocessitemtooltip1, process);
                                                }
                                                else
                                                    if (node.Text == this.ttipSearch[5])
                                                    {
                                                        string cols = findNodeValue(node, CfgItem.DMSDefects.ToString(), true, "Defects").ToString();
                                                        string units = findNodeValue(node, CfgItem.DMSUnitsInSample.ToString(), true, "Sample size").ToString();
                                                        text = HSIStrings.GetResourceString(CfgStr.dpmmethoditemtooltip0, cols, units);
                                                    }
                                                    else
                                                        if (node.Text == this.ttipSearch[6])
                                                        {
                                                            string cols = findNodeValue(node, CfgItem.DMSDefects.ToString(), true, "Defects").ToString();
                                                            text = HSIStrings.GetResourceString(CfgStr.dpmmethoditemtooltip1, cols);
                                                        }
                                                        else
                                                            if (node.Text.StartsWith(CfgStr.lasthr.ToString()))
                                                            {
                                                                text = CfgStr.lasthrtooltip;
                                                            }
                                                            else
                                                                if (node.Text.StartsWith(CfgStr.ewmaweight))
                                                                {
                                                                    text = CfgStr.ewmaweighttooltip;
                                                                }
                                                                else
                                                                    if (node.Text == CfgStr.dpmnozero)
                                                                    {
                                                                        string yldf = findNodeValue(node, CfgItem.DMSYieldFilter.ToString(), true, "Defect").ToString();
                                                                        text = HSIStrings.GetResourceString(CfgStr.dpmnozerotooltip, yldf);
                                                                    }
                                                                    else
                                                                        if (node.Text == CfgStr.dpmconservative)
                                                                        {
                                                                            string yldf = findNodeValue(node, CfgItem.DMSYieldFilter.ToString(), true, "Defect").ToString();
                                                                            text = HSIStrings.GetResourceString(CfgStr.dpmconservativetooltip, yldf);
                                                                        }
                                                                        else
                                                                            if (node.Text == this.ttipSearch[7])
                                                                            {
                                                                                text = CfgStr.ctrldatatypeitemtooltip0;
                                                                            }
                                                                            else
                                                                                if (node.Text == this.ttipSearch[8])
                                                                                {
                                                                                    // Indexes 8 and 10 share one format and 9 and 11
                                                                                    // share another. 8 and 9 fill in the NPNCols value,
                                                                                    // while 10 and 11 fill in the DMSDefects value, each
                                                                                    // with the sample size.
                                                                                    string ncols = findNodeValue(node, CfgItem.NPNCols.ToString(), true, "NCU").ToString();
                                                                                    string samp = findNodeValue(node, CfgItem.DMSUnitsInSample.ToString(), true, "Sample size").ToString();
                                                                                    text = HSIStrings.GetResourceString(CfgStr.ctrldatatypeitemtooltip1or3, ncols, samp);
                                                                                }
                                                                                else
                                                                                    if (node.Text == this.ttipSearch[9])
                                                                                    {
                                                                                        string ncols = findNodeValue(node, CfgItem.NPNCols.ToString(), true, "NCU").ToString();
                                                                                        string samp = findNodeValue(node, CfgItem.DMSUnitsInSample.ToString(), true, "Sample size").ToString();
                                                                                        text = HSIStrings.GetResourceString(CfgStr.ctrldatatypeitemtooltip2or4, ncols, samp);
                                                                                    }
                                                                                    else
                                                                                        if (node.Text == this.ttipSearch[10])
                                                                                        {
                                                                                            string yldf = findNodeValue(node, CfgItem.DMSDefects.ToString(), true, "Defects").ToString();
                                                                                            string samp = findNodeValue(node, CfgItem.DMSUnitsInSample.ToString(), true, "Sample size").ToString();
                                                                                            text = HSIStrings.GetResourceString(CfgStr.ctrldatatypeitemtooltip1or3, yldf, samp);
                                                                                        }
                                                                                        else
                                                                                            if (node.Text == this.ttipSearch[11])
                                                                                            {
                                                                                                string yldf = findNodeValue(node, CfgItem.DMSDefects.ToString(), true, "Defects").ToString();
                                                                                                string samp = findNodeValue(node, CfgItem.DMSUnitsInSample.ToString(), true, "Sample size").ToString();
                                                                                                text = HSIStrings.GetResourceString(CfgStr.ctrldatatypeitemtooltip2or4, yldf, samp);
                                                                                            }
                }
            }
            // SetToolTip is only called when the text differs, so moving within the same node
            // leaves the shown tooltip alone.
            if (text != this.toolTip.GetToolTip(tvSettings))
                toolTip.SetToolTip(tvSettings, text);
        }

        /// <summary>
        /// Returns the Value of the first NodeData node whose Key equals key, or defaultValue when
        /// none is found. findTreeNode is called with getParent true, so the search always starts
        /// from the node's level-1 ancestor.
        /// </summary>
        private object findNodeValue(TreeNode n, string key, bool getParent, object defaultValue)
        {
            TreeNode node = findTreeNode(n, key, true);
            if (node != null && node.Tag != null && node.Tag is NodeData)
            {
                NodeData data = (NodeData)node.Tag;
                return data.Value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Depth-first, pre-order search under the starting node, which is never tested itself.
        /// Each child is tested before its own descendants, and the first match is returned. With
        /// getParent set, a level-3 node climbs two parents to level 1 first, while a node at level
        /// 0 or 1 stays where it is.
        /// </summary>
        private TreeNode findTreeNode(TreeNode treeNode, string key, bool getParent)
        {
            NodeData tag;
            TreeNode curNode = treeNode;
            if (getParent)
                while (curNode.Level > 1)
                    curNode = curNode.Parent;
            if (curNode.Nodes.Count > 0)
            {
                foreach (TreeNode tn in curNode.Nodes)
                {
                    if (tn.Tag != null && tn.Tag is NodeData)
                    {
                        tag = (NodeData)tn.Tag;
                        if (tag.Key == key)
                        {
                            return tn;
                        }
                    }
                    if (tn.Nodes.Count > 0)
                    {
                        // Recursive calls pass false, so they search only downward from the child.
                        TreeNode tn2 = findTreeNode(tn, key, false);
                        if (tn2 != null)
                        {
                            return tn2;
                        }
                    }
                }
            }
            return null;
        }
        #endregion


        /// <summary>
        /// On a tab change this relayouts the chart controls, moves focus to the tab's main
        /// control, and picks a help keyword from the tab name, the Dashboard mode and the SPC
        /// flag. The summary tab rebuilds its grid each time it is selected.
        /// </summary>
        private void tabC_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The layout runs before the null-tab check, so it happens even when no tab is
            // selected.
            RetrDlg_SizeChanged(this, new EventArgs());
            if (tabCntrl.SelectedTab == null)
                return;
            if (tabCntrl.SelectedTab.Name == "tabPN")
            {
                currentListView().Focus();
                if (this.options.Mode == RetrDlgOptions.RetrMode.Dashboard)
                {
                    if (retrChoices.SPC)
                        helpProvider.SetHelpKeyword(this, "4507");
                    else
                        helpProvider.SetHelpKeyword(this, "4557");
                }
                else
                {
                    if (retrChoices.SPC)
                        helpProvider.SetHelpKeyword(this, "4502");
                    else
                        helpProvider.SetHelpKeyword(this, "4552");
                }
            }
            else
                if (tabCntrl.SelectedTab.Name == "tabR")
                {
                    tvSettings.Focus();
                    if (this.options.Mode == RetrDlgOptions.RetrMode.Dashboard)
                    {
                        if (retrChoices.SPC)
                            helpProvider.SetHelpKeyword(this, "4511");
                        else
                            helpProvider.SetHelpKeyword(this, "4561");
                    }
                    else
                    {
                        if (retrChoices.SPC)
                            helpProvider.SetHelpKeyword(this, "4504");
                        else
                            helpProvider.SetHelpKeyword(this, "4554");
                    }
                }
                else
                    if (tabCntrl.SelectedTab.Name == "tabSummary")
                    {
                        fillSummary();
                        if (retrChoices.SPC)
                            helpProvider.SetHelpKeyword(this, "4512");
                        else
                            helpProvider.SetHelpKeyword(this, "4562");
                    }
                    else
                        if (tabCntrl.SelectedTab.Name == "tabChart")
                        {
                            if (retrChoices.SPC)
                                helpProvider.SetHelpKeyword(this, "4503");
                            else
                                helpProvider.SetHelpKeyword(this, "4553");
                        }
        }

        /// <summary>
        /// Builds a key / dates / filter table that previews what the current choices will
        /// retrieve. The first header is the process label when neither the part nor the priority
        /// option is checked; otherwise it is the part label, with "/process" appended outside SPC
        /// mode.
        /// </summary>
        private void fillSummary()
        {
            string displayCol = cfg.GetStr(CfgItem.partlabel);
            if (!this.optPN.Checked && !this.optPri.Checked)
                displayCol = cfg.GetStr(CfgItem.proclabel);
            else if (!this.spc)
                displayCol = displayCol + "/" + cfg.GetStr(CfgItem.proclabel);

            DataTable dt = new DataTable();
            dt.Columns.Add(displayCol, typeof(string));
            dt.Columns.Add(DateStr.Dates, typeof(string));
            dt.Columns.Add("Filter", typeof(string));

            bool qpVis = false;
            string period = buildPeriodStr(ref qpVis);
            string sql = buildFilterStr();
            List<String> singleKeys = new List<string>();

            HSIListView lv = currentListView();
            // Keys are collected only for a partial selection. When nothing is selected or every
            // key is selected, singleKeys stays empty and no key rows are produced.
            if (lv.SelectedItems != null && lv.SelectedItems.Count > 0 && !AllKeysSelected(lv))
            {
                if ((this.optPN.Checked || this.optPri.Checked) && !this.spc)
                {
                    foreach (HSIItem itm in lv.SelectedItems)
                    {
                        // Outside SPC mode, part and priority keys join the first two columns with
                        // a space, so "P1" under process "A" gives "P1 A".
                        singleKeys.Add(itm.Text.Trim() + " " + itm.SubItems[1].Text.Trim());
                    }
                }
                else
                    if (optProc.Checked || this.spc)
                {
                    foreach (HSIItem itm in lv.SelectedItems)
                    {
                        singleKeys.Add(itm.Text.Trim());
                    }
                }
            }
            List<MultDate> periods = Charts.DateList(period, this.spc, cfg);
            List<MultFilter> filters = Main.Filter.FilterList(Main.ADO(), Main.Config(), sql, this.spc);
            // The date column name depends on the mode; periodDisplayStr strips it out of the
            // period SQL.
            string dateCol = cfg.GetTable(TableName.Spcdate) + "." + VDataColumn.DATETIME.ToString();
            // Individual charts: each MultRetrieval produced by AddSQL for the selected keys,
            // periods and filters becomes one row.
            if (lstSingle.SelectedItems.Count > 0)
            {
                List<MultQueries> queries = new List<MultQueries>();
                List<MultRetrieval> multR = new List<MultRetrieval>();
                if (!this.spc)
                    dateCol = cfg.GetTable(TableName.DMSDate) + "." + DDataColumn.Dates;
                string select = string.Empty;
                if (singleKeys.Count > 0)
                    HSIADO.AddSQL(select, singleKeys, ref multR);
                if (periods.Count > 0)
                    HSIADO.AddSQL(select, periods, ref multR);
                if (filters.Count > 0)
                    HSIADO.AddSQL(select, filters, ref multR);
                foreach (MultRetrieval mr in multR)
                {
                    string key = mr.Key;
                    string date = periodDisplayStr(period, dateCol, mr);
                    string filter = string.Empty;
                    // A quick filter shows its SQL text instead of its generic name.
                    if (mr.Filter != null)
                    {
                        filter = mr.Filter.Name;
                        if (filter == Properties.Resources.QuickFilter)
                            filter = mr.Filter.Sql;
                    }
                    dt.Rows.Add(new object[] { key, date, filter });
                }
            }

            // Combined charts get a single row. Each of its columns shows the one value when there
            // is exactly one, or a "multiple" resource string when there are more.
            if (this.lstSingleMult.SelectedItems.Count > 0 || this.lstMult.SelectedItems.Count > 0)
            {
                string keys;
                string periodVal = string.Empty;
                string filter = string.Empty;
                if (singleKeys.Count == 1)
                    keys = singleKeys[0];
                else
                    if (this.spc || this.optPN.Checked)
                        keys = HSIStrings.GetResourceString(Properties.Resources.MultKeys, cfg.GetStr(CfgItem.partlabel));
                    else
                        keys = HSIStrings.GetResourceString(Properties.Resources.MultKeys, cfg.GetStr(CfgItem.proclabel));
                if (periods.Count == 1)
                    periodVal = periodDisplayStr(period, dateCol, new MultRetrieval(string.Empty, string.Empty, new MultDate(string.Empty, period), null));
                else
                    if (periods.Count > 1)
                        periodVal = Properties.Resources.MultPeriods;
                if (filters.Count == 1)
                {
                    filter = filters[0].Name;
                    if (filter == Properties.Resources.QuickFilter)
                        filter = filters[0].Sql;
                }
                else
                    if (filters.Count > 1)
                        filter = Properties.Resources.MultFilters;
                // A single key with at most one period and one filter is labelled through the
                // MultChart resource with that key.
                if (singleKeys.Count == 1 && periods.Count < 2 && filters.Count < 2)
                {
                    dt.Rows.Add(new object[] { HSIStrings.GetResourceString(Properties.Resources.MultChart, singleKeys[0]), periodVal, filter });
                }
                else
                    dt.Rows.Add(new object[] { keys, periodVal, filter });
            }

            this.dataGridSummary.DataSource = dt;
        }

        /// <summary>
        /// A period containing "|" is shown through HSIPeriod's label. Otherwise the period SQL is
        /// split on single quotes: "c &gt;= 'a' And c &lt;= 'b'" gives parts whose items 1 and 3
        /// are the bounds a and b. If their first eight characters are equal, one short date is
        /// shown; if not, a low-to-high range is shown.
        /// </summary>
        private string periodDisplayStr(String period, String dateCol, MultRetrieval mr)
        {
            string date = string.Empty;
            if (period.Contains("|"))
            {
                HSIPeriod p = new HSIPeriod(cfg, period);
                date = p.PeriodLabel();
            }
            else
            {
                // A null Period leaves date empty, which splits into one part and comes back as an
                // empty string.
                if (mr.Period != null)
                    date = mr.Period.Sql;
                string[] s = date.Split(new char[] { '\'' });
                if (s.Length >= 4)
                {
                    // Both bounds must be at least eight characters long, or Substring throws.
                    if (s[1].Substring(0, 8).CompareTo(s[3].Substring(0, 8)) == 0)
                        date = HSIStrings.StrToDate(s[1]).ToShortDateString();
                    else
                        date = HSIStrings.GetResourceString(DateStr.LowToHigh,
                                    HSIStrings.StrToDate(s[1]).ToShortDateString(), HSIStrings.StrToDate(s[3]).ToShortDateString());
                }
                else
                    date = date.Replace("'", string.Empty).Replace(dateCol + " >= ", string.Empty).Replace(" And " + dateCol + " <= ", " - ");
            }
            return date;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this.lstSingle.ClearSelected();
            this.lstSingleMult.ClearSelected();
            this.lstMult.ClearSelected();
        }

        /// <summary>
        /// F5 on the part list. When the mode's Pdate setting is on, or all keys are selected
        /// without it, the list is fully refilled. Otherwise the list is cut down to its selected
        /// rows and allPN is dropped, so Show All has nothing to reload until the fill button, now
        /// made visible, loads a new list.
        /// </summary>
        private void lvPN_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                bool isP = ((this.spc && cfg.GetBool(CfgItem.Spc_Pdate)) || (!this.spc && cfg.GetBool(CfgItem.Dms_Pdate)));
                bool isAllp = (!isP && retrChoices.AllKeysSelected);
                if (isP || isAllp)
                    // no speed improvement for single or all p fill
                    fillStd(true);
                else
                {
                    fillVisible = true;
                    btnFill.Visible = this.fillVisible;
                    List<HSIItem> items = selectedItems(lvPN, true);
                    lvPN.Items.Clear();
                    restoreSelected(lvPN, items);
                    // With allPN null, showAllPNs passes null to searchPN and keeps only the
                    // selected rows.
                    allPN = null;
                    setSelectedIndexToDefault();
                    txtSearch.Text = string.Empty;
                    btnShowSelPN.Enabled = true;
                    if (btnShowSelPN.Text == Properties.Resources.ShowAll)
                        btnShowSelPN.Text = Properties.Resources.ShowSelected;
                }
                // The search text is reapplied when present. In the reduced-list branch it has
                // just been cleared, so this only fires after a full refill.
                if (txtSearch.Text.Length > 0)
                    txtSearch_TextChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// F5 on the process list: the selection is saved, the list is refilled for the current
        /// mode, and the selection is restored.
        /// </summary>
        private void lvProc_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                List<HSIItem> items = selectedItems(lvProc, true);
                if (this.spc)
                    fillSPCProc();
                else
                    fillDMSProc();
                restoreSelected(lvProc, items);
                if (txtSearch.Text.Length > 0)
                    txtSearch_TextChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// F5 on the priority list: same save, refill and restore sequence, using fillPri.
        /// </summary>
        private void lvPri_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                List<HSIItem> items = selectedItems(lvPri, true);
                fillPri(true);
                restoreSelected(lvPri, items);
                if (txtSearch.Text.Length > 0)
                    txtSearch_TextChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Saves the column widths and the search-by index to GSChartsSettings, with SPC and DMS
        /// kept under separate keys. Widths are saved only for columns that exist. The search-by
        /// index is saved only for the checked list, since the combo reflects that list. The form
        /// is then hidden and the node search text cleared.
        /// </summary>
        private void RetrDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (retrChoices.SPC)
            {
                if (this.lvPri.Columns.Count > 0)
                    GSChartsSettings.Default.lvPriCol1 = this.lvPri.Columns[0].Width;
                if (this.lvPri.Columns.Count > 1)
                    GSChartsSettings.Default.lvPriCol2 = this.lvPri.Columns[1].Width;
                if (this.lvProc.Columns.Count > 0)
                    GSChartsSettings.Default.lvProcCol1 = this.lvProc.Columns[0].Width;
                if (this.lvProc.Columns.Count > 1)
                    GSChartsSettings.Default.lvProcCol2 = this.lvProc.Columns[1].Width;
                if (this.lvPN.Columns.Count > 0)
                    GSChartsSettings.Default.lvPNCol1 = this.lvPN.Columns[0].Width;
                if (this.lvPN.Columns.Count > 1)
                    GSChartsSettings.Default.lvPNCol2 = this.lvPN.Columns[1].Width;

                if (this.optPri.Checked)
                    GSChartsSettings.Default.lvPriSearchBy = this.searchByComboBox.SelectedIndex;
                if (this.optProc.Checked)
                    GSChartsSettings.Default.lvProcSearchBy = this.searchByComboBox.SelectedIndex;
                if (this.optPN.Checked)
                    GSChartsSettings.Default.lvPNSearchBy = this.searchByComboBox.SelectedIndex;
            }
            else
            {
                if (this.lvPri.Columns.Count > 0)
                    GSChartsSettings.Default.dmslvPriCol1 = this.lvPri.Columns[0].Width;
                if (this.lvPri.Columns.Count > 1)
                    GSChartsSettings.Default.dmslvPriCol2 = this.lvPri.Columns[1].Width;
                if (this.lvProc.Columns.Count > 0)
                    GSChartsSettings.Default.dmslvProcCol1 = this.lvProc.Columns[0].Width;
                if (this.lvProc.Columns.Count > 1)
                    GSChartsSettings.Default.dmslvProcCol2 = this.lvProc.Columns[1].Width;
                if (this.lvPN.Columns.Count > 0)
                    GSChartsSettings.Default.dmslvPNCol1 = this.lvPN.Columns[0].Width;
                if (this.lvPN.Columns.Count > 1)
                    GSChartsSettings.Default.dmslvPNCol2 = this.lvPN.Columns[1].Width;

                if (this.optPri.Checked)
                    GSChartsSettings.Default.dmslvPriSearchBy = this.searchByComboBox.SelectedIndex;
                if (this.optProc.Checked)
                    GSChartsSettings.Default.dmslvProcSearchBy = this.searchByComboBox.SelectedIndex;
                if (this.optPN.Checked)
                    GSChartsSettings.Default.dmslvPNSearchBy = this.searchByComboBox.SelectedIndex;
            }

            GSChartsSettings.Default.Save();
            this.Hide();
            nodeSearcher.SearchText = "";

            // The process-option choice is remembered only for DMS retrievals that are neither
            // settings-only nor on external data.
            if (!this.options.SettingsOnly && !this.options.ExternalData)
            {
                if (!this.spc)
                {
                    Properties.Settings.Default.DMSProcess = this.optProc.Checked;
                }
            }
        }

        /// <summary>
        /// Recursive, case-insensitive search of node and all its descendants, in pre-order, with
        /// node itself included when it matches. An empty searchText matches every node, because
        /// Contains("") is true.
        /// </summary>
        private IEnumerable<TreeNode> searchNodes(TreeNode node, string searchText)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            if (node.Text.ToLower().Contains(searchText.ToLower()))
            {
                nodes.Add(node);
            }
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode fn in node.Nodes)
                {
                    nodes.AddRange(searchNodes(fn, searchText));
                }
            }
            return nodes;
        }

        private void txtSearchSettings_Leave(object sender, EventArgs e)
        {
            // Makes Enter press OK again once focus leaves the settings search box.
            AcceptButton = this.btnOK;
        }

        /// <summary>
        /// Only on the settings tab, F10 toggles the tree font size and Ctrl+F moves focus to the
        /// node searcher.
        /// </summary>
        private void RetrDlg_KeyUp(object sender, KeyEventArgs e)
        {
            if (tabCntrl.SelectedTab.Name == "tabR")
            {
                if (e.KeyCode == Keys.F10)
                    btnFont_Click(this, new EventArgs());
                if (e.KeyCode == Keys.F && e.Control)
                    nodeSearcher.Focus();
            }
        }

        private void btnCollapse_Click(object sender, EventArgs e)
        {
            tvSettings.CollapseAll();
            tvSettings.Focus();
        }

        /// <summary>
        /// Toggles the tree between 8.25-point text with 18-pixel rows and 16-point text with
        /// 26-pixel rows. Any size below 12 counts as small and is enlarged. The button image and
        /// hint show the action the next click will take, and the wait cursor covers the tree
        /// re-layout.
        /// </summary>
        private void btnFont_Click(object sender, EventArgs e)
        {
            float size = (float)8.25;
            int itemheight = 18;
            Font nwfnt = tvSettings.Font;
            Image img = Properties.Resources.FontUp;
            String hint = Properties.Resources.IncreaseFont;
            if (nwfnt.Size < 12)
            {
                size = 16;
                itemheight = 26;
                hint = Properties.Resources.DecreaseFont;
                img = Properties.Resources.FontDown;
            }
            nwfnt = new Font(nwfnt.Name, size, nwfnt.Style, nwfnt.Unit, nwfnt.GdiCharSet, nwfnt.GdiVerticalFont);
            Cursor.Current = Cursors.WaitCursor;
            tvSettings.Font = nwfnt;
            tvSettings.ItemHeight = itemheight;
            toolTip.SetToolTip(this.btnFont, hint);
            btnFont.Image = img;
            tvSettings.Focus();
            Cursor.Current = Cursors.Default;
        }

        private void btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            // The chart skin is cleared. BeginUpdate and EndUpdate wrap the reset so the tree
            // repaints once instead of once per changed node.
            this.chartskin = "";
            tvSettings.BeginUpdate();
            restoreDefaults();
            tvSettings.EndUpdate();
        }

        /// <summary>
        /// Resets each known top-level settings group, searching only the tree's root nodes. A
        /// group is reset only when exactly one node carries its key, and the SPC and DMS modes
        /// have different retrieval groups. The standard-overrides group is the one call passed
        /// true.
        /// </summary>
        private void restoreDefaults()
        {
            TreeNode[] nodes;
            if (this.spc)
            {
                nodes = this.tvSettings.Nodes.Find("Retr_" + VRetrItem.Count, false);
                if (nodes.Length == 1)
                    resetNodes(nodes[0], false);
                nodes = this.tvSettings.Nodes.Find("Retr_" + VRetrItem.Period, false);
                if (nodes.Length == 1)
                    resetNodes(nodes[0], false);
                nodes = this.tvSettings.Nodes.Find("Retr_" + VRetrItem.Filter, false);
                if (nodes.Length == 1)
                    resetNodes(nodes[0], false);
            }
            else
            {
                nodes = this.tvSettings.Nodes.Find("Retr_" + DRetrItem.Period, false);
                if (nodes.Length == 1)
                    resetNodes(nodes[0], false);
                nodes = this.tvSettings.Nodes.Find("Retr_" + DRetrItem.Filter, false);
                if (nodes.Length == 1)
                    resetNodes(nodes[0], false);
            }

            nodes = this.tvSettings.Nodes.Find(CfgItem.calendarmode.ToString(), false);
            if (nodes.Length == 1)
                resetNodes(nodes[0], false);

            nodes = this.tvSettings.Nodes.Find(CfgItem.Nn.ToString(), false);
            if (nodes.Length == 1)
                resetNodes(nodes[0], false);

            nodes = this.tvSettings.Nodes.Find(Properties.Resources.ChartOverrides, false);
            if (nodes.Length == 1)
                resetNodes(nodes[0], false);

            nodes = this.tvSettings.Nodes.Find(Properties.Resources.RetrievalConfiguration, false);
            if (nodes.Length == 1)
                resetNodes(nodes[0], false);

            nodes = this.tvSettings.Nodes.Find(StdStr.StdOverrides, false);
            if (nodes.Length == 1)
                resetNodes(nodes[0], true);
        }
        #endregion
    }
}
