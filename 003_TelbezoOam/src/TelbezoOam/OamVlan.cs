using System;
using System.Linq;

using Utilities;
using AutoPacker;

namespace TelbezoOam
{
    // use Classifier(object) in the AutoPackable, the class is selected within the AutoPackable class using SizeOf & Object information passed within the field.
    // ObjectClassified means look at the classifier in the object field within the AutoPackable.

    #region vlan tlv
    /// <summary>
    /// Get VLAN att from TELBEZO attrib:  incoming format:
    ///  MULTIPLE_VLAN_TAG
    ///  0 for NONE
    ///  1 for TAG
    ///  2 for TRANSLATION
    ///  3 for AGGR
    ///
    /// Outgoing format:
    /// 
    ///  If set to transparent[==0]
    ///   |00|
    ///   
    ///  If set to tag(such as [1, tagged with '88 a8 00 0a'])
    ///   |01|88a8|000a|
    ///  
    ///  If set to translation[2] and you want to insert 'e1 01', and specify '8100 0001->88a8 00a' expanded to old 8100, new 88a8            
    ///   |02|00|e101|2|8100|0001|88a8|000a|
    /// </summary>
    public class OamTelbezoVlanTlv : AutoPackable, IUsesClassifier
    {
        /// <summary>
        /// The mode byte picks the subclass; a transparent mode has no body after it.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamTelbezoVlanClassifierAttribute))]
        public OamTelbezoVlanMode mode;
    }

    /// <summary>
    /// This one just passes.  
    /// </summary>
    [OamTelbezoVlanClassifier(OamTelbezoVlanMode.OamTelbezoVlanTransparent)]
    public class OamTelbezoVlanTransparent : OamTelbezoVlanTlv
    {
    }

    /// <summary>
    /// The VLAN Tag is applied as the frame was received on the upstream, and stripped as
    /// it passed downstream.  The VLAN Tag contains three bits CoS, 1 bit CFI, and 12
    /// bits with a value that ranges from 1-4094.
    /// </summary>
    [OamTelbezoVlanClassifier(OamTelbezoVlanMode.OamTelbezoVlanTag)]
    public class OamTelbezoVlanTag : OamTelbezoVlanTlv
    {
        /// <summary>
        /// TPID comes first, then the tag, each two bytes in network order.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public ushort vlanEtherType;
        /// <summary>
        /// Tag word: 3 CoS bits, 1 CFI bit, then a 12-bit VLAN id.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public ushort vlanTag;
    }

    /// <summary>
    /// 'Old' as being replaced by 'new'.
    /// </summary>
    public class OamTelbezoOneVlanTranslation : PackedClass
    {
        // load with {''8100}
        public ushort vlanEtherTypeOld;
        /// <summary>
        /// Each translation entry is four ushorts, eight bytes in all.
        /// </summary>
        public ushort vlanTagOld;
        /// <summary>
        /// The replacement TPID.
        /// </summary>
        public ushort vlanEtherTypeNew;
        // load with {'000A}
        public ushort vlanTagNew;
    }

    /// <summary>
    /// Translator specific TLV.
    /// </summary>
    [OamTelbezoVlanClassifier(OamTelbezoVlanMode.OamTelbezoVlanTranslation)]
    public class OamTelbezoVlanTranslation : OamTelbezoVlanTlv
    {
        // our default TPID value, if the translation is not found or not specified
        // sample value 88a8
        [MessageField(PackAttributes.Network)]
        public ushort defaultTpid;
        // vlan to use if default_tpid not found
        [MessageField(PackAttributes.Network)]
        public ushort defaultTag;

        // similar to the one in the standard structures, this 'glues' onto
        // an array attribute using the custom field type
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public OamTelbezoOneVlanTranslation [] translations = new OamTelbezoOneVlanTranslation[0];
    }

    /// <summary>
    /// this catches the garbage bytes on the end after whatever configutation you're in.
    /// Goes to the end, so use with caution.  It can also be an aggregation VLAN.
    /// These things are 'consumed' as a leftovers, no questions asked.
    /// </summary>
    [OamTelbezoVlanClassifier]
    public class OamTelbezoVlanUnknown : OamTelbezoVlanTlv
    {
        /// <summary>
        /// Any mode without a subclass keeps the rest of the frame as raw bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] unknown = new byte[0];
    }
    #endregion

}
