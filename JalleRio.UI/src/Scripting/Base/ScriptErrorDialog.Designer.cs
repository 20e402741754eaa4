namespace JalleRio.Scripting.Base
{
    partial class ScriptErrorDialog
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
            this.iconDisplay = new JalleRio.IconDisplay();
            this.errorLabel = new System.Windows.Forms.Label();
            this.detailBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.detailBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // iconDisplay
            // 
            this.iconDisplay.Location = new System.Drawing.Point(25, 13);
            this.iconDisplay.Name = "iconDisplay";
            this.iconDisplay.Size = new System.Drawing.Size(40, 39);
            this.iconDisplay.TabIndex = 0;
            this.iconDisplay.Visible = false;
            // 
            // errorLabel
            // 
            this.errorLabel.Location = new System.Drawing.Point(89, 25);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(218, 83);
            this.errorLabel.TabIndex = 1;
            this.errorLabel.Text = "Sample Message";
            // 
            // detailBtn
            // 
            this.detailBtn.Location = new System.Drawing.Point(12, 111);
            this.detailBtn.Name = "detailBtn";
            this.detailBtn.Size = new System.Drawing.Size(84, 29);
            this.detailBtn.TabIndex = 2;
            this.detailBtn.Text = "Details";
            this.detailBtn.UseVisualStyleBackColor = true;
            this.detailBtn.Click += new System.EventHandler(this.detailBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(232, 111);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(84, 29);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // detailBox
            // 
            this.detailBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.detailBox.Location = new System.Drawing.Point(0, 146);
            this.detailBox.Multiline = true;
            this.detailBox.Name = "detailBox";
            this.detailBox.ReadOnly = true;
            this.detailBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.detailBox.Size = new System.Drawing.Size(328, 129);
            this.detailBox.TabIndex = 4;
            // 
            // ScriptErrorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 275);
            this.Controls.Add(this.detailBox);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.detailBtn);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.iconDisplay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScriptErrorDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Script Error";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IconDisplay iconDisplay;
        private System.Windows.Forms.Label errorLabel;
        private System.Windows.Forms.Button detailBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.TextBox detailBox;
    }
}
