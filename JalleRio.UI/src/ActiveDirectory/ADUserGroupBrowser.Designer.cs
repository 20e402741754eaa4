using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using static JalleRio.IconDisplay;

namespace JalleRio.ActiveDirectory
{
	public partial class ADUserGroupBrowser : UserControl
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.groupView = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.userPanel = new System.Windows.Forms.Panel();
			this.helpLabel1 = new System.Windows.Forms.Label();
			this.userLoader = new JalleRio.IconDisplay();
			this.userView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.searchLbl = new System.Windows.Forms.Label();
			this.userSearch = new System.Windows.Forms.TextBox();
			this.groupPanel = new System.Windows.Forms.Panel();
			this.helpLabel2 = new System.Windows.Forms.Label();
			this.groupLoader = new JalleRio.IconDisplay();
			this.label3 = new System.Windows.Forms.Label();
			this.groupSearch = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel.SuspendLayout();
			this.userPanel.SuspendLayout();
			this.groupPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.tableLayoutPanel.SetRowSpan(this.label1, 2);
			this.label1.Size = new System.Drawing.Size(244, 41);
			this.label1.TabIndex = 2;
			this.label1.Text = "Active Directory Users";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupView
			// 
			this.groupView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5});
			this.groupView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupView.FullRowSelect = true;
			this.groupView.Location = new System.Drawing.Point(0, 0);
			this.groupView.Name = "groupView";
			this.groupView.Size = new System.Drawing.Size(521, 206);
			this.groupView.TabIndex = 1;
			this.groupView.UseCompatibleStateImageBehavior = false;
			this.groupView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Group Name";
			this.columnHeader4.Width = 346;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Display Name";
			this.columnHeader5.Width = 166;
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Location = new System.Drawing.Point(3, 252);
			this.label2.Name = "label2";
			this.tableLayoutPanel.SetRowSpan(this.label2, 2);
			this.label2.Size = new System.Drawing.Size(244, 43);
			this.label2.TabIndex = 3;
			this.label2.Text = "Active Directory Groups";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 2;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.Controls.Add(this.label2, 0, 3);
			this.tableLayoutPanel.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.userPanel, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.searchLbl, 1, 0);
			this.tableLayoutPanel.Controls.Add(this.userSearch, 1, 1);
			this.tableLayoutPanel.Controls.Add(this.groupPanel, 0, 5);
			this.tableLayoutPanel.Controls.Add(this.label3, 1, 3);
			this.tableLayoutPanel.Controls.Add(this.groupSearch, 1, 4);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 6;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(527, 507);
			this.tableLayoutPanel.TabIndex = 1;
			// 
			// userPanel
			// 
			this.tableLayoutPanel.SetColumnSpan(this.userPanel, 2);
			this.userPanel.Controls.Add(this.helpLabel1);
			this.userPanel.Controls.Add(this.userLoader);
			this.userPanel.Controls.Add(this.userView);
			this.userPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userPanel.Location = new System.Drawing.Point(3, 44);
			this.userPanel.Name = "userPanel";
			this.userPanel.Size = new System.Drawing.Size(521, 205);
			this.userPanel.TabIndex = 4;
			this.userPanel.Resize += new System.EventHandler(this.userPanel_Resize);
			// 
			// helpLabel1
			// 
			this.helpLabel1.AutoSize = true;
			this.helpLabel1.Location = new System.Drawing.Point(129, 50);
			this.helpLabel1.Name = "helpLabel1";
			this.helpLabel1.Size = new System.Drawing.Size(251, 15);
			this.helpLabel1.TabIndex = 3;
			this.helpLabel1.Text = "Please enter a search phrase to begin";
			// 
			// userLoader
			// 
			this.userLoader.Location = new System.Drawing.Point(221, 72);
			this.userLoader.Name = "userLoader";
			this.userLoader.Size = new System.Drawing.Size(45, 32);
			this.userLoader.TabIndex = 2;
			this.userLoader.Visible = false;
			// 
			// userView
			// 
			this.userView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.userView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userView.FullRowSelect = true;
			this.userView.Location = new System.Drawing.Point(0, 0);
			this.userView.Name = "userView";
			this.userView.Size = new System.Drawing.Size(521, 205);
			this.userView.TabIndex = 1;
			this.userView.UseCompatibleStateImageBehavior = false;
			this.userView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Username";
			this.columnHeader1.Width = 90;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Display Name";
			this.columnHeader2.Width = 120;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Groups";
			this.columnHeader3.Width = 300;
			// 
			// searchLbl
			// 
			this.searchLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.searchLbl.Location = new System.Drawing.Point(253, 0);
			this.searchLbl.Name = "searchLbl";
			this.searchLbl.Size = new System.Drawing.Size(271, 15);
			this.searchLbl.TabIndex = 5;
			this.searchLbl.Text = "Search Username (* = wildcard)";
			// 
			// userSearch
			// 
			this.userSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userSearch.Location = new System.Drawing.Point(253, 18);
			this.userSearch.Name = "userSearch";
			this.userSearch.Size = new System.Drawing.Size(271, 21);
			this.userSearch.TabIndex = 6;
			this.userSearch.TextChanged += new System.EventHandler(this.userSearch_TextChanged);
			// 
			// groupPanel
			// 
			this.tableLayoutPanel.SetColumnSpan(this.groupPanel, 2);
			this.groupPanel.Controls.Add(this.helpLabel2);
			this.groupPanel.Controls.Add(this.groupLoader);
			this.groupPanel.Controls.Add(this.groupView);
			this.groupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupPanel.Location = new System.Drawing.Point(3, 298);
			this.groupPanel.Name = "groupPanel";
			this.groupPanel.Size = new System.Drawing.Size(521, 206);
			this.groupPanel.TabIndex = 7;
			this.groupPanel.Resize += new System.EventHandler(this.groupPanel_Resize);
			// 
			// helpLabel2
			// 
			this.helpLabel2.AutoSize = true;
			this.helpLabel2.Location = new System.Drawing.Point(115, 53);
			this.helpLabel2.Name = "helpLabel2";
			this.helpLabel2.Size = new System.Drawing.Size(251, 15);
			this.helpLabel2.TabIndex = 4;
			this.helpLabel2.Text = "Please enter a search phrase to begin";
			// 
			// groupLoader
			// 
			this.groupLoader.Location = new System.Drawing.Point(222, 71);
			this.groupLoader.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.groupLoader.Name = "groupLoader";
			this.groupLoader.Size = new System.Drawing.Size(45, 32);
			this.groupLoader.TabIndex = 3;
			this.groupLoader.Visible = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label3.Location = new System.Drawing.Point(253, 252);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(271, 15);
			this.label3.TabIndex = 8;
			this.label3.Text = "Search Group Name (* = wildcard)";
			// 
			// groupSearch
			// 
			this.groupSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupSearch.Location = new System.Drawing.Point(253, 270);
			this.groupSearch.Name = "groupSearch";
			this.groupSearch.Size = new System.Drawing.Size(271, 21);
			this.groupSearch.TabIndex = 9;
			this.groupSearch.TextChanged += new System.EventHandler(this.groupSearch_TextChanged);
			// 
			// ADUserGroupBrowser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ADUserGroupBrowser";
			this.Size = new System.Drawing.Size(527, 507);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.userPanel.ResumeLayout(false);
			this.userPanel.PerformLayout();
			this.groupPanel.ResumeLayout(false);
			this.groupPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private Label label1;
		private ListView groupView;
		private Label label2;
		private TableLayoutPanel tableLayoutPanel;
		private Panel userPanel;
		private IconDisplay userLoader;
		private ListView userView;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader4;
		private Label searchLbl;
		private TextBox userSearch;
		private Panel groupPanel;
		private IconDisplay groupLoader;
		private Label label3;
		private TextBox groupSearch;
		private ColumnHeader columnHeader5;
		private Label helpLabel1;
		private Label helpLabel2;
	}
}
