using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using static EldaLio.Framework.Utils;

namespace EldaLio.DBProviders
{
	/// <summary>
	/// The SQL Server provider: reads tables, views, columns, primary and unique keys and foreign keys of a schema
	/// through SqlClient from the database's INFORMATION_SCHEMA views.
	/// </summary>
	public class MsSqlProvider : DBProvider
	{
		private SqlConnection _connection;

		public override string Name
		{
			get { return "MsSql"; }
		}

		/// <summary>The connection, made from ConnectionString (again when it has changed while closed).</summary>
		public override IDbConnection Connection
		{
			get
			{
				if (_connection == null)
					_connection = new SqlConnection(ConnectionString);
				else if (_connection.State == ConnectionState.Closed && _connection.ConnectionString != ConnectionString)
					_connection.ConnectionString = ConnectionString;
				return _connection;
			}
		}

		public override object[] SampleColumn(Column pColumn, int pRowCount)
		{
			if (pColumn == null || pColumn.Table == null || pRowCount < 1)
				return null;

			List<object> vResult = new List<object>();
			string vQuery = string.Format("SELECT DISTINCT TOP {0} [{1}] FROM [{2}].[{3}] WHERE [{1}] IS NOT NULL",
				pRowCount, pColumn.DbName, ((Table)pColumn.Table).Schema, pColumn.Table.DbName);
			try
			{
				foreach (object[] vRow in Query(vQuery))
					vResult.Add(vRow[0]);
			}
			catch (SqlException)
			{
				return null;
			}
			return vResult.ToArray();
		}

		public override void AddTables(string pCatalog, string pSchemaName, DataStore pTargetDataStore)
		{
			try
			{
				List<object[]> vRows = Query("SELECT TABLE_NAME, TABLE_TYPE, TABLE_SCHEMA FROM INFORMATION_SCHEMA.TABLES " +
					"WHERE (@p0 = '' OR TABLE_SCHEMA = @p0) ORDER BY TABLE_NAME", pSchemaName ?? "");
				ProgressBarService.StartProcess("Synchronize Tables", vRows.Count);
				foreach (object[] vRow in vRows)
				{
					Table vTable = (string)vRow[1] == "VIEW" ? new View() : new Table();
					vTable.DataStore = pTargetDataStore;
					vTable.DbName = (string)vRow[0];
					vTable.Name = Entity.TransformName(vTable.DbName);
					vTable.Alias = vTable.GenerateAlias();
					vTable.Schema = (string)vRow[2];
					ProgressBarService.Step((vTable is View ? "View: " : "Table: ") + vTable.Name);
					AddColumns(vTable);
					AddKeys(vTable);
					if (vTable.Columns.Count != 0)
						pTargetDataStore.Tables.Add(vTable);
				}
			}
			catch (SqlException vEx)
			{
				MsgService.ShowError(vEx, "MsSqlProvider(AddTables)", "Add Tables Error");
			}
			finally
			{
				ProgressBarService.StopProcess();
			}
		}

		private void AddColumns(Table pTable)
		{
			const string vQuery = "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, IS_NULLABLE, " +
				"COLUMNPROPERTY(OBJECT_ID(QUOTENAME(TABLE_SCHEMA) + '.' + QUOTENAME(TABLE_NAME)), COLUMN_NAME, 'IsIdentity'), " +
				"COLUMNPROPERTY(OBJECT_ID(QUOTENAME(TABLE_SCHEMA) + '.' + QUOTENAME(TABLE_NAME)), COLUMN_NAME, 'IsComputed') " +
				"FROM INFORMATION_SCHEMA.COLUMNS WHERE (@p0 = '' OR TABLE_SCHEMA = @p0) AND TABLE_NAME = @p1 ORDER BY ORDINAL_POSITION";
			foreach (object[] vRow in Query(vQuery, pTable.Schema ?? "", pTable.DbName))
			{
				Column vColumn = new Column(Entity.TransformName((string)vRow[0]));
				vColumn.DbName = (string)vRow[0];
				vColumn.DbType.LocalValue = (string)vRow[1];
				vColumn.DataLength.LocalValue = vRow[2] is DBNull ? 0 : Convert.ToInt32(vRow[2]);
				vColumn.Precision.LocalValue = vRow[3] is DBNull ? 0 : Convert.ToInt32(vRow[3]);
				vColumn.Scale.LocalValue = vRow[4] is DBNull ? 0 : Convert.ToInt32(vRow[4]);
				vColumn.IsNullable.LocalValue = (string)vRow[5] == "YES";
				if (Convert.ToString(vRow[6]) == "1")
				{
					vColumn.IsAutoNumber.LocalValue = true;
					vColumn.AutoNumberType.LocalValue = AutoNumberType.Identity;
				}
				if (Convert.ToString(vRow[7]) == "1")
				{
					vColumn.IsReadOnly.LocalValue = true;
					vColumn.ExcludeFromInsert.LocalValue = true;
					vColumn.ExcludeFromUpdate.LocalValue = true;
				}
				try
				{
					vColumn.GwType.LocalValue = GetGwType(vColumn.DbType.Value);
				}
				catch (GwMappingException vEx)
				{
					if (!MsgService.AskQuestion(vEx.Message + " Map to undefined ?", "Colum mapping not found"))
						continue;
					vColumn.GwType.LocalValue = GwType.Unsupported;
					vColumn.IsExcluded.LocalValue = true;
				}
				vColumn.Label.LocalValue = pTable.DataStore.Database.MakeColumnPromptLabel(vColumn.DbName);
				vColumn.GridHeader.LocalValue = pTable.DataStore.Database.MakeColumnHeader(vColumn.DbName);
				pTable.Columns.Add(vColumn);
			}
		}

