using System;
using System.Windows.Forms;
using JalleRio.RemoteLib;

namespace JalleRio.Scripting.Base.Programming
{
    /// <summary>
    /// Browses a remote script library: lists its entries with version and edit date, shows the
    /// description (and the code, for libraries that preview code) of the selected one, and hands
    /// an entry to the caller through Install_Clicked. The caller does the installing.
    /// </summary>
    public class LibraryDisplay : Form
    {
        public delegate void InstallHandler(LibraryEntry item);

        /// <summary>
        /// Raised with the selected entry when Install is clicked; the dialog stays open.
        /// </summary>
        public event InstallHandler Install_Clicked;

        private readonly ScriptLibraryBase lib;

        public LibraryDisplay(ScriptLibraryBase lib)
        {
            InitializeComponent();
            this.lib = lib;
            Text = lib.Label + " Library";

            // Only libraries of code snippets show the code; script designs are not readable as text.
            if (lib.PreviewMode != ScriptLibraryBase.PreviewType.CodeEditor)
            {
                codeLbl.Visible = false;
                codeBox.Visible = false;
                // Stretches the description down to where the code box ends, using the designer
                // sizes: 188 + 254 - 30 = 412.
                descBox.Height = codeBox.Bottom - descBox.Top;
                // With the bottom anchor the description keeps filling that space when the form is
                // resized.
                descBox.Anchor |= AnchorStyles.Bottom;
            }
        }

        /// <summary>
        /// The library is read when the window is first shown, so the window is up while it loads.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            LoadEntries();
        }

        /// <summary>
        /// Reads the library again and lists its entries; a failure to reach it is shown and
        /// leaves the list empty.
        /// </summary>
        private void LoadEntries()
        {
            Cursor = Cursors.WaitCursor;
            // Lets the wait cursor and the cleared list paint before Reload blocks the UI thread.
            Application.DoEvents();
            entryList.Items.Clear();
            // Clears the boxes and disables Install first, so an entry from before a failed reload
            // cannot still be installed.
            ShowEntry(null);
            try
            {
                lib.Reload();
            }
            catch (Exception ex)
            {
                // The return below skips the reset at the end, so the cursor is restored here.
                Cursor = Cursors.Default;
                DRANERELMsg.Show("The library could not be read. \r\nError: " + ex.Message);
                return;
            }

            foreach (LibraryEntry entry in lib.Items)
            {
                ListViewItem item = new ListViewItem(entry.Label);
                item.Tag = entry;
                // An entry without a version attribute gets an empty version cell.
                item.SubItems.Add(entry.Attributes.ContainsKey(LibraryEntry.VersionName) ? entry.Attributes[LibraryEntry.VersionName] : "");
                item.SubItems.Add(entry.LastEdit.ToString());
                entryList.Items.Add(item);
            }
            // Selecting the first row raises SelectedIndexChanged, which fills the boxes and
            // enables Install.
            if (entryList.Items.Count > 0)
                entryList.Items[0].Selected = true;
            Cursor = Cursors.Default;
        }

        private LibraryEntry SelectedEntry
        {
            get
            {
                if (entryList.SelectedItems.Count == 0)
                    return null;
                // The Tag holds the LibraryEntry that LoadEntries stored with the row.
                return (LibraryEntry)entryList.SelectedItems[0].Tag;
            }
        }

