using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;

using OltCommunicationLib;

using PcHostGui.CustomStats;
using PcHostGui.Plugin;
using PcHostGui.Properties;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.ONU_Templates;

using SharedControls.MessageEditor;

using Ixnedex.PcHostGui.Plugin;

using Utilities;

namespace PcHostGui
{
    /// <summary>
    /// It's the main form of our fine fine project
    /// </summary>
    public class FormMain : Form
    {
        #region Local constants

        /// <remarks>
        /// These frames are always supressed from being logged because they
        /// happen automatically, every X seconds, without user knowing.
        /// </remarks>
        private static readonly ushort[] AlwaysSupressMsgIDs = new ushort[] { 11 /* Link heartbeat */, 20 /* Alarm heartbeat */, 553 /* Response message to link heartbeat */ };

        // The name of the log file that contains debug messages
        public static readonly string DebugMessagesPath = Path.Combine(Application.StartupPath, "debug.log");

        /// <summary>
        /// These IDs are logged or hidden depending on the matching Log* settings in
        /// ShouldPrintMessage.
        /// </summary>
        const ushort ID_GET_ALARMS = 372;
        const ushort ID_AUTO_ALARM = 32794;
        const ushort ID_GPIO_CHANGE = 32772;
        const ushort ID_STATS = 312;
        const ushort ID_OAM_DEBUG = 32787;

        const float LOGO_WIDTH = 0.3f; // percentage the logo takes up

        const int INFINITE_RESP_TIME = 2147483; // ms, used for debug stuff

        private Bitmap _logo = null;

        /// <summary>
        /// The last frames entered, offered again the next time each dialog opens.
        /// </summary>
        private byte[] _spoofFrame = null;
        private byte[] _arbitraryFrame = null;

        private FormLogWatcher _logWatcher = null; // window to show debugging log

        #endregion

        #region Local members

        // This is set to true when closing the form and waiting for all background threads to finish.
        // It stops the serial/ethernet connections from trying to handle anything, in order to prevent
        // a possible deadlock since the GUI thread is waiting for the background threads to die.
        private bool _formClosing = false;

        /// <summary>
        /// One session per enabled connection, kept in step by SyncSessionsAndConnections.
        /// </summary>
        private readonly List<Session> _sessions = new List<Session>();

        /// <summary>
        /// The comm handlers enqueue and the display thread dequeues, always under a lock on this
        /// queue.
        /// </summary>
        private readonly Queue<MessageTransactionData> _messages = new Queue<MessageTransactionData>();
        private readonly AutoResetEvent _messagesAutoReset = new AutoResetEvent(false);

        /// <summary>
        /// MinValue means no message has been displayed yet. Only the display thread writes these.
        /// </summary>
        private DateTime firstMsgTime = DateTime.MinValue;
        private TimeSpan firstMsgTimestamp = TimeSpan.MinValue;

        /// <summary>
        /// Subclass of the MDI client to allow MDI parent form to handle Paint messages
        /// if the MDI client scrolls (Problem fix for Mono)
        /// </summary>
        private SubclassMDIClient _subMDI = new SubclassMDIClient();

        /// <summary>
        /// Subclass of the MDI client to allow MDI parent form to handle Paint messages
        /// if the MDI client scrolls (Problem fix for Mono)
        /// </summary>
        private class SubclassMDIClient : NativeWindow
        {
            private const int WM_HSCROLL = 0x0114;
            private const int WM_VSCROLL = 0x0115;
            protected override void WndProc(ref Message pMsg)
            {
                switch (pMsg.Msg)
                {
                    // Scrolling repaints only the newly exposed strip. The gradient and logo are
                    // laid out on the whole visible area, so the whole client is invalidated.
                    case WM_HSCROLL:
                    case WM_VSCROLL:
                        {

                            MdiClient client = Control.FromHandle(this.Handle) as MdiClient;
                            if (client != null)
                                client.Invalidate();
                        }
                        break;
                }
                // The message is always passed on, so scrolling itself still happens.
                base.WndProc(ref pMsg);
            }
        }
        // Okay for now, but this system deems it "illegal" to put two OLT connections to
        // the same ip address.

        /// <summary>
        /// Holds data complete with timestamp and whether or not the message was
        /// sent to the OLT or received from the OLT
        /// </summary>
        private class MessageTransactionData
        {
            private Boolean sent;

            public OltTemplate BaseOlt { get; private set; }
            public byte[] Data { get; private set; }
            public TimeSpan Timestamp { get; private set; }

            /// <summary>
            /// Null means the header has not been parsed yet. Both values are filled in by DoParse.
            /// </summary>
            private UInt16? messageID = null;
            private MessageTransactionType? type = null;

            public MessageTransactionType Type
            {
                get
                {
                    // Parsing is lazy, so the comm threads that enqueue messages never pay for
                    // header unpacking. The first read of Type or MessageID parses on the display
                    // thread.
                    if (this.type == null)
                        this.DoParse();

                    return this.type.Value;
                }
            }

            public UInt16 MessageID
            {
                get
                {
                    if (this.messageID == null)
                        this.DoParse();

                    return this.messageID.GetValueOrDefault();
                }
            }

            /// <summary>
            /// ctor
            /// </summary>
            /// <param name="baseOlt">The OLT the message belongs to</param>
            /// <param name="data">Message data</param>
            /// <param name="sent">Whether or not the message was sent to the OLT (and not received)</param>
            /// <param name="timestamp">The receive time for this message</param>
            public MessageTransactionData(OltTemplate baseOlt, Byte[] data, Boolean sent, TimeSpan timestamp)
            {
                this.sent = sent;
                this.BaseOlt = baseOlt;
                this.Data = data;
                this.Timestamp = timestamp;
            }

            /// <summary>
            /// Type is set before the header is unpacked, so it still has a value when unpacking
            /// throws. Only received frames can become Autonomous; transmitted frames always stay
            /// Transmit.
            /// </summary>
            private void DoParse()
            {
                this.type = this.sent ?
                    MessageTransactionType.Transmit : MessageTransactionType.Receive;

                try
                {
                    // The header is unpacked with the direction flag, because sent and received
                    // frames are read differently by MessageHeader.Unpack.
                    var hdr = MessageHeader.Unpack(this.Data, this.sent);
                    this.messageID = hdr.MessageID;
                    if (this.sent == false)
                        this.type = hdr.IsMessageIDAutonomous ?
                            MessageTransactionType.Autonomous : MessageTransactionType.Receive;
                }
                catch { } // not really much we can do here
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Helper property to define automatically setting the background image
        /// when this becomes an MDI Container
        /// </summary>
        [DefaultValue(false)]
        public new bool IsMdiContainer
        {
            get
            {
                return base.IsMdiContainer;
            }
            set
            {
                // The designer assigns this.IsMdiContainer, which goes through this hiding
                // property. The base setter creates the MdiClient searched for below.
                base.IsMdiContainer = value;
                if (value == false)
                    return;

                // Attempt to set the background image as it should be
                for (int i = 0; i < Controls.Count; ++i)
                {
                    if (Controls[i] is MdiClient)
                    {
                        MdiClient cli = (MdiClient)Controls[i];
                        try
                        {
                            // Double-buffering for nicer sizing/scrolling/win-7 niceness
                            Type typeClient = typeof(MdiClient);
                            ControlStyles style =
                                  ControlStyles.UserPaint |
                                   ControlStyles.ResizeRedraw |
                                   ControlStyles.AllPaintingInWmPaint |
                                   ControlStyles.DoubleBuffer;
                            System.Reflection.BindingFlags methodOpts =
                                    (System.Reflection.BindingFlags.Instance |
                                    System.Reflection.BindingFlags.NonPublic);

                            // SetStyle is protected on Control, so reflection is the only way to
                            // turn on double buffering for the MdiClient created by the form. A
                            // SecurityException just leaves the default styles.
                            System.Reflection.MethodInfo setStyle = typeClient.GetMethod("SetStyle", methodOpts);
                            setStyle.Invoke(cli, new object[] { style, true });
                        }
                        catch (System.Security.SecurityException)
                        {
                            //too bad.. * ARMS WITH EMPTY HANDS*
                            //so much for that fancy code, or fabulous flicker.
                        }
                        // The MDI area takes the form's background colour, and its Paint event
                        // draws the gradient and logo.
                        cli.BackColor = this.BackColor;
                        cli.Paint += new
                            System.Windows.Forms.PaintEventHandler(this.MdiClient_Paint);

                        // Save this for later
                        this._mdiClient = cli;
                        // Only the first MdiClient found is set up.
                        return;
                    }
                }

            }
           
        }

        private MdiClient _mdiClient;

        #endregion

        #region Constructors and form setup

        /// <summary>
        /// Constructor, yar!
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
            this._statusBarText.InstanceStatusBar = statusLabelStatusMsg;
            this._statusBarText.InstanceDisplayPanel = 1; // middle/expansible
            this._statusBarText.InstanceUseDefaultText = false;
            statusLabelStatusMsg.Text = "Ready";

            // Kill the debugging log
            try { File.Delete(DebugMessagesPath); } catch { }
        }
        #endregion

        #region Session/connection management and data

        #region Connection methods

        /// <summary>
        /// Attempts to initiate a connection with the provided connection info
        /// </summary>
        /// <param name="cinf">The connection we want to connect to</param>
        private void ConnectWithoutUpdate(NamedConnectionInfo cinf)
        {
            // 1) Find the data in our current data dictionary
            Session session = _sessions.Find(s => s.ConnectionInfo.Equals(cinf));

            // Callers must sync sessions with the enabled connections first. A missing session is
            // treated as a program error, not a connection error.
            if (session == null)
                throw new ApplicationException("Problem connecting! Sessions incorrect!");

            // 2) Check to see if it's already connected
            if (session.Connected)
                return;

            // 3) Attempt to try to connect to the OLT...
            try
            {
                // Any exception from Connect is caught below. A failed connection leaves its
                // session disconnected, and ConnectAll moves on to the next one.
                statusLabelStatusMsg.Text = "Connecting...";
                session.Connect();

                // 5) Attach handler to receive autonomous data parse failures
                session.Connection.AutonomousFailedParse += Connection_AutonomousFailedParse;
                session.Connection.BytesReceivedRaw += Connection_BytesReceivedRaw;
                session.Connection.BytesTransmittedRaw += Connection_BytesTransmittedRaw;

                statusLabelStatusMsg.Text = "Connected Successfully!";
            }
            catch (Exception ex)
            {
                // something bad happened. probably a timeout
                // make sure it's disabled.. kinda redundant, but oh well
                try { session.Disconnect(); }
                catch { }

                // Get only the first line of the error string
                StringReader line = new StringReader(ex.Message);
                statusLabelStatusMsg.Text = string.Format("Error while connecting: {0}", line.ReadLine());
            }
        }

        /// <summary>
        /// Attempts to initiate a connection with the provided connection info
        /// and updates GUI skins
        /// </summary>
        /// <param name="cinf">The connection we want to connect to</param>
        private void ConnectWithUpdate(NamedConnectionInfo cinf)
        {
            // Unlike ConnectAll, this refreshes the GUI after a single connection.
            this.ConnectWithoutUpdate(cinf);

            this.UpdateDeviceTreeConnections();
            this.UpdateConnectionsMenu();
            this.NotifyPluginsOfConnectionChange();
            this.EnableWindowsWithOpenConnections();
        }

        private void ConnectAll()
        {
            foreach (NamedConnectionInfo cinf in Settings.Current.GetAllEnabledConnections())
                this.ConnectWithoutUpdate(cinf);

            // The GUI is refreshed once, after all enabled connections have been tried.
            this.UpdateDeviceTreeConnections();
            this.UpdateConnectionsMenu();
            this.NotifyPluginsOfConnectionChange();
            this.EnableWindowsWithOpenConnections();
        }

        /// <summary>
        /// Closes a connection with the specified connection info and update tekniks
        /// </summary>
        /// <param name="cinf">The connection to close</param>
        private void Disconnect(NamedConnectionInfo cinf)
        {
            // 1) Find the data in our current data dictionary
            var session = _sessions.Find(s => s.ConnectionInfo.Equals(cinf));

            // A connection with no session is not enabled, so there is nothing to close.
            if (session == null)
                return; // most likely we've been put in "disabled" state or something

            // 2) Check to see if we're connected
            if (!session.Connected)
                return; //already disconnected

            // 3) Attempt to close the connection
            try
            {
                statusLabelStatusMsg.Text = "Disconnecting...";

                // Unattach autonomous data parse failures event
                session.Connection.AutonomousFailedParse -= Connection_AutonomousFailedParse;
                session.Connection.BytesReceivedRaw -= Connection_BytesReceivedRaw;
                session.Connection.BytesTransmittedRaw -= Connection_BytesTransmittedRaw;

                session.Disconnect();

                statusLabelStatusMsg.Text = "Disconnected Successfully!";
            }
            catch (Exception ex)
            {
                statusLabelStatusMsg.Text = string.Format("Error while disconnecting: {0}",
                    ex.Message);
            }
            
            // The tree, menu, plugins and windows are refreshed even when disconnecting threw, so
            // they show the state as it now is.
            UpdateDeviceTreeConnections();
            // 5) Update the connections menu
           this.UpdateConnectionsMenu();

            // 6) Alert all plugins to the change in connection status
            NotifyPluginsOfConnectionChange();

            this.DisableWindowsWithClosedConnections();
        }

