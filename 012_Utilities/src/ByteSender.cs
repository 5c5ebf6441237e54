namespace Utilities
{
	/// <summary>
	/// Summary description for ByteSender.
	/// </summary>
	public delegate void ByteSender(byte[] b);
}
