using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Confirms the deletion of one standard and asks whether its data goes too. Deleting the
    /// data needs the delete-data right, as the range delete does; the standard alone needs only
    /// the delete-standard right the caller has already checked.
    /// </summary>
    public class DeleteStdDlg : Form
    {
        private Label lblMsg;
        private RadioButton optStdOnly;
        private RadioButton optStdAndData;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="partNumber">the part number named in the question</param>
        public DeleteStdDlg(string partNumber)
        {
            InitializeComponent();
            // partNumber must not be null. It is trimmed before it goes into the question.
            lblMsg.Text = HSIStrings.GetResourceString(Resources.DeleteItem, partNumber.Trim());
        }

        /// <summary>
        /// True when the data is to be deleted with the standard.
        /// </summary>
        public bool DeleteData
        {
            // The standard-only option starts checked, so data is deleted only by an explicit
            // choice.
            get { return optStdAndData.Checked; }
        }

        /// <summary>
        /// Enter triggers Cancel, because AcceptButton is btnCancel. Deleting needs a click on this
        /// button.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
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
            this.lblMsg = new Label();
            this.optStdOnly = new RadioButton();
            this.optStdAndData = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new Point(12, 9);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(300, 40);
            this.lblMsg.TabIndex = 0;
            // 
            // optStdOnly
            // 
            this.optStdOnly.AutoSize = true;
            this.optStdOnly.Checked = true;
            this.optStdOnly.Location = new Point(24, 54);
            this.optStdOnly.Name = "optStdOnly";
            this.optStdOnly.TabIndex = 1;
            this.optStdOnly.TabStop = true;
            this.optStdOnly.Text = SysAdmin.StdOnly;
            this.optStdOnly.UseVisualStyleBackColor = true;
            // 
            // optStdAndData
            // 
            this.optStdAndData.AutoSize = true;
            this.optStdAndData.Location = new Point(24, 78);
            this.optStdAndData.Name = "optStdAndData";
            this.optStdAndData.TabIndex = 2;
            this.optStdAndData.Text = SysAdmin.StdAndData;
            this.optStdAndData.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(12, 112);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = Resources.Delete;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(225, 112);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DeleteStdDlg
            // 
            this.AcceptButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 152);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.optStdAndData);
            this.Controls.Add(this.optStdOnly);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteStdDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = SysAdmin.DeleteStd;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
