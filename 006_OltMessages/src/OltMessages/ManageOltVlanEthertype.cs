/*
 * Reads or changes the VLAN EtherType the OLT uses and whether it applies upstream and downstream.
 * The id set by SetToGetMessage or SetToSetMessage decides the payload. A get request is empty and
 * its reply carries the three values, while a set request carries them and its reply is not
 * parsed. Any other id makes Pack and Unpack throw.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;
using FrameParsing;

namespace OltMessages
{
    public class ManageOltVlanEthertype : Message, IGetMessage, ISetMessage
    {
        /// <summary>
        /// Defaults to 0x8100, the 802.1Q tag type, so a set sent without assigning it writes that
        /// value.
        /// </summary>
        public ushort VlanEthertype = 0x8100;
        /*SONU005590  (ONU4S) SET LLC and SNAP VLAN TO ONU 
            All three vlans can be set independently to one of five EtherTypes:
						
            0x8100 – 802.1Q
            0x88A8 – 802.1AD
            0x9100 – non-standard
            0x9200 – non-standard
            0x9300 – non-standard
         */
        public byte UseForUpstream;
        public byte UseForDownStream;
        #region IGetMessage Members

        public void SetToGetMessage()
        {
            msgId = ((ushort)MessageIds.GetOltVlanEthertype);
        }

        #endregion

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            if (msgId == (ushort)MessageIds.GetOltVlanEthertype)
            {
                // no data
            }
            else if (msgId == (ushort)MessageIds.SetOltVlanEthertype)
            {
                // Four bytes in order: the EtherType as a big-endian 16-bit value, then the
                // upstream byte and the downstream byte. Unpack reads the get reply in the same
                // order.
                bw.Write(VlanEthertype);
                bw.Write(UseForUpstream);
                bw.Write(UseForDownStream);
            }
            else
                throw new Exception("Cannot pack type " + msgId + " in manage olt vlan ethertype.");

            return base.Pack(corrTag, ms.ToArray());
        }

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetOltVlanEthertype;
        }

        #endregion

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);

            if (msgId == ((ushort)MessageIds.GetOltVlanEthertype))
            {
                VlanEthertype = br.ReadUInt16();
                UseForUpstream = br.ReadByte();
                UseForDownStream = br.ReadByte();
            }
            else if (msgId == (ushort)MessageIds.SetOltVlanEthertype)
            {
                // do nothing...exactly what was sent
            }
            else
                throw new Exception("Cannot unpack type " + msgId + " in manage olt vlan ethertype.");

        }
    }
}
