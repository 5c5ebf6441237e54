// Stand-in for the outside Playback Editor program (not in this tree): the Tools menu opens it with the drivers of
// the connected OLTs. It only lists the connections it is given. A Windows Forms window, so it opens under Mono.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OltCommunicationLib;

namespace PlaybackEditor
{
	public class MainWindow : Form
	{
		public MainWindow(OltMessaging[] olts)
		{
			Text = "Playback Editor (stand-in)";
			ClientSize = new Size(480, 300);
			var list = new ListBox { Dock = DockStyle.Fill };
			list.Items.AddRange(olts.Select(c => (object)String.Format("OLT {0}:{1} from host {2}:{3}", c.OltIpAddress, c.OltPort, c.HostIpAddress, c.HostPort)).ToArray());
			if (olts.Length == 0)
				list.Items.Add("(no connected OLT)");
			Controls.Add(list);
		}
	}
}
