/*
 * Shows one script action as a row with its index, a description and an Edit... button, plus a
 * right-click menu for changing the user description. A click on the row, the index or the
 * description marks the row selected, paints it light green and raises HighlightAction. Edit...
 * and a double-click on the description also select the row, then raise ActionEdit_Click with the
 * action. LoadDescription rebuilds the label each time the user description changes, and that
 * change is written into the action object itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Scripting.Display;
using JalleRio.Scripting;

namespace JalleRio.Scripting.Design
{
    public partial class ActionItem : UserControl
    {
        public delegate void ActionEditHandler(ScriptAction action);
        public delegate void ItemSelectedHandler(ActionItem item);

        /// <summary>
        /// Raised with the wrapped action when Edit... is pressed or the description is
        /// double-clicked, always after the row has selected itself.
        /// </summary>
        public event ActionEditHandler ActionEdit_Click;
        /// <summary>
        /// Raised after any click selects the row. This class only ever sets Selected to true, so
        /// clearing the other rows is left to whoever handles this event.
        /// </summary>
        public event ItemSelectedHandler HighlightAction;

        private ScriptAction action;  
        private Label indexLbl;
        private Label descLbl;
        private Button editBtn;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem editDescriptionToolStripMenuItem;
        private Panel panel1;
        private bool selected = false;
 
        public ActionItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The index gets a closing parenthesis, so 3 shows as "3)". The action is kept for the
        /// ScriptAction property, the edit event and the description menu.
        /// </summary>
        public ActionItem(int index, ScriptAction action) : this()
        {
            this.action = action;

            // Set index description
            indexLbl.Text = index.ToString() + ")";

            // Set display description
            LoadDescription();
        }

        /// <summary>
        /// The short description comes first, and the user description is appended after a colon
        /// only when it is not null or empty. For example, "SQL Query" with the user text "totals"
        /// becomes "SQL Query: totals".
        /// </summary>
        private void LoadDescription()
        {
            // Base description of action
            descLbl.Text = action.ShortDescription;

            // Add user description if there is one
            if (!String.IsNullOrEmpty(action.UserDescription))
            {
                descLbl.Text += ": " + action.UserDescription;
            }
        }

        // Selects this item when it or one of its children is clicked
        private void ActionItem_Click(object sender, EventArgs e)
        {
            Selected = true;

            // Highlight action in tree
            if (HighlightAction != null)
            {
                HighlightAction(this);
            }
        }

        // Corresponding action
        public ScriptAction ScriptAction
        {
            get { return this.action; }
        }

        // Tells if this action is selected
        public bool Selected
        {
            get { return selected; }

            set 
            {
                selected = value;

                // Set control to reflect selection 
                if (value)
                {
                    this.BackColor = Color.LightGreen;
                }
                else
                {
                    this.BackColor = SystemColors.Control;
                }
            }
        }

        // Edit action
        private void editBtn_Click(object sender, EventArgs e)
        {
            // Select this as well
            ActionItem_Click(sender, e);

            // Send the action of click
            if (ActionEdit_Click != null)
            {
                ActionEdit_Click(this.action);
            }
        }

        // Double click is the same as clicking Edit...
        private void descLbl_DoubleClick(object sender, EventArgs e)
        {
            editBtn_Click(sender, e);
        }

        // Keep the description from going past the Edit Button
        private void ActionItem_Resize(object sender, EventArgs e)
        {
            descLbl.Visible = true;
            // At the designed width of 602 the label gets 402 pixels. Starting after the 36-pixel
            // index label, it ends at 438, left of the Edit... button at 496.
            descLbl.Width = this.Width - 200;
        }

        // Right-click handler 
        private void ActionItem_MouseClick(object sender, MouseEventArgs e)
        {
            // Only need it for right button click
            if (e.Button == MouseButtons.Right)
            {
                // Show context menu
                contextMenu.Show(this, new Point(e.X,e.Y));
            }
        }

        // Handle edit description
        private void editDescriptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The caption is used for both the title and the prompt, and the box starts with the
            // current user description. Cancel leaves the action and the label unchanged.
            InputBoxDlg ibd = new InputBoxDlg(ScriptStr.EditDescriptionCaption, 
                ScriptStr.EditDescriptionCaption, action.UserDescription);
            if (ibd.ShowDialog() == DialogResult.OK)
            {
                action.UserDescription = ibd.NewValue();
                LoadDescription();
            }
        }

        #region Designer

        private IContainer components = null;

        /// <summary>
        /// components owns the context menu, which was created inside it, so disposing components
        /// also disposes the menu.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.indexLbl = new System.Windows.Forms.Label();
            this.descLbl = new System.Windows.Forms.Label();
            this.editBtn = new System.Windows.Forms.Button();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editDescriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // indexLbl
            // 
            this.indexLbl.Dock = System.Windows.Forms.DockStyle.Left;
            this.indexLbl.Location = new System.Drawing.Point(0, 0);
            this.indexLbl.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.indexLbl.Name = "indexLbl";
            this.indexLbl.Size = new System.Drawing.Size(36, 47);
            this.indexLbl.TabIndex = 0;
            this.indexLbl.Text = "Idx";
            this.indexLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.indexLbl.Click += new System.EventHandler(this.ActionItem_Click);
            // 
            // descLbl
            // 
            this.descLbl.Dock = System.Windows.Forms.DockStyle.Left;
            this.descLbl.Location = new System.Drawing.Point(36, 0);
            this.descLbl.Name = "descLbl";
            this.descLbl.Size = new System.Drawing.Size(213, 47);
            this.descLbl.TabIndex = 1;
            this.descLbl.Text = "Description";
            this.descLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.descLbl.Click += new System.EventHandler(this.ActionItem_Click);
            this.descLbl.DoubleClick += new System.EventHandler(this.descLbl_DoubleClick);
            // 
            // editBtn
            // 
            this.editBtn.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.editBtn.Location = new System.Drawing.Point(496, 6);
            this.editBtn.Name = "editBtn";
            this.editBtn.Size = new System.Drawing.Size(89, 36);
            this.editBtn.TabIndex = 2;
            this.editBtn.Text = "Edit...";
            this.editBtn.UseVisualStyleBackColor = true;
            this.editBtn.Click += new System.EventHandler(this.editBtn_Click);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editDescriptionToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(167, 26);
            // 
            // editDescriptionToolStripMenuItem
            // 
            this.editDescriptionToolStripMenuItem.Name = "editDescriptionToolStripMenuItem";
            this.editDescriptionToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.editDescriptionToolStripMenuItem.Text = "Edit Description...";
            this.editDescriptionToolStripMenuItem.Click += new System.EventHandler(this.editDescriptionToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.editBtn);
            this.panel1.Controls.Add(this.descLbl);
            this.panel1.Controls.Add(this.indexLbl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(602, 47);
            this.panel1.TabIndex = 3;
            // 
            // ActionItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "ActionItem";
            this.Size = new System.Drawing.Size(602, 47);
            this.Click += new System.EventHandler(this.ActionItem_Click);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ActionItem_MouseClick);
            this.Resize += new System.EventHandler(this.ActionItem_Resize);
            this.contextMenu.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
