/*
 * Builds the four-tab retrieval settings dialog and connects each control to its event handlers.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Diagnostics;

namespace JalleRio
{
    public partial class RetrDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Layout stays suspended until every control is configured, then resumes once.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            HSIColumn hsiColumn1 = new HSIColumn();
            HSIColumn hsiColumn2 = new HSIColumn();
            HSIColumn hsiColumn3 = new HSIColumn();
            HSIColumn hsiColumn4 = new HSIColumn();
            HSIColumn hsiColumn5 = new HSIColumn();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.btnRestoreDefaults = new System.Windows.Forms.Button();
            this.saveSkinBtn = new System.Windows.Forms.Button();
            this.btnCollapse = new System.Windows.Forms.Button();
            this.btnFont = new System.Windows.Forms.Button();
            this.mnuPop = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuPopClear = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPopAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPopShowSel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPopShort = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPopFull = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPopDefineShort = new System.Windows.Forms.ToolStripMenuItem();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tabCntrl = new JalleRio.TabControlAlt();
            this.tabPN = new System.Windows.Forms.TabPage();
            this.searchByComboBox = new System.Windows.Forms.ComboBox();
            this.lblRestrict = new System.Windows.Forms.Label();
            this.lvPri = new HSIListView();
            this.optPri = new System.Windows.Forms.RadioButton();
            this.btnRestrict = new System.Windows.Forms.Button();
            this.cboProc = new System.Windows.Forms.ComboBox();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.lvPN = new HSIListView();
            this.lvProc = new HSIListView();
            this.btnShowSelPN = new System.Windows.Forms.Button();
            this.btnFill = new System.Windows.Forms.Button();
            this.lblList = new System.Windows.Forms.Label();
            this.optProc = new System.Windows.Forms.RadioButton();
            this.optPN = new System.Windows.Forms.RadioButton();
            this.tabChart = new System.Windows.Forms.TabPage();
            this.lblSingleMult = new System.Windows.Forms.Label();
            this.lstSingleMult = new System.Windows.Forms.ListBox();
            this.lblMult = new System.Windows.Forms.Label();
            this.lstMult = new System.Windows.Forms.ListBox();
            this.lblSingle = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.lstSingle = new System.Windows.Forms.ListBox();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.settingsSplitter = new System.Windows.Forms.SplitContainer();
            this.tvSettings = new ODTreeView();
            this.nodeSearcher = new JalleRio.NodeSearcher();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblBreadcrumb = new System.Windows.Forms.Label();
            this.tabSummary = new System.Windows.Forms.TabPage();
            this.dataGridSummary = new System.Windows.Forms.DataGridView();
            this.mnuPop.SuspendLayout();
            this.tabCntrl.SuspendLayout();
            this.tabPN.SuspendLayout();
            this.tabChart.SuspendLayout();
            this.tabSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingsSplitter)).BeginInit();
            this.settingsSplitter.Panel1.SuspendLayout();
            this.settingsSplitter.Panel2.SuspendLayout();
            this.settingsSplitter.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSummary)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnOK.Location = new System.Drawing.Point(189, 456);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(142, 28);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(456, 456);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(142, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSearch.AutoSize = true;
            this.lblSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSearch.Location = new System.Drawing.Point(586, 8);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(64, 13);
            this.lblSearch.TabIndex = 3;
            this.lblSearch.Text = "Search by";
            this.toolTip.SetToolTip(this.lblSearch, "Prepend \'R:\' to use a regular expression.");
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.Location = new System.Drawing.Point(586, 48);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(152, 20);
            this.txtSearch.TabIndex = 4;
            this.toolTip.SetToolTip(this.txtSearch, "Prepend \'R:\' to use a regular expression.");
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // btnRestoreDefaults
            // 
            this.btnRestoreDefaults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRestoreDefaults.Location = new System.Drawing.Point(434, 7);
            this.btnRestoreDefaults.Name = "btnRestoreDefaults";
            this.btnRestoreDefaults.Size = new System.Drawing.Size(142, 28);
            this.btnRestoreDefaults.TabIndex = 5;
            this.btnRestoreDefaults.Text = "Restore Defaults";
            this.toolTip.SetToolTip(this.btnRestoreDefaults, "Restore default values and clear chart skin");
            this.btnRestoreDefaults.UseVisualStyleBackColor = true;
            this.btnRestoreDefaults.Click += new System.EventHandler(this.btnRestoreDefaults_Click);
            // 
            // saveSkinBtn
            // 
            this.saveSkinBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveSkinBtn.Location = new System.Drawing.Point(611, 7);
            this.saveSkinBtn.Name = "saveSkinBtn";
            this.saveSkinBtn.Size = new System.Drawing.Size(125, 28);
            this.saveSkinBtn.TabIndex = 8;
            this.saveSkinBtn.Text = "Chart Skins...";
            this.toolTip.SetToolTip(this.saveSkinBtn, "Apply and manage chart skins");
            this.saveSkinBtn.UseVisualStyleBackColor = true;
            this.saveSkinBtn.Click += new System.EventHandler(this.saveSkinBtn_Click);
            // 
            // btnCollapse
            // 
            this.btnCollapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCollapse.Location = new System.Drawing.Point(300, 7);
            this.btnCollapse.Name = "btnCollapse";
            this.btnCollapse.Size = new System.Drawing.Size(36, 28);
            this.btnCollapse.TabIndex = 3;
            this.toolTip.SetToolTip(this.btnCollapse, "Collapse all nodes (use numeric keypad - and + to contract/expand branch and * to" +
        " expand all)");
            this.btnCollapse.UseVisualStyleBackColor = true;
            this.btnCollapse.Click += new System.EventHandler(this.btnCollapse_Click);
            // 
            // btnFont
            // 
            this.btnFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFont.Location = new System.Drawing.Point(371, 7);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(34, 28);
            this.btnFont.TabIndex = 4;
            this.toolTip.SetToolTip(this.btnFont, "Increase font size");
            this.btnFont.UseVisualStyleBackColor = true;
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // mnuPop
            // 
            this.mnuPop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPopClear,
            this.mnuPopAll,
            this.mnuPopShowSel,
            this.toolStripMenuItem1,
            this.mnuPopShort,
            this.mnuPopFull,
            this.toolStripMenuItem3,
            this.mnuPopDefineShort});
            this.mnuPop.Name = "mnuPop";
            this.mnuPop.Size = new System.Drawing.Size(166, 148);
            // 
            // mnuPopClear
            // 
            this.mnuPopClear.Name = "mnuPopClear";
            this.mnuPopClear.Size = new System.Drawing.Size(165, 22);
            this.mnuPopClear.Text = "Clear all";
            // 
            // mnuPopAll
            // 
            this.mnuPopAll.Name = "mnuPopAll";
            this.mnuPopAll.Size = new System.Drawing.Size(165, 22);
            this.mnuPopAll.Text = "Select all";
            // 
            // mnuPopShowSel
            // 
            this.mnuPopShowSel.Name = "mnuPopShowSel";
            this.mnuPopShowSel.Size = new System.Drawing.Size(165, 22);
            this.mnuPopShowSel.Text = "Show selected";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(162, 6);
            // 
            // mnuPopShort
            // 
            this.mnuPopShort.Name = "mnuPopShort";
            this.mnuPopShort.Size = new System.Drawing.Size(165, 22);
            this.mnuPopShort.Text = "Short list";
            // 
            // mnuPopFull
            // 
            this.mnuPopFull.Name = "mnuPopFull";
            this.mnuPopFull.Size = new System.Drawing.Size(165, 22);
            this.mnuPopFull.Text = "Full list";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(162, 6);
            // 
            // mnuPopDefineShort
            // 
            this.mnuPopDefineShort.Name = "mnuPopDefineShort";
            this.mnuPopDefineShort.Size = new System.Drawing.Size(165, 22);
            this.mnuPopDefineShort.Text = "Define short list...";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // tabCntrl
            // 
            this.tabCntrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.tabCntrl.Controls.Add(this.tabPN);
            this.tabCntrl.Controls.Add(this.tabChart);
            this.tabCntrl.Controls.Add(this.tabSettings);
            this.tabCntrl.Controls.Add(this.tabSummary);
            this.tabCntrl.Location = new System.Drawing.Point(14, 12);
            this.tabCntrl.Name = "tabCntrl";
            this.tabCntrl.SelectedIndex = 0;
            this.tabCntrl.Size = new System.Drawing.Size(766, 429);
            this.tabCntrl.TabIndex = 0;
            this.tabCntrl.SelectedIndexChanged += new System.EventHandler(this.tabC_SelectedIndexChanged);
            // 
            // tabPN
            // 
            this.tabPN.Controls.Add(this.searchByComboBox);
            this.tabPN.Controls.Add(this.lblRestrict);
            this.tabPN.Controls.Add(this.lvPri);
            this.tabPN.Controls.Add(this.optPri);
            this.tabPN.Controls.Add(this.btnRestrict);
            this.tabPN.Controls.Add(this.cboProc);
            this.tabPN.Controls.Add(this.btnSelectAll);
            this.tabPN.Controls.Add(this.lvPN);
            this.tabPN.Controls.Add(this.lvProc);
            this.tabPN.Controls.Add(this.btnShowSelPN);
            this.tabPN.Controls.Add(this.lblSearch);
            this.tabPN.Controls.Add(this.txtSearch);
            this.tabPN.Controls.Add(this.btnFill);
            this.tabPN.Controls.Add(this.lblList);
            this.tabPN.Controls.Add(this.optProc);
            this.tabPN.Controls.Add(this.optPN);
            this.tabPN.Location = new System.Drawing.Point(4, 22);
            this.tabPN.Name = "tabPN";
            this.tabPN.Padding = new System.Windows.Forms.Padding(3);
            this.tabPN.Size = new System.Drawing.Size(758, 403);
            this.tabPN.TabIndex = 0;
            this.tabPN.Text = "[Part Number]";
            this.tabPN.UseVisualStyleBackColor = true;
            // 
            // searchByComboBox
            // 
            this.searchByComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.searchByComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.searchByComboBox.FormattingEnabled = true;
            this.searchByComboBox.Location = new System.Drawing.Point(586, 24);
            this.searchByComboBox.Name = "searchByComboBox";
            this.searchByComboBox.Size = new System.Drawing.Size(152, 21);
            this.searchByComboBox.TabIndex = 15;
            this.searchByComboBox.SelectedIndexChanged += new System.EventHandler(this.searchByComboBox_SelectedIndexChanged);
            // 
            // lblRestrict
            // 
            this.lblRestrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.lblRestrict.Location = new System.Drawing.Point(589, 309);
            this.lblRestrict.Name = "lblRestrict";
            this.lblRestrict.Size = new System.Drawing.Size(145, 12);
            this.lblRestrict.TabIndex = 14;
            this.lblRestrict.Text = "Restricted";
            this.lblRestrict.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRestrict.Visible = false;
            // 
            // lvPri
            // 
            this.lvPri.AllowColumnResize = true;
            this.lvPri.AllowMultiselect = true;
            this.lvPri.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvPri.AlternatingColors = false;
            this.lvPri.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvPri.AutoHeight = true;
            this.lvPri.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvPri.BackgroundStretchToFit = true;
            this.lvPri.CausesValidation = false;
            hsiColumn1.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.NotSet;
            hsiColumn1.CheckBoxes = false;
            hsiColumn1.ImageIndex = -1;
            hsiColumn1.Name = "Name";
            hsiColumn1.NumericSort = false;
            hsiColumn1.Text = "[Process]";
            hsiColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            hsiColumn1.Width = 404;
            hsiColumn2.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.NotSet;
            hsiColumn2.CheckBoxes = false;
            hsiColumn2.ImageIndex = -1;
            hsiColumn2.Name = "Namex";
            hsiColumn2.NumericSort = false;
            hsiColumn2.Text = "[Desc]";
            hsiColumn2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            hsiColumn2.Width = 100;
            this.lvPri.Columns.AddRange(new HSIColumn[] {
            hsiColumn1,
            hsiColumn2});
            this.lvPri.ControlStyle = HSIControlStyles.DoubleBuffer;
            this.lvPri.FullRowSelect = true;
            this.lvPri.GridColor = System.Drawing.Color.Transparent;
            this.lvPri.GridLines = HSIGridLines.None;
            this.lvPri.GridLineStyle = HSIGridLineStyles.Dot;
            this.lvPri.GridTypes = HSIGridTypes.Rows;
            this.lvPri.HeaderHeight = 22;
            this.lvPri.HeaderVisible = true;
            this.lvPri.HeaderWordWrap = false;
            this.lvPri.HotColumnTracking = false;
            this.lvPri.HotItemTracking = false;
            this.lvPri.HotTrackingColor = System.Drawing.Color.LightGray;
            this.lvPri.HoverEvents = false;
            this.lvPri.HoverTime = 1;
            this.lvPri.ImageList = null;
            this.lvPri.ItemHeight = 17;
            this.lvPri.ItemWordWrap = false;
            this.lvPri.Location = new System.Drawing.Point(17, 10);
            this.lvPri.Name = "lvPri";
            this.lvPri.Selectable = true;
            this.lvPri.SelectedTextColor = System.Drawing.Color.White;
            this.lvPri.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvPri.ShowBorder = true;
            this.lvPri.ShowFocusRect = false;
            this.lvPri.Size = new System.Drawing.Size(558, 374);
            this.lvPri.SortType = SortTypes.SortOnClick;
            this.lvPri.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvPri.TabIndex = 2;
            this.lvPri.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvPri_KeyUp);
            // 
            // optPri
            // 
            this.optPri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.optPri.Location = new System.Drawing.Point(586, 166);
            this.optPri.Name = "optPri";
            this.optPri.Size = new System.Drawing.Size(163, 17);
            this.optPri.TabIndex = 8;
            this.optPri.Text = "Priority list";
            this.optPri.UseVisualStyleBackColor = true;
            this.optPri.Visible = false;
            this.optPri.CheckedChanged += new System.EventHandler(this.listChanged);
            // 
            // btnRestrict
            // 
            this.btnRestrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestrict.Location = new System.Drawing.Point(586, 277);
            this.btnRestrict.Name = "btnRestrict";
            this.btnRestrict.Size = new System.Drawing.Size(152, 28);
            this.btnRestrict.TabIndex = 12;
            this.btnRestrict.Text = "Restrict...";
            this.btnRestrict.UseVisualStyleBackColor = true;
            this.btnRestrict.Click += new System.EventHandler(this.btnRestrict_Click);
            // 
            // cboProc
            // 
            this.cboProc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.cboProc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProc.FormattingEnabled = true;
            this.cboProc.Location = new System.Drawing.Point(604, 210);
            this.cboProc.Name = "cboProc";
            this.cboProc.Size = new System.Drawing.Size(130, 21);
            this.cboProc.TabIndex = 10;
            this.cboProc.Visible = false;
            this.cboProc.SelectedIndexChanged += new System.EventHandler(this.cboProc_SelectedIndexChanged);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectAll.Location = new System.Drawing.Point(586, 356);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(152, 28);
            this.btnSelectAll.TabIndex = 13;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // lvPN
            // 
            this.lvPN.AllowColumnResize = true;
            this.lvPN.AllowMultiselect = true;
            this.lvPN.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvPN.AlternatingColors = false;
            this.lvPN.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvPN.AutoHeight = true;
            this.lvPN.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvPN.BackgroundStretchToFit = true;
            this.lvPN.CausesValidation = false;
            hsiColumn3.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.NotSet;
            hsiColumn3.CheckBoxes = false;
            hsiColumn3.ImageIndex = -1;
            hsiColumn3.Name = "Name";
            hsiColumn3.NumericSort = false;
            hsiColumn3.Text = "[Process]";
            hsiColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            hsiColumn3.Width = 404;
            hsiColumn4.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.NotSet;
            hsiColumn4.CheckBoxes = false;
            hsiColumn4.ImageIndex = -1;
            hsiColumn4.Name = "Namex";
            hsiColumn4.NumericSort = false;
            hsiColumn4.Text = "[Desc]";
            hsiColumn4.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            hsiColumn4.Width = 100;
            this.lvPN.Columns.AddRange(new HSIColumn[] {
            hsiColumn3,
            hsiColumn4});
            this.lvPN.ControlStyle = HSIControlStyles.DoubleBuffer;
            this.lvPN.FullRowSelect = true;
            this.lvPN.GridColor = System.Drawing.Color.Transparent;
            this.lvPN.GridLines = HSIGridLines.None;
            this.lvPN.GridLineStyle = HSIGridLineStyles.Dot;
            this.lvPN.GridTypes = HSIGridTypes.Rows;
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
            this.lvPN.Location = new System.Drawing.Point(17, 10);
            this.lvPN.Name = "lvPN";
            this.lvPN.Selectable = true;
            this.lvPN.SelectedTextColor = System.Drawing.Color.White;
            this.lvPN.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvPN.ShowBorder = true;
            this.lvPN.ShowFocusRect = false;
            this.lvPN.Size = new System.Drawing.Size(558, 374);
            this.lvPN.SortType = SortTypes.SortOnClick;
            this.lvPN.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvPN.TabIndex = 1;
            this.lvPN.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvPN_KeyUp);
            // 
            // lvProc
            // 
            this.lvProc.AllowColumnResize = true;
            this.lvProc.AllowMultiselect = true;
            this.lvProc.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvProc.AlternatingColors = false;
            this.lvProc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvProc.AutoHeight = true;
            this.lvProc.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvProc.BackgroundStretchToFit = true;
            this.lvProc.CausesValidation = false;
            hsiColumn5.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.NotSet;
            hsiColumn5.CheckBoxes = false;
            hsiColumn5.ImageIndex = -1;
            hsiColumn5.Name = "Name";
            hsiColumn5.NumericSort = false;
            hsiColumn5.Text = "[Process]";
            hsiColumn5.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            hsiColumn5.Width = 404;
            this.lvProc.Columns.AddRange(new HSIColumn[] {
            hsiColumn5});
            this.lvProc.ControlStyle = HSIControlStyles.DoubleBuffer;
            this.lvProc.FullRowSelect = true;
            this.lvProc.GridColor = System.Drawing.Color.Transparent;
            this.lvProc.GridLines = HSIGridLines.None;
            this.lvProc.GridLineStyle = HSIGridLineStyles.Dot;
            this.lvProc.GridTypes = HSIGridTypes.Rows;
            this.lvProc.HeaderHeight = 22;
            this.lvProc.HeaderVisible = true;
            this.lvProc.HeaderWordWrap = false;
            this.lvProc.HotColumnTracking = false;
            this.lvProc.HotItemTracking = false;
            this.lvProc.HotTrackingColor = System.Drawing.Color.LightGray;
            this.lvProc.HoverEvents = false;
            this.lvProc.HoverTime = 1;
            this.lvProc.ImageList = null;
            this.lvProc.ItemHeight = 18;
            this.lvProc.ItemWordWrap = false;
            this.lvProc.Location = new System.Drawing.Point(17, 10);
            this.lvProc.Name = "lvProc";
            this.lvProc.Selectable = true;
            this.lvProc.SelectedTextColor = System.Drawing.Color.White;
            this.lvProc.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvProc.ShowBorder = true;
            this.lvProc.ShowFocusRect = false;
            this.lvProc.Size = new System.Drawing.Size(558, 374);
            this.lvProc.SortType = SortTypes.SortOnClick;
            this.lvProc.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvProc.TabIndex = 0;
            this.lvProc.Visible = false;
            this.lvProc.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvProc_KeyUp);
            // 
            // btnShowSelPN
            // 
            this.btnShowSelPN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowSelPN.Location = new System.Drawing.Point(586, 74);
            this.btnShowSelPN.Name = "btnShowSelPN";
            this.btnShowSelPN.Size = new System.Drawing.Size(152, 28);
            this.btnShowSelPN.TabIndex = 5;
            this.btnShowSelPN.Text = "Show selected";
            this.btnShowSelPN.UseVisualStyleBackColor = true;
            this.btnShowSelPN.Click += new System.EventHandler(this.btnShowSelPN_Click);
            // 
            // btnFill
            // 
            this.btnFill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.btnFill.Location = new System.Drawing.Point(586, 243);
            this.btnFill.Name = "btnFill";
            this.btnFill.Size = new System.Drawing.Size(152, 28);
            this.btnFill.TabIndex = 11;
            this.btnFill.Text = "Fill list...";
            this.btnFill.UseVisualStyleBackColor = true;
            this.btnFill.Visible = false;
            this.btnFill.Click += new System.EventHandler(this.btnFill_Click);
            // 
            // lblList
            // 
            this.lblList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.lblList.AutoSize = true;
            this.lblList.Location = new System.Drawing.Point(583, 127);
            this.lblList.Name = "lblList";
            this.lblList.Size = new System.Drawing.Size(81, 13);
            this.lblList.TabIndex = 6;
            this.lblList.Text = "List Contents";
            this.lblList.Visible = false;
            // 
            // optProc
            // 
            this.optProc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.optProc.Location = new System.Drawing.Point(586, 189);
            this.optProc.Name = "optProc";
            this.optProc.Size = new System.Drawing.Size(163, 17);
            this.optProc.TabIndex = 9;
            this.optProc.Text = "[Proc]";
            this.optProc.UseVisualStyleBackColor = true;
            this.optProc.Visible = false;
            this.optProc.CheckedChanged += new System.EventHandler(this.listChanged);
            // 
            // optPN
            // 
            this.optPN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.optPN.Checked = true;
            this.optPN.Location = new System.Drawing.Point(586, 143);
            this.optPN.Name = "optPN";
            this.optPN.Size = new System.Drawing.Size(163, 17);
            this.optPN.TabIndex = 7;
            this.optPN.TabStop = true;
            this.optPN.Text = "[PN]";
            this.optPN.UseVisualStyleBackColor = true;
            this.optPN.Visible = false;
            this.optPN.CheckedChanged += new System.EventHandler(this.listChanged);
            // 
            // tabChart
            // 
            this.tabChart.Controls.Add(this.lblSingleMult);
            this.tabChart.Controls.Add(this.lstSingleMult);
            this.tabChart.Controls.Add(this.lblMult);
            this.tabChart.Controls.Add(this.lstMult);
            this.tabChart.Controls.Add(this.lblSingle);
            this.tabChart.Controls.Add(this.btnClear);
            this.tabChart.Controls.Add(this.lstSingle);
            this.tabChart.Location = new System.Drawing.Point(4, 22);
            this.tabChart.Name = "tabChart";
            this.tabChart.Padding = new System.Windows.Forms.Padding(3);
            this.tabChart.Size = new System.Drawing.Size(758, 403);
            this.tabChart.TabIndex = 1;
            this.tabChart.Text = "Charts";
            this.tabChart.UseVisualStyleBackColor = true;
            // 
            // lblSingleMult
            // 
            this.lblSingleMult.AutoSize = true;
            this.lblSingleMult.Location = new System.Drawing.Point(351, 14);
            this.lblSingleMult.Name = "lblSingleMult";
            this.lblSingleMult.Size = new System.Drawing.Size(195, 13);
            this.lblSingleMult.TabIndex = 6;
            this.lblSingleMult.Text = "One window for all (one retrieval)";
            // 
            // lstSingleMult
            // 
            this.lstSingleMult.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lstSingleMult.FormattingEnabled = true;
            this.lstSingleMult.Location = new System.Drawing.Point(354, 30);
            this.lstSingleMult.Name = "lstSingleMult";
            this.lstSingleMult.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstSingleMult.Size = new System.Drawing.Size(229, 108);
            this.lstSingleMult.TabIndex = 5;
            // 
            // lblMult
            // 
            this.lblMult.AutoSize = true;
            this.lblMult.Location = new System.Drawing.Point(351, 157);
            this.lblMult.Name = "lblMult";
            this.lblMult.Size = new System.Drawing.Size(223, 13);
            this.lblMult.TabIndex = 4;
            this.lblMult.Text = "One window for all (multiple retrievals)";
            // 
            // lstMult
            // 
            this.lstMult.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lstMult.FormattingEnabled = true;
            this.lstMult.Location = new System.Drawing.Point(354, 173);
            this.lstMult.Name = "lstMult";
            this.lstMult.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstMult.Size = new System.Drawing.Size(229, 108);
            this.lstMult.TabIndex = 3;
            // 
            // lblSingle
            // 
            this.lblSingle.AutoSize = true;
            this.lblSingle.Location = new System.Drawing.Point(17, 14);
            this.lblSingle.Name = "lblSingle";
            this.lblSingle.Size = new System.Drawing.Size(127, 13);
            this.lblSingle.TabIndex = 2;
            this.lblSingle.Text = "One window for each";
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(263, 135);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 28);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lstSingle
            // 
            this.lstSingle.FormattingEnabled = true;
            this.lstSingle.Location = new System.Drawing.Point(17, 30);
            this.lstSingle.Name = "lstSingle";
            this.lstSingle.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstSingle.Size = new System.Drawing.Size(229, 251);
            this.lstSingle.TabIndex = 0;
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.settingsSplitter);
            this.tabSettings.Controls.Add(this.panel1);
            this.tabSettings.Controls.Add(this.lblBreadcrumb);
            this.tabSettings.Location = new System.Drawing.Point(4, 22);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabSettings.Size = new System.Drawing.Size(758, 403);
            this.tabSettings.TabIndex = 2;
            this.tabSettings.Text = "Settings";
            this.tabSettings.UseVisualStyleBackColor = true;
            // 
            // settingsSplitter
            // 
            this.settingsSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsSplitter.Location = new System.Drawing.Point(3, 3);
            this.settingsSplitter.Name = "settingsSplitter";
            // 
            // settingsSplitter.Panel1
            // 
            this.settingsSplitter.Panel1.Controls.Add(this.tvSettings);
            // 
            // settingsSplitter.Panel2
            // 
            this.settingsSplitter.Panel2.Controls.Add(this.nodeSearcher);
            this.settingsSplitter.Panel2MinSize = 175;
            this.settingsSplitter.Size = new System.Drawing.Size(752, 356);
            this.settingsSplitter.SplitterDistance = 477;
            this.settingsSplitter.TabIndex = 11;
            // 
            // tvSettings
            // 
            this.tvSettings.BackColor = System.Drawing.SystemColors.Window;
            this.tvSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvSettings.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tvSettings.ItemHeight = 18;
            this.tvSettings.LineColor = System.Drawing.Color.Gray;
            this.tvSettings.Location = new System.Drawing.Point(0, 0);
            this.tvSettings.Name = "tvSettings";
            this.tvSettings.Size = new System.Drawing.Size(477, 356);
            this.tvSettings.TabIndex = 0;
            this.tvSettings.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSettings_AfterSelect);
            this.tvSettings.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSettings_NodeMouseClick);
            this.tvSettings.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSettings_NodeMouseDoubleClick);
            this.tvSettings.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvSettings_KeyPress);
            this.tvSettings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvSettings_MouseMove);
            // 
            // nodeSearcher
            // 
            this.nodeSearcher.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nodeSearcher.CaseSensitive = false;
            this.nodeSearcher.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nodeSearcher.IncludeRootNodes = false;
            this.nodeSearcher.LargeFont = false;
            this.nodeSearcher.Location = new System.Drawing.Point(0, 0);
            this.nodeSearcher.Name = "nodeSearcher";
            this.nodeSearcher.ResultLimit = 20;
            this.nodeSearcher.SearchText = "Search...";
            this.nodeSearcher.Size = new System.Drawing.Size(271, 356);
            this.nodeSearcher.TabIndex = 9;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnRestoreDefaults);
            this.panel1.Controls.Add(this.saveSkinBtn);
            this.panel1.Controls.Add(this.btnCollapse);
            this.panel1.Controls.Add(this.btnFont);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 359);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(752, 41);
            this.panel1.TabIndex = 10;
            // 
            // lblBreadcrumb
            // 
            this.lblBreadcrumb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBreadcrumb.AutoSize = true;
            this.lblBreadcrumb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBreadcrumb.Location = new System.Drawing.Point(7, 322);
            this.lblBreadcrumb.Name = "lblBreadcrumb";
            this.lblBreadcrumb.Size = new System.Drawing.Size(0, 13);
            this.lblBreadcrumb.TabIndex = 6;
            // 
            // tabSummary
            // 
            this.tabSummary.Controls.Add(this.dataGridSummary);
            this.tabSummary.Location = new System.Drawing.Point(4, 22);
            this.tabSummary.Name = "tabSummary";
            this.tabSummary.Padding = new System.Windows.Forms.Padding(3);
            this.tabSummary.Size = new System.Drawing.Size(758, 403);
            this.tabSummary.TabIndex = 4;
            this.tabSummary.Text = "Summary";
            this.tabSummary.UseVisualStyleBackColor = true;
            // 
            // dataGridSummary
            // 
            this.dataGridSummary.AllowUserToAddRows = false;
            this.dataGridSummary.AllowUserToDeleteRows = false;
            this.dataGridSummary.AllowUserToResizeRows = false;
            this.dataGridSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridSummary.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridSummary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridSummary.Location = new System.Drawing.Point(6, 6);
            this.dataGridSummary.Name = "dataGridSummary";
            this.dataGridSummary.RowHeadersVisible = false;
            this.dataGridSummary.Size = new System.Drawing.Size(743, 359);
            this.dataGridSummary.TabIndex = 0;
            // 
            // RetrDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(787, 496);
            this.Controls.Add(this.tabCntrl);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider.SetHelpKeyword(this, "4502");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 500);
            this.Name = "RetrDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Retrieval Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RetrDlg_FormClosing);
            this.Shown += new System.EventHandler(this.RetrDlg_Shown);
            this.SizeChanged += new System.EventHandler(this.RetrDlg_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RetrDlg_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RetrDlg_KeyUp);
            this.mnuPop.ResumeLayout(false);
            this.tabCntrl.ResumeLayout(false);
            this.tabPN.ResumeLayout(false);
            this.tabPN.PerformLayout();
            this.tabChart.ResumeLayout(false);
            this.tabChart.PerformLayout();
            this.tabSettings.ResumeLayout(false);
            this.tabSettings.PerformLayout();
            this.settingsSplitter.Panel1.ResumeLayout(false);
            this.settingsSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.settingsSplitter)).EndInit();
            this.settingsSplitter.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabSummary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSummary)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
