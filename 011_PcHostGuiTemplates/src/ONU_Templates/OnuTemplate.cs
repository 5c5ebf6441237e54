using System;
using System.Collections.Generic;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.Link_Templates;
using VelvaLin;
using Utilities;
using PcHostGui.Localization;
using MacAddr = Utilities.MacAddress;

namespace PcHostGui.Templates.ONU_Templates
{
	public partial class OnuTemplate : PhysicalDeviceTemplate
	{
		public enum States
		{
			Offline,	// no communication with Onu
			Discovering,	// OLT is still trying to determine what we want Onu to be
			Discovered,	// OLT is done discovering, merely waiting for info/settings needed to put onu online.
			// States of the 009 StateManager that 011 lacks
			Partial,	// info read and ports made: the operational state
			Undiscovered,	// removed from its OLT
			// The same states under other names (008 trees/FormMain, SimpleDeviceSelector)
			Active = Partial,
			Running = Partial,
			Available = Partial,
			Registered = Partial,
			Unknown = Offline,
			NotImpaired = Offline,
			Missing = Discovered,
			Impaired = Discovered,

		}

		/// <summary>
		/// A new ONU starts as Discovering, not Offline.
		/// </summary>
		private States _state = States.Discovering;
		public States State
		{
			get { return _state; }
			set { _state = value; }
		}

		TemplateList _links = new TemplateList();
		public TemplateList Links { get { return _links; } }

        List<OnuPortTemplate> _ports = new List<OnuPortTemplate>();
        public List<OnuPortTemplate> Ports { get { return _ports; } }

		public override FirstClassDeviceTemplate FirstClassDevice
		{
			get { return this; }
		}

		public override OltTemplate Olt { get { return (OltTemplate)Parent; } }

		/// <summary>
		/// Null until SetMac is called. GetLabelString and FindLink must cope with that.
		/// </summary>
		MacAddr _mac = null;
		public override MacAddr Mac { get { return _mac; } }
		public void SetMac(MacAddr pMac) { _mac = pMac; }

		public override OperationModes GetOperationMode()
		{
			return Info.Info.GetOperationMode();
		}

		/// <summary>
		/// Children get the created templates in the order GetFields returns them.
		/// </summary>
		public OnuTemplate(OltTemplate pParent)
			: base("ONU", pParent)
		{
			// every public readonly instance field whose type carries an OnuSettingsAttribute
			// and has a constructor taking only an OnuTemplate is created here
			// and added to this Onu's list of children
			System.Reflection.FieldInfo[] arrInfos = GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			foreach (System.Reflection.FieldInfo curInfo in arrInfos)
			{
				// Only readonly fields are filled, so a field that is not readonly is skipped even
				// when its type has the attribute.
				if (!curInfo.IsInitOnly)
					continue;
				// inherit=true means an attribute on a base class of the field type also counts.
				object[] arrAttrs = curInfo.FieldType.GetCustomAttributes(typeof(OnuSettingsAttribute), true);	// inherit=true
				if (arrAttrs.Length > 0)
				{
					// Only an exact single-parameter OnuTemplate constructor matches. Without one
					// the field is silently left null.
					System.Reflection.ConstructorInfo ctorInfo = curInfo.FieldType.GetConstructor(new Type[] { typeof(OnuTemplate) });

					if (ctorInfo != null)
                    {
                        curInfo.SetValue(this, ctorInfo.Invoke(new object[] { this }));
                        Children.Add((Template)curInfo.GetValue(this));
                    }
				}
			}
		}

		public LinkTemplate FindLink(MacAddress pMac)
		{
			foreach (LinkTemplate cur in Links)
				if (cur.Mac == pMac)
					return cur;
			return null;
		}

		/// <summary>
		/// The product code is shown as four hex digits after "TK". For example, 0x3713 gives
		/// "TK3713".
		/// </summary>
		public override string GetLabelString()
		{
			if (Mac == null)
				return Loc.Str("strOnuMacUnknown");
			return Loc.Str("strOnuMacKnown", "TK" + Info.Info.ProductCode.ToString("X4"), Mac.ToString().ToUpper());
		}

		public override ushort GetProductID() { return Info.Info.ProductCode; }

		public override TemplateConnection GetComm()
		{
			return Olt.GetComm();
		}

		public override bool GetIsConnected()
		{
			return Olt.GetIsConnected();
		}

        /// <summary>
        /// Needs Info to be filled in first, since the port count is read from it.
        /// </summary>
        public void CreatePortTemplates()
        {
            CreatePortTemplates((UInt16)Info.Info.NumPorts);
        }

        /// <summary>
        /// Ports are numbered from 0 to pNumPorts - 1. With 0 ports none are created, but
        /// PortsCreated is still raised.
        /// </summary>
        public void CreatePortTemplates(UInt16 pNumPorts)
        {
            foreach (OnuPortTemplate oldPort in _ports)
                Children.Remove(oldPort);
            _ports.Clear();
            for (UInt16 i = 0; i < pNumPorts; i++)
            {
                OnuPortTemplate port = new OnuPortTemplate(this, i);
                _ports.Add(port);
                Children.Add(port);
            }
            // Raised only after every port is in both _ports and Children, so handlers see the
            // full set.
            OnPortsCreated();
        }

        #region OnuSettingsTemplate retrieval methods

        public IEnumerable<OnuSettingsTemplate> GetAllSettings()
        {
            List<OnuSettingsTemplate> list = new List<OnuSettingsTemplate>();
            foreach (Template child in Children)
                if (child is OnuSettingsTemplate)
                    list.Add((OnuSettingsTemplate)child);
            return list;
        }

        /// <summary>
        /// This method will return the first OnuSettingsTemplate
        /// that matches the desired type.
        /// Not quite as fast as a dynamically added delegate, but works all the time.
        /// </summary>
        /// <typeparam name="T">OnuSettingsTemplate type to match</typeparam>
        public T GetSetting<T>() where T : OnuSettingsTemplate
        {
            // Returns null when no child of exactly type T exists.
            return (T)GetSetting(typeof(T));
        }

        /// <summary>
        /// Gets the first matching setting type from a list of all children.
        /// </summary>
        /// <param name="settingType">Type of setting to retrieve</param>
        /// <returns>OnuSetting matching type, or null if not found</returns>
        public OnuSettingsTemplate GetSetting(Type settingType)
        {
            // Matches the exact runtime type only. A subclass of settingType is not returned.
            foreach (Template settingObj in Children)
                if (settingObj != null && settingObj.GetType() == settingType)
                    return (OnuSettingsTemplate)settingObj;
            return null;
        }

        #endregion

        event EventHandler _portsCreated;
        public event EventHandler PortsCreated
        {
            add { _portsCreated += value; }
            remove { _portsCreated -= value; }
        }

        void OnPortsCreated()
        {
            if (_portsCreated != null)
                _portsCreated(this, EventArgs.Empty);
        }
	}
}
