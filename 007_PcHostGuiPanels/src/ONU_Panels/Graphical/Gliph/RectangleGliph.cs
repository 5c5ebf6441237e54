/*
 * Draws a filled and outlined box at the gliph's position on the control, with rounded corners
 * when CornerRadius is positive.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
    /// <summary>
    /// A box filled with BgBrush and outlined with BorderPen (either may be null), corners rounded by CornerRadius.
    /// </summary>
    public class RectangleGliph : Gliph
    {
        public Brush BgBrush = Brushes.White;
        public Pen BorderPen = Pens.Black;
        public int CornerRadius = 0;

        public RectangleGliph(Gliph pParent)
            : base(pParent)
        {
        }

        protected override void DrawSingle(Graphics pGraphics)
        {
            Rectangle r = new Rectangle(GetRealUpperLeft(), Bounds.Size);
            // Zero or negative sizes draw nothing, which also keeps the arc sizes positive.
            if (r.Width <= 0 || r.Height <= 0)
                return;
            // The arc diameter is capped by the shorter side: radius 8 on a 30 x 10 box gives
            // diameter min(16, 10) = 10, so the ends are fully round.
            int diam = System.Math.Min(CornerRadius * 2, System.Math.Min(r.Width, r.Height));
            using (GraphicsPath path = new GraphicsPath())
            {
                if (diam > 0)
                {
                    // Quarter arcs run clockwise from the top-left corner; CloseFigure joins the
                    // last arc to the first.
                    path.AddArc(r.Left, r.Top, diam, diam, 180, 90);
                    path.AddArc(r.Right - diam, r.Top, diam, diam, 270, 90);
                    path.AddArc(r.Right - diam, r.Bottom - diam, diam, diam, 0, 90);
                    path.AddArc(r.Left, r.Bottom - diam, diam, diam, 90, 90);
                    path.CloseFigure();
                }
                else
                    path.AddRectangle(r);
                if (BgBrush != null)
                    pGraphics.FillPath(BgBrush, path);
                if (BorderPen != null)
                    pGraphics.DrawPath(BorderPen, path);
            }
        }

        public override void Layout()
        {
        }
    }
}
