using System;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// A text box holding an IPv6 address; AddressChanged fires when the text is a valid address.
	/// </summary>
	public class Ipv6AddressControl : TextBox
	{
		public event EventHandler AddressChanged;

		public Ipv6Address Address
		{
			get { return Ipv6Address.Parse(Text); }
			set { Text = value.ToString(); }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Ipv6Address a;
			try { a = Address; } catch (FormatException) { return; }
			if (AddressChanged != null)
				AddressChanged(this, e);
		}
	}
}
