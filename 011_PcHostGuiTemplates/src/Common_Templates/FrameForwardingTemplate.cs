/*
 * Keeps up to 16 on/off group flags packed into one 16-bit bitmap that derived templates send to
 * or read from a device. Bit n stands for group n, and the accessors ignore any group outside
 * 0–15.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Utilities;
using PcHostGui.Localization;

using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Templates.Common_Templates
{
	public abstract class FrameForwardingTemplate : DeviceTemplate
	{
		[AutoSave]
		public UInt16 Bitmap= 0;

		public FrameForwardingTemplate(string pName, DeviceTemplate pParent)
			: base(pName, pParent)
		{
		}

		public bool GetGroupSet(int pGroup)
		{
			if (pGroup >= 0 && pGroup < 16)
			{
				// The mask is built by shifting 1 left by the group number; for example, group 3
				// tests against 0x0008.
				return (Bitmap & (1 << pGroup)) != 0;
			}
			return false;
		}
		public void SetGroupSet(int pGroup, bool pSet)
		{
			// An out-of-range group is silently ignored, so the bitmap is left unchanged.
			if (pGroup >= 0 && pGroup < 16)
			{
				if (pSet)
				{
					Bitmap |= (ushort)(1 << pGroup);
				}
				else
				{
					Bitmap &= (ushort)~(1 << pGroup);
				}
			}
		}

		public abstract OnuTemplate Onu
		{
			get;
		}
	}
}