        /// <summary>
        /// Disconnects from all connections
        /// </summary>
        private void DisconnectAll()
        {
            // Only enabled connections are visited. Disabled ones never have a session.
            foreach (NamedConnectionInfo cinf in Settings.Current.GetAllEnabledConnections())
                this.Disconnect(cinf);
        }

        /// <summary>
        /// Update the device tree to show the set of active connections
        /// </summary>
        private void UpdateDeviceTreeConnections()
        {
            this.deviceTree.SetSessions(this._sessions);
        }

        /// <summary>
        /// Takes the current connection data and updates the connection submenu
        /// to expose per-connection control
        /// </summary>
        private void UpdateConnectionsMenu()
        {
            // Clear out old
            while (this._tsMnuHost.DropDownItems.Count > 3)
                this._tsMnuHost.DropDownItems.RemoveAt(0);

            // Build a list of menu items
            for (Int32 i = 0; i < Settings.Current.Connections.Count; ++i)
            {
                var cinf = Settings.Current.Connections[i];

                var enabled = Settings.Current.GetIsConnectionEnabled(cinf);
                // Disabled connections get a null session and only the enable item. An enabled
                // connection is expected to already have a session, since the branch below reads
                // session.Connected.
                var session = enabled ? this.GetSessionForConnection(cinf) : null;

                // Determine whether or not to show this object, add menu items for it

                var mnuConnection = new ToolStripMenuItem(cinf.GetNameOrDescription());
                // Store information about this port in the menu
                mnuConnection.Tag = session;
                // The label text is recomputed every time the submenu opens, because the
                // connection state can change after the menu was built. Item 0 is always the label
                // added below.
                mnuConnection.DropDownOpening += (sender, e) =>
                {
                    // Centralize all the info about this port into its own little box?
                    var currentToolStrip = (ToolStripMenuItem)sender;
                    var port = (Session)currentToolStrip.Tag;
                    
                    if (port == null)
                        currentToolStrip.DropDownItems[0].Text = "Disabled";
                    else
                    {
                        OltTemplate cur = port.Olt;
                        string text = port.Connected ? cur.GetLabelString() : "Not Connected";
                        currentToolStrip.DropDownItems[0].Text = text;
                    }

                    // The label width is set by hand to the measured text width plus 8 px.
                    using (var gfx = this.CreateGraphics()) // the font sizes aren't constant across computers or gui_emulators :(
                        currentToolStrip.DropDownItems[0].Width = 8 + (int)gfx.MeasureString(currentToolStrip.DropDownItems[0].Text,
                            currentToolStrip.DropDownItems[0].Font).Width;
                };
                // Add the label
                var label = new ToolStripLabel();
                label.Font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold);
                label.ForeColor = Color.DarkGreen;
                mnuConnection.DropDownItems.Add(label);

                // Add enable and disable
                ToolStripMenuItem mnuEnable;
                mnuEnable = new ToolStripMenuItem(enabled ? "Disable Connection" : "Enable Connection");
                this._statusBarText.SetStatusBarText(mnuEnable,
                    enabled ? "Disable the connection" : "Enable the connection");
                mnuEnable.Tag = cinf;
                // The Tag is read at click time. Enabling and disabling both save the setting
                // before the sessions are synced.
                mnuEnable.Click += (sender, e) =>
                {
                    var connection = (NamedConnectionInfo)((ToolStripMenuItem)sender).Tag;
                    if (Settings.Current.GetIsConnectionEnabled(connection))
                    {
                        // Disconnect must run while the session is still in _sessions, because it
                        // looks the session up there. The following sync removes that session once
                        // the connection is no longer enabled.
                        this.Disconnect(connection);
                        Settings.Current.ToggleIsConnectionEnabled(connection);
                        Settings.Current.Save();

                        // Stop managing
                        this.SyncSessionsAndConnections();
                        this.UpdateDeviceTreeConnections();
                        this.UpdateConnectionsMenu();
                        this.NotifyPluginsOfConnectionChange();
                    }
                    else
                    {
                        Settings.Current.ToggleIsConnectionEnabled(connection);
                        Settings.Current.Save();

                        // Start managing
                        this.SyncSessionsAndConnections();
                        this.ConnectWithUpdate(connection);
                    }
                };
                mnuConnection.DropDownItems.Add(mnuEnable);

                if (enabled)
                {
                    // Add menu items for the connection
                    ToolStripMenuItem mnuSubItem;

                    mnuSubItem = new ToolStripMenuItem("&Connect");
                    mnuSubItem.Image = global::PcHostGui.Properties.Resources.connect;
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Connect to the OLT");
                    mnuSubItem.Tag = cinf;
                    // Enabled states are fixed when the menu is built. They stay current because
                    // every connect, disconnect, add and remove rebuilds the menu.
                    mnuSubItem.Enabled = !session.Connected;

                    mnuSubItem.Click += (sender, e) => this.ConnectWithUpdate((NamedConnectionInfo)((ToolStripMenuItem)sender).Tag);
                    mnuConnection.DropDownItems.Add(mnuSubItem);

                    mnuSubItem = new ToolStripMenuItem("&Disconnect");
                    mnuSubItem.Image = global::PcHostGui.Properties.Resources.disconnect;
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Disconnect from the OLT");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = cinf;

                    mnuSubItem.Click += (sender, e) => this.Disconnect((NamedConnectionInfo)((ToolStripMenuItem)sender).Tag);
                    mnuConnection.DropDownItems.Add(mnuSubItem);

                    // Add utilities
                    mnuConnection.DropDownItems.Add(new ToolStripSeparator());

                    mnuSubItem = new ToolStripMenuItem("Re&fresh Network");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Force the OLT to rediscover, refreshing the list of ONUs/links/domains");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = session;

                    mnuSubItem.Click += (sender, e) => ((Session)((ToolStripMenuItem)sender).Tag).StateManager.RediscoverOlt();
                    mnuConnection.DropDownItems.Add(mnuSubItem);

                    mnuSubItem = new ToolStripMenuItem("&Reset");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Reset one or all network devices");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = session;
                    // These handlers read OwnerItem.Tag, the Session stored on the parent "Reset"
                    // item, and not a Tag of their own.
                    mnuSubItem.DropDownItems.Add(new ToolStripMenuItem("&All Devices", null, (sender, e) => { this.ResetDevices((Session)((ToolStripMenuItem)sender).OwnerItem.Tag, true, true); }));
                    mnuSubItem.DropDownItems.Add(new ToolStripMenuItem("All O&NUs", null, (sender, e) => { this.ResetDevices((Session)((ToolStripMenuItem)sender).OwnerItem.Tag, false, true); }));
                    mnuSubItem.DropDownItems.Add(new ToolStripMenuItem("OLT", null, (sender, e) => { this.ResetDevices((Session)((ToolStripMenuItem)sender).OwnerItem.Tag, true, false); }));
                    mnuConnection.DropDownItems.Add(mnuSubItem);

                    mnuSubItem = new ToolStripMenuItem("Restore &Defaults");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Restore network device defaults by erasing NVS");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = session;
                    mnuSubItem.DropDownItems.Add(new ToolStripMenuItem("All O&NUs", null, (sender, e) => { this.EraseNvs((Session)((ToolStripMenuItem)sender).OwnerItem.Tag, false, true); }));
                    mnuConnection.DropDownItems.Add(mnuSubItem);

                    mnuSubItem = new ToolStripMenuItem("&Clean Up");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Clean up various network provisioning");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = session;
                    mnuSubItem.DropDownItems.Add(new ToolStripMenuItem("Delete Unused &Paths", null, (sender, e) =>
                    {
                        // This OLT message set has no command for it: the user is told so.
                        try { ((Session)((ToolStripMenuItem)sender).OwnerItem.Tag).Olt.Paths.GarbageCollect(); }
                        catch (NotSupportedException ex) { ExceptionDialog.ShowDialog(this, ex); }
                    }));
                    mnuConnection.DropDownItems.Add(mnuSubItem);

                    mnuConnection.DropDownItems.Add(new ToolStripSeparator());

                    mnuSubItem = new ToolStripMenuItem("Send &Message...");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Send any message to the OLT and view the response");
                    mnuSubItem.Enabled = session.Connected;
                    // The OLT is captured when the menu is built. A rebuild after each connection
                    // change replaces it.
                    mnuSubItem.Tag = session.Olt;
                    mnuSubItem.Click += (sender, e) =>
                    {
                        var someOlt = (OltTemplate)((ToolStripMenuItem)sender).Tag;

                        var msg_win = new SharedControls.MessageSendWindow(someOlt.Comm.Comm);
                        msg_win.Hooks = new GuiMessageEditorHooks(() => someOlt);

                        msg_win.Title += " -- " + someOlt.GetLabelString();
                        msg_win.Show();
                    };
                   mnuConnection.DropDownItems.Add(mnuSubItem);

                    mnuSubItem = new ToolStripMenuItem("Message &Buffer...");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Queue up a list of messsages to send to the OLT");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = session.Olt;
                    mnuSubItem.Click += (sender, e) =>
                        {
                            var someOlt = (OltTemplate)((ToolStripMenuItem)sender).Tag;

                            var msg_form = new MessageBufferForm(someOlt);
                            msg_form.MdiParent = this;
                            msg_form.Text += " -- " + someOlt.GetLabelString();
                            msg_form.Show();
                        };
                    mnuConnection.DropDownItems.Add(mnuSubItem);

                    var mnuDebug = new ToolStripMenuItem("&Debug");
                    this._statusBarText.SetStatusBarText(mnuDebug, "Debugging features, use at your own risk");

                    mnuSubItem = new ToolStripMenuItem("Spoof &Received Frame...");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Force the GUI to act as if it received a message from the OLT");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = session.Olt;
                    mnuSubItem.Click += (sender, e) =>
                    {
                        // The last frame entered is kept and offered again the next time the
                        // dialog opens. A null result means the dialog was cancelled and nothing
                        // is sent.
                        byte[] frame = FrameInputDialog.ShowDialog(this, "Enter Spoof Frame", "Spoof", this._spoofFrame);
                        if (frame != null)
                        {
                            this._spoofFrame = frame;
                            var someOlt = (OltTemplate)((ToolStripMenuItem)sender).Tag;
                            // The OLT may have disconnected since the menu was built, so
                            // connection is checked again before sending.
                            if (someOlt != null && someOlt.IsConnected)
                            {
                                try { someOlt.Comm.SpoofMessage(frame); }
                                catch (Exception ex) { ExceptionDialog.ShowDialog(this, ex); }
                            }
                        }
                    };
                    mnuDebug.DropDownItems.Add(mnuSubItem);

                    mnuSubItem = new ToolStripMenuItem("Send &Arbitrary Frame...");
                    this._statusBarText.SetStatusBarText(mnuSubItem, "Send an arbitrary frame to the OLT by entering the raw bytes");
                    mnuSubItem.Enabled = session.Connected;
                    mnuSubItem.Tag = session.Olt;
                    mnuSubItem.Click += (sender, e) =>
                    {
                        byte[] frame = FrameInputDialog.ShowDialog(this, "Enter Arbitrary Frame", "Send", this._arbitraryFrame);
                        if (frame != null)
                        {
                            this._arbitraryFrame = frame;
                            var someOlt = (OltTemplate)((ToolStripMenuItem)sender).Tag;
                            if (someOlt != null && someOlt.IsConnected)
                            {
                                try { someOlt.Comm.SendRaw(frame); }
                                catch (Exception ex) { ExceptionDialog.ShowDialog(this, ex); }
                            }
                        }
                    };
                    mnuDebug.DropDownItems.Add(mnuSubItem);

                    mnuConnection.DropDownItems.Add(mnuDebug);
                    mnuConnection.DropDownItems.Add(new ToolStripSeparator());
                }

                // Add remove connection
                ToolStripMenuItem mnuRemove;

                mnuRemove = new ToolStripMenuItem("&Change Connection");
                mnuRemove.Image = global::PcHostGui.Properties.Resources.information;
                this._statusBarText.SetStatusBarText(mnuRemove, "Change the local/remote IP addresses for this connection");
                mnuRemove.Tag = cinf;
                mnuRemove.Click += (sender, e) => this.ShowConnectionDialogAndProccess((NamedConnectionInfo)((ToolStripMenuItem)sender).Tag);
                mnuConnection.DropDownItems.Add(mnuRemove);

                mnuRemove = new ToolStripMenuItem("&Remove Connection");
                mnuRemove.Image = global::PcHostGui.Properties.Resources.delete;
                this._statusBarText.SetStatusBarText(mnuRemove, "Remove this OLT connection from the list");
                mnuRemove.Tag = cinf;
                mnuRemove.Click += (sender, e) => this.RemoveConnection((NamedConnectionInfo)((ToolStripMenuItem)sender).Tag);
                mnuConnection.DropDownItems.Add(mnuRemove);

                // Inserting at index i keeps the connections in settings order, above the designer
                // items.
                this._tsMnuHost.DropDownItems.Insert(i, mnuConnection);
            }

            // Update the main connection status bar
            if (Settings.Current.GetAllEnabledConnections().All(c => this.GetSessionForConnection(c).Connected))
                this.statusLabelConn.Text = "Connection Status: Connected";
            else if (Settings.Current.GetAllEnabledConnections().Any(c => this.GetSessionForConnection(c).Connected))
                this.statusLabelConn.Text = "Connection Status: Partially Connected";
            else
                this.statusLabelConn.Text = "Connection Status: Disconnected";
        }

