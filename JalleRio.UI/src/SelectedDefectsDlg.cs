/*
 * Runs a modal dialog in which the user picks defect entries, either as a fixed "include all" or
 * per-process choice from a combo box or as a hand-built list moved between an available list and
 * a selected list. fullAvailableList is the master list behind the available box. Every add,
 * remove or combo change edits that list and the selected box, and then rebuilds the available box
 * through the search filter. The first constructor encodes the choice as a string that
 * ComboSelection returns in the same format. The second constructor works on defect names for one
 * process, in a reorderable multi-select mode or a single-pick mode. Each constructor must call
 * InitializeComponent before touching any control, because setting cboDefects.SelectedIndex fires
 * cboDefects_SelectedIndexChanged while the constructor is still running.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Runs in one of three modes, told apart only by control state: btnUp.Enabled is true only in
    /// multi-select mode, listBoxAvailable.Enabled is false only in single-pick mode, and otherwise
    /// the dialog is in the two-list mode of the string constructor.
    /// </summary>
    public class SelectedDefectsDlg : Form
    {
        private ListBox listBoxAvailable;
        private ListBox listBoxSelected;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnClear;
        private Button btnOK;
        private Button btnCancel;
        private Label lblAll;
        private Label lblSel;
        private Label lblSelDfct;
        private ComboBox cboDefects;
        private Button btnUp;
        private Button btnDown;
        private Label lblSearch;
        private TextBox txtBoxSearch;

        /// <summary>
        /// Fetched once for each dialog instance and used for every database query the dialog
        /// makes.
        /// </summary>
        private HSIADO ado = Main.ADO();
        private DRANERELCfg cfg = Main.Config();
        /// <summary>
        /// Used in the display texts and also as the marker that ends the process name in process
        /// combo items, so it must match the text that ChartStr.ProcessOnly produces.
        /// </summary>
        private string defectsLabel = Main.Config().GetStr(CfgItem.dfctlabel_p);
        /// <summary>
        /// In two-list mode this holds only the items not currently in listBoxSelected. In
        /// single-pick mode nothing is ever removed from it, so it always holds every defect.
        /// </summary>
        private List<ListItem> fullAvailableList = new List<ListItem>();  // list of ListItems representing all available defects
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// comboSel is an empty string, a bracketed process name, or comma-separated defect IDs, in
        /// the same format that ComboSelection returns.
        /// </summary>
        public SelectedDefectsDlg(string comboSel)
        {
            InitializeComponent();
            this.lblSelDfct.Text = this.lblSelDfct.Text.Replace("[defects]", this.cfg.GetCfgStr(CfgItem.dfctlabel_p));
            this.Text = DRANERELStrings.GetResourceString(Properties.Resources.SelectItem, this.defectsLabel);
            this.lblAll.Text = DRANERELStrings.GetResourceString(Properties.Resources.Available, this.defectsLabel);
            this.lblSel.Text = DRANERELStrings.GetResourceString(Properties.Resources.Selected, this.defectsLabel);
            this.listBoxAvailable.Sorted = true;
            this.listBoxSelected.Sorted = true;

            Retrieval.DMDLManager defectMan = new Retrieval.DMDLManager(this.ado, this.cfg);
            string prevDescription = null;
            // Only consecutive entries with the same description are collapsed, and the first ID
            // of each run is kept. For descriptions A, A, B, A the list gets three items: A, B and
            // A.
            foreach (Retrieval.DMDLEntry entry in defectMan.GetAll(true))
            {
                if (prevDescription == null || prevDescription != entry.Description)
                {
                    prevDescription = entry.Description;
                    fullAvailableList.Add(new ListItem(entry.Description, entry.ID));
                }
            }
            
            // In this mode index 0 means include all, index 1 means select specific, and each
            // later index names one process from the process table.
            this.cboDefects.Items.Clear();
            this.cboDefects.Items.Add(DRANERELStrings.GetResourceString(ChartStr.IncludeAll, this.defectsLabel));
            this.cboDefects.Items.Add(DRANERELStrings.GetResourceString(ChartStr.SelectSpecific, this.defectsLabel));
            DataTable dtTemp;
            dtTemp = this.ado.GetDataTable("SELECT PROCESS FROM " + this.cfg.GetTable(TableName.Dproc) + " Order by PROCESS");
            foreach (DataRow dr in dtTemp.Rows)
            {
                this.cboDefects.Items.Add(DRANERELStrings.GetResourceString(ChartStr.ProcessOnly, dr[0].ToString().Trim(), this.defectsLabel));
            }

            // Each SelectedIndex assignment below fires cboDefects_SelectedIndexChanged, so index
            // 0 also moves every available item into the selected box.
            if (comboSel.Length == 0)
            {
                this.cboDefects.SelectedIndex = 0;
            } else if (comboSel.StartsWith("[") && comboSel.EndsWith("]"))
            {
                // Rebuilds the combo text from the bracketed name. If no process matches,
                // SelectedIndex stays -1 and the fallback below picks index 0.
                string procSel = DRANERELStrings.GetResourceString(ChartStr.ProcessOnly, comboSel.Substring(1, comboSel.Length - 2).Trim(), this.defectsLabel);
                if (this.cboDefects.Items.Contains(procSel))
                {
                    this.cboDefects.SelectedIndex = this.cboDefects.Items.IndexOf(procSel);
                }
                
            }
            else
            {
                int iVal;
                // Pieces that do not parse as integers are skipped. For "3,x,7", only the items
                // with IDs 3 and 7 are moved to the selected box.
                string[] splits = comboSel.Split(new char[]{','});
                foreach (string val in splits)
                {
                    if (Int32.TryParse(val, out iVal))
                    {
                        IEnumerable<ListItem> highlighted = fullAvailableList.Where(x => (int)x.Data() == iVal);
                        sendToSelected(highlighted);
                    }
                }
                // Index 1 leaves the manually built selection as it is, because the change handler
                // only refreshes the filter for that index.
                this.cboDefects.SelectedIndex = 1;
            }
            if (this.cboDefects.SelectedIndex == -1)
            {
                this.cboDefects.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// prevSelection holds defect names rather than IDs. multiSelect chooses between the
        /// reorderable two-list mode and the single-pick mode.
        /// </summary>
        public SelectedDefectsDlg(string curProc, List<string> prevSelection, bool multiSelect)
        {
            InitializeComponent();
            if (multiSelect)
            {
                // Enabling btnUp is what makes the event handlers treat the dialog as
                // multi-select. btnDown needs only to be shown, because it is already enabled in
                // the designer.
                this.btnUp.Visible = true;
                this.btnUp.Enabled = true;
                this.btnDown.Visible = true;
                this.lblSelDfct.Text = this.lblSelDfct.Text.Replace("[defects]", this.cfg.GetCfgStr(CfgItem.dfctlabel_p).ToLower());
            }
            else
            {
                this.lblSearch.Visible = false;
                this.txtBoxSearch.Visible = false;
                // Single-pick mode hides the available box, moves the selected box into its place,
                // and narrows the form to one column.
                this.listBoxSelected.Location = this.listBoxAvailable.Location;
                this.listBoxSelected.SelectionMode = SelectionMode.One;
                // A double-click now accepts the dialog instead of removing the item.
                this.listBoxSelected.DoubleClick -= this.btnRemove_Click;
                this.listBoxSelected.DoubleClick += this.btnOK_Click;
                this.btnAdd.Visible = false;
                this.btnRemove.Visible = false;
                this.btnClear.Visible = false;
                this.lblSel.Visible = false;
                this.listBoxAvailable.Visible = false;
                this.listBoxAvailable.Enabled = false;
                // The width equals the list's right edge plus the same margin on the left, plus
                // two 3D border widths.
                this.Width = this.listBoxAvailable.Right + this.listBoxAvailable.Left + SystemInformation.Border3DSize.Width * 2;
                this.btnOK.Left = this.listBoxAvailable.Left;
                this.btnCancel.Left = this.listBoxAvailable.Right - this.btnCancel.Width;
                this.lblSelDfct.Text = this.lblSelDfct.Text.Replace("[defects]", this.cfg.GetCfgStr(CfgItem.TaRoot).ToLower());
            }
            this.Text = DRANERELStrings.GetResourceString(Properties.Resources.SelectItem, this.defectsLabel);
            this.lblAll.Text = DRANERELStrings.GetResourceString(Properties.Resources.Available, this.defectsLabel);
            this.lblSel.Text = DRANERELStrings.GetResourceString(Properties.Resources.Selected, this.defectsLabel);

            Retrieval.DMDLManager defectMan = new Retrieval.DMDLManager(this.ado, this.cfg);
            string prevDescription = null;
            foreach (Retrieval.DMDLEntry entry in defectMan.GetAll(true))
            {
                if (prevDescription == null || prevDescription != entry.Description)
                {
                    prevDescription = entry.Description;
                    fullAvailableList.Add(new ListItem(entry.Description, entry.ID));
                }
            }

            // In this mode index 0 means select specific and index 1, if present, is curProc. The
            // query returns zero rows or one row, so the combo holds one or two items.
            this.cboDefects.Items.Clear();
            this.cboDefects.Items.Add(DRANERELStrings.GetResourceString(ChartStr.SelectSpecific, this.defectsLabel));
            DataTable dtTemp;
            dtTemp = this.ado.GetDataTable("SELECT PROCESS FROM " + this.cfg.GetTable(TableName.Dproc) + " WHERE PROCESS='" + this.ado.FixQuotes(curProc) + "' Order by PROCESS");
            foreach (DataRow dr in dtTemp.Rows)
            {
                this.cboDefects.Items.Add(DRANERELStrings.GetResourceString(ChartStr.ProcessOnly, dr[0].ToString().Trim(), this.defectsLabel));
            }

            // With no earlier choice, the dialog starts on the process entry when one exists.
            if (prevSelection.Count == 0)
            {
                if (this.cboDefects.Items.Count == 1)
                {
                    this.cboDefects.SelectedIndex = 0;
                }
                else
                {
                    this.cboDefects.SelectedIndex = 1;
                }
            }
            else
            {
                // The process entry is chosen only if every earlier name is one of the process's
                // defect labels. Otherwise the combo stays on select specific so that the user's
                // list is kept.
                bool changeToSelectDefects = true;
                List<string> processDefectIDs = DMSProcess.GetDefectLabelsForProcess(this.ado, this.cfg, curProc);
                foreach (string sel in prevSelection)
                {
                    if (!processDefectIDs.Contains(sel))
                    {
                        changeToSelectDefects = false;
                    }
                    // Items are matched by display text, because prevSelection carries names and
                    // not IDs.
                    IEnumerable<ListItem> highlighted = fullAvailableList.Where(x => x.ToString() == sel);
                    sendToSelected(highlighted);
                }
                if (changeToSelectDefects && this.cboDefects.Items.Count > 1)
                {
                    this.cboDefects.SelectedIndex = 1;
                }
                else
                {
                    this.cboDefects.SelectedIndex = 0;
                }
            }
            if (this.cboDefects.SelectedIndex == -1)
            {
                this.cboDefects.SelectedIndex = 0;
            }

            /* because the SelectedIndexChanged event won't fire if the combo is already on the first item */
            if (this.listBoxAvailable.Enabled)
            {
                selectedIndexChanged();
            }
            else
            {
                // An empty prevSelection makes the indexer throw, and the catch absorbs that.
                // singleSelectedIndexChanged then keeps the highlight, because it reselects by
                // text.
                try
                {
                    int ndx = this.listBoxSelected.FindStringExact(prevSelection[0]);
                    if (ndx != -1)
                    {
                        this.listBoxSelected.SetSelected(ndx, true);
                    }
                }
                catch  //eat any errors assigning prevSelection
                { 

                }
                singleSelectedIndexChanged();
            }
        }

        /// <summary>
        /// Moves every selected item back to the available pool.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            /* cast from IEnumerable<object> to IEnumerable<ListItem> */
            IEnumerable<ListItem> items = this.listBoxSelected.Items.Cast<ListItem>();
            sendToAvailable(items);
            // Switches the combo to the select-specific entry for the current mode: index 0 in
            // multi-select mode and index 1 in two-list mode. The change handler does nothing
            // destructive for those indices, so the manual edit survives.
            if (this.btnUp.Enabled)
            {
                if (this.cboDefects.SelectedIndex != 0)
                {
                    this.cboDefects.SelectedIndex = 0;
                }
            }
            else if (this.cboDefects.SelectedIndex != 1)
            {
                this.cboDefects.SelectedIndex = 1;
            }
            this.applyAvailableSearchFilter();
        }

        /// <summary>
        /// Also hooked to double-click on the selected box in the two-list modes.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)//remove item from "selected item" box
        {
            int lastIndex = -1;
            if (this.listBoxSelected.SelectedIndices.Count > 0)
            {
                lastIndex = this.listBoxSelected.SelectedIndices[0];
            }

            /* cast from IEnumerable<object> to IEnumerable<ListItem> */
            IEnumerable<ListItem> highlightedItems = this.listBoxSelected.SelectedItems.Cast<ListItem>();
            sendToAvailable(highlightedItems);
            if (this.btnUp.Enabled)
            {
                if (this.cboDefects.SelectedIndex != 0)
                {
                    this.cboDefects.SelectedIndex = 0;
                }
            }
            else if (this.cboDefects.SelectedIndex != 1)
            {
                this.cboDefects.SelectedIndex = 1;
            }
            this.listBoxSelected.Focus();
            // Keeps the highlight at the same position, clamped to the end. If the last of 5 items
            // (index 4) is removed, 4 items remain and index 3 is highlighted.
            if (this.listBoxSelected.Items.Count > 0 && lastIndex > -1)
            {
                if (lastIndex > this.listBoxSelected.Items.Count - 1)
                {
                    this.listBoxSelected.SelectedIndex = this.listBoxSelected.Items.Count - 1;
                }
                else
                {
                    this.listBoxSelected.SelectedIndex = lastIndex;
                }
            }
            this.applyAvailableSearchFilter();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            /* cast from IEnumerable<object> to IEnumerable<ListItem> */
            IEnumerable<ListItem> items = this.listBoxAvailable.SelectedItems.Cast<ListItem>();
            sendToSelected(items);
            if (this.btnUp.Enabled)
            {
                if (this.cboDefects.SelectedIndex != 0)
                {
                    this.cboDefects.SelectedIndex = 0;
                }
            }
            else if (this.cboDefects.SelectedIndex != 1)
            {
                this.cboDefects.SelectedIndex = 1;
            }
            this.listBoxAvailable.Focus();
            this.applyAvailableSearchFilter();
        }

        /// <summary>
        /// Copies the items first, because the loop removes them from the collection they may come
        /// from. The available box is rebuilt once, at the end.
        /// </summary>
        private void sendToAvailable(IEnumerable<ListItem> items)
        {
            List<ListItem> highlighted = items.ToList();  // for internal use since we modify list in this method
            foreach (ListItem item in highlighted)
            {
                this.sendToAvailable(item, false);
            }
            this.applyAvailableSearchFilter();
        }

        /// <summary>
        /// Returns one item to the master list and removes it from the selected box.
        /// applyToSelected controls whether the available box is rebuilt immediately.
        /// </summary>
        private void sendToAvailable(ListItem item, bool applyToSelected)
        {
            this.fullAvailableList.Add(item);
            this.listBoxSelected.Items.Remove(item);
            if (applyToSelected)
            {
                this.applyAvailableSearchFilter();
            }
        }

        /// <summary>
        /// The copy is needed because callers pass fullAvailableList itself, which the loop
        /// shrinks. The available box is refreshed once, after all items move.
        /// </summary>
        private void sendToSelected(IEnumerable<ListItem> items)
        {
            List<ListItem> highlighted = items.ToList();  // for internal use since we modify list in this method
            foreach (ListItem item in highlighted)
            {
                this.sendToSelected(item, false);
            }
            this.applyAvailableSearchFilter();
        }

        /// <summary>
        /// Adds a new ListItem with the same text and data to the selected box. The master list
        /// shrinks only in the two-list modes, so single-pick mode can rebuild its list from the
        /// full set each time.
        /// </summary>
        private void sendToSelected(ListItem item, bool applyToAvailable)
        {
            string prefix = item.ToString();
            
            this.listBoxSelected.Items.Add(new ListItem(prefix, item.Data()));  // can duplicate items
            if (this.listBoxAvailable.Enabled)
            {
                this.fullAvailableList.Remove(item);
                if (applyToAvailable)
                {
                    this.applyAvailableSearchFilter();
                }
            }
        }

        /// <summary>
        /// Rebuilds the available box from the master list, keeping items whose text contains the
        /// search text in any letter case.
        /// </summary>
        private void applyAvailableSearchFilter()
        {
            this.listBoxAvailable.Items.Clear();
            string filter = this.txtBoxSearch.Text.ToUpper();
            foreach (ListItem item in this.fullAvailableList)
            {
                string itemString = item.ToString().ToUpper();
                // An empty search text matches every item, because every string contains the empty
                // string.
                if (itemString.Contains(filter))
                {
                    this.listBoxAvailable.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Encodes the choice for the string constructor: empty means include all, the IDs of the
        /// selected items joined by commas mean a hand-built list, and a bracketed name means a
        /// process.
        /// </summary>
        public string ComboSelection()
        {
            if (this.cboDefects.SelectedIndex == 0)
            {
                return string.Empty;
            }
            else if (this.cboDefects.SelectedIndex == 1)
            {
                string selNdx = string.Empty;
                // Items with data 3 and 7 in display order produce "3,7".
                foreach (ListItem item in this.listBoxSelected.Items)
                {
                    if (selNdx.Length > 0)
                    {
                        selNdx += ",";
                    }
                    selNdx += item.Data().ToString();  // don't use unreliable ListBox.SelectedIndex
                }
                return selNdx;
            }
            else if (this.cboDefects.SelectedIndex > 0)
            {
                string procSel = this.cboDefects.SelectedItem.ToString();
                // Takes the text up to the first space followed by defectsLabel, giving the
                // process name without the label suffix.
                return "[" + procSel.Substring(0, procSel.IndexOf(" " + this.defectsLabel)) + "]";
            }
            return string.Empty;
        }

        /// <summary>
        /// In single-pick mode this returns only the highlighted item, or an empty list if none is
        /// highlighted. Otherwise it returns every selected item in the order shown, which the up
        /// and down buttons control.
        /// </summary>
        public List<string> ComboSelectionDefectNames()
        {
            List<string> procSel = new List<string>();
            if (this.listBoxSelected.SelectionMode == SelectionMode.One)
            {
                if (this.listBoxSelected.SelectedItem == null)
                {
                    return procSel;
                }
                procSel.Add(this.listBoxSelected.SelectedItem.ToString());
                return procSel;
            }
            foreach (ListItem item in this.listBoxSelected.Items)
            {
                procSel.Add(item.ToString());
            }
            return procSel;
        }

        /// <summary>
        /// When true, OK also requires a highlighted item in the selected box, not just a non-empty
        /// box.
        /// </summary>
        public bool ForceSelectItem { get; set; }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty selected box, or no highlight when one is forced, shows a message and keeps
            // the dialog open.
            if (this.listBoxSelected.Items.Count == 0 || (this.ForceSelectItem && this.listBoxSelected.SelectedIndices.Count == 0))
            {
                DRANERELMsg.Show(DRANERELStrings.GetResourceString(Properties.Resources.NoSelection, this.defectsLabel));
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Sends the change to the handler for the current mode, using the flags described on the
        /// class.
        /// </summary>
        private void cboDefects_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.btnUp.Enabled)
            {
                selectedIndexChanged();
            }
            else if (this.listBoxAvailable.Enabled == false)
            {
                singleSelectedIndexChanged();
            }
            else
            {
                // Two-list mode: include all moves every available item across, a process entry
                // replaces the selection with that process's defects, and select specific changes
                // nothing.
                if (this.cboDefects.SelectedIndex == 0)
                {
                    this.sendToSelected(fullAvailableList);
                }
                else if (this.cboDefects.SelectedIndex > 1)
                {
                    /* brute force unhighlight */
                    IEnumerable<ListItem> items = this.listBoxSelected.Items.Cast<ListItem>();
                    this.sendToAvailable(items);

                    string procSel = this.cboDefects.SelectedItem.ToString();
                    string prefix = procSel.Substring(0, procSel.IndexOf(" " + this.defectsLabel));
                    foreach (int defectID in DMSProcess.GetDefectIDsForProcess(this.ado, this.cfg, prefix))
                    {
                        IEnumerable<ListItem> highlighted = fullAvailableList.Where(x => (int)x.Data() == defectID);
                        sendToSelected(highlighted);
                    }
                }
                this.applyAvailableSearchFilter();
            }
        }

        /// <summary>
        /// Multi-select mode: any index above 0 is the process entry, so the selection is replaced
        /// with that process's defect IDs. Index 0 keeps the user's list.
        /// </summary>
        private void selectedIndexChanged()
        {
            // need to send highlighted items to available since we aren't directly navigating between lists
            if (this.cboDefects.SelectedIndex > 0)
            {
                /* brute force unhighlight */
                IEnumerable<ListItem> items = this.listBoxSelected.Items.Cast<ListItem>();
                this.sendToAvailable(items);

                string procSel = this.cboDefects.SelectedItem.ToString();
                string prefix = procSel.Substring(0, procSel.IndexOf(" " + this.defectsLabel));
                foreach (int defectID in DMSProcess.GetDefectIDsForProcess(this.ado, this.cfg, prefix))
                {
                    IEnumerable<ListItem> highlighted = fullAvailableList.Where(x => (int)x.Data() == defectID);
                    sendToSelected(highlighted);
                }
            }
        }

        /// <summary>
        /// Single-pick mode: rebuilds the selected box from the process's defects or from every
        /// defect, then restores the earlier highlight by exact text when that text is still
        /// present.
        /// </summary>
        private void singleSelectedIndexChanged()
        {
            object previousSelection = this.listBoxSelected.SelectedItem;
            
            // cleanup highlighted items
            this.listBoxSelected.Items.Clear();
            if (this.cboDefects.SelectedIndex > 0)
            {
                string procSel = this.cboDefects.SelectedItem.ToString();
                string prefix = procSel.Substring(0, procSel.IndexOf(" " + this.defectsLabel));
                foreach (int defectID in DMSProcess.GetDefectIDsForProcess(this.ado, this.cfg, prefix))
                {
                    IEnumerable<ListItem> highlighted = fullAvailableList.Where(x => (int)x.Data() == defectID);
                    sendToSelected(highlighted);
                }
            }
            else
            {
                this.sendToSelected(fullAvailableList);
            }
            if (previousSelection != null)
            {
                int ndx = this.listBoxSelected.FindStringExact(previousSelection.ToString());
                if (ndx != -1)
                {
                    this.listBoxSelected.SetSelected(ndx, true);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Scans from the top so that a run of highlighted items moves up together. With items 2
        /// and 3 highlighted, item 2 swaps to 1, then item 3 swaps to 2, leaving items 1 and 2
        /// highlighted. A highlighted item at index 0 stays where it is.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < this.listBoxSelected.Items.Count; i++)
            {
                if (this.listBoxSelected.SelectedIndices.Contains(i) && !this.listBoxSelected.SelectedIndices.Contains(i - 1))
                {
                    object upIndex = this.listBoxSelected.Items[i - 1];
                    this.listBoxSelected.Items[i - 1] = this.listBoxSelected.Items[i];
                    this.listBoxSelected.Items[i] = upIndex;
                    this.listBoxSelected.SetSelected(i - 1, true);
                    this.listBoxSelected.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// Mirrors btnUp_Click, scanning from the bottom so that runs of highlighted items move
        /// down as a block.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            for (int i = this.listBoxSelected.Items.Count - 2; i >= 0; i--)
            {
                if (this.listBoxSelected.SelectedIndices.Contains(i) && !this.listBoxSelected.SelectedIndices.Contains(i + 1))
                {
                    object downIndex = this.listBoxSelected.Items[i + 1];
                    this.listBoxSelected.Items[i + 1] = this.listBoxSelected.Items[i];
                    this.listBoxSelected.Items[i] = downIndex;
                    this.listBoxSelected.SetSelected(i + 1, true);
                    this.listBoxSelected.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// The search filter applies to the available box only.
        /// </summary>
        private void txtBoxSearch_TextChanged(object sender, EventArgs e)
        {
            this.applyAvailableSearchFilter();
        }
        
        /// <summary>
        /// Returns a separate list, so the caller can move the items while iterating over them.
        /// </summary>
        private List<ListItem> getHighlightedSelected()
        {
            return this.listBoxSelected.SelectedItems.Cast<ListItem>().ToList();
        }

        private List<ListItem> getHighlightedAvailable()
        {
            return this.listBoxAvailable.SelectedItems.Cast<ListItem>().ToList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The label and title texts are placeholders that the constructors
        /// replace. btnUp starts disabled and hidden, which makes two-list mode the default.
        /// btnCancel doubles as CancelButton, so Esc cancels, and Enter runs the OK checks through
        /// AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectedDefectsDlg));
            this.listBoxAvailable = new System.Windows.Forms.ListBox();
            this.listBoxSelected = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblAll = new System.Windows.Forms.Label();
            this.lblSel = new System.Windows.Forms.Label();
            this.lblSelDfct = new System.Windows.Forms.Label();
            this.cboDefects = new System.Windows.Forms.ComboBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtBoxSearch = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // listBoxAvailable
            // 
            this.listBoxAvailable.FormattingEnabled = true;
            this.listBoxAvailable.HorizontalScrollbar = true;
            this.listBoxAvailable.Location = new System.Drawing.Point(17, 89);
            this.listBoxAvailable.Name = "listBoxAvailable";
            this.listBoxAvailable.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAvailable.Size = new System.Drawing.Size(375, 186);
            this.listBoxAvailable.Sorted = true;
            this.listBoxAvailable.TabIndex = 3;
            this.listBoxAvailable.DoubleClick += new System.EventHandler(this.btnAdd_Click);
            // 
            // listBoxSelected
            // 
            this.listBoxSelected.FormattingEnabled = true;
            this.listBoxSelected.HorizontalScrollbar = true;
            this.listBoxSelected.Location = new System.Drawing.Point(504, 89);
            this.listBoxSelected.Name = "listBoxSelected";
            this.listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSelected.Size = new System.Drawing.Size(375, 186);
            this.listBoxSelected.TabIndex = 8;
            this.listBoxSelected.DoubleClick += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(404, 120);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(87, 28);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "&Add >>";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(404, 170);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(87, 28);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "<< Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(404, 220);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(87, 28);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "&Clear all";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(305, 290);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 28);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(504, 290);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 28);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblAll
            // 
            this.lblAll.AutoSize = true;
            this.lblAll.Location = new System.Drawing.Point(14, 73);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(123, 13);
            this.lblAll.TabIndex = 2;
            this.lblAll.Text = "Available [whatever]";
            // 
            // lblSel
            // 
            this.lblSel.AutoSize = true;
            this.lblSel.Location = new System.Drawing.Point(504, 73);
            this.lblSel.Name = "lblSel";
            this.lblSel.Size = new System.Drawing.Size(121, 13);
            this.lblSel.TabIndex = 7;
            this.lblSel.Text = "Selected [whatever]";
            // 
            // lblSelDfct
            // 
            this.lblSelDfct.AutoSize = true;
            this.lblSelDfct.Location = new System.Drawing.Point(14, 15);
            this.lblSelDfct.Name = "lblSelDfct";
            this.lblSelDfct.Size = new System.Drawing.Size(285, 13);
            this.lblSelDfct.TabIndex = 0;
            this.lblSelDfct.Text = "Select which [defects] to include in your analysis";
            // 
            // cboDefects
            // 
            this.cboDefects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefects.FormattingEnabled = true;
            this.cboDefects.Location = new System.Drawing.Point(17, 31);
            this.cboDefects.Name = "cboDefects";
            this.cboDefects.Size = new System.Drawing.Size(375, 21);
            this.cboDefects.TabIndex = 1;
            this.cboDefects.SelectedIndexChanged += new System.EventHandler(this.cboDefects_SelectedIndexChanged);
            // 
            // btnUp
            // 
            this.btnUp.Enabled = false;
            this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
            this.btnUp.Location = new System.Drawing.Point(657, 281);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(28, 28);
            this.btnUp.TabIndex = 11;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Visible = false;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
            this.btnDown.Location = new System.Drawing.Point(691, 281);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(28, 28);
            this.btnDown.TabIndex = 12;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Visible = false;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(17, 281);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(47, 13);
            this.lblSearch.TabIndex = 13;
            this.lblSearch.Text = "Search";
            // 
            // txtBoxSearch
            // 
            this.txtBoxSearch.Location = new System.Drawing.Point(20, 298);
            this.txtBoxSearch.Name = "txtBoxSearch";
            this.txtBoxSearch.Size = new System.Drawing.Size(192, 20);
            this.txtBoxSearch.TabIndex = 14;
            this.txtBoxSearch.TextChanged += new System.EventHandler(this.txtBoxSearch_TextChanged);
            // 
            // SelectedDefectsDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(894, 331);
            this.Controls.Add(this.txtBoxSearch);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.cboDefects);
            this.Controls.Add(this.lblSelDfct);
            this.Controls.Add(this.lblSel);
            this.Controls.Add(this.lblAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.listBoxSelected);
            this.Controls.Add(this.listBoxAvailable);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectedDefectsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[Title]";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
