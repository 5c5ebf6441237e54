/*
 * Declares TELBEZO OAM message bodies that AutoPacker builds from each class's public fields,
 * using the MessageField flags for byte order, the comparison key, count fields and arrays. No
 * message class stores its wire type or command id as a field. It sets them through SetType,
 * called from SetToGetMessage or SetToSetMessage, so one of these must run to give a message its
 * type. Classes that offer both forms reuse a single field layout for reading and writing the same
 * setting. ManageTelbezoKeyExchangeTimer and ManageTelbezoDbaMessage also expose their MAC field
 * through LinkLabel. Multicast group entries are polymorphic: each entry's lblType value, through
 * TelbezoHostGetGroupClassifierAttribute, selects the HostTelbezoMcast subclass that describes it.
 */
using AutoPacker;
using System;
using System.Reflection;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    /// <summary>
    /// Reply to a TELBEZO OAM get for one ONU. Fields pack in declaration order, so reordering them
    /// changes the wire layout.
    /// </summary>
    public class GetTelbezoOnuCapablities : AutoPackMessage, IGetMessage
    {
        /// <summary>
        /// onuMac is the only big-endian field and the only one flagged FieldRequiresComparison;
        /// every field after it is little-endian reply data.
        /// </summary>
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress onuMac = MacAddress.Default;

        [MessageField(PackAttributes.LittleEndian)]
        public TelbezoServicesSupported services;         // TELBEZO_SERVICES_SUPPORTED_T

        [MessageField(PackAttributes.LittleEndian)]
        public Byte numGePorts;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte numFePorts;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte numPotsPorts;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte numE1Ports;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte numUpstreamQueues;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte numQueuesPerPortUpMax;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte numDownstreamQueues;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte numQueuesPerPortDnMax;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte batteryBackup;                    // TELBEZO_BATTERY_BACKUP_T
        /// <summary>
        /// No count field precedes the two port maps, so their eight-byte length comes only from
        /// these initialisers.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] gePortMap = new byte[8];        // TELBEZO_SWITCHING_PORT_MAP_T GE
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] fePortMap = new byte[8];        // TELBEZO_SWITCHING_PORT_MAP_T FE

        /// <summary>
        /// Only a get form exists here: the class implements IGetMessage alone and has no set
        /// command id.
        /// </summary>
        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetOnuCaps);
        }
    }

    public class GetTelbezoOnuChipsetId : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress onuMac = MacAddress.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public UInt16 vendorId;
        [MessageField(PackAttributes.LittleEndian)]       
        public UInt16 chipModel;
        [MessageField(PackAttributes.LittleEndian)]       
        public Byte revision;
        /// <summary>
        /// Year, month and day take one byte each, so the year cannot be held as a full value above
        /// 255.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] designDate = new byte[3];           // year, month, day

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetOnuChipInfo);
        }
    }

    public class GetTelbezoOnuFirmwareVer : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress onuMac = MacAddress.Default;
        /// <summary>
        /// count carries the Count flag and directly precedes firmwareVer, the Array-flagged field
        /// it pairs with; firmwareVer starts empty, so a new instance holds a zero-length version
        /// string.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianAndCount)]
        public Byte count;
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] firmwareVer = new byte[0];      // variable length ascii string

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetOnuFirmwareVersion);
        }
    }

    public class GetTelbezoOnuSerialNum : AutoPackMessage, IGetMessage
    {
        /// <summary>
        /// Unlike the other replies, the comparison key linkMac sits third, after two 32-bit
        /// little-endian identifiers, so the key is not the leading field of this message.
        /// </summary>
        [MessageField(PackAttributes.LittleEndian)]
        public UInt32 vendorId;
        [MessageField(PackAttributes.LittleEndian)]
        public UInt32 onuModel;
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress linkMac = MacAddress.Default;
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public MacAddress onuMac = MacAddress.Default;
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] hwVersion = new byte[8];      // MAC serial number before Galdara version 1.0.0.24
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] swVersion = new byte[16];     // MAC serial number before Galdara version 1.0.0.24

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetOnuSerial);
        }
    }


    /// <summary>
    /// Get and set share the same target and timerVal layout and differ only in the message type
    /// and command id passed to SetType.
    /// </summary>
    public class ManageTelbezoKeyExchangeTimer : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress target = MacAddress.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public UInt16 timerVal;

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetKeyExchangeTimer);
        }
        public void SetToSetMessage()
        {
            SetType(MessageTypes.TelbezoOamSetMessage, MessageIds.HxTelbezoCmdSetKeyExchangeTimer);
        }

        /// <summary>
        /// LinkLabel reads and writes target directly, so a caller setting the link label through
        /// ILinkLabel changes the packed target field itself.
        /// </summary>
        public MacAddress LinkLabel
        {
            get { return target; }
            set { target = value; }
        }
    }


    /// <summary>Container for per-queue parameters of DBA messages</summary>
    public class OamTelbezoDbaQueueSet : AutoPacker.PackedClass
    {
        /// <summary>
        /// These fields carry no MessageField attributes; the class derives from
        /// AutoPacker.PackedClass instead, and every new set holds eight 16-bit thresholds created
        /// with the instance.
        /// </summary>
        public Byte reported;
        public UInt16[] thresholds = new UInt16[8];
    }

    public class ManageTelbezoPolicing : AutoPackMessage, IGetMessage, ISetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public PortLabel onuPort = PortLabel.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public TelbezoPolicingModes flowState;            // TELBEZO_POLICYING_STATE_T
        /// <summary>
        /// cir, policeBucket and extraBucket are three-byte arrays rather than integers, so the
        /// caller fills the bytes itself; this class has no conversion to or from a numeric rate.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] cir = new byte[3];              // Committed Information Rate
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] policeBucket = new byte[3];     // Basic CBS
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public byte[] extraBucket = new byte[3];      // Extra CBS


        public void SetToGetMessage()
        {
            // GetTelbezoPolicing
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetPolicing);
        }
        public void SetToSetMessage()
        {
            // SetTelbezoPolicing 
            SetType(MessageTypes.TelbezoOamSetMessage, MessageIds.HxTelbezoCmdSetPolicing);
        }
    }

    public class TelbezoPortVlanStripping : AutoPackMessage, IGetMessage, ISetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public PortLabel onuPort = PortLabel.Default;
        /// <summary>
        /// reserved sits between onuPort and stripVlan and fixes stripVlan's packed position; leave
        /// it in place even though nothing here sets it.
        /// </summary>
        [MessageField(PackAttributes.LittleEndian)]
        public Byte reserved;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte stripVlan;

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetPortMulticastConfig);
        }
        public void SetToSetMessage()
        {
            SetType(MessageTypes.TelbezoOamSetMessage, MessageIds.HxTelbezoCmdSetPortMulticastConfig);
        }
    }

    public class TelbezoMulticastSwitching : AutoPackMessage, IGetMessage, ISetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress onuMac = MacAddress.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte switchMode;         // TK_TELBEZO_MULTICAST_SWITCH_MODE: 0 = Snooping, 1 = IGMP, 2 = Multicast Control

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetMulticastMode);
        }
        public void SetToSetMessage()
        {
            SetType(MessageTypes.TelbezoOamSetMessage, MessageIds.HxTelbezoCmdSetMulticastMode);
        }
    }

    
    public class TelbezoGetPortEnabledStatus : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public PortLabel onuPort = PortLabel.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte PortState;

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetPort);
        }
    }

    public class GetTelbezoEthernetPortStatus : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public PortLabel onuPort = PortLabel.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public Byte linked;
        [MessageField(PackAttributes.LittleEndian)]
        public TelbezoFlowControlModes flowControl;      // 0 = No Pause, 1 = Symm Pause, 2 = 
        [MessageField(PackAttributes.LittleEndian)]
        public Byte phyState;                        // 0 = Disabled, 1 = Enabled   
        [MessageField(PackAttributes.LittleEndian)]
        public Byte autoNegoState;                   // 0 = Disabled, 1 = Enabled 
        /// <summary>
        /// Both counts are declared before both arrays, so the packed order is abilityCount,
        /// advertCount, ability, advertised, not each count beside its own array; the 0 to 16 range
        /// is not checked in this class.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianAndCount)]
        public Byte abilityCount;                    // data length: 0 ~ 16   
        [MessageField(PackAttributes.LittleEndianAndCount)]
        public Byte advertCount;                     // data length: 0 ~ 16   
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public OamAutoNegoModes[] ability = new OamAutoNegoModes[0];
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public OamAutoNegoModes[] advertised = new OamAutoNegoModes[0];

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetEthPortStatus);
        }
    }

    public class SetTelbezoEthernetPortControl : AutoPackMessage, ISetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public PortLabel onuPort = PortLabel.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public TelbezoFlowControlModes flowControl;      // 0 = No Pause, 1 = Symm Pause, 2 = 
        [MessageField(PackAttributes.LittleEndian)]
        public Byte autoNegoState;                   // 0 = Disabled, 1 = Enabled 
        [MessageField(PackAttributes.LittleEndian)]
        public Byte restartAutoNego;                 // 0 = No, 1 = Yes  
        [MessageField(PackAttributes.LittleEndian)]
        public Byte phyAdminState;                   // 0 = Disabled, 1 = Enabled   

        /// <summary>
        /// Set only; the status fields for the same port, including flowControl and autoNegoState,
        /// are read with GetTelbezoEthernetPortStatus.
        /// </summary>
        public void SetToSetMessage()
        {
            SetType(MessageTypes.TelbezoOamSetMessage, MessageIds.HxTelbezoCmdSetEthPort);
        }
    }

    public class ManageTelbezoDbaMessage : AutoPackMessage, IGetMessage, ISetMessage, ILinkLabel, ICanSetCountAndArrayLength
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress onuMac = MacAddress.Default;
        [MessageField(PackAttributes.LittleEndianAndCount)]
        public Byte count;
        [MessageField(PackAttributes.LittleEndianAndArray)]
        public OamTelbezoDbaQueueSet[] qSets = new OamTelbezoDbaQueueSet[0];

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetDba);
        }
        public void SetToSetMessage()
        {
            SetType(MessageTypes.TelbezoOamSetMessage, MessageIds.HxTelbezoCmdSetDba);
        }

        public MacAddress LinkLabel
        {
            get { return onuMac; }
            set { onuMac = value; }
        }

        /// <summary>
        /// The field is named by the string "count", so the compiler will not catch a rename of the
        /// count field; for example SetNumberOfQueues(4) asks the helper to set the length tied to
        /// count to 4.
        /// </summary>
        public void SetNumberOfQueues(int count)
        {
            SetLength("count", count);
        }

        /// <summary>
        /// Both SetLength overloads only forward to ICanGetSetLengthHelper, one naming the count
        /// field by FieldInfo and one by name; the resizing logic lives in the helper, not in this
        /// class.
        /// </summary>
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
    }

    /// <summary>
    /// Placing this attribute on a HostTelbezoMcastGroupBase subclass ties that subclass to one
    /// TelbezoMcastHostLabel value; the parameterless form, used on HostTelbezoMcastUnknownLabel,
    /// carries no value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TelbezoHostGetGroupClassifierAttribute : ObjectClassifierAttribute
    {
        public TelbezoHostGetGroupClassifierAttribute(object classifier) : base(classifier) {}
        public TelbezoHostGetGroupClassifierAttribute() : base() {}
    }

    public class HostTelbezoMcastGroupBase : AutoPackable, IUsesClassifier
    {
        [MessageField(PackAttributes.LittleEndian)]
        public Byte length;
        /// <summary>
        /// ClassifiedBy names the attribute whose values map label types to the subclasses below:
        /// McastDaMacOnly, McastDaMacSaMac and McastDaMacVid each have one subclass, and
        /// HostTelbezoMcastUnknownLabel carries the classifier without a value.
        /// </summary>
        [MessageField(PackAttributes.LittleEndian)]
        [ClassifiedBy(typeof(TelbezoHostGetGroupClassifierAttribute))]
        public TelbezoMcastHostLabel lblType;
        [MessageField(PackAttributes.LittleEndian)]
        public UInt16 userVlan;
    }

    [TelbezoHostGetGroupClassifier(TelbezoMcastHostLabel.McastDaMacOnly)]
    public class HostTelbezoMcastDaLabel : HostTelbezoMcastGroupBase
    {
        [MessageField(PackAttributes.LittleEndian)]
        public MacAddress da = MacAddress.Default;

        /// <summary>
        /// The constructor only sets da; length, lblType and userVlan are left at their defaults
        /// for the caller to fill.
        /// </summary>
        public HostTelbezoMcastDaLabel(MacAddress da)
        {
            this.da = da;
        }
        public HostTelbezoMcastDaLabel() {}
    }

    [TelbezoHostGetGroupClassifier(TelbezoMcastHostLabel.McastDaMacSaMac)]
    public class HostTelbezoMcastDaSaLabel : HostTelbezoMcastGroupBase
    {
        /// <summary>
        /// sa is declared before da here, while the other labels put da last; keep this order,
        /// since fields pack as declared.
        /// </summary>
        [MessageField(PackAttributes.LittleEndian)]
        public MacAddress sa = MacAddress.Default;
        [MessageField(PackAttributes.LittleEndian)]
        public MacAddress da = MacAddress.Default;

        public HostTelbezoMcastDaSaLabel(MacAddress sa, MacAddress da)
        {
            this.sa = sa;
            this.da = da;
        }
        public HostTelbezoMcastDaSaLabel() {}
    }

    [TelbezoHostGetGroupClassifier(TelbezoMcastHostLabel.McastDaMacVid)]
    public class HostTelbezoMcastDaVlanLabel : HostTelbezoMcastGroupBase
    {
        /// <summary>
        /// vlan is a field of this label and is separate from the inherited userVlan, so a DA and
        /// VID entry carries two VLAN values.
        /// </summary>
        [MessageField(PackAttributes.LittleEndian)]
        public UInt16 vlan;
        [MessageField(PackAttributes.LittleEndian)]
        public MacAddress da = MacAddress.Default;

        public HostTelbezoMcastDaVlanLabel(UInt16 vlan, MacAddress da)
        {
            this.vlan = vlan;
            this.da = da;
        }
        public HostTelbezoMcastDaVlanLabel() {}
    }

    [TelbezoHostGetGroupClassifier()]
    public class HostTelbezoMcastUnknownLabel : HostTelbezoMcastGroupBase
    {
        /// <summary>
        /// val is flagged ArrayToEnd and starts empty, so an entry whose label type has no matching
        /// subclass keeps its remaining bytes here without interpreting them.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianArrayToEnd)]
        public byte[] val = new byte[0];
    }

    public class TelbezoMcastGroupsGetMessage : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public PortLabel onuPort = PortLabel.Default;
        /// <summary>
        /// groups has no count field in this class and is flagged ArrayToEnd; each element is a
        /// HostTelbezoMcastGroupBase whose concrete type follows its own lblType.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianArrayToEnd)]
        public HostTelbezoMcastGroupBase[] groups = new HostTelbezoMcastGroupBase[0];

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetMulticastGroups);
        }
    }

    /// <summary>
    /// Same group list as TelbezoMcastGroupsGetMessage, but keyed by ONU MAC instead of port and sent
    /// with the Ni message id.
    /// </summary>
    public class TelbezoMcastGroupsGetMessageNi : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.BigEndianAndFieldRequiresComparison)]
        public MacAddress onu = MacAddress.Default;
        /// <summary>
        /// Only the key differs from TelbezoMcastGroupsGetMessage: a MacAddress named onu replaces
        /// the PortLabel, and SetToGetMessage uses the Ni command id.
        /// </summary>
        [MessageField(PackAttributes.LittleEndianArrayToEnd)]
        public HostTelbezoMcastGroupBase[] groups = new HostTelbezoMcastGroupBase[0];

        public void SetToGetMessage()
        {
            SetType(MessageTypes.TelbezoOamGetMessage, MessageIds.HxTelbezoCmdGetMulticastGroupsNi);
        }
    }
}
