/*
 * Defines the marker attributes that tie Beltara OAM subclasses to the wire value they decode
 * from. A ClassifiedBy field names one of these attribute types, and the subclass carrying the
 * matching key is picked. The keyed constructor passes that key to ObjectClassifierAttribute, and
 * the parameterless one is placed on catch-all classes.
 */
using System;

using Utilities;
using AutoPacker;

namespace BeltaraOam
{
    #region classifications for embedded frames.

    /// <summary>
    /// Keys subclasses of BeltaraExtBranchUnknown and BeltaraExtSetReq on their leaf byte.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamBeltaraVarSetLeafClassifierAttribute : ObjectClassifierAttribute
    {
        public OamBeltaraVarSetLeafClassifierAttribute(object classifier) : base(classifier) { }
        public OamBeltaraVarSetLeafClassifierAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class OamBeltaraVariableSetReqClassifierAttribute : ObjectClassifierAttribute
    {
        public OamBeltaraVariableSetReqClassifierAttribute(object classifier) : base(classifier) { }
        public OamBeltaraVariableSetReqClassifierAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class OamBeltaraVariableGetClassifierAttribute : ObjectClassifierAttribute
    {
        public OamBeltaraVariableGetClassifierAttribute(object classifier) : base(classifier) { }
        public OamBeltaraVariableGetClassifierAttribute() { }
    }

    /// <summary>
    /// Keys set-response entries on the branch field of BeltaraVariableSetResponseBase, with
    /// BeltaraExtSetResponse as the unkeyed entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamBeltaraVariableSetResponseClassifierAttribute : ObjectClassifierAttribute
    {
        public OamBeltaraVariableSetResponseClassifierAttribute(object classifier) : base(classifier) { }
        public OamBeltaraVariableSetResponseClassifierAttribute() { }
    }

    /// <summary>
    /// Keys BeltaraExtActReq subclasses on the action code, so OamExtActNewAddRule gets the
    /// advanced rule layout.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OamBeltaraVarSetActionClassifierAttribute : ObjectClassifierAttribute
    {
        public OamBeltaraVarSetActionClassifierAttribute(object classifier) : base(classifier) { }
        public OamBeltaraVarSetActionClassifierAttribute() { }
    }

    #endregion
}
