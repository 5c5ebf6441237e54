using System;
using System.Collections.Generic;
using System.Reflection;

using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;


namespace PcHostGui.Templates.OLT_Templates
{
	public partial class OltTemplate : PhysicalDeviceTemplate
	{
		#region Actual template
		OltTemplate.States _state;
		TemplateConnection _comm;

		private TemplateList _onus;
		public TemplateList Onus { get { return _onus; } }

		private TemplateList _unassociatedLinks;
		public TemplateList UnassociatedLinks { get { return _unassociatedLinks; } }

		#region Init code

		public readonly OltFunctionsTemplate Functions;
		public readonly OltEnabledTemplate Enabled;
		public readonly OltInfoTemplate Info;
		public readonly OltLoadInfoTemplate LoadInfo;
		public readonly OltLinksProvTemplate LinksProv;
		public readonly OltAlarmSoakTimesTemplate AlarmSoakTimes;
		public readonly OltNetworkParamsTemplate NetworkParams;
		public readonly OltBroadcastSlaTemplate BroadcastSla;
		public readonly OltBroadcastSlaTempalteTokensTemplate BroadcastSlaTokens;
		public readonly OltAggregateShaperTemplate AggregateShaper;
		public readonly OltDbaConfigTemplate DbaConfig;
		public readonly OltFlowControlParamsTemplate FlowControlParams;

		public readonly OltL3ConfigTemplate L3Config;
		public readonly OltL3EntriesTemplate L3Entries;
		public readonly OltL2EntriesTemplate L2Entries;
		public readonly OltBridgingParamsTemplate BridgingParams;
		public readonly OltPriCopyMappingTemplate PriCopyMapping;

		public readonly OltIgmpProxyTemplate IgmpProxyConfig;
		public readonly OltIgmpVlanTemplate IgmpVlans;
		public readonly OltIgmpVlanChannelBwTemplate IgmpVlanChannelBws;
		public readonly OltIgmpCacStatusTemplate IgmpCacStatus;
		public readonly OltIgmpGroupsTemplate IgmpGroups;
		public readonly OltIgmpFifoBandwithTemplate IgmpFifoBandwidths;
		public readonly OltIgmpStatsTemplate IgmpStats;
		public readonly OltIgmpFrameCopyTemplate FrameCopy;
		public readonly OltIgmpFrameCopyStatsTemplate FrameCopyStats;

		public readonly OltNvsEnabledTemplate NvsEnabled;

		public readonly OltPppoeParamsTemplate PppoeParams;
		public readonly OltPppoeEntriesTemplate PppoeEntries;

		public readonly OltOverallFiltersTemplate AdvFilters;

		public readonly OLT_Templates.TELBEZO.OltTelbezoConfigTemplate TelbezoConfig;
		public readonly OLT_Templates.TELBEZO.OltTelbezoAllowedLinksTemplate TelbezoAllowedLinks;
		#endregion

		public event EventHandler PortsCreated;

		#endregion

		#region Template implementation

		public override OltTemplate Olt
		{
			get { return this; }
		}

		public override Utilities.MacAddress Mac
		{
			get
			{
				// While Info is missing or unsynced the MAC is reported as null rather than a
				// stale value.
				if(Info == null || Info.Dirty)
					return null;
				else
					return Info.Mac;
			}
		}

		/// <summary>
		/// Only use this for the initial creation of the OLT.  Allows the Communicator to set the comm for the OLT before it is listed as Discovered
		/// </summary>
		public void SetComm(TemplateConnection pComm)
		{
			this._comm = pComm;
		}

		public OltTemplate.States State
		{
			get { return this._state; }
			set { this._state = value; }
		}

		public override FirstClassDeviceTemplate FirstClassDevice
		{
			get { return this; }
		}

		public List<OnuTemplate> GetAllOnus()
		{
			List<OnuTemplate> outList = new List<OnuTemplate>();
			// Returns a copy, so callers can change the list without touching the template tree.
			foreach(OnuTemplate onu in this.Onus)
				outList.Add(onu);
			return outList;
		}

		/// <summary>
		/// Unassociated links come first, then each terminal's links in terminal order.
		/// </summary>
		public List<LinkTemplate> GetAllLinks()
		{
			List<LinkTemplate> outList = new List<LinkTemplate>();
			foreach(LinkTemplate link in this.UnassociatedLinks)
				outList.Add(link);
			foreach(OnuTemplate onu in this.Onus)
				foreach(LinkTemplate link in onu.Links)
					outList.Add(link);
			return outList;
		}

		public override OperationModes GetOperationMode()
		{
			OperationModes outModes = OperationModes.Ixnedex;

			// The forced setting adds TELBEZO mode without checking the product code.
			if(TemplateSettings.ForceTelbezoModeOlt)
				outModes |= OperationModes.Telbezo;
			else
			{
				OltSettingsAttribute myAttrs = new OltSettingsAttribute(OltProductIds.TK21C2);
				// TELBEZO mode is allowed only for product codes accepted by the TK21C2 attribute;
				// this reads Info, so Info must be set.
				if(myAttrs.IsOltIdAllowed(this.Info.ProductCode))
					outModes |= OperationModes.Telbezo;
			}

			return outModes;
		}

		#endregion

		#region Port stuff

		private List<OltPortTemplate> _ports = new List<OltPortTemplate>();
		public List<OltPortTemplate> Ports { get { return _ports; } }

