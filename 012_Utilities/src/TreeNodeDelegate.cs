using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// Used to catch each TreeNode when iterating over an entire tree
	/// </summary>
	public delegate void TreeNodeDelegate(TreeNode tn);
}
