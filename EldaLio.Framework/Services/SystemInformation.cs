using System;
using System.Reflection;
using System.Text;

namespace EldaLio.Framework
{
	/// <summary>
	/// What the program runs with, for error reports: the assemblies loaded.
	/// </summary>
	public class SystemInformation
	{
		private static readonly SystemInformation _current = new SystemInformation();

		public static SystemInformation Current
		{
			get { return _current; }
		}

		/// <summary>
		/// The full name and file of every assembly loaded, one a line.
		/// </summary>
		public StringBuilder GetAssembliesInfo()
		{
			StringBuilder result = new StringBuilder();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				result.AppendLine(assembly.FullName + (assembly.IsDynamic ? string.Empty : " (" + assembly.Location + ")"));
			}
			return result;
		}
	}
}
