/*
 * Holds the application's preferences as public fields and stores them in a settings.ini beside
 * the executable. Init creates two instances: Default keeps the field initializer values, and
 * Current is overwritten from the file by Load. Save and Load use reflection: GetIni writes each
 * public, writable instance field under the section named by the most recent Category attribute,
 * and LoadIni matches keys back to fields by name, converting text with ToString and FromString.
 * Authentication data, window info, generic parameters and the product ID mapping each get their
 * own section. Upgrade times per chip are packed into one string that GetUpgradeTime and
 * SetUpgradeTime parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IniFormat;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using PcHostGui.Localization;
using PcHostGui.Templates;

namespace PcHostGui
{
    /// <summary>
    /// Class encapsulating all settings and preferences for the application.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Resolved once from the executable's startup folder, so the file location does not depend
        /// on the current working directory.
        /// </summary>
        public static readonly string FILENAME = Path.Combine(Application.StartupPath, "settings.ini");
        private const string CATEGORY_NAME = "Settings";
        /// <summary>
        /// Key written under CATEGORY_NAME by GetIni; LoadIni refuses a file whose value for it
        /// differs from INI_VERSION.
        /// </summary>
        private const string INI_VERSION_NAME = "INI Version";
        private const string AUTH_CATEGORY = "Authentication Data";
        private const string WINDOW_INFO_CATEGORY = "Window Info";
        private const string PRODUCT_ID_MAPPING_CATEGORY = "Product ID Mapping";
        private const string GENERIC_PARAMS_CATEGORY = "Generic Parameters";
        /// <summary>
        /// Changing this makes every existing settings.ini that carries a version entry fail to
        /// load with an ApplicationException.
        /// </summary>
        private const int INI_VERSION = 1;

        /// <summary>
        /// Parameter categories are saved into the INI file under the appropriate headers, allowing
        /// you to keep your settings organized.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
        class CategoryAttribute : Attribute
        {
            /// <summary>
            /// Read by GetIni to switch the output section; fields without the attribute stay in
            /// the last section named before them.
            /// </summary>
            private string _cat;

            /// <summary>
            /// The category name.
            /// </summary>
            public string Category { get { return _cat; } }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="pCategory">The category name.</param>
            public CategoryAttribute(string pCategory) { _cat = pCategory; }
        }

        /// <summary>
        /// Both stay null until Init runs, so Default and Current must not be read before then.
        /// </summary>
        private static Settings _default = null;
        private static Settings _current = null;

        /// <summary>
        /// The default settings configuration for this app.
        /// </summary>
        public static Settings Default { get { return _default; } }

        /// <summary>
        /// The current settings configuration for this app.
        /// </summary>
        public static Settings Current { get { return _current; } }

        /// <summary>
        /// Authentication data used by the app.
        /// </summary>
        public AuthDb AuthDb
        {
            get { return _authDb; }
            set { _authDb = value; }
        }
        /// <summary>
        /// Cleared by LoadIni and then refilled from its own INI section, so entries missing from
        /// the file do not survive a load.
        /// </summary>
        private AuthDb _authDb = new AuthDb();

        /// <summary>
        /// Infomation about GUI windows.
        /// </summary>
        public WindowInfoDb WindowInfoDb
        {
            get { return _windowInfoDb; }
            set { _windowInfoDb = value; }
        }

        private WindowInfoDb _windowInfoDb = new WindowInfoDb();

        /// <summary>
        /// Free-form name/value pairs kept in the Generic Parameters section, separate from the
        /// reflected fields.
        /// </summary>
        private Dictionary<string, string> _genericParams = new Dictionary<string, string>();

        /// <summary>
        /// Gets a generic string-based program parameter.
        /// </summary>
        /// <param name="name">The name of the parameter to get.</param>
        /// <returns>The parameter value, or null if it doesn't exist.</returns>
        public string GetGenericParameter(string name)
        {
            // A missing name gives null rather than an exception; a null name still throws,
            // because Dictionary keys cannot be null.
            if (_genericParams.ContainsKey(name))
                return _genericParams[name];
            else
                return null;
        }

        /// <summary>
        /// Sets a generic string-based program parameter.
        /// </summary>
        /// <param name="name">The name of the parameter to set.</param>
        /// <param name="val">The value of the parameter to set, or null to
        /// remove this parameter.</param>
        public void SetGenericParameter(string name, string val)
        {
            // A null value deletes the entry, so the next Save omits it instead of writing an
            // empty value.
            if (val == null)
            {
                if (_genericParams.ContainsKey(name))
                    _genericParams.Remove(name);
            }
            else
            {
                _genericParams[name] = val;
            }
        }

        /// <summary>
        /// Fallback used when UpgradeTimes has no parsable entry for the requested chip.
        /// </summary>
        private const int DEFAULT_UPGRADE_TIME = 21454;
        
        /// <summary>
        /// Gets the appropriate upgrade time for a chip.
        /// </summary>
        /// <param name="pChipId">The chip ID of the processor whose upgrade
        /// time to retrieve.</param>
        /// <returns>The upgrade time in seconds, or if none is
        /// specified the default value (21,454).</returns>
        public int GetUpgradeTime(ushort pChipId)
        {
            // UpgradeTimes is a semicolon list of hexChipId:time pairs. Example: for chip 0x3701
            // the default string yields the piece 0x3701:20973; the prefix is stripped, 3701
            // parses as hex 0x3701, and 20973 is returned. The first matching entry wins.
            string[] kvps = UpgradeTimes.Split(';');
            foreach (string kvp in kvps)
            {
                // An entry without a colon, with a bad or oversized hex key, or with a non-integer
                // time throws here and is skipped, so one malformed entry does not hide the
                // others.
                try
                {
                    string[] kvpParts = kvp.Split(':');
                    string keyStr = kvpParts[0];
                    if (keyStr.StartsWith("0x"))
                        keyStr = keyStr.Substring(2);
                    ushort key = ushort.Parse(keyStr, System.Globalization.NumberStyles.HexNumber);
                    if (key == pChipId)
                        return int.Parse(kvpParts[1]);
                }
                catch (Exception) { /* Ignore bad entries */ }
            }
            return DEFAULT_UPGRADE_TIME;
        }

        /// <summary>
        /// Sets the upgrade time for a chip.</summary>
        /// <param name="pChipId">The chip ID.</param>
        /// <param name="pValue">The upgrade time.</param>
        /// <remarks>Parameter added in v1.3.</remarks>        
        public void SetUpgradeTime(ushort pChipId, int pValue)
        {
            // Rebuilds the whole list so the new value replaces any existing entry for the chip
            // rather than being appended; if the string holds a key twice, the later entry
            // overwrites the earlier one here.
            Dictionary<ushort, int> dct = new Dictionary<ushort, int>();
            foreach (string kvp in UpgradeTimes.Split(';'))
            {
                // Malformed entries fail here and are dropped from the rewritten string.
                try
                {
                    string[] kvpParts = kvp.Split(':');
                    string keyStr = kvpParts[0];
                    if (keyStr.StartsWith("0x"))
                        keyStr = keyStr.Substring(2);
                    ushort key = ushort.Parse(keyStr, System.Globalization.NumberStyles.HexNumber);
                    int val = int.Parse(kvpParts[1]);
                    dct[key] = val;
                }
                catch (Exception) { /* Ignore bad entries */ }
            }

            // Adds the chip's entry or overwrites the value already parsed for it.
            dct[pChipId] = pValue;

            // Keys are rewritten as upper-case four-digit hex, so 0x21c2:41597 comes back as
            // 0x21C2:41597; entry order follows the dictionary's enumeration.
            string[] str = new string[dct.Count];
            int i = 0;
            foreach (ushort key in dct.Keys)
                str[i++] = String.Format("0x{0:X4}:{1}", key, dct[key]);
            // Only the string field changes here; Save must still be called to write it to the
            // file.
            UpgradeTimes = string.Join(";", str);
        }

        /// <summary>
        /// The category carries forward: the fields that follow are written under Management Prefs
        /// until the next field with its own Category attribute, in the order reflection returns
        /// them.
        /// </summary>
        [Category("Management Prefs")]
        public bool AuditAlarms = false;
        public int AuditAlarmsPeriod = 3000;

        public bool AuthenticateLinks = false;

        public bool EnableSlasOnDiscovery = false;
        public bool EnableOltAfterBoot = false;
        public bool EnableVlanStuffingOnOltEnable = false;

        public bool SetKeyExchangeTimerOnDiscovery = false;
        public int KeyExchangeTimer = 0;

        [Category("Fault Tolerance")]
        public int NumRetries = 0;

        [Category("Console")]
        public int BufferCapacity = 0;
        public bool LogAlarmAudits = false;
        public bool LogStatsGathering = false;
        public bool LogGpioChangeAlerts = false;
        /// <summary>
        /// Round-trips through ToString and FromString as a bracketed comma list such as [5,7],
        /// each element parsed with ushort.Parse.
        /// </summary>
        public List<ushort> SupressedMessageIds = new List<ushort>();
        public bool ShowTimestamps = true;
        public bool LogAutoAlarms = true;
        public bool LogOamDebugMessages = false;

        /// <summary>
        /// List of OLT connection setups saved by the UI.
        /// </summary>
        [Category("Connections")]
        public List<NamedConnectionInfo> Connections = new List<NamedConnectionInfo>(
                    new NamedConnectionInfo[] { new NamedConnectionInfo() });

        [Category("UI Config")]
        public bool RememberSelectedTabs = true;
        public bool RememberWindowPositions = false;
        public bool RememberWindowSizes = false;
        public bool ShowOnuSpeeds = false;
        public bool EnumerateDevices = false;
        public bool ShowLegacyFeatures = false;

        [Category("Heartbeat")]
        public bool SendHeartbeat = false;
        public bool SuppressHeartbeatConsole = true;
        public bool SuppressHeartbeatRecording = true;

        [Category("Saved Parameters")]
        public int SavedWindowWidth = -1;
        public int SavedWindowHeight = -1;
        public bool SavedWindowMaximized = false;

        public int SavedLeftSplitterPos = -1;
        public int SavedBottomSplitterPos = -1;

        public string LastFirmwareFileSelected = "";
        /// <summary>
        /// Parsed by GetUpgradeTime and rewritten by SetUpgradeTime; stored in the INI as a single
        /// value.
        /// </summary>
        public string UpgradeTimes = "0x3721:41597;0x21c2:41597;0x3723:41597;0x3701:20973;0x3711:21454;0x3713:21454;0x4D13:21454;0x3714:21454;0x4D14:21454";

        [Category("Debug")]
        public int OltResponseTimeout = 1500;
        public bool ForceTelbezoOlt = false;
        public bool ForceTelbezoOnu = false;
        public bool ForceKtOnu = false;
        public bool ForceDasanOnu = false;
        public bool ForcePmcOnu = false;

        /// <summary>
        /// Developer-only features (e.g. the firmware upgrade options); off in this build.
        /// </summary>
        public static bool IxnedexDeveloperFeaturesEnabled = false;

        /// <summary>Connections whose Enabled flag is set, in list order.</summary>
        public List<NamedConnectionInfo> GetAllEnabledConnections()
        {
            // FindAll returns a new list, so adding to or removing from the result leaves
            // Connections unchanged.
            return Connections.FindAll(c => c.Enabled);
        }

        public bool GetIsConnectionEnabled(NamedConnectionInfo pConnection)
        {
            return pConnection.Enabled;
        }

        public void SetIsConnectionEnabled(NamedConnectionInfo pConnection, bool pEnabled)
        {
            pConnection.Enabled = pEnabled;
        }

        public void ToggleIsConnectionEnabled(NamedConnectionInfo pConnection)
        {
            pConnection.Enabled = !pConnection.Enabled;
        }

        public void AddConnection(NamedConnectionInfo pConnection)
        {
            Connections.Add(pConnection);
        }

        public void RemoveConnection(NamedConnectionInfo pConnection)
        {
            // Removes the first entry equal to pConnection by the type's Equals; nothing happens
            // if no entry matches.
            Connections.Remove(pConnection);
        }

        // This forces people to use the init method
        private Settings()
        {
        }

        /// <summary>
        /// Must run before Default or Current is used; it throws if the file's version entry does
        /// not match.
        /// </summary>
        public static void Init()
        {
            // _default is never loaded, so it keeps the field initializer values.
            _default = new Settings();
            _current = new Settings();
            _current.Load();
        }

        /// <summary>
        /// Saves the settings to an INI file.
        /// </summary>
        public void Save()
        {
            // Builds a fresh IniFile from the in-memory values rather than editing the one that
            // was loaded.
            GetIni().Save();
        }

        /// <summary>
        /// Loads the settings from an INI file.
        /// </summary>
        public void Load()
        {
            IniFile file = new IniFile(FILENAME);
            file.Load();
            LoadIni(file);
        }
        
        private IniFile GetIni()
        {
            IniFile ini = new IniFile(FILENAME);

            // Version stamp that LoadIni checks on the next load.
            ini[CATEGORY_NAME, INI_VERSION_NAME] = INI_VERSION.ToString();

            // Fields that appear before the first Category attribute go into the plain Settings
            // section.
            string curCategory = CATEGORY_NAME;
            FieldInfo[] fieldsArray = GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo field in fieldsArray)
            {
                // Skips readonly fields; the static flag declared above is not an instance field,
                // so GetFields never returns it and it is never saved.
                if (field.IsInitOnly || field.IsLiteral)
                    continue;
                object[] attribs = field.GetCustomAttributes(typeof(CategoryAttribute), false);
                if (attribs.Length > 0)
                    curCategory = ((CategoryAttribute)attribs[0]).Category;
                // A null field value would throw inside ToString, so string and list fields must
                // stay non-null when saving.
                ini[curCategory, field.Name] = ToString(field.GetValue(this));
            }

            AuthDb.SaveToIni(ini, AUTH_CATEGORY);
            WindowInfoDb.SaveToIni(ini, WINDOW_INFO_CATEGORY);
            foreach (KeyValuePair<string, string> paramValuePair in _genericParams)
            {
                ini[GENERIC_PARAMS_CATEGORY, paramValuePair.Key] = paramValuePair.Value;
            }
            // The product ID mapping is a shared singleton, so every Settings instance writes and
            // loads the same mapping.
            ProductIdMapping.Instance.SaveToIni(ini, PRODUCT_ID_MAPPING_CATEGORY);

            return ini;
        }

        private void LoadIni(IniFile pIni)
        {
            // Validate file version.
            string fileVersionStr = pIni[CATEGORY_NAME, INI_VERSION_NAME];
            // A missing version key is accepted, so files without one still load; any other value
            // aborts before any state is changed.
            if (fileVersionStr != null && fileVersionStr != INI_VERSION.ToString())
                throw new ApplicationException("INI file version (" + fileVersionStr +
                    ") did not match expected version (" + INI_VERSION + ")!");

            // Vars should be cleared before read to catch deleted vars.
            AuthDb.Clear();
            WindowInfoDb.Clear();

            AuthDb.LoadFromIni(pIni, AUTH_CATEGORY);
            WindowInfoDb.LoadFromIni(pIni, WINDOW_INFO_CATEGORY);
            ProductIdMapping.Instance.LoadFromIni(pIni, PRODUCT_ID_MAPPING_CATEGORY);

            // Replaced wholesale, so parameters absent from the file disappear from memory.
            _genericParams.Clear();
            string[,] keysAndValues = pIni.GetAllValues(GENERIC_PARAMS_CATEGORY);
            for (int i = 0; i < keysAndValues.GetLength(0); ++i)
            {
                _genericParams[keysAndValues[i, 0]] = keysAndValues[i, 1];
            }

            // Walks every key of every section as category, name and value triples; fields are
            // matched by name alone, so apart from the two skipped sections, the section a key
            // sits in does not matter.
            keysAndValues = pIni.GetAllValues();
            for (int i = 0; i < keysAndValues.GetLength(0); ++i)
            {
                string category = keysAndValues[i, 0];
                string name = keysAndValues[i, 1];
                string value = keysAndValues[i, 2];
                if (category == AUTH_CATEGORY || category == WINDOW_INFO_CATEGORY)
                    continue;
                // Keys that match no public instance field, such as the version key, give null and
                // are ignored.
                FieldInfo field = GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null && !field.IsLiteral && !field.IsInitOnly)
                {
                    object val = FromString(value, field.FieldType);
                    // FromString gives null for types it cannot parse and for malformed lists,
                    // leaving the field at its current value; errors thrown by a Parse method
                    // propagate instead.
                    if (val != null)
                        field.SetValue(this, val);
                }
            }
        }

        /// <summary>Converts an object to its string representation.</summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        /// <remarks>Revision 1.3</remarks>
        public static string ToString(object obj)
        {
            // Lists are written as [a,b,c]: the buffer length is 1 right after the opening
            // bracket, so no comma precedes the first element. Example: a List<ushort> holding 5
            // and 7 gives [5,7].
            System.Collections.IList list = obj as System.Collections.IList;
            if (list != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("[");
                foreach (object o in list)
                {
                    if (sb.Length > 1)
                        sb.Append(",");
                    sb.Append(o.ToString());
                }
                sb.Append("]");
                return sb.ToString();
            }
            return obj.ToString();
        }

        /// <summary>
        /// Inverse of ToString, chosen by the target type: strings are returned as they are,
        /// List&lt;T&gt; is parsed element by element, enums by name, and any other type through a
        /// public static Parse(string) such as int.Parse or bool.Parse.
        /// </summary>
        public static object FromString(string str, Type type)
        {
            if (type == typeof(string))
            {
                return str;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                // Text not wrapped in brackets yields null, so LoadIni keeps the field's existing
                // list.
                if (!str.StartsWith("[") || !str.EndsWith("]"))
                    return null;
                string strContents = str.Substring(1, str.Length - 2);
                // An empty body [] gives an empty list rather than one empty element; splitting on
                // every comma means element text cannot itself contain a comma.
                string[] elements = strContents == "" ? new string[] { } : strContents.Split(',');
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                for (int j = 0; j < elements.Length; ++j)
                {
                    list.Add(FromString(elements[j], elementType));
                }
                return list;
            }

            // Enum.Parse throws an ArgumentException for text that is neither a defined name nor a
            // number.
            if (type.IsEnum)
                return Enum.Parse(type, str);

            // Looks for a public static Parse that takes exactly one string; any exception it
            // throws reaches the caller wrapped in a TargetInvocationException.
            MethodInfo method = type.GetMethod("Parse",
                BindingFlags.Public | BindingFlags.Static, null,
                new Type[1] { typeof(String) }, null);
            if (method != null)
                return method.Invoke(null, new object[1] { str });
        
            // Types without such a Parse method give null, which LoadIni treats as leaving the
            // field unchanged.
            return null;
        }
    }
}
