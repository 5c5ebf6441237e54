using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// Summary description for AddNodeDelegate.
	/// </summary>
	public delegate void AddNodeDelegate( TreeNode toAddTo, TreeNode toAdd);
}
