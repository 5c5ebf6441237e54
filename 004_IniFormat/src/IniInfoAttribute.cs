/*
 * Lets a single IniInfo be declared as an attribute: each constructor forwards its arguments to
 * the matching IniInfo constructor, and Info returns the object built.
 */
namespace IniFormat
{
	/// <summary>
	/// Attribute arguments must be compile-time constants, and the string, bool, int and FieldTypes
	/// parameters here all qualify.
	/// </summary>
	public class IniInfoAttribute : System.Attribute
	{
		private IniInfo _info;

		public IniInfo Info
		{
			get
			{
				return _info;
			}
		}

		public IniInfoAttribute(string pDescription)
		{
			_info = new IniInfo(pDescription);
		}
		public IniInfoAttribute(string pDescription, bool pMultiLine)
		{
			_info = new IniInfo(pDescription, pMultiLine);
		}
		public IniInfoAttribute(string pDescription, IniInfo.FieldTypes pDataType)
		{
			_info = new IniInfo(pDescription, pDataType);
		}
		public IniInfoAttribute(string pDescription, int pMinValue, int pMaxValue)
		{
			_info = new IniInfo(pDescription, pMinValue, pMaxValue);
		}
		public IniInfoAttribute(string pDescription, IniInfo.FieldTypes pDataType, int pMinValue, int pMaxValue)
		{
			_info = new IniInfo(pDescription, pDataType, pMinValue, pMaxValue);
		}
        public IniInfoAttribute(string pDescription, string pHelpTxt)
        {
            _info = new IniInfo(pDescription, pHelpTxt);
        }
		public IniInfoAttribute(string pDescription, string pHelpTxt, bool pMultiLine)
		{
            _info = new IniInfo(pDescription, pHelpTxt, pMultiLine);
		}
	}
}
