/*
 * Defines a get request for ONU capabilities. The message names an ONU by MAC address and carries
 * one parameter block describing its services, port counts and port bitmaps, queue counts and
 * battery support. The parameter block is a plain field sequence with no logic of its own, so its
 * values are exactly what gets packed or unpacked.
 */
using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get ONU TELBEZO capabilities request
        [Comment("Get ONU TELBEZO capabilities")]
        [TkMessageClassifier(232, MessageTypes.Get)]
        public class TkTelbezoOnuCapabilities : TkMessage
        {
            [Comment("Target ONU MAC address")]
            [MessageField(PackAttributes.Big)]
            public TkMacAddr targetMac;

            [Comment("ONU capabilities parameters")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuCapabilitiesParams param;
        }

        // get ONU TELBEZO capabilities response parameters
        [Comment("Parameters for TELBEZO \"get ONU capabilities\" TLV")]
        public class TkTelbezoOnuCapabilitiesParams : TkAutoConstruct
        {
            [Comment("Services supported by this ONU")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuServicesSupported services;

            /// <summary>
            /// A byte, so 0 to 255 ports; nothing here checks this count against the number of bits
            /// set in gePortMap.
            /// </summary>
            [Comment("Number of gigabit ethernet ports")]
            [MessageField(PackAttributes.Normal)]
            public byte numGePorts;

            /// <summary>
            /// Being 64 bits wide, this bitmap can flag at most 64 ports, fewer than numGePorts
            /// could in principle state.
            /// </summary>
            [Comment("Bitmap of ports that are gigabit ethernet ports")]
            [MessageField(PackAttributes.Normal)]
            public UInt64 gePortMap;

            [Comment("Number of fast ethernet ports")]
            [MessageField(PackAttributes.Normal)]
            public byte numFePorts;

            /// <summary>
            /// Has the same 64-bit limit as gePortMap. The two maps are independent fields, and
            /// nothing here keeps them from overlapping.
            /// </summary>
            [Comment("Bitmap of ports that are fast ethernet ports")]
            [MessageField(PackAttributes.Normal)]
            public UInt64 fePortMap;

            [Comment("Number of plain-old-telephone-service ports")]
            [MessageField(PackAttributes.Normal)]
            public byte numPotsPorts;

            [Comment("Number of E1 (TDM) ports")]
            [MessageField(PackAttributes.Normal)]
            public byte numE1Ports;

            [Comment("Number of upstream queues")]
            [MessageField(PackAttributes.Normal)]
            public byte numUpstreamQueues;

            /// <summary>
            /// Stored apart from numUpstreamQueues; no relation between the total and the per-port
            /// maximum is enforced in this class.
            /// </summary>
            [Comment("Max number of queues per port upstream")]
            [MessageField(PackAttributes.Normal)]
            public byte numQueuesPerPortUpMax;

            [Comment("Number of downstream queues")]
            [MessageField(PackAttributes.Normal)]
            public byte numDownstreamQueues;

            [Comment("Max number of queues per port downstream")]
            [MessageField(PackAttributes.Normal)]
            public byte numQueuesPerPortDnMax;

            [Comment("Supports battery backup")]
            [MessageField(PackAttributes.Normal)]
            public bool batteryBackup;
        }
    }
}
