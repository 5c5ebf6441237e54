/*
 * Holds the churning code enum and the Telbezo classifier attributes. A ClassifiedBy field names
 * one of these attribute types, and the subclass tagged with the matching key is chosen for it.
 * The keyed constructor passes the key to ObjectClassifierAttribute. The parameterless one marks
 * catch-all classes such as DefaultTelbezoVendorExtended or OamTelbezoVlanUnknown.
 */
using System;

using Utilities;
using AutoPacker;

namespace TelbezoOam
{
    #region specific custom OAM frames


    #region standard 'look' telbezo headers

    #region style code

    /// <summary>
    /// Codes carried in a churning frame.
    /// </summary>
    public enum TelbezoChurningCodes : byte
    {
        NewKeyRequest = 0,
        /// <summary>
        /// Implicitly numbered 1, following NewKeyRequest at 0.
        /// </summary>
        NewChurningKey,
    }
    #endregion
    #endregion


    #endregion

    #region classifiers

    // this was a common function, besides the attribute type, in all the classifier attributes.
    [AttributeUsage(AttributeTargets.Class)]
    public class TelbezoVendorExtendedClassifier : ObjectClassifierAttribute
    {
        /// <summary>
        /// The class has no Attribute suffix, so it is applied as [TelbezoVendorExtendedClassifier]
        /// by its exact name and keyed on opcodes such as Dba, SetRequest, SetResponse and
        /// ExtVarRequest.
        /// </summary>
        public TelbezoVendorExtendedClassifier(object classifier) : base(classifier) { }
        /// <summary>
        /// Marks the default TELBEZO opcode type.
        /// </summary>
        public TelbezoVendorExtendedClassifier() { }
    }

    /// <summary>
    /// Keys DBA subclasses on dbCode, and each of the four TelbezoDbaCode values has its own class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TelbezoVendoreExtendedDbaClassifierAttribute : ObjectClassifierAttribute
    {
        public TelbezoVendoreExtendedDbaClassifierAttribute(object classifier) : base(classifier) { }
        public TelbezoVendoreExtendedDbaClassifierAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class OamTelbezoVariableSetReqClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Keys TELBEZO set-request entries on their branch.
        /// </summary>
        public OamTelbezoVariableSetReqClassifierAttribute(object classifier) : base(classifier) { }
        public OamTelbezoVariableSetReqClassifierAttribute() { }
    }

    /// <summary>
    /// Keys on the StandardOam.OamLeafs leaf in TelbezoExtSetActionReq, kept apart from the Telbezo
    /// leaf classifier because the two enums differ.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamTelbezoVarSetActionLeafClassifierAttribute : ObjectClassifierAttribute
    {
        public OamTelbezoVarSetActionLeafClassifierAttribute(object classifier) : base(classifier) { }
        public OamTelbezoVarSetActionLeafClassifierAttribute() { }
    }

    /// <summary>
    /// Selects on TelbezoExtBranchUnknown.leaf, with UnknownTelbezoExtSetRequestLeaf as the unkeyed
    /// entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamTelbezoVarSetLeafClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Keys TELBEZO leaf subclasses.
        /// </summary>
        public OamTelbezoVarSetLeafClassifierAttribute(object classifier) : base(classifier) { }
        public OamTelbezoVarSetLeafClassifierAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class OamTelbezoVarStdSetLeafClassifierAttribute : ObjectClassifierAttribute
    {
        public OamTelbezoVarStdSetLeafClassifierAttribute(object classifier) : base(classifier) { }
        public OamTelbezoVarStdSetLeafClassifierAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class OamTelbezoVariableSetResponseClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Keys TELBEZO set responses on their branch.
        /// </summary>
        public OamTelbezoVariableSetResponseClassifierAttribute(object classifier) : base(classifier) { }
        public OamTelbezoVariableSetResponseClassifierAttribute() { }
    }

    /// <summary>
    /// Get entries are keyed on branch: Termination trims leftovers, branch 7 reads a standard
    /// leaf, 199 a Telbezo leaf, and any other branch a standard leaf.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamTelbezoVariableGetClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Keys TELBEZO get entries on their branch.
        /// </summary>
        public OamTelbezoVariableGetClassifierAttribute(object classifier) : base(classifier) { }
        public OamTelbezoVariableGetClassifierAttribute() { }
    }

    /// <summary>
    /// Keys OamTelbezoVlanTlv.mode: transparent, tag and translation have classes, and any other
    /// mode, aggregation included, goes to the catch-all.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamTelbezoVlanClassifierAttribute : ObjectClassifierAttribute
    {
        public OamTelbezoVlanClassifierAttribute(object classifier) : base(classifier) { }
        public OamTelbezoVlanClassifierAttribute() { }
    }

    #endregion

}
