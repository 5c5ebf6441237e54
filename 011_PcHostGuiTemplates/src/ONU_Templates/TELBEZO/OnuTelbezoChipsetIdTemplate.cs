/*
 * Read-only view of the chipset identity an ONU reports in its TELBEZO information record: vendor,
 * chipset, revision and a three-byte date. The values arrive in one of two ways. Revert gets the
 * whole ONU information block itself. Alternatively, a caller that already holds an information
 * message passes it to RevertFromInfoMessage. Both routes end in the same copy step.
 */
using System;

using Utilities;
using VelvaLin.OnuManagement;
using PcHostGui.Localization;
using PcHostGui.Templates;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    [OnuSettings(OltProductIds.All, OnuProductIds.All, OperationModes.Telbezo)]
    public class OnuTelbezoChipsetIdTemplate : OnuSettingsTemplate
    {
        #region Instance Vars

        [AutoSave]
        public UInt16 VendorId = 0;
        [AutoSave]
        public UInt16 ChipsetId = 0;
        [AutoSave]
        public Byte Revision = 0;
        [AutoSave]
        public Byte DateYear = 0;
        [AutoSave]
        public Byte DateMonth = 0;
        [AutoSave]
        public Byte DateDay = 0;

        #endregion

        #region Constructors

        public OnuTelbezoChipsetIdTemplate(OnuTemplate pParent)
            : base("TELBEZO Chipset ID", pParent)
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
        /// Takes the chipset fields from the first TELBEZO TLV found; if there is none, nothing changes
        /// and the dirty state stays as it was.
        /// </summary>
        public void RevertFromInfoMessage(TkLinkInformationBase pMessage)
        {
            foreach (TkOnuInfoTlv tlv in pMessage.tlvs)
            {
                if (tlv is TkOnuInfoTlvTelbezo)
                {
                    TkOnuInfoTlvTelbezo telbezo = (TkOnuInfoTlvTelbezo)tlv;

                    VendorId = telbezo.chipsetId.vendorId;
                    ChipsetId = telbezo.chipsetId.chipsetId;
                    Revision = telbezo.chipsetId.revision;
                    // The date bytes are taken by position (index 0 year, 1 month, 2 day), so the
                    // date array must hold at least three bytes.
                    DateYear = telbezo.chipsetId.date[0];
                    DateMonth = telbezo.chipsetId.date[1];
                    DateDay = telbezo.chipsetId.date[2];

                    // Runs only after all six fields are set; when no TELBEZO record is found,
                    // this step is never reached.
                    SetNotDirty();
                    break;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Reads the whole ONU information block and keeps only the TELBEZO chipset part of it.
        /// </summary>
        protected override bool RevertSingleInner()
        {
            TkOnuInformation info = new TkOnuInformation();
            info.linkMac = new VelvaLin.TkMacAddr(Onu.Mac);
            if (Comm.SendGet(info) != MessageResult.OK)
                return false;

            // A reply without a TELBEZO record still returns true, and the fields keep their
            // earlier values.
            RevertFromInfoMessage(info.info);
            return true;
        }

        #endregion
    }
}
