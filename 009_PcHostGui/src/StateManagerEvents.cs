/*
 * Defines the argument types for device, alarm, product-ID and log events, and turns the
 * StateManager's per-kind OLT, ONU and link events into one set of device-level events.
 * BridgeDeviceEvents subscribes a lambda to each per-kind event. Each lambda forwards to
 * RaiseDevice, RaiseAlarm or RaiseStat, which wrap the arguments and invoke the chosen
 * device-level handler. Alarm and statistic-alarm events keep their set or cleared meaning but no
 * longer say which kind of device raised them. Each call of BridgeDeviceEvents adds another set of
 * subscriptions, so calling it twice would raise every device event twice.
 */
using System;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using TaggedLabel = PcHostGui.Templates.TaggedLabel;
using StatisticsIds = PcHostGui.Templates.StatisticsIds;
using AlarmCodes = PcHostGui.Templates.AlarmCodes;

namespace PcHostGui
{
    public class DeviceChangedEventArgs : EventArgs
    {
        public FirstClassDeviceTemplate Device { get; private set; }
        public DeviceChangedEventArgs(FirstClassDeviceTemplate device) { Device = device; }
    }

    /// <summary>
    /// Inherits Device from DeviceChangedEventArgs and adds the alarm's label and code.
    /// </summary>
    public class DeviceAlarmEventArgs : DeviceChangedEventArgs
    {
        public TaggedLabel Label { get; private set; }
        public AlarmCodes Alarm { get; private set; }
        public DeviceAlarmEventArgs(FirstClassDeviceTemplate device, TaggedLabel label, AlarmCodes alarm)
            : base(device) { Label = label; Alarm = alarm; }
    }

    public class DeviceStatisticAlarmEventArgs : DeviceChangedEventArgs
    {
        public TaggedLabel Label { get; private set; }
        public StatisticsIds StatId { get; private set; }
        public Directions Direction { get; private set; }
        public DeviceStatisticAlarmEventArgs(FirstClassDeviceTemplate device, TaggedLabel label, StatisticsIds statId, Directions direction)
            : base(device) { Label = label; StatId = statId; Direction = direction; }
    }

    public class OltProductIDEventArgs : EventArgs
    {
        public OperationModes OperationMode { get; private set; }
        public ushort ProductID { get; private set; }
        public OltProductIDEventArgs(OperationModes operationMode, ushort productId) { OperationMode = operationMode; ProductID = productId; }
    }

    public class OnuProductIDEventArgs : EventArgs
    {
        /// <summary>OAM the ONU was read with: the vendor's own (NewOam) or TELBEZO OAM.</summary>
        [Flags]
        public enum OamType { None = 0, NewOam = 1, TelbezoOam = 2 }

        public OamType OamTypes { get; private set; }
        public ushort ProductID { get; private set; }

        /// <summary>
        /// Only the Ixnedex and Telbezo bits of the operation mode are kept. A mode with both bits
        /// gives NewOam | TelbezoOam, and a mode with neither leaves OamTypes at None; the mode
        /// itself is not stored.
        /// </summary>
        public OnuProductIDEventArgs(OperationModes operationMode, ushort productId)
        {
            ProductID = productId;
            if ((operationMode & OperationModes.Ixnedex) != 0) OamTypes |= OamType.NewOam;
            if ((operationMode & OperationModes.Telbezo) != 0) OamTypes |= OamType.TelbezoOam;
        }
    }

