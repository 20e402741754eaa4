using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Password prompt. It only collects the entry; WinFunctions compares it with the password
    /// for the level. The same dialog is shown again for each attempt.
    /// </summary>
    public class PasswordDlg : Form
    {
        private Label lblPrompt;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="level">1 and 2 for the level passwords, 4 for the login password,
        /// -1 for the password of the day; it sets the window title</param>
        public PasswordDlg(int level)
        {
            InitializeComponent();
            switch (level)
            {
                case 1: Text = Resources.Level1Password; break;
                case 2: Text = Resources.Level2Password; break;
                case 4: Text = Resources.LoginPassword; break;
                // Every level other than 1, 2 and 4, including -1, gets the password-of-the-day
                // title.
                default: Text = SysAdmin.Password; break;
            }
        }

        /// <summary>
        /// Shows the prompt with an empty entry box. Returns false when cancelled; entered then
        /// is empty.
        /// </summary>
        public bool Pass(string msg, out string entered)
        {
            lblPrompt.Text = msg;
            // The box is cleared before showing and after closing on either path, so a reused
            // dialog never shows or returns an earlier entry.
            txtPassword.Text = string.Empty;
            if (ShowDialog() == DialogResult.OK)
            {
                entered = txtPassword.Text;
                txtPassword.Text = string.Empty;
                return true;
            }
            txtPassword.Text = string.Empty;
            entered = string.Empty;
            return false;
        }

        private void passwordDlg_Activated(object sender, EventArgs e)
        {
            // Activated fires each time the prompt is shown again, so focus is back in the entry
            // box on every attempt.
            txtPassword.Focus();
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
            this.lblPrompt = new Label();
            this.txtPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new Size(280, 30);
            this.lblPrompt.TabIndex = 0;
            this.lblPrompt.Text = Resources.EnterPassword;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(12, 42);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(280, 20);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 76);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(205, 76);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PasswordDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(304, 116);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPrompt);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Activated += new EventHandler(this.passwordDlg_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
