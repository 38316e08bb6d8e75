using System;
using EldaLio.Framework.Config;

namespace EldaLio.Framework.Services
{
	/// <summary>
	/// The general options of the program, kept in the user's settings.
	/// </summary>
	public class GeneralConfig
	{
		private static readonly GeneralConfig _current = new GeneralConfig();

		public static GeneralConfig Current
		{
			get { return _current; }
		}

		/// <summary>
		/// The folder projects are saved to by default (the user's documents unless set).
		/// </summary>
		public string SaveDefaultPath
		{
			get { return SettingsManager.Current.GetValue("General.SaveDefaultPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
			set { SettingsManager.Current["General.SaveDefaultPath"] = value; }
		}
	}
}
