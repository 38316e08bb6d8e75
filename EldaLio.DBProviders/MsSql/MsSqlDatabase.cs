using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using EldaLio.Framework.DBRepository;

namespace EldaLio.DBProviders
{
	/// <summary>
	/// A SQL Server database: its versions, the connection string the connection builder makes for it, and the
	/// connection settings it keeps in the extended options of its data store.
	/// </summary>
	public class MsSqlDatabase : EldaLio.Framework.Database.Database
	{
		private readonly DataStore _dataStore;

		public MsSqlDatabase(DataStore pDataStore, MsSqlProvider pProvider) : base(pProvider)
		{
			_dataStore = pDataStore;
		}

		/// <summary>The SQL Server versions: 7.0, 2000 and 2005 (Yukon).</summary>
		public override IList GetVersions()
		{
			return new List<string> { "7.00", "2000", "Yukon" };
		}

		/// <summary>
		/// The SqlClient connection string to the database on the server, with Windows authentication when pTrusted
		/// is set, else with the SQL Server login; the timeout (in seconds) when one is given.
		/// </summary>
		public static string GenerateConnectionString(string pServer, string pDatabase, string pUsername, string pPassword,
			bool pTrusted, string pTimeout)
		{
			StringBuilder vResult = new StringBuilder();
			DbConnectionStringBuilder.AppendKeyValuePair(vResult, "Data Source", pServer);
			DbConnectionStringBuilder.AppendKeyValuePair(vResult, "Initial Catalog", pDatabase);
			if (pTrusted)
				DbConnectionStringBuilder.AppendKeyValuePair(vResult, "Integrated Security", "SSPI");
			else
			{
				DbConnectionStringBuilder.AppendKeyValuePair(vResult, "User ID", pUsername);
				DbConnectionStringBuilder.AppendKeyValuePair(vResult, "Password", pPassword);
			}
			if (!string.IsNullOrEmpty(pTimeout))
				DbConnectionStringBuilder.AppendKeyValuePair(vResult, "Connect Timeout", pTimeout);
			vResult.Append(";");
			return vResult.ToString();
		}

		/// <summary>Keeps the connection's settings in the extended options of the store, where the builder reads them.</summary>
		public void SaveConnectionSettings(string pServer, string pDatabase, string pUsername, string pPassword,
			bool pNoOverwrite, string pSchema)
		{
			Hashtable vOptions = _dataStore.DBExtendedOptions.ExtendedProperties.Table;
			vOptions["Server"] = pServer;
			vOptions["Database"] = pDatabase;
			vOptions["Username"] = pUsername;
			vOptions["Password"] = pPassword;
			vOptions["NoOverwrite"] = pNoOverwrite;
			vOptions["Schema"] = pSchema;
		}
	}
}
