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

		/// <summary>
		/// A data field: sent with every operation but Get, read from a Get reply.
		/// </summary>
		public MessageFieldAttribute() : this(PackAttributes.Param) { }
		public static class Options
		{
			// A sub-message is the ID field whose type tells apart the classes that share a message id.
			public const PackAttributes isSubMessage = PackAttributes.Id;
		}

		/// <summary>
		/// False: the field is only read from replies, never sent.
		/// </summary>
		public bool Pack
		{
			get { return (packAttrs & PackAttributes.PackAlways) != 0; }
			set { if (!value) packAttrs &= ~PackAttributes.PackAlways; }
		}

		/// <summary>
		/// True: the field is the label a request is looked up by, sent and echoed with every
		/// operation.
		/// </summary>
		public bool Search
		{
			get { return (packAttrs & PackAttributes.Id) != 0; }
			set { if (value) packAttrs |= PackAttributes.IdField; }
		}

		public string Description { get; set; }

		/// <summary>
		/// Name of the field that holds this array's element count.
		/// </summary>
		public string LinkedCount { get; set; }
	}

    /// <summary>
    /// Field roles under the names of the port management messages: Atomic the label a request is
    /// looked up by, DontCare a data field, ReadOnly a field only a Get reply carries.
    /// </summary>
    public static class MessageFieldOptions
    {
        public const PackAttributes Atomic = PackAttributes.IdField;
        public const PackAttributes DontCare = PackAttributes.Param;
        public const PackAttributes ReadOnly = PackAttributes.UnpackOnGet;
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
