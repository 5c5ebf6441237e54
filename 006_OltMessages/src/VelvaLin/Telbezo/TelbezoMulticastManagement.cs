/*
 * Declares the ONU port multicast messages through attributes. Each class addresses a port with a
 * label flagged ExcludeFromSwitching, followed by data fields that carry the complement of that
 * flag.
 */
using System.Net.Sockets;
using Utilities;
using AutoPacker;
using MeldeRo;


namespace VelvaLin.Telbezo
{
    /// <summary>
    /// Add and delete share this class, so both carry the same port and group list.
    /// </summary>
    [Comment("Manage the list of multicast groups for an ONU port")]
    [TkMessageClassifier(0x118, MessageTypes.AddMessage)]
    [TkMessageClassifier(0x119, MessageTypes.DeleteMessage)]
    public class TkTelbezoOnuPortMulticastGroups : TkMessage
    {
        [MessageFieldAttribute(PackAttributes.ExcludeFromSwitching)]
        [Comment("Target ONU port")]
        public TkTelbezoOnuPortLabel targetPort;
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        [Comment("List of multicast groups")]
        public TkTelbezoMulticastGroupListBase groups;
    }


    [TkMessageClassifier(0x11a, MessageTypes.GetMessage)]
    [Comment("Manage the maximum number of groups that can join a port")]
    [TkMessageClassifier(0x11b, MessageTypes.SetMessage)]
    public class TkTelbezoOnuPortMulticastGroupsMax : TkMessage
    {
        [Comment("Target ONU port")]
        [MessageFieldAttribute(PackAttributes.ExcludeFromSwitching)]
        public TkTelbezoOnuPortLabel targetPort;
        /// <summary>
        /// Held in a byte, so the largest maximum is 255 groups.
        /// </summary>
        [Comment("Max number of groups that can join this port simultaniously")]
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        public byte maxGroups;
    }
}
