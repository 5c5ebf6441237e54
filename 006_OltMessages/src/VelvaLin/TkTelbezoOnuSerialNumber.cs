/*
 * Defines a get request for an ONU serial number. The message names the ONU by MAC address and
 * holds a parameter block with the vendor ID, the model, the ONU's own MAC address, and hardware
 * and software version strings.
 */
using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get ONU TELBEZO serial number request
        [Comment("Get ONU TELBEZO serial number")]
        [TkMessageClassifier(235, MessageTypes.Get)]
        public class TkTelbezoOnuSerialNumber : TkMessage
        {
            [Comment("Target ONU MAC address")]
            [MessageField(PackAttributes.Big)]
            public TkMacAddr targetMac;

            [Comment("Serial number parameters")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuSerialNumberParams param;
        }

        // get ONU TELBEZO serial number response parameters
        [Comment("Parameters for TELBEZO \"get ONU serial number\" TLV")]
        public class TkTelbezoOnuSerialNumberParams : TkAutoConstruct
        {
            /// <summary>
            /// Four raw bytes rather than a number; the class does no conversion on them.
            /// </summary>
            [Comment("Vendor ID")]
            [TkFixedLength(4)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> vendorId;

            [Comment("ONU Model")]
            [MessageField(PackAttributes.Normal)]
            public UInt32 onuModel;

            /// <summary>
            /// Reported inside the reply, separate from the targetMac field that addresses the
            /// request.
            /// </summary>
            [Comment("ONU MAC address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr onuMac;

            /// <summary>
            /// Kept as exactly eight raw bytes. No string conversion happens here, so callers
            /// decode the text and handle any padding themselves.
            /// </summary>
            [Comment("Hardware version (ASCII)")]
            [TkFixedLength(8)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> hwVersion;

            /// <summary>
            /// Handled the same raw way as hwVersion, with room for exactly sixteen bytes.
            /// </summary>
            [Comment("Software version (ASCII)")]
            [TkFixedLength(16)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> swVersion;
        }
    }
}
