using System;

using Utilities;

namespace Utilities
{
	/// <summary>
	/// Only stores the PackAttributes value given at construction, read back through PackAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class MessageFieldAttribute : Attribute
	{
		private PackAttributes packAttrs;
		public PackAttributes PackAttribute
        {
			get { return packAttrs; }
		}

		public MessageFieldAttribute(PackAttributes packAttrs)
		{
			this.packAttrs = packAttrs;
		}
	}

    /// <summary>
    /// Gives meta data used for the GUI element
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldDisplayInfoAttribute : Attribute
    {
        //The human-readable description
        public string ParamDescription;

        public FieldDisplayInfoAttribute(string paramDescription)
        {
            this.ParamDescription = paramDescription;
        }
    }

    /// <summary>
    /// Lookups for FieldDisplayInfoAttribute also match this and the other subclasses, so code
    /// reading them should test for the derived types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldDisplayInfoNumericUpdownAttribute : FieldDisplayInfoAttribute
    {
        public bool DisplayHex;

        public FieldDisplayInfoNumericUpdownAttribute(string paramDescription, bool displayHex) 
            : base(paramDescription)
        {
            DisplayHex = displayHex;
        }
    }

    /// <summary>
    /// Without its own AttributeUsage, this class inherits the field-only usage of
    /// FieldDisplayInfoAttribute; the same holds for FieldDisplayInfoFirmwareString.
    /// </summary>
    public class FieldDisplayInfoFileString : FieldDisplayInfoAttribute
    {
        public FieldDisplayInfoFileString(string paramDescription)
            : base(paramDescription)
        {
        }
    }

    public class FieldDisplayInfoFirmwareString : FieldDisplayInfoAttribute
    {
        public ChipTypes ChipType;
        public FieldDisplayInfoFirmwareString(string paramDescription, ChipTypes chip)
            : base(paramDescription)
        {
            ChipType = chip;
        }
    }
}
