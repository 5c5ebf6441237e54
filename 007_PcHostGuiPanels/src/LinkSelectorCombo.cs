/*
 * Shows link MAC addresses in a drop-down list and lets callers read or set the selection as a
 * MacAddress. Repopulate rebuilds the items from the StateManager's OLT in three stages: first any
 * prepended option strings, then the links of each ONU (optionally filtered by ONU MAC), then the
 * unassociated links. Every link entry is the link prefix followed by the upper-case MAC. The list
 * is rebuilt whenever the manager, prefix, options or ONU filter change, and whenever the manager
 * raises LinkStateChanged. Each rebuild ends by raising LinksChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SharedControls;
using Utilities;
using PcHostGui;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels
{
	public class LinkSelectorCombo : ComboBox, ILocalizable
	{
		private StateManager _stateMan = null;
		private string[] _prependedOptions = null;
		private string _linkPrefix = "";
		/// <summary>
		/// When non-null, only links of ONUs whose MAC is in this array are listed, and
		/// unassociated links are left out.
		/// </summary>
		private MacAddress[] _limitToOnus = null;
		/// <summary>
		/// Called whenever the list contents get changed by the system.
		/// </summary>
		[Description("Called whenever the list contents get changed by the system.")]
		[Category("Behavior")]
		public event EventHandler LinksChanged;
		
		public LinkSelectorCombo()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StateManager StateManager
		{
			get{ return _stateMan; }
			set
			{
				// The handler is detached from the old manager before the swap and attached to the
				// new one after the rebuild, so a replaced manager no longer triggers rebuilds;
				// with null, the list holds only the prepended options.
				if(_stateMan != null)
					_stateMan.LinkStateChanged -= new LinkStateChangedHandler(StateMan_LinkStateChanged);
				_stateMan = value;
				Repopulate();
				if(_stateMan != null)
					_stateMan.LinkStateChanged += new LinkStateChangedHandler(StateMan_LinkStateChanged);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MacAddress SelectedMac
		{
			get
			{
				// Items are stored as prefixed strings, so the prefix is stripped before parsing;
				// text that fails to parse, such as a prepended option, is swallowed and gives
				// null.
				string mac = this.SelectedItem as string;
				if(mac != null)
				{
					if(mac.StartsWith(_linkPrefix)) mac = mac.Substring(_linkPrefix.Length);
					try
					{
						return MacAddress.Parse(mac);
					}
					catch(System.Exception)
					{
					}
				}
				return null;
			}
			set
			{
				// Scans the items in order and selects the first whose stripped text parses equal
				// to value; if none matches, the current selection is left as it was.
				for(int x=0; x<Items.Count; x++)
				{
					string mac = Items[x] as string;
					if(mac != null)
					{
						if(mac.StartsWith(_linkPrefix)) mac = mac.Substring(_linkPrefix.Length);
						try
						{
							if(MacAddress.Parse(mac) == value)
							{
								SelectedIndex = x;
								return;
							}
						}
						catch(System.Exception)
						{
						}
					}
				}
			}
		}

		[Category("Behavior")]
		[Description("Any strings provided here will be automatically prepended to the list of link MAC addresses.")]
		[DefaultValue(null)]
		public string[] PrependedOptions
		{
			get
			{
				return _prependedOptions;
			}
			set
			{
				_prependedOptions = value;
				Repopulate();
			}
		}

		[Category("Behavior")]
		[Description("This string is automatically prepended to each link MAC address (something such as \"link:\").")]
		[DefaultValue("")]
		public string LinkPrefix
		{
			get
			{
				return _linkPrefix;
			}
			set
			{
				_linkPrefix = value;
				Repopulate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public MacAddress[] LimitToOnus
		{
			get
			{
				return _limitToOnus;
			}
			set
			{
				_limitToOnus = value;
				Repopulate();
			}
		}

		private void Repopulate()
		{
			// When called off the control's thread, for example from a LinkStateChanged callback,
			// the rebuild is marshalled onto it before Items is touched.
			if(InvokeRequired)
			{
				Invoke(new MethodInvoker(Repopulate));
				return;
			}

			BeginUpdate();

			// The selected text is saved before clearing and reassigned at the end, so a choice
			// survives the rebuild when the same string is listed again.
			string oldVal = SelectedItem as string;
			Items.Clear();
			//add any prepended options to the list
			if(_prependedOptions != null && _prependedOptions.Length > 0)
					foreach(string prependedOption in _prependedOptions)
				Items.Add(prependedOption);
			//add all of the links from the ONUs to the list
			if(_stateMan != null)
			{
				foreach(OnuTemplate onu in _stateMan.Olt.Onus)
				{
					//if there is a limitation on what links to show, and the MAC address is not in the list, skip
					if(_limitToOnus != null && Array.IndexOf(_limitToOnus, onu.Mac) < 0)
						continue;

					// Entries take the form prefix + upper-case MAC, which is the form SelectedMac
					// strips back off before parsing.
					foreach(LinkTemplate link in onu.Links)
						Items.Add(_linkPrefix + link.Mac.ToString().ToUpper());
				}
				if(_limitToOnus == null)	//unassociated links are never "allowed" on an ONU
				{
					foreach(LinkTemplate link in _stateMan.Olt.UnassociatedLinks)
						Items.Add(_linkPrefix + link.Mac.ToString().ToUpper());
				}
			}
			SelectedItem = oldVal;
			EndUpdate();
			
			OnLinksChanged();
		}

		private void StateMan_LinkStateChanged(LinkTemplate pLink)
		{
			Repopulate();
		}

		protected override  void Dispose(bool pDisposing)
		{
			if(_stateMan != null)
				_stateMan.LinkStateChanged -= new LinkStateChangedHandler(StateMan_LinkStateChanged);
			
			base.Dispose (pDisposing);
		}

		private void OnLinksChanged()
		{
			if(LinksChanged != null)
				LinksChanged(this, EventArgs.Empty);
		}

		#region ILocalizable Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] LocalizableValues
		{
			get
			{
				// Returns the prepended options followed by the link prefix as the last element;
				// for example, two options give a three-element array.
				int prependedOptionsLength = (_prependedOptions == null) ? 0 : _prependedOptions.Length;
				string[] rslt = new string[prependedOptionsLength+1];
				if(_prependedOptions != null)
					for(int x=0; x<prependedOptionsLength; x++)
						rslt[x] = _prependedOptions[x];
				rslt[prependedOptionsLength] = _linkPrefix;
				
				return rslt;
			}
			set
			{
				int prependedOptionsLength = (_prependedOptions == null) ? 0 : _prependedOptions.Length;
				// Only an array one element longer than the current options is accepted. Its
				// leading strings overwrite the existing option array in place and its last entry
				// becomes the prefix; arrays of any other length are ignored.
				if(value.Length == prependedOptionsLength+1)
				{
					for(int x=0; x<prependedOptionsLength; x++)
						_prependedOptions[x] = value[x];
					_linkPrefix = value[prependedOptionsLength];
				}
			}
		}

		#endregion
	}
}
