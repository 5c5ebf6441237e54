/*
 * Each test gets a fresh instance of this class, so each one starts its own StandInOlt process,
 * connects a TkOltConnection to it over loopback UDP and binds one OltTemplate to that connection;
 * Dispose undoes this in reverse order. The tests then use the templates the way the program does.
 * Revert reads values back from the OLT and Apply writes them. Dirty tracks local edits, GetXml
 * and SetXml save and load values, and ProductIdMapping looks up product ids. The failure paths
 * covered are a refused message and an OLT that does not answer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.ONU_Templates.TELBEZO;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// The device templates (011) as the program joins them: an OltTemplate on a TkOltConnection,
	/// talking over UDP on 127.0.0.1 to the stand-in OLT (stubs/OltStandIn, olt-standin.txt).
	/// </summary>
	public class TemplatesTests : IDisposable
	{
		readonly StandInOlt standIn = new StandInOlt();
		readonly TkOltConnection conn = new TkOltConnection();
		readonly OltTemplate olt = new OltTemplate();

		public TemplatesTests()
		{
			// The response timeout is a static setting, so it is set again here for every test.
			// NoAnswerMakesRevertFailWithTimeout lowers it to 300 ms, and without this reset that
			// lower value would carry over to the next test.
			OltCommunicationLib.OltMessaging.DriverSettings.responseTimeoutMs = 2000;
			// The first address and port pair is a fresh free local port, and the second is the
			// port the StandInOlt process listens on.
			conn.Info = ConnectionInfo.Parse(string.Format("127.0.0.1:{0}:127.0.0.1:{1}", StandInOlt.FreeUdpPort(), standIn.Port));
			conn.Connect();
			olt.SetComm(conn);
		}

		public void Dispose()
		{
			// The connection is closed before the process it talks to is killed.
			conn.Dispose();
			standIn.Dispose();
		}

		[Fact]
		public void OltInfoRevertShowsWhatTheOltHolds()
		{
			Assert.True(olt.Info.Revert());
			Assert.Equal(0x3723, olt.Info.ProductCode);
			Assert.Equal(MacAddress.Parse("02:00:00:37:23:01"), olt.Mac);
			Assert.False(olt.Info.Dirty);
		}

		[Fact]
		public void OltPortConfigRevertsForPonAndNniPorts()
		{
			Assert.True(olt.Info.Revert());
			// Port templates can only be created once Info has been read, because their count
			// comes from GetNumPorts.
			olt.CreatePortTemplates(olt.Info.GetNumPorts());
			Assert.True(olt.Ports[0].Config.Revert());
			Assert.True(olt.Ports[1].Config.Revert());
			// The process's printed lines record the requests it received, so this checks that a
			// port read reached it.
			Assert.Contains(standIn.Lines, l => l.Contains("Get TkOltManagePort"));
		}

		[Fact]
		public void ApplyIsReadBackByRevertAndDirtyFollowsChanges()
		{
			OltBridgingParamsTemplate t = olt.BridgingParams;
			t.AgeLimit = 1234;
			t.NumBridgedVlans = 7;
			t.DiscardUnknownMac = true;
			Assert.True(t.Dirty);
			// A successful Apply clears Dirty, so the values now sent count as the device's
			// values.
			Assert.True(t.Apply());
			Assert.False(t.Dirty);

			t.AgeLimit = 1;
			t.DiscardUnknownMac = false;
			Assert.True(t.Dirty);
			// Revert drops the local edits (1 and false) and restores what Apply wrote: 1234, 7
			// and true.
			Assert.True(t.Revert());
			Assert.Equal(1234u, t.AgeLimit);
			Assert.Equal(7, t.NumBridgedVlans);
			Assert.True(t.DiscardUnknownMac);
			Assert.False(t.Dirty);
		}

		[Fact]
		public void AutoSaveXmlSavesAndLoadsIncludingAddresses()
		{
			OltIgmpProxyTemplate src = olt.IgmpProxyConfig;
			src.SourceIp = IpAddress.Parse("10.1.2.3");
			src.QueryInterval = 4321;
			src.SlaSensitive = true;

			// The destination belongs to a separate OltTemplate with no connection, so loading XML
			// needs no device.
			OltIgmpProxyTemplate dst = new OltTemplate().IgmpProxyConfig;
			dst.SetXml(src.GetXml(false));
			Assert.Equal("10.1.2.3", dst.SourceIp.ToString());
			Assert.Equal(4321, dst.QueryInterval);
			Assert.True(dst.SlaSensitive);
		}

		[Fact]
		public void AnEmptyListSavedAsXmlIsLoadedEmpty()
		{
			Templates.Link_Templates.LinkBridgingModeTemplate src = new Templates.Link_Templates.LinkTemplate(olt).BridgingMode;
			Templates.Link_Templates.LinkBridgingModeTemplate dst = new Templates.Link_Templates.LinkTemplate(olt).BridgingMode;
			dst.VlanTags.Add(100);
			dst.TranslatedVlanTags.Add(200);
			// The XML is turned into text and parsed back. The destination lists are filled first,
			// so an empty saved list must clear them rather than leave 100 and 200 in place.
			dst.SetXml(SimpleXmlTree.FromXml(src.GetXml(false).ToXml()));
			Assert.Empty(dst.VlanTags);
			Assert.Empty(dst.TranslatedVlanTags);
		}

		/// <summary>A connection whose OLT refuses the L3 parameters.</summary>
		class L3RefusedConnection : TkOltConnection
		{
			public override MessageResult SendMessage(AutoPacker.MessageTypes msgType, VelvaLin.TkMessage msg)
			{
				// Only TkOltL3Params gets the error result; every other message goes through the
				// normal send.
				return msg is VelvaLin.Layer3.TkOltL3Params ? MessageResult.ReturnedError : base.SendMessage(msgType, msg);
			}
		}

		[Fact]
		public void AnOltEnabledBeforeAFailedL3ConfigApplyIsEnabledAfterIt()
		{
			using (L3RefusedConnection refused = new L3RefusedConnection())
			{
				refused.Info = ConnectionInfo.Parse(string.Format("127.0.0.1:{0}:127.0.0.1:{1}", StandInOlt.FreeUdpPort(), standIn.Port));
				refused.Connect();
				olt.SetComm(refused);
				// The L3 apply fails because of the refused message. Reading Enabled back
				// afterwards shows that the OLT was left enabled.
				Assert.False(olt.L3Config.Apply());
				Assert.True(olt.Enabled.Revert());
				Assert.True(olt.Enabled.Enabled);
			}
		}

		[Fact]
		public void OnuGpioReadReturnsTheStateLastWritten()
		{
			OnuTemplate onu = new OnuTemplate(olt);
			onu.SetMac(MacAddress.Parse("02:00:00:37:13:01"));
			// The value 0x2 is written with the first argument 0x3, and the read with the same 0x3
			// must give back 0x2.
			Assert.True(onu.Functions.SetGpio(0x3, 0x2));
			uint val;
			Assert.True(onu.Functions.GetGpio(0x3, out val));
			Assert.Equal(0x2u, val);
		}

		[Fact]
		public void OnuRulesAddedBeforeAnyReadAreSentOnTheFirstApply()
		{
			OnuTemplate onu = new OnuTemplate(olt);
			onu.SetMac(MacAddress.Parse("02:00:00:37:13:01"));
			// Three port templates are created so that Ports[1] exists.
			onu.CreatePortTemplates(3);
			OnuRulesTemplate rules = onu.Ports[1].Rules;
			rules.Rules.Add(new OnuRulesTemplate.Rule { Precedence = 3, ActionParameter = 7 });
			Assert.True(rules.Apply());

			// The local list is cleared before Revert, so the single rule that comes back must
			// have come from the device. That proves the first Apply sent it without any prior
			// read.
			rules.Rules.Clear();
			Assert.True(rules.Revert());
			Assert.Equal(7, Assert.Single(rules.Rules).ActionParameter);
		}

		[Fact]
		public void NoAnswerMakesRevertFailWithTimeout()
		{
			Assert.True(olt.Info.Revert());
			// Killing the process leaves the connection with no peer. The shorter timeout keeps
			// the two failing calls brief.
			standIn.Dispose();
			OltCommunicationLib.OltMessaging.DriverSettings.responseTimeoutMs = 300;
			Assert.Equal(MessageResult.Timeout, conn.SendGet(new VelvaLin.OltManagement.TkOltInformation()));
			Assert.False(olt.Info.Revert());
		}

		[Fact]
		public void ProductIdsAreLookedUpByName()
		{
			// These checks state the expected lookups: the TK3713Plus group accepts 0x3714 but not
			// 0x3701, All accepts any id, and only 0x1234 needs a mapping.
			Assert.True(TemplateCommon.IsProductIdSupported(OnuProductIds.TK3713Plus, 0x3714));
			Assert.False(TemplateCommon.IsProductIdSupported(OnuProductIds.TK3713Plus, 0x3701));
			Assert.False(TemplateCommon.IsProductIdSupported(OnuProductIds.ExternalSwitch, 0x1234));
			Assert.True(TemplateCommon.IsProductIdSupported(OnuProductIds.All, 0x1234));
			Assert.True(ProductIdMapping.Instance.MappingNeeded(0x1234));
			Assert.False(ProductIdMapping.Instance.MappingNeeded(0x3723));
		}

		[Fact]
		public void TelbezoTemplatesAreValidOnlyInTelbezoMode()
		{
			// A null argument is accepted here, so the mode check needs no device.
			OnuTelbezoMulticastSwitchingModeTemplate t = new OnuTelbezoMulticastSwitchingModeTemplate(null);
			Assert.True(t.ValidOnOperationMode(OperationModes.Telbezo | OperationModes.Ixnedex));
			Assert.False(t.ValidOnOperationMode(OperationModes.Ixnedex));
		}

		[Fact]
		public void ALinksProvisioningNamesItsSlasTheSameOnEveryRuntime()
		{
			// A provisioning file is loaded by these names, whichever runtime wrote it.
			string xml = new Templates.Link_Templates.LinkTemplate(olt).GetXml(true).ToXml();
			// The quote marks make each check match the whole SLA name.
			Assert.Contains("\"Upstream SLA\"", xml);
			Assert.Contains("\"Downstream SLA\"", xml);
		}
	}
}
