using System;
using System.Collections.Generic;
using System.Reflection;
using PcHostGui.Panels;
using PcHostGui.Panels.Common_Panels;
using PcHostGui.Panels.Link_Panels;
using PcHostGui.Panels.Link_Panels.TELBEZO;
using PcHostGui.Panels.OLT_Panels;
using PcHostGui.Panels.OLT_Panels.TELBEZO;
using PcHostGui.Panels.ONU_Panels;
using PcHostGui.Panels.ONU_Panels.TELBEZO;
using PcHostGui.Templates;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Localization;

namespace PcHostGui
{
	/// <summary>
	/// Describes the navigation tree for one device: the device it was built for and the root-level
	/// nodes. Instances come only from FromTemplate, because the constructor is private.
	/// </summary>
	public class DeviceFormDescriptor
	{
		#region Private Classes

		/// <summary>
		/// Builds the tree with a stack. StartNode pushes a node, and EndNode pops it and attaches
		/// it to the node beneath it, or to the root list when the stack is empty. Every StartNode
		/// that returns true must be balanced by exactly one EndNode, or later nodes nest under the
		/// wrong parent.
		/// </summary>
		class Builder
		{
			/// <summary>
			/// Stands in for the subscriber product code when a link has no associated subscriber
			/// unit. StartNode then skips the subscriber validity check.
			/// </summary>
			const ushort BroadcastProductCode = 65535;

			/// <summary>
			/// Defaults used when the device is none of the three template kinds. The constructor
			/// overwrites them with the real product codes.
			/// </summary>
			ushort _oltProductId = 14113;
			ushort _onuProductId = 14099;
			int _portNumber = 0;
			OperationModes _opMode = OperationModes.Standalone;
			Stack<DeviceFormDescriptorNode> _nodes = new Stack<DeviceFormDescriptorNode>();

			/// <summary>
			/// State of the tab group being collected. Only one group can be open at a time, and a
			/// null name means none is open.
			/// </summary>
			string _currentTabsName = null;
			string _currentTabsHelp = null;
			List<string> _currentTabsControlNames = new List<string>();
			List<TemplatedControl> _currentTabsControls = new List<TemplatedControl>();

			DeviceFormDescriptor _desc;

			/// <summary>
			/// Captures the product codes, port and operating mode that every StartNode and AddTab
			/// call uses to decide whether a page applies.
			/// </summary>
			public Builder (FirstClassDeviceTemplate pDevice)
			{
				_desc = new DeviceFormDescriptor(pDevice);
				_opMode = pDevice.GetOperationMode ();
				// A subscriber unit or a link is filtered against both its own product code and
				// the head-end unit it hangs off. So both codes are read here.
				if (pDevice is OltTemplate) {
					_oltProductId = ((OltTemplate)pDevice).Info.ProductCode;
				} else if (pDevice is OnuTemplate) {
					_onuProductId = ((OnuTemplate)pDevice).Info.Info.ProductCode;
					_oltProductId = ((OnuTemplate)pDevice).Olt.Info.ProductCode;
				} else if (pDevice is LinkTemplate) {
					if (((LinkTemplate)pDevice).Unassociated) {
						_onuProductId = BroadcastProductCode;
					} else {
						_onuProductId = ((LinkTemplate)pDevice).Onu.Info.Info.ProductCode;
					}
					_oltProductId = ((LinkTemplate)pDevice).Olt.Info.ProductCode;
				}
			}

			/// <summary>
			/// The port that port-specific templates are checked against. Loops set it before
			/// adding each port's pages, because templates decide their own applicability with
			/// ValidOnPortNumber.
			/// </summary>
			public int PortNumber
			{
				set
				{
					_portNumber = value;
				}
				get
				{
					return _portNumber;
				}
			}

			/// <summary>
			/// Pushes a node and returns true, or returns false and pushes nothing. With no
			/// template, or with a type that is not a TemplatedControl, it pushes a control-less
			/// grouping node. That node is always pushed and is kept only if it later gains
			/// children.
			/// </summary>
			public bool StartNode (string pName, string pHelp , DeviceTemplate pTemplate, System.Type pControlType)
			{
				DeviceFormDescriptorNode node = null;
				if (pTemplate == null || (pControlType == null) || (!pControlType.IsSubclassOf(typeof(TemplatedControl))))
				{
					node = new DeviceFormDescriptorNode(pName, pHelp, null);
				}
				else if (pTemplate.ValidOnOlt(_oltProductId) && (_onuProductId == BroadcastProductCode || pTemplate.ValidOnOnu (_onuProductId)) && pTemplate.ValidOnPortNumber(_portNumber) && pTemplate.ValidOnOperationMode (_opMode))
				{
					// The control needs a constructor taking exactly the template's runtime type.
					// If there is none, no node is created and the call returns false.
					ConstructorInfo info = pControlType.GetConstructor (new System.Type[] {pTemplate.GetType ()});
					if (info != null)
					{
						TemplatedControl tdc = info.Invoke (new object[] {pTemplate}) as TemplatedControl;

						node = new DeviceFormDescriptorNode(pName, pHelp, tdc);
					}
				}
				if (node == null)
				{
					return false;
				}

				_nodes.Push(node);

				return true;
			}

			/// <summary>
			/// A pure grouping node. It always succeeds, so it must always be paired with EndNode.
			/// </summary>
			public bool StartNode (string pName, string pHelp)
			{
				return StartNode (pName, pHelp, null, null);
			}

			/// <summary>
			/// Adds a leaf page. EndNode runs only if a node was actually pushed, so the stack
			/// stays balanced when the page does not apply.
			/// </summary>
			public void AddNode (string pName, string pHelp , DeviceTemplate pTemplate, System.Type pControlType)
			{
				if (StartNode (pName, pHelp, pTemplate, pControlType))
				{
					EndNode ();
				}
			}

