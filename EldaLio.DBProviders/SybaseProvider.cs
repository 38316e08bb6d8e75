/*
 * Reads Sybase ASE schema metadata into the framework's model and gives the framework data access.
 * AddTables lists user tables and views from sysobjects. For each one it calls AddColumns
 * (sp_columns), AddKeys (primary keys from sp_helpconstraint, tables only) and AddIndexes
 * (sp_helpindex), then adds the table to the target DataStore. AddRelations is a separate entry
 * point that parses foreign key text from sp_helpconstraint and looks up both tables by db name
 * among tables already in the DataStore, so the tables must be loaded first. All queries share one
 * lazily created AseConnection, which the methods open and then release through CloseConnection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using EldaLio.Framework;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using static EldaLio.Framework.Utils;
using Sybase.Data.AseClient;

namespace EldaLio.DBProviders
{
    /// <summary>
    /// Sybase ASE provider; the constructor leaves Mappings as an empty list.
    /// </summary>
    public class SybaseProvider : EldaLio.Framework.DBProvider.DBProvider
    {
        #region Constructor
        public SybaseProvider()
        {
            Mappings = new List<ProviderMapping>();
        }
        #endregion

        #region Members
        #region Connection

        /// <summary>
        /// Backing field for the single connection that every query in this class shares.
        /// </summary>
        private AseConnection _dbconnection = null;
        /// <summary>
        /// Built from base.ConnectionString on first access only and then reused, so a later change
        /// to ConnectionString has no effect on a connection that already exists.
        /// </summary>
        private AseConnection _connection
        {
            get
            {
                if (_dbconnection == null)
                {
                    _dbconnection = new AseConnection(base.ConnectionString);
                }
                return _dbconnection;
            }
        }
        /// <summary>
        /// Returns the same instance as _connection, so Connection.Open() opens the connection that
        /// the AseCommand objects built on _connection run on.
        /// </summary>
        public override IDbConnection Connection { get { return _connection; } }

        #endregion
        
        #region Name
        public override string Name
        {
            get
            {
                return "Sybase";
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns up to pRowCount distinct non-null values of the column. It returns null for a
        /// null column or table, for pRowCount below 1, or when an AseException occurs. A
        /// successful query with no usable values returns an empty array.
        /// </summary>
        public override object[] SampleColumn(Column pColumn, int pRowCount)
        {
            List<object> result = new List<object>();

            if (pColumn == null || pColumn.Table == null || pRowCount < 1)
            {
                return null;
            }

            try
            {
                // For pRowCount 5 this becomes "SELECT DISTINCT TOP 5 {column} FROM {table}". The
                // names are inserted as FullDbName without extra quoting. A NULL still counts
                // toward TOP and is dropped below, so TOP 5 can yield only 4 values.
                string sqlQuery = "SELECT DISTINCT TOP " + pRowCount.ToString() + " {0} FROM {1}";
                sqlQuery = string.Format(sqlQuery, pColumn.FullDbName, pColumn.Table.FullDbName);

                // The finally block calls CloseConnection on both the success and the failure
                // path.
                Connection.Open();

                AseCommand cmd = new AseCommand(sqlQuery, _connection);
                AseDataReader dataReader = cmd.ExecuteReader();

                while (dataReader.Read())
                {
                    if (!dataReader.IsDBNull(0))
                    {
                        result.Add(dataReader[0]);
                    }
                }
                dataReader.Close();
            }
            catch (AseException)
            {
                return null;
            }
            finally
            {
                CloseConnection();
            }

            return result.ToArray();
        }

        /// <summary>
        /// Lists objects of type U (user tables) and V (views) from sysobjects. The progress bar is
        /// sized to the full row count before any rows are filtered.
        /// </summary>
        public override void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore)
        {
            string sqlQuery = "SELECT name,type,id FROM sysobjects where type = 'U' or type='V'";            

            try
            {
                DataSet dsTables = ExecuteQuery(sqlQuery, true);
                ProgressBarService.StartProcess("Synchronize Tables", dsTables.Tables[0].Rows.Count);

                foreach (DataRow dr in dsTables.Tables[0].Rows)
                {
                    string tableName = dr[0].ToString();
                    // This row is matched on its raw name before transformation and is skipped
                    // without a progress step.
                    if (tableName=="sysquerymetrics")
                        continue;
                    // Name gets the transformed form, while DbName below keeps the raw name that
                    // the later stored-procedure calls need.
                    tableName = Entity.TransformName(tableName);

                    Table tempTable = null;

                    // The type is trimmed so padded values compare correctly; any type other than
                    // U after trimming becomes a View.
                    if (dr[1].ToString().Trim() != "U")
                    {
                        tempTable = new View();
                        ProgressBarService.Step("View: " + tableName);
                    }
                    else
                    {
                        tempTable = new Table();
                        ProgressBarService.Step("Table: " + tableName);
                    }
                    tempTable.DataStore = pTargetDataStore;
                    tempTable.Name = tableName;
                    tempTable.DbName = dr[0].ToString();
                    tempTable.Alias = tempTable.GenerateAlias();
                    tempTable.Schema = pSchemaName;
                    // Columns are loaded first because AddKeys returns early for a table without
                    // columns and resolves key columns by db name. Keys are loaded only for
                    // non-views.
                    AddColumns(tempTable);
                    if (dr[1].ToString().Trim().ToUpper() != "V")
                        AddKeys(tempTable);
                    // A table with no columns is left out of the DataStore, although AddIndexes
                    // still runs on it.
                    if (tempTable.Columns.Count != 0)
                    {
                        pTargetDataStore.Tables.Add(tempTable);
                    }
                    // Indexes are loaded after keys so that an index whose transformed name
                    // matches a key AddKeys already added is skipped by the Keys.Exists check in
                    // AddIndexes.
                    AddIndexes(tempTable);
                }
                Connection.Close();
            }
            catch (AseException aseEx)
            {
                // Only AseException is shown to the user here. Other exceptions propagate, but the
                // finally block still closes the connection and stops the progress bar.
                MsgService.ShowError(aseEx, "SybaseProvider(AddTables)", "Add Tables Error");
            }
            finally
            {
                CloseConnection();
                ProgressBarService.StopProcess();
            }
        }


        /// <summary>
        /// Builds one Column for each row that sp_columns returns for the raw table name. Each row
        /// must provide column_name, type_name, length, scale, precision and is_nullable.
        /// </summary>
        private void AddColumns(Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            // Doubling the single quotes keeps the name inside one string literal; for example,
            // ab'c becomes 'ab''c'.
            string sqlQuery = "exec sp_columns '" + pTable.DbName.Replace("'", "''") + "'";
            AseDataReader columnsDataReader;
            AseCommand cmd = new AseCommand(sqlQuery, _connection);
            Connection.Open();

            columnsDataReader = cmd.ExecuteReader();
            while (columnsDataReader.Read())
            {
                string colName = columnsDataReader["column_name"].ToString();
                colName = Entity.TransformName(colName);

                Column tempColumn = new Column(colName);
                tempColumn.DbName = columnsDataReader["column_name"].ToString();

                tempColumn.DbType.LocalValue = columnsDataReader["type_name"].ToString();
                // Length is parsed as a 16-bit integer, so non-numeric text or a value outside
                // -32768..32767 throws, and nothing in this method catches it.
                tempColumn.DataLength.LocalValue = Convert.ToInt16(columnsDataReader["length"].ToString());
                tempColumn.Precision.LocalValue = 0;

                // An empty scale sets both scale and precision to 0. When scale is present,
                // precision is parsed as well and must also be numeric.
                if (columnsDataReader["scale"].ToString() != "")
                {
                    tempColumn.Scale.LocalValue = int.Parse(columnsDataReader["scale"].ToString());
                    tempColumn.Precision.LocalValue = int.Parse(columnsDataReader["precision"].ToString());
                }
                else
                {
                    tempColumn.Scale.LocalValue = 0;
                    tempColumn.Precision.LocalValue = 0;
                }

                // Nullability is true only when is_nullable reads YES in any letter case.
                if (columnsDataReader["is_nullable"].ToString().ToUpper() == "YES")
                    tempColumn.IsNullable.LocalValue = true;
                else
                    tempColumn.IsNullable.LocalValue = false;

                // A type whose text contains IDENTITY marks the column as auto-numbered, with
                // values generated by the database.
                if (tempColumn.DbType.ToString().ToUpper().Contains("IDENTITY"))
                {
                    tempColumn.IsAutoNumber.LocalValue = true;
                    tempColumn.AutoNumberType.LocalValue = AutoNumberType.UseDatabaseIdentity;
                }

                try
                {
                    // A column that maps to Unsupported is still added, but it is flagged as
                    // excluded.
                    tempColumn.GwType.LocalValue = GetGwType(tempColumn.DbType.Value);
                    if (tempColumn.GwType.LocalValue == GwType.Unsupported)
                        tempColumn.IsExcluded.LocalValue = true;

                }
                catch (GwMappingException gwEx)
                {
                    // When no mapping exists the user is asked. No skips the column entirely, so
                    // it is never added. Yes maps it to Unsupported without setting IsExcluded.
                    bool? result = new bool?(MsgService.AskQuestion(gwEx.Message + " Map to undefined ?", "Colum mapping not found"));
                    if (!result.HasValue)
                        break;

                    if (!result.Value && result.HasValue)
                    {
                        continue;
                    }

                    tempColumn.GwType.LocalValue = GwType.Unsupported;

                    gwEx = null;
                }

                // The prompt label and grid header are both derived from the raw db name by the
                // owning Database.
                tempColumn.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(tempColumn.DbName);
                tempColumn.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(tempColumn.DbName);

                pTable.Columns.Add(tempColumn);
            }
            columnsDataReader.Close();
            CloseConnection();
        }

        /// <summary>
        /// Reads sp_helpindex rows, where column 0 holds the index name, column 1 a comma-separated
        /// column list and column 2 a description. If executing the command throws an AseException,
        /// the connection is closed and no indexes are added.
        /// </summary>
        private void AddIndexes(Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            string sqlQuery = string.Format("EXEC sp_helpindex '{0}'", (pTable.DbName ?? "").Replace("'", "''"));
            AseDataReader indexesDataReader;
            AseCommand cmd = new AseCommand(sqlQuery, _connection);
            Connection.Open();

            try
            {
                indexesDataReader = cmd.ExecuteReader();
            }
            catch (AseException)
            {
                Connection.Close();
                return;
            }

            string name = "";
            while (indexesDataReader.Read())
            {
                name = indexesDataReader.GetString(0);
                name = Entity.TransformName(name);
                // Indexes whose transformed name already exists as a key, such as the one AddKeys
                // created, are not added again.
                if (!pTable.Keys.Exists(name))
                {
                    string columnNames = indexesDataReader.GetString(1);

                    char[] seperators = ",".ToCharArray();
                    string[] strArray = new string[16];
                    // For example, "a, b DESC" splits into "a" and " b DESC". After trimming, the
                    // second part has " DESC" at position 1, so it becomes column b, descending,
                    // with order number 2.
                    strArray = columnNames.Split(seperators);
                    if (strArray[0] == null)
                        strArray[0] = columnNames;

                    // Index keys are created as non-primary with KeyType.NotKey; uniqueness comes
                    // from the description containing UNIQUE.
                    Key tempKey = new Key(name, false, KeyType.NotKey, true);
                    tempKey.DbName = indexesDataReader.GetString(0);
                    tempKey.IsUnique = indexesDataReader.GetString(2).ToUpper().Contains("UNIQUE");
                    for (int i = 0; i <= strArray.GetLength(0) - 1; i++)
                    {
                        if (strArray[i] == null)
                            break;

                        string columnName = strArray[i].Trim();
                        int pos = columnName.IndexOf(" DESC");
                        if (pos != -1)
                            columnName = columnName.Substring(0, pos).TrimStart();

                        Column columnWithName = pTable.Columns.GetColumnByDbName(columnName, true);
                        KeyColumn tempKeyColumn = tempKey.Columns.Add(columnWithName);

                        if (pos != -1)
                            tempKeyColumn.Direction = Direction.Descending;
                        else
                            tempKeyColumn.Direction = Direction.Ascending;

                        tempKeyColumn.OrderNro = i + 1;
                    }

                    pTable.Keys.Add(tempKey);

                }
            }
            indexesDataReader.Close();
            CloseConnection();
        }

        /// <summary>
        /// Adds one primary key per sp_helpconstraint row whose definition contains PRIMARY. The
        /// key columns are taken from the text between the first '(' and the first ')'.
        /// </summary>
        private void AddKeys(Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            // A table with no columns has nothing its key columns could be resolved against.
            if (pTable.Columns.Count == 0)
            {
                return;
            }

            string sqlQuery = string.Format("EXEC sp_helpconstraint '{0}'", (pTable.DbName ?? "").Replace("'", "''"));

            DataSet constraintsDS = ExecuteQuery(sqlQuery, true);

            // No result table or no rows means the table gets no primary key.
            if (constraintsDS.Tables.Count <= 0 || constraintsDS.Tables[0].Rows.Count <= 0)
                return;
            
            Key tempKey = null;
            foreach (DataRow dr in constraintsDS.Tables[0].Rows)
            {
                string defintion = dr["definition"].ToString();
                if (!defintion.ToUpper().Contains("PRIMARY"))
                    continue;
                
                string constraintName = dr["name"].ToString(); 

                constraintName = Entity.TransformName(constraintName);
                tempKey = new Key(constraintName, true, KeyType.Primary, true);
                tempKey.DbName = dr["name"].ToString();

                // If the definition has no parentheses, the key is built but never added to the
                // table.
                int posLeft = defintion.IndexOf('(');

                if (posLeft != -1)
                {
                    int posRight = defintion.IndexOf(')');
                    if (posRight != -1)
                    {
                        // For a definition such as "PRIMARY KEY (id, code)", this yields "id,
                        // code", so id gets order 1 and code gets order 2.
                        string columnNames = defintion.Substring(posLeft + 1, posRight - posLeft - 1).Trim();

                        char[] seperators = ",".ToCharArray();
                        string[] strArray = new string[16];
                        strArray = columnNames.Split(seperators);
                        if (strArray[0] == null)
                            strArray[0] = columnNames;

                        for (int i = 0; i <= strArray.GetLength(0) - 1; i++)
                        {
                            string columnName = strArray[i].Trim();
                            Column columnWithName = pTable.Columns.GetColumnByDbName(columnName, true);

                            KeyColumn tempKeyColumn = tempKey.Columns.Add(columnWithName);
                            tempKeyColumn.OrderNro = i + 1;
                        }

                        pTable.Keys.Add(tempKey);
                    }
                }
            }
        }

        /// <summary>
        /// Adds foreign key relations for a table to its DataStore; views are skipped. Every table
        /// these definitions mention must already be in pTable.DataStore.Tables, because GetTable
        /// throws otherwise.
        /// </summary>
        public override void AddRelations(string pSchema, Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            if (pTable is View)
                return; 

            string sqlQuery = "exec sp_helpconstraint '" + (pTable.DbName ?? "").Replace("'", "''") + "'";

            DataSet constraintsDS = ExecuteQuery(sqlQuery, true);

            if (constraintsDS.Tables.Count <= 0 || constraintsDS.Tables[0].Rows.Count <= 0)
                return;
            

            foreach (DataRow dr in constraintsDS.Tables[0].Rows)
            {
                string defintion = dr["definition"].ToString();
                // A UNIQUE constraint on a table without a primary key promotes the key with the
                // same transformed name to primary. Such rows are never treated as foreign keys.
                if (defintion.ToUpper().StartsWith("UNIQUE"))
                {
                    if (defintion.ToUpper().Contains("UNIQUE") && pTable.PrimaryKey==null)
                    {
                        pTable.Keys[Entity.TransformName(dr["name"].ToString())].IsPrimary = true;
                    }
                    continue;
                }

                if (!defintion.ToUpper().Contains("FOREIGN"))
                    continue;


                string[] foreignKeyColumns = new string[16];
                // Suppose a definition reads "orders FOREIGN KEY (cust_id) REFERENCES
                // customers(id)". GetFields returns ["cust_id"], and posParents points at "(id)",
                // so the referenced columns are ["id"]. The child table is "orders" and the parent
                // table is "customers".
                foreignKeyColumns = GetFields(defintion);

                int posParents = defintion.IndexOf('(', defintion.IndexOf(')') + 1);

                // Without a second parenthesized list there are no referenced columns to pair, so
                // the row is skipped.
                if (posParents == -1)
                    continue;

                string[] primaryKeyColumns = new string[16];
                primaryKeyColumns = GetFields(defintion.Substring(posParents));

                BaseTable childTable = GetChildTable(defintion, pTable.DataStore);
                BaseTable parentTable = GetParentTable(defintion, pTable.DataStore);

                Relation tempRel = new Relation();
                string relName = dr["name"].ToString();

                // A relation is added only when no relation with this transformed name exists yet,
                // so processing both tables of a relation does not duplicate it.
                if (pTable.DataStore.Relations[Entity.TransformName(relName)] == null)
                {
                    tempRel.Name = Entity.TransformName(relName);

                    tempRel.Cardinality = RelationCardinality.OneMany;
                    tempRel.OnDelete = IntegrityAction.NoAction;
                    tempRel.OnUpdate = IntegrityAction.NoAction;

                    // The suffix keeps the relation's name distinct from the name of either table
                    // it links.
                    if (tempRel.Name == childTable.Name || tempRel.Name == parentTable.Name)
                        tempRel.Name = tempRel.Name + "Rel";

                    // Columns are paired by position i. Null entries come from GetFields finding
                    // no parentheses and are skipped.
                    for ( int i=0; i<= foreignKeyColumns.GetLength(0)-1;i++)
                    {
                        if (foreignKeyColumns[i] == null)
                            continue;

                        // The i-th referenced column is looked up in parentTable, and the i-th
                        // foreign key column is looked up in childTable.
                        Column childColumn = parentTable.Columns.GetColumnByDbName(primaryKeyColumns[i].ToString(), true);
                        Column parentColumn = childTable.Columns.GetColumnByDbName(foreignKeyColumns[i].ToString(), true);
                        tempRel.AddAssociation(childColumn, parentColumn);
                    }
                    pTable.DataStore.Relations.Add(tempRel);
                }
            }
            
            CloseConnection();
        }

        /// <summary>
        /// Returns the trimmed comma-separated names between the first '(' and the first ')' of
        /// pFields; for example, "(a, b)" gives ["a", "b"]. If either parenthesis is missing, it
        /// returns a 16-element array of nulls.
        /// </summary>
        private string[] GetFields(string pFields)
        {
            string[] result =new string[16];

            int posLeft = pFields.IndexOf('(');
            if (posLeft == -1)
                return result;

            int posRight = pFields.IndexOf(')');
            if (posRight == -1)
                return result;

            string constraintFields = pFields.Substring(posLeft + 1, posRight - posLeft - 1).Trim();
            char[] seperators = ",".ToCharArray();
            result = constraintFields.Split(seperators);
            if (result[0] == null)
                result[0] = constraintFields;

            for (int i = 0; i < result.Length;i++)
            {
                result[i] = result[i].Trim();
            }

            return result;
        }

        /// <summary>
        /// Returns the table named between " REFERENCES " and the next '('. The match is
        /// case-sensitive and needs single spaces. The name is not trimmed, so a space before '('
        /// remains part of the name passed to GetTable.
        /// </summary>
        private BaseTable GetParentTable(string pDefinition, DataStore pDataStore)
        {
            if (string.IsNullOrEmpty(pDefinition))
                throw new ArgumentNullException("pDefinition");

            if (pDataStore == null)
                throw new ArgumentNullException("pDataStore");

            int posLeft = pDefinition.IndexOf(" REFERENCES ") + " REFERENCES ".Length;
            int posRight = pDefinition.IndexOf('(', posLeft);
            string foreignTableName = pDefinition.Substring(posLeft, posRight - posLeft);

            return GetTable(foreignTableName, pDataStore);
        }

        private BaseTable GetChildTable(string pDefinition, DataStore pDataStore)
        {
            if (string.IsNullOrEmpty(pDefinition))
                throw new ArgumentNullException("pDefinition");

            if (pDataStore == null)
                throw new ArgumentNullException("pDataStore");

            // Takes the text before the first space as the table name. A definition with no space
            // makes Substring throw ArgumentOutOfRangeException.
            string pTableName = pDefinition.Substring(0, pDefinition.IndexOf(' ', 0)).Trim();

            return GetTable(pTableName, pDataStore);
        }

        /// <summary>
        /// Looks up a table by raw db name in the DataStore and throws a plain Exception when it is
        /// not found; AddRelations does not catch that exception.
        /// </summary>
        private BaseTable GetTable(string pTableName, DataStore pDataStore)
        {
            if (string.IsNullOrEmpty(pTableName))
                throw new ArgumentNullException("pTableName");

            if (pDataStore == null)
                throw new ArgumentNullException("pDataStore");

            BaseTable result = pDataStore.Tables.FindByDbName(pTableName);
            if (result == null)
                throw new System.Exception("Child Table [" + pTableName + "] could not be found");

            return result;
        }

        /// <summary>
        /// Creates an AseDataAdapter for pQuery on the shared connection. Constructing an
        /// AseCommandBuilder over the adapter is enough to link the two, which lets the adapter
        /// generate insert, update and delete commands from the select query.
        /// </summary>
        public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
        {
            if (string.IsNullOrEmpty(pQuery))
                throw new ArgumentNullException("pQuery");

            if (_connection == null)
                throw new ArgumentNullException("_connection is null");

            AseDataAdapter adapter = new AseDataAdapter(pQuery, _connection);

            if (pUseCommandBuilder)
                new AseCommandBuilder(adapter);

            return adapter;
        }
    }
}
