/*
 * Reads a Firebird database's schema through FbConnection.GetSchema and turns it into a DataStore
 * of tables, views, columns, primary keys, indexes and foreign-key relations. It also samples
 * distinct column values and builds data adapters. ImportDataStore opens one shared, lazily
 * created connection and runs AddTables, AddIndexes and AddRelations in that order. AddTables runs
 * AddColumns and then AddKeys for each table. The order matters because later steps look up tables
 * and columns by name in the store the earlier steps filled. Progress goes through
 * Utils.ProgressBarService and problems through Utils.MsgService.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using EldaLio.Framework;
using EldaLio.Framework.Database;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.Services;

namespace EldaLio.Database.FireBird
{
    public class FireBirdProvider : DBProvider
    {
        /// <summary>
        /// Backing field for the cached connection; every method here works on this one instance.
        /// </summary>
        private FbConnection _dbconnection;

        public FireBirdProvider()
        {
        }

        /// <summary>
        /// Creates the FbConnection from ConnectionString on first access and returns the same
        /// object afterwards, so ConnectionString is read only once.
        /// </summary>
        private FbConnection _connection
        {
            get
            {
                if (_dbconnection==null)
                {
                    _dbconnection = new FbConnection(ConnectionString);
                }
                return _dbconnection;
            }
        }


        /// <summary>
        /// Returns the same cached FbConnection as _connection, so opening or closing through
        /// Connection affects the connection that commands and GetSchema calls use.
        /// </summary>
        public override System.Data.IDbConnection Connection 
        {
            get 
            {
                return _connection;
            }
        }

        public override string Name
        {
            get
            {
                return "Firebird";
            }
        }

        /// <summary>
        /// Returns up to rowCount distinct non-null values of the column. It returns null when the
        /// column or its table is missing, when rowCount is below 1, or when Firebird raises an
        /// FbException.
        /// </summary>
        public override System.Object[] SampleColumn(Column col, int rowCount)
        {
            List<object> retVal = new List<object>();

            if (col == null || col.Table == null || rowCount < 1)
            {
                return null;
            }
            try
            {
                // FIRST n is Firebird's row limit. For column NAME, table CUSTOMER and rowCount 5
                // this gives "SELECT FIRST 5 DISTINCT NAME  FROM CUSTOMER", with the names
                // inserted as they stand.
                string strSQL = @"SELECT FIRST {2} DISTINCT {0}  FROM {1}";
                strSQL = string.Format(strSQL, col.DbName, col.Table.FullDbName, rowCount);

                Connection.Open();
                FbCommand cmd = new FbCommand(strSQL, _connection);
                FbDataReader reader = cmd.ExecuteReader();
                while ( reader.Read())
				{
					// NULL values are skipped, so the array can hold fewer than rowCount values.
					if (!reader.IsDBNull(0))
                    {
                        retVal.Add(reader[0]);
                    }
				}
                reader.Close();
            }
            catch (FbException ) 
            {
                return null;
            }
            finally
            {
                // Runs on success and after an FbException; any other exception still propagates,
                // but only after the connection is closed.
                Connection.Close();
            }

            return retVal.ToArray();
        }

		/// <summary>
		/// Builds a new DataStore around a clone of pDatabase and fills it from the live schema.
		/// </summary>
		public override DataStore ImportDataStore(EldaLio.Framework.Database.Database pDatabase, DataStore pOriginalDataStore)
        {
            if (pDatabase == null)
            {
                throw new ArgumentNullException("pDatabase");
            }
            DataStore tmpTargetStore;
            tmpTargetStore = new DataStore();
            tmpTargetStore.Database = CloneDatabase(pDatabase);

            // Opens the connection only when it is neither open nor in the middle of connecting.
            if (Connection.State != ConnectionState.Open && Connection.State != ConnectionState.Connecting)
            {
                Connection.Open();
            }
            try
            {
                // Empty catalog and schema are passed, so each imported table gets an empty Schema
                // and DbOwner; tables must exist before indexes and relations can be attached to
                // them.
                AddTables("", "", tmpTargetStore);
                AddIndexes(tmpTargetStore);
                AddRelations("", tmpTargetStore);
            }
            finally
            {
                // Runs in finally, so CloseConnection is reached even when one of the three steps
                // throws.
                CloseConnection();
            }
            return tmpTargetStore;
        }



        /// <summary>
        /// Reads the "Tables" schema collection, skips system tables, and creates a View or a Table
        /// for each remaining row. Each one is filled with its columns and primary key and added
        /// only if it has at least one column. An FbException is shown as a warning and ends the
        /// loop, and tables added before it stay in the store.
        /// </summary>
        public override void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore)
        {
            IProgressBarService ppf = Utils.ProgressBarService;
            try
            {
                DataTable schemaTables = _connection.GetSchema("Tables");

                ppf.StartProcess("Synchronize Tables: ", schemaTables.Rows.Count);

                foreach (DataRow tblrow in schemaTables.Rows)
                {
                    string tableType = tblrow["IS_SYSTEM_TABLE"].ToString();
                    // IS_SYSTEM_TABLE is compared as text; only "0" is imported.
                    if (tableType != "0") continue;
                    string tblName = EldaLio.Framework.Generic.Entity.TransformName(tblrow["TABLE_NAME"].ToString());
                    Table table;
                    if (tblrow["TABLE_TYPE"].ToString() == "VIEW")
                    {
                        ppf.Step("View: " + tblName);
                        table = new View();
                    }
                    else
                    {
                        // Each imported object advances the progress bar twice, once here with a
                        // label and once with the bare Step below.
                        ppf.Step("Table: " + tblName);
                        table = new Table();
                    }
                    // DataStore is set before AddColumns, which reaches the Database through
                    // pTable.DataStore to build labels and headers.
                    table.DataStore = pTargetDataStore;
                    table.DbName = tblrow["TABLE_NAME"].ToString();
                    table.Name = EldaLio.Framework.Generic.Entity.TransformName(tblrow["TABLE_NAME"].ToString());
                    table.Alias = table.GenerateAlias();
                    table.Schema = pSchemaName;
                    table.DbOwner = pSchemaName;
                    ppf.Step();
                    // Columns must come first: AddKeys returns early for a table with no columns
                    // and looks up key columns by DbName.
                    AddColumns(table);
                    AddKeys(table);
                    // A table whose columns were all skipped, for example all arrays, or whose
                    // column loop was cancelled with nothing added, is left out.
                    if (table.Columns.Count > 0)
                    {
                        pTargetDataStore.Tables.Add(table);
                    }
                }
            }
            catch (FbException ex)
            {
                Utils.MsgService.ShowWarning("Firebird(AddTables): " + ex.Message, "Add Tables Error");
            }
            finally
            {
                ppf.StopProcess();
            }

        }

        /// <summary>
        /// Reads one table's columns in ORDINAL_POSITION order and adds them to pTable. Index 2 of
        /// the restriction array holds the table name, and the earlier entries stay null.
        /// </summary>
        private void AddColumns(Table pTable)
        {
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }
            DataTable schemaColumns;
            string[] restrColumns = new string[3];
            restrColumns[2] =  pTable.DbName;
            schemaColumns = _connection.GetSchema("Columns", restrColumns);

            DataView thisView = new DataView(schemaColumns);
            thisView.Sort = "ORDINAL_POSITION";

		    foreach(DataRow colrow in thisView.ToTable().Rows)
		    {
                string coldbName = colrow["COLUMN_NAME"].ToString();
                string colName = EldaLio.Framework.Generic.Entity.TransformName (coldbName);
                string isArray = colrow["IS_ARRAY"].ToString();
                // Array columns are reported and skipped, so they never reach the table.
                if(isArray=="True")
                {
                    EldaLio.Framework.Utils.MsgService.ShowWarning
                    		("Arrays DataTypes are not suported. Column : ["+
                    		colName+"] will be ignored","Arrays not Supported");
                    continue;
                }
				Column col = new EldaLio.Framework.DBRepository.Column (colName);
                col.DbName = coldbName;
                col.DbType.LocalValue = colrow["COLUMN_DATA_TYPE"].ToString();

                string computed_source = colrow["COMPUTED_SOURCE"].ToString();
                
                col.Description = colrow["DESCRIPTION"].ToString();
				
			    // A first value for the length; the COLUMN_SIZE branch below always overwrites it,
			    // and the CHARACTER_MAXIMUM_LENGTH branch may again.
			    col.DataLength.LocalValue = (int)colrow["CHARACTER_OCTET_LENGTH"];
		    
                // A DBNull precision reads as an empty string and leads to 0. A reported precision
                // of 0 becomes 18, and any other value is kept.
                if(colrow["NUMERIC_PRECISION"].ToString()!="")
                {
                    col.Precision.LocalValue =  (int)colrow["NUMERIC_PRECISION"];
                    if(col.Precision.LocalValue==0 && col.Precision.LocalValue!=null)
                    {
                        col.Precision.LocalValue = 18;
                    }
                }
                else
                {
                    col.Precision.LocalValue = 0;                    
                }
                // A reported size of 0 becomes 37, and a DBNull size leaves the length null.
                if(colrow["COLUMN_SIZE"].ToString()!="")
                {
                    col.DataLength.LocalValue = (int)colrow["COLUMN_SIZE"];
                    if(col.DataLength.LocalValue==0 && col.DataLength.LocalValue!=null)
                    {
                        col.DataLength.LocalValue = 37;
                    }
                }
                else
                {
                    col.DataLength.LocalValue = null;
                }
				// Only the text "False" marks a column as not nullable; any other value, DBNull
				// included, leaves it nullable.
				if(colrow["IS_NULLABLE"].ToString()=="False")
				{
					col.IsNullable.LocalValue = false;
				}
				else
				{
					col.IsNullable.LocalValue = true;
				}
				// A COMPUTED BY column keeps its formula in Comments and is made read-only and
				// left out of inserts and updates.
				if (!string.IsNullOrEmpty(computed_source))
                {
                    col.Comments = "COMPUTED BY Column. Formula:"+computed_source;
                    col.IsReadOnly.LocalValue = true;
                    col.ExcludeFromInsert.LocalValue = true;
                    col.ExcludeFromUpdate.LocalValue = true;
                }
                try
                {
                    // A type that maps to GwType.Unsupported is still added, but marked as
                    // excluded.
                    col.GwType.LocalValue = this.GetGwType(col.DbType.Value);
                    if (col.GwType.LocalValue == GwType.Unsupported)
                    {
					    col.IsExcluded.LocalValue = true;
                    }
                }
                catch (GwMappingException ex)
                {
                    // There are three outcomes. A null answer ends this table's column loop, so
                    // later columns are dropped while earlier ones stay. False skips only this
                    // column. True keeps it as Unsupported and excluded.
                    bool? answer = Utils.MsgService.AskQuestion(ex.Message + " Map to undefined ?", "Colum mapping not found");
                    if (answer == null)
                    {
                        break;
                    }
                    if (answer==false)
                    {
                        continue;
                    }
                    else
                    {
                        col.GwType.LocalValue = GwType.Unsupported;
                        col.IsExcluded.LocalValue = true;
                    }
                }
                // When NUMERIC_SCALE is null, the length comes from CHARACTER_MAXIMUM_LENGTH;
                // otherwise the scale is taken from NUMERIC_SCALE.
                if (colrow["NUMERIC_SCALE"] == null)
				{
                    col.DataLength.LocalValue = (int)colrow["CHARACTER_MAXIMUM_LENGTH"];
				}
                else
                {
                    col.Scale.LocalValue = (int)colrow["NUMERIC_SCALE"];
                }

                // Label and header are built from DbName by the owning Database, so
                // pTable.DataStore.Database must already be set.
                col.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(col.DbName);
                col.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(col.DbName); 
				pTable.Columns.Add(col);
		    }
        }

        /// <summary>
        /// Walks the "IndexColumns" rows sorted by table, index and position, and turns each run of
        /// rows with the same index name into a Key. Uniqueness and direction come from the
        /// matching "Indexes" row. Primary-key indexes (RDB$PRIMARY) are left to AddKeys, and RDB$
        /// system tables and tables missing from the store are skipped.
        /// </summary>
        private void AddIndexes(DataStore pDataStore)
        {
            if(pDataStore==null)
            {
                throw new ArgumentNullException("pDataStore");
            }

            DataTable schemaIndexes = _connection.GetSchema("Indexes");

            DataView thisView = new DataView(_connection.GetSchema("IndexColumns"));
            thisView.Sort = "TABLE_NAME,INDEX_NAME,ORDINAL_POSITION";

            IProgressBarService ppf = Utils.ProgressBarService;
            ppf.StartProcess("Synchronize Indexes: ", thisView.Table.Rows.Count);
            // currTable and currKey mark the group being read, and currKeyObj is the pending Key.
            // It is added to table when the index changes and once more after the loop.
            string currTable = "";
            string currKey = "";
            try
            {
                Key currKeyObj = null;
                Table table = null;
                foreach (DataRow indxrow in thisView.ToTable().Rows)
                {
                    string indxName = indxrow["INDEX_NAME"].ToString();
                    if(indxName.StartsWith("RDB$PRIMARY"))
                        continue;
                    string tableName = indxrow["TABLE_NAME"].ToString();
                    if(tableName.StartsWith("RDB$")) continue;
                    if(pDataStore.Tables.FindByDbName(tableName)==null)continue;

                    // When the table changes, an index the new table already has is skipped, and
                    // the pending key is added to the previous table.
                    if(tableName!=currTable)
                    {
                        Table tbl = (Table)pDataStore.Tables.FindByDbName(tableName);
                        if(tbl.Keys[indxName]!=null)
                            continue;
                        if(currKeyObj!=null)
                        {
                            table.Keys.Add(currKeyObj);
                            currKeyObj = null;
                        }
                        currTable = tableName;
                        currKey = "";
                    }
					string columnName = indxrow["COLUMN_NAME"].ToString();
                    string sKeyOrder = indxrow["ORDINAL_POSITION"].ToString();
                    // Select returns an array, so [0] throws IndexOutOfRangeException if no
                    // "Indexes" row has this name.
                    DataRow indexRow = schemaIndexes.Select("INDEX_NAME = '" + indxName + "'")[0];
                    // INDEX_TYPE "1" means descending; any other value is treated as ascending.
                    string sDescending = indexRow["INDEX_TYPE"].ToString() == "1" ? "1" : "0"; 
                    string sUnique = indexRow["IS_UNIQUE"].ToString();

                    // A new index name adds the pending key, unless the current table already
                    // holds a key with that name, and then starts a non-primary Key that is unique
                    // only when IS_UNIQUE is "1".
                    if (indxName != currKey)
                    {
                        if(table!=null && table.Keys[indxName]!=null)
                            continue;

                        if (currKeyObj != null)
                        {
                            table.Keys.Add(currKeyObj);
                        }
                        ppf.Step();
                        bool isUnique = sUnique == "1";
                        currKeyObj = new Key(EldaLio.Framework.Generic.Entity.TransformName(indxName), isUnique, 
                            KeyType.Other, true);
                        currKey = indxName;
                    }

                    // The table is looked up again for every row so that the table variable
                    // follows currTable.
                    table = (Table)pDataStore.Tables.FindByDbName(currTable);
                    if (table==null)
                    {
                        throw new Exception("Table ["+currTable+" could not be found");
                    }
                    Column keyColumn = (Column) table.Columns.GetColumnByDbName(columnName,true);

                    KeyColumn keyCol = new KeyColumn(currKeyObj);

                    if (sDescending == "0")
                    {
                        keyCol.Direction = Direction.Ascending;
                    }
                    else
                    {
                        keyCol.Direction = Direction.Descending;
                    }
                    keyCol.Column = keyColumn;
                    // ORDINAL_POSITION is stored plus one, so position 0 becomes OrderNro 1.
                    keyCol.OrderNro = System.Convert.ToInt16(sKeyOrder)+1;
                    currKeyObj.Columns.Add(keyCol);
                }
                //Adding the las one
				if(currKeyObj != null)
				{
					table.Keys.Add(currKeyObj);
				}
            }
            finally
            {
                ppf.StopProcess();
            }
        }


        /// <summary>
        /// Builds the table's primary key from the "PrimaryKeys" collection, filtered by table name
        /// and sorted by ORDINAL_POSITION. The first row's PK_NAME names the Key, and a different
        /// name in any later row throws. Each key column is forced to not nullable. Columns not
        /// found are skipped, and the key is added only if it has at least one column.
        /// </summary>
        private void AddKeys(Table pTable)
        {
            if(pTable==null)
            {
                throw new ArgumentNullException("pTable");
            }
            
            // Tables with no columns get no key, because AddTables would not add them anyway.
            if(pTable.Columns.Count==0) return;
            
            DataTable schemaKeys;
            string[] restrColumns = new string[3];
            restrColumns[2] =  pTable.DbName;
            schemaKeys = _connection.GetSchema("PrimaryKeys", restrColumns);

            DataView thisView = new DataView(schemaKeys);
            thisView.Sort =  "ORDINAL_POSITION";
			string currKey = "";
			Key key = null;
            foreach(DataRow indxrow in thisView.ToTable().Rows)
            {
				if(currKey=="")
				{
					currKey = indxrow["PK_NAME"].ToString();
					key = new Key(EldaLio.Framework.Generic.Entity.TransformName(currKey), true,
						KeyType.Primary,true);
				}
				else
				{
					if(indxrow["PK_NAME"].ToString()!=currKey)
						throw new Exception("This should not happen since there is only one PK with name:"+currKey);
				}
				string columnName = indxrow["COLUMN_NAME"].ToString();
				Column col = pTable.Columns.GetColumnByDbName(columnName,true);
				if(col == null) continue;
				col.IsNullable.LocalValue = false;
				key.Columns.Add(col);
            }
			if(key != null && key.Columns.Count > 0)
			{
				pTable.Keys.Add(key);
			}

        }

        public override void AddRelations(string pSchema, Table pTable)
        {

        }

        /// <summary>
        /// Reads the "ForeignKeyColumns" rows sorted by constraint and position. Each run with the
        /// same referenced table and constraint name becomes one OneToMany Relation, with one
        /// column pair per row. Delete and update rules come from the matching "ForeignKeys" row. A
        /// missing table or column throws, which ends the whole import.
        /// </summary>
        public void AddRelations(string pSchema, DataStore pDataStore)
        {
            if(pDataStore==null)
            {
                throw new ArgumentNullException("pDataStore");
            }
            DataTable schemaFks;
            schemaFks = _connection.GetSchema("ForeignKeys");

            DataView thisView = new DataView(_connection.GetSchema("ForeignKeyColumns"));
            thisView.Sort =  "CONSTRAINT_NAME,ORDINAL_POSITION";

			string currProPk = string.Empty;
			string currProFk = string.Empty;
			Relation currRelation = null;
            int keyCounter = 0;
            foreach(DataRow relrow in thisView.ToTable().Rows)
            {
                string pkTable = 
                    EldaLio.Framework.Generic.Entity.TransformName (relrow["REFERENCED_TABLE_NAME"].ToString());
                string fkTable = 
                    EldaLio.Framework.Generic.Entity.TransformName (relrow["TABLE_NAME"].ToString());

                // [0] throws IndexOutOfRangeException if no "ForeignKeys" row matches the
                // constraint name.
                DataRow fkRow = schemaFks.Select("CONSTRAINT_NAME = '" + relrow["CONSTRAINT_NAME"] + "'")[0];
                string deleteRule = fkRow["DELETE_RULE"].ToString();
                string updateRule = fkRow["UPDATE_RULE"].ToString();

                // Tables are found by their transformed names, because AddTables stores Name as
                // TransformName of the database name.
                BaseTable pkTableObj = 
                    (BaseTable)pDataStore.Tables[pkTable];
                if(pkTableObj==null)
                {
                    throw new Exception("Table :"+pkTable+" not found");
                }

                BaseTable fkTableObj = 
                    (BaseTable)pDataStore.Tables[fkTable];
                if (fkTableObj==null)
                {
                    throw new Exception("Table :"+fkTable+" not found");
                }

                string pkName = pkTable;
                string fkName = EldaLio.Framework.Generic.Entity.TransformName (relrow["CONSTRAINT_NAME"].ToString());
                string fkColumnName = relrow["COLUMN_NAME"].ToString();
                string pkColumnName = relrow["REFERENCED_COLUMN_NAME"].ToString();

                Column fkColumn = fkTableObj.Columns.GetColumnByDbName(fkColumnName,true);
                if(fkColumn == null)
                {
                    throw new Exception("Column :" + fkColumnName + " not found");
                }
                Column pkColumn = pkTableObj.Columns.GetColumnByDbName(pkColumnName, true);
                if(pkColumn == null)
                {
                    throw new Exception("Column :" + pkColumnName + " not found");
                }

                keyCounter++;

                string tmpRelName;
                // The relation name is the transformed referenced table name, an underscore and
                // the transformed constraint name.
                tmpRelName = pkName+"_"+ fkName;
				// A change in either the referenced table or the constraint name closes the
				// current relation and starts a new one.
				if(currProPk!=pkName 
					|| currProFk!=fkName)
				{
					if(currRelation!=null)
					{
						pDataStore.Relations.Add (currRelation);
					}
					currRelation = new Relation();
					currRelation.Cardinality = RelationCardinality.OneToMany;
					currRelation.Name = tmpRelName;
					currRelation.OnDelete = ConvertAction(deleteRule);
					currRelation.OnUpdate = ConvertAction(updateRule);
					currProPk = pkName;
					currProFk = fkName;
				}
				currRelation.AddAssociation (pkColumn,fkColumn);
            }
			// The last relation is still pending after the loop and has to be added here.
			if(currRelation != null)
			{
				pDataStore.Relations.Add (currRelation);
			}
        }

        /// <summary>
        /// Maps a rule text without regard to case: null or empty gives NoAction, and CASCADE,
        /// RESTRICT and SET NULL map to their actions. Any other text shows an error and returns
        /// NoAction.
        /// </summary>
        static IntegrityAction ConvertAction(string pAction)
        {
            if (string.IsNullOrEmpty(pAction))
            {
                return IntegrityAction.NoAction;
            }
            switch(pAction.ToUpper())
            {
                case "CASCADE":
                    return IntegrityAction.Cascade;
                case "RESTRICT":
                    return IntegrityAction.Restrict;
                case "SET NULL":
                    return IntegrityAction.SetNull;
                default:
                    EldaLio.Framework.Utils.MsgService.ShowError("Unkown FireBird integrity Action: "+ pAction,
                            "Unknown Integrity Action");
                    return IntegrityAction.NoAction;
            }
        }

        /// <summary>
        /// Creates an FbDataAdapter for pQuery on the cached connection. When asked, an
        /// FbCommandBuilder bound to the adapter supplies its insert, update and delete commands;
        /// the builder needs no reference here because it attaches itself to the adapter.
        /// </summary>
        public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
        {
            if (string.IsNullOrEmpty(pQuery))
            {
                throw new ArgumentNullException("pQuery");
            }
            if (_connection==null)
            {
                throw new ArgumentNullException("_connection is null");
            }
            FbDataAdapter retVal = new FbDataAdapter(pQuery,_connection);
            if (pUseCommandBuilder)
            {
                FbCommandBuilder cmd = new FbCommandBuilder(retVal);
            }
            return retVal;
        }

    }
}
