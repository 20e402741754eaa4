using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Asks for the start of a part number (or process) to list, and whether the match is case
    /// sensitive. The callers build the LIKE condition from NewValue() and MatchCase().
    /// </summary>
    public class SearchDlg : Form
    {
        private Label lblPrompt;
        private TextBox txtValue;
        private CheckBox chkMatchCase;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="prompt">text above the entry box</param>
        /// <param name="caption">window title</param>
        /// <param name="fillText">starting text (the last search)</param>
        /// <param name="matchCase">starting state of the match-case box</param>
        public SearchDlg(string prompt, string caption, string fillText, bool matchCase)
        {
            InitializeComponent();
            // A null or empty prompt or caption keeps the designer's text.
            if (!string.IsNullOrEmpty(prompt))
            {
                lblPrompt.Text = prompt;
            }
            if (!string.IsNullOrEmpty(caption))
            {
                Text = caption;
            }
            // A null fill text shows an empty box.
            txtValue.Text = fillText ?? string.Empty;
            chkMatchCase.Checked = matchCase;
        }

        /// <summary>
        /// The text as typed. An empty string means no restriction.
        /// </summary>
        public string NewValue()
        {
            // The text is returned untrimmed, so spaces reach the caller's LIKE condition as
            // typed.
            return txtValue.Text;
        }

        public bool MatchCase()
        {
            return chkMatchCase.Checked;
        }

        /// <summary>
        /// This runs on every activation, not only the first, so returning from another window
        /// selects the text again.
        /// </summary>
        private void searchDlg_Activated(object sender, EventArgs e)
        {
            // Typing replaces the previous search instead of adding to it.
            txtValue.SelectAll();
            txtValue.Focus();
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
            this.txtValue = new TextBox();
            this.chkMatchCase = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new Size(320, 32);
            this.lblPrompt.TabIndex = 0;
            this.lblPrompt.Text = "Enter the start of the text to list:";
            // 
            // txtValue
            // 
            this.txtValue.Location = new Point(12, 44);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new Size(320, 20);
            this.txtValue.TabIndex = 1;
            // 
            // chkMatchCase
            // 
            this.chkMatchCase.AutoSize = true;
            this.chkMatchCase.Location = new Point(12, 72);
            this.chkMatchCase.Name = "chkMatchCase";
            this.chkMatchCase.TabIndex = 2;
            this.chkMatchCase.Text = "Match case";
            this.chkMatchCase.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 102);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(245, 102);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SearchDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(344, 142);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkMatchCase);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.lblPrompt);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Search";
            this.Activated += new EventHandler(this.searchDlg_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
