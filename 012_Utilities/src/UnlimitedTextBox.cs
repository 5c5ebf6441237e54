using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// A TextBox with no limit on its text length.
	/// </summary>
	public class UnlimitedTextBox : TextBox
	{
		protected const int WM_KEYDOWN = 0x100;
		protected const int WM_SYSKEYDOWN = 0x104;

		public UnlimitedTextBox()
		{
			MaxLength = 0;
		}
	}
}
