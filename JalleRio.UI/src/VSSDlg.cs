using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Edits a five-field pipe-separated settings string: exclude flag, percentage,
    /// degrees-of-freedom count, display mode (1 for actual values, otherwise standardized) and
    /// grouping flag.
    /// </summary>
    public class VSSDlg : Form
    {
        #region Form Fields

        private Button btnOK;
        private Button btnCancel;
        private Label label2;
        private CheckBox chkExclude;
        private CheckBox chkPct;
        private TextBox txtPct;
        private TextBox txtDF;
        private CheckBox chkDF;
        private CheckBox chkGrp;
        private RadioButton optStd;
        private RadioButton optAct;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private GroupBox groupBox1;
        private HelpProvider helpProvider;

        #endregion

        private IContainer components = null;

        public VSSDlg(string vssValue)
        {
            InitializeComponent();
            // The first field is read without a length check, while later fields are guarded, so a
            // shorter string leaves the missing fields at false or 0.
            string[] sValue = HSIStrings.SplitPipes(vssValue);

            bool bTest = false;
            bool.TryParse(sValue[0], out bTest);
            int iTest = 0;
            if (sValue.Length > 1)
                int.TryParse(sValue[1], out iTest);
            int iTest2 = 0;
            if (sValue.Length > 2)
            {
                int.TryParse(sValue[2], out iTest2);
            }
            int iTest3 = 0;
            if (sValue.Length > 3)
            {
                int.TryParse(sValue[3], out iTest3);
            }
            bool bTest4 = false;
            if (sValue.Length > 4)
            {
                bool.TryParse(sValue[4], out bTest4);
            }

            if (bTest)
            {
                chkExclude.Checked = true;
            }
            // Percentages outside 1..99 leave the box showing 90 but unchecked. A stored 0
            // therefore reopens as an unchecked default.
            if (iTest > 0 && iTest < 100)
            {
                txtPct.Text = iTest.ToString();
                chkPct.Checked = true;
            }
            else
            {
                txtPct.Text = "90";
            }

            // Degrees of freedom outside 1..100000 leave the box showing 80 but unchecked.
            if (iTest2 > 0 && iTest2 <= 100000)
            {
                txtDF.Text = iTest2.ToString();
                chkDF.Checked = true;
            }
            else
            {
                txtDF.Text = "80";
            }

            // Only 1 selects actual values. Any other number, including an unparsed field, selects
            // standardized.
            if (iTest3 == 1)
            {
                optAct.Checked = true;
            }
            else
            {
                optStd.Checked = true;
            }

            if (bTest4)
            {
                chkGrp.Checked = true;
            }
        }

        /// <summary>
        /// Writes fields in the order the constructor reads them. For example, percentage checked
        /// at 90 with the count unchecked gives "False|90|0|0|False". An unchecked or out-of-range
        /// box writes 0, which reads back as unchecked.
        /// </summary>
        public string Value()
        {
            bool bExclude = chkExclude.Checked;
            int iPct = 0;
            if (chkPct.Checked)
            {
                int.TryParse(txtPct.Text, out iPct);
                if (iPct <= 0 || iPct > 99)
                {
                    iPct = 0;
                }
            }
            int iDF = 0;
            if (chkDF.Checked)
            {
                int.TryParse(txtDF.Text, out iDF);
                if (iDF <= 0 || iDF > 100000)
                {
                    iDF = 0;
                }
            }
            int iStd = 0;
            if (optAct.Checked)
            {
                iStd = 1;
            }
            bool bGrp = chkGrp.Checked;

            return bExclude.ToString() + @"|"
                 + iPct.ToString() + @"|"
                 + iDF.ToString() + @"|"
                 + iStd.ToString() + @"|"
                 + bGrp.ToString();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VSSDlg));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.chkExclude = new System.Windows.Forms.CheckBox();
            this.chkPct = new System.Windows.Forms.CheckBox();
            this.txtPct = new System.Windows.Forms.TextBox();
            this.txtDF = new System.Windows.Forms.TextBox();
            this.chkDF = new System.Windows.Forms.CheckBox();
            this.chkGrp = new System.Windows.Forms.CheckBox();
            this.optStd = new System.Windows.Forms.RadioButton();
            this.optAct = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(178, 366);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 28);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(374, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 28);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 24);
            this.label2.MaximumSize = new System.Drawing.Size(600, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(599, 39);
            this.label2.TabIndex = 0;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // chkExclude
            // 
            this.chkExclude.AutoSize = true;
            this.chkExclude.Location = new System.Drawing.Point(50, 105);
            this.chkExclude.Name = "chkExclude";
            this.chkExclude.Size = new System.Drawing.Size(470, 17);
            this.chkExclude.TabIndex = 2;
            this.chkExclude.Text = "Exclude all subgroups that do not match the subgroup size of the latest record";
            this.chkExclude.UseVisualStyleBackColor = true;
            // 
            // chkPct
            // 
            this.chkPct.AutoSize = true;
            this.chkPct.Location = new System.Drawing.Point(50, 138);
            this.chkPct.Name = "chkPct";
            this.chkPct.Size = new System.Drawing.Size(370, 17);
            this.chkPct.TabIndex = 4;
            this.chkPct.Text = "Exclude subgroups with different subgroup sizes if more than";
            this.chkPct.UseVisualStyleBackColor = true;
            // 
            // txtPct
            // 
            this.txtPct.Location = new System.Drawing.Point(70, 156);
            this.txtPct.Name = "txtPct";
            this.txtPct.Size = new System.Drawing.Size(39, 20);
            this.txtPct.TabIndex = 5;
            // 
            // txtDF
            // 
            this.txtDF.Location = new System.Drawing.Point(70, 207);
            this.txtDF.Name = "txtDF";
            this.txtDF.Size = new System.Drawing.Size(39, 20);
            this.txtDF.TabIndex = 9;
            // 
            // chkDF
            // 
            this.chkDF.AutoSize = true;
            this.chkDF.Location = new System.Drawing.Point(50, 188);
            this.chkDF.Name = "chkDF";
            this.chkDF.Size = new System.Drawing.Size(396, 17);
            this.chkDF.TabIndex = 8;
            this.chkDF.Text = "If subgroups matching the latest subgroup size provide more than";
            this.chkDF.UseVisualStyleBackColor = true;
            // 
            // chkGrp
            // 
            this.chkGrp.AutoSize = true;
            this.chkGrp.Location = new System.Drawing.Point(50, 77);
            this.chkGrp.Name = "chkGrp";
            this.chkGrp.Size = new System.Drawing.Size(453, 17);
            this.chkGrp.TabIndex = 2;
            this.chkGrp.Text = "Add data grouping by subgroup size so that control limits can be calculated";
            this.chkGrp.UseVisualStyleBackColor = true;
            // 
            // optStd
            // 
            this.optStd.AutoSize = true;
            this.optStd.Location = new System.Drawing.Point(30, 30);
            this.optStd.Name = "optStd";
            this.optStd.Size = new System.Drawing.Size(467, 17);
            this.optStd.TabIndex = 0;
            this.optStd.TabStop = true;
            this.optStd.Text = "Apply the Standardized coding method so that control limits can be calculated";
            this.optStd.UseVisualStyleBackColor = true;
            // 
            // optAct
            // 
            this.optAct.AutoSize = true;
            this.optAct.Location = new System.Drawing.Point(30, 53);
            this.optAct.Name = "optAct";
            this.optAct.Size = new System.Drawing.Size(222, 17);
            this.optAct.TabIndex = 1;
            this.optAct.TabStop = true;
            this.optAct.Text = "Display the actual values retrieved";
            this.optAct.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(26, 108);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "1.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(26, 138);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(18, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "2.";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(26, 189);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(18, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "3.";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(115, 159);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(403, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "percent of the subgroups match the subgroup size of the latest record";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(118, 210);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(418, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "degrees of freedom, exclude the subgroups with different subgroup sizes";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.optAct);
            this.groupBox1.Controls.Add(this.optStd);
            this.groupBox1.Controls.Add(this.chkGrp);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(20, 247);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(593, 106);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "4.  Standardize data or show actual values";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // VSSDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(638, 406);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkDF);
            this.Controls.Add(this.txtDF);
            this.Controls.Add(this.txtPct);
            this.Controls.Add(this.chkPct);
            this.Controls.Add(this.chkExclude);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "4720");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VSSDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Incomplete Subgroups and Varying Subgroup Sizes";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