		#endregion

		#region Constructor
		public OltTemplate() : base("OLT", null)
		{
			this._state = OltTemplate.States.Discovering;
			this._comm = null;
			this._onus = new TemplateList();
			this._unassociatedLinks = new TemplateList();

			#region Automatic class registration

			//For each field in this class
			FieldInfo[] myFields = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
			for(int i = 0; i < myFields.Length; i ++)
			{
				FieldInfo aField = myFields[i];

				//If the value isn't changeable
				if(aField.IsInitOnly)
				{
					//If it has a OltSettings attribute
					object[] customAttrs = aField.FieldType.GetCustomAttributes(typeof(OltSettingsAttribute), true);
					if(customAttrs.Length > 0)
					{
						//Create an instance of it
						OltSettingsAttribute aAttribute = (OltSettingsAttribute)customAttrs[0];
						ConstructorInfo myCtor = aField.FieldType.GetConstructor(new Type[]{typeof(OltTemplate)});
						// Types lacking that constructor are skipped silently and their field
						// stays null.
						if(myCtor != null)
						{
							object toSave = myCtor.Invoke(new object[]{this});
							aField.SetValue(this, toSave);
							this.Children.Add((Template)aField.GetValue(this));
						}
					}
				}
			}
			#endregion
		}
		#endregion

		#region Up lookups

		/// <summary>
		/// Searches all levels of the OLT data tree for an ONU with the given MAC
		/// </summary>
		/// <param name="pMac">MAC of the ONU to lookup</param>
		/// <returns>The first matching ONU, or null if no match found</returns>
		public OnuTemplate FindOnu(Utilities.MacAddress pMac)
		{
			// MAC comparison uses the == operator as MacAddress defines it; only direct terminals
			// are searched, not their links.
			foreach(OnuTemplate onu in Onus)
				if(onu.Mac == pMac)
					return onu;
			return null;
		}

		/// <summary>
		/// Searches all levels of the OLT data tree for a link with the given MAC
		/// </summary>
		/// <param name="pMac">MAC of the link to lookup</param>
		/// <returns>The first matching link, or null if no match found</returns>
		public LinkTemplate FindLink(Utilities.MacAddress pMac)
		{
			// Links under terminals are searched before unassociated ones, so a MAC present in
			// both resolves to the terminal's link.
			foreach(OnuTemplate onu in Onus)
			{
				LinkTemplate foundLink = onu.FindLink(pMac);
				if(foundLink != null)
					return foundLink;
			}

			foreach(LinkTemplate link in UnassociatedLinks)
				if(link.Mac == pMac)
					return link;

			return null;
		}

		#endregion

		#region descriptions
		public override string GetLabelString()
		{
			if(Info.Dirty)
				return Localization.Loc.Str("strOltMacUnknown");
			else
				return Localization.Loc.Str("strOltMacKnown", "TK" + Info.ProductCode.ToString("X4"), Info.Mac.ToString().ToUpper());
		}

		public override ushort GetProductID()
		{
			return this.Info.ProductCode;
		}

		public override TemplateConnection GetComm()
		{
			return _comm;
		}

		public override bool GetIsConnected()
		{
			// Only the Discovered state counts as connected, regardless of the transport.
			return State == OltTemplate.States.Discovered;
		}
		#endregion

		#region Port template creation

		/// <summary>
		/// Creates all of the network port templates using the information from Info, clobbering existing ones (if any)
		/// </summary>
		public void CreatePortTemplates()
		{
			this.CreatePortTemplates(Info.GetNumPorts());
		}

		/// <summary>
		/// Creates all of the network port templates using the information from Info, clobbering existing ones (if any)
		/// </summary>
		/// <param name="pNumPorts">The number of ports to create</param>
		public void CreatePortTemplates(int pNumPorts)
		{
			// Old port templates are dropped from this list and removed from Children, so calling
			// this again replaces the old ports.
			foreach(OltPortTemplate oldPort in this._ports)
				this.Children.Remove(oldPort);
			this._ports.Clear();

			//Instantiate and add each port
			for(ushort i = 0; i < pNumPorts; i++)
			{
				OltPortTemplate port = new OltPortTemplate(this, i);
				this._ports.Add(port);
				// Each port is also added as a child so tree-wide operations reach it.
				this.Children.Add(port);
			}

			// Raised after all ports exist, so handlers see the complete list.
			OnPortsCreated();
		}

		private void OnPortsCreated()
		{
			if(this.PortsCreated != null)
				this.PortsCreated(this, EventArgs.Empty);
		}

		#endregion

		#region helpers
		public enum States
		{
			Offline,
			NotReady,
			Discovering,
			Discovered,
			// States of the 009 StateManager/Session that 011 lacks
			Initial,	// connection made, waiting for TkAutoOltReady
			Ready,	// TkAutoOltReady seen, the full refresh is due
			// The same states under other names (009 StateManager, 008 trees/FormMain, SimpleDeviceSelector)
			Active = Discovered,	// operational: the state GetIsConnected counts as connected
			Operational = Discovered,
			Available = Discovered,
			Registered = Discovered,
			Unknown = Offline,
			NotImpaired = Offline,
			Power_Cycling = NotReady,
			Impaired = NotReady,
			WarningDropped = Discovering,
		}
		#endregion
	}
}
