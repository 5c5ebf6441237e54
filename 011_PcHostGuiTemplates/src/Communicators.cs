/*
 * Provides the connections that carry messages to an OLT. TemplateConnection checks that Info is
 * set and then hands the work to ConnectInner. Its Send helpers all end in the SendMessage
 * overloads, and the base versions of those throw ApplicationException, so a connection can send
 * only if its subclass overrides them. TkOltConnection claims a free slot in a static table and
 * uses the slot number to fetch an OltMessaging object from OltCommAccessPoint. It copies the
 * endpoints from Info, connects, and then hooks the object's events. SendMessage turns the
 * exceptions it catches into MessageResult values and records the receive time whenever the device
 * answered. The required order is to set Info, call Connect, and then send; Disconnect or Dispose
 * gives the slot back.
 */
using System;
using OltCommunicationLib;
using OltMessages;
using VelvaLin;
using AutoPacker;
using Utilities;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Templates
{

	public abstract partial class TemplateConnection : IDisposable
	{
		#region Members
		/// <summary>
		/// Holds the endpoint settings; Connect refuses to run while this is null.
		/// </summary>
		ConnectionInfo info = null;
		#endregion

		#region Events
		/// <summary>
		/// Backing delegate for AutonomousMessageSeen; add and remove lock on this, so subscribers
		/// added at the same time from different threads do not lose each other's handlers.
		/// </summary>
		OltMessaging.TkAutoMessageHandler _AutonomousMessageSeenDel;
		/// <summary>
		/// Threadsafe.
		/// </summary>
		public event OltMessaging.TkAutoMessageHandler AutonomousMessageSeen
		{
			add { lock(this) { this._AutonomousMessageSeenDel += value; } }
			remove { lock(this) { this._AutonomousMessageSeenDel -= value; } }
		}
		#endregion

		#region Constructor / Destructor
		protected TemplateConnection()
		{
		}

		/// <summary>
		/// The base class disconnects only when Connected reports true.
		/// </summary>
		public virtual void Dispose()
		{
			if(Connected)
				Disconnect();
		}
		#endregion

		#region Properties
		public ConnectionInfo Info
		{
			get { return this.info; }
			set { this.info = value; }
		}

		public abstract bool Connected { get; }

		public abstract DateTime LastReceiveTime { get; }

		/// <summary>
		/// True if don't want to accept response for request that timed out.
		/// 
		/// Only has be implmented if this Connection class needs to do something about it (TkOltConnection for example)
		/// </summary>
		public abstract bool ResponsesBlocked { get; set; }
		#endregion

		#region Connect/Disconnect

		/// <summary>
		/// Precondition: Info must be non-null; the subclass does the actual connecting in
		/// ConnectInner.
		/// </summary>
		public void Connect()
		{
			if(this.Info == null)
				throw new InvalidOperationException("Info must be set to non-null");

			ConnectInner();
		}

		protected abstract void ConnectInner();
		
		public abstract void Disconnect();
		#endregion

		/// <summary>
		/// Eventually this should be the only way to send/receive information.
		/// </summary>
		/// <param name="msgType">The type of message to send.</param>
		/// <param name="msg">The details of that message</param>
		/// <returns>The result of sending the message</returns>
		public virtual MessageResult SendMessage(MessageTypes msgType, VelvaLin.TkMessage msg) { throw new ApplicationException(string.Format("TemplateConnection of type {0} cannot send VelvaLin!", this.GetType().Name)); }

		/// <summary>
		/// Each helper fixes the message type and calls the two-argument SendMessage, so overriding
		/// that one overload makes all five work.
		/// </summary>
		public MessageResult SendGet(VelvaLin.TkMessage msg) { return SendMessage(MessageTypes.GetMessage, msg); }
		public MessageResult SendSet(VelvaLin.TkMessage msg) { return SendMessage(MessageTypes.SetMessage, msg); }
		public MessageResult SendAct(VelvaLin.TkMessage msg) { return SendMessage(MessageTypes.ActMessage, msg); }
		public MessageResult SendAdd(VelvaLin.TkMessage msg) { return SendMessage(MessageTypes.AddMessage, msg); }
		public MessageResult SendDelete(VelvaLin.TkMessage msg) { return SendMessage(MessageTypes.DeleteMessage, msg); }
		public virtual MessageResult SendMessage(MessageTypes msgType, VelvaLin.TkMessage msg, int timeToWait) { throw new ApplicationException(string.Format("TemplateConnection of type {0} cannot send VelvaLin!", this.GetType().Name)); }

		/// <summary>
		/// These raw-level operations also throw unless a subclass overrides them.
		/// </summary>
		public virtual void SpoofMessage(byte[] pMessage) { throw new ApplicationException(string.Format("TemplateConnection of type {0} cannot spoof messages!", this.GetType().Name)); }
		public virtual void SendRaw(byte[] rawMessage) { throw new ApplicationException(string.Format("TemplateConnection of type {0} cannot send raw messages!", this.GetType().Name)); }
		public virtual void SendEapFrame(MacAddress pLinkMac, byte[] pFrame) { throw new ApplicationException(string.Format("TemplateConnection of type {0} cannot send EAP frames!", this.GetType().Name)); }

		#region Autonomous message event handling
		protected void OnAutonomousMessageSeen(VelvaLin.TkAutonomousMessage msg)
		{
			// With no subscribers the delegate is null and the message is dropped.
			if(this._AutonomousMessageSeenDel != null)
				this._AutonomousMessageSeenDel(msg);
		}
		#endregion
	}

	/// <summary>
	/// Class to handle simple ethernet connections to an OLT.
	/// </summary>
	public class TkOltConnection : TemplateConnection
	{
		#region Connection manager stuff
		/// <summary>
		/// The static table is shared by every instance; a null entry is a free slot, and the index
		/// is the connection number passed to OltCommAccessPoint. At most 100 connections can be
		/// open at once.
		/// </summary>
		private const ushort MaxConnections = 100;
		private static TkOltConnection[] allConns = new TkOltConnection[MaxConnections];
		#endregion

		#region Members
		/// <summary>
		/// Null while no slot is held; Comm then returns null, so Connected is false and Disconnect
		/// does nothing.
		/// </summary>
		ushort? connNumber = null;

		/// <summary>
		/// Stays MinValue until the first reply or autonomous message arrives.
		/// </summary>
		private DateTime lastReceiveTime = DateTime.MinValue;

		private bool responsesBlocked = false;
		#endregion

		#region Properties
		public OltMessaging Comm
		{
			// Looked up from the access point by slot number on every read, not cached.
			get { return connNumber == null ? null : OltCommAccessPoint.GetOltConnection(connNumber.Value); }
		}

		public override bool Connected
		{
			get { return Comm != null && Comm.Connected; }
		}

		public override DateTime LastReceiveTime
		{
			get { return this.lastReceiveTime; }
		}

		public override bool ResponsesBlocked
		{
			// Reads false while disconnected, whatever value was last stored.
			get { return Connected && this.responsesBlocked; }
			set { this.responsesBlocked = value; }
		}
		#endregion

		#region Constructor
		public TkOltConnection()
		{
		}

		public override void Dispose()
		{
			// Disconnect releases the slot even if the link already dropped, and does nothing
			// once the slot is freed.
			Disconnect();
		}
		#endregion

		#region Connect/Disconnect
		protected override void ConnectInner()
		{
			// Cleared first, so if the search finds no free slot the null check below throws.
			this.connNumber = null;

			//Find a free connection
			for(ushort u = 0; u < MaxConnections; u++)
				if(allConns[u] == null)
				{
					//Take this one
					allConns[u] = this;
					// Comm is looked up by connNumber, so this must be set before the endpoint
					// assignments that go through Comm.
					this.connNumber = u;

					//Assign it the IP stuff
					this.Comm.HostIpAddress = Info.HostIp.ToString();
					this.Comm.HostPort = Info.HostPort;
					this.Comm.OltIpAddress = Info.OltIp.ToString();
					this.Comm.OltPort = Info.OltPort;

					break;
				}

			//If there are no free connections
			if(this.connNumber == null)
				throw new ApplicationException("Too many active connections!");

			try
			{
				// The shared messaging object may already be connected, in which case Connect is
				// not called again.
				if(!this.Comm.Connected)
					this.Comm.Connect();
			}
			catch
			{
				// On failure the slot is given back before rethrowing, so a failed Connect does
				// not use up one of the 100 entries.
				allConns[this.connNumber.Value] = null;
				this.connNumber = null;
				throw;
			}

			// Handlers are hooked only after a successful connect; Disconnect removes these same
			// four.
			this.Comm.TkAutonomousMessageSeen += new OltMessaging.TkAutoMessageHandler(Comm_TkAutonomousMessageSeen);
			this.Comm.AutonomousFailedParse += this.OnAutonomousFailedParse;
			this.Comm.RxRaw += this.OnBytesReceivedRaw;
			this.Comm.TxRaw += this.OnBytesTransmittedRaw;
		}

		public override void Disconnect()
		{
			// A null Comm means no slot is held, so calling Disconnect again, or through Dispose,
			// is harmless.
			if(this.Comm != null)
			{
				if(Comm.Connected)
					Comm.Disconnect();

				// Removing with a freshly built delegate works because delegates compare equal by
				// target and method.
				this.Comm.TkAutonomousMessageSeen -= new OltMessaging.TkAutoMessageHandler(Comm_TkAutonomousMessageSeen);
				this.Comm.AutonomousFailedParse -= this.OnAutonomousFailedParse;
				this.Comm.RxRaw -= this.OnBytesReceivedRaw;
				this.Comm.TxRaw -= this.OnBytesTransmittedRaw;

				//Free this connection
				allConns[this.connNumber.Value] = null;
				this.connNumber = null;
			}
		}
		#endregion

		public override MessageResult SendMessage(MessageTypes msgType, VelvaLin.TkMessage msg)
		{
			// Uses a wait time derived from the driver's response-timeout setting.
			return SendMessage(msgType, msg,
				OltMessaging.DriverSettings.responseTimeoutMs * 1000);
		}
		/// <summary>
		/// Maps each outcome to a result. For example, a BadReturnCodeException carrying
		/// CommandNotSupported becomes NotSupported and still updates the receive time.
		/// </summary>
		public override MessageResult SendMessage(MessageTypes msgType, VelvaLin.TkMessage msg, int timeToWait)
		{
			try
			{
				this.SendMessageRaw(msgType, msg, timeToWait);
			}
			catch(BadReturnCodeException brce)
			{
				// The device did answer, even with an error code, so it counts as a receive.
				OnMessageReceived();

				if(brce.returnCode == OltMessages.ReturnCodes.CommandNotSupported)
					return MessageResult.NotSupported;

				if(brce.returnCode == OltMessages.ReturnCodes.IdUnknown)
					return MessageResult.UnknownDevice;

				return MessageResult.ReturnedError;
			}
			catch(NoOltResponseException)
			{
				// Nothing arrived, so the receive time is left unchanged.
				return MessageResult.Timeout;
			}
			catch(BadReturnLengthException)
			{
				// Malformed or unexpected replies still prove the link is alive, so each
				// format-error case stamps the time.
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch(CannotPackUnpackException)
			{
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch(InvalidMessageHeaderRecievedException)
			{
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch(MessageFormatException)
			{
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch(NotAutonomousMessageWhenExpectingAutonomousMessageException)
			{
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch(UnexpecetedAutonomousMessageException)
			{
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch(UnexpectedNonAutonomousMessageException)
			{
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch(CouldNotUnpackException)
			{
				OnMessageReceived();
				return MessageResult.FormatError;
			}
			catch
			{
				// Any other exception becomes InternalError without touching the receive time.
				return MessageResult.InternalError;
			}

			OnMessageReceived();
			return MessageResult.OK;
		}

		private void SendMessageRaw(MessageTypes msgType, VelvaLin.TkMessage msg, int timeToWait)
		{
			this.Comm.SendTkMessage(msgType, msg, timeToWait);
		}

		public override void SpoofMessage(byte[] pMessage)
		{
			Comm.SpoofMessageReceive(pMessage);
		}

		public override void SendRaw(byte[] rawMessage)
		{
			this.Comm.SendRaw(rawMessage);
		}

		public override void SendEapFrame(MacAddress pLinkMac, byte[] pFrame)
		{
			// Wraps the frame bytes in a transmit-EAP message addressed to the link's MAC and
			// sends it as an Act message.
			VelvaLin.Security.TkOltTransmitEapFrame frame = new VelvaLin.Security.TkOltTransmitEapFrame();
			frame.link = new VelvaLin.TkLogLink(pLinkMac);
			frame.toSend.AddRange(pFrame);
			SendAct(frame);
		}

		#region Event handling
		private void Comm_TkAutonomousMessageSeen(VelvaLin.TkAutonomousMessage msg)
		{
			// Stamps the receive time before forwarding the message to this connection's
			// subscribers.
			OnMessageReceived();
			this.OnAutonomousMessageSeen(msg);
		}

		private void OnMessageReceived()
		{
			// Uses the local clock, so the value is host time, not device time.
			this.lastReceiveTime = DateTime.Now;
		}
		#endregion
	}
}
