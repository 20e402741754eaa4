/*
 * A Windows Forms dialog that lists the custom statistic scripts of one kind, SPC or DMS as chosen
 * at construction, from the HSISCRIPTS table. It lets the user create, edit, delete, import,
 * export or install them from a library. Each action ends in EditStat, or in a reader or writer
 * call followed by ReloadStats, which rebuilds the ListView. Each row's Tag holds its CustomStat,
 * so GetSelectedStat, indexExists and NextIndex read state back from the list itself. If the table
 * is missing, every action button except Close is disabled and nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using JalleRio;
using JalleRio.RemoteLib;
using JalleRio.Scripting.Base.Programming;

namespace JalleRio.Scripting.Stats
{
    /// <summary>
    /// Class to maintain the list of Custom Stats.
    /// </summary>
    public class CustStatsList : Form
    {
        /// <summary>
        /// Set once in the constructor; chooses which stats are loaded and which kind new,
        /// installed or imported stats become.
        /// </summary>
        private bool isSPC;
        private ListView statList;
        private Button okBtn;
        private Button newBtn;
        private Button editBtn;
        private Button deleteBtn;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private Button remoteBtn;
        private Button importBtn;
        private Button exportBtn;
        /// <summary>
        /// Lowest index used both for ordering the list and for searching for a free index.
        /// </summary>
        private int startIndex = CustomStat.StartIndex;
        private IContainer components = null;
        /// <summary>
        /// Constructor for a stats maintenance form...
        /// </summary>
        /// <param name="spc">Is this a SPC list?</param>
        public CustStatsList(bool spc)
        {
            InitializeComponent();
            isSPC = spc;
            if (spc)
            {
                // The "[T]" placeholder comes from the title set in InitializeComponent, so this
                // replacement must run after it.
                this.Text = this.Text.Replace("[T]", JalleRio.Properties.Resources.SPC);
            }
            else
            {
                this.Text = this.Text.Replace("[T]", JalleRio.Properties.Resources.DMS);
            }

            // Without the script table, no list can be loaded or written, so only Close stays
            // usable.
            if (!Main.ADO().TableExists("HSISCRIPTS"))
            {
                HSIMsg.Show(DlgStr.ScriptTableMissing);
                newBtn.Enabled = false;
                editBtn.Enabled = false;
                deleteBtn.Enabled = false;
                remoteBtn.Enabled = false;
                importBtn.Enabled = false;
                exportBtn.Enabled = false;
            }
            else
            {
                ReloadStats();
            }
        }
        /// <summary>
        /// Loads the statList with the existing stats which are in the ADO database (table HSISCRIPTS)
        /// </summary>
        /// <param name="selectedIndex">Index of the stat to select</param>
        private void ReloadStats(int selectedIndex = -1)
        {
            statList.Items.Clear();
            List<CustomStat> stats = CustomStat.Reader.AllStats(Main.ADO(), isSPC, true);
            List<CustomStat> list = new List<CustomStat>();

            // built a new ordered list based on index...

            // starting at the index we want to start with
            int tmpIndex = this.startIndex;
            // Builds the display order by looking for each successive index starting at
            // startIndex. For example, with startIndex 1 and stored indices {3, 1}, index 1 is
            // taken, 2 is skipped as a gap, then 3 is taken. The result is [1, 3].
            while (stats.Count > 0)
            {
                bool added = false;
                for (int i = stats.Count - 1; i > -1; i--)
                {
                    CustomStat item = stats[i];

                    // if current item in remaining stats lists matches the current index...
                    if (item.Index == tmpIndex)
                    {
                        list.Add(item);
                        // Removing the matched stat shrinks the remaining set, so the outer loop
                        // stops once every stat has been placed.
                        stats.RemoveAt(i);
                        tmpIndex++;
                        added = true;
                        break;
                    }
                }

                // this index is not used, go up one...
                if (!added)
                {
                    // No stat has this index, so the search moves past the gap.
                    tmpIndex++;
                }
            }

            // iterate the items...
            bool firstItem = true;
            foreach (CustomStat stat in list)
            {
                ListViewItem item = new ListViewItem();
                item.Tag = stat;
                item.Text = stat.Index.ToString();
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, stat.Label));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, stat.CurrentScript.LastEdit.ToString()));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, stat.CurrentScript.LastEditor));
                // The preview shows at most the first 50 characters, with line breaks turned into
                // spaces so it fits on one row.
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, stat.CurrentScript.Code.Truncate(50).Replace("\r\n", "  ").Replace("\r", "  ").Replace("\n", "  ")));
                statList.Items.Add(item);

                // if this is our selected index, select it!
                if (stat.Index == selectedIndex)
                {
                    item.Selected = true;
                }

                // The first row is also selected, so a selection exists whenever the list is
                // non-empty and Edit, Delete or Export work without a click.
                if (firstItem)
                {
                    item.Selected = true;
                    firstItem = false;
                }
            }
        }

        /// <summary>
        /// Reloads first so the check sees the current database rows, then counts up from
        /// startIndex to the first unused index. Gaps are filled first: indices 1, 2, 4 with
        /// startIndex 1 give 3. The reload clears any selection the user made.
        /// </summary>
        private int NextIndex()
        {
            int i = this.startIndex;
            ReloadStats();

            bool done = false;
            while (!done)
            {
                bool incr = false;
                if (indexExists(i))
                {
                    i = i + 1;
                    incr = true;
                }
                if (!incr)
                {
                    done = true;
                }
            }

            return i;
        }
        /// <summary>
        /// Linear scan of the rows' tags; it is only correct after ReloadStats has filled the list.
        /// </summary>
        private bool indexExists(int index)
        {
            foreach (ListViewItem item in statList.Items)
            {
                if (index == ((CustomStat)item.Tag).Index)
                {
                    return true;
                }
            }

            return false;
        }
        private void closeBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void newBtn_Click(object sender, EventArgs e)
        {
            // The new stat is not saved here; it is only shown in the editor.
            CustomStat cs = CustomStat.NewCustomStat(isSPC, NextIndex());
            EditStat(cs);
        }
        /// <summary>
        /// A null stat is ignored, which covers the null that GetSelectedStat returns after its
        /// prompt. The list reloads only when the editor returns OK, selecting the edited stat's
        /// index.
        /// </summary>
        private void EditStat(CustomStat stat)
        {
            if (stat != null)
            {
                this.Cursor = Cursors.WaitCursor;
                // Lets the wait cursor paint before the editor is built.
                Application.DoEvents();
                StatsEditor editor = new StatsEditor(stat);
                this.Cursor = Cursors.Default;
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    ReloadStats(stat.Index);
                }
            }
        }
        private void editBtn_Click(object sender, EventArgs e)
        {
            CustomStat cs = GetSelectedStat();
            EditStat(cs);
        }
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            CustomStat cs = GetSelectedStat();
            if (cs != null)
            {
                // Deletion happens only after a Yes in the confirmation box.
                if (HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.DeleteScript, cs.Label), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    CustomStat.Writer.Delete(Main.ADO(), cs, null);
                    ReloadStats();
                }
            }
        }
        private void statList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            CustomStat cs = GetSelectedStat();
            EditStat(cs);
        }
        private void remoteBtn_Click(object sender, EventArgs e)
        {
            StatLibrary lib = new StatLibrary(isSPC);
            LibraryDisplay display = new LibraryDisplay(lib);
            // The handler runs for each install request raised by this library display.
            display.Install_Clicked += libDisp_Install_Clicked;
            display.ShowDialog();
        }
        /// <summary>
        /// Builds a new stat from a library entry at the next free index. The optional ValueType
        /// attribute is parsed ignoring case, and Enum.Parse throws on an unknown name. OtherFormat
        /// is copied as given.
        /// </summary>
        private void libDisp_Install_Clicked(LibraryEntry item)
        {
            CustomStat cs = CustomStat.NewCustomStat(isSPC, NextIndex());
            cs.Label = item.Label;
            string code = item.Code;
            if (item.Attributes.ContainsKey("ValueType"))
            {
                cs.ReturnType = (CustomStat.ValueType)Enum.Parse(typeof(CustomStat.ValueType), item.Attributes["ValueType"], true);
            }
            if (item.Attributes.ContainsKey("OtherFormat"))
            {
                cs.OtherFormat = item.Attributes["OtherFormat"];
            }

            // split the description into multiple lines...
            string desc = item.Description.Replace("\r\n", "\r").Replace("\n", "\r");
            string[] lines = desc.Split(new char[] { '\r' });

            // now add as comments...
            foreach (string line in lines)
            {
                // Each description line becomes a "#"-prefixed line placed ahead of the script
                // code.
                code = code.Insert(0, "#" + line + "\r\n");
            }

            cs.CurrentScript.Code = code;
            EditStat(cs);
        }

        /// <summary>
        /// Reads the chosen file as text and passes it to Import with the user name and the next
        /// free index. The message Import returns is then shown to the user.
        /// </summary>
        private void importBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Stat files (*.stat)|*.stat|All files (*.*)|*.*";
            dlg.CheckFileExists = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string importData = string.Empty;
                using (StreamReader stream = new StreamReader(dlg.OpenFile()))
                {
                   importData = stream.ReadToEnd(); 
                }
                HSIMsg.Show(CustomStat.Reader.Import(Main.ADO(), Main.SystemWide(), isSPC, Main.User().UserValue(UserItem.UserName), importData, NextIndex()));
            }

            // Runs even if the file dialog was cancelled.
            this.ReloadStats(-1);
        }

        private void exportBtn_Click(object sender, EventArgs e)
        {
            CustomStat cs = GetSelectedStat();
            if (cs != null)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Stat files (*.stat)|*.stat";
                dlg.CheckPathExists = true;
                dlg.FileName = (cs != null) ? cs.Label : "";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The false argument overwrites any existing file instead of appending to it.
                    using (StreamWriter writer = new StreamWriter(dlg.FileName, false))
                    {
                        writer.Write(CustomStat.Writer.Export(cs));
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first selected row's stat; MultiSelect is off, so there is at most one. With
        /// no selection it shows a prompt and returns null, which callers must handle.
        /// </summary>
        private CustomStat GetSelectedStat()
        {
            if (statList.SelectedItems.Count > 0)
            {
                return (CustomStat)statList.SelectedItems[0].Tag;
            }
            else
            {
                HSIMsg.Show(JalleRio.Properties.Resources.SelectStat);
                return null;
            }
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
        /// Designer layout. AcceptButton makes Enter run Edit, and CancelButton with
        /// DialogResult.Cancel makes Escape close the form. The title keeps the "[T]" placeholder
        /// that the constructor fills in.
        /// </summary>
        private void InitializeComponent()
        {
            this.statList = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.okBtn = new Button();
            this.newBtn = new Button();
            this.editBtn = new Button();
            this.deleteBtn = new Button();
            this.remoteBtn = new Button();
            this.importBtn = new Button();
            this.exportBtn = new Button();
            this.SuspendLayout();
            // 
            // statList
            // 
            this.statList.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.statList.FullRowSelect = true;
            this.statList.GridLines = true;
            this.statList.HideSelection = false;
            this.statList.Location = new Point(13, 13);
            this.statList.MultiSelect = false;
            this.statList.Name = "statList";
            this.statList.RightToLeft = RightToLeft.No;
            this.statList.Size = new Size(501, 408);
            this.statList.TabIndex = 0;
            this.statList.UseCompatibleStateImageBehavior = false;
            this.statList.View = View.Details;
            this.statList.MouseDoubleClick += new MouseEventHandler(this.statList_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Index";
            this.columnHeader1.Width = 44;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Label";
            this.columnHeader2.Width = 77;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Edit Date";
            this.columnHeader3.Width = 71;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Editor";
            this.columnHeader4.Width = 70;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Preview...";
            this.columnHeader5.Width = 231;
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = DialogResult.Cancel;
            this.okBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.okBtn.Location = new Point(242, 441);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(118, 46);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "Close";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.closeBtn_Click);
            // 
            // newBtn
            // 
            this.newBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.newBtn.Location = new Point(533, 13);
            this.newBtn.Name = "newBtn";
            this.newBtn.Size = new Size(118, 46);
            this.newBtn.TabIndex = 3;
            this.newBtn.Text = "New...";
            this.newBtn.UseVisualStyleBackColor = true;
            this.newBtn.Click += new EventHandler(this.newBtn_Click);
            // 
            // editBtn
            // 
            this.editBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.editBtn.Location = new Point(533, 80);
            this.editBtn.Name = "editBtn";
            this.editBtn.Size = new Size(118, 46);
            this.editBtn.TabIndex = 4;
            this.editBtn.Text = "Edit...";
            this.editBtn.UseVisualStyleBackColor = true;
            this.editBtn.Click += new EventHandler(this.editBtn_Click);
            // 
            // deleteBtn
            // 
            this.deleteBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.deleteBtn.Location = new Point(533, 147);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new Size(118, 46);
            this.deleteBtn.TabIndex = 5;
            this.deleteBtn.Text = "Delete";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new EventHandler(this.deleteBtn_Click);
            // 
            // remoteBtn
            // 
            this.remoteBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.remoteBtn.Location = new Point(533, 214);
            this.remoteBtn.Name = "remoteBtn";
            this.remoteBtn.Size = new Size(118, 46);
            this.remoteBtn.TabIndex = 6;
            this.remoteBtn.Text = "Statistics Library...";
            this.remoteBtn.UseVisualStyleBackColor = true;
            this.remoteBtn.Click += new EventHandler(this.remoteBtn_Click);
            // 
            // importBtn
            // 
            this.importBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.importBtn.Location = new Point(533, 281);
            this.importBtn.Name = "importBtn";
            this.importBtn.Size = new Size(118, 46);
            this.importBtn.TabIndex = 7;
            this.importBtn.Text = "Import...";
            this.importBtn.UseVisualStyleBackColor = true;
            this.importBtn.Click += new EventHandler(this.importBtn_Click);
            // 
            // exportBtn
            // 
            this.exportBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.exportBtn.Location = new Point(533, 348);
            this.exportBtn.Name = "exportBtn";
            this.exportBtn.Size = new Size(118, 46);
            this.exportBtn.TabIndex = 8;
            this.exportBtn.Text = "Export...";
            this.exportBtn.UseVisualStyleBackColor = true;
            this.exportBtn.Click += new EventHandler(this.exportBtn_Click);
            // 
            // CustStatsList
            // 
            this.AcceptButton = this.editBtn;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.okBtn;
            this.ClientSize = new Size(663, 499);
            this.Controls.Add(this.exportBtn);
            this.Controls.Add(this.importBtn);
            this.Controls.Add(this.remoteBtn);
            this.Controls.Add(this.deleteBtn);
            this.Controls.Add(this.editBtn);
            this.Controls.Add(this.newBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.statList);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustStatsList";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Custom Statistics List - [T]";
            this.ResumeLayout(false);
        }
    }

    public static class StringExt
    {
        /// <summary>
        /// Null or empty input is returned unchanged; otherwise the result is the first maxLength
        /// characters, so 60 characters cut to 50 give the first 50. A negative maxLength makes
        /// Substring throw.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }
    }
}