        /// <summary>
        /// When called off the UI thread, for example through a plugin action, the call is re-run
        /// on the UI thread. Invoke blocks the caller until it finishes.
        /// </summary>
        private void AddConnection(NamedConnectionInfo connection)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action<NamedConnectionInfo>(this.AddConnection), connection);
                return;
            }

            Settings.Current.AddConnection(connection);
            Settings.Current.Save();

            this.SyncSessionsAndConnections();

            this.ConnectWithUpdate(connection);
        }

        /// <summary>
        /// Removes the specified connection
        /// </summary>
        /// <param name="connection">Connection to remove</param>
        private void RemoveConnection(NamedConnectionInfo connection)
        {
            // Disconnecting comes before removing the entry from the settings, because Disconnect
            // finds the session through it.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action<NamedConnectionInfo>(this.RemoveConnection), connection);
                return;
            }

            this.Disconnect(connection);
            Settings.Current.RemoveConnection(connection);
            Settings.Current.Save();

            this.SyncSessionsAndConnections();
            this.UpdateDeviceTreeConnections();
            this.UpdateConnectionsMenu();
            this.NotifyPluginsOfConnectionChange();
        }

        /// <summary>
        /// Updates the title bar to show the version/build date
        /// </summary>
        private void UpdateTitleBar()
        {
            this.Text = string.Format("Ixnedex EPON System -- {0} -- {1}",
                VersionControl.Version,
                VersionControl.Date.ToString());
        }

        private void DisableWindowsWithClosedConnections()
        {
            // Disable any devices pertaining to that olt
            foreach (Form f in new List<Form>(this.MdiChildren))
            {
                FormGenericDevice child = f as FormGenericDevice;

                if (child != null && !child.Device.Comm.IsConnected)
                {
                    child.MakeInactive();
                }
            }
        }

        private void EnableWindowsWithOpenConnections()
        {
            // Enable any devices pertaining to that olt
            foreach (Form f in new List<Form>(this.MdiChildren))
            {
                FormGenericDevice child = f as FormGenericDevice;

                if (child != null && child.Device.Comm.IsConnected)
                {
                    child.MakeActive();
                }
            }
        }

        /// <summary>
        /// Simple helper method that looks up session for provided connection info
        /// </summary>
        /// <param name="cinf"></param>
        /// <returns></returns>
        private Session GetSessionForConnection(NamedConnectionInfo cinf)
        {
            return this._sessions.Find(s => s.ConnectionInfo.Equals(cinf));
        }

        /// <summary>
        /// Used to synchronize the 'working sessions' with the 'defined OLTs'. This should be called
        /// direcly after the Settings data is loaded. (This is one of the only times where it must be
        /// explicitly called; otherwise, it should be called only as a side-effect of connection/disconnection/add/remove.
        /// This should be called primarily to prevent the closing of console windows when they exist without their state!
        /// Also, if my assumption is correct, it should allow us to transfer ownership of console window data between scenarios
        /// where we put filters or just want to monitor a second time or something.
        /// </summary>
        private void SyncSessionsAndConnections()
        {
            List<NamedConnectionInfo> cs = Settings.Current.GetAllEnabledConnections().ToList();

            // _sessions is locked so plugin and helper lookups see a whole list, not one
            // half-updated.
            lock (this._sessions)
            {
                // Create all new non-existant sessions
                foreach (var cinf in cs)
                {
                    // Missing sessions are created, not connected. Connecting is left to the
                    // caller.
                    if (!this._sessions.Any(s => s.ConnectionInfo.Equals(cinf)))
                        this._sessions.Add(new Session(cinf));
                }

                // Remove all existing sessions that can no longer be found
                foreach (Session session in new List<Session>(this._sessions))
                {
                    // A session whose connection is no longer enabled is disconnected before it is
                    // dropped.
                    if (!cs.Any(cinf => cinf.Equals(session.ConnectionInfo)))
                    {
                        if (session.Connected)
                            session.Disconnect();
                        this._sessions.Remove(session);
                    }
                }

                // Remove windows that no longer fit a given connection, or the new OLT
                // any other devices
                foreach (Form f in new List<Form>(this.MdiChildren))
                {
                    FormGenericDevice gen = f as FormGenericDevice;
                    if (gen != null)
                    {
                        // Device windows whose OLT no longer belongs to any session are closed,
                        // since their state is gone.
                        if (!this._sessions.Any(s => gen.Device.Olt == s.Olt))
                            gen.Close();
                    }
                }
            }
            
        }

        #endregion

        #region Plugins

        private class PluginConnectionData : IConnectionData
        {
            public FormMain Form { get; private set; }

            public PluginConnectionData(FormMain form)
            {
                this.Form = form;
            }

            #region IConnectionData Members

            public IGlobalGuiPluginActions Actions
            {
                get { return new PluginGlobalActions(this.Form); }
            }

            public IList<IOltConnection> OltConnections
            {
                // Each read wraps the sessions at that moment in new objects. Plugins get a
                // snapshot, not a live view.
                get { return this.Form._sessions.ConvertAll(s => (IOltConnection)(new PluginConnection(this.Form, s))); }
            }

            private class PluginGlobalActions : IGlobalGuiPluginActions
            {
                public FormMain Form { get; private set; }

                public PluginGlobalActions(FormMain form)
                {
                    this.Form = form;
                }

                #region IGlobalGuiPluginActions Members

                public void AddConnection(NamedConnectionInfo connectionInfo)
                {
                    // No duplicates!
                    if (!Settings.Current.Connections.Any(c => c.Equals(connectionInfo)))
                        this.Form.AddConnection(connectionInfo);
                }

                public void RemoveConnection(IpAddress oltIP)
                {
                    // Only Ethernet connections are matched by OLT IP, and only the first match is
                    // removed.
                    var connection = Settings.Current.Connections.FirstOrDefault(
                        c => ((ConnectionInfo)c).Type == ConnectionType.Ethernet && ((ConnectionInfo)c).Ethernet.OltIP.Equals(oltIP));

                    if (connection != null)
                        this.Form.RemoveConnection(connection);
                }

                #endregion
            }

            #endregion

            private class PluginConnection : IOltConnection
            {
                public FormMain Form { get; private set; }

                public Session Session { get; private set; }

                public PluginActions Actions { get; private set; }

                public PluginData Data { get; private set; }

                #region Constructor

                public PluginConnection(FormMain form, Session session)
                {
                    this.Form = form;
                    this.Session = session;

                    this.Actions = new PluginActions(form, session);
                    this.Data = new PluginData(form, session);
                }
                #endregion

                #region IOltConnection Members

                public bool Connected
                {
                    get { return this.Session.Connected; }
                }

                public NamedConnectionInfo Info
                {
                    get { return this.Session.ConnectionInfo; }
                }

                public OltMessaging OltComm
                {
                    get { return this.Session.Connection.Comm; }
                }

                #endregion

                #region IOltConnection Members

                IGuiPluginActions IOltConnection.Actions
                {
                    get { return this.Actions; }
                }

                IGuiPluginData IOltConnection.Data
                {
                    get { return this.Data; }
                }

                #endregion


            }

            private class PluginActions : IGuiPluginActions
            {
                public FormMain Form { get; private set; }

                public Session Session { get; private set; }

                #region Constructer

                public PluginActions(FormMain form, Session session)
                {
                    this.Form = form;
                    this.Session = session;
                }
                #endregion

                #region IGuiPluginActions Members

                public void RediscoverOlt()
                {
                    // Like the other plugin actions, this does nothing when the session is absent
                    // or disconnected.
                    if (this.Session != null && this.Session.Connected)
                        this.Session.StateManager.RediscoverOlt();
                }

                public void ResetOlt()
                {
                    if (this.Session != null && this.Session.Connected)
                        this.Session.StateManager.ResetOlt();
                }

                public void ResetOnu(MacAddress onuMac)
                {
                    if (this.Session != null && this.Session.Connected)
                    {
                        var onu = this.Session.Olt.FindOnu(onuMac);
                        if (onu != null)
                            this.Session.StateManager.ResetOnu(onu);
                    }
                }

                public void SetOltStandby()
                {
                    if (this.Session != null && this.Session.Connected)
                    {
                        this.Session.Olt.SetStandbyOnAllEponPorts();
                        this.Form.deviceTree.FullRefresh();
                    }
                }

                public void SetOltNotStandby()
                {
                    if (this.Session != null && this.Session.Connected)
                    {
                        // An empty array puts no port on standby.
                        this.Session.Olt.SetStandbyEponPorts(new UInt16[0]);
                        this.Form.deviceTree.FullRefresh();
                    }
                }

                #endregion
            }

            private class PluginData : IGuiPluginData
            {
                public FormMain Form { get; private set; }

                public Session Session { get; private set; }

                #region Constructor
                public PluginData(FormMain form, Session session)
                {
                    this.Form = form;
                    this.Session = session;
                }
                #endregion

                #region IGuiPluginData Members

                public bool IsOltStandby
                {
                    // Port 0 is the only port checked. A missing or disconnected session reads as
                    // not on standby.
                    get { return this.Session != null && this.Session.Connected ? this.Session.Olt.IsStandbyEponPort(0) : false; }
                }

                #endregion
            }
        }

        /// <summary>
        /// Will load the list of plugins and create UI menu items for them
        /// </summary>
        private void CreatePluginMenu()
        {
            var allPlugins = PluginHost.GetAllPlugins();
            if (allPlugins.Count == 0)
            {
                this._tsMnuPlugins.Visible = false;
                return;
            }
            this._tsMnuPlugins.Visible = true;

            foreach (IPlugin p in allPlugins)
            {
                // A separator goes between plugins but not before the first.
                if (this._tsMnuPlugins.DropDownItems.Count > 0)
                    this._tsMnuPlugins.DropDownItems.Add(new ToolStripSeparator());

                this._tsMnuPlugins.DropDownItems.Add(this.CreatePluginMenuItem(p));
                var settingsItem = this.CreatePluginSettingsMenuItem(p);
                if (settingsItem != null)
                    this._tsMnuPlugins.DropDownItems.Add(settingsItem);
            }

        }

        private ToolStripMenuItem CreatePluginMenuItem(IPlugin plugin)
        {
            ToolStripMenuItem mnu = new ToolStripMenuItem(plugin.Name);
            this._statusBarText.SetStatusBarText(mnu, plugin.Description);

            // The Tag marks this as a plugin item. NotifyPluginsOfConnectionChange finds plugins
            // only through it.
            mnu.Tag = plugin;
            mnu.Click += (sender, e) =>
            {
                var item = (ToolStripMenuItem)sender;
                var p = (IPlugin)item.Tag;

                // Settings are reloaded on each open, so changes saved from the settings window
                // apply to the next run.
                PluginSettings.LoadSettings(p);
                p.OnOpen(this, this.GetPluginConnectionData());
            };

            return mnu;
        }

        private ToolStripMenuItem CreatePluginSettingsMenuItem(IPlugin plugin)
        {
            // A settings item appears only when the plugin has at least one setting.
            var settings = plugin.Settings.ToList();
            if (settings.Count == 0)
                return null;

            ToolStripMenuItem mnu = new ToolStripMenuItem(string.Format("{0} Settings...", plugin.Name));

            mnu.Click += (sender, e) =>
            {

                SettingsEditorWindow window = new SettingsEditorWindow(plugin);

                window.LoadSettingsRequested += (sender2, e2) => PluginSettings.LoadSettings(((SettingsEditorWindow)sender2).Plugin);
                window.SaveSettingsRequested += (sender2, e2) => PluginSettings.SaveSettings(((SettingsEditorWindow)sender2).Plugin);

                window.Show();
            };

            return mnu;
        }

        private IConnectionData GetPluginConnectionData()
        {
            return new PluginConnectionData(this);
        }

        private void NotifyPluginsOfConnectionChange()
        {
            foreach (ToolStripItem item in this._tsMnuPlugins.DropDownItems)
            {
                // Separators and settings items have no plugin Tag, so each plugin is notified
                // exactly once.
                IPlugin p = item.Tag as IPlugin;
                if (p != null)
                {
                    p.OnConnectionDataChanged(this.GetPluginConnectionData());
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Simply issues formmain stuff when it loads
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="ignored"></param>
        private void FormMain_Load(object pSender, EventArgs ignored)
        {
            // The WPF controls are created here, not in the designer. They must exist before
            // ApplySettings touches msgLog and before the tree is given sessions.
            // The WPF message log is not in this source tree: the WinForms MessageLogControl is the
            // log. The device tree is the WPF one where WPF loads, else its WinForms twin (Mono).
            this.msgLog = new MessageLogControl();
            this.msgLog.Dock = DockStyle.Fill;
            this.msgLogElementHost.Controls.Add(msgLog);
            this.deviceTree = WpfHosting.CreateDeviceTree(this.deviceTreeHost);
            this.deviceTree.DeviceSelected += _devTreeMain_DeviceSelected;
            this.deviceTree.DeviceRemoved += _devTreeMain_DeviceRemoved;
            

            // Settings.Current has to be initialised before anything below reads it.
            Settings.Init();
            UserData.Init();
            this.ApplySettings();
            this.LoadWindowPosition();
            // Sessions have to exist before ConnectAll, because ConnectWithoutUpdate throws for a
            // connection without a session.
            this.SyncSessionsAndConnections();

            // Spawn off display thread
            this.SpawnMessageDisplayThread();

            // Load plugins
            this.CreatePluginMenu();

            // Add our scrollbar peppy code to help mono users have slightly less pain
            // when using my ugly gui
            try
            {
                // _mdiClient is set by the IsMdiContainer setter during InitializeComponent, so it
                // is available here when the designer made the form an MDI container.
                if (this._mdiClient != null)
                    this._subMDI.AssignHandle(this._mdiClient.Handle);
            }
            catch (System.Security.SecurityException)
            {
            }
            

            // Update title bar
            this.UpdateTitleBar();

            this.ConnectAll();

            // Load protection switching configuration
            ProtectionSwitchingControl.LoadFromFile(this._sessions);
        }

        /// <summary>
        /// Cleans up connections and saves settings when the form closes
        /// </summary>
        private void FormMain_Closing(object pSender, CancelEventArgs e)
        {
            // Set before anything is torn down, so the raw-byte handlers stop queuing while the
            // connections below are closed.
            this._formClosing = true;

            // MdiChildren returns a new array, so closing windows while looping over it is
            // allowed.
            foreach (Form win in this.MdiChildren)
                win.Close();

            // Only enabled connections are disconnected. Disabled ones have no session.
            this.DisconnectAll();
            this.SaveWindowPosition();
            Settings.Current.Save();
            ProtectionSwitchingControl.SaveToFile();
        }

        #region Settings and window position

        /// <summary>
        /// Pushes the current settings out to the GUI and templates
        /// </summary>
        private void ApplySettings()
        {
            // The log reads ShowTimestamps itself; a capacity of 0 means no limit.
            this.msgLog.BufferCapacity = Settings.Current.BufferCapacity;

            this._sessions.ForEach(s => s.ApplyOltConnectionSettings());

            this._tsMnuForceTelbezoOnu.Checked = Settings.Current.ForceTelbezoOnu;
            this._tsMnuForceKtOnu.Checked = Settings.Current.ForceKtOnu;
            this._tsMnuForceDasanOnu.Checked = Settings.Current.ForceDasanOnu;
            this._tsMnuForcePmcOnu.Checked = Settings.Current.ForcePmcOnu;

            // These are static, so they apply to every template of every session.
            TemplateSettings.ForceTelbezoModeOnu = Settings.Current.ForceTelbezoOnu;
            TemplateSettings.ForceKtModeOnu = Settings.Current.ForceKtOnu;
            TemplateSettings.ForceDasanModeOnu = Settings.Current.ForceDasanOnu;
            TemplateSettings.ForcePmcModeOnu = Settings.Current.ForcePmcOnu;
        }

        /// <summary>
        /// Restores the saved window size and splitter positions
        /// </summary>
        private void LoadWindowPosition()
        {
            int width = Settings.Current.SavedWindowWidth;
            int height = Settings.Current.SavedWindowHeight;
            // Negative saved values mean nothing has been saved yet, so the designer size is kept.
            if (width >= 0 && height >= 0)
                this.Size = new Size(width, height);

            // Maximizing after the size is set keeps the saved size as the restored size.
            if (Settings.Current.SavedWindowMaximized)
                this.WindowState = FormWindowState.Maximized;

            if (Settings.Current.SavedLeftSplitterPos >= 0)
                this._pnlLeft.Width = Settings.Current.SavedLeftSplitterPos;

            if (Settings.Current.SavedBottomSplitterPos >= 0)
                this.msgLogElementHost.Height = Settings.Current.SavedBottomSplitterPos;
        }

        /// <summary>
        /// Stores the window size and splitter positions in the settings
        /// </summary>
        private void SaveWindowPosition()
        {
            // The size is not stored while maximized, so the last normal size is kept for the next
            // start.
            if (this.WindowState == FormWindowState.Maximized)
                Settings.Current.SavedWindowMaximized = true;
            else
            {
                Settings.Current.SavedWindowMaximized = false;
                Settings.Current.SavedWindowWidth = this.Width;
                Settings.Current.SavedWindowHeight = this.Height;
            }

            Settings.Current.SavedLeftSplitterPos = this._pnlLeft.Width;
            Settings.Current.SavedBottomSplitterPos = this.msgLogElementHost.Height;
        }

        /// <summary>
        /// Paints the gradient background and the logo of the MDI area
        /// </summary>
        private void MdiClient_Paint(object pSender, PaintEventArgs e)
        {
            // A vertical gradient (90 degrees) from this colour at the top to white at the bottom.
            Color topColor = Color.FromArgb(238, 255, 238);

            // The logo is loaded once, on the first paint.
            if (this._logo == null)
                this._logo = PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.logo.png");

            // The area not covered by the side panel, the message log and the status strip
            Rectangle area = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y,
                this.ClientSize.Width - this._splitterLeft.Width - this._pnlLeft.Width,
                this.ClientSize.Height - this._splitterBottom.Height - this.msgLogElementHost.Height - this.statusStripMain.Height);

            using (var brush = new LinearGradientBrush(area, topColor, Color.White, 90f))
                e.Graphics.FillRectangle(brush, area);

            // The logo takes LOGO_WIDTH of the area width minus 50 px, keeping its aspect ratio.
            // For example, an area 1000 px wide gives 0.3 * 1000 - 50 = 250 px, and a 400x100 logo
            // is then drawn at 250x62.
            int logoWidth = (int)(area.Width * LOGO_WIDTH) - 50;
            int logoHeight = logoWidth * this._logo.Height / this._logo.Width;
            // The logo is never scaled above its natural size.
            if (logoWidth >= this._logo.Width)
            {
                logoWidth = this._logo.Width;
                logoHeight = this._logo.Height;
            }

            // The logo keeps a 50 px margin from the bottom-right corner of the area.
            int x = area.Width - 50 - logoWidth;
            int y = area.Height - 50 - logoHeight;
            e.Graphics.DrawImage(this._logo, x, y, logoWidth, logoHeight);
        }

        #endregion

        #region Message handling (autonomous and responses for monitoring purposes)

        /// <summary>
        /// Thread to display the serial data stream! Omg right?
        /// </summary>
        private void SpawnMessageDisplayThread()
        {
            // It is a background thread, so it never keeps the process alive after the form
            // closes.
            new Thread(this.MessageDisplayThreadMain) { Name = "Message Display", IsBackground = true }.Start();
        }

        /// <summary>
        /// As an autoparse/parse failed message is received, it is appended to the log
        /// </summary>
        private void MessageDisplayThreadMain()
        {
           
                // This runs on the background "Message Display" thread. It ends by itself within
                // about half a second of the form being disposed.
                while (!this.IsDisposed )
                {
                    // The event is auto-reset and several Set calls can collapse into one wake-up,
                    // so each wake-up drains the whole queue. The 500 ms timeout lets the outer
                    // loop check IsDisposed regularly even when no traffic arrives.
                    if (this._messagesAutoReset.WaitOne(500, false))
                    {
                        Boolean loop = true;
                        while (loop)
                        {
                            MessageTransactionData msg = null;
                            // The lock covers only the dequeue, so the raw-byte handlers can keep
                            // queuing while this thread waits on the UI to add a log entry.
                            lock (this._messages)
                            {
                                // Grab msg to parse
                                if (this._messages.Count > 0)
                                    msg = this._messages.Dequeue();
                                else
                                    loop = false; // stop the loop (no data to display)
                            }

                            // Process a single message to be displayed!
                            if (loop && ShouldPrintMessage(msg))
                            {
                                // Init time to first non-supressed packet time. So that we don't start at 10:45pm on a saturday night.
                                if (this.firstMsgTime == DateTime.MinValue)
                                {
                                    // The first displayed message anchors the log clock. Later
                                    // entries are shown as this wall time plus their timestamp
                                    // offset. For example, if the first timestamp is 10.0 s and is
                                    // shown at 12:00:00, a message stamped 13.5 s shows as
                                    // 12:00:03.5. Suppressed messages never set the anchor.
                                    this.firstMsgTime = DateTime.Now;
                                    this.firstMsgTimestamp = msg.Timestamp;
                                }

                                // Fish out the OLT which was the source of the message
                                InvokeHelper.Invoke(this, (MethodInvoker)delegate
                                    {
	                                    // msg is declared inside the loop, so each delegate
	                                    // captures its own message rather than the loop's latest
	                                    // one.
	                                    // The log takes the time in microseconds (here the time of day).
	                                    long us = (this.firstMsgTime + (msg.Timestamp - this.firstMsgTimestamp)).TimeOfDay.Ticks / 10;
	                                    if (msg.Type == MessageTransactionType.Transmit)
	                                        this.msgLog.AddMessageRequest(msg.BaseOlt, msg.Data, us);
	                                    else if (msg.Type == MessageTransactionType.Autonomous)
	                                        this.msgLog.AddAutoMessage(msg.BaseOlt, msg.Data, us);
	                                    else
	                                        this.msgLog.AddMessageResponse(msg.BaseOlt, msg.Data, us);
                                });
                            }
                        } // while (loop)
                    }
                }
        }

        /// <summary>
        /// Decides whether a message should be shown in the message log
        /// </summary>
        private static bool ShouldPrintMessage(MessageTransactionData pMsg)
        {
            // Reading MessageID triggers the lazy header parse.
            ushort id = pMsg.MessageID;

            // These IDs are dropped whatever the settings say.
            if (Array.IndexOf(AlwaysSupressMsgIDs, id) >= 0)
                return false;

            // Each of these IDs is shown only when its own log setting is on.
            if (!Settings.Current.LogAlarmAudits && id == ID_GET_ALARMS)
                return false;

            if (!Settings.Current.LogAutoAlarms && id == ID_AUTO_ALARM)
                return false;

            if (!Settings.Current.LogGpioChangeAlerts && id == ID_GPIO_CHANGE)
                return false;

            if (!Settings.Current.LogStatsGathering && id == ID_STATS)
                return false;

            if (!Settings.Current.LogOamDebugMessages && id == ID_OAM_DEBUG)
                return false;

            // Finally, any ID the user listed as suppressed is dropped.
            if (Settings.Current.SupressedMessageIds.Contains(id))
                return false;

            return true;
        }

        #region IO/Comm events

        /// <summary>
        /// Opens the selected log file
        /// </summary>
        private void statusLabelError_Click(object sender, EventArgs e)
        {
            if (_logWatcher == null)
            {
                _logWatcher = new FormLogWatcher(DebugMessagesPath, "Failed Message Responses");
                // The reference is cleared on dispose, so the next click opens a new watcher
                // instead of focusing a dead one.
                _logWatcher.Disposed += (@not, used) => { this._logWatcher = null; };
                _logWatcher.Show();
            }
            else
                _logWatcher.Focus();

            // The error label stays hidden until the next parse failure.
            statusLabelError.Visible = false;
        }

        /// <summary>
        /// Handles errors for autonomous messages that failed to parse
        /// </summary>
        private void Connection_AutonomousFailedParse(object sender, TemplateBytesEventArgs e)
        {
            this.LogDebugMessage("Autonomous failed to parse!");
            StringBuilder sb = new StringBuilder("  ");
            for (Int32 i = 0; i < e.Bytes.Length; ++i)
            {
                // The hex dump has 8 bytes per line, each line indented two spaces. For example,
                // 10 bytes give one line of 8 and one of 2.
                if (i != 0 && (i % 8) == 0)
                    sb.AppendLine().Append("  ");

                sb.Append(e.Bytes[i].ToString("X2") + " ");
            }
            this.LogDebugMessage(sb.ToString() + Environment.NewLine);

            this.AlertDebugAvailable();
        }

        /// <summary>
        /// Passes through data as received to the data displayer, like io with a console! (wheee!)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_BytesReceivedRaw(object sender, TemplateBytesEventArgs e)
        {
            if (this._formClosing)
                return;

            // The sender is matched by reference against each connected OLT's Comm. Bytes from an
            // OLT that is not connected are dropped.
            OltTemplate curOlt = this.GetAllConnectedOlts().Find(o => o.Comm == sender);
            if (curOlt != null)
            {
                lock (this._messages)
                {
                    this._messages.Enqueue(new MessageTransactionData(curOlt, e.Bytes, false, e.Timestamp));
                    // Set is called inside the lock, so the display thread never wakes before the
                    // message is queued.
                    this._messagesAutoReset.Set();
                }
            }
        }

        /// <summary>
        /// Passes through data as transmitted to the data displayer, like io with a console! (wheee!)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_BytesTransmittedRaw(object sender, TemplateBytesEventArgs e)
        {
            if (this._formClosing)
                return;

            OltTemplate curOlt = this.GetAllConnectedOlts().Find(o => o.Comm == sender);
            if (curOlt != null)
            {
                lock (this._messages)
                {
                    this._messages.Enqueue(new MessageTransactionData(curOlt, e.Bytes, true, e.Timestamp));
                    this._messagesAutoReset.Set();
                }
            }
        }

        /// <summary>
        /// Uiy, demands to be shown!
        /// </summary>
        private void AlertDebugAvailable()
        {
            this.statusLabelError.Visible = true;
        }

        #endregion

        #endregion

        #region Device forms/Tree

        /// <summary>
        /// Double clicked or expanded a root node (the olt)
        /// </summary>
        /// <param name="device">The device that's selected</param>
        private void ShowDeviceForm(FirstClassDeviceTemplate device)
        {
            // Can't do this without the port machine
            var session = this._sessions.Find((s) => s.Olt == device.Olt);

            // No window opens without a state manager, because the form is given one before it is
            // shown.
            if (session == null || session.StateManager == null)
                return;

            // Search for already open windows
            foreach (var win in this.MdiChildren)
            {
                var win_casted = win as FormGenericDevice;
                // Each device gets one window at a time. An existing window is brought forward
                // instead.
                if (win_casted != null && win_casted.Device == device)
                {
                    win_casted.Activate();
                    return;
                }
            }

            var form = new FormGenericDevice(TemplateNavLayout.FromTemplate(device));
            form.SelectionMessageSignaled += (sender, e) =>
            {
                // A null message resets the status text to "Ready".
                this.statusLabelStatusMsg.Text = e.Message ?? "Ready";
            };

            form.MdiParent = this;
            form.StateManager = session.StateManager;

            form.Show(); // Show will the the RIGHT window :O
        }

        private void KillDeviceForm(FirstClassDeviceTemplate device)
        {
            // Can't do this without the port machine
            var session = this._sessions.Find((s) => s.Olt == device.Olt);

            if (session == null || session.StateManager == null)
                return;

            // Search for already open windows
            foreach (var win in this.MdiChildren)
            {
                var win_casted = win as FormGenericDevice;
                if (win_casted != null && win_casted.Device == device) 
                {
                    InvokeHelper.Invoke(win_casted, new MethodInvoker(win_casted.Close));
                    
                }
            }
        }

        /// <summary>
        /// Brings up a formlink for the selected link
        /// </summary>
        private void _devTreeMain_DeviceSelected(object sender, SimpleEventArgs<FirstClassDeviceTemplate> e)
        {
            // Disconnected devices open no window.
            if (e.Item.GetIsConnected())
                this.ShowDeviceForm(e.Item);
        }

        private void _devTreeMain_DeviceRemoved(object sender, SimpleEventArgs<FirstClassDeviceTemplate> e)
        {
            this.KillDeviceForm(e.Item);
        }

        #endregion
        #region Tool-strip

        private void _tsMnuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Settings menu events handling

        private void _tsMnuUpgDevs_Click(object sender, EventArgs e)
        {
            // Only sessions connected at this moment go to the upgrade form.
            new FirmwareUpgradeForm(this._sessions.FindAll(s => s.Connected)) { MdiParent = this }.Show();
        }

        private void tsMnuHostOamDebug_Click(object sender, EventArgs e)
        {
            SharedControls.OamDebug.OamDebugSelectLinkWindow.Show(PcHostGuiCommon.GetNetworkMap(this._sessions));
        }

        private void _tsMnuAddConn_Click(object sender, EventArgs e)
        {
            this.ShowConnectionDialogAndProccess(null);
        }

        private void _tsMnuDiscoverOlts_Click(object sender, EventArgs e)
        {
            // First try to find an already-existing window.
            foreach (Form win in this.MdiChildren)
            {
                // Only one discovery window can exist.
                if (win is DiscoverOltsForm)
                {
                    win.Activate();
                    return;
                }
            }
     
            DiscoverOltsForm opForm = new DiscoverOltsForm();
            opForm.ConnectRequested += this.DiscoverOltsConnectionRequested;

            opForm.MdiParent = this;
            opForm.Show();
        }

        /// <summary>
        /// Added a way for multiple classes to request Olt connections! AWESOMEMAGI#!
        /// picks son
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiscoverOltsConnectionRequested(object sender, SimpleEventArgs<NamedConnectionInfo> e)
        {
            // Check for existing
            foreach (var existing in Settings.Current.Connections)
                if (existing.Equals(e.Item))
                {
                    // An equal connection already in the list is enabled and reused instead of
                    // being added again.
                    Settings.Current.SetIsConnectionEnabled(existing, true);
                    Settings.Current.Save();
                    this.SyncSessionsAndConnections();
                    this.ConnectWithUpdate(existing);
                    return;
                }

            // Otherwise add the connection and save!
            Settings.Current.AddConnection(e.Item);
            Settings.Current.Save();
            this.SyncSessionsAndConnections();
            this.ConnectWithUpdate(e.Item);
        }

        private void _tsMnuSettings_Click(object sender, EventArgs e)
        {
            FormSettings dlg = new FormSettings();
            dlg.ShowDialog(this);

            this.ApplySettings();
            Settings.Current.Save();
            this.deviceTree.FullRefresh();
        }

        #endregion

        #region Debug and window menu events

        private void _tsMnuSetRespTime_DropDownOpening(object sender, System.EventArgs e)
        {
            string resp_time_str = Settings.Current.OltResponseTimeout.ToString();

            // Items are matched by their leading millisecond value. "500 --" cannot match a stored
            // 5000, so the prefixes do not clash. Setting SelectedItem raises SelectedIndexChanged
            // when the index changes, and that saves the same value again.
            foreach (string item_text in this._tsComboRespTime.Items)
                if (item_text.StartsWith(resp_time_str))
                {
                    this._tsComboRespTime.SelectedItem = item_text;
                    return;
                }

            // Something's wrong if we made it here!
            this._tsComboRespTime.SelectedIndex = 1; // normal
        }

        private void _tsComboRespTime_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string resp_time_str = this._tsComboRespTime.Text;
            // The text before "--" is the timeout in ms. For example, "1500 -- 1.5 seconds
            // (default)" gives 1500.
            resp_time_str = resp_time_str.Substring(0, resp_time_str.IndexOf("--"));

            int resptime = Int32.Parse(resp_time_str.Trim());
            Settings.Current.OltResponseTimeout = resptime;
            this.ApplySettings();
            Settings.Current.Save();
        }

        private void _tsMnuForceTelbezoOnu_Click(object sender, EventArgs e)
        {
            // CheckOnClick is not set on these items, so the new value is the inverse of the
            // current check mark. ApplySettings then updates the check mark from the setting.
            Settings.Current.ForceTelbezoOnu = !this._tsMnuForceTelbezoOnu.Checked;

            this.ApplySettings();
            Settings.Current.Save();
        }

        private void _tsMnuForceKtOnu_Click(object sender, EventArgs e)
        {
            Settings.Current.ForceKtOnu = !this._tsMnuForceKtOnu.Checked;

            this.ApplySettings();
            Settings.Current.Save();
        }

        private void _tsMnuForceDasanOnu_Click(object sender, EventArgs e)
        {
            Settings.Current.ForceDasanOnu = !this._tsMnuForceDasanOnu.Checked;

            this.ApplySettings();
            Settings.Current.Save();
        }

        private void _tsMnuForcePmcOnu_Click(object sender, EventArgs e)
        {
            Settings.Current.ForcePmcOnu = !this._tsMnuForcePmcOnu.Checked;

            this.ApplySettings();
            Settings.Current.Save();
        }

        private void _tsMnuSendVendorOam_Click(object sender, EventArgs e)
        {
            // First try to find an already-existing window.
            foreach (Form win in this.MdiChildren)
            {
                if (win is SendVendorOamDialog)
                {
                    win.Activate();
                    return;
                }
            }

            // The dialog always uses the first session's OLT, connected or not. With no sessions,
            // nothing opens.
            if (this._sessions.Count > 0)
                new SendVendorOamDialog() { RootOlt = this._sessions[0].Olt, MdiParent = this }.Show();
        }

        /// <summary>
        /// Starts up the PersonalityEditor. Don't need to do anything else; that hands everything over.
        /// </summary>
        private void mnuPersEditor_Click(object sender, EventArgs e)
        {
            // The editor gets the first connected OLT's comm, or null when none is connected.
            var baseOlt = this.GetAllConnectedOlts().FirstOrDefault();
            var comm = baseOlt == null ? null : baseOlt.Comm.Comm;
            new PersonalityEditor.FormPrimary(null, comm).Show();
        }

        private void mnuPlaybackEditor_Click(object sender, EventArgs e)
        {
            var olts = this.GetAllConnectedOlts().ConvertAll(t => t.Comm.Comm).ToArray();

            if (!WpfHosting.Available)
            {
                MessageBox.Show(this, "The Playback Editor is a WPF window, and WPF does not run here.", "Launch Playback Editor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // In a lambda, so that the WPF types are only loaded where WPF runs.
            Action show = () => WpfHosting.ShowModeless(new PlaybackEditor.MainWindow(olts));
            show();
        }

        private void _tsMnuReportModeIxnedex_Click(object sender, EventArgs e)
        {
            foreach (Session session in this._sessions)
            {
                if (session.Connected)
                {
                    // This version's messages have none for the report mode: it says so.
                    try { session.Olt.Functions.SetIxnedexReportMode(); }
                    catch (NotSupportedException ex) { ExceptionDialog.ShowDialog(this, ex); return; }
                }
            }
        }

        private void _tsMnuReportModeTelbezo_Click(object sender, EventArgs e)
        {
            foreach (Session session in this._sessions)
            {
                if (session.Connected)
                {
                    try { session.Olt.Functions.SetTelbezoReportMode(); }
                    catch (NotSupportedException ex) { ExceptionDialog.ShowDialog(this, ex); return; }
                }
            }
        }

        private void _tsMnuCascade_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.Cascade);
        }

        private void _tsMnuTileHoriz_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void _tsMnuTileVert_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }

        private void _tsMnuArrangeIcons_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void _tsMnuNextWindow_Click(object sender, EventArgs e)
        {
            // cycle through the tabs
            var active = this.ActiveMdiChild;
            if (active != null)
            {
                // Wraps around. With three windows, Next from index 2 goes to 0, and Previous from
                // 0 goes to 2.
                int i = Array.IndexOf(this.MdiChildren, active);
                if (i >= 0)
                {
                    i++;
                    if (i >= this.MdiChildren.Length)
                        i = 0;
                    this.MdiChildren[i].Activate();
                }
            }
        }

        private void _tsMnuPrevWindow_Click(object sender, EventArgs e)
        {
            // Cycle through the tabs
            var active = this.ActiveMdiChild;
            if (active != null)
            {
                int i = Array.IndexOf(this.MdiChildren, active);
                if (i >= 0)
                {
                    i--;
                    if (i < 0)
                        i = this.MdiChildren.Length - 1;
                    this.MdiChildren[i].Activate();
                }
            }
        }

        private void _tsMnuCloseAll_Click(object sender, EventArgs e)
        {
            foreach (var win in this.MdiChildren)
                win.Close();
        }

        #endregion

        private void _tsMnuAbout_Click(object sender, EventArgs e)
        {
           new FormAbout().ShowDialog(this);
        }
        private void _tsMnuTreeIcons_Click(object sender, EventArgs e)
        {
            foreach (Form win in this.MdiChildren)
            {
                if (win is FormIconDefinitions)
                {
                    win.Activate();
                    return;
                }
            }

            new FormIconDefinitions { MdiParent = this }.Show();
        }

        private void tsMnuApplyProvTo_DropDownOpening(object ignoredSender, EventArgs ignoredEventArgs)
        {
            // On each opening, the links entry is rebuilt as one submenu item per ONU of every
            // connected OLT.
            this.tsMnuApplyProvToLinks.DropDownItems.Clear();

            foreach (var olt in this.GetAllConnectedOlts())
                foreach (var onu in olt.GetAllOnus())
                {
                    var button = new ToolStripMenuItem("Under ONU " + onu.Mac);
                    button.Tag = onu;
                    button.Click += (sender, e) =>
                                        {
                                            var mnu = (ToolStripMenuItem)sender;
                                            var curOnu = (OnuTemplate)mnu.Tag;
                                            // Provisioning applies to all links under the chosen
                                            // ONU.
                                            var links = curOnu.GetAllLinks().ConvertAll(t => (FirstClassDeviceTemplate)t);
                                            var frm = new LoadProvisioningForm(links);
                                            frm.ShowDialog(this);
                                        };
                    this.tsMnuApplyProvToLinks.DropDownItems.Add(button);
                }
        }

        private void tsMnuApplyProvToOlt_Click(object sender, EventArgs eventArgs)
        {
            var dlg = new LoadProvisioningForm(this.GetAllConnectedOlts().ConvertAll(t => (FirstClassDeviceTemplate)t));
            dlg.ShowDialog(this);
        }

        private void tsMnuApplyProvToOnu_Click(object sender, EventArgs eventArgs)
        {
            var arr = new List<FirstClassDeviceTemplate>();
            foreach (var olt in this.GetAllConnectedOlts())
                arr.AddRange(olt.GetAllOnus().ConvertAll(t => (FirstClassDeviceTemplate)t));

            var dlg = new LoadProvisioningForm(arr);
            dlg.ShowDialog(this);
        }

        private void tsMnuApplyProvToLinks_Click(object sender, EventArgs eventArgs)
        {
            var arr = new List<FirstClassDeviceTemplate>();
            foreach (var olt in this.GetAllConnectedOlts())
                arr.AddRange(olt.GetAllLinks().ConvertAll(t => (FirstClassDeviceTemplate)t));

            var dlg = new LoadProvisioningForm(arr);
            dlg.ShowDialog(this);
        }

        private void tsMnuApplyProvToSomeOnus_Click(object sender, EventArgs eventArgs)
        {
            var selector = new MultiDeviceSelector();
            foreach (var session in this._sessions)
                if (session.Connected)
                    selector.Olts.Add(session.Olt);
            selector.ShownDeviceFilter = (t) => t is OnuTemplate;
            
            selector.BuildList();
            selector.SelectAll();

            var dlg = new Utilities.OKCancelDialog("Select Devices", selector);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                var frm = new LoadProvisioningForm(selector.GetSelected());
                frm.ShowDialog(this);
            }
        }

        private void tsMnuApplyProvToSomeLinks_Click(object sender, EventArgs eventArgs)
        {
            var selector = new MultiDeviceSelector();
            foreach (var session in this._sessions)
                if (session.Connected)
                    selector.Olts.Add(session.Olt);
            selector.SelectableDeviceFilter = (t) => t is LinkTemplate;

            selector.BuildList();
            selector.SelectAll();

            var dlg = new Utilities.OKCancelDialog("Select Devices", selector);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                var frm = new LoadProvisioningForm(selector.GetSelected());
                frm.ShowDialog(this);
            }
        }

        private void tsMnuCopySlas_Click(object sender, EventArgs eventArgs)
        {
            var arr = new List<OnuTemplate>();

            foreach (var olt in this.GetAllConnectedOlts())
                arr.AddRange(olt.GetAllOnus());

            var dlg = new CopySlasForm(arr);
            dlg.ShowDialog(this);
        }

        private void tsMnuCustomStats_Click(object sender, EventArgs e)
        {
            // The method itself is passed, not a list, so the stats form can fetch the connected
            // OLTs whenever it needs them.
            var win = new CustomStatsForm(this.GetAllConnectedOlts);
            win.MdiParent = this;
            win.Show();
        }

        private void tsMnuProtectionSwitching_Click(object sender, EventArgs e)
        {
            if (!WpfHosting.Available)
            {
                MessageBox.Show(this, "Protection switching is set up in WPF controls, and WPF does not run here.", "Setup Protection Switching", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var win = new ProtectionSwitchingSetupForm(this._sessions, this.deviceTree);
            win.MdiParent = this;
            win.Show();
        }

        #endregion

        #region (private) Helpers

        /// <summary>
        /// Helper method that builds the list of OLTs
        /// </summary>
        /// <returns>List of OLTs</returns>
        private List<OltTemplate> GetAllConnectedOlts()
        {
            // A new list of OLTs connected at the moment of the call. Later connection changes do
            // not alter it.
            List<OltTemplate> statii = new List<OltTemplate>();
            foreach (var session in this._sessions)
                if (session.Connected)
                    statii.Add(session.Olt);
            return statii;
        }

        #region Connection dialog

        /// <summary>
        /// Show the connection dialog and return the result. If dialog is cancelled, returns null.
        /// </summary>
        /// <returns></returns>
        private NamedConnectionInfo ShowConnectionDialog(NamedConnectionInfo initial)
        {
            // FormNewConnection records the OLT IP history in the settings when OK is pressed.
            using (var dlg = new FormNewConnection(initial))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return null;

                var connection = new NamedConnectionInfo();
                connection.CopyFrom(dlg.ConnectionInfos[0]);
                if (initial != null)
                {
                    connection.Name = initial.Name;
                    connection.Enabled = initial.Enabled;
                }
                Settings.Current.Save();
                return connection;
            }
        }

        /// <summary>
        /// Pop up the connection dialog, then handle its output.
        /// </summary>
        /// <param name="initial">Initial state of connection info we are modifying or null if modifying nothing</param>
        private void ShowConnectionDialogAndProccess(NamedConnectionInfo initial)
        {
            var connection = this.ShowConnectionDialog(initial);

            if (connection != null)
            {
                // Check for duplicates
                foreach (var connection_existing in Settings.Current.Connections)
                {
                    // When editing, the entry being edited is skipped by reference, so saving it
                    // unchanged is not reported as a duplicate of itself.
                    if (!ReferenceEquals(connection_existing, initial) && connection_existing.Equals(connection))
                    {
                        System.Windows.Forms.MessageBox.Show(this, "Error! Cannot add another connection with the same OLT IP address as an already existing connection!", "Error Adding Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                if (initial != null)
                {
                    // The old session is looked up by the connection info's Equals, so it must be
                    // disconnected before CopyFrom changes that info. Afterwards the sync matches
                    // the edited info to a new session.
                    this.Disconnect(initial);

                    ((ConnectionInfo)initial).CopyFrom(connection);
                    // The edited object stays in the settings list, so the entry keeps its
                    // identity and its place in the menu.
                    connection = initial;
                }
                else
                    Settings.Current.AddConnection(connection);

                Settings.Current.Save();
                this.SyncSessionsAndConnections();
                this.ConnectWithUpdate(connection);
            }
        }

        #endregion
        private void ResetDevices(Session session, bool pIncludeOlt, bool pIncludeOnu)
        {
            // Resets run on a background thread so the UI stays responsive while they go out.
            new System.Threading.Thread(() =>
                {
                    OltTemplate olt = session.Olt;
                    StateManager SM = session.StateManager;

                    // Nothing is reset unless the OLT is operational.
                    if (olt.State == OltTemplate.States.Operational)
                    {
                        // Tree updates are suspended for the whole batch and resumed after the
                        // last reset.
                        this.deviceTree.SuspendUpdates();

                        // Only running ONUs are reset, and they go first while the OLT is still
                        // operational. The OLT comes last.
                        if (pIncludeOnu)
                            foreach (var onu in olt.GetAllOnus())
                                if (onu.State == PcHostGui.Templates.ONU_Templates.OnuTemplate.States.Running)
                                    SM.ResetOnu(onu);

                        if (pIncludeOlt)
                            SM.ResetOlt();

                        this.deviceTree.ResumeUpdates();
                    }
                })
                { IsBackground = true, Name = "Reset Devices" }.Start();
        }

        private void EraseNvs(Session session, bool pIncludeOlt, bool pIncludeOnu)
        {
            OltTemplate olt = session.Olt;
            List<FirstClassDeviceTemplate> devs = new List<FirstClassDeviceTemplate>();

            if (olt.State == OltTemplate.States.Operational)
            {
                // The OLT is restored only when it reports NVS support.
                if (pIncludeOlt && olt.Info.SupportsNvs)
                {
                    olt.Functions.RestoreDefaults();
                    devs.Add(olt);
                }

                if (pIncludeOnu)
                    foreach (var onu in olt.GetAllOnus())
                        if (onu.State == PcHostGui.Templates.ONU_Templates.OnuTemplate.States.Running)
                        {
                            onu.Functions.RestoreDefaults();
                            devs.Add(onu);
                        }
            }

            // Ask about rebooting
            string msg = "The following devices were restored. Reboot them to complete?";
            // The prompt lists only the devices that were actually restored.
            foreach (var dev in devs)
                msg += System.Environment.NewLine + "  " + ((object)dev).ToString();

            if (System.Windows.Forms.MessageBox.Show(this, msg, "Reboot Devices?", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                // The reboot uses the same flags, so only the kinds of device selected here are
                // reset.
                this.ResetDevices(session, pIncludeOlt, pIncludeOnu);
            }
        }

        // Writes a message to the debug log file 
        private void LogDebugMessage(String pMessage, params Object[] pArgs)
        {
            // The message goes through string.Format, so literal braces in it would have to be
            // doubled.
            System.IO.File.AppendAllText(DebugMessagesPath, string.Format(pMessage + Environment.NewLine, pArgs));
        }

        #endregion

        #region Windows Form Designer generated code

        private MessageLogControl msgLog;
        private IDeviceTree deviceTree;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Splitter _splitterBottom;
        private System.Windows.Forms.Splitter _splitterLeft;
        private System.Windows.Forms.MenuStrip _mnuMain;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuFile;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuExit;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuHost;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuUtils;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuDebug;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuWindow;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuHelp;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuAddConn;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuSettings;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuSetRespTime;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuCascade;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuTileHoriz;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuTileVert;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuArrangeIcons;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuNextWindow;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuPrevWindow;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuCloseAll;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuManual;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuAbout;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuTreeIcons;
        private Utilities.StatusBarTextProvider _statusBarText;
        private System.Windows.Forms.ToolStripComboBox _tsComboRespTime;
        private System.Windows.Forms.Panel _pnlLeft;
        private System.Windows.Forms.Panel deviceTreeHost;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuForceTelbezoOnu;
        private System.Windows.Forms.ToolStripMenuItem tsMnuApplyProvTo;
        private System.Windows.Forms.ToolStripMenuItem tsMnuApplyProvToOlt;
        private System.Windows.Forms.ToolStripMenuItem tsMnuApplyProvToOnu;
        private System.Windows.Forms.ToolStripMenuItem tsMnuApplyProvToLinks;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelConn;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelStatusMsg;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelError;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuUpgDevs;
        private System.Windows.Forms.ToolStripMenuItem tsMnuHostOamDebug;
        private System.Windows.Forms.ToolStripMenuItem tsMnuApplyProvToSomeOnus;
        private System.Windows.Forms.ToolStripMenuItem tsMnuApplyProvToSomeLinks;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuReportMode;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuReportModeIxnedex;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuReportModeTelbezo;
        private System.Windows.Forms.ToolStripMenuItem tsMnuCustomStats;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuSendVendorOam;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuForceKtOnu;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuForceDasanOnu;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuForcePmcOnu;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuPlugins;
        private System.Windows.Forms.ToolStripMenuItem _tsMnuDiscoverOlts;
        private System.Windows.Forms.ToolStripMenuItem tsMnuCopySlas;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuPersEditor;
        private System.Windows.Forms.ToolStripMenuItem mnuPlaybackEditor;
        private System.Windows.Forms.ToolStripMenuItem tsMnuProtectionSwitching;
        private System.Windows.Forms.Panel msgLogElementHost;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripSeparator tsMnuHostSep1;
            System.Windows.Forms.ToolStripSeparator tsMnuWindowSep2;
            System.Windows.Forms.ToolStripSeparator tsMnuWindowSep1;
            System.Windows.Forms.ToolStripSeparator _tsMnuSepDebug1;
            System.Windows.Forms.ToolStripSeparator mnuSepUtils;
            System.Windows.Forms.ToolStripSeparator _tsMnuSepDebug2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this._splitterBottom = new System.Windows.Forms.Splitter();
            this._splitterLeft = new System.Windows.Forms.Splitter();
            this._mnuMain = new System.Windows.Forms.MenuStrip();
            this._tsMnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuHost = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuAddConn = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuDiscoverOlts = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuUtils = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuUpgDevs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuHostOamDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuApplyProvTo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuApplyProvToOlt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuApplyProvToOnu = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuApplyProvToLinks = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuApplyProvToSomeOnus = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuApplyProvToSomeLinks = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuCopySlas = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuCustomStats = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuProtectionSwitching = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPersEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPlaybackEditor = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuDebug = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuSetRespTime = new System.Windows.Forms.ToolStripMenuItem();
            this._tsComboRespTime = new System.Windows.Forms.ToolStripComboBox();
            this._tsMnuReportMode = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuReportModeIxnedex = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuReportModeTelbezo = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuForceTelbezoOnu = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuForceKtOnu = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuForceDasanOnu = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuForcePmcOnu = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuSendVendorOam = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuCascade = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuTileHoriz = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuTileVert = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuArrangeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuNextWindow = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuPrevWindow = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuPlugins = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuManual = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this._tsMnuTreeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this._statusBarText = new Utilities.StatusBarTextProvider(this.components);
            this._pnlLeft = new System.Windows.Forms.Panel();
            this.deviceTreeHost = new System.Windows.Forms.Panel();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.statusLabelConn = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelStatusMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelError = new System.Windows.Forms.ToolStripStatusLabel();
            this.msgLogElementHost = new System.Windows.Forms.Panel();
            tsMnuHostSep1 = new System.Windows.Forms.ToolStripSeparator();
            tsMnuWindowSep2 = new System.Windows.Forms.ToolStripSeparator();
            tsMnuWindowSep1 = new System.Windows.Forms.ToolStripSeparator();
            _tsMnuSepDebug1 = new System.Windows.Forms.ToolStripSeparator();
            mnuSepUtils = new System.Windows.Forms.ToolStripSeparator();
            _tsMnuSepDebug2 = new System.Windows.Forms.ToolStripSeparator();
            this._mnuMain.SuspendLayout();
            this._pnlLeft.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMnuHostSep1
            // 
            tsMnuHostSep1.Name = "tsMnuHostSep1";
            tsMnuHostSep1.Size = new System.Drawing.Size(181, 6);
            // 
            // tsMnuWindowSep2
            // 
            tsMnuWindowSep2.Name = "tsMnuWindowSep2";
            tsMnuWindowSep2.Size = new System.Drawing.Size(146, 6);
            // 
            // tsMnuWindowSep1
            // 
            tsMnuWindowSep1.Name = "tsMnuWindowSep1";
            tsMnuWindowSep1.Size = new System.Drawing.Size(146, 6);
            // 
            // _tsMnuSepDebug1
            // 
            _tsMnuSepDebug1.Name = "_tsMnuSepDebug1";
            _tsMnuSepDebug1.Size = new System.Drawing.Size(207, 6);
            // 
            // mnuSepUtils
            // 
            mnuSepUtils.Name = "mnuSepUtils";
            mnuSepUtils.Size = new System.Drawing.Size(211, 6);
            // 
            // _tsMnuSepDebug2
            // 
            _tsMnuSepDebug2.Name = "_tsMnuSepDebug2";
            _tsMnuSepDebug2.Size = new System.Drawing.Size(207, 6);
            // 
            // _splitterBottom
            // 
            this._splitterBottom.BackColor = System.Drawing.SystemColors.Control;
            this._splitterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._splitterBottom.Location = new System.Drawing.Point(0, 409);
            this._splitterBottom.MinExtra = 150;
            this._splitterBottom.Name = "_splitterBottom";
            this._splitterBottom.Size = new System.Drawing.Size(992, 3);
            this._splitterBottom.TabIndex = 4;
            this._splitterBottom.TabStop = false;
            // 
            // _splitterLeft
            // 
            this._splitterLeft.BackColor = System.Drawing.SystemColors.Control;
            this._splitterLeft.Location = new System.Drawing.Point(200, 24);
            this._splitterLeft.MinSize = 160;
            this._splitterLeft.Name = "_splitterLeft";
            this._splitterLeft.Size = new System.Drawing.Size(3, 385);
            this._splitterLeft.TabIndex = 0;
            this._splitterLeft.TabStop = false;
            // 
            // _mnuMain
            // 
            this._mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMnuFile,
            this._tsMnuHost,
            this._tsMnuUtils,
            this.mnuTools,
            this._tsMnuDebug,
            this._tsMnuWindow,
            this._tsMnuPlugins,
            this._tsMnuHelp});
            this._mnuMain.Location = new System.Drawing.Point(0, 0);
            this._mnuMain.MdiWindowListItem = this._tsMnuWindow;
            this._mnuMain.Name = "_mnuMain";
            this._mnuMain.Size = new System.Drawing.Size(992, 24);
            this._mnuMain.TabIndex = 12;
            // 
            // _tsMnuFile
            // 
            this._tsMnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMnuExit});
            this._tsMnuFile.Name = "_tsMnuFile";
            this._tsMnuFile.Size = new System.Drawing.Size(35, 20);
            this._tsMnuFile.Text = "&File";
            // 
            // _tsMnuExit
            // 
            this._tsMnuExit.Image = global::PcHostGui.Properties.Resources.cross;
            this._tsMnuExit.Name = "_tsMnuExit";
            this._tsMnuExit.Size = new System.Drawing.Size(92, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuExit, "Exit PC Host GUI");
            this._tsMnuExit.Text = "E&xit";
            this._tsMnuExit.Click += new System.EventHandler(this._tsMnuExit_Click);
            // 
            // _tsMnuHost
            // 
            this._tsMnuHost.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsMnuHostSep1,
            this._tsMnuAddConn,
            this._tsMnuDiscoverOlts});
            this._tsMnuHost.Name = "_tsMnuHost";
            this._tsMnuHost.Size = new System.Drawing.Size(73, 20);
            this._tsMnuHost.Text = "&Connection";
            // 
            // _tsMnuAddConn
            // 
            this._tsMnuAddConn.Image = global::PcHostGui.Properties.Resources.add;
            this._tsMnuAddConn.Name = "_tsMnuAddConn";
            this._tsMnuAddConn.Size = new System.Drawing.Size(184, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuAddConn, "Add an OLT connection to the list");
            this._tsMnuAddConn.Text = "&Add OLT Connection...";
            this._tsMnuAddConn.Click += new System.EventHandler(this._tsMnuAddConn_Click);
            // 
            // _tsMnuDiscoverOlts
            // 
            this._tsMnuDiscoverOlts.Image = global::PcHostGui.Properties.Resources.telephone_add;
            this._tsMnuDiscoverOlts.Name = "_tsMnuDiscoverOlts";
            this._tsMnuDiscoverOlts.Size = new System.Drawing.Size(184, 22);
            this._tsMnuDiscoverOlts.Text = "&Discover OLTs...";
            this._tsMnuDiscoverOlts.Click += new System.EventHandler(this._tsMnuDiscoverOlts_Click);
            // 
            // _tsMnuUtils
            // 
            this._tsMnuUtils.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMnuSettings,
            mnuSepUtils,
            this._tsMnuUpgDevs,
            this.tsMnuHostOamDebug,
            this.tsMnuApplyProvTo,
            this.tsMnuCopySlas,
            this.tsMnuCustomStats,
            this.tsMnuProtectionSwitching});
            this._tsMnuUtils.Name = "_tsMnuUtils";
            this._tsMnuUtils.Size = new System.Drawing.Size(53, 20);
            this._tsMnuUtils.Text = "&Utilities";
            // 
            // _tsMnuSettings
            // 
            this._tsMnuSettings.Image = global::PcHostGui.Properties.Resources.wrench;
            this._tsMnuSettings.Name = "_tsMnuSettings";
            this._tsMnuSettings.Size = new System.Drawing.Size(214, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuSettings, "View/edit current system configuration");
            this._tsMnuSettings.Text = "&Settings...";
            this._tsMnuSettings.Click += new System.EventHandler(this._tsMnuSettings_Click);
            // 
            // _tsMnuUpgDevs
            // 
            this._tsMnuUpgDevs.Image = global::PcHostGui.Properties.Resources.arrow_divide;
            this._tsMnuUpgDevs.Name = "_tsMnuUpgDevs";
            this._tsMnuUpgDevs.Size = new System.Drawing.Size(214, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuUpgDevs, "Upgrade any/all devices in the network");
            this._tsMnuUpgDevs.Text = "&Upgrade Firmware...";
            this._tsMnuUpgDevs.Click += new System.EventHandler(this._tsMnuUpgDevs_Click);
            // 
            // tsMnuHostOamDebug
            // 
            this.tsMnuHostOamDebug.Name = "tsMnuHostOamDebug";
            this.tsMnuHostOamDebug.Size = new System.Drawing.Size(214, 22);
            this._statusBarText.SetStatusBarText(this.tsMnuHostOamDebug, "Debug OAM Sent to/from the OLT");
            this.tsMnuHostOamDebug.Text = "Host &OAM Debug...";
            this.tsMnuHostOamDebug.Click += new System.EventHandler(this.tsMnuHostOamDebug_Click);
            // 
            // tsMnuApplyProvTo
            // 
            this.tsMnuApplyProvTo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMnuApplyProvToOlt,
            this.tsMnuApplyProvToOnu,
            this.tsMnuApplyProvToLinks,
            this.tsMnuApplyProvToSomeOnus,
            this.tsMnuApplyProvToSomeLinks});
            this.tsMnuApplyProvTo.Name = "tsMnuApplyProvTo";
            this.tsMnuApplyProvTo.Size = new System.Drawing.Size(214, 22);
            this._statusBarText.SetStatusBarText(this.tsMnuApplyProvTo, "Apply some saved XML network provisioning to different devices on the network");
            this.tsMnuApplyProvTo.Text = "Apply Provisioning to";
            this.tsMnuApplyProvTo.DropDownOpening += new System.EventHandler(this.tsMnuApplyProvTo_DropDownOpening);
            // 
            // tsMnuApplyProvToOlt
            // 
            this.tsMnuApplyProvToOlt.Name = "tsMnuApplyProvToOlt";
            this.tsMnuApplyProvToOlt.Size = new System.Drawing.Size(142, 22);
            this.tsMnuApplyProvToOlt.Text = "All O&LTs";
            this.tsMnuApplyProvToOlt.Click += new System.EventHandler(this.tsMnuApplyProvToOlt_Click);
            // 
            // tsMnuApplyProvToOnu
            // 
            this.tsMnuApplyProvToOnu.Name = "tsMnuApplyProvToOnu";
            this.tsMnuApplyProvToOnu.Size = new System.Drawing.Size(142, 22);
            this.tsMnuApplyProvToOnu.Text = "All O&NUs";
            this.tsMnuApplyProvToOnu.Click += new System.EventHandler(this.tsMnuApplyProvToOnu_Click);
            // 
            // tsMnuApplyProvToLinks
            // 
            this.tsMnuApplyProvToLinks.Name = "tsMnuApplyProvToLinks";
            this.tsMnuApplyProvToLinks.Size = new System.Drawing.Size(142, 22);
            this.tsMnuApplyProvToLinks.Text = "All &Links";
            this.tsMnuApplyProvToLinks.Click += new System.EventHandler(this.tsMnuApplyProvToLinks_Click);
            // 
            // tsMnuApplyProvToSomeOnus
            // 
            this.tsMnuApplyProvToSomeOnus.Name = "tsMnuApplyProvToSomeOnus";
            this.tsMnuApplyProvToSomeOnus.Size = new System.Drawing.Size(142, 22);
            this.tsMnuApplyProvToSomeOnus.Text = "&Some ONUs...";
            this.tsMnuApplyProvToSomeOnus.Click += new System.EventHandler(this.tsMnuApplyProvToSomeOnus_Click);
            // 
            // tsMnuApplyProvToSomeLinks
            // 
            this.tsMnuApplyProvToSomeLinks.Name = "tsMnuApplyProvToSomeLinks";
            this.tsMnuApplyProvToSomeLinks.Size = new System.Drawing.Size(142, 22);
            this.tsMnuApplyProvToSomeLinks.Text = "So&me Links...";
            this.tsMnuApplyProvToSomeLinks.Click += new System.EventHandler(this.tsMnuApplyProvToSomeLinks_Click);
            // 
            // tsMnuCopySlas
            // 
            this.tsMnuCopySlas.Name = "tsMnuCopySlas";
            this.tsMnuCopySlas.Size = new System.Drawing.Size(214, 22);
            this._statusBarText.SetStatusBarText(this.tsMnuCopySlas, "Copy all logical link SLAs from one ONU on the network to all others");
            this.tsMnuCopySlas.Text = "Copy ONU SLAs";
            this.tsMnuCopySlas.Click += new System.EventHandler(this.tsMnuCopySlas_Click);
            // 
            // tsMnuCustomStats
            // 
            this.tsMnuCustomStats.Name = "tsMnuCustomStats";
            this.tsMnuCustomStats.Size = new System.Drawing.Size(214, 22);
            this._statusBarText.SetStatusBarText(this.tsMnuCustomStats, "Inspect the statistics for any device in the network");
            this.tsMnuCustomStats.Text = "User-Defined Statistics";
            this.tsMnuCustomStats.Click += new System.EventHandler(this.tsMnuCustomStats_Click);
            // 
            // tsMnuProtectionSwitching
            // 
            this.tsMnuProtectionSwitching.Image = global::PcHostGui.Properties.Resources.shield;
            this.tsMnuProtectionSwitching.Name = "tsMnuProtectionSwitching";
            this.tsMnuProtectionSwitching.Size = new System.Drawing.Size(214, 22);
            this._statusBarText.SetStatusBarText(this.tsMnuProtectionSwitching, "Setup protection switching groups and parameters");
            this.tsMnuProtectionSwitching.Text = "Setup &Protection Switching...";
            this.tsMnuProtectionSwitching.Click += new System.EventHandler(this.tsMnuProtectionSwitching_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPersEditor,
            this.mnuPlaybackEditor});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(44, 20);
            this.mnuTools.Text = "&Tools";
            // 
            // mnuPersEditor
            // 
            this.mnuPersEditor.Name = "mnuPersEditor";
            this.mnuPersEditor.Size = new System.Drawing.Size(207, 22);
            this._statusBarText.SetStatusBarText(this.mnuPersEditor, "Launch the Ixnedex Personality Editor Tool");
            this.mnuPersEditor.Text = "Launch Personality Editor...";
            this.mnuPersEditor.Click += new System.EventHandler(this.mnuPersEditor_Click);
            // 
            // mnuPlaybackEditor
            // 
            this.mnuPlaybackEditor.Name = "mnuPlaybackEditor";
            this.mnuPlaybackEditor.Size = new System.Drawing.Size(207, 22);
            this._statusBarText.SetStatusBarText(this.mnuPlaybackEditor, "Launch the Ixnedex Playback Editor Tool");
            this.mnuPlaybackEditor.Text = "Launch Playback Editor....";
            this.mnuPlaybackEditor.Click += new System.EventHandler(this.mnuPlaybackEditor_Click);
            // 
            // _tsMnuDebug
            // 
            this._tsMnuDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMnuSetRespTime,
            this._tsMnuReportMode,
            _tsMnuSepDebug1,
            this._tsMnuForceTelbezoOnu,
            this._tsMnuForceKtOnu,
            this._tsMnuForceDasanOnu,
            this._tsMnuForcePmcOnu,
            _tsMnuSepDebug2,
            this._tsMnuSendVendorOam});
            this._tsMnuDebug.Name = "_tsMnuDebug";
            this._tsMnuDebug.Size = new System.Drawing.Size(50, 20);
            this._statusBarText.SetStatusBarText(this._tsMnuDebug, "Debugging features, use at your own risk");
            this._tsMnuDebug.Text = "&Debug";
            // 
            // _tsMnuSetRespTime
            // 
            this._tsMnuSetRespTime.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsComboRespTime});
            this._tsMnuSetRespTime.Name = "_tsMnuSetRespTime";
            this._tsMnuSetRespTime.Size = new System.Drawing.Size(210, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuSetRespTime, "Set the maximum amount of time to wait for an OLT response");
            this._tsMnuSetRespTime.Text = "Set OLT &Response Time";
            this._tsMnuSetRespTime.DropDownOpening += new System.EventHandler(this._tsMnuSetRespTime_DropDownOpening);
            // 
            // _tsComboRespTime
            // 
            this._tsComboRespTime.AutoSize = false;
            this._tsComboRespTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tsComboRespTime.Items.AddRange(new object[] {
            "500 -- 0.5 seconds (short)",
            "1500 -- 1.5 seconds (default)",
            "5000 -- 5 seconds (long)",
            "15000 -- 15 seconds (very long)",
            "60000 -- 1 minute (super long)",
            "1800000 -- 30 minutes (longest, debug)"});
            this._tsComboRespTime.Name = "_tsComboRespTime";
            this._tsComboRespTime.Size = new System.Drawing.Size(200, 21);
            this._tsComboRespTime.SelectedIndexChanged += new System.EventHandler(this._tsComboRespTime_SelectedIndexChanged);
            // 
            // _tsMnuReportMode
            // 
            this._tsMnuReportMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMnuReportModeIxnedex,
            this._tsMnuReportModeTelbezo});
            this._tsMnuReportMode.Name = "_tsMnuReportMode";
            this._tsMnuReportMode.Size = new System.Drawing.Size(210, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuReportMode, "Change the reporting mode used by all links");
            this._tsMnuReportMode.Text = "Report Mode";
            // 
            // _tsMnuReportModeIxnedex
            // 
            this._tsMnuReportModeIxnedex.Name = "_tsMnuReportModeIxnedex";
            this._tsMnuReportModeIxnedex.Size = new System.Drawing.Size(204, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuReportModeIxnedex, "Change the reporting mode for all links to Ixnedex default");
            this._tsMnuReportModeIxnedex.Text = "Set Ixnedex Report Mode";
            this._tsMnuReportModeIxnedex.Click += new System.EventHandler(this._tsMnuReportModeIxnedex_Click);
            // 
            // _tsMnuReportModeTelbezo
            // 
            this._tsMnuReportModeTelbezo.Name = "_tsMnuReportModeTelbezo";
            this._tsMnuReportModeTelbezo.Size = new System.Drawing.Size(204, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuReportModeTelbezo, "Change the reporting mode for all links to TELBEZO-mode");
            this._tsMnuReportModeTelbezo.Text = "Set TELBEZO Report Mode";
            this._tsMnuReportModeTelbezo.Click += new System.EventHandler(this._tsMnuReportModeTelbezo_Click);
            // 
            // _tsMnuForceTelbezoOnu
            // 
            this._tsMnuForceTelbezoOnu.Name = "_tsMnuForceTelbezoOnu";
            this._tsMnuForceTelbezoOnu.Size = new System.Drawing.Size(210, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuForceTelbezoOnu, "Force the OLT to assume all ONUs support TELBEZO OAM (requires restart)");
            this._tsMnuForceTelbezoOnu.Text = "Force TELBEZO OAM Capability";
            this._tsMnuForceTelbezoOnu.Click += new System.EventHandler(this._tsMnuForceTelbezoOnu_Click);
            // 
            // _tsMnuForceKtOnu
            // 
            this._tsMnuForceKtOnu.Name = "_tsMnuForceKtOnu";
            this._tsMnuForceKtOnu.Size = new System.Drawing.Size(210, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuForceKtOnu, "Force the OLT to assume all ONUs support KT OAM (requires restart)");
            this._tsMnuForceKtOnu.Text = "Force KT OAM Capability";
            this._tsMnuForceKtOnu.Click += new System.EventHandler(this._tsMnuForceKtOnu_Click);
            // 
            // _tsMnuForceDasanOnu
            // 
            this._tsMnuForceDasanOnu.Name = "_tsMnuForceDasanOnu";
            this._tsMnuForceDasanOnu.Size = new System.Drawing.Size(210, 22);
            this._tsMnuForceDasanOnu.Text = "Force Dasan OAM Capability";
            this._tsMnuForceDasanOnu.Click += new System.EventHandler(this._tsMnuForceDasanOnu_Click);
            // 
            // _tsMnuForcePmcOnu
            // 
            this._tsMnuForcePmcOnu.Name = "_tsMnuForcePmcOnu";
            this._tsMnuForcePmcOnu.Size = new System.Drawing.Size(210, 22);
            this._tsMnuForcePmcOnu.Text = "Force PMC OAM Capability";
            this._tsMnuForcePmcOnu.Click += new System.EventHandler(this._tsMnuForcePmcOnu_Click);
            // 
            // _tsMnuSendVendorOam
            // 
            this._tsMnuSendVendorOam.Name = "_tsMnuSendVendorOam";
            this._tsMnuSendVendorOam.Size = new System.Drawing.Size(210, 22);
            this._statusBarText.SetStatusBarText(this._tsMnuSendVendorOam, "Send vendor OAM packets to ONUs on the network");
            this._tsMnuSendVendorOam.Text = "Send Vendor OAM...";
            this._tsMnuSendVendorOam.Click += new System.EventHandler(this._tsMnuSendVendorOam_Click);
            // 
            // _tsMnuWindow
            // 
            this._tsMnuWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMnuCascade,
            this._tsMnuTileHoriz,
            this._tsMnuTileVert,
            tsMnuWindowSep1,
            this._tsMnuArrangeIcons,
            this._tsMnuNextWindow,
            this._tsMnuPrevWindow,
            tsMnuWindowSep2,
            this._tsMnuCloseAll});
            this._tsMnuWindow.Name = "_tsMnuWindow";
            this._tsMnuWindow.Size = new System.Drawing.Size(57, 20);
            this._tsMnuWindow.Text = "&Window";
            // 
            // _tsMnuCascade
            // 
            this._tsMnuCascade.Image = global::PcHostGui.Properties.Resources.application_cascade;
            this._tsMnuCascade.Name = "_tsMnuCascade";
            this._tsMnuCascade.Size = new System.Drawing.Size(149, 22);
            this._tsMnuCascade.Text = "&Cascade";
            this._tsMnuCascade.Click += new System.EventHandler(this._tsMnuCascade_Click);
            // 
            // _tsMnuTileHoriz
            // 
            this._tsMnuTileHoriz.Image = global::PcHostGui.Properties.Resources.application_tile_vertical;
            this._tsMnuTileHoriz.Name = "_tsMnuTileHoriz";
            this._tsMnuTileHoriz.Size = new System.Drawing.Size(149, 22);
            this._tsMnuTileHoriz.Text = "Tile &Horizontally";
            this._tsMnuTileHoriz.Click += new System.EventHandler(this._tsMnuTileHoriz_Click);
            // 
            // _tsMnuTileVert
            // 
            this._tsMnuTileVert.Image = global::PcHostGui.Properties.Resources.application_tile_horizontal;
            this._tsMnuTileVert.Name = "_tsMnuTileVert";
            this._tsMnuTileVert.Size = new System.Drawing.Size(149, 22);
            this._tsMnuTileVert.Text = "Tile &Vertically";
            this._tsMnuTileVert.Click += new System.EventHandler(this._tsMnuTileVert_Click);
            // 
            // _tsMnuArrangeIcons
            // 
            this._tsMnuArrangeIcons.Image = global::PcHostGui.Properties.Resources.application_view_icons;
            this._tsMnuArrangeIcons.Name = "_tsMnuArrangeIcons";
            this._tsMnuArrangeIcons.Size = new System.Drawing.Size(149, 22);
            this._tsMnuArrangeIcons.Text = "&Arrange Icons";
            this._tsMnuArrangeIcons.Click += new System.EventHandler(this._tsMnuArrangeIcons_Click);
            // 
            // _tsMnuNextWindow
            // 
            this._tsMnuNextWindow.Image = global::PcHostGui.Properties.Resources.arrow_left;
            this._tsMnuNextWindow.Name = "_tsMnuNextWindow";
            this._tsMnuNextWindow.Size = new System.Drawing.Size(149, 22);
            this._tsMnuNextWindow.Text = "&Next";
            this._tsMnuNextWindow.Click += new System.EventHandler(this._tsMnuNextWindow_Click);
            // 
            // _tsMnuPrevWindow
            // 
            this._tsMnuPrevWindow.Image = global::PcHostGui.Properties.Resources.arrow_right;
            this._tsMnuPrevWindow.Name = "_tsMnuPrevWindow";
            this._tsMnuPrevWindow.Size = new System.Drawing.Size(149, 22);
            this._tsMnuPrevWindow.Text = "&Previous";
            this._tsMnuPrevWindow.Click += new System.EventHandler(this._tsMnuPrevWindow_Click);
            // 
            // _tsMnuCloseAll
            // 
            this._tsMnuCloseAll.Image = global::PcHostGui.Properties.Resources.cross;
            this._tsMnuCloseAll.Name = "_tsMnuCloseAll";
            this._tsMnuCloseAll.Size = new System.Drawing.Size(149, 22);
            this._tsMnuCloseAll.Text = "C&lose All";
            this._tsMnuCloseAll.Click += new System.EventHandler(this._tsMnuCloseAll_Click);
            // 
            // _tsMnuPlugins
            // 
            this._tsMnuPlugins.Name = "_tsMnuPlugins";
            this._tsMnuPlugins.Size = new System.Drawing.Size(52, 20);
            this._tsMnuPlugins.Text = "&Plugins";
            // 
            // _tsMnuHelp
            // 
            this._tsMnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMnuManual,
            this._tsMnuAbout,
            this._tsMnuTreeIcons});
            this._tsMnuHelp.Name = "_tsMnuHelp";
            this._tsMnuHelp.Size = new System.Drawing.Size(40, 20);
            this._tsMnuHelp.Text = "&Help";
            // 
            // _tsMnuManual
            // 
            this._tsMnuManual.Enabled = false;
            this._tsMnuManual.Image = global::PcHostGui.Properties.Resources.help;
            this._tsMnuManual.Name = "_tsMnuManual";
            this._tsMnuManual.Size = new System.Drawing.Size(125, 22);
            this._tsMnuManual.Text = "&Manual";
            // 
            // _tsMnuAbout
            // 
            this._tsMnuAbout.Image = global::PcHostGui.Properties.Resources.information;
            this._tsMnuAbout.Name = "_tsMnuAbout";
            this._tsMnuAbout.Size = new System.Drawing.Size(125, 22);
            this._tsMnuAbout.Text = "&About";
            this._tsMnuAbout.Click += new System.EventHandler(this._tsMnuAbout_Click);
            // 
            // _tsMnuTreeIcons
            // 
            this._tsMnuTreeIcons.Image = global::PcHostGui.Properties.Resources.chart_organisation;
            this._tsMnuTreeIcons.Name = "_tsMnuTreeIcons";
            this._tsMnuTreeIcons.Size = new System.Drawing.Size(125, 22);
            this._tsMnuTreeIcons.Text = "&Tree Icons";
            this._tsMnuTreeIcons.Click += new System.EventHandler(this._tsMnuTreeIcons_Click);
            // 
            // _pnlLeft
            // 
            this._pnlLeft.BackColor = System.Drawing.SystemColors.Control;
            this._pnlLeft.Controls.Add(this.deviceTreeHost);
            this._pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._pnlLeft.Location = new System.Drawing.Point(0, 24);
            this._pnlLeft.Name = "_pnlLeft";
            this._pnlLeft.Size = new System.Drawing.Size(200, 385);
            this._pnlLeft.TabIndex = 14;
            // 
            // deviceTreeHost
            // 
            this.deviceTreeHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceTreeHost.Location = new System.Drawing.Point(0, 0);
            this.deviceTreeHost.Name = "deviceTreeHost";
            this.deviceTreeHost.Size = new System.Drawing.Size(200, 385);
            this.deviceTreeHost.TabIndex = 6;
            // 
            // statusStripMain
            // 
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabelConn,
            this.statusLabelStatusMsg,
            this.statusLabelError});
            this.statusStripMain.Location = new System.Drawing.Point(0, 555);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Size = new System.Drawing.Size(992, 22);
            this.statusStripMain.TabIndex = 16;
            this.statusStripMain.Text = "statusStrip1";
            // 
            // statusLabelConn
            // 
            this.statusLabelConn.AutoSize = false;
            this.statusLabelConn.BackColor = System.Drawing.SystemColors.Control;
            this.statusLabelConn.Image = ((System.Drawing.Image)(resources.GetObject("statusLabelConn.Image")));
            this.statusLabelConn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabelConn.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.statusLabelConn.Name = "statusLabelConn";
            this.statusLabelConn.Size = new System.Drawing.Size(240, 17);
            // 
            // statusLabelStatusMsg
            // 
            this.statusLabelStatusMsg.BackColor = System.Drawing.SystemColors.Control;
            this.statusLabelStatusMsg.Image = ((System.Drawing.Image)(resources.GetObject("statusLabelStatusMsg.Image")));
            this.statusLabelStatusMsg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabelStatusMsg.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.statusLabelStatusMsg.Name = "statusLabelStatusMsg";
            this.statusLabelStatusMsg.Size = new System.Drawing.Size(604, 17);
            this.statusLabelStatusMsg.Spring = true;
            // 
            // statusLabelError
            // 
            this.statusLabelError.ActiveLinkColor = System.Drawing.Color.DarkRed;
            this.statusLabelError.BackColor = System.Drawing.SystemColors.Control;
            this.statusLabelError.ForeColor = System.Drawing.Color.Red;
            this.statusLabelError.Image = ((System.Drawing.Image)(resources.GetObject("statusLabelError.Image")));
            this.statusLabelError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabelError.IsLink = true;
            this.statusLabelError.LinkColor = System.Drawing.Color.Red;
            this.statusLabelError.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.statusLabelError.Name = "statusLabelError";
            this.statusLabelError.Size = new System.Drawing.Size(93, 17);
            this.statusLabelError.Text = "PARSE ERROR";
            this.statusLabelError.Visible = false;
            this.statusLabelError.VisitedLinkColor = System.Drawing.Color.Red;
            this.statusLabelError.Click += new System.EventHandler(this.statusLabelError_Click);
            // 
            // msgLogElementHost
            // 
            this.msgLogElementHost.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.msgLogElementHost.Location = new System.Drawing.Point(0, 412);
            this.msgLogElementHost.Name = "msgLogElementHost";
            this.msgLogElementHost.Size = new System.Drawing.Size(992, 143);
            this.msgLogElementHost.TabIndex = 18;
            // 
            // FormMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(992, 577);
            this.Controls.Add(this._splitterLeft);
            this.Controls.Add(this._pnlLeft);
            this.Controls.Add(this._splitterBottom);
            this.Controls.Add(this._mnuMain);
            this.Controls.Add(this.msgLogElementHost);
            this.Controls.Add(this.statusStripMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this._mnuMain;
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.Name = "FormMain";
            this.Text = "ERROR! If you see this, this bar hasn't been initialized!";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMain_Closing);
            this._mnuMain.ResumeLayout(false);
            this._mnuMain.PerformLayout();
            this._pnlLeft.ResumeLayout(false);
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
