/*
 * Read-only view of the OLT's IGMP CAC bandwidth values. Revert fetches them with one get and
 * replaces Bandwidths with a new list copied from the returned per-VLAN array, and the template is
 * left out of batch apply. On a failed get the old list stays.
 */
using System;
using System.Collections.Generic;
using VelvaLin.Igmp;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltIgmpCacStatusTemplate : OltSettingsTemplate
    {
        [AutoSave]
        public List<UInt32> Bandwidths = new List<uint>();

        public OltIgmpCacStatusTemplate(OltTemplate pParent)
            :base ("IGMP CAC Status", pParent)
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
            TkOltIgmpCacStatus msg = new TkOltIgmpCacStatus();
            if (Comm.SendGet(msg) != MessageResult.OK)
            {
                return false;
            }
            else
            {
                Bandwidths = new List<uint>(msg.bwForVlan);
                return true;
            }
        }
    }
}
