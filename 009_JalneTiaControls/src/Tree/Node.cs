using System.Collections.ObjectModel;
using System.Drawing;

namespace JalneTia.Controls.Tree
{
    /// <summary>
    /// A plain item with a text, an image and child items.
    /// </summary>
    public class Node
    {
        private readonly Collection<Node> _nodes = new Collection<Node>();

        public Node()
        {
        }

        public Node(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public Image Image { get; set; }

        public object Tag { get; set; }

        public Collection<Node> Nodes
        {
            get { return _nodes; }
        }
    }
}
