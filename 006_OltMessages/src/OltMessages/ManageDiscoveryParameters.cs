using System;
using Utilities;
using System.IO;

namespace OltMessages
{
    /// <summary>
    ///Used to retrieve or change the discovery parameters, not just for a port
    ///but for the whole device. (there is only one discovery entity per OLT)
    /// </summary>
    public class ManageDiscoveryParameters : Message, ICloneable, IGetMessage, ISetMessage, INoLabel
    {
        /// <summary>
        /// Discovery period in milliseconds
        /// </summary>
        public ushort discoveryPeriod;
        /// <summary>
        /// Discovery window size in nano seconds.
        /// </summary>
        public uint discoveryWindow;

        /// <summary>
        /// Selects both the message id and the payload layout, so it must be changed only through
        /// SetToGetMessage or SetToSetMessage.
        /// </summary>
        bool setMsg = false;
        /// <summary>
        /// Create a new Manage Discovery Parameters message
        /// </summary>
        public ManageDiscoveryParameters()
        {
            // Starts as a get request, which carries no payload beyond the common header.
            SetToGetMessage();
        }
     
        public void SetToGetMessage()
        {
            setMsg = false;
            msgId = (ushort)MessageIds.GetDiscoveryParameters;
        }

        public void SetToSetMessage()
        {
            setMsg = true;
            msgId = (ushort)MessageIds.SetDiscoveryParameters;
        }
        /// <summary>
        /// Pack the message into a byte array
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            // Stored so the reply can be matched to this request by its correlation tag.
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
            // A get request sends an empty body; only a set carries the 2-byte period then the
            // 4-byte window, 6 bytes in all.
            if (setMsg)
            {
                b.Write(discoveryPeriod);
                b.Write(discoveryWindow);
            }
            return Pack(corrTag, st.ToArray());
        }
        /// <summary>
        /// unpack data into this message
        /// </summary>
        /// <param name="data">byte array of data to unpack</param>
        public override void Unpack(byte[] data)
        {
            System.IO.BinaryReader br;
            Unpack(data, out br);
            // A set reply carries no values, so reading on would run past its end.
            if (setMsg) return;
            // Field order must mirror Pack: 16-bit period first, then 32-bit window.
            discoveryPeriod = br.ReadUInt16();
            discoveryWindow = br.ReadUInt32();
        }

        public override string MessageData()
        {
            return string.Format("Discovery Window {0}\nDiscovery Period {1}",discoveryWindow,
                discoveryPeriod);
        }

        public override bool Equals(object obj)
        {
            // A derived type never compares equal, even with the same field values.
            if (obj == null || GetType() != obj.GetType()) return false;

            ManageDiscoveryParameters x = (ManageDiscoveryParameters)obj;
            return discoveryPeriod == x.discoveryPeriod
                && discoveryWindow == x.discoveryWindow;
        }

        public static bool operator ==(ManageDiscoveryParameters a, ManageDiscoveryParameters b)
        {
            return Object.Equals(a, b);
        }

        public static bool operator !=(ManageDiscoveryParameters a, ManageDiscoveryParameters b)
        {
            return !Object.Equals(a, b);
        }

        public override int GetHashCode()
        {
            // Equal messages can still give different hash codes here, so these objects do not
            // work as dictionary keys by value.
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The copy starts as a get message whatever mode this one is in.
            return new ManageDiscoveryParameters()
            {
                discoveryPeriod = this.discoveryPeriod,
                discoveryWindow = this.discoveryWindow
            };
        }
    }
}
