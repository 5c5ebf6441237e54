/*
 * Builds a checkable tree of the device's applicable settings and a profile list. The list holds
 * an "All" profile built from the device first, followed by any profiles saved in profiles.dat.
 * Choosing a profile sets the checks from that profile. Checking a node by hand cascades to its
 * subtree, and settingChecks keeps the two paths from feeding each other. The tree is read-only
 * until SetModifyPriveledge(true). GetCurrentProfile turns the checked, applicable nodes into a
 * new profile under the chosen name.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PcHostGui.Templates;

namespace PcHostGui
{
	/// <summary>
	/// Picks which settings of a device go into a saved provisioning: a profile (All, or one saved in the
	/// profiles folder) and a checked tree of the device's settings, which the user may change when allowed.
	/// </summary>
	public class ProvisioningPickerControl : UserControl
	{
		readonly FirstClassDeviceTemplate device;
		readonly ComboBox cmbProfile = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
		readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
		/// <summary>
		/// True while checks are set in code, so AfterCheck does not cascade again.
		/// </summary>
		bool settingChecks;

		public ProvisioningPickerControl(FirstClassDeviceTemplate device)
		{
			this.device = device;
			var all = new ImportExportProfile { Name = "All" };
			all.LoadAllFromDevice(device);
			cmbProfile.Items.Add(all);
			string file = Path.Combine(ImportExportProfile.ProfilesFolder, "profiles.dat");
			if (File.Exists(file))
				foreach (var p in ImportExportProfile.LoadProfiles(file))
					cmbProfile.Items.Add(p);
			foreach (Template t in device.Children)
				if (t is DeviceTemplate)
					AddNode(tree.Nodes, (DeviceTemplate)t);
			Controls.Add(tree);
			Controls.Add(cmbProfile);
			cmbProfile.SelectedIndexChanged += (s, e) => ShowProfile((ImportExportProfile)cmbProfile.SelectedItem);
			// Setting each child's Checked raises AfterCheck again. The flag returns early there,
			// because SetChildren already recurses through the whole subtree.
			tree.AfterCheck += (s, e) =>
			{
				if (settingChecks)
					return;
				settingChecks = true;
				SetChildren(e.Node, e.Node.Checked);
				settingChecks = false;
			};
			// Selects "All", which raises SelectedIndexChanged and runs ShowProfile before the
			// control is shown.
			cmbProfile.SelectedIndex = 0;
			SetModifyPriveledge(false);
		}

		/// <summary>
		/// Children are built before the node is added. A node is kept if it has a kept child, or
		/// if it applies and is included in batch apply itself. For example, a container with no
		/// applicable descendants is left out.
		/// </summary>
		void AddNode(TreeNodeCollection nodes, DeviceTemplate t)
		{
			if (!t.ValidOn(device))
				return;
			var node = new TreeNode(t.Name) { Tag = t };
			foreach (Template c in t.Children)
				if (c is DeviceTemplate)
					AddNode(node.Nodes, (DeviceTemplate)c);
			if (node.Nodes.Count > 0 || (t.HasApply && t.IncludeInBatchApply))
				nodes.Add(node);
		}

		static void SetChildren(TreeNode node, bool check)
		{
			foreach (TreeNode c in node.Nodes)
			{
				c.Checked = check;
				SetChildren(c, check);
			}
		}

		IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				yield return n;
				foreach (TreeNode c in AllNodes(n.Nodes))
					yield return c;
			}
		}

		void ShowProfile(ImportExportProfile profile)
		{
			settingChecks = true;
			foreach (TreeNode n in AllNodes(tree.Nodes))
				n.Checked = profile.IsIncluded((Template)n.Tag);
			settingChecks = false;
		}

		/// <summary>Whether the user may change the checked settings.</summary>
		public void SetModifyPriveledge(bool canModify)
		{
			tree.Enabled = canModify;
		}

		/// <summary>The selected profile, with the settings the user checked.</summary>
		public ImportExportProfile GetCurrentProfile()
		{
			// Only the name is copied from the chosen profile; the included settings come from the
			// current checks.
			var profile = new ImportExportProfile { Name = ((ImportExportProfile)cmbProfile.SelectedItem).Name };
			foreach (TreeNode n in AllNodes(tree.Nodes))
			{
				var t = (DeviceTemplate)n.Tag;
				// Checked container nodes that cannot apply are skipped, so only applicable
				// settings are exported.
				if (n.Checked && t.HasApply && t.IncludeInBatchApply)
					profile.ToExport.Add(TemplateProvisioningSpecifier.FromTemplate(t));
			}
			return profile;
		}
	}
}
