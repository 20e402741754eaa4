using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Restricts the part number list of the retrieval dialog to parts with data in a period
    /// and/or matching a filter. The period comes from PeriodDlg and the filter from FilterDlg.
    /// Optionally the same period and filter are applied to the retrieval itself.
    /// </summary>
    public class RestrictDlg : Form
    {
        private string period;
        private string filter;
        private bool spc;
        private HSICfg cfg;

        private CheckBox chkPeriod;
        private TextBox txtPeriod;
        private Button btnPeriod;
        private CheckBox chkFilter;
        private TextBox txtFilter;
        private Button btnFilter;
        private CheckBox chkApply;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="period">period string as PeriodDlg returns it</param>
        /// <param name="usePeriod">restrict by the period</param>
        /// <param name="filter">filter name, or a quick filter in braces</param>
        /// <param name="useFilter">restrict by the filter</param>
        /// <param name="spc">SPC (true) or DMS (false) data</param>
        /// <param name="applyToRetrieval">also use the period and filter for the retrieval</param>
        public RestrictDlg(string period, bool usePeriod, string filter, bool useFilter, bool spc, bool applyToRetrieval)
        {
            InitializeComponent();
            cfg = Main.Config();
            this.spc = spc;
            // Null arguments become empty strings, so the Length checks here and in UsePeriod and
            // UseFilter never see null.
            this.period = period ?? string.Empty;
            this.filter = filter ?? string.Empty;
            if (this.period.Length == 0)
            {
                // Starts from the configured default period, as the retrieval period does.
                this.period = cfg.GetCfgStr(spc ? CfgItem.periodspc : CfgItem.perioddms);
            }
            chkPeriod.Checked = usePeriod;
            chkFilter.Checked = useFilter;
            chkApply.Checked = applyToRetrieval;
            // Runs after the default period is filled in, so the box shows the default rather than
            // an empty text.
            showPeriod();
            showFilter();
        }

        /// <summary>
        /// The chosen period string.
        /// </summary>
        public string Period()
        {
            return period;
        }

        /// <summary>
        /// The chosen filter; empty when none.
        /// </summary>
        public string Filter()
        {
            return filter;
        }

        /// <summary>
        /// True when the period restriction is on and a period is set.
        /// </summary>
        public bool UsePeriod()
        {
            // A ticked box with no period still means no period restriction.
            return chkPeriod.Checked && period.Length > 0;
        }

        /// <summary>
        /// True when the filter restriction is on and a filter is chosen.
        /// </summary>
        public bool UseFilter()
        {
            // A ticked box with no filter still means no filter restriction.
            return chkFilter.Checked && filter.Length > 0;
        }

        /// <summary>
        /// Reflects the box alone, even when neither restriction is in effect.
        /// </summary>
        public bool ApplyToRetrieval()
        {
            return chkApply.Checked;
        }

        private void showPeriod()
        {
            string text = period;
            if (period.Length > 0)
            {
                try
                {
                    text = new DRANERELPeriod(cfg, period).DisplayString();
                }
                catch (Exception)
                {
                    // A period the calendar cannot read is shown as stored.
                    text = period;
                }
            }
            txtPeriod.Text = text;
            // Set here as well as in chkPeriod_CheckedChanged, because that handler does not run
            // when the box starts and stays unchecked.
            btnPeriod.Enabled = chkPeriod.Checked;
        }

        private void showFilter()
        {
            txtFilter.Text = filter;
            // Set here for the same reason as the period button: an unchanged unchecked box raises
            // no CheckedChanged.
            btnFilter.Enabled = chkFilter.Checked;
        }

        private void btnPeriod_Click(object sender, EventArgs e)
        {
            PeriodDlg dlg = new PeriodDlg(cfg, period, false, false, 0);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The period changes only on OK; Cancel keeps the previous one.
                period = dlg.Period();
                showPeriod();
            }
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            // SPC data uses program filters and DMS data uses printer filters.
            FilterType ftype = spc ? FilterType.Program : FilterType.Printer;
            FilterDlg dlg = new FilterDlg(Main.ADO(), cfg, Main.HIL(), Main.Filter, ftype, string.Empty, string.Empty, filter);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                object sel = dlg.Selected();
                // All data means no filter.
                if (sel == null || sel.ToString() == Resources.AllData)
                {
                    filter = string.Empty;
                }
                else
                {
                    // The filter is kept as the selected item's text.
                    filter = sel.ToString();
                }
                showFilter();
            }
        }

        private void chkPeriod_CheckedChanged(object sender, EventArgs e)
        {
            btnPeriod.Enabled = chkPeriod.Checked;
        }

        private void chkFilter_CheckedChanged(object sender, EventArgs e)
        {
            btnFilter.Enabled = chkFilter.Checked;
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
            this.chkPeriod = new CheckBox();
            this.txtPeriod = new TextBox();
            this.btnPeriod = new Button();
            this.chkFilter = new CheckBox();
            this.txtFilter = new TextBox();
            this.btnFilter = new Button();
            this.chkApply = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // chkPeriod
            // 
            this.chkPeriod.AutoSize = true;
            this.chkPeriod.Location = new Point(12, 12);
            this.chkPeriod.Name = "chkPeriod";
            this.chkPeriod.TabIndex = 0;
            this.chkPeriod.Text = "Only list items with data in this period:";
            this.chkPeriod.UseVisualStyleBackColor = true;
            this.chkPeriod.CheckedChanged += new EventHandler(this.chkPeriod_CheckedChanged);
            // 
            // txtPeriod
            // 
            this.txtPeriod.Location = new Point(30, 34);
            this.txtPeriod.Name = "txtPeriod";
            this.txtPeriod.ReadOnly = true;
            this.txtPeriod.Size = new Size(300, 20);
            this.txtPeriod.TabIndex = 1;
            this.txtPeriod.TabStop = false;
            // 
            // btnPeriod
            // 
            this.btnPeriod.Location = new Point(336, 32);
            this.btnPeriod.Name = "btnPeriod";
            this.btnPeriod.Size = new Size(32, 23);
            this.btnPeriod.TabIndex = 2;
            this.btnPeriod.Text = "...";
            this.btnPeriod.UseVisualStyleBackColor = true;
            this.btnPeriod.Click += new EventHandler(this.btnPeriod_Click);
            // 
            // chkFilter
            // 
            this.chkFilter.AutoSize = true;
            this.chkFilter.Location = new Point(12, 68);
            this.chkFilter.Name = "chkFilter";
            this.chkFilter.TabIndex = 3;
            this.chkFilter.Text = "Only list items with data matching this filter:";
            this.chkFilter.UseVisualStyleBackColor = true;
            this.chkFilter.CheckedChanged += new EventHandler(this.chkFilter_CheckedChanged);
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new Point(30, 90);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.ReadOnly = true;
            this.txtFilter.Size = new Size(300, 20);
            this.txtFilter.TabIndex = 4;
            this.txtFilter.TabStop = false;
            // 
            // btnFilter
            // 
            this.btnFilter.Location = new Point(336, 88);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new Size(32, 23);
            this.btnFilter.TabIndex = 5;
            this.btnFilter.Text = "...";
            this.btnFilter.UseVisualStyleBackColor = true;
            this.btnFilter.Click += new EventHandler(this.btnFilter_Click);
            // 
            // chkApply
            // 
            this.chkApply.AutoSize = true;
            this.chkApply.Location = new Point(12, 126);
            this.chkApply.Name = "chkApply";
            this.chkApply.TabIndex = 6;
            this.chkApply.Text = "Also use this period and filter for the retrieval";
            this.chkApply.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(281, 160);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RestrictDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(380, 200);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkApply);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.chkFilter);
            this.Controls.Add(this.btnPeriod);
            this.Controls.Add(this.txtPeriod);
            this.Controls.Add(this.chkPeriod);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RestrictDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Restrict List";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
