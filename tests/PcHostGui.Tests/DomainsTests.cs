using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// The OLT's domains and destinations through the StateManager and the XML that the
	/// domain/destination import and export dialogs write (ImportExportEngine.ExportToElement/ImportFromElement).
	/// </summary>
	public class DomainsTests
	{
		/// <summary>
		/// A fixed non-zero link MAC, so the round trip can be checked by comparing it after
		/// import.
		/// </summary>
		static readonly MacAddress LinkMac = new MacAddress(0x000DB6000001);

		internal static DomainTemplate AddDomainWithDest(StateManager sm, ushort id)
		{
			DomainTemplate domain = new DomainTemplate(sm.Olt);
			domain.Params.DomainID = id;
			sm.AddDomain(domain);
			// The link MAC is set on the first destination before the set is added. The round-trip
			// test reads it back from the imported copy.
			DestSet set = DestSet.Default;
			set.Dests[0].Params.Links[0].LinkMac = LinkMac;
			sm.AddDestSetInitialOnly(set, domain);
			return domain;
		}

		/// <summary>As DomainExportDialog.ExportOneDomain and DomainImportDialog.GetDomainFromXml do it.</summary>
		[Fact]
		public void DomainWithDestIsAddedExportedAndImportedBack()
		{
			StateManager sm = new StateManager(new OltTemplate());
			DomainTemplate domain = AddDomainWithDest(sm, 1030);

			NetworkMap.Olt map = new NetworkMap.Olt(sm.Olt);
			// NetworkMap is built from the OLT, so these checks go through the OLT's structure
			// rather than the returned object. Destination ID 1 is what the default set's first
			// destination gets.
			Assert.Equal(1030, map.Domains[0].DomainID);
			Assert.Equal(1, map.Domains[0].Dests[0].DestID);

			XmlDocument doc = new XmlDocument();
			XmlElement domainEl = doc.CreateElement("Domain");
			ImportExportProfile profile = new ImportExportProfile();
			// Each template gets its own profile loaded from itself, as the export dialogs do.
			profile.LoadAllFromDevice(domain);
			ImportExportEngine.ExportToElement(domain, profile, domainEl);
			XmlElement destEl = doc.CreateElement("Dest");
			DestTemplate dest = domain.GetAllDests()[0];
			profile = new ImportExportProfile();
			profile.LoadAllFromDevice(dest);
			ImportExportEngine.ExportToElement(dest, profile, destEl);

			StateManager sm2 = new StateManager(new OltTemplate());
			DomainTemplate dom2 = new DomainTemplate(sm2.Olt);
			profile = new ImportExportProfile();
			profile.LoadAllFromDevice(dom2);
			// Import before AddDomain, so the domain is added under the imported ID 1030.
			// FindDomain looks it up by that ID below.
			ImportExportEngine.ImportFromElement(dom2, profile, domainEl);
			sm2.AddDomain(dom2);
			DestTemplate dest2 = new DestTemplate(dom2);
			profile = new ImportExportProfile();
			profile.LoadAllFromDevice(dest2);
			ImportExportEngine.ImportFromElement(dest2, profile, destEl);
			sm2.AddDest(dest2, dom2);

			Assert.Same(dom2, sm2.Olt.FindDomain(1030));
			Assert.Equal(LinkMac, dom2.GetAllDests()[0].Params.Links[0].LinkMac);
		}

		[Fact]
		public void DomainWithTakenIdIsRefused()
		{
			StateManager sm = new StateManager(new OltTemplate());
			AddDomainWithDest(sm, 1030);
			List<string> errors = new List<string>();
			// Subscribed after the first domain is added, so only the twin's refusal is counted.
			sm.ErrorEncountered += (s, e) => errors.Add(e.Message);

			DomainTemplate twin = new DomainTemplate(sm.Olt);
			twin.Params.DomainID = 1030;
			sm.AddDomain(twin);

			// A taken ID adds nothing and raises exactly one error, not an exception.
			Assert.Single(sm.Olt.GetAllDomains());
			Assert.Single(errors);
		}

		[Fact]
		public void ElementWithoutSettingsIsReported()
		{
			// An element with no settings in it must be reported with an ApplicationException, not
			// imported as defaults.
			XmlElement el = new XmlDocument().CreateElement("Domain");
			DomainTemplate domain = new DomainTemplate(new OltTemplate());
			Assert.Throws<ApplicationException>(() => ImportExportEngine.ImportFromElement(domain, new ImportExportProfile(), el));
		}

		[Fact]
		public void DeletingADomainDeletesItsDests()
		{
			StateManager sm = new StateManager(new OltTemplate());
			DomainTemplate domain = AddDomainWithDest(sm, 1030);
			sm.DeleteAllDomains();
			Assert.Empty(sm.Olt.GetAllDomains());
			// The domain object is still held here, so this checks that its destinations were
			// removed as well.
			Assert.Empty(domain.GetAllDests());
		}
	}

	/// <summary>
	/// A left click on a domain or destination node of the started program's tree, as TreeViewMain_NodeMouseClick takes it.
	/// </summary>
	public class DomainWindowTests : ProgramFixture
	{
		/// <summary>
		/// Yields every descendant control depth first, not the control itself.
		/// </summary>
		static IEnumerable<Control> All(Control c)
		{
			foreach (Control child in c.Controls)
				foreach (Control d in new[] { child }.Concat(All(child)))
					yield return d;
		}

		[Fact]
		public void ClickingADomainOrDestinationOpensItsWindow()
		{
			StartProgram();
			WaitForNetwork();
			Session s = FirstSession();
			OnUi(() => DomainsTests.AddDomainWithDest(s.StateManager, 1030));
			// deviceTree is a private field of FormMain, reached by reflection.
			ControlDeviceTree tree = (ControlDeviceTree)typeof(FormMain).GetField("deviceTree", Any).GetValue(form);
			foreach (string label in new[] { "Domain 1030", "Destination 1" })
			{
				// The tree updates after the domain is added, so the node is awaited for up to 10
				// s. The label serves as the failure message.
				Assert.True(WaitFor(() => TreeShows(label), 10000), label);
				OnUi(() =>
				{
					TreeNode node = All(tree).OfType<TreeView>().SelectMany(t => AllNodes(t.Nodes)).First(n => n.Text == label);
					// Calls the handler directly rather than sending real mouse input. X is set to
					// the node's left edge so the click falls on the node.
					typeof(ControlDeviceTree).GetMethod("TreeViewMain_NodeMouseClick", Any).Invoke(tree,
						new object[] { node.TreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, node.Bounds.X, 0) });
					return 0;
				});
				// The opened MDI child's title must contain the clicked node's text.
				Assert.Contains(label, OnUi(() => form.MdiChildren.OfType<FormGenericDevice>().Select(w => w.Text).ToList()));
			}
		}
	}
}
