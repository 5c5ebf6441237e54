/*
 * Gets or sets IGMP snooping parameters for one ONU, named by OnuLabel and also exposed as
 * LinkLabel. Pack always writes the label. Only for the set id does it add the robustness and
 * last-member-query counts, the port entries and two bitmaps; a get request is the label alone.
 * Unpack consumes the echoed label, then parses the parameters only for a get reply.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;

namespace OltMessages
{
    public class ManageOnuIgmpMessage : Message, ILinkLabel, ISetMessage, IGetMessage
    {
        public MacAddress OnuLabel = MacAddress.Default;
        public byte RobustnessCount = 2;
        public byte LastMemberQueryCount = 1;        

        public byte portCount = 2;
        /// <summary>
        /// The two default ports match the default portCount of 2. Pack packs portCount entries
        /// from this array, so raising portCount without enlarging portSetup runs past its end.
        /// </summary>
        public OnuIgmpPort[] portSetup = { new OnuIgmpPort(), new OnuIgmpPort() };
        public ushort GroupForwardingQualifierBitmap = 1;
        public byte SnoopingOptionsBitmap = 0;

        public ManageOnuIgmpMessage()
        {
        }

        public ManageOnuIgmpMessage(MacAddress OnuMac)
        {
            OnuLabel = OnuMac;
        }

        #region ISetMessage Members

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetIGMPSnoopingParameters;
        }

        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetIGMPSnoopingParameters;
        }
        #endregion

        #region ICanGetSetLengthHelper Members

        /// <summary>
        /// Both SetLength overloads pass this object to ICanGetSetLengthHelper, which does the
        /// work.
        /// </summary>
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            OnuLabel.Pack(bw);

            if (msgId == (ushort)MessageIds.SetIGMPSnoopingParameters)
            {

                bw.Write(RobustnessCount);
                bw.Write(LastMemberQueryCount);
                bw.Write(portCount);
                for (int i = 0; i < portCount; i++)
                {
                    portSetup[i].Pack(bw);
                }
                // The bitmap goes out as a big-endian 16-bit value, followed by the single options
                // byte.
                bw.Write(GroupForwardingQualifierBitmap);
                bw.Write(SnoopingOptionsBitmap);
                
            }

            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;

            base.Unpack(data, out br);
            

            MacAddress label = new MacAddress(br);

            if(msgId == (ushort)MessageIds.GetIGMPSnoopingParameters)
            {
                RobustnessCount = br.ReadByte();
                LastMemberQueryCount = br.ReadByte();
                portCount = br.ReadByte();
                // portSetup is replaced with exactly the number of ports the reply reports.
                portSetup = new OnuIgmpPort[portCount];
                for (int i = 0; i < portCount; i++)
                {
                    portSetup[i] = new OnuIgmpPort();
                    portSetup[i].Unpack(br);
                }

                
                // For backwards compatibility.
                try
                {
                    // A reply without the trailing bitmaps ends early. The read failure is
                    // swallowed and both bitmaps keep their earlier values. If only the options
                    // byte is missing, the bitmap is still updated.
                    GroupForwardingQualifierBitmap = br.ReadUInt16();
                    SnoopingOptionsBitmap = br.ReadByte();
                }
                catch(Exception){
                }
                
            }
        }
        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return OnuLabel;
            }
            set
            {
                OnuLabel = value;
            }
        }

        #endregion
    }
}
