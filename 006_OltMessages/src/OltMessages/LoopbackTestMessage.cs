/*
 * Describes a loopback test on a port or link. The request fields choose where to loop, how many
 * frames to send, their length, the payload pattern, the VLAN tag and the option bytes. The fields
 * from framesSent to avgDelay hold frame counts and delays. Every constructor sets the get type,
 * and ConfigureMessage also zeroes those result fields. GetOptionsArray builds the two-byte value
 * that can go into options.
 */
using System;
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
    public class LoopbackTestMessage : AutoPackMessage, IGetMessage
    {

        /// <summary>
        /// Each pattern has an explicit byte value; the parameterless constructor picks AllZeroes.
        /// </summary>
        public enum PayloadTypes : byte { Incrementing = 0x00, Random = 0x01, AllOnes = 0x02, AllZeroes = 0x03 };
        /// <summary>
        /// Members start at 1, so a Places value of 0 matches no name; every constructor here
        /// assigns placeToLoop explicitly.
        /// </summary>
        public enum Places : byte { MAC = 0x01, PHY = 0x02 };
        [MessageField(PackAttributes.PA_AddressTypeAll)]
        public TaggedLabel portOrLinkToTest;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_AutoTest_Requires8bits | PackAttributes.PA_VariableLength)]
        public Places placeToLoop;

        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory)]
        public UInt16 numberOfFrames;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory)]
        public UInt16 payloadLength;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory)]
        public PayloadTypes payloadType;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory)]
        public UInt16 vlanTag;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength)]
        public UInt16 framesSent;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength)]
        public UInt16 framesReceived;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength)]
        public UInt16 corrupedFrames;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength)]
        public UInt16 minDelay;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength)]
        public UInt16 maxDelay;
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength)]
        public UInt16 avgDelay;

        /// <summary>
        /// options starts as an empty array; GetOptionsArray produces the two-byte form for callers
        /// that want it.
        /// </summary>
        [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory)]
        public byte[] options = { };

        public LoopbackTestMessage()
         : base()
        {
            SetToGetMessage();
            // The counters, the delays, vlanTag, numberOfFrames and payloadLength keep their
            // default of 0.
            portOrLinkToTest = OnuTaggedLogicalLinkLabel.Default;
            payloadType = PayloadTypes.AllZeroes;
            placeToLoop = Places.PHY;
        }

      /// <summary>
      /// Get the byte[] that should be plugged into options of the LoopbackTestMessage
      /// </summary>
      /// <param name="saveDynamicEntries">When testing with mac addresses only are the destination MACs aged or dynamically saved.</param>
      /// <returns></returns>
        public static byte[] GetOptionsArray(bool saveDynamicEntries)
        {
           // Worked example: false returns {0, 0} and true returns {0, 1}, which sets bit 0 of the
           // second byte; the first byte is never changed here.
           byte[] rslt = { 0, 0 };
           if (saveDynamicEntries)
           {
              rslt[1] |= 0x01;
           }
           return rslt;
        }

        /// <summary>
        /// Chains to the full constructor with an empty options array, not with the two-byte array
        /// from GetOptionsArray.
        /// </summary>
        public LoopbackTestMessage(TaggedLabel portOrLinkToTest,
            Places placeToTest,
            int numberOfFrames,
            int payloadLength,
            PayloadTypes payloadType,
            ushort vlanTag)
            : this(portOrLinkToTest, placeToTest, numberOfFrames, payloadLength, payloadType, vlanTag, new byte[0])
        {

        }

        public LoopbackTestMessage(TaggedLabel portOrLinkToTest,
            Places placeToTest,
            int numberOfFrames,
            int payloadLength,
            PayloadTypes payloadType,
            ushort vlanTag,
            byte[] options) : base()
        {
            // The int counts are cast to ushort. In an unchecked context, values outside 0 to
            // 65535 keep only their low 16 bits, so 70000 frames becomes 4464.
            ConfigureMessage(portOrLinkToTest,
            placeToTest,
            (ushort)numberOfFrames,
            (ushort)payloadLength,
            payloadType,
            vlanTag,
            options);
        }

        public void ConfigureMessage(TaggedLabel portOrLinkToTest,
            Places placeToTest,
            UInt16 numberOfFrames,
            UInt16 payloadLength,
            PayloadTypes payloadType,
            ushort vlanTag,
            byte[] options)
        {
            // Sets the message type first, then copies each request argument into its field.
            SetToGetMessage();
            this.portOrLinkToTest = portOrLinkToTest;
            this.numberOfFrames = numberOfFrames;
            this.payloadLength = payloadLength;
            this.payloadType = payloadType;
            this.vlanTag = vlanTag;
            this.placeToLoop = placeToTest;
            this.options = options;

            // Zeroes all six result fields, so values left from an earlier use of the same
            // instance do not carry into the new request.
            this.framesSent = 0;
            this.framesReceived = 0;
            this.corrupedFrames = 0;
            this.avgDelay = 0;
            this.maxDelay = 0;
            this.minDelay = 0;
        }

        public void SetToGetMessage()
        {
            SetType(MessageTypes.PS_GET_ONU, MessageIds.LoopbackTestCommand);
        }
    }
}
