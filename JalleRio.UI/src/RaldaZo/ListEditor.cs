/*
 * A dialog for building an ordered priority list from a list of available items. The constructor
 * fills the upper list from tab-separated `lst` lines and the lower list from `preplist` lines.
 * The search box re-filters the upper list from the full `allPN` set without losing the current
 * selection. Add Below copies selected rows to the end of the lower list, asking before adding
 * duplicates. OK turns the lower list back into tab-separated strings, which `getreturnvals`
 * returns. In trace mode each priority row also carries a number and two strings, edited through
 * `CoulmnAdd`, and a collapsed or expanded column layout is kept in the application settings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using JalleRio;

namespace RaldaZo
{
    public partial class ListEditor : Form
    {
        /// <summary>
        /// Every available item, built once in the constructor and in input order; searching
        /// filters from this full set rather than from the rows now shown, so rows hidden by an
        /// earlier search come back when the text changes.
        /// </summary>
        private HSIItem[] allPN;
        /// <summary>
        /// Stays null until OK is clicked, so `getreturnvals` returns null after a cancelled
        /// dialog.
        /// </summary>
        private string[] returnvals;
        /// <summary>
        /// While true, re-selection after a search matches rows by their first column only.
        /// </summary>
        bool spc = true;
        /// <summary>
        /// Fixed at construction; it selects the four-column priority layout, first-column-only
        /// duplicate checks and the four-field output.
        /// </summary>
        private bool doingTrace;
        /// <summary>
        /// Holds the layout the next `expandBtn_Click` applies: true collapses the extra columns,
        /// false expands them; each call flips it.
        /// </summary>
        private bool expandCols;

        public ListEditor(string[] lst, string Text, string secndcol, string[] preplist, bool doingT)
        {
            InitializeComponent();
            doingTrace = doingT;
            lvSelect.Columns[0].Text = Text;
            lvPriority.Columns[0].Text = Text;

            allPN = new HSIItem[lst.Length];
            // Trace mode keeps one column in the available list and gives the priority list four,
            // which `expandBtn_Click`, `lvPriority_MouseUp` and `btnOK_Click` index as 1 to 3.
            if (doingTrace)
            {
                lvSelect.Columns.RemoveAt(1);
                lvPriority.Columns.Add("String 1", 150);
                lvPriority.Columns.Add("String 2", 300);
                expandCols = JalleRio.Properties.Settings.Default.ListEditorCollapsed;
                // Applies the saved layout at start-up: a stored true opens the dialog collapsed,
                // and the flip inside leaves `expandCols` false so the first click expands.
                expandBtn_Click(null, null);
            }
            else
            {
                editBtn.Visible = false;
                expandBtn.Visible = false;
                // Outside trace mode an empty second-column title drops that column from both
                // lists.
                if (secndcol.Length == 0)
                {
                    lvSelect.Columns.RemoveAt(1);
                    lvPriority.Columns.RemoveAt(1);
                }
                else
                {
                    lvSelect.Columns[1].Text = secndcol;
                    lvPriority.Columns[1].Text = secndcol;
                }
            }

            lvSelect.SuspendLayout();
            for (int i = 0; i < lst.Length; i++)
            {
                // Only the first two tab fields are used: "A\tB\tC" gives text A and second cell
                // B, and a line with no tab gets an empty second cell.
                string[] itm = lst[i].Split('\t');
                HSIItem lvi;
                if (itm.Length > 1)
                {
                    lvi = new HSIItem();
                    lvi.Text = itm[0];
                    lvi.SubItems[1].Text = itm[1];
                }
                else
                {
                    lvi = new HSIItem();
                    lvi.Text = itm[0];
                    lvi.SubItems[1].Text = string.Empty;
                }
                lvSelect.Items.Add(lvi, false);
                allPN[i] = lvi;
            }
            lvSelect.ResumeLayout();

            lvPriority.SuspendLayout();
            // Each preset line is padded to four values: text, second field (default "0" in trace
            // mode, otherwise empty) and two strings; "X" in trace mode becomes X, "0", "", "".
            for (int i = 0; i < preplist.Length; i++)
            {
                string[] items = preplist[i].Split('\t');
                List<string> ss = new List<string>();
                ss.Add(items[0]);
                if (items.Length > 1)
                {
                    ss.Add(items[1]);
                }
                else
                {
                    if (doingTrace)
                    {
                        ss.Add("0");
                    }
                    else
                    {
                        ss.Add(String.Empty);
                    }
                }
                if (items.Length > 2)
                {
                    ss.Add(items[2]);
                }
                else
                {
                    ss.Add(String.Empty);
                }
                if (items.Length > 3)
                {
                    ss.Add(items[3]);
                }
                else
                {
                    ss.Add(String.Empty);
                }
                HSIItem lvi = new HSIItem();
                lvi.Text = ss[0];
                // All three padded values are written to subitems 1 to 3, even when fewer columns
                // are shown.
                for (int j = 1; j < ss.Count; j++)
                    lvi.SubItems[j].Text = ss[j];
                lvPriority.Items.Add(lvi, false);
            }
            lvPriority.ResumeLayout();
        }

        /// <summary>
        /// Draws four adjacent one-pixel lines at y 277 to 280, a 4-pixel bar between the button
        /// row and the "Selected" label; pen and graphics are disposed on each paint.
        /// </summary>
        private void ListEditor_Paint(object sender, PaintEventArgs e)
        {
            Pen whitepen = new Pen(Color.Black);
            Graphics G = this.CreateGraphics();
            G.DrawLine(whitepen, 22, 279, 580, 279);
            G.DrawLine(whitepen, 22, 280, 580, 280);
            G.DrawLine(whitepen, 22, 277, 580, 277);
            G.DrawLine(whitepen, 22, 278, 580, 278);
            whitepen.Dispose();
            G.Dispose();
        }

        /// <summary>
        /// New rows are gathered first and appended in one `AddRange` at the end, so the duplicate
        /// check only sees rows that were in the priority list before this click.
        /// </summary>
        private void btnAddBlw_Click(object sender, EventArgs e)
        {
            lvPriority.SuspendLayout();
            List<HSIItem> newItems = new List<HSIItem>();
            foreach (HSIItem item in lvSelect.SelectedItems)
            {
                HSIItem yyy = null;
                foreach (HSIItem xxx in lvPriority.Items)
                {
                    // Outside trace mode a duplicate must match both columns after trimming; in
                    // trace mode matching the first column is enough.
                    if (!doingTrace && xxx.SubItems[0].Text.Trim() == item.SubItems[0].Text.Trim() && xxx.SubItems[1].Text.Trim() == item.SubItems[1].Text.Trim())
                    {
                        yyy = xxx;
                        break;
                    }
                    else if (doingTrace && xxx.SubItems[0].Text.Trim() == item.SubItems[0].Text.Trim())
                    {
                        yyy = xxx;
                        break;
                    }
                }
                if (yyy != null)
                {
                    // A return value of 1 means the first button (Yes) was chosen; the item is
                    // then added again as a second row, and otherwise it is skipped.
                    if (HSIMsg.ShowTwoButton(item.SubItems[0].Text.Trim() + " // " + item.SubItems[1].Text.Trim() + "\r\n\r\n" + JalleRio.Properties.Resources.EditorMessage1, JalleRio.Properties.Resources.Yes, JalleRio.Properties.Resources.No, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == 1)
                    {
                        if (doingTrace)
                        {
                            // Trace-mode copies get "0", "" and "" in subitems 1 to 3, added if
                            // missing, so they fit the four-column layout and `btnOK_Click` can
                            // read subitems 2 and 3.
                            HSIItem hsi = item.Clone();
                            if (hsi.SubItems.Count > 1)
                            {
                                hsi.SubItems[1].Text = "0";
                            }
                            else
                            {
                                hsi.SubItems.Add("0");
                            }
                            if (hsi.SubItems.Count > 2)
                            {
                                hsi.SubItems[2].Text = "";
                            }
                            else
                            {
                                hsi.SubItems.Add("");
                            }
                            if (hsi.SubItems.Count > 3)
                            {
                                hsi.SubItems[3].Text = "";
                            }
                            else
                            {
                                hsi.SubItems.Add("");
                            }
                            newItems.Add(hsi);
                        }
                        else
                        {
                            HSIItem hsi = item.Clone();
                            newItems.Add(hsi);
                        }
                    }
                }
                else
                {
                    if (doingTrace)
                    {
                        HSIItem hsi = item.Clone();
                        if (hsi.SubItems.Count > 1)
                        {
                            hsi.SubItems[1].Text = "0";
                        }
                        else
                        {
                            hsi.SubItems.Add("0");
                        }
                        if (hsi.SubItems.Count > 2)
                        {
                            hsi.SubItems[2].Text = "";
                        }
                        else
                        {
                            hsi.SubItems.Add("");
                        }
                        if (hsi.SubItems.Count > 3)
                        {
                            hsi.SubItems[3].Text = "";
                        }
                        else
                        {
                            hsi.SubItems.Add("");
                        }
                        newItems.Add(hsi);
                    }
                    else
                    {
                        HSIItem hsi = item.Clone();
                        newItems.Add(hsi);
                    }
                }
            }
            lvPriority.Items.AddRange(newItems.ToArray());
            lvPriority.ResumeLayout();
            lvPriority.Invalidate();
        }

        /// <summary>
        /// Selects every row now shown, which after a search is only the filtered rows.
        /// </summary>
        private void btnSlctAll_Click(object sender, EventArgs e)
        {
            lvSelect.Items.SelectAll();
            lvSelect.Focus();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            ArrayList selected = lvPriority.SelectedItems; //take a list of selected items
            int selectedCount = selected.Count; //get the count
            lvPriority.SuspendLayout();
            // Each selected row is removed by reference, working from the end of the selection
            // list.
            for (int i = selectedCount - 1; i >= 0; i--) //loop thru the arraylist, and remove selected items
                lvPriority.Items.Remove((HSIItem)selected[i]);
            lvPriority.ResumeLayout();
            lvPriority.Invalidate();
        }

        /// <summary>
        /// Only the priority list is emptied; the available list and `allPN` are unchanged.
        /// </summary>
        private void btnClrLst_Click(object sender, EventArgs e)
        {
            lvPriority.SuspendLayout();
            lvPriority.Items.Clear();
            lvPriority.ResumeLayout();
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Skips filtering while `allPN` has not been built.
            if (allPN != null)
            {
                searchPN(lvSelect, allPN, txtSearch.Text);
            }
        }

        /// <summary>
        /// Clones the current selection, rebuilds the list from `Main.SearchFilter` over all items
        /// with the trimmed text, then reselects each saved item by an exact, case-sensitive match.
        /// </summary>
        private void searchPN(HSIListView lv, HSIItem[] allItems, string srchText)
        {
            lvSelect.SuspendLayout();

            //save selected to newList< HSIItem >
            List<HSIItem> newItem = new List<HSIItem>();
            foreach (HSIItem selItm in lv.SelectedItems)
            {
                HSIItem selItm1 = selItm.Clone();
                newItem.Add(selItm1);
            }

            lv.Items.Clear();
            lv.SelectedIndices.Clear();
            if (allItems != null)
            {
                HSIItem[] allFltrd = Main.SearchFilter(allItems, srchText.Trim());
                lv.Items.AddRange(allFltrd);
            }

            //apply selection
            foreach (HSIItem nItm in newItem)
            {
                int idx = -1;

                // With `spc` set, or only one column shown, the match uses the text alone;
                // otherwise the second column must match too.
                if (spc || lv.Columns.Count < 2)
                {
                    idx = Main.FindStringExactCaseSensitive(lv, 0, nItm.Text);
                }
                else
                {
                    idx = Main.FindStringExactCaseSensitive(lv, 0, nItm.Text, 1, nItm.SubItems[1].Text);
                }
                // A selected item the filter removed is appended again, so typing never drops a
                // selection; the second lookup returns the index of that appended row.
                if (idx == -1)
                {
                    lv.Items.Add(nItm, false);
                    if (spc || lv.Columns.Count < 2)
                    {
                        idx = Main.FindStringExactCaseSensitive(lv, 0, nItm.Text);
                    }
                    else
                    {
                        idx = Main.FindStringExactCaseSensitive(lv, 0, nItm.Text, 1, nItm.SubItems[1].Text);
                    }
                }
                if (idx > -1)
                {
                    lv.Items[idx].Selected = true;
                }
            }

            lvSelect.ResumeLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Builds one string per priority row in display order; a trace row X, 5, a, b gives
            // "X\t5\ta\tb", the same layout the constructor reads from `preplist`.
            returnvals = new string[lvPriority.Items.Count];

            for (int i = 0; i < lvPriority.Items.Count; i++)
            {
                returnvals[i] = lvPriority.Items[i].Text;
                if (lvPriority.Columns.Count > 1)
                {
                    returnvals[i] += "\t" + lvPriority.Items[i].SubItems[1].Text;
                }
                if (doingTrace)
                {
                    returnvals[i] += "\t" + lvPriority.Items[i].SubItems[2].Text + "\t" + lvPriority.Items[i].SubItems[3].Text;
                }
            }
        }

        /// <summary>
        /// Returns the list built by OK, or null if OK was never clicked.
        /// </summary>
        public string[] getreturnvals()
        {
            return returnvals;
        }

        private void btnExpColl_Click(object sender, EventArgs e)
        {
            // The Edit button reuses the right-click handler by passing a fabricated right-button
            // event.
            MouseEventArgs e1 = new MouseEventArgs(MouseButtons.Right, 0, 0, 0, 0);
            lvPriority_MouseUp(sender, e1);
        }

        /// <summary>
        /// In trace mode a right-click opens `CoulmnAdd` seeded from the first selected row; on OK
        /// the same number and two strings are written to every selected row, and with no selection
        /// it returns without moving focus.
        /// </summary>
        private void lvPriority_MouseUp(object sender, MouseEventArgs e)
        {
            if (doingTrace)
            {
                switch (e.Button)
                {
                    case MouseButtons.Right:
                        ArrayList selected = lvPriority.SelectedItems;
                        if (selected.Count == 0)
                        {
                            return;
                        }
                        HSIItem sss = (HSIItem)selected[0];
                        CoulmnAdd c = new CoulmnAdd(sss.SubItems[1].Text, sss.SubItems[2].Text, sss.SubItems[3].Text);
                        if (c.ShowDialog() == DialogResult.OK)
                        {
                            foreach (HSIItem hh in selected)
                            {
                                hh.SubItems[1].Text = c.num();
                                hh.SubItems[2].Text = c.str1();
                                hh.SubItems[3].Text = c.str2();
                            }
                        }
                        break;
                    default:
                        break;
                }
                lvPriority.Focus();
            }
        }

        /// <summary>
        /// A double-click acts like Add Below on the current selection.
        /// </summary>
        private void lvSelect_DoubleClick(object sender, EventArgs e)
        {
            btnAddBlw_Click(sender, e);
        }

        /// <summary>
        /// A double-click removes the selected priority rows.
        /// </summary>
        private void lvPriority_DoubleClick(object sender, EventArgs e)
        {
            btnRemove_Click(sender, e);
        }

        private void expandBtn_Click(object sender, EventArgs e)
        {
            if (doingTrace)
            {
                // The value is saved before it flips, so the setting records the layout applied
                // now and the constructor restores it next time.
                JalleRio.Properties.Settings.Default.ListEditorCollapsed = expandCols;
                JalleRio.Properties.Settings.Default.Save();


                // The resource holds two '|'-separated button labels: index 0 is shown while
                // collapsed, index 1 while expanded.
                string[] tts = JalleRio.Properties.Resources.ListEditorExpandCollapse.Split('|');

                if (expandCols)
                {
                    // Collapsing sets columns 1 to 3 to width 0 and hides Edit, because the values
                    // it edits are no longer visible.
                    lvPriority.Columns[0].Width = 405;
                    lvPriority.Columns[1].Width = 0;
                    lvPriority.Columns[2].Width = 0;
                    lvPriority.Columns[3].Width = 0;
                    expandBtn.Text = tts[0];
                    editBtn.Visible = false;
                }
                else
                {
                    // Expanding narrows the first column from 405 to 375 to make room for three
                    // 70-pixel columns, and shows Edit.
                    lvPriority.Columns[0].Width = 375;
                    lvPriority.Columns[1].Width = 70;
                    lvPriority.Columns[2].Width = 70;
                    lvPriority.Columns[3].Width = 70;
                    expandBtn.Text = tts[1];
                    editBtn.Visible = true;
                }
                expandCols = !expandCols;
            }
        }
    }
}
