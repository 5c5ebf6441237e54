/*
 * Declares a message with one port field, set to PortLabel.Default unless changed; SetToGetMessage
 * must be called to stamp its type and ID before it is sent.
 */
using OltMessages;
using MeldeRo;
using AutoPacker;
using Utilities;
using Constants;

namespace VelvaLin
{
	public class TelbezoClassificationClear : AutoPackMessage, IGetMessage
	{
        public TelbezoClassificationClear()
        {
        }

        [MessageField(PackFlags.Both)]
        public OltCommunicationLib.PortLabel onuPort = OltCommunicationLib.PortLabel.Default;

        public void SetToGetMessage()
        {
            // The type is given as a raw numeric value together with the clear classification ID.
            base.SetType((MessageTypes)0x410, MessageIds.HxTelbezoCmdClearClassificaiton);
        }

	}
}
