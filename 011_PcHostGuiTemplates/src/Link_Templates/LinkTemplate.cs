/*
 * Models one link that sits either under an ONU (associated) or directly under its OLT
 * (unassociated) and owns the per-link settings templates. The constructor takes association and
 * starting state from the parent's type, then creates by reflection every public readonly field
 * whose type is marked as link settings and adds each one to Children. GetAllSettings and
 * GetSetting later search Children. OLT, product ID, operation mode, connection and connection
 * status are all taken from the parent chain, ending at the OLT. The label combines MAC,
 * association, state and the Info child's LLID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.Link_Templates.TELBEZO;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui.Templates.Link_Templates 
{
	public partial class LinkTemplate : PhysicalDeviceTemplate
	{
		/// <summary>
		/// The setter accepts any value without checks. The constructor and SetParent set it along
		/// with the association.
		/// </summary>
		private States _state;
		public States State 
		{
			get { return _state; }
			set { _state = value; } 
		}

		/// <summary>
		/// Stays null until SetMac is called, and GetLabelString checks for that case first.
		/// </summary>
		private MacAddress _mac;

		private Boolean _unassociated;

		/// <summary>
		/// These fields are filled by the reflection loop in the constructor, not by explicit
		/// assignments. A field whose type lacks the link-settings attribute or a constructor
		/// taking LinkTemplate stays null.
		/// </summary>
		public readonly LinkFunctionsTemplate Functions;
		public readonly LinkInfoTemplate Info;
		public readonly LinkBridgingModeTemplate BridgingMode;
		public readonly LinkUpstreamSlaTemplate SlaUp;
		public readonly LinkDownstreamSlaTemplate SlaDown;
		public readonly LinkMulticastSlaTemplate SlaMulticast;
		public readonly LinkUpstreamSlaWeightsTemplate SlaWeightsUp;
		public readonly LinkDownstreamSlaWeightsTemplate SlaWeightsDown;
		public readonly LinkSecurityTemplate Security;
		public readonly LinkDhcpTemplate Dhcp;
		public readonly LinkL3StaticEntriesTemplate StaticEntries;
		public readonly LinkL3DynamicEntriesTemplate DynamicEntries;
		public readonly StatsAlarmThresholdsTemplate.OltLinkUpstream StatsThresholdsOltUp;
		public readonly StatsAlarmThresholdsTemplate.OltLinkDownstream StatsThresholdsOltDown;
		public readonly StatsAlarmThresholdsTemplate.OnuLinkUpstream StatsThresholdsOnuUp;
		public readonly StatsAlarmThresholdsTemplate.OnuLinkDownstream StatsThresholdsOnuDown;
		public readonly OltAdvFiltersTemplate AdvFilters;
		public readonly PortEgressShapingTemplate EgressShaping;
		public readonly LinkLacpPassThroughTemplate LacpPassthrough;

		public readonly LinkTelbezoKeyExchangeTimerTemplate TelbezoExchangeTimer;
		public readonly LinkTelbezoDbaTemplate TelbezoDba;

		public Boolean Unassociated { get { return _unassociated; } }
		public OnuTemplate Onu 
		{
			get 
			{
				// Null while unassociated, so callers such as GetProductID check Unassociated
				// first.
				if(Unassociated == true) return null;
				else return (OnuTemplate)Parent;
			}
		}
		/// <summary>
		/// An unassociated link's parent is the OLT itself. Otherwise the OLT is reached through
		/// the parent ONU.
		/// </summary>
		public override OltTemplate Olt 
		{
			get 
			{
				if(Unassociated == true) return (OltTemplate)Parent;
				else return Onu.Olt;
			}
		}

		public override MacAddress Mac 
		{
			get 
			{
				return _mac;
			}
		}
		public void SetMac(MacAddress pMac){ _mac = pMac; }
		
		public override FirstClassDeviceTemplate FirstClassDevice 
		{
			get 
			{
				return this;
			}
		}

		/// <summary>
		/// Follows the same parent split as Olt: the OLT's mode when unassociated, the ONU's mode
		/// otherwise.
		/// </summary>
		public override OperationModes GetOperationMode()
		{
			if(Unassociated) return Olt.GetOperationMode();
			else return Onu.GetOperationMode();
		}

		public LinkTemplate(FirstClassDeviceTemplate pParent)
			: base("Link", pParent)
		{
			#region Parent null/type check

			// A null parent passes this check. It is not an OltTemplate, so it leaves the link
			// associated and Discovering.
			if(pParent != null && !(pParent is OnuTemplate || pParent is OltTemplate))
			{
				throw new ArgumentException("pParent must be an OnuTemplate or an OltTemplate! You passed in a " + pParent.GetType().Name);
			}

			#endregion

			// An OLT parent means Discovered straight away, while an ONU parent starts at
			// Discovering.
			_unassociated = (pParent is OltTemplate);
			_state = (_unassociated) ? States.Discovered : States.Discovering;
			_mac = null;

			#region Constructor-Instantiate any LinkSettings templates

			// Only public instance fields are scanned.
			var searchFields = GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			foreach(var searchField in searchFields)
			{
				// Requiring readonly fields limits creation to the declared settings fields above.
				if(!searchField.IsInitOnly) continue;	//not readonly

				// The attribute is looked up on the field's type, inherited ones included, not on
				// the field itself.
				var attrs = searchField.FieldType.GetCustomAttributes(typeof(LinkSettingsAttribute), true);
				if(attrs.Length <= 0) continue;	//not marked as LinkSettings

				// Only a constructor with exactly one LinkTemplate parameter is accepted.
				var ctor = searchField.FieldType.GetConstructor(new Type[] { typeof(LinkTemplate) });
				if(ctor == null) continue;	//no valid ctor

				// Passes this link into the child while later fields may still be null, so a child
				// constructor must not rely on sibling settings.
				searchField.SetValue(this, ctor.Invoke(new object[] { this }));

				// Adding to Children is what makes the child visible to GetAllSettings and
				// GetSetting.
				Children.Add((Template)searchField.GetValue(this));
			}
			#endregion
		}

		/// <summary>
		/// Moves the link and resets association and state the same way the constructor does. A
		/// parent that is neither an OLT nor an ONU, null included, leaves everything unchanged.
		/// </summary>
		public void SetParent(FirstClassDeviceTemplate pParentDevice)
		{
			if(pParentDevice is OltTemplate)
			{
				Parent = pParentDevice;
				_unassociated = true;
				State = States.Discovered;
			}
			else if(pParentDevice is OnuTemplate)
			{
				Parent = pParentDevice;
				_unassociated = false;
				State = States.Discovering;
			}
		}

		/// <summary>
		/// Checks run in order: unknown MAC first, then unassociated, then any state other than
		/// Discovered or a dirty Info child. Only a Discovered link with clean info shows its LLID.
		/// </summary>
		public override String GetLabelString()
		{
			if(Mac == null)
			{
				return Loc.Str("strLinkMacUnknown");
			}

			if(Unassociated)
			{
				return Loc.Str("strLinkUnassociated", Mac.ToString().ToUpper());
			}

			if(State != States.Discovered || (Info.Dirty))
			{
				return Loc.Str("strLinkLlidUnknown", Mac.ToString().ToUpper());
			}

			return Loc.Str("strLinkLlidKnown", Mac.ToString().ToUpper(), Info.Info.Llid);
		}


		public override UInt16 GetProductID()
		{
			if(Unassociated) return Olt.GetProductID();
			return Onu.GetProductID();
		}

		/// <summary>
		/// Every link talks through its OLT's connection, even when it sits under an ONU.
		/// </summary>
		public override TemplateConnection GetComm()
		{
			return Olt.GetComm();
		}

		public override Boolean GetIsConnected()
		{
			return Olt.GetIsConnected();
		}

		/// <summary>
		/// Returns a new list, so callers may change it without touching Children. Children that
		/// are not link settings are skipped.
		/// </summary>
		public IEnumerable<LinkSettingsTemplate> GetAllSettings()
		{
			List<LinkSettingsTemplate> list = new List<LinkSettingsTemplate>();
			foreach (Template item in Children)
			{
				if (item is LinkSettingsTemplate) list.Add((LinkSettingsTemplate) item);
			}
			return list;
		}

		public T GetSetting<T>() where T : LinkSettingsTemplate
		{
			return (T)GetSetting(typeof(T));
		}

		/// <summary>
		/// Matches the exact runtime type, so asking for a base class finds nothing. Returns null
		/// when no child matches, and the generic overload then casts null to T.
		/// </summary>
		public LinkSettingsTemplate GetSetting(Type settingType)
		{
			foreach(Template item in Children)
			{
				if(item != null && item.GetType() == settingType) return (LinkSettingsTemplate)item;
			}
			return null;
		}



		/// <summary>
		/// Members without explicit values continue numbering from the previous one: PreProvision
		/// is 6, so Inactive is 7 and Undiscovered is 8. Aliases share the numbers of their
		/// targets, so comparing Active with Discovered is true.
		/// </summary>
		public enum States
		{
			Offline = 0,
			Discovering,
			Discovered,
			Authenticating,
			AuthenticationFailed,
			Blocked,
			PreProvision,
			// States of the 009 StateManager that 011 lacks
			Inactive,	// its OLT was reset: the link must be discovered again
			Undiscovered,	// its provisioning was cleared
			// The same states under other names (009 StateManager, 008 trees)
			Active = Discovered,	// up, LLID known (GetLabelString)
			AuthFailed = AuthenticationFailed,
			Paired = Discovered,
			Registered = Discovered,
			Unknown = Offline,
			NullState = Offline,
			No_Port_Assigned = PreProvision,
			NotImpaired = PreProvision,
			Unpaired = Inactive,
			Impaired = Inactive,
			Milestone_Reached = Authenticating,
			Rediscovery = Discovering
		}
	}
}
