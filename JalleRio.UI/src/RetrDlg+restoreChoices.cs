/*
 * Restores a saved set of retrieval choices into the retrieval dialog and builds the dialog's
 * chart lists. fillCharts clears and refills the single, single-mult and mult chart lists for SPC
 * or DMS mode. hsiChart wraps each chart type in a ListItem so later code can read the type back
 * through Data(). fillExistingValuesandSelectCurrentNodeandColorNodes then walks retrChoices and
 * applies each part: list selections, charts (with config bitmasks decoded by selectCharts as a
 * fallback), and period, count, skin, filter and locked values written into tree nodes found by
 * key and then recolored. It searches the chart lists' existing items, so it relies on those lists
 * already being filled; override dictionaries are applied last.
 */
using JalleRio.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JalleRio {
    public partial class RetrDlg : Form {
        #region - fillExistingValuesandSelectCurrentNodeandColorNodes -
        /// <summary>
        /// Applies retrChoices section by section, and each section is gated by a tab, mode or
        /// visibility check. Tree nodes are looked up by key and skipped when missing or carrying
        /// no Tag, so an absent setting leaves the dialog as it is.
        /// </summary>
        private void fillExistingValuesandSelectCurrentNodeandColorNodes() {
            string str;

            // Without the standard list tab, only the process or priority radio button is restored
            // (else branch below); no list entries are touched.
            if (options.Tabs.Contains(RetrDlgOptions.DlgTabs.StandardList)) {
                bool process = retrChoices.Process;
                bool priority = retrChoices.Priority;

                HSIListView lv;
                // Process mode hides the fill button and, in SPC mode, selects the combo entry
                // whose ListItem data equals the saved ProcID; if none matches, the combo
                // selection is left unchanged.
                if (process) {
                    optProc.Checked = true;
                    fillVisible = false;
                    btnFill.Visible = fillVisible;
                    if (spc) {
                        int procID = retrChoices.ProcID;
                        for (int i = 0; i < cboProc.Items.Count; i++) {
                            ListItem li = (ListItem)cboProc.Items[i];
                            if ((int)li.Data() == procID) {
                                cboProc.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }

                // Process takes precedence over priority when both flags are set; otherwise the
                // part number list is used.
                if (process) {
                    lv = lvProc;
                } else if (priority) {
                    lv = lvPri;
                } else {
                    lv = lvPN;
                }

                // AllKeysSelected selects every row and ignores the saved key list.
                if (retrChoices.AllKeysSelected) {
                    lv.Items.SelectAll();
                } else {
                    bool added = false;
                    List<string> keys = retrChoices.StandardSettings.Keys;
                    if (keys.Count > 0) {
                        // Only non-SPC part and priority lists store two-column keys; every other
                        // case matches the whole key against column 0.
                        if ((lv == lvPN || lv == lvPri) && spc == false) {
                            foreach (string key in keys) {
                                // Part keys hold a part name and a number joined by a tab. A key
                                // with no tab is skipped.
                                int index = key.IndexOf(HSIStrings.Tab());
                                if (index < 0) continue;
                                string partName = key.Substring(0, index);
                                string pn = key.Substring(index + 1);

                                // Looks for a row whose column 0 equals the part name and column 1
                                // equals the number, case-sensitively; -1 means no such row.
                                int item = Main.FindStringExactCaseSensitive(lv, 0, partName, 1, pn);
                                // A saved key that is no longer in the list is added back
                                // unselected, then looked up again rather than assuming where the
                                // new row landed, and selected through the common line below.
                                if (item == -1 && key.Length > 0) {
                                    HSIItem hsiItem = new HSIItem();
                                    hsiItem.Text = partName;
                                    hsiItem.SubItems[1].Text = pn;
                                    lv.Items.Add(hsiItem, false);
                                    item = Main.FindStringExactCaseSensitive(lv, 0, partName, 1, pn);
                                    added = true;
                                }
                                if (item > -1) lv.Items[item].Selected = true;
                            }
                        } else {
                            foreach (string key in keys) {
                                // Single-column match on the full key; an empty key is never
                                // added, and it is selected only if such a row already exists.
                                int item = Main.FindStringExactCaseSensitive(lv, 0, key);
                                if (item == -1 && key.Length > 0) {
                                    lv.Items.Add(key, false);
                                    item = Main.FindStringExactCaseSensitive(lv, 0, key);
                                    added = true;
                                }
                                if (item > -1) lv.Items[item].Selected = true;
                            }
                        }
                        // Re-sorts a list only when a key was added. The list is picked by
                        // checking priority first, then process, then falling back to the part
                        // list.
                        if (added) {
                            if (priority) {
                                lvPri.Sort();
                            } else if (process) {
                                lvProc.Sort();
                            } else {
                                lvPN.Sort();
                            }
                        }
                    }
                }
            } else {
                // Same precedence as the list choice above: process wins over priority, and with
                // neither set no radio button is changed.
                if (retrChoices.Process) {
                    optProc.Checked = true;
                } else if (retrChoices.Priority) {
                    optPri.Checked = true;
                }
            }

            // Each saved chart is selected in the first list that holds it, checked in the order
            // single, single-mult, mult, so a chart is selected in at most one list.
            if (options.Tabs.Contains(RetrDlgOptions.DlgTabs.ChartList)) {
                foreach (ChartType chart in retrChoices.Charts) {
                    bool added = false;
                    // The single list is searched only in SPC mode or when data is not external.
                    if (spc || options.ExternalData == false) {
                        for (int i = 0; i < lstSingle.Items.Count; i++) {
                            ListItem li = (ListItem)lstSingle.Items[i];
                            if ((ChartType)li.Data() == chart) {
                                lstSingle.SetSelected(i, true);
                                added = true;
                                break;
                            }
                        }
                        if (added) continue;
                    }

                    for (int i = 0; i < lstSingleMult.Items.Count; i++) {
                        ListItem li = (ListItem)lstSingleMult.Items[i];
                        if ((ChartType)li.Data() == chart) {
                            lstSingleMult.SetSelected(i, true);
                            added = true;
                            break;
                        }
                    }
                    if (added) continue;

                    // The mult list is skipped entirely for external data.
                    if (options.ExternalData == false) {
                        for (int i = 0; i < lstMult.Items.Count; i++) {
                            ListItem li = (ListItem)lstMult.Items[i];
                            if ((ChartType)li.Data() == chart) {
                                lstMult.SetSelected(i, true);
                                break;
                            }
                        }
                    }
                }

                // Defaults from config apply only when no saved chart matched anything. Each
                // config value is a bitmask decoded by selectCharts, with a different offset per
                // list and mode.
                if (lstSingle.SelectedItems.Count + lstSingleMult.SelectedItems.Count + lstMult.SelectedItems.Count == 0) {
                    int val;

                    // SPC has no single-mult list, so only single and mult defaults are read; the
                    // mult default is ignored for external data.
                    if (spc) {
                        val = cfg.GetInt(CfgItem.singleviewspc);
                        if (val > 0) {
                            selectCharts(lstSingle, val, 1);
                        }

                        val = cfg.GetInt(CfgItem.multviewspc);
                        if (val > 0 && options.ExternalData == false) {
                            selectCharts(lstMult, val, 100);
                        }
                    } else {
                        val = cfg.GetInt(CfgItem.singleviewdms);
                        if (val > 0 && options.ExternalData == false) {
                            selectCharts(lstSingle, val, 200);
                        }

                        // In non-SPC mode this can switch to process mode. That happens only when
                        // val, still holding the single-view mask, fails the AnyBitIsSet check
                        // against 3, the app is not silent, the DMSProcess setting is on, and
                        // priority is not chosen.
                        if (HSIMath.AnyBitIsSet(val, 3) == false && Main.SilentMode() == false &&
                            Properties.Settings.Default.DMSProcess && optPri.Checked == false) {
                            optProc.Checked = true;
                        }

                        val = cfg.GetInt(CfgItem.singlemultviewdms);
                        if (val > 0) {
                            selectCharts(lstSingleMult, val, 300);
                        }

                        val = cfg.GetInt(CfgItem.multviewdms);
                        if (val > 0 && options.ExternalData == false) {
                            selectCharts(lstMult, val, 400);
                        }
                    }
                }
            }

            // Period is read with no null check, unlike Filter below; an empty string leaves the
            // period node unchanged.
            str = retrChoices.Period;
            if (str.Length > 0) {
                string nodeKey;
                CfgItem cfgItem;

                // SPC and DMS use different node key enums. The SPC baseline comes from a separate
                // config item in Inspection mode.
                if (spc) {
                    nodeKey = "Retr_" + VRetrItem.Period.ToString();
                    if (options.Mode == RetrDlgOptions.RetrMode.Inspection) {
                        cfgItem = CfgItem.perioddespc;
                    } else {
                        cfgItem = CfgItem.periodspc;
                    }
                } else {
                    nodeKey = "Retr_" + DRetrItem.Period.ToString();
                    cfgItem = CfgItem.perioddms;
                }

                TreeNode node = findNode(nodeKey);
                if (node != null && node.Tag != null) {
                    NodeData nodeData = (NodeData)node.Tag;
                    if (nodeData != null) {
                        if (str.Contains(":")) {
                            HSIPeriod period = new HSIPeriod(cfg);
                        } else {
                            HSIPeriod period = new HSIPeriod(cfg, str);
                        }

                        // Value gets the saved period and OrgValue the configured one, so the node
                        // carries both the restored and the configured setting before recolorNode
                        // runs.
                        nodeData.Value = str;
                        nodeData.OrgValue = cfg.GetStr(cfgItem);

                        node.Text = displayString(nodeKey, nodeData.Value);
                        recolorNode(node);
                    }
                }
            }

            // Count, and the custom skin key Retr_CustomSkin, apply only in SPC mode; DMS uses
            // HSIRetr_CustomSkin in the else branch.
            if (spc) {
                int count = retrChoices.Count;
                // Count is restored only when non-negative and not in either paired-sample axis
                // mode.
                if (count >= 0 && options.Mode != RetrDlgOptions.RetrMode.PairedSampleXAxis && options.Mode != RetrDlgOptions.RetrMode.PairedSampleYAxis) {
                    string nodeKey = "Retr_" + VRetrItem.Count.ToString();

                    TreeNode node = findNode(nodeKey);
                    if (node != null && node.Tag != null) {
                        NodeData nodeData = (NodeData)node.Tag;
                        if (nodeData != null) {
                            nodeData.Value = count;
                            if (options.Mode == RetrDlgOptions.RetrMode.Inspection) {
                                // The baseline is the inspection retrieval count in Inspection
                                // mode and maxcount otherwise.
                                nodeData.OrgValue = Main.Config().GetInt(CfgItem.deretrievalcount);
                            } else {
                                nodeData.OrgValue = Main.Config().GetInt(CfgItem.maxcount);
                            }

                            node.Text = displayString(nodeKey, nodeData.Value);
                            recolorNode(node);

                            // Removing the Count entry means the readOverrides call over
                            // RetrievalOverrides further down no longer sees a Count override
                            // after the node was set here.
                            if (retrChoices.RetrievalOverrides.ContainsKey(VRetrItem.Count.ToString())) {
                                retrChoices.RetrievalOverrides.Remove(VRetrItem.Count.ToString());
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(retrChoices.ChartSkin) == false) {
                    TreeNode node = findNode(CfgItem.Retr_CustomSkin.ToString());
                    if (node != null && node.Tag != null) {
                        NodeData nodeData = (NodeData)node.Tag;
                        nodeData.Value = retrChoices.ChartSkin;
                        node.Text = displayString(CfgItem.Retr_CustomSkin.ToString(), nodeData.Value);
                        recolorNode(node);
                    }
                }
            } else {
                if (string.IsNullOrEmpty(retrChoices.ChartSkin) == false) {
                    TreeNode node = findNode(CfgItem.HSIRetr_CustomSkin.ToString());
                    if (node != null && node.Tag != null) {
                        NodeData nodeData = (NodeData)node.Tag;
                        nodeData.Value = retrChoices.ChartSkin;
                        node.Text = displayString(CfgItem.HSIRetr_CustomSkin.ToString(), nodeData.Value);
                        recolorNode(node);
                    }
                }
            }

            // Filter is null-checked. Its OrgValue is set to an empty string, so any non-empty
            // saved filter differs from the baseline.
            str = retrChoices.Filter;
            if (str != null && str.Length > 0) {
                string nodeKey;

                if (spc) {
                    nodeKey = "Retr_" + VRetrItem.Filter.ToString();
                } else {
                    nodeKey = "Retr_" + DRetrItem.Filter.ToString();
                }

                TreeNode node = findNode(nodeKey);
                if (node != null && node.Tag != null) {
                    NodeData nodeData = (NodeData)node.Tag;
                    if (nodeData != null) {
                        nodeData.Value = str;
                        nodeData.OrgValue = "";

                        node.Text = displayString(nodeKey, nodeData.Value);
                        recolorNode(node);
                    }
                }
            }

            // The locked flag exists only in Dashboard mode and assumes the node's Value is a
            // bool, since it is cast directly.
            if (options.Mode == RetrDlgOptions.RetrMode.Dashboard) {
                TreeNode node = findNode(lockedKey);
                if (node != null && node.Tag != null) {
                    NodeData nodeData = (NodeData)node.Tag;
                    if (nodeData != null) {
                        bool val = retrChoices.Locked;
                        // If the node already holds the saved value it is marked IgnoreDefault;
                        // otherwise Value and OrgValue are both set to the saved value. The node
                        // image is updated either way.
                        if ((bool)nodeData.Value == val) {
                            nodeData.IgnoreDefault = true;
                        } else {
                            nodeData.Value = val;
                            nodeData.OrgValue = val;
                        }
                        setBoolImage(node, val);
                    }
                }
            }

            // Each override dictionary is read only when its tree section is visible. The prefix
            // passed to readOverrides matches the key prefix of that section's nodes.
            if (hil.Visible(HILType.RetrievalOverrides)) {
                readOverrides(retrChoices.RetrievalOverrides, "Retr_", false);
            }

            if (hil.Visible(HILType.StdOverrides)) {
                readOverrides(retrChoices.StandardOverrides, "Std_", false);
            }

            // Chart overrides also require ShowChartOverrides. Afterwards, when changeDefaultColor
            // or changeDefaultSort is set, that node's current value becomes its new OrgValue
            // before recolorNode runs.
            if (options.ShowChartOverrides && hil.Visible(HILType.ChartOverrides)) {
                readOverrides(retrChoices.ChartOverrides, "", true);

                if (changeDefaultColor) {
                    TreeNode node = findNode(CfgItem.DefaultColor.ToString());
                    if (node != null && node.Tag is NodeData) {
                        NodeData nodeData = (NodeData)node.Tag;
                        nodeData.OrgValue = nodeData.Value;
                        recolorNode(node);
                    }
                }

                if (changeDefaultSort) {
                    TreeNode node = findNode(DStatItem.DefaultSort.ToString());
                    if (node != null && node.Tag is NodeData) {
                        NodeData nodeData = (NodeData)node.Tag;
                        nodeData.OrgValue = nodeData.Value;
                        recolorNode(node);
                    }
                }
            }
        }
        #endregion

        #region - selectCharts -
        /// <summary>
        /// Selects every item whose chart value, minus offset, names a bit set in views. For
        /// example, with offset 200 an item whose value is 203 maps to bit 2^3 = 8, so it is
        /// selected when views has 8 set. A views value of zero or less selects nothing.
        /// </summary>
        private void selectCharts(ListBox lstBox, int views, int offset) {
            if (views > 0) {
                for (int i = 0; i < lstBox.Items.Count; i++) {
                    ListItem li = (ListItem)lstBox.Items[i];
                    int val = (int)li.Data();
                    // Math.Pow returns a double, which is cast back to int. Offset must match how
                    // the list's chart values are numbered, or the exponent comes out wrong.
                    int bit = (int)Math.Pow(2, val - offset);
                    if (HSIMath.BitIsSet(views, bit)) {
                        lstBox.SetSelected(i, true);
                    }
                }
            }
        }
        #endregion

        #region - fillCharts -
        /// <summary>
        /// Rebuilds all three chart lists from scratch, so selections made before this call are
        /// lost. In DynamicDesktops and Inspection modes, charts found in the matching retrChoices
        /// collection are preselected as they are added.
        /// </summary>
        private void fillCharts() {
            ListItem li;

            lstSingle.Items.Clear();
            lstSingleMult.Items.Clear();
            lstMult.Items.Clear();
            if (spc) {
                List<ChartType> lst = Charts.SPCSingleCharts(false);
                foreach (ChartType i in lst) {
                    li = hsiChart(i);
                    lstSingle.Items.Add(li);
                    // Single charts are preselected from retrChoices.Charts, mult charts from
                    // MultCharts and single-mult charts from SingleMultCharts.
                    if ((options.Mode == RetrDlgOptions.RetrMode.DynamicDesktops || options.Mode == RetrDlgOptions.RetrMode.Inspection) && retrChoices.Charts.Contains(i)) {
                        lstSingle.SelectedItems.Add(li);
                    }
                }

                // SPC has no single-mult list, so the mult list and its label take the single
                // list's top, and the mult list also takes its height.
                lstMult.Top = lstSingle.Top;
                lstMult.Height = lstSingle.Height;
                lblMult.Top = lblSingle.Top;

                lblSingleMult.Visible = false;

                lst = Charts.SPCMultCharts(false);
                foreach (ChartType i in lst) {
                    // In NewExternal mode the Incapable chart is left out of the SPC mult list.
                    if (options.Mode == RetrDlgOptions.RetrMode.NewExternal && i == ChartType.Incapable) {
                        continue;
                    }

                    li = hsiChart(i);
                    lstMult.Items.Add(li);
                    if ((options.Mode == RetrDlgOptions.RetrMode.DynamicDesktops || options.Mode == RetrDlgOptions.RetrMode.Inspection) && retrChoices.MultCharts.Contains(i)) {
                        lstMult.SelectedItems.Add(li);
                    }
                }
            } else {
                // The paretoviewavailable config value is passed to both DMS chart builders and
                // can change which charts they return.
                int contribution = cfg.GetInt(CfgItem.paretoviewavailable);
                List<ChartType> lst = Charts.DMSSingleCharts(contribution, false);
                foreach (ChartType i in lst) {
                    li = hsiChart(i);
                    lstSingle.Items.Add(li);
                    if ((options.Mode == RetrDlgOptions.RetrMode.DynamicDesktops || options.Mode == RetrDlgOptions.RetrMode.Inspection) && retrChoices.Charts.Contains(i)) {
                        lstSingle.SelectedItems.Add(li);
                    }
                }

                lblSingleMult.Visible = true;

                lst = Charts.DMSSingleMultCharts(contribution, false);
                foreach (ChartType i in lst) {
                    li = hsiChart(i);
                    lstSingleMult.Items.Add(li);
                    if ((options.Mode == RetrDlgOptions.RetrMode.DynamicDesktops || options.Mode == RetrDlgOptions.RetrMode.Inspection) && retrChoices.SingleMultCharts.Contains(i)) {
                        lstSingleMult.SelectedItems.Add(li);
                    }
                }

                // In DMS mode the mult list holds only the multi statistics table.
                li = hsiChart(ChartType.DmsMultStatisticsTable);
                lstMult.Items.Add(li);
                if ((options.Mode == RetrDlgOptions.RetrMode.DynamicDesktops || options.Mode == RetrDlgOptions.RetrMode.Inspection) && retrChoices.MultCharts.Contains(ChartType.DmsMultStatisticsTable)) {
                    lstMult.SelectedItems.Add(li);
                }
            }

            // Hides the single-mult list and its label for SPC, after the earlier branch has left
            // that list empty.
            if (spc) {
                lstSingleMult.Visible = false;
                lblSingleMult.Visible = false;
            }
        }
        #endregion
        #region - hsiChart -
        /// <summary>
        /// The display text comes from the chart description for the current config, and the
        /// ChartType is stored as the item's data. That stored type is what Data() returns when the
        /// lists are searched and decoded.
        /// </summary>
        private ListItem hsiChart(ChartType chtType) {
            return new ListItem(HSIStrings.HSIChartDesc(chtType, cfg), chtType);
        }
        #endregion
    }
}
