/*
 * These tests drive the started program's windows as a user would, working against the StandInOlt
 * process. They call FormMain's private menu handlers and click buttons, reaching private controls
 * through reflection by their field names. Every access to a form or control goes through OnUi.
 * Each test then checks the result in the settings file, in Settings.Current, in ProductIdMapping,
 * in the program's link states or in the lines the OLT process printed. Modal dialogs block the
 * call that opens them, so they are answered from Application.Idle handlers. Some tests start a
 * second StandInOlt on edited data and write a settings file pointing at it before calling
 * StartProgram.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	/// <summary>
	/// Utilities > Upgrade Firmware, Utilities > Settings with its Auth DB and the EAP authentication of links,
	/// the new product id dialog and the Plugins menu, in the started program against the stand-in OLT.
	/// </summary>
	public class UtilitiesMenuTests : ProgramFixture
	{
		T Field<T>(object o, string name)
		{
			// GetField returns null for a name it cannot find, so a renamed field makes this throw
			// a NullReferenceException rather than return a default.
			return (T)o.GetType().GetField(name, Any).GetValue(o);
		}

		void Menu(string handler)
		{
			// The handler is invoked as a click would invoke it, with a null sender and empty
			// arguments. The 0 is returned only because OnUi needs a value.
			OnUi(() => { typeof(FormMain).GetMethod(handler, Any).Invoke(form, new object[] { null, EventArgs.Empty }); return 0; });
		}

		LinkTemplate Link(Session s, string mac)
		{
			// A link that is not known yet comes back as null instead of an exception, so WaitFor
			// can keep polling until it appears.
			try { return s.Olt.FindLink(MacAddress.Parse(mac)); } catch (InvalidOperationException) { return null; }
		}

		[Fact]
		public void UpgradeFirmwareSendsTheFileToTheCheckedOltAndOnu()
		{
			StartProgram();
			WaitForNetwork();
			Menu("_tsMnuUpgDevs_Click");
			FirmwareUpgradeForm win = OnUi(() => form.MdiChildren.OfType<FirmwareUpgradeForm>().Single());
			object control = Field<object>(win, "upgradeControl");
			ListView list = Field<ListView>(control, "list");
			string file = Path.Combine(dir, "fw.bin");
			// The 1300 bytes hold i cast to byte, so their values wrap around at 256.
			File.WriteAllBytes(file, Enumerable.Range(0, 1300).Select(i => (byte)i).ToArray());

			OnUi(() =>
			{
				// The OLT and its two ONUs are listed; check the OLT and ONU 02:00:00:37:14:01.
				Assert.Equal(3, list.Items.Count);
				list.Items[0].Checked = true;
				list.Items.Cast<ListViewItem>().Single(i => i.Text.Contains("02:00:00:37:14:01")).Checked = true;
				// Without a file nothing starts and the row says so.
				Field<Button>(control, "btnUpgrade").PerformClick();
				// Sub-item 3 of a row holds its status and sub-item 2 its progress, which the wait
				// below also checks.
				Assert.StartsWith("No firmware file", list.Items[0].SubItems[3].Text);
				Field<TextBox>(control, "txtFile").Text = file;
				Field<Button>(control, "btnUpgrade").PerformClick();
				return 0;
			});
			// The wait lasts up to 30 seconds for every checked row to read Done at 100%. On
			// failure the message lists every row's status.
			Assert.True(WaitFor(() => OnUi(() => list.CheckedItems.Cast<ListViewItem>().All(i => i.SubItems[3].Text == "Done" && i.SubItems[2].Text == "100%")), 30000),
				string.Join("; ", OnUi(() => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray())));
		}

		[Fact]
		public void SettingsTurnOnLinkAuthenticationAndTheAuthDbIsSaved()
		{
			StartProgram();
			WaitForNetwork();
			// The stage counts progress through the nested dialogs. It is 0 until the Settings
			// dialog is seen, 1 once the Auth DB window is opened, 2 once that window has been
			// filled and closed with OK, and 3 once control is back in the Settings dialog.
			int stage = 0;
			OnUi(() =>
			{
				// The Settings click blocks until its dialog closes, so Fill can only reach the
				// dialog from Idle events raised inside its modal loop. The handler is removed
				// again once the click returns.
				Application.Idle += Fill;
				typeof(FormMain).GetMethod("_tsMnuSettings_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
				Application.Idle -= Fill;
				return 0;
			});
			// Stage 3 proves that both dialogs were driven, not just opened.
			Assert.Equal(3, stage);
			Assert.True(Settings.Current.AuthenticateLinks);
			Assert.Equal("alpha", Settings.Current.AuthDb[MacAddress.Parse("02:00:00:37:13:01")]);
			string saved = File.ReadAllText(ini);
			Assert.Contains("AuthenticateLinks=True", saved);
			Assert.Contains("[Authentication Data]", saved);
			// The check ignores case, so the MAC may be saved in either case.
			Assert.Contains("02:00:00:37:13:01=alpha", saved, StringComparison.OrdinalIgnoreCase);

			void Fill(object sender, EventArgs e)
			{
				FormAuthDb db = Application.OpenForms.OfType<FormAuthDb>().FirstOrDefault();
				// This branch runs on an Idle event raised inside the Auth DB window's own modal
				// loop. That loop started from the ButtonAuthDb click further down in this same
				// method.
				if (stage == 1 && db != null && db.Visible)
				{
					stage = 2;
					// Typed key by key: every keystroke updates the Add/Modify/Delete button.
					MacAddrControl mac = Field<MacAddrControl>(db, "MacAddrControlMain");
					mac.Text = "";
					foreach (char c in "020000371301")
						mac.Text += c;
					Field<TextBox>(db, "TextBoxSecret").Text = "alpha";
					Field<Button>(db, "ButtonMulti").PerformClick();
					Field<Button>(db, "ButtonOk").PerformClick();
					return;
				}
				FormSettings dlg = Application.OpenForms.OfType<FormSettings>().FirstOrDefault();
				// Later Idle events return here, so the Settings dialog is handled only once.
				if (stage != 0 || dlg == null || !dlg.Visible)
					return;
				stage = 1;
				Field<CheckBox>(dlg, "CheckBoxAuthenticateLinks").Checked = true;
				Field<Button>(dlg, "ButtonAuthDb").PerformClick();
				// By this point the nested Auth DB window has been filled and closed, so stage 2
				// moves to 3.
				if (stage == 2)
					stage = 3;
				Field<Button>(dlg, "ButtonOk").PerformClick();
			}
		}

		[Fact]
		public void WithAuthenticationOnOnlyLinksWithTheRightSecretBecomeActive()
		{
			// The stand-in's links answer EAP-MD5 with their secrets alpha, beta, gamma (stubs/olt-standin.txt).
			File.AppendAllText(ini, "[Management Prefs]\nAuthenticateLinks=True\n[Authentication Data]\n02:00:00:37:13:01=alpha\n02:00:00:37:13:02=wrong\n");
			StartProgram();
			Session s = null;
			Assert.True(WaitFor(() => (s = FirstSession()) != null && s.Connected, 30000));
			Assert.True(WaitFor(() => Link(s, "02:00:00:37:13:01") != null && Link(s, "02:00:00:37:13:01").State == LinkTemplate.States.Active
				&& Link(s, "02:00:00:37:13:02").State == LinkTemplate.States.AuthFailed, 60000),
				string.Join(", ", s.Olt.Onus.Cast<Templates.ONU_Templates.OnuTemplate>().SelectMany(o => o.Links.Cast<LinkTemplate>()).Select(l => l.Mac + " " + l.State)));
			// A link missing from the Auth DB is checked against an empty secret and fails.
			Assert.True(WaitFor(() => Link(s, "02:00:00:37:14:01") != null && Link(s, "02:00:00:37:14:01").State == LinkTemplate.States.AuthFailed, 10000));
			// One exchange a link: its request, then Success or Failure.
			Func<int> eapFrames = () => { lock (standIn.Lines) return standIn.Lines.Count(l => l.EndsWith(" TkOltTransmitEapFrame")); };
			// The frames are counted under the same lock the reader thread uses to add lines.
			Assert.True(WaitFor(() => eapFrames() >= 6, 10000));
			// Three links with two frames each make 6. Waiting until there are at least 6 and then
			// requiring exactly 6 rules out any repeated exchange.
			Assert.Equal(6, eapFrames());
		}

		[Fact]
		public void WithAuthenticationOnALinkWithNoSecretInTheAuthDbFailsAlthoughItAnswersWithAnEmptySecret()
		{
			// A stand-in whose link 02:00:00:37:14:01 has no secret, so it answers EAP-MD5 with an empty one.
			string data = Path.Combine(dir, "olt-nosecret.txt");
			// Removing the text " secret=gamma" from the copied data leaves link 02:00:00:37:14:01
			// with no secret.
			File.WriteAllText(data, File.ReadAllText(Path.Combine(StandInOlt.Bin, "olt-standin.txt")).Replace(" secret=gamma", ""));
			using (StandInOlt other = new StandInOlt(data))
			{
				// This overwrites the settings file so the program connects only to the second
				// process. It turns authentication on and gives no Authentication Data section.
				File.WriteAllText(ini, string.Format("[Settings]\nOltResponseTimeout=2000\n[Connections]\nConnections=[127.0.0.1:{0}:127.0.0.1:{1}:StandIn:True]\n[Management Prefs]\nAuthenticateLinks=True\n", FreeUdpPort(), other.Port));
				StartProgram();
				Session s = null;
				Func<LinkTemplate> link = () => Link(s, "02:00:00:37:14:01");
				// The wait ends on either final state, so a wrong Active result fails the assert
				// below right away instead of waiting out the timeout.
				Assert.True(WaitFor(() => (s = FirstSession()) != null && s.Connected && link() != null
					&& (link().State == LinkTemplate.States.Active || link().State == LinkTemplate.States.AuthFailed), 60000));
				Assert.Equal(LinkTemplate.States.AuthFailed, link().State);
			}
		}

		[Fact]
		public void AnUnknownOnuProductIdIsMappedThroughTheDialogAndSaved()
		{
			// A stand-in whose ONU 02:00:00:37:14:01 reports the product id 9999, which no enum names.
			string data = Path.Combine(dir, "olt-unknown.txt");
			// The copied data reports the product id 9999 where 3714 was.
			File.WriteAllText(data, File.ReadAllText(Path.Combine(StandInOlt.Bin, "olt-standin.txt")).Replace("product=3714", "product=9999"));
			using (StandInOlt other = new StandInOlt(data))
			{
				File.WriteAllText(ini, string.Format("[Settings]\nOltResponseTimeout=2000\n[Connections]\nConnections=[127.0.0.1:{0}:127.0.0.1:{1}:StandIn:True]\n", FreeUdpPort(), other.Port));
				string chosen = null;
				// This Idle handler answers the product id dialog whenever it is visible. It
				// checks that the dialog names 0x9999 and picks TK3714.
				EventHandler answer = (sender, e) =>
				{
					DialogNewProductId dlg = Application.OpenForms.OfType<DialogNewProductId>().FirstOrDefault(d => d.Visible);
					if (dlg == null)
						return;
					ComboBox ids = Field<ComboBox>(dlg, "_comboIds");
					Assert.Contains("0x9999", Field<Label>(dlg, "_lblTop").Text);
					ids.SelectedItem = chosen = "TK3714";
					Field<Button>(dlg, "_btnOk").PerformClick();
				};
				StartProgram();
				// The handler is installed before WaitForNetwork, so the dialog that appears while
				// the ONUs are found gets answered.
				OnUi(() => { Application.Idle += answer; return 0; });
				WaitForNetwork();
				Assert.Equal("TK3714", chosen);
				Assert.True(ProductIdMapping.Instance.MappingExists(0x9999));
				Assert.Equal(0x3714, ProductIdMapping.Instance.GetMapping(0x9999));
				// Closing the program saves the mapping to settings.ini.
				form.Invoke((MethodInvoker)form.Close);
				Assert.True(ui.Join(20000));
				// Carriage returns are removed so the check does not depend on line endings.
				Assert.Contains("[Product ID Mapping]\n9999=3714", File.ReadAllText(ini).Replace("\r", ""));
			}
		}

		/// <summary>
		/// The plugin has one setting, Greeting, which starts as hello. OnOpen stores greeting,
		/// connection count, first connection's Connected flag and OLT IP in the AppDomain as
		/// "plugin.open", so the test can read back what the plugin was given.
		/// </summary>
		const string PluginSource = @"
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixnedex.PcHostGui.Plugin;
public class GreetingPlugin : IPlugin
{
	class Setting : IPluginSetting { public string Name { get { return ""Greeting""; } } public string Value { get; set; } }
	readonly Setting greeting = new Setting { Value = ""hello"" };
	public string Name { get { return ""TestPlugin""; } }
	public string Description { get { return ""a test plugin""; } }
	public IEnumerable<IPluginSetting> Settings { get { return new IPluginSetting[] { greeting }; } }
	public void OnOpen(Form owner, IConnectionData data)
	{
		AppDomain.CurrentDomain.SetData(""plugin.open"", greeting.Value + ""|"" + data.OltConnections.Count + ""|"" + data.OltConnections[0].Connected + ""|"" + data.OltConnections[0].Info.OltIp);
	}
	public void OnConnectionDataChanged(IConnectionData data) { }
}";

		[Fact]
		public void APluginInThePluginsFolderOpensFromThePluginsMenuWithItsSettings()
		{
			string plugins = Path.Combine(dir, "plugins");
			Directory.CreateDirectory(plugins);
			string bin = Path.GetDirectoryName(new Uri(typeof(UtilitiesMenuTests).Assembly.CodeBase).LocalPath);
			// The plugin is compiled straight into the test's plugins folder, against the
			// program's assemblies from the test's own directory.
			CompilerParameters cp = new CompilerParameters { OutputAssembly = Path.Combine(plugins, "TestPlugin.dll") };
			cp.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Windows.Forms.dll" });
			foreach (string dll in new[] { "PcHostGuiCore", "PcHostGuiTemplates", "OltMessages", "Utilities", "AutoPacker" })
				cp.ReferencedAssemblies.Add(Path.Combine(bin, dll + ".dll"));
			CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(cp, PluginSource);
			// A failed build lists every compiler error.
			Assert.False(built.Errors.HasErrors, string.Join("\n", built.Errors.Cast<CompilerError>().Select(e => e.ToString())));

			// Both fields are static. The folder is redirected, and the cache is set to null so
			// the plugins are loaded again from the new folder.
			FieldInfo folder = typeof(PluginHost).GetField("PluginFolderPath", Any), cache = typeof(PluginHost).GetField("plugins", Any);
			object oldFolder = folder.GetValue(null);
			folder.SetValue(null, plugins);
			cache.SetValue(null, null);
			// The stored value is cleared so that a value left from an earlier run cannot pass the
			// check below.
			AppDomain.CurrentDomain.SetData("plugin.open", null);
			try
			{
				StartProgram();
				WaitForNetwork();
				ToolStripMenuItem menu = Field<ToolStripMenuItem>(form, "_tsMnuPlugins");
				ToolStripItem[] items = OnUi(() => menu.DropDownItems.Cast<ToolStripItem>().ToArray());
				// The menu should list the plugin itself followed by its settings entry.
				Assert.Equal(new[] { "TestPlugin", "TestPlugin Settings..." }, items.Select(i => i.Text));

				OnUi(() => { items[0].PerformClick(); return 0; });
				// The expected value reads: greeting hello, one connection, connected, OLT at
				// 127.0.0.1.
				Assert.Equal("hello|1|True|127.0.0.1", AppDomain.CurrentDomain.GetData("plugin.open"));

				// The settings window saves the edited value to settings.ini; the next open reads it.
				OnUi(() =>
				{
					items[1].PerformClick();
					SettingsEditorWindow win = Application.OpenForms.OfType<SettingsEditorWindow>().Single();
					DataGridView grid = Field<DataGridView>(win, "_grid");
					Assert.Equal("hello", grid.Rows[0].Cells[1].Value);
					grid.Rows[0].Cells[1].Value = "bye";
					// The Save button is found by its text among the buttons in the window's
					// single FlowLayoutPanel.
					win.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
					win.Close();
					return 0;
				});
				// The setting is saved under the key Plugin.<plugin name>.<setting name>.
				Assert.Contains("Plugin.TestPlugin.Greeting=bye", File.ReadAllText(ini));
				OnUi(() => { items[0].PerformClick(); return 0; });
				Assert.StartsWith("bye|", (string)AppDomain.CurrentDomain.GetData("plugin.open"));
			}
			finally
			{
				// The static folder is restored and the cache cleared, so later code in this
				// process loads plugins from the usual folder again.
				folder.SetValue(null, oldFolder);
				cache.SetValue(null, null);
			}
		}
	}
}
