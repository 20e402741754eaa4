namespace JalleRio
{
    partial class ColumnDlg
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
            this.rbNorm = new System.Windows.Forms.RadioButton();
            this.rbSplit = new System.Windows.Forms.RadioButton();
            this.rbCol = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblCol = new System.Windows.Forms.Label();
            this.txtCol = new System.Windows.Forms.TextBox();
            this.lblErr = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // rbNorm
            // 
            this.rbNorm.AutoSize = true;
            this.rbNorm.Location = new System.Drawing.Point(30, 30);
            this.rbNorm.Name = "rbNorm";
            this.rbNorm.Size = new System.Drawing.Size(132, 17);
            this.rbNorm.TabIndex = 0;
            this.rbNorm.TabStop = true;
            this.rbNorm.Text = "As it was collected";
            this.rbNorm.UseVisualStyleBackColor = true;
            // 
            // rbSplit
            // 
            this.rbSplit.AutoSize = true;
            this.rbSplit.Location = new System.Drawing.Point(30, 65);
            this.rbSplit.Name = "rbSplit";
            this.rbSplit.Size = new System.Drawing.Size(163, 17);
            this.rbSplit.TabIndex = 1;
            this.rbSplit.TabStop = true;
            this.rbSplit.Text = "Split into subgroups of 1";
            this.rbSplit.UseVisualStyleBackColor = true;
            // 
            // rbCol
            // 
            this.rbCol.AutoSize = true;
            this.rbCol.Location = new System.Drawing.Point(30, 100);
            this.rbCol.Name = "rbCol";
            this.rbCol.Size = new System.Drawing.Size(214, 17);
            this.rbCol.TabIndex = 2;
            this.rbCol.TabStop = true;
            this.rbCol.Text = "Single column as a subgroup of 1";
            this.rbCol.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(30, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(101, 28);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(185, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblCol
            // 
            this.lblCol.AutoSize = true;
            this.lblCol.Location = new System.Drawing.Point(55, 127);
            this.lblCol.Name = "lblCol";
            this.lblCol.Size = new System.Drawing.Size(48, 13);
            this.lblCol.TabIndex = 5;
            this.lblCol.Text = "Column";
            // 
            // txtCol
            // 
            this.txtCol.Location = new System.Drawing.Point(111, 124);
            this.txtCol.Name = "txtCol";
            this.txtCol.Size = new System.Drawing.Size(31, 20);
            this.txtCol.TabIndex = 6;
            this.txtCol.TextChanged += new System.EventHandler(this.txtCol_TextChanged);
            this.txtCol.Validating += new System.ComponentModel.CancelEventHandler(this.txtCol_Validating);
            // 
            // lblErr
            // 
            this.lblErr.AutoSize = true;
            this.lblErr.ForeColor = System.Drawing.Color.Red;
            this.lblErr.Location = new System.Drawing.Point(148, 127);
            this.lblErr.Name = "lblErr";
            this.lblErr.Size = new System.Drawing.Size(89, 13);
            this.lblErr.TabIndex = 9;
            this.lblErr.Text = "Invalid column";
            this.lblErr.Visible = false;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // ColumnDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(318, 217);
            this.Controls.Add(this.lblErr);
            this.Controls.Add(this.txtCol);
            this.Controls.Add(this.lblCol);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rbCol);
            this.Controls.Add(this.rbSplit);
            this.Controls.Add(this.rbNorm);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "7311");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Retrieve Data";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbNorm;
        private System.Windows.Forms.RadioButton rbSplit;
        private System.Windows.Forms.RadioButton rbCol;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblCol;
        private System.Windows.Forms.TextBox txtCol;
        private System.Windows.Forms.Label lblErr;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
