using System;
using System.Windows.Controls;

namespace Utilities.Editors
{
	public class BitNameEventArgs : EventArgs
	{
		/// <summary>The bit's value (1, 2, 4, ...).</summary>
		public long Value { get; private set; }
		/// <summary>Its name; a bit left with a null name is not shown.</summary>
		public string Name { get; set; }
		public BitNameEventArgs(long value) { Value = value; }
	}

	/// <summary>Edits a bit field as one check box per named bit (WPF).</summary>
	public class BitmapEditor : StackPanel
	{
		long value;

		public int BitCount { get; set; }
		public event EventHandler<BitNameEventArgs> NameRequested;
		public event EventHandler ValueChanged;

		public BitmapEditor()
		{
			BitCount = 16;
			Loaded += (s, e) => Rebuild();
		}

		public long Value
		{
			get { return value; }
			set { this.value = value; Rebuild(); }
		}

		void Rebuild()
		{
			Children.Clear();
			for (int i = 0; i < BitCount; i++)
			{
				long bit = 1L << i;
				var args = new BitNameEventArgs(bit) { Name = "Bit " + i };
				if (NameRequested != null)
					NameRequested(this, args);
				if (args.Name == null)
					continue;
				var box = new CheckBox { Content = args.Name, IsChecked = (value & bit) != 0 };
				box.Click += (s, e) =>
				{
					value = box.IsChecked == true ? value | bit : value & ~bit;
					if (ValueChanged != null)
						ValueChanged(this, EventArgs.Empty);
				};
				Children.Add(box);
			}
		}
	}
}
