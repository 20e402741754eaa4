using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Dialog that hosts the editor of one action. The editors write into the action as the user
    /// works, so the dialog only has a button to close it. By default it is a fixed dialog sized
    /// to the editor, without a control box; callers change that for editors that can be resized.
    /// </summary>
    public class ActionEditorForm : Form
    {
        private IContainer components = null;
        private Panel editorPanel;
        private Panel buttonPanel;
        private Button okBtn;

        public ActionEditorForm(ScriptAction action)
        {
            InitializeComponent();
            Text = action.ShortDescription;
        }

        /// <summary>
        /// Puts the editor in the dialog, filling it, and sizes the dialog to the editor's size.
        /// </summary>
        public void EmbedEditor(Control editor)
        {
            editorPanel.Controls.Clear();
            ClientSize = new Size(Math.Max(editor.Width, 300), editor.Height + buttonPanel.Height);
            editor.Dock = DockStyle.Fill;
            editorPanel.Controls.Add(editor);
        }

        private void buttonPanel_Resize(object sender, EventArgs e)
        {
            okBtn.Left = (buttonPanel.ClientSize.Width - okBtn.Width) / 2;
        }

        #region Windows Form Designer generated code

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
            this.editorPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.okBtn = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // editorPanel
            // 
            this.editorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorPanel.Location = new System.Drawing.Point(0, 0);
            this.editorPanel.Name = "editorPanel";
            this.editorPanel.Size = new System.Drawing.Size(500, 300);
            this.editorPanel.TabIndex = 0;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.okBtn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 300);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(500, 56);
            this.buttonPanel.TabIndex = 1;
            this.buttonPanel.Resize += new System.EventHandler(this.buttonPanel_Resize);
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(200, 8);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(100, 40);
            this.okBtn.TabIndex = 0;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            // 
            // ActionEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okBtn;
            this.ClientSize = new System.Drawing.Size(500, 356);
            this.ControlBox = false;
            this.Controls.Add(this.editorPanel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActionEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Action";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
