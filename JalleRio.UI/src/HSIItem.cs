using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Row of an HSIListView. Text is the first cell; SubItems[n] grows the row to n + 1 cells
    /// on first use, so a new item can be filled as item.SubItems[1].Text = ... without adding
    /// the cells first.
    /// </summary>
    public class HSIItem : ListViewItem
    {
        private readonly SubItemCollection subItems;

        public HSIItem()
        {
            subItems = new SubItemCollection(this);
        }

        /// <summary>
        /// The cells of the row; cell 0 is the item text.
        /// </summary>
        public new SubItemCollection SubItems
        {
            get { return subItems; }
        }

        /// <summary>
        /// A detached copy with the same cell texts, tag and check state; it is not selected.
        /// </summary>
        public new HSIItem Clone()
        {
            HSIItem copy = new HSIItem();
            copy.Text = Text;
            for (int i = 1; i < base.SubItems.Count; i++)
            {
                copy.SubItems[i].Text = base.SubItems[i].Text;
            }
            copy.Tag = Tag;
            copy.Checked = Checked;
            return copy;
        }

        /// <summary>
        /// Cells of an HSIItem, over the ListViewItem's own sub-items.
        /// </summary>
        public class SubItemCollection
        {
            private readonly HSIItem owner;

            internal SubItemCollection(HSIItem owner)
            {
                this.owner = owner;
            }

            public int Count
            {
                get { return ((ListViewItem)owner).SubItems.Count; }
            }

            /// <summary>
            /// Cell at index; empty cells are added up to it when the row is shorter.
            /// </summary>
            public ListViewItem.ListViewSubItem this[int index]
            {
                get
                {
                    ListViewItem.ListViewSubItemCollection cells = ((ListViewItem)owner).SubItems;
                    while (cells.Count <= index)
                    {
                        cells.Add(string.Empty);
                    }
                    return cells[index];
                }
            }

            public ListViewItem.ListViewSubItem Add(string text)
            {
                return ((ListViewItem)owner).SubItems.Add(text);
            }
        }
    }
}