        private void ShowEntry(LibraryEntry entry)
        {
            installBtn.Enabled = entry != null;
            // CRLF is first reduced to LF so it does not turn into CR CR LF; then every LF becomes
            // CRLF, because a multiline TextBox breaks lines only on CRLF.
            descBox.Text = entry == null ? "" : (entry.Description ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
            codeBox.Text = entry == null ? "" : (entry.Code ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        private void entryList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowEntry(SelectedEntry);
        }

        private void installBtn_Click(object sender, EventArgs e)
        {
            LibraryEntry entry = SelectedEntry;
            // A double-click on the list also comes here and may happen with nothing selected;
            // with no subscriber nothing happens.
            if (entry != null && Install_Clicked != null)
                Install_Clicked(entry);
        }

        private void refreshBtn_Click(object sender, EventArgs e)
        {
            LoadEntries();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private ListView entryList;
        private ColumnHeader labelCol;
        private ColumnHeader versionCol;
        private ColumnHeader editCol;
        private Label descLbl;
        private TextBox descBox;
        private Label codeLbl;
        private TextBox codeBox;
        private Button installBtn;
        private Button refreshBtn;
        private Button closeBtn;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.entryList = new System.Windows.Forms.ListView();
            this.labelCol = new System.Windows.Forms.ColumnHeader();
            this.versionCol = new System.Windows.Forms.ColumnHeader();
            this.editCol = new System.Windows.Forms.ColumnHeader();
            this.descLbl = new System.Windows.Forms.Label();
            this.descBox = new System.Windows.Forms.TextBox();
            this.codeLbl = new System.Windows.Forms.Label();
            this.codeBox = new System.Windows.Forms.TextBox();
            this.installBtn = new System.Windows.Forms.Button();
            this.refreshBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // entryList
            // 
            this.entryList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.entryList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.labelCol,
            this.versionCol,
            this.editCol});
            this.entryList.FullRowSelect = true;
            this.entryList.HideSelection = false;
            this.entryList.Location = new System.Drawing.Point(12, 12);
            this.entryList.MultiSelect = false;
            this.entryList.Name = "entryList";
            this.entryList.Size = new System.Drawing.Size(380, 430);
            this.entryList.TabIndex = 0;
            this.entryList.UseCompatibleStateImageBehavior = false;
            this.entryList.View = System.Windows.Forms.View.Details;
            this.entryList.SelectedIndexChanged += new System.EventHandler(this.entryList_SelectedIndexChanged);
            this.entryList.DoubleClick += new System.EventHandler(this.installBtn_Click);
            // 
            // labelCol
            // 
            this.labelCol.Text = "Label";
            this.labelCol.Width = 190;
            // 
            // versionCol
            // 
            this.versionCol.Text = "Version";
            this.versionCol.Width = 60;
            // 
            // editCol
            // 
            this.editCol.Text = "Last Edit";
            this.editCol.Width = 120;
            // 
            // descLbl
            // 
            this.descLbl.AutoSize = true;
            this.descLbl.Location = new System.Drawing.Point(404, 12);
            this.descLbl.Name = "descLbl";
            this.descLbl.Size = new System.Drawing.Size(60, 13);
            this.descLbl.TabIndex = 1;
            this.descLbl.Text = "Description";
            // 
            // descBox
            // 
            this.descBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.descBox.Location = new System.Drawing.Point(407, 30);
            this.descBox.Multiline = true;
            this.descBox.Name = "descBox";
            this.descBox.ReadOnly = true;
            this.descBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descBox.Size = new System.Drawing.Size(365, 130);
            this.descBox.TabIndex = 2;
            // 
            // codeLbl
            // 
            this.codeLbl.AutoSize = true;
            this.codeLbl.Location = new System.Drawing.Point(404, 170);
            this.codeLbl.Name = "codeLbl";
            this.codeLbl.Size = new System.Drawing.Size(32, 13);
            this.codeLbl.TabIndex = 3;
            this.codeLbl.Text = "Code";
            // 
            // codeBox
            // 
            this.codeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.codeBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.codeBox.Location = new System.Drawing.Point(407, 188);
            this.codeBox.Multiline = true;
            this.codeBox.Name = "codeBox";
            this.codeBox.ReadOnly = true;
            this.codeBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.codeBox.Size = new System.Drawing.Size(365, 254);
            this.codeBox.TabIndex = 4;
            this.codeBox.WordWrap = false;
            // 
            // installBtn
            // 
            this.installBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.installBtn.Enabled = false;
            this.installBtn.Location = new System.Drawing.Point(436, 455);
            this.installBtn.Name = "installBtn";
            this.installBtn.Size = new System.Drawing.Size(106, 36);
            this.installBtn.TabIndex = 5;
            this.installBtn.Text = "Install...";
            this.installBtn.UseVisualStyleBackColor = true;
            this.installBtn.Click += new System.EventHandler(this.installBtn_Click);
            // 
            // refreshBtn
            // 
            this.refreshBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshBtn.Location = new System.Drawing.Point(551, 455);
            this.refreshBtn.Name = "refreshBtn";
            this.refreshBtn.Size = new System.Drawing.Size(106, 36);
            this.refreshBtn.TabIndex = 6;
            this.refreshBtn.Text = "Refresh";
            this.refreshBtn.UseVisualStyleBackColor = true;
            this.refreshBtn.Click += new System.EventHandler(this.refreshBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeBtn.Location = new System.Drawing.Point(666, 455);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(106, 36);
            this.closeBtn.TabIndex = 7;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            // 
            // LibraryDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(784, 503);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.refreshBtn);
            this.Controls.Add(this.installBtn);
            this.Controls.Add(this.codeBox);
            this.Controls.Add(this.codeLbl);
            this.Controls.Add(this.descBox);
            this.Controls.Add(this.descLbl);
            this.Controls.Add(this.entryList);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.Name = "LibraryDisplay";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Library";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
