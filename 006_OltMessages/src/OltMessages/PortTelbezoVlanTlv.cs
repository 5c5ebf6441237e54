/*
 * Defines a classifier attribute and the TLV body classes for TELBEZO VLAN settings. Each subclass
 * of HostTelbezoVlanTlv carries the attribute: the tag and translation bodies give it an
 * OamTelbezoVlanMode value. HostTelbezoVlanUnknown gives it no value and keeps its content as raw
 * bytes.
 */
using System; //for ICloneable

using HostCommunicationLib;
using AutoPacker; //for Pack/Unpack/PackedClass
using Utilities; //for UDL access
using OltCommunicationLib; //for OltCommunicationLib::PortLabel

using TelbezoOam;



 
namespace OltMessages {
    #region TELBEZO VLAN configuration

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class HostTelbezoVlanClassifierAttribute : ObjectClassifierAttribute {
        public HostTelbezoVlanClassifierAttribute(System.Object classifier)
            : base(classifier) {
        }
        public HostTelbezoVlanClassifierAttribute()
            : base()
        {
        }
    }

    [HostTelbezoVlanClassifier]
    public class HostTelbezoVlanUnknown : HostTelbezoVlanTlv {
        /// <summary>
        /// These flags ask for an array with no count before it that runs to the end of the data,
        /// so the raw bytes fill whatever remains.
        /// </summary>
        [MessageField(PackAttributes.ARRAY | PackAttributes.UNTIL_END | PackAttributes.NO_COUNT)]
        public byte[] unknown = new byte[] {};
    }

    [HostTelbezoVlanClassifier((OamTelbezoVlanMode.attrTag)) ]
    public class HostTelbezoVlanTag : HostTelbezoVlanTlv {
        [MessageField(PackAttributes.AUTO)]
        public ushort vlanEtherType;

        [MessageField(PackAttributes.AUTO)]
        public ushort vlanTag;
    }

    public class HostTelbezoOneVlanTranslation : PackedClass {
        public ushort vlanEtherTypeOld;
        public ushort vlanTagOld;
        public ushort vlanEtherTypeNew;
        public ushort vlanTagNew;
    }

    [HostTelbezoVlanClassifier((OamTelbezoVlanMode.attrTranslation))]
    public class HostTelbezoVlanTranslation : HostTelbezoVlanTlv {
        // default tpid,tag for untranslated STAG
        [MessageField(PackAttributes.AUTO)]
        public ushort defaultTpid;

        [MessageField(PackAttributes.AUTO)]
        public ushort defaultTag;

        /// <summary>
        /// Uses the same flags, so translation entries fill everything after the two default
        /// fields.
        /// </summary>
        [MessageField(PackAttributes.ARRAY | PackAttributes.UNTIL_END | PackAttributes.NO_COUNT)]
        public HostTelbezoOneVlanTranslation[] translations = new HostTelbezoOneVlanTranslation[] {};
    }

    #endregion
}
