/*
 * Maps the OLT's PPPoE parameters one to one onto a single message type. Apply copies every field
 * into a new message and sends it as a set. Revert sends an empty message as a get and copies the
 * returned fields back. The template's own mode flags are converted to the message's mode type by
 * their numeric value, so the two sets of bit values must stay in step.
 */
using System;

using VelvaLin.Pppoe;

namespace PcHostGui.Templates.OLT_Templates
{
	[OltSettings(OltProductIds.All)]
	public class OltPppoeParamsTemplate : OltSettingsTemplate
	{
		/// <summary>
		/// These are combinable bits; for example, snooping enabled plus a PADT to the client on
		/// timeout is 1 | 4 = 5.
		/// </summary>
		[Flags]
		public enum PppoeParamsMode : ushort
		{
			None= 0,
			SnoopingEnable= 1,
			SendPadtToServerOnTimeout= 2,
			SendPadtToClientOnTimeout = 4
		}


		[AutoSave]
		public PppoeParamsMode ModeBits= PppoeParamsMode.None;
		[AutoSave]
		public ushort MaxNumLearnedMacs= 0;
		[AutoSave]
		public ushort MinGuaranteedClientMacs= 0;
		/// <summary>
		/// The counts and timers start at 1 rather than 0, while the MAC limits and the session
		/// timeout start at 0.
		/// </summary>
		[AutoSave]
		public ushort MaxSessionsPerClient= 1;
		[AutoSave]
		public ushort TimerInterval= 1;
		[AutoSave]
		public ushort RespTimerTicks= 1;
		[AutoSave]
		public uint SessionTimeout= 0;

		public OltPppoeParamsTemplate(OltTemplate pParent)
			: base("PPPoE Params", pParent)
		{
		}

		protected override bool ApplySingleInner()
		{
			TkOltPppoeParams pMessage= new TkOltPppoeParams();
			pMessage.mode= (VelvaLin.Pppoe.TkOltPppoeMode)this.ModeBits;
			pMessage.maxLearnedMacs= this.MaxNumLearnedMacs;
			pMessage.minGuaranteedMacs= this.MinGuaranteedClientMacs;
			pMessage.maxSessionsPerClient= this.MaxSessionsPerClient;
			pMessage.timerInterval= this.TimerInterval;
			pMessage.respTimerTicks= this.RespTimerTicks;
			pMessage.sessionTimeout= this.SessionTimeout;

			return Comm.SendSet(pMessage) == MessageResult.OK;
		}

		protected override bool RevertSingleInner()
		{
			TkOltPppoeParams pMessage= new TkOltPppoeParams();

			if(Comm.SendGet(pMessage) != MessageResult.OK)
			{
				return false;
			}
			else
			{
				// Every field is overwritten only after a successful get; on failure the template
				// keeps all of its previous values.
				this.ModeBits= (PppoeParamsMode)pMessage.mode;
				this.MaxNumLearnedMacs= pMessage.maxLearnedMacs;
				this.MinGuaranteedClientMacs= pMessage.minGuaranteedMacs;
				this.MaxSessionsPerClient= pMessage.maxSessionsPerClient;
				this.TimerInterval= pMessage.timerInterval;
				this.RespTimerTicks= pMessage.respTimerTicks;
				this.SessionTimeout= pMessage.sessionTimeout;

				return true;
			}
		}
	}
}
