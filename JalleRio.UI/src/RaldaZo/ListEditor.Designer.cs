namespace RaldaZo
{
    partial class ListEditor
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
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.lblSelect = new System.Windows.Forms.Label();
            this.btnAddBlw = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnClrLst = new System.Windows.Forms.Button();
            this.btnSlctAll = new System.Windows.Forms.Button();
            this.lblSearch = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lvSelect = new JalleRio.HSIListView();
            this.columnHeader1 = new JalleRio.HSIColumn();
            this.columnHeader2 = new JalleRio.HSIColumn();
            this.lvPriority = new JalleRio.HSIListView();
            this.columnHeader3 = new JalleRio.HSIColumn();
            this.columnHeader4 = new JalleRio.HSIColumn();
            this.editBtn = new System.Windows.Forms.Button();
            this.expandBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtSearch.Location = new System.Drawing.Point(624, 68);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.txtSearch.Size = new System.Drawing.Size(111, 20);
            this.txtSearch.TabIndex = 0;
            this.toolTip.SetToolTip(this.txtSearch, "Prepend \'R:\' to use a regular expression.");
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // lblSelect
            // 
            this.lblSelect.AutoSize = true;
            this.lblSelect.Location = new System.Drawing.Point(19, 9);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(217, 13);
            this.lblSelect.TabIndex = 1;
            this.lblSelect.Text = "Select one or more items from the list";
            // 
            // btnAddBlw
            // 
            this.btnAddBlw.Location = new System.Drawing.Point(237, 231);
            this.btnAddBlw.Name = "btnAddBlw";
            this.btnAddBlw.Size = new System.Drawing.Size(100, 32);
            this.btnAddBlw.TabIndex = 3;
            this.btnAddBlw.Text = "Add Below";
            this.btnAddBlw.UseVisualStyleBackColor = true;
            this.btnAddBlw.Click += new System.EventHandler(this.btnAddBlw_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(624, 301);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(100, 32);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnClrLst
            // 
            this.btnClrLst.Location = new System.Drawing.Point(624, 351);
            this.btnClrLst.Name = "btnClrLst";
            this.btnClrLst.Size = new System.Drawing.Size(100, 32);
            this.btnClrLst.TabIndex = 6;
            this.btnClrLst.Text = "Clear list";
            this.btnClrLst.UseVisualStyleBackColor = true;
            this.btnClrLst.Click += new System.EventHandler(this.btnClrLst_Click);
            // 
            // btnSlctAll
            // 
            this.btnSlctAll.Location = new System.Drawing.Point(624, 193);
            this.btnSlctAll.Name = "btnSlctAll";
            this.btnSlctAll.Size = new System.Drawing.Size(100, 32);
            this.btnSlctAll.TabIndex = 11;
            this.btnSlctAll.Text = "Select all";
            this.btnSlctAll.UseVisualStyleBackColor = true;
            this.btnSlctAll.Click += new System.EventHandler(this.btnSlctAll_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(624, 52);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(47, 13);
            this.lblSearch.TabIndex = 12;
            this.lblSearch.Text = "Search";
            this.toolTip.SetToolTip(this.lblSearch, "Prepend \'R:\' to use a regular expression.");
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(145, 499);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 32);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(316, 499);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lvSelect
            // 
            this.lvSelect.AllowColumnResize = true;
            this.lvSelect.AllowMultiselect = true;
            this.lvSelect.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvSelect.AlternatingColors = false;
            this.lvSelect.AutoHeight = true;
            this.lvSelect.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvSelect.BackgroundStretchToFit = true;
            this.lvSelect.Columns.AddRange(new JalleRio.HSIColumn[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvSelect.ControlStyle = JalleRio.HSIControlStyles.Flat;
            this.lvSelect.FullRowSelect = true;
            this.lvSelect.GridColor = System.Drawing.Color.Transparent;
            this.lvSelect.GridLines = JalleRio.HSIGridLines.None;
            this.lvSelect.GridLineStyle = JalleRio.HSIGridLineStyles.Solid;
            this.lvSelect.GridTypes = JalleRio.HSIGridTypes.Horizontal;
            this.lvSelect.HeaderHeight = 22;
            this.lvSelect.HeaderVisible = true;
            this.lvSelect.HeaderWordWrap = false;
            this.lvSelect.HotColumnTracking = false;
            this.lvSelect.HotItemTracking = false;
            this.lvSelect.HotTrackingColor = System.Drawing.Color.LightGray;
            this.lvSelect.HoverEvents = false;
            this.lvSelect.HoverTime = 1;
            this.lvSelect.ImageList = null;
            this.lvSelect.ItemHeight = 18;
            this.lvSelect.ItemWordWrap = false;
            this.lvSelect.Location = new System.Drawing.Point(22, 52);
            this.lvSelect.Name = "lvSelect";
            this.lvSelect.Selectable = true;
            this.lvSelect.SelectedTextColor = System.Drawing.Color.White;
            this.lvSelect.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvSelect.ShowBorder = true;
            this.lvSelect.ShowFocusRect = false;
            this.lvSelect.Size = new System.Drawing.Size(586, 173);
            this.lvSelect.SortType = JalleRio.SortTypes.Standard;
            this.lvSelect.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvSelect.TabIndex = 13;
            this.lvSelect.DoubleClick += new System.EventHandler(this.lvSelect_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.ActivatedEmbeddedType = JalleRio.HSIActivatedEmbeddedTypes.None;
            this.columnHeader1.CheckBoxes = false;
            this.columnHeader1.ImageIndex = -1;
            this.columnHeader1.Name = "Name";
            this.columnHeader1.NumericSort = false;
            this.columnHeader1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.columnHeader1.Width = 404;
            // 
            // columnHeader2
            // 
            this.columnHeader2.ActivatedEmbeddedType = JalleRio.HSIActivatedEmbeddedTypes.None;
            this.columnHeader2.CheckBoxes = false;
            this.columnHeader2.ImageIndex = -1;
            this.columnHeader2.Name = "Namex";
            this.columnHeader2.NumericSort = false;
            this.columnHeader2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.columnHeader2.Width = 148;
            // 
            // lvPriority
            // 
            this.lvPriority.AllowDrop = true;
            this.lvPriority.AllowColumnResize = true;
            this.lvPriority.AllowMultiselect = true;
            this.lvPriority.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvPriority.AlternatingColors = false;
            this.lvPriority.AutoHeight = true;
            this.lvPriority.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvPriority.BackgroundStretchToFit = true;
            this.lvPriority.Columns.AddRange(new JalleRio.HSIColumn[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvPriority.ControlStyle = JalleRio.HSIControlStyles.Flat;
            this.lvPriority.FullRowSelect = true;
            this.lvPriority.GridColor = System.Drawing.Color.Transparent;
            this.lvPriority.GridLines = JalleRio.HSIGridLines.None;
            this.lvPriority.GridLineStyle = JalleRio.HSIGridLineStyles.Solid;
            this.lvPriority.GridTypes = JalleRio.HSIGridTypes.Horizontal;
            this.lvPriority.HeaderHeight = 22;
            this.lvPriority.HeaderVisible = true;
            this.lvPriority.HeaderWordWrap = false;
            this.lvPriority.HotColumnTracking = false;
            this.lvPriority.HotItemTracking = false;
            this.lvPriority.HotTrackingColor = System.Drawing.Color.LightGray;
            this.lvPriority.HoverEvents = false;
            this.lvPriority.HoverTime = 1;
            this.lvPriority.ImageList = null;
            this.lvPriority.ItemHeight = 18;
            this.lvPriority.ItemWordWrap = false;
            this.lvPriority.Location = new System.Drawing.Point(22, 301);
            this.lvPriority.Name = "lvPriority";
            this.lvPriority.Selectable = true;
            this.lvPriority.SelectedTextColor = System.Drawing.Color.White;
            this.lvPriority.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvPriority.ShowBorder = true;
            this.lvPriority.ShowFocusRect = false;
            this.lvPriority.Size = new System.Drawing.Size(586, 186);
            this.lvPriority.SortType = JalleRio.SortTypes.Standard;
            this.lvPriority.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvPriority.TabIndex = 14;
            this.lvPriority.DoubleClick += new System.EventHandler(this.lvPriority_DoubleClick);
            this.lvPriority.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvPriority_MouseUp);
            // 
            // columnHeader3
            // 
            this.columnHeader3.ActivatedEmbeddedType = JalleRio.HSIActivatedEmbeddedTypes.None;
            this.columnHeader3.CheckBoxes = false;
            this.columnHeader3.ImageIndex = -1;
            this.columnHeader3.Name = "Name";
            this.columnHeader3.NumericSort = false;
            this.columnHeader3.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.columnHeader3.Width = 405;
            // 
            // columnHeader4
            // 
            this.columnHeader4.ActivatedEmbeddedType = JalleRio.HSIActivatedEmbeddedTypes.None;
            this.columnHeader4.CheckBoxes = false;
            this.columnHeader4.ImageIndex = -1;
            this.columnHeader4.Name = "Name";
            this.columnHeader4.NumericSort = false;
            this.columnHeader4.Text = "Number";
            this.columnHeader4.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.columnHeader4.Width = 155;
            // 
            // editBtn
            // 
            this.editBtn.Location = new System.Drawing.Point(624, 455);
            this.editBtn.Name = "editBtn";
            this.editBtn.Size = new System.Drawing.Size(100, 32);
            this.editBtn.TabIndex = 15;
            this.editBtn.Text = "Edit...";
            this.editBtn.UseVisualStyleBackColor = true;
            this.editBtn.Click += new System.EventHandler(this.btnExpColl_Click);
            // 
            // expandBtn
            // 
            this.expandBtn.Location = new System.Drawing.Point(624, 402);
            this.expandBtn.Name = "expandBtn";
            this.expandBtn.Size = new System.Drawing.Size(100, 32);
            this.expandBtn.TabIndex = 16;
            this.expandBtn.Text = "Expand";
            this.expandBtn.UseVisualStyleBackColor = true;
            this.expandBtn.Click += new System.EventHandler(this.expandBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Available";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 285);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Selected";
            // 
            // ListEditor
            // 
            this.AcceptButton = this.btnOK;
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(753, 547);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.expandBtn);
            this.Controls.Add(this.editBtn);
            this.Controls.Add(this.lvPriority);
            this.Controls.Add(this.lvSelect);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.btnSlctAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClrLst);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAddBlw);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.txtSearch);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SPC/DMS Priority List Editor";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ListEditor_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Label lblSelect;
        private System.Windows.Forms.Button btnAddBlw;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnClrLst;
        private System.Windows.Forms.Button btnSlctAll;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private JalleRio.HSIListView lvSelect;
        private JalleRio.HSIListView lvPriority;
        private JalleRio.HSIColumn columnHeader1;
        private JalleRio.HSIColumn columnHeader2;
        private JalleRio.HSIColumn columnHeader3;
        private JalleRio.HSIColumn columnHeader4;
        private System.Windows.Forms.Button editBtn;
        private System.Windows.Forms.Button expandBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
