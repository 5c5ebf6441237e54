using System.Windows.Forms;
using PcHostGui.Templates;

namespace PcHostGui.Panels {
	/// <summary>
	/// TextBox bound to the template it edits; CharLimit caps the text length.
	/// </summary>
	public class TemplatedTextBox : TextBox {
		public Template Template;

		public TemplatedTextBox(Template pTemplate) {
			Template = pTemplate;
		}

		public int CharLimit {
			get { return MaxLength; }
			set { MaxLength = value; }
		}
	}
}
