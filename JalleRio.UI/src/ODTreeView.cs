using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Tree view that paints its own nodes (DrawMode OwnerDrawAll) so that only nodes with an
    /// ImageIndex show an image: the images given to InitializeImageList are drawn before the
    /// text of those nodes, while nodes with ImageIndex -1 show their text alone. Lines in
    /// LineColor, plus/minus boxes, the node's colours and the selection are drawn as well.
    /// </summary>
    public class ODTreeView : TreeView
    {
        private ImageList images = null;

        public ODTreeView()
        {
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
        }

        /// <summary>
        /// Images for the nodes, indexed by TreeNode.ImageIndex. They are kept here rather than in
        /// the ImageList property, which would give every node an image.
        /// </summary>
        public void InitializeImageList(ImageList imageList)
        {
            images = imageList;
            Invalidate();
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            TreeNode node = e.Node;
            Rectangle row = e.Bounds;
            if (row.Height <= 0 || node.Bounds.IsEmpty)
            {
                return;
            }
            Graphics g = e.Graphics;
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            bool focused = (e.State & TreeNodeStates.Focused) != 0;
            Color back = node.BackColor.IsEmpty ? BackColor : node.BackColor;
            using (SolidBrush fill = new SolidBrush(back))
            {
                g.FillRectangle(fill, 0, row.Top, ClientSize.Width, row.Height);
            }

            // Column of the node's plus/minus box: one Indent step left of its text.
            int level = node.Level + (ShowRootLines ? 1 : 0);
            int textLeft = node.Bounds.Left;
            int boxCentreX = textLeft - Indent / 2;
            int midY = row.Top + row.Height / 2;

            if (ShowLines)
            {
                using (Pen line = new Pen(LineColor))
                {
                    line.DashStyle = DashStyle.Dot;
                    if (level > 0)
                    {
                        g.DrawLine(line, boxCentreX, midY, textLeft - 2, midY);
                        int top = node.Parent == null && node.PrevNode == null ? midY : row.Top;
                        int bottom = node.NextNode != null ? row.Bottom : midY;
                        g.DrawLine(line, boxCentreX, top, boxCentreX, bottom);
                    }
                    // Vertical lines of the ancestors that have more siblings below.
                    int x = boxCentreX - Indent;
                    for (TreeNode parent = node.Parent; parent != null && (parent.Parent != null || ShowRootLines); parent = parent.Parent)
                    {
                        if (parent.NextNode != null)
                        {
                            g.DrawLine(line, x, row.Top, x, row.Bottom);
                        }
                        x -= Indent;
                    }
                }
            }

            if (ShowPlusMinus && node.Nodes.Count > 0 && level > 0)
            {
                Rectangle box = new Rectangle(boxCentreX - 4, midY - 4, 8, 8);
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, box.Left + 2, midY, box.Right - 2, midY);
                if (!node.IsExpanded)
                {
                    g.DrawLine(SystemPens.ControlText, boxCentreX, box.Top + 2, boxCentreX, box.Bottom - 2);
                }
            }

            int left = textLeft;
            if (images != null && node.ImageIndex >= 0 && node.ImageIndex < images.Images.Count)
            {
                int size = System.Math.Min(images.ImageSize.Height, row.Height);
                Rectangle image = new Rectangle(left, row.Top + (row.Height - size) / 2, size * images.ImageSize.Width / images.ImageSize.Height, size);
                g.DrawImage(images.Images[node.ImageIndex], image);
                left = image.Right + 3;
            }

            Font font = node.NodeFont ?? Font;
            Size textSize = TextRenderer.MeasureText(g, node.Text, font);
            Rectangle text = new Rectangle(left, row.Top, textSize.Width + 2, row.Height);
            Color fore = node.ForeColor.IsEmpty ? ForeColor : node.ForeColor;
            if (selected)
            {
                g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.Control, text);
                fore = Focused ? SystemColors.HighlightText : fore;
            }
            TextRenderer.DrawText(g, node.Text, font, text, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            if (selected && focused && Focused)
            {
                ControlPaint.DrawFocusRectangle(g, text);
            }
            base.OnDrawNode(e);
        }
    }
}
