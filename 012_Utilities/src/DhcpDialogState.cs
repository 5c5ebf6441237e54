namespace Utilities
{
	/// <summary>
	/// Summary description for DhcpDialogState.
	/// </summary>
	public enum DhcpDialogState
	{
		/// <summary>
		/// Steps of a DHCP exchange, in the order the messages occur.
		/// </summary>
		NoActivity,
		DhcpDiscover,
		DhcpOffer,
		DhcpReq,
		DhcpAck,
	}
}
