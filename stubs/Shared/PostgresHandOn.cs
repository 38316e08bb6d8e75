// Shared by the stand-in clients of stubs/ (iAnywhere.Data.AsaClient, Sybase.Data.AseClient, IBM.Data.DB2), which
// hand their work on to the local PostgreSQL through Npgsql: this file turns their connection strings and their
// row limits into PostgreSQL's, and names the database's types in the vendor's words. Compiled into each of them.
using System;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace StandIns
{
	internal static class PostgresHandOn
	{
		/// <summary>
		/// The Npgsql connection string for a vendor's one: Data Source / Server / Host ("host" or "host:port"),
		/// Port, Database / DBN (given to Npgsql as pDatabaseKeyword), UID / User ID and PWD / Password; any other
		/// keyword must be one of Npgsql's.
		/// </summary>
		public static string ToNpgsql(string pConnectionString, string pDatabaseKeyword)
		{
			DbConnectionStringBuilder vVendor = new DbConnectionStringBuilder();
			vVendor.ConnectionString = pConnectionString ?? "";
			NpgsqlConnectionStringBuilder vResult = new NpgsqlConnectionStringBuilder();
			foreach (string vKey in vVendor.Keys)
			{
				string vValue = Convert.ToString(vVendor[vKey]);
				switch (vKey.ToLowerInvariant())
				{
					case "data source":
					case "server":
					case "host":
						int vColon = vValue.IndexOf(':');
						vResult.Host = vColon < 0 ? vValue : vValue.Substring(0, vColon);
						if (vColon >= 0)
							vResult.Port = int.Parse(vValue.Substring(vColon + 1));
						break;
					case "database":
					case "dbn":
						vResult[pDatabaseKeyword] = vValue;
						break;
					case "uid":
					case "user id":
						vResult.Username = vValue;
						break;
					case "pwd":
					case "password":
						vResult.Password = vValue;
						break;
					default:
						vResult[vKey] = vValue;
						break;
				}
			}
			return vResult.ConnectionString;
		}

		/// <summary>"SELECT [DISTINCT] TOP n ..." (Sybase's row limit) as "SELECT [DISTINCT] ... LIMIT n".</summary>
		public static string TopToLimit(string pSql)
		{
			Match vMatch = Regex.Match(pSql, @"^\s*SELECT\s+(DISTINCT\s+)?TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!vMatch.Success)
				return pSql;
			return "SELECT " + vMatch.Groups[1].Value + vMatch.Groups[3].Value + " LIMIT " + vMatch.Groups[2].Value;
		}

		/// <summary>
		/// An SQL expression naming the type of pType (an alias of pg_type) in the vendor's words,
		/// from pairs "pgname=vendorname,..."; a type that the pairs don't name keeps PostgreSQL's name.
		/// </summary>
		public static string TypeName(string pType, string pPairs)
		{
			StringBuilder vResult = new StringBuilder("CASE " + pType + ".typname::text");
			foreach (string vPair in pPairs.Split(','))
			{
				string[] vNames = vPair.Split('=');
				vResult.Append(" WHEN '" + vNames[0] + "' THEN '" + vNames[1] + "'");
			}
			return vResult.Append(" ELSE " + pType + ".typname::text END").ToString();
		}
	}
}
