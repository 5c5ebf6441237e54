/*
 * Reads the versions and CRCs of five firmware images from the OLT with one TkOltLoadInfo get, and
 * keeps them as saved fields of a settings template under an OltTemplate. RevertSingleInner is the
 * only code here that fills the fields. Batch apply skips the template.
 */
using System;
using VelvaLin.OltManagement;

namespace PcHostGui.Templates.OLT_Templates
{
    /// <summary>
    /// Versions and CRCs of the Boot, Pers, App0, App1 and Diag images as the OLT reports them
    /// (OLT twin of OnuLoadInfoTemplate). Read-only, so it is kept out of batch apply.
    /// </summary>
    [OltSettings(OltProductIds.All)]
    public class OltLoadInfoTemplate : OltSettingsTemplate
    {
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

        public OltLoadInfoTemplate(OltTemplate pParent) : base("Load Info", pParent) { }

        public override bool IncludeInBatchApply
        {
            get { return false; }
        }

        protected override bool RevertSingleInner()
        {
            TkOltLoadInfo msg = new TkOltLoadInfo();
            // On any result other than OK this returns false before any field is written, so the
            // fields keep their earlier values (zero until the first successful read).
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            // All ten fields are copied from the same reply, so the versions and CRCs shown always
            // come from a single read.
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
