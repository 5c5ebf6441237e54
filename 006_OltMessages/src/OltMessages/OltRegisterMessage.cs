using System;
using System.Security;
using System.IO;  
using Utilities;

namespace OltMessages
{
    public class OltRegisterMessage : Message, ISetMessage, IGetMessage, INoLabel
    {
        /// <summary>
        /// The register to get or set
        /// </summary>
        public uint regToGetSet;
        /// <summary>
        /// The value of the register
        /// </summary>
        public uint regValue;

        /// <summary>
        /// Create a new message to get or set a register (uses Manufacturing get register command)
        /// </summary>
        /// <param name="regToGetSet">the register to get</param>
        public OltRegisterMessage(UInt16 regToGetSet)
        {
            // The 16-bit argument is widened and written as a 32-bit register address.
            this.regToGetSet = regToGetSet;
            SetToGetMessage();
        }

        /// <summary>
        /// Create a new blank message to get or set a register
        /// </summary>
        public OltRegisterMessage()
        {
            regToGetSet = 0;
            
                SetToGetMessage();
            
        }

        public void SetToGetMessage()
        {
            setMsg = false;
            msgId = (ushort)MessageIds.GetRegister;
        }

        public void SetToSetMessage()
        {
            setMsg = true;
            msgId = (ushort)MessageIds.SetRegister;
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

            // Address always goes first; a set adds the 32-bit value, 8 bytes in all.
            b.Write(regToGetSet);
            if(setMsg)
            {
                b.Write(regValue);               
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

            // A set reply is not read.
            if (setMsg) return;
            // The echoed address is only logged, not compared with the requested one.
            UInt32 regReturned = br.ReadUInt32();
            regValue = br.ReadUInt32();
            debugString("Register " + regReturned.ToString("x") + " = " + regValue.ToString("x"));
         
        }
        bool setMsg = false;
    
    }
}
