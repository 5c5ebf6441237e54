/*
 * Holds one connection to an OLT, described by a NamedConnectionInfo, along with the OltTemplate
 * and StateManager built on top of it. Connect creates all three on first use. On later calls it
 * reuses them, stopping the StateManager and resetting the OLT to Initial. Disconnect stops the
 * manager, closes the connection and resets the OLT. The OLT's BatchUpdateEnded event is forwarded
 * as BatchChangesEnded, with the session as sender.
 */
using System;

using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui
{
    public class Session
    {
        public NamedConnectionInfo ConnectionInfo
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

        /// <summary>
        /// Created stays true after a disconnect, because conn is kept for reuse.
        /// </summary>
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
        
        /// <summary>
        /// True while the OLT is in a batch update (OltTemplate.StartBatchUpdate); views skip
        /// refreshing until BatchChangesEnded.
        /// </summary>
        public bool BatchChangesRequested
        {
            get { return olt != null && olt.InBatchUpdate; }
        }

        public event EventHandler BatchChangesEnded;

        private NamedConnectionInfo connInfo = null;
        private TemplateConnection conn = null;
        private OltTemplate olt = null;
        private StateManager stateMan = null;

        public Session(NamedConnectionInfo connInfo)
        {
            if (connInfo == null)
                throw new ArgumentNullException("connInfo");

            this.connInfo = connInfo;
        }

        public void Connect()
        {
            // The settings hold from the first connect on, even before the Settings dialog is used.
            ApplyOltConnectionSettings();
            bool succeeded = false;
            try
            {
                // The connection object is made once and reused by each later Connect.
                if (conn == null)
                {
                    conn = new TkOltConnection();
                    conn.Info = connInfo;
                }

                conn.Connect();

                // On a reconnect, olt and stateMan both exist, so they are kept and reset rather
                // than rebuilt. If only one of them exists, the state is treated as invalid and an
                // exception is thrown.
                if (olt != null && stateMan != null)
                {
                    stateMan.Stop();
                    olt.State = OltTemplate.States.Initial;
                }
                else if (olt == null && stateMan == null)
                {
                    olt = new OltTemplate();
                    olt.SetComm(conn);
                    // The handler checks for null because BatchChangesEnded may have no
                    // subscribers.
                    olt.BatchUpdateEnded += (sender, e) => { if (BatchChangesEnded != null) BatchChangesEnded(this, EventArgs.Empty); };
                    stateMan = new StateManager(olt);
                }
                else
                    throw new ApplicationException("Invalid Session state on Connect()");

                succeeded = true;
            }
            finally
            {
                // Any exception from this block leaves the session disconnected, and the exception
                // still propagates to the caller.
                if (!succeeded)
                    this.Disconnect();
            }
        }

        /// <summary>
        /// Pushes the OLT connection settings (response timeout, retries) to the driver, which
        /// keeps them for all connections.
        /// </summary>
        public void ApplyOltConnectionSettings()
        {
            OltCommunicationLib.OltMessaging.DriverSettings.responseTimeoutMs = Settings.Current.OltResponseTimeout;
            OltCommunicationLib.OltMessaging.DriverSettings.maxRetryCount = Settings.Current.NumRetries;
        }

        /// <summary>
        /// Each step is guarded, so Disconnect can run in any state, including from Connect's
        /// failure path before olt exists. Setting State to Initial makes the next Connect start
        /// the OLT from the beginning.
        /// </summary>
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
