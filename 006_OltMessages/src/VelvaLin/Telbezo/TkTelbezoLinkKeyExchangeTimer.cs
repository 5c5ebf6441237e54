/*
 * Declares the get and set message for a link's key exchange timer, addressed by link MAC rather
 * than by port label.
 */
using System.Net.Sockets;
using Utilities;
using AutoPacker;
using MeldeRo;

namespace VelvaLin.Telbezo
{
    [TkMessageClassifier(0x0e6, MessageTypes.GetMessage)]
    [Comment("Manage TELBEZO key exchange timer parameters")]
    [TkMessageClassifier(0x0e7, MessageTypes.SetMessage)]
    public class TkTelbezoLinkKeyExchangeTimer : TkMessage
    {
        [Comment("Target link MAC address")]
        [MessageFieldAttribute(PackAttributes.ExcludeFromSwitching)]
        public TkMacAddr targetLink;
        /// <summary>
        /// As a ushort, the longest interval is 65535 seconds, just over 18 hours.
        /// </summary>
        [Comment("Seconds between key exchanges -- set to 0 to disable churning")]
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        public ushort timer;
    };
}
