/*
 * Extender provider that adds a StatusBarMessage property to MenuItems and, when such an item is
 * selected, shows its message in either a status bar control or a status bar panel. Messages are
 * stored per component in _dict, and the Select handler is attached when a message is first set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Utilities
{
	[ProvideProperty("StatusBarMessage", typeof(Component))]
	public class StatusBarMessage : Component, IExtenderProvider  
	{
		Hashtable _dict = new Hashtable();

		Control _statusBar = null;
		StatusBarPanel _statusBarPanel = null;


		public void SetStatusBarMessage(Component pComponent, string pMessage) 
		{
			if (!_dict.Contains(pComponent)) 
			{
				_dict.Add(pComponent,pMessage );
				MenuItem mi = pComponent as MenuItem;
				if (mi != null)
				{
					// The handler is hooked only on the first set for a component; later sets just
					// replace the text.
					mi.Select += new EventHandler(Handle_MenuSelect);
				}
			}
			else 
			{
				_dict[pComponent] = pMessage;
			}
		}

		public string GetStatusBarMessage(Component pComponent) 
		{
			if (_dict.Contains(pComponent)) 
			{
				return (string)_dict[pComponent];
			}
			else return null;
		}

		public bool CanExtend(object pComponent)
		{
			return pComponent is MenuItem;
		}

		public Control StatusBar
		{
			get { return _statusBar; }
			set 
			{
				// Setting a non-null StatusBar clears StatusBarPanel, so only one target is used
				// at a time; assigning null clears only this target.
				if (value != null)
				{
					_statusBarPanel = null;
				}
				_statusBar = value;
			}
		}

		public StatusBarPanel StatusBarPanel
		{
			get { return _statusBarPanel; }
			set 
			{
				if (value != null)
				{
					_statusBar = null;
				}
				_statusBarPanel = value;
			}
		}

		private void Handle_MenuSelect(object pControl, EventArgs e) 
		{
			// When neither target is set, selecting the item has no effect.
			if (StatusBar == null)
			{
				if (StatusBarPanel == null) return;
				if (_dict.Contains(pControl))
				{
					StatusBarPanel.Text = (string)_dict[pControl];
				}

			}
			else 
			{
				if (_dict.Contains(pControl)) 
				{
					StatusBar.Text = (string)_dict[pControl];
				}
			}
		}

	}
}
