/*
 * An owner-drawn list box that offers the GDI+ HatchStyle values under localized descriptions,
 * each drawn with a small swatch of its pattern beside the text. InitializeDropDown fills hsItems,
 * which maps each description to its style. OnDrawItem and the HatchStyle property use that map to
 * turn item text back into a style. Percent90 serves as the solid entry: it is listed first, drawn
 * as a solid black swatch and returned when nothing usable is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace JalleRio
{
    [ToolboxBitmap(typeof(ListBox))]
    public class HatchStyleListBox : ListBox
    {
        private const HatchStyle solidHatchStyle = HatchStyle.Percent90;
        private HatchStyle defaultHatchStyle = HatchStyle.Percent90;
        /// <summary>
        /// Maps description text to style; the item text is the key, so a style whose description
        /// is already present is not added again.
        /// </summary>
        private Dictionary<string, HatchStyle> hsItems = new Dictionary<string, HatchStyle>();

        // constructor
        public HatchStyleListBox()
        {
            // Variable owner drawing makes the list call OnMeasureItem and OnDrawItem for each
            // item.
            DrawMode = DrawMode.OwnerDrawVariable;

            SetStyle(ControlStyles.DoubleBuffer, true);

            InitializeDropDown();
        }
        // destructor
        ~HatchStyleListBox()
        {
            Dispose(false);
        }

        protected void InitializeDropDown()
        {
            Items.Clear();

            // Percent90 is added first so the solid entry heads the list, and the loop below skips
            // it. The ContainsKey checks drop any style whose description already exists, which
            // also covers enum names that share a value.
            HatchStyle defaultStyle = HatchStyleListBox.SolidHatchStyle;
            string description = HatchStyleDescription(defaultStyle);
            if (!hsItems.ContainsKey(description))
            {
                hsItems.Add(description, defaultStyle);
                Items.Add(description);
            }

            foreach (HatchStyle style in Enum.GetValues(typeof(HatchStyle)))
            {
                if (style == HatchStyle.Percent90) continue;
                description = HatchStyleDescription(style);
                if (!hsItems.ContainsKey(description))
                {
                    hsItems.Add(description, style);
                    Items.Add(description);
                }
            }

        }

        public static string HatchStyleDescription(HatchStyle style)
        {
            // Looks up a resource named 'HatchStyle' plus the enum name, such as
            // 'HatchStyleDiagonalCross'; a missing or empty resource falls back to the enum name.
            string description = ChartStr.ResourceManager.GetString("HatchStyle" + style.ToString());
            if (description == null || description.Length == 0) // if fails
            {
                description = style.ToString();
            }
            return description;
        }
        public static HatchStyle SolidHatchStyle
        {
            get { return solidHatchStyle; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (e.Index == -1)
            {
                e.DrawFocusRectangle();
                return;
            }

            Graphics g = e.Graphics;
            Rectangle bounds = e.Bounds;
            Rectangle rect = bounds;
            // The swatch width is Left + 25, so for an item starting at x = 0 the swatch spans 25
            // pixels, and the text area starts at the swatch's right edge.
            rect.Width = rect.Left + 25;
            bounds.X = rect.Right;

            string key = Items[e.Index].ToString();

            HatchStyle hs = defaultHatchStyle;
            if (hsItems.ContainsKey(key))
            {
                hs = hsItems[key];
            }

            // The solid entry gets a solid black fill instead of a hatch brush.
            if (hs == HatchStyle.Percent90)
            {
                g.DrawRectangle(new Pen(Color.Black, 2), rect.X + 3, rect.Y + 2, rect.Width - 4, rect.Height - 4);
                g.FillRectangle(new SolidBrush(Color.Black), new Rectangle(rect.X + 3, rect.Y + 2, rect.Width - 4, rect.Height - 4));
            }
            else
            {
                HatchBrush hb = new HatchBrush(hs, Color.Black, e.BackColor);
                g.DrawRectangle(new Pen(Color.Black, 2), rect.X + 3, rect.Y + 2, rect.Width - 4, rect.Height - 4);
                g.FillRectangle(hb, new Rectangle(rect.X + 3, rect.Y + 2, rect.Width - 4, rect.Height - 4));
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            // The text background and color follow the focus state, not the selection state.
            if ((e.State & DrawItemState.Focus) == 0) // not focused
            {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Window), bounds);
                e.Graphics.DrawString(key, this.Font, new SolidBrush(SystemColors.WindowText), bounds, stringFormat);
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), bounds);
                e.Graphics.DrawString(key, this.Font, new SolidBrush(SystemColors.HighlightText), bounds, stringFormat);
            }

            e.DrawFocusRectangle();
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            string text = Items[e.Index].ToString();
            SizeF size = e.Graphics.MeasureString(text, this.Font);
            // Each item is the measured text height plus 5 pixels, truncated to int.
            size.Height += 5f;
            e.ItemHeight = (int)size.Height;
            e.ItemWidth = (int)size.Width;
        }
       
        public HatchStyle HatchStyle
        {
            get
            {
                // Falls back to Percent90 when nothing is selected or the selected text is not a
                // known description.
                HatchStyle style = defaultHatchStyle;
                if (SelectedItem != null)
                {
                    string key = SelectedItem.ToString();
                    if (hsItems.ContainsKey(key))
                    {
                        style = hsItems[key];
                    }
                }
                return style;
            }

            set
            {
                string key = string.Empty;
                if (hsItems.Count > 0)
                {
                    // A style with no entry selects the default description instead. FindString
                    // matches by prefix and returns -1 when nothing matches, which clears the
                    // selection; with an empty map, nothing changes.
                    foreach (KeyValuePair<string, HatchStyle> k in hsItems)
                    {
                        if (value.Equals(k.Value)) key = k.Key;
                    }
                    if (key.Length == 0) key = HatchStyleDescription(defaultHatchStyle);
                    this.SelectedIndex = this.FindString(key);
                }
            }
        }
        

    }
}
