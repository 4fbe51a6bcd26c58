using System.Collections;

namespace JalneTia.Controls.Tree
{
    /// <summary>
    /// What a TreeViewAdv shows. A model hands out plain item objects; the tree wraps each one in a
    /// TreeNodeAdv whose Tag is that item, and its node controls read the item's properties by name
    /// (NodeTextBox.DataPropertyName = "Name", NodeCheckBox.DataPropertyName = "CheckState").
    /// To write one: GetChildren(null) returns the top-level items, GetChildren(item) the items under
    /// that item (it is called when the item's node is first expanded, or for every folder at once when
    /// TreeViewAdv.LoadOnDemand is false); IsLeaf(item) is true for an item that can have no children
    /// (a file), so no +/- is drawn for it. Setting TreeViewAdv.Model reloads the tree; null clears it.
    /// </summary>
    public interface ITreeModel
    {
        /// <summary>
        /// The items under <paramref name="parent"/>; null asks for the top-level items.
        /// </summary>
        IEnumerable GetChildren(object parent);

        /// <summary>
        /// True when the item can have no children.
        /// </summary>
        bool IsLeaf(object item);
    }
}
