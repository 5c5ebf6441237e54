using System;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Wire layout comes from the MessageField attributes in declaration order; the Pack=false
    /// fields exist only in replies.
    /// </summary>
    public class PortManagementMessage : AutoPackMessage,
        ISetMessage,IGetMessage,IPortLabel,IEnableMessage,IDisableMessage
    {
        /// <summary>
        /// Create a new message for getting or setting port parameters
        /// </summary>
        public PortManagementMessage()
        {
            // Neither constructor picks a message type, so SetToGetMessage or another SetTo method
            // has to be called before packing.
            portToSet = PortLabel.Default;
        }
        /// <summary>
        /// Create a new message for getting or setting port parameters
        /// </summary>
        /// <param name="portToSet">The port to get or set the parameters from</param>
        public PortManagementMessage(PortLabel portToSet)
        {
            this.portToSet = portToSet;
        }
        /// <summary>
        /// Port(s) to get or set the parameters from/to
        /// </summary>
        [MessageField(Search = true)]
        public PortLabel portToSet;

        #region ISetMessage Members
        /// <summary>
        /// the speed of the port \ onu
        /// </summary>
        [MessageField()]
        public byte speed;
        /// <summary>
        /// port duplex either full or half
        /// </summary>
        [MessageField()]
        public byte duplex;
        /// <summary>
        /// Flow control to tell you send to stop sending when buffer is full
        /// </summary>
        [MessageField()]
        public byte flowControl;
        /// <summary>
        /// Inform port to Auto negotiate
        /// </summary>
        [MessageField()]
        public byte autoNegotiation;
        /// <summary>
        /// Length error discard packets with length and check err
        /// </summary>
        [MessageField()]
        public byte lengthErrorDiscard;

        /// <summary>
        /// the default port management message
        /// </summary>
        public static PortManagementMessage Default
        {
            get
            {
                // speed and duplex stay 0 here.
                return new PortManagementMessage()
                {
                    autoNegotiation = 1,
                    lengthErrorDiscard = 1,
                    flowControl = 0
                    
                };
            }
        }
        #endregion

        #region IGetMessage Members
        /// <summary>
        /// portStatus either disabled or enabled
        /// </summary>
        [MessageField(Pack = false)]
        public byte portStatus;
        /// <summary>
        /// the link \ onu up or down??
        /// </summary>
        [MessageField(Pack = false)]
        public byte linkUpDown;
        #endregion

        public void SetToGetMessage()
        {
            // The AutoPacker type decides which marked fields are packed for this id.
            SetType(AutoPacker.MessageTypes.GET,MessageIds.GetPort);
        }

        public void SetToSetMessage()
        {
           SetType(AutoPacker.MessageTypes.SET,MessageIds.SetPort);
        }
        public void SetToDisableMessage()
        {
            SetType(AutoPacker.MessageTypes.DISABLE, MessageIds.DisablePort);
        }
        public void SetToEnableMessage()
        {
            SetType(AutoPacker.MessageTypes.ENABLE, MessageIds.EnablePort);
        }

        public override string MessageData()
        {
            return string.Format("Port Label {0}\r\nSpeed {1}\r\nDuplex {2}\r\nFlow Control {3}\r\nAuto Negotiation Enable {4}\r\nLength error discard {5}\r\nPort Status {6}\r\nLink up/down status {7}",
            portToSet, speed, duplex, flowControl, autoNegotiation, lengthErrorDiscard, portStatus, linkUpDown);
        }
        #region IPortLabel Members

        public PortLabel MyPortLabel
        {
            get
            {
                return portToSet;
            }
            set
            {
                portToSet = value;
            }
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;

            PortManagementMessage x = (PortManagementMessage)obj;
            // Only the port label counts for equality and hashing, so messages with different
            // settings compare equal.
            return portToSet == x.portToSet;
        }

        public static bool operator ==(PortManagementMessage a, PortManagementMessage b)
        {
            return Object.Equals(a, b);
        }

        public static bool operator !=(PortManagementMessage a, PortManagementMessage b)
        {
            return !Object.Equals(a, b);
        }

        public override int GetHashCode()
        {
            return portToSet.GetHashCode();
        }


        #region ICloneable Members

        public object Clone()
        {
            // The label passed to the constructor is replaced at once by a cloned copy, so the
            // copy does not share the label object.
            return new PortManagementMessage(portToSet)
        {
            portStatus = this.portStatus,
            portToSet =  this.portToSet.Clone() as PortLabel,
            autoNegotiation = this.autoNegotiation,
            duplex = this.duplex,
            flowControl = this.flowControl,
            lengthErrorDiscard = this.lengthErrorDiscard,
            linkUpDown = this.linkUpDown,
            speed = this.speed
        
        };
        }
        #endregion
    }
}
