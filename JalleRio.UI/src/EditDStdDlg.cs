/*
 * A Windows Forms dialog that edits one DMSStandard. The constructor copies the standard's fields
 * into text boxes and tags each box with a TagItem that holds its label and its original text. OK
 * first runs readyToSave to validate the input, then saveStandard, which copies the text back
 * through setValues, stores the standard and may write audit entries that compare each box with
 * its tag. The two gate boxes also serve as goal and acceptable yield when the yield radio button
 * is checked, and the DPM labels follow their text.
 */
using System;

using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalleRio.Retrieval;

namespace JalleRio
{
	public class EditDStdDlg : Form
	{
		#region Vars
		DMSStandard std;
		DRANERELCfg cfg = Main.Config();
		bool newStd;
		/// <summary>
		/// Created on the first switch into yield mode. In that mode writeToAuditTrail compares the
		/// gate boxes against these instead of the boxes' own tags.
		/// </summary>
		TagItem AYield = null;
		TagItem GYield = null;
		/// <summary>
		/// Built on the first Defects click and kept for the life of the dialog.
		/// </summary>
		DefectCache defectCache = null;

		private Button btnOk;
        private Button btnPrint;
		private Button btnCancel;
		private Label lblPN;
		private Label lblSSize;
		private Label lblNumOpp;
		private Label lblNcuCost;
		private Label lblHiGate;
		private Label lblLoGate;
		private Button btnDefects;
		private TextBox txtSSize;
		private TextBox txtLoGate;
		private TextBox txtHiGate;
		private TextBox txtNcuCost;
		private TextBox txtNumOpp;
		private Panel panel1;
        private Panel panel2;
        private RadioButton rdoGate;
        private RadioButton rdoYield;
        private Label lblGoalDPM;
        private Label lblAcceptableDPM;

		/// Required designer variable.
		private IContainer components = null;
		#endregion

		/// <summary>
		/// viewOnly only disables OK. Cancel, Copy To Clipboard and Defects still work.
		/// </summary>
		public EditDStdDlg(DRANERELCfg cfg, DMSStandard std, bool isNew, bool viewOnly)
		{
			InitializeComponent();

			this.std = std;
			this.cfg = cfg;
			this.newStd = isNew;

			btnOk.Enabled = !viewOnly;

            lblPN.Text = std.PartNo.Trim() + " - " + std.Process.Trim();
            
            //Defects
			btnDefects.Text = cfg.GetStr(CfgItem.dfctlabel_p) + "...";
            
            //SSize
			lblSSize.Text = cfg.GetStr(CfgItem.ssizelabel);
			// A sentinel value is shown as an empty box, and setValues turns an empty box back
			// into the sentinel.
			txtSSize.Text = std.SampleSize == DRANERELMath.Sentinel() ? "" : std.SampleSize.ToString("0");
			txtSSize.Tag = new TagItem(lblSSize, txtSSize.Text);

			// lblNumOpp
			lblNumOpp.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.Opp);
			// txtNumOpp
			txtNumOpp.Text = std.NumOpp.ToString("0");
			txtNumOpp.Tag = new TagItem(lblNumOpp, txtNumOpp.Text);

			// lblNcuCost

			string NcuDigits = "0.";
			// Builds a format pattern from the configured digit count. For example, 2 gives
			// "0.00", so a cost of 1.5 shows as "1.50".
			if (cfg.GetInt(CfgItem.StdNonConCognets) > 0)
				NcuDigits = "0." + new string('0', cfg.GetInt(CfgItem.StdNonConCognets));

            string NumDigits = "0.";
			if (cfg.GetInt(CfgItem.StdNFSDecObj) > 0)
				NumDigits = "0." + new string('0', cfg.GetInt(CfgItem.StdNFSDecObj));

			lblNcuCost.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.NCUCost);

			// txtNcuCost
			txtNcuCost.Text = std.NCUCost.ToString(NcuDigits);
			txtNcuCost.Tag = new TagItem(lblNcuCost, txtNcuCost.Text);

