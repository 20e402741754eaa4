/*
 * A WinForms panel that edits one Conditional object in place. The top half of a split container
 * holds a drop-down for the condition type and a text box for its text. The bottom half hosts an
 * ActionListEditor over the condition's Actions list. The public constructor stores the condition,
 * builds the action editor, then copies CType and CText into the two controls. After that, the
 * change handlers write each edit straight back to the object, so there is no separate save step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design {
    /// <summary>
    /// This is the logic for what occurs in a conditional (if, for, def, while, etc.)
    /// </summary>
    public class ConditionalEditor : UserControl {
        private IContainer components = null;

        /// <summary>
        /// The object being edited; the handlers change it directly, so whoever holds the same
        /// reference sees each edit at once.
        /// </summary>
        private readonly Conditional condition;

        private SplitContainer splitContainer1;
        private Label label2;
        private TextBox condBox;
        private Label label1;
        private ComboBox condCmbo;
        private IconDisplay condDisp;

        private ConditionalEditor() {
            this.InitializeComponent();
            // Sets the hint that the condition text is taken as python code; the icon itself
            // starts with Visible = false in InitializeComponent.
            this.condDisp.Show(IconDisplay.SymbolType.Information, "The contents of this field are used as python code. Do not include {{{ }}}");
        }

        /// <summary>
        /// Creates an instance of this editor for a given conditional object.
        /// </summary>
        /// <param name="condition">The condition object to be edited in the design</param>
        /// <param name="main">The main form for the script engine</param>
        /// <param name="editCustomCode">The function to be called when a custom code action is being edited</param>
        public ConditionalEditor(Conditional condition, HSIMain main, Action<CustomCode> editCustomCode) : this() {
            this.condition = condition;
            // The action editor is given the condition's own Actions list, so action edits also
            // land on the same object.
            ActionListEditor actionEditor = new ActionListEditor(main, condition.Actions, editCustomCode);
            actionEditor.Dock = DockStyle.Fill;
            this.splitContainer1.Panel2.Controls.Add(actionEditor);
            // Runs only after condition is assigned, since FillCondition reads from it; setting
            // the controls here also fires their change handlers, which write the same values
            // back.
            this.FillCondition();
        }

        /// <summary>
        /// Fills in the UI fields for the condition from the condition object
        /// </summary>
        private void FillCondition() {
            // The cast ties enum values to combo positions: the items are added as if, for, def,
            // while, so a CType with value 2 selects "def".
            this.condCmbo.SelectedIndex = (int)this.condition.CType;
            this.condBox.Text = this.condition.CText;
        }

        /// <summary>
        /// Handles the event that the user has changed the type of the condition
        /// </summary>
        private void condCmbo_SelectedIndexChanged(object sender, EventArgs e) {
            // The inverse of FillCondition's mapping, e.g. picking "while" (index 3) stores
            // CondType value 3.
            this.condition.CType = (Conditional.CondType)this.condCmbo.SelectedIndex;
        }

        /// <summary>
        /// Handles the event that the user has changed the condition's text
        /// </summary>
        private void condBox_TextChanged(object sender, EventArgs e) {
            // Runs on every keystroke, so CText always matches the box.
            this.condition.CText = this.condBox.Text;
        }

        /// <summary>
        /// Internal window UI code
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Internal window UI code
        /// </summary>
        private void InitializeComponent() {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.condDisp = new JalleRio.IconDisplay();
            this.label2 = new System.Windows.Forms.Label();
            this.condBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.condCmbo = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.condDisp);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.condBox);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.condCmbo);
            this.splitContainer1.Size = new System.Drawing.Size(656, 478);
            this.splitContainer1.SplitterDistance = 42;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            // 
            // condDisp
            // 
            this.condDisp.Location = new System.Drawing.Point(361, 10);
            this.condDisp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.condDisp.Name = "condDisp";
            this.condDisp.Size = new System.Drawing.Size(23, 23);
            this.condDisp.TabIndex = 4;
            this.condDisp.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(339, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 22);
            this.label2.TabIndex = 3;
            this.label2.Text = ":";
            // 
            // condBox
            // 
            this.condBox.Location = new System.Drawing.Point(141, 11);
            this.condBox.Name = "condBox";
            this.condBox.Size = new System.Drawing.Size(198, 21);
            this.condBox.TabIndex = 2;
            this.condBox.TextChanged += new System.EventHandler(this.condBox_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Condition";
            // 
            // condCmbo
            // 
            this.condCmbo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.condCmbo.FormattingEnabled = true;
            this.condCmbo.Items.AddRange(new object[] {
            "if",
            "for",
            "def",
            "while"});
            this.condCmbo.Location = new System.Drawing.Point(75, 10);
            this.condCmbo.Name = "condCmbo";
            this.condCmbo.Size = new System.Drawing.Size(60, 23);
            this.condCmbo.TabIndex = 0;
            this.condCmbo.SelectedIndexChanged += new System.EventHandler(this.condCmbo_SelectedIndexChanged);
            // 
            // ConditionalEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ConditionalEditor";
            this.Size = new System.Drawing.Size(656, 478);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
