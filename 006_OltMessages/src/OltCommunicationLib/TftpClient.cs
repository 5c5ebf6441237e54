/*
 * Produces the client side of a TFTP write one frame at a time, with no socket of its own.
 * GetFrame returns a write request, then 512-byte data blocks, then an empty array. ResponseFrame
 * checks that each reply is an ACK for the block just produced. The caller must alternate GetFrame
 * and ResponseFrame. State, block number and file position live in the instance, SetFile resets
 * the state, and BlockChange fires on each GetFrame call.
 */
using System;
using System.Text;
using System.IO;
using Utilities;

namespace OltCommunicationLib
{
	public class TftpClient
	{
		public event EventHandler BlockChange;

		private string destName;
		private enum TftpPacketTypes : byte
		{
			ReadRequest = 0x01,
			WriteRequest,
			Data,
			Acknowledgment,
			Error,
		}

		private enum States
		{
			Beginning,
			StartTransfer,
			Transferring,
			DoneWithTransfer,
			Done,
		}

		States currentState;

		byte[] fileBytes = new byte[0];
		ushort ackNumber = 0;

		int filePosition = 0;

		public TftpClient()
		{
		}

		public void SetFile(byte[] fileBytes, string destName)
		{
			this.fileBytes = fileBytes;
			currentState = States.Beginning;
			this.destName = destName;
		}

		public void SetFile(FileInfo f, string destName)
		{
			FileStream fs = f.OpenRead();
			fileBytes = new byte[fs.Length];
			fs.Read(fileBytes, 0, fileBytes.Length);
			fs.Close();
			currentState = States.Beginning;
			this.destName = destName;
		}

		public int CurrentBlock
		{
			get
			{
				return ackNumber;
			}
		}

		public int NumBlocks
		{
			get
			{
				// Rounds the byte count up to whole 512-byte blocks and adds one; e.g. 1000 bytes
				// gives (1000+511)/512 + 1 = 3.
				return ((fileBytes.Length + 511) / 512) + 1;
			}
		}


		public byte[] GetFrame()
		{

			MemoryStream ms = new MemoryStream();
			BigEndianBinaryWriter bbw = new BigEndianBinaryWriter(ms);

			switch (currentState)
			{
				case States.Beginning:
					if (BlockChange != null)
						BlockChange(this, null);
					//Make WRQ

					bbw.Write((ushort)TftpPacketTypes.WriteRequest);
					bbw.Write(Encoding.ASCII.GetBytes(destName + "\0octet\0"));
					currentState = States.Transferring;
					// Numbering restarts at zero so the reply to the write request is checked as
					// an ACK for block 0.
					ackNumber = 0;
					filePosition = 0;
					return ms.ToArray();
					
				case States.Transferring:
					if (BlockChange != null)
						BlockChange(this, null);
					ackNumber++;
					bbw.Write((ushort)TftpPacketTypes.Data);
					bbw.Write(ackNumber);
					// Only a block shorter than 512 bytes ends the transfer, as TFTP requires.
					// With a 1024-byte file, blocks 1 and 2 carry 512 bytes each and block 3
					// carries none.
					if (this.filePosition + 512 > fileBytes.Length)
					{
						bbw.Write(fileBytes, this.filePosition, fileBytes.Length - this.filePosition);
						currentState = States.DoneWithTransfer;
					}
					else
					{
						bbw.Write(fileBytes, this.filePosition, 512);
						this.filePosition += 512;
					}
					return ms.ToArray();
					
				case States.DoneWithTransfer:
					if (BlockChange != null)
						BlockChange(this, null);
					return new byte[0];
			}

			throw new Exception("Unexpected case");
		}

		public bool ResponseFrame(byte[] tftpFrame)
		{
			MemoryStream ms = new MemoryStream(tftpFrame);
			BigEndianBinaryReader bbr = new BigEndianBinaryReader(ms);

			if (((ushort)TftpPacketTypes.Acknowledgment) != bbr.ReadUInt16())
				throw new Exception("Expected ACK message");

			if (this.ackNumber != bbr.ReadUInt16())
				throw new Exception("Expected ACK for block " + this.ackNumber);
			return true;
		}
	}
}
