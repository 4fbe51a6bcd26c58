using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalneTia.Controls.ProgressBar
{
    /// <summary>
    /// A progress bar drawn by painters (background, progress, gloss, border), with Text drawn over it.
    /// Without painters it draws a plain bar.
    /// </summary>
    public class ProgressBarEx : Control
    {
        private int _value;
        private int _maximum = 100;

        public ProgressBarEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        [DefaultValue(0)]
        public int Value
        {
            get { return _value; }
            // Value is always kept within 0..Maximum, and every change repaints.
            set { _value = Math.Max(0, Math.Min(_maximum, value)); Invalidate(); }
        }

        [DefaultValue(100)]
        public int Maximum
        {
            get { return _maximum; }
            // Reassigning Value clamps the current value to the new maximum. For example, Value 80
            // with Maximum set to 50 becomes 50. A negative maximum is stored as 0.
            set { _maximum = Math.Max(0, value); Value = _value; }
        }

        public IBackgroundPainter BackgroundPainter { get; set; }

        public IProgressPainter ProgressPainter { get; set; }

        public IGlossPainter GlossPainter { get; set; }

        public IBorderPainter BorderPainter { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The box is one pixel smaller than the control so that DrawRectangle's right and
            // bottom edges land inside the control.
            Rectangle box = new Rectangle(0, 0, Width - 1, Height - 1);
            if (BackgroundPainter != null)
            {
                BackgroundPainter.PaintBackground(box, g);
            }
            else
            {
                g.FillRectangle(SystemBrushes.Control, box);
            }
            // The product is taken in long so that width * value cannot overflow int. The inner
            // width leaves out one border pixel on each side. For example, Width 102 gives 99
            // inner pixels, and Value 50 of 100 fills 49. Maximum 0 fills nothing.
            int filled = (_maximum <= 0) ? 0 : (int)((long)(box.Width - 2) * _value / _maximum);
            Rectangle bar = new Rectangle(box.X + 1, box.Y + 1, filled, box.Height - 1);
            if (bar.Width > 0)
            {
                if (ProgressPainter != null)
                {
                    ProgressPainter.PaintProgress(bar, g);
                }
                else
                {
                    g.FillRectangle(SystemBrushes.Highlight, bar);
                }
                if (GlossPainter != null)
                {
                    GlossPainter.PaintGloss(bar, g);
                }
            }
            // The border is drawn after the bar so the bar never covers it. The text comes last so
            // it sits on top.
            if (BorderPainter != null)
            {
                BorderPainter.PaintBorder(box, g);
            }
            else
            {
                g.DrawRectangle(SystemPens.ControlDark, box);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(g, Text, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            base.OnPaint(e);
        }
    }
}
