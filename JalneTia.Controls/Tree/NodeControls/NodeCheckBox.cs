using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalneTia.Controls.Tree.NodeControls
{
    /// <summary>
    /// A check box bound to a CheckState (or bool) property of the item; a click (or the space key on
    /// the selected node) toggles it and raises CheckStateChangedNode.
    /// </summary>
    public class NodeCheckBox : NodeControl
    {
        /// <summary>
        /// Side of the square in pixels. The box is drawn 2 px in from the left, and the preferred
        /// width adds 5 px of padding in all.
        /// </summary>
        private const int BoxSize = 13;
        private bool _editEnabled = true;

        public event EventHandler<TreeViewAdvEventArgs> CheckStateChangedNode;

        [DefaultValue(true)]
        public bool EditEnabled
        {
            get { return _editEnabled; }
            set { _editEnabled = value; }
        }

        /// <summary>
        /// A CheckState value is used as is, and a bool true means Checked. Null, false or any
        /// other value reads as Unchecked.
        /// </summary>
        public CheckState GetCheckState(TreeNodeAdv node)
        {
            object value = GetValue(node);
            if (value is CheckState)
            {
                return (CheckState)value;
            }
            return (value is bool && (bool)value) ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// Checked becomes Unchecked; Unchecked and Indeterminate become Checked.
        /// </summary>
        public void ToggleCheckState(TreeNodeAdv node)
        {
            // With editing off or no bound property, nothing changes and no event is raised.
            if (!_editEnabled || GetProperty(node) == null)
            {
                return;
            }
            CheckState state = (GetCheckState(node) == CheckState.Checked) ? CheckState.Unchecked : CheckState.Checked;
            // The new state is written back in the bound property's own type: a bool property gets
            // true or false, anything else gets a CheckState.
            if (GetProperty(node).PropertyType == typeof(bool))
            {
                SetValue(node, state == CheckState.Checked);
            }
            else
            {
                SetValue(node, state);
            }
            // The event is raised after the value is stored, so handlers read the new state.
            if (CheckStateChangedNode != null)
            {
                CheckStateChangedNode(this, new TreeViewAdvEventArgs(node));
            }
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }

        internal override int GetPreferredWidth(TreeNodeAdv node)
        {
            return BoxSize + 5;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            // The box is centred vertically. For example, an 18 px row puts it 2 px from the top.
            Rectangle box = new Rectangle(bounds.X + 2, bounds.Y + (bounds.Height - BoxSize) / 2, BoxSize, BoxSize);
            CheckState state = GetCheckState(node);
            if (state == CheckState.Indeterminate)
            {
                ControlPaint.DrawMixedCheckBox(g, box, ButtonState.Checked | ButtonState.Flat);
            }
            else
            {
                ControlPaint.DrawCheckBox(g, box, (state == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
            }
        }

        internal override void MouseDown(TreeNodeAdv node, Rectangle bounds, MouseEventArgs e, bool wasSelected)
        {
            // Toggles on any left click in the box, whether or not the node was already selected.
            if (e.Button == MouseButtons.Left)
            {
                ToggleCheckState(node);
            }
        }
    }
}
