/*
 * Imports the schema of a database reached through the AsaClient ADO.NET provider into the
 * framework's DataStore model: tables and views with their columns, primary keys, indexes and
 * foreign-key relations. It also samples column values and hands out data adapters. AddTables
 * drives the import by listing catalog tables, building a Table or View for each, and filling it
 * through AddColumns and, for tables only, AddKeys; after all tables it calls AddIndexes over the
 * whole data store. AddRelations is a separate per-table entry point that expects the referenced
 * tables to already be in the data store. All queries share one lazily created connection, opened
 * before each query and released through CloseConnection, and a non-empty DbOwner narrows every
 * catalog query to objects created by that user or by groups it belongs to.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework;
using static EldaLio.Framework.Utils;
using iAnywhere.Data.AsaClient;
using EldaLio.Framework.Generic;
using EldaLio.Framework.DBProvider;

namespace EldaLio.DBProviders
{
    public class ASAProvider : DBProvider
    {
        /// <summary>
        /// Created on first read of Connection; the methods below pass _connection straight to
        /// AsaCommand, so they depend on Connection having been read first, which the
        /// Connection.Open() calls do.
        /// </summary>
        private AsaConnection _connection;
        /// <summary>
        /// Owner used to filter catalog queries; null or empty means no filter. AddTables fills it
        /// from the schema name when empty, and the value then stays for every later call on this
        /// instance.
        /// </summary>
        private string _dbOwner;

            public ASAProvider()
            {
                Mappings = new List<ProviderMapping>();
            }

            public override IDbConnection Connection
            {
                get
                {
                    // The connection string is read only here, so later changes to
                    // ConnectionString don't reach the connection already created.
                    if (_connection == null)
                    {
                        _connection = new AsaConnection(ConnectionString);
                    }
                    return _connection;
                }
            }

            private bool HasDbOwner
            {
                // Any non-empty value counts, including one made only of spaces.
                get { return !String.IsNullOrEmpty(DbOwner); }
            }

            public override string Name
            {
                get { return "Asa"; }
                }

                public string DbOwner
                {
                    get { return _dbOwner; }
                    set { _dbOwner = value; }
                }

                /// <summary>
                /// Returns up to pRowCount distinct non-null values of one column, or null on bad
                /// input or a provider error.
                /// </summary>
                public override object[] SampleColumn(Column pColumn, int pRowCount)
                {
                    List<object> vResult = new List<object>();

                    // A null column, a column without a table, or a count below 1 gives null
                    // rather than an empty array, the same result as a provider error.
                    if (pColumn == null || pColumn.Table == null || pRowCount < 1) return null;
                    try
                    {
                        // The count is inserted as a number, e.g. 5 gives SELECT DISTINCT TOP 5
                        // followed by the column and table names.
                        string vSql = "SELECT DISTINCT TOP " + pRowCount + " {0} FROM {1}";
                        vSql = string.Format(vSql, pColumn.FullDbName, ((Table)pColumn.Table).FullDbName);

                        
                        // Opening through the property creates _connection first, so the command
                        // on the next line gets a non-null connection.
                        Connection.Open();
                        AsaCommand vCmd = new AsaCommand(vSql, _connection);
                        AsaDataReader vReader = vCmd.ExecuteReader();

                        while (vReader.Read())
                        {
                            // NULLs are dropped, so the array can be shorter than pRowCount even
                            // when the table has that many distinct values.
                            if (!vReader.IsDBNull(0))
                                vResult.Add(vReader[0]);
                        }
                        vReader.Close();
                    }
                    catch (AsaException)
                    {
                        // Only provider errors become null; other exceptions propagate after the
                        // finally block has closed the connection.
                        return null;
                    }
                    finally
                    {
                        CloseConnection();
                    }

                    return vResult.ToArray();
                }

                public override void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore)
                {
                    string vQuery = "SELECT Table_name,Table_type,table_id,creator,sysuserperm.user_name " +
                                    "FROM systable INNER JOIN sysuserperm ";

                    // With no owner set, the schema name becomes the owner, so it filters this
                    // query and is also kept in DbOwner for AddKeys, AddIndexes and AddRelations.
                    if (!HasDbOwner)
                        DbOwner = pSchemaName;

                    if (HasDbOwner)
                        vQuery += "WHERE (creator =" + GetDbOwnerFilter() + " or creator in (select group_id from sysgroup where group_member =" + GetDbOwnerFilter() + "))";

                    // The WHERE clause ends in ')' and the base query in a space, so the missing
                    // leading space still gives valid SQL in both cases.
                    vQuery += "ORDER BY Table_name";

                    try
                    {
                        DataSet vDataSet = ExecuteQuery(vQuery, true);
                        // The step total is the number of catalog rows, including tables later
                        // dropped for having no columns.
                        ProgressBarService.StartProcess("Synchronize Tables", vDataSet.Tables[0].Rows.Count);

                        foreach (DataRow vTableRow in vDataSet.Tables[0].Rows)
                        {
                            string vTableName = vTableRow[0].ToString();
                            // Name holds the transformed form while DbName keeps the raw catalog
                            // name used by the later catalog queries.
                            vTableName = Entity.TransformName(vTableName);

                            Table vTable = null;

                            // Any type value other than "VIEW" gives a plain table.
                            if (vTableRow[1].ToString() == "VIEW")
                            {
                                vTable = new View();
                                ProgressBarService.Step("View: " + vTableName);
                            }
                            else
                            {
                                vTable = new Table();
                                ProgressBarService.Step("Table: " + vTableName);
                            }

                            try
                            {
                                vTable.DataStore = pTargetDataStore;

                                vTable.Name = vTableName;
                                vTable.DbName = vTableRow[0].ToString();
                                vTable.Alias = vTable.GenerateAlias();
                                vTable.DbOwner = vTableRow[4].ToString();
                                vTable.Schema = pSchemaName;
                                // Columns are found by table_id from column 2, not by name.
                                AddColumns(vTable, vTableRow[2].ToString());

                                // Views get no primary key.
                                if (vTableRow[1].ToString() != "VIEW")
                                    AddKeys(vTable);

                                // A table with no columns, for example when the user stopped the
                                // column mapping before the first column, is left out of the data
                                // store.
                                if (vTable.Columns.Count != 0)
                                    pTargetDataStore.Tables.Add(vTable);
                            }
                            catch (Exception exc)
                            {
                                // A failure in one table, including errors thrown by AddColumns or
                                // AddKeys, is shown and the loop goes on; the failed table is not
                                // added, since adding is the last step.
                                MsgService.ShowError(exc, "The Table " + vTableName + " failed to import, process will continue with next table.", "Table Import failed");
                            }
                        }
                    }
                    catch (AsaException vExc)
                    {
                        // Only AsaException from the listing lands here; other exception types
                        // propagate after the finally block.
                        MsgService.ShowError(vExc, "ASAProvider(AddTables)", "Add Tables error");
                        Connection.Close();
                    }
                    finally
                    {
                        CloseConnection();
                        ProgressBarService.StopProcess();
                    }

                    // Runs after the finally block, so indexes are loaded even after a caught
                    // listing error, against whatever tables were added; an exception that
                    // propagates skips it.
                    AddIndexes(pTargetDataStore);
                }

                /// <summary>
                /// Reads one table's columns in column order and adds each to pTable. There is no
                /// catch here, so errors reach the per-table catch in AddTables.
                /// </summary>
                private void AddColumns(Table pTable, string pTableId)
                {
                    if (pTable == null)
                        throw new ArgumentNullException("pTable");

                    // Result columns: 0 name, 1 remarks, 2 width, 3 scale, 4 domain name, 5 nulls
                    // flag, 6 default.
                    string vSql ="SELECT Column_Name,remarks,width,scale,domain_name,nulls,\"default\" from syscolumn,sysdomain where table_id = "+pTableId+" and syscolumn.domain_id = sysdomain.domain_id ORDER BY COLUMN_ID" ;
                    AsaCommand vCmd = new AsaCommand(vSql, _connection);
                    Connection.Open();
                    AsaDataReader vReader = vCmd.ExecuteReader();

                    while (vReader.Read())
                    {
                        string vColumnName = vReader.GetString(0);
                        vColumnName = Entity.TransformName(vColumnName);

                        Column vColumn = new Column(vColumnName);

                        vColumn.DbType.LocalValue = vReader.GetString(4);
                            vColumn.DataLength.LocalValue = Int32.Parse(vReader.GetValue(2).ToString());

                        // check to see if there is an Autonumber column
                        if ((!vReader.IsDBNull(6)) && (vReader.GetString(6).ToUpper() == "AUTOINCREMENT"))
                        {
                            // Only a default equal to AUTOINCREMENT in any letter case marks the
                            // column; the IsDBNull test comes first because the default may be
                            // NULL.
                            vColumn.IsAutoNumber.LocalValue = true;
                            vColumn.AutoNumberType.LocalValue = AutoNumberType.AppAuto;
                        }

                        vColumn.Precision.LocalValue = 0;

                        // A NULL scale reads as DBNull, whose ToString() is empty, so the scale
                        // becomes 0.
                        if (vReader.GetValue(3).ToString() != "")
                            vColumn.Scale.LocalValue = Int32.Parse(vReader.GetValue(3).ToString());
                        else
                            vColumn.Scale.LocalValue = 0;

                        // check to see if the column is nullable or not
                        if (vReader.GetValue(5).ToString() == "N")
                            vColumn.IsNullable.LocalValue = false;
                        else
                            vColumn.IsNullable.LocalValue = true;

                        try
                        {
                            vColumn.GwType.LocalValue = GetGwType(vColumn.DbType.Value);
                            // Unsupported types are kept as columns but marked excluded.
                            if (vColumn.GwType.LocalValue == GwType.Unsupported)
                                vColumn.IsExcluded.LocalValue = true;

                            // Example: a numeric domain with width 10 and scale 2 ends with
                            // Precision 10, DataLength null and Scale 2; other types keep
                            // Precision 0.
                            if (vColumn.GwType.Value == GwType.Numeric)
                            {
                                vColumn.Precision.LocalValue = vColumn.DataLength.Value;
                                vColumn.DataLength.LocalValue = null;
                            }
                        }
                        catch (GwMappingException exc)
                        {
                            // No answer stops reading further columns of this table and keeps
                            // those already added; false skips only this column; true keeps it as
                            // Unsupported without setting IsExcluded.
                            bool? vAnswer = MsgService.AskQuestion(exc.Message + " Map to undefined ?","Column mapping not found");
                            if (!vAnswer.HasValue) break;
                            if (!(bool)vAnswer) continue;
                            vColumn.GwType.LocalValue = GwType.Unsupported;
                            exc = null;
                        }

                            // The raw name is what AddKeys and AddIndexes look columns up by.
                            vColumn.DbName = vReader.GetString(0);
                        vColumn.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(vColumn.DbName);
                        vColumn.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(vColumn.DbName);
                        pTable.Columns.Add(vColumn);
                    }

                    vReader.Close();
                    CloseConnection();
                }

                /// <summary>
                /// Runs one query over all indexes, ordered by table id, index id and column
                /// sequence, so each index's columns arrive together and each table's indexes
                /// arrive together. Rows are folded into Key objects by tracking the previous table
                /// and index names.
                /// </summary>
                private void AddIndexes(DataStore pDataStore)
                {
                    if (pDataStore == null)
                        throw new ArgumentNullException("pDataStore");

                    string vSql =
"SELECT sys.sysindex.index_name, sys.systable.table_name, sys.syscolumn.column_name, sys.sysixcol.sequence, sys.sysindex.\"unique\",sys.sysixcol.\"order\" " +
" FROM ( ( sys.sysindex INNER JOIN sys.systable ON sys.sysindex.table_id = sys.systable.table_id ) " +
"  INNER JOIN sys.SYSIXCOL ON sys.sysindex.table_id = sys.SYSIXCOL.table_id AND sys.sysindex.index_id = sys.SYSIXCOL.index_id ) " +
"  INNER JOIN sys.SYSCOLUMN ON sys.SYSIXCOL.table_id = sys.SYSCOLUMN.table_id AND sys.SYSIXCOL.column_id = sys.SYSCOLUMN.column_id ";

                    // The filter applies to the index creator, not to the table's creator.
                    if (HasDbOwner)
                        vSql += " WHERE (sys.sysindex.creator =" + GetDbOwnerFilter() + " or sys.sysindex.creator in (select group_id from sysgroup where group_member =" + GetDbOwnerFilter() + "))";

                    vSql += " ORDER BY sys.sysindex.table_id,sys.sysindex.index_id,sys.sysixcol.sequence";

                    AsaCommand vCmd = new AsaCommand(vSql, _connection);
                    Connection.Open();

                    try
                    {
                        AsaDataReader vReader = vCmd.ExecuteReader();
                        string vPrevTable = "";
                        string vPrevIndex = "";

                        ProgressBarService.StartProcess("Synchronize Indexes", (int)vReader.RecordsAffected);

                        // vKey is the index being built and vTable the table it will be added to;
                        // vTable isn't reassigned until after the table-change checks.
                        Key vKey = null;
                        Table vTable = null;
                        // Example: rows (T1,IX_A,c1),(T1,IX_A,c2),(T1,IX_B,c3),(T2,IX_C,c1) give
                        // IX_A with c1 and c2, added to T1 when IX_B starts; IX_B added to T1 when
                        // T2 starts; IX_C added after the loop.
                        while (vReader.Read())
                        {
                            string vConstraintName = Entity.TransformName(vReader.GetString(0));
                            string vTableName = Entity.TransformName(vReader.GetString(1).ToString());

                            if (vTableName != vPrevTable)
                            {
                                Table vTempTable = (Table)pDataStore.Tables[vTableName];

                                // Rows of tables not in the store are skipped; vPrevTable stays
                                // unchanged, so each such row repeats this check.
                                if (vTempTable == null)
                                    continue;

                                if (vTempTable.Keys[vConstraintName] != null)
                                    continue;

                                // vTable still refers to the previous table here, so the pending
                                // key goes to the table it was built for.
                                if (vKey != null)
                                {
                                        vTable.Keys.Add(vKey);
                                    vKey = null;
                                }

                                vPrevTable = vTableName;
                                vPrevIndex = "";
                            }
                            string vColumnName = vReader.GetString(2);
                            string vOrder = vReader.GetString(5);
                            // "Y" or "U" counts as unique and any other value as non-unique; only
                            // the index's first row sets the key's flag.
                            bool vColUnique = (vReader.GetString(4) == "Y" || vReader.GetString(4) == "U");
                                vTable = (Table)pDataStore.Tables[vTableName];

                            if (vTable != null)
                            {
                                Column vColumn = vTable.Columns.GetColumnByDbName(vColumnName, true);

                                // The outer catch turns this into the end of the whole index
                                // import; keys already added stay and the pending one is dropped.
                                if (vColumn == null)
                                    throw new Exception("Column [" + vColumnName + "] not found");

                                if (vConstraintName != vPrevIndex)
                                {
                                    // An index whose name is already a key on the table, such as
                                    // P_KEY from AddKeys, is skipped; vPrevIndex isn't updated, so
                                    // each of its column rows is skipped too.
                                    if (vTable.Keys[vConstraintName] != null)
                                        continue;

                                    if (vKey != null)
                                            vTable.Keys.Add(vKey);

                                    ProgressBarService.Increment(1, "Index: " + vConstraintName);

                                    vKey = new Key(vConstraintName, vColUnique, KeyType.Regular, true);
                                    vPrevIndex = vConstraintName;
                                }
                                KeyColumn vKeyColumn = vKey.Columns.Add(vColumn);

                                // Only "A" gives ascending; every other value gives descending.
                                if (vOrder == "A")
                                    vKeyColumn.Direction = Direction.Ascending;
                                else
                                    vKeyColumn.Direction = Direction.Descending;
                            }
                        }

                        // The last key has no later row to flush it, so it is added here.
                        if (vKey != null)
                            vTable.Keys.Add(vKey);

                    }
                    catch (Exception vExc)
                    {
                        MsgService.ShowException(vExc,"Index failed to import", "Index Import Failed");
                    }
                    finally
                    {
                        CloseConnection();
                        ProgressBarService.StopProcess();
                    }
                }

                /// <summary>
                /// Builds one table's primary key from the columns flagged pkey='Y' for its raw
                /// table name, under the owner filter. A table without columns returns before any
                /// query.
                /// </summary>
                private void AddKeys(Table pTable)
                {
                    if (pTable == null)
                        throw new ArgumentNullException("pTable");

                    if (pTable.Columns.Count == 0)
                        return;

                    string vSql = "SELECT SYS.SYSTABLE.table_id, SYS.SYSTABLE.table_name, SYS.SYSCOLUMN.column_name FROM SYS.SYSTABLE INNER JOIN SYS.SYSCOLUMN ON SYS.SYSTABLE.table_id = SYS.SYSCOLUMN.table_id WHERE SYS.SYSCOLUMN.pkey='Y' and SYS.SYSTABLE.table_name = '" + EscapeLiteral(pTable.DbName) + "' ";

                    if (HasDbOwner)
                        vSql += " AND (sys.SYSTABLE.creator =" + GetDbOwnerFilter() + " or sys.SYSTABLE.creator in (select group_id from sysgroup where group_member =" + GetDbOwnerFilter() + "))";

                    AsaCommand vCmd = new AsaCommand(vSql, _connection);
                    Connection.Open();

                    AsaDataReader vReader = vCmd.ExecuteReader();

                    try
                    {
                    string vKeyName = "";

                    Key vKey = null;

                    while (vReader.Read())
                    {
                        string vColumnName = vReader.GetString(2);

                        Column vKeyColumn = pTable.Columns.GetColumnByDbName(vColumnName, true);
                        // A primary-key column missing from pTable, for example one skipped during
                        // column mapping, is left out of the key instead of failing.
                        if (vKeyColumn == null)
                            continue;

                        // The first matching column creates the key, always named P_KEY, unique
                        // and primary; later columns join it in the order the reader returns them.
                        if (vKeyName == "")
                        {
                            vKeyName = "P_KEY";
                            vKey = new Key(vKeyName, true, KeyType.Primary, true);
                        }

                        // Key columns become non-nullable whatever nulls flag AddColumns read.
                        vKeyColumn.IsNullable.LocalValue = false;
                        vKey.Columns.Add(vKeyColumn);
                    }

                    if (vKey != null)
                    {
                        pTable.Keys.Add(vKey);
                    }
                    }
                    finally
                    {
                        vReader.Close();
                        CloseConnection();
                    }
                }
   
        /// <summary>
        /// Adds one Relation per foreign-key constraint in which pTable is the referencing table,
        /// pairing referenced and referencing columns. The referenced table is looked up in
        /// pTable's data store, so it must already be loaded there.
        /// </summary>
        public override void AddRelations(string pSchema, Table pTable)
        {
            if (pTable == null)
                throw new ArgumentNullException("pTable");

            // Columns: 0 constraint, 1 foreign column id, 2 FT, 3 PT, 4 PK, 5 FK, 6 delete rule
            // from the delete-event trigger; without such a trigger the left join gives NULL,
            // which the CASE turns into an empty string.
            string vSql =
"select c.constraint_name 'constraint', fc.column_id, ft.table_name 'FT', pt.table_name 'PT', pc.column_name 'PK', fc.column_name 'FK', " +
"case tr.referential_action when 'C' then 'CASCADE' when 'R' then 'RESTRICT' when 'N' then 'SET NULL' else '' end 'DeleteRule' " +
"from sys.sysforeignkey as fk " +
"join sys.systable ft on ft.table_id=fk.foreign_table_id " +
"join sys.systable pt on pt.table_id=fk.primary_table_id " +
"join sys.sysfkcol fkc on fkc.foreign_table_id=fk.foreign_table_id and fkc.foreign_key_id=fk.foreign_key_id " +
"join sys.syscolumn pc on fkc.primary_column_id=pc.column_id and pc.table_id=pt.table_id " +
"join sys.syscolumn fc on fkc.foreign_column_id=fc.column_id and fc.table_id=ft.table_id " +
"join sys.sysconstraint c on c.constraint_id=fk.foreign_key_id " +
"left outer join sys.systrigger tr on tr.foreign_table_id=fk.foreign_table_id and tr.foreign_key_id=fk.foreign_key_id and tr.event='D' " +
"where ft.table_name='" + EscapeLiteral(pTable.DbName) +"' ";
                    
                    // Both the referencing and the referenced table must pass the owner filter.
                    if (HasDbOwner)
                     {
                     vSql += " AND (ft.creator =" + GetDbOwnerFilter() + " or ft.creator in (select group_id from sysgroup where group_member =" + GetDbOwnerFilter() + "))";
                        vSql += " AND (pt.creator =" + GetDbOwnerFilter() + " or pt.creator in (select group_id from sysgroup where group_member =" + GetDbOwnerFilter() + "))";
                     }

            // Ordering by constraint name keeps each constraint's column pairs together for the
            // grouping below.
            vSql += "ORDER BY c.constraint_name";

            Connection.Open();
            AsaCommand vCmd = new AsaCommand(vSql, _connection);

            AsaDataReader vReader;

            try
            {
                // If the query fails, the connection is closed and the method returns without
                // showing anything.
                vReader = vCmd.ExecuteReader();
            }
            catch
            {
                Connection.Close();
                return;
            }

            string vPrevConstraintName = "";

            Relation vRelation = null;

            try
            {
            while (vReader.Read())
            {
                // Column 3 names the referenced table; column 5 is the column in pTable and column
                // 4 the matching column in the referenced table.
                BaseTable pTable2 = pTable.DataStore.Tables.FindByDbName(vReader.GetString(3));
                Column vThisColumn = pTable.Columns.GetColumnByDbName(vReader.GetString(5), true);
                Column vOther_Column = pTable2.Columns.GetColumnByDbName(vReader.GetString(4), true);
                string vDeleteRule = vReader.GetString(6);

                // Example: rows FK_A, FK_A, FK_B give FK_A with two column pairs, added when FK_B
                // starts, and FK_B added after the loop.
                if (vPrevConstraintName != vReader.GetString(0))
                {
                    if (vRelation != null)
                        pTable.DataStore.Relations.Add(vRelation);

                    vRelation = new Relation();
                    string vTempName = vReader.GetString(0);
                    vRelation.Name = Entity.TransformName(vTempName);
                    // Every relation is one-to-N.
                    vRelation.Cardinality = RelationCardinality.OneToN;

                    // An empty rule leaves OnDelete at the value a new Relation starts with.
                    if (vDeleteRule == "CASCADE")
                        vRelation.OnDelete = IntegrityAction.Cascade;

                    if (vDeleteRule == "RESTRICT")
                        vRelation.OnDelete = IntegrityAction.Restrict;

                    if (vDeleteRule == "SET NULL")
                        vRelation.OnDelete = IntegrityAction.SetNull;

                    vPrevConstraintName = vReader.GetString(0);
                }

                // The referenced column is passed first, then pTable's column.
                vRelation.AddAssociation(vOther_Column, vThisColumn);
            }

                    if (vRelation != null)
                        pTable.DataStore.Relations.Add(vRelation);
            }
            catch (Exception vExc)
            {
                // Relations already added stay; the one being built when the error happened is
                // dropped.
                MsgService.ShowError(vExc,"Relations for Table [" + pTable.Name + "] failed to import", "Relation Import Failed");
            }
                finally
                {
                    vReader.Close();
                    CloseConnection();
                }
        }

        /// <summary>
        /// Gives a scalar subquery for the uid of the user named _dbOwner, e.g. owner ab'c gives
        /// name='ab''c'. Every caller uses it only when HasDbOwner is true.
        /// </summary>
        private string GetDbOwnerFilter()
        {
            return "(SELECT uid from sysusers where name='" + EscapeLiteral(_dbOwner) + "') ";
        }

        /// <summary>
        /// Doubling each single quote keeps the value inside a SQL string literal; null stays null.
        /// </summary>
        private static string EscapeLiteral(string pValue)
        {
            return pValue == null ? null : pValue.Replace("'", "''");
        }

        /// <summary>
        /// Binds the adapter to the existing _connection, so Connection must have been read first.
        /// With pUseCommandBuilder, the AsaCommandBuilder attaches to the adapter to generate
        /// insert, update and delete commands, so the builder needn't be stored.
        /// </summary>
        public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
        {
            if (string.IsNullOrEmpty(pQuery)) throw new ArgumentNullException("pQuery");
            if (_connection == null) throw new ArgumentNullException("_connection is null");

            AsaDataAdapter vAdapter = new AsaDataAdapter(pQuery, _connection);
            if (pUseCommandBuilder)
                new AsaCommandBuilder(vAdapter);

            return vAdapter;
        }
    }
}
