/*
 * Upgrades firmware on the OLTs and ONUs of a NetworkMap. Setting NetworkMap fills a checkable
 * list with one row per device and keeps the device template in the row's Tag. Upgrade starts an
 * UpgradeEngine on a background thread for each checked row that has no engine running or waiting,
 * and stores it in a table keyed by the row. A half-second UI timer copies each engine's progress
 * and result into its row and stops once no engine is running. The file comes from the text box,
 * or from FirmwareFileGetter per product when the box is empty; UpgradeTimeGetter only adds a
 * flash-time hint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PcHostGui;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace SharedControls.FirmwareUpgrade
{
	/// <summary>Stores how long a product takes to write its flash, to estimate an upgrade.</summary>
	public interface IUpgradeTimeGetter
	{
		TimeSpan? GetFlashWriteTime(ushort productID);
		void SetFlashWriteTime(ushort productID, TimeSpan time);
	}

	/// <summary>Finds the firmware file for a product; null when it has none.</summary>
	public interface IFirmwareFileGetter
	{
		string GetFirmwareFile(ushort productID);
	}

	/// <summary>
	/// Lists the OLTs and ONUs of a NetworkMap; the checked ones are upgraded with the chosen file, each on its own
	/// thread through UpgradeEngine, with progress and result per device.
	/// </summary>
	public class FirmwareUpgradeControl : UserControl
	{
		public event EventHandler RefreshNetworkRequested;
		public IFirmwareFileGetter FirmwareFileGetter { get; set; }
		public IUpgradeTimeGetter UpgradeTimeGetter { get; set; }

		readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
		readonly TextBox txtFile = new TextBox { Width = 400 };
		readonly Button btnBrowse = new Button { Text = "Browse..." };
		readonly Button btnRefresh = new Button { Text = "&Refresh" };
		readonly Button btnUpgrade = new Button { Text = "&Upgrade" };
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 };
		/// <summary>
		/// The click and timer handlers read and write this table on the UI thread; the worker
		/// threads only run the engines.
		/// </summary>
		readonly Dictionary<ListViewItem, UpgradeEngine> engines = new Dictionary<ListViewItem, UpgradeEngine>();
		NetworkMap map;

		public FirmwareUpgradeControl()
		{
			list.Columns.Add("Device", 220);
			list.Columns.Add("Product", 70);
			list.Columns.Add("Progress", 80);
			list.Columns.Add("Result", 300);
			var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
			top.Controls.AddRange(new Control[] { new Label { Text = "Firmware file:", AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, txtFile, btnBrowse, btnRefresh, btnUpgrade });
			Controls.Add(list);
			Controls.Add(top);
			btnBrowse.Click += (s, e) =>
			{
				using (var dlg = new OpenFileDialog { Filter = "Firmware (*.bin;*.img)|*.bin;*.img|All Files (*.*)|*.*" })
					if (dlg.ShowDialog(this) == DialogResult.OK)
						txtFile.Text = dlg.FileName;
			};
			btnRefresh.Click += (s, e) => { if (RefreshNetworkRequested != null) RefreshNetworkRequested(this, EventArgs.Empty); };
			btnUpgrade.Click += (s, e) => StartUpgrades();
			timer.Tick += (s, e) => ShowProgress();
		}

		public NetworkMap NetworkMap
		{
			get { return map; }
			set
			{
				map = value;
				// Replacing the map clears the rows and the engine table, so only upgrades started
				// afterwards are shown.
				list.Items.Clear();
				engines.Clear();
				if (map == null)
					return;
				foreach (NetworkMap.Olt olt in map.Olts)
				{
					Add(olt.ActualTemplate, "OLT " + olt.Mac);
					foreach (NetworkMap.Onu onu in olt.Onus)
						Add(onu.ActualTemplate, "  ONU " + onu.Mac);
				}
			}
		}

		void Add(FirstClassDeviceTemplate device, string text)
		{
			// The product column is "TK" plus the ID as four uppercase hex digits, so ID 42 shows
			// as "TK002A".
			list.Items.Add(new ListViewItem(new[] { text, "TK" + device.GetProductID().ToString("X4"), "", "" }) { Tag = device });
		}

		void StartUpgrades()
		{
			foreach (ListViewItem item in list.CheckedItems)
			{
				UpgradeEngine running;
				// A row whose previous engine is still running or not yet started is skipped, so a
				// second click cannot start two upgrades of one device. A finished engine is
				// replaced.
				if (engines.TryGetValue(item, out running) && (running.Running || running.Unstarted))
					continue;
				var device = (FirstClassDeviceTemplate)item.Tag;
				string file = txtFile.Text;
				// A typed file applies to every checked device. A file is looked up per product ID
				// only when the box is empty.
				if (file.Length == 0 && FirmwareFileGetter != null)
					file = FirmwareFileGetter.GetFirmwareFile(device.GetProductID());
				if (string.IsNullOrEmpty(file) || !File.Exists(file))
				{
					item.SubItems[3].Text = "No firmware file: " + file;
					continue;
				}
				var engine = device is OltTemplate ? new UpgradeEngine((OltTemplate)device, file) : new UpgradeEngine((OnuTemplate)device, file);
				engines[item] = engine;
				TimeSpan? flash = UpgradeTimeGetter == null ? null : UpgradeTimeGetter.GetFlashWriteTime(device.GetProductID());
				// The estimate is rounded to whole seconds, so 42.6 s shows as "about 43 s".
				item.SubItems[3].Text = "Upgrading..." + (flash.HasValue ? string.Format(" (flash write about {0:0} s)", flash.Value.TotalSeconds) : "");
				// A background thread does not keep the process alive if the program exits during
				// an upgrade.
				new Thread(() => engine.Run()) { IsBackground = true, Name = "Upgrade " + device.Mac }.Start();
			}
			timer.Start();
		}

		void ShowProgress()
		{
			bool any = false;
			foreach (var pair in engines)
			{
				if (pair.Value.Running)
				{
					any = true;
					// Progress is multiplied by 100 and rounded, so 0.426 shows as "43%".
					pair.Key.SubItems[2].Text = string.Format("{0:0}%", pair.Value.Progress * 100);
				}
				else if (!pair.Value.Unstarted)
				{
					// A finished engine with a null LastResult counts as success and shows "100%"
					// and "Done". Otherwise its LastResult text is shown and the progress cell is
					// blanked.
					pair.Key.SubItems[2].Text = pair.Value.LastResult == null ? "100%" : "";
					pair.Key.SubItems[3].Text = pair.Value.LastResult ?? "Done";
				}
			}
			if (!any)
				timer.Stop();
		}
	}
}
