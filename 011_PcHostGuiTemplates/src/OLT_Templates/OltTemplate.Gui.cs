using System;

namespace PcHostGui.Templates.OLT_Templates
{
	// Members FormMain and its plugin API call that this version's message set has no command for
	// (EPON port standby, report mode, path tables): they say so instead of doing nothing.
	public partial class OltTemplate
	{
		public OltPathsTemplate Paths { get { return _paths ?? (_paths = new OltPathsTemplate(this)); } }
		private OltPathsTemplate _paths;

		public bool IsStandbyEponPort(ushort port) { throw NotInMessageSet("EPON port standby"); }
		public void SetStandbyOnAllEponPorts() { throw NotInMessageSet("EPON port standby"); }
		public void SetStandbyEponPorts(ushort[] ports) { throw NotInMessageSet("EPON port standby"); }

		internal static NotSupportedException NotInMessageSet(string what)
		{
			return new NotSupportedException(what + " has no command in this OLT message set");
		}
	}

	public class OltPathsTemplate : OltSettingsTemplate
	{
		public OltPathsTemplate(OltTemplate pParent) : base("Paths", pParent) { }
		public void GarbageCollect() { throw OltTemplate.NotInMessageSet("Deleting unused paths"); }
		protected override bool ApplySingleInner() { throw OltTemplate.NotInMessageSet("Paths"); }
		protected override bool RevertSingleInner() { throw OltTemplate.NotInMessageSet("Paths"); }
	}

	public static class OltFunctionsReportMode
	{
		public static void SetIxnedexReportMode(this OltFunctionsTemplate f) { throw OltTemplate.NotInMessageSet("The report mode"); }
		public static void SetTelbezoReportMode(this OltFunctionsTemplate f) { throw OltTemplate.NotInMessageSet("The report mode"); }
	}
}
