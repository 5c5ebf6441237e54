/*
 * Exercises the localization lookup (Loc) and shared WinForms controls on their own, without
 * starting the program. It covers key lookup with arguments, key replacement across control trees
 * and menus, spinner bounds and hex input, enum flag selection, the byte string box and the grid
 * list view's row drawing. Two nested subclasses expose protected members so tests can drive input
 * and messages directly, and Raise does the same for ToolStripItem by reflection. Each test builds
 * its own controls, so no state is shared between them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PcHostGui.Localization;
using SharedControls;
using Utilities;
using Xunit;

namespace PcHostGui.Tests
{
	public class SharedControlsTests
	{
		[Flags]
		public enum Modes { A = 1, B = 2, C = 4 }

		class TypedByteStringBox : ByteStringBox
		{
			/// <summary>
			/// Routes one character through OnKeyPress as a keystroke would arrive, so the box's
			/// key filtering runs without a focused window.
			/// </summary>
			public void Type(char c) { OnKeyPress(new KeyPressEventArgs(c)); }
		}

		class DrawnGridListView : GridListView
		{
			/// <summary>
			/// Hands a hand-built message straight to the list's message handling, as if Windows
			/// had sent it.
			/// </summary>
			public void Send(Message m) { WndProc(ref m); }
		}

		static void Raise(ToolStripItem item, string method)
		{
			// OnMouseEnter and OnMouseLeave are protected, so they are called by reflection with
			// empty arguments to fake a hover.
			typeof(ToolStripItem).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void LocStrReturnsTheTextOfAKeyWithItsArguments()
		{
			Assert.Equal("Add Connection", Loc.Str("strAddConnTitle"));
			Assert.Equal("ONU User Port 3", Loc.Str("strOnuUserPort", 3));
			// The text after the colon is taken as the key's argument, which is why "Port 1" ends
			// the result.
			Assert.Equal("OLT Advanced Filters Current Rules For Port 1", Loc.Str("strOltAdvFiltersCurRulesFor:Port 1"));
		}

		[Fact]
		public void LocStrThrowsForAnUnknownKey()
		{
			Assert.False(Loc.HasStr("strNoSuchKey"));
			Assert.Throws<ApplicationException>(() => Loc.Str("strNoSuchKey"));
		}

		[Fact]
		public void ProcessControlTextReplacesKeysInAControlTree()
		{
			using (var form = new Form())
			{
				var panel = new Panel();
				var label = new Label { Text = "{strAddConnTitle}:" };
				var combo = new ComboBox();
				combo.Items.Add("{strVal}");
				var spinner = new SpinnerWithUnits { UnitsLabel = "{strOnuUserPort:2}" };
				var tip = new ToolTip();
				tip.SetToolTip(label, "{strVal}");
				panel.Controls.AddRange(new Control[] { label, combo, spinner });
				form.Controls.Add(panel);

				// The tooltip is not a child control, so it is passed in for its texts to be
				// replaced along with the nested label, combo item and spinner label.
				Loc.ProcessControlText(form, true, tip);

				Assert.Equal("Add Connection:", label.Text);
				Assert.Equal("Value", combo.Items[0]);
				Assert.Equal("ONU User Port 2", spinner.UnitsLabel);
				Assert.Equal("Value", tip.GetToolTip(label));
			}
		}

		[Fact]
		public void MenuTextsAreLocalizedAndTheHoveredItemShowsInTheStatusBar()
		{
			var menu = new MenuStrip();
			var file = new ToolStripMenuItem("{strVal}");
			var exit = new ToolStripMenuItem("Exit");
			file.DropDownItems.Add(exit);
			menu.Items.Add(file);
			var status = new ToolStripStatusLabel("Ready");
			var provider = new StatusBarTextProvider { InstanceStatusBar = status };
			provider.SetStatusBarText(exit, "{strAddConnTitle}");

			Loc.ProcessToolStripText(menu, provider);
			Assert.Equal("Value", file.Text);
			Assert.Equal("Add Connection", provider.GetStatusBarText(exit));

			// Entering shows the provider's text for the item; leaving restores the earlier
			// "Ready".
			Raise(exit, "OnMouseEnter");
			Assert.Equal("Add Connection", status.Text);
			Raise(exit, "OnMouseLeave");
			Assert.Equal("Ready", status.Text);
		}

		[Fact]
		public void SpinnerWithUnitsKeepsItsValueWithinBoundsAndShowsTheTotal()
		{
			// The label shows Value times Multiplier to two decimals: 3 × 1.5 gives "4.50".
			var spinner = new SpinnerWithUnits { Maximum = 100, Multiplier = 1.5M, UnitsLabel = "= $total:2 ms" };
			int changes = 0;
			spinner.ValueChanged += delegate { changes++; };

			spinner.Value = 3;
			Assert.Equal(3, spinner.Value);
			Assert.Equal("= 4.50 ms", spinner.Controls.OfType<Label>().Single().Text);
			Assert.True(changes > 0);

			// 500 is above Maximum, so the value is held at 100.
			spinner.Value = 500;
			Assert.Equal(100, spinner.Value);
		}

		[Fact]
		public void SpinnerWithUnitsReadsTypedHexAboveInt32()
		{
			// 0xFFFFFFFF is above Int32.MaxValue, so the typed hex must be read into the decimal
			// value without an int conversion.
			var spinner = new SpinnerWithUnits { Hexadecimal = true, Maximum = 0xFFFFFFFF };
			var box = spinner.Controls.OfType<NumericUpDown>().Single();
			// Typed key by key: the first change after the control wrote its own text is not taken as a user edit.
			box.Text = "F";
			box.Text = "FFFFFFFF";
			Assert.Equal(0xFFFFFFFF, spinner.Value);
		}

		[Fact]
		public void EnumBitmapSelectorKeepsTheValueAndClearsUnmetDependencies()
		{
			var selector = new EnumBitmapSelector { EnumType = typeof(Modes) };
			// C depends on A; every other flag returns null, meaning no dependency.
			selector.DependencyGetter = v => (Modes)v == Modes.C ? new object[] { Modes.A } : null;
			selector.Populate();

			selector.Value = Modes.A | Modes.C;
			Assert.Equal(Modes.A | Modes.C, selector.Value);

			// A is not set, so C's dependency is unmet and C is cleared, leaving only B.
			selector.Value = Modes.B | Modes.C;
			Assert.Equal(Modes.B, selector.Value);
		}

		[Fact]
		public void ByteStringBoxTakesHexDigitsAndBeepsAtOtherKeys()
		{
			var box = new TypedByteStringBox();
			box.Value = new byte[] { 1, 0xAB };
			Assert.Equal("01 AB", box.Text);

			// With the caret at the end, a typed digit starts a new byte.
			box.SelectionStart = box.Text.Length;
			box.Type('z');
			Assert.Equal("01 AB", box.Text);
			// A single hex digit fills the high nibble, so 'f' appends 0xF0.
			box.Type('f');
			Assert.Equal(new byte[] { 1, 0xAB, 0xF0 }, box.Value);
		}

		[Fact]
		public void GridListViewDrawsEveryCellOfARowWithFewerSubitemsThanColumns()
		{
			using (var list = new DrawnGridListView())
			using (var bmp = new Bitmap(100, 20))
			using (var g = Graphics.FromImage(bmp))
			{
				list.Columns.Add("A", 50);
				list.Columns.Add("B", 50);
				list.Items.Add("x");	// nothing for column B
				// The reflected WM_DRAWITEM of row 0, drawing into the bitmap.
				Type drawType = typeof(GridListView).GetNestedType("DRAWITEMSTRUCT", BindingFlags.NonPublic);
				object rect = Activator.CreateInstance(typeof(GridListView).GetNestedType("RECT", BindingFlags.NonPublic));
				rect.GetType().GetField("right").SetValue(rect, 100);
				rect.GetType().GetField("bottom").SetValue(rect, 20);
				object draw = Activator.CreateInstance(drawType);
				drawType.GetField("rcItem").SetValue(draw, rect);
				drawType.GetField("hdc").SetValue(draw, g.GetHdc());
				// The message carries a pointer to the struct, so it is copied to unmanaged memory
				// and freed once Send returns.
				IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(drawType));
				Marshal.StructureToPtr(draw, p, false);
				list.Send(Message.Create(IntPtr.Zero, 0x202B, IntPtr.Zero, p));
				Marshal.FreeHGlobal(p);
				g.ReleaseHdc();
				// The empty cell of column B takes the colour outside the table.
				Assert.Equal(Color.LightGray.ToArgb(), bmp.GetPixel(75, 10).ToArgb());
			}
		}
	}
}
