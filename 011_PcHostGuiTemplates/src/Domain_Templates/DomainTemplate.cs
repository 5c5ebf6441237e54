using System;
using System.Collections.Generic;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui.Templates.Domain_Templates
{
	/// <summary>
	/// A domain of an OLT (ID 1025-5119) with its destinations. The OLT messages of this version have
	/// no domain commands, so the host keeps the domain: applying it fails and it stays Unintegrated.
	/// </summary>
	public class DomainTemplate : FirstClassDeviceTemplate
	{
		public enum State { Unintegrated, Integrated, PendingAdd, Failed_To_Apply = Unintegrated, Applied = Integrated }

		readonly TemplateList _dests = new TemplateList();

		public readonly DomainParamsTemplate Params;

		public State CurrentState { get; set; }

		/// <summary>The destination set offered first when destinations are added to this domain; null for none.</summary>
		public DestSet DefaultDestSet { get; set; }

		public DomainTemplate(OltTemplate pOlt) : base("Domain", pOlt)
		{
			CurrentState = State.PendingAdd;
			Params = new DomainParamsTemplate(this);
			Children.Add(Params);
		}

		public ushort DomainID { get { return Params.DomainID; } }

		public TemplateList Dests { get { return _dests; } }

		public List<DestTemplate> GetAllDests()
		{
			List<DestTemplate> ret = new List<DestTemplate>();
			lock (_dests)
				foreach (DestTemplate d in _dests)
					ret.Add(d);
			return ret;
		}

		public DestTemplate FindDest(int pDestID)
		{
			return GetAllDests().Find(d => d.DestID == pDestID);
		}

		public override OltTemplate Olt { get { return (OltTemplate)Parent; } }
		public override MacAddress Mac { get { return null; } }
		public override FirstClassDeviceTemplate FirstClassDevice { get { return this; } }

		public override string GetLabelString() { return "Domain " + DomainID; }
		public override ushort GetProductID() { return Olt.GetProductID(); }
		public override TemplateConnection GetComm() { return Olt.GetComm(); }
		public override bool GetIsConnected() { return Olt.GetIsConnected(); }
		public override OperationModes GetOperationMode() { return Olt.GetOperationMode(); }
	}

	public class DomainParamsTemplate : DeviceTemplate
	{
		[AutoSave]
		public ushort DomainID;

		public DomainParamsTemplate(DomainTemplate pParent) : base("Domain Params", pParent) { }

		public override FirstClassDeviceTemplate FirstClassDevice { get { return (DomainTemplate)Parent; } }

		/// <summary>The OLT messages of this version have no domain command, so nothing can be sent.</summary>
		protected override bool ApplySingleInner() { return false; }

		/// <summary>Nor can the domain be read back; the host's values stay.</summary>
		protected override bool RevertSingleInner() { return false; }
	}
}
