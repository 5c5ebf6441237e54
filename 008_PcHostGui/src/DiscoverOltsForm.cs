using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using OltCommunicationLib;
using PcHostGui.Templates;
using Utilities;

namespace PcHostGui
{
	/// <summary>
	/// Asks each address the user gives with the OLT information request (the one OltMessaging.Connect sends),
	/// lists the OLTs that answer, and raises ConnectRequested with the chosen one.
	/// </summary>
	public class DiscoverOltsForm : Form
	{
		public event SimpleEventHandler<NamedConnectionInfo> ConnectRequested;

		TextBox txtAddresses = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
		TextBox txtHostIp = new TextBox { Text = "127.0.0.1", Width = 110 };
		NumericUpDown numHostPort = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = 14120, Width = 70 };
		NumericUpDown numOltPort = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = 14113, Width = 70 };
		Button btnSearch = new Button { Text = "&Search" };
		Button btnConnect = new Button { Text = "&Connect", Enabled = false };
		ListView lstFound = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Dock = DockStyle.Fill };
		Label lblStatus = new Label { Dock = DockStyle.Bottom, Height = 18 };

		public DiscoverOltsForm()
		{
			Text = "Discover OLTs";
			ClientSize = new Size(520, 380);
			lstFound.Columns.Add("OLT Address", 120);
			lstFound.Columns.Add("EPON MAC", 130);
			lstFound.Columns.Add("Product", 80);
			lstFound.Columns.Add("Firmware", 80);

			var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
			top.Controls.AddRange(new Control[] {
				new Label { Text = "Host IP:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) }, txtHostIp,
				new Label { Text = "Host port:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) }, numHostPort,
				new Label { Text = "OLT port:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) }, numOltPort });
			var addrBox = new GroupBox { Text = "OLT addresses (one per line)", Dock = DockStyle.Left, Width = 170 };
			addrBox.Controls.Add(txtAddresses);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.AddRange(new Control[] { btnConnect, btnSearch });
			var found = new GroupBox { Text = "OLTs that answered", Dock = DockStyle.Fill };
			found.Controls.Add(lstFound);

			Controls.Add(found);
			Controls.Add(addrBox);
			Controls.Add(top);
			Controls.Add(buttons);
			Controls.Add(lblStatus);

			btnSearch.Click += (s, e) => StartSearch();
			btnConnect.Click += (s, e) => RequestConnect();
			lstFound.SelectedIndexChanged += (s, e) => btnConnect.Enabled = lstFound.SelectedItems.Count > 0;
			lstFound.DoubleClick += (s, e) => RequestConnect();
		}

		void StartSearch()
		{
			var addresses = new List<string>();
			foreach (string line in txtAddresses.Lines)
				if (line.Trim().Length > 0)
					addresses.Add(line.Trim());
			IpAddress hostIp;
			try
			{
				hostIp = new IpAddress(txtHostIp.Text.Trim());
				foreach (string a in addresses)
					new IpAddress(a);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Invalid Address", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			lstFound.Items.Clear();
			btnSearch.Enabled = false;
			int hostPort = (int)numHostPort.Value, oltPort = (int)numOltPort.Value;
			var thread = new Thread(() => Search(addresses, hostIp.ToString(), hostPort, oltPort)) { IsBackground = true, Name = "Discover OLTs" };
			thread.Start();
		}

		void Search(List<string> addresses, string hostIp, int hostPort, int oltPort)
		{
			foreach (string address in addresses)
			{
				UpdateUi(() => lblStatus.Text = "Asking " + address + "...");
				var comm = new OltMessaging(address, oltPort, hostIp, hostPort);
				try
				{
					comm.Connect();
					var info = comm.OltInfo.info;
					var con = new NamedConnectionInfo { HostIp = new IpAddress(hostIp), HostPort = hostPort, OltIp = new IpAddress(address), OltPort = oltPort };
					UpdateUi(() =>
					{
						var item = new ListViewItem(new[] { address, info.oltEponMac.ToString(), "TK" + info.productCode.ToString("X4"), info.firmwareVersion.ToString("X4") });
						item.Tag = con;
						lstFound.Items.Add(item);
					});
				}
				catch (Exception)
				{
				}
				finally
				{
					comm.Disconnect();
					comm.Dispose();
				}
			}
			UpdateUi(() =>
			{
				lblStatus.Text = String.Format("Done: {0} of {1} answered.", lstFound.Items.Count, addresses.Count);
				btnSearch.Enabled = true;
			});
		}

		void UpdateUi(MethodInvoker action)
		{
			if (!IsDisposed)
				try { BeginInvoke(action); } catch (InvalidOperationException) { }
		}

		void RequestConnect()
		{
			if (lstFound.SelectedItems.Count == 0)
				return;
			var handler = ConnectRequested;
			if (handler != null)
				handler(this, new SimpleEventArgs<NamedConnectionInfo>((NamedConnectionInfo)lstFound.SelectedItems[0].Tag));
		}
	}
}
