/*
 * Callback signature for handing on a single byte.
 */
namespace Utilities
{
	public delegate void SingleByteSender(byte b);
}
