using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// Shows a help text for each ToolStripItem (menu item, button) in the status bar while the
	/// mouse is over it, and puts the previous status text back when the mouse leaves.
	/// </summary>
	[ProvideProperty("StatusBarText", typeof(ToolStripItem))]
	public class StatusBarTextProvider : Component, IExtenderProvider
	{
		readonly Dictionary<ToolStripItem, string> _texts = new Dictionary<ToolStripItem, string>();
		string _savedText, _shownText;

		public StatusBarTextProvider() { }

		public StatusBarTextProvider(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>Where the text is shown: a ToolStripItem (e.g. a ToolStripStatusLabel) or a StatusStrip, whose item InstanceDisplayPanel is used.</summary>
		public Component InstanceStatusBar { get; set; }

		/// <summary>Index of the StatusStrip item that shows the text.</summary>
		public int InstanceDisplayPanel { get; set; }

		/// <summary>Whether an item without a status text shows its ToolTipText instead.</summary>
		public bool InstanceUseDefaultText { get; set; }

		public bool CanExtend(object extendee)
		{
			return extendee is ToolStripItem;
		}

		public string GetStatusBarText(ToolStripItem item)
		{
			string text;
			return _texts.TryGetValue(item, out text) ? text : null;
		}

		public void SetStatusBarText(ToolStripItem item, string text)
		{
			if (!_texts.ContainsKey(item))
			{
				item.MouseEnter += Item_MouseEnter;
				item.MouseLeave += Item_MouseLeave;
			}
			_texts[item] = text;
		}

		ToolStripItem Target
		{
			get
			{
				ToolStrip strip = InstanceStatusBar as ToolStrip;
				if (strip != null)
					return InstanceDisplayPanel < strip.Items.Count ? strip.Items[InstanceDisplayPanel] : null;
				return InstanceStatusBar as ToolStripItem;
			}
		}

		void Item_MouseEnter(object sender, EventArgs e)
		{
			ToolStripItem target = Target;
			ToolStripItem item = (ToolStripItem)sender;
			string text = GetStatusBarText(item);
			if (String.IsNullOrEmpty(text) && InstanceUseDefaultText)
				text = item.ToolTipText;
			if (target == null || String.IsNullOrEmpty(text))
				return;
			if (_savedText == null)
				_savedText = target.Text;
			target.Text = _shownText = text;
		}

		void Item_MouseLeave(object sender, EventArgs e)
		{
			ToolStripItem target = Target;
			// A text that a click put there meanwhile stays.
			if (target != null && _savedText != null && target.Text == _shownText)
				target.Text = _savedText;
			_savedText = null;
		}
	}
}
