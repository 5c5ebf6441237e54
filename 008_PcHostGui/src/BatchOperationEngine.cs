using System.Collections.Generic;
using PcHostGui.Templates;

namespace PcHostGui
{
	/// <summary>Applies and reverts many device templates in one go, for the provisioning and domain dialogs.</summary>
	public static class BatchOperationEngine
	{
		/// <summary>
		/// Applies each template in order, except those with nothing to apply (e.g. a port that only holds settings
		/// templates, which the import lists too); returns those whose apply failed or threw.
		/// </summary>
		public static List<DeviceTemplate> ApplyAll(List<DeviceTemplate> toApply)
		{
			var failed = new List<DeviceTemplate>();
			foreach (DeviceTemplate t in toApply)
			{
				if (!t.HasApply || !t.IncludeInBatchApply)
					continue;
				bool ok;
				try { ok = t.ApplySingle(); }
				catch (System.Exception) { ok = false; }
				if (!ok)
					failed.Add(t);
			}
			return failed;
		}

		/// <summary>Reads back from the device every dirty template of the profile under target.</summary>
		public static void RevertAllDirty(DeviceTemplate target, ImportExportProfile profile)
		{
			if (target.Dirty && profile.IsIncluded(target) && target.HasRevert)
				target.RevertSingle();
			foreach (Template t in target.Children)
				if (t is DeviceTemplate)
					RevertAllDirty((DeviceTemplate)t, profile);
		}
	}
}
