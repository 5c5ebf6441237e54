/*
 * Holds the public fields of one info TLV on top of BeltaraInfoTlvBase, under the
 * BeltaraInfoClassifier attribute, with each field tagged by MessageField as a scalar value.
 * Nothing here runs: reading and writing rest on the base class and on the attributes.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
    [BeltaraInfoClassifier]
    public class BeltaraInfoTlv : BeltaraInfoTlvBase
    {
        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public ushort firmwareVersion;

        #region test beltara-info

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte maxLinks;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte numPorts;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte numAssignableUpstreamQueues;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte maxQueuesPerLinkUpstream;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte queueIncrementUpstream;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte numAssignableDownstreamQueues;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte maxQueuesPerLinkDownstream;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte queueIncrementDownstream;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public ushort kbytesUpstreamBufferAvailable;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public ushort kbytesDownstreamBufferAvailable;

        /// <summary>
        /// The three identifier fields each carry MessageContinueOnlyIfDataLeft with an argument
        /// equal to their own size: 2 bytes for jdecId and chipId, and 4 for chipVer.
        /// </summary>
        [MessageContinueOnlyIfDataLeft(sizeof(ushort))]
        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public ushort jdecId;

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        [MessageContinueOnlyIfDataLeft(sizeof(ushort))]
        public ushort chipId;

        [MessageContinueOnlyIfDataLeft(sizeof(uint))]
        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public uint chipVer;

        /// <summary>
        /// Starts as a zeroed 64-byte array, and onuMac starts as MacAddress.Default, so neither is
        /// null on a new instance.
        /// </summary>
        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public byte[] vendorInfo = new byte[64];

        [MessageField(PackAttributes.HAS_SCALAR_VALUE)]
        public Utilities.MacAddress onuMac = Utilities.MacAddress.Default;

        #endregion test beltara-info
    }
}//End namespace
