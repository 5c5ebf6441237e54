/*
 * Reads the ONU's RSTP status and turns it into localized name/value text pairs for display,
 * without sending any settings. Revert clears two tables, sends one get message, and fills the
 * tables. The first table gets the bridge-wide values followed by six rows per port. The second
 * gets only each port's status row. StringTable returns one table or the other, depending on the
 * ONU's Is3713Plus flag. Because IncludeInBatchApply is false, batch apply skips this template.
 */
using System;

using Utilities;
using PcHostGui.Localization;

using VelvaLin.Rstp;

namespace PcHostGui.Templates.ONU_Templates
{
	[OnuSettings(OltProductIds.All, OnuProductIds.All)]
	public class OnuRstpStatusTemplate : OnuSettingsTemplate
	{
		/// <summary>
		/// The keys are the localized row names; Add overwrites any row whose name is already
		/// present.
		/// </summary>
		private ListHashTable _lst=			new ListHashTable();
		private ListHashTable _pre3713lst=	new ListHashTable();
		public ListHashTable StringTable
		{
			get
			{
				if (Onu.Info.Info.Is3713Plus)
				{
					return _lst;
				}
				else
				{
					return _pre3713lst;
				}
			}
		}

		public OnuRstpStatusTemplate(OnuTemplate pParent)
			: base("RSTP Status", pParent)
		{
		}

		public override bool IncludeInBatchApply
		{
			get { return false; }
		}

		protected override bool RevertSingleInner()
		{
			// Both tables are emptied first, so a failed get leaves them empty rather than holding
			// stale rows.
			_lst.Clear();
			_pre3713lst.Clear();

			TkOnuRstpStatus pMessage= new TkOnuRstpStatus();
			pMessage.onuMac= new VelvaLin.TkMacAddr(Onu.Mac);
			if(Comm.SendGet(pMessage) != MessageResult.OK)
			{
				return false;
			}
			else
			{
				// The raw value is multiplied by 10 before formatting; for example, 5 is shown as
				// 50.
				Add(Loc.Str("strRstpStatNam0"), Loc.Str("strRstpStatVal0", pMessage.timeSinceTopologyChange* 10));
				Add(Loc.Str("strRstpStatNam1"), Loc.Str("strRstpStatVal1", pMessage.topologyChangesSinceLastReset));
				Add(Loc.Str("strRstpStatNam2"), Loc.Str("strRstpStatVal2", pMessage.designatedRootId));
				Add(Loc.Str("strRstpStatNam3"), Loc.Str("strRstpStatVal3", pMessage.rootCost));
				Add(Loc.Str("strRstpStatNam4"), Loc.Str("strRstpStatVal4", pMessage.rootPortNumber));
				// Dividing by 100.0 gives a fractional value; for example, a raw maxAge of 2000 is
				// shown as 20.
				Add(Loc.Str("strRstpStatNam5"), Loc.Str("strRstpStatVal5", pMessage.maxAge/ 100.0));
				Add(Loc.Str("strRstpStatNam6"), Loc.Str("strRstpStatVal6", pMessage.helloTime/ 100.0));
				Add(Loc.Str("strRstpStatNam7"), Loc.Str("strRstpStatVal7", pMessage.forwardDelay/ 100.0));
				Add(Loc.Str("strRstpStatNam8"), Loc.Str("strRstpStatVal8", pMessage.holdTime));
				Add(Loc.Str("strRstpStatNam9"), Loc.Str("strRstpStatVal9", pMessage.ports.Count));
				
				for (int i=0; i < pMessage.ports.Count; i++)
				{
					TkOnuRstpStatusPort pPort= pMessage.ports[i];
					// Status0 is the fallback text for any state not matched below.
					string pStatus= Loc.Str("strRstpPortStatStatus0");
					switch (pPort.state)
					{
						case TkOnuRstpPortState.Disabled:
							pStatus= Loc.Str("strRstpPortStatStatus1");
							break;
						case TkOnuRstpPortState.Blocking:
							pStatus= Loc.Str("strRstpPortStatStatus2");
							break;
						case TkOnuRstpPortState.Learning:
							pStatus= Loc.Str("strRstpPortStatStatus3");
							break;
						case TkOnuRstpPortState.Forwarding:
							pStatus= Loc.Str("strRstpPortStatStatus4");
							break;
						case TkOnuRstpPortState.Listening:
							pStatus= Loc.Str("strRstpPortStatStatus5");
							break;
						case TkOnuRstpPortState.Broken:
							pStatus= Loc.Str("strRstpPortStatStatus6");
							break;
					}
					// The numeric state is always appended; for example, a Forwarding port shows
					// the Status4 text followed by the number of its Forwarding value in brackets.
					pStatus += string.Format(" ({0})", (int)pPort.state);
					// Ports are numbered from 1 in the row names, so ports[0] appears as port 1.
					Add(Loc.Str("strRstpPortStatNam0", i+ 1), Loc.Str("strRstpPortStatVal0", pStatus));
					Add(Loc.Str("strRstpPortStatNam1", i+ 1), Loc.Str("strRstpPortStatVal1", pPort.rootId));
					Add(Loc.Str("strRstpPortStatNam2", i+ 1), Loc.Str("strRstpPortStatVal2", pPort.cost));
					Add(Loc.Str("strRstpPortStatNam3", i+ 1), Loc.Str("strRstpPortStatVal3", pPort.bridgeId));
					Add(Loc.Str("strRstpPortStatNam4", i+ 1), Loc.Str("strRstpPortStatVal4", pPort.port));
					Add(Loc.Str("strRstpPortStatNam5", i+ 1), Loc.Str("strRstpPortStatVal5", pPort.forwardTransitions));

					// The second table gets only the status row for each port, with no bridge-wide
					// rows.
					AddPre3713(Loc.Str("strRstpPortStatNam0", i+ 1), Loc.Str("strRstpPortStatVal0", pStatus));
				}

				return true;
			}
		}

		private void Add(string pName, string pStatFormat)
		{
			_lst[pName]= pStatFormat;
		}

		private void AddPre3713(string pName, string pStatFormat)
		{
			_pre3713lst[pName] = pStatFormat;
		}
	}
}
