using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Utilities;
using AutoPacker;

namespace TelbezoOam
{
    #region utility classes

    #region vendor specific branches

    /// <summary>
    /// Each value is one byte on the wire.
    /// </summary>
    public enum TelbezoBranch : byte
    {
        // branches default to this if no extension.
        OamTelbezoBranchTermination = 0, // see OamTelbezoVariableSetReqClassifier for setter reqs

        /// <summary>
        /// A get request on this branch is read with standard OAM leaves.
        /// </summary>
        OamTelbezoBranchAttribute = 7,  // see TelbezoStdVariableRequest for getter requests here
        /// <summary>
        /// A set request on this branch is read as TelbezoExtSetActionReq.
        /// </summary>
        OamTelbezoBranchAction = 0x09, // see OamTelbezoVariableSetReqClassifier for setter reqs keyed to branch 9
        /// <summary>
        /// No subclass is registered here for this branch.
        /// </summary>
        OamTelbezoBranchManageObject = 0x36,
        /// <summary>
        /// A get request on this branch is read with TELBEZO leaves.
        /// </summary>
        OamTelbezoBranchExtAttribute = 199, // see TelbezoVariableGetBase & OamTelbezoVariableGetClassifier comments.
        /// <summary>
        /// No subclass is registered here for this branch.
        /// </summary>
        OamTelbezoBranchExtAction = 201,
        /// <summary>
        /// Upper bound for the branch values listed here.
        /// </summary>
        OamTelbezoBranchMax = 202,  // branch types: values <= this indicate extended branch
    }
    #endregion
    #endregion

    #region telbezo opcodes

    /// <summary>
    /// Fallback for TELBEZO opcodes that have no subclass.
    /// </summary>
    [TelbezoVendorExtendedClassifier]
    public class DefaultTelbezoVendorExtended : TelbezoVendorExtendedBase
    {
        /// <summary>
        /// The payload is kept as raw bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] val = new byte[0];
    }
    #endregion

    #region classifications for embedded frames.

    #region classication
    /// <summary>
    /// Operation carried in a classification TLV.
    /// </summary>
    public enum TelbezoClassificationOperation : byte
    {
        /// <summary>
        /// The byte values must match the wire encoding.
        /// </summary>
        Delete = 0,
        /// <summary>
        /// The byte value is 1.
        /// </summary>
        Add = 1,
        /// <summary>
        /// Clear makes TelbezoClassificationTlv stop decoding after the op byte.
        /// </summary>
        Clear = 2,
        /// <summary>
        /// The byte value is 3.
        /// </summary>
        List = 3
    }



    /// <summary>
    /// The values count up from 0: GetRequest is 0 and SetResponse is 3.
    /// </summary>
    public enum TelbezoDbaCode : byte
    {
        /// <summary>
        /// The byte value is 0.
        /// </summary>
        GetRequest = 0,
        /// <summary>
        /// The byte value is 1.
        /// </summary>
        GetResponse,
        /// <summary>
        /// The byte value is 2.
        /// </summary>
        SetRequest,
        /// <summary>
        /// The byte value is 3.
        /// </summary>
        SetResponse,
    };


    /// <summary>
    /// The queue config is command and response based.
    /// </summary>
    [TelbezoVendorExtendedClassifier(TelbezoOpCode.Dba)]
    public class TelbezoVendorExtendedDbaBase : TelbezoVendorExtendedBase
    {
        /// <summary>
        /// The DBA code picks the subclass through TelbezoVendoreExtendedDbaClassifierAttribute.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(TelbezoVendoreExtendedDbaClassifierAttribute))]
        public TelbezoDbaCode dbCode;
    }


    /// <summary>
    /// Fallback for DBA codes that have no subclass.
    /// </summary>
    [TelbezoVendoreExtendedDbaClassifier]
    public class telbezoVendorExtendedDbaGetReqDefault : TelbezoVendorExtendedDbaBase
    {
        /// <summary>
        /// Takes all remaining bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] val = new byte[0];
    }

    #region external/response payload

    /// <summary>
    /// Parameter structure to configure a queue set.  Normally, there are 8 queues per queue configuration.
    /// </summary>
    public class QueueSet : PackedClass
    {
        /// <summary>
        /// Bit i set means queue i has a 16-bit value on the wire.
        /// </summary>
        public ReportBitMap reportBitMap;
        /// <summary>
        /// There are always eight slots; queues whose bit is clear stay 0.
        /// </summary>
        public ushort[] q = new ushort[8];

        // unpack and external must handle the variable type stuff.
        public override void Unpack(BinaryReader b)
        {
            // The bitmap has to be read first, because it decides which queue words follow.
            reportBitMap = (ReportBitMap) b.ReadByte();
            // For example, bitmap 0x05 reads two ushorts, into q[0] and q[2], and leaves the other
            // queues 0.
            for (int i = 0; i < q.Length; i++)
                q[i] = ((byte) reportBitMap & (1 << i)) != 0 ? (ushort) ((b.ReadByte() << 8) | b.ReadByte()) : (ushort) 0;
        }
    };

