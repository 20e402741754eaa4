/*
 * A dialog that lists RS232 device profile names under a "<<None>>" entry and edits the chosen
 * profile in an embedded EditRS232ProfileControl. Each change of selection first saves the editor,
 * then loads the newly chosen profile or disables the editor for the placeholder. New and Delete
 * go through RS232DeviceProfile.Writer and keep the list in step. Select saves and closes with OK.
 * Every close path shuts the editor's connections in FormClosing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Retrieval
{
    public class DeviceProfileSelector : Form
    {
        /// <summary>
        /// A placeholder entry that never names a profile; GetSelectedItem turns it into null.
        /// </summary>
        private string NONE = "<<None>>";
        /// <summary>
        /// Set while a delete is in progress. The selection changes caused by removing and
        /// reselecting items then skip saving the editor, which still holds the deleted profile.
        /// </summary>
        private bool doingDelete = false;

        public DeviceProfileSelector()
        {
            InitializeComponent();

            LoadProfiles();
            if (profileList.Items.Count > 0)
            {
                // This raises SelectedIndexChanged, which saves the editor and then loads the
                // first entry, or disables the editor if that entry is the placeholder.
                profileList.SelectedIndex = 0;
            }
        }

        public string MainButtonText
        {
            get { return btnSelect.Text; }
            set { btnSelect.Text = value; }
        }

        public void SelectItem(string name)
        {
            profileList.SelectedItem = name;
        }

        public string GetSelectedItem()
        {
            if (profileList.SelectedIndex != -1 &&
                profileList.SelectedItem.ToString() != NONE)
            {
                return profileList.SelectedItem.ToString();
            }
            return null;
        }

        //===================================================================================

        private void LoadProfiles()
        {
            profileList.Items.Clear();
            profileList.Items.Add(NONE);
            profileList.Items.AddRange(RS232DeviceProfile.Reader.AllNames(Main.ADO(), Main.Config()).ToArray());
        }

        private void profileList_SelectedIndexChanged(object sender, EventArgs e)
        {
            /////////////////////////////////////////////////////////////////////
            //  Save Previous Changes
            /////////////////////////////////////////////////////////////////////
            if (!doingDelete)
            {
                editRS232ProfileControl.Save();
            }

            /////////////////////////////////////////////////////////////////////
            //  Change Profile Item
            /////////////////////////////////////////////////////////////////////
            if (profileList.SelectedIndex != -1 &&
                profileList.SelectedItem.ToString() != NONE)
            {
                editRS232ProfileControl.Enabled = true;
                string name = profileList.SelectedItem.ToString();
                RS232DeviceProfile profile = RS232DeviceProfile.Reader.Get(Main.ADO(), Main.Config(), name);
                editRS232ProfileControl.Load(profile);
            }
            else
            {
                editRS232ProfileControl.Enabled = false;
            }
        }

        private void newBtn_Click(object sender, EventArgs e)
        {
            var dlg = new InputBoxDlg("Enter a name for the device profile", true, 40);
            var names = profileList.Items.Cast<string>().Select(x => x.ToUpper());
            // Prompts again while the name is empty or already listed, compared case-insensitively
            // and counting "<<None>>". Cancelling the prompt abandons the new profile.
            while (string.IsNullOrEmpty(dlg.NewValue()) || names.Contains(dlg.NewValue().ToUpper()))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            // Saves the current profile's edits before the editor is reused for the new one.
            editRS232ProfileControl.Save();

            var profile = RS232DeviceProfile.Writer.New(Main.ADO(), Main.Config(), Main.User(), dlg.NewValue());
            profileList.Items.Add(profile.ProfileName);
            editRS232ProfileControl.Load(profile);
            RS232DeviceProfile.Writer.Save(Main.ADO(), Main.Config(), Main.User(), profile.ProfileName, profile);

            // Selecting it raises SelectedIndexChanged, which saves the editor and reloads the
            // profile by name.
            SelectItem(profile.ProfileName);
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            if (profileList.SelectedIndex != -1 &&
                profileList.SelectedItem.ToString() != NONE)
            {
                if (DRANERELMsg.Show("Are you sure you want to delete this device profile?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    doingDelete = true;
                    string name = profileList.SelectedItem.ToString();
                    RS232DeviceProfile.Writer.Delete(Main.ADO(), Main.Config(), name);
                    profileList.Items.Remove(name);
                    // If an item is still selected after the removal, the entry above it is
                    // chosen; otherwise the first entry is.
                    if (profileList.SelectedIndex > 0)
                    {
                        profileList.SelectedIndex--;
                    }
                    else if (profileList.Items.Count > 0)
                    {
                        profileList.SelectedIndex = 0;
                    }
                    doingDelete = false;
                }
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Saves so the last edits are kept before the caller reads the result.
            editRS232ProfileControl.Save();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void DeviceProfileSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on Select, Cancel and Esc, because CancelButton is btnCancel and ControlBox is
            // off.
            editRS232ProfileControl.CloseConnections();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        //===================================================================================

        private EditRS232ProfileControl editRS232ProfileControl;
        private GroupBox groupBox1;
        private Button btnSelect;
        private Button deleteBtn;
        private Button newBtn;
        private ListBox profileList;
        private HelpProvider helpProvider;
        private Button btnCancel;
        private Panel panel1;
        private TableLayoutPanel mainTable;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout puts the list in a fixed 240-pixel column with the editor filling the rest. A
        /// 70-pixel bottom row spanning both columns holds Select and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.deleteBtn = new Button();
            this.newBtn = new Button();
            this.profileList = new ListBox();
            this.btnSelect = new Button();
            this.helpProvider = new HelpProvider();
            this.btnCancel = new Button();
            this.editRS232ProfileControl = new EditRS232ProfileControl();
            this.panel1 = new Panel();
            this.mainTable = new TableLayoutPanel();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mainTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.deleteBtn);
            this.groupBox1.Controls.Add(this.newBtn);
            this.groupBox1.Controls.Add(this.profileList);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(234, 469);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Device Profile";
            // 
            // deleteBtn
            // 
            this.deleteBtn.Anchor = AnchorStyles.Bottom;
            this.deleteBtn.Location = new Point(140, 435);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new Size(88, 28);
            this.deleteBtn.TabIndex = 2;
            this.deleteBtn.Text = "Delete";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new EventHandler(this.deleteBtn_Click);
            // 
            // newBtn
            // 
            this.newBtn.Anchor = AnchorStyles.Bottom;
            this.newBtn.Location = new Point(9, 435);
            this.newBtn.Name = "newBtn";
            this.newBtn.Size = new Size(88, 28);
            this.newBtn.TabIndex = 1;
            this.newBtn.Text = "New";
            this.newBtn.UseVisualStyleBackColor = true;
            this.newBtn.Click += new EventHandler(this.newBtn_Click);
            // 
            // profileList
            // 
            this.profileList.Dock = DockStyle.Top;
            this.profileList.FormattingEnabled = true;
            this.profileList.ItemHeight = 16;
            this.profileList.Location = new Point(3, 19);
            this.profileList.Name = "profileList";
            this.profileList.Size = new Size(228, 404);
            this.profileList.Sorted = true;
            this.profileList.TabIndex = 0;
            this.profileList.SelectedIndexChanged += new EventHandler(this.profileList_SelectedIndexChanged);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = AnchorStyles.Left;
            this.btnSelect.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnSelect.Location = new Point(202, 6);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new Size(211, 49);
            this.btnSelect.TabIndex = 2;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnCancel.Location = new Point(579, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(211, 49);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // editRS232ProfileControl
            // 
            this.editRS232ProfileControl.Dock = DockStyle.Fill;
            this.editRS232ProfileControl.Enabled = false;
            this.editRS232ProfileControl.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.editRS232ProfileControl.Location = new Point(243, 3);
            this.editRS232ProfileControl.Name = "editRS232ProfileControl";
            this.editRS232ProfileControl.Size = new Size(791, 469);
            this.editRS232ProfileControl.TabIndex = 0;
            // 
            // panel1
            // 
            this.mainTable.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnSelect);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 478);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1031, 64);
            this.panel1.TabIndex = 4;
            // 
            // mainTable
            // 
            this.mainTable.ColumnCount = 2;
            this.mainTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 240F));
            this.mainTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mainTable.Controls.Add(this.panel1, 0, 1);
            this.mainTable.Controls.Add(this.editRS232ProfileControl, 1, 0);
            this.mainTable.Controls.Add(this.groupBox1, 0, 0);
            this.mainTable.Dock = DockStyle.Fill;
            this.mainTable.Location = new Point(0, 0);
            this.mainTable.Name = "mainTable";
            this.mainTable.RowCount = 2;
            this.mainTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mainTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            this.mainTable.Size = new Size(1037, 545);
            this.mainTable.TabIndex = 5;
            // 
            // DeviceProfileSelector
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(1037, 545);
            this.ControlBox = false;
            this.Controls.Add(this.mainTable);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpKeyword(this, "7611");
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            this.Name = "DeviceProfileSelector";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Select a Device Profile";
            this.FormClosing += new FormClosingEventHandler(this.DeviceProfileSelector_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.mainTable.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
