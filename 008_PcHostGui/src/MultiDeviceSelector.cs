/*
 * Shows the OLTs in Olts as a checkable device tree and reports which devices are checked.
 * BuildList rebuilds every node from Olts through Add, which applies the two filters. BeforeCheck
 * stops the user from checking a device that may not be selected. SelectAll, Select None and
 * GetSelected walk the same depth-first node sequence that AllNodes yields. Each check change
 * raises SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui
{
	/// <summary>
	/// Lists the OLTs' devices as a tree (OLT, ONUs, links, unassociated links) with a check box on each device
	/// that may be selected. ShownDeviceFilter hides devices (their shown descendants move up), and
	/// SelectableDeviceFilter tells which may be checked; both default to all. Like SimpleDeviceSelector,
	/// changes to Olts show after BuildList.
	/// </summary>
	public class MultiDeviceSelector : UserControl
	{
		public event EventHandler SelectionChanged;

		public List<OltTemplate> Olts { get; set; }
		public Func<FirstClassDeviceTemplate, bool> ShownDeviceFilter { get; set; }
		public Func<FirstClassDeviceTemplate, bool> SelectableDeviceFilter { get; set; }

		readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false };

		public MultiDeviceSelector()
		{
			Olts = new List<OltTemplate>();
			Size = new Size(328, 352);
			var menu = new ContextMenuStrip();
			menu.Items.Add("Select &All", null, (s, e) => SelectAll());
			menu.Items.Add("Select &None", null, (s, e) => SetAll(false));
			tree.ContextMenuStrip = menu;
			// Only a move from unchecked to checked is vetoed, so a device can always be unchecked
			// even when it is not selectable.
			tree.BeforeCheck += (s, e) => { if (e.Node.Checked == false && !IsSelectable((FirstClassDeviceTemplate)e.Node.Tag)) e.Cancel = true; };
			// Raised once for every node whose check changes, so SetAll can raise it many times in
			// a single pass.
			tree.AfterCheck += (s, e) => { if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty); };
			Controls.Add(tree);
		}

		bool IsShown(FirstClassDeviceTemplate d) { return ShownDeviceFilter == null || ShownDeviceFilter(d); }
		/// <summary>
		/// A hidden device is never selectable, whatever SelectableDeviceFilter says.
		/// </summary>
		bool IsSelectable(FirstClassDeviceTemplate d) { return IsShown(d) && (SelectableDeviceFilter == null || SelectableDeviceFilter(d)); }

		public void BuildList()
		{
			tree.BeginUpdate();
			tree.Nodes.Clear();
			foreach (OltTemplate olt in Olts)
			{
				TreeNodeCollection under = Add(tree.Nodes, olt);
				foreach (OnuTemplate onu in olt.GetAllOnus())
				{
					TreeNodeCollection underOnu = Add(under, onu);
					foreach (LinkTemplate link in onu.GetAllLinks())
						Add(underOnu, link);
				}
				foreach (LinkTemplate link in olt.GetUnassociatedLinks())
					Add(under, link);
			}
			tree.ExpandAll();
			tree.EndUpdate();
		}

		/// <summary>
		/// A hidden device gets no node, and the caller's collection is handed back so its children
		/// attach one level up. For example, if an ONU is filtered out, its links land directly
		/// under the OLT node.
		/// </summary>
		TreeNodeCollection Add(TreeNodeCollection nodes, FirstClassDeviceTemplate device)
		{
			if (!IsShown(device))
				return nodes;
			var node = new TreeNode(device.GetLabelString()) { Tag = device };
			if (!IsSelectable(device))
				node.ForeColor = SystemColors.GrayText;
			nodes.Add(node);
			return node.Nodes;
		}

		/// <summary>
		/// Yields nodes depth-first, each parent before its children, so GetSelected returns
		/// devices in tree order.
		/// </summary>
		IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				yield return n;
				foreach (TreeNode c in AllNodes(n.Nodes))
					yield return c;
			}
		}

		/// <summary>
		/// Unchecking applies to every node, while checking skips devices that are not selectable;
		/// BeforeCheck would cancel those anyway.
		/// </summary>
		void SetAll(bool check)
		{
			foreach (TreeNode n in AllNodes(tree.Nodes))
				if (!check || IsSelectable((FirstClassDeviceTemplate)n.Tag))
					n.Checked = check;
		}

		public void SelectAll()
		{
			SetAll(true);
		}

		public List<FirstClassDeviceTemplate> GetSelected()
		{
			var ret = new List<FirstClassDeviceTemplate>();
			foreach (TreeNode n in AllNodes(tree.Nodes))
				if (n.Checked)
					ret.Add((FirstClassDeviceTemplate)n.Tag);
			return ret;
		}
	}
}
