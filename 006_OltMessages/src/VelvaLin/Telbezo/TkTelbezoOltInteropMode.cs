/*
 * Declares the get and set message for OLT interop mode. It has no target label, so every field
 * carries the complement of ExcludeFromSwitching.
 */
using System.Net.Sockets;
using Utilities;
using AutoPacker;
using MeldeRo;


namespace VelvaLin.Telbezo
{
    [Comment("Manage OLT TELBEZO interop mode")]
    [TkMessageClassifier(0x0ec, MessageTypes.GetMessage)]
    [TkMessageClassifier(0x0ed, MessageTypes.SetMessage)]
    public class TkTelbezoOltInteropMode : TkMessage
    {
        [Comment("TELBEZO interop mode enabled on this OLT")]
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        public bool enabled;
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        [Comment("TELBEZO OUI to use when negotiating")]
        public TkOui telbezoOui;
        /// <summary>
        /// Holds a byte place in the message even though it carries no setting.
        /// </summary>
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        [Comment("Reserved -- set to 0")]
        public byte reserved;    
    };
}
