/*
 * Lets the user choose standards from a part, process or priority list, chart types and tree-based
 * settings, then hands them back in a RetrChoices object. The constructor sets list column widths
 * from saved settings, takes its services from Main and calls fillDialog, which removes the tabs
 * that options.Tabs leaves out and fills the rest. It then applies a chart skin and loads the
 * filled tree into nodeSearcher. Callers can adjust the form through the Show* properties,
 * SelectTab, SelectNode and DrillDown, and read the result with RetrChoices(), which writes into
 * the same retrChoices instance given to the constructor. Nodes in the settings tree carry a
 * NodeData in their Tag, and recolorNode and RetrChoices() rely on it.
 */
using JalleRio.Charting;
using JalleRio.Charting.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        /// <summary>
        /// Service objects taken from Main in the constructor, after InitializeComponent and the
        /// column-width setup; being readonly, they are set only there.
        /// </summary>
        private readonly HSIADO ado;
        private readonly HSICfg cfg;
        private readonly HSIHIL hil;
        private readonly HSIUser user;
        /// <summary>
        /// The caller's choices object; RetrChoices() writes the dialog state back into this same
        /// instance and returns it, so the caller's own object is updated.
        /// </summary>
        private readonly RetrChoices retrChoices;
        /// <summary>
        /// Decides which tabs are kept, whether the dialog is settings-only, its mode (for example
        /// Dashboard or paired-sample) and its caption.
        /// </summary>
        private readonly RetrDlgOptions options;

        private HSIItem[] allPN;
        private HSIItem[] allPri;
        private HSIItem[] allProc;

        private Button btnOK;
        private TabControlAlt tabCntrl;
        private TabPage tabPN;
        private TabPage tabChart;
        private TabPage tabSettings;
        private ODTreeView tvSettings;
        private Label lblList;
        private RadioButton optProc;
        private RadioButton optPN;
        private Button btnCancel;
        private Button btnFill;
        private TextBox txtSearch;
        private Label lblSearch;
        private Button btnShowSelPN;
        private ToolTip toolTip;
        private ContextMenuStrip mnuPop;
        private ToolStripMenuItem mnuPopClear;
        private ToolStripMenuItem mnuPopAll;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuPopShort;
        private ToolStripMenuItem mnuPopFull;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem mnuPopDefineShort;
        private ToolStripMenuItem mnuPopShowSel;
        private HSIListView lvProc;
        private HSIListView lvPN;
        private HelpProvider helpProvider;
        private TabPage tabSummary;
        private DataGridView dataGridSummary;

        /// <summary>
        /// Reads retrChoices on every access, so it must not be used before the constructor assigns
        /// that field; the constructor therefore tests the retrChoices parameter directly for the
        /// column widths.
        /// </summary>
        private bool spc { get => retrChoices.SPC; }

        //original values from HSI dlgRetr
        private bool stdFull = false;
        private string fillText = string.Empty;
        private bool fillMatch = false;
        private bool fillVisible = false;
        private ListBox lstSingle;
        private Button btnClear;
        private Label lblSingle;
        private Label lblMult;
        private ListBox lstMult;
        private Label lblSingleMult;
        private ListBox lstSingleMult;
        private Button btnFont;
        private Button btnCollapse;
        private Button btnRestoreDefaults;
        private ImageList imgLst = new ImageList();
        private Button btnSelectAll;
        private Label lblBreadcrumb;
        private ComboBox cboProc;
        private bool sizeColumns = true;
        private Button btnRestrict;
        private RadioButton optPri;
        private HSIListView lvPri;
        private Label lblRestrict;
        private TreeNode saveNode = null;
        private List<string> ttipSearch = new List<string>();
        private Button saveSkinBtn;
        private SplitContainer settingsSplitter;
        private NodeSearcher nodeSearcher;
        private Panel panel1;
        private ComboBox searchByComboBox;
        private bool changeDefaultColor = false;
        private bool changeDefaultSort = false;
        private string restrictPeriod = string.Empty;
        private string restrictFilter = string.Empty;
        private bool usePeriod = false;
        private bool useFilter = false;
        private string restrictSql = string.Empty;
        private string stdSql = string.Empty;
        private bool refillStd = false;
        private bool refillProc = false;
        private bool restrictRetr = false;
        private bool restrictAux = false;

        /// <summary>
        /// Key of the settings node whose value becomes retrChoices.Locked in Dashboard mode.
        /// </summary>
        private string lockedKey = "locked";

        Dictionary<string, object> configDict = new Dictionary<string, object>();
        /// <summary>
        /// RetrChoices() uses this as the ChartOverrides fallback when chart style is not visible
        /// and the incoming overrides dictionary is empty.
        /// </summary>
        Dictionary<string, object> chtSkinOverDict = new Dictionary<string, object>();

        /// <summary>
            /// chart skin applied on top of default skin
            /// </summary>
        string chartskin = null;

        /// <summary>
        /// Order matters here: the controls must exist before widths are set, the services and the
        /// retrChoices and options fields must be assigned before fillDialog reads them through
        /// spc, cfg and options, and the tree must be filled before nodeSearcher loads its nodes.
        /// </summary>
        public RetrDlg(RetrChoices retrChoices, RetrDlgOptions options)
        {
            InitializeComponent();

            #region set listview column widths
            // Widths come from saved user settings, with a separate set for SPC and non-SPC mode.
            // Each column index is checked first, because a list may have fewer columns than there
            // are stored widths.
            if (retrChoices.SPC)
            {
                if (lvPri.Columns.Count > 0)
                {
                    lvPri.Columns[0].Width = GSChartsSettings.Default.lvPriCol1;
                }
                if (lvPri.Columns.Count > 1)
                {
                    lvPri.Columns[1].Width = GSChartsSettings.Default.lvPriCol2;
                }

                if (lvProc.Columns.Count > 0)
                {
                    lvProc.Columns[0].Width = GSChartsSettings.Default.lvProcCol1;
                }
                if (lvProc.Columns.Count > 1)
                {
                    lvProc.Columns[1].Width = GSChartsSettings.Default.lvProcCol2;
                }

                if (lvPN.Columns.Count > 0)
                {
                    lvPN.Columns[0].Width = GSChartsSettings.Default.lvPNCol1;
                }
                if (lvPN.Columns.Count > 1)
                {
                    lvPN.Columns[1].Width = GSChartsSettings.Default.lvPNCol2;
                }
            }
            else
            {
                if (lvPri.Columns.Count > 0)
                {
                    lvPri.Columns[0].Width = GSChartsSettings.Default.dmslvPriCol1;
                }
                if (lvPri.Columns.Count > 1)
                {
                    lvPri.Columns[1].Width = GSChartsSettings.Default.dmslvPriCol2;
                }

                if (lvProc.Columns.Count > 0)
                {
                    lvProc.Columns[0].Width = GSChartsSettings.Default.dmslvProcCol1;
                }
                if (lvProc.Columns.Count > 1)
                {
                    lvProc.Columns[1].Width = GSChartsSettings.Default.dmslvProcCol2;
                }

                if (lvPN.Columns.Count > 0)
                {
                    lvPN.Columns[0].Width = GSChartsSettings.Default.dmslvPNCol1;
                }
                if (lvPN.Columns.Count > 1)
                {
                    lvPN.Columns[1].Width = GSChartsSettings.Default.dmslvPNCol2;
                }
            }
            #endregion

            ado = Main.ADO();
            cfg = Main.Config();
            hil = Main.HIL();
            user = Main.User();
            this.retrChoices = retrChoices;
            this.options = options;
            // Help keyword by mode; in Dashboard mode it is replaced again near the end of the
            // constructor.
            if (retrChoices.SPC)
            {
                helpProvider.SetHelpKeyword(this, "4502");
            }
            else
            {
                helpProvider.SetHelpKeyword(this, "4552");
            }
            fillDialog(options.CanRefresh);

            // An explicit skin on the incoming choices wins. Otherwise, unless the dialog is
            // settings-only, the configured default skin for the current mode is applied when it
            // differs from the none marker. In settings-only mode with no explicit skin, no skin
            // is applied.
            if (!string.IsNullOrEmpty(retrChoices.ChartSkin)) { applyChartSkin(retrChoices.ChartSkin); }
            else if (spc && !options.SettingsOnly)
            {
                string defaultChartSkin = Main.Config().GetStr(CfgItem.chtskindefaultspc);
                if (defaultChartSkin != CfgStr.chtskinnone)
                {
                    applyChartSkin(defaultChartSkin);
                }
            }
            else if (!spc && !options.SettingsOnly)
            {
                string defaultChartSkin = Main.Config().GetStr(CfgItem.chtskindefaultdms);
                if (defaultChartSkin != CfgStr.chtskinnone)
                {
                    applyChartSkin(defaultChartSkin);
                }
            }

            // Clicking a search result selects that node through SelectNode(TreeNode).
            nodeSearcher.OnResultClick += (node) => { SelectNode(node); };
            nodeSearcher.IncludeRootNodes = true;

            // Runs after fillDialog, so the searcher gets the root nodes of the tree already
            // filled and sorted.
            nodeSearcher.LoadFromTreeNodes(tvSettings.Nodes.Cast<TreeNode>());

            // Hide the start charting button and change the help keyword for the screen if in the dashboards
            if (options.Mode == RetrDlgOptions.RetrMode.Dashboard)
            {
                saveSkinBtn.Visible = false;
                if(this.retrChoices.SPC)
                {
                    helpProvider.SetHelpKeyword(this, "4507");
                }
                else
                {
                    helpProvider.SetHelpKeyword(this, "4557");
                }                
            }
        }

        /// <summary>
        /// Disable entries that would incorrectly generate a PS Chart (let Paired screen to explore features)
        /// </summary>
        public void DrillDown()
        {
            //Retrieval Filter
            if (retrChoices.SPC == false)
            {
                // Only in non-SPC mode. The null-conditional together with the pattern match skips
                // the whole block when there is no retrieval-configuration root node.
                if (tvSettings.Nodes[Properties.Resources.RetrievalConfiguration]?.Nodes is TreeNodeCollection retrievalConfigurationNodes)
                {
                    if (retrievalConfigurationNodes.Count > 0)
                    {
                        // Looked up by key, which is "Retr_" followed by the filter item's name;
                        // the indexer gives null when no child has that key.
                        TreeNode tnRetrFltr = retrievalConfigurationNodes["Retr_" + DRetrItem.SPCFilter];
                        if (tnRetrFltr != null) //Gage R&R has, DMS does not
                        {
                            retrievalConfigurationNodes.Remove(tnRetrFltr);
                        }
                    }
                }

                //Chart SPC overrides
                if (tvSettings.Nodes[Properties.Resources.ChartOverrides]?.Nodes is TreeNodeCollection chartOverridesNodes)
                {
                    // Walks Chart overrides, then Charts, then Colors, reusing one variable. If
                    // Charts has no children, the variable stays on that empty collection and the
                    // removal step is skipped, so "chartcolordata" is removed only when it is
                    // found under Colors.
                    if (chartOverridesNodes.Count > 0)
                    {
                        //Charts
                        chartOverridesNodes = chartOverridesNodes[ChartStr.Charts].Nodes;
                        if (chartOverridesNodes.Count > 0)
                        {
                            //Colors
                            chartOverridesNodes = chartOverridesNodes[ChartStr.Colors].Nodes;
                        }
                        if (chartOverridesNodes.Count > 0)
                        {
                            //chartskin -dependent
                            TreeNode tnChartSkinDepCharts = chartOverridesNodes["chartcolordata"];
                            if (tnChartSkinDepCharts != null)
                            {
                                chartOverridesNodes.Remove(tnChartSkinDepCharts);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// BeginUpdate and EndUpdate stop repainting while the whole tree is collapsed and the node
        /// is selected. When the node has children, EnsureVisible on the first child expands the
        /// node and scrolls that child into view.
        /// </summary>
        public void SelectNode(TreeNode node)
        {
            tvSettings.BeginUpdate();
            tvSettings.CollapseAll();
            tvSettings.SelectedNode = node;
            tvSettings.Focus();
            tvSettings.EndUpdate();
            if (node.Nodes.Count > 0) { node.Nodes[0].EnsureVisible(); }
        }

        /// <summary>
        /// A null or empty text does nothing. Each root node is searched through searchNodes, and
        /// the first result in root order is selected; with no results the selection is left
        /// unchanged.
        /// </summary>
        public void SelectNode(string nodeText)
        {
            if (string.IsNullOrEmpty(nodeText)) { return; }

            List<TreeNode> results = new List<TreeNode>();
            foreach (TreeNode node in tvSettings.Nodes)
            {
                results.AddRange(searchNodes(node, nodeText));
            }

            if (results.Count > 0) { SelectNode(results[0]); }
        }

        public void hideRestoreDefaultsBtn()
        {
            btnRestoreDefaults.Visible = false;
        }

        /// <summary>
        /// Uses the current selected node, edits the corresponding value
        /// </summary>
        public void editSelectedNode()
        {
            // Passes whichever node is selected, so the outcome depends on updateSetting's
            // handling of the current selection, including none.
            updateSetting(tvSettings.SelectedNode);
        }

        /// <summary>
        /// The node's Tag must be a NodeData, or the cast or the member access fails. Blue marks a
        /// node that ignores its default or whose value ValueChanged reports as changed; every
        /// other node gets the system window-text colour.
        /// </summary>
        public void recolorNode(TreeNode node)
        {
            NodeData nd = (NodeData)node.Tag;
            if (nd.IgnoreDefault || nd.ValueChanged())
            {
                node.ForeColor = Color.Blue;
            }
            else
            {
                node.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Only tabs listed in options.Tabs are read back, so the fields for absent tabs keep their
        /// incoming values. The settings dictionaries are built before Count and the filter and
        /// period strings are read.
        /// </summary>
        public RetrChoices RetrChoices()
        {
            if(options.Tabs.Contains(RetrDlgOptions.DlgTabs.StandardList))
            {
                // Keys selected in the current list become the standard settings. AllKeysSelected
                // is stored so that a later fillDialog on these choices fills the standard list at
                // once (see filloverride).
                retrChoices.StandardSettings = new JalleRio.Charting.Models.StandardSettings(getSelectedKeys(), false);
                retrChoices.AllKeysSelected = AllKeysSelected(currentListView());
            }


            if(options.Tabs.Contains(RetrDlgOptions.DlgTabs.ChartList))
            {
                retrChoices.Charts = singleCharts();
                retrChoices.SingleMultCharts = singleMultCharts();
                retrChoices.MultCharts = multCharts();
            }

            // Only root nodes are scanned, for the one whose NodeData key matches the mode's
            // default-skin config item. If none matches, ChartSkin keeps its incoming value; if
            // several matched, the last would win.
            if(options.ShowChartSkinNode == true)
            {
                string skinName;
                if(SPC == true)
                {
                    skinName = CfgItem.chtskindefaultspc.ToString();
                }
                else
                {
                    skinName = CfgItem.chtskindefaultdms.ToString();
                }

                foreach(TreeNode treeNode in tvSettings.Nodes)
                {
                    if((treeNode.Tag as NodeData)?.Key == skinName)
                    {
                        retrChoices.ChartSkin = ((NodeData)treeNode.Tag).Value.ToString();
                    }
                }
            }


            // With chart style visible, the overrides are rebuilt from the tree. Otherwise the
            // incoming overrides are kept, unless they are empty while chtSkinOverDict has
            // entries, in which case the skin's overrides are used. The cast requires
            // ChartOverrides to hold a Dictionary<string, object>.
            if (options.ShowChartOverrides == true && hil.Visible(HILType.ChartStyle))
            {
                retrChoices.ChartOverrides = buildSettingsDict(Properties.Resources.ChartOverrides);
            }
            else if (options.ShowChartOverrides == true)
            {
                if(((Dictionary<string, object>)retrChoices.ChartOverrides).Count == 0 && chtSkinOverDict.Count != 0)
                {
                    retrChoices.ChartOverrides = chtSkinOverDict;
                }
            }

            // This must come after the building of the settings dictionaries, this is because we need to get the REFRESH setting, but that is overwritten by th settings UI.
            if (spc)
            {
                // Count is taken from the "Retr_" + Count retrieval node only when that node
                // exists and holds an int; otherwise the incoming Count stays.
                string s = "Retr_" + VRetrItem.Count;
                NodeData nd = foundNodeData(s);
                if (nd != null && nd.IsInt())
                {
                    retrChoices.Count = Convert.ToInt32(nd.Value);
                }
            }

            retrChoices.Filter = buildFilterStr();

            bool validSettings = false;
            retrChoices.Period = buildPeriodStr(ref validSettings);

            // Both flags mirror the radio buttons; both false means neither the process option nor
            // the priority option was checked.
            retrChoices.Process = optProc.Checked;
            retrChoices.Priority = optPri.Checked;
            // ProcID comes from the process combo only in SPC mode with the process list chosen
            // and an item selected, so non-SPC mode always gives 0. The selected item must be a
            // ListItem whose Data() is a boxed int, or the cast fails.
            if (spc && optProc.Checked && cboProc.SelectedItem != null)
            {
                retrChoices.ProcID = (int)((ListItem)cboProc.SelectedItem).Data();
            }
            else
            {
                retrChoices.ProcID = 0;
            }

            // Send RetrievalOverrides to whatever charts we need (it is ignored by some such as PCS and run cell charts)
            if (hil.Visible(HILType.RetrievalOverrides))
            {
                // Retrieval overrides are rebuilt from the tree only when they are visible;
                // otherwise the incoming RetrievalOverrides stay.
                Dictionary<string, object> settings = buildSettingsDict(Properties.Resources.RetrievalConfiguration);
                retrChoices.RetrievalOverrides = settings;

                //If sending chart filter settings back to PS Chart, certain custom charts store their specification in a "Paired Sample Chart Screen hidden chart option on the Retrieval tab
                if(options.Mode == RetrDlgOptions.RetrMode.PairedSampleChartOpts)
                {
                    // In paired-sample chart mode, the grouping node's overrides are merged into the
                    // retrieval overrides just built.
                    loadNodeOverrides(retrChoices.RetrievalOverrides, findNode("Retr_" + VRetrItem.pairedsampletrace));
                }


            }
            // The same applies to the standards overrides, built under the standards-overrides
            // root.
            if (hil.Visible(HILType.StandardsOverrides))
            {
                retrChoices.StandardOverrides = buildSettingsDict(StdStr.StdOverrides);
            }

            // In Dashboard mode, Locked comes from the "locked" node: its current value when the
            // locked setting is visible, otherwise its original value, so edits to it are ignored.
            // A missing or non-bool node gives false.
            if (options.Mode == RetrDlgOptions.RetrMode.Dashboard)
            {
                string settingKey = lockedKey;
                NodeData settingNodeData = foundNodeData(settingKey);
                if (settingNodeData != null && settingNodeData.IsBool())
                {
                    if (Main.HIL().Visible(HILType.DbCfgLocked))
                    {
                        retrChoices.Locked = Convert.ToBoolean(settingNodeData.Value);
                    }
                    else
                    {
                        retrChoices.Locked = Convert.ToBoolean(settingNodeData.OrgValue);
                    }

                }
                else
                {
                    retrChoices.Locked = false;
                }
            }

            return retrChoices;
        }

        /// <summary>
        /// Ignored for a negative index or one past the last tab. The index counts only the pages
        /// still present, since fillDialog and the Show*Tab setters remove pages.
        /// </summary>
        public void SelectTab(int index)
        {
            if (index > -1 && tabCntrl.TabPages.Count > index)
            {
                tabCntrl.SelectedIndex = index;
            }
        }

        /// <summary>
        /// When a user presses "F5", the mnupopshow works.  
        /// This method is used to simluate the f5 command to avoid code rework 2/18/2020
        /// </summary>
        public void AddStandard(bool partList)
        {
            // Calls the chosen list's KeyUp handler directly with an F5 key event; the sender
            // passed is the form, not the list view.
            if(partList)
            {
                lvPN_KeyUp(this, new KeyEventArgs(Keys.F5));
            }
            else
            {
                lvProc_KeyUp(this, new KeyEventArgs(Keys.F5));
            }            
        }

        /// <summary>
        /// <para>Gets or sets a value determining whether or not tab headings are visible.</para>
        /// <para>This was introduced for AutoChart which cycles between Settings, Filter, and Standards and hides the standards by changing the TabVisiblePages property </para>
        /// <para> so I needed to be able to supress it since I wanted it to look like its just 1 window instead of 1 tab </para>
        /// </summary>
        public bool ShowTabHeaders
        {
            get { return tabCntrl.TabsVisible; }
            set { tabCntrl.TabsVisible = value; }
        }

        /// <summary>
        /// A switch to remove the Standards tab.  As of 10/19/17 it is used to hide the tab for AutoChart
        /// </summary>
        public bool ShowStdsTab
        {
            set
            {
                // Ignored in settings-only mode. Pages.Add appends, so a removed tab that is shown
                // again goes to the end of the tab strip rather than back to its earlier place.
                // Adding or removing twice has no effect, because of the Contains checks.
                if (options.SettingsOnly == true)
                {
                    //do nothing
                    return;
                }

                if (value == true)
                {
                    if (tabCntrl.TabPages.Contains(tabPN) == false)
                    {
                        tabCntrl.TabPages.Add(tabPN);
                    }
                }
                else
                {
                    if (tabCntrl.TabPages.Contains(tabPN) == true)
                    {
                        tabCntrl.TabPages.Remove(tabPN);
                    }
                }
            }
        }

        /// <summary>
        /// A switch to remove the chart types tab.  As of 10/19/17 it is used to hide the tab for AutoChart
        /// </summary>
        public bool ShowChtTypesTab
        {
            set
            {
                // Same rules as ShowStdsTab: does nothing in settings-only mode, and a page that
                // is shown again is appended at the end.
                if (options.SettingsOnly == true)
                {
                    //do nothing
                    return;
                }

                if (value == true)
                {
                    if (tabCntrl.TabPages.Contains(tabChart) == false)
                    {
                        tabCntrl.TabPages.Add(tabChart);
                    }
                }
                else
                {
                    if (tabCntrl.TabPages.Contains(tabChart) == true)
                    {
                        tabCntrl.TabPages.Remove(tabChart);
                    }
                }
            }
        }

        /// <summary>
        /// A switch to remove the summary tab.  As of 10/19/17 it is used to hide the tab for AutoChart
        /// </summary>
        public bool ShowSumTab
        {
            set
            {
                // Same rules as ShowStdsTab, applied to the summary page.
                if (options.SettingsOnly == true)
                {
                    //do nothing
                    return;
                }

                if (value == true)
                {
                    if (tabCntrl.TabPages.Contains(tabSummary) == false)
                    {
                        tabCntrl.TabPages.Add(tabSummary);
                    }
                }
                else
                {
                    if (tabCntrl.TabPages.Contains(tabSummary) == true)
                    {
                        tabCntrl.TabPages.Remove(tabSummary);
                    }
                }
            }
        }

        /// <summary>
        /// A switch to remove the settings tab.  As of 10/19/17 it is used to hide the tab for AutoChart
        /// </summary>
        public bool ShowSettingsTab
        {
            set
            {
                // Same rules as ShowStdsTab, applied to the settings page.
                if (options.SettingsOnly == true)
                {
                    //do nothing
                    return;
                }

                if (value == true)
                {
                    if (tabCntrl.TabPages.Contains(tabSettings) == false)
                    {
                        tabCntrl.TabPages.Add(tabSettings);
                    }
                }
                else
                {
                    if (tabCntrl.TabPages.Contains(tabSettings) == true)
                    {
                        tabCntrl.TabPages.Remove(tabSettings);
                    }
                }
            }
        }

        public bool SPC
        {
            get { return spc; }
        }

        public bool StdsSelected
        {
            get
            {
                // True only when the standard-list tab is enabled in options and the list view
                // returned by currentListView has at least one selected item.
                if (options.Tabs.Contains(RetrDlgOptions.DlgTabs.StandardList) && currentListView().SelectedItems.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Backing fields for ShowCanelOKBtns and ShowSelectAll; both start true and change only
        /// through those setters.
        /// </summary>
        private bool showButtons = true;
        private bool showSelectBtn = true;
        private System.ComponentModel.IContainer components = null;
        public bool ShowCanelOKBtns
        {
            get { return showButtons; }
            set
            {
                // With the buttons shown, the tab control is undocked and keeps its own bounds;
                // with them hidden, it fills the form.
                if (value)
                {
                    tabCntrl.Dock = DockStyle.None;
                }
                else
                {
                    tabCntrl.Dock = DockStyle.Fill;
                }

                btnOK.Visible = value;
                btnCancel.Visible = value;
                showButtons = value;
            }
        }

        public bool ShowSelectAll
        {
            get { return showSelectBtn; }
            set { btnSelectAll.Visible = value; showSelectBtn = value; }
        }

        /// <summary>
        /// Tabs are removed from the highest index down (3, 2, 1, 0), so each removal leaves the
        /// lower indexes where they were. For example, with Summary and Settings both left out,
        /// page 3 is removed and then page 2, leaving pages 0 and 1. SelectedIndex is reset after
        /// each removal.
        /// </summary>
        private void fillDialog(bool canRefresh)
        {
            // Copied from the incoming choices before anything else is filled.
            changeDefaultColor = retrChoices.ChangeDefaultColor;
            changeDefaultSort = retrChoices.ChangeDefaultSort;

            imgLst.ColorDepth = ColorDepth.Depth32Bit; //allows for images pre-build with alpha (transparency) channel
            imgLst.Images.Add(Properties.Resources.CheckboxUnselected); //surrounding black box with white check
            imgLst.Images.Add(Properties.Resources.CheckboxSelected); //surrounding black box with black check
            imgLst.Images.Add(Properties.Resources.OptionHeader);
            imgLst.Images.Add(Properties.Resources.OptionUnselected);
            imgLst.Images.Add(Properties.Resources.OptionSelected);
            imgLst.Images.Add(Properties.Resources.CheckboxHeader);
            // Called after all six images are added; the order of the Add calls above fixes each
            // image's index.
            tvSettings.InitializeImageList(imgLst);
            btnCollapse.Image = Properties.Resources.TreeCollapse;
            btnFont.Image = Properties.Resources.FontUp;
            this.Text = options.GetCaption(spc);
            btnShowSelPN.Text = Properties.Resources.ShowSelected;

            // Runs before any tab is removed, so TabPages[0] is still the first page created by
            // InitializeComponent.
            tabCntrl.TabPages[0].Text = cfg.GetCfgStr(CfgItem.partlabel);
            lvProc.Columns[0].Text = cfg.GetCfgStr(CfgItem.proclabel);
            lvPN.Columns[0].Text = cfg.GetCfgStr(CfgItem.partlabel);
            lvPri.Columns[0].Text = cfg.GetCfgStr(CfgItem.partlabel);
            // In SPC mode the second column of the part and priority lists shows the description
            // label; in non-SPC mode it shows the process label instead.
            if (spc)
            {
                lvPN.Columns[1].Text = Main.StatsLabels().LabelSPC(VStatItem.Std_DESCRIPT);
                lvPri.Columns[1].Text = Main.StatsLabels().LabelSPC(VStatItem.Std_DESCRIPT);
                // In SPC mode the process list gets a copy of the description column header from the part
                // list; this runs after lvPN's column text has been set so the label carries over.
                lvProc.Columns.Add(new HSIColumn(lvPN.Columns[1].Text) { Width = lvPN.Columns[1].Width });
            }
            else
            {
                lvPN.Columns[1].Text = cfg.GetCfgStr(CfgItem.proclabel);
                lvPri.Columns[1].Text = cfg.GetCfgStr(CfgItem.proclabel);
            }

            if (!options.Tabs.Contains(RetrDlgOptions.DlgTabs.Summary))
            {
                tabCntrl.TabPages.Remove(tabCntrl.TabPages[3]);
                tabCntrl.SelectedIndex = 0;
            }
            if (!options.Tabs.Contains(RetrDlgOptions.DlgTabs.Settings))
            {
                tabCntrl.TabPages.Remove(tabCntrl.TabPages[2]);
                tabCntrl.SelectedIndex = 0;
            }
            else
            {
                fillSettings(false);
                tvSettings.Sort();
            }
            if (!options.Tabs.Contains(RetrDlgOptions.DlgTabs.ChartList))
            {
                tabCntrl.TabPages.Remove(tabCntrl.TabPages[1]);
                tabCntrl.SelectedIndex = 0;
            }
            else
            {
                fillCharts();
            }
            if (!options.Tabs.Contains(RetrDlgOptions.DlgTabs.StandardList))
            {
                //hates it if you remove the first tab
                tabCntrl.TabPages.Remove(tabCntrl.TabPages[0]);
                tabCntrl.SelectedIndex = 0;
            }
            else
            {
                // In SPC mode without AllowMultSPCStandards, every list becomes single-select and
                // Select All is hidden.
                if (spc && !options.AllowMultSPCStandards)
                {
                    lvPN.AllowMultiselect = false;
                    lvPri.AllowMultiselect = false;
                    lvProc.AllowMultiselect = false;
                    btnSelectAll.Visible = false;
                }

                // Three flags read from config for the current mode drive the list options. When
                // priSetting is false and the user has no priority-list rows, it is forced to
                // true, so the branch that shows and checks the priority list cannot run without a
                // list.
                bool priSetting;
                if (spc)
                {
                    priSetting = cfg.GetBool(CfgItem.DfltSpcPrioritized) == true;
                }
                else
                {
                    priSetting = cfg.GetBool(CfgItem.DfltIpcPrioritized) == true;
                }

                bool priListDefined = priListExists();
                if (priSetting == false && priListDefined == false)
                {
                    priSetting = true; //No features available. Force it.
                }

                bool onlyProc;
                if (spc)
                {
                    onlyProc = cfg.GetBool(CfgItem.DfltSpcProcGroups) == true;
                }
                else
                {
                    onlyProc = cfg.GetBool(CfgItem.DfltIpcProcGroups) == true;
                }

                bool onlyPart;
                if (spc)
                {
                    onlyPart = cfg.GetBool(CfgItem.DfltSpcPartsOnly) == true;
                }
                else
                {
                    onlyPart = cfg.GetBool(CfgItem.DfltIpcPartsOnly) == true;
                }
                // When priSetting is false and onlyProc is set, onlyPart is cleared, so the
                // standard list is filled up front only if AllKeysSelected asks for it.
                if (priSetting == false && onlyProc == true)
                {
                    onlyPart = false;
                }

                //Prioritiezed options
                if (priSetting == false && priListDefined == true)
                {
                    // Priority-list case: the list is filled and optPri is shown and checked.
                    // optPN is disabled when only process groups are allowed, otherwise it is
                    // shown with the part label.
                    if (onlyProc == true)
                    {
                        optPN.Enabled = false;
                    }
                    else
                    {
                        lblList.Visible = true;
                        optPN.Text = cfg.GetStr(CfgItem.partlabel);
                        optPN.Visible = true;
                    }
                    fillPri(false);
                    optPri.Visible = true;
                    optPri.Checked = true;
                }
                else if (priSetting == true)
                {
                    // With no usable priority option, optPri is hidden and the controls move up:
                    // lblList takes optPN's old top before optPN takes optPri's, so the order of
                    // these two assignments matters.
                    if (onlyProc == true || priListDefined == false)//priority, no featured list or everythign
                    {
                        lblList.Top = optPN.Top;
                        optPN.Top = optPri.Top;
                        optPri.Visible = false;
                    }
                    else
                    {
                        lblList.Visible = true;
                        optPN.Text = cfg.GetStr(CfgItem.partlabel);
                        optPN.Visible = true;
                        optPri.Visible = true;
                        fillPri(false);
                    }
                    // Invoked directly with the form as sender, once the radio buttons have been
                    // set up.
                    listChanged(this, EventArgs.Empty);
                }

                // The standard list is filled now when only parts are allowed or when the incoming
                // choices had all keys selected. For example, onlyPart false with AllKeysSelected
                // true gives filloverride true, so fillStd runs; with both false, btnFill is shown
                // instead so the list can be filled on demand.
                bool filloverride = false;
                if (onlyPart == false)
                {
                    filloverride = retrChoices.AllKeysSelected;
                }

                if (onlyPart == true || filloverride == true)
                {
                    fillStd(false);
                }
                else
                {
                    fillVisible = true;
                    btnFill.Visible = fillVisible;
                }

                doProc();
            }

            // Runs for every tab combination, after all removals and fills.
            fillExistingValuesandSelectCurrentNodeandColorNodes();
        }

        private bool priListExists()
        {
            // This local user hides the field of the same name and is read from Main.User(). The
            // id goes through FixQuotes before it is joined into the SQL condition.
            string user = ado.FixQuotes(Main.User().UserValue(UserItem.Id));
            string tbl;
            if (spc)
            {
                tbl = cfg.GetTable(TableName.PriorityListSPC);
            }
            else
            {
                tbl = cfg.GetTable(TableName.PriorityListIPC);
            }
            // Counts rows in the mode's priority-list table whose USERNAME equals that id; true
            // when at least one row exists.
            return ado.ExecuteCount("USERNAME", tbl, "USERNAME = '" + user + "'") > 0;
        }
    }
}
