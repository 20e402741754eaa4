using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Edits the text of one trace label or trace value for EditTraceListsDlg. In add mode an
    /// extra Add button stores each value at once through the parent, so several values can be
    /// entered without reopening the dialog.
    /// </summary>
    public class EditTraceFieldTextDlg : Form
    {
        private EditTraceListsDlg parent;
        private bool addMode;

        private Label lblPrompt;
        private TextBox txtText;
        private Button btnAdd;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="oldText">starting text</param>
        /// <param name="title">window title</param>
        /// <param name="prompt">text above the entry box</param>
        /// <param name="addMode">show the Add button, which passes each entry to parent.addTraceValue</param>
        /// <param name="parent">the trace list dialog that owns this one</param>
        /// <param name="isValue">a trace value (limited to the configured trace length) rather than a label</param>
        public EditTraceFieldTextDlg(string oldText, string title, string prompt, bool addMode, EditTraceListsDlg parent, bool isValue)
        {
            InitializeComponent();
            this.parent = parent;
            this.addMode = addMode;
            if (!string.IsNullOrEmpty(title))
            {
                Text = title;
            }
            lblPrompt.Text = prompt;
            txtText.Text = oldText;
            if (isValue)
            {
                // Values are stored in trace fields of the configured width.
                int len = Main.Config().GetInt(CfgItem.expanded_db_u);
                if (len > 0)
                {
                    txtText.MaxLength = len;
                }
            }
            btnAdd.Visible = addMode;
        }

        /// <summary>
        /// The entered text without leading or trailing blanks.
        /// </summary>
        public string getText()
        {
            return txtText.Text.Trim();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The parent ignores blank and duplicate values and refreshes its list.
            if (parent != null && getText().Length > 0)
            {
                parent.addTraceValue(getText());
            }
            txtText.Clear();
            txtText.Focus();
        }

        private void editTraceFieldTextDlg_Activated(object sender, EventArgs e)
        {
            txtText.SelectAll();
            txtText.Focus();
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
            this.txtText = new TextBox();
            this.btnAdd = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new Size(320, 30);
            this.lblPrompt.TabIndex = 0;
            // 
            // txtText
            // 
            this.txtText.Location = new Point(12, 42);
            this.txtText.Name = "txtText";
            this.txtText.Size = new Size(320, 20);
            this.txtText.TabIndex = 1;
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
            // btnAdd
            // 
            this.btnAdd.Location = new Point(128, 76);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(87, 28);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(245, 76);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EditTraceFieldTextDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(344, 116);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblPrompt);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditTraceFieldTextDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Activated += new EventHandler(this.editTraceFieldTextDlg_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
