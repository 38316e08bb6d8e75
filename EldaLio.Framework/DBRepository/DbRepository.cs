using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.Database
{
	/// <summary>
	/// What the templates read of a database: its name, version and provider.
	/// </summary>
	public interface IDatabase
	{
		string Name { get; }
		string DbVersion { get; }
		DBProvider.DBProvider Provider { get; }
	}

	public partial class Database : IDatabase
	{
	}
}

namespace EldaLio.Framework.DBRepository
{
	public class DataStoreCollection : List<DataStore>
	{
		public DataStore this[Guid pID]
		{
			get { return Find(delegate(DataStore d) { return d.ID == pID; }); }
		}
	}

	/// <summary>
	/// The repository of database schemas (data stores) a project works on; saved to and loaded from an XML file
	/// (.gwdb) that keeps the IDs the projects refer to.
	/// </summary>
	public class DbRepository : Entity
	{
		private readonly DataStoreCollection _dataStores = new DataStoreCollection();
		private string _fileLocation;

		public DbRepository()
		{
		}

		public DbRepository(string pName) : base(pName)
		{
		}

		public DataStoreCollection DataStores { get { return _dataStores; } }

		/// <summary>
		/// The tables of all data stores.
		/// </summary>
		public EntityCollection<Table> Tables
		{
			get
			{
				EntityCollection<Table> result = new EntityCollection<Table>();
				foreach (DataStore dataStore in _dataStores)
				{
					result.AddRange(dataStore.Tables);
				}
				return result;
			}
		}

		/// <summary>
		/// The table, or the column of a table, with the ID (null when there is none).
		/// </summary>
		public IEntity FindEntity(Guid pID)
		{
			foreach (Table table in Tables)
			{
				if (table.ID == pID)
				{
					return table;
				}
				foreach (Column column in table.Columns)
				{
					if (column.ID == pID)
					{
						return column;
					}
				}
			}
			return null;
		}

		public string FileLocation
		{
			get { return _fileLocation; }
			set { _fileLocation = value; }
		}

		public bool IsSaved
		{
			get { return !string.IsNullOrEmpty(_fileLocation) && System.IO.File.Exists(_fileLocation); }
		}

