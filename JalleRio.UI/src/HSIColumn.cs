using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Column of an HSIListView: a ColumnHeader with the sort state, numeric sorting, cell check
    /// boxes and the content alignment the forms set.
    /// </summary>
    public class HSIColumn : ColumnHeader
    {
        private ContentAlignment textAlignment = ContentAlignment.MiddleLeft;

        public HSIColumn()
        {
        }

        public HSIColumn(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Horizontal part of the alignment is used for the header and the cells.
        /// </summary>
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment TextAlignment
        {
            get { return textAlignment; }
            set
            {
                textAlignment = value;
                switch (value)
                {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        TextAlign = HorizontalAlignment.Center;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        TextAlign = HorizontalAlignment.Right;
                        break;
                    default:
                        TextAlign = HorizontalAlignment.Left;
                        break;
                }
            }
        }

        /// <summary>
        /// When set, cells that hold numbers on both sides are compared as numbers.
        /// </summary>
        [DefaultValue(false)]
        public bool NumericSort { get; set; }

        /// <summary>
        /// Shows a check box in this column's cells; it shows and toggles the row's Checked state.
        /// </summary>
        [DefaultValue(false)]
        public bool CheckBoxes { get; set; }

        /// <summary>
        /// Direction of the last header-click sort on this column; None or Unsorted make the next
        /// click sort ascending.
        /// </summary>
        [DefaultValue(SortDirections.None)]
        public SortDirections LastSortState { get; set; }

        [DefaultValue(HSIActivatedEmbeddedTypes.None)]
        public HSIActivatedEmbeddedTypes ActivatedEmbeddedType { get; set; }

        /// <summary>
        /// A copy with the same text, width and settings, for a second list.
        /// </summary>
        internal HSIColumn Copy()
        {
            HSIColumn copy = new HSIColumn(Text);
            copy.Name = Name;
            copy.Width = Width;
            copy.ImageIndex = ImageIndex;
            copy.TextAlignment = TextAlignment;
            copy.NumericSort = NumericSort;
            copy.CheckBoxes = CheckBoxes;
            copy.ActivatedEmbeddedType = ActivatedEmbeddedType;
            return copy;
        }
    }
}
