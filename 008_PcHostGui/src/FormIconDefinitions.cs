/*
 * Builds a legend of the device tree icons: a headerless, single-column list that uses
 * DeviceTreeIconFactory's image list, with one row per icon key and its meaning. Keys come from
 * GetImageKey, so the rows follow the same keys the tree asks for. A key missing from the image
 * list just leaves its row without an image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PcHostGui
{
	/// <summary>Help > Tree Icons: what each device tree icon means.</summary>
	public class FormIconDefinitions : Form
	{
		public FormIconDefinitions()
		{
			Text = "Tree Icon Definitions";
			ClientSize = new Size(460, 330);
			var list = new ListView { Dock = DockStyle.Fill, View = View.Details, HeaderStyle = ColumnHeaderStyle.None, FullRowSelect = true };
			list.Columns.Add("", 440);
			list.SmallImageList = DeviceTreeIconFactory.GetImageList();
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.DeviceIcon.Green, false), "Active device (OLT enabled, ONU present, link registered, domain applied, destination accepted)");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.DeviceIcon.Yellow, false), "Active under an OLT on standby, or a link that reached a milestone");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.DeviceIcon.Red, false), "Discovering, missing, unpaired, or failed to apply / rejected");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.DeviceIcon.Black, false), "Disabled OLT or blocked link");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.DeviceIcon.Gray, false), "State unknown, or link with no port assigned");
			// The alarm row uses the green key with the second argument set to true; its text says
			// the alarm form applies to every colour above.
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.DeviceIcon.Green, true), "Any of the above with an alarm raised");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.OtherIcon.Info), "Information");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.OtherIcon.Add), "Add");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.OtherIcon.Delete), "Delete");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.OtherIcon.Clear), "Clear");
			Add(list, DeviceTreeIconFactory.GetImageKey(DeviceTreeIconFactory.OtherIcon.Split), "Unassociated links");
			Controls.Add(list);
		}

		/// <summary>
		/// Adds one row whose image is found by key in the list's SmallImageList.
		/// </summary>
		static void Add(ListView list, string imageKey, string text)
		{
			list.Items.Add(new ListViewItem(text, imageKey));
		}
	}
}
