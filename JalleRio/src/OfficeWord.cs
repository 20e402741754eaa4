/*
 * Wraps one Word document through COM interop. OpenDoc opens an existing file or starts a blank
 * document, the Add methods append paragraphs of text or pictures, and CloseDoc saves to the name
 * given to OpenDoc and shuts the document. Every public call clears err first and stores the
 * exception message on failure instead of throwing, so callers check ErrorMessage afterwards. The
 * Add methods do nothing until OpenDoc has succeeded.
 */
using System;
using System.IO;
using System.Drawing;
using NLog;
using System.Runtime.InteropServices;
using WordApp = Microsoft.Office.Interop.Word;

namespace JalleRio
{
    public class OfficeWord
    {
        /// <summary>
        /// Message of the last failed call; it is empty after a success or an early return.
        /// </summary>
        private string err = string.Empty;
        private bool isOpen = false;
        private WordApp.Document wrdDoc = null;
        private string fName = string.Empty;
        /// <summary>
        /// Set when anything is added or an existing file is opened, and cleared by CloseDoc;
        /// callers can also set it.
        /// </summary>
        private bool hasContent = false;

        public OfficeWord()
        {
        }

        /// <summary>
        /// The image goes through a temporary JPG path and is added as a floating shape with Word's
        /// defaults. The file overload instead places it inline in its own paragraph.
        /// </summary>
        public void AddImageToDocument(Image img)
        {
            err = string.Empty;
            try
            {
                if (!isOpen || wrdDoc == null) { return; }

                string tmpfile = Export.TempFile(ExportType.JPG);
                img.Save(tmpfile);

                wrdDoc.Shapes.AddPicture(tmpfile, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                hasContent = true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
        }

        public void AddImageToDocument(string imgName)
        {
            err = string.Empty;
            try
            {
                if (!isOpen || wrdDoc == null) { return; }

                WordApp.Paragraphs paragraphs;
                WordApp.Paragraph paragraph;
                WordApp.InlineShapes inlineShapes;

                paragraphs = wrdDoc.Paragraphs;
                // A new paragraph keeps the picture on its own line within the text flow.
                paragraph = paragraphs.Add(Type.Missing);

                inlineShapes = paragraph.Range.InlineShapes;
                inlineShapes.AddPicture(imgName, Type.Missing, Type.Missing, Type.Missing);

                hasContent = true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
        }

        public void AddTextToDocument(string txt)
        {
            err = string.Empty;
            try
            {
                if (!isOpen || wrdDoc == null) { return; }

                WordApp.Paragraphs paragraphs;
                WordApp.Paragraph paragraph;

                paragraphs = wrdDoc.Paragraphs;
                paragraph = paragraphs.Add(Type.Missing);
                paragraph.Range.Text = txt;
                // Ends the paragraph so the next Add starts a fresh one.
                paragraph.Range.InsertParagraphAfter();

                hasContent = true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
        }

        public void AddTextToDocument(string txt, Color forecolor)
        {
            err = string.Empty;
            try
            {
                if (!isOpen || wrdDoc == null) { return; }

                WordApp.Paragraphs paragraphs;
                WordApp.Paragraph paragraph;

                paragraphs = wrdDoc.Paragraphs;
                paragraph = paragraphs.Add(Type.Missing);
                try
                {
                    // ToOle gives Word's color number for the RGB value. A failure here is
                    // ignored, so the text is still added in the default color.
                    paragraph.Range.Font.Color = (WordApp.WdColor)ColorTranslator.ToOle(forecolor);
                }
                catch (Exception ex1) { }
                paragraph.Range.Text = txt;
                paragraph.Range.InsertParagraphAfter();
                hasContent = true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
        }

        public void AddTextToDocument(string txt, Color forecolor, Color backcolor, System.Drawing.Font fnt)
        {
            err = string.Empty;
            try
            {
                if (!isOpen || wrdDoc == null) { return; }

                WordApp.Paragraphs paragraphs;
                WordApp.Paragraph paragraph;

                paragraphs = wrdDoc.Paragraphs;
                paragraph = paragraphs.Add(Type.Missing);
                paragraph.Range.Font.Name = fnt.Name;
                paragraph.Range.Font.Size = fnt.Size;
                // Underline and bold are only switched on, so otherwise the paragraph keeps the
                // formatting Word gives it.
                if (fnt.Underline) paragraph.Range.Font.Underline = WordApp.WdUnderline.wdUnderlineSingle;
                if (fnt.Bold) paragraph.Range.Font.Bold = 1;

                try
                {
                    paragraph.Range.Font.Color = (WordApp.WdColor)ColorTranslator.ToOle(forecolor);
                }
                catch (Exception ex1) { }
                try
                {
                    paragraph.Range.Font.Shading.BackgroundPatternColor = (WordApp.WdColor)ColorTranslator.ToOle(backcolor);
                }
                catch (Exception ex1) { }

                paragraph.Range.Text = txt;
                paragraph.Range.InsertParagraphAfter();

                hasContent = true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
        }

        public void OpenDoc(string fileName)
        {
            err = string.Empty;
            object miss, fname, readOnly;
            try
            {
                // Any open document is closed and released first, and Word is quit when no
                // documents remain in it. Errors in this step are ignored so that opening can go
                // ahead.
                if (isOpen && wrdDoc != null)
                {
                    WordApp._Document tdoc = (WordApp._Document)wrdDoc;
                    WordApp._Application app = (WordApp._Application)wrdDoc.Application;
                    miss = System.Reflection.Missing.Value;
                    readOnly =  System.Reflection.Missing.Value;
                    fname = System.Reflection.Missing.Value;
                    tdoc.Close(ref miss, ref readOnly, ref fname);
                    Marshal.ReleaseComObject(wrdDoc);
                    wrdDoc = null;
                    if (app.Documents.Count == 0) app.Quit(ref miss, ref miss, ref miss);
                    Marshal.ReleaseComObject(app);
                }
            }
            catch (Exception ex) { }
            try
            {
                // An existing file opens in a new Word instance and counts as content; otherwise a
                // blank document is created. fName is kept even for a new file, since CloseDoc
                // saves there.
                if (File.Exists(fileName))
                {
                    fname = fileName;
                    miss = System.Reflection.Missing.Value;
                    readOnly =  System.Reflection.Missing.Value;

                    WordApp.Application wordApp1 = new WordApp.Application();
                    wrdDoc = wordApp1.Documents.Open(ref fname, ref miss, ref readOnly, ref miss,
                        ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss);

                    hasContent = true;

                }
                else
                {
                    wrdDoc = new WordApp.Document();
                }
                // Removes spacing after paragraphs across the whole document.
                wrdDoc.Paragraphs.SpaceAfter = 0;
                fName = fileName;
                isOpen = true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
        }

        public void CloseDoc()
        {
            err = string.Empty;
            try
            {
                // Without a file name there is nothing to save to, so the document stays open.
                if (!isOpen || wrdDoc == null || fName == string.Empty) { return; }
                object miss;

                Microsoft.Office.Interop.Word.Document document = wrdDoc;
                object saveName = fName;
                miss = System.Reflection.Missing.Value;
                document.SaveAs(ref saveName, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss,
                    ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss);

                WordApp._Document tdoc = (WordApp._Document)wrdDoc;
                WordApp._Application app = (WordApp._Application)wrdDoc.Application;
                miss = System.Reflection.Missing.Value;
                object readOnly = System.Reflection.Missing.Value;
                object fname = System.Reflection.Missing.Value;
                tdoc.Close(ref miss, ref readOnly, ref fname);
                Marshal.ReleaseComObject(wrdDoc);
                wrdDoc = null;
                // Word is quit only when no other documents remain open in it.
                if (app.Documents.Count == 0) app.Quit(ref miss, ref miss, ref miss);
                Marshal.ReleaseComObject(app);
                err = string.Empty;
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
            // hasContent is cleared even when saving fails. isOpen stays true, but after a
            // successful close wrdDoc is null, so the Add methods return early until OpenDoc runs
            // again.
            hasContent = false;
        }

        public string ErrorMessage() { return err; }

        public bool HasContent { get { return hasContent; } set { hasContent = value; } }
    }
}
