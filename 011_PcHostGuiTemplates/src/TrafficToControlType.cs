using System;

namespace PcHostGui.Templates
{
    /// <summary>
    /// Determines the traffic to control
    /// </summary>
    [Flags]
    public enum TrafficToControlType : int
    {
        /// <summary>
        /// Flags with one bit per traffic type; Broadcast with Unicast gives 9.
        /// </summary>
        None    = 0,
        /// <summary>
        /// Broadcast
        /// </summary>
        Broadcast           = 1 << 0,
        /// <summary>
        /// Multicast
        /// </summary>
        Multicast           = 1 << 1,
        /// <summary>
        /// Reserved multicast
        /// </summary>
        ReservedMulticast   = 1 << 2,
        /// <summary>
        /// Unicast
        /// </summary>
        Unicast             = 1 << 3,
        /// <summary>
        /// Unknown unicast
        /// </summary>
        UnknownUnicast      = 1 << 4,
        /// <summary>
        /// The upper three bits carry no names here; they keep the low byte fully addressable.
        /// </summary>
        Bit5                = 1 << 5,
        Bit6                = 1 << 6,
        Bit7                = 1 << 7
    }
}
