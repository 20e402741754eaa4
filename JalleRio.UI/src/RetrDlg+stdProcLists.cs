/*
 * Loads the dialog's part-number and process lists from SQL queries for either SPC (spc true) or
 * DMS mode, and applies override dictionaries to the settings tree whose nodes carry NodeData
 * tags. The list fillers narrow results by stdSql and restrictSql and can join an aux table
 * through joinAuxSql. Selected items are cloned before a list is cleared and reselected
 * afterwards. After each fill the full row set is copied into allPN or allProc, which
 * txtSearch_TextChanged filters from. Tree clicks, the context menu (which shares the clicked node
 * through saveNode), the reset helpers and setNode all keep a node's value, icon, text and colour
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

// this file contains code for chart and process lists for DMS and SPC
namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        /// <summary>
        /// Returns the child whose key is nodeName, adding one with key and text both set to
        /// nodeName when it is missing, so repeated calls with the same name reuse one node.
        /// </summary>
        TreeNode GetOrCreateNode(TreeNode parent, string nodeName)
        {
            if (parent.Nodes.ContainsKey(nodeName))
            {
                return parent.Nodes[nodeName];
            }
            return parent.Nodes.Add(nodeName, nodeName);
        }

        // this function gets list of std numbers either for SPC or DMS
        private void fillStd(bool saveSelected)
        {
            // stdSql is a bare filter without a leading Where; "_DATA." inside it is a placeholder
            // for the data table's qualifier.
            string sql = this.stdSql;
            lvPN.BeginUpdate();
            Cursor = Cursors.WaitCursor;
            // Selections are cloned now because lvPN.Items.Clear below drops the originals;
            // restoreSelected puts them back after the reload.
            var saveSel = selectedItems(lvPN, saveSelected);
            DataTable dt;
            // With a restriction, the filters are merged into one Where clause. For example,
            // stdSql "A=1" with restrictSql "B=2" gives " Where A=1 And (B=2)", and an empty
            // stdSql gives " Where B=2".
            if (restrictSql.Length > 0)
            {
                if (restrictSql.Length > 0)
                {
                    if (sql.Length == 0)
                    {
                        sql = " Where " + restrictSql;
                    }
                    else
                    {
                        sql = " Where " + sql + " And (" + restrictSql + ")";
                    }
                }
                else if (sql.Length > 0)
                {
                    sql = " Where " + sql;
                }
                // The restricted query reads the data table, so the placeholder becomes that
                // table's name and columns are qualified against it.
                string table = spc ? Main.Config().GetTable(TableName.Vdata) : Main.Config().GetTable(TableName.Ddata);
                sql = sql.Replace("_DATA.", table + ".");
            }
            else
            {
                // Without a restriction, only the standards table is queried, so the placeholder
                // is removed and the columns stay unqualified.
                sql = sql.Replace("_DATA.", "");
            }
            lvPN.Items.Clear();
            if (spc)
            {
                string pn = cfg.GetTable(TableName.Vstds);
                SearchByColumn searchByColumn;
                // Combo indices 0 and 1 both map to DESCRIPT, and any higher index n maps to enum
                // value n-1; index 3, for example, gives (SearchByColumn)2. The enum name is then
                // used directly as a column name in the SQL and in the row lookup.
                if (searchByComboBox.SelectedIndex == 0 || searchByComboBox.SelectedIndex == 1)
                {
                    searchByColumn = SearchByColumn.DESCRIPT;
                }
                else
                {
                    searchByColumn = (SearchByColumn)(searchByComboBox.SelectedIndex - 1);
                }
                string mySql = string.Empty;
                if (restrictSql.Length > 0)
                {
                    string data = cfg.GetTable(TableName.Vdata);
                    // INDEXUDL '0' selects main standards; doProc reads INDEXUDL values above '0'
                    // as sub-process trace indexes. When sql already holds a Where clause, the
                    // condition is joined with And instead.
                    string where = " Where INDEXUDL = '0'";
                    if (sql.Length > 0)
                    {
                        where = " And INDEXUDL = '0'";
                    }
                    string spj = joinAuxSql(true, data);
                    // Distinct part numbers come from the data table, with the optional aux join,
                    // and are left-joined to the standards table so the chosen search column can
                    // be read. Parts with no standards row still appear.
                    mySql = string.Format(
                        "SELECT Distinct {0}.PARTNO, {1} FROM {2}{3} Left Outer Join {4} ", data, searchByColumn, data, spj, pn);
                    mySql += string.Format("On {0}.PARTNO = {1}.PARTNO{2}{3} Order by {4}.PARTNO",
                        data, pn, sql, where, data);
                }
                else
                {
                    // The raw filter gets a trailing And so the fixed INDEXUDL condition can
                    // follow it. For example, "A=1" becomes "WHERE A=1 And INDEXUDL = '0'".
                    if (sql.Length > 0)
                    {
                        sql += " And";
                    }
                    mySql = string.Format("SELECT PARTNO, {0} FROM {1} WHERE {2} INDEXUDL = '0' Order by PARTNO",
                        searchByColumn, pn, sql);
                }
                dt = ado.GetDataTable(mySql);
                foreach (DataRow dr in dt.Rows)
                {
                    // Column 0 holds the part number and SubItems[1] the search column's text.
                    // This relies on a new HSIItem already having a second sub-item.
                    HSIItem item = new HSIItem();
                    item.Text = dr["PARTNO"].ToString().Trim();
                    item.SubItems[1].Text = dr[searchByColumn.ToString()].ToString().Trim();
                    lvPN.Items.Add(item, false);
                }
            }
            else
            {
                // DMS lists part/process pairs. In the restricted query the join to the standards
                // table matches both PARTNO and PROCESS, and sql already carries its own " Where
                // ".
                string part = cfg.GetTable(TableName.Dstds);
                if (restrictSql.Length > 0)
                {
                    string data = cfg.GetTable(TableName.Ddata);
                    string auxSql = joinAuxSql(false, data);
                    dt = ado.GetDataTable("SELECT Distinct " + data + ".PARTNO, " + data +
                                          ".PROCESS FROM " + data + auxSql + " Left Outer Join " + part + " On " + data +
                                          ".PARTNO = " + part + ".PARTNO And " + data + ".PROCESS = " + part + ".PROCESS " +
                                          sql + " Order by " + data + ".PARTNO," + data + ".PROCESS");
                }
                else
                {
                    // Unrestricted DMS queries read the standards table alone, so the raw filter
                    // only needs a WHERE prefix.
                    if (sql.Length > 0)
                    {
                        sql = "WHERE " + sql;
                    }
                    dt = ado.GetDataTable("SELECT PARTNO, PROCESS FROM " + part + " " + sql + " Order by PARTNO, PROCESS");
                }
                foreach (DataRow dr in dt.Rows)
                {
                    HSIItem item = new HSIItem();
                    item.Text = dr["PARTNO"].ToString().Trim();
                    item.SubItems[1].Text = dr["PROCESS"].ToString().Trim();
                    lvPN.Items.Add(item, false);
                }
            }

            // Runs after the new rows are in place, so indexes found by restoreSelected point into
            // the refreshed list.
            restoreSelected(lvPN, saveSel);

            // sql is empty here only when both stdSql and restrictSql were empty. In that case the
            // list holds every standard and the fill button is hidden.
            stdFull = sql.Length == 0;
            // This snapshot of every loaded row is the source that txtSearch_TextChanged filters
            // from. It must be taken after restoreSelected, because that method can append rows.
            allPN = new HSIItem[lvPN.Items.Count];
            lvPN.Items.CopyTo(ref allPN, 0);
            if (stdFull)
            {
                fillVisible = false;
                btnFill.Visible = fillVisible;
            }
            if (!btnShowSelPN.Enabled)
            {
                btnShowSelPN.Enabled = true;
            }
            // After a reload the full list is shown, so the toggle is reset to offer the
            // selected-only view again.
            if (btnShowSelPN.Text == Properties.Resources.ShowAll)
            {
                btnShowSelPN.Text = Properties.Resources.ShowSelected;
            }
            sizeLastColumn(lvPN);
            lvPN.EndUpdate();
            // Clearing the flag means the list is not reloaded again until something sets
            // refillStd.
            refillStd = false;
            if (lvPN.Columns.Count > 1)
            {
                // The rows arrive in SQL order by part number, so the second column's sort marker
                // is cleared to avoid showing a stale sort arrow.
                lvPN.Columns[1].LastSortState = SortDirections.None;
            }
            Cursor = Cursors.Default;
        } //fillStd

        /// <summary>
        /// Returns a left outer join to the SPC or DMS aux table when restrictAux is set, and an
        /// empty string otherwise, so callers can always concatenate the result. Rows are matched
        /// on part and timestamp, and DMS also matches on process. The spc parameter hides the
        /// field of the same name.
        /// </summary>
        private string joinAuxSql(bool spc, string dataTbl)
        {
            if (restrictAux)
            {
                if (spc)
                {
                    string spcAux = cfg.GetTable(TableName.Vdat_aux);
                    return " Left Outer Join " + spcAux + " On " + dataTbl + ".PARTNO = " + spcAux +
                           ".PARTNOAUX AND " + dataTbl + ".DATETIME = " + spcAux + ".DATETIMEAUX";
                }
                else
                {
                    string dmsAux = cfg.GetTable(TableName.Ddat_aux);
                    return " Left Outer Join " + dmsAux + " On " + dataTbl + ".PARTNO = " + dmsAux +
                           ".PARTNOAUX AND " + dataTbl + ".PROCESS = " + dmsAux + ".PROCESSAUX AND " + dataTbl +
                           ".DATETIME = " + dmsAux + ".DATETIMEAUX";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Reselects saved items in a freshly filled list. Process lists and SPC part lists match
        /// on column 0 only, while DMS part lists must match both part and process
        /// case-sensitively. When a saved item is not found, its clone is appended and searched
        /// again, so the selection survives even if the new query no longer returns that row. An
        /// empty list does nothing.
        /// </summary>
        private void restoreSelected(HSIListView lv, List<HSIItem> sel)
        {
            if (sel.Count > 0)
            {
                bool singleCol = lv == lvProc || spc;

                foreach (HSIItem item in sel)
                {
                    int index = -1;
                    if (singleCol)
                    {
                        index = Main.FindStringExactCaseSensitive(lv, 0, item.Text);
                    }
                    else
                    {
                        index = Main.FindStringExactCaseSensitive(lv, 0, item.Text, 1, item.SubItems[1].Text);
                    }
                    if (index == -1)
                    {
                        //FindStringExactCaseSensitive does not work for the ListView.FindItemWithText (bug 40004) --
                        // it ignores the case of the strings.  But ListView.FindItemWithText will find a string that
                        // starts with the search string.  So if for instance the searck string is "bcc" and
                        // lv contains the item "BCC" at index 1 and the item "bcc" at index 2, 
                        // FindStringExactCaseSensitive will find the item at index 2.  But FindItemWithText will
                        // find the item at index 1.
                        // If this happens, manually add the item back to the list.
                        lv.Items.Add(item, false);
                        if (singleCol)
                        {
                            index = Main.FindStringExactCaseSensitive(lv, 0, item.Text);
                        }
                        else
                        {
                            index = Main.FindStringExactCaseSensitive(lv, 0, item.Text, 1, item.SubItems[1].Text);
                        }
                    }
                    if (index > -1)
                    {
                        lv.Items[index].Selected = true;
                    }
                }
            }
        } //restoreSelected

        /// <summary>
        /// Returns clones of the current selection, or an empty list when saveSelected is false,
        /// which makes the later restoreSelected call a no-op.
        /// </summary>
        private List<HSIItem> selectedItems(HSIListView lv, bool saveSelected)
        {
            var list = new List<HSIItem>();
            if (saveSelected)
            {
                foreach (HSIItem item in lv.SelectedItems)
                {
                    HSIItem copy = item.Clone();
                    list.Add(copy);
                }
            }
            return list;
        } //selectedItems

        //this function assumes that at least one sub process index is set up
        private void doProc()
        {
            if (spc)
            {
                // INDEXUDL is compared as a string here. Each distinct value above '0' is treated
                // as a trace index.
                DataTable dt = ado.GetDataTable("SELECT DISTINCT INDEXUDL FROM " + 
                    cfg.GetTable(TableName.Vstds) + " Where INDEXUDL > '0' Order by INDEXUDL");
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        int trIndex = Convert.ToInt32(dr[0]);
                        // Only traces the configuration marks as shown become choices. Each
                        // ListItem pairs the trace label with its numeric index, which fillSPCProc
                        // later reads back through Data().
                        if (cfg.TraceIsShown(trIndex))
                        {
                            cboProc.Items.Add(new ListItem(cfg.TraceLabel(trIndex), trIndex));
                        }
                    }
                    // The process option controls are shown only when at least one trace survived
                    // the filter. Otherwise the dialog keeps the part-number list alone.
                    if (cboProc.Items.Count > 0) //sanity test
                    {
                        lvProc.AllowMultiselect = options.AllowMultSPCStandards;
                        lblList.Visible = true;
                        optPN.Text = cfg.GetStr(CfgItem.partlabel);
                        optPN.Visible = true;
                        optProc.Text = HSIStrings.GetResourceString(Properties.Resources.ShortRunProcList, cfg.GetStr(CfgItem.proclabel));
                        optProc.Visible = true;
                        // With a single trace there is nothing to choose, so the combo stays
                        // hidden but is still set to that trace.
                        cboProc.Visible = cboProc.Items.Count > 1;
                        cboProc.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                fillDMSProc();
            }
        }

        private void fillDMSProc()
        {
            lvProc.BeginUpdate();
            DataTable dt;
            // Restricted mode lists only processes that occur in matching data rows, with the
            // optional aux join. Unrestricted mode lists every row of the process table.
            if (restrictSql.Length > 0)
            {
                string data = cfg.GetTable(TableName.Ddata);
                string where = restrictSql;
                if (where.Length > 0)
                {
                    where = " Where " + where;
                }
                string auxSql = joinAuxSql(false, data);
                dt = ado.GetDataTable("SELECT Distinct PROCESS FROM " + data +
                    auxSql + where + " Order by PROCESS");
            }
            else
            {
                dt = ado.GetDataTable("SELECT PROCESS FROM " + cfg.GetTable(
                    TableName.Dproc) + " Order by PROCESS");
            }

            lvProc.Items.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                lvProc.Items.Add(dr["PROCESS"].ToString().Trim(), false);
            }
            // DMS process lists always allow multiple selection, whereas the SPC path takes this
            // from options.AllowMultSPCStandards.
            lvProc.AllowMultiselect = true;
            lblList.Visible = true;
            optPN.Text = cfg.GetStr(CfgItem.partlabel);
            optPN.Visible = true;
            optProc.Text = cfg.GetStr(CfgItem.proclabel);
            optProc.Visible = true;
            // This is the snapshot used for text search, and clearing refillProc marks the process
            // list as current.
            allProc = new HSIItem[lvProc.Items.Count];
            lvProc.Items.CopyTo(ref allProc, 0);
            lvProc.EndUpdate();
            refillProc = false;
        } //fillDMSProc

        private void fillSPCProc()
        {
            if (cboProc.SelectedItem != null)
            {
                lvProc.BeginUpdate();

                // sel is the trace index stored in the selected combo item. It picks both the UDL
                // column and the INDEXUDL value; for example, trace 3 reads column UDL3 with
                // INDEXUDL '3'.
                string sel = ((ListItem)cboProc.SelectedItem).Data().ToString();
                string pn = cfg.GetTable(TableName.Vstds);
                string column;
                DataTable dt;
                SearchByColumn searchByColumn;

                if (searchByComboBox.SelectedIndex == 0 || searchByComboBox.SelectedIndex == 1)
                {
                    searchByColumn = SearchByColumn.DESCRIPT;
                }
                else
                {
                    searchByColumn = (SearchByColumn)(searchByComboBox.SelectedIndex - 1);
                }
                string mySql = string.Empty;
                // The restricted query takes distinct values of the trace's UDL column from the
                // data table. Those values are joined to standards part numbers to read the search
                // column, and INDEXUDL filters to this trace.
                if (restrictSql.Length > 0)
                {
                    string data = cfg.GetTable(TableName.Vdata);
                    string where = restrictSql;
                    // Because the format string already opens the Where clause with the INDEXUDL
                    // test, the restriction is appended with And.
                    if (where.Length > 0)
                    {
                        where = " And " + where;
                    }
                    string spj = joinAuxSql(true, data);
                    mySql = string.Format(
                        "SELECT Distinct UDL{0}, {1} FROM {2}{3} Left Outer Join {4}", sel, searchByColumn, data, spj, pn);
                    mySql += string.Format(" On {0}.UDL{1} = {2}.PARTNO Where INDEXUDL = '{3}'{4} Order by UDL{5}",
                                data, sel, pn, sel, where, sel);
                    column = string.Format("UDL{0}", sel);
                }
                else
                {
                    // The unrestricted query lists standards rows registered under this trace
                    // index, keyed by PARTNO.
                    mySql = string.Format("SELECT PARTNO, {0} FROM {1} Where INDEXUDL = '{2}' Order by PARTNO", searchByColumn, pn, sel);
                    column = "PARTNO";
                }
                dt = ado.GetDataTable(mySql);

                lvProc.Items.Clear();
                foreach (DataRow dr in dt.Rows)
                {
                    // Rows with an empty key are skipped. A null search-column value, which the
                    // left join produces for values with no standards row, becomes an empty
                    // description.
                    string pr = dr[column].ToString().Trim();
                    string desc = dr[searchByColumn.ToString()] != DBNull.Value ? dr[searchByColumn.ToString()].ToString().Trim() : string.Empty;
                    if (pr.Length > 0)
                    {
                        HSIItem item = new HSIItem();
                        item.Text = pr;
                        item.SubItems[1].Text = desc;
                        lvProc.Items.Add(item);
                    }
                }
                allProc = new HSIItem[lvProc.Items.Count];
                lvProc.Items.CopyTo(ref allProc, 0);
                sizeLastColumn(lvProc);
                lvProc.EndUpdate();
                if (lvProc.Columns.Count > 1)
                {
                    lvProc.Columns[1].LastSortState = SortDirections.None;
                }
            }
            // The flag is cleared even when no trace is selected, so the empty list is not
            // refetched on every call.
            refillProc = false;
        } //fillSPCProc

        /// <summary>
        /// Applies a dictionary of setting overrides to the settings tree. Chart overrides are
        /// matched against the descendants of the top-level ChartOverrides node, while other
        /// overrides are looked up by key anywhere in the tree. An empty dictionary changes
        /// nothing.
        /// </summary>
        private void readOverrides(Dictionary<string, object> ovr, string prefix, bool isChartOverrides=false)
        {
            if (ovr.Count > 0)
            {
                //chart settings 
                if (isChartOverrides)
                {
                    // The copy exists because setNodeRecursive removes each key once it is
                    // applied, and the caller's dictionary must stay intact.
                    var ovrCopy = new Dictionary<string, object>(ovr);
                    TreeNode[] nodes = tvSettings.Nodes.Find(Properties.Resources.ChartOverrides, false);
                    if (nodes.Length > 0)
                    {
                        TreeNodeCollection children = nodes[0].Nodes;
                        setNodeRecursive(children, ovrCopy, prefix);
                    }
                }
                else
                {
                    foreach (string key in ovr.Keys)
                    {
                        bool specialVerifyVersion = true;
                        // For the two verify-box keys, the node is skipped when the override
                        // equals the current configuration value.
                        if (key == CfgItem.SPCVerifyBox.ToString() || key == CfgItem.DMSVerifyBox.ToString())
                        {
                            if (cfg.GetInt(key) == Convert.ToInt32(ovr[key]))
                            {
                                // these two settings can be tricky -- see use of inc.VerifyBox to see
                                specialVerifyVersion = false;
                            }
                        }
                        if (specialVerifyVersion)
                        {
                            // The prefixed key is tried first and the bare key second. Keys that
                            // match no node are ignored.
                            TreeNode node = findNode(prefix + key);
                            if (node == null)
                            {
                                node = findNode(key);
                            }
                            if (node == null)
                            {
                                continue;
                            }
                            setNode(node, ovr[key]);
                        }
                    }
                }
            }
        } //readOverrides

        /// <summary>
        /// Walks the nodes depth first, setting each parent before its children. A prefixed key
        /// wins over the bare key, and removing a key once it is used means each override reaches
        /// only the first matching node.
        /// </summary>
        private void setNodeRecursive(TreeNodeCollection nodes, Dictionary<string, object> dict, string prefix)
        {
            foreach (TreeNode node in nodes)
            {
                if (dict.ContainsKey(prefix + node.Name))
                {
                    setNode(node, dict[prefix + node.Name]);
                    dict.Remove(prefix + node.Name);
                }
                else if (dict.ContainsKey(node.Name))
                {
                    setNode(node, dict[node.Name]);
                    dict.Remove(node.Name);
                }

                if (node.Nodes != null && node.Nodes.Count > 0)
                {
                    setNodeRecursive(node.Nodes, dict, prefix);
                }
            }
        } //setNodeRecursive

        /// <summary>
        /// Applies one override value according to the node's NodeData type. The same pattern
        /// repeats for each type: parse or cast the value, set IgnoreDefault when it equals the
        /// current value, otherwise assign it, then refresh the text or icons. Values that fail to
        /// parse or cast leave Value untouched.
        /// </summary>
        private void setNode(TreeNode node, object value)
        {
            if (node.Tag is NodeData)
            {
                NodeData ndata = (NodeData)node.Tag;
                if (ndata.IsString())
                {
                    string val = value.ToString();
                    // A value equal to the current one is not reassigned, but IgnoreDefault
                    // records that it was set explicitly.
                    if (ndata.Value.ToString() == val)
                    {
                        ndata.IgnoreDefault = true;
                    }
                    else
                    {
                        ndata.Value = val;
                    }
                    node.Text = displayString(ndata.Key, ndata.Value);
                }
                if (ndata.IsInt())
                {
                    int ival;
                    if (Int32.TryParse(value.ToString(), out ival))
                    {
                        if ((int)ndata.Value == ival)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = ival;
                        }
                        // Int nodes with children are option or flag groups, so their child icons
                        // are redrawn from the new value instead of changing the text.
                        if (node.Nodes.Count > 0)
                        {
                            setOptionImages(node, ndata);
                        }
                        else
                        {
                            node.Text = displayString(ndata.Key, ndata.Value);
                        }
                    }
                }
                if (ndata.IsLong())
                {
                    long lval;
                    if (Int64.TryParse(value.ToString(), out lval))
                    {
                        // A paired-sample-trace node always takes the assignment, even when the
                        // value is unchanged.
                        if ((long)ndata.Value == lval && node.Text != CfgStr.pairedsampletrace)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = lval;
                        }
                        if (node.Nodes.Count > 0)
                        {
                            setOptionImages(node, ndata);
                        }
                        else
                        {
                            node.Text = displayString(ndata.Key, ndata.Value);
                        }
                    }
                }
                if (ndata.IsBool())
                {
                    bool bval;
                    if (Boolean.TryParse(value.ToString(), out bval))
                    {
                        if ((bool)ndata.Value == bval)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = bval;
                        }
                    }
                    setBoolImage(node, bval);
                }
                if (ndata.IsDbl())
                {
                    double dval;
                    if (Double.TryParse(value.ToString(), out dval))
                    {
                        if ((double)ndata.Value == dval)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = dval;
                        }
                        node.Text = displayString(ndata.Key, ndata.Value);
                    }
                }
                if (ndata.IsDblNull())
                {
                    double dnval;
                    if (value != null && Double.TryParse(value.ToString(), out dnval))
                    {
                        if (ndata.Value != null && (double)ndata.Value == dnval)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = dnval;
                        }
                    }
                    node.Text = displayString(ndata.Key, ndata.Value);
                }
                if (ndata.IsDate())
                {
                    DateTime dtval;
                    if (DateTime.TryParse(value.ToString(), out dtval))
                    {
                        if ((DateTime)ndata.Value == dtval)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = dtval;
                        }
                        node.Text = displayString(ndata.Key, ndata.Value);
                    }
                }
                if (ndata.IsColor())
                {
                    // Transparent marks a value that did not cast to Color, so an override that is
                    // itself Transparent leaves the node as it is.
                    Color val = Color.Transparent;
                    try
                    {
                        val = (Color)value;
                    }
                    catch (Exception)
                    {
                        // ignore it
                    }
                    if (val != Color.Transparent)
                    {
                        if ((Color)ndata.Value == val)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = val;
                        }
                        node.Text = displayString(ndata.Key, ndata.Value);
                    }
                }
                if (ndata.IsDashStyle())
                {
                    // DashStyle.Custom plays the same no-value role here, as HatchStyle.Cross and
                    // null do in the two blocks below.
                    DashStyle val = DashStyle.Custom;
                    try
                    {
                        val = (DashStyle)value;
                    }
                    catch (Exception)
                    {
                        // ignore it
                    }
                    if (val != DashStyle.Custom)
                    {
                        if ((DashStyle)ndata.Value == val)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = val;
                        }
                        node.Text = displayString(ndata.Key, ndata.Value);
                    }
                }
                if (ndata.IsFont())
                {
                    Font val = null;
                    try
                    {
                        val = (Font)value;
                    }
                    catch (Exception)
                    {
                        // ignore it
                    }
                    if (val != null)
                    {
                        if ((Font)ndata.Value == val)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = val;
                        }
                        node.Text = displayString(ndata.Key, ndata.Value);
                    }
                }
                if (ndata.IsHatchStyle())
                {
                    HatchStyle val = HatchStyle.Cross;
                    try
                    {
                        val = (HatchStyle)value;
                    }
                    catch (Exception)
                    {
                        // ignore it
                    }
                    if (val != HatchStyle.Cross)
                    {
                        if ((HatchStyle)ndata.Value == val)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = val;
                        }
                        node.Text = displayString(ndata.Key, ndata.Value);
                    }
                }
                if (ndata.IsNone())
                {
                    // An empty string clears the value to null, or marks IgnoreDefault when the
                    // value is already null.
                    if (value.ToString() == string.Empty)
                    {
                        // oops string.Empty is what an int with no value produces
                        if (ndata.Value == null)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = null;
                        }
                    }
                    int val;
                    // Integers are stored as int values. An Int32[] override is stored as given,
                    // and any other value is handled as text.
                    if (Int32.TryParse(value.ToString(), out val))
                    {
                        if (ndata.Value != null && ndata.Value is Int32 && (int)ndata.Value == val)
                        {
                            ndata.IgnoreDefault = true;
                        }
                        else
                        {
                            ndata.Value = val;
                        }
                    }
                    else if (value is Int32[])
                    {
                        ndata.Value = value;
                        node.Text = displayString(ndata.Key, ndata.Value);
                    }
                    else
                    {
                        string str = value.ToString();
                        // A pipe-led string such as "|1|2|" splits into {1, 2}, and parts that do
                        // not parse become 0. Value is then set to the original string, not the
                        // array.
                        if (str.StartsWith("|")) // yuck: hack to let me write this capability I may need in the future
                        {
                            //(extended | (MA, EMA)) |
                            String[] strArray = str.Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
                            Int32[] intArray = new Int32[strArray.Length];
                            int val2;
                            for (int i = 0; i < intArray.Length; i++)
                            {
                                Int32.TryParse(strArray[i], out val2);
                                intArray[i] = val2;
                            }
                            if (ndata.Value is Int32[] && (Int32[])ndata.Value == intArray)
                            {
                                ndata.IgnoreDefault = true;
                            }
                            else
                            {
                                ndata.Value = str;
                            }
                        }
                        else
                        {
                            if (ndata.Value != null && ndata.Value.ToString() == str)
                            {
                                ndata.IgnoreDefault = true;
                            }
                            else
                            {
                                ndata.Value = str;
                            }
                        }
                    }
                    node.Text = displayString(ndata.Key, ndata.Value);
                }
                // Recolouring follows every change. Changed or explicitly set nodes are scrolled
                // into view, except the section-colour and origin-sort nodes while their change
                // flags are set.
                recolorNode(node);
                if (ndata.IgnoreDefault || ndata.ValueChanged())
                {
                    if ((ndata.Key != CfgItem.SectionColor.ToString() || !this.changeDefaultColor) &&
                        (ndata.Key != DStatItem.OriginStatOrder.ToString() || !this.changeDefaultSort))
                    {
                        node.EnsureVisible();
                    }
                }
            }
        }

        private void btnOK_Click(Object sender, EventArgs e)
        {
            // Returns without closing while the node search box has focus, so pressing Enter there
            // does not dismiss the dialog.
            if (nodeSearcher.ContainsFocus)
            {
                return;
            }
            // The chart tab is checked first and requires a selection in at least one of its three
            // lists. The standard tab is then checked against whichever list is active. A failed
            // check shows a message and switches to the tab that needs a selection.
            if (options.Tabs.Contains(RetrDlgOptions.DlgTabs.ChartList) &&
                lstSingle.SelectedIndices.Count == 0 && lstSingleMult.SelectedIndices.Count == 0 && lstMult.SelectedIndices.Count == 0)
            {
                HSIMsg.Show(Properties.Resources.NoChartsSelected);
                if (tabCntrl.SelectedIndex != 1)
                {
                    tabCntrl.SelectedIndex = 1;
                }
            }
            else if (options.Tabs.Contains(RetrDlgOptions.DlgTabs.StandardList) && currentListView().SelectedItems.Count == 0)
            {
                string label = string.Empty;
                // The message names whichever list type is active, using the configured process or
                // part label.
                if (optProc.Checked)
                {
                    label = cfg.GetStr(CfgItem.proclabel);
                }
                else
                {
                    label = cfg.GetStr(CfgItem.partlabel);
                }
                HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.NoPartsSelected, label));
                if (tabCntrl.SelectedIndex != 0)
                {
                    tabCntrl.SelectedIndex = 0;
                }
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Returns true as soon as the column text contains any name from UDL7 to UDL48. For
        /// example, "PARTNO, UDL12" matches at i = 12, while "UDL3" alone returns false.
        /// </summary>
        private bool auxTrace(string columns)
        {
            for (int i = 7; i <= 48; i++)
            {
                if (columns.Contains("UDL" + i.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the NodeData of the first node whose key matches, or null when there is no match
        /// or its tag is of another type.
        /// </summary>
        private NodeData foundNodeData(string key)
        {
            var node = findNode(key);
            if (node != null && node.Tag is NodeData)
            {
                return (NodeData)node.Tag;
            }
            return null;
        }

        private TreeNode findNode(string key)
        {
            // The search covers all levels of the tree by node key (Name) and returns the first of
            // the matches.
            TreeNode[] nodes = tvSettings.Nodes.Find(key, true);
            if (nodes.Length > 0)
            {
                return nodes[0];
            }
            return null;
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // The search text is applied to whichever list the option buttons make current,
            // together with that list's full snapshot.
            if (optProc.Checked)
            {
                searchPN(lvProc, allProc, txtSearch.Text);
            }
            else if (optPri.Checked)
            {
                searchPN(lvPri, allPri, txtSearch.Text);
            }
            else
            {
                if (allPN != null) //because TextChanged sometimes called before we get filled
                {
                    searchPN(lvPN, allPN, txtSearch.Text);
                }
            }
        } //txtSearch_TextChanged

        private void tvSettings_NodeMouseClick(Object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selecting the node on any mouse button makes a right-click context menu act on the
            // clicked node.
            tvSettings.SelectedNode = e.Node;
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag is NodeData)
                {
                    var data = (NodeData)e.Node.Tag;
                    if (data.IsBool())
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            // A left click flips a checkbox setting directly. Right clicks on
                            // checkbox, option and flag nodes return before reaching the context
                            // menu.
                            data.Value = !(bool)data.Value; // toggle checkbox
                            setBoolImage(e.Node, (bool)data.Value);
                            recolorNode(e.Node);
                        }
                        return;
                    }
                    if (data.IsOptionElement())
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            // Radio behaviour: every sibling is cleared, this child is filled, and
                            // the parent takes this child's value.
                            foreach (TreeNode child in e.Node.Parent.Nodes)
                            {
                                setImage(child, TVIcon.radioempty);
                            }
                            setImage(e.Node, TVIcon.radiofull);
                            NodeData pData = (NodeData)e.Node.Parent.Tag;
                            pData.Value = data.Value;
                            recolorNode(e.Node.Parent);
                        }
                        return;
                    }
                    if (data.IsListElement())
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            // The new check state is the opposite of the current icon. The
                            // parent's value is then rebuilt as the sum of every checked child's
                            // value; for example, checked children 1 and 4 give 5.
                            setBoolImage(e.Node, (e.Node.ImageIndex != (int)TVIcon.checkedbox));
                            var pData = (NodeData)e.Node.Parent.Tag;
                            // The sum is built as long or int to match the parent's value type, so
                            // the unboxing casts match the stored children.
                            if (pData.IsLong())
                            {
                                long val = 0;
                                foreach (TreeNode node in e.Node.Parent.Nodes)
                                {
                                    if (node.ImageIndex == (int)TVIcon.checkedbox)
                                    {
                                        NodeData nData = (NodeData)node.Tag;
                                        val += (long)nData.Value;
                                    }
                                }
                                pData.Value = val;
                            }
                            else
                            {
                                Int32 val = 0;
                                foreach (TreeNode node in e.Node.Parent.Nodes)
                                {
                                    if (node.ImageIndex == (int)TVIcon.checkedbox)
                                    {
                                        NodeData nData = (NodeData)node.Tag;
                                        val += (int)nData.Value;
                                    }
                                }
                                pData.Value = val;
                            }
                            recolorNode(e.Node.Parent);
                        }
                        return;
                    }
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                clickConfig(e.Node, e.Location);
            }
        } //tvSettings_NodeMouseClick

        private void tvSettings_AfterSelect(Object sender, TreeViewEventArgs e)
        {
            if (tvSettings.SelectedNode == null)
            {
                lblBreadcrumb.Text = string.Empty;
            }
            else
            {
                // The tree's path separator is shown as " | ", and any " = value" suffix after the
                // last " = " is removed. For example, "Charts\Colors = Red" becomes "Charts |
                // Colors".
                string text = tvSettings.SelectedNode.FullPath.Replace("\\", " | ");
                int index = text.LastIndexOf(" = ");
                if (index > 0)
                {
                    text = text.Substring(0, index);
                }
                lblBreadcrumb.Text = text;
            }
        } // tvSettings_AfterSelect

        private void clickConfig(TreeNode node, Point pos)
        {
            tvSettings.SelectedNode = node;
            if (node.Tag != null && node.Tag is NodeData)
            {
                // Only leaf NodeData nodes react. Group nodes change through their children.
                if (node.Nodes.Count == 0)
                {
                    var data = (NodeData)node.Tag;
                    // The && binds tighter than ||, so chart skin leaves always get the menu, while
                    // Std_ leaves get it only when they show an image.
                    if (data.Key.StartsWith("Std_") && node.ImageIndex != -1 ||
                        data.Key == CfgItem.chtskindefaultspc.ToString() || data.Key == CfgItem.chtskindefaultdms.ToString())
                    {
                        var cm = new ContextMenu();
                        cm.MenuItems.Add(Properties.Resources.UseDefault, this.popStd);
                        cm.MenuItems.Add(Properties.Resources.EditValue, this.popStd);
                        // saveNode carries the node to popStd, because the menu handler receives
                        // only the clicked MenuItem.
                        saveNode = node;
                        cm.Show(tvSettings, pos);
                    }
                    else
                    {
                        updateSetting(node);
                    }
                }
            }
        }

        private void popStd(Object sender, EventArgs e)
        {
            var mi = (MenuItem)sender;
            string text = mi.Text;
            // The menu items are told apart by their text. Use Default on a chart-skin node sets
            // the none skin and rebuilds the label, while other nodes go through resetStd.
            if (text == Properties.Resources.UseDefault)
            {
                if (saveNode.Name == CfgItem.chtskindefaultspc.ToString() || saveNode.Name == CfgItem.chtskindefaultdms.ToString())
                {
                    var data = (NodeData)saveNode.Tag;
                    data.Value = CfgStr.chtskinnone;
                    saveNode.Text = CfgStr.ResourceManager.GetString(data.Key) + " = " + CfgStr.chtskinnone;
                    recolorNode(saveNode);
                }
                else
                {
                    resetStd(saveNode, (NodeData)saveNode.Tag);
                }
            }
            else if (text == Properties.Resources.EditValue)
            {
                updateSetting(saveNode);
            }
        }

        /// <summary>
        /// Restores the value the node started with and clears the chart-skin flag, then redraws
        /// icons, text and colour. Unlike resetStd, it leaves IgnoreDefault as it is.
        /// </summary>
        private void resetNode(TreeNode node, NodeData data)
        {
            data.Value = data.OrgValue;
            data.ChartSkinChanged = false;

            if (data.IsBool())
            {
                setBoolImage(node, (bool)data.Value);
            }
            else if (node.Nodes.Count > 0)
            {
                setOptionImages(node, data);
            }
            string text;
            if (node.Nodes.Count == 0)
            {
                // Leaf nodes show key and value, while group nodes show only the label from
                // displayStringMult.
                text = displayString(data.Key, data.Value);
            }
            else
            {
                text = displayStringMult(data.Key);
            }
            node.Text = text;
            recolorNode(node);
        }

        /// <summary>
        /// Returns a standard node to its original value and clears IgnoreDefault, so the setting
        /// counts as unset again.
        /// </summary>
        private void resetStd(TreeNode node, NodeData data)
        {
            data.Value = data.OrgValue;
            data.IgnoreDefault = false;

            if (data.IsBool())
            {
                setBoolImage(node, (bool)data.Value);
            }
            else if (node.Nodes.Count > 0)
            {
                setOptionImages(node, data);
            }
            string text;
            if (spc)
            {
                // The key must be an exact, case-sensitive member name of VStatItem or DStatItem,
                // depending on the mode; Enum.Parse throws otherwise. The label comes from the
                // stats labels for that item.
                var item = (VStatItem)(Enum.Parse(typeof(VStatItem), data.Key, false));
                text = Main.StatsLabels().LabelOrDefaultSPC(item);
            }
            else
            {
                var item = (DStatItem)(Enum.Parse(typeof(DStatItem), data.Key, false));
                text = Main.StatsLabels().LabelOrDefaultDMS(item);
            }

            // Only non-checkbox leaves other than the warning-levels node get new text. Nullable
            // doubles read as the None resource, and other types read as the NotSet resource.
            if (data.Key != VStatItem.eWarnLevels.ToString() && node.Nodes.Count == 0 && !data.IsBool())
            {
                // this trick prevents Warning Levels node from looking like it has no children
                if (data.IsDblNull())
                {
                    text += " = " + Properties.Resources.None;
                }
                else
                {
                    text += " = " + Properties.Resources.NotSet;
                }
                node.Text = text;
            }
            recolorNode(node);
        }

        private void setOptionImages(TreeNode node, NodeData data)
        {
            // The parent's value drives every child icon. Flag children are checked when
            // HSIMath.BitIsSet holds for the parent and child values, and radio children are
            // filled only on an exact match; for example, parent 5 fills the radio child whose
            // value is 5.
            long val = Convert.ToInt64(data.Value);
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Tag != null && child.Tag is NodeData)
                {
                    var cdata = (NodeData)child.Tag;
                    long cval = Convert.ToInt64(cdata.Value);
                    if (cdata.IsListElement())
                    {
                        setBoolImage(child, HSIMath.BitIsSet(val, cval));
                    }
                    else
                    {
                        setRadioImage(child, (val == cval));
                    }
                }
            }
        }

        /// <summary>
        /// Maps a boolean to the checked or empty box icon.
        /// </summary>
        private void setBoolImage(TreeNode node, bool check)
        {
            if (check)
            {
                setImage(node, TVIcon.checkedbox);
            }
            else
            {
                setImage(node, TVIcon.emptybox);
            }
        } //setBoolImage

        /// <summary>
        /// Maps a boolean to the filled or empty radio icon.
        /// </summary>
        private void setRadioImage(TreeNode node, bool check)
        {
            if (check)
            {
                setImage(node, TVIcon.radiofull);
            }
            else
            {
                setImage(node, TVIcon.radioempty);
            }
        }
    } // RetrDlg
}
