/*
 * Callback signature that passes a sender and a command string to run.
 */
namespace Utilities
{
	public delegate void ExecuteCommandHandler(object pSender, string pCommand);
}
