using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace JalleRio
{
    /// <summary>
    /// Picks a fill hatch style from a HatchStyleListBox, which draws a sample of each pattern.
    /// </summary>
    public class HatchStyleDlg : Form
    {
        private HatchStyleListBox lstHatchStyle;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        public HatchStyleDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The selected hatch style. Set it before showing to preselect.
        /// </summary>
        public HatchStyle HatchStyle
        {
            get { return lstHatchStyle.HatchStyle; }
            set { lstHatchStyle.HatchStyle = value; }
        }

        private void lstHatchStyle_DoubleClick(object sender, EventArgs e)
        {
            if (lstHatchStyle.SelectedItem != null)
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
            this.lstHatchStyle = new HatchStyleListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstHatchStyle
            // 
            this.lstHatchStyle.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstHatchStyle.IntegralHeight = false;
            this.lstHatchStyle.Location = new Point(12, 12);
            this.lstHatchStyle.Name = "lstHatchStyle";
            this.lstHatchStyle.Size = new Size(240, 260);
            this.lstHatchStyle.TabIndex = 0;
            this.lstHatchStyle.DoubleClick += new EventHandler(this.lstHatchStyle_DoubleClick);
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
            // HatchStyleDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(264, 322);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstHatchStyle);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(220, 200);
            this.Name = "HatchStyleDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Fill Pattern";
            this.ResumeLayout(false);
        }
    }
}
