/*
 * Decodes IGMP messages captured as raw bytes into display tables of localized label and value
 * strings. ParseFromEthernetPacket steps over the Ethernet addresses, any stacked VLAN tags and
 * the IPv4 header, then hands the remaining bytes to Parse, which picks a subclass by the first
 * byte. Each subclass constructor reads its fields in wire order with a big-endian reader and
 * fills its own ListHashTable, which GetStringTable returns. The bytes given to each constructor
 * stay available through Data.
 */
using System;
using System.IO;
using Utilities;
using PcHostGui.Localization;

namespace PcHostGui
{
	public class IgmpFrames
	{
		/// <summary>
		/// The values are the IGMP type codes found in the first byte of the message; Parse casts
		/// that byte straight to this enum.
		/// </summary>
		public enum Types : byte
		{
			Query		= 0x11,
			ReportV1	= 0x12,
			ReportV2	= 0x16,
			Leave		= 0x17,
			ReportV3	= 0x22
		}

		public abstract class Generic
		{
			private Types	_type;
			private byte[]	_data;

			public Types	Type		{get{return _type;}}
			public byte[]	Data		{get{return _data;}}

			public Generic(Types pType, byte[] pData)
			{
				_type = pType;
				_data = pData;
			}

			public abstract ListHashTable GetStringTable();

			public string GetNiceTypeName()
			{
				switch(Type)
				{
					case (Types.Query):    { return Loc.Str("strIgmpFrmTypeQuery"); }
					case (Types.ReportV1): { return Loc.Str("strIgmpFrmTypeRptV1"); }
					case (Types.ReportV2): { return Loc.Str("strIgmpFrmTypeRptV2"); }
					case (Types.Leave):    { return Loc.Str("strIgmpFrmTypeLeave"); }
					case (Types.ReportV3): { return Loc.Str("strIgmpFrmTypeRptV3"); }

					default:				{ break; }
				}
				return null;
			}

			public static Generic ParseFromEthernetPacket(byte[] pBytes)
			{
				BigEndianBinaryReader br = new BigEndianBinaryReader(new MemoryStream(pBytes));
				
				//	12 bytes MAC SA & DA
				br.BaseStream.Position += 12;

				//	2 byte EtherType
				//	2 byte VLAN ID
				UInt16 etype = br.ReadUInt16();
				// Each 0x8100 tag takes four bytes: the two just read plus two of tag control
				// skipped here, after which the next two bytes are read as the EtherType, so
				// stacked tags are stepped over one at a time.
				while(etype == 0x8100)
				{
					br.BaseStream.Position += 2;
					etype = br.ReadUInt16();
				}
			
				//	if etype is IPv4, then jump over the IPv4 header
				if(etype == 0x0800)
				{
					byte x = br.ReadByte();
					// The low nibble of the first IPv4 byte counts 32-bit words; for 0x45 this
					// gives 5 * 4 = 20 bytes, and 19 are skipped because the first was already
					// read.
					int headerLen = (x & 0x0F) * 4;
					br.BaseStream.Position += (headerLen-1);

					// Every byte left after the IP header up to the end of the array is taken as
					// the IGMP message.
					byte[] igmpFrameBytes = br.ReadBytes((int) (br.BaseStream.Length - br.BaseStream.Position));

					return Parse(igmpFrameBytes);
				}
				else
				{
					// Frames whose EtherType after the VLAN tags is not IPv4 are rejected, with
					// that EtherType passed into the localized message.
					throw new ArgumentException(Loc.Str("strIgmpNonIpV4", etype), "pBytes");
				}
			}

			public static Generic Parse(byte[] pFrameBytes)
			{
				// Unknown type bytes fall through to return null, so callers must check the
				// result. Queries built here always have the version-3 flag off.
				switch((Types)pFrameBytes[0])
				{
					case (Types.Query):		{ return new Query(pFrameBytes, false); }
					case (Types.ReportV1):	{ return new ReportV1(pFrameBytes); }
					case (Types.ReportV2):	{ return new ReportV2(pFrameBytes); }
					case (Types.Leave):		{ return new Leave(pFrameBytes); }
					case (Types.ReportV3):	{ return new ReportV3(pFrameBytes); }

					default:				{ break; }
				}
				return null;
			}
		}

		public class Query : Generic
		{
			private ListHashTable _strTbl;
			/// <summary>
			/// Set only by the constructor; when true, the fields after the group address are
			/// decoded as well.
			/// </summary>
			private bool _v3;
			public	bool	V3		{get{return _v3;}}

			public Query(byte[] pBytes, bool pIgmpV3) : base(Types.Query, pBytes)
			{
				_v3 = pIgmpV3;
				_strTbl = new ListHashTable();
				BigEndianBinaryReader br = new BigEndianBinaryReader(new MemoryStream(pBytes));

				// If a read throws, decoding stops silently and the table keeps only the entries
				// added before it.
				try
				{
					//	skip the first byte
					br.ReadByte();	

					_strTbl[Loc.Str("strIgmpQueryMaxResp")] = br.ReadByte().ToString();
					_strTbl[Loc.Str("strIgmpQueryIgmpChk")] = "0x" + br.ReadUInt16().ToString("X4");
					_strTbl[Loc.Str("strIgmpQueryIgmpGrp")] = (new IpAddress(br)).ToString();

					if(V3)
					{
						_strTbl[Loc.Str("strIgmpQueryResv")] = "0x" + br.ReadByte().ToString("X2");
						_strTbl[Loc.Str("strIgmpQueryQqic")] = br.ReadByte().ToString();

						UInt16 numSrcs = br.ReadUInt16();
						_strTbl[Loc.Str("strIgmpQueryNumSrc")] = numSrcs.ToString();

						// One entry per source, keyed by the localized label formatted with the
						// source index, so a numSrcs of 3 adds entries for indices 0, 1 and 2.
						for(int i = 0; i < numSrcs; i++)
						{
							_strTbl[Loc.Str("strIgmpQuerySrcAddr", i)] = (new IpAddress(br)).ToString();
						}
					}
				}
				catch(Exception)
				{
				}
			}

