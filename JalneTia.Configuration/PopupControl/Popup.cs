using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalneTia.Configuration.PopupControl
{
    /// <summary>
    /// A drop-down window that hosts a control (such as CustomToolTip) and opens under another control.
    /// AutoClose (inherited) closes it on a click elsewhere.
    /// </summary>
    public class Popup : ToolStripDropDown
    {
        private readonly Control _content;
        private readonly ToolStripControlHost _host;
        private bool _focusOnOpen = true;

        public Popup(Control content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            _content = content;
            _host = new ToolStripControlHost(content);
            _host.AutoSize = false;
            _host.Margin = Padding.Empty;
            _host.Padding = Padding.Empty;
            Padding = Padding.Empty;
            AutoSize = false;
            Items.Add(_host);
            SetPopupWindowSize(content.Height, content.Width);
        }

        /// <summary>
        /// Whether the hosted control takes the focus when the popup opens.
        /// </summary>
        public bool FocusOnOpen
        {
            get { return _focusOnOpen; }
            set { _focusOnOpen = value; }
        }

        public void SetPopupWindowSize(int height, int width)
        {
            Size size = new Size(width, height);
            _content.Size = size;
            _host.Size = size;
            Size = size;
        }

        /// <summary>
        /// Opens the popup just below <paramref name="control"/>.
        /// </summary>
        public void Show(Control control)
        {
            Show(control, new Point(0, control.Height));
        }

        protected override void OnOpened(EventArgs e)
        {
            if (_focusOnOpen)
            {
                _content.Focus();
            }
            base.OnOpened(e);
        }
    }
}
