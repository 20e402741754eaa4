using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Printing;

namespace SelroVo
{
    /// <summary>
    /// Summary description for RtfDisplay.
    /// </summary>
    public class RtfDisplay : System.Windows.Forms.UserControl
    {
        #region class and structure defs

        /// <summary>
        /// Field order must match the Win32 RECT. Here it only holds twips for FORMATRANGE.
        /// </summary>
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CHARRANGE
        {
            public int cpMin;         //First character of range (0 for start of doc)
            public int cpMax;           //Last character of range (-1 for end of doc)
        }

        /// <summary>
        /// Field order and types must match the Win32 FORMATRANGE layout, because the struct is
        /// copied byte for byte into the memory passed with EM_FORMATRANGE.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATRANGE
        {
            public IntPtr hdc;             //Actual DC to draw on
            public IntPtr hdcTarget;       //Target DC for determining text formatting
            public RECT rc;                //Region of the DC to draw to (in twips)
            public RECT rcPage;            //Region of the whole DC (page size) (in twips)
            public CHARRANGE chrg;         //Range of text to draw (see earlier declaration)
        }

        #endregion class and structure defs

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RichTextBox rtb;

        /// <summary>
        /// PageBounds and MarginBounds are in hundredths of an inch, and there are 1440 twips per
        /// inch. A 850 wide page gives 850 * 14.4 = 12240 twips.
        /// </summary>
        const double anInch = 14.4; // twips per 1/100 inch, will be used to calculate margins

        [DllImport("USER32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        //Constants
        const int WM_USER = 0x0400;
        const int EM_FORMATRANGE = WM_USER + 57;

        private string rtfTxt = null;
        private Color backColor = Color.Transparent;

        // saved printer and page settings for absent (across instances in a run) user changes
        PageSettings savePageSettings = null;
        PrinterSettings savePrintSettings = null;

        private int printIndex;

        public RtfDisplay()
        {
            InitializeComponent();
        }

        public RtfDisplay(string rtfText, Color bgColor)
        {
            InitializeComponent();

            backColor = bgColor;    // save it
            rtfTxt = rtfText;   // save it      
        }

        #region Helpers

        internal void PageSetup()
        {
            // Show the PrintSetup dialog and save the user's choice of page
            // and printer settings.
            PageSetupDialog pageDialog = new PageSetupDialog();
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);
            // The index is reset before every new document, because one field serves all print
            // paths.
            printIndex = 0;

            pageDialog.Document = printDoc;
            // Hundredths of an inch, so each margin is at least a quarter inch.
            pageDialog.MinMargins = new Margins(25, 25, 25, 25);

            // Earlier choices seed the dialog so it opens with them.
            if (savePageSettings != null)
                pageDialog.PageSettings = savePageSettings;

            if (savePrintSettings != null)
                pageDialog.PrinterSettings = savePrintSettings;

            // Note: these settings can be accessed as properties and used in a PrintPage call
            if (pageDialog.ShowDialog() == DialogResult.OK)
            {
                // Save the new settings (user changes)
                savePageSettings = pageDialog.PageSettings;
                savePrintSettings = pageDialog.PrinterSettings;
            }
        }

        internal void PrinterSetup()
        {
            // Show the PrintSetup dialog and save the user's choice of page
            // and printer settings.
            PrintDocument printDoc;
            // The same dialog is used as for printing, but here the choice is only stored and
            // nothing is printed.
            PrintDialog printDialog = setPrintDialog(out printDoc);

            if (savePrintSettings != null)
                printDialog.PrinterSettings = savePrintSettings;

            // Note: these settings can be accessed as properties and used in a PrintPage call
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                // Save the new settings (user changes)
                savePrintSettings = printDialog.PrinterSettings;
            }
        }

