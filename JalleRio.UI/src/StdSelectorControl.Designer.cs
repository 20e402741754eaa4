namespace JalleRio
{
    partial class StdSelectorControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.searchBox = new System.Windows.Forms.TextBox();
            this.fillBtn = new System.Windows.Forms.Button();
            this.listTypeGrp = new System.Windows.Forms.GroupBox();
            this.priorityRdo = new System.Windows.Forms.RadioButton();
            this.fullRdo = new System.Windows.Forms.RadioButton();
            this.stdList = new HSIListView();
            this.col1 = new HSIColumn();
            this.col2 = new HSIColumn();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.loadingIcon = new IconDisplay();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.listTypeGrp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.stdList, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(552, 519);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.loadingIcon);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.fillBtn);
            this.panel1.Controls.Add(this.listTypeGrp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 422);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 94);
            this.panel1.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.searchBox);
            this.groupBox2.Location = new System.Drawing.Point(14, 18);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(159, 54);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Search";
            this.toolTip.SetToolTip(this.groupBox2, "Prepend 'R:' to use a regular expression.");
            // 
            // searchBox
            // 
            this.searchBox.Location = new System.Drawing.Point(6, 26);
            this.searchBox.Name = "searchBox";
            this.searchBox.Size = new System.Drawing.Size(139, 21);
            this.searchBox.TabIndex = 1;
            this.toolTip.SetToolTip(this.searchBox, "Prepend 'R:' to use a regular expression.");
            this.searchBox.TextChanged += new System.EventHandler(this.searchBox_TextChanged);
            // 
            // fillBtn
            // 
            this.fillBtn.Location = new System.Drawing.Point(313, 20);
            this.fillBtn.Name = "fillBtn";
            this.fillBtn.Size = new System.Drawing.Size(105, 49);
            this.fillBtn.TabIndex = 3;
            this.fillBtn.Text = "Fill List";
            this.fillBtn.UseVisualStyleBackColor = true;
            this.fillBtn.Click += new System.EventHandler(this.fillBtn_Click);
            // 
            // listTypeGrp
            // 
            this.listTypeGrp.Controls.Add(this.priorityRdo);
            this.listTypeGrp.Controls.Add(this.fullRdo);
            this.listTypeGrp.Location = new System.Drawing.Point(179, 3);
            this.listTypeGrp.Name = "listTypeGrp";
            this.listTypeGrp.Size = new System.Drawing.Size(103, 78);
            this.listTypeGrp.TabIndex = 2;
            this.listTypeGrp.TabStop = false;
            this.listTypeGrp.Text = "List";
            // 
            // priorityRdo
            // 
            this.priorityRdo.AutoSize = true;
            this.priorityRdo.Location = new System.Drawing.Point(6, 50);
            this.priorityRdo.Name = "priorityRdo";
            this.priorityRdo.Size = new System.Drawing.Size(70, 19);
            this.priorityRdo.TabIndex = 1;
            this.priorityRdo.TabStop = true;
            this.priorityRdo.Text = "Priority";
            this.priorityRdo.UseVisualStyleBackColor = true;
            this.priorityRdo.CheckedChanged += new System.EventHandler(this.rdo_CheckChanged);
            // 
            // fullRdo
            // 
            this.fullRdo.AutoSize = true;
            this.fullRdo.Location = new System.Drawing.Point(7, 25);
            this.fullRdo.Name = "fullRdo";
            this.fullRdo.Size = new System.Drawing.Size(49, 19);
            this.fullRdo.TabIndex = 0;
            this.fullRdo.TabStop = true;
            this.fullRdo.Text = "Full";
            this.fullRdo.UseVisualStyleBackColor = true;
            this.fullRdo.CheckedChanged += new System.EventHandler(this.rdo_CheckChanged);
            // 
            // stdList
            // 
            this.stdList.AllowColumnResize = true;
            this.stdList.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.stdList.AlternatingColors = false;
            this.stdList.AutoHeight = true;
            this.stdList.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.stdList.BackgroundStretchToFit = true;
            this.stdList.ControlStyle = HSIControlStyles.SuperFlat;
            this.stdList.GridColor = System.Drawing.Color.Transparent;
            this.stdList.GridLines = HSIGridLines.gridBoth;
            this.stdList.GridLineStyle = HSIGridLineStyles.gridSolid;
            this.stdList.GridTypes = HSIGridTypes.gridAlways;
            this.stdList.HeaderHeight = 22;
            this.stdList.HeaderVisible = true;
            this.stdList.HeaderWordWrap = false;
            this.stdList.HotColumnTracking = false;
            this.stdList.HotItemTracking = false;
            this.stdList.HotTrackingColor = System.Drawing.Color.LightGray;
            this.stdList.HoverEvents = false;
            this.stdList.HoverTime = 1;
            this.stdList.ImageList = null;
            this.stdList.ItemHeight = 18;
            this.stdList.ItemWordWrap = false;
            this.stdList.Selectable = true;
            this.stdList.SelectedTextColor = System.Drawing.Color.White;
            this.stdList.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.stdList.ShowBorder = true;
            this.stdList.ShowFocusRect = false;
            this.stdList.SortType = SortTypes.InsertionSort;
            this.stdList.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.stdList.Columns.AddRange(new HSIColumn[] {
            this.col1,
            this.col2});
            this.stdList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stdList.Location = new System.Drawing.Point(3, 3);
            this.stdList.AllowMultiselect = false;
            this.stdList.Name = "stdList";
            this.stdList.Size = new System.Drawing.Size(546, 413);
            this.stdList.TabIndex = 0;
            // 
            // col1
            // 
            this.col1.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.None;
            this.col1.CheckBoxes = false;
            this.col1.ImageIndex = -1;
            this.col1.Name = "Name";
            this.col1.NumericSort = false;
            this.col1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.col1.Text = "[Col1]";
            this.col1.Width = 144;
            // 
            // col2
            // 
            this.col2.ActivatedEmbeddedType = HSIActivatedEmbeddedTypes.None;
            this.col2.CheckBoxes = false;
            this.col2.ImageIndex = -1;
            this.col2.Name = "Name";
            this.col2.NumericSort = false;
            this.col2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.col2.Text = "[Col2]";
            this.col2.Width = 150;
            // 
            // loadingIcon
            // 
            this.loadingIcon.Location = new System.Drawing.Point(425, 34);
            this.loadingIcon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.loadingIcon.Name = "loadingIcon";
            this.loadingIcon.Size = new System.Drawing.Size(23, 23);
            this.loadingIcon.TabIndex = 6;
            this.loadingIcon.TabStop = false;
            this.loadingIcon.Visible = false;
            // 
            // StdSelectorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "StdSelectorControl";
            this.Size = new System.Drawing.Size(552, 519);
            this.Load += new System.EventHandler(this.StdSelectorControl_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.listTypeGrp.ResumeLayout(false);
            this.listTypeGrp.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox searchBox;
        private System.Windows.Forms.GroupBox listTypeGrp;
        private System.Windows.Forms.RadioButton priorityRdo;
        private System.Windows.Forms.RadioButton fullRdo;
        private System.Windows.Forms.Button fillBtn;
        private System.Windows.Forms.GroupBox groupBox2;
        private HSIListView stdList;
        private HSIColumn col1;
        private HSIColumn col2;
        private IconDisplay loadingIcon;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
