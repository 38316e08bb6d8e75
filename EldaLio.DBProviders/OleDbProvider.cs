/*
 * Reads table, view, column, key, index and foreign-key metadata from an OLE DB source into a new
 * DataStore, and also builds data adapters and value samples on the same connection.
 * ImportDataStore opens the cached connection, works out catalog and schema, and calls AddTables.
 * AddTables fills each table through AddColumns, then AddKeys, then AddIndexes, and then adds
 * views. Once every table is in the DataStore, AddRelations runs per table, because it looks up
 * both ends of a foreign key there. Column type codes become OleDbType names, which the mapping
 * list installed by the constructor ties to GwType values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using EldaLio.Framework.Database;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using static EldaLio.Framework.Utils;
using Column = EldaLio.Framework.DBRepository.Column;
using DbType = EldaLio.Framework.DBProvider.DbType;
using IDbConnection = System.Data.IDbConnection;

namespace EldaLio.DBProviders
{
    public class OleDbProvider : DBProvider
    {
        /// <summary>
        /// Set by ImportDataStore from the "Schema" extended option and copied onto each imported
        /// table's Schema; the schema-rowset filters use the user name from the connection string
        /// instead.
        /// </summary>
        public string _schemaName;
        /// <summary>
        /// Set by ImportDataStore from INITIAL CATALOG in the connection string, upper-cased, or
        /// otherwise from the "Database" extended option of the original DataStore.
        /// </summary>
        public string _catalog;

        /// <summary>
        /// One connection object per provider instance, shared by every schema query, sample and
        /// adapter below.
        /// </summary>
        private OleDbConnection _dbconnection;

        private OleDbConnection _connection
        {
            get
            {
                if (_dbconnection == null)
                {
                    // ConnectionString is read only here, on first access; changing it later does
                    // not affect the connection object already cached.
                    _dbconnection = new OleDbConnection(ConnectionString);
                }

                return _dbconnection;
            }
        }

        /// <summary>
        /// Returns the same cached instance as _connection, so opening it here makes the schema
        /// queries in AddTables and AddRelations work, since GetOleDbSchemaTable needs an open
        /// connection.
        /// </summary>
        public override IDbConnection Connection
        {
            get
            {
                return _connection;
            }
        }

        public OleDbProvider()
        {
            // Installs the type-name table built by GetStandardOleDbMappings as this provider's
            // Mappings.
            Mappings = GetStandardOleDbMappings();
        }

        public override string Name
        {
            get
            {
                return "OleDb";
            }
        }

        /// <summary>
        /// Import a database objects from the database system defined by the provider
        /// This othe import-export package wizard that is part of the Microsoft SQL 2000 and above
        /// provide the same functionality only more elaborate. As long as we support ODBCand OleDB through the visual tools 
        /// we you not have to use this, When we start implementing custom providers such as Firebird or DB2 we will have to it. 
        ///
        /// The OleDB process it self does not align directly with the structure we have Database Schemas are not supported by this simple implementation
        /// </summary>
        /// <param name="pDatabase">The Database to which to import the tables. This also </param>
        /// <returns></returns>
        public override DataStore ImportDataStore(EldaLio.Framework.Database.Database pDatabase, DataStore pOriginalDataStore)
        {
            if (pDatabase == null)
                throw new ArgumentNullException("pDatabase");

            if (pOriginalDataStore == null)
                throw new ArgumentNullException("pOriginalDataStore");

            // The result is a fresh DataStore; pOriginalDataStore only supplies the extended
            // options read below and receives no tables.
            DataStore vTable_sql = new DataStore();
            vTable_sql.Database = CloneDatabase(pDatabase);
            // The connection is opened once for the whole import and closed by the finally block
            // after tables and relations have been read.
            Connection.Open();
            // For example, "Provider=SQLOLEDB;Initial Catalog=Sales;User ID=app" yields "SALES".
            _catalog = GetCatalog(ConnectionString);
            try
            {
                if (string.IsNullOrEmpty(_catalog))
                {
                    // Falls back to the stored "Database" option only when the connection string
                    // has no INITIAL CATALOG entry.
                    _catalog = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Database", "");
                }

                _schemaName = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Schema", "");
                // Every table and view must be in vTable_sql before relations are read, because
                // AddRelations finds both ends of a foreign key by DbName in the DataStore and
                // skips any pair it cannot find.
                AddTables(_catalog, _schemaName, vTable_sql);
                foreach (Table vTable in vTable_sql.Tables)
                {
                    // Views are in Tables too, so this also queries foreign keys for each view.
                    AddRelations(GetSchemaName(ConnectionString), vTable);
                }
            }
            finally
            {
                CloseConnection();
            }


            return vTable_sql;
        }

        /// <summary>
        /// Reads distinct non-null values of one column. It returns null for a null column, a
        /// column without a table, pRowCount below 1, or any OleDbException.
        /// </summary>
        public override object[] SampleColumn(EldaLio.Framework.DBRepository.Column pColumn, int pRowCount)
        {
            List<object> vResult = new List<object>();
            if (pColumn == null || pColumn.Table == null || pRowCount < 1)
            {
                return null;
            }

            try
            {
                // DISTINCT makes the sample a list of different values. Column and table DbName
                // are inserted exactly as stored.
                string vSql = @"SELECT DISTINCT {0} FROM {1}";
                vSql = string.Format(vSql, pColumn.DbName, pColumn.Table.DbName);
                Connection.Open();
                var vCommand = new OleDbCommand(vSql, _connection);
                OleDbDataReader vReader = vCommand.ExecuteReader();
                // The counter stops the loop after at most eleven rows (i runs from 0 to 10),
                // whatever pRowCount is above zero. Null rows are skipped but still use up one of
                // those reads.
                for (int i = 0; vReader.Read() && i <= 10; i++)
                {
                    if (!vReader.IsDBNull(0))
                    {
                        vResult.Add(vReader[0]);
                    }
                }

                vReader.Close();
            }
            catch (OleDbException)
            {
                // Callers see the same null here as for invalid arguments.
                return null;
            }
            finally
            {
                CloseConnection();
            }

            // A column whose sampled values are all null gives an empty array, not null.
            return vResult.ToArray();
        }

        public override void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore)
        {
            object[] vTablefilter;
            Table vTable;

            // The schema filter comes from the user name in the connection string; pSchemaName is
            // only stored on each table.
            string vSchemaName = GetSchemaName(ConnectionString);


            if (string.IsNullOrEmpty(vSchemaName))
            {
                // OLE DB Tables restrictions are catalog, schema, table name and table type; null
                // means unrestricted, and "TABLE" leaves out views and system tables.
                vTablefilter = new object[] { null, null, null, "TABLE" };
            }
            else
            {
                vTablefilter = new object[] { null, vSchemaName, null, "TABLE" };
            }

            try
            {
                var vTableSet = _connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, vTablefilter);

                // The total comes from the row count, Step runs once per row, and StopProcess in
                // the finally block ends the bar even after an error.
                ProgressBarService.StartProcess("Synchronize Tables: ", vTableSet.Rows.Count);

                foreach (DataRow vRow in vTableSet.Rows)
                {
                    vTable = new Table();
                    vTable.DataStore = pTargetDataStore;
                    vTable.DbName = vRow["TABLE_NAME"].ToString();
                    // DbName keeps the raw name used for later lookups by DbName; Name is the
                    // transformed display name.
                    vTable.Name = Entity.TransformName(vRow["TABLE_NAME"].ToString());
                    vTable.Alias = vTable.GenerateAlias();
                    vTable.Schema = pSchemaName;
                    ProgressBarService.Step("Table: " + vTable.DbName);
                    //---------------------------------------
                    AddColumns(vSchemaName, vTable);
                    AddKeys(vSchemaName, vTable);
                    AddIndexes(vSchemaName, vTable);
                    //-------------------------------------
                    if (vTable.Columns.Count != 0)
                    {
                        // Tables that end up with no columns, such as ones whose every column was
                        // skipped in AddColumns, are left out.
                        pTargetDataStore.Tables.Add(vTable);
                    }
                }
            }
            catch (OleDbException e)
            {
                // The catch sits outside the loop, so an OleDbException for one table stops all
                // remaining tables; views are still read afterwards.
                MsgService.ShowError(e, "oleDbProvider(AddTables): ", "Add tables Error");
            }
            finally
            {
                ProgressBarService.StopProcess();
            }

            {
                // The Views restrictions are catalog, schema and name, all left open here, so
                // views are not filtered by schema; views get columns but no keys, indexes or
                // Schema.
                vTablefilter = new object[] { null, null, null };
                try
                {
                    var vview = _connection.GetOleDbSchemaTable(OleDbSchemaGuid.Views, vTablefilter);
                    foreach (DataRow vRow in vview.Rows)
                    {
                        vTable = new View();
                        vTable.DbName = vRow["TABLE_NAME"].ToString();
                        vTable.DataStore = pTargetDataStore;
                        vTable.Name = Entity.TransformName(vRow["TABLE_NAME"].ToString());
                        vTable.Alias = vTable.GenerateAlias();
                        AddColumns(vSchemaName, (View)vTable);
                        if (vTable.Columns.Count != 0)
                        {
                            pTargetDataStore.Tables.Add(vTable);
                        }
                    }
                }
                catch (OleDbException e)
                {
                    MsgService.ShowException(e, "oleDbProvider(Addviews): ", "Add View Error");
                }
            }
        }

        private void AddColumns(string pSchema, Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            object[] vColumnfilter;
            if (string.IsNullOrEmpty(pSchema))
            {
                // OLE DB Columns restrictions are catalog, schema, table name and column name;
                // only the table, and the schema when known, are restricted.
                vColumnfilter = new object[] { null, null, pTable.DbName, null };
            }
            else
            {
                vColumnfilter = new object[] { null, pSchema, pTable.DbName, null };
            }

            var vColumnSet = _connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, vColumnfilter);

            var vDv = new DataView(vColumnSet);
            // Sorting by ORDINAL_POSITION adds columns in table order regardless of the order the
            // provider returns them in.
            vDv.Sort = "ORDINAL_POSITION";
            foreach (DataRow vRow in vDv.ToTable().Rows)
            {
                string vColumnName = vRow["COLUMN_NAME"].ToString();
                var vColumn = new Column(Entity.TransformName(vColumnName));
                vColumn.DbName = vColumnName;
                // DATA_TYPE holds an OLE DB type code that becomes an OleDbType name, for example
                // 3 to "Integer" or 202 to "VarWChar". That name is then matched against the
                // mapping entries.
                vColumn.DbType.LocalValue = GetDbTypeName(Convert.ToInt16(vRow["DATA_TYPE"].ToString()));
                // A DBNull field turns into "" with ToString, so a missing length leaves
                // DataLength untouched, while missing precision or scale becomes 0.
                if (vRow["CHARACTER_MAXIMUM_LENGTH"].ToString() != "")
                {
                    vColumn.DataLength.LocalValue = int.Parse(vRow["CHARACTER_MAXIMUM_LENGTH"].ToString());
                }

                if (vRow["NUMERIC_PRECISION"].ToString() != "")
                {
                    vColumn.Precision.LocalValue = int.Parse(vRow["NUMERIC_PRECISION"].ToString());
                }
                else
                {
                    vColumn.Precision.LocalValue = 0;
                }

                if (vRow["NUMERIC_SCALE"].ToString() != "")
                {
                    vColumn.Scale.LocalValue =
                        int.Parse(vRow["NUMERIC_SCALE"].ToString());
                }
                else
                {
                    vColumn.Scale.LocalValue = 0;
                }

                // IS_NULLABLE is boolean, so ToString gives "False" or "True"; any other value,
                // including DBNull, is treated as nullable.
                if (vRow["IS_NULLABLE"].ToString() == "False")
                {
                    vColumn.IsNullable.LocalValue = false;
                }
                else
                {
                    vColumn.IsNullable.LocalValue = true;
                }

                try
                {
                    vColumn.GwType.LocalValue = GetGwType(vColumn.DbType.Value);
                }
                catch (GwMappingException vEx)
                {
                    // A three-way answer: no answer (null) stops reading the rest of this table's
                    // columns and keeps those already added; false skips only this column; true
                    // maps it to Unsupported.
                    bool? vAnswer =
                        MsgService.AskQuestion(
                            vEx.Message + " Field type " + vColumn.DbType.Value +
                            " is not found, map to Undefined ? ", "Colum mapping not found");
                    if (!vAnswer.HasValue)
                    {
                        break;
                    }
                    else if (vAnswer.HasValue && vAnswer == false)
                    {
                        continue;
                    }

                    vColumn.GwType.LocalValue = GwType.Unsupported;
                }

                if (vColumn.GwType.Value == GwType.String)
                {
                    // A string column read with length 0 gets 6500, so it still has a usable size.
                    if (vColumn.DataLength.LocalValue == 0)
                    {
                        vColumn.DataLength.LocalValue = 6500;
                    }
                }

                // Requires pTable.DataStore.Database to be set, which ImportDataStore does before
                // AddTables runs.
                vColumn.Label.LocalValue =
                    pTable.DataStore.Database.MakeColumnPromptLabel(vColumn.DbName);
                vColumn.GridHeader.LocalValue =
                    pTable.DataStore.Database.MakeColumnHeader(vColumn.DbName);
                pTable.Columns.Add(vColumn);
            }
        }

        private void AddIndexes(string pSchemaName, Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            if (pTable.Columns.Count == 0)
                throw new Exception("(OleDbprovider)AddIndexes : Table contains no columns. Table is:" + pTable.Name);

            object[] indexfilter;
            if (string.IsNullOrEmpty(pSchemaName))
            {
                // OLE DB Indexes restrictions are catalog, schema, index name, type and table
                // name, so the table name goes in the fifth slot.
                indexfilter = new object[] { null, null, null, null, pTable.DbName };
            }
            else
            {
                indexfilter = new object[] { null, pSchemaName, null, null, pTable.DbName };
            }

            var indexSet = _connection.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes, indexfilter);

            var deft = new DataView(indexSet);
            // This sort groups each index's rows together in column order, so a change of
            // INDEX_NAME between rows marks the start of the next index.
            deft.Sort = "TABLE_NAME,INDEX_NAME,ORDINAL_POSITION";
            string vOldvalue = "";
            string vIndexName = "";
            string vIndexNameRead = "";

            int keycnt = 0;
            Key vKey = null;

            foreach (DataRow vRow in deft.ToTable().Rows)
            {
                // Primary-key indexes are skipped here because AddKeys builds the primary key from
                // the Primary_Keys rowset.
                if (!(vRow["PRIMARY_KEY"].ToString().ToLower() == "true"))
                {
                    vIndexName = vRow["INDEX_NAME"].ToString();
                    if (!EldaLio.Framework.Utils.IsGuid(vIndexName))
                    {
                        string vTableName = vRow["TABLE_NAME"].ToString();
                        // A change of table name clears the last index name read, so the next row
                        // always starts a new key.
                        if (vTableName != vOldvalue)
                        {
                            vOldvalue = vTableName;
                            vIndexNameRead = "";
                        }

                        string vColumnName = vRow["COLUMN_NAME"].ToString();
                        string vOrdinal = vRow["ORDINAL_POSITION"].ToString();
                        string vCollation = vRow["COLLATION"].ToString();
                        string vUnique = vRow["UNIQUE"].ToString();
                        Column vColumn = pTable.Columns.GetColumnByDbName(vColumnName);
                        // When a new index name appears, the key built so far is stored before the
                        // next one starts.
                        if (vIndexNameRead != vIndexName)
                        {
                            if (vKey != null)
                            {
                                pTable.Keys.Add(vKey);
                                vKey = null;
                            }

                            keycnt++;

                            // The skipped row leaves vKey null and vIndexNameRead unchanged, so
                            // every later row of an index whose name already exists hits this
                            // check again and is skipped too.
                            if (pTable.Keys.Exists(vIndexName))
                                continue;

                            vKey = new Key(Entity.TransformName(vIndexName),
                                (vUnique.ToUpper() == "TRUE" ? true : false), KeyType.Index, true);
                            vIndexNameRead = vIndexName;
                        }

                        // Now Add the Keycolumn to the key.
                        var vkeycol = new KeyColumn(vKey);
                        // In the OLE DB COLLATION column, 1 means ascending; any other value,
                        // including an empty one, is treated as descending here.
                        if (vCollation == "1")
                        {
                            vkeycol.Direction = Direction.Ascending;
                        }
                        else
                        {
                            vkeycol.Direction = Direction.Descending;
                        }

                        vkeycol.OrderNro = Convert.ToInt32(vOrdinal);
                        vkeycol.Column = vColumn;
                        vKey.Columns.Add(vkeycol);
                    }
                }
            }

            // The last key has no following name change to store it, so it is added after the
            // loop.
            if (vKey != null)
            {
                pTable.Keys.Add(vKey);
            }
        }

        private void AddKeys(string pSchemaName, Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            if (pTable.Columns.Count == 0)
                throw new Exception("(OleDbprovider)Addkeys : Table contains no columns. Table is:" + pTable.Name);

            object[] vSchemaInfo;
            // A null pSchemaName takes the else branch and passes null, which is also no
            // restriction.
            if (pSchemaName == "")
            {
                vSchemaInfo = new object[] { null, null, pTable.DbName };
            }
            else
            {
                vSchemaInfo = new object[] { null, pSchemaName, pTable.DbName };
            }

            // OLE DB Primary_Keys restrictions are catalog, schema and table name.
            var vSchemaSet = _connection.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, vSchemaInfo);

            var vDv = new DataView(vSchemaSet);
            var vkeycolumns = new SortedList<int, Column>();
            Key vKey = null;
            string vcolName = "";

            // Rows are read unsorted; vkeycolumns, keyed by ORDINAL, puts the key columns in
            // order. Two rows with the same ORDINAL would make Add throw.
            foreach (DataRow vRow in vDv.Table.Rows)
            {
                vcolName = vRow["COLUMN_NAME"].ToString();
                Column vColumn = pTable.Columns.GetColumnByDbName(vcolName);
                if (vColumn == null)
                {
                    continue;
                }

                if (vKey == null)
                {
                    // PK_NAME is read only when the rowset has at least eight columns; otherwise,
                    // or when the name is empty, a name like "PKCustomer" is made from the table's
                    // Name.
                    if (vRow.Table.Columns.Count < 8)
                    {
                        vcolName = "PK" + pTable.Name;
                    }
                    else
                    {
                        vcolName = vRow["PK_NAME"].ToString();
                    }

                    if (vcolName == "")
                    {
                        vcolName = "PK" + pTable.Name;
                    }

                    vKey = new Key(Entity.TransformName(vcolName), true, KeyType.PrimaryKey, true);
                    vKey.DbName = vcolName;
                }

                // Make sure the column is not nullable.
                vColumn.IsNullable.LocalValue = false;
                vkeycolumns.Add(int.Parse(vRow["ORDINAL"].ToString()), vColumn);
            }

            // When no row matched a column, vKey is null but vkeycolumns is empty, so this loop
            // does not run and no key is added.
            foreach (Column vColumn in vkeycolumns.Values)
            {
                vKey.Columns.Add(vColumn);
            }

            if (vKey != null)
            {
                pTable.Keys.Add(vKey);
            }
        }

        public override void AddRelations(string pSchema, Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            object[] argFilterFK;
            if (pSchema == "")
            {
                // OLE DB Foreign_Keys restrictions start with the primary-key catalog, schema and
                // table name, so pTable is the referenced side. Each foreign key is found once,
                // when its primary table is processed.
                argFilterFK = new object[] { null, null, pTable.DbName, null, null, null };
            }
            else
            {
                argFilterFK = new object[] { null, pSchema, pTable.DbName, null, null, null };
            }

            DataTable vForeignSchemaSet;

            try
            {
                vForeignSchemaSet = _connection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, argFilterFK);
            }
            catch (Exception e)
            {
                // If the rowset cannot be fetched, the error is shown and this table gets no
                // relations.
                MsgService.ShowError(e, "An error occurred during adding of relations", "AddRelation Error");
                return;
            }

            var vDv = new DataView(vForeignSchemaSet);
            // Sorting by table pair puts the rows of one primary/foreign table pair next to each
            // other; a run of such rows becomes one Relation with one association per row.
            vDv.Sort = "PK_TABLE_NAME,FK_TABLE_NAME";

            string vOldPrimaryName = "";
            string vOldForeignName = "";
            Relation vRelation = null;

            foreach (DataRow vRow in vDv.ToTable().Rows)
            {
                Column vPrimaryColumn, vForeignColumn;
                try
                {
                    // Read the attribute 
                    string vPrimaryTable = vRow["PK_TABLE_NAME"].ToString();
                    string vForeignTable = vRow["FK_TABLE_NAME"].ToString();
                    string vPrimaryColumnStr = vRow["PK_COLUMN_NAME"].ToString();
                    string vForeignColumnStr = vRow["FK_COLUMN_NAME"].ToString();
                    // Now get the actual tables,
                    // It remarkable that sometimes (tested in accces) the
                    // Foreign table is not part of the
                    // tables from the select. if this happen like the accces
                    // system tables, simply ignore
                    // the relation.

                    BaseTable vOtherTable = pTable.DataStore.Tables.FindByDbName(vPrimaryTable);
                    BaseTable vForeignTableBase =
                        pTable.DataStore.Tables.FindByDbName(vForeignTable);
                    if (vForeignTableBase == null || vOtherTable == null)
                    {
                        continue;
                    }

                    vPrimaryColumn = vOtherTable.Columns.GetColumnByDbName(vPrimaryColumnStr);
                    vForeignColumn = vForeignTableBase.Columns.GetColumnByDbName(vForeignColumnStr);

                    // if there already is an active relation with the same 
                    // name close that one....
                    if (vOldPrimaryName != vPrimaryTable || vOldForeignName != vForeignTable)
                    {
                        // it's  a new name  so , if old relation is not null the add it.
                        if (vRelation != null)
                        {
                            pTable.DataStore.Relations.Add(vRelation);
                            vRelation = null;
                        }

                        // Create new relation
                        vRelation = new Relation();
                        // For example, foreign alias "ORD" and primary alias "CUS" give
                        // "FK_ORD_PK_CUS".
                        vRelation.Name = "FK_" + vForeignTableBase.Alias + "_PK_" + vOtherTable.Alias;
                        vOldForeignName = vForeignTable;
                        vOldPrimaryName = vPrimaryTable;
                    }

                    // Finally add the relation attribute to the relation.
                    if (vRelation != null)
                    {
                        vRelation.AddAssociation(vPrimaryColumn, vForeignColumn);
                    }
                }
                catch (Exception e)
                {
                    MsgService.ShowError(e, "An error occurred during adding of relations", "Add relations");
                    // Any failure stops the remaining rows; the relation built so far is still
                    // added after the loop.
                    break;
                }
            }

            // finally we build the relations
            if (vRelation != null)
            {
                // The last relation has no following pair change to store it, so it is added here.
                pTable.DataStore.Relations.Add(vRelation);
                vRelation = null;
            }
        }

        public string GetSchemaName(string pConnectstring)
        {
            if (string.IsNullOrEmpty(pConnectstring))
                throw new ArgumentNullException("pConnectstring");

            int vUserStart = 0;
            int vUserEnd = 0;
            int vUserStartequal = 0;
            // Looks for USER, then UID, then USR, taking the first that begins a segment. For
            // "Provider=X;User ID=sa;Password=p" it finds "User ID", reads up to the next ';' and
            // returns "SA".
            vUserStart = FindKeyStart(ConnectionString, "USER");
            if (vUserStart == -1)
            {
                vUserStart = FindKeyStart(ConnectionString, "UID");
            }

            if (vUserStart == -1)
            {
                vUserStart = FindKeyStart(ConnectionString, "USR");
            }

            if (vUserStart != -1)
            {
                vUserEnd = ConnectionString.IndexOf(";", vUserStart);
                vUserStartequal = ConnectionString.IndexOf("=", vUserStart);
            }
            else
            {
                return "";
            }

            // An empty value such as "UID=;" puts ';' right after '=' and gives "".
            if (vUserEnd != -1 && vUserEnd - vUserStartequal <= 1)
            {
                return "";
            }

            if (vUserEnd == -1)
            {
                // The key is in the last segment with no trailing ';', so the rest of the string
                // is taken: "Provider=X;UID=bob" gives "BOB".
                return ConnectionString.Substring(vUserStartequal + 1, ConnectionString.Length - vUserStartequal - 1).ToUpper();
            }

            return ConnectionString.Substring(vUserStartequal + 1, vUserEnd - vUserStartequal - 1).ToUpper();
        }

        /// <summary>
        /// Case-insensitive prefix search that accepts a match only when it is at the start of the
        /// string or follows ';' after optional whitespace. "USER" therefore matches "User ID" in
        /// "A=1; User ID=x", but "USR" does not match inside "Data Source=USRV".
        /// </summary>
        private static int FindKeyStart(string pConnectstring, string pKey)
        {
            string vUpper = pConnectstring.ToUpper();
            int vIndex = vUpper.IndexOf(pKey, 0);
            while (vIndex != -1)
            {
                int vPrev = vIndex - 1;
                while (vPrev >= 0 && char.IsWhiteSpace(vUpper[vPrev]))
                {
                    vPrev--;
                }

                if (vPrev < 0 || vUpper[vPrev] == ';')
                {
                    return vIndex;
                }

                vIndex = vUpper.IndexOf(pKey, vIndex + 1);
            }

            return -1;
        }

        public string GetCatalog(string pConnectstring)
        {
            int vTableStart = 0;
            int vTableEnd = 0;
            int vTablestartequal = 0;
            // Unlike FindKeyStart, any occurrence counts here; the value runs from the first '='
            // after the key up to the next ';' or the end, upper-cased.
            vTableStart = ConnectionString.ToUpper().IndexOf("INITIAL CATALOG", 0);
            if (vTableStart == -1)
            {
                return "";
            }

            vTableEnd = ConnectionString.IndexOf(";", vTableStart);
            vTablestartequal = ConnectionString.IndexOf("=", vTableStart);
            if (vTableEnd == -1)
            {
                return ConnectionString.Substring(vTablestartequal + 1, ConnectionString.Length - vTablestartequal - 1).ToUpper();
            }

            return ConnectionString.Substring(vTablestartequal + 1, vTableEnd - vTablestartequal - 1).ToUpper();
        }

        public string GetDbTypeName(int poleDbType)
        {
            // Enum.GetName returns null for a code that has no OleDbType member.
            return Enum.GetName(typeof (OleDbType), poleDbType);
        }

        /// <summary>
        /// The type names must equal OleDbType member names, because AddColumns produces column
        /// types with GetDbTypeName and they are matched against these entries.
        /// </summary>
        public List<ProviderMapping> GetStandardOleDbMappings()
        {
            var vResult = new List<ProviderMapping>();


            var vMapping = new ProviderMapping();
            vMapping.GwType = GwType.Numeric;
            vMapping.DBTypes.Add(new DbType("SmallInt", typeof (short)));
            vMapping.DBTypes.Add(new DbType("UnsignedSmallInt", typeof (short)));
            vMapping.DBTypes.Add(new DbType("Single", typeof (float)));
            vMapping.DBTypes.Add(new DbType("Integer", typeof (int)));
            vMapping.DBTypes.Add(new DbType("UnsignedInt", typeof (int)));
            vMapping.DBTypes.Add(new DbType("UnsignedTinyInt", typeof (byte)));
            vMapping.DBTypes.Add(new DbType("TinyInt", typeof (byte)));
            vMapping.DBTypes.Add(new DbType("BigInt", typeof (long)));
            vMapping.DBTypes.Add(new DbType("UnsignedBigInt", typeof (long)));
            vMapping.DBTypes.Add(new DbType("Double", typeof (double)));
            vMapping.DBTypes.Add(new DbType("Currency", typeof (decimal)));
            // The numeric arguments are passed to NumericDbType as they stand for Numeric and
            // Decimal.
            vMapping.DBTypes.Add(new NumericDbType("Numeric", typeof (decimal), null, null, null, 1, 20, 10, 0, 10, 2));
            vMapping.DBTypes.Add(new NumericDbType("Decimal", typeof (decimal), null, null, null, 1, 20, 10, 0, 10, 2));
            vMapping.DBTypes.Add(new DbType("VarNumeric", typeof (double)));
            vResult.Add(vMapping);


            vMapping = new ProviderMapping();
            vMapping.GwType = GwType.TimeSpan;
            vMapping.DBTypes.Add(new DbType("DBTime", typeof (DateTime)));
            vResult.Add(vMapping);

            vMapping = new ProviderMapping();
            vMapping.GwType = GwType.DateTime;
            vMapping.DBTypes.Add(new DbType("Date", typeof (DateTime)));
            vMapping.DBTypes.Add(new DbType("DBTimeStamp", typeof (DateTime)));
            vMapping.DBTypes.Add(new DbType("FileTime", typeof (DateTime)));
            vMapping.DBTypes.Add(new DbType("DBTimeStamp", typeof (DateTime)));
            vResult.Add(vMapping);


            vMapping = new ProviderMapping();
            vMapping.GwType = GwType.Boolean;
            vMapping.DBTypes.Add(new DbType("Boolean", typeof (bool)));
            vResult.Add(vMapping);

            vMapping = new ProviderMapping();
            vMapping.GwType = GwType.String;
            vMapping.DBTypes.Add(new DbType("BSTR", typeof (string)));
            // Character types accept lengths from 1 to 6000; Char defaults to 1 and the others to
            // 20.
            vMapping.DBTypes.Add(new DbType("Char", typeof (string), pMinLength: 1, pMaxLength: 6000, pStandardLength: 1));
            vMapping.DBTypes.Add(new DbType("VarChar", typeof(string), pMinLength: 1, pMaxLength: 6000, pStandardLength: 20));
            vMapping.DBTypes.Add(new DbType("VarWChar", typeof(string), pMinLength: 1, pMaxLength: 6000, pStandardLength: 20));
            vMapping.DBTypes.Add(new DbType("WChar", typeof(string), pMinLength: 1, pMaxLength: 6000, pStandardLength: 20));
            vMapping.DBTypes.Add(new DbType("LongVarChar", typeof(string), pMinLength: 1, pMaxLength: 6000, pStandardLength: 20));
            vMapping.DBTypes.Add(new DbType("LongVarWChar", typeof(string), pMinLength: 1, pMaxLength: 6000, pStandardLength: 20));
            vResult.Add(vMapping);

            vMapping = new ProviderMapping();
            vMapping.GwType = GwType.Guid;
            vMapping.DBTypes.Add(new DbType("Guid", typeof (Guid)));
            vResult.Add(vMapping);

            vMapping = new ProviderMapping();
            vMapping.GwType = GwType.Binary;
            vMapping.DBTypes.Add(new DbType("Binary", typeof (byte[])));
            vMapping.DBTypes.Add(new DbType("VarBinary", typeof (byte[])));
            vMapping.DBTypes.Add(new DbType("LongVarBinary", typeof (byte[])));
            vMapping.DBTypes.Add(new DbType("PropVariant", typeof (byte[])));
            vMapping.DBTypes.Add(new DbType("Variant", typeof (byte[])));
            vMapping.DBTypes.Add(new DbType("IDispatch", typeof (byte[])));
            // Every binary and variant type in this group is marked as not sortable.
            foreach (var vDbType in vMapping.DBTypes)
            {
                vDbType.IsSortable = false;
            }

            vResult.Add(vMapping);
            return vResult;
        }

        public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
        {
            if (string.IsNullOrEmpty(pQuery))
                throw new ArgumentNullException("pQuery");

            if (_connection == null)
                throw new ArgumentNullException("_connection is null");

            var vAdapter = new OleDbDataAdapter(pQuery, _connection);
            if (pUseCommandBuilder)
            {
                // The builder registers itself with the adapter, so the unused reference is enough
                // for the adapter to get generated insert, update and delete commands based on
                // pQuery.
                new OleDbCommandBuilder(vAdapter);
            }

            return vAdapter;
        }
    }
}
