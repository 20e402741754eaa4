namespace JalleRio
{
    partial class NewPartnoDlg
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
            this.lblPart = new System.Windows.Forms.Label();
            this.lblProc = new System.Windows.Forms.Label();
            this.txtPart1 = new System.Windows.Forms.TextBox();
            this.cboProc = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtPart2 = new System.Windows.Forms.TextBox();
            this.txtPart3 = new System.Windows.Forms.TextBox();
            this.txtPart4 = new System.Windows.Forms.TextBox();
            this.txtPart5 = new System.Windows.Forms.TextBox();
            this.priListChk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblPart
            // 
            this.lblPart.AutoSize = true;
            this.lblPart.Location = new System.Drawing.Point(23, 20);
            this.lblPart.Name = "lblPart";
            this.lblPart.Size = new System.Drawing.Size(37, 13);
            this.lblPart.TabIndex = 0;
            this.lblPart.Text = "[part]";
            // 
            // lblProc
            // 
            this.lblProc.AutoSize = true;
            this.lblProc.Location = new System.Drawing.Point(23, 69);
            this.lblProc.Name = "lblProc";
            this.lblProc.Size = new System.Drawing.Size(40, 13);
            this.lblProc.TabIndex = 2;
            this.lblProc.Text = "[proc]";
            // 
            // txtPart1
            // 
            this.txtPart1.Location = new System.Drawing.Point(26, 36);
            this.txtPart1.Name = "txtPart1";
            this.txtPart1.Size = new System.Drawing.Size(88, 20);
            this.txtPart1.TabIndex = 0;
            // 
            // cboProc
            // 
            this.cboProc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProc.FormattingEnabled = true;
            this.cboProc.Location = new System.Drawing.Point(26, 85);
            this.cboProc.Name = "cboProc";
            this.cboProc.Size = new System.Drawing.Size(318, 21);
            this.cboProc.TabIndex = 6;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(58, 151);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(370, 80);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(100, 28);
            this.btnNew.TabIndex = 7;
            this.btnNew.Text = "New...";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(340, 151);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtPart2
            // 
            this.txtPart2.Location = new System.Drawing.Point(120, 36);
            this.txtPart2.Name = "txtPart2";
            this.txtPart2.Size = new System.Drawing.Size(88, 20);
            this.txtPart2.TabIndex = 2;
            // 
            // txtPart3
            // 
            this.txtPart3.Location = new System.Drawing.Point(214, 36);
            this.txtPart3.Name = "txtPart3";
            this.txtPart3.Size = new System.Drawing.Size(88, 20);
            this.txtPart3.TabIndex = 3;
            // 
            // txtPart4
            // 
            this.txtPart4.Location = new System.Drawing.Point(308, 36);
            this.txtPart4.Name = "txtPart4";
            this.txtPart4.Size = new System.Drawing.Size(88, 20);
            this.txtPart4.TabIndex = 4;
            // 
            // txtPart5
            // 
            this.txtPart5.Location = new System.Drawing.Point(402, 36);
            this.txtPart5.Name = "txtPart5";
            this.txtPart5.Size = new System.Drawing.Size(88, 20);
            this.txtPart5.TabIndex = 5;
            // 
            // priListChk
            // 
            this.priListChk.AutoSize = true;
            this.priListChk.Location = new System.Drawing.Point(26, 123);
            this.priListChk.Name = "priListChk";
            this.priListChk.Size = new System.Drawing.Size(130, 17);
            this.priListChk.TabIndex = 10;
            this.priListChk.Text = "Add to Priority List";
            this.priListChk.UseVisualStyleBackColor = true;
            // 
            // NewPartnoDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(495, 189);
            this.Controls.Add(this.priListChk);
            this.Controls.Add(this.txtPart5);
            this.Controls.Add(this.txtPart4);
            this.Controls.Add(this.txtPart3);
            this.Controls.Add(this.txtPart2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cboProc);
            this.Controls.Add(this.txtPart1);
            this.Controls.Add(this.lblProc);
            this.Controls.Add(this.lblPart);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewPartnoDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New [part]";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPart;
        private System.Windows.Forms.Label lblProc;
        private System.Windows.Forms.TextBox txtPart1;
        private System.Windows.Forms.ComboBox cboProc;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtPart2;
        private System.Windows.Forms.TextBox txtPart3;
        private System.Windows.Forms.TextBox txtPart4;
        private System.Windows.Forms.TextBox txtPart5;
        private System.Windows.Forms.CheckBox priListChk;
    }
}
