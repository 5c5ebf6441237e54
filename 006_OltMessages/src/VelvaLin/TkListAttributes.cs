using System;

namespace VelvaLin
{
    /// <summary>
    /// Number of elements of a TkFixedList on the wire (no count prefix).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TkFixedLengthAttribute : Attribute
    {
        public readonly int Length;
        public TkFixedLengthAttribute(int length) { Length = length; }
    }

    /// <summary>
    /// Largest number of elements a TkVariableList may hold.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TkMaxLengthAttribute : Attribute
    {
        public readonly int Length;
        public TkMaxLengthAttribute(int length) { Length = length; }
    }
}
