namespace JalleRio
{
    partial class FilterEditDlg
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditDlg));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.btnAddRow = new System.Windows.Forms.Button();
            this.imgCheck = new System.Windows.Forms.PictureBox();
            this.txtSQL = new System.Windows.Forms.TextBox();
            this.lblSQL = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblFilename = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.imgX = new System.Windows.Forms.PictureBox();
            this.labelToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.btnAddSort = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.lblField = new System.Windows.Forms.Label();
            this.lblLParen = new System.Windows.Forms.Label();
            this.lblTest = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblRParen = new System.Windows.Forms.Label();
            this.lblOper = new System.Windows.Forms.Label();
            this.lblDelete = new System.Windows.Forms.Label();
            this.pnlSort = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSortDelete = new System.Windows.Forms.Label();
            this.lblDirection = new System.Windows.Forms.Label();
            this.lblSortField = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btn_BuildMultiRowFilter = new System.Windows.Forms.Button();
            this.checkbox_ShowExistingDTValues = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.imgCheck)).BeginInit();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgX)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMain.Location = new System.Drawing.Point(7, 54);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(694, 145);
            this.pnlMain.TabIndex = 9;
            // 
            // btnAddRow
            // 
            this.btnAddRow.Location = new System.Drawing.Point(48, 204);
            this.btnAddRow.Name = "btnAddRow";
            this.btnAddRow.Size = new System.Drawing.Size(146, 23);
            this.btnAddRow.TabIndex = 10;
            this.btnAddRow.Text = "Add Filter Condition";
            this.labelToolTips.SetToolTip(this.btnAddRow, "Hold down the CTRL key to insert above the currently selected row");
            this.btnAddRow.UseVisualStyleBackColor = true;
            this.btnAddRow.Click += new System.EventHandler(this.addFilterRow_click);
            // 
            // imgCheck
            // 
            this.imgCheck.Image = ((System.Drawing.Image)(resources.GetObject("imgCheck.Image")));
            this.imgCheck.ImageLocation = "";
            this.imgCheck.InitialImage = ((System.Drawing.Image)(resources.GetObject("imgCheck.InitialImage")));
            this.imgCheck.Location = new System.Drawing.Point(485, 344);
            this.imgCheck.Name = "imgCheck";
            this.imgCheck.Size = new System.Drawing.Size(100, 100);
            this.imgCheck.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgCheck.TabIndex = 10;
            this.imgCheck.TabStop = false;
            // 
            // txtSQL
            // 
            this.txtSQL.AllowDrop = true;
            this.txtSQL.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtSQL.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSQL.Location = new System.Drawing.Point(55, 240);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.ReadOnly = true;
            this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSQL.Size = new System.Drawing.Size(641, 96);
            this.txtSQL.TabIndex = 11;
            // 
            // lblSQL
            // 
            this.lblSQL.AutoSize = true;
            this.lblSQL.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSQL.Location = new System.Drawing.Point(5, 281);
            this.lblSQL.Name = "lblSQL";
            this.lblSQL.Size = new System.Drawing.Size(44, 17);
            this.lblSQL.TabIndex = 12;
            this.lblSQL.Text = "SQL:";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLbl});
            this.statusStrip.Location = new System.Drawing.Point(0, 499);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(709, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 20;
            this.statusStrip.Text = "Hello";
            // 
            // toolStripLbl
            // 
            this.toolStripLbl.Name = "toolStripLbl";
            this.toolStripLbl.Size = new System.Drawing.Size(38, 17);
            this.toolStripLbl.Text = "Hello.";
            // 
            // lblFilename
            // 
            this.lblFilename.AutoSize = true;
            this.lblFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilename.Location = new System.Drawing.Point(5, 9);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(75, 13);
            this.lblFilename.TabIndex = 0;
            this.lblFilename.Text = "Filter Name:";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(171, 461);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 28);
            this.btnOk.TabIndex = 18;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // imgX
            // 
            this.imgX.Image = ((System.Drawing.Image)(resources.GetObject("imgX.Image")));
            this.imgX.ImageLocation = "";
            this.imgX.InitialImage = ((System.Drawing.Image)(resources.GetObject("imgX.InitialImage")));
            this.imgX.Location = new System.Drawing.Point(485, 344);
            this.imgX.Name = "imgX";
            this.imgX.Size = new System.Drawing.Size(100, 100);
            this.imgX.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgX.TabIndex = 49;
            this.imgX.TabStop = false;
            // 
            // btnAddSort
            // 
            this.btnAddSort.Location = new System.Drawing.Point(356, 403);
            this.btnAddSort.Name = "btnAddSort";
            this.btnAddSort.Size = new System.Drawing.Size(75, 23);
            this.btnAddSort.TabIndex = 17;
            this.btnAddSort.Text = "Add Sort";
            this.labelToolTips.SetToolTip(this.btnAddSort, "Hold down the CTRL key to insert above the currently selected row");
            this.btnAddSort.UseVisualStyleBackColor = true;
            this.btnAddSort.Click += new System.EventHandler(this.addSortRow_click);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(86, 9);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(55, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "[file name]";
            // 
            // lblField
            // 
            this.lblField.AutoSize = true;
            this.lblField.Location = new System.Drawing.Point(95, 38);
            this.lblField.Name = "lblField";
            this.lblField.Size = new System.Drawing.Size(42, 13);
            this.lblField.TabIndex = 3;
            this.lblField.Text = "Column";
            // 
            // lblLParen
            // 
            this.lblLParen.AutoSize = true;
            this.lblLParen.Location = new System.Drawing.Point(23, 38);
            this.lblLParen.Name = "lblLParen";
            this.lblLParen.Size = new System.Drawing.Size(10, 13);
            this.lblLParen.TabIndex = 2;
            this.lblLParen.Text = "(";
            // 
            // lblTest
            // 
            this.lblTest.AutoSize = true;
            this.lblTest.Location = new System.Drawing.Point(230, 38);
            this.lblTest.Name = "lblTest";
            this.lblTest.Size = new System.Drawing.Size(28, 13);
            this.lblTest.TabIndex = 4;
            this.lblTest.Text = "Test";
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(415, 38);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(34, 13);
            this.lblValue.TabIndex = 5;
            this.lblValue.Text = "Value";
            // 
            // lblRParen
            // 
            this.lblRParen.AutoSize = true;
            this.lblRParen.Location = new System.Drawing.Point(581, 38);
            this.lblRParen.Name = "lblRParen";
            this.lblRParen.Size = new System.Drawing.Size(10, 13);
            this.lblRParen.TabIndex = 6;
            this.lblRParen.Text = ")";
            // 
            // lblOper
            // 
            this.lblOper.AutoSize = true;
            this.lblOper.Location = new System.Drawing.Point(607, 38);
            this.lblOper.Name = "lblOper";
            this.lblOper.Size = new System.Drawing.Size(53, 13);
            this.lblOper.TabIndex = 7;
            this.lblOper.Text = "Operation";
            // 
            // lblDelete
            // 
            this.lblDelete.AutoSize = true;
            this.lblDelete.Location = new System.Drawing.Point(658, 38);
            this.lblDelete.Name = "lblDelete";
            this.lblDelete.Size = new System.Drawing.Size(38, 13);
            this.lblDelete.TabIndex = 8;
            this.lblDelete.Text = "Delete";
            // 
            // pnlSort
            // 
            this.pnlSort.AutoScroll = true;
            this.pnlSort.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.pnlSort.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlSort.Location = new System.Drawing.Point(8, 366);
            this.pnlSort.Name = "pnlSort";
            this.pnlSort.Size = new System.Drawing.Size(342, 60);
            this.pnlSort.TabIndex = 16;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(456, 461);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_click);
            // 
            // lblSortDelete
            // 
            this.lblSortDelete.AutoSize = true;
            this.lblSortDelete.Location = new System.Drawing.Point(312, 350);
            this.lblSortDelete.Name = "lblSortDelete";
            this.lblSortDelete.Size = new System.Drawing.Size(38, 13);
            this.lblSortDelete.TabIndex = 15;
            this.lblSortDelete.Text = "Delete";
            // 
            // lblDirection
            // 
            this.lblDirection.AutoSize = true;
            this.lblDirection.Location = new System.Drawing.Point(230, 350);
            this.lblDirection.Name = "lblDirection";
            this.lblDirection.Size = new System.Drawing.Size(49, 13);
            this.lblDirection.TabIndex = 14;
            this.lblDirection.Text = "Direction";
            // 
            // lblSortField
            // 
            this.lblSortField.AutoSize = true;
            this.lblSortField.Location = new System.Drawing.Point(113, 350);
            this.lblSortField.Name = "lblSortField";
            this.lblSortField.Size = new System.Drawing.Size(42, 13);
            this.lblSortField.TabIndex = 13;
            this.lblSortField.Text = "Column";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // btn_BuildMultiRowFilter
            // 
            this.btn_BuildMultiRowFilter.Location = new System.Drawing.Point(263, 204);
            this.btn_BuildMultiRowFilter.Name = "btn_BuildMultiRowFilter";
            this.btn_BuildMultiRowFilter.Size = new System.Drawing.Size(146, 23);
            this.btn_BuildMultiRowFilter.TabIndex = 51;
            this.btn_BuildMultiRowFilter.Text = "Build Multi Row Filter";
            this.btn_BuildMultiRowFilter.UseVisualStyleBackColor = true;
            this.btn_BuildMultiRowFilter.Click += new System.EventHandler(this.btn_BuildMultiRowFilter_Click);
            // 
            // checkbox_ShowExistingDTValues
            // 
            this.checkbox_ShowExistingDTValues.AutoSize = true;
            this.checkbox_ShowExistingDTValues.Location = new System.Drawing.Point(478, 208);
            this.checkbox_ShowExistingDTValues.Name = "checkbox_ShowExistingDTValues";
            this.checkbox_ShowExistingDTValues.Size = new System.Drawing.Size(183, 17);
            this.checkbox_ShowExistingDTValues.TabIndex = 52;
            this.checkbox_ShowExistingDTValues.Text = "Show Existing Data Table Values";
            this.checkbox_ShowExistingDTValues.UseVisualStyleBackColor = true;
            this.checkbox_ShowExistingDTValues.CheckedChanged += new System.EventHandler(this.checkbox_ShowExistingDTValues_CheckedChanged);
            // 
            // FilterEditDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(709, 521);
            this.Controls.Add(this.checkbox_ShowExistingDTValues);
            this.Controls.Add(this.btn_BuildMultiRowFilter);
            this.Controls.Add(this.lblSortDelete);
            this.Controls.Add(this.lblDirection);
            this.Controls.Add(this.lblSortField);
            this.Controls.Add(this.btnAddSort);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlSort);
            this.Controls.Add(this.lblDelete);
            this.Controls.Add(this.lblOper);
            this.Controls.Add(this.lblRParen);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblTest);
            this.Controls.Add(this.lblLParen);
            this.Controls.Add(this.lblField);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.imgX);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.lblSQL);
            this.Controls.Add(this.txtSQL);
            this.Controls.Add(this.imgCheck);
            this.Controls.Add(this.btnAddRow);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "7313");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterEditDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filter Builder";
            this.Shown += new System.EventHandler(this.FilterEditDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.imgCheck)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgX)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button btnAddRow;
        private System.Windows.Forms.PictureBox imgCheck;
        private System.Windows.Forms.TextBox txtSQL;
        private System.Windows.Forms.Label lblSQL;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Label lblFilename;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLbl;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.PictureBox imgX;
        private System.Windows.Forms.ToolTip labelToolTips;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.Label lblLParen;
        private System.Windows.Forms.Label lblTest;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lblRParen;
        private System.Windows.Forms.Label lblOper;
        private System.Windows.Forms.Label lblDelete;
        private System.Windows.Forms.Panel pnlSort;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAddSort;
        private System.Windows.Forms.Label lblSortDelete;
        private System.Windows.Forms.Label lblDirection;
        private System.Windows.Forms.Label lblSortField;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btn_BuildMultiRowFilter;
        private System.Windows.Forms.CheckBox checkbox_ShowExistingDTValues;
    }
}
