/*
 * Backs the retrieval dialog: it refreshes changed nodes in the settings tree, builds the "label =
 * value" text shown for each setting, and handles keyboard shortcuts, context help, the
 * restriction dialog, list refills and search-by changes. The spc flag steers nearly every method
 * between the SPC and DMS variants of labels, tables, defaults and report types. Chart skins
 * travel two ways. Saving collects every key and value under the Chart Overrides tree node into
 * XML and posts it as a report. Applying one loads that XML, pushes its values into the global
 * config, rebuilds the tree, flags the nodes that differ, then puts the original config values
 * back.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using JalleRio.Retrieval;

namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        #region customTreeView refresh functions
        /// <summary>
        /// Depth-first walk that resets every changed node below and including node. Each node
        /// tagged with NodeData whose value has changed, and that is neither an option nor a list
        /// element, goes to resetStd when stdNode is true and to resetNode otherwise.
        /// </summary>
        private void resetNodes(TreeNode node, bool stdNode)
        {
            if (node.Tag != null && node.Tag is NodeData)
            {
                NodeData nd = (NodeData)node.Tag;
                if (nd.ValueChanged() && (!nd.IsOptionElement() && !nd.IsListElement()))
                {
                    if (stdNode)
                        resetStd(node, nd);
                    else
                        resetNode(node, nd);
                }
            }
            // Children are visited even when their parent was skipped, so a changed descendant of
            // an unchanged or option/list node is still reset.
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode tn in node.Nodes)
                    resetNodes(tn, stdNode);
            }
        }
        #endregion

        #region event functions
        /// <summary>
        /// Selects every item in the list that the option buttons currently pick. Focus then moves
        /// to that list so further keys act on it.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            DRANERELListView currList = currentListView();
            currList.Items.SelectAll();
            currList.Focus();
        }

        /// <summary>
        /// Builds the tree text for a setting. Keys naming a CfgItem are handed to
        /// Main.ConfigDisplayString. Any other key is parsed as a VStatItem in SPC mode or a
        /// DStatItem otherwise, so it must be a member of that enum or Enum.Parse throws
        /// ArgumentException. The label comes from RetrSettingLabel for "Retr_" keys and from the
        /// stats label defaults for the rest. Non-boolean items get a " = value" suffix chosen by
        /// key. String Periods and PlotDate items and nullable-double items may then replace the
        /// whole label.
        /// </summary>
        private string displayString(string key, object val)
        {
            if (Enum.IsDefined(typeof(CfgItem), key))
                return Main.ConfigDisplayString(key, val, cfg, Main.StatsLabels());
            else              
            {
                string label = null;
                if (key.StartsWith("Retr_"))
                    label = DRANERELStrings.RetrSettingLabel(key, spc, Main.StatsLabels());

                Type valType;
                VStatItem vsi = default(VStatItem);
                DStatItem dsi = default(DStatItem);
                if (spc)
                {
                    vsi = (VStatItem)Enum.Parse(typeof(VStatItem), key);
                    if (label == null)
                        label = Main.StatsLabels().LabelOrDefaultSPC(vsi);
                    valType = itemTypeV(vsi);
                }
                else
                {
                    dsi = (DStatItem)Enum.Parse(typeof(DStatItem), key);
                    if (label == null)
                        label = Main.StatsLabels().LabelOrDefaultDMS(dsi);
                    valType = itemTypeD(dsi);
                }
                // Boolean settings show their label alone, with no value appended. The ByLow item
                // is the exception: it takes a label formatted from the ByRange resource with the
                // Warning and Tolerance config strings.
                if (valType == typeof(bool))        
                {
                    if (key == DStatItem.ByLow.ToString())
                        label = DRANERELStrings.GetResourceString(CfgStr.ResourceManager.GetString(CfgItem.ByRange.ToString()), cfg.GetStr(CfgItem.Warning), cfg.GetStr(CfgItem.Tolerance));
                }
                else
                {
                    // NewCols is read as an int. A positive count shows the selected-columns text,
                    // so 3 gives "label = " plus ColumnSelected formatted with "3". A value of -1
                    // shows the split text. Zero, other negatives and non-int values show "as
                    // collected".
                    if (key == VStatItem.NewCols.ToString())
                    {
                        int nCols = 0;
                        if (val is int)
                            nCols = (int)val;
                        if (nCols > 0)
                            label = label + " = " + DRANERELStrings.GetResourceString(Properties.Resources.ColumnSelected, nCols.ToString());
                        else if (nCols == -1)
                            label = label + " = " + Properties.Resources.ColumnsSplit;
                        else
                            label = label + " = " + Properties.Resources.ColumnsAsCollected;
                    }
                    else if (val != null && (key == VStatItem.AddFilter.ToString() || key == DStatItem.ImportFilter.ToString()))
                    {
                        // A value containing '|', or wrapped in braces, is shown as a
                        // multiple-filter description. An empty value shows NotSet. Any other
                        // value is a single filter whose "&bar;" escapes are turned back into '|'
                        // for display, since a raw bar would already have taken the multiple
                        // branch.
                        if (val.ToString().Contains("|") || (val.ToString().StartsWith("{") && val.ToString().EndsWith("}")))
                            label = label + " = " + DRANERELStrings.MultipleFilterString(val.ToString());
                        else if (val.ToString().Length == 0)
                            label = label + " = " + Properties.Resources.NotSet;
                        else
                            label = label + " = " + val.ToString().Replace("&bar;", "|");
                    }
                    else if (val != null && key == VStatItem.GroupBy.ToString())
                    {
                        label = label + " = " + DRANERELStrings.GroupText(val, cfg);
                    }
                    else if (key == DStatItem.SelectedDefects.ToString())
                    {
                        label = label + " = " + DRANERELStrings.SelectedDefectsText(val.ToString(), cfg.GetStr(CfgItem.Warning));
                    }
                    else if (key == DStatItem.GroupByPareto.ToString() || key == DStatItem.OverlayParetoGroupBy.ToString())
                    {
                        label = label + " = " + DRANERELStrings.GroupByText(val.ToString(), cfg);
                    }
                    else if (key == VStatItem.ChartType.ToString() || key == DStatItem.ChartType.ToString()) { }
                    else
                    {
                        // This is the fallback for keys with no special rule. Null shows NotSet,
                        // and so does an int 0 for GroupName; anything else shows its ToString.
                        // Chart type keys match the empty branch above and keep a bare label.
                        if (val == null || (val is int && (int)val == 0 && key == VStatItem.GroupName.ToString()))
                            label = label + " = " + Properties.Resources.NotSet;
                        else
                            label = label + " = " + val.ToString();
                    }
                    // The suffix built above is not final for string items. Periods and PlotDate
                    // rebuild the whole label from scratch, discarding the generic " = value"
                    // text.
                    if (valType == typeof(string))
                    {
                        if (spc)
                        {
                            if (vsi == VStatItem.Periods)
                            {
                                // A colon marks a multi-period expression, which is rendered by
                                // MultiplePeriodExpression. Without one, the value is a single
                                // period definition whose readable label comes from PeriodLabel.
                                if (val.ToString().Contains(":"))
                                {
                                    DRANERELPeriod period1 = new DRANERELPeriod(cfg);
                                    label = DRANERELStrings.RetrSettingLabel(key, spc, Main.StatsLabels()) + " = " + period1.MultiplePeriodExpression(val.ToString());
                                }
                                else
                                {
                                    DRANERELPeriod period2 = new DRANERELPeriod(cfg, val.ToString());
                                    label = DRANERELStrings.RetrSettingLabel(key, spc, Main.StatsLabels()) + " = " + period2.PeriodLabel();
                                }
                            }
                        }
                        else
                        {
                            if (dsi == DStatItem.Periods)
                            {
                                if (val.ToString().Contains(":"))
                                {
                                    DRANERELPeriod period3 = new DRANERELPeriod(cfg);
                                    label = DRANERELStrings.RetrSettingLabel(key, spc, Main.StatsLabels()) + " = " + period3.MultiplePeriodExpression(val.ToString());
                                }
                                else
                                {
                                    DRANERELPeriod period4 = new DRANERELPeriod(Main.Config(), val.ToString());
                                    label = DRANERELStrings.RetrSettingLabel(key, spc, Main.StatsLabels()) + " = " + period4.PeriodLabel();
                                }
                            }
                            // A null PlotDate shows None. Otherwise the stored string is parsed by
                            // StrToDate and shown in the current culture's short date pattern "d".
                            if (dsi == DStatItem.PlotDate)
                            {
                                if (val == null)
                                    label = Main.StatsLabels().LabelOrDefaultDMS(dsi) + " = " + Properties.Resources.None;
                                else
                                {
                                    DateTime dateTime = DRANERELStrings.StrToDate(val.ToString());
                                    label = Main.StatsLabels().LabelOrDefaultDMS(dsi) + " = " + dateTime.ToString("d");
                                }
                            }
                        }
                    }
                    else if (valType == typeof(double?))
                    {
                        // Because && binds tighter than ||, the test reads: val is null, or val
                        // holds a value equal to DRANERELMath.Sentinel(). In either case the
                        // number appended earlier is replaced by None.
                        double? nullable = (double?)val;
                        if (val == null || nullable.GetValueOrDefault() == DRANERELMath.Sentinel() && nullable.HasValue)
                        {
                            if (spc)
                                label = Main.StatsLabels().LabelOrDefaultSPC(vsi) + " = " + Properties.Resources.None;
                            else
                                label = Main.StatsLabels().LabelOrDefaultDMS(dsi) + " = " + Properties.Resources.None;
                        }
                    }
                }
                return label;
            }
        }

        /// <summary>
        /// Returns the heading text for a setting key without any value. Five CfgItem range keys
        /// map to fixed ChartStr strings. Other CfgItem keys are looked up in the CfgStr resources
        /// by name, and ResourceManager.GetString yields null when no resource matches. Non-config
        /// "Std_" keys use StdStr.Misc for StdMisc or the mode's stats label. All remaining keys
        /// use RetrSettingLabel.
        /// </summary>
        private string displayStringMult(string key)
        {
            string retStr = null;
            if (Enum.IsDefined(typeof(CfgItem), key))
            {
                switch ((CfgItem)Enum.Parse(typeof(CfgItem), key))
                {
                    case CfgItem.PairedSampleRange:
                        retStr = ChartStr.PairedSample;
                        break;
                    case CfgItem.PairedSampleTraceRange:
                        retStr = ChartStr.PairedSampleTraceGroup;
                        break;
                    case CfgItem.ControlRange:
                        retStr = ChartStr.ControlRange;
                        break;
                    case CfgItem.CusumRange:
                        retStr = ChartStr.CusumRange;
                        break;
                    case CfgItem.MovingAverageRange:
                        retStr = ChartStr.MovingAverageRange;
                        break;
                    default:
                        retStr = CfgStr.ResourceManager.GetString(key);
                        break;
                }
            }
            else
            {
                if (key.StartsWith("Std_") && spc)
                {
                    if (key == VStatItem.StdMisc.ToString())
                        retStr = StdStr.Misc;
                    else
                        retStr = Main.StatsLabels().LabelOrDefaultSPC((VStatItem)Enum.Parse(typeof(VStatItem), key));
                }
                else if (key.StartsWith("Std_") && !spc)
                {
                    retStr = Main.StatsLabels().LabelOrDefaultDMS((DStatItem)Enum.Parse(typeof(DStatItem), key));
                }
                else
                    retStr = DRANERELStrings.RetrSettingLabel(key, spc, Main.StatsLabels());
            }
            return retStr;
        }

        /// <summary>
        /// Priority and procedure each have their own option button. When neither is checked, the
        /// part-number list lvPN is returned.
        /// </summary>
        private DRANERELListView currentListView()
        {
            if (optPri.Checked)
                return lvPri;
            else if (optProc.Checked)
                return lvProc;
            else
                return lvPN;
        }


        /// <summary>
        /// Ctrl+Left and Ctrl+Right step between tabs and stop at the first and last. Ctrl+A
        /// triggers select-all only on the first tab while its button is visible. F1 opens context
        /// help.
        /// </summary>
        private void RetrDlg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left && e.Control)
            {
                // SuppressKeyPress keeps the focused control from also handling the key, so a tree
                // or list does not move its own selection on Ctrl+arrow.
                e.SuppressKeyPress = true;
                if (tabCntrl.SelectedIndex > 0)
                    tabCntrl.SelectedIndex--;
            }
            else if (e.KeyCode == Keys.Right && e.Control)
            {
                e.SuppressKeyPress = true;
                if (tabCntrl.SelectedIndex < (tabCntrl.TabPages.Count - 1))
                    tabCntrl.SelectedIndex++;
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                e.SuppressKeyPress = true;
                if (tabCntrl.SelectedIndex == 0 && btnSelectAll.Visible == true)
                    btnSelectAll_Click(sender, e);
            }
            else if (e.KeyCode == Keys.F1)
            {
                // The help topic is chosen in order. It is the selected settings node's HelpID.
                // Failing that, a list or option element with no ID of its own uses its parent
                // node's HelpID. Failing both, a general topic for the current mode is used.
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (this.ActiveControl == tvSettings)
                {
                    TreeNode tn = tvSettings.SelectedNode;
                    if (tn != null && tn.Tag != null && tn.Tag is NodeData)
                    {
                        string helpID = string.Empty;
                        NodeData nd = (NodeData)tn.Tag;
                        if (nd.HelpID.Length > 0)
                        {
                            helpID = nd.HelpID;
                        }
                        else if (nd.IsListElement() || (nd.IsOptionElement() && tn.Parent != null && tn.Parent.Tag != null && tn.Parent.Tag is NodeData))
                        {
                            nd = (NodeData)tn.Parent.Tag;
                            if (nd.HelpID.Length > 0)
                            {
                                helpID = nd.HelpID;
                            }
                        }
                        if (helpID.Length > 0)
                        {
                            Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TopicId, helpID);
                            // Returning here stops the general mode topic from also opening after
                            // a node-specific topic was shown.
                            return;
                        }
                    }
                }
                if (spc)
                    Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TopicId, "7301");
                else
                    Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TopicId, "7302");
            }
        }

        private void cboProc_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the process selection rebuilds the SPC procedure list.
            fillSPCProc();
        }

        /// <summary>
        /// Opens the restriction dialog seeded with the current period, filter and flags, and acts
        /// only on OK. It stores the new choices. When the choices apply to retrieval, it rewrites
        /// the Periods and AddFilter setting nodes. It then rebuilds restrictSql, refills the
        /// visible list and marks the other list for a later refill.
        /// </summary>
        private void btnRestrict_Click(object sender, EventArgs e)
        {
            bool wasUsePeriod = usePeriod;
            bool wasUseFilter = useFilter;
            string orgRestrictPeriod = restrictPeriod;
            string orgRestrictFilter = restrictFilter;
            RestrictDlg rd = new RestrictDlg(restrictPeriod, usePeriod, restrictFilter, useFilter, spc, restrictRetr);
            if (rd.ShowDialog() == DialogResult.OK)
            {
                restrictPeriod = rd.Period();
                restrictFilter = rd.Filter();
                usePeriod = rd.UsePeriod();
                useFilter = rd.UseFilter();
                restrictRetr = rd.ApplyToRetrieval();

                if (restrictRetr)
                {
                    // With usePeriod off, the Periods node falls back to the mode's configured
                    // default period. Each node is relabelled through displayString and recoloured
                    // so the tree matches its new value.
                    TreeNode tn = findNode(VStatItem.Periods.ToString());
                    if (tn != null && tn.Tag is NodeData)
                    {
                        NodeData nd = (NodeData)tn.Tag;
                        if (usePeriod)
                            nd.Value = restrictPeriod;                    
                        else
                        {
                            if (spc)
                                nd.Value = cfg.GetStr(CfgItem.periodspc);
                            else
                                nd.Value = cfg.GetStr(CfgItem.perioddms);
                        }
                        tn.Text = displayString(nd.Key, nd.Value);
                        recolorNode(tn);
                    }

                    tn = findNode(VStatItem.AddFilter.ToString());
                    if (tn != null && tn.Tag is NodeData)
                    {
                        NodeData nd = (NodeData)tn.Tag;
                        if(useFilter)
                            nd.Value = restrictFilter;                 
                        else
                            nd.Value = string.Empty;
                        tn.Text = displayString(nd.Key, nd.Value);
                        recolorNode(tn);
                    }
                }
                // restrictSql is rebuilt from empty on every OK so no clause from an earlier
                // restriction survives. The period clause uses the V table in SPC mode and the D
                // table otherwise. A period string with the prefix tested below gets the
                // previous-day-with-data SQL; every other period uses PeriodSQL.
                restrictSql = string.Empty;
                if (usePeriod)
                {
                    string table;
                    if (spc)
                        table = cfg.GetTable(TableName.V);      // YES, V table
                    else
                        table = cfg.GetTable(TableName.D);
                    DRANERELPeriod period = new DRANERELPeriod(cfg, restrictPeriod);
                    if (restrictPeriod.StartsWith("4174|"))
                        restrictSql = period.PeriodSQLPreviousDayWithData(table);
                    else
                        restrictSql = period.PeriodSQL(table);
                }
                restrictAux = false;
                if (useFilter)
                {
                    // Filter SQL is used only when the filter resolves to exactly one MultFilter
                    // with non-blank SQL. Zero or several filters add nothing and leave
                    // restrictAux false. For example, period SQL "P" and filter SQL "F" give "P
                    // And F".
                    List<MultFilter> lst = Main.Filter.FilterList(Main.ADO(), Main.Config(), restrictFilter, spc);
                    if (lst.Count == 1)
                    {
                        string sql = lst[0].Sql.Trim();
                        if (sql.Length > 0)
                        {
                            if (restrictSql.Length > 0)
                                restrictSql += " And ";
                            restrictSql += sql;
                            restrictAux = lst[0].AuxFilter;
                        }
                    }
                }

                // The restriction label is visible exactly when some period or filter SQL is in
                // effect.
                lblRestrict.Visible = restrictSql.Length > 0;
                if (optProc.Checked)
                {
                    if (spc)
                        fillSPCProc();
                    else
                        fillDMSProc();
                    refillStd = true;       // flag that next time the Standard list is showing, the filter or the number of tests changed, so we need to refill
                }
                else
                {
                    fillStd(true);
                    refillProc = true;       // flag that next time the Procedure list is showing, the filter or the number of tests changed, so we need to refill
                }
            }
        }

        /// <summary>
        /// Rebuilds the priority list between BeginUpdate and EndUpdate under a wait cursor. It
        /// keeps the current selection when saveSelected asks for it, then loads the priority
        /// strings for the current login. It restores the selection, snapshots every item into
        /// allPri for later searching, resets the show-selected button and resizes the last column.
        /// </summary>
        private void fillPri(bool saveSelected)
        {
            lvPri.BeginUpdate();
            this.Cursor = Cursors.WaitCursor;
            List<DRANERELItem> selected = selectedItems(lvPri, saveSelected);
            lvPri.Items.Clear();
            string[] ss = DRANERELPriority.GetList(ado, cfg, Main.User().UserValue(UserItem.Curr_Login_Name), spc, true);
            foreach (string s in ss)
            {
                // Only the first tab splits a row. "A\tB\tC" gives the text "A" and a second
                // column of "B\tC". A row with no tab gets an empty second column.
                int n = s.IndexOf("\t");
                DRANERELItem li;
                if (n > -1)
                {
                    li = new DRANERELItem();
                    li.Text = s.Substring(0, n);
                    li.SubItems[1].Text = s.Substring(n + 1);
                    lvPri.Items.Add(li, false);
                }
                else
                {
                    li = new DRANERELItem();
                    li.Text = s;
                    li.SubItems[1].Text = string.Empty;
                    lvPri.Items.Add(li, false);
                }
            }
            restoreSelected(lvPri, selected);
            // The snapshot is taken after the list is fully reloaded and before any search narrows
            // it, so searches can filter from, and restore, the complete set.
            allPri = new DRANERELItem[lvPri.Items.Count];
            lvPri.Items.CopyTo(ref allPri, 0);
            // The fresh list shows every item, so the show-selected toggle is re-enabled and its
            // caption reset to offer "show selected" again.
            if (!btnShowSelPN.Enabled)
                btnShowSelPN.Enabled = true;
            if (btnShowSelPN.Text == Properties.Resources.ShowAll)
                btnShowSelPN.Text = Properties.Resources.ShowSelected;
            sizeLastColumn(lvPri);
            lvPri.EndUpdate();
            // The reloaded rows are not ordered, so the second column's remembered sort state is
            // cleared.
            if (lvPri.Columns.Count > 1)
                lvPri.Columns[1].LastSortState = SortDirections.Unsorted;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// In SPC mode, whichever of the procedure or standard list is visible is refilled. The
        /// standard list is skipped only when fillVisible is set and there is neither fill text nor
        /// a restriction. The visible list and its full snapshot are then paired, so the search
        /// below filters the right set.
        /// </summary>
        private void searchByComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (spc && lvProc.Visible)
                fillSPCProc();
            else if (spc && lvPN.Visible && (!fillVisible || (fillVisible && (fillText != string.Empty || restrictSql != string.Empty))))
                fillStd(true);

            DRANERELListView hl;
            DRANERELItem[] hlAll;
            if (lvPN.Visible)
            {
                hl = lvPN;
                hlAll = allPN;
            }
            else if (lvPri.Visible)
            {
                hl = lvPri;
                hlAll = allPri;
            }
            else
            {
                hl = lvProc;
                hlAll = allProc;
            }

            // In SPC mode, search-by index 0 or 1 titles column 1 Description. Higher indexes
            // title it with StdStr.StdVar and the index minus one, so index 3 reads "StdVar 2". In
            // DMS mode the header is left unchanged.
            if (searchByComboBox.SelectedIndex <= 1 && spc)
                hl.Columns[1].Text = spc ? Properties.Resources.Description : cfg.GetCfgStr(CfgItem.partlabel);
            else if (spc)
                hl.Columns[1].Text = string.Format("{0} {1}", StdStr.StdVar, searchByComboBox.SelectedIndex - 1);
            // An existing search text is reapplied so the list stays narrowed after a refill or
            // header change.
            if (txtSearch.Text.Length > 0)
                searchPN(hl, hlAll, txtSearch.Text);

        }
        #endregion
        /// <summary>
        /// Shows the chart-skin dialog repeatedly until an outcome ends the loop. OK opens the save
        /// dialog, and confirming it stores the skin; cancelling the save brings the skin dialog
        /// back. Yes applies the chosen skin to the tree in memory only. Cancel simply ends. Any
        /// other result shows the same dialog instance again.
        /// </summary>
        private void saveSkinBtn_Click(object sender, EventArgs e)
        {
            bool chartskinset = false;
            ChartSkinDlg cd = new ChartSkinDlg(spc, chartskin);
            while (!chartskinset)
            {
                cd.ShowDialog();
                if (cd.DialogResult == DialogResult.OK)
                {
                    DesktopSaveDlg dd = new DesktopSaveDlg(true, spc, cd.getSelectedSkin(), false);
                    if (dd.ShowDialog() == DialogResult.OK)
                    {
                        string desktopname = dd.DesktopName();
                        bool locked = dd.FixedDates();
                        saveChartSkin(desktopname, locked);  // write overrides to database
                        chartskinset = true;
                    }
                }
                else if (cd.DialogResult == DialogResult.Yes)
                {
                    // BeginUpdate and EndUpdate stop the tree from redrawing node by node while
                    // applyChartSkin refills it.
                    tvSettings.BeginUpdate();
                    applyChartSkin(cd.getSelectedSkin());     // this method updates in memory and not in DB
                    tvSettings.EndUpdate();
                    chartskinset = true;
                }
                else if (cd.DialogResult == DialogResult.Cancel)
                {
                    chartskinset = true;
                }
            }
        }

        /// <summary>
        /// Records name as the active chart skin even when it is empty or the "none" skin. Those
        /// two names then return without writing anything. Otherwise it collects the top-level
        /// Chart Overrides node's subtree as key and value strings and builds XML from them. It can
        /// mark the XML locked, then posts it through the portal as an SPC or DMS chart-skin report
        /// under name.
        /// </summary>
        private void saveChartSkin(string name, bool locked)
        {
            //we are setting a global chart skin while retrieving data              
            chartskin = name;

            if(string.IsNullOrEmpty(name) || name == CfgStr.chtskinnone)
            {
                return;
            }
            TreeNode chartOverridesNode = null;
            // The overrides node is found by its displayed text, which must equal the
            // ChartOverrides resource, among top-level nodes only.
            foreach (TreeNode tn in tvSettings.Nodes)
            {
                if (tn.Text == Properties.Resources.ChartOverrides)
                {
                    chartOverridesNode = tn;
                    break;
                }
            }

            Dictionary<string, string> nodeDict = new Dictionary<string, string>();
            nodeDict = nodeSearchRecursive(chartOverridesNode.Nodes, nodeDict);

            XmlDocument doc = createChartSkinXML(nodeDict);
            if (locked)
            {
                // The attribute is created with no value, so its presence alone marks the skin
                // locked; it serializes as Locked="".
                XmlAttribute attr = doc.CreateAttribute("Locked");
                // The root is the single DRANEREL_ChartSkin element added by createChartSkinXML.
                XmlNode root = doc.ChildNodes[0];
                root.Attributes.Append(attr);
            }


            // The report object is bound to the configured reports table and the current login
            // name.
            DRANERELReport rpt = new DRANERELReport(Main.ADO(), cfg.GetTable(TableName.Reports), Main.User().UserValue(UserItem.Curr_Login_Name));
            {
                if (spc)
                    Portal.PortalMethod(PortalType.PortalODReport, "hilty", rpt, name, DRANERELReportType.SPCChartSkin, doc.OuterXml);
                else
                    Portal.PortalMethod(PortalType.PortalODReport, "hilty", rpt, name, DRANERELReportType.DMSChartSkin, doc.OuterXml);
            }
        }

        /// <summary>
        /// Builds a document with one root element and one child per dictionary entry, using the
        /// key as the element name and the value as its text. For example, {"Key1":"2"} yields
        /// &lt;DRANEREL_ChartSkin&gt;&lt;Key1&gt;2&lt;/Key1&gt;&lt;/DRANEREL_ChartSkin&gt;. Each
        /// key must be a valid XML name, or CreateElement throws XmlException. No declaration is
        /// written, which applyChartSkin relies on when it takes the first child as the root.
        /// </summary>
        private XmlDocument createChartSkinXML(Dictionary<string, string> dataDict)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateElement("DRANEREL_ChartSkin");        // xml opening tag
            XmlElement el = null;
            foreach (KeyValuePair<string, string> entry in dataDict)
            {
                el = doc.CreateElement(entry.Key);
                el.InnerText = entry.Value;
                node.AppendChild(el);
            }
            doc.AppendChild(node);
            return doc;
        }

        /// <summary>
        /// Fills the dictionary it is given with every tagged node's key and value, depth-first,
        /// and returns that same dictionary. A tag that is not null and not NodeData makes the cast
        /// throw. Dictionary.Add throws on a repeated key, so each key may appear only once in the
        /// subtree.
        /// </summary>
        private Dictionary<string, string> nodeSearchRecursive(TreeNodeCollection nodes, Dictionary<string, string> nodeDict)
        {
            foreach (TreeNode tn in nodes)
            {
                NodeData nd = (NodeData)tn.Tag;
                if (nd != null && nd.Key != null && nd.Value != null)
                {
                    string nodeValue = nd.Value.ToString();
                    if (nd.IsColor())
                    {
                        Color colorVal = (Color)nd.Value;
                        // Colours become lowercase "#rrggbb" with alpha dropped, so RGB 255, 0,
                        // 128 gives "#ff0080".
                        nodeValue = "#" + colorVal.R.ToString("x2") + colorVal.G.ToString("x2") + colorVal.B.ToString("x2");
                    }
                    else if(nd.IsFont())
                    {
                        Font fontVal = (Font)nd.Value;
                        // Fonts become "name|size|style", with the style as its FontStyle integer.
                        // Arial 9 Bold gives "Arial|9|1".
                        nodeValue = fontVal.Name + "|" + fontVal.Size.ToString() + "|" + ((int)fontVal.Style).ToString();
                    }
                    nodeDict.Add(nd.Key, nodeValue);
                }
                if (tn.Nodes.Count > 0)
                {
                    nodeSearchRecursive(tn.Nodes, nodeDict);
                }
            }
            return nodeDict;
        }

        /// <summary>
        /// Loads a skin by name, or the mode's default skin when name is empty, and returns quietly
        /// if no text is found or the name is the "none" skin. Each skin value is written into the
        /// global config after the old value is saved. The tree is refilled from config, nodes
        /// whose value differs from the saved original are flagged, and the originals are restored.
        /// Restoring must come last: earlier, the tree would show old values and the flags would
        /// compare against themselves.
        /// </summary>
        private void applyChartSkin(string name)
        {
            chartskin = "";     // ini
            DRANERELReport rpt = Main.Report;
            string doc = string.Empty;
            if (spc == true)
            {
                string qname = name;
                if (name == string.Empty)
                    qname = Main.Config().GetStr(CfgItem.chtskindefaultspc);
                doc = rpt.GetText(qname, DRANERELReportType.SPCChartSkin, false);
            }
            else
            {
                string qname = name;
                if (name == string.Empty)
                    qname = Main.Config().GetStr(CfgItem.chtskindefaultdms);
                doc = rpt.GetText(qname, DRANERELReportType.DMSChartSkin, false);
            }
            if (doc == "")
            {
                return;      // couldn't find chart skin. so we just silently return
            }
            XmlDocument xmlDoc = new XmlDocument();
            if (name == CfgStr.chtskinnone) return;
            xmlDoc.LoadXml(doc);
            // The first child is the root element only when the stored text has no XML declaration
            // or leading comment; createChartSkinXML writes neither.
            XmlNode root = xmlDoc.ChildNodes[0];

            configDict = new Dictionary<string, object>();     // ini
            foreach (XmlNode child in root.ChildNodes)
            {
                string key = child.Name.Trim();
                // configDict.Add throws if the skin repeats an element name. The value saved here
                // is what the restore loop below puts back.
                configDict.Add(key, Main.Config().GetValue(key));      // save existing settings

                string value = child.InnerText;           // get new setting from chartskin
                Main.Config().SetValue(key, value);                   // this just updates the settings dict, not database
                // The indexer overwrites any earlier entry. It stores the typed value read back
                // from config after SetValue has converted the text, not the raw XML string.
                chtSkinOverDict[key] = Main.Config().GetValue(key);
            }
            // fillSettings now reads the skin's values, because config still holds them at this
            // point.
            fillSettings(true);   // fill the retrdlg with Config values

            TreeNode chartoverrides = null;
            foreach (TreeNode tn in tvSettings.Nodes)
            {
                if (tn.Text == Properties.Resources.ChartOverrides)
                {
                    chartoverrides = tn;
                    break;
                }
            }
            if (chartoverrides != null)     // set change flags
            {
                SetValueChanged(chartoverrides.Nodes, configDict);
            }

            foreach (KeyValuePair<string, object> entry in configDict)      // restore the saved settings
            {
                Main.Config().SetValue(entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// Walks the tree and compares each node whose key is in modifiedDict, which holds pre-skin
        /// values, against the node's current value, using the config data type to choose the
        /// comparison. A difference sets ChartSkinChanged. The flag is never cleared here, and
        /// unknown data types are ignored.
        /// </summary>
        private void SetValueChanged(TreeNodeCollection nodes, Dictionary<string, object> modifiedDict)
        {
            foreach (TreeNode tn in nodes)
            {
                NodeData nd = (NodeData)tn.Tag;
                if (nd != null && nd.Key != null && nd.Value != null)
                {
                    if (modifiedDict.ContainsKey(nd.Key))
                    {
                        object existingValue = modifiedDict[nd.Key];
                        switch (Main.Config().DataType(nd.Key))
                        {
                            case "bool":
                                if ((bool)existingValue != (bool)nd.Value)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "int":
                                int existingInt = 0;
                                // An int stored as a string is parsed, so a blank value reads as
                                // 0. A boxed int is taken directly, and any other value counts as
                                // 0. An original of 5 against a blank node therefore flags the
                                // node.
                                if(nd.Value is string)                  // for ints that should accept blank values and the backdates cfg item
                                    int.TryParse((string)nd.Value, out existingInt);
                                else if((nd.Value as int?).HasValue)    // for nullable ints
                                    existingInt = (int)nd.Value;

                                if ((int)existingValue != existingInt)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "long":
                                if ((long)existingValue != (long)nd.Value)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "dbl":
                                if ((double)existingValue != (double)nd.Value)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "str":
                                if ((string)existingValue != (string)nd.Value)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "date":
                                if ((DateTime)existingValue != (DateTime)nd.Value)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "color":
                                // Colours are compared by ARGB value, so a named colour and an
                                // unnamed colour with the same components count as equal.
                                if (((Color)existingValue).ToArgb() != ((Color)nd.Value).ToArgb())
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "font":
                                if (!((Font)existingValue).Equals((Font)nd.Value))
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "dashstyle":
                                if ((System.Drawing.Drawing2D.DashStyle)existingValue != (System.Drawing.Drawing2D.DashStyle)nd.Value)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                            case "hatchstyle":
                                if ((System.Drawing.Drawing2D.HatchStyle)existingValue != (System.Drawing.Drawing2D.HatchStyle)nd.Value)
                                {
                                    nd.ChartSkinChanged = true;
                                }
                                break;
                        }
                    }
                }
                if (tn.Nodes.Count > 0)
                {
                    SetValueChanged(tn.Nodes, modifiedDict);
                }
            }
        }

        /// <summary>
        /// Returns the chart overrides a skin would produce, without the caller showing a dialog.
        /// An empty skin name is replaced by the mode's default. A RetrDlg is constructed in
        /// settings-only existing-chart mode, and its RetrChoices supply the ChartOverrides
        /// dictionary.
        /// </summary>
        public static Dictionary<string, object> GetChartSkinSettings(bool spc, string chartskin)
        {
            RetrChoices retrChoices = new RetrChoices(spc);
            if(string.IsNullOrEmpty(chartskin))
            {
                chartskin = spc ? Main.Config().GetStr(CfgItem.chtskindefaultspc) : Main.Config().GetStr(CfgItem.chtskindefaultdms);
            }
            retrChoices.ChartSkin = chartskin;
            RetrDlgOptions options = new RetrDlgOptions(RetrDlgOptions.RetrMode.ExistingChart);
            options.SettingsOnly = true;
            RetrDlg retrDlg = new RetrDlg(retrChoices, options);
            retrChoices = retrDlg.RetrChoices();
            return retrChoices.ChartOverrides;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and is null when none were added;
            // base.Dispose then releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
