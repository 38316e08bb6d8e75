using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace EldaLio.Framework.Config
{
	/// <summary>
	/// The user's settings: key/value pairs kept in an XML file (by default under the user's profile).
	/// A value that is set is written to the file at once.
	/// </summary>
	public class SettingsManager
	{
		private static SettingsManager _current;
		private readonly string _fileName;
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public SettingsManager(string pFileName)
		{
			_fileName = pFileName;
			if (File.Exists(_fileName))
			{
				XmlDocument vDoc = new XmlDocument();
				vDoc.Load(_fileName);
				foreach (XmlElement vSetting in vDoc.DocumentElement.SelectNodes("setting"))
					_values[vSetting.GetAttribute("key")] = vSetting.GetAttribute("value");
			}
		}

		/// <summary>The settings file under the user's profile.</summary>
		public static string DefaultFileName
		{
			get
			{
				return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
					"EldaLio"), "settings.xml");
			}
		}

		/// <summary>The settings in force; the user's profile file unless the program sets others.</summary>
		public static SettingsManager Current
		{
			get
			{
				if (_current == null)
					_current = new SettingsManager(DefaultFileName);
				return _current;
			}
			set { _current = value; }
		}

		public string FileName
		{
			get { return _fileName; }
		}

		public string GetValue(string pKey, string pDefault)
		{
			string vValue;
			return _values.TryGetValue(pKey, out vValue) ? vValue : pDefault;
		}

		public string this[string pKey]
		{
			get { return GetValue(pKey, null); }
			set
			{
				_values[pKey] = value;
				Save();
			}
		}

		private void Save()
		{
			XmlDocument vDoc = new XmlDocument();
			XmlElement vRoot = vDoc.CreateElement("settings");
			vDoc.AppendChild(vRoot);
			foreach (KeyValuePair<string, string> vPair in _values)
			{
				XmlElement vSetting = vDoc.CreateElement("setting");
				vSetting.SetAttribute("key", vPair.Key);
				vSetting.SetAttribute("value", vPair.Value ?? "");
				vRoot.AppendChild(vSetting);
			}
			string vDir = Path.GetDirectoryName(_fileName);
			if (!string.IsNullOrEmpty(vDir))
				Directory.CreateDirectory(vDir);
			vDoc.Save(_fileName);
		}
	}
}
