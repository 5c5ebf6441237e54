using System;
using Utilities;
using OltCommunicationLib;
using AutoPacker;


namespace OltMessages
{
    /// <summary>
    /// Get the Mac addresses of the links blocked on the OLT
    /// </summary>
    public class GetBlockedLinksMessage : AutoPackMessage, IGetMessage, INoLabel
    {
        /// <summary>
        /// Array of MacAddress learned from LLID's on OLT--ignored when sent to OLT
        /// </summary>
        [MessageField(PackAttributes.StaticArray | PackAttributes.UseFieldIndex)]
        public MacAddress[] blockedLinks;


        /// <summary>
        /// Set the message to be a get message
        /// </summary>
        public void SetToGetMessage()
        {
            // Blocked links come back as a static array with field indices, and the array is
            // ignored on send.
            this.SetType(MessageTypes.GetMessage, MessageIds.GetListofBlockedLinks);
        }
    }
}
