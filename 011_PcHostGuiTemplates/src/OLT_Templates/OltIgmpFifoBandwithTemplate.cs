/*
 * Keeps the IGMP FIFO bandwidth the OLT reports as in use. Revert sends one get and replaces
 * FifoBandwidths with a new list built from the reply, leaving the old list in place on failure.
 * The template is excluded from batch apply.
 */
using System;
using System.Collections.Generic;
using VelvaLin.Igmp;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltIgmpFifoBandwithTemplate : OltSettingsTemplate
    {
        [AutoSave]
        public List<UInt32> FifoBandwidths = new List<uint>();

        public OltIgmpFifoBandwithTemplate(OltTemplate pParent)
            : base("IGMP FIFO Bandwidth", pParent)
        {
        }

        public override bool IncludeInBatchApply
        {
            get
            {
                return false;
            }
        }

        protected override bool RevertSingleInner()
        {
            TkOltFifoBandwidthInUse msg = new TkOltFifoBandwidthInUse();
            if (Comm.SendGet(msg) != MessageResult.OK)
            {
                return false;
            }
            else
            {
                FifoBandwidths = new List<uint>(msg.bwInUse);
                return true;
            }
        }
    }
}
