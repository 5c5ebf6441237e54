using System;
using System.Collections.Generic;
using PcHostGui.Localization;
using Utilities;

namespace PcHostGui.Templates.Common_Templates
{
    /// <summary>
    /// This class represents the configuration data for the communication port used by the
    /// PC Host to communicate with the Custom Device.
    /// </summary>
    public abstract partial class PortTemplate : DeviceTemplate
    {
        /// <summary>
        /// Nice name of the port (with static parameters).
        /// </summary>
        public abstract string NiceName
        {
            get;
        }

        /// <summary>
        /// The device's port number.
        /// </summary>
        private ushort _portNum = 0;

        /// <summary>
        /// Creates a new Port Template object.
        /// </summary>
        /// <param name="pParent">The parent of this port (device).</param>
        /// <param name="pPortNum">The device's port number.</param>
        public PortTemplate(FirstClassDeviceTemplate pParent, ushort pPortNum) : base("Port " + pPortNum, pParent)
        {
            // The base name is built from the number, so port 3 is named "Port 3".
            this._portNum = pPortNum;
        }

        /// <summary>
        /// Gets the port's number.
        /// </summary>
        public ushort PortNum
        {
            get
            {
                return _portNum;
            }
        }

        /// <summary>
        /// Gets the first-class device associated with this port.
        /// </summary>
        public override FirstClassDeviceTemplate FirstClassDevice
        {
            get
            {
                // The constructor only accepts a FirstClassDeviceTemplate as parent, so this cast
                // holds while the parent is not replaced.
                return (FirstClassDeviceTemplate)base.Parent;
            }
        }

        /// <summary>
        /// Returns all of the port's configured settings.
        /// </summary>
        /// <returns>An enumeration of all settings of this port.</returns>
        public IEnumerable<PortSettingsTemplate> GetAllSettings()
        {
            // A new list is built on each call, so callers can iterate it while the port's
            // children change.
            List<PortSettingsTemplate> lSettings = new List<PortSettingsTemplate>();
            // Children that are not PortSettingsTemplate are skipped, so a port with no settings
            // yields an empty list, never null.
            foreach (Template lChild in this.Children)
            {
                if (lChild is PortSettingsTemplate)
                {
                    lSettings.Add((PortSettingsTemplate)lChild);
                }
            }
            return lSettings;
        }


        /// <summary>
        /// Returns a particular type of port setting object. It will return null if the item isn't found.
        /// </summary>
        /// <typeparam name="T">The type of the setting to look for.</typeparam>
        /// <returns>An item of type T, or null if it wasn't found.</returns>
        public T GetSetting<T>() where T : PortSettingsTemplate
        {
            // The cast cannot fail: the non-generic overload only returns an object whose type
            // equals typeof(T), or null.
            return (T)GetSetting(typeof(T));
        }

        /// <summary>
        /// Returns a particular type of port setting object. It will return null if the item isn't found.
        /// </summary>
        /// <param name="settingType">The type of the setting to look for.</param>
        /// <returns>An item of the given type, or null if it wasn't found.</returns>
        public PortSettingsTemplate GetSetting(Type settingType)
        {
            // Matching is by exact runtime type, so a subclass of settingType is not found;
            // GetSetting<T> therefore returns null for a T whose instances are all derived types.
            // The first match in Children order wins when several share the type.
            foreach (Template t in Children)
            {
                if (t != null && t.GetType() == settingType)
                    return (PortSettingsTemplate)t;
            }
            return null;
        }
    }
}
