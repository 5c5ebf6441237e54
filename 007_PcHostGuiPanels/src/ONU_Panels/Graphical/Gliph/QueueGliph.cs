/*
 * Draws a fill gauge: a light-gray rounded outer box with a blue inner bar whose width follows
 * RatioFull. DrawSingle draws nothing, so what is seen comes from the two child rectangles. Layout
 * must run after Bounds, Selected or RatioFull change, because child bounds and colours are only
 * recomputed there.
 */
using System.Drawing;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
	public class QueueGliph : Gliph
	{
		private RectangleGliph _outerBox;
		private RectangleGliph _innerBox;
		public float RatioFull = 0;

		public bool Selected = false;

		public QueueGliph(Gliph pParent) :
			base(pParent)
		{
			_outerBox = new RectangleGliph(this);
			_innerBox = new RectangleGliph(this);

			_outerBox.BgBrush       = Brushes.LightGray;
			_outerBox.CornerRadius  = 3;

			_innerBox.BgBrush       = Brushes.Blue;
			_innerBox.BorderPen     = Pens.Blue;

			Children.Add(_outerBox);
			Children.Add(_innerBox);
		}

		protected override void DrawSingle(Graphics pGraphics)
		{
		}

		public override void Layout()
		{
			_outerBox.Bounds = new Rectangle(new Point(0, 0), Bounds.Size);
			_outerBox.BorderPen = Selected ? Pens.Green : Pens.Black;
			_outerBox.BgBrush   = Selected ? Brushes.LightBlue : Brushes.LightGray;

			Rectangle r = _outerBox.Bounds;
			r = _outerBox.Bounds;
			// Shrinks by 2 on each side. A 100x20 gauge gives a 96x16 bar area at (2,2), and
			// RatioFull 0.5 then gives a width of 48. The int cast truncates any fraction.
			r.Inflate(-2, -2);
			r.Width = (int)((float)r.Width * RatioFull);

			_innerBox.Bounds = r;
		}
	}
}
