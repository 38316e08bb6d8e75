using System;
using System.Collections;
using System.Collections.Generic;

namespace EldaLio.DBProviders
{
	/// <summary>
	/// An Oracle database. Its versions are those the Oracle connection builder tells apart: Oracle 10 and XE
	/// have their homes under HKLM\SOFTWARE\Oracle\KEY_*, Oracle 8 and 9 under ALL_HOMES.
	/// </summary>
	public class OracleDatabase : EldaLio.Framework.Database.Database
	{
		public OracleDatabase(OracleProvider pProvider) : base(pProvider)
		{
		}

		public override IList GetVersions()
		{
			return new List<string> { "Oracle 8", "Oracle 9", "Oracle 10", "Oracle XE" };
		}
	}
}
