using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Asks for a new password twice and, when needed, the old one. WinFunctions checks the old
    /// password and the password history; this dialog only makes sure both new entries match.
    /// It may be shown again after a refused change, and starts empty each time.
    /// </summary>
    public class ChangePasswordDlg : Form
    {
        /// <summary>
        /// Also decides, on every show, whether the old or the new password field gets the focus.
        /// </summary>
        private bool needOld;

        private Label lblOld;
        private TextBox txtOld;
        private Label lblNew;
        private TextBox txtNew;
        private Label lblConfirm;
        private TextBox txtConfirm;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="needOld">show the old password field</param>
        public ChangePasswordDlg(bool needOld)
        {
            InitializeComponent();
            this.needOld = needOld;
            if (!needOld)
            {
                // The new-password fields move up into the place of the old one.
                int shift = lblNew.Top - lblOld.Top;
                lblOld.Visible = false;
                txtOld.Visible = false;
                foreach (Control c in new Control[] { lblNew, txtNew, lblConfirm, txtConfirm, btnOK, btnCancel })
                {
                    c.Top -= shift;
                }
                // The shift is the row pitch, 42 - 12 = 30 px, so the client area shrinks from 144
                // to 114 high.
                ClientSize = new Size(ClientSize.Width, ClientSize.Height - shift);
            }
        }

        public string NewPass()
        {
            return txtNew.Text;
        }

        public string OldPass()
        {
            return txtOld.Text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An ordinal comparison. Two empty entries match and pass, so empty passwords are left
            // to the caller.
            if (txtNew.Text != txtConfirm.Text)
            {
                HSIMsg.Show("The new password and its confirmation do not match.");
                // Only the confirmation is cleared. The new entry stays selected, so typing
                // replaces it.
                txtConfirm.Text = string.Empty;
                txtNew.SelectAll();
                txtNew.Focus();
                return;
            }
            // btnOK has no DialogResult of its own, so the early return above keeps the dialog
            // open.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void changePasswordDlg_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // Focus is set here rather than in the constructor because it only takes hold once
                // the form is visible.
                txtOld.Text = string.Empty;
                txtNew.Text = string.Empty;
                txtConfirm.Text = string.Empty;
                if (needOld)
                {
                    txtOld.Focus();
                }
                else
                {
                    txtNew.Focus();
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
            this.lblOld = new Label();
            this.txtOld = new TextBox();
            this.lblNew = new Label();
            this.txtNew = new TextBox();
            this.lblConfirm = new Label();
            this.txtConfirm = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblOld
            // 
            this.lblOld.AutoSize = true;
            this.lblOld.Location = new Point(12, 12);
            this.lblOld.Name = "lblOld";
            this.lblOld.TabIndex = 0;
            this.lblOld.Text = "Old password:";
            // 
            // txtOld
            // 
            this.txtOld.Location = new Point(130, 9);
            this.txtOld.Name = "txtOld";
            this.txtOld.PasswordChar = '*';
            this.txtOld.Size = new Size(170, 20);
            this.txtOld.TabIndex = 1;
            this.txtOld.UseSystemPasswordChar = true;
            // 
            // lblNew
            // 
            this.lblNew.AutoSize = true;
            this.lblNew.Location = new Point(12, 42);
            this.lblNew.Name = "lblNew";
            this.lblNew.TabIndex = 2;
            this.lblNew.Text = "New password:";
            // 
            // txtNew
            // 
            this.txtNew.Location = new Point(130, 39);
            this.txtNew.Name = "txtNew";
            this.txtNew.PasswordChar = '*';
            this.txtNew.Size = new Size(170, 20);
            this.txtNew.TabIndex = 3;
            this.txtNew.UseSystemPasswordChar = true;
            // 
            // lblConfirm
            // 
            this.lblConfirm.AutoSize = true;
            this.lblConfirm.Location = new Point(12, 72);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.TabIndex = 4;
            this.lblConfirm.Text = "Confirm new password:";
            // 
            // txtConfirm
            // 
            this.txtConfirm.Location = new Point(130, 69);
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.PasswordChar = '*';
            this.txtConfirm.Size = new Size(170, 20);
            this.txtConfirm.TabIndex = 5;
            this.txtConfirm.UseSystemPasswordChar = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(12, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(213, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ChangePasswordDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(312, 144);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.txtNew);
            this.Controls.Add(this.lblNew);
            this.Controls.Add(this.txtOld);
            this.Controls.Add(this.lblOld);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Change Password";
            this.TopMost = true;
            this.VisibleChanged += new EventHandler(this.changePasswordDlg_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
