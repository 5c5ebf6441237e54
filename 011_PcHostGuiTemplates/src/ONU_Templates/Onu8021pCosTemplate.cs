/*
 * Holds 802.1p CoS translation tables for one ONU user port and moves them to and from the device.
 * Each Table pairs an input priority type with eight min/max priority entries. ToTtrTable and
 * FromTtrTable convert between a Table and the TkOnuPortCosTable message form. ApplySingleInner
 * sends every table, in list order, in a single set message. RevertSingleInner replaces the whole
 * list with the tables a get returns.
 */
using System.Collections.Generic;

using VelvaLin.PortManagement;
using VelvaLin;

using VelvaLin.OnuManagement;
using PcHostGui.Templates.Common_Templates;

using AutoPacker;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.ExternalSwitch, PortNums.AllUser)]
    public class Onu8021pCosTemplate : PortSettingsTemplate
    {
        public class Table
        {
            [AutoSave]
            public OnuCosInputPriorityTypes PriType = OnuCosInputPriorityTypes.Cos;
            /// <summary>
            /// Index i of MinPri and MaxPri holds the bounds for CoS entry i. By default both
            /// bounds of entry i equal i, so entry 3 gets min 3 and max 3.
            /// </summary>
            [AutoSave]
            public List<byte> MinPri = new List<byte>(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 });
            [AutoSave]
            public List<byte> MaxPri = new List<byte>(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 });

            /// <summary>
            /// The priority type is copied by a cast, so OnuCosInputPriorityTypes and TkOnuPriType
            /// must keep the same numeric values. Only the first eight entries of each list are
            /// read, so a list shorter than eight throws and any extra entries are not sent.
            /// </summary>
            public TkOnuPortCosTable ToTtrTable()
            {
                TkOnuPortCosTable table = new TkOnuPortCosTable();
                table.inputPri = (VelvaLin.PortManagement.TkOnuPriType)PriType;
                for (int i = 0; i < 8; i++)
                {
                    table.cos[i].minPri = MinPri[i];
                    table.cos[i].maxPri = MaxPri[i];
                }
                return table;
            }

            /// <summary>
            /// Starts from a default Table and overwrites its eight min/max entries in place, so
            /// both lists keep a length of eight.
            /// </summary>
            public static Table FromTtrTable(TkOnuPortCosTable pTable)
            {
                Table ret = new Table();
                ret.PriType = (OnuCosInputPriorityTypes)pTable.inputPri;
                for (int i = 0; i < 8; i++)
                {
                    ret.MinPri[i] = pTable.cos[i].minPri;
                    ret.MaxPri[i] = pTable.cos[i].maxPri;
                }
                return ret;
            }
        }

        [AutoSave]
        public List<Table> Tables = new List<Table>();

        public Onu8021pCosTemplate(OnuPortTemplate pParent) : base("802.1p COS", pParent) { }

        /// <summary>
        /// Only the priority type is chosen here; the new table starts with the identity defaults.
        /// </summary>
        public void AddNewTable(OnuCosInputPriorityTypes pType)
        {
            Table newTable = new Table();
            newTable.PriType = pType;
            Tables.Add(newTable);
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException. The removal only changes
        /// the local list; nothing is sent to the device.
        /// </summary>
        public void RemoveTable(int pIdx)
        {
            Tables.RemoveAt(pIdx);
        }

        protected override bool ApplySingleInner()
        {
            TkOnuPortCosTranslation msg = new TkOnuPortCosTranslation();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            // An empty Tables list still sends a message, with no tables in it.
            msg.tables.AddRange(Tables.ConvertAll<TkOnuPortCosTable>(delegate(Table t) { return t.ToTtrTable(); }));
            return (Comm.SendSet(msg) == MessageResult.OK);
        }

        protected override bool RevertSingleInner()
        {
            TkOnuPortCosTranslation msg = new TkOnuPortCosTranslation();
            msg.onuPort = new TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            // The list is cleared only after the get succeeds, so a failed read leaves the local
            // tables untouched.
            Tables.Clear();
            foreach (TkOnuPortCosTable table in msg.tables)
            {
                Tables.Add(Table.FromTtrTable(table));
            }
            return true;
        }
    }
}
