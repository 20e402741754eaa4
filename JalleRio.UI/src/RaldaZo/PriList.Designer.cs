namespace RaldaZo
{
	partial class PriList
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriList));
			this.tabPriEdit = new System.Windows.Forms.TabControl();
			this.tabSPC = new System.Windows.Forms.TabPage();
			this.btnCloseSPC = new System.Windows.Forms.Button();
			this.btnDeleteSPC = new System.Windows.Forms.Button();
			this.btnSendEditorSPC = new System.Windows.Forms.Button();
			this.btnCopyUserSPC = new System.Windows.Forms.Button();
			this.btnEditSPC = new System.Windows.Forms.Button();
			this.lblPriLstSPC = new System.Windows.Forms.Label();
			this.cboPriLstSPC = new System.Windows.Forms.ComboBox();
			this.tabDMS = new System.Windows.Forms.TabPage();
			this.btnCloseDMS = new System.Windows.Forms.Button();
			this.btnDeleteDMS = new System.Windows.Forms.Button();
			this.btnSendEditorDMS = new System.Windows.Forms.Button();
			this.btnCopyUserDMS = new System.Windows.Forms.Button();
			this.btnEditDMS = new System.Windows.Forms.Button();
			this.lblPriListDMS = new System.Windows.Forms.Label();
			this.cboPriLstDMS = new System.Windows.Forms.ComboBox();
			this.cboLogins = new System.Windows.Forms.ComboBox();
			this.lblLstFor = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.tabPriEdit.SuspendLayout();
			this.tabSPC.SuspendLayout();
			this.tabDMS.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabPriEdit
			// 
			this.tabPriEdit.Controls.Add(this.tabSPC);
			this.tabPriEdit.Controls.Add(this.tabDMS);
			this.tabPriEdit.Location = new System.Drawing.Point(0, 43);
			this.tabPriEdit.Name = "tabPriEdit";
			this.tabPriEdit.SelectedIndex = 0;
			this.tabPriEdit.Size = new System.Drawing.Size(392, 460);
			this.tabPriEdit.TabIndex = 1;
			// 
			// tabSPC
			// 
			this.tabSPC.BackColor = System.Drawing.SystemColors.Control;
			this.tabSPC.Controls.Add(this.btnCloseSPC);
			this.tabSPC.Controls.Add(this.btnDeleteSPC);
			this.tabSPC.Controls.Add(this.btnSendEditorSPC);
			this.tabSPC.Controls.Add(this.btnCopyUserSPC);
			this.tabSPC.Controls.Add(this.btnEditSPC);
			this.tabSPC.Controls.Add(this.lblPriLstSPC);
			this.tabSPC.Controls.Add(this.cboPriLstSPC);
			this.tabSPC.Location = new System.Drawing.Point(4, 22);
			this.tabSPC.Name = "tabSPC";
			this.tabSPC.Padding = new System.Windows.Forms.Padding(3);
			this.tabSPC.Size = new System.Drawing.Size(384, 434);
			this.tabSPC.TabIndex = 0;
			this.tabSPC.Text = "SPC";
			// 
			// btnCloseSPC
			// 
			this.btnCloseSPC.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCloseSPC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCloseSPC.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnCloseSPC.Location = new System.Drawing.Point(197, 315);
			this.btnCloseSPC.Name = "btnCloseSPC";
			this.btnCloseSPC.Size = new System.Drawing.Size(168, 106);
			this.btnCloseSPC.TabIndex = 5;
			this.btnCloseSPC.Text = "Close";
			this.btnCloseSPC.UseVisualStyleBackColor = true;
			this.btnCloseSPC.Click += new System.EventHandler(this.btnCloseSPC_Click);
			// 
			// btnDeleteSPC
			// 
			this.btnDeleteSPC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDeleteSPC.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteSPC.Image")));
			this.btnDeleteSPC.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnDeleteSPC.Location = new System.Drawing.Point(14, 193);
			this.btnDeleteSPC.Name = "btnDeleteSPC";
			this.btnDeleteSPC.Size = new System.Drawing.Size(168, 106);
			this.btnDeleteSPC.TabIndex = 3;
			this.btnDeleteSPC.Text = "Delete";
			this.btnDeleteSPC.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnDeleteSPC.UseVisualStyleBackColor = true;
			this.btnDeleteSPC.Click += new System.EventHandler(this.btnDeleteSPC_Click);
			// 
			// btnSendEditorSPC
			// 
			this.btnSendEditorSPC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSendEditorSPC.Image = ((System.Drawing.Image)(resources.GetObject("btnSendEditorSPC.Image")));
			this.btnSendEditorSPC.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnSendEditorSPC.Location = new System.Drawing.Point(197, 193);
			this.btnSendEditorSPC.Name = "btnSendEditorSPC";
			this.btnSendEditorSPC.Size = new System.Drawing.Size(168, 106);
			this.btnSendEditorSPC.TabIndex = 4;
			this.btnSendEditorSPC.Text = "Export...";
			this.btnSendEditorSPC.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnSendEditorSPC.UseVisualStyleBackColor = true;
			this.btnSendEditorSPC.Click += new System.EventHandler(this.btnSendEditorSPC_Click);
			// 
			// btnCopyUserSPC
			// 
			this.btnCopyUserSPC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCopyUserSPC.Image = ((System.Drawing.Image)(resources.GetObject("btnCopyUserSPC.Image")));
			this.btnCopyUserSPC.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnCopyUserSPC.Location = new System.Drawing.Point(197, 71);
			this.btnCopyUserSPC.Name = "btnCopyUserSPC";
			this.btnCopyUserSPC.Size = new System.Drawing.Size(168, 106);
			this.btnCopyUserSPC.TabIndex = 2;
			this.btnCopyUserSPC.Text = "Duplicate...";
			this.btnCopyUserSPC.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnCopyUserSPC.UseVisualStyleBackColor = true;
			this.btnCopyUserSPC.Click += new System.EventHandler(this.btnCopyUserSPC_Click);
			// 
			// btnEditSPC
			// 
			this.btnEditSPC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnEditSPC.Image = ((System.Drawing.Image)(resources.GetObject("btnEditSPC.Image")));
			this.btnEditSPC.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnEditSPC.Location = new System.Drawing.Point(14, 71);
			this.btnEditSPC.Name = "btnEditSPC";
			this.btnEditSPC.Size = new System.Drawing.Size(168, 106);
			this.btnEditSPC.TabIndex = 1;
			this.btnEditSPC.Text = "Edit...";
			this.btnEditSPC.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnEditSPC.UseVisualStyleBackColor = true;
			this.btnEditSPC.Click += new System.EventHandler(this.btnEditSPC_Click);
			// 
			// lblPriLstSPC
			// 
			this.lblPriLstSPC.AutoSize = true;
			this.lblPriLstSPC.Location = new System.Drawing.Point(15, 23);
			this.lblPriLstSPC.Name = "lblPriLstSPC";
			this.lblPriLstSPC.Size = new System.Drawing.Size(70, 13);
			this.lblPriLstSPC.TabIndex = 0;
			this.lblPriLstSPC.Text = "Priority List";
			// 
			// cboPriLstSPC
			// 
			this.cboPriLstSPC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPriLstSPC.FormattingEnabled = true;
			this.cboPriLstSPC.Location = new System.Drawing.Point(101, 20);
			this.cboPriLstSPC.Name = "cboPriLstSPC";
			this.cboPriLstSPC.Size = new System.Drawing.Size(264, 21);
			this.cboPriLstSPC.TabIndex = 0;
			// 
			// tabDMS
			// 
			this.tabDMS.BackColor = System.Drawing.SystemColors.Control;
			this.tabDMS.Controls.Add(this.btnCloseDMS);
			this.tabDMS.Controls.Add(this.btnDeleteDMS);
			this.tabDMS.Controls.Add(this.btnSendEditorDMS);
			this.tabDMS.Controls.Add(this.btnCopyUserDMS);
			this.tabDMS.Controls.Add(this.btnEditDMS);
			this.tabDMS.Controls.Add(this.lblPriListDMS);
			this.tabDMS.Controls.Add(this.cboPriLstDMS);
			this.tabDMS.Location = new System.Drawing.Point(4, 22);
			this.tabDMS.Name = "tabDMS";
			this.tabDMS.Padding = new System.Windows.Forms.Padding(3);
			this.tabDMS.Size = new System.Drawing.Size(384, 434);
			this.tabDMS.TabIndex = 1;
			this.tabDMS.Text = "DMS";
			// 
			// btnCloseDMS
			// 
			this.btnCloseDMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCloseDMS.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnCloseDMS.Location = new System.Drawing.Point(197, 315);
			this.btnCloseDMS.Name = "btnCloseDMS";
			this.btnCloseDMS.Size = new System.Drawing.Size(168, 106);
			this.btnCloseDMS.TabIndex = 6;
			this.btnCloseDMS.Text = "Close";
			this.btnCloseDMS.UseVisualStyleBackColor = true;
			this.btnCloseDMS.Click += new System.EventHandler(this.btnCloseDMS_Click);
			// 
			// btnDeleteDMS
			// 
			this.btnDeleteDMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDeleteDMS.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteDMS.Image")));
			this.btnDeleteDMS.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnDeleteDMS.Location = new System.Drawing.Point(14, 193);
			this.btnDeleteDMS.Name = "btnDeleteDMS";
			this.btnDeleteDMS.Size = new System.Drawing.Size(168, 106);
			this.btnDeleteDMS.TabIndex = 4;
			this.btnDeleteDMS.Text = "Delete";
			this.btnDeleteDMS.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnDeleteDMS.UseVisualStyleBackColor = true;
			this.btnDeleteDMS.Click += new System.EventHandler(this.btnDeleteDMS_Click);
			// 
			// btnSendEditorDMS
			// 
			this.btnSendEditorDMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSendEditorDMS.Image = ((System.Drawing.Image)(resources.GetObject("btnSendEditorDMS.Image")));
			this.btnSendEditorDMS.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnSendEditorDMS.Location = new System.Drawing.Point(197, 193);
			this.btnSendEditorDMS.Name = "btnSendEditorDMS";
			this.btnSendEditorDMS.Size = new System.Drawing.Size(168, 106);
			this.btnSendEditorDMS.TabIndex = 5;
			this.btnSendEditorDMS.Text = "Export...";
			this.btnSendEditorDMS.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnSendEditorDMS.UseVisualStyleBackColor = true;
			this.btnSendEditorDMS.Click += new System.EventHandler(this.btnSendEditorDMS_Click);
			// 
			// btnCopyUserDMS
			// 
			this.btnCopyUserDMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCopyUserDMS.Image = ((System.Drawing.Image)(resources.GetObject("btnCopyUserDMS.Image")));
			this.btnCopyUserDMS.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnCopyUserDMS.Location = new System.Drawing.Point(197, 71);
			this.btnCopyUserDMS.Name = "btnCopyUserDMS";
			this.btnCopyUserDMS.Size = new System.Drawing.Size(168, 106);
			this.btnCopyUserDMS.TabIndex = 3;
			this.btnCopyUserDMS.Text = "Duplicate...";
			this.btnCopyUserDMS.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnCopyUserDMS.UseVisualStyleBackColor = true;
			this.btnCopyUserDMS.Click += new System.EventHandler(this.btnCopyUserDMS_Click);
			// 
			// btnEditDMS
			// 
			this.btnEditDMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnEditDMS.Image = ((System.Drawing.Image)(resources.GetObject("btnEditDMS.Image")));
			this.btnEditDMS.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnEditDMS.Location = new System.Drawing.Point(14, 71);
			this.btnEditDMS.Name = "btnEditDMS";
			this.btnEditDMS.Size = new System.Drawing.Size(168, 106);
			this.btnEditDMS.TabIndex = 2;
			this.btnEditDMS.Text = "Edit...";
			this.btnEditDMS.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnEditDMS.UseVisualStyleBackColor = true;
			this.btnEditDMS.Click += new System.EventHandler(this.btnEditDMS_Click);
			// 
			// lblPriListDMS
			// 
			this.lblPriListDMS.AutoSize = true;
			this.lblPriListDMS.Location = new System.Drawing.Point(15, 23);
			this.lblPriListDMS.Name = "lblPriListDMS";
			this.lblPriListDMS.Size = new System.Drawing.Size(70, 13);
			this.lblPriListDMS.TabIndex = 0;
			this.lblPriListDMS.Text = "Priority List";
			// 
			// cboPriLstDMS
			// 
			this.cboPriLstDMS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPriLstDMS.FormattingEnabled = true;
			this.cboPriLstDMS.Location = new System.Drawing.Point(101, 20);
			this.cboPriLstDMS.Name = "cboPriLstDMS";
			this.cboPriLstDMS.Size = new System.Drawing.Size(264, 21);
			this.cboPriLstDMS.TabIndex = 1;
			// 
			// cboLogins
			// 
			this.cboLogins.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLogins.FormattingEnabled = true;
			this.cboLogins.Location = new System.Drawing.Point(117, 13);
			this.cboLogins.Name = "cboLogins";
			this.cboLogins.Size = new System.Drawing.Size(245, 21);
			this.cboLogins.Sorted = true;
			this.cboLogins.TabIndex = 0;
			this.cboLogins.SelectedIndexChanged += new System.EventHandler(this.cboLogins_SelectedIndexChanged);
			// 
			// lblLstFor
			// 
			this.lblLstFor.AutoSize = true;
			this.lblLstFor.Location = new System.Drawing.Point(8, 18);
			this.lblLstFor.Name = "lblLstFor";
			this.lblLstFor.Size = new System.Drawing.Size(95, 13);
			this.lblLstFor.TabIndex = 2;
			this.lblLstFor.Text = "Priority Lists for";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "GainSeek.CHM";
			// 
			// PriList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCloseSPC;
			this.ClientSize = new System.Drawing.Size(391, 502);
			this.Controls.Add(this.lblLstFor);
			this.Controls.Add(this.cboLogins);
			this.Controls.Add(this.tabPriEdit);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, "7709");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PriList";
			this.helpProvider.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Priority List Editor";
			this.Load += new System.EventHandler(this.PriList_Load);
			this.tabPriEdit.ResumeLayout(false);
			this.tabSPC.ResumeLayout(false);
			this.tabSPC.PerformLayout();
			this.tabDMS.ResumeLayout(false);
			this.tabDMS.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.TabControl tabPriEdit;
		private System.Windows.Forms.TabPage tabSPC;
		private System.Windows.Forms.TabPage tabDMS;
		private System.Windows.Forms.Label lblPriLstSPC;
		private System.Windows.Forms.ComboBox cboPriLstSPC;
		private System.Windows.Forms.Button btnCloseSPC;
		private System.Windows.Forms.Button btnDeleteSPC;
		private System.Windows.Forms.Button btnSendEditorSPC;
		private System.Windows.Forms.Button btnCopyUserSPC;
		private System.Windows.Forms.Button btnEditSPC;
		private System.Windows.Forms.Button btnCloseDMS;
		private System.Windows.Forms.Button btnDeleteDMS;
		private System.Windows.Forms.Button btnSendEditorDMS;
		private System.Windows.Forms.Button btnCopyUserDMS;
		private System.Windows.Forms.Button btnEditDMS;
		private System.Windows.Forms.Label lblPriListDMS;
		private System.Windows.Forms.ComboBox cboPriLstDMS;
		private System.Windows.Forms.ComboBox cboLogins;
		private System.Windows.Forms.Label lblLstFor;
		private System.Windows.Forms.HelpProvider helpProvider;
	}
}
