namespace JalleRio
{
    partial class VStdDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VStdDlg));
            this.masterTable = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.printBtn = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.shortrunGrp = new System.Windows.Forms.GroupBox();
            this.uncodedSRRdo = new System.Windows.Forms.RadioButton();
            this.standardSRRdo = new System.Windows.Forms.RadioButton();
            this.rangeSRRdo = new System.Windows.Forms.RadioButton();
            this.targetSRRdo = new System.Windows.Forms.RadioButton();
            this.addTraceChk = new System.Windows.Forms.CheckBox();
            this.measurementGrp = new System.Windows.Forms.GroupBox();
            this.systemLbl = new System.Windows.Forms.Label();
            this.metricRdo = new System.Windows.Forms.RadioButton();
            this.englishRdo = new System.Windows.Forms.RadioButton();
            this.unitCmbo = new System.Windows.Forms.ComboBox();
            this.unitLbl = new System.Windows.Forms.Label();
            this.rangeGrp = new System.Windows.Forms.GroupBox();
            this.rangeChtIcon = new JalleRio.IconDisplay();
            this.moveRngSRIcon = new JalleRio.IconDisplay();
            this.sigmaChtRdo = new System.Windows.Forms.RadioButton();
            this.movingRngeChtRdo = new System.Windows.Forms.RadioButton();
            this.rangeChtRdo = new System.Windows.Forms.RadioButton();
            this.miscGrpBox = new System.Windows.Forms.GroupBox();
            this.lowLimZeroChk = new System.Windows.Forms.CheckBox();
            this.subsizeBox = new System.Windows.Forms.NumericUpDown();
            this.subgroupLbl = new System.Windows.Forms.Label();
            this.numericGrp = new System.Windows.Forms.GroupBox();
            this.exponentUpDwn = new System.Windows.Forms.NumericUpDown();
            this.expNotationChk = new System.Windows.Forms.CheckBox();
            this.decimalBox = new System.Windows.Forms.NumericUpDown();
            this.decimalLbl = new System.Windows.Forms.Label();
            this.descriptionBox = new System.Windows.Forms.TextBox();
            this.descriptLbl = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.deConstIcon = new JalleRio.IconDisplay();
            this.dataentryBox = new System.Windows.Forms.TextBox();
            this.dataentryLbl = new System.Windows.Forms.Label();
            this.realtimeGrp = new System.Windows.Forms.GroupBox();
            this.checkallBtn = new System.Windows.Forms.Button();
            this.clearallBtn = new System.Windows.Forms.Button();
            this.realtimeBox = new System.Windows.Forms.CheckedListBox();
            this.monitorGrp = new System.Windows.Forms.GroupBox();
            this.alldataMonRdo = new System.Windows.Forms.RadioButton();
            this.withfailuresMonRdo = new System.Windows.Forms.RadioButton();
            this.withoutfailMonRdo = new System.Windows.Forms.RadioButton();
            this.neverMonRdo = new System.Windows.Forms.RadioButton();
            this.reasGrp = new System.Windows.Forms.GroupBox();
            this.reasIcon = new JalleRio.IconDisplay();
            this.lowerReasBox = new System.Windows.Forms.TextBox();
            this.upperReasBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dmsTable = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.usePNProcDMS = new System.Windows.Forms.CheckBox();
            this.dmsStdSelector = new JalleRio.StdSelectorControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dmsLbl = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.lblRT = new System.Windows.Forms.Label();
            this.lblT = new System.Windows.Forms.Label();
            this.lblRUG = new System.Windows.Forms.Label();
            this.lblRLG = new System.Windows.Forms.Label();
            this.lineRUG = new System.Windows.Forms.Label();
            this.lineRLG = new System.Windows.Forms.Label();
            this.lineRN = new System.Windows.Forms.Label();
            this.lineLG = new System.Windows.Forms.Label();
            this.lineLS = new System.Windows.Forms.Label();
            this.lineLI = new System.Windows.Forms.Label();
            this.lineN = new System.Windows.Forms.Label();
            this.lineUI = new System.Windows.Forms.Label();
            this.lineUS = new System.Windows.Forms.Label();
            this.lineUG = new System.Windows.Forms.Label();
            this.lblLI = new System.Windows.Forms.Label();
            this.lblUI = new System.Windows.Forms.Label();
            this.lblLS = new System.Windows.Forms.Label();
            this.lblUS = new System.Windows.Forms.Label();
            this.lblLG = new System.Windows.Forms.Label();
            this.lblUG = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.limitRGrp = new System.Windows.Forms.GroupBox();
            this.rangeGateIcon = new JalleRio.IconDisplay();
            this.targetRIcon = new JalleRio.IconDisplay();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.targetRBox = new System.Windows.Forms.TextBox();
            this.targetRLbl = new System.Windows.Forms.Label();
            this.lowerRangeGateBox = new System.Windows.Forms.TextBox();
            this.upperRangeGateBox = new System.Windows.Forms.TextBox();
            this.rangeGateLbl = new System.Windows.Forms.Label();
            this.limitXGrp = new System.Windows.Forms.GroupBox();
            this.targetXIcon = new JalleRio.IconDisplay();
            this.gateIcon = new JalleRio.IconDisplay();
            this.indLimIcon = new JalleRio.IconDisplay();
            this.specIcon = new JalleRio.IconDisplay();
            this.indLimLbl = new System.Windows.Forms.Label();
            this.specLbl = new System.Windows.Forms.Label();
            this.gateLbl = new System.Windows.Forms.Label();
            this.upperSpecBox = new System.Windows.Forms.TextBox();
            this.lowerSpecBox = new System.Windows.Forms.TextBox();
            this.upperIndLimBox = new System.Windows.Forms.TextBox();
            this.targetXBox = new System.Windows.Forms.TextBox();
            this.targetXLbl = new System.Windows.Forms.Label();
            this.lowerGateBox = new System.Windows.Forms.TextBox();
            this.lowerIndLimBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.upperGateBox = new System.Windows.Forms.TextBox();
            this.picXLines = new System.Windows.Forms.PictureBox();
            this.picRLines = new System.Windows.Forms.PictureBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.rangeScaleGrp = new System.Windows.Forms.GroupBox();
            this.rScaleIcon = new JalleRio.IconDisplay();
            this.rScaleHigh = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.xbarScaleGrp = new System.Windows.Forms.GroupBox();
            this.xScaleIcon = new JalleRio.IconDisplay();
            this.setIntervalBtn = new System.Windows.Forms.Button();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.xScaleHighBox = new System.Windows.Forms.TextBox();
            this.xScaleLowBox = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.scaleLbl2 = new System.Windows.Forms.Label();
            this.scaleLbl1 = new System.Windows.Forms.Label();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.var4Box = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.var3Box = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.var2Box = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.var1Box = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.tabPageAudit = new System.Windows.Forms.TabPage();
            this.dbgView = new System.Windows.Forms.DataGridView();
            this.masterTable.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.shortrunGrp.SuspendLayout();
            this.measurementGrp.SuspendLayout();
            this.rangeGrp.SuspendLayout();
            this.miscGrpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subsizeBox)).BeginInit();
            this.numericGrp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exponentUpDwn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalBox)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.realtimeGrp.SuspendLayout();
            this.monitorGrp.SuspendLayout();
            this.reasGrp.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.dmsTable.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.limitRGrp.SuspendLayout();
            this.limitXGrp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picXLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRLines)).BeginInit();
            this.tabPage6.SuspendLayout();
            this.rangeScaleGrp.SuspendLayout();
            this.xbarScaleGrp.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tabPageAudit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbgView)).BeginInit();
            this.SuspendLayout();
            // 
            // masterTable
            // 
            this.masterTable.ColumnCount = 1;
            this.masterTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.masterTable.Controls.Add(this.panel3, 0, 1);
            this.masterTable.Controls.Add(this.tabControl1, 0, 0);
            this.masterTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.masterTable.Location = new System.Drawing.Point(0, 0);
            this.masterTable.Name = "masterTable";
            this.masterTable.RowCount = 2;
            this.masterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.masterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            this.masterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.masterTable.Size = new System.Drawing.Size(675, 464);
            this.masterTable.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cancelBtn);
            this.panel3.Controls.Add(this.okBtn);
            this.panel3.Controls.Add(this.printBtn);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 408);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(669, 53);
            this.panel3.TabIndex = 2;
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(469, 3);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(111, 42);
            this.cancelBtn.TabIndex = 10;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(70, 3);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(111, 42);
            this.okBtn.TabIndex = 8;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // printBtn
            // 
            this.printBtn.Location = new System.Drawing.Point(268, 3);
            this.printBtn.Name = "printBtn";
            this.printBtn.Size = new System.Drawing.Size(111, 42);
            this.printBtn.TabIndex = 9;
            this.printBtn.Text = "Copy To Clipboard";
            this.printBtn.UseVisualStyleBackColor = true;
            this.printBtn.Click += new System.EventHandler(this.printBtn_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Controls.Add(this.tabPageAudit);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(669, 399);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.TabStop = false;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.shortrunGrp);
            this.tabPage1.Controls.Add(this.addTraceChk);
            this.tabPage1.Controls.Add(this.measurementGrp);
            this.tabPage1.Controls.Add(this.rangeGrp);
            this.tabPage1.Controls.Add(this.miscGrpBox);
            this.tabPage1.Controls.Add(this.numericGrp);
            this.tabPage1.Controls.Add(this.descriptionBox);
            this.tabPage1.Controls.Add(this.descriptLbl);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(661, 371);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // shortrunGrp
            // 
            this.shortrunGrp.Controls.Add(this.uncodedSRRdo);
            this.shortrunGrp.Controls.Add(this.standardSRRdo);
            this.shortrunGrp.Controls.Add(this.rangeSRRdo);
            this.shortrunGrp.Controls.Add(this.targetSRRdo);
            this.shortrunGrp.Location = new System.Drawing.Point(389, 208);
            this.shortrunGrp.Name = "shortrunGrp";
            this.shortrunGrp.Size = new System.Drawing.Size(257, 150);
            this.shortrunGrp.TabIndex = 6;
            this.shortrunGrp.TabStop = false;
            this.shortrunGrp.Text = "Short Run method";
            // 
            // uncodedSRRdo
            // 
            this.uncodedSRRdo.AutoSize = true;
            this.uncodedSRRdo.Location = new System.Drawing.Point(19, 113);
            this.uncodedSRRdo.Name = "uncodedSRRdo";
            this.uncodedSRRdo.Size = new System.Drawing.Size(82, 19);
            this.uncodedSRRdo.TabIndex = 3;
            this.uncodedSRRdo.TabStop = true;
            this.uncodedSRRdo.Text = "Uncoded";
            this.uncodedSRRdo.UseVisualStyleBackColor = true;
            this.uncodedSRRdo.Click += new System.EventHandler(this.srRdo_Click);
            // 
            // standardSRRdo
            // 
            this.standardSRRdo.AutoSize = true;
            this.standardSRRdo.Location = new System.Drawing.Point(19, 88);
            this.standardSRRdo.Name = "standardSRRdo";
            this.standardSRRdo.Size = new System.Drawing.Size(110, 19);
            this.standardSRRdo.TabIndex = 2;
            this.standardSRRdo.TabStop = true;
            this.standardSRRdo.Text = "Standardized";
            this.standardSRRdo.UseVisualStyleBackColor = true;
            this.standardSRRdo.Click += new System.EventHandler(this.srRdo_Click);
            // 
            // rangeSRRdo
            // 
            this.rangeSRRdo.AutoSize = true;
            this.rangeSRRdo.Location = new System.Drawing.Point(19, 60);
            this.rangeSRRdo.Name = "rangeSRRdo";
            this.rangeSRRdo.Size = new System.Drawing.Size(143, 19);
            this.rangeSRRdo.TabIndex = 1;
            this.rangeSRRdo.TabStop = true;
            this.rangeSRRdo.Text = "Range / Short Run";
            this.rangeSRRdo.UseVisualStyleBackColor = true;
            this.rangeSRRdo.Click += new System.EventHandler(this.srRdo_Click);
            // 
            // targetSRRdo
            // 
            this.targetSRRdo.AutoSize = true;
            this.targetSRRdo.Location = new System.Drawing.Point(19, 31);
            this.targetSRRdo.Name = "targetSRRdo";
            this.targetSRRdo.Size = new System.Drawing.Size(132, 19);
            this.targetSRRdo.TabIndex = 0;
            this.targetSRRdo.TabStop = true;
            this.targetSRRdo.Text = "Target / Nominal";
            this.targetSRRdo.UseVisualStyleBackColor = true;
            this.targetSRRdo.Click += new System.EventHandler(this.srRdo_Click);
            // 
            // addTraceChk
            // 
            this.addTraceChk.AutoSize = true;
            this.addTraceChk.Location = new System.Drawing.Point(454, 24);
            this.addTraceChk.Name = "addTraceChk";
            this.addTraceChk.Size = new System.Drawing.Size(163, 19);
            this.addTraceChk.TabIndex = 2;
            this.addTraceChk.Text = "Add to traceability list";
            this.addTraceChk.UseVisualStyleBackColor = true;
            // 
            // measurementGrp
            // 
            this.measurementGrp.Controls.Add(this.systemLbl);
            this.measurementGrp.Controls.Add(this.metricRdo);
            this.measurementGrp.Controls.Add(this.englishRdo);
            this.measurementGrp.Controls.Add(this.unitCmbo);
            this.measurementGrp.Controls.Add(this.unitLbl);
            this.measurementGrp.Location = new System.Drawing.Point(388, 209);
            this.measurementGrp.Name = "measurementGrp";
            this.measurementGrp.Size = new System.Drawing.Size(257, 150);
            this.measurementGrp.TabIndex = 7;
            this.measurementGrp.TabStop = false;
            this.measurementGrp.Text = "Measurement";
            // 
            // systemLbl
            // 
            this.systemLbl.AutoSize = true;
            this.systemLbl.Location = new System.Drawing.Point(16, 87);
            this.systemLbl.Name = "systemLbl";
            this.systemLbl.Size = new System.Drawing.Size(53, 15);
            this.systemLbl.TabIndex = 4;
            this.systemLbl.Text = "System";
            // 
            // metricRdo
            // 
            this.metricRdo.AutoSize = true;
            this.metricRdo.Location = new System.Drawing.Point(91, 113);
            this.metricRdo.Name = "metricRdo";
            this.metricRdo.Size = new System.Drawing.Size(65, 19);
            this.metricRdo.TabIndex = 3;
            this.metricRdo.TabStop = true;
            this.metricRdo.Text = "Metric";
            this.metricRdo.UseVisualStyleBackColor = true;
            this.metricRdo.CheckedChanged += new System.EventHandler(this.measSystem_Changed);
            // 
            // englishRdo
            // 
            this.englishRdo.AutoSize = true;
            this.englishRdo.Checked = true;
            this.englishRdo.Location = new System.Drawing.Point(91, 85);
            this.englishRdo.Name = "englishRdo";
            this.englishRdo.Size = new System.Drawing.Size(138, 19);
            this.englishRdo.TabIndex = 2;
            this.englishRdo.TabStop = true;
            this.englishRdo.Text = "English / Imperial";
            this.englishRdo.UseVisualStyleBackColor = true;
            this.englishRdo.CheckedChanged += new System.EventHandler(this.measSystem_Changed);
            // 
            // unitCmbo
            // 
            this.unitCmbo.FormattingEnabled = true;
            this.unitCmbo.Location = new System.Drawing.Point(91, 31);
            this.unitCmbo.MaxLength = 10;
            this.unitCmbo.Name = "unitCmbo";
            this.unitCmbo.Size = new System.Drawing.Size(112, 23);
            this.unitCmbo.TabIndex = 1;
            this.unitCmbo.SelectedIndexChanged += new System.EventHandler(this.measUnit_Changed);
            this.unitCmbo.TextUpdate += new System.EventHandler(this.measUnit_Changed);
            // 
            // unitLbl
            // 
            this.unitLbl.AutoSize = true;
            this.unitLbl.Location = new System.Drawing.Point(36, 34);
            this.unitLbl.Name = "unitLbl";
            this.unitLbl.Size = new System.Drawing.Size(33, 15);
            this.unitLbl.TabIndex = 0;
            this.unitLbl.Text = "Unit";
            // 
            // rangeGrp
            // 
            this.rangeGrp.Controls.Add(this.rangeChtIcon);
            this.rangeGrp.Controls.Add(this.moveRngSRIcon);
            this.rangeGrp.Controls.Add(this.sigmaChtRdo);
            this.rangeGrp.Controls.Add(this.movingRngeChtRdo);
            this.rangeGrp.Controls.Add(this.rangeChtRdo);
            this.rangeGrp.Location = new System.Drawing.Point(388, 58);
            this.rangeGrp.Name = "rangeGrp";
            this.rangeGrp.Size = new System.Drawing.Size(257, 123);
            this.rangeGrp.TabIndex = 4;
            this.rangeGrp.TabStop = false;
            this.rangeGrp.Text = "Range chart mode";
            // 
            // rangeChtIcon
            // 
            this.rangeChtIcon.Location = new System.Drawing.Point(173, 27);
            this.rangeChtIcon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rangeChtIcon.Name = "rangeChtIcon";
            this.rangeChtIcon.Size = new System.Drawing.Size(23, 23);
            this.rangeChtIcon.TabIndex = 4;
            this.rangeChtIcon.Visible = false;
            // 
            // moveRngSRIcon
            // 
            this.moveRngSRIcon.Location = new System.Drawing.Point(173, 58);
            this.moveRngSRIcon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.moveRngSRIcon.Name = "moveRngSRIcon";
            this.moveRngSRIcon.Size = new System.Drawing.Size(23, 23);
            this.moveRngSRIcon.TabIndex = 3;
            this.moveRngSRIcon.Visible = false;
            // 
            // sigmaChtRdo
            // 
            this.sigmaChtRdo.AutoSize = true;
            this.sigmaChtRdo.Location = new System.Drawing.Point(28, 88);
            this.sigmaChtRdo.Name = "sigmaChtRdo";
            this.sigmaChtRdo.Size = new System.Drawing.Size(66, 19);
            this.sigmaChtRdo.TabIndex = 2;
            this.sigmaChtRdo.TabStop = true;
            this.sigmaChtRdo.Text = "Sigma";
            this.sigmaChtRdo.UseVisualStyleBackColor = true;
            this.sigmaChtRdo.CheckedChanged += new System.EventHandler(this.rangeCht_Changed);
            // 
            // movingRngeChtRdo
            // 
            this.movingRngeChtRdo.AutoSize = true;
            this.movingRngeChtRdo.Location = new System.Drawing.Point(28, 59);
            this.movingRngeChtRdo.Name = "movingRngeChtRdo";
            this.movingRngeChtRdo.Size = new System.Drawing.Size(117, 19);
            this.movingRngeChtRdo.TabIndex = 1;
            this.movingRngeChtRdo.TabStop = true;
            this.movingRngeChtRdo.Text = "Moving Range";
            this.movingRngeChtRdo.UseVisualStyleBackColor = true;
            this.movingRngeChtRdo.CheckedChanged += new System.EventHandler(this.rangeCht_Changed);
            // 
            // rangeChtRdo
            // 
            this.rangeChtRdo.AutoSize = true;
            this.rangeChtRdo.Location = new System.Drawing.Point(28, 27);
            this.rangeChtRdo.Name = "rangeChtRdo";
            this.rangeChtRdo.Size = new System.Drawing.Size(67, 19);
            this.rangeChtRdo.TabIndex = 0;
            this.rangeChtRdo.TabStop = true;
            this.rangeChtRdo.Text = "Range";
            this.rangeChtRdo.UseVisualStyleBackColor = true;
            this.rangeChtRdo.CheckedChanged += new System.EventHandler(this.rangeCht_Changed);
            // 
            // miscGrpBox
            // 
            this.miscGrpBox.Controls.Add(this.lowLimZeroChk);
            this.miscGrpBox.Controls.Add(this.subsizeBox);
            this.miscGrpBox.Controls.Add(this.subgroupLbl);
            this.miscGrpBox.Location = new System.Drawing.Point(20, 58);
            this.miscGrpBox.Name = "miscGrpBox";
            this.miscGrpBox.Size = new System.Drawing.Size(345, 123);
            this.miscGrpBox.TabIndex = 3;
            this.miscGrpBox.TabStop = false;
            // 
            // lowLimZeroChk
            // 
            this.lowLimZeroChk.Location = new System.Drawing.Point(70, 68);
            this.lowLimZeroChk.Name = "lowLimZeroChk";
            this.lowLimZeroChk.Size = new System.Drawing.Size(230, 39);
            this.lowLimZeroChk.TabIndex = 4;
            this.lowLimZeroChk.Text = "Lower Control limit cannot be less than zero";
            this.lowLimZeroChk.UseVisualStyleBackColor = true;
            this.lowLimZeroChk.CheckedChanged += new System.EventHandler(this.lowLimZeroChk_CheckedChanged);
            // 
            // subsizeBox
            // 
            this.subsizeBox.Location = new System.Drawing.Point(257, 30);
            this.subsizeBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.subsizeBox.Name = "subsizeBox";
            this.subsizeBox.Size = new System.Drawing.Size(43, 21);
            this.subsizeBox.TabIndex = 3;
            this.subsizeBox.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.subsizeBox.ValueChanged += new System.EventHandler(this.subsizeBox_ValueChanged);
            this.subsizeBox.Validating += new System.ComponentModel.CancelEventHandler(this.numericBox_Validating);
            // 
            // subgroupLbl
            // 
            this.subgroupLbl.AutoSize = true;
            this.subgroupLbl.Location = new System.Drawing.Point(27, 32);
            this.subgroupLbl.Name = "subgroupLbl";
            this.subgroupLbl.Size = new System.Drawing.Size(101, 15);
            this.subgroupLbl.TabIndex = 3;
            this.subgroupLbl.Text = "Subgroup Size";
            // 
            // numericGrp
            // 
            this.numericGrp.Controls.Add(this.exponentUpDwn);
            this.numericGrp.Controls.Add(this.expNotationChk);
            this.numericGrp.Controls.Add(this.decimalBox);
            this.numericGrp.Controls.Add(this.decimalLbl);
            this.numericGrp.Location = new System.Drawing.Point(20, 209);
            this.numericGrp.Name = "numericGrp";
            this.numericGrp.Size = new System.Drawing.Size(345, 150);
            this.numericGrp.TabIndex = 5;
            this.numericGrp.TabStop = false;
            this.numericGrp.Text = "Numeric Display";
            // 
            // exponentUpDwn
            // 
            this.exponentUpDwn.Location = new System.Drawing.Point(257, 82);
            this.exponentUpDwn.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.exponentUpDwn.Name = "exponentUpDwn";
            this.exponentUpDwn.Size = new System.Drawing.Size(52, 21);
            this.exponentUpDwn.TabIndex = 2;
            this.exponentUpDwn.ValueChanged += new System.EventHandler(this.numericCntrls_Changed);
            this.exponentUpDwn.Validating += new System.ComponentModel.CancelEventHandler(this.numericBox_Validating);
            // 
            // expNotationChk
            // 
            this.expNotationChk.AutoSize = true;
            this.expNotationChk.Location = new System.Drawing.Point(30, 83);
            this.expNotationChk.Name = "expNotationChk";
            this.expNotationChk.Size = new System.Drawing.Size(186, 19);
            this.expNotationChk.TabIndex = 1;
            this.expNotationChk.Text = "Use exponential notation";
            this.expNotationChk.UseVisualStyleBackColor = true;
            this.expNotationChk.CheckedChanged += new System.EventHandler(this.numericCntrls_Changed);
            // 
            // decimalBox
            // 
            this.decimalBox.Location = new System.Drawing.Point(257, 32);
            this.decimalBox.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.decimalBox.Name = "decimalBox";
            this.decimalBox.Size = new System.Drawing.Size(52, 21);
            this.decimalBox.TabIndex = 0;
            this.decimalBox.ValueChanged += new System.EventHandler(this.numericCntrls_Changed);
            this.decimalBox.Validating += new System.ComponentModel.CancelEventHandler(this.numericBox_Validating);
            // 
            // decimalLbl
            // 
            this.decimalLbl.AutoSize = true;
            this.decimalLbl.Location = new System.Drawing.Point(27, 34);
            this.decimalLbl.Name = "decimalLbl";
            this.decimalLbl.Size = new System.Drawing.Size(134, 15);
            this.decimalLbl.TabIndex = 0;
            this.decimalLbl.Text = "# of Decimal places";
            // 
            // descriptionBox
            // 
            this.descriptionBox.Location = new System.Drawing.Point(103, 22);
            this.descriptionBox.Name = "descriptionBox";
            this.descriptionBox.Size = new System.Drawing.Size(297, 21);
            this.descriptionBox.TabIndex = 1;
            this.descriptionBox.TextChanged += new System.EventHandler(this.descriptionBox_TextChanged);
            // 
            // descriptLbl
            // 
            this.descriptLbl.AutoSize = true;
            this.descriptLbl.Location = new System.Drawing.Point(17, 28);
            this.descriptLbl.Name = "descriptLbl";
            this.descriptLbl.Size = new System.Drawing.Size(80, 15);
            this.descriptLbl.TabIndex = 1;
            this.descriptLbl.Text = "Description";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.deConstIcon);
            this.tabPage2.Controls.Add(this.dataentryBox);
            this.tabPage2.Controls.Add(this.dataentryLbl);
            this.tabPage2.Controls.Add(this.realtimeGrp);
            this.tabPage2.Controls.Add(this.monitorGrp);
            this.tabPage2.Controls.Add(this.reasGrp);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(661, 371);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Data Entry";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // deConstIcon
            // 
            this.deConstIcon.Location = new System.Drawing.Point(567, 28);
            this.deConstIcon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.deConstIcon.Name = "deConstIcon";
            this.deConstIcon.Size = new System.Drawing.Size(25, 25);
            this.deConstIcon.TabIndex = 5;
            this.deConstIcon.Visible = false;
            // 
            // dataentryBox
            // 
            this.dataentryBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.dataentryBox.Location = new System.Drawing.Point(460, 30);
            this.dataentryBox.MaxLength = 10;
            this.dataentryBox.Name = "dataentryBox";
            this.dataentryBox.Size = new System.Drawing.Size(100, 21);
            this.dataentryBox.TabIndex = 2;
            this.dataentryBox.TextChanged += new System.EventHandler(this.dataentryBox_TextChanged);
            // 
            // dataentryLbl
            // 
            this.dataentryLbl.AutoSize = true;
            this.dataentryLbl.Location = new System.Drawing.Point(311, 33);
            this.dataentryLbl.Name = "dataentryLbl";
            this.dataentryLbl.Size = new System.Drawing.Size(130, 15);
            this.dataentryLbl.TabIndex = 3;
            this.dataentryLbl.Text = "Data entry constant";
            // 
            // realtimeGrp
            // 
            this.realtimeGrp.Controls.Add(this.checkallBtn);
            this.realtimeGrp.Controls.Add(this.clearallBtn);
            this.realtimeGrp.Controls.Add(this.realtimeBox);
            this.realtimeGrp.Location = new System.Drawing.Point(287, 70);
            this.realtimeGrp.Name = "realtimeGrp";
            this.realtimeGrp.Size = new System.Drawing.Size(351, 253);
            this.realtimeGrp.TabIndex = 3;
            this.realtimeGrp.TabStop = false;
            this.realtimeGrp.Text = "Real-time checks";
            // 
            // checkallBtn
            // 
            this.checkallBtn.Location = new System.Drawing.Point(40, 206);
            this.checkallBtn.Name = "checkallBtn";
            this.checkallBtn.Size = new System.Drawing.Size(102, 36);
            this.checkallBtn.TabIndex = 3;
            this.checkallBtn.Text = "Check All";
            this.checkallBtn.UseVisualStyleBackColor = true;
            this.checkallBtn.Click += new System.EventHandler(this.checkallBtn_Click);
            // 
            // clearallBtn
            // 
            this.clearallBtn.Location = new System.Drawing.Point(201, 206);
            this.clearallBtn.Name = "clearallBtn";
            this.clearallBtn.Size = new System.Drawing.Size(102, 36);
            this.clearallBtn.TabIndex = 4;
            this.clearallBtn.Text = "Clear All";
            this.clearallBtn.UseVisualStyleBackColor = true;
            this.clearallBtn.Click += new System.EventHandler(this.clearallBtn_Click);
            // 
            // realtimeBox
            // 
            this.realtimeBox.FormattingEnabled = true;
            this.realtimeBox.Items.AddRange(new object[] {
            "X-bar above Control",
            "X-bar below Control",
            "Range above Control",
            "Range below Control",
            "X-bar above Gate",
            "X-bar below Gate",
            "Range above Gate",
            "Range below Gate",
            "X above Spec",
            "X below Spec",
            "X above Ind. Limit",
            "X below Ind. Limit",
            "X-bar run above mean",
            "X-bar run below mean",
            "Range run above R-bar",
            "Range run below R-bar",
            "X-bar trend increasing",
            "X-bar trend decreasing",
            "Range trend increasing",
            "Range trend decreasing",
            "2 of 3 above 2SD",
            "2 of 3 below 2SD",
            "4 of 5 above 2SD",
            "4 of 5 below 2SD",
            "CuSum failure above",
            "CuSum failure below"});
            this.realtimeBox.Location = new System.Drawing.Point(27, 28);
            this.realtimeBox.Name = "realtimeBox";
            this.realtimeBox.Size = new System.Drawing.Size(303, 164);
            this.realtimeBox.TabIndex = 0;
            this.realtimeBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.realtimeBox_ItemCheck);
            // 
            // monitorGrp
            // 
            this.monitorGrp.Controls.Add(this.alldataMonRdo);
            this.monitorGrp.Controls.Add(this.withfailuresMonRdo);
            this.monitorGrp.Controls.Add(this.withoutfailMonRdo);
            this.monitorGrp.Controls.Add(this.neverMonRdo);
            this.monitorGrp.Location = new System.Drawing.Point(26, 181);
            this.monitorGrp.Name = "monitorGrp";
            this.monitorGrp.Size = new System.Drawing.Size(245, 142);
            this.monitorGrp.TabIndex = 1;
            this.monitorGrp.TabStop = false;
            this.monitorGrp.Text = "Write to Monitor tables";
            // 
            // alldataMonRdo
            // 
            this.alldataMonRdo.AutoSize = true;
            this.alldataMonRdo.Location = new System.Drawing.Point(27, 107);
            this.alldataMonRdo.Name = "alldataMonRdo";
            this.alldataMonRdo.Size = new System.Drawing.Size(98, 19);
            this.alldataMonRdo.TabIndex = 3;
            this.alldataMonRdo.TabStop = true;
            this.alldataMonRdo.Text = "For all data";
            this.alldataMonRdo.UseVisualStyleBackColor = true;
            this.alldataMonRdo.CheckedChanged += new System.EventHandler(this.monitor_Changed);
            // 
            // withfailuresMonRdo
            // 
            this.withfailuresMonRdo.AutoSize = true;
            this.withfailuresMonRdo.Location = new System.Drawing.Point(27, 82);
            this.withfailuresMonRdo.Name = "withfailuresMonRdo";
            this.withfailuresMonRdo.Size = new System.Drawing.Size(160, 19);
            this.withfailuresMonRdo.TabIndex = 2;
            this.withfailuresMonRdo.TabStop = true;
            this.withfailuresMonRdo.Text = "For real-time failures";
            this.withfailuresMonRdo.UseVisualStyleBackColor = true;
            this.withfailuresMonRdo.CheckedChanged += new System.EventHandler(this.monitor_Changed);
            // 
            // withoutfailMonRdo
            // 
            this.withoutfailMonRdo.AutoSize = true;
            this.withoutfailMonRdo.Location = new System.Drawing.Point(27, 55);
            this.withoutfailMonRdo.Name = "withoutfailMonRdo";
            this.withoutfailMonRdo.Size = new System.Drawing.Size(157, 19);
            this.withoutfailMonRdo.TabIndex = 1;
            this.withoutfailMonRdo.TabStop = true;
            this.withoutfailMonRdo.Text = "Data without failures";
            this.withoutfailMonRdo.UseVisualStyleBackColor = true;
            this.withoutfailMonRdo.CheckedChanged += new System.EventHandler(this.monitor_Changed);
            // 
            // neverMonRdo
            // 
            this.neverMonRdo.AutoSize = true;
            this.neverMonRdo.Location = new System.Drawing.Point(27, 30);
            this.neverMonRdo.Name = "neverMonRdo";
            this.neverMonRdo.Size = new System.Drawing.Size(62, 19);
            this.neverMonRdo.TabIndex = 0;
            this.neverMonRdo.TabStop = true;
            this.neverMonRdo.Text = "Never";
            this.neverMonRdo.UseVisualStyleBackColor = true;
            this.neverMonRdo.CheckedChanged += new System.EventHandler(this.monitor_Changed);
            // 
            // reasGrp
            // 
            this.reasGrp.Controls.Add(this.reasIcon);
            this.reasGrp.Controls.Add(this.lowerReasBox);
            this.reasGrp.Controls.Add(this.upperReasBox);
            this.reasGrp.Controls.Add(this.label8);
            this.reasGrp.Controls.Add(this.label7);
            this.reasGrp.Location = new System.Drawing.Point(26, 30);
            this.reasGrp.Name = "reasGrp";
            this.reasGrp.Size = new System.Drawing.Size(245, 112);
            this.reasGrp.TabIndex = 0;
            this.reasGrp.TabStop = false;
            this.reasGrp.Text = "Reasonable Limit";
            // 
            // reasIcon
            // 
            this.reasIcon.Location = new System.Drawing.Point(210, 46);
            this.reasIcon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.reasIcon.Name = "reasIcon";
            this.reasIcon.Size = new System.Drawing.Size(25, 25);
            this.reasIcon.TabIndex = 6;
            this.reasIcon.Visible = false;
            // 
            // lowerReasBox
            // 
            this.lowerReasBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.lowerReasBox.Location = new System.Drawing.Point(102, 67);
            this.lowerReasBox.Name = "lowerReasBox";
            this.lowerReasBox.Size = new System.Drawing.Size(100, 21);
            this.lowerReasBox.TabIndex = 3;
            this.lowerReasBox.TextChanged += new System.EventHandler(this.reasLimChanged);
            // 
            // upperReasBox
            // 
            this.upperReasBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.upperReasBox.Location = new System.Drawing.Point(102, 30);
            this.upperReasBox.Name = "upperReasBox";
            this.upperReasBox.Size = new System.Drawing.Size(100, 21);
            this.upperReasBox.TabIndex = 2;
            this.upperReasBox.TextChanged += new System.EventHandler(this.reasLimChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(24, 70);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(46, 15);
            this.label8.TabIndex = 1;
            this.label8.Text = "Lower";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(24, 33);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(46, 15);
            this.label7.TabIndex = 0;
            this.label7.Text = "Upper";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dmsTable);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(661, 371);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "DMS Data Entry";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dmsTable
            // 
            this.dmsTable.ColumnCount = 1;
            this.dmsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dmsTable.Controls.Add(this.panel1, 0, 0);
            this.dmsTable.Controls.Add(this.dmsStdSelector, 0, 1);
            this.dmsTable.Controls.Add(this.panel2, 0, 2);
            this.dmsTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dmsTable.Location = new System.Drawing.Point(3, 3);
            this.dmsTable.Name = "dmsTable";
            this.dmsTable.RowCount = 3;
            this.dmsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.dmsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.dmsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.dmsTable.Size = new System.Drawing.Size(655, 365);
            this.dmsTable.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.usePNProcDMS);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(649, 39);
            this.panel1.TabIndex = 0;
            // 
            // usePNProcDMS
            // 
            this.usePNProcDMS.AutoSize = true;
            this.usePNProcDMS.Location = new System.Drawing.Point(102, 12);
            this.usePNProcDMS.Name = "usePNProcDMS";
            this.usePNProcDMS.Size = new System.Drawing.Size(353, 19);
            this.usePNProcDMS.TabIndex = 0;
            this.usePNProcDMS.Text = "Use selected [PN] and [Proc] for DMS formula entry";
            this.usePNProcDMS.UseVisualStyleBackColor = true;
            this.usePNProcDMS.CheckedChanged += new System.EventHandler(this.usePNProcDMS_CheckedChanged);
            // 
            // dmsStdSelector
            // 
            this.dmsStdSelector.Ado = null;
            this.dmsStdSelector.Cfg = null;
            this.dmsStdSelector.DefaultFullList = false;
            this.dmsStdSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dmsStdSelector.FillStdList = false;
            this.dmsStdSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dmsStdSelector.Location = new System.Drawing.Point(3, 48);
            this.dmsStdSelector.MultiSelect = false;
            this.dmsStdSelector.Name = "dmsStdSelector";
            this.dmsStdSelector.ReadOnly = false;
            this.dmsStdSelector.Size = new System.Drawing.Size(649, 154);
            this.dmsStdSelector.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dmsLbl);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 208);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(649, 154);
            this.panel2.TabIndex = 2;
            // 
            // dmsLbl
            // 
            this.dmsLbl.Location = new System.Drawing.Point(144, 53);
            this.dmsLbl.Name = "dmsLbl";
            this.dmsLbl.Size = new System.Drawing.Size(390, 51);
            this.dmsLbl.TabIndex = 0;
            this.dmsLbl.Text = "The [PN] and [Proc] can be automatically set for DMS data entry for this [Type] during an entry session. Please refer to the help file for more information.";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.lblRT);
            this.tabPage4.Controls.Add(this.lblT);
            this.tabPage4.Controls.Add(this.lblRUG);
            this.tabPage4.Controls.Add(this.lblRLG);
            this.tabPage4.Controls.Add(this.lineRUG);
            this.tabPage4.Controls.Add(this.lineRLG);
            this.tabPage4.Controls.Add(this.lineRN);
            this.tabPage4.Controls.Add(this.lineLG);
            this.tabPage4.Controls.Add(this.lineLS);
            this.tabPage4.Controls.Add(this.lineLI);
            this.tabPage4.Controls.Add(this.lineN);
            this.tabPage4.Controls.Add(this.lineUI);
            this.tabPage4.Controls.Add(this.lineUS);
            this.tabPage4.Controls.Add(this.lineUG);
            this.tabPage4.Controls.Add(this.lblLI);
            this.tabPage4.Controls.Add(this.lblUI);
            this.tabPage4.Controls.Add(this.lblLS);
            this.tabPage4.Controls.Add(this.lblUS);
            this.tabPage4.Controls.Add(this.lblLG);
            this.tabPage4.Controls.Add(this.lblUG);
            this.tabPage4.Controls.Add(this.label19);
            this.tabPage4.Controls.Add(this.label18);
            this.tabPage4.Controls.Add(this.limitRGrp);
            this.tabPage4.Controls.Add(this.limitXGrp);
            this.tabPage4.Controls.Add(this.picXLines);
            this.tabPage4.Controls.Add(this.picRLines);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(661, 371);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Limits";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // lblRT
            // 
            this.lblRT.AutoSize = true;
            this.lblRT.Location = new System.Drawing.Point(432, 289);
            this.lblRT.Name = "lblRT";
            this.lblRT.Size = new System.Drawing.Size(15, 15);
            this.lblRT.TabIndex = 45;
            this.lblRT.Text = "T";
            // 
            // lblT
            // 
            this.lblT.AutoSize = true;
            this.lblT.Location = new System.Drawing.Point(432, 112);
            this.lblT.Name = "lblT";
            this.lblT.Size = new System.Drawing.Size(15, 15);
            this.lblT.TabIndex = 44;
            this.lblT.Text = "T";
            // 
            // lblRUG
            // 
            this.lblRUG.AutoSize = true;
            this.lblRUG.Location = new System.Drawing.Point(433, 251);
            this.lblRUG.Name = "lblRUG";
            this.lblRUG.Size = new System.Drawing.Size(35, 15);
            this.lblRUG.TabIndex = 43;
            this.lblRUG.Text = "[UG]";
            // 
            // lblRLG
            // 
            this.lblRLG.AutoSize = true;
            this.lblRLG.Location = new System.Drawing.Point(433, 329);
            this.lblRLG.Name = "lblRLG";
            this.lblRLG.Size = new System.Drawing.Size(35, 15);
            this.lblRLG.TabIndex = 42;
            this.lblRLG.Text = "[UG]";
            // 
            // lineRUG
            // 
            this.lineRUG.BackColor = System.Drawing.Color.Black;
            this.lineRUG.Location = new System.Drawing.Point(381, 257);
            this.lineRUG.Name = "lineRUG";
            this.lineRUG.Size = new System.Drawing.Size(50, 2);
            this.lineRUG.TabIndex = 40;
            this.lineRUG.Text = "label11";
            // 
            // lineRLG
            // 
            this.lineRLG.BackColor = System.Drawing.Color.Black;
            this.lineRLG.Location = new System.Drawing.Point(381, 337);
            this.lineRLG.Name = "lineRLG";
            this.lineRLG.Size = new System.Drawing.Size(50, 2);
            this.lineRLG.TabIndex = 41;
            this.lineRLG.Text = "label11";
            // 
            // lineRN
            // 
            this.lineRN.BackColor = System.Drawing.Color.Black;
            this.lineRN.Location = new System.Drawing.Point(381, 296);
            this.lineRN.Name = "lineRN";
            this.lineRN.Size = new System.Drawing.Size(50, 2);
            this.lineRN.TabIndex = 39;
            this.lineRN.Text = "label11";
            // 
            // lineLG
            // 
            this.lineLG.BackColor = System.Drawing.Color.Black;
            this.lineLG.Location = new System.Drawing.Point(381, 201);
            this.lineLG.Name = "lineLG";
            this.lineLG.Size = new System.Drawing.Size(50, 2);
            this.lineLG.TabIndex = 34;
            this.lineLG.Text = "label4";
            // 
            // lineLS
            // 
            this.lineLS.BackColor = System.Drawing.Color.Black;
            this.lineLS.Location = new System.Drawing.Point(381, 183);
            this.lineLS.Name = "lineLS";
            this.lineLS.Size = new System.Drawing.Size(50, 2);
            this.lineLS.TabIndex = 35;
            this.lineLS.Text = "label5";
            // 
            // lineLI
            // 
            this.lineLI.BackColor = System.Drawing.Color.Black;
            this.lineLI.Location = new System.Drawing.Point(381, 162);
            this.lineLI.Name = "lineLI";
            this.lineLI.Size = new System.Drawing.Size(50, 2);
            this.lineLI.TabIndex = 36;
            this.lineLI.Text = "label6";
            // 
            // lineN
            // 
            this.lineN.BackColor = System.Drawing.Color.Black;
            this.lineN.Location = new System.Drawing.Point(381, 119);
            this.lineN.Name = "lineN";
            this.lineN.Size = new System.Drawing.Size(50, 2);
            this.lineN.TabIndex = 37;
            this.lineN.Text = "label11";
            // 
            // lineUI
            // 
            this.lineUI.BackColor = System.Drawing.Color.Black;
            this.lineUI.Location = new System.Drawing.Point(381, 71);
            this.lineUI.Name = "lineUI";
            this.lineUI.Size = new System.Drawing.Size(50, 2);
            this.lineUI.TabIndex = 33;
            this.lineUI.Text = "label3";
            // 
            // lineUS
            // 
            this.lineUS.BackColor = System.Drawing.Color.Black;
            this.lineUS.Location = new System.Drawing.Point(381, 50);
            this.lineUS.Name = "lineUS";
            this.lineUS.Size = new System.Drawing.Size(50, 2);
            this.lineUS.TabIndex = 32;
            this.lineUS.Text = "label2";
            // 
            // lineUG
            // 
            this.lineUG.BackColor = System.Drawing.Color.Black;
            this.lineUG.Location = new System.Drawing.Point(381, 34);
            this.lineUG.Name = "lineUG";
            this.lineUG.Size = new System.Drawing.Size(50, 2);
            this.lineUG.TabIndex = 31;
            this.lineUG.Text = "label1";
            // 
            // lblLI
            // 
            this.lblLI.AutoSize = true;
            this.lblLI.Location = new System.Drawing.Point(482, 162);
            this.lblLI.Name = "lblLI";
            this.lblLI.Size = new System.Drawing.Size(27, 15);
            this.lblLI.TabIndex = 28;
            this.lblLI.Text = "[LI]";
            // 
            // lblUI
            // 
            this.lblUI.AutoSize = true;
            this.lblUI.Location = new System.Drawing.Point(482, 58);
            this.lblUI.Name = "lblUI";
            this.lblUI.Size = new System.Drawing.Size(29, 15);
            this.lblUI.TabIndex = 27;
            this.lblUI.Text = "[UI]";
            // 
            // lblLS
            // 
            this.lblLS.AutoSize = true;
            this.lblLS.Location = new System.Drawing.Point(462, 177);
            this.lblLS.Name = "lblLS";
            this.lblLS.Size = new System.Drawing.Size(32, 15);
            this.lblLS.TabIndex = 26;
            this.lblLS.Text = "[LS]";
            // 
            // lblUS
            // 
            this.lblUS.AutoSize = true;
            this.lblUS.Location = new System.Drawing.Point(462, 38);
            this.lblUS.Name = "lblUS";
            this.lblUS.Size = new System.Drawing.Size(34, 15);
            this.lblUS.TabIndex = 25;
            this.lblUS.Text = "[US]";
            // 
            // lblLG
            // 
            this.lblLG.AutoSize = true;
            this.lblLG.Location = new System.Drawing.Point(433, 193);
            this.lblLG.Name = "lblLG";
            this.lblLG.Size = new System.Drawing.Size(33, 15);
            this.lblLG.TabIndex = 24;
            this.lblLG.Text = "[LG]";
            // 
            // lblUG
            // 
            this.lblUG.AutoSize = true;
            this.lblUG.Location = new System.Drawing.Point(433, 22);
            this.lblUG.Name = "lblUG";
            this.lblUG.Size = new System.Drawing.Size(35, 15);
            this.lblUG.TabIndex = 23;
            this.lblUG.Text = "[UG]";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(529, 32);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(130, 336);
            this.label19.TabIndex = 21;
            this.label19.Text = resources.GetString("label19.Text");
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(530, 9);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(58, 18);
            this.label18.TabIndex = 20;
            this.label18.Text = "Notes:";
            // 
            // limitRGrp
            // 
            this.limitRGrp.Controls.Add(this.rangeGateIcon);
            this.limitRGrp.Controls.Add(this.targetRIcon);
            this.limitRGrp.Controls.Add(this.label16);
            this.limitRGrp.Controls.Add(this.label17);
            this.limitRGrp.Controls.Add(this.targetRBox);
            this.limitRGrp.Controls.Add(this.targetRLbl);
            this.limitRGrp.Controls.Add(this.lowerRangeGateBox);
            this.limitRGrp.Controls.Add(this.upperRangeGateBox);
            this.limitRGrp.Controls.Add(this.rangeGateLbl);
            this.limitRGrp.Location = new System.Drawing.Point(6, 223);
            this.limitRGrp.Name = "limitRGrp";
            this.limitRGrp.Size = new System.Drawing.Size(369, 138);
            this.limitRGrp.TabIndex = 1;
            this.limitRGrp.TabStop = false;
            this.limitRGrp.Text = "Limit R";
            // 
            // rangeGateIcon
            // 
            this.rangeGateIcon.Location = new System.Drawing.Point(337, 96);
            this.rangeGateIcon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.rangeGateIcon.Name = "rangeGateIcon";
            this.rangeGateIcon.Size = new System.Drawing.Size(25, 25);
            this.rangeGateIcon.TabIndex = 21;
            this.rangeGateIcon.Visible = false;
            // 
            // targetRIcon
            // 
            this.targetRIcon.Location = new System.Drawing.Point(337, 28);
            this.targetRIcon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.targetRIcon.Name = "targetRIcon";
            this.targetRIcon.Size = new System.Drawing.Size(25, 25);
            this.targetRIcon.TabIndex = 20;
            this.targetRIcon.Visible = false;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(114, 71);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(46, 15);
            this.label16.TabIndex = 19;
            this.label16.Text = "Lower";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(249, 71);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(46, 15);
            this.label17.TabIndex = 18;
            this.label17.Text = "Upper";
            // 
            // targetRBox
            // 
            this.targetRBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.targetRBox.Location = new System.Drawing.Point(249, 31);
            this.targetRBox.Name = "targetRBox";
            this.targetRBox.Size = new System.Drawing.Size(80, 21);
            this.targetRBox.TabIndex = 0;
            this.targetRBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.targetRBox.Leave += new System.EventHandler(this.lsubDoR);
            // 
            // targetRLbl
            // 
            this.targetRLbl.AutoSize = true;
            this.targetRLbl.Location = new System.Drawing.Point(63, 34);
            this.targetRLbl.Name = "targetRLbl";
            this.targetRLbl.Size = new System.Drawing.Size(130, 15);
            this.targetRLbl.TabIndex = 16;
            this.targetRLbl.Text = "Target R (Nominal)";
            // 
            // lowerRangeGateBox
            // 
            this.lowerRangeGateBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.lowerRangeGateBox.Location = new System.Drawing.Point(114, 98);
            this.lowerRangeGateBox.Name = "lowerRangeGateBox";
            this.lowerRangeGateBox.Size = new System.Drawing.Size(80, 21);
            this.lowerRangeGateBox.TabIndex = 1;
            this.lowerRangeGateBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.lowerRangeGateBox.Leave += new System.EventHandler(this.lsubDoR);
            // 
            // upperRangeGateBox
            // 
            this.upperRangeGateBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.upperRangeGateBox.Location = new System.Drawing.Point(249, 98);
            this.upperRangeGateBox.Name = "upperRangeGateBox";
            this.upperRangeGateBox.Size = new System.Drawing.Size(80, 21);
            this.upperRangeGateBox.TabIndex = 2;
            this.upperRangeGateBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.upperRangeGateBox.Leave += new System.EventHandler(this.lsubDoR);
            // 
            // rangeGateLbl
            // 
            this.rangeGateLbl.AutoSize = true;
            this.rangeGateLbl.Location = new System.Drawing.Point(5, 101);
            this.rangeGateLbl.MaximumSize = new System.Drawing.Size(103, 30);
            this.rangeGateLbl.Name = "rangeGateLbl";
            this.rangeGateLbl.Size = new System.Drawing.Size(91, 15);
            this.rangeGateLbl.TabIndex = 13;
            this.rangeGateLbl.Text = "Range [Gate]";
            // 
            // limitXGrp
            // 
            this.limitXGrp.Controls.Add(this.targetXIcon);
            this.limitXGrp.Controls.Add(this.gateIcon);
            this.limitXGrp.Controls.Add(this.indLimIcon);
            this.limitXGrp.Controls.Add(this.specIcon);
            this.limitXGrp.Controls.Add(this.indLimLbl);
            this.limitXGrp.Controls.Add(this.specLbl);
            this.limitXGrp.Controls.Add(this.gateLbl);
            this.limitXGrp.Controls.Add(this.upperSpecBox);
            this.limitXGrp.Controls.Add(this.lowerSpecBox);
            this.limitXGrp.Controls.Add(this.upperIndLimBox);
            this.limitXGrp.Controls.Add(this.targetXBox);
            this.limitXGrp.Controls.Add(this.targetXLbl);
            this.limitXGrp.Controls.Add(this.lowerGateBox);
            this.limitXGrp.Controls.Add(this.lowerIndLimBox);
            this.limitXGrp.Controls.Add(this.label10);
            this.limitXGrp.Controls.Add(this.label9);
            this.limitXGrp.Controls.Add(this.upperGateBox);
            this.limitXGrp.Location = new System.Drawing.Point(6, 15);
            this.limitXGrp.Name = "limitXGrp";
            this.limitXGrp.Size = new System.Drawing.Size(369, 202);
            this.limitXGrp.TabIndex = 0;
            this.limitXGrp.TabStop = false;
            this.limitXGrp.Text = "Limit X";
            // 
            // targetXIcon
            // 
            this.targetXIcon.Location = new System.Drawing.Point(337, 19);
            this.targetXIcon.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.targetXIcon.Name = "targetXIcon";
            this.targetXIcon.Size = new System.Drawing.Size(25, 25);
            this.targetXIcon.TabIndex = 17;
            this.targetXIcon.Visible = false;
            // 
            // gateIcon
            // 
            this.gateIcon.Location = new System.Drawing.Point(337, 163);
            this.gateIcon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.gateIcon.Name = "gateIcon";
            this.gateIcon.Size = new System.Drawing.Size(25, 25);
            this.gateIcon.TabIndex = 16;
            this.gateIcon.Visible = false;
            // 
            // indLimIcon
            // 
            this.indLimIcon.Location = new System.Drawing.Point(337, 124);
            this.indLimIcon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.indLimIcon.Name = "indLimIcon";
            this.indLimIcon.Size = new System.Drawing.Size(25, 25);
            this.indLimIcon.TabIndex = 15;
            this.indLimIcon.Visible = false;
            // 
            // specIcon
            // 
            this.specIcon.Location = new System.Drawing.Point(337, 88);
            this.specIcon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.specIcon.Name = "specIcon";
            this.specIcon.Size = new System.Drawing.Size(25, 25);
            this.specIcon.TabIndex = 14;
            this.specIcon.Visible = false;
            // 
            // indLimLbl
            // 
            this.indLimLbl.AutoSize = true;
            this.indLimLbl.Location = new System.Drawing.Point(5, 129);
            this.indLimLbl.MaximumSize = new System.Drawing.Size(103, 30);
            this.indLimLbl.Name = "indLimLbl";
            this.indLimLbl.Size = new System.Drawing.Size(75, 15);
            this.indLimLbl.TabIndex = 3;
            this.indLimLbl.Text = "[Ind. Limit]";
            // 
            // specLbl
            // 
            this.specLbl.AutoSize = true;
            this.specLbl.Location = new System.Drawing.Point(5, 93);
            this.specLbl.MaximumSize = new System.Drawing.Size(103, 30);
            this.specLbl.Name = "specLbl";
            this.specLbl.Size = new System.Drawing.Size(47, 15);
            this.specLbl.TabIndex = 2;
            this.specLbl.Text = "[Spec]";
            // 
            // gateLbl
            // 
            this.gateLbl.AutoSize = true;
            this.gateLbl.Location = new System.Drawing.Point(5, 168);
            this.gateLbl.MaximumSize = new System.Drawing.Size(103, 30);
            this.gateLbl.Name = "gateLbl";
            this.gateLbl.Size = new System.Drawing.Size(45, 15);
            this.gateLbl.TabIndex = 4;
            this.gateLbl.Text = "[Gate]";
            // 
            // upperSpecBox
            // 
            this.upperSpecBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.upperSpecBox.Location = new System.Drawing.Point(249, 90);
            this.upperSpecBox.Name = "upperSpecBox";
            this.upperSpecBox.Size = new System.Drawing.Size(80, 21);
            this.upperSpecBox.TabIndex = 2;
            this.upperSpecBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.upperSpecBox.Leave += new System.EventHandler(this.lsubDoX);
            // 
            // lowerSpecBox
            // 
            this.lowerSpecBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.lowerSpecBox.Location = new System.Drawing.Point(114, 90);
            this.lowerSpecBox.Name = "lowerSpecBox";
            this.lowerSpecBox.Size = new System.Drawing.Size(80, 21);
            this.lowerSpecBox.TabIndex = 1;
            this.lowerSpecBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.lowerSpecBox.Leave += new System.EventHandler(this.lsubDoX);
            // 
            // upperIndLimBox
            // 
            this.upperIndLimBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.upperIndLimBox.Location = new System.Drawing.Point(249, 126);
            this.upperIndLimBox.Name = "upperIndLimBox";
            this.upperIndLimBox.Size = new System.Drawing.Size(80, 21);
            this.upperIndLimBox.TabIndex = 4;
            this.upperIndLimBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.upperIndLimBox.Leave += new System.EventHandler(this.lsubDoX);
            // 
            // targetXBox
            // 
            this.targetXBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.targetXBox.Location = new System.Drawing.Point(249, 20);
            this.targetXBox.Name = "targetXBox";
            this.targetXBox.Size = new System.Drawing.Size(80, 21);
            this.targetXBox.TabIndex = 0;
            this.targetXBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.targetXBox.Leave += new System.EventHandler(this.lsubDoX);
            // 
            // targetXLbl
            // 
            this.targetXLbl.AutoSize = true;
            this.targetXLbl.Location = new System.Drawing.Point(63, 23);
            this.targetXLbl.Name = "targetXLbl";
            this.targetXLbl.Size = new System.Drawing.Size(129, 15);
            this.targetXLbl.TabIndex = 5;
            this.targetXLbl.Text = "Target X (Nominal)";
            // 
            // lowerGateBox
            // 
            this.lowerGateBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.lowerGateBox.Location = new System.Drawing.Point(114, 165);
            this.lowerGateBox.Name = "lowerGateBox";
            this.lowerGateBox.Size = new System.Drawing.Size(80, 21);
            this.lowerGateBox.TabIndex = 5;
            this.lowerGateBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.lowerGateBox.Leave += new System.EventHandler(this.lsubDoX);
            // 
            // lowerIndLimBox
            // 
            this.lowerIndLimBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.lowerIndLimBox.Location = new System.Drawing.Point(114, 126);
            this.lowerIndLimBox.Name = "lowerIndLimBox";
            this.lowerIndLimBox.Size = new System.Drawing.Size(80, 21);
            this.lowerIndLimBox.TabIndex = 3;
            this.lowerIndLimBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.lowerIndLimBox.Leave += new System.EventHandler(this.lsubDoX);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(114, 58);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(46, 15);
            this.label10.TabIndex = 1;
            this.label10.Text = "Lower";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(249, 58);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(46, 15);
            this.label9.TabIndex = 0;
            this.label9.Text = "Upper";
            // 
            // upperGateBox
            // 
            this.upperGateBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.upperGateBox.Location = new System.Drawing.Point(249, 165);
            this.upperGateBox.Name = "upperGateBox";
            this.upperGateBox.Size = new System.Drawing.Size(80, 21);
            this.upperGateBox.TabIndex = 6;
            this.upperGateBox.TextChanged += new System.EventHandler(this.limitChanged);
            this.upperGateBox.Leave += new System.EventHandler(this.lsubDoX);
            // 
            // picXLines
            // 
            this.picXLines.BackColor = System.Drawing.Color.White;
            this.picXLines.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picXLines.Location = new System.Drawing.Point(381, 22);
            this.picXLines.Name = "picXLines";
            this.picXLines.Size = new System.Drawing.Size(50, 195);
            this.picXLines.TabIndex = 22;
            this.picXLines.TabStop = false;
            // 
            // picRLines
            // 
            this.picRLines.BackColor = System.Drawing.Color.White;
            this.picRLines.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picRLines.Location = new System.Drawing.Point(381, 230);
            this.picRLines.Name = "picRLines";
            this.picRLines.Size = new System.Drawing.Size(50, 131);
            this.picRLines.TabIndex = 38;
            this.picRLines.TabStop = false;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.rangeScaleGrp);
            this.tabPage6.Controls.Add(this.xbarScaleGrp);
            this.tabPage6.Controls.Add(this.label29);
            this.tabPage6.Controls.Add(this.scaleLbl2);
            this.tabPage6.Controls.Add(this.scaleLbl1);
            this.tabPage6.Location = new System.Drawing.Point(4, 24);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(661, 371);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Scaling";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // rangeScaleGrp
            // 
            this.rangeScaleGrp.Controls.Add(this.rScaleIcon);
            this.rangeScaleGrp.Controls.Add(this.rScaleHigh);
            this.rangeScaleGrp.Controls.Add(this.label32);
            this.rangeScaleGrp.Location = new System.Drawing.Point(86, 286);
            this.rangeScaleGrp.Name = "rangeScaleGrp";
            this.rangeScaleGrp.Size = new System.Drawing.Size(490, 66);
            this.rangeScaleGrp.TabIndex = 1;
            this.rangeScaleGrp.TabStop = false;
            this.rangeScaleGrp.Text = "Range Scaling";
            // 
            // rScaleIcon
            // 
            this.rScaleIcon.Location = new System.Drawing.Point(327, 29);
            this.rScaleIcon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rScaleIcon.Name = "rScaleIcon";
            this.rScaleIcon.Size = new System.Drawing.Size(23, 23);
            this.rScaleIcon.TabIndex = 10;
            this.rScaleIcon.Visible = false;
            // 
            // rScaleHigh
            // 
            this.rScaleHigh.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.rScaleHigh.Location = new System.Drawing.Point(219, 30);
            this.rScaleHigh.Name = "rScaleHigh";
            this.rScaleHigh.Size = new System.Drawing.Size(100, 21);
            this.rScaleHigh.TabIndex = 0;
            this.rScaleHigh.TextChanged += new System.EventHandler(this.scalingChanged);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(121, 33);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(84, 15);
            this.label32.TabIndex = 8;
            this.label32.Text = "Upper value";
            // 
            // xbarScaleGrp
            // 
            this.xbarScaleGrp.Controls.Add(this.xScaleIcon);
            this.xbarScaleGrp.Controls.Add(this.setIntervalBtn);
            this.xbarScaleGrp.Controls.Add(this.label30);
            this.xbarScaleGrp.Controls.Add(this.label31);
            this.xbarScaleGrp.Controls.Add(this.xScaleHighBox);
            this.xbarScaleGrp.Controls.Add(this.xScaleLowBox);
            this.xbarScaleGrp.Location = new System.Drawing.Point(86, 165);
            this.xbarScaleGrp.Name = "xbarScaleGrp";
            this.xbarScaleGrp.Size = new System.Drawing.Size(490, 102);
            this.xbarScaleGrp.TabIndex = 0;
            this.xbarScaleGrp.TabStop = false;
            this.xbarScaleGrp.Text = "X-bar and Performance Chart Scaling";
            // 
            // xScaleIcon
            // 
            this.xScaleIcon.Location = new System.Drawing.Point(296, 43);
            this.xScaleIcon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.xScaleIcon.Name = "xScaleIcon";
            this.xScaleIcon.Size = new System.Drawing.Size(23, 23);
            this.xScaleIcon.TabIndex = 8;
            this.xScaleIcon.Visible = false;
            // 
            // setIntervalBtn
            // 
            this.setIntervalBtn.Location = new System.Drawing.Point(343, 37);
            this.setIntervalBtn.Name = "setIntervalBtn";
            this.setIntervalBtn.Size = new System.Drawing.Size(111, 38);
            this.setIntervalBtn.TabIndex = 2;
            this.setIntervalBtn.Text = "Set Interval";
            this.setIntervalBtn.UseVisualStyleBackColor = true;
            this.setIntervalBtn.Click += new System.EventHandler(this.setIntervalBtn_Click);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(87, 30);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(84, 15);
            this.label30.TabIndex = 3;
            this.label30.Text = "Upper value";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(87, 66);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(84, 15);
            this.label31.TabIndex = 4;
            this.label31.Text = "Lower value";
            // 
            // xScaleHighBox
            // 
            this.xScaleHighBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.xScaleHighBox.Location = new System.Drawing.Point(185, 27);
            this.xScaleHighBox.Name = "xScaleHighBox";
            this.xScaleHighBox.Size = new System.Drawing.Size(100, 21);
            this.xScaleHighBox.TabIndex = 0;
            this.xScaleHighBox.TextChanged += new System.EventHandler(this.scalingChanged);
            // 
            // xScaleLowBox
            // 
            this.xScaleLowBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.xScaleLowBox.Location = new System.Drawing.Point(185, 63);
            this.xScaleLowBox.Name = "xScaleLowBox";
            this.xScaleLowBox.Size = new System.Drawing.Size(100, 21);
            this.xScaleLowBox.TabIndex = 1;
            this.xScaleLowBox.TextChanged += new System.EventHandler(this.scalingChanged);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(27, 16);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(100, 15);
            this.label29.TabIndex = 2;
            this.label29.Text = "Scaling Notes:";
            // 
            // scaleLbl2
            // 
            this.scaleLbl2.Location = new System.Drawing.Point(46, 93);
            this.scaleLbl2.Name = "scaleLbl2";
            this.scaleLbl2.Size = new System.Drawing.Size(580, 69);
            this.scaleLbl2.TabIndex = 1;
            this.scaleLbl2.Text = resources.GetString("scaleLbl2.Text");
            // 
            // scaleLbl1
            // 
            this.scaleLbl1.Location = new System.Drawing.Point(46, 39);
            this.scaleLbl1.Name = "scaleLbl1";
            this.scaleLbl1.Size = new System.Drawing.Size(580, 54);
            this.scaleLbl1.TabIndex = 0;
            this.scaleLbl1.Text = resources.GetString("scaleLbl1.Text");
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.var4Box);
            this.tabPage7.Controls.Add(this.label26);
            this.tabPage7.Controls.Add(this.var3Box);
            this.tabPage7.Controls.Add(this.label25);
            this.tabPage7.Controls.Add(this.var2Box);
            this.tabPage7.Controls.Add(this.label24);
            this.tabPage7.Controls.Add(this.var1Box);
            this.tabPage7.Controls.Add(this.label23);
            this.tabPage7.Controls.Add(this.label22);
            this.tabPage7.Location = new System.Drawing.Point(4, 24);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(661, 371);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "Variables";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // var4Box
            // 
            this.var4Box.Location = new System.Drawing.Point(198, 249);
            this.var4Box.Name = "var4Box";
            this.var4Box.Size = new System.Drawing.Size(389, 21);
            this.var4Box.TabIndex = 3;
            this.var4Box.TextChanged += new System.EventHandler(this.varChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(46, 252);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(72, 15);
            this.label26.TabIndex = 8;
            this.label26.Text = "Variable 4";
            // 
            // var3Box
            // 
            this.var3Box.Location = new System.Drawing.Point(198, 203);
            this.var3Box.Name = "var3Box";
            this.var3Box.Size = new System.Drawing.Size(389, 21);
            this.var3Box.TabIndex = 2;
            this.var3Box.TextChanged += new System.EventHandler(this.varChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(46, 206);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(72, 15);
            this.label25.TabIndex = 6;
            this.label25.Text = "Variable 3";
            // 
            // var2Box
            // 
            this.var2Box.Location = new System.Drawing.Point(198, 161);
            this.var2Box.Name = "var2Box";
            this.var2Box.Size = new System.Drawing.Size(389, 21);
            this.var2Box.TabIndex = 1;
            this.var2Box.TextChanged += new System.EventHandler(this.varChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(46, 164);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(72, 15);
            this.label24.TabIndex = 4;
            this.label24.Text = "Variable 2";
            // 
            // var1Box
            // 
            this.var1Box.Location = new System.Drawing.Point(198, 119);
            this.var1Box.Name = "var1Box";
            this.var1Box.Size = new System.Drawing.Size(389, 21);
            this.var1Box.TabIndex = 0;
            this.var1Box.TextChanged += new System.EventHandler(this.varChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(46, 122);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(72, 15);
            this.label23.TabIndex = 1;
            this.label23.Text = "Variable 1";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(46, 66);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(524, 39);
            this.label22.TabIndex = 0;
            this.label22.Text = "Variables may be defined for use by Data Entry templates and Python scripts. These text variables may be up to XX characters in length.";
            // 
            // tabPageAudit
            // 
            this.tabPageAudit.Controls.Add(this.dbgView);
            this.tabPageAudit.Location = new System.Drawing.Point(4, 24);
            this.tabPageAudit.Name = "tabPageAudit";
            this.tabPageAudit.Size = new System.Drawing.Size(661, 371);
            this.tabPageAudit.TabIndex = 7;
            this.tabPageAudit.Text = "Audit Trail";
            this.tabPageAudit.UseVisualStyleBackColor = true;
            // 
            // dbgView
            // 
            this.dbgView.AllowUserToAddRows = false;
            this.dbgView.AllowUserToDeleteRows = false;
            this.dbgView.AllowUserToResizeRows = false;
            this.dbgView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dbgView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dbgView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dbgView.Location = new System.Drawing.Point(3, 3);
            this.dbgView.Name = "dbgView";
            this.dbgView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dbgView.Size = new System.Drawing.Size(656, 288);
            this.dbgView.TabIndex = 2;
            this.dbgView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dbgView_CellMouseDoubleClick);
            // 
            // VStdDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(675, 464);
            this.Controls.Add(this.masterTable);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VStdDlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[Type] Information - [Name]";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VStdDlg_FormClosing);
            this.masterTable.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.shortrunGrp.ResumeLayout(false);
            this.shortrunGrp.PerformLayout();
            this.measurementGrp.ResumeLayout(false);
            this.measurementGrp.PerformLayout();
            this.rangeGrp.ResumeLayout(false);
            this.rangeGrp.PerformLayout();
            this.miscGrpBox.ResumeLayout(false);
            this.miscGrpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subsizeBox)).EndInit();
            this.numericGrp.ResumeLayout(false);
            this.numericGrp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exponentUpDwn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.decimalBox)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.realtimeGrp.ResumeLayout(false);
            this.monitorGrp.ResumeLayout(false);
            this.monitorGrp.PerformLayout();
            this.reasGrp.ResumeLayout(false);
            this.reasGrp.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.dmsTable.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.limitRGrp.ResumeLayout(false);
            this.limitRGrp.PerformLayout();
            this.limitXGrp.ResumeLayout(false);
            this.limitXGrp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picXLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRLines)).EndInit();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.rangeScaleGrp.ResumeLayout(false);
            this.rangeScaleGrp.PerformLayout();
            this.xbarScaleGrp.ResumeLayout(false);
            this.xbarScaleGrp.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            this.tabPageAudit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dbgView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel masterTable;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button printBtn;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.Label subgroupLbl;
        private System.Windows.Forms.TextBox descriptionBox;
        private System.Windows.Forms.Label descriptLbl;
        private System.Windows.Forms.NumericUpDown subsizeBox;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.CheckBox lowLimZeroChk;
        private System.Windows.Forms.GroupBox numericGrp;
        private System.Windows.Forms.CheckBox expNotationChk;
        private System.Windows.Forms.NumericUpDown decimalBox;
        private System.Windows.Forms.Label decimalLbl;
        private System.Windows.Forms.GroupBox miscGrpBox;
        private System.Windows.Forms.NumericUpDown exponentUpDwn;
        private System.Windows.Forms.GroupBox rangeGrp;
        private System.Windows.Forms.RadioButton sigmaChtRdo;
        private System.Windows.Forms.RadioButton movingRngeChtRdo;
        private System.Windows.Forms.RadioButton rangeChtRdo;
        private System.Windows.Forms.GroupBox measurementGrp;
        private System.Windows.Forms.Label systemLbl;
        private System.Windows.Forms.RadioButton metricRdo;
        private System.Windows.Forms.RadioButton englishRdo;
        private System.Windows.Forms.ComboBox unitCmbo;
        private System.Windows.Forms.Label unitLbl;
        private System.Windows.Forms.GroupBox monitorGrp;
        private System.Windows.Forms.RadioButton alldataMonRdo;
        private System.Windows.Forms.RadioButton withfailuresMonRdo;
        private System.Windows.Forms.RadioButton withoutfailMonRdo;
        private System.Windows.Forms.RadioButton neverMonRdo;
        private System.Windows.Forms.GroupBox reasGrp;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label dataentryLbl;
        private System.Windows.Forms.GroupBox realtimeGrp;
        private System.Windows.Forms.Button checkallBtn;
        private System.Windows.Forms.Button clearallBtn;
        private System.Windows.Forms.CheckedListBox realtimeBox;
        private System.Windows.Forms.TextBox dataentryBox;
        private System.Windows.Forms.TextBox lowerReasBox;
        private System.Windows.Forms.TextBox upperReasBox;
        private System.Windows.Forms.GroupBox limitRGrp;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox targetRBox;
        private System.Windows.Forms.Label targetRLbl;
        private System.Windows.Forms.TextBox lowerRangeGateBox;
        private System.Windows.Forms.TextBox upperRangeGateBox;
        private System.Windows.Forms.Label rangeGateLbl;
        private System.Windows.Forms.GroupBox limitXGrp;
        private System.Windows.Forms.Label indLimLbl;
        private System.Windows.Forms.Label specLbl;
        private System.Windows.Forms.Label gateLbl;
        private System.Windows.Forms.TextBox upperSpecBox;
        private System.Windows.Forms.TextBox lowerSpecBox;
        private System.Windows.Forms.TextBox upperIndLimBox;
        private System.Windows.Forms.TextBox targetXBox;
        private System.Windows.Forms.Label targetXLbl;
        private System.Windows.Forms.TextBox lowerGateBox;
        private System.Windows.Forms.TextBox lowerIndLimBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox upperGateBox;
        private System.Windows.Forms.GroupBox shortrunGrp;
        private System.Windows.Forms.RadioButton uncodedSRRdo;
        private System.Windows.Forms.RadioButton standardSRRdo;
        private System.Windows.Forms.RadioButton rangeSRRdo;
        private System.Windows.Forms.RadioButton targetSRRdo;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox var4Box;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox var3Box;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox var2Box;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox var1Box;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label scaleLbl2;
        private System.Windows.Forms.Label scaleLbl1;
        private System.Windows.Forms.TextBox xScaleLowBox;
        private System.Windows.Forms.TextBox xScaleHighBox;
        private System.Windows.Forms.GroupBox rangeScaleGrp;
        private System.Windows.Forms.TextBox rScaleHigh;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.GroupBox xbarScaleGrp;
        private System.Windows.Forms.Button setIntervalBtn;
        private IconDisplay deConstIcon;
        private IconDisplay reasIcon;
        private IconDisplay moveRngSRIcon;
        private IconDisplay rangeChtIcon;
        private IconDisplay xScaleIcon;
        private IconDisplay rScaleIcon;
        private IconDisplay rangeGateIcon;
        private IconDisplay targetRIcon;
        private IconDisplay targetXIcon;
        private IconDisplay gateIcon;
        private IconDisplay indLimIcon;
        private IconDisplay specIcon;
        private System.Windows.Forms.CheckBox usePNProcDMS;
        private System.Windows.Forms.TableLayoutPanel dmsTable;
        private System.Windows.Forms.Panel panel1;
        private StdSelectorControl dmsStdSelector;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label dmsLbl;
        private System.Windows.Forms.CheckBox addTraceChk;
        private System.Windows.Forms.TabPage tabPageAudit;
        private System.Windows.Forms.DataGridView dbgView;
        private System.Windows.Forms.PictureBox picXLines;
        private System.Windows.Forms.Label lblLI;
        private System.Windows.Forms.Label lblUI;
        private System.Windows.Forms.Label lblLS;
        private System.Windows.Forms.Label lblUS;
        private System.Windows.Forms.Label lblLG;
        private System.Windows.Forms.Label lblUG;
        private System.Windows.Forms.Label lineUG;
        private System.Windows.Forms.Label lineN;
        private System.Windows.Forms.Label lineLI;
        private System.Windows.Forms.Label lineLS;
        private System.Windows.Forms.Label lineLG;
        private System.Windows.Forms.Label lineUI;
        private System.Windows.Forms.Label lineUS;
        private System.Windows.Forms.Label lblRUG;
        private System.Windows.Forms.Label lblRLG;
        private System.Windows.Forms.Label lineRUG;
        private System.Windows.Forms.Label lineRLG;
        private System.Windows.Forms.Label lineRN;
        private System.Windows.Forms.PictureBox picRLines;
        private System.Windows.Forms.Label lblT;
        private System.Windows.Forms.Label lblRT;
    }
}