		/// <summary>The primary key and the unique constraints of the table.</summary>
		private void AddKeys(Table pTable)
		{
			const string vQuery = "SELECT tc.CONSTRAINT_NAME, tc.CONSTRAINT_TYPE, kcu.COLUMN_NAME " +
				"FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE kcu " +
				"ON kcu.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA AND kcu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME " +
				"WHERE (@p0 = '' OR tc.TABLE_SCHEMA = @p0) AND tc.TABLE_NAME = @p1 AND tc.CONSTRAINT_TYPE IN ('PRIMARY KEY', 'UNIQUE') " +
				"ORDER BY tc.CONSTRAINT_NAME, kcu.ORDINAL_POSITION";
			Key vKey = null;
			foreach (object[] vRow in Query(vQuery, pTable.Schema ?? "", pTable.DbName))
			{
				Column vColumn = pTable.Columns.GetColumnByDbName((string)vRow[2]);
				if (vColumn == null)
					continue;
				if (vKey == null || vKey.DbName != (string)vRow[0])
				{
					bool vPrimary = (string)vRow[1] == "PRIMARY KEY";
					vKey = new Key(Entity.TransformName((string)vRow[0]), true, vPrimary ? KeyType.Primary : KeyType.Secondary, vPrimary);
					vKey.DbName = (string)vRow[0];
					pTable.Keys.Add(vKey);
				}
				if (vKey.IsPrimary)
					vColumn.IsNullable.LocalValue = false;
				vKey.Columns.Add(vColumn);
			}
		}

		/// <summary>The foreign keys of the table, as relations from the table they refer to.</summary>
		public override void AddRelations(string pSchema, Table pTable)
		{
			const string vQuery = "SELECT rc.CONSTRAINT_NAME, fk.COLUMN_NAME, pk.TABLE_NAME, pk.COLUMN_NAME, rc.UPDATE_RULE, rc.DELETE_RULE " +
				"FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS rc " +
				"JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE fk ON fk.CONSTRAINT_SCHEMA = rc.CONSTRAINT_SCHEMA AND fk.CONSTRAINT_NAME = rc.CONSTRAINT_NAME " +
				"JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE pk ON pk.CONSTRAINT_SCHEMA = rc.UNIQUE_CONSTRAINT_SCHEMA " +
				"AND pk.CONSTRAINT_NAME = rc.UNIQUE_CONSTRAINT_NAME AND pk.ORDINAL_POSITION = fk.ORDINAL_POSITION " +
				"WHERE (@p0 = '' OR fk.TABLE_SCHEMA = @p0) AND fk.TABLE_NAME = @p1 ORDER BY rc.CONSTRAINT_NAME, fk.ORDINAL_POSITION";
			try
			{
				Relation vRelation = null;
				string vName = null;
				foreach (object[] vRow in Query(vQuery, pTable.Schema ?? pSchema ?? "", pTable.DbName))
				{
					Table vPrimaryTable = pTable.DataStore.Tables.FindByDbName((string)vRow[2]);
					Column vForeignColumn = pTable.Columns.GetColumnByDbName((string)vRow[1]);
					Column vPrimaryColumn = vPrimaryTable == null ? null : vPrimaryTable.Columns.GetColumnByDbName((string)vRow[3]);
					if (vForeignColumn == null || vPrimaryColumn == null)
						continue;
					if (vName != (string)vRow[0])
					{
						vName = (string)vRow[0];
						vRelation = new Relation();
						vRelation.Name = Entity.TransformName(vName);
						vRelation.Cardinality = RelationCardinality.OneToMany;
						vRelation.OnUpdate = GetIntegrityAction((string)vRow[4]);
						vRelation.OnDelete = GetIntegrityAction((string)vRow[5]);
						pTable.DataStore.Relations.Add(vRelation);
					}
					vRelation.AddAssociation(vPrimaryColumn, vForeignColumn);
				}
			}
			catch (SqlException vEx)
			{
				MsgService.ShowError(vEx, "MsSqlProvider(AddRelations)", "Add Relations Error");
			}
		}

		private static IntegrityAction GetIntegrityAction(string pRule)
		{
			switch (pRule)
			{
				case "CASCADE":
					return IntegrityAction.Cascade;
				case "SET NULL":
					return IntegrityAction.SetNull;
				default:
					return IntegrityAction.NoAction;
			}
		}

		public override IDataAdapter GetDataAdapter(string pQuery, bool pUseCommandBuilder)
		{
			if (string.IsNullOrEmpty(pQuery))
				throw new ArgumentNullException("pQuery");

			SqlDataAdapter vAdapter = new SqlDataAdapter(pQuery, (SqlConnection)Connection);
			if (pUseCommandBuilder)
				new SqlCommandBuilder(vAdapter);
			return vAdapter;
		}

		/// <summary>The rows of the query, whose parameters @p0, @p1... take pValues; leaves the connection as it was.</summary>
		private List<object[]> Query(string pQuery, params string[] pValues)
		{
			List<object[]> vRows = new List<object[]>();
			SqlConnection vConnection = (SqlConnection)Connection;
			bool vWasClosed = vConnection.State == ConnectionState.Closed;
			if (vWasClosed)
				vConnection.Open();
			try
			{
				SqlCommand vCommand = new SqlCommand(pQuery, vConnection);
				for (int i = 0; i < pValues.Length; i++)
					vCommand.Parameters.AddWithValue("@p" + i, pValues[i]);
				using (SqlDataReader vReader = vCommand.ExecuteReader())
				{
					while (vReader.Read())
					{
						object[] vRow = new object[vReader.FieldCount];
						vReader.GetValues(vRow);
						vRows.Add(vRow);
					}
				}
			}
			finally
			{
				if (vWasClosed)
					vConnection.Close();
			}
			return vRows;
		}
	}
}
