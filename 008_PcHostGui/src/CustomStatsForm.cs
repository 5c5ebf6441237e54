using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.CustomStats
{
	/// <summary>
	/// Utilities > User-Defined Statistics: the user picks statistics (OLT PON port or link, direction, counter) and
	/// the form reads them from the connected OLTs every period, showing each value and its change since the last read.
	/// </summary>
	public class CustomStatsForm : Form
	{
		/// <summary>One statistic the user asked for.</summary>
		public class Entry
		{
			public OltTemplate Olt;
			public TaggedLabel Target;
			public Directions Direction;
			public StatisticsIds Id;
			public ulong? Last;

			public override string ToString()
			{
				return String.Format("{0} {1} {2} {3}", Olt.GetLabelString(), Target.Type == TaggedLabel.Types.OltPort ? "PON " + Target.PortNumber : Target.Mac.ToString(), Direction, Id);
			}
		}

		class Target
		{
			public OltTemplate Olt;
			public TaggedLabel Label;
			public string Text;
			public override string ToString() { return Text; }
		}

		readonly Func<List<OltTemplate>> getOlts;
		readonly List<Entry> entries = new List<Entry>();
		readonly ComboBox cmbTarget = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
		readonly ComboBox cmbDir = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
		readonly ComboBox cmbStat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		readonly NumericUpDown numPeriod = new NumericUpDown { Minimum = 1, Maximum = 3600, Value = 5, Width = 60 };
		readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		int reading;

		public CustomStatsForm(Func<List<OltTemplate>> getOlts)
		{
			this.getOlts = getOlts;
			Text = "User-Defined Statistics";
			ClientSize = new Size(760, 400);
			list.Columns.Add("Statistic", 380);
			list.Columns.Add("Value", 150);
			list.Columns.Add("Change", 150);
			cmbDir.Items.AddRange(new object[] { Directions.Upstream, Directions.Downstream });
			cmbDir.SelectedIndex = 0;
			foreach (StatisticsIds id in Enum.GetValues(typeof(StatisticsIds)))
				cmbStat.Items.Add(id);
			if (cmbStat.Items.Count > 0)
				cmbStat.SelectedIndex = 0;
			var btnAdd = new Button { Text = "&Add" };
			var btnRemove = new Button { Text = "&Remove" };
			var btnRefresh = new Button { Text = "Re&fresh Devices" };
			btnAdd.Click += (s, e) => { if (cmbTarget.SelectedItem != null && cmbStat.SelectedItem != null) AddEntry((Target)cmbTarget.SelectedItem, (Directions)cmbDir.SelectedItem, (StatisticsIds)cmbStat.SelectedItem); };
			btnRemove.Click += (s, e) => { foreach (ListViewItem item in list.SelectedItems.Cast<ListViewItem>().ToList()) { entries.Remove((Entry)item.Tag); list.Items.Remove(item); } };
			btnRefresh.Click += (s, e) => FillTargets();
			var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
			top.Controls.AddRange(new Control[] { cmbTarget, cmbDir, cmbStat, btnAdd, btnRemove, btnRefresh,
				new Label { Text = "Period (s):", AutoSize = true, Margin = new Padding(6, 8, 0, 0) }, numPeriod });
			Controls.Add(list);
			Controls.Add(top);
			numPeriod.ValueChanged += (s, e) => timer.Interval = (int)numPeriod.Value * 1000;
			timer.Interval = (int)numPeriod.Value * 1000;
			timer.Tick += (s, e) => ReadAll();
			Load += (s, e) => { FillTargets(); timer.Start(); };
			FormClosed += (s, e) => timer.Stop();
		}

		public List<Entry> Entries { get { return entries; } }

		void FillTargets()
		{
			cmbTarget.Items.Clear();
			foreach (OltTemplate olt in getOlts())
			{
				for (ushort p = 0; p < olt.Info.NumEponPorts; p++)
					cmbTarget.Items.Add(new Target { Olt = olt, Label = new TaggedLabel(TaggedLabel.Types.OltPort, olt.Mac, p), Text = olt.GetLabelString() + " PON " + p });
				foreach (LinkTemplate link in olt.GetAllLinks())
					cmbTarget.Items.Add(new Target { Olt = olt, Label = new TaggedLabel(TaggedLabel.Types.OltLink, link.Mac), Text = olt.GetLabelString() + " link " + link.Mac });
			}
			if (cmbTarget.Items.Count > 0)
				cmbTarget.SelectedIndex = 0;
		}

		void AddEntry(Target target, Directions dir, StatisticsIds id)
		{
			var entry = new Entry { Olt = target.Olt, Target = target.Label, Direction = dir, Id = id };
			entries.Add(entry);
			list.Items.Add(new ListViewItem(new[] { entry.ToString(), "", "" }) { Tag = entry });
			ReadAll();
		}

		/// <summary>Reads every entry on a worker thread (the OLT answers take time) and shows the values.</summary>
		public void ReadAll()
		{
			if (Interlocked.Exchange(ref reading, 1) == 1)
				return;
			List<Entry> todo = new List<Entry>(entries);
			new Thread(() =>
			{
				var values = new Dictionary<Entry, string[]>();
				foreach (Entry e in todo)
					values[e] = Read(e);
				BeginInvoke((MethodInvoker)(() =>
				{
					foreach (ListViewItem item in list.Items)
					{
						string[] v;
						if (values.TryGetValue((Entry)item.Tag, out v))
						{
							item.SubItems[1].Text = v[0];
							item.SubItems[2].Text = v[1];
						}
					}
					reading = 0;
				}));
			}) { IsBackground = true, Name = "User-Defined Statistics" }.Start();
		}

		/// <summary>The value and the change since the last read, as text.</summary>
		public static string[] Read(Entry e)
		{
			if (!e.Olt.IsConnected)
				return new[] { "not connected", "" };
			List<SingleStatistic> stats = e.Olt.Functions.GetStatistics(e.Target, e.Direction);
			SingleStatistic stat = stats == null ? null : stats.Find(s => s.Id == e.Id);
			if (stat == null)
				return new[] { stats == null ? "no answer" : "not reported", "" };
			string change = e.Last.HasValue ? ((long)(stat.Value - e.Last.Value)).ToString() : "";
			e.Last = stat.Value;
			return new[] { stat.Value.ToString(), change };
		}
	}
}
