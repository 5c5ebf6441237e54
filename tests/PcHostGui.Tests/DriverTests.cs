using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MeldeRo;
using OltCommunicationLib;
using OltMessages;
using VelvaLin;
using VelvaLin.OltManagement;
using VelvaLin.OnuManagement;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// The OLT driver (OltMessaging over UdpComm, TkMessagePacker) against a UDP socket of the test
	/// on 127.0.0.1 that plays the OLT with hand-built frames.
	/// </summary>
	public class DriverTests
	{
		/// <summary>
		/// Bound to port 0 on loopback, so the OS picks a free port.
		/// </summary>
		class Peer : IDisposable
		{
			public readonly UdpClient Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			IPEndPoint host;
			public int Port { get { return ((IPEndPoint)Udp.Client.LocalEndPoint).Port; } }

			public byte[] Receive()
			{
				Udp.Client.ReceiveTimeout = 10000;
				// Receive fills host with the sender. Send and Reply need it, so they can only
				// follow a Receive. The 10 s timeout makes a missing request fail with a socket
				// error instead of hanging.
				return Udp.Receive(ref host);
			}

			public void Send(byte[] frame) { Udp.Send(frame, frame.Length, host); }

			// A response to req: its id and correlation tag, then the return code and the rest.
			public void Reply(byte[] req, ushort rc, byte[] rest)
			{
				// Echoes bytes 0–3 of the request (id and correlation tag). The return code is
				// big-endian, e.g. 0x0102 gives bytes 1, 2.
				Send(Frame(U16(req, 0), U16(req, 2), new[] { (byte)(rc >> 8), (byte)rc }.Concat(rest).ToArray()));
			}

			public void Dispose() { Udp.Close(); }
		}

		/// <summary>
		/// Big-endian: bytes 0x12, 0x34 give 0x1234.
		/// </summary>
		static ushort U16(byte[] d, int i) { return (ushort)(d[i] << 8 | d[i + 1]); }

		/// <summary>
		/// 6-byte header of big-endian id, tag and payload length. A 2-byte rest gives length bytes
		/// 0, 2.
		/// </summary>
		static byte[] Frame(ushort id, ushort ctag, byte[] rest)
		{
			return new[] { (byte)(id >> 8), (byte)id, (byte)(ctag >> 8), (byte)ctag, (byte)(rest.Length >> 8), (byte)rest.Length }.Concat(rest).ToArray();
		}

		static readonly byte[] Mac1 = { 2, 0, 0, 0, 0, 1 }, Mac2 = { 2, 0, 0, 0, 0, 2 };

		// TkOltInfo: mac, reserved u16, oui 3, product code, product version, firmware version,
		// vendor info 64, jedec id, chip id, chip version u32.
		static byte[] OltInfo()
		{
			return Mac1.Concat(new byte[] { 0, 0, 2, 0, 0, 0x37, 0x23, 0, 1, 0x02, 0x10 })
				.Concat(Enumerable.Range(0, 64).Select(i => (byte)i))
				.Concat(new byte[] { 0, 0x7F, 0x37, 0x23, 0xA0, 0xB0, 0xC0, 0xD0 }).ToArray();
		}

		/// <summary>
		/// A port picked by the OS and released again, for OltMessaging to bind.
		/// </summary>
		static int FreePort()
		{
			using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
				return ((IPEndPoint)u.Client.LocalEndPoint).Port;
		}

		// Connect() sends a Get of TkOltInformation; the peer answers it.
		static OltMessaging Connect(Peer peer, out byte[] firstRequest)
		{
			OltMessaging m = new OltMessaging("127.0.0.1", peer.Port, "127.0.0.1", FreePort());
			byte[] req = null;
			// Connect blocks until the reply arrives, so the peer answers on another task.
			Task t = Task.Run(() => { req = peer.Receive(); peer.Reply(req, 0, OltInfo()); });
			m.Connect();
			// Wait rethrows any failure on the peer's side.
			t.Wait();
			firstRequest = req;
			return m;
		}

		static Task Answer(Peer peer, Action<byte[]> answer)
		{
			return Task.Run(() => answer(peer.Receive()));
		}

		[Fact]
		public void ConnectSendsGetOltInformationWithHeaderAndTagAndTheReplyFillsIt()
		{
			using (Peer peer = new Peer())
			{
				byte[] req;
				OltMessaging m = Connect(peer, out req);
				Assert.Equal((ushort)MessageIds.GetOltInformation, U16(req, 0));
				Assert.Equal(0x1234, U16(req, 2));
				// The length field counts only the bytes after the 6-byte header.
				Assert.Equal(req.Length - 6, U16(req, 4));
				TkOltInfo info = m.OltInfo.info;
				Assert.Equal("02:00:00:00:00:01", info.oltEponMac.ToString());
				Assert.Equal(0x3723, info.productCode);
				Assert.Equal(0x0210, info.firmwareVersion);
				Assert.Equal(64, info.vendorInfo.Count);
				// Vendor info bytes are 0..63, so index 63 holding 63 shows all 64 arrived in
				// order.
				Assert.Equal(63, info.vendorInfo[63]);
				Assert.Equal(0x3723, info.chipId);
				Assert.Equal(0xA0B0C0D0u, info.chipVersion);
				m.Disconnect();
			}
		}

		[Fact]
		public void ABadReturnCodeRaisesBadReturnCodeException()
		{
			using (Peer peer = new Peer())
			{
				byte[] req;
				OltMessaging m = Connect(peer, out req);
				// The answer is queued before SendGet, because SendGet blocks until a reply or its
				// timeout.
				Task t = Answer(peer, r => peer.Reply(r, (ushort)ReturnCodes.ParameterOutOfRange, new byte[0]));
				BadReturnCodeException e = Assert.Throws<BadReturnCodeException>(() => m.SendGet(new TkOltGetEnabled(), 5000000));
				Assert.Equal(ReturnCodes.ParameterOutOfRange, e.returnCode);
				t.Wait();
				m.Disconnect();
			}
		}

		[Fact]
		public void AnAutonomousMessageRaisesTkAutonomousMessageSeen()
		{
			using (Peer peer = new Peer())
			{
				byte[] req;
				OltMessaging m = Connect(peer, out req);
				TkAutonomousMessage seen = null;
				ManualResetEvent got = new ManualResetEvent(false);
				m.TkAutonomousMessageSeen += a => { seen = a; got.Set(); };
				// The message id is taken from TkAutoOltReady's classifier attribute, so the frame
				// is classified as that type.
				ushort id = ((TkMessageClassifierAttribute)typeof(TkAutoOltReady).GetCustomAttributes(typeof(TkMessageClassifierAttribute), false)[0]).msgId;
				peer.Send(Frame(id, 0x77, OltInfo()));
				Assert.True(got.WaitOne(5000));
				TkAutoOltReady ready = Assert.IsType<TkAutoOltReady>(seen);
				Assert.Equal(0x3723, ready.info.productCode);
				Assert.Equal(0xA0B0C0D0u, ready.info.chipVersion);
				// The frame's tag 0x77 must reach CorrTag unchanged.
				Assert.Equal(0x77, ready.CorrTag);
				m.Disconnect();
			}
		}

		[Fact]
		public void NoReplyWithinTheTimeoutRaisesNoOltResponseException()
		{
			using (Peer peer = new Peer())
			{
				byte[] req;
				OltMessaging m = Connect(peer, out req);
				// The peer never answers this request.
				Assert.Throws<NoOltResponseException>(() => m.SendGet(new TkOltGetEnabled(), 300000));
				m.Disconnect();
			}
		}

		[Theory]
		[InlineData(ReturnCodes.MultiPart, ReturnCodes.MultiPartLast)]
		[InlineData(ReturnCodes.MoreToCome, ReturnCodes.Ok)]
		public void AResponseInPartsIsJoined(ReturnCodes first, ReturnCodes last)
		{
			using (Peer peer = new Peer())
			{
				byte[] req;
				OltMessaging m = Connect(peer, out req);
				// Multi-part frames carry a sequence number before their data; more-to-come frames do not.
				bool numbered = first == ReturnCodes.MultiPart;
				Task t = Answer(peer, r =>
				{
					// Sequence numbers 0 and 1 are two big-endian bytes ahead of each MAC.
					peer.Reply(r, (ushort)first, numbered ? new byte[] { 0, 0 }.Concat(Mac1).ToArray() : Mac1);
					peer.Reply(r, (ushort)last, numbered ? new byte[] { 0, 1 }.Concat(Mac2).ToArray() : Mac2);
				});
				TkOltKnownLinks known = new TkOltKnownLinks();
				m.SendGet(known, 5000000);
				// Both parts are joined in arrival order.
				Assert.Equal(new[] { "02:00:00:00:00:01", "02:00:00:00:00:02" }, known.linkMacs.Select(l => l.ToString()).ToArray());
				t.Wait();
				m.Disconnect();
			}
		}
	}
}