		#region Save
		public void Save(string pFileName)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(pFileName, settings))
			{
				writer.WriteStartElement("DbRepository");
				WriteEntity(writer, this);
				foreach (DataStore dataStore in _dataStores)
				{
					WriteDataStore(writer, dataStore);
				}
				writer.WriteEndElement();
			}
			_fileLocation = pFileName;
		}

		private static void WriteEntity(XmlWriter pWriter, Entity pEntity)
		{
			pWriter.WriteAttributeString("ID", pEntity.ID.ToString());
			WriteValue(pWriter, "Name", pEntity.Name);
			WriteValue(pWriter, "Description", pEntity.Description);
			WriteValue(pWriter, "Comments", pEntity.Comments);
			WriteValue(pWriter, "Help", pEntity.HelpInfo.Description);
		}

		private static void WriteValue(XmlWriter pWriter, string pName, object pValue)
		{
			if (pValue != null)
			{
				pWriter.WriteAttributeString(pName, Convert.ToString(pValue, CultureInfo.InvariantCulture));
			}
		}

		private static void WriteProperty<T>(XmlWriter pWriter, string pName, EntityProperty<T> pProperty)
		{
			if (pProperty.HasLocalValue)
			{
				WriteValue(pWriter, pName, pProperty.LocalValue);
			}
		}

		private static void WriteDataStore(XmlWriter pWriter, DataStore pDataStore)
		{
			pWriter.WriteStartElement("DataStore");
			WriteEntity(pWriter, pDataStore);
			if (pDataStore.Database != null)
			{
				pWriter.WriteStartElement("Database");
				WriteValue(pWriter, "Name", pDataStore.Database.Name);
				WriteValue(pWriter, "DbVersion", pDataStore.Database.DbVersion);
				if (pDataStore.Database.Provider != null)
				{
					WriteValue(pWriter, "Provider", pDataStore.Database.Provider.GetType().AssemblyQualifiedName);
					WriteValue(pWriter, "ConnectionString", pDataStore.Database.Provider.ConnectionString);
				}
				pWriter.WriteEndElement();
			}
			foreach (DictionaryEntry option in pDataStore.DBExtendedOptions.ExtendedProperties.Table)
			{
				pWriter.WriteStartElement("Option");
				WriteValue(pWriter, "Key", option.Key);
				WriteValue(pWriter, "Value", option.Value);
				pWriter.WriteEndElement();
			}
			foreach (Table table in pDataStore.Tables)
			{
				WriteTable(pWriter, table);
			}
			foreach (Relation relation in pDataStore.Relations)
			{
				pWriter.WriteStartElement("Relation");
				WriteEntity(pWriter, relation);
				WriteValue(pWriter, "Cardinality", relation.Cardinality);
				WriteValue(pWriter, "OnDelete", relation.OnDelete);
				WriteValue(pWriter, "OnUpdate", relation.OnUpdate);
				foreach (RelationAssociation association in relation.Associations)
				{
					pWriter.WriteStartElement("Association");
					WriteValue(pWriter, "Primary", association.PrimaryColumn.ID);
					WriteValue(pWriter, "Foreign", association.ForeignColumn.ID);
					pWriter.WriteEndElement();
				}
				pWriter.WriteEndElement();
			}
			pWriter.WriteEndElement();
		}

		private static void WriteTable(XmlWriter pWriter, Table pTable)
		{
			pWriter.WriteStartElement(pTable is View ? "View" : "Table");
			WriteEntity(pWriter, pTable);
			WriteValue(pWriter, "DbName", pTable.DbName);
			WriteValue(pWriter, "Alias", pTable.Alias);
			WriteValue(pWriter, "DbOwner", pTable.DbOwner);
			WriteValue(pWriter, "Schema", pTable.Schema);
			foreach (Column column in pTable.Columns)
			{
				pWriter.WriteStartElement("Column");
				WriteEntity(pWriter, column);
				WriteValue(pWriter, "DbName", column.DbName);
				WriteValue(pWriter, "IsFixedLength", column.IsFixedLength);
				WriteValue(pWriter, "ColumnType", column.ColumnType);
				WriteProperty(pWriter, "DbType", column.DbType);
				WriteProperty(pWriter, "DataLength", column.DataLength);
				WriteProperty(pWriter, "Precision", column.Precision);
				WriteProperty(pWriter, "Scale", column.Scale);
				WriteProperty(pWriter, "IsNullable", column.IsNullable);
				WriteProperty(pWriter, "IsAutoNumber", column.IsAutoNumber);
				WriteProperty(pWriter, "AutoNumberType", column.AutoNumberType);
				WriteProperty(pWriter, "GwType", column.GwType);
				WriteProperty(pWriter, "IsExcluded", column.IsExcluded);
				WriteProperty(pWriter, "Label", column.Label);
				WriteProperty(pWriter, "GridHeader", column.GridHeader);
				WriteProperty(pWriter, "IsReadOnly", column.IsReadOnly);
				WriteProperty(pWriter, "ExcludeFromInsert", column.ExcludeFromInsert);
				WriteProperty(pWriter, "ExcludeFromUpdate", column.ExcludeFromUpdate);
				WriteProperty(pWriter, "InitialValue", column.InitialValue);
				pWriter.WriteEndElement();
			}
			foreach (Key key in pTable.Keys)
			{
				pWriter.WriteStartElement("Key");
				WriteEntity(pWriter, key);
				WriteValue(pWriter, "DbName", key.DbName);
				WriteValue(pWriter, "IsUnique", key.IsUnique);
				WriteValue(pWriter, "KeyType", key.KeyType);
				WriteValue(pWriter, "IsPrimary", key.IsPrimary);
				WriteValue(pWriter, "IsIndex", key.IsIndex);
				foreach (KeyColumn keyColumn in key.Columns)
				{
					pWriter.WriteStartElement("KeyColumn");
					WriteValue(pWriter, "Column", keyColumn.Column.ID);
					WriteValue(pWriter, "Direction", keyColumn.Direction);
					WriteValue(pWriter, "OrderNro", keyColumn.OrderNro);
					pWriter.WriteEndElement();
				}
				pWriter.WriteEndElement();
			}
			pWriter.WriteEndElement();
		}
		#endregion

		#region Load
		public static DbRepository Load(string pFileName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(pFileName);
			DbRepository repository = new DbRepository();
			ReadEntity(document.DocumentElement, repository);
			foreach (XmlElement element in document.DocumentElement.SelectNodes("DataStore"))
			{
				repository.DataStores.Add(ReadDataStore(element));
			}
			repository._fileLocation = pFileName;
			return repository;
		}

		private static void ReadEntity(XmlElement pElement, Entity pEntity)
		{
			pEntity.ID = new Guid(pElement.GetAttribute("ID"));
			pEntity.Name = Read(pElement, "Name");
			pEntity.Description = Read(pElement, "Description");
			pEntity.Comments = Read(pElement, "Comments");
			pEntity.HelpInfo.Description = Read(pElement, "Help");
		}

		private static string Read(XmlElement pElement, string pName)
		{
			return pElement.HasAttribute(pName) ? pElement.GetAttribute(pName) : null;
		}

		private static void ReadProperty<T>(XmlElement pElement, string pName, EntityProperty<T> pProperty)
		{
			string value = Read(pElement, pName);
			if (value == null)
			{
				return;
			}
			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			pProperty.LocalValue = (T)(type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
		}

		private static T ReadEnum<T>(XmlElement pElement, string pName)
		{
			return (T)Enum.Parse(typeof(T), pElement.GetAttribute(pName));
		}

		private static DataStore ReadDataStore(XmlElement pElement)
		{
			DataStore dataStore = new DataStore();
			ReadEntity(pElement, dataStore);
			XmlElement database = (XmlElement)pElement.SelectSingleNode("Database");
			if (database != null)
			{
				EldaLio.Framework.Database.Database db = new EldaLio.Framework.Database.Database();
				string provider = Read(database, "Provider");
				if (provider != null)
				{
					Type providerType = Type.GetType(provider);
					if (providerType != null && typeof(DBProvider.DBProvider).IsAssignableFrom(providerType))
					{
						db.Provider = (DBProvider.DBProvider)Activator.CreateInstance(providerType);
						db.Provider.ConnectionString = Read(database, "ConnectionString");
					}
				}
				db.Name = Read(database, "Name");
				db.DbVersion = Read(database, "DbVersion");
				dataStore.Database = db;
			}
			foreach (XmlElement option in pElement.SelectNodes("Option"))
			{
				dataStore.DBExtendedOptions.ExtendedProperties.Table[option.GetAttribute("Key")] = option.GetAttribute("Value");
			}
			Dictionary<Guid, Column> columns = new Dictionary<Guid, Column>();
			foreach (XmlElement element in pElement.SelectNodes("Table|View"))
			{
				Table table = element.Name == "View" ? new View() : new Table();
				ReadEntity(element, table);
				table.DbName = Read(element, "DbName");
				table.Alias = Read(element, "Alias");
				table.DbOwner = Read(element, "DbOwner");
				table.Schema = Read(element, "Schema");
				table.DataStore = dataStore;
				foreach (XmlElement columnElement in element.SelectNodes("Column"))
				{
					Column column = new Column(null);
					ReadEntity(columnElement, column);
					column.DbName = Read(columnElement, "DbName");
					column.IsFixedLength = bool.Parse(columnElement.GetAttribute("IsFixedLength"));
					column.ColumnType = ReadEnum<ColumnType>(columnElement, "ColumnType");
					ReadProperty(columnElement, "DbType", column.DbType);
					ReadProperty(columnElement, "DataLength", column.DataLength);
					ReadProperty(columnElement, "Precision", column.Precision);
					ReadProperty(columnElement, "Scale", column.Scale);
					ReadProperty(columnElement, "IsNullable", column.IsNullable);
					ReadProperty(columnElement, "IsAutoNumber", column.IsAutoNumber);
					ReadProperty(columnElement, "AutoNumberType", column.AutoNumberType);
					ReadProperty(columnElement, "GwType", column.GwType);
					ReadProperty(columnElement, "IsExcluded", column.IsExcluded);
					ReadProperty(columnElement, "Label", column.Label);
					ReadProperty(columnElement, "GridHeader", column.GridHeader);
					ReadProperty(columnElement, "IsReadOnly", column.IsReadOnly);
					ReadProperty(columnElement, "ExcludeFromInsert", column.ExcludeFromInsert);
					ReadProperty(columnElement, "ExcludeFromUpdate", column.ExcludeFromUpdate);
					ReadProperty(columnElement, "InitialValue", column.InitialValue);
					table.Columns.Add(column);
					columns.Add(column.ID, column);
				}
				foreach (XmlElement keyElement in element.SelectNodes("Key"))
				{
					Key key = new Key(null, bool.Parse(keyElement.GetAttribute("IsUnique")), ReadEnum<KeyType>(keyElement, "KeyType"), bool.Parse(keyElement.GetAttribute("IsIndex")));
					ReadEntity(keyElement, key);
					key.DbName = Read(keyElement, "DbName");
					// a provider may mark a key primary after making it (MySql's, from SHOW CREATE TABLE)
					key.IsPrimary = bool.Parse(keyElement.GetAttribute("IsPrimary"));
					foreach (XmlElement keyColumnElement in keyElement.SelectNodes("KeyColumn"))
					{
						KeyColumn keyColumn = key.Columns.Add(columns[new Guid(keyColumnElement.GetAttribute("Column"))]);
						keyColumn.Direction = ReadEnum<Direction>(keyColumnElement, "Direction");
						keyColumn.OrderNro = int.Parse(keyColumnElement.GetAttribute("OrderNro"));
					}
					table.Keys.Add(key);
				}
				dataStore.Tables.Add(table);
			}
			foreach (XmlElement element in pElement.SelectNodes("Relation"))
			{
				Relation relation = new Relation();
				ReadEntity(element, relation);
				relation.Cardinality = ReadEnum<RelationCardinality>(element, "Cardinality");
				relation.OnDelete = ReadEnum<IntegrityAction>(element, "OnDelete");
				relation.OnUpdate = ReadEnum<IntegrityAction>(element, "OnUpdate");
				foreach (XmlElement association in element.SelectNodes("Association"))
				{
					relation.AddAssociation(columns[new Guid(association.GetAttribute("Primary"))], columns[new Guid(association.GetAttribute("Foreign"))]);
				}
				dataStore.Relations.Add(relation);
			}
			return dataStore;
		}
		#endregion
	}
}
