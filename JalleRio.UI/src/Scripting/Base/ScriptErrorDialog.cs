/*
 * Error dialog showing a message beside a warning icon, with a read-only detail box that starts
 * collapsed. The constructor shrinks the form by the box height and hides the box, and the Details
 * button reverses or repeats both steps together, so form height and box visibility stay in step.
 */
using System;
using System.Windows.Forms;

namespace JalleRio.Scripting.Base
{
    public partial class ScriptErrorDialog : Form
    {
        public ScriptErrorDialog(String errormsg, String errordetail)
        {
            InitializeComponent();
            this.errorLabel.Text = errormsg;
            this.detailBox.Text = errordetail;
            // The box is docked at the bottom, so removing its height from the form cuts the box
            // off.
            this.Size = new System.Drawing.Size(this.Width, this.Height - this.detailBox.Height);
            this.detailBox.Visible = false;
            this.iconDisplay.Show(IconDisplay.SymbolType.Warning);
        }

        private void detailBtn_Click(object sender, EventArgs e)
        {
            if (this.detailBox.Visible)
            {
                this.detailBox.Visible = false;
                this.Size = new System.Drawing.Size(this.Width, this.Height - this.detailBox.Height);
            }
            else
            {
                this.detailBox.Visible = true;
                this.Size = new System.Drawing.Size(this.Width, this.Height + this.detailBox.Height);
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
