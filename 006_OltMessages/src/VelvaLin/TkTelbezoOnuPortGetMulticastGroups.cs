/*
 * Defines the multicast group structures for ONU ports in two families. Single groups derive from
 * a base holding a length, a label type and a user VLAN. That label type is marked as the
 * classifier, and each subclass carries a classifier attribute naming the type it stands for, so a
 * group's concrete class follows its label type. Label lists derive from a second base that holds
 * only the label type and are classified the same way; each list subclass holds a list of plain
 * label holders. The get request returns groups as a list typed by the single-group base.
 */
using System;
using System.Collections.Generic;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Generic multicast group structure base class
        [Comment("Base class for unpacking multicast labels")]
        public class TkTelbezoMulticastGroupBase : TkAutoConstruct, IUsesClassifier
        {
            /// <summary>
            /// Set by whoever builds the group. Nothing in these classes computes it from the
            /// fields of the subclass in use, so a caller filling, for example, a
            /// TkTelbezoMulticastGroupDaSa must keep it consistent with the fields that follow.
            /// </summary>
            [Comment("Length of the data to come")]
            [MessageField(PackAttributes.Normal)]
            public byte length;

            /// <summary>
            /// Marked with ClassifiedBy, so this value picks among the subclasses below. For
            /// example, a group whose type is IdDaVid matches TkTelbezoMulticastGroupDaVid, whose
            /// attribute names that type. These single-group subclasses have no constructor, so
            /// whoever creates one sets this field.
            /// </summary>
            [Comment("The type of this multicast label")]
            [ClassifiedBy(typeof(TkTelbezoMulticastLabelClassifierAttribute))]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoMulticastLabelType lblType;

            /// <summary>
            /// Declared in the base, so every variant carries it, including the unknown one that
            /// adds no fields.
            /// </summary>
            [Comment("The user ID (VID)")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 userVlan;
        }

        // Multicast label for unknown types
        [Comment("Parameters for unknown multicast group labels")]
        [TkTelbezoMulticastLabelClassifier]
        public class TkTelbezoMulticastGroupUnknown : TkTelbezoMulticastGroupBase
        {
        }

        // Multicast group for user ID and MAC DA
        [Comment("Multicast label that is just a user ID and MAC DA")]
        [TkTelbezoMulticastLabelClassifier(TkTelbezoMulticastLabelType.IdDa)]
        public class TkTelbezoMulticastGroupDa : TkTelbezoMulticastGroupBase
        {
            /// <summary>
            /// The only field the IdDa variant adds to the base.
            /// </summary>
            [Comment("MAC destination address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr da;
        }

        // Multicast group for user ID and MAC DA and VID
        [Comment("Multicast label that is a user ID, MAC DA and VID")]
        [TkTelbezoMulticastLabelClassifier(TkTelbezoMulticastLabelType.IdDaVid)]
        public class TkTelbezoMulticastGroupDaVid : TkTelbezoMulticastGroupBase
        {
            [Comment("MAC destination address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr da;
            /// <summary>
            /// A VLAN ID separate from the base's userVlan; it is what distinguishes this variant
            /// from the plain IdDa one.
            /// </summary>
            [Comment("VLAN ID")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 vid;
        }

        // Multicast group for user ID and MAC DA and MAC SA
        [Comment("Multicast label that is a user ID, MAC DA and MAC SA")]
        [TkTelbezoMulticastLabelClassifier(TkTelbezoMulticastLabelType.IdDaSa)]
        public class TkTelbezoMulticastGroupDaSa : TkTelbezoMulticastGroupBase
        {
            [Comment("MAC destination address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr da;
            /// <summary>
            /// A source MAC held in the same address type as da; it distinguishes the IdDaSa
            /// variant from IdDa.
            /// </summary>
            [Comment("MAC source address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr sa;
        }

        // Top-level get ONU port multicast groups request
        [Comment("Get the list of multicast groups for an ONU port")]
        [TkMessageClassifier(279, MessageTypes.Get)]
        public class TkTelbezoOnuPortGetMulticastGroups : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            /// <summary>
            /// Typed by the base class, so entries are whichever group subclasses the classifier
            /// selects. Callers check the concrete type, or lblType, before reading da, vid or sa.
            /// </summary>
            [Comment("List of multicast groups")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkContinuousList<TkTelbezoMulticastGroupBase> groups;
        }


        // List of multicast labels for user ID and MAC DA
        [Comment("A generic holder for a user ID followed by a MAC DA")]
        public class TkTelbezoMulticastDa : TkAutoConstruct
        {
            /// <summary>
            /// Unlike the single-group classes, these label holders carry no length or label type;
            /// the type is stored once, on the enclosing list object.
            /// </summary>
            [Comment("User VID")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 userVid;
            [Comment("MAC destination address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr da;
        }

        // List of multicast labels for user ID and MAC DA and VID
        [Comment("A holder for a user ID followed by a MAC DA and VLAN ID")]
        public class TkTelbezoMulticastDaVid : TkAutoConstruct
        {
            [Comment("User VID")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 userVid;
            [Comment("MAC destination address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr da;
            /// <summary>
            /// The third value, which sets this holder apart from TkTelbezoMulticastDa.
            /// </summary>
            [Comment("VLAN ID")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 vid;
        }

        // List of multicast labels for user ID and MAC DA and MAC SA
        [Comment("A holder for a user ID followed by a MAC DA")]
        public class TkTelbezoMulticastDaSa : TkAutoConstruct
        {
            [Comment("User VID")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 userVid;
            [Comment("MAC destination address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr da;
            /// <summary>
            /// The second address, which makes this holder the element type for IdDaSa lists.
            /// </summary>
            [Comment("MAC source address")]
            [MessageField(PackAttributes.Normal)]
            public TkMacAddr sa;
        }

        // Generic multicast group list structure base class
        [Comment("Base class for holding lists of similar multicast labels")]
        public class TkTelbezoMulticastGroupListBase : TkAutoConstruct, IUsesClassifier
        {
            /// <summary>
            /// As in the single-group base, ClassifiedBy marks this as the value that selects a
            /// subclass, but here through the list classifier attribute.
            /// </summary>
            [Comment("The type of this multicast labels")]
            [ClassifiedBy(typeof(TkTelbezoMulticastGroupListClassifierAttribute))]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoMulticastLabelType lblType;
        }

        // Multicast label list for unknown types
        [Comment("Parameters for a list of unknown multicast group labels")]
        [TkTelbezoMulticastGroupListClassifier]
        public class TkTelbezoMulticastGroupListUnknown : TkTelbezoMulticastGroupListBase
        {
        }

        // Multicast group list for user ID and MAC DA
        [Comment("Holds a list of TELBEZO multicast labels that are user ID and MAC DA")]
        [TkTelbezoMulticastGroupListClassifier(TkTelbezoMulticastLabelType.IdDa)]
        public class TkTelbezoMulticastGroupListDa : TkTelbezoMulticastGroupListBase
        {
            /// <summary>
            /// Every element falls under the single lblType inherited from the base, so one list
            /// cannot mix label types.
            /// </summary>
            [Comment("TELBEZO multicast labels")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkContinuousList<TkTelbezoMulticastDa> labels;

            /// <summary>
            /// Sets lblType to the type named in this class's classifier attribute, so a list built
            /// with new is tagged without the caller doing it. The single-group classes lack such a
            /// constructor.
            /// </summary>
            public TkTelbezoMulticastGroupListDa()
            {
                lblType = TkTelbezoMulticastLabelType.IdDa;
            }
        }

        // Multicast group list for user ID and MAC DA and VID
        [Comment("Holds a list of TELBEZO multicast labels that are user ID, MAC DA and VID")]
        [TkTelbezoMulticastGroupListClassifier(TkTelbezoMulticastLabelType.IdDaVid)]
        public class TkTelbezoMulticastGroupListDaVid : TkTelbezoMulticastGroupListBase
        {
            [Comment("TELBEZO multicast labels")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkContinuousList<TkTelbezoMulticastDaVid> labels;

            /// <summary>
            /// Follows the same pattern as TkTelbezoMulticastGroupListDa: the constructor's tag
            /// matches the classifier attribute, here IdDaVid.
            /// </summary>
            public TkTelbezoMulticastGroupListDaVid()
            {
                lblType = TkTelbezoMulticastLabelType.IdDaVid;
            }
        }

        // Multicast group list for user ID and MAC DA and MAC SA
        [Comment("Holds a list of TELBEZO multicast labels that are user ID, MAC DA and MAC SA")]
        [TkTelbezoMulticastGroupListClassifier(TkTelbezoMulticastLabelType.IdDaSa)]
        public class TkTelbezoMulticastGroupListDaSa : TkTelbezoMulticastGroupListBase
        {
            [Comment("TELBEZO multicast labels")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkContinuousList<TkTelbezoMulticastDaSa> labels;

            /// <summary>
            /// Tags the list as IdDaSa to match its classifier attribute. Changing one without the
            /// other would leave newly built objects disagreeing with how they are classified.
            /// </summary>
            public TkTelbezoMulticastGroupListDaSa()
            {
                lblType = TkTelbezoMulticastLabelType.IdDaSa;
            }
        }
    }
}