			public override ListHashTable GetStringTable()
			{
				return _strTbl;
			}
		}

		public class ReportV1 : Generic
		{
			private ListHashTable _strTbl;

			public ReportV1(byte[] pBytes) : base(Types.ReportV1, pBytes)
			{
				_strTbl = new ListHashTable();
				BigEndianBinaryReader br = new BigEndianBinaryReader(new MemoryStream(pBytes));

				try
				{
					//	skip the first two bytes
					br.ReadByte();
					// Bytes 0 and 1 are not shown in the table, so the checksum read next starts
					// at offset 2.
					br.ReadByte();	

					_strTbl[Loc.Str("strIgmpRptIgmpChk")] = "0x" + br.ReadUInt16().ToString("X4");
					_strTbl[Loc.Str("strIgmpRptIgmpGrp")] = (new IpAddress(br)).ToString();
				}
				catch(Exception)
				{
				}
			}

			public override ListHashTable GetStringTable()
			{
				return _strTbl;
			}
		}

		public class ReportV2 : Generic
		{
			private ListHashTable _strTbl;

			public ReportV2(byte[] pBytes) : base(Types.ReportV2, pBytes)
			{
				_strTbl = new ListHashTable();
				BigEndianBinaryReader br = new BigEndianBinaryReader(new MemoryStream(pBytes));

				try
				{
					//	skip the first two bytes
					br.ReadByte();
					br.ReadByte();	

					_strTbl[Loc.Str("strIgmpRptIgmpChk")] = "0x" + br.ReadUInt16().ToString("X4");
					_strTbl[Loc.Str("strIgmpRptIgmpGrp")] = (new IpAddress(br)).ToString();
				}
				catch(Exception)
				{
				}
			}

			public override ListHashTable GetStringTable()
			{
				return _strTbl;
			}
		}

		public class Leave : Generic
		{
			private ListHashTable _strTbl;

			public Leave(byte[] pBytes) : base(Types.Leave, pBytes)
			{
				_strTbl = new ListHashTable();
				BigEndianBinaryReader br = new BigEndianBinaryReader(new MemoryStream(pBytes));

				try
				{
					//	skip the first two bytes
					br.ReadByte();
					br.ReadByte();	

					// Apart from its own label keys, this decodes the same layout as ReportV1 and
					// ReportV2.
					_strTbl[Loc.Str("strIgmpLeaveIgmpChk")] = "0x" + br.ReadUInt16().ToString("X4");
					_strTbl[Loc.Str("strIgmpLeaveIgmpGrp")] = (new IpAddress(br)).ToString();
				}
				catch(Exception)
				{
				}
			}

			public override ListHashTable GetStringTable()
			{
				return _strTbl;
			}
		}

		public class ReportV3 : Generic
		{
			private ListHashTable _strTbl;

			public ReportV3(byte[] pBytes) : base(Types.ReportV3, pBytes)
			{
				_strTbl = new ListHashTable();
				BigEndianBinaryReader br = new BigEndianBinaryReader(new MemoryStream(pBytes));

				try
				{
					//	skip the first two bytes
					br.ReadByte();
					br.ReadByte();	

					//	parse the igmp checksum
					_strTbl[Loc.Str("strIgmpRptIgmpChk")] = "0x" + br.ReadUInt16().ToString("X4");

					//	skip the reserved
					br.ReadUInt16();

					//	parse the number of records
					UInt16 numRecs = br.ReadUInt16();
					// Each record adds entries keyed by its index j, and its sources and aux data
					// by j together with the inner index.
					_strTbl[Loc.Str("strIgmpRptNumRec")] = numRecs.ToString();

					//	iterate thru the number of records 
					for(int j = 0; j < numRecs; j++)
					{
						//	parse record type
						_strTbl[Loc.Str("strIgmpRptRecType", j)] = br.ReadByte().ToString();

						//	parse aux data len
						byte auxDataLen = br.ReadByte();
						// Each unit of auxDataLen is read below as one 32-bit value, so a length
						// of 2 consumes 8 bytes after the record's sources.
						_strTbl[Loc.Str("strIgmpRptRecAuxLen", j)] = auxDataLen.ToString();

						//	parse the number of sources
						UInt16 numSrcs = br.ReadUInt16();
						_strTbl[Loc.Str("strIgmpRptRecNumSrc", j)] = numSrcs.ToString();

						//	skip the multicast address
						br.ReadUInt32();

						//	iterate over the number of sources
						for(int i = 0; i < numSrcs; i++)
						{
							//	parse the source addreses
							_strTbl[Loc.Str("strIgmpRptRecSrcAddr", j, i)] = (new IpAddress(br)).ToString();
						}

						//	iterate over the number of auxdata
						for(int i = 0; i< auxDataLen; i++)
						{
							//	parse the aux data
							_strTbl[Loc.Str("strIgmpRptRecAuxData", j, i)] = br.ReadUInt32().ToString();
						}			
					}
				}
				catch(Exception)
				{
				}
			}

			public override ListHashTable GetStringTable()
			{
				return _strTbl;
			}
		}
	}
}
