using System;
using System.Linq;

using Utilities;
using AutoPacker;

namespace BeltaraOam
{
    #region utility classes

    #region advanced rules and their conditions

    // for each suboption of the attribute for adding a new rule:
    // 0     Reserved, set to zero - 1 Byte-   - read only
    // 1     Direction field - 1 Byte   Ex: 0x01 = upstream, 0x02 = downstream
    // 2     Flags - 1 Byte   Ex: fragmentation (1 bit+ 1 bit), VLAN tagged (1 bit),
    //       Broadcast multicast (1 bit) Priority Pass (none, Tag, IP ToS, both), Source or destination MAC (none, src, dst, both)
    // 3     Reserved, set to zero - 1 Byte
    // 4     New rule priority - 1 Byte-   Ex: 0xbe, 0x01
    // 5     Action - 1 Byte    Ex: 0x01 = drop frame, 0x04 = classify, 0x05 = forward port map
    // 6     Classifier index - 1 Byte   Ex: used only if Action is set to Classify frame (0x04)
    //       Param, action param   - 4 Bytes    Ex: Drop Rate param (in bps) = 0x0196b3b8 (10mbps)
    // 10    Number of conditions for the rule - 1 Byte (rules of the same priority cannot be ordered so are mutually exclusive – depending on the implementation). All conditions consist of a matching operator and a compared value
    // 11-18 Match mask offset - 1 Byte   Match operator - 1 Byte   Match value – 6 Bytes (in case of VLAN, 0x0000 is field value followed by 4 bytes VLAN Tag values) Starting from the beginning of the frame
    //       cont’d             Repeat for each condition

    // description:
    // 0: reserved, users don't need to know it.
    // 1: Direction of the added rule.  Basically, you can filter in the OLT (upstream) or in the ONU (downstream)
    // 2: action:  Fragmentation, VLAN tagged, or ignore (irrelevant for??), Broadcase, Multicast, IgnorePriority, tagPriority, tosPriority, bothPriority, MacNone, MacSrc, MacDst, and both.
    // 3: 0 - unused, reserved.
    // 4: priority - new rule priority
    // 5: action - what to do with the frame. 1 = DROP, 4 = classify, 5 = forward by port map
    //      param: Drop Rate (in bits per second) = 0x196b3b8 = 10Mbs (0x196b3b8) if you do DROP option
    // 6: if you talk about CLASSIFY (in 5), this is the index (not priority) within the classification.
    // 10: # of conditions for the rule to apply
    // 11-18: 8 bytes:
    //   11: match mask offset: Starts from the beginning of the frame and tells you where the frame start to compare each condition.
    //   12: match operator (one byte)
    //   13 - 18:  frame value to match at the matching operator.
    // evaluation:  all in order, so the first rule that meets all these conditions applies

    public class OamNewRuleCondition : AutoPackable
    {
        // Byte 11 - this is where we look for the comparison to fail or succeed.
        [MessageField(PackAttributes.Network)]
        public OamRuleFields field;

        // Byte 12
        // comparison operation to consider based on the conditions below:
        [MessageField(PackAttributes.Network)]
        public OamRuleOp op;

        // Bytes 13-18 - the conditions to evaluate:
        // You can have up to 4 match conditions on each rule.
        // each match condition is 8 bytes.
        // The mask indicates where to start looking for these things.
        // As before with the easy rules, the op indicates how to check.
        [MessageField(PackAttributes.Network)]
        public byte [] val = new byte [6];
    }

    /// <summary>
    /// This is the body of the "new add rule" action. The numConds value sets how many entries cond
    /// holds.
    /// </summary>
    public class BeltaraAdvRuleSpecTlv : AutoPackable
    {
        // some good info:
        // there are 0 conditions, but there could be up to 4.
        // if 0 conditions qualify, the acrion doesn't occur.
        [MessageField(PackAttributes.Network)]
        public OamRuleDirection dir;

        // OamRuleFlag
        [MessageField(PackAttributes.Network)]
        public byte flags;

        /// <summary>
        /// Kept on the wire as the reserved byte; it is always written.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte reserved;

        /// <summary>
        /// Rule priority byte. Equal priorities carry no order among themselves.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte pri;

        // Action - 1 Byte
        [MessageField(PackAttributes.Network)]
        public OamRuleAction action;

        // Classifier index - 1 Byte, used only if action is classify
        [MessageField(PackAttributes.Network)]
        public byte classIdx;

