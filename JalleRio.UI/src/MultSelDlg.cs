/*
 * Copies rows from a DataGridView, a ListView, an HSIListView or a file-name/date dictionary into
 * one multi-select list. Each copied item gets a Tag holding its source position, so the caller
 * can read back chosen indexes, texts or items after the dialog closes. Every constructor runs
 * InitializeComponent first, then fills lvX between BeginUpdate and EndUpdate, gives the list any
 * space the option group does not use, and calls setFormWidth last. The confirmDelete flag, set by
 * the constructors and cleared by the Close button, decides whether FormClosing asks the user to
 * confirm before the dialog closes with a selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class MultSelDlg : Form
    {
        /// <summary>
        /// Only visible grid columns are copied, and each item's Tag is its grid row index, so
        /// SelectedItems returns grid row numbers.
        /// </summary>
        public MultSelDlg(DataGridView grid, string winCaption, string lstCaption, string btnCaption, bool dashMsg = false)
        {
            InitializeComponent();
            dashMessage = dashMsg;
            if (winCaption != null)
            {
                this.Text = winCaption;
            }
            if (lstCaption != null)
            {
                lblSel.Text = lstCaption;
            }
            if (btnCaption != null)
            {
                btnOK.Text = btnCaption;
            }
            lvX.BeginUpdate();
            for (int col = 0; col < grid.Columns.Count; col++)
            {
                if (grid.Columns[col].Visible)
                {
                    HSIColumn column = new HSIColumn(grid.Columns[col].HeaderText);
                    column.Width = grid.Columns[col].Width;
                    lvX.Columns.Add(column);
                }
            }
            for (int row = 0; row < grid.Rows.Count; row++)
            {
                HSIItem item = new HSIItem();
                int subIndex = 0;
                // The first visible cell becomes the item text. Later cells fill sub-items only
                // for visible columns.
                for (int cell = 0; cell < grid.Rows[row].Cells.Count; cell++)
                {
                    if (grid.Columns[cell].Visible)
                    {
                        if (subIndex == 0)
                        {
                            item.Text = grid.Rows[row].Cells[cell].FormattedValue.ToString();
                        }
                        else
                        {
                            item.SubItems[subIndex].Text = grid.Rows[row].Cells[cell].FormattedValue.ToString();
                        }
                        subIndex++;
                    }
                }
                item.Tag = row;
                lvX.Items.Add(item, false);
            }
            lvX.EndUpdate();
            // A caption that is exactly the Edit resource plus "..." turns off the closing prompt.
            // Any other caption, including null (the button keeps "OK"), leaves the prompt on.
            if (btnCaption == Properties.Resources.Edit + "...")
            {
                confirmDelete = false;
            }
            else
            {
                confirmDelete = true;
            }
            // The option group is never used here, so the list takes its height: with the designer
            // sizes, 266 + 81 = 347.
            grpOptions.Visible = false;
            lvX.Height += grpOptions.Height;
            setFormWidth();
        }

        /// <summary>
        /// Fits the client width to the columns. The width is twice the list's left margin, plus
        /// 30, plus the sum of the column widths. The form is widened to the last visible button
        /// when the columns are narrower than that button, shrunk when the columns fit, and
        /// otherwise left as it is. Example: margin 14 and columns 350, 123 and 176 give 707, which
        /// is wider than btnClose's right edge 587 + 14 = 601. If the client width is 1003, it
        /// becomes 707.
        /// </summary>
        private void setFormWidth()
        {
            Button lastButton;
            // findStdsWithNoData must be set before this runs so that the visible clipboard
            // button, whose right edge is 740, stays inside the form.
            if (findStdsWithNoData)
            {
                lastButton = btnSendToClipBoard;
            }
            else
            {
                lastButton = btnClose;
            }
            int width = lvX.Left * 2 + 30;
            for (int col = 0; col < lvX.Columns.Count; col++)
            {
                width += lvX.Columns[col].Width;
            }
            if (width < lastButton.Right + lvX.Left)
            {
                ClientSize = new Size(lastButton.Right + lvX.Left, ClientSize.Height);
            }
            else if (width < ClientSize.Width)
            {
                ClientSize = new Size(width, ClientSize.Height);
            }
        }

        /// <summary>
        /// Passes no options and no print type, so the list grows down over the whole option area.
        /// </summary>
        public MultSelDlg(ListView lv, string winCaption, string lstCaption, string btnCaption)
        {
            InitializeComponent();
            initFromListView(lv, winCaption, lstCaption, btnCaption, null, null, null);
        }

        public MultSelDlg(HSIListView lv, string winCaption, string lstCaption, string btnCaption, List<string> options, string optCaption, bool findStdsWithNoData = false)
        {
            InitializeComponent();
            // The field is set before initFromHSIListView so that setFormWidth counts the
            // clipboard button.
            if (findStdsWithNoData)
            {
                this.findStdsWithNoData = findStdsWithNoData;
                btnSendToClipBoard.Visible = true;
            }
            initFromHSIListView(lv, winCaption, lstCaption, btnCaption, options, optCaption, null);
            // Set after init so that the prompt applies whatever the button caption is.
            confirmDelete = true;
        }

        /// <summary>
        /// confirmDelete keeps its false initializer, so closing this variant never prompts.
        /// </summary>
        public MultSelDlg(HSIListView lv, string winCaption, string lstCaption, string btnCaption, string prfType)
        {
            InitializeComponent();
            initFromHSIListView(lv, winCaption, lstCaption, btnCaption, null, null, prfType);
        }

        /// <summary>
        /// Items are cloned from the source list, and each Tag is the item's index in that list.
        /// </summary>
        private void initFromHSIListView(HSIListView lv, string winCaption, string lstCaption, string btnCaption, List<string> options, string optCaption, string prfType)
        {
            if (winCaption != null)
            {
                this.Text = winCaption;
            }
            if (lstCaption != null)
            {
                lblSel.Text = lstCaption;
            }
            if (btnCaption != null)
            {
                btnOK.Text = btnCaption;
            }
            lvX.BeginUpdate();
            for (int col = 0; col < lv.Columns.Count; col++)
            {
                lvX.Columns.Add(lv.Columns[col]);
            }
            for (int i = 0; i < lv.Items.Count; i++)
            {
                HSIItem item = lv.Items[i].Clone();
                item.Tag = i;
                lvX.Items.Add(item, false);
            }
            lvX.EndUpdate();
            // The options need at least two entries, and only the first two are used. With one
            // entry the group stays hidden and a later branch sizes the list.
            if (options != null && options.Count > 1)
            {
                grpOptions.Text = optCaption;
                opt1.Text = options[0];
                opt2.Text = options[1];
                opt1.Checked = true;
                grpOptions.Visible = true;
            }
            else if (prfType != null && prfType.Length > 0)
            {
                printFormatType = prfType;
                lvX.Height += grpOptions.Height;
            }
            else
            {
                // Also closes the gap between the list and the group, so the list ends where the
                // group would end. Example: the list bottom is 292 and the group top is 300, so
                // the list grows by 81 + 8 = 89 and its bottom reaches 381.
                lvX.Height += grpOptions.Height + (grpOptions.Top - lvX.Bottom);
            }
            setFormWidth();
        }

        public MultSelDlg(ListView lv, string winCaption, string lstCaption, string btnCaption, List<string> options, string optCaption)
        {
            InitializeComponent();
            initFromListView(lv, winCaption, lstCaption, btnCaption, options, optCaption, null);
        }

        public MultSelDlg(ListView lv, string winCaption, string lstCaption, string btnCaption, string prfType)
        {
            InitializeComponent();
            initFromListView(lv, winCaption, lstCaption, btnCaption, null, null, prfType);
        }

        /// <summary>
        /// Builds three fixed columns from the dictionary, and each Tag is the entry's position in
        /// enumeration order. confirmDelete stays false, so this variant never prompts.
        /// </summary>
        public MultSelDlg(Dictionary<string, DateTime> fileList, string winCaption, string lstCaption, string btnCaption)
        {
            InitializeComponent();
            if (winCaption != null)
            {
                this.Text = winCaption;
            }
            if (lstCaption != null)
            {
                lblSel.Text = lstCaption;
            }
            if (btnCaption != null)
            {
                btnOK.Text = btnCaption;
            }
            lvX.BeginUpdate();
            HSIColumn fileColumn = new HSIColumn(SysAdmin.File);
            fileColumn.Width = 350;
            lvX.Columns.Add(fileColumn);
            HSIColumn typeColumn = new HSIColumn(SysAdmin.Type);
            typeColumn.Width = 123;
            lvX.Columns.Add(typeColumn);
            HSIColumn dateColumn = new HSIColumn(SysAdmin.DateTime);
            dateColumn.Width = 176;
            lvX.Columns.Add(dateColumn);
            int index = 0;
            foreach (KeyValuePair<string, DateTime> file in fileList)
            {
                string fileType = Properties.Resources.Unknown;
                // The name is lowercased so that ".JPG" and ".jpg" both match. The checks run in
                // order and the first match wins, so a name starting with "exp" counts as
                // temporary only when no earlier extension matched. Names that match nothing keep
                // the Unknown resource.
                string name = file.Key.ToLower();
                if (name.EndsWith(".jpg"))
                {
                    fileType = SysAdmin.fTypePicture;
                }
                else if (name.EndsWith(".html") || name.EndsWith(".htm"))
                {
                    fileType = SysAdmin.fTypeHTML;
                }
                else if (name.EndsWith(".txt"))
                {
                    fileType = SysAdmin.fTypeText;
                }
                else if (name.EndsWith(".rtf") || name.EndsWith(".xls") || name.EndsWith(".xlsx") || name.EndsWith(".doc") || name.EndsWith(".docx"))
                {
                    fileType = SysAdmin.fTypeOffice;
                }
                else if (name.EndsWith(".tmp") || name.EndsWith(".tw") || name.StartsWith("exp"))
                {
                    fileType = SysAdmin.fTypeTemp;
                }
                HSIItem item = new HSIItem();
                item.Text = file.Key;
                item.SubItems[1].Text = fileType;
                // Fixed year-first 24-hour format, for example 2020-01-31 14:05:09.
                item.SubItems[2].Text = file.Value.ToString("yyyy-MM-dd HH:mm:ss");
                item.Tag = index;
                index++;
                lvX.Items.Add(item, false);
            }
            lvX.EndUpdate();
            grpOptions.Visible = false;
            lvX.Height += grpOptions.Height;
            setFormWidth();
        }

        /// <summary>
        /// Copies each source column's text and width, and each item's text and sub-items by index
        /// starting at 1. Each Tag is the source item index.
        /// </summary>
        private void initFromListView(ListView lv, string winCaption, string lstCaption, string btnCaption, List<string> options, string optCaption, string prfType)
        {
            if (winCaption != null)
            {
                this.Text = winCaption;
            }
            if (lstCaption != null)
            {
                lblSel.Text = lstCaption;
            }
            if (btnCaption != null)
            {
                btnOK.Text = btnCaption;
            }
            lvX.BeginUpdate();
            for (int col = 0; col < lv.Columns.Count; col++)
            {
                HSIColumn column = new HSIColumn(lv.Columns[col].Text);
                column.Width = lv.Columns[col].Width;
                lvX.Columns.Add(column);
            }
            for (int i = 0; i < lv.Items.Count; i++)
            {
                HSIItem item = new HSIItem();
                item.Text = lv.Items[i].Text;
                for (int sub = 1; sub < lv.Items[i].SubItems.Count; sub++)
                {
                    item.SubItems[sub].Text = lv.Items[i].SubItems[sub].Text;
                }
                lvX.Items.Add(item, false);
                item.Tag = i;
            }
            lvX.EndUpdate();
            if (options != null && options.Count > 1)
            {
                grpOptions.Text = optCaption;
                opt1.Text = options[0];
                opt2.Text = options[1];
                opt1.Checked = true;
                grpOptions.Visible = true;
            }
            else if (prfType != null && prfType.Length > 0)
            {
                printFormatType = prfType;
                lvX.Height += grpOptions.Height;
            }
            else
            {
                lvX.Height += grpOptions.Height + (grpOptions.Top - lvX.Bottom);
            }
            setFormWidth();
        }

        /// <summary>
        /// Clearing the flag before Close makes FormClosing skip the prompt. As the form's
        /// CancelButton, this button is also triggered by Escape. Closing from the title bar does
        /// not run this handler, so the flag keeps its value.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            confirmDelete = false;
            Close();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            lvX.Items.ClearSelection();
            lvX.Focus();
        }

        private void btnAll_Click(object sender, EventArgs e)
        {
            lvX.Items.SelectAll();
            lvX.Focus();
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK. Close raises FormClosing, which may
        /// cancel and keep the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A prompt appears only when confirmDelete is set and at least one item is selected.
        /// Setting e.Cancel keeps the dialog open with its selection intact.
        /// </summary>
        private void MultSelDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (confirmDelete && lvX.SelectedItems.Count > 0)
            {
                if (findStdsWithNoData)
                {
                    // In this mode the close is cancelled outright, without a question, unless
                    // HILWin.PassedStrictest returns true for the two HILType values.
                    if (HILWin.PassedStrictest(HILType.DeleteStandardsNoData, HILType.DeleteStandards))
                    {
                        if (HSIMsg.Show(Properties.Resources.DeleteItems, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    string message = Properties.Resources.DeleteItems;
                    // dashMessage is set only by the DataGridView constructor, so the other
                    // variants always use DeleteItems.
                    if (dashMessage)
                    {
                        message = Properties.Resources.DeleteItemsDash;
                    }
                    if (HSIMsg.Show(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the source indexes stored in the Tags, sorted ascending whatever order the items
        /// were selected in. The cast works because every constructor stores an int Tag.
        /// </summary>
        public List<int> SelectedItems()
        {
            List<int> selected = new List<int>();
            foreach (HSIItem item in lvX.SelectedItems)
            {
                selected.Add((int)item.Tag);
            }
            selected.Sort();
            return selected;
        }

        /// <summary>
        /// Returns the first-column text in the order the list reports its selection, with no
        /// sorting.
        /// </summary>
        public List<string> SelectedItemsText()
        {
            List<string> selected = new List<string>();
            foreach (HSIItem item in lvX.SelectedItems)
            {
                selected.Add(item.Text);
            }
            return selected;
        }

        /// <summary>
        /// Returns the list's own item objects, not copies made here.
        /// </summary>
        public List<HSIItem> ReturnSelectedHSIItems()
        {
            List<HSIItem> selected = new List<HSIItem>();
            foreach (HSIItem item in lvX.SelectedItems)
            {
                selected.Add(item);
            }
            return selected;
        }

        /// <summary>
        /// Returns 0 when neither button is checked. That happens whenever no options were passed,
        /// because opt1 is checked only in that branch.
        /// </summary>
        public int OptionSelected()
        {
            if (opt1.Checked)
            {
                return 1;
            }
            else if (opt2.Checked)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Copies every item, not only the selected ones, as tab-separated text. Each field is
        /// trimmed and followed by a tab, and each row ends with CRLF. Example: columns A and B
        /// with one item x, y give "A\tB\t\r\nx\ty\t\r\n".
        /// </summary>
        private void btnSendToClipBoard_Click(object sender, EventArgs e)
        {
            string text = string.Empty;
            string newLine = "\r\n";
            string tab = "\t";
            for (int col = 0; col < lvX.Columns.Count; col++)
            {
                text = text + lvX.Columns[col].Text.Trim() + tab;
            }
            text += newLine;
            for (int i = 0; i < lvX.Items.Count; i++)
            {
                for (int sub = 0; sub < lvX.Items[i].SubItems.Count; sub++)
                {
                    text = text + lvX.Items[i].SubItems[sub].Text.Trim() + tab;
                }
                text += newLine;
            }
            Clipboard.SetText(text);
        }
    }
}
