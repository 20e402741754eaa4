using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio;

namespace RaldaZo
{
    /// <summary>
    /// Edits the extra columns of a trace priority list entry in the list editor: the number and
    /// the two strings.
    /// </summary>
    public class CoulmnAdd : Form
    {
        private Label lblNum;
        private TextBox txtNum;
        private Label lblStr1;
        private TextBox txtStr1;
        private Label lblStr2;
        private TextBox txtStr2;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="num">current number</param>
        /// <param name="str1">current first string</param>
        /// <param name="str2">current second string</param>
        public CoulmnAdd(string num, string str1, string str2)
        {
            InitializeComponent();
            txtNum.Text = num;
            txtStr1.Text = str1;
            txtStr2.Text = str2;
        }

        /// <summary>
        /// The number, trimmed. The list editor writes it back as text.
        /// </summary>
        public string num()
        {
            // Only the number is trimmed, so " 12 " becomes "12". OK closes the dialog whatever
            // was typed, so this may be empty or not a number.
            return txtNum.Text.Trim();
        }

        public string str1()
        {
            // Returned as typed, with leading and trailing spaces kept, as is the second string.
            return txtStr1.Text;
        }

        public string str2()
        {
            return txtStr2.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblNum = new Label();
            this.txtNum = new TextBox();
            this.lblStr1 = new Label();
            this.txtStr1 = new TextBox();
            this.lblStr2 = new Label();
            this.txtStr2 = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblNum
            // 
            this.lblNum.AutoSize = true;
            this.lblNum.Location = new Point(12, 15);
            this.lblNum.Name = "lblNum";
            this.lblNum.TabIndex = 0;
            this.lblNum.Text = "Number";
            // 
            // txtNum
            // 
            this.txtNum.Location = new Point(80, 12);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new Size(80, 20);
            this.txtNum.TabIndex = 1;
            // 
            // lblStr1
            // 
            this.lblStr1.AutoSize = true;
            this.lblStr1.Location = new Point(12, 43);
            this.lblStr1.Name = "lblStr1";
            this.lblStr1.TabIndex = 2;
            this.lblStr1.Text = "String 1";
            // 
            // txtStr1
            // 
            this.txtStr1.Location = new Point(80, 40);
            this.txtStr1.Name = "txtStr1";
            this.txtStr1.Size = new Size(300, 20);
            this.txtStr1.TabIndex = 3;
            // 
            // lblStr2
            // 
            this.lblStr2.AutoSize = true;
            this.lblStr2.Location = new Point(12, 71);
            this.lblStr2.Name = "lblStr2";
            this.lblStr2.TabIndex = 4;
            this.lblStr2.Text = "String 2";
            // 
            // txtStr2
            // 
            this.txtStr2.Location = new Point(80, 68);
            this.txtStr2.Name = "txtStr2";
            this.txtStr2.Size = new Size(300, 20);
            this.txtStr2.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 102);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(293, 102);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CoulmnAdd
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(392, 142);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtStr2);
            this.Controls.Add(this.lblStr2);
            this.Controls.Add(this.txtStr1);
            this.Controls.Add(this.lblStr1);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.lblNum);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CoulmnAdd";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Columns";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
