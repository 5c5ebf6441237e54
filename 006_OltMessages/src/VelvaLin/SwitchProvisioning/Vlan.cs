/*
 * Declares ONU switch-port provisioning messages for VLANs, egress shaping and ingress policing,
 * together with the body classes they carry. Each message class has two TkMessageClassifier
 * attributes, pairing its GET opcode with REQUEST and its SET opcode with RESPONSE. Each message
 * packs its target label with DEFAULT and its other fields with AUTO. Body classes derive from
 * TkAutoConstruct and nest inside the messages, several as readonly lists. The port and link
 * egress shaping messages share opcodes and the TkOnuEgressShapingParams body, and differ only in
 * the label type that names the target.
 */
using System; //for string

using Utilities; //for UDL access

using AutoPacker; //for Pack/Unpack/PackedClass

using HostCommunicationLib;
using BeltaraBuffer;

using System.IO; //for binaryWriter/Reader

using MeldeRo;

using OltCommunicationLib; //for OltCommunicationLib::PortLabel



namespace VelvaLin.SwitchProvisioning {

    #region Vlan

    /// <summary>
    /// One row of TkOnuPortVlan's VLAN table: an ingress tag, the tag it is translated to, and the
    /// tag changes applied on ingress and on egress.
    /// </summary>
    [Comment("Single port VLAN information")]
    public class TkOnuPortVlanSingle
    :
        TkAutoConstruct {

        [MessageField(PackAttributes.AUTO)]
        [Comment("Ingress VLAN tag")]
        public TkVlanTag ingressVlan;

        [MessageField(PackAttributes.AUTO)]
        [Comment("Translated VLAN tag")]
        public TkVlanTag translatedVlan;

        [Comment("Ingress tag modification")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuPortVlanMod ingressMod;

        [Comment("Egress tag modification")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuPortVlanMod egressMod;

        /// <summary>
        /// Still packed with AUTO, so this byte keeps its place in the packed layout even though it
        /// carries no setting.
        /// </summary>
        [Comment("Reserved -- do not use")]
        [MessageField(PackAttributes.AUTO)]
        public byte reserved;
    }

    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_GET_VLAN, MessageTypes.REQUEST)]
    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_SET_VLAN, MessageTypes.RESPONSE)]

    [Comment("ONU (switch) port VLAN")]
    public class TkOnuPortVlan
    :
        TkMessage {

        [Comment("Target ONU port")]
        [MessageField(PackAttributes.DEFAULT)]
        public TkOnuPortLabel onuPort;

        [Comment("VLAN options bitmap")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuPortVlanOptions opts;

        [Comment("Ingress forwarding policy")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuPortVlanPolicy ingressPolicy;

        [Comment("Egress forwarding policy")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuPortVlanPolicy egressPolicy;

        [Comment("Port default VLAN tag")]
        [MessageField(PackAttributes.AUTO)]
        public TkVlanTag portDefaultVlan;

        /// <summary>
        /// Declared readonly, so the list is set only during construction; callers change its
        /// entries rather than replacing the list.
        /// </summary>
        [Comment("Table of VLAN domain membership")]
        [MessageField(PackAttributes.AUTO)]
        public readonly TkCountListU16<TkOnuPortVlanSingle> vlans;
    }
    #endregion

    #region Manage Egress shaping

    [Comment("Single egress shaper")]
    public class TkOnuEgressShaper
    :
        TkAutoConstruct {

        [Comment("Queue bitmap to which shaping applies")]
        [MessageField(PackAttributes.AUTO)]
        public byte queueBmp;

        /// <summary>
        /// Expressed in the rateUnits of the enclosing TkOnuEgressShapingParams.
        /// </summary>
        [Comment("Maximum data rate")]
        [MessageField(PackAttributes.AUTO)]
        public uint maxRate;

        [Comment("Max burst size")]
        [MessageField(PackAttributes.AUTO)]
        public ushort burstSize;
        
        [Comment("Scheduling algorithm")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuSchedAlgorithm schedAlgorithm;

        /// <summary>
        /// TkMaxLength(5) caps this list at five weights.
        /// </summary>
        [Comment("Scheduling weights")]
        [MessageField(PackAttributes.AUTO)]
        [TkMaxLength(5)]
        public readonly TkCountListU8<byte> weights;
    }

    [Comment("Egress shaping information")]
    public class TkOnuEgressShapingParams
    :
        TkAutoConstruct {

        [Comment("Types of traffic to control")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuTrafficType trafficTypes;

        [Comment("Rate units")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuRateUnits rateUnits;

        /// <summary>
        /// Readonly like the VLAN table. It holds one entry per shaper, each with its own queue
        /// bitmap, rate and scheduling settings.
        /// </summary>
        [Comment("Egress shapers")]
        [MessageField(PackAttributes.AUTO)]
        public readonly TkCountListU8<TkOnuEgressShaper> shapers;
    }

    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_GET_EGRESS_SHAPING, MessageTypes.REQUEST)]
    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_SET_EGRESS_SHAPING, MessageTypes.RESPONSE)]

    [Comment("Manage ONU (switch) port egress shaping")]
    public class TkOnuPortEgressShaping
    :
        TkMessage {

        /// <summary>
        /// Uses the tagged port label type, while TkOnuPortVlan and TkOnuPortIngressPolicing name
        /// their port with TkOnuPortLabel.
        /// </summary>
        [MessageField(PackAttributes.DEFAULT)]
        [Comment("ONU port to manage")]
        public TkTaggedOnuPortLabel onuPort;

        [MessageField(PackAttributes.AUTO)]
        [Comment("Shaping parameters body")]
        public TkOnuEgressShapingParams param;
    }

    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_GET_EGRESS_SHAPING, MessageTypes.REQUEST)]
    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_SET_EGRESS_SHAPING, MessageTypes.RESPONSE)]

    [Comment("Manage ONU (switch) link egress shaping")]
    public class TkOnuLinkEgressShaping
    :
        TkMessage {

        [MessageField(PackAttributes.DEFAULT)]
        [Comment("ONU link to manage")]
        public TkTaggedOnuLinkLabel onuLink;

        [MessageField(PackAttributes.AUTO)]
        [Comment("Shaping parameters body")]
        public TkOnuEgressShapingParams param;
    }
    #endregion

    #region Manage ingress policing

    [Comment("Single ingress rate level")]
    public class TkOnuIngressRateLevel
    :
        TkAutoConstruct {

        [Comment("Types of traffic to control")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuTrafficType trafficTypes;

        [Comment("Maximum data rate")]
        [MessageField(PackAttributes.AUTO)]
        public uint maxRate;
    }

    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_GET_INGRESS_POLICING, MessageTypes.REQUEST)]
    [TkMessageClassifier(TkOpcodes.TK_CMD_ONUPORT_SET_INGRESS_POLICING, MessageTypes.RESPONSE)]

    [Comment("Manage ONU (switch) port ingress policing")]
    public class TkOnuPortIngressPolicing
    :
        TkMessage {

        [Comment("ONU port to manage")]
        [MessageField(PackAttributes.DEFAULT)]
        public TkOnuPortLabel onuPort;

        [Comment("Rate units")]
        [MessageField(PackAttributes.AUTO)]
        public TkOnuRateUnits rateUnits;

        /// <summary>
        /// Readonly list of rate levels. Each level pairs a selection of traffic types with its own
        /// maxRate, expressed in the rateUnits field above.
        /// </summary>
        [Comment("Rate levels")]
        [MessageField(PackAttributes.AUTO)]
        public readonly TkCountListU8<TkOnuIngressRateLevel> rates;
    }

    #endregion

}
