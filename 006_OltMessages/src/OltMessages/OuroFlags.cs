/*
 * Defines flag enums for IGMP frame notifications and for forwarding settings per OLT, per VLAN
 * and per frame type; values combine by bitwise OR.
 */
using System;

namespace OltMessages
{
    [Flags]
    public enum AutonomousIgmpFrameNotifiationFlags : uint
    {
        None = 0,
        OltForwarding = 0x1,
        OnuForwarding = 0x2,
        LeaveNotification = 0x4,
        ProxyGenerated = 0x8,
        BadChecksum = 0x10
    }

    [Flags]
    public enum ForwardingInfoPerOlt : byte
    {
        None = 0x00,
        CaptureAll = 0x01
    }

    [Flags]
    public enum ForwardingInfoPerVlan : byte
    {
        None = 0x00,
        NotifyOnRemoval = 0x01,
        SuppressQueries = 0x02
    }

    [Flags]
    public enum ForwardingInfoPerFrameType : byte
    {
        None = 0x00,
        DoNotProcessFrame = 0x01,
        ForwardIfJoined = 0x02,
        ForwardIfNotJoined = 0x04,
        /// <summary>
        /// ForwardAlways is 0x06, both forward bits together, so HasFlag(ForwardAlways) is true
        /// only when both are set; DoNotProcessFrame (0x01) is independent of them.
        /// </summary>
        ForwardAlways = ForwardIfJoined | ForwardIfNotJoined
    }
}
