/*
 * Runs the authenticator side of an EAP MD5-challenge exchange with a link. SendRequest builds a
 * Request frame carrying 16 random bytes. Building it also computes the MD5 of the identifier, the
 * link's secret from the settings Auth DB and those bytes, and stores it under the link's MAC.
 * Authenticate later parses the link's Response, compares its value with that stored digest and
 * answers with a Success or Fail frame. SendRequest must therefore run for a link before
 * Authenticate can succeed, and a second request replaces the stored digest.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PcHostGui.Templates.Link_Templates;
using Utilities;
using PcHostGui.Templates;
using System.IO;
using System.Security.Cryptography;

namespace PcHostGui
{
    public class Eap
    {
        public enum FrameTypes : byte
        {
            Request = 0x01,
            Response = 0x02,
            Success = 0x03,
            Fail = 0x04
        }

        public enum DataTypes : byte
        {
            Id = 0x01,
            Md5 = 0x04
        }

        public const string TX_NAME = "PCHOST";
        public const int RAND_DATA_LENGTH = 16;


        /// <summary>
        /// Expected response digest per link MAC, written only by GenerateDigest and read by
        /// Authenticate; it is one static dictionary shared by every link.
        /// </summary>
        private static Dictionary<MacAddress, List<byte>> _linkToDigest = new Dictionary<MacAddress, List<byte>>();
        
        public static void SendRequest(LinkTemplate pLink)
        {
            byte[] Eappak = GenerateEapFrame(pLink, FrameTypes.Request);

            pLink.Comm.SendEapFrame(pLink.Mac, Eappak);
        }

        /// <summary>
        /// Returns true only when every header field checks out and the value matches the stored
        /// digest. Frames rejected before the comparison return false with no reply sent, while a
        /// frame that reaches the comparison always gets Success or Fail sent back.
        /// </summary>
        public static bool Authenticate(LinkTemplate pLink, byte[] pEapFrame)
        {
            if (pLink == null || pEapFrame == null)
            {
                GuiDebug.WriteLine("Bad EAP frame or link! One or the other was null!");
                return false;
            }

            if (pEapFrame.Length < 6) // 6-bytes is the bare minimum for EAP headers
            {
                GuiDebug.WriteLine("Bad EAP frame length {0}, should be >= 6!", pEapFrame.Length);
                return false;
            }

            List<byte> digest = GetDigestForLink(pLink);
            if (digest == null)
            {
                GuiDebug.WriteLine("Bad EAP frame encountered, no MD5 created for link {0}!", pLink.Mac);
                return false;
            }


            // Fields are read in wire order with multi-byte values big-endian: code, identifier,
            // 16-bit total length, type, value size, value.
            MemoryStream ms = new MemoryStream(pEapFrame);
            BinaryReader br = new BigEndianBinaryReader(ms);

            FrameTypes type = (FrameTypes)br.ReadByte();
            if (type != FrameTypes.Response)
            {
                GuiDebug.WriteLine("Bad EAP code {0}, expected {1}!", type, FrameTypes.Response);
                return false;
            }

            byte id = br.ReadByte();
            byte myId = GetIdForLink(pLink);
            if (id != myId)
            {
                GuiDebug.WriteLine("Bad EAP ID {0}, expected {1}!", id, myId);
                return false;
            }

            // The length field counts the whole frame, including these four header bytes, so it
            // must equal the array length exactly.
            ushort headerLen = br.ReadUInt16();
            if (headerLen != pEapFrame.Length)
            {
                GuiDebug.WriteLine("Bad EAP header length {0}, expected {1}!", headerLen, pEapFrame.Length);
                return false;
            }

            DataTypes dataType = (DataTypes)br.ReadByte();
            if (dataType != DataTypes.Md5)
            {
                GuiDebug.WriteLine("Bad EAP type {0}, expected {1}!", dataType, DataTypes.Md5);
                return false;
            }

            byte len = br.ReadByte();
            if (len != digest.Count)
            {
                GuiDebug.WriteLine("Bad EAP length {0}, expected {1}!", len, digest.Count);
                return false;
            }

            // ReadBytes returns fewer bytes when the frame ends early, which the next check
            // catches.
            byte[] reportedDigest = br.ReadBytes(len);
            if (reportedDigest.Length != digest.Count)
            {
                GuiDebug.WriteLine("Bad EAP MD5 length {0}, expected {1}!", reportedDigest.Length, digest.Count);
                return false;
            }
            // A link with no secret in the Auth DB fails, as one with a wrong secret does.
            bool good = !string.IsNullOrEmpty(Settings.Current.AuthDb[pLink.Mac]);
            for (int i = 0; i < digest.Count; i++)
            {
                if (reportedDigest[i] != digest[i])
                {
                    GuiDebug.WriteLine("Bad EAP MD5, doesn't match!");
                    good = false;
                    break;
                }
            }

            pLink.Comm.SendEapFrame(pLink.Mac, GenerateEapFrame(pLink, (good ? FrameTypes.Success : FrameTypes.Fail)));

            return good;
        }

        /// <summary>
        /// Layout is code, identifier, 16-bit length, then the data part. A Request's data is type
        /// Md5, the value size, the random value and the ASCII name; Success and Fail carry only
        /// the name. Example: a Request has 1+1+16+6 = 24 data bytes, so its length is 24 + 2 (code
        /// and id) + 2 = 28; a Success frame is 6 + 4 = 10.
        /// </summary>
        private static byte[] GenerateEapFrame(LinkTemplate pLink, FrameTypes pType)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BigEndianBinaryWriter(ms);

            bw.Write((byte)pType);
            bw.Write(GetIdForLink(pLink));
            MemoryStream ms2 = new MemoryStream(); // Data information
            BinaryWriter bw2 = new BigEndianBinaryWriter(ms2); // Data information

            // All of the data type stuff first
            if (pType == FrameTypes.Request)
            {
                bw2.Write((byte)DataTypes.Md5);
                byte[] data = GetRandData();
                bw2.Write((byte)data.Length);
                bw2.Write(data);

                // Building a Request is what stores the expected digest, so every request sent
                // resets the value Authenticate checks for that link.
                GenerateDigest(pLink, data);
            }

            bw2.Write(System.Text.Encoding.ASCII.GetBytes(TX_NAME));

            // At this point ms holds only the code and identifier, so adding ms2 and the length
            // field itself gives the full frame length.
            bw.Write((ushort)(ms2.Length + ms.Length + 2)); // 2 for length
            bw.Write(ms2.ToArray());

            return ms.ToArray();
        }

        /// <summary>
        /// Every link gets identifier 1, so the request, the digest input and the response check
        /// all use the same value.
        /// </summary>
        private static byte GetIdForLink(LinkTemplate pLink)
        {
            return 1;
        }

        private static byte[] GetRandData()
        {
            byte[] res = new byte[RAND_DATA_LENGTH];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(res);
            }
            return res;
        }

        private static void GenerateDigest(LinkTemplate pLink, byte[] pData)
        {
            byte id = GetIdForLink(pLink);
            string passwd = Settings.Current.AuthDb[pLink.Mac];
            byte[] passwdBytes = System.Text.Encoding.ASCII.GetBytes(passwd);
            
            // MD5 input is the identifier byte, then the ASCII secret, then the challenge bytes; a
            // 6-character secret with 16 challenge bytes gives 23 bytes.
            byte[] md5data = new byte[1 + passwd.Length + pData.Length];
            md5data[0] = id;
            Array.Copy(passwdBytes, 0, md5data, 1, passwdBytes.Length);
            Array.Copy(pData, 0, md5data, 1 + passwdBytes.Length, pData.Length);

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(md5data);

            _linkToDigest[pLink.Mac] = new List<byte>(hash);
        }

        /// <summary>
        /// Returns null when no request has been built for this MAC, which Authenticate treats as a
        /// failure.
        /// </summary>
        private static List<byte> GetDigestForLink(LinkTemplate pLink)
        {
            List<byte> digest;
            _linkToDigest.TryGetValue(pLink.Mac, out digest);
            return digest;
        }
    }
}
