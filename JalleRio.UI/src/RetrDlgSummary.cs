/*
 * Builds the retrieval dialog's settings tree and reads it back. Each fill method resolves a key
 * to an editing type, using the runtime value for CfgItem keys or the VStatItem/DStatItem tables
 * chosen by the spc flag. It wraps the value in a NodeData with optional bounds and error text,
 * then tags a new or reused TreeNode with it. Option lists become a parent node with one child per
 * option: bit flags for multi-select, indexes for radio lists. Double-click and spacebar handlers
 * toggle these nodes in place or forward to the right-click editor. buildSettingsDict later walks
 * the tree and collects only changed values into an override dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        #region fill node item
        /// <summary>
        /// Builds one plain setting node under node, or at the tree root when node is null. The
        /// editing type decides which NodeData constructor runs, and item is handed to
        /// setIntItem/setDblItem so they can choose bounds per enum member.
        /// </summary>
        private TreeNode fillItem(TreeNode node, String key, Object orgVal, String helpID)
        {
            Type type;
            Object item; // enum item
            if (this.spc)
            {
                // autoupdatefreq is edited as free text and has no enum item, so the int and
                // double branches below never receive it.
                if (key == CfgItem.autoupdatefreq.ToString())
                {
                    item = null;
                    type = typeof(String);
                }
                else if (Enum.IsDefined(typeof(CfgItem), key))
                {
                    // For CfgItem keys the editing type comes from the boxed value itself, so a
                    // bool value gets a check box and an int gets an int editor.
                    item = (CfgItem)Enum.Parse(typeof(CfgItem), key, false);
                    type = orgVal.GetType();
                }
                else
                {
                    // Any key that is neither CfgItem nor the special key must be a VStatItem name
                    // here; Enum.Parse throws ArgumentException otherwise.
                    item = (VStatItem)Enum.Parse(typeof(VStatItem), key, false);
                    type = itemTypeV((VStatItem)item);
                }
            }
            else // DMS
            {
                // costtrace is handled like autoupdatefreq in SPC mode: a text node with no enum
                // item.
                if (key == "costtrace") // combination of cost per part + job
                {
                    item = null;
                    type = typeof(String);
                }
                else if (Enum.IsDefined(typeof(CfgItem), key))
                {
                    item = (CfgItem)Enum.Parse(typeof(CfgItem), key, false);
                    type = orgVal.GetType();
                }
                else
                {
                    // In DMS mode the remaining keys must parse as DStatItem; its type table is
                    // itemTypeD.
                    item = (DStatItem)Enum.Parse(typeof(DStatItem), key, false);
                    type = itemTypeD((DStatItem)item);
                }
            }

            String text = displayString(key, orgVal);
            NodeData v = null;
            if (type == typeof(bool))
            {
                v = new NodeData(Convert.ToBoolean(orgVal), key);
            }
            else
            {
                if (type == typeof(string))
                {
                    // A null string value becomes empty so that ToString below cannot fail and the
                    // node starts with an empty editor.
                    if (orgVal == null) orgVal = string.Empty;
                    v = new NodeData(orgVal.ToString(), key);
                }
                else if (type == typeof(int))
                {
                    // setIntItem attaches the per-item minimum and maximum; items without bounds
                    // get a plain int NodeData.
                    v = this.setIntItem(orgVal, key, item, this.spc);
                }
                else if (type == typeof(double))
                {
                    v = this.setDblItem(orgVal, key, item, this.spc);
                }
                else if (type == typeof(double?))
                {
                    // Nullable doubles keep null as a valid value; the node has no bounds, only
                    // the InvalidEntry error text.
                    double? value = (double?)orgVal;
                    v = new NodeData(value, key, null, null, JalleRio.Properties.Resources.InvalidEntry);
                }
				else if (type == typeof(object))
				{
					// Items typed object, such as specialsymbols, keep their raw value.
					v = new NodeData(orgVal, key, true);
				}
            }
            // A type with no branch above, for example long, leaves v null, so the node is added
            // with a null Tag.
            TreeNode tn;
            if (node == null)
            {
                tn = tvSettings.Nodes.Add(key, text);
            }
            else
            {
                tn = node.Nodes.Add(key, text);
            }
            if (v != null) v.HelpID = helpID; 
            tn.Tag = v;

            // add bool image
            if (type == typeof(Boolean))
            {
                // The check box image is set from the original value; handleSpacebar later flips
                // it together with the NodeData value.
                setBoolImage(tn, Convert.ToBoolean(orgVal));
            }

            return tn;
        }

        /// <summary>
        /// Chart variant used for SPC and DMS chart settings. The type comes only from the runtime
        /// value, and an existing child with the same key is reused.
        /// </summary>
        private TreeNode fillChtItem(TreeNode node, CfgItem item, Object value, String helpID)
        {
            // used for SPC and DMS charts
            String itemStr = item.ToString();

            string text;
            
            // Both sides are compared as int. In DMS mode this one item uses its own DMS label
            // instead of the generic display string.
            if ((int)item == (int)CfgItem.skipnodatamultcharts && !SPC)
            {
                text = CfgStr.skipnodatamultchartsdms;

            }
            else
            {
                text = displayString(itemStr, value);
            }


            // value must not be null, because its runtime type selects the NodeData constructor.
            Type type = value.GetType();

            NodeData v = null;
            if (type == typeof(Boolean))
            {
                v = new NodeData((bool)value, itemStr);

            }
            else if (type == typeof(string))
            {
                v = new NodeData(value.ToString(), itemStr);
            }
            else if (type == typeof(int))
            {
                v = new NodeData((int)value, itemStr);
            }
            else if (type == typeof(DateTime))
            {
                v = new NodeData((DateTime)value, itemStr);
            }
            else if (type == typeof(double))
            {
                v = new NodeData((double)value, itemStr);
            }
            else if (type == typeof(Font))
            {
                Font font = (Font)value;
                v = new NodeData(font, itemStr);
            }
            else if (type == typeof(Color))
            {
                Color color = (Color)value;
                v = new NodeData(color, itemStr);
            }
            else if (type == typeof(System.Drawing.Drawing2D.DashStyle))
            {
                System.Drawing.Drawing2D.DashStyle dash = (System.Drawing.Drawing2D.DashStyle)value;
                v = new NodeData(dash, itemStr);
            }
            else if (type == typeof(System.Drawing.Drawing2D.HatchStyle))
            {
                v = new NodeData((System.Drawing.Drawing2D.HatchStyle)value, itemStr);
            }
            TreeNode tn;
            // A node already present under this key is relabelled and retagged instead of
            // duplicated.
            if (node.Nodes.ContainsKey(itemStr))
            {
                // previously used custom skin chart settings
                tn = node.Nodes[itemStr];
                if (tn.Tag != null)
                {
                    NodeData ndata = (NodeData)tn.Tag;
                    // Carrying over OrgValue keeps change detection relative to the first value
                    // loaded. Without it, ValueChanged in loadNodeOverrides would compare against
                    // the newly applied value.
                    v.OrgValue = ndata.OrgValue;
                }
                tn.Text = text;
            }
            else
            {
                tn = node.Nodes.Add(itemStr, text);
            }
            if (v != null) v.HelpID = helpID;
            tn.Tag = v;

            // add bool image
            if (type == typeof(Boolean))
            {
                // The check box shows the value currently stored in cfg for this key, not the
                // value argument.
                setBoolImage(tn, cfg.GetBool(itemStr));
            }

            return tn;
        }

        /// <summary>
        /// Bounded chart variant: value, min, max and errMsg go straight into NodeData, and the
        /// label is built here rather than by displayString.
        /// </summary>
        private TreeNode fillChtItem(TreeNode node, CfgItem item, Object value, Object min, Object max, String errMsg, String helpID)
        {
            // used for SPC and DMS charts
            String itemStr = item.ToString();
            String orgText = Main.ConfigNodeDescription(itemStr);

            String valStr = value.ToString();
            // For distpeakstimearound, 0 is shown as the not-set text and other values are shown
            // without sign. For example, -3 is labelled 3, while the NodeData still holds -3.
            if (item == CfgItem.distpeakstimearound && (int)value == 0)
            {
                valStr = CfgStr.notset;
            }
            else if (item == CfgItem.distpeakstimearound)
            {
                valStr = (Math.Abs((int)value)).ToString();
            }
            String text = orgText + " = " + valStr;

            // The node stores the raw value, so the sign and the 0 case above affect only the
            // label.
            NodeData data = new NodeData(value, itemStr, min, max, errMsg);
            data.HelpID = helpID; 

            TreeNode tn;
            if (node == null)
            {
                tn = tvSettings.Nodes.Add(itemStr, text);
            }
            else if (node.Nodes.ContainsKey(itemStr))
            {
                // previously used custom skin chart settings
                tn = node.Nodes[itemStr];
                tn.Text = text;
                // The existing node's Tag is cast to NodeData to copy its OrgValue, for the same
                // change-tracking reason as in the other chart overload.
                NodeData origData = (NodeData)tn.Tag;
                data.OrgValue = origData.OrgValue;
            }
            else
            {
                tn = node.Nodes.Add(itemStr, text);
            }
            tn.Tag = data;
            return tn;
        }

        /// <summary>
        /// Turns the option array into index keys, so {"A","B"} becomes {0:"A", 1:"B"}; each index
        /// is later a radio value or a bit position.
        /// </summary>
        private TreeNode fillChtItem(TreeNode node, CfgItem item, Object value, Boolean multiSelect, String[] options, String helpID)
        {
            // used for SPC and DMS charts
            Dictionary<int, string> optionsDict = Enumerable.Range(0, options.Length).ToDictionary(x => x, y => options[y]);
            return fillChtItem(node, item, value, multiSelect, optionsDict, helpID);
        }

        /// <summary>
        /// Dictionary form, which allows keys that are not contiguous; the label comes from
        /// displayStringMult and all node work is done by setMultSelectItems.
        /// </summary>
        private TreeNode fillChtItem(TreeNode node, CfgItem item, Object value, Boolean multiSelect, Dictionary<int, string> options, String helpID)
        {
            string itemStr = item.ToString();
            string text = displayStringMult(itemStr);
            return setMultSelectItems(value, itemStr, text, options, node, multiSelect, helpID);
        }

        /// <summary>
        /// Creates or reuses the parent node for an option list and one child per non-empty option.
        /// The parent holds the selected value; each child holds the value it contributes.
        /// </summary>
        private TreeNode setMultSelectItems(Object value, String key, String display, Dictionary<int, string> options,
            TreeNode node, Boolean multiSelect, String helpID)
        {
            NodeData v;
            bool isInt = false;
            switch (value)
            {
                // int and LimitsToDisplay values are stored as int, and any other value is
                // converted to Int64. isInt makes the child tags use the same width, so
                // handleSpacebar can sum them into the parent with matching casts.
                case int _:
                case LimitsToDisplay _:
                    v = new NodeData(value is LimitsToDisplay ? (int)(LimitsToDisplay)value : Convert.ToInt32(value), key);
                    isInt = true;
                    break;
                default:
                    v = new NodeData(Convert.ToInt64(value), key);
                    break;
            }
            
            v.HelpID = helpID; 

            TreeNode tn;
            if (node == null)
            {
                tn = tvSettings.Nodes.Add(key, display);
            }
            else if (node.Nodes.ContainsKey(key))
            {
                // previously used custom skin chart settings
                tn = node.Nodes[key];
                tn.Text = display;
                // Reusing a node keeps the OrgValue of its existing tag, so the current value is
                // still compared with the first one loaded.
                v.OrgValue = ((NodeData)tn.Tag).OrgValue;
            }
            else
            {
                tn = node.Nodes.Add(key, display);
            }
            tn.Tag = v;

            if (multiSelect)
            {
                // The parent icon shows whether the children behave as check boxes (list) or as
                // radio buttons.
                setImage(tn, TVIcon.listtop);
            }
            else
            {
                setImage(tn, TVIcon.radiotop);
            }
            long selValue = Convert.ToInt64(v.Value);

            foreach (var kvp in options)
            {
                // Empty option texts get no child node, but their index or bit is still reserved.
                if (string.IsNullOrEmpty(kvp.Value)) continue;

                NodeData ndata = null;
                TreeNode optnode;
                // Option children are keyed by their text, so on reuse the same text finds the
                // same child and its earlier OrgValue.
                if (tn.Nodes.ContainsKey(kvp.Value))
                {
                    // previously used custom skin chart settings
                    optnode = tn.Nodes[kvp.Value];
                    ndata = (NodeData)optnode.Tag;
                }
                else
                {
                    optnode = tn.Nodes.Add(kvp.Value, kvp.Value);
                }

                long optValue;

                if (multiSelect)
                {
                    // Multi-select option k owns bit 2^k. With a selected value of 13 (binary
                    // 1101), option 3 (8) is checked since 13 & 8 = 8, and option 1 (2) is
                    // unchecked since 13 & 2 = 0.
                    optValue = Convert.ToInt64(Math.Pow(2, kvp.Key));
                    long andValue = selValue & optValue;
                    setBoolImage(optnode, andValue == optValue);
                }
                else
                {
                    // Radio options are checked only when the selected value equals the option
                    // index itself.
                    setRadioImage(optnode, selValue == kvp.Key);
                    optValue = Convert.ToInt64(kvp.Key);
                }

                if (isInt)
                {
                    // The child tag records whether it belongs to a list or to a radio group, and
                    // which value it adds to or sets in the parent.
                    optnode.Tag = new NodeData(multiSelect, (int)optValue);
                }
                else
                {
                    optnode.Tag = new NodeData(multiSelect, optValue);
                }
                if (ndata != null)
                {
                    ((NodeData)optnode.Tag).OrgValue = ndata.OrgValue;
                }
            }
            return tn;
        }

        /// <summary>
        /// Returns the double NodeData with per-item bounds. item must be a VStatItem when spc is
        /// true and a DStatItem otherwise, because of the casts below.
        /// </summary>
        private NodeData setDblItem(object orgVal, string key, object item, bool spc)
        {
            if (spc)
            {
                switch ((VStatItem)item)
                {
                    case VStatItem.dpulastxdays:
                        return new NodeData(Convert.ToDouble(orgVal), key);
                    case VStatItem.lowdistributionmin:
                    case VStatItem.lowtransformcriterion:
                        // These double items keep their fraction and have a 0 to 1 range.
                        return new NodeData(Convert.ToDouble(orgVal), key, 0.0, 1.0, "");
                    case VStatItem.maxdistributionbins:
                        // maxdistributionbins is stored as an int value with bounds from 0.0 to
                        // 10.0.
                        return new NodeData(Convert.ToInt32(orgVal), key, 0.0, 10.0, "");
                    case VStatItem.wpk3bounding:
                        // wpk3bounding has 0 as its minimum and no maximum, and shows InvalidEntry
                        // when out of range.
                        return new NodeData(Convert.ToDouble(orgVal), key, 0.0, null, Properties.Resources.InvalidEntry);
                    default:
                        break;
                }
            }
            else
            {
                switch ((DStatItem)item)
                {
                    case DStatItem.dailyparttarget:
                    case DStatItem.partpricenewpurchaseprice:
                    case DStatItem.vrxdms_importmaxcyclesec:
                        // These DMS double items have 0 as the minimum and no maximum.
                        return new NodeData(Convert.ToDouble(orgVal), key, 0.0, null, Properties.Resources.InvalidEntry);
                    default:
                        break;
                }
            }
            // Items with no case above get a double node without bounds.
            return new NodeData(Convert.ToDouble(orgVal), key);
        }

        /// <summary>
        /// Returns the int NodeData with per-item bounds; a null maximum leaves the upper side
        /// open.
        /// </summary>
        private NodeData setIntItem(object orgVal, string key, object item, bool spc)
        {
            if (spc)
            {
                switch ((VStatItem)item)
                {
                    case VStatItem.bincount:
                    case VStatItem.crossmincheck:
                    case VStatItem.linecrossingmin:
                        return new NodeData(Convert.ToInt32(orgVal), key, 0, null, "");
                    case VStatItem.dptimelimit:
                        // dptimelimit has 2 as its minimum, so values 0 and 1 are rejected.
                        return new NodeData(Convert.ToInt32(orgVal), key, 2, null, "");
                    case VStatItem.spccalcflexiblealphasetpoints:
                        // spccalcflexiblealphasetpoints accepts only 6, 7 or 8.
                        return new NodeData(Convert.ToInt32(orgVal), key, 6, 8, "");
                    case VStatItem.maxscmcores:
                        // maxscmcores accepts 1 to 72.
                        return new NodeData(Convert.ToInt32(orgVal), key, 1, 72, "");
                    case VStatItem.boxcoxzeroepsiln:
                        // boxcoxzeroepsiln accepts -999 to 999, negative values included.
                        return new NodeData(Convert.ToInt32(orgVal), key, -999, 999, "");
                    default:
                        break;
                }
            }
            else // DMS
            {
                switch ((DStatItem)item)
                {
                    case DStatItem.calendarweekstart:
                    case DStatItem.mtbrawtime:
                    case DStatItem.caliperrawtime:
                        // These DMS items have 0 as their minimum, no maximum, and show
                        // InvalidEntry when out of range.
                        return new NodeData(Convert.ToInt32(orgVal), key, 0, null, Properties.Resources.InvalidEntry);
                    default:
                        break;
                }
            }
            return new NodeData(Convert.ToInt32(orgVal), key);
        }

        /// <summary>
        /// Maps each SPC statistics item to the type used to edit it. Items not listed are edited
        /// as strings.
        /// </summary>
        Type itemTypeV(VStatItem item)
        {
            switch (item)
            {
                case VStatItem.boxcoxlambdafixed:
                case VStatItem.distmakepercent:
                case VStatItem.distsymetric:
                case VStatItem.ignorezeroes:
                case VStatItem.spccalcflexiblealpha:
                    return typeof(bool);
                case VStatItem.bincount:
                case VStatItem.boxcoxzeroepsiln:
                case VStatItem.callimitstdevs:
                case VStatItem.crossmincheck:
                case VStatItem.disttextheight:
                case VStatItem.dptimelimit:
                case VStatItem.linecrossingmin:
                case VStatItem.lowerboundofrounding:
                case VStatItem.maxscmcores:
                case VStatItem.normaldistworkweek:
                case VStatItem.nptextheight:
                case VStatItem.npylines:
                case VStatItem.oeeperiod:
                case VStatItem.spccalcflexiblealphasetpoints:
                case VStatItem.statslinetextheight:
                case VStatItem.upperboundofrounding:
                case VStatItem.wpk3periods:
                case VStatItem.wpk4lposstyle:
                    return typeof(int);
                case VStatItem.dpulastxdays:
                case VStatItem.lowdistributionmin:
                case VStatItem.lowtransformcriterion:
                case VStatItem.maxdistributionbins:
                case VStatItem.wpk3bounding:
                    return typeof(double);
                case VStatItem.usl:
                case VStatItem.cllimit:
                case VStatItem.clmlimit:
                case VStatItem.llllimit:
                case VStatItem.cpulimit:
                case VStatItem.cplimit:
                case VStatItem.lpllimit:
                case VStatItem.lsllimit:
                case VStatItem.lsl:
                case VStatItem.llllowcutoff:
                case VStatItem.lowcutoffsample:
                case VStatItem.ulllowcutoff:
                case VStatItem.uplowcutoff:
                case VStatItem.uppernaturallimit:
                case VStatItem.usllowcutoff:
                    return typeof(double?);
                // datelastretr is long. The multi-select fillItem keeps such values as Int64, but
                // the plain fillItem has no long branch and leaves the Tag null.
                case VStatItem.datelastretr:
                    return typeof(long);
                case VStatItem.specialsymbols:
                    return typeof(object);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Bounded variant for non-chart settings. Only int, double and double? types produce a
        /// NodeData; any other type gets a node with a null Tag.
        /// </summary>
        private TreeNode fillItem(TreeNode node, String key, Object orgVal, Object min, Object max, String errMsg, String helpID)
        {
            string text;
            Type type;
            if (Enum.IsDefined(typeof(CfgItem), key))
            {
                // CfgItem keys take their label from the CfgStr resources; other keys take it from
                // the retrieval label lookup for the current mode.
                text = CfgStr.ResourceManager.GetString(key) + " = " + orgVal.ToString();
                type = orgVal.GetType();
            }
            else
            {
                text = HSIStrings.RetrSettingLabel(key, spc, Main.StatsLabels()) + " = " + orgVal.ToString();
                if (spc)
                {
                    VStatItem item = (VStatItem)Enum.Parse(typeof(VStatItem), key, false);
                    type = itemTypeV(item);
                }
                else  // DMS
                {
                    DStatItem item = (DStatItem)Enum.Parse(typeof(DStatItem), key, false);
                    type = itemTypeD(item);
                }
            }

            NodeData v = null;
            if (type == typeof(int))
            {
                v = new NodeData(Convert.ToInt32(orgVal), key, min, max, errMsg);
            }
            else if (type == typeof(double))
            {
                v = new NodeData(Convert.ToDouble(orgVal), key, min, max, errMsg);
            }
            else if (type == typeof(double?))
            {
                double? value = (double?)orgVal;
                // A null value stays null and the given bounds still apply.
                v = new NodeData(value, key, min, max, errMsg);
            }
            TreeNode tn;
            if (node == null)
            {
                tn = tvSettings.Nodes.Add(key, text);
            }
            else
            {
                tn = node.Nodes.Add(key, text);
            }
            if (v != null) v.HelpID = helpID;  
            tn.Tag = v;
            return tn;
        }

        /// <summary>
        /// Array variant for option settings. For DPUGroup and OEEGroup keys, the first option
        /// containing the placeholder gets trace label 2 in its place. This changes the caller's
        /// array in place.
        /// </summary>
        private TreeNode fillItem(TreeNode node, String key, Object orgVal, Boolean multiSelect, String[] options, String helpID)
        {
            if (key.Contains("DPUGroup") || key.Contains("OEEGroup"))
            {
                for (int i = 0; i < options.Length; i++ )
                {
                    if (options[i].Contains("<<UDL2>>"))
                    {
                        options[i] = options[i].Replace("<<UDL2>>", cfg.TraceLabel(2));
                        break;
                    }
                }
            }
            Dictionary<int,string> optionsDict = 
                Enumerable.Range(0, options.Length).ToDictionary(x => x, y => options[y]);
            return fillItem(node, key, orgVal, multiSelect, optionsDict, helpID);
        }

        /// <summary>
        /// Dictionary variant: resolves the editing type the same way as the other fillItem
        /// overloads, normalises the value and hands it to setMultSelectItems.
        /// </summary>
        TreeNode fillItem(TreeNode node, String key, Object orgVal, Boolean multiSelect, Dictionary<int, string> options, String helpID)
        {
            string text = displayStringMult(key);

            Type type;
            if (Enum.IsDefined(typeof(CfgItem), key))
            {
                type = orgVal.GetType();
            }
            else
            {
                if (spc)
                {
                    VStatItem item = (VStatItem)Enum.Parse(typeof(VStatItem), key, false);
                    type = itemTypeV(item);
                }
                else
                {
                    DStatItem item = (DStatItem)Enum.Parse(typeof(DStatItem), key, false);
                    type = itemTypeD(item);
                }
            }

            object val;
            // Only long items stay Int64 and reach the Int64 branch of setMultSelectItems. All
            // others become Int32, which throws OverflowException for values outside the int
            // range.
            if (type == typeof(long))
            {
                val = Convert.ToInt64(orgVal);
            }
            else
            {
                val = Convert.ToInt32(orgVal);
            }
            return setMultSelectItems(val, key, text, options, node, multiSelect, helpID);
        }

        /// <summary>
        /// Maps each DMS statistics item to the type used to edit it. Items not listed are edited
        /// as strings.
        /// </summary>
        Type itemTypeD(DStatItem item)
        {
            switch (item)
            {
                case DStatItem.bypassfirstmeasuresubgrptimegap:
                case DStatItem.requirepartsuffix:
                case DStatItem.spcr2stats:
                case DStatItem.spcswitchcpkandcpksl:
                case DStatItem.spcrepeatvssdata:
                case DStatItem.dailyconsiderquantity:
                    return typeof(bool);
                case DStatItem.calendarweekstart:
                case DStatItem.spcdaysupdatetocurrentvalue:
                case DStatItem.mtbrawtime:
                case DStatItem.caliperrawtime:
                case DStatItem.spcenddaystimecheck:
                case DStatItem.spcstartdaystimecheck:
                    return typeof(int);
                case DStatItem.countersldmttl:
                    return typeof(long);
                case DStatItem.dailyparttarget:
                case DStatItem.partpricenewpurchaseprice:
                case DStatItem.vrxdms_importmaxcyclesec:
                    return typeof(double);
                case DStatItem.countergoodpartorgrossdpmostoldtimeofyear:
                case DStatItem.dailystatscapwarninglimit:
                case DStatItem.dplintervaldayslimit:
                case DStatItem.usl:
                case DStatItem.lsl:
                    return typeof(double?);
                default:
                    return typeof(string);
            }
        }
        #endregion

        #region handlers
        /// <summary>
        /// A left double-click on an editable value node is replayed as a right-click at the same
        /// point, so it opens the same editor. Check boxes, radio options and list options are
        /// skipped.
        /// </summary>
        private void tvSettings_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Node.Tag != null && e.Node.Tag is NodeData)
            {
                NodeData data = (NodeData)e.Node.Tag;
                if (!data.IsBool() && !data.IsOptionElement() && !data.IsListElement())
                {
                    TreeNodeMouseClickEventArgs rightclick = 
                        new TreeNodeMouseClickEventArgs(e.Node, MouseButtons.Right, 1, e.X, e.Y);
                    tvSettings_NodeMouseClick(sender, rightclick);
                }
            }
        }

        /// <summary>
        /// Spacebar on the selected node: handleSpacebar toggles check boxes and options itself.
        /// For other nodes it returns true, and a right-click is simulated at the node's right edge
        /// and vertical middle.
        /// </summary>
        private void tvSettings_KeyPress(object sender, KeyPressEventArgs e)
        {
            TreeNode n = this.tvSettings.SelectedNode;

            if (e.KeyChar == ' ' && this.handleSpacebar(n, e))
            {
                this.tvSettings_NodeMouseClick(sender, new TreeNodeMouseClickEventArgs(n, MouseButtons.Right, 1, 
                    n.Bounds.X + n.Bounds.Width, n.Bounds.Y + (n.Bounds.Height / 2)));
            }
        }

        #endregion

        /// <summary>
        /// Returns false when the key press changed the node itself, and true when the caller
        /// should open the editor instead.
        /// </summary>
        private bool handleSpacebar(TreeNode n, KeyPressEventArgs e)
        {
            if (n.Tag != null && n.Tag is NodeData)
            {
                NodeData data = (NodeData)n.Tag;
                if (data.IsBool())
                {
                    data.Value = !(bool)data.Value;
                    this.setBoolImage(n, (bool)data.Value);
                    // recolorNode runs after the value changes, so the node's colour follows its
                    // new value.
                    this.recolorNode(n);
                    return false;
                }
                else if (data.IsOptionElement())
                {
                    // Radio behaviour: every sibling is cleared and this option is filled; the
                    // parent value becomes this option's index.
                    foreach (TreeNode nOption in n.Parent.Nodes)
                    {
                        this.setImage(nOption, TVIcon.radioempty);
                    }
                    this.setImage(n, TVIcon.radiofull);
                    NodeData parentData = (NodeData)n.Parent.Tag;
                    parentData.Value = data.Value;
                    this.recolorNode(n.Parent);
                    return false;
                }
                else if (data.IsListElement())
                {
                    // Image index 1 is read as checked, so this flips the check box. The parent is
                    // then rebuilt from all checked siblings.
                    this.setBoolImage(n, n.ImageIndex != 1);
                    if (data.IsLong())
                    {
                        // Each option value is a distinct power of two, so the sum equals the
                        // bitwise OR. With options 1 and 4 checked, the parent becomes 5.
                        long val = 0;
                        foreach (TreeNode nOption in n.Parent.Nodes)
                        {
                            if (nOption.ImageIndex == 1)
                            {
                                NodeData odata = (NodeData)nOption.Tag;
                                val = val + (long)odata.Value;
                            }
                        }
                        NodeData parentData = (NodeData)n.Parent.Tag;
                        parentData.Value = val;
                    }
                    else
                    {
                        // The int path does the same as the long path, matching the int tags set
                        // by setMultSelectItems for int-valued parents.
                        int val = 0;
                        foreach (TreeNode nOption in n.Parent.Nodes)
                        {
                            if (nOption.ImageIndex == 1)
                            {
                                NodeData odata = (NodeData)nOption.Tag;
                                val = val + (int)odata.Value;
                            }
                        }
                        NodeData parentData = (NodeData)n.Parent.Tag;
                        parentData.Value = val;
                    }
                    this.recolorNode(n.Parent);
                    return false;
                }
            }
            return true;
        }

        #region panel listChanged
        /// <summary>
        /// Switches between the part, priority and process lists. It shows or hides the fill and
        /// restrict controls, refreshes the search-by choices and reloads a list when its refill
        /// flag is set.
        /// </summary>
        private void listChanged(Object sender, System.EventArgs e)
        {
            /* switch between the pri/handler lists
             * show/hide the fill button
             * show/hide the restrict button
             */
            string save = txtSearch.Text;
            // The search text is cleared while the lists switch and restored at the end. The
            // restored text is then applied to the priority list through searchPN.
            this.txtSearch.Text = string.Empty;
            this.lvPN.Visible = optPN.Checked;
            this.lvPri.Visible = optPri.Checked;
            this.lvProc.Visible = optProc.Checked;
            btnRestrict.Visible = !optPri.Checked;
            // The restriction label is shown only when a restriction query is set and the priority
            // list is not active.
            lblRestrict.Visible = !optPri.Checked && restrictSql.Length > 0;  
            if (optPN.Checked)
            {
                // The fill button appears only when the standard list is not fully loaded and no
                // restriction is shown.
                if (!stdFull && !lblRestrict.Visible)
                {
                    fillVisible = true;
                    btnFill.Visible = fillVisible;
                }
                updateSearchByCombo();
                if (refillStd)
                {
                    fillStd(true);
                }
                else
                {
                    sizeLastColumn(lvPN);
                }
            }
            else if (optProc.Checked)
            {
                fillVisible = false;
                btnFill.Visible = false;
                updateSearchByCombo();
                // When refillProc is set, the process list is reloaded with the loader for the
                // current mode.
                if (refillProc)
                {
                    if (spc)
                    {
                        fillSPCProc();
                    }
                    else
                    {
                        fillDMSProc();
                    }
                }
                if (spc)
                {
                    sizeLastColumn(lvProc);
                }
            }
            else if (optPri.Checked)
            {
                sizeLastColumn(lvPri);
                btnFill.Visible = false;
                updateSearchByCombo();
            }
            this.txtSearch.Text = save;
            this.searchPN(lvPri, this.allPri, this.txtSearch.Text);
        }

        /// <summary>
        /// Rebuilds the search-by choices. The first entry is the part or process label. The second
        /// is the handler-station label in SPC mode, or the process label in DMS mode. The four
        /// custom-field labels are added for the SPC part and process lists.
        /// </summary>
        private void updateSearchByCombo()
        {
            if (!this.spc &&  optProc.Checked)
            {
                // The combo stays filled but cannot be changed for the DMS process list.
                searchByComboBox.Enabled = false;
            }
            else
            {
                searchByComboBox.Enabled = true;
            }
            searchByComboBox.Items.Clear();

            if (optProc.Checked)
            {
                searchByComboBox.Items.Add(this.cfg.GetStr(CfgItem.proclabel));
            }
            else
            {
                searchByComboBox.Items.Add(this.cfg.GetStr(CfgItem.partlabel));
            }

            if (this.spc)
            {
                searchByComboBox.Items.Add(Main.StatsLabels().LabelOrDefaultSPC(VStatItem.handlerstation));
            }
            else
            {
                searchByComboBox.Items.Add(this.cfg.GetStr(CfgItem.proclabel));
            }
            

            if (this.spc && (optPN.Checked || optProc.Checked))
            {
                searchByComboBox.Items.Add(Main.StatsLabels().LabelOrDefaultSPC(VStatItem.titlecustomfield1));
                searchByComboBox.Items.Add(Main.StatsLabels().LabelOrDefaultSPC(VStatItem.titlecustomfield2));
                searchByComboBox.Items.Add(Main.StatsLabels().LabelOrDefaultSPC(VStatItem.titlecustomfield3));
                searchByComboBox.Items.Add(Main.StatsLabels().LabelOrDefaultSPC(VStatItem.titlecustomfield4));
            }

            setSelectedIndexToDefault();
        }

        /// <summary>
        /// Restores the saved search-by index for the active list, with separate settings for SPC
        /// and DMS. A negative saved value falls through to the next branch. For example, the
        /// priority list with no saved choice uses the part-list index, or 0 if that is negative
        /// too.
        /// </summary>
        private void setSelectedIndexToDefault()
        {
            try
            {
                if (spc)
                {
                    if (optPri.Checked && GSChartsSettings.Default.lvPriSearchBy >= 0)
                    {
                        searchByComboBox.SelectedIndex = GSChartsSettings.Default.lvPriSearchBy;
                    }
                    else if (optProc.Checked && GSChartsSettings.Default.lvProcSearchBy >= 0)
                    {
                        searchByComboBox.SelectedIndex = GSChartsSettings.Default.lvProcSearchBy;
                    }
                    else if (GSChartsSettings.Default.lvPNSearchBy >= 0)
                    {
                        searchByComboBox.SelectedIndex = GSChartsSettings.Default.lvPNSearchBy;
                    }
                    else
                    {
                        searchByComboBox.SelectedIndex = 0;
                    }
                }
                else
                {
                    if (optPri.Checked && GSChartsSettings.Default.dmslvPriSearchBy >= 0)
                    {
                        searchByComboBox.SelectedIndex = GSChartsSettings.Default.dmslvPriSearchBy;
                    }
                    else if (optProc.Checked && GSChartsSettings.Default.dmslvProcSearchBy >= 0)
                    {
                        searchByComboBox.SelectedIndex = GSChartsSettings.Default.dmslvProcSearchBy;
                    }
                    else if (GSChartsSettings.Default.dmslvPNSearchBy >= 0)
                    {
                        searchByComboBox.SelectedIndex = GSChartsSettings.Default.dmslvPNSearchBy;
                    }
                    else
                    {
                        searchByComboBox.SelectedIndex = 0;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                searchByComboBox.SelectedIndex = 0;
            }
        }
        #endregion


        /// <summary>
        /// Clears chartskin before closing, so a cancelled dialog leaves no skin selected.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            chartskin = "";
            this.Close();
        }

        #region build settings dictionary
        /// <summary>
        /// Adds one node's setting to overrides when it has a key and either IgnoreDefault is set
        /// or its value differs from OrgValue. Later nodes with the same key overwrite earlier
        /// ones.
        /// </summary>
        private void loadNodeOverrides(Dictionary<string, object> overrides, TreeNode node)
        {
            NodeData data = node.Tag as NodeData;
            if (data != null && data.Key != null && (data.IgnoreDefault || data.ValueChanged()))
            {
                string key = data.Key;
                // The Retr_ and Std_ prefixes are stripped, so Retr_Period is stored under
                // Period.
                if (key.StartsWith("Retr_"))
                {
                    key = key.Substring(5);
                }
                else if (key.StartsWith("Std_"))
                {
                    key = key.Substring(4);
                }
                // A nullable double left empty is stored as a None instance instead of null.
                if (data.IsDblNull() && data.Value == null)
                {
                    overrides[key] = new None();
                }
                else
                {
                    // vss is stored both whole and split into its separate VSS_ entries.
                    if (key == "vss")
                    {
                        lsubSetVSS(overrides, data.Value.ToString());
                    }

                    overrides[key] = data.Value;

                    // special case, set together
                    if (key == "ctrllimstripes" || key == "ctrllimstripesscatter" || key == "ctrllimstripestimeaxis" ||
                        key == "ctrllimstripescombo" || key == "ctrllimstripesxmrr")
                    {
                        // Changing any of the five stripe keys writes the same value to all five,
                        // so the chart kinds stay in step.
                        overrides["ctrllimstripesxmrr"] = overrides["ctrllimstripestimeaxis"] = overrides["ctrllimstripesscatter"] = 
                            overrides["ctrllimstripescombo"] = overrides["ctrllimstripes"] = data.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Expands a vss string into five entries. For example, "true|25|3|1|false" gives Exc true,
        /// Pct 25, DF 3, Std false and AddGroup false.
        /// </summary>
        private void lsubSetVSS(Dictionary<string, object> info, string vssValue)
        {
            // Pipe-separated fields in order: exclude, percent, DF, std flag, add group. Missing or
            // bad fields fall back to false or 0; the first field is read without a length check.
            string[] extract = HSIStrings.SplitPipes(vssValue);
            bool enable = false;
            bool.TryParse(extract[0], out enable);
            info[VRetrItem.VSS_Exc.ToString()] = enable;
            int bookNum = 0;
            if (extract.Length > 1) int.TryParse(extract[1], out bookNum);
            info[VRetrItem.VSS_Pct.ToString()] = bookNum;
            int age = 0;
            if (extract.Length > 2) int.TryParse(extract[2], out age);
            info[VRetrItem.VSS_DF.ToString()] = age;
            int clock = 0;
            if (extract.Length > 3) int.TryParse(extract[3], out clock);
            // A std flag of 1 means VSS_Std false; any other value, including a missing one, means
            // true.
            if (clock == 1)
            {
                info[VRetrItem.VSS_Std.ToString()] = false;
            }
            else
            {
                info[VRetrItem.VSS_Std.ToString()] = true;
            }
            bool force12 = false;
            if (extract.Length > 4) bool.TryParse(extract[4], out force12);
            info[VRetrItem.VSS_AddGroup.ToString()] = force12;
        }

        /// <summary>
        /// Collects overrides from the nodes AllDecendents returns for the given root, passing
        /// false and the slider icon. An unknown root key gives an empty dictionary.
        /// </summary>
        private Dictionary<string, object> buildSettingsDict(string rootNodeKey)
        {
            Dictionary<string, object> overrides = new Dictionary<string, object>();
            TreeNode tn = findNode(rootNodeKey);
            if (tn != null)
            {
                var manyFromThis = tn.AllDecendents(false, new[] { TVIcon.slider });
                foreach (TreeNode node in manyFromThis)
                {
                    loadNodeOverrides(overrides, node);
                }
            }
            return overrides;
        }

        /// <summary>
        /// Returns the retrieval filter text for the current mode. A missing node, a non-string
        /// value or empty text gives an empty string.
        /// </summary>
        private string buildFilterStr()
        {
            string key;
            if (spc)
            {
                key = "Retr_" + VRetrItem.Filter.ToString();
            }
            else
            {
                key = "Retr_" + DRetrItem.Filter.ToString();
            }
            NodeData data = this.foundNodeData(key);
            if (data != null && data.IsString() && ((string)data.Value).ToString().Length > 0)
            {
                return ((string)data.Value).ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Like buildFilterStr for the period. isDefault is set only when a non-empty period is
        /// found; it is true when that value is unchanged and not forced, and otherwise the
        /// caller's value stays as it was.
        /// </summary>
        private string buildPeriodStr(ref bool isDefault)
        {
            string key;
            if (spc)
            {
                key = "Retr_" + VRetrItem.Period.ToString();
            }
            else
            {
                key = "Retr_" + DRetrItem.Period.ToString();
            }
            NodeData data = this.foundNodeData(key);
            if (data != null && data.IsString() && ((string)data.Value).ToString().Length > 0)
            {
                isDefault = !data.IgnoreDefault && !data.ValueChanged();
                return ((string)data.Value).ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// An empty result means nothing is selected or every row is selected in an unfiltered
        /// list. Callers cannot tell these two cases apart from the list alone.
        /// </summary>
        private List<string> getSelectedKeys()
        {
            List<string> keys = new List<string>();
            HSIListView lv = this.currentListView();
            if (lv.SelectedItems != null && lv.SelectedItems.Count > 0 && !this.AllKeysSelected(lv))
            {
                // DMS part and priority keys join the first two columns with a tab; every other
                // list uses only the first column.
                if ((optPN.Checked || optPri.Checked) && !spc) // include serial/lot for DMS
                {
                    foreach (HSIItem item in lv.SelectedItems)
                    {
                        keys.Add(item.Text.Trim() + "\t" + item.SubItems[1].Text.Trim());
                    }
                }
                else // everything else only blank
                {
                    foreach (HSIItem item in lv.SelectedItems)
                    {
                        keys.Add(item.Text.Trim());
                    }
                }
            }
            return keys;
        }

        /// <summary>
        /// Collects the ChartType carried by each selected entry of the single-chart list, in
        /// selection order.
        /// </summary>
        private List<ChartType> singleCharts()
        {
            List<ChartType> singleCht = new List<ChartType>();
            if (this.lstSingle.SelectedItems != null)
            {
                foreach (ListItem item in this.lstSingle.SelectedItems)
                {
                    singleCht.Add((ChartType)item.Data());
                }
            }
            return singleCht;
        }

        /// <summary>
        /// Collects the ChartType carried by each selected entry of the single-multiple list, in
        /// selection order.
        /// </summary>
        private List<ChartType> singleMultCharts()
        {
            List<ChartType> singleMultCht = new List<ChartType>();
            if (this.lstSingleMult.SelectedItems != null)
            {
                foreach (ListItem item in this.lstSingleMult.SelectedItems)
                {
                    singleMultCht.Add((ChartType)item.Data());
                }
            }
            return singleMultCht;
        }

        /// <summary>
        /// Collects the ChartType carried by each selected entry of the multiple-chart list, in
        /// selection order.
        /// </summary>
        private List<ChartType> multCharts()
        {
            List<ChartType> multCht = new List<ChartType>();
            if (this.lstMult.SelectedItems != null)
            {
                foreach (ListItem item in this.lstMult.SelectedItems)
                {
                    multCht.Add((ChartType)item.Data());
                }
            }
            return multCht;
        }
        #endregion

        /// <summary>
        /// Counts as "all selected" only when the list is unfiltered. That means no search text, no
        /// fill button, no restriction filter or period, and the show-selected button still reads
        /// ShowSelected. Then every row in the list must be selected.
        /// </summary>
        private bool AllKeysSelected(HSIListView lv)
        {
            if (this.txtSearch.Text.Trim().Length == 0 && !this.fillVisible && this.restrictFilter.Length == 0 &&
                this.restrictPeriod.Length == 0 && this.btnShowSelPN.Text == Properties.Resources.ShowSelected)
            {
                return lv.SelectedItems.Count == lv.Items.Count;
            }
            return false;
        }
    }
}
