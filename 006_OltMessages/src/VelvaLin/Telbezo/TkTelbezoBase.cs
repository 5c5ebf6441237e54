using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.Telbezo
{
    /// <summary>
    /// Marker attribute for ONU labels
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class TkTelbezoOnuPortVlanClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="classifier"></param>
        public TkTelbezoOnuPortVlanClassifierAttribute(object classifier) : base(classifier) { }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TkTelbezoOnuPortVlanClassifierAttribute() { }
    }

    /// <summary>
    /// Marker attribute for ONU multicast labels
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class TkTelbezoMulticastLabelClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="classifier"></param>
        public TkTelbezoMulticastLabelClassifierAttribute(object classifier) : base(classifier) { }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TkTelbezoMulticastLabelClassifierAttribute() { }
    }


    /// <summary>
    /// Marker attribute for list of multicast groups
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class TkTelbezoMulticastGroupListClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="classifier"></param>
        public TkTelbezoMulticastGroupListClassifierAttribute(object classifier) : base(classifier) { }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TkTelbezoMulticastGroupListClassifierAttribute() { }
    }


    /// <summary>
    /// TELBEZO ONU port label
    /// </summary>
    [Comment("TELBEZO ONU port label")]
    public class TkTelbezoOnuPortLabel : TkAutoConstruct
    {
        /// <summary>
        /// ONU MAC address
        /// </summary>
        [MessageField(PackAttributes.DefaultHeaderType)]
        [Comment("ONU MAC address")]
        public TkMacAddr onuMac;

        /// <summary>
        /// ONU logical port number
        /// </summary>
        [MessageField(PackAttributes.DefaultHeaderType)]
        [Comment("ONU port")]
        public TkTelbezoOnuPort port;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TkTelbezoOnuPortLabel()
        {
        }

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="macIn"></param>
        /// <param name="portNum"></param>
        public TkTelbezoOnuPortLabel(MacAddress macIn, Int32 portNum)
        {
            // The port number is cast straight to the enum with no range check, so values outside
            // the defined members pass through unchanged.
            this.onuMac = new TkMacAddr(macIn);
            this.port = (TkTelbezoOnuPort)portNum;
        }
    }


    /// <summary>
    /// Response body when requesting the "get ONU firmware version" TLV
    /// </summary>
    [Comment("Parameters for TELBEZO \"get ONU firmware version\" TLV")]
    public class TkTelbezoOnuFirmwareVersionParams : TkAutoConstruct
    {
        /// <summary>
        /// ONU-reported firmware version
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Firmware version (ASCII)")]
        public readonly TkCountListU8<byte> version;
    }


    /// <summary>
    /// Get ONU TELBEZO firmware version
    /// </summary>
    [TkMessageClassifier(233, MessageTypes.AckResponse)]
    [Comment("Get ONU TELBEZO firmware version")]
    public class TkTelbezoOnuFirmwareVersion : TkMessage
    {
        /// <summary>
        /// Target ONU
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Target ONU MAC address")]
        public TkMacAddr onuMac;

        /// <summary>
        /// Above information
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Firmware version parameters")]
        public TkTelbezoOnuFirmwareVersionParams param;
    }
}