        /// <summary>
        /// print with settings input
        /// client gets PrintPage event for his Rtf and PrinterSettings
        /// test version for v8.6
        /// passed on to Display
        /// </summary>
        /// <param name="printerSettings"></param>
        /// <returns></returns>
        internal bool PrintPage(PrinterSettings printerSettings = null)
        {
            PrintDocument printDoc;
            PrintDialog printDialog = setPrintDialog(out printDoc);

            // Settings passed in are used as they are. The dialog is not shown further down, and
            // printing starts directly.
            if (printerSettings != null)
            {
                printDoc.PrinterSettings = printerSettings;
                printDialog.PrinterSettings = printerSettings;
                printDoc.DefaultPageSettings = printerSettings.DefaultPageSettings;
            }
            else
            {
                if (savePageSettings != null)
                    printDoc.DefaultPageSettings = savePageSettings;

                if (savePrintSettings != null)
                    printDialog.PrinterSettings = savePrintSettings;
            }

            // Show the dialog
            if (printerSettings != null || printDialog.ShowDialog() == DialogResult.OK)
            {
                // Save the new settings (user changes) in case they click the PrintSetup button
                savePrintSettings = printDialog.PrinterSettings;
                // Stored so that later page setup, printer setup and preview start from what was
                // just used.
                savePageSettings = printDoc.DefaultPageSettings;
                // now these are the same
                printDoc.PrinterSettings = savePrintSettings;

                printDoc.Print();
                
                return true;
            }
            else                // user cancelled
                return false;
        }

        private PrintDialog setPrintDialog(out PrintDocument printDoc)
        {
            PrintDialog printDialog = new PrintDialog();
            printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);
            printIndex = 0;

            printDialog.AllowCurrentPage = true;
            printDialog.AllowSomePages = true;

            printDialog.Document = printDoc;

            return printDialog;
        }

