using System;

namespace Utilities
{
	/// <summary>
	/// Names the Control (implementing ISettingEditor, with a constructor taking the value) that edits a setting field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SettingEditorAttribute : Attribute
	{
		public Type SettingEditor;

		public SettingEditorAttribute(Type settingEditor)
		{
			SettingEditor = settingEditor;
		}
	}
}
