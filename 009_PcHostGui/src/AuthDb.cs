/*
 * Keeps one secret string per MAC address in a dictionary and copies that table to and from one
 * section of an IniFile, with one entry per MAC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Utilities;

namespace PcHostGui
{
    public class AuthDb : IEnumerable
    {
        Dictionary<MacAddress, string> _hash;

        public AuthDb()
        {
            _hash = new Dictionary<MacAddress, string>();
        }

        public string this[MacAddress pMac]
        {
            get 
            { 
                // Reading a MAC that is missing stores an empty string for it, so a plain read
                // grows Count and Keys, and the next SaveToIni writes that entry.
                if (!_hash.ContainsKey(pMac))
                    _hash[pMac] = "";

                return _hash[pMac];
            }

            set 
            { 
                _hash[pMac] = value; 
            }
        }

        public int Count
        {
            get
            {
                return _hash.Count;
            }
        }

        public ICollection Keys
        {
            get
            {
                return _hash.Keys;
            }
        }

        public ICollection Values
        {
            get
            {
                return _hash.Values;
            }
        }

        public void Clear()
        {
            _hash.Clear();
        }

        public void Add(MacAddress pMac, string pSecret)
        {
            // Unlike the indexer setter, which overwrites, Dictionary.Add throws ArgumentException
            // when the MAC is already present.
            _hash.Add(pMac, pSecret);
        }

        public void Remove(MacAddress pMac)
        {
            _hash.Remove(pMac);
        }

        public void SaveToIni(IniFormat.IniFile pIni, string pCategoryName)
        {
            foreach (var key in Keys)
            {
                // Every key here already exists, so this read never inserts and the dictionary
                // does not change while Keys is being enumerated.
                if (this[(MacAddress)key] != null)
                {
                    pIni[pCategoryName, key.ToString().ToUpper()] = this[(MacAddress)key];
                }
            }
        }

        public void LoadFromIni(IniFormat.IniFile pIni, string pCategoryName)
        {
            string[,] allValues = pIni.GetAllValues(pCategoryName);
            // Each row of the array is one entry: column 0 holds the MAC text and column 1 holds
            // the secret. Loaded rows overwrite matching MACs, and entries that are not in the
            // section stay.
            for (int i = 0; i < allValues.GetLength(0); ++i)
            {
                _hash[MacAddress.Parse(allValues[i, 0])] = allValues[i, 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _hash.GetEnumerator();
        }
    }
}
