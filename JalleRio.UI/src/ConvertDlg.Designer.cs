namespace JalleRio
{
    partial class ConvertDlg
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
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblMult = new System.Windows.Forms.Label();
            this.txtMult = new System.Windows.Forms.TextBox();
            this.lblErr = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.txtUnit = new System.Windows.Forms.TextBox();
            this.lblUnit = new System.Windows.Forms.Label();
            this.btnEx = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(30, 149);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(101, 28);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(185, 149);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 28);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblMult
            // 
            this.lblMult.AutoSize = true;
            this.lblMult.Location = new System.Drawing.Point(27, 23);
            this.lblMult.Name = "lblMult";
            this.lblMult.Size = new System.Drawing.Size(124, 13);
            this.lblMult.TabIndex = 0;
            this.lblMult.Text = "Conversion multiplier";
            // 
            // txtMult
            // 
            this.txtMult.Location = new System.Drawing.Point(30, 39);
            this.txtMult.Name = "txtMult";
            this.txtMult.Size = new System.Drawing.Size(121, 20);
            this.txtMult.TabIndex = 1;
            this.txtMult.TextChanged += new System.EventHandler(this.txtMult_TextChanged);
            this.txtMult.Validating += new System.ComponentModel.CancelEventHandler(this.txtMult_Validating);
            // 
            // lblErr
            // 
            this.lblErr.AutoSize = true;
            this.lblErr.ForeColor = System.Drawing.Color.Red;
            this.lblErr.Location = new System.Drawing.Point(27, 64);
            this.lblErr.Name = "lblErr";
            this.lblErr.Size = new System.Drawing.Size(99, 13);
            this.lblErr.TabIndex = 3;
            this.lblErr.Text = "Invalid multiplier";
            this.lblErr.Visible = false;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // txtUnit
            // 
            this.txtUnit.Location = new System.Drawing.Point(30, 108);
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.Size = new System.Drawing.Size(256, 20);
            this.txtUnit.TabIndex = 5;
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(27, 92);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(234, 13);
            this.lblUnit.TabIndex = 4;
            this.lblUnit.Text = "Unit to display  (overrides standard unit)";
            // 
            // btnEx
            // 
            this.btnEx.Location = new System.Drawing.Point(185, 31);
            this.btnEx.Name = "btnEx";
            this.btnEx.Size = new System.Drawing.Size(101, 28);
            this.btnEx.TabIndex = 2;
            this.btnEx.Text = "Examples...";
            this.btnEx.UseVisualStyleBackColor = true;
            this.btnEx.Click += new System.EventHandler(this.btnEx_Click);
            // 
            // ConvertDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(318, 196);
            this.Controls.Add(this.btnEx);
            this.Controls.Add(this.txtUnit);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblErr);
            this.Controls.Add(this.txtMult);
            this.Controls.Add(this.lblMult);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "7311");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConvertDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Conversion";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblMult;
        private System.Windows.Forms.TextBox txtMult;
        private System.Windows.Forms.Label lblErr;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.TextBox txtUnit;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Button btnEx;
    }
}
