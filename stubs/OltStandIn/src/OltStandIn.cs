// Stand-in OLT (stubs/, not part of the program and not a device): a console program that lets the
// program's own code run against an "OLT" on this machine. It listens on UDP, reads each request with
// the project's Tk message classes and AutoPacker packing, answers with the same header, correlation
// tag and a return code, keeps what Set/Add/Delete wrote (per message and addressed entity) and answers
// Gets with it (or with the message's own initial values; TkOltGetEnabled with the last Enable/Disable). One OLT with its ONUs and links comes from
// a small file (stubs/olt-standin.txt); TkAutoOltReady and TkAutoLinkDiscovery are sent once a host has
// talked to it and again after a TkOltReset, which also drops what it holds (a TkOnuReset: that ONU's TkAutoLinkDiscovery). The firmware upgrade packets
// carry TFTP frames: it answers them as a TFTP server and keeps the received image per OLT/ONU.
// To the host's EAP requests (TkOltTransmitEapFrame) it answers as the link would in EAP-MD5, with the link's secret.
// Usage: mono OltStandIn.exe <udpPort> [dataFile] [bindIp=127.0.0.1]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AutoPacker;
using MeldeRo;
using OltCommunicationLib;
using OltMessages;
using Utilities;
using VelvaLin;
using VelvaLin.NetworkParams;
using VelvaLin.OltManagement;
using VelvaLin.OnuManagement;
using VelvaLin.Tftp;

namespace OltStandIn
{
    class OltData
    {
        public Dictionary<string, string> Olt = new Dictionary<string, string>();
        public List<Dictionary<string, string>> Onus = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> Links = new List<Dictionary<string, string>>();

        public static OltData Load(string path)
        {
            OltData d = new OltData();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                Dictionary<string, string> kv = new Dictionary<string, string>();
                foreach (string p in parts.Skip(1))
                {
                    int eq = p.IndexOf('=');
                    kv[eq < 0 ? p : p.Substring(0, eq)] = eq < 0 ? "" : p.Substring(eq + 1);
                }
                if (parts[0] == "olt") d.Olt = kv;
                else if (parts[0] == "onu") d.Onus.Add(kv);
                else if (parts[0] == "link") d.Links.Add(kv);
            }
            return d;
        }

        public static uint Hex(Dictionary<string, string> kv, string key)
        {
            string v;
            return kv.TryGetValue(key, out v) ? Convert.ToUInt32(v, 16) : 0;
        }

        public IEnumerable<TkMacAddr> LinkMacs(string flag)
        {
            return Links.Where(l => l.ContainsKey(flag)).Select(l => TkMacAddr.Parse(l["mac"]));
        }

        public void FillOltInfo(TkOltInfo info)
        {
            info.oltEponMac = TkMacAddr.Parse(Olt["mac"]);
            info.vendorOui.u8.SetRange(TkMacAddr.ParseByteArray(Olt["oui"], 3));
            info.productCode = (ushort)Hex(Olt, "product");
            info.productVersion = (ushort)Hex(Olt, "version");
            info.firmwareVersion = (ushort)Hex(Olt, "firmware");
            info.jedecId = (ushort)Hex(Olt, "jedec");
            info.chipId = (ushort)Hex(Olt, "chip");
            info.chipVersion = Hex(Olt, "chipVersion");
        }

