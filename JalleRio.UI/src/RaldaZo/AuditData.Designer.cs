namespace RaldaZo
{
    partial class AuditData
    {
        //Required designer variable.
        private System.ComponentModel.IContainer components = null;

        //Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        //Required method for Designer support - do not modify the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.dbgView = new System.Windows.Forms.DataGridView();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnColumns = new System.Windows.Forms.Button();
            this.btnFilter = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblSet = new System.Windows.Forms.Label();
            this.lblNumber = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.dbgView)).BeginInit();
            this.SuspendLayout();
            // 
            // dbgView
            // 
            this.dbgView.AllowUserToAddRows = false;
            this.dbgView.AllowUserToDeleteRows = false;
            this.dbgView.AllowUserToResizeRows = false;
            this.dbgView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.dbgView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dbgView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dbgView.Location = new System.Drawing.Point(10, 16);
            this.dbgView.Name = "dbgView";
            this.dbgView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dbgView.Size = new System.Drawing.Size(964, 202);
            this.dbgView.TabIndex = 0;
            this.dbgView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dbgView_CellMouseDoubleClick);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSelect.Location = new System.Drawing.Point(12, 233);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(118, 32);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.Text = "Select All";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnColumns
            // 
            this.btnColumns.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnColumns.Location = new System.Drawing.Point(159, 233);
            this.btnColumns.Name = "btnColumns";
            this.btnColumns.Size = new System.Drawing.Size(118, 32);
            this.btnColumns.TabIndex = 2;
            this.btnColumns.Text = "Columns...";
            this.btnColumns.UseVisualStyleBackColor = true;
            this.btnColumns.Click += new System.EventHandler(this.btnColumns_Click);
            // 
            // btnFilter
            // 
            this.btnFilter.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnFilter.Location = new System.Drawing.Point(306, 233);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(118, 32);
            this.btnFilter.TabIndex = 3;
            this.btnFilter.Text = "Filter...";
            this.btnFilter.UseVisualStyleBackColor = true;
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSend.Location = new System.Drawing.Point(537, 233);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(118, 32);
            this.btnSend.TabIndex = 4;
            this.btnSend.Text = "Send to Editor";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnDelete.Location = new System.Drawing.Point(691, 233);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(118, 32);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(852, 233);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(118, 32);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lblSet
            // 
            this.lblSet.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblSet.AutoSize = true;
            this.lblSet.Location = new System.Drawing.Point(429, 245);
            this.lblSet.Name = "lblSet";
            this.lblSet.Size = new System.Drawing.Size(50, 13);
            this.lblSet.TabIndex = 7;
            this.lblSet.Text = "Not Set";
            // 
            // lblNumber
            // 
            this.lblNumber.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblNumber.AutoSize = true;
            this.lblNumber.Location = new System.Drawing.Point(429, 291);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(63, 13);
            this.lblNumber.TabIndex = 8;
            this.lblNumber.Text = "Filler Text";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.CHM";
            // 
            // AuditData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(990, 313);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.lblSet);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.btnColumns);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.dbgView);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider.SetHelpKeyword(this, "7714");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(998, 300);
            this.Name = "AuditData";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Current Audit Trail Records";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AuditData_FormClosing);
            this.Load += new System.EventHandler(this.AuditData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dbgView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
