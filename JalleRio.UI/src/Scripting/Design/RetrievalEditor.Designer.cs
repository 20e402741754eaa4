namespace JalleRio.Scripting.Design
{
    partial class RetrievalEditor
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
            this.partnoBox = new System.Windows.Forms.TextBox();
            this.daterangeBtn = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.daterangeLbl = new System.Windows.Forms.Label();
            this.filterLbl = new System.Windows.Forms.Label();
            this.filterBtn = new System.Windows.Forms.Button();
            this.editPNBtn = new System.Windows.Forms.Button();
            this.partnoGrp = new System.Windows.Forms.GroupBox();
            this.procGrp = new System.Windows.Forms.GroupBox();
            this.pnprocRdo = new System.Windows.Forms.RadioButton();
            this.procRdo = new System.Windows.Forms.RadioButton();
            this.daterangeGrp = new System.Windows.Forms.GroupBox();
            this.filterGrp = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.paretoCmbo = new System.Windows.Forms.ComboBox();
            this.dpuCmbo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.dmsSettingsGrp = new System.Windows.Forms.GroupBox();
            this.oeeBtn = new System.Windows.Forms.Button();
            this.countLbl = new System.Windows.Forms.Label();
            this.countBox = new System.Windows.Forms.NumericUpDown();
            this.partnoGrp.SuspendLayout();
            this.procGrp.SuspendLayout();
            this.daterangeGrp.SuspendLayout();
            this.filterGrp.SuspendLayout();
            this.dmsSettingsGrp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.countBox)).BeginInit();
            this.SuspendLayout();
            // 
            // partnoBox
            // 
            this.partnoBox.Enabled = false;
            this.partnoBox.Location = new System.Drawing.Point(15, 32);
            this.partnoBox.Name = "partnoBox";
            this.partnoBox.Size = new System.Drawing.Size(229, 24);
            this.partnoBox.TabIndex = 2;
            // 
            // daterangeBtn
            // 
            this.daterangeBtn.Location = new System.Drawing.Point(26, 127);
            this.daterangeBtn.Name = "daterangeBtn";
            this.daterangeBtn.Size = new System.Drawing.Size(155, 47);
            this.daterangeBtn.TabIndex = 4;
            this.daterangeBtn.Text = "Edit Date Range...";
            this.daterangeBtn.UseVisualStyleBackColor = true;
            this.daterangeBtn.Click += new System.EventHandler(this.daterangeBtn_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(23, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(276, 18);
            this.label4.TabIndex = 6;
            this.label4.Text = "Configure the parameters for the retrieval";
            // 
            // daterangeLbl
            // 
            this.daterangeLbl.Location = new System.Drawing.Point(23, 38);
            this.daterangeLbl.Name = "daterangeLbl";
            this.daterangeLbl.Size = new System.Drawing.Size(158, 73);
            this.daterangeLbl.TabIndex = 7;
            this.daterangeLbl.Text = "[Date Range]";
            // 
            // filterLbl
            // 
            this.filterLbl.Location = new System.Drawing.Point(18, 38);
            this.filterLbl.Name = "filterLbl";
            this.filterLbl.Size = new System.Drawing.Size(167, 61);
            this.filterLbl.TabIndex = 9;
            this.filterLbl.Text = "[Filter Name]";
            // 
            // filterBtn
            // 
            this.filterBtn.Location = new System.Drawing.Point(21, 102);
            this.filterBtn.Name = "filterBtn";
            this.filterBtn.Size = new System.Drawing.Size(155, 47);
            this.filterBtn.TabIndex = 10;
            this.filterBtn.Text = "Edit Filter...";
            this.filterBtn.UseVisualStyleBackColor = true;
            this.filterBtn.Click += new System.EventHandler(this.filterBtn_Click);
            // 
            // editPNBtn
            // 
            this.editPNBtn.Location = new System.Drawing.Point(89, 62);
            this.editPNBtn.Name = "editPNBtn";
            this.editPNBtn.Size = new System.Drawing.Size(155, 47);
            this.editPNBtn.TabIndex = 11;
            this.editPNBtn.Text = "Edit...";
            this.editPNBtn.UseVisualStyleBackColor = true;
            this.editPNBtn.Click += new System.EventHandler(this.editPNBtn_Click);
            // 
            // partnoGrp
            // 
            this.partnoGrp.Controls.Add(this.editPNBtn);
            this.partnoGrp.Controls.Add(this.partnoBox);
            this.partnoGrp.Location = new System.Drawing.Point(3, 141);
            this.partnoGrp.Name = "partnoGrp";
            this.partnoGrp.Size = new System.Drawing.Size(254, 118);
            this.partnoGrp.TabIndex = 13;
            this.partnoGrp.TabStop = false;
            this.partnoGrp.Text = "[PN Label]";
            // 
            // procGrp
            // 
            this.procGrp.Controls.Add(this.pnprocRdo);
            this.procGrp.Controls.Add(this.procRdo);
            this.procGrp.Location = new System.Drawing.Point(3, 35);
            this.procGrp.Name = "procGrp";
            this.procGrp.Size = new System.Drawing.Size(254, 100);
            this.procGrp.TabIndex = 14;
            this.procGrp.TabStop = false;
            this.procGrp.Text = "List Contents";
            // 
            // pnprocRdo
            // 
            this.pnprocRdo.AutoSize = true;
            this.pnprocRdo.Location = new System.Drawing.Point(15, 62);
            this.pnprocRdo.Name = "pnprocRdo";
            this.pnprocRdo.Size = new System.Drawing.Size(127, 22);
            this.pnprocRdo.TabIndex = 1;
            this.pnprocRdo.TabStop = true;
            this.pnprocRdo.Text = "[PN] and [Proc]";
            this.pnprocRdo.UseVisualStyleBackColor = true;
            this.pnprocRdo.CheckedChanged += new System.EventHandler(this.contents_CheckChanged);
            // 
            // procRdo
            // 
            this.procRdo.AutoSize = true;
            this.procRdo.Checked = true;
            this.procRdo.Location = new System.Drawing.Point(15, 34);
            this.procRdo.Name = "procRdo";
            this.procRdo.Size = new System.Drawing.Size(66, 22);
            this.procRdo.TabIndex = 0;
            this.procRdo.TabStop = true;
            this.procRdo.Text = "[Proc]";
            this.procRdo.UseVisualStyleBackColor = true;
            this.procRdo.CheckedChanged += new System.EventHandler(this.contents_CheckChanged);
            // 
            // daterangeGrp
            // 
            this.daterangeGrp.Controls.Add(this.daterangeLbl);
            this.daterangeGrp.Controls.Add(this.daterangeBtn);
            this.daterangeGrp.Location = new System.Drawing.Point(263, 35);
            this.daterangeGrp.Name = "daterangeGrp";
            this.daterangeGrp.Size = new System.Drawing.Size(198, 206);
            this.daterangeGrp.TabIndex = 15;
            this.daterangeGrp.TabStop = false;
            this.daterangeGrp.Text = "Date Range";
            // 
            // filterGrp
            // 
            this.filterGrp.Controls.Add(this.filterBtn);
            this.filterGrp.Controls.Add(this.filterLbl);
            this.filterGrp.Location = new System.Drawing.Point(467, 35);
            this.filterGrp.Name = "filterGrp";
            this.filterGrp.Size = new System.Drawing.Size(191, 162);
            this.filterGrp.TabIndex = 8;
            this.filterGrp.TabStop = false;
            this.filterGrp.Text = "Filter";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 18);
            this.label1.TabIndex = 16;
            this.label1.Text = "Pareto Sort By";
            // 
            // paretoCmbo
            // 
            this.paretoCmbo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paretoCmbo.FormattingEnabled = true;
            this.paretoCmbo.Location = new System.Drawing.Point(29, 48);
            this.paretoCmbo.Name = "paretoCmbo";
            this.paretoCmbo.Size = new System.Drawing.Size(175, 26);
            this.paretoCmbo.TabIndex = 17;
            this.paretoCmbo.SelectedIndexChanged += new System.EventHandler(this.paretoCmbo_SelectedIndexChanged);
            // 
            // dpuCmbo
            // 
            this.dpuCmbo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dpuCmbo.FormattingEnabled = true;
            this.dpuCmbo.Location = new System.Drawing.Point(29, 103);
            this.dpuCmbo.Name = "dpuCmbo";
            this.dpuCmbo.Size = new System.Drawing.Size(175, 26);
            this.dpuCmbo.TabIndex = 19;
            this.dpuCmbo.SelectedIndexChanged += new System.EventHandler(this.dpuCmbo_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 18);
            this.label2.TabIndex = 18;
            this.label2.Text = "DPU Group By";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 18);
            this.label3.TabIndex = 20;
            this.label3.Text = "OEE Group By";
            // 
            // dmsSettingsGrp
            // 
            this.dmsSettingsGrp.Controls.Add(this.oeeBtn);
            this.dmsSettingsGrp.Controls.Add(this.label1);
            this.dmsSettingsGrp.Controls.Add(this.paretoCmbo);
            this.dmsSettingsGrp.Controls.Add(this.label3);
            this.dmsSettingsGrp.Controls.Add(this.label2);
            this.dmsSettingsGrp.Controls.Add(this.dpuCmbo);
            this.dmsSettingsGrp.Location = new System.Drawing.Point(664, 35);
            this.dmsSettingsGrp.Name = "dmsSettingsGrp";
            this.dmsSettingsGrp.Size = new System.Drawing.Size(226, 224);
            this.dmsSettingsGrp.TabIndex = 22;
            this.dmsSettingsGrp.TabStop = false;
            this.dmsSettingsGrp.Text = "DMS Settings";
            // 
            // oeeBtn
            // 
            this.oeeBtn.Location = new System.Drawing.Point(29, 168);
            this.oeeBtn.Name = "oeeBtn";
            this.oeeBtn.Size = new System.Drawing.Size(155, 47);
            this.oeeBtn.TabIndex = 21;
            this.oeeBtn.Text = "Select...";
            this.oeeBtn.UseVisualStyleBackColor = true;
            this.oeeBtn.Click += new System.EventHandler(this.oeeBtn_Click);
            // 
            // countLbl
            // 
            this.countLbl.AutoSize = true;
            this.countLbl.Location = new System.Drawing.Point(474, 215);
            this.countLbl.Name = "countLbl";
            this.countLbl.Size = new System.Drawing.Size(48, 18);
            this.countLbl.TabIndex = 23;
            this.countLbl.Text = "Count";
            // 
            // countBox
            // 
            this.countBox.Location = new System.Drawing.Point(529, 211);
            this.countBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.countBox.Name = "countBox";
            this.countBox.Size = new System.Drawing.Size(120, 24);
            this.countBox.TabIndex = 24;
            this.countBox.ValueChanged += new System.EventHandler(this.countBox_ValueChanged);
            // 
            // RetrievalEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.countBox);
            this.Controls.Add(this.countLbl);
            this.Controls.Add(this.dmsSettingsGrp);
            this.Controls.Add(this.filterGrp);
            this.Controls.Add(this.daterangeGrp);
            this.Controls.Add(this.procGrp);
            this.Controls.Add(this.partnoGrp);
            this.Controls.Add(this.label4);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "RetrievalEditor";
            this.Size = new System.Drawing.Size(903, 269);
            this.partnoGrp.ResumeLayout(false);
            this.partnoGrp.PerformLayout();
            this.procGrp.ResumeLayout(false);
            this.procGrp.PerformLayout();
            this.daterangeGrp.ResumeLayout(false);
            this.filterGrp.ResumeLayout(false);
            this.dmsSettingsGrp.ResumeLayout(false);
            this.dmsSettingsGrp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.countBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox partnoBox;
        private System.Windows.Forms.Button daterangeBtn;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label daterangeLbl;
        private System.Windows.Forms.Label filterLbl;
        private System.Windows.Forms.Button filterBtn;
        private System.Windows.Forms.Button editPNBtn;
        private System.Windows.Forms.GroupBox partnoGrp;
        private System.Windows.Forms.GroupBox procGrp;
        private System.Windows.Forms.GroupBox daterangeGrp;
        private System.Windows.Forms.GroupBox filterGrp;
        private System.Windows.Forms.RadioButton pnprocRdo;
        private System.Windows.Forms.RadioButton procRdo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox paretoCmbo;
        private System.Windows.Forms.ComboBox dpuCmbo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox dmsSettingsGrp;
        private System.Windows.Forms.Button oeeBtn;
        private System.Windows.Forms.Label countLbl;
        private System.Windows.Forms.NumericUpDown countBox;
    }
}
