namespace JalleRio
{
    partial class InputBoxDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBoxDlg));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.lblEntryReq = new System.Windows.Forms.Label();
            this.lblDup = new System.Windows.Forms.Label();
            this.lblInvalid = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.btnOK, "btnOK");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.Validating += new System.ComponentModel.CancelEventHandler(this.txtInput_Validating);
            // 
            // btnCancel
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.btnCancel, "btnCancel");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblPrompt
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblPrompt, "lblPrompt");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblPrompt.Name = "lblPrompt";
            // 
            // txtInput
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.txtInput, "txtInput");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.txtInput.Name = "txtInput";
            this.txtInput.TextChanged += new System.EventHandler(this.txtInput_TextChanged);
            this.txtInput.Validating += new System.ComponentModel.CancelEventHandler(this.txtInput_Validating);
            // 
            // lblEntryReq
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblEntryReq, "lblEntryReq");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblEntryReq.ForeColor = System.Drawing.Color.Red;
            this.lblEntryReq.Name = "lblEntryReq";
            // 
            // lblDup
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblDup, "lblDup");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblDup.ForeColor = System.Drawing.Color.Red;
            this.lblDup.Name = "lblDup";
            // 
            // lblInvalid
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblInvalid, "lblInvalid");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblInvalid.ForeColor = System.Drawing.Color.Red;
            this.lblInvalid.Name = "lblInvalid";
            // 
            // InputBoxDlg
            // 
            this.AcceptButton = this.btnOK;
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this, "$this");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.CausesValidation = false;
            this.ControlBox = false;
            this.Controls.Add(this.lblInvalid);
            this.Controls.Add(this.lblDup);
            this.Controls.Add(this.lblEntryReq);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InputBoxDlg";
            this.ShowInTaskbar = true;
            this.Validating += new System.ComponentModel.CancelEventHandler(this.txtInput_Validating);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private InputValidatingObject validationParameters;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.Label lblEntryReq;
        private System.Windows.Forms.Label lblDup;
        private System.Windows.Forms.Label lblInvalid;
        private bool mbEntryRequired = false;
    }
}
