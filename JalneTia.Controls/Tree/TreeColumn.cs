using System.ComponentModel;

namespace JalneTia.Controls.Tree
{
    /// <summary>
    /// A column of a TreeViewAdv with UseColumns: a header over the node controls whose ParentColumn it is.
    /// </summary>
    public class TreeColumn : Component
    {
        private int _width = 100;

        public TreeColumn()
        {
        }

        public TreeColumn(string header, int width)
        {
            Header = header;
            _width = width;
        }

        public string Header { get; set; }

        [DefaultValue(100)]
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
    }
}
