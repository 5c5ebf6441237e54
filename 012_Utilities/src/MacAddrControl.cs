using System;
using System.Globalization;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// A text box holding a MAC address: a field of 12 hex digits. While it holds fewer, the missing
	/// digits read as 0, so a half-typed address never throws.
	/// </summary>
	public class MacAddrControl : TextBox
	{
		public MacAddrControl() { MaxLength = 12; }

		public MacAddress Mac
		{
			get { return new MacAddress(Value); }
			set { Text = value.ToLong().ToString("X12"); }
		}

		public long Value { get { long v; long.TryParse(Text.PadRight(12, '0'), NumberStyles.HexNumber, null, out v); return v; } }

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			e.Handled = !char.IsControl(e.KeyChar) && !Uri.IsHexDigit(e.KeyChar);
			base.OnKeyPress(e);
		}
	}
}
