using System.Windows.Forms;
using System;

namespace Utilities
{
	/// <summary>
	/// Summary description for ISettingEditor.
	/// </summary>
	public interface ISettingEditor
	{
		/// <summary>
		/// Editors show the object they edit and report edits through ValueChanged.
		/// </summary>
		object CurrentlyEditing {get;}
		void RefreshControls(Object obj);
		string Label {get; set;}
		event EventHandler ValueChanged;
	}
}
