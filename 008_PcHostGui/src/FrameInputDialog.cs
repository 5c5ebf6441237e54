/*
 * Collects a frame as text in a temporary modal form and converts it to bytes with Parse, which
 * can also be called on its own. Initial bytes, if given, are shown as space-separated hex.
 * Pressing OK runs Parse as the form closes and keeps the form open on bad input, so OK returns
 * only parsed bytes and any other close returns null.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PcHostGui
{
	/// <summary>Asks for a frame as hex bytes ("01 02 a0" or "0102A0"); null when cancelled.</summary>
	public static class FrameInputDialog
	{
		public static byte[] ShowDialog(IWin32Window owner, string title, string okText, byte[] initial)
		{
			using (var form = new Form())
			{
				form.Text = title;
				form.ClientSize = new Size(420, 220);
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowInTaskbar = false;
				var box = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9F) };
				if (initial != null)
					box.Text = BitConverter.ToString(initial).Replace("-", " ");
				var ok = new Button { Text = okText, DialogResult = DialogResult.OK };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
				buttons.Controls.Add(cancel);
				buttons.Controls.Add(ok);
				form.Controls.Add(box);
				form.Controls.Add(buttons);
				form.CancelButton = cancel;
				byte[] result = null;
				// Validation runs in FormClosing so that a bad entry cancels the close instead of
				// ending the dialog.
				form.FormClosing += (s, e) =>
				{
					if (form.DialogResult != DialogResult.OK)
						return;
					result = Parse(box.Text);
					if (result == null)
					{
						MessageBox.Show(form, "Enter the frame as hexadecimal bytes.", title, MessageBoxButtons.OK, MessageBoxIcon.Error);
						e.Cancel = true;
					}
				};
				return form.ShowDialog(owner) == DialogResult.OK ? result : null;
			}
		}

		/// <summary>Hex digits with any spaces, dashes, colons or commas between them; null when not whole bytes.</summary>
		public static byte[] Parse(string text)
		{
			// Separators and whitespace are removed anywhere before the prefix check, so "0x01 02"
			// becomes "0x0102" and then "0102".
			string hex = text.Replace(" ", "").Replace("-", "").Replace(":", "").Replace(",", "").Replace("\r", "").Replace("\n", "").Replace("\t", "");
			// Only one leading 0x is removed: "0x01 0x02" becomes "010x02", whose pair "0x" fails
			// to parse and yields null.
			if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				hex = hex.Substring(2);
			// Empty input or an odd digit count, such as "abc", gives null.
			if (hex.Length == 0 || hex.Length % 2 != 0)
				return null;
			var bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
				if (!byte.TryParse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
					return null;
			return bytes;
		}
	}
}
