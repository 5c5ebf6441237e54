namespace OltMessages
{
	using System.IO;
	using Utilities;	
	/// <summary>
	/// Defines a list of filters
	/// </summary>
	public class FilterList : IPackable
	{
		
		/// <summary>
		/// direction of the filters
		/// </summary>
		public Directions direction;
		
		/// <summary>
		/// priority of this filter list
		/// </summary>
		public byte priority;
		
		/// <summary>
		/// action to perform if frame matches all of the filters
		/// </summary>
		public byte action;

		public FilterRule[] filters = new FilterRule[0];
		
		#region public methods

		/// <summary>
		/// Layout: direction, priority and action bytes, then a one-byte rule count and the rules.
		/// </summary>
		public void Pack(BinaryWriter b)
		{
		  b.Write((byte)this.direction);
		  b.Write((byte)this.priority);
		  b.Write((byte)this.action);
		  // The count is cast to a byte, so with more than 255 rules the count wraps while every
		  // rule is still written.
		  b.Write((byte)this.filters.Length);
		  foreach (FilterRule f in filters) {
			f.Pack(b);
		  }
		}

		public void Unpack(BinaryReader b)
		{
		  direction = (Directions)b.ReadByte();
		  priority = b.ReadByte();
		  action = b.ReadByte();
		  // The rule count is a single byte, so at most 255 rules can be read.
		  filters = new FilterRule[b.ReadByte()];
		  for (int i=0; i<filters.Length; i++) {
			filters[i] = new FilterRule(b);
		  }

		}
		#endregion

	}
	
}