			/// <summary>
			/// Closes the top node. A node with neither children nor a control is discarded here.
			/// This is how a group whose pages all failed validation vanishes from the tree.
			/// </summary>
			public void EndNode ()
			{
				if (_nodes.Count == 0)
				{
					// Reached when EndNode calls outnumber successful StartNode calls.
					throw new ApplicationException ("No node to end");
				}

				DeviceFormDescriptorNode current = _nodes.Pop ();
				if (current.Children.Count > 0 || current.Control != null)
				{
					if (_nodes.Count == 0)
					{
						_desc.Items.Add (current);
					}
					else
					{
						// The parent is popped and pushed back only to reach the top of the stack.
						// The stack depth is unchanged afterwards.
						DeviceFormDescriptorNode parent = _nodes.Pop ();
						parent.Children.Add (current);
						_nodes.Push (parent);
					}
				}
			}

			/// <summary>
			/// Opens a tab group. The group becomes a single node holding one tab control, attached
			/// to whatever node is currently open.
			/// </summary>
			public void StartTabs (string pName, string pHelp)
			{
				if (_currentTabsName != null)
				{
					throw new ApplicationException ("Only one tab control can be active at a time");
				}
				_currentTabsName = pName;
				_currentTabsHelp = pHelp;
			}

			/// <summary>
			/// Collects one tab if its template applies to the current head-end product, subscriber
			/// product and port. Tabs whose template does not apply, or whose control lacks a
			/// matching constructor, are silently left out.
			/// </summary>
			public void AddTab (string pName, DeviceTemplate pTemplate, System.Type pControlType)
			{
				if (_currentTabsName == null)
				{
					throw new ApplicationException ("You must call StartTabs before calling AddTab");
				}
				if (pTemplate != null && pTemplate.ValidOnOlt(_oltProductId) && (_onuProductId == BroadcastProductCode || pTemplate.ValidOnOnu (_onuProductId)) && pTemplate.ValidOnPortNumber (_portNumber))
				{
					ConstructorInfo info = pControlType.GetConstructor (new Type [] {pTemplate.GetType ()});
					if (info != null)
					{
						TemplatedControl tdc = info.Invoke (new object [] {pTemplate}) as TemplatedControl;

						// Names and controls are added together so the two lists stay
						// index-aligned for Populate.
						_currentTabsControlNames.Add (pName);
						_currentTabsControls.Add (tdc);
					}
				}
			}

			/// <summary>
			/// Turns the collected tabs into one leaf node. A group with no surviving tabs produces
			/// no node at all. The tab state is cleared in either case, so a new StartTabs can
			/// follow.
			/// </summary>
			public void EndTabs ()
			{
				if (_currentTabsName == null)
				{
					throw new ApplicationException ("You must call StartTabs before calling EndTabs");
				}
				if (_currentTabsControlNames.Count > 0)
				{
					TemplatedTabControl ttc = new TemplatedTabControl ();
					ttc.Populate (_currentTabsControlNames, _currentTabsControls);
					// Pushing and ending immediately reuses EndNode's attach-to-parent logic for
					// the tab node.
					_nodes.Push (new DeviceFormDescriptorNode (_currentTabsName, _currentTabsHelp, ttc));
					EndNode ();
				}
				_currentTabsName = null;
				_currentTabsHelp = null;
				_currentTabsControlNames.Clear ();
				_currentTabsControls.Clear ();
			}

			public DeviceFormDescriptor GetDescriptor ()
			{
				return _desc;
			}
		}
		#endregion

		#region Private Fields

		private FirstClassDeviceTemplate _device;
		private DeviceFormDescriptorNodeList _items;

		#endregion
		
		#region Public Properties
		
		public FirstClassDeviceTemplate Device { get { return _device; } }
		
		public DeviceFormDescriptorNodeList Items { get { return _items; } }
		
		#endregion
		
		#region Public methods

