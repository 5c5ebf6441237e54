/*
 * Abstract base for a device that can report its own OLT, MAC, label, product ID, connection,
 * connection status and operation mode. ToString returns the label text.
 */
using System;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui.Templates
{
	public abstract class FirstClassDeviceTemplate : DeviceTemplate
	{
		public abstract OltTemplate Olt { get; }
		public abstract MacAddress Mac { get; }

		public FirstClassDeviceTemplate(String pName, Template pParent) : base(pName, pParent){}

		/// <summary>
		/// Delegates to GetLabelString, so anything that shows the device through ToString shows
		/// the same label.
		/// </summary>
		public override String ToString()
		{
			return GetLabelString();
		}

		public abstract String GetLabelString();
		public abstract UInt16 GetProductID();
		public abstract TemplateConnection GetComm();
		public abstract Boolean GetIsConnected();
		public abstract OperationModes GetOperationMode();
	}
}
