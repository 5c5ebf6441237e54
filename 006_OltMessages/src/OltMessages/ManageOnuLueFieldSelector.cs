/*
 * Gets or sets the LUE field selectors of an ONU Ethernet UNI port. LueFieldSelectorField holds
 * one selector's five byte values, with equality, hashing and cloning over all five.
 * ManageOnuLueFieldSelector always sends its PortLabel, and a set request adds a count and five
 * bytes per selector. Both get and set replies must echo the same port label or Unpack throws. A
 * get reply then overwrites the first NumberOfFields selectors.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;

namespace OltMessages
{
    //NOTE - DOES NOT DO SELECTION MASKING
    public class LueFieldSelectorField: ICloneable
    {
        //reference count
        public byte ReferenceCount;
		//layer select
        public byte LayerSelect ; //0= L0, 1=L1, 2=L2, 3=IPv4, 4=IPv6, 5=FCoE, 6=L4, Unused=7

		//DWORD offset
        public byte DwordOffset; //DWORD offset within the layer 0..4, Unused = 7
        /*SONU005718 (ONU4ts)
		Bit Position of the LSB of the Selected Field
		The field must not cross a DWORD boundary.*/
		public byte LeastSignificantBit	;  //0..31 Only 0..28 valid for 4-bit wide field 
        public byte BitWidth;

        /// <summary>
        /// Recognises the marker for an empty slot: zero references, layer 7, DWORD offset 7, LSB
        /// 31 and width 32. All five values must match, so a slot that differs only in having width
        /// 4 counts as in use.
        /// </summary>
        public bool UnUsed()
        {
            if (ReferenceCount == 0 && LayerSelect == 7 && DwordOffset == 7
                && LeastSignificantBit == 31 && BitWidth == 32)
                return true;
            return false;
        }

        public static bool operator ==(LueFieldSelectorField a, LueFieldSelectorField b)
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

        public static bool operator !=(LueFieldSelectorField a, LueFieldSelectorField b)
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
            // An object that is not a LueFieldSelectorField is unequal.
            if (!(obj is LueFieldSelectorField)) return false;
            LueFieldSelectorField p = (LueFieldSelectorField)obj;
            // Compares all five bytes. The order of the checks does not matter, since any
            // difference returns false.
            if (ReferenceCount != p.ReferenceCount)
                return false;
            if (LeastSignificantBit != p.LeastSignificantBit)
                return false;
            if (LayerSelect != p.LayerSelect)
                return false ;
            if (DwordOffset != p.DwordOffset)
                return false;
            if (BitWidth != p.BitWidth)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Joins the decimal text of each byte: width 4, offset 1, layer 3, LSB 12 and count 0
            // give "413120". Equal selectors therefore share a hash. Different selectors can share
            // one too, and Equals then tells them apart.
            string hashString = BitWidth.ToString() + DwordOffset.ToString() + LayerSelect.ToString()
                + LeastSignificantBit.ToString() + ReferenceCount.ToString();
            return hashString.GetHashCode();
        }

        public object Clone()
        {
            return new LueFieldSelectorField() 
            { 
                ReferenceCount = ReferenceCount, 
                LeastSignificantBit = LeastSignificantBit, 
                LayerSelect = LayerSelect, 
                DwordOffset = DwordOffset, 
                BitWidth = BitWidth 
            };
        }
    }


    public class ManageOnuLueFieldSelector:Message,IGetMessage,ISetMessage
    {
        public PortLabel Port;
        public byte NumberOfFields;
        public LueFieldSelectorField[] fields;

        public ManageOnuLueFieldSelector()
        {
            Port = new PortLabel(MacAddress.Default, PortLabels.ONU_UNI_ENET);
            // Starts with 32 new selectors, all bytes zero, so a set request can fill up to 32
            // entries without resizing. A NumberOfFields beyond the array length runs past its end
            // in Pack.
            int numFields = 32;
            fields = new LueFieldSelectorField[numFields];
            for (int i = 0; i < numFields; i++)
            {
                fields[i] = new LueFieldSelectorField();
            }
        }

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            msgId = (ushort)MessageIds.SetOnuLueFieldSelectors;
        }

        public void SetToGetMessage()
        {
            msgId = (ushort)MessageIds.GetOnuLueFieldSelectors;
        }
        #endregion

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            Port.Pack(bw);

            if (msgId == (ushort)MessageIds.SetOnuLueFieldSelectors)
            {
                // Each selector becomes five bytes in the order reference count, layer, DWORD
                // offset, LSB and width. A get reply is read in the same order.
                bw.Write(NumberOfFields);
                for (int i = 0; i < NumberOfFields; i++)
                {
                    bw.Write(fields[i].ReferenceCount);
                    bw.Write(fields[i].LayerSelect);
                    bw.Write(fields[i].DwordOffset);
                    bw.Write(fields[i].LeastSignificantBit);
                    bw.Write(fields[i].BitWidth);
                }
            }

            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            // Outputs unpacked fields with corrTag, msgLength, and msgType removed
            // Also compares message returned to ensure correct message.
            BinaryReader br;
            base.Unpack(data, out br);

            PortLabel label;

            if (msgId == (ushort)MessageIds.GetOnuLueFieldSelectors)
            {
                label = new PortLabel(br);
                if (label != Port)
                {
                    throw new Exception("Port label returned does not match port label sent ");
                }
                NumberOfFields = br.ReadByte();
                // The array only grows. If a reply reports fewer selectors than before, entries
                // past NumberOfFields keep their earlier contents.
                if (fields == null || fields.Length < NumberOfFields)
                {
                    Array.Resize(ref fields, NumberOfFields);
                }
                for (int i = 0; i < NumberOfFields; i++)
                {
                    fields[i] = new LueFieldSelectorField();
                    fields[i].ReferenceCount = br.ReadByte();
                    fields[i].LayerSelect = br.ReadByte();
                    fields[i].DwordOffset = br.ReadByte();
                    fields[i].LeastSignificantBit = br.ReadByte();
                    fields[i].BitWidth = br.ReadByte();
                }

            }
            else if (msgId == (ushort)MessageIds.SetOnuLueFieldSelectors)
            {
                // A set reply carries only the port label, which is still checked before
                // returning.
                label = new PortLabel(br);
                if (label != Port)
                {
                    throw new Exception("Port label returned does not match port label sent ");
                }
            }
            else
                throw new Exception("Unexpected Message type " + msgId + " when trying to unpack ManageOnuLueFiledSelectorsMessage");
        }

    }

}
