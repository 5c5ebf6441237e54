/*
 * Reads or sets ONU bridging settings (table size, timeout, forwarding mode, minimum MAC limit)
 * for the port in portToSet, packed as the label. Both classes use the same field layout and the
 * same GetBridgingMode and SetBridgingMode ids. They differ only in the name of the last field.
 * Both constructors leave the message set as a get. Call SetToSetMessage before sending a change.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
    public class NewOnuBridgingManagementMessage : AutoPackMessage, IPortLabel, IGetMessage, ISetMessage
    {
        [MessageField(PackAttributes.HostOrderMessageField)]
        public ushort EntryTableSize ;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public ushort TableTimeout;
        [MessageField(PackAttributes.LabelMessageField)]
        public PortLabel portToSet = PortLabel.Default;
        /// <summary>
        /// Follows the label in packing order, so it comes after portToSet on the wire.
        /// </summary>
        [MessageField(PackAttributes.HostOrderMessageField)]
        public byte ForwardingMode = 0;
        /// <summary>
        /// Read only when at least 2 bytes remain, so a reply without this field still unpacks and
        /// leaves it at 0.
        /// </summary>
        [MessageContinueOnlyIfDataLeft( 2 )]
        [MessageField(PackAttributes.HostOrderMessageField)]
        public ushort minMacLimit = 0;

        public NewOnuBridgingManagementMessage() :base()
        {
            SetToGetMessage();
        }

        /// <summary>
        /// this() has already called SetToGetMessage; the second call sets the same type and id
        /// again.
        /// </summary>
        public NewOnuBridgingManagementMessage(PortLabel portToSet) : this()
        {
            this.portToSet = portToSet;
            SetToGetMessage();            
        }

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            SetType(MessageTypes.GetMessage, MessageIds.GetBridgingMode);
        }


        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            SetType(MessageTypes.SetMessage, MessageIds.SetBridgingMode);
        }

        #endregion


        #region IPortLabel Members

        /// <summary>
        /// Backs IPortLabel with portToSet, so generic code that sets MyPortLabel changes the
        /// packed label.
        /// </summary>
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
    }

    public class OnuBridgingManagementMessage : AutoPackMessage, IPortLabel, IGetMessage, ISetMessage
    {
        [MessageField(PackAttributes.HostOrderMessageField)]
        public ushort EntryTableSize;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public ushort TableTimeout;
        [MessageField(PackAttributes.LabelMessageField)]
        public PortLabel portToSet = PortLabel.Default;
        [MessageField(PackAttributes.HostOrderMessageField)]
        public byte ForwardingMode = 0;
        /// <summary>
        /// Same rule as above: read only if 2 bytes remain, otherwise left at 0.
        /// </summary>
        [MessageContinueOnlyIfDataLeft(2)]
        [MessageField(PackAttributes.HostOrderMessageField)]
        public ushort MinGuaranteedMacLearningLimit = 0;

        public OnuBridgingManagementMessage()
            : base()
        {
            SetToGetMessage();
        }

        /// <summary>
        /// Chains to the default constructor, so the message is already a get before the port is
        /// stored.
        /// </summary>
        public OnuBridgingManagementMessage(PortLabel portToSet)
            : this()
        {
            this.portToSet = portToSet;
            SetToGetMessage();
        }

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            SetType(MessageTypes.GetMessage, MessageIds.GetBridgingMode);
        }


        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            SetType(MessageTypes.SetMessage, MessageIds.SetBridgingMode);
        }

        #endregion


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
    }
}
