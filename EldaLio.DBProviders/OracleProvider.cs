/*
 * Reads the current Oracle user's tables, views, columns, primary keys, indexes and foreign keys
 * from the data dictionary and builds Table, View, Column, Key and Relation objects in a
 * DataStore. AddTables drives the import: for each table or view it calls AddColumns, calls
 * AddKeys for tables only, keeps tables that got columns, and then calls AddIndexes once for the
 * whole store. AddRelations is called per table and needs the referenced tables to be in the
 * DataStore already. All commands share one lazily created OracleConnection, which each method
 * opens before querying and ends with CloseConnection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EldaLio.Framework;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;
using System.Data.OracleClient;
using System.Data;
using EldaLio.Framework.Generic;

namespace EldaLio.DBProviders
{
    /// <summary>
    /// Oracle-specific DBProvider; the constructor starts with an empty Mappings list, and the
    /// connection is built from ConnectionString on first use.
    /// </summary>
    public class OracleProvider : DBProvider
    {
        /// <summary>
        /// Stays null until _connection is first read; after that the same instance serves every
        /// command, so a later ConnectionString change does not reach it.
        /// </summary>
        private OracleConnection _dbconnection;

        public OracleProvider()
        {
            Mappings = new List<ProviderMapping>();
        }

        /// <summary>
        /// Creates the connection on first access and returns the cached instance afterwards.
        /// </summary>
        private OracleConnection _connection
        {
            get
            {
                if (_dbconnection == null)
                {
                    _dbconnection = new OracleConnection(ConnectionString);
                }
                return _dbconnection;
            }
        }

        /// <summary>
        /// Return the database connection object.
        /// </summary>
        public override IDbConnection Connection
        {
            get
            {
                // Returns the same object as _connection, so Connection.Open() opens the
                // connection that the OracleCommand objects below are built on.
                return _connection;
            }
        }

        /// <summary>
        /// Return the name of the database provider
        /// </summary>
        public override string Name
        {
            get
            {
                return "Oracle";
            }
        }

        /// <summary>
        /// Return an array of unique sample values.
        /// Length of the array is limited to pRowCount parameter value.
        /// </summary> 
        public override object[] SampleColumn(Column pColumn, int pRowCount)
        {
            List<object> vSample = new List<object>();
            // Invalid input returns null rather than an empty array, so callers must treat null
            // and empty differently.
            if (pColumn == null || pColumn.Table == null || pRowCount < 1)
                return null;
            try
            {
                // In Oracle, ROWNUM is applied before DISTINCT, so with pRowCount 5 and five
                // identical leading rows the result holds one value; column and table names are
                // inserted as they are given by FullDbName.
                string vQuery = "SELECT DISTINCT {0} FROM {1} WHERE ROWNUM <= " + pRowCount.ToString()  ;

                vQuery = string.Format(vQuery,
                                             pColumn.FullDbName,
                                             ((Table)pColumn.Table).FullDbName);
                Connection.Open();

                OracleCommand command = new OracleCommand(vQuery, _connection);
                OracleDataReader dataReader = command.ExecuteReader();


                while (dataReader.Read())
                {
                    // NULL values are dropped, so the array can be shorter than the number of rows
                    // read.
                    if (!dataReader.IsDBNull(0))
                        vSample.Add(dataReader[0]);
                }
                dataReader.Close();
            }
            catch (OracleException)
            {
                // Any Oracle error gives null, just like invalid input; the finally block still
                // calls CloseConnection.
                return null;
            }
            finally { CloseConnection(); }
            return vSample.ToArray();
        }

        #region AddTables
        /// <summary>
        /// Iterates through the database tables and calls AddColumns, AddKeys and AddIndexes
        /// </summary>
        /// <param name="pCatalog"></param>
        /// <param name="pSchemaName"></param>
        /// <param name="pTargetDataStore"></param>
        public override void AddTables(string pCatalog, string pSchemaName,
                                         DataStore pTargetDataStore)
        {
            // Lists tables tagged 'T' and views tagged 'V', each with the current user name as a
            // third column, which becomes DbOwner.
            const string vQuery =

                "SELECT TABLE_NAME , 'T' as tabletype, user from user_tables UNION " +
                "select view_name as table_name, 'V' as tabletype, user from user_views";

            IProgressBarService vProgress;
            vProgress = Utils.ProgressBarService;
            try
            {
                DataSet vDataset;
                vDataset = ExecuteQuery(vQuery, true);
                // The progress total is the combined count of tables and views.
                vProgress.StartProcess("Synchronize Tables", vDataset.Tables[0].Rows.Count);

                foreach (DataRow vRowTable in vDataset.Tables[0].Rows)
                {

                    string vTableName = vRowTable[0].ToString();
                    // Name gets the transformed form, while DbName keeps the raw dictionary name
                    // that AddColumns, AddKeys and AddRelations bind as :pTableName.
                    vTableName = Entity.TransformName(vTableName);
                    Table vTable = null;
                    if (vRowTable[1].ToString() == "V")
                    {
                        vTable = new View();
                        vProgress.Step("View: " + vTableName);
                    }
                    else
                    {
                        vTable = new Table();
                        vProgress.Step("Table: " + vTableName);
                    }
                    vTable.DataStore = pTargetDataStore;
                    vTable.Name = vTableName;
                    vTable.DbName = vRowTable[0].ToString();
                    vTable.Alias = vTable.GenerateAlias();
                    vTable.DbOwner =  vRowTable[2].ToString();
                    vTable.Schema = pSchemaName;
                    AddColumns(vTable);
                    // Only tables go through AddKeys, which throws when the table has no columns.
                    if (vRowTable[1].ToString() != "V")
                    {
                        AddKeys(vTable);
                    }
                    // A table or view whose column import produced nothing is not added to the
                    // store.
                    if (vTable.Columns.Count != 0)
                        pTargetDataStore.Tables.Add(vTable);
                }
            }
            catch (OracleException vSqlEx)
            {
                // An Oracle error stops the loop; tables added so far stay in the store.
                Utils.MsgService.ShowError(vSqlEx, "OracleProvider(AddTables)", "Add Tables Error");
                Connection.Close();
            }
            finally { CloseConnection(); vProgress.StopProcess(); }

            // Runs after the loop and after the finally block, because it matches index rows
            // against the tables already added to pTargetDataStore.
            AddIndexes(pTargetDataStore);

        }




        /// <summary>
        /// Retrieves and calls Columns.Add for every single table column .
        /// </summary>
        /// <param name="pTable"></param>
        private void AddColumns(Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");
            // Ordered by COLUMN_ID, so columns are added in their table-definition order.
            string vQuery = "SELECT Column_Name,Data_type,Nullable,Column_id,Data_Default,data_length,data_Precision,data_Scale " +
                " FROM USER_TAB_COLUMNS WHERE TABLE_NAME = :pTableName" + " ORDER BY COLUMN_ID";
            OracleDataReader vReader = null;
            try
            {
                OracleCommand command = new OracleCommand(vQuery, _connection);
                // A null DbName is bound as DBNull, which matches no rows.
                command.Parameters.AddWithValue("pTableName", (object)pTable.DbName ?? DBNull.Value);

                Connection.Open();

                vReader = command.ExecuteReader();
                while (vReader.Read())
                {
                    string vColumnName = vReader.GetString(0);
                    vColumnName = Entity.TransformName(vColumnName);
                    Column vColumn = new Column(vColumnName);
                    vColumn.DbType.LocalValue = vReader.GetString(1);

                    // DBNull.ToString() gives an empty string, so a NULL length, precision or
                    // scale becomes 0; for example, NUMBER(10,2) gives precision 10 and scale 2,
                    // while a NUMBER with no precision gives 0 and 0.
                    if (vReader.GetValue(5).ToString() != "")
                        vColumn.DataLength.LocalValue = int.Parse(vReader.GetValue(5).ToString());
                    else
                        vColumn.DataLength.LocalValue = 0;

                    if (vReader.GetValue(6).ToString() != "")
                        vColumn.Precision.LocalValue = int.Parse(vReader.GetValue(6).ToString());
                    else
                        vColumn.Precision.LocalValue = 0;

                    if (vReader.GetValue(7).ToString() != "")
                        vColumn.Scale.LocalValue = int.Parse(vReader.GetValue(7).ToString());
                    else
                        vColumn.Scale.LocalValue = 0;

                    // Only 'N' marks NOT NULL; any other value, including 'Y', makes the column
                    // nullable.
                    if (vReader.GetValue(2).ToString() == "N")
                        vColumn.IsNullable.LocalValue = false;
                    else
                        vColumn.IsNullable.LocalValue = true;
                    try
                    {
                        // A type that maps to Unsupported is still added but is marked excluded.
                        vColumn.GwType.LocalValue = GetGwType(vColumn.DbType.Value);
                        if (vColumn.GwType.LocalValue == GwType.Unsupported)
                            vColumn.IsExcluded.LocalValue = true;
                    }
                    catch (GwMappingException e)
                    {
                        // Cancel (null) stops reading the remaining columns, No skips only this
                        // column, and Yes keeps it as Unsupported.
                        bool? vResult =
                            Utils.MsgService.AskQuestion(e.Message + " Map to undefined ?",
                                                  "Colum mapping not found");
                        if (vResult == null)
                            break;
                        if (vResult == false)
                            continue;
                        vColumn.GwType.LocalValue = GwType.Unsupported;
                    }
                    // The label and grid header come from the raw column name, not the transformed
                    // Name.
                    vColumn.DbName = vReader.GetString(0);
                    vColumn.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(vColumn.DbName);
                    vColumn.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(vColumn.DbName);
                    pTable.Columns.Add(vColumn);
                }

            }
            catch (OracleException vSqlEx)
            {
                // The error shows the full query text; columns added before the error stay on the
                // table.
                Utils.MsgService.ShowException(vSqlEx,
                                               "OracleProvider(AddColumns) failed to execute SQL Query :" +
                                               Environment.NewLine + vQuery,
                                               "Error Executing Query");
            }
            finally
            {
                if (vReader != null)
                    vReader.Close();

                CloseConnection();
            }

        }



        #region AddIndexes
/// <summary>
        /// Get indexes from db catalog and adds them to the Keys of the tables in pDataStore
        /// </summary>
        /// <param name="pDataStore"></param>
        private void AddIndexes(DataStore pDataStore)
        {
            if (pDataStore == null)
                throw new ArgumentNullException("pDataStore");
            // Returns one row per index column for all the user's indexes, ordered by index name
            // and then column name, so key columns arrive alphabetically; their real position is
            // kept in OrderNro.
            string vQuery =
                "select user_indexes.index_name,user_indexes.table_name,column_name,column_position,descend,uniqueness " +
                "from user_ind_columns,user_indexes " +
                "where user_ind_columns.index_name = user_indexes.index_name " +
                "order by user_indexes.index_name, user_indexes.table_name, column_name";

            OracleDataReader vReader;


            OracleCommand command = new OracleCommand(vQuery, _connection);
            Connection.Open();
            vReader = command.ExecuteReader();

            // These trackers group consecutive rows into one Key; the pending vNewIndex is added
            // when the table changes, when the index name changes, or after the last row.
            string vPrevTableName = "";
            string vCurIndexName = "";
            string vPrevIndexName = "";
            int vCount = 0;
            IProgressBarService vProgress = Utils.ProgressBarService;
            vProgress.StartProcess("Synchronize Indexes", vReader.RecordsAffected);
            Key vNewIndex = null;
            BaseTable vTable = null;
            bool vNoColumns = false;
            while (vReader.Read())
            {
                vCurIndexName = vReader.GetString(0);
                string vTableName = vReader.GetString(1).ToString();

                if (vTableName != vPrevTableName)
                {
                    if (vNewIndex != null)
                    {
                        vTable.Keys.Add(vNewIndex);
                        vNewIndex = null;
                    }
                    vPrevTableName = vTableName;
                    vPrevIndexName = "";
                }
                // Looks up the table by the raw dictionary name; null means it is not in the
                // store, for example because it had no columns.
                vTable = pDataStore.Tables[vTableName];

                if (vTable == null)
                {
                    // vNoColumns blocks the pending index from being added at the next index
                    // change, so for example an index on c1 and c2 where c2 is not found is
                    // dropped.
                    vNoColumns = true;
                    continue;
                }


                // An index name the table already has is skipped row by row.
                if ((vTable.Keys[vCurIndexName, false]) != null)
                {
                    // index already exists in table, skip this one
                    continue;
                }
                string vColumnName = vReader.GetString(2);
                string vOrder = vReader.GetString(4);
                int vPos = vReader.GetInt32(3);
                string vUnique = vReader.GetString(5);

                Column vColumn = vTable.Columns.GetColumnByDbName(vColumnName, false);
                if (vColumn == null)
                {
                    vNoColumns = true;
                    continue;
                }
                // The first row of a new index flushes the previous one (unless flagged), resets
                // the flag and starts a new Key.
                if (vCurIndexName != vPrevIndexName)
                {
                    if (!vNoColumns && vNewIndex != null)
                    {
                        vTable.Keys.Add(vNewIndex);
                        vNewIndex = null;
                    }
                    vNoColumns = false;
                    vCount++;
                    vProgress.Increment(vCount, "Index: " + vCurIndexName);
                    // Uniqueness 'UNIQUE' makes a unique Normal key; any other value makes it
                    // non-unique.
                    vNewIndex = new Key(vCurIndexName, vUnique == "UNIQUE", KeyType.Normal, true);
                    vPrevIndexName = vCurIndexName;
                }

                KeyColumn vKeyColumn = new KeyColumn(vNewIndex);
                vKeyColumn.Column = vColumn;
                // DESCEND 'ASC' gives ascending; any other value gives descending.
                if (vOrder == "ASC")
                    vKeyColumn.Direction = Direction.Ascending;
                else
                    vKeyColumn.Direction = Direction.Descending;
                vKeyColumn.OrderNro = vPos;
                vNewIndex.Columns.Add(vKeyColumn);

            }

            // Flushes the last pending index onto the table from the last row that was read.
            if (vNewIndex != null)
            {
                vTable.Keys.Add(vNewIndex);
                vNewIndex = null;
            }
            CloseConnection();
            vProgress.StopProcess();
        }

        #endregion


        #region AddKeys
        /// <summary>
        /// Get Primary Key from db catalog adds Key to pTable
        /// </summary>
        /// <param name="pTable"></param>
        private void AddKeys(Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            // Columns must already be loaded because each key column is resolved against them.
            if (pTable.Columns.Count == 0)
                throw new Exception("(Oracledriver)Addkeys : Table contains no columns. Table is:" + pTable.Name);

            // Selects the columns of the table's primary-key ('P') constraint, ordered by position
            // so the Key follows the constraint's column order.
            string vQuery =
                "select constraint_type , ucc.constraint_name , column_name , position " +
                " from " +
                " user_cons_columns ucc , user_constraints uc " +
                " where " +
                " uc.owner = ucc.owner and uc.constraint_name = ucc.constraint_name and constraint_type = 'P' " +
                " and " +
                " uc.table_name = :pTableName" +
                " order by position";
            OracleDataReader vReader;


            OracleCommand command = new OracleCommand(vQuery, _connection);
            command.Parameters.AddWithValue("pTableName", (object)pTable.DbName ?? DBNull.Value);
            Connection.Open();
            vReader = command.ExecuteReader();


            string vIndexName = "";
            Key vIndex = null;
            while (vReader.Read())
            {
                string vColumnName = vReader.GetString(2);

                Column vColumn = pTable.Columns.GetColumnByDbName(vColumnName, true);
                // A primary-key column missing from pTable aborts with an Exception.
                if (vColumn == null)
                    throw new Exception("Column not found : " + vColumnName);
                // The Key is created once, on the first row, and named from the transformed
                // constraint name.
                if (string.IsNullOrEmpty(vIndexName))
                {
                    vIndexName = Entity.TransformName(vReader.GetString(1));
                    vIndex = new Key(vIndexName, true, KeyType.Primary, true);
                }
                // Primary-key columns are forced non-nullable, whatever the dictionary said.
                vColumn.IsNullable.LocalValue = false;
                vIndex.Columns.Add(vColumn);
            }
            // A table without a primary key gets no Key.
            if (vIndex != null) pTable.Keys.Add(vIndex);

            CloseConnection();
        }

        #endregion
        #endregion

        #region Relations


        /// <summary>
        /// Retrieves and calls Relations.Add for every pTable relation.
        /// </summary>
        /// <param name="pSchema"></param>
        /// <param name="pTable"></param>
        public override void AddRelations(string pSchema, Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            // Joins each foreign-key ('R') column to the referenced constraint column with the
            // same position, so each row pairs a local column with its target; ordering keeps one
            // constraint's rows together.
            string vQuery = "select uc.owner, uc.constraint_name, ucc.column_name, ucc.table_name, ucc.column_name, r_constraint_name , " +
                                     "ucc.position, rcc.Table_name as Ref_table, rcc.column_name as ref_column_name," +
                                     "uc.Delete_rule " +
                                     " from user_constraints uc , user_cons_columns  ucc , " +
                                     "    user_cons_columns rcc " +
                                     "  where uc.table_name = :pTableName" +
                                     " and " +
                                     "ucc.owner = rcc.owner and uc.r_constraint_name = rcc.constraint_name and ucc.position = rcc.position and " +
                                     " uc.owner = ucc.owner and uc.constraint_name = ucc.constraint_name and constraint_type = 'R' " +
                                     " order by uc.owner, uc.constraint_name, ucc.position";

            Connection.Open();
            OracleDataReader vReader;


            OracleCommand command = new OracleCommand(vQuery, _connection);
            command.Parameters.AddWithValue("pTableName", (object)pTable.DbName ?? DBNull.Value);
            vReader = command.ExecuteReader();

            string vPrevName = "";
            Relation vRelation = null;
            while (vReader.Read())
            {
                try
                {
                    // If the referenced table is not in the DataStore, the next line fails and the
                    // catch ends the loop.
                    BaseTable vRefTable = pTable.DataStore.Tables[vReader.GetString(7)];
                    Column vColumn = pTable.Columns.GetColumnByDbName(vReader.GetString(2));

                    Column vRefColumn = vRefTable.Columns.GetColumnByDbName(vReader.GetString(8));
                    string vDeleteRule = vReader.GetString(9);
                    // Rows whose local or referenced column cannot be found are skipped without
                    // starting a relation.
                    if (vColumn != null && vRefColumn != null)
                    {
                        // A new constraint name flushes the previous relation and starts another,
                        // so a two-column key becomes one relation with two associations.
                        if (vPrevName != vReader.GetString(1))
                        {
                            //Add prev relation before creating a new one

                            if (vRelation != null)
                            {
                                pTable.DataStore.Relations.Add(vRelation);
                            }
                            vRelation = new Relation();
                            vRelation.Name = Entity.TransformName(vReader.GetString(1));
                            // Cardinality is always OneToMany; OnDelete is set only when
                            // DELETE_RULE equals one of the compared strings, otherwise it keeps
                            // Relation's starting value.
                            vRelation.Cardinality = RelationCardinality.OneToMany;
                            if (vDeleteRule == "CASCADE")
                                vRelation.OnDelete = IntegrityAction.Cascade;
                            if (vDeleteRule == "RESTICT")
                                vRelation.OnDelete = IntegrityAction.RestrictReject;
                            if (vDeleteRule == "SET NULL")
                                vRelation.OnDelete = IntegrityAction.SetNull;
                            vPrevName = vReader.GetString(1);
                        }
                        if (vRefColumn != null && vColumn != null)
                            vRelation.AddAssociation(vRefColumn, vColumn);

                    }

                }
                catch
                {
                    // Any exception closes the reader and connection and stops reading; the
                    // relation built so far is still added below.
                    vReader.Close();
                    CloseConnection();
                    break;

                }

            }
            // add the last relation
            if (vRelation != null)
            {
                // The last constraint has no following name change, so it is added here.
                pTable.DataStore.Relations.Add(vRelation);
            }

            vReader.Close();
            CloseConnection();

        }



        #endregion

        /// <summary>
        /// Creates and returns OracleDataAdapter object
        /// </summary>
        /// <param name="pQuery"></param>
        /// <param name="pUseCommandBuilder"></param>
        /// <returns></returns>
        public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
        {
            // A null or empty query is rejected before any adapter is built.
            if (string.IsNullOrEmpty(pQuery))
                throw new ArgumentNullException("pQuery");
            if (_connection == null)
                throw new ArgumentNullException("_connection is null");

            OracleDataAdapter vAdapter;
            vAdapter = new OracleDataAdapter(pQuery, _connection);
            // An OracleCommandBuilder registers itself with the adapter when it is constructed,
            // which lets the adapter generate insert, update and delete commands from pQuery
            // without the local variable ever being read.
            if (pUseCommandBuilder)
            { 
                OracleCommandBuilder vCommandBuilder = new OracleCommandBuilder(vAdapter);
            }
            return vAdapter;
        }
    }
}
