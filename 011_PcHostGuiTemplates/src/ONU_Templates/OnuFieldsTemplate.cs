/*
 * Holds the field-selector list of one ONU port: each Field gives a layer, a 32-bit word offset, a
 * bit offset, a bit width and a reference count. Apply sends the first ActualNumFields entries in
 * one TkOnuFieldSelectors message. Revert reads the selectors, sets ActualNumFields to their
 * count, then appends blank fields while the next index is a hard-coded one. HardCoded and
 * IsHardCoded cover the same indexes: 0 and 1 always, and 11 to 15 when the parent ONU's info
 * reports Is3713Plus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OltCommunicationLib;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates.Common_Templates;
using Utilities;
using VelvaLin.OnuManagement;
using VelvaLin;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.All)]
    public class OnuFieldsTemplate : PortSettingsTemplate
    {
        /// <summary>
        /// May hold more entries than ActualNumFields, and apply ignores the extra ones; it must
        /// hold at least ActualNumFields entries or apply fails with an index error.
        /// </summary>
        [AutoSave]
        public List<Field> Fields = new List<Field>();
        /// <summary>
        /// Counts only the selectors read from or sent to the device, not the blank padding that
        /// revert adds.
        /// </summary>
        [AutoSave]
        public int ActualNumFields = 0;

        public class Field
        {
            [AutoSave]
            public byte ReferenceCount = 0;
            [AutoSave]
            public byte LayerSelect = 0;
            [AutoSave]
            public byte DWordOffset = 0;
            [AutoSave]
            public byte BitOffset = 0;
            [AutoSave]
            public byte BitWidth = 0;
            public Field()
            {
            }

            /// <summary>
            /// Accepts LayerSelect 0–7, DWordOffset 0–8, BitOffset 0–31 and BitWidth 0–32, then
            /// rejects any field whose bits run past the top of their 32-bit word. The below-zero
            /// tests can never be true on byte fields.
            /// </summary>
            public bool IsProper
            {
                get
                {
                    if (LayerSelect < 0 || LayerSelect > 7)
                        return false;
                    if (DWordOffset < 0 || DWordOffset > 8)
                        return false;
                    if (BitOffset < 0 || BitOffset > 31)
                        return false;
                    if (BitWidth < 0 || BitWidth > 32)
                        return false;

                    // see if an inner word boundary is crossed
                    int lOffset = DWordOffset * 32 + (32 - BitOffset - BitWidth);
                    // lOffset counts bits from the top of the word. DWordOffset 1, BitOffset 0,
                    // BitWidth 8 gives lOffset 56 and i from 56 to 63, so it passes. BitOffset 28
                    // with width 8 gives lOffset 28, and i reaches 32, so it fails. Width 32 at
                    // offset 0 passes because the first index is exempt.
                    for (int i = lOffset; i < lOffset + BitWidth; i++)
                        if (i != lOffset && (i % 32) == 0)
                            return false;

                        return true;
                }
            }

            public Field(byte pReferenceCount, byte pLayerSelect, byte pDwordOffset, byte pBitOffset, byte pBitWidth)
            {
                ReferenceCount = pReferenceCount;
                LayerSelect = pLayerSelect;
                DWordOffset = pDwordOffset;
                BitOffset = pBitOffset;
                BitWidth = pBitWidth;
            }
        }

        public OnuFieldsTemplate(OnuPortTemplate pParent)
            : base("Fields", pParent)
        {
        }

        /// <summary>
        /// Builds a new list of index and localized-label pairs on each read. It casts Parent to
        /// OnuPortTemplate, so it only works under a port template.
        /// </summary>
        public List<Pair<int, string>> HardCoded
        {
            get
            {
                OnuInfoTemplate lInfo = ((OnuPortTemplate)Parent).Onu.Info;
                List<Pair<int, string>> rList = new List<Pair<int, string>>();
                rList.Add(new Pair<int, string>(0, Loc.Str("strFldEthDa")));
                rList.Add(new Pair<int, string>(1, Loc.Str("strFldEthSa")));
                if (lInfo.Info.Is3713Plus)
                {
                    rList.Add(new Pair<int, string>(11, Loc.Str("strFldL3ProtTy")));
                    rList.Add(new Pair<int, string>(12, Loc.Str("strFldIpV6Da0")));
                    rList.Add(new Pair<int, string>(13, Loc.Str("strFldIpV6Da1")));
                    rList.Add(new Pair<int, string>(14, Loc.Str("strFldIpV6Sa0")));
                    rList.Add(new Pair<int, string>(15, Loc.Str("strFldIpV6Sa1")));
                }
                return rList;
            }
        }

        /// <summary>
        /// Must list the same indexes as HardCoded, because revert pads Fields through this check.
        /// </summary>
        public bool IsHardCoded(int pIdx)
        {
            if (pIdx == 0 || pIdx == 1)
                return true;
            OnuInfoTemplate lInfo = ((OnuPortTemplate)Parent).Onu.Info;
            if (lInfo.Info.Is3713Plus)
            {
                if (pIdx >= 11 && pIdx <= 15)
                    return true;
            }
            return false;
        }

        protected override bool ApplySingleInner()
        {
            TkOnuFieldSelectors lMessage = new TkOnuFieldSelectors();
            lMessage.port = new TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            // BitOffset is sent as the selector's lsb, and only indexes below ActualNumFields are
            // sent.
            for (int i = 0; i < ActualNumFields; i++)
            {
                TkOnuFieldSelector lSelector = new TkOnuFieldSelector();
                lSelector.refCount = Fields[i].ReferenceCount;
                lSelector.layerSelect = Fields[i].LayerSelect;
                lSelector.dwordOffset = Fields[i].DWordOffset;
                lSelector.lsb = Fields[i].BitOffset;
                lSelector.bitWidth = Fields[i].BitWidth;
                lMessage.fields.Add(lSelector);
            }
            return Comm.SendSet(lMessage) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOnuFieldSelectors lMessage = new TkOnuFieldSelectors();
            lMessage.port = new TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            if (Comm.SendGet(lMessage) != MessageResult.OK)
                return false;
            // Set before padding so the blank fields added below are never sent back by apply.
            ActualNumFields = lMessage.fields.Count;
            Fields.Clear();
            foreach (TkOnuFieldSelector lSelector in lMessage.fields)
            {
                Field lField = new Field();
                lField.ReferenceCount = lSelector.refCount;
                lField.LayerSelect = lSelector.layerSelect;
                lField.DWordOffset = lSelector.dwordOffset;
                lField.BitOffset = lSelector.lsb;
                lField.BitWidth = lSelector.bitWidth;
                Fields.Add(lField);
            }

            // A reply with 1 field gives Count 1. IsHardCoded(1) is true, so one blank is added,
            // and IsHardCoded(2) is false, so it stops at 2. With Is3713Plus and 11 fields, blanks
            // 11 to 15 are added for 16. With 3 fields, nothing is added.
            while (IsHardCoded(Fields.Count))
                Fields.Add(new Field());
            return true;
        }
    }
}
