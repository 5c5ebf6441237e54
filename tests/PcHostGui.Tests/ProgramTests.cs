using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PcHostGui.Templates;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// The program (008 FormMain with 009's Session/StateManager) as it starts: its settings.ini points
	/// at the stand-in OLT (stubs/OltStandIn) on 127.0.0.1; the form runs on its own UI thread.
	/// </summary>
	public class ProgramTests : IDisposable
	{
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		readonly Process standIn;
		readonly string dir = Path.Combine(Path.GetTempPath(), "pchostgui-program-" + Guid.NewGuid().ToString("N"));
		readonly string ini;
		readonly object programIni = typeof(Settings).GetField("FILENAME", Any).GetValue(null);
		FormMain form;
		Thread ui;

		static int FreeUdpPort()
		{
			using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
				return ((IPEndPoint)u.Client.LocalEndPoint).Port;
		}

		public ProgramTests()
		{
			string bin = Path.GetDirectoryName(new Uri(typeof(ProgramTests).Assembly.CodeBase).LocalPath);
			int oltPort = FreeUdpPort();
			ProcessStartInfo psi = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
				string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(bin, "OltStandIn.exe"), oltPort, Path.Combine(bin, "olt-standin.txt")));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			standIn = Process.Start(psi);
			standIn.StandardOutput.ReadLine();
			new Thread(delegate() { standIn.StandardOutput.ReadToEnd(); }) { IsBackground = true }.Start();

			// The program keeps settings.ini next to itself; here it is a file of this test.
			Directory.CreateDirectory(dir);
			ini = Path.Combine(dir, "settings.ini");
			File.WriteAllText(ini, string.Format("[Settings]\nOltResponseTimeout=2000\n[Connections]\nConnections=[127.0.0.1:{0}:127.0.0.1:{1}:StandIn:True]\n", FreeUdpPort(), oltPort));
			typeof(Settings).GetField("FILENAME", Any).SetValue(null, ini);
		}

		public void Dispose()
		{
			if (form != null)
			{
				try { form.Invoke((MethodInvoker)form.Close); } catch (Exception) { }
				ui.Join(10000);
			}
			if (!standIn.HasExited)
				standIn.Kill();
			standIn.Dispose();
			typeof(Settings).GetField("FILENAME", Any).SetValue(null, programIni);
			try { Directory.Delete(dir, true); } catch (Exception) { }
		}

		void StartProgram()
		{
			using (ManualResetEvent shown = new ManualResetEvent(false))
			{
				ui = new Thread(() =>
				{
					form = new FormMain();
					form.Shown += (s, e) => shown.Set();
					Application.Run(form);
				});
				ui.SetApartmentState(ApartmentState.STA);
				ui.IsBackground = true;
				ui.Start();
				Assert.True(shown.WaitOne(60000), "the main window did not open");
			}
		}

		T OnUi<T>(Func<T> f)
		{
			return (T)form.Invoke(f);
		}

		static bool WaitFor(Func<bool> condition, int ms)
		{
			for (int waited = 0; waited < ms; waited += 200)
			{
				if (condition())
					return true;
				Thread.Sleep(200);
			}
			return condition();
		}

		Session FirstSession()
		{
			return OnUi(() => ((List<Session>)typeof(FormMain).GetField("_sessions", Any).GetValue(form)).FirstOrDefault());
		}

		static IEnumerable<string> Texts(Control c)
		{
			yield return c.Text;
			TreeView tree = c as TreeView;
			if (tree != null)
				foreach (TreeNode n in AllNodes(tree.Nodes))
					yield return n.Text;
			ListView list = c as ListView;
			if (list != null)
				foreach (ListViewItem item in list.Items)
					foreach (ListViewItem.ListViewSubItem sub in item.SubItems)
						yield return sub.Text;
			foreach (Control child in c.Controls)
				foreach (string t in Texts(child))
					yield return t;
		}

		static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				yield return n;
				foreach (TreeNode m in AllNodes(n.Nodes))
					yield return m;
			}
		}

		bool TreeShows(string text)
		{
			return OnUi(() => Texts((Control)typeof(FormMain).GetField("deviceTree", Any).GetValue(form)).Any(t => t != null && t.Contains(text)));
		}

		void WaitForNetwork()
		{
			Assert.True(WaitFor(() => { Session s = FirstSession(); return s != null && s.Connected && s.Olt.State == Templates.OLT_Templates.OltTemplate.States.Active && s.Olt.Onus.Count == 2; }, 30000),
				"the OLT did not become active with its two ONUs");
		}

		[Fact]
		public void StartConnectsToTheStandInAndTheTreeShowsOltOnusAndLinks()
		{
			StartProgram();
			WaitForNetwork();

			// Under Mono the WinForms twin hosts the tree.
			Assert.IsType<ControlDeviceTree>(typeof(FormMain).GetField("deviceTree", Any).GetValue(form));
			Assert.True(WaitFor(() => TreeShows("02:00:00:37:23:01") && TreeShows("02:00:00:37:13:01") && TreeShows("02:00:00:37:14:01"), 10000));
			// The link the stand-in knows but did not discover is unassociated (and blocked).
			Assert.True(WaitFor(() => TreeShows("02:00:00:37:99:01"), 10000));
			Session session = FirstSession();
			Assert.Equal(2, session.Olt.Onus.Cast<Templates.ONU_Templates.OnuTemplate>().First(o => o.Mac.Equals(MacAddress.Parse("02:00:00:37:13:01"))).Links.Count);
			Assert.Contains(session.Olt.UnassociatedLinks.Cast<Templates.Link_Templates.LinkTemplate>(), l => l.State == Templates.Link_Templates.LinkTemplate.States.Blocked);
		}

		[Fact]
		public void SelectingTheOltOpensItsWindowWithTheStandInsValues()
		{
			StartProgram();
			WaitForNetwork();
			Session session = FirstSession();

			OnUi(() => { typeof(FormMain).GetMethod("_devTreeMain_DeviceSelected", Any).Invoke(form, new object[] { null, new SimpleEventArgs<FirstClassDeviceTemplate>(session.Olt) }); return 0; });

			FormGenericDevice win = OnUi(() => form.MdiChildren.OfType<FormGenericDevice>().SingleOrDefault());
			Assert.NotNull(win);
			Assert.Same(session.Olt, win.Device);
			// The first panel (OLT info) reads the OLT and shows its MAC and product code.
			Assert.True(WaitFor(() => OnUi(() => Texts(win).Any(t => t != null && t.Contains("02:00:00:37:23:01")) && Texts(win).Any(t => t != null && t.Contains("3723"))), 15000));

			// Selecting the same device again brings the same window forward.
			OnUi(() => { typeof(FormMain).GetMethod("_devTreeMain_DeviceSelected", Any).Invoke(form, new object[] { null, new SimpleEventArgs<FirstClassDeviceTemplate>(session.Olt) }); return 0; });
			Assert.Equal(1, OnUi(() => form.MdiChildren.OfType<FormGenericDevice>().Count()));
		}

		[Fact]
		public void AnAddedConnectionIsSavedToSettingsIni()
		{
			StartProgram();
			WaitForNetwork();
			int hostPort = FreeUdpPort();

			// Connection > Add OLT Connection...: fill in the dialog and press OK.
			OnUi(() =>
			{
				Application.Idle += FillDialog;
				typeof(FormMain).GetMethod("_tsMnuAddConn_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
				Application.Idle -= FillDialog;
				return 0;
			});

			string saved = File.ReadAllText(ini);
			Assert.Contains(string.Format("127.0.0.1:{0}:127.0.0.2:14200", hostPort), saved);
			Settings.Current.Load();
			Assert.Equal(2, Settings.Current.Connections.Count);
			Assert.Contains(Settings.Current.GetAllEnabledConnections(), c => c.OltPort == 14200 && c.OltIp.ToString() == "127.0.0.2");
			// The OLT IP is remembered for the dialog's history.
			Assert.Contains("127.0.0.2", Settings.Current.GetGenericParameter(FormNewConnection.OLT_IP_HISTORY_NAME));

			void FillDialog(object sender, EventArgs e)
			{
				FormNewConnection dlg = Application.OpenForms.OfType<FormNewConnection>().FirstOrDefault();
				if (dlg == null || !dlg.Visible)
					return;
				Application.Idle -= FillDialog;
				((CompactIpV4Control)typeof(FormNewConnection).GetField("_ipHost", Any).GetValue(dlg)).Text = "127.0.0.1";
				((NumericUpDown)typeof(FormNewConnection).GetField("_numHostPort", Any).GetValue(dlg)).Value = hostPort;
				((CompactIpV4Control)typeof(FormNewConnection).GetField("_ipOlt", Any).GetValue(dlg)).Text = "127.0.0.2";
				((NumericUpDown)typeof(FormNewConnection).GetField("_numOltPort", Any).GetValue(dlg)).Value = 14200;
				((Button)typeof(FormNewConnection).GetField("_btnOk", Any).GetValue(dlg)).PerformClick();
			}
		}

		[Fact]
		public void TheConnectionDialogRefusesAnEmptyOrMalformedOltAddress()
		{
			Settings.Init();
			using (FormNewConnection dlg = new FormNewConnection())
			{
				CompactIpV4Control olt = (CompactIpV4Control)typeof(FormNewConnection).GetField("_ipOlt", Any).GetValue(dlg);
				olt.Text = "127.0.0.1";
				foreach (string bad in new[] { "", "127.0.0", "127.0.0.256", "a.b.c.d" })
				{
					olt.Text = bad;
					Assert.Equal("127.0.0.1", dlg.ConnectionInfos[0].OltIp.ToString());
				}
			}
		}
	}
}
