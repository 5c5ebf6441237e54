/*
 * Places the given control at the top of the window over a 40-pixel strip that holds OK and
 * Cancel, both anchored bottom-right. The content is anchored on all sides so it grows with the
 * window. The buttons' DialogResult values, together with AcceptButton and CancelButton, let Enter
 * and Esc close the dialog with OK or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>A modal dialog that shows one control above OK and Cancel buttons.</summary>
	public class OKCancelDialog : Form
	{
		public Control Content { get; private set; }

		public OKCancelDialog(string title, Control content)
		{
			Text = title;
			Content = content;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			// The window is at least 240 pixels wide, and 40 pixels taller than the content, to
			// leave room for the buttons.
			ClientSize = new Size(Math.Max(content.Width, 240), content.Height + 40);
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			// Cancel sits 6 pixels in from the bottom-right corner, and OK sits 6 pixels to its
			// left on the same row.
			cancel.Location = new Point(ClientSize.Width - cancel.Width - 6, ClientSize.Height - cancel.Height - 6);
			ok.Location = new Point(cancel.Left - ok.Width - 6, cancel.Top);
			content.Location = new Point(0, 0);
			// The content is stretched to the full width, which is wider than its own width when
			// that was under 240.
			content.Size = new Size(ClientSize.Width, ClientSize.Height - 40);
			content.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(content);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}
	}
}
