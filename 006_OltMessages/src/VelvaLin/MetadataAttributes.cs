using System;

namespace VelvaLin
{
    /// <summary>
    /// Description of a message, field, enum or enum member; read by TkMessageValidityChecker.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class CommentAttribute : Attribute
    {
        public readonly string Text;
        public CommentAttribute(string text) { Text = text; }
    }

    /// <summary>
    /// How a field's value is best shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DisplayInfoAttribute : Attribute
    {
        public readonly DisplayModeInfo Mode;
        public DisplayInfoAttribute(DisplayModeInfo mode) { Mode = mode; }
    }

    /// <summary>
    /// Whether C code is generated for a type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class GeneratedCodeAttribute : Attribute
    {
        public readonly CodeGenerationBehavior Behavior;
        public GeneratedCodeAttribute(CodeGenerationBehavior behavior) { Behavior = behavior; }
    }
}
