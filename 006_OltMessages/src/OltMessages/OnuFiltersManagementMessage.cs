using AutoPacker.UnitTesting;
using AutoPacker.UnitTesting.DependencyResolution.Default;
using AutoPacker;
using Utilities;
using OltCommunicationLib;
namespace OltMessages
{
	/// <summary>
	/// A filter management message for the Onu. This message is identical to the one for the
	/// OLT except that it is labelled differently and the tag is not used.
	/// </summary>
	public class OnuFiltersManagementMessage : FiltersManagementBaseMessage, IGetMessage,ISetMessage, IDeleteMessage, IPortLabel
	{
		
		/// <summary>
		/// we use the default constructor for this class. by default filters is 
		/// a 0 length queue.
		/// </summary>
		public OnuFiltersManagementMessage()
		{
			// Set before SetToGetMessage, giving the ONU a usable label from the start.
			this.entity = new OnuTaggedUserPortLabel(PortLabel.Default);
			SetToGetMessage();
		}

		#region FiltersManagementBase Members

		public override void SetToGetMessage()
		{
			this.msgType = MessageTypes.Get;
			this.msgId = (ushort)MessageIds.GetOnuFilter; //see msg doc
		}

		public override void SetToSetMessage()
        {
			this.msgType = MessageTypes.Set;
			this.msgId = (ushort)MessageIds.SetOnuFilter; //see msg doc
		}

		public override void SetToDeleteMessage()
		{
			this.msgType = MessageTypes.Delete;
			this.msgId = (ushort)MessageIds.DeleteOnuFilter; //see msg doc
		}

		#endregion

        #region IPortLabel Members

        /// <summary>
        /// The getter casts entity, so it throws if entity was replaced with a different label
        /// type.
        /// </summary>
        public PortLabel MyPortLabel
        {
            get
            {
                return ((OnuTaggedUserPortLabel)entity).portLbl;
            }
            set
            {
                // Replaces the whole label object rather than changing the existing one.
                entity = new OnuTaggedUserPortLabel(value);
            }
        }

        #endregion
    }
}
