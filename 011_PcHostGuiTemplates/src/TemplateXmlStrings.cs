using System;

namespace PcHostGui.Templates
{
	/// <summary>
	/// One template's own settings (no children) as an XML string, and back: the form CopySlasForm copies
	/// link SLAs with.
	/// </summary>
	public static class TemplateXmlStrings
	{
		public static string GetXml(this Template template)
		{
			return template.GetXml(false).ToXml();
		}

		/// <summary>
		/// Loads the settings and applies them to the device; throws when the device refuses them.
		/// </summary>
		public static void FromXml(this Template template, string xml)
		{
			template.SetXml(SimpleXmlTree.FromXml(xml));
			if (!template.ApplySingle())
				throw new Exception(String.Format("{0}: the device did not accept the settings", template.Name));
		}
	}
}
