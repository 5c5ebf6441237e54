/*
 * Wraps an owner-drawn, variable-height ListBox whose items are Row objects, each pairing an entry
 * with its own expanded flag. The ListBox asks MeasureRow for a row's height when the row is
 * added, and DrawRow paints it. Expanding or collapsing a row swaps in a new Row so that the
 * height is measured again. Mouse events keep hoverIndex current and repaint the list when it
 * changes. The context menu is rebuilt every time it opens, and Entries and SelectedEntries return
 * snapshot lists rather than live views.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Utilities.CollapsableLog
{
	/// <summary>One entry of a CollapsableLog: a header line and body lines shown when expanded, with its colours.</summary>
	public interface ICollapsableLogEntry
	{
		string Header { get; }
		IList<string> Body { get; }
		Color? ForeColor { get; }
		Color? BackColor { get; }
		Color? HoverForeColor { get; }
		Color? HoverBackColor { get; }
		Color? HoverBorderColor { get; }
		Color? SelectedForeColor { get; }
		Color? SelectedBackColor { get; }
		Color? SelectedBorderColor { get; }
	}

	/// <summary>
	/// A log of entries that show their header and expand to their body on a double-click or Enter.
	/// Keeps at most BufferCapacity entries (0 = no limit), dropping the oldest.
	/// </summary>
	public class CollapsableLog : UserControl
	{
		class Row
		{
			public ICollapsableLogEntry Entry;
			public bool Expanded;
		}

		readonly ListBox list = new ListBox();
		readonly ContextMenuStrip menu = new ContextMenuStrip();
		/// <summary>
		/// -1 means no row is under the mouse. IndexFromPoint also gives -1 off the items, so
		/// moving into empty space clears the hover too.
		/// </summary>
		int hoverIndex = -1;

		public Font HeaderFont { get; set; }
		public Font BodyFont { get; set; }
		/// <summary>
		/// Pixel height of the header line. AddEntry also uses it to estimate how many rows fit in
		/// the view.
		/// </summary>
		public int ItemHeight { get; set; }
		/// <summary>
		/// Zero or a negative value means no trimming, because AddEntry trims only while the
		/// capacity is above 0.
		/// </summary>
		public int BufferCapacity { get; set; }
		public Color SelectedBackColor { get; set; }
		public Color SelectedBorderColor { get; set; }
		/// <summary>Asked for extra context-menu entries each time the menu opens.</summary>
		public Func<List<ToolStripMenuItem>> ExtraMenuItemGetter { get; set; }

		public CollapsableLog()
		{
			// HeaderFont takes the control's font once, at construction, and does not follow later
			// changes to Font.
			HeaderFont = Font;
			BodyFont = new Font(FontFamily.GenericMonospace, 8F);
			ItemHeight = 16;
			SelectedBackColor = Color.FromArgb(228, 228, 228);
			SelectedBorderColor = Color.SlateGray;
			list.Dock = DockStyle.Fill;
			list.IntegralHeight = false;
			// OwnerDrawVariable makes the list raise MeasureItem per item, which is what lets
			// expanded rows be taller.
			list.DrawMode = DrawMode.OwnerDrawVariable;
			list.SelectionMode = SelectionMode.MultiExtended;
			list.MeasureItem += (s, e) => e.ItemHeight = MeasureRow((Row)list.Items[e.Index]);
			list.DrawItem += DrawRow;
			list.DoubleClick += (s, e) => ToggleSelected();
			list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ToggleSelected(); };
			// Repaints only when the hovered index actually changes, not on every mouse move.
			list.MouseMove += (s, e) => { int i = list.IndexFromPoint(e.Location); if (i != hoverIndex) { hoverIndex = i; list.Invalidate(); } };
			list.MouseLeave += (s, e) => { hoverIndex = -1; list.Invalidate(); };
			menu.Opening += (s, e) => BuildMenu();
			list.ContextMenuStrip = menu;
			Controls.Add(list);
		}

		public IEnumerable<ICollapsableLogEntry> SelectedEntries
		{
			// ToList makes a copy, so the result stays valid while rows are added or removed
			// later.
			get { return list.SelectedItems.Cast<Row>().Select(r => r.Entry).ToList(); }
		}

		public IEnumerable<ICollapsableLogEntry> Entries
		{
			get { return list.Items.Cast<Row>().Select(r => r.Entry).ToList(); }
		}

		public void BeginUpdate() { list.BeginUpdate(); }
		public void EndUpdate() { list.EndUpdate(); }

		public void AddEntry(ICollapsableLogEntry entry)
		{
			// Works out whether the view was showing the last row, counting every visible row as
			// ItemHeight high. For example, TopIndex 10 with a 160-pixel client and ItemHeight 16
			// gives 10 + 10 = 20, which counts as at the end while there are at most 21 rows.
			bool atEnd = list.Items.Count == 0 || list.TopIndex + list.ClientSize.Height / Math.Max(1, ItemHeight) >= list.Items.Count - 1;
			list.Items.Add(new Row { Entry = entry });
			// Drops rows from the front, the oldest first, until the count is within the capacity.
			while (BufferCapacity > 0 && list.Items.Count > BufferCapacity)
				list.Items.RemoveAt(0);
			// Scrolls to the new row only if the view was already at the end, so a user reading
			// older rows is not moved.
			if (atEnd)
				list.TopIndex = list.Items.Count - 1;
		}

		public void Clear() { list.Items.Clear(); }

		int MeasureRow(Row r)
		{
			// A collapsed row is ItemHeight high. An expanded row adds one line per body line plus
			// 2. For example, ItemHeight 16 with 3 body lines and a body font height of 11 gives
			// 16 + 3 * 12 + 2 = 54.
			return ItemHeight + (r.Expanded ? r.Entry.Body.Count * (BodyFont.Height + 1) + 2 : 0);
		}

		void ToggleSelected()
		{
			int i = list.SelectedIndex;
			if (i < 0)
				return;
			Row r = (Row)list.Items[i];
			r = new Row { Entry = r.Entry, Expanded = !r.Expanded };
			// A ListBox measures an item only when it is added (Mono keeps the height per item object), so a new row takes its place.
			list.BeginUpdate();
			list.Items.RemoveAt(i);
			list.Items.Insert(i, r);
			// The removal loses that row's selection, so the replacement row is selected again.
			list.SetSelected(i, true);
			list.EndUpdate();
		}

		void DrawRow(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			Row r = (Row)list.Items[e.Index];
			bool sel = (e.State & DrawItemState.Selected) != 0;
			bool hover = e.Index == hoverIndex;
			// A selected or hovered row uses the entry's colour for that state. If that colour is
			// null, a selected row falls back to the control's SelectedBackColor and any other row
			// to the list's BackColor. A hovered row without a hover colour therefore gets the
			// list colour, not the entry's BackColor.
			Color back = (sel ? r.Entry.SelectedBackColor : hover ? r.Entry.HoverBackColor : r.Entry.BackColor) ?? (sel ? SelectedBackColor : list.BackColor);
			Color fore = (sel ? r.Entry.SelectedForeColor : hover ? r.Entry.HoverForeColor : r.Entry.ForeColor) ?? list.ForeColor;
			// A border is drawn only on a selected row (the entry's border colour, else the
			// control's) or on a hovered row whose entry sets HoverBorderColor.
			Color? border = sel ? (r.Entry.SelectedBorderColor ?? SelectedBorderColor) : hover ? r.Entry.HoverBorderColor : null;
			using (var b = new SolidBrush(back))
				e.Graphics.FillRectangle(b, e.Bounds);
			if (border.HasValue)
				using (var p = new Pen(border.Value))
					e.Graphics.DrawRectangle(p, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
			using (var b = new SolidBrush(fore))
			{
				e.Graphics.DrawString((r.Expanded ? "- " : "+ ") + r.Entry.Header, HeaderFont, b, e.Bounds.X + 2, e.Bounds.Y + 1);
				if (r.Expanded)
				{
					// Body lines start below the header and step by BodyFont.Height + 1. This
					// matches the height MeasureRow reserved.
					int y = e.Bounds.Y + ItemHeight;
					foreach (string line in r.Entry.Body)
					{
						e.Graphics.DrawString(line, BodyFont, b, e.Bounds.X + 16, y);
						y += BodyFont.Height + 1;
					}
				}
			}
		}

		void BuildMenu()
		{
			// The menu is rebuilt on each opening, so the extra items can depend on the current
			// selection.
			menu.Items.Clear();
			var copy = new ToolStripMenuItem("Copy");
			copy.Click += (s, e) =>
			{
				// Each selected entry becomes its header followed by its body lines, and entries
				// are joined by newlines. With no selection the text is empty, and it is skipped
				// because Clipboard.SetText throws on an empty string.
				var text = string.Join(Environment.NewLine, SelectedEntries.Select(x => x.Header + Environment.NewLine + string.Join(Environment.NewLine, x.Body)));
				if (text.Length > 0)
					Clipboard.SetText(text);
			};
			var clear = new ToolStripMenuItem("Clear");
			clear.Click += (s, e) => Clear();
			menu.Items.Add(copy);
			menu.Items.Add(clear);
			// The extra items are added only while at least one row is selected.
			if (ExtraMenuItemGetter != null && list.SelectedItems.Count > 0)
			{
				menu.Items.Add(new ToolStripSeparator());
				foreach (var item in ExtraMenuItemGetter())
					menu.Items.Add(item);
			}
		}
	}
}
