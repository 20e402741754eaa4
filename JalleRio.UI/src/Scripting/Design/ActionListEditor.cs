using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Edits an ordered list of script actions in place: each action is a numbered row, and the
    /// buttons add, delete and reorder them. Editing goes through ActionOperations, which hands
    /// custom code to the caller's editor.
    /// </summary>
    public class ActionListEditor : UserControl
    {
        private readonly HSIMain main;
        private readonly List<ScriptAction> actions;
        private readonly Action<CustomCode> editCustomCode;
        /// <summary>
        /// Index of the selected action in the list, or -1 for none.
        /// </summary>
        private int selectedIndex = -1;

        private IContainer components = null;
        private Panel buttonPanel;
        private Button addBtn;
        private Button deleteBtn;
        private Button upBtn;
        private Button downBtn;
        private FlowLayoutPanel itemPanel;

        private ActionListEditor()
        {
            InitializeComponent();
        }

        /// <param name="main">The main object the action editors work with</param>
        /// <param name="actions">The list that is edited; changes are made to it directly</param>
        /// <param name="editCustomCode">Called to edit a custom code action</param>
        public ActionListEditor(HSIMain main, List<ScriptAction> actions, Action<CustomCode> editCustomCode)
            : this()
        {
            this.main = main;
            this.actions = actions;
            this.editCustomCode = editCustomCode;
            LoadActions();
        }

        /// <summary>
        /// Rebuilds the rows from the list, numbered from 1, keeping the selection.
        /// </summary>
        private void LoadActions()
        {
            // Keeps the selection in range after a delete: removing index 2 of 3 leaves index 1,
            // and an empty list gives -1.
            if (selectedIndex >= actions.Count)
                selectedIndex = actions.Count - 1;

            itemPanel.SuspendLayout();
            // Old rows are removed and disposed one at a time, since Controls.Clear only detaches
            // controls and does not dispose them.
            while (itemPanel.Controls.Count > 0)
            {
                Control old = itemPanel.Controls[0];
                itemPanel.Controls.RemoveAt(0);
                old.Dispose();
            }
            for (int cntr = 0; cntr < actions.Count; cntr++)
            {
                ActionItem item = new ActionItem(cntr + 1, actions[cntr]);
                item.Width = ItemWidth;
                item.Selected = (cntr == selectedIndex);
                item.ActionEdit_Click += new ActionItem.ActionEditHandler(EditAction);
                item.HighlightAction += new ActionItem.ItemSelectedHandler(SelectItem);
                itemPanel.Controls.Add(item);
            }
            itemPanel.ResumeLayout();
            UpdateButtons();
        }

        private int ItemWidth
        {
            // Leaves room for a vertical scrollbar plus a 10 px margin, so rows do not cause
            // horizontal scrolling; the width is never below 100. With a client width of 656 and a
            // 17 px scrollbar, rows are 629 wide.
            get { return Math.Max(100, itemPanel.ClientSize.Width - 10 - SystemInformation.VerticalScrollBarWidth); }
        }

        private void UpdateButtons()
        {
            deleteBtn.Enabled = selectedIndex >= 0;
            upBtn.Enabled = selectedIndex > 0;
            downBtn.Enabled = selectedIndex >= 0 && selectedIndex < actions.Count - 1;
        }

        /// <summary>
        /// A clicked row becomes the only selected one.
        /// </summary>
        private void SelectItem(ActionItem item)
        {
            // A row's position in the panel equals its index in the list, because LoadActions adds
            // the rows in list order.
            selectedIndex = itemPanel.Controls.IndexOf(item);
            foreach (ActionItem other in itemPanel.Controls)
            {
                if (other != item)
                    other.Selected = false;
            }
            UpdateButtons();
        }

        private void EditAction(ScriptAction action)
        {
            ActionOperations.EditAction(action, main, editCustomCode);
            // The editor may have changed the description. The rows are rebuilt after the click
            // that got here has finished, because that click may belong to a row being replaced.
            if (!IsDisposed && IsHandleCreated)
                BeginInvoke(new MethodInvoker(LoadActions));
        }

        /// <summary>
        /// The new action goes after the selected one, or at the end, and opens in its editor.
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e)
        {
            ScriptAction action = ActionOperations.PromptForNewAction();
            if (action == null)
                return;

            // With action 2 selected the new one goes in at 3; with nothing selected it is
            // appended.
            int index = (selectedIndex >= 0) ? selectedIndex + 1 : actions.Count;
            actions.Insert(index, action);
            selectedIndex = index;
            LoadActions();
            // Called after the rebuild so the new row exists and is selected; EditAction schedules
            // another rebuild of its own.
            EditAction(action);
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            if (selectedIndex < 0)
                return;
            ScriptAction action = actions[selectedIndex];
            if (DRANERELMsg.Show("Delete the action \"" + action.ShortDescription + "\"?", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                actions.RemoveAt(selectedIndex);
                LoadActions();
            }
        }

        private void upBtn_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void downBtn_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }

        private void MoveSelected(int step)
        {
            int target = selectedIndex + step;
            // Does nothing with no selection or at either end; otherwise swaps with the neighbour,
            // and the selection moves with the action.
            if (selectedIndex < 0 || target < 0 || target >= actions.Count)
                return;
            ScriptAction action = actions[selectedIndex];
            actions[selectedIndex] = actions[target];
            actions[target] = action;
            selectedIndex = target;
            LoadActions();
        }

        private void itemPanel_Resize(object sender, EventArgs e)
        {
            // Only existing rows are resized here; LoadActions sets the width on rows it creates.
            int width = ItemWidth;
            foreach (Control item in itemPanel.Controls)
                item.Width = width;
        }

        #region Component Designer generated code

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
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.addBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.upBtn = new System.Windows.Forms.Button();
            this.downBtn = new System.Windows.Forms.Button();
            this.itemPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.downBtn);
            this.buttonPanel.Controls.Add(this.upBtn);
            this.buttonPanel.Controls.Add(this.deleteBtn);
            this.buttonPanel.Controls.Add(this.addBtn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(656, 50);
            this.buttonPanel.TabIndex = 0;
            // 
            // addBtn
            // 
            this.addBtn.Location = new System.Drawing.Point(5, 5);
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new System.Drawing.Size(130, 40);
            this.addBtn.TabIndex = 0;
            this.addBtn.Text = "Add Action...";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // deleteBtn
            // 
            this.deleteBtn.Location = new System.Drawing.Point(141, 5);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(100, 40);
            this.deleteBtn.TabIndex = 1;
            this.deleteBtn.Text = "Delete";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // upBtn
            // 
            this.upBtn.Location = new System.Drawing.Point(247, 5);
            this.upBtn.Name = "upBtn";
            this.upBtn.Size = new System.Drawing.Size(100, 40);
            this.upBtn.TabIndex = 2;
            this.upBtn.Text = "Move Up";
            this.upBtn.UseVisualStyleBackColor = true;
            this.upBtn.Click += new System.EventHandler(this.upBtn_Click);
            // 
            // downBtn
            // 
            this.downBtn.Location = new System.Drawing.Point(353, 5);
            this.downBtn.Name = "downBtn";
            this.downBtn.Size = new System.Drawing.Size(110, 40);
            this.downBtn.TabIndex = 3;
            this.downBtn.Text = "Move Down";
            this.downBtn.UseVisualStyleBackColor = true;
            this.downBtn.Click += new System.EventHandler(this.downBtn_Click);
            // 
            // itemPanel
            // 
            this.itemPanel.AutoScroll = true;
            this.itemPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.itemPanel.Location = new System.Drawing.Point(0, 50);
            this.itemPanel.Name = "itemPanel";
            this.itemPanel.Size = new System.Drawing.Size(656, 428);
            this.itemPanel.TabIndex = 1;
            this.itemPanel.WrapContents = false;
            this.itemPanel.Resize += new System.EventHandler(this.itemPanel_Resize);
            // 
            // ActionListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.itemPanel);
            this.Controls.Add(this.buttonPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ActionListEditor";
            this.Size = new System.Drawing.Size(656, 478);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
