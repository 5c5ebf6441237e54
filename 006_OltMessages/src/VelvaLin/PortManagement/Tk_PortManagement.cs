using System;
using System.Collections.Generic;
using Utilities;

namespace VelvaLin.PortManagement
{
    using MeldeRo;
    using AutoPacker;
    /// <summary>
    /// Parameters common to all ports
    /// </summary>
    [Comment("Parameters common to all ports")]
    public class TkPortParameters : TkAutoConstruct
    {
        /// <summary>
        /// Port speed (10-, 100- or 1000-Mbit)
        /// </summary>
        [Comment("Port speed")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkPortSpeed speed;

        /// <summary>
        /// Is the port full-duplex?
        /// </summary>
        [Comment("Is the port full-duplex?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool duplex;

        /// <summary>
        /// Is flow control enabled?
        /// </summary>
        [Comment("Is flow control enabled?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool flowControl;

        /// <summary>
        /// Is auto-negotiation enabled?
        /// </summary>
        [Comment("Is auto-negotiation enabled?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool autonegotiate;

        /// <summary>
        /// Does the port discard frames with length errors?
        /// </summary>
        [Comment("Does the port discard frames with length errors?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool lengthErrorDiscard;

        /// <summary>
        /// Is the port enabled to send and receive frames?
        /// </summary>
        [Comment("Is the port enabled?")]
        [MessageField(MessageFieldOptions.ReadOnly)]
        public bool enabled;

        /// <summary>
        /// Is the link up?
        /// </summary>
        [Comment("Is the link up?")]
        [MessageField(MessageFieldOptions.ReadOnly)]
        public bool linked;
    }

    /// <summary>
    /// Extended form of TkPortParameters, which adds MDI mode and FEC settings. The fields pack in
    /// declaration order, so inserting or reordering fields changes the wire layout.
    /// </summary>
    [Comment("Parameters common to all ports (Extended)")]
    public class TkPortParametersExt : TkAutoConstruct
    {
        /// <summary>
        /// Port speed (10-, 100- or 1000-Mbit)
        /// </summary>
        [Comment("Port speed")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkPortSpeed speed;

        /// <summary>
        /// Is the port full-duplex?
        /// </summary>
        [Comment("Is the port full-duplex?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool duplex;

        /// <summary>
        /// Is flow control enabled?
        /// </summary>
        [Comment("Is flow control enabled?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool flowControl;

        /// <summary>
        /// Is auto-negotiation enabled?
        /// </summary>
        [Comment("Is auto-negotiation enabled?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool autonegotiate;

        /// <summary>
        /// Does the port discard frames with length errors?
        /// </summary>
        [Comment("Does the port discard frames with length errors?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public bool lengthErrorDiscard;

        /// <summary>
        /// Mdi Mode
        /// </summary>
        [Comment("Mdi Mode?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkMdiMode mdi;

        /// <summary>
        /// Is the port enabled to send and receive frames?
        /// </summary>
        [Comment("Is the port enabled?")]
        [MessageField(MessageFieldOptions.ReadOnly)]
        public bool enabled;

        /// <summary>
        /// Is the link up?
        /// </summary>
        [Comment("Is the link up?")]
        [MessageField(MessageFieldOptions.ReadOnly)]
        public bool linked;
        
        /// <summary>
        /// Upstream Fec mode
        /// </summary>
        [Comment("Upstream FEC mode?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkFecMode fecUp;

        /// <summary>
        /// Downstream Fec mode
        /// </summary>
        [Comment("Downstream FEC mode?")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkFecMode fecDown;

	}

    /// <summary>
    /// Manage ONU ports
    /// </summary>
    [TkMessageClassifier(21, MessageTypes.Get)]
    [TkMessageClassifier(22, MessageTypes.Set)]
    [Comment("Manage ONU port parameters")]
    public class TkOnuManagePort : TkMessage
    {
        /// <summary>
        /// ONU port to manipulate
        /// </summary>
        [Comment("ONU port to manage")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOnuPortLabel port;

        /// <summary>
        /// Port parameters
        /// </summary>
        [Comment("Port information")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkPortParameters info;
    }

    /// <summary>
    /// Manage OLT ports
    /// </summary>
    [TkMessageClassifier(21, MessageTypes.Get)]
    [TkMessageClassifier(22, MessageTypes.Set)]
    [Comment("Manage OLT port parameters")]
    public class TkOltManagePort : TkMessage
    {
        /// <summary>
        /// Olt port to manipulate
        /// </summary>
        [Comment("Olt port to manage")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOltPortLabel port;

        /// <summary>
        /// Port parameters
        /// </summary>
        [Comment("Port information")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkPortParameters info;
    }


	/// <summary>
    /// Manage OLT ports(Extended)
    /// </summary>
    [TkMessageClassifier(161, MessageTypes.Get)]
	[TkMessageClassifier(162, MessageTypes.Set)]
	[Comment("Manage OLT port parameters Ext")]
    public class TkOltManagePortExt : TkMessage
    {
        /// <summary>
        /// Olt port to manipulate
        /// </summary>
        [Comment("Olt port to manage")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOltPortLabel port;

        /// <summary>
        /// Port parameters
        /// </summary>
        [Comment("Port information (Ext)")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkPortParametersExt info;
    }


    /// <summary>
    /// Disable ONU port
    /// </summary>
    [TkMessageClassifier(23, MessageTypes.Action)]
    [Comment("Disable ONU port")]
    public class TkOnuDisablePort : TkMessage
    {
        /// <summary>
        /// ONU port to disable
        /// </summary>
        [Comment("ONU port to disable")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOnuPortLabel portToDisable;
    }

    /// <summary>
    /// Disable OLT port
    /// </summary>
    [TkMessageClassifier(23, MessageTypes.Action)]
    [Comment("Disable OLT port")]
    public class TkOltDisablePort : TkMessage
    {
        /// <summary>
        /// OLT port to disable
        /// </summary>
        [Comment("OLT port to disable")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOltPortLabel portToDisable;
    }

    /// <summary>
    /// Enable ONU port
    /// </summary>
    [TkMessageClassifier(24, MessageTypes.Action)]
    [Comment("Enable ONU port")]
    public class TkOnuEnablePort : TkMessage
    {
        /// <summary>
        /// ONU port to enable
        /// </summary>
        [Comment("ONU port to enable")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOnuPortLabel portToEnable;
    }

    /// <summary>
    /// Enable OLT port
    /// </summary>
    [TkMessageClassifier(24, MessageTypes.Action)]
    [Comment("Enable OLT port")]
    public class TkOltEnablePort : TkMessage
    {
        /// <summary>
        /// OLT port to enable
        /// </summary>
        [Comment("OLT port to enable")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOltPortLabel portToEnable;
    }

    /// <summary>
    /// Manage OLT flow control
    /// </summary>
    [TkMessageClassifier(14, MessageTypes.Get)]
    [TkMessageClassifier(15, MessageTypes.Set)]
    [Comment("Manage OLT flow control parameters")]
    public class TkOltFlowControlParams : TkMessage
    {
        /// <summary>
        /// Queue size
        /// </summary>
        [Comment("Queue size")]
        [MessageField(MessageFieldOptions.DontCare)]
        public UInt16 queueSize;

        /// <summary>
        /// High-water mark
        /// </summary>
        [Comment("High-water mark")]
        [MessageField(MessageFieldOptions.DontCare)]
        public UInt16 highWm;

        /// <summary>
        /// Low-water mark
        /// </summary>
        [Comment("Low-water mark")]
        [MessageField(MessageFieldOptions.DontCare)]
        public UInt16 lowLm;
    }


    /// <summary>
    /// Manage ONU auto-negotiation
    /// </summary>
    [TkMessageClassifier(128, MessageTypes.Get)]
    [TkMessageClassifier(129, MessageTypes.Set)]
    [Comment("Manage ONU port auto-negotiation capabilities")]
    public class TkOnuPortAutoNegoCaps : TkMessage
    {
        /// <summary>
        /// ONU port to get or set
        /// </summary>
        [Comment("ONU port to manage")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOnuPortLabel onuPort;

        /// <summary>
        /// Current capabilities
        /// </summary>
        [Comment("Bitmap of current capabilities")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkOnuAutoNegoCaps currentCaps;

        /// <summary>
        /// Physical capabilities
        /// </summary>
        [Comment("Bitmap of physical capabilities")]
        [MessageField(MessageFieldOptions.ReadOnly)]
        public TkOnuAutoNegoCaps physicalCaps;
    }


    /// <summary>
    /// Priority mapping information
    /// </summary>
    [Comment("Priority level + FIFO queue index")]
    public class TkOnuPriAndQueue : TkAutoConstruct
    {
        /// <summary>
        /// Priority for this entry
        /// </summary>
        [Comment("Priority value in the frame")]
        [MessageField(MessageFieldOptions.DontCare)]
        public byte pri;

        /// <summary>
        /// Destination queue number for this priority
        /// </summary>
        [Comment("Destination queue number for priority")]
        [MessageField(MessageFieldOptions.DontCare)]
        public byte queue;
    }

    /// <summary>
    /// Priority mapping information
    /// </summary>
    [Comment("Priority mapping info")]
    public class TkOnuPortPriMapping : TkAutoConstruct
    {
        /// <summary>
        /// Type of priority to which the input pri applies (7-bit/6-bit/...) 
        /// </summary>
        [Comment("Input priority type")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkOnuPriType inputPri;

        /// <summary>
        /// Map of priority values to queues
        /// </summary>
        [Comment("Map of priority values to queue numbers")]
        [TkMaxLength(48)]
        [MessageField(MessageFieldOptions.DontCare)]
        public readonly TkCountListU8<TkOnuPriAndQueue> map;
    } 
    
    /// <summary>
    /// Manage ONU priority mapping tables
    /// </summary>
    [TkMessageClassifier(197, MessageTypes.Get)]
    [TkMessageClassifier(198, MessageTypes.Set)]
    [Comment("Manage ONU port auto-negotiation capabilities")]
    public class TkOnuPortEnqueuingMap : TkMessage
    {
        /// <summary>
        /// ONU port to manage
        /// </summary>
        [Comment("ONU port to manage")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOnuPortLabel onuPort;

        /// <summary>
        /// Destination queue for unmatched priorities
        /// </summary>
        [Comment("Default priority for port")]
        [MessageField(MessageFieldOptions.DontCare)]
        public byte defaultPri;

        /// <summary>
        /// Reserved  field
        /// </summary>
        [Comment("Reserved field -- set to zero")]
        [MessageField(MessageFieldOptions.DontCare)]
        public byte reserved;

        /// <summary>
        /// Priority mapping tables
        /// </summary>
        [Comment("Priority mapping tables")]
        [MessageField(MessageFieldOptions.DontCare)]
        public readonly TkCountListU8<TkOnuPortPriMapping> tables;
    }

    /// <summary>
    /// Minimum and maximum priority information
    /// </summary>
    [Comment("Minimum and maxmimum priority levels")]
    public class TkOnuMinMaxPri : TkAutoConstruct
    {
        /// <summary>
        /// Minimum priority
        /// </summary>
        [Comment("Minimum priority")]
        [MessageField(MessageFieldOptions.DontCare)]
        public byte minPri;

        /// <summary>
        /// Maximum priority
        /// </summary>
        [Comment("Maximum priority")]
        [MessageField(MessageFieldOptions.DontCare)]
        public byte maxPri;
    }

    /// <summary>
    /// CoS translation table
    /// </summary>
    [Comment("CoS translation table")]
    public class TkOnuPortCosTable : TkAutoConstruct
    {
        /// <summary>
        /// Type of priority to which the input pris apply (7-bit/6-bit/...) 
        /// </summary>
        [Comment("Input priority type")]
        [MessageField(MessageFieldOptions.DontCare)]
        public TkOnuPriType inputPri;

        /// <summary>
        /// Minimum and maximum priority for each CoS value
        /// </summary>
        [Comment("Priority bounds for CoS values")]
        [TkFixedLength(8)]
        [MessageField(MessageFieldOptions.DontCare)]
        public readonly TkFixedList<TkOnuMinMaxPri> cos;
    }

    /// <summary>
    /// Manage ONU 802.1p CoS Translation
    /// </summary>
    [TkMessageClassifier(199, MessageTypes.Get)]
    [TkMessageClassifier(200, MessageTypes.Set)]
    [Comment("Manage ONU port 802.1p CoS Translation")]
    public class TkOnuPortCosTranslation : TkMessage
    {
        /// <summary>
        /// ONU port to get or set
        /// </summary>
        [Comment("ONU port to manage")]
        [MessageField(MessageFieldOptions.Atomic | MessageFieldOptions.DontCare)]
        public TkOnuPortLabel onuPort;

        /// <summary>
        /// Reserved -- set to zero
        /// </summary>
        [Comment("Reserved field -- do not set")]
        [MessageField(MessageFieldOptions.DontCare)]
        public byte reserved;

        /// <summary>
        /// Switch classification tables
        /// </summary>
        [Comment("Priority mapping tables")]
        [MessageField(MessageFieldOptions.DontCare)]
        public readonly TkCountListU8<TkOnuPortCosTable> tables;
    }


}
