using System;

namespace PcHostGui.Templates
{
    /// <summary>Indicates that a member variable or property is to be saved when saving an asset or template.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false)]
    public class AutoSaveAttribute : Attribute
    {
        /// <summary>Constructor</summary>
        public AutoSaveAttribute() { }
    };
}
