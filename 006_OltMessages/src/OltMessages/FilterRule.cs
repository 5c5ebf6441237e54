/*
 * Holds one filter condition and reads or writes it as a field byte, then the MacAddress encoding,
 * then an operator byte; FilterList packs and unpacks its filters through these members.
 */
using AutoPacker.UnitTesting;
using AutoPacker.UnitTesting.DependencyResolution.Default;
using AutoPacker;
using System.IO;
using Utilities;

namespace OltMessages
{
	using FilterFieldSelect = OltCommunicationLib.FilterFieldSelect;
	using FilterOperators = OltCommunicationLib.FilterOperators;
	public class FilterRule
	{

		public FilterFieldSelect field;
		public MacAddress	 lookUpValue;
		public FilterOperators	op;

        #region constructors

		public FilterRule(FilterFieldSelect field, MacAddress lookUpValue, FilterOperators op)
		{
			this.field = field;
			// Stores the result of Clone, not the caller's reference; a null lookUpValue throws
			// here.
			this.lookUpValue = (MacAddress)lookUpValue.Clone();
			this.op = op;
		}
		
		public FilterRule()
		{
		}
		
		public FilterRule(BinaryReader b)
		{
			field = (FilterFieldSelect)b.ReadByte();
			lookUpValue = new MacAddress(b);
			op = (FilterOperators)b.ReadByte();
        }
        #endregion

        #region methods
        public void Pack(BinaryWriter b)
		{
			b.Write((byte)field);
			lookUpValue.Pack(b);
			b.Write((byte)op);
		}
        #endregion
    }
}
