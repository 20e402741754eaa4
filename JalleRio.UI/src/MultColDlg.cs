using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Shows the rows of a table in columns and lets the user pick one row. SelectedItem() is
    /// the row's index in the table given, so the caller can read the row back from its own
    /// copy of the table.
    /// </summary>
    public class MultColDlg : Form
    {
        private Label lblList;
        private ListView lvRows;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="table">rows to show, one column per table column</param>
        /// <param name="title">window title</param>
        /// <param name="label">text above the list</param>
        /// <param name="okText">text of the accept button</param>
        public MultColDlg(DataTable table, string title, string label, string okText)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(title))
            {
                Text = title;
            }
            if (!string.IsNullOrEmpty(label))
            {
                lblList.Text = label;
            }
            if (!string.IsNullOrEmpty(okText))
            {
                btnOK.Text = okText;
            }

            // BeginUpdate holds repainting until EndUpdate, so the list draws once after all
            // columns and rows are in.
            lvRows.BeginUpdate();
            foreach (DataColumn col in table.Columns)
            {
                lvRows.Columns.Add(col.ColumnName, 120);
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                DataRow dr = table.Rows[r];
                // The first cell makes the item and each later cell a subitem, so an item's cells
                // line up with the headers added above.
                ListViewItem lvi = new ListViewItem(dr[0].ToString());
                for (int c = 1; c < table.Columns.Count; c++)
                {
                    lvi.SubItems.Add(dr[c].ToString());
                }
                // The row index travels with the item, so it stays right whatever the list shows.
                lvi.Tag = r;
                lvRows.Items.Add(lvi);
            }
            foreach (ColumnHeader ch in lvRows.Columns)
            {
                // Columns fit the wider of header and content.
                ch.Width = -2;
            }
            lvRows.EndUpdate();
            if (lvRows.Items.Count > 0)
            {
                // Preselecting the first row lets OK return row 0 without a click. An empty table
                // leaves nothing selected, and SelectedItem() then returns -1.
                lvRows.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Index of the chosen row in the table, or -1 when no row is selected.
        /// </summary>
        public int SelectedItem()
        {
            if (lvRows.SelectedItems.Count == 0)
            {
                return -1;
            }
            // Tag always holds the int row index set in the constructor, so this cast holds for
            // every item.
            return (int)lvRows.SelectedItems[0].Tag;
        }

        private void lvRows_DoubleClick(object sender, EventArgs e)
        {
            // A double-click that selects nothing leaves the dialog open.
            if (lvRows.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
                Close();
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

        private void InitializeComponent()
        {
            this.lblList = new Label();
            this.lvRows = new ListView();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblList
            // 
            this.lblList.AutoSize = true;
            this.lblList.Location = new Point(12, 9);
            this.lblList.Name = "lblList";
            this.lblList.TabIndex = 0;
            // 
            // lvRows
            // 
            this.lvRows.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvRows.FullRowSelect = true;
            this.lvRows.GridLines = true;
            this.lvRows.HideSelection = false;
            this.lvRows.Location = new Point(12, 28);
            this.lvRows.MultiSelect = false;
            this.lvRows.Name = "lvRows";
            this.lvRows.Size = new Size(460, 260);
            this.lvRows.TabIndex = 1;
            this.lvRows.UseCompatibleStateImageBehavior = false;
            this.lvRows.View = View.Details;
            this.lvRows.DoubleClick += new EventHandler(this.lvRows_DoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 298);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(385, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // MultColDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(484, 338);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lvRows);
            this.Controls.Add(this.lblList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(320, 220);
            this.Name = "MultColDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
