using System;
using System.Reflection;
using System.IO;
using System.Threading;
using Utilities;
using AutoPacker;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Wrapper around an EAP message used to pass the message to a device
    /// </summary>
    public class EapFrameMessage : AutoPackMessage, ILinkLabel, ICanSetCountAndArrayLength
    {
        /// <summary>
        /// Logical Link ID used to send the EAP frame to an ONU
        /// </summary>
        [MessageField(PackAttributes.ExcludeFromSwitching)]
        public LogicalLinkLabel llidToEapTo;


        /// <summary>
        /// Bytes of the Eap message to send to the target ONU
        /// </summary>
        [MessageField(~PackAttributes.ExcludeFromSwitching | PackAttributes.UseByteCountForFieldLength)]
        public Byte[] eapBytes = new byte[0];

        /// <summary>
        /// Wrapper around sending an EAP message
        /// </summary>
        public EapFrameMessage()
            : base()
        {
            // The message is sent as a GET of TransmitEAPFrame, and the EAP bytes carry their byte
            // count as the field length.
            this.SetType(MessageTypes.GetMessage, MessageIds.TransmitEAPFrame);
            this.llidToEapTo = LogicalLinkLabel.Default;
        }

        /// <summary>
        /// Set the length of an array field
        /// </summary>
        /// <param name="fiToSet">Field to set</param>
        /// <param name="newLength">New length</param>
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        /// <summary>
        /// Set the length of an array field by its count field name
        /// </summary>
        /// <param name="countFieldName">Name of the count field</param>
        /// <param name="newLength">New length</param>
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);

        }
        /// <summary>
        /// The EAP message sent to the correct LLID is also sent to this mac
        /// </summary>
        public MacAddress LinkLabel
        {
            get { return this.llidToEapTo.linkMac; }
            // Setting the MAC replaces the whole label rather than editing it.
            set { this.llidToEapTo = new LogicalLinkLabel(value); }
        }

        /// <summary>
        /// Wrapper around sending an EAP message
        /// </summary>
        /// <param name="onuToUpgrade">Mac address of LLID to send EAP to/for</param>
        public EapFrameMessage(MacAddress onuToUpgrade)
            : this()
        {
            // The chained constructor first sets the default label, which is replaced here.
            this.llidToEapTo = new LogicalLinkLabel(onuToUpgrade);
        }
    }

    /// <summary>
    /// A special message just to handle autonomous eap messages from the OLT
    /// </summary>
    public class AutonomousEapFrame : EapFrameMessage, IAutonomousMessage
    {
        private int timeout;

        /// <summary>
        /// Construct an autonomous EAP message
        /// </summary>
        public AutonomousEapFrame()
            : base()
        {
            // This overrides the ID set by the base constructor. 32771 is the same ID
            // UnknownAutonomousMessage uses.
            this.msgId = 32771;
            this.Timeout = 10000;
        }

        /// <summary>
        /// Timeout in milliseconds for an autonomous message
        /// </summary>
        public int Timeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                this.timeout = value;
            }
        }
    }



    /// <summary>
    /// Clear all dynamic MAC address data associated with the specified LLID
    /// </summary>
    public class ClearAllProvisioningForLinkMessage : Message
    {
        #region member variables, constructors, Pack(), and Unpack() methods
        /// <summary>
        /// Mac address of link to clear all data for
        /// </summary>
        public LogicalLinkLabel llidToSendOn;

        /// <summary>
        /// Construct a ClearAllProvisioniongForLink message
        /// </summary>
        /// <param name="linkToSendFrameOn">Mac of link to clear all dynamic MAC address data for</param>
        public ClearAllProvisioningForLinkMessage(MacAddress linkToSendFrameOn)
        {
            this.llidToSendOn = new LogicalLinkLabel(linkToSendFrameOn);
            this.msgId = 119;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClearAllProvisioningForLinkMessage()
        {
            this.llidToSendOn = LogicalLinkLabel.Default;
            this.msgId = 119;
        }

        /// <summary>
        /// Packs a ClearAllProvisioningForLink message
        /// </summary>
        /// <param name="corrTag">Correlation tag</param>
        /// <returns></returns>
        public override byte[] Pack(ushort corrTag)
        {
            this.corrTag = corrTag;
            MemoryStream MS = new MemoryStream(); ;
            BigEndianBinaryWriter BW = new BigEndianBinaryWriter(MS);
            this.llidToSendOn.Pack(BW);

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
            LogicalLinkLabel l = new LogicalLinkLabel(BR);
            // The reply must echo the link label that was sent, or an exception is thrown.
            if (this.llidToSendOn != l)
                throw new System.Exception("Wrong label returned{ sent on "
                    + this.llidToSendOn.linkMac.ToString() + " returned on "
                    + l.linkMac.ToString() + "}");

        }
        #endregion
    }
}
