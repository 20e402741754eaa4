namespace JalleRio
{
    partial class EditDataDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.TabControl tabL;
        private System.Windows.Forms.TabPage tabPageData;
        private System.Windows.Forms.TabPage tabPageTrace;
        private System.Windows.Forms.TabPage tabPageNote;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblPartNo;
        private System.Windows.Forms.Label lblProcess;
        private System.Windows.Forms.Label lblDateTime;
        private System.Windows.Forms.Label lblDT;
        private System.Windows.Forms.TextBox txtDateTime;
        private System.Windows.Forms.ComboBox cboUDL1;
        private System.Windows.Forms.Label lblUDL1;
        private System.Windows.Forms.Button btnDT;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.ComboBox cboEvent;
        private System.Windows.Forms.Label lblEvent;
        private System.Windows.Forms.CheckBox chkMon;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabPage tabPageLinks;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ListView lvPic;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label lnkLbl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageAudit;
        private System.Windows.Forms.DataGridView dbgView;
        private System.Windows.Forms.Timer tmrTooltip;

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
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tabL = new System.Windows.Forms.TabControl();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.tabPageTrace = new System.Windows.Forms.TabPage();
            this.cboUDL1 = new System.Windows.Forms.ComboBox();
            this.lblUDL1 = new System.Windows.Forms.Label();
            this.btnDT = new System.Windows.Forms.Button();
            this.txtDateTime = new System.Windows.Forms.TextBox();
            this.lblDT = new System.Windows.Forms.Label();
            this.tabPageNote = new System.Windows.Forms.TabPage();
            this.lnkLbl = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.cboEvent = new System.Windows.Forms.ComboBox();
            this.lblEvent = new System.Windows.Forms.Label();
            this.tabPageLinks = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lvPic = new System.Windows.Forms.ListView();
            this.tabPageAudit = new System.Windows.Forms.TabPage();
            this.dbgView = new System.Windows.Forms.DataGridView();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblPartNo = new System.Windows.Forms.Label();
            this.lblProcess = new System.Windows.Forms.Label();
            this.lblDateTime = new System.Windows.Forms.Label();
            this.chkMon = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tmrTooltip = new System.Windows.Forms.Timer(this.components);
            this.tabL.SuspendLayout();
            this.tabPageTrace.SuspendLayout();
            this.tabPageNote.SuspendLayout();
            this.tabPageLinks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageAudit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbgView)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(522, 428);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 28);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // tabL
            // 
            this.tabL.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.tabL.Controls.Add(this.tabPageData);
            this.tabL.Controls.Add(this.tabPageTrace);
            this.tabL.Controls.Add(this.tabPageNote);
            this.tabL.Controls.Add(this.tabPageLinks);
            this.tabL.Controls.Add(this.tabPageAudit);
            this.tabL.Location = new System.Drawing.Point(4, 50);
            this.tabL.Name = "tabL";
            this.tabL.SelectedIndex = 0;
            this.tabL.Size = new System.Drawing.Size(782, 370);
            this.tabL.TabIndex = 6;
            // 
            // tabPageData
            // 
            this.tabPageData.AutoScroll = true;
            this.tabPageData.Location = new System.Drawing.Point(4, 22);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageData.Size = new System.Drawing.Size(774, 344);
            this.tabPageData.TabIndex = 0;
            this.tabPageData.Text = "Data";
            this.tabPageData.UseVisualStyleBackColor = true;
            // 
            // tabPageTrace
            // 
            this.tabPageTrace.AutoScroll = true;
            this.tabPageTrace.Controls.Add(this.cboUDL1);
            this.tabPageTrace.Controls.Add(this.lblUDL1);
            this.tabPageTrace.Controls.Add(this.btnDT);
            this.tabPageTrace.Controls.Add(this.txtDateTime);
            this.tabPageTrace.Controls.Add(this.lblDT);
            this.tabPageTrace.Location = new System.Drawing.Point(4, 22);
            this.tabPageTrace.Name = "tabPageTrace";
            this.tabPageTrace.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTrace.Size = new System.Drawing.Size(774, 344);
            this.tabPageTrace.TabIndex = 1;
            this.tabPageTrace.Text = "Traceability";
            this.tabPageTrace.UseVisualStyleBackColor = true;
            // 
            // cboUDL1
            // 
            this.cboUDL1.FormattingEnabled = true;
            this.cboUDL1.Location = new System.Drawing.Point(230, 43);
            this.cboUDL1.Name = "cboUDL1";
            this.cboUDL1.Size = new System.Drawing.Size(482, 21);
            this.cboUDL1.TabIndex = 4;
            // 
            // lblUDL1
            // 
            this.lblUDL1.AutoSize = true;
            this.lblUDL1.Location = new System.Drawing.Point(32, 47);
            this.lblUDL1.Name = "lblUDL1";
            this.lblUDL1.Size = new System.Drawing.Size(47, 13);
            this.lblUDL1.TabIndex = 3;
            this.lblUDL1.Text = "[UDL1]";
            // 
            // btnDT
            // 
            this.btnDT.BackgroundImage = global::JalleRio.Filter.calndr20;
            this.btnDT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDT.Location = new System.Drawing.Point(688, 11);
            this.btnDT.Name = "btnDT";
            this.btnDT.Size = new System.Drawing.Size(27, 27);
            this.btnDT.TabIndex = 2;
            this.btnDT.UseVisualStyleBackColor = true;
            this.btnDT.Click += new System.EventHandler(this.btnDT_Click);
            // 
            // txtDateTime
            // 
            this.txtDateTime.Location = new System.Drawing.Point(230, 12);
            this.txtDateTime.Name = "txtDateTime";
            this.txtDateTime.Size = new System.Drawing.Size(452, 20);
            this.txtDateTime.TabIndex = 1;
            // 
            // lblDT
            // 
            this.lblDT.AutoSize = true;
            this.lblDT.Location = new System.Drawing.Point(32, 16);
            this.lblDT.Name = "lblDT";
            this.lblDT.Size = new System.Drawing.Size(67, 13);
            this.lblDT.TabIndex = 0;
            this.lblDT.Text = "Date/Time";
            // 
            // tabPageNote
            // 
            this.tabPageNote.Controls.Add(this.lnkLbl);
            this.tabPageNote.Controls.Add(this.txtNote);
            this.tabPageNote.Controls.Add(this.lblNote);
            this.tabPageNote.Controls.Add(this.cboEvent);
            this.tabPageNote.Controls.Add(this.lblEvent);
            this.tabPageNote.Location = new System.Drawing.Point(4, 22);
            this.tabPageNote.Name = "tabPageNote";
            this.tabPageNote.Size = new System.Drawing.Size(774, 344);
            this.tabPageNote.TabIndex = 2;
            this.tabPageNote.Text = "Note and Corrective Action";
            this.tabPageNote.UseVisualStyleBackColor = true;
            // 
            // lnkLbl
            // 
            this.lnkLbl.AutoSize = true;
            this.lnkLbl.Location = new System.Drawing.Point(21, 330);
            this.lnkLbl.Name = "lnkLbl";
            this.lnkLbl.Size = new System.Drawing.Size(259, 13);
            this.lnkLbl.TabIndex = 4;
            this.lnkLbl.Text = "Click on the Note Links tab to view the links";
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(23, 78);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNote.Size = new System.Drawing.Size(730, 244);
            this.txtNote.TabIndex = 3;
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(20, 55);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(34, 13);
            this.lblNote.TabIndex = 2;
            this.lblNote.Text = "Note";
            // 
            // cboEvent
            // 
            this.cboEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEvent.FormattingEnabled = true;
            this.cboEvent.Location = new System.Drawing.Point(278, 17);
            this.cboEvent.Name = "cboEvent";
            this.cboEvent.Size = new System.Drawing.Size(332, 21);
            this.cboEvent.TabIndex = 1;
            // 
            // lblEvent
            // 
            this.lblEvent.AutoSize = true;
            this.lblEvent.Location = new System.Drawing.Point(20, 21);
            this.lblEvent.Name = "lblEvent";
            this.lblEvent.Size = new System.Drawing.Size(40, 13);
            this.lblEvent.TabIndex = 0;
            this.lblEvent.Text = "Event";
            // 
            // tabPageLinks
            // 
            this.tabPageLinks.Controls.Add(this.label1);
            this.tabPageLinks.Controls.Add(this.pictureBox1);
            this.tabPageLinks.Controls.Add(this.lvPic);
            this.tabPageLinks.Location = new System.Drawing.Point(4, 22);
            this.tabPageLinks.Name = "tabPageLinks";
            this.tabPageLinks.Size = new System.Drawing.Size(774, 344);
            this.tabPageLinks.TabIndex = 3;
            this.tabPageLinks.Text = "Note Links";
            this.tabPageLinks.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(309, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Left double-click on an image below to open the link.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(355, 25);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(423, 319);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // lvPic
            // 
            this.lvPic.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvPic.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvPic.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvPic.HideSelection = false;
            this.lvPic.Location = new System.Drawing.Point(0, 25);
            this.lvPic.MultiSelect = false;
            this.lvPic.Name = "lvPic";
            this.lvPic.Size = new System.Drawing.Size(355, 319);
            this.lvPic.TabIndex = 13;
            this.lvPic.TabStop = false;
            this.lvPic.UseCompatibleStateImageBehavior = false;
            this.lvPic.SelectedIndexChanged += new System.EventHandler(this.lvPic_SelectedIndexChanged);
            this.lvPic.DoubleClick += new System.EventHandler(this.lvPic_DoubleClick);
            // 
            // tabPageAudit
            // 
            this.tabPageAudit.Controls.Add(this.dbgView);
            this.tabPageAudit.Location = new System.Drawing.Point(4, 22);
            this.tabPageAudit.Name = "tabPageAudit";
            this.tabPageAudit.Size = new System.Drawing.Size(774, 344);
            this.tabPageAudit.TabIndex = 4;
            this.tabPageAudit.Text = "Audit Trail";
            this.tabPageAudit.UseVisualStyleBackColor = true;
            // 
            // dbgView
            // 
            this.dbgView.AllowUserToAddRows = false;
            this.dbgView.AllowUserToDeleteRows = false;
            this.dbgView.AllowUserToResizeRows = false;
            this.dbgView.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.dbgView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dbgView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dbgView.Location = new System.Drawing.Point(7, 12);
            this.dbgView.Name = "dbgView";
            this.dbgView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dbgView.Size = new System.Drawing.Size(757, 261);
            this.dbgView.TabIndex = 1;
            this.dbgView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dbgView_CellMouseDoubleClick);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSave.CausesValidation = false;
            this.btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSave.Location = new System.Drawing.Point(161, 428);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(101, 28);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblPartNo
            // 
            this.lblPartNo.AutoSize = true;
            this.lblPartNo.Location = new System.Drawing.Point(12, 7);
            this.lblPartNo.Name = "lblPartNo";
            this.lblPartNo.Size = new System.Drawing.Size(29, 13);
            this.lblPartNo.TabIndex = 1;
            this.lblPartNo.Text = "[pn]";
            this.lblPartNo.UseMnemonic = false;
            // 
            // lblProcess
            // 
            this.lblProcess.AutoSize = true;
            this.lblProcess.Location = new System.Drawing.Point(12, 25);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(73, 13);
            this.lblProcess.TabIndex = 3;
            this.lblProcess.Text = "[proc/desc]";
            this.lblProcess.UseMnemonic = false;
            // 
            // lblDateTime
            // 
            this.lblDateTime.AutoSize = true;
            this.lblDateTime.Location = new System.Drawing.Point(616, 25);
            this.lblDateTime.Name = "lblDateTime";
            this.lblDateTime.Size = new System.Drawing.Size(26, 13);
            this.lblDateTime.TabIndex = 5;
            this.lblDateTime.Text = "[dt]";
            // 
            // chkMon
            // 
            this.chkMon.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.chkMon.AutoSize = true;
            this.chkMon.Location = new System.Drawing.Point(303, 435);
            this.chkMon.Name = "chkMon";
            this.chkMon.Size = new System.Drawing.Size(179, 17);
            this.chkMon.TabIndex = 8;
            this.chkMon.Text = "Update Monitor information";
            this.chkMon.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tmrTooltip
            // 
            this.tmrTooltip.Interval = 1000;
            this.tmrTooltip.Tick += new System.EventHandler(this.tmrTooltip_Tick);
            // 
            // EditDataDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(784, 464);
            this.Controls.Add(this.chkMon);
            this.Controls.Add(this.lblDateTime);
            this.Controls.Add(this.lblProcess);
            this.Controls.Add(this.lblPartNo);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tabL);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpKeyword(this, "5273");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(100, 50);
            this.Name = "EditDataDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditDataDlg_FormClosing);
            this.tabL.ResumeLayout(false);
            this.tabPageTrace.ResumeLayout(false);
            this.tabPageTrace.PerformLayout();
            this.tabPageNote.ResumeLayout(false);
            this.tabPageNote.PerformLayout();
            this.tabPageLinks.ResumeLayout(false);
            this.tabPageLinks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageAudit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dbgView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
