using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin.Rstp
{
	/// <summary>
	/// OLT RSTP port configuration message
	/// </summary>
	[TkMessageClassifier(240, MessageTypes.AckResponse)]
	[TkMessageClassifier(241, (MessageTypes)260)]
	[Comment("OLT port RSTP pass-through configuration")]
	public class TkOltPortRstpConfig : TkMessage
	{
        /// <summary>
        /// Target OLT port
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Target OLT port")]
		public TkOltPortLabel target;

        /// <summary>
        /// RSTP port parameters
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("RSTP configuration parameters")]
        public Orphan.TkPassThroughParams param;
	}
}
