/*
 * Edits a user port's frame enqueuing map: a default priority plus a list of tables, each mapping
 * input priority values of one priority type to destination queues. Apply converts the tables and
 * their entries in list order into one message addressed by the device MAC and port number. Revert
 * replaces them with what the device returns. The nested classes handle conversion to and from
 * message types and the list edits used by the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PcHostGui.Templates.Common_Templates;
using VelvaLin.PortManagement;

namespace PcHostGui.Templates.ONU_Templates
{
	[OnuPortSettings(OltProductIds.All, OnuProductIds.ExternalSwitch, PortNums.AllUser)]
	public class OnuFrameEnqueuingMapTemplate : PortSettingsTemplate
	{
		/// <summary>
		/// Sent as the message's default priority alongside the tables.
		/// </summary>
		[AutoSave]
		public byte DefaultPri = 0;

		[AutoSave]
		public List<Table> Tables = new List<Table>();

		public OnuFrameEnqueuingMapTemplate(OnuPortTemplate pParent)
			: base("Frame Enqueuing Map", pParent)
		{
		}

		/// <summary>
		/// The new table goes to the end with no entries yet.
		/// </summary>
		public void AddNewTable(OnuCosInputPriorityTypes pType)
		{
			Table newTable = new Table();
			newTable.PriType = pType;

			Tables.Add(newTable);
		}

		/// <summary>
		/// Removes by position, so an index outside the list throws ArgumentOutOfRangeException.
		/// </summary>
		public void RemoveTable(int pIdx)
		{
			Tables.RemoveAt(pIdx);
		}

		protected override bool ApplySingleInner()
		{
			TkOnuPortEnqueuingMap mapMessage = new TkOnuPortEnqueuingMap();
			// The port is addressed by the owning device's MAC and this template's port number.
			mapMessage.onuPort = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
			mapMessage.defaultPri = DefaultPri;
			// ConvertAll keeps list order, so the device receives the tables in the order shown.
			mapMessage.tables.AddRange(Tables.ConvertAll<TkOnuPortPriMapping>(t => t.ToTtrTable()));

			return Comm.SendSet(mapMessage) == MessageResult.OK;
		}

		protected override bool RevertSingleInner()
		{
			TkOnuPortEnqueuingMap mapMessage = new TkOnuPortEnqueuingMap();
			mapMessage.onuPort = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);

			// A failed read returns before DefaultPri or Tables change.
			if(Comm.SendGet(mapMessage) != MessageResult.OK) return false;

			DefaultPri = mapMessage.defaultPri;
			Tables.Clear();
			foreach(TkOnuPortPriMapping table in mapMessage.tables)
			{
				Tables.Add(Table.FromTtrTable(table));
			}

			return true;
		}

		public class Table
		{
			[AutoSave]
			public OnuCosInputPriorityTypes PriType = OnuCosInputPriorityTypes.Cos;
			
			[AutoSave]
			public List<TableEntry> Entries = new List<TableEntry>();

			public void AddEntry()
			{
				Entries.Add(new TableEntry());
			}

			/// <summary>
			/// Inserting at pIdx puts the copy before the original: for [A, B], DuplicateEntry(1)
			/// gives [A, B', B]. An out-of-range index throws from the indexer.
			/// </summary>
			public void DuplicateEntry(int pIdx)
			{
				Entries.Insert(pIdx, (TableEntry)Entries[pIdx].Clone());
			}

			public void RemoveEntry(int pIdx)
			{
				Entries.RemoveAt(pIdx);
			}

			public TkOnuPortPriMapping ToTtrTable()
			{
				TkOnuPortPriMapping t = new TkOnuPortPriMapping();
				// A numeric enum cast, so both priority-type enums must share values.
				t.inputPri = (VelvaLin.PortManagement.TkOnuPriType)PriType;
				t.map.AddRange(Entries.ConvertAll<TkOnuPriAndQueue>(e => e.ToTtrEntry()));

				return t;
			}

			/// <summary>
			/// Builds a fresh table whose entries follow the message's map order.
			/// </summary>
			public static Table FromTtrTable(TkOnuPortPriMapping pTable)
			{
				Table t = new Table();
				t.PriType = (OnuCosInputPriorityTypes)pTable.inputPri;
				t.Entries.Clear();
				foreach(TkOnuPriAndQueue e in pTable.map)
				{
					t.Entries.Add(TableEntry.FromTtrEntry(e));
				}

				return t;
			}
		}

		public class TableEntry : ICloneable
		{
			[AutoSave]
			public byte PriValue = 0;

			[AutoSave]
			public byte DestQueue = 0;

			public TkOnuPriAndQueue ToTtrEntry()
			{
				TkOnuPriAndQueue e = new TkOnuPriAndQueue();
				e.pri = PriValue;
				e.queue = DestQueue;

				return e;
			}

			public static TableEntry FromTtrEntry(TkOnuPriAndQueue pEntry)
			{
				TableEntry e = new TableEntry();
				e.PriValue = pEntry.pri;
				e.DestQueue = pEntry.queue;

				return e;
			}

			/// <summary>
			/// Copies both byte values into a new object, so editing the duplicate leaves the
			/// original entry unchanged.
			/// </summary>
			public object Clone()
			{
				TableEntry e = new TableEntry();
				e.PriValue = PriValue;
				e.DestQueue = DestQueue;

				return e;
			}
		}
	}
}
