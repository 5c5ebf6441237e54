/*
 * Defines OLT GPIO messages. GetOltGpioPurpose reads a list of pin states. SetOltGpioPurpose
 * writes one OltGpioPinState. ManageOltGpioState reads or writes the state byte of the GPIO chosen
 * by its purpose label. OltGpioPinState is the packed record these messages share.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
    /// <summary>
    /// Gets/sets biderectional GPIO state for ports described in BSP as "GpioGetSetTable"
    /// </summary>

    public class OltGpioPinState : PackedClass
    {
        public OltGpioPurposeType purpose;
        public byte pin;
        public byte actLow;
        public byte level;
      
 
    }
    public class GetOltGpioPurpose : AutoPackMessage,  IGetMessage
    {
        
    #region IGetMessage Members

		public void SetToGetMessage()
		{
            SetType(MessageTypes.GetMessage, MessageIds.HxCmdGetOltGpioPurpose );
		}
		
		#endregion
        /// <summary>
        /// Starts empty; the packer keeps adding records while reply data remains.
        /// </summary>
        [MessageField(PackAttributes.HostOrderMessageField | PackAttributes.ContinueIfDataLeft)]
        public OltGpioPinState[] current = new OltGpioPinState[0];

        public GetOltGpioPurpose() : base()
        {
        }

    }
    public class SetOltGpioPurpose : AutoPackMessage, ISetMessage
    {
       /// <summary>
       /// Created up front, so callers fill its fields in place before sending.
       /// </summary>
       [MessageField(PackAttributes.HostOrderMessageField)]
       public OltGpioPinState toSet = new OltGpioPinState();

    #region ISetMessage Members

		public void SetToSetMessage()
		{
			SetType(MessageTypes.SetMessage, MessageIds.HxCmdSetOltGpioPurpose );
		}
		
		#endregion
    }

    /// <summary>
    /// Applies only to GpioGetSetTable ports
    /// </summary>
    public class ManageOltGpioState : AutoPackMessage, ISetMessage, IGetMessage
    {
        
        /// <summary>
        /// Packed as the label, so the purpose selects which GPIO is read or written.
        /// </summary>
        [MessageField(PackAttributes.LabelMessageField)]
        public OltGpioPurposeType purpose;
    
        [MessageField(PackAttributes.HostOrderMessageField)]
        public byte state;




    #region ISetMessage Members

		public void SetToSetMessage()
		{
			 SetType(MessageTypes.SetMessage, MessageIds.HxCmdSetOltGpioState);
		}
		
		#endregion

    #region IGetMessage Members

		public void SetToGetMessage()
		{
 			 SetType(MessageTypes.GetMessage, MessageIds.HxCmdGetOltGpioState);
		}
		
		#endregion
    }
}
