/*
 * Saves and loads the public instance fields of a subclass as "name=value" lines in a text file.
 * Each value is converted with its type's TypeConverter in invariant culture. Fields declared on
 * this base class itself are never written or read. UpdateFromFileIfNeeded reloads only when the
 * file's last write time differs from the one recorded at the last Reload or Save.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Utilities
{
	/// <summary>
	/// Settings kept in the file the constructor names: one "field=value" line per public field of the subclass.
	/// A missing file leaves the defaults.
	/// </summary>
	public abstract class SettingsHolderBase
	{
		public string SettingsFileName;
		/// <summary>
		/// MinValue means nothing has been loaded yet, so the first UpdateFromFileIfNeeded on an
		/// existing file reloads it.
		/// </summary>
		private DateTime loadedWriteTime = DateTime.MinValue;

		protected SettingsHolderBase(string fileName)
		{
			SettingsFileName = fileName;
		}

		private FieldInfo[] SettingFields
		{
			// Leaves out SettingsFileName, the one public field that this base class declares.
			get { return Array.FindAll(GetType().GetFields(BindingFlags.Public | BindingFlags.Instance), f => f.DeclaringType != typeof(SettingsHolderBase)); }
		}

		public void UpdateFromFileIfNeeded()
		{
			if (File.Exists(SettingsFileName) && File.GetLastWriteTimeUtc(SettingsFileName) != loadedWriteTime)
				Reload();
		}

		public void Reload()
		{
			if (!File.Exists(SettingsFileName))
				return;
			loadedWriteTime = File.GetLastWriteTimeUtc(SettingsFileName);
			foreach (string line in File.ReadAllLines(SettingsFileName))
			{
				int eq = line.IndexOf('=');
				// Lines with no '=' or with '=' first are skipped, as are names that match no
				// public instance field. The value keeps any '=' after the first one.
				FieldInfo fi = eq > 0 ? GetType().GetField(line.Substring(0, eq).Trim()) : null;
				if (fi != null && fi.DeclaringType != typeof(SettingsHolderBase))
					fi.SetValue(this, TypeDescriptor.GetConverter(fi.FieldType).ConvertFromInvariantString(line.Substring(eq + 1).Trim()));
			}
		}

		public void Save()
		{
			using (StreamWriter w = new StreamWriter(SettingsFileName))
				foreach (FieldInfo fi in SettingFields)
					w.WriteLine(fi.Name + "=" + TypeDescriptor.GetConverter(fi.FieldType).ConvertToInvariantString(fi.GetValue(this)));
			// Records the time of this write, so the next UpdateFromFileIfNeeded does not reload
			// what was just saved.
			loadedWriteTime = File.GetLastWriteTimeUtc(SettingsFileName);
		}
	}
}
