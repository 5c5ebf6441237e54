/*
 * Read-only view of the OLT's identity: its EPON MAC, vendor OUI and vendor info bytes, and its
 * product, firmware and chip identifiers. There is no apply override here, and the template opts
 * out of batch apply. Values only flow from the device into the fields, through a get with an
 * explicit timeout in Revert.
 */
using System;

using Utilities;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public partial class OltInfoTemplate : OltSettingsTemplate
    {
        #region Instance Vars

        [AutoSave]
        public MacAddress Mac = new MacAddress(0);
        [AutoSave]
        public System.Collections.Generic.List<Byte> Oui = new System.Collections.Generic.List<byte>(3);
        [AutoSave]
        public UInt16 ProductCode = 0;
        [AutoSave]
        public UInt16 ProductVersion = 0;
        [AutoSave]
        public UInt16 FirmwareVersion = 0;
        [AutoSave]
        public System.Collections.Generic.List<Byte> VendorInfo = new System.Collections.Generic.List<byte>(64);
        [AutoSave]
        public UInt16 JedecId = 0;
        [AutoSave]
        public UInt16 ChipId = 0;
        [AutoSave]
        public UInt32 ChipVersion = 0;

        #endregion

        #region Constructors

        public OltInfoTemplate(OltTemplate pParent)
            : base("Load Info", pParent)
        { }

        #endregion

        #region Overridden Properties

        /// <summary>
        /// Returning false keeps this template out of batch apply runs.
        /// </summary>
        public override bool IncludeInBatchApply { get { return false; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a fixed count of two, whatever the device reported.
        /// </summary>
        public int GetNumPorts()
        {
            return 2;   // we always have 1 port (for broadcast) + 1 port per pon port
        }

        #endregion

        #region Protected Methods

        protected override bool RevertSingleInner()
        {
            VelvaLin.OltManagement.TkOltInformation info = new VelvaLin.OltManagement.TkOltInformation();
            // Sent as a get with an explicit timeout of 2000000 rather than through the plain
            // SendGet used by the other templates. On any non-OK result, every field keeps its old
            // value.
            if (Comm.SendMessage(AutoPacker.MessageTypes.GetMessage, info, 2000000) != MessageResult.OK)
                return false;

            Mac = new MacAddress(info.info.oltEponMac.LongMac);
            // The OUI and vendor info lists are replaced with new lists built from the reply's
            // bytes. Their lengths therefore follow the reply, not the capacities given at
            // declaration.
            Oui = new System.Collections.Generic.List<byte>(info.info.vendorOui.u8);
            ProductCode = info.info.productCode;
            ProductVersion = info.info.productVersion;
            FirmwareVersion = info.info.firmwareVersion;
            VendorInfo = new System.Collections.Generic.List<byte>(info.info.vendorInfo);
            JedecId = info.info.jedecId;
            ChipId = info.info.chipId;
            ChipVersion = info.info.chipVersion;

            return true;
        }

        #endregion
    }
}
