using System;
using System.Text;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.DBRepository
{
	/// <summary>What tables and other row sources of a store have: names, columns and keys.</summary>
	public partial class BaseTable : Entity
	{
		private string _dbName;
		private string _alias;
		private readonly Columns _columns;
		private readonly Keys _keys = new Keys();

		public BaseTable()
		{
			_columns = new Columns(this);
		}

		public string DbName
		{
			get { return _dbName; }
			set { _dbName = value; }
		}

		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}

		/// <summary>The name that queries use for the table.</summary>
		public virtual string FullDbName
		{
			get { return DbName; }
		}

		public Columns Columns
		{
			get { return _columns; }
		}

		public Keys Keys
		{
			get { return _keys; }
		}
	}

	/// <summary>A table of the database.</summary>
	public partial class Table : BaseTable
	{
		private DataStore _dataStore;
		private string _dbOwner;
		private string _schema;

		public DataStore DataStore
		{
			get { return _dataStore; }
			set { _dataStore = value; }
		}

		public string DbOwner
		{
			get { return _dbOwner; }
			set { _dbOwner = value; }
		}

		public string Schema
		{
			get { return _schema; }
			set { _schema = value; }
		}

		/// <summary>The name qualified by its owner (or schema) when it has one.</summary>
		public override string FullDbName
		{
			get
			{
				string vOwner = string.IsNullOrEmpty(DbOwner) ? Schema : DbOwner;
				return string.IsNullOrEmpty(vOwner) ? DbName : vOwner + "." + DbName;
			}
		}

		/// <summary>The first primary key of the table, or null.</summary>
		public Key PrimaryKey
		{
			get { return Keys.Find(delegate(Key pKey) { return pKey.IsPrimary; }); }
		}

		/// <summary>
		/// A short alias made of the initials of the name's words ("order_details" gives "od"),
		/// numbered when another table of the store has it already.
		/// </summary>
		public string GenerateAlias()
		{
			StringBuilder vAlias = new StringBuilder();
			string vName = Name ?? DbName ?? "t";
			for (int i = 0; i < vName.Length; i++)
			{
				bool vStart = i == 0 || vName[i - 1] == '_' || (char.IsUpper(vName[i]) && char.IsLower(vName[i - 1]));
				if (vStart && char.IsLetterOrDigit(vName[i]))
					vAlias.Append(char.ToLower(vName[i]));
			}
			if (vAlias.Length == 0)
				vAlias.Append('t');

			string vResult = vAlias.ToString();
			int vCount = 1;
			while (DataStore != null && DataStore.Tables.Exists(delegate(Table pTable) { return pTable != this && pTable.Alias == vResult; }))
				vResult = vAlias.ToString() + ++vCount;
			return vResult;
		}
	}

	/// <summary>A view of the database.</summary>
	public partial class View : Table
	{
	}
}
