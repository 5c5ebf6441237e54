/*
 * Holds one shared table that maps raw 16-bit product ids to replacement ids, stored in an INI
 * section as four-digit hex pairs. MappingNeeded decides whether a raw id already names a known
 * enum member, while SetMapping, GetMapping and LoadFromIni fill and query the table.
 */
using System;
using System.Collections.Generic;
using IniFormat;

namespace PcHostGui.Templates
{
    /// <summary>
    /// Swaps unfiltered product ids for tokyo product ids. Checks for compliance to naming convention.
    /// </summary>
    public class ProductIdMapping
    {
        /// <summary>
        /// Created on the first read of Instance, then reused for all later calls.
        /// </summary>
        private static ProductIdMapping _instance = null;
        private Dictionary<UInt16, UInt16> _map;

        public static ProductIdMapping Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ProductIdMapping();
                return _instance;
            }
        }

        private ProductIdMapping()
        {
            _map = new Dictionary<ushort, ushort>();
        }

        public bool MappingNeeded(UInt16 unfiltered)
        {
            // For 0x01A2 this gives "TK01A2", and a true result means that name is a member of
            // neither product-id enum.
            string s = "TK" + unfiltered.ToString("X4");
            try
            {
                Enum.Parse(typeof(OltProductIds), s);
                return false;
            }
            catch (Exception)
            {
            }

            try
            {
                Enum.Parse(typeof(OnuProductIds), s);
                return false;
            }
            catch (Exception)
            {
            }

            return true;
        }

        public bool MappingExists(UInt16 unfiltered)
        {
            return _map.ContainsKey(unfiltered);
        }

        public UInt16 GetMapping(UInt16 unfiltered)
        {
            if (MappingExists(unfiltered))
                return _map[unfiltered];

            // 0xFFFF marks a missing entry, so a stored mapping to 0xFFFF reads the same as no
            // mapping.
            return 0xFFFF;
        }

        public void SetMapping(UInt16 unfiltered, UInt16 mapsTo)
        {
            _map[unfiltered] = mapsTo;
        }

        public void SaveToIni(IniFile ini, string category)
        {
            foreach (UInt16 u in _map.Keys)
            {
                ini[category, u.ToString("X4")] = GetMapping(u).ToString("X4");
            }
        }

        public void LoadFromIni(IniFile ini, string category)
        {
            // Loading replaces the whole table, and a non-hex entry or one above FFFF makes Parse
            // throw with only the earlier rows kept.
            _map.Clear();
            var data = ini.GetAllValues(category);
            for (int i = 0; i < data.GetLength(0); i++)
            {
                ushort u = ushort.Parse(data[i, 0], System.Globalization.NumberStyles.HexNumber);
                ushort m = ushort.Parse(data[i, 1], System.Globalization.NumberStyles.HexNumber);
                SetMapping(u, m);
            }
        }
    }
}
