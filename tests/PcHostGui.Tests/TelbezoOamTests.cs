/*
 * Checks that VLAN TLVs pack into big-endian frames starting with their mode byte, and that
 * unpacking by classification from that byte picks the matching subtype of OamTelbezoVlanTlv. Pack
 * and Unpack wrap the writer and reader so each test only compares bytes and fields.
 */
using System.IO;
using AutoPacker;
using TelbezoOam;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	public class TelbezoOamTests
	{
		static byte[] Pack(AutoPackable tlv)
		{
			var ms = new MemoryStream();
			// The big-endian writer puts each field's high byte first, so 0x88a8 appears as 0x88,
			// 0xa8.
			tlv.Pack(new BigEndianBinaryWriter(ms), MessageTypes.SetMessage);
			return ms.ToArray();
		}

		static object Unpack(params byte[] frame)
		{
			// The frame's leading mode byte chooses which subtype is built.
			return new SendingUtil(new ClassificationContext(1, 1)).AutoUnpackByClassification(typeof(OamTelbezoVlanTlv),
				new BigEndianBinaryReader(new MemoryStream(frame)), MessageTypes.SetMessage, MessageTypes.OnlyUnpack);
		}

		[Fact]
		public void VlanTagTlvPacksAsModeTpidTagAndUnpacksByItsModeByte()
		{
			var tag = new OamTelbezoVlanTag { mode = OamTelbezoVlanMode.OamTelbezoVlanTag, vlanEtherType = 0x88a8, vlanTag = 0x000a };
			byte[] frame = Pack(tag);
			Assert.Equal(new byte[] { 1, 0x88, 0xa8, 0x00, 0x0a }, frame);

			var back = Assert.IsType<OamTelbezoVlanTag>(Unpack(frame));
			Assert.Equal(0x88a8, back.vlanEtherType);
			Assert.Equal(0x000a, back.vlanTag);
		}

		[Fact]
		public void VlanTranslationTlvReadsTranslationsUntilTheFrameEnds()
		{
			var tr = new OamTelbezoVlanTranslation { mode = OamTelbezoVlanMode.OamTelbezoVlanTranslation, defaultTpid = 0x88a8, defaultTag = 5,
				translations = new[] {
					new OamTelbezoOneVlanTranslation { vlanEtherTypeOld = 0x8100, vlanTagOld = 1, vlanEtherTypeNew = 0x88a8, vlanTagNew = 0x0a },
					new OamTelbezoOneVlanTranslation { vlanEtherTypeOld = 0x8100, vlanTagOld = 2, vlanEtherTypeNew = 0x88a8, vlanTagNew = 0x0b } } };
			byte[] frame = Pack(tr);
			// One mode byte, 4 bytes for defaultTpid and defaultTag, then 8 bytes per translation
			// (four 2-byte fields): 1 + 4 + 16 = 21.
			Assert.Equal(1 + 4 + 2 * 8, frame.Length);

			var back = Assert.IsType<OamTelbezoVlanTranslation>(Unpack(frame));
			Assert.Equal(2, back.translations.Length);
			Assert.Equal(2, back.translations[1].vlanTagOld);
			Assert.Equal(0x0b, back.translations[1].vlanTagNew);
		}

		[Fact]
		public void VlanModeWithoutItsOwnLayoutKeepsTheRestAsRawBytes()
		{
			// Mode 3 maps to no layout here, so the three bytes after it land in unknown.
			var back = Assert.IsType<OamTelbezoVlanUnknown>(Unpack(3, 0xde, 0xad, 0xbe));
			Assert.Equal((OamTelbezoVlanMode)3, back.mode);
			Assert.Equal(new byte[] { 0xde, 0xad, 0xbe }, back.unknown);
		}
	}
}
