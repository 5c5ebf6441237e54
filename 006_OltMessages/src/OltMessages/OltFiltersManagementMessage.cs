using System;
using AutoPacker.UnitTesting;
using AutoPacker.UnitTesting.DependencyResolution.Default;
using AutoPacker;
using Utilities;


namespace OltMessages
{
    /// <summary>
    /// Unlike the ONU variant, this constructor never sets entity, so assign it before Pack or
    /// Unpack.
    /// </summary>
    [Serializable]
    public class OltFiltersManagementMessage : FiltersManagementBaseMessage
	{
		
		/// <summary>
		/// we use the default constructor for this class. by default filters is 
		/// a 0 length queue.
		/// </summary>
		public OltFiltersManagementMessage()
		{
			SetToGetMessage();
		}

		#region FiltersManagementBase Members

		/// <summary>
		/// Each setter changes msgType and msgId together. The OLT ids are 0x2D, 0x2E and 0x2F.
		/// </summary>
		public override void SetToGetMessage()
		{
			this.msgType = MessageTypes.Get;
			this.msgId = (ushort)MessageIds.GetOltFilter; //see msg doc
		}

		public override void SetToSetMessage()
		{
			this.msgType = MessageTypes.Set;
			this.msgId = (ushort)MessageIds.SetOltFilter; //see msg doc
		}

		public override void SetToDeleteMessage()
		{
			this.msgType = MessageTypes.Delete;
			this.msgId = (ushort)MessageIds.DeleteOltFilter;
		}

		#endregion

	}
}