        // 4 bytes :: action parameter
        [MessageField(PackAttributes.Network)]
        public byte [] param = new byte [4];

        // this is a byte that indicates that number of condition fields to look for
        [MessageField(PackAttributes.Network | PackAttributes.Count)]
        public byte numConds;

        /// <summary>
        /// Its length comes from numConds, the nearest field above marked Count. This field
        /// directly follows numConds.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public OamNewRuleCondition[] cond = new OamNewRuleCondition[0];
    }

    #endregion

    #endregion

    #region extended variable set (got VS base)

    // These preset Beltara OAM leaves.  There is a corresponding "bean counter" leaf
    // which gives back some data if you ask.  That data lets you determine whether or not
    // the upstream filter has been triggered.

    [BeltaraVendorExtendedClassifier(BeltaraOpCode.SetRequest)]
    public class BeltaraVariableSetRequest : BeltaraVendorExtendedBase
    {
        /// <summary>
        /// Read until the frame ends; a termination branch marks the end of the list.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public BeltaraVariableSetReqBase[] vars = new BeltaraVariableSetReqBase[0];
    }

    #region oam variable set requests

    /// <summary>
    /// Branch 0 ends the list, and any trailing bytes land in leftOver so the frame still decodes
    /// fully.
    /// </summary>
    [OamBeltaraVariableSetReqClassifier(BeltaraBranch.OamBeltaraBranchTermination)]
    public class BeltaraVariableSetReqEnd : BeltaraVariableSetReqBase
    {
        /// <summary>
        /// Unknown packing takes every remaining byte.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] leftOver = new byte[0];
    }

    // this catches all those proprietary 199/129 messages, and writes only the branch and length bytes
    [OamBeltaraVariableSetReqClassifier]
    public class BeltaraExtBranchUnknown : BeltaraVariableSetReqBase
    {
        /// <summary>
        /// Leaf picks the concrete subclass through OamBeltaraVarSetLeafClassifierAttribute.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamBeltaraVarSetLeafClassifierAttribute))]    
        public BeltaraLeafs leaf;

        /// <summary>
        /// The length is filled from the TLV size with an offset of 0.
        /// </summary>
        [MessageField(PackAttributes.Network), FieldIsTlvLength(0)] // includes branch + length
        public byte length;
    }

    /// <summary>
    /// Attribute branch; the leaf that follows selects the subclass.
    /// </summary>
    [OamBeltaraVariableSetReqClassifier(BeltaraBranch.OamBeltaraBranchAttribute)]
    public class BeltaraExtSetReq : BeltaraVariableSetReqBase
    {
        /// <summary>
        /// The leaf is classified with the same attribute that the unknown-branch fallback uses.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamBeltaraVarSetLeafClassifierAttribute))]
        public BeltaraLeafs leaf;

        /// <summary>
        /// The length is computed from the TLV size with an offset of 0.
        /// </summary>
        [MessageField(PackAttributes.Network), FieldIsTlvLength(0)]
        public byte length;
    }

    // this catches all those unknown leaves, and writes the remaining bytes
    [OamBeltaraVarSetLeafClassifier]
    public class UnknownBeltaraExtSetRequestLeaf : BeltaraExtBranchUnknown
    {
        /// <summary>
        /// Byte count is taken from "length"; the 128 argument is passed along with that count
        /// field.
        /// </summary>
        [MessageField(PackAttributes.Network), CountFieldPrior("length", 128)]
        public byte[] val = new byte[0];
    }

    // The current OAM spec for standard oam variable requests has a branch (1) byte, a leaf (2) byte, and then a length (1) byte.
    // The OamBeltara stuff also has all this to start, except that the branch byte is 199, and the 'length' shifts by one to be a total 3 byte 'attribute' header.
    // Other 'ext leaf' layers can and do exist out there, and this is an example of decoding one that is known, and SOME of the unknown leaves.
    [OamBeltaraVariableSetReqClassifier(BeltaraBranch.OamBeltaraBranchAction)]
    public class BeltaraExtActReq : BeltaraVariableSetReqBase
    {
        /// <summary>
        /// The action code picks the subclass through OamBeltaraVarSetActionClassifierAttribute.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamBeltaraVarSetActionClassifierAttribute))]
        public BeltaraActions act;

        /// <summary>
        /// The second argument, 128, goes along with the length computed for this TLV.
        /// </summary>
        [MessageField(PackAttributes.Network), FieldIsTlvLength(0, 128)]
        public byte length;
    }

