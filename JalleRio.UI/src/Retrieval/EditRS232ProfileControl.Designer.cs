namespace JalleRio.Retrieval
{
    partial class EditRS232ProfileControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditRS232ProfileControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.profileConfigTabControl = new System.Windows.Forms.TabControl();
            this.normalConfigTab = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.promptBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.splitOnCmbo = new System.Windows.Forms.ComboBox();
            this.clearBufferChk = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.columnIndexBox = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.writeToDeviceBox = new System.Windows.Forms.TextBox();
            this.advancedConfigTab = new System.Windows.Forms.TabPage();
            this.codeBox = new JalleRio.Scripting.Base.CodeBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.advancedProfileModeRdo = new System.Windows.Forms.RadioButton();
            this.normalProfileModeRdo = new System.Windows.Forms.RadioButton();
            this.allowKeyboardChk = new System.Windows.Forms.CheckBox();
            this.testBtn = new System.Windows.Forms.Button();
            this.showDebuggerChk = new System.Windows.Forms.CheckBox();
            this.resultBox = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.serialSetupEditor = new JalleRio.Scripting.Design.SerialSetupEditor();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.serialSetupTab = new System.Windows.Forms.TabPage();
            this.profileSetupTab = new System.Windows.Forms.TabPage();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.profileConfigTabControl.SuspendLayout();
            this.normalConfigTab.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.columnIndexBox)).BeginInit();
            this.advancedConfigTab.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.serialSetupTab.SuspendLayout();
            this.profileSetupTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(767, 442);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Device Profile Settings";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.profileConfigTabControl, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 22);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(761, 417);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // profileConfigTabControl
            // 
            this.profileConfigTabControl.Controls.Add(this.normalConfigTab);
            this.profileConfigTabControl.Controls.Add(this.advancedConfigTab);
            this.profileConfigTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profileConfigTabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.profileConfigTabControl.Location = new System.Drawing.Point(223, 3);
            this.profileConfigTabControl.Name = "profileConfigTabControl";
            this.profileConfigTabControl.SelectedIndex = 0;
            this.profileConfigTabControl.Size = new System.Drawing.Size(535, 411);
            this.profileConfigTabControl.TabIndex = 7;
            // 
            // normalConfigTab
            // 
            this.normalConfigTab.Controls.Add(this.panel2);
            this.normalConfigTab.Location = new System.Drawing.Point(4, 24);
            this.normalConfigTab.Name = "normalConfigTab";
            this.normalConfigTab.Padding = new System.Windows.Forms.Padding(3);
            this.normalConfigTab.Size = new System.Drawing.Size(527, 383);
            this.normalConfigTab.TabIndex = 0;
            this.normalConfigTab.Text = "Normal";
            this.normalConfigTab.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.promptBox);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.splitOnCmbo);
            this.panel2.Controls.Add(this.clearBufferChk);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.columnIndexBox);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.writeToDeviceBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(521, 377);
            this.panel2.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(105, 16);
            this.label5.TabIndex = 8;
            this.label5.Text = "Write To Device";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(192, 73);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(161, 16);
            this.label7.TabIndex = 12;
            this.label7.Text = "Index 0 is the first element.";
            // 
            // promptBox
            // 
            this.promptBox.Location = new System.Drawing.Point(142, 100);
            this.promptBox.Name = "promptBox";
            this.promptBox.Size = new System.Drawing.Size(271, 21);
            this.promptBox.TabIndex = 6;
            this.toolTip1.SetToolTip(this.promptBox, "Enter a message to display to the user.\r\nDefaults to \"Waiting for RS-232...\"");
            this.promptBox.TextChanged += new System.EventHandler(this.promptBox_TextChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 137);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(427, 94);
            this.label6.TabIndex = 10;
            this.label6.Text = resources.GetString("label6.Text");
            // 
            // splitOnCmbo
            // 
            this.splitOnCmbo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.splitOnCmbo.FormattingEnabled = true;
            this.splitOnCmbo.Items.AddRange(new object[] {
            "Space",
            "Comma"});
            this.splitOnCmbo.Location = new System.Drawing.Point(142, 38);
            this.splitOnCmbo.Name = "splitOnCmbo";
            this.splitOnCmbo.Size = new System.Drawing.Size(106, 23);
            this.splitOnCmbo.TabIndex = 7;
            this.splitOnCmbo.SelectedIndexChanged += new System.EventHandler(this.splitOnCmbo_SelectedIndexChanged);
            // 
            // clearBufferChk
            // 
            this.clearBufferChk.AutoSize = true;
            this.clearBufferChk.Location = new System.Drawing.Point(253, 11);
            this.clearBufferChk.Name = "clearBufferChk";
            this.clearBufferChk.Size = new System.Drawing.Size(186, 20);
            this.clearBufferChk.TabIndex = 11;
            this.clearBufferChk.Text = "Clear buffer before reading";
            this.clearBufferChk.UseVisualStyleBackColor = true;
            this.clearBufferChk.CheckedChanged += new System.EventHandler(this.clearBufferChk_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(77, 103);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Prompt";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Column Index";
            // 
            // columnIndexBox
            // 
            this.columnIndexBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnIndexBox.Location = new System.Drawing.Point(142, 68);
            this.columnIndexBox.Name = "columnIndexBox";
            this.columnIndexBox.Size = new System.Drawing.Size(43, 26);
            this.columnIndexBox.TabIndex = 3;
            this.toolTip1.SetToolTip(this.columnIndexBox, "The index of the split value. The first value is 0.");
            this.columnIndexBox.ValueChanged += new System.EventHandler(this.columnIndexBox_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Split Input On";
            // 
            // writeToDeviceBox
            // 
            this.writeToDeviceBox.Location = new System.Drawing.Point(142, 9);
            this.writeToDeviceBox.Name = "writeToDeviceBox";
            this.writeToDeviceBox.Size = new System.Drawing.Size(100, 21);
            this.writeToDeviceBox.TabIndex = 9;
            this.writeToDeviceBox.TextChanged += new System.EventHandler(this.writeToDeviceBox_TextChanged);
            // 
            // advancedConfigTab
            // 
            this.advancedConfigTab.Controls.Add(this.codeBox);
            this.advancedConfigTab.Location = new System.Drawing.Point(4, 24);
            this.advancedConfigTab.Name = "advancedConfigTab";
            this.advancedConfigTab.Padding = new System.Windows.Forms.Padding(3);
            this.advancedConfigTab.Size = new System.Drawing.Size(0, 9);
            this.advancedConfigTab.TabIndex = 1;
            this.advancedConfigTab.Text = "Advanced";
            this.advancedConfigTab.UseVisualStyleBackColor = true;
            // 
            // codeBox
            // 
            this.codeBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.codeBox.Location = new System.Drawing.Point(3, 3);
            this.codeBox.Margin = new System.Windows.Forms.Padding(5);
            this.codeBox.Name = "codeBox";
            this.codeBox.ReadOnly = false;
            this.codeBox.ShowBreakPoints = false;
            this.codeBox.Size = new System.Drawing.Size(0, 3);
            this.codeBox.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.allowKeyboardChk);
            this.panel1.Controls.Add(this.testBtn);
            this.panel1.Controls.Add(this.showDebuggerChk);
            this.panel1.Controls.Add(this.resultBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(214, 411);
            this.panel1.TabIndex = 8;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.advancedProfileModeRdo);
            this.groupBox2.Controls.Add(this.normalProfileModeRdo);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(16, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(173, 76);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Profile Mode";
            // 
            // advancedProfileModeRdo
            // 
            this.advancedProfileModeRdo.AutoSize = true;
            this.advancedProfileModeRdo.Location = new System.Drawing.Point(7, 47);
            this.advancedProfileModeRdo.Name = "advancedProfileModeRdo";
            this.advancedProfileModeRdo.Size = new System.Drawing.Size(88, 20);
            this.advancedProfileModeRdo.TabIndex = 1;
            this.advancedProfileModeRdo.TabStop = true;
            this.advancedProfileModeRdo.Text = "Advanced";
            this.advancedProfileModeRdo.UseVisualStyleBackColor = true;
            this.advancedProfileModeRdo.CheckedChanged += new System.EventHandler(this.profileModeRdo_CheckedChanged);
            // 
            // normalProfileModeRdo
            // 
            this.normalProfileModeRdo.AutoSize = true;
            this.normalProfileModeRdo.Location = new System.Drawing.Point(7, 21);
            this.normalProfileModeRdo.Name = "normalProfileModeRdo";
            this.normalProfileModeRdo.Size = new System.Drawing.Size(70, 20);
            this.normalProfileModeRdo.TabIndex = 0;
            this.normalProfileModeRdo.TabStop = true;
            this.normalProfileModeRdo.Text = "Normal";
            this.normalProfileModeRdo.UseVisualStyleBackColor = true;
            this.normalProfileModeRdo.CheckedChanged += new System.EventHandler(this.profileModeRdo_CheckedChanged);
            // 
            // allowKeyboardChk
            // 
            this.allowKeyboardChk.AutoSize = true;
            this.allowKeyboardChk.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allowKeyboardChk.Location = new System.Drawing.Point(23, 94);
            this.allowKeyboardChk.Name = "allowKeyboardChk";
            this.allowKeyboardChk.Size = new System.Drawing.Size(159, 21);
            this.allowKeyboardChk.TabIndex = 5;
            this.allowKeyboardChk.Text = "Allow Keyboard Input";
            this.allowKeyboardChk.UseVisualStyleBackColor = true;
            this.allowKeyboardChk.CheckedChanged += new System.EventHandler(this.allowKeyboardChk_CheckedChanged);
            // 
            // testBtn
            // 
            this.testBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.testBtn.Location = new System.Drawing.Point(82, 164);
            this.testBtn.Name = "testBtn";
            this.testBtn.Size = new System.Drawing.Size(112, 28);
            this.testBtn.TabIndex = 1;
            this.testBtn.Text = "Get Result";
            this.testBtn.UseVisualStyleBackColor = true;
            this.testBtn.Click += new System.EventHandler(this.testBtn_Click);
            // 
            // showDebuggerChk
            // 
            this.showDebuggerChk.AutoSize = true;
            this.showDebuggerChk.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.showDebuggerChk.Location = new System.Drawing.Point(23, 196);
            this.showDebuggerChk.Name = "showDebuggerChk";
            this.showDebuggerChk.Size = new System.Drawing.Size(128, 21);
            this.showDebuggerChk.TabIndex = 4;
            this.showDebuggerChk.Text = "Show Debugger";
            this.showDebuggerChk.UseVisualStyleBackColor = true;
            // 
            // resultBox
            // 
            this.resultBox.Enabled = false;
            this.resultBox.Location = new System.Drawing.Point(23, 132);
            this.resultBox.Name = "resultBox";
            this.resultBox.Size = new System.Drawing.Size(173, 26);
            this.resultBox.TabIndex = 3;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // serialSetupEditor
            // 
            this.serialSetupEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider.SetHelpKeyword(this.serialSetupEditor, "7611");
            this.helpProvider.SetHelpNavigator(this.serialSetupEditor, System.Windows.Forms.HelpNavigator.TopicId);
            this.serialSetupEditor.Location = new System.Drawing.Point(7, 7);
            this.serialSetupEditor.Margin = new System.Windows.Forms.Padding(4);
            this.serialSetupEditor.Name = "serialSetupEditor";
            this.helpProvider.SetShowHelp(this.serialSetupEditor, true);
            this.serialSetupEditor.Size = new System.Drawing.Size(579, 443);
            this.serialSetupEditor.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.serialSetupTab);
            this.tabControl.Controls.Add(this.profileSetupTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(781, 474);
            this.tabControl.TabIndex = 7;
            // 
            // serialSetupTab
            // 
            this.serialSetupTab.Controls.Add(this.serialSetupEditor);
            this.serialSetupTab.Location = new System.Drawing.Point(4, 22);
            this.serialSetupTab.Name = "serialSetupTab";
            this.serialSetupTab.Padding = new System.Windows.Forms.Padding(3);
            this.serialSetupTab.Size = new System.Drawing.Size(773, 448);
            this.serialSetupTab.TabIndex = 0;
            this.serialSetupTab.Text = "Serial Port Setup";
            this.serialSetupTab.UseVisualStyleBackColor = true;
            // 
            // profileSetupTab
            // 
            this.profileSetupTab.Controls.Add(this.groupBox1);
            this.profileSetupTab.Location = new System.Drawing.Point(4, 22);
            this.profileSetupTab.Name = "profileSetupTab";
            this.profileSetupTab.Padding = new System.Windows.Forms.Padding(3);
            this.profileSetupTab.Size = new System.Drawing.Size(773, 448);
            this.profileSetupTab.TabIndex = 1;
            this.profileSetupTab.Text = "Profile Setup";
            this.profileSetupTab.UseVisualStyleBackColor = true;
            // 
            // EditRS232ProfileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "EditRS232ProfileControl";
            this.Size = new System.Drawing.Size(781, 474);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.profileConfigTabControl.ResumeLayout(false);
            this.normalConfigTab.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.columnIndexBox)).EndInit();
            this.advancedConfigTab.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.serialSetupTab.ResumeLayout(false);
            this.profileSetupTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

         private JalleRio.Scripting.Design.SerialSetupEditor serialSetupEditor;
         private System.Windows.Forms.GroupBox groupBox1;
         private System.Windows.Forms.Button testBtn;
         private System.Windows.Forms.GroupBox groupBox2;
         private System.Windows.Forms.RadioButton advancedProfileModeRdo;
         private System.Windows.Forms.RadioButton normalProfileModeRdo;
         private System.Windows.Forms.NumericUpDown columnIndexBox;
         private System.Windows.Forms.Label label2;
         private System.Windows.Forms.Label label1;
         private JalleRio.Scripting.Base.CodeBox codeBox;
         private System.Windows.Forms.TextBox resultBox;
         private System.Windows.Forms.TextBox promptBox;
         private System.Windows.Forms.Label label3;
         private System.Windows.Forms.ToolTip toolTip1;
         private System.Windows.Forms.CheckBox showDebuggerChk;
         private System.Windows.Forms.TextBox writeToDeviceBox;
         private System.Windows.Forms.Label label5;
         private System.Windows.Forms.ComboBox splitOnCmbo;
         private System.Windows.Forms.Label label6;
         private System.Windows.Forms.CheckBox clearBufferChk;
         private System.Windows.Forms.CheckBox allowKeyboardChk;
         private System.Windows.Forms.Label label7;
         private System.Windows.Forms.HelpProvider helpProvider;
         private System.Windows.Forms.TabControl profileConfigTabControl;
         private System.Windows.Forms.TabPage normalConfigTab;
         private System.Windows.Forms.TabPage advancedConfigTab;
         private System.Windows.Forms.TabControl tabControl;
         private System.Windows.Forms.TabPage serialSetupTab;
         private System.Windows.Forms.TabPage profileSetupTab;
         private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
         private System.Windows.Forms.Panel panel1;
         private System.Windows.Forms.Panel panel2;
    }
}
