/*
 * Describes how one INI key is presented in the editor: its label text, optional help text, editor
 * kind and, for Int, the allowed range. Each constructor derives DataType from its arguments, so
 * callers pick the editor by choosing an overload.
 */
using System;

namespace IniFormat
{
	public class IniInfo
	{
		public enum FieldTypes
		{
			String,
			MultiLineString,
			Bool,
            Int,
            FilePath,
            FolderPath,
            StringWithHelp,
            MultiLineStringWithHelp
        }

		/// <summary>
		/// Maps editor kinds to CLR types: Bool to bool, Int to int, and every other kind,
		/// including paths and multi-line text, to string.
		/// </summary>
		public static Type FieldTypeToType(FieldTypes pType)
		{
			switch (pType)
			{
				case FieldTypes.Bool:
					return typeof(bool);
				case FieldTypes.Int:
					return typeof(int);
				default:
					return typeof(string);
			}
		}

		/// <summary>
		/// A null Description makes IniEditorControl leave the key out entirely.
		/// </summary>
		public string Description = null;
        public string Help = null;
		public FieldTypes DataType = FieldTypes.String;
		/// <summary>
		/// These become NumericUpDown Minimum and Maximum, and only for Int fields; the defaults
		/// give a range of 0..100.
		/// </summary>
		public int MinValue = 0;
		public int MaxValue = 100;
		public bool MultiLine = false;

        public IniInfo(string pDescription)
        {
            Description = pDescription;
            DataType = FieldTypes.String;
        }
        /// <summary>
        /// true selects MultiLineString; false selects plain String.
        /// </summary>
        public IniInfo(string pDescription, bool pMultiLine)
        {
            Description = pDescription;
            DataType = pMultiLine ? FieldTypes.MultiLineString : FieldTypes.String;
        }
        public IniInfo(string pDescription, FieldTypes pDataType)
        {
            Description = pDescription;
            DataType = pDataType;
        }
        public IniInfo(string pDescription, int pMinValue, int pMaxValue)
        {
            Description = pDescription;
            DataType = FieldTypes.Int;
            MinValue = pMinValue;
            MaxValue = pMaxValue;
        }
        public IniInfo(string pDescription, FieldTypes pDataType, int pMinValue, int pMaxValue)
        {
            Description = pDescription;
            DataType = pDataType;
            MinValue = pMinValue;
            MaxValue = pMaxValue;
        }
        public IniInfo(string pDescription, string pHelpTxt)
            : this(pDescription, pHelpTxt, false)
        {
        }
		/// <summary>
		/// Supplying help text always yields a help variant: true gives MultiLineStringWithHelp and
		/// false gives StringWithHelp.
		/// </summary>
		public IniInfo(string pDescription, string pHelpTxt, bool pMultiLine)
		{
            Description = pDescription;
            Help = pHelpTxt;
            DataType = pMultiLine ? FieldTypes.MultiLineStringWithHelp : FieldTypes.StringWithHelp;
		}
	}
}
