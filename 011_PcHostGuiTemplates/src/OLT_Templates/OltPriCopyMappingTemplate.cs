/*
 * Mirrors the OLT's priority-copy mapping: two selection modes, A and B, the precedence between
 * them, a default CoS and two mapping tables. Apply builds one TkOltPriCopyMap from these fields
 * and sends it. Revert reads the same message type and copies every value back, replacing both
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OltCommunicationLib;
using PcHostGui.Localization;
using System.Windows.Forms;
using VelvaLin.Classification;
using VelvaLin;

namespace PcHostGui.Templates.OLT_Templates
{
    [OltSettings(OltProductIds.All)]
    public class OltPriCopyMappingTemplate : OltSettingsTemplate
    {
        /// <summary>
        /// Values are cast to and from TkPriCopyPrec by their numeric position, AOnly as 0 up to
        /// BOverA as 3, so reordering them changes what is sent and read.
        /// </summary>
        public enum ABPrecedences
        {
            AOnly,
            BOnly,
            AOverB,
            BOverA
        }
        /// <summary>
        /// Holds the raw numeric TkPriCopySelect value; it is cast straight into the message, so
        /// the initial value is sent as-is until a revert overwrites it.
        /// </summary>
        [AutoSave]
        public UInt16 PriModeA = 5445;
        [AutoSave]
        public UInt16 PriModeB = 5955;
        [AutoSave]
        public ABPrecedences ABPrecedence = ABPrecedences.AOnly;
        [AutoSave]
        public Byte DefaultCos = 0;
        [AutoSave]
        public List<byte> PriATable = new List<byte>();
        [AutoSave]
        public List<byte> PriBTable = new List<byte>();

        public OltPriCopyMappingTemplate(OltTemplate pParent) : base("Priority Copy Mapping", pParent) 
        {
        }

        protected override bool ApplySingleInner()
        {
            TkOltPriCopyMap lMessage = new TkOltPriCopyMap();
            lMessage.modeA = (TkPriCopySelect)PriModeA;
            lMessage.modeB = (TkPriCopySelect)PriModeB;
            // The enum passes through int and Byte before becoming TkPriCopyPrec, keeping only its
            // numeric position.
            lMessage.prec = (TkPriCopyPrec)(Byte)(int)ABPrecedence;
            lMessage.defaultCos = (TkTosCos)DefaultCos;
            // Each table byte is cast to TkTosCos and appended in list order, so the table length
            // sent equals the list length.
            lMessage.mapA.AddRange(this.PriATable.ConvertAll(b => (TkTosCos)b));
            lMessage.mapB.AddRange(this.PriBTable.ConvertAll(b => (TkTosCos)b));
            return Comm.SendSet(lMessage) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOltPriCopyMap lMessage = new TkOltPriCopyMap();
            if (Comm.SendGet(lMessage) != MessageResult.OK)
                return false;

            PriModeA = (UInt16)lMessage.modeA;
            PriModeB = (UInt16)lMessage.modeB;
            ABPrecedence = (ABPrecedences)lMessage.prec;
            DefaultCos = (Byte)lMessage.defaultCos;
            // Both tables are cleared before refilling, so their lengths follow the device's reply
            // instead of growing on each revert.
            PriATable.Clear();
            foreach (TkTosCos elem in lMessage.mapA)
                PriATable.Add((Byte)elem);
            PriBTable.Clear();
            foreach (TkTosCos elem in lMessage.mapB)
                PriBTable.Add((Byte)elem);
            return true;
        }
    }
}
