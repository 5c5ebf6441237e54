/*
 * Adds, deletes or lists IGMP multicast groups on an ONU, where each group is an IPv4 address
 * bound to a UNI port. IgmpGroup holds one entry and compares by address and port.
 * ManageOnuIgmpGroup always sends the ONU label first. Add and delete requests follow it with a
 * count and five bytes per group, and a get request sends nothing more. Add and delete replies are
 * skipped; any other reply is checked for the same label and then replaces Groups with the
 * returned entries.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;

namespace OltMessages
{
    public class IgmpGroup
    {
        public byte[] IGMPGroupAddress = new byte[4];
        public byte UNIPort;

        public IpAddress IgmpGroupAddress
        {
            get
            {
                // The property wraps and unwraps the raw four bytes. Pack and Unpack use the
                // IGMPGroupAddress array directly.
                return new IpAddress(IGMPGroupAddress);
            }
            set
            {
                IGMPGroupAddress = value.GetBytes();
            }
        }

        public IgmpGroup()
        {

        }

        public IgmpGroup(IpAddress i, byte uniPort)
        {
            IgmpGroupAddress = i;
            UNIPort = uniPort;
        }

        public override int GetHashCode()
        {
            // The hash comes from the ToString text, which is the address text, a colon and the
            // port. Groups that print the same therefore hash the same.
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return IgmpGroupAddress.ToString() + ":" + UNIPort;

        }

        public static bool operator ==(IgmpGroup a, IgmpGroup b)
        {
            // Casting to object makes the null checks compare references instead of calling this
            // operator again, which would recurse.
            object c, d;
            c = a;
            d = b;

            if (c == null && d == null) return true;
            else if (c == null || d == null) return false;

            return a.Equals(b);
        }
        public static bool operator !=(IgmpGroup a, IgmpGroup b)
        {
            object c, d;
            c = a;
            d = b;

            if (c == null && d == null) return false;
            else if (c == null || d == null) return true;

            return !a.Equals(b);
        }
        public override bool Equals(object obj)
        {
            // An object that is not an IgmpGroup is unequal.
            if (!(obj is IgmpGroup)) return false;
            IgmpGroup p = (IgmpGroup)obj;
            // The address comparison goes through the IpAddress inequality operator on two
            // IpAddress values newly built by the property.
            if (p.IgmpGroupAddress  != IgmpGroupAddress) return false;
            if (p.UNIPort != UNIPort) return false;
            return true;

        }
    }

    public class ManageOnuIgmpGroup : Message, IGetMessage, IAddMessage, IDeleteMessage
    {
        public MacAddress OnuLabel;
        public byte numGroups;
        public IgmpGroup[] Groups;

        public ManageOnuIgmpGroup()
        {
            OnuLabel = MacAddress.Default;
            numGroups = 0;
            // Creates 100 empty groups up front, so callers can fill entries and set numGroups
            // without building the array. A numGroups above the array length makes Pack index past
            // it.
            Groups = new IgmpGroup[100];
            for(int i = 0; i<Groups.Length; i++)
            {
                Groups[i] = new IgmpGroup();
            }
        }

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetONUIGMPGroup;
        }

        public void SetToAddMessage()
        {
            msgId = (ushort)MessageIds.AddONUIGMPGroup;
        }

        public void SetToDeleteMessage()
        {
            msgId = (ushort)MessageIds.DeleteONUIGMPGroup;
        }

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);


            OnuLabel.Pack(bw);
            if (msgId == (ushort)MessageIds.GetONUIGMPGroup)
            {
                //do nothing
            }
            else if (msgId == (ushort)MessageIds.AddONUIGMPGroup
                    || msgId == (ushort)MessageIds.DeleteONUIGMPGroup)
            {
                // Example: two groups give a count byte of 2 followed by ten bytes, the four
                // address bytes and then the port for each group.
                bw.Write(numGroups);
                for (int i = 0; i < numGroups; i++)
                {
                    bw.Write(Groups[i].IGMPGroupAddress[0]);
                    bw.Write(Groups[i].IGMPGroupAddress[1]);
                    bw.Write(Groups[i].IGMPGroupAddress[2]);
                    bw.Write(Groups[i].IGMPGroupAddress[3]);
                    bw.Write(Groups[i].UNIPort);
                }
            }
            else
                throw new Exception("Unexpected message ID of " + (MessageIds)msgId + " when attempting to pack manage IGMP Group message. ");

            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);
            
            if (msgId == (ushort)MessageIds.AddONUIGMPGroup
                || msgId == (ushort)MessageIds.DeleteONUIGMPGroup)
            {
               //do nothing...all that stuff is repeated
            }
            else
            {
                MacAddress label = new MacAddress(br);
                if (label != OnuLabel)
                    throw new Exception("Unpacking unexpected ONU Label from message with corrTag " + corrTag);

                numGroups = br.ReadByte();
                // Groups is replaced with exactly numGroups entries, so the 100-entry buffer from
                // the constructor is gone after a get reply.
                Groups = new IgmpGroup[numGroups];
                for (int i = 0; i < Groups.Length; i++)
                {
                    Groups[i] = new IgmpGroup();
                    for (int j = 0; j < 4; j++)
                    {
                        Groups[i].IGMPGroupAddress[j] = br.ReadByte();
                    }
                    Groups[i].UNIPort = br.ReadByte();
                }
            }
        }
    }
}
