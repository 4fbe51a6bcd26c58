using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalneTia.Controls.Tree.NodeControls
{
    /// <summary>
    /// Shows a property of the item as text. With EditEnabled, a click on the text of the selected node
    /// raises EditorShowing and, unless cancelled, edits the text in place (Enter keeps, Escape drops).
    /// </summary>
    public class NodeTextBox : NodeControl
    {
        private TextBox _editor;
        private TreeNodeAdv _editNode;

        public event CancelEventHandler EditorShowing;

        /// <summary>
        /// Gives the text shown when the mouse rests on this control's text.
        /// </summary>
        public IToolTipProvider ToolTipProvider { get; set; }

        /// <summary>
        /// Off by default, unlike NodeCheckBox.EditEnabled, which defaults to true.
        /// </summary>
        [DefaultValue(false)]
        public bool EditEnabled { get; set; }

        public string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return (value == null) ? string.Empty : value.ToString();
        }

        internal override int GetPreferredWidth(TreeNodeAdv node)
        {
            // Falls back to the default font while the control is not yet in a tree.
            Font font = (Parent != null) ? Parent.Font : Control.DefaultFont;
            return TextRenderer.MeasureText(GetText(node), font).Width + 4;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            Color color = selected ? SystemColors.HighlightText : Parent.ForeColor;
            TextRenderer.DrawText(g, GetText(node), Parent.Font, bounds, color, flags);
        }

        internal override void MouseDown(TreeNodeAdv node, Rectangle bounds, MouseEventArgs e, bool wasSelected)
        {
            // Only a single left click on a node that was already selected starts editing. The
            // first click on a node just selects it, and a double-click does not open the editor.
            if (EditEnabled && wasSelected && e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                BeginEdit(node, bounds);
            }
        }

        internal void BeginEdit(TreeNodeAdv node, Rectangle bounds)
        {
            // EditorShowing is raised before the property checks, so handlers see it even when no
            // editor opens because the property is not a writable string.
            CancelEventArgs args = new CancelEventArgs();
            if (EditorShowing != null)
            {
                EditorShowing(this, args);
            }
            if (args.Cancel || GetProperty(node) == null || !GetProperty(node).CanWrite || GetProperty(node).PropertyType != typeof(string))
            {
                return;
            }
            // Any edit already open is ended with its text dropped before the new one starts.
            EndEdit(false);
            _editNode = node;
            _editor = new TextBox();
            _editor.Text = GetText(node);
            // The editor is at least 60 px wide so short or empty text stays editable.
            _editor.Bounds = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width, 60), bounds.Height);
            _editor.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    EndEdit(e.KeyCode == Keys.Enter);
                    // Marked handled so Enter and Escape go no further once the edit has ended.
                    e.Handled = true;
                }
            };
            // Losing focus keeps the typed text.
            _editor.LostFocus += delegate { EndEdit(true); };
            Parent.Controls.Add(_editor);
            _editor.Focus();
            _editor.SelectAll();
        }

        internal void EndEdit(bool applyChanges)
        {
            // _editor is cleared before Parent.Focus below takes focus from the editor. That fires
            // LostFocus and so EndEdit(true) a second time, and the null check makes that call do
            // nothing. Without this, Escape would still apply the text.
            TextBox editor = _editor;
            if (editor == null)
            {
                return;
            }
            _editor = null;
            if (applyChanges)
            {
                SetValue(_editNode, editor.Text);
            }
            Parent.Controls.Remove(editor);
            editor.Dispose();
            Parent.Focus();
            Parent.Invalidate();
        }
    }
}
