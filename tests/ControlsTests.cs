/*
 * Drives TreeViewAdv with an in-memory ITreeModel and simulated mouse clicks, to check how it
 * loads and shows model items. Model records the parent of every GetChildren call in Asked, so a
 * test can see which folders were loaded and when. Tree only exposes OnMouseDown, so ClickAt hits
 * a pixel the way a real left click would. MakeTree adds the check box, state icon and text box in
 * that order, and the x coordinates in the tests pick among them. The y coordinates assume
 * 18-pixel rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.Controls.Tree;
using JalneTia.Controls.Tree.NodeControls;
using Xunit;

namespace JalneTia.Tests
{
    public class ControlsTests
    {
        class Item
        {
            public string Name { get; set; }
            public CheckState CheckState { get; set; }
            public List<Item> Items = new List<Item>();
        }

        class Model : ITreeModel
        {
            public readonly List<Item> Top = new List<Item>();
            /// <summary>
            /// Holds null for the root request, then each Item whose children were asked for, in
            /// call order.
            /// </summary>
            public readonly List<object> Asked = new List<object>();

            public IEnumerable GetChildren(object parent)
            {
                Asked.Add(parent);
                // A null parent stands for the root, so top-level items come from Top.
                return parent == null ? Top : ((Item)parent).Items;
            }

            public bool IsLeaf(object item)
            {
                // An item counts as a leaf only when it has no children, so an empty folder would
                // also show as a leaf.
                return ((Item)item).Items.Count == 0;
            }
        }

        class Tree : TreeViewAdv
        {
            // A left click at the point, as the mouse gives it.
            public void ClickAt(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        /// <summary>
        /// Builds Docs (holding a.txt and Sub, which holds b.txt) and a top-level c.txt.
        /// </summary>
        static Model MakeModel()
        {
            Model model = new Model();
            Item docs = new Item { Name = "Docs" };
            docs.Items.Add(new Item { Name = "a.txt" });
            Item sub = new Item { Name = "Sub" };
            sub.Items.Add(new Item { Name = "b.txt" });
            docs.Items.Add(sub);
            model.Top.Add(docs);
            model.Top.Add(new Item { Name = "c.txt" });
            return model;
        }

        static Tree MakeTree(NodeCheckBox checkBox)
        {
            // 300 by 200 pixels leaves room for every row the clicks aim at.
            Tree tree = new Tree { Size = new Size(300, 200) };
            tree.NodeControls.Add(checkBox);
            tree.NodeControls.Add(new NodeStateIcon());
            tree.NodeControls.Add(new NodeTextBox { DataPropertyName = "Name" });
            return tree;
        }

        [Fact]
        public void TreeListsTheModelAndLoadsAFoldersChildrenWhenItsPlusIsClicked()
        {
            Model model = MakeModel();
            Tree tree = MakeTree(new NodeCheckBox { DataPropertyName = "CheckState" });
            List<TreeNodeAdv> expanded = new List<TreeNodeAdv>();
            tree.Expanded += (s, e) => expanded.Add(e.Node);
            tree.Model = model;

            // Each root node's Tag is the model item it shows, in model order.
            Assert.Equal(new object[] { model.Top[0], model.Top[1] }, new[] { tree.Root.Children[0].Tag, tree.Root.Children[1].Tag });
            TreeNodeAdv docs = tree.Root.Children[0];
            // Docs has no child nodes yet because nothing has asked for them, but it is not a leaf
            // because the model says it has children.
            Assert.Empty(docs.Children);
            Assert.False(docs.IsLeaf);
            Assert.True(tree.Root.Children[1].IsLeaf);

            // Point (9, 9) falls on the expander of row 0, which spans y 0 to 17.
            tree.ClickAt(9, 9); // the +/- of the first row
            Assert.True(docs.IsExpanded);
            Assert.Equal(new[] { docs }, expanded);
            // Only the root and Docs were asked for children. Sub is shown but still unloaded, so
            // the tree loads one level per expand.
            Assert.Equal(new object[] { null, model.Top[0] }, model.Asked);
            Assert.Equal(2, docs.Children.Count);
            Assert.Empty(docs.Children[1].Children); // Sub not opened: not loaded

            // y = 27 falls in row 1 (y 18 to 35), which is a.txt once Docs is expanded, and x = 60
            // lands on its text.
            tree.ClickAt(60, 18 + 9); // second row, a.txt, now under Docs
            Assert.Same(docs.Children[0], tree.SelectedNode);

            // Clearing the model must also drop the nodes and the selection.
            tree.Model = null;
            Assert.Empty(tree.Root.Children);
            Assert.Null(tree.SelectedNode);
        }

        [Fact]
        public void TreeWithoutLoadOnDemandLoadsEveryFolderAtOnce()
        {
            Model model = MakeModel();
            Tree tree = MakeTree(new NodeCheckBox { DataPropertyName = "CheckState" });
            // LoadOnDemand is turned off before the model is assigned, so the whole tree, down to
            // b.txt under Sub, is read at once without anything being expanded.
            tree.LoadOnDemand = false;
            tree.Model = model;

            TreeNodeAdv sub = tree.Root.Children[0].Children[1];
            Assert.Equal("b.txt", ((Item)sub.Children[0].Tag).Name);
            Assert.False(tree.Root.Children[0].IsExpanded);
        }

        [Fact]
        public void ClickingTheCheckBoxTogglesTheItemsCheckStateAndRaisesCheckStateChangedNode()
        {
            Model model = MakeModel();
            NodeCheckBox checkBox = new NodeCheckBox { DataPropertyName = "CheckState" };
            Tree tree = MakeTree(checkBox);
            List<TreeNodeAdv> changed = new List<TreeNodeAdv>();
            checkBox.CheckStateChangedNode += (s, e) => changed.Add(e.Node);
            tree.Model = model;
            Item c = model.Top[1];
            // Starting from Indeterminate, two clicks must go to Checked, then Unchecked, firing
            // CheckStateChangedNode for that node.
            c.CheckState = CheckState.Indeterminate;

            // x = 25 lands on the check box column of row 1, which is c.txt because Docs stays
            // collapsed.
            tree.ClickAt(25, 18 + 9); // check box of the second row
            Assert.Equal(CheckState.Checked, c.CheckState);
            Assert.Equal(new[] { tree.Root.Children[1] }, changed);
            tree.ClickAt(25, 18 + 9);
            Assert.Equal(CheckState.Unchecked, c.CheckState);
            // Docs was never clicked, so it keeps the enum's default value, Unchecked.
            Assert.Equal(CheckState.Unchecked, model.Top[0].CheckState);
        }
    }
}
