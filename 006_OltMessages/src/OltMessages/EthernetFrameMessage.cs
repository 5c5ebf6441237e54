using System;
using AutoPacker;
using Utilities;
using OltCommunicationLib;


namespace OltMessages
{
    /// <summary>
    /// Transmit an ethernet frame on an Oltport.
    /// </summary>
    public class TransmitEthernetFrameOnOltPort : AutoPackMessage, IGetMessage, IPortLabel
    {
        /// <summary>
        /// The oltPort to transmit the frame on.
        /// </summary>
        [MessageField(PackAttributes.SingleThreaded)]
        public PortLabel oltPort;

        /// <summary>
        /// Bytes of the ethernet frame to send.
        /// </summary>
        [MessageField(PackAttributes.SingleThreaded)]
        public Byte[] frameBytes = new byte[64];


        /// <summary>
        /// Construct the Class.
        /// </summary>
        public TransmitEthernetFrameOnOltPort(PortLabel toSendOn)
        {
            // Neither constructor sets the message type, so SetToGetMessage must be called before
            // the message is packed.
            this.oltPort = toSendOn;
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        public TransmitEthernetFrameOnOltPort()
            : base()
        {
        }

        /// <summary>
        /// Sets the message type
        /// </summary>
        public void SetToGetMessage()
        {
            // This message carries a port label, unlike EthernetFrameMessage, which carries a link
            // label.
            this.SetType(MessageTypes.GetMessage, MessageIds.TxFrameToLnp);
        }

        /// <summary>
        /// The OltPort in question
        /// </summary>
        public PortLabel MyPortLabel
        {
            get
            {
                return this.oltPort;
            }
            set
            {
                this.oltPort = value;
            }
        }
    }

    /// <summary>
    /// Transmit an ethernet frame on a given logical link within an OLT
    /// </summary>
    public class EthernetFrameMessage : AutoPackMessage, IGetMessage, ILinkLabel
    {
        /// <summary>
        /// Logical Link Label to send the frame bytes on
        /// </summary>
        [MessageField(PackAttributes.SingleThreaded)]
        public LogicalLinkLabel llidToSendOn = LogicalLinkLabel.Default;

        /// <summary>
        /// Bytes of the ethernet frame to send
        /// </summary>
        [MessageField(PackAttributes.SingleThreaded)]
        public Byte[] frameBytes = new byte[64];

        /// <summary>
        /// Construct the class
        /// </summary>
        /// <param name="linkToSendFrameOn">MAC Address of link in which to send the message</param>
        public EthernetFrameMessage(MacAddress linkToSendFrameOn)
        {
            // Without a MAC, the label stays LogicalLinkLabel.Default. The frame buffer starts as
            // 64 zero bytes.
            this.llidToSendOn = new LogicalLinkLabel(linkToSendFrameOn);
        }

        /// <summary>
        /// Simple constructor
        /// </summary>
        public EthernetFrameMessage()
        {
        }

        /// <summary>
        /// Sets the message type
        /// </summary>
        public void SetToGetMessage()
        {
            // As with the port variant, the type is set only here and not in the constructors.
            this.SetType(MessageTypes.GetMessage, MessageIds.TransmitEthernetFrame);
        }

        /// <summary>
        /// The link label is also the mac address here
        /// </summary>
        public MacAddress LinkLabel
        {
            get
            {
                return this.llidToSendOn.linkMac;
            }

            set
            {
                this.llidToSendOn = new LogicalLinkLabel(value);
            }
        }
    }
}
