/*
 * Builds the About box from the product name, the executing assembly's version and the CLR version
 * from Environment.Version. It detects Mono by looking for the Mono.Runtime type.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PcHostGui
{
	/// <summary>Help > About: the program's name, version and runtime.</summary>
	public class FormAbout : Form
	{
		public FormAbout()
		{
			Text = "About " + Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 150);
			var asm = Assembly.GetExecutingAssembly();
			var info = new Label
			{
				Dock = DockStyle.Fill,
				Padding = new Padding(10),
				Text = String.Format("{0}\r\nVersion {1}\r\n\r\nRuntime: {2}\r\n{3}", Application.ProductName, asm.GetName().Version,
					Environment.Version, Type.GetType("Mono.Runtime") != null ? "Mono" : ".NET Framework")
			};
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(info);
			Controls.Add(ok);
			// The one button is both accept and cancel, so Enter and Esc both close the box.
			AcceptButton = CancelButton = ok;
		}
	}
}
