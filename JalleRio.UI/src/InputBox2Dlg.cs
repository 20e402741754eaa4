using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Input box with two fields: a name and a cost (or any second value). Used to add and edit
    /// defect names with their cost.
    /// </summary>
    public class InputBox2Dlg : Form
    {
        private bool mbEntryRequired = false;

        private Label lblPrompt;
        private TextBox txtInput;
        private Label lblPrompt2;
        private TextBox txtInput2;
        private Label lblEntryReq;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="prompt">label of the first field</param>
        /// <param name="value">starting text of the first field</param>
        /// <param name="prompt2">label of the second field</param>
        /// <param name="value2">starting text of the second field</param>
        /// <param name="caption">window title; empty keeps the default</param>
        /// <param name="entryRequired">the first field may not be blank</param>
        public InputBox2Dlg(string prompt, string value, string prompt2, string value2, string caption, bool entryRequired)
        {
            InitializeComponent();
            // A null or empty caption keeps the "Input" title set in InitializeComponent.
            if (!string.IsNullOrEmpty(caption))
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            txtInput.Text = value;
            lblPrompt2.Text = prompt2;
            txtInput2.Text = value2;
            mbEntryRequired = entryRequired;
        }

        /// <summary>
        /// The first field; trimmed when an entry is required, as InputBoxDlg does.
        /// </summary>
        public string NewValue()
        {
            string theString = txtInput.Text;
            // Without an entry requirement the text is returned as typed, leading and trailing
            // spaces included.
            if (mbEntryRequired)
            {
                theString = theString.Trim();
            }
            return theString;
        }

        /// <summary>
        /// The second field, trimmed. The callers treat a blank cost as 0.
        /// </summary>
        public string NewCost()
        {
            return txtInput2.Text.Trim();
        }

        private void inputBox2Dlg_Activated(object sender, EventArgs e)
        {
            // Runs on every activation. The starting text is selected so that typing replaces it.
            txtInput.SelectAll();
            txtInput.Focus();
        }

        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            // The "entry required" notice goes away as soon as the user edits the field.
            lblEntryReq.Visible = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Text made only of spaces counts as blank.
            if (mbEntryRequired && txtInput.Text.Trim().Length == 0)
            {
                // Stay open until the required field has text.
                lblEntryReq.Visible = true;
                txtInput.Focus();
                return;
            }
            // btnOK has no DialogResult of its own, so Enter and clicks both close the dialog only
            // here, after the check.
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
            this.lblPrompt = new Label();
            this.txtInput = new TextBox();
            this.lblPrompt2 = new Label();
            this.txtInput2 = new TextBox();
            this.lblEntryReq = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.AutoSize = true;
            this.lblPrompt.Location = new Point(12, 12);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.TabIndex = 0;
            // 
            // txtInput
            // 
            this.txtInput.Location = new Point(12, 30);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new Size(320, 20);
            this.txtInput.TabIndex = 1;
            this.txtInput.TextChanged += new EventHandler(this.txtInput_TextChanged);
            // 
            // lblEntryReq
            // 
            this.lblEntryReq.AutoSize = true;
            this.lblEntryReq.ForeColor = Color.Red;
            this.lblEntryReq.Location = new Point(12, 53);
            this.lblEntryReq.Name = "lblEntryReq";
            this.lblEntryReq.TabIndex = 6;
            this.lblEntryReq.Text = "An entry is required.";
            this.lblEntryReq.Visible = false;
            // 
            // lblPrompt2
            // 
            this.lblPrompt2.AutoSize = true;
            this.lblPrompt2.Location = new Point(12, 72);
            this.lblPrompt2.Name = "lblPrompt2";
            this.lblPrompt2.TabIndex = 2;
            // 
            // txtInput2
            // 
            this.txtInput2.Location = new Point(12, 90);
            this.txtInput2.Name = "txtInput2";
            this.txtInput2.Size = new Size(160, 20);
            this.txtInput2.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(12, 124);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(245, 124);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // InputBox2Dlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(344, 164);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblEntryReq);
            this.Controls.Add(this.txtInput2);
            this.Controls.Add(this.lblPrompt2);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblPrompt);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox2Dlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Input";
            this.Activated += new EventHandler(this.inputBox2Dlg_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
