namespace DraneRel
{
    partial class frmGPLKit
    {
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.GroupBox groupBox1;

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
            this.lblInstructions = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSuffix = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cboCfg = new System.Windows.Forms.ComboBox();
            this.cboRole = new System.Windows.Forms.ComboBox();
            this.cboUser = new System.Windows.Forms.ComboBox();
            this.lblCfg = new System.Windows.Forms.Label();
            this.lblRole = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.cboCfgList = new System.Windows.Forms.ComboBox();
            this.cmdUsedby = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.lblCfgList = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblInstructions.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstructions.Location = new System.Drawing.Point(0, 0);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(561, 130);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "x";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtPath);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtSuffix);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cboCfg);
            this.groupBox1.Controls.Add(this.cboRole);
            this.groupBox1.Controls.Add(this.cboUser);
            this.groupBox1.Controls.Add(this.lblCfg);
            this.groupBox1.Controls.Add(this.lblRole);
            this.groupBox1.Controls.Add(this.lblUser);
            this.groupBox1.Location = new System.Drawing.Point(13, 182);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(531, 279);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Installation information for ";
            // 
            // txtPath
            // 
            this.txtPath.Enabled = false;
            this.txtPath.Location = new System.Drawing.Point(29, 239);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(368, 20);
            this.txtPath.TabIndex = 12;
            this.txtPath.Text = ".\\TOURMFG\\";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(26, 224);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(146, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Path for supporting files:";
            // 
            // txtSuffix
            // 
            this.txtSuffix.Enabled = false;
            this.txtSuffix.Location = new System.Drawing.Point(29, 184);
            this.txtSuffix.Name = "txtSuffix";
            this.txtSuffix.Size = new System.Drawing.Size(368, 20);
            this.txtSuffix.TabIndex = 9;
            this.txtSuffix.Text = "_TOUR";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Enabled = false;
            this.label5.Location = new System.Drawing.Point(26, 168);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(170, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Suffix to add to table names:";
            // 
            // cboCfg
            // 
            this.cboCfg.Enabled = false;
            this.cboCfg.FormattingEnabled = true;
            this.cboCfg.Location = new System.Drawing.Point(142, 31);
            this.cboCfg.Name = "cboCfg";
            this.cboCfg.Size = new System.Drawing.Size(255, 21);
            this.cboCfg.Sorted = true;
            this.cboCfg.TabIndex = 5;
            // 
            // cboRole
            // 
            this.cboRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRole.Enabled = false;
            this.cboRole.FormattingEnabled = true;
            this.cboRole.Location = new System.Drawing.Point(142, 109);
            this.cboRole.Name = "cboRole";
            this.cboRole.Size = new System.Drawing.Size(255, 21);
            this.cboRole.Sorted = true;
            this.cboRole.TabIndex = 4;
            // 
            // cboUser
            // 
            this.cboUser.Enabled = false;
            this.cboUser.FormattingEnabled = true;
            this.cboUser.Location = new System.Drawing.Point(142, 70);
            this.cboUser.Name = "cboUser";
            this.cboUser.Size = new System.Drawing.Size(255, 21);
            this.cboUser.Sorted = true;
            this.cboUser.TabIndex = 3;
            // 
            // lblCfg
            // 
            this.lblCfg.AutoSize = true;
            this.lblCfg.Enabled = false;
            this.lblCfg.Location = new System.Drawing.Point(26, 35);
            this.lblCfg.Name = "lblCfg";
            this.lblCfg.Size = new System.Drawing.Size(86, 13);
            this.lblCfg.TabIndex = 2;
            this.lblCfg.Text = "Configuration:";
            // 
            // lblRole
            // 
            this.lblRole.AutoSize = true;
            this.lblRole.Enabled = false;
            this.lblRole.Location = new System.Drawing.Point(26, 113);
            this.lblRole.Name = "lblRole";
            this.lblRole.Size = new System.Drawing.Size(37, 13);
            this.lblRole.TabIndex = 1;
            this.lblRole.Text = "Role:";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Enabled = false;
            this.lblUser.Location = new System.Drawing.Point(26, 74);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(43, 13);
            this.lblUser.TabIndex = 0;
            this.lblUser.Text = "Name:";
            // 
            // cboCfgList
            // 
            this.cboCfgList.Enabled = false;
            this.cboCfgList.FormattingEnabled = true;
            this.cboCfgList.Location = new System.Drawing.Point(155, 213);
            this.cboCfgList.Name = "cboCfgList";
            this.cboCfgList.Size = new System.Drawing.Size(255, 21);
            this.cboCfgList.Sorted = true;
            this.cboCfgList.TabIndex = 14;
            this.cboCfgList.Visible = false;
            // 
            // cmdUsedby
            // 
            this.cmdUsedby.Enabled = false;
            this.cmdUsedby.Location = new System.Drawing.Point(423, 212);
            this.cmdUsedby.Name = "cmdUsedby";
            this.cmdUsedby.Size = new System.Drawing.Size(91, 23);
            this.cmdUsedby.TabIndex = 6;
            this.cmdUsedby.Text = "Used by...";
            this.cmdUsedby.UseVisualStyleBackColor = true;
            this.cmdUsedby.Visible = false;
            this.cmdUsedby.Click += new System.EventHandler(this.cmdUsedby_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(13, 485);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(143, 44);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "Install Kit";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(399, 485);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(143, 44);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(13, 149);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(173, 17);
            this.checkBox1.TabIndex = 7;
            this.checkBox1.Text = "Use existing configuration";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Visible = false;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // lblCfgList
            // 
            this.lblCfgList.AutoSize = true;
            this.lblCfgList.Enabled = false;
            this.lblCfgList.Location = new System.Drawing.Point(38, 216);
            this.lblCfgList.Name = "lblCfgList";
            this.lblCfgList.Size = new System.Drawing.Size(86, 13);
            this.lblCfgList.TabIndex = 15;
            this.lblCfgList.Text = "Configuration:";
            this.lblCfgList.Visible = false;
            // 
            // frmGPLKit
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(561, 541);
            this.ControlBox = false;
            this.Controls.Add(this.lblCfgList);
            this.Controls.Add(this.cboCfgList);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdUsedby);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblInstructions);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmGPLKit";
            this.ShowIcon = false;
            this.Text = "GainSeeker Platform Library Kit Installation";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
