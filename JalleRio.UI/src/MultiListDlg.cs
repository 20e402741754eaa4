/*
 * Lets the user move items between an available list (lstAll) and a chosen list (lstSel),
 * optionally creating, renaming, reordering, searching and sorting them, then hands the chosen
 * list back to the caller. Every constructor goes through initializeDialog, which fills both boxes
 * and keeps allItems as a private master copy of the available items. Items are matched between
 * the boxes by their display text: removeFromAll drops rows from lstAll by text, and returnToAll
 * puts a row back, using allItems to find its place. New and renamed entries are recorded in
 * newItems and changedItems, which the caller reads through NewItems and ChangedItems after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Select items from a list and add them to a selected list.
    /// </summary>
    public partial class MultiListDlg : Form
    {
        /// <summary>
        /// Takes the window handle as an int, so callers convert Handle with ToInt32; here it is
        /// only sent LB_SETTABSTOPS.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int wMsg, int wParam, ref int lParam);
        private const int LB_SETTABSTOPS = 0x192;  // Use for tabbed viewings
        /// <summary>
        /// When true, the items passed in as already selected are taken out of the available box at
        /// start-up, though they stay in allItems.
        /// </summary>
        private bool removeSel = false;
        private bool allowNoSelection = false;
        private string itemDescription = string.Empty;
        /// <summary>
        /// Name handed to PrintDefectsDlg; it is set only by the constructor that takes procName.
        /// </summary>
        private string proc = string.Empty;
        /// <summary>
        /// Master copy of every available item, including ones added with New; nothing is removed
        /// from it, so Clear all, the search and returnToAll rebuild or place lstAll rows from it.
        /// </summary>
        private List<ListItem> allItems = new List<ListItem>();
        /// <summary>
        /// Items created with New in this session, each carrying the negative key assigned in
        /// btnNew_Click.
        /// </summary>
        private List<ListItem> newItems = new List<ListItem>();
        /// <summary>
        /// Rename records for items not created in this session, keyed by the item's original Data;
        /// renaming the same item again replaces its earlier record.
        /// </summary>
        private List<ListItem> changedItems = new List<ListItem>();

        /// <summary>
        /// Select items from a list and add them to a selected list
        /// </summary>
        /// <param name="dialogTitle">Title of dialog box</param>
        /// <param name="itemDesc">Description of available/selected items (e.g. inspector)</param>
        /// <param name="allowOrder">Allow ordering/reordering of selected list</param>
        /// <param name="allowNew">Allow a new entry to the available list</param>
        /// <param name="allowEdit">Allow edit of an existing entry to the available list</param>
        /// <param name="allowSearch">Allow searching the available list</param>
        /// <param name="all">List of available items</param>
        /// <param name="selected">List of selected items</param>
        public MultiListDlg(string dialogTitle, string itemDesc, bool allowOrder, bool allowNew, bool allowEdit, bool allowSearch, List<ListItem> all, List<ListItem> selected)
        {
            // Defaults: preselected items stay in the available box, the available box is sorted,
            // and OK is allowed with nothing selected.
            initializeDialog(dialogTitle, itemDesc, allowOrder, allowNew, allowEdit, allowSearch, all, selected, false, true, true);
        }

        /// <summary>
        /// Select items from a list and add them to a selected list
        /// </summary>
        /// <param name="dialogTitle">Title of dialog box</param>
        /// <param name="itemDesc">Description of available/selected items (e.g. inspector)</param>
        /// <param name="allowOrder">Allow ordering/reordering of selected list</param>
        /// <param name="allowNew">Allow a new entry to the available list</param>
        /// <param name="allowEdit">Allow edit of an existing entry to the available list</param>
        /// <param name="allowSearch">Allow searching the available list</param>
        /// <param name="all">List of available items</param>
        /// <param name="selected">List of selected items</param>
        /// <param name="removeSelected">Remove entries that are selected from the available list</param>
        /// <param name="sortAvail">Sort the available list</param>
        /// <param name="allowNoSel">Allow a blank list of selected items (OK when none shown)</param>
        public MultiListDlg(string dialogTitle, string itemDesc, bool allowOrder, bool allowNew, bool allowEdit, bool allowSearch, List<ListItem> all, List<ListItem> selected, bool removeSelected, bool sortAvail, bool allowNoSel)
        {
            // The caller decides whether preselected items leave the available box, whether that
            // box is sorted and whether an empty selection may be accepted.
            initializeDialog(dialogTitle, itemDesc, allowOrder, allowNew, allowEdit, allowSearch, all, selected, removeSelected, sortAvail, allowNoSel);
        }

        /// <summary>
        /// Same as the previous overload, plus an optional Send to button.
        /// </summary>
        public MultiListDlg(string dialogTitle, string itemDesc, bool allowOrder, bool allowNew, bool allowEdit, bool allowSearch, List<ListItem> all, List<ListItem> selected, bool removeSelected, bool sortAvail, bool allowNoSel, string procName)
        {
            initializeDialog(dialogTitle, itemDesc, allowOrder, allowNew, allowEdit, allowSearch, all, selected, removeSelected, sortAvail, allowNoSel);
            // The button appears only when a procedure name is given and the SendTo item reports
            // visible; otherwise proc stays empty and the button stays hidden.
            if (!procName.IsNullOrWhiteSpace())
            {
                if (Main.HIL().Visible(HILType.SendTo)) // allow Send to...
                {
                    this.proc = procName;
                    btnPrint.Visible = true;
                }
            }
        }

        private void initializeDialog(string dialogTitle, string itemDesc, bool allowOrder, bool allowNew, bool allowEdit, bool allowSearch, List<ListItem> all, List<ListItem> selected, bool removeSelected, bool sortAvail, bool allowNoSel)
        {
            // Must come first, since it creates every control the following lines configure.
            InitializeComponent();
            if (allowNew & allowEdit)
            {
                // create tabs in ListBox for situations where you view Name, tab, Value in your list
                int[] tabStops = new int[] { 120, 240 };
                // LB_SETTABSTOPS takes the count in wParam and the first array element by
                // reference, so both boxes get stops at 120 and 240 dialog units for
                // "name<tab>value" rows such as those built by New and Edit.
                int r = SendMessage(lstAll.Handle.ToInt32(), LB_SETTABSTOPS, tabStops.Length, ref tabStops[0]);
                r = SendMessage(lstSel.Handle.ToInt32(), LB_SETTABSTOPS, tabStops.Length, ref tabStops[0]);
            }
            this.Text = dialogTitle;
            itemDescription = itemDesc;
            removeSel = removeSelected;
            // Overrides the designer's Sorted setting; when false, lstAll keeps the order of the
            // all list and returnToAll has to work out where a returned item goes.
            lstAll.Sorted = sortAvail;
            lblAll.Text = DRANERELStrings.GetResourceString(Resources.Available, itemDescription);
            lblSel.Text = DRANERELStrings.GetResourceString(Resources.Selected, itemDescription);
            // Without ordering, the selected box keeps itself sorted and the buttons that insert
            // at a position, move rows or sort are hidden.
            if (!allowOrder)
            {
                lstSel.Sorted = true;
                btnInsert.Visible = false;
                btnUp.Visible = false;
                btnSort.Visible = false;
                btnDown.Visible = false;
            }
            btnNew.Visible = allowNew;
            btnEdit.Visible = allowEdit;
            foreach (ListItem item in all)
            {
                // The box shows the caller's objects while allItems gets separate copies built
                // from text and Data, so changing one object's text does not change the other.
                lstAll.Items.Add(item);
                allItems.Add(new ListItem(item.ToString(), item.Data()));
            }
            lblSearch.Visible = allowSearch;
            txtStatSearch.Visible = allowSearch;
            List<string> remove = new List<string>();
            foreach (ListItem item in selected)
            {
                lstSel.Items.Add(item);
                // Texts are collected first and removed in one pass so removeFromAll restores the
                // selection once.
                if (removeSel) remove.Add(item.ToString());
            }
            if (remove.Count > 0) removeFromAll(remove);
            allowNoSelection = allowNoSel;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Returns to a state with nothing chosen: every allItems entry, including previously
            // removed and newly created ones, goes back into the available box as a fresh copy.
            lstSel.Items.Clear();
            lstAll.Items.Clear();
            foreach (ListItem item in allItems)
            {
                // Make a copy of the items in the list to populate the "all" list.
                lstAll.Items.Add(new ListItem(item.ToString(), item.Data()));
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Remembers the first selected row so the selection lands near the same spot after
            // removal.
            int selectedIndex = -1;
            if (lstSel.SelectedIndices.Count > 0) selectedIndex = lstSel.SelectedIndices[0];
            // Each Remove also drops the row from SelectedItems, so element 0 is taken until none
            // is left; the row is returned to lstAll before it leaves lstSel.
            while (lstSel.SelectedItems.Count > 0)  
            {
                returnToAll((ListItem)lstSel.SelectedItems[0]);
                lstSel.Items.Remove(lstSel.SelectedItems[0]);
            }
            lstSel.Focus();
            // Clamping example: with five rows and rows 3 and 4 removed, selectedIndex 3 exceeds
            // the new last index 2, so row 2 is selected; with rows 2 and 3 removed, row 2 is
            // kept.
            if (lstSel.Items.Count > 0 && selectedIndex > -1)
            {
                if (selectedIndex > lstSel.Items.Count - 1)
                    lstSel.SelectedIndex = lstSel.Items.Count - 1;
                else
                    lstSel.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Also runs on a double-click in the available box; the same objects move to lstSel,
        /// appended at the end or placed by sort when lstSel is sorted.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            List<string> remove = new List<string>();
            foreach (object item in lstAll.SelectedItems)
            {
                lstSel.Items.Add(item);
                remove.Add(item.ToString());
            }
            if (remove.Count > 0) removeFromAll(remove);
            lstAll.Focus();
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Inserts before the first selected row of lstSel, or at the end when none is
            // selected.
            int pos = lstSel.Items.Count;
            if (lstSel.SelectedItems.Count > 0) pos = lstSel.SelectedIndices[0];
            List<string> remove = new List<string>();
            foreach (object item in lstAll.SelectedItems)
            {
                lstSel.Items.Insert(pos, item);
                remove.Add(item.ToString());
                // Keeps the chosen items in their lstAll order: with pos 2 and items A and B
                // selected, A goes to 2 and B to 3.
                pos++;
            }
            if (remove.Count > 0) removeFromAll(remove);
            lstAll.Focus();
        }

        /// <summary>
        /// Removes from lstAll the first row whose text equals each given string, then reselects
        /// near the old spot.
        /// </summary>
        private void removeFromAll(List<string> remove)
        {
            int selectedIndex = -1;
            if (lstAll.SelectedIndices.Count > 0) selectedIndex = lstAll.SelectedIndices[0];
            List<int> where = new List<int>();
            foreach (string r in remove)
                for (int i = 0; i < lstAll.Items.Count; i++)
                    if (lstAll.Items[i].ToString() == r)
                    {
                        // An index already collected is skipped so the same row is never removed
                        // twice.
                        if (!where.Contains(i)) where.Add(i);
                        break;      // at most one should ever be found
                    }
            where.Sort();
            // Deleting from the highest index down keeps the remaining indices valid; removing row
            // 1 before row 4 would shift row 4 to 3.
            for (int i = where.Count - 1; i >= 0; i--)
            {
                lstAll.Items.RemoveAt(where[i]);
            }
            // Every row is deselected, then one row at the old first-selected index, clamped to
            // the new last row, is selected.
            if (lstAll.Items.Count > 0 && selectedIndex > -1)
            {
                for (int i = 0; i < lstAll.Items.Count; i++)
                {
                    lstAll.SetSelected(i, false);
                }
                if (selectedIndex > lstAll.Items.Count - 1)
                    lstAll.SelectedIndex = lstAll.Items.Count - 1;
                else
                    lstAll.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Puts an item leaving lstSel back into the available box as a new ListItem with the same
        /// text and Data.
        /// </summary>
        private void returnToAll(ListItem item)
        {
            string itemStr = item.ToString();
            // A sorted box places the new row itself.
            if (lstAll.Sorted)
            {
                lstAll.Items.Add(new ListItem(itemStr, item.Data()));
            }
            else
            {
                // pos walks lstAll alongside allItems. It advances past an allItems entry only
                // when the row at pos matches that entry, so the new row lands just before
                // the first row that follows the item in allItems order.
                int pos = 0;
                // If no allItems entry has the item's text, the loop ends without adding anything
                // back.
                for (int i = 0; i < allItems.Count; i++)
                {
                    if (string.Compare(allItems[i].ToString(), itemStr) == 0) // item in all list, position it or insert where it belongs
                    {
                        lstAll.Items.Insert(pos, new ListItem(itemStr, item.Data()));
                        break;
                    }
                    if (pos < lstAll.Items.Count && string.Compare(lstAll.Items[pos].ToString(), allItems[i].ToString()) == 0)
                        pos++;
                }
            }
        }
        
        /// <summary>
        /// Creates an available item from a name and value entered in InputBox2Dlg; a blank value
        /// becomes "0".
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            InputBox2Dlg ib = new InputBox2Dlg(Main.Config().GetStr(CfgItem.DefNamePrompt), "", CfgStr.cost, "",
                DRANERELStrings.GetResourceString(Resources.NewItem, itemDescription), true);
            if (ib.ShowDialog() == DialogResult.OK)
            {
                string name = ib.NewValue();
                string value = ib.NewCost();
                if (value.Trim().Length == 0)
                    value = "0";
                // The new key is one below the smallest existing key and never above -1: keys 5,
                // -1 and -3 give -4, while only positive keys give -1. Each Data must convert to
                // an int.
                int key = 0;
                foreach (ListItem mem in allItems)
                {
                    int k = Convert.ToInt32(mem.Data().ToString());
                    if (k < key) key = k;
                    // check for already in use
                    string[] check = mem.ToString().Split('\t');
                    // Duplicates are found by the exact, case-sensitive name before the tab; a
                    // clash shows a message and nothing is added.
                    if (check[0] == name)                        
                    {
                        DRANERELMsg.Show(DRANERELStrings.GetResourceString(StdStr.DefectDupName, name));
                        return;
                    }
                }
                lstAll.ClearSelected();
                key--;
                ListItem item = new ListItem(name + '\t' + value, key);
                // Add returns the new row's index, also in a sorted box, so the new row becomes
                // the only selection.
                lstAll.SelectedIndex = lstAll.Items.Add(item);        // new order
                // Separate copies go to allItems and newItems, so btnEdit_Click updates each list
                // on its own.
                allItems.Add(new ListItem(name + '\t' + value, key));
                newItems.Add(new ListItem(name + '\t' + value, key));
            }
        }

        /// <summary>
        /// Renames or revalues the first selected available item, then brings allItems, lstSel,
        /// changedItems and newItems in line by matching the old text or key.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lstAll.SelectedItems.Count > 0)
            {
                ListItem sel = (ListItem)lstAll.SelectedItems[0];
                string oldLbStr = sel.ToString();
                string oldV = sel.Data().ToString();
                // The text must contain a tab; parts[0] is the name and parts[1] the value.
                string[] parts = oldLbStr.Split('\t');
                InputBox2Dlg ib = new InputBox2Dlg(Main.Config().GetStr(CfgItem.DefNamePrompt), parts[0], CfgStr.cost, 
                    parts[1], DRANERELStrings.GetResourceString(Resources.EditItem, itemDescription), true);
                // Nothing happens unless OK was pressed and the name or the value differs.
                if (ib.ShowDialog() == DialogResult.OK && (ib.NewValue() != parts[0] || ib.NewCost() != parts[1]))
                {
                    string newName = ib.NewValue();
                    string newVal = ib.NewCost();
                    if (newVal.Trim().Length == 0)
                        newVal = "0";
                    // With old name "bolt", a new name "Bolt" skips the loop, while "nut" is
                    // refused if any allItems name is exactly "nut".
                    if (parts[0].ToLower() != newName.ToLower()) // only change allItems list and check for dup if letters changed
                    {
                        foreach (ListItem mem in allItems)
                        {
                            // check for already in use
                            string[] check = mem.ToString().Split('\t');
                            if (check[0] == newName)
                            {
                                DRANERELMsg.Show(DRANERELStrings.GetResourceString(StdStr.DefectDupName, newName));
                                return;
                            }
                        }
                    }
                    // Any name change, even of case only, needs confirmation and continues only on
                    // choice 1; a value-only change goes straight on.
                    if (parts[0] != newName)
                        if (DRANERELMsg.ShowTwoButton(DRANERELStrings.GetResourceString(StdStr.ChangeDefectBSM, parts[0], newName), Resources.Yes, Resources.No, 
                                MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != 1)
                            return;
                    // The object is changed in place, so the box is made to redraw instead of
                    // re-adding the row.
                    sel.SetText(newName + '\t' + newVal);
                    redisplayList(lstAll);
                    foreach (ListItem mem in allItems)
                    {
                        // allItems and lstSel hold separate objects, so each is found by the old
                        // text and updated.
                        if (mem.ToString() == oldLbStr)
                        {
                            mem.SetText(newName + '\t' + newVal);
                            break;
                        }
                    }
                    ListItem selected = null;
                    foreach (ListItem mem in lstSel.Items)
                    {
                        if (mem.ToString() == oldLbStr)
                        {
                            selected = mem;
                            break;
                        }
                    }
                    if (selected != null)
                    {
                        selected.SetText(newName + '\t' + newVal);
                        redisplayList(lstSel);
                    }
                    // Drops an earlier rename record for this item so only the latest text is
                    // reported.
                    ListItem oldChange = null;
                    foreach (ListItem mem in changedItems)
                    {
                        if (mem.ToString() == oldLbStr)
                        {
                            oldChange = mem;
                            break;
                        }
                    }
                    if (oldChange != null)
                    {
                        changedItems.Remove(oldChange);
                    }
                    bool newDefect = true;
                    // An item created this session is matched by key and updated inside newItems;
                    // otherwise the rename is recorded in changedItems under the original key.
                    foreach (ListItem item in newItems)
                    {
                        string v = item.Data().ToString();
                        if (oldV == v)
                        {
                            item.SetText(newName + '\t' + newVal);
                            newDefect = false;
                        }
                    }
                    if (newDefect)
                        changedItems.Add(new ListItem(newName + '\t' + newVal, sel.Data()));
                }
            }
        }

        /// <summary>
        /// SetText changes an item without the box noticing; switching DisplayMember away and back
        /// makes it re-read every row's text.
        /// </summary>
        private void redisplayList(ListBox lst)
        {
            lst.DisplayMember = " ";
            lst.DisplayMember = ""; // force refresh
        }

        /// <summary>
        /// Moves each selected row up past an unselected neighbour; walking upward lets a selected
        /// block move as one. Rows 1 and 2 selected end at 0 and 1, while with rows 0 and 1
        /// selected row 1 stays because row 0 is selected.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < lstSel.Items.Count; i++)      // first item can't move any higher
            {
                if (lstSel.SelectedIndices.Contains(i) && !lstSel.SelectedIndices.Contains(i - 1))
                {
                    object temp = lstSel.Items[i - 1];
                    lstSel.Items[i - 1] = lstSel.Items[i];
                    lstSel.Items[i] = temp;
                    lstSel.SetSelected(i - 1, true);
                    lstSel.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// Mirror of btnUp_Click, walking from the bottom so a selected block moves down together
        /// and a block already at the end stays.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            for (int i = lstSel.Items.Count - 2; i >= 0; i--)      // last item can't move any lower
            {
                if (lstSel.SelectedIndices.Contains(i) && !lstSel.SelectedIndices.Contains(i + 1))
                {         
                    object temp = lstSel.Items[i + 1];
                    lstSel.Items[i + 1] = lstSel.Items[i];
                    lstSel.Items[i] = temp;
                    lstSel.SetSelected(i + 1, true);
                    lstSel.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// Returns a new list holding the same ListItem objects as lstSel, in displayed order.
        /// </summary>
        public List<ListItem> SelectedItems()
        {
            List<ListItem> result = new List<ListItem>();
            foreach (ListItem item in lstSel.Items)
                result.Add(item);
            return result;
        }

        private void txtStatSearch_TextChanged(object sender, EventArgs e)
        {
            searchStat(txtStatSearch.Text);
        }

        /// <summary>
        /// Rebuilds the available box from allItems filtered by the search text, leaving out
        /// anything already in lstSel, while keeping the user's current selection.
        /// </summary>
        private void searchStat(string srchText)
        {
            // Copies are taken because Clear discards the rows.
            List<ListItem> selectedItems = new List<ListItem>();
            foreach (ListItem item in lstAll.SelectedItems)
            {
                selectedItems.Add(new ListItem(item.ToString(), item.Data()));
            }
            lstAll.Items.Clear();

            if (allItems != null)
            {
                // filter out all of the selected items
                List<ListItem> items = new List<ListItem>();
                foreach (ListItem item in allItems.ToArray())
                {
                    if (!(lstSel.Items.Cast<ListItem>().Select(x => x.ToString()).Contains(item.ToString())))
                        items.Add(item);
                }

                // Main.SearchFilter receives the trimmed text.
                lstAll.Items.AddRange(Main.SearchFilter(items, srchText.Trim()));
            }

            // Rows the user had selected come back even if the filter dropped them, and are
            // reselected by exact case-sensitive text.
            foreach (ListItem item in selectedItems)
            {
                if (WinFunctions.FindStringExactCaseSensitive(lstAll, item.ToString()) == -1)
                {
                    lstAll.Items.Add(new ListItem(item.ToString(), item.Data()));
                }
                lstAll.SetSelected(WinFunctions.FindStringExactCaseSensitive(lstAll, item.ToString()), true);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty chosen list is refused unless the caller allowed it; Cancel and Escape
            // close through the designer's DialogResult.Cancel instead.
            if (allowNoSelection || (lstSel.Items.Count > 0))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                DRANERELMsg.Show(Resources.PleaseSelectItem);
            }
        }

        /// <summary>
        /// Returns the dialog's own list, not a copy, as NewItems does too.
        /// </summary>
        public List<ListItem> ChangedItems()
        {
            return changedItems;
        }

        public List<ListItem> NewItems()
        {
            return newItems;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The chosen items go to PrintDefectsDlg with proc only when the SendTo check passes.
            if (HILWin.Passed(HILType.SendTo)) // allow Send to...
            {
                List<ListItem> selectedItems = lstSel.Items.Cast<ListItem>().ToList();
                PrintDefectsDlg dlg = new PrintDefectsDlg(proc, selectedItems);
                dlg.ShowDialog();
            }
            // have to use DialogResult.None because DialogResult.Cancel would back out any modifications
            this.DialogResult = DialogResult.None;
        }

        private void btnSort_Click(object sender, EventArgs e)
        {
            // OrderBy is stable and uses the default string comparer on the display text; rows are
            // re-added in that order.
            List<ListItem> selectedItems = lstSel.Items.Cast<ListItem>().OrderBy(item => item.ToString()).ToList();
            lstSel.Items.Clear();
            foreach (ListItem item in selectedItems)
            {
                lstSel.Items.Add(item);
            }
        }
    }
}
