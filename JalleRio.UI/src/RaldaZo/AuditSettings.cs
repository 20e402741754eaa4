using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Properties;

namespace RaldaZo
{
    /// <summary>
    /// Display settings of the audit trail grid: which of its nine columns are shown (bit 1 for
    /// the first column, 2 for the second, up to 256 for the ninth) and whether rows alternate
    /// in colour.
    /// </summary>
    public class AuditSettings : Form
    {
        private CheckBox[] chkCols;
        private GroupBox grpCols;
        private CheckBox chkAltGrid;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="dispcolls">bit mask of the shown columns</param>
        /// <param name="altgridrows">rows alternate in colour</param>
        public AuditSettings(int dispcolls, bool altgridrows)
        {
            InitializeComponent();
            for (int i = 0; i < chkCols.Length; i++)
            {
                // Bit i of the mask sets checkbox i, so a mask of 5 (binary 101) checks the first
                // and third columns. Bits above the ninth are ignored.
                chkCols[i].Checked = DRANERELMath.BitIsSet(dispcolls, 1 << i);
            }
            chkAltGrid.Checked = altgridrows;
        }

        public bool AltGrid()
        {
            return chkAltGrid.Checked;
        }

        /// <summary>
        /// Bit mask of the checked columns.
        /// </summary>
        public int DispColls()
        {
            // This is the inverse of the constructor, so only the low nine bits survive a round
            // trip: 0x205 comes back as 5. With no column checked the result is 0.
            int mask = 0;
            for (int i = 0; i < chkCols.Length; i++)
            {
                if (chkCols[i].Checked)
                    mask |= 1 << i;
            }
            return mask;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // The labels are the grid's column headers, in the grid's column order.
            string[] names = new string[] {
                Resources.AUDIT_IDX, Resources.AUDIT_USER_NAME, Resources.AUDIT_DATE_TIME,
                Resources.AUDIT_AUDIT_TYPE, Resources.AUDIT_CONFIG_NO, Resources.AUDIT_TABLE_NAME,
                Resources.AUDIT_AUDIT_KEY, Resources.AUDIT_EVENT, Resources.AUDIT_CHANGES };
            this.grpCols = new GroupBox();
            this.chkCols = new CheckBox[names.Length];
            this.chkAltGrid = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.grpCols.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkCols
            // 
            for (int i = 0; i < names.Length; i++)
            {
                CheckBox chk = new CheckBox();
                chk.AutoSize = true;
                chk.Location = new Point(12, 20 + i * 24);
                chk.Name = "chkCol" + (i + 1).ToString();
                chk.TabIndex = i;
                chk.Text = names[i];
                chk.UseVisualStyleBackColor = true;
                this.chkCols[i] = chk;
                this.grpCols.Controls.Add(chk);
            }
            // 
            // grpCols
            // 
            this.grpCols.Location = new Point(12, 12);
            this.grpCols.Name = "grpCols";
            this.grpCols.Size = new Size(240, 20 + names.Length * 24 + 8);
            this.grpCols.TabIndex = 0;
            this.grpCols.TabStop = false;
            this.grpCols.Text = "Columns";
            // 
            // chkAltGrid
            // 
            this.chkAltGrid.AutoSize = true;
            this.chkAltGrid.Location = new Point(12, this.grpCols.Bottom + 10);
            this.chkAltGrid.Name = "chkAltGrid";
            this.chkAltGrid.TabIndex = 1;
            this.chkAltGrid.Text = "Alternate row colors";
            this.chkAltGrid.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, this.chkAltGrid.Top + 34);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(165, this.btnOK.Top);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AuditSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(264, this.btnOK.Bottom + 12);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkAltGrid);
            this.Controls.Add(this.grpCols);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuditSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Audit Trail Settings";
            this.grpCols.ResumeLayout(false);
            this.grpCols.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