        // false when the link is not in the file
        public bool FillLinkInfo(TkMacAddr linkMac, TkLinkInformationBase info)
        {
            Dictionary<string, string> link = Links.FirstOrDefault(l => TkMacAddr.Parse(l["mac"]) == linkMac);
            if (link == null)
                return false;
            string onuMac;
            Dictionary<string, string> onu = link.TryGetValue("onu", out onuMac) ? Onus.FirstOrDefault(o => o["base"] == onuMac) : null;
            info.llid = (ushort)Hex(link, "llid");
            info.rtt = 16;
            if (onu == null)
                return true;
            info.vendorOui.u8.SetRange(TkMacAddr.ParseByteArray(onu["oui"], 3));
            info.productCode = (ushort)Hex(onu, "product");
            info.productVersion = (ushort)Hex(onu, "version");
            TkOnuInfoExtensionIxnedex ext = new TkOnuInfoExtensionIxnedex();
            ext.extensions = 1;
            ext.firmwareVersion = (ushort)Hex(onu, "firmware");
            ext.baseMac = TkMacAddr.Parse(onu["base"]);
            ext.maxLinks = (byte)Hex(onu, "maxLinks");
            ext.numPorts = (byte)Hex(onu, "ports");
            // The queue geometry every stand-in ONU reports (8 queues per link/port, 1 KB steps, 128 KB each way).
            ext.numUpQueues = ext.numDnQueues = 32;
            ext.queuesPerLinkUp = ext.queuesPerPortDn = 8;
            ext.queueIncUp = ext.queueIncDn = 1;
            ext.upBufAvailable = ext.dnBufAvailable = 128;
            ext.chipId = info.productCode;
            info.beltaraExtensions = ext;
            return true;
        }
    }

    class StandIn
    {
        static readonly MessageTypes[] verbs = { MessageTypes.GetMessage, MessageTypes.SetMessage, MessageTypes.ActMessage,
            MessageTypes.AddMessage, MessageTypes.DeleteMessage, MessageTypes.EnableMessage, MessageTypes.DisableMessage };
        static readonly string[] verbNames = { "Get", "Set", "Act", "Add", "Delete", "Enable", "Disable" };

        readonly OltData data;
        readonly UdpClient udp;
        readonly SendingUtil su = new SendingUtil(new ClassificationContext(1, 1));
        readonly Dictionary<string, TkMessage> held = new Dictionary<string, TkMessage>();
        readonly Dictionary<string, MemoryStream> transfers = new Dictionary<string, MemoryStream>();
        readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();
        IPEndPoint host;
        ushort autoTag = 1;

        public StandIn(OltData data, IPEndPoint bind)
        {
            this.data = data;
            udp = new UdpClient(bind);
        }

        public void Run()
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] req;
                try
                {
                    req = udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                try
                {
                    Handle(req, from);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error on " + util.WriteBytes(req) + ": " + e.Message);
                }
            }
        }

        void Handle(byte[] req, IPEndPoint from)
        {
            BinaryReader br = new BigEndianBinaryReader(new MemoryStream(req));
            bool v2 = req[0] == OltMessages.Message.VersionTwoNumber;
            byte channel = 0;
            if (v2)
            {
                br.ReadByte();
                channel = br.ReadByte();
            }
            ushort id = br.ReadUInt16(), ctag = br.ReadUInt16();
            br.ReadUInt16();
            bool firstContact = host == null || !host.Equals(from);
            host = from;

            TkMessage msg;
            MessageTypes verb;
            int pad;
            if (!Parse(id, br, out msg, out verb, out pad))
            {
                Console.WriteLine("rx 0x{0:X4} ctag 0x{1:X4}: not understood -> CommandNotSupported", id, ctag);
                Send(from, Frame(v2, channel, id, ctag, Response(ReturnCodes.CommandNotSupported, new byte[0])));
                return;
            }
            Console.WriteLine("rx 0x{0:X4} ctag 0x{1:X4}: {2} {3}", id, ctag, verbNames[Array.IndexOf(verbs, verb)], msg.GetType().Name);
            if (msg is TkOltReset)
            {
                lock (held)
                    held.Clear();
                SendReady(1000);
                return;
            }
            TkMessage answer = Answer(msg, verb);
            byte[] body = Mirror(answer, verb & MessageTypes.OnlyUnpack);
            Send(from, Frame(v2, channel, id, ctag, Response(ReturnCodes.Ok, body.Length > 0 ? body.Concat(new byte[pad]).ToArray() : body)));
            if (msg is TkOnuReset)
                SendRediscovery(((TkOnuReset)msg).toReset, 1000);
            if (firstContact)
                SendReady(300);
        }

        // The message type and operation that read the whole request body: of the types and
        // operations the host would send with this id, the one the id's name or classifier suggests first.
        bool Parse(ushort id, BinaryReader br, out TkMessage msg, out MessageTypes verb, out int pad)
        {
            pad = 0;
            long bodyStart = br.BaseStream.Position;
            string name = Enum.GetName(typeof(MessageIds), id) ?? "";
            var tries = new List<Tuple<int, Type, MessageTypes>>();
            foreach (TypeAndTkMessageClassifier c in TkMessageClassifierAttribute.GetTypesClassifiedByMsgId(id))
            {
                if (!typeof(TkMessage).IsAssignableFrom(c.t) || c.t.IsAbstract)
                    continue;
                for (int i = 0; i < verbs.Length; i++)
                {
                    if (TkMessagePacker.GetMessageId(c.t, verbs[i]) != id)
                        continue;
                    int score = (name.Contains(verbNames[i]) ? 2 : 0) + ((c.c.assocType & verbs[i] & MessageTypes.DefaultAction) != 0 ? 1 : 0);
                    tries.Add(Tuple.Create(score * 10 + (9 - i), c.t, verbs[i]));
                }
            }
            // A body whose rest is zeros also fits (the host may send a MAC field as a TkLogLink: the MAC and 4 zero
            // bytes); the answer then carries the same zeros after the fields it mirrors.
            Tuple<TkMessage, MessageTypes> padded = null;
            // Ids shared by OLT and ONU classes: a body starting with the OLT's MAC addresses the OLT.
            bool toOlt = br.ReadBytes(6).SequenceEqual(TkMacAddr.Parse(data.Olt["mac"]).u8.ToArray());
            foreach (var t in tries.OrderByDescending(t => t.Item1).ThenByDescending(t => t.Item2.Name.StartsWith("TkOlt") == toOlt))
            {
                try
                {
                    br.BaseStream.Position = bodyStart;
                    msg = (TkMessage)Activator.CreateInstance(t.Item2);
                    su.AutoUnpack(msg, br, t.Item3 | MessageTypes.AutonomousFlag, MessageTypes.OnlyPack);
                    if (br.BaseStream.Position == br.BaseStream.Length)
                    {
                        verb = t.Item3;
                        return true;
                    }
                    int rest = (int)(br.BaseStream.Length - br.BaseStream.Position);
                    if (padded == null && br.ReadBytes(rest).All(x => x == 0))
                    {
                        padded = Tuple.Create(msg, t.Item3);
                        pad = rest;
                    }
                }
                catch (Exception)
                {
                }
            }
            msg = padded == null ? null : padded.Item1;
            verb = padded == null ? 0 : padded.Item2;
            return padded != null;
        }

        TkMessage Answer(TkMessage msg, MessageTypes verb)
        {
            if (msg is TkOltUpgradePacket)
                Tftp(data.Olt["mac"], ((TkOltUpgradePacket)msg).tftpFrame);
            else if (msg is TkOnuUpgradePacket)
            {
                TkOnuUpgradePacket p = (TkOnuUpgradePacket)msg;
                if (data.Onus.Any(o => TkMacAddr.Parse(o["base"]) == p.onuMac))
                    Tftp(p.onuMac.ToString(), p.tftpFrame);
                else
                    TftpError(p.tftpFrame, 0, "no ONU " + p.onuMac);
            }
            if (msg is VelvaLin.Security.TkOltTransmitEapFrame)
                EapResponse((VelvaLin.Security.TkOltTransmitEapFrame)msg);
            if (msg is TkOltUpgradePacket || msg is TkOnuUpgradePacket)
                return msg;
            string key = msg.GetType().FullName + ":" + Key(msg);
            lock (held)
            {
                if (verb == MessageTypes.GetMessage)
                {
                    if (msg is TkOltInformation)
                        data.FillOltInfo(((TkOltInformation)msg).info);
                    else if (msg is TkOltLinks)
                        ((TkOltLinks)msg).linkMacs.SetRange(data.LinkMacs("discovered"));
                    else if (msg is TkOltKnownLinks)
                        ((TkOltKnownLinks)msg).linkMacs.SetRange(data.LinkMacs("known"));
                    else if (msg is TkOltBlockedLinks)
                        ((TkOltBlockedLinks)msg).linkMacs.SetRange(data.LinkMacs("blocked"));
                    else if (msg is TkOnuInformation)
                        data.FillLinkInfo(((TkOnuInformation)msg).linkMac, ((TkOnuInformation)msg).info);
                    else if (msg is TkOltGetEnabled)
                        ((TkOltGetEnabled)msg).enabled = !held.ContainsKey(typeof(TkOltDisable).FullName);
                    else if (held.ContainsKey(key))
                        return held[key];
                }
                else if (verb == MessageTypes.DeleteMessage)
                    held.Remove(key);
                else if (msg is TkOltEnable)
                    held.Remove(typeof(TkOltDisable).FullName);
                else if (msg is TkOltDisable)
                    held[typeof(TkOltDisable).FullName] = msg;
                else
                    held[key] = msg;
            }
            return msg;
        }

        // TFTP write (octet) of a firmware image: WRQ -> ACK 0, DATA n -> ACK n; a block shorter than 512
        // bytes ends the transfer and the image is kept for the target. The reply replaces the frame.
        void Tftp(string target, TkContinuousList<byte> frame)
        {
            byte[] f = frame.ToArray();
            ushort op = (ushort)(f[0] << 8 | f[1]);
            MemoryStream image;
            lock (transfers)
            {
                // The filename and mode of a write request (opcode 2) are not read, and every such
                // request starts the target's transfer again from nothing. A read request (opcode
                // 1) gets error 4 here, whereas a TFTP server would send the file. A repeated DATA
                // block also gets error 4, where a TFTP server would acknowledge it again.
                if (op == 2)
                {
                    transfers[target] = new MemoryStream();
                    TftpAck(frame, 0);
                }
                else if (op == 3 && transfers.TryGetValue(target, out image) && (f[2] << 8 | f[3]) == image.Length / 512 + 1)
                {
                    image.Write(f, 4, f.Length - 4);
                    if (f.Length - 4 < 512)
                    {
                        transfers.Remove(target);
                        images[target] = image.ToArray();
                        Console.WriteLine("image for {0}: {1} bytes, md5 {2}", target, image.Length,
                            BitConverter.ToString(MD5.Create().ComputeHash(images[target])).Replace("-", ""));
                    }
                    TftpAck(frame, f[2] << 8 | f[3]);
                }
                else
                    TftpError(frame, 4, "Illegal TFTP operation");
            }
        }

        static void TftpAck(TkContinuousList<byte> frame, int block)
        {
            frame.SetRange(new byte[] { 0, 4, (byte)(block >> 8), (byte)block });
        }

        static void TftpError(TkContinuousList<byte> frame, int code, string text)
        {
            frame.SetRange(new byte[] { 0, 5, (byte)(code >> 8), (byte)code }.Concat(Encoding.ASCII.GetBytes(text + "\0")));
        }

        // The link's side of EAP-MD5: to a request (code 1, type 4: MD5) it answers with a TkAutoEapFrame holding
        // a response whose value is MD5(id, the link's secret= from the data file, challenge); other frames are dropped.
        void EapResponse(VelvaLin.Security.TkOltTransmitEapFrame msg)
        {
            byte[] f = msg.toSend.ToArray();
            if (f.Length < 6 || f[0] != 1 || f[4] != 4)
                return;
            Dictionary<string, string> link = data.Links.FirstOrDefault(l => TkMacAddr.Parse(l["mac"]).LongMac == msg.link.LongMac);
            string secret;
            if (link == null || !link.TryGetValue("secret", out secret))
                secret = "";
            byte[] digest = MD5.Create().ComputeHash(new[] { f[1] }.Concat(Encoding.ASCII.GetBytes(secret)).Concat(f.Skip(6).Take(f[5])).ToArray());
            VelvaLin.Security.TkAutoEapFrame eap = new VelvaLin.Security.TkAutoEapFrame();
            eap.link = new TkLogLink(msg.link);
            eap.frame.SetRange(new byte[] { 2, f[1], 0, (byte)(6 + digest.Length), 4, (byte)digest.Length }.Concat(digest));
            IPEndPoint to = host;
            new Thread(delegate() { Thread.Sleep(100); SendAutonomous(to, eap); }) { IsBackground = true }.Start();
        }

        // The addressed entity: the fields a Get of this message carries, but for the data a Get also reads back
        // (those without the Id bit), which keep their initial values.
        string Key(TkMessage msg)
        {
            try
            {
                TkMessage entity = (TkMessage)Activator.CreateInstance(msg.GetType());
                foreach (FieldInfo f in msg.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    object[] a = f.GetCustomAttributes(typeof(MessageFieldAttribute), true);
                    if (a.Length == 0 || (((MessageFieldAttribute)a[0]).PackAttribute & (PackAttributes.UnpackOnGet | PackAttributes.Id)) != PackAttributes.UnpackOnGet)
                        f.SetValue(entity, f.GetValue(msg));
                }
                MemoryStream m = new MemoryStream();
                su.AutoPack(entity, new BigEndianBinaryWriter(m), MessageTypes.GetMessage);
                return BitConverter.ToString(m.ToArray());
            }
            catch (Exception)
            {
                return "";
            }
        }

        void SendReady(int delayMs)
        {
            IPEndPoint to = host;
            new Thread(delegate()
            {
                Thread.Sleep(delayMs);
                TkAutoOltReady ready = new TkAutoOltReady();
                data.FillOltInfo(ready.info);
                SendAutonomous(to, ready);
                Thread.Sleep(200);
                foreach (TkMacAddr link in data.LinkMacs("discovered").ToList())
                {
                    TkAutoLinkDiscovery disc = new TkAutoLinkDiscovery();
                    disc.linkMac = link;
                    data.FillLinkInfo(link, disc.info);
                    SendAutonomous(to, disc);
                }
            }) { IsBackground = true }.Start();
        }

        // A reset ONU's discovered links register again.
        void SendRediscovery(TkMacAddr onu, int delayMs)
        {
            IPEndPoint to = host;
            new Thread(delegate()
            {
                Thread.Sleep(delayMs);
                foreach (Dictionary<string, string> l in data.Links.Where(l => l.ContainsKey("discovered") && l.ContainsKey("onu") && TkMacAddr.Parse(l["onu"]) == onu).ToList())
                {
                    TkAutoLinkDiscovery disc = new TkAutoLinkDiscovery();
                    disc.linkMac = TkMacAddr.Parse(l["mac"]);
                    data.FillLinkInfo(disc.linkMac, disc.info);
                    SendAutonomous(to, disc);
                }
            }) { IsBackground = true }.Start();
        }

        void SendAutonomous(IPEndPoint to, TkAutonomousMessage msg)
        {
            ushort id = TkMessagePacker.GetMessageId(msg.GetType(), MessageTypes.AutoMessage);
            byte[] body = Mirror(msg, MessageTypes.AutoMessage & MessageTypes.OnlyUnpack);
            if (id >= 0x8010)
                body = Response(ReturnCodes.MultiPartLast, new byte[2].Concat(body).ToArray());
            Console.WriteLine("tx autonomous 0x{0:X4} {1}", id, msg.GetType().Name);
            Send(to, Frame(false, 0, id, autoTag++, body));
        }

        static byte[] Response(ReturnCodes rc, byte[] body)
        {
            return new[] { (byte)((ushort)rc >> 8), (byte)rc }.Concat(body).ToArray();
        }

        static byte[] Frame(bool v2, byte channel, ushort id, ushort ctag, byte[] body)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter b = new BigEndianBinaryWriter(m);
            if (v2)
            {
                b.Write(OltMessages.Message.VersionTwoNumber);
                b.Write(channel);
            }
            b.Write(id);
            b.Write(ctag);
            b.Write((ushort)body.Length);
            b.Write(body);
            return m.ToArray();
        }

        void Send(IPEndPoint to, byte[] frame)
        {
            lock (udp)
                udp.Send(frame, frame.Length, to);
        }

        // Writes the fields the host reads for the given unpack bits: the mirror of SendingUtil.AutoPack,
        // which selects fields by their pack bits.
        byte[] Mirror(object msg, MessageTypes bits)
        {
            MemoryStream m = new MemoryStream();
            WriteFields(msg, new BigEndianBinaryWriter(m), (int)bits);
            return m.ToArray();
        }

        void WriteFields(object o, BinaryWriter b, int bits)
        {
            foreach (FieldInfo f in su.GetFieldsInInheritanceOrder(o.GetType()))
            {
                object[] a = f.GetCustomAttributes(typeof(MessageFieldAttribute), true);
                if (a.Length == 0)
                    continue;
                PackAttributes pa = ((MessageFieldAttribute)a[0]).PackAttribute;
                if (((int)pa & bits) == 0)
                    continue;
                object v = f.GetValue(o) ?? Activator.CreateInstance(f.FieldType);  // a reply part the request left out: its initial values
                if ((pa & PackAttributes.Uint8CountPrior) != 0) b.Write((byte)((Array)v).Length);
                else if ((pa & PackAttributes.Uint16CountPrior) != 0) b.Write((ushort)((Array)v).Length);
                else if ((pa & PackAttributes.Uint32CountPrior) != 0) b.Write((uint)((Array)v).Length);
                WriteValue(v, b, bits);
            }
        }

        void WriteValue(object v, BinaryWriter b, int bits)
        {
            Type t = v.GetType();
            MethodInfo listPack = t.GetMethod("Pack", new[] { typeof(BinaryWriter), typeof(Action<object>) });
            if (listPack != null)
                listPack.Invoke(v, new object[] { b, (Action<object>)(e => WriteValue(e, b, bits)) });
            else if (t.IsArray && !t.GetElementType().IsValueType)
                foreach (object e in (Array)v)
                    WriteValue(e, b, bits);
            else if (t.IsValueType || t.IsArray || t.GetMethod("Pack", new[] { typeof(BinaryWriter) }) != null
                || t.GetMethod("Pack", new[] { typeof(BinaryWriter), typeof(MessageTypes) }) != null
                || t.GetMethod("Pack", new[] { typeof(SendingUtil), typeof(BinaryWriter), typeof(MessageTypes) }) != null)
                su.WriteField(v, b, (MessageTypes)bits);
            else
                WriteFields(v, b, bits);
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: OltStandIn.exe <udpPort> [dataFile] [bindIp=127.0.0.1]");
                return 1;
            }
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "olt-standin.txt");
            IPEndPoint bind = new IPEndPoint(IPAddress.Parse(args.Length > 2 ? args[2] : "127.0.0.1"), int.Parse(args[0]));
            StandIn s = new StandIn(OltData.Load(file), bind);
            Console.WriteLine("Stand-in OLT on udp " + bind + " from " + file);
            s.Run();
            return 0;
        }
    }
}
