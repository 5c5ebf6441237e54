/*
 * Callback signature for handing on one unsigned 16-bit value.
 */
namespace Utilities
{
	public delegate void UshortSender(ushort u);
}
