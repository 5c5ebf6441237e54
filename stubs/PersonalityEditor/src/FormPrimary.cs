// Stand-in for the outside Personality Editor program (not in this tree): the Tools menu and the device tree's
// "Edit Personality" open it. It only shows what it is given: the personality (.tkp) file with its contents,
// the OLT connection, and the ONU when one is named.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using OltCommunicationLib;
using Utilities;

namespace PersonalityEditor
{
	public class FormPrimary : Form
	{
		public FormPrimary(string tkpPath, OltMessaging comm) : this(tkpPath, comm, null)
		{
		}

		public FormPrimary(string tkpPath, OltMessaging comm, MacAddress onuMac)
		{
			Text = "Personality Editor (stand-in)";
			ClientSize = new Size(560, 400);
			string text = "Personality file: " + (tkpPath ?? "(none)") + Environment.NewLine
				+ "Connection: " + (comm == null ? "(none)" : String.Format("OLT {0}:{1} from host {2}:{3}{4}", comm.OltIpAddress, comm.OltPort, comm.HostIpAddress, comm.HostPort, comm.Connected ? "" : " (not connected)")) + Environment.NewLine
				+ (onuMac != null ? "ONU: " + onuMac + Environment.NewLine : "");
			if (tkpPath != null && File.Exists(tkpPath))
				text += Environment.NewLine + File.ReadAllText(tkpPath);
			Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Text = text });
		}
	}
}
