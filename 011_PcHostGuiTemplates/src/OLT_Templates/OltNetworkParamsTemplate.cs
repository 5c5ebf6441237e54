/*
 * Holds an OLT's network parameters and writes or reads them as five separate messages: loopback
 * timeout, MPCP discovery period and window, the extra VLAN ethertype with up/down tagging,
 * autonomous report flags, and missing-reports timeout. Apply and revert send all five messages in
 * turn and return true if at least one succeeded. A partial failure therefore leaves some fields
 * in sync and others not, without saying which. VLAN stuffing is left out of both and is pushed
 * only by ApplyVlanStuffing, which turns the OLT off around the write when it was enabled.
 */
using System;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using PcHostGui.Templates.OLT_Templates;
using VelvaLin;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltNetworkParamsTemplate : OltSettingsTemplate
    {
        /// <summary>
        /// Field initial values hold until RevertSingleInner reads the device.
        /// </summary>
        [AutoSave]
        public UInt16 LoopbackTimeout = 600;

        [AutoSave]
        public UInt16 MpcpDiscoveryPeriod = 1000;

        [AutoSave]
        public UInt32 MpcpDiscoveryWindow = 16319;

        [AutoSave]
        public UInt32 MpcpDeregTimeout = 0x00000000;

        /// <summary>
        /// 0x8100 is the standard IEEE 802.1Q tag ethertype.
        /// </summary>
        [AutoSave]
        public UInt16 VlanEthType = 0x8100;

        [AutoSave]
        public bool TagUpstream = false;

        [AutoSave]
        public bool TagDownstream = false;

        [AutoSave]
        public bool EnableAutonomousDiscovery = true;

        [AutoSave]
        public bool EnableAutonomousAlarms = true;

        /// <summary>
        /// Neither ApplySingleInner nor RevertSingleInner touches this field; only
        /// ApplyVlanStuffing sends it, and it is never read back from the device.
        /// </summary>
        [AutoSave]
        public bool VlanStuffing = false;

        public OltNetworkParamsTemplate(OltTemplate pParent)
            : base("Network Params", pParent)
        {
        }

        /// <summary>
        /// Returns without doing anything when the OLT is not connected.
        /// </summary>
        public void ApplyVlanStuffing()
        {
            if (Olt.IsConnected)
            {
                bool wasEnabled = Olt.Enabled.Enabled;
                // The OLT is disabled before the stuffing write only if it was enabled, and is
                // re-enabled afterwards whether or not the write succeeded.
                if (wasEnabled)
                {
                    Olt.Enabled.Enabled = false;
                    Olt.Enabled.Apply();
                }

                VelvaLin.Classification.TkOltVlanStuffing vlanStuffingParam = new VelvaLin.Classification.TkOltVlanStuffing();
                vlanStuffingParam.stuffTags = VlanStuffing;
                // SignalChange is raised only when the device accepts the setting.
                if (Comm.SendSet(vlanStuffingParam) == MessageResult.OK)
                    SignalChange();

                if (wasEnabled)
                {
                    Olt.Enabled.Enabled = true;
                    Olt.Enabled.Apply();
                }
            }
        }

        protected override bool ApplySingleInner()
        {
            bool anySuccess = false;

            //loopback params
            VelvaLin.NetworkParams.TkOltLoopbackTimeout loopbackParam = new VelvaLin.NetworkParams.TkOltLoopbackTimeout();
            loopbackParam.timeout = LoopbackTimeout;
            // The send is written before "|| anySuccess" so that it is always evaluated; with the
            // operands swapped, short-circuiting would skip every later send once one had
            // succeeded.
            anySuccess = Comm.SendSet(loopbackParam) == MessageResult.OK || anySuccess;

            //discovery params
            VelvaLin.NetworkParams.TkOltDiscoveryParams discParam = new VelvaLin.NetworkParams.TkOltDiscoveryParams();
            // The discovery period goes out in the message's frequency field and the window in
            // windowSize.
            discParam.frequency = MpcpDiscoveryPeriod;
            discParam.windowSize = MpcpDiscoveryWindow;
            anySuccess = Comm.SendSet(discParam) == MessageResult.OK || anySuccess;

            //vlan params
            VelvaLin.NetworkParams.TkOltAdditionalVlanEthType vlanParam = new VelvaLin.NetworkParams.TkOltAdditionalVlanEthType();
            vlanParam.altEthType = VlanEthType;
            vlanParam.useUp = TagUpstream;
            vlanParam.useDown = TagDownstream;
            anySuccess = Comm.SendSet(vlanParam) == MessageResult.OK || anySuccess;

            //autonomous reporting
            VelvaLin.OltManagement.TkOltAutoMsgControl autoReportParam = new VelvaLin.OltManagement.TkOltAutoMsgControl();
            autoReportParam.autoReportDiscoveries = EnableAutonomousDiscovery;
            autoReportParam.autoReportAlarms = EnableAutonomousAlarms;
            anySuccess = Comm.SendSet(autoReportParam) == MessageResult.OK || anySuccess;

            //De-registration optons
            VelvaLin.NetworkParams.TkOltMissingReportsTimeout deregParam = new VelvaLin.NetworkParams.TkOltMissingReportsTimeout();
            // The deregistration timeout is carried as waitTime of the missing-reports timeout
            // message.
            deregParam.waitTime = MpcpDeregTimeout;
            anySuccess = Comm.SendSet(deregParam) == MessageResult.OK || anySuccess;

            return anySuccess;
        }

        /// <summary>
        /// Each successful get overwrites only its own fields; a failed get leaves those fields at
        /// their previous values while later gets still run.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            bool anySuccess = false;

            //loopback params
            VelvaLin.NetworkParams.TkOltLoopbackTimeout loopbackParam = new VelvaLin.NetworkParams.TkOltLoopbackTimeout();
            if (Comm.SendGet(loopbackParam) == MessageResult.OK)
            {
                LoopbackTimeout = loopbackParam.timeout;
                anySuccess = true;
            }

            //discovery params
            VelvaLin.NetworkParams.TkOltDiscoveryParams discParam = new VelvaLin.NetworkParams.TkOltDiscoveryParams();
            if (Comm.SendGet(discParam) == MessageResult.OK)
            {
                MpcpDiscoveryPeriod = discParam.frequency;
                MpcpDiscoveryWindow = discParam.windowSize;
                anySuccess = true;
            }

            //vlan params
            VelvaLin.NetworkParams.TkOltAdditionalVlanEthType vlanParam = new VelvaLin.NetworkParams.TkOltAdditionalVlanEthType();
            if (Comm.SendGet(vlanParam) == MessageResult.OK)
            {
                VlanEthType = vlanParam.altEthType;
                TagUpstream = vlanParam.useUp;
                TagDownstream = vlanParam.useDown;
                anySuccess = true;
            }

            //autonomous reporting
            VelvaLin.OltManagement.TkOltAutoMsgControl autoReportParam = new VelvaLin.OltManagement.TkOltAutoMsgControl();
            if (Comm.SendGet(autoReportParam) == MessageResult.OK)
            {
                EnableAutonomousDiscovery = autoReportParam.autoReportDiscoveries;
                EnableAutonomousAlarms = autoReportParam.autoReportAlarms;
                anySuccess = true;
            }

            //De-registration optons
            VelvaLin.NetworkParams.TkOltMissingReportsTimeout deregParam = new VelvaLin.NetworkParams.TkOltMissingReportsTimeout();
            if (Comm.SendGet(deregParam) == MessageResult.OK)
            {
                MpcpDeregTimeout = deregParam.waitTime;
                anySuccess = true;
            }

            return anySuccess;
        }
    }
}
