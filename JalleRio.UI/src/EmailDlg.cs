using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Lets the user review and edit an e-mail before it is sent: recipients (separated by
    /// ";"), sender, subject, text, format (1 HTML, 2 plain text) and the files to attach.
    /// The caller sends it.
    /// </summary>
    public class EmailDlg : Form
    {
        private Label lblTo;
        private TextBox txtTo;
        private Label lblFrom;
        private TextBox txtFrom;
        private Label lblSubject;
        private TextBox txtSubject;
        private TextBox txtComment;
        private RadioButton optHtml;
        private RadioButton optText;
        private CheckBox chkAttachments;
        private CheckedListBox lstFiles;
        private Button btnAddFile;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="to">recipients, separated by ";"</param>
        /// <param name="from">sender address</param>
        /// <param name="subject">subject line</param>
        /// <param name="comment">message text</param>
        /// <param name="format">1 for HTML, 2 for plain text</param>
        /// <param name="attachments">files offered for attaching; each item's text is the path</param>
        /// <param name="attach">attach the files (all start checked)</param>
        public EmailDlg(string to, string from, string subject, string comment, int format, List<ListItem> attachments, bool attach)
        {
            InitializeComponent();
            txtTo.Text = to ?? string.Empty;
            txtFrom.Text = from ?? string.Empty;
            txtSubject.Text = subject ?? string.Empty;
            txtComment.Text = comment ?? string.Empty;
            // Any value other than 1, including 0, means plain text, and Format then returns 2.
            optHtml.Checked = format == 1;
            optText.Checked = format != 1;
            if (attachments != null)
            {
                foreach (ListItem item in attachments)
                {
                    // Only the item's text is kept. SelectedFiles returns these strings, not the
                    // ListItems.
                    lstFiles.Items.Add(item.ToString(), true);
                }
            }
            chkAttachments.Checked = attach;
            // Set directly because CheckedChanged does not fire when attach is false and the box
            // is already unchecked.
            lstFiles.Enabled = attach;
            btnAddFile.Enabled = attach;
        }

        /// <summary>
        /// Hides the attach check box. The file list then always counts as attached.
        /// </summary>
        public void HideChkAttachments()
        {
            chkAttachments.Visible = false;
            // Without this, a hidden, unchecked box would make SelectedFiles always empty.
            chkAttachments.Checked = true;
        }

        public string To
        {
            get { return txtTo.Text; }
        }

        public string From
        {
            get { return txtFrom.Text; }
        }

        public string Subject
        {
            get { return txtSubject.Text; }
        }

        public string Comment
        {
            get { return txtComment.Text; }
        }

        /// <summary>
        /// 1 for HTML, 2 for plain text.
        /// </summary>
        public int Format
        {
            // optText is never read; anything that is not HTML counts as 2.
            get { return optHtml.Checked ? 1 : 2; }
        }

        /// <summary>
        /// Paths of the checked files; empty when attaching is off.
        /// </summary>
        public List<string> SelectedFiles
        {
            get
            {
                List<string> files = new List<string>();
                // Checked files are dropped when attaching is off, in the list order.
                if (chkAttachments.Checked)
                {
                    foreach (object item in lstFiles.CheckedItems)
                    {
                        files.Add(item.ToString());
                    }
                }
                return files;
            }
        }

        private void chkAttachments_CheckedChanged(object sender, EventArgs e)
        {
            lstFiles.Enabled = chkAttachments.Checked;
            btnAddFile.Enabled = chkAttachments.Checked;
        }

        private void btnAddFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    foreach (string file in dlg.FileNames)
                    {
                        // An exact string match, so the same path typed with different case is
                        // added twice.
                        if (!lstFiles.Items.Contains(file))
                        {
                            lstFiles.Items.Add(file, true);
                        }
                    }
                }
            }
        }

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
            this.lblTo = new Label();
            this.txtTo = new TextBox();
            this.lblFrom = new Label();
            this.txtFrom = new TextBox();
            this.lblSubject = new Label();
            this.txtSubject = new TextBox();
            this.txtComment = new TextBox();
            this.optHtml = new RadioButton();
            this.optText = new RadioButton();
            this.chkAttachments = new CheckBox();
            this.lstFiles = new CheckedListBox();
            this.btnAddFile = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new Point(12, 15);
            this.lblTo.Name = "lblTo";
            this.lblTo.TabIndex = 0;
            this.lblTo.Text = "To:";
            // 
            // txtTo
            // 
            this.txtTo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTo.Location = new Point(80, 12);
            this.txtTo.Name = "txtTo";
            this.txtTo.Size = new Size(400, 20);
            this.txtTo.TabIndex = 1;
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new Point(12, 41);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.TabIndex = 2;
            this.lblFrom.Text = "From:";
            // 
            // txtFrom
            // 
            this.txtFrom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFrom.Location = new Point(80, 38);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new Size(400, 20);
            this.txtFrom.TabIndex = 3;
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new Point(12, 67);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.TabIndex = 4;
            this.lblSubject.Text = "Subject:";
            // 
            // txtSubject
            // 
            this.txtSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSubject.Location = new Point(80, 64);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new Size(400, 20);
            this.txtSubject.TabIndex = 5;
            // 
            // txtComment
            // 
            this.txtComment.AcceptsReturn = true;
            this.txtComment.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtComment.Location = new Point(12, 94);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = ScrollBars.Vertical;
            this.txtComment.Size = new Size(468, 170);
            this.txtComment.TabIndex = 6;
            // 
            // optHtml
            // 
            this.optHtml.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.optHtml.AutoSize = true;
            this.optHtml.Location = new Point(12, 272);
            this.optHtml.Name = "optHtml";
            this.optHtml.TabIndex = 7;
            this.optHtml.Text = "HTML";
            this.optHtml.UseVisualStyleBackColor = true;
            // 
            // optText
            // 
            this.optText.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.optText.AutoSize = true;
            this.optText.Location = new Point(90, 272);
            this.optText.Name = "optText";
            this.optText.TabIndex = 8;
            this.optText.Text = "Plain text";
            this.optText.UseVisualStyleBackColor = true;
            // 
            // chkAttachments
            // 
            this.chkAttachments.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkAttachments.AutoSize = true;
            this.chkAttachments.Location = new Point(12, 298);
            this.chkAttachments.Name = "chkAttachments";
            this.chkAttachments.TabIndex = 9;
            this.chkAttachments.Text = "Attach files";
            this.chkAttachments.UseVisualStyleBackColor = true;
            this.chkAttachments.CheckedChanged += new EventHandler(this.chkAttachments_CheckedChanged);
            // 
            // lstFiles
            // 
            this.lstFiles.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstFiles.CheckOnClick = true;
            this.lstFiles.FormattingEnabled = true;
            this.lstFiles.HorizontalScrollbar = true;
            this.lstFiles.IntegralHeight = false;
            this.lstFiles.Location = new Point(12, 320);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new Size(375, 80);
            this.lstFiles.TabIndex = 10;
            // 
            // btnAddFile
            // 
            this.btnAddFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAddFile.Location = new Point(393, 320);
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new Size(87, 28);
            this.btnAddFile.TabIndex = 11;
            this.btnAddFile.Text = "Add file...";
            this.btnAddFile.UseVisualStyleBackColor = true;
            this.btnAddFile.Click += new EventHandler(this.btnAddFile_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 410);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "Send";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(393, 410);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EmailDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(492, 450);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnAddFile);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.chkAttachments);
            this.Controls.Add(this.optText);
            this.Controls.Add(this.optHtml);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.txtFrom);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.txtTo);
            this.Controls.Add(this.lblTo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 360);
            this.Name = "EmailDlg";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = SysAdmin.Email;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
