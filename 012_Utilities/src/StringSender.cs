/*
 * Callback signature for handing on one string.
 */
namespace Utilities
{
	public delegate void StringSender(string s);
}
