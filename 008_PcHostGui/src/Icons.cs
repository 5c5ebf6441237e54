using System.Windows.Media;

namespace Ixnedex.Resources.Common
{
	/// <summary>Shared WPF icons, drawn from geometry so they need no image file.</summary>
	public static class Icons
	{
		private static ImageSource leaf;

		/// <summary>A green leaf (the device tree's green-PON mark). One frozen instance, so it compares by reference.</summary>
		public static ImageSource Leaf
		{
			get
			{
				if (leaf == null)
				{
					var drawing = new GeometryDrawing(Brushes.ForestGreen, new Pen(Brushes.DarkGreen, 1),
						Geometry.Parse("M 2,14 C 2,6 6,2 14,2 C 14,10 10,14 2,14 Z M 2,14 L 9,7"));
					var img = new DrawingImage(drawing);
					img.Freeze();
					leaf = img;
				}
				return leaf;
			}
		}
	}
}
