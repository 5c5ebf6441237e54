/*
 * Defines the messages that add, delete and clear IGMP multicast groups on an ONU, in pairs that
 * address the unit either by port label or by MAC (the Ni variants). An add or delete message
 * carries one group set whose lblType header chooses the entry layout: DA and SA MACs, DA MAC and
 * VLAN, or DA MAC only. TelbezoHostIgmpGroupUnknown holds raw bytes under a classifier attribute
 * given no value. Each subclass's classifier attribute ties it to the label value its constructor
 * stores, and the SetTo methods pick the message type flags and command id.
 */
using System;
using AutoPacker;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    public class TelbezoHostDaSa : PackedClass
    {
        /// <summary>
        /// No constructor in these three entry types sets userVid, so it stays 0 unless assigned.
        /// </summary>
        public ushort userVid;
        public MacAddress da;
        public MacAddress sa;

        public TelbezoHostDaSa() : 
            this(MacAddress.Default, MacAddress.Default) { }
        /// <summary>
        /// Takes sa before da, the reverse of the field order.
        /// </summary>
        public TelbezoHostDaSa(MacAddress sa, MacAddress da)
        {
            this.da = da;
            this.sa = sa;
        }
    }

    public class TelbezoHostDaVlan : PackedClass
    {
        public ushort userVid;
        public MacAddress da;
        public ushort vlan;
        
        public TelbezoHostDaVlan() :
            this((ushort)0, MacAddress.Default) { }
        public TelbezoHostDaVlan(ushort vlan, MacAddress da)
        {
            this.da = da;
            this.vlan = vlan;
        }
    }

    public class TelbezoHostDa : PackedClass
    {
        public ushort userVid;
        public MacAddress da;

        public TelbezoHostDa() : 
            this(MacAddress.Default) { }
        public TelbezoHostDa(MacAddress da)
        {
            this.da = da;
        }
    }
    
    public class TelbezoHostIgmpGroupSetBase : AutoPackable, IUsesClassifier
    {
        /// <summary>
        /// The ClassifiedBy link pairs this header value with a subclass through
        /// TelbezoHostIgmpGroupSetClassifierAttribute.
        /// </summary>
        [MessageField(PackAttributes.MessageHeader), ClassifiedBy(typeof(TelbezoHostIgmpGroupSetClassifierAttribute))]
        public TelbezoMcastHostLabel lblType;

        public TelbezoHostIgmpGroupSetBase() { }
        public TelbezoHostIgmpGroupSetBase(TelbezoMcastHostLabel lblType)
        {
            this.lblType = lblType;
        }
    }

    [TelbezoHostIgmpGroupSetClassifier(TelbezoMcastHostLabel.McastDaMacSaMac)]
    public class TelbezoHostIgmpGroupByDaSa : TelbezoHostIgmpGroupSetBase
    {
        /// <summary>
        /// Starts as an empty array rather than null, so an untouched set holds zero entries.
        /// </summary>
        [MessageField(PackAttributes.PersonalitySpecific | PackAttributes.MessageHeader)]
        public TelbezoHostDaSa[] groups = new TelbezoHostDaSa[0];

        public TelbezoHostIgmpGroupByDaSa() : base(TelbezoMcastHostLabel.McastDaMacSaMac) { }
    }

    [TelbezoHostIgmpGroupSetClassifier(TelbezoMcastHostLabel.McastDaMacVid)]
    public class TelbezoHostIgmpGroupByDaVlan : TelbezoHostIgmpGroupSetBase
    {
        [MessageField(PackAttributes.PersonalitySpecific | PackAttributes.MessageHeader)]
        public TelbezoHostDaVlan[] groups = new TelbezoHostDaVlan[0];

        public TelbezoHostIgmpGroupByDaVlan() : base(TelbezoMcastHostLabel.McastDaMacVid) { }
    }

    [TelbezoHostIgmpGroupSetClassifier(TelbezoMcastHostLabel.McastDaMacOnly)]
    public class TelbezoHostIgmpGroupByDa : TelbezoHostIgmpGroupSetBase
    {
        [MessageField(PackAttributes.PersonalitySpecific | PackAttributes.MessageHeader)]
        public TelbezoHostDa[] groups = new TelbezoHostDa[0];

        public TelbezoHostIgmpGroupByDa() : base(TelbezoMcastHostLabel.McastDaMacOnly) { }
    }

    [TelbezoHostIgmpGroupSetClassifier()]
    public class TelbezoHostIgmpGroupUnknown : TelbezoHostIgmpGroupSetBase
    {
        /// <summary>
        /// Its classifier attribute names no label value; it holds the content as plain bytes, and
        /// its constructor leaves lblType at its default.
        /// </summary>
        [MessageField(PackAttributes.PersonalitySpecific | PackAttributes.MessageHeader)]
        public byte[] val = new byte[0];

        public TelbezoHostIgmpGroupUnknown() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TelbezoHostIgmpGroupSetClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// The no-argument form marks a subclass with no classifier value, as
        /// TelbezoHostIgmpGroupUnknown uses.
        /// </summary>
        public TelbezoHostIgmpGroupSetClassifierAttribute(object classifier) : base(classifier) { }
        public TelbezoHostIgmpGroupSetClassifierAttribute() : base() { }
    }

    public class TelbezoMcastClearGroupsMessageNi : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.NoChildren | PackAttributes.ForToOltMessageTypes)]
        public MacAddress onu = MacAddress.Default;

        public void SetToGetMessage()
        {
            // The Ni variant addresses the unit by MAC, while TelbezoMcastClearGroupsMessage addresses
            // it by port label.
            SetType(MessageTypes.Parameter | MessageTypes.FourByteMessage, MessageIds.HxTelbezoCmdClearMulticastGroupsNi);
        }
    }

    public class TelbezoMcastClearGroupsMessage : AutoPackMessage, IGetMessage
    {
        [MessageField(PackAttributes.NoChildren | PackAttributes.ForToOltMessageTypes)]
        public PortLabel onuPort = PortLabel.Default;

        /// <summary>
        /// The get role maps onto the clear-groups command, sent with the Parameter and
        /// FourByteMessage flags.
        /// </summary>
        public void SetToGetMessage()
        {
            SetType(MessageTypes.Parameter | MessageTypes.FourByteMessage, MessageIds.HxTelbezoCmdClearMulticastGroups);
        }
    }

    public class TelbezoMcastAddDelGroupsMessageNi : AutoPackMessage, IDeleteMessage, IAddMessage
    {
        [MessageField(PackAttributes.NoChildren | PackAttributes.ForToOltMessageTypes)]
        public MacAddress onu = MacAddress.Default;

        /// <summary>
        /// Defaults to the bare base set, which has a lblType but no entries; assign a
        /// TelbezoHostIgmpGroupByDaSa, ByDaVlan or ByDa instance to carry groups.
        /// </summary>
        [MessageField(PackAttributes.NoChildren | PackAttributes.MessageHeader)]
        public TelbezoHostIgmpGroupSetBase groups = new TelbezoHostIgmpGroupSetBase();

        /// <summary>
        /// Delete uses the Parameter and FourByteMessage flags, while add below uses Set and
        /// TwoByteMessage, so the two operations differ in type flags as well as command id.
        /// </summary>
        public void SetToDeleteMessage()
        {
            SetType(MessageTypes.Parameter | MessageTypes.FourByteMessage, MessageIds.HxTelbezoCmdDeleteMulticastGroupsNi);
        }

        public void SetToAddMessage()
        {
            SetType(MessageTypes.Set | MessageTypes.TwoByteMessage, MessageIds.HxTelbezoCmdAddMulticastGroupsNi);
        }
    }

    public class TelbezoMcastAddDelGroupsMessage : AutoPackMessage, IDeleteMessage, IAddMessage
    {
        /// <summary>
        /// Addresses the unit by port label; TelbezoMcastAddDelGroupsMessageNi uses the unit's MAC
        /// instead.
        /// </summary>
        [MessageField(PackAttributes.NoChildren | PackAttributes.ForToOltMessageTypes)]
        public PortLabel onuPort = PortLabel.Default;

        /// <summary>
        /// As in the Ni variant, replace this bare base set with a typed subclass before adding or
        /// deleting groups.
        /// </summary>
        [MessageField(PackAttributes.NoChildren | PackAttributes.MessageHeader)]
        public TelbezoHostIgmpGroupSetBase groups = new TelbezoHostIgmpGroupSetBase();
        
        public void SetToDeleteMessage()
        {
            SetType(MessageTypes.Parameter | MessageTypes.FourByteMessage, MessageIds.HxTelbezoCmdDeleteMulticastGroups);
        }

        /// <summary>
        /// Add uses the Set and TwoByteMessage flags with the port-label command id.
        /// </summary>
        public void SetToAddMessage()
        {
            SetType(MessageTypes.Set | MessageTypes.TwoByteMessage, MessageIds.HxTelbezoCmdAddMulticastGroups);
        }
    }
}
