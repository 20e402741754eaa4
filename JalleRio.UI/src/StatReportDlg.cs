/*
 * Shows a list of named statistic lists read from a database table and lets the user pick one, or
 * create, copy, edit or delete a list. The constructor fills the list, applies the prompt and
 * title, then selects the given name. New and Copy first get a name from newStatListName; then
 * handleStatList opens a MultiListDlg with every available label on one side and the list's
 * current statistics on the other, and saves the chosen IDs through StatsList. sType chooses both
 * the table and whether the SPC or the DMS label set is used. Callers read Selected and OkForAll
 * after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;

namespace JalleRio
{
    public class StatReportDlg : Form, IStatReportDlg
    {
        /// <summary>
        /// Chooses the table in fillList, the label set in handleStatList and the file folder in
        /// btnDelete_Click.
        /// </summary>
        StatListType sType;
        Button btnOK;
        Button btnCancel;
        Label lblList;
        ListBox lstX;
        Panel pnlList;
        Button btnDelete;
        Button btnCopy;
        Button btnEdit;
        Button btnNew;
        Button btnOKAll;
        /// <summary>
        /// Set by AddEmptyItem. Together with hasDefault, it tells lstX_SelectedIndexChanged how
        /// many leading entries are not real lists.
        /// </summary>
        bool allowBlank = false;
        bool hasDefault = false;
        /// <summary>
        /// Set when the user clicks OK for All, and returned by OkForAll.
        /// </summary>
        bool all = false;

        HSIADO ado = null;
        DRANERELCfg cfg = null;
        HSIHIL hil = null;
        /// <summary>
        /// Replaced in fillList for SPC and DMS; any other StatListType keeps StatLists.
        /// </summary>
        TableName tbl = TableName.StatLists;

        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ado, cfg and hil must be assigned before fillList queries and checks them, and fillList
        /// must run before selectItem so there are items to match. An empty prompt or title keeps
        /// the designer text; a null one throws on .Length.
        /// </summary>
        public StatReportDlg(HSIADO hsiado, DRANERELCfg config, HSIHIL hsihil,
               StatListType statType, string prompt, string title, string selected, bool addDefault, bool showOKAll)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            ado = hsiado;
            cfg = config;
            hil = hsihil;
            sType = statType;

            fillList(addDefault);
            if (prompt.Length > 0)
                lblList.Text = prompt;
            if (title.Length > 0)
                Text = title;
            this.selectItem(selected);
            btnOKAll.Visible = showOKAll;
        }

        void selectItem(string selectedItem)
        {
            // The match is case sensitive. With "abc" requested and only "ABC" listed, nothing
            // matches, so the first item is selected; that is the default entry when one was
            // added.
            int ix = WinFunctions.FindStringExactCaseSensitive(lstX, selectedItem);
            if (ix > -1)
                lstX.SelectedIndex = ix;
            // if an item is not selected at this point,
            //    then default to item zero
            if (lstX.SelectedItem == null && lstX.Items.Count > 0)
                lstX.SelectedItem = lstX.Items[0];
        }

        void fillList(bool addDefault)
        {
            DataTable dta;

            // set table
            switch (sType) {
                case StatListType.SPC: tbl = TableName.StatLists;    break;
                case StatListType.DMS: tbl = TableName.DMSStatLists; break;
            }

            if (addDefault) {
                // Added before the database names so that it sits at index 0, ahead of the sorted
                // names.
                lstX.Items.Add(Properties.Resources.Default);
                hasDefault = true;
            }

            dta = ado.GetDataTable("Select NAME from " + cfg.GetTable(tbl) + " Order By NAME");
            if (dta.Rows.Count > 0) {
                for (int i = 0; i < dta.Rows.Count; i++)
                    lstX.Items.Add(dta.Rows[i][0].ToString().Trim());
            }
            // These permission-based states hold only until the selection changes;
            // lstX_SelectedIndexChanged then recomputes Edit, Copy and Delete from the selected
            // position alone.
            btnDelete.Enabled = hil.Visible(HILType.Delete_Data);
            btnNew.Enabled = hil.Visible(HILType.New_Data);
            // Copy creates a list, so it follows the New permission.
            btnCopy.Enabled = btnNew.Enabled;
            btnEdit.Enabled = hil.Visible(HILType.EditStatReport);
        }

        /// <summary>
        /// Returns the selected list item itself, or null when nothing is selected.
        /// </summary>
        public object Selected()
        {
            if (lstX.SelectedItem == null)
                return null;
            return lstX.SelectedItem;
        }

        void lstX_DoubleClick(object sender, EventArgs e)
        {
            // A double-click accepts the current selection the same way as the OK button.
            DialogResult = DialogResult.OK;
            Close();
        }

        void btnNew_Click(object sender, EventArgs e)
        {
            if (HILWin.Passed(HILType.New_Data)) {
                string newName = string.Empty;
                // An empty read name makes handleStatList start from no statistics and treat the
                // name as new.
                if (newStatListName(ref newName, string.Empty))
                    handleStatList(newName, string.Empty);
            }
        }

        /// <summary>
        /// Rebuilds the whole list, sorted, with the new name added. Every current entry is
        /// re-sorted, including any default or blank entry. The new name is then selected.
        /// </summary>
        void insertNewStatlist(string statListName, string fileName)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            for (int i = 0; i < lstX.Items.Count; i++)
                list.Add(lstX.Items[i].ToString());
            list.Add(statListName);
            list.Sort();
            lstX.Items.Clear();
            foreach (string item in list)
                 lstX.Items.Add(item);
            int ix = lstX.FindStringExact(statListName);
            if (ix != -1)
                lstX.SelectedIndex = ix;
        }

        void btnEdit_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<string> selected = selectedList();
            if (selected.Count == 0)
                noSelectionMsg();
            else {
                // selectedList returns at most one name. Store and read names are equal, so
                // handleStatList saves over the existing list.
                if (HILWin.Passed(HILType.EditStatReport)) {
                    foreach (string prm in selected)
                        handleStatList(prm, prm); // edit only allowed on a single item
                }
            }
        }

        void btnCopy_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<string> selected = selectedList();
            if (selected.Count == 0)
                noSelectionMsg();
            else {
                if (HILWin.Passed(HILType.New_Data)) {
                    foreach (string prm in selected) {
                        string newName = string.Empty;
                        // The name prompt starts with the source name. The copy is stored under
                        // the new name, starting from the source list's statistics.
                        if (newStatListName(ref newName, prm))
                            handleStatList(newName, prm);
                    }
                }
            }
        }

        /// <summary>
        /// Edits the statistics of a list and saves them under storeName. readName is the list to
        /// load first, or empty for a blank start. The list counts as new whenever the two names
        /// differ, as they do for New and Copy.
        /// </summary>
        void handleStatList(string storeName, string readName)
        {
            System.Collections.Generic.List<int> stats = new System.Collections.Generic.List<int>();

            bool isSPC = sType == StatListType.SPC;
            StatsList sts = new StatsList(cfg, ado, isSPC);

            if (readName.Length > 0) {
                // read given list if instructed to
                bool changed = true;
                // changed is set to true before the call and passed by reference.
                stats = sts.Statistics(readName, ref changed);
            }

            // is the store name a new name
            bool isNew = storeName != readName;

            // Create Dialog
            string title = Text + " - " + storeName;
            string prompt = string.Empty;

            StatLabels sl = Main.StatsLabels();

            System.Collections.Generic.List<ListItem> rt = new System.Collections.Generic.List<ListItem>();
            System.Collections.Generic.List<System.Tuple<int, string>> all;
            if (isSPC)
                all = sl.AllSPCStatLabels();
            else
                all = sl.AllDMSStatLabels();

            // Every available label goes into rt, the pool of choices, with its integer ID as item
            // data.
            foreach (Tuple<int, string> its in all)
                rt.Add(new ListItem(its.Item2, its.Item1));

            System.Collections.Generic.List<ListItem> lt = new System.Collections.Generic.List<ListItem>();
            // Builds lt, the preselected side, from the stored IDs. For SPC, an ID whose
            // VStats.StatIDNumber is int.MaxValue is skipped. Otherwise the label is looked up by
            // the mapped number, while the item data stays the stored ID.
            foreach (int x in stats) {
                if (isSPC) {
                    int ix = VStats.StatIDNumber(x);
                    if (ix != int.MaxValue) {
                        lt.Add(new ListItem(sl.LabelOrDefaultSPC(VStats.StatIDNumber(x)), x));
                    }
                } else {
                    lt.Add(new ListItem(sl.LabelOrDefaultDMS(x), x));
                }
            }
            MultiListDlg dlg = new MultiListDlg(title, prompt, true, false, false, true, rt, lt, false, true, false);
            dlg.ShowDialog();

            // if OK clicked, save
            if (dlg.DialogResult == DialogResult.OK) {
                lt = dlg.SelectedItems();
                stats = new System.Collections.Generic.List<int>();
                foreach (ListItem item in lt) {
                    // Only items whose data is an int are kept, so anything else is dropped from
                    // the saved list.
                    if (item.Data() is int val)
                        stats.Add(val);
                }

                // The list box gains a new entry only when the save reports success and the name
                // is new.
                if (sts.SetStatistics(storeName, stats, isNew))
                    if (isNew) insertNewStatlist(storeName, string.Empty);
            }
        }

        void btnDelete_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<string> selected = selectedList();
            if (selected.Count == 0)
                noSelectionMsg();
            else {
                // check for permission before continue
                if (HILWin.Passed(HILType.Delete_Data) &&
                    DRANERELMsg.Show(ChartStr.DeleteReports, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                    // FILENAME is read before the row is deleted, because afterwards it can no
                    // longer be looked up. Each name goes through ado.FixQuotes before being
                    // placed inside the quoted SQL literal.
                    foreach (string line in selected) {
                        DataTable dt = null;
                        // grab file name to delete
                        dt = ado.GetDataTable("Select FILENAME from " + cfg.GetTable(tbl) + " Where NAME = '" + ado.FixQuotes(line) + "'");
                        string cmd = "Delete from " + cfg.GetTable(tbl) + " Where NAME = '" + ado.FixQuotes(line) + "'";
                        object result = Portal.PortalMethod(PortalType.ExecuteNonQuery, "gnulo", new object[] { ado, cmd });
                        // The result is counted as success only when it is a long greater than
                        // zero. Only then are the list entry and the file removed.
                        if ((result is long val) && val > 0) {
                            lstX.Items.Remove(lstX.Items[lstX.FindStringExact(line)]);
                            if (dt != null && dt.Rows.Count > 0) {
                                string fileName = string.Empty;
                                switch (sType) {
                                    case StatListType.SPC:
                                        // The file path is the configured folder, then the trimmed
                                        // FILENAME value, then ".st". For FILENAME "abc" this
                                        // gives the StatLists path followed by "abc.st".
                                        fileName = cfg.GetPath(PathType.StatLists) + dt.Rows[0][0].ToString().Trim() + ".st";
                                        break;
                                    case StatListType.DMS:
                                        fileName = cfg.GetPath(PathType.DMSStatLists) + dt.Rows[0][0].ToString().Trim() + ".st";
                                        break;
                                }
                                // do delete file
                                if (fileName.Length > 0) {
                                    // A failure while deleting the file is ignored; the database
                                    // row and the list entry are already gone.
                                    try {
                                        if (fileName.Length > 0 && System.IO.File.Exists(fileName))
                                            System.IO.File.Delete(fileName);
                                    }
                                    catch (Exception) {
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        void noSelectionMsg()
        {
            DRANERELMsg.Show(Properties.Resources.PleaseSelectItem);
        }

        /// <summary>
        /// The list box allows a single selection, so this holds zero or one name. An empty result
        /// makes the callers show noSelectionMsg.
        /// </summary>
        System.Collections.Generic.List<string> selectedList()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            if (lstX.SelectedItem != null)
                list.Add(lstX.SelectedItem.ToString());
            return list;
        }

        /// <summary>
        /// Prompts repeatedly until the name is not in the list or the user agrees to replace the
        /// existing one. Cancel returns false and leaves newName unchanged. ListBox.FindStringExact
        /// ignores case, so typing "a" counts as a clash with "A".
        /// </summary>
        bool newStatListName(ref string newName, string oldName)
        {
            bool good = false;
            while (!good) {
                InputBoxDlg dlg = new InputBoxDlg(string.Empty, ChartStr.NewReportName, oldName, true, 40);
                dlg.ShowDialog();
                if (dlg.DialogResult == DialogResult.OK) {
                    newName = dlg.NewValue().Trim();
                    // If the user refuses the replacement, the prompt reopens showing the name
                    // just typed rather than the original one.
                    oldName = newName; // oldname is newName in the case they choose to replace the existing group
                    if (lstX.FindStringExact(newName) == -1) {
                        good = true;
                    }
                    else {
                        good = DRANERELMsg.Show(DRANERELStrings.GetResourceString(Properties.Resources.ReplaceExisting, newName), MessageBoxButtons.YesNo) == DialogResult.Yes;
                    }
                }
                else {
                    return false;
                }
            }
            return true;
        }

        public void AddEmptyItem(bool selectEmptyItem)
        {
            allowBlank = true;
            // The blank entry goes in at index 0, which pushes any default entry down to index 1.
            lstX.Items.Insert(0, string.Empty);
            if (selectEmptyItem) lstX.SelectedIndex = 0;
        }

        void lstX_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (hasDefault) {
                // With both a blank and a default entry, indexes 0 and 1 are not real lists, so
                // editing needs index 2 or higher. With only a default entry, it needs index 1 or
                // higher.
                btnEdit.Enabled = (allowBlank && lstX.SelectedIndex > 1) || (!allowBlank && lstX.SelectedIndex > 0);
            }
            else {
                // With no default entry and no blank entry, Edit stays enabled for any index,
                // including -1.
                btnEdit.Enabled = (allowBlank && lstX.SelectedIndex > 0) || (!allowBlank);
            }
            btnCopy.Enabled = btnEdit.Enabled;
            btnDelete.Enabled = btnEdit.Enabled;
        }

        void btnOKAll_Click(object sender, EventArgs e)
        {
            // btnOKAll also carries DialogResult.OK, so the click closes the dialog with OK as
            // well.
            all = true;
        }

        public bool OkForAll()
        {
            return all;
        }

        /// <summary>
        /// Returns true for both OK and OK for All. An empty title keeps the current caption.
        /// </summary>
        public bool ShowDialogOK(string title, bool allowSetAll)
        {
            if (title.Length > 0)
                Text = title;
            btnOKAll.Visible = allowSetAll;
            return ShowDialog() == DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers btnOK through AcceptButton, and Escape triggers btnCancel through
        /// CancelButton.
        /// </summary>
        void InitializeComponent()
        {
            btnOK = new Button();
            btnCancel = new Button();
            lblList = new Label();
            lstX = new ListBox();
            pnlList = new Panel();
            btnDelete = new Button();
            btnCopy = new Button();
            btnEdit = new Button();
            btnNew = new Button();
            btnOKAll = new Button();
            pnlList.SuspendLayout();
            SuspendLayout();
            //
            // btnOK
            //
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(15, 237);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(87, 28);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(459, 237);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(87, 28);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // lblList
            //
            lblList.AutoSize = true;
            lblList.Location = new Point(15, 9);
            lblList.Name = "lblList";
            lblList.Size = new Size(161, 13);
            lblList.TabIndex = 0;
            lblList.Text = "Select a report from the list";
            //
            // lstX
            //
            lstX.FormattingEnabled = true;
            lstX.Location = new Point(15, 25);
            lstX.Name = "lstX";
            lstX.Size = new Size(429, 199);
            lstX.TabIndex = 1;
            lstX.SelectedIndexChanged += new EventHandler(lstX_SelectedIndexChanged);
            lstX.DoubleClick += new EventHandler(lstX_DoubleClick);
            //
            // pnlList
            //
            pnlList.Controls.Add(btnDelete);
            pnlList.Controls.Add(btnCopy);
            pnlList.Controls.Add(btnEdit);
            pnlList.Controls.Add(btnNew);
            pnlList.Controls.Add(lblList);
            pnlList.Controls.Add(lstX);
            pnlList.Location = new Point(0, 0);
            pnlList.Name = "pnlList";
            pnlList.Size = new Size(562, 231);
            pnlList.TabIndex = 0;
            //
            // btnDelete
            //
            btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnDelete.Location = new Point(459, 154);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(87, 28);
            btnDelete.TabIndex = 5;
            btnDelete.Text = "Delete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += new EventHandler(btnDelete_Click);
            //
            // btnCopy
            //
            btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCopy.Location = new Point(459, 111);
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new Size(87, 28);
            btnCopy.TabIndex = 4;
            btnCopy.Text = "Copy...";
            btnCopy.UseVisualStyleBackColor = true;
            btnCopy.Click += new EventHandler(btnCopy_Click);
            //
            // btnEdit
            //
            btnEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnEdit.Location = new Point(459, 69);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(87, 28);
            btnEdit.TabIndex = 3;
            btnEdit.Text = "Edit...";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            //
            // btnNew
            //
            btnNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnNew.Location = new Point(459, 25);
            btnNew.Name = "btnNew";
            btnNew.Size = new Size(87, 28);
            btnNew.TabIndex = 2;
            btnNew.Text = "New...";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += new EventHandler(btnNew_Click);
            //
            // btnOKAll
            //
            btnOKAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnOKAll.DialogResult = DialogResult.OK;
            btnOKAll.Location = new Point(230, 237);
            btnOKAll.Name = "btnOKAll";
            btnOKAll.Size = new Size(102, 28);
            btnOKAll.TabIndex = 2;
            btnOKAll.Text = "OK for All";
            btnOKAll.UseVisualStyleBackColor = true;
            btnOKAll.Visible = false;
            btnOKAll.Click += new EventHandler(btnOKAll_Click);
            //
            // StatReportDlg
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(562, 277);
            Controls.Add(btnOKAll);
            Controls.Add(pnlList);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StatReportDlg";
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Report";
            pnlList.ResumeLayout(false);
            pnlList.PerformLayout();
            ResumeLayout(false);
        }
    }
}
