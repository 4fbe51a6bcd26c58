using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace JalneTia.Controls.Tree.NodeControls
{
    /// <summary>
    /// Draws one part of a row (a check box, an icon, a text) from the property of the node's item
    /// named by DataPropertyName. Added to TreeViewAdv.NodeControls; with TreeViewAdv.UseColumns it
    /// sits in ParentColumn.
    /// </summary>
    public abstract class NodeControl : Component
    {
        [Browsable(false)]
        public TreeViewAdv Parent { get; internal set; }

        public TreeColumn ParentColumn { get; set; }

        /// <summary>
        /// Name of the property of the node's Tag that this control shows.
        /// </summary>
        public string DataPropertyName { get; set; }

        protected PropertyInfo GetProperty(TreeNodeAdv node)
        {
            if (node == null || node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
            {
                return null;
            }
            return node.Tag.GetType().GetProperty(DataPropertyName);
        }

        protected object GetValue(TreeNodeAdv node)
        {
            PropertyInfo property = GetProperty(node);
            return (property == null || !property.CanRead) ? null : property.GetValue(node.Tag, null);
        }

        protected void SetValue(TreeNodeAdv node, object value)
        {
            PropertyInfo property = GetProperty(node);
            if (property != null && property.CanWrite)
            {
                property.SetValue(node.Tag, value, null);
            }
        }

        internal abstract int GetPreferredWidth(TreeNodeAdv node);

        internal abstract void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected);

        /// <summary>
        /// A left click inside the control's bounds; wasSelected tells if the node was already selected.
        /// </summary>
        internal virtual void MouseDown(TreeNodeAdv node, Rectangle bounds, MouseEventArgs e, bool wasSelected)
        {
        }
    }
}
