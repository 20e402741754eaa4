namespace JalleRio
{
    partial class ActiveUsersDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActiveUsersDlg));
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.userName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.physID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.networkName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastActivity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lblMAC1 = new System.Windows.Forms.Label();
            this.lblActive1 = new System.Windows.Forms.Label();
            this.lblTotal1 = new System.Windows.Forms.Label();
            this.lblMAC2 = new System.Windows.Forms.Label();
            this.lblActive2 = new System.Windows.Forms.Label();
            this.lblTotal2 = new System.Windows.Forms.Label();
            this.lblReserved2 = new System.Windows.Forms.Label();
            this.lblReserved1 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.userName,
            this.physID,
            this.networkName,
            this.lastActivity});
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.dataGrid, "dataGrid");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.dataGrid.MultiSelect = false;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
            // 
            // userName
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.userName, "userName");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.userName.Name = "userName";
            this.userName.ReadOnly = true;
            // 
            // physID
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.physID, "physID");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.physID.Name = "physID";
            this.physID.ReadOnly = true;
            // 
            // networkName
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.networkName, "networkName");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.networkName.Name = "networkName";
            this.networkName.ReadOnly = true;
            // 
            // lastActivity
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lastActivity, "lastActivity");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lastActivity.Name = "lastActivity";
            this.lastActivity.ReadOnly = true;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.btnClose, "btnClose");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRefresh
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblMAC1
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblMAC1, "lblMAC1");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblMAC1.Name = "lblMAC1";
            // 
            // lblActive1
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblActive1, "lblActive1");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblActive1.Name = "lblActive1";
            // 
            // lblTotal1
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblTotal1, "lblTotal1");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblTotal1.Name = "lblTotal1";
            // 
            // lblMAC2
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblMAC2, "lblMAC2");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblMAC2.Name = "lblMAC2";
            // 
            // lblActive2
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblActive2, "lblActive2");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblActive2.Name = "lblActive2";
            // 
            // lblTotal2
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblTotal2, "lblTotal2");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblTotal2.Name = "lblTotal2";
            // 
            // lblReserved2
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblReserved2, "lblReserved2");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblReserved2.Name = "lblReserved2";
            // 
            // lblReserved1
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.lblReserved1, "lblReserved1");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.lblReserved1.Name = "lblReserved1";
            // 
            // helpProvider
            // 
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this.helpProvider, "helpProvider");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            // 
            // ActiveUsersDlg
            // 
            this.AcceptButton = this.btnClose;
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            resources.ApplyResources(this, "$this");
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ControlBox = false;
            this.Controls.Add(this.lblReserved2);
            this.Controls.Add(this.lblReserved1);
            this.Controls.Add(this.lblTotal2);
            this.Controls.Add(this.lblActive2);
            this.Controls.Add(this.lblMAC2);
            this.Controls.Add(this.lblTotal1);
            this.Controls.Add(this.lblActive1);
            this.Controls.Add(this.lblMAC1);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dataGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
#pragma warning disable S3354 // Type members should not be set by callers
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
#pragma warning restore S3354 // Type members should not be set by callers
            this.KeyPreview = true;
            this.Name = "ActiveUsersDlg";
#pragma warning disable S3354 // Type members should not be set by callers
#pragma warning disable S3265 // Non-flags enums should not be used in bitwise operations
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
#pragma warning restore S3265 // Non-flags enums should not be used in bitwise operations
#pragma warning restore S3354 // Type members should not be set by callers
            this.Shown += new System.EventHandler(this.btnRefresh_Click);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.activeUsersDlg_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.activeUsersDlg_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private HSIUC uc;
        private bool allMods;
        private int ucType = 0;
        private bool ctrlDown = false;
        private bool pw = false;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblMAC1;
        private System.Windows.Forms.Label lblActive1;
        private System.Windows.Forms.Label lblTotal1;
        private System.Windows.Forms.Label lblMAC2;
        private System.Windows.Forms.Label lblActive2;
        private System.Windows.Forms.Label lblTotal2;
        private System.Windows.Forms.Label lblReserved2;
        private System.Windows.Forms.Label lblReserved1;
        private System.Windows.Forms.DataGridViewTextBoxColumn userName;
        private System.Windows.Forms.DataGridViewTextBoxColumn physID;
        private System.Windows.Forms.DataGridViewTextBoxColumn networkName;
        private System.Windows.Forms.DataGridViewTextBoxColumn lastActivity;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
