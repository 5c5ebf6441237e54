using System;
using System.IO;
using System.Net.Sockets;
using Utilities;


namespace OltMessages
{
    /// <summary>
    /// A message to upgrade the firmware on either the OLT or an ONU
    /// </summary>
    public class FirmwareUpgradeMessage : Message
    {
        /// <summary>
        /// MAC address of ONU to set to specified firmware release
        /// </summary>
        public MacAddress OnuLabel;

        private bool oltUpgrade;

        /// <summary>
        /// Bytes of the data to upgrade the images on the target specified
        /// </summary>
        public Byte[] tftpBytes = new byte[0];
        
        /// <summary>
        /// Constructs an FirmwareUpgradeMessage message to set the download firmware with the parameters specified
        /// </summary>
        /// <param name="onuToUpgrade">Mac Address of the ONU to upgrade</param>
        public FirmwareUpgradeMessage(MacAddress onuToUpgrade)
        {
            this.OnuLabel = onuToUpgrade;
            // A MAC selects an ONU upgrade (ID 20), and the parameterless constructor selects an
            // OLT upgrade (ID 11).
            this.SetToOnuUpgrade();
        }

        /// <summary>
        /// Constructs an FirmwareUpgradeMessage message to set the download firmware with the parameters specified
        /// </summary>
        public FirmwareUpgradeMessage()
        {
            this.SetToOltUpgrade();
        }

        /// <summary>
        /// Set to an OLT firmware upgrade
        /// </summary>
        public void SetToOltUpgrade()
        {
            this.oltUpgrade = true;
            this.msgId = 11;
        }

        /// <summary>
        /// Set to an ONU firmware upgrade
        /// </summary>
        public void SetToOnuUpgrade()
        {
            this.oltUpgrade = false;
            this.msgId = 20;
        }

        /// <summary>
        /// Packs an FirmwareUpgradeMessage
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns>The packed message</returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;

            MemoryStream MS = new MemoryStream(); ;
            BigEndianBinaryWriter BW = new BigEndianBinaryWriter(MS);

            // An OLT upgrade carries no MAC, while an ONU upgrade puts the ONU MAC ahead of the
            // image bytes.
            if (this.oltUpgrade == false)
                this.OnuLabel.Pack(BW);

            BW.Write(this.tftpBytes);
            return base.Pack(corrTag, MS.ToArray());
        }


        /// <summary>
        /// Unpacks the return code--if it's bad an exception will be raised
        /// </summary>
        /// <param name="data">Return data from OLT</param>
        public override void Unpack(byte[] data)
        {
            BinaryReader BR;
            base.Unpack(data, out BR);

            // Only an ONU reply echoes the MAC, and it must match the one sent.
            if (this.oltUpgrade == false)
                if (this.OnuLabel != new MacAddress(BR))
                    throw new System.Exception("Returned label was incorrect!");

            // Whatever follows in the reply replaces tftpBytes, so the image data sent is lost
            // after Unpack.
            this.tftpBytes = BR.ReadBytes((int)(BR.BaseStream.Length - BR.BaseStream.Position));
        }
    }
}