        private void printPage(object sender, PrintPageEventArgs ev)
        {
            int endPrintMarker;
            // this may or may not port to C# very well, this is largely a functional equiv of VB

            //set up rectangle for FormatRange

            RECT rcPage;        // full page, in twips
            rcPage.Top = (int)(ev.PageBounds.Top * anInch);
            rcPage.Bottom = (int)(ev.PageBounds.Bottom * anInch);
            rcPage.Left = (int)(ev.PageBounds.Left * anInch);
            rcPage.Right = (int)(ev.PageBounds.Right * anInch);

            RECT rcCells;       // rect where text printed
            rcCells.Top = (int)(ev.MarginBounds.Top * anInch);
            rcCells.Bottom = (int)(ev.MarginBounds.Bottom * anInch);
            rcCells.Left = (int)(ev.MarginBounds.Left * anInch);
            rcCells.Right = (int)(ev.MarginBounds.Right * anInch);

            //Returns handle to a device context
            IntPtr hdc;
            hdc = ev.Graphics.GetHdc();

            //Setup FormatRange struct
            FORMATRANGE fmtRange;
            fmtRange.chrg.cpMax = rtb.TextLength;
            // Each page starts where the previous page stopped. The first page starts at
            // printIndex 0.
            fmtRange.chrg.cpMin = printIndex;
            fmtRange.hdc = hdc;
            fmtRange.hdcTarget = hdc;
            fmtRange.rc = rcCells;
            fmtRange.rcPage = rcPage;

            //Allocate room for the structure in memory
            IntPtr wParam = IntPtr.Zero;
            // A nonzero wParam makes the control render the text onto the page. A zero value would
            // only measure it.
            wParam = new IntPtr(1);
            IntPtr lParam = IntPtr.Zero;
            // Unmanaged memory for the struct. It is freed right after the message returns.
            lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));

            //Convert structure to pointer, pointing to allocated space
            Marshal.StructureToPtr(fmtRange, lParam, false);

            //Send message to richtextbox, returns int pointing to last printed char inside the richtextbox
            endPrintMarker = (int)SendMessage(rtb.Handle, EM_FORMATRANGE, wParam, lParam);

            // From here the method printPage simply checks endPrintMarker to know where it ended printing
            // and checks if we're done with printing. Notice that it sets HasMorePages
            // depending on printIndex, we don't want to get into endless loop!

            //Deallocate
            Marshal.FreeCoTaskMem(lParam);

            //Release code claims ownership of the device context
            ev.Graphics.ReleaseHdc(hdc);

            printIndex = endPrintMarker; // continue checking at this printIndex next time
            // Another page is only requested while text remains and the last call moved past index
            // 0. A page that fits nothing would otherwise repeat forever. Example: length 5000 and
            // the first page ends at 2100, so the next page starts at 2100.
            ev.HasMorePages = printIndex < rtb.TextLength && printIndex > 0;
            // Resets after the last page, so the next print or preview starts from the first
            // character again.
            if (!ev.HasMorePages)
            { // done
                printIndex = 0;
            }

        } // printPage


        /// <summary>
        /// define preview page dimensions and print method and show dialog
        /// </summary>
        internal void PrintPreview()
        {
            PrintPreviewDialog prevdlg = new PrintPreviewDialog();
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);
            this.printIndex = 0;

            // use saved settings across instances in a run
            if (savePageSettings != null)
                printDoc.DefaultPageSettings = savePageSettings;

            // Preview uses the saved settings, so it shows the pages as they would print.
            if (savePrintSettings != null)
                printDoc.PrinterSettings = savePrintSettings;

            prevdlg.Document = printDoc;
            prevdlg.WindowState = FormWindowState.Maximized;
 
            prevdlg.ShowDialog();
        }

        internal void SaveAsFile(string fileName, string fileType, string chartCaption, bool addTitles)
        {
            // see CommonDialog.cs, not the same 
            
            StreamWriter outputFile = new StreamWriter(fileName, false);

            // The match is exact and case-sensitive. Any other type writes plain text with the
            // caption, a blank line and then the body. An existing file is overwritten.
            if (fileType == "RTF")
                outputFile.Write(rtb.Rtf);
            else
                outputFile.Write(chartCaption + "\r\n\r\n" + rtb.Text);
            outputFile.Close();
        }

        #endregion Helpers
        
        internal string GetText()
        {
            return rtb.Rtf;
        }

        internal string HtmlBody()		// text w/o anchor tags
        {
            // Plain text only, without any rich-text formatting.
            string text = rtb.Text;
            return text;
        }

        private void rtb_Enter(object sender, EventArgs e)
        {
            // Text and colour from the constructor are only applied on first entry into the box.
            // Until then rtb is empty, and Rtf, GetText and HtmlBody return its current content.
            if (rtfTxt != null)
            {
                rtb.Rtf = rtfTxt;
                rtfTxt = null;
            }
            // Transparent means no pending colour. It is cleared after use so the colour is
            // applied once.
            if (backColor != Color.Transparent)
            {
                rtb.BackColor = backColor;
                backColor = Color.Transparent;
            }
        }

        #region properties
        public void SetContextMenu(ContextMenuStrip mnu)
        {
            rtb.ContextMenuStrip = mnu;
        }

        public string Rtf
        {
            get { return rtb.Rtf; }
            set { rtb.Rtf = value; }
        }

        public Color RtbBackColor
        {
            get { return rtb.BackColor; }
            set { rtb.BackColor = value; }
        }

        /// <summary>
        /// Null until a dialog is confirmed or a print call runs.
        /// </summary>
        public PrinterSettings PrinterSettings
        {
            get { return savePrintSettings; }
        }
        #endregion properties

        #region misc


        private void rtb_LinkClicked(object sender, LinkClickedEventArgs e)
        {		// navigate link in browser
            Uri link;
            // Only absolute links with the listed schemes are opened with the default handler.
            // Other links, such as file paths, are ignored.
            if (Uri.TryCreate(e.LinkText, UriKind.Absolute, out link) && IsBrowsableLink(link))
                System.Diagnostics.Process.Start(link.AbsoluteUri);
        }

        private static bool IsBrowsableLink(Uri link)
        {
            string scheme = link.Scheme;
            return scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps
                || scheme == Uri.UriSchemeFtp || scheme == Uri.UriSchemeMailto
                || scheme == Uri.UriSchemeNews || scheme == Uri.UriSchemeNntp
                || scheme == Uri.UriSchemeGopher;
        }
        #endregion misc
        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #endregion Dispose
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            rtb = new RichTextBox();
            this.SuspendLayout();
            // 
            // rtb
            // 
            this.rtb.AutoWordSelection = true;
            this.rtb.Dock = DockStyle.Fill;
            this.rtb.HideSelection = false;
            this.rtb.Location = new Point(0, 0);
            this.rtb.Name = "rtb";
            this.rtb.ReadOnly = true;
            this.rtb.Size = new Size(150, 150);
            this.rtb.TabIndex = 0;
            this.rtb.Text = "";
            this.rtb.LinkClicked += new LinkClickedEventHandler(this.rtb_LinkClicked);
            this.rtb.Enter += new System.EventHandler(this.rtb_Enter);

            // 
            // RtfDisplay
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.rtb);
            this.Name = "RtfDisplay";
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
    } // class
} // namespace