		/// <summary>
		/// Picks the tree layout by template kind. Any other kind returns null.
		/// </summary>
		public static DeviceFormDescriptor FromTemplate (FirstClassDeviceTemplate pTemplate)
		{
			if (pTemplate is OltTemplate)
			{
				return FromOltTemplate ((OltTemplate)pTemplate);
			}
			else if (pTemplate is OnuTemplate)
			{
				return FromOnuTemplate ((OnuTemplate)pTemplate);
			}
			else if (pTemplate is LinkTemplate)
			{
				return FromLinkTemplate ((LinkTemplate)pTemplate);
			}
			return null;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Head-end layout. Each mode flag adds its own section. When the mode is more than plain
		/// Standalone, the feature pages are wrapped in an extra top node, which is closed at the
		/// end of the same block.
		/// </summary>
		private static DeviceFormDescriptor FromOltTemplate (OltTemplate pOlt)
		{
			Builder builder = new Builder (pOlt);

			// Operating modes are flags, so one device can show both the TELBEZO section and the
			// feature section.
			if ((pOlt.GetOperationMode () & OperationModes.TELBEZO) != 0)
			{
				builder.StartNode (Loc.Str ("strNavOltTelbezoTop"), Loc.Str ("strNavOltTelbezoTopH"));
				builder.AddNode (Loc.Str ("strNavOltTelbezoCfg"), Loc.Str ("strNavOltTelbezoCfg"), pOlt.TelbezoConfig, typeof (OltTelbezoConfigPanel));
				builder.AddNode (Loc.Str ("strNavOltTelbezoAllowedLinks"), Loc.Str ("strNavOltTelbezoAllowedLinksH"), pOlt.TelbezoAllowedLinks, typeof (OltTelbezoAllowedLinksPanel));
				builder.EndNode ();
			}

			if ((pOlt.GetOperationMode () & OperationModes.TEKLIBRE) != 0)
			{
				// In Standalone mode the feature pages sit directly at the root. In any other mode
				// they are grouped under one top node. This check and the one closing the block
				// must stay identical.
				if (pOlt.GetOperationMode () != OperationModes.Standalone)
				{
					builder.StartNode (Loc.Str ("strNavOltBeltaraTop"), Loc.Str ("strNavOltBeltaraTopH"));
				}
				builder.StartNode (Loc.Str ("strNavOltInfo"), Loc.Str ("strNavOltInfoH"));
				builder.AddNode (Loc.Str ("strNavOltInfoCmds"), Loc.Str ("strNavOltInfoCmdsH"), pOlt.Info, typeof (OltInfoPanel));
				builder.AddNode (Loc.Str ("strNavOltLoadInfo"), Loc.Str ("strNavOltLoadInfoH"), pOlt.LoadInfo, typeof (OltLoadInfoPanel));
				builder.EndNode ();
				
				builder.StartTabs (Loc.Str ("strNavOltAlm"), Loc.Str ("strNavOltAlmH"));
				builder.AddTab (Loc.Str ("strNavOltAlmActive"), pOlt, typeof (AlarmsPanel));
				builder.AddTab (Loc.Str ("strNavOltAlmLog"), pOlt, typeof (OltAlarmLogPanel));
				builder.AddTab (Loc.Str ("strNavOltAlmSoak"), pOlt.AlarmSoakTimes, typeof (OltAlarmSoakTimesPanel));
				builder.EndTabs ();

				builder.AddNode (Loc.Str ("strNavOltNetParams"), Loc.Str ("strNavOltNetParamsH"), pOlt.NetworkParams, typeof (OltNetworkParamsPanel));

				builder.StartNode (Loc.Str ("strNavOltDba"), Loc.Str ("strNavOltDbaH"));
				builder.AddNode (Loc.Str ("strNavOltBcastSla"), Loc.Str ("strNavOltBcastSlaH"), pOlt.BroadcastSla, typeof (OltBroadcastSlaPanel));
				builder.AddNode (Loc.Str ("strNavOltAggShp"), Loc.Str ("strNavOltAggShpH"), pOlt.AggregateShaper, typeof (OltAggregateShaperPanel));
				builder.StartTabs (Loc.Str ("strNavOltDbaCfg"), Loc.Str ("strNavOltDbaCfgH"));
				builder.AddTab (Loc.Str ("strNavOltDbaPriRng"), pOlt.DbaConfig.PriorityRange, typeof (OltPriorityRangePanel));
				builder.AddTab (Loc.Str ("strNavOltDbaShpDd"), pOlt.DbaConfig.ShaperWeights, typeof (OltShaperDropDownWeightsPanel));
				builder.AddTab (Loc.Str ("strNavOltDbaDbaDd"), pOlt.DbaConfig.DbaWeights, typeof (OltDbaDropDownWeightsPanel));
				builder.AddTab (Loc.Str ("strNavOltDbaPollRt"), pOlt.DbaConfig.PollingRate, typeof (OltPollingRatePanel));
				builder.EndTabs ();
				builder.EndNode ();

				builder.StartNode (Loc.Str ("strNavOltPrts"), Loc.Str ("strNavOltPrtsH"));
				// Port 0 is treated as the uplink port. It gets a plain configuration page, while
				// the other ports get configuration, flow-control and loopback tabs.
				for (int portNum = 0; portNum < pOlt.Ports.Count; portNum++)
				{
					builder.PortNumber = portNum;
					bool isUpLink = (portNum == 0);
					string name = pOlt.Ports[portNum].NiceName;
					// One group per port. It disappears if none of that port's pages apply.
					builder.StartNode (name, Loc.Str ("strNavOltPrtH2", name));
					if (isUpLink) // UpLink port shouldn't support flow control
					{
						builder.AddNode (Loc.Str ("strNavOltPrtCfg"), Loc.Str ("strNavOltPrtCfgH", name), pOlt.Ports[portNum].Config, typeof (PortConfigPanel));
					}
					else
					{
						builder.StartTabs (Loc.Str ("strNavOltPrtCfg"), Loc.Str ("strNavOltPrtCfgH", name));
						builder.AddTab (Loc.Str ("strNavOltPrtCfgCfg"), pOlt.Ports[portNum].Config, typeof (PortConfigPanel));
						builder.AddTab (Loc.Str ("strNavOltPrtCfgFlow"), pOlt.FlowControlParams, typeof (OltFlowControlParamsPanel));
						builder.AddTab (Loc.Str ("strNavOltPrtCfgLpbk"), pOlt.Ports[portNum], typeof (PortLoopbackPanel));
						builder.EndTabs ();
					}

					builder.StartTabs (Loc.Str ("strNavOltPrtStats"), Loc.Str ("strNavOltPrtStatsH", name));
#if OTHER_VERSION
					builder.AddTab (Loc.Str ("strUpstream"), pOlt.Ports[portNum].StatsAlarmThresholdsUp, typeof (GenericStatsPanel));
					builder.AddTab (Loc.Str ("strDownstream"), pOlt.Ports[portNum].StatsAlarmThresholdsDown, typeof (GenericStatsPanel));
#endif
					builder.EndTabs ();

					builder.EndNode ();
				}
				builder.EndNode ();

				builder.StartNode(Loc.Str ("strNavOltTrfcMgmt"), Loc.Str ("strNavOltTrfcMgmtH"));

				// This node carries its own page and also acts as the parent of the advanced
				// bridging tabs that follow before its EndNode.
				builder.StartNode (Loc.Str ("strNavOltBrdgMode"), Loc.Str ("strNavOltBrdgModeH"), pOlt, typeof (OltBridgingPanel));
				
				builder.StartTabs (Loc.Str ("strNavOltAdvBrdgModeCfg"), Loc.Str ("strNavOltAdvBrdgModeCfgH"));
				builder.AddTab (Loc.Str ("strGeneral"), pOlt.BridgingParams, typeof (OltBridgingConfigPanel));
				builder.AddTab (Loc.Str ("strNavOltTosCosMapping"), pOlt.PriCopyMapping, typeof (OltPriCopyMappingPanel));
				builder.EndTabs ();
				builder.EndNode ();

				builder.AddNode (Loc.Str ("strNavOltFiltering"), Loc.Str ("strNavOltFilteringH"), pOlt.AdvFilters, typeof (OltAdvFiltersPanel));

				builder.AddNode (Loc.Str ("strNavOltL3Cfg"), Loc.Str ("strNavOltL3CfgH"), pOlt.L3Config, typeof (OltL3ConfigPanel));
				builder.AddNode (Loc.Str ("strNavOltL3Ents"), Loc.Str ("strNavOltL3EntsH"), pOlt.L3Entries, typeof (OltL3EntriesPanel));
				builder.AddNode (Loc.Str ("strNavOltL2Ents"), Loc.Str ("strNavOltL2EntsH"), pOlt.L2Entries, typeof (OltL2EntriesPanel));
				builder.AddNode (Loc.Str ("strNavOltViewCopiedFrms"), Loc.Str ("strNavOltViewCopiedFrmsH"), pOlt, typeof (OltHostCopyFrameViewPanel));

				builder.EndNode ();

				builder.StartNode (Loc.Str ("strNavOltIgmp"), Loc.Str ("strNavOltIgmpH"));
				builder.AddNode (Loc.Str ("strNavOltIgmpProxyCfg"), Loc.Str ("strNavOltIgmpProxyCfgH"), pOlt.IgmpProxyConfig, typeof (OltIgmpProxyPanel));

				builder.StartTabs (Loc.Str ("strNavOltIgmpVlan"), Loc.Str ("strNavOltIgmpVlanH"));
				builder.AddTab (Loc.Str ("strNavOltIgmpVlanCfg"), pOlt.IgmpVlans, typeof (OltIgmpVlanPanel));
				builder.AddTab (Loc.Str ("strNavOltIgmpVlanChBw"), pOlt.IgmpVlanChannelBws, typeof (OltIgmpVlanChannelBwPanel));
				builder.AddTab (Loc.Str ("strNavOltIgmpVlanCac"), pOlt.IgmpCacStatus, typeof (OltIgmpCacStatusPanel));
				builder.EndTabs ();

				builder.AddNode (Loc.Str ("strNavOltIgmpGrps"), Loc.Str ("strNavOltIgmpGrpsH"), pOlt.IgmpGroups, typeof (OltIgmpGroupsPanel));
				builder.AddNode (Loc.Str ("strNavOltIgmpStats"), Loc.Str ("strNavOltIgmpStatsH"), pOlt.IgmpStats, typeof (OltIgmpStatsPanel));
				
				builder.StartTabs (Loc.Str ("strNavOltIgmpFrmCpy"), Loc.Str ("strNavOltIgmpFrmCpyH"));
				builder.AddTab (Loc.Str ("strNavOltIgmpFrmCpySetup"), pOlt.FrameCopy, typeof (OltIgmpFrameCopyPanel));
				builder.AddTab (Loc.Str ("strNavOltIgmpFrmCpyStats"), pOlt.FrameCopyStats, typeof (OltIgmpFrameCopyStatsPanel));
				builder.AddTab (Loc.Str ("strNavOltIgmpFrmCpyView"), pOlt, typeof (OltIgmpFrameCopyViewPanel));
				builder.EndTabs ();

				builder.EndNode ();

				builder.AddNode (Loc.Str ("strNavOltMdioGpio"), Loc.Str ("strNavOltMdioGpioH"), pOlt, typeof (OltMdioGpioPanel));
				builder.AddNode (Loc.Str ("strNavOltReg"), Loc.Str ("strNavOltRegH"), pOlt, typeof (OltRegisterPanel));

				builder.StartNode (Loc.Str ("strNavOltPppoe"), Loc.Str ("strNavOltPppoeH"));

				builder.AddNode (Loc.Str ("strNavOltPppoeParams"), Loc.Str ("strNavOltPppoeParamsH"), pOlt.PppoeParams, typeof (OltPppoeParamsPanel));
				builder.AddNode (Loc.Str ("strNavOltPppoeEntries"), Loc.Str ("strNavOltPppoeEntriesH"), pOlt.PppoeEntries, typeof (OltPppoeEntriesPanel));

				builder.EndNode ();

				// Closes the top node opened at the start of this block in non-Standalone mode.
				if (pOlt.GetOperationMode () != OperationModes.Standalone)
				{
					builder.EndNode ();
				}
			}

			return builder.GetDescriptor ();
		}

		/// <summary>
		/// Subscriber unit layout. Unknown, TELBEZO and feature sections are each added when their mode
		/// flag is set.
		/// </summary>
		private static DeviceFormDescriptor FromOnuTemplate (OnuTemplate pOnu)
		{
			Builder builder = new Builder (pOnu);
			if ((pOnu.GetOperationMode () & OperationModes.Unknown) != 0)
			{
				builder.StartNode (Loc.Str ("strNavOnuUnknownTop"), Loc.Str ("strNavOnuUnknownTopH"));
				builder.AddNode (Loc.Str ("strNavOnuInfo"), Loc.Str ("strNavOnuInfoH"), pOnu.Info, typeof (OnuInfoPanel));
				builder.EndNode ();
			}

			if ((pOnu.GetOperationMode () & OperationModes.TELBEZO) != 0)
			{
				builder.StartNode (Loc.Str ("strNavOnuTelbezoTop"), Loc.Str ("strNavOnuTelbezoTopH"));
				builder.AddNode (Loc.Str ("strNavOnuTelbezoSerNum"), Loc.Str ("strNavOnuTelbezoSerNumH"), pOnu.TelbezoSerialNumber, typeof (OnuTelbezoSerialNumberPanel));
				builder.AddNode (Loc.Str ("strNavOnuTelbezoFwVer"), Loc.Str ("strNavOnuTelbezoFwVerH"), pOnu.TelbezoFirmwareVersion, typeof (OnuTelbezoFirmwareVersionPanel));
				builder.AddNode (Loc.Str ("strNavOnuTelbezoChipsetId"), Loc.Str ("strNavOnuTelbezoChipsetIdH"), pOnu.TelbezoChipsetId, typeof (OnuTelbezoChipsetIdPanel));
				builder.AddNode (Loc.Str ("strNavOnuTelbezoCaps"), Loc.Str ("strNavOnuTelbezoCapsH"), pOnu.TelbezoCapabilities, typeof (OnuTelbezoCapabilitiesPanel));
				builder.AddNode (Loc.Str ("strNavOnuTelbezoFec"), Loc.Str ("strNavOnuTelbezoFecH"), pOnu.TelbezoFecMode, typeof (OnuTelbezoFecModePanel));
				builder.AddNode (Loc.Str ("strNavOnuTelbezoMcastSwitchMode"), Loc.Str ("strNavOnuTelbezoMcastSwitchModeH"), pOnu.TelbezoMulticastSwitchingMode, typeof (OnuTelbezoMulticastSwitchingModePanel));

				// The TELBEZO port pages are nested under a ports group inside the TELBEZO top node. That
				// is why two EndNode calls follow the loop.
				builder.StartNode(Loc.Str ("strNavOnuPrts"), Loc.Str ("strNavOnuPrtsH"));
				for (int portNum = 0; portNum < pOnu.Ports.Count; portNum++)
				{
					builder.PortNumber = portNum;
					string name = pOnu.Ports[portNum].NiceName;
					builder.StartNode(name, Loc.Str ("strNavOnuPrtH2", name));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoEthPortStatus"), Loc.Str ("strNavOnuTelbezoEthPortStatusH"), pOnu.Ports[portNum].TelbezoEthernetPortStatus, typeof (OnuTelbezoEthernetPortStatusPanel));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoEthPortPolicing"), Loc.Str ("strNavOnuTelbezoEthPortPolicingH"), pOnu.Ports[portNum].TelbezoEthernetPortPolicing, typeof (OnuTelbezoEthernetPortPolicingPanel));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoPortVlan"), Loc.Str ("strNavOnuTelbezoPortVlanH"), pOnu.Ports[portNum].TelbezoPortVlan, typeof (OnuTelbezoPortVlanPanel));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoPortClasif"), Loc.Str ("strNavOnuTelbezoPortClasifH"), pOnu.Ports[portNum].TelbezoClassification, typeof (OnuTelbezoClassificationPanel));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoPortMcastCfg"), Loc.Str ("strNavOnuTelbezoPortMcastCfgH"), pOnu.Ports[portNum].TelbezoMulticastConfig, typeof (OnuTelbezoPortMulticastConfigPanel));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoPortMcastVlns"), Loc.Str ("strNavOnuTelbezoPortMcastVlnsH"), pOnu.Ports[portNum].TelbezoMulticastVlans, typeof (OnuTelbezoPortMulticastVlansPanel));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoPortMcastGrps"), Loc.Str ("strNavOnuTelbezoPortMcastGrpsH"), pOnu.Ports[portNum].TelbezoMulticastGroups, typeof (OnuTelbezoPortMulticastGroupsPanel));
					builder.AddNode (Loc.Str ("strNavOnuTelbezoPortGrpsMax"), Loc.Str ("strNavOnuTelbezoPortGrpsMaxH"), pOnu.Ports[portNum].TelbezoGroupMax, typeof (OnuTelbezoPortGroupMaxPanel));
					builder.EndNode ();
				}
				builder.EndNode ();
				builder.EndNode ();
			}

			if ((pOnu.GetOperationMode () & OperationModes.TEKLIBRE) != 0)
			{
				if (pOnu.GetOperationMode () != OperationModes.Standalone)
				{
					builder.StartNode (Loc.Str ("strNavOnuBeltaraTop"), Loc.Str ("strNavOnuBeltaraTopH"));
				}
				builder.StartNode (Loc.Str ("strNavOnuInfo"), Loc.Str ("strNavOnuInfoH"));
				builder.AddNode (Loc.Str ("strNavOnuInfoCmds"), Loc.Str ("strNavOnuInfoCmdsH"), pOnu.Info, typeof (OnuInfoPanel));
				builder.AddNode (Loc.Str ("strNavOnuLoadInfo"), Loc.Str ("strNavOnuLoadInfoH"), pOnu.LoadInfo, typeof (OnuLoadInfoPanel));
				builder.EndNode ();

				builder.AddNode (Loc.Str ("strNavOnuAlm"), Loc.Str ("strNavOnuAlmH"), pOnu, typeof(AlarmsPanel));

				builder.StartNode(Loc.Str ("strNavOnuPrts"), Loc.Str ("strNavOnuPrtsH"));
				for (int portNum = 0; portNum < pOnu.Ports.Count; portNum++)
				{
					builder.PortNumber = portNum;
					// On a subscriber unit, port 0 is also treated as the uplink. It gets no
					// configuration tabs and no downstream queue statistics tab.
					bool isUpLink = (portNum == 0);
					string name = pOnu.Ports[portNum].NiceName;
					builder.StartNode(name, Loc.Str ("strNavOnuPrtH2", name));
					if (!isUpLink)
					{
						builder.StartTabs (Loc.Str ("strNavOnuPrtCfg"), Loc.Str ("strNavOnuPrtCfgH", name));
						builder.AddTab (Loc.Str ("strNavOnuPrtCfgCfg"), pOnu.Ports[portNum].Config, typeof (PortConfigPanel));
						builder.AddTab (Loc.Str ("strNavOnuPrtCfgAutoNegoCaps"), pOnu.Ports[portNum].AutoNegoCaps, typeof (OnuPortAutoNegoCapsPanel));
						builder.AddTab (Loc.Str ("strNavOnuPrtCfgLpbk"), pOnu.Ports[portNum], typeof (PortLoopbackPanel));
						builder.EndTabs ();
					}

					builder.StartTabs (Loc.Str ("strNavOnuPrtStats"), Loc.Str ("strNavOnuPrtStatsH", name));
					// The tab title is a formatted string built from the localized direction word.
#if OTHER_VERSION
					builder.AddTab (Loc.Str ("strNavOnuPrtStatsDir", Loc.Str ("strUpstream")), pOnu.Ports[portNum].StatsAlarmThresholdsUp, typeof (GenericStatsPanel));
					builder.AddTab (Loc.Str ("strNavOnuPrtStatsDir", Loc.Str ("strDownstream")), pOnu.Ports[portNum].StatsAlarmThresholdsDown, typeof (GenericStatsPanel));
#endif
					if (!isUpLink)
					{
						builder.AddTab (Loc.Str ("strNavOnuPrtStatsQ"), pOnu.Ports[portNum], typeof (FifoStatsPanelOnuPortDownstream));
					}
					builder.EndTabs ();

					builder.AddNode (Loc.Str ("strNavOnuPrtBrdgMode"), Loc.Str ("strNavOnuPrtBrdgModeH"), pOnu.Ports[portNum].BridgingConfig, typeof (OnuBridgingModePanel));
					builder.AddNode (Loc.Str ("strNavOnuPrtDynEnts"), Loc.Str ("strNavOnuPrtDynEntsH"), pOnu.Ports[portNum].DynamicEntries, typeof (OnuDynamicEntriesPanel));
					builder.AddNode (Loc.Str ("strNavOnuPrt8021Cos"), Loc.Str ("strNavOnuPrt8021CosH"), pOnu.Ports[portNum].CosTranslation, typeof (Onu8021pCosPanel));
					builder.AddNode (Loc.Str ("strNavOnuPrtEnqMap"), Loc.Str ("strNavOnuPrtEnqMapH"), pOnu.Ports[portNum].FrameEnqueuingMap, typeof (OnuFrameEnqueuingMapPanel));

					builder.StartTabs (Loc.Str ("strNavOnuPrtFrmFrwrd"), Loc.Str ("strNavOnuPrtFrmFrwrdH"));
					builder.AddTab (Loc.Str ("strNavOnuPrtArpRep"), pOnu.Ports[portNum].ArpReplication, typeof (FrameForwardingPanel));
					builder.AddTab (Loc.Str ("strNavOnuPrtLacpPt"), pOnu.Ports[portNum].LacpPassThrough, typeof (FrameForwardingPanel));
					builder.EndTabs ();

					builder.EndNode ();
				}
				builder.EndNode ();

				builder.AddNode (Loc.Str ("strNavOnuBrdgCfg"), Loc.Str ("strNavOnuBrdgCfgH"), pOnu.BridgingConfig, typeof (OnuBridgingConfigPanel));

				builder.StartNode (Loc.Str ("strNavOnuRateCtrl"), Loc.Str ("strNavOnuRateCtrlH"));
				// Egress shaping and ingress policing pages cover all ports through the device
				// template. Port 0 is checked only as a representative, and only when at least one
				// port exists.
				if (pOnu.Ports.Count > 0)
				{
					if (pOnu.Ports[0].EgressShaping != null && pOnu.Ports[0].EgressShaping.ValidOn (pOnu))
					{
#if OTHER_VERSION
						builder.AddNode (Loc.Str ("strNavOnuEgressShp"), Loc.Str ("strNavOnuEgressShpH"), pOnu, typeof (OnuPortEgressShapingPanel));
#endif
					}
					if (pOnu.Ports[0].IngressPolicing != null && pOnu.Ports[0].IngressPolicing.ValidOn (pOnu))
					{
						builder.AddNode (Loc.Str ("strNavOnuIngressPol"), Loc.Str ("strNavOnuIngressPolH"), pOnu, typeof (OnuPortIngressPolicingPanel));
					}
				}
				builder.EndNode ();

				builder.StartNode (Loc.Str ("strNavOnuClsf"), Loc.Str ("strNavOnuClsfH"));
				builder.AddNode (Loc.Str ("strNavOnuFlds"), Loc.Str ("strNavOnuFldsH"), pOnu.Fields, typeof (OnuFieldsPanel));
				builder.AddNode (Loc.Str ("strNavOnuQCfg"), Loc.Str ("strNavOnuQCfgH"), pOnu.QueueConfig, typeof (OnuQueueConfigPanel));
#if OTHER_VERSION
				builder.AddNode (Loc.Str ("strNavOnuRules"), Loc.Str ("strNavOnuRulesH"), pOnu.Rules, typeof (OnuRulesPanel));
#endif
				builder.EndNode ();

				builder.StartNode (Loc.Str ("strNavOnuIgmp"), Loc.Str ("strNavOnuIgmpH"));

				builder.AddNode (Loc.Str ("strNavOnuIgmpParams"), Loc.Str ("strNavOnuIgmpParamsH"), pOnu.IgmpSnoopingParams, typeof (OnuIgmpSnoopingParamsPanel));
				builder.AddNode (Loc.Str ("strNavOnuIgmpGrps"), Loc.Str ("strNavOnuIgmpGrpsH"), pOnu.IgmpGroups, typeof (OnuIgmpGroupsPanel));
				builder.AddNode (Loc.Str ("strNavOnuIgmpVlan"), Loc.Str ("strNavOnuIgmpVlanH"), pOnu.IgmpVlan, typeof (OnuIgmpVlanPanel));
				builder.EndNode ();

#if OTHER_VERSION
				builder.AddNode (Loc.Str ("strNavOnuPrtVlan"), Loc.Str ("strNavOnuPrtVlanH"), pOnu.PortVlan, typeof (OnuPortVlanPanel));
#endif
				builder.AddNode (Loc.Str ("strNavOnuNetParams"), Loc.Str ("strNavOnuNetParamsH"), pOnu.NetworkParams, typeof (OnuNetworkParamsPanel));

				// Units of this class get RSTP pages. Other units get loop-detect pages, whose
				// status page reuses the RSTP status template and panel.
				if (pOnu.Info.Info.Is3713Plus)
				{
					builder.StartNode (Loc.Str ("strNavOnuRstp"), Loc.Str ("strNavOnuRstpH"));
					builder.AddNode (Loc.Str ("strNavOnuRstpCfg"), Loc.Str ("strNavOnuRstpCfgH"), pOnu.RstpConfig, typeof (OnuRstpConfigPanel));
					builder.AddNode (Loc.Str ("strNavOnuRstpStatus"), Loc.Str ("strNavOnuRstpStatusH"), pOnu.RstpStatus, typeof (OnuRstpStatusPanel));
					builder.EndNode ();
				}
				else
				{
					builder.StartNode (Loc.Str ("strNavOnuLoopDetect"), Loc.Str ("strNavOnuLoopDetectH"));
					builder.AddNode (Loc.Str ("strNavOnuLoopDetectCfg"), Loc.Str ("strNavOnuLoopDetectCfgH"), pOnu.LoopDetectConfig, typeof (OnuLoopDetectConfigPanel));
					builder.AddNode (Loc.Str ("strNavOnuLoopDetectStatus"), Loc.Str ("strNavOnuLoopDetectStatusH"), pOnu.RstpStatus, typeof (OnuRstpStatusPanel));
					builder.EndNode ();
				}

				builder.StartTabs (Loc.Str ("strNavOnuLowLvl"), Loc.Str ("strNavOnuLowLvlH"));
				builder.AddTab (Loc.Str ("strNavOnuUsrTrfc"), pOnu, typeof(OnuUserTrafficPanel));
				builder.AddTab (Loc.Str ("strNavOnuGpio"), pOnu.GpioMode, typeof(OnuGpioPanel));
				builder.AddTab (Loc.Str ("strNavOnuMdio"), pOnu, typeof(OnuMdioPanel));
				builder.AddTab (Loc.Str ("strNavOnuI2C"), pOnu, typeof(OnuI2CPanel));
#if OTHER_VERSION
				builder.AddTab (Loc.Str ("strNavOnuTxOamPdu"), pOnu, typeof(OnuTxOamPduPanel));
#endif
				builder.AddTab (Loc.Str ("strNavOnuNvsScratch"), pOnu.NvsScratchpad, typeof(OnuNvsScratchpadPanel));
				builder.EndTabs ();

				builder.AddNode (Loc.Str ("strNavOnuLpbk"), Loc.Str ("strNavOnuLpbkH"), pOnu, typeof (OnuLoopbackTestPanel));

				if (pOnu.GetOperationMode () != OperationModes.Standalone)
				{
					builder.EndNode ();
				}
			}
			return builder.GetDescriptor ();
		}

		/// <summary>
		/// Link layout. A link with no associated subscriber unit is still filtered by the head-end
		/// product only, through the broadcast product code set in the Builder.
		/// </summary>
		private static DeviceFormDescriptor FromLinkTemplate (LinkTemplate pLink)
		{
			Builder builder = new Builder (pLink);

			if ((pLink.GetOperationMode () & OperationModes.Unknown) != 0)
			{
				builder.StartNode (Loc.Str ("strNavLnkUnknownTop"), Loc.Str ("strNavLnkUnknownTopH"));
				builder.AddNode (Loc.Str ("strNavLnkInfo"), Loc.Str ("strNavLnkInfoH"), pLink.Info, typeof (LinkInfoPanel));
				// These SLA pages appear under the Unknown and TELBEZO sections only when the feature
				// section is absent. The feature section adds its own SLA group, which includes
				// multicast.
				if ((pLink.GetOperationMode () & OperationModes.TEKLIBRE) == 0)
				{
					builder.StartNode (Loc.Str ("strNavLnkSla"), Loc.Str ("strNavLnkSlaH"));
					builder.AddNode (Loc.Str ("strNavLnkSlaUp"), Loc.Str ("strNavLnkSlaUpH"), pLink.SlaUp, typeof (LinkSlaPanel));
					builder.AddNode (Loc.Str ("strNavLnkSlaDn"), Loc.Str ("strNavLnkSlaDnH"), pLink.SlaDown, typeof (LinkSlaPanel));
					builder.EndNode ();
				}
				builder.EndNode ();
			}

			if ((pLink.GetOperationMode () & OperationModes.TELBEZO) != 0)
			{
				builder.StartNode (Loc.Str ("strNavLnkTelbezoTop"), Loc.Str ("strNavLnkTelbezoTopH"));
				builder.AddNode (Loc.Str ("strNavLnkTelbezoKeyEx"), Loc.Str ("strNavLnkTelbezoKeyExH"), pLink.TelbezoExchangeTimer, typeof (LinkTelbezoKeyExchangePanel));
				builder.AddNode (Loc.Str ("strNavLnkTelbezoDba"), Loc.Str ("strNavLnkTelbezoDbaH"), pLink.TelbezoDba, typeof (LinkTelbezoDbaPanel));
				if ((pLink.GetOperationMode () & OperationModes.TEKLIBRE) == 0)
				{
					builder.StartNode (Loc.Str ("strNavLnkSla"), Loc.Str ("strNavLnkSlaH"));
					builder.AddNode (Loc.Str ("strNavLnkSlaUp"), Loc.Str ("strNavLnkSlaUpH"), pLink.SlaUp, typeof (LinkSlaPanel));
					builder.AddNode (Loc.Str ("strNavLnkSlaDn"), Loc.Str ("strNavLnkSlaDnH"), pLink.SlaDown, typeof (LinkSlaPanel));
					builder.AddNode (Loc.Str ("strNavLnkSlaMc"), Loc.Str ("strNavLnkSlaMcH"), pLink.SlaMulticast, typeof (LinkSlaPanel));
					builder.EndNode ();
				}
				builder.EndNode ();
			}

			if ((pLink.GetOperationMode () & OperationModes.TEKLIBRE) != 0)
			{
				// Same wrapping rule as the other layouts: a top node in any mode other than
				// Standalone, closed by the matching check at the end of this block.
				if (pLink.GetOperationMode () != OperationModes.Standalone)
				{
					builder.StartNode (Loc.Str ("strNavLnkBeltaraTop"), Loc.Str ("strNavLnkBeltaraTopH"));
				}
				builder.AddNode (Loc.Str ("strNavLnkInfo"), Loc.Str ("strNavLnkInfoH"), pLink.Info, typeof (LinkInfoPanel));
				builder.AddNode (Loc.Str ("strNavLnkAlm"), Loc.Str ("strNavLnkAlmH"), pLink, typeof(AlarmsPanel));

				builder.StartNode (Loc.Str ("strNavLnkSla"), Loc.Str ("strNavLnkSlaH"));
				builder.AddNode (Loc.Str ("strNavLnkSlaUp"), Loc.Str ("strNavLnkSlaUpH"), pLink.SlaUp, typeof (LinkSlaPanel));
				builder.AddNode (Loc.Str ("strNavLnkSlaDn"), Loc.Str ("strNavLnkSlaDnH"), pLink.SlaDown, typeof (LinkSlaPanel));
				builder.AddNode (Loc.Str ("strNavLnkSlaMc"), Loc.Str ("strNavLnkSlaMcH"), pLink.SlaMulticast, typeof (LinkSlaPanel));
				builder.EndNode ();

				builder.AddNode (Loc.Str ("strNavLnkBrdgParam"), Loc.Str ("strNavLnkBrdgParamH"), pLink.BridgingMode, typeof (LinkBridgingPanel));

				builder.StartNode (Loc.Str ("strNavLnkStats"), Loc.Str ("strNavLnkStatsH"));

				builder.StartTabs (Loc.Str ("strNavLnkStatsOlt"), Loc.Str ("strNavLnkStatsOltH"));
#if OTHER_VERSION
				builder.AddTab (Loc.Str ("strUpstream"), pLink.StatsThresholdsOltUp, typeof (GenericStatsPanel));
				builder.AddTab (Loc.Str ("strDownstream"), pLink.StatsThresholdsOltDown, typeof (GenericStatsPanel));
#endif
				builder.EndTabs ();

				builder.StartTabs (Loc.Str ("strNavLnkStatsOnu"), Loc.Str ("strNavLnkStatsOnuH"));
#if OTHER_VERSION
				builder.AddTab (Loc.Str ("strUpstream"), pLink.StatsThresholdsOnuUp, typeof (GenericStatsPanel));
				builder.AddTab (Loc.Str ("strDownstream"), pLink.StatsThresholdsOnuDown, typeof (GenericStatsPanel));
#endif
				builder.EndTabs ();

				builder.StartTabs (Loc.Str ("strNavLnkStatsQ"), Loc.Str ("strNavLnkStatsQH"));
				builder.AddTab (Loc.Str ("strUpstream"), pLink, typeof (FifoStatsPanelOnuLinkUpstream));
				builder.AddTab (Loc.Str ("strDownstream"), pLink, typeof (FifoStatsPanelOnuLinkDownstream));
				builder.EndTabs ();

				builder.AddNode (Loc.Str ("strNavLnkStatsMpcp"), Loc.Str ("strNavLnkStatsMpcpH"), pLink, typeof (LinkMpcpStatsPanel));
				builder.EndNode ();

				builder.AddNode (Loc.Str ("strNavLnkSecurity"), Loc.Str ("strNavLnkSecurityH"), pLink.Security, typeof (LinkSecurityPanel));

				builder.StartNode (Loc.Str ("strNavLnkTrfcMgmt"), Loc.Str ("strNavLnkTrfcMgmtH"));
				builder.AddNode (Loc.Str ("strNavLnkTrfcDhcp"), Loc.Str ("strNavLnkTrfcDhcpH"), pLink.Dhcp, typeof (LinkDhcpPanel));
				builder.AddNode (Loc.Str ("strNavLnkTrfcL3DynEnts"), Loc.Str ("strNavLnkTrfcL3DynEntsH"), pLink.DynamicEntries, typeof (LinkL3EntriesPanel));
				builder.AddNode (Loc.Str ("strNavLnkTrfcL3StaEnts"), Loc.Str ("strNavLnkTrfcL3StaEntsH"), pLink.StaticEntries, typeof (LinkL3EntriesPanel));
				builder.EndNode ();

				builder.AddNode (Loc.Str ("strNavLnkLacpPt"), Loc.Str ("strNavLnkLacpPtH"), pLink.LacpPassthrough, typeof (FrameForwardingPanel));
				
				if (pLink.GetOperationMode () != OperationModes.Standalone)
				{
					builder.EndNode ();
				}
			}

			return builder.GetDescriptor ();
		}

		/// <summary>
		/// Starts with an empty root list. Builder fills it through Items as top-level nodes are
		/// ended.
		/// </summary>
		private DeviceFormDescriptor (FirstClassDeviceTemplate pDevice)
		{
			_device = pDevice;
			_items = new DeviceFormDescriptorNodeList (null);
		}

		#endregion
	}
}
