/*
 * Builds the kit install dialog from configuration.xml and the database. It lists the kit's user,
 * a set of roles and the existing configurations, with the kit's own configuration selected. The
 * OK handler checks the chosen configuration name against the kit's and asks the user to confirm.
 * It then sets DialogResult and hides the form, leaving its public controls for the caller to
 * read. The checkbox switches between the new-configuration fields and a list of existing
 * configurations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using JalleRio;
using RaldaZo;
using JalleRio.Retrieval;

namespace DraneRel
{
    public partial class frmGPLKit : Form
    {
        public Label lblCfg;
        public Label lblUser;
        public ComboBox cboUser;
        public ComboBox cboRole;
        public ComboBox cboCfg;
        public ComboBox cboCfgList;
        public Label lblCfgList;
        private Label lblRole;
        private Button cmdOK;
        private Button cmdCancel;
        public TextBox txtPath;
        private Label label2;
        public TextBox txtSuffix;
        private Label label5;
        private Button cmdUsedby;
        private CheckBox checkBox1;

        /// <summary>
        /// These fields are set by ReadKit. config is the kit's configuration name, used in the
        /// comparisons below, and bsmcfg and bsmexists are the texts of the two confirmation
        /// prompts.
        /// </summary>
        private string name = string.Empty;
        private string config = string.Empty;
        private string user = string.Empty;
        private string tappend = string.Empty;
        private string tpath = string.Empty;
        private string bsmcfg = string.Empty;
        private string bsmexists = string.Empty;
        
        public frmGPLKit()
        {
            // ReadKit has to run after InitializeComponent, because it writes lblInstructions, and
            // before the Prep methods, because they read user, config, tpath and tappend.
            InitializeComponent();
            ReadKit();
            PrepNames();
            PrepRoles();
            PrepConfigs();
            PrepValues();
        }

        private void ReadKit()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The path is relative, so it is resolved against the current working directory. If an
            // element is missing, SelectSingleNode returns null and InnerText throws. That
            // exception leaves the constructor.
            xmlDoc.Load("configuration.xml");
            XmlNode oNode = xmlDoc.SelectSingleNode("configuration");
            name = oNode.SelectSingleNode("name").InnerText;
            user = oNode.SelectSingleNode("user").InnerText;
            config = oNode.SelectSingleNode("config").InnerText;
            tappend = oNode.SelectSingleNode("tableappend").InnerText;
            tpath = oNode.SelectSingleNode("path").InnerText;
            bsmcfg = oNode.SelectSingleNode("bsmcfg").InnerText;
            bsmexists = oNode.SelectSingleNode("bsmexists").InnerText;
            string inst = oNode.SelectSingleNode("instructions").InnerText;
            lblInstructions.Text = DRANERELStrings.GetResourceString(inst, name);
        }

        private void PrepValues()
        {
            // The kit path is joined with no separator added. If the database path were D:\Data\
            // and tpath TOURMFG\, the result would be D:\Data\TOURMFG\.
            txtPath.Text = Main.Config().GetPath(PathType.Database) + tpath;
            txtSuffix.Text = tappend;
        }

              

        private void PrepNames()
        {
            // Only the kit's user is offered and pre-selected. Its Text is what Program passes to
            // the launched program.
            ComboListItem dranerelDelAll = new ComboListItem(user);
            cboUser.Items.Add(dranerelDelAll);
            cboUser.SelectedItem = dranerelDelAll;
        }

        private void PrepConfigs() {
            bool foundIt = false;
            // This starts as a placeholder holding the kit's configuration name. It is replaced by
            // the stored entry of the same name if one exists; with duplicate names, the last
            // match wins.
            ComboListItem selCombo = new ComboListItem(config);
            IEnumerable<ConfigEntry> colCfg = Main.ConfigStorage.EveryConfig(CfgItem.name);
            foreach (ConfigEntry oCfg in colCfg) {
                ComboListItem dranerelItem = new ComboListItem(oCfg.DRANERELValue);
                dranerelItem.ID = oCfg.HSIID;
                cboCfg.Items.Add(dranerelItem);
                // The same item object goes into both combos, so each combo's selection can point
                // at the same entry.
                cboCfgList.Items.Add(dranerelItem);
                if (oCfg.DRANERELValue == config) {
                    selCombo = dranerelItem;
                    foundIt = true;
                }
            }
            if (!foundIt) {
                // An ID of -1 marks a configuration not yet in storage. For example, a kit config
                // "X" with no stored "X" gets ID -1, which later skips the existing-configuration
                // prompt.
                selCombo.ID = -1;
                cboCfg.Items.Add(selCombo);
                cboCfgList.Items.Add(selCombo);
            }
            cboCfgList.SelectedItem = selCombo;
            cboCfg.SelectedItem = selCombo;
        }

        private void PrepRoles() {
            //ID of -1 is full rights
            ComboListItem dranerelReRoll = new ComboListItem("No Rights");
            // The built-in roles use 0 and negative IDs, 0 down to -3, while database roles use
            // their stored HSIID.
            dranerelReRoll.ID = 0;
            cboRole.Items.Add(dranerelReRoll);
            ComboListItem dranerelRollBack = new ComboListItem("Full Rights");
            dranerelRollBack.ID = -1;
            cboRole.Items.Add(dranerelRollBack);
            ComboListItem dranerelRollForward = new ComboListItem("Analyst");
            dranerelRollForward.ID = -2;
            cboRole.Items.Add(dranerelRollForward);
            ComboListItem dranerelEdit = new ComboListItem("Data Entry Operator");
            dranerelEdit.ID = -3;
            cboRole.Items.Add(dranerelEdit);
            // Rows of type 2 with key 'name' are listed as roles. Convert.ToInt32 throws if an
            // HSIID is not numeric.
            string sql = "Select HSIID, HSIVALUE from " + Main.DB.ConfigTableName + " WHERE HSITYPE = 2 and HSIKEY = 'name'";
            DataTable recPages = Main.ADO().GetDataTable(sql);
            foreach (DataRow recPage in recPages.Rows) {
                ComboListItem dranerelPage = new ComboListItem(recPage["HSIVALUE"].ToString());
                dranerelPage.ID = Convert.ToInt32(recPage["HSIID"].ToString());
                cboRole.Items.Add(dranerelPage);
            }
            // Analyst is the default role.
            cboRole.SelectedItem = dranerelRollForward;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            string cfgName = cboCfg.Text;
            int cfgID = ((ComboListItem)cboCfg.SelectedItem).ID;
            // When the checkbox is ticked, the name and ID come from the existing-configuration
            // list instead of cboCfg.
            if (checkBox1.Checked)
            {
                cfgName = cboCfgList.Text;
                cfgID = ((ComboListItem)cboCfgList.SelectedItem).ID;
            }

            // An empty name keeps the dialog open and moves focus to whichever combo is in use.
            if (cfgName.Length == 0)
            {
                DRANERELMsg.Show("Please select a configuration name to use.");
                if (checkBox1.Checked)
                {
                    cboCfgList.Focus();
                }
                else
                {
                    cboCfg.Focus();
                }
            }
            else
            {
                // A name different from the kit's triggers the bsmcfg prompt, with "No" as the
                // default. A result of 2 returns and keeps the dialog open.
                if (cfgName != config)
                {
                    int iResp = DRANERELMsg.ShowTwoButton(bsmcfg, "Yes", "No", MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (iResp == 2) {
                        return;
                    }
                }
                // This test is the opposite of the one above, so at most one prompt appears. It
                // fires only when the kit's name matches a configuration already in storage.
                if (cfgName == config && cfgID != -1) {
                    int iResp = DRANERELMsg.ShowTwoButton(bsmexists, "Yes", "No", MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (iResp == 2) {
                        return;
                    }                    
                }
                // Program sees OK from ShowDialog and passes this form to GPLKit.InstallIt.
                DialogResult = DialogResult.OK;
                this.Hide();
            }
        }

        private void cmdUsedby_Click(object sender, EventArgs e)
        {
            ComboListItem dranerelItem = (ComboListItem)cboCfgList.SelectedItem;
            // A -1 entry has no stored record, so no user lookup is made.
            if (dranerelItem.ID == -1)
            {
                DRANERELMsg.Show("The configuration, " + cboCfgList.Text + ", does not exist.");
            }
            else
            {
                List<string> lstUsers = GPLKit.GetUsedByCFG(dranerelItem.ID);
                if (lstUsers.Count == 0)
                {
                    DRANERELMsg.Show("No users use configuration " + cboCfgList.Text);
                }
                else if (lstUsers.Count == 1)
                {
                    DRANERELMsg.Show("Only " + lstUsers[0] + " uses configuration " + cboCfgList.Text);
                }
                else
                {
                    // Names are joined with ", ", so a, b and c become "a, b, c".
                    string users = lstUsers[0];
                    for (int i = 1; i < lstUsers.Count; i++)
                    {
                        users += ", " + lstUsers[i];
                    }
                    DRANERELMsg.Show("The following users are assigned configuration " + cboCfgList.Text + ":\r\n" + users);
                }
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e) {
            // Ticking the box hides the new-configuration group and shows the existing list with
            // its Used by button; unticking reverses every change.
            if (checkBox1.Checked) {
                cboCfg.Visible = false;
                groupBox1.Visible = false;
                cboCfgList.Visible = true;
                cboCfgList.Enabled = true;
                lblCfgList.Visible = true;
                lblCfgList.Enabled = true;
                cmdUsedby.Visible = true;
                cmdUsedby.Enabled = true;
            }
            else {
                cboCfg.Visible = true;
                groupBox1.Visible = true;
                cboCfgList.Visible = false;
                cboCfgList.Enabled = false;
                lblCfgList.Visible = false;
                lblCfgList.Enabled = false;
                cmdUsedby.Visible = false;
                cmdUsedby.Enabled = false;
            }
        }

        public bool UsingExistingConfig() {            
            // Returns true only when the box is ticked and cboCfg's text differs from the kit's
            // configuration name.
            if (checkBox1.Checked && cboCfg.Text != config) {
                return true;
            }            
            return false;
        }
    }
}
