/*
 * Provides a WPF panel for choosing a protection switching group and one of its PON ports, editing
 * their settings and running operations on the group. A private DataAdapter is the DataContext: it
 * keeps the selected group and PON as indices into its bound collections, and it reads and writes
 * the settings of whatever is selected. Button and menu handlers pass a DataAdapter method to
 * TryOperation, which runs it on a background thread while the control is disabled, then restores
 * the UI through the Dispatcher. The group list is rebuilt when the control loads and whenever the
 * static ProtectionSwitchingControl.GroupsChanged event fires while the control is loaded.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using OltGpioPurpose = VelvaLin.OltLowLevel.TkOltGpioPurpose;

using Media = System.Windows.Media;

using Utilities;
using Utilities.Editors;

namespace PcHostGui {
	public partial class ProtectionSwitchingSetupControl : UserControl {
		/// <summary>
		/// View model behind every binding and operation in this control; it becomes the
		/// DataContext at the end of the constructor.
		/// </summary>
		private readonly DataAdapter data;
		/// <summary>
		/// Its updates are suspended for the length of each TryOperation run and resumed
		/// afterwards.
		/// </summary>
		private readonly IDeviceTree deviceTree;

		public ProtectionSwitchingSetupControl(IEnumerable<Session> sessions, IDeviceTree deviceTree) {
			this.data = new DataAdapter(sessions);
			this.deviceTree = deviceTree;
			
			InitializeComponent();

			// Supplies display names for the holdover flags bitmask editor; only ReRangeEnable
			// gets a label and every other flag gets null.
			holdoverFlagsBmp.NameRequested += (sender, e) => {
				var value = (HoldoverFlags)e.Value;
				if (value == HoldoverFlags.ReRangeEnable)
					e.Name = "Re-range Enable";
				else
					e.Name = null;
			};

			// Names the two base protection flags shown in the editor; any other flag value gets
			// null.
			baseFlagsBmp.NameRequested += (sender, e) => {
				switch ((OltEponPortProtectionSwitchingFlags) e.Value) {
				case OltEponPortProtectionSwitchingFlags.EnableBaseProtectionStandbyLosDetect:
					e.Name = "Standby LoS Detect";
					break;
				case OltEponPortProtectionSwitchingFlags.EnableBaseProtectionSwitchingOnStandbyLos:
					e.Name = "Switch to Working on Standby LoS";
					break;
				default:
					e.Name = null;
					break;
				}
			};

			this.DataContext = data;
		}

		/// <summary>
		/// The list is filled first and the subscription comes after, so any group change made
		/// after loading triggers another refresh.
		/// </summary>
		private void ControlLoaded(object sender, RoutedEventArgs e) {
			data.UpdateGroupEntries();
			ProtectionSwitchingControl.GroupsChanged += ProtectionSwitchingControlGroupsChanged;
		}

		/// <summary>
		/// The event is static, so without this removal it would keep calling into, and holding a
		/// reference to, a control that is no longer shown.
		/// </summary>
		private void ControlUnloaded(object sender, RoutedEventArgs e) {
			ProtectionSwitchingControl.GroupsChanged -= ProtectionSwitchingControlGroupsChanged;
		}

		#region General and Grouping

		private void ProtectionSwitchingControlGroupsChanged(object sender, EventArgs e) {
			// Invoke runs the refresh on the control's UI thread, which owns the bound
			// GroupEntries collection, and blocks the raising thread until it finishes.
			Dispatcher.Invoke(new Action(data.UpdateGroupEntries));
		}

		private void DeleteGroupClick(object sender, RoutedEventArgs e) {
			// With no group selected, DeleteSelectedGroup does nothing and the UI is simply
			// restored.
			TryOperation(data.DeleteSelectedGroup);
		}

		private void AddGroupClick(object sender, RoutedEventArgs e) {
			// The popup is placed on the clicked element, and because StaysOpen is false a click
			// outside it closes it without creating a group.
			var pop = new System.Windows.Controls.Primitives.Popup();
			var ctrl = new ProtectionSwitchingCreateGroupControl(data.Sessions);
			ctrl.CancelClicked += (sender2, e2) => { pop.IsOpen = false; };
			// A failure while adding is shown in a dialog, and the popup closes whether or not the
			// group was created.
			ctrl.OKClicked += (sender2, e2) => {
				try {
					ProtectionSwitchingControl.AddProtectionSwitchingGroup(
						new ProtectionSwitchingGroup(ctrl.ProtectionSwitchingType, ctrl.SessionA, ctrl.SessionB));
				}
				catch (Exception ex) {
					ExceptionDialog.ShowDialog(ex);
				}
				pop.IsOpen = false;
			};
			pop.Child = ctrl;
			pop.PlacementTarget = (UIElement) sender;
			pop.StaysOpen = false;
			pop.IsOpen = true;
		}

		/// <summary>
		/// Runs act on a new background thread, so a slow device call does not freeze the UI.
		/// Updates are suspended, the control is disabled and a wait cursor is shown before the
		/// thread starts. The worker catches any exception and shows it through a blocking
		/// Dispatcher.Invoke, then restores the cursor, re-enables the control and resumes updates.
		/// Because the exception is swallowed, that restore step runs on success and on failure
		/// alike.
		/// </summary>
		private void TryOperation(Action act) {
			deviceTree.SuspendUpdates();

			IsEnabled = false;
			Mouse.OverrideCursor = Cursors.Wait;
			ThreadStart act2 = () => {
				try {
					act();
				}
				catch (Exception ex) {
					Dispatcher.Invoke(new Action(() => ExceptionDialog.ShowDialog(ex)));
				}
				Dispatcher.Invoke(new Action(() => {
					Mouse.OverrideCursor = null;
					IsEnabled = true;
					deviceTree.ResumeUpdates();
				}));
			};

			// IsBackground means a running operation does not keep the process alive at exit.
			new Thread(act2) { IsBackground = true, Name = "Perform PS Operation" }.Start();
		}

		private void PreprovClick(object sender, RoutedEventArgs e) {
			TryOperation(data.Preprovision);
		}

		#endregion

		#region Left Side Operations

		private void MnuEnableCdsrClick(object sender, RoutedEventArgs e) {
			TryOperation(data.EnableCdsr);
		}

		private void MnuDisableCdsrClick(object sender, RoutedEventArgs e) {
			TryOperation(data.DisableCdsr);
		}

		private void MnuSetSessionAStaticRegClick(object sender, RoutedEventArgs e) {
			TryOperation(data.SetSessionAStaticReg);
		}

		private void MnuClearSessionAStaticRegClick(object sender, RoutedEventArgs e) {
			TryOperation(data.ClearSessionAStaticReg);
		}

		private void MnuSetSessionBStaticRegClick(object sender, RoutedEventArgs e) {
			TryOperation(data.SetSessionBStaticReg);
		}

		private void MnuClearSessionBStaticRegClick(object sender, RoutedEventArgs e) {
			TryOperation(data.ClearSessionBStaticReg);
		}

		private void MnuCopyShellClick(object sender, RoutedEventArgs e) {
			TryOperation(data.CopyShell);
		}

		private void MnuSetHoldoverClick(object sender, RoutedEventArgs e) {
			TryOperation(data.SetHoldover);
		}

		#endregion

		#region Right Side Operations

		private void MnuSwitchPon0Click(object sender, RoutedEventArgs e) {
			// The PON index is fixed per menu item: 0 here and 1 in the Pon1 handlers below.
			TryOperation(() => data.Switch(0));
		}

		private void MnuToggleGpioPon0Click(object sender, RoutedEventArgs e) {
			TryOperation(() => data.ToggleGpio(0));
		}

		private void MnuSwitchPon1Click(object sender, RoutedEventArgs e) {
			TryOperation(() => data.Switch(1));
		}

		private void MnuToggleGpioPon1Click(object sender, RoutedEventArgs e) {
			TryOperation(() => data.ToggleGpio(1));
		}

		private void MnuSendSwitchClick(object sender, RoutedEventArgs e) {
			TryOperation(() => data.SendSwitchMessages());
		}

		private void MnuPortPreprovClick(object sender, RoutedEventArgs e) {
			TryOperation(() => data.PerformPortPreprovisiong());
		}

		private void MnuLinkPreprovClick(object sender, RoutedEventArgs e) {
			TryOperation(() => data.PerformLinkPreprovisiong());
		}

		#endregion

		private void ClearLogClick(object sender, RoutedEventArgs e) {
			// Clearing the log also goes through TryOperation, so the control is briefly disabled
			// for it too.
			TryOperation(() => data.ClearLog());
		}

		/// <summary>
		/// Selection state lives here as two indices, where -1 means nothing is selected. Getters
		/// return neutral values such as 0, false, None or null when nothing is selected. Setters
		/// throw InvalidOperationException in that case instead.
		/// </summary>
		private class DataAdapter : INotifyPropertyChanged {
			public IEnumerable<Session> Sessions { get; private set; }
			public ObservableCollection<GroupDisplayEntry> GroupEntries { get; private set; }
			public ObservableCollection<PonDisplayEntry> PonEntries { get; private set; }
			public ObservableCollection<GpioPurposeEntry> GpioEntries { get; private set; }

			/// <summary>
			/// A new group rebuilds PonEntries first, so the PON index is valid for the new group
			/// before every binding is told to refresh.
			/// </summary>
			public int SelectedGroup {
				get { return selectedGroup; }
				set {
					if(value != selectedGroup) {
						selectedGroup = value;
						UpdatePonEntriesForGroup();
						ReportAllPropertiesChanged();
					}
				}
			}

			public int SelectedPon {
				get { return selectedPon; }
				set {
					if(value != selectedPon) {
						selectedPon = value;
						ReportAllPropertiesChanged();
					}
				}
			}

			public bool HasSelectedGroup {
				// selectedGroup starts at -1, so nothing counts as selected until the UI sets an
				// index.
				get { return selectedGroup >= 0; }
			}

			public bool HasSelectedPon {
				get { return selectedPon >= 0; }
			}

			/// <summary>
			/// StaticRegOptionsOrdinal is derived from this value, so both names are reported
			/// whenever it changes.
			/// </summary>
			public StaticRegistrationProtectionOptions StaticRegOptions {
				get {
					var group = GetSelectedGroup();
					return group != null ? group.StaticRegOptions : StaticRegistrationProtectionOptions.None;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					if (group.StaticRegOptions != value) {
						group.StaticRegOptions = value;
						ReportPropertyChanged("StaticRegOptions");
						ReportPropertyChanged("StaticRegOptionsOrdinal");
					}
				}
			}

			public int StaticRegOptionsOrdinal {
				get { return (int) StaticRegOptions; }
				// The int is narrowed through ushort before the enum cast; in the default
				// unchecked context only the low 16 bits survive, so 65537 becomes 1.
				set { StaticRegOptions = (StaticRegistrationProtectionOptions) (ushort) value; }
			}

			public HoldoverFlags HoldoverFlags {
				get {
					var group = GetSelectedGroup();
					return group != null ? group.HoldoverFlags : HoldoverFlags.None;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					if (group.HoldoverFlags != value) {
						group.HoldoverFlags = value;
						// This setter reports every property rather than only its own name.
						ReportAllPropertiesChanged();
					}
				}
			}

			public bool IsReRangingEnabled {
				get {
					var group = GetSelectedGroup();
					return group != null ? group.IsReRangingEnabled : false;
				}
			}

			public int HoldoverIntervalMs {
				get {
					var group = GetSelectedGroup();
					if (group != null)
						return (int) group.HoldoverInterval.TotalMilliseconds;
					return 0;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					// A double is compared with an int here, so writing 1500 over a stored 1500.7
					// still counts as a change.
					if (group.HoldoverInterval.TotalMilliseconds != value) {
						group.HoldoverInterval = TimeSpan.FromMilliseconds(value);
						ReportPropertyChanged("HoldoverIntervalMs");
					}
				}
			}

			public OltEponPortProtectionSwitchingFlags BaseFlags {
				get {
					var group = GetSelectedGroup();
					// default gives the enum value with no flags set.
					return group != null ? group.BaseFlags : default(OltEponPortProtectionSwitchingFlags);
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					if (group.BaseFlags != value) {
						group.BaseFlags = value;
						ReportPropertyChanged("BaseFlags");
					}
				}
			}

			public int EponLoSAlarmSoakTimeMs {
				get {
					var group = GetSelectedGroup();
					if (group != null)
						return (int) group.EponLoSAlarmSoakTime.TotalMilliseconds;
					return 0;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					if (group.EponLoSAlarmSoakTime.TotalMilliseconds != value) {
						group.EponLoSAlarmSoakTime = TimeSpan.FromMilliseconds(value);
						ReportPropertyChanged("EponLoSAlarmSoakTimeMs");
					}
				}
			}

			/// <summary>
			/// Converts between the PON's output purpose and a position in GpioEntries, where
			/// position 0 is the "None" entry whose Purpose is null. The setter indexes GpioEntries
			/// directly, so it needs a valid position, and choosing 0 clears the output.
			/// </summary>
			public int SelectedGpioOutSwitch {
				get {
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return 0;
					var purpose = group[pon].OutGpioSwitch;
					return GpioEntries.FindIndex(e => e.Purpose == purpose);
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					var purpose = GpioEntries[value].Purpose;
					if(group[pon].OutGpioSwitch != purpose) {
						group[pon].OutGpioSwitch = purpose;
						ReportPropertyChanged("SelectedGpioOutSwitch");
					}
				}
			}

			public int SelectedGpioOutFail {
				get {
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return 0;
					var purpose = group[pon].OutGpioFail;
					return GpioEntries.FindIndex(e => e.Purpose == purpose);
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					var purpose = GpioEntries[value].Purpose;
					if (group[pon].OutGpioFail != purpose) {
						group[pon].OutGpioFail = purpose;
						ReportPropertyChanged("SelectedGpioOutFail");
					}
				}
			}

			/// <summary>
			/// Reads as on whenever the input trigger maps to any GpioEntries position other than
			/// 0. Turning it on only when no trigger is set applies UserInput0 as the trigger and
			/// UserOutput0 as the fail output. Turning it off clears both, so the three linked
			/// bindings are all reported.
			/// </summary>
			public bool UseDeferredSwitch {
				get { return SelectedInputGpioEntry != 0; }
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					if(value) {
						if(!group[pon].InputGpioTrigger.HasValue) {
							group[pon].InputGpioTrigger = OltGpioPurpose.UserInput0;
							group[pon].OutGpioFail = OltGpioPurpose.UserOutput0;
							ReportPropertyChanged("UseDeferredSwitch");
							ReportPropertyChanged("SelectedInputGpioEntry");
							ReportPropertyChanged("SelectedGpioOutFail");
						}
					}
					else {
						if (group[pon].InputGpioTrigger.HasValue) {
							group[pon].InputGpioTrigger = null;
							group[pon].OutGpioFail = null;
							ReportPropertyChanged("UseDeferredSwitch");
							ReportPropertyChanged("SelectedInputGpioEntry");
							ReportPropertyChanged("SelectedGpioOutFail");
						}
					}
				}
			}

			/// <summary>
			/// Choosing position 0 sets the trigger to null, which turns UseDeferredSwitch off, so
			/// both names are reported.
			/// </summary>
			public int SelectedInputGpioEntry {
				get {
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return 0;
					var purpose = group[pon].InputGpioTrigger;
					return GpioEntries.FindIndex(e => e.Purpose == purpose);
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					var purpose = GpioEntries[value].Purpose;
					if (group[pon].InputGpioTrigger != purpose) {
						group[pon].InputGpioTrigger = purpose;
						ReportPropertyChanged("UseDeferredSwitch");
						ReportPropertyChanged("SelectedInputGpioEntry");
					}
				}
			}

			/// <summary>
			/// group[pon] holds that PON port's own settings; this and the per-port properties
			/// below read 0 or false until both a group and a PON are selected.
			/// </summary>
			public int RttDelta {
				get {
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return 0;
					return group[pon].RttDelta;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					if (group[pon].RttDelta != value) {
						group[pon].RttDelta = value;
						ReportPropertyChanged("RttDelta");
					}
				}
			}

			public ushort SyncGateDuration {
				get {
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return 0;
					return group[pon].SyncGateDuration;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					if (group[pon].SyncGateDuration != value) {
						group[pon].SyncGateDuration = value;
						ReportPropertyChanged("SyncGateDuration");
					}
				}
			}

			public byte DiscoveryGateCount {
				get {
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return 0;
					return group[pon].DiscoveryGateCount;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					if (group[pon].DiscoveryGateCount != value) {
						group[pon].DiscoveryGateCount = value;
						ReportPropertyChanged("DiscoveryGateCount");
					}
				}
			}

			public ushort DiscoveryInterval {
				get {
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return 0;
					return group[pon].DiscoveryInterval;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					if (group[pon].DiscoveryInterval != value) {
						group[pon].DiscoveryInterval = value;
						ReportPropertyChanged("DiscoveryInterval");
					}
				}
			}

			public bool PonEnabled {
				get { 
					var group = GetSelectedGroup();
					var pon = SelectedPon;
					if (group == null || pon < 0)
						return false;
					return group[pon].Enabled;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					var pon = GetSelectedPonWithExistenceCheck();
					if (group[pon].Enabled != value) {
						group[pon].Enabled = value;
						ReportPropertyChanged("PonEnabled");
					}
				}
			}

			/// <summary>
			/// Kept only in the adapter and read only by Preprovision; it starts as true.
			/// </summary>
			public bool IncludeCdsrInPreProvision {
				get {return includeCdsrInPreprov;}
				set {
					if(includeCdsrInPreprov != value) {
						includeCdsrInPreprov = value;
						ReportPropertyChanged("IncludeCdsrInPreProvision");
					}
				}
			}

			public bool IncludeCdsrAuditInPreProvision {
				// Audit on/off is derived from the period: any non-zero period means on.
				get { return preprovCdsrPeriodMs != 0; }
				set {
					// Turning it on restores the 10000 ms default, and turning it off stores 0.
					// When the state already matches, the setter returns before raising any
					// notification.
					if (value && preprovCdsrPeriodMs == 0)
						preprovCdsrPeriodMs = 10000;
					else if (!value && preprovCdsrPeriodMs != 0)
						preprovCdsrPeriodMs = 0;
					else
						return;
					ReportPropertyChanged("IncludeCdsrAuditInPreProvision");
					ReportPropertyChanged("PreProvisionCdsrAuditPeriod");
				}
			}

			public int PreProvisionCdsrAuditPeriod {
				get { return preprovCdsrPeriodMs; }
				set {
					// Writing 0 here also turns the audit flag off, so both names are reported.
					if (preprovCdsrPeriodMs != value) {
						preprovCdsrPeriodMs = value;
						ReportPropertyChanged("IncludeCdsrAuditInPreProvision");
						ReportPropertyChanged("PreProvisionCdsrAuditPeriod");
					}
				}
			}

			public bool SelectionHasSessionB {
				get {
					var group = GetSelectedGroup();
					return group != null ? group.SessionB != null : false;
				}
			}

			public string StatusEpon0ActiveOnSessionA {
				get {
					var group = GetSelectedGroup();
					if (group == null)
						return null;
					// Reads port 0 directly, and StatusEpon1ActiveOnSessionA below reads port 1,
					// whichever PON is selected.
					return group[0].IsActiveOnSessionA ? "EPON-0 is currently active on OLT A" : "EPON-0 is currently active on OLT B";
				}
			}

			public string StatusEpon1ActiveOnSessionA {
				get {
					var group = GetSelectedGroup();
					if (group == null)
						return null;
					return group[1].IsActiveOnSessionA ? "EPON-1 is currently active on OLT A" : "EPON-1 is currently active on OLT B";
				}
			}

			public string StatusSessionAStaticRegSet {
				get {
					var group = GetSelectedGroup();
					if (group == null)
						return null;
					return group.IsSessionAStaticLinkRegistrationSet ? "OLT A Static Link Registration is set" : "OLT A Static Link Registration is not set";
				}
			}

			public string StatusSessionBStaticRegSet {
				get {
					var group = GetSelectedGroup();
					if (group == null)
						return null;
					return group.IsSessionBStaticLinkRegistrationSet ? "OLT B Static Link Registration is set" : "OLT B Static Link Registration is not set";
				}
			}

			public string StatusIsCdsrEnabled {
				get { return IsCdsrEnabled ? "Continuous Dynamic State Replication is enabled" : "Continuous Dynamic State Replication is disabled"; }
			}

			public string StatusCdsrPollingRate {
				get {
					// A rate of 500 produces "CDSR auditing is enabled with a rate of 500ms".
					return CdsrPollingRateMs == 0 ? "CDSR auditing is disabled" : ("CDSR auditing is enabled with a rate of " + CdsrPollingRateMs + "ms");
				}
			}

			public bool IsReflecting {
				get {
					var group = GetSelectedGroup();
					if (group == null)
						return false;
					return group.IsProvisioningReflected;
				}
				// The passed value is never read: the setter starts reflecting if it is stopped
				// and stops it if it is running, and raises no notification of its own.
				set {
					var group = GetSelectedGroup();
					if (group == null)
						return;
					if(group.IsProvisioningReflected)
						group.StopReflectingProvisioning();
					else
						group.StartReflectingProvisioning();
				}
			}

			public bool IsCdsrEnabled {
				get {
					var group = GetSelectedGroup();
					return group != null ? group.IsCdsrEnabled : false;
				}
			}

			public int CdsrPollingRateMs {
				get {
					var group = GetSelectedGroup();
					return group != null ? group.CdsrPollingRateMs : 0;
				}
				set {
					var group = GetSelectedGroupWithNullCheck();
					if (group.CdsrPollingRateMs != value) {
						group.CdsrPollingRateMs = value;
						// Only this name is reported, even though the status strings above are
						// built from the same value.
						ReportPropertyChanged("CdsrPollingRateMs");
					}
				}
			}

			public string LogText {
				get {
					var entry = GetSelectedGroupEntry();
					// The log belongs to the display entry, not the group, so it follows whichever
					// entry is selected.
					return entry != null ? entry.LogText : null;
				}
			}

			private int selectedGroup = -1;
			private int selectedPon = -1;
			private bool includeCdsrInPreprov = true;
			/// <summary>
			/// Default audit period of 10 s, also the value restored when auditing is turned back
			/// on.
			/// </summary>
			private int preprovCdsrPeriodMs = 10 * 1000;

			public DataAdapter(IEnumerable<Session> sessions) {
				Sessions = sessions;
				GroupEntries = new ObservableCollection<GroupDisplayEntry>();
				PonEntries = new ObservableCollection<PonDisplayEntry>();
				GpioEntries = new ObservableCollection<GpioPurposeEntry>();

				// Position 0 is always "None" with a null purpose. Remaining entries follow enum
				// order, skipping purposes with no nice name, so a position never equals an enum
				// value.
				GpioEntries.Add(new GpioPurposeEntry(null, "None"));
				foreach(OltGpioPurpose purpose in Enum.GetValues(typeof(OltGpioPurpose))) {
					var name = PanelCommon.GetNiceName(purpose);
					if(name != null)
						GpioEntries.Add(new GpioPurposeEntry(purpose, name));
				}
			}

			/// <summary>
			/// Keeps the selected group object, then rebuilds the list from
			/// ProtectionSwitchingControl.GetGroups and finds that object again by reference. If it
			/// comes back at the same index, the SelectedGroup setter sees no change and PonEntries
			/// stays as it was. Each rebuild wraps the groups in new entries, so the log shown
			/// starts empty.
			/// </summary>
			public void UpdateGroupEntries() {
				var selGroup = GetSelectedGroup();
				GroupEntries.Clear();
				ProtectionSwitchingControl.GetGroups().ForEach(g => {
					GroupEntries.Add(new GroupDisplayEntry(g));
				});

				if (selGroup != null) {
					var idx = GroupEntries.FindIndex(g => g.Group == selGroup);
					if (idx >= 0)
						SelectedGroup = idx;
				}

				// Any entry change, such as a new log line, makes the adapter report every
				// property, which refreshes LogText.
				GroupEntries.ForEach(g => {
					g.PropertyChanged += (sender, e) => ReportAllPropertiesChanged();
				});
			}

			public void DeleteSelectedGroup() {
				var group = GetSelectedGroup();
				if(group != null)
					ProtectionSwitchingControl.DeleteProtectionSwitchingGroup(group);
			}

			/// <summary>
			/// Runs full pre-provisioning and copies the adapter's audit period into the group. It
			/// then starts CDSR only when IncludeCdsrInPreProvision is set. A missing group throws,
			/// and TryOperation shows the error; the finally block refreshes the bindings on
			/// success or failure.
			/// </summary>
			public void Preprovision() {
				try {
					var group = GetSelectedGroupWithNullCheck();
					group.PerformAllPreProvisioning();
					group.CdsrPollingRateMs = preprovCdsrPeriodMs;
					if (IncludeCdsrInPreProvision)
						group.Cdsr.Start();
				}
				finally {
					ReportAllPropertiesChanged();
				}
			}

			public void StartReflecting() {
				var group = GetSelectedGroup();
				if (group != null) {
					group.StartReflectingProvisioning();
					ReportAllPropertiesChanged();
				}
			}

			public void StopReflecting() {
				var group = GetSelectedGroup();
				if (group != null) {
					group.StopReflectingProvisioning();
					ReportAllPropertiesChanged();
				}
			}

			/// <summary>
			/// Does nothing without a selected group; the same holds for each operation below.
			/// </summary>
			public void EnableCdsr() {
				var group = GetSelectedGroup();
				if(group != null) {
					group.StartCdsr();
					ReportAllPropertiesChanged();
				}
			}

			public void DisableCdsr() {
				var group = GetSelectedGroup();
				if(group != null) {
					group.StopCdsr();
					ReportAllPropertiesChanged();
				}
			}

			public void SetSessionAStaticReg() {
				var group = GetSelectedGroup();
				if(group != null) {
					// The finally block refreshes the status texts even when the call throws, and
					// the exception still reaches TryOperation's dialog.
					try { group.SetSessionAStaticLinkRegistration(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void ClearSessionAStaticReg() {
				var group = GetSelectedGroup();
				if(group != null) {
					try { group.ClearSessionAStaticLinkRegistration(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void SetSessionBStaticReg() {
				var group = GetSelectedGroup();
				if(group != null) {
					try { group.SetSessionBStaticLinkRegistration(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void ClearSessionBStaticReg() {
				var group = GetSelectedGroup();
				if(group != null) {
					try { group.ClearSessionBStaticLinkRegistration(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void CopyShell() {
				var group = GetSelectedGroup();
				if (group != null) {
					try { group.CopyANetworkShellToB(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void SetHoldover() {
				var group = GetSelectedGroup();
				if (group != null) {
					try { group.SetSessionAOnuHoldover(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void Switch(int ponIndex) {
				var group = GetSelectedGroup();
				if (group != null) {
					// ponIndex comes straight from the menu handler as 0 or 1.
					try { group.PerformSwitch(ponIndex); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void ToggleGpio(int ponIndex) {
				var group = GetSelectedGroup();
				if (group != null) {
					try { group.ToggleTranceiverSwitch(ponIndex); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void SendSwitchMessages() {
				var group = GetSelectedGroup();
				if (group != null) {
					try { group.SendPreprovSwitchMessages(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void PerformPortPreprovisiong() {
				var group = GetSelectedGroup();
				if (group != null) {
					try { group.PerformPortPreProvisioning(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void PerformLinkPreprovisiong() {
				var group = GetSelectedGroup();
				if (group != null) {
					try { group.PerformLinkPreProvisioning(); }
					finally { ReportAllPropertiesChanged(); }
				}
			}

			public void ClearLog() {
				var entry = GetSelectedGroupEntry();
				// Only the selected entry's log is cleared; other groups keep theirs.
				if (entry != null)
					entry.ClearLog();
			}

			protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
				// The delegate is copied to a local first, so a handler removed between the null
				// check and the call cannot cause a null call.
				var evt = PropertyChanged;
				if (evt != null) evt(this, e);
			}

			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Saves the old PON index and sets -1 while rebuilding, so no binding reads a port
			/// that is being replaced. It adds one entry per EPON port of session A's OLT and
			/// clamps the old index into range. From 1 with a one-port group, Min(1, 0) gives 0;
			/// from -1 it becomes 0; with zero ports, Min(0, -1) leaves no PON selected.
			/// </summary>
			private void UpdatePonEntriesForGroup() {
				var selPon = SelectedPon;
				SelectedPon = -1;

				PonEntries.Clear();
				var group = GetSelectedGroup();
				if (group != null) {
					for (var i = 0; i < group.SessionA.Olt.Info.NumEponPorts; i++)
						PonEntries.Add(new PonDisplayEntry(i));

					selPon = Math.Max(selPon, 0);
					selPon = Math.Min(selPon, PonEntries.Count - 1);
					SelectedPon = selPon;
				}
			}

			private void ReportPropertyChanged(string property) {
				OnPropertyChanged(new PropertyChangedEventArgs(property));
			}

			private void ReportAllPropertiesChanged() {
				// A null property name tells WPF bindings that every property of this object has
				// changed.
				OnPropertyChanged(new PropertyChangedEventArgs(null));
			}

			private GroupDisplayEntry GetSelectedGroupEntry() {
				if (!HasSelectedGroup)
					return null;
				// Relies on SelectedGroup being a valid index into GroupEntries whenever it is not
				// negative.
				return GroupEntries[SelectedGroup];
			}

			private ProtectionSwitchingGroup GetSelectedGroup() {
				var entry = GetSelectedGroupEntry();
				return entry != null ? entry.Group : null;
			}

			private ProtectionSwitchingGroup GetSelectedGroupWithNullCheck() {
				var group = GetSelectedGroup();
				if(group == null)
					throw new InvalidOperationException("A group must be selected");
				return group;
			}

			private int GetSelectedPonWithExistenceCheck() {
				var pon = SelectedPon;
				if(pon < 0)
					throw new InvalidOperationException("A PON port must be selected");
				return pon;
			}
		}

		/// <summary>
		/// Wraps one group for the list and keeps a text log fed by that group's alarm and switch
		/// events.
		/// </summary>
		private class GroupDisplayEntry : INotifyPropertyChanged {
			public ProtectionSwitchingGroup Group { get; private set; }
			public string LogText { get { return log.ToString(); } }

			public string TypeDisplay {
				get {
					switch (Group.Type) {
						case ProtectionSwitchingType.TypeA: return "Type A";
						case ProtectionSwitchingType.TypeB: return "Type B";
						case ProtectionSwitchingType.TypeC: return "Type C";
						// Any protection switching type other than A, B or C throws when the list
						// displays it.
						default: throw new NotSupportedException();
					}
				}
			}

			public string SessionADisplay { get { return "OLT A: " + Group.SessionA.ConnectionInfo.GetNameOrDescription(); } }
			/// <summary>
			/// Null when the group has no second OLT.
			/// </summary>
			public string SessionBDisplay { get { return Group.SessionB != null ? "OLT B: " + Group.SessionB.ConnectionInfo.GetNameOrDescription() : null; } }

			private readonly StringBuilder log = new StringBuilder();

			public GroupDisplayEntry(ProtectionSwitchingGroup group) {
				Group = group;

				// Hack in some log events
				Group.SessionAAlarmSet += (sender, e) => Log("[OLT A] PON-{0} LoS Alarm Set", e.PonIndex);
				// With PonIndex 1 this appends "[OLT B] PON-1 LoS Alarm Set".
				Group.SessionBAlarmSet += (sender, e) => Log("[OLT B] PON-{0} LoS Alarm Set", e.PonIndex);
				Group.Switched += (sender, e) => Log("PON-{0} Switch Perfomed", e.PonIndex);
			}

			public void ClearLog() {
				// Setting Length to 0 empties the builder, and the notification makes bound views
				// show the empty log.
				log.Length = 0;
				OnPropertyChanged(new PropertyChangedEventArgs("LogText"));
			}

			protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
				var evt = PropertyChanged;
				if (evt != null) evt(this, e);
			}

			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Formats the arguments into text, puts each entry on its own line and reports
			/// LogText, which also makes the adapter report all of its properties.
			/// </summary>
			private void Log(string text, params object[] args) {
				log.AppendLine(string.Format(text, args));
				OnPropertyChanged(new PropertyChangedEventArgs("LogText"));
			}
		}

		/// <summary>
		/// Its ToString gives list text such as "PON 0"; PonIndex matches the entry's position in
		/// PonEntries.
		/// </summary>
		private class PonDisplayEntry {
			public int PonIndex { get; private set; }

			public PonDisplayEntry(int ponIndex) {
				PonIndex = ponIndex;
			}

			public override string ToString() {
				return "PON " + PonIndex;
			}
		}
		/// <summary>
		/// A null Purpose marks the "None" choice at position 0 of GpioEntries.
		/// </summary>
		private class GpioPurposeEntry {
			public OltGpioPurpose? Purpose { get; private set; }
			public string Name { get; private set; }

			public GpioPurposeEntry(OltGpioPurpose? purpose, string name) {
				Purpose = purpose;
				Name = name;
			}

			public override string ToString() {
				return Name;
			}
		}
	}
}
