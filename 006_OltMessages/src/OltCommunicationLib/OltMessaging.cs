using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Utilities;
using JH;
using System.Net;
using System.Threading;
using VelvaLin;
using VelvaLin.OltManagement;
using OltCommunicationLib;
using AutoPacker;

namespace OltCommunicationLib
{
    public class OltMessaging
    {
        #region Statistics
        public class MessageStatistics
        {
            public uint AutoRx;
            public uint BadSerialCrc;  
            public uint BadResponseRx;
            public uint CorrTagAlreadyInUse;
            public uint ExceptionInEventDispatch;
            public uint FramesRxDirectlyFromSocket;
            public uint InBetweenMessageDelayInsertedMs;
            public uint MessageResponseTimeouts;
            public uint MessagesTx;
            public uint OamOutOfBandwidthBackoffMs;
            public uint OamOutOfBandwidthRetries;
            public uint RanOutOfThreadsInThreadPool;
            public uint ResponseAfterMessageTimedOut;
            public uint ResponseForUnknownCorrelationTag;
            public uint ResponseWithEventHandlerAlreadyServiced;
            public uint RetriedMessage;
            public uint SuccessfulRxTransactions;
            public uint MultiAutoBadReturnCode;
            public uint MultiAutoHtEntryExpectedButNotExistant;
            public uint MultiAutoMissedStartMessage;
            public uint MultiAutoMultipleEndResponsesSent;
            public uint MultiAutoOutOfSequenceOrMissingSequence;
            public uint MultiAutoSeq0AndInHt;


            public void Reset()
            {
                FieldInfo[] fields = FieldGetter.GetFieldsInDeclareOrder(typeof(MessageStatistics));
                foreach (FieldInfo field in fields)
                    field.SetValue(this, 0u);
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                FieldInfo[] fields = FieldGetter.GetFieldsInDeclareOrder(typeof(MessageStatistics));
                foreach (FieldInfo field in fields)
                    sb.Append(field.Name + " -- " + field.GetValue(this) + "\n");

                return sb.ToString();
            }
        }

        public MessageStatistics Statistics = new MessageStatistics();
        #endregion

        #region nested classes

        public class DriverSettingsClass : SettingsHolderBase
        {
            [FieldDisplayInfoAttribute("Number of millseconds to wait between subsequent message sends to the OLT. It is not recommented to set this value to anything but zero.")]
            public int delayBetwenMessagesMs;

            [FieldDisplayInfoAttribute("Number of times to resend a message before declaring that it has failed")]
            public int maxRetryCount = 0;

            [FieldDisplayInfoAttribute(@"Default number of milliseconds to wait for the OLT to respond to a host interface message")]
            public int responseTimeoutMs = 15000;
            [FieldDisplayInfoAttribute(@"Number of times to retry if OAM out of bandwidth error occurs")]
            public int oamOutOfBandwidthRetrys = 0;
            [FieldDisplayInfoAttribute("Back off time for an OAM out of bandwidth error")]
            public int OutOfBandwdithTimeout = 500;
            [FieldDisplayInfoAttribute("Use Thread Pool to dispatch events")]
            public bool UseThreadPoolToDispatchEvents = false;

            public int TimeToRememberMessageSendsMs = 60000;
            public int TimeToWaitforMultiAutoMessageSendsMs = 60000;
            public bool ForceVersionTwoFormatAndChannel = false;
            public byte ChannelToForce = 0;

            public DriverSettingsClass()
                : base("OltCommDriverSettings.ttrConfig")
            { }
        }

        private class EventToReportHolder : IComparable
        {
            public long reportAtTicks;
            public OltMessaging.CallHolder c;

            public EventToReportHolder(long reportAtTicks, CallHolder c)
            {
                this.reportAtTicks = reportAtTicks;
                this.c = c;
            }

            #region IComparable Members

            public int CompareTo(object obj)
            {
                EventToReportHolder b = (EventToReportHolder)obj;
                return reportAtTicks.CompareTo(b.reportAtTicks);
            }

            #endregion
        }

        private class CallHolder
        {
            public Delegate d;
            public Object[] param;

            public CallHolder(Delegate d, params object[] param)
            {
                this.d = d;
                this.param = param;
            }

            public CallHolder()
            {
                this.param = new Object[] { };
            }

            public void Exec()
            {
                try
                {
                    this.d.DynamicInvoke(this.param);
                }
                catch (Exception e1)
                {
                    Exception e = e1;
                    while (e != null)
                    {
                        System.Diagnostics.Debug.WriteLine(e.Message + "\n" + e.StackTrace);
                        e = e.InnerException;
                    }
                }
            }
        }

        public enum MessageSendResults
        {
            Unset,
            Success,
            OltTimeOut,
            CorrTagAlreadyInUse,
            OutOfSequence
        }

        public enum CliHostEscape : byte
        {
            Escape = 39,
            StartFrame = 1,
            EndFrame = 2
        }

        public class MessageSendInfo
        {
            public MessageSendResults result = MessageSendResults.Unset;
            public byte[] data = null;
            public bool responseSent = false;
            public ushort nextSeqNum;
            public ushort corrTag;
            public ArrayList moreToComes;
            public MessageSendDelegate callBack;
        }

        class MultiAutoBufferElement
        {
            public byte[] data;
            public ushort lastSeq;
            public bool responseSent = false;
        }

        private class WaitForResponse
        {
            public void DriverResponse(OltMessaging.MessageSendInfo info)
            {
                this.infoResponse = info;
                this.auto.Set();
            }

            public OltMessaging.MessageSendInfo GetResponse()
            {
                this.auto.WaitOne();
                return this.infoResponse;
            }

            private AutoResetEvent auto = new AutoResetEvent(false);
            private OltMessaging.MessageSendInfo infoResponse = null;
        }

        #endregion

        #region delegates

        /// <summary>
        /// Used for user registered functions to handle a receive transaction with stats on how the transaction went
        /// </summary>
        /// <param name="result">Result of the message send</param>
        public delegate void MessageSendDelegate(MessageSendInfo result);
        /// <summary>
        /// What the user registered for events are registered with in the driver.
        /// </summary>
        /// <param name="m">The message which was sent</param>
        /// <param name="bytes">The raw bytes of the message via the transaction</param>
        public delegate void MessagePackedUnpacked(OltMessages.Message m, byte[] bytes);
        /// <summary>
        /// Used for invoking a rawbytes handler
        /// </summary>
        /// <param name="bytes">The byte array</param>
        public delegate void MessageRawBytesReceived(byte[] bytes);
        /// <summary>
        /// To Invoke an autonomous message handler
        /// </summary>
        /// <param name="m">The Message</param>
        public delegate void MessageAlerter(OltMessages.Message m);
        /// <summary>
        /// To invoke a timing-stats handler
        /// </summary>
        /// <param name="m">Message</param>
        /// <param name="sendRecvTime">delta-time from send to recv acknowledge.</param>
        public delegate void MessageSendTimeAlerter(OltMessages.Message m, double sendRecvTime);
        /// <summary>
        /// To invoke a Tk autonomous message handler
        /// </summary>
        /// <param name="msg">The autonomous message</param>
        public delegate void TkAutoMessageHandler(TkAutonomousMessage msg);
        #endregion

