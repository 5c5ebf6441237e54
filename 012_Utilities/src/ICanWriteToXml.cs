using System.Xml;

namespace Utilities
{
	/// <summary>
	/// Summary description for ICanWriteToXml.
	/// </summary>
	public interface ICanWriteToXml
	{
		/// <summary>
		/// Writes this object into the given XML writer.
		/// </summary>
		void ToXml(XmlTextWriter txt);

	}
}
