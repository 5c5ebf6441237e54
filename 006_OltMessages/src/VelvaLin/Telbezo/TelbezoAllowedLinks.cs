/*
 * Declares the allowed-links messages through attributes alone: each class pairs one or more
 * message ids with message types and holds no packing code of its own.
 */
using System.Net.Sockets;
using Utilities;
using AutoPacker;
using MeldeRo;


namespace VelvaLin.Telbezo
{
    /// <summary>
    /// A quick command with no fields, so nothing beyond its base type goes into the message.
    /// </summary>
    [Comment("Clear OLT allowed links list")]
    [TkMessageClassifier(0x126, MessageTypes.QuickCommand)]
    public class TkTelbezoOltClearAllowedLinks : TkMessage
    {
    }


    /// <summary>
    /// One class serves the get, add and delete ids, so all three use the same list of link MACs.
    /// </summary>
    [TkMessageClassifier(0x128, MessageTypes.DeleteMessage)]
    [Comment("Manage OLT allowed links list")]
    [TkMessageClassifier(0x125, MessageTypes.GetMessage)]
    [TkMessageClassifier(0x127, MessageTypes.AddMessage)]
    public class TkTelbezoOltAllowedLinks : TkMessage
    {
        [Comment("Link MAC addresses")]
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        public readonly TkContinuousList<TkMacAddr> linkMacs;
    }


    /// <summary>
    /// An autonomous message that reuses the managed list's MAC list layout.
    /// </summary>
    [TkMessageClassifier(0x8014, MessageTypes.AutonomousMessage)]
    [Comment("Sent by the OLT when one or more links try to register but are not on the list of allowed links")]
    public class TkAutoTelbezoUnallowedRegAttempt : TkAutonomousMessage
    {
        [MessageFieldAttribute(~PackAttributes.ExcludeFromSwitching)]
        [Comment("Link MAC addresses")]
        public readonly TkContinuousList<TkMacAddr> linkMacs;
    }
}
