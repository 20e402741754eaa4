/*
 * Prints a snapshot of a host form through the standard WinForms print dialogs. Dashboard keeps
 * the form and remembers the page and printer settings accepted in earlier dialogs, and every
 * public method builds a fresh PrintDocument, applies those saved settings if any, and hooks its
 * PrintPage event to printPage. printPage renders the form to a bitmap and draws it shrunk to fit
 * the printable area. No call order is needed: until a dialog is accepted, the saved settings stay
 * null and the dialogs use their own defaults.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace SelroVo
{
    internal class Dashboard
    {
        /// <summary>
        /// Null until a dialog is accepted. Shared by all methods so a choice made in one dialog
        /// carries into the others.
        /// </summary>
        private PageSettings savePageSettings = null;
        private PrinterSettings savePrintSettings = null;
        private Form dashFrm;
        public PrinterSettings PrinterSettings { get { return savePrintSettings; } }

        public Dashboard(Form pf)
        {
            dashFrm = pf;
        }

        internal void PrinterSetup()
        {
            PrintDocument printDoc;
            PrintDialog printDialog = setPrintDialog(out printDoc);
            // Reopens the dialog with the last accepted choice. Cancelling leaves the saved
            // settings unchanged.
            if (savePrintSettings != null)
                printDialog.PrinterSettings = savePrintSettings;

            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                savePrintSettings = printDialog.PrinterSettings;
            }
        }

        internal void PageSetup()
        {
            PageSetupDialog pageDialog = new PageSetupDialog();
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);
            pageDialog.Document = printDoc;
            // Margins are in hundredths of an inch, so the user cannot set a margin below a
            // quarter inch.
            pageDialog.MinMargins = new Margins(25, 25, 25, 25); ;
            if (savePageSettings != null)
                pageDialog.PageSettings = savePageSettings;

            if (savePrintSettings != null)
                pageDialog.PrinterSettings = savePrintSettings;

            if (pageDialog.ShowDialog() == DialogResult.OK)
            {
                savePageSettings = pageDialog.PageSettings;
                savePrintSettings = pageDialog.PrinterSettings;
            }
        }

        internal void PrintPreview()
        {
            PrintPreviewDialog prtPrv = new PrintPreviewDialog();
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);
            if (savePageSettings != null)
                printDoc.DefaultPageSettings = savePageSettings;
            if (savePrintSettings != null)
                printDoc.PrinterSettings = savePrintSettings;
            prtPrv.Document = printDoc;
            prtPrv.WindowState = FormWindowState.Maximized;
            prtPrv.ShowDialog();
        }

        /// <summary>
        /// When printerSettings is given, the dialog is skipped and the page prints at once.
        /// Returns true if it printed and false if the dialog was cancelled.
        /// </summary>
        internal bool PrintPage(PrinterSettings printerSettings = null)
        {
            PrintDocument printDoc;
            PrintDialog printDialog = setPrintDialog(out printDoc);
            if (printerSettings != null)
            {
                printDoc.PrinterSettings = printerSettings;
                printDialog.PrinterSettings = printerSettings;
                // In this path the page settings come from the passed printer's defaults, so saved
                // page settings are ignored.
                printDoc.DefaultPageSettings = printerSettings.DefaultPageSettings;
            }
            else
            {
                if (savePageSettings != null)
                    printDoc.DefaultPageSettings = savePageSettings;
                if (savePrintSettings != null)
                    printDialog.PrinterSettings = savePrintSettings;
            }

            // The null check comes first, so the dialog is shown only when no settings were passed
            // in.
            if ((printerSettings != null)||(printDialog.ShowDialog() == DialogResult.OK))
            {
                // Whatever was printed with becomes the saved choice for later calls.
                savePrintSettings = printDialog.PrinterSettings;
                savePageSettings = printDoc.DefaultPageSettings;
                printDoc.PrinterSettings = savePrintSettings;
                printDoc.Print();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared by PrinterSetup and PrintPage. The out parameter hands back the document bound to
        /// the dialog, so callers can set its settings.
        /// </summary>
        private PrintDialog setPrintDialog(out PrintDocument printDoc)
        {
            PrintDialog printDialog = new PrintDialog();
            printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);
            printDialog.AllowCurrentPage = true;
            printDialog.AllowSomePages = true;
            printDialog.Document = printDoc;
            return printDialog;
        }

        /// <summary>
        /// HasMorePages is never set, so each print job is a single page.
        /// </summary>
        private void printPage(object sender, PrintPageEventArgs ev)
        {
            // The form is captured at its full outer size each time a page is rendered, so later
            // changes to the form show up.
            Bitmap memoryImage = new Bitmap(dashFrm.Width, dashFrm.Height);
            Rectangle sizeRect = new Rectangle(0, 0, dashFrm.Width, dashFrm.Height);
            dashFrm.DrawToBitmap(memoryImage, sizeRect);

            // Covers a landscape page whose PrintableArea is still reported in portrait shape, so
            // the area's height is treated as the usable width.
            if (ev.PageSettings.Landscape && (ev.PageSettings.PrintableArea.Height > ev.PageSettings.PrintableArea.Width))
            {
                if (sizeRect.Width > ev.PageSettings.PrintableArea.Height)
                {
                    sizeRect.Height = (int)((double)ev.PageSettings.PrintableArea.Height / (double)sizeRect.Width * sizeRect.Height); // scale height
                    sizeRect.Width = (int)ev.PageSettings.PrintableArea.Height;
                }
                if (sizeRect.Height > ev.PageSettings.PrintableArea.Width)
                {
                    sizeRect.Width = (int)((double)ev.PageSettings.PrintableArea.Width / (double)sizeRect.Height * sizeRect.Width); // scale width
                    sizeRect.Height = (int)ev.PageSettings.PrintableArea.Width;
                }
            }
            else
            {
                // Scaling keeps the aspect ratio and only ever shrinks. For example, a 1200x800
                // form on an 800-wide area becomes 800x533. A second shrink happens only if 533
                // still exceeds the area's height.
                if (sizeRect.Width > ev.PageSettings.PrintableArea.Width)
                {
                    sizeRect.Height = (int)((double)ev.PageSettings.PrintableArea.Width / (double)sizeRect.Width * sizeRect.Height); // scale height
                    sizeRect.Width = (int)ev.PageSettings.PrintableArea.Width;
                }
                if (sizeRect.Height > ev.PageSettings.PrintableArea.Height)
                {
                    sizeRect.Width = (int)((double)ev.PageSettings.PrintableArea.Height / (double)sizeRect.Height * sizeRect.Width); // scale width
                    sizeRect.Height = (int)ev.PageSettings.PrintableArea.Height;
                }
            }

            // Draws at the rectangle's origin (0,0). Page margins are not added here.
            ev.Graphics.DrawImage(memoryImage, sizeRect);
        }

    }
}
