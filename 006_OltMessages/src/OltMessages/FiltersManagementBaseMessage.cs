using System;
using System.Linq;
using AutoPacker.UnitTesting;
using AutoPacker.UnitTesting.DependencyResolution.Default;
using AutoPacker;
using System.IO;
using Utilities;

namespace OltMessages
{
	using TaggedLabel = OltCommunicationLib.TaggedLabel;

    /// <summary>
    /// this message is identical for both the OLT and ONU, and has been the source of 
    /// confusion since its inception. Hopefully by providing this class it will be smooth 
    /// and comprehendable from here on out.
    /// </summary>
	[Serializable]
    public abstract class FiltersManagementBaseMessage : Message, IGetMessage,ISetMessage, IDeleteMessage, INoAutoTest
	{
		/// <summary>
		/// all filter managment messages use a tagged label.
		/// </summary>
		/// <remarks>
		/// an unusual exception is that the tag for an onu is always none. 
		/// This is fine, since many things about an ONU are labled to be N/A
		/// for any given tag. After all, the ONU MID was MIDONUFMM, which appears
		/// where MIDOLTFMM appeared as the MID of its analog.
		/// </remarks>
		public TaggedLabel entity;
		protected MessageTypes msgType;
		public FilterList[] filters = new FilterList[0];

		public abstract void SetToGetMessage();
		public abstract void SetToSetMessage();
		public abstract void SetToDeleteMessage();

		/// <summary>
		/// Calls the abstract setter from the base constructor, so subclass fields are not yet
		/// initialised when it runs.
		/// </summary>
		protected FiltersManagementBaseMessage()
		{
			this.SetToGetMessage();
		}
		
		//
		// methods
		//
		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
            MemoryStream strm = new MemoryStream();
            BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
			entity.Pack(b);
			// A get request sends only the entity label, while set and delete also send the filter
			// lists.
			if (msgType == MessageTypes.Delete || msgType == MessageTypes.Set)
				foreach (FilterList f in filters)
					f.Pack(b);
			
			return base.Pack(corrTag, strm.ToArray());
		}
		
		public override void Unpack(byte[] data)
		{
			BinaryReader b;
			base.Unpack(data, out b);
			entity = TaggedLabel.GetTaggedLabel(b);
			// Set and delete replies echo only the label. Only a get response carries a filter
			// list.
			if (msgType == MessageTypes.Delete || msgType == MessageTypes.Set) return;
			// The count is read as a signed 16-bit value, and a negative count makes the array
			// allocation throw.
			filters = new FilterList[b.ReadInt16()];
			for (int fI=0; fI<filters.Length; fI++) {
				filters[fI] = new FilterList();
				filters[fI].Unpack(b);
			}

		}

		/// <summary>
		/// Tracks the operation separately from msgId. Pack and Unpack branch on this value.
		/// </summary>
		protected enum MessageTypes
		{
			Get, Set, Delete
		}

		/// <summary>
		/// Hashes only on the entity, so entity must be set before the message is hashed.
		/// </summary>
		public override int GetHashCode()
		{
			return entity.GetHashCode();
		}

	}
}
