/*
 * A Windows Forms list box for picking a chart marker style, where each row shows a small black
 * drawing of the marker next to its localized name. The constructor fills the list with the names
 * for codes -1 through 17 and records a map from each name back to its code. Painting, measuring
 * and the ChartSymbol property all find the code through that map, so the text shown in a row is
 * the lookup key. Setting ChartSymbol finds the name for a code and selects it. Reading it maps
 * the selected text back to a code, or falls back to code 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace JalleRio
{
    [ToolboxBitmap(typeof(ListBox))]
    public class ChartSymbolListBox : ListBox
    {
        /// <summary>
        /// Fallback code, used when no row is selected or a row's text is not in the map; 0 is the
        /// plus marker.
        /// </summary>
        private int defaultChartSymbol = 0;
        /// <summary>
        /// Maps each displayed name to its marker code. Because the name is the key, two codes with
        /// the same name keep only the first.
        /// </summary>
        private Dictionary<string, int> csItems = new Dictionary<string, int>();

        public ChartSymbolListBox()
            : base()
        {
            // With variable owner draw, OnMeasureItem sets each row's height and OnDrawItem does
            // all of the row painting.
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            InitializeDropDown();
        }

        ~ChartSymbolListBox()
        {
            this.Dispose(false);
        }

        protected void InitializeDropDown()
        {
            this.Items.Clear();
            // Codes -1 to 17 give 19 candidate rows, with -1 meaning no marker. A name already in
            // the map is skipped, so list rows and map entries stay one to one.
            for (int i = -1; i < 18; i++)
            {
                string dName = ChartSymbolDescription(i);
                if (!csItems.ContainsKey(dName))
                {
                    csItems.Add(dName, i);
                    this.Items.Add(dName);
                }
            }

        }

        /// <summary>
        /// Any code outside -1..17 gets a resource message formatted with the code's number as
        /// text, so a caller always receives a string.
        /// </summary>
        public static string ChartSymbolDescription(int marker)
        {
            switch (marker)
            {
                case -1: return ChartStr.MarkerTypeNone;
                case 0: return ChartStr.MarkerTypePlus;
                case 1: return ChartStr.MarkerTypeCross;
                case 2: return ChartStr.MarkerTypeUpTriangle;
                case 3: return ChartStr.MarkerTypeSolidUpTriangle;
                case 4: return ChartStr.MarkerTypeDownTriangle;
                case 5: return ChartStr.MarkerTypeSolidDownTriangle;
                case 6: return ChartStr.MarkerTypeSquare;
                case 7: return ChartStr.MarkerTypeSolidSquare;
                case 8: return ChartStr.MarkerTypeDiamond;
                case 9: return ChartStr.MarkerTypeSolidDiamond;
                case 10: return ChartStr.MarkerTypeCheckedSquare;
                case 11: return ChartStr.MarkerTypeCheckedDiamond;
                case 12: return ChartStr.MarkerTypeCircle;
                case 13: return ChartStr.MarkerTypeSolidCircle;
                case 14: return ChartStr.MarkerTypeStar;
                case 15: return ChartStr.MarkerTypeLine;
                case 16: return ChartStr.MarkerTypeHBar;
                case 17: return ChartStr.MarkerTypeVBar;
                default: return HSIStrings.GetResourceString(ChartStr.UnknownMarker, marker.ToString());
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {

            e.DrawBackground();

            if (e.Index != -1)
            {
                Graphics g = e.Graphics;
                Rectangle rd = e.Bounds;
                // Splits the row into a square on the left for the marker, whose side equals the
                // row height, and a text area starting at that square's right edge. For bounds
                // (0,0,200,20), the marker gets (0,0,20,20) and the text starts at X=20.
                Rectangle rm = rd; rm.Width = rm.Height; rd.X = rm.Right;
                string itemText = this.Items[e.Index].ToString();
                int cs = defaultChartSymbol;
                // A code of -1 ("none") leaves the marker square blank.
                if (csItems.ContainsKey(itemText)) cs = csItems[itemText];
                if (cs != -1) drawMarker(cs, g, rm);
                //draw the text
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                // A row without focus repaints its text area in window colors over the background,
                // and the focused row uses highlight colors.
                if ((e.State & DrawItemState.Focus) == 0)
                {
                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.Window), rd);
                    e.Graphics.DrawString(itemText, this.Font, new SolidBrush(SystemColors.WindowText), rd, sf);
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), rd);
                    e.Graphics.DrawString(itemText, this.Font, new SolidBrush(SystemColors.HighlightText), rd, sf);
                }
            }
            e.DrawFocusRectangle();
        }
        /// <summary>
        /// Fits the marker into a square of side Height-6, inset 3 pixels from the left and aligned
        /// with the top. For a 20x20 rectangle at the origin, the side is 14, left 3, right 17,
        /// bottom 14, horizontal middle 10 and vertical middle 7.
        /// </summary>
        private void drawMarker(int marker, Graphics g, Rectangle rd)
        {
            float PTHT = rd.Height - 6;
            float PTWD = PTHT;
            float PLFT = rd.X + 3;
            float PTOP = rd.Y;
            float PBTM = PTOP + PTHT;
            float PRGT = PLFT + PTWD;
            float PMDW = PLFT + PTWD / 2;
            float PMDH = PTOP + PTHT / 2;
            RectangleF rdf = new RectangleF(PLFT, PTOP, PTWD, PTHT);
            Pen penblack = new Pen(Color.Black, 1);
            Brush brushblack = new SolidBrush(Color.Black);
            switch (marker)
            {
                case 0:
                    g.DrawLine(penblack, PLFT, PMDH, PRGT, PMDH);
                    g.DrawLine(penblack, PMDW, PTOP, PMDW, PBTM);
                    break;
                case 1:
                    g.DrawLine(penblack, PLFT, PTOP, PRGT, PBTM);
                    g.DrawLine(penblack, PRGT, PTOP, PLFT, PBTM);
                    break;
                case 2:
                case 3:
                    // Upward triangle with its apex at the top middle. Code 3 fills the same
                    // outline to draw the solid variant.
                    PointF[] trif = {new PointF(PLFT,PBTM)
                        ,new PointF(PRGT,PBTM)
                        ,new PointF(PMDW,PTOP)};
                    g.DrawPolygon(penblack, trif);
                    if (marker == 3) g.FillPolygon(brushblack, trif);
                    break;
                case 4:
                case 5:
                    // Downward triangle with its apex at the bottom middle. Code 5 is the filled
                    // variant.
                    PointF[] trib = {new PointF(PLFT,PTOP)
                        ,new PointF(PRGT,PTOP)
                        ,new PointF(PMDW,PBTM)};
                    g.DrawPolygon(penblack, trib);
                    if (marker == 5) g.FillPolygon(brushblack, trib);
                    break;
                case 6:
                    g.DrawRectangle(penblack, PLFT, PTOP, PTWD, PTHT);
                    break;
                case 7:
                    g.FillRectangle(brushblack, rdf);
                    break;
                case 8:
                case 9:
                case 11:
                    // Codes 8, 9 and 11 share this diamond. Code 9 fills it, and code 11 adds a
                    // plus through its centre.
                    PointF[] dm = {new PointF(PMDW,PTOP)
                        ,new PointF(PLFT,PMDH)
                        ,new PointF(PMDW,PBTM)
                        ,new PointF(PRGT,PMDH)};
                    g.DrawPolygon(penblack, dm);
                    if (marker == 9) g.FillPolygon(brushblack, dm);
                    else if (marker == 11)
                    {
                        g.DrawLine(penblack, PLFT, PMDH, PRGT, PMDH);
                        g.DrawLine(penblack, PMDW, PTOP, PMDW, PBTM);
                    }
                    break;
                case 10:
                    // Code 10 is the square outline with an X through its corners.
                    g.DrawRectangle(penblack, PLFT, PTOP, PTWD, PTHT);
                    g.DrawLine(penblack, PLFT, PTOP, PRGT, PBTM);
                    g.DrawLine(penblack, PRGT, PTOP, PLFT, PBTM);
                    break;
                case 12:
                    g.DrawEllipse(penblack, rdf);
                    break;
                case 13:
                    g.FillEllipse(brushblack, rdf);
                    break;
                case 14:
                    Pen penblack2 = new Pen(Color.Black, 2);
                    // The star's outline uses a 2-pixel pen, which makes it heavier than the other
                    // 1-pixel outlines.
                    g.DrawPolygon(penblack2, starPoints(5, rdf));
                    break;
                case 15:
                    g.DrawLine(penblack, PLFT, PMDH, PRGT, PMDH);
                    break;
                case 16:// HBAR
                    // A horizontal strip one third of the marker's height, starting 3/8 of the way
                    // down. For a height of 14, it starts at 5.25 and is about 4.67 tall.
                    RectangleF rda16 = new RectangleF(PLFT, PTOP + rdf.Height * 3 / 8, rdf.Width, rdf.Height / 3);
                    g.FillRectangle(brushblack, rda16);
                    break;
                case 17:// VBAR
                    // The vertical counterpart: a strip one third of the width, starting 3/8 of
                    // the way across.
                    RectangleF rda = new RectangleF(PLFT + rdf.Width * 3 / 8, PTOP, rdf.Width / 3, rdf.Height);
                    g.FillRectangle(brushblack, rda);
                    break;
            }
        }
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {

            string text = Items[e.Index].ToString();
            SizeF size = e.Graphics.MeasureString(text, this.Font);
            //设置ItemHeight属性
            size.Height += 5;
            e.ItemHeight = (int)size.Height;
            e.ItemWidth = (int)size.Width;
        }





        public int ChartSymbol
        {
            get
            {
                // Returns 0 when nothing is selected or the selected text is not a known name.
                int retval = defaultChartSymbol;
                if (this.SelectedItem != null)
                {
                    string key = this.SelectedItem.ToString();
                    if (csItems.ContainsKey(key)) retval = csItems[key];
                }
                return retval;
            }
            set
            {
                string key = string.Empty;
                if (csItems.Count > 0)
                {
                    // Scans every entry, so if several entries shared a code, the last one scanned
                    // would win. An unknown code falls back to the name for code 0. With an empty
                    // map, the selection is left unchanged.
                    foreach (KeyValuePair<string, int> kvp in csItems)
                    {
                        if (value.Equals(kvp.Value)) key = kvp.Key;
                    }
                    if (key.Length == 0)
                    {
                        key = ChartSymbolDescription(defaultChartSymbol);
                    }
                    // FindString matches the first row whose text starts with the key, ignoring
                    // case.
                    this.SelectedIndex = this.FindString(key);
                }
            }
        }

        /// <summary>
        /// Places the points on the ellipse inscribed in the bounds, starting straight up at -π/2.
        /// Each step is 4π/n, which skips every other position around the circle. For n=5, the
        /// angles are -90°, 54°, 198°, 342° and 486°, and joining them in order draws a
        /// five-pointed star.
        /// </summary>
        private PointF[] starPoints(int numpoints, RectangleF bounds)
        {
            PointF[] rp = new PointF[numpoints];
            double Width = bounds.Width / 2;
            double Height = bounds.Height / 2;
            double xc = bounds.X + Width;
            double yc = bounds.Y + Height;

            // Where the points are begun.
            const double start_angle = -Math.PI / 2.0;

            // The step angle between each point.
            double dtheta = 4.0 * Math.PI / numpoints;

            double theta = start_angle;
            for (int i = 0; i < numpoints; i++)
            {
                rp[i] = new PointF(
                    (float)(xc + Width * Math.Cos(theta)),
                    (float)(yc + Height * Math.Sin(theta)));
                theta += dtheta;
            }
            return rp;
        }
    }
}
