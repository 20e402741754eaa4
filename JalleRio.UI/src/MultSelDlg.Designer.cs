namespace JalleRio
{
    partial class MultSelDlg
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
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lvX = new HSIListView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAll = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblSel = new System.Windows.Forms.Label();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.opt2 = new System.Windows.Forms.RadioButton();
            this.opt1 = new System.Windows.Forms.RadioButton();
            this.btnSendToClipBoard = new System.Windows.Forms.Button();
            this.grpOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // lvX
            // 
            this.lvX.AllowColumnResize = true;
            this.lvX.AllowMultiselect = true;
            this.lvX.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.lvX.AlternatingColors = false;
            this.lvX.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvX.AutoHeight = true;
            this.lvX.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvX.BackgroundStretchToFit = true;
            this.lvX.CausesValidation = false;
            this.lvX.ControlStyle = HSIControlStyles.Flat;
            this.lvX.FullRowSelect = true;
            this.lvX.GridColor = System.Drawing.Color.Transparent;
            this.lvX.GridLines = HSIGridLines.None;
            this.lvX.GridLineStyle = HSIGridLineStyles.Dot;
            this.lvX.GridTypes = ((HSIGridTypes)((HSIGridTypes.Columns | HSIGridTypes.Rows)));
            this.lvX.HeaderHeight = 22;
            this.lvX.HeaderVisible = true;
            this.lvX.HeaderWordWrap = false;
            this.lvX.HotColumnTracking = false;
            this.lvX.HotItemTracking = false;
            this.lvX.HotTrackingColor = System.Drawing.Color.LightGray;
            this.lvX.HoverEvents = false;
            this.lvX.HoverTime = 1;
            this.lvX.ImageList = null;
            this.lvX.ItemHeight = 18;
            this.lvX.ItemWordWrap = false;
            this.lvX.Location = new System.Drawing.Point(14, 26);
            this.lvX.Name = "lvX";
            this.lvX.Selectable = true;
            this.lvX.SelectedTextColor = System.Drawing.Color.White;
            this.lvX.SelectionColor = System.Drawing.Color.DodgerBlue;
            this.lvX.ShowBorder = true;
            this.lvX.ShowFocusRect = false;
            this.lvX.Size = new System.Drawing.Size(975, 266);
            this.lvX.SortType = SortTypes.Auto;
            this.lvX.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.lvX.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(14, 394);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(125, 28);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnAll
            // 
            this.btnAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAll.Location = new System.Drawing.Point(158, 394);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(125, 28);
            this.btnAll.TabIndex = 5;
            this.btnAll.Text = "Select All";
            this.btnAll.UseVisualStyleBackColor = true;
            this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClear.Location = new System.Drawing.Point(310, 394);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(125, 28);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "Clear All";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(462, 394);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(125, 28);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblSel
            // 
            this.lblSel.AutoSize = true;
            this.lblSel.Location = new System.Drawing.Point(14, 10);
            this.lblSel.Name = "lblSel";
            this.lblSel.Size = new System.Drawing.Size(76, 13);
            this.lblSel.TabIndex = 0;
            this.lblSel.Text = "Select items";
            // 
            // grpOptions
            // 
            this.grpOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpOptions.Controls.Add(this.opt2);
            this.grpOptions.Controls.Add(this.opt1);
            this.grpOptions.Location = new System.Drawing.Point(17, 300);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(266, 81);
            this.grpOptions.TabIndex = 2;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "[options]";
            this.grpOptions.Visible = false;
            // 
            // opt2
            // 
            this.opt2.AutoSize = true;
            this.opt2.Location = new System.Drawing.Point(15, 51);
            this.opt2.Name = "opt2";
            this.opt2.Size = new System.Drawing.Size(97, 17);
            this.opt2.TabIndex = 1;
            this.opt2.TabStop = true;
            this.opt2.Text = "radioButton2";
            this.opt2.UseVisualStyleBackColor = true;
            // 
            // opt1
            // 
            this.opt1.AutoSize = true;
            this.opt1.Location = new System.Drawing.Point(15, 25);
            this.opt1.Name = "opt1";
            this.opt1.Size = new System.Drawing.Size(97, 17);
            this.opt1.TabIndex = 0;
            this.opt1.TabStop = true;
            this.opt1.Text = "radioButton1";
            this.opt1.UseVisualStyleBackColor = true;
            // 
            // btnSendToClipBoard
            // 
            this.btnSendToClipBoard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSendToClipBoard.Location = new System.Drawing.Point(615, 394);
            this.btnSendToClipBoard.Name = "btnSendToClipBoard";
            this.btnSendToClipBoard.Size = new System.Drawing.Size(125, 28);
            this.btnSendToClipBoard.TabIndex = 8;
            this.btnSendToClipBoard.Text = "Send to Clipboard";
            this.btnSendToClipBoard.UseVisualStyleBackColor = true;
            this.btnSendToClipBoard.Visible = false;
            this.btnSendToClipBoard.Click += new System.EventHandler(this.btnSendToClipBoard_Click);
            // 
            // MultSelDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(1003, 429);
            this.Controls.Add(this.btnSendToClipBoard);
            this.Controls.Add(this.grpOptions);
            this.Controls.Add(this.lblSel);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnAll);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lvX);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimizeBox = false;
            this.Name = "MultSelDlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Multiple Items";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MultSelDlg_FormClosing);
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.HelpProvider helpProvider;
        private HSIListView lvX;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnAll;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblSel;
        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.RadioButton opt2;
        private System.Windows.Forms.RadioButton opt1;
        private System.Windows.Forms.Button btnSendToClipBoard;

        private bool confirmDelete = false;
        private bool findStdsWithNoData = false;
        private bool dashMessage = false;
        private string printFormatType;
    }
}