    /// <summary>
    /// Action OamExtActAddRule is decoded with the old rule layout.
    /// </summary>
    [OamBeltaraVarSetActionClassifier(BeltaraActions.OamExtActAddRule)]
    public class OamBeltaraAttrOldClassiferSet : BeltaraExtActReq
    {
        /// <summary>
        /// Created by default, so encoding an empty object does not hit a null.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public BeltaraOldRuleSpecTlv group = new BeltaraOldRuleSpecTlv();
    }

    /// <summary>
    /// Action OamExtActNewAddRule is decoded with the advanced rule layout, BeltaraAdvRuleSpecTlv.
    /// </summary>
    [OamBeltaraVarSetActionClassifier(BeltaraActions.OamExtActNewAddRule)]
    public class OamBeltaraAttrClassiferSet : BeltaraExtActReq
    {
        /// <summary>
        /// Created by default, so encoding a new object does not hit a null.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public BeltaraAdvRuleSpecTlv group = new BeltaraAdvRuleSpecTlv();
    }

    /// <summary>
    /// Fallback for any action code with no subclass of its own.
    /// </summary>
    [OamBeltaraVarSetActionClassifier]
    public class OamBeltaraAttrActionDefault : BeltaraExtActReq
    {
        /// <summary>
        /// The rest of the frame is kept as raw bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] val = new byte[0];
    }
    #endregion

    #endregion

    #region extended variable set responses

    /// <summary>
    /// The response list is also read until the frame ends.
    /// </summary>
    [BeltaraVendorExtendedClassifier(BeltaraOpCode.SetResponse)]
    public class BeltaraVariableSetResponse : BeltaraVendorExtendedBase
    {
        /// <summary>
        /// Each entry is classified on its branch byte.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public BeltaraVariableSetResponseBase[] vars = new BeltaraVariableSetResponseBase[0];
    }

    /// <summary>
    /// Branch 0 ends the response list and takes any trailing bytes.
    /// </summary>
    [OamBeltaraVariableSetResponseClassifier(BeltaraBranch.OamBeltaraBranchTermination)]
    public class BeltaraVariableSetResponseEnd : BeltaraVariableSetResponseBase
    {
        /// <summary>
        /// Takes all remaining bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] leftOver = new byte[0];
    }

    // this catches all those unknown attribs, and writes the type and length
    [OamBeltaraVariableSetResponseClassifier]
    public class BeltaraExtSetResponse : BeltaraVariableSetResponseBase
    {
        /// <summary>
        /// The fallback for any other branch reads only a leaf and a return code.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public BeltaraLeafs leaf;

        /// <summary>
        /// Return code for the set; no length byte is read.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte returnCode;
    }

    /// <summary>
    /// Base class shared by every set-response entry.
    /// </summary>
    public class BeltaraVariableSetResponseBase : AutoPackable, IUsesClassifier
    {
        /// <summary>
        /// The branch value picks the concrete response type.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamBeltaraVariableSetResponseClassifierAttribute))]
        public BeltaraBranch branch;
    }
    #endregion

    #region Extended Variable Get handlers

    /// <summary>
    /// Decodes the extended variable-request opcode.
    /// </summary>
    [BeltaraVendorExtendedClassifier(BeltaraOpCode.ExtVarRequest)]
    public class BeltaraVariableGet : BeltaraVendorExtendedBase
    {
        /// <summary>
        /// Entries are read until the frame ends.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public BeltaraVariableGetBase [] vars = new BeltaraVariableGetBase[0];
    }

    #region oam variable get requests

    // there's no set of these, so that one only has the 'end branch' piece.  This allows us to support
    // decoding of all the each of the bytes just like we do for SetResponses, all the way to the trim at the end of frame.

    [OamBeltaraVariableGetClassifier(BeltaraBranch.OamBeltaraBranchTermination)]
    public class BeltaraVariableGetEnd : BeltaraVariableGetBase
    {
        /// <summary>
        /// Takes every remaining byte after the terminating branch.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] leftOver = new byte[0];
    }

    // just the writer - they're both the same.
    [OamBeltaraVariableGetClassifier]
    public class BeltaraExtVariableRequest : BeltaraVariableGetBase
    {
        /// <summary>
        /// Any branch other than 0 is read as just a leaf.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public BeltaraLeafs leaf;
    }
    #endregion


    #endregion
}
