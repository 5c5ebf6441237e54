using System;
using Utilities;

namespace OltCommunicationLib
{
    /// <summary>
    /// Contains instance data and methods for an eap frame. An
    /// Eap frame consists of a 4 byte leader:
    /// <br/> [ 0 ] byte: Code (start, response, success, failure)
    /// <br/> [ 1 ] byte: Identifier (for request-response match)
    /// <br/> [2-3] bytes: Length of data (limit of 64 KB)
    /// <br/>
    /// <p>
    /// Because data length is a number of bytes in the packet whose 
    /// data length is going to be the exact length of the data plus
    /// the number of leader bytes, 4.
    /// </p>
    /// </summary>
    public class EapFrame
    {
        /// <summary>
        /// The actual data to be sent or received, no leaders.
        /// </summary>
        private Byte[] dataBytes;

		/// <summary>
		/// EAP frame data (not including code, length, and identifier)
		/// </summary>
		protected Byte[] DataBytes
        {
            // Holds the payload only. The 4 header bytes are kept separately in headerBytes.
            get { return dataBytes; }
            set 
			{ 
				dataBytes = value;
				// Keeps the header length in step with the payload. It counts the payload plus the
				// 4 leader bytes, so a 10-byte payload gives 14. A payload over 65531 bytes wraps
				// when cast to UInt16. Assigning null throws here, because Length is read on the
				// new value.
				DataLength = (UInt16)(DataBytes.Length + 4);
			}
        }

        /// <summary>
        /// The 4 leader bytes: code, identifier and data length.
        /// </summary>
        protected Byte[] headerBytes = new Byte[4];


        /// <summary>
        /// EAP code: start, response, success, failure
        /// </summary>
        protected EapCodes eapCode
        {
            // The code byte sits at the EapOffsets.EAP_CODE index of the header.
            get { return (EapCodes)headerBytes[(int)EapOffsets.EAP_CODE]; }
            set { headerBytes[(int)EapOffsets.EAP_CODE] = (Byte)value; }
        }

        protected Byte Identifier
        {
            get { return headerBytes[1]; }
            set { headerBytes[1] = value; }
        }

        protected UInt16 DataLength
        {
            // The length is big-endian: byte 2 is the high byte. For example, 0x01 and 0x0E give
            // 270.
            get { return (UInt16)((headerBytes[2] << 8) | (headerBytes[3])); }
            set 
			{ 
				// The value is split into a high byte and a low byte; 270 stores 0x01 and 0x0E.
				headerBytes[2] = (Byte)(value >> 8);
				headerBytes[3] = (Byte)(value & 255);
			}
        }

        public EapFrame() { }
    }
}
