using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.Rstp
{
    /// <summary>
    /// ONU RSTP status information (per port)
    /// </summary>
    [Comment("RSTP status (per port)")]
    public class TkOnuRstpStatusPort : TkAutoConstruct
    {
        /// <summary>
        /// RSTP port status
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Port current state")]
        public TkOnuRstpPortState state;

        /// <summary>
        /// "Shortest path to root" information
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Designated root ID")]
        public UInt64 rootId;

        /// <summary>
        /// Designated cost to root
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Designated cost")]
        public UInt16 cost;

        /// <summary>
        /// Designated bridge ID
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Designated bridge ID")]
        public UInt64 bridgeId;

        /// <summary>
        /// RSTP port number
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Designated port")]
        public UInt16 port;

        /// <summary>
        /// Forward transitions
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Forward transitions")]
        public UInt16 forwardTransitions;
    }


    /// <summary>
    /// ONU RSTP status messsage
    /// </summary>
    [TkMessageClassifier(196, MessageTypes.AckResponse)]
    [Comment("Get ONU RSTP status")]
    public class TkOnuRstpStatus : TkMessage
    {
        /// <summary>
        /// ONU MAC address
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Target ONU MAC address")]
        public TkMacAddr onuMac;

        /// <summary>
        /// Time since topology change (x 10ms)
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Time since topology change (x 10ms)")]
        public UInt32 timeSinceTopologyChange;

        /// <summary>
        /// Topology changes since last reset
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Topology changes since last reset")]
        public UInt32 topologyChangesSinceLastReset;

        /// <summary>
        /// RSTP bridge ID for root bridge (priority + MAC address)
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Designated root ID (priority + MAC address)")]
        public UInt64 designatedRootId;

        /// <summary>
        /// Cost to root bridge
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Root cost")]
        public UInt16 rootCost;

        /// <summary>
        /// Port number that leads to root bridge
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Root port number")]
        public UInt16 rootPortNumber;

        /// <summary>
        /// Maximum age (x 10ms)
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Maximum age (x 10ms)")]
        public UInt16 maxAge;

        /// <summary>
        /// Hello time (x 10ms)
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Hello time (x 10ms)")]
        public UInt16 helloTime;

        /// <summary>
        /// Forward delay (x 10ms)
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Forward delay (x 10ms)")]
        public UInt16 forwardDelay;

        /// <summary>
        /// Hold time
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Hold time")]
        public UInt16 holdTime;

        /// <summary>
        /// RSTP port control information
        /// </summary>
        [MessageField((PackAttributes)24448)]
        [Comment("Port information")]
        public readonly TkCountListU8<TkOnuRstpStatusPort> ports;
	}
}
