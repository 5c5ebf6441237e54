/*
 * Holds one link's info structure as a settings child of a link. It is left out of batch apply.
 * Revert reads the structure back from the device using the link's MAC, and ApplyInfo lets a
 * caller install an already-known structure without a round trip.
 */
using System.Linq;
using PcHostGui.Templates.Common_Templates;
using Utilities;

namespace PcHostGui.Templates.Link_Templates
{
	[LinkSettings(OltProductIds.All, OnuProductIds.All)]
	public class LinkInfoTemplate : LinkSettingsTemplate
	{
		[AutoSave]
		public LinkInfoStructure Info = new LinkInfoStructure();

		public LinkInfoTemplate(LinkTemplate pParent)
			: base("Link Info", pParent)
		{
		}

		public override bool IncludeInBatchApply
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Keeps the given object itself rather than a copy, then clears the dirty flag.
		/// LinkTemplate.GetLabelString shows the LLID only when this child is not dirty.
		/// </summary>
		public void ApplyInfo(LinkInfoStructure pInfo)
		{
			Info = pInfo;
			SetNotDirty();
		}

		protected override bool RevertSingleInner()
		{
			// The read is delegated to the structure, which receives this template's connection
			// and the owning link's MAC. Its boolean result becomes the revert result.
			return Info.Revert(this.Comm, Link.Mac);
		}
	}
}
