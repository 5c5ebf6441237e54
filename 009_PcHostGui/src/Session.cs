using System;

using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui
{
    /// <summary>
    /// Owns one connection, its OLT template and state manager for a single ConnectionInfo; the
    /// connection is created once and reused across reconnects.
    /// </summary>
    public class Session
    {
        public ConnectionInfo ConnectionInfo
        {
            get { return connInfo; }
        }

        public TemplateConnection Connection
        {
            get { return conn; }
        }

        public bool Connected
        {
            get
            {
                return conn != null && conn.Connected;
            }
        }

        public bool Created
        {
            get
            {
                return conn != null;
            }
        }

        public OltTemplate Olt
        {
            get { return olt; }
        }

        public StateManager StateManager
        {
            get { return stateMan; }
        }
        
        private ConnectionInfo connInfo = null;
        private TemplateConnection conn = null;
        private OltTemplate olt = null;
        private StateManager stateMan = null;

        public Session(ConnectionInfo connInfo)
        {
            if (connInfo == null)
                throw new ArgumentNullException("connInfo");

            this.connInfo = connInfo;
        }

        public void Connect()
        {
            bool succeeded = false;
            try
            {
                if (conn == null)
                {
                    conn = new TkOltConnection();
                    conn.Info = connInfo;
                }

                conn.Connect();

                // On reconnect the existing template and state manager are reused: the manager is
                // stopped and the state reset to Initial.
                if (olt != null && stateMan != null)
                {
                    stateMan.Stop();
                    olt.State = OltTemplate.States.Initial;
                }
                else if (olt == null && stateMan == null)
                {
                    olt = new OltTemplate();
                    olt.SetComm(conn);
                    stateMan = new StateManager(olt);
                }
                else
                    throw new ApplicationException("Invalid Session state on Connect()");

                succeeded = true;
            }
            finally
            {
                // Any failure during connect or setup tears the session down so it is not left
                // half connected.
                if (!succeeded)
                    this.Disconnect();
            }
        }

        public void Disconnect()
        {
            if (stateMan != null)
                stateMan.Stop();
            if (conn != null && conn.Connected)
                conn.Disconnect();
            if (olt != null)
                olt.State = OltTemplate.States.Initial;
        }
    }
}
