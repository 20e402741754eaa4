using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Checked list of filter values; each checked value becomes one row of the filter. The
    /// first entry of each list is the Select All entry, which checks or clears every value.
    /// The user can switch between the configured values and the configured values plus the
    /// values that exist in the data table.
    /// </summary>
    public class CheckedListViewDlg : Form
    {
        private List<object> listValues;
        private List<object> existingValues;
        private bool noExistingList;
        private bool updating = false;

        private ListView lvValues;
        private CheckBox chkExisting;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="listValues">configured values, Select All first</param>
        /// <param name="existingValues">configured plus existing data table values, Select All first</param>
        /// <param name="showExisting">start with the existing values shown</param>
        /// <param name="noExistingList">the field has only one list (RFID, ECAT, UDL01, DMS available), so the switch is hidden</param>
        public CheckedListViewDlg(List<object> listValues, List<object> existingValues, bool showExisting, bool noExistingList)
        {
            InitializeComponent();
            this.listValues = listValues;
            this.existingValues = existingValues;
            this.noExistingList = noExistingList;
            if (noExistingList)
            {
                chkExisting.Visible = false;
                showExisting = false;
            }
            updating = true;
            chkExisting.Checked = showExisting;
            updating = false;
            fillList(showExisting ? existingValues : listValues, new List<object>());
        }

        /// <summary>
        /// The checked values in list order, without the Select All entry.
        /// </summary>
        public List<object> ValuesChecked
        {
            get
            {
                List<object> vals = new List<object>();
                foreach (ListViewItem lvi in lvValues.Items)
                {
                    if (lvi.Checked && !isSelectAll(lvi))
                    {
                        vals.Add(lvi.Tag);
                    }
                }
                return vals;
            }
        }

        /// <summary>
        /// True when the list with the existing data table values is shown.
        /// </summary>
        public bool ExistingValuesShown
        {
            get { return !noExistingList && chkExisting.Checked; }
        }

        private bool isSelectAll(ListViewItem lvi)
        {
            return lvi.Index == 0 && lvi.Tag is string && (string)lvi.Tag == Resources.SelectAll;
        }

        /// <summary>
        /// Shows the values; those in keepChecked stay checked.
        /// </summary>
        private void fillList(List<object> values, List<object> keepChecked)
        {
            updating = true;
            lvValues.BeginUpdate();
            lvValues.Items.Clear();
            foreach (object o in values)
            {
                ListViewItem lvi = new ListViewItem(o == null ? string.Empty : o.ToString());
                lvi.Tag = o;
                lvi.Checked = keepChecked.Contains(o);
                lvValues.Items.Add(lvi);
            }
            lvValues.EndUpdate();
            updating = false;
        }

        private void lvValues_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (updating)
            {
                return;
            }
            updating = true;
            if (isSelectAll(e.Item))
            {
                foreach (ListViewItem lvi in lvValues.Items)
                {
                    lvi.Checked = e.Item.Checked;
                }
            }
            else if (!e.Item.Checked && lvValues.Items.Count > 0 && isSelectAll(lvValues.Items[0]))
            {
                // Clearing any value clears Select All.
                lvValues.Items[0].Checked = false;
            }
            updating = false;
        }

        private void chkExisting_CheckedChanged(object sender, EventArgs e)
        {
            if (updating)
            {
                return;
            }
            fillList(chkExisting.Checked ? existingValues : listValues, ValuesChecked);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each checked value fills a filter row, so at least one is needed.
            if (ValuesChecked.Count == 0)
            {
                HSIMsg.Show(DlgStr.ForceChooseItem);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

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
            this.lvValues = new ListView();
            this.chkExisting = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lvValues
            // 
            this.lvValues.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvValues.CheckBoxes = true;
            this.lvValues.Columns.Add(string.Empty, 260);
            this.lvValues.FullRowSelect = true;
            this.lvValues.HeaderStyle = ColumnHeaderStyle.None;
            this.lvValues.HideSelection = false;
            this.lvValues.Location = new Point(12, 12);
            this.lvValues.Name = "lvValues";
            this.lvValues.Size = new Size(290, 300);
            this.lvValues.TabIndex = 0;
            this.lvValues.UseCompatibleStateImageBehavior = false;
            this.lvValues.View = View.Details;
            this.lvValues.ItemChecked += new ItemCheckedEventHandler(this.lvValues_ItemChecked);
            // 
            // chkExisting
            // 
            this.chkExisting.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkExisting.AutoSize = true;
            this.chkExisting.Location = new Point(12, 320);
            this.chkExisting.Name = "chkExisting";
            this.chkExisting.TabIndex = 1;
            this.chkExisting.Text = "Show Existing Data Table Values";
            this.chkExisting.UseVisualStyleBackColor = true;
            this.chkExisting.CheckedChanged += new EventHandler(this.chkExisting_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.Location = new Point(12, 348);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(215, 348);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CheckedListViewDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(314, 388);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkExisting);
            this.Controls.Add(this.lvValues);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(260, 240);
            this.Name = "CheckedListViewDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Values";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
