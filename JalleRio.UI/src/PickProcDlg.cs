using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Picks one DMS process from the process list, with the same searchable list the standard
    /// picker uses (StdSelectorControl in process mode).
    /// </summary>
    public class PickProcDlg : Form
    {
        private bool allowNone;

        private StdSelectorControl stdSelector;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="allowNone">OK may be pressed with no process selected; Process() is then empty</param>
        public PickProcDlg(bool allowNone)
        {
            InitializeComponent();
            this.allowNone = allowNone;
            HSICfg cfg = Main.Config();
            Text = HSIStrings.GetResourceString(Properties.Resources.SelectItem, cfg.GetStr(CfgItem.proclabel));
            stdSelector.MultiSelect = false;
            stdSelector.FillControl(Main.ADO(), cfg, StdSelectorControl.FillType.DMSProc, Main.User().UserValue(UserItem.Init));
            // Double-click goes through the same check as the OK button, so it cannot close the
            // dialog empty when allowNone is false.
            stdSelector.LV.DoubleClick += new EventHandler(this.btnOK_Click);
        }

        /// <summary>
        /// The selected process, or an empty string.
        /// </summary>
        public string Process()
        {
            if (stdSelector.SelectedCount > 0)
            {
                // MultiSelect is off, so the first entry is the only one; Item1 is the process.
                return stdSelector.GetSelection()[0].Item1;
            }
            return string.Empty;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK has no DialogResult of its own, unlike Cancel, so the dialog stays open until
            // this handler sets one.
            if (!allowNone && stdSelector.SelectedCount == 0)
            {
                HSIMsg.Show(Properties.Resources.PleaseSelectItem);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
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
            this.stdSelector = new StdSelectorControl();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // stdSelector
            // 
            this.stdSelector.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.stdSelector.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.stdSelector.Location = new Point(12, 12);
            this.stdSelector.Name = "stdSelector";
            this.stdSelector.Size = new Size(460, 440);
            this.stdSelector.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.Location = new Point(12, 462);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(385, 462);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PickProcDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(484, 502);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.stdSelector);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(360, 360);
            this.Name = "PickProcDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
