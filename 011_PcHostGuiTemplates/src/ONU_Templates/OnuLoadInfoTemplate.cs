/*
 * Reads the version and CRC of five images (boot, pers, app0, app1 and diag) from one ONU, chosen
 * by its MAC, and keeps them as saved fields. Nothing is written back: the template stays out of
 * batch apply, and revert is its only exchange with the device.
 */
using System;
using Utilities;
using VelvaLin.OnuManagement;
using VelvaLin;
using AutoPacker;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuSettings(OltProductIds.All, OnuProductIds.All)]
    public class OnuLoadInfoTemplate : OnuSettingsTemplate
    {
        /// <summary>
        /// All values stay 0 until the first successful revert.
        /// </summary>
        [AutoSave]
        public UInt16 BootVersion = 0;
        [AutoSave]
        public UInt32 BootCrc = 0;

        [AutoSave]
        public UInt16 PersVersion = 0;
        [AutoSave]
        public UInt32 PersCrc = 0;

        [AutoSave]
        public UInt16 App0Version = 0;
        [AutoSave]
        public UInt32 App0Crc = 0;

        [AutoSave]
        public UInt16 App1Version = 0;
        [AutoSave]
        public UInt32 App1Crc = 0;

        [AutoSave]
        public UInt16 DiagVersion = 0;
        [AutoSave]
        public UInt32 DiagCrc = 0;

        public OnuLoadInfoTemplate(OnuTemplate pParent) : base("Load Info", pParent) { }

        public override bool IncludeInBatchApply
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// One get fills all ten fields at once. If the device answers anything but OK, every field
        /// keeps its previous value and false is returned.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            TkOnuLoadInformation msg = new TkOnuLoadInformation();
            msg.onuMac = new TkMacAddr(Onu.Mac);

            if (Comm.SendGet(msg) != MessageResult.OK)
            {
                return false;
            }
            else
            {
                BootVersion = msg.bootVer;
                BootCrc = msg.bootCrc;
                PersVersion = msg.persVer;
                PersCrc = msg.persCrc;
                App0Version = msg.app0Ver;
                App0Crc = msg.app0Crc;
                App1Version = msg.app1Ver;
                App1Crc = msg.app1Crc;
                DiagVersion = msg.diagVer;
                DiagCrc = msg.diagCrc;
                return true;
            }
        }
    }
}
