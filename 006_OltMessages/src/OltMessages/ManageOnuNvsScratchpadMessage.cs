/*
 * Reads or writes the ONU scratchpad memory of the ONU named by OnuMac, which is packed as the
 * label. Data is the payload and defaults to 128 bytes. ILinkLabel exposes the MAC so generic code
 * can set the target. ICanSetCountAndArrayLength passes array resizing to the shared helper.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
    /// <summary>
    /// Performs READ/WRITE access of the ONU NVS scratchpad memory
    /// </summary>
    public class ManageOnuNvsScratchpadMessage : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel, ICanSetCountAndArrayLength
    {
        [MessageField( PackAttributes.LabelMessageField) ]
        public MacAddress OnuMac = MacAddress.Default;

        /// <summary>
        /// ContinueIfDataLeft marks this array for the packer to keep filling while reply data
        /// remains. The 128-byte default only sets the size sent when nothing resizes it.
        /// </summary>
        [MessageField(PackAttributes.HostOrderMessageField | PackAttributes.ContinueIfDataLeft )]
        public byte[] Data = new byte[128];

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            SetType(MessageTypes.GetMessage, MessageIds.HxCmdGetOnuNvsScratchpad);
        }

        #endregion

        #region ISetMessage Members

        public void SetToSetMessage()
        {
            SetType(MessageTypes.SetMessage, MessageIds.HxCmdSetOnuNvsScratchpad);
        }

        #endregion

        #region ILinkLabel Members

        /// <summary>
        /// Reads and writes the same OnuMac field, so setting LinkLabel changes the packed label.
        /// </summary>
        public MacAddress LinkLabel
        {
            get
            {
                return OnuMac;
            }
            set
            {
                OnuMac = value;
            }
        }

        #endregion

        #region ICanSetCountAndArrayLength Members

        /// <summary>
        /// Both overloads pass this instance to ICanGetSetLengthHelper, which does the resizing.
        /// </summary>
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

        #endregion
    }
}
