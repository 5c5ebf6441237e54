namespace OltMessages
{
	using Utilities;
	
	/// <summary>
	/// The fields are packed by AutoPacker attributes, so their order and the tags decide the
	/// layout.
	/// </summary>
	public class ManageOamRateMessage : AutoPackMessage, ISetMessage, IGetMessage, INoLabel
	{
		/// <summary>
		/// Tagged for get, so these three bytes are expected only in the get response.
		/// </summary>
		[MessageField(PackAttributes.Get)]
		public byte		MinRate;	
		[MessageField(PackAttributes.Get)]
						
		public byte		MaxRate;
		
		[MessageField(PackAttributes.Get)]
		public byte		OamTimeout;
		
		#region methods
		#region IGetMessage Members

		/// <summary>
		/// sets messageId to be a get
		/// </summary>
		public void SetToGetMessage()
		{
			// The type must be given together with the id, since AutoPacker chooses which fields
			// to pack from it.
			this.SetType(AutoPacker.MessageTypes.GetResponse, MessageIds.GetOAMRate);
		}

		#endregion

		#region ISetMessage Members

		/// <summary>
		/// sets message id to be a set
		/// </summary>
		public void SetToSetMessage()
        {
			this.SetType(AutoPacker.MessageTypes.Set, MessageIds.SetOAMRate);
		}

        #endregion

	}
	#endregion
}
