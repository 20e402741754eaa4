namespace JalleRio.Scripting.Design.Support
{
    partial class OPCTagReader
    {
        /// <summary>
        ///  Required designer variable.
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
            this.tagView = new System.Windows.Forms.DataGridView();
            this.tagNameCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.qualityCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tagView)).BeginInit();
            this.SuspendLayout();
            // 
            // tagView
            // 
            this.tagView.AllowUserToAddRows = false;
            this.tagView.AllowUserToDeleteRows = false;
            this.tagView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tagView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tagNameCol,
            this.valueCol,
            this.qualityCol});
            this.tagView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tagView.Location = new System.Drawing.Point(0, 0);
            this.tagView.MultiSelect = false;
            this.tagView.Name = "tagView";
            this.tagView.ReadOnly = true;
            this.tagView.RowHeadersVisible = false;
            this.tagView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tagView.Size = new System.Drawing.Size(304, 314);
            this.tagView.TabIndex = 6;
            // 
            // tagNameCol
            // 
            this.tagNameCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.tagNameCol.HeaderText = "Tag Name";
            this.tagNameCol.Name = "tagNameCol";
            this.tagNameCol.ReadOnly = true;
            this.tagNameCol.Width = 150;
            // 
            // valueCol
            // 
            this.valueCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.valueCol.HeaderText = "Value";
            this.valueCol.Name = "valueCol";
            this.valueCol.ReadOnly = true;
            this.valueCol.Width = 59;
            // 
            // qualityCol
            // 
            this.qualityCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.qualityCol.HeaderText = "Quality";
            this.qualityCol.Name = "qualityCol";
            this.qualityCol.ReadOnly = true;
            this.qualityCol.Width = 64;
            // 
            // OPCTagReader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tagView);
            this.Name = "OPCTagReader";
            this.Size = new System.Drawing.Size(304, 314);
            ((System.ComponentModel.ISupportInitialize)(this.tagView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView tagView;
        private System.Windows.Forms.DataGridViewTextBoxColumn tagNameCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn qualityCol;
    }
}
