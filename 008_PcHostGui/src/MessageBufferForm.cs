/*
 * Sends a list of hex frames to the OLT one at a time. SendAll first parses every non-blank line
 * with FrameInputDialog.Parse and checks the connection, so nothing is sent if any line is bad.
 * The frames then go out through Comm.SendRaw on a background thread, with the chosen delay after
 * each, while Send All stays disabled. The outcome returns to the UI thread through BeginInvoke.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui
{
	/// <summary>
	/// A queue of raw messages (hex, one per line) sent to the OLT in order with a delay between them;
	/// the responses show in the message log.
	/// </summary>
	public class MessageBufferForm : Form
	{
		readonly OltTemplate olt;
		readonly TextBox txtMessages = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9F) };
		/// <summary>
		/// Delay in milliseconds, from 0 to 60000, default 100.
		/// </summary>
		readonly NumericUpDown numDelay = new NumericUpDown { Minimum = 0, Maximum = 60000, Value = 100, Width = 70 };
		readonly Button btnSend = new Button { Text = "&Send All" };
		readonly Label lblStatus = new Label { AutoSize = true, Margin = new Padding(6, 8, 0, 0) };

		public MessageBufferForm(OltTemplate olt)
		{
			this.olt = olt;
			Text = "Message Buffer";
			ClientSize = new Size(480, 320);
			var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
			bottom.Controls.AddRange(new Control[] { btnSend, new Label { Text = "Delay (ms):", AutoSize = true, Margin = new Padding(6, 8, 0, 0) }, numDelay, lblStatus });
			Controls.Add(txtMessages);
			Controls.Add(bottom);
			btnSend.Click += (s, e) => SendAll();
		}

		void SendAll()
		{
			var frames = new System.Collections.Generic.List<byte[]>();
			string[] lines = txtMessages.Lines;
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
					continue;
				byte[] frame = FrameInputDialog.Parse(lines[i]);
				if (frame == null)
				{
					MessageBox.Show(this, String.Format("Line {0} is not a message in hex bytes.", i + 1), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				frames.Add(frame);
			}
			if (!olt.IsConnected)
			{
				MessageBox.Show(this, "The OLT is not connected.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The delay is read here on the UI thread because the worker thread must not touch
			// controls.
			int delay = (int)numDelay.Value;
			btnSend.Enabled = false;
			new Thread(() =>
			{
				string result = String.Format("Sent {0} message(s).", frames.Count);
				try
				{
					foreach (byte[] frame in frames)
					{
						olt.Comm.SendRaw(frame);
						// The delay also follows the last frame, so three frames at 100 ms take at
						// least 300 ms before the status appears.
						Thread.Sleep(delay);
					}
				}
				catch (Exception ex)
				{
					// A failure stops the remaining frames, and its message is shown instead of
					// the count.
					result = ex.Message;
				}
				// BeginInvoke runs the update on the UI thread and re-enables the button whether
				// sending worked or failed.
				BeginInvoke((MethodInvoker)(() => { lblStatus.Text = result; btnSend.Enabled = true; }));
			}) { IsBackground = true, Name = "Message Buffer" }.Start();
		}
	}
}
