using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.Database
{
	/// <summary>
	/// The database a data store is read from: the provider that reads it and its version.
	/// </summary>
	public partial class Database : Entity
	{
		private DBProvider.DBProvider _provider;
		private string _dbVersion;

		public Database()
		{
		}

		public Database(DBProvider.DBProvider pProvider)
		{
			Provider = pProvider;
		}

		/// <summary>The provider that reads this database; its name is the database's name.</summary>
		public DBProvider.DBProvider Provider
		{
			get { return _provider; }
			set
			{
				_provider = value;
				if (value != null && string.IsNullOrEmpty(Name))
					Name = value.Name;
			}
		}

		public string DbVersion
		{
			get { return _dbVersion; }
			set { _dbVersion = value; }
		}

		/// <summary>The versions of this kind of database that can be chosen.</summary>
		public virtual IList GetVersions()
		{
			return new List<string>();
		}

		/// <summary>The label of a column's prompt made from its name in the database: "customer_id" gives "Customer Id".</summary>
		public virtual string MakeColumnPromptLabel(string pDbName)
		{
			return MakeWords(pDbName);
		}

		/// <summary>The grid header of a column made from its name in the database.</summary>
		public virtual string MakeColumnHeader(string pDbName)
		{
			return MakeWords(pDbName);
		}

		internal Database Clone()
		{
			return (Database)MemberwiseClone();
		}

		private static string MakeWords(string pDbName)
		{
			if (string.IsNullOrEmpty(pDbName))
				return pDbName;

			StringBuilder vResult = new StringBuilder();
			bool vNewWord = true;
			for (int i = 0; i < pDbName.Length; i++)
			{
				char vChar = pDbName[i];
				if (vChar == '_' || vChar == ' ' || vChar == '-')
				{
					vNewWord = true;
					continue;
				}
				if (i > 0 && char.IsUpper(vChar) && char.IsLower(pDbName[i - 1]))
					vNewWord = true;
				if (vNewWord && vResult.Length > 0)
					vResult.Append(' ');
				vResult.Append(vNewWord ? char.ToUpper(vChar) : vChar);
				vNewWord = false;
			}
			return vResult.ToString();
		}
	}
}
