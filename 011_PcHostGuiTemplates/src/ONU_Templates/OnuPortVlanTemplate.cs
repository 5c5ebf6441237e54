/*
 * Holds a port's VLAN settings: a forwarding policy, a default VLAN and a list of VLANs, each with
 * an egress tag modification. Apply sends them in one TkOnuPortVlan set, writing the same policy
 * for ingress and egress and sending each VLAN untranslated; revert reads them back with a get,
 * restoring only the ingress policy. The add, remove and toggle helpers work on the list by VID,
 * and AddVlan keeps it sorted.
 */
using System;
using System.Collections.Generic;
using PcHostGui.Templates.Common_Templates;
using VelvaLin.SwitchProvisioning;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.ExternalSwitch, PortNums.All)]
    public class OnuPortVlanTemplate : PortSettingsTemplate
    {
        /// <summary>
        /// One VLAN entry; its ordering by Vid is what lets AddVlan sort the list.
        /// </summary>
        public class Vlan : IComparable
        {
            [AutoSave]
            public ushort Vid = 0;
            [AutoSave]
            public OnuPortVlanTagModification TagModification = OnuPortVlanTagModification.PassUnmodified;

            public Vlan() { }

            #region IComparable Members

            /// <summary>
            /// Orders ascending by Vid for List.Sort; an object that is not a Vlan compares as
            /// equal (0).
            /// </summary>
            public int CompareTo(object pOther)
            {
                if (pOther is Vlan)
                {
                    return this.Vid.CompareTo(((Vlan)pOther).Vid);
                }
                else
                {
                    return 0;
                }
            }
            #endregion
        }



        public OnuPortVlanTemplate(OnuPortTemplate pParent)
            : base("Port VLAN", pParent)
        { }


        protected override bool ApplySingleInner()
        {
            TkOnuPortVlan set = new TkOnuPortVlan();
            set.onuPort = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            // Options are always sent as zero.
            set.opts = 0;
            set.ingressPolicy = (VelvaLin.SwitchProvisioning.TkOnuPortVlanPolicy)this.ForwardingPolicy;
            // Egress always gets the ingress policy, which is why revert reads back only
            // ingressPolicy.
            set.egressPolicy = set.ingressPolicy;
            set.portDefaultVlan = new VelvaLin.TkVlanTag(this.DefaultVlan);
            foreach (Vlan v in this.Vlans)
            {
                TkOnuPortVlanSingle s = new TkOnuPortVlanSingle();
                s.ingressVlan = new VelvaLin.TkVlanTag(v.Vid);
                // Translated VLAN equals the ingress VLAN and ingressMod is zero, so only the
                // egress tag modification varies per VLAN.
                s.translatedVlan = s.ingressVlan;
                s.ingressMod = 0;
                s.egressMod = (VelvaLin.SwitchProvisioning.TkOnuPortVlanMod)v.TagModification;
                s.reserved = 0;
                set.vlans.Add(s);
            }
            return (Comm.SendSet(set) == MessageResult.OK);
        }
        protected override bool RevertSingleInner()
        {
            TkOnuPortVlan rev = new TkOnuPortVlan();
            rev.onuPort = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            if (Comm.SendGet(rev) != MessageResult.OK)
            {
                return false;
            }
            this.ForwardingPolicy = (OnuPortVlanForwardingPolicies)rev.ingressPolicy;
            // The default VLAN is kept as the raw tag value of the returned VLAN tag.
            this.DefaultVlan = rev.portDefaultVlan.tag;
            this.Vlans.Clear();
            foreach (TkOnuPortVlanSingle s in rev.vlans)
            {
                Vlan v = new Vlan();
                // Only the ingress VID and egress modification are kept; the list stays in the
                // order the device returned, unsorted.
                v.Vid = s.ingressVlan.tag;
                v.TagModification = (OnuPortVlanTagModification)s.egressMod;
                this.Vlans.Add(v);
            }
            return true;
        }


        /// <summary>
        /// Adds without checking for an existing entry, then re-sorts; e.g. list [10, 30] plus 20
        /// gives [10, 20, 30]. AddOrRemoveVlan is the path that avoids duplicates.
        /// </summary>
        public void AddVlan(ushort pVid)
        {
            Vlan v = new Vlan();
            v.Vid = pVid;
            this.Vlans.Add(v);
            this.Vlans.Sort();
        }
        public void RemoveVlan(ushort pVid)
        {
            this.Vlans.RemoveAll(delegate(Vlan v) { return (v.Vid == pVid); });  // removes all copies if more than one somehow gets accidentally added
        }
        /// <summary>
        /// Adds a VLAN with the specified VID if it is not present, otherwise removes it.
        /// </summary>
        /// <param name="pVid">Vid of vlan to toggle.</param>
        public void AddOrRemoveVlan(ushort pVid)
        {
            // Toggles: with [10, 20], calling with 20 leaves [10]; calling again restores [10,
            // 20].
            if (this.ContainsVlan(pVid))
            {
                this.RemoveVlan(pVid);
            }
            else
            {
                this.AddVlan(pVid);
            }
        }
        /// <summary>
        /// Returns true if the specified vid is in this template, false if it's not.
        /// </summary>
        public bool ContainsVlan(ushort pVid)
        {
            return (this.IndexOfVlan(pVid) >= 0);
        }
        /// <summary>
        /// Returns the index in this.Vlans of the vlan with the specified VID, or
        /// -1 if that VID is not in this.Vlans.
        /// </summary>
        public int IndexOfVlan(ushort pVid)
        {
            // Linear scan that returns the first matching index, so with duplicates only the
            // earliest is reported.
            for (int n = 0; n < this.Vlans.Count; n++)
            {
                if (this.Vlans[n].Vid == pVid)
                {
                    return n;
                }
            }
            return -1;
        }

        /// <summary>
        /// Cast directly to the message policy enum on apply, so the numeric values must match.
        /// </summary>
        [AutoSave]
        public OnuPortVlanForwardingPolicies ForwardingPolicy = OnuPortVlanForwardingPolicies.IgnoreVid;
        /// <summary>
        /// Sent as the port default VLAN tag; zero until set or reverted.
        /// </summary>
        [AutoSave]
        public ushort DefaultVlan = 0;
        /// <summary>
        /// Sent in list order; AddVlan keeps it sorted by Vid, but revert and direct edits may not.
        /// </summary>
        [AutoSave]
        public List<Vlan> Vlans = new List<Vlan>();
    }
}
