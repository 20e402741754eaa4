using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace JalleRio {
    public class SQLUtilityDlg : Form {
		private SplitContainer splitContainer1;
		private Button btnCancel;
		private Button btnExecute;
		private DataGridView dataGridView1;
		private Button btnSave;
		private Label lblAffected;
        private ToolTip toolTip1;
        private TextBox txtUDL_3;
        private ComboBox cboUDL_3;
        private TextBox txtUDL_2;
        private ComboBox cboUDL_2;
        private TextBox txtUDL_1;
        private ComboBox cboUDL_1;
        private TextBox txtProc;
        private TextBox txtPart;
        private Label lblProc;
        private Label lblPart;
        private Label lblReplace;
        private TextBox rtb;
        private Label lblTables;
        private bool firstTime = true;
        private IContainer components = null;

        public SQLUtilityDlg(string rtf) {
            InitializeComponent();
            rtb.Text = rtf;
            lblPart.Text = "[[part]] - " + Main.Config().GetCfgStr(CfgItem.partlabel);
            lblProc.Text = "[[proc]] - " + Main.Config().GetCfgStr(CfgItem.proclabel);
            List<int> show = Main.Config().DefinedTrace(false);
            String tmp = String.Empty; 
            foreach (int i in show) {
                tmp = "[[trace" + i.ToString() + "]] - " + Main.Config().TraceLabel(i);
                cboUDL_1.Items.Add(tmp);
                cboUDL_2.Items.Add(tmp);
                cboUDL_3.Items.Add(tmp);
            }
			if (cboUDL_1.Items.Count > 0)
			{
				cboUDL_1.SelectedIndex = 0;
				if (cboUDL_2.Items.Count > 1)
				{
					cboUDL_2.SelectedIndex = 1;
				}
				else
				{
					cboUDL_2.SelectedIndex = 0;
				}
				if (cboUDL_3.Items.Count > 2)
				{
					cboUDL_3.SelectedIndex = 2;
				}
				else
				{
					cboUDL_3.SelectedIndex = 0;
				}
			}

		}
		private void btnCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}
		private void btnExecute_Click(object sender, EventArgs e) {
			string tmpStr, qStr = rtb.Text;

			tmpStr = ReplaceBrackets(qStr);
			qStr = HSIStrings.LoseSQLComments(tmpStr);
			toolTip1.SetToolTip(this, qStr);
			toolTip1.SetToolTip(rtb, qStr);
			DataTable dt = Main.ADO().GetDataTable(qStr);
			if (Main.ADO().HasError()) {
				lblAffected.Text = Main.ADO().ErrorMessage(false);
				lblAffected.Visible = true;
				dataGridView1.Visible = false;
			} else if (dt.Rows.Count == 0) {
				lblAffected.Text = Properties.Resources.NoDataFound;
				lblAffected.Visible = true;
				dataGridView1.Visible = false;
			} else {
				lblAffected.Visible = false;
				dataGridView1.Visible = true;
				dataGridView1.DataSource = dt;
			}
		}

		private string ReplaceBrackets(string newQStr) {
			int start = 0;
			while (newQStr.IndexOf("[[", start) >= 0 && newQStr.IndexOf("]]", start) >= 0) {
				int ix1 = newQStr.IndexOf("[[", start);
				int ix2 = newQStr.IndexOf("]]", start);
				if (ix1 > ix2) break;
				String findTable = newQStr.Substring(ix1 + 2, ix2 - ix1 - 2).ToLower();
				findTable = findTable.Substring(0, 1).ToUpper() + findTable.Substring(1);
				try {
					TableName tblDef = (TableName)Enum.Parse(typeof(TableName), findTable);
					findTable = Main.Config().GetTable(tblDef);
				}
				catch (Exception) { findTable = String.Empty; }
				if (findTable.Length > 0) {
					newQStr = newQStr.Replace(newQStr.Substring(ix1, ix2 - ix1 + 2), findTable);
				} else {
					start = ix2 + 2;
				}
			}
			while (newQStr.Contains("[[") && newQStr.Contains("]]")) {
				int ix1 = newQStr.IndexOf("[[");
				int ix2 = newQStr.IndexOf("]]");
				if (ix1 > ix2) break;
				String findKey = newQStr.Substring(ix1 + 2, ix2 - ix1 - 2).ToLower();
				if (findKey == "part") findKey = txtPart.Text;
				if (findKey == "proc") findKey = txtProc.Text;
                if (findKey.StartsWith("trace")) {
                    if (cboUDL_1.Text.ToLower().Contains(findKey)) {
                        findKey = txtUDL_1.Text;
                    }else{
                        if (cboUDL_2.Text.ToLower().Contains(findKey)) {
                            findKey = txtUDL_2.Text;
                        }else{
                            if (cboUDL_3.Text.ToLower().Contains(findKey)) {
                                findKey = txtUDL_3.Text;
                            }
                        }
                    }
                }
				if (findKey.Length > 0) {
					newQStr = newQStr.Replace(newQStr.Substring(ix1, ix2 - ix1 + 2), findKey);
				} else {
					break;
				}
			}
			return newQStr;

		}

		private void SQLUtilityDlg_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.F5) btnExecute_Click(null, null);
		}
		public string getQuery(){
			return rtb.Text;
		}

		private void btnSave_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.OK;
			Close();
		}
		private void SQLUtilityDlg_Activated(object sender, System.EventArgs e) {
			if (firstTime) {
				firstTime = false;
				splitContainer1.SplitterDistance = 50;
			}
		}
        protected override void Dispose(Boolean disposing) {
            if (disposing && (components != null))  components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLUtilityDlg));
            this.splitContainer1 = new SplitContainer();
            this.rtb = new TextBox();
            this.lblAffected = new Label();
            this.dataGridView1 = new DataGridView();
            this.btnCancel = new Button();
            this.btnExecute = new Button();
            this.btnSave = new Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblReplace = new Label();
            this.lblTables = new Label();
            this.txtUDL_3 = new System.Windows.Forms.TextBox();
            this.cboUDL_3 = new System.Windows.Forms.ComboBox();
            this.txtUDL_2 = new System.Windows.Forms.TextBox();
            this.cboUDL_2 = new System.Windows.Forms.ComboBox();
            this.txtUDL_1 = new System.Windows.Forms.TextBox();
            this.cboUDL_1 = new System.Windows.Forms.ComboBox();
            this.txtProc = new System.Windows.Forms.TextBox();
            this.txtPart = new System.Windows.Forms.TextBox();
            this.lblProc = new System.Windows.Forms.Label();
            this.lblPart = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = BorderStyle.Fixed3D;
            this.splitContainer1.Location = new Point(16, 50);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.rtb);
            this.splitContainer1.Panel2.Controls.Add(this.lblAffected);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer1.Size = new Size(730, 563);
            this.splitContainer1.SplitterDistance = 60;
            this.splitContainer1.TabIndex = 1;
            // 
            // rtb
            // 
            this.rtb.Dock = DockStyle.Fill;
            this.rtb.Location = new Point(0, 0);
            this.rtb.Multiline = true;
            this.rtb.Name = "rtb";
            this.rtb.ScrollBars = ScrollBars.Vertical;
            this.rtb.Size = new Size(726, 56);
            this.rtb.TabIndex = 0;
            // 
            // lblAffected
            // 
            this.lblAffected.AutoSize = true;
            this.lblAffected.Location = new Point(3, 12);
            this.lblAffected.Name = "lblAffected";
            this.lblAffected.Size = new Size(41, 13);
            this.lblAffected.TabIndex = 1;
            this.lblAffected.Text = "label1";
            this.lblAffected.Visible = false;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Size = new Size(726, 495);
            this.dataGridView1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(629, 16);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(117, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnExecute
            // 
            this.btnExecute.Location = new Point(16, 16);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new Size(117, 28);
            this.btnExecute.TabIndex = 2;
            this.btnExecute.Text = "&Execute";
            this.toolTip1.SetToolTip(this.btnExecute, "Press F5 to execute");
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new EventHandler(this.btnExecute_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnSave.DialogResult = DialogResult.Cancel;
            this.btnSave.Location = new Point(492, 16);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(117, 28);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "&Save and Close";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // lblReplace
            // 
            this.lblReplace.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblReplace.Location = new Point(763, 31);
            this.lblReplace.Name = "lblReplace";
            this.lblReplace.Size = new Size(200, 50);
            this.lblReplace.TabIndex = 16;
            this.lblReplace.Text = "[[Replacement values]] - Use the text fields to enter a temporary replacement valu" +
    "e.";
            this.toolTip1.SetToolTip(this.lblReplace, "Ex: select top 25 * from [[ddata]] where UDL1 = \'[[trace1]]\'");
            // 
            // lblTables
            // 
            this.lblTables.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblTables.Location = new Point(763, 377);
            this.lblTables.Name = "lblTables";
            this.lblTables.Size = new Size(190, 234);
            this.lblTables.TabIndex = 25;
            this.lblTables.Text = resources.GetString("lblTables.Text");
            this.toolTip1.SetToolTip(this.lblTables, "Ex: select top 25 * from [[ddata]] where UDL1 = \'[[trace1]]\'");
            // 
            // txtUDL_3
            // 
            this.txtUDL_3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.txtUDL_3.Location = new Point(766, 338);
            this.txtUDL_3.Name = "txtUDL_3";
            this.txtUDL_3.Size = new Size(187, 20);
            this.txtUDL_3.TabIndex = 24;
            // 
            // cboUDL_3
            // 
            this.cboUDL_3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cboUDL_3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboUDL_3.FormattingEnabled = true;
            this.cboUDL_3.Location = new Point(766, 311);
            this.cboUDL_3.Name = "cboUDL_3";
            this.cboUDL_3.Size = new Size(187, 21);
            this.cboUDL_3.TabIndex = 23;
            // 
            // txtUDL_2
            // 
            this.txtUDL_2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.txtUDL_2.Location = new Point(766, 274);
            this.txtUDL_2.Name = "txtUDL_2";
            this.txtUDL_2.Size = new Size(187, 20);
            this.txtUDL_2.TabIndex = 22;
            // 
            // cboUDL_2
            // 
            this.cboUDL_2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cboUDL_2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboUDL_2.FormattingEnabled = true;
            this.cboUDL_2.Location = new Point(766, 247);
            this.cboUDL_2.Name = "cboUDL_2";
            this.cboUDL_2.Size = new Size(187, 21);
            this.cboUDL_2.TabIndex = 21;
            // 
            // txtUDL_1
            // 
            this.txtUDL_1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.txtUDL_1.Location = new Point(766, 210);
            this.txtUDL_1.Name = "txtUDL_1";
            this.txtUDL_1.Size = new Size(187, 20);
            this.txtUDL_1.TabIndex = 20;
            // 
            // cboUDL_1
            // 
            this.cboUDL_1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cboUDL_1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboUDL_1.FormattingEnabled = true;
            this.cboUDL_1.Location = new Point(766, 183);
            this.cboUDL_1.Name = "cboUDL_1";
            this.cboUDL_1.Size = new Size(187, 21);
            this.cboUDL_1.TabIndex = 19;
            // 
            // txtProc
            // 
            this.txtProc.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.txtProc.Location = new Point(766, 145);
            this.txtProc.Name = "txtProc";
            this.txtProc.Size = new Size(187, 20);
            this.txtProc.TabIndex = 18;
            // 
            // txtPart
            // 
            this.txtPart.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.txtPart.Location = new Point(766, 97);
            this.txtPart.Name = "txtPart";
            this.txtPart.Size = new Size(187, 20);
            this.txtPart.TabIndex = 17;
            // 
            // lblProc
            // 
            this.lblProc.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblProc.AutoSize = true;
            this.lblProc.Location = new Point(763, 129);
            this.lblProc.Name = "lblProc";
            this.lblProc.Size = new Size(40, 13);
            this.lblProc.TabIndex = 15;
            this.lblProc.Text = "[proc]";
            // 
            // lblPart
            // 
            this.lblPart.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblPart.AutoSize = true;
            this.lblPart.Location = new Point(763, 81);
            this.lblPart.Name = "lblPart";
            this.lblPart.Size = new Size(37, 13);
            this.lblPart.TabIndex = 14;
            this.lblPart.Text = "[part]";
            // 
            // SQLUtilityDlg
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(975, 629);
            this.Controls.Add(this.lblTables);
            this.Controls.Add(this.txtUDL_3);
            this.Controls.Add(this.cboUDL_3);
            this.Controls.Add(this.txtUDL_2);
            this.Controls.Add(this.cboUDL_2);
            this.Controls.Add(this.txtUDL_1);
            this.Controls.Add(this.cboUDL_1);
            this.Controls.Add(this.txtProc);
            this.Controls.Add(this.txtPart);
            this.Controls.Add(this.lblProc);
            this.Controls.Add(this.lblPart);
            this.Controls.Add(this.lblReplace);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExecute);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "SQLUtilityDlg";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SQL Builder for Data Grid";
            this.Activated += new EventHandler(this.SQLUtilityDlg_Activated);
            this.KeyDown += new KeyEventHandler(this.SQLUtilityDlg_KeyDown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
 
}
