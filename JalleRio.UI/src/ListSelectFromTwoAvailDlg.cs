/*
 * Lets the user build a list of selected names by moving entries between three list boxes:
 * unassigned names, names assigned elsewhere, and the selection. The constructor fills the two
 * source boxes and moves any preselected names across. The Add buttons and double-clicks move
 * entries into the selection, while Remove, double-click and Clear all send them back. Where a
 * returning name goes depends on whether it appears in the caller's unassigned list. After the
 * form closes with OK, getSelection reads the selection; Fill from... closes with Retry instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
	/// <summary>
	/// dialog for item picking.  Designed to be a list picker for "scale" unit list.
	/// It has a list of assignable items that displays another list of "selected" items.
	/// When you click OK, this dialog builds the selected list.  Each item has a data object attached so you can retain extra info.
	/// This dialog is used in GainSeek to create the custom graph group library on-the-fly.
	/// Edited 6/14 - Added lstAvail list box which is a list of items that are already assigned to other groups and therefore is not modifiable.
	/// </summary>
	public class ListSelectFromTwoAvailDlg : Form
    {
        private Label lblSel;
        private Label lblUnassign;
		private Button btnCancel;
		private Button btnOK;
        private Button btnClear;
		private Button btnRemove;
        private Button btnAddUnassigned;
		private ListBox lstSel;
		private ListBox lstUnassign;
		private Label lblCaption;
        private ListBox lstAvail;
        private Label lblAvail;
        private Button btnAddAssigned;
        private Button btnFill;
        private HelpProvider helpProvider;
        /// <summary>
        /// Holds the caller's own list, not a copy. It decides which source box a name returns to,
        /// so later changes the caller makes to that list change the routing.
        /// </summary>
        private List<string> unassignedList = new List<string>();
        private IContainer components = null;

		/// <summary>
		/// construct the window.
		/// </summary>
        public ListSelectFromTwoAvailDlg(List<string> unassignedLst, List<string> availableList, List<string> selectedList, string itemDesc, string dlgText, string winText)
			{
			InitializeComponent();
			if( dlgText != null ) this.Text = dlgText;
			if( winText != null ) lblCaption.Text = winText;

            // Only labels that contain the [item] placeholder change; the description replaces
            // every occurrence.
            if (itemDesc != null)
                {
                lblUnassign.Text = lblUnassign.Text.Replace("[item]", itemDesc);
                lblSel.Text = lblSel.Text.Replace("[item]", itemDesc);
                lblAvail.Text = lblAvail.Text.Replace("[item]", itemDesc);
                }
            unassignedList = unassignedLst;
            if (availableList != null)
            {
                foreach (string str in availableList)
                {
                    ListItem item = new ListItem(str, "");
                    lstAvail.Items.Add(item);
                }
            }
            if (unassignedList != null)
			    {
			    foreach( string str in unassignedList )
				    {
                    ListItem item = new ListItem(str, "");
				    lstUnassign.Items.Add(item);
				    }
			    }
			// Preselected names are moved out of the source boxes. A name found in the unassigned
			// list is taken from lstUnassign and any other name from lstAvail. A name in neither
			// box is dropped, and each pass moves only the first matching entry.
			if( selectedList != null )
				{ // preload selected lists.
				foreach( string str in selectedList )
					{
                    if (unassignedList != null && unassignedList.Contains(str))
                        {
                        foreach (ListItem item in lstUnassign.Items)
                            {
                            if (item.ToString() == str)
                                {
                                moveToSelectedFromUnassigned(item);
                                break;
                                }
                            }
                        }
                    else
                        {
                        foreach (ListItem item in lstAvail.Items)
                            {
                            if (item.ToString() == str)
                                {
                                moveToSelectedFromAvail(item);
                                break;
                                }
                            }
                        }
					}
                }
            if (lstUnassign.Items.Count > 0)
                lstUnassign.SelectedIndex = 0;
            if (lstAvail.Items.Count > 0)
                lstAvail.SelectedIndex = 0;
            if (lstSel.Items.Count > 0)
                lstSel.SelectedIndex = 0;
            }


		private void btnRemove_Click(object sender, System.EventArgs e)
			{ // remove from selected list.
			int useIndex = -1;
			if( lstSel.SelectedIndices.Count > 0 ) useIndex = lstSel.SelectedIndices[0];
			// Moves the selected entries back one at a time, always taking the first one still
			// selected, because each removal shifts the indices of the rest.
			while (lstSel.SelectedItems.Count > 0)
				{ // remove from the selected list, add to all items list.
                returnToAll((ListItem)lstSel.SelectedItems[0]);
				}
			lstSel.Focus();
			// Re-selects near the old spot. If entry 4 was the first one selected and three
			// entries remain, 4 exceeds the last index 2, so entry 2 is selected; otherwise the
			// same index is reused.
			if( lstSel.Items.Count > 0 && useIndex > -1 )
				{ // keep the selection in approx same place.
				if( useIndex > lstSel.Items.Count-1 )
					lstSel.SelectedIndex = lstSel.Items.Count-1;
				else
					lstSel.SelectedIndex = useIndex;
				}
			}

		private void btnAdd_Click(object sender, System.EventArgs e)
			{ // remove from all list, add to selected list.
			int useIndex = -1;
			if( lstUnassign.SelectedIndices.Count > 0 ) useIndex = lstUnassign.SelectedIndices[0];
            while (lstUnassign.SelectedItems.Count > 0)
                { // add to the selected list.
                moveToSelectedFromUnassigned((ListItem)lstUnassign.SelectedItems[0]);
                }
			if( lstUnassign.Items.Count > 0 && useIndex > -1)
				{ // keep the selection in approx same place.
				if( useIndex > lstUnassign.Items.Count-1 )
					lstUnassign.SelectedIndex = lstUnassign.Items.Count-1;
				else
					lstUnassign.SelectedIndex = useIndex;
				}
			lstUnassign.Focus();
			}

        private void btnOK_Click(object sender, EventArgs e)
        {
			DialogResult = DialogResult.OK;
			this.Close();
        }

		private void btnCancel_Click(object sender, System.EventArgs e)
			{
			DialogResult = DialogResult.Cancel;
			this.Close();
			}

		/// <summary>
		/// Sends a name to lstUnassign only if it is in the caller's unassigned list and to
		/// lstAvail otherwise, so a name that started in neither box lands in lstAvail. A new
		/// ListItem carries over the text and the Data() value.
		/// </summary>
		private void returnToAll(ListItem item)
			{ // add to all list, remove from selected list.
			string str = item.ToString();
			if( unassignedList != null && unassignedList.Contains(str) )
				lstUnassign.Items.Add(new ListItem(str, item.Data()));
            else
                lstAvail.Items.Add(new ListItem(str, item.Data()));
            lstSel.Items.Remove(item);
			}

        private void moveToSelectedFromUnassigned(ListItem item)
            {
            string str = item.ToString();
            lstSel.Items.Add(new ListItem(str, item.Data()));

            // The entry leaves its source box only while that box is enabled. A disabled box keeps
            // the entry, and the name then shows in both boxes.
            if( lstUnassign.Enabled )
                lstUnassign.Items.Remove(item);
            }

        private void moveToSelectedFromAvail(ListItem item)
            {
            string str = item.ToString();
            lstSel.Items.Add(new ListItem(str, item.Data()));

            if (lstAvail.Enabled)
                lstAvail.Items.Remove(item);
            }

		/// <summary>
		/// get the selected item list (after user exits with OK)
		/// </summary>
		/// <returns></returns>
        public List<string> getSelection()
			{
            // Returns the names in lstSel's display order. lstSel is not sorted, so this is the
            // order in which they were added; attached data is not returned.
            List<string> retLst = new List<string>();
            foreach (ListItem item in lstSel.Items)
                { // grab the string.
                retLst.Add(item.ToString());
				}
			return retLst;
			}

		private void listAll_DblClick(object sender, System.EventArgs e)
			{ // want same action as btnAdd_Click.
			btnAdd_Click(sender, e);
			}

		private void listSel_DblClick(object sender, System.EventArgs e)
			{ // want same action as btnRemove_Click.
			btnRemove_Click(sender, e);
			}

        /// <summary>
        /// Sends every entry in lstSel back through returnToAll, so each one lands in lstUnassign
        /// or lstAvail by the same rule Remove uses.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
            {
            while (lstSel.Items.Count > 0)
                {
                returnToAll((ListItem)lstSel.Items[0]);
                }
            }

        private void btnAddAssigned_Click(object sender, EventArgs e)
            { // remove from the avail list, and add to the selected list.
            int useIndex = -1;
            if (lstAvail.SelectedIndices.Count > 0) useIndex = lstAvail.SelectedIndices[0];
            while (lstAvail.SelectedItems.Count > 0)
                { // add to the selected list.
                moveToSelectedFromAvail((ListItem)lstAvail.SelectedItems[0]);
                }
            if (lstAvail.Items.Count > 0 && useIndex > -1)
                { // keep the selection in approx same place.
                if (useIndex > lstAvail.Items.Count - 1)
                    lstAvail.SelectedIndex = lstAvail.Items.Count - 1;
                else
                    lstAvail.SelectedIndex = useIndex;
                }
            lstAvail.Focus();
            }

        private void lstAvail_DoubleClick(object sender, EventArgs e)
            {
            btnAddAssigned_Click(sender, e);
            }

        /// <summary>
        /// Closes with Retry instead of OK or Cancel, so the caller can tell this button apart from
        /// those two.
        /// </summary>
        private void btnFill_Click(object sender, EventArgs e)
            {
            this.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.Close();
            }

        // goes to current help file and display this topic.
        public void SetHelp(string topicid)
            {
            // Points the form's help at a topic ID inside the help file named in
            // InitializeComponent, so asking for help on the form opens that topic.
            helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            helpProvider.SetHelpKeyword(this, topicid);
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            }

        /// <summary>
        /// AcceptButton and CancelButton map Enter to OK and Escape to Cancel. Both source boxes
        /// are Sorted, so names sent back to them fall into sorted position, while lstSel keeps
        /// insertion order. All three boxes allow extended multiple selection.
        /// </summary>
        private void InitializeComponent()
            {
            this.lblSel = new Label();
            this.lblUnassign = new Label();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.btnClear = new Button();
            this.btnRemove = new Button();
            this.btnAddUnassigned = new Button();
            this.lstSel = new ListBox();
            this.lstUnassign = new ListBox();
            this.lblCaption = new Label();
            this.lstAvail = new ListBox();
            this.lblAvail = new Label();
            this.btnAddAssigned = new Button();
            this.btnFill = new Button();
            this.helpProvider = new HelpProvider();
            this.SuspendLayout();
            // 
            // lblSel
            // 
            this.lblSel.AutoSize = true;
            this.lblSel.Location = new Point(467, 79);
            this.lblSel.Name = "lblSel";
            this.lblSel.Size = new Size(93, 13);
            this.lblSel.TabIndex = 16;
            this.lblSel.Text = "Assigned [item]";
            // 
            // lblUnassign
            // 
            this.lblUnassign.AutoSize = true;
            this.lblUnassign.Location = new Point(12, 79);
            this.lblUnassign.Name = "lblUnassign";
            this.lblUnassign.Size = new Size(108, 13);
            this.lblUnassign.TabIndex = 11;
            this.lblUnassign.Text = "Unassigned [item]";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(470, 469);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(195, 469);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new Point(377, 281);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(87, 28);
            this.btnClear.TabIndex = 15;
            this.btnClear.Text = "&Clear all";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new Point(377, 247);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(87, 28);
            this.btnRemove.TabIndex = 14;
            this.btnRemove.Text = "<< Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnAddUnassigned
            // 
            this.btnAddUnassigned.Location = new Point(288, 157);
            this.btnAddUnassigned.Name = "btnAddUnassigned";
            this.btnAddUnassigned.Size = new Size(87, 28);
            this.btnAddUnassigned.TabIndex = 13;
            this.btnAddUnassigned.Text = "Add >>";
            this.btnAddUnassigned.UseVisualStyleBackColor = true;
            this.btnAddUnassigned.Click += new EventHandler(this.btnAdd_Click);
            // 
            // lstSel
            // 
            this.lstSel.FormattingEnabled = true;
            this.lstSel.Location = new Point(470, 95);
            this.lstSel.Name = "lstSel";
            this.lstSel.SelectionMode = SelectionMode.MultiExtended;
            this.lstSel.Size = new Size(267, 368);
            this.lstSel.TabIndex = 17;
            this.lstSel.DoubleClick += new EventHandler(this.listSel_DblClick);
            // 
            // lstUnassign
            // 
            this.lstUnassign.FormattingEnabled = true;
            this.lstUnassign.Location = new Point(15, 95);
            this.lstUnassign.Name = "lstUnassign";
            this.lstUnassign.SelectionMode = SelectionMode.MultiExtended;
            this.lstUnassign.Size = new Size(267, 160);
            this.lstUnassign.Sorted = true;
            this.lstUnassign.TabIndex = 12;
            this.lstUnassign.DoubleClick += new EventHandler(this.listAll_DblClick);
            // 
            // lblCaption
            // 
            this.helpProvider.SetHelpNavigator(this.lblCaption, HelpNavigator.TableOfContents);
            this.lblCaption.Location = new Point(12, 9);
            this.lblCaption.MaximumSize = new Size(1000, 150);
            this.lblCaption.Name = "lblCaption";
            this.helpProvider.SetShowHelp(this.lblCaption, true);
            this.lblCaption.Size = new Size(725, 70);
            this.lblCaption.TabIndex = 20;
            this.lblCaption.Text = "[Select From the List.]";
            this.lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lstAvail
            // 
            this.lstAvail.FormattingEnabled = true;
            this.lstAvail.Location = new Point(15, 303);
            this.lstAvail.Name = "lstAvail";
            this.lstAvail.SelectionMode = SelectionMode.MultiExtended;
            this.lstAvail.Size = new Size(267, 160);
            this.lstAvail.Sorted = true;
            this.lstAvail.TabIndex = 21;
            this.lstAvail.DoubleClick += new EventHandler(this.lstAvail_DoubleClick);
            // 
            // lblAvail
            // 
            this.lblAvail.AutoSize = true;
            this.lblAvail.Location = new Point(12, 287);
            this.lblAvail.Name = "lblAvail";
            this.lblAvail.Size = new Size(140, 13);
            this.lblAvail.TabIndex = 22;
            this.lblAvail.Text = "Assigned to other users";
            // 
            // btnAddAssigned
            // 
            this.btnAddAssigned.Location = new Point(288, 376);
            this.btnAddAssigned.Name = "btnAddAssigned";
            this.btnAddAssigned.Size = new Size(87, 28);
            this.btnAddAssigned.TabIndex = 23;
            this.btnAddAssigned.Text = "Add >>";
            this.btnAddAssigned.UseVisualStyleBackColor = true;
            this.btnAddAssigned.Click += new EventHandler(this.btnAddAssigned_Click);
            // 
            // btnFill
            // 
            this.btnFill.Location = new Point(650, 469);
            this.btnFill.Name = "btnFill";
            this.btnFill.Size = new Size(87, 28);
            this.btnFill.TabIndex = 24;
            this.btnFill.Text = "Fill from...";
            this.btnFill.UseVisualStyleBackColor = true;
            this.btnFill.Click += new EventHandler(this.btnFill_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // ListSelectFromTwoAvailDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(749, 508);
            this.Controls.Add(this.btnFill);
            this.Controls.Add(this.btnAddAssigned);
            this.Controls.Add(this.lblAvail);
            this.Controls.Add(this.lstAvail);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblSel);
            this.Controls.Add(this.lblUnassign);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAddUnassigned);
            this.Controls.Add(this.lstSel);
            this.Controls.Add(this.lstUnassign);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListSelectFromTwoAvailDlg";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select From List";
            this.ResumeLayout(false);
            this.PerformLayout();
            }
	}
}
