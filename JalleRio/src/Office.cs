/*
 * Adds slides to a PowerPoint presentation through COM interop. It keeps the application, the
 * presentation list and the slides collection in fields, so repeated calls append to one
 * presentation. Each call adds a slide with an optional title, body text and picture. Body text
 * beyond the line limit spills into continuation slides that carry the same title, and
 * getSizeRatio scales pictures to fit a fixed area.
 */
using System;
using System.Text;
using System.Drawing;
using NLog;
using System.Runtime.InteropServices;
using WordApp = Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;

namespace JalleRio
{
    public class Office
    {
        /// <summary>
        /// These three are set together on first use and released together when the slides
        /// collection can no longer be reached.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.Application pwrPnt = null;
        Presentations pwrPres = null;
        Slides pwrSld = null;

        public Office() { }

        public void AddPowerPointSlide(string file, string text, string title)
        {
            bool addNew = (pwrSld == null);
            if (!addNew)
            {
                try
                {
                    // If reading Parent throws, all three objects are released and nulled, and a
                    // new visible application and presentation are created below.
                    addNew = (pwrSld.Parent == null);
                }
                catch (Exception ex)
                {
                    Marshal.ReleaseComObject(pwrPnt);
                    pwrPnt = null;
                    Marshal.ReleaseComObject(pwrPres);
                    pwrPres = null;
                    Marshal.ReleaseComObject(pwrSld);
                    pwrSld = null;
                    addNew = true;
                }
            }
            if (addNew)
            {
                pwrPnt = new Microsoft.Office.Interop.PowerPoint.Application();
                pwrPnt.Visible = Microsoft.Office.Core.MsoTriState.msoCTrue;

                pwrPres = pwrPnt.Presentations;
                pwrSld = pwrPres.Add(Microsoft.Office.Core.MsoTriState.msoTrue).Slides;
            }

            if (pwrSld != null)
            {
                Slide pptSlide;
                // The text layout gives placeholder 1 for the title and 2 for the body; without
                // text the title-only layout is used, so Shapes[2] is read only when text is
                // present.
                if (text.Length > 0)
                    pptSlide = pwrSld.Add(pwrSld.Count + 1, PpSlideLayout.ppLayoutText);
                else
                    pptSlide = pwrSld.Add(pwrSld.Count + 1, PpSlideLayout.ppLayoutTitleOnly);
                Microsoft.Office.Interop.PowerPoint.TextRange textRange;
                if (title.Length > 0)
                {
                    textRange = pptSlide.Shapes[1].TextFrame.TextRange;
                    textRange.Text = title;
                }
                if (text.Length > 0)
                {
                    textRange = pptSlide.Shapes[2].TextFrame.TextRange;
                    StringBuilder str = new StringBuilder();
                    // A slide holds 13 lines, or 5 when a picture shares it. Each line keeps its
                    // newline, and any text not taken is left for continuation slides. For
                    // example, 30 lines with a picture go 5 on the first slide, then 13, then 12.
                    int max_line = 13;
                    if (file.Length > 0) max_line = 5;
                    for (int i = 0; i < max_line; i++)
                    {
                        int pos = -1;
                        pos = text.IndexOf("\n");
                        if (pos > -1)
                        {
                            str.Append(text.Substring(0, pos + 1));
                            text = text.Substring(pos + 1);
                        }
                        else
                        {
                            str.Append(text);
                            text = string.Empty;
                        }
                    }
                    textRange.Text = str.ToString();

                    if (file.Length > 0)
                    {
                        Size newSizeRatio = getSizeRatio(file);
                        // The picture is embedded rather than linked, placed 75 points from the
                        // left and 145 from the top.
                        pptSlide.Shapes.AddPicture(file, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, 75.0f, 145.0f, newSizeRatio.Width, newSizeRatio.Height);
                    }
                }
                else if (file.Length > 0)
                {
                    Size newSizeRatio = getSizeRatio(file);
                    pptSlide.Shapes.AddPicture(file, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, 75.0f, 145.0f, newSizeRatio.Width, newSizeRatio.Height);
                }

                // Continuation slides always use the text layout and hold 13 lines each.
                while (text.Length > 0)
                {
                    pptSlide = pwrSld.Add(pwrSld.Count + 1, PpSlideLayout.ppLayoutText);
                    if (title.Length > 0)
                    {
                        textRange = pptSlide.Shapes[1].TextFrame.TextRange;
                        textRange.Text = title;
                    }
                    textRange = pptSlide.Shapes[2].TextFrame.TextRange;
                    StringBuilder str = new StringBuilder();
                    int max_line = 13;
                    for (int i = 0; i < max_line; i++)
                    {
                        int pos = -1;
                        pos = text.IndexOf("\n");
                        if (pos > -1)
                        {
                            str.Append(text.Substring(0, pos + 1));
                            text = text.Substring(pos + 1);
                        }
                        else
                        {
                            str.Append(text);
                            text = string.Empty;
                        }
                    }
                    textRange.Text = str.ToString();
                }
                // Selects the last slide added.
                pptSlide.Select();
            }
        }

        /// <summary>
        /// Fits the image inside 820 by 380 while keeping its aspect ratio, capping width first and
        /// then height. For example, 1640 by 600 becomes 820 by 300, and 1000 by 1000 becomes 820
        /// by 820 and then 380 by 380.
        /// </summary>
        private Size getSizeRatio(string file)
        {
            Image img = Image.FromFile(file);
            int width = img.Width;
            int height = img.Height;

            if (width > 820)
            {
                double ratio = Convert.ToDouble(width) / Convert.ToDouble(height);
                width = 820;
                height = Convert.ToInt32(width / ratio);
            }
            if (height > 380)
            {
                double ratio = Convert.ToDouble(height) / Convert.ToDouble(width);
                height = 380;
                width = Convert.ToInt32(height / ratio);
            }

            return new Size(width, height);
        }
    }
}