    public class LogEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public LogEventArgs(string message) { Message = message; }
    }

    /// <summary>An error the user may choose to stop seeing; Key identifies it.</summary>
    public class SkippableErrorEventArgs : LogEventArgs
    {
        public string Key { get; private set; }
        /// <summary>
        /// Key is the message text itself, so two errors with the same text share one key and are
        /// skipped together.
        /// </summary>
        public SkippableErrorEventArgs(string message) : base(message) { Key = message; }
    }

    /// <summary>
    /// Device-level events for the device trees, raised from the per-kind events above. A unit or
    /// link that is cleared (Undiscovered) is reported as removed, and as changed for the trees to redraw.
    /// </summary>
    public partial class StateManager
    {
        public event EventHandler<DeviceChangedEventArgs> DeviceStateChanged;
        public event EventHandler<DeviceChangedEventArgs> DeviceRemoved;
        public event EventHandler<DeviceAlarmEventArgs> DeviceAlarmSet;
        public event EventHandler<DeviceAlarmEventArgs> DeviceAlarmCleared;
        public event EventHandler<DeviceStatisticAlarmEventArgs> DeviceStatisticAlarmSet;
        public event EventHandler<DeviceStatisticAlarmEventArgs> DeviceStatisticAlarmCleared;

        public bool IsRunning { get { return _running; } }

        /// <summary>
        /// Makes the state thread read the OLT again (info, link lists, ONUs) on its next pass, as
        /// after an OLT ready message.
        /// </summary>
        public void RediscoverOlt()
        {
            // The state is set before the event is raised, so handlers already see Ready.
            _olt.State = OltTemplate.States.Ready;
            OnOltStateChanged(_olt);
        }

        private void BridgeDeviceEvents()
        {
            // The OLT is only ever reported as changed, never as removed, unlike ONUs and links on
            // the next lines.
            OltStateChanged += d => RaiseDevice(DeviceStateChanged, d);
            // For a cleared ONU, DeviceRemoved is raised before DeviceStateChanged, so listeners
            // see the removal first.
            OnuStateChanged += d => { if (d.State == OnuTemplate.States.Undiscovered) RaiseDevice(DeviceRemoved, d); RaiseDevice(DeviceStateChanged, d); };
            LinkStateChanged += d => { if (d.State == LinkTemplate.States.Undiscovered) RaiseDevice(DeviceRemoved, d); RaiseDevice(DeviceStateChanged, d); };

            // Alarms from all three device kinds go to the same event, and the device in the
            // arguments tells them apart.
            OltAlarmSet += (d, l, a) => RaiseAlarm(DeviceAlarmSet, d, l, a);
            OnuAlarmSet += (d, l, a) => RaiseAlarm(DeviceAlarmSet, d, l, a);
            LinkAlarmSet += (d, l, a) => RaiseAlarm(DeviceAlarmSet, d, l, a);
            OltAlarmClear += (d, l, a) => RaiseAlarm(DeviceAlarmCleared, d, l, a);
            OnuAlarmClear += (d, l, a) => RaiseAlarm(DeviceAlarmCleared, d, l, a);
            LinkAlarmClear += (d, l, a) => RaiseAlarm(DeviceAlarmCleared, d, l, a);

            // Statistic alarms pass on the statistic id and direction unchanged.
            OltStatisticAlarmSet += (d, l, s, dir) => RaiseStat(DeviceStatisticAlarmSet, d, l, s, dir);
            OnuStatisticAlarmSet += (d, l, s, dir) => RaiseStat(DeviceStatisticAlarmSet, d, l, s, dir);
            LinkStatisticAlarmSet += (d, l, s, dir) => RaiseStat(DeviceStatisticAlarmSet, d, l, s, dir);
            OltStatisticAlarmClear += (d, l, s, dir) => RaiseStat(DeviceStatisticAlarmCleared, d, l, s, dir);
            OnuStatisticAlarmClear += (d, l, s, dir) => RaiseStat(DeviceStatisticAlarmCleared, d, l, s, dir);
            LinkStatisticAlarmClear += (d, l, s, dir) => RaiseStat(DeviceStatisticAlarmCleared, d, l, s, dir);
        }

        /// <summary>
        /// The handler is passed in as a value, so the null check and the call use the same
        /// delegate even if a subscriber detaches in between. With no subscribers, no arguments are
        /// created and nothing is raised.
        /// </summary>
        private void RaiseDevice(EventHandler<DeviceChangedEventArgs> h, FirstClassDeviceTemplate d)
        {
            if (h != null) h(this, new DeviceChangedEventArgs(d));
        }

        private void RaiseAlarm(EventHandler<DeviceAlarmEventArgs> h, FirstClassDeviceTemplate d, TaggedLabel l, AlarmCodes a)
        {
            if (h != null) h(this, new DeviceAlarmEventArgs(d, l, a));
        }

        private void RaiseStat(EventHandler<DeviceStatisticAlarmEventArgs> h, FirstClassDeviceTemplate d, TaggedLabel l, StatisticsIds s, Directions dir)
        {
            if (h != null) h(this, new DeviceStatisticAlarmEventArgs(d, l, s, dir));
        }
    }
}
