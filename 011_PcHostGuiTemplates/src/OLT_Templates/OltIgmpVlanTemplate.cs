/*
 * Mirrors the OLT's IGMP VLAN configuration. That configuration has a first-come-first-served
 * bandwidth pool with its alarm levels, plus a list of per-VLAN entries. Each entry pairs a
 * network VLAN with an EPON VLAN and carries bandwidth limits and alarm levels. Apply copies the
 * pool values and every list entry into one configuration message and sends it as a single set.
 * Revert gets that message and rebuilds both the pool fields and the list from the reply.
 */
using System;
using System.Collections.Generic;

using Utilities;
using VelvaLin.Igmp;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltIgmpVlanTemplate : OltSettingsTemplate
    {
        #region Embeded Classes

        /// <summary>
        /// One VLAN row as edited in the template. Each auto-saved field maps one-to-one onto a
        /// field of the device's per-VLAN record. The bandwidth values pass through unchanged into
        /// fields named in kbps, so the default MaxVidBw of 1000000 is sent as 1000000 kbps.
        /// </summary>
        public class IgmpVlan
        {
            [AutoSave] public UInt16 NetworkVid = 0;
            [AutoSave] public UInt16 EponVid = 0;
            [AutoSave] public UInt32 MinVidBw = 0;
            [AutoSave] public UInt32 MaxVidBw = 1000000;
            [AutoSave] public UInt32 DefaultPerChannelBw = 0;
            [AutoSave] public UInt32 BwAlarmSetLevel = 0;
            [AutoSave] public UInt32 BwAlarmClearLevel = 0;
        }

        #endregion

        #region Instance Vars

        [AutoSave] public UInt32 FcfsPoolSize = 0;
        [AutoSave] public UInt32 FcfsAlarmSetLevel = 0;
        [AutoSave] public UInt32 FcfsAlarmClearLevel = 0;
        [AutoSave] public List<IgmpVlan> Vlans = new List<IgmpVlan>();

        #endregion

        #region Constructors

        public OltIgmpVlanTemplate(OltTemplate pParent)
            : base("IGMP VLAN", pParent)
        { }

        #endregion

        #region Protected Methods

        protected override bool ApplySingleInner()
        {
            TkOltIgmpVlanConfiguration cfg = new TkOltIgmpVlanConfiguration();
            cfg.fcfsPoolSizeKbps = FcfsPoolSize;
            cfg.fcfsAlarmSet = FcfsAlarmSetLevel;
            cfg.fcfsAlarmClear = FcfsAlarmClearLevel;
            // The whole list goes out in one message, in list order; an empty Vlans list adds no
            // entries to the message.
            foreach (IgmpVlan v in Vlans)
            {
                TkOltIgmpVlan vlan = new TkOltIgmpVlan();
                vlan.networkVlan = new VelvaLin.TkVlanTag(v.NetworkVid);
                vlan.eponVlan = new VelvaLin.TkVlanTag(v.EponVid);
                vlan.minGuaranteedBwKbps = v.MinVidBw;
                vlan.maxAllowedBwKpbs = v.MaxVidBw;
                vlan.defaultPerChBwKbps = v.DefaultPerChannelBw;
                vlan.perVlanAlarmClearKbps = v.BwAlarmClearLevel;
                vlan.perVlanAlarmSetKbps = v.BwAlarmSetLevel;
                cfg.vlans.Add(vlan);
            }
            return Comm.SendSet(cfg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOltIgmpVlanConfiguration cfg = new TkOltIgmpVlanConfiguration();
            if (Comm.SendGet(cfg) != MessageResult.OK)
                return false;

            FcfsPoolSize = cfg.fcfsPoolSizeKbps;
            FcfsAlarmSetLevel = cfg.fcfsAlarmSet;
            FcfsAlarmClearLevel = cfg.fcfsAlarmClear;
            // Clearing and then refilling makes the list match the reply exactly, so rows no
            // longer on the device disappear. This runs only after a successful get, so a failed
            // read keeps the old list.
            Vlans.Clear();
            foreach (TkOltIgmpVlan tVlan in cfg.vlans)
            {
                IgmpVlan vlan = new IgmpVlan();
                vlan.NetworkVid = tVlan.networkVlan.tag;
                vlan.EponVid = tVlan.eponVlan.tag;
                vlan.MinVidBw = tVlan.minGuaranteedBwKbps;
                vlan.MaxVidBw = tVlan.maxAllowedBwKpbs;
                vlan.DefaultPerChannelBw = tVlan.defaultPerChBwKbps;
                vlan.BwAlarmClearLevel = tVlan.perVlanAlarmClearKbps;
                vlan.BwAlarmSetLevel = tVlan.perVlanAlarmSetKbps;
                Vlans.Add(vlan);
            }
            return true;
        }

        #endregion
    }
}
