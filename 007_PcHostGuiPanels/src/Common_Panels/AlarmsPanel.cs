/*
 * Shows the active alarms of one OLT, ONU or link template as rows of entity, label and alarm text
 * in a list view, and rebuilds the whole list from the state manager each time. StartPolling fills
 * the list once and then subscribes to the four alarm events (set and clear, plain and statistic)
 * for the template's kind. Every such event triggers the same full rebuild, and StopPolling
 * unsubscribes. RefreshPanel asks for three kinds of active alarms (alarm codes, then upstream and
 * then downstream statistic ids), each paired by index with a list of labels. GetListViewItem and
 * GetEntityAndLabel turn each pair into a row, skipping codes that have no display name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.Common_Panels
{
	public class AlarmsPanel
		:TemplatedControl
	{
		private System.Windows.Forms.ListView	_listViewMain;
		private System.Windows.Forms.ColumnHeader	columnHeaderEntity;
		private System.Windows.Forms.ColumnHeader	columnHeaderLabel;
		private System.Windows.Forms.ColumnHeader	columnHeaderAlarmId;

		private FirstClassDeviceTemplate	_t;	// need to keep track of it as to whether we're watching an OLT or ONU
		private System.ComponentModel.IContainer	components = null;
		
		/// <summary>
		/// Builds the controls at once, while the template constructor leaves that to
		/// FinishConstruction. A panel made this way has no template, so Template returns null and
		/// AttachHandlers subscribes to nothing.
		/// </summary>
		public AlarmsPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stores the template but creates no child controls. FinishConstruction must run before
		/// polling starts, because RefreshPanel uses the list view that only InitializeComponent
		/// creates.
		/// </summary>
		public AlarmsPanel(FirstClassDeviceTemplate pTemplate)
		{
			_t = pTemplate;
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Only the designer container is disposed here; the list view is a child control and is
		/// disposed along with the base control.
		/// </summary>
		protected override void Dispose(bool pDisposing)
		{
			if (pDisposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(pDisposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Columns are added in the order entity, label, alarm, which matches the three strings
		/// that each GetListViewItem overload puts in a row.
		/// </summary>
		private void InitializeComponent()
		{
			this._listViewMain = new System.Windows.Forms.ListView();
			this.columnHeaderEntity = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLabel = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderAlarmId = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewMain
			// 
			this._listViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeaderEntity,
																						this.columnHeaderLabel,
																						this.columnHeaderAlarmId});
			this._listViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listViewMain.FullRowSelect = true;
			this._listViewMain.GridLines = true;
			this._listViewMain.Location = new System.Drawing.Point(4, 4);
			this._listViewMain.Name = "ListViewMain";
			this._listViewMain.Size = new System.Drawing.Size(480, 318);
			this._listViewMain.TabIndex = 0;
			this._listViewMain.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderEntity
			// 
			this.columnHeaderEntity.Text = "{strAlmPnlEntity}";
			this.columnHeaderEntity.Width = 100;
			// 
			// columnHeaderLabel
			// 
			this.columnHeaderLabel.Text = "{strAlmPnlLbl}";
			this.columnHeaderLabel.Width = 163;
			// 
			// columnHeaderAlarmId
			// 
			this.columnHeaderAlarmId.Text = "{strAlmPnlAlmId}";
			this.columnHeaderAlarmId.Width = 213;
			// 
			// AlarmsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._listViewMain});
			this.DockPadding.All = 4;
			this.Name = "AlarmsPanel";
			this.Size = new System.Drawing.Size(488, 326);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool CanApply
		{
			get 
			{
				return false;
			}
		}
		public override bool CanRevert
		{
			get 
			{
				return false;
			}
		}
		/// <summary>
		/// Returns the template given to the constructor. Assignments are ignored, so the watched
		/// device stays fixed after construction.
		/// </summary>
		public override DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			set
			{
			}
		}
		public override bool CanEditTemplate(Template pTemplate)
		{
			return false;
		}
		public override void RevertWidgets()
		{
		}

		/// <summary>
		/// Fills the list with the current alarms first, then subscribes so that later set and
		/// clear events rebuild it.
		/// </summary>
		public override void StartPolling()
		{
			base.StartPolling();

			this.RefreshPanel();

			AttachHandlers();
		}

		/// <summary>
		/// Unsubscribes using the same template-type test as AttachHandlers, so it removes what
		/// that call added as long as StateManager and _t are unchanged in between.
		/// </summary>
		public override void StopPolling()
		{
			base.StopPolling();

			this.DetachHandlers();
		}

		#region State Manager Events
		/// <summary>
		/// Picks the event group by the runtime type of _t. A null StateManager, or a template of
		/// none of the three kinds, leaves the panel without live updates. Each call adds another
		/// subscription, so calling it twice without DetachHandlers rebuilds the list twice per
		/// event.
		/// </summary>
		protected virtual void AttachHandlers()
		{
			if (this.StateManager != null)
			{
				if (_t is OltTemplate)
				{
					this.StateManager.OltAlarmSet += new OltAlarmHandler(StateManager_OltAlarmSet);
					this.StateManager.OltAlarmClear += new OltAlarmHandler(StateManager_OltAlarmClear);
					this.StateManager.OltStatisticAlarmSet += new OltStatisticAlarmHandler(StateManager_OltStatisticAlarmSet);
					this.StateManager.OltStatisticAlarmClear += new OltStatisticAlarmHandler(StateManager_OltStatisticAlarmClear);
				}
				else if (_t is OnuTemplate)
				{
					this.StateManager.OnuAlarmSet += new OnuAlarmHandler(StateManager_OnuAlarmSet);
					this.StateManager.OnuAlarmClear += new OnuAlarmHandler(StateManager_OnuAlarmClear);
					this.StateManager.OnuStatisticAlarmSet += new OnuStatisticAlarmHandler(StateManager_OnuStatisticAlarmSet);
					this.StateManager.OnuStatisticAlarmClear += new OnuStatisticAlarmHandler(StateManager_OnuStatisticAlarmClear);
				}
				else if (_t is LinkTemplate)
				{
					this.StateManager.LinkAlarmSet += new LinkAlarmHandler(StateManager_LinkAlarmSet);
					this.StateManager.LinkAlarmClear += new LinkAlarmHandler(StateManager_LinkAlarmClear);
					this.StateManager.LinkStatisticAlarmSet += new LinkStatisticAlarmHandler(StateManager_LinkStatisticAlarmSet);
					this.StateManager.LinkStatisticAlarmClear += new LinkStatisticAlarmHandler(StateManager_LinkStatisticAlarmClear);
				}
			}
		}

		/// <summary>
		/// Removal with a new delegate instance works because delegates compare by target and
		/// method, so each line removes one subscription added by AttachHandlers.
		/// </summary>
		protected virtual void DetachHandlers()
		{
			if (this.StateManager != null)
			{
				if (_t is OltTemplate)
				{
					this.StateManager.OltAlarmSet -= new OltAlarmHandler(StateManager_OltAlarmSet);
					this.StateManager.OltAlarmClear -= new OltAlarmHandler(StateManager_OltAlarmClear);
					this.StateManager.OltStatisticAlarmSet -= new OltStatisticAlarmHandler(StateManager_OltStatisticAlarmSet);
					this.StateManager.OltStatisticAlarmClear -= new OltStatisticAlarmHandler(StateManager_OltStatisticAlarmClear);
				}
				else if (_t is OnuTemplate)
				{
					this.StateManager.OnuAlarmSet -= new OnuAlarmHandler(StateManager_OnuAlarmSet);
					this.StateManager.OnuAlarmClear -= new OnuAlarmHandler(StateManager_OnuAlarmClear);
					this.StateManager.OnuStatisticAlarmSet -= new OnuStatisticAlarmHandler(StateManager_OnuStatisticAlarmSet);
					this.StateManager.OnuStatisticAlarmClear -= new OnuStatisticAlarmHandler(StateManager_OnuStatisticAlarmClear);
				}
				else if (_t is LinkTemplate)
				{
					this.StateManager.LinkAlarmSet -= new LinkAlarmHandler(StateManager_LinkAlarmSet);
					this.StateManager.LinkAlarmClear -= new LinkAlarmHandler(StateManager_LinkAlarmClear);
					this.StateManager.LinkStatisticAlarmSet -= new LinkStatisticAlarmHandler(StateManager_LinkStatisticAlarmSet);
					this.StateManager.LinkStatisticAlarmClear -= new LinkStatisticAlarmHandler(StateManager_LinkStatisticAlarmClear);
				}
			}
		}

		#region Olt
		/// <summary>
		/// Each handler ignores its arguments and rebuilds the whole list from the state manager
		/// rather than adding or removing the single alarm named.
		/// </summary>
		private void StateManager_OltAlarmSet(OltTemplate pOlt, TaggedLabel pEntity, AlarmCodes pAlarm)
		{
			RefreshPanel();
		}

		private void StateManager_OltAlarmClear(OltTemplate pOlt, TaggedLabel pEntity, AlarmCodes pAlarm)
		{
			RefreshPanel();
		}

		private void StateManager_OltStatisticAlarmSet(OltTemplate pOlt, TaggedLabel pEntity, StatisticsIds pStatId, Directions pDirection)
		{
			RefreshPanel();
		}

		private void StateManager_OltStatisticAlarmClear(OltTemplate pOlt, TaggedLabel pEntity, StatisticsIds pStatId, Directions pDirection)
		{
			RefreshPanel();
		}
		#endregion Olt

		#region Onu
		private void StateManager_OnuAlarmSet(OnuTemplate pOnu, TaggedLabel pEntity, AlarmCodes pAlarm)
		{
			RefreshPanel();
		}

		private void StateManager_OnuAlarmClear(OnuTemplate pOnu, TaggedLabel pEntity, AlarmCodes pAlarm)
		{
			RefreshPanel();
		}

		private void StateManager_OnuStatisticAlarmSet(OnuTemplate pOnu, TaggedLabel pEntity, StatisticsIds pStatId, Directions pDirection)
		{
			RefreshPanel();
		}

		private void StateManager_OnuStatisticAlarmClear(OnuTemplate pOnu, TaggedLabel pEntity, StatisticsIds pStatId, Directions pDirection)
		{
			RefreshPanel();
		}
		#endregion Onu

		#region Link
		private void StateManager_LinkAlarmSet(LinkTemplate pLink, TaggedLabel pEntity, AlarmCodes pAlarm)
		{
			RefreshPanel();
		}

		private void StateManager_LinkAlarmClear(LinkTemplate pLink, TaggedLabel pEntity, AlarmCodes pAlarm)
		{
			RefreshPanel();
		}

		private void StateManager_LinkStatisticAlarmSet(LinkTemplate pLink, TaggedLabel pEntity, StatisticsIds pStatId, Directions pDirection)
		{
			RefreshPanel();
		}

		private void StateManager_LinkStatisticAlarmClear(LinkTemplate pLink, TaggedLabel pEntity, StatisticsIds pStatId, Directions pDirection)
		{
			RefreshPanel();
		}
		#endregion Link
		#endregion State Manager Events

		/// <summary>
		/// Invoke runs the rebuild on the thread that owns the list view and waits for it, so event
		/// handlers can call this from another thread. BeginUpdate and EndUpdate hold off
		/// repainting while rows are cleared and re-added.
		/// </summary>
		private void RefreshPanel()
		{
			Invoke(new MethodInvoker(delegate()
				{
					if (this.StateManager != null)
					{
						this._listViewMain.BeginUpdate();
						this._listViewMain.Items.Clear();

						// l receives the labels that match each returned list by index and is
						// reused for all three queries. Each loop therefore trusts that the call
						// before it left l holding exactly the labels for its own result. For
						// example, two active alarms give l.Count 2, and the rows are built from
						// l[0] with listAlm[0] and from l[1] with listAlm[1].
						List<TaggedLabel> l = new List<TaggedLabel>();
						List<AlarmCodes> listAlm = StateManager.GetActiveAlarms(_t, l);
						for (int i = 0; i < l.Count; i++)
						{
							ListViewItem item = GetListViewItem(l[i], listAlm[i]);
							if (item != null)
								this._listViewMain.Items.Add(item);
						}

						// Statistic alarms are queried per direction, and the direction is passed
						// on so that the row text says upstream or downstream.
						List<StatisticsIds> listUpStat = StateManager.GetActiveUpStatisticAlarms(_t, l);
						for (int i = 0; i < l.Count; i++)
						{
							ListViewItem item = GetListViewItem(l[i], listUpStat[i], Directions.Upstream);
							if (item != null)
								this._listViewMain.Items.Add(item);
						}

						List<StatisticsIds> listDnStat = StateManager.GetActiveDnStatisticAlarms(_t, l);
						for (int i = 0; i < l.Count; i++)
						{
							ListViewItem item = GetListViewItem(l[i], listDnStat[i], Directions.Downstream);
							if (item != null)
								this._listViewMain.Items.Add(item);
						}

						this._listViewMain.EndUpdate();
					}
				})
				);
		}

		/// <summary>
		/// Compares Text first, then requires equal sub-item counts and equal text in each
		/// sub-item. Rows of different lengths are unequal even when their shared texts match. In a
		/// WinForms ListViewItem, sub-item 0 is the item's own text, so the loop repeats the first
		/// check.
		/// </summary>
		static private bool ListViewItemEq(ListViewItem pA, ListViewItem pB)
		{
			if (pA.Text != pB.Text)
			{
				return false;
			}
			else if (pA.SubItems.Count == pB.SubItems.Count)
			{
				for (int i = 0; i < pA.SubItems.Count; i++)
				{
					if (pA.SubItems[i].Text != pB.SubItems[i].Text)
					{
						return false;
					}
				}

				return true;
			}
		
			return false;
		}

		/// <summary>
		/// Returns null when the statistic has no display name; the caller skips that result
		/// instead of adding it.
		/// </summary>
		static private ListViewItem GetListViewItem(TaggedLabel pLbl, StatisticsIds pId, Directions pDir)
		{
			// The display name is looked up before the label, so an unnamed statistic returns
			// early. The alarm text is then the localized strAlmPnlStat format filled with that
			// name and the localized upstream or downstream word.
			string strAlmText = PanelCommon.GetNiceName(pId);
			if (strAlmText == null)
			{
				return null;
			}
			string strEntity, strLabel;
			GetEntityAndLabel(pLbl, out strEntity, out strLabel);
			strAlmText = Loc.Str("strAlmPnlStat", strAlmText, pDir == Directions.Upstream ? Loc.Str("strUpstream") : Loc.Str("strDownstream"));

			return new ListViewItem(new string[]
				{
					strEntity,
					strLabel,
					strAlmText
				});
		}

		/// <summary>
		/// Same row layout as the statistic overload, but the alarm text is the code's display name
		/// unchanged. A code with no display name yields null and no row.
		/// </summary>
		static private ListViewItem GetListViewItem(TaggedLabel pLbl, AlarmCodes pCode)
		{
			string strAlmText = PanelCommon.GetNiceName(pCode);
			if (strAlmText == null)
			{
				return null;
			}
			string strEntity, strLabel;
			GetEntityAndLabel(pLbl, out strEntity, out strLabel);

			return new ListViewItem(new string[]
				{
					strEntity,
					strLabel,
					strAlmText
				});
		}

		/// <summary>
		/// Both outputs start as the localized N/A text, so a label type not matched below still
		/// gives a full row. Unit and link labels show only the MAC. Port labels read "MAC: port",
		/// and queue labels read "MAC: port", then the queue word, then the queue number; for
		/// example MAC m, port 2 and queue 5 give "m: 2 &lt;queue word&gt; 5". ONU-side and
		/// OLT-side cases share formats and differ only in the entity prefix.
		/// </summary>
		static private void GetEntityAndLabel(TaggedLabel pLbl, out string pEntity, out string pLabel)
		{
			pEntity = Loc.Str("strNa");
			pLabel = Loc.Str("strNa");

			switch (pLbl.Type)
			{
				case TaggedLabel.Types.Onu:
					pEntity = Loc.Str("strOnu");
					pLabel = pLbl.Mac.ToString();
					break;
				case TaggedLabel.Types.OnuPort:
					pEntity = Loc.Str("strOnu") + " " + Loc.Str("strPrt");
					pLabel = string.Format("{0}: {1}", pLbl.Mac, pLbl.PortNumber);
					break;
				case TaggedLabel.Types.OnuLink:
					pEntity = Loc.Str("strOnu") + " " + Loc.Str("strLogLnk");
					pLabel = pLbl.Mac.ToString();
					break;
				case TaggedLabel.Types.OnuQueue:
					pEntity = Loc.Str("strOnu") + " " + Loc.Str("strQ");
					pLabel = string.Format("{0}: {1} {2} {3}", pLbl.Mac, pLbl.PortNumber, Loc.Str("strQ"), pLbl.QueueNumber);
					break;
				case TaggedLabel.Types.OltPort:
					pEntity = Loc.Str("strOlt") + " " + Loc.Str("strPrt");
					pLabel = string.Format("{0}: {1}", pLbl.Mac, pLbl.PortNumber);
					break;
				case TaggedLabel.Types.OltLink:
					pEntity = Loc.Str("strOlt") + " " + Loc.Str("strLogLnk");
					pLabel = pLbl.Mac.ToString();
					break;
				case TaggedLabel.Types.OltQueue:
					pEntity = Loc.Str("strOlt") + " " + Loc.Str("strQ");
					pLabel = string.Format("{0}: {1} {2} {3}", pLbl.Mac, pLbl.PortNumber, Loc.Str("strQ"), pLbl.QueueNumber);
					break;
			}
		}
	}
}
