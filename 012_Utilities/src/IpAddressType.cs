namespace Utilities
{
	/// <summary>
	/// Summary description for IpAddressType.
	/// </summary>
	public enum IpAddressType
	{
		/// <summary>
		/// Categories an IPv4 address can fall into.
		/// </summary>
		Broadcast,
		Mutlicast,
		ClassA,
		ClassB,
		ClassC,
		Subnet,
	}
}
