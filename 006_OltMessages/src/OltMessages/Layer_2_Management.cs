using System;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Message to get the dynamic (learned) mac entries from an onu
    /// </summary>
    public class GetOnuDynamicEntriesMessage : Message, IGetMessage, IPortLabel
    {
        public GetOnuDynamicEntriesMessage(PortLabel portToGet)
        {
            this.portToGet = portToGet;
            // Only one message id applies, so SetToGetMessage sets it again to that same value.
            msgId = (ushort)MessageIds.GetOnuDynamicEntries;
        }
        public GetOnuDynamicEntriesMessage()
        {
            this.portToGet = PortLabel.Default;
            msgId = (ushort)MessageIds.GetOnuDynamicEntries;
        }
        /// <summary>
        /// The onu whose dynamic entries to get Id nibble must be onu id
        /// </summary>
        public PortLabel portToGet = PortLabel.Default;
        /// <summary>
        /// The set of dynamic mac entries on this onu
        /// </summary>
        public MacAddress[] staticEntires = new MacAddress[0];
        /// <summary>
        /// Pack the message into a byte array
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
            
            portToGet.Pack(b);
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
            PortLabel pl = new PortLabel(br);
           // The reply must echo the port sent, or it throws before any entries are read.
           if (pl != portToGet)
                throw new Exception("Returned port label was not the same as the one we sent");
            // A 16-bit count, then that many MAC addresses; a count of 0 gives an empty array.
            UInt16 num = br.ReadUInt16();
            staticEntires = new MacAddress[num];
            for (int i = 0; i < staticEntires.Length;i++)
                staticEntires[i] = new MacAddress(br);
        }

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetOnuDynamicEntries;
        }

        #endregion

        #region IPortLabel Members

        public PortLabel MyPortLabel
        {
            get
            {
                return portToGet;
            }
            set
            {
                portToGet = value;
            }
        }

        #endregion
    }
    /// <summary>
    /// A message to get a static filtering list from an onu
    /// </summary>
    public class GetOnuStaticEntriesMessage : Message, IGetMessage, IPortLabel
    {
        public GetOnuStaticEntriesMessage(PortLabel portToGet)
        {
            this.portToGet = portToGet;
            msgId = (ushort)MessageIds.GetOnuStaticEntries;
        }
        public GetOnuStaticEntriesMessage()
        {
            this.portToGet = PortLabel.Default;
            msgId = (ushort)MessageIds.GetOnuStaticEntries;
        }
        /// <summary>
        /// The onu whose static list to get
        /// </summary>
        public PortLabel portToGet = PortLabel.Default;
        /// <summary>
        /// The static entries gotten from this onu
        /// </summary>
        public Utilities.MacAddress[] staticEntires = new MacAddress[0];
        /// <summary>
        /// Pack the message into a byte array
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
            portToGet.Pack(b);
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
            PortLabel pl = new PortLabel(br);
            if (pl != portToGet)
                throw new Exception("Returned port label was not the same as the one we sent");
            // Same layout as the dynamic reply: echoed port, 16-bit count, then the MACs.
            UInt16 num = br.ReadUInt16();
            staticEntires = new MacAddress[num];
            for (int i = 0; i < staticEntires.Length; i++)
                staticEntires[i] = new MacAddress(br);
        }

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetOnuStaticEntries;
        }

        #endregion

        #region IPortLabel Members

        public PortLabel MyPortLabel
        {
            get
            {
                return portToGet;
            }
            set
            {
                portToGet = value;
            }
        }

        #endregion
    }
    /// <summary>
    /// A base class for querying static or dynamic MAc address lists on an OLT.
    /// </summary>
    public class GetOltEntriesMessageBase : Message, IGetMessage, ILinkLabel, ICanUnpackMoreThanOnce
    {
        /// <summary>
        /// Set by each derived constructor; the base class chooses no message id.
        /// </summary>
        public LogicalLinkLabel linkToGet;
        /// <summary>
        /// Packs this message into a byte array
        /// </summary>
        /// <param name="corrTag">The tag to use in the packet</param>
        /// <returns>The packed packet</returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
            linkToGet.Pack(b);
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
            LogicalLinkLabel pl = new LogicalLinkLabel(br);
            if (pl != linkToGet)
                throw new Exception("Returned link label was not the same as the one we sent");
            // Unpack replaces the list; UnpackMore adds to it for replies that span several
            // frames.
            UInt16 num = br.ReadUInt16();
            entries = new MacAddress[num];
            for (int i = 0; i < entries.Length; i++)
                entries[i] = new MacAddress(br);
        }
        /// <summary>
        /// The MAC entries on the OLT
        /// </summary>
        public Utilities.MacAddress[] entries = new MacAddress[0];

        public override string MessageData()
        {
            string s = "Entries for " + linkToGet + "\n";
            // Each entry goes on its own tab-indented line.
            foreach (MacAddress m in entries)
                s += "\t" + m + "\n";
            return s;
        }
        #region IGetMessage Members

        public void SetToGetMessage()
        {
            // can't do anything here
        }

        #endregion



        #region ILinkLabel Members

        public MacAddress LinkLabel
        {
            get
            {
                return linkToGet.linkMac;
            }
            set
            {
                // Replaces the whole label with a new one made from the MAC alone.
                linkToGet = new LogicalLinkLabel(value);
            }
        }

        #endregion
        /// <summary>
        /// For follow-up frames of one reply: each must echo the same link, and its entries are
        /// added after the ones already held, e.g. 3 held plus 5 new gives 8.
        /// </summary>
        public void UnpackMore(byte[] data)
        {
            System.IO.BinaryReader br;
            Unpack(data, out br);
            LogicalLinkLabel pl = new LogicalLinkLabel(br);
            if (pl != linkToGet)
                throw new Exception("Returned link label was not the same as the one we sent");
            UInt16 moreEntries = br.ReadUInt16();
            // The sum is computed as int, so two 16-bit counts cannot overflow.
            MacAddress[] newEntries = new MacAddress[moreEntries + entries.Length];
            for (int i = 0; i < entries.Length; i++)
                newEntries[i] = entries[i];
            for (int i = entries.Length; i < newEntries.Length; i++)
                newEntries[i] = new MacAddress(br);
            entries = newEntries;
        }
    }
    /// <summary>
    /// A message to query an OLT for its dynamic MAc address list.
    /// </summary>
    public class GetOltDynamicEntriesMessage : GetOltEntriesMessageBase
    {
        public GetOltDynamicEntriesMessage(MacAddress linkMac)
        {
            this.linkToGet = new LogicalLinkLabel(linkMac);
            msgId = (ushort)MessageIds.GetOltDynamicEntries;
        }
        public GetOltDynamicEntriesMessage()
        {
            this.linkToGet = LogicalLinkLabel.Default;
            msgId = (ushort)MessageIds.GetOltDynamicEntries;
        }
    }
    /// <summary>
    /// Message for the OLT (master) rather than the ONU (slave)
    /// Also, since these are static MAC address entries, there is NO our of band signalling
    /// and thus NO learning.
    /// get the static entries on an OLT
    /// </summary>
    public class GetOltStaticEntriesMessage : GetOltEntriesMessageBase
    {
        public GetOltStaticEntriesMessage(MacAddress linkMac)
        {
            this.linkToGet = new LogicalLinkLabel(linkMac);
            msgId = (ushort)MessageIds.GetOltStaticEntries;
        }
        public GetOltStaticEntriesMessage()
        {
            this.linkToGet = LogicalLinkLabel.Default;
            msgId = (ushort)MessageIds.GetOltStaticEntries;
        }
    }
    /// <summary>
    /// Message for adding and removing entries on an OLT. Note this is for
    /// add\remove on the OLT itself. Since these are static entries only! (there are no dynamic entries),
    /// there is no need for Out of band Signalling!
    /// </summary>
    public class ManageOltStaticEntriesMessage : Message, IAddMessage, IDeleteMessage
    {
        public LogicalLinkLabel linkToGet;

        public ManageOltStaticEntriesMessage()
        {
            macToAddDelete = MacAddress.Default;
            linkToGet = LogicalLinkLabel.Default;
           SetToAddMessage();
        }
        public ManageOltStaticEntriesMessage(LogicalLinkLabel linkToGet,MacAddress macToAddDelete)
        {
            this.macToAddDelete = macToAddDelete;
            this.linkToGet = linkToGet;
            SetToAddMessage();
        }
        /// <summary>
        /// MAc to add or delete
        /// </summary>
        public MacAddress macToAddDelete;

        public void SetToAddMessage()
        {
            msgId = (ushort)MessageIds.AddOltStaticBridgingEntry;
        }

        public void SetToDeleteMessage()
        {
            msgId = (ushort)MessageIds.DeleteOltStaticBridgingEntry;
        }
        /// <summary>
        /// Pack the message into a byte array
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
           // The link label comes before the MAC, matching the order the device echoes.
           linkToGet.Pack(b);
            macToAddDelete.Pack(b);
            return Pack(corrTag, st.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            System.IO.BinaryReader br;
            Unpack(data, out br);
            LogicalLinkLabel pl = new LogicalLinkLabel(br);
            // Only the echoed link label is checked; a mismatch throws.
            if (pl != linkToGet)
                throw new Exception("Returned port label was not the same as the one we sent");
        }
    }
    /// <summary>
    /// A message to add or delete a static entry on an ONU.
    /// </summary>
    public class ManageOnuStaticEntriesMessage : Message, IAddMessage, IDeleteMessage
    {
        public PortLabel onuPort;

        public ManageOnuStaticEntriesMessage()
        {
            macToAddDelete = MacAddress.Default;
            onuPort = PortLabel.Default;
            SetToAddMessage();
        }
        public ManageOnuStaticEntriesMessage(PortLabel onuPort,MacAddress macToAddDelete)
        {
            this.macToAddDelete = macToAddDelete;
            this.onuPort = onuPort;
            SetToAddMessage();
        }
        /// <summary>
        /// the mac address to add or delete
        /// </summary>
        public MacAddress macToAddDelete;

        public void SetToAddMessage()
        {
            msgId = (ushort)MessageIds.AddOnuStaticEntry;
        }

        public void SetToDeleteMessage()
        {
            msgId = (ushort)MessageIds.DeleteOnuStaticEntry;
        }

        /// <summary>
        /// Pack the message into a byte array
        /// </summary>
        /// <param name="corrTag"></param>
        /// <returns></returns>
        public override byte[] Pack(UInt16 corrTag)
        {
            this.corrTag = corrTag;
            System.IO.MemoryStream st = new System.IO.MemoryStream();
            Utilities.BigEndianBinaryWriter b = new BigEndianBinaryWriter(st);
            // Port label, then the MAC to add or delete.
            onuPort.Pack(b);
            macToAddDelete.Pack(b);
            return Pack(corrTag, st.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            System.IO.BinaryReader br;
            Unpack(data, out br);
            PortLabel pl = new PortLabel(br);
            // A reply with a different port throws.
            if (pl != onuPort)
                throw new Exception("Returned port label was not the same as the one we sent");
        }
    }
}
