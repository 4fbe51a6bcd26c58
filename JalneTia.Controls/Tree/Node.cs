using System.Collections.ObjectModel;
using System.Drawing;

namespace JalneTia.Controls.Tree
{
    /// <summary>
    /// A plain item with an image and child items.
    /// </summary>
    public class Node
    {
        private readonly Collection<Node> _nodes = new Collection<Node>();

        public Image Image { get; set; }

        public Collection<Node> Nodes
        {
            get { return _nodes; }
        }
    }
}
