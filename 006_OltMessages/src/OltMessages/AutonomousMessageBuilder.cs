/*
 * Turns a raw autonomous message buffer into a typed message object. It first reads only the
 * header through Message.UnpackHeader to learn the message ID, then creates the class mapped to
 * that ID and has it unpack the whole buffer itself. Every other value from the header is read but
 * thrown away. An ID with no mapping falls through to UnknownAutonomousMessage, so each branch
 * returns a new unpacked object unless Unpack itself throws.
 */
using AutoPacker;
using VelvaLin;
using Utilities;
using Constants;

namespace OltMessages
{
	public class AutonomousMessageBuilder
	{
		//returns the autonomous message class corresponding to the autonomous message ID, or an UnknownAutonomousMessage if the messageId is not a known autonomous message id
        public static OltMessages.Message GetAutonomous(byte[] messageBytes)
        {

			// These out variables exist only to satisfy the signature of UnpackHeader; messageId
			// is the only one read afterwards.
			MessageIds messageId;
			ushort length, crc;
			OltMessages.ReturnCodes returnCode;
			ushort transId;
			byte maxTries;
            OltCommunicationLib.MessageVersion msgVersion;

			// The header is parsed here only to choose a class; the chosen class parses the same
			// bytes again from the start, header included.
			OltMessages.Message.UnpackHeader(messageBytes, out messageId, out length, out crc, out returnCode, out maxTries, out msgVersion, out transId);

			switch (messageId)
			{
				case MessageIds.AlarmReport:
                    
					OltMessages.AutonomousAlarmMessage am = new AutonomousAlarmMessage();
					am.Unpack(messageBytes);
					return am;
				case MessageIds.LinkDiscovery:
					OltMessages.AutonomousLinkDiscoveredMessage ldm = new AutonomousLinkDiscoveredMessage();
					ldm.Unpack(messageBytes);
					return ldm;
				// The ID named AutonomousMessageStart is decoded as a Tk3721ReadyMessage, not as a
				// generic start message.
				case MessageIds.AutonomousMessageStart:
                    OltMessages.Tk3721ReadyMessage tk3721ReadyMessage = new Tk3721ReadyMessage();
					tk3721ReadyMessage.Unpack(messageBytes);
					return tk3721ReadyMessage;
				case MessageIds.EAPFrame:
                    OltMessages.AutonomousEapFrame eapFrame = new AutonomousEapFrame();
					eapFrame.Unpack(messageBytes);
					return eapFrame;
				case MessageIds.OltGPIOChangeAlert:
                    OltMessages.AutonomousGpioChangeAlert gpioChangeAlert = new AutonomousGpioChangeAlert();
					gpioChangeAlert.Unpack(messageBytes);
					return gpioChangeAlert;
				case MessageIds.EthernetFrameAuto:
                    OltMessages.AutonomousEthernetFrame ethernetFrame = new AutonomousEthernetFrame();
					ethernetFrame.Unpack(messageBytes);
					return ethernetFrame;
				case MessageIds.L3DynamicBind:
					OltMessages.AutonomousL3Bind l3Bind = new AutonomousL3Bind();
					l3Bind.Unpack(messageBytes);
					return l3Bind;
				case MessageIds.L3DynamicUnbind:
					OltMessages.AutonomousL3Unbind l3Unbind = new AutonomousL3Unbind();
					l3Unbind.Unpack(messageBytes);
					return l3Unbind;
				// The ID named AutonomousMultiStart is decoded as an IGMP frame notification.
				case MessageIds.AutonomousMultiStart:
					OltMessages.AutonomousIgmpFrameNotification igmpNotification = new AutonomousIgmpFrameNotification();
					igmpNotification.Unpack(messageBytes);
					return igmpNotification;
				case MessageIds.HxAutoOamDebugFrame:
					OltMessages.AutonomousHostOamDebugNotify oamNotification = new AutonomousHostOamDebugNotify();
					oamNotification.Unpack(messageBytes);
					return oamNotification;
				case MessageIds.HxAutoUnallowedLinkRegisterAttempt:
					OltMessages.AutonomousUnallowedOnuRegAttempt unallowedOnuAlert = new AutonomousUnallowedOnuRegAttempt();
					unallowedOnuAlert.Unpack(messageBytes);
					return unallowedOnuAlert;
				case MessageIds.HxAutoCapturedFrameForHost:
					OltMessages.AutonomousHostFrameNotification frameNotification = new AutonomousHostFrameNotification();
					frameNotification.Unpack(messageBytes);
					return frameNotification;
				case MessageIds.HxAutoPppoeBind:
                    OltMessages.AutonomousPPPoEBind pppoeBind = new AutonomousPPPoEBind();
					pppoeBind.Unpack(messageBytes);
					return pppoeBind;
				case MessageIds.HxAutoPppoeUnbind:
                    OltMessages.AutonomousPPPoEUnbind pppoeUnbind = new AutonomousPPPoEUnbind();
					pppoeUnbind.Unpack(messageBytes);
					return pppoeUnbind;
				// Any ID not listed above still yields an object the caller can inspect, instead
				// of an exception or null.
				default:
					UnknownAutonomousMessage um = new UnknownAutonomousMessage();
					um.Unpack(messageBytes);
					return um;
			}
        }

    }
}
