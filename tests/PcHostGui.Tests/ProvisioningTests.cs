using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.ONU_Templates;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// From the started program: the tree's Domains nodes, Utilities > Apply Provisioning to,
	/// Utilities > Copy ONU SLAs, against the stand-in OLT.
	/// </summary>
	public class ProvisioningTests : ProgramFixture
	{
		/// <summary>A step of a dialog: when ready() holds on an idle pass, act() runs once.</summary>
		class Step
		{
			public Func<bool> Ready;
			public Action Act;
		}

		static Step When(Func<bool> ready, Action act) { return new Step { Ready = ready, Act = act }; }

		static T Open<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
		}

		static Form OpenWith(Func<Form, bool> match)
		{
			return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
		}

		static IEnumerable<Control> All(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control d in All(child))
					yield return d;
			}
		}

		static void Click(Control root, string text)
		{
			All(root).OfType<Button>().First(b => b.Text == text).PerformClick();
		}

		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, Any).GetValue(o);
		}

		/// <summary>Runs handler on the UI thread; the steps answer the dialogs it opens, in order. Returns the steps done.</summary>
		int Run(Action handler, params Step[] steps)
		{
			return OnUi(() =>
			{
				int done = 0;
				EventHandler idle = (s, e) =>
				{
					if (done < steps.Length && steps[done].Ready())
						steps[done++].Act();
				};
				Application.Idle += idle;
				try { handler(); }
				finally { Application.Idle -= idle; }
				return done;
			});
		}

		void Menu(string handler)
		{
			typeof(FormMain).GetMethod(handler, Any).Invoke(form, new object[] { null, EventArgs.Empty });
		}

		static Step AnswerMessageBox(List<string> texts, string button)
		{
			return When(() => OpenWith(f => f.GetType().Name == "MessageBoxForm") != null, () =>
			{
				Form box = OpenWith(f => f.GetType().Name == "MessageBoxForm");
				// Mono's message box draws its text itself: it is in the form's msgbox_text.
				texts.Add(box.Text + ": " + Field(box, "msgbox_text"));
				Click(box, button);
			});
		}

		ControlDeviceTree Tree { get { return (ControlDeviceTree)typeof(FormMain).GetField("deviceTree", Any).GetValue(form); } }

		/// <summary>A left click on an action node of the tree, as TreeViewMain_NodeMouseClick hands it on.</summary>
		Action ClickNode(string text, string under = null)
		{
			return () =>
			{
				TreeNode node = All(Tree).OfType<TreeView>().SelectMany(t => AllNodes(t.Nodes))
					.First(n => n.Text == text && (under == null || n.Parent.Text == under));
				typeof(ControlDeviceTree).GetMethod("HandleNonDeviceClick", Any).Invoke(Tree, new object[] { node });
			};
		}

		[Fact]
		public void DomainsAndDestinationsAreAddedExportedClearedAndImportedFromTheTree()
		{
			StartProgram();
			WaitForNetwork();
			Session session = FirstSession();
			string file = Path.Combine(dir, "domains.xml"), destFile = Path.Combine(dir, "dests.xml");
			List<string> boxes = new List<string>();

			// Domains > Add New Domain: the dialog offers a free ID; 1030 is typed in.
			Assert.Equal(1, Run(ClickNode("Add New Domain"), When(() => Open<DomainCreationDialog>() != null, () =>
			{
				DomainCreationDialog dlg = Open<DomainCreationDialog>();
				((NumericUpDown)Field(dlg, "numId")).Value = 1030;
				Click(dlg, "OK");
			})));
			Assert.NotNull(session.Olt.FindDomain(1030));
			Assert.True(WaitFor(() => TreeShows("Domain 1030"), 10000), "tree 1");

			// Domain 1030 > Add Destination(s): the preset popup (Next), then the link selector (one link, OK).
			Func<Type, Form> popup = t => OpenWith(f => All(f).OfType<OKCancelPanel>().Any(p => t.IsInstanceOfType(p.CurrentControl)));
			Assert.Equal(2, Run(ClickNode("Add Destination(s)", "Domain 1030"),
				When(() => popup(typeof(Panels.Dest_Panels.DestCreationPanel)) != null, () => Click(popup(typeof(Panels.Dest_Panels.DestCreationPanel)), "Next")),
				When(() => popup(typeof(MultiDeviceSelector)) != null, () =>
				{
					Form f = popup(typeof(MultiDeviceSelector));
					AllNodes(All(f).OfType<TreeView>().First().Nodes).First(n => n.Text.Contains("02:00:00:37:13:02")).Checked = true;
					Click(f, "OK");
				})));
			Assert.Equal(MacAddress.Parse("02:00:00:37:13:02"), session.Olt.FindDomain(1030).GetAllDests().Single().Params.Links[0].LinkMac);
			Assert.True(WaitFor(() => TreeShows("Destination 1"), 10000), "tree 2");

			// Export Domain(s) to a file, then Clear All Domains (confirmed).
			Run(ClickNode("Export Domain(s)"), When(() => Open<DomainExportDialog>() != null, () =>
			{
				DomainExportDialog dlg = Open<DomainExportDialog>();
				((TextBox)Field(dlg, "txtFile")).Text = file;
				((CheckedListBox)Field(dlg, "lstMain")).SetItemChecked(0, true);
				Click(dlg, "Export");
			}));
			Assert.Contains("1030", File.ReadAllText(file));
			// Export Destinations(s) of domain 1030 too.
			Run(ClickNode("Export Destinations(s)", "Domain 1030"), When(() => Open<DestExportDialog>() != null, () =>
			{
				DestExportDialog dlg = Open<DestExportDialog>();
				((TextBox)Field(dlg, "txtFile")).Text = destFile;
				((CheckedListBox)Field(dlg, "lstMain")).SetItemChecked(0, true);
				((Button)Field(dlg, "btnOK")).PerformClick();
			}));
			Assert.Contains("02:00:00:37:13:02", File.ReadAllText(destFile).ToUpperInvariant().Replace("-", ":"));

			Assert.Equal(1, Run(ClickNode("Clear All Domains"), AnswerMessageBox(boxes, "OK")));
			Assert.Contains(boxes, t => t.Contains("clear all existing domain provisioning"));
			Assert.Null(session.Olt.FindDomain(1030));
			Assert.True(WaitFor(() => !TreeShows("Domain 1030"), 10000), "tree 3");

			// Import Domain(s) (Including Destinations) from the file: the domain and its destination come back.
			Run(() => typeof(ControlDeviceTree).GetMethod("ImportDomains", Any, null, new[] { typeof(Templates.OLT_Templates.OltTemplate), typeof(bool) }, null)
					.Invoke(Tree, new object[] { session.Olt, true }),
				When(() => Open<DomainImportDialog>() != null, () =>
				{
					DomainImportDialog dlg = Open<DomainImportDialog>();
					((TextBox)Field(dlg, "txtFile")).Text = file;
					((CheckedListBox)Field(dlg, "lstMain")).SetItemChecked(0, true);
					Click(dlg, "Import");
				}));
			Assert.Equal(MacAddress.Parse("02:00:00:37:13:02"), session.Olt.FindDomain(1030).GetAllDests().Single().Params.Links[0].LinkMac);
			Assert.True(WaitFor(() => TreeShows("Domain 1030") && TreeShows("Destination 1"), 10000), "tree 4");

			// Clear All Destinations, Import Destinations(s) from their file, Delete Destination, Delete Domain.
			OnUi(() => { ClickNode("Clear All Destinations", "Domain 1030")(); return 0; });
			Assert.Empty(session.Olt.FindDomain(1030).GetAllDests());
			Assert.True(WaitFor(() => !TreeShows("Destination 1"), 10000), "tree 4b");
			Run(ClickNode("Import Destinations(s)", "Domain 1030"), When(() => Open<DestImportDialog>() != null, () =>
			{
				DestImportDialog dlg = Open<DestImportDialog>();
				((TextBox)Field(dlg, "txtFile")).Text = destFile;
				((CheckedListBox)Field(dlg, "lstMain")).SetItemChecked(0, true);
				((Button)Field(dlg, "btnOK")).PerformClick();
			}));
			Assert.Single(session.Olt.FindDomain(1030).GetAllDests());
			Assert.True(WaitFor(() => TreeShows("Destination 1"), 10000), "tree 5");
			OnUi(() => { ClickNode("Delete Destination", "Destination 1")(); return 0; });
			Assert.Empty(session.Olt.FindDomain(1030).GetAllDests());
			OnUi(() => { ClickNode("Delete Domain", "Domain 1030")(); return 0; });
			Assert.Null(session.Olt.FindDomain(1030));
			Assert.True(WaitFor(() => !TreeShows("Domain 1030"), 10000), "tree 6");
		}

		OnuTemplate Onu(string mac)
		{
			return FirstSession().Olt.GetAllOnus().First(o => o.Mac.Equals(MacAddress.Parse(mac)));
		}

		/// <summary>
		/// Runs a menu of Apply Provisioning to: the device selection (if any) is accepted, the LoadProvisioningForm is given
		/// the file, Next loads and applies it, Finish closes it; failure lists and message boxes are noted and closed.
		/// Returns what those windows said.
		/// </summary>
		List<string> ApplyFile(string handler, string file)
		{
			List<string> seen = new List<string>();
			HashSet<Form> answered = new HashSet<Form>();
			int state = 0;
			bool done = false;
			// The form waits for its worker while pumping messages and the worker shows the failure list through
			// Invoke: the answers are posted to the UI thread, so they run inside whatever loop is running then.
			MethodInvoker answer = () =>
			{
				Form f = OpenWith(x => !answered.Contains(x) && !(x is LoadProvisioningForm) && x != form);
				LoadProvisioningForm dlg = Open<LoadProvisioningForm>();
				if (f != null)
				{
					answered.Add(f);
					seen.Add(f.GetType().Name + ": " + (f.GetType().Name == "MessageBoxForm" ? Field(f, "msgbox_text") : string.Join("|", Texts(f))));
					Click(f, "OK");
				}
				else if (dlg != null && state == 0 && Field(dlg, "loadFileBox") != null)
				{
					state = 1;
					((TextBox)Field(dlg, "loadFileBox")).Text = file;
					((Button)Field(dlg, "btnNext")).PerformClick();
				}
				else if (dlg != null && state == 1 && Texts(dlg).Any(t => t != null && t.StartsWith("Done!")))
				{
					state = 2;
					seen.Add(string.Join("|", Texts(dlg)));
					((Button)Field(dlg, "btnNext")).PerformClick();
				}
			};
			form.BeginInvoke((MethodInvoker)(() => { try { Menu(handler); } finally { done = true; } }));
			for (int i = 0; i < 300 && !done; i++)
			{
				Thread.Sleep(200);
				form.BeginInvoke(answer);
			}
			Assert.True(done, "the dialogs did not close: " + string.Join("; ", seen));
			return seen;
		}

		[Fact]
		public void ProvisioningSavedFromAnOnuIsAppliedToAllOnus()
		{
			StartProgram();
			WaitForNetwork();
			OnuTemplate src = Onu("02:00:00:37:13:01"), dst = Onu("02:00:00:37:14:01");
			string file = Path.Combine(dir, "onu.xml");
			// Saved as SaveProvisioningForm saves it: the ONU's settings are read from the OLT, then written.
			ImportExportProfile profile = new ImportExportProfile();
			profile.LoadAllFromDevice(src);
			OnUi(() => { BatchOperationEngine.RevertAllDirty(src, profile); return ImportExportEngine.Export(src, profile, file); });
			// The saved ONU's VLAN Ethertype is edited in the file; applying it to all ONUs sets it on each of them.
			string xml = File.ReadAllText(file);
			int at = xml.IndexOf("<value name=\"VlanEthType\">");
			File.WriteAllText(file, xml.Substring(0, at) + "<value name=\"VlanEthType\">37120</value>" + xml.Substring(xml.IndexOf("</value>", at) + 8));

			List<string> seen = ApplyFile("tsMnuApplyProvToOnu_Click", file);

			// No failure list: only the wizard's last step was seen.
			Assert.Contains("Done! Your data has been loaded from " + file, Assert.Single(seen));
			foreach (OnuTemplate onu in new[] { src, dst })
			{
				onu.NetworkParams.VlanEthType = 0;
				Assert.True(onu.NetworkParams.RevertSingle());
				Assert.Equal(0x9100, onu.NetworkParams.VlanEthType);
			}
		}

		[Fact]
		public void ProvisioningOfALinkIsAppliedToTheLinksChosenInTheSelector()
		{
			StartProgram();
			WaitForNetwork();
			LinkTemplate src = Onu("02:00:00:37:13:01").GetAllLinks()[0], dst = Onu("02:00:00:37:14:01").GetAllLinks()[0];
			string file = Path.Combine(dir, "link.xml");
			ImportExportProfile profile = new ImportExportProfile();
			profile.LoadAllFromDevice(src);
			OnUi(() =>
			{
				src.SlaUp.MaxBandwidth = 260000;
				src.SlaUp.ApplySingle();
				BatchOperationEngine.RevertAllDirty(src, profile);
				return ImportExportEngine.Export(src, profile, file);
			});

			// Some Links...: the selector (every link chosen) is accepted, then the file is loaded and applied.
			List<string> seen = ApplyFile("tsMnuApplyProvToSomeLinks_Click", file);

			Assert.StartsWith("OKCancelDialog: Select Devices", seen[0]);
			Assert.Contains("Done! Your data has been loaded from " + file, seen[1]);
			Assert.Equal(2, seen.Count);
			dst.SlaUp.MaxBandwidth = 0;
			Assert.True(dst.SlaUp.RevertSingle());
			Assert.Equal(260000u, dst.SlaUp.MaxBandwidth);
		}

		[Fact]
		public void AnUnreadableProvisioningFileIsReported()
		{
			StartProgram();
			WaitForNetwork();
			string file = Path.Combine(dir, "broken.xml");
			File.WriteAllText(file, "this is no provisioning");

			List<string> seen = ApplyFile("tsMnuApplyProvToOlt_Click", file);

			Assert.Contains("An error has occurred while loading!", Assert.Single(seen));
			Assert.Null(OnUi(() => Open<LoadProvisioningForm>()));
			// The OLT's batch mode was left: a new batch ends at once.
			bool ended = false;
			FirstSession().Olt.BatchUpdateEnded += (s, e) => ended = true;
			FirstSession().Olt.StartBatchUpdate();
			FirstSession().Olt.EndBatchUpdate();
			Assert.True(ended);
		}

		[Fact]
		public void CopyOnuSlasCopiesTheLinkSlasAndLogsIt()
		{
			StartProgram();
			WaitForNetwork();
			OnuTemplate src = Onu("02:00:00:37:13:01"), dst = Onu("02:00:00:37:14:01");
			LinkTemplate srcLink = src.GetAllLinks()[0], dstLink = dst.GetAllLinks()[0];
			string log = null;
			// The source link's upstream SLA is set on the OLT first, so the copy has something to carry.
			Assert.True(OnUi(() => { srcLink.SlaUp.MaxBandwidth = 250000; return srcLink.SlaUp.ApplySingle(); }));

			Assert.Equal(1, Run(() => Menu("tsMnuCopySlas_Click"), When(() => Open<CopySlasForm>() != null, () =>
			{
				CopySlasForm dlg = Open<CopySlasForm>();
				((ListBox)Field(dlg, "lstSrcOnus")).SelectedItem = src;
				ListBox dests = (ListBox)Field(dlg, "lstDestOnus");
				dests.ClearSelected();
				dests.SelectedItem = dst;
				((Button)Field(dlg, "btnGo")).PerformClick();
				log = ((RichTextBox)Field(dlg, "rtBoxStatus")).Text;
				Click(dlg, "Done");
			})));

			Assert.Contains("Number of links mismatch! Source has 2 links while target has 1 links", log);
			Assert.Contains(string.Format("SLAs copied from {0} to {1}.", srcLink.Mac, dstLink.Mac), log);
			// The target link holds it on the OLT: read back from there.
			dstLink.SlaUp.MaxBandwidth = 0;
			Assert.True(dstLink.SlaUp.RevertSingle());
			Assert.Equal(250000u, dstLink.SlaUp.MaxBandwidth);
			Assert.Equal(srcLink.SlaDown.GetXml(), dstLink.SlaDown.GetXml());
		}

		[Fact]
		public void CancelInTheSlaCopyErrorDialogStopsTheCopy()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			OnuTemplate src = Onu("02:00:00:37:13:01"), dst = Onu("02:00:00:37:14:01");
			List<string> texts = new List<string>();
			bool goEnabled = false;

			// The connection is closed under the open form, so the destination does not take the SLA.
			Assert.Equal(2, Run(() => Menu("tsMnuCopySlas_Click"), When(() => Open<CopySlasForm>() != null, () =>
			{
				CopySlasForm dlg = Open<CopySlasForm>();
				((ListBox)Field(dlg, "lstSrcOnus")).SelectedItem = src;
				ListBox dests = (ListBox)Field(dlg, "lstDestOnus");
				dests.ClearSelected();
				dests.SelectedItem = dst;
				s.Connection.Disconnect();
				((Button)Field(dlg, "btnGo")).PerformClick();
				goEnabled = ((Button)Field(dlg, "btnGo")).Enabled && ((Button)Field(dlg, "btnDone")).Enabled;
				Click(dlg, "Done");
			}), AnswerMessageBox(texts, "Cancel")));

			Assert.Contains("SLA Copy Error", Assert.Single(texts));
			Assert.True(goEnabled);
		}
	}
}
