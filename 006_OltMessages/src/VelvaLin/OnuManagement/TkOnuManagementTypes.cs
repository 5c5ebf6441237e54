using System;
using AutoPacker;

namespace VelvaLin.OnuManagement
{
    //Used to classify types in the Type-Length-Value entities that appear in information extensions
    [AttributeUsage(AttributeTargets.Class)]
    public class TkOnuInfoTlvClassifierAttribute : ObjectClassifierAttribute
    {
        /// <summary>
        /// Same pattern as the tagged label classifier. The argument is the value a class is
        /// classified by, and the parameterless form marks unclassified types.
        /// </summary>
        public TkOnuInfoTlvClassifierAttribute(object classifier) : base(classifier) { }
        public TkOnuInfoTlvClassifierAttribute() : base() { }
    }

    //Used to classify types in the Type-Length-Value entities that appear in information extensions
    [AttributeUsage(AttributeTargets.Class)]
    public class TkOnuInfoExtensionClassifierAttribute : ObjectClassifierAttribute
    {
        public TkOnuInfoExtensionClassifierAttribute(object classifier) : base(classifier) { }
        public TkOnuInfoExtensionClassifierAttribute() : base() { }
    }
}
