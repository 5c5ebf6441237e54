using PcHostGui.Templates;

namespace PcHostGui
{
	public static class DeviceIdString
	{
		/// <summary>The device's product id in hex ("3723"), which names its provisioning files (configs/All_3723.xml).</summary>
		public static string GetIDString(this FirstClassDeviceTemplate device)
		{
			return device.GetProductID().ToString("X4");
		}
	}
}
