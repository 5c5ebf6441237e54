using System;
using System.Collections.Generic;
using System.Linq;
using PcHostGui.Panels;
using PcHostGui.Panels.Common_Panels;
using PcHostGui.Panels.Link_Panels;
using PcHostGui.Panels.OLT_Panels;
using PcHostGui.Panels.ONU_Panels;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// The device window's navigation tree (TemplateNavLayout.FromTemplate): each shown node has its
	/// panel created for its template, and the panels finish construction as FormGenericDevice does it.
	/// </summary>
	public class NavLayoutTests
	{
		private readonly OltTemplate _olt = new OltTemplate();
		private readonly OnuTemplate _onu;
		private readonly LinkTemplate _link;
		private readonly StateManager _stateManager;

		public NavLayoutTests()
		{
			if (Settings.Current == null)
				Settings.Init();
			// The product codes and modes set here decide which nodes are valid on each device.
			_olt.Info.ProductCode = 0x3721;
			_olt.CreatePortTemplates(2);
			_onu = new OnuTemplate(_olt);
			_onu.Info.Info.ProductCode = 0x3713;
			_onu.Info.Info.IxnedexMode = true;
			_onu.CreatePortTemplates(3);
			_link = new LinkTemplate(_onu);
			_link.SetMac(new Utilities.MacAddress(0x000D00000101));
			_onu.Links.Add(_link);
			_olt.Onus.Add(_onu);
			// Created after the ONU and link are in the OLT's lists, and handed to every finished
			// panel.
			_stateManager = new StateManager(_olt);
		}

		private static IEnumerable<TemplateNavNode> All(TemplateNavNode pNode)
		{
			yield return pNode;
			foreach (TemplateNavNode child in pNode.Children)
				foreach (TemplateNavNode n in All(child))
					yield return n;
		}

		private List<TemplateNavNode> ShownPanels(FirstClassDeviceTemplate pDevice)
		{
			TemplateNavNode root = TemplateNavLayout.FromTemplate(pDevice);
			// A node counts as shown only when selectable and either tabs or backed by a control
			// type.
			List<TemplateNavNode> shown = All(root).Where(n => n.State == TemplateNavNodeState.Selectable && (n.ControlType != null || n.IsTabs)).ToList();
			foreach (TemplateNavNode n in shown)
			{
				// Tab nodes get a TemplatedTabControl, others an instance of their own
				// ControlType.
				Assert.IsType(n.IsTabs ? typeof(TemplatedTabControl) : n.ControlType, n.Control);
			}
			// Panels inside a tab node are skipped here, as in FormGenericDevice. Only top-level
			// panels and panels outside tab nodes are finished directly.
			foreach (TemplateNavNode n in shown.Where(n => n.Parent == null || !n.Parent.IsTabs))
			{
				n.Control.StateManager = _stateManager;
				n.Control.FinishConstruction();
			}
			return shown;
		}

		[Fact]
		public void OltLayoutCreatesItsPanels()
		{
			List<Type> types = ShownPanels(_olt).Select(n => n.ControlType).ToList();
			// The listed panels must all be shown; other shown panels do not fail the test.
			Assert.Subset(new HashSet<Type>(types), new HashSet<Type> { typeof(OltInfoPanel), typeof(AlarmsPanel), typeof(PortConfigPanel), typeof(OltFlowControlParamsPanel), typeof(OltDbaDropDownWeightsPanel), typeof(OltAdvFiltersPanel), typeof(OltIgmpStatsPanel), typeof(OltMdioGpioPanel) });
		}

		[Fact]
		public void OnuLayoutCreatesItsPanels()
		{
			List<Type> types = ShownPanels(_onu).Select(n => n.ControlType).ToList();
			Assert.Subset(new HashSet<Type>(types), new HashSet<Type> { typeof(OnuInfoPanel), typeof(OnuBridgingModePanel), typeof(PortLoopbackPanel), typeof(OnuPortIngressPolicingPanel), typeof(OnuRstpStatusPanel), typeof(OnuLoopbackTestPanel) });
		}

		[Fact]
		public void LinkLayoutCreatesItsPanels()
		{
			List<Type> types = ShownPanels(_link).Select(n => n.ControlType).ToList();
			Assert.Subset(new HashSet<Type>(types), new HashSet<Type> { typeof(LinkInfoPanel), typeof(LinkSlaPanel), typeof(LinkSecurityPanel), typeof(LinkBridgingPanel) });
		}

		// A template of another operation mode, or one a port leaves out (null), is hidden.
		[Fact]
		public void TemplatesNotValidOnTheDeviceAreHidden()
		{
			TemplateNavNode telbezoPorts = TemplateNavLayout.FromOnu(_onu).Children.Single(n => n.ShortName == TemplateNavStrings.GetEntry("OnuTelbezoTop").Name);
			Assert.Equal(TemplateNavNodeState.Hidden, telbezoPorts.State);
			// NotEmpty keeps the Assert.All below from passing on no nodes.
			List<TemplateNavNode> arp = All(TemplateNavLayout.FromOnu(_onu)).Where(n => n.ShortName == TemplateNavStrings.GetEntry("OnuPrtArpRep").Name).ToList();
			Assert.NotEmpty(arp);
			Assert.All(arp, n => Assert.Equal(TemplateNavNodeState.Hidden, n.State));

			// Telbezo mode makes the top node visible but not selectable, with selectable
			// children.
			_onu.Info.Info.TelbezoMode = true;
			TemplateNavNode telbezo = TemplateNavLayout.FromOnu(_onu).Children.Single(n => n.ShortName == TemplateNavStrings.GetEntry("OnuTelbezoTop").Name);
			Assert.Equal(TemplateNavNodeState.NonSelectable, telbezo.State);
			Assert.Contains(telbezo.Children, n => n.State == TemplateNavNodeState.Selectable);
		}
	}
}
