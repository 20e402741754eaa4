/*
 * Exports one chart view by printing it, copying it to the clipboard, or writing a temporary file
 * that ChartReport hands to Word or PowerPoint. The print helper is bound to the same view in the
 * constructor, so print setup, preview and print all act on it. Clipboard, Word and PowerPoint
 * output all start from GetImage, which renders the view into a bitmap.
 */
using System.Drawing;
using System.Windows.Forms;
using SelroVo;
using JalleRio;

namespace JalleRio.Scripting.Display.Charts
{
	public class ChartExport
	{
        private readonly ChartView source;
        private readonly ChartDescriptor descriptor;
        /// <summary>
        /// Created with the instance; the constructor then points it at the chart view, so every
        /// print call depends on that step.
        /// </summary>
        private readonly ChartPrint print = new ChartPrint();

        public ChartExport(ChartView chartview, ChartDescriptor descriptor)
        {
            source = chartview;
            this.descriptor = descriptor;
            print.PrintChartView = chartview;
        }

        public void PrintSetup()
        {
            print.DoPrintDialog();
        }

        public void PrintPreview()
        {
            print.PrintPreviewItem(null, null);
        }

        public void Print() 
        {
            // Printing only goes ahead when the dialog returns true; a cancelled dialog prints
            // nothing.
            if (print.DoPrintDialog())
                print.DocPrintPage(null, null);
        }

        public void SendToClipboard()
        {
            Bitmap img = GetImage();
            // Replaces whatever the clipboard held; false means the image is not kept on the
            // clipboard after the application exits.
            Clipboard.SetDataObject(img, false);
        }
       
        public void SendToWord()
        {
               string path = Export.TempFile(ExportType.Word);
               RichTextBox rtxt = new RichTextBox();
               // The Word path goes through the clipboard: the rendered image is pasted into an
               // off-screen RichTextBox and sized to the view before the file is saved and passed
               // on.
               SendToClipboard();
               rtxt.Paste();
               BelsavelSupport.FixPics(rtxt, source.Height, source.Width);
               rtxt.SaveFile(path);
               ChartReport.SendToWord(path);
        }

        public void SendToPowerPoint()
        {
            Bitmap img = GetImage();
            string path = Export.TempFile(ExportType.PowerPoint);
            img.Save(path);
            string desc = descriptor.Title;
            // A null title becomes an empty description before it is passed to the report call.
            if (descriptor.Title == null)
                desc = "";
            ChartReport.SendToPowerPoint(path, "", desc);
        }

        private Bitmap GetImage()
        {
            // The view is buffered with JPEG as the image format, then rendered to a bitmap.
            BufferedImage bi = new BufferedImage(source, System.Drawing.Imaging.ImageFormat.Jpeg);
            bi.RenderBitmap();
            return (Bitmap)bi.GetBufferedImage();
        }
    }
}