        #region statics
        /// <summary>
        /// Default settings driver instance -- getters, setters accessed as DriverSettings.XXX
        /// </summary>
        protected DriverSettingsClass ds { get { return OltMessaging.DriverSettings; } }
        /// <summary>
        /// Driver settings accessor
        /// </summary>
        public static DriverSettingsClass DriverSettings
        {
            get
            {
                driverSettingsInternal.UpdateFromFileIfNeeded();
                return driverSettingsInternal;
            }
        }


        private static DriverSettingsClass driverSettingsInternal = new DriverSettingsClass();
        /// <summary>
        /// If an OAM error occurs, should an out-of-band-width error occur, this will, if true, retry  
        /// oamOutOfBandwdithTimeout milliseconds later.  
        /// </summary>
        public static bool OamOobRetrysEnabled = true;

        /// <summary>
        /// This event handler is registered by classes which want to print debug messages
        /// </summary>
        public static event StringSender debugMessages;
        /// <summary>
        /// This event handler is registered by classes that want to be notified when messages are packed and unpacked
        /// </summary>
        public static event MessagePackedUnpacked RxMessage;
        /// <summary>
        /// This event handler is registered by classes that want to be notified when messages are packed and unpacked
        /// </summary>
        public static event MessagePackedUnpacked TxMessage;

        /// <summary>
        /// This event handler is registered by classes that want to be notified when raw frames are received
        /// </summary>
        public static event MessageRawBytesReceived RxMessageRaw;
        /// <summary>
        /// This event handler is registered by classes that want to be notified when raw frames are received
        /// </summary>
        public static event MessageRawBytesReceived TxMessageRaw;
        #endregion

        #region Events
        [Obsolete]
        public event MessageAlerter OnAutonomousMessageSeen;

        public event TkAutoMessageHandler TkAutonomousMessageSeen;

        /// <summary>An autonomous frame that no message unpacks (the frame).</summary>
        public event ByteSender AutonomousFailedParse;

        /// <summary>Raw frames of this driver only (RxMessageRaw/TxMessageRaw report those of every driver).</summary>
        public event MessageRawBytesReceived RxRaw, TxRaw;

        #endregion

        #region locals
        private AutoResetEvent WaitForEventsToProcess = new AutoResetEvent(false);
        private PriorityQueue eventsToReport = new PriorityQueue();
        private AutoResetEvent autonomousMessageSeen = new AutoResetEvent(false);
        private IdiotsSerialPort hostSp = null;

        private bool isEsc = false;
        private byte[] hostByteBuf = new byte[6000];
        private UInt16 curFrameBufLoc = 0;

        private StopWatch objectSw = new StopWatch();

        //sent message info.  This is the hashtable of sent message (correlation tag) to notification/transaction specific information.
        private Hashtable sentMsgTable = Hashtable.Synchronized(new Hashtable());

        private ArrayList exceptionsInEventDispatch = ArrayList.Synchronized(new ArrayList());

        private string oltIPAddress;
        private string hostIPAddress;
        private Int32 oltPort;
        private Int32 hostPort;
        private Hashtable multiAutonomousBuffer = new Hashtable();

        /// <summary>
        /// ip address of the system -- as specified upon construction
        /// </summary>
        public string OltIpAddress
        {
            get { return this.oltIPAddress; }
            set { this.oltIPAddress = value; }
        }
        /// <summary>
        /// ip address of the host -- as specified upon construction
        /// </summary>
        public string HostIpAddress
        {
            get { return this.hostIPAddress; }
            set { this.hostIPAddress = value; }
        }
        /// <summary>
        /// Port of the system -- as specified upon construction
        /// </summary>
        public Int32 OltPort
        {
            get { return this.oltPort; }
            set { this.oltPort = value; }
        }
        /// <summary>
        /// Port of the host -- as specified upon construction
        /// </summary>
        public Int32 HostPort
        {
            get { return this.hostPort; }
            set { this.hostPort = value; }
        }

        private UdpComm _udpComm;
        private Thread eventDispatchThread;
        /// <summary>
        /// correlation tag.
        /// </summary>
        private UInt16 driverInternalCorrTag = 0x1234;
        private long ticksAtStart;
        
        #endregion

        #region constructors

        //basic construtor
        public OltMessaging(string oltIPAddress, Int32 oltPort, string hostIPAddress, Int32 hostPort)
        {
            this.oltIPAddress = oltIPAddress;
            this.oltPort = oltPort;
            this.hostPort = hostPort;
            this.hostIPAddress = hostIPAddress;
            AllConstruct();
        }

        //default constructor
        public OltMessaging()
        {
            this.oltIPAddress = "192.168.1.101";
            this.oltPort = 14113;
            this.hostIPAddress = "192.168.1.100";
            this.hostPort = 14113;
            AllConstruct();
        }

        private void AllConstruct()
        {
            ticksAtStart = objectSw.Ticks_us;
            eventDispatchThread = new System.Threading.Thread(EventDispatch);
            eventDispatchThread.IsBackground = true;
            eventDispatchThread.Name = "Dispatch OLT COM events";
            eventDispatchThread.Start();
        }

        public void Dispose()
        {
            eventDispatchThread.Abort();
        }

        #endregion
        #region Communications methods

        /// <summary>
        /// is the driver already connected?
        /// </summary>
        public bool Connected
        {
            get { return this._udpComm != null || this.hostSp != null; }
        }

        public void Disconnect()
        {
            lock (this)
            {
                if (this._udpComm != null)
                {
                    this._udpComm.Dispose();
                    this._udpComm = null;
                }
                if (this.hostSp != null)
                {
                    this.hostSp.RxByte -= new GotByte(hostSp_RxByte);
                    this.hostSp.Close();
                    this.hostSp = null;
                }
            }
        }

        private TkOltInformation oltInfo;

        public ClassificationContext ClassificatonContext
        {
            get { 
                return new ClassificationContext(1, 1); 
            }
        }

        public TkOltInformation OltInfo
        {
            get { return oltInfo; }
        }

        public void Connect()
        {
            if (!this.Connected)
            {
                lock (this)
                {
                    try
                    {
                        if (this.oltIPAddress.IndexOf("COM") != -1)
                        {
                            debug("Connecting COM " + this.oltIPAddress);
                            string[] split = this.oltIPAddress.Split(new char[] { ':' });
                            this.ConnectToSerial(Int32.Parse(split[1]), Int32.Parse(split[2]));
                        }
                        else
                        {
                            debug("Connecting socket");
                            _udpComm = UdpComm.GetComm(IPAddress.Parse(this.hostIPAddress), this.hostPort,
                                IPAddress.Parse(this.oltIPAddress), this.oltPort);
                            _udpComm.DataRx += new UdpDataRxHandler(UdpComm_DataRx);
                        }

                        oltInfo = new TkOltInformation();
                        SendGet(oltInfo);
                    }
                    catch (Exception e)
                    {
                        this.Disconnect();
                        throw e;
                    }
                }
            }
        }
        #endregion

