/*
 * Value class for one subscriber-port multicast group, with conversion to and from the device's
 * message objects. ToTtrGroupList turns a whole list into one of three device list kinds.
 * FromTtrGroup converts a single device group the other way, choosing Type from the group's
 * runtime class. Equals, GetHashCode and CompareTo all skip the fields that the entry's Type does
 * not use. Two entries that differ only in an unused field therefore count as equal and hash
 * alike.
 */
using System;
using System.Collections.Generic;

using Utilities;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    /// <summary>
    /// One multicast group entry for a TELBEZO subscriber port; Type decides which of Vlan and Sa take
    /// part in comparison, hashing and conversion.
    /// </summary>
    public class TelbezoOnuPortMulticastGroup : ICloneable, IComparable
    {
        #region Instance Vars

        [AutoSave]
        public TelbezoOnuPortMulticastGroupTypes Type = TelbezoOnuPortMulticastGroupTypes.UserIdAndDa;
        [AutoSave]
        public UInt16 UserVid = 0;
        [AutoSave]
        public MacAddress Da = MacAddress.Default;
        [AutoSave]
        public UInt16 Vlan = 0;
        [AutoSave]
        public MacAddress Sa = MacAddress.Default;

        #endregion

        #region Constructors

        public TelbezoOnuPortMulticastGroup()
        {
        }

        #endregion

        #region Public Methods

        // Converts a list of TELBEZO muilticast groups to their equivalent TTR message,
        // for adding or deleting from an ONU.
        public static VelvaLin.Telbezo.TkTelbezoMulticastGroupListBase ToTtrGroupList(List<TelbezoOnuPortMulticastGroup> pList)
        {
            // All entries must share one Type. The list kind comes from pList[0].Type, and only
            // that kind's fields are copied from each entry.
            if (pList.Count > 0)
            {
                TelbezoOnuPortMulticastGroup group = pList[0];
                switch (group.Type)
                {
                    case TelbezoOnuPortMulticastGroupTypes.UserIdAndDa:
                        {
                            VelvaLin.Telbezo.TkTelbezoMulticastGroupListDa list = new VelvaLin.Telbezo.TkTelbezoMulticastGroupListDa();
                            foreach (TelbezoOnuPortMulticastGroup g in pList)
                            {
                                group = g;
                                VelvaLin.Telbezo.TkTelbezoMulticastDa member = new VelvaLin.Telbezo.TkTelbezoMulticastDa();
                                member.userVid = group.UserVid;
                                member.da = new VelvaLin.TkMacAddr(group.Da);
                                list.labels.Add(member);
                            }
                            return list;
                        }

                    case TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan:
                        {
                            VelvaLin.Telbezo.TkTelbezoMulticastGroupListDaVid list = new VelvaLin.Telbezo.TkTelbezoMulticastGroupListDaVid();
                            foreach (TelbezoOnuPortMulticastGroup g in pList)
                            {
                                group = g;
                                VelvaLin.Telbezo.TkTelbezoMulticastDaVid member = new VelvaLin.Telbezo.TkTelbezoMulticastDaVid();
                                member.userVid = group.UserVid;
                                member.da = new VelvaLin.TkMacAddr(group.Da);
                                member.vid = group.Vlan;
                                list.labels.Add(member);
                            }
                            return list;
                        }

                    case TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndSa:
                        {
                            VelvaLin.Telbezo.TkTelbezoMulticastGroupListDaSa list = new VelvaLin.Telbezo.TkTelbezoMulticastGroupListDaSa();
                            foreach (TelbezoOnuPortMulticastGroup g in pList)
                            {
                                group = g;
                                VelvaLin.Telbezo.TkTelbezoMulticastDaSa member = new VelvaLin.Telbezo.TkTelbezoMulticastDaSa();
                                member.userVid = group.UserVid;
                                member.da = new VelvaLin.TkMacAddr(group.Da);
                                member.sa = new VelvaLin.TkMacAddr(group.Sa);
                                list.labels.Add(member);
                            }
                            return list;
                        }
                }
            }
            // Reached for an empty list or for a Type outside the three cases. Either way, an
            // empty DA-only list is returned rather than null.
            return new VelvaLin.Telbezo.TkTelbezoMulticastGroupListDa();
        }

        // Converts a TELBEZO multicast group from a TTR object to one of our own
        public static TelbezoOnuPortMulticastGroup FromTtrGroup(VelvaLin.Telbezo.TkTelbezoMulticastGroupBase pGroup)
        {
            TelbezoOnuPortMulticastGroup newGroup = new TelbezoOnuPortMulticastGroup();
            // UserVid is copied for every kind. A group of any other class keeps the default Type,
            // UserIdAndDa, along with the default Da.
            newGroup.UserVid = pGroup.userVlan;

            if (pGroup is VelvaLin.Telbezo.TkTelbezoMulticastGroupDa)
            {
                newGroup.Type = TelbezoOnuPortMulticastGroupTypes.UserIdAndDa;
                newGroup.Da = new MacAddress(((VelvaLin.Telbezo.TkTelbezoMulticastGroupDa)pGroup).da.LongMac);
            }
            else if (pGroup is VelvaLin.Telbezo.TkTelbezoMulticastGroupDaVid)
            {
                newGroup.Type = TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan;
                newGroup.Da = new MacAddress(((VelvaLin.Telbezo.TkTelbezoMulticastGroupDaVid)pGroup).da.LongMac);
                newGroup.Vlan = ((VelvaLin.Telbezo.TkTelbezoMulticastGroupDaVid)pGroup).vid;
            }
            else if (pGroup is VelvaLin.Telbezo.TkTelbezoMulticastGroupDaSa)
            {
                newGroup.Type = TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndSa;
                newGroup.Da = new MacAddress(((VelvaLin.Telbezo.TkTelbezoMulticastGroupDaSa)pGroup).da.LongMac);
                newGroup.Sa = new MacAddress(((VelvaLin.Telbezo.TkTelbezoMulticastGroupDaSa)pGroup).sa.LongMac);
            }

            return newGroup;
        }

        #endregion

        #region Public Overridden Methods

        /// <summary>
        /// Null and objects of other types give false; otherwise equality means CompareTo returns
        /// 0.
        /// </summary>
        public override bool Equals(object pObj)
        {
            TelbezoOnuPortMulticastGroup group = pObj as TelbezoOnuPortMulticastGroup;
            if (group == null)
                return false;
            return CompareTo(pObj) == 0;
        }

        public override int GetHashCode()
        {
            // The hashed string holds the Type name and UserVid, plus only the fields that
            // CompareTo looks at for that Type. Example: a UserIdAndDaAndVlan entry with user VID
            // 5 hashes the dot-joined Type name, 5, Da and Vlan, so its Sa never changes the hash.
            // This keeps equal entries hashing alike.
            string full = String.Format("{0}.{1}", Type, UserVid);
            string tofind = "";
            switch (Type)
            {
                case TelbezoOnuPortMulticastGroupTypes.UserIdAndDa:
                    tofind = String.Format("{0}.{1}", full, Da);
                    break;
                case TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan:
                    tofind = String.Format("{0}.{1}.{2}", full, Da, Vlan);
                    break;
                case TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndSa:
                    tofind = String.Format("{0}.{1}.{2}", full, Da, Sa);
                    break;
            }
            return tofind.GetHashCode();
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Every field is carried over, including the ones the current Type ignores. A clone whose
        /// Type is changed afterwards therefore still has its Vlan and Sa.
        /// </summary>
        public object Clone()
        {
            TelbezoOnuPortMulticastGroup group = new TelbezoOnuPortMulticastGroup();
           group.Type = Type;
           group.UserVid = UserVid;
           group.Da = Da;
           group.Vlan = Vlan;
           group.Sa = Sa;
           return group;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Ordering is by Type, then UserVid, then Da, then Vlan or Sa as Type requires; a null or
        /// non-group argument returns 0. Example: two UserIdAndDa entries with the same user VID
        /// and DA compare as 0 even if their Vlan values differ.
        /// </summary>
        public int CompareTo(object obj)
        {
            TelbezoOnuPortMulticastGroup group = obj as TelbezoOnuPortMulticastGroup;
            if (group == null)
                return 0;
            int cmp = Type.CompareTo(group.Type);
            if (cmp != 0)
                return cmp;
            cmp = UserVid.CompareTo(group.UserVid);
            if (cmp != 0)
                return cmp;
            cmp = Da.CompareTo(group.Da);
            if (cmp != 0)
                return cmp;

            // Checking only this object's Type is enough, because a differing Type has already
            // returned above.
            if (Type == TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndVlan)
            {
                cmp = Vlan.CompareTo(group.Vlan);
                if (cmp != 0)
                    return cmp;
            }
            else if (Type == TelbezoOnuPortMulticastGroupTypes.UserIdAndDaAndSa)
            {
                cmp = Sa.CompareTo(group.Sa);
                if (cmp != 0)
                    return cmp;
            }

            return 0;
        }

        #endregion
    }
}
