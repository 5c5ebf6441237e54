/*
 * Keeps an ONU's RSTP bridge settings plus a list of per-port priority and path cost entries. Both
 * are exchanged with the ONU in one TkOnuRstpControl message. Apply copies the bridge fields into
 * a set message and adds one port entry per Ports element, in list order. Revert issues a get and
 * rebuilds the fields and the Ports list from the reply. Ports starts empty, so it is filled
 * either by a revert or by the caller.
 */
using System;
using System.Collections.Generic;
using VelvaLin;
using VelvaLin.Rstp;
using AutoPacker;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuSettings(OltProductIds.All, OnuProductIds.TK3713Plus)]
    public class OnuRstpConfigTemplate : OnuSettingsTemplate
    {
        /// <summary>
        /// An entry carries no port number; its position in Ports is its only link to a port in the
        /// message.
        /// </summary>
        public class Port
        {
            [AutoSave]
            public byte Priority = (byte)0;
            [AutoSave]
            public UInt32 PathCost = 0;
        }

        [AutoSave]
        public UInt16 BridgePri = 0;
        /// <summary>
        /// The defaults of 600, 100 and 400 are sent exactly as stored, with no unit conversion.
        /// </summary>
        [AutoSave]
        public UInt16 MaxAgeWhenRoot = 600;
        [AutoSave]
        public UInt16 HelloTimeWhenRoot = 100;
        [AutoSave]
        public UInt16 ForwardDelayWhenRoot = 400;
        [AutoSave]
        public OnuRstpBridgeModes BridgeMode = OnuRstpBridgeModes.Disabled;
        [AutoSave]
        public List<Port> Ports = new List<Port>();
 
        public OnuRstpConfigTemplate(OnuTemplate pParent)
            : base("RSTP Config", pParent)
        {
        }

        protected override bool ApplySingleInner()
        {
            TkOnuRstpControl msg = new TkOnuRstpControl();
            msg.onuMac = new TkMacAddr(Onu.Mac);
            msg.bridgePri = BridgePri;
            // The mode is cast between two enums, so OnuRstpBridgeModes and TkOnuRstpBridgeMode
            // must keep the same numeric values. The same cast runs in the other direction on
            // revert.
            msg.bridgeMode = (VelvaLin.Rstp.TkOnuRstpBridgeMode)BridgeMode;
            msg.maxAgeWhenRoot = MaxAgeWhenRoot;
            msg.helloTimeWhenRoot = HelloTimeWhenRoot;
            msg.forwardDelayWhenRoot = ForwardDelayWhenRoot;
            foreach (Port port in Ports)
            {
                TkOnuRstpControlPort tkPort = new TkOnuRstpControlPort();
                tkPort.portPri = port.Priority;
                tkPort.portCost = port.PathCost;
                msg.ports.Add(tkPort);
            }
            return (Comm.SendSet(msg) == MessageResult.OK);
        }

        protected override bool RevertSingleInner()
        {
            TkOnuRstpControl msg = new TkOnuRstpControl();
            msg.onuMac = new TkMacAddr(Onu.Mac);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            BridgePri = msg.bridgePri;
            BridgeMode = (OnuRstpBridgeModes)msg.bridgeMode;
            MaxAgeWhenRoot = msg.maxAgeWhenRoot;
            HelloTimeWhenRoot = msg.helloTimeWhenRoot;
            ForwardDelayWhenRoot = msg.forwardDelayWhenRoot;
            // Ports is cleared only after a successful get and then refilled from the reply, so
            // its length follows what the ONU reported.
            Ports.Clear();
            foreach (TkOnuRstpControlPort tkPort in msg.ports)
            {
                Port port = new Port();
                port.Priority = tkPort.portPri;
                port.PathCost = tkPort.portCost;
                Ports.Add(port);
            }
            return true;
        }
    }
}