			// lblHiGate
			lblHiGate.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.HighGate);;
			// txtHiGate
			txtHiGate.Text = std.HighGate == DRANERELMath.Sentinel() ? "" : std.HighGate.ToString(NumDigits);
			txtHiGate.Tag = new TagItem(lblHiGate, txtHiGate.Text);

			// lblLoGate
			lblLoGate.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.LowGate);
			// txtLoGate
			txtLoGate.Text = std.LowGate == DRANERELMath.Sentinel() ? "" : std.LowGate.ToString(NumDigits);
			txtLoGate.Tag = new TagItem(lblLoGate, txtLoGate.Text);

            // If either yield value is set, the gate boxes show the yield values instead. Their
            // tags, made above, still hold the gate text.
            if (!DRANERELMath.IsSentinel(std.AcceptableYield) || !DRANERELMath.IsSentinel(std.GoalYield))
            {
                txtLoGate.Text = std.AcceptableYield == DRANERELMath.Sentinel() ? "" : std.AcceptableYield.ToString(NumDigits);
                txtHiGate.Text = std.GoalYield == DRANERELMath.Sentinel() ? "" : std.GoalYield.ToString(NumDigits);
                // This must come after the two text assignments. Checking the button fires
                // rdoYield_CheckedChanged, which captures GYield and AYield from the yield values
                // just loaded.
                rdoYield.Checked = true;
            }

            rdoGate.Text = cfg.GetStr(CfgItem.gatelabel);
        }

		/// <summary>
		/// Loads the standard for the given part number and process through Main.ADO() before
		/// running the main constructor.
		/// </summary>
		public EditDStdDlg(DRANERELCfg cfg, string pn, string proc, bool isNew, bool viewOnly)
			: this(cfg, new DMSStandard(Main.ADO(), cfg, pn, proc), isNew, viewOnly)
		{
		}

		/// <summary>
		/// Audit entries are written only for existing standards and only when the auditstd setting
		/// is on. They are written after the store has run.
		/// </summary>
		void saveStandard()
		{
			Main.Audit().ClearReason();

			setValues();
			std.StoreStandard();

			if (!newStd && cfg.GetBool(CfgItem.auditstd))
				writeToAuditTrail();

			return;
		}

		void writeToAuditTrail()
		{
			// Only the tagged text boxes are checked. Each box whose text differs from its
			// recorded original becomes one change record, keyed by the quoted part number and
			// process.
			foreach (Control c in this.Controls)
			{
				if (c.Tag is TagItem)
				{
					TagItem ti = (TagItem)c.Tag;
					if (c.Name == "txtHiGate" && rdoYield.Checked)
						ti = GYield;

					if (c.Name == "txtLoGate" && rdoYield.Checked)
						ti = AYield;

					// The comparison is exact text, so "5" against "5.0" counts as a change.
					if (valueChanged(ti.OrgValue, c.Text))
					{
						AuditType atype = AuditType.DMSStandard;
						string user = Main.User().UserValue(UserItem.OperName);
						string userID = Main.User().UserValue(UserItem.OperNum);
						string table = cfg.GetTable(TableName.DStds);
						string keys = "\"" + std.PartNo + "\",\"" + std.Process + "\"";
						string field = ti.Description;
						string oldValue = ti.OrgValue;
						string newValue = c.Text;

						Main.Audit().WriteChange(atype, user, userID, table, keys, field, oldValue, newValue);
					}
				}
			}
			return;
		}

		bool valueChanged(string oldVal, string newVal)
		{
			return (newVal != oldVal);
		}

		/// <summary>
		/// Unparsable or empty boxes fall back to defaults: sample size becomes the sentinel,
		/// opportunities become 1 and cost becomes 0. The mode not in use has both of its values
		/// set to the sentinel.
		/// </summary>
		void setValues()
		{
			double result;

			// txtSSize
			std.SampleSize = double.TryParse(txtSSize.Text, out result) ? result : DRANERELMath.Sentinel();
			// txtNumOpp
			std.NumOpp = double.TryParse(txtNumOpp.Text, out result) ? result : (double)1;
			// txtNcuCost
			std.NCUCost = double.TryParse(txtNcuCost.Text, out result) ? result : (double)0;
			// txtHiGate
			if (rdoGate.Checked)
			{
                std.HighGate = double.TryParse(txtHiGate.Text, out result) ? result : DRANERELMath.Sentinel();
				// txtLoGate
				std.LowGate = double.TryParse(txtLoGate.Text, out result) ? result : DRANERELMath.Sentinel();

				std.GoalYield = DRANERELMath.Sentinel();
				std.AcceptableYield = DRANERELMath.Sentinel();
			}
			else
			{
                std.GoalYield = double.TryParse(txtHiGate.Text, out result) ? result : DRANERELMath.Sentinel();
				std.AcceptableYield = double.TryParse(txtLoGate.Text, out result) ? result : DRANERELMath.Sentinel();
				std.LowGate = DRANERELMath.Sentinel();
				std.HighGate = DRANERELMath.Sentinel();
                std.YieldMode = true;
			}

			return;
		}

		/// <summary>
		/// Returns an empty string when all input is valid. Otherwise it focuses the first bad box
		/// and returns its message. Sample size and the gate boxes may be empty, but opportunities
		/// and cost are required.
		/// </summary>
		string readyToSave()
		{
			double result;
			double? lowGate = null;
			double? goalYield = null;

			// txtHiGate
			txtHiGate.Text = txtHiGate.Text.Trim();
			// txtLoGate
			txtLoGate.Text = txtLoGate.Text.Trim();
			// txtSSize
			txtSSize.Text = txtSSize.Text.Trim();
			if (txtSSize.Text.Length > 0)
			{
				if (!double.TryParse(txtSSize.Text, out result))
				{
					txtSSize.Focus();
					return Properties.Resources.InvalidEntry;
				}
				if (result < 0)
				{
					txtSSize.Focus();
					return StdStr.NotZeroOrAbove;
				}
			}
			// txtNumOpp
            if (!double.TryParse(txtNumOpp.Text, out result))
            {
                txtNumOpp.Focus();
                return Properties.Resources.InvalidEntry;
            }
			// Opportunities must be at least 1, so 0.5 is rejected.
			if (result < 1)
			{
				txtNumOpp.Focus();
				return StdStr.NotAboveZero;
			}
			// txtNcuCost
            if (!double.TryParse(txtNcuCost.Text, out result))
            {
                txtNcuCost.Focus();
                return Properties.Resources.InvalidEntry;
            }
            if (result < 0)
			{
				txtNcuCost.Focus();
				return StdStr.NotZeroOrAbove;
			}
			// txtHiGate
			if (txtHiGate.Text.Length > 0)
			{
				if (!double.TryParse(txtHiGate.Text, out result))
				{
					txtHiGate.Focus();
					return Properties.Resources.InvalidEntry;
				}
				else if (result < 0)
				{
					txtHiGate.Focus();
					return StdStr.NotZeroOrAbove;
				}
				else if (rdoYield.Checked)
				{
					if (result > 100)
					{
						txtHiGate.Focus();
						return StdStr.ValueNotGreater100;
					}
				}
				// goalYield holds the upper box's value in either mode. It is compared only in
				// gate mode.
				goalYield = result;
			}
			// txtLoGate
			if (txtLoGate.Text.Length > 0)
			{
                if (!double.TryParse(txtLoGate.Text, out result))
                {
                    txtLoGate.Focus();
                    return Properties.Resources.InvalidEntry;
                } 
				
				if (result < 0)
				{
					txtLoGate.Focus();
					return StdStr.NotZeroOrAbove;
				}
				
				if (rdoYield.Checked)
				{
					if (result > 100)
					{
						txtLoGate.Focus();
						return StdStr.ValueNotGreater100;
					}
				}

				lowGate = result;
			}
			// rdoGate.Checked
			if (rdoGate.Checked)
			{
				// txtLoGate > txtHiGate
				if (goalYield != null
                    && lowGate != null && lowGate.Value > goalYield.Value)
                {
                    txtLoGate.Focus();
                    return StdStr.UpperMustBeGreater;
                }
			}

            return "";
		}

		#region EVENTS
		private void btnOk_Click(object sender, EventArgs e)
		{
			// On success the standard is saved and setting DialogResult closes the modal dialog
			// with OK.
			string errMsg = readyToSave();

			if (string.IsNullOrEmpty(errMsg))
			{
				saveStandard();
				DialogResult = DialogResult.OK;
			}
			else if (errMsg != "SKIP")
				DRANERELMsg.Show(errMsg);

			return;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

        private void btnPrint_Click(object sender, EventArgs e)
        {
            string nl = "\r\n";

            // The text starts with a part line and a printed-on line, then has one "description =
            // text" line for each tagged control, in the order of the form's Controls collection.
            string data = cfg.GetStr(CfgItem.partlabel) + " = " + lblPN.Text;

            data = data + nl + DRANERELStrings.GetResourceString(Properties.Resources.PrintedOn, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
            data += nl;

            foreach (Control c in this.Controls)
            {
                if (c.Tag is TagItem)
                {
                    TagItem item = (TagItem)c.Tag;
                    data = data + nl + item.Description + " = " + (c.Text);
                }
            }
            Clipboard.SetText(data);
            DRANERELMsg.Show(StdStr.PrintMsg);

            return;
        }

		private void btnDefects_Click(object sender, EventArgs e)
		{
			// cache of defects, list might change per dialog (on first access)
			if (defectCache == null)
			{
				// While the cache is built, a blank description becomes "[Not Set id]". An ID
				// below 1 instead shows a warning, one message box per such defect.
				defectCache = new DMDLManager(Main.ADO(), cfg).GetAll(true)
					.Select(defect =>
						{
							if (String.IsNullOrEmpty(defect.Description))
								defect.Description = String.Format("[Not Set {0}]", defect.ID);

							else if (defect.ID < 1)
								DRANERELMsg.Show("Warning: The defect '" + defect.Description + "' has an ID of less than one. Please contact your database administrator and modify the ID to be greater than zero.");

							return defect;
						})
					.ToCache();
			}

			string defectStr = "If you want to change the " + cfg.GetStr(CfgItem.Causes) + " list, you must edit the " + cfg.GetStr(CfgItem.dfctlabel_p) + " for this " + cfg.GetStr(CfgItem.proclabel) + ".\r\n\r\n";

			// The list shown comes from the defects assigned to this process, one line per defect
			// with its cost formatted with the same digit pattern as the cost box.
			var defects = DMSProcess.GetDefectsForProcess(Main.ADO(), cfg, std.Process.Trim());
			if (defects.Count == 0)
				defectStr += "No " + cfg.GetStr(CfgItem.dfctlabel_p) + " selected for this " + cfg.GetStr(CfgItem.proclabel);
			else
			{
				string NcuDigits = "0.";

				if (cfg.GetInt(CfgItem.StdNonConCognets) > 0)
					NcuDigits = "0." + new string('0', cfg.GetInt(CfgItem.StdNonConCognets));

				foreach (var defect in defects)
				{
					// The text already holds the heading, so every defect line gets a preceding
					// line break.
					if (defectStr.Length > 0)
						defectStr += "\r\n";

					defectStr += defect.Description + "\t" + defect.Cost.ToString(NcuDigits);
				}
			}

			var d = new ViewTextDlg(defectStr, cfg.GetStr(CfgItem.dfctlabel_p), true, true);
			// The width is doubled so the tab-separated lines have more room.
			d.Width = d.Width * 2;
			d.ShowDialog();

			return;
		}

		/// when gates is selected
		private void rdoGate_CheckedChanged(object sender, EventArgs e)
		{
			// Restores the gate labels and hides the DPM labels. The box text is left as typed.
			if (rdoGate.Checked)
			{
                lblHiGate.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.HighGate); ;
                lblLoGate.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.LowGate);
                lblGoalDPM.Visible = lblAcceptableDPM.Visible = false;
			}
		}

		/// when Yield is selected (Std.YieldMode == true)
		private void rdoYield_CheckedChanged(object sender, EventArgs e)
		{
			if (rdoYield.Checked)
			{
				lblHiGate.Text = StdStr.GoalYield;
                // GYield and AYield are created only once. They keep whatever text the boxes held
                // the first time yield mode was entered: the stored yields on load, or the user's
                // typing if the switch happens later.
                if (GYield == null)
					GYield = new TagItem(lblHiGate, txtHiGate.Text);

				lblLoGate.Text = StdStr.AcceptableYield;
                if (AYield == null)
					AYield = new TagItem(lblLoGate, txtLoGate.Text);

				lblGoalDPM.Visible = lblAcceptableDPM.Visible = true;
				calcDPM(txtHiGate, lblGoalDPM);
				calcDPM(txtLoGate, lblAcceptableDPM);
			}
		}

		void calcDPM(TextBox txtGate, Label lblDPM)
		{
			if (txtGate.Text.Length > 0)
			{
				double d;
				if (double.TryParse(txtGate.Text, out d) && d >= 0 && d <= 100)
				{
					// DPM is the share not yielding, scaled to a million. For example, 99.5 gives
					// (1 - 0.995) * 1,000,000 = 5000. Non-numbers or values outside 0 to 100 show
					// NA.
					double dpm = (1.0 - d / 100.0) * 1000000.0;
					lblDPM.Text = "DPM = " + dpm.ToString("0");
				}
				else
					lblDPM.Text = "DPM = NA";
			}
			else
				lblDPM.Text = "DPM = NA";

			return;
		}

		private void txtHiGate_TextChanged(object sender, EventArgs e)
		{
			// DPM is refreshed only in yield mode. In gate mode the labels stay hidden.
			if (rdoYield.Checked)
				calcDPM(txtHiGate, lblGoalDPM);
		}

		private void txtLoGate_TextChanged(object sender, EventArgs e)
		{
			if (rdoYield.Checked)
				calcDPM(txtLoGate, lblAcceptableDPM);
		}		
		#endregion

		#region Windows Designer
		/// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			// Releases the designer's components before the base form is disposed.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent()
		{
            this.btnOk = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPN = new System.Windows.Forms.Label();
            this.lblSSize = new System.Windows.Forms.Label();
            this.lblNumOpp = new System.Windows.Forms.Label();
            this.lblNcuCost = new System.Windows.Forms.Label();
            this.lblHiGate = new System.Windows.Forms.Label();
            this.lblLoGate = new System.Windows.Forms.Label();
            this.btnDefects = new System.Windows.Forms.Button();
            this.txtSSize = new System.Windows.Forms.TextBox();
            this.txtLoGate = new System.Windows.Forms.TextBox();
            this.txtHiGate = new System.Windows.Forms.TextBox();
            this.txtNcuCost = new System.Windows.Forms.TextBox();
            this.txtNumOpp = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdoGate = new System.Windows.Forms.RadioButton();
            this.rdoYield = new System.Windows.Forms.RadioButton();
            this.lblGoalDPM = new System.Windows.Forms.Label();
            this.lblAcceptableDPM = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(33, 297);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 42);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(194, 297);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(100, 42);
            this.btnPrint.TabIndex = 14;
            this.btnPrint.Text = "Copy To Clipboard";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(519, 297);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 42);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblPN
            // 
            this.lblPN.Location = new System.Drawing.Point(30, 18);
            this.lblPN.Name = "lblPN";
            this.lblPN.Size = new System.Drawing.Size(588, 41);
            this.lblPN.TabIndex = 0;
            this.lblPN.Text = "PN/Proc";
            // 
            // lblSSize
            // 
            this.lblSSize.Location = new System.Drawing.Point(16, 95);
            this.lblSSize.Name = "lblSSize";
            this.lblSSize.Size = new System.Drawing.Size(300, 13);
            this.lblSSize.TabIndex = 2;
            this.lblSSize.Text = "SSize";
            this.lblSSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblNumOpp
            // 
            this.lblNumOpp.Location = new System.Drawing.Point(16, 130);
            this.lblNumOpp.Name = "lblNumOpp";
            this.lblNumOpp.Size = new System.Drawing.Size(300, 13);
            this.lblNumOpp.TabIndex = 4;
            this.lblNumOpp.Text = "Num opp";
            this.lblNumOpp.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblNcuCost
            // 
            this.lblNcuCost.Location = new System.Drawing.Point(16, 165);
            this.lblNcuCost.Name = "lblNcuCost";
            this.lblNcuCost.Size = new System.Drawing.Size(300, 13);
            this.lblNcuCost.TabIndex = 6;
            this.lblNcuCost.Text = "Ncu cost";
            this.lblNcuCost.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblHiGate
            // 
            this.lblHiGate.Location = new System.Drawing.Point(178, 225);
            this.lblHiGate.Name = "lblHiGate";
            this.lblHiGate.Size = new System.Drawing.Size(138, 13);
            this.lblHiGate.TabIndex = 8;
            this.lblHiGate.Text = "Hi gate";
            this.lblHiGate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLoGate
            // 
            this.lblLoGate.Location = new System.Drawing.Point(178, 260);
            this.lblLoGate.Name = "lblLoGate";
            this.lblLoGate.Size = new System.Drawing.Size(138, 13);
            this.lblLoGate.TabIndex = 10;
            this.lblLoGate.Text = "Lo gate";
            this.lblLoGate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnDefects
            // 
            this.btnDefects.Location = new System.Drawing.Point(357, 297);
            this.btnDefects.Name = "btnDefects";
            this.btnDefects.Size = new System.Drawing.Size(100, 42);
            this.btnDefects.TabIndex = 15;
            this.btnDefects.Text = "[Defects]...";
            this.btnDefects.UseVisualStyleBackColor = true;
            this.btnDefects.Click += new System.EventHandler(this.btnDefects_Click);
            // 
            // txtSSize
            // 
            this.txtSSize.Location = new System.Drawing.Point(344, 91);
            this.txtSSize.Name = "txtSSize";
            this.txtSSize.Size = new System.Drawing.Size(100, 20);
            this.txtSSize.TabIndex = 3;
            // 
            // txtLoGate
            // 
            this.txtLoGate.Location = new System.Drawing.Point(344, 256);
            this.txtLoGate.Name = "txtLoGate";
            this.txtLoGate.Size = new System.Drawing.Size(100, 20);
            this.txtLoGate.TabIndex = 11;
            this.txtLoGate.TextChanged += new System.EventHandler(this.txtLoGate_TextChanged);
            // 
            // txtHiGate
            // 
            this.txtHiGate.Location = new System.Drawing.Point(344, 221);
            this.txtHiGate.Name = "txtHiGate";
            this.txtHiGate.Size = new System.Drawing.Size(100, 20);
            this.txtHiGate.TabIndex = 9;
            this.txtHiGate.TextChanged += new System.EventHandler(this.txtHiGate_TextChanged);
            // 
            // txtNcuCost
            // 
            this.txtNcuCost.Location = new System.Drawing.Point(344, 161);
            this.txtNcuCost.Name = "txtNcuCost";
            this.txtNcuCost.Size = new System.Drawing.Size(100, 20);
            this.txtNcuCost.TabIndex = 7;
            // 
            // txtNumOpp
            // 
            this.txtNumOpp.Location = new System.Drawing.Point(344, 126);
            this.txtNumOpp.Name = "txtNumOpp";
            this.txtNumOpp.Size = new System.Drawing.Size(100, 20);
            this.txtNumOpp.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(33, 197);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(585, 2);
            this.panel1.TabIndex = 12;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(33, 62);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(585, 2);
            this.panel2.TabIndex = 1;
            // 
            // rdoGate
            // 
            this.rdoGate.AutoSize = true;
            this.rdoGate.Checked = true;
            this.rdoGate.Location = new System.Drawing.Point(69, 220);
            this.rdoGate.Name = "rdoGate";
            this.rdoGate.Size = new System.Drawing.Size(50, 17);
            this.rdoGate.TabIndex = 17;
            this.rdoGate.TabStop = true;
            this.rdoGate.Text = "gate";
            this.rdoGate.UseVisualStyleBackColor = true;
            this.rdoGate.CheckedChanged += new System.EventHandler(this.rdoGate_CheckedChanged);
            // 
            // rdoYield
            // 
            this.rdoYield.AutoSize = true;
            this.rdoYield.Location = new System.Drawing.Point(69, 256);
            this.rdoYield.Name = "rdoYield";
            this.rdoYield.Size = new System.Drawing.Size(53, 17);
            this.rdoYield.TabIndex = 18;
            this.rdoYield.Text = "Yield";
            this.rdoYield.UseVisualStyleBackColor = true;
            this.rdoYield.CheckedChanged += new System.EventHandler(this.rdoYield_CheckedChanged);
            // 
            // lblGoalDPM
            // 
            this.lblGoalDPM.AutoSize = true;
            this.lblGoalDPM.Location = new System.Drawing.Point(459, 225);
            this.lblGoalDPM.Name = "lblGoalDPM";
            this.lblGoalDPM.Size = new System.Drawing.Size(41, 13);
            this.lblGoalDPM.TabIndex = 19;
            this.lblGoalDPM.Text = "DPM=";
            this.lblGoalDPM.Visible = false;
            // 
            // lblAcceptableDPM
            // 
            this.lblAcceptableDPM.AutoSize = true;
            this.lblAcceptableDPM.Location = new System.Drawing.Point(459, 259);
            this.lblAcceptableDPM.Name = "lblAcceptableDPM";
            this.lblAcceptableDPM.Size = new System.Drawing.Size(41, 13);
            this.lblAcceptableDPM.TabIndex = 20;
            this.lblAcceptableDPM.Text = "DPM=";
            this.lblAcceptableDPM.Visible = false;
            // 
            // EditDStdDlg
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(652, 350);
            this.Controls.Add(this.lblAcceptableDPM);
            this.Controls.Add(this.lblGoalDPM);
            this.Controls.Add(this.rdoYield);
            this.Controls.Add(this.rdoGate);
            this.Controls.Add(this.txtLoGate);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtNumOpp);
            this.Controls.Add(this.txtNcuCost);
            this.Controls.Add(this.txtHiGate);
            this.Controls.Add(this.txtSSize);
            this.Controls.Add(this.btnDefects);
            this.Controls.Add(this.lblLoGate);
            this.Controls.Add(this.lblHiGate);
            this.Controls.Add(this.lblNcuCost);
            this.Controls.Add(this.lblNumOpp);
            this.Controls.Add(this.lblSSize);
            this.Controls.Add(this.lblPN);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnOk);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDStdDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Standard";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
