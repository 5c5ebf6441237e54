/*
 * Declares the callback signatures for device events: one carrying an operation mode and product
 * id, and for each of ONU, OLT and link templates one for an alarm code on a tagged label, one for
 * a state change, and one for a statistic alarm.
 */
using System.Windows.Forms;

using Utilities;
using Ixnedex.PcHostGui.Plugin;
using OltCommunicationLib;

namespace PcHostGui
{
	/// <summary>
	/// Receives the product id together with the operation mode it applies to.
	/// </summary>
	public delegate void ProductIdHandler(PcHostGui.Templates.OperationModes operationMode, ushort productId);
	public delegate void OnuAlarmHandler(PcHostGui.Templates.ONU_Templates.OnuTemplate pOnu, PcHostGui.Templates.TaggedLabel pLabel, PcHostGui.Templates.AlarmCodes pAlarm);
	public delegate void OnuStateChangedHandler(PcHostGui.Templates.ONU_Templates.OnuTemplate pOnu);
	/// <summary>
	/// Unlike the alarm handlers, statistic alarms name the statistic and direction that raised
	/// them instead of an alarm code.
	/// </summary>
	public delegate void OnuStatisticAlarmHandler(PcHostGui.Templates.ONU_Templates.OnuTemplate pOnu, PcHostGui.Templates.TaggedLabel pLabel, PcHostGui.Templates.StatisticsIds pStatId, PcHostGui.Templates.Directions pDirection);
	public delegate void OltAlarmHandler(PcHostGui.Templates.OLT_Templates.OltTemplate pOlt, PcHostGui.Templates.TaggedLabel pLabel, PcHostGui.Templates.AlarmCodes pAlarm);
	public delegate void OltStateChangedHandler(PcHostGui.Templates.OLT_Templates.OltTemplate pOlt);
	public delegate void OltStatisticAlarmHandler(PcHostGui.Templates.OLT_Templates.OltTemplate pOlt, PcHostGui.Templates.TaggedLabel pLabel, PcHostGui.Templates.StatisticsIds pStatId, PcHostGui.Templates.Directions pDirection);
	public delegate void LinkAlarmHandler(PcHostGui.Templates.Link_Templates.LinkTemplate pLink, PcHostGui.Templates.TaggedLabel pLabel, PcHostGui.Templates.AlarmCodes pAlarm);
	public delegate void LinkStateChangedHandler(PcHostGui.Templates.Link_Templates.LinkTemplate pLink);
	public delegate void LinkStatisticAlarmHandler(PcHostGui.Templates.Link_Templates.LinkTemplate pLink, PcHostGui.Templates.TaggedLabel pLabel, PcHostGui.Templates.StatisticsIds pStatId, PcHostGui.Templates.Directions pDirection);
}
