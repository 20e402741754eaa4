using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace JalleRio
{
    /// <summary>
    /// Picks a line dash style from a DashStyleListBox, which draws a sample of each style.
    /// </summary>
    public class DashStyleDlg : Form
    {
        private DashStyleListBox lstDashStyle;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        public DashStyleDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The selected dash style. Set it before showing to preselect; an unlisted style selects Solid.
        /// </summary>
        public DashStyle DashStyle
        {
            get { return lstDashStyle.DashStyle; }
            set { lstDashStyle.DashStyle = value; }
        }

        private void lstDashStyle_DoubleClick(object sender, EventArgs e)
        {
            if (lstDashStyle.SelectedItem != null)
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
            this.lstDashStyle = new DashStyleListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstDashStyle
            // 
            this.lstDashStyle.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstDashStyle.IntegralHeight = false;
            this.lstDashStyle.Location = new Point(12, 12);
            this.lstDashStyle.Name = "lstDashStyle";
            this.lstDashStyle.Size = new Size(240, 260);
            this.lstDashStyle.TabIndex = 0;
            this.lstDashStyle.DoubleClick += new EventHandler(this.lstDashStyle_DoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 282);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(165, 282);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DashStyleDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(264, 322);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstDashStyle);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(220, 200);
            this.Name = "DashStyleDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Line Style";
            this.ResumeLayout(false);
        }
    }
}
