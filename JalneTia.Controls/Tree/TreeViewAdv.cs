/*
 * Keeps a flat list of visible rows (_rows), built by UpdateRows from the node tree under a hidden
 * root, and paints, hit-tests, scrolls and moves the selection by indexes into that list. Nodes
 * come from the model through LoadChildren: with LoadOnDemand on, a node's children load the first
 * time it is expanded (TreeNodeAdv.IsExpanded calls SetExpanded); with it off, the whole tree
 * loads when Model is set. The scroll bar's Value is the index of the first row drawn, so a row's
 * y is (index - Value) * RowHeight below the header. Changes to the model, expansion, column mode
 * or size go through UpdateRows, which keeps _rows and the scroll range in step. Tooltips of
 * NodeTextBox cells appear after a 500 ms delay driven by a timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalneTia.Controls.Tree.NodeControls;

namespace JalneTia.Controls.Tree
{
    /// <summary>
    /// Shows an ITreeModel as an expandable tree, one row a node, each row drawn by the NodeControls
    /// (optionally in Columns under a header, with UseColumns). A click on +/- expands or collapses, a
    /// click on a row selects it, the wheel and the scroll bar scroll.
    /// </summary>
    public class TreeViewAdv : Control
    {
        /// <summary>
        /// Height of the column header strip; reserved above the rows only when UseColumns is on
        /// (see TopOffset).
        /// </summary>
        private const int HeaderHeight = 20;

        private ITreeModel _model;
        private TreeNodeAdv _root;
        private TreeNodeAdv _selectedNode;
        private readonly NodeControlCollection _nodeControls;
        private readonly Collection<TreeColumn> _columns = new Collection<TreeColumn>();
        /// <summary>
        /// Depth-first list of the nodes whose ancestors are all expanded, in drawing order; a
        /// node's index here is its row number for painting, hit testing, EnsureVisible and the
        /// arrow keys.
        /// </summary>
        private readonly List<TreeNodeAdv> _rows = new List<TreeNodeAdv>();
        private readonly VScrollBar _vScrollBar = new VScrollBar();
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly Timer _toolTipTimer = new Timer();
        /// <summary>
        /// Last tooltip text found under the mouse; OnMouseMove compares against it so moving
        /// within the same cell does not restart the delay.
        /// </summary>
        private string _toolTipText;
        /// <summary>
        /// Mouse position when the text last changed; the tooltip is shown 20 px below it.
        /// </summary>
        private Point _toolTipPoint;
        private bool _loadOnDemand = true;
        private bool _useColumns;
        private const int RowHeight = 18;
        /// <summary>
        /// Each level shifts right by Indent; a row's controls start at (Level + 1) * Indent,
        /// leaving that level's Indent-wide slot for the expander box, so a top-level row (Level 0)
        /// has its box in x 0..18 and its controls from x 19.
        /// </summary>
        private const int Indent = 19;

        public event EventHandler<TreeViewAdvEventArgs> Expanded;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            _nodeControls = new NodeControlCollection(this);
            _root = CreateRoot();
            _vScrollBar.Visible = false;
            // Scrolling moves different rows under the mouse, so the pending or shown tooltip is
            // dropped along with the text it was for.
            _vScrollBar.ValueChanged += delegate
            {
                _toolTipText = null;
                HideToolTip();
                Invalidate();
            };
            Controls.Add(_vScrollBar);
            _toolTipTimer.Interval = 500;
            // The tick stops the timer first so the tooltip is shown once per text change, for 5
            // seconds.
            _toolTipTimer.Tick += delegate
            {
                _toolTipTimer.Stop();
                _toolTip.Show(_toolTipText, this, _toolTipPoint.X, _toolTipPoint.Y + 20, 5000);
            };
        }

        #region Properties

        /// <summary>
        /// The model shown; setting it reloads the tree, null clears it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITreeModel Model
        {
            get { return _model; }
            set
            {
                // A new root replaces the old tree, so nodes of the previous model are no longer
                // reachable from this control.
                _model = value;
                // The old selected node belonged to the discarded tree.
                _selectedNode = null;
                _root = CreateRoot();
                // With a null model the new root keeps no children, so no rows are shown.
                if (_model != null)
                {
                    LoadChildren(_root);
                }
                // Reset before UpdateRows so the new rows start at the top instead of at the
                // previous model's scroll position.
                _vScrollBar.Value = 0;
                UpdateRows();
            }
        }

        /// <summary>
        /// The hidden node above the top-level nodes (its Tag is null).
        /// </summary>
        [Browsable(false)]
        public TreeNodeAdv Root
        {
            get { return _root; }
        }

        /// <summary>
        /// True (default): a node's children are asked from the model when it is first expanded.
        /// False: the whole tree is loaded when Model is set, so Children holds every node at once.
        /// </summary>
        [DefaultValue(true)]
        public bool LoadOnDemand
        {
            get { return _loadOnDemand; }
            // Read only inside LoadChildren, so a change takes effect on the next load, not on
            // nodes already loaded.
            set { _loadOnDemand = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeNodeAdv SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                if (_selectedNode != value)
                {
                    _selectedNode = value;
                    EnsureVisible(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The node the user works on (the selected one).
        /// </summary>
        [Browsable(false)]
        public TreeNodeAdv CurrentNode
        {
            get { return _selectedNode; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Collection<NodeControl> NodeControls
        {
            get { return _nodeControls; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Collection<TreeColumn> Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Draws Columns with a header; each node control sits in its ParentColumn.
        /// </summary>
        [DefaultValue(false)]
        public bool UseColumns
        {
            get { return _useColumns; }
            // Switching changes TopOffset, which moves the rows, the visible row count and the
            // scroll bar bounds.
            set { _useColumns = value; UpdateRows(); }
        }

        private int TopOffset
        {
            get { return _useColumns ? HeaderHeight : 0; }
        }

        private int VisibleRowCount
        {
            // Whole rows that fit below the header, never below 1; e.g. a 200 px high client with
            // columns gives (200 - 20) / 18 = 10.
            get { return Math.Max(1, (ClientSize.Height - TopOffset) / RowHeight); }
        }

        #endregion Properties

        #region Nodes

        private TreeNodeAdv CreateRoot()
        {
            // A null Tag makes LoadChildren ask the model for GetChildren(null), the top-level
            // items, and Level -1 puts them at Level 0.
            TreeNodeAdv root = new TreeNodeAdv(this, null, null);
            // Marked expanded to match AddRows, which always lists the root's children as the
            // top-level rows.
            root.SetExpandedFlag(true);
            return root;
        }

        private void LoadChildren(TreeNodeAdv node)
        {
            // Clearing first means a second call rebuilds the children and drops the previous
            // child nodes and their expansion.
            node.Nodes.Clear();
            // Set even when the model is null, so such a node then counts as a leaf with zero
            // children.
            node.IsExpandedOnce = true;
            if (_model == null)
            {
                return;
            }
            foreach (object item in _model.GetChildren(node.Tag))
            {
                TreeNodeAdv child = new TreeNodeAdv(this, node, item);
                child.ModelLeaf = _model.IsLeaf(item);
                node.Nodes.Add(child);
                // Without on-demand loading each non-leaf child is loaded recursively right away,
                // but left collapsed, so only the top-level rows appear at first.
                if (!_loadOnDemand && !child.ModelLeaf)
                {
                    LoadChildren(child);
                }
            }
        }

        internal void SetExpanded(TreeNodeAdv node, bool value)
        {
            // Children load only on the first expand; later expands reuse the loaded nodes.
            if (value && !node.IsExpandedOnce)
            {
                LoadChildren(node);
            }
            node.SetExpandedFlag(value);
            // Collapsing an ancestor of the selected node would drop the selection out of _rows,
            // so the selection moves to the collapsed node, which stays visible.
            if (!value && _selectedNode != null && IsAncestor(node, _selectedNode))
            {
                SelectedNode = node;
            }
            // Rebuilt after the flag change so the expanded node's children appear or disappear;
            // this also clamps the scroll position when rows vanish.
            UpdateRows();
            // Raised only on expanding, after the rows are rebuilt, so a handler sees the new
            // children in the tree.
            if (value && Expanded != null)
            {
                Expanded(this, new TreeViewAdvEventArgs(node));
            }
        }

        private static bool IsAncestor(TreeNodeAdv ancestor, TreeNodeAdv node)
        {
            // Starts at the node's parent, so a node is not its own ancestor and collapsing the
            // selected node itself keeps it selected.
            for (TreeNodeAdv n = node.Parent; n != null; n = n.Parent)
            {
                if (n == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateRows()
        {
            _rows.Clear();
            AddRows(_root);
            int visible = VisibleRowCount;
            // The bar is shown only when the rows outnumber what fits.
            _vScrollBar.Visible = _rows.Count > visible;
            _vScrollBar.SetBounds(ClientSize.Width - _vScrollBar.Width, TopOffset, _vScrollBar.Width, Math.Max(0, ClientSize.Height - TopOffset));
            // With Maximum = Count - 1 and LargeChange = visible, the highest Value a WinForms
            // scroll bar lets the user reach is Count - visible, the same as MaxScroll; e.g. 25
            // rows and 10 visible give Maximum 24, LargeChange 10, top value 15.
            _vScrollBar.Maximum = Math.Max(0, _rows.Count - 1);
            _vScrollBar.LargeChange = visible;
            _vScrollBar.SmallChange = 1;
            // When rows were removed (collapse, new model, taller window) the old first row may
            // lie past the end; clamping keeps the view filled.
            if (_vScrollBar.Value > MaxScroll)
            {
                _vScrollBar.Value = MaxScroll;
            }
            Invalidate();
        }

        private void AddRows(TreeNodeAdv node)
        {
            foreach (TreeNodeAdv child in node.Children)
            {
                _rows.Add(child);
                if (child.IsExpanded)
                {
                    // A collapsed child adds its own row but none of its subtree.
                    AddRows(child);
                }
            }
        }

        private int MaxScroll
        {
            // Largest first-row index that still fills the view; 0 when every row fits.
            get { return Math.Max(0, _rows.Count - VisibleRowCount); }
        }

        private void ScrollTo(int firstRow)
        {
            // Clamped to 0..MaxScroll so callers may pass any value; setting Value raises
            // ValueChanged, which repaints.
            _vScrollBar.Value = Math.Max(0, Math.Min(MaxScroll, firstRow));
        }

        private void EnsureVisible(TreeNodeAdv node)
        {
            // Nodes not in _rows (null, inside a collapsed branch or from another tree) give -1
            // and are ignored.
            int index = _rows.IndexOf(node);
            if (index < 0)
            {
                return;
            }
            // Scrolls as little as possible: a row above the view becomes the top row, a row below
            // becomes the bottom row; e.g. Value 5, 10 visible, index 17 scrolls to 8, showing
            // rows 8 to 17.
            if (index < _vScrollBar.Value)
            {
                ScrollTo(index);
            }
            else if (index >= _vScrollBar.Value + VisibleRowCount)
            {
                ScrollTo(index - VisibleRowCount + 1);
            }
        }

        #endregion Nodes

        #region Layout and painting

        private Rectangle GetRowBounds(int row)
        {
            // Rows above the first shown one get negative y; rows past the bottom get y beyond the
            // client area.
            return new Rectangle(0, TopOffset + (row - _vScrollBar.Value) * RowHeight, ContentWidth, RowHeight);
        }

        private int ContentWidth
        {
            get { return ClientSize.Width - (_vScrollBar.Visible ? _vScrollBar.Width : 0); }
        }

        private TreeNodeAdv GetNodeAt(Point point, out Rectangle rowBounds)
        {
            rowBounds = Rectangle.Empty;
            // Clicks on the header strip or on the scroll bar hit no node.
            if (point.Y < TopOffset || point.X >= ContentWidth)
            {
                return null;
            }
            // E.g. with columns and Value 4, y 65 gives (65 - 20) / 18 = 2, so row 6.
            int row = (point.Y - TopOffset) / RowHeight + _vScrollBar.Value;
            // Points below the last row hit nothing.
            if (row >= _rows.Count)
            {
                return null;
            }
            rowBounds = GetRowBounds(row);
            return _rows[row];
        }

        private Rectangle GetExpanderBounds(TreeNodeAdv node, Rectangle row)
        {
            // A 9 × 9 box centred in the node's indent slot: for RowHeight 18 and Indent 19 it
            // sits at x Level * 19 + 5 and y row.Y + 4.
            return new Rectangle(row.X + node.Level * Indent + (Indent - 9) / 2, row.Y + (row.Height - 9) / 2, 9, 9);
        }

        /// <summary>
        /// Where each node control of the row is drawn.
        /// </summary>
        private List<KeyValuePair<NodeControl, Rectangle>> GetControlBounds(TreeNodeAdv node, Rectangle row)
        {
            List<KeyValuePair<NodeControl, Rectangle>> result = new List<KeyValuePair<NodeControl, Rectangle>>();
            // Node content begins after the expander slot of its level.
            int start = row.X + (node.Level + 1) * Indent;
            // Without columns (or with none defined) the controls sit side by side at their
            // preferred widths, which may run past the row's right edge.
            if (!_useColumns || _columns.Count == 0)
            {
                int x = start;
                foreach (NodeControl control in _nodeControls)
                {
                    int width = control.GetPreferredWidth(node);
                    result.Add(new KeyValuePair<NodeControl, Rectangle>(control, new Rectangle(x, row.Y, width, row.Height)));
                    x += width;
                }
                return result;
            }
            int columnX = row.X;
            for (int i = 0; i < _columns.Count; i++)
            {
                TreeColumn column = _columns[i];
                // Only the first column holds the indented tree part; the other columns start at
                // their own left edge.
                int x = (i == 0) ? start : columnX;
                int right = columnX + column.Width;
                List<NodeControl> controls = new List<NodeControl>();
                foreach (NodeControl control in _nodeControls)
                {
                    // Controls with no ParentColumn go into the first column; a control whose
                    // ParentColumn is not in Columns gets no bounds and is neither drawn nor
                    // clicked.
                    if (control.ParentColumn == column || (control.ParentColumn == null && i == 0))
                    {
                        controls.Add(control);
                    }
                }
                for (int j = 0; j < controls.Count; j++)
                {
                    // The last control in a column stretches to the column's right edge, clamped
                    // at 0 when indent or earlier controls already passed it; e.g. column width
                    // 150, Level 2 (start 57) and a 16 px control before it give the last one 150
                    // - 73 = 77 px.
                    int width = (j == controls.Count - 1) ? Math.Max(0, right - x) : controls[j].GetPreferredWidth(node);
                    result.Add(new KeyValuePair<NodeControl, Rectangle>(controls[j], new Rectangle(x, row.Y, width, row.Height)));
                    x += width;
                }
                columnX = right;
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // One extra row covers the partly visible row at the bottom, since VisibleRowCount
            // counts whole rows only.
            int last = Math.Min(_rows.Count, _vScrollBar.Value + VisibleRowCount + 1);
            for (int i = _vScrollBar.Value; i < last; i++)
            {
                TreeNodeAdv node = _rows[i];
                Rectangle row = GetRowBounds(i);
                bool selected = node == _selectedNode;
                if (selected)
                {
                    // The selection is drawn grey while the control has no focus; OnGotFocus and
                    // OnLostFocus repaint so it switches.
                    using (Brush brush = new SolidBrush(Focused ? SystemColors.Highlight : SystemColors.ControlDark))
                    {
                        // Starts after the expander slot so the +/- box stays unhighlighted.
                        g.FillRectangle(brush, new Rectangle(row.X + (node.Level + 1) * Indent, row.Y, row.Width, row.Height));
                    }
                }
                // Before loading, ModelLeaf decides; once loaded with no children the box
                // disappears.
                if (!node.IsLeaf)
                {
                    Rectangle box = GetExpanderBounds(node, row);
                    g.FillRectangle(SystemBrushes.Window, box);
                    g.DrawRectangle(Pens.Gray, box);
                    // The horizontal bar alone shows minus; the vertical bar below turns it into
                    // plus for a collapsed node.
                    g.DrawLine(Pens.Black, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                    if (!node.IsExpanded)
                    {
                        g.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
                    }
                }
                foreach (KeyValuePair<NodeControl, Rectangle> pair in GetControlBounds(node, row))
                {
                    // Zero-width cells from the column layout are skipped.
                    if (pair.Value.Width > 0)
                    {
                        // Clipping keeps a control's drawing inside its cell; it is reset before
                        // the next cell.
                        g.SetClip(pair.Value);
                        pair.Key.Draw(node, g, pair.Value, selected);
                        g.ResetClip();
                    }
                }
            }
            // Headers are drawn after the rows, at the top of the client area where rows never
            // start.
            if (_useColumns)
            {
                int x = 0;
                foreach (TreeColumn column in _columns)
                {
                    Rectangle header = new Rectangle(x, 0, column.Width, HeaderHeight);
                    g.FillRectangle(SystemBrushes.Control, header);
                    ControlPaint.DrawBorder3D(g, header, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
                    TextRenderer.DrawText(g, column.Header, Font, Rectangle.Inflate(header, -3, 0), ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += column.Width;
                }
                // Fills the strip to the right of the last column so no row content shows through
                // there.
                if (x < ClientSize.Width)
                {
                    g.FillRectangle(SystemBrushes.Control, new Rectangle(x, 0, ClientSize.Width - x, HeaderHeight));
                }
            }
            base.OnPaint(e);
        }

        #endregion Layout and painting

        #region Mouse and keys

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Takes focus so the arrow keys come here and the selection uses the focused colour.
            Focus();
            Rectangle row;
            TreeNodeAdv node = GetNodeAt(e.Location, out row);
            if (node != null)
            {
                // The hit area is the expander box grown by 3 px on each side (15 × 15), and only
                // the left button toggles; other buttons on the box select the row instead.
                if (!node.IsLeaf && e.Button == MouseButtons.Left && Rectangle.Inflate(GetExpanderBounds(node, row), 3, 3).Contains(e.Location))
                {
                    node.IsExpanded = !node.IsExpanded;
                }
                else
                {
                    // Captured before SelectedNode changes, so the control can tell a click on the
                    // already selected row from a first click.
                    bool wasSelected = node == _selectedNode;
                    SelectedNode = node;
                    foreach (KeyValuePair<NodeControl, Rectangle> pair in GetControlBounds(node, row))
                    {
                        if (pair.Value.Contains(e.Location))
                        {
                            pair.Key.MouseDown(node, pair.Value, e, wasSelected);
                            // Only the first control whose cell holds the point receives the
                            // click.
                            break;
                        }
                    }
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            Rectangle row;
            TreeNodeAdv node = GetNodeAt(e.Location, out row);
            // Double-clicking a non-leaf row outside its expander box toggles it.
            if (node != null && !node.IsLeaf && e.Button == MouseButtons.Left && !GetExpanderBounds(node, row).Contains(e.Location))
            {
                bool onCheckBox = false;
                foreach (KeyValuePair<NodeControl, Rectangle> pair in GetControlBounds(node, row))
                {
                    // A double click on a NodeCheckBox cell is left to the check box and does not
                    // toggle expansion.
                    onCheckBox |= pair.Key is NodeCheckBox && pair.Value.Contains(e.Location);
                }
                if (!onCheckBox)
                {
                    node.IsExpanded = !node.IsExpanded;
                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            string text = null;
            Rectangle row;
            TreeNodeAdv node = GetNodeAt(e.Location, out row);
            if (node != null)
            {
                foreach (KeyValuePair<NodeControl, Rectangle> pair in GetControlBounds(node, row))
                {
                    NodeTextBox textBox = pair.Key as NodeTextBox;
                    // When several cells contain the point, the last one's tooltip wins.
                    if (textBox != null && textBox.ToolTipProvider != null && pair.Value.Contains(e.Location))
                    {
                        text = textBox.ToolTipProvider.GetToolTip(node);
                    }
                }
            }
            // Only a change of text restarts the delay; with null or empty text the tooltip stays
            // hidden.
            if (text != _toolTipText)
            {
                _toolTipText = text;
                _toolTipPoint = e.Location;
                HideToolTip();
                if (!string.IsNullOrEmpty(text))
                {
                    _toolTipTimer.Start();
                }
            }
            base.OnMouseMove(e);
        }

        private void HideToolTip()
        {
            _toolTipTimer.Stop();
            _toolTip.Hide(this);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Forgetting the text lets the same tooltip start again when the mouse comes back.
            _toolTipText = null;
            HideToolTip();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // A standard wheel notch gives Delta 120, so 3 rows per notch; a positive delta
            // scrolls up.
            ScrollTo(_vScrollBar.Value - e.Delta / 40);
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys are otherwise taken for focus moves between controls; claiming them
            // routes them to OnKeyDown.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            int index = _rows.IndexOf(_selectedNode);
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    // With no visible selection the index is -1, so Up gives max(0, -2) = 0 and
                    // Down gives 0: the first row is selected.
                    int next = Math.Max(0, Math.Min(_rows.Count - 1, index + (e.KeyCode == Keys.Up ? -1 : 1)));
                    // Guards an empty tree, where _rows[0] does not exist.
                    if (_rows.Count > 0)
                    {
                        SelectedNode = _rows[next];
                    }
                    break;
                case Keys.Right:
                    // On an already expanded node the IsExpanded setter does nothing.
                    if (_selectedNode != null && !_selectedNode.IsLeaf)
                    {
                        _selectedNode.IsExpanded = true;
                    }
                    break;
                case Keys.Left:
                    // Left first collapses an expanded node, then on the next press moves to its
                    // parent, stopping at the top level since the hidden root is never selected.
                    if (_selectedNode != null && _selectedNode.IsExpanded)
                    {
                        _selectedNode.IsExpanded = false;
                    }
                    else if (_selectedNode != null && _selectedNode.Parent != _root)
                    {
                        SelectedNode = _selectedNode.Parent;
                    }
                    break;
                case Keys.Space:
                    foreach (NodeControl control in _nodeControls)
                    {
                        // Space toggles only the first NodeCheckBox in NodeControls.
                        if (control is NodeCheckBox && _selectedNode != null)
                        {
                            ((NodeCheckBox)control).ToggleCheckState(_selectedNode);
                            break;
                        }
                    }
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Base first so ClientSize is current before the visible row count and scroll bar
            // bounds are recomputed.
            base.OnResize(e);
            UpdateRows();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion Mouse and keys

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer and tooltip are not child controls, so they are disposed here; the
                // scroll bar is in Controls and goes with the base disposal.
                _toolTipTimer.Dispose();
                _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hands each added node control its tree.
        /// </summary>
        private class NodeControlCollection : Collection<NodeControl>
        {
            private readonly TreeViewAdv _tree;

            public NodeControlCollection(TreeViewAdv tree)
            {
                _tree = tree;
            }

            protected override void InsertItem(int index, NodeControl item)
            {
                // Every added or replaced control gets this tree as Parent before it is stored,
                // and the tree repaints to show it.
                item.Parent = _tree;
                base.InsertItem(index, item);
                _tree.Invalidate();
            }

            protected override void SetItem(int index, NodeControl item)
            {
                item.Parent = _tree;
                base.SetItem(index, item);
                _tree.Invalidate();
            }
        }
    }
}
