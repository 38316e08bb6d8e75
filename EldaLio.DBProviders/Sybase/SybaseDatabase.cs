using System;
using System.Data.Common;

namespace EldaLio.Database.Sybase
{
	/// <summary>The Sybase ASE database's own settings: its connection string.</summary>
	public static class SybaseDatabase
	{
		/// <summary>
		/// The Sybase.Data.AseClient connection string for a server (host name), its port, and either a database name or,
		/// when given, a database file (DBF), signed in as pUsername.
		/// </summary>
		public static string GenerateConnectionString(string pServer, string pDatabase, string pDatabaseFile, string pUsername, string pPassword, string pPort)
		{
			DbConnectionStringBuilder vBuilder = new DbConnectionStringBuilder();
			vBuilder["Data Source"] = pServer;
			if (!string.IsNullOrEmpty(pPort))
				vBuilder["Port"] = pPort;
			if (string.IsNullOrEmpty(pDatabaseFile))
				vBuilder["Database"] = pDatabase;
			else
				vBuilder["DBF"] = pDatabaseFile;
			vBuilder["UID"] = pUsername;
			vBuilder["PWD"] = pPassword;
			return vBuilder.ConnectionString;
		}
	}
}