    /// <summary>
    /// Parameterized function may or may not transport a number of sets.  Command/response may have
    /// one, commands have them sometimes, and responses never.
    /// </summary>
    public class TelbezoVendorExtendedDbaHasNoData : TelbezoVendorExtendedDbaBase
    {
    }

    /// <summary>
    /// Shared layout for DBA messages that carry queue sets.
    /// </summary>
    public class TelbezoVendorExtendedDbaHasData : TelbezoVendorExtendedDbaBase
    {
        /// <summary>
        /// CountFieldExtended(-1) adjusts the count with an offset of -1.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.Count), CountFieldExtended(-1)]
        public byte numQSets;

        /// <summary>
        /// Its length comes from numQSets.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public QueueSet[] qSets = new QueueSet[0];
    }

    #endregion

    /// <summary>
    /// A get request has no body after the code.
    /// </summary>
    [TelbezoVendoreExtendedDbaClassifier(TelbezoDbaCode.GetRequest)]
    public class TelbezoVendorExtendedDbaGetReq : TelbezoVendorExtendedDbaHasNoData
    {
    }

    /// <summary>
    /// A set request carries queue sets.
    /// </summary>
    [TelbezoVendoreExtendedDbaClassifier(TelbezoDbaCode.SetRequest)]
    public class TelbezoVendorExtendedDbaSetReq : TelbezoVendorExtendedDbaHasData
    {
    }


    /// <summary>
    /// The ack byte comes before the queue-set count.
    /// </summary>
    [TelbezoVendoreExtendedDbaClassifier(TelbezoDbaCode.SetResponse)]
    public class TelbezoVendorExtendedDbaSetResp : TelbezoVendorExtendedDbaBase
    {
        /// <summary>
        /// Acknowledge byte, read before any queue set.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte ack;

        /// <summary>
        /// CountFieldExtended(-1) applies an offset of -1.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.Count), CountFieldExtended(-1)]
        public byte numQSets;

        /// <summary>
        /// Its length comes from numQSets.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public QueueSet[] qSets = new QueueSet[0];
    }

    /// <summary>
    /// A get response uses the same layout as a set request.
    /// </summary>
    [TelbezoVendoreExtendedDbaClassifier(TelbezoDbaCode.GetResponse)]
    public class TelbezoVendorExtendedDbaGetResp : TelbezoVendorExtendedDbaHasData
    {
    }

    #endregion
    #endregion

    #region extended for TELBEZO select load data:

    /// <summary>
    /// Decodes the TELBEZO set-request opcode.
    /// </summary>
    [TelbezoVendorExtendedClassifier(TelbezoOpCode.SetRequest)]
    public class TelbezoVariableSetRequest : TelbezoVendorExtendedBase
    {
        /// <summary>
        /// Entries are read until the frame ends.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public TelbezoVariableSetReqBase[] vars = new TelbezoVariableSetReqBase[0];
    }

    #region oam variable set requests

    /// <summary>
    /// Branch 0 ends the list.
    /// </summary>
    [OamTelbezoVariableSetReqClassifier(TelbezoBranch.OamTelbezoBranchTermination)]
    public class TelbezoVariableSetReqEnd : TelbezoVariableSetReqBase
    {
        /// <summary>
        /// Takes all remaining bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] leftOver = new byte[0];
    }

    // this catches all those proprietary 199/129 messages, and writes only the branch and length bytes
    [OamTelbezoVariableSetReqClassifier]
    public class TelbezoExtBranchUnknown : TelbezoVariableSetReqBase
    {
        /// <summary>
        /// The leaf picks the subclass through OamTelbezoVarSetLeafClassifierAttribute.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamTelbezoVarSetLeafClassifierAttribute))]
        public TelbezoLeafs leaf;

        /// <summary>
        /// Filled from the TLV size with offset 0.
        /// </summary>
        [MessageField(PackAttributes.Network), FieldIsTlvLength(0)] // includes branch + length
        public byte length;
    }

    // this type uses the std oam leaves
    [OamTelbezoVariableSetReqClassifier(TelbezoBranch.OamTelbezoBranchAction)]
    public class TelbezoExtSetActionReq : TelbezoVariableSetReqBase
    {
        /// <summary>
        /// Standard OAM leaves are used here, classified separately from the TELBEZO leaves.
        /// </summary>
        [MessageField(PackAttributes.Network), ClassifiedBy(typeof(OamTelbezoVarSetActionLeafClassifierAttribute))]
        public StandardOam.OamLeafs leaf;

        /// <summary>
        /// Computed from the TLV size with offset 0.
        /// </summary>
        [MessageField(PackAttributes.Network), FieldIsTlvLength(0)]
        public byte length; // total length of Tlv, incl branch & length bytes
    }

    // this catches all those unknown std messages, and writes the branch

