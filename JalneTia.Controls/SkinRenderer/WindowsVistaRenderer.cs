using System.Drawing;
using System.Windows.Forms;

namespace JalneTia.Controls.SkinRenderer
{
    /// <summary>
    /// Draws tool strips and menus with light blue gradients and rounded highlights.
    /// </summary>
    public class WindowsVistaRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// ProfessionalColorTable colours are read through the table passed to the base
        /// constructor, so the overrides below take effect only through this call.
        /// </summary>
        public WindowsVistaRenderer()
            : base(new VistaColorTable())
        {
            RoundedEdges = true;
        }

        private class VistaColorTable : ProfessionalColorTable
        {
            /// <summary>
            /// Light, Middle and Dark run from near white to pale blue for strip backgrounds. The
            /// Hot colours are for selected and pressed items.
            /// </summary>
            private static readonly Color Light = Color.FromArgb(250, 252, 255);
            private static readonly Color Middle = Color.FromArgb(233, 240, 250);
            private static readonly Color Dark = Color.FromArgb(212, 224, 242);
            private static readonly Color HotLight = Color.FromArgb(232, 246, 253);
            private static readonly Color HotDark = Color.FromArgb(196, 229, 246);
            private static readonly Color HotBorder = Color.FromArgb(60, 127, 177);

            public override Color ToolStripGradientBegin { get { return Light; } }
            public override Color ToolStripGradientMiddle { get { return Middle; } }
            public override Color ToolStripGradientEnd { get { return Dark; } }
            public override Color MenuStripGradientBegin { get { return Light; } }
            public override Color MenuStripGradientEnd { get { return Middle; } }
            public override Color ToolStripBorder { get { return Dark; } }
            /// <summary>
            /// Selected buttons run from light to darker. Pressed buttons use the same pair
            /// reversed, so a pressed button looks sunk.
            /// </summary>
            public override Color ButtonSelectedGradientBegin { get { return HotLight; } }
            public override Color ButtonSelectedGradientMiddle { get { return HotLight; } }
            public override Color ButtonSelectedGradientEnd { get { return HotDark; } }
            public override Color ButtonSelectedBorder { get { return HotBorder; } }
            public override Color ButtonPressedGradientBegin { get { return HotDark; } }
            public override Color ButtonPressedGradientMiddle { get { return HotDark; } }
            public override Color ButtonPressedGradientEnd { get { return HotLight; } }
            public override Color ButtonPressedBorder { get { return HotBorder; } }
            public override Color MenuItemSelected { get { return HotLight; } }
            public override Color MenuItemSelectedGradientBegin { get { return HotLight; } }
            public override Color MenuItemSelectedGradientEnd { get { return HotDark; } }
            public override Color MenuItemBorder { get { return HotBorder; } }
            /// <summary>
            /// An opened top-level menu item uses the strip colours rather than the hot ones.
            /// </summary>
            public override Color MenuItemPressedGradientBegin { get { return Middle; } }
            public override Color MenuItemPressedGradientEnd { get { return Dark; } }
        }
    }
}
