/*
 * Packs and unpacks one message in two forms: id 166 reads the layer 3 switching settings and id
 * 167 writes them. Pack sends an empty payload for 166. For 167 it writes every setting big-endian
 * in fixed order, ending with a reserved 32-bit word. Unpack reads that same order only for 166
 * and ignores the payload for 167. SetToGetMessage or SetToSetMessage must choose the id first,
 * because any other id makes both directions throw.
 */
using System;
using System.IO;
using Utilities;

namespace OltMessages
{
	public class ManageLayer3Switching : Message, IGetMessage, ISetMessage
	{
		/// <summary>
		/// Layer3ModeBits
		/// </summary>
		public SharedLayer3Modes Layer3ModeBits = SharedLayer3Modes.Off;

		/// <summary>
		/// Maximum number of learned IP addresses.
		/// </summary>
		public UInt16 MaximumLearnedIpAddresses = 0;
		/// <summary>
		/// DHCP Timer Interval
		/// </summary>
		public UInt16 DhcpTimerInterval = 0;
		/// <summary>
		/// DHCP Response Timer Ticks
		/// </summary>
		public UInt16 DhcpResponseTimerTicks = 0;
		/// <summary>
		/// ARP Retry Ticks
		/// </summary>
		public UInt16 ArpRetryTicks = 0;
		/// <summary>
		/// DHCP Relay Agent Source Ip Address
		/// </summary>
		public IpAddress DhcpRelayAgentIpSourceAddress;

		/// <summary>
		/// Fills a settings bundle ready for a set: 0x0FFF is 4095 learned addresses, mode 0 and
		/// lease time 0. The message id is still left for SetToSetMessage.
		/// </summary>
		public static ManageLayer3Switching GetDefaultManageLayer3SwitchingMessage(IpAddress RelayAgentIp)
		{
			return new ManageLayer3Switching()
			{
				MaximumLearnedIpAddresses = (UInt16) 0x0FFF,
				Layer3Mode = 0,
				ArpRetryTicks = 0x0003,
				DhcpResponseTimerTicks = 0x0003,
				DhcpTimerInterval = 0x000A,					
				MaximumDhcpLeaseTime = 0x00000000,
				DhcpRelayAgentIpSourceAddress = RelayAgentIp,
			};
		}


		/// <summary>
		/// Maximum number of DHCP lease time for a learned Client session.
		/// </summary>
		public UInt32 MaximumDhcpLeaseTime = 0;

		/// <summary>
		/// Fills the trailing 32 bits of the set payload and absorbs them on a get.
		/// </summary>
		UInt32 Reserved = 0;

		/// <summary>
		/// Exposes the mode bits as their raw 16-bit value, which is what Pack writes and Unpack
		/// reads.
		/// </summary>
		public UInt16 Layer3Mode
		{
			get
			{
				return (UInt16)this.Layer3ModeBits;
			}
			set
			{
				this.Layer3ModeBits = (SharedLayer3Modes)value;
			}
		}


		#region ISetMessage Members

		public void SetToSetMessage()
		{
			this.msgId = 167;
		}

		#endregion

		#region IGetMessage Members

		public void SetToGetMessage()
		{
			this.msgId = 166;
		}

		#endregion

		public override byte[] Pack(UInt16 corrTag)
		{
			this.corrTag = corrTag;
			MemoryStream ms = new MemoryStream();
			BigEndianBinaryWriter bbw = new BigEndianBinaryWriter(ms);
			if (this.msgId == 166)
			{
			}
			else if (this.msgId == 167)
			{
				bbw.Write(this.Layer3Mode);
				bbw.Write(this.MaximumLearnedIpAddresses);
				bbw.Write(this.DhcpTimerInterval);
				bbw.Write(this.DhcpResponseTimerTicks);
				bbw.Write(this.ArpRetryTicks);
				// Writes the address through its Address member, and Unpack restores it by casting
				// the raw 32-bit value it reads.
				bbw.Write(this.DhcpRelayAgentIpSourceAddress.Address);
				bbw.Write(this.MaximumDhcpLeaseTime);
				bbw.Write(this.Reserved);
			}
			else
				throw new Exception("Cannot pack type " + this.msgId + " in manage layer 3 switching message.");

			return base.Pack(corrTag, ms.ToArray());
		}

		public override void Unpack(byte[] data)
		{

			BinaryReader br;
			base.Unpack(data, out br);
			if (this.msgId == 166)
			{
				this.Layer3Mode = br.ReadUInt16();
				this.MaximumLearnedIpAddresses = br.ReadUInt16();
				this.DhcpTimerInterval = br.ReadUInt16();
				this.DhcpResponseTimerTicks = br.ReadUInt16();
				this.ArpRetryTicks = br.ReadUInt16();
				this.DhcpRelayAgentIpSourceAddress = (IpAddress)br.ReadUInt32();
				this.MaximumDhcpLeaseTime = br.ReadUInt32();
				this.Reserved = br.ReadUInt32();
			}
			else if (this.msgId == 167)
			{
				//do nothing
			}
			else
				throw new Exception("Cannot unpack type " + this.msgId + " in manage layer 3 switching message.");

		}

	}
}