        #region easy util methods

        private static string Format(byte b)
        {
            return ((b >> 4) & 0xf).ToString("x") + (b & 0xf).ToString("x");
        }


        /// <summary>
        /// This method dumps data interpreted to a string.   Used mostly for debug. 
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string WriteSentBytes(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            int pos = 0;
            UInt16 msgLen = (UInt16)((bytes[4] << 8) | bytes[5]);

            if (bytes[0] == 65)
            {

                pos += 2;  //skip past the version and channel.

                sb.Append("Message Type (format 2): " + (OltMessages.MessageIds)(UInt16)(bytes[pos] << 8 | bytes[pos + 1]) + ": " +
                   Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");
                sb.Append("Correlation Tag: " +
                   Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");

                sb.Append("Length: " +
                   Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");

                sb.Append("Data: ");
                for (; pos < bytes.Length; pos++)
                    sb.Append(Format(bytes[pos]) + " ");
            }
            else
            {
                sb.Append("Message Type (format 1): " + (OltMessages.MessageIds)(UInt16)(bytes[pos] << 8 | bytes[pos + 1]) + ": " +
                    Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");
                sb.Append("Correlation Tag: " +
                    Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");

                sb.Append("Length: " +
                    Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");

                sb.Append("Data: ");
                for (; pos < bytes.Length; pos++)
                    sb.Append(Format(bytes[pos]) + " ");
             }
            return sb.ToString();
        }

        /// <summary>
        /// This method dumps data interpreted to a string.   Used mostly for debug. 
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string WriteRecievedBytes(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                int pos = 0;
                UInt16 msgLen = (UInt16)((bytes[4] << 8) | bytes[5]);

                if (bytes[0] == 65)
                {
                    pos += 2;  //skip past the version and channel.

                    sb.Append("Message Type (format 2): " + (OltMessages.MessageIds)(UInt16)(bytes[pos] << 8 | bytes[pos + 1]) + ": " +
                       Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");
                    sb.Append("Correlation Tag: " +
                       Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");

                    sb.Append("Length: " +
                       Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");
                    sb.Append("Data: ");
                    for (; pos < bytes.Length; pos++)
                        sb.Append(Format(bytes[pos]) + " ");
                }
                else
                {
                    sb.Append("Message Type (format 1): " + (OltMessages.MessageIds)(UInt16)(bytes[pos] << 8 | bytes[pos + 1]) + ": " +
                       Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");
                    sb.Append("Correlation Tag: " +
                       Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");

                    sb.Append("Length: " +
                       Format(bytes[pos++]) + Format(bytes[pos++]) + "\n");
                    sb.Append("Data: ");
                    for (; pos < bytes.Length; pos++)
                        sb.Append(Format(bytes[pos]) + " ");
                }
            }
            catch (Exception)
            {}
            return sb.ToString();
        }

        #endregion
        #region pack/unpack sending methods

        /// <summary>
        /// Send a message to the OLT.  Uses a default number of times to retry the message.  Achtung: the message will
        /// be sent multiple times if the OLT indicates a "no OAM bandwidth" error for OAM messages, if such a response is sent
        /// by the OLT.
        /// </summary>
        /// <param name="toSend"></param>
        /// <returns></returns>
        [Obsolete]
        public OltMessages.Message SendMessage(OltMessages.Message msgToSend)
        {
            return SendMessage(msgToSend, ds.responseTimeoutMs * 1000, -1);
        }

        /// <summary>
        /// Send a message to the OLT.  Uses a default number of times to retry the message.  Achtung: the message will
        /// be sent multiple times if the OLT indicates a "no OAM bandwidth" error for OAM messages, if such a response is sent
        /// by the OLT.
        /// </summary>
        /// <param name="toSend"></param>
        /// <returns></returns>
        [Obsolete]
        public OltMessages.Message SendMessage(OltMessages.Message msgToSend, int timeToWait)
        {
            return SendMessage(msgToSend, timeToWait, -1);
        }

        /// <summary>
        /// Send a message to the OLT.  Retries the transaction if OamOobRetrysEnabled==true and the driver receives an
        /// out of bandwidth error response from the OLT.  Backoff is occurs according to settings set on the driver.
        /// </summary>
        /// <param name="toSend"></param>
        /// <returns></returns>
        private OltMessages.Message SendMessage(OltMessages.Message msgToSend, int timeToWait, int allowRetrys)
        {
            //despite the name "cap", this counts up and keeps track of the number of retrys
            int cap = -1;

            //thus, we only deviate from the default -- ds.maxRetryCount -- at times where allowRetrys is not negative.
            if (!(msgToSend is OltMessages.IAutonomousMessage))
            {
                cap = (allowRetrys < 0) ? ds.maxRetryCount : allowRetrys;

                while (cap > 0)
                {
                    try
                    {
                        if (ds.delayBetwenMessagesMs != 0)
                        {
                            Statistics.InBetweenMessageDelayInsertedMs += (UInt32)ds.delayBetwenMessagesMs;
                            System.Threading.Thread.Sleep(ds.delayBetwenMessagesMs);
                        }
                        OltMessages.Message re = SendMessagePrivate(msgToSend, timeToWait);
                        return re;
                    }
                    catch (Exception e)
                    {
                        Statistics.RetriedMessage++;
                        cap--;
                    }
                }
            }


            if (ds.delayBetwenMessagesMs != 0)
            {
                Statistics.InBetweenMessageDelayInsertedMs += (UInt32)ds.delayBetwenMessagesMs;
                System.Threading.Thread.Sleep(ds.delayBetwenMessagesMs);
            }
            //if something horrible happens -- namely all the tries are used on the first send, we choose to
            //try once more, fortified by the all-knowing OAM OOB responses.  if this also fails, the caller
            //gets to deal with the exceptions.
            cap = ds.oamOutOfBandwidthRetrys;
            while (cap > 0 && OamOobRetrysEnabled)
            {
                try
                {
                    OltMessages.Message re = SendMessagePrivate(msgToSend, timeToWait);
                    return re;
                }
                catch (OltMessages.BadReturnCodeException bad)
                {
                    //backoff, retry if we get an OAM OOB.
                    if (bad.returnCode == OltMessages.ReturnCodes.NoOAMBandwidth)
                    {                                                        
                        Statistics.OamOutOfBandwidthRetries++;
                        Statistics.OamOutOfBandwidthBackoffMs += (UInt32)ds.OutOfBandwdithTimeout;
                        System.Threading.Thread.Sleep(ds.OutOfBandwdithTimeout);

                        cap--;
                    }
                    else
                    {
                        throw bad;
                    }
                }
            }
            return SendMessagePrivate(msgToSend, timeToWait);

        }

        #endregion

        #region Event Handling

        /// <summary>
        ///Event hanlding debug. (gives number of events waiting for dispatch )
        /// </summary>
        public int EventQueueDepth
        {
            get { return eventsToReport.Count; }

        }

        /// <summary>
        /// Hands a completed serial frame to the receive path.
        /// </summary>
        private void SendToHost()
        {

            try
            {
                byte[] msg = new byte[curFrameBufLoc];
                Array.Copy(hostByteBuf, 0, msg, 0, msg.Length);
                debug("Rx message: " + WriteRecievedBytes(msg));
                ReportRxRaw(msg);

                AddToEventQueue(new CallHolder(new ByteSender(this.OnRxAnyMessage), msg));

            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// this function fires when a byte arrives on the serial port.
        /// </summary>
        /// <param name="b"></param>
        private void hostSp_RxByte(byte b)
        {

            if (isEsc)
            {
                if (b == (byte)CliHostEscape.Escape)
                {
                    if (curFrameBufLoc < hostByteBuf.Length)
                        hostByteBuf[curFrameBufLoc++] = b;
                }
                else
                {
                    switch ((CliHostEscape)b)
                    {
                        case CliHostEscape.StartFrame:
                            curFrameBufLoc = 0;
                            break;
                        case CliHostEscape.EndFrame:
                            {

                                CRC32 crc = new CRC32(CRC32.MagicIxnedexCrcPoly);
                                BigEndianBinaryReader br = new BigEndianBinaryReader(new MemoryStream(hostByteBuf, curFrameBufLoc - 4, 4));
                                UInt32 crcIn = br.ReadUInt32();
                                UInt32 crcActual = crc.ComputeHashAsInt(new MemoryStream(hostByteBuf, 0, curFrameBufLoc - 4));

                                if (crcIn == crcActual)
                                {
                                    curFrameBufLoc -= 4;
                                    SendToHost();
                                }
                                else
                                {
                                    Statistics.BadSerialCrc++;
#if DEBUG
                                    System.Diagnostics.Debug.WriteLine("CRC host error\n");
#endif
                                }
                            }
                            break;
                    }
                }
                isEsc = false;
            }
            else
            {
                if (b == (byte)CliHostEscape.Escape)
                {
                    isEsc = true;
                }
                else
                {
                    if (curFrameBufLoc < hostByteBuf.Length)
                        hostByteBuf[curFrameBufLoc++] = b;
                }
            }
        }

        /// <summary>
        /// serial port connect.
        /// </summary>
        /// <param name="portNum"></param>
        /// <param name="baud"></param>
        private void ConnectToSerial(int portNum, int baud)
        {
            this.hostSp = new IdiotsSerialPort();
            this.hostSp.port = portNum;

            if (JH.CommBase.CommBase.PortStatus.Available == this.hostSp.IsPortAvailable("COM" + portNum))
            {
                this.hostSp = new IdiotsSerialPort();
                this.hostSp.port = portNum;

                try
                {
                    this.hostSp.SetBaud(9600);
                    this.hostSp.Open();

                    this.hostSp.SendCommand("\n");
                    this.hostSp.SendCommand("\n");

                    this.hostSp.SendCommand("/uart/setbaud " + baud + "\n");
                }
                catch (Exception)
                {
                }
                finally
                {
                    System.Threading.Thread.Sleep(750);
                    this.hostSp.Close();
                }
                System.Threading.Thread.Sleep(100);
                this.hostSp = new IdiotsSerialPort();
                this.hostSp.port = portNum;
                this.hostSp.SetBaud(baud);
                this.hostSp.Open();

                this.hostSp.SendCommand(string.Format("\n"));
                this.hostSp.SendCommand(string.Format("\n"));
                this.hostSp.SendCommand(string.Format("/mfi/hostCli\n"));

                System.Threading.Thread.Sleep(750);
                this.hostSp.WriteByte((byte)1);
                this.hostSp.WriteByte((byte)2);
                this.hostSp.WriteByte((byte)3);
                this.hostSp.WriteByte((byte)CliHostEscape.Escape);
                this.hostSp.WriteByte((byte)1);

                this.hostSp.RxByte += new GotByte(hostSp_RxByte);

            }
            else
            {
                throw new Exception("Could not open serial: " + portNum + " " + this.hostSp.IsPortAvailable("COM" + portNum));
            }
        }

        /// <summary>
        /// handle all rx messages.
        /// </summary>
        /// <param name="data"></param>
        void UdpComm_DataRx(byte[] data)
        {
            Statistics.FramesRxDirectlyFromSocket++;
            debug("Rx message: " + WriteRecievedBytes(data));
            ReportRxRaw(data);

            AddToEventQueue(new CallHolder(new ByteSender(this.OnRxAnyMessage), data));
        }

        void AddToEventQueue(CallHolder c)
        {
            AddToEventQueue(0, c);
        }

        void AddToEventQueue(long usFromNow, CallHolder c)
        {
            lock (eventsToReport)
            {
                eventsToReport.Enqueue(new EventToReportHolder(objectSw.Ticks_us + usFromNow, c));
            }
            this.WaitForEventsToProcess.Set();
        }

        private ushort GetNewCorrTag()
        {
            ushort ctag;
            lock (this)
            {
                ctag = driverInternalCorrTag++;
            }
            return ctag;
        }

        private void EventDispatch()
        {
            while (true)
            {
                try
                {
                    long maxIdleWaitTime_us = 200000;

                    #region determine if there is a backed up event to current outie
                    // so lock the queue and when we do something, wake us up
                    EventToReportHolder front;
                    if (eventsToReport.Count != 0)
                    {
                        lock (eventsToReport)
                        {
                            front = (EventToReportHolder)eventsToReport.Front();
                        }
                        maxIdleWaitTime_us = front.reportAtTicks - objectSw.Ticks_us;
                    }
                    #endregion

                    if (maxIdleWaitTime_us >= 0)
                        WaitForEventsToProcess.WaitOne(new TimeSpan(maxIdleWaitTime_us * 10 /*100 ns resolution*/), false);

                    while (true)
                    {
                        if (eventsToReport.Count == 0)
                            break;

                        #region Retreive Events (if there are any)
                        // Process events which are due (empty the queue completely)
                        front = null;

                        lock (eventsToReport)
                        {
                            front = (EventToReportHolder)eventsToReport.Front();
                            long nowus = objectSw.Ticks_us;

                            if (front.reportAtTicks < nowus)
                            {
                                long dueTimeToReceive = front.reportAtTicks - ticksAtStart;
                                long timeSinceStart = objectSw.Ticks_us - ticksAtStart;

                                eventsToReport.Dequeue();
                            }
                            else
                            {
                                break;
                            }
                        }
                        #endregion

                        #region if there is a thing to call.. call it.
                        if (front != null)
                        {
                            //*************** DISPATCH THE DELEGATE ****************
                            if (this.ds.UseThreadPoolToDispatchEvents)
                            {
                                int tryCount = 0;
                                while (!ThreadPool.QueueUserWorkItem(new WaitCallback(this.ThreadPoolCallBack), front.c))
                                {
                                    Statistics.RanOutOfThreadsInThreadPool++;
                                    Thread.Sleep(tryCount);
                                    tryCount += 10;
                                }
                            }
                            else
                            {
                                front.c.Exec(); //just call it in certain cases where the thread pool causes hangs.
                            }
                        }
                        #endregion
                    }
                }
                catch (Exception e)
                {
                    if (this.exceptionsInEventDispatch.Count < 10)
                        this.exceptionsInEventDispatch.Add(e);

                    Statistics.ExceptionInEventDispatch++;
                    //do not return, as we cannot support this app failing just because the user did something stupid.
                }
            }
        }

        private void ThreadPoolCallBack(Object o)
        {
            ((CallHolder)(o)).Exec();
        }

        protected void ReportTx(OltMessages.Message m, byte[] bytes)
        {
            if (TxMessage != null)
            {
                AddToEventQueue(new CallHolder(TxMessage, m, bytes));
            }
        }

        protected void ReportRx(OltMessages.Message m, byte[] bytes)
        {
            if (RxMessage != null)
            {
                AddToEventQueue(new CallHolder(RxMessage, m, bytes));
            }
        }

        protected void ReportRxRaw(byte[] bytes)
        {
            if (RxMessageRaw != null)
            {
                RxMessageRaw(bytes);
            }
            if (RxRaw != null)
                RxRaw(bytes);
        }

        protected void ReportTxRaw(byte[] bytes)
        {
            if (TxMessageRaw != null)
            {
                TxMessageRaw(bytes);
            }
            if (TxRaw != null)
                TxRaw(bytes);
        }

        protected void AlertAutonomous(OltMessages.Message m)
        {
            if(OnAutonomousMessageSeen != null)
            {
                AddToEventQueue(new CallHolder(OnAutonomousMessageSeen, m));
            }
        }

        protected void OnTkAutonomousMessageSeen(TkAutonomousMessage msg)
        {
            if (TkAutonomousMessageSeen != null)
                AddToEventQueue(new CallHolder(TkAutonomousMessageSeen, msg));
        }

        private void debug(string s)
        {
            if (debugMessages != null)
            {
                AddToEventQueue(new CallHolder(debugMessages, s));
            }
        }

        #region helper functions to manipulate byte arrays
        private byte[] SubArray(byte[] arr, int start)
        {
            byte[] actual = new byte[arr.Length - start];
            Array.Copy(arr, start, actual, 0, actual.Length);
            return actual;
        }

        private byte[] ConcatinateArray(byte[] first, byte[] second)
        {
            byte[] actual = new byte[first.Length + second.Length];
            Array.Copy(first, 0, actual, 0, first.Length);
            Array.Copy(second, 0, actual, first.Length, second.Length);
            return actual;
        }

        #endregion

        private void HandleMultiPartAutonomous(byte[] msg, UInt16 corrTag, OltMessages.ReturnCodes rc, MessageVersion version,
            byte channel, UInt16 seqnum)
        {
            //if this is a only (no more) and first message, send it out, and remember that no more are expected for this correlation tag
            if (seqnum == 0 && rc == OltMessages.ReturnCodes.MultiPartLast)
            {
                //we can just send out this message, since it is the first.
                BigEndianBinaryWriter bw = new BigEndianBinaryWriter(new MemoryStream(msg));
                if (version == MessageVersion.One)
                    bw.BaseStream.Position = 2;
                else
                    bw.BaseStream.Position = 4;
                
                bw.Write((UInt16)0);
                OltMessages.Message m = OltMessages.AutonomousMessageBuilder.GetAutonomous(msg);
                m.corrTag = corrTag;
                AlertAutonomous(m);
                TkAutonomousMessage tk = TkMessagePacker.UnpackAutonomous(msg, this);
                tk.CorrTag = corrTag;

                OnTkAutonomousMessageSeen(tk);
                ReportRx(m, msg);
                Statistics.AutoRx++;
            }
            //if this is the first of a number of autos.. mark it in the buffer
            else if (rc == OltMessages.ReturnCodes.MultiPart && seqnum == 0)
            {
                lock (multiAutonomousBuffer)
                {
                    if (multiAutonomousBuffer.ContainsKey(corrTag))
                    {
                        Statistics.MultiAutoSeq0AndInHt++;
                    }
                    else
                    {
                        MultiAutoBufferElement e = new MultiAutoBufferElement();
                        e.data = msg;
                        e.lastSeq = seqnum;
                        e.responseSent = false;
                        multiAutonomousBuffer[corrTag] = e;
                        AddToEventQueue(DriverSettings.TimeToWaitforMultiAutoMessageSendsMs * 1000, new CallHolder(new UshortSender(this.ForgetAboutMultiAutoHtEntry), corrTag));
                    }
                }
            }
            //if this is not the first of a number of autos.. 
            //  if we know about it then append it to the old buffer
            //  if we don't know about it, record an error.
            else if (rc == OltMessages.ReturnCodes.MultiPart && seqnum != 0)
            {
                MultiAutoBufferElement e = null;

                lock (multiAutonomousBuffer)
                {
                    if (multiAutonomousBuffer.ContainsKey(corrTag))
                    {
                        e = (MultiAutoBufferElement)multiAutonomousBuffer[corrTag];
                    }
                    else
                    {
                        Statistics.MultiAutoMissedStartMessage++;
                    }
                }

                if (e != null)
                {
                    //prevent from multiple threads attempting to append to e.data.
                    lock (e)
                    {

                        #region just making sure this sequence is in sequence.
                        if (seqnum - 1 != e.lastSeq)
                        {
                            Statistics.MultiAutoOutOfSequenceOrMissingSequence++;
                        }
                        else
                        {
                            e.lastSeq = seqnum;
                        }
                        #endregion

                        if (version == MessageVersion.One)
                            e.data = ConcatinateArray(e.data, SubArray(msg, 10));
                        else
                            e.data = ConcatinateArray(e.data, SubArray(msg, 12));
                    }
                }
            }
            //if this is the last of many autos.. if we know about it, report it.
            else if (rc == OltMessages.ReturnCodes.MultiPartLast && seqnum != 0)
            {
                MultiAutoBufferElement e = null;
                lock (multiAutonomousBuffer)
                {
                    if (multiAutonomousBuffer.ContainsKey(corrTag))
                    {
                        e = (MultiAutoBufferElement)multiAutonomousBuffer[corrTag];
                    }
                    else
                    {
                        Statistics.MultiAutoMissedStartMessage++;
                    }
                }


                if (e != null)
                {
                    lock (e)
                    {
                        if (e.responseSent)
                        {
                            Statistics.MultiAutoMultipleEndResponsesSent++;
                        }
                        else
                        {

                            if (version == MessageVersion.One)                            
                                e.data = ConcatinateArray(e.data, SubArray(msg, 10));
                            else
                                e.data = ConcatinateArray(e.data, SubArray(msg, 12));

                            BigEndianBinaryWriter bw = new BigEndianBinaryWriter(new MemoryStream(e.data));

                            if (version == MessageVersion.One)
                            {
                                bw.BaseStream.Position = 2;
                                bw.Write((UInt16)0);
                                bw.Write((UInt16)(e.data.Length - 6));
                            }
                            else
                            {
                                bw.BaseStream.Position = 4;
                                bw.Write((UInt16)0);
                                bw.Write((UInt16)(e.data.Length - 6 - 2));  //since we count from after the responsecode as of the rev docs, we sub 2
                            }

                            e.responseSent = true;

                            //report the reassembled message.
                            OltMessages.Message m = OltMessages.AutonomousMessageBuilder.GetAutonomous(e.data);
                            AlertAutonomous(m);
                            ReportRx(m, msg);
                            TkAutonomousMessage tk = TkMessagePacker.UnpackAutonomous(e.data, this);
                            tk.CorrTag = corrTag;
                            OnTkAutonomousMessageSeen(tk);
                            Statistics.AutoRx++;
                        }
                    }
                }
            }
            //if multi and not none of the other cases, this shouldn't happen.
            else
            {
                Statistics.MultiAutoBadReturnCode++;
            }
        }
        /// <summary>
        /// sends a response to a send message (which may be multi part)
        /// </summary>
        /// <param name="corrTag"></param>
        /// <param name="msg"></param>
        private void HandleRecievedHostResponse(byte[] msg, UInt16 corrTag, OltMessages.ReturnCodes rc, MessageVersion version,
            byte chan, UInt16 seqNum)
        {
            if (sentMsgTable.ContainsKey(corrTag))
            {
                MessageSendInfo info = (MessageSendInfo)sentMsgTable[corrTag];

                lock (info)
                {
                    if (info.responseSent)
                    {
                        Statistics.ResponseWithEventHandlerAlreadyServiced++;
                    }
                    else
                    {
                        //big switch for dealing with multi-stuff
                        if (rc == OltMessages.ReturnCodes.MultiPart || rc == OltMessages.ReturnCodes.MultiPartLast)
                        {
                            if (seqNum != info.nextSeqNum)
                            {
                                info.result = MessageSendResults.OutOfSequence;
                                info.responseSent = true;

                                AddToEventQueue(new CallHolder(info.callBack, info));
                            }
                            else
                            {
                                info.nextSeqNum++;
                                if (info.data == null)
                                    info.data = msg;
                                else
                                {
                                    if (version == MessageVersion.One)
                                        info.data= ConcatinateArray(info.data, SubArray(msg, 10));
                                    else
                                        info.data = ConcatinateArray(info.data, SubArray(msg, 12));
                                }

                                if (rc == OltMessages.ReturnCodes.MultiPartLast)
                                {
                                    info.result = MessageSendResults.Success;

                                    BigEndianBinaryWriter bw = new BigEndianBinaryWriter(new MemoryStream(info.data));
                                    if (version == MessageVersion.One)
                                    {
                                        bw.BaseStream.Position = 4;
                                        bw.Write((UInt16)(info.data.Length - 6));
                                    }
                                    else
                                    {
                                        bw.BaseStream.Position = 6;
                                        bw.Write((UInt16)(info.data.Length - 6 - 2)); //since we count from after the responsecode as of the rev docs, we sub 2
                                    }

                                    info.responseSent = true;

                                    AddToEventQueue(new CallHolder(info.callBack, info));
                                }
                            }
                        }
                        else if (rc != OltMessages.ReturnCodes.MoreToCome)
                        {
                            info.responseSent = true;
                            info.result = MessageSendResults.Success;

                            if (info.moreToComes != null)
                            {
                                info.moreToComes.Add(msg);
                                int hdrLen = (version == MessageVersion.One) ? 8 : 10;
                                info.data = (byte[])info.moreToComes[0];
                                for (int i = 1; i < info.moreToComes.Count; i++)
                                    info.data = ConcatinateArray(info.data, SubArray((byte[])info.moreToComes[i], hdrLen));
                                Array.Copy(msg, 0, info.data, 0, hdrLen);

                                BigEndianBinaryWriter bw = new BigEndianBinaryWriter(new MemoryStream(info.data));
                                if (version == MessageVersion.One)
                                {
                                    bw.BaseStream.Position = 4;
                                    bw.Write((UInt16)(info.data.Length - 6));
                                }
                                else
                                {
                                    bw.BaseStream.Position = 6;
                                    bw.Write((UInt16)(info.data.Length - 6 - 2)); //since we count from after the responsecode as of the rev docs, we sub 2
                                }
                            }
                            else
                            {
                                info.data = msg;
                            }

                            AddToEventQueue(new CallHolder(info.callBack, info));
                        }
                        else
                        {
                            if (info.moreToComes == null)
                                info.moreToComes = new ArrayList();

                            info.moreToComes.Add(msg);  //buffer up the data from all the more-to-comes
                        }
                    }
                }

            }
            else
            {
                Statistics.ResponseForUnknownCorrelationTag++;
            }

        }

        public void SpoofMessageReceive(byte[] fakeMessage)
        {
            ReportRxRaw(fakeMessage);
            AddToEventQueue(new CallHolder(new ByteSender(this.OnRxAnyMessage), fakeMessage));
        }

        private void OnRxAnyMessage(byte[] msg)
        {
            #region all cases based: Pull out the message return code and the correlation tag... both of these we want to know.
            OltMessages.MessageIds mname;
            UInt16 corrTag;
            UInt16 length;
            OltMessages.ReturnCodes rc;
            byte chan;
            MessageVersion version;
            UInt16 seqNum;

            OltMessages.Message.UnpackHeader(msg, out mname, out corrTag, out length, out rc, out chan, out version, out seqNum);
            #endregion

            #region if multi auto
            //first, handle the case of multi-part autonomous messages
            if ((UInt16)mname >= 0x8010)
            {
                HandleMultiPartAutonomous(msg, corrTag, rc, version, chan, seqNum);

                return;
            }
            #endregion

            #region else if autonomous: 
            else if ((UInt16)mname >= 0x8000)
            {
                try
                {
                    OltMessages.Message m = OltMessages.AutonomousMessageBuilder.GetAutonomous(msg);
                    AlertAutonomous(m);
                    ReportRx(m, msg);
                }
                catch
                { }

                try
                { 
                    TkAutonomousMessage tk = TkMessagePacker.UnpackAutonomous(msg, this);
                    tk.CorrTag = corrTag;
                    OnTkAutonomousMessageSeen(tk);
                }
                catch 
                {
                    ByteSender failed = AutonomousFailedParse;
                    if (failed != null)
                        failed(msg);
                }

                Statistics.AutoRx++;
                return;
            }
            #endregion

            #region else it is rx for a request
            else
            {
                HandleRecievedHostResponse(msg, corrTag, rc, version, chan, seqNum);
            }
            #endregion
        }
        /// <summary>
        /// The one method for sending packed messages and receiving packed messages.
        /// </summary>
        /// <param name="toSend"></param>
        /// <returns></returns>
        private OltMessages.Message SendMessagePrivate(OltMessages.Message msgToSend, int timeToWait)
        {
            //Send the packed message to the OLT and waits for a response. Ok to call from multiple threads.
            if (msgToSend is OltMessages.IAutonomousMessage)
                throw new Exception("What made you think it was reasonable to send an autonomous message? (this is now not allowed)");

            StopWatch sw = new StopWatch();

            double socketRespTime = 0.0;

            try
            {
                sw.Reset();
                WaitForResponse sendInfo = new WaitForResponse();

                if (msgToSend is OltMessages.ResetOltMessage)
                {
                    TxMessageToSocket(msgToSend, sendInfo.DriverResponse, 0);
                    return msgToSend;
                }
                else
                {

                        TxMessageToSocket(msgToSend, sendInfo.DriverResponse, timeToWait);

                        MessageSendInfo receiveInfo = sendInfo.GetResponse();

                        switch (receiveInfo.result)
                        {
                            case MessageSendResults.CorrTagAlreadyInUse:
                                throw new CorellationTagAlreadyInUseException(@"Corr tag " + receiveInfo.corrTag + " was already in use!");
                            case MessageSendResults.OltTimeOut:
                                throw new NoOltResponseException(timeToWait, msgToSend, msgToSend.Pack(receiveInfo.corrTag));
                            case MessageSendResults.OutOfSequence:
                                throw new MultiResponseOutOfSequenceException("No response for " + msgToSend);
                            case MessageSendResults.Success:
                                break;
                            default:
                                throw new Exception("Unexpected message result: " + receiveInfo.result);
                        }

                    ReportRx(msgToSend, receiveInfo.data);
                    try
                    {
                        msgToSend.Unpack(receiveInfo.data);
                    }
                    catch (OltMessages.BadReturnCodeException brc)
                    {
                        Statistics.BadResponseRx++;
                        throw new OltMessages.BadReturnCodeException(brc.returnCode, msgToSend.Pack(receiveInfo.corrTag), brc.recvBytes, msgToSend);
                    }

                }

                Statistics.SuccessfulRxTransactions++;
                return msgToSend;
            }
            finally
            {
                this.debug("Entire func " + sw.Trace() + " socket resp " + socketRespTime + " overhead us =" + (sw.Timer_us - socketRespTime));
                OltMessages.Message.debugMessages -= new StringSender(this.debug);
            }
        }

        /// <summary>
        /// Removes the multi-part autonomous buffer entry for a correlation tag.
        /// </summary>
        /// <param name="corrTag">The correlation tag of the buffered message</param>
        void ForgetAboutMultiAutoHtEntry(UInt16 corrTag)
        {
            lock (multiAutonomousBuffer)
            {
                if (multiAutonomousBuffer.ContainsKey(corrTag))
                {
                    multiAutonomousBuffer.Remove(corrTag);
                }
                else
                {
                    Statistics.MultiAutoHtEntryExpectedButNotExistant++;
                }
            }
        }


        /// <summary>
        /// Removes a message send from the table of sent messages.
        /// </summary>
        /// <param name="si">The message pending response</param>
        void ForgetAboutMessage(MessageSendInfo si)
        {
            lock (si)
            {
                if (!si.responseSent)
                {
                    Statistics.ResponseAfterMessageTimedOut++;
                }

                sentMsgTable.Remove(si.corrTag);
            }
        }


        /// <summary>
        /// Checks to see if the message send has already been service.  If not,
        /// the OLT has timed out in its response, and it services
        /// the message send (by queueing the callback function) with a 
        /// timed-out message send info.
        /// 
        /// If the message has already been serviced, it indicates that the message
        /// completed in an acceptable time.
        /// </summary>
        /// <param name="si">The message send info opacue instance of a pending message send</param>
        void TimeOutCheck(MessageSendInfo si)
        {
            lock (si)
            {
                if (!si.responseSent)
                {
                    si.responseSent = true;
                    si.result = MessageSendResults.OltTimeOut;
                    Statistics.MessageResponseTimeouts++;
                    AddToEventQueue(new CallHolder(si.callBack, si));
                }
            }

        }

        public string ExceptionsInEventQueue()
        {
            string s = "";
            foreach (System.Exception e in this.exceptionsInEventDispatch)
            {
                s += "\n\n" + e.Message + "\n" + e.StackTrace;
            }

            return s;
        }

        public void SendDelete(TkMessage msg)
        {
            SendTkMessage(MessageTypes.Delete, msg);
        }

        public void SendDelete(TkMessage msg, int timeOutUs)
        {
            SendTkMessage(MessageTypes.Delete, msg, timeOutUs);

        }

        public void SendAdd(TkMessage msg)
        {
            SendTkMessage(MessageTypes.Add, msg);
        }

        public void SendAdd(TkMessage msg, int timeOutUs)
        {
            SendTkMessage(MessageTypes.Add, msg, timeOutUs);
        }

        public void SendSet(TkMessage msg)
        {
            SendTkMessage(MessageTypes.Set, msg);
        }

        public void SendSet(TkMessage msg, int timeOutUs)
        {
            SendTkMessage(MessageTypes.Set, msg, timeOutUs);
        }

        public void SendGet(TkMessage msg)
        {
            SendTkMessage(MessageTypes.Get, msg);
        }

        public void SendGet(TkMessage msg, int timeOutUs)
        {
            SendTkMessage(MessageTypes.Get, msg, timeOutUs);
        }

        public void SendAct(TkMessage msg)
        {
            SendTkMessage(MessageTypes.Act, msg);
        }

        public void SendAct(TkMessage msg, int timeOutUs)
        {
            SendTkMessage(MessageTypes.Act, msg, timeOutUs);
        }

        public void SendTkMessage(MessageTypes t, TkMessage msg)
        {
            SendTkMessage(t, msg, ds.responseTimeoutMs * 1000);

        }

        public void SendRaw(byte[] frame)
        {
            this.TxBytesToSocket(frame);
        }

        public void SendTkMessage(MessageTypes t, TkMessage msg, int respTimeoutUs)
        {
            byte[] resp;

            //first send tries, retry for any exception thrown.
            int cap = ds.maxRetryCount;
            while (cap > 0)
            {
                try
                {
                    if (ds.delayBetwenMessagesMs != 0)
                    {
                        Statistics.InBetweenMessageDelayInsertedMs += (UInt32)ds.delayBetwenMessagesMs;
                        System.Threading.Thread.Sleep(ds.delayBetwenMessagesMs);
                    }
                    UInt16 ctag = GetNewCorrTag();
                    resp = SendTkMessagePrivate(msg, ctag, TkMessagePacker.PackTkMessage(ctag, msg, t, this), respTimeoutUs);
                    TkMessagePacker.UnpackTkMessage(resp, msg, t, this);
                    return;
                }
                catch (Exception e)
                {
                    Statistics.RetriedMessage++;
                    cap--;
                }
            }

            if (ds.delayBetwenMessagesMs != 0)
            {
                Statistics.InBetweenMessageDelayInsertedMs += (UInt32)ds.delayBetwenMessagesMs;
                System.Threading.Thread.Sleep(ds.delayBetwenMessagesMs);
            }

            //the above loop should already have been a sufficient number of tries
            //however, if something (for whatever reason) exhausts all the tries upon
            //the first send -- namely, something which is really hard to recover from
            //(such as a bad olt response) -- we try once more, fortified by the
            //all-knowing OOMError case.
            cap = ds.oamOutOfBandwidthRetrys;
            while (cap > 0 && OamOobRetrysEnabled)
            {
                try
                {
                    UInt16 ctag = GetNewCorrTag();
                    resp = SendTkMessagePrivate(msg, ctag, TkMessagePacker.PackTkMessage(ctag, msg, t, this), respTimeoutUs);
                    TkMessagePacker.UnpackTkMessage(resp, msg, t, this);
                    return;
                }
                catch (OltMessages.BadReturnCodeException bad)
                {
                    //backoff, retry if we get an OAM OOB.
                    if (bad.returnCode == OltMessages.ReturnCodes.NoOAMBandwidth)
                    {
                        Statistics.OamOutOfBandwidthRetries++;
                        Statistics.OamOutOfBandwidthBackoffMs += (UInt32)ds.OutOfBandwdithTimeout;
                        System.Threading.Thread.Sleep(ds.OutOfBandwdithTimeout);
                        cap--;
                    }
                    else
                    {
                        throw bad;
                    }
                }
            }
            UInt16 newCtag = GetNewCorrTag();
            resp = SendTkMessagePrivate(msg, newCtag, TkMessagePacker.PackTkMessage(newCtag, msg, t, this), respTimeoutUs);
            TkMessagePacker.UnpackTkMessage(resp, msg, t, this);            
        }

        #region SendTkMessagePrivate
        /// <summary>
        /// private send tk message, does all the hard stuff
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ctag"></param>
        /// <param name="packed"></param>
        /// <param name="usToWait"></param>
        /// <returns></returns>
        private byte[] SendTkMessagePrivate(TkMessage msg, UInt16 ctag, byte[] packed, int usToWait)
        {
            //first, spin off the packed message.

            StopWatch sw = new StopWatch();

            WaitForResponse sendInfo = new WaitForResponse();

            MemoryStream ms = new MemoryStream();

            if (msg is VelvaLin.NetworkParams.TkOltReset)
            {
                TxMessageToSocket(ctag, packed, sendInfo.DriverResponse, 0);
                return new byte[0];
            }
            else
            {
                TxMessageToSocket(ctag, packed, sendInfo.DriverResponse, usToWait);

                MessageSendInfo receiveInfo = sendInfo.GetResponse();

                switch (receiveInfo.result)
                {
                    case MessageSendResults.CorrTagAlreadyInUse:
                        throw new CorellationTagAlreadyInUseException(@"Corr tag " + receiveInfo.corrTag + " was already in use!");
                    case MessageSendResults.OltTimeOut:
                        throw new NoOltResponseException(usToWait, msg, packed);
                    case MessageSendResults.OutOfSequence:
                        throw new MultiResponseOutOfSequenceException("No response for " + msg);
                    case MessageSendResults.Success:
                        break;
                    default:
                        throw new Exception("Unexpected message result: " + receiveInfo.result);
                }

                this.debug("Total time " + sw.Trace());

                return receiveInfo.data;
            }
        }
        #endregion

        #region Send and Receive code

        private void TxMessageToSocket(OltMessages.Message toSend, MessageSendDelegate callBack, long timeToWaitUs)
        {
            //first set the correlation tag
            ushort ctag = GetNewCorrTag();
            byte[] packed = toSend.Pack(ctag);
            debug("Packed message:\n"+WriteSentBytes(packed));

            TxMessageToSocket(ctag, packed,callBack,timeToWaitUs);
            ReportTx(toSend, packed);
            Statistics.MessagesTx++;

        }

        /// <summary>
        /// Registers the message send, queues its timeout and clean-up, and transmits the bytes.
        /// </summary>
        /// <param name="corrTagSent"></param>
        /// <param name="toSocket"></param>
        /// <param name="callBack"></param>
        /// <param name="timeToWaitUs"></param>
        private void TxMessageToSocket(UInt16 corrTagSent, byte[] toSocket, MessageSendDelegate callBack, long timeToWaitUs)
        {
            //make a new response info message and setup the SendDelegates

            MessageSendInfo info = new MessageSendInfo();
            info.callBack = callBack;
            info.corrTag = corrTagSent;

            //check to see if the correlation tag is already in use
            if (sentMsgTable.Contains(corrTagSent))
            {
                //response is a callback for a bad send (so ctag already in use)
                info.result = OltMessaging.MessageSendResults.CorrTagAlreadyInUse;

                debug("CORRELATION TAG ALREADY IN USE");
                Statistics.CorrTagAlreadyInUse++;
                AddToEventQueue(new CallHolder(info.callBack, info));
                return;
            }
            else
            {
                //otherwise, register this message as the send-info for this corr-tag 
                sentMsgTable[corrTagSent] = info;
            }

            //QUEUE A TIMEOUT
            AddToEventQueue(timeToWaitUs, new CallHolder(new MessageSendDelegate(this.TimeOutCheck), info));
            AddToEventQueue(ds.TimeToRememberMessageSendsMs * 1000, new CallHolder(new MessageSendDelegate(this.ForgetAboutMessage), info));
            TxBytesToSocket(toSocket);
        }

        #endregion
        private void TxBytesToSocket(byte[] toSocket)
        {
            if (this.hostSp == null)
            {
                lock (this._udpComm)
                {
                    _udpComm.Send(toSocket);
                }
            }
            else
            {
                //compute CRC32 and write to bytes to serial port
                MemoryStream ms = new MemoryStream();
                BigEndianBinaryWriter bw = new BigEndianBinaryWriter(ms);
                ms.Write(toSocket, 0, toSocket.Length);
                ms.Position = 0;
                uint crcOut = (new CRC32(CRC32.MagicIxnedexCrcPoly)).ComputeHashAsInt(ms);
                bw.Write(crcOut);
                toSocket = ms.ToArray();
                
                //now pack up for serial port.

                MemoryStream ms2 = new MemoryStream();

                ms2.WriteByte((byte)CliHostEscape.Escape);
                ms2.WriteByte((byte)CliHostEscape.StartFrame);

                foreach (byte b in toSocket)
                {
                    if (b == (byte)CliHostEscape.Escape)
                        ms2.WriteByte(b);

                    ms2.WriteByte(b);
                }

                ms2.WriteByte((byte)CliHostEscape.Escape);
                ms2.WriteByte((byte)CliHostEscape.EndFrame);

                lock (this.hostSp)
                {
                    this.hostSp.WriteBytes(ms2.ToArray());
                }
            }

            ReportTxRaw(toSocket);
        }
        #endregion
    }
}