    [OamTelbezoVarSetActionLeafClassifier]
    public class UnknownTelbezoExtStdSetActionRequestLeaf : TelbezoExtSetActionReq
    {
        /// <summary>
        /// Its size comes from "length", with 128 passed alongside.
        /// </summary>
        [MessageField(PackAttributes.Network), CountFieldPrior("length", 128)]
        public byte [] val = new byte [0];
    }
   

    // this catches all those unknown std messages, and writes the branch
    [OamTelbezoVarStdSetLeafClassifier]
    public class UnknownTelbezoExtStdSetRequestLeaf : TelbezoExtStdSetReq
    {
        /// <summary>
        /// Its size comes from "length", with 128 passed alongside.
        /// </summary>
        [MessageField(PackAttributes.Network), CountFieldPrior("length", 128)]
        public byte[] val = new byte[0];
    }

    // this catches all those unknown Telbezo messages, and writes the branch
    [OamTelbezoVarSetLeafClassifier]
    public class UnknownTelbezoExtSetRequestLeaf : TelbezoExtSetReq
    {
        /// <summary>
        /// Its size comes from "length", with 128 passed alongside.
        /// </summary>
        [MessageField(PackAttributes.Network), CountFieldPrior("length", 128)]
        public byte[] val = new byte[0];
    }
    #endregion




    #endregion

    #region extended variable set responses

    /// <summary>
    /// Decodes the TELBEZO set-response opcode.
    /// </summary>
    [TelbezoVendorExtendedClassifier(TelbezoOpCode.SetResponse)]
    public class TelbezoVariableSetResponse : TelbezoVendorExtendedBase
    {
        /// <summary>
        /// Entries are read until the frame ends.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public TelbezoVariableSetResponseBase[] vars = new TelbezoVariableSetResponseBase[0];
    }

    /// <summary>
    /// Branch 0 ends the list.
    /// </summary>
    [OamTelbezoVariableSetResponseClassifier(TelbezoBranch.OamTelbezoBranchTermination)]
    public class TelbezoVariableSetResponseEnd : TelbezoVariableSetResponseBase
    {
        /// <summary>
        /// Takes all remaining bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] leftOver = new byte[0];
    }

    // this catches all those unknown attribs, and writes the type and length
    [OamTelbezoVariableSetResponseClassifier]
    public class TelbezoExtSetResponse : TelbezoVariableSetResponseBase
    {
        /// <summary>
        /// The fallback response reads only a leaf and a return code.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public TelbezoLeafs leaf;

        /// <summary>
        /// Return code; no length byte follows.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public byte returnCode;
    }
    #endregion

    #region Extended Variable Get handlers

    /// <summary>
    /// Decodes the extended variable-request opcode.
    /// </summary>
    [TelbezoVendorExtendedClassifier(TelbezoOpCode.ExtVarRequest)]
    public class TelbezoVariableGet : TelbezoVendorExtendedBase
    {
        /// <summary>
        /// Entries are read until the frame ends.
        /// </summary>
        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public TelbezoVariableGetBase [] vars = new TelbezoVariableGetBase[0];
    }

    #region oam variable get requests

    // there's no set of these, so that one only has the 'end branch' piece.  This allows us to support
    // decoding of all the each of the bytes just like we do for SetResponses, all the way to the trim at the end of frame.

    [OamTelbezoVariableGetClassifier(TelbezoBranch.OamTelbezoBranchTermination)]
    public class TelbezoVariableGetEnd : TelbezoVariableGetBase
    {
        /// <summary>
        /// Takes all remaining bytes.
        /// </summary>
        [MessageField(PackAttributes.Unknown)]
        public byte[] leftOver = new byte[0];
    }

    /// <summary>
    /// Branch 7 is read with standard OAM leaves.
    /// </summary>
    [OamTelbezoVariableGetClassifier(TelbezoBranch.OamTelbezoBranchAttribute)]
    public class TelbezoStdVariableRequest : TelbezoVariableGetBase
    {
        /// <summary>
        /// Read in network byte order.
        /// </summary>
        [MessageField(PackAttributes.Network)]
        public StandardOam.OamLeafs leaf;
    }

    // OamTelbezoVariableGetClassifier catches the 199 branch.
	[OamTelbezoVariableGetClassifier(TelbezoBranch.OamTelbezoBranchExtAttribute)]
	public class TelbezoExtVariableRequest : TelbezoVariableGetBase
	{
		/// <summary>
		/// The leaf comes from the TELBEZO leaf set.
		/// </summary>
		[MessageField(PackAttributes.Network)]
		public TelbezoLeafs leaf;
	}

	/// <summary>
	/// Any other branch is read as a standard leaf.
	/// </summary>
	[OamTelbezoVariableGetClassifier]
	public class UnknownTelbezoExtVariableRequest : TelbezoVariableGetBase
	{
		/// <summary>
		/// Read in network byte order.
		/// </summary>
		[MessageField(PackAttributes.Network)]
		public StandardOam.OamLeafs leaf;
	}

    #endregion


    #endregion
}
