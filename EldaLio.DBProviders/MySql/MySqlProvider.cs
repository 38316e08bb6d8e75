/*
 * Reads a MySQL database's catalog over ODBC into a DataStore model of tables and views, columns,
 * index keys and foreign-key relations, and also samples column values and builds data adapters.
 * ImportDataStore opens the one shared connection and calls AddTables. AddTables calls GetViews,
 * then for each table calls AddColumns, which picks the 4.x or 5.x reader, and then AddKeys. Only
 * after every table is in the store does ImportDataStore call AddRelations for each table, which
 * parses SHOW CREATE TABLE text and calls SetPrimaryKey. The helpers never open the connection
 * themselves, so they rely on ImportDataStore having opened it first. A version string of "4.x"
 * selects driver GetSchema calls, and other versions query INFORMATION_SCHEMA.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;

namespace EldaLio.Database.MySql
{
    public class MySqlProvider : DBProvider
    {
        /// <summary>
        /// Backing field for the lazily created connection; it stays null until _connection is
        /// first read.
        /// </summary>
        private OdbcConnection _dbconnection;
        private OdbcConnection _connection
        {
            get
            {
                if (this._dbconnection == null)
                {
                    // Built from ConnectionString on first access and reused afterwards, so the
                    // Open and Close calls in every method act on this single object.
                    this._dbconnection = new System.Data.Odbc.OdbcConnection(ConnectionString);
                }
                return this._dbconnection;
            }
        } 

        
        /// <summary>
        /// Starts with an empty Mappings list.
        /// </summary>
        public MySqlProvider()
        {
            this.Mappings = new List<ProviderMapping>();
        }

        #region Public methods

        public override string Name
        {
            get
            { return "MySql"; }
        }

        /// <summary>
        /// Returns the same instance as _connection, typed as IDbConnection, so callers share the
        /// provider's open/closed state.
        /// </summary>
        public override IDbConnection Connection
        {
            get { return this._connection; }
        }

        /// <summary>
        /// Both arguments are required. Only OdbcException is caught and reported. Any other
        /// exception, such as an unknown DbVersion thrown from AddColumns, still closes the
        /// connection in the finally block and then propagates to the caller.
        /// </summary>
        public override DataStore ImportDataStore(EldaLio.Framework.Database.Database pDatabase, DataStore pOriginalDataStore)
        {
            if (pDatabase == null)
                throw new ArgumentNullException("pDatabase");
            if (pOriginalDataStore == null)
                throw new ArgumentNullException("pOriginalDataStore");

            DataStore oDataStore = new DataStore();
            // The new store gets the database object returned by CloneDatabase rather than
            // pDatabase itself.
            oDataStore.Database = this.CloneDatabase(pDatabase);

            try
            {
                this.Connection.Open();

                string catalog = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Database", "");
                string schemaName = pOriginalDataStore.DBExtendedOptions.GetExtendedValue("Schema", "");
                // An empty Schema option falls back to the Database option: Database "shop" with
                // Schema "" reads tables from schema "shop".
                if (String.IsNullOrEmpty(schemaName))
                {
                    schemaName = catalog;

                }

                this.AddTables(catalog, schemaName, oDataStore);

                // Relations are read only after all tables are added because AddRelations finds
                // the parent table with FindByDbName in this store. A parent that is not in the
                // store produces no associations, so that relation is skipped.
                foreach (Table oTable in oDataStore.Tables)
                {
                    this.AddRelations(schemaName, oTable);
                }

            }
            catch (OdbcException oEX)
            {
                // After an ODBC failure the error is shown and execution continues to the return,
                // so the caller may receive a partly filled store.
                EldaLio.Framework.Utils.MsgService.ShowError("ODBC Provider [Import DataStore] Failed. Error : " + oEX.Message, "Import Failed");
            }
            finally
            {
                this.Connection.Close();
            }
            return oDataStore;

        }

        /// <summary>
        /// Returns null when the column or its table is null, when pRowCount is below 1, or on an
        /// ODBC error. Otherwise it returns up to pRowCount distinct values.
        /// </summary>
        public override object[] SampleColumn(EldaLio.Framework.DBRepository.Column pColumn, int pRowCount)
        {
            List<object> returnList = new List<object>();

            if (pColumn == null || pColumn.Table == null || pRowCount < 1)
            {
                return null;

            }



            try
            {
                // Both identifiers are placed into the SQL exactly as stored in DbName and
                // FullDbName, and LIMIT caps the number of distinct rows.
                string sqlCommand = "SELECT DISTINCT " + pColumn.DbName + " FROM " + pColumn.Table.FullDbName + " LIMIT " + pRowCount.ToString();
                
                Connection.Open();

                OdbcCommand oCommand = new OdbcCommand(sqlCommand, (System.Data.Odbc.OdbcConnection)this.Connection);

                OdbcDataReader oDR = oCommand.ExecuteReader();

                while (oDR.Read())
                {

                    // NULL values are dropped after the limit has been applied, so the array can
                    // be shorter than requested: with a limit of 5 and distinct values
                    // {NULL,a,b,c,d}, four values come back.
                    if (!oDR.IsDBNull(0))
                    {
                        returnList.Add(oDR[0]);
                    }
                }

                oDR.Close();

            }
            catch (OdbcException)
            {
                return null;
            }

            finally
            {
                this.CloseConnection();

            }
            return returnList.ToArray();

        }


        #endregion

        #region Private methods

        /// <summary>
        /// Expects an open connection and non-empty catalog and schema names. Tables are collected
        /// into pTargetDataStore.Tables, and views are added as View instances.
        /// </summary>
        public override void AddTables(string pCatalog,string pSchemaName, DataStore pTargetDataStore)
        {
            if (string.IsNullOrEmpty(pCatalog))
                throw new ArgumentNullException("pCatalog");

            if (String.IsNullOrEmpty(pSchemaName))
                throw new ArgumentNullException("pSchemaName");

            
            DataTable oTableSchema = null;
            IProgressBarService oPBService = EldaLio.Framework.Utils.ProgressBarService;

            // View names are read before the progress bar starts and outside the try block, so an
            // exception here skips StopProcess.
            List<string> oViews = GetViews(pTargetDataStore.Database.DbVersion, pSchemaName); 
            
            try
            {
                // Mono's ODBC has no GetSchema: from 5.x on, tables and indexes come from INFORMATION_SCHEMA in ODBC's columns
                oTableSchema = pTargetDataStore.Database.DbVersion == "4.x" ? this._connection.GetSchema("Tables") : ExecuteQuery("SELECT TABLE_SCHEMA, TABLE_SCHEMA, TABLE_NAME, IF(TABLE_TYPE = 'BASE TABLE', 'TABLE', TABLE_TYPE) AS TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = '" + pSchemaName + "'", false).Tables[0];

                // The bar is sized to every row, including skipped system tables, so it can
                // receive fewer steps than its count.
                oPBService.StartProcess("Synchronize Tables: ", oTableSchema.Rows.Count);

                //TABLE_CATALOG(O = TABE_OWNER, 1 = TABLE_NAME, 2 = TABLE_TYPE
                foreach (DataRow row in oTableSchema.Rows)
                {
                    string tableType = row["TABLE_TYPE"].ToString().ToLower();
                    string tablename = row[2].ToString();

                    // A name found in the INFORMATION_SCHEMA.VIEWS list is treated as a view
                    // whatever type the row reports. Under 4.x that list is always empty.
                    if (oViews.Contains(tablename))
                    {
                        tableType = "view";
                    }
  

                    // Only "table" and "view" rows are modelled. "system table" and any other type
                    // fall through without being added.
                    switch (tableType)
                    {
                        case "system table":
                            break;

                        case "view":
                        case "table":

                            Table oTable;

                            if (tableType == "view")
                                oTable = new View();
                            else
                                oTable = new Table();

                            // Set properties
                            oTable.DataStore = pTargetDataStore;
                            oTable.DbName = tablename;
                            oTable.Name = EldaLio.Framework.Generic.Entity.TransformName(oTable.DbName);
                            oTable.Alias = oTable.GenerateAlias();
                            oTable.Schema = pSchemaName;

                            oPBService.Step("Table: " + oTable.DbName);

                            // Add columns
                            this.AddColumns(pSchemaName, oTable);

                            // Get Primary keys and Indexes
                            this.AddKeys(pSchemaName, oTable);

                            // A table whose columns were all skipped, or whose reading was
                            // cancelled before any column was added, is left out of the store.
                            if (oTable.Columns.Count != 0)
                                pTargetDataStore.Tables.Add(oTable);

                            break;
  
                       }
                }


            }
            finally
            {
   
                // Runs on success and on exception, so the progress display is always closed once
                // it has been started.
                oPBService.StopProcess();
            }

   
        }

        /// <summary>
        /// Returns the view names of pSchema, or an empty list for "4.x". Both arguments must be
        /// non-empty.
        /// </summary>
        private List<string> GetViews(string pDbVersion, string pSchema)
        {
            if (string.IsNullOrEmpty(pDbVersion))
                throw new ArgumentNullException("Parameter version is null.");

            if (string.IsNullOrEmpty(pSchema))
                throw new ArgumentNullException("Parameter Schema is null.");

            List<string> oViewNames = new List<string>();

            if (pDbVersion == "4.x")
            {
                //Views are not available
                return oViewNames;  
            }

            // ODBC binds "?" markers by position, so the "@schema" name below only labels the
            // single parameter.
            string sql = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_SCHEMA = ?";

            OdbcCommand oCmd = new OdbcCommand(sql, this._connection);
            oCmd.Parameters.AddWithValue("@schema", pSchema);

            OdbcDataReader reader = oCmd.ExecuteReader();

            while (reader.Read())
            {
                oViewNames.Add(reader["TABLE_NAME"].ToString());
            }
            reader.Close();

            return oViewNames;


        }

        /// <summary>
        /// Chooses the column reader by DbVersion. Only "4.x" and "5.x" are accepted; any other
        /// version throws a plain Exception, which ImportDataStore does not catch.
        /// </summary>
        private void AddColumns(string pSchema, Table pTable)
        {
            if (string.IsNullOrEmpty(pSchema))
                throw new ArgumentNullException("pSchema");

            if (pTable == null)
                throw new ArgumentNullException("pTable");


            string version = pTable.DataStore.Database.DbVersion;

            switch (version)
            {
                case "4.x":
                    this.AddColumns_v4(pSchema, pTable);
                    break;

                case "5.x":
                    this.AddColumns_v5(pSchema, pTable);
                    break;

                default:
                    throw new Exception("mySQL Unknown DbVersion:" + version  );
            }
        }


         

         // http://dev.mysql.com/doc/refman/5.5/en/columns-table.html
        private void AddColumns_v5(string pSchema, Table pTable)
        {

            // Reads one row per column from INFORMATION_SCHEMA.COLUMNS in ordinal order and adds a
            // Column to pTable for each. It needs the connection to be open already.
            if (string.IsNullOrEmpty(pSchema))
                throw new ArgumentNullException("pSchema");

            if (pTable == null)
                throw new ArgumentNullException("pTable");


            //Prepare OdbcCommand object
            string sqlCommand = "SELECT ORDINAL_POSITION , COLUMN_NAME , COLUMN_DEFAULT , IS_NULLABLE, DATA_TYPE";
            sqlCommand += " ,CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION , NUMERIC_SCALE, COLUMN_TYPE, EXTRA "; 
            sqlCommand += " FROM INFORMATION_SCHEMA.COLUMNS ";
            // The two markers are bound in the order the parameters are added below: schema first,
            // then table name.
            sqlCommand += " WHERE table_schema = ?";
            sqlCommand += " AND Table_Name = ?";
            sqlCommand += " ORDER BY ORDINAL_POSITION";

            OdbcCommand oCommand = new OdbcCommand(sqlCommand, this._connection);
            oCommand.Parameters.AddWithValue("@schema", pSchema);
            oCommand.Parameters.AddWithValue("@table", pTable.DbName);

            OdbcDataReader oDR = oCommand.ExecuteReader();

            while (oDR.Read())
            {

                #region Set column properties

                //[0] -> [Ordinal_Position]
                //[1] -> [Column_name]
                //[2] -> [Column_default]
                //[3] -> [Is_nullable]
                //[4] -> [Data_type]
                //[5] -> [character_maximum_length]
                //[6] -> [numeric_precision]
                //[7] -> [numeric_scale]
                //[8] -> [column_type]
                //[9] -> [extra]

                string colname = EldaLio.Framework.Generic.Entity.TransformName(oDR["COLUMN_NAME"].ToString());

                // The model name is the transformed form, while DbName keeps the raw column name
                // used for later lookups by AddKeys and AddRelations.
                Column oColumn = new Column(colname);
                oColumn.Table = pTable;
                oColumn.DbName = oDR["COLUMN_NAME"].ToString();

                // Only the exact string "YES" counts as nullable.
                oColumn.IsNullable.LocalValue = oDR["IS_NULLABLE"].ToString() == "YES";

                oColumn.DbType.LocalValue = oDR["DATA_TYPE"].ToString();
                
                try
                {
                    // GetGwType reads DbType.Value, which was set just above.
                    oColumn.GwType.LocalValue = this.GetGwType(oColumn.DbType.Value);
                }
                catch (GwMappingException gex)
                {
                    // The answer controls the reading loop. Cancel (null) stops reading the table,
                    // so this column and all later ones are missing. No (false) skips only this
                    // column. Yes maps the column to Unsupported.
                    bool? answer = EldaLio.Framework.Utils.MsgService.AskCancelableQuestion(gex.Message + " Map to undefined ? ", "Colum mapping not found");
                    if (answer == null) break;
                    if (answer.Value == false) continue;
                    oColumn.GwType.LocalValue = GwType.Unsupported;
                }


                // Any Unsupported column is excluded, whether it came from the prompt or directly
                // from GetGwType.
                if (oColumn.GwType.LocalValue == GwType.Unsupported)
                    oColumn.IsExcluded.LocalValue = true;

                if ((oColumn.GwType.Value == GwType.String) && (!oColumn.IsFixedLength))
                {
                    if (!String.IsNullOrEmpty(oDR["CHARACTER_MAXIMUM_LENGTH"].ToString()))
                    {
                        // Lengths are parsed as long and clamped to int: a reported length of
                        // 4294967295 becomes 2147483647. A NULL length gives ToString() "" and
                        // sets DataLength to null.
                        oColumn.DataLength.LocalValue = (int)Math.Min(long.Parse(oDR["CHARACTER_MAXIMUM_LENGTH"].ToString()), int.MaxValue);
                    }
                    else
                    {
                        oColumn.DataLength.LocalValue = null;
                    }

                }

                // NULL precision or scale in the catalog becomes 0.
                if (oColumn.GwType.Value == GwType.Numeric)
                {
                    if (!String.IsNullOrEmpty(oDR["NUMERIC_PRECISION"].ToString()))
                    {
                        oColumn.Precision.LocalValue = int.Parse(oDR["NUMERIC_PRECISION"].ToString());
                    }
                    else
                    {
                        oColumn.Precision.LocalValue = 0;
                    }

                    if (!String.IsNullOrEmpty(oDR["NUMERIC_SCALE"].ToString()))
                    {
                        oColumn.Scale.LocalValue = int.Parse(oDR["NUMERIC_SCALE"].ToString());
                    }
                    else
                    {
                        oColumn.Scale.LocalValue = 0;
                    }

                }
            
                // An EXTRA value containing "auto_increment" marks the column as an identity
                // primary key auto-number. Other columns keep their default auto-number settings.
                bool IsAutoNumber = oDR["EXTRA"].ToString().Contains("auto_increment");
                if (IsAutoNumber)
                {
                    oColumn.IsAutoNumber.LocalValue = IsAutoNumber;
                    oColumn.AutoNumberType.LocalValue = AutoNumberType.IdentityPrimaryKey;
                }

                // Label and grid header are built from the raw DbName, not the transformed name.
                oColumn.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(oColumn.DbName);
                oColumn.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(oColumn.DbName);
                pTable.Columns.Add(oColumn);
                #endregion
            }
            oDR.Close();
        }

        /// <summary>
        /// 4.x column reader that uses the driver's GetSchema("Columns") rows, read by position as
        /// in the layout comment below.
        /// </summary>
        private void AddColumns_v4(string pSchema, Table pTable)
        {

            if (pTable == null)
                throw new ArgumentNullException("pTable");

            if (string.IsNullOrEmpty(pSchema))
                throw new ArgumentNullException("pSchema");


            //Set column properties

            //TABLE_CAT, TABLE_SCHEM , TABLE_NAME, COLUMN_NAME, DATA_TYPE, TYPE_NAME
            //COLUMN_SIZE, BUFFER_LENGTH, DECIMAL_DIGITS, NUM_PREC_RADIX, NULLABLE(0=NO,1=YES), REMARKS COLUMN_DEF 

            string[] restrictions = { null, pSchema, pTable.DbName };
            // The restriction array is ordered catalog, schema, table.
            DataTable oDbTable = this._connection.GetSchema("Columns", restrictions);

            foreach (DataRow row in oDbTable.Rows)
            {
                // Rows are kept only when the table name at index 2 matches pTable.DbName ignoring
                // case.
                if (row[2].ToString().ToUpper() == pTable.DbName.ToUpper())
                {
                    string colname = row[3].ToString();

                    Column oColumn = new Column(colname);
                    oColumn.DbName = colname;

                    oColumn.DbType.LocalValue = row[5].ToString();

                    if (row[6].ToString() != "")
                        oColumn.DataLength.LocalValue = int.Parse(row[6].ToString());
                    else
                        oColumn.DataLength.LocalValue = null;

                    // COLUMN_SIZE at index 6 supplies both DataLength and Precision. An empty
                    // value gives a null length and a precision of 0.
                    if (row[6].ToString() != "")
                        oColumn.Precision.LocalValue = int.Parse(row[6].ToString());
                    else
                        oColumn.Precision.LocalValue = 0;

                    if (row[8].ToString() != "")
                        oColumn.Scale.LocalValue = int.Parse(row[8].ToString());
                    else
                        oColumn.Scale.LocalValue = 0;

                    // Any value other than "NO", including an empty one, counts as nullable.
                    if (row["IS_NULLABLE"].ToString() == "NO")
                        oColumn.IsNullable.LocalValue = false;
                    else
                        oColumn.IsNullable.LocalValue = true;

                    try
                    {
                        oColumn.GwType.LocalValue = GetGwType(oColumn.DbType.Value);
                    }
                    catch (GwMappingException gex)
                    {
                        // Cancel, No and Yes behave as in the 5.x reader. Here the exclusion flag
                        // is set only when the user answers Yes.
                        bool? answer = EldaLio.Framework.Utils.MsgService.AskCancelableQuestion(gex.Message + " Map to undefined ? ", "Colum mapping not found");

                        if (answer == null) break;

                        // Default to unsupported
                        if (answer.Value == false) continue;

                        oColumn.GwType.LocalValue = GwType.Unsupported;
                        oColumn.IsExcluded.LocalValue = true;
                    }

                    oColumn.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(oColumn.DbName);
                    oColumn.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(oColumn.DbName); ;

                    pTable.Columns.Add(oColumn);
                }
            }
        }

        /// <summary>
        /// Builds Key objects from index rows, one key per index name, with the key columns in
        /// index order. pTable must already have its columns.
        /// </summary>
        private void AddKeys(string pSchemaName, Table pTable)
        {
            //Get Primary Key Columns and Index Columns
            //TABLE_CAT, TABLE_SCHEM , TABLE_NAME, NON_UNIQUE, INDEX_QUALIFIER 
            //INDEX_NAME, TYPE(clustered index, table statistics, another type of index), ORDINAL_POSITION, COLUMN_NAME
            //ASC_OR_DESC(A = ASC, D=DESC, NULL)

            if (pTable == null)
                throw new ArgumentNullException("pTable");

            if (pTable.Columns.Count == 0)
                return;
            string[] restrictions = { pSchemaName, null, pTable.DbName };
            // Both sources give rows with NON_UNIQUE at index 3, INDEX_NAME at 5, the sequence at
            // 7 and COLUMN_NAME at 8. The constant 3 only fills the type slot. The 5.x query
            // orders rows so that each index's columns are adjacent and in sequence.
            DataTable oDbTable = pTable.DataStore.Database.DbVersion == "4.x" ? this._connection.GetSchema("Indexes", restrictions) : ExecuteQuery("SELECT TABLE_SCHEMA, TABLE_SCHEMA, TABLE_NAME, NON_UNIQUE, INDEX_SCHEMA, INDEX_NAME, 3, SEQ_IN_INDEX, COLUMN_NAME, COLLATION FROM INFORMATION_SCHEMA.STATISTICS WHERE TABLE_SCHEMA = '" + pSchemaName + "' AND TABLE_NAME = '" + pTable.DbName + "' ORDER BY NON_UNIQUE, INDEX_NAME, SEQ_IN_INDEX", false).Tables[0];

             string currIndex = "";
            Key currKey = null;

            bool IsUnique;
            int NonUnique;
            int colorder;
            string colname;

            foreach (DataRow row in oDbTable.Rows)
            {
                NonUnique = Convert.ToInt32(row[3].ToString());
                colorder = Convert.ToInt32(row[7].ToString());

                // This variable holds the transformed index name, not a column name, until it is
                // reused below for the column.
                colname = row[5].ToString();
                colname = EldaLio.Framework.Generic.Entity.TransformName(colname);

                // A change of index name saves the key built so far and starts a new one. Rows
                // (PRIMARY,1,id), (ix_name,1,last), (ix_name,2,first) give a PRIMARY key on id and
                // an ix_name key on last then first.
                if (colname != currIndex)
                {
                    // save previous key in datastore
                    if (currKey != null)
                        pTable.Keys.Add(currKey);

                    // The key is unique when NON_UNIQUE is 0.
                    if (NonUnique == 0) 
                        IsUnique = true;
                    else
                        IsUnique = false;

                    currKey = new Key(colname, IsUnique, KeyType.SimpleKey, true);


                    currIndex = colname;
                }

                // Associate column with key
                colname = row[8].ToString();

                // An indexed column that was skipped while reading columns cannot be found, and
                // the plain Exception thrown here stops the import.
                Column oColumn = pTable.Columns.GetColumnByDbName(colname, true);
                if(oColumn == null)
                {
                    throw new Exception("Column ["+colname+"] could not be found");
                }

                // Columns of a primary key are forced to be non-nullable.
                if (currKey.IsPrimary && oColumn.IsNullable.Value)
                {
                    oColumn.IsNullable.LocalValue = false;
                }

                KeyColumn oKeyColumn = new KeyColumn(currKey);
                oKeyColumn.Column = oColumn;
                oKeyColumn.OrderNro = colorder;

                currKey.Columns.Add(oKeyColumn);
            }

            //Add the last Key
            if (currKey != null)
                pTable.Keys.Add(currKey);
        }

        /// <summary>
        /// Reads foreign keys and the primary key from the table's SHOW CREATE TABLE text. If the
        /// statement fails or returns no row, the method returns without adding anything.
        /// </summary>
        public override void AddRelations(string pSchemaName, Table pTable)
        {

            if (pTable == null)
                throw new ArgumentNullException("pTable");



            //Get the create statement of the given table
            string SqlCmd = "Show create table " + pTable.FullDbName;

            //Prepare OdbcCommand object
            OdbcCommand oCommand = new OdbcCommand(SqlCmd, this._connection);

            OdbcDataReader oDR;
            try
            {
                //Execute the Command
                oDR = oCommand.ExecuteReader();
            }
            catch
            {
                return;
            }

            //Read the result Data
            if (!oDR.Read())
                return;

            // Column 1 of the SHOW CREATE TABLE result holds the CREATE statement text.
            string data = oDR.GetString(1);
            int toSearchPoint = 0;
            //Primary search point is the 'CONSTRAINT' keyword

            //Iterate through all found 'CONSTRAINT' OR 'PRIMARY KEY'
            while (toSearchPoint != -1)
            {
                //Find the 'CONSTRAINT'
                toSearchPoint = data.IndexOf("CONSTRAINT");
                // Each pass searches the remaining text from its start. Its end is trimmed after
                // every parsed constraint so the next CONSTRAINT can be found.
                Relation relation;
                //Find the 'PRIMARY KEY'
                int findPriKeyPoint = data.IndexOf("PRIMARY KEY");
                //Set the Primary Key if found
                if (findPriKeyPoint != -1)
                {
                    // "PRIMARY KEY" is 11 characters, so the text passed on starts at its final
                    // 'Y'. SetPrimaryKey searches for "(" from index 1 and so skips that
                    // character.
                    SetPrimaryKey(pTable, data.Substring(findPriKeyPoint + 10));
                }

                //If 'CONSTRAINT' is not found
                if (toSearchPoint == -1)
                    break;
                //Found 'REFERENCES'
                int foundPoint = data.IndexOf("REFERENCES");

                //If 'REFERENCES' is found
                if (foundPoint != -1)
                {
                    //Find the '`'. After the 'CONSTRAINT'
                    int findApostrophPos1 = data.IndexOf("`", toSearchPoint);

                    //Find the second '`'
                    int findApostrophPos2 = data.IndexOf("`", findApostrophPos1 + 1);

                    //Error checker
                    if (findApostrophPos1 == -1 || findApostrophPos2 == -1)
                    {
                        break;
                    }

                    // For "CONSTRAINT `fk_o` FOREIGN KEY (`cust_id`) REFERENCES `customer`
                    // (`id`)", the relation name is fk_o, the first parenthesised list gives child
                    // "cust_id", and the text after REFERENCES gives table customer and parent
                    // "id".
                    string relationName = data.Substring(findApostrophPos1 + 1, findApostrophPos2 - findApostrophPos1 - 1);


                    //Find position of the '(', after Find position of the '`'.
                    int findChildPos1 = data.IndexOf("(", toSearchPoint);

                    //Find position of the ')', after the position of '('
                    int findChildPos2 = data.IndexOf(")", findChildPos1 + 1);

                    //Error checker
                    if (findChildPos1 == -1 || findChildPos2 == -1)
                    {
                        break;
                    }

                    //Get the Child value
                    string childValue = data.Substring(findChildPos1 + 1, findChildPos2 - findChildPos1 - 1);
                    //Replace all '`'.
                    childValue = childValue.Replace("`", "");

                    //Find position of the third '`', after the position of the 'REFERENCES'
                    int findTableParentPos1 = data.IndexOf("`", foundPoint);
                    //Find position of the fourth '`'
                    int findTableParentPos2 = data.IndexOf("`", findTableParentPos1 + 1);
                    if (findTableParentPos1 == -1 || findTableParentPos2 == -1)
                    {
                        break;
                    }

                    //Get the parent table name
                    string mrParentTableValue = data.Substring(findTableParentPos1 + 1, findTableParentPos2 - findTableParentPos1 - 1);

                    //Find position of the '(', after Find position of the '`'.
                    findChildPos1 = data.IndexOf("(", findTableParentPos2);

                    //Find position of the ')', after the position of '('
                    findChildPos2 = data.IndexOf(")", findChildPos1 + 1);

                    //Error checker
                    if (findChildPos1 == -1 || findChildPos2 == -1)
                    {
                        break;
                    }

                    //Get the Parent value
                    string parentValue = data.Substring(findChildPos1 + 1, findChildPos2 - findChildPos1 - 1);
                    //Replace all '`'.
                    parentValue = parentValue.Replace("`", "");  

                    //Set the relation
                    relation = new Relation();
                    relation.Name = EldaLio.Framework.Generic.Entity.TransformName(relationName);
                    // Every parsed constraint becomes a one-to-many relation.
                    relation.Cardinality = RelationCardinality.OneToMany;



                    char[] oSplitter = { ',' };

                    string[] oChildKeys = childValue.Split(oSplitter);   
                    string[] oParentKeys = parentValue.Split(oSplitter);

                    // Child and parent columns are paired by position in their comma-separated
                    // lists.
                    for (int index = 0; index <= oChildKeys.GetLength(0) - 1; index++)
                    {
                        string oChildColumnName = oChildKeys[index].Trim();
                        Column oChildColumn = pTable.Columns.GetColumnByDbName(oChildColumnName, true);
                        if (oChildColumn == null)
                        {
                            throw new Exception("childColumn ["+oChildColumnName+"] not found");
                        }


                        string oParentColumnName = oParentKeys[index].Trim();
                        Table oParentTable = pTable.DataStore.Tables.FindByDbName(mrParentTableValue);
                        // When the referenced table is not in the store, the pairing stops. The
                        // relation then has no associations and is not added.
                        if (oParentTable == null)
                            break;
                        Column oParentColumn = oParentTable.Columns.GetColumnByDbName(oParentColumnName, true);
                        if (oParentColumn == null)
                        {
                            throw new Exception("parentColumn ["+oParentColumnName+"] not found");
                        }

                        relation.AddAssociation(oParentColumn, oChildColumn);
                    }

                    if (relation.Associations.Count > 0)
                        pTable.DataStore.Relations.Add(relation);
                    // The text is cut at the closing parenthesis of the parent column list, so
                    // earlier text, including an earlier PRIMARY KEY, is not matched again.
                    data = data.Substring(findChildPos2);
                }
                else
                {
                    break;
                }
            }

            //release our current resources as well as the resources of our database connection
            oDR.Close();

        }

        /// <summary>
        /// Marks as primary the first key in pTable.Keys whose column names equal, in order, the
        /// backtick-stripped names in the first parenthesised list. The comparison is
        /// case-sensitive and each name is trimmed.
        /// </summary>
        private void SetPrimaryKey(Table pTable, string pPrimary)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            if (string.IsNullOrEmpty(pPrimary))
                throw new ArgumentNullException("pPrimary");

            int childPoint1 = pPrimary.IndexOf("(", 1);
            int childPoint2 = pPrimary.IndexOf(")", childPoint1 + 1);

            if (childPoint1 == -1 || childPoint2 == -1)
            {
                return;
            }

            string primaryKey = pPrimary.Substring(childPoint1 + 1, childPoint2 - childPoint1 - 1);
            primaryKey = primaryKey.Replace("`", "");

            char[] oSplitter = { ',' };
            string[] oPrimaryKeys = primaryKey.Split(oSplitter);

            foreach (Key key in pTable.Keys)
            {
                int count = 0;
                bool equal = true;
                // A key with more columns than the list does not match. A key whose columns are
                // all equal to a leading part of the list does match: for the list (a,b), a key on
                // [a] is marked primary.
                foreach (string oColumnName in key.ColumnNames)
                {
                    if (count > oPrimaryKeys.GetLength(0) - 1)
                    {
                        equal = false;
                        break;
                    }


                  
                    //If column name in table is not equal to the primary Key column name
                    if (!oColumnName.Equals(oPrimaryKeys[count].Trim()))
                    {
                        equal = false;
                        break;
                    }
                    count++;
                }
                if (equal)
                {
                    key.IsPrimary = true;
                    break;
                }
            }
        }


        /// <summary>
        /// Creates an ODBC adapter for pQuery on the shared connection. An empty query throws.
        /// </summary>
        public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
        {
           
            if (String.IsNullOrEmpty(pQuery))
            {
                throw new ArgumentNullException("pQuery");
            }

            if (this._connection == null)
            {
                throw new ArgumentNullException("_connection is null");

            }

            OdbcDataAdapter myDataAdapter = new OdbcDataAdapter(pQuery, this._connection);

            if (pUseCommandBuilder)
            {
                // Building an OdbcCommandBuilder with the adapter links it to that adapter so it
                // can generate the insert, update and delete commands. No other reference to it is
                // kept.
                OdbcCommandBuilder myCommandBuilder = new OdbcCommandBuilder(myDataAdapter);
            }


            return myDataAdapter;

        }
 
        #endregion



    }
}
