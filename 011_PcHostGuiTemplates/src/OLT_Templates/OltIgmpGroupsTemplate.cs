/*
 * Holds a local copy of the OLT's IGMP multicast groups and edits the device one group at a time.
 * Reading replaces the whole Groups list from a TkOltIgmpGroupsByGroup get. Adding and deleting
 * each send a message holding a single group, built around the VLAN plus IPv4 label from
 * MakeLabel, and neither changes Groups. Batch apply leaves the template out.
 */
using System;
using System.Collections.Generic;
using Utilities;
using VelvaLin;
using VelvaLin.Igmp;

namespace PcHostGui.Templates
{
    /// <summary>
    /// How an OLT IGMP group is joined; values as VelvaLin.Igmp.TkOltIgmpJoinWay
    /// (Static, Pinned, RemoveOnNoQueryResponse, Normal).
    /// </summary>
    public enum IgmpJoinWays : byte
    {
        DenyAll = 0,
        PermitSnoopingOnly = 1,
        Unicast = 2,
        PermitAll = 3
    }
}

namespace PcHostGui.Templates.OLT_Templates
{
    /// <summary>
    /// The OLT's IGMP groups (OLT twin of OnuIgmpGroupsTemplate): read with TkOltIgmpGroupsByGroup,
    /// added and deleted one group at a time.
    /// </summary>
    [OltSettings(OltProductIds.All)]
    public class OltIgmpGroupsTemplate : OltSettingsTemplate
    {
        public class IgmpGroup
        {
            [AutoSave]
            public MulticastLabel Label = new MulticastLabel();
            /// <summary>
            /// The FIFO is only read back from the device (igmpFifo); AddEntry sends none.
            /// </summary>
            [AutoSave]
            public ushort Fifo = 0;
            [AutoSave]
            public IgmpJoinWays JoinState = IgmpJoinWays.PermitAll;
        }

        [AutoSave]
        public List<IgmpGroup> Groups = new List<IgmpGroup>();

        public OltIgmpGroupsTemplate(OltTemplate pParent) : base("IGMP Groups", pParent) { }

        /// <summary>
        /// Batch apply skips this template, and groups reach the device through AddEntry and
        /// DeleteEntry.
        /// </summary>
        public override bool IncludeInBatchApply
        {
            get { return false; }
        }

        private static TkMulticastGroupLabelVlanIpV4 MakeLabel(ushort pVid, IpAddress pIp)
        {
            TkMulticastGroupLabelVlanIpV4 label = new TkMulticastGroupLabelVlanIpV4();
            label.vlan = new TkVlanTag(pVid);
            label.ipAddr = new TkIpV4Addr(pIp);
            return label;
        }

        public bool AddEntry(ushort pVid, IpAddress pIp, IgmpJoinWays pJoinWay)
        {
            TkOltIgmpGroupsByGroup msg = new TkOltIgmpGroupsByGroup();
            TkIgmpOneGroupAddGet group = new TkIgmpOneGroupAddGet();
            // An empty tagged OLT label goes with every add and delete; the multicast label alone
            // names the group.
            group.taggedLabel = new TkTaggedOltLabel();
            group.mcastLabel = MakeLabel(pVid, pIp);
            // The cast is by number, so each IgmpJoinWays value is sent as the TkOltIgmpJoinWay
            // with the same byte value. RevertSingleInner maps the reply back the same way.
            group.joinWay = (TkOltIgmpJoinWay)pJoinWay;
            msg.groups.Add(group);
            return Comm.SendAdd(msg) == MessageResult.OK;
        }

        public bool DeleteEntry(ushort pVid, IpAddress pIp, bool pGenerateLeave)
        {
            TkOltIgmpGroupsByGroupDelete msg = new TkOltIgmpGroupsByGroupDelete();
            TkIgmpOneGroupLeave group = new TkIgmpOneGroupLeave();
            group.taggedLabel = new TkTaggedOltLabel();
            group.mcastLabel = MakeLabel(pVid, pIp);
            group.generateLeave = pGenerateLeave;
            msg.groups.Add(group);
            return Comm.SendDelete(msg) == MessageResult.OK;
        }

        /// <summary>
        /// Reads all groups and keeps those of one VLAN.
        /// </summary>
        public bool RevertOneVlan(ushort pVid)
        {
            // A failed read returns false and leaves Groups and listeners untouched. On success
            // every group is loaded first and then those whose label VLAN differs are dropped. For
            // example, groups on VLANs 10, 20 and 10 with pVid 10 leave two.
            if (!RevertSingleInner())
                return false;
            Groups.RemoveAll(delegate(IgmpGroup g) { return g.Label.VlanTag != pVid; });
            SignalChange();
            return true;
        }

        protected override bool RevertSingleInner()
        {
            TkOltIgmpGroupsByGroup msg = new TkOltIgmpGroupsByGroup();
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            // Clearing waits until the get has succeeded, so a failed read keeps the old list.
            Groups.Clear();
            foreach (TkIgmpOneGroupAddGet tkGroup in msg.groups)
            {
                IgmpGroup group = new IgmpGroup();
                group.Label = new MulticastLabel(tkGroup.mcastLabel);
                group.Fifo = tkGroup.igmpFifo;
                group.JoinState = (IgmpJoinWays)tkGroup.joinWay;
                Groups.Add(group);
            }
            return true;
        }
    }
}
