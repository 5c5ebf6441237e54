using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PcHostGui.Localization;
using OltCommunicationLib;
using VelvaLin.OnuManagement;

using VelvaLin;


namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    /// <summary>
    /// Present only when the subscriber terminal runs in TELBEZO mode.
    /// </summary>
    [OnuSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
    public class OnuTelbezoFirmwareVersionTemplate : OnuSettingsTemplate
    {
        [AutoSave]
        public List<byte> FirmwareVersion = new List<byte>();

        public OnuTelbezoFirmwareVersionTemplate(OnuTemplate pParent)
            : base("TELBEZO Firmware Version", pParent)
        {
        }

        /// <summary>
        /// The version is read-only, so batch apply skips it.
        /// </summary>
        public override bool IncludeInBatchApply
        {
            get { return false; }
        }

        /// <summary>
        /// Takes the first TELBEZO entry from the info list and marks the template clean; with no TELBEZO
        /// entry the previous version stays and the dirty state is unchanged.
        /// </summary>
        public void RevertFromInfoMessage(TkLinkInformationBase pMessage)
        {
            foreach (TkOnuInfoTlv lInfo in pMessage.tlvs)
            {
                if (lInfo is TkOnuInfoTlvTelbezo)
                {
                    TkOnuInfoTlvTelbezo lTelbezo = (TkOnuInfoTlvTelbezo)lInfo;
                    FirmwareVersion = new List<byte>(lTelbezo.firmwareVersion.version);
                    SetNotDirty();
                    break;
                }
            }
        }

        protected override bool RevertSingleInner()
        {
            TkOnuInformation lMessage = new TkOnuInformation();
            lMessage.linkMac = new TkMacAddr(Onu.Mac);
            if (Comm.SendGet(lMessage) != MessageResult.OK)
                return false;

            RevertFromInfoMessage(lMessage.info);
            return true;
        }
    }
}
