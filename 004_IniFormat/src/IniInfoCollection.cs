/*
 * Stores IniInfo objects in a Hashtable keyed by one string built from category and key name, so
 * every lookup, store, removal and containment check goes through Hash.
 */
using System;
using System.Collections;

namespace IniFormat
{
	public class IniInfoCollection
	{
		private Hashtable _hash;
		
		/// <summary>
		/// A missing pair returns null, which IniEditorControl treats as a plain text field.
		/// </summary>
		public IniInfo this[string pCategory, string pValue]
		{
			get
			{
				return (IniInfo)_hash[Hash(new string[] { pCategory, pValue })];
			}
			set
			{
				_hash[Hash(new string[] { pCategory, pValue })] = value;
			}
		}

		public int Count
		{
			get { return _hash.Count; }
		}

		public ICollection Keys
		{
			get { return _hash.Keys; }
		}

		public IniInfoCollection()
		{
			_hash = new Hashtable();
		}

		public void Remove(string pCategory, string pValue)
		{
			_hash.Remove(Hash(new string[] { pCategory, pValue }));
		}

		public bool Contains(string pCategory, string pValue)
		{
			return _hash.Contains(Hash(new string[] { pCategory, pValue }));
		}

		/// <summary>
		/// Joins the parts with a bar, so ("Net", "Port") becomes "Net|Port", which is also the
		/// form Keys exposes.
		/// </summary>
		private static string Hash(params string[] pStrings)
		{
			string vStr = pStrings[0];
			for (int i = 1; i < pStrings.Length; i++)
			{
				vStr += "|" + pStrings[1];
			}
			return vStr;
		}
	}
}
