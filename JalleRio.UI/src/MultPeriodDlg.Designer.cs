namespace JalleRio
{
	partial class MultPeriodDlg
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.btnSingle = new System.Windows.Forms.Button();
			this.groupDateSelection = new System.Windows.Forms.GroupBox();
			this.cboSel = new System.Windows.Forms.ComboBox();
			this.datePicker = new System.Windows.Forms.DateTimePicker();
			this.rbForward = new System.Windows.Forms.RadioButton();
			this.rbBackward = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.cboPeriod = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.udDur = new System.Windows.Forms.NumericUpDown();
			this.lblDur = new System.Windows.Forms.Label();
			this.udNum = new System.Windows.Forms.NumericUpDown();
			this.txtMsg = new System.Windows.Forms.TextBox();
			this.groupDateSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udDur)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udNum)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(93, 305);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(87, 28);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(369, 305);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(87, 28);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "GainSeek.chm";
			// 
			// btnSingle
			// 
			this.btnSingle.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btnSingle.Location = new System.Drawing.Point(231, 305);
			this.btnSingle.Name = "btnSingle";
			this.btnSingle.Size = new System.Drawing.Size(87, 28);
			this.btnSingle.TabIndex = 9;
			this.btnSingle.Text = "&Single";
			this.btnSingle.UseVisualStyleBackColor = true;
			// 
			// groupDateSelection
			// 
			this.groupDateSelection.Controls.Add(this.cboSel);
			this.groupDateSelection.Controls.Add(this.datePicker);
			this.groupDateSelection.Controls.Add(this.rbForward);
			this.groupDateSelection.Controls.Add(this.rbBackward);
			this.groupDateSelection.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupDateSelection.Location = new System.Drawing.Point(11, 13);
			this.groupDateSelection.Name = "groupDateSelection";
			this.groupDateSelection.Size = new System.Drawing.Size(523, 102);
			this.groupDateSelection.TabIndex = 0;
			this.groupDateSelection.TabStop = false;
			this.groupDateSelection.Text = "Date selection";
			// 
			// cboSel
			// 
			this.cboSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSel.FormattingEnabled = true;
			this.cboSel.Location = new System.Drawing.Point(283, 31);
			this.cboSel.Name = "cboSel";
			this.cboSel.Size = new System.Drawing.Size(219, 21);
			this.cboSel.TabIndex = 2;
			this.cboSel.SelectedIndexChanged += new System.EventHandler(this.cboSel_SelectedIndexChanged);
			// 
			// datePicker
			// 
			this.datePicker.CustomFormat = "";
			this.datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.datePicker.Location = new System.Drawing.Point(283, 63);
			this.datePicker.Name = "datePicker";
			this.datePicker.Size = new System.Drawing.Size(219, 20);
			this.datePicker.TabIndex = 3;
			this.datePicker.ValueChanged += new System.EventHandler(this.datePicker_ValueChanged);
			// 
			// rbForward
			// 
			this.rbForward.AutoSize = true;
			this.rbForward.Location = new System.Drawing.Point(17, 31);
			this.rbForward.Name = "rbForward";
			this.rbForward.Size = new System.Drawing.Size(173, 17);
			this.rbForward.TabIndex = 0;
			this.rbForward.TabStop = true;
			this.rbForward.Text = "Go &forward from start date";
			this.rbForward.UseVisualStyleBackColor = true;
			this.rbForward.CheckedChanged += new System.EventHandler(this.rbForward_CheckedChanged);
			// 
			// rbBackward
			// 
			this.rbBackward.AutoSize = true;
			this.rbBackward.Location = new System.Drawing.Point(17, 63);
			this.rbBackward.Name = "rbBackward";
			this.rbBackward.Size = new System.Drawing.Size(182, 17);
			this.rbBackward.TabIndex = 1;
			this.rbBackward.TabStop = true;
			this.rbBackward.Text = "Go &backward from end date";
			this.rbBackward.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(323, 136);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "&Consecutive reports";
			// 
			// cboPeriod
			// 
			this.cboPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPeriod.FormattingEnabled = true;
			this.cboPeriod.Location = new System.Drawing.Point(25, 154);
			this.cboPeriod.Name = "cboPeriod";
			this.cboPeriod.Size = new System.Drawing.Size(97, 21);
			this.cboPeriod.TabIndex = 2;
			this.cboPeriod.SelectedIndexChanged += new System.EventHandler(this.cboPeriod_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(25, 135);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(43, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "&Period";
			// 
			// udDur
			// 
			this.udDur.Location = new System.Drawing.Point(170, 155);
			this.udDur.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.udDur.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udDur.Name = "udDur";
			this.udDur.Size = new System.Drawing.Size(48, 20);
			this.udDur.TabIndex = 4;
			this.udDur.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udDur.ValueChanged += new System.EventHandler(this.udDur_ValueChanged);
			// 
			// lblDur
			// 
			this.lblDur.AutoSize = true;
			this.lblDur.Location = new System.Drawing.Point(167, 136);
			this.lblDur.Name = "lblDur";
			this.lblDur.Size = new System.Drawing.Size(55, 13);
			this.lblDur.TabIndex = 3;
			this.lblDur.Text = "&Duration";
			// 
			// udNum
			// 
			this.udNum.Location = new System.Drawing.Point(326, 155);
			this.udNum.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.udNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udNum.Name = "udNum";
			this.udNum.Size = new System.Drawing.Size(48, 20);
			this.udNum.TabIndex = 6;
			this.udNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udNum.ValueChanged += new System.EventHandler(this.udNum_ValueChanged);
			// 
			// txtMsg
			// 
			this.txtMsg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMsg.Location = new System.Drawing.Point(20, 198);
			this.txtMsg.Multiline = true;
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.Size = new System.Drawing.Size(509, 85);
			this.txtMsg.TabIndex = 7;
			this.txtMsg.TabStop = false;
			this.txtMsg.Text = "generate reports msg";
			this.txtMsg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// MultPeriodDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(548, 349);
			this.Controls.Add(this.txtMsg);
			this.Controls.Add(this.udNum);
			this.Controls.Add(this.lblDur);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.udDur);
			this.Controls.Add(this.groupDateSelection);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnSingle);
			this.Controls.Add(this.cboPeriod);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, "7314 ");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MultPeriodDlg";
			this.helpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Multiple Date Periods";
			this.groupDateSelection.ResumeLayout(false);
			this.groupDateSelection.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udDur)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udNum)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Button btnSingle;
		private System.Windows.Forms.GroupBox groupDateSelection;
		private System.Windows.Forms.RadioButton rbForward;
		private System.Windows.Forms.RadioButton rbBackward;
		private System.Windows.Forms.ComboBox cboSel;
		private System.Windows.Forms.DateTimePicker datePicker;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboPeriod;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown udDur;
		private System.Windows.Forms.Label lblDur;
		private System.Windows.Forms.NumericUpDown udNum;
		private System.Windows.Forms.TextBox txtMsg;
	}
}
