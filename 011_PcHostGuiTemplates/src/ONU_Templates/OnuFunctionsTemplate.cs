/*
 * Gathers one-shot actions on an ONU: reset, firmware upgrade, restore defaults, raw MDIO, PHY,
 * GPIO and I2C access, traffic enable and disable, and statistics reset. Each method builds one
 * message addressed by the ONU's MAC, sends it through Comm and treats only MessageResult.OK as
 * success. Reset and RestoreDefaults then mark the ONU info and every link template dirty. Both
 * batch properties return false, and the class has no fields to apply or revert.
 */
using System;
using VelvaLin;
using VelvaLin.OnuManagement;
using VelvaLin.OnuLowLevel;
using VelvaLin.Tftp;
using System.Collections.Generic;
using System.Windows.Forms;
using VelvaLin.Statistics;
using AutoPacker;
using System.IO;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuSettings(OltProductIds.All, OnuProductIds.All)]
    public class OnuFunctionsTemplate : OnuSettingsTemplate
    {
        public OnuFunctionsTemplate(OnuTemplate pParent) : base("Functions", pParent) { }

        /// <summary>
        /// Each template is passed its own Info in SetDirty. Only the ONU and its links are marked;
        /// port templates and the other settings children are not.
        /// </summary>
        internal void MarkAllTemplatesDirty()
        {
            // reconfigure things that were set by the OLT
            Onu.SetDirty(true, Onu.Info);
            foreach (LinkTemplate link in Onu.Links)
                link.SetDirty(true, link.Info);
        }

        /// <summary>
        /// Templates are marked dirty only when the act succeeds; a failed reset leaves every
        /// template as it was.
        /// </summary>
        public bool Reset()
		{
			TkOnuReset msg = new TkOnuReset();
			msg.toReset = new TkMacAddr(Onu.Mac);
			if (Comm.SendAct(msg) == MessageResult.OK)
			{
                MarkAllTemplatesDirty();
                return true;
            }
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Returns null on success and an error string otherwise. IOException is caught first so
        /// file errors get their own message. Any other exception raised by the upgrade is turned
        /// into a string rather than rethrown.
        /// </summary>
        public string Upgrade(String fileName)
        {
            try
            {
                TkFirmwareUpgrader upgrader = new TkFirmwareUpgrader("app", new TkMacAddr(Onu.Mac));
                // Every message the upgrader sends goes through Upgrader_SendMessage, and so
                // through this template's Comm.
                upgrader.SendMessage += new VelvaLinender(Upgrader_SendMessage);
                upgrader.Upgrade(new FileInfo(fileName));
                return null;
            }
            catch (IOException e)
            {
                return "Error opening TKF file! " + e.Message;
            }
            catch (Exception e)
            {
                return "Error during upgrade! " + e.Message;
            }
        }

        private void Upgrader_SendMessage(TkMessage msg, MessageTypes msgType)
        {
            // Sends on the upgrader's behalf, using the message type it chose and a fixed 30000000
            // as the third argument.
            Comm.SendMessage(msgType, msg, 30000000);
        }

        /// <summary>
        /// Follows the same pattern as Reset: templates are marked dirty only if the act returns
        /// OK.
        /// </summary>
        public bool RestoreDefaults()
		{
			TkOnuRestoreDefaults msg = new TkOnuRestoreDefaults();
			msg.toRestore = new TkMacAddr(Onu.Mac);
			if (Comm.SendAct(msg) == MessageResult.OK)
			{
                MarkAllTemplatesDirty();
                return true;
            }
			else
			{
				return false;
			}
		}

        /// <summary>
        /// portNum is sent as given and is not checked against the ONU's port count. The mask and
        /// val are forwarded together in one set.
        /// </summary>
        public bool SetMdio(int portNum, UInt16 regAddress, UInt16 mask, UInt16 val)
        {
            VelvaLin.OnuLowLevel.TkOnuMdioReg msg = new VelvaLin.OnuLowLevel.TkOnuMdioReg();

            msg.port = new TkOnuPortLabel(Onu.Mac, portNum);
            msg.reg = regAddress;
            msg.mask = mask;
            msg.val = val;

            return (Comm.SendSet(msg) == MessageResult.OK);
        }

        /// <summary>
        /// On failure val is set to 0, so check the return value to tell a failed read from a
        /// register that reads zero.
        /// </summary>
        public bool GetMdio(int portNum, UInt16 regAddress, out UInt16 val)
        {
            VelvaLin.OnuLowLevel.TkOnuMdioReg msg = new VelvaLin.OnuLowLevel.TkOnuMdioReg();

            msg.port = new TkOnuPortLabel(Onu.Mac, portNum);
            msg.reg = regAddress;

            if (Comm.SendGet(msg) == MessageResult.OK)
            {
                val = msg.val;
                return true;
            }
            else
            {
                val = 0;
                return false;
            }
        }

        public bool SetPhyMdio(byte phyAddr, UInt16 regAddress, UInt16 mask, UInt16 val)
        {
            TkOnuPhyMdioReg msg = new TkOnuPhyMdioReg();

            msg.onu = new TkMacAddr(Onu.Mac);
            msg.phyAddr = phyAddr;
            msg.reg = regAddress;
            msg.mask = mask;
            msg.val = val;

            return (Comm.SendSet(msg) == MessageResult.OK);
        }

        /// <summary>
        /// Works like GetMdio, but the register is addressed by a PHY address on the ONU rather
        /// than by a port label.
        /// </summary>
        public bool GetPhyMdio(byte phyAddr, UInt16 regAddress, UInt16 mask, out UInt16 val)
        {
            TkOnuPhyMdioReg msg = new TkOnuPhyMdioReg();

            msg.onu = new TkMacAddr(Onu.Mac);
            msg.phyAddr = phyAddr;
            msg.reg = regAddress;

            if (Comm.SendGet(msg) == MessageResult.OK)
            {
                val = msg.val;
                return true;
            }
            else
            {
                val = 0;
                return false;
            }
        }

        /// <summary>
        /// portMask is sent as requestPorts and val as reqPortsStatus. GetGpio reads reqPortsStatus
        /// back for a given mask.
        /// </summary>
        public bool SetGpio(UInt32 portMask, UInt32 val)
        {
            TkOnuGpioData msg = new TkOnuGpioData();

            msg.onu = new TkMacAddr(Onu.Mac);
            msg.requestPorts = portMask;
            msg.reqPortsStatus = val;

            return (Comm.SendSet(msg) == MessageResult.OK);
        }

        public bool GetGpio(UInt32 portMask, out UInt32 val)
        {
            TkOnuGpioData msg = new TkOnuGpioData();

            msg.onu = new TkMacAddr(Onu.Mac);
            msg.requestPorts = portMask;

            if (Comm.SendGet(msg) == MessageResult.OK)
            {
                val = msg.reqPortsStatus;
                return true;
            }
            else
            {
                val = 0;
                return false;
            }
        }

        /// <summary>
        /// The write is sent as an act, not a set, so there is no get for the written bytes.
        /// Reading them back needs ReadI2C, which is a separate message.
        /// </summary>
        public bool WriteI2C(byte deviceAddress, List<byte> dataToWrite)
        {
            TkOnuI2cWrite msg = new TkOnuI2cWrite();
            msg.onu = new TkMacAddr(Onu.Mac);
            msg.i2cDeviceAddr = deviceAddress;
            msg.toWrite.AddRange(dataToWrite);
            return (Comm.SendAct(msg) == MessageResult.OK);
        }

        /// <summary>
        /// Results are appended to the caller's dataRead rather than replacing its contents, so
        /// pass an empty list to receive only this read. On failure dataRead is left unchanged.
        /// </summary>
        public bool ReadI2C(byte deviceAddress, UInt16 bytesToRead, List<byte> internalAddr, List<byte> dataRead)
        {
            TkOnuI2cRead msg = new TkOnuI2cRead();
            msg.onu = new TkMacAddr(Onu.Mac);
            msg.i2cDeviceAddr = deviceAddress;
            msg.numBytesToRead = bytesToRead;
            msg.internalDevAddr.AddRange(internalAddr);
            if (Comm.SendGet(msg) == MessageResult.OK)
            {
                dataRead.AddRange(msg.returnedData);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool EnableUserTraffic()
        {
            TkOnuEnableUserTraffic msg = new TkOnuEnableUserTraffic();
            msg.onuMac = new TkMacAddr(Onu.Mac);
            return (Comm.SendAct(msg) == MessageResult.OK);
        }

        public bool DisableUserTraffic()
        {
            TkOnuDisableUserTraffic msg = new TkOnuDisableUserTraffic();
            msg.onuMac = new TkMacAddr(Onu.Mac);
            return (Comm.SendAct(msg) == MessageResult.OK);
        }

        public bool ResetStatistics()
        {
            TkOnuResetStatistics msg = new TkOnuResetStatistics();
            msg.onuLink = new TkMacAddr(Onu.Mac);
            return (Comm.SendAct(msg) == MessageResult.OK);
        }

        /// <summary>
        /// Both batch flags return false, so this template opts out of batch apply and batch revert
        /// alike.
        /// </summary>
        public override bool IncludeInBatchApply
        {
            get
            {
                return false;
            }
        }

        public override bool IncludeInBatchRevert
        {
            get
            {
                return false;
            }
        }
    }
}
