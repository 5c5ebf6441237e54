/*
 * Drives a TFTP write of a firmware image through firmware-upgrade messages. Each frame from a
 * TftpClient is placed in the message's tftpBytes and sent through the sendMessage event. Whatever
 * tftpBytes holds after that send is then handed back to the client as the acknowledgment. A
 * sendMessage handler must be attached before Upgrade is called. Only the parameterless Upgrade
 * relays block progress through BlockChanged.
 */
using System;
using System.IO;
using OltMessages;
using Utilities;

namespace OltCommunicationLib
{


	public class FirmwareUpgrader
	{
		public delegate void BlockChangeDelegate(int cur, int of);

		public event MessageSender sendMessage;


		public event BlockChangeDelegate BlockChanged;

		protected Message SendMsg(Message m)
		{
			if (sendMessage == null)
				throw new Exception("Requires message sender");

			return sendMessage(m);
		}

		FileInfo file;

		string targetFile;

		FirmwareUpgradeMessage firmMsg;

		public FirmwareUpgrader(string targetFile, MacAddress onuMac)
		{
			this.file = null;
			this.targetFile = targetFile;
			this.firmMsg = new FirmwareUpgradeMessage(onuMac);
		}

		public FirmwareUpgrader(FileInfo file, string targetFile)
		{
			this.file = file;
			this.targetFile = targetFile;
			this.firmMsg = new FirmwareUpgradeMessage();
		}

		public FirmwareUpgrader(FileInfo file, string targetFile, MacAddress onuMac)
		{
			this.firmMsg = new FirmwareUpgradeMessage(onuMac);
			this.file = file;
			this.targetFile = targetFile;
		}

		public void Upgrade(byte[] byBytes)
		{
			TftpClient cli = new TftpClient();
			cli.SetFile(byBytes, targetFile);
			byte[] b;
			// An empty frame from the client ends the loop, and the client gives one only after
			// the final data block has been sent and acknowledged.
			while ((b = cli.GetFrame()).Length != 0)
			{
				this.firmMsg.tftpBytes = b;
				SendMsg(firmMsg);
				cli.ResponseFrame(firmMsg.tftpBytes);
			}
		}

		public void Upgrade()
		{
			TftpClient cli = new TftpClient();
			cli.BlockChange += new EventHandler(cli_BlockChange);
			cli.SetFile(file, targetFile);
			byte[] b;
			while ((b = cli.GetFrame()).Length != 0)
			{
				this.firmMsg.tftpBytes = b;
				SendMsg(firmMsg);
				cli.ResponseFrame(firmMsg.tftpBytes);
			}
			cli.BlockChange -= new EventHandler(cli_BlockChange);
		}

		void cli_BlockChange(object sender, EventArgs e)
		{
			TftpClient cli = (TftpClient)sender;
			if (BlockChanged != null)
				BlockChanged(cli.CurrentBlock, cli.NumBlocks);
		}

	}


}
