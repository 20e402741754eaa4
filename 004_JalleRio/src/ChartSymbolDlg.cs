using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Picks a chart marker symbol from a ChartSymbolListBox, which draws each symbol.
    /// </summary>
    public class ChartSymbolDlg : Form
    {
        private ChartSymbolListBox lstChartSymbol;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        public ChartSymbolDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The selected marker number. Set it before showing to preselect.
        /// </summary>
        public int ChartSymbol
        {
            get { return lstChartSymbol.ChartSymbol; }
            set { lstChartSymbol.ChartSymbol = value; }
        }

        private void lstChartSymbol_DoubleClick(object sender, EventArgs e)
        {
            if (lstChartSymbol.SelectedItem != null)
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
            this.lstChartSymbol = new ChartSymbolListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstChartSymbol
            // 
            this.lstChartSymbol.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstChartSymbol.IntegralHeight = false;
            this.lstChartSymbol.Location = new Point(12, 12);
            this.lstChartSymbol.Name = "lstChartSymbol";
            this.lstChartSymbol.Size = new Size(240, 260);
            this.lstChartSymbol.TabIndex = 0;
            this.lstChartSymbol.DoubleClick += new EventHandler(this.lstChartSymbol_DoubleClick);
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
            // ChartSymbolDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(264, 322);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstChartSymbol);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(220, 200);
            this.Name = "ChartSymbolDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Marker Type";
            this.ResumeLayout(false);
        }
    }
}
