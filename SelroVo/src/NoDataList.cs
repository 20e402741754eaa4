/*
 * Shows text lines in a list box that fills the control, with the newest entries at the top, and
 * prints, previews and exports them. Each AddToList overload inserts at index 0 and then calls
 * checkExtent, which widens the horizontal scroll range and scrolls back to the top. PageSetup,
 * PrinterSetup, PrintPage and PrintPreview each build a new PrintDocument wired to printPage and
 * reset printIndex. They share savePageSettings and savePrintSettings, so settings confirmed in
 * one dialog carry into later jobs. GetText, GetTextRTF, HtmlBody, SaveAsFile and AppendWord all
 * output the items in top-to-bottom order, using the list box's font and colors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;
using SelroVo;
using JalleRio;

namespace SelroVo
{
    public class NoDataList : UserControl
    {
    	/// <summary>
    	/// Keeps the list box's designer font and colors; sys is held for the HTML export settings
    	/// read in SaveAsFile and HtmlBody.
    	/// </summary>
    	public NoDataList(HSISystem sys)
    	{
    		this.InitializeComponent();
            sysWide = sys;
    	}
        /// <summary>
        /// Applies the colors and font before storing the title, which appears only in HTML exports
        /// that ask for titles.
        /// </summary>
        public NoDataList(Color backColor, Color foreColor, Font font, string title1, HSISystem sys)
        {
            InitializeComponent();
            SetFont(backColor, foreColor, font);
            printTitle = title1;
            sysWide = sys;
        }
        public void SetFont(Color backColor, Color foreColor, Font font)
        {
            this.lstNoData.BackColor = backColor;
            this.lstNoData.ForeColor = foreColor;
            this.lstNoData.Font = font;
        }
        public void AddToList(string noData)
        {
            // Inserting at index 0 puts the newest line above all earlier ones.
            this.lstNoData.Items.Insert(0, noData);
            checkExtent();
        }
        public void AddToList(List<string> noData)
        {
            // A blank separator goes in only when earlier lines exist, so the first batch starts
            // without a gap.
            if(this.lstNoData.Items.Count > 0)
            {
                this.lstNoData.Items.Insert(0, string.Empty); // blank  line
            }
            // Each insert goes to index 0, so the batch ends up reversed: adding a, b, c above old
            // lines gives c, b, a, blank, old.
            for (int i = 0; i < noData.Count; i++)
            {
                this.lstNoData.Items.Insert(0, noData[i]);
            }
            checkExtent();
        }

        /// <summary>
        /// Writes one group per key: a header line with the key's sorted values indented beneath
        /// it, and a blank separator between groups.
        /// </summary>
        public void AddToList(Dictionary<string, List<string>> noData, string keyMsg)
        {
            foreach(var k in noData.Keys)
            {
                if (this.lstNoData.Items.Count > 0)
                {
                    this.lstNoData.Items.Insert(0, string.Empty); // blank  line
                }
                
                var tlst = noData[k];
                // Sorts the caller's list in place, so the dictionary passed in is changed.
                tlst.Sort();
                // The loop walks the sorted list backwards because each item is inserted at the
                // top; the group therefore reads in ascending order. For a key K with b and a, the
                // result is K, then a, then b.
                for (int i = tlst.Count - 1; i >= 0; i--)
                {
                    this.lstNoData.Items.Insert(0, "  " + tlst[i]);
                }
                // With a non-empty keyMsg, the header is HSIStrings.GetResourceString(keyMsg,
                // key); otherwise the header is the bare key. Because each header is inserted at
                // index 0, later keys end up above earlier ones.
                if(keyMsg != null && keyMsg.Length > 0)
                {
                    this.lstNoData.Items.Insert(0, HSIStrings.GetResourceString(keyMsg, k));
                }
                else
                {
                    this.lstNoData.Items.Insert(0, k);
                }
            }
            checkExtent();
        }

        /// <summary>
        /// Every item is re-measured on every call. The horizontal extent is 1.5 times the widest
        /// width in pixels, with a floor of 12. For example, if the widest line is 200 pixels, the
        /// extent becomes 300.
        /// </summary>
        private void checkExtent()
        {
            int maxwidth = 12;
            int width;
            Graphics g2 = this.lstNoData.CreateGraphics();

            g2.PageUnit = GraphicsUnit.Pixel;
            foreach (string item in this.lstNoData.Items)
            {
                width = Convert.ToInt32(g2.MeasureString(item, this.lstNoData.Font).Width);
                if (width > maxwidth)
                {
                    maxwidth = width;
                }
            }
            this.lstNoData.HorizontalExtent = Convert.ToInt32(maxwidth * 1.5);
            // Scrolls to the first item so that lines just inserted at the top are in view.
            this.lstNoData.TopIndex = 0;
        }

        public string PrintTitle
        {
            get
            {
                return this.printTitle;
            }
            set
            {
                this.printTitle = value;
            }
        }

        internal void PageSetup()
        {
            // Each call uses a fresh document and dialog; only the settings survive between calls.
            PageSetupDialog dialog1 = new PageSetupDialog();
            PrintDocument pdoc = new PrintDocument();
            pdoc.PrintPage += new PrintPageEventHandler(this.printPage);
            this.printIndex = 0;
            dialog1.Document = pdoc;
            // PageSetupDialog margins are in hundredths of an inch.
            dialog1.MinMargins = new Margins(25, 25, 25, 25);
            if (this.savePageSettings != null)
            {
                dialog1.PageSettings = savePageSettings;
            }
            if (this.savePrintSettings != null)
            {
                dialog1.PrinterSettings = savePrintSettings;
            }
            // If the dialog is cancelled, the settings saved earlier stay unchanged.
            if (dialog1.ShowDialog() == DialogResult.OK)
            {
                this.savePageSettings = dialog1.PageSettings;
                this.savePrintSettings = dialog1.PrinterSettings;
            }
        }

        /// <summary>
        /// Only printer settings are saved here; page settings are left as they were.
        /// </summary>
        internal void PrinterSetup()
        {
            PrintDocument pd;
            PrintDialog dialog1 = this.setPrintDialog(out pd);
            if (this.savePrintSettings != null)
            {
                dialog1.PrinterSettings = savePrintSettings;
            }
            if (dialog1.ShowDialog() == DialogResult.OK)
            {
                this.savePrintSettings = dialog1.PrinterSettings;
            }
        }

        /// <summary>
        /// Has two modes. When printerSettings is given, no dialog is shown and the page setup is
        /// taken from those settings. Otherwise, saved settings seed the document and dialog, and
        /// the user must confirm. Returns true only if Print was called.
        /// </summary>
        internal bool PrintPage(PrinterSettings printerSettings = null)
        {
            PrintDocument pd;
            PrintDialog dialog1 = this.setPrintDialog(out pd);

            if (printerSettings != null)
            {
                pd.PrinterSettings = printerSettings;
                dialog1.PrinterSettings = printerSettings;
                pd.DefaultPageSettings = printerSettings.DefaultPageSettings;
            }
            else
            {
                if (this.savePageSettings != null)
                {
                    pd.DefaultPageSettings = savePageSettings;
                }
                if (this.savePrintSettings != null)
                {
                    dialog1.PrinterSettings = savePrintSettings;
                }
            }
            // The || short-circuits, so ShowDialog is never called when printerSettings is
            // supplied.
            if (printerSettings != null || dialog1.ShowDialog() == DialogResult.OK)
            {
                // Stores the dialog's choices so later previews and prints reuse them. The
                // reassignment sends the job to the printer chosen in the dialog.
                this.savePrintSettings = dialog1.PrinterSettings;
                this.savePageSettings = pd.DefaultPageSettings;
                pd.PrinterSettings = savePrintSettings;
                pd.Print();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a dialog attached to a new document wired to printPage. printDoc is the same
        /// object as dialog1.Document, and printIndex is reset so output starts at the first item.
        /// </summary>
        private PrintDialog setPrintDialog(out PrintDocument printDoc)
        {
            PrintDialog dialog1 = new PrintDialog();

            printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(this.printPage);
            this.printIndex = 0;
            dialog1.AllowCurrentPage = true;
            dialog1.AllowSomePages = true;
            dialog1.Document = printDoc;
            return dialog1;
        }

        /// <summary>
        /// Runs once per page. printIndex is a cursor kept across calls, so each page continues
        /// where the previous one stopped.
        /// </summary>
        private void printPage(object sender, PrintPageEventArgs ev)
        {
            int curItem = 0;
            float numLabels = 0;
            float posX = 0;
            float posY = 0;
            float x1 = ev.MarginBounds.Left;
            float y1 = ev.MarginBounds.Top;
            string str1 = null;
            Font tmpFont = lstNoData.Font;

            float fontHeight = tmpFont.GetHeight(ev.Graphics);
            Brush strBrush = new SolidBrush(lstNoData.ForeColor);

            // The number of lines that fit is the margin height divided by the line height. For
            // example, 900 units at 18 per line gives 50 lines.
            numLabels = ev.MarginBounds.Height / fontHeight;
            while (curItem < numLabels && this.printIndex < this.lstNoData.Items.Count)
            {
                str1 = this.lstNoData.Items[printIndex].ToString();
                posY = y1 + curItem * fontHeight;
            
                ev.Graphics.DrawString(str1, tmpFont, strBrush, x1, posY);
                printIndex++;
                curItem++;
            }
            // Requests another page while items remain. Once all items are printed, the cursor
            // goes back to 0 so the next job, such as a preview re-render, starts from the top.
            ev.HasMorePages = printIndex < lstNoData.Items.Count;
            if(!(printIndex < lstNoData.Items.Count))
            {
                printIndex = 0;
            }
        }

        /// <summary>
        /// Uses the saved settings if any; nothing chosen in the preview window is saved back.
        /// </summary>
        internal void PrintPreview()
        {
            PrintPreviewDialog ppd = new PrintPreviewDialog();
            PrintDocument pdoc = new PrintDocument();
            pdoc.PrintPage += new PrintPageEventHandler(this.printPage);
            this.printIndex = 0;
            if (this.savePageSettings != null)
            {
                pdoc.DefaultPageSettings = savePageSettings;
            }
            if (this.savePrintSettings != null)
            {
                pdoc.PrinterSettings = savePrintSettings;
            }

            ppd.Document = pdoc;
            ppd.WindowState = FormWindowState.Maximized;
            ppd.ShowDialog();
        }

        /// <summary>
        /// fileType "RTF" writes formatted text through a RichTextBox, "HTM" writes an HTML page,
        /// and any other value writes plain text with one item per line. An existing file is
        /// overwritten. chartCaption and addTitles are used only for HTM.
        /// </summary>
        internal void SaveAsFile(string fileName, string fileType, string chartCaption, bool addTitles)
        {
            if (fileType == "RTF")
            {
                RichTextBox rtb = new RichTextBox();
                GetTextRTF(rtb);
                rtb.SaveFile(fileName);
            }
            else
            {
                StreamWriter sw = new StreamWriter(fileName, false);
                if (fileType == "HTM")
                {
                    string nl = "\r\n";
                    string content = "<html>" + nl + "<head>";

                    if (addTitles)
                    {
                        content += "<title>" + printTitle + " - " + chartCaption + "</title>" + nl;
                        content += "<h3>" + printTitle + "<br>" + nl + chartCaption + "</h3>" + nl;
                    }
                    // The body tag comes from HTML.BodyTag, with the system string
                    // SID_HTML_BODYTAG passed to it.
                    content += "</head>" + nl + HTML.BodyTag("<body BGCOLOR=\"#FFFFFF\">", 
                        0, sysWide.GetStr(SysItem.SID_HTML_BODYTAG.ToString()));
                    content += this.HtmlBody() + nl;

                    content += "</body>" + nl + "</html>";
                    sw.Write(content);
                }
                else
                {
                    foreach (object obj in this.lstNoData.Items)
                    {
                        sw.WriteLine(obj.ToString());
                    }
                }
                sw.Close();
            }
        }

        /// <summary>
        /// Exposes the inner list box. Items added through it bypass checkExtent.
        /// </summary>
        public ListBox NoDataListBox
        {
            get
            {
                return lstNoData;
            }
        }
        /// <summary>
        /// Stays null until a dialog is confirmed or PrintPage runs with explicit settings.
        /// </summary>
        public PrinterSettings PrinterSettings
        {
            get
            {
                return this.savePrintSettings;
            }
        }

        /// <summary>
        /// Every item, including blank separators, is followed by CRLF. An empty list returns an
        /// empty string.
        /// </summary>
        internal string GetText()
        {
            string noData = string.Empty;

            for (int i = 0; i < this.lstNoData.Items.Count; i++)
            {
                noData += this.lstNoData.Items[i].ToString() + "\r\n";
            }
            return noData;
        }

        /// <summary>
        /// Appends to whatever the box already holds. Each pass selects only the text just appended
        /// to apply the list's font and colors, then collapses the selection so the next append is
        /// unaffected.
        /// </summary>
        internal void GetTextRTF(RichTextBox rtb)
        {
            int index;

            for (int i = 0; i < this.lstNoData.Items.Count; i++)
            {
                index = rtb.TextLength;
                rtb.AppendText(this.lstNoData.Items[i].ToString() + "\r\n");
                rtb.Select(index, rtb.TextLength - index);
                rtb.SelectionFont = lstNoData.Font;
                rtb.SelectionColor = lstNoData.ForeColor;
                rtb.SelectionBackColor = lstNoData.BackColor;
                rtb.SelectionLength = 0;
            }
        }
        internal string HtmlBody()
        {
            string nl = "\r\n";

            string tdHdrStr = string.Empty;
            string abbr = string.Empty;
            string tdStr = string.Empty;
            string strBgColor = string.Empty;

            // tdStr and abbr are filled by HTML.BuildFontString and wrap each cell's text with the
            // list font and color.
            HTML.BuildFontString(ref tdStr, ref abbr, lstNoData.Font, lstNoData.ForeColor);

            // Without sysWide, the header-row string stays empty.
            if(sysWide != null)
            {
                tdHdrStr = sysWide.GetStr(SysItem.SID_TABLE_HEADERROW.ToString());
            }

            string strBody = HTML.TableTag("<table" + HTML.DefaultTableAttr() + ">", tdHdrStr);
            // A bgcolor attribute is added only when the list background is not white.
            if (lstNoData.BackColor != Color.White)
            {
                strBody = HTML.TableTag(strBody, " bgcolor=" + HSIStrings.ColorAsString(lstNoData.BackColor, true));
            }
            strBody = strBody + nl;
            // Adds one row per item, with each item's text passed through HTML.CheckBlank.
            foreach (object obj in this.lstNoData.Items)
            {
                strBody = strBody + "<tr><td>" + tdStr + HTML.CheckBlank(obj.ToString()) + abbr + "</td>" + nl;
                    
            }
            strBody = strBody + "</table>" + nl;
            return strBody;
        }

        // Append the list to the Word Document
        internal void AppendWord(OfficeWord ow)
        {
            // Joins all lines into one string so a single call gives the whole block the list's
            // colors and font.
            StringBuilder noData = new StringBuilder();

            for (int i = 0; i < this.lstNoData.Items.Count; i++)
            {
                noData.Append(this.lstNoData.Items[i].ToString() + "\r\n");
            }
            ow.AddTextToDocument(noData.ToString(), this.lstNoData.ForeColor, this.lstNoData.BackColor, this.lstNoData.Font);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list box fills the control. HorizontalScrollbar is on so that the extent set in
        /// checkExtent takes effect, and IntegralHeight is off so the box fills the full height.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstNoData = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstNoData
            // 
            this.lstNoData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstNoData.HorizontalScrollbar = true;
            this.lstNoData.IntegralHeight = false;
            this.lstNoData.Location = new System.Drawing.Point(0, 0);
            this.lstNoData.Name = "lstNoData";
            this.lstNoData.Size = new System.Drawing.Size(150, 150);
            this.lstNoData.TabIndex = 0;
            // 
            // NoDataList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstNoData);
            this.Name = "NoDataList";
            this.ResumeLayout(false);

        }

        // Member Variables:
        private int printIndex;
        /// <summary>
        /// Stays empty unless the title constructor or the PrintTitle setter supplies a value.
        /// </summary>
        String printTitle = String.Empty;
        private ListBox lstNoData;
        /// <summary>
        /// Both saved settings are null until a dialog is confirmed; while null, each print path
        /// uses the document's defaults.
        /// </summary>
        PageSettings savePageSettings = null;
        PrinterSettings savePrintSettings = null;
        HSISystem sysWide = null;
        private System.ComponentModel.IContainer components = null;
    }
} // end namespace
