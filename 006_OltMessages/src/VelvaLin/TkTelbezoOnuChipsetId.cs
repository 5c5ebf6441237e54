/*
 * Defines a get request for an ONU chipset ID. The message names the ONU by MAC address and holds
 * a parameter block of vendor ID, part number, revision and manufacturing date.
 */
using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get ONU TELBEZO chipset ID request
        [Comment("Get ONU TELBEZO chipset ID")]
        [TkMessageClassifier(234, MessageTypes.Get)]
        public class TkTelbezoOnuChipsetId : TkMessage
        {
            [Comment("Target ONU MAC address")]
            [MessageField(PackAttributes.Big)]
            public TkMacAddr onuMac;

            [Comment("Chipset ID parameters")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuChipsetIdParams param;
        }

        // get ONU TELBEZO chipset ID response parameters
        [Comment("Parameters for TELBEZO \"get ONU chipset ID\" TLV")]
        public class TkTelbezoOnuChipsetIdParams : TkAutoConstruct
        {
            /// <summary>
            /// Sixteen bits wide, so IDs range from 0 to 65535; the same holds for chipsetId.
            /// </summary>
            [Comment("Vendor ID (JDEC ID)")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 vendorId;

            [Comment("Chipset ID (part number)")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 chipsetId;

            [Comment("Chip revision")]
            [MessageField(PackAttributes.Normal)]
            public byte revision;

            /// <summary>
            /// Fixed at exactly three byte entries, one per date part, so the year fits in a single
            /// byte. The class does not turn these bytes into a date value.
            /// </summary>
            [Comment("Chip manufacturing date (YY/MM/DD)")]
            [TkFixedLength(3)]
            [MessageField(PackAttributes.Normal)]
            public readonly TkFixedList<byte> date;
        }
    }
}
