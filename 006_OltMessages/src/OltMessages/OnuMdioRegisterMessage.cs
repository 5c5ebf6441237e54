using System;
using System.IO;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    public class OnuMdioRegisterMessage : Message, ISetMessage, IGetMessage, IPortLabel
    {
        /// <summary>
        /// The MII register to get or set
        /// </summary>
        public MIIRegister reg;

        /// <summary>
        /// The reply must echo this port or Unpack throws.
        /// </summary>
        PortLabel onuPort;

        /// <summary>
        /// create a new mdio message to get or set the port
        /// </summary>
        /// <param name="onuPort">the onu port to set</param>
        /// <param name="miiReg"></param>
        public OnuMdioRegisterMessage(PortLabel onuPort, MIIRegister miiReg)
        {
            this.onuPort = onuPort;
            SetToGetMessage();
            // Set after SetToGetMessage, so the register is in place before any pack.
            reg = miiReg;
        }
        /// <summary>
        /// Create a new blank message can settothesettoget if there is a need to
        /// </summary>
        public OnuMdioRegisterMessage()
        {
            onuPort = PortLabel.Default;
            SetToGetMessage();
            reg = new MIIControlRegister(0);
        }

        public void SetToGetMessage()
        {
            setMsg = false;
            msgId = (ushort)MessageIds.GetOnuMDIO;
        }
        public void SetToSetMessage()
        {
             setMsg = true;
             msgId = (ushort)MessageIds.SetOnuMDIO;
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
            onuPort.Pack(b);
            // Register number, then a 16-bit 0xffff word, then the value only on a set.
            b.Write((UInt16)reg.RegisterNumber);
            // The reply carries a word in this spot too, and Unpack skips it.
            b.Write((UInt16)0xffff);
            if (setMsg)
                b.Write(reg.RegisterValue);
            return Pack(corrTag, st.ToArray());
        }
        
        public override void Unpack(byte[] data)
        {
            System.IO.BinaryReader b;
            Unpack(data, out b);
            PortLabel onuPort = new PortLabel(b);
            if (onuPort != this.onuPort)
                throw new Exception("Error when retreiving onu MDIO reg got port=" + onuPort + 
                    " expected " + this.onuPort);
            // A set reply ends after the port label.
            if (setMsg) return;
            UInt16 regNum = b.ReadUInt16();
            // The echoed register number must match the one asked for, or it throws.
            if (regNum != reg.RegisterNumber)
                throw new Exception("Wrong MDIO register number returned got " + regNum + " wanted " + reg.RegisterNumber);
            b.ReadUInt16();
            // The value is written into the shared register object passed to the constructor.
            reg.RegisterValue = b.ReadUInt16();
        }
        bool setMsg = false;
        #region IPortLabel Members

        public PortLabel MyPortLabel
        {
            get
            {
                return onuPort;
            }
            set
            {
                onuPort = value;
            }
        }

        #endregion
    }
}
