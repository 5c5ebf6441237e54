using System.Collections.Generic;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;
using Utilities.ExtensibleObject;

namespace PcHostGui.Templates.Dest_Templates
{
	/// <summary>
	/// A destination of a domain: the links its traffic goes to. Held by the host like its domain
	/// (the OLT messages of this version have no destination commands).
	/// </summary>
	public class DestTemplate : FirstClassDeviceTemplate, IExtensibleObject
	{
		public enum State { Unintegrated, Integrated, Rejected = Unintegrated, Accepted = Integrated }

		public readonly DestParamsTemplate Params;

		public State CurrentState { get; set; }

		/// <summary>A destination of a preset has no domain until it is created in one.</summary>
		public DestTemplate(DomainTemplate pDomain) : base("Destination", pDomain)
		{
			Params = new DestParamsTemplate(this);
			Children.Add(Params);
		}

		public DomainTemplate Domain { get { return (DomainTemplate)Parent; } }

		public ushort DestID { get { return Params.DestID; } }

		/// <summary>A copy with the same settings and links, in the same domain.</summary>
		public object Clone()
		{
			DestTemplate d = new DestTemplate(Domain);
			d.SetXml(GetXml(true));
			d.CurrentState = CurrentState;
			return d;
		}

		public override OltTemplate Olt { get { return Domain == null ? null : Domain.Olt; } }
		public override MacAddress Mac { get { return null; } }
		public override FirstClassDeviceTemplate FirstClassDevice { get { return this; } }

		public override string GetLabelString() { return "Destination " + DestID; }
		public override ushort GetProductID() { return Olt.GetProductID(); }
		public override TemplateConnection GetComm() { return Olt.GetComm(); }
		public override bool GetIsConnected() { return Olt != null && Olt.GetIsConnected(); }
		public override OperationModes GetOperationMode() { return Olt.GetOperationMode(); }
	}

	public class DestLink
	{
		[AutoSave]
		public MacAddress LinkMac;
	}

	public class DestParamsTemplate : DeviceTemplate
	{
		[AutoSave]
		public ushort DestID;

		[AutoSave]
		public List<DestLink> Links = new List<DestLink>();

		public DestParamsTemplate(DestTemplate pParent) : base("Dest Params", pParent) { }

		public override FirstClassDeviceTemplate FirstClassDevice { get { return (DestTemplate)Parent; } }

		/// <summary>The OLT messages of this version have no destination command, so nothing can be sent.</summary>
		protected override bool ApplySingleInner() { return false; }

		protected override bool RevertSingleInner() { return false; }
	}

	/// <summary>
	/// The destinations created together for one selected device: SingleLink (one destination, one
	/// link), MultiLink (one destination with several links of an ONU), MultiDest (several
	/// destinations for one link).
	/// </summary>
	public class DestSet : ExtensibleObject
	{
		public enum Type { SingleLink, MultiLink, MultiDest }

		public Type CurrentType { get; set; }

		public List<DestTemplate> Dests { get; set; }

		public DestSet()
		{
			Dests = new List<DestTemplate>();
		}

		/// <summary>A new set of the default preset.</summary>
		public static DestSet Default
		{
			get { return Presets.DestPresets.Get(Presets.DestPresets.DefaultDestPresetName); }
		}

		/// <summary>A set of numDests destinations with linksPerDest empty links each.</summary>
		public static DestSet Create(Type type, int numDests, int linksPerDest)
		{
			DestSet set = new DestSet();
			set.CurrentType = type;
			for (int i = 0; i < numDests; i++)
			{
				DestTemplate d = new DestTemplate(null);
				for (int j = 0; j < linksPerDest; j++)
					d.Params.Links.Add(new DestLink());
				set.Dests.Add(d);
			}
			return set;
		}
	}
}

namespace PcHostGui.Templates.Dest_Templates.Presets
{
	/// <summary>The named destination sets offered when destinations are created.</summary>
	public static class DestPresets
	{
		public const string DefaultDestPresetName = "Single Link";

		public static readonly string[] Names = { DefaultDestPresetName, "Multi-Link (4 Links)", "Multi-Destination (2 Destinations)" };

		/// <summary>A new set of the named preset; null for an unknown name.</summary>
		public static DestSet Get(string name)
		{
			switch (System.Array.IndexOf(Names, name))
			{
				case 0: return DestSet.Create(DestSet.Type.SingleLink, 1, 1);
				case 1: return DestSet.Create(DestSet.Type.MultiLink, 1, 4);
				case 2: return DestSet.Create(DestSet.Type.MultiDest, 2, 1);
				default: return null;
			}
		}
	}
}
