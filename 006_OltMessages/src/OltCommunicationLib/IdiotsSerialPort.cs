/*
 * Wraps a System.IO.Ports SerialPort named "COM" plus the port number behind SerialPortBase. Open
 * builds the port with the stored baud and hooks DataReceived, and Close unhooks and drops it.
 * SetBaud also applies to an open port, while a new port number only counts from the next Open.
 * Each received chunk is split into single bytes, and each byte goes to the base's OnRecievedByte
 * and then to RxByte subscribers. Writes go straight to sp, so Open must come first.
 */
using System;
using System.IO.Ports;
using System.Xml;
using GenericSerialPort;

namespace OltCommunicationLib
{
    public delegate void GotByte(byte b);

    /// <summary>
    /// The serial host link ("COMn"), on the System.IO.Ports serial port. Received bytes are
    /// raised one at a time on RxByte.
    /// </summary>
    public class IdiotsSerialPort : SerialPortBase
    {
        public int port;
        private int baud = 9600;
        private SerialPort sp;

        public new event GotByte RxByte;

        /// <summary>
        /// Port 3 gives "COM3"; the name is rebuilt on each use, so it follows later changes to
        /// port.
        /// </summary>
        private string PortName { get { return "COM" + port; } }

        public JH.CommBase.CommBase.PortStatus IsPortAvailable(string name)
        {
            return Array.IndexOf(SerialPort.GetPortNames(), name) >= 0 ? JH.CommBase.CommBase.PortStatus.Available : JH.CommBase.CommBase.PortStatus.Absent;
        }

        public void SetBaud(int baud)
        {
            this.baud = baud;
            if (sp != null)
                sp.BaudRate = baud;
        }

        public override bool IsOpen { get { return sp != null && sp.IsOpen; } }

        public override bool IsAvailable { get { return IsPortAvailable(PortName) == JH.CommBase.CommBase.PortStatus.Available; } }

        public override void Open()
        {
            // This guard keeps a second SerialPort from being made while one is open.
            if (IsOpen)
                return;
            sp = new SerialPort(PortName, baud);
            sp.DataReceived += sp_DataReceived;
            sp.Open();
        }

        public override void Close()
        {
            if (sp != null)
            {
                // The handler is unhooked before Close, and sp is then set to null, so IsOpen
                // turns false and the next Open builds a fresh port.
                sp.DataReceived -= sp_DataReceived;
                sp.Close();
                sp = null;
            }
        }

        private void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort s = (SerialPort)sender;
            byte[] buf = new byte[s.BytesToRead];
            // Only what is buffered now is read; n may be below the array length, so the loop runs
            // to n.
            int n = s.Read(buf, 0, buf.Length);
            for (int i = 0; i < n; i++)
            {
                OnRecievedByte(buf[i]);
                // The handler is copied to a local so a subscriber leaving between the null check
                // and the call cannot null it.
                GotByte h = RxByte;
                if (h != null)
                    h(buf[i]);
            }
        }

        public void SendCommand(string command)
        {
            SendLine(command);
        }

        protected override void SendLine(string line)
        {
            sp.Write(line);
        }

        public override void PrintToCli(string line)
        {
            SendLine(line);
        }

        public override void WriteByte(byte someByte)
        {
            WriteBytes(new byte[] { someByte });
        }

        public void WriteBytes(byte[] bytes)
        {
            sp.Write(bytes, 0, bytes.Length);
        }

        public override void ToXml(XmlTextWriter txt)
        {
            txt.WriteStartElement(GetType().Name);
            txt.WriteAttributeString("port", port.ToString());
            txt.WriteAttributeString("baud", baud.ToString());
            txt.WriteEndElement();
        }
    }
}
