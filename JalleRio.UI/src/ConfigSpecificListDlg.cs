/*
 * Lets the user pick a configuration and then one item from that configuration's list, which an
 * IConfigSpecificListProvider supplies by configuration ID. The combo box holds every
 * configuration name mapped to its ID; setting its selection to the current configuration fires
 * SelectedIndexChanged, which loads the list and preselects nameToSelect. OK refuses the same item
 * in the current configuration; after OK, callers read SelectedItem and SelectedConfigID.
 */
using JalleRio.Retrieval;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class ConfigSpecificListDlg : Form
    {
        private readonly IConfigSpecificListProvider listProvider;
        /// <summary>
        /// Maps configuration name to ID; ToDictionary throws if two configurations share a name.
        /// </summary>
        private readonly Dictionary<string, int> configDict;
        private string nameToSelect;

        public ConfigSpecificListDlg()
        {
            InitializeComponent();
        }

        public ConfigSpecificListDlg(IConfigSpecificListProvider listProvider, string selName, bool sortit = true)
            : this()
        {
            this.listProvider = listProvider;

            this.listBox.Sorted = sortit;

            // Must be set before the combo selection below, because that selection fires the
            // handler that reads it.
            this.nameToSelect = selName;

            this.Text = listProvider.Title;

            configDict = Main.ConfigStorage
                              .EveryConfig(CfgItem.name)
                              .ToDictionary(x => x.HSIValue, x => x.HSIID);
            configCombo.Items.AddRange(
                                configDict.Select(x => x.Key).ToArray()
                            );
            configCombo.SelectedItem = Main.Config().Name;
            // Without this permission the combo is disabled, so only the current configuration's
            // list can be used.
            if (!HILWin.Passed(HILType.RetrieveSpecification))
            {
                configCombo.Enabled = false;
            }
        }

        public string SelectedItem { get { return listBox.SelectedItem?.ToString(); } }
        /// <summary>
        /// Requires a configuration to be selected in the combo.
        /// </summary>
        public int SelectedConfigID { get { return configDict[configCombo.SelectedItem.ToString()]; } }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no item selected, the dialog stays open.
            if(listBox.SelectedItem == null)
            {

            }
            else if(listBox.SelectedItem.ToString() == nameToSelect
                && configCombo.SelectedItem.ToString() == Main.Config().Name)
            {
                HSIMsg.Show("Pick a different file to compare.");
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void configCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            listBox.Items.Clear();
            listBox.Items.AddRange(
                listProvider.GetList(configDict[configCombo.SelectedItem.ToString()]).ToArray());

            if (nameToSelect.Length > 0)
            {
                // IndexOf gives -1 when the name is not in the list, and then the first item is
                // selected instead.
                listBox.SelectedIndex = listBox.Items.IndexOf(nameToSelect);
                if (listBox.SelectedIndex == -1 && listBox.Items.Count > 0)
                {
                    listBox.SelectedIndex = 0;
                    listBox.TopIndex = 0;
                }
                else
                {
                    listBox.TopIndex = listBox.SelectedIndex;
                }
            }
        }

        private void listBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click goes through the same checks as OK.
            this.btnOK_Click(sender, e);
        }
    }
}
