/*
 * Builds and parses the binary bodies of OLT requests for DHCP option 82 data, layer 3 IP/MAC
 * binding tables, multicast VLAN lists and ONU rule sets. Each Message subclass picks a request
 * kind through msgId, or through SetType for the auto-packed ones. Pack and Unpack then branch on
 * that id. Pack writes the body with a big-endian writer and hands it to the inherited Pack
 * overload. Unpack takes a reader from the inherited Unpack overload, and most Unpack methods
 * first check that the link or port echoed back matches the one sent. Multi-frame replies are
 * gathered as Unpack resets the state and takes the first frame, and UnpackMore appends each later
 * frame; the result is kept in private lists until the last frame arrives.
 */
using System;
using System.Collections;
using System.IO;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// One object serves as either the get or the set request. Pack and Unpack throw for any msgId
    /// other than 159 or 160, so one of the SetTo methods has to run first unless msgId already
    /// holds one of those.
    /// </summary>
    public class ManageDhcpOption82Data:Message,ISetMessage,IGetMessage
    {
        public void SetToSetMessage()
        {
            msgId = 160; //oltDHCPoption82DataSet
        }
        public void SetToGetMessage()
        {
            msgId = 159;//oltDHCPoption82DataGet
        }

        /// <summary>
        /// SubOptionLength must equal SubOptionValue.Length for a set to pack. The reading
        /// constructor keeps the two in step, but assigning either field directly does not.
        /// </summary>
        public byte SubOptionLength;
        public byte[] SubOptionValue;
        public LogicalLinkLabel OltLink = null;
        
        public ManageDhcpOption82Data()
        {
        }

        /// <summary>
        /// A 30-byte value is accepted and a 31-byte one throws, so the length always fits the
        /// single length byte. A null value throws on the Length check.
        /// </summary>
        public ManageDhcpOption82Data(LogicalLinkLabel link, byte[] OptionValue)
        {
            if (OptionValue.Length > 30)
            {
                throw new InvalidOption82OptionValueException("Option value has length longer than 30 byte max length is " + OptionValue.Length);
            }
            SubOptionValue = OptionValue;
            SubOptionLength = (byte)OptionValue.Length;
            OltLink = link;
        }

        /// <summary>
        /// A get body is the link alone. A set body is the link, one length byte and the value
        /// bytes: a 3-byte value 01 02 03 becomes 03 01 02 03 after the link. corrTag is stored on
        /// the object before packing.
        /// </summary>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;
            MemoryStream s = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(s);

            if (msgId == 159) // get message
            {

                if (OltLink == null)
                {
                    throw new CannotPackUnpackException("Olt link is null must pack on get");
                }
                OltLink.Pack(b);
            }
            else if (msgId == 160) // set message
            {
                if (OltLink == null)
                {
                    throw new CannotPackUnpackException("Olt link is null must pack on set");
                }

                // This check runs before the link is written, so a mismatched pair never produces
                // a partial body.
                if (SubOptionLength != SubOptionValue.Length)
                {
                    
                    throw new CannotPackUnpackException("suboption length is not the actual length");
                }
                OltLink.Pack(b);
                b.Write(SubOptionLength);
                for (int i = 0; i < SubOptionLength; i++)
                {
                    b.Write(SubOptionValue[i]);
                }
            }
            else
            {
                throw new CannotPackUnpackException("Cannot pack " + msgId + " in ManageDhcpOption82Data pack.");
            }

            

            return this.Pack(corrTag, s.ToArray());
        }

        /// <summary>
        /// A get reply carries the link, a length byte and that many value bytes. A set reply
        /// carries only the link.
        /// </summary>
        public override void Unpack(byte[] data)
        {
            BinaryReader b;

            this.Unpack(data, out b);
            LogicalLinkLabel checker;
            if (msgId == 159) // get message
            {
                checker = new LogicalLinkLabel(b);
                SubOptionLength = b.ReadByte();
                SubOptionValue = new byte[SubOptionLength];
                for (int i = 0; i < SubOptionLength; i++)
                {
                    SubOptionValue[i] = b.ReadByte();
                }
                // The link is compared only after the length and value have been read into this
                // object. On a mismatch the exception leaves SubOptionLength and SubOptionValue
                // already overwritten by the reply.
                if (checker != this.OltLink)
                {
                    throw new CannotPackUnpackException("Olt link does not match link sent");
                }
            }
            else if (msgId == 160) // set message
            {
                checker = new LogicalLinkLabel(b);
                if (checker != this.OltLink)
                {
                    throw new CannotPackUnpackException("Olt link does not match link sent");
                }
            }
            else
            {
                throw new CannotPackUnpackException("Cannot unpack " + msgId + " in ManageDhcpOption82Data unpack.");
            }
        }
    }

    /// <summary>
    /// Holds one binding record, in this order: the IPv4 address as a 32-bit value, the MAC
    /// address, the 16-bit VLAN id, then lease time and lease age as 32-bit values. The reading
    /// constructor, Unpack and Pack all use that order, so a change to one has to be made to all
    /// three.
    /// </summary>
    public class DhcpEntry : IPackable
    {
        public IpAddress IpAddr = (IpAddress)0u;
        public MacAddress mac = MacAddress.Default;
        public UInt16 VlanId = 0;
        public UInt32 LeaseTime = 0;
        public UInt32 LeaseAge = 0;

        public DhcpEntry()
        {
        }

        /// <summary>
        /// Reads one record from the current position and leaves the reader just past it, so
        /// callers can read records back to back.
        /// </summary>
        public DhcpEntry(BinaryReader b)
        {
            IpAddr = (IpAddress)b.ReadUInt32();
            mac = new MacAddress(b);
            VlanId = b.ReadUInt16();
            LeaseTime = b.ReadUInt32();
            LeaseAge = b.ReadUInt32();
        }

        #region IPackable Members

        public void Pack(BinaryWriter b)
        {
            b.Write(IpAddr.Address);
            mac.Pack(b);
            b.Write(VlanId);
            b.Write(LeaseTime);
            b.Write(LeaseAge);
        }

        public void Unpack(BinaryReader b)
        {
            IpAddr = (IpAddress)b.ReadUInt32();
            mac = new MacAddress(b);
            VlanId = b.ReadUInt16();
            LeaseTime = b.ReadUInt32();
            LeaseAge = b.ReadUInt32();
        }

        #endregion
    }

    /// <summary>
    /// Shared by the static and dynamic binding-table gets. The request body is just Link. The
    /// reply may come in several frames, each holding a sequence number, a data indicator byte, a
    /// 16-bit count and that many DhcpEntry records. Records collect in dhcpEntries and are copied
    /// to entries only when a frame's indicator is zero.
    /// </summary>
    public abstract class GetLayer3EntriesBase :Message,  ICanUnpackMoreThanOnce
    {
        public LogicalLinkLabel Link = null;
        byte sequenceNumber = 0;
        byte dataIndicator = 0;
        public UInt16 NumberOfEntries = 0;
        ArrayList dhcpEntries = new ArrayList();
        /// <summary>
        /// Stays null, or keeps its previous array, until a frame with data indicator zero has been
        /// unpacked.
        /// </summary>
        public DhcpEntry[] entries = null;
        ArrayList DhcpEntriesWhileIncompete = new ArrayList();

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;
            MemoryStream s = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(s);
            // Link must be set before Pack; a null Link throws a NullReferenceException here.
            Link.Pack(b);

            return this.Pack(corrTag, s.ToArray());
        }

        /// <summary>
        /// Starts a new collection. dhcpEntries is replaced before the records are read, so records
        /// from an earlier reply are dropped.
        /// </summary>
        public override void Unpack(byte[] data)
        {
            BinaryReader rb ;
            this.Unpack(data ,out rb);

            LogicalLinkLabel retLink = new LogicalLinkLabel(rb);
            if (!retLink.Equals( this.Link ))
            {
                throw new CannotPackUnpackException("Link " + retLink.ToString() + " was returned sent " + Link.ToString());
            }
            this.sequenceNumber = rb.ReadByte();
            this.dataIndicator = rb.ReadByte();
            this.NumberOfEntries = rb.ReadUInt16();
            dhcpEntries = new ArrayList();
            
            for (int i = 0; i < this.NumberOfEntries; i++)
            {
                this.dhcpEntries.Add(new DhcpEntry(rb));
            }

            // A nonzero indicator means the reply continues. entries is left as it is, and
            // UnpackMore must be called for each further frame.
            if (dataIndicator == 0)
            {
                entries = (DhcpEntry[])dhcpEntries.ToArray(typeof(DhcpEntry));
            }
        }

        /// <summary>
        /// Same layout as Unpack, but it appends to dhcpEntries instead of replacing it. For
        /// example, a first frame with indicator 1 and 10 records, then a frame with indicator 0
        /// and 4 records, leaves entries with 14 records in arrival order.
        /// </summary>
        public void UnpackMore(byte[] rxBytes)
        {
            BinaryReader rb;
            this.Unpack(rxBytes, out rb);

            LogicalLinkLabel retLink = new LogicalLinkLabel(rb);
            if (!retLink.Equals(this.Link))
            {
                throw new CannotPackUnpackException("Link " + retLink.ToString() + " was returned sent " + Link.ToString());
            }
            this.sequenceNumber = rb.ReadByte();
            this.dataIndicator = rb.ReadByte();
            this.NumberOfEntries = rb.ReadUInt16();

            for (int i = 0; i < this.NumberOfEntries; i++)
            {
                this.dhcpEntries.Add(new DhcpEntry(rb));
            }

            if (dataIndicator == 0)
            {
                entries = (DhcpEntry[])dhcpEntries.ToArray(typeof(DhcpEntry));
            }
        }
    }

    /// <summary>
    /// The constructor already sets msgId, so a new instance can be packed as a get without calling
    /// SetToGetMessage.
    /// </summary>
    public class GetLayer3StaticEntries : GetLayer3EntriesBase, IGetMessage
    {
        public GetLayer3StaticEntries()
        {
            msgId = 176;
        }
        public void SetToGetMessage()
        {
            msgId = 176;
        }
    }

    /// <summary>
    /// Same as the static variant, with the dynamic-table id set in both the constructor and
    /// SetToGetMessage.
    /// </summary>
    public class GetLayer3DynamicEntries : GetLayer3EntriesBase, IGetMessage
    {
        public GetLayer3DynamicEntries()
        {
            msgId = 174;
        }
        public void SetToGetMessage()
        {
            msgId = 174;//oltAllL3DynamicBindingGet
        }
    }


    /// <summary>
    /// One link's group of binding records: the link label, a 16-bit count and that many DhcpEntry
    /// records.
    /// </summary>
    public class LinkEntry : IPackable,ICanSetCountAndArrayLength
    {
        public LogicalLinkLabel Link = LogicalLinkLabel.Default;

        /// <summary>
        /// Must equal DhcpEntries.Length when Pack runs.
        /// </summary>
        [MessageField(PackAttributes.Count16)]
        public UInt16 NumDhcpEntries = 0;
        public DhcpEntry[] DhcpEntries = new DhcpEntry[0];

        public LinkEntry()
        {
        }

        public LinkEntry(BinaryReader b)
        {
            Link = new LogicalLinkLabel(b);
            NumDhcpEntries = b.ReadUInt16();
            DhcpEntries = new DhcpEntry[NumDhcpEntries];
            for (int i = 0; i < NumDhcpEntries; i++)
            {
                DhcpEntries[i] = new DhcpEntry(b);
            }
        }
        
        /// <summary>
        /// Both SetLength forms pass the work to ICanGetSetLengthHelper, one by field info and one
        /// by count field name. The second is an explicit interface implementation, so it is
        /// reachable only through an ICanSetCountAndArrayLength reference.
        /// </summary>
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);

        }
        
        void ICanSetCountAndArrayLength.SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #region IPackable Members

        /// <summary>
        /// The count is written before it is compared with the array, so on a mismatch the writer
        /// already holds the link and the count when the exception is thrown.
        /// </summary>
        public void Pack(BinaryWriter b)
        {
            Link.Pack(b);
            b.Write(NumDhcpEntries);
            if (NumDhcpEntries != DhcpEntries.Length)
            {
                throw new CannotPackUnpackException("Length specified is not actual length of DhcpEntries array");
            }
            foreach (DhcpEntry d in DhcpEntries)
            {
                d.Pack(b);
            }
        }

        /// <summary>
        /// A count of 2 is followed by two DhcpEntry records, read in order into a new array of
        /// length 2; a count of 0 gives an empty array.
        /// </summary>
        public void Unpack(BinaryReader b)
        {
            Link = new LogicalLinkLabel(b);
            NumDhcpEntries = b.ReadUInt16();
            DhcpEntries = new DhcpEntry[NumDhcpEntries];
            for (int i = 0; i < NumDhcpEntries; i++)
            {
                DhcpEntries[i] = new DhcpEntry(b);
            }
        }

        #endregion
    }

    /// <summary>
    /// Reads or replaces the whole layer 3 binding table, grouped per link. A set body holds a
    /// sequence number, a more-to-come flag, a one-byte link count and the LinkEntry records, so
    /// one set frame carries at most 255 links. For a multi-frame get reply, SavedLinkEntries holds
    /// every link group received so far.
    /// </summary>
    public class ManageAllLayer3IpBridgingEntries :Message, IGetMessage, ISetMessage, ICanUnpackMoreThanOnce
    {
        public byte sequenceNumber = 1;

        public byte moreToCome = 0;

        public byte NumLinks;
        public LinkEntry[] LinkEntries = new LinkEntry[0];

        ArrayList SavedLinkEntries = new ArrayList();

        ArrayList savedSegments = new ArrayList();

        public override byte[] Pack(ushort corrTag)
        {
            MemoryStream s = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(s);

            // The get request carries no body fields, so this branch writes nothing.
            if (msgId == 178)//oltAllL3IpAddressGet
            {
            }
            else if (msgId == 179) //oltAllL3IpAddressSet
            {
                b.Write(sequenceNumber);
                b.Write(moreToCome);
                
                b.Write(NumLinks);
                // As in LinkEntry.Pack, the count byte is already written when this check throws.
                if (NumLinks != LinkEntries.Length)
                {
                    throw new CannotPackUnpackException("Specified array length does not match the length of the actual array");
                }
                foreach (LinkEntry e in LinkEntries)
                {
                    e.Pack(b);
                }
            }
            else
            {
                throw new CannotPackUnpackException("Wrong type of " + msgId + " in manage all L3 addresses message.");
            }
            return this.Pack(corrTag, s.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader rb;
            this.Unpack(data, out rb);

            // A set reply has no fields to read past the header.
            if (msgId == 179) //oltAllL3IpAddressSet
            {
            }
            else if (msgId == 178)//oltAllL3IpAddressGet
            {
                sequenceNumber = rb.ReadByte();
                moreToCome = rb.ReadByte();

                NumLinks = rb.ReadByte();

                LinkEntries = new LinkEntry[NumLinks];
                // Clearing here makes Unpack the start of a new multi-frame reply. LinkEntries and
                // SavedLinkEntries then refer to the same LinkEntry objects.
                SavedLinkEntries.Clear();
                for (int i = 0; i < NumLinks; i++)
                {
                    LinkEntries[i] = new LinkEntry(rb);
                    SavedLinkEntries.Add(LinkEntries[i]);
                }
            }
            else
            {
                throw new CannotPackUnpackException("Unexpected type of " + msgId + " for get/set all layer 3 dhcp entries.");
            }
        }

        public void SetToGetMessage()
        {
            this.msgId = 178; //oltAllL3IpAddressGet
        }

        public void SetToSetMessage()
        {
            this.msgId = 179; //oltAllL3IpAddressSet
        }

        #region ICanUnpackMoreThanOnce Members

        /// <summary>
        /// Appends this frame's link groups to SavedLinkEntries without looking at msgId. When
        /// moreToCome is zero, it builds LinkEntries from everything saved and then folds together
        /// groups whose link MAC addresses are equal.
        /// </summary>
        public void UnpackMore(byte[] rxBytes)
        {
            BinaryReader rb;
            this.Unpack(rxBytes, out rb);

            sequenceNumber = rb.ReadByte();
            moreToCome = rb.ReadByte();
            NumLinks = rb.ReadByte();
            

            for (int i = 0; i < NumLinks; i++)
            {
                SavedLinkEntries.Add(new LinkEntry(rb));
            }

            if (this.moreToCome == 0)
            {
                this.LinkEntries = (LinkEntry[])SavedLinkEntries.ToArray(typeof(LinkEntry));
                
                // Each pass finds the first pair (i, j) with equal link MACs, appends j's records
                // to i's, removes j and starts over; the loop ends on a pass with no match.
                // Example: saved groups A with 2 records, B with 1 and A again with 3 become A
                // with 5 records followed by B, and NumLinks becomes 2. The kept group is the
                // first occurrence, so its Link label and position win.
                while (true)
                {
                    bool foundKill = false;
                    for (int i = 0; i < LinkEntries.Length; i++)
                    {
                        for (int j = i + 1; j < LinkEntries.Length; j++)
                        {
                            if (LinkEntries[i].Link.linkMac.Equals(LinkEntries[j].Link.linkMac))
                            {
                                ArrayList dhcpEnt = new ArrayList();
                                foreach (DhcpEntry d in LinkEntries[i].DhcpEntries)
                                {
                                    dhcpEnt.Add(d);
                                }
                                foreach (DhcpEntry ds in LinkEntries[j].DhcpEntries)
                                {
                                    dhcpEnt.Add(ds);
                                }
                                // NumDhcpEntries is updated with the array, so a later Pack of
                                // this group passes its count check. The LinkEntry object is also
                                // in SavedLinkEntries, so the saved list sees the merged records
                                // too.
                                LinkEntries[i].DhcpEntries = (DhcpEntry[])dhcpEnt.ToArray(typeof(DhcpEntry));
                                LinkEntries[i].NumDhcpEntries = (UInt16)LinkEntries[i].DhcpEntries.Length;
                                dhcpEnt.Clear();
                                foreach (LinkEntry l in LinkEntries)
                                {
                                    dhcpEnt.Add(l);
                                }
                                // dhcpEnt is reused here to hold link groups; removing index j
                                // shifts every later group down by one.
                                dhcpEnt.RemoveAt(j);
                                LinkEntries = (LinkEntry[])dhcpEnt.ToArray(typeof(LinkEntry));
                                NumLinks = (byte)LinkEntries.Length;
                                foundKill = true;
                                break;
                            }
                        }
                        if (foundKill)
                        {
                            break;
                        }
                    }
                    if (!foundKill)
                    {
                        break;
                    }
                }
            }
        }

        #endregion
    }


    /// <summary>
    /// The fields are serialized from their MessageField marks. The get entry point selects the
    /// Delete type with the clear-multicast-VLANs id, so this class only sends the clear request
    /// for onuPort.
    /// </summary>
    public class TelbezoMcastClearVlansMessage : AutoPackMessage, IGetMessage
    {
        public void SetToGetMessage()
        {
            SetType(AutoPacker.MessageTypes.Delete, MessageIds.HxTelbezoCmdClearMulticastVlans);
        }

        [MessageField(PackAttributes.BaseOne | PackAttributes.Bytes)]
        public PortLabel onuPort = PortLabel.Default;
    }

    /// <summary>
    /// One object serves get, add and delete of multicast VLANs on onuPort; which request is sent
    /// depends on the last SetTo call. The port and the vlans list are packed from their
    /// MessageField marks.
    /// </summary>
    public class TelbezoMcastVlanMessage : AutoPackMessage, IGetMessage, IDeleteMessage, IAddMessage
    {

        public void SetToGetMessage()
        {
            SetType(AutoPacker.MessageTypes.Get, MessageIds.HxTelbezoCmdGetMulticastVlans);
        }

        public void SetToDeleteMessage()
        {
            SetType(AutoPacker.MessageTypes.Delete, MessageIds.HxTelbezoCmdDeleteMulticastVlan);
        }

        public void SetToAddMessage()
        {
            SetType(AutoPacker.MessageTypes.AddItem, MessageIds.HxTelbezoCmdAddMulticastVlan);
        }

        [MessageField( PackAttributes.BaseOne | PackAttributes.Bytes )]
        public PortLabel onuPort = PortLabel.Default;

        [MessageField( PackAttributes.BaseOne | PackAttributes.Count16 )]
        public ushort[] vlans = new ushort[0];
    }

    /// <summary>
    /// Gets, sets or deletes a list of ONU rules on OnuPort. Every body starts with the port. Set
    /// and delete add the global flags, a rule count and each rule section, while get sends only
    /// the port. The default constructor makes one empty rule with one empty clause, so a fresh
    /// object packs a single rule.
    /// </summary>
    public class OnuAdvancedRulesManagement :Message, IGetMessage, ISetMessage, IDeleteMessage
    {
        public PortLabel OnuPort = null;
        public byte GlobalFlags = 0x00;
        public byte NumberOfRules = 1;
        public OnuRuleSection[] RuleSections = new OnuRuleSection[1];

        public OnuAdvancedRulesManagement()
        {
            RuleSections[0] = new OnuRuleSection();
        }

        public void SetToGetMessage()
        {
            this.msgId = 182; //OnuAvancedRulesManagementGet
        }

        public void SetToSetMessage()
        {
            this.msgId = 183; //OnuAvancedRulesManagementSet
        }

        public void SetToDeleteMessage()
        {
            this.msgId = 184; //OnuAvancedRulesManagementDelete
        }

        /// <summary>
        /// OnuPort must be non-null here. Keep NumberOfRules equal to RuleSections.Length, because
        /// the count is written as stored and every array element follows it, while the reader
        /// takes exactly that count.
        /// </summary>
        public override byte[] Pack(ushort corrTag)
        {
            
           
            MemoryStream s = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(s);

            OnuPort.Pack(b);


            if (this.msgId == 183) //OnuAvancedRulesManagementSet
            {
                b.Write(GlobalFlags);
                b.Write(NumberOfRules);
                foreach (OnuRuleSection subR in RuleSections)
                {
                    subR.PutSectionIntoWriter(b);
                }
            }
            else if (this.msgId == 184) //OnuAvancedRulesManagementDelete
            {
                b.Write(GlobalFlags);
                b.Write(NumberOfRules);
                foreach (OnuRuleSection subR in RuleSections)
                {
                    subR.PutSectionIntoWriter(b);
                }
            }

            return this.Pack(corrTag, s.ToArray());
        }

        /// <summary>
        /// The echoed port has to match OnuPort, or the reply is rejected before anything else is
        /// read. Only a get reply carries flags, a rule count and rule sections after the port; for
        /// other ids nothing more is read.
        /// </summary>
        public override void Unpack(byte[] data)
        {
            BinaryReader rb;
            this.Unpack(data, out rb);

            PortLabel pIncoming = new PortLabel(rb);
            if (!pIncoming.Equals(this.OnuPort))
            {
                throw new CannotPackUnpackException("Cannot unpack expected matching port labels");
            }

            if (this.msgId == 182) //OnuAvancedRulesManagementGet
            {
                GlobalFlags = rb.ReadByte();
                NumberOfRules = rb.ReadByte();
                RuleSections = new OnuRuleSection[NumberOfRules];
                for (int i = 0; i < NumberOfRules; i++)
                {
                    RuleSections[i] = new OnuRuleSection(rb);
                }
            }
            else if (this.msgId == 183) //OnuAvancedRulesManagementSet
            {
            }
            
            
        }

        /// <summary>
        /// Prints values in hex, so 12 rules show as "C", and numbers rules from 1. Iteration runs
        /// to NumberOfRules, so RuleSections needs at least that many elements; a null element
        /// prints "Rule is null".
        /// </summary>
        public string GetDescription()
        {
            string returnString = "";
            returnString += "Global Flags : " + GlobalFlags.ToString("X");
            returnString += "\nNumber of Rules : " + NumberOfRules.ToString("X");

            for (int i = 0; i < NumberOfRules; i++)
            {
                if (RuleSections[i] != null)
                {
                    returnString += "\nRule # " + (i + 1) + "\n" + RuleSections[i].GetDescription();
                }
                else
                {
                    returnString += "\nRule # " + (i + 1) + "\nRule is null";
                }
            }

            return returnString;
        }
        /// <summary>
        /// This function returns the message data for the message.
        /// </summary>
        /// <returns>the string representing the data of the message</returns>
        public override string MessageData()
        {
            return GetDescription();
        }

        /// <summary>
        /// An object of another type is unequal. Rule sections are compared by their contents.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is OnuAdvancedRulesManagement)) return false;
            OnuAdvancedRulesManagement comp = (OnuAdvancedRulesManagement)obj;
            if (NumberOfRules != comp.NumberOfRules)
            {
                return false;
            }
            if (OnuPort != comp.OnuPort)
            {
                return false;
            }
            if (GlobalFlags != comp.GlobalFlags)
            {
                return false;
            }

            if (NumberOfRules != comp.NumberOfRules)
            {
                return false;
            }
            for (int i = 0; i < NumberOfRules; i++)
            {
                // object.Equals treats two null sections as equal and one null as unequal, and
                // calls OnuRuleSection.Equals otherwise; both arrays are indexed up to
                // NumberOfRules.
                if (!object.Equals(RuleSections[i], comp.RuleSections[i]))
                {
                    return false;
                }
            }
            
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One rule on the wire: flags, precedence and action bytes, a 16-bit action parameter, a
    /// clause count byte, then the clauses. The fixed header is 6 bytes, so a rule with one clause
    /// takes 16 bytes.
    /// </summary>
    public class OnuRuleSection : System.ICloneable
    {
        public byte RuleFlags = 0x00;
        public byte Precedence = 0x00;
        public byte Action;
        public UInt16 ActionParameter;
        public byte NumberOfClauses = 0x01;
        public OnuRuleClause[] Clauses = null;

        public OnuRuleSection()
        {
            Clauses = new OnuRuleClause[1];
            NumberOfClauses = 1;
            Clauses[0] = new OnuRuleClause();
        }

        public OnuRuleSection(BinaryReader b)
        {
            RuleFlags = b.ReadByte();
            Precedence = b.ReadByte();
            Action = b.ReadByte();
            ActionParameter = b.ReadUInt16();
            NumberOfClauses = b.ReadByte();
            Clauses = new OnuRuleClause[NumberOfClauses];
            for (int i = 0; i < NumberOfClauses; i++)
            {
                Clauses[i] = new OnuRuleClause(b);
            }
        }

        public void PutSectionIntoWriter(BigEndianBinaryWriter b)
        {
            b.Write(RuleFlags);
            b.Write(Precedence);
            b.Write(Action);
            b.Write(ActionParameter);
            b.Write(NumberOfClauses);
            foreach (OnuRuleClause c in Clauses)
            {
                c.PutClauseIntoWriter(b);
            }
        }

        /// <summary>
        /// Array.Clone copies the array but not the clauses in it. The copy and the original share
        /// OnuRuleClause objects, so changing a clause's fields changes it in both.
        /// </summary>
        public object Clone()
        {
            OnuRuleSection r = new OnuRuleSection();
            r.RuleFlags = RuleFlags;
            r.Precedence = Precedence;
            r.Action = Action;
            r.ActionParameter = ActionParameter;
            r.NumberOfClauses = NumberOfClauses;
            r.Clauses = (OnuRuleClause[])Clauses.Clone();
            return r;
        }

        public string GetDescription()
        {
            string returnString = "";
            returnString += "\tRule Flags : " + RuleFlags.ToString("X");
            returnString += "\n\tPrecedence : " + Precedence.ToString("X");
            returnString += "\n\tAction : " + Action.ToString("X");
            returnString += "\n\tAction parameter : " + ActionParameter.ToString("X");
            returnString += "\n\tNumber of clauses : " + NumberOfClauses.ToString("X");

            for (int i = 0; i < NumberOfClauses; i++)
            {
                returnString += "\n\tClause # " + (i+1) + "\n\t" + Clauses[i].GetDescription();
            }

            return returnString;
        }

        /// <summary>
        /// Compares the header fields, then the clauses up to NumberOfClauses with the same null
        /// handling as the rule comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is OnuRuleSection)) return false;
            OnuRuleSection comp = (OnuRuleSection)obj;
            if (RuleFlags != comp.RuleFlags)
            {
                return false;
            }
            if (Precedence != comp.Precedence)
            {
                return false;
            }
            if (Action != comp.Action)
            {
                return false;
            }
            if (ActionParameter != comp.ActionParameter)
            {
                return false;
            }
            if (NumberOfClauses != comp.NumberOfClauses)
            {
                return false;
            }
            for (int i = 0; i < NumberOfClauses; i++)
            {
                if (!object.Equals(Clauses[i], comp.Clauses[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One clause is 10 bytes: a field select byte, an 8-byte match value and an operator byte,
    /// written and read in that order.
    /// </summary>
    public class OnuRuleClause : System.ICloneable
    {
        public byte FieldSelect;
        public UInt64 MatchValue;
        public byte Operator = 0x00;

        public OnuRuleClause()
        {
        }

        public OnuRuleClause(BinaryReader b)
        {
            FieldSelect = b.ReadByte();
            MatchValue = b.ReadUInt64();
            Operator = b.ReadByte();
        }

        public void PutClauseIntoWriter(BigEndianBinaryWriter b)
        {
            b.Write(FieldSelect);
            b.Write(MatchValue);
            b.Write(Operator);
        }

        public object Clone()
        {
            OnuRuleClause r = new OnuRuleClause();
            r.FieldSelect = FieldSelect;
            r.MatchValue = MatchValue;
            r.Operator = Operator;
            return r;
        }

        /// <summary>
        /// Values print in hex without padding, so a MatchValue of 255 shows as "FF".
        /// </summary>
        public string GetDescription()
        {
            string returnString = "";
            returnString += "\tField Select : " + FieldSelect.ToString("X");
            returnString += "\n\t\tMatchValue : " + MatchValue.ToString("X");
            returnString += "\n\t\tOperator : " + Operator.ToString("X");
            return returnString;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is OnuRuleClause)) return false;
            OnuRuleClause comp = (OnuRuleClause)obj;
            if (FieldSelect != comp.FieldSelect)
            {
                return false;
            }
            if (MatchValue != comp.MatchValue)
            {
                return false;
            }
            if (Operator != comp.Operator)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }


}
