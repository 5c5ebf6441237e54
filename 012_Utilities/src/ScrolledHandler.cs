namespace Utilities
{
	/// <summary>
	/// Summary description for ScrolledHandler.
	/// </summary>
	public delegate void ScrolledHandler(int pNewPosition);

}
