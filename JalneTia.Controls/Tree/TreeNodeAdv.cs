using System;
using System.Collections.ObjectModel;

namespace JalneTia.Controls.Tree
{
    /// <summary>
    /// One row of a TreeViewAdv: wraps an item of the model (Tag).
    /// </summary>
    public class TreeNodeAdv
    {
        internal readonly Collection<TreeNodeAdv> Nodes = new Collection<TreeNodeAdv>();
        private readonly ReadOnlyCollection<TreeNodeAdv> _children;
        private readonly TreeViewAdv _tree;
        private bool _isExpanded;

        internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, object tag)
        {
            _tree = tree;
            Parent = parent;
            Tag = tag;
            Level = (parent == null) ? -1 : parent.Level + 1;
            _children = new ReadOnlyCollection<TreeNodeAdv>(Nodes);
        }

        /// <summary>
        /// The item of the model this node shows.
        /// </summary>
        public object Tag { get; private set; }

        public TreeNodeAdv Parent { get; private set; }

        /// <summary>
        /// The child nodes loaded so far (with TreeViewAdv.LoadOnDemand, only once the node was expanded).
        /// </summary>
        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get { return _children; }
        }

        public TreeViewAdv Tree
        {
            get { return _tree; }
        }

        /// <summary>
        /// Depth below the root: the top-level nodes are at 0.
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// True when the model says the item has no children, or its children were loaded and are none.
        /// </summary>
        public bool IsLeaf
        {
            get { return ModelLeaf || (IsExpandedOnce && Nodes.Count == 0); }
        }

        internal bool ModelLeaf { get; set; }

        internal bool IsExpandedOnce { get; set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _tree.SetExpanded(this, value);
                }
            }
        }

        internal void SetExpandedFlag(bool value)
        {
            _isExpanded = value;
        }
    }

    public class TreeViewAdvEventArgs : EventArgs
    {
        public TreeViewAdvEventArgs(TreeNodeAdv node)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    /// <summary>
    /// Gives the tooltip text of a node (NodeTextBox.ToolTipProvider); null shows none.
    /// </summary>
    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node);
    }
}
