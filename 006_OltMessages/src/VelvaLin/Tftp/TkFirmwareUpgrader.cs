/*
 * Pushes a firmware image to an OLT or one of its ONUs by stepping a TftpClient over the program's
 * message channel. Upgrade gives the client the image and target name, then wraps each outgoing
 * TFTP frame in an upgrade packet, sends it through SendMessage and feeds the packet's frame
 * contents back as the reply. BlockChanged relays the client's block progress. A SendMessage
 * subscriber must be attached before Upgrade runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OltCommunicationLib;
using AutoPacker;
using System.IO;
using Utilities;
namespace VelvaLin.Tftp {
	/// <summary>
	/// Class for facilitating the upgrading of firmware to an ONU via OLT's CES using TFTP
	/// </summary>
	public class TkFirmwareUpgrader {
		/// <summary>
		/// OLT and ONU packets are both sent with this one message type.
		/// </summary>
		private const MessageTypes UpgradeMessageType = (MessageTypes)0x6000;
		private String _targetFile;
		/// <summary>
		/// Null selects OLT packets; otherwise each frame goes in an ONU packet carrying this
		/// address.
		/// </summary>
		private TkMacAddr _onuMac;
		// Required so that the message handlers are initialized when used in a DLL or outside of AppMain
		public event VelvaLinender SendMessage;
		public event BlockChangeDelegate BlockChanged;
		public delegate void BlockChangeDelegate(int cur, int of);

		public TkFirmwareUpgrader(String targetFile, TkMacAddr onuMac) {
			_targetFile = targetFile;
			_onuMac = onuMac;
		}

		/// <summary>
		/// Passes a null ONU address, so Upgrade addresses the OLT itself.
		/// </summary>
		public TkFirmwareUpgrader(String targetFile) : this(targetFile, null) { }

		public void Upgrade(byte[] tkfBytes) {
			TftpClient cli = new TftpClient();
			cli.BlockChange += new EventHandler(Cli_BlockChange);
			cli.SetFile(tkfBytes, _targetFile);
			byte[] frame;
			// An empty frame from the client ends the loop.
			while((frame = cli.GetFrame()).Length != 0) {
				if(_onuMac == null) {
					TkOltUpgradePacket pkt = new TkOltUpgradePacket();
					pkt.tftpFrame.AddRange(frame);
					SendMsg(pkt, UpgradeMessageType);
					// Whatever the send leaves in the packet's tftpFrame list is handed back to
					// the client as its response.
					cli.ResponseFrame(pkt.tftpFrame.ToArray());
				} else {
					TkOnuUpgradePacket pkt = new TkOnuUpgradePacket();
					pkt.onuMac = _onuMac;
					pkt.tftpFrame.AddRange(frame);
					SendMsg(pkt, UpgradeMessageType);
					cli.ResponseFrame(pkt.tftpFrame.ToArray());
				}
			}
			cli.BlockChange -= new EventHandler(Cli_BlockChange);
		}

		/// <summary>
		/// Same loop as the byte-array overload; only the source given to SetFile differs.
		/// </summary>
		public void Upgrade(FileInfo tkfFile) {
			TftpClient cli = new TftpClient();
			cli.BlockChange += new EventHandler(Cli_BlockChange);
			cli.SetFile(tkfFile, _targetFile);
			byte[] frame;
			while((frame = cli.GetFrame()).Length != 0) {
				if(_onuMac == null) {
					TkOltUpgradePacket pkt = new TkOltUpgradePacket();
					pkt.tftpFrame.AddRange(frame);
					SendMsg(pkt, UpgradeMessageType);
					cli.ResponseFrame(pkt.tftpFrame.ToArray());
				} else {
					TkOnuUpgradePacket pkt = new TkOnuUpgradePacket();
					pkt.onuMac = _onuMac;
					pkt.tftpFrame.AddRange(frame);
					SendMsg(pkt, UpgradeMessageType);
					cli.ResponseFrame(pkt.tftpFrame.ToArray());
				}
			}
			cli.BlockChange -= new EventHandler(Cli_BlockChange);
		}
		
		// Required so that the message handlers are initialized when used in a DLL or outside of AppMain
		protected void SendMsg(TkMessage msg, MessageTypes msgType) {
			// With no subscriber this throws on the first frame.
			if(SendMessage == null) throw new Exception("Requires message sender");
			SendMessage(msg, msgType);
		}

		private void Cli_BlockChange(object sender, EventArgs e) {
			TftpClient cli = (TftpClient)sender;
			if(BlockChanged != null) BlockChanged(cli.CurrentBlock, cli.NumBlocks);
		}
	}
}
