/*
 * Reads the structure of a PostgreSQL database into the framework's DataStore model and gives
 * generic ADO.NET access to it through a single lazily created Npgsql connection. ImportDataStore
 * opens that connection and calls AddTables and then AddIndexes. AddTables builds each table or
 * view, fills in its columns through AddColumns and its keys through AddKeys, and adds foreign-key
 * relations once every table is in the store. The helper queries run on the shared connection
 * while it is already open, so these calls depend on ImportDataStore having opened it first.
 * SampleColumn and GetDataAdapter serve data access apart from the import.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Npgsql;
using EldaLio.Framework.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Database;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Database.Postgres
{
    /// <summary>
    /// PostgreSQL implementation of DBProvider, holding one connection object for every query it
    /// issues.
    /// </summary>
    public class PostgresProvider : DBProvider
    {
        /// <summary>
        /// Backing field for _connection; it stays null until first use and nothing in this class
        /// ever resets it.
        /// </summary>
        private NpgsqlConnection _dbconnection;
        
        // Constructor
        public  PostgresProvider() : base()
        {
        }
        #region Access Layer Code
        /// <summary>
        /// Creates the NpgsqlConnection from ConnectionString on first access and then returns that
        /// same instance, so later changes to ConnectionString do not reach the cached object.
        /// </summary>
        private NpgsqlConnection _connection
        {
            get
            {
                if (_dbconnection == null)
                    _dbconnection = new NpgsqlConnection(this.ConnectionString);
                return _dbconnection;
            }
        }
        /// <summary>
        /// Exposes the cached Npgsql connection through the provider-neutral IDbConnection
        /// interface, so Open and Close here act on the same object the Npgsql commands use.
        /// </summary>
        public override IDbConnection Connection
        {
            get
            {
                return (IDbConnection)this._connection;
            }
        }
        #endregion
        
        #region IDatabaseProvider Members
        
        /// <summary>
        /// Returns the name of the provider in database form
        /// </summary>
        public override string Name
        {
            get
            {
                return "Postgres";
            }
        }
        /// <summary>
        /// returns the actual column values in a given column, up to the max row count
        /// The connection will be closed upon return regardless of its state when calling this method
        /// </summary>
        /// <param name="col"></param>
        /// <param name="rowCount"></param>
        public override object[] SampleColumn(Column col, int rowCount)
        {
            // A null column, a column without a table, or a rowCount below 1 returns null rather
            // than an empty array.
            List<object> list = new List<object>();
            if (col == null || col.Table == null || rowCount < 1) return null;

            try
            {
                // rowCount is appended as a literal limit, for example rowCount 5 gives "... LIMIT
                // 5", and DISTINCT means repeated values count once toward that limit.
                string cmdText = "SELECT DISTINCT {0}  FROM {1} LIMIT " + rowCount;
                cmdText = string.Format(cmdText, col.FullDbName, col.Table.FullDbName);

                this.Connection.Open();
                NpgsqlCommand ado = new NpgsqlCommand(cmdText, _connection);
                NpgsqlDataReader rows = ado.ExecuteReader();
                while (rows.Read())
                {
                    // Null values are dropped after the limit is applied, so the array can be
                    // shorter than rowCount even when more non-null values exist.
                    if (!rows.IsDBNull(0))
                        list.Add(rows[0]);
                }
                rows.Close();
            }
            catch (NpgsqlException ex)
            {
                // A database error yields null, which callers must tell apart from an empty array
                // of samples.
                return null;
            }
            finally
            {
                // Closes the connection on every path, including the early null return from the
                // catch.
                this.Connection.Close();
            }
            return list.ToArray();
        }
        /// <summary>
        /// Imports information from the physical database to a new datastore.
        /// The connection will be closed upon return from this function.
        /// </summary>
        /// <param name="pDatabase"></param>
        /// <param name="pOriginalDataStore"></param>
        /// <returns></returns>
        public override
            DataStore ImportDataStore(EldaLio.Framework.Database.Database pDatabase, DataStore pOriginalDataStore)
        {

            // pOriginalDataStore is not checked here and is dereferenced below to read the catalog
            // and schema options.
            if (pDatabase == null)
            {
                throw new ArgumentNullException("pDatabase");
            }

            DataStore store = new DataStore();
            // The new store gets a clone of pDatabase, so later changes to the import do not touch
            // the caller's Database object.
            store.Database = this.CloneDatabase(pDatabase);

            // The connection is opened once here and kept open for all nested helper queries,
            // because AddColumns, AddKeys, AddIndexes and AddRelations use it without opening it
            // themselves.
            if (this.Connection.State != ConnectionState.Open)
                this.Connection.Open();
            try
            {
                // Both values default to an empty string; an empty schema makes AddTables throw,
                // and the finally block still closes the connection.
                string catalog = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Database", "");
                string schema = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Schema", "");
                // Tables must be added before indexes because AddIndexes finds each index's table
                // by its database name in the store.
                AddTables(catalog, schema, store);
                AddIndexes(schema, store);
            }
            finally
            {
                this.CloseConnection();
            }

            return store;
        }

        #endregion
        /// <summary>
        /// Gets table information from the database and adds it to the new
        /// datastore instance
        ///Only tables and views in the given schema (and catalog, when given)
        ///are retrieved from the database
        /// </summary>
        /// <param name="pCatalog"></param>
        /// <param name="pSchemaName"></param>
        /// <param name="pTargetDataStore"></param>
        public override void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore)
        {
            if (pTargetDataStore == null)
            {
                throw new ArgumentNullException("pTargetDataStore");
            }
            if (string.IsNullOrEmpty(pSchemaName))
            {
                throw new ArgumentNullException("pSchema");
            }

            // One progress service spans both phases of the import: tables first, then relations.
            var reportProgress = Utils.ProgressBarService;
            try
            {
                // Reads every table in information_schema and filters by schema and catalog in the
                // loop below, case-insensitively.
                DataTable dt = ExecuteQuery("SELECT table_catalog, table_schema, table_name, table_type FROM information_schema.tables", false).Tables[0];
                // The progress total counts all rows returned, including tables in other schemas
                // that the loop skips.
                reportProgress.StartProcess("Synchronize Tables: ", dt.Rows.Count);

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["table_schema"].ToString().ToUpper() != pSchemaName.ToUpper())
                        continue;
                    if (!string.IsNullOrEmpty(pCatalog) && dr["table_catalog"].ToString().ToUpper() != pCatalog.ToUpper())
                        continue;
                    Table tbl;
                    // The DataRow indexer falls back to a case-insensitive column match, so
                    // "TABLE_NAME" finds the lower-case table_name column of the result.
                    string tableName = Entity.TransformName(dr["TABLE_NAME"].ToString());

                    // Rows whose table_type is VIEW become View objects; every other type, base
                    // tables included, becomes a plain Table.
                    if (dr["TABLE_TYPE"].ToString() == "VIEW")
                    {
                        tbl = new View();
                        reportProgress.Step("View: " + tableName);
                    }
                    else
                    {
                        reportProgress.Step("Table: " + tableName);
                        tbl = new Table();
                    }
                    tbl.Name = tableName;
                    tbl.Schema = pSchemaName;
                    // DataStore has to be set before AddColumns, which reads
                    // pTable.DataStore.Database to build labels and headers.
                    tbl.DataStore = pTargetDataStore;
                    tbl.DbName = dr["TABLE_NAME"].ToString();
                    tbl.Name = Entity.TransformName(dr["TABLE_NAME"].ToString());
                    tbl.Alias = tbl.GenerateAlias();
                    tbl.DbOwner = pSchemaName;
                    // Columns are loaded before keys, because AddKeys only links key entries to
                    // columns already present on the table.
                    AddColumns(tbl, pCatalog, pSchemaName);
                    AddKeys(tbl, pSchemaName);
                    // A table that ends up with no columns, for example when every column was
                    // rejected or the mapping prompt stopped the column loop early, is left out of
                    // the store.
                    if (tbl.Columns.Count != 0)
                        pTargetDataStore.Tables.Add(tbl);
                }
            }
            catch (Npgsql.NpgsqlException sqlex)
            {
                // A database error shows a warning and ends the table loop; tables added so far
                // stay, and the relation phase below still runs.
                Utils.MsgService.ShowWarning("Postgres(AddTables): " + sqlex.Message, "Add Tables Error");
            }
            finally
            {
                reportProgress.StopProcess();
            }

            // Relations run only after all tables are in the store, since each foreign key has to
            // find its referenced table there by database name.
            reportProgress.StartProcess("Synchronize Relations: ", pTargetDataStore.Tables.Count);

            foreach (Table tbl in pTargetDataStore.Tables)
            {
                reportProgress.Step();
                this.AddRelations(pSchemaName, tbl);
            }
            reportProgress.StopProcess();
        }
        
        /// <summary>
        /// Adds one Column per database column of pTable, in ordinal order, using the schema
        /// collection of the already open connection.
        /// </summary>
        private void AddColumns(Table pTable, string pCatalog, string pSchema)
        {
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }
            if (string.IsNullOrEmpty(pSchema))
            {
                throw new ArgumentNullException("pSchema");
            }

            // The third restriction slot holds the table name; the null entries leave catalog,
            // schema and column unrestricted, so those filters are applied per row below.
            string[] restrictions = new string[4];
            restrictions[2] = pTable.DbName;

            DataTable dt = _connection.GetSchema("Columns", restrictions);
            DataView dv = new DataView(dt);
            // Sorting by ORDINAL_POSITION keeps the model's column order the same as the table
            // definition.
            dv.Sort = "ORDINAL_POSITION";
            foreach (DataRow dr in dv.ToTable().Rows)
            {
                if (dr["table_schema"].ToString().ToUpper() != pSchema.ToUpper())
                    continue;
                if (!string.IsNullOrEmpty(pCatalog) && dr["table_catalog"].ToString().ToUpper() != pCatalog.ToUpper())
                    continue;
                string dbColName   = dr["COLUMN_NAME"].ToString();
                string colName     = Entity.TransformName(dbColName);
                Column newCol      = new Column(colName);
                newCol.DbName      = dbColName;
                newCol.DbType.LocalValue = dr["DATA_TYPE"].ToString();
                
                //If it's a blob column we get a Nullable Value exception adding the string to an integer
                if (dr["character_maximum_length"].ToString() == "")
                {
                    newCol.DataLength.LocalValue = null;
                }
                else
                {
                    // Reached only when a length is present, so the conversion has a number to
                    // parse.
                    int inValue    = Convert.ToInt32(dr["character_maximum_length"].ToString());
                    newCol.DataLength.LocalValue = inValue;
                }
                
                if (dr["NUMERIC_PRECISION"].ToString() != "")
                {
                    // Precision 0 becomes 18, so 0 gives 18, 10 stays 10, and a missing precision
                    // gives 0 through the else branch.
                    newCol.Precision.LocalValue    = (int)dr["NUMERIC_PRECISION"];
                    // changed to 18 because pgadmin defaults numerics to 0 precision
                    //if 0 then pgadmin bombs so we will default to 18
                    if ((newCol.Precision.LocalValue == 0) && (newCol.Precision.LocalValue != null))  
                        newCol.Precision.LocalValue = 18;
                }
                else
                {
                    newCol.Precision.LocalValue  = 0;
                }

                if (dr["IS_NULLABLE"].ToString().Equals("YES", StringComparison.InvariantCultureIgnoreCase))
                    newCol.IsNullable.LocalValue = true;
                else
                    newCol.IsNullable.LocalValue = false;

                string defaultDef = dr["column_default"].ToString();
                // A default that begins with nextval draws from a sequence, so such columns are
                // marked as auto-numbered by the database.
                if (!string.IsNullOrEmpty(defaultDef) && defaultDef.Trim().StartsWith("nextval"))
                {
                    newCol.IsAutoNumber.LocalValue  = true;
                    newCol.AutoNumberType.LocalValue = AutoNumberType.Internal;
                }
                
                try
                {
                    // A column that maps to Unsupported is still added but flagged as excluded.
                    newCol.GwType.LocalValue = GetGwType(newCol.DbType.Value);
                    if (newCol.GwType.LocalValue == GwType.Unsupported)
                        newCol.IsExcluded.LocalValue = true;
                }
                catch (GwMappingException exc)
                {
                    // Yes maps the column to Unsupported and excludes it; No skips this column; a
                    // null answer stops the loop, so the remaining columns of this table are not
                    // added.
                    bool? flag = Utils.MsgService.AskQuestion(exc.Message +
                        " Map to undefined ?", "Colum mapping not found");
                    if (flag == null)
                        break;
                    else if (flag == false)
                        continue;
                    else
                    {
                        newCol.GwType.LocalValue = GwType.Unsupported;
                        newCol.IsExcluded.LocalValue = true;
                    }
                }

                // With no numeric scale, the character length is written again when present; with
                // a scale, only Scale is set and DataLength keeps the value assigned above.
                if (dr["NUMERIC_SCALE"] == DBNull.Value)
                {
                    if (dr["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value)
                        newCol.DataLength.LocalValue = (int)dr["CHARACTER_MAXIMUM_LENGTH"];
                }
                else
                {
                    newCol.Scale.LocalValue = (int)dr["NUMERIC_SCALE"];
                }

                // The label and grid header are built from the raw database name, not the
                // transformed model name.
                newCol.Label.LocalValue      = pTable.DataStore.Database.MakeColumnPromptLabel(newCol.DbName);
                newCol.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(newCol.DbName);
                pTable.Columns.Add(newCol);
            }
        }

        /// <summary>
        /// Turns each row of pg_indexes for the schema into a secondary Key on its table, with
        /// column order and sort direction parsed from the index definition text.
        /// </summary>
        private void AddIndexes(string pSchemaName, DataStore pDatastore)
        {
            if (pDatastore == null)
            {
                throw new ArgumentNullException("pDatastore");
            }

            var reportProgress = Utils.ProgressBarService;
            
            // Ordering by table and index name keeps each table's indexes together in the reader.
            string sql = "SELECT tablename,indexname, indexdef from pg_indexes where schemaname=@schemaName" +
			" order by tablename,indexname";
            NpgsqlDataReader irows;
            NpgsqlCommand iado = new NpgsqlCommand(sql, _connection);
            // A null schema is passed as DBNull, which compares unknown in SQL, so no rows come
            // back.
            iado.Parameters.AddWithValue("@schemaName", (object)pSchemaName ?? DBNull.Value);
            try
            {
                irows = iado.ExecuteReader();
            }
            catch (NpgsqlException sqlex)
            {
                // Failure to run the query skips all indexes without any message.
                return;
            }
            // The progress total is a fixed 50, not the number of index rows.
            reportProgress.StartProcess("Synchronize Indexes: ", 50);

            while (irows.Read())
            {
                reportProgress.Step();

                String tableName = irows.GetString(0);
                // Indexes on tables that are not in the store, such as skipped views or tables
                // with no columns, are ignored.
                Table tbl = pDatastore.Tables.FindByDbName(tableName);
                if (tbl != null)
                {
                   
                    String indexName = Entity.TransformName(irows.GetString(1));
                    string indDef = irows.GetString(2);
                    // For an indexdef ending in "USING btree (id, created DESC)" this returns "id"
                    // and "created DESC".
                    string[] indexfields = Getfields(indDef);

                    // Uniqueness comes from the definition text: only definitions starting with
                    // "CREATE UNIQUE" give a unique key.
                    Key key1 = new Key(indexName, indDef.StartsWith("CREATE UNIQUE"), KeyType.Secondary, true);
                    // A key of the same transformed name, such as one AddKeys already created from
                    // the primary key or unique constraint behind this index, is kept and this
                    // index is skipped.
                    if (!tbl.Keys.Exists(indexName))
                    {
                        for (int i = 0; i <= indexfields.Length - 1; i++)
                        {
                            Column col = tbl.Columns.GetColumnByDbName(indexfields[i].Split(' ')[0], true);
                            // The first word of each entry is the column name and a trailing "
                            // DESC" sets descending, so "created DESC" becomes column created,
                            // descending, with OrderNro 2.
                            key1.Columns.Add(col).Direction = indexfields[i].EndsWith(" DESC") ? Direction.Descending : Direction.Ascending;
                            key1.Columns[key1.Columns.Count - 1].OrderNro = i + 1;
                        }
                        if (key1.Columns.Count > 0)
                            tbl.Keys.Add(key1);
                    }
                }
            }
            irows.Close();
            reportProgress.StopProcess();
        }

        /// <summary>
        /// Builds primary and unique keys for pTable from information_schema, one Key per
        /// constraint, with the key columns in constraint order.
        /// </summary>
        private void AddKeys(Table pTable, string pSchema)
        {
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }
            if (string.IsNullOrEmpty(pSchema))
            {
                throw new ArgumentNullException("pSchema");
            }

            // Only PRIMARY KEY and UNIQUE constraints of this table and schema are returned,
            // ordered by each column's position within its constraint.
            string query =
            "SELECT tc.table_name,tc.constraint_name, kc.column_name, ordinal_position,"
            + "constraint_type  FROM INFORMATION_SCHEMA.table_constraints tc , "
            + "INFORMATION_SCHEMA.key_column_usage kc    where tc.constraint_catalog = "
            + "kc.constraint_catalog and tc.constraint_schema = kc.constraint_schema and tc.table_name "
            + "= kc.table_name and     tc.constraint_name = kc.constraint_name and "
            + "(constraint_type ='PRIMARY KEY' or constraint_type ='UNIQUE') and tc.table_name = @tableName"
            + " and kc.constraint_schema =@schemaName" 
            + "    order by tc.constraint_catalog ,tc.constraint_schema , tc.table_name, "
            + "kc.ordinal_position";

            NpgsqlCommand ado = new NpgsqlCommand(query, _connection);
            ado.Parameters.AddWithValue("@tableName", (object)pTable.DbName ?? DBNull.Value);
            ado.Parameters.AddWithValue("@schemaName", pSchema);
            NpgsqlDataReader rows;
            try
            {
                rows = ado.ExecuteReader();
            }
            catch (NpgsqlException sqlex)
            {
                return;
            }

            // Rows are grouped by constraint name: a Key is finished and added whenever the name
            // changes from the previous row.
            string currentKey = "";
            Key newKey = null;
            while (rows.Read())
            {
                string keyName = rows.GetString(1);
                if (keyName != currentKey)
                {//its a new key!! (composite primary key, essentially)
                    // currentKey is empty only before the first row, which keeps this from
                    // touching newKey while it is still null.
                    if (currentKey != "" && newKey.Columns.Count > 0)
                        pTable.Keys.Add(newKey);
                    // UNIQUE constraints become unique secondary keys; all others here, meaning
                    // primary keys, become unique primary keys.
                    if (rows.GetString(4) == "UNIQUE")
                        newKey = new Key(Entity.TransformName(keyName), true, KeyType.Secondary, false);
                    else
                        newKey = new Key(Entity.TransformName(keyName), true, KeyType.Primary, true);
                    currentKey = keyName;
                }
                string colName = rows.GetString(2);
                Column col = pTable.Columns.GetColumnByDbName(colName, true);
                // A key column not found on the table is skipped, and a key left with no columns
                // is never added.
                if (col == null) continue;
                // Any column that belongs to a primary key or unique constraint is forced to
                // non-nullable in the model.
                col.IsNullable.LocalValue = false;
                newKey.Columns.Add(col);
                newKey.Columns[newKey.Columns.Count - 1].OrderNro = rows.GetInt32(3);
            }
            rows.Close();
            // Adds the last key, which the name-change check inside the loop never reaches.
            if (newKey != null && newKey.Columns.Count > 0) pTable.Keys.Add(newKey);
        }

         /// <summary>
         /// Builds one Relation per foreign-key constraint of pTable, pairing each referencing
         /// column with the referenced column at the same key position and reading the update and
         /// delete actions from pg_constraint.
         /// </summary>
         public override void AddRelations(string pSchema, Table pTable)
        {
            if (string.IsNullOrEmpty(pSchema))
            {
                throw new ArgumentNullException("pSchema");
            }
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }

            // supports composite foreign keys
            string query = "SELECT a.table_catalog, a.table_schema, a.table_name, a.constraint_name, "
            + "a.constraint_type,b.table_name, b.column_name, pgc.confupdtype::text, confdeltype::text, "
            + "b.ordinal_position "
            + "FROM information_schema.table_constraints a "
            + "INNER JOIN pg_constraint pgc ON a.constraint_name = pgc.conname AND pgc.connamespace = a.constraint_schema::regnamespace "
            + "INNER JOIN information_schema.key_column_usage b ON a.constraint_name = b.constraint_name AND a.constraint_schema = b.constraint_schema "
            + "WHERE a.constraint_type = 'FOREIGN KEY' AND a.table_name = @tableName "
            + "and a.constraint_schema=@schemaName "
            + " order by a.table_catalog, a.table_schema, a.table_name,"
            + "a.constraint_name, b.ordinal_position";

            NpgsqlCommand ado = new NpgsqlCommand(query, _connection);
            ado.Parameters.AddWithValue("@tableName", (object)pTable.DbName ?? DBNull.Value);
            ado.Parameters.AddWithValue("@schemaName", pSchema);
            DataTableReader rows;
            try
            {
                // The constraint rows are buffered into a DataTable so the connection has no open
                // reader while the per-row Npgsql queries below run on it, since an Npgsql
                // connection allows only one open reader at a time.
                DataTable constraints = new DataTable();
                new NpgsqlDataAdapter(ado).Fill(constraints);
                rows = constraints.CreateDataReader();
            }
            catch (NpgsqlException ex)
            {
                return;
            }

            // One Relation collects the associations of each constraint and is added to the store
            // when the constraint name changes.
            string currentRel = "";
            Relation newRelation = new Relation();
            while (rows.Read())
            {
                NpgsqlDataReader fkRows = null;
                try
                {
                    if (currentRel == "") currentRel = rows.GetString(3);
                    if (currentRel != rows.GetString(3))
                    {
                        pTable.DataStore.Relations.Add(newRelation);
                        newRelation = new Relation();
                        currentRel = rows.GetString(3);
                    }
                    // The referencing column's position within the foreign key, used below to
                    // choose its matching referenced column.
                    int ordinal = rows.GetInt32(9);
                    // Lists the referenced table and columns of the constraint, each with its
                    // position in confkey found through unnest with ordinality; the inner lookup
                    // ties pg_constraint to this table through its oid in pg_class.
                    string fkQuery = "select c.table_name , c.column_name, " +
                        "( select k.n::int from pg_constraint p, unnest(p.confkey) with ordinality k(attnum, n), pg_attribute r where " +
                        "p.conname = c.constraint_name AND p.connamespace = c.constraint_schema::regnamespace AND "
                        +"p.conrelid = (select t.oid from pg_class t where t.relname = @tableName AND t.relnamespace = p.connamespace) AND "
                        +"r.attrelid = p.confrelid AND r.attnum = k.attnum AND r.attname = c.column_name )" 
                        + " as ordinal_position from information_schema.constraint_column_usage c WHERE " 
                        +"CONSTRAINT_NAME = @constraintName AND c.constraint_schema = @schemaName";

                    NpgsqlCommand fkCommand = new NpgsqlCommand(fkQuery, _connection);
                    fkCommand.Parameters.AddWithValue("@constraintName", currentRel);
                    fkCommand.Parameters.AddWithValue("@schemaName", pSchema);
                    fkCommand.Parameters.AddWithValue("@tableName", pTable.DbName);
    
                    try
                    {
                        fkRows = fkCommand.ExecuteReader();
                    }
                    catch
                    {
                        continue;
                    }
                    //The ordinal column is the referenced column's place in the key, the place of the foreign key's column it pairs with
                    while (fkRows.Read())
                    {
                        // A row with no position is accepted only for the first key column;
                        // otherwise the row whose position equals the referencing ordinal is
                        // chosen, so for a key (a, b) referencing (x, y) the row for b stops on y.
                        if (fkRows.IsDBNull(2))
                        {
                            if (ordinal == 1)
                            {
                                break;
                            }
                        }
                        else if (ordinal == fkRows.GetInt32(2))
                        {
                            break;
                        }
                    }
                    // The referenced table is looked up in the store by its database name; the
                    // catch below handles the case where it is not there.
                    BaseTable masterTable = pTable.DataStore.Tables.FindByDbName(fkRows.GetString(0));
                    // The column of pTable, the referencing side, is passed as parent, and the
                    // referenced table's column is passed as child.
                    Column parent = pTable.Columns.GetColumnByDbName(rows.GetString(6), true);
                    Column child = masterTable.Columns.GetColumnByDbName(fkRows.GetString(1), true);
                    newRelation.AddAssociation(child, parent);
                    newRelation.Name = Entity.TransformName(rows.GetString(3));
                    string del = rows.GetString(8);
                    string upd = rows.GetString(7);

                    // Every foreign key is recorded as one-to-many.
                    newRelation.Cardinality = RelationCardinality.OneToMany;

                    fkRows.Close();

                    // The pg_constraint action codes are 'c' cascade, 'r' restrict and 'n' set
                    // null; any other code leaves OnDelete and OnUpdate at their defaults.
                    if (del == "c")
                        newRelation.OnDelete = IntegrityAction.Cascade;
                    if (del == "r")
                        newRelation.OnDelete = IntegrityAction.Restrict;
                    if (del == "n")
                        newRelation.OnDelete = IntegrityAction.SetNull;
                    if (upd == "c")
                        newRelation.OnUpdate = IntegrityAction.Cascade;
                    if (upd == "r")
                        newRelation.OnUpdate = IntegrityAction.Restrict;
                    if (upd == "n")
                        newRelation.OnUpdate = IntegrityAction.SetNull;
                }
                catch
                {
                    // Any failure while building an association closes the inner reader and stops
                    // reading the remaining constraint rows for this table.
                    if (fkRows != null) fkRows.Close();
                    break;
                }
            }
            rows.Close();
            // Adds the last relation, which the name-change check never flushes; a relation with
            // no associations is dropped.
            if (newRelation.Associations.Count > 0)
                pTable.DataStore.Relations.Add(newRelation);
        }

         /// <summary>
         /// Splits the text between the first '(' and the first ')' on commas and trims each entry;
         /// with no parentheses it returns the 16-slot array of nulls it starts with.
         /// </summary>
         private static string[] Getfields(string pFields)
        {
            string[] fields = new string[16];
            int pos1 = pFields.IndexOf('(');
            if (pos1 == -1)
                return fields;
            int pos2 = pFields.IndexOf(')');
            if (pos2 == -1)
                return fields;
            // For "CREATE INDEX i ON t USING btree (a, b DESC)" the text between the parentheses
            // is "a, b DESC", which the split turns into "a" and "b DESC".
            string allFields = pFields.Substring(pos1 + 1, pos2 - pos1 - 1).Trim();
            char[] delimiter = ",".ToCharArray();
            fields = allFields.Split(delimiter);
            if (fields[0] == null)
                fields[0] = allFields.Trim();
            for (int i = 0; i <= fields.Length - 1; i++)
                fields[i] = fields[i].Trim();
            return fields;
        }
         
         /// <summary>
         /// returns an IDataAdapter instance to interact with the database. 
         /// The pQuery parameter must be a valid SQL statement
         /// The pUseCommandBuilder is a flag to automatically create insert, update and delete commands based on the 
         /// current select command.
         /// </summary>
         /// <param name="pQuery"></param>
         /// <param name="pUseCommandBuilder"></param>
         /// <returns></returns>
         public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
         {
             // An empty or null query is rejected before any adapter is built.
             if (string.IsNullOrEmpty(pQuery))
             {
                 throw new ArgumentNullException("pQuery");
             }
             if (_connection == null)
             {
                 throw new ArgumentNullException("_connection is null");
             }

             // The adapter uses the shared connection, so opening and closing it is shared with
             // every other caller of this provider.
             NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(pQuery, _connection);
             if (pUseCommandBuilder)
             {
                 // The command builder attaches itself to the adapter and produces insert, update
                 // and delete commands from the select when Update runs, so the local variable is
                 // not needed afterwards.
                 NpgsqlCommandBuilder builder = new NpgsqlCommandBuilder(adapter);
             }

             return adapter;
         }
    }
}
