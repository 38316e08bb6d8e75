/*
 * Adapts the framework's DBProvider to DB2 by reading catalog metadata through
 * DB2Connection.GetSchema and turning it into the framework's model of tables, views, columns,
 * keys, indexes and relations. ImportDataStore opens the shared connection and then fills a new
 * DataStore in a fixed order: tables with their columns and primary keys, then indexes, then
 * foreign-key relations. The later steps look up tables and columns that the earlier steps added.
 * The lazily created _connection is shared by every method; several methods use the field
 * directly, so the Connection property must have been read first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EldaLio.Framework;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;
using EldaLio.Framework.Database;
using IBM.Data.DB2;

namespace EldaLio.Database.DB2
{
	public class DB2Provider : DBProvider
	{
		/// <summary>
		/// Created on the first read of Connection and reused afterwards, so every method here
		/// shares one connection object.
		/// </summary>
		private DB2Connection _connection = null;

		#region Constructor(s)

		public DB2Provider()
			:base()
		{
		}

		#endregion Constructor(s)

		#region Properties

		public override IDbConnection Connection 
		{
			get
			{
				// The connection is built from base.ConnectionString only on this first read, so a
				// later change to the connection string does not reach the cached connection.
				if (_connection == null)
				{
					_connection = new DB2Connection(base.ConnectionString);
				}
				return _connection;
			}
		}

		public override string Name
		{
			get
			{
				return "DB2";
			}
		}

		#endregion

		#region Public Methods

		public override object[] SampleColumn(Column col, int rowCount)
		{
			var	list = new List<object>();
			// Returns null rather than an empty array for missing input or a non-positive count.
			if (col == null || col.Table == null || rowCount < 1) 
				return null;
		
			try 
			{
				// The row count is written into the SQL, so rowCount 5 gives "FETCH FIRST 5 ROWS
				// ONLY"; DISTINCT makes the result at most 5 different values.
				string cmdText = "SELECT DISTINCT {0}  FROM {1} FETCH FIRST " + rowCount + " ROWS ONLY";
				cmdText = String.Format(cmdText, col.FullDbName, col.Table.FullDbName);

				
				// Reading Connection here creates _connection if needed, which the command on the
				// next line depends on.
				Connection.Open(); 
				DB2Command cmd = new DB2Command(cmdText, _connection);
				
				DB2DataReader rd = cmd.ExecuteReader();
				while (rd.Read())
				{
					// NULL values are dropped, so the array can hold fewer items than rowCount, or
					// none at all.
					if (!rd.IsDBNull(0))
					{
						list.Add(rd[0]);
					}
				}
				rd.Close();
			}
			catch (DB2Exception) 
			{
				return null;
			}
			finally
			{
				// Runs even when the catch returns null, so the connection is closed on both
				// paths.
				Connection.Close();
			}
			return list.ToArray();

		}


		public override EldaLio.Framework.DBRepository.DataStore ImportDataStore(EldaLio.Framework.Database.Database pDatabase, EldaLio.Framework.DBRepository.DataStore pOriginalDataStore)
		{
			if (pDatabase == null)
				throw new ArgumentNullException("pDatabase");

			var newStore = new DataStore();
			newStore.Database = CloneDatabase(pDatabase);

			// The connection is opened only when it is not already open or connecting, so a caller
			// that opened it first does not cause a second Open.
			if (Connection.State != System.Data.ConnectionState.Open && Connection.State != System.Data.ConnectionState.Connecting) 
				Connection.Open(); 

			try
			{
				// Catalog and schema come from the original store's extended options and default
				// to empty strings; pOriginalDataStore must not be null.
				var catalog = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Database", "");
				var schema = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Schema", "");

				// Add tables and columns
				AddTables(catalog, schema, newStore);
				// Add indexes
				AddIndexes(catalog, schema, newStore);
				// Add relations
				AddRelations(catalog, schema, newStore);
			}
			finally 
			{
				CloseConnection();
			}

			return newStore;
		}


		public override void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore)
		{
			IProgressBarService progressService = Utils.ProgressBarService;
			try 
			{
				var restrictions = new string[] { pCatalog, pSchemaName };
				// Uses _connection directly, so ImportDataStore must have opened it through the
				// Connection property first.
				var schema = _connection.GetSchema("Tables", restrictions);

				progressService.StartProcess("Synchronize Tables: ", schema.Rows.Count);

				foreach (DataRow row in schema.Rows) 
				{
					// Skip SYSTEM tables
					if (row["TABLE_TYPE"].ToString() == "SYSTEM TABLE")
						continue;

					// Create EldaLio Name
					string gwName = Entity.TransformName(row["TABLE_NAME"].ToString());

					Table table;

					// Create a View or Table
					if (row["TABLE_TYPE"].ToString() == "VIEW") 
					{
						// The progress bar is stepped twice per table, once here with its name and
						// once below; skipped system tables do not step it.
						progressService.Step("View: " + gwName);
						table = new View();
					}
					else 
					{
						progressService.Step("Table: " + gwName);
						table = new Table();
					}

					// The DataStore must be set before AddColumns, which reads
					// pTable.DataStore.Database to build column labels and headers.
					table.DataStore = pTargetDataStore;
					table.DbName = row["TABLE_NAME"].ToString();
					table.Name = gwName;
					table.Alias = table.GenerateAlias();
					table.Schema = pSchemaName;
					table.DbOwner = pSchemaName;

					// Advance 1 step in the process bar
					progressService.Step();

					// Add Columns and Keys
					AddColumns(pCatalog, pSchemaName, table);
					// AddKeys returns at once when AddColumns found no columns, and such a table
					// is then left out of the store.
					AddKeys(pCatalog, pSchemaName, table);

					// -- table must have at least 1 column to be accepted
					if (table.Columns.Count != 0)
					{
						pTargetDataStore.Tables.Add(table);
					}

				}
			}
			catch (DB2Exception ex) 
			{
				// A DB2 error stops the loop and shows a warning; tables added before the error
				// stay in the store.
				Utils.MsgService.ShowWarning("DB2(AddTables): " + ex.Message, "Add Tables Error");
			}
			finally
			{
				progressService.StopProcess();
			}
		}

		#endregion

		#region Private Methods

		private void AddColumns(string pCatalog, string pSchema, Table pTable)
		{
			if (pTable == null)
				throw new ArgumentNullException("pTable");

			string[] restrictions;
			
			// Surround table name with "" if it contains a blank
			if (pTable.DbName.Contains(" "))
			{
				// A table name with a blank is wrapped in double quotes, so the name My Table is
				// passed as "My Table".
				restrictions = new string[] { pCatalog, pSchema, "\"" + pTable.DbName + "\"" };
			} 
			else
			{
				restrictions = new string[] { pCatalog, pSchema, pTable.DbName };
			}

			var schema = _connection.GetSchema("Columns", restrictions);
			var view = new DataView(schema);
			// Sorting by ORDINAL_POSITION adds the columns to the table in their defined order.
			view.Sort = "ORDINAL_POSITION";

			foreach (DataRowView row in view) 
			{
				string gwColName = Entity.TransformName(row["COLUMN_NAME"].ToString());
				
				// Create the Column
				Column col = new Column(gwColName);
				col.DbName = row["COLUMN_NAME"].ToString();
				col.DbType.LocalValue = row["DATA_TYPE_NAME"].ToString();
				col.Description = row["REMARKS"].ToString();
				// Precision is set from COLUMN_SIZE when DECIMAL_DIGITS has a value, and is 0
				// otherwise.
				if (row["DECIMAL_DIGITS"].ToString() != "")
				{
					col.Precision.LocalValue = (int)row["COLUMN_SIZE"];
				}
				else 
					col.Precision.LocalValue = 0;
				
				if (row["COLUMN_SIZE"].ToString() != "")
				{
					col.DataLength.LocalValue = (int)row["COLUMN_SIZE"];
				}
				else
				{
					col.DataLength.LocalValue = null;
				}

				// Only the exact value "NO" makes a column non-nullable; an empty or any other
				// value leaves it nullable.
				if (row["IS_NULLABLE"].ToString() == "NO") 
					col.IsNullable.LocalValue = false;
				else
					col.IsNullable.LocalValue = true;


				try
				{
					col.GwType.LocalValue = GetGwType(col.DbType.Value);

					// If Undefined, then exclude the column from reports
					// - this will allow us to continue loading the table but ignore the unsupported column
					if (col.GwType.LocalValue == GwType.Unsupported) 
					{
						col.IsExcluded.LocalValue = true;
					}
				}
				catch(GwMappingException e)
				{
					// The answer sets what happens next: null stops reading the rest of this
					// table's columns, false skips only this column, and true keeps it mapped as
					// Unsupported and excluded.
					var result = Utils.MsgService.AskQuestion(e.Message + " Map to undefined ?", "Colum mapping not found");
					if (result == null) 
						break;
					else if (result == false)
						continue;
					else 
					{
						col.GwType.LocalValue = GwType.Unsupported;
						col.IsExcluded.LocalValue = true;
					}
				}


				// With no radix, DataLength is set again from COLUMN_SIZE, and becomes null if the
				// value is not an int; with a radix, Scale comes from DECIMAL_DIGITS as a short.
				if (row["NUM_PREC_RADIX"].ToString() == "")
					col.DataLength.LocalValue = row["COLUMN_SIZE"] as int?;
				else
					col.Scale.LocalValue = row["DECIMAL_DIGITS"] as short?;
				col.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(col.DbName);
				col.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(col.DbName);
				pTable.Columns.Add(col);
			}	
		}



		private void AddIndexes(string pCatalog, string pSchema, DataStore pDataStore)
		{
			if (pDataStore == null)
				throw new ArgumentNullException("pDataStore");
			if (pSchema == null)
				throw new ArgumentNullException("pSchema");

			var restrictions = new string[] {pCatalog, pSchema};
			var schema = _connection.GetSchema("Indexes", restrictions);
			var view = new DataView(schema);
			// Sorting by table and then index keeps each index's rows together, so one pending Key
			// can collect columns until the index or table name changes.
			view.Sort = "TABLE_NAME,INDEX_NAME";

			var progressService = Utils.ProgressBarService;
			progressService.StartProcess("Synchronize Indexes: ", view.Table.Rows.Count);

			try 
			{
				String currentTableName = "";
				String currentIndexName = ""; 
				Key index = null;
				Table table = null;

				foreach (DataRowView row in view) 
				{
					var	indexName	= row["INDEX_NAME"].ToString();

					// Skip statistic results
					if (indexName == "")
						continue;

					var	tableName	= Entity.TransformName(row["TABLE_NAME"].ToString());
					
					// Is the table name in my data store? 
					if (pDataStore.Tables[tableName] != null)  
					{
						// Type has changed
						if (tableName != currentTableName) 
						{
							var newTable = (Table)pDataStore.Tables[tableName];
				
							// Skip if we already added this index
							if (newTable.Keys[indexName] != null)
								continue;

							// Add the current index to the previous table
							if (index != null) 
							{
								// The pending index belongs to the previous table, so it is added
								// before the table changes.
								table.Keys.Add(index);
								index = null;
							}

							// Change table
							currentTableName = tableName;
							currentIndexName = "";
						}
						
						var columnName	= row["COLUMN_NAME"].ToString();
						var sequence	= row["ORDINAL_POSITION"].ToString();
						var sort		= row["ASC_OR_DESC"].ToString();
						var pUnique		= row["NON_UNIQUE"].ToString();

						// Did we change the index and add it to its table?
						if (indexName != currentIndexName) 
						{
							// If new index is in the same table as previous index, is it already in the
							// table or not?
							if (table != null && table.Keys[indexName] != null)
								continue;

							// Add the current index to its table
							if (index != null) 
								table.Keys.Add(index);
							progressService.Step();

							// Create a new index
							var	unique	= pUnique == "0";
							index = new Key(indexName, unique, KeyType.NoneSpecific, true);
							currentIndexName = indexName;
						}

						// Add the columns to the index
						table = (Table)pDataStore.Tables[tableName];
						if (table == null) 
							throw new Exception("Table [" + tableName + " could not be found");

						var indexedColumn = table.Columns.GetColumnByDbName(columnName, true);

						var keyColumn = new KeyColumn(index);
						keyColumn.Direction = sort == "A"? Direction.Ascending: Direction.Descending;
						keyColumn.Column = indexedColumn;
						// The position is shifted by one, so ORDINAL_POSITION "1" gives OrderNro
						// 2.
						keyColumn.OrderNro = Convert.ToInt16(sequence) + 1;

						index.Columns.Add(keyColumn);

					}
				}

				// The last pending index has no later row to add it, so it is added here after the
				// loop.
				if (index != null) 
					table.Keys.Add(index);
			}
			finally
			{
				progressService.StopProcess();
			}
		}


		private void AddKeys(string pCatalog, string pSchema, Table pTable)
		{
			if (pTable == null)
				throw new ArgumentNullException("pTable");

			// Keys are meaningless if there are no columns
			if (pTable.Columns.Count == 0)
				return;

			var restrictions = new string[] { pCatalog, pSchema, pTable.DbName };
			var schema = _connection.GetSchema("PrimaryKeys", restrictions);
			var view = new DataView(schema);
			// Rows are sorted by KEY_SEQ, so the key's columns are added in key order; the first
			// row supplies the key name.
			view.Sort = "KEY_SEQ";

			var indexName = "";
			Key index = null;

			foreach (DataRowView row in view) 
			{
				if (indexName == "") 
				{
					indexName = row["PK_NAME"].ToString();
					index = new Key(Entity.TransformName(indexName), true, KeyType.Primary, true);
				} 
				else if (row["PK_NAME"].ToString() != indexName) 
				{
					throw new Exception("This should not happen since there is only one PK with name:" + indexName);
				}

				var	columnName	= row["COLUMN_NAME"].ToString();

				// Key columns not found among the table's columns are skipped; if none are found,
				// no primary key is added.
				var indexedColumn = pTable.Columns.GetColumnByDbName(columnName, true);
				if (indexedColumn == null)
					continue;
				// Set column to not nullable
				indexedColumn.IsNullable.LocalValue = false;
				index.Columns.Add(indexedColumn);
			}
			if (index != null && index.Columns.Count > 0)
				pTable.Keys.Add(index);
		}



		public override void AddRelations(string pSchema, Table pTable)
		{

		}


		public void AddRelations(string pCatalog, string pSchema, DataStore pDataStore)
		{
			if (pDataStore == null) 
				throw new ArgumentNullException("pDataStore");

			DataTable schema;

        	// The same catalog and schema restrict both the referenced and the referencing side,
        	// and the table name is left null, so all foreign keys within the schema are read in
        	// one call.
        	var restrictions = new string[] {pCatalog, pSchema, null, pCatalog, pSchema};
			schema = _connection.GetSchema("ForeignKeys", restrictions);
			var view = new DataView(schema);
			// Rows with the same PK_NAME and FK_NAME are adjacent after this sort, so a two-column
			// foreign key gives two rows that become one relation with two associations.
			view.Sort = "PK_NAME,FK_NAME";


			var PKName = string.Empty;
			var FKName = string.Empty;
			Relation relation = null;
			int cardinality = 0;

			foreach (DataRowView row in view) 
			{
				var PKTableName = Entity.TransformName(row["PKTABLE_NAME"].ToString());
				var FKTableName = Entity.TransformName(row["FKTABLE_NAME"].ToString());

				var relDeleteRule = row["DELETE_RULE"].ToString();
				var relUpdateRule = row["UPDATE_RULE"].ToString();

				// Unlike AddIndexes, a relation whose table or column is not in the store raises
				// an exception and ends the import.
				BaseTable tablePK = pDataStore.Tables[PKTableName];
				if(tablePK == null)
					throw new Exception("Table :" + PKTableName + " not found");
				BaseTable tableFK = pDataStore.Tables[FKTableName];
				if(tableFK == null)
					throw new Exception("Table :" + FKTableName + " not found");

				var PKDbName = Entity.TransformName(row["PK_NAME"].ToString());
				var FKDbName = Entity.TransformName(row["FK_NAME"].ToString());
				var FKcDbName = row["FKCOLUMN_NAME"].ToString();
				var PKcDbName = row["PKCOLUMN_NAME"].ToString();

				var fkc = tableFK.Columns.GetColumnByDbName(FKcDbName, true); 	
				if(fkc == null)
					throw new Exception("Column :" + FKcDbName + " not found");
				var pkc = tablePK.Columns.GetColumnByDbName(PKcDbName, true); 
				if(pkc == null)
					throw new Exception("Column :" + PKcDbName + " not found");

				cardinality++;
				var relName = PKDbName + "_" + FKDbName;
				// A new relation starts only when the pair of key names changes; the rules on
				// delete and update come from its first row.
				if (PKName != PKDbName || FKName != FKDbName)
				{
					if(relation != null)
						pDataStore.Relations.Add(relation);
					relation = new Relation();
					relation.Cardinality = RelationCardinality.OneToMany;
					relation.Name = relName;
					relation.OnDelete = ConvertAction(relDeleteRule);
					relation.OnUpdate = ConvertAction(relUpdateRule);
					PKName = PKDbName;
					FKName = FKDbName;
				}
				relation.AddAssociation(pkc, fkc); 
			}

			// Add the last relationship
			if(relation != null)
				pDataStore.Relations.Add(relation);
		}


		/// <summary>
		/// Turns DB2's numeric rule codes into framework actions: 0 Cascade, 1 Restrict, 2 SetNull,
		/// 3 NoAction; null or empty gives None.
		/// </summary>
		private static IntegrityAction ConvertAction(string pAction)
		{
            if (string.IsNullOrEmpty(pAction))
                return IntegrityAction.None;
			switch (pAction) 
			{
				case "0":
					return IntegrityAction.Cascade;
				case "1":
					return IntegrityAction.Restrict;
				case "3":
					return IntegrityAction.NoAction;
				case "2":
					return IntegrityAction.SetNull;
			}

			// Any other code shows an error and falls back to None, so the import goes on.
			Utils.MsgService.ShowError("Unkown DB2 integrity Action: " + pAction, "Unknown Integrity Action");
			return IntegrityAction.None;
		}


		#endregion Private Methods
		
		public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
		{
			if (string.IsNullOrEmpty(pQuery))
				throw new ArgumentNullException("pQuery");

			// _connection is not created here, so Connection must have been read before this
			// method is called.
			if (_connection == null)
				throw new ArgumentNullException("_connection is null");

			var adapter = new DB2DataAdapter(pQuery, _connection);
			if (pUseCommandBuilder)
			{
				// A DbCommandBuilder attaches itself to the adapter it is given, so it can build
				// the adapter's insert, update and delete commands even though the variable is not
				// used again.
				var cb = new DB2CommandBuilder(adapter);
			}
			return adapter;

		}


	}
}
