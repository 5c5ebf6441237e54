using System;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// NumericUpDown whose hexadecimal text is read as an unsigned number, so typed values above
	/// 0x7FFFFFFF (e.g. FFFFFFFF) are kept instead of wrapping negative and clamping to Minimum.
	/// </summary>
	public class FixedNumericUpDown : NumericUpDown
	{
		protected override void ValidateEditText()
		{
			if (!Hexadecimal)
			{
				base.ValidateEditText();
				return;
			}
			ParseHexText();
			UpdateEditText();
		}

		public override void UpButton()
		{
			ParseHexText();
			base.UpButton();
		}

		public override void DownButton()
		{
			ParseHexText();
			base.DownButton();
		}

		void ParseHexText()
		{
			if (!Hexadecimal || !UserEdit)
				return;
			try
			{
				// Bad or empty text leaves the value as it was, as NumericUpDown does.
				if (!String.IsNullOrEmpty(Text))
				{
					UserEdit = false;
					Value = Math.Max(Minimum, Math.Min(Maximum, (decimal)Convert.ToUInt64(Text, 16)));
				}
			}
			catch (FormatException) { }
			catch (OverflowException) { }
			finally
			{
				UserEdit = false;
			}
		}
	}
}
