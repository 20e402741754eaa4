/*
 * Lists the chart skins stored in the reports table and lets the user lock, unlock, copy and
 * delete them. The spc flag picks one skin type, and every query, lookup and update uses it.
 * Selecting a skin loads its XML text and checks the root element for a "Locked" attribute, which
 * sets the lock button text and whether delete is allowed. Changes go through Portal.PortalMethod
 * and then rebuild the list. The caller reads DialogResult (Yes to apply, OK to save, Cancel to
 * close) and then calls getSelectedSkin.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using JalleRio.Retrieval;
using JalleRio.Properties;

using System.Xml;


namespace JalleRio
{
    public partial class ChartSkinDlg : Form
    {
        /// <summary>
        /// When true, the PkgChartSkin type is used; otherwise the ChartSkin type is used.
        /// </summary>
        private bool spc;
        /// <summary>
        /// Holds the lock state that lockdown last showed. lockBtn_Click passes it as the unlock
        /// argument, so a locked skin is unlocked and an unlocked one is locked.
        /// </summary>
        private bool itemLocked = false;
        /// <summary>
        /// Holds every name from the last rebuild, blank entry included. Both the search filter and
        /// the copy name check read this list, not the list box.
        /// </summary>
        private List<string> skinslist = new List<string>();
        /// <summary>
        /// spc must be set before buildSkinList runs. If currentSkin is not in the list, the blank
        /// entry that buildSkinList selects stays selected.
        /// </summary>
        public ChartSkinDlg(bool spc, string currentSkin = "")
        {
            this.spc = spc;
            InitializeComponent();
            buildSkinList();
            if (currentSkin != null)
            {
                if (skinListBox.Items.Contains(currentSkin))
                {
                    skinListBox.SelectedItem = currentSkin;
                }
            }

            // skinList_SelectedIndexChanged enables this button again for any named skin. For that
            // reason, lockBtn_Click checks the permission a second time.
            if (HILWin.Passed(HILType.EditDesktopSettings))
            {
                lockBtn.Enabled = true;
            }
            else
            {
                this.lockBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected, for example after a search that matches no names.
        /// Returns "" for the blank entry.
        /// </summary>
        public string getSelectedSkin()
        {
            return (string)skinListBox.SelectedItem;
        }

        /// <summary>
        /// Example: rows "Beta " and "Alpha" become "", "Alpha", "Beta". Selecting index 0 then
        /// selects the blank entry, which fires SelectedIndexChanged and disables the per-skin
        /// buttons.
        /// </summary>
        private void buildSkinList()
        {
            this.skinListBox.Items.Clear();
            string table = Main.Config().GetTable(TableName.Reports);
            string sql = string.Empty;
            if (spc)
            {
                sql = "Select HSINAME from " + table + " where HSITYPE = " + (int)HSIReportType.PkgChartSkin;
            }
            else
            {
                sql = "Select HSINAME from " + table + " where HSITYPE = " + (int)HSIReportType.ChartSkin;
            }
            DataTable data = Main.ADO().GetDataTable(sql);
            this.skinslist = new List<string>();
            foreach (DataRow row in data.Rows)
            {
                string newSkin = row[0].ToString().Trim();
                this.skinslist.Add(newSkin);
            }
            // The blank entry always sorts first, so it is the default selection after every
            // rebuild.
            this.skinslist.Add("");
            this.skinslist.Sort();
            this.skinListBox.Items.AddRange(this.skinslist.ToArray());
           

            if (skinListBox.Items.Count > 0)
            {
                skinListBox.SelectedIndex = 0;
            }
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            // This can only run for a named, unlocked skin, because the selection handler and
            // lockdown disable delete otherwise. The rebuild afterwards resets the selection to
            // the blank entry.
            if (HSIMsg.Show(CfgStr.chtskindlgdelete,
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question)
                            == DialogResult.OK)
            {
                HSIReport r = Main.Report;
                if (spc)
                {
                    Portal.PortalMethod(PortalType.Delete, "hilty", new object[] { r, skinListBox.SelectedItem.ToString(), HSIReportType.PkgChartSkin });
                }
                else
                {
                    Portal.PortalMethod(PortalType.Delete, "hilty", new object[] { r, skinListBox.SelectedItem.ToString(), HSIReportType.ChartSkin });
                }
                this.buildSkinList();
            }
        }

        private void copyBtn_Click(object sender, EventArgs e)
        {
            // The button is disabled for the blank entry, so a named skin is selected here.
            string skin = skinListBox.SelectedItem.ToString(); 
            string newSkinName = "";
            InputBoxDlg dlg = new InputBoxDlg(CfgStr.chtskinname);
            bool repeat = false;
            // Keep asking until the name is non-empty and differs, ignoring case, from every
            // name of the last rebuild, also those the search box hides. Cancel leaves without
            // copying anything.
            while (!repeat)
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    newSkinName = dlg.NewValue().Trim();
                    if (newSkinName == "")
                    {
                        HSIMsg.Show(Resources.EnterName2);
                    }
                    else
                    {
                        bool repeatName = false;
                        for (int i = 0; i < this.skinslist.Count; i++)
                        {
                            if (newSkinName.ToUpper() == this.skinslist[i].ToUpper())
                            {
                                HSIMsg.Show(ChartStr.ChartSkinUnique);
                                repeatName = true;
                            }
                        }
                        if (!repeatName)
                        {
                            repeat = true;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            
            // Copies every listed column of the source row except HSINAME, which takes the new
            // name. Quotes are doubled for the SQL literal, so O'Brien becomes 'O''Brien'.
            string sqlStatement = "Insert into "
                + Main.Config().GetTable(TableName.Reports) 
                + " (HSITYPE, HSIPOS, HSINAME, LASTUSED, LASTEDIT, LASTEDITBY, BONUS, HSIFILE) " +
                "select HSITYPE, HSIPOS, '" + newSkinName.Replace("'", "''") + "', LASTUSED, LASTEDIT, LASTEDITBY, BONUS, HSIFILE " +
                " from " + Main.Config().GetTable(TableName.Reports) + " where HSINAME = '" + skin.Replace("'", "''") + "'"
                + " and HSITYPE = " + (int)(spc ? HSIReportType.PkgChartSkin : HSIReportType.ChartSkin);
            if (spc)
            {
                Portal.PortalMethod(PortalType.ADO_NonQuere, "hilty", new object[] { Main.ADO(), sqlStatement });
            }
            else
            {
                Portal.PortalMethod(PortalType.ADO_NonQuere, "hilty", new object[] { Main.ADO(), sqlStatement });
            }
            // The new name is selected before ModifyItemLock runs, because that method saves under
            // the selected item. The unlock then removes any Locked attribute the copy inherited
            // from its source.
            this.buildSkinList();
            skinListBox.SelectedItem = newSkinName;
            //Unlock the newly created skin
            ModifyItemLock(newSkinName, true);
        }

        /// <summary>
        /// Rechecks the permission, since the selection handler may have enabled the button without
        /// it.
        /// </summary>
        private void lockBtn_Click(object sender, EventArgs e)
        {
            if (!HILWin.Passed(HILType.EditDesktopSettings))
            {
                HSIMsg.Show(ChartStr.ItemLocked);
                return;
            }
            ModifyItemLock(skinListBox.SelectedItem.ToString(), itemLocked);
        }

        /// <summary>
        /// This function takes the title of a skin, fetches the corresponding hsi xml,
        /// adds or removes the "Locked" attribute, then saves the xml
        /// and calls lockdown()
        /// </summary>
        private void ModifyItemLock(string skinName, bool unlock)
        {
            //Get the skinxml
            HSIReport rep = Main.Report;
            // An empty result is treated as a skin that no longer exists.
            string skin = "";
            if (spc)
            {
                skin = rep.GetText(skinName, HSIReportType.PkgChartSkin);
            }
            else
            {
                skin = rep.GetText(skinName, HSIReportType.ChartSkin);
            }

            if (skin == "")
            {
                HSIMsg.Show("This skin no longer exists.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(skin);

            if (unlock)
            {
                // Expects the skin element to be the document's first child node.
                XmlNode root = doc.ChildNodes[0];
                for (int i = 0; i < root.Attributes.Count; i++)
                {
                    XmlAttribute a = root.Attributes[i];
                    if (a.Name == "Locked")
                    {
                        root.Attributes.Remove(a);
                    }
                }
            }
            else
            {
                // A skin that is already locked returns here without saving and without calling
                // lockdown.
                XmlNode root = doc.ChildNodes[0];
                foreach (XmlAttribute a in root.Attributes)
                {
                    if (a.Name == "Locked")
                    {
                        return;
                    }
                }
                // The attribute's value stays empty; its presence alone marks the skin as locked.
                XmlAttribute newAttr = doc.CreateAttribute("Locked");
                root.Attributes.Append(newAttr);
            }
            //Save the new item
            if (spc)
            {
                // Writes the whole document back under the list box's current selection, replacing
                // the stored text.
                Portal.PortalMethod(PortalType.UpdteText, "hilty", new object[] { rep, (string)skinListBox.SelectedItem, HSIReportType.PkgChartSkin, doc.OuterXml });
            }
            else
            {
                Portal.PortalMethod(PortalType.UpdteText, "hilty", new object[] { rep, (string)skinListBox.SelectedItem, HSIReportType.ChartSkin, doc.OuterXml });
            }
            // This sets the button text and delete availability to the lock state just saved.
            this.lockdown(!unlock);
        }

        /// <summary>
        /// Only closes with OK. Any saving of chart overrides is left to the caller.
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The blank entry disables all four per-skin buttons. A named skin enables them, and its
        /// lock state then decides delete.
        /// </summary>
        private void skinList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty((string)skinListBox.SelectedItem))
            {
                lockBtn.Enabled = false;
                deleteBtn.Enabled = false;
                copyBtn.Enabled = false;
                applyBtn.Enabled = false;
                return;
            }
            else
            {
                lockBtn.Enabled = true;
                copyBtn.Enabled = true;
                applyBtn.Enabled = true;
                deleteBtn.Enabled = true;
            }

            //Get the skinxml with lock attribute.
            HSIReport rep = Main.Report;
            string skin = "";
            if (spc)
            {
                skin = rep.GetText(skinListBox.SelectedItem.ToString(), HSIReportType.PkgChartSkin);
            }
            else
            {
                skin = rep.GetText(skinListBox.SelectedItem.ToString(), HSIReportType.ChartSkin);
            }

            // A missing skin leaves the buttons enabled and itemLocked unchanged.
            if (skin == "")
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(skin);
            bool locked = false;
            // Only the first child node's attributes are checked, the same as in ModifyItemLock.
            XmlNode root = doc.ChildNodes[0];
            foreach (XmlAttribute a in root.Attributes)
            {
                if (a.Name == "Locked")
                {
                    locked = true;
                    break;
                }
            }
            lockdown(locked);
            
        }


        /// <summary>
        /// Lock checking for this dialog.
        /// </summary>
        private void lockdown(bool itemIsLocked)
        {
            // Keeps itemLocked, the button text and delete availability in step. Copying and
            // deleting stay allowed for locked skins.
            if (itemIsLocked)
            {
                itemLocked = true;
                this.lockBtn.Text = "Unlock Skin";
                this.deleteBtn.Enabled = false;
            }
            else
            {
                itemLocked = false;
                this.lockBtn.Text = "Lock Skin";
                this.deleteBtn.Enabled = true;
            }
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Refills the list box from skinslist with a case-sensitive substring match on the trimmed
        /// text. Empty text shows every name, blank included. No item is selected afterwards.
        /// </summary>
        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            this.skinListBox.Items.Clear();
            foreach (string skin in this.skinslist)
            {
                if (skin.Contains(this.searchBox.Text.Trim()))
                {
                    this.skinListBox.Items.Add(skin);
                }
            }
        }

        /// <summary>
        /// The Yes set here is the result the caller sees, even though the button's designer
        /// DialogResult is Cancel.
        /// </summary>
        private void applyBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
        }

    }
}
