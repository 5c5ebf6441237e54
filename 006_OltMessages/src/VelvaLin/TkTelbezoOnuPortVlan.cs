/*
 * Describes get and set operations on an ONU port's VLAN configuration. The message holds a port
 * label and one configuration object whose mode field is marked as the classifier, so the concrete
 * subclass follows the mode. The transparent subclass adds nothing; tag adds one EtherType and one
 * tag; translate adds a default EtherType and tag plus a list of old-to-new translations. The
 * unknown subclass has no mode argument on its attribute and adds no fields.
 */
using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin
{
    namespace Telbezo
    {
        // Top-level get/set ONU port VLAN request
        [Comment("Manage ONU port VLAN configuration")]
        [TkMessageClassifier(273, MessageTypes.Set)]
        [TkMessageClassifier(272, MessageTypes.Get)]
        public class TkTelbezoOnuPortVlan : TkMessage
        {
            [Comment("Target ONU port")]
            [MessageField(PackAttributes.Big)]
            public TkTelbezoOnuPortLabel targetPort;

            /// <summary>
            /// Typed by the base class, so callers check the concrete subclass, or mode, before
            /// reading tag or translation fields.
            /// </summary>
            [Comment("Port VLAN configuration")]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuPortVlanTlv config;
        }

        // Generic VLAN mode parameters structure
        [Comment("Generic VLAN mode parameters structure")]
        public class TkTelbezoOnuPortVlanTlv : TkAutoConstruct, IUsesClassifier
        {
            /// <summary>
            /// The classifier value. For example, a configuration whose mode is Translate matches
            /// TkTelbezoOnuPortVlanTranslate, because that subclass's attribute names Translate.
            /// </summary>
            [Comment("VLAN mode selector")]
            [ClassifiedBy(typeof(TkTelbezoOnuPortVlanClassifierAttribute))]
            [MessageField(PackAttributes.Normal)]
            public TkTelbezoOnuPortVlanMode mode;
        }

        // Single VLAN translation
        [Comment("A single VLAN tag translation")]
        public class TkTelbezoOnuPortVlanTranslation : TkAutoConstruct
        {
            /// <summary>
            /// Each translation pairs an EtherType with its tag on both the old and the new side,
            /// so the EtherType is stated separately from the tag for each.
            /// </summary>
            [Comment("Old VLAN EtherType")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 vlanEtherTypeOld;

            [Comment("Old VLAN tag")]
            [MessageField(PackAttributes.Normal)]
            public TkVlanTag vlanTagOld;

            [Comment("New VLAN EtherType")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 vlanEtherTypeNew;

            [Comment("New VLAN tag")]
            [MessageField(PackAttributes.Normal)]
            public TkVlanTag vlanTagNew;
        }

        // unpack unknown port VLAN mode parameter structure
        [Comment("Parameters for unknown port VLAN modes")]
        [TkTelbezoOnuPortVlanClassifier]
        public class TkTelbezoOnuPortVlanUnknown : TkTelbezoOnuPortVlanTlv
        {
        }

        // port VLAN mode transparent parameter structure
        [Comment("Parameters for transparent port VLAN mode")]
        [TkTelbezoOnuPortVlanClassifier(TkTelbezoOnuPortVlanMode.Transparent)]
        public class TkTelbezoOnuPortVlanTransparent : TkTelbezoOnuPortVlanTlv
        {
        }

        // port VLAN mode tag parameter structure
        [Comment("Parameters for tag port VLAN mode")]
        [TkTelbezoOnuPortVlanClassifier(TkTelbezoOnuPortVlanMode.Tag)]
        public class TkTelbezoOnuPortVlanTag : TkTelbezoOnuPortVlanTlv
        {
            /// <summary>
            /// The EtherType is held apart from the tag value, as in the translate mode, so both
            /// fields are filled for this mode.
            /// </summary>
            [Comment("VLAN EtherType")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 vlanEtherType;

            [Comment("VLAN tag")]
            [MessageField(PackAttributes.Normal)]
            public TkVlanTag vlanTag;
        }

        // port VLAN mode translate parameter structure
        [Comment("Parameters for translate port VLAN mode")]
        [TkTelbezoOnuPortVlanClassifier(TkTelbezoOnuPortVlanMode.Translate)]
        public class TkTelbezoOnuPortVlanTranslate : TkTelbezoOnuPortVlanTlv
        {
            [Comment("Default VLAN EtherType")]
            [MessageField(PackAttributes.Normal)]
            public UInt16 defaultEtherType;

            [Comment("Default VLAN tag")]
            [MessageField(PackAttributes.Normal)]
            public TkVlanTag defaultTag;

            /// <summary>
            /// Readonly and carrying no length attribute, unlike the capped lists elsewhere in
            /// these messages. Each entry is one old-to-new mapping, and the default tag above is
            /// not part of this list.
            /// </summary>
            [Comment("VLAN translations")]
            [MessageField(PackAttributes.Normal)]
            public readonly TkContinuousList<TkTelbezoOnuPortVlanTranslation> translations;
        }
    }
}
