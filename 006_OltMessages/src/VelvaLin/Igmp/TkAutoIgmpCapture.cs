/*
 * Declares the autonomous message for IGMP frames copied to the host, classified under id 0x8010,
 * with a flags enum whose values come from TkAutoIgmpFlags. TkMessagePacker.UnpackAutonomous
 * accepts this class only when unpacking ends exactly at the end of the body.
 */
using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin.Igmp
{
    /// <summary>Flags to specify data about a captured IGMP frame (same bits as TkAutoIgmpFlags)</summary>
    [System.Flags]
    [Comment("Flags to specify data about a captured IGMP frame")]
    public enum copyFrameFlags : uint
    {
        /// <summary>
        /// Each value is a TkAutoIgmpFlags member, so a cast between the two enums keeps every bit.
        /// </summary>
        none = TkAutoIgmpFlags.None,
        currForwardingByDevice = TkAutoIgmpFlags.OltForwarding,
        currForwardingToDevice = TkAutoIgmpFlags.OnuForwarding,
        generatedDueToRemoval = TkAutoIgmpFlags.LeaveNotification,
        origProxyReport = TkAutoIgmpFlags.ProxyGenerated,
        badChecksum = TkAutoIgmpFlags.BadChecksum
    }

    /// <summary>
    /// An IGMP frame copied to the host (MessageIds.AutonomousIgmpNotify)
    /// </summary>
    [TkMessageClassifier(0x8010, MessageTypes.AutonomousMessage)]
    [Comment("An IGMP frame copied to the host")]
    public class TkAutoIgmpCapture : TkAutonomousMessage
    {
        /// <summary>
        /// Id 0x8010 is the first autonomous id for which MessageHeader.Unpack reads a return code,
        /// so these fields follow it.
        /// </summary>
        [MessageField]
        [Comment("The entity the frame was seen on")]
        public TkTaggedLabelBase source;
        [MessageField]
        [Comment("Multicast group label")]
        public TkMulticastGroupLabelBase label;
        [MessageField]
        [Comment("Data about the frame")]
        public copyFrameFlags flags;
        [MessageField(PackAttributes.LastInPdu)]
        [Comment("The IGMP frame")]
        public TkContinuousList<byte> frame;
    }
}
