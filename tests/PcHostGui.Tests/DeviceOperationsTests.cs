/*
 * Drives the main window's device operations end to end. Each test starts the program against the
 * OLT the fixture serves, reaches private handlers and controls by reflection, and runs them on
 * the UI thread. It then checks device state, the INI file, the tree and the frames on the wire.
 * Traffic records raw frames through Watch, so a test can ask whether a given request was answered
 * with an Ok return code. Dialogs that a handler opens modally are answered by AnswerNextDialog,
 * which must be armed before the click that opens them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoPacker;
using OltCommunicationLib;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using Utilities;
using VelvaLin.OltManagement;
using VelvaLin.OnuManagement;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// Connection > Discover OLTs, the device operations of the tree's context menu and of the Connection menu's
	/// per-connection submenu, the Window and Help menus: each through the program's own handlers against the stand-in OLT.
	/// </summary>
	public class DeviceOperationsTests : ProgramFixture
	{
		/// <summary>
		/// The tree is read from FormMain's private deviceTree field on every access, so it always
		/// belongs to the form the current test started.
		/// </summary>
		ControlDeviceTree Tree { get { return (ControlDeviceTree)typeof(FormMain).GetField("deviceTree", Any).GetValue(form); } }

		static object Prop(object o, string name) { return o.GetType().GetProperty(name, Any).GetValue(o); }

		/// <summary>
		/// Returns null when the node's tag has no Device; otherwise returns the template object
		/// that device holds.
		/// </summary>
		static object TemplateOf(TreeNode n)
		{
			object d = Prop(n.Tag, "Device");
			return d == null ? null : Prop(d, "ActualTemplate");
		}

		/// <summary>
		/// Walks the control and every descendant control, yielding each node of every TreeView it
		/// meets, so trees nested inside child controls are searched too.
		/// </summary>
		IEnumerable<TreeNode> Nodes(Control c)
		{
			TreeView tv = c as TreeView;
			if (tv != null)
				foreach (TreeNode n in AllNodes(tv.Nodes))
					yield return n;
			foreach (Control child in c.Controls)
				foreach (TreeNode n in Nodes(child))
					yield return n;
		}

		TreeNode NodeOf(object template)
		{
			TreeNode node = null;
			// Retried for up to 10 s because the node may not exist yet. The match is by
			// reference, and a node of type Pon carrying the same template is skipped so the
			// device's own node is returned.
			Assert.True(WaitFor(() => (node = OnUi(() => Nodes(Tree).FirstOrDefault(n => TemplateOf(n) == template && Prop(n.Tag, "Type").ToString() != "Pon"))) != null, 10000));
			return node;
		}

		TreeNode NodeOfType(string type)
		{
			// Unlike NodeOf this does not wait, and First throws if no node of that type exists
			// yet.
			return OnUi(() => Nodes(Tree).First(n => Prop(n.Tag, "Type").ToString() == type));
		}

		// Right-click on the node: the context menu opens (returns the items it shows), then the item's handler runs.
		List<string> RightClick(TreeNode node, string handler = null)
		{
			return OnUi(() =>
			{
				// The menu handlers act on the node stored in this field, so it is set before the
				// Opening handler runs, as a real right-click would set it.
				typeof(ControlDeviceTree).GetField("_rightClickedNode", Any).SetValue(Tree, node);
				ContextMenuStrip menu = (ContextMenuStrip)typeof(ControlDeviceTree).GetField("_cxtMain", Any).GetValue(Tree);
				typeof(ControlDeviceTree).GetMethod("_cxtMain_Opening", Any).Invoke(Tree, new object[] { menu, new CancelEventArgs() });
				// Available is read rather than Visible, because the menu is never shown and
				// Visible reports false while the parent is off screen. The list is taken before
				// the handler runs, so it reflects the menu as it opened.
				List<string> shown = typeof(ControlDeviceTree).GetFields(Any).Where(f => f.Name.StartsWith("_cxtMnu") && f.FieldType == typeof(ToolStripMenuItem))
					.Where(f => (bool)typeof(ToolStripItem).GetProperty("Available").GetValue(f.GetValue(Tree))).Select(f => f.Name).ToList();
				if (handler != null)
					typeof(ControlDeviceTree).GetMethod(handler, Any).Invoke(Tree, new object[] { null, EventArgs.Empty });
				return shown;
			});
		}

		// The frames the program sent, and the stand-in's return code for each (null: no answer yet).
		class Traffic
		{
			/// <summary>
			/// Filled by the raw byte handlers on whichever thread raises them and read by the test
			/// thread, so every access holds the lock on this Traffic object.
			/// </summary>
			public readonly List<byte[]> Tx = new List<byte[]>(), Rx = new List<byte[]>();
			/// <summary>
			/// Reads a big-endian 16-bit value: bytes 0x12, 0x34 at i give 0x1234.
			/// </summary>
			static ushort U16(byte[] b, int i) { return (ushort)(b[i] << 8 | b[i + 1]); }
			public bool Answered<T>(MessageTypes verb)
			{
				ushort id = TkMessagePacker.GetMessageId(typeof(T), verb);
				lock (this)
					return Tx.Any(t => U16(t, 0) == id && Rx.Any(r => U16(r, 0) == id && U16(r, 2) == U16(t, 2) && U16(r, 6) == (ushort)OltMessages.ReturnCodes.Ok));
			}
			public override string ToString()
			{
				lock (this)
					return "tx " + string.Join(",", Tx.Select(t => U16(t, 0).ToString("X4"))) + " rx " + string.Join(",", Rx.Select(r => U16(r, 0).ToString("X4") + "/" + U16(r, 6).ToString("X")));
			}
		}

		Traffic Watch(Session s)
		{
			Traffic t = new Traffic();
			// Each call attaches a new pair of handlers, so a test calls Watch just before the
			// operation it checks; Traffic objects from earlier calls go on recording.
			s.Connection.BytesTransmittedRaw += (o, e) => { lock (t) t.Tx.Add(e.Bytes); };
			s.Connection.BytesReceivedRaw += (o, e) => { lock (t) t.Rx.Add(e.Bytes); };
			return t;
		}

		void Click(string handler)
		{
			// FormMain's handlers are private, so they are invoked by reflection on the UI thread
			// with a null sender.
			OnUi(() => { typeof(FormMain).GetMethod(handler, Any).Invoke(form, new object[] { null, EventArgs.Empty }); return 0; });
		}

		// The per-connection submenu of the Connection menu (as built now; the enabled connection's) and its item with the given text.
		ToolStripMenuItem ConnectionItem(params string[] path)
		{
			return OnUi(() =>
			{
				ToolStripMenuItem host = (ToolStripMenuItem)typeof(FormMain).GetField("_tsMnuHost", Any).GetValue(form);
				// Once a connection is disabled or removed, no item carries a Session, so the
				// first entry is used instead; this is how Enable Connection is found again.
				ToolStripMenuItem item = host.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Tag is Session) ?? (ToolStripMenuItem)host.DropDownItems[0];
				foreach (string p in path)
					item = item.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == p);
				return item;
			});
		}

		void PerformClick(ToolStripMenuItem item)
		{
			OnUi(() => { item.PerformClick(); return 0; });
		}

		// Answers the next modal message box (or input box) on the UI thread.
		void AnswerNextDialog(Action<Form> answer)
		{
			EventHandler idle = null;
			FormMain owner = form;
			idle = (s, e) =>
			{
				// If the form has been disposed before any dialog appeared, the handler stops
				// listening.
				if (owner.IsDisposed)
					Application.Idle -= idle;
				// A modal dialog runs its own message loop, which still raises Application.Idle,
				// so the dialog is found while the click that opened it is still blocked.
				Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
				if (dlg == null)
					return;
				// Unhooked before answering, because the answer may open another modal loop whose
				// idle calls would otherwise reach this handler again. A following box is answered
				// by arming a nested AnswerNextDialog inside the answer.
				Application.Idle -= idle;
				answer(dlg);
			};
			// The hook is added on the UI thread and must be in place before the click, because
			// that click does not return until the dialog closes.
			OnUi(() => { Application.Idle += idle; return 0; });
		}

		// The OLT with its ONUs and all discovered links registered (the stand-in's link discoveries have all come in).
		Session Settled()
		{
			WaitForNetwork();
			Session s = FirstSession();
			// Waits for exactly three Active links, so tests that pick a link do not race its
			// discovery.
			Assert.True(WaitFor(() => s.Olt.GetAllOnus().All(o => o.State == OnuTemplate.States.Running) && s.Olt.GetAllOnus().SelectMany(o => o.GetAllLinks()).Count(l => l.State == LinkTemplate.States.Active) == 3, 15000),
				"the ONUs and links did not all come up");
			return s;
		}

		[Fact]
		public void DiscoverOltsFindsTheStandInAndConnectsToIt()
		{
			// Only a disabled connection to another port: the discovered OLT becomes a new one.
			int oltPort = int.Parse(File.ReadAllText(ini).Split(':')[3]);
			// Splitting the INI at ':' puts the OLT port at index 3, since a connection is written
			// as host IP:host port:OLT IP:OLT port. The INI is then replaced so its only
			// connection is disabled and uses two unused ports.
			File.WriteAllText(ini, string.Format("[Settings]\nOltResponseTimeout=2000\n[Connections]\nConnections=[127.0.0.1:{0}:127.0.0.1:{1}:Other:False]\n", FreeUdpPort(), FreeUdpPort()));
			StartProgram();
			// The host port for the new connection is a fresh free port, so it cannot collide with
			// the connection just written.
			int hostPort = FreeUdpPort();

			Click("_tsMnuDiscoverOlts_Click");
			DiscoverOltsForm win = OnUi(() => form.MdiChildren.OfType<DiscoverOltsForm>().Single());
			OnUi(() =>
			{
				((TextBox)typeof(DiscoverOltsForm).GetField("txtAddresses", Any).GetValue(win)).Text = "127.0.0.1";
				((NumericUpDown)typeof(DiscoverOltsForm).GetField("numHostPort", Any).GetValue(win)).Value = hostPort;
				((NumericUpDown)typeof(DiscoverOltsForm).GetField("numOltPort", Any).GetValue(win)).Value = oltPort;
				((Button)typeof(DiscoverOltsForm).GetField("btnSearch", Any).GetValue(win)).PerformClick();
				return 0;
			});
			ListView found = (ListView)typeof(DiscoverOltsForm).GetField("lstFound", Any).GetValue(win);
			// The search waits for network replies; exactly one answer is expected from 127.0.0.1.
			Assert.True(WaitFor(() => OnUi(() => found.Items.Count == 1), 15000), "the stand-in did not answer the search");
			// Column 1 of the found row holds the OLT's MAC.
			Assert.Contains("02:00:00:37:23:01", OnUi(() => found.Items[0].SubItems[1].Text));
			Assert.True(WaitFor(() => OnUi(() => ((Label)typeof(DiscoverOltsForm).GetField("lblStatus", Any).GetValue(win)).Text) == "Done: 1 of 1 answered.", 5000));

			// A second Discover OLTs brings the same window forward.
			Click("_tsMnuDiscoverOlts_Click");
			Assert.Single(OnUi(() => form.MdiChildren.OfType<DiscoverOltsForm>().ToList()));

			// Connecting from the selected row creates the session and saves the new connection,
			// which is checked below.
			OnUi(() => { found.Items[0].Selected = true; ((Button)typeof(DiscoverOltsForm).GetField("btnConnect", Any).GetValue(win)).PerformClick(); return 0; });
			Assert.True(FirstSession().Connected);
			// The stand-in announced itself (TkAutoOltReady) to the search when it was first asked; Refresh Network reads the OLT now.
			PerformClick(ConnectionItem("Refresh Network"));
			Assert.True(WaitFor(() => { Session x = FirstSession(); return x.Olt.State == OltTemplate.States.Active && x.Olt.Onus.Count == 2; }, 20000), FirstSession().Olt.State + " " + FirstSession().Olt.Onus.Count);
			// The saved connection carries the host port chosen above and the port the OLT was
			// found on.
			Assert.Contains(string.Format("127.0.0.1:{0}:127.0.0.1:{1}", hostPort, oltPort), File.ReadAllText(ini));
			Assert.True(WaitFor(() => TreeShows("02:00:00:37:23:01"), 10000));
		}

		[Fact]
		public void DiscoverOltsEnablesAndConnectsAnEqualDisabledConnection()
		{
			// The stand-in's own connection, disabled: connecting to the found OLT enables, saves and connects it.
			File.WriteAllText(ini, File.ReadAllText(ini).Replace(":StandIn:True]", ":StandIn:False]"));
			// Index 1 is the host port and index 3 the OLT port of the existing connection, so the
			// search targets exactly its addresses.
			string[] parts = File.ReadAllText(ini).Split(':');
			StartProgram();

			Click("_tsMnuDiscoverOlts_Click");
			DiscoverOltsForm win = OnUi(() => form.MdiChildren.OfType<DiscoverOltsForm>().Single());
			OnUi(() =>
			{
				((TextBox)typeof(DiscoverOltsForm).GetField("txtAddresses", Any).GetValue(win)).Text = "127.0.0.1";
				((NumericUpDown)typeof(DiscoverOltsForm).GetField("numHostPort", Any).GetValue(win)).Value = int.Parse(parts[1]);
				((NumericUpDown)typeof(DiscoverOltsForm).GetField("numOltPort", Any).GetValue(win)).Value = int.Parse(parts[3]);
				((Button)typeof(DiscoverOltsForm).GetField("btnSearch", Any).GetValue(win)).PerformClick();
				return 0;
			});
			ListView found = (ListView)typeof(DiscoverOltsForm).GetField("lstFound", Any).GetValue(win);
			Assert.True(WaitFor(() => OnUi(() => found.Items.Count == 1), 15000), "the stand-in did not answer the search");
			Assert.True(WaitFor(() => OnUi(() => ((Label)typeof(DiscoverOltsForm).GetField("lblStatus", Any).GetValue(win)).Text) == "Done: 1 of 1 answered.", 5000));

			OnUi(() => { found.Items[0].Selected = true; ((Button)typeof(DiscoverOltsForm).GetField("btnConnect", Any).GetValue(win)).PerformClick(); return 0; });
			Assert.True(FirstSession().Connected);
			// The equal disabled connection was enabled and reused rather than a second one being
			// added.
			Assert.Contains(":StandIn:True]", File.ReadAllText(ini));
		}

		[Fact]
		public void TheConnectionSubmenuDisconnectsConnectsDisablesEnablesAndRemoves()
		{
			StartProgram();
			WaitForNetwork();

			PerformClick(ConnectionItem("Disconnect"));
			Assert.False(FirstSession().Connected);
			// While disconnected, the Disconnect item is disabled.
			Assert.False(ConnectionItem("Disconnect").Enabled);
			PerformClick(ConnectionItem("Connect"));
			Assert.True(FirstSession().Connected);
			// A reconnected OLT is read again on its next TkAutoOltReady or on Refresh Network.
			PerformClick(ConnectionItem("Refresh Network"));
			Assert.True(WaitFor(() => { Session x = FirstSession(); return x.Olt.State == OltTemplate.States.Active && x.Olt.Onus.Count == 2; }, 20000), FirstSession().Olt.State + " " + FirstSession().Olt.Onus.Count);

			PerformClick(ConnectionItem("Disable Connection"));
			// Disabling drops the session and saves the connection as disabled.
			Assert.Null(FirstSession());
			Assert.Contains(":StandIn:False]", File.ReadAllText(ini));
			PerformClick(ConnectionItem("Enable Connection"));
			Assert.True(FirstSession().Connected);
			PerformClick(ConnectionItem("Refresh Network"));
			WaitForNetwork();

			PerformClick(ConnectionItem("Remove Connection"));
			Assert.Null(FirstSession());
			// Reloaded from disk, so the check sees what Remove saved rather than the list in
			// memory.
			Settings.Current.Load();
			Assert.Empty(Settings.Current.Connections);
		}

		[Fact]
		public void ChangeConnectionMovesTheSessionToTheNewHostPort()
		{
			StartProgram();
			WaitForNetwork();
			int hostPort = FreeUdpPort();

			// Armed first because Change Connection opens its dialog modally; the answer sets the
			// new host port and confirms with OK.
			AnswerNextDialog(dlg =>
			{
				((NumericUpDown)typeof(FormNewConnection).GetField("_numHostPort", Any).GetValue(dlg)).Value = hostPort;
				((Button)typeof(FormNewConnection).GetField("_btnOk", Any).GetValue(dlg)).PerformClick();
			});
			PerformClick(ConnectionItem("Change Connection"));

			Assert.Contains(string.Format("127.0.0.1:{0}:127.0.0.1:", hostPort), File.ReadAllText(ini));
			// The running session has moved to the new port and is connected there.
			Assert.Equal(hostPort, FirstSession().ConnectionInfo.HostPort);
			Assert.True(FirstSession().Connected);
		}

		[Fact]
		public void ADuplicateConnectionIsRefused()
		{
			StartProgram();
			WaitForNetwork();
			NamedConnectionInfo existing = FirstSession().ConnectionInfo;
			string refusal = null;

			// Connection > Add OLT Connection... with the addresses of the existing connection.
			AnswerNextDialog(dlg =>
			{
				typeof(FormNewConnection).GetField("_ipHost", Any).GetValue(dlg).GetType().GetProperty("Text").SetValue(typeof(FormNewConnection).GetField("_ipHost", Any).GetValue(dlg), "127.0.0.1");
				((NumericUpDown)typeof(FormNewConnection).GetField("_numHostPort", Any).GetValue(dlg)).Value = existing.HostPort;
				((Control)typeof(FormNewConnection).GetField("_ipOlt", Any).GetValue(dlg)).Text = "127.0.0.1";
				((NumericUpDown)typeof(FormNewConnection).GetField("_numOltPort", Any).GetValue(dlg)).Value = existing.OltPort;
				// Armed inside the first answer, so it catches the error box raised by the OK
				// click and records that box's text.
				AnswerNextDialog(box => { refusal = string.Join(" ", Texts(box)); box.Close(); });
				((Button)typeof(FormNewConnection).GetField("_btnOk", Any).GetValue(dlg)).PerformClick();
			});
			Click("_tsMnuAddConn_Click");

			Assert.Contains("Error Adding Connection", refusal);
			// Still one saved connection, because the duplicate was not written.
			Settings.Current.Load();
			Assert.Single(Settings.Current.Connections);
		}

		[Fact]
		public void RefreshReadsTheDeviceAgainAndChangedDataIsRevertedToTheOlts()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			TreeNode oltNode = NodeOf(s.Olt);

			// The OLT node's menu offers Refresh This.
			Assert.Contains("_cxtMnuRefreshThis", RightClick(oltNode));
			// Only the local value is changed; reading the device again must restore true.
			s.Olt.Enabled.Enabled = false;
			Traffic t = Watch(s);
			RightClick(oltNode, "_cxtMnuRefreshThisAll_Click");
			Assert.True(s.Olt.Enabled.Enabled);
			Assert.True(t.Answered<TkOltGetEnabled>(MessageTypes.GetMessage), "TkOltGetEnabled " + t);

			// With children: the ONUs are read too.
			OnuTemplate onu = s.Olt.GetAllOnus().First();
			t = Watch(s);
			// With children, each ONU is read as well.
			RightClick(oltNode, "_cxtMnuRefreshChildrenAll_Click");
			Assert.True(t.Answered<TkOnuInformation>(MessageTypes.GetMessage), "TkOnuInformation " + t);

			// Only Data That Has Changed: the changed setting is read again, the unchanged ones are not.
			s.Olt.Enabled.Enabled = false;
			t = Watch(s);
			RightClick(oltNode, "_cxtMnuRefreshThisChanged_Click");
			Assert.True(s.Olt.Enabled.Enabled);
			Assert.True(t.Answered<TkOltGetEnabled>(MessageTypes.GetMessage), "TkOltGetEnabled " + t);
			// Only the changed setting is read again, and an unchanged one such as the flow
			// control parameters gets no answered request.
			Assert.False(t.Answered<VelvaLin.PortManagement.TkOltFlowControlParams>(MessageTypes.GetMessage), "TkOltFlowControlParams " + t);
		}

		[Fact]
		public void ResetFromTheTreeResetsTheOnuAndTheOltWhichComesBack()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			OnuTemplate onu = s.Olt.GetAllOnus().First();
			Traffic t = Watch(s);

			// The ONU node offers Reset, and the reset request is answered Ok.
			Assert.Contains("_cxtMnuReset", RightClick(NodeOf(onu), "_cxtMnuReset_Click"));
			Assert.True(t.Answered<TkOnuReset>(MessageTypes.ActMessage), "TkOnuReset " + t);

			RightClick(NodeOf(s.Olt), "_cxtMnuReset_Click");
			// Right after its reset the OLT is no longer Active; WaitForNetwork then waits for it
			// to come back.
			Assert.NotEqual(OltTemplate.States.Active, s.Olt.State);
			WaitForNetwork();
		}

		[Fact]
		public void WithTheOltWindowOpenAnOnuResetIsFollowedByAnsweredRequests()
		{
			StartProgram();
			Session s = Settled();
			// The OLT's window builds all its panels (their link selectors handle the links' state changes).
			OnUi(() => { typeof(FormMain).GetMethod("_devTreeMain_DeviceSelected", Any).Invoke(form, new object[] { null, new SimpleEventArgs<FirstClassDeviceTemplate>(s.Olt) }); return 0; });
			OnuTemplate onu = s.Olt.GetAllOnus().First();
			Traffic t = Watch(s);

			RightClick(NodeOf(onu), "_cxtMnuReset_Click");
			Assert.True(t.Answered<TkOnuReset>(MessageTypes.ActMessage), "TkOnuReset " + t);
			// The reset ONU must return to Running with all its links Active while the open window
			// handles the state changes.
			Assert.True(WaitFor(() => onu.State == OnuTemplate.States.Running && onu.GetAllLinks().All(l => l.State == LinkTemplate.States.Active), 15000), "the reset ONU did not come back " + t);
			PerformClick(ConnectionItem("Refresh Network"));
			// Requests still get answers after the reset: the link query sent by Refresh Network
			// is answered.
			Assert.True(WaitFor(() => t.Answered<TkOltLinks>(MessageTypes.GetMessage), 15000), "TkOltLinks " + t);
		}

		[Fact]
		public void WithAuthenticationOnAResetOnuComesBackOnceItsLinksAuthenticate()
		{
			// The stand-in's links answer EAP-MD5 with their secrets (stubs/olt-standin.txt).
			File.AppendAllText(ini, "[Management Prefs]\nAuthenticateLinks=True\n[Authentication Data]\n02:00:00:37:13:01=alpha\n02:00:00:37:13:02=beta\n");
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			OnuTemplate onu = s.Olt.FindOnu(MacAddress.Parse("02:00:00:37:13:01"));
			// The links are Active before the reset, so a failure further down points at what
			// happens after it.
			Assert.True(WaitFor(() => onu.GetAllLinks().All(l => l.State == LinkTemplate.States.Active), 15000));
			RightClick(NodeOf(onu), "_cxtMnuReset_Click");
			Assert.True(WaitFor(() => onu.State == OnuTemplate.States.Running && onu.GetAllLinks().All(l => l.State == LinkTemplate.States.Active), 15000), onu.State.ToString());
		}

		[Fact]
		public void TheConnectionMenusResetAndRestoreDefaultsReachTheOnus()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			Traffic t = Watch(s);

			PerformClick(ConnectionItem("Reset", "All ONUs"));
			// Reset > All ONUs sends an ONU reset that is answered.
			Assert.True(WaitFor(() => t.Answered<TkOnuReset>(MessageTypes.ActMessage), 10000), "TkOnuReset " + t);

			Assert.True(WaitFor(() => s.Olt.GetAllOnus().All(o => o.State == OnuTemplate.States.Running), 15000), "the ONUs did not come back after their reset");
			string asked = null;
			// Restore Defaults asks whether to reboot; answering No keeps the ONUs up, while the
			// restore request itself is still checked.
			AnswerNextDialog(box => { asked = string.Join(" ", Texts(box)); box.DialogResult = DialogResult.No; box.Close(); });
			PerformClick(ConnectionItem("Restore Defaults", "All ONUs"));
			Assert.True(t.Answered<TkOnuRestoreDefaults>(MessageTypes.ActMessage), "TkOnuRestoreDefaults " + t);
			Assert.Contains("Reboot Devices?", asked);
		}

		[Fact]
		public void BlockUnblockDeleteProvisioningAndForceRediscoveryOfALink()
		{
			StartProgram();
			Session s = Settled();
			// Picks the link by its MAC from the three that Settled waits for.
			LinkTemplate link = s.Olt.GetAllLinks().First(l => l.Mac.Equals(MacAddress.Parse("02:00:00:37:13:02")));
			Traffic t = Watch(s);

			Assert.Contains("_cxtMnuBlockLink", RightClick(NodeOf(link), "_cxtMnuBlockLink_Click"));
			// A blocked link moves under UnassociatedLinks.
			Assert.Equal(LinkTemplate.States.Blocked, link.State);
			Assert.Contains(link, s.Olt.UnassociatedLinks.Cast<LinkTemplate>());
			Assert.True(t.Answered<TkOltBlockLink>(MessageTypes.ActMessage), "TkOltBlockLink " + t);

			Assert.Contains("_cxtMnuUnblockLink", RightClick(NodeOf(link), "_cxtMnuUnblockLink_Click"));
			// Unblocking brings the link back to Active.
			Assert.True(LinkTemplate.States.Active == link.State, link.State + " TkOltUnblockLink " + t);

			RightClick(NodeOf(link), "_cxtMnuForceRedisc_Click");
			Assert.True(t.Answered<TkOltForceLinkRediscovery>(MessageTypes.ActMessage), "TkOltForceLinkRediscovery " + t);

			RightClick(NodeOf(link), "_cxtMnuDelProvisioning_Click");
			Assert.True(t.Answered<TkOltClearLink>(MessageTypes.ActMessage), "TkOltClearLink " + t);
			// Deleting its provisioning removes the link from UnassociatedLinks.
			Assert.DoesNotContain(link, s.Olt.UnassociatedLinks.Cast<LinkTemplate>());
		}

		[Fact]
		public void AnOnuWithoutLinksCanBeClearedAndUserTrafficIsSwitched()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			// This ONU has one link, which Single checks below.
			OnuTemplate onu = s.Olt.GetAllOnus().First(o => o.Mac.Equals(MacAddress.Parse("02:00:00:37:14:01")));
			Traffic t = Watch(s);

			List<string> shown = RightClick(NodeOf(onu), "_cxtMnuDisableUserTraffic_Click");
			// While the ONU still has a link, Clear ONU is not offered.
			Assert.DoesNotContain("_cxtMnuClrOnu", shown);
			Assert.True(t.Answered<TkOnuDisableUserTraffic>(MessageTypes.ActMessage), "TkOnuDisableUserTraffic " + t);
			RightClick(NodeOf(onu), "_cxtMnuEnableUserTraffic_Click");
			Assert.True(t.Answered<TkOnuEnableUserTraffic>(MessageTypes.ActMessage), "TkOnuEnableUserTraffic " + t);

			RightClick(NodeOf(onu.GetAllLinks().Single()), "_cxtMnuDelProvisioning_Click");
			// Once its only link's provisioning is deleted, Clear ONU is offered and removes the
			// ONU from the OLT and from the tree.
			Assert.Contains("_cxtMnuClrOnu", RightClick(NodeOf(onu), "_cxtMnuClrOnu_Click"));
			Assert.DoesNotContain(onu, s.Olt.GetAllOnus());
			Assert.True(WaitFor(() => !TreeShows("3714"), 10000));
		}

		[Fact]
		public void APreprovisionedLinkIsAddedUnderUnassociatedLinksAndAnInUseMacIsRefused()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			TreeNode unassociated = NodeOfType("UnassociatedLinks");

			// The input dialog's TextBox may sit directly on the form or one level down, so both
			// places are searched; AcceptButton confirms the entry.
			AnswerNextDialog(dlg => { dlg.Controls.OfType<TextBox>().Concat(dlg.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<TextBox>())).First().Text = "02:00:00:37:55:01"; dlg.AcceptButton.PerformClick(); });
			Assert.Contains("_cxtMnuAddPreprov", RightClick(unassociated, "_cxtMnuAddPreprov_Click"));
			Assert.Contains(s.Olt.UnassociatedLinks.Cast<LinkTemplate>(), l => l.Mac.Equals(MacAddress.Parse("02:00:00:37:55:01")));
			Assert.True(WaitFor(() => TreeShows("02:00:00:37:55:01"), 10000));

			string refusal = null;
			AnswerNextDialog(dlg =>
			{
				// This is the MAC that Discover OLTs reports for the OLT, so adding it as a link
				// is refused with a message box.
				dlg.Controls.OfType<TextBox>().Concat(dlg.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<TextBox>())).First().Text = "02:00:00:37:23:01";
				AnswerNextDialog(box => { refusal = string.Join(" ", Texts(box)); box.Close(); });
				dlg.AcceptButton.PerformClick();
			});
			RightClick(NodeOfType("UnassociatedLinks"), "_cxtMnuAddPreprov_Click");
			Assert.Contains("Could Not Add Link", refusal);

			// Closed with the window's close box rather than Cancel: nothing is added, not even the MAC entered before.
			int links = s.Olt.UnassociatedLinks.Cast<LinkTemplate>().Count();
			string afterClose = null;
			// The dialog is closed without accepting; any message box shown afterwards would set
			// afterClose.
			AnswerNextDialog(dlg =>
			{
				AnswerNextDialog(box => { afterClose = string.Join(" ", Texts(box)); box.Close(); });
				dlg.Close();
			});
			RightClick(NodeOfType("UnassociatedLinks"), "_cxtMnuAddPreprov_Click");
			Assert.Null(afterClose);
			// No link was added.
			Assert.Equal(links, s.Olt.UnassociatedLinks.Cast<LinkTemplate>().Count());
		}

		[Fact]
		public void TheOltAndALinkAreDisabledAndEnabled()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			Traffic t = Watch(s);

			// The OLT menu offers Disable, and the disable and enable requests are both answered.
			Assert.Contains("_cxtMnuDisable", RightClick(NodeOf(s.Olt), "_cxtMnuDisable_Click"));
			Assert.True(t.Answered<TkOltDisable>(MessageTypes.ActMessage), "TkOltDisable " + t);
			RightClick(NodeOf(s.Olt), "_cxtMnuEnable_Click");
			Assert.True(t.Answered<TkOltEnable>(MessageTypes.ActMessage), "TkOltEnable " + t);

			LinkTemplate link = s.Olt.GetAllLinks().First();
			bool was = link.LinkState.Enabled;
			Assert.Contains("_cxtMnuLinkEnabled", RightClick(NodeOf(link), "_cxtMnuLinkEnabled_Click"));
			link.LinkState.Revert();
			// The toggle must leave the link in the opposite of its earlier state, and that state
			// must still show after Revert.
			Assert.Equal(!was, link.LinkState.Enabled);
		}

		[Fact]
		public void ADisposedTreeNoLongerHandlesTheStateManagersEvents()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			// Adds domain 1030 and then disposes the tree, both on the UI thread.
			OnUi(() => { DomainsTests.AddDomainWithDest(s.StateManager, 1030); Tree.Dispose(); return 0; });

			// A domain ID the OLT already has is refused with ErrorEncountered, which a still hooked tree would show through its disposed control.
			Templates.Domain_Templates.DomainTemplate twin = new Templates.Domain_Templates.DomainTemplate(s.Olt);
			twin.Params.DomainID = 1030;
			// The duplicate ID is refused and the OLT keeps one domain; the test fails if the
			// disposed tree still handles the resulting event.
			s.StateManager.AddDomain(twin);
			Assert.Single(s.Olt.GetAllDomains());
		}

		[Fact]
		public void RefreshNetworkRediscoversTheOlt()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			Traffic t = Watch(s);

			PerformClick(ConnectionItem("Refresh Network"));
			// Refresh Network reads the OLT's links again.
			Assert.True(WaitFor(() => t.Answered<TkOltLinks>(MessageTypes.GetMessage), 15000), "TkOltLinks " + t);
			// The whole network must come back after the rediscovery.
			WaitForNetwork();
		}

		[Fact]
		public void TheWindowMenuArrangesCyclesAndClosesTheWindowsAndHelpOpensAboutAndTreeIcons()
		{
			StartProgram();
			WaitForNetwork();

			Click("_tsMnuTreeIcons_Click");
			// Opening Tree Icons twice leaves one window.
			Click("_tsMnuTreeIcons_Click");
			Assert.Single(OnUi(() => form.MdiChildren.OfType<FormIconDefinitions>().ToList()));
			Assert.Contains("Disabled OLT or blocked link", OnUi(() => Texts(form.MdiChildren.OfType<FormIconDefinitions>().Single()).ToList()));
			Click("_tsMnuDiscoverOlts_Click");
			Form[] wins = OnUi(() => form.MdiChildren);
			// Two MDI children: the icon window and Discover OLTs.
			Assert.Equal(2, wins.Length);

			Click("_tsMnuTileVert_Click");
			// Tile vertical places the windows side by side, tile horizontal places them one above
			// the other, and cascade offsets both.
			Assert.True(OnUi(() => wins[0].Top == wins[1].Top && wins[0].Left != wins[1].Left));
			Click("_tsMnuTileHoriz_Click");
			Assert.True(OnUi(() => wins[0].Left == wins[1].Left && wins[0].Top != wins[1].Top));
			Click("_tsMnuCascade_Click");
			Assert.True(OnUi(() => wins[0].Left != wins[1].Left && wins[0].Top != wins[1].Top));

			Form active = OnUi(() => form.ActiveMdiChild);
			Click("_tsMnuNextWindow_Click");
			// Next window changes the active child, and previous window brings back the first one.
			Assert.NotSame(active, OnUi(() => form.ActiveMdiChild));
			Click("_tsMnuPrevWindow_Click");
			Assert.Same(active, OnUi(() => form.ActiveMdiChild));

			Click("_tsMnuCloseAll_Click");
			// Close All leaves no MDI children.
			Assert.Empty(OnUi(() => form.MdiChildren));

			string about = null;
			// About opens modally, so its answer is armed before the click.
			AnswerNextDialog(dlg => { about = string.Join(" ", Texts(dlg)); dlg.Close(); });
			Click("_tsMnuAbout_Click");
			Assert.Contains("Version", about);
		}

		[Fact]
		public void DeleteUnusedPathsIsReportedAsNotInThisMessageSet()
		{
			StartProgram();
			WaitForNetwork();
			string shown = null;
			AnswerNextDialog(box => { shown = string.Join(" ", Texts(box)); box.Close(); });
			// Delete Unused Paths is a submenu item under Clean Up.
			PerformClick(ConnectionItem("Clean Up", "Delete Unused Paths"));
			// The shown error names NotSupportedException.
			Assert.Contains("NotSupportedException", shown);
		}
	}
}
