using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Pick one item (or several) from a plain list. The list comes from strings, from
    /// label/value pairs, or from one column of a database table.
    /// </summary>
    public class ListDlg : Form
    {
        private bool multiSelect = false;

        private Label lblList;
        private ListBox lstX;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <summary>
        /// List of strings. With multiSelect, Selected() gives the ListBox selection collection;
        /// otherwise it gives the selected string or null.
        /// </summary>
        public ListDlg(List<string> items, string title, string prompt, string selected, bool multiSelect)
        {
            InitializeComponent();
            setText(title, prompt);
            this.multiSelect = multiSelect;
            if (multiSelect)
            {
                lstX.SelectionMode = SelectionMode.MultiExtended;
            }
            foreach (string item in items)
            {
                lstX.Items.Add(item);
            }
            selectItem(selected);
        }

        /// <summary>
        /// Label/value pairs: column 0 is shown, column 1 is returned by Data(). The selection is
        /// matched on the label.
        /// </summary>
        public ListDlg(string[,] items, string title, string prompt, string selected)
        {
            InitializeComponent();
            setText(title, prompt);
            for (int i = 0; i < items.GetLength(0); i++)
            {
                lstX.Items.Add(new ListItem(items[i, 0], items[i, 1]));
            }
            selectItem(selected);
        }

        /// <summary>
        /// The first column of "Select [select] From [table] Where [where] Order By [order]".
        /// </summary>
        public ListDlg(HSIADO ado, string select, string table, string where, string order, string selected)
        {
            InitializeComponent();
            DataTable dt = ado.GetDataTable(select, table, where, order);
            foreach (DataRow dr in dt.Rows)
            {
                string val = dr[0].ToString();
                if (!lstX.Items.Contains(val))
                {
                    lstX.Items.Add(val);
                }
            }
            selectItem(selected);
        }

        private void setText(string title, string prompt)
        {
            if (!string.IsNullOrEmpty(title))
            {
                Text = title;
            }
            if (!string.IsNullOrEmpty(prompt))
            {
                lblList.Text = prompt;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the shown text; nothing is selected when it is absent.
        /// </summary>
        private void selectItem(string selected)
        {
            if (string.IsNullOrEmpty(selected))
            {
                return;
            }
            int i = WinFunctions.FindStringExactCaseSensitive(lstX, selected);
            if (i > -1)
            {
                lstX.SetSelected(i, true);
                lstX.TopIndex = i;
            }
        }

        /// <summary>
        /// Multi-select: the ListBox.SelectedObjectCollection. Single select: the selected item,
        /// or null when nothing is selected.
        /// </summary>
        public object Selected()
        {
            if (multiSelect)
            {
                return lstX.SelectedItems;
            }
            return lstX.SelectedItem;
        }

        /// <summary>
        /// The value paired with the selected label, or null when nothing is selected or the list
        /// holds plain strings.
        /// </summary>
        public object Data()
        {
            ListItem itm = lstX.SelectedItem as ListItem;
            if (itm == null)
            {
                return null;
            }
            return itm.Data();
        }

        private void lstX_DoubleClick(object sender, EventArgs e)
        {
            if (lstX.SelectedItem != null)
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
            this.lstX = new ListBox();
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
            this.lblList.Text = DlgStr.SelectItem;
            // 
            // lstX
            // 
            this.lstX.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstX.FormattingEnabled = true;
            this.lstX.IntegralHeight = false;
            this.lstX.Location = new Point(12, 28);
            this.lstX.Name = "lstX";
            this.lstX.Size = new Size(300, 260);
            this.lstX.TabIndex = 1;
            this.lstX.DoubleClick += new EventHandler(this.lstX_DoubleClick);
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
            this.btnCancel.Location = new Point(225, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ListDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 338);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstX);
            this.Controls.Add(this.lblList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(260, 220);
            this.Name = "ListDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Item";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
