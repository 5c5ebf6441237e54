using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// Summary description for RemoveNodeDelegate.
	/// </summary>
	public delegate void RemoveNodeDelegate( TreeNode toRemoveFrom, TreeNode toRemove);
}
