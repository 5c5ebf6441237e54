/*
 * Holds the editable configuration of one port (enable state, speed, duplex, flow control,
 * auto-negotiation and length-error discard) and moves it between this object and the device.
 * Apply first sends an enable or disable action, then, except on port 0, one set message carrying
 * every other setting. Revert reads all of it back with one get message. Subclasses only say
 * whether the port is on the OLT side, and that answer picks which message family each step
 * builds. On port 0 the setters refuse edits to speed, duplex, flow control and auto-negotiation,
 * and only its enable state is applied.
 */
using System;
using Utilities;
using VelvaLin;
using VelvaLin.PortManagement;

namespace PcHostGui.Templates.Common_Templates
{
    public abstract class PortConfigTemplate : PortSettingsTemplate
    {
        /// <summary>
        /// These numeric values matter because ApplySpeedAndDuplex and RevertSingleInner cast
        /// straight between Speeds and TkPortSpeed, so Mbps1000 = 2 travels as the port speed with
        /// value 2.
        /// </summary>
        public enum Speeds : byte { Mbps10 = 0, Mbps100 = 1, Mbps1000 = 2 }
        public enum Duplexes : byte { Half = 0, Full = 1 }

        private bool _enabled = false;
        /// <summary>
        /// Only RevertSingleInner sets this, from the device's linked flag, and LinkUp exposes it
        /// read-only.
        /// </summary>
        private bool _up = false;
        private Speeds _speed = Speeds.Mbps1000;
        private Duplexes _duplex = Duplexes.Full;
        private bool _flowCtrlEnabled = false;
        private bool _autoNegotiationEnabled = false;
        private bool _discardFramesWithLengthErrors = true;

        public PortConfigTemplate(PortTemplate pParent)
            : base("Config", pParent)
        {
        }

        [AutoSave]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        [AutoSave]
        public bool LinkUp
        {
            get
            {
                return _up;
            }
        }

        [AutoSave]
        public Speeds Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                // Writes on port 0 are dropped silently, so the field keeps its default or its
                // last reverted value.
                if (PortNum != 0)
                {
                    _speed = value;
                }
            }
        }

        [AutoSave]
        public Duplexes Duplex
        {
            get
            {
                return _duplex;
            }
            set
            {
                // Duplex is stricter than the other settings: it is ignored on every OLT port as
                // well as on port 0.
                if (PortNum != 0 && !IsOltPort)
                {
                    _duplex = value;
                }
            }
        }

        [AutoSave]
        public bool FlowControlEnabled
        {
            get
            {
                return _flowCtrlEnabled;
            }
            set
            {
                if (PortNum != 0)
                {
                    _flowCtrlEnabled = value;
                }
            }
        }

        [AutoSave]
        public bool DiscardFramesWithLengthErrors
        {
            get
            {
                return _discardFramesWithLengthErrors;
            }
            set
            {
                _discardFramesWithLengthErrors = value;
            }
        }

        [AutoSave]
        public bool AutoNegotiationEnabled
        {
            get
            {
                return _autoNegotiationEnabled;
            }
            set
            {
                if (PortNum != 0)
                {
                    _autoNegotiationEnabled = value;
                }
            }
        }

        public abstract bool IsOltPort { get; }

        /// <summary>
        /// Sends one action message chosen by two flags: _enabled picks enable or disable, and
        /// IsOltPort picks the OLT or ONU message type. The port is named by the owning device's
        /// MAC plus PortNum, and any answer other than OK returns false. Being public, it also lets
        /// callers push the enable state alone.
        /// </summary>
        public bool ApplyEnabledOnly()
        {
            if (_enabled)
            {
                if (IsOltPort)
                {
                    TkOltEnablePort msg = new TkOltEnablePort();
                    msg.portToEnable = new TkOltPortLabel(FirstClassDevice.Mac, PortNum);
                    if (Comm.SendAct(msg) != MessageResult.OK)
                    {
                        return false;
                    }
                }
                else
                {
                    TkOnuEnablePort msg = new TkOnuEnablePort();
                    msg.portToEnable = new TkOnuPortLabel(FirstClassDevice.Mac, PortNum);
                    if (Comm.SendAct(msg) != MessageResult.OK)
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (IsOltPort)
                {
                    TkOltDisablePort msg = new TkOltDisablePort();
                    msg.portToDisable = new TkOltPortLabel(FirstClassDevice.Mac, PortNum);
                    if (Comm.SendAct(msg) != MessageResult.OK)
                    {
                        return false;
                    }
                }
                else
                {
                    TkOnuDisablePort msg = new TkOnuDisablePort();
                    msg.portToDisable = new TkOnuPortLabel(FirstClassDevice.Mac, PortNum);
                    if (Comm.SendAct(msg) != MessageResult.OK)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The port is enabled or disabled before its parameters are set, and a failed enable step
        /// returns false without sending the parameters. Port 0 stops after the enable step, which
        /// matches the setters that refuse its other fields.
        /// </summary>
        protected override bool ApplySingleInner()
        {
            if (!ApplyEnabledOnly())
            {
                return false;
            }

            if (PortNum != 0)
            {
                return ApplySpeedAndDuplex();
            }

            return true;
        }

		/// <summary>
		/// Packs all five parameters into one TkPortParameters and sends it with a single set, so
		/// the device receives them together. Duplex becomes a bool where true means Full.
		/// </summary>
		private bool ApplySpeedAndDuplex ()
		{
			TkPortParameters info = new TkPortParameters ();
			info.speed = (VelvaLin.PortManagement.TkPortSpeed)_speed;
			info.duplex = (_duplex == Duplexes.Full);
			info.flowControl = _flowCtrlEnabled;
			info.autonegotiate = _autoNegotiationEnabled;
			info.lengthErrorDiscard = _discardFramesWithLengthErrors;
			if (IsOltPort) {
				TkOltManagePort msg = new TkOltManagePort ();
				msg.port = new TkOltPortLabel (FirstClassDevice.Mac, PortNum);
				msg.info = info;
				return Comm.SendSet (msg) == MessageResult.OK;
			} else {
				TkOnuManagePort msg = new TkOnuManagePort ();
				msg.port = new TkOnuPortLabel (FirstClassDevice.Mac, PortNum);
				msg.info = info;
				return Comm.SendSet (msg) == MessageResult.OK;
			}
		}

        /// <summary>
        /// Reads the device's current parameters with a get and overwrites every field, including
        /// _enabled and _up. It assigns the fields directly, so the port-0 guards in the setters do
        /// not apply. On a failed get nothing changes and false is returned.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            TkPortParameters info;
            if (IsOltPort)
            {
                TkOltManagePort msg = new TkOltManagePort();
                msg.port = new TkOltPortLabel(FirstClassDevice.Mac, PortNum);
                if (Comm.SendGet(msg) != MessageResult.OK)
                {
                    return false;
                }
                info = msg.info;
            }
            else
            {
                TkOnuManagePort msg = new TkOnuManagePort();
                msg.port = new TkOnuPortLabel(FirstClassDevice.Mac, PortNum);
                if (Comm.SendGet(msg) != MessageResult.OK)
                {
                    return false;
                }
                info = msg.info;
            }
            _speed = (Speeds)info.speed;
            // A true reply maps to Full and a false one to Half.
            _duplex = info.duplex ? Duplexes.Full : Duplexes.Half;
            _flowCtrlEnabled = info.flowControl;
            _autoNegotiationEnabled = info.autonegotiate;
            _discardFramesWithLengthErrors = info.lengthErrorDiscard;
            _enabled = info.enabled;
            _up = info.linked;

            return true;
        }
    }
}
