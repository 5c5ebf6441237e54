/*
 * Sends a hex payload as a vendor OAM PDU through an OLT to one of its links, and shows the reply
 * or the error beside the Send button. Setting RootOlt fills the link list, and until it is set
 * Send only asks for a link.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using VelvaLin;
using VelvaLin.OltLowLevel;

namespace PcHostGui
{
	/// <summary>Debug > Send Vendor OAM: sends a vendor OAM PDU (hex payload) through the OLT to a chosen link.</summary>
	public class SendVendorOamDialog : Form
	{
		readonly ComboBox cmbLink = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		readonly TextBox txtPayload = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9F) };
		readonly Label lblResult = new Label { AutoSize = true, Margin = new Padding(6, 8, 0, 0) };
		OltTemplate rootOlt;

		public OltTemplate RootOlt
		{
			get { return rootOlt; }
			set
			{
				// The items are the links' MacAddress values, and Send casts the selected item
				// back to that type.
				rootOlt = value;
				cmbLink.Items.Clear();
				if (rootOlt != null)
					foreach (LinkTemplate link in rootOlt.GetAllLinks())
						cmbLink.Items.Add(link.Mac);
				// With no OLT or no links the list stays empty and nothing is selected.
				if (cmbLink.Items.Count > 0)
					cmbLink.SelectedIndex = 0;
			}
		}

		public SendVendorOamDialog()
		{
			Text = "Send Vendor OAM";
			ClientSize = new Size(440, 240);
			var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
			top.Controls.AddRange(new Control[] { new Label { Text = "Link:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) }, cmbLink });
			var send = new Button { Text = "&Send" };
			var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
			bottom.Controls.AddRange(new Control[] { send, lblResult });
			var payload = new GroupBox { Text = "OAM payload (hex bytes)", Dock = DockStyle.Fill };
			payload.Controls.Add(txtPayload);
			Controls.Add(payload);
			Controls.Add(top);
			Controls.Add(bottom);
			send.Click += (s, e) => Send();
		}

		void Send()
		{
			byte[] bytes = FrameInputDialog.Parse(txtPayload.Text);
			// A null from Parse counts as a payload that isn't hex bytes, and nothing is sent
			// without a selected link either.
			if (cmbLink.SelectedItem == null || bytes == null)
			{
				lblResult.Text = "Choose a link and enter the payload in hex bytes.";
				return;
			}
			var msg = new TkOltTransmitVendorOamPdu();
			msg.link = new TkLogLink((Utilities.MacAddress)cmbLink.SelectedItem);
			msg.toSend.AddRange(bytes);
			try
			{
				// The reply of SendGet is shown as text, and any exception it throws is shown in
				// its place.
				lblResult.Text = "Result: " + rootOlt.Comm.SendGet(msg);
			}
			catch (Exception ex)
			{
				lblResult.Text = ex.Message;
			}
		}
	}
}
