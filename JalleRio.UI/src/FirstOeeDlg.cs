using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Picks the first of the five consecutive trace fields that hold the OEE values. The
    /// fields from the chosen one on are read in order as Available, Scheduled, Good, Total and
    /// Ideal (DStats), and the dialog shows that mapping for the current choice.
    /// </summary>
    public class FirstOeeDlg : Form
    {
        private static readonly string[] oeeNames = { "Available", "Scheduled", "Good", "Total", "Ideal" };

        private HSICfg cfg;
        private bool showMapping;

        private Label lblList;
        private ListBox lstTrace;
        private Label lblMapping;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="id">current first trace number</param>
        /// <param name="defaultID">trace number chosen when id is not a defined trace</param>
        /// <param name="showMapping">show which trace field feeds each OEE value</param>
        public FirstOeeDlg(int id, string defaultID, bool showMapping)
        {
            InitializeComponent();
            cfg = Main.Config();
            this.showMapping = showMapping;
            lblMapping.Visible = showMapping;

            foreach (int num in cfg.DefinedTrace(false))
            {
                lstTrace.Items.Add(new ListItem(cfg.TraceLabel(num), num));
            }

            if (!selectTrace(id))
            {
                int def;
                if (!(int.TryParse(defaultID, out def) && selectTrace(def)) && lstTrace.Items.Count > 0)
                {
                    lstTrace.SelectedIndex = 0;
                }
            }
            showOeeMapping();
        }

        private bool selectTrace(int num)
        {
            for (int i = 0; i < lstTrace.Items.Count; i++)
            {
                if ((int)((ListItem)lstTrace.Items[i]).Data() == num)
                {
                    lstTrace.SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The chosen trace number; 0 when nothing is selected.
        /// </summary>
        public int ID()
        {
            if (lstTrace.SelectedItem == null)
            {
                return 0;
            }
            return (int)((ListItem)lstTrace.SelectedItem).Data();
        }

        /// <summary>
        /// The label of the chosen trace; empty when nothing is selected.
        /// </summary>
        public string TraceLabel()
        {
            if (lstTrace.SelectedItem == null)
            {
                return string.Empty;
            }
            return lstTrace.SelectedItem.ToString();
        }

        private void showOeeMapping()
        {
            if (!showMapping)
            {
                return;
            }
            string text = string.Empty;
            int first = ID();
            if (first > 0)
            {
                for (int i = 0; i < oeeNames.Length; i++)
                {
                    text += oeeNames[i] + ": " + cfg.TraceLabel(first + i) + Environment.NewLine;
                }
            }
            lblMapping.Text = text;
        }

        private void lstTrace_SelectedIndexChanged(object sender, EventArgs e)
        {
            showOeeMapping();
        }

        private void lstTrace_DoubleClick(object sender, EventArgs e)
        {
            if (lstTrace.SelectedItem != null)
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
            this.lstTrace = new ListBox();
            this.lblMapping = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblList
            // 
            this.lblList.AutoSize = true;
            this.lblList.Location = new Point(12, 9);
            this.lblList.Name = "lblList";
            this.lblList.TabIndex = 0;
            this.lblList.Text = CfgStr.firstoeetrace;
            // 
            // lstTrace
            // 
            this.lstTrace.FormattingEnabled = true;
            this.lstTrace.IntegralHeight = false;
            this.lstTrace.Location = new Point(12, 28);
            this.lstTrace.Name = "lstTrace";
            this.lstTrace.Size = new Size(300, 180);
            this.lstTrace.TabIndex = 1;
            this.lstTrace.SelectedIndexChanged += new EventHandler(this.lstTrace_SelectedIndexChanged);
            this.lstTrace.DoubleClick += new EventHandler(this.lstTrace_DoubleClick);
            // 
            // lblMapping
            // 
            this.lblMapping.Location = new Point(12, 214);
            this.lblMapping.Name = "lblMapping";
            this.lblMapping.Size = new Size(300, 76);
            this.lblMapping.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 298);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = DlgStr.BtnOk;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(225, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FirstOeeDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 338);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblMapping);
            this.Controls.Add(this.lstTrace);
            this.Controls.Add(this.lblList);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirstOeeDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = CfgStr.firstoeetrace;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
