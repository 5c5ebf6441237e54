/*
 * Keeps the TELBEZO multicast VLAN list of one ONU port and syncs it with the device by
 * difference. Revert reads the port's list from the device, sorts it and stores a copy as the
 * baseline; apply compares the local Vlans with that baseline, sends a delete for VLANs that
 * disappeared and then an add for new ones, and on success makes the local list the new baseline.
 * Only Vlans is saved in XML; the baseline is not.
 */
using System;
using System.Collections.Generic;
using VelvaLin;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    /// <summary>
    /// Represents the TELBEZO multicast vlans associated with each ONU port.
    /// </summary>
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser, OperationModes.Telbezo)]
    public class OnuTelbezoMulticastVlansTemplate : Common_Templates.PortSettingsTemplate
    {
        /// <summary>
        /// Device list as last read or applied; null means it is unknown and forces a read before
        /// the next apply.
        /// </summary>
        List<UInt16> _vlansOnLastRevert = null;

        [AutoSave]
        public List<UInt16> Vlans = new List<ushort>();

        public OnuTelbezoMulticastVlansTemplate(OnuPortTemplate pParent)
            : base("TELBEZO Multicast VLANs", pParent)
        {
        }

        public void SendClearMessage()
        {
            TkTelbezoOnuPortClearMulticastVlan msg = new TkTelbezoOnuPortClearMulticastVlan();
            msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
            Comm.SendAct(msg);
            // The device list is read again before the next apply.
            _vlansOnLastRevert = null;
        }

        protected override bool ApplySingleInner()
        {
            // Without a baseline the device is read first. Local edits made before the first
            // read are kept.
            if (_vlansOnLastRevert == null)
            {
                // Local edits are copied because RevertSingleInner overwrites Vlans with the
                // device list; they are restored afterwards and diffed against the fresh baseline.
                List<UInt16> localVlans = new List<ushort>(Vlans);
                if (!RevertSingleInner())
                    return false;
                Vlans.Clear();
                Vlans.AddRange(localVlans);
            }

            // vlans to add = local - last seen
            List<UInt16> toAdd = new List<ushort>();
            List<UInt16> toDel = new List<ushort>();
            // Example: baseline 10, 20 and local 20, 30 give toAdd 30 and toDel 10; membership
            // uses Contains, so order does not matter.
            foreach (UInt16 vlan in Vlans)
            {
                if (!_vlansOnLastRevert.Contains(vlan))
                    toAdd.Add(vlan);
            }
            // vlans to delete = last seen - local
            foreach (UInt16 vlan in _vlansOnLastRevert)
            {
                if (!Vlans.Contains(vlan))
                    toDel.Add(vlan);
            }

            // Deletes are sent before adds; if either fails the baseline stays unchanged, so the
            // next apply diffs against the old list again.
            if (toDel.Count > 0)
            {
                TkCcOnuPortMulticastVlan delMsg = new TkCcOnuPortMulticastVlan();
                delMsg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
                delMsg.vlanTags.AddRange(toDel.ConvertAll<TkVlanTag>(u=>new TkVlanTag(u)));

                if (Comm.SendDelete(delMsg) != MessageResult.OK)
                    return false;
            }
            if (toAdd.Count > 0)
            {
                TkCcOnuPortMulticastVlan addMsg = new TkCcOnuPortMulticastVlan();
                addMsg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
                addMsg.vlanTags.AddRange(toAdd.ConvertAll<TkVlanTag>(u => new TkVlanTag(u)));

                if (Comm.SendAdd(addMsg) != MessageResult.OK)
                    return false;
            }

            _vlansOnLastRevert = new List<ushort>(Vlans);
            return true;
        }

        protected override bool RevertSingleInner()
        {
            TkCcOnuPortMulticastVlan msg = new TkCcOnuPortMulticastVlan();
            msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);

            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;

            Vlans.Clear();
            foreach (TkVlanTag tag in msg.vlanTags)
            {
                Vlans.Add(tag.tag);
            }
            // Sorting gives the read list a fixed order in Vlans and in its saved XML.
            Vlans.Sort();
            _vlansOnLastRevert = new List<ushort>(Vlans);
            return true;
        }
    }
}
