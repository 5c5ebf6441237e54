using System.Windows.Forms;
using PcHostGui.Templates;

namespace PcHostGui.Panels {
	/// <summary>
	/// GroupBox bound to the template whose fields it holds.
	/// </summary>
	public class TemplatedGroupBox : GroupBox {
		public Template Template;

		public TemplatedGroupBox(Template pTemplate) {
			Template = pTemplate;
		}
	}
}
