using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Sets the data marker priority: which kinds of marker a data point shows and which wins
    /// when a point has several. The value is a string of digits, highest priority first
    /// (1 event, 2 cause, 3 action, 4 note with rich text, 5 note), as read by VStats.
    /// Checked kinds are used in the listed order; unchecked ones are left out.
    /// </summary>
    public class MarkerPriDlg : Form
    {
        /// <summary>
        /// All kinds, in the order the unchecked ones are appended.
        /// </summary>
        private const string allKinds = "12345";

        private Label lblList;
        private CheckedListBox lstKinds;
        private Button btnUp;
        private Button btnDown;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="value">current priority digits, e.g. "12345"</param>
        public MarkerPriDlg(string value)
        {
            InitializeComponent();
            // Null is treated as empty, so all five kinds are listed unchecked.
            string current = value ?? string.Empty;
            // The kinds in the value come first, in its order and checked; the rest follow
            // unchecked.
            foreach (char c in current)
            {
                // Unknown digits and repeats are dropped. For example, "3319" lists 3 and 1
                // checked, then 2, 4 and 5 unchecked, so an unchanged OK yields "31".
                if (allKinds.IndexOf(c) > -1 && findKind(c) == -1)
                {
                    lstKinds.Items.Add(new ListItem(kindLabel(c), c), true);
                }
            }
            foreach (char c in allKinds)
            {
                if (findKind(c) == -1)
                {
                    lstKinds.Items.Add(new ListItem(kindLabel(c), c), false);
                }
            }
            if (lstKinds.Items.Count > 0)
            {
                lstKinds.SelectedIndex = 0;
            }
        }

        private static string kindLabel(char kind)
        {
            switch (kind)
            {
                case '1': return Resources.Event;
                case '2': return Resources.Cause;
                case '3': return Resources.Action;
                case '4': return Resources.Note + " (" + Resources.RTF + ")";
                // Only '5' reaches this case, because callers pass only characters of allKinds.
                default: return Resources.Note;
            }
        }

        private int findKind(char kind)
        {
            for (int i = 0; i < lstKinds.Items.Count; i++)
            {
                if ((char)((ListItem)lstKinds.Items[i]).Data() == kind)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The checked kinds' digits in list order, e.g. "213".
        /// </summary>
        public string Value()
        {
            // With nothing checked the result is an empty string.
            string val = string.Empty;
            for (int i = 0; i < lstKinds.Items.Count; i++)
            {
                if (lstKinds.GetItemChecked(i))
                {
                    val += ((ListItem)lstKinds.Items[i]).Data().ToString();
                }
            }
            return val;
        }

        private void moveSelected(int step)
        {
            int i = lstKinds.SelectedIndex;
            int j = i + step;
            // Does nothing without a selection or at either end of the list.
            if (i < 0 || j < 0 || j >= lstKinds.Items.Count)
            {
                return;
            }
            object item = lstKinds.Items[i];
            // A reinserted item comes back unchecked, so its check state is read first and
            // restored after the move.
            bool isChecked = lstKinds.GetItemChecked(i);
            lstKinds.Items.RemoveAt(i);
            lstKinds.Items.Insert(j, item);
            lstKinds.SetItemChecked(j, isChecked);
            // The moved item stays selected, so repeated Up or Down keep moving the same kind.
            lstKinds.SelectedIndex = j;
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            moveSelected(-1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            moveSelected(1);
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
            this.lstKinds = new CheckedListBox();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblList
            // 
            this.lblList.Location = new Point(12, 9);
            this.lblList.Name = "lblList";
            this.lblList.Size = new Size(260, 30);
            this.lblList.TabIndex = 0;
            this.lblList.Text = "Checked markers are shown; higher in the list wins.";
            // 
            // lstKinds
            // 
            this.lstKinds.CheckOnClick = true;
            this.lstKinds.FormattingEnabled = true;
            this.lstKinds.IntegralHeight = false;
            this.lstKinds.Location = new Point(12, 42);
            this.lstKinds.Name = "lstKinds";
            this.lstKinds.Size = new Size(180, 110);
            this.lstKinds.TabIndex = 1;
            // 
            // btnUp
            // 
            this.btnUp.Location = new Point(200, 42);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(72, 28);
            this.btnUp.TabIndex = 2;
            this.btnUp.Text = "Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new Point(200, 76);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(72, 28);
            this.btnDown.TabIndex = 3;
            this.btnDown.Text = "Down";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 164);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(185, 164);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // MarkerPriDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 204);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.lstKinds);
            this.Controls.Add(this.lblList);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MarkerPriDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = CfgStr.markerpri;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
