using System.Drawing;

namespace JalneTia.Controls.Tree.NodeControls
{
    /// <summary>
    /// A file icon for a leaf, an open or closed folder icon for other nodes.
    /// </summary>
    public class NodeStateIcon : NodeControl
    {
        /// <summary>
        /// 16 px icon. The preferred width of 20 leaves 2 px on each side.
        /// </summary>
        private const int IconSize = 16;

        internal override int GetPreferredWidth(TreeNodeAdv node)
        {
            return IconSize + 4;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            Rectangle r = new Rectangle(bounds.X + 2, bounds.Y + (bounds.Height - IconSize) / 2, IconSize, IconSize);
            if (node.IsLeaf)
            {
                // Page outline with the top-right corner cut off. The two lines after it draw the
                // folded corner.
                Point[] page = { new Point(r.X + 3, r.Y + 1), new Point(r.X + 10, r.Y + 1), new Point(r.X + 13, r.Y + 4),
                                 new Point(r.X + 13, r.Bottom - 1), new Point(r.X + 3, r.Bottom - 1) };
                g.FillPolygon(Brushes.White, page);
                g.DrawPolygon(Pens.DimGray, page);
                g.DrawLine(Pens.DimGray, r.X + 10, r.Y + 1, r.X + 10, r.Y + 4);
                g.DrawLine(Pens.DimGray, r.X + 10, r.Y + 4, r.X + 13, r.Y + 4);
            }
            else
            {
                // Folder outline with a tab along the upper left.
                Point[] folder = { new Point(r.X + 1, r.Y + 3), new Point(r.X + 6, r.Y + 3), new Point(r.X + 7, r.Y + 5),
                                   new Point(r.Right - 1, r.Y + 5), new Point(r.Right - 1, r.Bottom - 2), new Point(r.X + 1, r.Bottom - 2) };
                using (Brush brush = new SolidBrush(Color.FromArgb(250, 210, 100)))
                {
                    g.FillPolygon(brush, folder);
                }
                g.DrawPolygon(Pens.DarkGoldenrod, folder);
                // An expanded node gets a lighter front flap drawn over the folder, so open and
                // closed folders differ.
                if (node.IsExpanded)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(255, 235, 160)))
                    {
                        Point[] flap = { new Point(r.X + 3, r.Y + 8), new Point(r.Right, r.Y + 8),
                                         new Point(r.Right - 2, r.Bottom - 2), new Point(r.X + 1, r.Bottom - 2) };
                        g.FillPolygon(brush, flap);
                        g.DrawPolygon(Pens.DarkGoldenrod, flap);
                    }
                }
            }
        }
    }
}
