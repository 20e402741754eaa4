/*
 * Shows a two-column list of statistic names and values in a ListView, and exports the same rows
 * to the printer, print preview, RTF, HTML, XML, plain text and a Word document.
 * FillStatisticsList loads the visible rows and, alongside them, a statsList holding each row's
 * label, value, default label and index. Most exporters check statsList labels to tell statistic
 * rows from single-text rows such as messages or outliers. Page and printer settings chosen in the
 * dialogs are kept in fields and reused by later printing and preview. Printing runs through
 * printPage, which keeps its place across pages in printIndex, so each print path sets that
 * counter to zero before a document starts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

using JalleRio;

namespace SelroVo {
    public class StatisticsList : UserControl {

        /// <summary>
        /// One entry per row loaded by FillStatisticsList, taken from positions 0 to 3 of that
        /// row's string array; DefaultLabel names the XML element and StatIndex feeds the
        /// double-click message.
        /// </summary>
        private struct StatItem {
            public string Label;
            public string DefaultLabel;
            public string StatIndex;
            public string Value;
        };
        /// <summary>
        /// Kept in the same order as the rows added by FillStatisticsList, so a position here
        /// matches the view position of those rows; rows added later by AddOutliers or SetMessage
        /// have no entry.
        /// </summary>
        private List<StatItem> statsList = new List<StatItem>();

        /// <summary>
        /// Next view row to print, shared by the successive PrintPage events of one document; set
        /// back to zero when the last row is printed or a new document is prepared.
        /// </summary>
        private int printIndex;
        private string printTitle = string.Empty;

        /// <summary>
        /// Settings from the last dialog accepted with OK, or null until then; PageSetup,
        /// PrinterSetup, PrintPage and PrintPreview read and update them.
        /// </summary>
        private System.Drawing.Printing.PageSettings savePageSettings = null;
        private System.Drawing.Printing.PrinterSettings savePrintSettings = null;

        private DRANERELSystem sysWide = null;

        private ListView statsView;
        private ColumnHeader columnHeader1;
        private System.ComponentModel.IContainer components = null;
        private ColumnHeader columnHeader2;

        #region Control constructors

        public StatisticsList() {
            InitializeComponent();
        }

        /// <summary>
        /// Colors are applied before filling so that the new rows pick them up; the title and
        /// system object are then stored for printing and HTML export.
        /// </summary>
        public StatisticsList(List<string[]> stats, Color backColor, Color foreColor, Font font, Boolean altColorRows, Color eRC, Color oRC, string title1, DRANERELSystem sys)
            : this() {
            SetFont(backColor, foreColor, font, altColorRows, eRC, oRC);
            FillStatisticsList(stats);
            printTitle = title1;
            sysWide = sys;
            ColumnResize(false);
        }

        /// <summary>
        /// Stores the colors and font used for rows added later and applies the base colors and
        /// font to the view at once; rows already in the view keep their own colors until the list
        /// is refilled.
        /// </summary>
        public void SetFont(Color bC, Color fC, Font f, Boolean aCR, Color eRC, Color oRC) {
            font = f;
            backColor = bC;
            foreColor = fC;
            alternateRowColors = aCR;
            evenRowColor = eRC;
            oddRowColor = oRC;
            statsView.BackColor = backColor;
            statsView.ForeColor = foreColor;
            statsView.Font = font;
        }

        /// <summary>
        /// Each entry of stats must hold at least four strings: label, value, default label and
        /// statistic index, and a shorter array throws at the index read. Every string becomes a
        /// subitem, but the view shows only the first two columns.
        /// </summary>
        public void FillStatisticsList(List<string[]> stats) {
            statsView.Items.Clear();
            statsList.Clear();

            int index = 0;
            foreach (var stat in stats) {
                var lvItem = new ListViewItem(stat);
                lvItem.ForeColor = foreColor;

                if (!alternateRowColors) {
                    lvItem.BackColor = backColor;
                }
                else {
                    // Counting starts at zero, so the first row takes evenRowColor, the second
                    // oddRowColor, and so on.
                    if (index % 2 == 0) {
                        lvItem.BackColor = evenRowColor;
                    }
                    else {
                        lvItem.BackColor = oddRowColor;
                    }
                }

                statsView.Items.Add(lvItem);

                StatItem newItem;
                newItem.Label = stat[0];
                newItem.Value = stat[1];
                newItem.DefaultLabel = stat[2];
                newItem.StatIndex = stat[3];

                statsList.Add(newItem);

                ++index;
            }
            ColumnResize(false);
            statsView.Refresh();
        }

        /// <summary>
        /// Replaces the contents with a single one-column row and clears statsList, so exporters
        /// and the double-click handler treat that row as an extra line, not a statistic.
        /// </summary>
        public void SetMessage(string message) {
            statsView.Items.Clear();
            statsView.Items.Add(message);
            ColumnResize(false);
            statsList.Clear();
        }

        public string PrintTitle {
            set { printTitle = value; }
            get { return printTitle; }
        }

        /// <summary>
        /// The document exists so the dialog has one to edit; the chosen settings are stored only
        /// when the user presses OK.
        /// </summary>
        internal void PageSetup() {
            PageSetupDialog pgSetup = new PageSetupDialog();
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += new PrintPageEventHandler(printPage);

            printIndex = 0;

            pgSetup.Document = doc;
            pgSetup.MinMargins = new Margins(25, 25, 25, 25);
            if (savePageSettings != null) {
                pgSetup.PageSettings = savePageSettings;
            }
            if (savePrintSettings != null) {
                pgSetup.PrinterSettings = savePrintSettings;
            }

            if (pgSetup.ShowDialog() == DialogResult.OK) {
                savePageSettings = pgSetup.PageSettings;
                savePrintSettings = pgSetup.PrinterSettings;
            }
        }

        internal void PrinterSetup() {
            PrintDocument doc;
            PrintDialog printDialog = setPrintDialog(out doc);
            if (savePrintSettings != null) {
                printDialog.PrinterSettings = savePrintSettings;
            }

            if (printDialog.ShowDialog() == DialogResult.OK) {
                savePrintSettings = printDialog.PrinterSettings;
            }
        }

        /// <summary>
        /// With printerSettings given, no dialog is shown and the document prints at once with
        /// those settings and their default page settings. Otherwise the stored settings prefill
        /// the dialog and printing happens only after OK. Returns true when Print was called.
        /// </summary>
        internal bool PrintPage(PrinterSettings printerSettings = null) {
            PrintDocument doc;
            var printDialog = setPrintDialog(out doc);

            if (printerSettings != null) {
                doc.PrinterSettings = printerSettings;
                printDialog.PrinterSettings = printerSettings;
                doc.DefaultPageSettings = printerSettings.DefaultPageSettings;
            }
            else {
                if (savePageSettings != null) {
                    doc.DefaultPageSettings = savePageSettings;
                }
                if (savePrintSettings != null) {
                    printDialog.PrinterSettings = savePrintSettings;
                }
            }

            if (printerSettings != null || printDialog.ShowDialog() == DialogResult.OK) {

                // Stores the settings just used, so the next print, preview or setup starts from
                // them.
                savePrintSettings = printDialog.PrinterSettings;
                savePageSettings = doc.DefaultPageSettings;
                doc.PrinterSettings = savePrintSettings;

                doc.Print();

                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Builds a dialog around a fresh document wired to printPage and resets the row counter;
        /// the document is handed back through printDoc for the caller to configure.
        /// </summary>
        private PrintDialog setPrintDialog(out PrintDocument printDoc) {
            PrintDialog printDialog = new PrintDialog();

            printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);

            printIndex = 0;

            // Always need to allow Page and Some Page option, default false
            printDialog.AllowCurrentPage = true;
            printDialog.AllowSomePages = true;
            printDialog.Document = printDoc;

            return printDialog;
        }

        private void printPage(object sender, PrintPageEventArgs ev) {
            int row = 0;
            float linesPerPage = 0;
            float yPos = 0;
            float xPos = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            string text = null;
            Font printFont = statsView.Font;
            Brush brush = new SolidBrush(statsView.ForeColor);

            float lineHeight = printFont.GetHeight(ev.Graphics);
            // Number of text lines that fit in the margin area; for example, a 900-unit tall area
            // with 15-unit lines allows 60 lines, and the row loop stops there.
            linesPerPage = ev.MarginBounds.Height / lineHeight;

            var nameWidth = 0.0f;

            // Measures only rows whose label is a statistic label, so long message or outlier
            // lines do not push the tab stop out.
            foreach (ListViewItem lvItem in statsView.Items) {
                string str = lvItem.SubItems[0].Text.Trim();
                if (statsList.Select(x => x.Label).Contains(str)) {
                    var size = ev.Graphics.MeasureString(str, statsView.Font);
                    var width = size.Width;
                    if (width > nameWidth) {
                        nameWidth = width;
                    }
                }
            }

            var tabular = new StringFormat();
            // Places the value column 10% past the widest label: a widest label of 200 units puts
            // the tab at 220, where the tab written by RowText lands.
            tabular.SetTabStops(0, new float[] { nameWidth * 1.10f });

            // The heading, the date and time and one blank line go on the first page only, so the
            // rows there start at row 3.
            if (printIndex == 0) {
                yPos = topMargin + (row * lineHeight);
                ev.Graphics.DrawString(ChartStr.StatisticsList, printFont, brush, xPos, yPos, tabular);

                row++;

                text = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                yPos = topMargin + (row * lineHeight);
                ev.Graphics.DrawString(text, printFont, brush, xPos, yPos, tabular);

                row++;
                row++;

            }

            while (row < linesPerPage && printIndex < statsView.Items.Count) {
                text = RowText(statsView.Items[printIndex]);
                yPos = topMargin + (row * lineHeight);
                ev.Graphics.DrawString(text, printFont, brush, xPos, yPos, tabular);
                printIndex++;
                row++;
            }

            // Asks for another page while rows remain; after the last row the counter goes back to
            // zero, so a later print or preview of the same rows starts from the top.
            ev.HasMorePages = printIndex < statsView.Items.Count;
            if (printIndex >= statsView.Items.Count) {
                printIndex = 0;
            }
        }

        /// <summary>
        /// Uses the stored settings when there are any; the preview renders through printPage,
        /// which resets printIndex after the last row.
        /// </summary>
        internal void PrintPreview() {
            System.Windows.Forms.PrintPreviewDialog printPreview = new PrintPreviewDialog();
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += new PrintPageEventHandler(printPage);

            printIndex = 0;

            if (savePageSettings != null) {
                doc.DefaultPageSettings = savePageSettings;
            }
            if (savePrintSettings != null) {
                doc.PrinterSettings = savePrintSettings;
            }

            printPreview.Document = doc;
            printPreview.WindowState = FormWindowState.Maximized;
            printPreview.ShowDialog();
        }

        /// <summary>
        /// Saves data to <param name="fileName"> using <param name="fileType"></param>.  File types include HTM, RTF, or XML
        /// </summary>
        /// <param name="fileName">file path for saving a new file</param>
        /// <param name="fileType">current options are HTM, RTF, XML, TXT</param>
        /// <param name="chartCaption">current graph caption</param>
        /// <param name="addTitles">should captions be added as separate titles in the output doc</param>
        internal void SaveAsFile(string fileName, string fileType, string chartCaption, Boolean addTitles) {
            // File type matching is exact and case-sensitive; any type other than RTF, HTM or XML
            // is written as tab-separated plain text.
            if (fileType == "RTF") {
                var rtb = new RichTextBox();
                GetTextRTF(rtb);

                try {
                    rtb.SaveFile(fileName);
                }
                catch (System.IO.IOException) {
                    // Tries the save again each time the user picks Retry, for as long as it keeps
                    // throwing an IOException; Cancel leaves without writing a file.
                    while (true) {
                        if (ChartMsg.Show(DRANERELStrings.GetResourceString(ChartStr.UnableToSaveFile, ""), MessageBoxButtons.RetryCancel) == DialogResult.Retry) {
                            try {
                                rtb.SaveFile(fileName);
                                break;
                            }
                            catch (System.IO.IOException) { }
                        }
                        else {
                            break;
                        }
                    }
                }
            }
            else {
                // Opened with append set to false, so an existing file is overwritten.
                System.IO.StreamWriter streamOut = new System.IO.StreamWriter(fileName, false);
                if (fileType == "HTM") {
                    string tabStr = string.Empty;
                    string cr = "\r\n";
                    string html = "<html>" + tabStr + cr + tabStr + "<head>";
                    // With addTitles, the print title and the chart caption go into both the page
                    // title and a heading.
                    if (addTitles) {
                        html = html + "<title>" + printTitle + " - " + chartCaption + "</title>" + cr;
                        html = html + "<h3>" + printTitle + "<br>" + cr + chartCaption + "</h3>" + cr;
                    }
                    // The body color passed to the HTML helper is read from sysWide, so the system
                    // object must be set before an HTM save.
                    html = html + "</head>" + cr + HTML.BodyTag("<body BGCOLOR=\"#FFFFFF\">", 0, sysWide.GetStr(SysItem.ColorSampleColor.ToString()));
                    html = html + HtmlBody() + cr;
                    html = html + "</body>" + cr + "</html>";

                    streamOut.Write(html);
                }
                else if (fileType == "XML") {
                    string topTag = "StatList_Doc";
                    // The declared encoding is the one StreamWriter actually writes with; both must
                    // agree for the file to read back.
                    streamOut.WriteLine("<?xml version=\"1.0\" encoding=\"" + streamOut.Encoding.WebName + "\"?>");
                    streamOut.WriteLine("<" + topTag + ">");
                    streamOut.WriteLine(InnerXML());
                    streamOut.WriteLine("</" + topTag + ">");
                }
                else {
                    // One line per view row, with label and value separated by a tab.
                    foreach (ListViewItem lvItem in statsView.Items) {
                        streamOut.WriteLine(RowText(lvItem));
                    }
                }
                streamOut.Close();
            }
        }

        public ListView StatsListView {
            get { return statsView; }
        }

        public string GetText() {
            string text = string.Empty;
            foreach (ListViewItem item in statsView.Items) {
                text = text + RowText(item) + "\r\n";
            }
            return text;
        }
        /// <summary>
        /// Rows with two or more subitems give label, tab, value; single-text rows such as messages
        /// and outliers give just their text; a null item gives an empty string.
        /// </summary>
        public string RowText(ListViewItem item) {
            if (item != null) {
                if (item.SubItems.Count > 1) {
                    return item.SubItems[0].Text + "\t" + item.SubItems[1].Text;
                }
                else
                    return item.SubItems[0].Text;
            }
            else
                return "";
        }

        public void GetTextRTF(RichTextBox rtb) {

            foreach (ListViewItem item in statsView.Items) {
                // Records where this row starts, so only the text just appended is selected and
                // colored; using the row's own back color carries alternating row colors into the
                // RTF.
                int start = rtb.TextLength;
                rtb.AppendText(RowText(item) + "\r\n");
                rtb.Select(start, rtb.TextLength - start);
                rtb.SelectionColor = statsView.ForeColor;
                rtb.SelectionBackColor = item.BackColor;
                rtb.SelectionFont = statsView.Font;
                rtb.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Acts only on statistic rows; the selected view index is used as the statsList position,
        /// which lines up because FillStatisticsList adds rows in the same order and outlier rows
        /// come after them.
        /// </summary>
        private void lstStat_DoubleClick(object sender, EventArgs e) {
            if (statsView.SelectedItems.Count > 0) {
                ListViewItem selection = statsView.SelectedItems[0];

                if (statsList.Select(x => x.Label).Contains(selection.SubItems[0].Text)) {
                    int pos = statsView.SelectedIndices[0];
                    string msg = DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.StatDisplay, statsList[pos].StatIndex, statsList[pos].DefaultLabel);
                    ChartMsg.Show(msg);
                }
            }
        }
        
        public void AddOutliers(List<string> outs) {
            // If a row with the outlier header text is already in the view, the user is told and
            // nothing is added; otherwise each string becomes a one-column row with no statsList
            // entry.
            if (statsView.Items.Cast<ListViewItem>().Select(x => x.Text).Contains(ChartStr.OutlierStatListHeader)) {
                ChartMsg.Show(ChartStr.OutliersAlreadyAdded);
            }
            else {
                foreach (var str in outs) {
                    statsView.Items.Add(str);
                }
            }
            ColumnResize(false);
        }
        
        /// <summary>
        /// Writes statistic rows into a two-column table and collects the other non-empty rows into
        /// a second, one-column table whose first entry becomes its header cell.
        /// </summary>
        public string HtmlBody() {
            string cr = "\r\n";
            string indentStr = string.Empty;
            string fontStart = string.Empty;
            string fontEnd = string.Empty;
            HTML.BuildFontString(ref fontStart, ref fontEnd, statsView.Font, statsView.ForeColor);

            string border = string.Empty;
            if (sysWide != null) {
                border = sysWide.GetStr(SysItem.TableBorder.ToString());
            }
            string tableStart = HTML.TableTag("<table" + HTML.DefaultTableAttr() + ">", border);
            // The table-wide background is set only for a non-white back color without
            // alternation; with alternation each cell takes its row color instead, so both cells
            // of the first row use evenRowColor.
            if (statsView.BackColor != Color.White && !alternateRowColors) {
                tableStart = HTML.TableTag(tableStart, " bgcolor=" + DRANERELStrings.ColorAsString(statsView.BackColor));
            }

            string r = indentStr + tableStart + cr;

            List<string> extras = new List<string>();

            foreach (ListViewItem row in statsView.Items) {
                string label = row.SubItems[0].Text.Trim();
                if (statsList.Select(x => x.Label).Contains(label) && !alternateRowColors) {
                    r = r + "<tr><td>" + fontStart + HTML.CheckBlank(label) + fontEnd + "</td><td align=right>" + fontStart + HTML.CheckBlank(row.SubItems[1].Text) + fontEnd + "</td></tr>" + cr;
                }
                else if (statsList.Select(x => x.Label).Contains(label) && alternateRowColors) {
                    var rowColor = DRANERELStrings.ColorAsString(row.BackColor);
                    r = r + string.Format("<tr><td bgcolor = '{0}'>", rowColor) + fontStart + HTML.CheckBlank(label) + fontEnd + 
                        string.Format("</td><td align=right bgcolor ='{0}'>", rowColor) + fontStart + HTML.CheckBlank(row.SubItems[1].Text) + fontEnd + "</td></tr>" + cr;
                }
                else {
                    if (label.Length > 0) {
                        extras.Add(label);
                    }
                }
            }
            r = r + indentStr + "</table>" + cr;
            if (extras.Count > 0) {
                bool bNeedsHeader = true;
                r = r + cr + indentStr + "<p>" + cr + indentStr + "<table" + HTML.DefaultTableAttr() + ">" + cr;
                foreach (string xtra in extras) {
                    if (bNeedsHeader) {
                        r = r + "<tr><th>" + fontStart + HTML.CheckBlank(xtra) + fontEnd + "</th></tr>" + cr;
                        bNeedsHeader = false;
                    }
                    else {
                        r = r + "<tr><td>" + fontStart + HTML.CheckBlank(xtra) + fontEnd + "</td></tr>" + cr;
                    }
                }
                r = r + indentStr + "</table>" + cr;
            }
            return r;
        }

        /// <summary>
        /// Each statistic row becomes an element named from its default label through
        /// XML.ValidStatsTag, skipped when that gives an empty name. Other rows become Extra
        /// elements holding the whole row text, and rows with a blank label are left out.
        /// </summary>
        public string InnerXML() {
            string result = string.Empty;
            string label;
            string subLabel;
            int pos;
            foreach (ListViewItem row in statsView.Items) {
                label = row.SubItems[0].Text.Trim();
                if (label.Length > 0) {
                    if (statsList.Select(x => x.Label).Contains(label)) {
                        // Takes the first statsList entry with this label, so rows with duplicate
                        // labels all use the first entry's default label.
                        pos = statsList.Select(x => x.Label).ToList().IndexOf(label);
                        subLabel = XML.ValidStatsTag(statsList[pos].DefaultLabel);
                        if (subLabel.Length > 0) {
                            result = result + "\t" + XML.ElementStr(subLabel, row.SubItems[1].Text) + "\r\n";
                        }
                    }
                    else {
                        subLabel = "Extra";
                        result = result + "\t" + XML.ElementStr(subLabel, RowText(row)) + "\r\n";
                    }
                }
            }
            return result;
        }

        public DRANERELSystem SystemWide {
            set { sysWide = value; }
        }

        public System.Drawing.Printing.PrinterSettings PrinterSettings {
            get { return savePrintSettings; }
        }

        /// <summary>
        /// Sends all rows as one tab-separated block, with the view's colors and font.
        /// </summary>
        internal void AppendWord(OfficeWord ow) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (ListViewItem row in statsView.Items) {
                sb.Append(RowText(row) + "\r\n");
            }
            ow.AddTextToDocument(sb.ToString(), statsView.ForeColor, statsView.BackColor, statsView.Font);
        }

        private void statView_Resize(object sender, EventArgs e) {
            ColumnResize(true);
        }

        /// <summary>
        /// Outside a control resize, column 0 is sized to its content plus 20 pixels. Column 1 then
        /// takes the rest of the width less 5 pixels: a 300-pixel view with a 120-pixel first
        /// column gives 175. On resize only column 1 changes.
        /// </summary>
        private void ColumnResize(bool formResize = false) {
            if (!formResize) {
                statsView.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
                statsView.Columns[0].Width += 20;
            }
            if (statsView.Columns.Count > 1) {
                statsView.Columns[1].Width = statsView.Width - statsView.Columns[0].Width - 5;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.statsView = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.SuspendLayout();
            // 
            // statsView
            // 
            this.statsView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1, this.columnHeader2});
            this.statsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statsView.FullRowSelect = true;
            this.statsView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.statsView.Location = new System.Drawing.Point(0, 0);
            this.statsView.Name = "statView";
            this.statsView.Size = new System.Drawing.Size(150, 150);
            this.statsView.TabIndex = 0;
            this.statsView.UseCompatibleStateImageBehavior = false;
            this.statsView.View = System.Windows.Forms.View.Details;
            this.statsView.DoubleClick += new System.EventHandler(this.lstStat_DoubleClick);
            this.statsView.Resize += new System.EventHandler(this.statView_Resize);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            // 
            // StatisticsList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statsView);
            this.Name = "StatisticsList";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        /// <summary>
        /// Defaults used until SetFont runs; with the parameterless constructor, font stays null
        /// while statsView keeps its designer font.
        /// </summary>
        private Font font = null;

        private Color backColor = Color.White;

        private Color foreColor = Color.Black;

        private Color evenRowColor = Color.White;

        private Color oddRowColor = Color.White;

        private Boolean alternateRowColors = false;
    }
}
