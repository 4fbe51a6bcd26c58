using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalneTia.Controls.ProgressBar
{
    /// <summary>
    /// ProgressBarEx calls the four painters in this order: background, progress, gloss, border.
    /// Each draws only with the rectangle and Graphics it is handed.
    /// </summary>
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
    /// Fills the background white.
    /// </summary>
    public class PlainBackgroundPainter : Component, IBackgroundPainter
    {
        public void PaintBackground(Rectangle box, Graphics g)
        {
            g.FillRectangle(Brushes.White, box);
        }
    }

    /// <summary>
    /// Fills the background with a vertical white to grey gradient.
    /// </summary>
    public class GradientBackgroundPainter : Component, IBackgroundPainter
    {
        public void PaintBackground(Rectangle box, Graphics g)
        {
            // LinearGradientBrush throws on a rectangle with zero width or height, so an empty box
            // draws nothing.
            if (box.Width > 0 && box.Height > 0)
            {
                using (Brush brush = new LinearGradientBrush(box, Color.White, Color.Gainsboro, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, box);
                }
            }
        }
    }

    /// <summary>
    /// Draws the bar as blue blocks with a lighter top half.
    /// </summary>
    public class JavaProgressPainter : Component, IProgressPainter
    {
        public void PaintProgress(Rectangle box, Graphics g)
        {
            using (Brush dark = new SolidBrush(Color.FromArgb(99, 130, 191)))
            using (Brush light = new SolidBrush(Color.FromArgb(177, 192, 223)))
            {
                // Blocks start every 8 px and are 6 px wide, leaving 2 px gaps. The last block is
                // cut at box.Right. For example, X 0 and Width 20 give blocks at 0, 8 and 16, with
                // widths 6, 6 and 4.
                for (int x = box.X; x < box.Right; x += 8)
                {
                    Rectangle block = new Rectangle(x, box.Y, System.Math.Min(6, box.Right - x), box.Height);
                    g.FillRectangle(dark, block);
                    // Height / 2 rounds down, so a 5 px bar gets 2 light rows on top.
                    g.FillRectangle(light, new Rectangle(block.X, block.Y, block.Width, block.Height / 2));
                }
            }
        }
    }

    /// <summary>
    /// Draws the bar with green diagonal stripes.
    /// </summary>
    public class BarberPoleProgressPainter : Component, IProgressPainter
    {
        public void PaintProgress(Rectangle box, Graphics g)
        {
            using (Brush ground = new SolidBrush(Color.FromArgb(167, 207, 167)))
            using (Pen stripe = new Pen(Color.FromArgb(80, 160, 80), 4))
            {
                g.FillRectangle(ground, box);
                // The stripes overhang the box, so the clip is narrowed to the box and the
                // caller's clip is restored afterwards.
                Region clip = g.Clip;
                g.SetClip(box, CombineMode.Intersect);
                // Stripes are 10 px apart and slant one box height to the right. Starting one
                // height left of the box makes the first stripe cover the left edge.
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
        public void PaintGloss(Rectangle box, Graphics g)
        {
            using (Brush brush = new SolidBrush(Color.FromArgb(90, Color.White)))
            {
                // The alpha of 90 lets the bar colour show through the white.
                g.FillRectangle(brush, new Rectangle(box.X, box.Y, box.Width, box.Height / 2));
            }
        }
    }

    /// <summary>
    /// A one-pixel grey border.
    /// </summary>
    public class PlainBorderPainter : Component, IBorderPainter
    {
        public void PaintBorder(Rectangle box, Graphics g)
        {
            g.DrawRectangle(Pens.Gray, box);
        }
    }

    /// <summary>
    /// A sunken 3D border.
    /// </summary>
    public class StyledBorderPainter : Component, IBorderPainter
    {
        public void PaintBorder(Rectangle box, Graphics g)
        {
            // DrawRectangle on the same box covers Width + 1 by Height + 1 pixels, while
            // DrawBorder3D stays inside its rectangle. The extra pixel gives both border painters
            // the same outer extent.
            ControlPaint.DrawBorder3D(g, new Rectangle(box.X, box.Y, box.Width + 1, box.Height + 1), Border3DStyle.SunkenOuter);
        }
    }
}
