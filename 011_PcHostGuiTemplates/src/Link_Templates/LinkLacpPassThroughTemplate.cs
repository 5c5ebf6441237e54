/*
 * Lets the user set a link's LACP pass-through port bitmap, which is the inherited Bitmap field.
 * Apply writes that bitmap to the device in one set message addressed by the link's MAC. Revert
 * reads it back with a get message and copies it into Bitmap. The parent must be a LinkTemplate,
 * because the Link property casts Parent to that type.
 */
using System.Windows.Forms;
using System.Drawing;
using Utilities;
using PcHostGui.Localization;

using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Templates.Link_Templates
{
	[LinkSettings(OltProductIds.All, OnuProductIds.All)]
	public class LinkLacpPassThroughTemplate : FrameForwardingTemplate
	{
		public LinkTemplate Link
		{
			get { return (LinkTemplate)Parent; }
		}

		public override FirstClassDeviceTemplate FirstClassDevice
		{
			get { return Link; }
		}

		public override OnuTemplate Onu
		{
			get { return Link.Onu; }
		}

		public LinkLacpPassThroughTemplate(LinkTemplate pParent)
			: base("LACP Pass Through", pParent)
		{
		}

		protected override bool ApplySingleInner()
		{
			VelvaLin.Orphan.TkOnuLinkLacpConfig pMessage= new VelvaLin.Orphan.TkOnuLinkLacpConfig();
			pMessage.target= new VelvaLin.TkTaggedOnuLinkLabel(Link.Mac);
			pMessage.portBmp= this.Bitmap;
			return Comm.SendSet(pMessage) == MessageResult.OK;
		}

		protected override bool RevertSingleInner()
		{
			VelvaLin.Orphan.TkOnuLinkLacpConfig pMessage= new VelvaLin.Orphan.TkOnuLinkLacpConfig();
			pMessage.target= new VelvaLin.TkTaggedOnuLinkLabel(Link.Mac);
			// SendGet fills portBmp in the same message object, so the bitmap is only copied after
			// an OK result; on failure Bitmap keeps its old value.
			if(Comm.SendGet(pMessage) != MessageResult.OK)
			{
				return false;
			}
			else
			{
				this.Bitmap = pMessage.portBmp;
				return true;
			}
		}
	}
}
