namespace JalleRio.Scripting.Design.Support
{
    partial class OPCTagBrowser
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.warningLabel = new System.Windows.Forms.Label();
            this.opcTree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // warningLabel
            // 
            this.warningLabel.BackColor = System.Drawing.Color.White;
            this.warningLabel.Location = new System.Drawing.Point(13, 10);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(128, 47);
            this.warningLabel.TabIndex = 10;
            this.warningLabel.Text = "Connect to an OPC server to browse tags";
            // 
            // opcTree
            // 
            this.opcTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.opcTree.Location = new System.Drawing.Point(0, 0);
            this.opcTree.Name = "opcTree";
            this.opcTree.Size = new System.Drawing.Size(318, 296);
            this.opcTree.TabIndex = 9;
            // 
            // OPCTagBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.opcTree);
            this.Name = "OPCTagBrowser";
            this.Size = new System.Drawing.Size(318, 296);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView opcTree;
        private System.Windows.Forms.Label warningLabel;
    }
}
