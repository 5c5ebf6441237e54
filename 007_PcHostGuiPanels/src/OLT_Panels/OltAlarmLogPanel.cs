/*
 * Shows StateManager's main alarm log as a read-only list with one row per entry: time, report
 * type, labelled entity, alarm name, on/off state and count. StartPolling fills the list from the
 * whole log and then subscribes to the log's add and clear events, and StopPolling unsubscribes.
 * The handlers go through Invoke so that ListView changes run on the UI thread. The panel binds no
 * template, and apply, revert and template editing are all disabled.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	/// <summary>
	/// Panel displaying alarm log contents.
	/// </summary>
	public class OltAlarmLogPanel : TemplatedControl
	{
		#region Fields
		
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.ColumnHeader ColumnHeaderLabel;
		private System.Windows.Forms.ColumnHeader ColumnHeaderAlarmId;
		private System.Windows.Forms.ColumnHeader ColumnHeaderTime;
		private System.Windows.Forms.ColumnHeader ColumnHeaderType;
		private System.Windows.Forms.ColumnHeader ColumnHeaderState;
		private System.Windows.Forms.ColumnHeader ColumnHeaderCount;
		
		private Templates.OLT_Templates.OltTemplate _olt;
		
		private System.ComponentModel.IContainer components = null;
		
		#endregion //Fields
		
		#region Construction
		
		public OltAlarmLogPanel()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Builds no controls; FinishConstruction has to follow to create the list view.
		/// </summary>
		public OltAlarmLogPanel(Templates.OLT_Templates.OltTemplate pOlt)
		{
			_olt = pOlt;
		}
		
		public override void FinishConstruction()
		{
			InitializeComponent();
			// Assigned after InitializeComponent because ListViewMain exists only from then on;
			// every later Sort call uses this comparer.
			ListViewMain.ListViewItemSorter = new TimeTaggedSorter();
		}
		
		#endregion //Construction
		
		#region Disposal
		
		protected override void Dispose(bool pDisposing)
		{
			if (pDisposing)
				if (components != null)
					components.Dispose();
			base.Dispose(pDisposing);
		}
		
		#endregion //Disposal
		
		#region Component Designer
		
		private void InitializeComponent()
		{
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderLabel = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderAlarmId = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderState = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderCount = new System.Windows.Forms.ColumnHeader();

			this.SuspendLayout();
			
			//
			// ListViewMain
			//
			this.ListViewMain.Columns.AddRange(new ColumnHeader[] {
				ColumnHeaderTime,
				ColumnHeaderType,
				ColumnHeaderLabel,
				ColumnHeaderAlarmId,
				ColumnHeaderState,
				ColumnHeaderCount});
			this.ListViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.GridLines = true;
			this.ListViewMain.Location = new System.Drawing.Point(4, 4);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(480, 318);
			this.ListViewMain.TabIndex = 0;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			
			//
			// ColumnHeaderTime
			//
			this.ColumnHeaderTime.Text = "{strTime}";
			this.ColumnHeaderTime.Width = 137;
			
			//
			// ColumnHeaderType
			//
			this.ColumnHeaderType.Text = "{strOltAlmLogType}";
			this.ColumnHeaderType.Width = 84;
			
			//
			// ColumnHeaderLabel
			//
			this.ColumnHeaderLabel.Text = "{strAlmPnlLbl}";
			this.ColumnHeaderLabel.Width = 184;
			
			//
			// ColumnHeaderAlarmId
			//
			this.ColumnHeaderAlarmId.Text = "{strAlmPnlAlmId}";
			this.ColumnHeaderAlarmId.Width = 145;
			//
			// ColumnHeaderState
			//
			this.ColumnHeaderState.Text = "{strOltAlmLogState}";
			this.ColumnHeaderState.Width = 43;
			
			//
			// ColumnHeaderCount
			//
			this.ColumnHeaderCount.Text = "{strCount}";
			this.ColumnHeaderCount.Width = 44;
			
			//
			// OltAlarmLogPanel
			//
			this.Controls.Add(this.ListViewMain);
			this.DockPadding.All = 4;
			this.Name = "OltAlarmLogPanel";
			this.Size = new System.Drawing.Size(488, 326);
			
			this.ResumeLayout(false);
		}
		
		#endregion //Component Designer
		
		#region Template/Widgets
		
		public override bool CanApply
		{
			get { return false; }
		}
		
		public override bool CanRevert
		{
			get { return false; }
		}
		
		public override DeviceTemplate Template
		{
			// Always null, and the setter discards its value, so no template is ever bound to this
			// panel.
			get { return null; }
			set { }
		}
		
		public override bool CanEditTemplate(Template pTemplate)
		{
			return false;
		}
		
		public override void RevertWidgets()
		{
		}
		
		#endregion //Template/Widgets
		
		#region Polling/Events
		
		public override void StartPolling()
		{
			base.StartPolling();
			
			// Loading the full log first means only entries added after this point arrive through
			// MainLog_EntryAdded.
			RefreshPanel();
			AttachHandlers();
		}
		
		public override void StopPolling()
		{
			base.StopPolling();
			
			// After this the log's events no longer call into this panel while it is not polling.
			DetachHandlers();
		}
		
		private void MainLog_EntryAdded(AlarmLog.Entry pEntry)
		{
			// Invoke runs the insertion on the UI thread and waits. An entry with no display name
			// is dropped, and a new row goes in at the top before the list is re-sorted.
			Invoke(new MethodInvoker(delegate
				{
					ListViewItem item = GetListViewItem(pEntry);
					if (item == null)
						return;
					ListViewMain.Items.Insert(0, item);
					ListViewMain.Sort();
				}));
		}
		
		private void MainLog_EntriesCleared(object sender, EventArgs e)
		{
			Invoke(new MethodInvoker(() => ListViewMain.Items.Clear()));
		}
		
		private void AttachHandlers()
		{
			if (StateManager != null)
			{
				StateManager.MainLog.EntryAdded += MainLog_EntryAdded;
				StateManager.MainLog.EntriesCleared += MainLog_EntriesCleared;
			}
		}
		
		private void DetachHandlers()
		{
			if (StateManager != null)
			{
				StateManager.MainLog.EntryAdded -= MainLog_EntryAdded;
				StateManager.MainLog.EntriesCleared -= MainLog_EntriesCleared;
			}
		}

		#endregion //Polling/Events
		
		#region Private Methods
		
		private void RefreshPanel()
		{
			if (StateManager != null)
			{
				// BeginUpdate and EndUpdate hold off repainting while the list is cleared and
				// refilled, so a long log redraws once.
				ListViewMain.BeginUpdate();
				
				ListViewMain.Items.Clear();
				AlarmLog log = StateManager.MainLog;
				foreach (AlarmLog.Entry entry in log)
				{
					ListViewItem item = GetListViewItem(entry);
					if (item != null)
						ListViewMain.Items.Add(item);
				}
				ListViewMain.Sort();
				
				ListViewMain.EndUpdate();
			}
		}
		
		/// <summary>
		/// Returns null when the alarm, or a statistic's id, has no display name, and callers skip
		/// that entry.
		/// </summary>
		private static ListViewItem GetListViewItem(AlarmLog.Entry pEntry)
		{
			string alarmName = PanelCommon.GetNiceName(pEntry.Info.Alarm);
			if (alarmName == null)
				return null;
			
			// A statistics alarm is named by its statistic id and direction through the
			// strAlmPnlStat format instead of by the bare alarm name.
			if (pEntry.Info.Alarm == AlarmCodes.StatisticsAlarm)
			{
				var id = PanelCommon.GetNiceName(pEntry.Info.StatId);
				if (id == null)
					return null;
				alarmName = Loc.Str("strAlmPnlStat", id,
					pEntry.Info.StatDirection == Directions.Upstream ?
						Loc.Str("strUpstream") : Loc.Str("strDownstream"));
			}
			
			string strTime = pEntry.Time.ToString();
			string type = pEntry.WasAutonomous ? Loc.Str("strOltAlmLogAuto") :
				Loc.Str("strOltAlmLogAudit");
			string element = GetLabel(pEntry.Info.Entity);
			string state = pEntry.Info.State ? Loc.Str("strOn") : Loc.Str("strOff");
			string counted = pEntry.Info.Count.ToString();
			
			// The array order matches the column order set in InitializeComponent: time, type,
			// label, alarm id, state, count.
			ListViewItem item = new ListViewItem(new string[] { strTime, type, element,
				alarmName, state, counted });
			return item;
		}
		
		/// <summary>
		/// A sort comparer class that implements IComparer for ListViewItem objects.
		/// Items are sorted in order of item tag, which should be of type DateTime.
		/// </summary>
		private class TimeTaggedSorter : IComparer
		{
			public TimeTaggedSorter()
			{
			}
			
			/// <summary>
			/// When both tags are DateTime, the result of CompareTo is negated so the later time
			/// sorts first. A non-ListViewItem argument or a missing or non-DateTime tag returns 0,
			/// and the pair counts as equal.
			/// </summary>
			public int Compare(object first, object second)
			{
				ListViewItem firstItem = first as ListViewItem,
					secondItem = second as ListViewItem;
				if (firstItem == null || secondItem == null)
					return 0;
				if (!(firstItem.Tag is DateTime) || !(secondItem.Tag is DateTime))
					return 0;

				return -((DateTime)firstItem.Tag).CompareTo((DateTime)secondItem.Tag);
			}
		}
		
		private static string GetLabel(TaggedLabel pLbl)
		{
			// Both parts start as the localized not-available text, so an unrecognised label type
			// yields that text on both sides of the colon.
			string type = Loc.Str("strNa"), id = Loc.Str("strNa");
			switch (pLbl.Type)
			{
				case TaggedLabel.Types.Onu:
					type = Loc.Str("strOnu");
					id = pLbl.Mac.ToString();
					break;
				case TaggedLabel.Types.OnuPort:
					type = Loc.Str("strOnu") + " " + Loc.Str("strPrt");
					// For example, port number 3 gives an id of the MAC text followed by ": 3",
					// and the returned label is the type, then ": ", then that id.
					id = string.Format("{0}: {1}", pLbl.Mac, pLbl.PortNumber);
					break;
				case TaggedLabel.Types.OnuLink:
					type = Loc.Str("strOnu") + " " + Loc.Str("strLogLnk");
					id = pLbl.Mac.ToString();
					break;
				case TaggedLabel.Types.OnuQueue:
					type = Loc.Str("strOnu") + " " + Loc.Str("strQ");
					id = string.Format("{0}: {1} {2} {3}", pLbl.Mac, pLbl.PortNumber,
						Loc.Str("strQ"), pLbl.QueueNumber);
					break;
				case TaggedLabel.Types.OltPort:
					type = Loc.Str("strOlt") + " " + Loc.Str("strPrt");
					id = string.Format("{0}: {1}", pLbl.Mac, pLbl.PortNumber);
					break;
				case TaggedLabel.Types.OltLink:
					type = Loc.Str("strOlt") + " " + Loc.Str("strLogLnk");
					id = pLbl.Mac.ToString();
					break;
				case TaggedLabel.Types.OltQueue:
					type = Loc.Str("strOlt") + " " + Loc.Str("strQ");
					id = string.Format("{0}: {1} {2} {3}", pLbl.Mac, pLbl.PortNumber,
						Loc.Str("strQ"), pLbl.QueueNumber);
					break;
			}
			return type + ": " + id;
		}
		
		#endregion //Private Methods
	}
}
