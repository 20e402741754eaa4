using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Retrieval;

namespace JalleRio
{
    /// <summary>
    /// Picks the saved layout of the report's static data grid (Default or a named layout) and
    /// the font and colour its data is drawn in.
    /// </summary>
    public class DataGridDlg : Form
    {
        private HSIADO ado;
        private HSICfg cfg;
        private HSIHIL hil;
        /// <summary>
        /// True reads the SPC layout titles, false the DMS ones.
        /// </summary>
        private bool spc;
        private Font fnt;
        private Color clr;

        private Label lblList;
        private ListBox lstX;
        private Label lblSample;
        private Button btnFont;
        private Button btnColor;
        private Button btnOK;
        private Button btnCancel;
        private HelpProvider helpProvider;
        private IContainer components = null;

        /// <param name="hsiado">database</param>
        /// <param name="config">configuration whose report table holds the layouts</param>
        /// <param name="hsihil">permissions of the user</param>
        /// <param name="spc">SPC (true) or DMS (false) grid layouts</param>
        /// <param name="title">window title</param>
        /// <param name="label">text above the list</param>
        /// <param name="selected">name of the current layout</param>
        /// <param name="owner">form that owns the dialog; null for none</param>
        /// <param name="helpKeyword">help topic id; empty for none</param>
        /// <param name="font">current data font</param>
        /// <param name="color">current data colour</param>
        public DataGridDlg(HSIADO hsiado, HSICfg config, HSIHIL hsihil, bool spc, string title, string label, string selected,
                           IWin32Window owner, string helpKeyword, Font font, Color color)
        {
            InitializeComponent();
            ado = hsiado;
            cfg = config;
            hil = hsihil;
            this.spc = spc;
            // May be null. The sample then keeps the label's font, and Fnt stays null until a font
            // is picked.
            fnt = font;
            clr = color;
            if (!string.IsNullOrEmpty(title))
            {
                Text = title;
            }
            if (!string.IsNullOrEmpty(label))
            {
                lblList.Text = label;
            }
            // Owners that are not Forms are ignored.
            if (owner is Form)
            {
                Owner = (Form)owner;
            }
            if (!string.IsNullOrEmpty(helpKeyword))
            {
                // Topics are looked up by id in the help file set in InitializeComponent.
                helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
                helpProvider.SetHelpKeyword(this, helpKeyword);
                helpProvider.SetShowHelp(this, true);
            }
            // The list must be filled before an item is selected, and the sample only needs the
            // font and colour set above.
            fillList();
            selectItem(selected);
            showSample();
        }

        /// <summary>
        /// The chosen layout name; null when nothing is selected.
        /// </summary>
        public object Selected()
        {
            return lstX.SelectedItem;
        }

        /// <summary>
        /// The data font.
        /// </summary>
        public Font Fnt
        {
            // Fnt and Clr change as soon as a dialog is accepted, and Cancel does not undo that.
            // Read them only after OK.
            get { return fnt; }
        }

        /// <summary>
        /// The data colour.
        /// </summary>
        public Color Clr
        {
            get { return clr; }
        }

        /// <summary>
        /// Default first, then the saved layout names in order.
        /// </summary>
        private void fillList()
        {
            // Default is always at index 0, so the list is never empty and selectItem can fall
            // back to it.
            lstX.Items.Add(Properties.Resources.Default);
            HSIReport rpt = new HSIReport(ado, cfg, Main.User().UserValue(UserItem.name));
            string[] names = rpt.GetNames(spc ? HSIReportType.SPCDataGridTitles : HSIReportType.DMSDataGridTitles);
            // Names are sorted before trimming, so one with leading spaces sorts by its untrimmed
            // text.
            Array.Sort(names);
            foreach (string name in names)
            {
                string nm = name.Trim();
                // Blank names are skipped. Names that are equal after trimming, including one
                // equal to the Default text, are listed once. Contains compares case-sensitively.
                if (nm.Length > 0 && !lstX.Items.Contains(nm))
                {
                    lstX.Items.Add(nm);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; Default when the name is not listed.
        /// </summary>
        private void selectItem(string selected)
        {
            int i = -1;
            if (!string.IsNullOrEmpty(selected))
            {
                // Trimmed to match the trimmed list entries.
                i = WinFunctions.FindStringExactCaseSensitive(lstX, selected.Trim());
            }
            if (i > -1)
            {
                lstX.SelectedIndex = i;
            }
            else if (lstX.Items.Count > 0)
            {
                // Always reached on a miss, since Default is present.
                lstX.SelectedIndex = 0;
            }
        }

        private void showSample()
        {
            if (fnt != null)
            {
                lblSample.Font = fnt;
            }
            lblSample.ForeColor = clr;
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            if (fnt != null)
            {
                dlg.Font = fnt;
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Stored fonts keep whole point sizes, as in the chart settings tree.
                Font picked = dlg.Font;
                // Math.Round rounds halves to even: 10.5 gives 10, 11.5 gives 12, 9.75 gives 10.
                fnt = new Font(picked.FontFamily, (float)Math.Round(picked.Size), picked.Style);
                showSample();
            }
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = clr;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                clr = dlg.Color;
                showSample();
            }
        }

        private void lstX_DoubleClick(object sender, EventArgs e)
        {
            // Only accepts when a row is selected.
            if (lstX.SelectedItem != null)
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
            this.lblList = new Label();
            this.lstX = new ListBox();
            this.lblSample = new Label();
            this.btnFont = new Button();
            this.btnColor = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.helpProvider = new HelpProvider();
            this.SuspendLayout();
            // 
            // lblList
            // 
            this.lblList.AutoSize = true;
            this.lblList.Location = new Point(12, 9);
            this.lblList.Name = "lblList";
            this.lblList.TabIndex = 0;
            // 
            // lstX
            // 
            this.lstX.FormattingEnabled = true;
            this.lstX.IntegralHeight = false;
            this.lstX.Location = new Point(12, 28);
            this.lstX.Name = "lstX";
            this.lstX.Size = new Size(300, 200);
            this.lstX.TabIndex = 1;
            this.lstX.DoubleClick += new EventHandler(this.lstX_DoubleClick);
            // 
            // lblSample
            // 
            this.lblSample.BorderStyle = BorderStyle.FixedSingle;
            this.lblSample.Location = new Point(12, 236);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new Size(300, 36);
            this.lblSample.TabIndex = 2;
            this.lblSample.Text = "AaBbYyZz 0123456789";
            this.lblSample.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnFont
            // 
            this.btnFont.Location = new Point(12, 280);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new Size(87, 28);
            this.btnFont.TabIndex = 3;
            this.btnFont.Text = "Font...";
            this.btnFont.UseVisualStyleBackColor = true;
            this.btnFont.Click += new EventHandler(this.btnFont_Click);
            // 
            // btnColor
            // 
            this.btnColor.Location = new Point(105, 280);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new Size(87, 28);
            this.btnColor.TabIndex = 4;
            this.btnColor.Text = "Color...";
            this.btnColor.UseVisualStyleBackColor = true;
            this.btnColor.Click += new EventHandler(this.btnColor_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 322);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(225, 322);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // DataGridDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 362);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnColor);
            this.Controls.Add(this.btnFont);
            this.Controls.Add(this.lblSample);
            this.Controls.Add(this.lstX);
            this.Controls.Add(this.lblList);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataGridDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Data Grid";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
