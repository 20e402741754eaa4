namespace JalleRio
{
	partial class SelectVStatDlg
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
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectVStatDlg));
			this.btnMagnify = new System.Windows.Forms.Button();
			this.txtStatSearch = new System.Windows.Forms.TextBox();
			this.lblStatSearch = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lstStat = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// btnMagnify
			// 
			this.btnMagnify.Image = ((System.Drawing.Image)(resources.GetObject("btnMagnify.Image")));
			this.btnMagnify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnMagnify.Location = new System.Drawing.Point(317, 257);
			this.btnMagnify.Name = "btnMagnify";
			this.btnMagnify.Size = new System.Drawing.Size(167, 28);
			this.btnMagnify.TabIndex = 2;
			this.btnMagnify.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnMagnify.UseVisualStyleBackColor = true;
			this.btnMagnify.Click += new System.EventHandler(this.btnMagnify_Click);
			// 
			// txtStatSearch
			// 
			this.txtStatSearch.Location = new System.Drawing.Point(12, 265);
			this.txtStatSearch.Name = "txtStatSearch";
			this.txtStatSearch.Size = new System.Drawing.Size(165, 20);
			this.txtStatSearch.TabIndex = 1;
			this.txtStatSearch.TextChanged += new System.EventHandler(this.txtStatSearch_TextChanged);
			// 
			// lblStatSearch
			// 
			this.lblStatSearch.AutoSize = true;
			this.lblStatSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblStatSearch.Location = new System.Drawing.Point(9, 249);
			this.lblStatSearch.Name = "lblStatSearch";
			this.lblStatSearch.Size = new System.Drawing.Size(47, 13);
			this.lblStatSearch.TabIndex = 34;
			this.lblStatSearch.Text = "Search";
			// 
			// lstStat
			// 
			this.lstStat.FormattingEnabled = true;
			this.lstStat.Location = new System.Drawing.Point(12, 12);
			this.lstStat.Name = "lstStat";
			this.lstStat.Size = new System.Drawing.Size(472, 225);
			this.lstStat.Sorted = true;
			this.lstStat.TabIndex = 0;
			this.lstStat.DoubleClick += new System.EventHandler(this.lstStat_DoubleClick);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(12, 301);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(87, 28);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(397, 301);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(87, 28);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "GainSeek.chm";
			// 
			// SelectVStatDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(498, 342);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstStat);
			this.Controls.Add(this.btnMagnify);
			this.Controls.Add(this.txtStatSearch);
			this.Controls.Add(this.lblStatSearch);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectVStatDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Statistic";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnMagnify;
		private System.Windows.Forms.TextBox txtStatSearch;
		private System.Windows.Forms.Label lblStatSearch;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ListBox lstStat;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.HelpProvider helpProvider;
	}
}
