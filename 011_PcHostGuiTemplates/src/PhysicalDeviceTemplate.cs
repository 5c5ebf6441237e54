using System;

namespace PcHostGui.Templates
{
	/// <summary>
	/// A device of the network itself (OLT, ONU, link), as opposed to the domains and destinations
	/// an OLT holds.
	/// </summary>
	public abstract class PhysicalDeviceTemplate : FirstClassDeviceTemplate
	{
		public PhysicalDeviceTemplate(String pName, Template pParent) : base(pName, pParent){}
	}
}
