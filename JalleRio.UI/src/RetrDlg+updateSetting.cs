/*
 * Opens the editor that fits one settings tree node, then writes the user's choice back into that
 * node. updateSetting reads the NodeData in the node's Tag and tests its Key, and for some
 * branches its value type, against a chain of cases; the first match wins. The chosen case shows a
 * dialog, and only on acceptance stores the new value in NodeData.Value, rebuilds the node text
 * (mostly through displayString) and calls recolorNode. A few cases also read and update related
 * font, color or unit nodes found elsewhere in tvSettings. Two setImage overloads set a node's
 * normal and selected image to the same index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Configuration;

namespace JalleRio
{
    /// <summary>
    /// Retreive Dialog
    /// </summary>
    public partial class RetrDlg : Form
    {
        #region private functions
        /// <summary>
        /// Branch order matters: specific key matches come before the type tests (IsFont, IsColor,
        /// IsDashStyle, IsHatchStyle), so a font- or color-typed value whose key matches an earlier
        /// case gets that case's dialog. Any key no case claims falls through to a generic text
        /// input box at the end.
        /// </summary>
        private void updateSetting(TreeNode node)
        {
            // A null node, for example when nothing is selected, makes the call a no-op.
            if(null == node) { return; }
            // The cast requires every node passed here to carry a NodeData in its Tag; any other
            // Tag throws InvalidCastException.
            NodeData data = (NodeData)node.Tag;
            // The period setting exists under both the VStatItem and DStatItem enums, and both
            // names share this editor.
            if(data.Key == VStatItem.Retr_Period.ToString() || data.Key == DStatItem.Retr_Period.ToString())
            {
                // get a new period
                DRANERELCfg cfg = Main.Config();
                // Starting at Retry makes the loop below run at least once. It repeats while a
                // dialog returns Retry and stops on OK or any other result.
                DialogResult dialogStatus = DialogResult.Retry;
                // A spec containing ':' opens the multiple-period dialog; any other spec opens the
                // single-period dialog.
                string spec = data.Value.ToString();
                // specpush keeps the last spec shown in the single dialog, and savedMultSpec keeps
                // the last spec shown in the multiple dialog, so Retry can switch back and forth
                // without losing either. Trace: start with a spec containing ':'; Retry from the
                // multiple dialog with specpush still empty loads the configured default. If that
                // default has no ':', the single dialog opens next and stores it in specpush.
                // Retry there finds savedMultSpec set and reopens the multiple dialog with the
                // original spec.
                string specpush = String.Empty;
                string savedMultSpec = String.Empty;

                while(dialogStatus == DialogResult.Retry)
                {
                    if(null != spec && spec.Contains(":"))
                    {
                        // Multiple period dialog
                        savedMultSpec = spec;
                        // spc selects the SPC or DMS variant; the same flag chooses between
                        // periodspc and perioddms below.
                        MultPeriodDlg multdlg = new MultPeriodDlg(cfg, spec, spc);

                        dialogStatus = multdlg.ShowDialog();
                        // OK ends the loop because the while condition only accepts Retry; the
                        // node text and color are refreshed right away from the chosen period.
                        if(dialogStatus == DialogResult.OK)
                        {
                            //we picked a period save it and let fall down to see if we have new MST value to ask for
                            data.Value = multdlg.Period();
                            node.Text = displayString(data.Key, data.Value);
                            recolorNode(node);
                        }
                        else if(dialogStatus == DialogResult.Retry)
                        {
                            // Rechoose.  We will still have the single spec dialog to push.
                            if(specpush.Length > 0)
                            {
                                // If the single dialog was shown earlier in this call, Retry goes
                                // back to that spec.
                                spec = specpush;
                            }
                            else
                            {
                                // When no single spec has been seen yet, the configured default
                                // period is used instead, the SPC one when spc is true and the DMS
                                // one otherwise.
                                if(spc)
                                {
                                    spec = cfg.GetCfgStr(CfgItem.periodspc);
                                }
                                else
                                {
                                    spec = cfg.GetCfgStr(CfgItem.perioddms);
                                }
                            }
                        }
                    }
                    else
                    {
                        // This is stored before the dialog opens so a later Retry from the
                        // multiple dialog can come back to this spec.
                        specpush = spec;
                        // Single period dialog
                        PeriodDlg dlg = new PeriodDlg(cfg, spec, options.Mode == RetrDlgOptions.RetrMode.Inspection, !options.SettingsOnly, 0);

                        // The third argument is true only in Inspection mode, and the fourth is
                        // the inverse of SettingsOnly.
                        dialogStatus = dlg.ShowDialog();
                        if(dialogStatus == DialogResult.OK)
                        {
                            //we picked a period
                            data.Value = dlg.Period();
                            node.Text = displayString(data.Key, data.Value);
                            recolorNode(node);
                        }
                        else if(dialogStatus == DialogResult.Retry)
                        {
                            // Retry here goes back to the multiple-period spec if one was shown
                            // earlier in this call, and otherwise falls back to a fixed default
                            // spec.
                            if(savedMultSpec.Length > 0)
                            {
                                spec = savedMultSpec;
                            }
                            else
                            {
                                //Rechoose
                                spec = "m:1:1:f:2:0:0";
                            }
                        }
                    }
                }
            }

            else if (data.Key == VStatItem.Retr_Filter.ToString() ||
                    data.Key == DStatItem.Retr_Filter.ToString())
            {
                // get new filter
                List<string> alreadySelectedFilters = new List<string>();
                // The stored value is turned into a list of already selected filter strings so the
                // dialog opens with them selected. Three forms are handled below: a braced array
                // kept whole, a pipe-separated list, or a single filter.
                string filterspec = data.Value.ToString();
                // The mode is read from the stored string before the dialog opens and read again
                // from the dialog after it closes.
                MultFilterMode multFilterMode = MultFilter.MultipleFilterMode(filterspec);
                
                // A value wrapped in braces goes into the list as one item and is not split, even
                // if it contains '|'.
                if (filterspec.StartsWith("{") && filterspec.EndsWith("}"))
                {
                    // array of demo/replay values
                    alreadySelectedFilters.Add(filterspec);
                }
                else if(filterspec.Contains("|"))
                {
                    //scrapbooks can have multiple filters, split by pipe
                    string[] splitFilters = filterspec.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    // Each piece has "&bar;" turned back into a literal '|', so a filter whose
                    // name contains a pipe survives the split. Example: "A|B&bar;C" gives the
                    // items "A" and "B|C".
                    foreach(string f in splitFilters)
                    {
                        alreadySelectedFilters.Add(f.Replace("&bar;", "|"));
                    }
                }
                else
                {
                    // The NotSet placeholder is shown to the dialog as the AllData choice.
                    if (filterspec == Properties.Resources.NotSet)
                    {
                        filterspec = Properties.Resources.AllData;
                    }
                    alreadySelectedFilters.Add(filterspec.Replace("&bar;", "|"));
                }

                // spc true filters by Program; otherwise the filter type is Printer.
                FilterType ftype = FilterType.Program;
                if (!spc) { ftype = FilterType.Printer; }
                // The last two arguments pass SettingsOnly and whether the dialog runs in
                // Dashboard mode.
                FilterDlg dlg = new FilterDlg(ado, cfg, hil, Main.Filter, ftype, 
                    string.Empty, string.Empty, alreadySelectedFilters, multFilterMode, options.SettingsOnly, options.Mode == RetrDlgOptions.RetrMode.Dashboard);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The selection comes back either as a single string or as a
                    // ListBox.SelectedObjectCollection, and both shapes are handled below.
                    object results = dlg.Selected();
                    // selectAll is true only for a collection with exactly one item whose text is
                    // AllData; AllData picked together with other items does not clear the filter.
                    bool selectAll = (results != null && (results is ListBox.SelectedObjectCollection) &&
                        ((ListBox.SelectedObjectCollection)results).Count == 1 &&
                        ((ListBox.SelectedObjectCollection)results)[0].ToString() == Properties.Resources.AllData);

                    // The mode the user picked replaces the one parsed from the old value, so the
                    // separator used below follows the new choice.
                    multFilterMode = dlg.MultipleFilterMode();
                    // A null result or a lone AllData selection clears the setting to an empty
                    // string.
                    if (results == null || selectAll)
                    {
                        //empty filter, clear it
                        data.Value = string.Empty;
                    }
                    else
                    {
                        //list of filters
                        filterspec = string.Empty;
                        // Both result shapes are reduced to a flat list of strings before the
                        // filter text is rebuilt.
                        List<string> selectedFilters = new List<string>();
                        if(results is string)
                        {
                            selectedFilters.Add(results.ToString());
                        }
                        else
                        {
                            foreach (object o in (ListBox.SelectedObjectCollection)results)
                            {
                                selectedFilters.Add(o.ToString());
                            }
                        }

                        // The stored text is rebuilt here, the reverse of the parsing above. Items
                        // are joined with the separator for the current mode, any literal '|' is
                        // escaped as "&bar;", and AllData is written as NotSet. Example: the items
                        // "A" and "B|C" give "A", then the separator, then "B&bar;C".
                        foreach(string s in selectedFilters)
                        {
                            if (filterspec.Length > 0)
                            {
                                filterspec += MultFilter.Separator(multFilterMode);
                            }

                            if (s == Properties.Resources.AllData)
                            {
                                filterspec += Properties.Resources.NotSet;
                            }
                            else
                            {
                                filterspec += s.Replace("|", "&bar;");
                            }
                        }

                        // A rebuilt value that is empty or just NotSet is stored as an empty
                        // string, so "no filter" has only one stored form.
                        if ((filterspec.Length == 0) || (filterspec == Properties.Resources.NotSet))
                        {
                            data.Value = string.Empty;
                        }
                        else
                        {
                            data.Value = filterspec;
                        }
                    }
                    // The node refresh runs on both paths, cleared or filled, but only after OK.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }

            }

            else if(data.Key == CfgItem.chtskindefaultspc.ToString() || data.Key == CfgItem.chtskindefaultdms.ToString() || data.Key == CfgItem.ReportChartSkin.ToString())
            {
                // print skins need to be picked from a list
                ChartSkinSelectDlg dlg = new ChartSkinSelectDlg(data.Key != CfgItem.chtskindefaultdms.ToString(), data.Value.ToString(), Main.Config());
                // The boolean argument is false only for the DMS default skin key, and true for
                // the SPC default and report skins.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.getSelection();
                    // The "none" skin name is stored as an empty string, so a missing skin is
                    // always saved the same way.
                    if (data.Value?.ToString() == CfgStr.chtskinnone)
                    {
                        data.Value = "";
                    }

                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if(data.Key == DStatItem.RetrDateRangeD00.ToString())
            {
                // date range
                DatesDlg dlg = new DatesDlg(DRANERELStrings.StrToDate(data.Value.ToString()) );
                // The dialog opens on the stored value read as a date, and on OK only its start
                // date is written back, converted to a long.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = DRANERELStrings.DateToLong(dlg.StartDate());

                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if (data.Key == CfgItem.ReportOEEFirstTrace.ToString())
            {
                //OEE built in is VSS
                VSSDlg dlg = new VSSDlg(data.Value.ToString());

                // The value is passed to the dialog as its string form, and the dialog's result
                // replaces it as is.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.Value();

                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }

            }

            else if(data.Key == VStatItem.DataChecks.ToString())
            {
                // get the int value and break it up
                int checks;
                // The value is a bit set over the check items. If it does not parse as an int, no
                // dialog opens and nothing changes.
                if(int.TryParse(data.Value.ToString(), out checks))
                {
                    List<ListItem> listItems = new List<ListItem>();
                    List<ListItem> selectedItems = new List<ListItem>();
                    // The labels come from one pipe-joined resource string combined with four
                    // configured labels; their order sets each item's bit.
                    string[] txt = DRANERELStrings.SplitPipes(CfgStr.rtchkitemsP4, cfg.GetStr(CfgItem.DataCheckWeightLabel), cfg.GetStr(CfgItem.DataCheckTrendLabel), cfg.GetStr(CfgItem.DataCheckOorLabel), cfg.GetStr(CfgItem.DataCheckReportLabel));

                    for(int i = 0; i < txt.Length; i++)
                    {
                        // Item i carries the value 2 to the power i: i=0 gives 1, i=3 gives 8.
                        int num = (int)Math.Pow(2, i);

                        listItems.Add(new ListItem(txt[i], num.ToString()));
                        // Negative values mean "not set", so nothing is preselected. Example:
                        // checks 5 (binary 101) preselects the items worth 1 and 4.
                        if((checks > -1) && (checks & num) == num)
                        {
                            selectedItems.Add(new ListItem(txt[i], num.ToString()));
                        }
                    }
                    // The extra "not set" entry carries -1 and is added after the bit items.
                    listItems.Add(new ListItem($"[{Properties.Resources.NotSet}]", "-1"));

                    MultiListDlg dlg = new MultiListDlg(CfgStr.rtchkHeader, CfgStr.rtchkHeader, false, false, false, true, listItems, selectedItems);
                    if(dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The new value is rebuilt from scratch as the sum of the selected bits.
                        // Because each value is a distinct power of two, summing them equals
                        // combining them bitwise. Example: picking 2 and 8 gives 10.
                        checks = 0;
                        foreach(ListItem s in dlg.SelectedItems())
                        {
                            int val;
                            // Items whose data does not parse as an int are skipped.
                            if(int.TryParse(s.Data().ToString(), out val ))
                            {
                                // Choosing the "not set" entry wins over every other selection:
                                // the loop stops and stores -1.
                                if(-1 == val)
                                {
                                    checks = -1;
                                    break;
                                }
                                checks += val;
                            }
                        }
                        // The bit sum is stored as a double, not an int.
                        data.Value = Convert.ToDouble(checks);
                        // Only recolorNode runs here; the node text is not rebuilt in this branch.
                        recolorNode(node);
                    }
                }
            }

            else if ((data.Key == DStatItem.GroupBy.ToString()) ||           // Grouping
                     (data.Key == DStatItem.ChartGroupBy.ToString()))        // Chart grouping
            {

                // Both grouping keys open the editor only when this HILWin check passes; otherwise
                // the call does nothing.
                if (HILWin.Passed(HILType.ChartGrouping, true))
                {
                    // Get a new group
                    string checkName = DRANERELStrings.RetrSettingLabel(data.Key, spc, Main.StatsLabels());
                    // The dialog title uses the same retrieve-setting label as the generic editor,
                    // chosen by spc.
                    GroupBy dlg = new GroupBy(Main.Config(), checkName, data.Value.ToString(), data.Key.ToString());

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        data.Value = dlg.GetGroupBy();

                        //Update the node Text.
                        node.Text = displayString(data.Key, data.Value);
                        recolorNode(node);
                    }
                }
            }
            else if (data.Key == VStatItem.GroupBy.ToString())
            {
                // The VStatItem grouping uses a different dialog but the same gate as the grouping
                // keys above.
                if (HILWin.Passed(HILType.ChartGrouping, true))
                {
                    // Get a new group
                    GroupDlg dlg = new GroupDlg(data.Value, true, options.DataRowCount, cfg);
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        data.Value = dlg.Value();
                        //Update the node Text.
                        node.Text = displayString(data.Key, data.Value);
                        recolorNode(node);
                    }
                }
            }

            else if (data.Key == VStatItem.Columns.ToString())
            {
                // Pick number of columns
                int curr = 0;
                int.TryParse(data.Value.ToString(), out curr);
                // The dialog gets the stored value cast straight to int, together with the
                // configured maximum.
                ColumnDlg dlg = new ColumnDlg((int)data.Value, cfg.MaxData());
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.Value();
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if(data.Key == CfgItem.markerpri.ToString())
            {
                //drop down for this listing
                MarkerPriDlg dlg = new MarkerPriDlg(data.Value.ToString());
                // The dialog returns text; a result that does not parse as an int leaves the value
                // and node unchanged.
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    int i;
                    // The parsed priority is stored as an int.
                    if(int.TryParse(dlg.Value(), out i))
                    {
                        data.Value = i;
                        //Update the node Text.
                        node.Text = displayString(data.Key, data.Value);
                        recolorNode(node);
                    }
                }
            }

            else if (data.Key == CfgItem.OEEProductionDownStat.ToString() || data.Key == CfgItem.FirstOEEStat.ToString())
            {
                // UPTIME or DOWNTIME
                StatLabels labels = new StatLabels(ado, cfg, Main.ConfigStorage);
                // Both OEE stat keys hold a stat number as an int, used as the preselected stat;
                // the chosen stat number replaces it.
                SelectVStatDlg dlg = new SelectVStatDlg(labels, (int)data.Value, string.Empty);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.StatNumber();
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if (data.IsFont())
            {
                // Pick a font
                FontDialog dlg = new FontDialog();
                // Cast the data to a font
                dlg.Font = (Font)data.Value;
                // Any result except Cancel is taken as acceptance, here and in the color, dash,
                // hatch and marker cases below.
                if (dlg.ShowDialog() != DialogResult.Cancel)
                {
                    //fonts don't save point size worth a darn. Always save whole number.
                    Font f1 = dlg.Font;
                    // Example: 10.4 pt is saved as 10. Math.Round(double) rounds halves to even,
                    // so 10.5 gives 10 and 11.5 gives 12. Family and style are kept.
                    Font f2 = new Font(f1.FontFamily, (float)Math.Round((double)f1.Size), f1.Style);
                    data.Value = f2;
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if (data.IsColor())
            {
                // pick a color
                ColorDialog dlg = new ColorDialog();
                // The value must be a boxed Color, or the cast throws.
                Color oldColor = (Color)data.Value;
                // The current color is also placed in the custom color slots, packed as R + G<<8 +
                // B<<16. Example: R=255, G=128, B=0 gives 255 + 32768 = 33023.
                dlg.CustomColors = new int[] { oldColor.R + (oldColor.G << 8) + (oldColor.B << 16) };
                dlg.Color = (Color)data.Value;
                if (dlg.ShowDialog() != DialogResult.Cancel)
                {
                    data.Value = dlg.Color;
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if (data.IsDashStyle())
            {
                // pick a DashStyle
                DashStyleDlg dlg = new DashStyleDlg();
                // The stored value must be a DashStyle, and the dialog starts on it.
                dlg.DashStyle = (System.Drawing.Drawing2D.DashStyle)data.Value;

                if (dlg.ShowDialog() != DialogResult.Cancel)
                {
                    data.Value = dlg.DashStyle;
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if (data.IsHatchStyle())
            {
                // pick a HatchStyle
                HatchStyleDlg dlg = new HatchStyleDlg();
                // The stored value must be a HatchStyle, and the dialog starts on it.
                dlg.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)data.Value;

                if (dlg.ShowDialog() != DialogResult.Cancel)
                {
                    data.Value = dlg.HatchStyle;
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if (data.Key == CfgItem.chtbackgroundpic.ToString())
            {
                // its an image! Show a file dialog
                OpenFileDialog dlg = new OpenFileDialog();
                // The dialog is limited to image file types, and AddExtension appends the default
                // extension when the user types a name without one.
                dlg.Filter = FileExtensions.Image;
                dlg.DefaultExt = FileExtensions.ImageDefault;
                dlg.Title = ChartStr.SelectImage;
                dlg.AddExtension = true;

                // Only the file name is stored, not the image. The node text uses the resource
                // label plus the full path instead of displayString.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.FileName;
                    //Update the node Text.
                    node.Text = CfgStr.ResourceManager.GetString(data.Key) + " = " + dlg.FileName;
                    recolorNode(node);
                }
            }

            else if (data.Key.StartsWith("markertype"))
            {
                // pick one of the charting marker types
                ChartSymbolDlg dlg = new ChartSymbolDlg();
                // Every key starting with "markertype" stores its symbol as an int, which the
                // dialog starts on.
                dlg.ChartSymbol = (int)data.Value;
                if (dlg.ShowDialog() != DialogResult.Cancel)
                {
                    data.Value = dlg.ChartSymbol;
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }

            else if (data.Key == CfgItem.ChartingTrace.ToString())
            {
                // get the list of existing traces
                List<int> traces = cfg.DefinedTrace(false);

                // The current trace's label is looked up so the list dialog can preselect it.
                string currTraceLabel = cfg.TraceLabel(Convert.ToInt32(data.Value));

                // now strip int out and start with a few things we know we will need.
                string[,] traceLabels = new string[traces.Count, 2];

                // Each row holds a label in column 0 and the trace number as text in column 1, in
                // the order DefinedTrace returned them.
                for (int i = 0; i < traces.Count; i++)
                {
                    traceLabels[i, 0] = cfg.TraceLabel(traces[i]);
                    traceLabels[i, 1] = traces[i].ToString();
                }

                //Post it
                ListDlg dlg = new ListDlg(traceLabels, ChartStr.TraceLabel, ChartStr.XAxisLabels, currTraceLabel);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The selected row's data is parsed back into a trace number; a null or
                    // non-numeric result changes nothing.
                    if(dlg.Data() != null)
                    {
                        int selectedLabel;
                        if(int.TryParse(dlg.Data().ToString(), out selectedLabel))
                        {
                            data.Value = selectedLabel;
                            //Update the node Text.
                            node.Text = displayString(data.Key, data.Value);
                            recolorNode(node);
                        }
                    }
                }
            }

            else if(data.Key == CfgItem.ReportCompanyTitle.ToString() || 
                    data.Key == CfgItem.ReportSubTitle.ToString() || 
                    data.Key == CfgItem.ReportDataTitle.ToString() || 
                    data.Key == CfgItem.ReportSubTitleD00.ToString() || 
                    data.Key == CfgItem.ReportDataTitleD00.ToString())
            { // Title parameters.
                // Every title key is gated here; if the check fails the method returns without
                // showing a dialog.
                if (!HILWin.Passed(HILType.CompanyTitle, true))
                {
                    return;
                }
                // The company title defaults are set first and then replaced by the subtitle or
                // data-title font, color and preview text when the key matches.
                CfgItem fontItem = CfgItem.ReportTitleFont;
                CfgItem colorItem = CfgItem.ReportTitleColor;
                string subTitle = cfg.GetStr(CfgItem.ReportCompanyTitle);

                if(data.Key == CfgItem.ReportSubTitle.ToString() || data.Key == CfgItem.ReportSubTitleD00.ToString())
                {
                    // Subtitle keys preview the default subtitle text for the current mode.
                    subTitle = DRANERELStrings.DefaultSubTitle(spc);
                    fontItem = CfgItem.ReportSubTitleFont;
                    colorItem =CfgItem.ReportSubTitleColor;
                }

                if (data.Key == CfgItem.ReportDataTitle.ToString() || data.Key == CfgItem.ReportDataTitleD00.ToString())
                {
                    // Data-title keys preview a fixed text string instead.
                    subTitle = "^^888";
                    fontItem = CfgItem.ReportDataTitleFont;
                    colorItem = CfgItem.ReportDataTitleColor;
                }
                    

                // Get stats
                // Dummy data for title
                object stats = null;
                // Sample stats, SPC or DMS to match spc, give the title dialog something to render
                // a preview with.
                if (spc)
                {
                    stats = VStats.GenerateDumbyStats(Main.GenerateDRANERELMain(null));
                }
                else {
                    stats = DStats.GenerateDumbyStats(Main.GenerateDRANERELMain(null));
                }

                // No skin name is given, so the dialog gets an empty string.
                string chtSkinName = string.Empty;

                // Get current font and color settings from node
                Color color = Color.Black;
                // These defaults are used when the matching font or color node is missing or holds
                // another type.
                Font font = new Font(FontFamily.GenericSansSerif, 10);

                // The current color is read from its own tree node, not from configuration, so
                // unsaved edits made elsewhere in the tree show up in the dialog.
                TreeNode clrnode = findTreeNode(tvSettings.Nodes[0], colorItem.ToString(), true);
                if ((clrnode != null) && (clrnode.Tag != null) && (clrnode.Tag is NodeData))
                {
                    // The type check comes before the unboxing cast, so a non-Color value keeps
                    // the default instead of throwing.
                    if(((NodeData)clrnode.Tag).Value.GetType() == typeof(Color))
                    {
                        color = (Color)((NodeData)clrnode.Tag).Value;
                    }
                }
                
                // The font is found the same way, from the node named by fontItem.
                TreeNode fntnode = findTreeNode(tvSettings.Nodes[0], fontItem.ToString(), true);
                if ((fntnode != null) && (fntnode.Tag != null) && (fntnode.Tag is NodeData))
                {
                    // Only an actual Font replaces the default.
                    if (((NodeData)fntnode.Tag).Value.GetType() == typeof(Font))
                    {
                        font = (Font)((NodeData)fntnode.Tag).Value;
                    }
                }

                
                    // The last argument is true only for the company title key.
                    ChartTitleDlg dlg = new ChartTitleDlg(data.Value.ToString(), 0, stats, spc, chtSkinName, subTitle, Main.Config(),
                        font, color, data.Key == CfgItem.ReportCompanyTitle.ToString());
                
                // One OK updates up to three nodes: the title itself, then the font and color
                // nodes the dialog also edited.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.Title;
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);

                    // Set new font
                    if ((fntnode != null) && (fntnode.Tag is NodeData))
                    {
                        ((NodeData)fntnode.Tag).Value = dlg.Fnt;
                        // Each related node is refreshed with its own key so its label stays
                        // right.
                        fntnode.Text = displayString(((NodeData)fntnode.Tag).Key, ((NodeData)fntnode.Tag).Value);
                        recolorNode(fntnode);
                    }

                    // Set new color
                    if ((clrnode != null) && (clrnode.Tag is NodeData))
                    {
                        ((NodeData)clrnode.Tag).Value = dlg.Clr;
                        clrnode.Text = displayString(((NodeData)clrnode.Tag).Key, ((NodeData)clrnode.Tag).Value);
                        // If either related node was not found, only the other updates are
                        // applied.
                        recolorNode(clrnode);
                    }

                }
            }

            else if (data.Key.StartsWith("psac") || data.Key.StartsWith("reportstatistics"))
            {
                // Stat list
                // Pick a Stat list
                string label = CfgStr.ResourceManager.GetString(data.Key);

                // Every key starting with "psac" or "reportstatistics" shares this stat list
                // picker; its label is the key's resource string.
                string title = ChartStr.SelectStatList;
                string currSelection = data.Value.ToString();

                // spc picks the SPC stat list type; otherwise it is DMS.
                StatListType sl = StatListType.SPC;
                if (!spc) { sl = StatListType.DMS; }

                // The dialog is built with the current selection before it is shown, so Selected()
                // can be checked before ShowDialog.
                StatReportDlg d = new StatReportDlg(ado, cfg, hil, sl, title, label, currSelection, true, false);

                //If we do not have a selected item, mark that with the empty option
                bool addEmptyItem = ((d.Selected() == null) || (currSelection != d.Selected().ToString()));
                d.AddEmptyItem(addEmptyItem);

                if (d.ShowDialog() == DialogResult.OK)
                {
                    // Accepting with nothing selected leaves the value unchanged.
                    if (d.Selected() != null)
                    {
                        data.Value = d.Selected().ToString();

                        //Update the node Text.
                        node.Text = displayString(data.Key, data.Value);
                        recolorNode(node);
                    }
                }
            }

            else if (data.Key.StartsWith("reportdatatable") || 
                    data.Key.StartsWith("reportctldatagriddynamic") || 
                    data.Key.StartsWith("reportmonitortable"))
            {
                // Data columns
                string label = CfgStr.ResourceManager.GetString(data.Key);

                string title = ChartStr.SelectDisplayColumns;
                string currSelection = data.Value.ToString();

                // In SPC mode only the dynamic grid gets its own column type. In DMS mode every
                // key other than the dynamic grid uses DMSData.
                DataColumnType ct = DataColumnType.SPCData;
                if (spc)
                {
                    if (data.Key.StartsWith("reportctldatagriddynamic")) { ct = DataColumnType.SPCGrid; }
                }
                else 
                {
                    if (data.Key.StartsWith("reportctldatagriddynamic")) { ct = DataColumnType.DMSGrid; }
                    else { ct = DataColumnType.DMSData; }
                }
                // The dialog gets the column type chosen above, together with the current column
                // text, and returns the new selection as a string.
                DataColumnDlg d = new DataColumnDlg(ado, cfg, hil, ct, title, label, currSelection);

                if (d.ShowDialog() == DialogResult.OK)
                {
                    // As with the stat list, a null selection leaves the setting alone even after
                    // OK.
                    if (d.Selected() != null)
                    {
                        data.Value = d.Selected().ToString();

                        //Update the node Text.
                        node.Text = displayString(data.Key, data.Value);
                        recolorNode(node);
                    }
                }
            }

            else if (data.Key.StartsWith("reportctldatagridstatic"))
            {
                // Data columns
                string label = CfgStr.ResourceManager.GetString(data.Key);

                // The static grid editor also shows the report data font and color, so those are
                // read from their tree nodes first.
                string title = ChartStr.SelectDisplayColumns;
                string currSelection = data.Value.ToString();

                // These defaults are used when the data color or font node is missing or holds
                // another type.
                Color fontColor = Color.Black;
                Font dataFont = new Font(FontFamily.GenericSansSerif, 10);

                // Get current font and color settings from node
                TreeNode clrnode = findTreeNode(tvSettings.Nodes[0], CfgItem.ReportDataColor.ToString(), true);
                if ((clrnode != null) && (clrnode.Tag != null) && (clrnode.Tag is NodeData))
                {
                    // A Color is only taken from the node after checking its type.
                    if (((NodeData)clrnode.Tag).Value.GetType() == typeof(Color))
                    {
                        fontColor = (Color)((NodeData)clrnode.Tag).Value;
                    }
                }

                TreeNode fntnode = findTreeNode(tvSettings.Nodes[0], CfgItem.ReportDataFont.ToString(), true);
                if ((fntnode != null) && (fntnode.Tag != null) && (fntnode.Tag is NodeData))
                {
                    // A Font is only taken from the node after checking its type.
                    if (((NodeData)fntnode.Tag).Value.GetType() == typeof(Font))
                    {
                        dataFont = (Font)((NodeData)fntnode.Tag).Value;
                    }
                }

                // The static grid dialog receives the data font and color so its preview matches
                // the current tree state.
                DataGridDlg d = new DataGridDlg(ado, cfg, hil, spc, title, label, currSelection, null, string.Empty, dataFont, fontColor);

                if (d.ShowDialog() == DialogResult.OK)
                {
                    if (d.Selected() != null)
                    {
                        // The column selection, data font and data color are all written back only
                        // when the dialog returns a non-null selection.
                        data.Value = d.Selected().ToString();

                        //Update the node Text.
                        node.Text = displayString(data.Key, data.Value);
                        recolorNode(node);

                        // Set new font
                        if ((fntnode != null) && (fntnode.Tag is NodeData))
                        {
                            ((NodeData)fntnode.Tag).Value = d.Fnt;
                            // The font node is refreshed with its own key and the dialog's font.
                            fntnode.Text = displayString(((NodeData)fntnode.Tag).Key, ((NodeData)fntnode.Tag).Value);
                            recolorNode(fntnode);
                        }

                        // Set new color
                        if ((clrnode != null) && (clrnode.Tag is NodeData))
                        {
                            ((NodeData)clrnode.Tag).Value = d.Clr;
                            clrnode.Text = displayString(((NodeData)clrnode.Tag).Key, ((NodeData)clrnode.Tag).Value);
                            // The color node is refreshed the same way with the dialog's color.
                            recolorNode(clrnode);
                        }
                    }
                }
            }

            else if (data.Key == CfgItem.DefaultShadingColumn1.ToString() ||
                    data.Key == CfgItem.DefaultShadingColumn2.ToString() ||
                    data.Key == CfgItem.DefaultShadingColumn3.ToString() ||
                    data.Key == CfgItem.DefaultShadingColumn4.ToString() )
            { // Shading columns.

                string label = CfgStr.ResourceManager.GetString(data.Key);

                string title = ChartStr.SelectDisplayColumns;
                string currSelection = data.Value.ToString();
            
                // The key is turned back into its CfgItem; this works because the branch only
                // accepts the four shading column names.
                CfgItem cfgItem = (CfgItem)Enum.Parse(typeof(CfgItem), data.Key);

                // The dialog gets the parsed CfgItem so it knows which shading column is being
                // edited.
                DetailColumnDlg d = new DetailColumnDlg(ado, cfg, hil, cfgItem, title, label, currSelection);

                if (d.ShowDialog() == DialogResult.OK)
                {
                    if (d.Selected() != null)
                    {
                        data.Value = d.Selected().ToString();

                        //Update the node Text.
                        node.Text = displayString(data.Key, data.Value);
                        recolorNode(node);
                    }
                }
            }

            else if(data.Key == CfgItem.DefaultLeaderRotation.ToString())
            {
                string label = CfgStr.ResourceManager.GetString(data.Key);
                string currSelection = data.Value.ToString();


                // The dialog title is empty and the label is the key's resource string.
                RotateDlg d = new RotateDlg("", label, currSelection);

                if (d.ShowDialog() == DialogResult.OK)
                {
                    string selection = d.NewValue();
                    // The dialog returns text, which Convert.ToInt32 turns into the stored int
                    // rotation.
                    data.Value = Convert.ToInt32(selection);

                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
 
            }

            else if(data.Key == VStatItem.Parameter.ToString())
            {
                // ConvertDlg - value is units of measure multiplier, but you really want to change the units.
                string unitLabel = string.Empty;
                // The unit node is looked up first because the dialog shows and edits the unit
                // together with the multiplier.
                TreeNode unitNode = findNode(VStatItem.Unit.ToString());
                if (unitNode != null)
                {
                    if (unitNode.Tag is NodeData)
                    {
                        unitLabel = ((NodeData)unitNode.Tag).Value.ToString();
                    }
                }

                // A non-double value opens the dialog with a multiplier of 1.
                double multiplier = 1;
                if (data.Value is double)
                {
                    multiplier = (double)data.Value;
                }

                // The dialog gets the current multiplier and unit label and returns both.
                ConvertDlg dlg = new ConvertDlg(multiplier, unitLabel);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Both the multiplier on this node and the unit on the unit node are taken
                    // from the same dialog result.
                    data.Value = dlg.Multiplier();
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);

                    // Update the other side if we can
                    if (unitNode != null)
                    {
                        if (unitNode.Tag is NodeData)
                        {
                            // The unit node is only updated when it exists and carries a NodeData.
                            NodeData dd = (NodeData)unitNode.Tag;
                            dd.Value = dlg.Unit();
                            unitNode.Text = displayString(dd.Key, dd.Value);
                            recolorNode(unitNode);
                        }
                    }
                }
            }

            else if(data.Key == DStatItem.DataDefectSFile.ToString())
            {
                //Load up the defects.  This can't be done with a multselect because of the child indenting
                SelectedDefectsDlg dlg = new SelectedDefectsDlg(data.Value.ToString());

                // The defect selection is stored as the dialog's combined selection value.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.ComboSelection();
                    //Update the node Text.
                    node.Text = displayString(data.Key, data.Value);
                    recolorNode(node);
                }
            }
            
            else if (data.Key == CfgItem.DefaultOeeTrace.ToString())
            {
                // pick from the list of defined traces.
                FirstOeeDlg dlg = new FirstOeeDlg(Convert.ToInt32(data.Value), cfg.GetInt(CfgItem.DefaultCount).ToString(), true);

                // The ID becomes the stored value, but the node text uses the resource label and
                // the dialog's trace label, not displayString.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.ID();
                    //Update the node Text.
                    node.Text = CfgStr.ResourceManager.GetString(data.Key) + " = " + dlg.TraceLabel();
                    recolorNode(node);
                }
            }

            else if(data.Key == CfgItem.OEESufficientAcceptMin.ToString())
            {
                // OEETopNDlg - works off spinners.
                OEETopNDlg dlg = new OEETopNDlg((int)data.Value);
                // The value must be an int, since both the constructor argument and the zero test
                // below cast it.
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    data.Value = dlg.GetTopValue();
                    if((int)data.Value == 0)
                    {
                        // Zero is shown as "not set".
                        node.Text = CfgStr.ResourceManager.GetString(data.Key) + " = " + CfgStr.notset;
                    }
                    else
                    {
                        // Other values are shown as their absolute value, so -5 displays as 5,
                        // while the stored value keeps its sign.
                        node.Text = CfgStr.ResourceManager.GetString(data.Key) + " = " + Math.Abs((int)data.Value);
                    }
                    recolorNode(node);
                }
            }
            else
            {
                // At this point we figure it is a dialog we show to the user
                // and handle > it after the user edits it.

                //So set up some default values to show.
                string key = data.Key;
                // The prompt label is chosen by key form, in order: "Retr_" keys, chart line or
                // marker widths, any CfgItem name, and otherwise a stat label for the current
                // mode.
                string dataLabel;
                if (key.StartsWith("Retr_"))
                {
                    //settings
                    dataLabel = DRANERELStrings.RetrSettingLabel(key, spc, Main.StatsLabels());
                }
                else if(key.StartsWith("linewidth") || key.StartsWith("markerwidth"))
                {
                    // Chart FC stuff
                    dataLabel = Main.ConfigNodeDescription(key);
                }
                else if(Enum.IsDefined(typeof(CfgItem), key))
                {
                    //is a config thing
                    dataLabel = CfgStr.ResourceManager.GetString(key);
                }
                else
                {
                    if(spc)
                    {
                        // In this last case the key must name a VStatItem (SPC) or DStatItem
                        // (DMS); otherwise Enum.Parse throws ArgumentException.
                        dataLabel = Main.StatsLabels().LabelOrDefaultSPC((VStatItem)Enum.Parse(typeof(VStatItem), key, false));
                    }
                    else
                    {
                        dataLabel = Main.StatsLabels().LabelOrDefaultDMS((DStatItem)Enum.Parse(typeof(DStatItem), key, false));
                    }
                }
                // Nullable doubles and "Std_" strings may not be left empty, except TestStandard.
                // Example: a string key "Std_X" gives false, TestStandard gives true, and a plain
                // int key gives true.
                bool canBeEmpty = !(data.IsDblNull() || ((data.IsString() && data.Key.StartsWith("Std_")) && data.Key != VStatItem.TestStandard.ToString()));

                // ensure the thing isn't null before making it a string!
                string pickedValue = string.Empty;
                // The dialog starts with text only for non-null ints, strings and doubles other
                // than the sentinel; anything else, including the sentinel, starts empty. The
                // double cast is reached only after the type test passes.
                if ((data.Value != null) && ((((data.Value is double?) || (data.Value is double)) && ((double)data.Value != DRANERELMath.Sentinel())) || (data.Value is int) || (data.Value is string)))
                {
                    pickedValue = data.Value.ToString();
                }

                InputBoxDlg dlg;
                string dlgPrompt;
                // The border count key uses a fixed prompt instead of its label; the key
                // comparison is ordinal.
                if (String.Equals(key, CfgItem.D00_Border_Count_String.ToString(), StringComparison.Ordinal))
                {
                    dlgPrompt = Properties.Resources.RTFBorderCountDialogPrompt;
                }
                else
                {
                    dlgPrompt = dataLabel;
                }
                //Validate is an easier choice than max length but could be null, just means only 255 chars.
                if (data.HasValidation())
                {
                    // A setting with its own validator gets it; otherwise input is capped at 255
                    // characters.
                    dlg = new InputBoxDlg("", dlgPrompt, pickedValue, canBeEmpty, data.Validator());
                }
                else
                {
                    dlg = new InputBoxDlg("", dlgPrompt, pickedValue, canBeEmpty, 255);
                }

                // The typed text is converted to the value's current kind. An int, long or double
                // key throws FormatException on text that does not parse.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string newValue = dlg.NewValue();

                    //cast as int, long, double, or string
                    if (data.IsInt())
                    {
                        // newValue is also reused as the node's display text, so it is replaced
                        // here rather than showing 0.
                        data.Value = Convert.ToInt32(newValue);
                        //If you are setting the VStatItem.MSTValue - this is a combobox replacement with "Not Set" for 0
                        if (((data.Key == VStatItem.MSTValue.ToString()) && ((int)data.Value == 0))){
                            newValue = Properties.Resources.NotSet;
                        }
                    }
                    else if (data.IsLong())
                    {
                        data.Value = Convert.ToInt64(newValue);
                    }
                    else if (data.IsDbl())
                    {
                        data.Value = Convert.ToDouble(newValue);
                    }
                    else if (data.IsDblNull())
                    {
                        // Text that does not parse as a double is stored as null and displayed as
                        // "None".
                        double? val = null;
                        double d;
                        if (double.TryParse(newValue, out d))
                        {
                            val = d;
                        }
                        else
                        {
                            // Show nothing for "None" but must *not* return null"
                            newValue = Properties.Resources.None;
                            //But an 'Std_' setting can be reset to sentinel
                            if (key.StartsWith("oeescale") || key.StartsWith("oeegoal") || key.StartsWith("oeeaccept"))
                            {
                                // Keys with these OEE prefixes store the sentinel instead of null
                                // when the text does not parse.
                                val = DRANERELMath.Sentinel();
                            }
                            // The same applies to these "Std_" prefixes; any other key keeps null.
                            if (key.StartsWith("Std_IND") || key.StartsWith("Std_SUB") || key.StartsWith("Std_REAS") || key.StartsWith("Std_RNG") || key.StartsWith("Std_TARGET"))
                            {
                                val = DRANERELMath.Sentinel();
                            }
                        }
                        data.Value = val;
                    }
                    else if (data.IsString())
                    {
                        // IgnoreDefault is set only for "Std_" keys, and only in this branch.
                        data.IgnoreDefault = data.Key.StartsWith("Std_");
                        data.Value = newValue;
                    }
                    //Update the node Text.
                    node.Text = dataLabel + " = " + newValue;
                    recolorNode(node);
                }
                
            }
        }
        #endregion

        private void setImage(TreeNode node, TVIcon image)
        {
            // The enum is passed on as its underlying int.
            setImage(node, (int)image);
        }

        private void setImage(TreeNode node, int image)
        {
            node.ImageIndex = image;
            // The selected image is set to the same index so the icon does not change when the
            // node is selected.
            node.SelectedImageIndex = node.ImageIndex;
        }
    }
}
