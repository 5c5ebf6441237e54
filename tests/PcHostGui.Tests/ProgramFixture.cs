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

// The program's classes keep static state (Settings.FILENAME, one UI thread a test): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PcHostGui.Tests
{
	/// <summary>
	/// Starts the program (008 FormMain with 009's Session/StateManager) as it starts: its settings.ini points
	/// at the stand-in OLT (stubs/OltStandIn) on 127.0.0.1; the form runs on its own UI thread.
	/// </summary>
	public abstract class ProgramFixture : IDisposable
	{
		protected const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		protected readonly StandInOlt standIn = new StandInOlt();
		protected readonly string dir = Path.Combine(Path.GetTempPath(), "pchostgui-program-" + Guid.NewGuid().ToString("N"));
		protected readonly string ini;
		protected readonly object programIni = typeof(Settings).GetField("FILENAME", Any).GetValue(null);
		protected FormMain form;
		protected Thread ui;

		protected static int FreeUdpPort()
		{
			return StandInOlt.FreeUdpPort();
		}

		protected ProgramFixture()
		{
			// The program keeps settings.ini next to itself; here it is a file of this test.
			Directory.CreateDirectory(dir);
			ini = Path.Combine(dir, "settings.ini");
			File.WriteAllText(ini, string.Format("[Settings]\nOltResponseTimeout=2000\n[Connections]\nConnections=[127.0.0.1:{0}:127.0.0.1:{1}:StandIn:True]\n", FreeUdpPort(), standIn.Port));
			typeof(Settings).GetField("FILENAME", Any).SetValue(null, ini);
		}

		public void Dispose()
		{
			if (form != null)
			{
				// The windows a test opened outside the main window are closed with it, so the next test starts alone.
				try { form.Invoke((MethodInvoker)delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close(); form.Close(); }); } catch (Exception) { }
				ui.Join(10000);
			}
			standIn.Dispose();
			typeof(Settings).GetField("FILENAME", Any).SetValue(null, programIni);
			try { Directory.Delete(dir, true); } catch (Exception) { }
		}

		protected void StartProgram()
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

		protected T OnUi<T>(Func<T> f)
		{
			return (T)form.Invoke(f);
		}

		protected static bool WaitFor(Func<bool> condition, int ms)
		{
			for (int waited = 0; waited < ms; waited += 200)
			{
				if (condition())
					return true;
				Thread.Sleep(200);
			}
			return condition();
		}

		protected Session FirstSession()
		{
			return OnUi(() => ((List<Session>)typeof(FormMain).GetField("_sessions", Any).GetValue(form)).FirstOrDefault());
		}

		protected static IEnumerable<string> Texts(Control c)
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

		protected static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				yield return n;
				foreach (TreeNode m in AllNodes(n.Nodes))
					yield return m;
			}
		}

		protected bool TreeShows(string text)
		{
			return OnUi(() => Texts((Control)typeof(FormMain).GetField("deviceTree", Any).GetValue(form)).Any(t => t != null && t.Contains(text)));
		}

		protected void WaitForNetwork()
		{
			Assert.True(WaitFor(() => { Session s = FirstSession(); return s != null && s.Connected && s.Olt.State == Templates.OLT_Templates.OltTemplate.States.Active && s.Olt.Onus.Count == 2; }, 30000),
				"the OLT did not become active with its two ONUs");
		}
	}
}
