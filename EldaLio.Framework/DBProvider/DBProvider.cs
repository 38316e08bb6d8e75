using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using EldaLio.Framework.DBRepository;
using DatabaseInfo = EldaLio.Framework.Database.Database;

namespace EldaLio.Framework.DBProvider
{
	/// <summary>
	/// Base of the DB providers: reads the schema of a database into a new data store, maps the database's types
	/// to GwTypes, and runs queries through the provider's data adapter.
	/// </summary>
	public abstract class DBProvider
	{
		private string _connectionString;
		private List<ProviderMapping> _mappings;

		protected DBProvider()
		{
		}

		/// <summary>The provider's name, which is also the name of its database kind.</summary>
		public abstract string Name { get; }

		/// <summary>The provider's connection, made from ConnectionString.</summary>
		public abstract IDbConnection Connection { get; }

		public string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}

		/// <summary>The types of the database grouped by the GwType they map to.</summary>
		public List<ProviderMapping> Mappings
		{
			get { return _mappings; }
			set { _mappings = value; }
		}

		/// <summary>Up to pRowCount distinct values of the column.</summary>
		public abstract object[] SampleColumn(Column pColumn, int pRowCount);

		/// <summary>Adds the tables and views of the schema (and catalog, when given) to the store.</summary>
		public abstract void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore);

		/// <summary>Adds the foreign keys of the table to its store's relations.</summary>
		public abstract void AddRelations(string pSchema, Table pTable);

		/// <summary>An adapter for the query; with pUseCommandBuilder it also gets insert, update and delete commands.</summary>
		public abstract IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder);

		/// <summary>
		/// Reads the database's schema into a new data store: the tables of the Database/Schema that the original
		/// store's options name, then the relations of each table. The connection is closed on return.
		/// </summary>
		public virtual DataStore ImportDataStore(DatabaseInfo pDatabase, DataStore pOriginalDataStore)
		{
			if (pDatabase == null)
				throw new ArgumentNullException("pDatabase");

			DataStore vStore = new DataStore();
			vStore.Database = CloneDatabase(pDatabase);
			if (Connection.State != ConnectionState.Open)
				Connection.Open();
			try
			{
				string vCatalog = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Database", "");
				string vSchema = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Schema", "");
				AddTables(vCatalog, vSchema, vStore);
				foreach (Table vTable in vStore.Tables)
					AddRelations(vSchema, vTable);
			}
			finally
			{
				CloseConnection();
			}
			return vStore;
		}

		/// <summary>The GwType of a type of the database; GwMappingException when no mapping has it.</summary>
		public virtual GwType GetGwType(string pDbType)
		{
			if (_mappings == null || _mappings.Count == 0)
				_mappings = LoadMappings(Name);

			foreach (ProviderMapping vMapping in _mappings)
			{
				foreach (DbType vDbType in vMapping.DBTypes)
				{
					if (string.Equals(vDbType.Name, pDbType, StringComparison.OrdinalIgnoreCase))
						return vMapping.GwType;
				}
			}
			throw new GwMappingException(string.Format("{0}: the type '{1}' has no mapping.", Name, pDbType));
		}

		/// <summary>A copy of the database for a new store.</summary>
		protected DatabaseInfo CloneDatabase(DatabaseInfo pDatabase)
		{
			DatabaseInfo vResult = pDatabase.Clone();
			vResult.Provider = this;
			return vResult;
		}

		public void CloseConnection()
		{
			if (Connection.State != ConnectionState.Closed)
				Connection.Close();
		}

		/// <summary>Runs the query through GetDataAdapter and returns what it read.</summary>
		public DataSet ExecuteQuery(string pQuery, bool pUseCommandBuilder)
		{
			DataSet vResult = new DataSet();
			GetDataAdapter(pQuery, pUseCommandBuilder).Fill(vResult);
			return vResult;
		}

		/// <summary>The standard mappings of the named provider, from the framework's ProviderMappings.xml.</summary>
		public static List<ProviderMapping> LoadMappings(string pProviderName)
		{
			List<ProviderMapping> vResult = new List<ProviderMapping>();
			XmlDocument vDoc = new XmlDocument();
			using (Stream vStream = typeof(DBProvider).Assembly.GetManifestResourceStream("EldaLio.Framework.DBProvider.ProviderMappings.xml"))
				vDoc.Load(vStream);

			foreach (XmlElement vMappingNode in vDoc.SelectNodes("/ProviderMappings/Provider[@Name='" + pProviderName + "']/Mapping"))
			{
				ProviderMapping vMapping = new ProviderMapping();
				vMapping.GwType = (GwType)Enum.Parse(typeof(GwType), vMappingNode.GetAttribute("GwType"));
				foreach (XmlElement vTypeNode in vMappingNode.SelectNodes("DbType"))
					vMapping.DBTypes.Add(new DbType(vTypeNode.GetAttribute("Name"), Type.GetType(vTypeNode.GetAttribute("Type"))));
				vResult.Add(vMapping);
			}
			return vResult;
		}
	}
}
