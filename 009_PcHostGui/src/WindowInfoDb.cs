/*
 * Remembers window geometry, splitter position and tab list per device, and saves them to or loads
 * them from one INI section. HashUp reduces each device to a type-and-identity string that serves
 * both as the dictionary key and as the INI key name, so an entry is found again when the same
 * device reappears in a later run. Each Entry serializes to and from a six-field,
 * semicolon-separated line. Reading the indexer for an unknown device creates and stores a blank
 * entry, so reads can grow Count.
 */
using System;
using System.Collections.Generic;
using IniFormat;
using PcHostGui.Templates;

namespace PcHostGui
{
    public class WindowInfoDb : System.Collections.IEnumerable
    {
        /// <summary>
        /// A value of -1 in any numeric field means it was never set.
        /// </summary>
        public class Entry
        {
            private int _x = -1;
            private int _y = -1;
            private int _width = -1;
            private int _height = -1;
            private int _splitterPos = -1;
            private List<int> _tabs = new List<int>();

            #region Get/Set
            public int X
            {
                get { return _x; }
                set { _x = value; }
            }

            public int Y
            {
                get { return _y; }
                set { _y = value; }
            }

            public int Width
            {
                get { return _width; }
                set { _width = value; }
            }

            public int Height
            {
                get { return _height; }
                set { _height = value; }
            }

            public int SplitterPos
            {
                get { return _splitterPos; }
                set { _splitterPos = value; }
            }

            public List<int> Tabs
            {
                get { return _tabs; }
                set { _tabs = value; }
            }
            #endregion


            public Entry()
            {
            }


            /// <summary>
            /// Expects exactly six ';'-separated fields: five integers, then the tab list in the
            /// form Settings.FromString reads for List&lt;int&gt;. Any other field count gives
            /// null, and a non-integer field makes int.Parse throw.
            /// </summary>
            public static Entry Parse(string pString)
            {
                string[] array = pString.Split(';');
                if (array.Length == 6)
                {
                    Entry res = new Entry();
                    res.X = int.Parse(array[0]);
                    res.Y = int.Parse(array[1]);
                    res.Width = int.Parse(array[2]);
                    res.Height = int.Parse(array[3]);
                    res.SplitterPos = int.Parse(array[4]);
                    res.Tabs = (List<int>)Settings.FromString(array[5], typeof(List<int>));
                    return res;
                }
                return null;
            }


            /// <summary>
            /// Writes the fields in the same six-field order Parse reads, so the two round-trip.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0};{1};{2};{3};{4};{5}", X, Y, Width, Height, SplitterPos, Settings.ToString(Tabs));
            }
        }


        private Dictionary<string, Entry> _hash;

        /// <summary>
        /// The type-name prefix gives devices of different types with the same MAC distinct keys.
        /// </summary>
        private static string HashUp(FirstClassDeviceTemplate pDevice)
        {
            // Example: a type named Olt with MAC aa-bb gives "Olt_AA-BB". Domains and destinations have no MAC:
            // their label ("Domain 1030") stands in for it.
            return pDevice.GetType().Name + "_" + (pDevice.Mac != null ? pDevice.Mac.ToString() : pDevice.GetLabelString()).ToUpper();
        }


        public WindowInfoDb()
        {
            _hash = new Dictionary<string, Entry>();
        }


        #region C# Collection pattern support
        /// <summary>
        /// The getter returns null, not a new entry, for a key whose loaded value failed to parse,
        /// because that key is present.
        /// </summary>
        public Entry this[FirstClassDeviceTemplate pDevice]
        {
            get
            {
                string hash = HashUp(pDevice);
                if (!_hash.ContainsKey(hash))
                {
                    _hash[hash] = new Entry();
                }
                return _hash[hash];
            }
            set
            {
                _hash[HashUp(pDevice)] = value;
            }
        }
        

        public int Count
        {
            get { return _hash.Count; }
        }


        public System.Collections.ICollection Keys
        {
            get { return _hash.Keys; }
        }


        public System.Collections.ICollection Values
        {
            get { return _hash.Values; }
        }


        public void Clear()
        {
            _hash.Clear();
        }


        /// <summary>
        /// Throws if the device's key is already present, unlike the indexer setter, which
        /// overwrites.
        /// </summary>
        public void Add(FirstClassDeviceTemplate pDevice, Entry pEntry)
        {
            _hash.Add(HashUp(pDevice), pEntry);
        }


        /// <summary>
        /// Removing a device that has no entry does nothing.
        /// </summary>
        public void Remove(FirstClassDeviceTemplate pDevice)
        {
            _hash.Remove(HashUp(pDevice));
        }
        #endregion


        #region Settings handling
        /// <summary>
        /// Null entries are skipped, so keys whose values failed to parse on load are not written.
        /// </summary>
        public void SaveToIni(IniFile pIni, string pCategoryName)
        {
            foreach (string key in _hash.Keys)
            {
                if (_hash[key] != null)
                {
                    pIni[pCategoryName, key] =
                        _hash[key].ToString();
                }
            }
        }


        /// <summary>
        /// Adds to or overwrites what is already held rather than clearing first; a value Parse
        /// rejects is stored as null under its key.
        /// </summary>
        public void LoadFromIni(IniFile pIni, string pCategoryName)
        {
            string[,] array = pIni.GetAllValues(pCategoryName);
            for (int i = 0; i < array.GetLength(0); i++)
            {
                _hash[array[i, 0]] = Entry.Parse(array[i, 1]);
            }
        }
        #endregion


        #region IEnumerable Members

        /// <summary>
        /// Items are boxed KeyValuePair&lt;string, Entry&gt; values from the dictionary, not bare
        /// entries.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _hash.GetEnumerator();
        }

        #endregion
    }
}
