namespace Utilities
{
	/// <summary>
	/// Summary description for SimpleDelegate.
	/// </summary>
	public delegate void SimpleDelegate();
}
