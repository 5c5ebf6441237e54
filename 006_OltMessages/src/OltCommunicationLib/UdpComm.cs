/*
 * Shares one UdpClient among all UdpComm objects bound to the same host endpoint, kept in a static
 * dictionary under a lock. GetComm makes the socket and its background receive thread on first use
 * of a host endpoint, and adds the new comm to that socket's list. Dispose removes the comm, and
 * the last one out closes the socket. Each received datagram goes to every comm whose OLT endpoint
 * equals the sender's address and port.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Utilities;

namespace OltCommunicationLib
{
    /// <summary>
    /// UDP link between a host address and an OLT. Connections with the same host address and port
    /// share one socket; each datagram from the OLT address is one message, raised on DataRx.
    /// </summary>
    public class UdpComm : IDisposable
    {
        private class HostSocket
        {
            public UdpClient client;
            public bool closed;
            public List<UdpComm> comms = new List<UdpComm>();
        }

        /// <summary>
        /// The dictionary is keyed by IPEndPoint, which compares by address and port, so two
        /// GetComm calls with equal host values share one entry.
        /// </summary>
        private static readonly Dictionary<IPEndPoint, HostSocket> sockets = new Dictionary<IPEndPoint, HostSocket>();

        private readonly IPEndPoint hostEp;
        private readonly IPEndPoint oltEp;
        private HostSocket sock;

        public event UdpDataRxHandler DataRx;

        private UdpComm(IPEndPoint hostEp, IPEndPoint oltEp)
        {
            this.hostEp = hostEp;
            this.oltEp = oltEp;
        }

        public static UdpComm GetComm(IPAddress hostIp, int hostPort, IPAddress oltIp, int oltPort)
        {
            UdpComm c = new UdpComm(new IPEndPoint(hostIp, hostPort), new IPEndPoint(oltIp, oltPort));
            lock (sockets)
            {
                HostSocket s;
                if (!sockets.TryGetValue(c.hostEp, out s))
                {
                    s = new HostSocket();
                    try
                    {
                        // If binding fails, nothing is stored, so a later call tries again.
                        s.client = new UdpClient(c.hostEp);
                    }
                    catch (SocketException e)
                    {
                        throw new UdpCommException("Cannot open UDP " + c.hostEp + ": " + e.Message, e);
                    }
                    sockets[c.hostEp] = s;
                    Thread t = new Thread(Receive);
                    // The thread is background, so it alone does not keep the process running.
                    t.IsBackground = true;
                    t.Name = "UdpComm " + c.hostEp;
                    t.Start(s);
                }
                s.comms.Add(c);
                c.sock = s;
            }
            return c;
        }

        private static void Receive(object o)
        {
            HostSocket s = (HostSocket)o;
            while (true)
            {
                IPEndPoint from = null;
                byte[] data;
                try
                {
                    data = s.client.Receive(ref from);
                }
                catch (SocketException)
                {
                    // Dispose sets closed before Close, so a receive broken by the close ends the
                    // thread; other socket errors are skipped and receiving goes on.
                    if (s.closed)
                        return;
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                UdpComm[] comms;
                lock (sockets)
                    comms = s.comms.ToArray();
                foreach (UdpComm c in comms)
                {
                    UdpDataRxHandler h = c.DataRx;
                    if (h != null && c.oltEp.Equals(from))
                        h(data);
                }
            }
        }

        public void Send(byte[] data)
        {
            try
            {
                // sock is null after Dispose, so Send needs a comm that has not been disposed.
                sock.client.Send(data, data.Length, oltEp);
            }
            catch (SocketException e)
            {
                throw new UdpCommException("Cannot send to " + oltEp + ": " + e.Message, e);
            }
        }

        public void Dispose()
        {
            lock (sockets)
            {
                // A second Dispose finds sock null and does nothing.
                if (sock == null)
                    return;
                sock.comms.Remove(this);
                if (sock.comms.Count == 0)
                {
                    sockets.Remove(hostEp);
                    sock.closed = true;
                    sock.client.Close();
                }
                sock = null;
            }
        }
    }
}
