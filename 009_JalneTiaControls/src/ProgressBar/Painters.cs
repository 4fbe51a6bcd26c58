using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalneTia.Controls.ProgressBar
{
    public interface IBackgroundPainter
    {
        void PaintBackground(Rectangle box, Graphics g);
    }

    public interface IProgressPainter
    {
        void PaintProgress(Rectangle box, Graphics g);
    }

    public interface IGlossPainter
    {
        void PaintGloss(Rectangle box, Graphics g);
    }

    public interface IBorderPainter
    {
        void PaintBorder(Rectangle box, Graphics g);
    }

    /// <summary>
    /// Fills the background with one colour.
    /// </summary>
    public class PlainBackgroundPainter : Component, IBackgroundPainter
    {
        private Color _color = Color.White;

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public void PaintBackground(Rectangle box, Graphics g)
        {
            using (Brush brush = new SolidBrush(_color))
            {
                g.FillRectangle(brush, box);
            }
        }
    }

    /// <summary>
    /// Fills the background with a vertical gradient from LightColor to DarkColor.
    /// </summary>
    public class GradientBackgroundPainter : Component, IBackgroundPainter
    {
        private Color _lightColor = Color.White;
        private Color _darkColor = Color.Gainsboro;

        public Color LightColor
        {
            get { return _lightColor; }
            set { _lightColor = value; }
        }

        public Color DarkColor
        {
            get { return _darkColor; }
            set { _darkColor = value; }
        }

        public void PaintBackground(Rectangle box, Graphics g)
        {
            if (box.Width <= 0 || box.Height <= 0)
            {
                return;
            }
            using (Brush brush = new LinearGradientBrush(box, _lightColor, _darkColor, LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, box);
            }
        }
    }

    /// <summary>
    /// Draws the bar as blocks with a lighter top half.
    /// </summary>
    public class JavaProgressPainter : Component, IProgressPainter
    {
        private Color _color = Color.FromArgb(99, 130, 191);

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public void PaintProgress(Rectangle box, Graphics g)
        {
            using (Brush dark = new SolidBrush(_color))
            using (Brush light = new SolidBrush(ControlPaintLight(_color)))
            {
                for (int x = box.X; x < box.Right; x += 8)
                {
                    Rectangle block = new Rectangle(x, box.Y, System.Math.Min(6, box.Right - x), box.Height);
                    g.FillRectangle(dark, block);
                    g.FillRectangle(light, new Rectangle(block.X, block.Y, block.Width, block.Height / 2));
                }
            }
        }

        internal static Color ControlPaintLight(Color color)
        {
            return Color.FromArgb((color.R + 255) / 2, (color.G + 255) / 2, (color.B + 255) / 2);
        }
    }

    /// <summary>
    /// Draws the bar with diagonal stripes of Color over a lighter ground.
    /// </summary>
    public class BarberPoleProgressPainter : Component, IProgressPainter
    {
        private Color _color = Color.FromArgb(80, 160, 80);

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public void PaintProgress(Rectangle box, Graphics g)
        {
            using (Brush ground = new SolidBrush(JavaProgressPainter.ControlPaintLight(_color)))
            using (Pen stripe = new Pen(_color, 4))
            {
                g.FillRectangle(ground, box);
                Region clip = g.Clip;
                g.SetClip(box, CombineMode.Intersect);
                for (int x = box.X - box.Height; x < box.Right; x += 10)
                {
                    g.DrawLine(stripe, x, box.Bottom, x + box.Height, box.Y);
                }
                g.Clip = clip;
            }
        }
    }

    /// <summary>
    /// Lightens the top half of the bar.
    /// </summary>
    public class FlatGlossPainter : Component, IGlossPainter
    {
        private int _alpha = 90;

        [DefaultValue(90)]
        public int Alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public void PaintGloss(Rectangle box, Graphics g)
        {
            using (Brush brush = new SolidBrush(Color.FromArgb(_alpha, Color.White)))
            {
                g.FillRectangle(brush, new Rectangle(box.X, box.Y, box.Width, box.Height / 2));
            }
        }
    }

    /// <summary>
    /// A one-pixel border of Color.
    /// </summary>
    public class PlainBorderPainter : Component, IBorderPainter
    {
        private Color _color = Color.Gray;

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public void PaintBorder(Rectangle box, Graphics g)
        {
            using (Pen pen = new Pen(_color))
            {
                g.DrawRectangle(pen, box);
            }
        }
    }

    /// <summary>
    /// A border of Border3DStyle.
    /// </summary>
    public class StyledBorderPainter : Component, IBorderPainter
    {
        private System.Windows.Forms.Border3DStyle _style = System.Windows.Forms.Border3DStyle.SunkenOuter;

        public System.Windows.Forms.Border3DStyle Border3D
        {
            get { return _style; }
            set { _style = value; }
        }

        public void PaintBorder(Rectangle box, Graphics g)
        {
            System.Windows.Forms.ControlPaint.DrawBorder3D(g, new Rectangle(box.X, box.Y, box.Width + 1, box.Height + 1), _style);
        }
    }
}
