using System;
using System.Windows.Forms;

namespace Utilities {
	/// <summary>
	/// Shows an exception to the user: its message first, then the full details (type, stack).
	/// </summary>
	public static class ExceptionDialog {
		public static DialogResult ShowDialog(Exception pException) {
			return ShowDialog(null, pException);
		}

		public static DialogResult ShowDialog(IWin32Window pOwner, Exception pException) {
			return MessageBox.Show(pOwner, pException.Message + Environment.NewLine + Environment.NewLine + pException,
				pException.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
