using System;
using System.Collections.Generic;
using EldaLio.Framework.Database;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.DBRepository
{
	public delegate void DataStoreConnectionStateChangeEventHandler(object sender, EventArgs e);

	/// <summary>
	/// What the generator knows of a database: its tables and views with their columns and keys, and the relations.
	/// </summary>
	public partial class DataStore : Entity
	{
		private EldaLio.Framework.Database.Database _database;
		private DBExtendedOptions _dbExtendedOptions = new DBExtendedOptions();
		private readonly Tables _tables = new Tables();
		private readonly Relations _relations = new Relations();

		public event DataStoreConnectionStateChangeEventHandler ConnectionStateEvent;

		public EldaLio.Framework.Database.Database Database
		{
			get { return _database; }
			set { _database = value; }
		}

		public DBExtendedOptions DBExtendedOptions
		{
			get { return _dbExtendedOptions; }
			set { _dbExtendedOptions = value; }
		}

		public Tables Tables
		{
			get { return _tables; }
		}

		public Relations Relations
		{
			get { return _relations; }
		}

		/// <summary>True when the provider of the store's database can open a connection.</summary>
		public bool IsConnected
		{
			get
			{
				if (_database == null || _database.Provider == null || string.IsNullOrEmpty(_database.Provider.ConnectionString))
					return false;
				try
				{
					_database.Provider.Connection.Open();
					return true;
				}
				catch (Exception)
				{
					return false;
				}
				finally
				{
					_database.Provider.CloseConnection();
				}
			}
		}

		/// <summary>Tells the listeners that the connection of the store has changed.</summary>
		public void InvokeConnectionStateChangeEvent()
		{
			if (ConnectionStateEvent != null)
				ConnectionStateEvent(this, EventArgs.Empty);
		}
	}

	/// <summary>A list of entities that can also be found by name.</summary>
	public class EntityCollection<T> : List<T> where T : Entity
	{
		/// <summary>The entity with that ID, or null.</summary>
		public T this[Guid pID]
		{
			get { return Find(delegate(T pItem) { return pItem.ID == pID; }); }
		}

		public T this[string pName]
		{
			get { return this[pName, true]; }
		}

		/// <summary>
		/// The entity of that name; without pCaseSensitive a property name found from the code finds its column.
		/// </summary>
		public T this[string pName, bool pCaseSensitive]
		{
			get
			{
				StringComparison vComparison = pCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
				return Find(delegate(T pItem) { return string.Equals(pItem.Name, pName, vComparison); });
			}
		}

		public bool Exists(string pName)
		{
			return this[pName] != null;
		}
	}

	/// <summary>The tables and views of a store, by name.</summary>
	public class Tables : EntityCollection<Table>
	{
		public Table FindByDbName(string pDbName)
		{
			return Find(delegate(Table pTable) { return pTable.DbName == pDbName; });
		}
	}

	/// <summary>The relations of a store, by name.</summary>
	public class Relations : EntityCollection<Relation>
	{
	}
}
