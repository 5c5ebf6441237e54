/*
 * A test get message that sends the fixed writeLengths array and receives incrData.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
    public class MultiGetTestMessage : AutoPackMessage, IGetMessage
    {
        /// <summary>
        /// WriteOnly: sent in the request only; four entries by default.
        /// </summary>
        [MessageField(PackAttributes.WriteOnly)]
        public ushort[] writeLengths = new ushort[4];


        /// <summary>
        /// ReadOnly with ContinueIfDataLeft: starts empty and is filled from the reply.
        /// </summary>
        [MessageField( PackAttributes.ContinueIfDataLeft | PackAttributes.ReadOnly)]
        public byte[] incrData = new byte[0];

        #region IGetMessage Members

        public void SetToGetMessage()
        {
            SetType(MessageTypes.GetMessage, MessageIds.HxTestMultiResponse);
        }

        #endregion
    }
}
