/*
 * Lets the user pick one defect entry from a list of ID and description pairs, then hands back its
 * numeric ID and its text. One constructor lists every entry from Main.DMDL. The other lists the
 * defects of a named process and falls back to every entry when none of those could be added.
 * Descriptions already in the caller's list are skipped, and each one added is appended to that
 * list. A Validating handler on the list flags an empty selection, and a double-click accepts only
 * when an item is selected.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;
using JalleRio.Retrieval;

#endregion

namespace JalleRio
{
    /// <summary>
    /// A form to select a defect, either from all available defects (option 1) or from those for a given process (option 2).
    /// </summary>
    public class SelectDefectDlg : Form
    {
        private Label lblD;
        private Button btnCancel;
        private Button btnOK;
        private HelpProvider helpProvider;
        private Label lblNoSelection;
        private ListBox lstD;
        private IContainer components = null;

        /// <summary>
        /// Option 1 constructor, fills list with unique defects, sets caption.
        /// </summary>
        public SelectDefectDlg(string dmdlTable, string dfctLbl)
        {
            InitializeComponent();

            Text = HSIStrings.GetResourceString(Resources.NewItem, dfctLbl);
            lblD.Text = HSIStrings.GetResourceString(Resources.SelectItem, dfctLbl);
            
            // An empty process name makes fillList go straight to the full list, and the fresh
            // list means nothing is excluded.
            fillList("", new System.Collections.Generic.List<string>());
        }

        /// <summary>
        /// Option 2 constructor, fills list with process-appropriate selection, or all available if process not found.
        /// Prohibits duplication.
        /// </summary>
        public SelectDefectDlg(string process, System.Collections.Generic.List<string> selected)
        {
            InitializeComponent();
            
            Text = HSIStrings.GetResourceString(Resources.AddItem, Main.Config().GetStr(CfgItem.dfctlabel));
            lblD.Text = HSIStrings.GetResourceString(Resources.SelectItem, Main.Config().GetStr(CfgItem.dfctlabel));

            fillList(process, selected);
        }

        /// <summary>
        /// Fills the selection list.
        /// </summary>
        /// <param name="process">Name of process, or empty string if "all" are wanted.</param>
        /// <param name="selected">A list of already selected items (Description) to be prohibited.</param>
        private void fillList(string process, System.Collections.Generic.List<string> selected)
        {
            // Process defects come first. Each description is added only once, so repeats in the
            // query result, or ones already in selected, are dropped.
            if (!string.IsNullOrEmpty(process))
            {
                var lst = DMSProcess.GetDefectsForProcess(Main.ADO(), Main.Config(), process);
                foreach (DMDLEntry ent in lst)
                {
                    if (!selected.Contains(ent.Description))
                    {
                        lstD.Items.Add(new KeyValueItem(ent.ID.ToString(), ent.Description));
                        // This also changes the caller's list, so afterwards it holds every
                        // description shown in this dialog.
                        selected.Add(ent.Description);
                    }
                }
            }

            // If there are no processes OR none were found for this process, add all.
            if (lstD.Items.Count == 0)
            {
                var all = Main.DMDL.GetAll(true);
                foreach (DMDLEntry ent in all)
                {
                    if (!selected.Contains(ent.Description))
                    {
                        lstD.Items.Add(new KeyValueItem(ent.ID.ToString(), ent.Description));
                        selected.Add(ent.Description);
                    }
                }
            }
        }

        public int ID()
        {
            // Requires a selection; the key is the entry ID, stored as text by fillList.
            KeyValueItem kv = (KeyValueItem)lstD.SelectedItem;
            return Convert.ToInt32(kv.Key);
        }

        public string Description()
        {
            // Returns the text shown for the selected item in the list.
            return lstD.Text;
        }

        private void lstD_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lblNoSelection.Visible)
                lblNoSelection.Visible = false;
        }

        /// <summary>
        /// Shows the red notice and holds focus when nothing is chosen; lstD_SelectedIndexChanged
        /// hides the notice again.
        /// </summary>
        private void lstD_Validating(object sender, CancelEventArgs e)
        {
            if (lstD.SelectedItem == null)
            {
                lblNoSelection.Visible = true;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Double-clicking an item accepts the dialog as OK does; with no selection the
        /// double-click does nothing.
        /// </summary>
        private void lstD_DoubleClick(object sender, EventArgs e)
        {
            if (lstD.SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
                Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblD = new Label();
            btnCancel = new Button();
            btnOK = new Button();
            helpProvider = new HelpProvider();
            lblNoSelection = new Label();
            lstD = new ListBox();
            SuspendLayout();
            //
            // lblD
            //
            lblD.AutoSize = true;
            lblD.Location = new Point(12, 9);
            lblD.Name = "lblD";
            lblD.Size = new Size(118, 13);
            lblD.TabIndex = 0;
            lblD.Text = "Select new [defect]";
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(319, 222);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(87, 28);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(84, 222);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(87, 28);
            btnOK.TabIndex = 2;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            //
            // helpProvider
            //
            helpProvider.HelpNamespace = "GainSeek.chm";
            //
            // lblNoSelection
            //
            lblNoSelection.AutoSize = true;
            lblNoSelection.ForeColor = Color.Red;
            lblNoSelection.ImeMode = ImeMode.NoControl;
            lblNoSelection.Location = new Point(24, 200);
            lblNoSelection.Name = "lblNoSelection";
            lblNoSelection.Size = new Size(103, 13);
            lblNoSelection.TabIndex = 7;
            lblNoSelection.Text = "Nothing selected";
            lblNoSelection.Visible = false;
            //
            // lstD
            //
            lstD.FormattingEnabled = true;
            lstD.Location = new Point(15, 26);
            lstD.Name = "lstD";
            lstD.Size = new Size(462, 173);
            lstD.TabIndex = 8;
            lstD.SelectedIndexChanged += new EventHandler(lstD_SelectedIndexChanged);
            lstD.DoubleClick += new EventHandler(lstD_DoubleClick);
            lstD.Validating += new CancelEventHandler(lstD_Validating);
            //
            // SelectDefectDlg
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(491, 262);
            Controls.Add(lstD);
            Controls.Add(lblNoSelection);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(lblD);
            Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            helpProvider.SetHelpKeyword(this, "7020");
            helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SelectDefectDlg";
            helpProvider.SetShowHelp(this, true);
            StartPosition = FormStartPosition.CenterParent;
            Text = "New [Defect]";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
