using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// A text box holding a MAC address (12 hex digits, separators allowed).
	/// </summary>
	public class MacAddrControl : TextBox
	{
		public MacAddress Mac
		{
			get { return MacAddress.Parse(Text); }
			set { Text = value.ToString(); }
		}

		public long Value { get { return Mac.ToLong(); } }
	}
}
