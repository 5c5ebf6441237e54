/*
 * Holds two process-wide switches forcing TELBEZO mode for the OLT and ONU; both start false.
 */
namespace PcHostGui.Templates
{
    public static partial class TemplateSettings
    {
		public static bool ForceTelbezoModeOlt { get; set; }
		public static bool ForceTelbezoModeOnu { get; set; }

		static TemplateSettings()
		{
			ForceTelbezoModeOlt=		false;
			ForceTelbezoModeOnu=		false;
		}
    }
}
