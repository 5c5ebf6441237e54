namespace PcHostGui.Templates
{
    // ONU modes FormMain's Debug menu forces, next to ForceTelbezoModeOnu (start false).
    public static partial class TemplateSettings
    {
		public static bool ForceKtModeOnu { get; set; }
		public static bool ForceDasanModeOnu { get; set; }
		public static bool ForcePmcModeOnu { get; set; }
    }
}
