namespace Utilities
{
	///<summary>
	/// The prototype of the method that is called when data comes in on a UDP socket
	///</summary>
	public delegate void UdpDataRxHandler(byte[] data);

}
