using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Shows the defect list of a DMS process as text and sends it to the printer or to a text
    /// file opened in the default editor. Each item's text is "defect&lt;TAB&gt;cost".
    /// </summary>
    public class PrintDefectsDlg : Form
    {
        private string proc;
        private List<ListItem> defects;
        private string[] printLines;
        private int printLine;

        private TextBox txtList;
        private CheckBox chkCost;
        private Button btnPrint;
        private Button btnNotepad;
        private Button btnClose;
        private IContainer components = null;

        /// <param name="proc">the DMS process the defects belong to</param>
        /// <param name="selectedItems">the defects in the process, in order</param>
        public PrintDefectsDlg(string proc, List<ListItem> selectedItems)
        {
            InitializeComponent();
            this.proc = proc ?? string.Empty;
            defects = selectedItems ?? new List<ListItem>();
            Text = "Print Defects";
            showText();
        }

        /// <summary>
        /// Heading with date, process and column names, then one line per defect.
        /// </summary>
        private string listText()
        {
            HSICfg cfg = Main.Config();
            string crlf = HSIStrings.CrLf();
            string defectLbl = cfg.GetStr(CfgItem.dfctlabel);
            // The date and time are taken each time the text is built, so print and file carry the
            // time of that action.
            string text = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + crlf;
            text += cfg.GetStr(CfgItem.proclabel) + ": " + proc.Trim() + crlf + crlf;
            text += defectLbl;
            if (chkCost.Checked)
            {
                text += "\t" + CfgStr.cost;
            }
            text += crlf;
            foreach (ListItem item in defects)
            {
                // An item text with no tab gives only the defect, with no cost even when the box
                // is checked.
                string[] parts = item.ToString().Split('\t');
                text += parts[0];
                if (chkCost.Checked && parts.Length > 1)
                {
                    text += "\t" + parts[1];
                }
                text += crlf;
            }
            return text;
        }

        private void showText()
        {
            txtList.Text = listText();
        }

        private void chkCost_CheckedChanged(object sender, EventArgs e)
        {
            // The text is rebuilt from the stored defects, so toggling cost shows or hides the
            // column without reloading.
            showText();
        }

        private void btnNotepad_Click(object sender, EventArgs e)
        {
            string tempfile = HSIStrings.GetTempFileName("DDEFS", "txt");
            File.WriteAllText(tempfile, listText());
            CommonUtil.StartProcess(tempfile);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            using (PrintDocument doc = new PrintDocument())
            using (PrintDialog dlg = new PrintDialog())
            {
                doc.DocumentName = Text;
                dlg.Document = doc;
                dlg.UseEXDialog = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The lines are built once before printing, and PrintPage resumes at printLine
                    // on each page. Folding "\r\n" to "\n" first keeps carriage returns off the
                    // printed lines.
                    printLines = listText().Replace("\r\n", "\n").Split('\n');
                    // Reset so a second print starts again at the first line.
                    printLine = 0;
                    // The document is new on every click, so the handler is attached only once per
                    // print job.
                    doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
                    doc.Print();
                }
            }
        }

        /// <summary>
        /// Prints as many lines as fit on the page; the rest go on the next pages.
        /// </summary>
        private void doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            {
                float lineHeight = font.GetHeight(e.Graphics);
                float y = e.MarginBounds.Top;
                StringFormat fmt = new StringFormat();
                // One tab stop at half the printable width puts the cost column in the middle of
                // the page.
                fmt.SetTabStops(0, new float[] { e.MarginBounds.Width / 2f });
                // A line is drawn only if it fits whole above the bottom margin. For example, with
                // 20-unit lines and 100 units of room, 5 lines go on the page.
                while (printLine < printLines.Length && y + lineHeight <= e.MarginBounds.Bottom)
                {
                    e.Graphics.DrawString(printLines[printLine], font, Brushes.Black, e.MarginBounds.Left, y, fmt);
                    y += lineHeight;
                    printLine++;
                }
            }
            // True makes the print system raise PrintPage again for the next page.
            e.HasMorePages = printLine < printLines.Length;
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
            this.txtList = new TextBox();
            this.chkCost = new CheckBox();
            this.btnPrint = new Button();
            this.btnNotepad = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // txtList
            // 
            this.txtList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtList.Location = new Point(12, 12);
            this.txtList.Multiline = true;
            this.txtList.Name = "txtList";
            this.txtList.ReadOnly = true;
            this.txtList.ScrollBars = ScrollBars.Both;
            this.txtList.Size = new Size(400, 280);
            this.txtList.TabIndex = 0;
            this.txtList.WordWrap = false;
            // 
            // chkCost
            // 
            this.chkCost.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkCost.AutoSize = true;
            this.chkCost.Checked = true;
            this.chkCost.Location = new Point(12, 300);
            this.chkCost.Name = "chkCost";
            this.chkCost.TabIndex = 1;
            this.chkCost.Text = CfgStr.cost;
            this.chkCost.UseVisualStyleBackColor = true;
            this.chkCost.CheckedChanged += new EventHandler(this.chkCost_CheckedChanged);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnPrint.Location = new Point(12, 328);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(100, 28);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Text = "Print...";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // btnNotepad
            // 
            this.btnNotepad.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnNotepad.Location = new Point(118, 328);
            this.btnNotepad.Name = "btnNotepad";
            this.btnNotepad.Size = new Size(130, 28);
            this.btnNotepad.TabIndex = 3;
            this.btnNotepad.Text = DlgStr.SendToNotePad;
            this.btnNotepad.UseVisualStyleBackColor = true;
            this.btnNotepad.Click += new EventHandler(this.btnNotepad_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(325, 328);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(87, 28);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = Properties.Resources.Close;
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // PrintDefectsDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(424, 368);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnNotepad);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.chkCost);
            this.Controls.Add(this.txtList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(380, 260);
            this.Name = "PrintDefectsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
