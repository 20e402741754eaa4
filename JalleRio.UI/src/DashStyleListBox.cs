/*
 * A list box that offers each GDI+ DashStyle value except Custom, showing a short black sample
 * line beside a localized name for each. InitializeDropDown fills both the visible Items and a
 * name-to-style map, and that map is what OnDrawItem and the DashStyle property use to turn item
 * text back into a style. Any item whose text is not in the map is treated as Solid. Rows are
 * owner-drawn with variable height, so OnMeasureItem sizes each row before OnDrawItem paints it.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace JalleRio
{

    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ListBox))]
    public class DashStyleListBox : ListBox
    {
        private DashStyle defaultDashStyle = DashStyle.Solid;
        private Dictionary<String, DashStyle> dsItems = new Dictionary<String, DashStyle>();

        /// <summary>
        /// Constructor
        /// </summary>
        public DashStyleListBox()
        {

            // Variable owner drawing makes the control call OnMeasureItem for each item, so row
            // height follows the font.
            DrawMode = DrawMode.OwnerDrawVariable;
            SetStyle(ControlStyles.DoubleBuffer, true);

            InitializeDropDown();

        }

        /// <summary>
        /// The finalizer only forwards to Dispose(false).
        /// </summary>
        ~DashStyleListBox()
        {

            Dispose(false);

        }

        /// <summary>
        /// Build a hash of the available DashStyle values
        /// </summary>
        protected void InitializeDropDown()
        {

            Items.Clear();
            foreach (DashStyle ds in Enum.GetValues(typeof(DashStyle)))
            {
                // Custom is skipped, so it never becomes an item.
                if (ds != DashStyle.Custom)
                {
                    String fds = DashStyleDescription(ds);
                    // If two styles produce the same description, only the first keeps the name,
                    // and the later one is never listed.
                    if (!dsItems.ContainsKey(fds))
                    {
                        dsItems.Add(fds, ds);
                        Items.Add(fds);
                    }
                }
            }

        }

        /// <summary>
        /// return the friendly name of the DashStyle given
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public static String DashStyleDescription(DashStyle style)
        {
            // Looks up a resource named "DashStyle" plus the enum name, for example "DashStyleDot"
            // for Dot.
            String desc = ChartStr.ResourceManager.GetString("DashStyle" + style.ToString());
            if (desc == null || desc.Length == 0) { desc = style.ToString(); }    // revert to the enum description
            return desc;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index != -1)
            {
                Graphics g = e.Graphics;
                Rectangle bounds = e.Bounds;
                Rectangle lineRect = bounds;
                lineRect.Width = lineRect.Left + 50;

                // The text area starts where the sample line's rectangle ends.
                bounds.X = lineRect.Right;


                // Get the associated line style
                String sds = Items[e.Index].ToString();
                // Text that is not in the map is drawn as Solid.
                DashStyle ds = defaultDashStyle;
                if (dsItems.ContainsKey(sds))
                {
                    ds = dsItems[sds];
                }

                // Draw the line in the available space
                Pen p = new Pen(Color.Black, 2.0f);
                p.DashStyle = ds;

                // Vertically centred: a row at Y 20 with height 18 gives a line at 29.
                int Y = lineRect.Y + (lineRect.Height / 2);
                g.DrawLine(p, lineRect.X + 3, Y, lineRect.X + lineRect.Width - 1, Y);

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;

                // The highlight follows the focus state, not the selection state.
                if ((e.State & DrawItemState.Focus) == 0)
                {
                    // Not focused item
                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.Window), bounds);
                    e.Graphics.DrawString(sds, Font, new SolidBrush(SystemColors.WindowText), bounds, format);

                }
                else
                {
                    // Focused item
                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), bounds);
                    e.Graphics.DrawString(sds, Font, new SolidBrush(SystemColors.HighlightText), bounds, format);

                }
            }
            // This is drawn last so the focus outline sits on top of the text background.
            e.DrawFocusRectangle();

        }



        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {

            String sds = Items[e.Index].ToString();

            // Measure the string
            SizeF sdsSize = e.Graphics.MeasureString(sds, Font);
            // Five pixels of padding are added below the measured text height.
            sdsSize.Height += 5;

            // Set the height and width of the drawing
            e.ItemHeight = (int)sdsSize.Height;
            e.ItemWidth = (int)sdsSize.Width;

        }


        /// <summary>
        /// Gets/Sets the DashStyle of the currently selected line style
        /// </summary>
        public DashStyle DashStyle
        {
            get
            {
                // Returns Solid when nothing is selected or the selected text is not in the map.
                DashStyle ds = defaultDashStyle;
                if (SelectedItem != null)
                {
                    String sds = SelectedItem.ToString();
                    if (dsItems.ContainsKey(sds))
                    {
                        ds = dsItems[sds];
                    }
                }
                return ds;
            }
            set
            {
                // This finds the description by scanning the map by value, and the last matching
                // key wins. An unknown style falls back to Solid's description. With an empty map
                // the selection is left unchanged.
                String sds = String.Empty;
                if (dsItems.Count > 0)
                {
                    foreach (KeyValuePair<String, DashStyle> item in dsItems)
                    {
                        if (value.Equals(item.Value)) sds = item.Key;
                    }
                    if (sds.Length == 0)
                    {
                        sds = DashStyleDescription(defaultDashStyle);
                    }
                    // FindString matches by prefix and returns -1 when nothing matches, which
                    // clears the selection.
                    SelectedIndex = FindString(sds);
                }
            }
        }
    }
}
