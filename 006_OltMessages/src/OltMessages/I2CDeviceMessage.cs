/*
 * Reads from or writes to an I2C device behind an ONU, with the choice made by the msgId that
 * SetToReadMessage or SetToWriteMessage sets. Pack builds a big-endian payload for the chosen
 * operation. Unpack checks that a read reply names the same ONU before copying the returned bytes
 * into Data, and does not parse a write reply. Any other id throws in both directions.
 */
using System;
using System.Linq;
using OltCommunicationLib;
using Utilities;
using System.IO;

namespace OltMessages
{
    public class I2CDeviceMessage:Message,IReadMessage,IWriteMessage
    {
        public byte DeviceAddress;
        public ushort BytesToRead;
        public ushort BytesToWrite;
        public byte AddressBytes;
        public byte[] Address;
        public byte[] Data;
        public MacAddress OnuLabel = MacAddress.Default;

        public I2CDeviceMessage()
        {
            // Address and Data name the same 1400-byte buffer, so filling one fills the other.
            // Pack reads AddressBytes or BytesToWrite bytes from it, and any count above 1400 runs
            // past its end.
            Address = new byte[1400];
            Data = Address;
        }

        #region IReadMessage Members

        public void SetToReadMessage()
        {
            msgId = (ushort)MessageIds.ReadOnuI2CDevice;
        }

        #endregion

        #region IWriteMessage Members

        public void SetToWriteMessage()
        {
            msgId = (ushort)MessageIds.WriteOnuI2CDevice;
        }

        #endregion

        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);

            if (msgId == (ushort)MessageIds.ReadOnuI2CDevice)
            {
                OnuLabel.Pack(bw);
                bw.Write(DeviceAddress);
                bw.Write(BytesToRead);
                bw.Write(AddressBytes);
                for (int i = 0; i < AddressBytes; i++)
                {
                    bw.Write(Address[i]);
                }
            }
            else if (msgId == (ushort)MessageIds.WriteOnuI2CDevice)
            {
                OnuLabel.Pack(bw);
                bw.Write(DeviceAddress);
                bw.Write(BytesToWrite);
                for (int i = 0; i < BytesToWrite; i++)
                {
                    bw.Write(Data[i]);
                }
            }
            else
            {
                throw new Exception("Attempting to pack message of type I2CDevice with unexpected message ID of " + msgId );
            }
            return base.Pack(corrTag, ms.ToArray());
        }

        public override void Unpack(byte[] data)
        {
            BinaryReader br;
            base.Unpack(data, out br);

            if (msgId == (ushort)MessageIds.ReadOnuI2CDevice)
            {
                MacAddress label = new MacAddress(br);
                if (label != OnuLabel)
                {
                    throw new Exception("Mismatch entity ID on Unpack.");
                }
                DeviceAddress = br.ReadByte();
                BytesToRead = br.ReadUInt16();
                if (Data == null || Data.Length < BytesToRead)
                {
                    // The buffer only grows here. Array.Resize gives Data a new array, and after
                    // that Data and Address no longer share storage.
                    Array.Resize(ref Data, BytesToRead);
                }
                for (int i = 0; i < BytesToRead; i++)
                {
                    Data[i] = br.ReadByte();
                }
            }
            else if (msgId == (ushort)MessageIds.WriteOnuI2CDevice)
            {
                return;
            }
            else
            {
                throw new Exception("Unknown message id when unpacking Onu I2C Device.");
            }
        }
    }
}
