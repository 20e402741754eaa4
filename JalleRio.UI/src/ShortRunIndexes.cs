/*
 * Lets the user choose which column backs the short run index, either the part number or one of
 * six trace fields, and stores the choice as config item 416. The constructor picks a config
 * object, reads the saved index and calls fillList, which fills the combo box and selects that
 * index. OK saves a changed choice to both the in-memory config and the database, and may also
 * write an audit entry. The link label shows a CREATE INDEX command for the selected field, and
 * clicking it copies the command to the clipboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    public class ShortRunIndexes : Form
    {
        private HSICfg cfg;
        private int cfgid;
        private Label label1;
        private ComboBox comboBox1;
        private Label label2;
        private Label label4;
        private Label label5;
        private Button okayBtn;
        private Button cancelBtn;
        private HelpProvider helpProvider;
        private LinkLabel cmdlbl;
        private string originalcmdText = "";
        private int oldshortruntrace = 0;
        private string[] shortrunlist = new string[6];
        private IContainer components = null;

        public ShortRunIndexes(int cfgid = -1)
        {
            this.InitializeComponent();
            // A non-negative cfgid loads a separate HSICfg for that id. Otherwise the active
            // config is used, and cfgid comes from Main.User().UserValue.
            if (cfgid >= 0)
            {
                this.cfg = new HSICfg(Main.ADO(), cfgid, Main.DB, Main.Paths);
                this.cfgid = cfgid;
            }
            else
            {
                this.cfg = Main.Config();
                this.cfgid = Convert.ToInt32(Main.User().UserValue((UserItem)0));
            }
            this.originalcmdText = this.cmdlbl.Text;
            var json = this.cfg.GetStr((CfgItem)416);
            // Convert.ToInt32 throws FormatException when the stored string is not numeric.
            this.oldshortruntrace = Convert.ToInt32(json);
            this.fillList();
        }

        private void fillList()
        {
            this.comboBox1.Items.Add((object)this.cfg.NiceDataBaseColumnName("PARTNO"));
            // Item 0 is PARTNO and items 1 to 6 are UDL1 to UDL6, so a combo index equals its
            // trace number. Hidden traces still get an entry, wrapped in the "not set" text, so
            // these positions stay aligned.
            for (int index = 1; index < 7; ++index)
            {
                if (!this.cfg.TraceIsShown(index))
                    this.comboBox1.Items.Add((object)HSIStrings.GetResourceString(CfgStr.ShortRunIndexesNotSet, this.cfg.NiceDataBaseColumnName((string)("UDL" + index.ToString()))));
                else
                    this.comboBox1.Items.Add((object)this.cfg.NiceDataBaseColumnName((string)("UDL" + index.ToString())));
            }
            // A saved value outside 0..6 falls back to index 0.
            if (this.oldshortruntrace < this.comboBox1.Items.Count && this.oldshortruntrace > -1)
                this.comboBox1.SelectedIndex = this.oldshortruntrace;
            else
                this.comboBox1.SelectedIndex = 0;
        }

        private void okayBtn_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.comboBox1.SelectedIndex;
            // An unchanged selection is neither written nor audited.
            if (selectedIndex != this.oldshortruntrace)
            {
                // sets the cfg variable
                this.cfg.SetValue(((CfgItem)416).ToString(), selectedIndex.ToString());
                // writes the value to the database
                this.cfg.Update(this.cfg.ID, (CfgItem)416, selectedIndex.ToString());
                // The audit entry records the old and new index, and is written only when
                // cfg.GetBool for item 1 is true.
                if (this.cfg.GetBool((CfgItem)1))
                    Main.Audit().WriteChange((AuditType)0, Main.User().UserValue((UserItem)5), Main.User().UserValue((UserItem)0), Main.DB.ConfigTableName, ((CfgItem)416).ToString(), this.Text, this.oldshortruntrace.ToString(), selectedIndex.ToString());
            }
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting index 3 turns "VDATA(UDLx, DATETIME)" into "VDATA(UDL3, DATETIME)".
            // Replace is case-sensitive, so the capital X in INDEX stays. Index 0 restores the
            // original text.
            if (this.comboBox1.SelectedIndex > 0)
                this.cmdlbl.Text = this.originalcmdText.Replace("x", this.comboBox1.SelectedIndex.ToString());
            else
                this.cmdlbl.Text = this.originalcmdText;
        }

        private void cmdlbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Clipboard.SetText(this.cmdlbl.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.comboBox1 = new ComboBox();
            this.label2 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.okayBtn = new Button();
            this.cancelBtn = new Button();
            this.helpProvider = new HelpProvider();
            this.cmdlbl = new LinkLabel();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(15, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(83, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Primary Index";
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(19, 29);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(240, 21);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            this.label2.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label2.Location = new Point(15, 65);
            this.label2.Name = "label2";
            this.label2.Size = new Size(374, 71);
            this.label2.TabIndex = 3;
            this.label2.Text = "You must create a segmented index in the SPC Data table for the Traceability field and the DateTime field for any Short Run index.";
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label4.Location = new Point(16, 151);
            this.label4.Name = "label4";
            this.label4.Size = new Size(378, 15);
            this.label4.TabIndex = 5;
            this.label4.Text = "Use your Database management tools to create the index.";
            this.label5.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label5.Location = new Point(16, 183);
            this.label5.Name = "label5";
            this.label5.Size = new Size(371, 41);
            this.label5.TabIndex = 6;
            this.label5.Text = "Failure to create the segmented index may cause serious performance issues with Short Run data.";
            this.okayBtn.Location = new Point(14, 227);
            this.okayBtn.Name = "okayBtn";
            this.okayBtn.Size = new Size(107, 36);
            this.okayBtn.TabIndex = 2;
            this.okayBtn.Text = "OK";
            this.okayBtn.UseVisualStyleBackColor = true;
            this.okayBtn.Click += new EventHandler(this.okayBtn_Click);
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new Point(282, 227);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(107, 36);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            this.cmdlbl.AutoSize = true;
            this.cmdlbl.Location = new Point(16, 123);
            this.cmdlbl.Name = "cmdlbl";
            this.cmdlbl.Size = new Size(313, 13);
            this.cmdlbl.TabIndex = 7;
            this.cmdlbl.TabStop = true;
            this.cmdlbl.Text = "CREATE INDEX vd_sr2 on VDATA(UDLx, DATETIME)";
            this.cmdlbl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.cmdlbl_LinkClicked);
            this.AcceptButton = (IButtonControl)this.okayBtn;
            this.AutoScaleDimensions = new SizeF(7f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = (IButtonControl)this.cancelBtn;
            this.ClientSize = new Size(404, 276);
            this.Controls.Add((Control)this.cmdlbl);
            this.Controls.Add((Control)this.cancelBtn);
            this.Controls.Add((Control)this.okayBtn);
            this.Controls.Add((Control)this.label5);
            this.Controls.Add((Control)this.label4);
            this.Controls.Add((Control)this.label2);
            this.Controls.Add((Control)this.comboBox1);
            this.Controls.Add((Control)this.label1);
            this.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpKeyword((Control)this, "8019");
            this.helpProvider.SetHelpNavigator((Control)this, HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShortRunIndexes";
            this.helpProvider.SetShowHelp((Control)this, true);
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Short Run Indexes";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
