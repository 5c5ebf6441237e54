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
	/// The start path of the program against the stand-in OLT.
	/// </summary>
	public class ProgramTests : ProgramFixture
	{
		[Fact]
		public void StartConnectsToTheStandInAndTheTreeShowsOltOnusAndLinks()
		{
			StartProgram();
			WaitForNetwork();

			// Under Mono the WinForms twin hosts the tree.
			Assert.IsType<ControlDeviceTree>(typeof(FormMain).GetField("deviceTree", Any).GetValue(form));
			// The tree fills after the OLT turns Active, so these texts are polled for up to 10 s
			// rather than read once.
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

			// Calls the tree's selection handler with a null sender, as a click on the OLT would;
			// the lambda returns 0 only because OnUi takes a Func<T>.
			OnUi(() => { typeof(FormMain).GetMethod("_devTreeMain_DeviceSelected", Any).Invoke(form, new object[] { null, new SimpleEventArgs<FirstClassDeviceTemplate>(session.Olt) }); return 0; });

			// SingleOrDefault throws if two device windows exist, so this also checks that the
			// selection opened just one.
			FormGenericDevice win = OnUi(() => form.MdiChildren.OfType<FormGenericDevice>().SingleOrDefault());
			Assert.NotNull(win);
			Assert.Same(session.Olt, win.Device);
			// The first panel (OLT info) reads the OLT and shows its MAC and product code.
			Assert.True(WaitFor(() => OnUi(() => Texts(win).Any(t => t != null && t.Contains("02:00:00:37:23:01")) && Texts(win).Any(t => t != null && t.Contains("3723"))), 15000));

			// Selecting the same device again brings the same window forward.
			OnUi(() => { typeof(FormMain).GetMethod("_devTreeMain_DeviceSelected", Any).Invoke(form, new object[] { null, new SimpleEventArgs<FirstClassDeviceTemplate>(session.Olt) }); return 0; });
			// The count stays 1 only if the second selection reused the open window instead of
			// adding one.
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
				// The click handler shows the dialog modally, so Invoke blocks until it closes;
				// FillDialog runs from Application.Idle, which the dialog's own message loop
				// raises while it waits.
				Application.Idle += FillDialog;
				typeof(FormMain).GetMethod("_tsMnuAddConn_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
				// Covers the case where FillDialog never got as far as unsubscribing itself.
				Application.Idle -= FillDialog;
				return 0;
			});

			// Invoke has returned, so OK has been handled and the file is read after the save.
			string saved = File.ReadAllText(ini);
			Assert.Contains(string.Format("127.0.0.1:{0}:127.0.0.2:14200", hostPort), saved);
			// Reloading from disk makes the count come from the file: the fixture's one connection
			// plus the added one gives 2.
			Settings.Current.Load();
			Assert.Equal(2, Settings.Current.Connections.Count);
			Assert.Contains(Settings.Current.GetAllEnabledConnections(), c => c.OltPort == 14200 && c.OltIp.ToString() == "127.0.0.2");
			// The OLT IP is remembered for the dialog's history.
			Assert.Contains("127.0.0.2", Settings.Current.GetGenericParameter(FormNewConnection.OLT_IP_HISTORY_NAME));

			void FillDialog(object sender, EventArgs e)
			{
				FormNewConnection dlg = Application.OpenForms.OfType<FormNewConnection>().FirstOrDefault();
				// Idle can fire before the dialog exists or is visible; returning keeps the
				// handler subscribed for the next idle.
				if (dlg == null || !dlg.Visible)
					return;
				// Unsubscribed before the fields are set and OK is clicked, so later idles during
				// that work cannot fill the dialog twice.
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
			// No program is started here, so Settings is initialized before the dialog is built.
			Settings.Init();
			using (FormNewConnection dlg = new FormNewConnection())
			{
				CompactIpV4Control olt = (CompactIpV4Control)typeof(FormNewConnection).GetField("_ipOlt", Any).GetValue(dlg);
				olt.Text = "127.0.0.1";
				// An empty text, three octets, an octet above 255, and letters.
				foreach (string bad in new[] { "", "127.0.0", "127.0.0.256", "a.b.c.d" })
				{
					olt.Text = bad;
					// Each rejected text must leave the dialog's OLT address at the last valid
					// value.
					Assert.Equal("127.0.0.1", dlg.ConnectionInfos[0].OltIp.ToString());
				}
			}
		}

		[Fact]
		public void EachConnectionPassesOnOnlyTheFramesOfItsOwnOlt()
		{
			StartProgram();
			WaitForNetwork();
			// A second StandInOlt on its own port; it is disposed when the test ends.
			using (StandInOlt second = new StandInOlt())
			{
				// Connection > Add OLT Connection... to a second OLT: it gets none of the first OLT's frames.
				OnUi(() => typeof(FormMain).GetMethod("AddConnection", Any).Invoke(form, new object[] { NamedConnectionInfo.Parse(string.Format("127.0.0.1:{0}:127.0.0.1:{1}:Second:True", FreeUdpPort(), second.Port)) }));
				// The test takes index 0 as the connection from settings.ini and index 1 as the
				// one just added.
				List<Session> sessions = OnUi(() => (List<Session>)typeof(FormMain).GetField("_sessions", Any).GetValue(form));
				Assert.True(sessions[1].Connected);
				int own = 0, other = 0;
				sessions[0].Connection.BytesReceivedRaw += (s, e) => own++;
				sessions[1].Connection.BytesReceivedRaw += (s, e) => other++;
				// The counts are read right after Revert returns, so its reply must already have
				// raised BytesReceivedRaw on session 0, while session 1 counts none.
				Assert.True(sessions[0].Olt.Info.Revert());
				Assert.True(own > 0);
				Assert.Equal(0, other);
			}
		}

		[Fact]
		public void TheResponseTimeoutOfSettingsIniIsInForceFromTheStart()
		{
			// The driver's default, which held until Utilities > Settings > OK.
			OltCommunicationLib.OltMessaging.DriverSettings.responseTimeoutMs = 15000;
			// Only the start is awaited: the 2000 from settings.ini's OltResponseTimeout must
			// replace the 15000 set above before the main window has been shown.
			StartProgram();
			Assert.Equal(2000, OltCommunicationLib.OltMessaging.DriverSettings.responseTimeoutMs);
		}

		[Fact]
		public void TheResultOfAHoveredMenuItemStaysInTheStatusBar()
		{
			StartProgram();
			WaitForNetwork();
			string shown = OnUi(() =>
			{
				ToolStripMenuItem host = (ToolStripMenuItem)typeof(FormMain).GetField("_tsMnuHost", Any).GetValue(form);
				// The host menu's submenu whose Tag is a Session, then its Disconnect item.
				ToolStripMenuItem item = host.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Tag is Session).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "&Disconnect");
				// OnMouseEnter and OnMouseLeave are not public, so they are invoked by reflection;
				// the label is read after the leave, so the click's result must still be shown
				// then.
				typeof(ToolStripItem).GetMethod("OnMouseEnter", Any).Invoke(item, new object[] { EventArgs.Empty });
				item.PerformClick();
				typeof(ToolStripItem).GetMethod("OnMouseLeave", Any).Invoke(item, new object[] { EventArgs.Empty });
				return ((ToolStripStatusLabel)typeof(FormMain).GetField("statusLabelStatusMsg", Any).GetValue(form)).Text;
			});
			Assert.Equal("Disconnected Successfully!", shown);
		}

		[Fact]
		public void ADeprovisionedLinkLeavesTheTreeAtOnce()
		{
			StartProgram();
			WaitForNetwork();
			// The link must appear first, or its later absence would prove nothing.
			Assert.True(WaitFor(() => TreeShows("02:00:00:37:99:01"), 10000));
			Session session = FirstSession();
			// What the tree's Delete Provisioning does on the unassociated link.
			session.StateManager.DeleteLinkProvisioning(session.Olt.UnassociatedLinks.Cast<Templates.Link_Templates.LinkTemplate>().Single());
			// Only 3 s are allowed, so the tree must drop the link soon after the call.
			Assert.True(WaitFor(() => !TreeShows("02:00:00:37:99:01"), 3000));
		}
	}
}
