/*
 * Gets or sets the VLAN EtherType on a single ONU, along with its upstream and downstream use.
 * Both requests start with the ONU label, and a set adds the EtherType and the two flag bytes.
 * Both replies must echo the same label or Unpack throws, and only a get reply carries values to
 * read. Any id other than the two set by SetToGetMessage and SetToSetMessage throws.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;

namespace OltMessages
{
    public class ManageOnuVlanEthertype: Message,IGetMessage,ISetMessage
    {
        /// <summary>
        /// Starts as null, so SetOnu or a direct assignment must come before Pack, which calls Pack
        /// on this label for both ids.
        /// </summary>
        public MacAddress OnuLabel = null;
        public ushort VlanEthertype = 0x8100;
        public byte UseForUpstream;
        public byte UseForDownStream;
        #region IGetMessage Members

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetOnuVlanEthertype;
        }

        #endregion

        public void SetOnu(MacAddress mac)
        {
            OnuLabel = mac;
        }

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            if (msgId == (ushort)MessageIds.GetOnuVlanEthertype)
            {
                OnuLabel.Pack(bw);
            }
            else if (msgId == (ushort)MessageIds.SetOnuVlanEthertype)
            {
                OnuLabel.Pack(bw);
                // Set payload after the label: the EtherType as a big-endian 16-bit value, then
                // the upstream byte and the downstream byte. A get reply is read back in this
                // order.
                bw.Write(VlanEthertype);
                bw.Write(UseForUpstream);
                bw.Write(UseForDownStream);
            }
            else
                throw new Exception("Cannot pack type " + msgId + " in manage onu vlan ethertype.");

            return base.Pack(corrTag, ms.ToArray());
        }

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetOnuVlanEthertype;
        }

        #endregion

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);

            if (msgId == (ushort)MessageIds.GetOnuVlanEthertype)
            {
                MacAddress label = new MacAddress(br);
                // Checking the label first catches a reply meant for another ONU before its values
                // overwrite this object.
                if (label != OnuLabel)
                {
                    throw new Exception("Entity returned " + label + " does not equal entity sent " + OnuLabel + " in unpacking manage onu vlan ethertype.");
                }
                VlanEthertype = br.ReadUInt16();
                UseForUpstream = br.ReadByte();
                UseForDownStream = br.ReadByte();
            }
            else if (msgId == (ushort)MessageIds.SetOnuVlanEthertype)
            {
                MacAddress label = new MacAddress(br);
                if (label != OnuLabel)
                {
                    throw new Exception("Entity returned " + label + " does not equal entity sent " + OnuLabel + " in unpacking manage onu vlan ethertype.");
                }
                //do nothing
            }
            else
                throw new Exception("Cannot unpack type " + msgId + " in manage onu vlan ethertype.");

        }
    }
}
